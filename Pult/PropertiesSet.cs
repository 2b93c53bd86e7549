/*
 * Turns a device's packed settings into an ordered, keyed set of editable rows for a grid, and
 * turns edited rows back into device settings. The builder methods (ParamsToProperties,
 * DeviceToProperties, DeviceToProperties_reserve, OldDeviceToProperties) read bit flags from the
 * Params bytes cArchive, cSTATUS and cSCREEN, plus alarm thresholds and screen bits kept on the
 * device. They wrap each value in a Property with a label taken from the translation table, or a
 * built-in default when the table lacks the key. The readers (PropertiesToParams,
 * GetAlphaBetaScreensSettings, the IsChanged checks and DisplayOnDataGridView) only work on what a
 * builder last put into PropertiesDict. So a builder must run first, and the string keys it uses
 * are the contract with every reader. AddParamsMBS2 adds its rows afterwards, on top of a built
 * set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ZyablikLib;

using PropertiesZyablicLib;

namespace Pult
{
    /// <summary>
    /// Holds one set of settings rows for the whole settings screen. Every builder clears the
    /// dictionary and refills it, so each call replaces the previous content rather than merging
    /// with it.
    /// </summary>
    public class PropertiesSet
    {
        /// <summary>
        /// Rows keyed by fixed names such as "alarmMED" or "cCONTRAST". The insertion order doubles
        /// as the grid order, and IsCommonParamsChanged reads entries by position. Changing the
        /// order of the Add calls therefore changes both the display and which rows count as
        /// common.
        /// </summary>
        public Dictionary<string, Property> PropertiesDict = new Dictionary<string, Property>();

        /// <summary>
        /// Source of localized labels. Every lookup first checks Table.ContainsKey and then
        /// indexes, so a missing key just keeps the default text.
        /// </summary>
        Translation translation;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="_translation"></param>
        public PropertiesSet(Translation _translation)
        {
            // Only the reference is stored, so labels reflect the table's contents at the time a
            // builder runs. If this is null, the guarded lookups throw inside their try blocks and
            // all labels stay at their defaults.
            translation = _translation;
        }

        /// <summary>
        /// List свойств на основе списка параметров p старого устр-ва
        /// </summary>
        /// <param name="p"></param>
        public bool ParamsToProperties(Params p)
        {
            // The returned flag is never set to true on this path, so the method always returns
            // false.
            bool ret = false;
            // Splits cArchive into separate flags: bit 4 gives flShorWrToArchive, bit 1 quick
            // change, bit 2 each minute, bit 3 each hour. Each test masks one bit and compares
            // with zero, so other bits in the byte have no effect.
            bool flShorWrToArchive = (p.cArchive & (1 << 4)) != 0x00;
            bool flQuickChange = (p.cArchive & (1 << 1)) != 0x00;
            bool flEachMinute = (p.cArchive & (1 << 2)) != 0x00;
            bool flEachHour = (p.cArchive & (1 << 3)) != 0x00;
            // The same kind of split for cSTATUS. Bit 1 is sound, bit 2 language, bit 3 auto
            // brightness and bit 4 GPS. Bit 0 is not read here.
            bool flBeatSound = (p.cSTATUS & (1 << 1)) != 0x00;
            bool flLanguageEng = (p.cSTATUS & (1 << 2)) != 0x00;
            bool flGPS = (p.cSTATUS & (1 << 4)) != 0x00;
            bool flAutoBrightness = (p.cSTATUS & (1 << 3)) != 0x00;
            // Picks the archive-frequency list index with the first match winning. Bit 4 gives 0,
            // otherwise bit 2 gives 1, otherwise bit 3 gives 2. For example, cArchive = 0x0C (bits
            // 2 and 3) gives index 1, because the minute test runs before the hour test. With none
            // of these bits set, the index stays 0, the same as when bit 4 is set.
            int indOfChoise = 0;
            if (flShorWrToArchive)
                indOfChoise = 0;
            else if (flEachMinute)
                indOfChoise = 1;
            else if (flEachHour)
                indOfChoise = 2;
            // cSCREEN bits 0 to 4 each switch one screen checkbox. For example, 0x05 turns on the
            // detailed and search rows and leaves the other three off.
            bool flDisplayMEDFull = (p.cSCREEN & (1 << 0)) != 0x00;
            bool flDisplayMEDShort = (p.cSCREEN & (1 << 1)) != 0x00;
            bool flDisplaySearch = (p.cSCREEN & (1 << 2)) != 0x00;
            bool flDisplaySpectr = (p.cSCREEN & (1 << 3)) != 0x00;
            bool flDisplayDoza = (p.cSCREEN & (1 << 4)) != 0x00;

            // Default labels used whenever the translation table has no entry. Some become part of
            // a longer label further down, such as lblBrightness with a range suffix.
            string lblThresholdMED = "Порог МЭД, мкЗв/ч";
            string lblThreholdED = "Порог ЭД, мкЗв";
            string lblLanguage = "Язык";
            string lblSound = "Звук";
            string lblGPS = "GPS";
            string lblBrightness = "Яркость дисплея";
            string chbxBrightness = "Автояркость";
            string chbxShortWriteToArchive = "Запись в Архив";
            string comboboxFreqWriteToArchive = "Частота записи";
            string comboboxEachSecond = "Каждое измерение";
            string comboboxEachMinute = "Каждую минуту";
            string comboboxEachHour = "Каждый час";
            string chbxQuickChange = "Резкое изменение";
            string chbxDisplayMEDDetails = "Экран МЭД подробно";
            string chbxDisplayMEDShort = "Экран МЭД кратко";
            string chbxDisplaySearch = "Экран Поиск";
            string chbxDisplaySpectr = "Экран Спектр";
            string chbxDisplayDoza = "Экран Доза";
            string lblAdr1 = "Адрес МБС-3 № 1(HEX)";
            string lblAdr2 = "Адрес МБС-3 № 2 (HEX)";
            string adrPult = "Адрес Пульта (HEX)";

            string headerMBS2 = "МБС-2";
            string numerOfMBSChannel = "Номер радиоканала МБС-3";

            string headerRadioChannels = "Радиоканалы";
            string radioChannelPult = "Радиоканал пульта";
            string radioChannel1 = "Радиоканал 1";
            string radioChannel2 = "Радиоканал 2 (МБС-2)";
            string headerMeshure = "Пороги";
            string headerMain = "Общие";
            string headerDisplay = "Дисплей";
            string headerArchive = "Архив";
            string headerDisplays = "Экраны";
            string headerAddresses = "Адреса";
            // Everything up to the catch is best effort. The first exception, for instance from a
            // null translation or Table, skips the remaining lookups. Labels assigned before it
            // keep their translated text, the rest keep their defaults, and nothing is reported.
            try
            {
                if (translation.Table.ContainsKey("headerMeshure") == true) headerMeshure = translation.Table["headerMeshure"];
                if (translation.Table.ContainsKey("headerMain") == true) headerMain = translation.Table["headerMain"];
                if (translation.Table.ContainsKey("headerDisplay") == true) headerDisplay = translation.Table["headerDisplay"];
                if (translation.Table.ContainsKey("headerArchive") == true) headerArchive = translation.Table["headerArchive"];
                if (translation.Table.ContainsKey("headerDisplays") == true) headerDisplays = translation.Table["headerDisplays"];
                if (translation.Table.ContainsKey("headerAddresses") == true) headerAddresses = translation.Table["headerAddresses"];

                if (translation.Table.ContainsKey("lblThresholdMED") == true) lblThresholdMED = translation.Table["lblThresholdMED"];
                if (translation.Table.ContainsKey("lblThreholdED") == true) lblThreholdED = translation.Table["lblThreholdED"];
                if (translation.Table.ContainsKey("lblLanguage") == true) lblLanguage = translation.Table["lblLanguage"];
                if (translation.Table.ContainsKey("lblSound") == true) lblSound = translation.Table["lblSound"];
                if (translation.Table.ContainsKey("lblGPS") == true) lblGPS = translation.Table["lblGPS"];
                if (translation.Table.ContainsKey("lblBrightness") == true) lblBrightness = translation.Table["lblBrightness"];
                // Several table keys differ from the variable they fill: chbxAutoBrightness fills
                // chbxBrightness, chbxWriteToArchive fills chbxShortWriteToArchive, toArchiveFreq
                // fills the frequency label, and the rbtnEach keys fill the combobox entries.
                // Renaming a variable does not change which key is looked up.
                if (translation.Table.ContainsKey("chbxAutoBrightness") == true) chbxBrightness = translation.Table["chbxAutoBrightness"];
                if (translation.Table.ContainsKey("chbxWriteToArchive") == true) chbxShortWriteToArchive = translation.Table["chbxWriteToArchive"];
                if (translation.Table.ContainsKey("toArchiveFreq") == true) comboboxFreqWriteToArchive = translation.Table["toArchiveFreq"];
                if (translation.Table.ContainsKey("rbtnEachSecond") == true) comboboxEachSecond = translation.Table["rbtnEachSecond"];
                if (translation.Table.ContainsKey("rbtnEachMinute") == true) comboboxEachMinute = translation.Table["rbtnEachMinute"];
                if (translation.Table.ContainsKey("rbtnEachHour") == true) comboboxEachHour = translation.Table["rbtnEachHour"];
                if (translation.Table.ContainsKey("chbxQuickChange") == true) chbxQuickChange = translation.Table["chbxQuickChange"];
                if (translation.Table.ContainsKey("chbxDisplayMEDDetails") == true) chbxDisplayMEDDetails = translation.Table["chbxDisplayMEDDetails"];
                if (translation.Table.ContainsKey("chbxDisplayMEDShort") == true) chbxDisplayMEDShort = translation.Table["chbxDisplayMEDShort"];
                if (translation.Table.ContainsKey("chbxDisplaySearch") == true) chbxDisplaySearch = translation.Table["chbxDisplaySearch"];
                if (translation.Table.ContainsKey("chbxDisplaySpectr") == true) chbxDisplaySpectr = translation.Table["chbxDisplaySpectr"];
                if (translation.Table.ContainsKey("chbxDisplayDoza") == true) chbxDisplayDoza = translation.Table["chbxDisplayDoza"];
                if (translation.Table.ContainsKey("lblAdr1") == true) lblAdr1 = translation.Table["lblAdr1"];
                if (translation.Table.ContainsKey("lblAdr2") == true) lblAdr2 = translation.Table["lblAdr2"];
                if (translation.Table.ContainsKey("adrPult") == true) adrPult = translation.Table["adrPult"];

                if (translation.Table.ContainsKey("headerMBS2") == true) headerMBS2 = translation.Table["headerMBS2"];
                if (translation.Table.ContainsKey("numerOfMBSChannel") == true) numerOfMBSChannel = translation.Table["numerOfMBSChannel"];

                if (translation.Table.ContainsKey("headerRadioChannels") == true) headerRadioChannels = translation.Table["headerRadioChannels"];
                if (translation.Table.ContainsKey("radioChannelPult") == true) radioChannelPult = translation.Table["radioChannelPult"];
                if (translation.Table.ContainsKey("radioChannel1") == true) radioChannel1 = translation.Table["radioChannel1"];
                if (translation.Table.ContainsKey("radioChannel2") == true) radioChannel2 = translation.Table["radioChannel2"];
            }
            catch { }

            // Dictionary.Add throws ArgumentException on a duplicate key, so the old rows must go
            // before rebuilding. Without this line a second call would fail on the first Add.
            PropertiesDict.Clear();

            // The header rows carry only a title. They still take a position in the dictionary,
            // which matters for the positional count in IsCommonParamsChanged.
            PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
            PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, p.AlarmMED));
            PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, p.AlarmED));
            PropertiesDict.Add("headerCommon", new PropertyHeader(headerMain));
            // Index 1 (the second list entry) is chosen when bit 2 of cSTATUS is set, and index 0
            // when it is clear. PropertiesToParams maps index 0 back to a cleared bit 2 and any
            // other index to a set bit.
            PropertiesDict.Add("language", new PropertyEnum(lblLanguage, new string[] { "English", "Русский" }, flLanguageEng ? 1 : 0));
            PropertiesDict.Add("sound", new PropertyBool(lblSound, flBeatSound));
            PropertiesDict.Add("GPS", new PropertyBool(lblGPS, flGPS));
            PropertiesDict.Add("headerDisplay", new PropertyHeader(headerDisplay));
            // The byte is widened to int, and the 0–255 bounds passed here match the byte range
            // that Convert.ToByte in PropertiesToParams accepts when saving.
            PropertiesDict.Add("cCONTRAST", new PropertyInt(lblBrightness + " (0-255)", Convert.ToInt32(p.cCONTRAST), 0, 255));
            PropertiesDict.Add("flagAutoBrightness", new PropertyBool(chbxBrightness, flAutoBrightness));
            PropertiesDict.Add("headerArchive", new PropertyHeader(headerArchive));
            PropertiesDict.Add("writeTorchive", new PropertyBool(chbxShortWriteToArchive, flShorWrToArchive));
            // The three-item list follows the same order as indOfChoise (0, 1, 2). Adding or
            // reordering entries would change how PropertiesToParams rebuilds cArchive from the
            // selected index.
            PropertiesDict.Add("writeTorchiveMode", new PropertyEnum(comboboxFreqWriteToArchive, new string[] { comboboxEachSecond, comboboxEachMinute, comboboxEachHour }, indOfChoise));
            PropertiesDict.Add("flagWriteQuickChange", new PropertyBool(chbxQuickChange, flQuickChange));
            PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
            PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDDetails, flDisplayMEDFull));
            PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShort, flDisplayMEDShort));
            PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearch, flDisplaySearch));
            PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectr, flDisplaySpectr));
            PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDoza, flDisplayDoza));
            PropertiesDict.Add("headerRadioChannels", new PropertyHeader(headerRadioChannels));
            // The pult channel is shown as a numeric up-down row. IsRadioChannelsChanged checks
            // this key, "radioChannelPult", to detect radio edits.
            PropertiesDict.Add("radioChannelPult", new PropertyNumericUpDown(radioChannelPult, 5, 125, 5, p.PultRadioChannel));
            // The object initializer marks this row read-only right after construction. Its key is
            // spelled "radiochannel1" in lower case, which no reader in this class uses.
            PropertiesDict.Add("radiochannel1", new PropertyInt(radioChannel1, Convert.ToInt32(p.RadioChanel1), 0, 250) { Readonly = true });

            PropertiesDict.Add("headrAdress", new PropertyHeader(headerAddresses));
            // The three address rows pass the raw Params values straight to PropertyDiBusAddress.
            // No conversion happens here.
            PropertiesDict.Add("ucDibusAdrrAM1", new PropertyDiBusAddress(lblAdr1, p.ucDibusAdrrAM1));
            PropertiesDict.Add("ucDibusAdrrAM2", new PropertyDiBusAddress(lblAdr2, p.ucDibusAdrrAM2));
            PropertiesDict.Add("ucDibusAdrr", new PropertyDiBusAddress(adrPult, p.ucDibusAdrr));

            // Always false, as ret is never reassigned.
            return ret;
        }

        /// <summary>
        /// List свойств на основе словаря параметров устр-ва
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool DeviceToProperties_reserve(Zyablik dev)
        {
            // Old-format devices are handed entirely to OldDeviceToProperties, and its result is
            // returned unchanged.
            if (dev.IsDeviceOld == true)
                return OldDeviceToProperties(dev);

            // Every byte flag below is read through p, while alpha/beta screen bits and typed
            // alarms come from the device object itself.
            Params p = dev.Settings;
            bool ret = false;
            bool flShorWrToArchive = (p.cArchive & (1 << 4)) != 0x00;
            bool flQuickChange = (p.cArchive & (1 << 1)) != 0x00;
            bool flEachMinute = (p.cArchive & (1 << 2)) != 0x00;
            bool flEachHour = (p.cArchive & (1 << 3)) != 0x00;
            bool flBeatSound = (p.cSTATUS & (1 << 1)) != 0x00;
            bool flLanguageEng = (p.cSTATUS & (1 << 2)) != 0x00;
            bool flGPS = (p.cSTATUS & (1 << 4)) != 0x00;
            bool flAutoBrightness = (p.cSTATUS & (1 << 3)) != 0x00;
            int indOfChoise = 0;
            if (flShorWrToArchive)
                indOfChoise = 0;
            else if (flEachMinute)
                indOfChoise = 1;
            else if (flEachHour)
                indOfChoise = 2;

            // The archive timeout is cast to int to fit PropertyInt. The row below limits it to
            // 0–500.
            int timeToArchives = (int)p.TimeoutWrToArchive;

            bool flDisplayMEDFull = (p.cSCREEN & (1 << 0)) != 0x00;
            bool flDisplayMEDShort = (p.cSCREEN & (1 << 1)) != 0x00;
            bool flDisplaySearch = (p.cSCREEN & (1 << 2)) != 0x00;
            bool flDisplaySpectr = (p.cSCREEN & (1 << 3)) != 0x00;
            bool flDisplayDoza = (p.cSCREEN & (1 << 4)) != 0x00;

            // AlphaBetaScreens uses the same bit layout as cSCREEN (bits 0–4). Only the BDZA_R5D
            // and BDZB_R5D cases show these flags.
            bool flDisplayMEDFullBeta = (dev.AlphaBetaScreens & (1 << 0)) != 0x00;
            bool flDisplayMEDShortBeta = (dev.AlphaBetaScreens & (1 << 1)) != 0x00;
            bool flDisplaySearchBeta = (dev.AlphaBetaScreens & (1 << 2)) != 0x00;
            bool flDisplaySpectrBeta = (dev.AlphaBetaScreens & (1 << 3)) != 0x00;
            bool flDisplayDozaBeta = (dev.AlphaBetaScreens & (1 << 4)) != 0x00;

            string lblThresholdMED = "Порог МЭД, мкЗв/ч";
            string lblThreholdED = "Порог ЭД, мкЗв";
            // The beta and gamma threshold labels start in English. They are replaced only inside
            // the block for the R5D types below.
            string lblThreholdMEDBeta = "Warning";
            string lblThreholdEDBeta = "Emergency";
            string lblThreholdMEDGamma = "Warning";
            string lblThreholdEDGamma = "Emergency";
            string lblLanguage = "Язык";
            string lblSound = "Звук";
            string lblGPS = "GPS";
            string lblBrightness = "Яркость дисплея";
            string chbxBrightness = "Автояркость";
            string chbxShortWriteToArchive = "Запись в Архив";
            string comboboxFreqWriteToArchive = "Частота записи";
            string comboboxEachSecond = "Каждое измерение";
            string comboboxEachMinute = "Каждую минуту";
            string comboboxEachHour = "Каждый час";
            string chbxQuickChange = "Резкое изменение";
            string lblTimeoutWriteToArchive = "Интервал записи в архив, с";
            string chbxDisplayMEDDetails = "Экран МЭД подробно";
            string chbxDisplayMEDShort = "Экран МЭД кратко";
            string chbxDisplaySearch = "Экран Поиск";
            string chbxDisplaySpectr = "Экран Спектр";
            string chbxDisplayDoza = "Экран Доза";
            string lblAdr1 = "Адрес МБС-3 № 1(HEX)";
            string lblAdr2 = "Адрес МБС-3 № 2 (HEX)";
            string adrPult = "Адрес Пульта (HEX)";

            string headerMBS2 = "МБС-2";

            string headerRadioChannels = "Радиоканалы";
            string headerRadioChannelsPair = "Радиоканалы (пульта, МБС-3)";
            string headerMeshure = "Пороги";
            string headerMain = "Общие";
            string headerDisplay = "Дисплей";
            string headerArchive = "Архив";
            string headerDisplays = "Экраны";
            string headerAddresses = "Адреса";

            // Screen labels for the R5D types. They come from the keys screen1 to screen5 rather
            // than the chbxDisplay keys.
            string chbxDisplayMEDFullBeta = "Экран Подробно";
            string chbxDisplayMEDShortBeta = "Экран Кратко";
            string chbxDisplaySearchBeta = "Экран Поиск";
            string chbxDisplaySpectrBeta = "Экран Флюенс";
            string chbxDisplayDozaBeta = "Экран Поверхностная плотность";

            try
            {
                if (translation.Table.ContainsKey("headerMeshure") == true) headerMeshure = translation.Table["headerMeshure"];
                if (translation.Table.ContainsKey("headerMain") == true) headerMain = translation.Table["headerMain"];
                if (translation.Table.ContainsKey("headerDisplay") == true) headerDisplay = translation.Table["headerDisplay"];
                if (translation.Table.ContainsKey("headerArchive") == true) headerArchive = translation.Table["headerArchive"];
                if (translation.Table.ContainsKey("headerDisplays") == true) headerDisplays = translation.Table["headerDisplays"];
                if (translation.Table.ContainsKey("headerAddresses") == true) headerAddresses = translation.Table["headerAddresses"];

                if (translation.Table.ContainsKey("lblThresholdMED") == true) lblThresholdMED = translation.Table["lblThresholdMED"];
                if (translation.Table.ContainsKey("lblThreholdED") == true) lblThreholdED = translation.Table["lblThreholdED"];
                if (translation.Table.ContainsKey("lblLanguage") == true) lblLanguage = translation.Table["lblLanguage"];
                if (translation.Table.ContainsKey("lblSound") == true) lblSound = translation.Table["lblSound"];
                if (translation.Table.ContainsKey("lblGPS") == true) lblGPS = translation.Table["lblGPS"];
                if (translation.Table.ContainsKey("lblBrightness") == true) lblBrightness = translation.Table["lblBrightness"];
                if (translation.Table.ContainsKey("chbxAutoBrightness") == true) chbxBrightness = translation.Table["chbxAutoBrightness"];
                if (translation.Table.ContainsKey("chbxWriteToArchive") == true) chbxShortWriteToArchive = translation.Table["chbxWriteToArchive"];
                if (translation.Table.ContainsKey("toArchiveFreq") == true) comboboxFreqWriteToArchive = translation.Table["toArchiveFreq"];
                if (translation.Table.ContainsKey("rbtnEachSecond") == true) comboboxEachSecond = translation.Table["rbtnEachSecond"];
                if (translation.Table.ContainsKey("rbtnEachMinute") == true) comboboxEachMinute = translation.Table["rbtnEachMinute"];
                if (translation.Table.ContainsKey("rbtnEachHour") == true) comboboxEachHour = translation.Table["rbtnEachHour"];
                if (translation.Table.ContainsKey("chbxQuickChange") == true) chbxQuickChange = translation.Table["chbxQuickChange"];
                if (translation.Table.ContainsKey("chbxDisplayMEDDetails") == true) chbxDisplayMEDDetails = translation.Table["chbxDisplayMEDDetails"];
                if (translation.Table.ContainsKey("chbxDisplayMEDShort") == true) chbxDisplayMEDShort = translation.Table["chbxDisplayMEDShort"];
                if (translation.Table.ContainsKey("chbxDisplaySearch") == true) chbxDisplaySearch = translation.Table["chbxDisplaySearch"];
                if (translation.Table.ContainsKey("chbxDisplaySpectr") == true) chbxDisplaySpectr = translation.Table["chbxDisplaySpectr"];
                if (translation.Table.ContainsKey("chbxDisplayDoza") == true) chbxDisplayDoza = translation.Table["chbxDisplayDoza"];
                if (translation.Table.ContainsKey("lblAdr1") == true) lblAdr1 = translation.Table["lblAdr1"];
                if (translation.Table.ContainsKey("lblAdr2") == true) lblAdr2 = translation.Table["lblAdr2"];
                if (translation.Table.ContainsKey("adrPult") == true) adrPult = translation.Table["adrPult"];

                if (translation.Table.ContainsKey("headerMBS2") == true) headerMBS2 = translation.Table["headerMBS2"];

                if (translation.Table.ContainsKey("headerRadioChannels") == true) headerRadioChannels = translation.Table["headerRadioChannels"];
                // The key "radioChannelPult" fills the header of the pair row, not the
                // lblLanguage-style single label used by ParamsToProperties.
                if (translation.Table.ContainsKey("radioChannelPult") == true) headerRadioChannelsPair = translation.Table["radioChannelPult"];

                if (translation.Table.ContainsKey("lblTimeoutWriteToArchive") == true) lblTimeoutWriteToArchive = translation.Table["lblTimeoutWriteToArchive"];

                if (translation.Table.ContainsKey("screen1") == true) chbxDisplayMEDFullBeta = translation.Table["screen1"];
                if (translation.Table.ContainsKey("screen2") == true) chbxDisplayMEDShortBeta = translation.Table["screen2"];
                if (translation.Table.ContainsKey("screen3") == true) chbxDisplaySearchBeta = translation.Table["screen3"];
                if (translation.Table.ContainsKey("screen4") == true) chbxDisplaySpectrBeta = translation.Table["screen4"];
                if (translation.Table.ContainsKey("screen5") == true) chbxDisplayDozaBeta = translation.Table["screen5"];

            }
            catch { }

            // For the two R5D types the main threshold labels are replaced by new defaults, then
            // by the alarm keys if present. This block sits outside the try, so an exception from
            // the table here leaves the method before PropertiesDict is cleared, and the previous
            // rows stay in place.
            if (dev.BDType == BDType.BDZA_R5D || dev.BDType == BDType.BDZB_R5D)
            {
                lblThresholdMED = "Предупредительный КУ";
                lblThreholdED = "Аварийный КУ";

                lblThreholdMEDBeta = "Warning";
                lblThreholdEDBeta = "Emergency";
                lblThreholdMEDGamma = "Warning";
                lblThreholdEDGamma = "Emergency";

                if (translation.Table.ContainsKey("alarm1") == true) lblThresholdMED = translation.Table["alarm1"];
                if (translation.Table.ContainsKey("alarm2") == true) lblThreholdED = translation.Table["alarm2"];
                if (translation.Table.ContainsKey("alarm1Beta") == true) lblThreholdMEDBeta = translation.Table["alarm1Beta"];
                if (translation.Table.ContainsKey("alarm2Beta") == true) lblThreholdEDBeta = translation.Table["alarm2Beta"];
                if (translation.Table.ContainsKey("alarm1Gamma") == true) lblThreholdMEDGamma = translation.Table["alarm1Gamma"];
                if (translation.Table.ContainsKey("alarm2Gamma") == true) lblThreholdEDGamma = translation.Table["alarm2Gamma"];
            }


            // Cleared just before the type-specific rows, so the order is: measurement section
            // (depending on type), then the common section added after the switch.
            PropertiesDict.Clear();
            // Which alarm source and which screen flags are shown depends on the detector type.
            // Neutron, Other, None and any other value add no measurement or screen rows here, so
            // the set starts at "headerCommon".
            switch (dev.BDType)
            {
                case BDType.BDKG_R20D: 
                    // BDKG_R20D uses the classic alarms stored in Params and the cSCREEN flags.
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, p.AlarmMED));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, p.AlarmED));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDDetails, flDisplayMEDFull));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShort, flDisplayMEDShort));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearch, flDisplaySearch));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectr, flDisplaySpectr));
                    PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDoza, flDisplayDoza));
                    break;
                case BDType.BDZB_R5D:
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    // Beta alarms are stored under the same keys "alarmMED" and "alarmED" as the
                    // classic alarms. PropertiesToParams(dev) decides where to write them back
                    // based on dev.BDType.
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThreholdMEDBeta, dev.Alarms.Alarm1Beta));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdEDBeta, dev.Alarms.Alarm2Beta));
                    // Only BDZB_R5D gets the two gamma rows. PropertiesToParams(dev) leaves
                    // alarm1gamma and alarm2gamma at 0 when these keys are absent.
                    PropertiesDict.Add("alarm1Gamma", new PropertyFloat(lblThreholdMEDGamma, dev.Alarms.Alarm1Gamma));
                    PropertiesDict.Add("alarm2Gamma", new PropertyFloat(lblThreholdEDGamma, dev.Alarms.Alarm2Gamma));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDFullBeta, flDisplayMEDFullBeta));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShortBeta, flDisplayMEDShortBeta));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearchBeta, flDisplaySearchBeta));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectrBeta, flDisplaySpectrBeta));
                    PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDozaBeta, flDisplayDozaBeta));
                    break;
                case BDType.BDZA_R5D:
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    // BDZA_R5D shows alpha alarms and only four screen rows. There is no "flDoza",
                    // so bit 4 of the screen byte comes out 0 when saved.
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, dev.Alarms.Alarm1Alpha));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, dev.Alarms.Alarm2Alpha));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDFullBeta, flDisplayMEDFullBeta));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShortBeta, flDisplayMEDShortBeta));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearchBeta, flDisplaySearchBeta));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectrBeta, flDisplaySpectrBeta));
                    break;
                case BDType.Neutron:
                    break;
                case BDType.Other:
                    break;
                case BDType.None:
                    break;
                default:
                    break;
            }
            // The common section is added for every device type, including those whose switch case
            // added nothing.
            PropertiesDict.Add("headerCommon", new PropertyHeader(headerMain));
            PropertiesDict.Add("language", new PropertyEnum(lblLanguage, new string[] { "English", "Русский" }, flLanguageEng ? 1 : 0));
            PropertiesDict.Add("sound", new PropertyBool(lblSound, flBeatSound));
            PropertiesDict.Add("GPS", new PropertyBool(lblGPS, flGPS));
            PropertiesDict.Add("headerDisplay", new PropertyHeader(headerDisplay));
            PropertiesDict.Add("cCONTRAST", new PropertyInt(lblBrightness + " (0-255)", Convert.ToInt32(p.cCONTRAST), 0, 255));
            PropertiesDict.Add("flagAutoBrightness", new PropertyBool(chbxBrightness, flAutoBrightness));
            PropertiesDict.Add("headerArchive", new PropertyHeader(headerArchive));
            // This variant still shows the archive checkbox, the frequency list and the
            // quick-change flag from cArchive, alongside the timeout row.
            PropertiesDict.Add("writeTorchive", new PropertyBool(chbxShortWriteToArchive, flShorWrToArchive));
            PropertiesDict.Add("writeTorchiveMode", new PropertyEnum(comboboxFreqWriteToArchive, new string[] { comboboxEachSecond, comboboxEachMinute, comboboxEachHour }, indOfChoise));
            // The timeout row is bounded 0–500. PropertiesToParams(dev) writes it back unchanged
            // into TimeoutWrToArchive as uint.
            PropertiesDict.Add("timeoutWriteToArchive", new PropertyInt(lblTimeoutWriteToArchive, timeToArchives, 0, 500));
            PropertiesDict.Add("flagWriteQuickChange", new PropertyBool(chbxQuickChange, flQuickChange));
            PropertiesDict.Add("headerRadioChannels", new PropertyHeader(headerRadioChannels));
            // The pult channel is shown as a paired row titled by headerRadioChannelsPair, using
            // the same 5, 125, 5 arguments as the up-down row in ParamsToProperties.
            PropertiesDict.Add("radioChannelPult", new PropertyNumericDisplayedPair(headerRadioChannelsPair, 5, 125, 5, p.PultRadioChannel));

            PropertiesDict.Add("headrAdress", new PropertyHeader(headerAddresses));
            PropertiesDict.Add("ucDibusAdrrAM1", new PropertyDiBusAddress(lblAdr1, p.ucDibusAdrrAM1));
            PropertiesDict.Add("ucDibusAdrrAM2", new PropertyDiBusAddress(lblAdr2, p.ucDibusAdrrAM2));
            PropertiesDict.Add("ucDibusAdrr", new PropertyDiBusAddress(adrPult, p.ucDibusAdrr));

            // Always false, as ret is never reassigned.
            return ret;
        }

        /// <summary>
        /// List свойств на основе словаря параметров устр-ва
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool DeviceToProperties(ZyablikLib.Zyablik dev)
        {
            // Old-format devices go to OldDeviceToProperties. Only newer devices reach the layout
            // below.
            if (dev.IsDeviceOld == true)
                return OldDeviceToProperties(dev);

            Params p = dev.Settings;
            bool ret = false;
            // Only cSTATUS and cSCREEN are decoded here. cArchive is not read, so no
            // archive-frequency or quick-change rows are built by this method.
            bool flBeatSound = (p.cSTATUS & (1 << 1)) != 0x00;
            bool flLanguageEng = (p.cSTATUS & (1 << 2)) != 0x00;
            bool flGPS = (p.cSTATUS & (1 << 4)) != 0x00;
            bool flAutoBrightness = (p.cSTATUS & (1 << 3)) != 0x00;
            // The value from Converter.BitStatus on cSTATUS with index 5 feeds the
            // "writeTorchiveCycle" row. PropertiesToParams(dev) writes that row back to bit 5 of
            // cSTATUS.
            bool flWrittingCyclycaly = Converter.BitStatus(p.cSTATUS, 5);

            // Because this method shows no "writeTorchiveMode" row, saving through
            // PropertiesToParams(dev) keeps ind = 0. That sets only bit 4 of cArchive, giving
            // 0x10, plus bit 1 if a quick-change row exists, which here it does not.
            int timeToArchives = (int)p.TimeoutWrToArchive;

            bool flDisplayMEDFull = (p.cSCREEN & (1 << 0)) != 0x00;
            bool flDisplayMEDShort = (p.cSCREEN & (1 << 1)) != 0x00;
            bool flDisplaySearch = (p.cSCREEN & (1 << 2)) != 0x00;
            bool flDisplaySpectr = (p.cSCREEN & (1 << 3)) != 0x00;
            bool flDisplayDoza = (p.cSCREEN & (1 << 4)) != 0x00;
            // Alpha/beta screen flags come from AlphaBetaScreens using the same bit positions as
            // cSCREEN. Only the R5D cases use them.
            bool flDisplayMEDFullBeta = (dev.AlphaBetaScreens & (1 << 0)) != 0x00;
            bool flDisplayMEDShortBeta = (dev.AlphaBetaScreens & (1 << 1)) != 0x00;
            bool flDisplaySearchBeta = (dev.AlphaBetaScreens & (1 << 2)) != 0x00;
            bool flDisplaySpectrBeta = (dev.AlphaBetaScreens & (1 << 3)) != 0x00;
            bool flDisplayDozaBeta = (dev.AlphaBetaScreens & (1 << 4)) != 0x00;

            string lblThresholdMED = "Порог МЭД, мкЗв/ч";
            string lblThreholdED = "Порог ЭД, мкЗв";
            // These two variables serve both as beta labels and, for Neutron, as neutron labels.
            // The alarm1Neutron and alarm2Neutron lookups further down overwrite them.
            string lblThreholdMEDBeta = "Warning";
            string lblThreholdEDBeta = "Emergency";
            string lblThreholdMEDGamma = "Warning";
            string lblThreholdEDGamma = "Emergency";
            string lblLanguage = "Язык";
            string lblSound = "Звук";
            string lblGPS = "GPS";
            string lblBrightness = "Яркость дисплея";
            string chbxBrightness = "Автояркость";
            string lblTimeoutWriteToArchive = "Интервал записи в архив, с";
            string chbxDisplayMEDDetails = "Экран МЭД подробно";
            string chbxDisplayMEDShort = "Экран МЭД кратко";
            string chbxDisplaySearch = "Экран Поиск";
            string chbxDisplaySpectr = "Экран Спектр";
            string chbxDisplayDoza = "Экран Доза";
            string lblAdr1 = "Адрес МБС-3 № 1(HEX)";
            string lblAdr2 = "Адрес МБС-3 № 2 (HEX)";
            string adrPult = "Адрес Пульта (HEX)";

            string headerMBS2 = "МБС-2";

            string headerRadioChannels = "Радиоканалы";
            string headerRadioChannelsPair = "Радиоканалы (пульта, МБС-3)";
            string headerMeshure = "Пороги";
            string headerMain = "Общие";
            string headerDisplay = "Дисплей";
            string headerArchive = "Архив";
            string headerDisplays = "Экраны";
            string headerAddresses = "Адреса";

            string chbxDisplayMEDFullBeta = "Экран Подробно";
            string chbxDisplayMEDShortBeta = "Экран Кратко";
            string chbxDisplaySearchBeta = "Экран Поиск";
            string chbxDisplaySpectrBeta = "Экран Флюенс";
            string chbxDisplayDozaBeta = "Экран Поверхностная плотность";

            // Best effort, as in the other builders. An exception stops the remaining lookups, and
            // untouched labels keep their defaults.
            try
            {
                if (translation.Table.ContainsKey("headerMeshure") == true) headerMeshure = translation.Table["headerMeshure"];
                if (translation.Table.ContainsKey("headerMain") == true) headerMain = translation.Table["headerMain"];
                if (translation.Table.ContainsKey("headerDisplay") == true) headerDisplay = translation.Table["headerDisplay"];
                if (translation.Table.ContainsKey("headerArchive") == true) headerArchive = translation.Table["headerArchive"];
                if (translation.Table.ContainsKey("headerDisplays") == true) headerDisplays = translation.Table["headerDisplays"];
                if (translation.Table.ContainsKey("headerAddresses") == true) headerAddresses = translation.Table["headerAddresses"];

                if (translation.Table.ContainsKey("lblThresholdMED") == true) lblThresholdMED = translation.Table["lblThresholdMED"];
                if (translation.Table.ContainsKey("lblThreholdED") == true) lblThreholdED = translation.Table["lblThreholdED"];
                if (translation.Table.ContainsKey("lblLanguage") == true) lblLanguage = translation.Table["lblLanguage"];
                if (translation.Table.ContainsKey("lblSound") == true) lblSound = translation.Table["lblSound"];
                if (translation.Table.ContainsKey("lblGPS") == true) lblGPS = translation.Table["lblGPS"];
                if (translation.Table.ContainsKey("lblBrightness") == true) lblBrightness = translation.Table["lblBrightness"];
                if (translation.Table.ContainsKey("chbxAutoBrightness") == true) chbxBrightness = translation.Table["chbxAutoBrightness"];
                if (translation.Table.ContainsKey("chbxDisplayMEDDetails") == true) chbxDisplayMEDDetails = translation.Table["chbxDisplayMEDDetails"];
                if (translation.Table.ContainsKey("chbxDisplayMEDShort") == true) chbxDisplayMEDShort = translation.Table["chbxDisplayMEDShort"];
                if (translation.Table.ContainsKey("chbxDisplaySearch") == true) chbxDisplaySearch = translation.Table["chbxDisplaySearch"];
                if (translation.Table.ContainsKey("chbxDisplaySpectr") == true) chbxDisplaySpectr = translation.Table["chbxDisplaySpectr"];
                if (translation.Table.ContainsKey("chbxDisplayDoza") == true) chbxDisplayDoza = translation.Table["chbxDisplayDoza"];
                if (translation.Table.ContainsKey("lblAdr1") == true) lblAdr1 = translation.Table["lblAdr1"];
                if (translation.Table.ContainsKey("lblAdr2") == true) lblAdr2 = translation.Table["lblAdr2"];
                if (translation.Table.ContainsKey("adrPult") == true) adrPult = translation.Table["adrPult"];

                if (translation.Table.ContainsKey("headerMBS2") == true) headerMBS2 = translation.Table["headerMBS2"];

                if (translation.Table.ContainsKey("headerRadioChannels") == true) headerRadioChannels = translation.Table["headerRadioChannels"];
                if (translation.Table.ContainsKey("radioChannelPult") == true) headerRadioChannelsPair = translation.Table["radioChannelPult"];

                if (translation.Table.ContainsKey("lblTimeoutWriteToArchive") == true) lblTimeoutWriteToArchive = translation.Table["lblTimeoutWriteToArchive"];

                if (translation.Table.ContainsKey("screen1") == true) chbxDisplayMEDFullBeta = translation.Table["screen1"];
                if (translation.Table.ContainsKey("screen2") == true) chbxDisplayMEDShortBeta = translation.Table["screen2"];
                if (translation.Table.ContainsKey("screen3") == true) chbxDisplaySearchBeta = translation.Table["screen3"];
                if (translation.Table.ContainsKey("screen4") == true) chbxDisplaySpectrBeta = translation.Table["screen4"];
                if (translation.Table.ContainsKey("screen5") == true) chbxDisplayDozaBeta = translation.Table["screen5"];

                // Neutron labels reuse the beta variables. The R5D block below resets them to
                // "Warning"/"Emergency" for R5D types only, so the neutron text survives just for
                // the other types.
                if (translation.Table.ContainsKey("alarm1Neutron") == true) lblThreholdMEDBeta = translation.Table["alarm1Neutron"];
                if (translation.Table.ContainsKey("alarm2Neutron") == true) lblThreholdEDBeta = translation.Table["alarm2Neutron"];

            }
            catch { }

            // This block is outside the try. An exception from the table here stops the method
            // before PropertiesDict is cleared, leaving the previous rows.
            if (dev.BDType == BDType.BDZA_R5D || dev.BDType == BDType.BDZB_R5D)
            {
                lblThresholdMED = "Предупредительный КУ";
                lblThreholdED = "Аварийный КУ";

                lblThreholdMEDBeta = "Warning";
                lblThreholdEDBeta = "Emergency";
                lblThreholdMEDGamma = "Warning";
                lblThreholdEDGamma = "Emergency";

                if (translation.Table.ContainsKey("alarm1") == true) lblThresholdMED = translation.Table["alarm1"];
                if (translation.Table.ContainsKey("alarm2") == true) lblThreholdED = translation.Table["alarm2"];
                if (translation.Table.ContainsKey("alarm1Beta") == true) lblThreholdMEDBeta = translation.Table["alarm1Beta"];
                if (translation.Table.ContainsKey("alarm2Beta") == true) lblThreholdEDBeta = translation.Table["alarm2Beta"];
                if (translation.Table.ContainsKey("alarm1Gamma") == true) lblThreholdMEDGamma = translation.Table["alarm1Gamma"];
                if (translation.Table.ContainsKey("alarm2Gamma") == true) lblThreholdEDGamma = translation.Table["alarm2Gamma"];
            }


            // Cleared immediately before rebuilding, so a failed translation block above leaves
            // the old rows in place rather than an empty set.
            PropertiesDict.Clear();
            // Each type adds its own measurement rows. Other, None and unlisted values add none
            // and start directly at "headerCommon".
            switch (dev.BDType)
            {
                case BDType.BDKG_R20D:
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, p.AlarmMED));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, p.AlarmED));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDDetails, flDisplayMEDFull));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShort, flDisplayMEDShort));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearch, flDisplaySearch));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectr, flDisplaySpectr));
                    PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDoza, flDisplayDoza));
                    break;
                case BDType.BDZB_R5D:
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    // BDZB_R5D beta thresholds reuse the "alarmMED"/"alarmED" keys. When saving,
                    // PropertiesToParams(dev) sends them to Alarm1Beta/Alarm2Beta because
                    // dev.BDType is BDZB_R5D.
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThreholdMEDBeta, dev.Alarms.Alarm1Beta));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdEDBeta, dev.Alarms.Alarm2Beta));
                    PropertiesDict.Add("alarm1Gamma", new PropertyFloat(lblThreholdMEDGamma, dev.Alarms.Alarm1Gamma));
                    PropertiesDict.Add("alarm2Gamma", new PropertyFloat(lblThreholdEDGamma, dev.Alarms.Alarm2Gamma));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDFullBeta, flDisplayMEDFullBeta));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShortBeta, flDisplayMEDShortBeta));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearchBeta, flDisplaySearchBeta));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectrBeta, flDisplaySpectrBeta));
                    PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDozaBeta, flDisplayDozaBeta));
                    break;
                case BDType.BDZA_R5D:
                    // BDZA_R5D uses the R5D labels with alpha alarms and has no "flDoza" row, so
                    // bit 4 of both screen bytes is cleared on save.
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, dev.Alarms.Alarm1Alpha));
                    PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, dev.Alarms.Alarm2Alpha));
                    PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
                    PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDFullBeta, flDisplayMEDFullBeta));
                    PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShortBeta, flDisplayMEDShortBeta));
                    PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearchBeta, flDisplaySearchBeta));
                    PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectrBeta, flDisplaySpectrBeta));
                    break;
                // Neutron gets its own keys, "alarm1Neutron"/"alarm2Neutron", and no screen rows.
                // The save path reads these keys only when dev.BDType is Neutron.
                case BDType.Neutron:
                    PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
                    PropertiesDict.Add("alarm1Neutron", new PropertyFloat(lblThreholdMEDBeta, dev.Alarms.Alarm1Neutron));
                    PropertiesDict.Add("alarm2Neutron", new PropertyFloat(lblThreholdEDBeta, dev.Alarms.Alarm2Neutron));
                    break;
                case BDType.Other:
                    break;
                case BDType.None:
                    break;
                default:
                    break;
            }

            PropertiesDict.Add("headerCommon", new PropertyHeader(headerMain));
            PropertiesDict.Add("language", new PropertyEnum(lblLanguage, new string[] { "English", "Русский" }, flLanguageEng ? 1 : 0));
            PropertiesDict.Add("sound", new PropertyBool(lblSound, flBeatSound));
            PropertiesDict.Add("GPS", new PropertyBool(lblGPS, flGPS));
            PropertiesDict.Add("headerDisplay", new PropertyHeader(headerDisplay));
            // The byte is widened for editing. On save, Convert.ToByte throws for values outside
            // 0–255, and the catch in PropertiesToParams(dev) logs it.
            PropertiesDict.Add("cCONTRAST", new PropertyInt(lblBrightness + " (0-255)", Convert.ToInt32(p.cCONTRAST), 0, 255));
            PropertiesDict.Add("flagAutoBrightness", new PropertyBool(chbxBrightness, flAutoBrightness));
            PropertiesDict.Add("headerArchive", new PropertyHeader(headerArchive));
            // The archive timeout replaces the archive-mode list used by the older layouts.
            PropertiesDict.Add("timeoutWriteToArchive", new PropertyInt(lblTimeoutWriteToArchive, timeToArchives, 0, 500));
            // This label is a fixed string and never looked up in the translation table.
            PropertiesDict.Add("writeTorchiveCycle", new PropertyBool("Перезаписывать архив при заполнении", flWrittingCyclycaly));
            PropertiesDict.Add("headerRadioChannels", new PropertyHeader(headerRadioChannels));
            // Same paired radio-channel row as DeviceToProperties_reserve. IsRadioChannelsChanged
            // looks it up by the key "radioChannelPult".
            PropertiesDict.Add("radioChannelPult", new PropertyNumericDisplayedPair(headerRadioChannelsPair, 5, 125, 5, p.PultRadioChannel));

            PropertiesDict.Add("headrAdress", new PropertyHeader(headerAddresses));
            PropertiesDict.Add("ucDibusAdrrAM1", new PropertyDiBusAddress(lblAdr1, p.ucDibusAdrrAM1));
            PropertiesDict.Add("ucDibusAdrrAM2", new PropertyDiBusAddress(lblAdr2, p.ucDibusAdrrAM2));
            PropertiesDict.Add("ucDibusAdrr", new PropertyDiBusAddress(adrPult, p.ucDibusAdrr));
            // Always false, as ret is never reassigned.
            return ret;
        }

        /// <summary>
        /// List свойств на основе словаря параметров старого устр-ва
        /// </summary>
        /// <param name="dev"></param>
        /// <returns></returns>
        public bool OldDeviceToProperties(Zyablik dev)
        {
            // Builds the layout for old-format devices from Params alone. There is no device-type
            // switch, so alarms always come from AlarmMED/AlarmED.
            Params p = dev.Settings;
            bool ret = false;
            // Same cArchive decoding and first-match index choice as ParamsToProperties. For
            // example, 0x18 (bits 3 and 4) gives index 0, because bit 4 is tested first.
            bool flShorWrToArchive = (p.cArchive & (1 << 4)) != 0x00;
            bool flQuickChange = (p.cArchive & (1 << 1)) != 0x00;
            bool flEachMinute = (p.cArchive & (1 << 2)) != 0x00;
            bool flEachHour = (p.cArchive & (1 << 3)) != 0x00;
            bool flBeatSound = (p.cSTATUS & (1 << 1)) != 0x00;
            bool flLanguageEng = (p.cSTATUS & (1 << 2)) != 0x00;
            bool flGPS = (p.cSTATUS & (1 << 4)) != 0x00;
            bool flAutoBrightness = (p.cSTATUS & (1 << 3)) != 0x00;
            int indOfChoise = 0;
            if (flShorWrToArchive)
                indOfChoise = 0;
            else if (flEachMinute)
                indOfChoise = 1;
            else if (flEachHour)
                indOfChoise = 2;

            bool flDisplayMEDFull = (p.cSCREEN & (1 << 0)) != 0x00;
            bool flDisplayMEDShort = (p.cSCREEN & (1 << 1)) != 0x00;
            bool flDisplaySearch = (p.cSCREEN & (1 << 2)) != 0x00;
            bool flDisplaySpectr = (p.cSCREEN & (1 << 3)) != 0x00;
            bool flDisplayDoza = (p.cSCREEN & (1 << 4)) != 0x00;

            string lblThresholdMED = "Порог МЭД, мкЗв/ч";
            string lblThreholdED = "Порог ЭД, мкЗв";
            string lblLanguage = "Язык";
            string lblSound = "Звук";
            string lblGPS = "GPS";
            string lblBrightness = "Яркость дисплея";
            string chbxBrightness = "Автояркость";
            string comboboxFreqWriteToArchive = "Частота записи";
            string comboboxEachSecond = "Каждое измерение";
            string comboboxEachMinute = "Каждую минуту";
            string comboboxEachHour = "Каждый час";
            string chbxQuickChange = "Резкое изменение";
            string chbxDisplayMEDDetails = "Экран МЭД подробно";
            string chbxDisplayMEDShort = "Экран МЭД кратко";
            string chbxDisplaySearch = "Экран Поиск";
            string chbxDisplaySpectr = "Экран Спектр";
            string chbxDisplayDoza = "Экран Доза";
            string lblAdr1 = "Адрес МБС-3 № 1(HEX)";
            string lblAdr2 = "Адрес МБС-3 № 2 (HEX)";
            string adrPult = "Адрес Пульта (HEX)";

            string headerMBS2 = "МБС-2";

            string headerRadioChannels = "Радиоканалы";
            string headerRadioChannelsPair = "Радиоканалы (пульта, МБС-3)";
            string headerMeshure = "Пороги";
            string headerMain = "Общие";
            string headerDisplay = "Дисплей";
            string headerArchive = "Архив";
            string headerDisplays = "Экраны";
            string headerAddresses = "Адреса";
            // Best effort. The first exception skips the remaining lookups, and labels keep their
            // defaults.
            try
            {
                if (translation.Table.ContainsKey("headerMeshure") == true) headerMeshure = translation.Table["headerMeshure"];
                if (translation.Table.ContainsKey("headerMain") == true) headerMain = translation.Table["headerMain"];
                if (translation.Table.ContainsKey("headerDisplay") == true) headerDisplay = translation.Table["headerDisplay"];
                if (translation.Table.ContainsKey("headerArchive") == true) headerArchive = translation.Table["headerArchive"];
                if (translation.Table.ContainsKey("headerDisplays") == true) headerDisplays = translation.Table["headerDisplays"];
                if (translation.Table.ContainsKey("headerAddresses") == true) headerAddresses = translation.Table["headerAddresses"];

                if (translation.Table.ContainsKey("lblThresholdMED") == true) lblThresholdMED = translation.Table["lblThresholdMED"];
                if (translation.Table.ContainsKey("lblThreholdED") == true) lblThreholdED = translation.Table["lblThreholdED"];
                if (translation.Table.ContainsKey("lblLanguage") == true) lblLanguage = translation.Table["lblLanguage"];
                if (translation.Table.ContainsKey("lblSound") == true) lblSound = translation.Table["lblSound"];
                if (translation.Table.ContainsKey("lblGPS") == true) lblGPS = translation.Table["lblGPS"];
                if (translation.Table.ContainsKey("lblBrightness") == true) lblBrightness = translation.Table["lblBrightness"];
                if (translation.Table.ContainsKey("chbxAutoBrightness") == true) chbxBrightness = translation.Table["chbxAutoBrightness"];
                if (translation.Table.ContainsKey("toArchiveFreq") == true) comboboxFreqWriteToArchive = translation.Table["toArchiveFreq"];
                if (translation.Table.ContainsKey("rbtnEachSecond") == true) comboboxEachSecond = translation.Table["rbtnEachSecond"];
                if (translation.Table.ContainsKey("rbtnEachMinute") == true) comboboxEachMinute = translation.Table["rbtnEachMinute"];
                if (translation.Table.ContainsKey("rbtnEachHour") == true) comboboxEachHour = translation.Table["rbtnEachHour"];
                if (translation.Table.ContainsKey("chbxQuickChange") == true) chbxQuickChange = translation.Table["chbxQuickChange"];
                if (translation.Table.ContainsKey("chbxDisplayMEDDetails") == true) chbxDisplayMEDDetails = translation.Table["chbxDisplayMEDDetails"];
                if (translation.Table.ContainsKey("chbxDisplayMEDShort") == true) chbxDisplayMEDShort = translation.Table["chbxDisplayMEDShort"];
                if (translation.Table.ContainsKey("chbxDisplaySearch") == true) chbxDisplaySearch = translation.Table["chbxDisplaySearch"];
                if (translation.Table.ContainsKey("chbxDisplaySpectr") == true) chbxDisplaySpectr = translation.Table["chbxDisplaySpectr"];
                if (translation.Table.ContainsKey("chbxDisplayDoza") == true) chbxDisplayDoza = translation.Table["chbxDisplayDoza"];
                if (translation.Table.ContainsKey("lblAdr1") == true) lblAdr1 = translation.Table["lblAdr1"];
                if (translation.Table.ContainsKey("lblAdr2") == true) lblAdr2 = translation.Table["lblAdr2"];
                if (translation.Table.ContainsKey("adrPult") == true) adrPult = translation.Table["adrPult"];

                if (translation.Table.ContainsKey("headerMBS2") == true) headerMBS2 = translation.Table["headerMBS2"];

                if (translation.Table.ContainsKey("headerRadioChannels") == true) headerRadioChannels = translation.Table["headerRadioChannels"];
                if (translation.Table.ContainsKey("radioChannelPult") == true) headerRadioChannelsPair = translation.Table["radioChannelPult"];

            }
            catch { }

            PropertiesDict.Clear();

            // Measurement and screen rows come first, as in the new-device layout, so the common
            // rows appear in the same relative order.
            PropertiesDict.Add("headerMeshure", new PropertyHeader(headerMeshure));
            PropertiesDict.Add("alarmMED", new PropertyFloat(lblThresholdMED, p.AlarmMED));
            PropertiesDict.Add("alarmED", new PropertyFloat(lblThreholdED, p.AlarmED));
            PropertiesDict.Add("headerDisplays", new PropertyHeader(headerDisplays));
            PropertiesDict.Add("flFull", new PropertyBool(chbxDisplayMEDDetails, flDisplayMEDFull));
            PropertiesDict.Add("flShort", new PropertyBool(chbxDisplayMEDShort, flDisplayMEDShort));
            PropertiesDict.Add("flSeach", new PropertyBool(chbxDisplaySearch, flDisplaySearch));
            PropertiesDict.Add("flSpectr", new PropertyBool(chbxDisplaySpectr, flDisplaySpectr));
            PropertiesDict.Add("flDoza", new PropertyBool(chbxDisplayDoza, flDisplayDoza));

            PropertiesDict.Add("headerCommon", new PropertyHeader(headerMain));
            PropertiesDict.Add("language", new PropertyEnum(lblLanguage, new string[] { "English", "Русский" }, flLanguageEng ? 1 : 0));
            PropertiesDict.Add("sound", new PropertyBool(lblSound, flBeatSound));
            PropertiesDict.Add("GPS", new PropertyBool(lblGPS, flGPS));
            PropertiesDict.Add("headerDisplay", new PropertyHeader(headerDisplay));
            PropertiesDict.Add("cCONTRAST", new PropertyInt(lblBrightness + " (0-255)", Convert.ToInt32(p.cCONTRAST), 0, 255));
            PropertiesDict.Add("flagAutoBrightness", new PropertyBool(chbxBrightness, flAutoBrightness));
            // There is no archive checkbox and no timeout row here. When saving through
            // PropertiesToParams(dev), year stays 0, so TimeoutWrToArchive is written as 0.
            PropertiesDict.Add("headerArchive", new PropertyHeader(headerArchive));
            // The archive mode list is present here, so PropertiesToParams(dev) takes ind from the
            // user's choice instead of defaulting to 0.
            PropertiesDict.Add("writeTorchiveMode", new PropertyEnum(comboboxFreqWriteToArchive, new string[] { comboboxEachSecond, comboboxEachMinute, comboboxEachHour }, indOfChoise));
            PropertiesDict.Add("flagWriteQuickChange", new PropertyBool(chbxQuickChange, flQuickChange));
            PropertiesDict.Add("headerRadioChannels", new PropertyHeader(headerRadioChannels));
            PropertiesDict.Add("radioChannelPult", new PropertyNumericDisplayedPair(headerRadioChannelsPair, 5, 125, 5, p.PultRadioChannel));

            PropertiesDict.Add("headrAdress", new PropertyHeader(headerAddresses));
            PropertiesDict.Add("ucDibusAdrrAM1", new PropertyDiBusAddress(lblAdr1, p.ucDibusAdrrAM1));
            PropertiesDict.Add("ucDibusAdrrAM2", new PropertyDiBusAddress(lblAdr2, p.ucDibusAdrrAM2));
            PropertiesDict.Add("ucDibusAdrr", new PropertyDiBusAddress(adrPult, p.ucDibusAdrr));

            // Always false, as ret is never reassigned.
            return ret;
        }

        /// <summary>
        /// Добавление в список обьектов 2-го МБС
        /// </summary>
        /// <param name="channelNum"></param>
        public bool AddParamsMBS2(int channelNum)
        {
            // Default labels for the second unit's rows. They are looked up in the table the same
            // best-effort way as in the builders.
            string headerMBS2 = "МБС-2";
            string numerOfMBSChannel = "Номер радиоканала";
            try
            {
                if (translation.Table.ContainsKey("headerMBS2") == true) headerMBS2 = translation.Table["headerMBS2"];
                if (translation.Table.ContainsKey("numerOfMBSChannel") == true) numerOfMBSChannel = translation.Table["numerOfMBSChannel"];
            }
            catch { }
            // Any earlier pair is removed first, so repeated calls replace the two rows instead of
            // making Add throw on a duplicate key.
            if (PropertiesDict.ContainsKey("headrMBS2"))
                PropertiesDict.Remove("headrMBS2");
            if (PropertiesDict.ContainsKey("radioChannelNum"))
                PropertiesDict.Remove("radioChannelNum");

            // The header key is spelled "headrMBS2". Any reader must use this exact spelling.
            PropertiesDict.Add("headrMBS2", new PropertyHeader(headerMBS2));
            // The range suffix " (0-250)" is appended to the label text and matches the bounds
            // passed to PropertyInt. channelNum is passed through without checks.
            PropertiesDict.Add("radioChannelNum", new PropertyInt(numerOfMBSChannel + " (0-250)", channelNum, 0, 250));

            // Always returns true. Failures in the translation lookups are swallowed above, while
            // an exception from the Add calls would propagate.
            return true;
        }

        /// <summary>
        /// Проверка изменения общих параметров в PropertiesSet
        /// </summary>
        /// <returns></returns>
        public bool IsCommonParamsChanged()
        {
            // мы исходим из того что добавление 2го номера радиоканала МВС-2 и отображение этого в Propertiesset идёт в конце списка, поэтому игнорируем последние 8 параметров
            for (int i = 0; i < PropertiesDict.Count - 8; i++)
            {
                // Positional access via ElementAt relies on the dictionary enumerating in
                // insertion order. For example, with 30 rows, indices 0–21 are checked and the
                // last 8 ignored. When AddParamsMBS2 ran after DeviceToProperties, those last 8
                // are the radio-channel header and pair, the address header, the three addresses
                // and the two second-unit rows. With 8 or fewer rows the loop does not run and the
                // result is false.
                if(PropertiesDict.ElementAt(i).Value.IsChanged)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Проверка изменения настроек радиоканала у PropertiesSet
        /// </summary>
        /// <returns></returns>
        public bool IsRadioChannelsChanged()
        {
            // Only the pult channel row counts. Both conditions are needed, because the indexer
            // would throw for a set that lacks the key, for example one built by
            // ParamsToProperties before rows are added.
            if (PropertiesDict.ContainsKey("radioChannelPult") && PropertiesDict["radioChannelPult"].IsChanged)
                return true;

            return false;
        }

        /// <summary>
        /// Отображение DataGridView на основе List векторов
        /// </summary>
        /// <param name="dgv"></param>
        public void DisplayOnDataGridView(DataGridView dgv)
        {
            // Clearing first makes the grid mirror PropertiesDict exactly, with rows in dictionary
            // enumeration order.
            dgv.Rows.Clear();
            foreach (KeyValuePair<string, Property> kvp in PropertiesDict)
            {
                // A row that fails to build or add is logged and skipped, so one bad property does
                // not stop the rest from showing.
                try { dgv.Rows.Add(kvp.Value.GetDataGridVewRow()); }
                catch (Exception exep) { Log.Add(TypeOfAction.Exception, exep.ToString()); }
            }
            // Row 0 is selected and then deselected, so it ends unselected. With an empty grid the
            // indexer would throw, hence the count check.
            if (dgv.Rows.Count > 0)
            {
                dgv.Rows[0].Selected = true;
                dgv.Rows[0].Selected = false;
            }
        }

        /// <summary>
        /// Перевод строк List векторов в параметры устройства
        /// </summary>
        /// <returns></returns>
        public ZyablikLib.Params PropertiesToParams()
        {
            // Builds a fresh Params rather than changing a device. Any field not set below keeps
            // whatever a new Params holds.
            ZyablikLib.Params ret = new ZyablikLib.Params();
            try
            {
                // These reads use the indexer with no ContainsKey check. If a key is missing, for
                // example "alarmMED" in a set built for a Neutron device, a KeyNotFoundException
                // jumps to the catch and everything after it stays unset.
                ret.AlarmMED = (float)PropertiesDict["alarmMED"].ReturnValue();
                ret.AlarmED = (float)PropertiesDict["alarmED"].ReturnValue();
                ret.cCONTRAST = Convert.ToByte(PropertiesDict["cCONTRAST"].ReturnValue());

                // All three flag bytes start at zero, so the clearing steps below only matter for
                // bits set earlier in this same method.
                ret.cArchive = 0x00;  ret.cSTATUS = 0x00; ret.cSCREEN = 0x00;

                // Rebuilds the archive bits from the list index across three switches. For
                // example, ind = 1: the first switch clears bit 4, the second clears bits 2–4 and
                // sets bit 2, and the third clears bit 3, so cArchive becomes 0x04. ind = 0 gives
                // 0x10 and ind = 2 gives 0x08.
                int ind = (int)PropertiesDict["writeTorchiveMode"].ReturnValue();
                switch (ind)
                {
                    case 0: { ret.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & ret.cArchive); ret.cArchive |= 1 << 4; } break;
                    default: ret.cArchive = (byte)(~(1 << 4) & ret.cArchive); break;
                }
                switch (ind)
                {
                    case 1: { ret.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & ret.cArchive); ret.cArchive |= 1 << 2; } break;
                    default: ret.cArchive = (byte)(~(1 << 2) & ret.cArchive); break;
                }
                switch (ind)
                {
                    case 2: { ret.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & ret.cArchive); ret.cArchive |= 1 << 3; } break;
                    default: ret.cArchive = (byte)(~(1 << 3) & ret.cArchive); break;
                }

                // Turns the checkbox into the bit value (0x02 or 0) so the switch can set or clear
                // bit 1 of cArchive.
                ind = (bool)PropertiesDict["flagWriteQuickChange"].ReturnValue() ? (1 << 1) : 0;
                switch (ind)
                {
                    case (1 << 1): ret.cArchive |= 1 << 1; break;
                    default: ret.cArchive = (byte)(~(1 << 1) & ret.cArchive); break;
                }

                // Index 0 clears bit 2 of cSTATUS. Any other index, not only 1, sets it. This
                // mirrors how the builders chose the index from that bit.
                ind = (int)PropertiesDict["language"].ReturnValue();
                switch (ind)
                {
                    case 0: ret.cSTATUS = (byte)(~(1 << 2) & ret.cSTATUS); break;
                    default: ret.cSTATUS |= 1 << 2; break;
                }

                // Sound maps to bit 1, GPS to bit 4 and auto brightness to bit 3 of cSTATUS, the
                // same positions the builders decode. Bit 5 is not written by this overload.
                ind = (bool)PropertiesDict["sound"].ReturnValue() ? (1 << 1) : 0;
                switch (ind)
                {
                    case (1 << 1): ret.cSTATUS |= 1 << 1; break;
                    default: ret.cSTATUS = (byte)(~(1 << 1) & ret.cSTATUS); break;
                }

                ind = (bool)PropertiesDict["GPS"].ReturnValue() ? (1 << 4) : 0;
                switch (ind)
                {
                    case (1 << 4): ret.cSTATUS |= 1 << 4; break;
                    default: ret.cSTATUS = (byte)(~(1 << 4) & ret.cSTATUS); break;
                }

                ind = (bool)PropertiesDict["flagAutoBrightness"].ReturnValue() ? (1 << 3) : 0;
                switch (ind)
                {
                    case (1 << 3): ret.cSTATUS |= 1 << 3; break;
                    default: ret.cSTATUS = (byte)(~(1 << 3) & ret.cSTATUS); break;
                }

                // Screen bits are ORed in one by one, and only for rows that exist. For example,
                // with flFull and flSpectr checked and no flDoza row, cSCREEN becomes 0x01 | 0x08
                // = 0x09.
                ret.cSCREEN = 0x00;
                if (PropertiesDict.ContainsKey("flFull"))
                {
                    ind = (bool)PropertiesDict["flFull"].ReturnValue() ? (1 << 0) : 0;
                    ret.cSCREEN = (byte)(ind | ret.cSCREEN);
                }

                if (PropertiesDict.ContainsKey("flShort"))
                {
                    ind = (bool)PropertiesDict["flShort"].ReturnValue() ? (1 << 1) : 0;
                    ret.cSCREEN = (byte)(ind | ret.cSCREEN);
                }

                if (PropertiesDict.ContainsKey("flSeach"))
                {
                    ind = (bool)PropertiesDict["flSeach"].ReturnValue() ? (1 << 2) : 0;
                    ret.cSCREEN = (byte)(ind | ret.cSCREEN);
                }

                if (PropertiesDict.ContainsKey("flSpectr"))
                {
                    ind = (bool)PropertiesDict["flSpectr"].ReturnValue() ? (1 << 3) : 0;
                    ret.cSCREEN = (byte)(ind | ret.cSCREEN);
                }

                if (PropertiesDict.ContainsKey("flDoza"))
                {
                    ind = (bool)PropertiesDict["flDoza"].ReturnValue() ? (1 << 4) : 0;
                    ret.cSCREEN = (byte)(ind | ret.cSCREEN);
                }
            }
            catch (Exception ex)
            {
                // Any failure is shown to the user as the full exception text, and execution then
                // continues to the return.
                MessageBox.Show(ex.ToString());
            }
            // After an exception this returns a partly filled Params, so callers get no signal
            // that a read failed beyond the message box.
            return ret;
        }

        /// <summary>
        /// Packs the five screen checkboxes into one byte using the cSCREEN bit layout (bits 0–4),
        /// skipping rows that are absent. There is no try here, so a failed cast propagates to the
        /// caller, which for PropertiesToParams(dev) is its own catch.
        /// </summary>
        public byte GetAlphaBetaScreensSettings()
        {
            byte ret = 0;
            if (PropertiesDict.ContainsKey("flFull"))
            {
                // Each flag contributes its bit or 0. For example, flShort and flSeach checked
                // give 0x02 | 0x04 = 0x06.
                int ind = (bool)PropertiesDict["flFull"].ReturnValue() ? (1 << 0) : 0;
                ret = (byte)(ind | ret);
            }

            if (PropertiesDict.ContainsKey("flShort"))
            {
                int ind = (bool)PropertiesDict["flShort"].ReturnValue() ? (1 << 1) : 0;
                ret = (byte)(ind | ret);
            }

            if (PropertiesDict.ContainsKey("flSeach"))
            {
                int ind = (bool)PropertiesDict["flSeach"].ReturnValue() ? (1 << 2) : 0;
                ret = (byte)(ind | ret);
            }

            if (PropertiesDict.ContainsKey("flSpectr"))
            {
                int ind = (bool)PropertiesDict["flSpectr"].ReturnValue() ? (1 << 3) : 0;
                ret = (byte)(ind | ret);
            }

            if (PropertiesDict.ContainsKey("flDoza"))
            {
                int ind = (bool)PropertiesDict["flDoza"].ReturnValue() ? (1 << 4) : 0;
                ret = (byte)(ind | ret);
            }
            return ret;
        }

        /// <summary>
        /// Перевод строк List векторов в параметры устройства
        /// </summary>
        /// <returns></returns>
        public void PropertiesToParams(Zyablik dev)
        {
            // Writes the rows back into the given device. It updates typed alarms, Settings flag
            // bytes, the archive timeout and AlphaBetaScreens. Every failure lands in one catch,
            // which logs the error and leaves the fields written so far as they are.
            try
            {
                // Thresholds default to 0. A key missing from the current set writes 0 to
                // whichever alarm the device type selects below.
                float alarm1 = 0, alarm2 = 0, alarm1gamma = 0, alarm2gamma = 0, alarm1neutron = 0, alarm2neutron = 0;

                if (PropertiesDict.ContainsKey("alarmMED"))
                    alarm1 = (float)PropertiesDict["alarmMED"].ReturnValue();
                if (PropertiesDict.ContainsKey("alarmED"))
                    alarm2 = (float)PropertiesDict["alarmED"].ReturnValue();
                if (PropertiesDict.ContainsKey("alarm1Gamma"))
                    alarm1gamma = (float)PropertiesDict["alarm1Gamma"].ReturnValue();
                if (PropertiesDict.ContainsKey("alarm2Gamma"))
                    alarm2gamma = (float)PropertiesDict["alarm2Gamma"].ReturnValue();
                if (PropertiesDict.ContainsKey("alarm1Neutron"))
                    alarm1neutron = (float)PropertiesDict["alarm1Neutron"].ReturnValue();
                if (PropertiesDict.ContainsKey("alarm2Neutron"))
                    alarm2neutron = (float)PropertiesDict["alarm2Neutron"].ReturnValue();

                // The same two generic rows go to different fields depending on type: Params
                // alarms for BDKG_R20D, beta for BDZB_R5D (plus gamma), alpha for BDZA_R5D.
                // Neutron uses its own keys, and Other or None leave every alarm untouched.
                switch (dev.BDType)
                {
                    case BDType.BDKG_R20D: dev.Settings.AlarmMED = alarm1; dev.Settings.AlarmED = alarm2; break;
                    case BDType.BDZB_R5D: dev.Alarms.Alarm1Beta = alarm1; dev.Alarms.Alarm2Beta = alarm2;
                        dev.Alarms.Alarm1Gamma = alarm1gamma; dev.Alarms.Alarm2Gamma = alarm2gamma; break;
                    case BDType.BDZA_R5D: dev.Alarms.Alarm1Alpha = alarm1; dev.Alarms.Alarm2Alpha = alarm2; break;
                    case BDType.Neutron: dev.Alarms.Alarm1Neutron = alarm1neutron; dev.Alarms.Alarm2Neutron = alarm2neutron; break;
                    case BDType.Other: break;
                    case BDType.None: break;
                    default:
                        break;
                }
                // No ContainsKey check here. A set without "cCONTRAST" throws, and after the catch
                // the flag bytes and timeout keep their old values while the alarms above are
                // already updated.
                dev.Settings.cCONTRAST = Convert.ToByte(PropertiesDict["cCONTRAST"].ReturnValue());

                // The flag bytes are zeroed on the device itself. Any bit not explicitly set
                // below, including bits 0 and 6–7, ends up cleared.
                dev.Settings.cArchive = 0x00; dev.Settings.cSTATUS = 0x00; dev.Settings.cSCREEN = 0x00;

                // With no "writeTorchiveMode" row, as in the DeviceToProperties layout, ind stays
                // 0 and the switches below set only bit 4 of cArchive.
                int ind = 0;
                if (PropertiesDict.ContainsKey("writeTorchiveMode"))
                    ind = (int)PropertiesDict["writeTorchiveMode"].ReturnValue();

                // Despite its name, year holds the archive timeout. It is 0 when the row is
                // absent, and is written through a uint cast, so the value read from the row lands
                // in TimeoutWrToArchive unchanged.
                int year = 0;
                if (PropertiesDict.ContainsKey("timeoutWriteToArchive"))
                    year = (int)PropertiesDict["timeoutWriteToArchive"].ReturnValue();
                dev.Settings.TimeoutWrToArchive = (uint)year;

                // Same three-switch encoding as PropertiesToParams(). For example, ind = 2 ends
                // with cArchive = 0x08, and ind = 0 with 0x10.
                switch (ind)
                {
                    case 0: { dev.Settings.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & dev.Settings.cArchive); dev.Settings.cArchive |= 1 << 4; } break;
                    default: dev.Settings.cArchive = (byte)(~(1 << 4) & dev.Settings.cArchive); break;
                }
                switch (ind)
                {
                    case 1: { dev.Settings.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & dev.Settings.cArchive); dev.Settings.cArchive |= 1 << 2; } break;
                    default: dev.Settings.cArchive = (byte)(~(1 << 2) & dev.Settings.cArchive); break;
                }
                switch (ind)
                {
                    case 2: { dev.Settings.cArchive = (byte)(~((1 << 2) | (1 << 3) | (1 << 4)) & dev.Settings.cArchive); dev.Settings.cArchive |= 1 << 3; } break;
                    default: dev.Settings.cArchive = (byte)(~(1 << 3) & dev.Settings.cArchive); break;
                }

                // A missing row counts as unchecked, so bit 1 of cArchive is cleared.
                ind = (PropertiesDict.ContainsKey("flagWriteQuickChange") && (bool)PropertiesDict["flagWriteQuickChange"].ReturnValue()) ? (1 << 1) : 0;
                switch (ind)
                {
                    case (1 << 1): dev.Settings.cArchive |= 1 << 1; break;
                    default: dev.Settings.cArchive = (byte)(~(1 << 1) & dev.Settings.cArchive); break;
                }

                // A missing "language" row defaults to index 1, which sets bit 2 of cSTATUS.
                ind = (PropertiesDict.ContainsKey("language") ? (int)PropertiesDict["language"].ReturnValue() : 1);
                switch (ind)
                {
                    case 0: dev.Settings.cSTATUS = (byte)(~(1 << 2) & dev.Settings.cSTATUS); break;
                    default: dev.Settings.cSTATUS |= 1 << 2; break;
                }

                // A missing sound row counts as off, clearing bit 1.
                ind = (PropertiesDict.ContainsKey("sound") && (bool)PropertiesDict["sound"].ReturnValue()) ? (1 << 1) : 0;
                switch (ind)
                {
                    case (1 << 1): dev.Settings.cSTATUS |= 1 << 1; break;
                    default: dev.Settings.cSTATUS = (byte)(~(1 << 1) & dev.Settings.cSTATUS); break;
                }

                // A missing GPS row defaults to true, so bit 4 of cSTATUS is set, unlike the other
                // checkboxes, which default to off.
                ind = (PropertiesDict.ContainsKey("GPS") ? (bool)PropertiesDict["GPS"].ReturnValue() : true) ? (1 << 4) : 0;
                switch (ind)
                {
                    case (1 << 4): dev.Settings.cSTATUS |= 1 << 4; break;
                    default: dev.Settings.cSTATUS = (byte)(~(1 << 4) & dev.Settings.cSTATUS); break;
                }

                // A missing auto-brightness row counts as off, clearing bit 3.
                ind = (PropertiesDict.ContainsKey("flagAutoBrightness") && (bool)PropertiesDict["flagAutoBrightness"].ReturnValue()) ? (1 << 3) : 0;
                switch (ind)
                {
                    case (1 << 3): dev.Settings.cSTATUS |= 1 << 3; break;
                    default: dev.Settings.cSTATUS = (byte)(~(1 << 3) & dev.Settings.cSTATUS); break;
                }

                // Bit 5 of cSTATUS comes from the "writeTorchiveCycle" row. Only the
                // DeviceToProperties layout contains that row, so other layouts always write 0
                // here.
                ind = (PropertiesDict.ContainsKey("writeTorchiveCycle") && (bool)PropertiesDict["writeTorchiveCycle"].ReturnValue()) ? (1 << 5) : 0;
                switch (ind)
                {
                    case (1 << 5): dev.Settings.cSTATUS |= 1 << 5; break;
                    default: dev.Settings.cSTATUS = (byte)(~(1 << 5) & dev.Settings.cSTATUS); break;
                }

                // Rebuilt from zero. Only present and checked screen rows set their bit.
                dev.Settings.cSCREEN = 0x00;
                if (PropertiesDict.ContainsKey("flFull") && (bool)PropertiesDict["flFull"].ReturnValue())
                {
                    dev.Settings.cSCREEN |= 1 << 0;
                }
                if (PropertiesDict.ContainsKey("flShort") && (bool)PropertiesDict["flShort"].ReturnValue())
                {
                    dev.Settings.cSCREEN |= 1 << 1;
                }

                if (PropertiesDict.ContainsKey("flSeach") && (bool)PropertiesDict["flSeach"].ReturnValue())
                {
                    dev.Settings.cSCREEN |= 1 << 2;
                }

                if (PropertiesDict.ContainsKey("flSpectr") && (bool)PropertiesDict["flSpectr"].ReturnValue())
                {
                    dev.Settings.cSCREEN |= 1 << 3;
                }

                if (PropertiesDict.ContainsKey("flDoza") && (bool)PropertiesDict["flDoza"].ReturnValue())
                {
                    dev.Settings.cSCREEN |= 1 << 4;
                }

                // AlphaBetaScreens receives the same bits from the same rows as cSCREEN. Both
                // bytes end up equal whatever the device type.
                dev.AlphaBetaScreens = GetAlphaBetaScreensSettings();
            }
            catch(Exception ex)
            {
                // Only the message and source are logged, not the stack trace. The caller gets no
                // exception and cannot tell a partial write from a complete one.
                Log.Add(TypeOfAction.Exception, ex.Message + " " + ex.Source);
            }
        }
    }
}
