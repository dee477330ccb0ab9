/*
 * Lets the user give key combinations to the items of the found hotkey plug-ins. The tray item
 * opens the dialog modally. The dialog builds a tree with one branch per plug-in, whose leaves
 * carry the items. It suspends the hotkeys while it is shown and resumes them when it closes. Each
 * set or clear resumes them for the call, suspends them again, and then redraws the selected
 * item's state. Key combinations move between the WinForms Keys form and the modifier-flag and
 * virtual-key pair that Hotkeys stores.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Matrox.PowerDesk.QuickDesk;
using SolleNix;

namespace Matrox.PowerDesk.Hotkeys {
    /// <summary>
    /// The tray menu item of the hotkeys manager: opens the hotkeys dialog.
    /// </summary>
    internal class HotkeysQuickDeskItem : IQuickDeskItem {
        private Hotkeys mHotkeys;
        /// <summary>
        /// The value is only stored and returned; nothing here reads it.
        /// </summary>
        private bool mChecked = false;

        public HotkeysQuickDeskItem(Hotkeys hotkeys) {
            mHotkeys = hotkeys;
        }

        public string Name { get { return Hotkeys.StringManager.GetString("QuickDesk.Item.Name"); } }
        public string Description { get { return Hotkeys.StringManager.GetString("QuickDesk.Item.Description"); } }
        public bool Enabled { get { return true; } }
        public bool Checked { get { return mChecked; } set { mChecked = value; } }
        public Icon Icon { get { return null; } }
        public IQuickDeskItem[] SubItems { get { return new IQuickDeskItem[0]; } }

        public void Activate() {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // releases it once the dialog returns.
            using (FormHotkeys form = new FormHotkeys(mHotkeys)) {
                form.ShowDialog();
            }
        }
    }

    /// <summary>
    /// Lists every started plug-in's items and sets or clears their hotkeys. The hotkeys are
    /// suspended while it is open, so typing a combination does not fire it; each change is made
    /// with them resumed.
    /// </summary>
    internal class FormHotkeys : Form {
        /// <summary>
        /// These flag values match the Windows RegisterHotKey modifiers for Alt, Control and Shift.
        /// </summary>
        private const uint MOD_ALT = 0x1;
        private const uint MOD_CONTROL = 0x2;
        private const uint MOD_SHIFT = 0x4;

        private Hotkeys mHotkeys;
        private TreeView mTreeItems;
        private Label mLabelDescription;
        private Label mLabelHotkey;
        private HotKeyControl mHotKeyControl;
        private Button mButtonClear;
        private Button mButtonClearAll;
        private Button mButtonClose;

        public FormHotkeys(Hotkeys hotkeys) {
            mHotkeys = hotkeys;
            InitializeComponent();
            foreach (IHotkeysPlugIn plugin in mHotkeys.FoundPlugins) {
                TreeNode pluginNode = mTreeItems.Nodes.Add(plugin.Caption);
                foreach (IHotkeysItem item in mHotkeys.GetItems(plugin)) {
                    TreeNode itemNode = pluginNode.Nodes.Add(item.Name);
                    // Only leaf nodes get a Tag, so selecting a plug-in node yields no item.
                    itemNode.Tag = item;
                }
            }
            mTreeItems.ExpandAll();
            // No node is selected yet, so this blanks the description and disables the hotkey box
            // and the Clear button.
            ShowSelectedItem();
        }

        private void InitializeComponent() {
            this.mTreeItems = new TreeView();
            this.mLabelDescription = new Label();
            this.mLabelHotkey = new Label();
            this.mHotKeyControl = new HotKeyControl();
            this.mButtonClear = new Button();
            this.mButtonClearAll = new Button();
            this.mButtonClose = new Button();
            this.SuspendLayout();
            this.mTreeItems.HideSelection = false;
            this.mTreeItems.Location = new Point(8, 8);
            this.mTreeItems.Size = new Size(344, 200);
            this.mTreeItems.AfterSelect += new TreeViewEventHandler(this.mTreeItems_AfterSelect);
            this.mLabelDescription.Location = new Point(8, 216);
            this.mLabelDescription.Size = new Size(344, 40);
            this.mLabelHotkey.Location = new Point(8, 267);
            this.mLabelHotkey.Size = new Size(64, 20);
            this.mLabelHotkey.Text = Hotkeys.StringManager.GetString("FormHotkeys.Hotkey");
            this.mHotKeyControl.Location = new Point(72, 264);
            this.mHotKeyControl.Size = new Size(184, 20);
            this.mHotKeyControl.HotkeyPressed += new HotKeyControl.ProcessHotkeyPress(this.mHotKeyControl_HotkeyPressed);
            this.mHotKeyControl.ClearOperation += new HotKeyControl.ProcessClearOperation(this.mHotKeyControl_ClearOperation);
            this.mButtonClear.Location = new Point(264, 262);
            this.mButtonClear.Size = new Size(88, 24);
            this.mButtonClear.Text = Hotkeys.StringManager.GetString("FormHotkeys.Clear");
            this.mButtonClear.Click += new EventHandler(this.mButtonClear_Click);
            this.mButtonClearAll.Location = new Point(8, 300);
            this.mButtonClearAll.Size = new Size(88, 24);
            this.mButtonClearAll.Text = Hotkeys.StringManager.GetString("FormHotkeys.ClearAll");
            this.mButtonClearAll.Click += new EventHandler(this.mButtonClearAll_Click);
            this.mButtonClose.DialogResult = DialogResult.OK;
            this.mButtonClose.Location = new Point(264, 300);
            this.mButtonClose.Size = new Size(88, 24);
            this.mButtonClose.Text = Hotkeys.StringManager.GetString("FormHotkeys.Close");
            this.AcceptButton = this.mButtonClose;
            this.CancelButton = this.mButtonClose;
            this.ClientSize = new Size(360, 332);
            this.Controls.AddRange(new Control[] {
                this.mTreeItems, this.mLabelDescription, this.mLabelHotkey, this.mHotKeyControl,
                this.mButtonClear, this.mButtonClearAll, this.mButtonClose});
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Hotkeys.StringManager.GetString("FormHotkeys.Caption");
            this.Load += new EventHandler(this.FormHotkeys_Load);
            this.Closed += new EventHandler(this.FormHotkeys_Closed);
            this.ResumeLayout(false);
        }

        private IHotkeysItem SelectedItem {
            // A plug-in node has a null Tag, so the as-cast gives null, the same as when nothing
            // is selected.
            get { return (mTreeItems.SelectedNode == null) ? null : mTreeItems.SelectedNode.Tag as IHotkeysItem; }
        }

        /// <summary>
        /// The Windows modifier flags and virtual key of a key combination.
        /// </summary>
        internal static HotkeyInfo ToHotkeyInfo(Keys keys) {
            HotkeyInfo hotkey = new HotkeyInfo();
            // For example, Ctrl+Shift+F5 gives modifiers 0x2 | 0x4 = 0x6 and virtualKey 0x74, the
            // key code of F5.
            hotkey.modifiers = ((keys & Keys.Alt) != 0 ? MOD_ALT : 0) | ((keys & Keys.Control) != 0 ? MOD_CONTROL : 0) | ((keys & Keys.Shift) != 0 ? MOD_SHIFT : 0);
            hotkey.virtualKey = (uint)(keys & Keys.KeyCode);
            return hotkey;
        }

        internal static Keys ToKeys(HotkeyInfo hotkey) {
            // This is the inverse of ToHotkeyInfo; any modifier bits other than these three are
            // dropped.
            Keys keys = (Keys)hotkey.virtualKey;
            if ((hotkey.modifiers & MOD_ALT) != 0) keys |= Keys.Alt;
            if ((hotkey.modifiers & MOD_CONTROL) != 0) keys |= Keys.Control;
            if ((hotkey.modifiers & MOD_SHIFT) != 0) keys |= Keys.Shift;
            return keys;
        }

        private void ShowSelectedItem() {
            IHotkeysItem item = SelectedItem;
            mLabelDescription.Text = (item == null) ? "" : item.Description;
            mHotKeyControl.Enabled = mButtonClear.Enabled = (item != null);
            HotkeyInfo hotkey;
            // If the item has no hotkey, GetItemHotkey returns false and the box is emptied.
            if (item != null && mHotkeys.GetItemHotkey(item, out hotkey)) {
                mHotKeyControl.Hotkey = new KeyEventArgs(ToKeys(hotkey));
            }
            else {
                mHotKeyControl.ClearHotkey();
            }
        }

        private void ClearSelectedHotkey() {
            HotkeyInfo hotkey;
            IHotkeysItem item = SelectedItem;
            // Nothing is deleted when the item has no hotkey, but the display is refreshed either
            // way.
            if (item != null && mHotkeys.GetItemHotkey(item, out hotkey)) {
                mHotkeys.Resume();
                mHotkeys.DeleteItemHotkey(item);
                // Suspending again right away keeps key presses typed into the dialog from firing
                // hotkeys.
                mHotkeys.Suspend();
            }
            ShowSelectedItem();
        }

        private void FormHotkeys_Load(object sender, EventArgs e) {
            // This pairs with the Resume in FormHotkeys_Closed, so the hotkeys are live again
            // whenever the dialog is gone.
            mHotkeys.Suspend();
        }

        private void FormHotkeys_Closed(object sender, EventArgs e) {
            mHotkeys.Resume();
        }

        private void mTreeItems_AfterSelect(object sender, TreeViewEventArgs e) {
            ShowSelectedItem();
        }

        private void mHotKeyControl_HotkeyPressed(object sender, KeyEventArgs e) {
            IHotkeysItem item = SelectedItem;
            if (item != null) {
                mHotkeys.Resume();
                // KeyData carries the modifier bits together with the key code, and ToHotkeyInfo
                // needs both.
                mHotkeys.SetItemHotkey(ToHotkeyInfo(e.KeyData), item);
                mHotkeys.Suspend();
            }
            ShowSelectedItem();
        }

        private void mHotKeyControl_ClearOperation(object sender, KeyEventArgs e) {
            ClearSelectedHotkey();
        }

        private void mButtonClear_Click(object sender, EventArgs e) {
            ClearSelectedHotkey();
        }

        private void mButtonClearAll_Click(object sender, EventArgs e) {
            // This clears the hotkeys of every item, not only the selected one.
            mHotkeys.Resume();
            mHotkeys.DeleteAllHotkeys();
            mHotkeys.Suspend();
            ShowSelectedItem();
        }
    }
}
