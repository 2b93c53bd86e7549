/*
 * A float setting (alarm thresholds), shown in the current culture.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyFloat : Property
    {
        float value;

        public PropertyFloat(string caption, float value) : base(caption)
        {
            this.value = value;
        }

        public override object ReturnValue()
        {
            return value;
        }

        public override bool ValidateValue(object cellValue)
        {
            if (cellValue == null)
                return false;
            // Both '.' and ',' are taken as the decimal separator, whatever the culture uses:
            // "1.5" and "1,5" both give 1.5. Thousands separators are not allowed.
            string sep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string text = Convert.ToString(cellValue, CultureInfo.CurrentCulture).Trim().Replace(",", sep).Replace(".", sep);
            float parsed;
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
                return false;
            if (float.IsNaN(parsed) || float.IsInfinity(parsed))
                return false;
            value = parsed;
            return true;
        }

        protected override DataGridViewCell CreateValueCell()
        {
            return new DataGridViewTextBoxCell { Value = value.ToString(CultureInfo.CurrentCulture) };
        }
    }
}
