/*
 * Appends measurement points to Windows Forms charts, labels each point with its time of day and
 * colours it by alarm state. The two live overloads drop the oldest point once a series holds more
 * than MaxChartPointsCount, then rescale the first chart area's axes. The archive methods only
 * append. Every method catches any exception, such as a missing series index or name, and logs its
 * message instead of throwing.
 */
using System;
using System.Windows.Forms.DataVisualization.Charting;
using ZyablikLib;

namespace Pult
{
    public static class DisplayDataOnChartMethods
    {
        /// <summary>
        /// A series is trimmed only once its count exceeds this value. With the first overload a
        /// series therefore settles at 301 points: at 301 one point is removed and one is added.
        /// </summary>
        public static readonly int MaxChartPointsCount = 300;
        /// <summary>
        /// Метод добавляет новое значение на график
        /// </summary>
        public static void AddMeashuteToChart(Chart chart, DateTime datetime, double value, System.Drawing.Color color, int seriesId=0)
        {
            try
            {
                // X is 0 for every point, so the time is carried only as the AxisLabel text.
                var p = new DataPoint(0, value);
                p.AxisLabel = datetime.ToString("HH:mm:ss");

                // The trim happens before the add, so the check sees the count without the new
                // point.
                if (chart.Series[seriesId].Points.Count > MaxChartPointsCount)
                {
                    chart.Series[seriesId].Points.RemoveAt(0);
                }

                chart.Series[seriesId].Points.Add(p);
                // The colour goes on the last point, which is the one just added.
                chart.Series[seriesId].Points[chart.Series[seriesId].Points.Count - 1].Color = color;
                // Recomputing the scale lets the axes follow the points that were added and
                // removed.
                chart.ChartAreas[0].RecalculateAxesScale();

            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }

        public static void AddMeashuteToChart(Chart chart, DateTime datetime, double value, double alarm, System.Drawing.Color color, int seriesId=0)
        {
            try
            {
                var p = new DataPoint(0, value);
                p.AxisLabel = datetime.ToString("HH:mm:ss");
                p.Color = color;

                // Crossing detection starts only once the series has more than two points, so the
                // first three adds never insert a threshold point.
                if (chart.Series[seriesId].Points.Count > 2)
                {
                    // Comparisons are strict, so a value equal to the alarm level is not a
                    // crossing. For example, with alarm 10, a last value of 8 and a new value of
                    // 12, a point at 10 is inserted before the new one.
                    if (chart.Series[seriesId].Points[chart.Series[seriesId].Points.Count - 1].YValues[0] < alarm &&
                        value > alarm ||
                        chart.Series[seriesId].Points[chart.Series[seriesId].Points.Count - 1].YValues[0] > alarm &&
                        value < alarm)
                    {
                        DataPoint dt = new DataPoint(0, alarm);
                        dt.AxisLabel = datetime.ToString("HH:mm:ss");
                        // The inserted point takes the colour of the previous point, so the
                        // segment up to the threshold keeps the old colour.
                        dt.Color = chart.Series[seriesId].Points[chart.Series[seriesId].Points.Count - 1].Color;

                        chart.Series[seriesId].Points.Add(dt);
                    }
                }
                
                if (chart.Series[seriesId].Points.Count > MaxChartPointsCount)
                {
                    chart.Series[seriesId].Points.RemoveAt(0);
                }


                chart.Series[seriesId].Points.Add(p);
                chart.ChartAreas[0].RecalculateAxesScale();

            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }

        public static void AddArchiveItemToChart(Chart chart, ArchiveItem archiveItem, int seriesId=0)
        {
            try
            {
                DataPoint p = new DataPoint(0, archiveItem.Value);
                p.AxisLabel = archiveItem.DateTime.ToString("HH:mm:ss");
                // Alarm1Exceeding gives yellow and Alarm2Exceeding gives red. Any other status
                // leaves the series' default colour.
                if (archiveItem.ValueStatus == ValueStatusEnum.Alarm1Exceeding)
                {
                    p.Color = System.Drawing.Color.Yellow;
                }
                else if (archiveItem.ValueStatus == ValueStatusEnum.Alarm2Exceeding)
                {
                    p.Color = System.Drawing.Color.Red;
                }

                // Unlike the live overloads, this method does no trimming and does not rescale the
                // axes.
                chart.Series[seriesId].Points.Add(p);
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }

        public static void AddArchiveItemToChartBySeries(Chart chart, ArchiveItem archiveItem, String seriesName)
        {
            try
            {
                DataPoint p = new DataPoint(0, archiveItem.Value);
                p.AxisLabel = archiveItem.DateTime.ToString("HH:mm:ss");
                if (archiveItem.ValueStatus == ValueStatusEnum.Alarm1Exceeding)
                {
                    p.Color = System.Drawing.Color.Yellow;
                }
                else if (archiveItem.ValueStatus == ValueStatusEnum.Alarm2Exceeding)
                {
                    p.Color = System.Drawing.Color.Red;
                }

                // The series is looked up by name rather than by index.
                chart.Series[seriesName].Points.Add(p);
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }
    }
}
