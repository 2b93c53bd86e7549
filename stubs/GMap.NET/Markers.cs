/*
 * Stand-in for GMap.NET, written for this project (not the real library). The two marker kinds the
 * program places: a coloured pin (green, yellow or red, normal or small) and a cross. Both are drawn
 * with plain GDI+ shapes, no bitmaps.
 */
using System.Drawing;

namespace GMap.NET.WindowsForms.Markers
{
    public enum GMarkerGoogleType
    {
        green,
        green_small,
        yellow_small,
        red_small,
    }

    /// <summary>A pin: a filled circle on a short stem whose tip is at the marker's position.</summary>
    public class GMarkerGoogle : GMapMarker
    {
        private readonly Color color;
        private readonly int radius;

        public GMarkerGoogle(PointLatLng position, GMarkerGoogleType type) : base(position)
        {
            switch (type)
            {
                case GMarkerGoogleType.yellow_small: color = Color.Gold; break;
                case GMarkerGoogleType.red_small: color = Color.Red; break;
                default: color = Color.LimeGreen; break;
            }
            radius = type == GMarkerGoogleType.green ? 8 : 5;
        }

        // The circle's diameter plus a stem as long as the radius.
        internal override Size Size => new Size(2 * radius + 1, 3 * radius + 1);

        internal override Point Offset => new Point(-radius, -3 * radius);

        internal override void Render(Graphics g, Point anchor)
        {
            Rectangle circle = new Rectangle(anchor.X - radius, anchor.Y - 3 * radius, 2 * radius, 2 * radius);
            using (Pen outline = new Pen(Color.Black, 1))
            using (Brush fill = new SolidBrush(color))
            {
                g.DrawLine(outline, anchor.X, anchor.Y, anchor.X, circle.Bottom);
                g.FillEllipse(fill, circle);
                g.DrawEllipse(outline, circle);
            }
        }
    }

    /// <summary>A red cross centred on the marker's position.</summary>
    public class GMarkerCross : GMapMarker
    {
        private const int HalfSize = 5;

        public GMarkerCross(PointLatLng position) : base(position)
        {
        }

        internal override Size Size => new Size(2 * HalfSize + 1, 2 * HalfSize + 1);

        internal override Point Offset => new Point(-HalfSize, -HalfSize);

        internal override void Render(Graphics g, Point anchor)
        {
            using (Pen pen = new Pen(Color.Red, 1))
            {
                g.DrawLine(pen, anchor.X - HalfSize, anchor.Y, anchor.X + HalfSize, anchor.Y);
                g.DrawLine(pen, anchor.X, anchor.Y - HalfSize, anchor.X, anchor.Y + HalfSize);
            }
        }
    }
}
