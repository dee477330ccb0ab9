/*
 * Draws one of two images at the control's top-left corner: the highlighted image while the mouse
 * is inside or the control has focus, otherwise the normal image. The mouse and focus overrides
 * and both image setters update flags or images, then call UpdateImage, which picks the image and
 * invalidates only when the choice changes. OnPaint draws only that chosen image, at half opacity
 * when disabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SolleNix
{
	public class LinkButton
		: System.Windows.Forms.Control
	{
		#region Member variables
		private Image mNormalImage = null;
		private Image mHighlightImage = null;
		#endregion // Member variables

		#region Working variables
		/// <summary>
		/// The image last chosen by UpdateImage. OnPaint reads only this field, so an image change
		/// shows only after UpdateImage has run.
		/// </summary>
		private Image mCurrentImage = null;
		private bool mMouseInside = false;
		private bool mFocused = false;
		#endregion // Working variables

		#region Construction
		public LinkButton()
		{
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
		}
		#endregion // Construction

		#region Management properties
		[Category("Appearance")]
		[Description("Determines the image shown when the control does not have the focus and the mouse is not over the control.")]
		public Image NormalImage
		{
			get { return mNormalImage; }
			set 
			{
				mNormalImage = value;
				UpdateImage();
			}
		}
		public void ResetNormalImage()
		{
			// Goes through the property setter rather than the field, so UpdateImage runs and the
			// display drops the old image.
			NormalImage = null;
		}
		public bool ShouldSerializeNormalImage()
		{
			return (mNormalImage != null);
		}
		#endregion // Management properties

		#region Management properties
		[Category("Appearance")]
		[Description("Determines the image shown when the control has the focus or the mouse is over the control.")]
		public Image HighlightedImage
		{
			get { return mHighlightImage; }
			set 
			{ 
				mHighlightImage = value;
				UpdateImage();
			}
		}
		public void ResetHighlightedImage()
		{
			HighlightedImage = null;
		}
		public bool ShouldSerializeHighlightedImage()
		{
			return (mHighlightImage != null);
		}
		#endregion // Management properties

		#region Overrides
		protected override void OnMouseEnter(EventArgs args)
		{
			mMouseInside = true;
			UpdateImage();

			base.OnMouseEnter(args);
		}

		protected override void OnMouseLeave(EventArgs args)
		{
			mMouseInside = false;
			UpdateImage();

			base.OnMouseLeave(args);
		}

		protected override void OnGotFocus(EventArgs args)
		{
			mFocused = true;
			UpdateImage();

			base.OnGotFocus(args);
		}

		protected override void OnLostFocus(EventArgs args)
		{
			mFocused = false;
			UpdateImage();

			base.OnLostFocus(args);
		}

		protected override void OnKeyUp(KeyEventArgs args)
		{
			base.OnKeyUp(args);

			// Click is raised on key release, after the base handler, and only while enabled.
			if (Enabled && args.KeyCode == Keys.Space)
			{
				OnClick(new EventArgs());
			}
		}
		#endregion // Overrides

		#region Internal helpers
		private void UpdateImage()
		{
			Image imageToUse;
			// Without a highlighted image the normal one is kept. For example, a focused control
			// with HighlightedImage null still shows NormalImage.
			if ((mMouseInside || mFocused) && (mHighlightImage != null))
			{
				imageToUse = mHighlightImage;
			}
			else
			{
				imageToUse = mNormalImage;
			}
			// This is a reference comparison, so repeated enter or focus events that keep the same
			// image cause no repaint.
			if (mCurrentImage != imageToUse)
			{
				mCurrentImage = imageToUse;
				Invalidate();
			}
		}
		#endregion // Internal helpers

		#region Drawing
		protected override void OnPaint(PaintEventArgs args)
		{
			if (DesignMode)
			{
				// In the designer a one-pixel-inset outline is drawn so an empty control stays
				// visible.
				Rectangle rect = ClientRectangle;
				rect.Inflate(-1,-1);
				args.Graphics.DrawRectangle(Pens.Black, rect);
			}

			if (mCurrentImage != null)
			{
				Graphics gfx = args.Graphics;

				// The image is drawn at its own size from the origin and is not scaled to the
				// control's bounds.
				if (Enabled == true)
				{
					// Simply draw the picture
					gfx.DrawImage(mCurrentImage, new Point(0, 0));
				}
				else
				{
					// We are disabled; create and draw a grayed out image

					float[][] colorMatrixElements = 
						{
							new float[] {1,  0,  0,  0, 0},
							new float[] {0,  1,  0,  0, 0},
							new float[] {0,  0,  1,  0, 0},
							new float[] {0,  0,  0,  0.5f, 0},
							new float[] {0,  0,  0,  0, 1}
						};
					// The matrix keeps red, green and blue and multiplies alpha by 0.5, so an
					// opaque pixel with alpha 255 is drawn at about 128.
					ColorMatrix disabledColorMatrix = new ColorMatrix(colorMatrixElements);
			
					ImageAttributes disabledImageAttributes = new ImageAttributes();
					disabledImageAttributes.SetColorMatrix(disabledColorMatrix, 
															ColorMatrixFlag.Default, 
															ColorAdjustType.Bitmap);

					// Draw the image
					gfx.DrawImage(	mCurrentImage, new Rectangle(0, 0, mCurrentImage.Width, mCurrentImage.Height),
									0, 0, mCurrentImage.Width, mCurrentImage.Height,
									GraphicsUnit.Pixel, disabledImageAttributes);    
					// The attributes are created again on each disabled paint and disposed here.
					disabledImageAttributes.Dispose();
				}
			}

			base.OnPaint(args);
		}
		#endregion // Drawing
	}
}
