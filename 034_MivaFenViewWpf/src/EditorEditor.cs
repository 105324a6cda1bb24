/*
 * Draws a rubber-band rectangle over the pages while the left button is dragged and reports the
 * finished rectangle to the owning view. DisposeWindow starts a drag by capturing the mouse and
 * adding the shape, AttachFunction resizes it on every move, and BatchBuildProject releases the
 * capture and raises the selection event. The nextColor flag links these three calls, so moves and
 * releases are ignored unless a left-button start on a page came first. A right-click on the shape
 * reports the last stored rectangle again through a separate callback.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using MivaFen.Graphics;

    /// <summary>
    /// Keeps one Rectangle for its whole life and moves it between the drag handlers instead of
    /// creating a new shape per drag.
    /// </summary>
    internal class EditorEditor : DriveAttribute
    {
        // Fields
        private bool keepVisible;
        /// <summary>
        /// Raw drag corners in the coordinates passed to the handlers; either one can be the
        /// top-left.
        /// </summary>
        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Normalised copy of the two corners with non-negative Width and Height, rebuilt by
        /// UpdateSelection.
        /// </summary>
        private Rect selectionRect;
        /// <summary>
        /// When false, the selection callback is skipped at release, but the right-click callback
        /// still fires.
        /// </summary>
        private bool raiseSelectEvent;

        // Fields 2
        protected Shape categoryInstance;
        /// <summary>
        /// True only between a left-button start on a page and the next release; move and release
        /// handlers do nothing while it is false.
        /// </summary>
        protected bool nextColor;

        internal EditorEditor(
            PdfDocumentView view, 
            PathVisualAppearance appearance, 
            bool keepVisible) : base(view)
        {
            this.keepVisible = keepVisible;
            this.categoryInstance = new Rectangle();
            // The outline is optional, so a null Outline leaves the stroke unset and only the fill
            // is drawn.
            if (appearance.Outline != null)
            {
                this.categoryInstance.Stroke = appearance.Outline.Brush;
                this.categoryInstance.StrokeThickness = appearance.Outline.Thickness;
                this.categoryInstance.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                this.categoryInstance.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            this.categoryInstance.Fill = (Brush)appearance.Fill;
            // Unsubscribed in DisposeProject so the long-lived shape does not keep calling this
            // instance.
            this.categoryInstance.MouseRightButtonUp += this.OnShapeRightButtonUp;
            this.selectionRect = new Rect();
            this.raiseSelectEvent = true;
        }

        internal Rect SortProcess
        {
            get { return this.selectionRect; }
        }

        internal bool DeployControl
        {
            get { return this.raiseSelectEvent; }
            set { this.raiseSelectEvent = value; }
        }

        private void AddShape(Shape shape)
        {
            var index = this.PublishAspect.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            this.PublishAspect.Children.Remove(shape);
        }

        /// <summary>
        /// Sends the rectangle from the last drag, mapped through the stored page, to
        /// FormatConnection; it relies on nameDisposed set by an earlier drag start.
        /// </summary>
        private void OnShapeRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            var pageRectangle = this.nameDisposed.LoadToolbox(this.selectionRect);
            var eventArgs = new PdfRectangleSelectEventArgs(this.nameDisposed.DisposeOptions, this.selectionRect, pageRectangle);
            this.rootCategory.FormatConnection(eventArgs);
        }

        /// <summary>
        /// Returns false only when the drag has non-zero size and the button is Left; a zero-size
        /// drag or any other button gives true.
        /// </summary>
        internal override bool CloneStub(Point point, MouseButton button)
        {
            if (this.startPoint.X != this.endPoint.X || this.startPoint.Y != this.endPoint.Y)
            {
                return button != MouseButton.Left;
            }

            return true;
        }

        internal override void DisposeWindow(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            base.DisposeWindow(page, point, viewPoint, button);

            // Stored even when null so the release and right-click handlers map the rectangle
            // through the page the drag began on.
            this.nameDisposed = page;
            if (button == MouseButton.Left && page != null)
            {
                // With keepVisible the shape stays on the canvas after the last drag, so it is
                // taken off first; adding it while it is still a child would fail.
                if (this.keepVisible)
                {
                    this.RemoveShape(this.categoryInstance);
                }

                this.nextColor = true;
                var captured = this.rootCategory.PagesView.CaptureMouse();
                this.startPoint = point;
                this.endPoint = point;
                this.AddShape(this.categoryInstance);
                // Starts the shape at zero size at the press point so no stale rectangle from the
                // previous drag shows.
                this.UpdateSelection(this.startPoint, this.startPoint);
            }
        }

        internal override void AttachFunction(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            base.AttachFunction(page, point, viewPoint, button);
            if (this.nextColor)
            {
                this.endPoint = point;
                // When the view restricts annotations to the visible page area, the corner comes
                // from base.CloneConfig instead of the raw point.
                if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
                {
                    this.endPoint = base.CloneConfig(point);
                }

                this.UpdateSelection(this.startPoint, this.endPoint);
            }
        }

        internal override void BatchBuildProject(
            GroupDictionary page, 
            Point point, 
            Point viewPoint, 
            MouseButton button)
        {
            base.BatchBuildProject(page, point, viewPoint, button);
            // A release with no matching left-button start on a page ends here without touching
            // capture or the shape.
            if (!this.nextColor)
            {
                return;
            }

            this.rootCategory.PagesView.ReleaseMouseCapture();
            this.nextColor = false;
            this.endPoint = point;

            if (this.rootCategory.RestrictAnnotationsToVisiblePageArea)
            {
                this.endPoint = CloneConfig(point);
            }

            this.UpdateSelection(this.startPoint, this.endPoint);
            // Without keepVisible the shape disappears at release; with it, the shape stays until
            // the next drag or disposal.
            if (!this.keepVisible)
            {
                this.RemoveShape(this.categoryInstance);
            }

            // A selection is reported only if both sides are positive, so a plain click or a
            // purely horizontal or vertical drag raises nothing.
            if (this.selectionRect.Width > 0)
            {
                if (this.selectionRect.Height > 0 && this.raiseSelectEvent)
                {
                    var pageRectangle = this.nameDisposed.LoadToolbox(this.selectionRect);
                    var eventArgs = new PdfRectangleSelectEventArgs(
                        this.nameDisposed.DisposeOptions, 
                        this.selectionRect, 
                        pageRectangle);
                    this.rootCategory.ListRegistry(eventArgs);
                }
            }
        }

        internal override void DisposeProject()
        {
            this.categoryInstance.MouseRightButtonUp -= this.OnShapeRightButtonUp;
            this.RemoveShape(this.categoryInstance);
        }

        /// <summary>
        /// Orders each axis so the rectangle always grows right and down, then places the shape to
        /// match; for example start (50,40) and end (10,70) give X=10, Width=40, Y=40, Height=30.
        /// </summary>
        private void UpdateSelection(Point start, Point end)
        {
            this.selectionRect.X = start.X;
            var width = end.X - start.X;
            if (width < 0)
            {
                this.selectionRect.X = end.X;
                width = -width;
            }

            this.selectionRect.Width = width;
            this.selectionRect.Y = start.Y;
            var height = end.Y - start.Y;
            if (height < 0)
            {
                this.selectionRect.Y = end.Y;
                height = -height;
            }

            this.selectionRect.Height = height;
            Canvas.SetLeft(this.categoryInstance, this.selectionRect.X);
            Canvas.SetTop(this.categoryInstance, this.selectionRect.Y);
            this.categoryInstance.Width = this.selectionRect.Width;
            this.categoryInstance.Height = this.selectionRect.Height;
        }
    }
}
