/*
 * A settings panel that edits one application entry in an AppHints database and pushes the chosen
 * graphics modes to the display driver. The host sets DB, AppName and NewApp before showing the
 * panel. Each time the panel becomes visible, it rebuilds the combo boxes from the adapter's
 * capabilities and loads the entry's stored modes into them. On Ok, the name and path are checked
 * and any entries being replaced are removed. The settings are then written to the database, saved
 * to user settings and sent to the driver through the SetAppHints escape before the host returns
 * to the previous sub-panel.
 */
#region
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using SolleNix;
using Matrox.PowerDesk.Settings;
using Matrox.PowerDesk.Escapes;
using Matrox.PowerDesk.Devices;
using Matrox.ResourceManagement;
#endregion

namespace Matrox.PowerDesk.UI {
    public partial class PanelAppHintsSettings : PanelWatermark, ControlSubPanel {
        /// <summary>
        /// True when the panel creates a new entry, which then starts from the default ("") entry's
        /// values instead of loading an existing one.
        /// </summary>
        private bool mNewApp = false;
        private Image mDefaultImage = null;

        /// <summary>
        /// Always the first compatible adapter; it is reassigned each time the panel becomes
        /// visible, and its display name targets every capability, delete and set escape.
        /// </summary>
        private Matrox.PowerDesk.Devices.IPowerDeskCompatibleAdapter mAdapter = null;
        private ControlDescriptionManager mDescManager = null;
        private Matrox.PowerDesk.AppHints.AppHintsDB mDB = null;
        /// <summary>
        /// Name of the entry being edited; the empty string selects the default entry, whose name
        /// and path cannot be changed.
        /// </summary>
        private string mAppName = null;
        /// <summary>
        /// Set when the presets sub-panel is opened, so that the next time this panel becomes
        /// visible it loads mPresetSettings instead of only the database values.
        /// </summary>
        private bool mWaitingForPreset = false;
        /// <summary>
        /// One instance that lives as long as the panel: it is filled from the UI and handed to the
        /// presets panel, then read back when this panel becomes visible again.
        /// </summary>
        private Matrox.PowerDesk.AppHints.ApplicationSettings mPresetSettings = new Matrox.PowerDesk.AppHints.ApplicationSettings();

        #region Controls
        private TextBox TextBoxHintName;
        private TextBox TextBoxAppPath;
        private ImageLink ImageLinkBrowse;
        private ImageLink ImageLinkCancel;
        private ImageLink ImageLinkOk;
        private ImageLink ImageLinkExport;
        private ImageLink ImageLinkImport;
        private ImageLink ImageLinkPresets;
        private Panel PanelSettings;
        private Panel PanelGigacolor;
        private Panel PanelHUD;
        private Panel PanelFlip;
        private Panel PanelAntialiasing;
        private CheckBox CheckBoxHUD;
        private ComboBox ComboBoxFlip;
        private ComboBox ComboBoxTextureFiltering;
        private ComboBox ComboBoxAntialiasing;
        private ComboBox ComboBoxGigacolor;
        private Label LabelAppName;
        private Panel PanelTextureFiltering;
        private Label LabelAppPath;
        private Label LabelPageFlip;
        private Label LabelTextureFiltering;
        private Label LabelAntialiasing;
        private Label LabelGigacolor;
        private System.ComponentModel.Container components = null;
        #endregion

        #region ComboBoxItem
        /// <summary>
        /// Combo box entry whose ToString supplies the shown text, while Tag carries the matching
        /// AppHints enum value that is read back when saving.
        /// </summary>
        private class ComboBoxItem {
            private string mText;
            private object mTag;

            public ComboBoxItem(string text) {
                mText = text;
            }

            public object Tag {
                get {
                    return mTag;
                }
                set {
                    mTag = value;
                }
            }

            public override string ToString() {
                return mText;
            }
        }
        #endregion

        public PanelAppHintsSettings() {
            InitializeComponent();
            // The image comes from this assembly's embedded resources and is returned as the
            // sub-panel's default image.
            mDefaultImage = Matrox.ResourceManagement.SolvitraResourceReader.ReadImage(Assembly.GetExecutingAssembly(), "AppHints.png");
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region ControlSubPanel Implementation
        /// <summary>
        /// Explicit ControlSubPanel members let the host panel read this panel's localized title,
        /// image and description.
        /// </summary>
        string ControlSubPanel.TitleText {
            get {
                return Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelTitle.AppHints");
            }
        }

        Image ControlSubPanel.DefaultImage {
            get {
                return mDefaultImage;
            }
        }

        string ControlSubPanel.DefaultText {
            get {
                return Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Default");
            }
        }
        #endregion

        #region Not for Generation
        // The AppHintsDB to operate on
        public AppHints.AppHintsDB DB {
            set {
                mDB = value;
            }
        }

        // The name of the application to manage or add
        public string AppName {
            set {
                mAppName = value;
            }
        }

        // Indicates if we are adding an application...or not.
        public bool NewApp {
            set {
                mNewApp = value;
            }
        }

        // Closes the panel
        private void ClosePanel() {
            // Assumes the panel sits directly inside a FormControlPanel; any other parent makes
            // this cast throw.
            FormControlPanel parent = (FormControlPanel)this.Parent;
            parent.ShowPreviousSubPanel();
        }
        #endregion

        #region Control Handling Methods
        private void PanelAppHintsSettings_VisibleChanged(object sender, System.EventArgs e) {
            // Runs on every show, not only the first one, so returning from the presets panel or
            // reopening for another entry rebuilds all controls from the current DB and fields.
            if (this.Visible) {
                mAdapter = PowerDeskCompatibleAdapter.All[0];
                InitAllControls();

                // The preset values are applied after InitAllControls, because that call reloads
                // the stored values and would otherwise overwrite them.
                if (mWaitingForPreset) {
                    mWaitingForPreset = false;
                    FillUIWithSettings(mPresetSettings);
                }
            }
        }

        // Initializes all the control to initial values
        private void InitAllControls() {
            // Read the caps to know the available options.
            UpdateControlsFromCaps();

            // By default, enable all...It will be disabled if needed,
            // by specific settings.
            LabelAppName.Enabled = true;
            LabelAppPath.Enabled = true;
            TextBoxHintName.Enabled = true;
            TextBoxHintName.ReadOnly = false;
            TextBoxHintName.Text = "";
            TextBoxAppPath.Enabled = true;
            TextBoxAppPath.ReadOnly = false;
            TextBoxAppPath.Text = "";
            ImageLinkBrowse.Enabled = true;

            AppHints.ApplicationSettings appSettings = null;

            // A new entry shows empty name and path fields and takes its starting modes from the
            // default entry.
            if (mNewApp) {
                // Creating a new hint
                // The default AppName being this: ""
                // First get the "" settings to get the default values.
                appSettings = mDB.GetApplication("");
            } else {
                appSettings = mDB.GetApplication(mAppName);

                if (mAppName == "") {
                    // This is the default, we need to disable the 
                    // name and path fields.
                    LabelAppName.Enabled = false;
                    LabelAppPath.Enabled = false;
                    TextBoxHintName.Enabled = false;
                    TextBoxHintName.ReadOnly = true;
                    TextBoxHintName.Text = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Default");
                    TextBoxAppPath.Enabled = false;
                    TextBoxAppPath.ReadOnly = true;
                    TextBoxAppPath.Text = "";
                    ImageLinkBrowse.Enabled = false;
                } else {
                    // A named entry shows its name and stored executable path; both stay editable,
                    // and saving replaces the old entry rather than renaming it.
                    TextBoxHintName.Text = mAppName;
                    TextBoxAppPath.Text = appSettings.PathName;
                }
            }

            FillUIWithSettings(appSettings);

            // Ok starts disabled after every reload; only SettingsChanged turns it back on.
            ImageLinkOk.Enabled = false;

        }

        // Fills a ApplicationSettings class with selected values in
        // the GUI Controls.
        private void FillSettingsWithUI(AppHints.ApplicationSettings applicationSettings) {
            // A combo box with no selected item, never filled or holding no item for the stored
            // mode, leaves that mode as it is. The Tag holds the matching AppHints enum value set
            // in UpdateControlsFromCaps.
            if (ComboBoxGigacolor.SelectedItem != null)
                applicationSettings.GigacolorMode = (AppHints.GigacolorMode)(((ComboBoxItem)ComboBoxGigacolor.SelectedItem).Tag);
            if (ComboBoxAntialiasing.SelectedItem != null)
                applicationSettings.AntialiasingMode = (AppHints.AntialiasingMode)(((ComboBoxItem)ComboBoxAntialiasing.SelectedItem).Tag);
            if (ComboBoxTextureFiltering.SelectedItem != null)
                applicationSettings.TextureFilteringMode = (AppHints.TextureFilteringMode)(((ComboBoxItem)ComboBoxTextureFiltering.SelectedItem).Tag);
            if (ComboBoxFlip.SelectedItem != null)
                applicationSettings.FlipMode = (AppHints.FlipMode)(((ComboBoxItem)ComboBoxFlip.SelectedItem).Tag);

            // HUD mode is always written from the checkbox, even when PanelHUD is hidden because
            // the adapter lacks the capability.
            if (CheckBoxHUD.Checked)
                applicationSettings.HUDMode = AppHints.HUDMode.On;
            else
                applicationSettings.HUDMode = AppHints.HUDMode.Off;
        }

        // Selects a ComboBox Item
        private void SelectComboBoxItem(ComboBox comboBox, object tag) {
            // Scans every item without stopping, so if two items carried equal tags the last one
            // would win; when none matches, the current selection is left as it was.
            foreach (ComboBoxItem item in comboBox.Items) {

                // Tags and the passed value are boxed enum values, so Equals matches only when
                // both the enum type and the value are the same.
                if (item.Tag.Equals(tag)) {
                    comboBox.SelectedItem = item;
                }
            }
        }

        // Fills the GUI Controls with an ApplicationSettings Values
        private void FillUIWithSettings(AppHints.ApplicationSettings applicationSettings) {
            // If a stored mode is not offered by the current adapter, its combo box keeps its
            // previous selection, and a later save writes that value instead.
            SelectComboBoxItem(ComboBoxGigacolor, applicationSettings.GigacolorMode);
            SelectComboBoxItem(ComboBoxAntialiasing, applicationSettings.AntialiasingMode);
            SelectComboBoxItem(ComboBoxTextureFiltering, applicationSettings.TextureFilteringMode);
            SelectComboBoxItem(ComboBoxFlip, applicationSettings.FlipMode);
            CheckBoxHUD.Checked = (applicationSettings.HUDMode == AppHints.HUDMode.On);
        }

        // Adds an Item in a dropDown.  The Item is added only if the GetAppHintsCapabilities ref object
        // has the parameter set true.
        private void ConditionalAddItem(bool supported, ComboBox comboBox, string text, object tag) {
            // Items are appended in call order, so the order of the calls in
            // UpdateControlsFromCaps fixes the order of the dropdown entries.
            if (supported == true) {
                ComboBoxItem item = new ComboBoxItem(text);
                item.Tag = tag;
                comboBox.Items.Add(item);
            }
        }

        // Initialise all the Controls with values from the Capability escape.
        private void UpdateControlsFromCaps() {
            // Queries the driver for the current adapter's display; each group panel is shown only
            // if at least one of its options is supported.
            GetAppHintsCapabilities caps = new GetAppHintsCapabilities(mAdapter.SafeDisplay.Name);

            PanelGigacolor.Visible = caps.Gigacolor;
            if (PanelGigacolor.Visible) {
                // Lists are cleared only for visible groups; a hidden group keeps whatever items
                // it held before.
                ComboBoxGigacolor.Items.Clear();
                // Off is always offered; inside this branch caps.Gigacolor is true, so On is
                // always added too.
                ConditionalAddItem(true, 
                                   ComboBoxGigacolor, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.GigacolorOff"), 
                                   AppHints.GigacolorMode.Off);
                ConditionalAddItem(caps.Gigacolor, 
                                   ComboBoxGigacolor, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.GigacolorOn"), 
                                   AppHints.GigacolorMode.On);
            }

            // Unlike the other groups, antialiasing has no always-present entry: the list holds
            // exactly the supported options, in this order: FAA 16x app, FAA 16x forced, 4x app,
            // 4x forced, off.
            PanelAntialiasing.Visible = caps.SuperSampling4xByApplication ||
                                        caps.SuperSampling4xForced ||
                                        caps.FAA16xByApplication ||
                                        caps.FAA16xForced ||
                                        caps.AntialiasingOff;

            if (PanelAntialiasing.Visible) {
                ComboBoxAntialiasing.Items.Clear();
                ConditionalAddItem(caps.FAA16xByApplication, 
                                   ComboBoxAntialiasing, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.FAA16xByApplication"), 
                                   AppHints.AntialiasingMode.FAA16App);
                ConditionalAddItem(caps.FAA16xForced, 
                                   ComboBoxAntialiasing, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.FAA16xForced"), 
                                   AppHints.AntialiasingMode.FAA16Forced);
                ConditionalAddItem(caps.SuperSampling4xByApplication, 
                                   ComboBoxAntialiasing, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.SuperSampling4xByApplication"), 
                                   AppHints.AntialiasingMode.SuperSampling4xApp);
                ConditionalAddItem(caps.SuperSampling4xForced, 
                                   ComboBoxAntialiasing, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.SuperSampling4xForced"), 
                                   AppHints.AntialiasingMode.SuperSampling4xForced);
                ConditionalAddItem(caps.AntialiasingOff, 
                                   ComboBoxAntialiasing, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.NoAntialiasing"), 
                                   AppHints.AntialiasingMode.AntialiasingOff);
            }

            PanelTextureFiltering.Visible = caps.AnisotropicForced || caps.TrilinearForced;
            if (PanelTextureFiltering.Visible) {
                ComboBoxTextureFiltering.Items.Clear();
                // Letting the application decide is always offered; trilinear and anisotropic are
                // added only when the driver reports them as forced options.
                ConditionalAddItem(true,
                                   ComboBoxTextureFiltering, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.AppDecideFiltering"), 
                                   AppHints.TextureFilteringMode.AppDecide);
                ConditionalAddItem(caps.TrilinearForced, 
                                   ComboBoxTextureFiltering, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.TrilinearFiltering"), 
                                   AppHints.TextureFilteringMode.Trilinear);
                ConditionalAddItem(caps.AnisotropicForced, 
                                   ComboBoxTextureFiltering, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.AnisotropicFiltering"), 
                                   AppHints.TextureFilteringMode.Anisotropic);
            }

            PanelFlip.Visible = caps.FlipNowForced || caps.FlipOnVBlankForced;
            if (PanelFlip.Visible) {
                ComboBoxFlip.Items.Clear();
                // Same pattern as texture filtering: AppDecide first, then OnVBlank and NoWait
                // only when supported.
                ConditionalAddItem(true,
                                   ComboBoxFlip, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.AppDecideFlip"), 
                                   AppHints.FlipMode.AppDecide);
                ConditionalAddItem(caps.FlipOnVBlankForced, 
                                   ComboBoxFlip, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.FlipOnVBlank"), 
                                   AppHints.FlipMode.OnVBlank);
                ConditionalAddItem(caps.FlipNowForced, 
                                   ComboBoxFlip, 
                                   AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.FlipNow"), 
                                   AppHints.FlipMode.NoWait);
            }

            // Only the HUD checkbox's visibility depends on the capability; its checked state is
            // set elsewhere.
            PanelHUD.Visible = caps.SurroundHUD;
        }
        #endregion

        #region UI Event Handler
        private void ImageLinkOk_Click(object sender, System.EventArgs e) {
            AppHints.ApplicationSettings appSettings;

            // Editing the default entry skips every name and path check, because that entry always
            // exists and only its modes are editable.
            if ((mNewApp == false) && (mAppName == "")) {
                // Changes the "" settings.
                // The first one is a special case, since we cannot change
                // the name and the path.  We get the settings, which are by
                // definition always in the DB (default), fills them with the
                // UI, and about already.
                appSettings = mDB.GetApplication("");
            } else {
                // Check for emptyness.
                if (this.TextBoxHintName.Text == "") {
                    string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.EmptyAppName.Msg");
                    string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.EmptyAppName.Caption");

                    MessageBox.Show(msg, caption, MessageBoxButtons.OK);
                    return;
                }
                // Check for duplicatas.
                // We have to check if we are adding a new application or
                // modifying an old one.  In both case, since we cannot rename
                // an app, we know that we are adding one.

                ArrayList mustBeDeleted = new ArrayList();

                if (mNewApp == false) {
                    mustBeDeleted.Add(mAppName);
                }

                // Example: editing "A" with the name changed to "B", where "B" already exists: the
                // list is ["A"], "B" is not in it, so the user is asked; Yes makes it ["A","B"]
                // and both are later removed.
                if ((mDB.GetApplication(this.TextBoxHintName.Text) != null)
                    && (mustBeDeleted.Contains(this.TextBoxHintName.Text) == false)) {
                    // We have duplicates...
                    string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.HintExist.Msg");
                    string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.HintExist.Caption");

                    if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                        mustBeDeleted.Add(this.TextBoxHintName.Text);
                    } else {
                        return;
                    }
                }

                // Again, we have to check if we are adding or changing one.
                foreach (string appName in mDB.GetApplicationsName()) {
                    if (mDB.GetApplication(appName).PathName == this.TextBoxAppPath.Text) {
                        if (mustBeDeleted.Contains(appName) == false) {
                            string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.AppExist.Msg");
                            string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.AppExist.Caption");

                            if (MessageBox.Show(msg, caption, MessageBoxButtons.YesNo) == DialogResult.Yes) {
                                mustBeDeleted.Add(appName);
                            } else {
                                return;
                            }
                        }
                    }
                }

                if (this.TextBoxAppPath.Text == "") {
                    string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.EmptyAppPath.Msg");
                    string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.EmptyAppPath.Caption");

                    MessageBox.Show(msg, caption, MessageBoxButtons.OK);
                    return;
                }

                // Check for a valid App Path.
                FileInfo fileInfo = new FileInfo(this.TextBoxAppPath.Text);

                if (fileInfo.Exists == false) {
                    string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.InvalidPath.Msg");
                    string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.InvalidPath.Caption");

                    MessageBox.Show(msg, caption, MessageBoxButtons.OK);
                    return;
                }

                // Let's see what to remove...
                DeleteAppHints deleteEscape = new DeleteAppHints(mAdapter.SafeDisplay.Name);

                // Each entry is first removed from the driver by its stored path and then from the
                // database; the path must be read before the database delete.
                foreach (string appName in mustBeDeleted) {
                    deleteEscape.Delete(mDB.GetApplication(appName).PathName);
                    mDB.DeleteApplication(appName);
                }

                // Now, we create a new settings...
                appSettings = mDB.AddApplication(this.TextBoxHintName.Text);
                appSettings.PathName = this.TextBoxAppPath.Text;
            }

            FillSettingsWithUI(appSettings);
            // The whole database is persisted to user settings before the driver is told, so the
            // saved state is written even if the escape that follows fails.
            mDB.Save(UserSettings.GetSettingsEditor());

            SetAppHints setAppHintsEscape = new SetAppHints(mAdapter.SafeDisplay.Name);
            // The driver keys hints by executable path, not by the display name shown in the
            // panel.
            setAppHintsEscape.AppName = appSettings.PathName;

            // Enum values are passed as their integer values, so the AppHints enums must match the
            // numbers the escape expects.
            setAppHintsEscape.GigacolorMode = (int)appSettings.GigacolorMode;
            setAppHintsEscape.AntialiasingMode = (int)appSettings.AntialiasingMode;
            setAppHintsEscape.TextureFilteringMode = (int)appSettings.TextureFilteringMode;
            setAppHintsEscape.FlipMode = (int)appSettings.FlipMode;
            setAppHintsEscape.HUDMode = (int)appSettings.HUDMode;

            setAppHintsEscape.Apply();

            ClosePanel();

        }

        private void ImageLinkCancel_Click(object sender, System.EventArgs e) {
            // Leaves without writing anything; unsaved edits are lost, and the next show reloads
            // from the database.
            ClosePanel();
        }

        private void ImageLinkBrowse_Click(object sender, System.EventArgs e) {
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Title = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Browse.Title");
            fileDlg.Filter = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.File.Exe");
            if (fileDlg.ShowDialog() == DialogResult.OK) {
                // Only the path text box changes; the path is validated when Ok is pressed.
                this.TextBoxAppPath.Text = fileDlg.FileName;
            }
        }

        private void ImageLinkExport_Click(object sender, System.EventArgs e) {
            // Only the modes are exported: the fresh settings object never receives the entry's
            // name or path.
            AppHints.ApplicationSettings appSettings = new AppHints.ApplicationSettings();

            FillSettingsWithUI(appSettings);

            SaveFileDialog fileDlg = new SaveFileDialog();
            fileDlg.Filter = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.File.Mas");
            if (fileDlg.ShowDialog() == DialogResult.OK) {
                FileSettingsEditor editor = new FileSettingsEditor(fileDlg.FileName);
                appSettings.Save(editor);
            }
        }

        private void ImageLinkImport_Click(object sender, System.EventArgs e) {
            OpenFileDialog fileDlg = new OpenFileDialog();
            fileDlg.Filter = Matrox.PowerDesk.AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.File.Mas");
            if (fileDlg.ShowDialog() == DialogResult.OK) {
                try {
                    // Any exception, whether opening the file, parsing it or applying the values,
                    // lands in the catch and shows the invalid-file message.
                    FileSettingsEditor editor = new FileSettingsEditor(fileDlg.FileName);
                    AppHints.ApplicationSettings appSettings = AppHints.ApplicationSettings.FromReader(editor);
                    // Might throw an exception
                    FillUIWithSettings(appSettings);
                } catch {
                    string msg = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.InvalidFile.Msg");
                    string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.InvalidFile.Caption");
                    MessageBox.Show(msg, caption, MessageBoxButtons.OK);
                }
            }
        }

        private void SettingsChanged(object sender, System.EventArgs e) {
            // Shared handler for control changes; InitAllControls disables Ok again, so it is
            // enabled only after a change made following a reload.
            ImageLinkOk.Enabled = true;
        }

        private void ImageLinkPresets_Click(object sender, System.EventArgs e) {
            FormControlPanel parent = (FormControlPanel)this.Parent;
            // The presets panel is added to the host before it is looked up, so the cast after
            // FindSubPanel expects an instance to exist.
            parent.AddPanel(typeof(PanelPresets));

            PanelPresets panel = (PanelPresets)parent.FindSubPanel(typeof(PanelPresets));
            // The current UI choices are copied into the shared preset object before it is handed
            // over, so the presets panel starts from what the user has selected.
            FillSettingsWithUI(mPresetSettings);
            panel.Application = mPresetSettings;
            // Must be set before switching panels: hiding and later showing this panel calls
            // VisibleChanged, which consumes the flag and applies the preset values.
            mWaitingForPreset = true;

            parent.ShowSubPanel(typeof(PanelPresets));
        }


        private void PanelAppHintsSettings_Load(object sender, System.EventArgs e) {
            FormControlPanel parent = (FormControlPanel)this.Parent;
            // The parent's description manager is cached here; each AddControl call ties a control
            // to its localized help text.
            mDescManager = parent.ControlDescriptionManager;

            string descHintName = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.HintName");
            string descAppPath = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.AppPath");
            string descBrowse = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Browse");
            string descGigacolor = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Gigacolor");
            string descAntialiasing = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Antialiasing");
            string descTextureFiltering = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.TextureFiltering");
            string descFlip = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Flip");
            string descHUD = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.HUD");
            string descPresets = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Presets");
            string descImport = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Import");
            string descExport = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Export");
            string descOk = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Ok");
            string descCancel = AppHints.StaticManagers.StringManager.GetString("PanelAppHintsSettings.Description.Cancel");

            // Each label and its input share one description, so pointing at either one shows the
            // same text.
            mDescManager.AddControl(this.LabelAppName, descHintName);
            mDescManager.AddControl(this.TextBoxHintName, descHintName);

            mDescManager.AddControl(this.LabelAppPath, descAppPath);
            mDescManager.AddControl(this.TextBoxAppPath, descAppPath);
            mDescManager.AddControl(this.ImageLinkBrowse, descBrowse);

            mDescManager.AddControl(this.LabelGigacolor, descGigacolor);
            mDescManager.AddControl(this.ComboBoxGigacolor, descGigacolor);

            mDescManager.AddControl(this.LabelAntialiasing, descAntialiasing);
            mDescManager.AddControl(this.ComboBoxAntialiasing, descAntialiasing);

            mDescManager.AddControl(this.LabelTextureFiltering, descTextureFiltering);
            mDescManager.AddControl(this.ComboBoxTextureFiltering, descTextureFiltering);

            mDescManager.AddControl(this.LabelPageFlip, descFlip);
            mDescManager.AddControl(this.ComboBoxFlip, descFlip);

            mDescManager.AddControl(this.CheckBoxHUD, descHUD);

            mDescManager.AddControl(this.ImageLinkPresets, descPresets);
            mDescManager.AddControl(this.ImageLinkImport, descImport);
            mDescManager.AddControl(this.ImageLinkExport, descExport);
            mDescManager.AddControl(this.ImageLinkOk, descOk);
            mDescManager.AddControl(this.ImageLinkCancel, descCancel);
        }
        #endregion
    }
}
