// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: ChartArea (plot rectangle with an X and a Y axis and its look), its collection and
// the collection type shared by areas, series and legends.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A plotting area with its two axes.</summary>
    public class ChartArea
    {
        internal Chart Chart;
        private Color backColor = Color.Empty;

        /// <summary>Plot rectangle of the last layout, in client pixels.</summary>
        internal RectangleF PlotRect;

        /// <summary>Whole rectangle of the area (plot, labels and titles) of the last layout.</summary>
        internal RectangleF AreaRect;

        public ChartArea()
        {
            AxisX = new Axis(this, true);
            AxisY = new Axis(this, false);
        }

        public ChartArea(string name) : this()
        {
            Name = name ?? "";
        }

        public string Name { get; set; } = "";
        public Axis AxisX { get; }
        public Axis AxisY { get; }

        /// <summary>Fill of the plot rectangle; Color.Empty leaves the chart's background.</summary>
        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; Chart?.Changed(); }
        }

        /// <summary>TopBottom fades the fill from BackColor at the top to white at the bottom.</summary>
        public GradientStyle BackGradientStyle { get; set; } = GradientStyle.None;

        /// <summary>Frame of the plot rectangle; Color.Empty draws none.</summary>
        public Color BorderColor { get; set; } = Color.Empty;

        /// <summary>Offset in pixels of the shadow drawn under a filled plot rectangle.</summary>
        public int ShadowOffset { get; set; }
        public Color ShadowColor { get; set; } = Color.FromArgb(128, 0, 0, 0);

        /// <summary>Kept as set; areas are always stacked top to bottom.</summary>
        public AreaAlignmentOrientations AlignmentOrientation { get; set; } = AreaAlignmentOrientations.Vertical;

        /// <summary>Recomputes the automatic axis ranges from the current data and repaints.</summary>
        public void RecalculateAxesScale()
        {
            Chart?.Changed();
        }

        /// <summary>Enabled series drawn in this area.</summary>
        internal List<Series> SeriesInArea()
        {
            var list = new List<Series>();
            if (Chart == null) return list;
            bool first = Chart.ChartAreas.Count > 0 && Chart.ChartAreas[0] == this;
            foreach (var s in Chart.Series)
            {
                if (!s.Enabled) continue;
                if (s.ChartArea == Name || (first && string.IsNullOrEmpty(s.ChartArea)))
                    list.Add(s);
            }
            return list;
        }

        /// <summary>Plot rectangle for the control's current size.</summary>
        internal RectangleF CurrentPlotRect()
        {
            if (Chart == null) return RectangleF.Empty;
            Chart.DoLayout();
            return PlotRect;
        }
    }

    /// <summary>The named elements (areas, series, legends) of a chart, also found by name.</summary>
    public class ChartNamedElementCollection<T> : Collection<T> where T : class
    {
        private readonly Chart owner;
        private readonly Func<T, string> nameOf;
        private readonly Action<T, Chart> setChart;

        internal ChartNamedElementCollection(Chart owner, Func<T, string> nameOf, Action<T, Chart> setChart)
        {
            this.owner = owner;
            this.nameOf = nameOf;
            this.setChart = setChart;
        }

        /// <summary>The element with this name; throws ArgumentException when there is none.</summary>
        public T this[string name]
        {
            get
            {
                foreach (var e in this)
                    if (nameOf(e) == name) return e;
                throw new ArgumentException(typeof(T).Name + " '" + name + "' not found.");
            }
        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            setChart(item, owner);
            base.InsertItem(index, item);
            owner.Changed();
        }

        protected override void SetItem(int index, T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            setChart(this[index], null);
            setChart(item, owner);
            base.SetItem(index, item);
            owner.Changed();
        }

        protected override void RemoveItem(int index)
        {
            setChart(this[index], null);
            base.RemoveItem(index);
            owner.Changed();
        }

        protected override void ClearItems()
        {
            foreach (var e in this) setChart(e, null);
            base.ClearItems();
            owner.Changed();
        }
    }

    public class ChartAreaCollection : ChartNamedElementCollection<ChartArea>
    {
        internal ChartAreaCollection(Chart owner) : base(owner, a => a.Name, (a, c) => a.Chart = c) { }
    }
}
