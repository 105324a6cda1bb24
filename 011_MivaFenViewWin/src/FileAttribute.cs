/*
 * Draws a marker as a diamond, filled with the appearance's ClearAction brush and outlined when
 * Outline is set. Both overloads build the path through CreateDiamondPath and dispose it after
 * drawing. The rectangle overload centres the diamond on the first rectangle.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class FileAttribute : ClientSettings
	{
		internal FileAttribute(int width, int height): base(width, height)
		{
		}

		internal override void BatchBuildAssembly(Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			using (GraphicsPath gp = CreateDiamondPath(x, y))
			{
				graphics.FillPath(appearance.ClearAction, gp);

				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, gp);
				}
			}
		}

		internal override void BatchBuildAssembly(Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Integer division gives the centre, so a 9x9 rectangle at (10, 10) has its centre at
			// (14, 14).
			using (GraphicsPath gp = CreateDiamondPath(rectangles[0].X + rectangles[0].Width / 2, rectangles[0].Y + rectangles[0].Height / 2))
			{
				graphics.FillPath(appearance.ClearAction, gp);

				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, gp);
				}
			}
		}

		private GraphicsPath CreateDiamondPath(int x, int y)
		{
			GraphicsPath result = new GraphicsPath();
			result.StartFigure();

			// Top, right, bottom and left vertices, each addressSet/2 from the centre.
			result.AddLines(new Point[] 
			{
				new Point(x, y - addressSet / 2),
				new Point(x + addressSet / 2, y),
				new Point(x, y + addressSet / 2),
				new Point(x - addressSet / 2, y)
			});

			result.CloseFigure();
			return result;
		}
	}
}
