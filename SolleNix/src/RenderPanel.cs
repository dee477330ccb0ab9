/*
 * A panel whose background painting can be switched off through AllowBackgroundPaint. Its
 * DoubleBuffered setter sets both the AllPaintingInWmPaint and DoubleBuffer styles together, to
 * the same value.
 */
using System.Windows.Forms;

namespace SolleNix
{
	public class RenderPanel
		: System.Windows.Forms.Panel
	{
		private bool mDoubleBuffered = false;
		private bool mAllowBkgndDraw = true;

		public RenderPanel()
		{
		}

		protected override void OnPaintBackground(PaintEventArgs pe)
		{
			if (mAllowBkgndDraw == true)
			{
				base.OnPaintBackground (pe);
			}
		}

		public void AllowBackgroundPaint(bool allow)
		{
			mAllowBkgndDraw = allow;
		}

		public bool DoubleBuffered
		{
			get { return mDoubleBuffered; }
			set 
			{ 
				mDoubleBuffered = value;
				SetStyle(ControlStyles.AllPaintingInWmPaint, value);
				SetStyle(ControlStyles.DoubleBuffer, value);
			}
		}
	}
}
