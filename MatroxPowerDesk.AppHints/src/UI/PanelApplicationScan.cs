/*
 * Searches chosen drives for executables that match entries in a presets file, and lets the user
 * turn the matches into application-hint entries. Each time the panel is shown it rebuilds one row
 * per preset application name, split into a CAD list and a games list. The Scan link starts a
 * worker thread that walks each folder recursively. The worker sends progress, matches and
 * completion back to the UI thread through Invoke, and matches fill in or add rows with the found
 * path, an assign checkbox and a preset choice. Ok stops the worker, then writes each checked row
 * into the AppDB database, asking before it replaces an entry with the same path. It pushes the
 * settings to the first adapter's display and saves them to user settings.
 */
namespace Matrox.PowerDesk.UI
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.IO;
	using System.Threading;
	using System.Diagnostics;
	using System.Reflection;
	using SolleNix;
	using Matrox.ResourceManagement;
	using Matrox.PowerDesk.Devices;
	using Matrox.PowerDesk.Escapes;
	using Matrox.PowerDesk.Settings;
	using Matrox.PowerDesk.AppHints;
	using static Matrox.PowerDesk.AppHints.StaticManagers;
	using ThreadState = System.Threading.ThreadState;

	public partial class PanelApplicationScan : SolleNix.PanelWatermark, Matrox.PowerDesk.UI.ControlSubPanel
	{
		#region Constants
		/// <summary>
		/// Fixed positions of a row's children in its Controls collection. CreateAppPanel sets
		/// these with SetChildIndex, and every other method reads a row's children by these numbers
		/// instead of by reference.
		/// </summary>
		private const int mPathIndex			= 0;
		private const int mLabelIndex			= 1;
		private const int mLeftSeparatorIndex	= 2;
		private const int mAssignIndex			= 3;
		private const int mRightSeparatorIndex	= 4;
		private const int mPresetsIndex			= 5;
		private const int mTopSeparatorIndex	= 6;
		/// <summary>
		/// Row geometry in pixels: each row is 25 high, the name label 150 wide, and the two
		/// separators and the checkbox 16 each. The path box fills whatever width is left.
		/// </summary>
		private const int mPanelHeight			= 25;
		private const int mAppNameLabelWidth			= 150;
		private const int mSeparatorWidth		= 16;
		private const int mCheckBoxWidth			= 16;
		private const int mSeparatorLineHeight	= 2;
		#endregion
		
		#region AppDB
		/// <summary>
		/// Write-only. It holds the user's application-hints database, which AddPreset edits and
		/// ImageLinkOk_Click saves, so it must be set before Ok is clicked.
		/// </summary>
		public AppHintsDB AppDB
		{
			set
			{
				mAppHintsDB = value;
			}
		}
		#endregion

		#region Private Enums
        /// <summary>
        /// Decides what AddPreset does when an entry with the same path already exists. A "to all"
        /// answer makes it sticky, and VisibleChanged resets it to Ask each time the panel is
        /// shown.
        /// </summary>
        private enum OverwriteAction
		{
			Ask,
			OverwriteAll,
			OverwriteNone
		}
		#endregion
		
		#region Private Classes
		/// <summary>
		/// Compares b against a, so sorting with it gives descending order. With every row docked
		/// to the top, the last row added sits at the top, so the rows display in ascending order.
		/// </summary>
		private class AppNameComparer : IComparer
		{
			public int Compare(object a, object b)
			{
				return ((string)b).CompareTo((string)a);
			}
		}
		#endregion

		#region Private Delegates
		/// <summary>
		/// Signatures for the three callbacks the worker thread passes to Control.Invoke. Invoke is
		/// synchronous, so the worker waits until the UI has been updated.
		/// </summary>
		private delegate void FoundApplicationHandler(FileInfo file, string presetName);
		private delegate void UpdatePathHandler(string path);
		private delegate void ScanEndedHandler();
		#endregion
		
		#region Private Attributes
		/// <summary>
		/// Root folders picked in the drive dialog. They are set just before the thread starts and
		/// read by Scan on the worker.
		/// </summary>
		private string[] mDriveToScan;
		private PanelApplicationScan.OverwriteAction mOverwriteAction = PanelApplicationScan.OverwriteAction.Ask;
		private System.Drawing.Image mDefaultImage = null;
		private AppHintsDB mAppHintsDB;
		/// <summary>
		/// Preset definitions loaded from Presets.dat next to the executable. They are the source
		/// of the file names to match, the row names and the modes copied by AddPreset.
		/// </summary>
		private AppHintsDB mPresetsDB;
		private IPowerDeskCompatibleAdapter mAdapter = null;
		private ControlDescriptionManager mDescManager = null;
		private ThreadStart mThreadDelegate = null;
		/// <summary>
		/// A Thread object cannot be started twice, so a new one is created whenever the panel is
		/// shown or a finished scan is restarted.
		/// </summary>
		private Thread mScanThread = null;
		private ImageLink ImageLinkScan;
		private ImageLink ImageLinkOk;
		private ImageLink ImageLinkCancel;
		private RadioButton RadioButtonGames;
		private RadioButton RadioButtonApplications;
		private System.Windows.Forms.Panel PanelHeader;
		private System.Windows.Forms.Label LabelPreset;
		private System.Windows.Forms.Label LabelAssign;
		private System.Windows.Forms.Label LabelPath;
		private System.Windows.Forms.Label LabelAppName;
		private System.Windows.Forms.Panel PanelApplications;
		private System.Windows.Forms.Panel PanelGames;
		private System.Windows.Forms.Label LabelSeparatorLeft;
		private System.Windows.Forms.Label LabelSeparatorRight;
		private PathTextBox PathTextBoxProgress;
		#endregion
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Constructor
		public PanelApplicationScan()
		{
			InitializeComponent();
			mDefaultImage = SolvitraResourceReader.ReadImage(System.Reflection.Assembly.GetExecutingAssembly(),"AppHints.png");
			FileSettingsReader reader;

			// Builds the path of Presets.dat in the executable's folder, adding a backslash only
			// when the folder name does not already end with one (for example, a drive root such
			// as "C:\").
			FileInfo exeInfo = new FileInfo(Application.ExecutablePath);
			if(exeInfo.DirectoryName.EndsWith("\\"))
			{
				reader = new FileSettingsReader(exeInfo.DirectoryName + "Presets.dat");				
			}
			else 
			{
				reader = new FileSettingsReader(exeInfo.DirectoryName + "\\Presets.dat");				
			}

			// A null result is treated as missing presets when the panel becomes visible, which
			// disables Scan and Ok.
			mPresetsDB = AppHintsDB.FromReader(reader);

		}
		#endregion

		#region Dispose
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion

		#region ControlSubPanel Members
		string ControlSubPanel.TitleText
		{
			get
			{
				return "";
			}
		}

		System.Drawing.Image ControlSubPanel.DefaultImage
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
				return StringManager.GetString("PanelAppHints.Description.Default");
			}
		}

		#endregion

		#region Scanning
		/// <summary>
		/// Runs on the worker thread and scans each selected root in turn.
		/// </summary>
		private void Scan()
		{
			try
			{
				foreach(string drive in mDriveToScan)
				{
					ScanFolder(drive);
				}
			}
			catch(ThreadAbortException)
			{
				// An abort comes from Cancel or Ok, which then wait in Join on the UI thread.
				// Cancelling the abort and returning lets the thread end normally. It also skips
				// ScanEnded, whose Invoke would need that blocked UI thread.
				Thread.ResetAbort();
				return;
			}
			catch
			{
				// For any other failure the message is shown, and execution then falls through so
				// ScanEnded still resets the buttons.
				string msg = StringManager.GetString("PanelApplicationScan.ScanError.Msg");
				string cap = StringManager.GetString("PanelApplicationScan.ScanError.Caption");
				// Shown on the panel's own thread, as the scan runs on a worker thread.
				Invoke(new MethodInvoker(delegate { MessageBox.Show(this,msg,cap); }));
			}

			ScanEnded();
		}
		#endregion
		
		#region ScanFolder
		/// <summary>
		/// Recursive depth-first walk. It reports the folder, checks each *.exe against every
		/// preset, then descends into subfolders.
		/// </summary>
		private void ScanFolder(string folder)
		{
			UpdatePath(folder);
			DirectoryInfo dirInfo = new DirectoryInfo(folder);
			try
			{
				// An executable matches a preset when its file name equals the preset's FileName,
				// ignoring case. The preset's ProductName and Version then narrow the match only
				// when they are not blank.
				foreach(FileInfo fileInfo in dirInfo.GetFiles("*.exe"))
				{
					foreach(string presetName in mPresetsDB.GetApplicationsName())
					{
						if(String.Compare(mPresetsDB.GetApplication(presetName).FileName, fileInfo.Name, true) == 0)
						{
							FileVersionInfo exeInfo = FileVersionInfo.GetVersionInfo(fileInfo.FullName);
							bool found = true;
							// A missing product name in the file's version resource counts as an
							// empty string, so it fails against any non-blank preset product name.
							if(mPresetsDB.GetApplication(presetName).ProductName.Trim() != "" && 
								mPresetsDB.GetApplication(presetName).ProductName.Trim() != (exeInfo.ProductName ?? "").Trim())
							{
								found = false;
							}
							
							if(mPresetsDB.GetApplication(presetName).Version.Trim() != "")
							{
							
								if(mPresetsDB.GetApplication(presetName).Version.Trim().EndsWith("*"))
								{
									string version = mPresetsDB.GetApplication(presetName).Version.Trim().Trim('*');
									if(!(exeInfo.FileVersion ?? "").Trim().StartsWith(version))
									{
										found = false;
									}
								}
								else if(mPresetsDB.GetApplication(presetName).Version.Trim() != (exeInfo.FileVersion ?? "").Trim())
								{
									found = false;
								}
							}
							

							// One file can match several presets. Each match is reported
							// separately, and FoundApplicationSafe merges them into the same row
							// when the paths agree.
							if(found)
							{
								FoundApplication(fileInfo, presetName);
							}
						}
					}
				}
				// Recursion sits inside the same try block, so an exception such as a denied
				// folder listing skips this folder's remaining files and all of its subfolders,
				// while the walk continues with the caller's next sibling.
				foreach(DirectoryInfo subfolder in dirInfo.GetDirectories())
				{
					ScanFolder(subfolder.FullName);
				}
			}
			catch
			{

			}
		}
		#endregion
		
		#region ScanEnded
		/// <summary>
		/// Called on the worker once every root is done. Invoke runs the reset on the UI thread: it
		/// shows the done text, turns the link back to "Start" and enables Ok.
		/// </summary>
		private void ScanEnded()
		{
			this.Invoke(new ScanEndedHandler(ScanEndedSafe));
		}

		private void ScanEndedSafe()
		{
			PathTextBoxProgress.Text = StringManager.GetString("PanelApplicationScan.Scan.Done");
			ImageLinkScan.Text = StringManager.GetString("PanelApplicationScan.Scan.Start");
			ImageLinkOk.Enabled = true;
		}
		#endregion
		
		#region UpdatePath
		/// <summary>
		/// Shows the folder being scanned. The call blocks the worker until the text box is
		/// updated.
		/// </summary>
		private void UpdatePath(string path)
		{
			UpdatePathHandler handler = new UpdatePathHandler(UpdatePathSafe);
			Invoke(handler,new object[]{path});
		}

		private void UpdatePathSafe(string path)
		{
			PathTextBoxProgress.Text = path;
		}
		#endregion
		
		#region FoundApplication
		/// <summary>
		/// Marshals a match to the UI thread, which owns the row panels.
		/// </summary>
		private void FoundApplication(FileInfo file, string presetName)
		{
			FoundApplicationHandler handler = new FoundApplicationHandler(FoundApplicationSafe);
			Invoke(handler,new object[]{file,presetName});
		}

		/// <summary>
		/// Merges a match into the rows. A CAD preset goes to the applications list and any other
		/// type to the games list. Rows are found by the application name stored in their Tag.
		/// </summary>
		private void FoundApplicationSafe(FileInfo file, string presetName)
		{
			ApplicationSettings appSettings = mPresetsDB.GetApplication(presetName);

			Panel panel = null;
			
			if(appSettings.ApplicationType == ApplicationType.Cad)
			{
				panel = PanelApplications;
			}
			else
			{
				panel = PanelGames;
			}

			// Stays true only if no row with this name could absorb the match, in which case a new
			// row is added.
			bool add = true;

			foreach(Panel child in panel.Controls)
			{
				if((string)child.Tag == appSettings.ApplicationName)
				{
					// A row still empty from FillPanel takes the first path found. Its preset list
					// gets this preset selected and its checkbox is enabled and checked. The combo
					// stays disabled until a second preset joins.
					if(child.Controls[mPathIndex].Text == "")
					{
						add = false;
						child.Controls[mPathIndex].Text = file.FullName;
						((ComboBox)child.Controls[mPresetsIndex]).Items.Add(presetName);
						((ComboBox)child.Controls[mPresetsIndex]).SelectedIndex = 0 ;
                        ((CheckBox)child.Controls[mAssignIndex]).Checked = true;
						child.Controls[mAssignIndex].Enabled =true;
					}
					else if(child.Controls[mPathIndex].Text == file.FullName)
					{
						add = false;
						if(!((ComboBox)child.Controls[mPresetsIndex]).Items.Contains(presetName))
						{
							((ComboBox)child.Controls[mPresetsIndex]).Items.Add(presetName);
							child.Controls[mPresetsIndex].Enabled = true;
						}
					}
				}
			}
			// A different executable with the same application name gets an extra row. Its name
			// label is blanked and its top separator hidden, so it reads as a continuation of the
			// named row.
			if(add)
			{
				Panel panelApp = CreateAppPanel(appSettings.ApplicationName);
                panelApp.Controls[mLabelIndex].Text = "";
				panelApp.Controls[mTopSeparatorIndex].Visible = false;
                panelApp.Controls[mPathIndex].Text = file.FullName;
				((ComboBox)panelApp.Controls[mPresetsIndex]).Items.Add(presetName);
				((ComboBox)panelApp.Controls[mPresetsIndex]).SelectedIndex = 0 ;
                ((CheckBox)panelApp.Controls[mAssignIndex]).Checked = true;
				panelApp.Controls[mAssignIndex].Enabled =true;
				panel.Controls.Add(panelApp);

				// Moves the new row next to a row with the same name, so that duplicates sit
				// together in the list.
				foreach(Control child in panel.Controls)
				{
					if((string)child.Tag == appSettings.ApplicationName)
					{
						int index = panel.Controls.IndexOf(child)-1;
						panel.Controls.SetChildIndex(panelApp,index);
					}
				}
			}
		}
		#endregion
		
		#region RadioChange
		/// <summary>
		/// Toggles between the two lists. Only one of them is visible at a time, chosen by the
		/// Applications radio button.
		/// </summary>
		private void ApplicationTypeChange(object sender, System.EventArgs e)
		{
			if(RadioButtonApplications.Checked)
			{
				PanelApplications.Visible = true;
				PanelGames.Visible = false;
			}
			else
			{
				PanelApplications.Visible = false;
				PanelGames.Visible = true;
			}
		}
		#endregion
		
		#region VisibleChanged
		/// <summary>
		/// Each time the panel is shown it resets to a fresh, unstarted scan. The rows are rebuilt,
		/// the first adapter is taken, a new thread is created, the overwrite answer returns to Ask
		/// and Ok stays disabled until a scan ends or pauses.
		/// </summary>
		private void PanelApplicationScan_VisibleChanged(object sender, System.EventArgs e)
		{
			if(this.Visible)
			{
				if(mPresetsDB == null)
				{
					string msg = StringManager.GetString("Error.PresetsNotFound");
					string cap = StringManager.GetString("Error.Error");
					MessageBox.Show(this,msg,cap,MessageBoxButtons.OK,MessageBoxIcon.Error);
					ImageLinkOk.Enabled = false;
					ImageLinkScan.Enabled = false;
					return;
				}
				FillPanel();

				mAdapter = PowerDeskCompatibleAdapter.All[0];
				ImageLinkScan.Text = StringManager.GetString("PanelApplicationScan.Scan.Start");
				mThreadDelegate = new ThreadStart(Scan);
				mScanThread = new Thread(mThreadDelegate);
				mOverwriteAction = PanelApplicationScan.OverwriteAction.Ask;
				this.PathTextBoxProgress.Text = "";
				ImageLinkOk.Enabled = false;
			}
		}
		#endregion
		
		#region PanelApplicationScan_Load
		/// <summary>
		/// Gets the description manager from the parent form, which is assumed to be a
		/// FormControlPanel. CreateAppPanel registers every row's controls with this manager, so it
		/// needs mDescManager set here.
		/// </summary>
		private void PanelApplicationScan_Load(object sender, System.EventArgs e)
		{
			FormControlPanel panel = (FormControlPanel)Parent;
			mDescManager = panel.ControlDescriptionManager;

			string scanStr = StringManager.GetString("PanelApplicationScan.Description.Scan");
			string okStr = StringManager.GetString("PanelApplicationScan.Description.Ok");
			string cancelStr = StringManager.GetString("PanelApplicationScan.Description.Cancel");
			string gameStr = StringManager.GetString("PanelApplicationScan.Description.Game");
			string appStr = StringManager.GetString("PanelApplicationScan.Description.App");
			string progressStr = StringManager.GetString("PanelApplicationScan.Description.Progress");

			mDescManager.AddControl(ImageLinkScan, scanStr);
			mDescManager.AddControl(ImageLinkOk,okStr);
			mDescManager.AddControl(ImageLinkCancel,cancelStr);
			mDescManager.AddControl(RadioButtonGames,gameStr);
			mDescManager.AddControl(RadioButtonApplications,appStr);
			mDescManager.AddControl(PathTextBoxProgress,progressStr);
		}
		#endregion
		
		#region ImageLinkCancel_Click
		/// <summary>
		/// Stops a running scan and returns to the previous sub-panel without saving anything.
		/// </summary>
		private void ImageLinkCancel_Click(object sender, System.EventArgs e)
		{
			if(mScanThread !=null && mScanThread.IsAlive)
			{
				// A suspended thread is resumed first so that the abort can take effect and Join
				// can return.
				if(mScanThread.ThreadState == ThreadState.Suspended || mScanThread.ThreadState == ThreadState.SuspendRequested)
				{
					mScanThread.Resume();
				}
				mScanThread.Abort();
				mScanThread.Join();
			}
			ClosePanel();
		}
		#endregion

		#region ImageLinkOk_Click
		/// <summary>
		/// Stops the scan, then saves every checked row from both lists, whichever list is visible.
		/// Rows without a match keep a disabled, unchecked box and are skipped.
		/// </summary>
		private void ImageLinkOk_Click(object sender, System.EventArgs e)
		{
			if(mScanThread != null && mScanThread.IsAlive)
			{
				if(mScanThread.ThreadState == ThreadState.Suspended || mScanThread.ThreadState == ThreadState.SuspendRequested)
				{
					mScanThread.Resume();
				}
				mScanThread.Abort();
				mScanThread.Join();
			}
			/*Add Presets*/
			foreach(Panel child in PanelApplications.Controls)
			{
                if (((CheckBox)child.Controls[mAssignIndex]).Checked)
				{
					// Passes the row's Tag as the application name, the found path, and the
					// combo's text, which is the preset currently selected.
					AddPreset((string)child.Tag,child.Controls[mPathIndex].Text,child.Controls[mPresetsIndex].Text);
				}
			}
			foreach(Panel child in PanelGames.Controls)
			{
                if (((CheckBox)child.Controls[mAssignIndex]).Checked)
				{
					AddPreset((string)child.Tag,child.Controls[mPathIndex].Text,child.Controls[mPresetsIndex].Text);
				}
			}
			// Saving happens once, after all AddPreset calls, including any that were declined or
			// skipped.
			mAppHintsDB.Save(UserSettings.GetSettingsEditor());
			ClosePanel();
		}
		#endregion
		
		#region ImageLinkScan_Click
		/// <summary>
		/// The one link cycles through the scan's states. A running scan is paused, a paused one is
		/// resumed, and any other state starts a new scan. Ok is enabled only while the scan is
		/// paused or finished.
		/// </summary>
		private void ImageLinkScan_Click(object sender, System.EventArgs e)
		{
			switch(mScanThread.ThreadState)
			{
				case ThreadState.Running:
				case ThreadState.WaitSleepJoin:
                    mScanThread.Suspend();
                ImageLinkScan.Text = StringManager.GetString("PanelApplicationScan.Scan.Resume");
					ImageLinkOk.Enabled = true;
					break;
				case ThreadState.Suspended:
				case ThreadState.SuspendRequested:
                    mScanThread.Resume();
                ImageLinkScan.Text = StringManager.GetString("PanelApplicationScan.Scan.Pause");
					ImageLinkOk.Enabled = false;
					break;
				case ThreadState.StopRequested:
				default:
					// A thread that has already run cannot be restarted, so a new one replaces it.
					// The unstarted one from VisibleChanged is reused.
					if(mScanThread.ThreadState != ThreadState.Unstarted)
					{
						mThreadDelegate = new ThreadStart(Scan);
						mScanThread = new Thread(mThreadDelegate);
					}
					FormDriveSelection form = new FormDriveSelection();
					// The scan starts only if drives are confirmed. Closing the dialog leaves the
					// thread unstarted for the next click.
					if(form.ShowDialog(this) == DialogResult.OK)
					{
						mDriveToScan = form.SelectedDrives;
						mScanThread.Start();
                        ImageLinkScan.Text = StringManager.GetString("PanelApplicationScan.Scan.Pause");
						ImageLinkOk.Enabled = false;
					}
					break;
			}
		}
		#endregion
		
		#region ClosePanel
		/// <summary>
		/// Assumes the parent is a FormControlPanel and returns it to the sub-panel shown before
		/// this one.
		/// </summary>
		private void ClosePanel()
		{
			FormControlPanel parent = (FormControlPanel)Parent;
			parent.ShowPreviousSubPanel();
		}
		#endregion
		
		#region FillPanel
		/// <summary>
		/// Rebuilds both lists from the presets, with one row per distinct application name.
		/// Several presets can share a name and then share a row.
		/// </summary>
		private void FillPanel()
		{
			ArrayList appNames = new ArrayList();
			ArrayList gameNames = new ArrayList();
			ApplicationSettings appSettings = null;
			foreach(string name in mPresetsDB.GetApplicationsName())
			{
				appSettings = mPresetsDB.GetApplication(name);
				if(appSettings.ApplicationType == ApplicationType.Cad)
				{
					if(!appNames.Contains(appSettings.ApplicationName))
					{
						appNames.Add(appSettings.ApplicationName);
					}
				}
				else
				{
					if(!gameNames.Contains(appSettings.ApplicationName))
					{
						gameNames.Add(appSettings.ApplicationName);
					}
				}
			}
			appNames.Sort(new PanelApplicationScan.AppNameComparer());
			gameNames.Sort(new PanelApplicationScan.AppNameComparer());
			PanelApplications.Controls.Clear();
			PanelGames.Controls.Clear();
			foreach(string app in appNames)
			{
				PanelApplications.Controls.Add(CreateAppPanel(app));
			}
			foreach(string game in gameNames)
			{
				PanelGames.Controls.Add(CreateAppPanel(game));
			}

			// Aligns the header labels with the children of the first application row. This
			// assumes the applications list has at least one row. The Assign header sits at the
			// left separator's position, not the checkbox's.
			LabelAppName.Location = PanelApplications.Controls[0].Controls[mLabelIndex].Location;
			LabelPath.Location = PanelApplications.Controls[0].Controls[mPathIndex].Location;
			LabelAssign.Location = PanelApplications.Controls[0].Controls[mLeftSeparatorIndex].Location;
			LabelPreset.Location = PanelApplications.Controls[0].Controls[mPresetsIndex].Location;

		}
		#endregion
		
		#region CreateAppPanel
		/// <summary>
		/// Builds one row: a top separator line, then from the right the preset combo, a separator,
		/// the assign checkbox and a separator, with the name label on the left and the path box
		/// filling the rest. The Tag holds the application name for lookups.
		/// </summary>
		private Panel CreateAppPanel(string applicationName)
		{
			Panel panel = new Panel();

			Label appName = new Label();
			PathTextBox path = new PathTextBox();
			Label separatorLeft = new Label();
			CheckBox assign = new CheckBox();
			Label separatorRight = new Label();
			ComboBox presets = new ComboBox();
			GroupBox separatorTop = new GroupBox();
            
			panel.Dock = DockStyle.Top;
			panel.Height = PanelApplicationScan.mPanelHeight;
			panel.Tag = applicationName;

			appName.Text=applicationName;
			appName.Width = PanelApplicationScan.mAppNameLabelWidth;
			appName.TextAlign = ContentAlignment.MiddleLeft;
			appName.Dock = DockStyle.Left;

			path.Dock = DockStyle.Fill;

			separatorLeft.Width = mSeparatorWidth;
			separatorLeft.Dock = DockStyle.Right;

			assign.Text = "";
			assign.Width = mCheckBoxWidth;
			assign.Dock = DockStyle.Right;
			// The checkbox and the combo start disabled and are enabled only when a matching
			// executable is found.
			assign.Enabled = false;

			separatorRight.Width = mSeparatorWidth;
			separatorRight.Dock = DockStyle.Right;

			presets.Dock = DockStyle.Right;
			presets.Enabled = false;
			presets.DropDownStyle = ComboBoxStyle.DropDownList;
			presets.DropDownWidth = 300;

			separatorTop.Height = mSeparatorLineHeight;
			separatorTop.Dock = DockStyle.Top;

			// Docking is processed from the end of the Controls collection, so the Fill path box
			// must come first. The SetChildIndex calls fix that order and give each child the
			// index named by the constants.
			panel.Controls.Add(separatorTop);
			panel.Controls.Add(presets);
			panel.Controls.Add(separatorRight);
			panel.Controls.Add(assign);
			panel.Controls.Add(appName);
			panel.Controls.Add(path);
			panel.Controls.Add(separatorLeft);

			panel.Controls.SetChildIndex(path,mPathIndex);
			panel.Controls.SetChildIndex(appName,mLabelIndex);
			panel.Controls.SetChildIndex(separatorLeft,mLeftSeparatorIndex);
			panel.Controls.SetChildIndex(assign,mAssignIndex);
			panel.Controls.SetChildIndex(separatorRight,mRightSeparatorIndex);
			panel.Controls.SetChildIndex(presets,mPresetsIndex);
			panel.Controls.SetChildIndex(separatorTop,mTopSeparatorIndex);

			string appNameStr	= StringManager.GetString("PanelApplicationScan.Description.Application");
			string presetStr	= StringManager.GetString("PanelApplicationScan.Description.Preset");
			string assignStr	= StringManager.GetString("PanelApplicationScan.Description.Assign");
			string pathStr		= StringManager.GetString("PanelApplicationScan.Description.Path");

			mDescManager.AddControl(appName,appNameStr);
			mDescManager.AddControl(presets,presetStr);
			mDescManager.AddControl(assign,assignStr);
			mDescManager.AddControl(path,pathStr);

			return panel;
		}
		#endregion
		
		#region AddPreset
		/// <summary>
		/// Adds one application-hints entry for a found executable, using the mode values of the
		/// chosen preset. It also applies the entry to the display driver.
		/// </summary>
		private void AddPreset(string appName, string pathName, string presetName)
		{
			ArrayList overwritten = new ArrayList();
			// Entries with the same path are collected for replacement. A No answer, or the sticky
			// OverwriteNone, returns before anything is deleted or added, so that row is dropped.
			foreach(string name in mAppHintsDB.GetApplicationsName())
			{
				if(mAppHintsDB.GetApplication(name).PathName == pathName && !overwritten.Contains(name))
				{
					switch(mOverwriteAction)
					{
						case OverwriteAction.Ask:
							string msg = StringManager.GetString("PanelApplicationScan.AppExist.Msg");
							string msgCustom = msg.Replace("%s",pathName);
							string cap = StringManager.GetString("PanelApplicationScan.AppExist.Caption");
                            FormYesNoAll form = new FormYesNoAll();
							form.Caption = cap;
							form.Message = msgCustom;
							// Yes marks this entry for replacement. With "apply to all" set, later
							// clashes in this and later calls are replaced without asking.
							if(form.ShowDialog(this) == DialogResult.Yes)
							{
								overwritten.Add(name);
								if(form.ApplyToAll)
								{
									mOverwriteAction = OverwriteAction.OverwriteAll;
								}
							}
							else
							{
								if(form.ApplyToAll)
								{
									mOverwriteAction = OverwriteAction.OverwriteNone;
								}
								return;
							}
							break;
						case OverwriteAction.OverwriteAll:
							overwritten.Add(name);
							break;
						case OverwriteAction.OverwriteNone:
							return;
					}
				}
			}
			// Replaced entries are removed from the driver for the adapter's display and from the
			// database, before the new one is added.
			DeleteAppHints deleteApp = new DeleteAppHints(mAdapter.SafeDisplay.Name);
			foreach(string name in overwritten)
			{
				deleteApp.Delete(mAppHintsDB.GetApplication(name).PathName);
				mAppHintsDB.DeleteApplication(name);
			}
			
			// Makes the name unique by adding a counter. For example, if "Foo" and "Foo (1)"
			// exist, the loop tries "Foo (1)" and then settles on "Foo (2)".
			string validName = appName;
			for(int i = 1; mAppHintsDB.GetApplication(validName) != null; i++)
			{
				validName = appName + " (" + i + ")";
			}

			ApplicationSettings settings = mAppHintsDB.AddApplication(validName);
			settings.PathName = pathName;
			// Copies the five modes from the selected preset, and the entry is marked enabled.
			settings.GigacolorMode = mPresetsDB.GetApplication(presetName).GigacolorMode;
			settings.AntialiasingMode = mPresetsDB.GetApplication(presetName).AntialiasingMode;
			settings.TextureFilteringMode = mPresetsDB.GetApplication(presetName).TextureFilteringMode;
			settings.FlipMode = mPresetsDB.GetApplication(presetName).FlipMode;
			settings.HUDMode = mPresetsDB.GetApplication(presetName).HUDMode;
			settings.Enabled = true;

			// Sends the same path and modes, converted to integers, to the display driver so the
			// new entry takes effect.
			SetAppHints setApp = new SetAppHints(mAdapter.SafeDisplay.Name);
			setApp.AppName = settings.PathName;
			setApp.GigacolorMode = (int)settings.GigacolorMode;
			setApp.AntialiasingMode = (int)settings.AntialiasingMode;
			setApp.TextureFilteringMode = (int)settings.TextureFilteringMode;
			setApp.FlipMode = (int)settings.FlipMode;
			setApp.HUDMode = (int)settings.HUDMode;
			setApp.Apply();
		}
		#endregion
		
		#region Resize
		/// <summary>
		/// Keeps the header labels aligned with the first row after a resize. The empty catch
		/// absorbs the case where the applications list has no rows yet.
		/// </summary>
		private void PanelApplicationScan_Resize(object sender, System.EventArgs e)
		{
			try 
			{
				LabelAppName.Location = PanelApplications.Controls[0].Controls[mLabelIndex].Location;
				LabelPath.Location = PanelApplications.Controls[0].Controls[mPathIndex].Location;
				LabelAssign.Location = PanelApplications.Controls[0].Controls[mLeftSeparatorIndex].Location;
				LabelPreset.Location = PanelApplications.Controls[0].Controls[mPresetsIndex].Location;
			}
			catch {}
		}
		#endregion
	}
}
