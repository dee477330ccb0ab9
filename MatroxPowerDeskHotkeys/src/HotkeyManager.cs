using Matrox.PowerDesk;
using Matrox.PowerDesk.Hotkeys;
using Matrox.PowerDesk.Escapes;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Reflection;
using System.Security.Permissions;
using System.IO;

namespace Matrox.PowerDesk.Hotkeys
{
	/// <summary>
	/// Hotkey manager plug-in.
	/// </summary>
	public class HotkeyManager : System.MarshalByRefObject, IPlugin, IHotkeyManager, IItemHotkeySetter
	{
		/// <summary>
		/// Returning null gives this remoting object an infinite lease, so a proxy held by another
		/// domain is never disconnected while the service runs.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		internal static ResourceManager ResourceStrings = new ResourceManager("Matrox.PowerDesk.Hotkeys.Strings",Assembly.GetExecutingAssembly());
		
		/// <summary>
		/// Hashtable to map hotkey items with Hotkey structures.
		/// </summary>
		private Hashtable hashTableItemsToHotKeys = new Hashtable();
		
		/// <summary>
		/// Hashtable to map hotkey items with plug-ins.
		/// </summary>
		private Hashtable hashTableItemsToPlugins = new Hashtable();
		
		/// <summary>
		/// Hashtable to map a plug-in with its list of hotkey items.
		/// </summary>
		private Hashtable hashTablePluginsToItems = new Hashtable();
		
		/// <summary>
		/// Message dispatcher form.
		/// </summary>
		private HotkeyDispatchForm formDispatchHotkey = new HotkeyDispatchForm();

		/// <summary>
		/// Plug-ins list.
		/// </summary>
		private IHotkeyPlugin[] m_plugins;

		/// <summary>
		/// The hotkey manager plug-in initialization method.
		/// This method can be called as soon as the plug-in instance is created: this method 
		/// is the first method called on the plug-in. If the plug-in initialization fails,
		/// this method should return false and a Stop request will be sent to the plug-in.
		/// </summary>
		/// <returns>True if successful otherwise returns false.</returns>
		public bool Initialize()
		{
			formDispatchHotkey.SetManager(this);
			formDispatchHotkey.Show();
			return true;
		}
		
		/// <summary>
		/// The hotkey manager plug-in start method.
		/// Called after the Initialize method.
		/// </summary>
		public bool Start()
		{
			bool bOperation=true;

			//
			// Enumerate all plugins that implement IHotkeyPlugin interface in current current directory.
			//
			m_plugins=FindAndCreateHotkeyDispatchers(AssemblyCatalog.GetLocalAssemblies());

			foreach (IHotkeyPlugin plugin in m_plugins)
			{
				// Every plug-in is started; the result is false when any of them fails.
				bOperation = plugin.Start(this) && bOperation;
				hashTablePluginsToItems[plugin] = plugin.Items;

				//
				// Reload hotkey associated with each item
				//
				foreach (IHotkeyItem item in plugin.Items)
				{
					hashTableItemsToPlugins[item] = plugin;
					// The settings key must be built the same way here, in DeleteItemHotkey and in
					// SetItemHotkey, or saved shortcuts will not be found again; every key starts
					// with "HotkeyItem." so DeleteAllHotkeys can remove them by that prefix.
					string itemSettingKey = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." + plugin.PluginDescriptor + "." + item.ItemDescriptor;
					byte[] byteArrayFormatted = (byte[])((PluginSettings)SettingsManager.GetStore()).GetSetting(itemSettingKey);
					// A saved shortcut is exactly two UInt32 values (modifiers, then key code), 4
					// + 4 = 8 bytes; a missing or differently sized value is skipped and the item
					// starts with no hotkey.
					if (null!=byteArrayFormatted && byteArrayFormatted.Length==8)
					{
						MemoryStream ms = new MemoryStream(byteArrayFormatted);
						try
						{
							BinaryReader reader = new BinaryReader(ms);
							Hotkey hotkey = new Hotkey();
							hotkey.Modifiers = reader.ReadUInt32();
							hotkey.KeyCode = reader.ReadUInt32();
							// The item's hash code is the Windows hotkey id, and ProcessHotkey
							// matches the id that comes back in WM_HOTKEY against the same hash
							// code, so two items with equal hash codes would share one id.
							if (formDispatchHotkey.RegisterHotkey(item.GetHashCode(),hotkey.Modifiers,hotkey.KeyCode))
							{
								// Only hotkeys that Windows accepted go into the table; a saved
								// shortcut that another program already holds stays in the store
								// but is not active.
								hashTableItemsToHotKeys[item]=hotkey;
							}
						}
						catch(Exception e)
						{
							ErrorLogger.LogException(e);
							// Ignore any exception and continue restoring hotkey shortcuts  
						}
					}
				}
			}

			return bOperation;
		}

		/// <summary>
		/// The hotkey manager plug-in stop method.
		/// Called when the Stop plug-in method is called
		/// The plug-in can use this method for cleanup.
		/// </summary>
		public void Stop()
		{
			//
			// Call Stop to all loaded plugins.
			//
			foreach (IHotkeyPlugin plugin in m_plugins)
			{
				plugin.Stop();
			}

			//
			// Unregister Hotkeys
			//
			RemoveAllHotKeys();
			// The table is cleared after unregistering, because RemoveAllHotKeys walks this table
			// to find the ids to release.
			hashTableItemsToHotKeys.Clear();

			//
			// Dispose of the dispatch main window whether it uses an invisible form
			//
			formDispatchHotkey.Close();
		}

		/// <summary>
		/// Gets the hotkey associated with a hotkey item.
		/// </summary>
		/// <param name="item">The hotkey item for which the hotkey is to be obtained.</param>
		/// <param name="hotkey">The returned hotkey if current item already had one defined.</param>
		/// <returns>
		/// True if a hotkey is associated with the specified hotkey item; otherwise, false
		/// </returns>
		public bool GetItemHotkey(IHotkeyItem item,out Hotkey hotkey) 
		{
			if (null==item)
			{
				throw new ArgumentNullException("item");
			}

			if(hashTableItemsToHotKeys.ContainsKey(item))
			{
				hotkey=(Hotkey)hashTableItemsToHotKeys[item];
				return true;
			}
			else
			{
				hotkey=new Hotkey();
				return false;
			}
		}

		/// <summary>
		/// Delete the hotkey associated with the specified item.
		/// </summary>
		/// <param name="item">The hotkey item for which to remove the hotkey.</param>
		public void DeleteItemHotkey(IHotkeyItem item)
		{
			if (null==item)
			{
				throw new ArgumentNullException("item");
			}
			if (!hashTableItemsToHotKeys.ContainsKey(item))
			{
				throw new ArgumentException("specified item has not been previously registered.","item");
			}
			//
			// Ignore any Windows failures
			//
			if (formDispatchHotkey.UnregisterHotkey(item.GetHashCode()))
			{
				// Invoke the right plugin to store item shortcut
				IHotkeyPlugin plugin=FindItemPlugin(item);
				if (null==plugin)
				{
					throw new ArgumentException("Specified item plug-in is not registered: "+item.ItemDescriptor);
				}
				string itemSettingKey = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." + plugin.PluginDescriptor + "." + item.ItemDescriptor;
				SettingsManager.GetStore().DeleteSetting(itemSettingKey);

				hashTableItemsToHotKeys.Remove(item);
			}
		}

		/// <summary>
		/// Delete all hotkeys.
		/// </summary>
		public void DeleteAllHotkeys()
		{
			// The stored keys and the table are cleared only when every unregister succeeded;
			// otherwise all state is kept so the table still lists what may be registered.
			if (this.RemoveAllHotKeys())
			{
				// Cleanup the settings keys because many items are alive at this point
				ISettingsStore sc = SettingsManager.GetStore();
				sc.DeleteSettings("HotkeyItem.");

				//
				// Clear internal hash table referenced by item with form Hotkey structure
				//
				hashTableItemsToHotKeys.Clear();
			}
		}

		/// <summary>
		/// Process the hotkeys.
		/// </summary>
		/// <param name="id">Hotkey ID</param>
		public void ProcessHotkey(int id)
		{
			bool processed=false;

			// Find IHotkeyItem implementor that has a matching Hotkey and activate it.

			IDictionaryEnumerator enumerator=hashTableItemsToHotKeys.GetEnumerator(); 
			
			// Stops at the first item whose hash code equals the id, so at most one action runs
			// per key press.
			while(enumerator.MoveNext() && !processed)
			{
				IHotkeyItem item=(IHotkeyItem)enumerator.Key;
				if (item.GetHashCode()==id)
				{
					//
					// Found the item that went for this hotkey. Activate it.
					//
					try
					{
						item.Activate();
					}
					catch (HotkeyActivationException ae)
					{
						ErrorLogger.LogException(ae);
						// There is no need to do anything further.  
					}
					catch (Exception e)
					{
						ErrorLogger.LogException(e);
						MessageBox.Show(ResourceStrings.GetString("HotkeysPlugin.FailedToActivate"));
					}
					processed=true;
				}
			}
		}

		/// <summary>
		/// Suspend/unregister the hotkeys from windows.
		/// </summary>
		/// <returns>True if suspend worked otherwise returns false. Note that failed to register Hotkey
		/// will not make this method return false.</returns>
		public bool Suspend()
		{
			// Suspend unregisters from Windows but keeps the table, so Resume can register the
			// same hotkeys again.
			return RemoveAllHotKeys();
		}

		/// <summary>
		/// Resume/register all hotkeys from windows.
		/// </summary>
		/// <returns>True if the resume works otherwise returns false. Note that failed to register Hotkey
		/// will not make this method return false.</returns>
		public bool Resume()
		{
			return AddAllHotKeys();
		}

		/// <summary>
		/// Assign a hotkey to a hotkey item.
		/// </summary>
		/// <param name="hotkey">The hotkey to assign.</param>
		/// <param name="item">The hotkey item on which to assign the hotkey.</param>
		public void SetItemHotkey(Hotkey hotkey,IHotkeyItem item)
		{
			if (null==item)
			{
				throw new ArgumentNullException("item");
			}

			// Invoked the right plugin to store item shortcut
			
			IHotkeyPlugin plugin=FindItemPlugin(item);
			if (null==plugin)
			{
				throw new ArgumentException("Specified item plug-in is not registered: "+item.ItemDescriptor);
			}

			// Unregister item hotkey

			formDispatchHotkey.UnregisterHotkey(item.GetHashCode());
			string itemSettingKey = "HotkeyItem." + plugin.GetType().Assembly.GetName().Name + "." + plugin.PluginDescriptor + "." + item.ItemDescriptor;

			//
			// Ignore any Windows failures while register hotkey
			//
			//
			// Empty hotkey or hotkey that misses modifiers => don't register hotkey to windows
			//
			if (hotkey.Modifiers != 0 || hotkey.KeyCode != 0)
			{
				if (formDispatchHotkey.RegisterHotkey(item.GetHashCode(),hotkey.Modifiers,hotkey.KeyCode))
				{
					MemoryStream ms = new MemoryStream();
					BinaryWriter writer = new BinaryWriter(ms);
					// Written as modifiers then key code, two UInt32 values (8 bytes), the layout
					// Start reads back.
					writer.Write(hotkey.Modifiers);
					writer.Write(hotkey.KeyCode);
					writer.Flush();
					SettingsManager.GetStore().SetSetting(itemSettingKey,ms.ToArray());
					hashTableItemsToHotKeys[item]=hotkey;
				}
			}
			else
			{
				// An empty hotkey clears the item's saved hotkey.
				SettingsManager.GetStore().DeleteSetting(itemSettingKey);
				hashTableItemsToHotKeys.Remove(item);
			}

			NativeHotkeyApi.ResetPowerDeskEscapeCache();
		}

		/// <summary>
		/// Find hotkey dispatchers.
		/// </summary>
		/// <param name="localAssemblies">An array of assemblies to be searched.</param>
		/// <returns>An array of IHotkeyPlugin.</returns>
		private	IHotkeyPlugin[] FindAndCreateHotkeyDispatchers(Assembly[] localAssemblies)
		{
			ArrayList dispatchers = new ArrayList();
			if (localAssemblies.Length != 0)
			{
				Type[] dispatcherTypes = TypeFinder.ListTypes(localAssemblies, typeof(IHotkeyPlugin));
				if (dispatcherTypes.Length > 0)
				{
					object[] createdDispatchers = ObjectFactory.CreateInstances(dispatcherTypes);
					foreach (IHotkeyPlugin dispatcher in createdDispatchers)
					{
						dispatchers.Add(dispatcher);
					}
				}
			}
			// Returns an empty array rather than null when nothing is found, so Start and Stop can
			// loop over it.
			return (IHotkeyPlugin[])dispatchers.ToArray(typeof(IHotkeyPlugin));
		}
		
		/// <summary>
		/// Removes all hotkeys.
		/// </summary>
		/// <returns>True if all hotkey removal succeed, otherwise false.</returns>
		private bool RemoveAllHotKeys()
		{
			bool returnValue = true;

			IDictionaryEnumerator enumerator=hashTableItemsToHotKeys.GetEnumerator(); 
			while (enumerator.MoveNext())
			{
				IHotkeyItem item=(IHotkeyItem)enumerator.Key;

				// Every hotkey is unregistered even after one fails; the result is then false.
				returnValue = formDispatchHotkey.UnregisterHotkey(item.GetHashCode()) && returnValue;
			}

			return returnValue;
		}

		/// <summary>
		/// Register all hotkeys.
		/// </summary>
		/// <returns>True if all hotkey addition succeed, otherwise false.</returns>
		private bool AddAllHotKeys()
		{
			bool returnValue = true;

			IDictionaryEnumerator enumerator=hashTableItemsToHotKeys.GetEnumerator(); 
			while (enumerator.MoveNext())
			{
				IHotkeyItem item=(IHotkeyItem)enumerator.Key;
				Hotkey hotkey=(Hotkey)enumerator.Value;

				// A failed register does not skip the remaining hotkeys.
				returnValue = formDispatchHotkey.RegisterHotkey(item.GetHashCode(),hotkey.Modifiers,hotkey.KeyCode) && returnValue;
			}

			return returnValue;
		}

		/// <summary>
		/// Used to find the plugin responsible for a particular item.
		/// It will use the internal map hashTableItemsToPlugins.
		/// </summary>
		/// <param name="item">item to find the hotkey dispatcher for.</param>
		/// <returns>The hotkey dispatcher.</returns>
		private IHotkeyPlugin FindItemPlugin(IHotkeyItem item) 
		{ 
			return (IHotkeyPlugin)hashTableItemsToPlugins[item]; 
		} 

		private IHotkeyItem[] FindPluginItems(IHotkeyPlugin plugin) 
		{ 
			return (IHotkeyItem[])hashTablePluginsToItems[plugin]; 
		} 
	}

	/// <summary>
	/// An invisible form that is used to dispatch the windows message
	/// to the hotkey manager.
	/// </summary>
	internal class HotkeyDispatchForm : System.Windows.Forms.Form
	{
		private const int GWL_EXSTYLE = -20;
		private const int WS_EX_TOOLWINDOW = 0x80;
		private const int WM_HOTKEY = 0x0312;

		/// <summary>
		/// Manager object to dispatch command too.
		/// </summary>
		private IHotkeyManager hotkeyManager = null;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public HotkeyDispatchForm()
		{
			//
			// Windows Form Designer support
			//
			InitializeComponent();

			// This is needed because this form is actually
			// managing all the plugin that uses hotkeys.
			// It not really doing any displaying.
			SetStyle(System.Windows.Forms.ControlStyles.EnableNotifyMessage, true);
		}

		private System.ComponentModel.Container components = null;

		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// HotkeysDispatchForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(0, 0);
			this.Location = new System.Drawing.Point(30000, 30000);
			this.Name = "HotkeysDispatchForm";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.HotkeysDispatchForm_Load);

		}
		#endregion


		/// <summary>
		/// Gets the hotkey manager that is using the hotkeys dispatch form.
		/// </summary>
		public IHotkeyManager GetManager()
		{
			return hotkeyManager;
		}

		/// <summary>
		/// Sets the hotkey manager that is using the hotkeys dispatch form.
		/// </summary>
		public void SetManager(IHotkeyManager value)
		{
			hotkeyManager = value;
		}

		/// <summary>
		/// Register the specified hotkey id.
		/// </summary>
		private delegate bool RegisterHotkeyDelegate(int hotkeyID, uint modifiers, uint virtualKeyCode);

		/// <summary>
		/// Register the specified hotkey id.
		/// </summary>
		public bool RegisterHotkey(int hotkeyID, uint modifiers, uint virtualKeyCode)
		{

			RegisterHotkeyDelegate registerHotkeyDelegate = new RegisterHotkeyDelegate(this.RegisterHotKeyInner);
			// A custom delegate or an existing delegate of the following type can be passed
			// in the second parameter: 
			//     void MethodInvoker().
			// For more information, see the following article in the Microsoft 
			// Knowledge Base:
			// 318677 PRB: Handle(s) and Invoke() Do Not Work When Desktop Heap Is Exhausted
			object[] args=new object[]{hotkeyID,modifiers,virtualKeyCode};
			// RegisterHotKey ties the hotkey to the window handle and to the thread that owns it,
			// so the call is marshalled onto the form's thread with Invoke; without a handle it
			// reports failure.
			return IsHandleCreated && (bool) this.Invoke(registerHotkeyDelegate,args);
		}

		/// <summary>
		/// Delegate to register the specified hotkey id.
		/// </summary>
		/// <param name="hotkeyID">Hotkey id to register.</param>
		/// <param name="modifiers">Modifiers.</param>
		/// <param name="virtualKeyCode">Virtual key code.</param>
		/// <returns>Boolean value returned by RegisterHotKey windows API</returns>
		private bool RegisterHotKeyInner(int hotkeyID, uint modifiers, uint virtualKeyCode)
		{
			return NativeHotkeyApi.RegisterHotKey(Handle,hotkeyID,modifiers,virtualKeyCode);
		}

		/// <summary>
		/// Delegate to remove the specified hotkey id.
		/// </summary>
		private delegate bool UnregisterHotkeyDelegate(int hotkeyID);

		/// <summary>
		/// Remove the specified hotkey id.
		/// </summary>
		public bool UnregisterHotkey(int hotkeyID)
		{
			UnregisterHotkeyDelegate removeHotkeyDelegate = new UnregisterHotkeyDelegate(this.RemoveHotKeyInner);
			object[] args=new object[]{hotkeyID};
			// Without a handle there is nothing registered on that window, so this is treated as
			// success.
			return (!IsHandleCreated || ((bool) this.Invoke(removeHotkeyDelegate,args)));
		}

		/// <summary>
		/// The inner implementation to remove the specified hotkey id.
		/// </summary>
		private bool RemoveHotKeyInner(int hotkeyID)
		{
			return NativeHotkeyApi.UnregisterHotKey(Handle, hotkeyID); 
		}

		/// <summary>
		/// Event handler when the form is loaded.
		/// Used to hide away its user interface :) .
		/// </summary>
		private void HotkeysDispatchForm_Load(object sender, System.EventArgs e)
		{
			// Remove the Window from the taskbar
			int oldStyle=NativeWindowApi.GetWindowLong(this.Handle,GWL_EXSTYLE);
			// WS_EX_TOOLWINDOW keeps the hidden window out of the taskbar and the Alt+Tab list.
			NativeWindowApi.SetWindowLong(this.Handle,GWL_EXSTYLE,oldStyle|WS_EX_TOOLWINDOW);
			this.Visible=false;
		}

		/// <summary>
		/// Called to manage window messages.
		/// </summary>
		protected override void OnNotifyMessage(Message msg)
		{
			switch (msg.Msg) 
			{
				case WM_HOTKEY:
					// Hotkey fired
					// Forward hotkey processing to main form
					hotkeyManager.ProcessHotkey(msg.WParam.ToInt32());
					break;

				default:			
					break;
			} 
		}

	}

	/// <summary>
	/// Define an assigned hotkey to an item.
	/// </summary>
	[Serializable]
	public struct Hotkey
	{
		public uint Modifiers;
		public uint KeyCode;
	}

	/// <summary>
	/// Hotkey configuration interface.
	/// </summary>
	public interface IItemHotkeySetter
	{
		/// <summary>
		/// Defines the hotkey for a hotkey object.
		/// </summary>
		/// <param name="hotkey">Hotkey</param>
		/// <param name="item">Item on which the hotkey is defined.</param>
		void SetItemHotkey(Hotkey hotkey,IHotkeyItem item);
	}

	/// <summary>
	/// Hotkey plug-in manager interface.
	/// </summary>
	public interface IHotkeyManager
	{
		/// <summary>
		/// Gets the hotkey associated with a hotkey item.
		/// </summary>
		/// <param name="item">The item for which we want to know the hotkey.</param>
		/// <param name="returnedHotkey">The hotkey associated to the specified hotkey item.</param>
		bool GetItemHotkey(IHotkeyItem item, out Hotkey returnedHotkey);

		/// <summary>
		/// Delete an existing hotkey.
		/// </summary>
		/// <param name="item">Item for which hotkey must be deleted.</param>
		void DeleteItemHotkey(IHotkeyItem item);

		/// <summary>
		/// Delete all existing hotkeys.
		/// </summary>
		void DeleteAllHotkeys();

		/// <summary>
		/// Process hotkey pressed by the user.
		/// </summary>
		/// <param name="id">Hotkey identification number.</param>
		void ProcessHotkey(int id);

		/// <summary>
		/// Suspend any hotkey.
		/// </summary>
		/// <returns>True if suspend has been processed successfully.</returns>
		bool Suspend();

		/// <summary>
		/// Resume any hotkey.
		/// </summary>
		/// <returns>True if resume has been processed successfully.</returns>
		bool Resume();
	}

	/// <summary>
	/// Basic interface to inherit from when creating hotkey dispatcher plug-ins.
	/// </summary>
	public interface IHotkeyPlugin
	{
		/// <summary>
		/// Hotkey dispatcher initialization method.
		/// </summary>
		bool Start(IHotkeyManager manager);

		/// <summary>
		/// Hotkey dispatcher stop method.
		/// </summary>
		bool Stop();

		/// <summary>
		/// List of items managed by the hotkey dispatcher.
		/// </summary>
		IHotkeyItem[] Items
		{
			get;
		}

		/// <summary>
		/// Hotkey dispatcher caption.
		/// </summary>
		string Caption
		{
			get;
		}

		/// <summary>
		/// The unique descriptor of a hotkey dispatcher.
		/// Used to store the item name into the registry.
		/// </summary>
		string PluginDescriptor
		{
			get;
		}
	}

	/// <summary>
	/// Hotkey item.
	/// </summary>
	public interface IHotkeyItem
	{
		/// <summary>
		/// Hotkey item name.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// Hotkey item description.
		/// </summary>
		string Description
		{
			get;
		}

		/// <summary>
		/// The unique descriptor of a hotkey item.
		/// Used to store the item name into the registry.
		/// </summary>
		string ItemDescriptor
		{
			get;
		}

		/// <summary>
		/// Subitems that the hotkey item may contain.
		/// </summary>
		IHotkeyItem[] SubItems
		{
			get;
		}

		/// <summary>
		/// Activate the command trigged by the item.
		/// </summary>
		void Activate();
	}
}
