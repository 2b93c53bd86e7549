// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: the Legend (a box at the chart's right edge listing the enabled series by colour and
// name), its collection, the LegendItem a hit test reports, the legend's position in percent of the
// chart, and the HitTestResult.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Position and size of an element, in percent of the chart's size (as last laid out).</summary>
    public class ElementPosition
    {
        internal float width, height;

        public float Width => width;
        public float Height => height;
    }

    /// <summary>A legend: lists the enabled series that name it (or all, for the first legend, those naming none).</summary>
    public class Legend
    {
        internal Chart Chart;
        private bool enabled = true;

        public string Name { get; set; } = "";

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Chart?.Changed(); }
        }

        /// <summary>Vertical place of the legend at the chart's right edge: Near = top, Center, Far = bottom.</summary>
        public StringAlignment Alignment { get; set; } = StringAlignment.Near;

        /// <summary>Kept as set; the legend is always placed at the chart's right edge.</summary>
        public string DockedToChartArea { get; set; } = "";

        public ElementPosition Position { get; } = new ElementPosition();
    }

    public class LegendCollection : ChartNamedElementCollection<Legend>
    {
        internal LegendCollection(Chart owner) : base(owner, l => l.Name, (l, c) => l.Chart = c) { }
    }

    /// <summary>One entry of a legend, as reported by a hit test.</summary>
    public class LegendItem
    {
        public string SeriesName { get; set; } = "";
    }

    /// <summary>What is under a point of the chart.</summary>
    public class HitTestResult
    {
        public ChartElementType ChartElementType { get; internal set; } = ChartElementType.Nothing;

        /// <summary>The LegendItem, Legend or ChartArea hit; null when nothing.</summary>
        public object Object { get; internal set; }

        /// <summary>The series of a hit legend item.</summary>
        public Series Series { get; internal set; }
    }
}
