/*
 * Pushes each enabled application's hints to the display driver once at start and again on every
 * display change, stopping on Stop.
 */
using System;

using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk.Escapes;
using Matrox.PowerDesk.Settings;

namespace Matrox.PowerDesk.AppHints
{
	internal class AppHintsStarter : MarshalByRefObject, IStartable
	{
		bool IStartable.Initialize()
		{
			return true;
		}
    
		bool IStartable.Start()
		{    							
			CustomSystemEvents.DisplayChanged += new EventHandler(DisplayChanged);
    
    		NotifyDriver();
                    						
			return true;
		}
	    
		void IStartable.Stop()
		{        		        		  		
			// Removing a new delegate for the same method and target detaches the one added in
			// Start.
			CustomSystemEvents.DisplayChanged -= new EventHandler(DisplayChanged);
		}    

		private void DisplayChanged(object sender, EventArgs args)
		{
			NotifyDriver();
		}

		private void NotifyDriver()
		{
			AppHintsDB db = AppHintsDB.FromReader(UserSettings.GetSettingsEditor());
			if (db != null)
			{
    			// One SetAppHints escape per display is reused for all applications, and each
    			// enabled record overwrites the same six fields before Apply. Records with no
    			// ENABLED entry count as enabled.
    			foreach(IPowerDeskCompatibleDisplay display in PowerDeskCompatibleDisplay.All)
    			{    				
    				SetAppHints escape = new SetAppHints(display.Name);
					
					foreach(ApplicationSettings appHints in db.GetApplications())
					{
						if (appHints.Enabled)
						{
							escape.AppName = appHints.PathName;   
							escape.GigacolorMode = (int)appHints.GigacolorMode;
							escape.AntialiasingMode = (int)appHints.AntialiasingMode;
							escape.TextureFilteringMode = (int)appHints.TextureFilteringMode;
							escape.FlipMode = (int)appHints.FlipMode;
							escape.HUDMode = (int)appHints.HUDMode;
							escape.Apply();
						}
					}
    			}
			}
		}
	}
}
