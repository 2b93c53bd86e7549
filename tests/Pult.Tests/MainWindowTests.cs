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
            DisplayDataOnChartMethods.AddMeashuteToChart(chart, DateTime.Now, 0.9, 0.5, Color.Red);

            var points = chart.Series[0].Points;
            Assert.Equal(new[] { 0.1, 0.2, 0.3, 0.5, 0.9 }, points.Select(p => p.YValues[0]));
            Assert.Equal(Color.Blue, points[3].Color);
            Assert.Equal(Color.Red, points[4].Color);
        }
    }
}
