/*
 * A section title in the settings grid: no value, never edited, drawn bold on grey.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyHeader : Property
    {
        /// <summary>
        /// Created on the first header row and shared by every later one.
        /// </summary>
        static Font headerFont;

        public PropertyHeader(string caption) : base(caption)
        {
            // Makes the base GetDataGridVewRow mark the whole row read-only.
            Readonly = true;
        }

        public override object ReturnValue()
        {
            return null;
        }

        /// <summary>
        /// Always false, so nothing is ever kept. ReturnValue stays null.
        /// </summary>
        public override bool ValidateValue(object cellValue)
        {
            return false;
        }

        public override DataGridViewRow GetDataGridVewRow()
        {
            // The base row holds the caption and a text cell whose value is null.
            DataGridViewRow row = base.GetDataGridVewRow();
            if (headerFont == null)
                headerFont = new Font(Control.DefaultFont, FontStyle.Bold);
            row.DefaultCellStyle.Font = headerFont;
            row.DefaultCellStyle.BackColor = SystemColors.ControlLight;
            return row;
        }
    }
}
