/*
 * A rubber-band rectangle selection drawn as a WPF Rectangle on the SearchSymbol canvas. A left
 * press on a page captures the mouse on PagesView, fixes the start point and adds the shape. Each
 * move sets the end point, limited through Register when RestrictAnnotationsToVisiblePageArea is
 * set, and resizes the shape. Release frees the capture, finishes the rectangle and, if it has
 * area and raiseSelectEvent is set, passes PdfRectangleSelectEventArgs to CloneDockingPane. A
 * right-button release on the shape sends the same kind of arguments to FindControl, and
 * AllocateBuilder unhooks that handler and removes the shape.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Annotations;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class StreamScope : ClientToken
    {
        /// <summary>
        /// True keeps the shape on the canvas after release until the next press or
        /// AllocateBuilder; false removes it at release.
        /// </summary>
        private bool keepSelection;

        private Point startPoint;
        private Point endPoint;
        /// <summary>
        /// Always normalized to non-negative width and height, whichever way the pointer was
        /// dragged.
        /// </summary>
        private Rect selectionRect;
        private bool raiseSelectEvent;

        protected Shape addressInstance;
        /// <summary>
        /// True only between a left press on a non-null page and the next release; moves and
        /// releases do nothing at other times.
        /// </summary>
        protected bool managerInitialized;

        internal StreamScope(PdfDocumentView view, PathVisualAppearance appearance, bool keepSelection)
            :
            base(view)
        {
            this.keepSelection = keepSelection;

            this.addressInstance = new Rectangle();
            // With no outline the shape has no stroke and shows only its fill.
            if (appearance.Outline != null)
            {
                this.addressInstance.Stroke = appearance.Outline.Brush;
                this.addressInstance.StrokeThickness = appearance.Outline.Thickness;
                this.addressInstance.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                this.addressInstance.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }
            this.addressInstance.Fill = appearance.Fill;
            // Subscribed once here and unsubscribed only in AllocateBuilder.
            this.addressInstance.MouseRightButtonUp += new MouseButtonEventHandler(OnShapeMouseRightButtonUp);
            this.selectionRect = new Rect();
            this.raiseSelectEvent = true;
        }

        /// <summary>
        /// Rect is a struct, so callers get a copy of the last normalized rectangle.
        /// </summary>
        internal Rect DeletePane
        {
            get { return this.selectionRect; }
        }

        internal bool GenerateCommand
        {
            get { return this.raiseSelectEvent; }
            set { this.raiseSelectEvent = value; }
        }

        private void AddShape(Shape shape)
        {
            int index = this.SearchSymbol.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            this.SearchSymbol.Children.Remove(shape);
        }

        private void OnShapeMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Uses the page recorded by the last press and the rectangle from the last update.
            PdfVisualRectangle visualRectangle = this.dataAvailable.FindDeployment(this.selectionRect);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(this.dataAvailable.SplitSelection, this.selectionRect, visualRectangle);

            this.dataLength.FindControl(args);
        }

        internal override bool QuoteCommand(Point position, System.Windows.Input.MouseButton button)
        {
            // After a drag (start differs from end), the left button yields false and other
            // buttons true; with no drag every button yields true.
            if (this.startPoint.X != this.endPoint.X || this.startPoint.Y != this.endPoint.Y)
            {
                return button != System.Windows.Input.MouseButton.Left;
            }
            else
            {
                return true;
            }
        }

        internal override void SplitSelection(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            base.SplitSelection(pageView, position, pagePosition, button);

            // Recorded for every press, whatever the button and even when the page is null.
            this.dataAvailable = pageView;

            if (button == System.Windows.Input.MouseButton.Left)
            {
                if (pageView != null)
                {
                    if (this.keepSelection)
                    {
                        // Removing the kept shape first stops it being added twice, since a WPF
                        // element already in a panel's children cannot be added again.
                        this.RemoveShape(this.addressInstance);
                    }

                    this.managerInitialized = true;

                    // Capture keeps move and release events coming to the view while the pointer
                    // leaves it.
                    bool captured = this.dataLength.PagesView.CaptureMouse();

                    this.startPoint = position;
                    this.endPoint = position;

                    this.AddShape(this.addressInstance);

                    // Starts as a zero-size rectangle at the press point.
                    this.UpdateSelectionRect(this.startPoint, this.startPoint);
                }
            }
        }

        internal override void DeployBuilder(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            base.DeployBuilder(pageView, position, pagePosition, button);

            if (this.managerInitialized)
            {
                this.endPoint = position;

                if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
                {
                    // The end point is replaced by what Register returns for the position.
                    this.endPoint = this.Register(position);
                }

                this.UpdateSelectionRect(this.startPoint, this.endPoint);
            }
        }

        internal override void OpenEmulator(ConnectionEditor pageView, Point position, Point pagePosition, System.Windows.Input.MouseButton button)
        {
            base.OpenEmulator(pageView, position, pagePosition, button);

            if (!this.managerInitialized)
            {
                return;
            }

            this.dataLength.PagesView.ReleaseMouseCapture();

            // Cleared before the event is raised, so later moves no longer resize the rectangle.
            this.managerInitialized = false;

            this.endPoint = position;

            if (this.dataLength.RestrictAnnotationsToVisiblePageArea)
            {
                this.endPoint = this.Register(position);
            }

            this.UpdateSelectionRect(this.startPoint, this.endPoint);

            if (!this.keepSelection)
            {
                this.RemoveShape(this.addressInstance);
            }

            // Both sides must be positive: a click without movement or a purely horizontal or
            // vertical drag raises nothing.
            if (this.selectionRect.Width > 0 && this.selectionRect.Height > 0)
            {
                if (this.raiseSelectEvent)
                {
                    PdfVisualRectangle visualRectangle = this.dataAvailable.FindDeployment(this.selectionRect);
                    PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(this.dataAvailable.SplitSelection, this.selectionRect, visualRectangle);

                    this.dataLength.CloneDockingPane(args);
                }
            }
        }

        internal override void AllocateBuilder()
        {
            this.addressInstance.MouseRightButtonUp -= new MouseButtonEventHandler(OnShapeMouseRightButtonUp);
            this.RemoveShape(this.addressInstance);
        }

        /// <summary>
        /// Example: start (50,40) and end (20,70) give X=20, width 30, Y=40, height 30, and the
        /// shape is placed and sized to match.
        /// </summary>
        private void UpdateSelectionRect(Point start, Point end)
        {
            this.selectionRect.X = start.X;
            double dWidth = end.X - start.X;
            if (dWidth < 0)
            {
                this.selectionRect.X = end.X;
                dWidth = -dWidth;
            }
            this.selectionRect.Width = dWidth;

            this.selectionRect.Y = start.Y;
            double dHeight = end.Y - start.Y;
            if (dHeight < 0)
            {
                this.selectionRect.Y = end.Y;
                dHeight = -dHeight;
            }
            this.selectionRect.Height = dHeight;

            Canvas.SetLeft(this.addressInstance, this.selectionRect.X);
            Canvas.SetTop(this.addressInstance, this.selectionRect.Y);
            this.addressInstance.Width = this.selectionRect.Width;
            this.addressInstance.Height = this.selectionRect.Height;
        }
    }
}
