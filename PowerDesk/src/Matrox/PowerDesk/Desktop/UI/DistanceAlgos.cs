using System;
using System.Drawing;

namespace Matrox.PowerDesk.Desktop.UI
{
    /// <summary>
    /// Distances, in pixels, between desktop rectangles and points.
    /// </summary>
    public class DistanceAlgos
    {
        /// <summary>
        /// The shortest distance between the two rectangles; 0 when they touch or overlap.
        /// </summary>
        public static int RectToRectDistance(Rectangle first, Rectangle second)
        {
            int dx = Math.Max(0, Math.Max(first.Left - second.Right, second.Left - first.Right));
            int dy = Math.Max(0, Math.Max(first.Top - second.Bottom, second.Top - first.Bottom));
            return (int)Math.Round(Math.Sqrt((double)dx * dx + (double)dy * dy));
        }

        /// <summary>
        /// The shortest distance from the rectangle to the point; 0 when the rectangle holds it.
        /// </summary>
        public static int RectToPointDistance(Rectangle rectangle, Point point)
        {
            return RectToRectDistance(rectangle, new Rectangle(point, Size.Empty));
        }
    }
}
