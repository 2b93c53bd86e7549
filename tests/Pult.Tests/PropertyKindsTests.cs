/*
 * Checks every property kind used by the settings grid. Each kind must parse text or cell values
 * in ValidateValue and return the parsed value from ReturnValue. A rejected value must leave the
 * old one in place. The row built by GetDataGridVewRow must show a value that validates back
 * unchanged. Make gives each kind a fixed old value to compare against, and WithCulture swaps the
 * thread's culture around a call and restores it.
 */
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PropertiesZyablicLib;
using Xunit;

namespace Pult.Tests
{
    public class PropertyKindsTests
    {
        /// <summary>
        /// This is the expected result of every accepted spelling in Address_AcceptsThreeHexBytes.
        /// </summary>
        static readonly byte[] PultAddress = { 0x03, 0xC8, 0xDB };

        // Every kind with a known old value, so a rejected edit can be seen to keep it.
        static Property Make(string kind)
        {
            // Any unrecognised name, including "header", falls through to a PropertyHeader titled
            // with that name.
            switch (kind)
            {
                case "float": return new PropertyFloat("f", 2.5f);
                // The tests below treat 5..125 as the accepted range and 10 as the old, shown
                // value. For example, 4 and 126 are rejected.
                case "int": return new PropertyInt("i", 10, 5, 125);
                case "updown": return new PropertyNumericUpDown("u", 5, 125, 5, 10);
                // The row shows "12 / 7". When parsing, only the number before the slash is
                // returned, so "20 / 15" gives 20.
                case "pair": return new PropertyNumericDisplayedPair("p", 5, 125, 5, 12);
                case "bool": return new PropertyBool("b", false);
                case "enum": return new PropertyEnum("e", new[] { "a", "b", "c" }, 0);
                case "address": return new PropertyDiBusAddress("d", new byte[] { 1, 1, 1 });
                default: return new PropertyHeader(kind);
            }
        }

        static T WithCulture<T>(string culture, System.Func<T> action)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(culture);
            // The finally block restores the culture even when the action throws.
            try { return action(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Theory]
        [InlineData("en-US", "1.5")]
        [InlineData("en-US", "1,5")]
        [InlineData("ru-RU", "1.5")]
        [InlineData("ru-RU", "1,5")]
        public void Float_AcceptsPointOrCommaInAnyCulture(string culture, string text)
        {
            Property p = Make("float");
            // Both separators must work under both cultures. 1.5 is exact in float, so the
            // equality check is exact.
            Assert.True(WithCulture(culture, () => p.ValidateValue(text)));
            Assert.Equal(1.5f, (float)p.ReturnValue());
        }

        [Theory]
        [InlineData("int", "5", 5)]
        [InlineData("int", "125", 125)]
        [InlineData("updown", "7", 7)]
        [InlineData("pair", "20", 20)]
        [InlineData("pair", "20 / 15", 20)]
        [InlineData("pair", "125 / 120", 125)]
        public void WholeNumbers_AcceptInRange(string kind, string text, int expected)
        {
            Property p = Make(kind);
            Assert.True(p.ValidateValue(text));
            Assert.Equal(expected, (int)p.ReturnValue());
        }

        [Fact]
        public void Bool_AcceptsCheckState()
        {
            Property p = Make("bool");
            // ValidateValue takes an object; a bool is what a check-box cell holds.
            Assert.True(p.ValidateValue(true));
            Assert.True((bool)p.ReturnValue());
        }

        [Fact]
        public void Enum_ReturnsIndexOfChosenText()
        {
            Property p = Make("enum");
            Assert.True(p.ValidateValue("c"));
            // The result is the index of the chosen text in {"a", "b", "c"}, so "c" gives 2.
            Assert.Equal(2, (int)p.ReturnValue());
        }

        [Theory]
        [InlineData("03.C8.DB")]
        [InlineData("3.c8.db")]
        [InlineData("03 C8 DB")]
        [InlineData("03C8DB")]
        public void Address_AcceptsThreeHexBytes(string text)
        {
            Property p = Make("address");
            // Dots, spaces or no separator are all accepted, as are single-digit groups and either
            // letter case.
            Assert.True(p.ValidateValue(text));
            Assert.Equal(PultAddress, (byte[])p.ReturnValue());
        }

        [Theory]
        [InlineData("float", "abc")]
        [InlineData("float", "")]
        [InlineData("float", "1.2.3")]
        [InlineData("float", "NaN")]
        [InlineData("float", null)]
        [InlineData("int", "4")]
        [InlineData("int", "126")]
        [InlineData("int", "1.5")]
        [InlineData("int", "x")]
        [InlineData("updown", "126")]
        [InlineData("pair", "4")]
        [InlineData("pair", "126 / 121")]
        [InlineData("pair", "x / 7")]
        [InlineData("pair", "")]
        [InlineData("bool", "maybe")]
        [InlineData("bool", null)]
        [InlineData("enum", "z")]
        [InlineData("enum", null)]
        [InlineData("address", "03.C8")]
        [InlineData("address", "03.C8.DB.01")]
        [InlineData("address", "03.G8.DB")]
        [InlineData("address", "03.C8.1DB")]
        [InlineData("address", "03C8D")]
        [InlineData("address", null)]
        public void BadValue_IsRejectedAndOldValueKept(string kind, string text)
        {
            Property p = Make(kind);
            object old = p.ReturnValue();
            // Culture is pinned to en-US. The rejects include text float parsing accepts on its
            // own, such as "NaN", and whole numbers just outside 5..125.
            Assert.False(WithCulture("en-US", () => p.ValidateValue(text)));
            // A rejected value must leave ReturnValue equal to the value read before the attempt.
            Assert.Equal(old, p.ReturnValue());
        }

        // The grid hands Cells[1].Value back to ValidateValue: what the row shows must be accepted
        // unchanged.
        [Theory]
        [InlineData("float", typeof(DataGridViewTextBoxCell), "2.5")]
        [InlineData("int", typeof(DataGridViewTextBoxCell), "10")]
        [InlineData("updown", typeof(DataGridViewTextBoxCell), "10")]
        [InlineData("pair", typeof(DataGridViewTextBoxCell), "12 / 7")]
        [InlineData("bool", typeof(DataGridViewCheckBoxCell), false)]
        [InlineData("enum", typeof(DataGridViewComboBoxCell), "a")]
        [InlineData("address", typeof(DataGridViewTextBoxCell), "01.01.01")]
        public void Row_ShowsValueThatValidatesBack(string kind, System.Type cellType, object shown)
        {
            Property p = Make(kind);
            object old = p.ReturnValue();
            // The row is built under en-US, so the float cell shows "2.5".
            DataGridViewRow row = WithCulture("en-US", () => p.GetDataGridVewRow());
            Assert.Same(p, row.Tag);
            Assert.IsType(cellType, row.Cells[1]);
            // Cells[1] is the value column. For the pair kind it shows "12 / 7", while ReturnValue
            // is 12.
            Assert.Equal(shown, row.Cells[1].Value);
            Assert.False(row.Cells[1].ReadOnly);
            // The shown value must validate and leave ReturnValue unchanged.
            Assert.True(WithCulture("en-US", () => p.ValidateValue(row.Cells[1].Value)));
            Assert.Equal(old, p.ReturnValue());
        }

        [Theory]
        [InlineData("header")]
        [InlineData("int")]
        public void HeaderAndReadonlyRows_AreReadOnly(string kind)
        {
            Property p = Make(kind);
            if (kind != "header")
                p.Readonly = true;
            Assert.True(p.GetDataGridVewRow().Cells[1].ReadOnly);
        }
    }
}
