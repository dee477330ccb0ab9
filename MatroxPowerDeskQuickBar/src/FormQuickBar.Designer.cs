using System.Reflection;
using Matrox.ResourceManagement;

namespace Matrox.PowerDesk.QuickBar
{
	public partial class FormQuickBar
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ImageLinkShowDesktop = new SolleNix.ImageLink();
			this.ToolTipShowDesktop = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// ImageLinkShowDesktop
			// 
			this.ImageLinkShowDesktop.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ImageLinkShowDesktop.Image = SolvitraResourceReader.ReadImage(Assembly.GetExecutingAssembly(), "ShowDesktop.png");
			this.ImageLinkShowDesktop.Name = "ImageLinkShowDesktop";
			this.ImageLinkShowDesktop.TabIndex = 0;
			this.ImageLinkShowDesktop.Text = "Desktop";
			this.ToolTipShowDesktop.SetToolTip(this.ImageLinkShowDesktop, "Show the desktop");
			this.ImageLinkShowDesktop.Click += new System.EventHandler(this.ImageLinkShowDesktop_Click);
			// 
			// FormQuickBar
			// 
			this.ClientSize = new System.Drawing.Size(32, 32);
			this.Controls.Add(this.ImageLinkShowDesktop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormQuickBar";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.TopMost = true;
			this.Load += new System.EventHandler(this.FormQuickBar_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
