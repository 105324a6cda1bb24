/*
 * Draws a marker as a fixed 12-pixel square, filled with the appearance's ClearAction brush and,
 * when Outline is set, stroked with it.
 */
using System.Drawing;
using System.Drawing.Drawing2D;


namespace MivaFen.View.Win
{
	internal class ActivityInvoker : ClientSettings
	{
		internal ActivityInvoker(int width, int height)
			: base(width, height)
		{
		}

		internal override void BatchBuildAssembly(Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			// The square spans x-6 to x+6, so (20, 30) yields a square from (14, 24) to (26, 36).
			graphics.FillRectangle(appearance.ClearAction, x - 6, y - 6, 12, 12);
			if (appearance.Outline != null)
			{
				graphics.DrawRectangle(appearance.Outline, x - 6, y - 6, 12, 12);
			}
		}

		internal override void BatchBuildAssembly(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Only the first rectangle is drawn.
			graphics.FillRectangle(appearance.ClearAction, rectangles[0]);
			if (appearance.Outline != null)
			{
				graphics.DrawRectangle(appearance.Outline, rectangles[0]);
			}
		}
	}
}
