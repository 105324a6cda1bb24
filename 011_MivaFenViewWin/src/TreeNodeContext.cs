/*
 * Draws a square marker through the two ClearDirectory overrides of DomainManager, filling it and
 * outlining it when an outline is set.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
	internal class TreeNodeContext : DomainManager
	{
		internal TreeNodeContext(int firstValue, int secondValue) : base(firstValue, secondValue)
		{
		}

		internal override void ClearDirectory(Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			// This draws a fixed 12 by 12 square centred on (x,y), so (20,20) covers 14 to 26 on
			// each axis.
			graphics.FillRectangle(appearance.CloseProject, x - 6, y - 6, 12, 12);
			if (appearance.Outline != null)
			{
				graphics.DrawRectangle(appearance.Outline, x - 6, y - 6, 12, 12);
			}
		}

		internal override void ClearDirectory(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Only the first rectangle is drawn, and an empty array throws.
			graphics.FillRectangle(appearance.CloseProject, rectangles[0]);
			if (appearance.Outline != null)
			{
				graphics.DrawRectangle(appearance.Outline, rectangles[0]);
			}
		}
	}
}
