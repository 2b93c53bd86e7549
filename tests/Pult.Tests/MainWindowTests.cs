/*
 * Builds the main form with no device attached and checks its menu, tabs and status bar. It also
 * feeds values around an alarm level into the chart helper and checks the points and colours it
 * produces. Finally, it draws the intensimeter into a bitmap and samples pixels on either side of
 * the threshold tick to find where the filled bar stops.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Pult;
using Xunit;

namespace Pult.Tests
{
    public class MainWindowTests
    {
        [Fact]
        public void MainWindowHoldsMenuTabsAndStatusBar()
        {
            using (var form = new MainForm())
            {
                var menu = form.Controls.OfType<MenuStrip>().Single();
                // The Names are compared as a sequence, so reordering the menu items fails this
                // test.
                Assert.Equal(new[] { "tsmConnection", "tsmView", "tsmHelp" }, menu.Items.Cast<ToolStripItem>().Select(i => i.Name));
                // Without a device the detector type is unknown, so only the settings tab stays.
                var tabs = form.Controls.OfType<TabControl>().Single();
                Assert.Equal("tabPageSettings", tabs.TabPages.Cast<TabPage>().Single().Name);
                Assert.Single(form.Controls.OfType<StatusStrip>());
            }
        }

        [Fact]
        public void ChartTakesPointsAndMarksTheAlarmCrossing()
        {
            var chart = new ZoomableChart.ZoomableChart();
            foreach (var value in new[] { 0.1, 0.2, 0.3 })
                DisplayDataOnChartMethods.AddMeashuteToChart(chart, DateTime.Now, value, 0.5, Color.Blue);
            // Going from 0.3 to 0.9 crosses the 0.5 alarm, so one extra point at 0.5 is inserted
            // before 0.9. The expected list shows seven points from five calls.
            DisplayDataOnChartMethods.AddMeashuteToChart(chart, DateTime.Now, 0.9, 0.5, Color.Red);
            // falling back below the alarm is judged against the point just before
            DisplayDataOnChartMethods.AddMeashuteToChart(chart, DateTime.Now, 0.4, 0.5, Color.Blue);

            var points = chart.Series[0].Points;
            // Trace: 0.1, 0.2, 0.3, then 0.5 inserted and 0.9, then 0.5 inserted again and 0.4.
            // The first inserted point keeps the earlier colour, blue. The second takes the colour
            // of the point before it, red.
            Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.5, 0.9, 0.5, 0.4 }, points.Select(p => p.YValues[0]));
            Assert.Equal(Color.Blue, points[3].Color);
            Assert.Equal(Color.Red, points[4].Color);
            Assert.Equal(Color.Red, points[5].Color);
        }

        [Fact]
        public void IntensimeterBarEndsAtTheThresholdTickForAValueAtTheThreshold()
        {
            using (var bitmap = new Bitmap(650, 170))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                Intensinetr.Draw(g, 20, 20, 100);

                // Samples are taken on the vertical middle of the bar's box.
                int y = (Intensinetr.Y0 + Intensinetr.Y1) / 2;
                // A pixel near X1 serves as the unfilled reference. Ten pixels left of X_A1 must
                // differ from it, and ten pixels right must match it.
                Color empty = bitmap.GetPixel(Intensinetr.X1 - 20, y);
                Assert.NotEqual(empty, bitmap.GetPixel(Intensinetr.X_A1 - 10, y));
                Assert.Equal(empty, bitmap.GetPixel(Intensinetr.X_A1 + 10, y));
            }
        }
    }
}
