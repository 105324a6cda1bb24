/*
 * Draws a diamond marker through the two ClearDirectory overrides of DomainManager, either centred
 * on a point or on the middle of the first given rectangle. Both overloads build the same closed
 * path and then fill it, adding an outline only when one is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class ControlDictionary : DomainManager
	{		
		internal ControlDictionary(int firstValue, int secondValue) : base(firstValue, secondValue)
		{
		}

		internal override void ClearDirectory(Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			// The using block disposes the path once it has been filled and outlined.
			using (GraphicsPath graphicsPath = this.CreateDiamondPath(x, y))
			{
				graphics.FillPath(appearance.CloseProject, graphicsPath);
				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, graphicsPath);
				}
			}
		}

		internal override void ClearDirectory(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Only rectangles[0] is read, so an empty array throws IndexOutOfRangeException.
			using (GraphicsPath graphicsPath = this.CreateDiamondPath(rectangles[0].X + rectangles[0].Width / 2,
				rectangles[0].Y + rectangles[0].Height / 2))
			{
				graphics.FillPath(appearance.CloseProject, graphicsPath);
				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, graphicsPath);
				}
			}
		}

		/// <summary>
		/// The diamond spans previousId on each axis, with integer halving, so centre (10,10) with
		/// previousId 9 gives (10,6), (14,10), (10,14) and (6,10).
		/// </summary>
		private GraphicsPath CreateDiamondPath(int centerX, int centerY)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			graphicsPath.AddLines(new Point[]
			{
				new Point(centerX, centerY - this.previousId / 2),
				new Point(centerX + this.previousId / 2, centerY),
				new Point(centerX, centerY + this.previousId / 2),
				new Point(centerX - this.previousId / 2, centerY)
			});
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
