/*
 * Panel that places itself in its parent at the given bounds, redraws double-buffered on every
 * resize and raises drawing quality at the start of each paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Pult
{
    class DrawPanel : Panel
    {
        public DrawPanel(Point _location, int _width, int _height, Control _parent)
        {
            this.Left = _location.X;
            this.Top = _location.Y;
            this.Width = _width;
            this.Height = _height;
            this.Parent = _parent;
            this.Anchor = AnchorStyles.Top;
            this.DoubleBuffered = true;
            this.ResizeRedraw = true;
            BorderStyle = BorderStyle.FixedSingle;
            // Paint handlers attached after this one share the same Graphics, so they draw with
            // the high-quality settings.
            this.Paint += new PaintEventHandler(MyPanel_Paint);
        }

        private void MyPanel_Paint(object sender, PaintEventArgs e)
        {
            // These settings live only on this paint's Graphics and are applied again on every
            // paint.
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.PageUnit = GraphicsUnit.Pixel;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
        }
    }
}
