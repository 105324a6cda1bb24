/*
 * Draws a rubber-band rectangle on the view's canvas and reports it as a selection. ClearQueue, on
 * a left press with a controller, captures the mouse, records the anchor and adds the shape.
 * DetachReference reshapes the rectangle only while captured. UncheckToolbar releases capture,
 * fixes the final rectangle and, if it has area and RenderEnabled is on, raises the view's
 * selection-finished event with the canvas rectangle and the controller's PDF form of it.
 * Right-clicking the shape raises the selection-select event for the current rectangle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    internal class ProjectAttribute : PackageTable
    {
        /// <summary>
        /// Stroke settings are copied only when an outline exists. Fill must be a WPF Brush or
        /// null, because any other type fails the cast.
        /// </summary>
        internal ProjectAttribute(PdfDocumentView node, PathVisualAppearance appearance, bool useUser) : base(node)
        {
            _useUser = useUser;
            _shape = new System.Windows.Shapes.Rectangle();

            if (appearance.Outline != null)
            {
                _shape.Stroke = appearance.Outline.Brush;
                _shape.StrokeThickness = appearance.Outline.Thickness;
                _shape.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                _shape.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            _shape.Fill = (Brush)appearance.Fill;
            _shape.MouseRightButtonUp += new MouseButtonEventHandler(OnMouseRightButtonUp);

            _rect = new Rect();
            _renderCurrent = true;
        }

        /// <summary>
        /// Current rectangle in canvas coordinates, with width and height never negative.
        /// </summary>
        internal Rect Selection
        {
            get
            {
                return _rect;
            }
        }

        /// <summary>
        /// When false, a release still updates the rectangle but raises no finished event.
        /// </summary>
        internal bool RenderEnabled
        {
            get
            {
                return _renderCurrent;
            }
            set
            {
                _renderCurrent = value;
            }
        }

        private void AddShape(Shape shape)
        {
            this.View.Children.Add(shape);
        }

        private void RemoveShape(Shape shape)
        {
            this.View.Children.Remove(shape);
        }

        /// <summary>
        /// Uses the rectangle as last built, with no size check, and the controller from the latest
        /// press.
        /// </summary>
        private void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            PdfVisualRectangle rect = _pageSetup.ProcessVector(_rect);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(_pageSetup.Page, _rect, rect);
            _global.DoSelectionSelect(args);
        }

        /// <summary>
        /// Returns false only when the pointer moved since the press and the button is left;
        /// otherwise returns true.
        /// </summary>
        internal override bool EnableGroup(Point mouseCurrentWin, MouseButton activeButton)
        {
            if (_anchor.X != _mouseMove.X || _anchor.Y != _mouseMove.Y)
            {
                return activeButton != MouseButton.Left;
            }

            return true;
        }

        internal override void ClearQueue(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {
            base.ClearQueue(controller, cameraTransform, anchor, activeButton);

            // The controller is replaced on every press, even a non-left press or one with a null
            // controller.
            _pageSetup = controller;

            if (activeButton == MouseButton.Left && controller != null)
            {
                if (_useUser)
                {
                    // In kept mode the shape is still on the canvas from the last selection, and
                    // WPF refuses to add an element that is already a child.
                    RemoveShape(_shape);
                }

                _captured = true;
                _global.View.CaptureMouse();
                _anchor = cameraTransform;
                _mouseMove = cameraTransform;
                AddShape(_shape);
                // Passing the anchor as both corners gives a zero-size rectangle, so the old
                // selection disappears at once.
                EnableRest(_anchor, _anchor);
            }
        }

        internal override void DetachReference(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {
            base.DetachReference(controller, cameraTransform, anchor, activeButton);

            if (_captured)
            {
                _mouseMove = cameraTransform;
                if (_global.RestrictAnnotationsToVisiblePageArea)
                {
                    // Only the moving corner is clamped to the page, and the anchor keeps its
                    // press position.
                    _mouseMove = PrintStub(cameraTransform);
                }
                EnableRest(_anchor, _mouseMove);
            }
        }

        internal override void UncheckToolbar(NodeFactory controller, Point cameraTransform, Point anchor, MouseButton activeButton)
        {
            base.UncheckToolbar(controller, cameraTransform, anchor, activeButton);

            if (_captured)
            {
                this._global.View.ReleaseMouseCapture();
                _captured = false;
                _mouseMove = cameraTransform;

                if (_global.RestrictAnnotationsToVisiblePageArea)
                {
                    _mouseMove = PrintStub(cameraTransform);
                }

                EnableRest(_anchor, _mouseMove);

                // In kept mode the shape stays visible after release and is removed on the next
                // press instead.
                if (!_useUser)
                {
                    RemoveShape(_shape);
                }

                // A click without a drag gives zero width or height and raises nothing.
                if (_rect.Width > 0 && _rect.Height > 0 && _renderCurrent)
                {
                    PdfVisualRectangle rect = _pageSetup.ProcessVector(_rect);
                    PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(_pageSetup.Page, _rect, rect);
                    _global.DoSelectionFinished(args);
                }
            }
        }

        internal override void SelectToolbox()
        {
            _shape.MouseRightButtonUp -= new MouseButtonEventHandler(OnMouseRightButtonUp);
            RemoveShape(_shape);
        }

        /// <summary>
        /// Orders the two corners so width and height come out positive, then moves and sizes the
        /// shape to match. For example, anchor (50,40) and pointer (20,100) give X 20, Y 40, width
        /// 30 and height 60.
        /// </summary>
        private void EnableRest(Point starkTemplate, Point mainWin)
        {
            _rect.X = starkTemplate.X;
            double width = mainWin.X - starkTemplate.X;

            if (width < 0)
            {
                _rect.X = mainWin.X;
                width = -width;
            }

            _rect.Width = width;

            _rect.Y = starkTemplate.Y;
            double height = mainWin.Y - starkTemplate.Y;

            if (height < 0)
            {
                _rect.Y = mainWin.Y;
                height = -height;
            }

            _rect.Height = height;

            Canvas.SetLeft(_shape, _rect.X);
            Canvas.SetTop(_shape, _rect.Y);
            _shape.Width = _rect.Width;
            _shape.Height = _rect.Height;
        }

        protected Shape _shape;
        private bool _useUser;
        private bool _renderCurrent;
        private Rect _rect;
        private Point _anchor;
        private Point _mouseMove;
        /// <summary>
        /// True from a left press with a controller until the matching release.
        /// </summary>
        protected bool _captured;
    }
}
