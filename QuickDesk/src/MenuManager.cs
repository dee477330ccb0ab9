/*
 * Runs the tray icon. Initialize subscribes to display changes; Start sets the icon, caption and
 * menu and hooks the mouse events; Stop hides the icon and unsubscribes. Each mouse down on the
 * icon throws away the context menu and rebuilds it from the IMenuGroup types found in the
 * catalogued assemblies, sorted by Order attribute and split into Family sections by separators.
 * The build also records the entry whose type carries DefaultItem(true), and a double-click
 * activates it. Visibility is kept in the QuickDesk.ShowIcon setting and only shows the icon when
 * at least one device is registered.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Reflection;
using System.Resources;

public class TrayIconHost: MarshalByRefObject, IAppLifecycle, ITrayIcon
{
	ContextMenu	mMenu = new ContextMenu();
	NotifyIcon	mNotifyIcon	 = new NotifyIcon();
	/// <summary>
	/// Set during the latest menu build; when several entries are flagged, the last one visited
	/// wins, and a flagged parent overrides its flagged sub-items because they are built first.
	/// </summary>
	IMenuItem	mDefaultItem = null;
	IMenuGroup[] mMenuDescriptions;
	
	bool IAppLifecycle.Initialize()
	{
		EventHub.DisplayChanged += new EventHandler(OnDisplayChanged);
		return true;
	}
	
	bool IAppLifecycle.Start()
	{
		mNotifyIcon.Icon = ResourceLoader.GetEmbeddedIcon(Assembly.GetExecutingAssembly(), "Matrox.ico");
		mNotifyIcon.Text = StringResources.Strings.GetString("QuickDesk.Icon.Caption");
		mNotifyIcon.ContextMenu = mMenu;
		ITrayIcon me = this;
		// Going through the setter also writes the value back to settings, so on first run the
		// default true is stored.
		me.Visible = (bool)SettingsLocator.GetSettings().GetSetting("QuickDesk.ShowIcon", true);
		mNotifyIcon.MouseDown += new MouseEventHandler(OnClickNotifyIcon);
		mNotifyIcon.DoubleClick += new EventHandler(OnDoubleClickIcon);

		return true;
	}

	void IAppLifecycle.Stop()
	{
		mNotifyIcon.Visible = false;
		EventHub.DisplayChanged -= new EventHandler(OnDisplayChanged);
	}

	bool ITrayIcon.Visible 
	{
		get
		{
			return mNotifyIcon.Visible;
		}

		set
		{
			SettingsLocator.GetSettings().SetSetting("QuickDesk.ShowIcon", value);
			// The request is saved even when no device exists, so the icon can appear later once
			// OnDisplayChanged reapplies it.
			mNotifyIcon.Visible = value == true ? DeviceRegistry.GetDevices().Length > 0 : false;
		}
	}

	private void OnDisplayChanged(object src, EventArgs args)
	{
		// Re-establish visibility
		ITrayIcon me = this;
		me.Visible = (bool)SettingsLocator.GetSettings().GetSetting("QuickDesk.ShowIcon", true);
	}

	private void OnClickNotifyIcon(object src, MouseEventArgs args)
	{
		// Recreate the popup menu
		mMenu.Dispose();
		// The new menu goes into both the field and the NotifyIcon because CreatePopupMenu adds
		// items to mMenu, and they must land in the menu that is shown.
		mNotifyIcon.ContextMenu = mMenu = new ContextMenu();

		// This build also sets the double-click target, since BuildMenuItems assigns mDefaultItem
		// as it goes; one from an earlier build is dropped first.
		mDefaultItem = null;
		mMenuDescriptions = this.CreatePopupMenu(AssemblyCatalog.FindAllInstances());
	}

	private void OnDoubleClickIcon(object src, EventArgs args)
	{
		if (mDefaultItem != null)
		{
			mDefaultItem.Activate();
		}
	}

	// Create a popup menu from the set of available instances
	private IMenuGroup[] CreatePopupMenu(Assembly[] assemblies) {
		ArrayList	descriptions = new ArrayList();

		// With no assemblies the menu stays empty and an empty array is returned.
		if (assemblies.Length != 0) 
		{
			Type[] types = TypeFinder.GetAllTypesOf(assemblies, typeof(IMenuGroup));
			object[] objects = InstanceFactory.CreateAllInstancesOf(types);
			IMenuGroup[] ordered = this.OrderFromClassAttributes(objects);
			// Separators only go between groups that contribute items. For example, families A, A,
			// B give one separator before B. A group with family "" after an A group also gets
			// one, but an A group after a "" group does not, since "" means no previous family.
			string previousFamily = "";
			string currentFamily = previousFamily;

			foreach (IMenuGroup o in ordered) 
			{
				currentFamily = GetFamily(o);

				if (o.Items.Length != 0)
				{
					if (previousFamily != "" && currentFamily != previousFamily)
					{
						mMenu.MenuItems.Add(new MenuItem("-"));
					}
					descriptions.Add(o);
					
					mMenu.MenuItems.AddRange(BuildMenuItems(o.Items));
					previousFamily = currentFamily;
				}
			}
		}
		return (IMenuGroup[])descriptions.ToArray(typeof(IMenuGroup));
	}

	public MenuItem [] BuildMenuItems(IMenuItem [] definition)
	{
		ArrayList	menuItems	= new ArrayList();
		
		foreach(IMenuItem entry in definition)
		{
			MenuItem [] subItems = BuildMenuItems(entry.SubItems);
			// Each entry gets its own handler so a click activates that entry and not a shared
			// one.
			MenuItemClickHandler listener = new MenuItemClickHandler(entry);
			MenuItem item = new MenuItem(entry.Name, subItems);

			Attribute[] attributes = Attribute.GetCustomAttributes(entry.GetType());

			// lookup Default attribute
			foreach (Attribute attribute in attributes)
			{
				DefaultItemAttribute defaultItem = attribute as DefaultItemAttribute;

				if (defaultItem != null)
				{
					if	(defaultItem.IsDefault())
					{
						mDefaultItem = entry;
						break;
					}
				}
			}
			
			item.Click += new EventHandler(listener.OnClick);
			// Checked and Enabled are copied at build time, so they show the state as of the last
			// mouse down.
			item.Checked = entry.Checked;
			item.Enabled = entry.Enabled;
			menuItems.Add(item);
		}

		return (MenuItem []) menuItems.ToArray(typeof(MenuItem));
	}
	
	/// <summary>
	/// Insertion sort on the Order attribute, with missing values taken as 0. Orders 2, 0.5, 1 come
	/// out as 0.5, 1, 2. Because an item goes before the first one with an order greater than or
	/// equal to its own, ties come out in reverse input order: X(1) then Y(1) gives Y, X.
	/// </summary>
	private IMenuGroup[] OrderFromClassAttributes(object [] items)
	{
		ArrayList	ordered	= new ArrayList();

		foreach (IMenuGroup item in items)
		{
			Attribute[] attributes = Attribute.GetCustomAttributes(item.GetType());
			float itemOrder = 0.0f;
			float existingOrder = 0.0f;
			int	insertAt = 0;

			foreach (Attribute attribute in attributes)
			{
				if (attribute is OrderAttribute)
				{
					itemOrder = (attribute as OrderAttribute).Order();
				}
			}

			// find where to insert based on order attribute
			foreach (object	sortedItem in ordered)
			{
				Attribute[] subAttributes = Attribute.GetCustomAttributes(sortedItem.GetType());
				existingOrder = 0.0f;

				foreach (Attribute subAttribute in subAttributes)
				{
					if (subAttribute is OrderAttribute)
					{
						existingOrder = (subAttribute as OrderAttribute).Order();
					}
				}

				if (itemOrder <= existingOrder)
				{
					break;
				}

				insertAt++;
			}

			ordered.Insert(insertAt, item);
		}

		return (IMenuGroup [])ordered.ToArray(typeof(IMenuGroup));
	}

	/// <summary>
	/// Returns the first Family attribute's value, or "" when the type has none.
	/// </summary>
	private string GetFamily(IMenuGroup item)
	{
		Attribute[] attributes = Attribute.GetCustomAttributes(item.GetType());
			
		foreach (Attribute attribute in attributes)
		{
			if (attribute is FamilyAttribute)
			{
				return (attribute as FamilyAttribute).Family();
			}
		}

		return "";
	}
}

/// <summary>
/// Binds a WinForms Click event to IMenuItem.Activate for one entry.
/// </summary>
internal class MenuItemClickHandler
{
	IMenuItem mItem;

	public MenuItemClickHandler(IMenuItem item)
	{
		mItem = item;
	}

	public void OnClick(Object target, EventArgs args)
	{
		mItem.Activate();
	}
}

internal class StringResources
{
	/// <summary>
	/// Supplies localized strings such as the tray caption from this assembly's embedded resources.
	/// </summary>
	public static ResourceManager Strings =
		new ResourceManager("Matrox.PowerDesk.QuickDesk.Strings", Assembly.GetExecutingAssembly());
}

// Quick Desk Menu contributor
public interface IMenuGroup
{
	// Presentation
	IMenuItem	[] Items	{ get; }		// Contributed menu items
	string			Caption	{ get; }		// Name for this contribution (shown in settings)
}

// Interface of entries to the quick desk menus
public interface IMenuItem
{
	// Presentation
	string	Name			{ get; } // Name of this item
	string	Description		{ get; } // Description of this item
	bool	Enabled			{ get; } // Is item enabled ?
	bool	Checked			{ get; set; } // Is item checked ?
	Icon	Icon			{ get; } // Icon of the item
	IMenuItem []	SubItems		{ get; } // submenu of the item
	
	void Activate();		// Someone hit the button
}

// Quick Desk
public interface ITrayIcon
{
	bool Visible 
	{
		get;
		set;
	}
}
