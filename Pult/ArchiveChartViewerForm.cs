/*
 * Plots a list of archive measurements as line charts in a form. The constructor stores the list
 * and builds a zoomable chart that fills the form. Only when the form is shown does it clear the
 * chart's series and rebuild them, with one series per measured value type and calendar day. Each
 * series is created disabled and is enabled as items are plotted into it, and any exception while
 * plotting is logged instead of thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using ZyablikLib;
using ZoomableChart;

namespace Pult
{
	public partial class ArchiveChartViewerForm : Form
	{
		ZoomableChart.ZoomableChart zoomableChart;

		List<ArchiveItem> Archive;

		public ArchiveChartViewerForm(List<ArchiveItem> archive)
		{
			Archive = archive;

			InitializeComponent();

			// Must follow InitializeComponent, because the chart is sized from the form's Size,
			// which the designer sets there.
			InitialZoomableChart();
		}

		private void InitialZoomableChart()
		{
			zoomableChart = new ZoomableChart.ZoomableChart();
			zoomableChart.Parent = this;
			zoomableChart.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			zoomableChart.Location = new System.Drawing.Point(0, 0);
			zoomableChart.Name = "zoomableChart";
			zoomableChart.Size = new System.Drawing.Size(this.Size.Width - 10, this.Size.Height - 10);

			// The X axis is fixed to 0–310, with labels and grid lines every 20 units.
			zoomableChart.ChartAreas[0].AxisX.Interval = 20;
			zoomableChart.ChartAreas[0].AxisX.LineDashStyle = ChartDashStyle.DashDotDot;
			zoomableChart.ChartAreas[0].AxisX.Maximum = 310;
			zoomableChart.ChartAreas[0].AxisX.Minimum = 0;
			zoomableChart.ChartAreas[0].BackColor = System.Drawing.Color.Silver;
			zoomableChart.ChartAreas[0].BackGradientStyle = GradientStyle.TopBottom;
			zoomableChart.ChartAreas[0].BorderColor = System.Drawing.Color.DimGray;
			zoomableChart.ChartAreas[0].ShadowOffset = 3;
			zoomableChart.Series[0].YValueType = ChartValueType.Double;

			// Series.Count - 1 picks the last series, so the chart must start with at least one
			// series, as the Series[0] line above also assumes.
			zoomableChart.Series[zoomableChart.Series.Count - 1].BorderWidth = 2;
			zoomableChart.Series[zoomableChart.Series.Count - 1].ShadowOffset = 2;
			zoomableChart.Series[zoomableChart.Series.Count - 1].ShadowColor = System.Drawing.Color.FromArgb(128, 0, 0, 0);

			zoomableChart.Legends[0].Enabled = true;
		}

		private void DisplayArchiveOnChart(ZoomableChart.ZoomableChart zChart, List<ArchiveItem> archive)
		{
			foreach (ArchiveItem item in archive)
			{
				DisplayDataOnChartMethods.AddArchiveItemToChart(zChart, item, 0);
			}
		}

		private static void DisplayArchiveOnChartBySeries(ZoomableChart.ZoomableChart zChart, List<ArchiveItem> archive)
		{
			// Clearing removes every series, including the one styled in InitialZoomableChart, so
			// each call rebuilds the chart from scratch.
			zChart.Series.Clear();
			try
			{
				// Groups by value type and date without time, newest day first. For example, Gamma
				// items on two days plus Beta items on one day give three series.
				var seriesNames = from a in archive
								  group a by new { a.ValueType, a.DateTime.Date } into gr
								  orderby gr.Key.Date descending
								  select new { Type = gr.Key.ValueType, Date = gr.Key.Date, Count = gr.Count() };

				foreach (var t in seriesNames)
				{
					string serName = String.Format("{0} - {1}", t.Date.ToString("dd.MM.yyyy"), Helper.GetDescription(t.Type));
					zChart.AddSeries(serName);
					zChart.Series[serName].LegendText = serName + " " + GetValueName(t.Type);
					zChart.Series[serName].ChartType = SeriesChartType.Line;
					zChart.Series[serName].ChartArea = zChart.ChartAreas[0].Name;
					zChart.Series[serName].BorderWidth = 2;
					zChart.Series[serName].ShadowColor = System.Drawing.Color.Gray;
					zChart.Series[serName].ShadowOffset = 2;
					zChart.Series[serName].Enabled = false;
				}

				foreach (ArchiveItem item in archive)
				{
					// Non-positive values are overwritten in the caller's list items, not only on
					// the chart.
					if (item.Value <= 0) item.Value = 1e-10f;
					// This name must match the one built above. Formatting a DateTime with
					// "dd.MM.yyyy" ignores the time part, so it does. A mismatch would make the
					// lookups throw, and the catch would then skip the remaining items.
					string serName = String.Format("{0} - {1}", item.DateTime.ToString("dd.MM.yyyy"), Helper.GetDescription(item.ValueType));
					DisplayDataOnChartMethods.AddArchiveItemToChartBySeries(zChart, item, serName);
					zChart.Series[serName].Enabled = true;
				}
			}
			catch (Exception ex)
			{
				Log.Add(TypeOfAction.Exception, ex.ToString());
			}
		}

		/// <summary>
		/// Returns the translated unit if Translation.TableRef has the key, otherwise the built-in
		/// default. Any other value type gets an empty string.
		/// </summary>
		static string GetValueName(MeashuredValueType type)
		{
			string result = String.Empty;
			switch (type)
			{
				case MeashuredValueType.Gamma:
					result = "мкЗв/ч";
					if (Translation.TableRef.ContainsKey("mkZv/h")) result = Translation.TableRef["mkZv/h"];
					break;
				case MeashuredValueType.Beta:
					result = "1/мин*см²";
					if (Translation.TableRef.ContainsKey("1/min*sm2")) result = Translation.TableRef["1/min*sm2"];
					break;
				case MeashuredValueType.Alpha:
					result = "1/мин*см²";
					if (Translation.TableRef.ContainsKey("1/min*sm2")) result = Translation.TableRef["1/min*sm2"];
					break;
				case MeashuredValueType.Neutron:
					result = "мкЗв/ч";
					if (Translation.TableRef.ContainsKey("mkZv/h")) result = Translation.TableRef["mkZv/h"];
					break;
			}
			return result;
		}

		/// <summary>
		/// Plotting waits until the form is first shown, not construction.
		/// </summary>
		private void ArchiveChartViewerForm_Shown(object sender, EventArgs e)
		{
			DisplayArchiveOnChartBySeries(zoomableChart, Archive);
		}
	}
}
