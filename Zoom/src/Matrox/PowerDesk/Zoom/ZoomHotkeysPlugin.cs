/*
 * Adds four zoom hotkey actions to a hotkey host. ZoomHotkeysPlugin builds one instance of each
 * action and gives the host copies of that array. Enable, Filtering and Panning each take the
 * display output under the mouse cursor and check that zoom is supported and that the output is a
 * valid zoom source. They then get the zoom object for that output's adapter, change one setting
 * and pass the object to Applier.PromptAndApply. Disable can also fall back to the single
 * zoom-capable adapter. Every item keeps an mUserPrompted flag that ignores new activations while
 * one of its message boxes is open, and all user-visible text comes from the shared StaticManagers
 * resource lookup.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Hotkeys;

namespace Matrox.PowerDesk.Zoom {

    #region ZoomHotkeysPlugin

    /// <summary>
    /// Deriving from MarshalByRefObject lets a host in another application domain call the plugin
    /// through a proxy instead of a serialized copy.
    /// </summary>
    public class ZoomHotkeysPlugin : MarshalByRefObject, IHotkeysPlugIn {

        // Data members
        private IHotkeysItem[] mHotkeysItems;
        /// <summary>
        /// Start sets this and Stop clears it back to null.
        /// </summary>
        private IHotkeysManager mManager = null;


        // Constructor
        public ZoomHotkeysPlugin() {
            // The array has a fixed size of four. The order of these entries is the order the host
            // sees through Items.
            mHotkeysItems = new IHotkeysItem[4];
            mHotkeysItems[0] = new HotkeyZoomEnable();
            mHotkeysItems[1] = new HotkeyZoomDisable();
            mHotkeysItems[2] = new HotkeyZoomFiltering();
            mHotkeysItems[3] = new HotkeyZoomPanStyle();
        }

        #region IHotkeysPlugIn Members

        bool IHotkeysPlugIn.Start(IHotkeysManager manager) {
            // Validate the parameters
            if(manager == null) {
                // A null manager raises an exception instead of returning false, so Start returns
                // true on every path that completes.
                throw new ArgumentNullException("manager");
            }

            mManager = manager;

            return true;
        }

        bool IHotkeysPlugIn.Stop() {
            // Stop always reports success and only drops the stored manager. The item instances
            // and their flags stay alive.
            mManager = null;

            return true;
        }

        IHotkeysItem[] IHotkeysPlugIn.Items {
            get {
                // Clone makes a shallow copy. The host can rearrange its array without touching
                // this one, but the item objects are shared, so their mUserPrompted and dialog
                // state carries over between calls.
                return (IHotkeysItem[]) mHotkeysItems.Clone();
            }
        }

        string IHotkeysPlugIn.Caption {
            get {
                // The caption is looked up on every read, so it follows the current UI culture at
                // the moment of the call.
                return StaticManagers.StringManager.GetString(
                    "HotkeysPlugin.Caption"
                );
            }
        }

        string IHotkeysPlugIn.PluginDescriptor {
            get {
                // This descriptor is a fixed, non-localized string, unlike Caption, so it stays
                // the same whatever the UI language.
                return "Zoom";
            }
        }

        #endregion
    }

    #endregion

    #region HotkeyZoomEnable

    /// <summary>
    /// Opens an area-selection form on the output under the cursor, makes the chosen rectangle the
    /// zoom source, turns zoom on and applies the change.
    /// </summary>
    internal class HotkeyZoomEnable : MarshalByRefObject, IHotkeysItem {

        /// <summary>
        /// This is non-null only while the selection form is open. Activate checks for null so a
        /// second press during selection starts nothing.
        /// </summary>
        private FormDesktopAreaSelection mSelectArea = null;
        /// <summary>
        /// This is true only while one of this item's message boxes is showing. It is set just
        /// before each MessageBox.Show and cleared just after.
        /// </summary>
        private bool mUserPrompted = false;


        #region IHotkeysItem Members

        string IHotkeysItem.Name {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Enable.Name"
                );
            }
        }

        string IHotkeysItem.Description {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Enable.Description"
                );
            }
        }

        string IHotkeysItem.ItemDescriptor {
            get {
                // The descriptor is fixed and not localized, unlike Name and Description, which
                // come from resources.
                return "Enable";
            }
        }

        IHotkeysItem[] IHotkeysItem.SubItems {
            get {
                // There are no sub-items. A new empty array is returned on each read, never null.
                return new IHotkeysItem[0];
            }
        }

        /// <summary>
        /// Every failure path ends in a message box rather than an exception out of Activate.
        /// Exceptions are logged and turned into the generic apply-failure message.
        /// </summary>
        void IHotkeysItem.Activate() {
            IZoomDualHead zoomDualHead = null;
            IAttachedOutput attachedOutput = null;

            try {
                // Only run once at a time (show a dialog)
                if(mUserPrompted) {
                    // A second activation that arrives while a message box from this item is still
                    // open returns here, so boxes do not pile up.
                    return;
                }

                // If the Zoom feature isn't even supported, we can't do anything.
                if(!Features.Zoom.IsSupported()) {
                    // The flag is raised before Show and lowered after it. If Show throws, the
                    // catch below sets it and clears it again around its own box.
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.FeatureSupport"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "HotkeysPlugin.Caption"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                    return;
                }

                // The zoom source is the output under the current mouse position, wrapped as a
                // one-element source list for the validity check.
                attachedOutput = AttachedOutput.FromPoint(Cursor.Position);
                IPowerDeskCompatibleAdapter adapter = attachedOutput.PowerDeskCompatibleAdapter;
                IAttachedOutput[] sources = new IAttachedOutput[1] { attachedOutput };

                // Use the current output if it is a valid zoom source
                if(Features.Zoom.IsSourceCombinationValid(adapter, sources)) {
                    // GetInstance may yield null. The check below then skips all work without
                    // showing any message.
                    zoomDualHead = ZoomDualHeadSingleton.GetInstance(
                        attachedOutput.PowerDeskCompatibleAdapter
                    );

                    // We don't do anything if there's no zoom available.
                    // Or if we're currently active.
                    if(zoomDualHead != null && mSelectArea == null) {
                        // Verify we can change the source rectangle
                        if(!zoomDualHead.SourceAttributes.IsAdjustable(
                            ZoomSourceAttribute.Rectangle
                        )) {
                            // If the source rectangle is fixed for this zoom object, the user gets
                            // the feature-support warning and nothing changes.
                            mUserPrompted = true;
                            string message = StaticManagers.StringManager.GetString(
                                "Message.Text.FeatureSupport"
                            );
                            string caption = StaticManagers.StringManager.GetString(
                                "HotkeysPlugin.Caption"
                            );
                            MessageBox.Show(
                                message, caption, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );

                            mUserPrompted = false;
                            return;
                        }

                        // Let the user select the area to zoom
                        mSelectArea = new FormDesktopAreaSelection(
                            attachedOutput.Area, 4f/3f, false
                        );
                        // ShowDialog blocks until the form closes. During that time mSelectArea
                        // stays non-null, which is what the null check above depends on.
                        mSelectArea.ShowDialog();

                        // Store our return values
                        Rectangle selectedArea = mSelectArea.SelectedArea;
                        // The selection is copied before Dispose, and the field is reset to null
                        // so the next activation can open a new form.
                        mSelectArea.Dispose();
                        mSelectArea = null;

                        // Don't change anything if our selection was empty
                        if(!selectedArea.IsEmpty) {
                            // The new source rectangle is set before zoom is switched on, so a
                            // single PromptAndApply call carries both changes.
                            zoomDualHead.SourceAttributes.SourceRect = selectedArea;

                            // Ensure Zoom is active
                            if(!zoomDualHead.Active) {
                                // Active is written only when it is false, so an output that is
                                // already zooming just gets its new rectangle.
                                zoomDualHead.Active = true;
                            }

                            // Finally apply our changes
                            Applier.PromptAndApply(zoomDualHead);
                        }
                    }
                } else {
                    // The output under the cursor failed the source check, so the user sees the
                    // invalid-source warning and nothing is changed.
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.ZoomSourceInvalid"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "Message.Caption.Error"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                }
            }
            catch(Exception e) {
                // Any exception from the lookups, the form or applying is logged first. The user
                // then sees the apply-failure text with the Stop icon.
                Log.WriteException(e);

                mUserPrompted = true;
                string message = StaticManagers.StringManager.GetString(
                    "Message.Text.FeatureApply"
                );
                string caption = StaticManagers.StringManager.GetString(
                    "Message.Caption.Error"
                );

                MessageBox.Show(
                    message, caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop
                );

                mUserPrompted = false;
            }
        }

        #endregion
    }

    #endregion

    #region HotkeyZoomDisable

    /// <summary>
    /// Turns zoom off, and applies that change, only when zoom is currently active.
    /// </summary>
    internal class HotkeyZoomDisable : MarshalByRefObject, IHotkeysItem {

        /// <summary>
        /// This has the same purpose as in the Enable item: it is true only while this item's
        /// message box is open.
        /// </summary>
        private bool mUserPrompted = false;

        #region IHotkeysItem Members

        string IHotkeysItem.Name {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Disable.Name"
                );
            }
        }

        string IHotkeysItem.Description {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Disable.Description"
                );
            }
        }

        string IHotkeysItem.ItemDescriptor {
            get {
                // The descriptor is fixed and not localized, unlike Name and Description, which
                // come from resources.
                return "Disable";
            }
        }

        IHotkeysItem[] IHotkeysItem.SubItems {
            get {
                // There are no sub-items. A new empty array is returned on each read, never null.
                return new IHotkeysItem[0];
            }
        }

        /// <summary>
        /// The search for a zoom object is split from its use. Errors during the search are only
        /// logged, and a missing result leads to the invalid-source message further down.
        /// </summary>
        void IHotkeysItem.Activate() {
            IZoomDualHead zoomDualHead = null;

            try {
                // Only run once at a time (show a dialog)
                if(mUserPrompted) {
                    // A second activation that arrives while this item's message box is still open
                    // returns here.
                    return;
                }

                // If the Zoom feature isn't supported, we can't do anything.
                if(!Features.Zoom.IsSupported()) {
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.FeatureSupport"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "HotkeysPlugin.Caption"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                    return;
                }

                IAttachedOutput attachedOutput = AttachedOutput.FromPoint(Cursor.Position);
                IPowerDeskCompatibleAdapter adapter = attachedOutput.PowerDeskCompatibleAdapter;
                IAttachedOutput[] sources = new IAttachedOutput[1] { attachedOutput };

                // Use the current output if it is a valid zoom source
                if(Features.Zoom.IsSourceCombinationValid(adapter, sources)) {
                    // This uses the cursor's output first. If that output is not a valid source,
                    // zoomDualHead stays null and the fallback below runs.
                    zoomDualHead = ZoomDualHeadSingleton.GetInstance(
                        attachedOutput.PowerDeskCompatibleAdapter
                    );
                }

                // If method above fails, just get the first one
                if(zoomDualHead == null) {
                    // Find a single adapter that supports Zoom
                    IPowerDeskCompatibleAdapter compatible = null;
                    // An adapter is picked only if exactly one supports zoom. For adapters A
                    // (supports), B (does not), C (supports), compatible becomes A, is reset to
                    // null at C, and the loop stops, so no fallback happens.
                    foreach(IPowerDeskCompatibleAdapter current in PowerDeskCompatibleAdapter.All) {
                        if(Features.Zoom.IsSupported(current)) {
                            if(compatible == null) {
                                compatible = current;
                            } else {
                                compatible = null;
                                break;
                            }
                        }
                    }

                    // Get that instance if we found one
                    if(compatible != null) {
                        // This runs only when exactly one zoom-capable adapter was found.
                        // GetInstance can still return null here.
                        zoomDualHead = ZoomDualHeadSingleton.GetInstance(compatible);
                    }
                }
            }
            catch(Exception e) {
                // Exceptions here are logged without any message. Whatever zoomDualHead holds at
                // that point, possibly null, decides which branch below runs.
                Log.WriteException(e);
            }

            // We don't do anything if there's no zoom available
            if(zoomDualHead == null) {
                // Reached when no zoom object was found, whether because of an invalid source,
                // zero or several capable adapters, or an exception above.
                mUserPrompted = true;
                string message = StaticManagers.StringManager.GetString(
                    "Message.Text.ZoomSourceInvalid"
                );
                string caption = StaticManagers.StringManager.GetString(
                    "Message.Caption.Error"
                );
                MessageBox.Show(
                    message, caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );

                mUserPrompted = false;
            } else {
                try {
                    // Only bother applying in all cases if we were active
                    if(zoomDualHead != null && zoomDualHead.Active) {
                        zoomDualHead.Active = false;
                        // Active is cleared before PromptAndApply so the applied state has zoom
                        // turned off.
                        Applier.PromptAndApply(zoomDualHead);
                    }
                }
                catch(Exception e) {
                    // Failures from setting Active or applying are logged and reported. In
                    // WinForms, MessageBoxIcon.Error has the same value as the Stop icon used by
                    // the other items.
                    Log.WriteException(e);

                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.FeatureApply"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "Message.Caption.Error"
                    );

                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Error
                    );

                    mUserPrompted = false;
                }
            }
        }

        #endregion
    }

    #endregion

    #region HotkeyZoomFiltering

    /// <summary>
    /// Switches the zoom output's filtering type between two values on the output under the cursor
    /// and applies the change.
    /// </summary>
    internal class HotkeyZoomFiltering : MarshalByRefObject, IHotkeysItem {

        /// <summary>
        /// This is true only while one of this item's message boxes is open, which blocks re-entry
        /// through the check in Activate.
        /// </summary>
        private bool mUserPrompted = false;


        #region IHotkeysItem Members

        string IHotkeysItem.Name {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Filtering.Name"
                );
            }
        }

        string IHotkeysItem.Description {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Filtering.Description"
                );
            }
        }

        string IHotkeysItem.ItemDescriptor {
            get {
                // The descriptor is fixed and not localized, unlike Name and Description, which
                // come from resources.
                return "Filtering";
            }
        }

        IHotkeysItem[] IHotkeysItem.SubItems {
            get {
                // There are no sub-items. A new empty array is returned on each read, never null.
                return new IHotkeysItem[0];
            }
        }

        /// <summary>
        /// Follows the same checks as the Enable item, but changes the destination filtering type
        /// instead of opening a selection form.
        /// </summary>
        void IHotkeysItem.Activate() {
            IZoomDualHead zoomDualHead = null;
            IAttachedOutput attachedOutput = null;

            try {
                // Only run once at a time (show a dialog)
                if(mUserPrompted) {
                    // A second activation that arrives while this item's message box is still open
                    // returns here.
                    return;
                }

                // If the Zoom feature isn't supported, we can't do anything.
                if(!Features.Zoom.IsSupported()) {
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.FeatureSupport"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "HotkeysPlugin.Caption"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                    return;
                }

                attachedOutput = AttachedOutput.FromPoint(Cursor.Position);
                IPowerDeskCompatibleAdapter adapter = attachedOutput.PowerDeskCompatibleAdapter;
                IAttachedOutput[] sources = new IAttachedOutput[1] { attachedOutput };

                // Use the current output if it is a valid zoom source
                if(Features.Zoom.IsSourceCombinationValid(adapter, sources)) {
                    // A null result skips the change without showing any message.
                    zoomDualHead = ZoomDualHeadSingleton.GetInstance(
                        attachedOutput.PowerDeskCompatibleAdapter
                    );

                    // We don't do anything if there's no zoom available.
                    if(zoomDualHead != null) {
                        // Verify we can change the filtering type
                        if(!zoomDualHead.DestinationAttributes.IsAdjustable(
                            ZoomDestinationAttribute.FilteringType
                        )) {
                            // If the filtering type is fixed for this zoom object, the user gets
                            // the feature-support warning and nothing is applied.
                            mUserPrompted = true;
                            string message = StaticManagers.StringManager.GetString(
                                "Message.Text.FeatureSupport"
                            );
                            string caption = StaticManagers.StringManager.GetString(
                                "HotkeysPlugin.Caption"
                            );
                            MessageBox.Show(
                                message, caption, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );

                            mUserPrompted = false;
                            return;
                        }

                        // Toggle the filtering type
                        if(zoomDualHead.DestinationAttributes.FilteringType == ZoomFilteringType.AnyBilinearHalt) {
                            // The switch has two ways to go: AnyBilinearHalt becomes
                            // ExactBilinearHalt, and every other value, whatever it is, becomes
                            // AnyBilinearHalt.
                            zoomDualHead.DestinationAttributes.FilteringType = ZoomFilteringType.ExactBilinearHalt;
                        } else {
                            zoomDualHead.DestinationAttributes.FilteringType = ZoomFilteringType.AnyBilinearHalt;
                        }

                        // Apply our changes
                        Applier.PromptAndApply(zoomDualHead);
                    }
                } else {
                    // The output under the cursor failed the source check, so the filtering type
                    // is not touched.
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.ZoomSourceInvalid"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "Message.Caption.Error"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                }
            }
            catch(Exception e) {
                // Any exception is logged and shown to the user with the apply-failure text and
                // the Stop icon.
                Log.WriteException(e);

                mUserPrompted = true;
                string message = StaticManagers.StringManager.GetString(
                    "Message.Text.FeatureApply"
                );
                string caption = StaticManagers.StringManager.GetString(
                    "Message.Caption.Error"
                );

                MessageBox.Show(
                    message, caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop
                );

                mUserPrompted = false;
            }
        }

        #endregion
    }

    #endregion

    #region HotkeyZoomPanStyle

    /// <summary>
    /// Moves the panning style of the zoom source under the cursor to the next of three values and
    /// applies the change.
    /// </summary>
    internal class HotkeyZoomPanStyle : MarshalByRefObject, IHotkeysItem {

        /// <summary>
        /// This is true only while one of this item's message boxes is open, which blocks re-entry
        /// through the check in Activate.
        /// </summary>
        private bool mUserPrompted = false;


        #region IHotkeysItem Members

        string IHotkeysItem.Name {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Panning.Name"
                );
            }
        }

        string IHotkeysItem.Description {
            get {
                return StaticManagers.StringManager.GetString(
                    "HotkeysItem.Zoom.Panning.Description"
                );
            }
        }

        string IHotkeysItem.ItemDescriptor {
            get {
                // The descriptor is fixed and not localized, unlike Name and Description, which
                // come from resources.
                return "Panning";
            }
        }

        IHotkeysItem[] IHotkeysItem.SubItems {
            get {
                // There are no sub-items. A new empty array is returned on each read, never null.
                return new IHotkeysItem[0];
            }
        }

        /// <summary>
        /// Follows the same checks as the Filtering item, but changes the source panning style.
        /// </summary>
        void IHotkeysItem.Activate() {
            IZoomDualHead zoomDualHead = null;
            IAttachedOutput attachedOutput = null;

            try {
                // Only run once at a time (show a dialog)
                if(mUserPrompted) {
                    // A second activation that arrives while this item's message box is still open
                    // returns here.
                    return;
                }

                // If the Zoom feature isn't supported, we can't do anything.
                if(!Features.Zoom.IsSupported()) {
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.FeatureSupport"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "HotkeysPlugin.Caption"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                    return;
                }

                attachedOutput = AttachedOutput.FromPoint(Cursor.Position);
                IPowerDeskCompatibleAdapter adapter = attachedOutput.PowerDeskCompatibleAdapter;
                IAttachedOutput[] sources = new IAttachedOutput[1] { attachedOutput };

                // Use the current output if it is a valid zoom source
                if(Features.Zoom.IsSourceCombinationValid(adapter, sources)) {
                    // A null result skips the change without showing any message.
                    zoomDualHead = ZoomDualHeadSingleton.GetInstance(
                        attachedOutput.PowerDeskCompatibleAdapter
                    );

                    // We don't do anything if there's no zoom available.
                    if(zoomDualHead != null) {
                        // Verify we can change the Panning style
                        if(!zoomDualHead.SourceAttributes.IsAdjustable(
                            ZoomSourceAttribute.PanningStyle
                        )) {
                            // If the panning style is fixed for this zoom object, the user gets
                            // the feature-support warning and nothing is applied.
                            mUserPrompted = true;
                            string message = StaticManagers.StringManager.GetString(
                                "Message.Text.FeatureSupport"
                            );
                            string caption = StaticManagers.StringManager.GetString(
                                "HotkeysPlugin.Caption"
                            );
                            MessageBox.Show(
                                message, caption, MessageBoxButtons.OK,
                                MessageBoxIcon.Warning
                            );

                            mUserPrompted = false;
                            return;
                        }

                        // Toggle the panning style
                        switch(zoomDualHead.SourceAttributes.PanningStyle) {
                            case ZoomPanningStyle.Instant:
                                zoomDualHead.SourceAttributes.PanningStyle = ZoomPanningStyle.Auto;
                                break;
                            case ZoomPanningStyle.Auto:
                                zoomDualHead.SourceAttributes.PanningStyle = ZoomPanningStyle.Manual;
                                break;
                            case ZoomPanningStyle.Manual:
                                zoomDualHead.SourceAttributes.PanningStyle = ZoomPanningStyle.Instant;
                                break;
                        }

                        // Apply our changes
                        Applier.PromptAndApply(zoomDualHead);
                    }
                } else {
                    // The output under the cursor failed the source check, so the panning style is
                    // not touched.
                    mUserPrompted = true;
                    string message = StaticManagers.StringManager.GetString(
                        "Message.Text.ZoomSourceInvalid"
                    );
                    string caption = StaticManagers.StringManager.GetString(
                        "Message.Caption.Error"
                    );
                    MessageBox.Show(
                        message, caption, MessageBoxButtons.OK,
                        MessageBoxIcon.Warning
                    );

                    mUserPrompted = false;
                }
            }
            catch(Exception e) {
                // Any exception is logged and shown to the user with the apply-failure text and
                // the Stop icon.
                Log.WriteException(e);

                mUserPrompted = true;
                string message = StaticManagers.StringManager.GetString(
                    "Message.Text.FeatureApply"
                );
                string caption = StaticManagers.StringManager.GetString(
                    "Message.Caption.Error"
                );

                MessageBox.Show(
                    message, caption, MessageBoxButtons.OK,
                    MessageBoxIcon.Stop
                );

                mUserPrompted = false;
            }
        }

        #endregion
    }

    #endregion

    #region StaticManagers

    /// <summary>
    /// Holds the single resource manager that every item and the plugin use to look up localized
    /// text.
    /// </summary>
    internal class StaticManagers {
        #region Data members

        /// <summary>
        /// This is assigned once by the static constructor before first use. It is not readonly, so
        /// other code in the assembly could replace it.
        /// </summary>
        internal static System.Resources.ResourceManager StringManager;

        #endregion

        #region Constructors

        static StaticManagers() {
            // Strings are read from the resources named Matrox.PowerDesk.Zoom.Strings in this
            // assembly. GetString returns null for a key it cannot find.
            StringManager = new System.Resources.ResourceManager(
                "Matrox.PowerDesk.Zoom.Strings",
                System.Reflection.Assembly.GetExecutingAssembly()
            );
        }

        #endregion
    }

    #endregion
}
