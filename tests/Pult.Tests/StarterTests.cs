/*
 * Tests the starter, which reads settings.ini and decides whether to run a newer program, and the
 * IniFile class that reads and writes that format. Each Start call runs in a fresh AppDomain whose
 * working folder is a temporary folder holding a generated settings.ini. The starter reads its
 * settings in a static constructor, so every case needs a new domain. The working folder belongs
 * to the whole process, so these tests run in a non-parallel collection.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Pult;
using Xunit;

namespace Pult.Tests
{
    // Tests that change or depend on the process's working folder run alone.
    [CollectionDefinition("working folder", DisableParallelization = true)]
    public class WorkingFolderCollection { }

    [Collection("working folder")]
    public class StarterTests
    {
        /// <summary>
        /// An existing, runnable file, used both as the newer program and as the input to the MD5
        /// check.
        /// </summary>
        const string Newer = "/bin/true";

        // Runs in its own AppDomain, so the starter's static constructor reads the settings.ini
        // written for this case.
        public class Runner : MarshalByRefObject
        {
            public bool Start() => DoseAssistantStarter.Start();
        }

        static string Md5(string path)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
                return string.Concat(md5.ComputeHash(stream).Select(b => b.ToString("X2")));
        }

        static bool StartIn(params string[] settings)
        {
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // Every setting is written as given, under a single [Main] section.
            File.WriteAllLines(Path.Combine(dir, "settings.ini"), new[] { "[Main]" }.Concat(settings));
            // the newer program starts in this folder
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData));
            string old = Directory.GetCurrentDirectory();
            // The new domain reuses this domain's setup, so it loads the same assemblies.
            AppDomain domain = AppDomain.CreateDomain("starter", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                Directory.SetCurrentDirectory(dir);
                // Runner is created inside the new domain, and the Start call is marshalled across
                // to it.
                return ((Runner)domain.CreateInstanceAndUnwrap(typeof(Runner).Assembly.FullName, typeof(Runner).FullName)).Start();
            }
            finally
            {
                // The working folder is restored and the domain unloaded before the temporary
                // folder is deleted.
                Directory.SetCurrentDirectory(old);
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Cases: only the first and third start the program. The second fails the checksum, the
        /// fourth has checking turned off, and the fifth names a missing file.
        /// </summary>
        [Theory]
        [InlineData(true, true, Newer, true, true)]
        [InlineData(true, true, Newer, false, false)]
        [InlineData(true, false, Newer, false, true)]
        [InlineData(false, true, Newer, true, false)]
        [InlineData(true, false, "/nonexistent/newer", false, false)]
        public void Start_RunsTheNewerProgramOnlyWhenFoundAndMatching(bool checkNewer, bool checkCrc, string newer, bool rightMd5, bool started)
        {
            Assert.Equal(started, StartIn("flagCheckNewer=" + checkNewer, "flagCheckCRC=" + checkCrc,
                "CurrentEXECRC=" + (rightMd5 ? Md5(newer) : new string('0', 32)), "PathToNewer=" + newer));
        }

        [Fact]
        public void Start_ReadsADateWrittenUnderAnotherCulture()
        {
            var other = new CultureInfo(CultureInfo.CurrentCulture.Name == "ru-RU" ? "en-US" : "ru-RU");
            // A date formatted under a culture other than the current one must still allow the
            // start.
            Assert.True(StartIn("flagCheckNewer=True", "flagCheckCRC=True", "CurrentEXECRC=" + Md5(Newer), "PathToNewer=" + Newer,
                "CurrentEXEChangesDate=" + new DateTime(2026, 12, 31, 10, 0, 0).ToString(other)));
        }

        [Fact]
        public void IniFile_WritesReadsAndReplacesKeysOfOneSection()
        {
            string path = Path.GetTempFileName();
            try
            {
                var ini = new IniFile(path);
                ini.Write("Main", "flagCheckNewer", "False");
                ini.Write("Other", "flagCheckNewer", "x");
                ini.Write("Main", "PathToNewer", @"C:\a=b.exe");
                ini.Write("Main", "flagCheckNewer", "True");

                // Writing an existing key replaces it in place, and a new section is appended at
                // the end.
                Assert.Equal(new[] { "[Main]", "flagCheckNewer=True", @"PathToNewer=C:\a=b.exe", "[Other]", "flagCheckNewer=x" }, File.ReadAllLines(path));
                // The whole text after the first '=' is returned, so the value "C:\a=b.exe"
                // survives intact.
                Assert.Equal(@"C:\a=b.exe", ini.ReadINI("Main", "PathToNewer"));
                // KeyExists takes the key first and the section second, the reverse of ReadINI.
                Assert.False(ini.KeyExists("PathToNewer", "Other"));
                // A missing key reads as an empty string.
                Assert.Equal(string.Empty, ini.ReadINI("Other", "PathToNewer"));
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
