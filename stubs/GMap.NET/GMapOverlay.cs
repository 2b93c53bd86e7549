/*
 * Stand-in for GMap.NET, written for this project (not the real library). An overlay is a named
 * layer of the map control holding markers and polygons; the marker and polygon base types and the
 * tooltip mode live here too. Any change to an overlay's lists repaints the control showing it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using GMap.NET.WindowsForms.ToolTips;

namespace GMap.NET.WindowsForms
{
    /// <summary>When a marker shows its tooltip text: always, or while the mouse is over it.</summary>
    public enum MarkerTooltipMode
    {
        OnMouseOver,
        Always,
    }

    public class GMapOverlay
    {
        public GMapOverlay(string id)
        {
            Id = id;
            Markers.CollectionChanged += (s, e) => Control?.RequestRepaint();
            Polygons.CollectionChanged += (s, e) => Control?.RequestRepaint();
        }

        public string Id { get; }

        public ObservableCollection<GMapMarker> Markers { get; } = new ObservableCollection<GMapMarker>();

        public ObservableCollection<GMapPolygon> Polygons { get; } = new ObservableCollection<GMapPolygon>();

        /// <summary>The control whose Overlays hold this overlay, set by that control.</summary>
        internal GMapControl Control { get; set; }
    }

    /// <summary>
    /// A marker at a geographic position. Subclasses draw themselves around their anchor point (the
    /// projected position) inside the rectangle given by Offset and Size.
    /// </summary>
    public abstract class GMapMarker
    {
        protected GMapMarker(PointLatLng position)
        {
            Position = position;
        }

        public PointLatLng Position { get; set; }

        public GMapRoundedToolTip ToolTip { get; set; }

        public MarkerTooltipMode ToolTipMode { get; set; } = MarkerTooltipMode.OnMouseOver;

        public string ToolTipText { get; set; }

        /// <summary>Size of the drawn figure in pixels.</summary>
        internal abstract Size Size { get; }

        /// <summary>Where the figure's top-left corner lies relative to the anchor point.</summary>
        internal abstract Point Offset { get; }

        internal Rectangle Bounds(Point anchor) =>
            new Rectangle(anchor.X + Offset.X, anchor.Y + Offset.Y, Size.Width, Size.Height);

        internal abstract void Render(Graphics g, Point anchor);
    }

    /// <summary>A closed area through geographic points, filled with Fill and outlined with Stroke.</summary>
    public class GMapPolygon
    {
        public GMapPolygon(List<PointLatLng> points, string name)
        {
            Points = points ?? new List<PointLatLng>();
            Name = name;
        }

        public List<PointLatLng> Points { get; }

        public string Name { get; }

        public Brush Fill { get; set; } = new SolidBrush(Color.FromArgb(50, Color.Blue));

        public Pen Stroke { get; set; } = new Pen(Color.Blue, 1);
    }
}
