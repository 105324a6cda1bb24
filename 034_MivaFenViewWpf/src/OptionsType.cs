/*
 * Draws a rubber-band selection rectangle over the thumbnails view while the left mouse button is
 * dragged. On press it captures the mouse, converts the point into content coordinates and adds a
 * rectangle shape built from a PathVisualAppearance. Each move and the release resize that shape
 * and pass the current corners to the view's SelectionManager. The release also drops the capture
 * and removes the shape. activeCategory holds the dragging state between these calls, so moves and
 * releases are ignored unless a left press came first.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    internal class OptionsType : TreeNodeOptions
    {
        private PdfThumbnailsView thumbnailsView;
        private Point startPoint;
        private Point endPoint;
        private Rect selectionRect;
        private bool selectionEnabled;
        /// <summary>
        /// Preview rectangle shown during the drag; its stroke and fill are copied from the
        /// appearance in the constructor.
        /// </summary>
        protected Shape fontInitialized;
        /// <summary>
        /// True from a left-button press until the matching release.
        /// </summary>
        protected bool activeCategory;

        /// <inheritdoc />
        internal OptionsType(PdfThumbnailsView thumbnailsView, PathVisualAppearance appearance)
            : base(null)
        {
            this.thumbnailsView = thumbnailsView;
            this.fontInitialized = new Rectangle();
            if (appearance.Outline != null)
            {
                this.fontInitialized.Stroke = appearance.Outline.Brush;
                this.fontInitialized.StrokeThickness = appearance.Outline.Thickness;
                // When an outline is given, its DashStyle is read directly, so the outline pen is
                // expected to carry a dash style.
                this.fontInitialized.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                this.fontInitialized.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }
            // Fill is copied even when null, which leaves the rectangle unfilled.
            this.fontInitialized.Fill = appearance.Fill;
            this.selectionRect = new Rect();
            this.selectionEnabled = true;
        }

        /// <summary>
        /// Last computed selection rectangle in canvas coordinates, including the offset that
        /// UpdateSelection adds back.
        /// </summary>
        internal Rect CopyAspect
        {
            get
            {
                return selectionRect;
            }
        }

        internal bool FindLine
        {
            get
            {
                return selectionEnabled;
            }
            set
            {
                selectionEnabled = value;
            }
        }

        private void AddShape(Shape shape)
        {
            this.thumbnailsView.ThumbnailsView.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            this.thumbnailsView.ThumbnailsView.Children.Remove(shape);
        }

        /// <inheritdoc />
        internal override void BuildReference(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.BuildReference(layout, viewPoint, pagePoint, button);
            this.managerInstance = layout;
            if (button == MouseButton.Left)
            {
                this.activeCategory = true;
                // Mouse capture keeps move and release events arriving even when the pointer
                // leaves the thumbnails view, so the drag always ends through HideControl.
                this.thumbnailsView.ThumbnailsView.CaptureMouse();
                this.startPoint = ToContentPoint(viewPoint);
                this.endPoint = this.startPoint;
                this.AddShape(this.fontInitialized);
                // Start and end are equal here, so the first shape has zero size at the press
                // point.
                this.UpdateSelection(this.startPoint, this.startPoint);
                // The SelectionManager gets content-space corners, not view-space ones.
                this.thumbnailsView.SelectionManager.HideActivity(this.startPoint, this.endPoint);
            }
        }

        /// <inheritdoc />
        internal override void CleanStore(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.CleanStore(layout, viewPoint, pagePoint, button);
            if (this.activeCategory)
            {
                this.endPoint = this.ToContentPoint(viewPoint);
                this.UpdateSelection(this.startPoint, this.endPoint);
                this.thumbnailsView.SelectionManager.HideActivity(this.startPoint, this.endPoint);
            }
        }

        /// <inheritdoc />
        internal override void HideControl(StoreLayout layout, Point viewPoint, Point pagePoint, MouseButton button)
        {
            base.HideControl(layout, viewPoint, pagePoint, button);
            if (this.activeCategory)
            {
                // Capture is released and the flag cleared before the final update, so any later
                // move does nothing.
                this.thumbnailsView.ThumbnailsView.ReleaseMouseCapture();
                this.activeCategory = false;
                this.endPoint = this.ToContentPoint(viewPoint);
                this.UpdateSelection(this.startPoint, this.endPoint);
                this.RemoveShape(this.fontInitialized);
                this.thumbnailsView.SelectionManager.HideActivity(this.startPoint, this.endPoint);
            }
        }

        /// <inheritdoc />
        internal override void AddSymbol()
        {
            // Removes the preview shape without changing activeCategory or releasing capture.
            this.RemoveShape(this.fontInitialized);
        }

        /// <summary>
        /// The start and end arguments are not read; the rectangle is computed from the startPoint
        /// and endPoint fields, which every caller sets first.
        /// </summary>
        private void UpdateSelection(Point start, Point end)
        {
            Rect bounds = this.thumbnailsView.ContentBounds;
            this.selectionRect.X = this.startPoint.X;
            double width = this.endPoint.X - this.startPoint.X;
            if (width < 0)
            {
                this.selectionRect.X = this.endPoint.X;
                width = -width;
            }
            // This adds back the negative content offset that ToContentPoint removed. With
            // ContentBounds.X of -50, a view x of 30 is stored as 80, and the canvas left returns
            // to 30.
            if (bounds.X < 0)
            {
                this.selectionRect.X = this.selectionRect.X + bounds.X;
            }
            this.selectionRect.Width = width;
            this.selectionRect.Y = this.startPoint.Y;
            double height = this.endPoint.Y - this.startPoint.Y;
            if (height < 0)
            {
                this.selectionRect.Y = this.endPoint.Y;
                height = -height;
            }
            if (bounds.Y < 0)
            {
                this.selectionRect.Y = this.selectionRect.Y + bounds.Y;
            }
            this.selectionRect.Height = height;
            // The shape lives on a Canvas, so its position is set through the attached Left and
            // Top properties.
            Canvas.SetLeft(this.fontInitialized, this.selectionRect.X);
            Canvas.SetTop(this.fontInitialized, this.selectionRect.Y);
            this.fontInitialized.Width = this.selectionRect.Width;
            this.fontInitialized.Height = this.selectionRect.Height;
        }

        /// <summary>
        /// Only negative content offsets matter. Subtracting a negative X or Y moves the point into
        /// content space, for example view (30,10) with bounds at (-50,0) gives (80,10).
        /// </summary>
        private Point ToContentPoint(Point point)
        {
            double x = point.X;
            if (this.thumbnailsView.ContentBounds.X < 0)
            {
                x -= this.thumbnailsView.ContentBounds.X;
            }
            double y = point.Y;
            if (this.thumbnailsView.ContentBounds.Y < 0)
            {
                y -= this.thumbnailsView.ContentBounds.Y;
            }
            point = new Point(x, y);
            return point;
        }
    }
}
