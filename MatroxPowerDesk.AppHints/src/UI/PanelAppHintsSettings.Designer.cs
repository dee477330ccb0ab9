using System.Drawing;
using System.Windows.Forms;
using SolleNix;

namespace Matrox.PowerDesk.UI {
    public partial class PanelAppHintsSettings {
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.LabelAppName = new Label();
            this.TextBoxHintName = new TextBox();
            this.LabelAppPath = new Label();
            this.TextBoxAppPath = new TextBox();
            this.ImageLinkBrowse = new ImageLink();
            this.PanelSettings = new Panel();
            this.PanelGigacolor = new Panel();
            this.LabelGigacolor = new Label();
            this.ComboBoxGigacolor = new ComboBox();
            this.PanelAntialiasing = new Panel();
            this.LabelAntialiasing = new Label();
            this.ComboBoxAntialiasing = new ComboBox();
            this.PanelTextureFiltering = new Panel();
            this.LabelTextureFiltering = new Label();
            this.ComboBoxTextureFiltering = new ComboBox();
            this.PanelFlip = new Panel();
            this.LabelPageFlip = new Label();
            this.ComboBoxFlip = new ComboBox();
            this.PanelHUD = new Panel();
            this.CheckBoxHUD = new CheckBox();
            this.ImageLinkPresets = new ImageLink();
            this.ImageLinkImport = new ImageLink();
            this.ImageLinkExport = new ImageLink();
            this.ImageLinkOk = new ImageLink();
            this.ImageLinkCancel = new ImageLink();
            this.PanelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // Application name and path
            // 
            this.LabelAppName.Location = new Point(8, 11);
            this.LabelAppName.Name = "LabelAppName";
            this.LabelAppName.Size = new Size(120, 20);
            this.LabelAppName.Text = "Hint name:";
            this.TextBoxHintName.Location = new Point(136, 8);
            this.TextBoxHintName.Name = "TextBoxHintName";
            this.TextBoxHintName.Size = new Size(328, 20);
            this.TextBoxHintName.TabIndex = 0;
            this.TextBoxHintName.TextChanged += new System.EventHandler(this.SettingsChanged);
            this.LabelAppPath.Location = new Point(8, 43);
            this.LabelAppPath.Name = "LabelAppPath";
            this.LabelAppPath.Size = new Size(120, 20);
            this.LabelAppPath.Text = "Application:";
            this.TextBoxAppPath.Location = new Point(136, 40);
            this.TextBoxAppPath.Name = "TextBoxAppPath";
            this.TextBoxAppPath.Size = new Size(328, 20);
            this.TextBoxAppPath.TabIndex = 1;
            this.TextBoxAppPath.TextChanged += new System.EventHandler(this.SettingsChanged);
            this.ImageLinkBrowse.Location = new Point(472, 38);
            this.ImageLinkBrowse.Name = "ImageLinkBrowse";
            this.ImageLinkBrowse.Size = new Size(96, 24);
            this.ImageLinkBrowse.TabIndex = 2;
            this.ImageLinkBrowse.Text = "Browse...";
            this.ImageLinkBrowse.Click += new System.EventHandler(this.ImageLinkBrowse_Click);
            // 
            // PanelSettings: one row a hint
            // 
            this.LabelGigacolor.Location = new Point(0, 3);
            this.LabelGigacolor.Size = new Size(160, 20);
            this.LabelGigacolor.Text = "Gigacolor:";
            this.ComboBoxGigacolor.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxGigacolor.Location = new Point(168, 0);
            this.ComboBoxGigacolor.Size = new Size(280, 21);
            this.ComboBoxGigacolor.SelectedIndexChanged += new System.EventHandler(this.SettingsChanged);
            this.PanelGigacolor.Controls.AddRange(new Control[] { this.LabelGigacolor, this.ComboBoxGigacolor });
            this.PanelGigacolor.Location = new Point(0, 0);
            this.PanelGigacolor.Size = new Size(560, 28);
            this.LabelAntialiasing.Location = new Point(0, 3);
            this.LabelAntialiasing.Size = new Size(160, 20);
            this.LabelAntialiasing.Text = "Antialiasing:";
            this.ComboBoxAntialiasing.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxAntialiasing.Location = new Point(168, 0);
            this.ComboBoxAntialiasing.Size = new Size(280, 21);
            this.ComboBoxAntialiasing.SelectedIndexChanged += new System.EventHandler(this.SettingsChanged);
            this.PanelAntialiasing.Controls.AddRange(new Control[] { this.LabelAntialiasing, this.ComboBoxAntialiasing });
            this.PanelAntialiasing.Location = new Point(0, 32);
            this.PanelAntialiasing.Size = new Size(560, 28);
            this.LabelTextureFiltering.Location = new Point(0, 3);
            this.LabelTextureFiltering.Size = new Size(160, 20);
            this.LabelTextureFiltering.Text = "Texture filtering:";
            this.ComboBoxTextureFiltering.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxTextureFiltering.Location = new Point(168, 0);
            this.ComboBoxTextureFiltering.Size = new Size(280, 21);
            this.ComboBoxTextureFiltering.SelectedIndexChanged += new System.EventHandler(this.SettingsChanged);
            this.PanelTextureFiltering.Controls.AddRange(new Control[] { this.LabelTextureFiltering, this.ComboBoxTextureFiltering });
            this.PanelTextureFiltering.Location = new Point(0, 64);
            this.PanelTextureFiltering.Size = new Size(560, 28);
            this.LabelPageFlip.Location = new Point(0, 3);
            this.LabelPageFlip.Size = new Size(160, 20);
            this.LabelPageFlip.Text = "Page flipping:";
            this.ComboBoxFlip.DropDownStyle = ComboBoxStyle.DropDownList;
            this.ComboBoxFlip.Location = new Point(168, 0);
            this.ComboBoxFlip.Size = new Size(280, 21);
            this.ComboBoxFlip.SelectedIndexChanged += new System.EventHandler(this.SettingsChanged);
            this.PanelFlip.Controls.AddRange(new Control[] { this.LabelPageFlip, this.ComboBoxFlip });
            this.PanelFlip.Location = new Point(0, 96);
            this.PanelFlip.Size = new Size(560, 28);
            this.CheckBoxHUD.Location = new Point(0, 0);
            this.CheckBoxHUD.Size = new Size(448, 24);
            this.CheckBoxHUD.Text = "Show the heads-up display";
            this.CheckBoxHUD.CheckedChanged += new System.EventHandler(this.SettingsChanged);
            this.PanelHUD.Controls.Add(this.CheckBoxHUD);
            this.PanelHUD.Location = new Point(0, 128);
            this.PanelHUD.Size = new Size(560, 28);
            this.PanelSettings.Controls.AddRange(new Control[] {
                this.PanelGigacolor, this.PanelAntialiasing, this.PanelTextureFiltering, this.PanelFlip, this.PanelHUD});
            this.PanelSettings.Location = new Point(8, 80);
            this.PanelSettings.Name = "PanelSettings";
            this.PanelSettings.Size = new Size(560, 160);
            this.PanelSettings.TabIndex = 3;
            // 
            // Image links
            // 
            this.ImageLinkPresets.Location = new Point(8, 256);
            this.ImageLinkPresets.Name = "ImageLinkPresets";
            this.ImageLinkPresets.Size = new Size(96, 24);
            this.ImageLinkPresets.TabIndex = 4;
            this.ImageLinkPresets.Text = "Presets...";
            this.ImageLinkPresets.Click += new System.EventHandler(this.ImageLinkPresets_Click);
            this.ImageLinkImport.Location = new Point(112, 256);
            this.ImageLinkImport.Name = "ImageLinkImport";
            this.ImageLinkImport.Size = new Size(96, 24);
            this.ImageLinkImport.TabIndex = 5;
            this.ImageLinkImport.Text = "Import...";
            this.ImageLinkImport.Click += new System.EventHandler(this.ImageLinkImport_Click);
            this.ImageLinkExport.Location = new Point(216, 256);
            this.ImageLinkExport.Name = "ImageLinkExport";
            this.ImageLinkExport.Size = new Size(96, 24);
            this.ImageLinkExport.TabIndex = 6;
            this.ImageLinkExport.Text = "Export...";
            this.ImageLinkExport.Click += new System.EventHandler(this.ImageLinkExport_Click);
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
            // PanelAppHintsSettings
            // 
            this.Controls.AddRange(new Control[] {
                this.LabelAppName, this.TextBoxHintName, this.LabelAppPath, this.TextBoxAppPath, this.ImageLinkBrowse,
                this.PanelSettings, this.ImageLinkPresets, this.ImageLinkImport, this.ImageLinkExport,
                this.ImageLinkOk, this.ImageLinkCancel});
            this.Name = "PanelAppHintsSettings";
            this.Size = new Size(576, 400);
            this.Load += new System.EventHandler(this.PanelAppHintsSettings_Load);
            this.VisibleChanged += new System.EventHandler(this.PanelAppHintsSettings_VisibleChanged);
            this.PanelSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
