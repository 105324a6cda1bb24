using System.Windows;
using System.Windows.Input;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements pan tool.
    /// </summary>
    internal class StubCollection : ComponentStream
    {
        /// <summary>
        /// Panning in progress flag
        /// </summary>
        private bool isPanning;

        /// <summary>
        /// Previous location
        /// </summary>
        private Point previousLocation;

        /// <summary>
        /// Initializes new instance of the pan tool.
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal StubCollection(PdfDocumentView pdfViewer)
            : base(pdfViewer)
        {
            isPanning = false;
        }
        /// <summary>
        /// Returns true if tool call render after invoke
        /// </summary>
        internal override bool IncreaseClient(Point location, MouseButton button)
        {
            // Panning always asks for a render, whatever the button.
            return true;
        }
        /// <summary>
        /// Invited when mouse is pressed down
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void ReduceDevice(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            // Only the left button starts a pan; other buttons leave the state untouched.
            if (button == MouseButton.Left)
            {
                isPanning = true;
                previousLocation = location;
            }
        }
        /// <summary>
        /// Invited when mouse is moved
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void RebuildClient(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            if (isPanning)
            {
                // The offset is measured from the last move, not from the press, so each call
                // scrolls by one small step. Example: a move from X 100 to X 112 gives 12.
                double horizontalOffset = location.X - previousLocation.X;
                double verticalOffset = location.Y - previousLocation.Y;

                filterMap.CloneAssembly(horizontalOffset, verticalOffset);

                // Reset the reference point so the next move's offset is not counted twice.
                previousLocation = location;
            }
        }
        /// <summary>
        /// Invokes when mouse button is up
        /// </summary>
        /// <param name="pdfPage">Pdf page</param>
        /// <param name="location">Mouse location</param>
        /// <param name="pageLocation">Mouse location on page</param>
        /// <param name="button">Mouse button</param>
        internal override void RebuildBitmap(XmlFileQueue pdfPage, Point location, Point pageLocation, MouseButton button)
        {
            // Releasing any button ends the pan.
            isPanning = false;
        }
    }
}
