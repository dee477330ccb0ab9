/*
 * Keeps a small window tied to one display, with a show-desktop button, snapped to a corner of the
 * nearest on-top desktop work area. UpdatePosition runs when the form loads and again after each
 * move or resize ends. It looks for a work area first on this display and then across the adapter,
 * and then picks the work-area corner nearest the form. Equality and hashing follow the display,
 * so the launcher can match a bar to its display.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SolleNix;
using Matrox.PowerDesk.Devices;
using Matrox.PowerDesk;
using Matrox.PowerDesk.Desktop.UI;
using Matrox.PowerDesk.Features;

namespace Matrox.PowerDesk.QuickBar
{
	public partial class FormQuickBar : System.Windows.Forms.Form
	{
		private IPowerDeskCompatibleDisplay mDisplay;
		private SolleNix.ImageLink ImageLinkShowDesktop;
		private System.Windows.Forms.ToolTip ToolTipShowDesktop;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// A null display throws at once, because Equals, GetHashCode and every handler use
		/// mDisplay without checking it.
		/// </summary>
		public FormQuickBar( IPowerDeskCompatibleDisplay display )
		{
			if( display == null )
			{ 
				throw new ArgumentNullException( "display" ); 
			}

			mDisplay = display;
	
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public IPowerDeskCompatibleDisplay Display { get { return mDisplay; } }

		/// <summary>
		/// WM_EXITSIZEMOVE arrives once when a drag or resize finishes, so the bar snaps into place
		/// after the drag rather than on every move; the message still reaches the base handler.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			const int WM_EXITSIZEMOVE = 0x0232;

			if (m.Msg == WM_EXITSIZEMOVE)
			{
				UpdatePosition();
			}
	
			base.WndProc (ref m);
		}
		
		/// <summary>
		/// Two bars are equal when their displays are equal; null or any other type gives false.
		/// </summary>
		public override bool Equals( object src )
		{
			if( src == null || !( src is FormQuickBar ) ) { return false; }
			FormQuickBar rhs = (FormQuickBar)src;
			return mDisplay.Equals( rhs.mDisplay );
		}

		public override int GetHashCode()
		{
			return mDisplay.GetHashCode();
		}

		private void FormQuickBar_Load(object sender, System.EventArgs e)
		{
			UpdatePosition();
		}

		/// <summary>
		/// Sets OnTop on the desktop of each output attached to this display, skipping those
		/// already on top; any exception is logged so it does not escape the click handler.
		/// </summary>
		private void ImageLinkShowDesktop_Click(object sender, System.EventArgs e)
		{
			try
			{
				foreach (IAttachedOutput attachedOutput in mDisplay.AttachedOutputs)
				{
					IDesktop desktop = 
						DesktopSingleton.GetInstance(mDisplay.PowerDeskCompatibleAdapter, attachedOutput);
	
					if (!desktop.OnTop)
					{
						desktop.OnTop = true;
					}
				}
			}
			catch (Exception ex)
			{
				Log.WriteException(ex);
			}
		}

		/// <summary>
		/// Two steps: choose a work area, then choose a corner of it. Only desktops with OnTop true
		/// count, and distances are measured from the current Bounds, so the result depends on
		/// where the bar was dropped.
		/// </summary>
		private void UpdatePosition()
		{
			// Starting at int.MaxValue lets the first on-top desktop win; strict less-than keeps
			// the earliest output on ties.
			int minimum = int.MaxValue;
			IAttachedOutput candidate = null;

			// first, try to find a nearby desktop on the same display
			foreach (IAttachedOutput attachedOutput in mDisplay.AttachedOutputs)
			{
				IDesktop desktop = 
					DesktopSingleton.GetInstance(mDisplay.PowerDeskCompatibleAdapter, attachedOutput);

				if (desktop.OnTop)
				{
					int distance = DistanceAlgos.RectToRectDistance(attachedOutput.WorkArea, this.Bounds);
					if (distance < minimum)
					{
						minimum = distance;
						candidate = attachedOutput;
					}
				}
			}

			// if none were found, then try to find a nearby desktop on a different display
			if (candidate == null)
			{
				foreach (IPowerDeskCompatibleDisplay display in mDisplay.PowerDeskCompatibleAdapter.PowerDeskCompatibleDisplays)
				{
					foreach (IAttachedOutput attachedOutput in display.AttachedOutputs)
					{
						IDesktop desktop = 
							DesktopSingleton.GetInstance(attachedOutput.PowerDeskCompatibleAdapter, attachedOutput);

						if (desktop.OnTop)
						{
							int distance = 
								DistanceAlgos.RectToRectDistance(attachedOutput.WorkArea, this.Bounds);
							if (distance < minimum)
							{
								minimum = distance;
								candidate = attachedOutput;
							}
						}
					}
				}
			}

			// first try to position the quickbar outside of the chosen desktop

			if (candidate != null)
			{
				minimum = int.MaxValue;
				Point position = Point.Empty;

				int topLeft =
					DistanceAlgos.RectToPointDistance(this.Bounds, candidate.WorkArea.Location);

				Point pt = candidate.WorkArea.Location;
				pt.Offset(candidate.WorkArea.Width, 0);
				int topRight =
					DistanceAlgos.RectToPointDistance(this.Bounds, pt);

				pt = candidate.WorkArea.Location;
				pt.Offset(0, candidate.WorkArea.Height);
				int bottomLeft =
					DistanceAlgos.RectToPointDistance(this.Bounds, pt);

				pt = candidate.WorkArea.Location;
				pt.Offset(candidate.WorkArea.Width, candidate.WorkArea.Height);
				int bottomRight =
					DistanceAlgos.RectToPointDistance(this.Bounds, pt);

				// Corners are tested in a fixed order with strict less-than, so on a tie the
				// earlier corner wins, starting with top-left.
				if( topLeft < minimum )
				{
					minimum = topLeft;
					position = candidate.WorkArea.Location;
				}

				if( topRight < minimum )
				{
					minimum = topRight;
					pt = candidate.WorkArea.Location;
					pt.Offset(candidate.WorkArea.Width, 0);
					position = pt;
				}

				if( bottomLeft < minimum )
				{
					minimum = bottomLeft;
					pt = candidate.WorkArea.Location;
					pt.Offset(0, candidate.WorkArea.Height);
					position = pt;
				}

				if( bottomRight < minimum )
				{
					minimum = bottomRight;
					pt = candidate.WorkArea.Location;
					pt.Offset(candidate.WorkArea.Width, candidate.WorkArea.Height);
					position = pt;
				}

				// if we can lie on the edge of a desktop, do so
				if( minimum != topLeft )
				{
					if( minimum == topRight )
					{
						position.Offset( -this.Width, 0 );
					}
					else if( minimum == bottomLeft )
					{
						position.Offset( 0, -this.Height );
					}
					else 
					{
						position.Offset( -this.Width, -this.Height );
					}
				}

				if( !this.Location.Equals( position ) )
				{
					this.Location = position;
				}
			}
		}
	}
}
