// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: Series (name, chart type, colour, line width, area and legend it belongs to) with its
// points, the DataPoint (X value, Y values, colour, axis label) and the collections that hold them.
// Every change to points or drawing properties asks the owning chart to repaint.
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>One data point: an X value, Y values (the first is drawn), an optional colour and axis label.</summary>
    public class DataPoint
    {
        internal Series Owner;
        private double xValue;
        private Color color = Color.Empty;

        public DataPoint(double xValue, double yValue)
        {
            this.xValue = xValue;
            YValues = new[] { yValue };
        }

        public double XValue
        {
            get { return xValue; }
            set { xValue = value; Owner?.Changed(); }
        }

        /// <summary>Y values; changing an element in place needs a repaint by the caller (Invalidate or RecalculateAxesScale).</summary>
        public double[] YValues { get; set; }

        /// <summary>Colour of this point; Color.Empty means the series colour.</summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Owner?.Changed(); }
        }

        /// <summary>Text shown on the X axis under this point when the series is drawn by point index.</summary>
        public string AxisLabel { get; set; } = "";
    }

    /// <summary>The points of a series.</summary>
    public class DataPointCollection : Collection<DataPoint>
    {
        private readonly Series owner;

        internal DataPointCollection(Series owner)
        {
            this.owner = owner;
        }

        /// <summary>Adds a point with the given X and Y values; returns its index.</summary>
        public int AddXY(double xValue, double yValue)
        {
            Add(new DataPoint(xValue, yValue));
            return Count - 1;
        }

        /// <summary>Adds a point with X = 0 (drawn by its index); returns its index.</summary>
        public int AddY(double yValue)
        {
            Add(new DataPoint(0, yValue));
            return Count - 1;
        }

        protected override void InsertItem(int index, DataPoint item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.Owner = owner;
            base.InsertItem(index, item);
            owner.Changed();
        }

        protected override void SetItem(int index, DataPoint item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.Owner = owner;
            base.SetItem(index, item);
            owner.Changed();
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            owner.Changed();
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            owner.Changed();
        }
    }

    /// <summary>A data series.</summary>
    public class Series
    {
        internal Chart Chart;
        private string name = "";
        private SeriesChartType chartType = SeriesChartType.Line;
        private Color color = Color.Empty;
        private int borderWidth = 1;
        private bool enabled = true;
        private string legendText = "";

        public Series()
        {
            Points = new DataPointCollection(this);
        }

        public Series(string name) : this()
        {
            this.name = name ?? "";
        }

        internal void Changed()
        {
            Chart?.Changed();
        }

        public string Name
        {
            get { return name; }
            set { name = value ?? ""; Changed(); }
        }

        /// <summary>Name of the chart area the series is drawn in; empty means the first area.</summary>
        public string ChartArea { get; set; } = "";

        /// <summary>Name of the legend listing the series; empty means the first legend.</summary>
        public string Legend { get; set; } = "";

        public SeriesChartType ChartType
        {
            get { return chartType; }
            set { chartType = value; Changed(); }
        }

        /// <summary>Colour of the series; Color.Empty means a colour from the chart's palette.</summary>
        public Color Color
        {
            get { return color; }
            set { color = value; Changed(); }
        }

        /// <summary>Outline colour of columns (lines use <see cref="Color"/>).</summary>
        public Color BorderColor { get; set; } = Color.Empty;

        /// <summary>Line width in pixels; 0 draws no line.</summary>
        public int BorderWidth
        {
            get { return borderWidth; }
            set { borderWidth = value < 0 ? 0 : value; Changed(); }
        }

        /// <summary>A disabled series is neither drawn, listed in the legend nor used for the automatic axis range.</summary>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; Changed(); }
        }

        /// <summary>Text in the legend; empty means the series name.</summary>
        public string LegendText
        {
            get { return legendText; }
            set { legendText = value ?? ""; Changed(); }
        }

        // Kept as set; not used for drawing.
        public int ShadowOffset { get; set; }
        public Color ShadowColor { get; set; } = Color.FromArgb(128, 0, 0, 0);
        public int LabelAngle { get; set; }
        public ChartValueType YValueType { get; set; } = ChartValueType.Auto;

        public DataPointCollection Points { get; }

        /// <summary>True when every X value is 0: the points are then placed at X = 1, 2, 3 … by their index.</summary>
        internal bool IsIndexed
        {
            get
            {
                if (Points.Count == 0) return false;
                foreach (var p in Points)
                    if (p.XValue != 0) return false;
                return true;
            }
        }

        internal double XOf(int index, bool indexed)
        {
            return indexed ? index + 1 : Points[index].XValue;
        }

        internal static double YOf(DataPoint p)
        {
            return p.YValues != null && p.YValues.Length > 0 ? p.YValues[0] : double.NaN;
        }

        internal string DisplayedLegendText => string.IsNullOrEmpty(LegendText) ? Name : LegendText;
    }

    public class SeriesCollection : ChartNamedElementCollection<Series>
    {
        internal SeriesCollection(Chart owner) : base(owner, s => s.Name, (s, c) => s.Chart = c) { }
    }
}
