/*
 * The About dialog: a header, a description and the versions of the console firmware and of this
 * program, as the caller sets them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Pult
{
    /// <summary>
    /// Fixed-size dialog with one OK button. The caller fills the four text properties before
    /// showing it.
    /// </summary>
    public class AboutForm : Form
    {
        /// <summary>
        /// Each label has a fixed position and size, with the header in bold 12 pt.
        /// </summary>
        private readonly Label lblHeader = new Label { Location = new Point(12, 12), Size = new Size(400, 24), Font = new Font(SystemFonts.DefaultFont.FontFamily, 12F, FontStyle.Bold) };
        private readonly Label lblDescription = new Label { Location = new Point(12, 44), Size = new Size(400, 60) };
        private readonly Label lblEmbeded = new Label { Location = new Point(12, 110), Size = new Size(400, 20) };
        private readonly Label lblDesktop = new Label { Location = new Point(12, 136), Size = new Size(400, 20) };

        /// <summary>
        /// Setting the header also sets the window title.
        /// </summary>
        public string HeaderText { get { return lblHeader.Text; } set { lblHeader.Text = value; Text = value; } }
        public string DescriptionText { get { return lblDescription.Text; } set { lblDescription.Text = value; } }
        public string EmbededVersion { get { return lblEmbeded.Text; } set { lblEmbeded.Text = value; } }
        public string DesktopVersion { get { return lblDesktop.Text; } set { lblDesktop.Text = value; } }

        public AboutForm()
        {
            // Its DialogResult closes a dialog opened with ShowDialog, returning OK. As
            // AcceptButton, it also responds to Enter.
            var btnOk = new Button { Text = "OK", Location = new Point(337, 170), Size = new Size(75, 26), DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { lblHeader, lblDescription, lblEmbeded, lblDesktop, btnOk });
            AcceptButton = btnOk;
            // The last label ends at 156, which leaves room for the button from 170 to 196 within
            // a height of 208.
            ClientSize = new Size(424, 208);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
        }
    }
}
