/*
 * Keeps launch settings for an external program in settings.ini and starts that program when
 * allowed. The static constructor loads the settings once, before the class is first used, and
 * writes them straight back, so the file exists with current values afterwards. Start launches the
 * file at PathToNewer only when checking is enabled and the file exists, and, while the hash check
 * is on, only when its MD5 hex string equals the stored one.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;

namespace Pult
{
    public static class DoseAssistantStarter
    {
        static string currentFileName = string.Empty;
        /// <summary>
        /// Relative path, resolved against the process working directory.
        /// </summary>
        static string iniSettingsPath = "settings.ini";
        static bool FlagCheckNewer = false;
        static bool FlagCheckCRC = false;
        /// <summary>
        /// Expected MD5 of the program as uppercase hex, compared by Start.
        /// </summary>
        static string CRCString = string.Empty;
        static string PathToNewer = string.Empty;
        static DateTime CurrentEXEChangesDate = new DateTime();

        static DoseAssistantStarter()
        {
            LoadFromINI();
        }

        private static void SaveToINI()
        {
            IniFile iniFile = new IniFile(iniSettingsPath);
            string section = "Main";

            iniFile.Write(section, "flagCheckNewer", FlagCheckNewer.ToString());
            iniFile.Write(section, "flagCheckCRC", FlagCheckCRC.ToString());
            // Writes the current time, not the loaded value, so the stored date records the last
            // load.
            iniFile.Write(section, nameof(CurrentEXEChangesDate), (DateTime.Now).ToString());
            iniFile.Write(section, "CurrentEXECRC", CRCString);
            iniFile.Write(section, nameof(PathToNewer), PathToNewer);
        }

        private static void LoadFromINI()
        {
            if (File.Exists(iniSettingsPath))
            {
                IniFile iniFile = new IniFile(iniSettingsPath);
                string section = "Main";

                if (iniFile.KeyExists("flagCheckNewer", section))
                {
                    // bool.Parse accepts only True or False text in any case; anything else
                    // throws, and the exception surfaces as a TypeInitializationException on first
                    // use of the class.
                    FlagCheckNewer = bool.Parse(iniFile.ReadINI(section, "flagCheckNewer"));
                }
                if (iniFile.KeyExists("flagCheckCRC", section))
                {
                    FlagCheckCRC = bool.Parse(iniFile.ReadINI(section, "flagCheckCRC"));
                }
                if (iniFile.KeyExists(nameof(CurrentEXEChangesDate), section))
                {
                    DateTime.TryParse(iniFile.ReadINI(section, nameof(CurrentEXEChangesDate)), out CurrentEXEChangesDate);
                }
                if (iniFile.KeyExists(nameof(PathToNewer), section))
                {
                    PathToNewer = iniFile.ReadINI(section, nameof(PathToNewer));
                }
                if (iniFile.KeyExists("CurrentEXECRC", section))
                {
                    CRCString = iniFile.ReadINI(section, "CurrentEXECRC");
                }
            }
            // Runs even when no file exists, creating it with defaults where both flags are false,
            // so Start launches nothing until the file is edited.
            SaveToINI();
        }

        public static void Run()
        {
            MessageBox.Show("Go-go!");
        }

        public static bool Start()
        {
            var result = false;
            if (FlagCheckNewer && File.Exists(PathToNewer))
            {
                // The hash is computed before the flag is checked; a read failure returns an
                // exception message that cannot match, so the launch is refused while the hash
                // check is on.
                if (GetCRCString(PathToNewer) == CRCString || !FlagCheckCRC)
                {
                    // The program starts with the local application data folder as its working
                    // directory.
                    var dir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                    ProcessStartInfo processInfo = new ProcessStartInfo
                    {
                        FileName = PathToNewer,
                        UseShellExecute = true,
                        WindowStyle = ProcessWindowStyle.Normal,
                        WorkingDirectory = dir

                    };
                    // Exceptions from Process.Start are not caught here and reach the caller.
                    Process.Start(processInfo);
                    result = true;
                }

            }
            return result;
        }

        static string GetCRCString(string filePath)
        {
            string result = string.Empty;
            try
            {
                // Uppercase hex with no separators, 32 characters for MD5, the same format as
                // CRCString.
                result = string.Concat(GetMD5(filePath).Select(b => b.ToString("X2")).ToArray());
            }
            catch (Exception ex)
            {
                result = ex.Message;

            }
            return result;
        }

        static byte[] GetMD5(string fileName)
        {
            // The file is streamed through MD5 so it never has to fit in memory, and both objects
            // are disposed even when hashing fails.
            using (MD5 md5 = MD5.Create())
            {
                using (var stream = File.OpenRead(fileName))
                    return md5.ComputeHash(stream);
            }
        }
    }
}
