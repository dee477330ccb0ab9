using System;
using System.Drawing;
using System.Windows.Forms;

namespace Matrox.PowerDesk.ScreenCapture
{
	/// <summary>The whole desktop</summary>
	public class Desktop
	{
		/// <summary>The rectangle that holds every screen, in desktop coordinates</summary>
		public static Rectangle  Area
		{
			get{return SystemInformation.VirtualScreen;}
		}
	}
}
