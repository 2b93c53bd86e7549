/*
 * A three-byte DiBus address, shown and edited as hex: 03.C8.DB. Input may separate the bytes by
 * '.', ' ', ':' or '-' (one or two digits each) or give the six digits together ("03C8DB").
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyDiBusAddress : Property
    {
        /// <summary>
        /// May be null, which CreateValueCell shows as empty text. ReturnValue hands out this array
        /// itself.
        /// </summary>
        byte[] value;

        public PropertyDiBusAddress(string caption, byte[] value) : base(caption)
        {
            this.value = value;
        }

        public override object ReturnValue()
        {
            return value;
        }

        /// <summary>
        /// "3.c8.db" gives 0x03, 0xC8, 0xDB. "03C8DB" is cut into three pairs first. Five digits,
        /// or two parts, fail, and a non-string cell value fails as well.
        /// </summary>
        public override bool ValidateValue(object cellValue)
        {
            string text = cellValue as string;
            if (text == null)
                return false;
            string[] parts = text.Split(new char[] { '.', ' ', ':', '-' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1 && parts[0].Length == 6)
                parts = new string[] { parts[0].Substring(0, 2), parts[0].Substring(2, 2), parts[0].Substring(4, 2) };
            if (parts.Length != 3)
                return false;
            byte[] parsed = new byte[3];
            for (int i = 0; i < 3; i++)
            {
                // Hex without a 0x prefix or a sign, in either case. Parts longer than 2
                // characters, such as "003", are rejected. The value is replaced only after all
                // three bytes parse.
                if (parts[i].Length > 2 || !byte.TryParse(parts[i], NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out parsed[i]))
                    return false;
            }
            value = parsed;
            return true;
        }

        protected override DataGridViewCell CreateValueCell()
        {
            // X2 gives two upper-case digits, so byte 3 shows as "03".
            string text = value == null ? "" : string.Join(".", value.Select(b => b.ToString("X2")).ToArray());
            return new DataGridViewTextBoxCell { Value = text };
        }
    }
}
