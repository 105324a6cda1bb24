/*
 * Draws a diamond-shaped vertex marker of size session, centered either on a given point or on the
 * center of the first rectangle passed in. It fills the shape with the appearance's SearchQueue
 * brush and outlines it only when an Outline pen is set. Both overloads build the path with
 * IncreaseControl and dispose it after drawing.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using MivaFen.Annotations;

namespace MivaFen.View.Win
{
    internal class SolutionQueue : BitmapType
    {
        internal SolutionQueue(int width, int height)
            : base(width, height)
        {
        }

        internal override void DisconnectView(System.Drawing.Graphics graphics, int centerX, int centerY, PathVisualAppearance vertexAppearance)
        {
            using (GraphicsPath shapePath = IncreaseControl(centerX, centerY))
            {
                graphics.FillPath(vertexAppearance.SearchQueue, shapePath);
                if (vertexAppearance.Outline != null)
                {
                    graphics.DrawPath(vertexAppearance.Outline, shapePath);
                }
            }
        }

        internal override void DisconnectView(System.Drawing.Graphics graphics, Rectangle[] clientRectangle, PathVisualAppearance vertexAppearance)
        {
            // Only the first rectangle is used, and its center is found with integer halves; X 10
            // and Width 21 give 20.
            using (GraphicsPath shapePath = IncreaseControl(clientRectangle[0].X + clientRectangle[0].Width / 2,
                                                          clientRectangle[0].Y + clientRectangle[0].Height / 2))
            {
                graphics.FillPath(vertexAppearance.SearchQueue, shapePath);
                if (vertexAppearance.Outline != null)
                {
                    graphics.DrawPath(vertexAppearance.Outline, shapePath);
                }
            }
        }

        private GraphicsPath IncreaseControl(int centerX, int centerY)
        {
            // Vertices run top, right, bottom, left, each session / 2 from the center. With center
            // (10, 10) and session 8 they are (10, 6), (14, 10), (10, 14) and (6, 10); integer
            // division turns an odd session of 7 into offsets of 3.
            GraphicsPath vertexPath = new GraphicsPath();

            vertexPath.StartFigure();
            vertexPath.AddLines(new Point[] { 
                new Point(centerX, centerY - session / 2), 
                new Point(centerX + session / 2, centerY), 
                new Point(centerX, centerY + session / 2), 
                new Point(centerX - session / 2, centerY) });
            // Closing the figure adds the edge from left back to top, so the outline is complete.
            vertexPath.CloseFigure();

            return vertexPath;
        }
    }
}
