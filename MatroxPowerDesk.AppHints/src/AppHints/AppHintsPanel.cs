/*
 * Gives every child panel the same width on each resize: the larger of the client width and the
 * rightmost edge of a chosen inner control in any child.
 */
namespace Matrox.PowerDesk.AppHints
{
	using System;
	using System.Windows.Forms;

	public class AppHintsPanel : System.Windows.Forms.Panel
	{
        #region Automatic resizing of the applications panels width

        protected override void OnResize(EventArgs eventargs)
        {
            // Layout is suspended so the width changes made below are laid out once, at
            // ResumeLayout.
            SuspendLayout();
            AdjustApplicationWidth();
            base.OnResize(eventargs);
            ResumeLayout();
        }
      
        private void AdjustApplicationWidth()
        {
            int maxWidth;
            maxWidth = ClientRectangle.Width;
            // Every child must be a Panel or the cast throws; a null Tag takes the else branch and
            // needs a second inner control. Example: client width 300 and an inner control at X 10
            // with width 350 give 360 for all panels.
            foreach(System.Windows.Forms.Panel control in Controls)
            {
                if((string)control.Tag == "")//The 2 first controls of an application panel
                {
                    if(control.Controls[0].Width + control.Controls[0].Location.X > maxWidth)
                        maxWidth = control.Controls[0].Width + control.Controls[0].Location.X;
                }
                else
                {
                    if(control.Controls[1].Width + control.Controls[1].Location.X > maxWidth)
                        maxWidth = control.Controls[1].Width + control.Controls[1].Location.X;
                }
            }
            foreach(System.Windows.Forms.Panel control in Controls)
            {                
                control.Width = maxWidth;
            }
		}
        #endregion        
    }

}
