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
	/// Hotkeys feature for switching between two zoom factors
	/// </summary>
	internal class PixelTouchZoomFactor : MarshalByRefObject, IHotkeysItem
	{
		#region IHotkeysItem Members
		// name of the command
		string IHotkeysItem.Name
		{
			get
			{
				return StaticManagers.StringManager.GetString("HotkeysItem.PixelTouch.ZoomFactor.Name");
			}
		}

		// command description
		string IHotkeysItem.Description
		{
			get
			{
				return StaticManagers.StringManager.GetString("HotkeysItem.PixelTouch.ZoomFactor.Description");
			}
		}

		// item descriptor
		string IHotkeysItem.ItemDescriptor
		{
			get
			{
				return @"ZoomFactor";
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
			// Serializes hotkey presses on this item so two activations cannot step the zoom at
			// once.
			lock (this)
			{
				//to avoid multiple error boxes
				if (mUserPrompted)
					return;

				if (! Features.PixelTouch.IsSupported())
				{
					// Prompt feature unavailable error box
					mUserPrompted = true;
					// Reached when the feature is absent altogether; mUserPrompted is set around
					// the modal box so repeated presses return early instead of stacking boxes.
					String error = StaticManagers.StringManager.GetString("Message.Text.FeatureSupport");
					String caption = StaticManagers.StringManager.GetString("HotkeysPlugin.Caption");
					MessageBox.Show(error, caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
					mUserPrompted = false;

					return;
				}

				Point p = Cursor.Position;
				IPixelTouch pixelTouch = PixelTouchFinder.Find(p);
				// Null when no output, or more than one, is valid.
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
                
				if (! pixelTouch.IsAdjustable(PixelTouchAttribute.ZoomFactor))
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
					// Centres the cursor on the chosen output, e.g. area (1920,0,1280,1024) gives
					// (2560,512), so the magnifier opens on that display.
					Cursor.Position = new Point(area.X + area.Width / 2, area.Y + area.Height / 2);
				}
			    
				// Set pixel touch settings
				try
				{
					// Cycle is off -> Medium -> High -> off. Any zoom other than Medium while
					// active turns the magnifier off.
					if (! pixelTouch.Active)
					{
						// Zoom is set before Active so the magnifier starts at Medium, not at a
						// leftover level.
						pixelTouch.CurrentZoom = Features.PixelTouchZoomFactor.Medium;
						pixelTouch.Active = true;
					}
					else
					{
						if (pixelTouch.CurrentZoom == Features.PixelTouchZoomFactor.Medium)
						{
							pixelTouch.CurrentZoom = Features.PixelTouchZoomFactor.High;
						}
						else
						{
							pixelTouch.Active = false;
						}
					}

					// Prompt apply confirmation
					Applier.PromptAndApply(pixelTouch);
				}
				catch(Exception ex)
				{	
					// Covers failures both in changing settings and in applying them; the user
					// sees one apply-error box.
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
	//PixelTouchZoomFactor
}
//Matrox.PowerDesk.PixelTouch
