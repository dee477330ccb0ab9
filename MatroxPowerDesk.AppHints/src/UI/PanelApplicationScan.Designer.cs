namespace Matrox.PowerDesk.UI
{
	using System.Drawing;
	using System.Windows.Forms;
	using SolleNix;
	using Matrox.PowerDesk.AppHints;

	public partial class PanelApplicationScan
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.RadioButtonApplications = new RadioButton();
			this.RadioButtonGames = new RadioButton();
			this.PanelHeader = new System.Windows.Forms.Panel();
			this.LabelAppName = new System.Windows.Forms.Label();
			this.LabelPath = new System.Windows.Forms.Label();
			this.LabelSeparatorLeft = new System.Windows.Forms.Label();
			this.LabelAssign = new System.Windows.Forms.Label();
			this.LabelSeparatorRight = new System.Windows.Forms.Label();
			this.LabelPreset = new System.Windows.Forms.Label();
			this.PanelApplications = new System.Windows.Forms.Panel();
			this.PanelGames = new System.Windows.Forms.Panel();
			this.PathTextBoxProgress = new PathTextBox();
			this.ImageLinkScan = new ImageLink();
			this.ImageLinkOk = new ImageLink();
			this.ImageLinkCancel = new ImageLink();
			this.PanelHeader.SuspendLayout();
			this.SuspendLayout();
			// 
			// RadioButtonApplications, RadioButtonGames
			// 
			this.RadioButtonApplications.Checked = true;
			this.RadioButtonApplications.Location = new Point(8, 8);
			this.RadioButtonApplications.Name = "RadioButtonApplications";
			this.RadioButtonApplications.Size = new Size(160, 24);
			this.RadioButtonApplications.TabIndex = 0;
			this.RadioButtonApplications.Text = "Applications";
			this.RadioButtonApplications.CheckedChanged += new System.EventHandler(this.ApplicationTypeChange);
			this.RadioButtonGames.Location = new Point(176, 8);
			this.RadioButtonGames.Name = "RadioButtonGames";
			this.RadioButtonGames.Size = new Size(160, 24);
			this.RadioButtonGames.TabIndex = 1;
			this.RadioButtonGames.Text = "Games";
			this.RadioButtonGames.CheckedChanged += new System.EventHandler(this.ApplicationTypeChange);
			// 
			// PanelHeader: the column titles, placed over the rows' columns on resize
			// 
			this.LabelAppName.Size = new Size(120, 20);
			this.LabelAppName.Text = "Name";
			this.LabelPath.Location = new Point(120, 0);
			this.LabelPath.Size = new Size(200, 20);
			this.LabelPath.Text = "Path";
			this.LabelSeparatorLeft.Location = new Point(320, 0);
			this.LabelSeparatorLeft.Size = new Size(4, 20);
			this.LabelAssign.Location = new Point(324, 0);
			this.LabelAssign.Size = new Size(48, 20);
			this.LabelAssign.Text = "Assign";
			this.LabelSeparatorRight.Location = new Point(372, 0);
			this.LabelSeparatorRight.Size = new Size(4, 20);
			this.LabelPreset.Location = new Point(376, 0);
			this.LabelPreset.Size = new Size(184, 20);
			this.LabelPreset.Text = "Preset";
			this.PanelHeader.Controls.AddRange(new Control[] {
				this.LabelAppName, this.LabelPath, this.LabelSeparatorLeft, this.LabelAssign, this.LabelSeparatorRight, this.LabelPreset});
			this.PanelHeader.Location = new Point(8, 40);
			this.PanelHeader.Name = "PanelHeader";
			this.PanelHeader.Size = new Size(560, 20);
			this.PanelHeader.TabIndex = 2;
			// 
			// PanelApplications, PanelGames
			// 
			this.PanelApplications.AutoScroll = true;
			this.PanelApplications.BorderStyle = BorderStyle.Fixed3D;
			this.PanelApplications.Location = new Point(8, 64);
			this.PanelApplications.Name = "PanelApplications";
			this.PanelApplications.Size = new Size(560, 256);
			this.PanelApplications.TabIndex = 3;
			this.PanelGames.AutoScroll = true;
			this.PanelGames.BorderStyle = BorderStyle.Fixed3D;
			this.PanelGames.Location = new Point(8, 64);
			this.PanelGames.Name = "PanelGames";
			this.PanelGames.Size = new Size(560, 256);
			this.PanelGames.TabIndex = 4;
			this.PanelGames.Visible = false;
			// 
			// PathTextBoxProgress
			// 
			this.PathTextBoxProgress.Location = new Point(8, 328);
			this.PathTextBoxProgress.Name = "PathTextBoxProgress";
			this.PathTextBoxProgress.Size = new Size(456, 24);
			this.PathTextBoxProgress.TabIndex = 5;
			// 
			// ImageLinkScan, ImageLinkOk, ImageLinkCancel
			// 
			this.ImageLinkScan.Location = new Point(472, 328);
			this.ImageLinkScan.Name = "ImageLinkScan";
			this.ImageLinkScan.Size = new Size(96, 24);
			this.ImageLinkScan.TabIndex = 6;
			this.ImageLinkScan.Text = "Scan";
			this.ImageLinkScan.Click += new System.EventHandler(this.ImageLinkScan_Click);
			this.ImageLinkOk.Location = new Point(376, 368);
			this.ImageLinkOk.Name = "ImageLinkOk";
			this.ImageLinkOk.Size = new Size(88, 24);
			this.ImageLinkOk.TabIndex = 7;
			this.ImageLinkOk.Text = "OK";
			this.ImageLinkOk.Click += new System.EventHandler(this.ImageLinkOk_Click);
			this.ImageLinkCancel.Location = new Point(472, 368);
			this.ImageLinkCancel.Name = "ImageLinkCancel";
			this.ImageLinkCancel.Size = new Size(88, 24);
			this.ImageLinkCancel.TabIndex = 8;
			this.ImageLinkCancel.Text = "Cancel";
			this.ImageLinkCancel.Click += new System.EventHandler(this.ImageLinkCancel_Click);
			// 
			// PanelApplicationScan
			// 
			this.Controls.AddRange(new Control[] {
				this.RadioButtonApplications, this.RadioButtonGames, this.PanelHeader, this.PanelApplications,
				this.PanelGames, this.PathTextBoxProgress, this.ImageLinkScan, this.ImageLinkOk, this.ImageLinkCancel});
			this.Name = "PanelApplicationScan";
			this.Size = new Size(576, 400);
			this.Load += new System.EventHandler(this.PanelApplicationScan_Load);
			this.VisibleChanged += new System.EventHandler(this.PanelApplicationScan_VisibleChanged);
			this.Resize += new System.EventHandler(this.PanelApplicationScan_Resize);
			this.PanelHeader.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
