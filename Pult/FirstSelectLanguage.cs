/*
 * Language choice dialog whose Russian flag closes it with OK and English flag with Cancel, so the
 * caller maps the returned DialogResult to a language.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pult
{
    public class FirstSelectLanguage : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Button btnRussian;
        private Button btnEnglish;

        public FirstSelectLanguage()
        {
            InitializeComponent();
        }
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
            btnRussian = new Button();
            btnEnglish = new Button();
            SuspendLayout();
            // 
            // btnRussian
            // 
            btnRussian.DialogResult = DialogResult.OK;
            btnRussian.Image = Properties.Resources.Russia_Flag_icon;
            btnRussian.Location = new Point(25, 28);
            btnRussian.Name = "btnRussian";
            btnRussian.Size = new Size(75, 63);
            btnRussian.TabIndex = 0;
            btnRussian.UseVisualStyleBackColor = true;
            // 
            // btnEnglish
            // 
            btnEnglish.DialogResult = DialogResult.Cancel;
            btnEnglish.Image = Properties.Resources.United_Kingdom_flag_icon;
            btnEnglish.Location = new Point(127, 28);
            btnEnglish.Name = "btnEnglish";
            btnEnglish.Size = new Size(75, 63);
            btnEnglish.TabIndex = 1;
            btnEnglish.UseVisualStyleBackColor = true;
            // 
            // FirstSelectLanguage
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(233, 121);
            ControlBox = false;
            Controls.Add(btnEnglish);
            Controls.Add(btnRussian);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FirstSelectLanguage";
            ShowIcon = false;
            ShowInTaskbar = false;
            Text = "Select Language";
            ResumeLayout(false);
        }
    }
}
