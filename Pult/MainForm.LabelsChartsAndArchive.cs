/*
 * Drives the main window's display: translated captions, the two zoomable measurement charts,
 * wheel zoom, archive reading, map markers for archive items, and reading device settings. The
 * archive reader runs on a background thread that walks item indices, checks each reply against
 * the index it asked for, and updates the progress bar through Invoke. When the reader finishes or
 * is stopped, it resets the device's archive pointer and clock and restores the archive buttons.
 * The shared flagReadArchive and terminateThreads fields end the loop. Mode is set to archive mode
 * while reading, and SetRequestMode is called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Xml.Serialization;
using GMap.NET;
using GMap.NET.MapProviders;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using ZoomableChart;
using ZyablikLib;
using DiBusLib;

namespace Pult
{
    public partial class MainForm : Form
    {  
        /// <summary>
        /// Scrolling down resets the zoom on both axes, and scrolling up zooms around the cursor to
        /// half the visible span. For example, an X view of 0–310 with the cursor at value 100
        /// becomes 100 − 77.5 to 100 + 77.5, that is 22.5–177.5. A Delta of 0 does nothing, and
        /// exceptions from the axis calls are swallowed.
        /// </summary>
        private void ChartFon_MouseWheel(object sender, MouseEventArgs e)
        {
            // The sender is cast to Chart and only its first chart area is used, so the handler
            // can be attached to any chart with at least one area.
            Chart ds = (Chart)sender;
            Axis xAxis = ds.ChartAreas[0].AxisX;
            Axis yAxis = ds.ChartAreas[0].AxisY;
            try
            {
                if (e.Delta < 0)
                {   
                    // Scrolled down.
                    xAxis.ScaleView.ZoomReset();
                    yAxis.ScaleView.ZoomReset();
                }
                else if (e.Delta > 0)
                {
                    // Scrolled up.
                    double xMin = xAxis.ScaleView.ViewMinimum;
                    double xMax = xAxis.ScaleView.ViewMaximum;
                    double yMin = yAxis.ScaleView.ViewMinimum;
                    double yMax = yAxis.ScaleView.ViewMaximum;

                    // A quarter of the span on each side of the cursor halves the visible range
                    // with each wheel notch.
                    double posXStart = xAxis.PixelPositionToValue(e.Location.X) - (xMax - xMin) / 4;
                    double posXFinish = xAxis.PixelPositionToValue(e.Location.X) + (xMax - xMin) / 4;
                    double posYStart = yAxis.PixelPositionToValue(e.Location.Y) - (yMax - yMin) / 4;
                    double posYFinish = yAxis.PixelPositionToValue(e.Location.Y) + (yMax - yMin) / 4;

                    xAxis.ScaleView.Zoom(posXStart, posXFinish);
                    yAxis.ScaleView.Zoom(posYStart, posYFinish);
                }
            }
            catch { }
        }

        /// <summary>
        /// Copies texts from translation.Table into captions, tab titles, menu items and tooltips.
        /// Each key is checked with ContainsKey first, so a missing key leaves the current text. It
        /// touches controls, so it must run on the UI thread.
        /// </summary>
        private void UpdateTranslatedLabels()
        {
            if (translation.Table.ContainsKey("MainForm"))
            {
                Text = translation.Table["MainForm"];
            }

            if (translation.Table.ContainsKey("tabPageMeshure"))
            {
                tabPageMeshure.Text = translation.Table["tabPageMeshure"];
            }

            if (translation.Table.ContainsKey("tabPageSettings"))
            {
                tabPageSettings.Text = translation.Table["tabPageSettings"];
            }

            if (translation.Table.ContainsKey("tabPageArchive"))
            {
                tabPageArchive.Text = translation.Table["tabPageArchive"];
            }

            if (translation.Table.ContainsKey("tabPageSpectr"))
            {
                tabPageSpectr.Text = translation.Table["tabPageSpectr"];
            }

            if (translation.Table.ContainsKey("tabPageAccumulator"))
            {
                this.tabPageAccumulator.Text = translation.Table["tabPageAccumulator"];
            }

            if (translation.Table.ContainsKey("tabPageBetaMeshure"))
            {
                // A single key supplies the titles of all three measurement tabs.
                this.tabPageBetaMeashure.Text = translation.Table["tabPageBetaMeshure"];
                this.tabPageAlphaMeashure.Text = translation.Table["tabPageBetaMeshure"];
                this.tabPageNeutronMeashure.Text = translation.Table["tabPageBetaMeshure"];
            }

            if (translation.Table.ContainsKey("lblMEDLabel"))
            {
                lblMEDLabel.Text = translation.Table["lblMEDLabel"];
            }

            if (translation.Table.ContainsKey("lblEDLabel"))
            {
                lblEDLabel.Text = translation.Table["lblEDLabel"];
            }

            if (translation.Table.ContainsKey("lblCollectTimeLabel"))
            {
                lblCollectTimeLabel.Text = translation.Table["lblCollectTimeLabel"];
            }

            if (translation.Table.ContainsKey("chbxValueToChart"))
            {
                this.chbxValueToChart.Text = translation.Table["chbxValueToChart"];
            }

            if (translation.Table.ContainsKey("btnResetDose"))
            {
                this.btnResetDose.Text = translation.Table["btnResetDose"];
            }

            if (translation.Table.ContainsKey("btnClearChart"))
            {
                this.btnClearChart.Text = translation.Table["btnClearChart"];
            }

            if (translation.Table.ContainsKey("VerticalLineAnnotation1"))
            {
                zChartFon.ChartAreas[0].AxisY.Title = translation.Table["VerticalLineAnnotation1"];
            }

            if (translation.Table.ContainsKey("btnRead"))
            {
                btnReadParams.Text = translation.Table["btnRead"];
            }

            if (translation.Table.ContainsKey("btnWrite"))
            {
                btnWriteParams.Text = translation.Table["btnWrite"];
            }
            
            if (translation.Table.ContainsKey("chartAnnotationSpectrumX"))
            {
                chartSpectr.ChartAreas[0].AxisX.Title = translation.Table["chartAnnotationSpectrumX"];
            }

            if (translation.Table.ContainsKey("chartAnnotationSpectrumY"))
            {
                chartSpectr.ChartAreas[0].AxisY.Title = translation.Table["chartAnnotationSpectrumY"];
            }

            if (translation.Table.ContainsKey("btnResetSpectr"))
            {
                this.btnResetSpectr.Text = translation.Table["btnResetSpectr"];
            }

            if (translation.Table.ContainsKey("chbxIntegral"))
            {
                this.chbxIntegral.Text = translation.Table["chbxIntegral"];
            }

            if (translation.Table.ContainsKey("lblSum"))
            {
                this.lblSum.Text = translation.Table["lblSum"];
            }

            if (translation.Table.ContainsKey("gbxUPI_01"))
            {
                this.gbxUPI_01.Text = translation.Table["gbxUPI_01"];
            }

            if (translation.Table.ContainsKey("gbxBDKG_R20D"))
            {
                this.gbxBDKG_R20D.Text = translation.Table["gbxBDKG_R20D"];
            }

            if (translation.Table.ContainsKey("lblCharg1Label"))
            {
                this.lblCharg1Label.Text = translation.Table["lblCharg1Label"];
            }

            if (translation.Table.ContainsKey("lblCharg2Label"))
            {
                this.lblCharg2Label.Text = translation.Table["lblCharg2Label"];
            }


            if (translation.Table.ContainsKey("lblTemperatura1Label"))
            {
                this.lblTemperatura1Label.Text = translation.Table["lblTemperatura1Label"];
            }

            if (translation.Table.ContainsKey("lblTemperatura2Label"))
            {
                this.lblTemperatura2Label.Text = translation.Table["lblTemperatura2Label"];
            }

            if (translation.Table.ContainsKey("lblTimeRemain1Label"))
            {
                this.lblTimeRemain1Label.Text = translation.Table["lblTimeRemain1Label"];
            }

            if (translation.Table.ContainsKey("lblTimeRemain2Label"))
            {
                this.lblTimeRemain2Label.Text = translation.Table["lblTimeRemain2Label"];
            }

            if (translation.Table.ContainsKey("lblCUrrent1Label"))
            {
                this.lblCUrrent1Label.Text = translation.Table["lblCUrrent1Label"];
            }

            if (translation.Table.ContainsKey("lblCUrrent2Label"))
            {
                this.lblCUrrent2Label.Text = translation.Table["lblCUrrent2Label"];
            }

            if (translation.Table.ContainsKey("lblResource1Label"))
            {
                this.lblResource1Label.Text = translation.Table["lblResource1Label"];
            }

            if (translation.Table.ContainsKey("lblResource2Label"))
            {
                this.lblResource2Label.Text = translation.Table["lblResource2Label"];
            }

            if (translation.Table.ContainsKey("tsmConnection"))
            {
                this.tsmConnection.Text = translation.Table["tsmConnection"];
            }

            if (translation.Table.ContainsKey("tsmView"))
            {
                this.tsmView.Text = translation.Table["tsmView"];
            }

            if (translation.Table.ContainsKey("tsmiSettings"))
            {
                this.tsmiSettings.Text = translation.Table["tsmiSettings"];
            }

            if (translation.Table.ContainsKey("tsmiLog"))
            {
                this.tsmiLog.Text = translation.Table["tsmiLog"];
            }

            if (translation.Table.ContainsKey("tsmHelp"))
            {
                this.tsmHelp.Text = translation.Table["tsmHelp"];
            }

            if (translation.Table.ContainsKey("tsmItemAbout"))
            {
                this.tsmItemAbout.Text = translation.Table["tsmItemAbout"];
            }

            if (translation.Table.ContainsKey("tsmItemLanguage"))
            {
                this.tsmItemLanguage.Text = translation.Table["tsmItemLanguage"];
            }

            if (translation.Table.ContainsKey("stmItemAuto"))
            {
                this.stmItemAuto.Text = translation.Table["stmItemAuto"];
            }

            if (translation.Table.ContainsKey("tsmItemStartMonitoring"))
            {
                this.tsmItemStartMonitoring.Text = translation.Table["tsmItemStartMonitoring"];
            }

            if (translation.Table.ContainsKey("tsmItemStopMonitoring"))
            {
                this.tsmItemStopMonitoring.Text = translation.Table["tsmItemStopMonitoring"];
            }

            if (translation.Table.ContainsKey("lblBDType"))
            {
                this.lblBDType.Text = translation.Table["lblBDType"];
                // Only the lblBDType key is checked. When device is set and its BDType is one of
                // the three known kinds, the generic text is replaced from the BDKG, BDZA or BDZB
                // key, and those keys are indexed directly.
                if (device != null  && device.BDType == BDType.BDKG_R20D)
                    this.lblBDType.Text = translation.Table["BDKG"];
                else if (device != null && device.BDType == BDType.BDZA_R5D)
                    this.lblBDType.Text = translation.Table["BDZA"];
                else if (device != null &&device.BDType == BDType.BDZB_R5D) 
                    this.lblBDType.Text = translation.Table["BDZB"];
            }

            if (translation.Table.ContainsKey("lblTitleBeta"))
            {
                this.lblTitleBeta.Text = translation.Table["lblTitleBeta"];
            }

            if (translation.Table.ContainsKey("lblTitleGamma"))
            {
                this.lblTitleGamma.Text = translation.Table["lblTitleGamma"];
            }

            if (translation.Table.ContainsKey("lblTitleAlpha"))
            {
                this.lblTitleAlpha.Text = translation.Table["lblTitleAlpha"];
            }

            if (translation.Table.ContainsKey("lblFluxDensityBeta"))
            {
                this.lblFluxDensityBeta.Text = translation.Table["lblFluxDensityBeta"];
            }

            if (translation.Table.ContainsKey("lvlMidRateBeta"))
            {
                this.lvlMidRateBeta.Text = translation.Table["lvlMidRateBeta"];
            }

            if (translation.Table.ContainsKey("lblSecRateBeta"))
            {
                this.lblSecRateBeta.Text = translation.Table["lblSecRateBeta"];
            }

            if (translation.Table.ContainsKey("lblBetaFluence"))
            {
                this.lblBetaFluence.Text = translation.Table["lblBetaFluence"];
            }

            if (translation.Table.ContainsKey("lblBetaSurfActivity"))
            {
                this.lblBetaSurfActivity.Text = translation.Table["lblBetaSurfActivity"];
            }

            if (translation.Table.ContainsKey("lblMaedGamma"))
            {
                this.lblMaedGamma.Text = translation.Table["lblMaedGamma"];
            }

            if (translation.Table.ContainsKey("lblMaedGamma"))
            {
                this.lblMaedGamma.Text = translation.Table["lblMaedGamma"];
            }

            if (translation.Table.ContainsKey("lblMidRateGamma"))
            {
                this.lblMidRateGamma.Text = translation.Table["lblMidRateGamma"];
            }

            if (translation.Table.ContainsKey("lblSecRateGamma"))
            {
                this.lblSecRateGamma.Text = translation.Table["lblSecRateGamma"];
            }

            if (translation.Table.ContainsKey("lblLabelAlphaQ"))
            {
                this.lblLabelAlphaQ.Text = translation.Table["lblLabelAlphaQ"];
            }

            if (translation.Table.ContainsKey("lblLabelAlphaVmid"))
            {
                this.lblLabelAlphaVmid.Text = translation.Table["lblLabelAlphaVmid"];
            }

            if (translation.Table.ContainsKey("lblLabelAlphaVsec"))
            {
                this.lblLabelAlphaVsec.Text = translation.Table["lblLabelAlphaVsec"];
            }

            if (translation.Table.ContainsKey("lblFluenceAlpha"))
            {
                this.lblFluenceAlpha.Text = translation.Table["lblFluenceAlpha"];
            }

            if (translation.Table.ContainsKey("lblActivityAlpha"))
            {
                this.lblActivityAlpha.Text = translation.Table["lblActivityAlpha"];
            }

            if (translation.Table.ContainsKey("btnReadArchive"))
            {
                // The archive buttons get translated tooltips instead of text.
                toolTip1.SetToolTip(this.btnReadArchive, translation.Table["btnReadArchive"]); 
            }

            if (translation.Table.ContainsKey("btnStopReadArchive"))
            {
                toolTip1.SetToolTip(this.btnStopReadArchive, translation.Table["btnStopReadArchive"]);
            }

            if (translation.Table.ContainsKey("btnClearArchive"))
            {
                toolTip1.SetToolTip(this.btnClearArchive, translation.Table["btnClearArchive"]);
            }

            if (translation.Table.ContainsKey("btnExport"))
            {
                toolTip1.SetToolTip(this.btnExport, translation.Table["btnExport"]);
            }

            if (translation.Table.ContainsKey("btnImportArchive"))
            {
                toolTip1.SetToolTip(this.btnImportArchive, translation.Table["btnImportArchive"]);
            }

            if (translation.Table.ContainsKey("toolStripMenuItemToCsv"))
            {
                toolStripMenuItemToCsv.Text = translation.Table["toolStripMenuItemToCsv"];
            }

            if (translation.Table.ContainsKey("toolStripMenuItemToDaf"))
            {
                toolStripMenuItemToDaf.Text = translation.Table["toolStripMenuItemToDaf"];
            }

            if (translation.Table.ContainsKey("rbtnTableView"))
            {
                toolTip1.SetToolTip(rbtnTableView, translation.Table["rbtnTableView"]);
            }

            if (translation.Table.ContainsKey("rbtnChartView"))
            {
                toolTip1.SetToolTip(rbtnChartView, translation.Table["rbtnChartView"]);
            }

            if (translation.Table.ContainsKey("rbtnMapView"))
            {
                toolTip1.SetToolTip(rbtnMapView, translation.Table["rbtnMapView"]);
            }

            if (translation.Table.ContainsKey("lblArchiveView"))
            {
                lblArchiveView.Text = translation.Table["lblArchiveView"];
            }
            
            if (translation.Table.ContainsKey("connectToDBToolStripMenuItem"))
            {
                connectToDBToolStripMenuItem.Text = translation.Table["connectToDBToolStripMenuItem"];
            }

            if (translation.Table.ContainsKey("lblMEDLabel"))
            {
                // The neutron tab's controls reuse the keys of the matching controls on the
                // background-measurement tab.
                lblMEDNeutronLabel.Text = translation.Table["lblMEDLabel"];
            }

            if (translation.Table.ContainsKey("chbxValueToChart"))
            {
                this.chbxNeutronOnChart.Text = translation.Table["chbxValueToChart"];
            }

            if (translation.Table.ContainsKey("btnClearChart"))
            {
                this.btnClearNeutronChart.Text = translation.Table["btnClearChart"];
            }

            if (translation.Table.ContainsKey("VerticalLineAnnotation1"))
            {
                zChartNeutron.ChartAreas[0].AxisY.Title = translation.Table["VerticalLineAnnotation1"];
            }
        }

        /// <summary>
        /// Builds the background dose-rate chart in code and places it on the measurement tab at
        /// (20,122), 950×400, anchored on all sides so it grows with the tab. zChartFon is null
        /// until this runs. The X axis is fixed to 0–310 with an interval of 20, giving labels 0,
        /// 20, …, 300. UpdateTranslatedLabels later replaces the Y title.
        /// </summary>
        private void InitialZoomableChart()
        {
            this.zChartFon = new ZoomableChart.ZoomableChart();
            this.zChartFon.Parent = this.tabPageMeshure;
            this.zChartFon.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.zChartFon.Location = new System.Drawing.Point(20, 122);
            this.zChartFon.Name = "zChartFon";
            this.zChartFon.Size = new System.Drawing.Size(950, 400);
            this.zChartFon.ChartAreas[0].AxisX.Interval = 20;
            this.zChartFon.ChartAreas[0].AxisX.LineDashStyle = ChartDashStyle.DashDotDot;
            this.zChartFon.ChartAreas[0].AxisX.Maximum = 310;
            this.zChartFon.ChartAreas[0].AxisX.Minimum = 0;
            this.zChartFon.ChartAreas[0].AxisY.Title = "МЭД, мкЗв/ч";
            this.zChartFon.ChartAreas[0].BackColor = Color.Silver;
            this.zChartFon.ChartAreas[0].BackGradientStyle = GradientStyle.TopBottom;
            this.zChartFon.ChartAreas[0].BorderColor = Color.DimGray;
            this.zChartFon.ChartAreas[0].ShadowOffset = 3;
            this.zChartFon.Series[0].YValueType = ChartValueType.Double;
            // Styles the last series with a 2-pixel line and a half-transparent black shadow; the
            // legend is hidden below.
            this.zChartFon.Series[this.zChartFon.Series.Count - 1].BorderWidth = 2;
            this.zChartFon.Series[this.zChartFon.Series.Count - 1].ShadowOffset = 2;
            this.zChartFon.Series[this.zChartFon.Series.Count - 1].ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.zChartFon.Legends[0].Enabled = false;
        }

        /// <summary>
        /// Builds the neutron chart with the same axis settings and places it at (20,80), 950×440,
        /// on the neutron tab. The index of the styled series is computed from zChartFon, so
        /// zChartFon must already exist when this runs.
        /// </summary>
        private void InitialZoomableChartNeutron()
        {
            this.zChartNeutron = new ZoomableChart.ZoomableChart();
            this.zChartNeutron.Parent = this.tabPageNeutronMeashure;
            this.zChartNeutron.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.zChartNeutron.Location = new System.Drawing.Point(20, 80);
            this.zChartNeutron.Name = "zChartNeutron";
            this.zChartNeutron.Size = new System.Drawing.Size(950, 440);
            this.zChartNeutron.ChartAreas[0].AxisX.Interval = 20;
            this.zChartNeutron.ChartAreas[0].AxisX.LineDashStyle = ChartDashStyle.DashDotDot;
            this.zChartNeutron.ChartAreas[0].AxisX.Maximum = 310;
            this.zChartNeutron.ChartAreas[0].AxisX.Minimum = 0;
            this.zChartNeutron.ChartAreas[0].AxisY.Title = "МЭД, мкЗв/ч";
            this.zChartNeutron.ChartAreas[0].BackColor = Color.Silver;
            this.zChartNeutron.ChartAreas[0].BackGradientStyle = GradientStyle.TopBottom;
            this.zChartNeutron.ChartAreas[0].BorderColor = Color.DimGray;
            this.zChartNeutron.ChartAreas[0].ShadowOffset = 3;
            this.zChartNeutron.Series[0].YValueType = ChartValueType.Double;
            this.zChartNeutron.Series[this.zChartFon.Series.Count - 1].BorderWidth = 2;
            this.zChartNeutron.Series[this.zChartFon.Series.Count - 1].ShadowOffset = 2;
            this.zChartNeutron.Series[this.zChartFon.Series.Count - 1].ShadowColor = Color.FromArgb(128, 0, 0, 0);
            this.zChartNeutron.Legends[0].Enabled = false;
        }

        /// <summary>
        /// Reads count archive items from the device on a background thread and appends a trace of
        /// each step to a text file. It clears the archive, puts the archive buttons in their
        /// reading state and sizes the progress bar to count. These UI steps run before the thread
        /// starts, so the method is called on the UI thread.
        /// </summary>
        private void ReadArchive_Debug(int count)
        {
            Log.Add(TypeOfAction.UserAction, "Read Archive");
            // The trace file name is kept in a static on Zyablik, and every File.AppendAllText
            // below writes to it, giving one trace file per read.
            ZyablikLib.Zyablik.archiveDebugFileName = string.Format("archiveDebug_NEW_{0}.txt", DateTime.Now.ToString("yyyyMMdd hh_mm_sы"));
            flagReadArchive = true;
            // Emptied first so that LastItem and the list count reflect only this read.
            device.Archive.Clear();
            Log.Add(TypeOfAction.ProgrammAction, string.Format("device.Archive.FlagArchiveMemoryFulled = {0}", device.Archive.FlagArchiveMemoryFulled));
            Log.Add(TypeOfAction.ProgrammAction, string.Format("archiveItemCount = {0}", count));

            toolStripProgressBar1.Maximum = count;
            toolStripProgressBar1.Value = 0;
            toolStripProgressBar1.Visible = true;

            btnReadArchive.Visible = false;
            btnStopReadArchive.Visible = true;

            btnClearArchive.Enabled = false;
            btnExport.Enabled = false;
            btnImportArchive.Enabled = false;
            rbtnTableView.Enabled = false;
            rbtnChartView.Enabled = false;
            rbtnMapView.Enabled = false;

            File.AppendAllText(ZyablikLib.Zyablik.archiveDebugFileName, string.Format("ArchiveItemCount  = {0}, MemoryFulled = {1}{2}", count, device.Archive.FlagArchiveMemoryFulled, Environment.NewLine));
            Thread readArchiveThread = new Thread(() =>
            {
                Log.Add(TypeOfAction.ProgrammAction, "Thread Read Archive Begin!");
                Mode = GetDataMode.ArchiveMode;
                // i advances only when an item is confirmed, so a failed or mismatched read
                // requests the same index again, with no retry limit. The loop ends early when
                // terminateThreads is set, when the stop button clears flagReadArchive, or when
                // device.IsEnabled becomes false.
                for (int i = 0; i < count;)
                {
                    if (terminateThreads || !flagReadArchive || !device.IsEnabled)
                    {
                        break;
                    }
                    try
                    {
                        Log.Add(TypeOfAction.ProgrammAction, string.Format("Read Archive Item {0} .....", i));
                        bool result = true;
                        // Newer devices take a pointer to the wanted index. Old devices are simply
                        // read in sequence, so result stays true for them and an item's position
                        // comes from the order of reading.
                        if (!device.IsDeviceOld)
                        {
                            result = device.SetPointerToCurrentArchiveItem((uint)i);
                            File.AppendAllText(ZyablikLib.Zyablik.archiveDebugFileName, string.Format("SetPointerToCurrentArchiveItem {0} = {1}.{2}", i, result, Environment.NewLine));
                        }
                        if (result)
                        {
                            device.InitialData(ZyablikRequestAddress.Archive);
                            File.AppendAllText(ZyablikLib.Zyablik.archiveDebugFileName, string.Format(" Read of {0}; {1}",
                                                                                                           device.Archive.LastItem != null ? 
                                                                                                              device.Archive.LastItem.ToString() : "NULL", 
                                                                                                              Environment.NewLine));

                            if (device.IsDeviceOld)
                            {
                                // For old devices the latest item is given the loop index as its
                                // ID; for example, the third item read gets ID 2.
                                if (device.Archive.ArchiveList.Count > 0)
                                    device.Archive.ArchiveList[device.Archive.ArchiveList.Count - 1].ID = i;
                                i++;
                            }
                            else
                            {
                                // For newer devices the item's ID must equal the requested index.
                                // On a mismatch the item is removed from the list and the same
                                // index is requested on the next pass.
                                if (device.Archive.LastItem.ID != i)
                                {
                                    File.AppendAllText(ZyablikLib.Zyablik.archiveDebugFileName, string.Format(" {0} {1} != {2} {0}", Environment.NewLine, device.Archive.LastItem.ID, i));
                                    device.Archive.ArchiveList.Remove(device.Archive.LastItem);
                                }
                                else
                                {
                                    i++;
                                }
                            }
                            // Invoke blocks this thread until the progress bar shows i, the number
                            // of items confirmed so far.
                            this.Invoke((MethodInvoker)delegate
                            {
                                toolStripProgressBar1.Value = i;
                            });
                        }
                        // This short pause and threadReadArchiveTimeout below pace the requests.
                        // An exception during an attempt is logged, and the same index is tried
                        // again.
                        Thread.Sleep(50);
                        Log.Add(TypeOfAction.ProgrammAction, string.Format("Read Archive Item {0} - OK!!", i));
                    }
                    catch (Exception ex)
                    {
                        Log.Add(TypeOfAction.Exception, ex.Message + " " + ex.TargetSite);
                    }
                    Thread.Sleep(threadReadArchiveTimeout);
                }
                // Runs after the loop, whether it finished or was interrupted. It sends the
                // archive-pointer reset command, then sets the device clock to the PC's current
                // time.
                device.SetData(DiBusLib.PackageType.Request, DataType.SetValueWithSplitBytes, ZyablikLib.Constants.CmdResetArchivePionter);
                device.SetDateTime(DateTime.Now);
                // Restores the controls hidden or disabled at the start, redraws the archive, and
                // calls SetRequestMode after Mode was switched to archive mode.
                this.Invoke((MethodInvoker)delegate
                {
                    toolStripProgressBar1.Value = 0;
                    toolStripProgressBar1.Visible = false;
                    flagReadArchive = false;
                    btnReadArchive.Visible = true;
                    btnStopReadArchive.Visible = false;
                    btnClearArchive.Enabled = true;
                    btnExport.Enabled = true;
                    btnImportArchive.Enabled = true;
                    rbtnTableView.Enabled = true;
                    rbtnChartView.Enabled = true;
                    rbtnMapView.Enabled = true;
                    ViewArchive();
                    SetRequestMode();
                });
            }); readArchiveThread.IsBackground = true; readArchiveThread.Start();
        }

        /// <summary>
        /// Replaces all map markers with one marker per item that has valid GPS; other items are
        /// skipped. Markers are green for a normal value, yellow when the first alarm level is
        /// exceeded and red when the second is.
        /// </summary>
        private void DisplayArchiveOnMap(List<ArchiveItem> archivePage)
        {
            gmappOperator.ClearMarkers();
            foreach (var value in archivePage)
            {
                if (value.GPSValidation == GPSValidation.Valid)
                {
                    GMarkerGoogleType marker = GMarkerGoogleType.green_small;

                    if (value.ValueStatus == ValueStatusEnum.Alarm1Exceeding)
                    {
                        marker = GMarkerGoogleType.yellow_small;
                    }
                    else if (value.ValueStatus == ValueStatusEnum.Alarm2Exceeding)
                    {
                        marker = GMarkerGoogleType.red_small;
                    }

                    // The marker label is the description of the value type followed by the value
                    // to three decimals; for example, 0.12345 is shown as 0.123.
                    string markerHeader = string.Format("{0} {1}", Helper.GetDescription(value.ValueType), value.Value.ToString("F3"));
                    gmappOperator.AddMarker(new PointLatLng(value.Latitude, value.Longitude), markerHeader, marker);

                }
            }
        }

        /// <summary>
        /// Requests the settings block from the device. Only when that succeeds does it run the
        /// Settings display delegate from DisplayDeviceData on the UI thread through Invoke.
        /// Exceptions, including any raised inside that delegate, are logged.
        /// </summary>
        private void ReadParamsFromDevice()
        {
            try
            {
                Log.Add(TypeOfAction.UserAction, "Read Params");

                if (device.InitialData(ZyablikRequestAddress.Settings))
                {
                    this.Invoke((MethodInvoker)delegate
                    {
                        DisplayDeviceData[ZyablikRequestAddress.Settings]();
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }
    }
}
