/*
 * Diamond handle style: each handle is drawn as a closed four-point path around a center point. It
 * is filled with the brush from vapp.UnregisterDirectory and outlined when a pen is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace MivaFen.View.Win
{
	internal class BookmarkDesigner : ActionResolver
	{
        internal BookmarkDesigner(int x, int y)
            : base(x, y)
        {
        }

        internal override void CheckWindow(Graphics graphics, int cx, int cy, PathVisualAppearance vapp)
        {
            using (GraphicsPath gp = this.RegisterOutline(cx, cy))
            {
                graphics.FillPath(vapp.UnregisterDirectory, gp);
                if (vapp.Outline != null)
                {
                    graphics.DrawPath(vapp.Outline, gp);
                }
            }
        }

        internal override void CheckWindow(Graphics graphics, Rectangle[] rects, PathVisualAppearance vapp)
        {
            // Centers the diamond on rects[0]; a handle at (114, 38, 12, 12) gives center (120,
            // 44).
            using (GraphicsPath gp = this.RegisterOutline(rects[0].X + rects[0].Width / 2, rects[0].Y + rects[0].Height / 2))
            {
                graphics.FillPath(vapp.UnregisterDirectory, gp);
                if (vapp.Outline != null)
                {
                    graphics.DrawPath(vapp.Outline, gp);
                }
            }
        }

        /// <summary>
        /// Vertices lie radius / 2 above, right of, below and left of the center, using integer
        /// division, so radius 12 gives a diamond 12 pixels across and radius 7 gives 6. The caller
        /// disposes the returned path.
        /// </summary>
        private GraphicsPath RegisterOutline(int cx, int cy)
        {
            GraphicsPath gp = new GraphicsPath();
            gp.StartFigure();
            gp.AddLines(new Point[] { new Point(cx, cy - this.radius / 2), new Point(cx + this.radius / 2, cy),
                    new Point(cx, cy + this.radius / 2), new Point(cx - this.radius / 2, cy) });
            gp.CloseFigure();

            return gp;
        }
    }
}
