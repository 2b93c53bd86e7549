/*
 * Draws a horizontal intensity gauge onto a Graphics surface: a shadowed rounded frame, a gradient
 * bar whose length shows the measured value, and two dashed tick lines labelled with the threshold
 * values A1 and A2. Draw maps the value to a pixel position in three pieces: linear up to A1,
 * linear between A1 and A2, and logarithmic from A2 up to VAL_MAX. All layout, pens and the last
 * computed position x are static and shared, so DrawDisabled repaints the bar at whatever position
 * the latest Draw call left.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Pult
{
    public class Intensinetr
    {
        /// <summary>
        /// Pixel layout of the gauge: the frame spans X0..X1 and Y0..Y1, the threshold ticks sit at
        /// X_A1 and X_A2, and X_MAX is the position given to VAL_MAX.
        /// </summary>
        public static int X0 = 50;
        public static int X1 = 600;
        public static int Y0 = 50;
        public static int Y1 = 120;
        public static int X_A1 = 233;
        public static int X_A2 = 417;
        public static int X_MAX = 600;

        static double VAL_MAX = 1100000; //макс. интенсивность 1.1*10^6 1/с

        /// <summary>
        /// Bar position from the last Draw call, kept between calls; a and b are scratch slope and
        /// offset values.
        /// </summary>
        static float x = 0;
        static float a = 0;
        static float b = 0;

        static LinearGradientBrush linGrBrush = null;

        public static Color firstGradColor = Color.Transparent;
        public static Color secondGradColor = Color.Green;

        public static Font littleFont = new Font("Arial", 8, FontStyle.Regular);
        public static Font littleBoldFont = new Font("Arial", 9, FontStyle.Bold);
        public static Font largeFont = new Font("Arial", 12, FontStyle.Bold);

        static Brush textBrush = Brushes.Black;
        static Pen borderPen = new Pen(Brushes.Black, 2);
        static Pen vLinesPen = new Pen(Brushes.Black, 2);

        static bool DrawShadow = true;
        static int shadowIndent = 5;

        //рисуем индикатор интенсивности
        public static void Draw(Graphics g, float value, float A1, float A2)              
                                //value - значение интенсивности, A1, A2 - значения интенсивностей для порогов сравнения
        {
            try
            {
                vLinesPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

                g.Clear(SystemColors.ButtonHighlight);

                //параметры шкалы
                g.DrawString(A1.ToString("E1"), littleBoldFont, textBrush, X_A1-10, Y1+10);
                g.DrawString(A2.ToString("E1"), littleBoldFont, textBrush, X_A2-10, Y1+10);
                if (value <= A1)
                {
                    // A straight line from 0 to A1: a value equal to A1 lands on X_A1 (233), and
                    // half of A1 lands at about 116.
                    x = (value) * X_A1 / (A1);
                }
                else
                    if (value > A1 && value < A2)
                    {
                        // Two-point least-squares slope, which equals (X_A2 - X_A1) / (A2 - A1).
                        // With A1 = 1000 and A2 = 2000: a = 184 / 1000 = 0.184 and b = (650 -
                        // 0.184 * 3000) / 2 = 49, so 1500 maps to 325, midway between the ticks.
                        a = (2 * (A1 * X_A1 + A2 * X_A2) - (A1 + A2) * (X_A1 + X_A2)) / (2 * (A1 * A1 + A2 * A2) - (A1 + A2) * (A1 + A2));
                        b = (X_A1 + X_A2 - a * (A1 + A2)) / 2;
                        x = (value) * a + b;
                    }
                    else
                        {
                            // Above A2 the same fit is done on log10 values. The parameters are
                            // overwritten here, after their labels have been drawn, giving a line
                            // from (log10 A2, X_A2) to (log10 VAL_MAX, X_MAX). With A2 = 10000: a
                            // ≈ 183 / 2.04 ≈ 89.6 and b ≈ 58.4, so 100000 maps to about 507.
                            A1 = (float)Math.Log10(A2);
                            A2 = (float)Math.Log10(VAL_MAX);
                            a = (2 * (A1 * X_A2 + A2 * X_MAX) - (A1 + A2) * (X_A2 + X_MAX)) / (2 * (A1 * A1 + A2 * A2) - (A1 + A2) * (A1 + A2));
                            b = (X_A2 + X_MAX - a * (A1 + A2)) / 2;
                            x = (float)(Math.Log10(value) * a + b);
                        }

                if (DrawShadow)
                {
                    // The shadow is drawn first and offset by 5 pixels, so the frame painted next
                    // covers all of it except its lower-right edge.
                    GraphicsPath newPath = GetEllipsedRectangle(new Rectangle(X0 + shadowIndent, Y0 + shadowIndent, X1 - X0, Y1 - Y0), 6);
                    g.FillPath(Brushes.LightGray, newPath);
                }

                //рамка индикатора
                GraphicsPath border_path = GetEllipsedRectangle(new Rectangle(X0, Y0, X1 - X0, Y1 - Y0), 6);
                g.FillPath(new SolidBrush(SystemColors.ButtonFace), border_path);
                g.DrawPath(borderPen, border_path);

                //градиентная дорожка
                int tempX = (int)x - X0;

                // Clamps the bar width to 3..550 (X_MAX - X0), so the gradient rectangle never has
                // zero or negative width and values beyond VAL_MAX stop at full length.
                if (tempX <= 3)
                { tempX = 3; }

                if (tempX > X_MAX - X0)
                { tempX = X_MAX - X0; }

                // The brush spans the same width as the bar, so the gradient always runs from
                // fully transparent to green over whatever length is shown.
                linGrBrush = new LinearGradientBrush(new Rectangle(X0, Y0, tempX, Y1 - Y0), firstGradColor, secondGradColor, LinearGradientMode.Horizontal);
                GraphicsPath grad_path = GetEllipsedRectangle(new Rectangle(X0 + 2, Y0 + 2, tempX, Y1 - Y0 - 4), 6);
                g.FillPath(linGrBrush, grad_path);

                //разделительные линии
                g.DrawLine(vLinesPen, X_A1, Y0 - 5, X_A1, Y1 + 5);
                g.DrawLine(vLinesPen, X_A2, Y0 - 5, X_A2, Y1 + 5);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Draws the same picture as Draw without computing a new position. The bar reuses the
        /// static x, which is 0 before Draw has ever run and is then clamped to 3 pixels.
        /// </summary>
        public static void DrawDisabled(Graphics g, float A1, float A2)
        {
            try
            {
                vLinesPen.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDotDot;

                g.Clear(SystemColors.ButtonHighlight);

                //параметры шкалы
                g.DrawString(A1.ToString("E1"), littleBoldFont, textBrush, X_A1 - 10, Y1 + 10);
                g.DrawString(A2.ToString("E1"), littleBoldFont, textBrush, X_A2 - 10, Y1 + 10);

                if (DrawShadow)
                {
                    GraphicsPath newPath = GetEllipsedRectangle(new Rectangle(X0 + shadowIndent, Y0 + shadowIndent, X1 - X0, Y1 - Y0), 6);
                    g.FillPath(Brushes.LightGray, newPath);
                }

                //рамка индикатора
                GraphicsPath border_path = GetEllipsedRectangle(new Rectangle(X0, Y0, X1 - X0, Y1 - Y0), 6);
                g.FillPath(new SolidBrush(SystemColors.ButtonFace), border_path);
                g.DrawPath(borderPen, border_path);

                //градиентная дорожка
                int tempX = (int)x - X0;

                if (tempX <= 3)
                { tempX = 3; }

                if (tempX > X_MAX - X0)
                { tempX = X_MAX - X0; }

                linGrBrush = new LinearGradientBrush(new Rectangle(X0, Y0, tempX, Y1 - Y0), firstGradColor, secondGradColor, LinearGradientMode.Horizontal);
                GraphicsPath grad_path = GetEllipsedRectangle(new Rectangle(X0 + 2, Y0 + 2, tempX, Y1 - Y0 - 4), 6);
                g.FillPath(linGrBrush, grad_path);

                //разделительные линии
                g.DrawLine(vLinesPen, X_A1, Y0 - 5, X_A1, Y1 + 5);
                g.DrawLine(vLinesPen, X_A2, Y0 - 5, X_A2, Y1 + 5);
            }
            catch (System.Exception)
            {
            }
        }

        //получаем контур эллипсного закругления
        public static GraphicsPath GetEllipsedRectangle(Rectangle rect, int radius)
        {
            // Consecutive arcs are joined by straight segments, which form the top, right and
            // bottom edges, and the final line closes the left edge. Width and height must be at
            // least twice the radius so the corners do not overlap.
            GraphicsPath path = new GraphicsPath();
            path.AddArc(new Rectangle(rect.X, rect.Y, radius * 2, radius * 2), -180, 90);
            path.AddArc(new Rectangle(rect.X + rect.Width - radius * 2, rect.Y, radius * 2, radius * 2), -90, 90);
            path.AddArc(new Rectangle(rect.X + rect.Width - radius * 2, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2), 0, 90);
            path.AddArc(new Rectangle(rect.X, rect.Y + rect.Height - radius * 2, radius * 2, radius * 2), 90, 90);
            path.AddLine(rect.X, rect.Y + rect.Height - radius, rect.X, rect.Y + radius);
            path.FillMode = FillMode.Winding;
            return path;
        }
    }
}
