/*
 * Drives ZoomableChart through its protected handlers and checks several behaviours. These are
 * wheel zoom with and without a modifier key, the Y minimum after AddYValue, and the log-scale
 * item of the context menu. The menu is reached by reflection through a non-public field named
 * "ContextMenu".
 */
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Pult.Tests
{
    public class ZoomableChartTests
    {
        // Raises the wheel and key events as the user's mouse and keyboard do.
        class UserChart : ZoomableChart.ZoomableChart
        {
            public void Wheel(Keys held, int delta)
            {
                // The key is pressed before the wheel turns, so the chart treats the modifier as
                // held.
                if (held != Keys.None)
                    OnKeyDown(new KeyEventArgs(held));
                OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 100, 100, delta));
            }
        }

        [Theory]
        [InlineData(Keys.None, 120, 3, 97)]
        [InlineData(Keys.None, -120, -3, 103)]
        [InlineData(Keys.ControlKey, 120, 20, 80)]
        [InlineData(Keys.ShiftKey, 120, 3, 97)]
        public void Wheel_ZoomsXOrWithShiftY(Keys held, int delta, double min, double max)
        {
            var chart = new UserChart();
            foreach (Axis a in new[] { chart.ChartAreas[0].AxisX, chart.ChartAreas[0].AxisY })
            {
                a.Minimum = 0;
                a.Maximum = 100;
            }

            chart.Wheel(held, delta);

            Axis zoomed = held == Keys.ShiftKey ? chart.ChartAreas[0].AxisY : chart.ChartAreas[0].AxisX;
            Axis kept = held == Keys.ShiftKey ? chart.ChartAreas[0].AxisX : chart.ChartAreas[0].AxisY;
            Assert.Equal(new[] { min, max }, new[] { zoomed.Minimum, zoomed.Maximum });
            // The axis that is not zoomed must stay at 0..100.
            Assert.Equal(new[] { 0.0, 100.0 }, new[] { kept.Minimum, kept.Maximum });
        }

        [Fact]
        public void AddYValue_LowersTheYMinimumOnlyForALowerValue()
        {
            var chart = new ZoomableChart.ZoomableChart();

            chart.AddYValue(0);
            chart.AddYValue(5);

            // A value of 0 gives a minimum of 0.00001 rather than 0. The later 5 leaves that
            // minimum in place.
            Assert.Equal(0.00001, chart.ChartAreas[0].AxisY.Minimum);
        }

        [Fact]
        public void LogScaleMenuItem_TogglesTheLogarithmicYAxis()
        {
            var chart = new ZoomableChart.ZoomableChart();
            var menu = (ContextMenu)typeof(ZoomableChart.ZoomableChart).GetField("ContextMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(chart);
            // Index 3 of the context menu is the log-scale item.
            MenuItem logScale = menu.MenuItems[3];
            Axis y = chart.ChartAreas[0].AxisY;

            logScale.PerformClick();
            Assert.True(logScale.Checked && y.IsLogarithmic);
            // Turning it on sets base 10 and the "E1" label format; turning it off restores "F3".
            Assert.Equal(10, y.LogarithmBase);
            Assert.Equal("E1", y.LabelStyle.Format);

            logScale.PerformClick();
            Assert.False(logScale.Checked || y.IsLogarithmic);
            Assert.Equal("F3", y.LabelStyle.Format);
        }
    }
}
