/*
 * Draws a filled circle with the appearance's NavigateSelection brush, outlined when Outline is
 * set, either centred on a point or filling the first given rectangle.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
	internal class BookmarkSet : ContextOptions
	{
		internal BookmarkSet(int width, int height) : base(width, height)
		{
		}

        internal override void BuildTextFile(Graphics graphics, int x, int y, PathVisualAppearance appearance)
        {
            // Offsetting by 6 centres the 12-pixel circle on the point: (20, 30) gives bounds 14
            // to 26 across.
            graphics.FillEllipse(appearance.NavigateSelection, x - 6, y - 6, 12, 12);
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
            }
        }

        internal override void BuildTextFile(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
        {
            // Only rectangles[0] is drawn, so an empty array throws.
            graphics.FillEllipse(appearance.NavigateSelection, rectangles[0]);
            if (appearance.Outline != null)
            {
                graphics.DrawEllipse(appearance.Outline, rectangles[0]);
            }
        }
    }
}
