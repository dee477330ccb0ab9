namespace Matrox.PowerDesk.UI
{
	using System.Drawing;
	using System.Windows.Forms;

	public partial class PanelAppHints
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.CheckBoxAllowAppHints = new System.Windows.Forms.CheckBox();
			this.PanelApplication = new Matrox.PowerDesk.AppHints.AppHintsPanel();
			this.RichTextAppHintsDescription = new System.Windows.Forms.RichTextBox();
			this.ImageLinkScan = new SolleNix.ImageLink();
			this.ImageLinkAdd = new SolleNix.ImageLink();
			this.ImageLinkModify = new SolleNix.ImageLink();
			this.ImageLinkDelete = new SolleNix.ImageLink();
			this.ImageLinkOk = new SolleNix.ImageLink();
			this.ImageLinkCancel = new SolleNix.ImageLink();
			this.SuspendLayout();
			// 
			// CheckBoxAllowAppHints
			// 
			this.CheckBoxAllowAppHints.Location = new Point(8, 8);
			this.CheckBoxAllowAppHints.Name = "CheckBoxAllowAppHints";
			this.CheckBoxAllowAppHints.Size = new Size(300, 24);
			this.CheckBoxAllowAppHints.TabIndex = 0;
			this.CheckBoxAllowAppHints.Text = "Allow application hints";
			this.CheckBoxAllowAppHints.CheckedChanged += new System.EventHandler(this.CheckBoxAllowAppHints_CheckedChanged);
			// 
			// PanelApplication
			// 
			this.PanelApplication.AutoScroll = true;
			this.PanelApplication.BackColor = SystemColors.Window;
			this.PanelApplication.BorderStyle = BorderStyle.Fixed3D;
			this.PanelApplication.Location = new Point(8, 40);
			this.PanelApplication.Name = "PanelApplication";
			this.PanelApplication.Size = new Size(260, 280);
			this.PanelApplication.TabIndex = 1;
			// 
			// RichTextAppHintsDescription
			// 
			this.RichTextAppHintsDescription.Location = new Point(280, 40);
			this.RichTextAppHintsDescription.Name = "RichTextAppHintsDescription";
			this.RichTextAppHintsDescription.ReadOnly = true;
			this.RichTextAppHintsDescription.Size = new Size(288, 280);
			this.RichTextAppHintsDescription.TabIndex = 2;
			this.RichTextAppHintsDescription.Text = "";
			// 
			// ImageLinkScan, ImageLinkAdd, ImageLinkModify, ImageLinkDelete
			// 
			this.ImageLinkScan.Location = new Point(8, 328);
			this.ImageLinkScan.Name = "ImageLinkScan";
			this.ImageLinkScan.Size = new Size(96, 24);
			this.ImageLinkScan.TabIndex = 3;
			this.ImageLinkScan.Text = "Scan...";
			this.ImageLinkScan.Click += new System.EventHandler(this.ImageLinkScan_Click);
			this.ImageLinkAdd.Location = new Point(112, 328);
			this.ImageLinkAdd.Name = "ImageLinkAdd";
			this.ImageLinkAdd.Size = new Size(96, 24);
			this.ImageLinkAdd.TabIndex = 4;
			this.ImageLinkAdd.Text = "Add...";
			this.ImageLinkAdd.Click += new System.EventHandler(this.ImageLinkAdd_Click);
			this.ImageLinkModify.Location = new Point(216, 328);
			this.ImageLinkModify.Name = "ImageLinkModify";
			this.ImageLinkModify.Size = new Size(96, 24);
			this.ImageLinkModify.TabIndex = 5;
			this.ImageLinkModify.Text = "Modify...";
			this.ImageLinkModify.Click += new System.EventHandler(this.ImageLinkModify_Click);
			this.ImageLinkDelete.Location = new Point(320, 328);
			this.ImageLinkDelete.Name = "ImageLinkDelete";
			this.ImageLinkDelete.Size = new Size(96, 24);
			this.ImageLinkDelete.TabIndex = 6;
			this.ImageLinkDelete.Text = "Delete";
			this.ImageLinkDelete.Click += new System.EventHandler(this.ImageLinkDelete_Click);
			// 
			// ImageLinkOk, ImageLinkCancel
			// 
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
			// PanelAppHints
			// 
			this.Controls.AddRange(new Control[] {
				this.CheckBoxAllowAppHints, this.PanelApplication, this.RichTextAppHintsDescription,
				this.ImageLinkScan, this.ImageLinkAdd, this.ImageLinkModify, this.ImageLinkDelete,
				this.ImageLinkOk, this.ImageLinkCancel});
			this.Name = "PanelAppHints";
			this.Size = new Size(576, 400);
			this.Load += new System.EventHandler(this.PanelAppHints_Load);
			this.VisibleChanged += new System.EventHandler(this.PanelAppHints_VisibleChanged);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
