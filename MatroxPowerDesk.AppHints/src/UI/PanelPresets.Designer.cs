namespace Matrox.PowerDesk.UI
{
	using System.Drawing;
	using System.Windows.Forms;

	public partial class PanelPresets
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.GroupBoxAppType = new System.Windows.Forms.GroupBox();
			this.RadioButtonApplications = new System.Windows.Forms.RadioButton();
			this.RadioButtonGames = new System.Windows.Forms.RadioButton();
			this.PanelPreset = new System.Windows.Forms.Panel();
			this.ListBoxPresets = new System.Windows.Forms.ListBox();
			this.RichTextBoxSummary = new System.Windows.Forms.RichTextBox();
			this.ImageLinkOK = new SolleNix.ImageLink();
			this.ImageLinkCancel = new SolleNix.ImageLink();
			this.GroupBoxAppType.SuspendLayout();
			this.PanelPreset.SuspendLayout();
			this.SuspendLayout();
			// 
			// GroupBoxAppType
			// 
			this.GroupBoxAppType.Controls.AddRange(new Control[] { this.RadioButtonApplications, this.RadioButtonGames });
			this.GroupBoxAppType.Location = new Point(8, 8);
			this.GroupBoxAppType.Name = "GroupBoxAppType";
			this.GroupBoxAppType.Size = new Size(560, 48);
			this.GroupBoxAppType.TabIndex = 0;
			this.GroupBoxAppType.TabStop = false;
			this.GroupBoxAppType.Text = "Type";
			this.RadioButtonApplications.Checked = true;
			this.RadioButtonApplications.Location = new Point(16, 18);
			this.RadioButtonApplications.Name = "RadioButtonApplications";
			this.RadioButtonApplications.Size = new Size(160, 24);
			this.RadioButtonApplications.TabIndex = 0;
			this.RadioButtonApplications.Text = "Applications";
			this.RadioButtonApplications.CheckedChanged += new System.EventHandler(this.ApplicationTypeChanged);
			this.RadioButtonGames.Location = new Point(192, 18);
			this.RadioButtonGames.Name = "RadioButtonGames";
			this.RadioButtonGames.Size = new Size(160, 24);
			this.RadioButtonGames.TabIndex = 1;
			this.RadioButtonGames.Text = "Games";
			this.RadioButtonGames.CheckedChanged += new System.EventHandler(this.ApplicationTypeChanged);
			// 
			// PanelPreset
			// 
			this.PanelPreset.Controls.AddRange(new Control[] { this.ListBoxPresets, this.RichTextBoxSummary });
			this.PanelPreset.Location = new Point(8, 64);
			this.PanelPreset.Name = "PanelPreset";
			this.PanelPreset.Size = new Size(560, 288);
			this.PanelPreset.TabIndex = 1;
			this.ListBoxPresets.Location = new Point(0, 0);
			this.ListBoxPresets.Name = "ListBoxPresets";
			this.ListBoxPresets.Size = new Size(260, 288);
			this.ListBoxPresets.TabIndex = 0;
			this.ListBoxPresets.SelectedIndexChanged += new System.EventHandler(this.ListBoxPresets_SelectedIndexChanged);
			this.RichTextBoxSummary.Location = new Point(272, 0);
			this.RichTextBoxSummary.Name = "RichTextBoxSummary";
			this.RichTextBoxSummary.ReadOnly = true;
			this.RichTextBoxSummary.Size = new Size(288, 288);
			this.RichTextBoxSummary.TabIndex = 1;
			this.RichTextBoxSummary.Text = "";
			// 
			// ImageLinkOK, ImageLinkCancel
			// 
			this.ImageLinkOK.Location = new Point(376, 368);
			this.ImageLinkOK.Name = "ImageLinkOK";
			this.ImageLinkOK.Size = new Size(88, 24);
			this.ImageLinkOK.TabIndex = 2;
			this.ImageLinkOK.Text = "OK";
			this.ImageLinkOK.Click += new System.EventHandler(this.ImageLinkOK_Click);
			this.ImageLinkCancel.Location = new Point(472, 368);
			this.ImageLinkCancel.Name = "ImageLinkCancel";
			this.ImageLinkCancel.Size = new Size(88, 24);
			this.ImageLinkCancel.TabIndex = 3;
			this.ImageLinkCancel.Text = "Cancel";
			this.ImageLinkCancel.Click += new System.EventHandler(this.ImageLinkCancel_Click);
			// 
			// PanelPresets
			// 
			this.Controls.AddRange(new Control[] { this.GroupBoxAppType, this.PanelPreset, this.ImageLinkOK, this.ImageLinkCancel });
			this.Name = "PanelPresets";
			this.Size = new Size(576, 400);
			this.Load += new System.EventHandler(this.PanelPresets_Load);
			this.VisibleChanged += new System.EventHandler(this.PanelPresets_VisibleChanged);
			this.GroupBoxAppType.ResumeLayout(false);
			this.PanelPreset.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
