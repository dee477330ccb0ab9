using System;

using Matrox;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Features;
using Matrox.PowerDesk.Hotkeys;

using System.Windows.Forms;
using System.Drawing;
using System.Text;


namespace Matrox.PowerDesk.PixelTouch
{
	/// <summary>
	/// Hotkeys feature for switching between three panning style
	/// </summary>
	internal class PixelTouchPanStyle : MarshalByRefObject, IHotkeysItem
	{
		#region IHotkeysItem Members
		// name of the command
		string IHotkeysItem.Name
		{
			get
			{
				return StaticManagers.StringManager.GetString("HotkeysItem.PixelTouch.PanningStyle.Name");
			}
		}

		// command description
		string IHotkeysItem.Description
		{
			get
			{
				return StaticManagers.StringManager.GetString("HotkeysItem.PixelTouch.PanningStyle.Description");
			}
		}

		// item descriptor
		string IHotkeysItem.ItemDescriptor
		{
			get
			{
				return @"PanningStyle";
			}
		}

		// no sub-item
		IHotkeysItem [] IHotkeysItem.SubItems
		{
			get
			{
				return new IHotkeysItem [] {};
			}
		}

		// Activate the command
		void IHotkeysItem.Activate()
		{
			// Serializes presses on this item; the guard below stops further boxes while one is
			// open.
			lock (this)
			{
				//to avoid multiple error boxes
				if (mUserPrompted)
					return;

				if (! Features.PixelTouch.IsSupported())
				{
					// Prompt feature unavailable error box
					mUserPrompted = true;
					String error = StaticManagers.StringManager.GetString("Message.Text.FeatureSupport");
					String caption = StaticManagers.StringManager.GetString("HotkeysPlugin.Caption");
					MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mUserPrompted = false;

					return;
				}

				Point p = Cursor.Position;
				IPixelTouch pixelTouch = PixelTouchFinder.Find(p);
				if (pixelTouch == null)
				{
					// Prompt feature unavailable error box
					mUserPrompted = true;
					String error = StaticManagers.StringManager.GetString("Message.Text.PixelTouchSourceInvalid");
					String caption = StaticManagers.StringManager.GetString("Message.Caption.Error");
					MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mUserPrompted = false;

					return;
				}
                
				// Checked per output, after Find, because support in general does not mean this
				// output allows panning changes.
				if (! pixelTouch.IsAdjustable(PixelTouchAttribute.PanningStyle))
				{
					// Prompt feature unavailable error box
					mUserPrompted = true;
					String error = StaticManagers.StringManager.GetString("Message.Text.FeatureSupport");
					String caption = StaticManagers.StringManager.GetString("HotkeysPlugin.Caption");
					MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mUserPrompted = false;

					return;
				}

				// Move the cursor in the middle of the output if we have to...
				Rectangle area = pixelTouch.Output.Area;
				if (! area.Contains(p))
				{
					// Midpoint of the output, e.g. area (0,0,1920,1080) gives (960,540).
					Cursor.Position = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
				}
			    
				// Set pixel touch settings
				try
				{
					// Panning only changes while the magnifier is active; when inactive the press
					// does nothing and no confirmation is shown.
					if ((pixelTouch != null) && (pixelTouch.Active))
					{
						// Cycle is Absolute -> Normal -> Smooth -> Absolute; any other value is
						// left unchanged but is still passed to the confirmation.
						switch (pixelTouch.PanningStyle)
						{
							case PixelTouchPanningStyle.Absolute:
								pixelTouch.PanningStyle = PixelTouchPanningStyle.Normal;
								break;
							case PixelTouchPanningStyle.Normal:
								pixelTouch.PanningStyle = PixelTouchPanningStyle.Smooth;
								break;
							case PixelTouchPanningStyle.Smooth:
								pixelTouch.PanningStyle = PixelTouchPanningStyle.Absolute;
								break;
						}

						// Prompt apply confirmation
						Applier.PromptAndApply(pixelTouch);
					}
				}
				catch(Exception ex)
				{	
					// Logged first so the failure is recorded even if the box below is dismissed
					// unread.
					Log.WriteException(ex);
					// Prompt apply error box
					mUserPrompted = true;
					String error = StaticManagers.StringManager.GetString("Message.Text.FeatureApply");
					String caption = StaticManagers.StringManager.GetString("Message.Caption.Error");
					MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
					mUserPrompted = false;
				}
			}
		}
		//IHotkeysItem.Activate()

		#endregion
		//IHotkeysItem Members

		#region Private Members
		private bool mUserPrompted = false;
		#endregion
		//Private Members
	}
	//PixelTouchPanStyle
}
//Matrox.PowerDesk.PixelTouch
