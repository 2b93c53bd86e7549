/*
 * A whole number within min..max that the original stepped through with an up-down control. In
 * the grid it is a text cell, so any number in range is taken; step is the control's increment
 * and does not restrict what is typed.
 */
namespace PropertiesZyablicLib
{
    public class PropertyNumericUpDown : PropertyInt
    {
        protected int step;

        public PropertyNumericUpDown(string caption, int min, int max, int step, int value) : base(caption, value, min, max)
        {
            this.step = step;
        }
    }
}
