/*
 * Hidden form that owns the global hotkey registrations and forwards the id of each pressed hotkey
 * to the manager set through Manager. Registration calls are marshalled onto the form's thread
 * with Invoke. The form is kept off screen and out of the taskbar, and as a tool window it stays
 * out of Alt+Tab.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Matrox.PowerDesk.Win32Wrapper;

namespace Matrox.PowerDesk.Hotkeys {
    class HotkeysDispatchForm : Form {

        private const int WM_HOTKEY = 0x0312;
        private const int GWL_EXSTYLE = -20;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        private System.ComponentModel.Container mComponents = null;

        public HotkeysDispatchForm() {
            InitializeComponent();
            // have OnNotifyMessage receive the window messages
            SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (mComponents != null)) {
                mComponents.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(0, 0);
            this.Location = new System.Drawing.Point(30000, 30000);
            this.Name = "HotkeysDispatchForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.HotkeysDispatchForm_Load);
        }

        protected override void OnNotifyMessage(Message msg) {
            switch (msg.Msg) {
                case WM_HOTKEY:
                    // WParam carries the id given to RegisterHotKey, which the manager matches
                    // against item hash codes.
                    mManager.ProcessHotkey(msg.WParam.ToInt32());
                    break;
            }
        }

        public IHotkeysManager Manager {
            get { return mManager; }
            set { mManager = value; }
        }

        public bool RegisterHotKey(int hotkeyID, uint modifiers, uint virtualKeyCode) {

            RegisterHotKeyDelegate action = new RegisterHotKeyDelegate(RegisterHotKeyInternal);
            // Without a window handle nothing is registered and false is returned; Invoke runs the
            // call on the thread that owns the handle and receives the hotkey messages.
            return IsHandleCreated && (bool)Invoke(action, new object[]{ hotkeyID, modifiers, virtualKeyCode});
        }

        private bool RegisterHotKeyInternal(int hotkeyID, uint modifiers, uint virtualKeyCode) {
            return Win32System.RegisterHotKey(Handle, hotkeyID, modifiers, virtualKeyCode);
        }

        public bool UnregisterHotKey(int hotkeyID) {

            UnregisterHotKeyDelegate action = new UnregisterHotKeyDelegate(UnregisterHotKeyInternal);
            // Without a handle there is nothing to unregister, so success is reported.
            return !IsHandleCreated || (bool)Invoke(action, new object[]{hotkeyID});
        }

        private bool UnregisterHotKeyInternal(int hotkeyID) {
            return Win32System.UnregisterHotKey(Handle, hotkeyID);
        }

        private delegate bool RegisterHotKeyDelegate(int hotkeyID, uint modifiers, uint virtualKeyCode);
        private delegate bool UnregisterHotKeyDelegate(int hotkeyID);

        private IHotkeysManager mManager = null;

        private void HotkeysDispatchForm_Load(object sender, EventArgs e) {
            int exStyle = Win32Windows.GetWindowLong(Handle, GWL_EXSTYLE);
            // The tool-window extended style keeps the window out of the Alt+Tab list; hiding it
            // afterwards leaves the handle in place for hotkeys.
            Win32Windows.SetWindowLong(Handle, GWL_EXSTYLE, exStyle | WS_EX_TOOLWINDOW);

            Visible = false;
        }
    }    
}
