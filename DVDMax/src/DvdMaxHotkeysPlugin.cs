	using System;
	using Matrox.PowerDesk.Hotkeys;

    /// <summary>
    /// Hotkeys plug-in for the DVD output: toggles its state and its stream.
    /// </summary>
    public class DvdMaxHotkeysPlugin : MarshalByRefObject, IHotkeysPlugIn {
        /// <summary>
        /// The order here is the order the hotkeys dialog lists them in.
        /// </summary>
        private IHotkeysItem[] mHotkeysItems = new IHotkeysItem[] { new DvdMaxToggleStateItem(), new DvdMaxToggleStreamItem() };

        bool IHotkeysPlugIn.Start(IHotkeysManager manager) {
            if (manager == null) {
                throw new ArgumentNullException("manager");
            }
            return true;
        }

        bool IHotkeysPlugIn.Stop() {
            return true;
        }

        IHotkeysItem[] IHotkeysPlugIn.Items {
            get {
                return (IHotkeysItem[])mHotkeysItems.Clone();
            }
        }

        string IHotkeysPlugIn.Caption {
            get {
                return StringResources.Resources.GetString("HotkeysPlugin.Caption");
            }
        }

        /// <summary>
        /// Fixed, unlike the caption, because it is part of the saved hotkeys' keys.
        /// </summary>
        string IHotkeysPlugIn.PluginDescriptor {
            get {
                return "DVDMax";
            }
        }
    }
