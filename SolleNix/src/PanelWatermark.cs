using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SolleNix
{
	/// <summary>
	/// Watermarks are painted in OnPaintBackground, so child controls draw over them.
	/// </summary>
	public class PanelWatermark
		: System.Windows.Forms.UserControl
	{
		#region Member variables

		private System.Drawing.Image mWatermark;
		private WatermarkImageLocation mWatermarkLocation;
		#endregion

		#region Construction/destruction
		public PanelWatermark()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			// Runs regardless of the disposing flag; the panel owns and disposes the assigned
			// watermark image.
			if (mWatermark != null)
			{
				mWatermark.Dispose();
				mWatermark = null;
			}
			base.Dispose(disposing);
		}
		#endregion // Construction/destruction

		#region Properties and Reset/ShouldSerialize methods
		[Category("Appearance")]
		[Description("Determines the image shown as a watermark.")]
		public System.Drawing.Image Watermark
		{
			get { return mWatermark; }
			set 
			{ 
				// The previous image is not disposed here, unlike ImageLink; only Dispose releases
				// the watermark.
				mWatermark = value; 
				Invalidate();
			}
		}
		public void ResetWatermark()
		{
			mWatermark = null;
			Invalidate();
		}
		public bool ShouldSerializeWatermark()
		{
			return (mWatermark != null);
		}

		[Category("Appearance")]
		[Description("Determines the Location of the watermark in the panel.")]
		public WatermarkImageLocation WatermarkLocation
		{
			get { return mWatermarkLocation; }
			set 
			{
				mWatermarkLocation = value; 
				Invalidate();
			}
		}
		/// <summary>
		/// Does not invalidate, so a reset shows only on the next repaint; BottomRight is the
		/// designer default, while the field starts at the enum's zero value.
		/// </summary>
		public void ResetWatermarkLocation()
		{
			mWatermarkLocation = WatermarkImageLocation.BottomRight;
		}
		public bool ShouldSerializeWatermarkLocation()
		{
			return (mWatermarkLocation != WatermarkImageLocation.BottomRight);
		}
		#endregion // Properties and Reset/ShouldSerialize methods

		#region Overrides
		protected override void OnPaintBackground(PaintEventArgs args)
		{
			// See if the nearest color is a color that the graphics card can render.

			Color nearestColor = args.Graphics.GetNearestColor(BackColor);
			// Mono's GDI+ finds no nearest color and gives transparent black; the back color is
			// then used as it is.
			if (nearestColor.A == 0)
				nearestColor = BackColor;
			// If the device cannot show BackColor exactly, it fills with the nearest color; the
			// watermark is drawn on either.
			if (nearestColor != BackColor)
			{
				// The nearest color is not the same as the back color.
				// We would like to fill the back ground with that color.
				args.Graphics.Clear(nearestColor);
			}
			else
			{
				// No close color has been found, simply use the back color

				// Redraw the background with the back color
				args.Graphics.Clear(BackColor);
			}
			{
				// Redraw the image is any on top
				if (mWatermark != null)
				{
					// Determine the drawing rectangle based on the watermark location
					Rectangle rect = new Rectangle(0, 0, mWatermark.Width, mWatermark.Height);
					switch (mWatermarkLocation)
					{
						case WatermarkImageLocation.TopRight:
							rect.Location = new Point(ClientRectangle.Right - mWatermark.Width, 0);
							break;
						case WatermarkImageLocation.BottomLeft:
							rect.Location = new Point(0, ClientRectangle.Bottom - mWatermark.Height);
							break;
						case WatermarkImageLocation.BottomRight:
							rect.Location = new Point(ClientRectangle.Right - mWatermark.Width, ClientRectangle.Bottom - mWatermark.Height);
							break;
						case WatermarkImageLocation.Center:
							// The vertical center uses Bottom rather than Height; these are equal
							// because the client rectangle starts at the origin.
							rect.Location = new Point((ClientRectangle.Width - mWatermark.Width) / 2, (ClientRectangle.Bottom - mWatermark.Height) / 2);
							break;
						// For tiling, the test rectangle is the whole client area, so any clip
						// region triggers the tiling.
						case WatermarkImageLocation.Tiled:
							rect = ClientRectangle;
							break;
					}
					// If the image intersects with the client rectangle, draw it
					if (args.ClipRectangle.IntersectsWith(rect))
					{
						switch (mWatermarkLocation)
						{
							case WatermarkImageLocation.BottomRight:
							case WatermarkImageLocation.BottomLeft:
							// TopLeft has no case in the first switch, so rect stays at (0,0).
							case WatermarkImageLocation.TopLeft:
							case WatermarkImageLocation.TopRight:
							case WatermarkImageLocation.Center:
								// Draw the image
								args.Graphics.DrawImageUnscaled(mWatermark, rect);
								break;
							case WatermarkImageLocation.Tiled:
								TileWatermark(args.Graphics);
								break;
                        }
					}
				}
			}
		}
        #endregion // Overrides

		#region Helpers
		/// <summary>
		/// Tiles from the origin, with the last row and column clipped. For example, a width of 250
		/// with 100-pixel tiles gives Ceiling(2.5) = 3 columns.
		/// </summary>
		private void TileWatermark(Graphics g) 
		{
			// Calculate the number of columns we have to fill
			int cols = (int)Math.Ceiling((double)ClientRectangle.Width/(double)mWatermark.Width);

			// Calculate the number of rows we have to fill
			int rows = (int)Math.Ceiling((double)ClientRectangle.Height/(double)mWatermark.Height);

			// Draw them all
			for(int row=0; row<rows; row++) 
			{
				for (int col=0; col<cols; col++) 
				{
					g.DrawImageUnscaled(mWatermark, col * mWatermark.Width, row * mWatermark.Height);
				}
			}
		}
		#endregion // Helpers

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.Resize += new System.EventHandler(this.PanelWatermark_Resize);
        }
		#endregion // Component Designer generated code

		#region Events
		/// <summary>
		/// A full synchronous Refresh is needed because anchored watermarks move and would
		/// otherwise leave stale copies in the old area.
		/// </summary>
		private void PanelWatermark_Resize(object sender, System.EventArgs e)
		{
			// The watermark is not painted when resizing the control.
			// The following line ensure that a repaint is done each time the control is resized.
			Refresh();
		}
		#endregion // Events
    }
}
