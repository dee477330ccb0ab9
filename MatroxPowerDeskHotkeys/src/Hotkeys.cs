/*
 * Keeps global hotkeys for actions offered by hotkey plug-ins and saves them in the user settings.
 * Start finds the plug-ins and starts each one. For each of their items it reads a saved binary
 * HotkeyInfo and registers it through a hidden dispatch form. The form turns a pressed hotkey back
 * into ProcessHotkey, which activates the matching item. An item's hash code serves as its hotkey
 * id in every call. Initialize must run before Start, because the form needs a window handle to
 * register anything, and Stop closes the form last.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Resources;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.QuickDesk;
using Matrox.PowerDesk.Settings;
using Matrox.PowerDesk.Win32Wrapper;

namespace Matrox.PowerDesk.Hotkeys {
    /// <summary>
    /// Provides an implementation of the PowerDesk IHotkeysManager interface.
    /// </summary>
    [Family("Hotkeys"), Order(1.5f)]
    public class Hotkeys : MarshalByRefObject, IStartable, IHotkeysManager, IHotkeysAssigner, IQuickDeskPlugIn {
        #region Constructor
        public Hotkeys() {
        }
        #endregion

        #region MarshalByRefObject Members

        /// <summary>
        /// Returning null gives this remoted object no lease, so it is not collected while clients
        /// still hold references to it.
        /// </summary>
        public override object InitializeLifetimeService() { return null; }

        #endregion

        #region IStartable Members

        /// <summary>
        /// Initializes the module.
        /// </summary>
        /// <returns>Whether the module was successfully initialized.</returns>
        public bool Initialize() {
            // Show creates the form's window handle; without it RegisterHotKey returns false, so
            // Start would register nothing.
            mDispatchForm.Manager = this;
            mDispatchForm.Show();
            return true;
        }

        public bool Start() {
            bool result = true;

            //we assume that the reference has been populated beforehand
            mFoundPlugins = FindPlugins(PowerDeskPlugins.Plugins);
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Binder = new HotkeyInfoBinder();
            //start the plugins
            foreach (IHotkeysPlugIn plugin in mFoundPlugins) {

                // Every plug-in is started; the result is false when any of them fails.
                result = plugin.Start(this) && result;
                // The item array is kept per plug-in for GetItems, and each item is mapped back to
                // its plug-in so SetItemHotkey and DeleteItemHotkey can rebuild its settings key.
                mPluginItems[plugin] = plugin.Items;

                foreach (IHotkeysItem item in plugin.Items) {
                    mItemPlugin[item] = plugin;
                    //read the saved settings
                    string key = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." + plugin.PluginDescriptor + "." + item.ItemDescriptor;
                    // For assembly name A, plug-in descriptor P and item descriptor I, the key
                    // reads HotkeyItem.A.P.I; when no setting is stored, the item simply starts
                    // without a hotkey.
                    byte[] raw = (byte[])UserSettings.GetSettingsEditor().GetSetting(key);
                    if (raw != null) {
                        MemoryStream stream = new MemoryStream(raw);
                        // A setting that cannot be read, including one holding a type the binder
                        // rejects, is logged and skipped so the remaining items still load.
                        try {
                            HotkeyInfo hotkey = (HotkeyInfo)formatter.Deserialize(stream);
                            // Only a hotkey the system accepts enters mItemHotkeys; a refused one
                            // is left out for this session, while its saved setting stays as it
                            // is.
                            if (mDispatchForm.RegisterHotKey(item.GetHashCode(), hotkey.modifiers, hotkey.virtualKey)) {
                                mItemHotkeys[item] = hotkey;
                            }
                        }
                        catch (Exception e) {
                            Log.WriteException(e);
                        }
                    }
                }
            }

            return result;
        }

        public void Stop() {
            foreach (IHotkeysPlugIn plugin in mFoundPlugins) {
                plugin.Stop();
            }

            // unregister all the hotkeys
            UnregisterAllHotkeys();
            // The table is cleared only after unregistering, because UnregisterAllHotkeys walks it
            // to find the ids.
            mItemHotkeys.Clear();

            // The form is closed only after every hotkey has been unregistered through its handle.
            mDispatchForm.Close();
        }
        
        #endregion


        #region IHotkeysManager Members

        /// <summary>
        /// When the item has no registered hotkey, returns false with an all-zero HotkeyInfo, the
        /// same value SetItemHotkey treats as no hotkey.
        /// </summary>
        public bool GetItemHotkey(IHotkeysItem item, out HotkeyInfo hotkey) {
            if (item == null)
                throw new ArgumentNullException("item");

            if (mItemHotkeys.ContainsKey(item)) {
                hotkey = (HotkeyInfo)mItemHotkeys[item];
                return true;
            }
            hotkey = new HotkeyInfo();
            return false;
        }

        public void DeleteItemHotkey(IHotkeysItem item) {
            if (item == null)
                throw new ArgumentNullException("item");
            // Only items in mItemHotkeys, that is items whose hotkey was registered, can be
            // deleted.
            if (!mItemHotkeys.ContainsKey(item))
                throw new ArgumentException("specified item has not been previously registered.", "item");

            // unregister the hotkey
            if (mDispatchForm.UnregisterHotKey(item.GetHashCode())) {
                // remove the setting
                IHotkeysPlugIn plugin = GetPlugin(item);
                if (plugin == null) {
                    throw new ArgumentException("Specified item plug-in is not registered: " + item.ItemDescriptor);
                }

                // Same key as the one Start reads; the setting and the table entry are removed
                // only when the system unregistered the hotkey.
                string key = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." + plugin.PluginDescriptor + "." + item.ItemDescriptor;
                UserSettings.GetSettingsEditor().DeleteSetting(key);
                mItemHotkeys.Remove(item);
            }
        }

        public void DeleteAllHotkeys() {
            // Settings and table entries are deleted only when every unregistration succeeded.
            if (UnregisterAllHotkeys()) {
                ISettingsEditor settingsEditor = UserSettings.GetSettingsEditor();
                // Passes the prefix shared by every per-item key built in Start and SetItemHotkey.
                settingsEditor.DeleteSettings("HotkeyItem.");
                mItemHotkeys.Clear();
            }
        }

        public void ProcessHotkey(int id) {
            bool processed = false;
            IDictionaryEnumerator enumerator = mItemHotkeys.GetEnumerator();
            // The id is the item hash code given at registration; the loop stops at the first item
            // whose hash matches, so at most one item is activated per message.
            while (enumerator.MoveNext() && !processed) {
                IHotkeysItem item = (IHotkeysItem)enumerator.Key;
                if (item.GetHashCode() == id) {
                    try {
                        // A failing action is logged and reported to the user instead of escaping
                        // into the dispatch form's message handling.
                        item.Activate();
                    }
                    catch (Exception e) {
                        Log.WriteException(e);
                        MessageBox.Show(StringManager.GetString("HotkeysPlugin.FailedToActivate"));
                    }
                    processed = true;
                }
            }
        }

        /// <summary>
        /// Unregisters the hotkeys but keeps mItemHotkeys, so Resume can register the same set
        /// again.
        /// </summary>
        public bool Suspend() {
            return UnregisterAllHotkeys();
        }

        public bool Resume() {
            return RegisterAllHotkeys();
        }

        #endregion
        
        #region IQuickDeskPlugIn Members

        /// <summary>
        /// One tray menu item, which opens the hotkeys dialog on the started plug-ins.
        /// </summary>
        public IQuickDeskItem[] Items {
            // A new array and a new item are built on each read.
            get { return new IQuickDeskItem[] { new HotkeysQuickDeskItem(this) }; }
        }

        public string Caption {
            get { return StringManager.GetString("QuickDesk.Caption"); }
        }

        internal IHotkeysPlugIn[] FoundPlugins {
            get { return mFoundPlugins; }
        }

        #endregion

        #region IHotkeysAssigner Members

        public void SetItemHotkey(HotkeyInfo hotkey, IHotkeysItem item) {
            if (item == null) {
                throw new ArgumentNullException("item");
            }

            // Items that were not found in Start have no plug-in mapping and are rejected.
            IHotkeysPlugIn plugin = GetPlugin(item);

            if (plugin == null) {
                throw new ArgumentException("Specified item plug-in is not registered: " + item.ItemDescriptor);
            }

            // unregister & remove old
            mDispatchForm.UnregisterHotKey(item.GetHashCode());
            // Same key as in Start, so a hotkey saved here is read back for this item on the next
            // start.
            string key = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." +
                plugin.PluginDescriptor + "." + item.ItemDescriptor;

            // All-zero modifiers and key mean "no hotkey": the old one is unregistered, and its
            // saved setting and table entry are removed.
            if (hotkey.modifiers != 0 || hotkey.virtualKey != 0) {
                // register the new
                if (mDispatchForm.RegisterHotKey(item.GetHashCode(), hotkey.modifiers, hotkey.virtualKey)) {
                    //save it
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The hotkey is saved and put in the table only after the system accepted the
                    // registration.
                    MemoryStream stream = new MemoryStream();
                    formatter.Serialize(stream, hotkey);
                    UserSettings.GetSettingsEditor().SetSetting(key, stream.GetBuffer());
                    mItemHotkeys[item] = hotkey;
                }
            }
            else {
                UserSettings.GetSettingsEditor().DeleteSetting(key);
                mItemHotkeys.Remove(item);
            }
            Win32System.GetLastError();
        }

        #endregion

        #region Privates

        private IHotkeysPlugIn[] FindPlugins(Assembly[] plugins) {
            ArrayList found = new ArrayList();
            // An empty assembly list, or one with no IHotkeysPlugIn types, yields an empty array
            // rather than null.
            if (plugins.Length > 0) {
                Type[] hotkeysPlugins = PluginFinder.GetTypesByInterface(plugins, typeof(IHotkeysPlugIn));
                if (hotkeysPlugins.Length > 0) {
                    object[] instances = PluginInstances.GetPlugins(hotkeysPlugins);
                    foreach (IHotkeysPlugIn hotkeysPlugin in instances) {
                        found.Add(hotkeysPlugin);
                    }
                }
            }
            return (IHotkeysPlugIn[])found.ToArray(typeof(IHotkeysPlugIn));
        }

        /// <summary>
        /// Walks mItemHotkeys without changing it; callers clear the table themselves when they
        /// need to.
        /// </summary>
        private bool UnregisterAllHotkeys() {
            bool result = true;
            IDictionaryEnumerator enumerator = mItemHotkeys.GetEnumerator();
            while (enumerator.MoveNext()) {
                IHotkeysItem item = (IHotkeysItem)enumerator.Key;
                // Every hotkey is unregistered even after one call fails.
                result = mDispatchForm.UnregisterHotKey(item.GetHashCode()) && result;
            }
            return result;
        }

        /// <summary>
        /// Used by Resume to restore each hotkey still kept in the table after Suspend.
        /// </summary>
        private bool RegisterAllHotkeys() {
            bool result = true;
            IDictionaryEnumerator enumerator = mItemHotkeys.GetEnumerator();
            while (enumerator.MoveNext()) {
                IHotkeysItem item = (IHotkeysItem)enumerator.Key;
                HotkeyInfo hotkey = (HotkeyInfo)enumerator.Value;
                // As in UnregisterAllHotkeys, a failure does not skip the remaining registrations.
                result = mDispatchForm.RegisterHotKey(item.GetHashCode(), hotkey.modifiers, hotkey.virtualKey) && result;
            }
            return result;
        }

        /// <summary>
        /// The Hashtable indexer returns null for an unknown item, which the callers turn into an
        /// ArgumentException.
        /// </summary>
        private IHotkeysPlugIn GetPlugin(IHotkeysItem item) {
            return (IHotkeysPlugIn)mItemPlugin[item];
        }

        /// <summary>
        /// Returns the item array captured in Start, or null for a plug-in that was not started
        /// here.
        /// </summary>
        internal IHotkeysItem[] GetItems(IHotkeysPlugIn plugin) {
            return (IHotkeysItem[])mPluginItems[plugin];
        }

        // only lets a saved hotkey setting be read back as a HotkeyInfo
        private sealed class HotkeyInfoBinder : SerializationBinder {
            public override Type BindToType(string assemblyName, string typeName) {
                if (typeName == typeof(HotkeyInfo).FullName) {
                    return typeof(HotkeyInfo);
                }
                throw new SerializationException("Unexpected type in hotkey setting: " + typeName);
            }
        }

        /// <summary>
        /// Looks up user-facing strings in resources embedded in this assembly.
        /// </summary>
        internal static ResourceManager StringManager = new ResourceManager("Matrox.PowerDesk.Hotkeys.Strings", Assembly.GetExecutingAssembly());
        private IHotkeysPlugIn[] mFoundPlugins;
        /// <summary>
        /// Maps each item to its boxed HotkeyInfo; an entry is added only after a successful
        /// registration, and entries are kept across Suspend.
        /// </summary>
        private Hashtable mItemHotkeys = new Hashtable();
        /// <summary>
        /// Maps each item to its owning plug-in, and the next table maps each plug-in to its item
        /// array; both are filled in Start.
        /// </summary>
        private Hashtable mItemPlugin = new Hashtable();
        private Hashtable mPluginItems = new Hashtable();
        /// <summary>
        /// Hidden window that owns every registration and receives WM_HOTKEY; it is created
        /// together with this object and shown in Initialize.
        /// </summary>
        private HotkeysDispatchForm mDispatchForm = new HotkeysDispatchForm();
        #endregion
    }
}
