/*
 * Stand-in for GMap.NET, written for this project (not the real library). The tooltip a marker
 * shows: its marker's ToolTipText in a rounded box to the upper right of the marker.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace GMap.NET.WindowsForms.ToolTips
{
    public class GMapRoundedToolTip
    {
        private const int Padding = 4;
        private const int Radius = 6;

        public GMapRoundedToolTip(GMapMarker marker)
        {
            Marker = marker;
        }

        internal GMapMarker Marker { get; }

        /// <summary>Draws <paramref name="text"/> beside a marker whose figure covers <paramref name="markerBounds"/>.</summary>
        internal void Render(Graphics g, Rectangle markerBounds, string text, Font font)
        {
            if (string.IsNullOrEmpty(text))
                return;
            SizeF textSize = g.MeasureString(text, font);
            Rectangle box = new Rectangle(markerBounds.Right + 2, markerBounds.Top - (int)textSize.Height - 2 * Padding,
                (int)textSize.Width + 2 * Padding, (int)textSize.Height + 2 * Padding);
            using (GraphicsPath path = RoundedRectangle(box, Radius))
            using (Brush fill = new SolidBrush(Color.FromArgb(230, Color.WhiteSmoke)))
            using (Pen border = new Pen(Color.DimGray, 1))
            {
                g.FillPath(fill, path);
                g.DrawPath(border, path);
            }
            g.DrawString(text, font, Brushes.Black, box.X + Padding, box.Y + Padding);
        }

        private static GraphicsPath RoundedRectangle(Rectangle r, int radius)
        {
            int d = 2 * radius;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(r.X, r.Y, d, d, 180, 90);
            path.AddArc(r.Right - d, r.Y, d, d, 270, 90);
            path.AddArc(r.Right - d, r.Bottom - d, d, d, 0, 90);
            path.AddArc(r.X, r.Bottom - d, d, d, 90, 90);
            path.CloseFigure();
            return path;
        }
    }
}
