/*
 * Contracts between the hotkey manager and the plug-ins that supply activatable items, plus the
 * hotkey value the manager stores.
 */
using System;

namespace Matrox.PowerDesk.Hotkeys {
    public interface IHotkeysPlugIn {
        bool Start(IHotkeysManager manager);
        bool Stop();

        IHotkeysItem[] Items {
            get;
        }

        string Caption {
            get;
        }

        string PluginDescriptor {
            get;
        }
    }

    public interface IHotkeysItem {
        string Name {
            get;
        }

        string Description {
            get;
        }

        /// <summary>
        /// Together with the plug-in descriptor and assembly name, it forms the item's settings
        /// key, so saved hotkeys are found again only while it stays the same between runs.
        /// </summary>
        string ItemDescriptor {
            get;
        }

        IHotkeysItem[] SubItems {
            get;
        }

        void Activate();
    }

    /// <summary>
    /// Serializable so the manager can save it as binary in user settings; both fields go unchanged
    /// to the system registration, and both zero means no hotkey.
    /// </summary>
    [Serializable]
    public struct HotkeyInfo {
        public uint modifiers;
        public uint virtualKey;
    }

    public interface IHotkeysManager {
        bool GetItemHotkey(IHotkeysItem item, out HotkeyInfo returnedHotkey);
        void DeleteItemHotkey(IHotkeysItem item);
        void DeleteAllHotkeys();
        void ProcessHotkey(int id);
        bool Suspend();
        bool Resume();
    }

    public interface IHotkeysAssigner {
        void SetItemHotkey(HotkeyInfo hotkey, IHotkeysItem item);
    }
}
