/*
 * Shows a drag preview over an element: a 30%-opaque live snapshot of the element as the adorner's
 * only child, framed by an outline in the system highlight colour, with two more outlines stepped
 * down and right when relative positioning is on. Update records a pixel offset and asks the
 * owning AdornerLayer to refresh. GetDesiredTransform then adds that offset after the layer's own
 * transform, so the whole preview follows the drag without being laid out again.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    internal class PdfDragEffectAdorner : Adorner
    {
        private Boolean relativePositioning;
        private readonly Rectangle adornment;
        private double x;
        private double y;
        private ConnectionEditor visualizerView;
        private String positionProperty;

        internal PdfDragEffectAdorner(UIElement adornedElement, Boolean relativePositioning):base(adornedElement)
        {
            this.relativePositioning = relativePositioning;
            // The brush paints a live copy of the adorned element, and the rectangle is sized once
            // from the element's RenderSize at construction.
            VisualBrush visual = new VisualBrush(adornedElement);
            visual.Opacity = 0.3;

            Rectangle rect = new Rectangle();
            rect.Width = adornedElement.RenderSize.Width;
            rect.Height = adornedElement.RenderSize.Height;
            rect.Fill = visual;
            this.adornment = rect;
        }

        /// <summary>
        /// There is exactly one visual child, the snapshot rectangle, which is why GetVisualChild
        /// ignores the index.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return 1; }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // The frame is sized from the element's DesiredSize, not from the snapshot rectangle,
            // and uses a 1.5-unit pen.
            Rect restructureFacility = new Rect(this.AdornedElement.DesiredSize);
            Pen pen = new Pen(new SolidColorBrush(SystemColors.HighlightColor), 1.5);
            drawingContext.DrawRectangle(null, pen, restructureFacility);

            // Each shadow moves the frame 3 units right and down, so a 100x40 element gets
            // outlines at (0,0), (3,3) and (6,6).
            if (this.relativePositioning)
            {
                // move first shadow
                restructureFacility.Offset(3, 3);
                drawingContext.DrawRectangle(null, pen, restructureFacility);

                // move second shadow
                restructureFacility.Offset(3, 3);
                drawingContext.DrawRectangle(null, pen, restructureFacility);
            }
        }

        protected override Size MeasureOverride(Size constraint)
        {
            this.adornment.Measure(constraint);

            return this.adornment.DesiredSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            this.adornment.Arrange(new Rect(finalSize));
            return finalSize;
        }

        protected override Visual GetVisualChild(int index)
        {
            return this.adornment;
        }

        internal void Update(double deltaX, double deltaY, ConnectionEditor view, string positionProperty)
        {
            this.x = deltaX;
            this.y = deltaY;
            this.visualizerView = view;
            this.positionProperty = positionProperty;

            // The layer asks for GetDesiredTransform again when it updates, which is how the new
            // offset takes effect; if the adorner is not in a layer yet, the values are only
            // stored.
            AdornerLayer parent = this.Parent as AdornerLayer;

            if (parent == null)
            {
                return;
            }

            parent.Update(this.AdornedElement);
        }

        public override GeneralTransform GetDesiredTransform(GeneralTransform transform)
        {
            GeneralTransformGroup result = new GeneralTransformGroup();
            result.Children.Add(base.GetDesiredTransform(transform));
            // The translation comes after the base transform, so x and y act in the layer's space;
            // Update(20, -5, ...) shifts the preview 20 right and 5 up.
            result.Children.Add(new TranslateTransform(x, y));
            return result;
        }
    }
}
