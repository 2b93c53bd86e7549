/*
 * Checks the translation tables: switching between the built-in Russian table and English, picking
 * a language on first start from the UI culture, writing the XML dictionary file, and whether each
 * file under languages/ covers the built-in keys. The tests share static state. This includes
 * Settings.Default.IsFirstStart, which decides whether the constructor loads a file, and the
 * static Translation.TableRef, which SetLanguage replaces. Files are resolved against the working
 * folder, so the class joins the non-parallel collection.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Pult;
using Xunit;

namespace Pult.Tests
{
    // The translation files are read from languages/ under the working folder.
    [Collection("working folder")]
    public class LanguageTests
    {
        // The built-in (Russian) table: a first start would load a language file at once.
        static Translation BuiltIn()
        {
            // The flag is a shared setting, so every test sets it itself before constructing
            // instead of relying on an earlier test's value.
            Pult.Properties.Settings.Default.IsFirstStart = false;
            return new Translation();
        }

        [Fact]
        public void SetLanguage_SwitchesTheTableBothWays()
        {
            Translation translation = BuiltIn();

            translation.SetLanguage(EnabledLanguages.English);
            // TableRef is static, so it shows whichever table the most recent SetLanguage call
            // installed on any instance.
            Assert.Equal("Dose Assistant", Translation.TableRef["MainForm"]);
            translation.SetLanguage(EnabledLanguages.Russian);
            Assert.Equal("Доза Ассистент", Translation.TableRef["MainForm"]);
        }

        [Fact]
        public void FirstStart_FollowsARussianSystemCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
            // The previous culture is restored in finally, so a failed assertion cannot leave
            // ru-RU set for later tests on this thread.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
            try
            {
                Pult.Properties.Settings.Default.IsFirstStart = true;
                Translation translation = new Translation();

                Assert.Equal(EnabledLanguages.Russian, translation.Language);
                Assert.Equal("Доза Ассистент", Translation.TableRef["MainForm"]);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }

        [Fact]
        public void XmlDictionarySerializer_WritesTheFile()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            // fileName is a static field of the closed generic type, so every user of
            // XmlDictionarySerializer<string, string> now writes to this temporary file.
            XmlDictionarySerializer<string, string>.fileName = file;
            try
            {
                XmlDictionarySerializer<string, string>.WriteXML();
                Assert.StartsWith("<?xml", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Theory]
        [InlineData("language_ru.xml")]
        [InlineData("language_en.xml")]
        public void LanguageFile_HoldsEveryKeyOfTheBuiltInTable(string file)
        {
            var table = BuiltIn().Table;
            var read = SerializeTest.DeSerialize(Path.Combine("languages", file)).Map_list;

            // Except yields built-in keys missing from the file, so extra keys in the file do not
            // fail the test.
            Assert.Empty(table.Keys.Except(read.Keys));
            if (file == "language_ru.xml")
                Assert.Equal(table, read);
            else
                Assert.DoesNotContain(read.Values, v => v.Any(c => c >= 'А' && c <= 'я'));
        }
    }
}
