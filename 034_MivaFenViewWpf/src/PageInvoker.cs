using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Implements rectangle selection tool
    /// </summary>
    internal class PageInvoker : ComponentStream
    {
        /// <summary>
        /// Keep selection shape flag
        /// </summary>
        private bool keepSelection;

        /// <summary>
        /// Start point
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// End point
        /// </summary>
        private Point endPoint;

        /// <summary>
        /// Selection rectangle
        /// </summary>
        private Rect selection;

        /// <summary>
        /// Flag for selection invoke
        /// </summary>
        private bool raiseSelection;

        /// <summary>
        /// Work shape
        /// </summary>
        protected Shape dataHandle;

        /// <summary>
        /// Last point flag
        /// </summary>
        protected bool lastNode;

        /// <summary>
        /// Initializes new instance of the selection tool
        /// </summary>
        /// <param name="pdfViewer">Pdf viewer to attach to.</param>
        /// <param name="appearance">Selection appearance.</param>
        /// <param name="keepSelection">True to keep selection shape after mouse up.</param>
        internal PageInvoker(PdfDocumentView pdfViewer, PathVisualAppearance appearance, bool keepSelection)
            : base(pdfViewer)
        {
            this.keepSelection = keepSelection;

            dataHandle = new Rectangle();

            if (appearance.Outline != null)
            {
                dataHandle.Stroke = appearance.Outline.Brush;
                dataHandle.StrokeThickness = appearance.Outline.Thickness;
                dataHandle.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                // DashStyle is read without a null check, so the outline pen must carry a dash
                // style.
                dataHandle.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            dataHandle.Fill = appearance.Fill;

            // A right click on a kept selection raises the selection event again; the handler is
            // removed in the deactivation method.
            dataHandle.MouseRightButtonUp += OnSelectionRightButtonUp;

            selection = new Rect();

            raiseSelection = true;
        }
        /// <summary>
        /// Selection rectangle
        /// </summary>
        internal Rect DisableBookmark
        {
            get { return selection; }
        }
        /// <summary>
        /// Result flag
        /// </summary>
        internal bool CloneStore
        {
            get { return raiseSelection; }
            set { raiseSelection = value; }
        }
        /// <summary>
        /// Adds selection shape to visual tree
        /// </summary>
        private void AddSelectionShape(Shape shape)
        {
            int shapeIndex = JoinRegistry.Children.Add(shape);
        }
        /// <summary>
        /// Removes selection shape from visual tree
        /// </summary>
        private void RemoveSelectionShape(Shape shape)
        {
            // This removes by reference, so removing a shape that is not on the canvas does
            // nothing, unlike the base tool's remove-last method.
            JoinRegistry.Children.Remove(shape);
        }
        /// <summary>
        /// Raises selection event when right mouse button is released over selection
        /// </summary>
        private void OnSelectionRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // This uses the page stored at the last press, so a selection must have been made
            // before a right click.
            PdfVisualRectangle convertredSelection = propStoreDisposed.EnableRegistry(selection);
            PdfRectangleSelectEventArgs selectArgs = new PdfRectangleSelectEventArgs(propStoreDisposed.ReduceDevice, selection, convertredSelection);

            filterMap.GenerateFunction(selectArgs);
        }
        /// <summary>
        /// Returns true if tool call render after invoke
        /// </summary>
        internal override bool IncreaseClient(Point location, MouseButton button)
        {
            if (startPoint.X != endPoint.X || startPoint.Y != endPoint.Y)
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
            // The page is stored even for presses off a page or with another button, which
            // replaces the page used by a right click on the selection.
            propStoreDisposed = pdfPage;

            if (button == MouseButton.Left)
            {
                if (pdfPage != null)
                {
                    if (keepSelection)
                    {
                        // A kept selection from earlier is removed first, so only one selection
                        // shape is ever on the canvas.
                        RemoveSelectionShape(dataHandle);
                    }

                    lastNode = true;
                    // Capturing the mouse keeps the release arriving even if the pointer leaves
                    // the view.
                    bool captured = filterMap.PagesView.CaptureMouse();
                    startPoint = location;
                    AddSelectionShape(dataHandle);
                    SetSelectionBounds(startPoint, startPoint);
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
                endPoint = location;
                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    // With the restriction on, the clipped point replaces the raw one assigned
                    // just above.
                    endPoint = HidePackage(location);
                }
                SetSelectionBounds(startPoint, endPoint);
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
                filterMap.PagesView.ReleaseMouseCapture();
                lastNode = false;

                endPoint = location;
                if (filterMap.RestrictAnnotationsToVisiblePageArea)
                {
                    endPoint = HidePackage(location);
                }
                SetSelectionBounds(startPoint, endPoint);
                // The selection shape stays visible after release only when the tool was created
                // to keep it.
                if (!keepSelection)
                {
                    RemoveSelectionShape(dataHandle);
                }

                // Zero-area selections are ignored, and raising the event can be switched off
                // through the result flag.
                if (selection.Width > 0)
                {
                    if (selection.Height > 0)
                    {
                        if (raiseSelection)
                        {
                            PdfVisualRectangle convertredSelection = propStoreDisposed.EnableRegistry(selection);
                            PdfRectangleSelectEventArgs selectArgs = new PdfRectangleSelectEventArgs(propStoreDisposed.ReduceDevice, selection, convertredSelection);

                            filterMap.ClearXmlFile(selectArgs);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Invitie when change happened in tool active state
        /// </summary>
        internal override void DeleteForm()
        {
            dataHandle.MouseRightButtonUp -= OnSelectionRightButtonUp;
            // Detach the handler and take the shape off when the tool changes, so no stale
            // selection stays behind.
            RemoveSelectionShape(dataHandle);
        }
        /// <summary>
        /// Sets selection location and size
        /// </summary>
        private void SetSelectionBounds(Point start, Point end)
        {
            // Normalises the corners so the selection always has an origin at the top left and a
            // size that is not negative.
            selection.X = start.X;
            double width = end.X - start.X;
            if (width < 0)
            {
                selection.X = end.X;
                width = -width;
            }
            selection.Width = width;

            selection.Y = start.Y;
            double height = end.Y - start.Y;
            if (height < 0)
            {
                selection.Y = end.Y;
                height = -height;
            }
            selection.Height = height;

            Canvas.SetLeft(dataHandle, selection.X);
            Canvas.SetTop(dataHandle, selection.Y);
            dataHandle.Width = selection.Width;
            dataHandle.Height = selection.Height;
        }
    }
}
