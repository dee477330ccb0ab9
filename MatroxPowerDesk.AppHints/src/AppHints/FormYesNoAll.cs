/*
 * Shows a dialog with a message and four buttons, two returning DialogResult.Yes and two returning
 * DialogResult.No, each pair differing only in whether ApplyToAll becomes true.
 * InitializeComponent loads the layout, texts and sizes from the form's resources. Message and
 * Caption read and write the label text and window title directly. Each button sets DialogResult,
 * which closes the form when it is shown with ShowDialog.
 */
using System;
using System.Windows.Forms;

namespace Matrox.PowerDesk.AppHints
{
    /// <summary>
    /// This is a new form that behaves like a dialog box with message and looks like a yes/no/all/none buttons
    /// </summary>
    public class FormYesNoAll : System.Windows.Forms.Form
    {
        /// <summary>
        /// Initializes a new instance of the FormYesNoAll class
        /// </summary>
        public FormYesNoAll()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Set by every button handler. On a fresh form it stays false if the form is closed
        /// without a button; on a reused form it keeps its earlier value.
        /// </summary>
        private bool mApplyToAll = false;
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Gets or sets the message
        /// </summary>
        public string Message
        {
            get { return LabelMessage.Text; }
            set { LabelMessage.Text = value; }
        }

        /// <summary>
        /// Gets or sets the caption
        /// </summary>
        public string Caption
        {
            get { return this.Text; }
            set { this.Text = value;}
        }

        /// <summary>
        /// Gets whether it shall apply to all
        /// </summary>
        public bool ApplyToAll
        {
            get { return mApplyToAll; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.Button ButtonYes;
        private System.Windows.Forms.Button ButtonYesAll;
        private System.Windows.Forms.Button ButtonNo;
        private System.Windows.Forms.Button ButtonNoAll;
        private System.Windows.Forms.Label LabelMessage;

        /// <summary>
        /// Initializes all components of the form
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormYesNoAll));
            this.ButtonYes = new System.Windows.Forms.Button();
            this.ButtonYesAll = new System.Windows.Forms.Button();
            this.ButtonNo = new System.Windows.Forms.Button();
            this.ButtonNoAll = new System.Windows.Forms.Button();
            this.LabelMessage = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // ButtonYes
            this.ButtonYes.AccessibleDescription = ((string)(resources.GetObject("ButtonYes.AccessibleDescription")));
            this.ButtonYes.AccessibleName = ((string)(resources.GetObject("ButtonYes.AccessibleName")));
            this.ButtonYes.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ButtonYes.Anchor")));
            this.ButtonYes.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonYes.BackgroundImage")));
            this.ButtonYes.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ButtonYes.Dock")));
            this.ButtonYes.Enabled = ((bool)(resources.GetObject("ButtonYes.Enabled")));
            this.ButtonYes.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ButtonYes.FlatStyle")));
            this.ButtonYes.Font = ((System.Drawing.Font)(resources.GetObject("ButtonYes.Font")));
            this.ButtonYes.Image = ((System.Drawing.Image)(resources.GetObject("ButtonYes.Image")));
            this.ButtonYes.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonYes.ImageAlign")));
            this.ButtonYes.ImageIndex = ((int)(resources.GetObject("ButtonYes.ImageIndex")));
            this.ButtonYes.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ButtonYes.ImeMode")));
            this.ButtonYes.Location = ((System.Drawing.Point)(resources.GetObject("ButtonYes.Location")));
            this.ButtonYes.Name = "ButtonYes";
            this.ButtonYes.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ButtonYes.RightToLeft")));
            this.ButtonYes.Size = ((System.Drawing.Size)(resources.GetObject("ButtonYes.Size")));
            this.ButtonYes.TabIndex = ((int)(resources.GetObject("ButtonYes.TabIndex")));
            this.ButtonYes.Text = resources.GetString("ButtonYes.Text");
            this.ButtonYes.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonYes.TextAlign")));
            this.ButtonYes.Visible = ((bool)(resources.GetObject("ButtonYes.Visible")));
            this.ButtonYes.Click += new System.EventHandler(this.ButtonYes_Click);
            // ButtonYesAll
            this.ButtonYesAll.AccessibleDescription = ((string)(resources.GetObject("ButtonYesAll.AccessibleDescription")));
            this.ButtonYesAll.AccessibleName = ((string)(resources.GetObject("ButtonYesAll.AccessibleName")));
            this.ButtonYesAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ButtonYesAll.Anchor")));
            this.ButtonYesAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonYesAll.BackgroundImage")));
            this.ButtonYesAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ButtonYesAll.Dock")));
            this.ButtonYesAll.Enabled = ((bool)(resources.GetObject("ButtonYesAll.Enabled")));
            this.ButtonYesAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ButtonYesAll.FlatStyle")));
            this.ButtonYesAll.Font = ((System.Drawing.Font)(resources.GetObject("ButtonYesAll.Font")));
            this.ButtonYesAll.Image = ((System.Drawing.Image)(resources.GetObject("ButtonYesAll.Image")));
            this.ButtonYesAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonYesAll.ImageAlign")));
            this.ButtonYesAll.ImageIndex = ((int)(resources.GetObject("ButtonYesAll.ImageIndex")));
            this.ButtonYesAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ButtonYesAll.ImeMode")));
            this.ButtonYesAll.Location = ((System.Drawing.Point)(resources.GetObject("ButtonYesAll.Location")));
            this.ButtonYesAll.Name = "ButtonYesAll";
            this.ButtonYesAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ButtonYesAll.RightToLeft")));
            this.ButtonYesAll.Size = ((System.Drawing.Size)(resources.GetObject("ButtonYesAll.Size")));
            this.ButtonYesAll.TabIndex = ((int)(resources.GetObject("ButtonYesAll.TabIndex")));
            this.ButtonYesAll.Text = resources.GetString("ButtonYesAll.Text");
            this.ButtonYesAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonYesAll.TextAlign")));
            this.ButtonYesAll.Visible = ((bool)(resources.GetObject("ButtonYesAll.Visible")));
            this.ButtonYesAll.Click += new System.EventHandler(this.ButtonYesAll_Click);
            // ButtonNo
            this.ButtonNo.AccessibleDescription = ((string)(resources.GetObject("ButtonNo.AccessibleDescription")));
            this.ButtonNo.AccessibleName = ((string)(resources.GetObject("ButtonNo.AccessibleName")));
            this.ButtonNo.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ButtonNo.Anchor")));
            this.ButtonNo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonNo.BackgroundImage")));
            this.ButtonNo.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ButtonNo.Dock")));
            this.ButtonNo.Enabled = ((bool)(resources.GetObject("ButtonNo.Enabled")));
            this.ButtonNo.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ButtonNo.FlatStyle")));
            this.ButtonNo.Font = ((System.Drawing.Font)(resources.GetObject("ButtonNo.Font")));
            this.ButtonNo.Image = ((System.Drawing.Image)(resources.GetObject("ButtonNo.Image")));
            this.ButtonNo.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonNo.ImageAlign")));
            this.ButtonNo.ImageIndex = ((int)(resources.GetObject("ButtonNo.ImageIndex")));
            this.ButtonNo.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ButtonNo.ImeMode")));
            this.ButtonNo.Location = ((System.Drawing.Point)(resources.GetObject("ButtonNo.Location")));
            this.ButtonNo.Name = "ButtonNo";
            this.ButtonNo.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ButtonNo.RightToLeft")));
            this.ButtonNo.Size = ((System.Drawing.Size)(resources.GetObject("ButtonNo.Size")));
            this.ButtonNo.TabIndex = ((int)(resources.GetObject("ButtonNo.TabIndex")));
            this.ButtonNo.Text = resources.GetString("ButtonNo.Text");
            this.ButtonNo.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonNo.TextAlign")));
            this.ButtonNo.Visible = ((bool)(resources.GetObject("ButtonNo.Visible")));
            this.ButtonNo.Click += new System.EventHandler(this.ButtonNo_Click);
            // ButtonNoAll
            this.ButtonNoAll.AccessibleDescription = ((string)(resources.GetObject("ButtonNoAll.AccessibleDescription")));
            this.ButtonNoAll.AccessibleName = ((string)(resources.GetObject("ButtonNoAll.AccessibleName")));
            this.ButtonNoAll.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("ButtonNoAll.Anchor")));
            this.ButtonNoAll.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("ButtonNoAll.BackgroundImage")));
            this.ButtonNoAll.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("ButtonNoAll.Dock")));
            this.ButtonNoAll.Enabled = ((bool)(resources.GetObject("ButtonNoAll.Enabled")));
            this.ButtonNoAll.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("ButtonNoAll.FlatStyle")));
            this.ButtonNoAll.Font = ((System.Drawing.Font)(resources.GetObject("ButtonNoAll.Font")));
            this.ButtonNoAll.Image = ((System.Drawing.Image)(resources.GetObject("ButtonNoAll.Image")));
            this.ButtonNoAll.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonNoAll.ImageAlign")));
            this.ButtonNoAll.ImageIndex = ((int)(resources.GetObject("ButtonNoAll.ImageIndex")));
            this.ButtonNoAll.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("ButtonNoAll.ImeMode")));
            this.ButtonNoAll.Location = ((System.Drawing.Point)(resources.GetObject("ButtonNoAll.Location")));
            this.ButtonNoAll.Name = "ButtonNoAll";
            this.ButtonNoAll.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("ButtonNoAll.RightToLeft")));
            this.ButtonNoAll.Size = ((System.Drawing.Size)(resources.GetObject("ButtonNoAll.Size")));
            this.ButtonNoAll.TabIndex = ((int)(resources.GetObject("ButtonNoAll.TabIndex")));
            this.ButtonNoAll.Text = resources.GetString("ButtonNoAll.Text");
            this.ButtonNoAll.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("ButtonNoAll.TextAlign")));
            this.ButtonNoAll.Visible = ((bool)(resources.GetObject("ButtonNoAll.Visible")));
            this.ButtonNoAll.Click += new System.EventHandler(this.ButtonNoAll_Click);
            // LabelMessage
            this.LabelMessage.AccessibleDescription = ((string)(resources.GetObject("LabelMessage.AccessibleDescription")));
            this.LabelMessage.AccessibleName = ((string)(resources.GetObject("LabelMessage.AccessibleName")));
            this.LabelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("LabelMessage.Anchor")));
            this.LabelMessage.AutoSize = ((bool)(resources.GetObject("LabelMessage.AutoSize")));
            this.LabelMessage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("LabelMessage.Dock")));
            this.LabelMessage.Enabled = ((bool)(resources.GetObject("LabelMessage.Enabled")));
            this.LabelMessage.Font = ((System.Drawing.Font)(resources.GetObject("LabelMessage.Font")));
            this.LabelMessage.Image = ((System.Drawing.Image)(resources.GetObject("LabelMessage.Image")));
            this.LabelMessage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LabelMessage.ImageAlign")));
            this.LabelMessage.ImageIndex = ((int)(resources.GetObject("LabelMessage.ImageIndex")));
            this.LabelMessage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("LabelMessage.ImeMode")));
            this.LabelMessage.Location = ((System.Drawing.Point)(resources.GetObject("LabelMessage.Location")));
            this.LabelMessage.Name = "LabelMessage";
            this.LabelMessage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("LabelMessage.RightToLeft")));
            this.LabelMessage.Size = ((System.Drawing.Size)(resources.GetObject("LabelMessage.Size")));
            this.LabelMessage.TabIndex = ((int)(resources.GetObject("LabelMessage.TabIndex")));
            this.LabelMessage.Text = resources.GetString("LabelMessage.Text");
            this.LabelMessage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("LabelMessage.TextAlign")));
            this.LabelMessage.Visible = ((bool)(resources.GetObject("LabelMessage.Visible")));
            // FormYesNoAll
            this.AcceptButton = this.ButtonYes;
            this.AccessibleDescription = ((string)(resources.GetObject("$this.AccessibleDescription")));
            this.AccessibleName = ((string)(resources.GetObject("$this.AccessibleName")));
            this.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("$this.Anchor")));
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.LabelMessage,
                                                                          this.ButtonNoAll,
                                                                          this.ButtonNo,
                                                                          this.ButtonYesAll,
                                                                          this.ButtonYes});
            this.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("$this.Dock")));
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximizeBox = false;
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.MinimizeBox = false;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "FormYesNoAll";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.ShowInTaskbar = false;
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Visible = ((bool)(resources.GetObject("$this.Visible")));
            this.VisibleChanged += new System.EventHandler(this.FormYesNoAll_VisibleChanged);
            this.ResumeLayout(false);
        }

        private void ButtonYes_Click(object sender, System.EventArgs e)
        {
            mApplyToAll = false;
            DialogResult = DialogResult.Yes;
        }

        private void ButtonNo_Click(object sender, System.EventArgs e)
        {
            mApplyToAll = false;
            DialogResult = DialogResult.No;
        }

        private void ButtonYesAll_Click(object sender, System.EventArgs e)
        {
            // Yes-to-all returns the same DialogResult as Yes, so callers can tell them apart only
            // through ApplyToAll.
            mApplyToAll = true;
            DialogResult = DialogResult.Yes;
        }

        private void ButtonNoAll_Click(object sender, System.EventArgs e)
        {
            mApplyToAll = true;
            DialogResult = DialogResult.No;
        }

        private void FormYesNoAll_VisibleChanged(object sender, System.EventArgs e)
        {
            // Centers the dialog over its owner with integer division. For example, an owner at
            // X=100 and 600 wide with a 300-wide dialog gives X = 100 + 150 = 250; a dialog wider
            // than its owner gets a negative offset.
            if (Visible && (Owner != null))
                DesktopLocation = new System.Drawing.Point(Owner.DesktopLocation.X + (Owner.Width - Width) / 2, Owner.DesktopLocation.Y + (Owner.Height - Height) / 2);
        }
    }
}
