/*
 * Creates, places and wires the main window's controls. The fields are declared in MainForm.cs;
 * images are blank placeholders.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Pult
{
    partial class MainForm
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            T Place<T>(Control parent, T control, string name, int x, int y, int width, int height, string text = "") where T : Control
            {
                control.Name = name;
                control.Text = text;
                control.Location = new Point(x, y);
                control.Size = new Size(width, height);
                parent.Controls.Add(control);
                return control;
            }
            ToolStripMenuItem MenuItem(string name, string text, EventHandler click = null)
            {
                var item = new ToolStripMenuItem(text) { Name = name };
                if (click != null)
                    item.Click += click;
                return item;
            }
            Label ValueLabel(Control parent, Label label, string name, int x, int y, int width = 220)
            {
                Place(parent, label, name, x, y, width, 24, "-");
                label.Font = new Font(label.Font.FontFamily, 12F, FontStyle.Bold);
                return label;
            }
            TabPage Page(string name, string text) => new TabPage(text) { Name = name, Size = new Size(992, 592), UseVisualStyleBackColor = true };
            Bitmap Blank(int size) => new Bitmap(size, size);

            // serial port, tool tips, image lists
            this.serialPort = new System.IO.Ports.SerialPort(this.components);
            this.toolTip1 = new ToolTip(this.components);
            this.imageListBlockDetections = new ImageList(this.components) { ImageSize = new Size(48, 48) };
            for (int i = 0; i < 10; i++)
                this.imageListBlockDetections.Images.Add(Blank(48));
            this.imageListBattery = new ImageList(this.components) { ImageSize = new Size(32, 32) };
            for (int i = 0; i < 6; i++)
                this.imageListBattery.Images.Add(Blank(32));

            // menu
            this.menuStrip1 = new MenuStrip { Name = "menuStrip1" };
            this.stmItemAuto = MenuItem("stmItemAuto", "Установить", this.stmItemAuto_Click);
            this.tsmItemStartMonitoring = MenuItem("tsmItemStartMonitoring", "Start", this.tsmItemStartMonitoring_Click);
            this.tsmItemStopMonitoring = MenuItem("tsmItemStopMonitoring", "Stop", this.tsmItemStopMonitoring_Click);
            this.tsmItemStopMonitoring.Visible = false;
            this.tsmItemTestRequest = MenuItem("tsmItemTestRequest", "Test request", this.tsmItemTestRequest_Click);
            this.tsmItemTestRequest.Visible = false;
            this.connectToDBToolStripMenuItem = MenuItem("connectToDBToolStripMenuItem", "Connect to DB", this.connectToDBToolStripMenuItem_Click);
            this.tsmConnection = MenuItem("tsmConnection", "Connection");
            this.tsmConnection.DropDownItems.AddRange(new ToolStripItem[] { this.stmItemAuto, this.tsmItemStartMonitoring, this.tsmItemStopMonitoring, this.tsmItemTestRequest, this.connectToDBToolStripMenuItem });

            this.tsmItemRussianLanguage = MenuItem("tsmItemRussianLanguage", "Русский", this.tsmItenLanguage_Click);
            this.tsmItemRussianLanguage.Tag = EnabledLanguages.Russian;
            this.tsmItemEnglishLanguage = MenuItem("tsmItemEnglishLanguage", "English", this.tsmItenLanguage_Click);
            this.tsmItemEnglishLanguage.Tag = EnabledLanguages.English;
            this.tsmItemLanguage = MenuItem("tsmItemLanguage", "Language");
            this.tsmItemLanguage.DropDownItems.AddRange(new ToolStripItem[] { this.tsmItemRussianLanguage, this.tsmItemEnglishLanguage });
            this.tsmiSettings = MenuItem("tsmiSettings", "Settings", this.tsmiSettings_Click);
            this.tsmiLog = MenuItem("tsmiLog", "Log", this.logToolStripMenuItem_Click);
            this.serializeToolStripMenuItem = MenuItem("serializeToolStripMenuItem", "Serialize to XML", this.serializeToolStripMenuItem_Click);
            this.toJSONToolStripMenuItem = MenuItem("toJSONToolStripMenuItem", "Serialize to JSON", this.toJSONToolStripMenuItem_Click);
            this.deserilizeXMLToolStripMenuItem = MenuItem("deserilizeXMLToolStripMenuItem", "Deserialize XML");
            this.deserilizeXMLToolStripMenuItem.Visible = false;
            this.tsmView = MenuItem("tsmView", "View", this.tsmView_Click);
            this.tsmView.DropDownItems.AddRange(new ToolStripItem[] { this.tsmItemLanguage, this.tsmiSettings, this.tsmiLog, this.serializeToolStripMenuItem, this.toJSONToolStripMenuItem, this.deserilizeXMLToolStripMenuItem });

            this.tsmItemAbout = MenuItem("tsmItemAbout", "About", this.tsmItemAbout_Click);
            this.tsmHelp = MenuItem("tsmHelp", "Help");
            this.tsmHelp.DropDownItems.Add(this.tsmItemAbout);
            this.menuStrip1.Items.AddRange(new ToolStripItem[] { this.tsmConnection, this.tsmView, this.tsmHelp });

            // status bar
            this.statusStrip1 = new StatusStrip { Name = "statusStrip1" };
            this.tsslComState = new ToolStripStatusLabel { Name = "tsslComState", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            this.tsslAccumulatorPultState = new ToolStripStatusLabel { Name = "tsslAccumulatorPultState" };
            this.tsslAccumulatorBDState = new ToolStripStatusLabel { Name = "tsslAccumulatorBDState" };
            this.tsslInterfaceInfo = new ToolStripStatusLabel { Name = "tsslInterfaceInfo" };
            this.toolStripProgressBar1 = new ToolStripProgressBar { Name = "toolStripProgressBar1", Visible = false };
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.tsslComState, this.toolStripProgressBar1, this.tsslAccumulatorPultState, this.tsslAccumulatorBDState, this.tsslInterfaceInfo });

            // export menu of the archive
            this.contextMenuStripExport = new ContextMenuStrip(this.components) { Name = "contextMenuStripExport" };
            this.toolStripMenuItemToCsv = MenuItem("toolStripMenuItemToCsv", "CSV", this.toolStripMenuItemToCsv_Click);
            this.toolStripMenuItemToDaf = MenuItem("toolStripMenuItemToDaf", "DAF", this.toolStripMenuItemToDaf_Click);
            this.contextMenuStripExport.Items.AddRange(new ToolStripItem[] { this.toolStripMenuItemToCsv, this.toolStripMenuItemToDaf });

            // detector and batteries above the tabs
            this.panel4 = new Panel { Name = "panel4", Dock = DockStyle.Top, Height = 56 };
            this.pbxBD = Place(this.panel4, new PictureBox(), "pbxBD", 6, 4, 48, 48);
            this.lblBDType = Place(this.panel4, new Label(), "lblBDType", 60, 18, 300, 20, "БД не определен");
            this.panel7 = Place(this.panel4, new Panel(), "panel7", 700, 4, 40, 48);
            this.pbxBatteryPult = Place(this.panel7, new PictureBox(), "pbxBatteryPult", 4, 8, 32, 32);
            this.panel8 = Place(this.panel4, new Panel(), "panel8", 750, 4, 40, 48);
            this.pbxBatteryBD = Place(this.panel8, new PictureBox(), "pbxBatteryBD", 4, 8, 32, 32);

            // tabs
            this.tabControl1 = new TabControl { Name = "tabControl1", Size = new Size(1000, 618), Dock = DockStyle.Fill };
            this.tabPageMeshure = Page("tabPageMeshure", "Результаты измерений");
            this.tabPageSpectr = Page("tabPageSpectr", "Спектр");
            this.tabPageBetaMeashure = Page("tabPageBetaMeashure", "Результаты измерений");
            this.tabPageAlphaMeashure = Page("tabPageAlphaMeashure", "Результаты измерений");
            this.tabPageNeutronMeashure = Page("tabPageNeutronMeashure", "Результаты измерений");
            this.tabPageAccumulator = Page("tabPageAccumulator", "Аккумуляторы");
            this.tabPageArchive = Page("tabPageArchive", "Архив");
            this.tabPageSettings = Page("tabPageSettings", "Настройки");
            this.tabControl1.TabPages.AddRange(new TabPage[] { this.tabPageMeshure, this.tabPageSpectr, this.tabPageBetaMeashure, this.tabPageAlphaMeashure, this.tabPageNeutronMeashure, this.tabPageAccumulator, this.tabPageArchive, this.tabPageSettings });
            this.tabControl1.SelectedIndexChanged += this.tabControl1_SelectedIndexChanged;

            // gamma: values above the chart made by InitialZoomableChart
            this.panel1 = Place(this.tabPageMeshure, new Panel(), "panel1", 20, 6, 700, 110);
            this.pictureBox1 = Place(this.panel1, new PictureBox(), "pictureBox1", 0, 0, 48, 48);
            this.lblMEDLabel = Place(this.panel1, new Label(), "lblMEDLabel", 60, 6, 150, 24, "МЭД:");
            this.lblMEDValue = ValueLabel(this.panel1, new Label(), "lblMEDValue", 220, 6);
            this.lblCalcError = ValueLabel(this.panel1, new Label(), "lblCalcError", 450, 6, 100);
            this.lblEDLabel = Place(this.panel1, new Label(), "lblEDLabel", 60, 40, 150, 24, "Доза:");
            this.lblEDValue = ValueLabel(this.panel1, new Label(), "lblEDValue", 220, 40);
            this.lblCollectTimeLabel = Place(this.panel1, new Label(), "lblCollectTimeLabel", 60, 74, 150, 24, "Время набора:");
            this.lblCollectTimeValue = ValueLabel(this.panel1, new Label(), "lblCollectTimeValue", 220, 74);
            this.panel2 = Place(this.tabPageMeshure, new Panel(), "panel2", 730, 6, 240, 110);
            this.chbxValueToChart = Place(this.panel2, new CheckBox { Checked = true }, "chbxValueToChart", 6, 4, 220, 24, "Выводить на график");
            this.btnClearChart = Place(this.panel2, new Button(), "btnClearChart", 6, 36, 220, 28, "Очистить график");
            this.btnClearChart.Click += this.btnClearChart_Click;
            this.btnResetDose = Place(this.panel2, new Button(), "btnResetDose", 6, 72, 220, 28, "Сбросить дозу");
            this.btnResetDose.Click += this.btnResetDose_Click;

            // spectrum: accumulated and current counts of the 14 energy bins
            this.chartSpectr = Place(this.tabPageSpectr, new Chart(), "chartSpectr", 10, 10, 620, 480);
            this.chartSpectr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.chartSpectr.ChartAreas.Add(new ChartArea("ChartArea1"));
            foreach (var seriesName in new[] { "Integral", "Current" })
            {
                var series = new Series(seriesName) { ChartArea = "ChartArea1", ChartType = SeriesChartType.Column };
                for (int i = 0; i < 14; i++)
                    series.Points.AddXY(i, 0);
                this.chartSpectr.Series.Add(series);
            }
            this.chartSpectr.MouseWheel += this.ChartFon_MouseWheel;
            this.dgvSpectr = Place(this.tabPageSpectr, new DataGridView { ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false }, "dgvSpectr", 640, 10, 330, 400);
            this.dgvSpectr.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
            this.chbxIntegral = Place(this.tabPageSpectr, new CheckBox(), "chbxIntegral", 640, 420, 200, 24, "Интегральный");
            this.lblSum = Place(this.tabPageSpectr, new Label(), "lblSum", 640, 450, 200, 20, "Сумма");
            this.btnResetSpectr = Place(this.tabPageSpectr, new Button(), "btnResetSpectr", 640, 474, 150, 28, "Сброс");
            this.btnResetSpectr.Click += this.btnResetCpectr_Click;

            // beta-gamma
            this.panel5 = Place(this.tabPageBetaMeashure, new Panel(), "panel5", 10, 10, 480, 250);
            this.pictureBox2 = Place(this.panel5, new PictureBox(), "pictureBox2", 0, 0, 48, 48);
            this.lblTitleBeta = Place(this.panel5, new Label(), "lblTitleBeta", 60, 4, 400, 20, "Бета");
            this.lblFluxDensityBeta = Place(this.panel5, new Label(), "lblFluxDensityBeta", 60, 34, 180, 20, "Плотность потока:");
            this.lblBetaValue = ValueLabel(this.panel5, new Label(), "lblBetaValue", 240, 30);
            this.lblBetaError = ValueLabel(this.panel5, new Label(), "lblBetaError", 240, 60, 100);
            this.lvlMidRateBeta = Place(this.panel5, new Label(), "lvlMidRateBeta", 60, 94, 180, 20, "Средняя скорость:");
            this.lblBetaMidRate = Place(this.panel5, new Label(), "lblBetaMidRate", 240, 94, 200, 20, "-");
            this.lblSecRateBeta = Place(this.panel5, new Label(), "lblSecRateBeta", 60, 124, 180, 20, "Мгновенная скорость:");
            this.lblBetaInstantRate = Place(this.panel5, new Label(), "lblBetaInstantRate", 240, 124, 200, 20, "-");
            this.lblBetaFluence = Place(this.panel5, new Label(), "lblBetaFluence", 60, 154, 180, 20, "Флюенс:");
            this.lblBetaFluenceValue = Place(this.panel5, new Label(), "lblBetaFluenceValue", 240, 154, 200, 20, "-");
            this.lblBetaSurfActivity = Place(this.panel5, new Label(), "lblBetaSurfActivity", 60, 184, 180, 20, "Поверхностная активность:");
            this.lblBetaSurfActivityValue = Place(this.panel5, new Label(), "lblBetaSurfActivityValue", 240, 184, 200, 20, "-");
            this.panel6 = Place(this.tabPageBetaMeashure, new Panel(), "panel6", 500, 10, 480, 250);
            this.pictureBox3 = Place(this.panel6, new PictureBox(), "pictureBox3", 0, 0, 48, 48);
            this.lblTitleGamma = Place(this.panel6, new Label(), "lblTitleGamma", 60, 4, 400, 20, "Гамма");
            this.lblMaedGamma = Place(this.panel6, new Label(), "lblMaedGamma", 60, 34, 180, 20, "МАЭД:");
            this.lblGammaValue = ValueLabel(this.panel6, new Label(), "lblGammaValue", 240, 30);
            this.lblGammaError = ValueLabel(this.panel6, new Label(), "lblGammaError", 240, 60, 100);
            this.lblMidRateGamma = Place(this.panel6, new Label(), "lblMidRateGamma", 60, 94, 180, 20, "Средняя скорость:");
            this.lblGammaMidRate = Place(this.panel6, new Label(), "lblGammaMidRate", 240, 94, 200, 20, "-");
            this.lblSecRateGamma = Place(this.panel6, new Label(), "lblSecRateGamma", 60, 124, 180, 20, "Мгновенная скорость:");
            this.lblGammaInstantRate = Place(this.panel6, new Label(), "lblGammaInstantRate", 240, 124, 200, 20, "-");
            this.pbxBetaIntensimeter = Place(this.tabPageBetaMeashure, new PictureBox(), "pbxBetaIntensimeter", 10, 280, 650, 180);
            this.pbxBetaIntensimeter.Paint += this.pbxBetaIntensimeter_Paint;
            this.lblIntensimetrValue = ValueLabel(this.tabPageBetaMeashure, new Label(), "lblIntensimetrValue", 680, 340);

            // alpha
            this.panel3 = Place(this.tabPageAlphaMeashure, new Panel(), "panel3", 10, 10, 480, 250);
            this.pictureBox5 = Place(this.panel3, new PictureBox(), "pictureBox5", 0, 0, 48, 48);
            this.lblTitleAlpha = Place(this.panel3, new Label(), "lblTitleAlpha", 60, 4, 400, 20, "Альфа");
            this.lblLabelAlphaQ = Place(this.panel3, new Label(), "lblLabelAlphaQ", 60, 34, 180, 20, "Плотность потока:");
            this.lblValueAlphaQ = ValueLabel(this.panel3, new Label(), "lblValueAlphaQ", 240, 30);
            this.lblValueAlphaError = ValueLabel(this.panel3, new Label(), "lblValueAlphaError", 240, 60, 100);
            this.lblLabelAlphaVmid = Place(this.panel3, new Label(), "lblLabelAlphaVmid", 60, 94, 180, 20, "Средняя скорость:");
            this.lblValueAlphaVmid = Place(this.panel3, new Label(), "lblValueAlphaVmid", 240, 94, 200, 20, "-");
            this.lblLabelAlphaVsec = Place(this.panel3, new Label(), "lblLabelAlphaVsec", 60, 124, 180, 20, "Мгновенная скорость:");
            this.lblValueAlphaVsec = Place(this.panel3, new Label(), "lblValueAlphaVsec", 240, 124, 200, 20, "-");
            this.lblFluenceAlpha = Place(this.panel3, new Label(), "lblFluenceAlpha", 60, 154, 180, 20, "Флюенс:");
            this.lblFluenceAlphaValue = Place(this.panel3, new Label(), "lblFluenceAlphaValue", 240, 154, 200, 20, "-");
            this.lblActivityAlpha = Place(this.panel3, new Label(), "lblActivityAlpha", 60, 184, 180, 20, "Поверхностная активность:");
            this.lblActivityAlphaValue = Place(this.panel3, new Label(), "lblActivityAlphaValue", 240, 184, 200, 20, "-");
            this.pbxAlphaIntensimeter = Place(this.tabPageAlphaMeashure, new PictureBox(), "pbxAlphaIntensimeter", 10, 280, 650, 180);
            this.pbxAlphaIntensimeter.Paint += this.pbxAlphaIntensimeter_Paint;

            // neutron: value above the chart made by InitialZoomableChartNeutron
            this.panel9 = Place(this.tabPageNeutronMeashure, new Panel(), "panel9", 20, 6, 600, 70);
            this.pictureBox4 = Place(this.panel9, new PictureBox(), "pictureBox4", 0, 0, 48, 48);
            this.lblMEDNeutronLabel = Place(this.panel9, new Label(), "lblMEDNeutronLabel", 60, 10, 150, 24, "МЭД:");
            this.lblNeutronValue = ValueLabel(this.panel9, new Label(), "lblNeutronValue", 220, 10);
            this.lblNeutronError = ValueLabel(this.panel9, new Label(), "lblNeutronError", 450, 10, 100);
            this.panel10 = Place(this.tabPageNeutronMeashure, new Panel(), "panel10", 630, 6, 340, 70);
            this.chbxNeutronOnChart = Place(this.panel10, new CheckBox { Checked = true }, "chbxNeutronOnChart", 6, 4, 300, 24, "Выводить на график");
            this.btnClearNeutronChart = Place(this.panel10, new Button(), "btnClearNeutronChart", 6, 34, 220, 28, "Очистить график");
            this.btnClearNeutronChart.Click += this.btnClearNeutronChart_Click;

            // batteries
            this.gbxUPI_01 = Place(this.tabPageAccumulator, new GroupBox(), "gbxUPI_01", 10, 10, 420, 200, "Пульт");
            this.gbxBDKG_R20D = Place(this.tabPageAccumulator, new GroupBox(), "gbxBDKG_R20D", 450, 10, 420, 200, "Блок детектирования");
            this.lblCharg1Label = Place(this.gbxUPI_01, new Label(), "lblCharg1Label", 10, 26, 180, 24, "Заряд:");
            this.lblCharg_1 = Place(this.gbxUPI_01, new Label(), "lblCharg_1", 200, 26, 200, 24, "-");
            this.lblTemperatura1Label = Place(this.gbxUPI_01, new Label(), "lblTemperatura1Label", 10, 58, 180, 24, "Температура:");
            this.lblTemperature_1 = Place(this.gbxUPI_01, new Label(), "lblTemperature_1", 200, 58, 200, 24, "-");
            this.lblTimeRemain1Label = Place(this.gbxUPI_01, new Label(), "lblTimeRemain1Label", 10, 90, 180, 24, "Время работы:");
            this.lblTimeRemain_1 = Place(this.gbxUPI_01, new Label(), "lblTimeRemain_1", 200, 90, 200, 24, "-");
            this.lblCUrrent1Label = Place(this.gbxUPI_01, new Label(), "lblCUrrent1Label", 10, 122, 180, 24, "Ток:");
            this.lblCurent_1 = Place(this.gbxUPI_01, new Label(), "lblCurent_1", 200, 122, 200, 24, "-");
            this.lblResource1Label = Place(this.gbxUPI_01, new Label(), "lblResource1Label", 10, 154, 180, 24, "Ресурс:");
            this.lblResources_1 = Place(this.gbxUPI_01, new Label(), "lblResources_1", 200, 154, 200, 24, "-");
            this.lblCharg2Label = Place(this.gbxBDKG_R20D, new Label(), "lblCharg2Label", 10, 26, 180, 24, "Заряд:");
            this.lblCharg_2 = Place(this.gbxBDKG_R20D, new Label(), "lblCharg_2", 200, 26, 200, 24, "-");
            this.lblTemperatura2Label = Place(this.gbxBDKG_R20D, new Label(), "lblTemperatura2Label", 10, 58, 180, 24, "Температура:");
            this.lblTemperature_2 = Place(this.gbxBDKG_R20D, new Label(), "lblTemperature_2", 200, 58, 200, 24, "-");
            this.lblTimeRemain2Label = Place(this.gbxBDKG_R20D, new Label(), "lblTimeRemain2Label", 10, 90, 180, 24, "Время работы:");
            this.lblTimeRemain_2 = Place(this.gbxBDKG_R20D, new Label(), "lblTimeRemain_2", 200, 90, 200, 24, "-");
            this.lblCUrrent2Label = Place(this.gbxBDKG_R20D, new Label(), "lblCUrrent2Label", 10, 122, 180, 24, "Ток:");
            this.lblCurent_2 = Place(this.gbxBDKG_R20D, new Label(), "lblCurent_2", 200, 122, 200, 24, "-");
            this.lblResource2Label = Place(this.gbxBDKG_R20D, new Label(), "lblResource2Label", 10, 154, 180, 24, "Ресурс:");
            this.lblResources_2 = Place(this.gbxBDKG_R20D, new Label(), "lblResources_2", 200, 154, 200, 24, "-");

            // archive
            this.btnReadArchive = Place(this.tabPageArchive, new Button { Image = Properties.Resources.getArchiveIcon_24 }, "btnReadArchive", 6, 6, 36, 32);
            this.btnReadArchive.Click += this.btnReadArchive_Click;
            this.btnStopReadArchive = Place(this.tabPageArchive, new Button { Image = Properties.Resources.stop_24, Visible = false }, "btnStopReadArchive", 6, 6, 36, 32);
            this.btnStopReadArchive.Click += this.btnStopReadArchive_Click;
            this.btnClearArchive = Place(this.tabPageArchive, new Button { Image = Properties.Resources.Trash_empty_icon }, "btnClearArchive", 48, 6, 36, 32);
            this.btnClearArchive.Click += this.btnClearArchive_Click;
            this.btnExport = Place(this.tabPageArchive, new Button { Image = Properties.Resources.export_icon }, "btnExport", 90, 6, 36, 32);
            this.btnExport.Click += this.btnExport_Click;
            this.btnImportArchive = Place(this.tabPageArchive, new Button { Image = Properties.Resources.import_icon }, "btnImportArchive", 132, 6, 36, 32);
            this.btnImportArchive.Click += this.btnImportArchive_Click;
            this.lblArchiveView = Place(this.tabPageArchive, new Label { TextAlign = ContentAlignment.MiddleRight }, "lblArchiveView", 600, 12, 200, 20, "Вид:");
            this.rbtnTableView = Place(this.tabPageArchive, new RadioButton { Appearance = Appearance.Button, Checked = true, Image = Properties.Resources.list_24 }, "rbtnTableView", 810, 6, 36, 32);
            this.rbtnChartView = Place(this.tabPageArchive, new RadioButton { Appearance = Appearance.Button, Image = Properties.Resources.chart_24 }, "rbtnChartView", 852, 6, 36, 32);
            this.rbtnMapView = Place(this.tabPageArchive, new RadioButton { Appearance = Appearance.Button, Image = Properties.Resources.map_24 }, "rbtnMapView", 894, 6, 36, 32);
            this.rbtnTableView.CheckedChanged += this.rbtnTableView_CheckedChanged;
            this.rbtnChartView.CheckedChanged += this.rbtnChartView_CheckedChanged;
            this.rbtnMapView.CheckedChanged += this.rbtnMapView_CheckedChanged;
            this.panelArchive = Place(this.tabPageArchive, new Panel(), "panelArchive", 6, 44, 970, 500);
            this.panelArchive.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gMapControl1 = Place(this.tabPageArchive, new GMap.NET.WindowsForms.GMapControl { Visible = false }, "gMapControl1", 6, 44, 970, 500);
            this.gMapControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;

            // device settings
            this.ColumnParamName = new DataGridViewTextBoxColumn { Name = "ColumnParamName", HeaderText = "Параметр", ReadOnly = true, Width = 420 };
            this.ColumnParamValue = new DataGridViewTextBoxColumn { Name = "ColumnParamValue", HeaderText = "Значение", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill };
            this.dataGridViewParams = Place(this.tabPageSettings, new DataGridView { AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false }, "dataGridViewParams", 6, 6, 800, 530);
            this.dataGridViewParams.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dataGridViewParams.Columns.AddRange(new DataGridViewColumn[] { this.ColumnParamName, this.ColumnParamValue });
            this.dataGridViewParams.CellEndEdit += this.dataGridViewParams_CellEndEdit;
            this.btnReadParams = Place(this.tabPageSettings, new Button(), "btnReadParams", 820, 6, 150, 30, "Прочитать");
            this.btnReadParams.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnReadParams.Click += this.btnRead_Click;
            this.btnWriteParams = Place(this.tabPageSettings, new Button { Enabled = false }, "btnWriteParams", 820, 42, 150, 30, "Записать");
            this.btnWriteParams.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnWriteParams.Click += this.btnWrite_Click;

            // the form
            this.ClientSize = new Size(1000, 720);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Доза Ассистент";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += this.MainForm_Shown;
            this.FormClosing += this.MainForm_FormClosing;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
