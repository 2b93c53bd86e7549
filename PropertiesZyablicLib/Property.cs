/*
 * One line of the device settings grid: a caption and a value the user may edit. MainForm puts the
 * row from GetDataGridVewRow into the grid, hands the edited cell value back to ValidateValue when
 * the edit ends, and PropertiesSet reads the kept value back through ReturnValue.
 */
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public abstract class Property
    {
        /// <summary>
        /// Set by the caller once an edit was accepted and cleared after the value is written.
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// The value row cannot be edited in the grid.
        /// </summary>
        public bool Readonly { get; set; }

        protected string caption;

        protected Property(string caption)
        {
            this.caption = caption;
        }

        /// <summary>
        /// The kept value, typed as the kind gives it (float, int, bool, byte[]).
        /// </summary>
        public abstract object ReturnValue();

        /// <summary>
        /// Keeps the value read from the cell and returns true when it is valid; otherwise returns
        /// false and the old value stays.
        /// </summary>
        public abstract bool ValidateValue(object cellValue);

        /// <summary>
        /// The cell showing the current value; its Value is what ValidateValue accepts back.
        /// </summary>
        protected virtual DataGridViewCell CreateValueCell()
        {
            return new DataGridViewTextBoxCell { Value = ReturnValue() };
        }

        public virtual DataGridViewRow GetDataGridVewRow()
        {
            DataGridViewRow row = new DataGridViewRow();
            row.Cells.Add(new DataGridViewTextBoxCell { Value = caption });
            row.Cells.Add(CreateValueCell());
            row.Cells[0].ReadOnly = true;
            if (Readonly)
                row.ReadOnly = true;
            row.Tag = this;
            return row;
        }
    }
}
