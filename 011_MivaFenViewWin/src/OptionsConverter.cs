/*
 * Fills an ellipse for a path appearance, either a 12-pixel circle around a point or one fitted to
 * a rectangle, and outlines it only when an outline pen is set.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
    internal class OptionsConverter : ImageManager
    {
        internal OptionsConverter(int width, int height)
            : base(width, height)
        {

        }

        internal override void ProcessDisk(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // x = 10, y = 20 gives a 12-pixel box at (4, 14), which centres the circle on the
            // point.
            graphics.FillEllipse(appearance.IncreaseStream, x - 6, y - 6, 12, 12);
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void ProcessDisk(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
        {
            // Only the first rectangle is used; an empty array throws IndexOutOfRangeException.
            graphics.FillEllipse(appearance.IncreaseStream, rectangles[0]);
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, rectangles[0]);
            }
        }
    }
}
