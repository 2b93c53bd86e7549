/*
 * Stand-in for GMap.NET, written for this project (not the real library). GMapControl is a plain
 * map control: it keeps a centre Position, a Zoom within MinZoom..MaxZoom, a provider and a list of
 * overlays, and paints a blank background (with the tile grid if asked) and, placed by the
 * Web-Mercator projection of the current centre, zoom and size, its polygons, markers, marker
 * tooltips and the selected area. Dragging with DragButton pans; the mouse wheel zooms around the
 * point under the mouse, which becomes the centre. ViewArea is computed from size, centre and zoom.
 * No tiles are drawn or loaded: the stand-in providers serve none and nothing goes to the network.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GMap.NET.MapProviders;

namespace GMap.NET.WindowsForms
{
    public class GMapControl : UserControl
    {
        private PointLatLng position;
        private double zoom;
        private GMapProvider mapProvider = EmptyProvider.Instance;
        private RectLatLng selectedArea;
        private bool dragging;
        private Point dragLast;
        private GMapMarker hoveredMarker;

        public GMapControl()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(236, 234, 226);
            Overlays.CollectionChanged += Overlays_CollectionChanged;
        }

        /// <summary>Raised after the zoom changed, by code or by the mouse wheel.</summary>
        public event MapZoomChanged OnMapZoomChanged;

        public ObservableCollection<GMapOverlay> Overlays { get; } = new ObservableCollection<GMapOverlay>();

        public int MinZoom { get; set; } = 0;

        public int MaxZoom { get; set; } = 18;

        /// <summary>The zoom level; a value outside MinZoom..MaxZoom is brought to the nearer limit.</summary>
        public double Zoom
        {
            get { return zoom; }
            set
            {
                double z = Math.Max(MinZoom, Math.Min(MaxZoom, value));
                if (z == zoom)
                    return;
                zoom = z;
                hoveredMarker = null;
                RequestRepaint();
                OnMapZoomChanged?.Invoke();
            }
        }

        /// <summary>The geographic point shown at the centre of the control.</summary>
        public PointLatLng Position
        {
            get { return position; }
            set
            {
                position = new PointLatLng(Mercator.ClampLat(value.Lat), Mercator.ClampLng(value.Lng));
                RequestRepaint();
            }
        }

        public GMapProvider MapProvider
        {
            get { return mapProvider; }
            set
            {
                mapProvider = value ?? EmptyProvider.Instance;
                RequestRepaint();
            }
        }

        /// <summary>The shared manager (access mode and caches).</summary>
        public GMaps Manager => GMaps.Instance;

        /// <summary>The area the control shows now, from its size, centre and zoom.</summary>
        public RectLatLng ViewArea
        {
            get
            {
                if (ClientSize.Width <= 0 || ClientSize.Height <= 0)
                    return new RectLatLng();
                PointLatLng topLeft = FromLocal(0, 0);
                PointLatLng bottomRight = FromLocal(ClientSize.Width, ClientSize.Height);
                double west = Mercator.ClampLng(topLeft.Lng);
                double east = Mercator.ClampLng(bottomRight.Lng);
                double north = Mercator.ClampLat(topLeft.Lat);
                double south = Mercator.ClampLat(bottomRight.Lat);
                return new RectLatLng(north, west, east - west, north - south);
            }
        }

        /// <summary>An area marked on the map; empty until one is set.</summary>
        public RectLatLng SelectedArea
        {
            get { return selectedArea; }
            set
            {
                selectedArea = value;
                RequestRepaint();
            }
        }

        public bool MarkersEnabled { get; set; } = true;

        public bool PolygonsEnabled { get; set; } = true;

        public bool ShowTileGridLines { get; set; }

        public MouseButtons DragButton { get; set; } = MouseButtons.Right;

        public MouseWheelZoomType MouseWheelZoomType { get; set; } = MouseWheelZoomType.MousePositionAndCenter;

        // Kept as set. They concern tile images or routes, of which this stand-in has none, or the
        // rotation of the map, which the program leaves at 0; the cache location is never written to.
        public float Bearing { get; set; }
        public bool GrayScaleMode { get; set; }
        public bool NegativeMode { get; set; }
        public bool RoutesEnabled { get; set; }
        public string CacheLocation { get; set; }

        private void Overlays_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (GMapOverlay overlay in e.OldItems)
                    overlay.Control = null;
            if (e.NewItems != null)
                foreach (GMapOverlay overlay in e.NewItems)
                    overlay.Control = this;
            RequestRepaint();
        }

        /// <summary>Repaints from any thread; does nothing before the window exists.</summary>
        internal void RequestRepaint()
        {
            if (!IsHandleCreated || IsDisposed)
                return;
            if (InvokeRequired)
                BeginInvoke((MethodInvoker)Invalidate);
            else
                Invalidate();
        }

        // Local pixel coordinates: the centre Position lies at the middle of the client area.

        private void CenterPixel(out double x, out double y)
        {
            Mercator.ToPixel(position, zoom, out x, out y);
        }

        private PointF ToLocal(PointLatLng p)
        {
            CenterPixel(out double cx, out double cy);
            Mercator.ToPixel(p, zoom, out double x, out double y);
            return new PointF((float)(x - cx + ClientSize.Width / 2.0), (float)(y - cy + ClientSize.Height / 2.0));
        }

        private PointLatLng FromLocal(double localX, double localY)
        {
            CenterPixel(out double cx, out double cy);
            return Mercator.FromPixel(cx + localX - ClientSize.Width / 2.0, cy + localY - ClientSize.Height / 2.0, zoom);
        }

        private static Point Round(PointF p) => new Point((int)Math.Round(p.X), (int)Math.Round(p.Y));

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            Rectangle client = ClientRectangle;

            if (ShowTileGridLines)
                PaintTileGrid(g);

            if (PolygonsEnabled)
            {
                foreach (GMapOverlay overlay in Overlays)
                    foreach (GMapPolygon polygon in overlay.Polygons)
                    {
                        if (polygon.Points.Count < 2)
                            continue;
                        PointF[] points = polygon.Points.Select(ToLocal).ToArray();
                        RectangleF box = RectangleF.FromLTRB(points.Min(p => p.X), points.Min(p => p.Y),
                            points.Max(p => p.X), points.Max(p => p.Y));
                        if (!box.IntersectsWith(client))
                            continue;
                        if (polygon.Fill != null && points.Length > 2)
                            g.FillPolygon(polygon.Fill, points);
                        if (polygon.Stroke != null)
                            g.DrawPolygon(polygon.Stroke, points);
                    }
            }

            if (!selectedArea.IsEmpty)
            {
                Point a = Round(ToLocal(new PointLatLng(selectedArea.Lat, selectedArea.Lng)));
                Point b = Round(ToLocal(new PointLatLng(selectedArea.Lat - selectedArea.HeightLat, selectedArea.Lng + selectedArea.WidthLng)));
                using (Pen pen = new Pen(Color.Navy, 1))
                    g.DrawRectangle(pen, Rectangle.FromLTRB(a.X, a.Y, b.X, b.Y));
            }

            if (MarkersEnabled)
            {
                foreach (GMapOverlay overlay in Overlays)
                    foreach (GMapMarker marker in overlay.Markers)
                    {
                        Point anchor = Round(ToLocal(marker.Position));
                        if (marker.Bounds(anchor).IntersectsWith(client))
                            marker.Render(g, anchor);
                    }
                // Tooltips last, so that no marker covers them.
                foreach (GMapOverlay overlay in Overlays)
                    foreach (GMapMarker marker in overlay.Markers)
                    {
                        if (marker.ToolTip == null)
                            continue;
                        if (marker.ToolTipMode != MarkerTooltipMode.Always && marker != hoveredMarker)
                            continue;
                        Rectangle bounds = marker.Bounds(Round(ToLocal(marker.Position)));
                        if (bounds.IntersectsWith(client))
                            marker.ToolTip.Render(g, bounds, marker.ToolTipText, Font);
                    }
            }
        }

        private void PaintTileGrid(Graphics g)
        {
            CenterPixel(out double cx, out double cy);
            double left = cx - ClientSize.Width / 2.0;
            double top = cy - ClientSize.Height / 2.0;
            int size = Mercator.TileSize;
            using (Pen pen = new Pen(Color.FromArgb(200, 200, 190), 1))
            {
                for (double x = Math.Ceiling(left / size) * size; x <= left + ClientSize.Width; x += size)
                    g.DrawLine(pen, (float)(x - left), 0, (float)(x - left), ClientSize.Height);
                for (double y = Math.Ceiling(top / size) * size; y <= top + ClientSize.Height; y += size)
                    g.DrawLine(pen, 0, (float)(y - top), ClientSize.Width, (float)(y - top));
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == DragButton)
            {
                dragging = true;
                dragLast = e.Location;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button == DragButton)
                dragging = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (dragging)
            {
                CenterPixel(out double cx, out double cy);
                Position = Mercator.FromPixel(cx - (e.X - dragLast.X), cy - (e.Y - dragLast.Y), zoom);
                dragLast = e.Location;
                return;
            }
            GMapMarker hit = null;
            if (MarkersEnabled)
                foreach (GMapOverlay overlay in Overlays)
                    foreach (GMapMarker marker in overlay.Markers)
                        if (marker.Bounds(Round(ToLocal(marker.Position))).Contains(e.Location))
                            hit = marker; // the last drawn, i.e. the topmost, wins
            if (hit != hoveredMarker)
            {
                hoveredMarker = hit;
                Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            dragging = false;
            if (hoveredMarker != null)
            {
                hoveredMarker = null;
                Invalidate();
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (e.Delta == 0)
                return;
            double newZoom = Math.Max(MinZoom, Math.Min(MaxZoom, zoom + Math.Sign(e.Delta)));
            if (newZoom == zoom)
                return;
            // MousePositionAndCenter: the point under the mouse becomes the centre.
            Position = FromLocal(e.X, e.Y);
            Zoom = newZoom;
        }
    }
}
