/*
 * A sub panel that loads preset application settings from Presets.dat beside the executable and
 * lists those of the type chosen with the Games or Applications radio button. Selecting a preset
 * shows its RTF summary, and OK passes that preset to the Update method of the ApplicationSettings
 * given through the Application property before returning to the previous sub panel. The panel
 * must sit directly in a FormControlPanel, because Load and ClosePanel cast Parent to that type.
 * Application must be set before OK is clicked. Each time the panel becomes visible, the list is
 * rebuilt from the database loaded in the constructor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Reflection;

using Matrox.PowerDesk.Settings;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.AppHints;

namespace Matrox.PowerDesk.UI
{
	public partial class PanelPresets : SolleNix.PanelWatermark, ControlSubPanel
    {
        #region Member's Variables

        /// <summary>
        /// Loaded once in the constructor; when it is null, the preset controls are disabled as the
        /// panel is shown.
        /// </summary>
        private AppHintsDB mDB = null;
        /// <summary>
        /// The settings object that OK updates; only the Application setter assigns it.
        /// </summary>
        private ApplicationSettings mSettingsToModify = null;
        private Image mDefaultImage = null;

        /// <summary>
        /// Taken from the parent FormControlPanel on Load; it maps each control to its description
        /// text.
        /// </summary>
        private ControlDescriptionManager mDescManager = null;
        private IPowerDeskCompatibleAdapter mAdapter = null;

        #endregion

        #region Properties

        /// <summary>
        /// Write-only, so the panel cannot report which settings it was given.
        /// </summary>
        public ApplicationSettings Application
        {
            set { mSettingsToModify = value; }
        }

        #endregion

        private SolleNix.ImageLink ImageLinkCancel;
        private SolleNix.ImageLink ImageLinkOK;
        private System.Windows.Forms.GroupBox GroupBoxAppType;
        private System.Windows.Forms.RadioButton RadioButtonApplications;
        private System.Windows.Forms.RadioButton RadioButtonGames;
        private System.Windows.Forms.ListBox ListBoxPresets;
        private System.Windows.Forms.RichTextBox RichTextBoxSummary; private System.Windows.Forms.Panel PanelPreset;
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        #region Constructor / Disposer

		public PanelPresets()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // The presets file is looked up in the directory of the running executable.
            FileInfo location = new FileInfo(System.Windows.Forms.Application.ExecutablePath);
            FileSettingsReader fileSettingsReader;
            // DirectoryName keeps a trailing backslash only for a root directory, for example
            // "C:\", so this check yields "C:\Presets.dat" instead of "C:\\Presets.dat".
            if (location.DirectoryName.EndsWith("\\"))
            {
                fileSettingsReader = new FileSettingsReader(location.DirectoryName + "Presets.dat");
            }
            else
            {
                fileSettingsReader = new FileSettingsReader(location.DirectoryName + "\\Presets.dat");
            }

            // The file is read once here, so changes to it appear only in a newly created panel.
            mDB = AppHintsDB.FromReader(fileSettingsReader);
            mDefaultImage = Matrox.ResourceManagement.SolvitraResourceReader.ReadImage(Assembly.GetExecutingAssembly(), "AppHints.png");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

        #endregion

        #region ControlSubPanel

        string ControlSubPanel.TitleText
        {
            get
            {
                return Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelTitle.AppHints");
            }
        }

        Image ControlSubPanel.DefaultImage
        {
            get
            {
                return mDefaultImage;
            }
        }

        string ControlSubPanel.DefaultText
        {
            get
            {
                return Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Default");
            }
        }

        #endregion

        #region controls events handlers

        private void PanelPresets_Load(object sender, System.EventArgs e)
        {
            // The panel is expected to be hosted directly in a FormControlPanel; any other parent
            // makes this cast throw.
            FormControlPanel controlPanel = (FormControlPanel)this.Parent;
            mDescManager = controlPanel.ControlDescriptionManager;

            string gameText = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.Game");
            string appText = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.App");
            string okText = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.Ok");
            string cancelText = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.Cancel");
            string appListText = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.ApplicationList");
            string summary = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelPresets.Description.Summary");
                        
            // Registers a localized description for each interactive control with the parent's
            // description manager.
            mDescManager.AddControl(RadioButtonGames, gameText);
            mDescManager.AddControl(RadioButtonApplications, appText);
            mDescManager.AddControl(ListBoxPresets, appListText);
            mDescManager.AddControl(ImageLinkOK, okText);
            mDescManager.AddControl(ImageLinkCancel, cancelText);
            mDescManager.AddControl(RichTextBoxSummary, summary);
        }

        private void ClosePanel()
        {
            FormControlPanel controlPanel = (FormControlPanel)this.Parent;
            controlPanel.ShowPreviousSubPanel();
        }

        private void PanelPresets_VisibleChanged(object sender, System.EventArgs e)
        {
            // Reacts only when the panel is shown, so hiding it leaves the list and summary
            // untouched.
            if (this.Visible)
            {
                mAdapter = PowerDeskCompatibleAdapter.All[0];
                if (mDB == null)
                {
                    string message = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("Error.PresetsNotFound");
                    string messageTitle = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("Error.Error");
                    // With no database, OK and both type buttons are disabled, since their
                    // handlers read mDB.
                    MessageBox.Show(this, message, messageTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    ImageLinkOK.Enabled = false;
                    RadioButtonApplications.Enabled = false;
                    RadioButtonGames.Enabled = false;
                }
                else
                {
                    UpdateListOfPresets();
                }
            }
        }

        private void ImageLinkCancel_Click(object sender, System.EventArgs e)
        {
            ClosePanel();
        }

        private void ImageLinkOK_Click(object sender, System.EventArgs e)
        {
            // The selected list entry is a preset name and is used as the key into the database.
            ApplicationSettings app = mDB.GetApplication((string)ListBoxPresets.SelectedItem);
            mSettingsToModify.Update(app);
            ClosePanel();
        }
        #endregion

        void UpdateListOfPresets()
        {
            ApplicationType appType;

            // The Applications button maps to the Cad type, and every other state, including
            // neither button checked, maps to Game.
            if (RadioButtonApplications.Checked)
            {
                appType = ApplicationType.Cad;
            }
            else
            {
                appType = ApplicationType.Game;
            }


            // The list is cleared first so that switching type does not mix entries of both types.
            ListBoxPresets.Items.Clear();
            foreach (string appName in mDB.GetApplicationsName())
			{
                if (mDB.GetApplication(appName).ApplicationType == appType)
                {
					ListBoxPresets.Items.Add(appName);
                }
			}
            // Selecting index 0 needs at least one matching preset and shows the first preset's
            // summary.
            ListBoxPresets.SelectedIndex = 0;
            UpdateSummary();
        }

        void UpdateSummary()
        {
            // Reads the name of the currently selected preset and looks it up again in the
            // database.
            ApplicationSettings app = mDB.GetApplication((string)ListBoxPresets.SelectedItem);
            // Replaces the whole summary box with the preset's RTF text.
            RichTextBoxSummary.Rtf = app.Rtf;
        }

        /// <summary>
        /// Rebuilds the preset list for the newly chosen application type.
        /// </summary>
        private void ApplicationTypeChanged(object sender, System.EventArgs e)
        {
            UpdateListOfPresets();
        }

        /// <summary>
        /// Keeps the summary in step with the selected preset.
        /// </summary>
        private void ListBoxPresets_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            UpdateSummary();
        }
    }

}
