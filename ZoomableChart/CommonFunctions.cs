/*
 * Extension methods that zoom, pan and reset the visible range of a chart area by writing the
 * AxisX and AxisY Minimum and Maximum values directly. The zoom methods take a percentage of the
 * current span and move both ends inward by it, or outward for a negative value. The Move methods
 * shift both ends by the same amount in axis units, so the span stays fixed. MoveTo and
 * SetAxisScaleMode share the axisScaleMode field on ZoomableChart, and while the Y axis is
 * logarithmic MoveTo pans only X. SetDefaultLocation and AutoSize end with RecalculateAxesScale so
 * the new limits take effect.
 */
using System;
using System.Linq;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Forms;

namespace ZoomableChart
{
    /// <summary>
    /// Y axis scale chosen through SetAxisScaleMode; it is stored on ZoomableChart so that MoveTo
    /// can tell whether vertical panning applies.
    /// </summary>
    public enum AxisScaleMode
    {
        Normal = 0,
        AxisYLog10 = 1
    }

    public static class ChartExtension
    {
        /// <summary>
        /// Вертикальное масштабирование, определение границ по оси OY
        /// </summary>
        /// <param name="chart">Объект, наследуемый от класса Chart</param>
        /// <param name="value">Количество делений выбранного значения</param>
        /// <param name="chartAreaIndex">Индекс области, к которой применяется функция. По умолчанию 0</param>
        public static void ChartVerticalZoom(this ZoomableChart chart, double value, int chartAreaIndex = 0)
        {
            // Converts the percentage into axis units. With Minimum 0, Maximum 100 and value 3,
            // the shift is 3 and the range becomes 3..97. A negative value widens the range
            // instead, and a value of 50 makes Minimum meet Maximum.
            value = (chart.ChartAreas[chartAreaIndex].AxisY.Maximum - chart.ChartAreas[chartAreaIndex].AxisY.Minimum) * value / 100;

            chart.ChartAreas[chartAreaIndex].AxisY.Minimum += value;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum -= value;
        }

        /// <summary>
        /// Горизонтальное масштабирование, определение границ по оси OX
        /// </summary>
        /// <param name="chart">Объект, наследуемый от класса Chart</param>
        /// <param name="value">Количество делений выбранного значения</param>
        /// <param name="chartAreaIndex">Индекс области, к которой применяется функция. По умолчанию 0</param>
        public static void ChartHorizontalZoom(this ZoomableChart chart, double value, int chartAreaIndex = 0)
        {

            // Same percentage rule as the vertical zoom, applied to the X axis; both ends move by
            // the same amount, so the centre of the view stays where it was.
            value = (chart.ChartAreas[chartAreaIndex].AxisX.Maximum - chart.ChartAreas[chartAreaIndex].AxisX.Minimum) * value / 100;

            chart.ChartAreas[chartAreaIndex].AxisX.Minimum += value;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum -= value;
        }

        /// <summary>
        /// Adds the same amount in axis units to both X limits, so the span is unchanged; MoveLeft,
        /// MoveUp and MoveDown are the same step for the other directions.
        /// </summary>
        public static void MoveRight(this Chart chart, double value, int chartAreaIndex = 0)
        {
            chart.ChartAreas[chartAreaIndex].AxisX.Minimum += value;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum += value;
        }

        public static void MoveLeft(this Chart chart, double value, int chartAreaIndex = 0)
        {
            chart.ChartAreas[chartAreaIndex].AxisX.Minimum -= value;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum -= value;
        }

        public static void MoveUp(this Chart chart, double value, int chartAreaIndex = 0)
        {
            chart.ChartAreas[chartAreaIndex].AxisY.Minimum += value;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum += value;
        }

        public static void MoveDown(this Chart chart, double value, int chartAreaIndex = 0)
        {
            chart.ChartAreas[chartAreaIndex].AxisY.Minimum -= value;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum -= value;
        }

        public static void MoveTo(this ZoomableChart chart, double x, double y, int chartAreaIndex = 0)
        {
            // Both spans are measured before any limit is overwritten, because setting Minimum
            // first would change the difference.
            double dX = chart.ChartAreas[chartAreaIndex].AxisX.Maximum - chart.ChartAreas[chartAreaIndex].AxisX.Minimum;
            double dY = chart.ChartAreas[chartAreaIndex].AxisY.Maximum - chart.ChartAreas[chartAreaIndex].AxisY.Minimum;

            chart.ChartAreas[chartAreaIndex].AxisX.Minimum = x;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum = chart.ChartAreas[chartAreaIndex].AxisX.Minimum + dX;

            // In logarithmic mode the method returns after panning X, so the Y limits are left as
            // they are.
            if(chart.axisScaleMode == AxisScaleMode.AxisYLog10)
            {
                return;
            }

            chart.ChartAreas[chartAreaIndex].AxisY.Minimum = y;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum = chart.ChartAreas[chartAreaIndex].AxisY.Minimum + dY;

        }

        public static void SetDefaultLocation(this Chart chart, int chartAreaIndex = 0)
        {

            // Setting Minimum and Maximum to NaN returns the limits to the chart's automatic
            // scaling, which RecalculateAxesScale then applies to the current data.
            chart.ChartAreas[chartAreaIndex].AxisX.Minimum = Double.NaN;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum = Double.NaN;
            chart.ChartAreas[chartAreaIndex].AxisY.Minimum = Double.NaN;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum = Double.NaN;

            chart.ChartAreas[chartAreaIndex].RecalculateAxesScale();
        }

        public static void AutoSize(this Chart chart, int chartAreaIndex = 0)
        {
            // NaN marks a bound that no series has set yet; the first qualifying series sets each
            // bound and later series can only widen it.
            double min_X = Double.NaN;
            double max_X = Double.NaN;
            double min_Y = Double.NaN;
            double max_Y = Double.NaN;


            foreach (var series in chart.Series)
            {
                // Series hidden by a legend click have BorderWidth 0 and are skipped, as are empty
                // series. If no series qualifies, all four bounds stay NaN and the axes fall back
                // to automatic scaling.
                if (series.BorderWidth != 0 && series.Points.Count > 0)
                {
                    // Only the first Y value of each point is considered.
                    var y_values = series.Points.Select(p => p.YValues[0]);
                    var x_values = series.Points.Select(p => p.XValue);

                    if (min_X.Equals(Double.NaN) || min_X > x_values.Min())
                    {
                        min_X = x_values.Min();
                    }
                    if (max_X.Equals(Double.NaN) || max_X < x_values.Count())
                    {
                        max_X = x_values.Count();
                    }
                    if (min_Y.Equals(Double.NaN) || min_Y > y_values.Min())
                    {
                        min_Y = y_values.Min();
                    }
                    if (max_Y.Equals(Double.NaN) || max_Y < y_values.Max())
                    {
                        max_Y = y_values.Max();
                    }

                }
            }

            chart.ChartAreas[chartAreaIndex].AxisX.Minimum = min_X;
            chart.ChartAreas[chartAreaIndex].AxisX.Maximum = max_X;
            chart.ChartAreas[chartAreaIndex].AxisY.Minimum = min_Y;
            chart.ChartAreas[chartAreaIndex].AxisY.Maximum = max_Y;

            chart.ChartAreas[chartAreaIndex].RecalculateAxesScale();


        }

        public static void SetAxisScaleMode(this ZoomableChart chart, AxisScaleMode scaleMode, int chartAreaIndex = 0)
        {
            // The mode is stored before the axis is touched, so MoveTo sees the new mode even if
            // the axis update below throws.
            chart.axisScaleMode = scaleMode;
            switch (scaleMode)
            {
                case AxisScaleMode.Normal:
                    chart.ChartAreas[chartAreaIndex].AxisY.IsLogarithmic = false;
                    chart.ChartAreas[chartAreaIndex].AxisY.LabelStyle.Format = "F3";
                    break;
                case AxisScaleMode.AxisYLog10:
                    try
                    {
                        // Limits are reset to automatic before the axis becomes logarithmic, so no
                        // manually set Y range carries over into log mode.
                        chart.SetDefaultLocation(0);
                        chart.ChartAreas[chartAreaIndex].AxisY.LogarithmBase = 10;
                        chart.ChartAreas[chartAreaIndex].AxisY.IsLogarithmic = true;
                        // Labels switch to exponential format with one decimal, for example
                        // 1.0E+003 for 1000; Normal mode restores three fixed decimals.
                        chart.ChartAreas[chartAreaIndex].AxisY.LabelStyle.Format = "E1";
                    }
                    catch (Exception e)
                    {
                        // Any exception from the chart here is shown in a message box instead of
                        // propagating, and the mode field keeps the new value.
                        MessageBox.Show(e.Message);
                    }
                    break;
                default: chart.ChartAreas[chartAreaIndex].AxisY.IsLogarithmic = false; break;
            }

        }
    }
}
