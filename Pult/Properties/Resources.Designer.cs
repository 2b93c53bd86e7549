namespace Pult.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Pult.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap chart_24 {
            get {
                object obj = ResourceManager.GetObject("chart_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap download_24 {
            get {
                object obj = ResourceManager.GetObject("download_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap export_icon {
            get {
                object obj = ResourceManager.GetObject("export-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Export_To_File_icon {
            get {
                object obj = ResourceManager.GetObject("Export-To-File-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap getArchiveIcon_24 {
            get {
                object obj = ResourceManager.GetObject("getArchiveIcon_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap import_icon {
            get {
                object obj = ResourceManager.GetObject("import-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Instruction {
            get {
                object obj = ResourceManager.GetObject("Instruction", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {
        ///  &quot;MainForm&quot;: &quot;Dose assystant&quot;,
        ///
        ///  &quot;tabPageMeshure&quot;: &quot;Result&quot;,
        ///
        ///  &quot;tabPageSettings&quot;: &quot;Settings&quot;,
        ///
        ///  &quot;tabPageArchive&quot;: &quot;Archive&quot;,
        ///
        ///  &quot;tabPageSpectr&quot;: &quot;Spectrum&quot;,
        ///
        ///  &quot;tabPageAccumulator&quot;: &quot;Accumulators&quot;,
        ///
        ///  &quot;tabPageMap&quot;: &quot;Map&quot;,
        ///
        ///
        ///  &quot;lblMEDLabel&quot;: &quot;MED:&quot;,
        ///
        ///  &quot;lblEDLabel&quot;: &quot;ED:&quot;,
        ///
        ///  &quot;VerticalLineAnnotation1&quot;: &quot;MED, mkZv/h&quot;,
        ///
        ///  &quot;lblThresholsMED&quot;: &quot;MED threshold, mkZv/h&quot;,
        ///
        ///  &quot;lblThreholdED&quot;: &quot;ED threshold, mkZv&quot;,
        ///
        ///
        ///  &quot;lblLanguage&quot;: &quot;Language&quot;,
        ///
        ///  &quot;lblSound&quot;: &quot;Sound&quot;,
        ///
        ///  &quot;lblGPS&quot;: &quot;GPS&quot;,
        ///
        ///  &quot;lblBrightness&quot;: &quot;Display brightnes&quot;,
        ///
        ///  &quot;chbxAutoBri [остальной текст обрезан]&quot;; по умолчанию.
        /// </summary>
        public static string language_en {
            get {
                return ResourceManager.GetString("language_en", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на {
        ///  &quot;MainForm&quot;: &quot;Доза Ассистент&quot;,
        ///
        ///  &quot;tabPageMeshure&quot;: &quot;Результаты измерений&quot;,
        ///
        ///  &quot;tabPageSettings&quot;: &quot;Настройки&quot;,
        ///
        ///  &quot;tabPageArchive&quot;: &quot;Архив&quot;,
        ///
        ///  &quot;tabPageSpectr&quot;: &quot;Спектр&quot;,
        ///
        ///  &quot;tabPageAccumulator&quot;: &quot;Аккумуляторы&quot;,
        ///
        ///  &quot;tabPageMap&quot;: &quot;Карта&quot;,
        ///
        ///
        ///  &quot;lblMEDLabel&quot;: &quot;МЭД:&quot;,
        ///
        ///  &quot;lblEDLabel&quot;: &quot;ЭД:&quot;,
        ///
        ///  &quot;lblCollectTimeLabel&quot;: &quot;Время набора&quot;,
        ///
        ///  &quot;chbxValueToChart&quot;: &quot;На график&quot;,
        ///
        ///  &quot;btnResetDose&quot;: &quot;Сбросить дозу&quot;,
        ///
        ///  &quot;btnClearChart&quot;: &quot;Очистить график&quot;,
        ///
        ///  &quot;VerticalLineAnnotation1&quot;: &quot;МЭД, мкЗв/ч&quot;,
        ///
        ///  &quot;lblThresholdM [остальной текст обрезан]&quot;; по умолчанию.
        /// </summary>
        public static string language_ru {
            get {
                return ResourceManager.GetString("language_ru", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap list_24 {
            get {
                object obj = ResourceManager.GetObject("list_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap map_24 {
            get {
                object obj = ResourceManager.GetObject("map_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Russia_Flag_icon {
            get {
                object obj = ResourceManager.GetObject("Russia-Flag-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap stop_24 {
            get {
                object obj = ResourceManager.GetObject("stop_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap stop_icon_24 {
            get {
                object obj = ResourceManager.GetObject("stop_icon_24", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Trash_empty_icon {
            get {
                object obj = ResourceManager.GetObject("Trash-empty-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Ищет локализованный ресурс типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap United_Kingdom_flag_icon {
            get {
                object obj = ResourceManager.GetObject("United-Kingdom-flag-icon", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
