/*
 * Lets the mouse drag the thumbnails view: ReplaceWindow starts a pan on a left-button press,
 * RebuildToolbox passes each movement's offset to ListImage while panning, and CleanMenuItem ends
 * it whatever the button.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MivaFen.View.Win
{
    internal class StubAttribute : LineQueue
    {
        private PdfThumbnailsView thumbnailsView;

        private bool isPanning;

        private Point lastMousePoint;

        internal StubAttribute(PdfThumbnailsView view) : base(null)
        {
            thumbnailsView = view;

            isPanning = false;
        }

        /// <summary>
        /// Accepts every point and button combination.
        /// </summary>
        internal override bool ConnectImage(Point mousePoint, MouseButtons mouseButtons)
        {
            return true;
        }

        internal override void ReplaceWindow(ToolboxAttribute mainWindow, Point mousePoint, MouseButtons mouseButtons)
        {
            if (mouseButtons == MouseButtons.Left)
            {
                isPanning = true;
                lastMousePoint = mousePoint;
            }
        }

        internal override void RebuildToolbox(ToolboxAttribute mainWindow, Point mousePoint, MouseButtons mouseButtons)
        {
            if (isPanning)
            {
                // Example: last point (10,20) and current point (14,17) give dx 4 and dy -3.
                int dx = mousePoint.X - lastMousePoint.X;
                int dy = mousePoint.Y - lastMousePoint.Y;

                thumbnailsView.ListImage(dx, dy);

                // Moving the anchor makes each call pass only the step since the previous move,
                // not the total since the press.
                lastMousePoint = mousePoint;
            }
        }

        internal override void CleanMenuItem(ToolboxAttribute mainWindow, Point mousePoint, MouseButtons mouseButtons)
        {
            isPanning = false;
        }
    }
}
