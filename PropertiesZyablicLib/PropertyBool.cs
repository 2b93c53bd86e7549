/*
 * An on/off setting, shown as a check box.
 */
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    /// <summary>
    /// Kept as a plain bool that starts from the constructor value.
    /// </summary>
    public class PropertyBool : Property
    {
        bool value;

        public PropertyBool(string caption, bool value) : base(caption)
        {
            this.value = value;
        }

        public override object ReturnValue()
        {
            return value;
        }

        /// <summary>
        /// A check box cell hands back a boxed bool. Text is read with bool.TryParse, so "true" and
        /// "False" both work. Null or any other input returns false and keeps the old value.
        /// </summary>
        public override bool ValidateValue(object cellValue)
        {
            if (cellValue is bool)
            {
                value = (bool)cellValue;
                return true;
            }
            bool parsed;
            if (cellValue is string && bool.TryParse((string)cellValue, out parsed))
            {
                value = parsed;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the base text cell, so the grid shows and returns a check state.
        /// </summary>
        protected override DataGridViewCell CreateValueCell()
        {
            return new DataGridViewCheckBoxCell { Value = value };
        }
    }
}
