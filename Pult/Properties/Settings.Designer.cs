/*
 * The program's user settings, kept by ApplicationSettingsBase in the user's config file; the
 * defaults stand here only (Mono saves an empty user.config when app.config repeats them).
 */
namespace Pult.Properties
{
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int LanguageId
        {
            get { return ((int)(this["LanguageId"])); }
            set { this["LanguageId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Auto")]
        public string SerialPortToSearchName
        {
            get { return ((string)(this["SerialPortToSearchName"])); }
            set { this["SerialPortToSearchName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SerialPortName
        {
            get { return ((string)(this["SerialPortName"])); }
            set { this["SerialPortName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3.200.219")]
        public string PultAddress
        {
            get { return ((string)(this["PultAddress"])); }
            set { this["PultAddress"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("41.2.255")]
        public string MBS2Address
        {
            get { return ((string)(this["MBS2Address"])); }
            set { this["MBS2Address"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public global::System.Drawing.Color ChartColor
        {
            get { return ((global::System.Drawing.Color)(this["ChartColor"])); }
            set { this["ChartColor"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string MapProviderName
        {
            get { return ((string)(this["MapProviderName"])); }
            set { this["MapProviderName"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MapProviderId
        {
            get { return ((int)(this["MapProviderId"])); }
            set { this["MapProviderId"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("55.75")]
        public double MapLastLatitude
        {
            get { return ((double)(this["MapLastLatitude"])); }
            set { this["MapLastLatitude"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("37.62")]
        public double MapLastLongitude
        {
            get { return ((double)(this["MapLastLongitude"])); }
            set { this["MapLastLongitude"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool IsFirstStart
        {
            get { return ((bool)(this["IsFirstStart"])); }
            set { this["IsFirstStart"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Scanner\\Scanner.exe")]
        public string ScannerExePath
        {
            get { return ((string)(this["ScannerExePath"])); }
            set { this["ScannerExePath"] = value; }
        }
    }
}
