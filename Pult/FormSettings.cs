/*
 * Loads the stored application settings into the dialog's controls when it is first shown and lets
 * the user edit the chart color, map provider, device address and serial port. The edited values
 * are written back through Settings.Default.Save only when OK is pressed; Cancel writes nothing.
 * Caption and label texts come from public string fields that the Shown handler applies, so a
 * caller can replace them between construction and showing. The map cache buttons forward to the
 * GreatMapOperator given to the constructor. The device address is filtered on each keystroke,
 * turns red while invalid, and is saved only if it passes CheckIfStringIsDiBus.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Reflection;
using System.Windows.Forms;
using Pult.Properties;

namespace Pult
{
    public partial class FormSettings : Form
    {
        /// <summary>
        /// Supplied by the constructor and used by the cache and auto-select handlers without a
        /// null check.
        /// </summary>
        GreatMapOperator gmappOperator;

        /// <summary>
        /// Read only in FormSettings_Shown, so changes must be made before the form is shown to
        /// take effect.
        /// </summary>
        public string CaptionText = "Настройки";
        public string CommonSettingsText = "Общие настройки";
        public string MapSettingsText = "Настройки карты";
        public string ChartColorText = "Цвет диаграмм";
        public string MapTypeText = "Провайдер карт";
        public string DownloadMapCacheText = "Загрузить кэш карт";
        public string ClearMapCacheText = "Очистить кэш карт";
        public string HeaderAddress = "Адрес";
        public string DeviceAddress = "Адрес устр-ва";

        /// <summary>
        /// Rebuilt on each call to InitializeComboBoxSerialPorts, with "Auto" always as the first
        /// entry ahead of the detected ports.
        /// </summary>
        List<string> serialPortNames = new List<string>();

        public FormSettings(GreatMapOperator _gmappOperator)
        {
            InitializeComponent();
            this.gmappOperator = _gmappOperator;
        }

        private void FormSettings_Shown(object sender, EventArgs e)
        {
            this.Text = CaptionText;
            gbxCommonSettings.Text = CommonSettingsText;
            gbxMapSettigs.Text = MapSettingsText;
            lblChartColor.Text = ChartColorText;
            lblMapType.Text = MapTypeText;
            btnDownloadMapCache.Text = DownloadMapCacheText;
            btnClearMapCache.Text = ClearMapCacheText;
            // Assigning the text raises TextChanged, which colors the stored address red or black
            // straight away.
            tbxPultSearchAddress.Text = Properties.Settings.Default.PultAddress;
            gbxDiBusAddress.Text = HeaderAddress;
            lblPultToSearchAddress.Text = DeviceAddress;
            InitializeComboBoxMapPrividers();

            InitColorComboBox();
            InitializeComboBoxSerialPorts();

        }

        private void InitializeComboBoxMapPrividers()
        {
            // Wrapping the dictionary in a BindingSource makes every item a KeyValuePair, showing
            // the name and holding the provider as value; btnAply_Click relies on this when it
            // casts SelectedItem.
            cbxMapType.DataSource = new BindingSource(GreatMapOperator.EnabledProviders, null);
            cbxMapType.DisplayMember = "Key";
            cbxMapType.ValueMember = "Value";
            string currMapName = Properties.Settings.Default.MapProviderName;

            if (currMapName != string.Empty && GreatMapOperator.EnabledProviders.ContainsKey(currMapName))
            {
                cbxMapType.SelectedValue = GreatMapOperator.EnabledProviders[currMapName];
            }

        }

        private void InitializeComboBoxSerialPorts()
        {
            serialPortNames = new List<string>();
            serialPortNames.Add("Auto");

            // Get a list of serial port names.
            string[] ports = SerialPort.GetPortNames();

            serialPortNames.AddRange(ports);

            cbxSerialPort.DataSource = serialPortNames;
            cbxSerialPort.SelectedItem = Properties.Settings.Default.SerialPortToSearchName;


        }

        private void InitColorComboBox()
        {
            try
            {

                // The public static properties declared on Color itself are its named colors, so
                // each item is a name that Color.FromName can turn back into a color.
                PropertyInfo[] colors = typeof(Color).GetProperties(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly);

                foreach (var i in colors)
                {
                    this.cbxColors.Items.Add(i.Name);
                }
                cbxColors.SelectedItem = Settings.Default.ChartColor.Name;
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.ToString());
            }

        }


        /// <summary>
        /// True only when the converter yields exactly three bytes; any exception during conversion
        /// counts as invalid.
        /// </summary>
        bool CheckIfStringIsDiBus(string addr)
        {
            bool isCorrect = false;

            try
            {
                if(Converter.DecimalStringToByteArray(addr).Length == 3)
                {
                    isCorrect = true;
                }

            }
            catch
            {
                isCorrect = false;
            }

            return isCorrect;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void btnAply_Click(object sender, EventArgs e)
        {
            string chartColorName = this.cbxColors.SelectedItem.ToString();

            Settings.Default.ChartColor = System.Drawing.Color.FromName(chartColorName);

            // The index is the provider's position in EnabledProviders' enumeration order, saved
            // alongside its name.
            int mapProviderId = cbxMapType.SelectedIndex;
            Properties.Settings.Default.MapProviderId = mapProviderId;

            string mapName = ((KeyValuePair<string, GMap.NET.MapProviders.GMapProvider>)cbxMapType.SelectedItem).Key;

            // An invalid address is skipped, so the previously saved address stays while the other
            // settings are still saved.
            if (CheckIfStringIsDiBus(tbxPultSearchAddress.Text) == true)
            {
                Properties.Settings.Default.PultAddress = tbxPultSearchAddress.Text;
            }

            Settings.Default.MapProviderName = mapName;

            // Uses the displayed text, so choosing "Auto" stores that literal word.
            Properties.Settings.Default.SerialPortToSearchName = cbxSerialPort.Text;

            Settings.Default.Save();

            // Setting DialogResult closes the dialog when it is shown modally.
            this.DialogResult = DialogResult.OK;
        }

        private void cbxColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                Graphics grpObj = e.Graphics;
                Rectangle rec = e.Bounds;
                // An index of -1 means there is no item to draw, so nothing is painted.
                if (e.Index >= 0)
                {               
                    string clrName = ((ComboBox)sender).Items[e.Index].ToString();
                    using (Font font = new Font("Arial", 9, FontStyle.Regular))
                    using (Brush br = new SolidBrush(Color.FromName(clrName)))
                    {
                        grpObj.DrawString(clrName, font, Brushes.Black, rec.X, rec.Top);
                        // The name is drawn in black at the left, and the color swatch begins 110
                        // pixels to its right.
                        grpObj.FillRectangle(br, rec.X + 110, rec.Y + 1, rec.Width - 1, rec.Height - 2);
                    }
                }
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.ToString());
            }
        }

        private void btnAutoSelectMapProvider_Click(object sender, EventArgs e)
        {
            // Only if the operator picked a provider is the combo box moved to the item whose
            // value matches it.
            if (gmappOperator.AutoSelectMapProvider() == true)
            {
                cbxMapType.SelectedValue = gmappOperator.CurrentMapProvider;
            }
        }

        private void btnClearMapCache_Click(object sender, EventArgs e)
        {
            try
            {
                gmappOperator.ClearCache();
            }
            catch (Exception excp)
            {
                MessageBox.Show(excp.Message);
            }
        }

        private void btnDownloadMapCache_Click(object sender, EventArgs e)
        {
            gmappOperator.DownloadMapCacheVisibleArea();
        }

        private void tbxPultSearchAddress_TextChanged(object sender, EventArgs e)
        {
            if (this.CheckIfStringIsDiBus(tbxPultSearchAddress.Text) == true)
            {
                tbxPultSearchAddress.ForeColor = Color.Black;
            }
            else
            {
                tbxPultSearchAddress.ForeColor = Color.Red;
            }
        }

        private void tbxPultSearchAddress_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Control characters such as Backspace, digits and dots pass; anything else is
            // swallowed.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar)
                && (e.KeyChar != '.'))
            {
                e.Handled = true;
            }

            // no further separator once the address has three parts
            if (e.KeyChar == '.'
                && (sender as TextBox).Text.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries).Length > 2)
            {
                e.Handled = true;
            }
        }
    }
}
