using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;
using Matrox.PowerDesk.Plugins;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Settings;

namespace Matrox.PowerDesk.QuickDesk
{
    /// <summary>
    /// The PowerDesk QuickDesk plugin.
    /// </summary>
    public class QuickDeskPlugin : System.MarshalByRefObject, IStartable, IQuickDeskIcon
    {

        #region Private Data Members

        /// <summary>
        /// The main context menu
        /// </summary>
        private ContextMenu mContextMenu = new ContextMenu();

        /// <summary>
        /// The icon in the taskbar
        /// </summary>
        private NotifyIcon mIcon = new NotifyIcon();

        private IQuickDeskItem mDefaultItem = null;

        private IQuickDeskPlugIn[] mAddedPlugins;

        #endregion //This region contains the private data members of the PowerDesk QuickDesk Plugin.

        #region IStartable Members
        /// <summary>
        /// The handler is removed again in Stop. Stop removes a new delegate, which works because
        /// delegates with the same target and method compare equal.
        /// </summary>
        bool IStartable.Initialize()
        {
            // Install callback for display mode change notification.
            CustomSystemEvents.DisplayChanged += new EventHandler(DisplayChanged);

            return true;
        }

        /// <summary>
        /// Called after all plugins have had the opportunity to initialize.
        /// </summary>
        /// <returns>True if successful.</returns>
        bool IStartable.Start()
        {
            // Set icon
            mIcon.Icon = Matrox.ResourceManagement.SolvitraResourceReader.ReadIcon(Assembly.GetExecutingAssembly(), "Matrox.ico");

            // Set text and tool tip
            mIcon.Text = StaticManagers.StringManager.GetString("QuickDesk.Icon.Caption");

            // Add the context menu
            mIcon.ContextMenu = mContextMenu;

            // Display the icon
            SettingsCollectionInfo editor = UserSettings.GetSettingsEditor();
            ((IQuickDeskIcon)this).Visible = (bool)editor.GetSetting("QuickDesk.ShowIcon", true);

            // Add mouse down callback
            mIcon.MouseDown += new MouseEventHandler(MouseDownHandler);
            // Add a double-click callback
            mIcon.DoubleClick += new EventHandler(MouseDoubleClickHandler);

            return true;
        }

        /// <summary>
        /// Called when the plugin is being stopped from the Configurator.
        /// </summary>
        void IStartable.Stop()
        {
            // Hides the icon.
            mIcon.Visible = false;
            CustomSystemEvents.DisplayChanged -= new EventHandler(DisplayChanged);
        }
        #endregion

        #region IQuickDeskIcon

        bool IQuickDeskIcon.Visible
        {
            get
            {
                return mIcon.Visible;
            }
            set
            {
                bool visible = value;

                if (visible)
                    visible = (PowerDeskCompatibleAdapter.All.Length > 0);

                SettingsCollectionInfo editor = UserSettings.GetSettingsEditor();
                // The requested value is stored, not the effective one. A later DisplayChanged can
                // then show the icon once an adapter appears.
                editor.SetSetting("QuickDesk.ShowIcon", value);

                mIcon.Visible = visible;
            }
        }
        #endregion

        #region DisplayChanged
        /// <summary>
        /// Called when the display configuration changes; refreshes the icon visibility.
        /// </summary>
        private void DisplayChanged(object sender, EventArgs args)
        {
            // Display the icon
            SettingsCollectionInfo editor = UserSettings.GetSettingsEditor();
            ((IQuickDeskIcon)this).Visible = (bool)editor.GetSetting("QuickDesk.ShowIcon", true);
        }
        #endregion

        #region MouseDownHandler
        /// <summary>
        /// Handler for Mouse Down events; this function will create the menu from which
        /// plugins can be selected.
        /// </summary>
        /// <param name="sender">The taskbar icon</param>
        /// <param name="args">Not used</param>
        private void MouseDownHandler(object sender, MouseEventArgs args)
        {
            // Delete any existing item, and the default item of the earlier build
            mContextMenu.MenuItems.Clear();
            // AddItems sets mDefaultItem only when it finds a marked item. Without this reset,
            // double-click could activate an item from an earlier menu build.
            mDefaultItem = null;

            // Build the menu from the available plugins
            mAddedPlugins = AddPluginsToQuickDeskMenu(PowerDeskPlugins.Plugins);
        }
        #endregion

        #region MouseDoubleClickHandler
        /// <summary>
        /// Handler for Mouse double click event; this function will activate the default item.
        /// </summary>
        /// <param name="args">Not used</param>
        private void MouseDoubleClickHandler(object sender, EventArgs args)
        {
            if (mDefaultItem != null)
                mDefaultItem.Activate();
        }
        #endregion

        #region AddPluginsToQuickDeskMenu
        /// <summary>
        /// Add the discovered plugins to the main QuickDesk menu.
        /// </summary>
        /// <param name="plugins">The plugin assemblies to search</param>
        /// <returns>The plugins that added items to the menu.</returns>
        private IQuickDeskPlugIn[] AddPluginsToQuickDeskMenu(Assembly[] plugins)
        {
            ArrayList addedPlugins = new ArrayList();

            // If there were some plugins found, show the menu
            if (plugins.Length > 0)
            {
                Type[] pluginTypes = PluginFinder.GetTypesByInterface(plugins, typeof(IQuickDeskPlugIn));

                object[] pluginInstances = PluginInstances.GetPlugins(pluginTypes);

                IQuickDeskPlugIn[] sortedPlugins = SortPlugins(pluginInstances);

                string family = "";
                string lastFamily = family;

                foreach (IQuickDeskPlugIn currPlugin in sortedPlugins)
                {
                    family = GetPluginFamily(currPlugin);

                    // Plugins with no items are skipped entirely. They add no separator and leave
                    // lastFamily unchanged.
                    if (currPlugin.Items.Length > 0)
                    {

                        // Never adds a leading separator. After a no-family plugin no separator
                        // follows. For example, families A, "", B give: A items, separator, ""
                        // items, B items.
                        if (lastFamily != "" && family != lastFamily)
                        {
                            mContextMenu.MenuItems.Add(new MenuItem("-"));
                        }

                        addedPlugins.Add(currPlugin);

                        MenuItem[] menuItems = this.AddItems(currPlugin.Items);

                        mContextMenu.MenuItems.AddRange(menuItems);

                        lastFamily = family;
                    }
                }
            }

            // Holds only the plugins that contributed menu items, in sorted order.
            return (IQuickDeskPlugIn[])addedPlugins.ToArray(typeof(IQuickDeskPlugIn));
        }
        #endregion

        #region AddItems
        /// <summary>
        /// Convert a QuickDeskItemArray into an array of menu items.
        /// <param name="items">An array of QuickDesk Items.</param>
        /// <returns>An array of menu items.</returns>
        /// </summary>
        public MenuItem[] AddItems(IQuickDeskItem[] items)
        {
            ArrayList menuItems = new ArrayList();

            foreach (IQuickDeskItem item in items)
            {
                // SubItems must be a non-null array, empty for leaf items, or the foreach throws.
                // Sub-items are built before their parent, so a marked parent overrides a marked
                // sub-item.
                MenuItem[] subItems = this.AddItems(item.SubItems);

                // One activation object per item, so each Click handler activates its own item.
                MenuItemActivation contextEvents = new MenuItemActivation(item);

                MenuItem newItem = new MenuItem(item.Name, subItems);

                // Look up and see if this is a default item
                Attribute[] userAttributes = Attribute.GetCustomAttributes(item.GetType());

                foreach (Attribute userAttribute in userAttributes)
                {
                    if (userAttribute is DefaultItem && ((DefaultItem)userAttribute).GetDefaultItem())
                    {
                        mDefaultItem = item;
                        break;
                    }
                }

                newItem.Click += new EventHandler(contextEvents.ActivateItem);
                // State is copied once per build. Because the menu is rebuilt on every mouse down,
                // it reflects the item at the moment the menu opens.
                newItem.Checked = item.Checked;
                newItem.Enabled = item.Enabled;

                menuItems.Add(newItem);
            }

            return (MenuItem[])menuItems.ToArray(typeof(MenuItem));
        }
        #endregion

        #region SortPlugins
        /// <summary>
        /// Stable-order insertion sort ascending by Order, with missing attributes counting as 0.
        /// Each new plugin goes before the first placed plugin whose order is greater than or equal
        /// to its own. For example, A(1), B(0), C(1) become B, C, A.
        /// </summary>
        private IQuickDeskPlugIn[] SortPlugins(object[] pluginInstances)
        {
            ArrayList sortedList = new ArrayList();

            foreach (IQuickDeskPlugIn plugin in pluginInstances)
            {
                Attribute[] atts = Attribute.GetCustomAttributes(plugin.GetType());

                float thisOrder = 0;
                float otherOrder = 0;
                int insertionPoint = 0;

                // First, on this iteration.. look for the order attribute
                foreach (Attribute a in atts)
                {
                    if (a is Order)
                        thisOrder = ((Order)a).GetOrder();
                }

                foreach (object o in sortedList)
                {
                    Attribute[] otherAtts = Attribute.GetCustomAttributes(o.GetType());
                    // A plug-in without the attribute counts as 0.
                    otherOrder = 0;

                    foreach (Attribute a in otherAtts)
                    {
                        if (a is Order)
                            otherOrder = ((Order)a).GetOrder();
                    }

                    // Using <= rather than < is what puts a newcomer ahead of earlier plugins with
                    // equal order.
                    if (thisOrder <= otherOrder)
                        break;
                    else
                        insertionPoint++;
                }

                sortedList.Insert(insertionPoint, plugin);
            }

            return (IQuickDeskPlugIn[])sortedList.ToArray(typeof(IQuickDeskPlugIn));
        }
        #endregion

        #region GetPluginFamily
        private string GetPluginFamily(IQuickDeskPlugIn plugin)
        {
            Attribute[] atts = Attribute.GetCustomAttributes(plugin.GetType());

            foreach (Attribute a in atts)
            {
                // Returns the first Family attribute found. The "" fallback is the no-family value
                // that AddPluginsToQuickDeskMenu checks for.
                if (a is Family)
                {
                    return ((Family)a).GetFamily();
                }
            }

            return "";
        }
        #endregion
    }

    #region Private Class MenuItemActivation
    /// <summary>
    /// Class which holds event handlers for pre-built menu items
    /// </summary>
    internal class MenuItemActivation
    {
        #region Local Data Members
        IQuickDeskItem mItem;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="item">Item to wire up event handler to</param>
        public MenuItemActivation(IQuickDeskItem item)
        {
            mItem = item;
        }
        #endregion

        #region Event Action Methods

        /// <summary>
        /// Activate the QuickDeskItem; used for responding to a user selection of the menu item.
        /// </summary>
        public void ActivateItem(object sender, EventArgs e)
        {
            // Called on each click of the menu item. The item's own Activate decides what happens.
            mItem.Activate();
        }
        #endregion
    }
    #endregion

    #region StaticManagers

    /// <summary>
    /// A class containing string and image references for various managers.
    /// </summary>
    internal class StaticManagers
    {
        /// <summary>
        /// A resource to localized strings.
        /// </summary>
        public static System.Resources.ResourceManager StringManager = new System.Resources.ResourceManager("Matrox.PowerDesk.QuickDesk.Strings", Assembly.GetExecutingAssembly());
    }
    #endregion

}
