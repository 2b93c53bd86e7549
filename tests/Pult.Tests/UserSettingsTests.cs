/*
 * Checks that saving one user setting leaves the others at their defaults. One AppDomain sets and
 * saves LanguageId; a second domain with the same name loads the saved file and reads LanguageId
 * together with ScannerExePath.
 */
using System;
using System.IO;
using Xunit;

namespace Pult.Tests
{
    public class UserSettingsTests
    {
        // Runs in a fresh AppDomain, which loads the user settings afresh; the domain's name
        // names the folder of its user.config, so a new name starts from the defaults.
        public class Runner : MarshalByRefObject
        {
            public void SaveLanguage(int languageId)
            {
                Properties.Settings.Default.LanguageId = languageId;
                Properties.Settings.Default.Save();
            }

            public string Read() => Properties.Settings.Default.LanguageId + " " + Properties.Settings.Default.ScannerExePath;
        }

        static T InDomain<T>(string name, Func<Runner, T> action)
        {
            AppDomain domain = AppDomain.CreateDomain(name, null, AppDomain.CurrentDomain.SetupInformation);
            try { return action((Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName)); }
            finally { AppDomain.Unload(domain); }
        }

        [Fact]
        public void Save_KeepsTheDefaultsOfSettingsNotChanged()
        {
            // A unique name gives a user.config folder with nothing saved yet.
            string name = "settings" + Guid.NewGuid().ToString("N");
            try
            {
                InDomain(name, r => { r.SaveLanguage(1); return 0; });
                // The result is the saved 1 followed by the untouched default scanner path.
                Assert.Equal(@"1 Scanner\Scanner.exe", InDomain(name, r => r.Read()));
            }
            finally
            {
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                // Deletes every folder below LocalApplicationData whose name begins with the
                // domain name and "_".
                foreach (string dir in Directory.GetDirectories(root, name + "_*", SearchOption.AllDirectories))
                    Directory.Delete(dir, true);
            }
        }
    }
}
