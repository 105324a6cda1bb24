using System.Windows.Forms;

namespace MivaFen.View.Win
{
    // represent a class that scrolls the thumbnails view by dragging with the left mouse button
    class StubResolver : ComponentType
    {
        // the PdfThumbnailsView object
        private PdfThumbnailsView thumbnailsView;

        // specify whether dragging is in progress
        private bool isDragging;

        // the last mouse position
        private System.Drawing.Point lastLocation;

        // initialize new instance of StubResolver class
        internal StubResolver(PdfThumbnailsView view) : base(null)
        {
            thumbnailsView = view;
            this.isDragging = false;
        }

        // the TestNetwork method
        internal override bool TestNetwork(System.Drawing.Point location, MouseButtons buttons)
        {
            // Every location and button is accepted, so this tool claims the mouse anywhere over
            // the thumbnails view.
            return true;
        }

        // starts dragging when the left button is pressed
        internal override void ListPartition(ActivatorStream pageHost, System.Drawing.Point location, MouseButtons buttons)
        {
            // Only the left button starts a drag; other buttons leave isDragging false, so later
            // moves do nothing.
            if (buttons == MouseButtons.Left)
            {
                isDragging = true;
                lastLocation = location;
            }
        }

        // moves the view by the mouse offset while dragging
        internal override void AddAction(ActivatorStream pageHost, System.Drawing.Point location, MouseButtons buttons)
        {
            if (isDragging)
            {
                // The offset is taken from the previous move event, not from the press point, so
                // each call passes only the step since the last move.
                int offsetX = location.X - lastLocation.X;
                int offsetY = location.Y - lastLocation.Y;

                thumbnailsView.ShowTreeNode(offsetX, offsetY);

                // Updating here keeps offsets incremental; without it each move would add the
                // whole distance since the press again.
                lastLocation = location;
            }
        }

        // stops dragging
        internal override void HideCommand(ActivatorStream pageHost, System.Drawing.Point location, MouseButtons buttons)
        {
            // Releasing any button ends the drag, even one that did not start it.
            isDragging = false;
        }
    }
}
