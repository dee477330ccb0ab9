/*
 * Gives the tray menu a plug-in whose Items getter builds a fresh single item on each call;
 * activating that item opens a modal control panel on the application hints panel.
 */
namespace Matrox.PowerDesk.UI
{
	using System;
	using System.Drawing;
	using Matrox.PowerDesk.QuickDesk;
	using AppHints = Matrox.PowerDesk.AppHints;

	/// <summary>
	/// The tray menu's entry to the application hints: one item, which opens the control panel on
	/// the hints panel.
	/// </summary>
	[Family("Settings"), Order(2)]
	public class AppHintsQuickDeskPlugin : MarshalByRefObject, IQuickDeskPlugIn
	{
		public IQuickDeskItem[] Items
		{
			// A new array and item are built each time, so a Checked value set on one item is not
			// seen through a later call.
			get { return new IQuickDeskItem[] { new AppHintsQuickDeskItem() }; }
		}

		public string Caption
		{
			get { return AppHints.StaticManagers.StringManager.GetString("QuickDesk.Caption"); }
		}
	}

	[DefaultItem(true)]
	internal class AppHintsQuickDeskItem : IQuickDeskItem
	{
		private bool mChecked = false;

		public string Name { get { return AppHints.StaticManagers.StringManager.GetString("QuickDesk.Item.Name"); } }
		public string Description { get { return AppHints.StaticManagers.StringManager.GetString("QuickDesk.Item.Description"); } }
		public bool Enabled { get { return true; } }
		public bool Checked { get { return mChecked; } set { mChecked = value; } }
		public Icon Icon { get { return null; } }
		public IQuickDeskItem[] SubItems { get { return new IQuickDeskItem[0]; } }

		public void Activate()
		{
			// ShowDialog blocks until the form closes; the using block then disposes the form
			// along with the panels it holds.
			using (FormControlPanel form = new FormControlPanel(typeof(PanelAppHints)))
			{
				form.ShowDialog();
			}
		}
	}
}
