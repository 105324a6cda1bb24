/*
 * Pans the view while the left button is held, sending the movement since the previous point to
 * rootCategory.SearchVector. DisposeWindow arms isPanning, AttachFunction sends the deltas, and
 * BatchBuildProject clears the flag for any button.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Input;

    internal class ServerScope : DriveAttribute
    {
        private bool isPanning;

        private Point lastPoint;

        internal ServerScope(PdfDocumentView view) 
            : base(view)
        {
            this.isPanning = false;
        }

        /// <summary>
        /// Returns true for every point and button.
        /// </summary>
        internal override bool CloneStub(Point point, MouseButton button)
        {
            return true;
        }

        internal override void DisposeWindow(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            if (button == MouseButton.Left)
            {
                this.isPanning = true;
                // Stored as the base for the first delta of the drag.
                this.lastPoint = point;
            }
        }

        internal override void AttachFunction(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            if (this.isPanning)
            {
                // Deltas are taken from the previous move, not the press point, so each call pans
                // one step; from (100,100) to (90,105) it passes -10 and 5.
                var deltaX = point.X - this.lastPoint.X;
                var deltaY = point.Y - this.lastPoint.Y;

                this.rootCategory.SearchVector(deltaX, deltaY);
                // Updating the base after each step keeps the movement from being applied again on
                // the next move.
                this.lastPoint = point;
            }
        }

        internal override void BatchBuildProject(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            this.isPanning = false;
        }
    }
}
