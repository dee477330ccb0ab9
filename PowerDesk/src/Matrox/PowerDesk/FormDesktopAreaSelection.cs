/*
 * Captures the area of the screen into a bitmap and shows it on a borderless form that covers
 * exactly that area. Mouse coordinates are therefore picture coordinates. A left-button drag
 * builds the selection through Span. On release, a non-empty selection is cropped from the picture
 * and shifted to desktop coordinates, and DialogResult is set, which ends the modal loop. Escape
 * ends it with Cancel and leaves both results unset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Matrox.PowerDesk
{
    /// <summary>
    /// Shown modally over an area of the desktop with a picture of it; the user drags a rectangle
    /// with the mouse, Escape cancels. Unless the selection is free, the rectangle keeps the
    /// given width to height ratio.
    /// </summary>
    public class FormDesktopAreaSelection : Form
    {
        private Rectangle mArea;
        private float mAspectRatio;
        private bool mFreeSelection;
        private Bitmap mPicture;
        private bool mSelecting = false;
        private Point mStart;
        private Rectangle mSelection = Rectangle.Empty;
        private Rectangle mSelectedArea = Rectangle.Empty;
        private Image mSelectedImage = null;

        public FormDesktopAreaSelection(Rectangle area, float aspectRatio, bool freeSelection)
        {
            mArea = area;
            mAspectRatio = aspectRatio;
            mFreeSelection = freeSelection;
            mPicture = new Bitmap(area.Width, area.Height);
            using (Graphics graphics = Graphics.FromImage(mPicture))
            {
                // The capture happens in the constructor, before the form is shown, so the picture
                // does not contain the form itself.
                graphics.CopyFromScreen(area.Location, Point.Empty, area.Size);
            }
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.BackgroundImage = mPicture;
            this.Cursor = Cursors.Cross;
            this.DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Bounds = mArea;
            this.TopMost = true;
        }

        /// <summary>
        /// The selected rectangle in desktop coordinates; empty when cancelled.
        /// </summary>
        public Rectangle SelectedArea
        {
            get { return mSelectedArea; }
        }

        /// <summary>
        /// The picture of the selected rectangle; null when cancelled.
        /// </summary>
        public Image SelectedImage
        {
            get { return mSelectedImage; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                mPicture.Dispose();
            base.Dispose(disposing);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                mSelecting = true;
                mStart = new Point(e.X, e.Y);
                mSelection = new Rectangle(mStart, Size.Empty);
                Invalidate();
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (mSelecting)
            {
                mSelection = Span(new Point(e.X, e.Y));
                Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (!mSelecting)
                return;
            mSelecting = false;
            mSelection = Span(new Point(e.X, e.Y));
            // A plain click gives an empty rectangle; the dialog stays open so the user can drag
            // again.
            if (mSelection.Width > 0 && mSelection.Height > 0)
            {
                mSelectedImage = mPicture.Clone(mSelection, mPicture.PixelFormat);
                // The selection is offset from client to desktop coordinates, e.g. an area at
                // (1920, 0) with a selection at (100, 50) gives (2020, 50).
                mSelectedArea = new Rectangle(mSelection.X + mArea.X, mSelection.Y + mArea.Y, mSelection.Width, mSelection.Height);
                DialogResult = DialogResult.OK;
            }
            // mSelecting is now false, so this repaint erases the red frame.
            Invalidate();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mSelecting)
            {
                using (Pen pen = new Pen(Color.Red, 1))
                {
                    e.Graphics.DrawRectangle(pen, mSelection);
                }
            }
        }

        /// <summary>
        /// The rectangle from the drag's start to the point, kept inside the form.
        /// </summary>
        private Rectangle Span(Point end)
        {
            int width = Math.Abs(end.X - mStart.X);
            // When the ratio is locked, the height follows the width only: width 160 at ratio 1.6
            // gives height 100, and the cast truncates fractions.
            int height = mFreeSelection ? Math.Abs(end.Y - mStart.Y) : (int)(width / mAspectRatio);
            int x = Math.Min(end.X, mStart.X);
            // Dragging upward makes the rectangle grow up from the start point by the computed
            // height rather than ending at the pointer.
            int y = (end.Y < mStart.Y) ? mStart.Y - height : mStart.Y;
            // Clipping to the client area happens after the height is chosen.
            return Rectangle.Intersect(new Rectangle(x, y, width, height), ClientRectangle);
        }
    }
}
