namespace Pult
{
	partial class ArchiveChartViewerForm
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
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(809, 536);
			this.Name = "ArchiveChartViewerForm";
			this.Text = "ArchiveChartViewerForm";
			this.Shown += new System.EventHandler(this.ArchiveChartViewerForm_Shown);
			this.ResumeLayout(false);
		}
	}
}
