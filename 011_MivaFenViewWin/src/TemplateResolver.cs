/*
 * Draws a filled diamond marker sized by lockEnabled, centred either on a given point or on the
 * centre of the first rectangle given. The outline is drawn only when the appearance supplies one.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class TemplateResolver : DialogToken
	{
		internal TemplateResolver(int width, int height) : base(width, height)
		{
		}

		internal override void DisconnectFile(System.Drawing.Graphics graphics, int x, int y, PathVisualAppearance appearance)
		{
			using (GraphicsPath graphicsPath = this.CreateDiamondPath(x, y))
			{
				graphics.FillPath(appearance.SelectSolution, graphicsPath);
				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, graphicsPath);
				}
			}
		}

		internal override void DisconnectFile(System.Drawing.Graphics graphics, Rectangle[] rectangles, PathVisualAppearance appearance)
		{
			// Only rectangles[0] is used, with its centre found by integer halves; an empty array
			// throws before anything is drawn.
			using (GraphicsPath graphicsPath = this.CreateDiamondPath(rectangles[0].X + rectangles[0].Width / 2, rectangles[0].Y + rectangles[0].Height / 2))
			{
				graphics.FillPath(appearance.SelectSolution, graphicsPath);
				if (appearance.Outline != null)
				{
					graphics.DrawPath(appearance.Outline, graphicsPath);
				}
			}
		}

		private GraphicsPath CreateDiamondPath(int x, int y)
		{
			GraphicsPath graphicsPath = new GraphicsPath();
			graphicsPath.StartFigure();
			// Vertices go top, right, bottom, left, each half of lockEnabled from the centre; with
			// lockEnabled 10 at (20,30) they are (20,25), (25,30), (20,35) and (15,30).
			graphicsPath.AddLines(new Point[]
			{
				new Point(x, y - this.lockEnabled / 2),
				new Point(x + this.lockEnabled / 2, y),
				new Point(x, y + this.lockEnabled / 2),
				new Point(x - this.lockEnabled / 2, y)
			});
			graphicsPath.CloseFigure();
			return graphicsPath;
		}
	}
}
