/*
 * The console's radio channel shown beside the MBS-3 channel, which is five less: 12 is shown as
 * "12 / 7". Editing takes the console channel, either alone or as the first number of the pair.
 */
using System;
using System.Globalization;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyNumericDisplayedPair : PropertyNumericUpDown
    {
        const int MBS3ChannelOffset = 5;

        public PropertyNumericDisplayedPair(string caption, int min, int max, int step, byte value) : base(caption, min, max, step, value)
        {
        }

        protected override bool TryParse(object cellValue, out int parsed)
        {
            parsed = 0;
            if (cellValue == null)
                return false;
            // "12 / 7" and "12" both give 12; the second number is only shown, not read.
            string text = Convert.ToString(cellValue, CultureInfo.CurrentCulture).Split('/')[0].Trim();
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out parsed);
        }

        protected override DataGridViewCell CreateValueCell()
        {
            return new DataGridViewTextBoxCell { Value = value + " / " + (value - MBS3ChannelOffset) };
        }
    }
}
