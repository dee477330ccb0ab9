/*
 * Gives the hotkeys tool two actions: one saves a chosen part of the desktop to a file and one
 * puts it on the clipboard. Both items are built once in the constructor, and their Activate calls
 * hand off to Capture. Start and Stop keep no state and only report success. Captions, names and
 * descriptions are read from resources by key, while the descriptors are fixed strings.
 */
using  System;
using  System.Resources;
using  System.Reflection;
using  System.Windows.Forms;
using  Matrox.PowerDesk.Hotkeys;

namespace Matrox.PowerDesk.ScreenCapture
{
	/// <summary>ScreenCaptureHotkeysPlugin implements an IHotkeysPlugin that represents the link to the Hotkeys tool</summary>
	public class ScreenCaptureHotkeysPlugin:MarshalByRefObject,IHotkeysPlugIn
	{
		#region Static property

		internal class StaticManagers
		{
			/// <summary>
			/// Created the first time StaticManagers is used. The plugin and both items share it
			/// for every caption, name and description lookup.
			/// </summary>
			internal  static ResourceManager  StringManager=new ResourceManager("Matrox.PowerDesk.ScreenCapture.Strings",Assembly.GetExecutingAssembly());
		}
		#endregion Static property

		#region Variables
		IHotkeysItem[]  mHotkeysItems;
		#endregion Variables

		#region Constructor
		/// <summary>Default constructor</summary>
		public ScreenCaptureHotkeysPlugin():base()
		{
			// The array order sets the order the tool receives: the file action at index 0, then
			// the clipboard action.
			mHotkeysItems=new IHotkeysItem[2];

			mHotkeysItems[0]=new HotkeyToFile();
			mHotkeysItems[1]=new HotkeyToClip();
		}
		#endregion Constructor

		#region Public Method

		/// <summary>
		/// The manager is ignored, so starting always succeeds.
		/// </summary>
		bool  IHotkeysPlugIn.Start(IHotkeysManager manager)
		{
			return true;
		}


		bool  IHotkeysPlugIn.Stop()
		{
			return true;
		}


		IHotkeysItem[]  IHotkeysPlugIn.Items
		{
			// This is a shallow copy, so callers can't replace entries in the plugin's own array,
			// but they get the same item objects.
			get{return (IHotkeysItem[])mHotkeysItems.Clone();}
		}


		/// <summary>Gets the title of the plugin as it should appear in the hotkeys tool list of plugins</summary>
		string  IHotkeysPlugIn.Caption{get{return StaticManagers.StringManager.GetString("HotkeysPlugin.Caption");}}

		/// <summary>Gets a string describing the plugin</summary>
		string  IHotkeysPlugIn.PluginDescriptor{get{return "ScreepCapture";}}


		#endregion Public Method

		#region Nested Class HotkeyToFile

		internal class HotkeyToFile:MarshalByRefObject,IHotkeysItem
		{
			string  IHotkeysItem.Name{get{return StaticManagers.StringManager.GetString("HotkeysItem.ToFile.Name");}}

			string  IHotkeysItem.Description{get{return StaticManagers.StringManager.GetString("HotkeysItem.ToFile.Description");}}

			string  IHotkeysItem.ItemDescriptor{get{return "ToFile";}}

			IHotkeysItem[]  IHotkeysItem.SubItems{get{return new IHotkeysItem[0];}}

			void  IHotkeysItem.Activate()
			{
				// Blocks until the modal area selection dialog and then the save dialog close.
				Capture.SaveToFile();
			}
		}

		#endregion Nested Class HotkeyToFile

		#region Nested Class HotkeyToClip

		internal class HotkeyToClip:MarshalByRefObject,IHotkeysItem
		{
			string  IHotkeysItem.Name{get{return StaticManagers.StringManager.GetString("HotkeysItem.ToClip.Name");}}

			string  IHotkeysItem.Description{get{return StaticManagers.StringManager.GetString("HotkeysItem.ToClip.Description");}}

			string  IHotkeysItem.ItemDescriptor{get{return "ToClip";}}

			IHotkeysItem[]  IHotkeysItem.SubItems{get{return new IHotkeysItem[0];}}

			void  IHotkeysItem.Activate()
			{
				// Blocks until the modal area selection dialog closes; nothing is copied if no
				// area is selected.
				Capture.SaveToClipBoard();
			}
		}

		#endregion Nested Class HotkeyToClip

	}
}
