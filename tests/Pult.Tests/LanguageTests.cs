using System.IO;
using System.Linq;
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
            Pult.Properties.Settings.Default.IsFirstStart = false;
            return new Translation();
        }

        [Fact]
        public void SetLanguage_SwitchesTheTableBothWays()
        {
            Translation translation = BuiltIn();

            translation.SetLanguage(EnabledLanguages.English);
            Assert.Equal("Dose Assistant", Translation.TableRef["MainForm"]);
            translation.SetLanguage(EnabledLanguages.Russian);
            Assert.Equal("Доза Ассистент", Translation.TableRef["MainForm"]);
        }

        [Theory]
        [InlineData("language_ru.xml")]
        [InlineData("language_en.xml")]
        public void LanguageFile_HoldsEveryKeyOfTheBuiltInTable(string file)
        {
            var table = BuiltIn().Table;
            var read = SerializeTest.DeSerialize(Path.Combine("languages", file)).Map_list;

            Assert.Empty(table.Keys.Except(read.Keys));
            if (file == "language_ru.xml")
                Assert.Equal(table, read);
            else
                Assert.DoesNotContain(read.Values, v => v.Any(c => c >= 'А' && c <= 'я'));
        }
    }
}
