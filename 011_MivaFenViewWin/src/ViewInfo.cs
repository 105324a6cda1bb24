/*
 * Draws a circular marker filled with the ExitSolution brush and outlined only when Outline is
 * non-null. It is either a fixed 12-pixel circle around a point or fills the first rectangle
 * given.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Graphics.Interactive;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Win
{
	class ViewInfo : FileProvider
	{
		internal ViewInfo(int firstValue, int secondValue)
			: base(firstValue, secondValue)
		{
		}

		internal override void RegisterStream(System.Drawing.Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			// Offsetting both coordinates by 6 centres the 12 by 12 box on (x, y).
			graphics.FillEllipse(appearance.ExitSolution, x - 6, y - 6, 12, 12);

			if (appearance.Outline != null)
			{
				graphics.DrawEllipse(appearance.Outline, x - 6, y - 6, 12, 12);
			}
		}

		internal override void RegisterStream(System.Drawing.Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			graphics.FillEllipse(appearance.ExitSolution, rectangles[0]);

			if (appearance.Outline != null)
			{
				graphics.DrawEllipse(appearance.Outline, rectangles[0]);
			}
		}
	}
}
