/*
 * A choice among fixed texts, shown as a combo box. The cell holds the chosen text; the value
 * returned is its index in items.
 */
using System;
using System.Windows.Forms;

namespace PropertiesZyablicLib
{
    public class PropertyEnum : Property
    {
        string[] items;
        int index;

        public PropertyEnum(string caption, string[] items, int index) : base(caption)
        {
            this.items = items;
            this.index = index;
        }

        public override object ReturnValue()
        {
            return index;
        }

        public override bool ValidateValue(object cellValue)
        {
            int found = Array.IndexOf(items, cellValue as string);
            if (found < 0)
                return false;
            index = found;
            return true;
        }

        protected override DataGridViewCell CreateValueCell()
        {
            DataGridViewComboBoxCell cell = new DataGridViewComboBoxCell();
            cell.Items.AddRange(items);
            if (index >= 0 && index < items.Length)
                cell.Value = items[index];
            return cell;
        }
    }
}
