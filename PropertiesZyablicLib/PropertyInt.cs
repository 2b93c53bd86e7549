/*
 * A whole-number setting kept within min..max (both included).
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyInt : Property
    {
        /// <summary>
        /// Protected so that subclasses can show value in their own cell format.
        /// </summary>
        protected int value;
        protected int min;
        protected int max;

        public PropertyInt(string caption, int value, int min, int max) : base(caption)
        {
            this.value = value;
            this.min = min;
            this.max = max;
        }

        public override object ReturnValue()
        {
            return value;
        }

        /// <summary>
        /// The bounds are inclusive: with min 1 and max 10, 10 is accepted and 11 is rejected,
        /// keeping the old value. If min is greater than max, nothing is accepted.
        /// </summary>
        public override bool ValidateValue(object cellValue)
        {
            int parsed;
            if (!TryParse(cellValue, out parsed) || parsed < min || parsed > max)
                return false;
            value = parsed;
            return true;
        }

        /// <summary>
        /// Reads the whole number the cell holds; false when it holds none.
        /// </summary>
        protected virtual bool TryParse(object cellValue, out int parsed)
        {
            // The out parameter needs a value before the early return.
            parsed = 0;
            if (cellValue == null)
                return false;
            // NumberStyles.Integer allows surrounding spaces and a leading sign, so " -5 " gives
            // -5. A thousands separator, as in "1,000", fails.
            string text = Convert.ToString(cellValue, CultureInfo.CurrentCulture);
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out parsed);
        }

        protected override DataGridViewCell CreateValueCell()
        {
            // Written in the current culture, which TryParse reads back.
            return new DataGridViewTextBoxCell { Value = value.ToString(CultureInfo.CurrentCulture) };
        }
    }
}
