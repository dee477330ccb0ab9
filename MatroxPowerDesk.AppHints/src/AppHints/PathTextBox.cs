/*
 * A user control that draws its own text on one line, vertically centred inside a sunken 3D
 * border, trimming long values the way file paths are shortened. Setting Text forces a repaint so
 * the drawn text stays current.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Matrox.PowerDesk.AppHints {
    public class PathTextBox : UserControl
    {
        public PathTextBox()
        {
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        public override string Text {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
                // The text is drawn only in OnPaint, so without this invalidation a new value
                // would not appear until something else repainted the control.
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs args)
        {
            base.OnPaint (args);

            ControlPaint.DrawBorder3D(args.Graphics, ClientRectangle, Border3DStyle.Sunken);

            SolidBrush brush = new SolidBrush(this.ForeColor);

            StringFormat format = new StringFormat();
            // EllipsisPath drops characters from the middle and keeps the end of the string, so a
            // long path still shows its file name.
            format.Trimming = StringTrimming.EllipsisPath;
            format.FormatFlags = StringFormatFlags.NoWrap;
            format.LineAlignment = StringAlignment.Center;

            args.Graphics.DrawString(this.Text,this.Font, brush,ClientRectangle,format);
            // The brush and format are created on every paint, so both are disposed here to
            // release their GDI+ handles.
            brush.Dispose();
            format.Dispose();
        }
    }
}
