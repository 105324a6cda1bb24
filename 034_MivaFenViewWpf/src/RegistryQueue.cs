using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Base class for rectangle based annotation tools
    /// </summary>
    internal class RegistryQueue : DatabaseConverter
    {
        /// <summary>
        /// Work shape
        /// </summary>
        protected Shape dataHandle;

        /// <summary>
        /// Last point flag
        /// </summary>
        protected bool lastNode;

        /// <summary>
        /// Initializes new instance of the rectangle based annotation tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        /// <param name="appearance">Annotation appearance.</param>
        /// <param name="shape">Work shape.</param>
        internal RegistryQueue(PdfDocumentView pdfViewer, PathVisualAppearance appearance, Shape shape)
            : base(pdfViewer)
        {
            parentHandler = appearance;

            if (appearance.Outline != null)
            {
                shape.Stroke = appearance.Outline.Brush;
                shape.StrokeThickness = appearance.Outline.Thickness;
                // DashStyle is read without a null check, so the outline pen must carry a dash
                // style.
                shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            shape.Fill = appearance.Fill;

            dataHandle = shape;
        }
        /// <summary>
        /// Returns true if tool call render after invoke
        /// </summary>
        internal override bool IncreaseClient(Point location, MouseButton button)
        {
            if (firstTimer.X != reasonSet.X || firstTimer.Y != reasonSet.Y)
            {
                return button != MouseButton.Left;
            }
            else
            {
                return true;
            }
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
            base.ReduceDevice(pdfPage, location, pageLocation, button);

            if (button == MouseButton.Left)
            {
                if (pdfPage != null)
                {
                    lastNode = true;
                    // The mouse is captured so the release is still seen if the pointer leaves the
                    // page view during the drag.
                    filterMap.PagesView.CaptureMouse();
                    ClearSelection(dataHandle);
                    // Starts the preview as a zero-sized shape at the press point.
                    ReduceToolbox(firstTimer, firstTimer);
                }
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
            base.RebuildClient(pdfPage, location, pageLocation, button);
            if (lastNode)
            {
                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    reasonSet = HidePackage(location);
                }

                ReduceToolbox(firstTimer, reasonSet);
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
            base.RebuildBitmap(pdfPage, location, pageLocation, button);
            if (lastNode)
            {
                // Capture is released and the flag cleared first, so a second release does
                // nothing.
                filterMap.PagesView.ReleaseMouseCapture();
                lastNode = false;

                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    reasonSet = HidePackage(location);
                    // The page end point is clipped only here, on release; during the drag only
                    // the view preview is clipped.
                    windowCount = EnableVector(pageLocation);
                }

                ReduceToolbox(firstTimer, reasonSet);
                // The preview is removed before the annotation is built, whatever its size.
                AttachSelection(dataHandle);

                // A click or a drag along one axis only gives a zero width or height, and then no
                // annotation is made.
                if (queryMap.Width > 0)
                {
                    if (queryMap.Height > 0)
                    {
                        CloseXmlFile();
                    }
                }

                // Forget the page once the drag is finished.
                propStoreDisposed = null;
            }
        }
        /// <summary>
        /// Called when rectangle should be created
        /// </summary>
        protected virtual void CloseXmlFile()
        {
        }
        /// <summary>
        /// Sets annotation location and size
        /// </summary>
        /// <param name="start">Selection start.</param>
        /// <param name="end">Selection end.</param>
        protected virtual void ReduceToolbox(Point start, Point end)
        {
            ExtractDrive(start, end);

            // The preview is placed in canvas coordinates taken from the normalised view
            // rectangle.
            Canvas.SetLeft(dataHandle, queryMap.X);
            Canvas.SetTop(dataHandle, queryMap.Y);
            dataHandle.Width = queryMap.Width;
            dataHandle.Height = queryMap.Height;
        }
    }
}
