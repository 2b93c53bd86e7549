/*
 * Finds the Zyablik device and the MBS2 radio module on serial ports, starts them up on a
 * background thread, and handles the main window's menu, export, import and paint events.
 * Discovery first pings the port and address saved in settings; otherwise AutoSearch tests each
 * allowed port in turn. The first port that answers goes to InitialDevices, which reopens the
 * shared serialPort field, builds the device object and refreshes the UI through Invoke. It then
 * looks up the MBS2 on the same port and writes the port and both addresses back to settings. If
 * no device answers, FindMBS2 still tries to locate an MBS2 on its own.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

using ZyablikLib;

using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;

using PropertiesZyablicLib;
using ZoomableChart;


namespace Pult
{
    public partial class MainForm : Form
    {
        #region PRIVATE FUNCTIONALS

        /// <summary>
        /// Scans serial ports for the device. Thread.Sleep blocks the calling thread between ports,
        /// and UI changes go through Invoke. SerialPortToSearchName filters the ports: "Auto" tests
        /// every port, and any other value tests only the port with exactly that name.
        /// </summary>
        private void AutoSearch()
        {
            // The shared port is closed before probing, so it stays closed if no device answers.
            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }

            Log.Add(TypeOfAction.ProgrammAction, $"Start Autosearch!");

            // GetPortNames gives no guaranteed order, so when several ports answer, whichever
            // comes first in this array is used.
            string[] ports = SerialPort.GetPortNames();
            foreach (string p in ports)
            {
                if ((Properties.Settings.Default.SerialPortToSearchName == "Auto") || (Properties.Settings.Default.SerialPortToSearchName == p))
                {
                    // This 3-byte buffer is passed by ref to TestSerialPort and, on success,
                    // handed to InitialDevices as the pult address.
                    byte[] foundedDiBusAddress = new byte[3];
                    bool flagComFounded = SerialPortOperator.TestSerialPort(ref foundedDiBusAddress, p);

                    Log.Add(TypeOfAction.ProgrammAction, $"Test serial port {p} - {flagComFounded}");

                    if (flagComFounded)
                    {
                        // InitialDevices starts its own thread and returns at once, so AutoSearch
                        // returns while initialization is still running.
                        InitialDevices(p, foundedDiBusAddress);

                        return;
                    }
                    else
                    {
                        // Pause between failed ports. With three allowed ports and none answering,
                        // the scan takes at least three of these timeouts plus the time of the
                        // tests.
                        Thread.Sleep(searchDeviveTimeout);
                    }
                }
            }

            // Reached when no allowed port answered, including when there are no ports or none
            // matches the filter.
            Log.Add(TypeOfAction.ProgrammAction, "Could not Find device Zyablik");
            try
            {
                // Invoke blocks until the UI thread has run the delegate. If it throws, the error
                // is logged and the search still goes on to FindMBS2.
                Invoke(new MethodInvoker(() =>
                {
                    Stop();

                    if (translation.Table.ContainsKey("deviceNotFound"))
                    {
                        tsslComState.Text = translation.Table["deviceNotFound"];
                    }

                    // Re-enables the Auto menu item. InitialDevices also does this on both of its
                    // outcomes.
                    stmItemAuto.Enabled = true;
                }));
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
            // Runs on this same thread after the device search fails. FindMBS2 picks its branch
            // from serialPort.IsOpen, and the port was closed at the start of this method.
            FindMBS2();
        }

        /// <summary>
        /// Stores both addresses as decimal bytes joined by dots; for example {1, 20, 255} becomes
        /// "1.20.255". LoadZyablicConfiguration reads this form back with DecimalStringToByteArray.
        /// A single Save() writes all three values.
        /// </summary>
        private void SavePultConfiguration(string serialPortName, byte[] pultDiBusAddress, byte[] mbs2DiBusAddress)
        {
            Properties.Settings.Default.SerialPortName = serialPortName;
            Properties.Settings.Default.PultAddress = string.Join(".", pultDiBusAddress);
            Properties.Settings.Default.MBS2Address = string.Join(".", mbs2DiBusAddress);
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Tries the port and address saved by SavePultConfiguration. It returns true and starts
        /// InitialDevices only when the device answers a ping there, so the caller can fall back to
        /// a full search.
        /// </summary>
        private bool LoadZyablicConfiguration() 
        {
            bool flagPresavedDeviceFound = false;
            
            string serialPortName = Properties.Settings.Default.SerialPortName;
            string pultAddressString = Properties.Settings.Default.PultAddress;

            byte[] diBusAddress = new byte[0];
            try
            {
                // Any hex letter in the saved text switches to hex parsing: the dots are removed
                // and the digits go to StringToByteArray. Digit-only text such as "1.20.255" is
                // parsed as decimal bytes.
                if (pultAddressString.Contains("a") || 
                    pultAddressString.Contains("A") || 
                    pultAddressString.Contains("b") || 
                    pultAddressString.Contains("B") ||
                    pultAddressString.Contains("c") || 
                    pultAddressString.Contains("C") ||
                    pultAddressString.Contains("d") || 
                    pultAddressString.Contains("D") ||
                    pultAddressString.Contains("e") || 
                    pultAddressString.Contains("E") | 
                    pultAddressString.Contains("f") || 
                    pultAddressString.Contains("F"))
                    diBusAddress = Converter.StringToByteArray(pultAddressString.Replace(".", string.Empty));
                else
                    diBusAddress = Converter.DecimalStringToByteArray(pultAddressString);
            }
            catch (Exception ex)
            {
                // A saved address that fails to parse leaves diBusAddress as the empty array, and
                // the ping below still runs with it.
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
            // Пингуем устройство из сохраненой конфигурации.
            if (SerialPortOperator.PingDevice(diBusAddress, serialPortName))
            {
                flagPresavedDeviceFound = true;
                Log.Add(TypeOfAction.ProgrammAction, $"Loading Presaved Zyablil Configuration: serial = {serialPortName}, DiBus = {pultAddressString}");
                
                // Initialization continues in the background, so a true result means the ping
                // succeeded, not that initialization has finished.
                InitialDevices(serialPortName, diBusAddress);
            }
            return flagPresavedDeviceFound;
        }

        /// <summary>
        /// Runs the whole bring-up on one background thread, in this order: status text, port
        /// setup, device construction and InitialDevice, UI refresh, MBS2 lookup, settings save,
        /// Run, and a final UI refresh. Each Invoke blocks this thread until the UI thread has run
        /// the delegate. IsBackground means the thread does not keep the process alive at exit.
        /// </summary>
        private void InitialDevices(string serialPortName, byte[] deviceDiBusAddress)
        {
            new Thread(() =>
            {
                string defaultMessage = "Инициализация устройства...";
                if (translation.Table.ContainsKey("initDevice"))
                {
                    defaultMessage = translation.Table["initDevice"];
                }
                Invoke(new MethodInvoker(delegate { tsslComState.Text = defaultMessage; }));
                // Reconfigures and reopens the shared serialPort with the chosen name. Errors are
                // only logged inside, so the device construction below goes ahead even if the port
                // did not open.
                ApplySerialPortSettings(serialPort, serialPortName, this.serialPortBaudRate);

                try
                {
                    // Assigned to the shared device field, which the paint handlers and menu
                    // actions read. If the constructor throws, the error is logged and device
                    // keeps its previous value.
                    device = new Zyablik(serialPort);
                    device.PultDiBusAddress = deviceDiBusAddress;

                    Log.Add(TypeOfAction.ProgrammAction, "Find device Zyablik");
                }
                catch (Exception ex)
                {
                    Log.Add(TypeOfAction.Exception, ex.ToString());
                }

                // This result decides both the UI branch below and whether the MBS2 steps run at
                // all.
                bool flagDeviceInitialized = device.InitialDevice();

                Invoke(new MethodInvoker(delegate 
                {
                    if (flagDeviceInitialized)
                    {
                        // The background chart is cleared before the Display calls fill the views
                        // for the newly initialized device. SetRequestMode runs after the data
                        // views are built.
                        zChartFon.Series[0].Points.Clear();
                            
                        DisplayUIDependOnBD();
                        DisplaySettingsDataGridView();
                        DisplayBDKGAccumulatorData();
                        DisplayUPIAccumulatorData();
                        DisplayMeshureData();
                        SetRequestMode();
                        tsslComState.Text = "";
                        tsslInterfaceInfo.Text = serialPortName;
                    }
                    else
                    {
                        Stop();
                        stmItemAuto.Enabled = true;
                    }
                }));
                // On failure the thread ends here. No MBS2 lookup or settings save happens, so the
                // previously saved configuration stays in place.
                if (!flagDeviceInitialized)
                    return;

                // -1 marks "no channel read". If building the MBS2 or querying it throws, -1 is
                // passed to AddParamsMBS2 unchanged.
                int radioChannelNumber = -1;
                try
                {
                    mBS2 = new MBS2(serialPort);
                    radioChannelNumber = mBS2.GetRadioChannelNumber();
                }
                catch (Exception ex)
                {
                    Log.Add(TypeOfAction.Exception, ex.Message);
                }

                Log.Add(TypeOfAction.ProgrammAction, "Find device MBS2");
                propertiesSet.AddParamsMBS2(radioChannelNumber);
                // Saved after the MBS2 step, so the MBS2 address written is whatever
                // mBS2.DiBusAddress holds at this point.
                SavePultConfiguration(serialPortName, deviceDiBusAddress, mBS2.DiBusAddress);

                // Run is called from this background thread, before the final UI refresh below.
                Run();
                this.Invoke(new MethodInvoker(() =>
                {
                    stmItemAuto.Enabled = true;
                    DisplayParamsOnDataGridView();
                    tsslComState.Text = "";
                }));
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Shows the property set in the params grid, including MBS2 entries once they are added,
        /// and enables writing. Callers on other threads wrap it in Invoke because it touches
        /// controls.
        /// </summary>
        private void DisplayParamsOnDataGridView()
        {
            propertiesSet.DisplayOnDataGridView(dataGridViewParams);
            btnWriteParams.Enabled = true;
        }

        /// <summary>
        /// Looks for the MBS2 either on the already open shared port or, when that port is closed,
        /// on each port allowed by SerialPortToSearchName. A radio channel number that was read is
        /// added to propertiesSet and shown; otherwise the not-found status is set and the Auto
        /// item re-enabled.
        /// </summary>
        private void FindMBS2()
        {
            int radioChannelNumber = -1;
            Log.Add(TypeOfAction.ProgrammAction, "Search MBS2...");
            if (serialPort.IsOpen)
            {
                byte[] diBusAddress;
                try
                {
                    // Reuses the open shared port. If Ping fails, the MBS2 keeps the address its
                    // constructor gave it, and the channel query is still attempted.
                    mBS2 = new MBS2(serialPort);
                    if (mBS2.Ping(out diBusAddress))
                        mBS2.DiBusAddress = diBusAddress;

                    radioChannelNumber = mBS2.GetRadioChannelNumber();
                }
                catch (Exception ex)
                {
                    Log.Add(TypeOfAction.Exception, ex.Message);
                }
            }
            else  // поиск острого глаза по всем портам
            {
                string[] portNames = SerialPort.GetPortNames();
                foreach (string p in portNames)
                {
                    if ((Properties.Settings.Default.SerialPortToSearchName == "Auto") || (Properties.Settings.Default.SerialPortToSearchName == p))
                    {
                        try
                        {
                            // A separate temporary port with short timeouts (50 ms write, 200 ms
                            // read) so a silent port fails quickly. The shared serialPort is not
                            // touched in this branch.
                            SerialPort sp = new SerialPort();
                            sp.PortName = p;
                            sp.BaudRate = serialPortBaudRate;
                            sp.WriteTimeout = 50;
                            sp.ReadTimeout = 200;
                            byte[] diBusAddress;

                            // Find receives the port before it is opened here and reports the
                            // address. The port is then opened only for the channel query and
                            // closed again, so mBS2 ends up holding a closed port.
                            if (MBS2.Find(out diBusAddress, sp))
                            {
                                mBS2 = new MBS2(sp);
                                mBS2.DiBusAddress = diBusAddress;
                                
                                sp.Open();
                                radioChannelNumber = mBS2.GetRadioChannelNumber();
                                sp.Close();

                                // Stops at the first port where an MBS2 answers; the remaining
                                // ports are not probed.
                                break;
                            }
                            else
                            {
                                // Same pause between ports as in AutoSearch when nothing answers.
                                Thread.Sleep(searchDeviveTimeout);
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.Add(TypeOfAction.Exception, ex.Message);
                        }
                    }
                }
            }

            // Success is judged only by a channel number other than -1. An MBS2 that was found but
            // whose channel query failed counts as not found.
            if (radioChannelNumber != -1)
            {
                propertiesSet.AddParamsMBS2(radioChannelNumber);
                Invoke(new MethodInvoker(() =>
                {
                    DisplayParamsOnDataGridView();
                }));
                Log.Add(TypeOfAction.ProgrammAction, "MBS2 Found!");
            }
            else
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (translation.Table.ContainsKey("deviceNotFound"))
                    {
                        tsslComState.Text = translation.Table["deviceNotFound"];
                    }
                    stmItemAuto.Enabled = true;
                }));
                Log.Add(TypeOfAction.ProgrammAction, "Cant find MBS2");
            }
        }

        /// <summary>
        /// Closes the port if it is open, sets the name, the rate and a fixed 8-N-1 frame with no
        /// handshake and 200/500 ms write/read timeouts, then reopens it. Close comes first because
        /// SerialPort rejects a PortName change while open. Any error, for example a busy or
        /// missing port, is logged with the failing method.
        /// </summary>
        private void ApplySerialPortSettings(SerialPort sp, string name, int rate)
        {
            try
            {
                if (sp.IsOpen)
                {
                    sp.Close();
                }

                sp.PortName = name;
                sp.BaudRate = rate;
                sp.DataBits = 8;
                sp.Parity = Parity.None;
                sp.StopBits = StopBits.One;
                sp.Handshake = Handshake.None;
                sp.WriteTimeout = 200;
                sp.ReadTimeout = 500;

                sp.Open();
                // Mono does not implement this setter, so it comes after Open.
                sp.ReceivedBytesThreshold = 14;
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message + "  " + ex.TargetSite);
            }
        }
        #endregion

        #region TOOLSTRIP CONTROL
        /// <summary>
        /// When the View menu opens, ticks the language item that matches the saved LanguageId: 0
        /// means Russian, and any other value means English. It only sets Checked to true and does
        /// not clear the other item.
        /// </summary>
        private void tsmView_Click(object sender, EventArgs e)
        {
            try
            {
                if (Properties.Settings.Default.LanguageId == 0)
                {
                    tsmItemRussianLanguage.Checked = true;
                }
                else
                {
                    tsmItemEnglishLanguage.Checked = true;
                }
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }

        /// <summary>
        /// Opens the settings dialog with captions from the translation table; any missing key
        /// leaves the dialog's own default text. The map provider and chart colors are reapplied
        /// only on OK, from the values the dialog left in settings.
        /// </summary>
        private void tsmiSettings_Click(object sender, EventArgs e)
        {
            FormSettings formSettings = new FormSettings(gmappOperator);

            if (translation.Table.ContainsKey("settingsCaption")) formSettings.CaptionText = translation.Table["settingsCaption"];
            if (translation.Table.ContainsKey("settingsCommon")) formSettings.CommonSettingsText = translation.Table["settingsCommon"];
            if (translation.Table.ContainsKey("settingsMaps")) formSettings.MapSettingsText = translation.Table["settingsMaps"];
            if (translation.Table.ContainsKey("settingsChartColor")) formSettings.ChartColorText = translation.Table["settingsChartColor"];
            if (translation.Table.ContainsKey("settingsMapType")) formSettings.MapTypeText = translation.Table["settingsMapType"];
            if (translation.Table.ContainsKey("toolTipDownloadMapCache")) formSettings.DownloadMapCacheText = translation.Table["toolTipDownloadMapCache"];
            if (translation.Table.ContainsKey("btnClearMapCache")) formSettings.ClearMapCacheText = translation.Table["btnClearMapCache"];
            if (translation.Table.ContainsKey("headerAddress")) formSettings.HeaderAddress = translation.Table["headerAddress"];
            if (translation.Table.ContainsKey("lblDeviceAddress")) formSettings.DeviceAddress = translation.Table["lblDeviceAddress"];
            
            formSettings.StartPosition = FormStartPosition.CenterParent;
            if (formSettings.ShowDialog() == DialogResult.OK)
            {
                gmappOperator.SetMapProvider(Properties.Settings.Default.MapProviderName);
                InitChartColor();
            }
        }

        /// <summary>
        /// Saves the current map centre to MapLastLatitude and MapLastLongitude and writes the
        /// settings.
        /// </summary>
        private void SaveCoordinates()
        {
            Properties.Settings.Default.MapLastLatitude = gMapControl1.Position.Lat;
            Properties.Settings.Default.MapLastLongitude = gMapControl1.Position.Lng;
            Properties.Settings.Default.Save();
            Log.Add(TypeOfAction.ProgrammAction, "New Map Location Saved!");
        }

        /// <summary>
        /// Queries the embedded version before showing About. If device is null or the query
        /// throws, the "-.-.-.-" placeholder stays. The translation keys below are indexed
        /// directly, so each one must be in the table.
        /// </summary>
        private void tsmItemAbout_Click(object sender, EventArgs e)
        {
            string upiSoftverString = "-.-.-.-";
            try
            {
                upiSoftverString = device.GetUPISoftVersion();
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }

            AboutForm aboutForm = new AboutForm()
            {
                HeaderText = translation.Table["about"],
                DescriptionText = translation.Table["aboutDescription"],
                EmbededVersion = $"{translation.Table["aboutEmbedeb"]} {upiSoftverString}",
                DesktopVersion = $"{translation.Table["aboutDesktop"]} {Application.ProductVersion}",
                StartPosition = FormStartPosition.CenterParent
            };
            aboutForm.ShowDialog();
        }
        #endregion

        private void logToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The thread only hands work back to the UI thread through Invoke, so the log form is
            // created and shown on the UI thread. A null or disposed form is recreated, and a form
            // that is already visible is left as it is.
            logFormThread = new Thread(() =>
            {
                Invoke(new MethodInvoker(() =>
                {
                    if (logForm == null || logForm.IsDisposed) logForm = new LogForm();
                    if (!logForm.Visible) logForm.Show();
                }));
            });
            logFormThread.IsBackground = true;
            logFormThread.Start();
        }

        /// <summary>
        /// Draws the beta gauge. The value is BetaF once the device is initialized and 0 before
        /// that; the two alarm levels come from the device's beta alarm settings.
        /// </summary>
        private void pbxBetaIntensimeter_Paint(object sender, PaintEventArgs e)
        {
            float inValue = 0;
            if (device != null && device.IsInitialized)
                inValue = device.BetaGammaData.BetaF;

            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.PageUnit = GraphicsUnit.Pixel;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Intensinetr.Draw(e.Graphics, inValue, device.Alarms.Alarm1Beta, device.Alarms.Alarm2Beta);
        }
        /// <summary>
        /// Draws the alpha gauge the same way, using AlphaQ and the alpha alarm levels.
        /// </summary>
        private void pbxAlphaIntensimeter_Paint(object sender, PaintEventArgs e)
        {
            float inValue = 0;
            if (device != null && device.IsInitialized)
                inValue = device.AlphaData.AlphaQ;

            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            e.Graphics.PageUnit = GraphicsUnit.Pixel;
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;

            Intensinetr.Draw(e.Graphics, inValue, device.Alarms.Alarm1Alpha, device.Alarms.Alarm2Alpha);
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            // Opens the export menu at the button's top-right corner, dropping down and to the
            // right.
            contextMenuStripExport.Show(btnExport, new Point(btnExport.Width, 0), ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// The suggested name carries a timestamp from the current local time. Each archive item is
        /// then passed to DataExporter.ToCSV as one row with ';' separators, all with the same file
        /// name.
        /// </summary>
        private void toolStripMenuItemToCsv_Click(object sender, EventArgs e)
        {
            string filename = $"Zyablik_archive_{DateTime.Now.ToString("yyyyMMddhhmmss")}.csv";
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "CSV Table|*.csv";
            sfd.FileName = filename;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                foreach (ArchiveItem item in device.Archive.ArchiveList)
                {
                    DataExporter.ToCSV(sfd.FileName, item.ToStringArray(), ";");
                }
            }
        }

        /// <summary>
        /// Writes a fixed header first: each column name with its description, a blank line, the
        /// ZYABLIK tag line and the column-name row. One line per archive item follows.
        /// </summary>
        private void toolStripMenuItemToDaf_Click(object sender, EventArgs e)
        {
            string filename = $"Zyablik_archive_{DateTime.Now.ToString("yyyyMMddhhmmss")}.daf";
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "DAF Table|*.daf";
            sfd.FileName = filename;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                DataExporter.LinesToDAF(sfd.FileName, new string[] {
                    "DATETIME     Дата и время измерения",
                    "TYPE    Тип измеряемой величины",
                    "VALUE    Значение измеряемой величины",
                    "LATITUDE   Широта",
                    "LONGITUDE   Долгота",
                    "VALUESTATUS   Статус измеряемой величины",
                    "GPSVALIDATION   Достоверность данных GPS",
                    "",
                    "ZYABLIK",
                    "DATETIME TYPE VALUE LATITUDE LONGITUDE VALUESTATUS GPSVALIDATION"
                });
                foreach(ArchiveItem item in device.Archive.ArchiveList)
                {
                    // The first element of ToStringArray is left out of DAF rows, unlike the CSV
                    // export, and the remaining fields are joined with two spaces.
                    DataExporter.WriteLineToDAF(sfd.FileName, $"{string.Join("  ", item.ToStringArray().Skip(1))}");
                }
            }
        }

        /// <summary>
        /// Passes the file extension, with its leading dot as FileInfo.Extension gives it, and all
        /// the file's lines to Archive.Import. The view is redrawn only when Import reports
        /// success; read errors are logged.
        /// </summary>
        private void btnImportArchive_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "All Archive Types|*.csv;*.daf|CSV Files|*.csv|DAF Files|*.daf";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    FileInfo fInfo = new FileInfo(ofd.FileName);
                    var lines = File.ReadAllLines(ofd.FileName);

                    if (device.Archive.Import(fInfo.Extension, lines))
                    {
                        ViewArchive();
                    }
                }
                catch (Exception ex)
                {
                    Log.Add(TypeOfAction.Exception, ex.Message);
                }
            }
        }

        private void rbtnChartView_CheckedChanged(object sender, EventArgs e)
        {
            // Sets the mode that ViewArchive reads, then redraws the archive.
            archiveViewMode = ArchiveViewMode.Chart;
            ViewArchive();
        }

        private void rbtnMapView_CheckedChanged(object sender, EventArgs e)
        {
            archiveViewMode = ArchiveViewMode.Map;
            ViewArchive();
        }

        private void rbtnTableView_CheckedChanged(object sender, EventArgs e)
        {
            archiveViewMode = ArchiveViewMode.GroupTable;
            ViewArchive();
        }

        /// <summary>
        /// Hosts a form as a child control filling the panel with a 10-pixel margin on each side.
        /// For example, a 400×300 panel gives a 380×280 form at (10,10), and anchoring to all sides
        /// keeps that margin on resize. The previously hosted form is closed first, so only one is
        /// embedded at a time. TopLevel must be false before the form can take a control as Parent.
        /// </summary>
        private void InBuindFormOnPanel(Form form, Panel panel)
        {
            if (currentInBuiltForm != null)
            {
                currentInBuiltForm.Close();
            }

            currentInBuiltForm = form;

            try
            {
                currentInBuiltForm.TopLevel = false;
                currentInBuiltForm.FormBorderStyle = FormBorderStyle.None;
                currentInBuiltForm.Parent = panel;
                currentInBuiltForm.Location = new Point(10, 10);
                currentInBuiltForm.Size = new Size(panel.Size.Width - 20, panel.Size.Height - 20);
                currentInBuiltForm.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

                currentInBuiltForm.BringToFront();
                currentInBuiltForm.Show();
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.ToString());
            }
        }

        /// <summary>
        /// Validates the edited value in column 1 with the Property stored in the row's Tag. A
        /// valid value marks the property as changed and restores the normal text color. An invalid
        /// one turns the row red and leaves IsChanged as it was.
        /// </summary>
        private void dataGridViewParams_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridViewRow dgvr = dataGridViewParams.Rows[e.RowIndex];
                Property param = dgvr.Tag as Property;
                if (param.ValidateValue(dataGridViewParams.Rows[e.RowIndex].Cells[1].Value))
                {
                    param.IsChanged = true;
                    dgvr.DefaultCellStyle.ForeColor = SystemColors.ControlText;
                }
                else
                {
                    dgvr.DefaultCellStyle.ForeColor = Color.Red;
                }
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }

        private void btnStopReadArchive_Click(object sender, EventArgs e)
        {
            // The archive reading thread checks this flag before each item, so reading stops after
            // the item in progress.
            flagReadArchive = false;
        }

        /// <summary>
        /// Stops polling, waits 500 ms, then starts the program from ScannerExePath in its own
        /// folder. The arguments are the port name, the baud rate and "Ru" or "En". The menu item
        /// stays disabled until Proc_Exited fires, which EnableRaisingEvents allows. Errors appear
        /// in a message box.
        /// </summary>
        private void connectToDBToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                Stop();
                Thread.Sleep(500);
                string exePath = Properties.Settings.Default.ScannerExePath;
                Process p = new Process();
                ProcessStartInfo psi = new ProcessStartInfo();
                psi.FileName = exePath;
                psi.UseShellExecute = true;
                psi.WorkingDirectory = new FileInfo(psi.FileName).DirectoryName;
                psi.Arguments = $"{serialPort.PortName} {serialPort.BaudRate} {((translation.Language == EnabledLanguages.Russian) ? "Ru" : "En")}";
                p.StartInfo = psi;
                p.EnableRaisingEvents = true;
                p.Exited += Proc_Exited;
                p.Start();
                connectToDBToolStripMenuItem.Enabled = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show($"{ex.Message},  {ex.TargetSite}");
            }
        }

        /// <summary>
        /// Exited is raised on a thread-pool thread, so the menu change goes through Invoke. Run
        /// then resumes polling once the external program has ended.
        /// </summary>
        private void Proc_Exited(object sender, EventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                connectToDBToolStripMenuItem.Enabled = true;
            }));
            Run();
        }

            private void button1_Click(object sender, EventArgs e)
            {
            }

            private void button2_Click(object sender, EventArgs e)
            {
            }

        /// <summary>
        /// Removes all points from the first series of the neutron chart, if that chart exists.
        /// </summary>
        private void btnClearNeutronChart_Click(object sender, EventArgs e)
        {
            if (zChartNeutron != null)
            {
                zChartNeutron.Series[0].Points.Clear();
                Log.Add(TypeOfAction.UserAction, "Clear neutron chart");
            }
        }

        /// <summary>
        /// Disposes the designer components when disposing is true, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
