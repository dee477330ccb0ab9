/*
 * Shows a control-panel page that lists per-application 3D hint settings for the first compatible
 * adapter and lets the user turn hints on or off globally and enable, add, modify, scan for or
 * delete application entries. Each time the page becomes visible it reloads the application
 * database from user settings, seeding a default entry named "" from the driver if nothing is
 * stored, and then rebuilds the list. Each list row is a Panel whose Tag holds the application
 * name, and mSelectedAppName marks the highlighted row. OK pushes the changed per-application
 * enable states to the driver, saves the database, registers or removes the hook, and offers a
 * restart when the global state differs from the one read at construction.
 */
namespace Matrox.PowerDesk.UI
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Runtime.InteropServices;
	using System.Resources;
	using System.Reflection;
	using Matrox.PowerDesk;
	using Matrox.PowerDesk.Escapes;
	using Matrox.PowerDesk.Devices;
	using Matrox.PowerDesk.Settings;
	using Matrox.PowerDesk.AppHints;
	using AppHints = Matrox.PowerDesk.AppHints; 

    /// <summary>
    /// Class CODE_3DAPPHINTS_PANEL
    /// </summary>
    [PanelQualityAndPerfAndGamesOverride]
    public partial class PanelAppHints : SolleNix.PanelWatermark, ControlSubPanel
	{
		// Common dll imports
		[DllImport( "3DAppHook.dll", CallingConvention=CallingConvention.StdCall)]
		private static extern bool AddHookToRegistry();
		[DllImport( "3DAppHook.dll", CallingConvention=CallingConvention.StdCall)]
		private static extern bool RemoveHookFromRegistry();
		/// <summary>
		/// Read in the constructor for both enable-state fields, after OK to resync the checkbox
		/// with what actually got registered, and on Cancel to discard an unsaved toggle.
		/// </summary>
		[DllImport( "3DAppHook.dll", CallingConvention=CallingConvention.StdCall)]
		private static extern bool IsHookRegistered(); 

		/// <summary>
		/// Interface CODE_CONTROLSUBPANEL members
		/// </summary>
		string ControlSubPanel.TitleText
		{
			get
			{
				return AppHints.StaticManagers.StringManager.GetString("PanelTitle.AppHints");
			}
		}

		Image ControlSubPanel.DefaultImage
		{
			get
			{
				// Loaded once in the constructor from an embedded image resource.
				return mDefaultImage;
			}
		}

		string ControlSubPanel.DefaultText
		{
			get
			{
				return AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Default");
			}
		}

		private Image mDefaultImage = null;

		private ControlDescriptionManager mDescManager = null;

		private IPowerDeskCompatibleAdapter mAdapter = null;
		/// <summary>
		/// Hook registration at construction time; OK compares the checkbox against it to decide
		/// whether to offer a restart.
		/// </summary>
		private bool mInitialEnableState;
		/// <summary>
		/// Keeps the global checkbox value while the page is hidden, so VisibleChanged can restore
		/// it; Cancel resets it from the registry.
		/// </summary>
		private bool mEnableState;
		/// <summary>
		/// The empty name selects the default entry, which is also the fallback after a delete or
		/// when the selected entry vanished.
		/// </summary>
		private string mSelectedAppName = "";
		private AppHints.AppHintsDB mDB = null;

		private static Color mSelectedColor = SystemColors.Highlight;
		private static Color mSelectedFontColor = SystemColors.HighlightText;
		/// <summary>
		/// Row height in pixels; rows are stacked at multiples of it, so the third row sits at y =
		/// 40.
		/// </summary>
		private static int mPanelHeight = 20;
		/// <summary>
		/// Also used as the label's x offset, so default-row labels line up with labels that follow
		/// a checkbox.
		/// </summary>
		private static int mCheckBoxWidth = 16;
		private static Font mRegularFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Regular); 
		private static Font mDefaultFont = new Font("Microsoft Sans Serif", 9.75f, FontStyle.Italic); 

		#region command processing methods

		private void PanelAppHints_Load(object sender, System.EventArgs e)
		{
			// The cast assumes the page is hosted directly in a FormControlPanel; the same holds
			// in every handler that reads Parent.
			FormControlPanel f = (FormControlPanel)this.Parent;
			mDescManager = f.ControlDescriptionManager;

			string allowAppHints = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.AllowAppHints");
			string scan = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Scan");
			string add = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Add");
			string modify = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Modify");
			string delete = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Delete");
			string cancel = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.Cancel");
			string appList = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.AppList");
			string appDescription = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.AppDescription");
			string ok = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.OK");

			// Registers the hover description for each static control; generated rows register
			// their own in UpdateListOfApplication.
			mDescManager.AddControl(this.CheckBoxAllowAppHints, allowAppHints);
			mDescManager.AddControl(this.PanelApplication, appList);
			mDescManager.AddControl(this.RichTextAppHintsDescription, appDescription);
			mDescManager.AddControl(this.ImageLinkScan, scan);
			mDescManager.AddControl(this.ImageLinkAdd, add);
			mDescManager.AddControl(this.ImageLinkModify, modify);
			mDescManager.AddControl(this.ImageLinkDelete, delete);
			mDescManager.AddControl(this.ImageLinkCancel, cancel);
			mDescManager.AddControl(this.ImageLinkOk, ok);

		}

		private void ClosePanel()
		{
			FormControlPanel f = (FormControlPanel)this.Parent;
			f.ShowPreviousSubPanel();
		}

		private void PanelAppHints_VisibleChanged(object sender, System.EventArgs e)
		{
			if (Visible)
			{
				mAdapter = PowerDeskCompatibleAdapter.All[0];
	
				// Get the applications from all user
				// The list is reloaded from user settings every time the panel is shown, so
				// changes saved by another user appear here.
				mDB = AppHintsDB.FromReader(UserSettings.GetSettingsEditor());
				// No stored database: build one with a default entry whose modes come from the
				// driver's current hints (GetHints with an empty name), cast from int to the enum
				// types. It is written to settings only later, by OK or Delete.
				if (mDB == null)
				{
					mDB = new AppHintsDB();
					GetAppHints gah = new GetAppHints(mAdapter.SafeDisplay.Name);
					gah.GetHints("");
					ApplicationSettings app = mDB.AddApplication("");
					app.PathName = "";
					app.Enabled = true;
					app.GigacolorMode = (GigacolorMode)gah.GigacolorMode;
					app.AntialiasingMode = (AntialiasingMode)gah.AntialiasingMode;
					app.TextureFilteringMode = (TextureFilteringMode)gah.TextureFilteringMode;
					app.FlipMode = (FlipMode)gah.FlipMode;
					app.HUDMode = (HUDMode)gah.HUDMode;
				}
				// UpdateSummary reads the selected entry's Rtf, so the selection must name an
				// entry that exists in the reloaded database.
				if (mDB.GetApplication(mSelectedAppName) == null)
				{
					// The current selected application has been deleted by another user!
					mSelectedAppName = "";
				}

				// Assigning a different value raises CheckedChanged, which already rebuilds; the
				// explicit call below covers the case where the value is unchanged.
				CheckBoxAllowAppHints.Checked = mEnableState;
				UpdateAllControls();
			}
		}

		private void ImageLinkScan_Click(object sender, System.EventArgs e)
		{
			FormControlPanel fcp = (FormControlPanel)this.Parent;
			fcp.AddPanel(typeof(PanelApplicationScan));
			PanelApplicationScan ps = (PanelApplicationScan)fcp.FindSubPanel(typeof(PanelApplicationScan));
			// The scan page gets this page's in-memory database instance.
			ps.AppDB = mDB;
			fcp.ShowSubPanel(typeof(PanelApplicationScan));
		}

		private void ImageLinkAdd_Click(object sender, System.EventArgs e)
		{
			FormControlPanel f = (FormControlPanel)this.Parent;
			f.AddPanel(typeof(PanelAppHintsSettings));
			PanelAppHintsSettings ahs = (PanelAppHintsSettings)f.FindSubPanel(typeof(PanelAppHintsSettings));
			ahs.DB = mDB;
			// No AppName is passed for a new entry; the settings page is told it is creating one.
			ahs.NewApp = true;
			f.ShowSubPanel(typeof(PanelAppHintsSettings));
		}

		private void ImageLinkModify_Click(object sender, System.EventArgs e)
		{
			FormControlPanel f = (FormControlPanel)this.Parent;
			f.AddPanel(typeof(PanelAppHintsSettings));
			PanelAppHintsSettings ahs = (PanelAppHintsSettings)f.FindSubPanel(typeof(PanelAppHintsSettings));
			ahs.DB = mDB;
			// The name may be "", since Modify is never disabled, so the default entry can be
			// edited.
			ahs.AppName = mSelectedAppName;
			ahs.NewApp = false;
			f.ShowSubPanel(typeof(PanelAppHintsSettings));
		}

		private void ImageLinkDelete_Click(object sender, System.EventArgs e)
		{
			//Show confirmative dialog
			string message = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.DeleteDlg.Msg");
			string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.DeleteDlg.Caption");
			if (MessageBox.Show(message.Replace("%s",mSelectedAppName), caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// 1. delete actual registry entries.
				DeleteAppHints dah = new DeleteAppHints(mAdapter.SafeDisplay.Name);
				// Driver hints are removed by path before the entry disappears from the database,
				// because the path is only reachable through the entry.
				dah.Delete(mDB.GetApplication(mSelectedAppName).PathName);

				// 2. delete from memory database and user settings database.
				mDB.DeleteApplication(mSelectedAppName);

				foreach (Panel p in PanelApplication.Controls)
				{
					if ((string)p.Tag == mSelectedAppName)
					{
						// Breaking right after Remove means the loop never goes on over a changed
						// collection.
						PanelApplication.Controls.Remove(p);
						break;
					}
				}

				// Selection falls back to the default row, which is highlighted directly because
				// Application_Click is not involved.
				mSelectedAppName = "";
				foreach (Panel p in PanelApplication.Controls)
				{
					if ((string)p.Tag == "")
					{
						p.BackColor = mSelectedColor;
						p.ForeColor = mSelectedFontColor;
						p.Font = mDefaultFont;
					}
				}

				mDB.Save(UserSettings.GetSettingsEditor());
			}

			// Runs even when the user answered No; it re-stacks the rows without the removed one
			// and scrolls to the selection.
			AdjustPanelsPosition();
			UpdateImageLinkState();
		}

		private void ImageLinkOk_Click(object sender, System.EventArgs e)
		{
			// Update checkbox settings which we forgot
			foreach (Panel p in PanelApplication.Controls)
			{
				// The default row has no checkbox. Controls[0] is the checkbox on every other row
				// because UpdateListOfApplication moves it to index 0.
				if((string)p.Tag != "")
				{
					// Only rows whose checkbox differs from the stored flag are sent to the
					// driver. An enabled entry gets its stored modes applied, and a disabled one
					// has its hints deleted by path.
					if (mDB.GetApplication((string)p.Tag).Enabled != ((CheckBox)p.Controls[0]).Checked)
					{
						mDB.GetApplication((string)p.Tag).Enabled = ((CheckBox)p.Controls[0]).Checked;
						if (mDB.GetApplication((string)p.Tag).Enabled)
						{

							SetAppHints sah = new SetAppHints(mAdapter.SafeDisplay.Name);
							sah.AppName = mDB.GetApplication((string)p.Tag).PathName;
							sah.GigacolorMode = (int)mDB.GetApplication((string)p.Tag).GigacolorMode;
							sah.AntialiasingMode = (int)mDB.GetApplication((string)p.Tag).AntialiasingMode;
							sah.TextureFilteringMode = (int)mDB.GetApplication((string)p.Tag).TextureFilteringMode;
							sah.FlipMode = (int)mDB.GetApplication((string)p.Tag).FlipMode;
							sah.HUDMode = (int)mDB.GetApplication((string)p.Tag).HUDMode;
							sah.Apply();
						}
						else
						{
							DeleteAppHints dah = new DeleteAppHints(mAdapter.SafeDisplay.Name);
							dah.Delete(mDB.GetApplication((string)p.Tag).PathName);
						}
					}
				}
			}

			mDB.Save(UserSettings.GetSettingsEditor());

			if (CheckBoxAllowAppHints.Checked)
			{
				AddHookToRegistry();
			}
			else
			{
				RemoveHookFromRegistry();
			}

			// Compared with the state at construction, not at the last show, so toggling twice
			// before OK prompts nothing.
			if (mInitialEnableState != CheckBoxAllowAppHints.Checked)
			{
				string message = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Reboot.Msg");
				string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Reboot.Caption");
				if (MessageBox.Show(this, message, caption, MessageBoxButtons.OKCancel) == DialogResult.OK)
				{
					// Exits Windows only if the user confirms; otherwise the page closes with the
					// change pending until the next restart.
					Matrox.PowerDesk.Win32Wrapper.Win32System.ExitWindows();
				}
			}

			CheckBoxAllowAppHints.Checked = IsHookRegistered();
			ClosePanel();
		}

		private void ImageLinkCancel_Click(object sender, System.EventArgs e)
		{
			// Only the global flag is reverted; the checkbox picks it up on the next
			// VisibleChanged.
			mEnableState = IsHookRegistered(); 
			ClosePanel();
		}
		#endregion

		// Our drawing methods
		private void UpdateAllControls()
		{
			// Stale rows are removed first so that UpdateListOfApplication's index counting covers
			// only rows that still have entries.
			RemoveDeadApp();
			UpdateListOfApplication();
			UpdateImageLinkState();
			UpdateSummary();
		}

		private void RemoveDeadApp()
		{
			// Enumeration restarts after every removal; with two dead rows the loop runs three
			// passes.
			bool searchAgain;//To avoid non collection type error
			do
			{
				searchAgain = false;
				foreach (Panel p in PanelApplication.Controls)
				{
					ApplicationSettings app = mDB.GetApplication((string)p.Tag);
					if (app == null)
					{
						PanelApplication.Controls.Remove(p);
						searchAgain = true;
						break;
					}
				}
			}
			while (searchAgain);
		}

		private void UpdateListOfApplication()
		{
			// Next child index to fill; rows end up in the same order as the sorted names.
			int i = 0;

			// Alphabetically sort applications name
			string[] appsName = mDB.GetApplicationsName();
			// An empty string sorts before every non-empty one, so the default entry's row comes
			// first.
			Array.Sort(appsName);

			foreach (string appName in appsName)
			{
				// Find if not already there.
				bool found = false;
				foreach (Panel p in PanelApplication.Controls)
				{
					if ((string)p.Tag == appName)
					{
						PanelApplication.Controls.SetChildIndex(p, i);
						// Existing rows follow the global checkbox; a new row is disabled only if
						// it is not the default entry.
						if (CheckBoxAllowAppHints.Checked)
							p.Enabled = true;
						else
							p.Enabled = false;
						i++;
						found = true;
					}
				}

				// Add new one...
				if (!found)
				{
					string description = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Description.AppList");

					// A new row is a Panel holding a Label and, for real applications, a CheckBox.
					// All three carry the name in Tag and share Application_Click, so a click on
					// any part selects the row.
					Panel pan = new Panel();
					pan.Height = mPanelHeight;
					pan.Tag = appName;
					mDescManager.AddControl(pan, description);
					pan.Click += new EventHandler(Application_Click);
					if (appName == mSelectedAppName)
					{
						pan.BackColor = mSelectedColor;
						pan.ForeColor = mSelectedFontColor;
					}

					if (appName == "")
						pan.Font = mDefaultFont;
					else
						pan.Font = mRegularFont;

					Label l = new Label();
					l.Tag = appName;
					l.AutoSize = true;
					mDescManager.AddControl(l, description);
					l.Click += new EventHandler(Application_Click);

					pan.Controls.Add(l);

					if (appName == "")
					{
						l.Text = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.Default");
					}
					else
					{
						l.Text = appName;

						if (!CheckBoxAllowAppHints.Checked)
							pan.Enabled = false;

						CheckBox c = new CheckBox();
						c.Tag = appName;
						c.Checked = mDB.GetApplication(appName).Enabled;
						c.Width = mCheckBoxWidth;
						mDescManager.AddControl(c, description);
						c.Click += new EventHandler(Application_Click);

						pan.Controls.Add(c);
						// Puts the checkbox at index 0 and the label at 1; AdjustApplicationWidth
						// and OK index the children by that order.
						pan.Controls.SetChildIndex(c, 0);
						// Centres the checkbox vertically: with a 17-pixel checkbox, (20 - 17) / 2
						// = 1.
						c.Location = new Point(0, (mPanelHeight - c.Height) / 2);
					}

					l.Location = new Point(mCheckBoxWidth, (mPanelHeight - l.Height) / 2);

					PanelApplication.Controls.Add(pan);
					PanelApplication.Controls.SetChildIndex(pan, i);

					i++;
				}			
			}

			AdjustApplicationWidth();
			AdjustPanelsPosition();
		}

		private void AdjustPanelsPosition()
		{
			// Child locations in an auto-scrolling panel are relative to the scrolled origin, so
			// the scroll is reset before rows are placed at y = 0, 20, 40, ...
			PanelApplication.AutoScrollPosition = new Point(0, 0);
			Point scrollPosition = new Point(0, 0);
			int j = 0;
			foreach (Panel p in PanelApplication.Controls)
			{
				p.Location = new Point(0, j);
				if ((string)p.Tag == mSelectedAppName)
				{
					scrollPosition = p.Location;
				}
				j = j + mPanelHeight;
			}
			// Scrolls so the selected row is at the top; for the fourth row that is (0, 60). With
			// no match the list stays at the top.
			PanelApplication.AutoScrollPosition = scrollPosition;
		}

		private void AdjustApplicationWidth()
		{
			int maxWidth;
			Rectangle rect = this.PanelApplication.ClientRectangle;

			// The client width is the minimum, so short lists still get rows across the full
			// panel.
			maxWidth = rect.Width;

			// Retrieve new max width
			foreach (Panel p in PanelApplication.Controls)
			{
				if ((string)p.Tag == "")
				{
					// With a label 150 pixels wide and a client width of 140, every row becomes
					// 166 pixels wide, and the panel can then scroll sideways.
					if (p.Controls[0].Width + mCheckBoxWidth > maxWidth) // the label
					{
						maxWidth = p.Controls[0].Width + mCheckBoxWidth;
					}
				}
				else
				{
					if (p.Controls[1].Width + mCheckBoxWidth > maxWidth) // the label, after the checkbox
					{
						maxWidth = p.Controls[1].Width + mCheckBoxWidth;
					}
				}
			}

			// Layout is suspended while every row is resized, then resumed once.
			PanelApplication.SuspendLayout();
			// set new width for all
			foreach (Panel p in PanelApplication.Controls)
			{
				p.Width = maxWidth;
			}

			PanelApplication.ResumeLayout();
		}

		private void UpdateImageLinkState()
		{
			if (CheckBoxAllowAppHints.Checked)
			{
				ImageLinkScan.Enabled = true;
				ImageLinkAdd.Enabled = true;
				// The default entry cannot be deleted; Modify is not handled here and stays
				// enabled.
				if (mSelectedAppName == "")
				{
					ImageLinkDelete.Enabled = false;
				}
				else
				{
					ImageLinkDelete.Enabled = true;
				}
			}
			else
			{
				ImageLinkScan.Enabled = false;
				ImageLinkAdd.Enabled = false;
				ImageLinkDelete.Enabled = false;
			}
		}

		private void UpdateSummary()
		{
			ApplicationSettings app = mDB.GetApplication(mSelectedAppName);
			// Throws if the selected name has no entry, which VisibleChanged and Delete guard
			// against by resetting the selection to "".
			RichTextAppHintsDescription.Rtf = app.Rtf;
		}

		// User events
		private void CheckBoxAllowAppHints_CheckedChanged(object sender, System.EventArgs e)
		{
			// Also raised when code sets Checked, in VisibleChanged and after OK, so the
			// first-time prompt can appear then too.
			mEnableState = CheckBoxAllowAppHints.Checked;
			UpdateAllControls();

			// A database holding only the default entry, or none, counts as a first use; Yes opens
			// the scan page as if its link were clicked.
			if (mEnableState && mDB.GetApplicationsName().Length <= 1)
			{
				//suggest to user to look at the compatibility list...
				string message = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.FirstTime.Msg");
				string caption = AppHints.StaticManagers.StringManager.GetString("PanelAppHints.FirstTime.Caption");
				if (MessageBox.Show(message, caption, MessageBoxButtons.YesNo) == DialogResult.Yes)
					ImageLinkScan_Click(null, null);
			}
		}

		private void Application_Click(object sender, System.EventArgs e)
		{
			// Restores the old row's normal colours and its font, which is italic for the default
			// entry and regular otherwise.
			foreach (Panel p in PanelApplication.Controls)
			{
				if ((string)p.Tag == mSelectedAppName)
				{
					p.BackColor = PanelApplication.BackColor;
					p.ForeColor = PanelApplication.ForeColor;
					if (mSelectedAppName == "")
						p.Font = mDefaultFont;
					else
						p.Font = mRegularFont;
				}
			}
			// The sender may be the row, its label or its checkbox; each carries the same name in
			// Tag.
			mSelectedAppName = (string)((Control)sender).Tag;

			foreach (Panel p in PanelApplication.Controls)
			{
				if ((string)p.Tag == mSelectedAppName)
				{
					p.BackColor = mSelectedColor;
					p.ForeColor = mSelectedFontColor;
				}
			}

			UpdateImageLinkState();
			UpdateSummary();
		}
		#region Code generated by Visual Studio C#
		private SolleNix.ImageLink ImageLinkModify;
		private SolleNix.ImageLink ImageLinkScan;
		private SolleNix.ImageLink ImageLinkAdd;
		private SolleNix.ImageLink ImageLinkDelete;
		private SolleNix.ImageLink ImageLinkCancel;
		private System.Windows.Forms.CheckBox CheckBoxAllowAppHints;
		private Matrox.PowerDesk.AppHints.AppHintsPanel PanelApplication;
		private System.Windows.Forms.RichTextBox RichTextAppHintsDescription;
		private SolleNix.ImageLink ImageLinkOk;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PanelAppHints()
		{
			InitializeComponent();
			mDefaultImage = Matrox.ResourceManagement.SolvitraResourceReader.ReadImage( Assembly.GetExecutingAssembly(), @"AppHints.png");
			// Reads the registration twice, once for the baseline used by OK and once for the
			// working value the checkbox starts from.
			mInitialEnableState = IsHookRegistered();
			mEnableState = IsHookRegistered();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
