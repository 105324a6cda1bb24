/*
 * Scrolls the thumbnails view by dragging with the left mouse button. A press starts panning. Each
 * move scrolls by the offset since the previous point and then stores the new point, so the scroll
 * amounts add up with no drift. A release of any button stops panning.
 */
#region

using System.Windows;
using System.Windows.Input;

#endregion

namespace MivaFen.View.Wpf
{
    internal class ThumbnailsPanAssistant : InteractionAssistant
    {
        private PdfThumbnailsView thumbnailsView;
        private bool isPanning;
        private Point lastPoint;

        /// <inheritdoc />
        internal ThumbnailsPanAssistant(PdfThumbnailsView thumbnailsView)
            : base(null)
        {
            this.thumbnailsView = thumbnailsView;
            this.isPanning = false;
        }

        /// <inheritdoc />
        internal override bool CanHandleMouse(Point point, MouseButton button)
        {
            // Accepts every point and button, so this assistant handles all mouse input sent to
            // it.
            return true;
        }

        /// <inheritdoc />
        internal override void OnMouseDown(PageContainer layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (button == MouseButton.Left)
            {
                this.isPanning = true;
                this.lastPoint = viewPoint;
            }
        }

        /// <inheritdoc />
        internal override void OnMouseMove(PageContainer layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            if (this.isPanning)
            {
                // With a last point of (100,100) and a current point of (110,95), ScrollBy
                // receives (10,-5).
                double deltaX = viewPoint.X - this.lastPoint.X;
                double deltaY = viewPoint.Y - this.lastPoint.Y;
                this.thumbnailsView.ScrollBy(deltaX, deltaY);
                this.lastPoint = viewPoint;
            }
        }

        /// <inheritdoc />
        internal override void OnMouseUp(PageContainer layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            // Cleared for any button, not only the left one that started the pan.
            this.isPanning = false;
        }
    }
}
