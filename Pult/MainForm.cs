/*
 * Main window of a desktop client for a measuring device (the Zyablik object): it shows the
 * device's live readings, spectrum, battery state, settings and stored archive. The constructor
 * builds the translation, charts, log file, device, property set, polling-task table, message
 * receiver and map, then calls SetEnableUI(false). When the form is first shown it loads the
 * language and tries a saved configuration, and falls back to a device search on a background
 * thread. Polling goes through SingleRequestTask. It walks the task list for the current Mode,
 * asks the device for each due item and hands display work to the UI thread through the
 * DisplayDeviceData delegate table. Tab changes reset the spectrum and set Mode from the detected
 * block type. Writing settings sends only the groups that changed and then rereads the parameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using ZoomableChart;
using System.Windows.Forms.DataVisualization.Charting;
using Pult.Properties;

using PropertiesZyablicLib;
using ZyablikLib;
using DiBusLib;
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using GMap.NET.MapProviders;


namespace Pult
{
    public partial class MainForm : Form
    {
        private Form currentInBuiltForm;
        private ZoomableChart.ZoomableChart zChartFon;
        /// <summary>
        /// Pause in milliseconds before each item of a polling pass in SingleRequestTask. A
        /// three-item list therefore spends at least 600 ms sleeping per pass.
        /// </summary>
        private readonly int threadRequestTimeout = 200;
        private readonly int searchDeviveTimeout = 100;
        private readonly int threadReadArchiveTimeout = 100;
        private readonly int serialPortBaudRate = 115200;
        private ZoomableChart.ZoomableChart zChartNeutron;

        /// <summary>
        /// Selects which list in RequestTask is polled. SetRequestMode sets it from the device's
        /// block type.
        /// </summary>
        GetDataMode Mode;
        LogForm logForm;
        GreatMapOperator gmappOperator;

        bool terminateThreads;
        /// <summary>
        /// While true, SetRequestMode returns at once, so tab changes cannot alter Mode or reset
        /// the spectrum.
        /// </summary>
        bool flagReadArchive=false;
        Translation translation;
        private Thread threadRequest;
        Zyablik device;

        MBS2 mBS2;//радиомодем

        /// <summary>
        /// Filled once by InitnalRequestTasks. Each mode maps to an ordered list of addresses, each
        /// with its own polling period.
        /// </summary>
        Dictionary<GetDataMode, List<RequestTaskItem>> RequestTask; // Задачи опроса устройства при различных видах работы
        /// <summary>
        /// Looked up by request address in SingleRequestTask. An address with no entry throws
        /// KeyNotFoundException inside Invoke, and the catch in SingleRequestTask logs it.
        /// </summary>
        Dictionary<ZyablikRequestAddress, Action> DisplayDeviceData;//Делегаты отображения данных

        BindingSource bindingArchive;

        private PropertiesSet propertiesSet;
        private Thread logFormThread;

        private ArchiveViewMode archiveViewMode;
        private uint DozaTime_old;

        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem tsmConnection;
        private ToolStripMenuItem stmItemAuto;
        private ToolStripMenuItem tsmView;
        private ToolStripMenuItem tsmItemLanguage;
        private ToolStripMenuItem tsmItemRussianLanguage;
        private ToolStripMenuItem tsmItemEnglishLanguage;
        private ToolStripMenuItem tsmHelp;
        private ToolStripMenuItem tsmItemAbout;
        private SerialPort serialPort;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel tsslComState;
        private ToolStripStatusLabel tsslAccumulatorPultState;
        private ToolStripStatusLabel tsslAccumulatorBDState;
        private ToolStripStatusLabel tsslInterfaceInfo;
        private ToolStripMenuItem tsmItemStartMonitoring;
        private ToolStripMenuItem tsmItemStopMonitoring;
        private ToolStripMenuItem tsmItemTestRequest;
        private ToolStripMenuItem serializeToolStripMenuItem;
        private ToolStripMenuItem toJSONToolStripMenuItem;
        private ToolStripMenuItem deserilizeXMLToolStripMenuItem;
        private ToolStripMenuItem tsmiSettings;
        private ToolTip toolTip1;
        private TabPage tabPageSettings;
        private DataGridView dataGridViewParams;
        private DataGridViewTextBoxColumn ColumnParamName;
        private DataGridViewTextBoxColumn ColumnParamValue;
        private Button btnReadParams;
        private Button btnWriteParams;
        private TabPage tabPageArchive;
        private GMapControl gMapControl1;
        private RadioButton rbtnMapView;
        private RadioButton rbtnChartView;
        private Button btnClearArchive;
        private Button btnReadArchive;
        private TabPage tabPageAccumulator;
        private GroupBox gbxBDKG_R20D;
        private Label lblResources_2;
        private Label lblCurent_2;
        private Label lblTimeRemain_2;
        private Label lblTemperature_2;
        private Label lblCharg_2;
        private Label lblResource2Label;
        private Label lblCUrrent2Label;
        private Label lblTimeRemain2Label;
        private Label lblTemperatura2Label;
        private Label lblCharg2Label;
        private GroupBox gbxUPI_01;
        private Label lblResources_1;
        private Label lblCurent_1;
        private Label lblTimeRemain_1;
        private Label lblTemperature_1;
        private Label lblCharg_1;
        private Label lblResource1Label;
        private Label lblCUrrent1Label;
        private Label lblTimeRemain1Label;
        private Label lblTemperatura1Label;
        private Label lblCharg1Label;
        private TabPage tabPageSpectr;
        private Button btnResetSpectr;
        private Label lblSum;
        private CheckBox chbxIntegral;
        private Chart chartSpectr;
        private DataGridView dgvSpectr;
        private TabPage tabPageMeshure;
        private Panel panel1;
        private Panel panel2;
        private CheckBox chbxValueToChart;
        private Button btnClearChart;
        private Button btnResetDose;
        private Label lblCalcError;
        private PictureBox pictureBox1;
        private Label lblCollectTimeValue;
        private Label lblEDValue;
        private Label lblMEDValue;
        private Label lblCollectTimeLabel;
        private Label lblEDLabel;
        private Label lblMEDLabel;
        private TabControl tabControl1;
        private Panel panel4;
        private ToolStripMenuItem tsmiLog;
        private ImageList imageListBlockDetections;
        private PictureBox pbxBD;
        private TabPage tabPageBetaMeashure;
        private ImageList imageListBattery;
        private PictureBox pbxBatteryPult;
        private Panel panel5;
        private Label lblBetaValue;
        private Label lblTitleBeta;
        private Panel panel6;
        private Label lblBDType;
        private PictureBox pictureBox2;
        private Label lblGammaError;
        private PictureBox pictureBox3;
        private Label lblGammaValue;
        private Label lblTitleGamma;
        private Label lblBetaError;
        private Label lblIntensimetrValue;
        private Label lblFluxDensityBeta;
        private Label lvlMidRateBeta;
        private Label lblBetaMidRate;
        private Label lblMaedGamma;
        private Label lblSecRateGamma;
        private Label lblGammaInstantRate;
        private Label lblMidRateGamma;
        private Label lblGammaMidRate;
        private Label lblSecRateBeta;
        private Label lblBetaInstantRate;
        private TabPage tabPageAlphaMeashure;
        private Panel panel3;
        private Label lblLabelAlphaVsec;
        private Label lblValueAlphaVsec;
        private Label lblLabelAlphaVmid;
        private Label lblValueAlphaVmid;
        private Label lblLabelAlphaQ;
        private Label lblValueAlphaError;
        private PictureBox pictureBox5;
        private Label lblValueAlphaQ;
        private Label lblTitleAlpha;
        private PictureBox pbxBetaIntensimeter;
        private PictureBox pbxAlphaIntensimeter;
        private Panel panel7;
        private Panel panel8;
        private PictureBox pbxBatteryBD;
        private Label lblBetaFluence;
        private Label lblBetaFluenceValue;
        private Label lblBetaSurfActivity;
        private Label lblBetaSurfActivityValue;
        private Label lblActivityAlpha;
        private Label lblActivityAlphaValue;
        private Label lblFluenceAlpha;
        private Label lblFluenceAlphaValue;
        private Button btnExport;
        private ContextMenuStrip contextMenuStripExport;
        private ToolStripMenuItem toolStripMenuItemToCsv;
        private ToolStripMenuItem toolStripMenuItemToDaf;
        private ToolStripProgressBar toolStripProgressBar1;
        private RadioButton rbtnTableView;
        private Button btnImportArchive;
        private Panel panelArchive;
        private Button btnStopReadArchive;
        private Label lblArchiveView;
        private ToolStripMenuItem connectToDBToolStripMenuItem;
        private TabPage tabPageNeutronMeashure;
        private Panel panel9;
        private Panel panel10;
        private CheckBox chbxNeutronOnChart;
        private Button btnClearNeutronChart;
        private Label lblNeutronError;
        private PictureBox pictureBox4;
        private Label lblNeutronValue;
        private Label lblMEDNeutronLabel;


        /// <summary>
        /// Sets up the form in a fixed order. The translation exists before PropertiesSet, which
        /// receives it, and the device exists before the block-type-dependent UI setup and the
        /// request tables. SetEnableUI(false) comes last.
        /// </summary>
        public MainForm()
        {

            translation = new Translation();
            InitializeComponent();
            InitialZoomableChart();
            InitialZoomableChartNeutron();
            Log.Add(TypeOfAction.ProgrammAction, "Initial ZoomableChart");
            // Uses the fixed folder when it exists and otherwise the per-user LocalApplicationData
            // folder. For example, without that folder the log goes to zyablicLog.txt under the
            // user's local application data.
            string path = @"C:\Alnoren\zyablicLog.txt";
            if (!Directory.Exists(@"C:\Alnoren"))
            {
                path = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\zyablicLog.txt";
            }
            // Deletes the previous run's log, so each start begins with an empty file.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            Log.pathToLogFile = path;
            // Routes log text from the device library into the program's own log under
            // TypeOfAction.Other.
            Zyablik.LogAction = new Action<string>(s => {
            Log.Add(TypeOfAction.Other, s);} 
            );

            device = new Zyablik();
            Log.Add(TypeOfAction.ProgrammAction, "Create Zyablik");
            propertiesSet = new PropertiesSet(translation);
            Log.Add(TypeOfAction.ProgrammAction, "Init PropertiesSet");
            bindingArchive = new BindingSource();

            DisplayUIDependOnBD();
            Log.Add(TypeOfAction.ProgrammAction, "Displau UI depend on DBType");

            InitnalRequestTasks();
            Log.Add(TypeOfAction.ProgrammAction, "InitnalRequestTasks");

            InitnalMessageReceiver();
            Log.Add(TypeOfAction.ProgrammAction, "InitnalMessageReceiver");
            
            InitialMapControl();

            Log.Add(TypeOfAction.ProgrammAction, "InitialMapControl");

            SetEnableUI(false); 
            Log.Add(TypeOfAction.ProgrammAction, "SetEnableUI");

        }

       


        /// <summary>
        /// GreatMapOperator keeps the map control and performs its initial configuration.
        /// </summary>
        private void InitialMapControl()
        {
            gmappOperator = new GreatMapOperator(gMapControl1);
            gmappOperator.InitialGMapControl();
        }

        /// <summary>
        /// Binds the spectrum grid to the device's spectrum list and then relabels the generated
        /// columns from the current translation. Each header falls back to "№" or an empty string
        /// when its key is missing. The column-count checks avoid an index error when binding
        /// produced fewer columns. It is called again after a language change to relabel the
        /// columns.
        /// </summary>
        private void InitialDGVSpectrum()
        {
            dgvSpectr.DataSource = device.SpectrDataList;
            string header = "№";
            if (translation.Table.ContainsKey("columnIDHeader")) header = translation.Table["columnIDHeader"];
            if (dgvSpectr.Columns.Count > 0) { dgvSpectr.Columns[0].HeaderText = header; dgvSpectr.Columns[0].Width = 50; }

            string plus = "";
            if (translation.Table.ContainsKey("columnPowerHeader")) plus = translation.Table["columnPowerHeader"];
            if (dgvSpectr.Columns.Count > 1) dgvSpectr.Columns[1].HeaderText = plus;

            string minus = "";
            if (translation.Table.ContainsKey("columnImpulcesHeader")) minus = translation.Table["columnImpulcesHeader"];
            if (dgvSpectr.Columns.Count > 2) dgvSpectr.Columns[2].HeaderText = minus;
        }
        
        /// <summary>
        /// The second argument of each item is its polling period. SingleRequestTask requests an
        /// item only when the pass counter divides evenly by it. Period 1 is requested on every
        /// pass and period 100 on every hundredth. The Battery list uses 10 for its secondary
        /// items, and NoMeshure has an empty list, so nothing is requested in that mode.
        /// </summary>
        private void InitnalRequestTasks()
        {
            RequestTask = new Dictionary<GetDataMode, List<RequestTaskItem>>
            {
                {GetDataMode.GamaMeshure,
                    new List<RequestTaskItem>{
                        new RequestTaskItem(ZyablikRequestAddress.GammaMeshure,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator,100),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr, 100)
                    }
                },
                {GetDataMode.SpectrumMode,
                    new List<RequestTaskItem> {
                        new RequestTaskItem(ZyablikRequestAddress.GammaMeshure,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator,100),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr, 100)
                    }
                },
                { GetDataMode.Battery,
                    new List<RequestTaskItem> {
                        new RequestTaskItem(ZyablikRequestAddress.BDKGAccumulator,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator, 10),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr,10)
                    }
                },
                {GetDataMode.BetaMeshure,
                    new List<RequestTaskItem>{
                        new RequestTaskItem(ZyablikRequestAddress.BetaGammaMeashure,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator,100),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr, 100)
                    }
                },
                {GetDataMode.AlphaMeshure,
                    new List<RequestTaskItem>{
                        new RequestTaskItem(ZyablikRequestAddress.AlphaMeashure,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator,100),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr, 100)
                    }
                },
                {GetDataMode.NeutronMeshure,
                    new List<RequestTaskItem>{
                        new RequestTaskItem(ZyablikRequestAddress.NeutronMeashure,1),
                        new RequestTaskItem(ZyablikRequestAddress.UPIAccumulator,100),
                        new RequestTaskItem(ZyablikRequestAddress.Spectr, 100)
                    }
                },
                {GetDataMode.NoMeshure,
                    new List<RequestTaskItem>{}
                }
            };

        }
        

        private void tsmItemStartMonitoring_Click(object sender, EventArgs e)
        {
            Run();
        }


        private void tsmItemStopMonitoring_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void tsmItemTestRequest_Click(object sender, EventArgs e)
        {
           
        }


        /// <summary>
        /// Runs one polling pass for the given mode. The caller supplies the counter. For example,
        /// counter 200 gives 200 % 1 = 0 and 200 % 100 = 0, so all three items are requested.
        /// Counter 150 requests only the period-1 item. Counter 0 always requests every item.
        /// </summary>
        private void SingleRequestTask(GetDataMode mode,int counter)
        {
            try
            {
                if (RequestTask.ContainsKey(mode))
                {
                    foreach (var taskItem in RequestTask[mode])
                    {
                        // The sleep happens before every item, including items skipped this pass,
                        // so the pass length does not depend on how many items are due.
                        Thread.Sleep(threadRequestTimeout);
                        if (counter == 0 || counter % taskItem.priority == 0)
                        {
                            // Displays data only when InitialData reports success. Invoke runs the
                            // display on the UI thread and waits for it to finish, so the next
                            // request starts only after the previous data is shown.
                            if (device.InitialData(taskItem.requestAddress) && this != null)
                                this.Invoke(new MethodInvoker(() =>
                                    { Log.Add(TypeOfAction.ProgrammAction, "Request Data " + taskItem.requestAddress.ToString());
                                        DisplayDeviceData[taskItem.requestAddress]();
                                    })
                                );
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // One failing item ends the rest of this pass. Only the message is logged, and the
                // caller's next pass starts normally.
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }


        /// <summary>
        /// Stops polling and saves the map coordinates. It then waits at most 300 ms for the
        /// request thread, and the form closes whether or not that thread has ended.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Stop();
            SaveCoordinates();
            if (threadRequest != null) threadRequest.Join(300);
             
        }

        private void btnClearChart_Click(object sender, EventArgs e)
        {
            // Clears only the first series of the background chart.
            zChartFon.Series[0].Points.Clear();
            Log.Add(TypeOfAction.UserAction, "Clear chart");
        }


        /// <summary>
        /// The reset command is sent only when the device is initialized; otherwise the click does
        /// nothing.
        /// </summary>
        private void btnResetDose_Click(object sender, EventArgs e)
        {
            if (device.IsInitialized)
            {
                device.SetData(PackageType.Request, DataType.RequestResponse, Constants.CmdReset);
                Log.Add(TypeOfAction.UserAction, "Reset Dose");
            }
        }

        private void btnResetCpectr_Click(object sender, EventArgs e)
        {
            ResetCpectrumChart();
        }

        /// <summary>
        /// Zeroes the Y value of each point in both spectrum series and keeps the X positions.
        /// Series 1 must have at least as many points as series 0. The device's accumulated
        /// spectrum count is reset too. Invalidate forces a repaint, because the Y values are
        /// changed in place.
        /// </summary>
        private void ResetCpectrumChart()
        {
            for (int i = 0; i < chartSpectr.Series[0].Points.Count; i++)
            {
                chartSpectr.Series[0].Points[i].YValues[0] = 0;
                chartSpectr.Series[1].Points[i].YValues[0] = 0;
            }
            if (device != null) device.SpectrumMeshureCounts = 0;
            chartSpectr.Invalidate();
            Log.Add(TypeOfAction.UserAction, "Reset Spectrum");
        }


        /// <summary>
        /// Clears the local archive and redraws it empty before asking the device for its item
        /// count. A count of zero or less only shows the archive-empty status text. Otherwise the
        /// count is passed to ReadArchive_Debug.
        /// </summary>
        private void btnReadArchive_Click(object sender, EventArgs e)
        {
            try
            {
                device.Archive.Clear();
                ViewArchive();
                int count = device.GetArchiveItemsCount();
                if (count > 0)
                {
                    ReadArchive_Debug(count);
                }
                else { tsslComState.Text = "Архив пуст";}
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message + ex.TargetSite);
            }
        }

        /// <summary>
        /// Asks for confirmation first. The local copy is cleared only when the device accepts the
        /// erase command, so a failed command leaves the displayed archive unchanged.
        /// </summary>
        private void btnClearArchive_Click(object sender, EventArgs e)
        {
            string mess = "Вы действительно хотите стереть архив измерений с устройства?";
            string caption = translation.Table["attentionHeader"];
            if (MessageBox.Show(mess, caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                if (device.IsInitialized)
                {
                    Log.Add(TypeOfAction.UserAction, "Clear Archive");
                    if (device.SetData(PackageType.Request, DataType.RequestResponse, Constants.CmdResetArchive))
                    {
                        device.Archive.Clear();
                        ViewArchive();
                    }
                }
            }
        }


        private void btnRead_Click(object sender, EventArgs e)
        {
            ReadParamsFromDevice();
        }

        /// <summary>
        /// Writes each settings group only if it changed. The modem channel (radioChannelNum) is
        /// handled even when the device is not initialized. After any write it pauses 200 ms and
        /// rereads the parameters, so the grid shows what the device actually holds.
        /// </summary>
        private void btnWrite_Click(object sender, EventArgs e)
        {
            bool isAnyValueChanged = false;
            if (device.IsInitialized)
            {
                if (propertiesSet.IsCommonParamsChanged())
                {
                    WriteSettingsFromDataGridView();
                    isAnyValueChanged = true;
                }
                if (propertiesSet.IsRadioChannelsChanged())
                {
                    WriteRadioChannels();
                    isAnyValueChanged = true;
                }
                if (propertiesSet.PropertiesDict["ucDibusAdrrAM1"].IsChanged)
                {
                    Log.Add(TypeOfAction.UserAction, "Set REG_AM1_ADR = " + propertiesSet.PropertiesDict["ucDibusAdrrAM1"].ReturnValue());
                    // The address is held as a byte array. It is converted to the string form that
                    // WriteDiBusAddress takes.
                    string DiBusAddress = Converter.ByteArrayToString(((byte[])propertiesSet.PropertiesDict["ucDibusAdrrAM1"].ReturnValue()));
                    WriteDiBusAddress((byte)Registers.REG_AM1_ADR, DiBusAddress);
                    isAnyValueChanged = true;
                }
                if (propertiesSet.PropertiesDict["ucDibusAdrrAM2"].IsChanged)
                {
                    Log.Add(TypeOfAction.UserAction, "Set REG_AM2_ADR = " +  propertiesSet.PropertiesDict["ucDibusAdrrAM2"].ReturnValue());
                    string DiBusAddress = Converter.ByteArrayToString(((byte[])propertiesSet.PropertiesDict["ucDibusAdrrAM2"].ReturnValue()));
                    WriteDiBusAddress((byte)Registers.REG_AM2_ADR, DiBusAddress);
                    isAnyValueChanged = true;
                }
                if (propertiesSet.PropertiesDict["ucDibusAdrr"].IsChanged)
                {
                    Log.Add(TypeOfAction.UserAction, "Set REG_PULT_ADR = " + propertiesSet.PropertiesDict["ucDibusAdrr"].ReturnValue());
                    byte[] newPultAddress = (byte[])propertiesSet.PropertiesDict["ucDibusAdrr"].ReturnValue();
                    string DiBusAddress = Converter.ByteArrayToString(newPultAddress);


                    // The device's own pult address is replaced only after the device accepts it,
                    // so later messages keep using the old address if the write fails.
                    if (WriteDiBusAddress((byte)Registers.REG_PULT_ADR, DiBusAddress))
                    {
                        device.PultDiBusAddress = newPultAddress;
                        isAnyValueChanged = true;
                    }
                        
                }
                
            }
            // The key may be absent, so it is checked first. IsChanged is cleared only when the
            // modem accepts the new channel, so a refused or skipped write keeps the change
            // pending.
            if (propertiesSet.PropertiesDict.ContainsKey("radioChannelNum") && propertiesSet.PropertiesDict["radioChannelNum"].IsChanged)
            {
                Log.Add(TypeOfAction.UserAction, "Set MBS2 address");
                string caption = translation.Table["attentionHeader"];
                if (MessageBox.Show(translation.Table["attentionText"], caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // The stored value is a boxed int. Values outside 0 to 255 make Convert.ToByte
                    // throw OverflowException.
                    byte num = Convert.ToByte((int)propertiesSet.PropertiesDict["radioChannelNum"].ReturnValue());
                    if (mBS2 != null)
                        if(mBS2.WriteRadioChannelNum(num))
                        {
                            propertiesSet.PropertiesDict["radioChannelNum"].IsChanged = false;
                            isAnyValueChanged = true;
                        }
                }
            }
            if (isAnyValueChanged)
            {
                Thread.Sleep(200);
                ReadParamsFromDevice();
            }
        }

        /// <summary>
        /// Copies the property values into device.Settings. It then builds the payload in the
        /// format for old or new devices and reports the outcome in the status bar. Screens are set
        /// only for the alpha and beta blocks. Alarms are sent in every case, even after a failed
        /// parameter write.
        /// </summary>
        private void WriteSettingsFromDataGridView()
        {
            propertiesSet.PropertiesToParams(device);
            var bytes = device.IsDeviceOld ? device.Settings.GetDataForSetParamsForOldDevice() : device.Settings.GetDataForSetParams();
            if (device.SetData(PackageType.Request, DataType.RequestParam, bytes))
                tsslComState.Text = translation.Table["writeDataConfirm"];
            else
                tsslComState.Text = translation.Table["writeDataError"];

            if (device.BDType == BDType.BDZA_R5D || device.BDType == BDType.BDZB_R5D)
            {
                device.SetAlphaBetaScreens();
            }

            device.SetAlphaBetaAlarms();
        }

        private void WriteRadioChannels()
        {
            // Computes the temporary modem channel from the PultRadioChannel value held before
            // AplyRadioParams copies the new values in. For example, 8 gives 3, and any value up
            // to 5 gives 0.
            byte num = 0;
            if (device.Settings.PultRadioChannel > 5)
            {
                num = (byte)(device.Settings.PultRadioChannel - 5);
            }
            Log.Add(TypeOfAction.ProgrammAction, "radioChannels changing"); // для отладки
            // The sequence runs in order: write the channels to the device, switch the MBS2 modem
            // to num, send AM1 a two-byte payload of 0xFE and num, then switch the modem back to
            // the pult channel. Success is shown only when all four steps succeed. Any step
            // returning false falls through to the error status.
            if (AplyRadioParams())
            {
                Log.Add(TypeOfAction.ProgrammAction, "apply chacged values");// для отладки
                try
                {
                    byte[] bytes = device.Settings.GetDataForSetRadioChannels();
                    if (device.SetData(PackageType.Request, DataType.RequestParam, bytes))
                    {
                        Log.Add(TypeOfAction.ProgrammAction, "Set PultRadioChannel = " + device.Settings.PultRadioChannel);// для отладки
                        if (mBS2.WriteRadioChannelNum(num))
                        {
                            Log.Add(TypeOfAction.ProgrammAction, "Set MBS2 = " + num);// для отладки
                            // The message is addressed to AM1 from the fixed source 0x01 0x01 0x01
                            // and sent raw through device.Set.
                            DiBusMessage message = new DiBusMessage();
                            message.ReceiverAddress = device.Settings.ucDibusAdrrAM1;
                            message.SourceAddress = new byte[] { 0x01, 0x01, 0x01 };
                            message.PackageType = PackageType.Request;
                            message.DataType = DataType.RequestResponse;
                            message.DataArray = new byte[] { 0xFE, num };
                            if (device.Set(message.GetMessageByteArray()))
                            {
                                Log.Add(TypeOfAction.ProgrammAction, "Set MBS3 = " + num);// для отладки
                                if (mBS2.WriteRadioChannelNum(device.Settings.PultRadioChannel))
                                {
                                    Log.Add(TypeOfAction.ProgrammAction, "Set MBS2 = " + device.Settings.PultRadioChannel);  // для отладки
                                    tsslComState.Text = translation.Table["writeDataConfirm"];
                                    return;
                                }
                            }
                        }
                    }
                    tsslComState.Text = translation.Table["writeDataError"];
                }
                catch (Exception ex)
                {
                    Log.Add(TypeOfAction.Exception, ex.Message);
                    tsslComState.Text = translation.Table["writeDataError"];
                }

            }
        }

        /// <summary>
        /// Copies each radio property that exists into device.Settings. It returns true when at
        /// least one was present. A conversion exception makes it return false, but assignments
        /// made before the exception remain in Settings.
        /// </summary>
        public bool AplyRadioParams()
        {
            bool is1Changed = false;
            try
            {
                if (propertiesSet.PropertiesDict.ContainsKey("radioChannelPult"))
                {
                    device.Settings.PultRadioChannel = Convert.ToByte(propertiesSet.PropertiesDict["radioChannelPult"].ReturnValue());
                    is1Changed = true;
                }
                if (propertiesSet.PropertiesDict.ContainsKey("radiochannel1"))
                {
                    device.Settings.RadioChanel1 = Convert.ToByte(propertiesSet.PropertiesDict["radiochannel1"].ReturnValue());
                    is1Changed = true;
                }
                if (propertiesSet.PropertiesDict.ContainsKey("radiochannel2"))
                {
                    device.Settings.RadioChanel2 = Convert.ToByte(propertiesSet.PropertiesDict["radiochannel2"].ReturnValue());
                    is1Changed = true;
                }
            }
            catch
            {
                is1Changed = false;
            }
            return is1Changed;
        }


        

       

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetRequestMode();
        }

        /// <summary>
        /// Entering the spectrum tab resets the spectrum. Mode is then chosen from the block type,
        /// and block types not listed leave Mode as it was. SpectrumMode and Battery are never
        /// chosen by this switch.
        /// </summary>
        private void SetRequestMode()
        {
            try
            {
                if (flagReadArchive) return;
                if (tabControl1.SelectedTab == tabPageSpectr)
                {
                    ResetCpectrumChart();
                }
                
                if (device != null)
                {
                    switch (device.BDType)
                    {
                        case BDType.Neutron:
                            {
                                Mode = GetDataMode.NeutronMeshure;
                                break;
                            }
                        case BDType.None:
                            {
                                Mode = GetDataMode.NoMeshure;
                                break;
                            }
                        case BDType.BDKG_R20D:
                            {
                                Mode = GetDataMode.GamaMeshure;
                                break;
                            }
                        case BDType.BDZB_R5D:
                            {
                                Mode = GetDataMode.BetaMeshure;
                                break;
                            }
                        case BDType.BDZA_R5D:
                            {
                                Mode = GetDataMode.AlphaMeshure;
                                break;
                            }
                    }
                }
                // Selects and then deselects the first row, leaving no row highlighted when the
                // settings tab opens.
                if (tabControl1.SelectedTab == tabPageSettings && dataGridViewParams.Rows.Count > 0)
                {
                    dataGridViewParams.Rows[0].Selected = true;
                    dataGridViewParams.Rows[0].Selected = false;
                }
            }
            catch (Exception ex)
            {
                Log.Add(TypeOfAction.Exception, ex.Message + " " + ex.TargetSite);
            }
        }

        /// <summary>
        /// Saves the translation table to a file given by a relative path, so it lands in the
        /// current working directory.
        /// </summary>
        private void serializeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            translation.SaveToXML("language.xml");
        }

        private void toJSONToolStripMenuItem_Click(object sender, EventArgs e)
        {
            translation.SaveAsJSON("Ru.json");
        }

        /// <summary>
        /// Меняет язык на указаный в tag 
        /// Если ru - русский 
        /// Если en - английский 
        /// </summary>
        private void tsmItenLanguage_Click(object sender, EventArgs e)
        {
            if (!(sender is ToolStripMenuItem))
                return;
            
            var menu = sender as ToolStripMenuItem;
            foreach (var item in menu.GetCurrentParent().Items) { if (item is ToolStripMenuItem) { (item as ToolStripMenuItem).Checked = false; } }
            menu.Checked = true;
            EnabledLanguages langId = (EnabledLanguages)Settings.Default.LanguageId;
            if (menu.Tag is EnabledLanguages)
                langId = (EnabledLanguages)menu.Tag;
            Settings.Default.LanguageId = (int)langId;
            Settings.Default.Save();
            LoadLanguage();
            if (device.IsInitialized)
            {
                DisplaySettingsDataGridView();
                InitialDGVSpectrum();
                DisplayBDKGAccumulatorData();
                DisplayUPIAccumulatorData();
                ViewArchive();
            }
        }
        
        /// <summary>
        /// Language and configuration are loaded here rather than in the constructor. When no saved
        /// configuration loads, a background device search starts.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {

            Log.Add(TypeOfAction.ProgrammAction, "Create Main Form");
            LoadLanguage();

            if (!LoadZyablicConfiguration())
            {
                ParallelAutoSearch();
            }

            InitChartColor();
            ViewArchive();
        }

        /// <summary>
        /// Applies the saved chart colour to the first background series and to the intensimeter
        /// gradient. Any exception is ignored, so a bad setting cannot stop startup.
        /// </summary>
        private void InitChartColor()
        {
            Log.Add(TypeOfAction.ProgrammAction, "Initial Chart color from settings");
            // Start Color change
            try
            {
                if (this.zChartFon.Series.Count > 0)
                {
                    this.zChartFon.Series[0].Color = Settings.Default.ChartColor;
                }
                Intensinetr.secondGradColor = Settings.Default.ChartColor;
            }
            catch { }
        }

        /// <summary>
        /// Disables the menu item so a second search cannot start while one runs. It stops polling
        /// and clears the shown data before searching.
        /// </summary>
        private void stmItemAuto_Click(object sender, EventArgs e)
        {
            Log.Add(TypeOfAction.UserAction, "Find devices");
            stmItemAuto.Enabled = false;
            Stop();
            ClearData();
            ParallelAutoSearch();
        }
        /// <summary>
        /// Запуск опроса устройства в параллельном потоке
        /// </summary>
        private void ParallelAutoSearch()
        {
            (new Thread(new ThreadStart(() =>
                {
                    Log.Add(TypeOfAction.ProgrammAction, "Async Seach devices");
                    AutoSearch();
                }))
            { IsBackground = true }
            ).Start();
        }
    }
}
