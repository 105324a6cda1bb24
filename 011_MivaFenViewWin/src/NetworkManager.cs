/*
 * Draws a diamond marker. AddDomain builds a closed four-point GraphicsPath around a centre, and
 * both EnableWindow overloads fill it with the FormatGroup brush and stroke it with the Outline
 * pen when one is set. Each path is created for one call and disposed by its using block once
 * drawing ends.
 */
using System.Drawing;
using MivaFen.View;

namespace MivaFen.View.Win
{
    internal class NetworkManager : DeviceEventArgs
    {
        #region Constructors
        internal NetworkManager(int x, int y)
            : base(x, y)
        {
        }
        #endregion

        #region DeviceVisualAppearance
        internal override void EnableWindow(Graphics graphics, int x, int y, PathVisualAppearance visualAppearance)
        {
            using (System.Drawing.Drawing2D.GraphicsPath path = AddDomain(x, y))
            {
                graphics.FillPath(visualAppearance.FormatGroup, path);
                if (visualAppearance.Outline != null)
                {
                    graphics.DrawPath(visualAppearance.Outline, path);
                }
            }
        }

        internal override void EnableWindow(Graphics graphics, System.Drawing.Rectangle[] rectangles, PathVisualAppearance visualAppearance)
        {
            // Only the centre of rectangles[0] is used, not its size. A rectangle at (10, 20)
            // sized 30 by 40 gives centre (25, 40), and the diamond keeps its fontList size.
            using (System.Drawing.Drawing2D.GraphicsPath path = AddDomain(rectangles[0].X + rectangles[0].Width / 2, rectangles[0].Y + rectangles[0].Height / 2))
            {
                graphics.FillPath(visualAppearance.FormatGroup, path);
                if (visualAppearance.Outline != null)
                {
                    graphics.DrawPath(visualAppearance.Outline, path);
                }
            }
        }
        #endregion

        private System.Drawing.Drawing2D.GraphicsPath AddDomain(int x, int y)
        {
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();

            path.StartFigure();

            // The points run top, right, bottom, left, each fontList/2 from the centre. Because of
            // integer division, a fontList of 13 gives a half-size of 6 and a 12-pixel diamond.
            path.AddLines(new System.Drawing.Point[] { new System.Drawing.Point(x, y - fontList / 2), new System.Drawing.Point(x + fontList / 2, y), new System.Drawing.Point(x, y + fontList / 2), new System.Drawing.Point(x - fontList / 2, y) });

            path.CloseFigure();

            return path;
        }
    }
}
