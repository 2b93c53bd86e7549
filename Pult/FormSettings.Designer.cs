namespace Pult
{
    partial class FormSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblMapType = new System.Windows.Forms.Label();
            this.cbxMapType = new System.Windows.Forms.ComboBox();
            this.btnAply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbxCommonSettings = new System.Windows.Forms.GroupBox();
            this.lblChartColor = new System.Windows.Forms.Label();
            this.cbxColors = new System.Windows.Forms.ComboBox();
            this.btnClearMapCache = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.gbxMapSettigs = new System.Windows.Forms.GroupBox();
            this.btnDownloadMapCache = new System.Windows.Forms.Button();
            this.gbxDiBusAddress = new System.Windows.Forms.GroupBox();
            this.lblPultToSearchAddress = new System.Windows.Forms.Label();
            this.tbxPultSearchAddress = new System.Windows.Forms.TextBox();
            this.cbxSerialPort = new System.Windows.Forms.ComboBox();
            this.lblSerialPort = new System.Windows.Forms.Label();
            this.gbxCommonSettings.SuspendLayout();
            this.gbxMapSettigs.SuspendLayout();
            this.gbxDiBusAddress.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblMapType
            // 
            this.lblMapType.AutoSize = true;
            this.lblMapType.Location = new System.Drawing.Point(6, 23);
            this.lblMapType.Name = "lblMapType";
            this.lblMapType.Size = new System.Drawing.Size(70, 13);
            this.lblMapType.TabIndex = 1;
            this.lblMapType.Text = "Map Provider";
            // 
            // cbxMapType
            // 
            this.cbxMapType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMapType.FormattingEnabled = true;
            this.cbxMapType.Location = new System.Drawing.Point(96, 20);
            this.cbxMapType.MaxDropDownItems = 5;
            this.cbxMapType.Name = "cbxMapType";
            this.cbxMapType.Size = new System.Drawing.Size(198, 21);
            this.cbxMapType.TabIndex = 0;
            // 
            // btnAply
            // 
            this.btnAply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnAply.Location = new System.Drawing.Point(84, 310);
            this.btnAply.Name = "btnAply";
            this.btnAply.Size = new System.Drawing.Size(75, 23);
            this.btnAply.TabIndex = 2;
            this.btnAply.Text = "OK";
            this.btnAply.UseVisualStyleBackColor = true;
            this.btnAply.Click += new System.EventHandler(this.btnAply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.Location = new System.Drawing.Point(179, 310);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // gbxCommonSettings
            // 
            this.gbxCommonSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbxCommonSettings.Controls.Add(this.lblChartColor);
            this.gbxCommonSettings.Controls.Add(this.cbxColors);
            this.gbxCommonSettings.Location = new System.Drawing.Point(13, 13);
            this.gbxCommonSettings.Name = "gbxCommonSettings";
            this.gbxCommonSettings.Size = new System.Drawing.Size(300, 71);
            this.gbxCommonSettings.TabIndex = 1;
            this.gbxCommonSettings.TabStop = false;
            this.gbxCommonSettings.Text = "Chart Settings";
            // 
            // lblChartColor
            // 
            this.lblChartColor.AutoSize = true;
            this.lblChartColor.Location = new System.Drawing.Point(6, 29);
            this.lblChartColor.Name = "lblChartColor";
            this.lblChartColor.Size = new System.Drawing.Size(59, 13);
            this.lblChartColor.TabIndex = 3;
            this.lblChartColor.Text = "Chart Color";
            // 
            // cbxColors
            // 
            this.cbxColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cbxColors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxColors.FormattingEnabled = true;
            this.cbxColors.Location = new System.Drawing.Point(96, 26);
            this.cbxColors.MaxDropDownItems = 5;
            this.cbxColors.Name = "cbxColors";
            this.cbxColors.Size = new System.Drawing.Size(198, 21);
            this.cbxColors.TabIndex = 2;
            this.cbxColors.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cbxColors_DrawItem);
            // 
            // btnClearMapCache
            // 
            this.btnClearMapCache.Location = new System.Drawing.Point(96, 76);
            this.btnClearMapCache.Name = "btnClearMapCache";
            this.btnClearMapCache.Size = new System.Drawing.Size(123, 23);
            this.btnClearMapCache.TabIndex = 5;
            this.btnClearMapCache.Text = "Clear Map Cache";
            this.btnClearMapCache.UseVisualStyleBackColor = true;
            this.btnClearMapCache.Click += new System.EventHandler(this.btnClearMapCache_Click);
            // 
            // gbxMapSettigs
            // 
            this.gbxMapSettigs.Controls.Add(this.btnDownloadMapCache);
            this.gbxMapSettigs.Controls.Add(this.btnClearMapCache);
            this.gbxMapSettigs.Controls.Add(this.cbxMapType);
            this.gbxMapSettigs.Controls.Add(this.lblMapType);
            this.gbxMapSettigs.Location = new System.Drawing.Point(13, 90);
            this.gbxMapSettigs.Name = "gbxMapSettigs";
            this.gbxMapSettigs.Size = new System.Drawing.Size(300, 109);
            this.gbxMapSettigs.TabIndex = 4;
            this.gbxMapSettigs.TabStop = false;
            this.gbxMapSettigs.Text = "Map Settings";
            // 
            // btnDownloadMapCache
            // 
            this.btnDownloadMapCache.Location = new System.Drawing.Point(96, 47);
            this.btnDownloadMapCache.Name = "btnDownloadMapCache";
            this.btnDownloadMapCache.Size = new System.Drawing.Size(123, 23);
            this.btnDownloadMapCache.TabIndex = 6;
            this.btnDownloadMapCache.Text = "Download Map Cache";
            this.btnDownloadMapCache.UseVisualStyleBackColor = true;
            this.btnDownloadMapCache.Click += new System.EventHandler(this.btnDownloadMapCache_Click);
            // 
            // gbxDiBusAddress
            // 
            this.gbxDiBusAddress.Controls.Add(this.cbxSerialPort);
            this.gbxDiBusAddress.Controls.Add(this.lblSerialPort);
            this.gbxDiBusAddress.Controls.Add(this.lblPultToSearchAddress);
            this.gbxDiBusAddress.Controls.Add(this.tbxPultSearchAddress);
            this.gbxDiBusAddress.Location = new System.Drawing.Point(12, 209);
            this.gbxDiBusAddress.Name = "gbxDiBusAddress";
            this.gbxDiBusAddress.Size = new System.Drawing.Size(301, 91);
            this.gbxDiBusAddress.TabIndex = 5;
            this.gbxDiBusAddress.TabStop = false;
            this.gbxDiBusAddress.Text = "Адрес";
            // 
            // lblPultToSearchAddress
            // 
            this.lblPultToSearchAddress.AutoSize = true;
            this.lblPultToSearchAddress.Location = new System.Drawing.Point(7, 22);
            this.lblPultToSearchAddress.Name = "lblPultToSearchAddress";
            this.lblPultToSearchAddress.Size = new System.Drawing.Size(78, 13);
            this.lblPultToSearchAddress.TabIndex = 4;
            this.lblPultToSearchAddress.Text = "Адрес устр-ва";
            // 
            // tbxPultSearchAddress
            // 
            this.tbxPultSearchAddress.Location = new System.Drawing.Point(97, 19);
            this.tbxPultSearchAddress.Name = "tbxPultSearchAddress";
            this.tbxPultSearchAddress.Size = new System.Drawing.Size(198, 20);
            this.tbxPultSearchAddress.TabIndex = 0;
            this.tbxPultSearchAddress.TextChanged += new System.EventHandler(this.tbxPultSearchAddress_TextChanged);
            this.tbxPultSearchAddress.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxPultSearchAddress_KeyPress);
            // 
            // cbxSerialPort
            // 
            this.cbxSerialPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxSerialPort.FormattingEnabled = true;
            this.cbxSerialPort.Location = new System.Drawing.Point(97, 45);
            this.cbxSerialPort.MaxDropDownItems = 5;
            this.cbxSerialPort.Name = "cbxSerialPort";
            this.cbxSerialPort.Size = new System.Drawing.Size(198, 21);
            this.cbxSerialPort.TabIndex = 5;
            // 
            // lblSerialPort
            // 
            this.lblSerialPort.AutoSize = true;
            this.lblSerialPort.Location = new System.Drawing.Point(7, 48);
            this.lblSerialPort.Name = "lblSerialPort";
            this.lblSerialPort.Size = new System.Drawing.Size(31, 13);
            this.lblSerialPort.TabIndex = 6;
            this.lblSerialPort.Text = "COM";
            // 
            // FormSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(325, 345);
            this.Controls.Add(this.gbxDiBusAddress);
            this.Controls.Add(this.gbxMapSettigs);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnAply);
            this.Controls.Add(this.gbxCommonSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSettings";
            this.ShowIcon = false;
            this.Text = "Settings";
            this.Shown += new System.EventHandler(this.FormSettings_Shown);
            this.gbxCommonSettings.ResumeLayout(false);
            this.gbxCommonSettings.PerformLayout();
            this.gbxMapSettigs.ResumeLayout(false);
            this.gbxMapSettigs.PerformLayout();
            this.gbxDiBusAddress.ResumeLayout(false);
            this.gbxDiBusAddress.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Button btnAply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblMapType;
        private System.Windows.Forms.ComboBox cbxMapType;
        private System.Windows.Forms.GroupBox gbxCommonSettings;
        private System.Windows.Forms.Label lblChartColor;
        private System.Windows.Forms.ComboBox cbxColors;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Button btnClearMapCache;
        private System.Windows.Forms.GroupBox gbxMapSettigs;
        private System.Windows.Forms.Button btnDownloadMapCache;
        private System.Windows.Forms.GroupBox gbxDiBusAddress;
        private System.Windows.Forms.Label lblPultToSearchAddress;
        private System.Windows.Forms.TextBox tbxPultSearchAddress;
        private System.Windows.Forms.ComboBox cbxSerialPort;
        private System.Windows.Forms.Label lblSerialPort;
    }
}
