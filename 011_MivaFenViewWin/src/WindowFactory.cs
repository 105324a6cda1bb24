/*
 * Draws round handles for the base handle class. Each overload fills a 12-by-12 circle with the
 * appearance's SelectSolution brush, and outlines it only when an Outline pen is set.
 */
using System.Drawing;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Round marker handle.
	/// </summary>
	internal class WindowFactory : DialogToken
	{
		internal WindowFactory(int lastFont, int lastPath)
			: base(lastFont, lastPath) { }

		internal override void DisconnectFile(Graphics lastFont, int lastPath, int wrapperCount, PathVisualAppearance propStoreHeader)
		{
			lastFont.FillEllipse(propStoreHeader.SelectSolution, lastPath - 6, wrapperCount - 6, 12, 12);
			if (propStoreHeader.Outline != null)
			{
				lastFont.DrawEllipse(propStoreHeader.Outline, lastPath - 6, wrapperCount - 6, 12, 12);
			}
		}
		internal override void DisconnectFile(Graphics lastFont, Rectangle[] lastPath, PathVisualAppearance wrapperCount)
		{
			// Only the first rectangle is drawn; OrderEditor returns a one-element array.
			lastFont.FillEllipse(wrapperCount.SelectSolution, lastPath[0]);
			if (wrapperCount.Outline != null)
			{
				lastFont.DrawEllipse(wrapperCount.Outline, lastPath[0]);
			}
		}
	}
}
