/*
 * Shows an instruction image in a fixed tool window, with an OK button that closes the form as a
 * dialog returning DialogResult.OK.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Pult
{
    public class MapCacheInstruction : Form
    {
        private IContainer components;
        private PictureBox pictureBox1;
        private Button button1;

        /// <summary>
        /// Setting this also changes the window caption; reading it returns the stored value, which
        /// starts as "Select Area".
        /// </summary>
        public string HeaderText
        {
            get { return headertext; }
            set { headertext = value; this.Text = value; }
        }
        private string headertext = "Select Area";

        public MapCacheInstruction()
        {
            this.Text = HeaderText;
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the components container only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pictureBox1 = new PictureBox();
            this.button1 = new Button();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Pult.Properties.Resources.Instruction;
            this.pictureBox1.Location = new Point(12, 12);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(180, 113);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // button1
            // 
            this.button1.DialogResult = DialogResult.OK;
            this.button1.Location = new Point(66, 136);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 23);
            this.button1.TabIndex = 1;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // MapCacheInstruction
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(203, 170);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Name = "MapCacheInstruction";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Select Area";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
