	/*
	 * Two hotkey items find the DVDMax toggle target for the display under the mouse cursor and
	 * change it. The first flips its active state; the second asks for a stream toggle. Both run
	 * the same path: skip the call if a message box is already open, check global feature support,
	 * try the adapter under the cursor, then fall back to the only supported adapter. If no target
	 * is found, a warning is shown; otherwise the change is applied. All text comes from the
	 * StringResources resource manager.
	 */
	using System;
	using System.Resources;
	using System.Windows.Forms;
	using Matrox.PowerDesk;
	using Matrox.PowerDesk.Devices;
	using Matrox.PowerDesk.Features;
	using Matrox.PowerDesk.Hotkeys;

    /// <summary>
    /// Hotkeys item for this plugin. Toggles DVDMax.
    /// </summary>
    internal class DvdMaxToggleStateItem : MarshalByRefObject, IHotkeysItem {
        #region IHotkeysItem methods
        
        /// <summary>
        /// Looked up in the localized resources on every read, so the text follows the resource
        /// culture at that moment.
        /// </summary>
        public string Name {
            get {
                return StringResources.Resources.GetString("HotkeysItem.DVDMax.ToggleState.Name");
            }
        }
        
        public string Description {
            get { 
                return StringResources.Resources.GetString("HotkeysItem.DVDMax.ToggleState.Description");
            }
        }
        
        /// <summary>
        /// Fixed key that tells this item apart from the stream item, which uses "ToggleStream".
        /// </summary>
        public string ItemDescriptor {
            get {
                return "ToggleState";
            }
        }

        /// <summary>
        /// A leaf item: it returns a new empty array on each read.
        /// </summary>
        public IHotkeysItem[] SubItems {
            get {
                return new IHotkeysItem[0];
            }
        }
        #endregion
        /// <summary>
        /// True only while Activate has a modal message box open. A second Activate call arriving
        /// during that time returns at once, so boxes don't stack.
        /// </summary>
        private bool m_showingErrorMessage = false;

        public void Activate() {

            // Stays null unless a lookup below succeeds. A null here after the try block,
            // including after a caught exception, leads to the "source invalid" warning.
            ToggleTarget dvdMaxState = null;
            try {
                // already showing an error
                if (m_showingErrorMessage) {
                    return ;    
                }
                
                
                // Check if the feature is supported.
                if (!AdapterSupport.IsSupported()) {
                    m_showingErrorMessage = true;
                    
                    string message = StringResources.Resources.GetString("Message.Text.FeatureSupport");
                    
                    string caption = StringResources.Resources.GetString("HotkeysPlugin.Caption");
                    
                    MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                    
                    m_showingErrorMessage = false;
                    return;
                }
                // The hotkey's context is the attached output that contains the current cursor
                // position.
                IAttachedOutput hkContext = AttachedOutput.FromPoint(Cursor.Position);
                
                // A one-element array, so the support check covers only the display under the
                // cursor.
                IAttachedOutput[] supportingDisplays = new IAttachedOutput[1]{hkContext};
                if (AdapterSupport.IsSupported(hkContext.PowerDeskCompatibleAdapter, supportingDisplays )) {
                    dvdMaxState = ToggleTargetFactory.GetDVDMaxState(hkContext.PowerDeskCompatibleAdapter);
               }
               // If we couldn't find one based on the hotkeyContext.  Then look for one based on the current Adapter selection
               if (dvdMaxState == null) {
                    // Fallback: an adapter is used only if exactly one in All is supported. With
                    // zero supported it stays null. With two or more, finding the second resets it
                    // to null and stops the loop.
                    IPowerDeskCompatibleAdapter supportingAdapter = null;
                    foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All) {
                        if (AdapterSupport.IsSupported(adapter)) {
                            if (supportingAdapter == null) {
                                supportingAdapter = adapter;
                            } else {
                                supportingAdapter = null;
                                break;
                            }
                        }
                    }
                  
                   if (supportingAdapter != null) {
                        dvdMaxState = ToggleTargetFactory.GetDVDMaxState(supportingAdapter);    
                   }
               }
            } catch (Exception e) {
                Log.WriteException(e);
            }
            
            if (dvdMaxState == null) {
                // The flag is set before the modal box and cleared after it closes, which covers
                // the whole time the box is open.
                m_showingErrorMessage = true;
                
                string message = StringResources.Resources.GetString("Message.Text.DVDMaxSourceInvalid");
                
                string caption = StringResources.Resources.GetString("HotkeysPlugin.Caption");
                
                MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                
                m_showingErrorMessage = false;
                return ;
            }
            
            
            // Change the state of the dvdMaxState object.
            try {
                // The toggled value is applied right away. If applying throws, the in-memory
                // Active value is already flipped.
                dvdMaxState.Active = !dvdMaxState.Active;
                // Applied through the prompting path; in the stream item, Apply is used instead.
                Applier.PromptAndApply(dvdMaxState);
            } catch (ToggleFailedException toggleException) {
                Log.WriteException(toggleException);
                return;  
            } catch (Exception e) {
                Log.WriteException(e);
                m_showingErrorMessage = true;
                
                string message = StringResources.Resources.GetString("Message.Text.FeatureApply");

                string caption = StringResources.Resources.GetString("Message.Caption.Error");
                
                MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Error);
                
                m_showingErrorMessage = false;
                return;
            }
        }
    }
    
    
    /// <summary>
    /// Hotkeys item for this plugin. Toggles the DVDMax stream.
    /// </summary>
    internal class DvdMaxToggleStreamItem : MarshalByRefObject, IHotkeysItem {
        #region IHotkeysItem methods
        
        public string Name {
            get {
                return StringResources.Resources.GetString("HotkeysItem.DVDMax.ToggleStream.Name");
            }
        }
        
        public string Description {
            get { 
                return StringResources.Resources.GetString("HotkeysItem.DVDMax.ToggleStream.Description");
            }
        }
        
        /// <summary>
        /// Fixed key for this item; the state item uses "ToggleState".
        /// </summary>
        public string ItemDescriptor {
            get {
                return "ToggleStream";
            }
        }

        public IHotkeysItem[] SubItems {
            get {
                return new IHotkeysItem[0];
            }
        }
        #endregion
        /// <summary>
        /// Same role as in the state item. It is an instance field, so this item and the state item
        /// don't block each other.
        /// </summary>
        private bool m_showingErrorMessage = false;
    
        /// <summary>
        /// Lookup steps match the state item's Activate exactly; only the apply step differs.
        /// </summary>
        public void Activate() {
            ToggleTarget dvdMaxState = null;
            try {
                // already showing an error
                if (m_showingErrorMessage) {
                    return;
                }
                
                // Check if the feature is supported.
                if (!AdapterSupport.IsSupported()) {
                    m_showingErrorMessage = true;
                    
                    string message = StringResources.Resources.GetString("Message.Text.FeatureSupport");
                    
                    string caption = StringResources.Resources.GetString("HotkeysPlugin.Caption");
                    
                    MessageBox.Show(message , caption, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                    
                    m_showingErrorMessage = false;
                    return;
                }
                
                // The target is taken from the output under the cursor when its adapter supports
                // that display.
                IAttachedOutput hkContext = AttachedOutput.FromPoint(Cursor.Position);
                IAttachedOutput[] supportingDisplays = new IAttachedOutput[1]{hkContext};
                if (AdapterSupport.IsSupported(hkContext.PowerDeskCompatibleAdapter, supportingDisplays)) {
                    dvdMaxState = ToggleTargetFactory.GetDVDMaxState(hkContext.PowerDeskCompatibleAdapter);
               }
               
               // If we couldn't find one based on the hotkeyContext.  Then look for one based on the current Adapter selection
               if (dvdMaxState == null) {
                    IPowerDeskCompatibleAdapter supportingAdapter = null;
                    // Same exactly-one rule: with several supported adapters none is chosen, and
                    // the warning follows.
                    foreach (IPowerDeskCompatibleAdapter adapter in PowerDeskCompatibleAdapter.All) {
                        if (AdapterSupport.IsSupported(adapter)) {
                            if (supportingAdapter == null) {
                                supportingAdapter = adapter;
                            } else {
                                supportingAdapter = null;
                                break;
                            }
                        }
                    }
                  
                   if (supportingAdapter != null) {
                        dvdMaxState = ToggleTargetFactory.GetDVDMaxState(supportingAdapter);    
                   }
               }
            } catch (Exception e) {
                // A lookup error leaves dvdMaxState null, which shows the "source invalid" warning
                // below.
                Log.WriteException(e);
            }

            if (dvdMaxState == null) {
                m_showingErrorMessage = true;
                
                string message = StringResources.Resources.GetString("Message.Text.DVDMaxSourceInvalid");
                
                string caption = StringResources.Resources.GetString("HotkeysPlugin.Caption");
                
                MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                
                m_showingErrorMessage = false;
                return;
            }
            
            
            // Change the state of the dvdMaxState object.
            try {
                // Asks for a stream toggle through the destination attributes; Active is left
                // unchanged.
                dvdMaxState.DestinationAttributes.ToggleStream = true;
                // Apply reports failure by returning false. That shows the feature-support warning
                // and Activate returns normally, without logging.
                if (!Applier.Apply(dvdMaxState)) {
                    m_showingErrorMessage = true;
                    
                    string message = StringResources.Resources.GetString("Message.Text.FeatureSupport");

                    string caption = StringResources.Resources.GetString("HotkeysPlugin.Caption");
                    
                    MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Warning);
                    
                    m_showingErrorMessage = false;
                }
            } catch (ToggleFailedException toggleException) {
                // Logged only, the same as in the state item.
                Log.WriteException(toggleException);
                return;        
            } catch (Exception e) {
                // Other exceptions are logged and shown as an error box; the flag blocks new
                // activations until it is closed.
                Log.WriteException(e);
                m_showingErrorMessage = true;
                
                string message = StringResources.Resources.GetString("Message.Text.FeatureApply");
                
                string caption = StringResources.Resources.GetString("Message.Caption.Error");
                
                MessageBox.Show(message ,caption, MessageBoxButtons.OK , MessageBoxIcon.Error);
                
                m_showingErrorMessage = false;
                return;
            }
        }
    }
