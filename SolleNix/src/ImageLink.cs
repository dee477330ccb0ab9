using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace SolleNix
{
	/// <summary>
	/// Composite panel: a PictureBox on the left and a LinkLabel filling the rest, both forwarding
	/// clicks, hover and keys to this control so callers only subscribe here.
	/// </summary>
	[DefaultProperty("Text")]
	[DefaultEvent("Click")]
	public class ImageLink
		: System.Windows.Forms.Panel
	{
		#region Constants
		private const int mPictureBoxWidthDefault = 32;
		private const int mMarginDefault = 2;
		#endregion // Constants

		private System.Windows.Forms.PictureBox PictureBoxInternal;
		/// <summary>
		/// Subclass so the mnemonic (ALT plus character) raises Click even though this panel itself
		/// never takes focus.
		/// </summary>
		private LinkLabelWithMnemonic LinkLabelInternal;

		#region Member variables
		private Color mDefaultActiveLinkColor = SystemColors.ControlText;
		private string mDefaultLinkText = "Link";
		private ContentAlignment mDefaultTextAlign = ContentAlignment.MiddleLeft;
		private Image mImage = null;
		private Image mHoveringImage = null;
		private int mMargin = mMarginDefault;
		/// <summary>
		/// Derived from mImage at half opacity by GenerateDisabledImage; it is rebuilt on each
		/// Image set and not persisted.
		/// </summary>
		[NonSerialized]
		private Image mDisabledImage = null;		
		[NonSerialized]
		private bool mMouseInside = false;
		private Color mDefaultLinkColor = SystemColors.ControlText;
		private Color mNormalLinkColor = SystemColors.ControlText;
		private Color mDefaultHoverLinkColor = SystemColors.ControlText;
		private Color mHoverLinkColor = SystemColors.ControlText;
		private Cursor mDefaultCursor = Cursors.Hand;
		private Cursor mNormalCursor = Cursors.Hand;
		private bool mShowUnderlined = true;
		/// <summary>
		/// Width the label is forced back to in LinkLabelInternal_SizeChanged; UpdateLayout owns
		/// this value.
		/// </summary>
		private int mLinkLabelWidth = 0;
		private System.ComponentModel.Container components = null;
		#endregion // Member variables

		#region Construction/destruction
		public ImageLink()
		{
			InitializeComponent();

			// Without ResizeRedraw, a resize repaints only the newly exposed area and the centered
			// picture leaves stale pixels.
			SetStyle(ControlStyles.ResizeRedraw, true);

			// InitializeComponent placed the children at fixed sizes; this recomputes them from
			// the real client size and margin.
			UpdateLayout();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}

				// This control owns every image assigned to it and disposes it, so callers must
				// not share an Image instance with other controls.
				if (mImage != null)
				{
					mImage.Dispose();
				}

				if (mDisabledImage != null)
				{
					mDisabledImage.Dispose();
				}

				if (mHoveringImage != null)
				{
					mHoveringImage.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion // Construction/destruction

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PictureBoxInternal = new PictureBox();
			this.LinkLabelInternal = new LinkLabelWithMnemonic();
			this.SuspendLayout();
			// 
			// PictureBoxInternal
			// 
			this.PictureBoxInternal.BackColor = System.Drawing.Color.Transparent;
			this.PictureBoxInternal.Cursor = System.Windows.Forms.Cursors.Hand;
			this.PictureBoxInternal.Location = new System.Drawing.Point(0, 0);
			this.PictureBoxInternal.Name = "PictureBoxInternal";
			this.PictureBoxInternal.Size = new System.Drawing.Size(mPictureBoxWidthDefault, mPictureBoxWidthDefault);
			this.PictureBoxInternal.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.PictureBoxInternal.TabIndex = 2;
			this.PictureBoxInternal.TabStop = false;
			this.PictureBoxInternal.Click += new System.EventHandler(this.Internal_Click);
			this.PictureBoxInternal.MouseEnter += new System.EventHandler(this.ImageLinkInternalSection_MouseEnter);
			this.PictureBoxInternal.MouseLeave += new System.EventHandler(this.ImageLinkInternalSection_MouseLeave);
			// 
			// LinkLabelInternal
			//
			this.LinkLabelInternal.BackColor = System.Drawing.Color.Transparent;
			this.LinkLabelInternal.Cursor = System.Windows.Forms.Cursors.Hand;
			this.LinkLabelInternal.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.LinkLabelInternal.LinkColor = System.Drawing.SystemColors.ControlText;
			this.LinkLabelInternal.Location = new System.Drawing.Point(mPictureBoxWidthDefault + mMarginDefault, 0);
			this.LinkLabelInternal.Name = "LinkLabelInternal";
			this.LinkLabelInternal.Size = new System.Drawing.Size(282, mPictureBoxWidthDefault);
			this.LinkLabelInternal.TabIndex = 1;
			this.LinkLabelInternal.TabStop = true;
			this.LinkLabelInternal.Text = Text;
			this.LinkLabelInternal.TextAlign = ContentAlignment.MiddleLeft;
			this.LinkLabelInternal.Click += new System.EventHandler(this.Internal_Click);
			this.LinkLabelInternal.MouseEnter += new System.EventHandler(this.ImageLinkInternalSection_MouseEnter);
			this.LinkLabelInternal.MouseLeave += new System.EventHandler(this.ImageLinkInternalSection_MouseLeave);
			this.LinkLabelInternal.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Internal_KeyDown);		
			this.LinkLabelInternal.SizeChanged += new System.EventHandler(this.LinkLabelInternal_SizeChanged);
			//
			// This
			//
			this.BackColor = System.Drawing.Color.Transparent;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.PictureBoxInternal,
																		  this.LinkLabelInternal});
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			this.Size = new System.Drawing.Size(216, mPictureBoxWidthDefault);
			this.MouseEnter += new System.EventHandler(ImageLink_MouseEnter);
			this.MouseLeave += new System.EventHandler(ImageLink_MouseLeave);
			this.EnabledChanged += new System.EventHandler(ImageLink_EnabledChanged);

			this.ResumeLayout(false);
		}
		#endregion // Component Designer generated code

		#region Event handlers
		/// <summary>
		/// Shared by the picture and the label; requiring CanSelect keeps a disabled or hidden
		/// control from raising Click.
		/// </summary>
		private void Internal_Click(object sender, System.EventArgs e)
		{
			if (LinkLabelInternal.CanSelect)
			{
				// Give the focus to the LinkLabel.
				// This way the user can still use the ALT key and the mnemonic character
				// to activate the ImageLink even if it had not the focus when it was pressed.
				// (Reason for doing this: ImageLink do not support the focus)
				LinkLabelInternal.Focus();

				// Call the custom "Click" event
				// (Reason for doing this: The Link Label in the ImageLink normally processes
				// mouse events itself and thus prevents the event from getting to the parent
				// (and thus propagated up to users)).
				OnClick(new EventArgs());
			}
		}

		/// <summary>
		/// Space on the focused label counts as a click, matching button behavior; Enter is left to
		/// the LinkLabel.
		/// </summary>
		private void Internal_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if (e.KeyData == System.Windows.Forms.Keys.Space)
			{
				OnClick(new EventArgs());
			}
		}

		/// <summary>
		/// Child mouse events are relayed so the hover state changes whether the pointer is over
		/// the picture or the text.
		/// </summary>
		private void ImageLinkInternalSection_MouseEnter(object sender, System.EventArgs e)
		{
			OnMouseEnter(e);
		}

		private void ImageLinkInternalSection_MouseLeave(object sender, System.EventArgs e)
		{
			OnMouseLeave(e);
		}
		#endregion // Event handlers

		#region Hover handlers
		/// <summary>
		/// Moving the pointer from the picture onto the label fires Leave then Enter on this
		/// control, so the state flips briefly but ends hovered.
		/// </summary>
		private void ImageLink_MouseEnter(object sender, System.EventArgs e)
		{
			mMouseInside = true;

			Image currentImageToDisplay = this.GetImageByState();
			// The comparison skips reassignment so the PictureBox does not relayout or repaint
			// when nothing changed.
			if (PictureBoxInternal.Image != currentImageToDisplay)
			{
				PictureBoxInternal.Image = currentImageToDisplay;
			}

			if (mShowUnderlined)
			{
				// Tell the internal link label to display the text as underlined.
				LinkLabelInternal.LinkBehavior = System.Windows.Forms.LinkBehavior.AlwaysUnderline;
			}
				else
			{
				// Tell the internal link label to display the text colored
				// with the proper color (MouseHover or MouseLeave)
				LinkLabelInternal.LinkColor = this.GetLinkColorByState();
			}
		}

		private void ImageLink_MouseLeave(object sender, System.EventArgs e)
		{
			mMouseInside = false;

			Image currentImageToDisplay = this.GetImageByState();
			if (this.PictureBoxInternal.Image != currentImageToDisplay)
			{
				this.PictureBoxInternal.Image = currentImageToDisplay;
			}

			if (mShowUnderlined)
			{
				// Tell the internal link label to display the text as non-underlined.
				LinkLabelInternal.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			}
			else
			{
				// Tell the internal link label to display the text colored
				// with the proper color (MouseHover or MouseLeave)
				LinkLabelInternal.LinkColor = this.GetLinkColorByState();
			}
		}

		/// <summary>
		/// Swaps in the half-opacity image; the cursor is not updated here, so UpdateCursor runs
		/// only from the Cursor setter and ResetCursor.
		/// </summary>
		private void ImageLink_EnabledChanged(object sender, EventArgs args)
		{
			this.PictureBoxInternal.Image = this.GetImageByState();
		}
		#endregion // Hover handlers

		#region Base class overrides

		/// <summary>
		/// Allow the PictureBoxInternal and LinkLabelInternal controls to
		/// redraw properly.
		/// </summary>
		private void LinkLabelInternal_SizeChanged(object sender, EventArgs e)
		{
			// This code is necessary because the link label class loses
			// its width when you change the text in its "Text" property.
			if (LinkLabelInternal.Width != mLinkLabelWidth)
			{
				// Assigning Width raises SizeChanged again, but the second pass finds the widths
				// equal and stops.
				LinkLabelInternal.Width = mLinkLabelWidth;
			}
		}

		/// <summary>
		/// The control was resized, update the layout.
		/// </summary>
		protected override void OnResize(EventArgs args)
		{
			// Base first so ClientRectangle already holds the new size when the layout is
			// computed.
			base.OnResize(args);
			UpdateLayout();
		}
		#endregion // Base class overrides

		#region Public functions

		/// <summary>
		/// Performs the same action a mouse click. The default behaviour is
		/// to invoke event handlers registered with the "Click" event.
		/// </summary>
		public void PerformClick()
		{
			if (CanSelect)
			{
				this.OnClick(new EventArgs());
			}
		}
		#endregion // Public functions

		#region Properties and Reset/ShouldSerialize methods

		[Category("Appearance")]
		[Description("Determines the color of the link when the user clicks on the control.")]
		public Color ActiveLinkColor
		{
			get { return LinkLabelInternal.ActiveLinkColor; }
			set { LinkLabelInternal.ActiveLinkColor = value; }
		}
		/// <summary>
		/// These reset and serialize pairs are matched by the designer through the property name.
		/// </summary>
		public void ResetActiveLinkColor()
		{
			LinkLabelInternal.ActiveLinkColor = mDefaultActiveLinkColor;
		}
		public bool ShouldSerializeActiveLinkColor()
		{
			return (LinkLabelInternal.ActiveLinkColor.Equals(mDefaultActiveLinkColor) == false);
		}

		[Category("Appearance")]
		[Description("Determines the color of the link when the user hovers on the control.")]
		public Color HoverLinkColor
		{
			get { return mHoverLinkColor; }
			set 
			{ 
				mHoverLinkColor = value;
				// The label is recolored immediately so a change made while hovering shows at
				// once.
				LinkLabelInternal.LinkColor = this.GetLinkColorByState();
			}
		}
		public void ResetHoverLinkColor()
		{
			mHoverLinkColor = mDefaultHoverLinkColor;
			LinkLabelInternal.LinkColor = this.GetLinkColorByState();
		}
		public bool ShouldSerializeHoverLinkColor()
		{
			return (mHoverLinkColor.Equals(mDefaultHoverLinkColor) == false);
		}

		// Get the link color for the current state of the component
		private Color GetLinkColorByState()
		{
			return (mMouseInside ? mHoverLinkColor : mNormalLinkColor);
		}

		[Category("Appearance")]
		[Description("Determines the color of the link in its default state.")]
		public Color LinkColor
		{
			get { return mNormalLinkColor; }
			set 
			{
				mNormalLinkColor = value;
				LinkLabelInternal.LinkColor = this.GetLinkColorByState();
			}
		}
		public void ResetLinkColor()
		{
			mNormalLinkColor = mDefaultLinkColor;
			LinkLabelInternal.LinkColor = this.GetLinkColorByState();
		}
		public bool ShouldSerializeLinkColor()
		{
			return (mNormalLinkColor.Equals(mDefaultLinkColor) == false);
		}

		[Browsable(true)]
		[Localizable(true)]
		[Category("Appearance")]
		[Description("The text contained in the control.")]
		public override string Text
		{
			get { return LinkLabelInternal.Text; }
			set { LinkLabelInternal.Text = value; Invalidate(); }
		}
		public override void ResetText()
		{
			LinkLabelInternal.Text = mDefaultLinkText;
		}
		public bool ShouldSerializeText()
		{
			return (LinkLabelInternal.Text.Equals(mDefaultLinkText) == false);
		}

		[Category("Appearance")]
		[Description("Determines the position of the text in the link section of the control.")]
		public ContentAlignment TextAlign
		{
			get { return LinkLabelInternal.TextAlign; }
			set 
			{
				LinkLabelInternal.TextAlign = value;
			}
		}
		public void ResetTextAlign()
		{
			LinkLabelInternal.TextAlign = mDefaultTextAlign;
		}
		public bool ShouldSerializeTextAlign()
		{
			return (LinkLabelInternal.TextAlign != mDefaultTextAlign);
		}

		[Category("Appearance")]
		[Description("If true, the first character preceded by an ampersand (&) will be used as the mnemonic key.")]
		public bool UseMnemonic
		{
			get { return LinkLabelInternal.UseMnemonic; }
			set { LinkLabelInternal.UseMnemonic = value; }
		}
		public void ResetUseMnemonic()
		{
			this.LinkLabelInternal.UseMnemonic = true;
		}
		public bool ShouldSerializeUseMnemonic()
		{
			bool defaultValue = true;
			return (LinkLabelInternal.UseMnemonic != defaultValue);
		}

		[Category("Behavior")]
		[Description("Controls the appearance of the link when the mouse hovers on the control.  It is either underlined ort displayed using the HoverLinkColor color.")]
		public bool ShowHoveredLinkAsUnderlined
		{
			get { return mShowUnderlined; }
			set 
			{
				mShowUnderlined = value;
				Invalidate();
			}
		}
		public void ResetShowHoveredLinkAsUnderlined()
		{
			 mShowUnderlined = true;
			 Invalidate();
		}
		public bool ShouldSerializeShowHoveredLinkAsUnderlined()
		{
			return (mShowUnderlined != true);
		}

		[Category("Appearance")]
		[Description("The image displayed in the PictureBox section of the control.")]
		public Image Image
		{
			get { return mImage; }
			set 
			{ 
				// Disposes the previous image before taking the new one; assigning the same
				// instance again changes nothing.
				if (value == mImage)
					return;
				this.ResetImage();
				mImage = value;
				// Built once per set so each paint avoids running the color matrix again.
				mDisabledImage = GenerateDisabledImage(mImage);

				this.PictureBoxInternal.Image = GetImageByState();
				
				UpdateLayout();
			}
		}
		/// <summary>
		/// Disposes both the caller's image and the derived disabled copy; after this
		/// GetImageByState returns null unless a hovering image exists.
		/// </summary>
		public void ResetImage()
		{
			if (mImage != null)
			{
				mImage.Dispose();
				mImage = null;
			}

			if (mDisabledImage != null)
			{
				mDisabledImage.Dispose();
				mDisabledImage = null;
			}

			this.PictureBoxInternal.Image = this.GetImageByState();
		}
		public bool ShouldSerializeImage()
		{
			return (Image != null);
		}

		[Category("Appearance")]
		[Description("The image displayed in the PictureBox section of the control when the mouse cursor is inside the control.")]
		public Image HoveringImage
		{
			get { return mHoveringImage; }
			set 
			{ 
				// Disposes the previous hovering image, with the same ownership rule as Image.
				this.ResetHoveringImage();
				mHoveringImage = value;
				this.PictureBoxInternal.Image = this.GetImageByState();
		
				UpdateLayout();
			}
		}
		public void ResetHoveringImage()
		{
			if (mHoveringImage != null)
			{
				mHoveringImage.Dispose();
				mHoveringImage = null;
			}
			
			this.PictureBoxInternal.Image = this.GetImageByState();
		}
		public bool ShouldSerializeHoveringImage()
		{
			return (mHoveringImage != null);
		}

		[Category("Appearance")]
		[Description("Determines spacing in pixels between the PictureBox and the LinkLabel sections.")]
		public int Margin
		{
			get { return mMargin; }
			set 
			{ 
				mMargin = value;
				UpdateLayout();
			}
		}
		public void ResetMargin()
		{
			mMargin = mMarginDefault;
			UpdateLayout();
		}
		public bool ShouldSerializeMargin()
		{
			return (mMargin != mMarginDefault);
		}

		/// <summary>
		/// Set the cursor of the control
		/// </summary>
		public override Cursor Cursor
		{
			get { return mNormalCursor; }
			set
			{
				mNormalCursor = value;
				this.UpdateCursor();
			}
		}

		/// <summary>
		/// Reset the cursor to its default value based on its state
		/// </summary>
		public override void ResetCursor()
		{
			mNormalCursor = mDefaultCursor;

			this.UpdateCursor();
		}

		/// <summary>
		/// Determine if the controls cursor should be serialized or not 
		/// </summary>
		public bool ShouldSerializeCursor()
		{
			return (mNormalCursor.Equals(mDefaultCursor) == false);
		}
		#endregion // Properties and Reset/ShouldSerialize methods

		#region Private functions
		private void UpdateLayout()
		{
			// UpdateLayout can run during construction or a base resize before InitializeComponent
			// has created the children.
			if (PictureBoxInternal == null || LinkLabelInternal == null)
			{
				return;
			}

			// The picture is only recentered when it holds an image; an empty box stays where it
			// was.
			if (PictureBoxInternal.Image != null)
			{
				// Move the PictureBox so it is centered in the panel control
				PictureBoxInternal.Location = new Point(0, (this.ClientRectangle.Height - PictureBoxInternal.Height) / 2);
			}

			// Resize and position the LinkLabel
			mLinkLabelWidth = this.ClientRectangle.Width - PictureBoxInternal.Width - mMargin - 1;
			// The label takes all remaining width. For example, a 216-pixel client area with a
			// 32-pixel picture and a margin of 2 gives 216-32-2-1 = 181.
			LinkLabelInternal.Width = mLinkLabelWidth;
			LinkLabelInternal.Height = this.ClientRectangle.Height - 2;
			// Right-aligned with a one-pixel inset, which puts the label exactly mMargin pixels
			// after the picture.
			LinkLabelInternal.Location = new Point(this.ClientRectangle.Width - mLinkLabelWidth - 1, 1);

			Invalidate();
		}

		private Image GetImageByState()
		{
			// When disabled, the hovering image is ignored, and the result is null if no Image was
			// set.
			if (Enabled == false)
			{
				return mDisabledImage;
			}
			else
			{
				// If we don't have a mouseover image, use the normal image
				if (mHoveringImage == null)
				{
					return mImage;
				}

				return (mMouseInside ? mHoveringImage : mImage);
			}
		}

		/// <summary>
		/// Generate the semi-transparent, disabled image automatically
		/// </summary>
		private Image GenerateDisabledImage(Image enabledImage)
		{
			if (enabledImage == null)
			{
				return null;
			}

			// Create a new bitmap to store the disabled image
			Bitmap disabledImage = new Bitmap(enabledImage.Width, 
											enabledImage.Height, 
											System.Drawing.Imaging.PixelFormat.Format32bppArgb);

			// Get the graphics to the disabled image
			Graphics gfx = Graphics.FromImage(disabledImage);

			// Create the color matrix that halves the opacity of the normal image
			float[][] colorMatrixElements = { 
											new float[] {1,  0,  0,  0, 0},
											new float[] {0,  1,  0,  0, 0},
											new float[] {0,  0,  1,  0, 0},
											new float[] {0,  0,  0,  0.5f, 0},
											new float[] {0,  0,  0,  0, 1}
											};
			ColorMatrix disabledColorMatrix = new ColorMatrix(colorMatrixElements);
			
			ImageAttributes disabledImageAttributes = new ImageAttributes();
			disabledImageAttributes.SetColorMatrix(disabledColorMatrix, 
													ColorMatrixFlag.Default, 
													ColorAdjustType.Bitmap);

			// Draw the image
			gfx.DrawImage(	enabledImage, 
							new Rectangle(0, 0, disabledImage.Width, disabledImage.Height),
							0, 0, enabledImage.Width, enabledImage.Height,
							GraphicsUnit.Pixel,
							disabledImageAttributes);    
			gfx.Dispose();
			disabledImageAttributes.Dispose();

			return disabledImage;
		}

		private void UpdateCursor()
		{
			Cursor cursorToUse;

			if (this.Enabled)
			{
				cursorToUse = mNormalCursor;
			}
			else
			{
				// When disabled, the parent's cursor is borrowed so no hand cursor suggests the
				// link is clickable.
				cursorToUse = this.Parent == null ? Cursors.Default : this.Parent.Cursor;
			}
			
			base.Cursor = cursorToUse;
			this.LinkLabelInternal.Cursor = cursorToUse;
			this.PictureBoxInternal.Cursor = cursorToUse;
		}
		#endregion // Private functions
	}

	/// <summary>
	/// ProcessMnemonic is overridden because a LinkLabel gets no click from its mnemonic otherwise;
	/// returning true marks the key as consumed.
	/// </summary>
	internal class LinkLabelWithMnemonic
		: System.Windows.Forms.LinkLabel
	{
		#region Base class overrides
		protected override bool ProcessMnemonic(char charCode)
		{
			// If the input mnemonic match the text, 
			// raise the Click event (as if the LinkLabel was clicked).
			if (CanSelect && IsMnemonic(charCode, Text))
			{
				OnClick(new EventArgs());
				return true;
			}
			return false;
		}
		#endregion // Base class overrides
    }
}
