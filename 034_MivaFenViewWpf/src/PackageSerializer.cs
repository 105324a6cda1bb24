using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MivaFen.Annotations;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements rubber stamp annotation tool
    /// </summary>
    internal class PackageSerializer : DatabaseConverter
    {
        /// <summary>
        /// Initializes new instance of the rubber stamp annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        internal PackageSerializer(PdfDocumentView pdfViewer)
            : base(pdfViewer)
        {
            parentHandler = pdfViewer.DefaultRubberStampAnnotationAppearance;
        }
        /// <summary>
        /// Returns true if tool call render after invoke
        /// </summary>
        internal override bool IncreaseClient(Point location, MouseButton button)
        {
            // Stamps are placed on a single click, so no drag state is kept.
            return button != MouseButton.Left;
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
            base.RebuildBitmap(pdfPage, location, pageLocation, button);

            // A release outside any page makes no stamp, and the stored page is still cleared
            // after.
            if (pdfPage != null)
            {
                // store page information
                propStoreDisposed = pdfPage;

                // pdf rubber stamp annotation
                PdfRubberStampAnnotation annotation = new PdfRubberStampAnnotation();

                // Only the start point is set from the release; the end point comes from earlier
                // mouse events, so the rectangle's size rests on state this method does not set.
                generatorList = pageLocation;
                SearchGroup(annotation);

                // stamp name sets to default name, required when page rotated
                annotation.StampName = annotation.StampName;

                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    PdfVisualRectangle visibleRectangle = annotation.VisualRectangle;

                    // The stamp is moved back inside the page edges without changing its size.
                    // Example: a page 600 wide with a stamp at Left 550 and Width 100 moves to
                    // Left 500.
                    if (visibleRectangle.Left + visibleRectangle.Width > pdfPage.ReduceDevice.Page.Width)
                    {
                        visibleRectangle.Left = pdfPage.ReduceDevice.Page.Width - visibleRectangle.Width;
                    }

                    if (visibleRectangle.Top + visibleRectangle.Height > pdfPage.ReduceDevice.Page.Height)
                    {
                        visibleRectangle.Top = pdfPage.ReduceDevice.Page.Height - visibleRectangle.Height;
                    }

                    annotation.VisualRectangle = visibleRectangle;
                }

                double opacity = 1;

                // Only the fill alpha sets the stamp opacity; the fill colour itself is not used.
                if (QuoteNetwork(parentHandler, out opacity) != null)
                {
                    annotation.Opacity = opacity;
                }

                ClearXmlFile(annotation);
            }

            // Clearing the page after every release stops a later conversion from using a stale
            // page.
            propStoreDisposed = null;
        }
    }
}
