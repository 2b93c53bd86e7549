// Stand-in for System.Windows.Forms.DataVisualization, written for this project because Mono's own
// copy of that assembly throws NotImplementedException on ChartAreas.Add.
// This file: the Chart control. It keeps chart areas, series and legends; lays them out (legends at
// the right edge, areas stacked top to bottom, each with margins for its axis labels and titles);
// paints background, plot rectangles, grid, axes with numeric labels (or the points' axis labels),
// axis titles, the enabled series as lines / spline / columns / points in each point's colour (else
// the series colour), and the legends; and answers HitTest with the legend item or plotting area
// under a point. Mouse events are the ordinary Control ones.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Windows.Forms.DataVisualization.Charting
{
    /// <summary>A chart control.</summary>
    public class Chart : Control, ISupportInitialize
    {
        /// <summary>
        /// Default series colours come from this fixed list, by the series' index in the
        /// collection; the library instead takes them from the chart's Palette setting
        /// (BrightPastel by default), so colours differ from the real control.
        /// </summary>
        private static readonly Color[] Palette =
        {
            Color.SteelBlue, Color.OrangeRed, Color.ForestGreen, Color.Goldenrod, Color.MediumPurple,
            Color.Teal, Color.Sienna, Color.HotPink, Color.Olive, Color.SlateGray
        };

        private sealed class LegendBox
        {
            public Legend Legend;
            public RectangleF Box;
            public readonly List<Series> Items = new List<Series>();
            public readonly List<RectangleF> ItemRects = new List<RectangleF>();
        }

        private readonly List<LegendBox> legendBoxes = new List<LegendBox>();
        private static readonly object measureLock = new object();
        private static Graphics measureGraphics;

        public Chart()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
            BackColor = Color.White;
            ChartAreas = new ChartAreaCollection(this);
            Series = new SeriesCollection(this);
            Legends = new LegendCollection(this);
        }

        public ChartAreaCollection ChartAreas { get; }
        public SeriesCollection Series { get; }
        public LegendCollection Legends { get; }

        /// <summary>When false, an error while painting is written on the chart; when true it is swallowed.</summary>
        public bool SuppressExceptions { get; set; }

        /// <summary>Kept as set; shadows are drawn plain.</summary>
        public bool IsSoftShadows { get; set; } = true;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { Changed(); }

        /// <summary>Repaints after a change of data or settings.</summary>
        internal void Changed()
        {
            if (IsHandleCreated && !IsDisposed) Invalidate();
        }

        /// <summary>The legend item, legend or plotting area at a client point.</summary>
        public HitTestResult HitTest(int x, int y)
        {
            // Only legend items, legend boxes and plot rectangles are reported here, and anything
            // else gives an empty result; the library's HitTest also reports data points, axes,
            // gridlines, titles and other chart elements.
            DoLayout();
            var pt = new PointF(x, y);
            foreach (var lb in legendBoxes)
            {
                for (int i = 0; i < lb.ItemRects.Count; i++)
                {
                    if (lb.ItemRects[i].Contains(pt))
                    {
                        return new HitTestResult
                        {
                            ChartElementType = ChartElementType.LegendItem,
                            Object = new LegendItem { SeriesName = lb.Items[i].Name },
                            Series = lb.Items[i]
                        };
                    }
                }
                if (lb.Box.Contains(pt))
                    return new HitTestResult { ChartElementType = ChartElementType.LegendArea, Object = lb.Legend };
            }
            foreach (var area in ChartAreas)
            {
                if (area.PlotRect.Contains(pt))
                    return new HitTestResult { ChartElementType = ChartElementType.PlottingArea, Object = area };
            }
            return new HitTestResult();
        }

        #region layout

        private static float Measure(string text, Font font)
        {
            if (string.IsNullOrEmpty(text)) return 0;
            lock (measureLock)
            {
                if (measureGraphics == null) measureGraphics = Graphics.FromImage(new Bitmap(1, 1));
                return measureGraphics.MeasureString(text, font).Width;
            }
        }

        private float LineHeight => Font.Height + 4;

        /// <summary>Places legends and plot rectangles for the current client size.</summary>
        internal void DoLayout()
        {
            float w = Math.Max(ClientSize.Width, 1), h = Math.Max(ClientSize.Height, 1);
            float lineH = LineHeight;
            float right = w;

            legendBoxes.Clear();
            for (int li = 0; li < Legends.Count; li++)
            {
                var legend = Legends[li];
                legend.Position.width = legend.Position.height = 0;
                if (!legend.Enabled) continue;
                var lb = new LegendBox { Legend = legend };
                float textW = 0;
                foreach (var s in Series)
                {
                    if (!s.Enabled) continue;
                    if (s.Legend == legend.Name || (li == 0 && string.IsNullOrEmpty(s.Legend)))
                    {
                        lb.Items.Add(s);
                        textW = Math.Max(textW, Measure(s.DisplayedLegendText, Font));
                    }
                }
                if (lb.Items.Count == 0) continue;
                float bw = textW + 36, bh = lb.Items.Count * lineH + 8;
                float x = Math.Max(0, right - bw - 6);
                float y = legend.Alignment == StringAlignment.Near ? 6
                        : legend.Alignment == StringAlignment.Center ? (h - bh) / 2 : h - bh - 6;
                if (y < 0) y = 0;
                lb.Box = new RectangleF(x, y, bw, bh);
                for (int i = 0; i < lb.Items.Count; i++)
                    lb.ItemRects.Add(new RectangleF(x + 2, y + 4 + i * lineH, bw - 4, lineH));
                legendBoxes.Add(lb);
                legend.Position.width = bw / w * 100;
                legend.Position.height = bh / h * 100;
                right = x - 4;
            }

            int n = ChartAreas.Count;
            if (n == 0) return;
            float areaH = h / n;
            for (int i = 0; i < n; i++)
            {
                var area = ChartAreas[i];
                var rect = new RectangleF(0, i * areaH, Math.Max(right, 1), areaH);
                float labelW = 0;
                var ym = area.AxisY.Mapper(new RectangleF(0, 0, 1, 1));
                foreach (var t in area.AxisY.GridPositions(ym))
                    labelW = Math.Max(labelW, Measure(LabelText(area.AxisY, ym, t, null), Font));
                float left = rect.X + 8 + Math.Max(30, labelW + 6) + (area.AxisY.Title.Length > 0 ? lineH : 0);
                float top = rect.Y + 10;
                float r = rect.Right - 14;
                float bottom = rect.Bottom - 8 - lineH - (area.AxisX.Title.Length > 0 ? lineH : 0);
                area.AreaRect = rect;
                area.PlotRect = new RectangleF(left, top, Math.Max(1, r - left), Math.Max(1, bottom - top));
            }
        }

        /// <summary>First enabled series of the area drawn by index whose points carry axis labels.</summary>
        private static Series LabelSeries(ChartArea area)
        {
            if (area.AxisX.IsLogarithmic) return null;
            foreach (var s in area.SeriesInArea())
            {
                if (!s.IsIndexed) continue;
                foreach (var p in s.Points)
                    if (!string.IsNullOrEmpty(p.AxisLabel)) return s;
            }
            return null;
        }

        private static string LabelText(Axis axis, AxisMapper m, double t, Series labelSeries)
        {
            double v = m.FromScale(t);
            if (labelSeries != null)
            {
                double r = Math.Round(v);
                int idx = (int)r - 1;
                if (Math.Abs(v - r) < 1e-6 && idx >= 0 && idx < labelSeries.Points.Count)
                    return labelSeries.Points[idx].AxisLabel ?? "";
                return "";
            }
            string format = axis.LabelStyle?.Format;
            try
            {
                return v.ToString(string.IsNullOrEmpty(format) ? "G6" : format);
            }
            catch (FormatException)
            {
                return v.ToString("G6");
            }
        }

        #endregion

        #region painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var g = e.Graphics;
            try
            {
                using (var b = new SolidBrush(BackColor)) g.FillRectangle(b, ClientRectangle);
                DoLayout();
                for (int i = 0; i < ChartAreas.Count; i++) DrawArea(g, ChartAreas[i]);
                foreach (var lb in legendBoxes) DrawLegend(g, lb);
            }
            catch (Exception ex)
            {
                g.ResetClip();
                if (!SuppressExceptions)
                    g.DrawString(ex.Message, Font, Brushes.Red, 4, 4);
            }
        }

        private Color SeriesColor(Series s)
        {
            if (!s.Color.IsEmpty) return s.Color;
            int i = Series.IndexOf(s);
            return Palette[(i < 0 ? 0 : i) % Palette.Length];
        }

        private static DashStyle ToDashStyle(ChartDashStyle style)
        {
            switch (style)
            {
                case ChartDashStyle.Dash: return DashStyle.Dash;
                case ChartDashStyle.DashDot: return DashStyle.DashDot;
                case ChartDashStyle.DashDotDot: return DashStyle.DashDotDot;
                case ChartDashStyle.Dot: return DashStyle.Dot;
                default: return DashStyle.Solid;
            }
        }

        private static float Clamp(double px)
        {
            if (double.IsNaN(px)) return float.NaN;
            return (float)Math.Max(-100000, Math.Min(100000, px));
        }

        private void DrawArea(Graphics g, ChartArea area)
        {
            var plot = area.PlotRect;
            var xm = area.AxisX.Mapper(plot);
            var ym = area.AxisY.Mapper(plot);
            float lineH = LineHeight;

            if (!area.BackColor.IsEmpty && area.BackColor.A > 0)
            {
                if (area.ShadowOffset > 0)
                {
                    var sh = plot;
                    sh.Offset(area.ShadowOffset, area.ShadowOffset);
                    using (var b = new SolidBrush(area.ShadowColor)) g.FillRectangle(b, sh);
                }
                Brush back = area.BackGradientStyle == GradientStyle.TopBottom
                    ? new LinearGradientBrush(RectangleF.Inflate(plot, 1, 1), area.BackColor, Color.White, LinearGradientMode.Vertical)
                    : (Brush)new SolidBrush(area.BackColor);
                using (back) g.FillRectangle(back, plot);
            }

            using (var grid = new Pen(Color.FromArgb(140, 128, 128, 128)))
            using (var text = new SolidBrush(ForeColor))
            {
                var labelSeries = LabelSeries(area);
                float lastRight = float.NegativeInfinity;
                foreach (var t in area.AxisX.GridPositions(xm))
                {
                    float px = Clamp(xm.ScaleToPixel(t));
                    g.DrawLine(grid, px, plot.Top, px, plot.Bottom);
                    string s = LabelText(area.AxisX, xm, t, labelSeries);
                    float sw = Measure(s, Font);
                    if (sw > 0 && px - sw / 2 > lastRight + 4)
                    {
                        g.DrawString(s, Font, text, px - sw / 2, plot.Bottom + 3);
                        lastRight = px + sw / 2;
                    }
                }
                foreach (var t in area.AxisY.GridPositions(ym))
                {
                    float py = Clamp(ym.ScaleToPixel(t));
                    g.DrawLine(grid, plot.Left, py, plot.Right, py);
                    string s = LabelText(area.AxisY, ym, t, null);
                    g.DrawString(s, Font, text, plot.Left - 4 - Measure(s, Font), py - Font.Height / 2f);
                }

                if (area.AxisX.Title.Length > 0)
                {
                    float sw = Measure(area.AxisX.Title, Font);
                    g.DrawString(area.AxisX.Title, Font, text, plot.Left + (plot.Width - sw) / 2, plot.Bottom + lineH + 2);
                }
                if (area.AxisY.Title.Length > 0)
                {
                    float sw = Measure(area.AxisY.Title, Font);
                    var state = g.Save();
                    g.TranslateTransform(area.AreaRect.X + 6, plot.Top + (plot.Height + sw) / 2);
                    g.RotateTransform(-90);
                    g.DrawString(area.AxisY.Title, Font, text, 0, 0);
                    g.Restore(state);
                }
            }

            using (var xPen = new Pen(Color.Black) { DashStyle = ToDashStyle(area.AxisX.LineDashStyle) })
            using (var yPen = new Pen(Color.Black) { DashStyle = ToDashStyle(area.AxisY.LineDashStyle) })
            {
                g.DrawLine(xPen, plot.Left, plot.Bottom, plot.Right, plot.Bottom);
                g.DrawLine(yPen, plot.Left, plot.Top, plot.Left, plot.Bottom);
            }

            var series = area.SeriesInArea();
            int columns = 0;
            foreach (var s in series) if (s.ChartType == SeriesChartType.Column) columns++;
            var oldClip = g.Clip;
            var oldSmoothing = g.SmoothingMode;
            g.SetClip(RectangleF.Inflate(plot, 1, 1));
            g.SmoothingMode = SmoothingMode.AntiAlias;
            int slot = 0;
            foreach (var s in series)
            {
                // Every chart type other than Column and Point is drawn as a line or spline here;
                // the library draws each type, such as Area, Bar or Pie, in its own way.
                if (s.ChartType == SeriesChartType.Column) DrawColumns(g, s, xm, ym, plot, slot++, columns);
                else if (s.ChartType == SeriesChartType.Point) DrawPoints(g, s, xm, ym);
                else DrawLines(g, s, xm, ym);
            }
            g.SmoothingMode = oldSmoothing;
            g.Clip = oldClip;

            if (!area.BorderColor.IsEmpty)
                using (var p = new Pen(area.BorderColor)) g.DrawRectangle(p, plot.X, plot.Y, plot.Width, plot.Height);
        }

        private bool PixelOf(Series s, int i, bool indexed, AxisMapper xm, AxisMapper ym, out PointF pt)
        {
            double x = s.XOf(i, indexed), y = Charting.Series.YOf(s.Points[i]);
            double px = xm.ToPixel(x), py = ym.ToPixel(y);
            pt = new PointF(Clamp(px), Clamp(py));
            return !double.IsNaN(px) && !double.IsInfinity(px) && !double.IsNaN(py) && !double.IsInfinity(py);
        }

        private void DrawLines(Graphics g, Series s, AxisMapper xm, AxisMapper ym)
        {
            if (s.BorderWidth <= 0) return;
            Color sc = SeriesColor(s);
            bool indexed = s.IsIndexed;
            var run = new List<PointF>();
            var runColor = sc;
            bool sameColor = true;
            int n = s.Points.Count;

            void Flush()
            {
                if (run.Count >= 2)
                    using (var pen = new Pen(runColor, s.BorderWidth) { LineJoin = LineJoin.Round })
                    {
                        if (s.ChartType == SeriesChartType.Spline && run.Count >= 3 && sameColor) g.DrawCurve(pen, run.ToArray());
                        else g.DrawLines(pen, run.ToArray());
                    }
                run.Clear();
            }

            if (s.ChartType == SeriesChartType.Spline)
                for (int i = 1; i < n; i++)
                    if (s.Points[i].Color != s.Points[0].Color) { sameColor = false; break; }

            for (int i = 0; i < n; i++)
            {
                if (!PixelOf(s, i, indexed, xm, ym, out PointF pt)) { Flush(); continue; }
                var p = s.Points[i];
                Color c = p.Color.IsEmpty ? sc : p.Color;
                if (run.Count == 0) { run.Add(pt); continue; }
                if (run.Count == 1) runColor = c;
                else if (c != runColor)
                {
                    var last = run[run.Count - 1];
                    Flush();
                    run.Add(last);
                    runColor = c;
                }
                run.Add(pt);
            }
            Flush();
        }

        private void DrawPoints(Graphics g, Series s, AxisMapper xm, AxisMapper ym)
        {
            Color sc = SeriesColor(s);
            bool indexed = s.IsIndexed;
            for (int i = 0; i < s.Points.Count; i++)
            {
                if (!PixelOf(s, i, indexed, xm, ym, out PointF pt)) continue;
                var p = s.Points[i];
                // Each point becomes a fixed 7-pixel filled circle; the library shapes and sizes
                // points from the series' marker settings.
                using (var b = new SolidBrush(p.Color.IsEmpty ? sc : p.Color))
                    g.FillEllipse(b, pt.X - 3.5f, pt.Y - 3.5f, 7, 7);
            }
        }

        private void DrawColumns(Graphics g, Series s, AxisMapper xm, AxisMapper ym, RectangleF plot, int slot, int slots)
        {
            Color sc = SeriesColor(s);
            bool indexed = s.IsIndexed;
            int n = s.Points.Count;

            double gap = indexed ? 1 : double.PositiveInfinity;
            if (!indexed)
                for (int i = 1; i < n; i++)
                {
                    double d = Math.Abs(s.Points[i].XValue - s.Points[i - 1].XValue);
                    if (d > 0) gap = Math.Min(gap, d);
                }
            double gapPx = double.IsInfinity(gap) ? plot.Width / 10 : Math.Abs(xm.ToPixel(xm.FromScale(xm.ToScale(0) + gap)) - xm.ToPixel(0));
            if (xm.Log || double.IsNaN(gapPx)) gapPx = plot.Width / Math.Max(n, 1);
            float total = (float)Math.Min(Math.Max(gapPx * 0.8, 1), plot.Width);
            float width = total / Math.Max(slots, 1);

            float basePx = ym.Log ? plot.Bottom : Clamp(ym.ToPixel(0));
            basePx = Math.Max(plot.Top, Math.Min(plot.Bottom, basePx));

            Pen outline = s.BorderColor.IsEmpty || s.BorderWidth <= 0 ? null : new Pen(s.BorderColor, 1);
            try
            {
                for (int i = 0; i < n; i++)
                {
                    if (!PixelOf(s, i, indexed, xm, ym, out PointF pt)) continue;
                    var p = s.Points[i];
                    float left = pt.X - total / 2 + slot * width;
                    float top = Math.Max(plot.Top, Math.Min(pt.Y, basePx));
                    float height = Math.Min(plot.Bottom, Math.Max(pt.Y, basePx)) - top;
                    if (height <= 0) continue;
                    using (var b = new SolidBrush(p.Color.IsEmpty ? sc : p.Color))
                        g.FillRectangle(b, left, top, width, height);
                    if (outline != null) g.DrawRectangle(outline, left, top, width, height);
                }
            }
            finally
            {
                outline?.Dispose();
            }
        }

        private void DrawLegend(Graphics g, LegendBox lb)
        {
            using (var border = new Pen(Color.DimGray))
            using (var text = new SolidBrush(ForeColor))
            {
                g.FillRectangle(Brushes.White, lb.Box);
                g.DrawRectangle(border, lb.Box.X, lb.Box.Y, lb.Box.Width, lb.Box.Height);
                for (int i = 0; i < lb.Items.Count; i++)
                {
                    var s = lb.Items[i];
                    var r = lb.ItemRects[i];
                    var swatch = new RectangleF(r.X + 4, r.Y + 4, 20, r.Height - 8);
                    bool hidden = s.BorderWidth <= 0 && s.ChartType != SeriesChartType.Column && s.ChartType != SeriesChartType.Point;
                    if (hidden)
                        using (var p = new Pen(SeriesColor(s))) g.DrawRectangle(p, swatch.X, swatch.Y, swatch.Width, swatch.Height);
                    else
                        using (var b = new SolidBrush(SeriesColor(s))) g.FillRectangle(b, swatch);
                    g.DrawString(s.DisplayedLegendText, Font, hidden ? Brushes.Gray : text, r.X + 30, r.Y + 2);
                }
            }
        }

        #endregion
    }
}
