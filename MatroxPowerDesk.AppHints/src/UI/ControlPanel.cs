namespace Matrox.PowerDesk.UI
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// A panel that FormControlPanel shows, one at a time.
	/// </summary>
	public interface ControlSubPanel
	{
		string TitleText { get; }
		Image DefaultImage { get; }
		string DefaultText { get; }
	}

	/// <summary>
	/// Marks a panel that overrides the quality, performance and games settings.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class PanelQualityAndPerfAndGamesOverrideAttribute : Attribute
	{
	}

	/// <summary>
	/// Shows in the description area the text registered for the control under the mouse, and
	/// the shown panel's default text otherwise.
	/// </summary>
	public class ControlDescriptionManager
	{
		private Label mDescription;
		private Hashtable mTexts = new Hashtable();
		private string mDefaultText = "";

		public ControlDescriptionManager(Label description)
		{
			mDescription = description;
		}

		public string DefaultText
		{
			get { return mDefaultText; }
			set
			{
				mDefaultText = value;
				mDescription.Text = value;
			}
		}

		public void AddControl(Control control, string text)
		{
			mTexts[control] = text;
			control.MouseEnter += new EventHandler(Control_MouseEnter);
			control.MouseLeave += new EventHandler(Control_MouseLeave);
		}

		private void Control_MouseEnter(object sender, EventArgs e)
		{
			mDescription.Text = (string)mTexts[sender];
		}

		private void Control_MouseLeave(object sender, EventArgs e)
		{
			mDescription.Text = mDefaultText;
		}
	}

	/// <summary>
	/// The control panel: one sub panel shown at a time with its title and image, a history to
	/// go back, and a description area.
	/// </summary>
	public class FormControlPanel : Form
	{
		private Hashtable mPanels = new Hashtable();
		private Stack mHistory = new Stack();
		private Control mShown = null;
		private ControlDescriptionManager mDescManager;
		private PictureBox mPictureBox;
		private Label mLabelTitle;
		private Label mLabelDescription;
		private Panel mPanelArea;

		public FormControlPanel(Type firstPanel)
		{
			InitializeComponent();
			mDescManager = new ControlDescriptionManager(mLabelDescription);
			AddPanel(firstPanel);
			ShowSubPanel(firstPanel);
		}

		private void InitializeComponent()
		{
			this.mPictureBox = new PictureBox();
			this.mLabelTitle = new Label();
			this.mLabelDescription = new Label();
			this.mPanelArea = new Panel();
			this.SuspendLayout();
			this.mPictureBox.Location = new Point(8, 8);
			this.mPictureBox.Size = new Size(48, 48);
			this.mPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
			this.mLabelTitle.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Bold);
			this.mLabelTitle.Location = new Point(64, 8);
			this.mLabelTitle.Size = new Size(520, 48);
			this.mLabelTitle.TextAlign = ContentAlignment.MiddleLeft;
			this.mLabelDescription.BorderStyle = BorderStyle.Fixed3D;
			this.mLabelDescription.Location = new Point(8, 472);
			this.mLabelDescription.Size = new Size(576, 56);
			this.mPanelArea.Location = new Point(8, 64);
			this.mPanelArea.Size = new Size(576, 400);
			this.ClientSize = new Size(592, 536);
			this.Controls.AddRange(new Control[] { this.mPictureBox, this.mLabelTitle, this.mLabelDescription });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ResumeLayout(false);
		}

		public ControlDescriptionManager ControlDescriptionManager
		{
			get { return mDescManager; }
		}

		/// <summary>
		/// Creates the panel of that type, hidden, unless there is one already.
		/// </summary>
		public void AddPanel(Type panelType)
		{
			if (!mPanels.ContainsKey(panelType))
			{
				Control panel = (Control)Activator.CreateInstance(panelType);
				panel.Visible = false;
				panel.Bounds = mPanelArea.Bounds;
				Controls.Add(panel);
				mPanels[panelType] = panel;
			}
		}

		public Control FindSubPanel(Type panelType)
		{
			return (Control)mPanels[panelType];
		}

		/// <summary>
		/// Shows the panel in place of the shown one, which the history keeps.
		/// </summary>
		public void ShowSubPanel(Type panelType)
		{
			if (mShown != null)
				mHistory.Push(mShown);
			Show(FindSubPanel(panelType));
		}

		/// <summary>
		/// Goes back to the panel shown before; the form closes when there is none.
		/// </summary>
		public void ShowPreviousSubPanel()
		{
			if (mHistory.Count == 0)
			{
				Close();
				return;
			}
			Show((Control)mHistory.Pop());
		}

		private void Show(Control panel)
		{
			if (mShown != null)
				mShown.Visible = false;
			mShown = panel;
			ControlSubPanel subPanel = (ControlSubPanel)panel;
			Text = mLabelTitle.Text = subPanel.TitleText;
			mPictureBox.Image = subPanel.DefaultImage;
			mDescManager.DefaultText = subPanel.DefaultText;
			panel.Visible = true;
		}
	}

	/// <summary>
	/// Asks which drives to scan, checked in a list.
	/// </summary>
	public class FormDriveSelection : Form
	{
		private CheckedListBox mListDrives;
		private Button mButtonOk;
		private Button mButtonCancel;

		public FormDriveSelection()
		{
			InitializeComponent();
			foreach (string drive in Environment.GetLogicalDrives())
				mListDrives.Items.Add(drive, false);
		}

		private void InitializeComponent()
		{
			this.mListDrives = new CheckedListBox();
			this.mButtonOk = new Button();
			this.mButtonCancel = new Button();
			this.SuspendLayout();
			this.mListDrives.CheckOnClick = true;
			this.mListDrives.Location = new Point(8, 8);
			this.mListDrives.Size = new Size(232, 148);
			this.mButtonOk.DialogResult = DialogResult.OK;
			this.mButtonOk.Location = new Point(80, 164);
			this.mButtonOk.Text = "OK";
			this.mButtonCancel.DialogResult = DialogResult.Cancel;
			this.mButtonCancel.Location = new Point(164, 164);
			this.mButtonCancel.Text = "Cancel";
			this.AcceptButton = this.mButtonOk;
			this.CancelButton = this.mButtonCancel;
			this.ClientSize = new Size(248, 196);
			this.Controls.AddRange(new Control[] { this.mListDrives, this.mButtonOk, this.mButtonCancel });
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Drives to scan";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// The checked drives.
		/// </summary>
		public string[] SelectedDrives
		{
			get
			{
				string[] drives = new string[mListDrives.CheckedItems.Count];
				mListDrives.CheckedItems.CopyTo(drives, 0);
				return drives;
			}
		}
	}
}
