using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.Inspector
{
	/// <summary>
	/// Draws a diamond marker, filled and then outlined only when an outline pen is set.
	/// </summary>
	internal class DiamondHandles : SelectionHandles
	{
		internal DiamondHandles(int width, int height) : base(width, height)
		{
		}

		
		internal override void DrawHandles(System.Drawing.Graphics graphics, int x, int y, AddinList model)
		{
			using (GraphicsPath p = HidePartition(x, y))
			{
				graphics.FillPath(model.EditConfig, p);
				if (model.AttachDrive != null)
				{
					graphics.DrawPath(model.AttachDrive, p);
				}
			}
		}
		internal override void DrawHandles(System.Drawing.Graphics graphics, Rectangle[] ss, AddinList model)
		{
			// The centre is taken from the first rectangle.
			var p = HidePartition(ss[0].X + ss[0].Width / 2, ss[0].Y + ss[0].Height / 2);
			try
			{
				graphics.FillPath(model.EditConfig, p);
				if (model.AttachDrive != null)
				{
					graphics.DrawPath(model.AttachDrive, p);
				}
			}
			finally
			{
				p?.Dispose();
			}
		}

		// not like the other two from bgSetting, command skin pattern is different, so cannot put this function in base

		private GraphicsPath HidePartition(int x, int y)
		{
			var p = new GraphicsPath();
			p.StartFigure();
			p.AddLines(new Point[]
			           {
			           	new Point(x, y - lineAvailable / 2),  new Point(x + lineAvailable / 2, y),
			           	new Point(x, y + lineAvailable / 2),  new Point(x - lineAvailable / 2, y),
			           });
			p.CloseFigure();
			return p;
		}
	}
}
