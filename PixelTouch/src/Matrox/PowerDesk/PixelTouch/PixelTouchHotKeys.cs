using System;
using Matrox;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Features;

using System.Windows.Forms;
using Matrox.PowerDesk.Hotkeys;

namespace Matrox.PowerDesk.PixelTouch
{
	/// <summary>
	/// Hotkeys plug-in for altering the view using the Pixel Touch
	/// </summary>
	public class PixelTouchHotKeys : MarshalByRefObject, IHotkeysPlugIn
	{
		#region Constructors
		/// <summary>
		/// Creates the plug-in and its hotkeys items
		/// </summary>
		public PixelTouchHotKeys()
		{
			mHotkeysItems = new IHotkeysItem[2];
			mHotkeysItems[0] = new PixelTouchZoomFactor();
			mHotkeysItems[1] = new PixelTouchPanStyle();
		}
		#endregion

		#region IHotkeysPlugIn Members

		// Try to start the plugin
		bool IHotkeysPlugIn.Start(IHotkeysManager manager)
		{
			// Rejects a null manager.
			if (manager == null)
				throw new ArgumentNullException("manager");

			mManager = manager;
			return true;
		}

		// Stop the plugin
		bool IHotkeysPlugIn.Stop()
		{
			// Clearing the manager on Stop lets Start be called again with a fresh one.
			mManager = null;
			return true;
		}

		// Returns a clone of the hotkeys items
		IHotkeysItem [] IHotkeysPlugIn.Items
		{
			get
			{
				// A shallow clone: callers can reorder or replace entries without touching our
				// array, but the items themselves are shared.
				return (IHotkeysItem [])mHotkeysItems.Clone();
			}
		}
		
		// Returns our caption
		string IHotkeysPlugIn.Caption
		{
			get
			{
				return StaticManagers.StringManager.GetString("HotkeysPlugin.Caption");		
			}
		}

		// Returns our descriptor
		string IHotkeysPlugIn.PluginDescriptor
		{
			get
			{

				// Fixed identifier, unlike Caption, which is localized.
				return @"PixelTouch";
			}
		}

		#endregion
		#region Private Members
		// our interface manager
		private IHotkeysManager mManager = null;
		// hotkeys items
		private IHotkeysItem [] mHotkeysItems = null;
		#endregion	
	}
}
