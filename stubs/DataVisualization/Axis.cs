// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: Axis (fixed or automatic range, interval, title, logarithmic scale, label format, line
// style), its AxisScaleView (zoomed view inside the range) and the pixel <-> value mapping that both
// drawing and PixelPositionToValue / ValueToPixelPosition use.
//
// Minimum / Maximum are NaN while automatic; reading them then gives the range computed from the
// enabled series of the area (Y starts from zero, X by point index when all X values are 0).
// On a logarithmic axis all values, limits and views are in data units; a limit <= 0 counts as automatic.
using System.Collections.Generic;
using System.Drawing;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>Format of the axis' numeric labels (a .NET numeric format string such as "F2" or "E1").</summary>
    public class LabelStyle
    {
        public string Format { get; set; } = "";
    }

    /// <summary>Zoomed view of an axis.</summary>
    public class AxisScaleView
    {
        private readonly Axis axis;
        internal double Start = double.NaN, End = double.NaN;

        internal AxisScaleView(Axis axis)
        {
            this.axis = axis;
        }

        internal bool Zoomed => !double.IsNaN(Start) && !double.IsNaN(End);

        /// <summary>Shows only [viewStart, viewEnd] (kept inside the axis range when drawn).</summary>
        public void Zoom(double viewStart, double viewEnd)
        {
            if (double.IsNaN(viewStart) || double.IsNaN(viewEnd) || viewStart == viewEnd) return;
            if (viewEnd < viewStart) { var t = viewStart; viewStart = viewEnd; viewEnd = t; }
            Start = viewStart;
            End = viewEnd;
            axis.Changed();
        }

        /// <summary>Shows the whole axis range again.</summary>
        public void ZoomReset()
        {
            Start = End = double.NaN;
            axis.Changed();
        }

        public double ViewMinimum
        {
            get { axis.GetView(out double lo, out double hi); return lo; }
        }

        public double ViewMaximum
        {
            get { axis.GetView(out double lo, out double hi); return hi; }
        }
    }

    /// <summary>Maps axis values to pixels along one side of a plot rectangle (in the axis' scale units).</summary>
    internal struct AxisMapper
    {
        public double T0, T1;   // scale units (log of the value on a logarithmic axis) at P0 and P1
        public double P0, P1;   // pixels: left/right for X, bottom/top for Y
        public bool Log;
        public double Base;

        public double ToScale(double v)
        {
            if (!Log) return v;
            return v > 0 ? Math.Log(v, Base) : double.NaN;
        }

        public double FromScale(double t)
        {
            return Log ? Math.Pow(Base, t) : t;
        }

        public double ScaleToPixel(double t)
        {
            return P0 + (t - T0) / (T1 - T0) * (P1 - P0);
        }

        public double ToPixel(double v)
        {
            return ScaleToPixel(ToScale(v));
        }

        public double ToValue(double pixel)
        {
            if (P1 == P0) return double.NaN;
            return FromScale(T0 + (pixel - P0) / (P1 - P0) * (T1 - T0));
        }
    }

    /// <summary>An axis of a chart area.</summary>
    public class Axis
    {
        private readonly ChartArea area;
        internal readonly bool IsX;
        private double minimum = double.NaN, maximum = double.NaN, interval;
        private bool isLogarithmic;
        private double logarithmBase = 10;
        private string title = "";

        internal Axis(ChartArea area, bool isX)
        {
            this.area = area;
            IsX = isX;
            ScaleView = new AxisScaleView(this);
        }

        internal void Changed()
        {
            area.Chart?.Changed();
        }

        private bool Usable(double v)
        {
            return !double.IsNaN(v) && !double.IsInfinity(v) && (!isLogarithmic || v > 0);
        }

        /// <summary>Lower limit; NaN = automatic (reading gives the computed one).</summary>
        public double Minimum
        {
            get
            {
                if (Usable(minimum)) return minimum;
                AutoRange(out double lo, out double hi);
                return lo;
            }
            set { minimum = value; Changed(); }
        }

        /// <summary>Upper limit; NaN = automatic (reading gives the computed one).</summary>
        public double Maximum
        {
            get
            {
                if (Usable(maximum)) return maximum;
                AutoRange(out double lo, out double hi);
                return hi;
            }
            set { maximum = value; Changed(); }
        }

        /// <summary>Distance between labels and grid lines (in exponents on a logarithmic axis); 0 = automatic.</summary>
        public double Interval
        {
            get { return interval; }
            set { interval = value; Changed(); }
        }

        public bool IsLogarithmic
        {
            get { return isLogarithmic; }
            set { isLogarithmic = value; Changed(); }
        }

        public double LogarithmBase
        {
            get { return logarithmBase; }
            set
            {
                if (!(value > 1)) throw new ArgumentOutOfRangeException(nameof(value), "The logarithm base must be greater than 1.");
                logarithmBase = value;
                Changed();
            }
        }

        public string Title
        {
            get { return title; }
            set { title = value ?? ""; Changed(); }
        }

        public LabelStyle LabelStyle { get; set; } = new LabelStyle();

        /// <summary>Dash style of the axis line.</summary>
        public ChartDashStyle LineDashStyle { get; set; } = ChartDashStyle.Solid;

        public AxisScaleView ScaleView { get; }

        /// <summary>Axis value at a pixel position of the chart (X for the X axis, Y for the Y axis).</summary>
        public double PixelPositionToValue(double position)
        {
            var r = area.CurrentPlotRect();
            if (r.Width <= 0 || r.Height <= 0) return double.NaN;
            return Mapper(r).ToValue(position);
        }

        /// <summary>Pixel position in the chart of an axis value.</summary>
        public double ValueToPixelPosition(double axisValue)
        {
            var r = area.CurrentPlotRect();
            if (r.Width <= 0 || r.Height <= 0) return double.NaN;
            return Mapper(r).ToPixel(axisValue);
        }

        /// <summary>The shown range in data units: the limits, narrowed by the scale view when zoomed.</summary>
        internal void GetView(out double lo, out double hi)
        {
            lo = Minimum;
            hi = Maximum;
            if (hi < lo) { var t = lo; lo = hi; hi = t; }
            if (hi == lo)
            {
                if (isLogarithmic) { lo /= logarithmBase; hi *= logarithmBase; }
                else { double d = lo == 0 ? 1 : Math.Abs(lo) * 0.1; lo -= d; hi += d; }
            }
            if (ScaleView.Zoomed)
            {
                double zs = Math.Max(ScaleView.Start, lo), ze = Math.Min(ScaleView.End, hi);
                if (ze > zs && (!isLogarithmic || zs > 0)) { lo = zs; hi = ze; }
            }
        }

        internal AxisMapper Mapper(RectangleF plot)
        {
            GetView(out double lo, out double hi);
            var m = new AxisMapper { Log = isLogarithmic, Base = logarithmBase };
            m.T0 = m.ToScale(lo);
            m.T1 = m.ToScale(hi);
            if (IsX) { m.P0 = plot.Left; m.P1 = plot.Right; }
            else { m.P0 = plot.Bottom; m.P1 = plot.Top; }
            return m;
        }

        /// <summary>Grid/label positions in scale units within the mapper's range.</summary>
        internal List<double> GridPositions(AxisMapper m)
        {
            var list = new List<double>();
            double t0 = Math.Min(m.T0, m.T1), t1 = Math.Max(m.T0, m.T1);
            if (!(t1 > t0) || double.IsInfinity(t1 - t0)) return list;
            double step = interval > 0 && (t1 - t0) / interval <= 40 && (t1 - t0) / interval >= 2 ? interval : NiceStep((t1 - t0) / 5);
            if (m.Log && step < 1 && t1 - t0 >= 2 && !(interval > 0)) step = 1;   // whole decades
            double start = Math.Ceiling(t0 / step - 1e-9) * step;
            for (int k = 0; k <= 100; k++)
            {
                double t = start + k * step;
                if (t > t1 + step * 1e-9) break;
                list.Add(Math.Abs(t) < step * 1e-9 ? 0 : t);
            }
            return list;
        }

        internal static double NiceStep(double raw)
        {
            if (!(raw > 0) || double.IsInfinity(raw)) return 1;
            double e = Math.Pow(10, Math.Floor(Math.Log10(raw)));
            double f = raw / e;
            return (f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10) * e;
        }

        private static void Nice(double dlo, double dhi, out double lo, out double hi)
        {
            if (dlo == dhi)
            {
                if (dlo == 0) { lo = 0; hi = 1; return; }
                double d = Math.Abs(dlo) * 0.1;
                dlo -= d; dhi += d;
            }
            double step = NiceStep((dhi - dlo) / 5);
            lo = Math.Floor(dlo / step + 1e-9) * step;
            hi = Math.Ceiling(dhi / step - 1e-9) * step;
        }

        /// <summary>Automatic range from the enabled series of the area, in data units.</summary>
        internal void AutoRange(out double lo, out double hi)
        {
            double dlo = double.PositiveInfinity, dhi = double.NegativeInfinity, spacing = double.PositiveInfinity;
            bool anyIndexed = false, anyPlain = false, column = false;
            int maxCount = 0;
            foreach (var s in area.SeriesInArea())
            {
                int n = s.Points.Count;
                if (n == 0) continue;
                if (IsX && s.IsIndexed) { anyIndexed = true; maxCount = Math.Max(maxCount, n); continue; }
                if (IsX) anyPlain = true;
                double slo = double.PositiveInfinity, shi = double.NegativeInfinity;
                foreach (var p in s.Points)
                {
                    double v = IsX ? p.XValue : Series.YOf(p);
                    if (double.IsNaN(v) || double.IsInfinity(v) || (isLogarithmic && v <= 0)) continue;
                    slo = Math.Min(slo, v);
                    shi = Math.Max(shi, v);
                }
                dlo = Math.Min(dlo, slo);
                dhi = Math.Max(dhi, shi);
                if (IsX && s.ChartType == SeriesChartType.Column)
                {
                    column = true;
                    if (n > 1 && shi > slo) spacing = Math.Min(spacing, (shi - slo) / (n - 1));
                }
            }
            if (anyIndexed)
            {
                if (!anyPlain && !isLogarithmic) { lo = 0; hi = maxCount + 1; return; }
                dlo = Math.Min(dlo, 1);
                dhi = Math.Max(dhi, maxCount);
            }
            if (isLogarithmic)
            {
                if (dlo > dhi) { lo = 1; hi = logarithmBase; return; }
                double tl = Math.Floor(Math.Log(dlo, logarithmBase) + 1e-9);
                double th = Math.Ceiling(Math.Log(dhi, logarithmBase) - 1e-9);
                if (th <= tl) th = tl + 1;
                lo = Math.Pow(logarithmBase, tl);
                hi = Math.Pow(logarithmBase, th);
                return;
            }
            if (dlo > dhi) { lo = 0; hi = 1; return; }
            if (IsX)
            {
                if (column)
                {
                    double pad = double.IsInfinity(spacing) ? 0.5 : spacing / 2;
                    lo = dlo - pad;
                    hi = dhi + pad;
                    return;
                }
            }
            else
            {
                if (dlo > 0) dlo = 0;
                if (dhi < 0) dhi = 0;
            }
            Nice(dlo, dhi, out lo, out hi);
        }
    }
}
