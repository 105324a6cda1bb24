/*
 * Draws a diamond-shaped marker, filled with the appearance's ExitSolution brush and outlined with
 * its Outline pen when that pen is set. It is centred either on a given point or on the centre of
 * the first rectangle. Both RegisterStream overloads build the path through CreateDiamondPath and
 * dispose of it once drawing ends.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using MivaFen.Graphics;
using MivaFen.Graphics.Interactive;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Win
{
	class ComponentHelper : FileProvider
	{
		internal ComponentHelper(int firstValue, int secondValue) : 
				base(firstValue, secondValue)
		{
		}
		
		internal override void RegisterStream(System.Drawing.Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			using (GraphicsPath path = CreateDiamondPath(x, y))
			{
				graphics.FillPath(appearance.ExitSolution, path);

				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, path);
				}
			}
		}

		internal override void RegisterStream(System.Drawing.Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Integer division finds the centre, so X 10 with Width 5 gives centreX 12. Only
			// rectangles[0] is read.
			GraphicsPath path = CreateDiamondPath(rectangles[0].X + rectangles[0].Width / 2, rectangles[0].Y + rectangles[0].Height / 2);
			try
			{
				graphics.FillPath(appearance.ExitSolution, path);

				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, path);
				}
			}
			finally
			{
				if (path != null)
				{
					((IDisposable)path).Dispose();
				}
			}
		}

		GraphicsPath CreateDiamondPath(int centerX, int centerY)
		{
			GraphicsPath path = new GraphicsPath();

			path.StartFigure();
			// Vertices run top, right, bottom, left, each messageID/2 from the centre. With
			// messageID 9, the half-size truncates to 4, so the diamond spans 8 pixels.
			path.AddLines(new Point[] { new Point(centerX, centerY - messageID/2), new Point(centerX + messageID/2, centerY), new Point(centerX, centerY + messageID/2), new Point(centerX - messageID/2, centerY) });
			path.CloseFigure();

			return path;
		}

	}
}
