/*
 * Holds the program's interface texts as a key-to-text dictionary. The constructor fills the
 * dictionary with built-in Russian strings. On the first run it then picks a language from the OS
 * UI culture, which may replace the table with one read from an XML file under languages.
 * SetLanguage publishes the active table through the static TableRef, so code without the instance
 * reads the same dictionary. The table can be written out again as DataContract XML through
 * SerializeTest, or as a JSON file that keeps non-Latin text as-is. First-run state is kept in the
 * application settings through IsFirstStart and LanguageId.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Pult;

namespace Pult
{
    /// <summary>
    /// Класс перевода
    /// </summary>
    public class Translation
    {
        /// <summary>
        /// Within this class only SetLanguage assigns this field, after any file read, so it points
        /// at the dictionary that instance was using at that moment.
        /// </summary>
        public static Dictionary<string, string> TableRef;
        /// <summary>
        /// ReadFromXML puts a new dictionary object here rather than filling this one, so anyone
        /// holding the old reference keeps the old texts.
        /// </summary>
        public Dictionary<string, string> Table;

        /// <summary>
        /// Текущий язык
        /// </summary>
        public EnabledLanguages Language { get; set; }

        /// <summary>
        /// Конструктор
        /// </summary>
        public Translation()
        {
            // Created before InitTranslationTable, which clears and fills it. These built-in
            // Russian texts stay in use whenever no language file is read.
            Table = new Dictionary<string, string>();
            InitTranslationTable();
            // Runs last so the built-in table already exists as the fallback. On any start after
            // the first, IsFirstStart is false and this call does nothing, so the constructor
            // leaves Language at the enum's default value and does not set TableRef.
            FirstSetLanguageByLocalization();
        }

        /// <summary>
        /// Устанавливаем язык при первом запуске программы через форму
        /// </summary>
        protected internal void FirstSetLanguageByForm()
        {
            // FirstSetLanguageByLocalization clears and saves this same flag from the constructor,
            // so once a Translation has been built on the first run, this method no longer shows
            // the dialog.
            if (Properties.Settings.Default.IsFirstStart)
            {
                FirstSelectLanguage l = new FirstSelectLanguage();
                l.StartPosition = FormStartPosition.CenterParent;
                // ShowDialog blocks until the dialog closes. OK selects Russian, and any other
                // result selects English.
                DialogResult res = l.ShowDialog();

                if (res == DialogResult.OK)
                {
                    // Only the stored LanguageId changes here. SetLanguage is not called, so Table
                    // and TableRef keep their current texts until it is.
                    Properties.Settings.Default.LanguageId = (int)EnabledLanguages.Russian;
                }
                else
                {
                    Properties.Settings.Default.LanguageId = (int)EnabledLanguages.English;
                }

                Properties.Settings.Default.IsFirstStart = false;
                // Saving both values makes the next start skip this first-run branch.
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Устанавливаем язык при первом запуске программы в зависимости от локализации pc
        /// </summary>
        protected internal void FirstSetLanguageByLocalization()
        {
            if (Properties.Settings.Default.IsFirstStart)
            {
                // Compares the two-letter ISO code of the UI culture, so both ru-RU and ru-UA give
                // Russian, while a culture such as de-DE or en-US falls to English.
                if (System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru")
                    Properties.Settings.Default.LanguageId = (int)EnabledLanguages.Russian;
                else
                    Properties.Settings.Default.LanguageId = (int)EnabledLanguages.English;


                // Reads the id back from the settings, so the language applied now is the same one
                // that gets saved.
                SetLanguage((EnabledLanguages)Properties.Settings.Default.LanguageId);

                Properties.Settings.Default.IsFirstStart = false;
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Установка языка
        /// </summary>
        public void SetLanguage(EnabledLanguages language)
        {
            // Language is set before the file is checked, so it reports the requested language
            // even when the file is missing and the texts stay unchanged.
            Language = language;
            string xmlFileName = string.Empty;
            // Any value other than the two listed cases loads the Russian file.
            switch (language)
            {
                // The path is relative, so it resolves against the process's current directory,
                // which need not be the folder of the executable.
                case EnabledLanguages.Russian: xmlFileName = Path.Combine("languages", "language_ru.xml"); break;
                case EnabledLanguages.English: xmlFileName = Path.Combine("languages", "language_en.xml"); break;
                default: xmlFileName = Path.Combine("languages", "language_ru.xml"); break;
            }
            
            // A missing file leaves Table as it was: choosing English with no
            // languages/language_en.xml keeps the built-in Russian texts, or the texts of a file
            // loaded earlier. If the file exists but cannot be deserialized, ReadFromXML throws
            // and TableRef is not updated.
            if (File.Exists(xmlFileName))
            {
                ReadFromXML(xmlFileName);
            }

            // Assigned after the read because ReadFromXML replaces Table with a new dictionary;
            // assigning earlier would leave TableRef on the old one.
            TableRef = Table;
        }

        /// <summary>
        /// Инициализируем таблицу перевода
        /// </summary>
        private void InitTranslationTable()
        {

            // Clear lets this method run again, since Dictionary.Add throws ArgumentException for
            // a key already present. Every key below must therefore be unique, while values may
            // repeat, as several identical entries do.
            Table.Clear();

            // Window title and tab captions come first.
            Table.Add("MainForm", "Доза Ассистент");
            Table.Add("tabPageMeshure", "Результаты измерений");
            Table.Add("tabPageSettings", "Настройки");
            Table.Add("tabPageArchive", "Архив");
            Table.Add("tabPageSpectr", "Спектр");
            Table.Add("tabPageAccumulator", "Аккумуляторы");
            Table.Add("tabPageMap", "Карта");

            Table.Add("lblMEDLabel", "МЭД:");
            Table.Add("lblEDLabel", "ЭД:");
            Table.Add("lblCollectTimeLabel", "Время набора");
            Table.Add("chbxValueToChart", "На график");

            Table.Add("btnResetDose", "Сбросить дозу");
            Table.Add("btnClearChart", "Очистить график");

            Table.Add("VerticalLineAnnotation1", "МЭД, мкЗв/ч");

            Table.Add("lblThresholdMED", "Порог МЭД, мкЗв/ч");
            Table.Add("lblThreholdED", "Порог ЭД, мкЗв");

            Table.Add("lblLanguage", "Язык");
            Table.Add("lblSound", "Звук");
            Table.Add("lblGPS", "GPS");
            Table.Add("lblBrightness", "Яркость дисплея");
            Table.Add("chbxAutoBrightness", "Автояркость");

            Table.Add("btnRead", "Считать");
            Table.Add("btnWrite", "Записать");

            Table.Add("chbxWriteToArchive", "Запись в архив");
            Table.Add("rbtnEachSecond", "Каждое измерение");
            Table.Add("rbtnEachMinute", "Каждую минуту");
            Table.Add("rbtnEachHour", "Каждый час");

            Table.Add("chbxQuickChange", "Резкое изменение");


            Table.Add("gbxDisplays", "Экраны");
            Table.Add("chbxDisplayMEDDetails", "МЭД подробно");
            Table.Add("chbxDisplayMEDShort", "МЭД кратко");
            Table.Add("chbxDisplaySearch", "Поиск");
            Table.Add("chbxDisplaySpectr", "Спектр");
            Table.Add("chbxDisplayDoza", "Доза");

            Table.Add("lblAdr1", "АдресМБС-3 № 1");
            Table.Add("lblAdr2", "АдресМБС-3 № 2");
            Table.Add("btnWriteAddressMBS1", "Запись");
            Table.Add("btnWriteAddressMBS2", "Запись");

            Table.Add("lblAddress1", "Адрес УПИ-01Д");
            Table.Add("btnWriteAddress", "Запись");
            Table.Add("rtbxChan1", "Радиоканал акк.модуля 1");
            Table.Add("rtbxChan2", "Радиоканал акк.модуля 2");
            Table.Add("rtbxChan", "Исмользуемый акк.модуль");

            Table.Add("lblMode", "Режим");


            Table.Add("btnReadArchive", "Чтение архива");
            Table.Add("btnStopReadArchive", "Остановить чтение архива");
            Table.Add("btnClearArchive", "Стереть архив");
            Table.Add("btnExport", "Экспорт архива");
            Table.Add("btnImportArchive", "Импорт архива");
            Table.Add("toolStripMenuItemToCsv", "Экспорт в .csv");
            Table.Add("toolStripMenuItemToDaf", "Экспорт в .daf");

            Table.Add("rbtnChartView", "График");
            Table.Add("rbtnMapView", "Карта");
            Table.Add("rbtnTableView", "Таблица");

            Table.Add("lblReadArchive", "Чтение архива");
            Table.Add("lblPage", "Страница");
            Table.Add("lblMemoryState", "памяти");

            Table.Add("btnResetSpectr", "Сброс");
            Table.Add("chbxIntegral", "Интеграл");
            Table.Add("lblSum", "Сумма");

            Table.Add("gbxUPI_01", "УПИ-01Д");
            Table.Add("gbxBDKG_R20D", "БДКГ-Р20Д");

            // Keys ending in 1 and 2 carry the same text, one entry for each numbered instance, so
            // each can be changed separately in a language file.
            Table.Add("lblCharg1Label", "Заряд:");
            Table.Add("lblCharg2Label", "Заряд:");
            Table.Add("lblTemperatura1Label", "Температура:");
            Table.Add("lblTemperatura2Label", "Температура:");
            Table.Add("lblTimeRemain1Label", "Оставшееся время работы:");
            Table.Add("lblTimeRemain2Label", "Оставшееся время работы:");
            Table.Add("lblCUrrent1Label", "Ток потребления:");
            Table.Add("lblCUrrent2Label", "Ток потребления:");
            Table.Add("lblResource1Label", "Ресурс:");
            Table.Add("lblResource2Label", "Ресурс:");


            Table.Add("btnZoomInMarker", "Показать ...");
            Table.Add("btnViewAllMarkers", "Паказать все");
            Table.Add("lblLatitude", "Широта");
            Table.Add("lblLongitude", "Долгота");


            Table.Add("tsslComState", "");
            Table.Add("tsslAccumulatorPultState", "Аккумулятор УПИ-01Д");
            Table.Add("tsslAccumulatorBDState", "Аккумулятор БД");
            Table.Add("tsslInterfaceInfo", "");

            // Unit entries are keyed by the unit written in Latin letters and map to the Russian
            // form, for example mkZv/h gives мкЗв/ч.
            Table.Add("mA", "мА");
            Table.Add("min", "мин");
            Table.Add("hours", "ч");
            Table.Add("mkZv/h", "мкЗв/ч");
            Table.Add("mkZv", "мкЗв");


            Table.Add("tsmConnection", "Связь");
            Table.Add("tsmView", "Настройки");
            Table.Add("tsmHelp", "Помощь");
            Table.Add("tsmItemAbout", "О Программе");
            Table.Add("tsmItemLanguage", "Язык");
            Table.Add("stmItemAuto", "Установить");
            Table.Add("tsmiSettings", "Параметры...");

            Table.Add("tsmItemStartMonitoring", "Старт");
            Table.Add("tsmItemStopMonitoring", "Стоп");

            // The on/off pairs for sound and GPS use separate keys with the same texts, so a
            // language file can word each list differently.
            Table.Add("cbxSoundOn", "Включен");
            Table.Add("cbxSoundOff", "Выключен");

            Table.Add("cbxGPSOn", "Включен");
            Table.Add("cbxGPSOff", "Выключен");

            Table.Add("cbxModeMain", "Гамма подробно");
            Table.Add("cbxModeShort", "Гамма кратко");
            Table.Add("cbxModeSearch", "Поиск");
            Table.Add("cbxModeSpectrum", "Спектр");
            Table.Add("cbxModeDose", "Доза");

            Table.Add("cbxDisplayModeTime", "Время");
            Table.Add("cbxDisplayModeDate", "Дата");
            Table.Add("cbxDisplayModeDateTime", "Дата и время");


            Table.Add("deviceNotFound", "Устройство не обнаружено");

            Table.Add("columnTimeHeader", "Время");
            Table.Add("columnValueHeader", "МЭД, мкЗв / ч");
            Table.Add("columnLatitudeHeader", "Широта");
            Table.Add("columnLongitudeHeader", "Долгота");
            Table.Add("columnIDHeader", "№");
            Table.Add("columnPowerHeader", "Энергия, МэВ");
            Table.Add("columnImpulcesHeader", "Импульсы");

            Table.Add("chartAnnotationSpectrumX", "Энергия, МэВ");
            Table.Add("chartAnnotationSpectrumY", "Импульсы");


            Table.Add("errorDB", "Ошибка соединения с блоком дозиметра");

            Table.Add("operationTime", "Время работы");
            Table.Add("mesureCount", "Кол-во измерений");
            Table.Add("minValue", "Минимум");
            Table.Add("maxValue", "Максимум");
            Table.Add("middleValue", "Среднее");

            Table.Add("about", "О программе");
            // The escaped quotes become part of the value; SaveAsJSON writes them as
            // backslash-quote through EscapeJson.
            Table.Add("aboutDescription", "Сервисная программа для дозиметров МКС - 17Д \"Зяблик\"");
            Table.Add("aboutEmbedeb", "Версия встроенного ПО: 1.02");
            Table.Add("aboutDesktop", "Версия прикладного ПО: 2.0.0.1");

            Table.Add("settingsCaption", "Настройки");
            Table.Add("settingsCommon", "Общие настройки");
            Table.Add("settingsMaps", "Настройки ГИС");
            Table.Add("settingsChartColor", "Цвет диаграмм");
            Table.Add("settingsMapType", "Провайдер карт");


            Table.Add("writeDataConfirm", "Данные записаны");
            Table.Add("writeDataError", "Ошибка записи данных");


            Table.Add("headerMeshure", "Измерения");
            Table.Add("headerMain", "Основные");
            Table.Add("headerDisplay", "Дисплей");
            Table.Add("headerArchive", "Архив");
            Table.Add("headerDisplays", "Экраны");
            Table.Add("headerAddresses", "Адреса");


            Table.Add("adrPult", "Адрес Пульта");
            Table.Add("toArchiveFreq", "Частота записи в архив");
            Table.Add("numerOfMBSChannel", "Номер радиоканала");

            Table.Add("btnClearMapCache", "Очистить кэш карт");

            Table.Add("toolTipDownloadMapCache", "Загрузить карту");
            Table.Add("attentionHeader", "Внимание!");
            Table.Add("attentionText", "Изменение номера радиоканала может нарушить работу системы, продолжить ?");
            Table.Add("mapCasheInstruction", "Выберите область на карте");

            Table.Add("stoppedText", "Остановлено");

            Table.Add("headerAddress", "Адрес");
            Table.Add("lblDeviceAddress", "Адрес устр-ва");

            // Keys need not be identifiers; characters such as / and * are ordinary dictionary key
            // text.
            Table.Add("1/min*sm2", "1/мин*см2");
            Table.Add("1/sm2", "1/см2");
            Table.Add("Bk/sm2", "Бк/см2");

            Table.Add("tabPageBetaMeshure", "Результаты измерений");
            Table.Add("lblBDType", "Блок детектирования");

            Table.Add("lblTitleBeta", "Бета:");
            Table.Add("lblTitleGamma", "Гамма:");
            Table.Add("lblTitleAlpha", "Альфа:");

            Table.Add("BDKG", "БДГБ-Р20Д");
            Table.Add("BDZB", "БДЗБ-Р5Д");
            Table.Add("BDZA", "БДЗА-Р5Д");

            Table.Add("lblFluxDensityBeta", "Плотность потока");
            Table.Add("lvlMidRateBeta", "Средняя скорость счета");
            Table.Add("lblSecRateBeta", "Мгновенная скорость счета");
            Table.Add("lblBetaFluence", "Флюенс");
            Table.Add("lblBetaSurfActivity", "Поверхностная активность");

            Table.Add("lblMaedGamma", "МАЭД");
            Table.Add("lblMidRateGamma", "Средняя скорость счета");
            Table.Add("lblSecRateGamma", "Мгновенная скорость счета");

            Table.Add("lblLabelAlphaQ", "Плотность потока");
            Table.Add("lblLabelAlphaVmid", "Средняя скорость счета");
            Table.Add("lblLabelAlphaVsec", "Мгновенная скорость счета");
            Table.Add("lblFluenceAlpha", "Флюенс");
            Table.Add("lblActivityAlpha", "Поверхностная активность");

            Table.Add("alarm1", "Предупредительный КУ");
            Table.Add("alarm2", "Аварийный КУ");
            
            Table.Add("screen1", "Экран Подробно");
            Table.Add("screen2", "Экран Кратко");
            Table.Add("screen3", "Экран Поиск");
            Table.Add("screen4", "Экран Флюенс");
            Table.Add("screen5", "Экран Поверхностная плотность");
            Table.Add("initDevice", "Инициалиация устройства...");
            Table.Add("alarm1Gamma", "Предупредительный порог Гамма");
            Table.Add("alarm2Gamma", "Аварийный порог Гамма");

            Table.Add("lblArchiveView", "Вид");
            Table.Add("archiveTableHeaderValue", "Значение");
            Table.Add("archiveTableHeaderTime", "Время");
            Table.Add("archiveTableHeaderGPS", "Данные GPS");

            Table.Add("strMeashures", "измерений");
            Table.Add("strMin", "Минимальное");
            Table.Add("strMax", "Максимальное");
            Table.Add("strAvarage", "Среднее");
        }

        /// <summary>
        /// Сохраняем таблицу перевода в XML файл
        /// </summary>
        public void SaveToXML(string fileName)
        {
            // Wraps the live Table reference, not a copy, in a SerializeTest, whose Map_list
            // becomes the serialized data.
            SerializeTest t = new SerializeTest();
            t.Map_list = this.Table;

            // Serialize opens the file with FileMode.Create, so an existing file of that name is
            // overwritten.
            SerializeTest.Serialize(fileName, t);

            SerializeTest.DeSerialize(fileName);

        }

        /// <summary>
        /// Читаем таблицу переводов из XML файла
        /// </summary>
        /// <param name="fileName">Имя файла</param>
        public void ReadFromXML(string fileName)
        {
            // The file must hold a SerializeTest root written by DataContractSerializer. With
            // another root the cast yields null and reading Map_list throws
            // NullReferenceException, leaving Table unchanged.
            var dspt = SerializeTest.DeSerialize(fileName);
            // Replaces the whole table rather than merging, so keys missing from the file are no
            // longer available, even those the built-in table had.
            Table = dspt.Map_list;
        }

        /// <summary>
        /// Стандартный JSON преобразует нелатинские символы в \u0432
        /// Использовать код ниже для записи в JSON нелатинских символов
        /// </summary>
        public bool SaveAsJSON(string filePath)
        {
            // Any exception while building or writing the JSON, such as a missing directory or
            // denied access, becomes a false return instead of propagating.
            try
            {
                var json = MyDictionaryToJson(Table);

                File.WriteAllText(filePath, json);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        private String MyDictionaryToJson(Dictionary<string, string> dict)
        {
            // Each pair becomes one member string, for example the pair lblGPS and GPS gives
            // "lblGPS": "GPS", with both sides escaped first.
            var entries = dict.Select(d =>
                string.Format("\"{0}\": \"{1}\"", EscapeJson(d.Key), EscapeJson(d.Value)));
            // Members are joined by a comma and a newline with no trailing comma, then wrapped in
            // braces; an empty dictionary yields {}.
            return "{" + string.Join("," + System.Environment.NewLine, entries) + "}";
        }

        private static string EscapeJson(string text)
        {
            // A null value passes through, and string.Format renders null as nothing, so that
            // member is written with an empty value.
            if (text == null)
                return text;
            // Backslashes are doubled first so that the backslashes added for quotes are not
            // doubled again: a"b becomes a\"b, whereas the reverse order would give a\\\"b.
            return text.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

    }
}
