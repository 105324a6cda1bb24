/*
 * A drag-to-select rectangle tool built on TreeNodeOptions. A left press with a non-null sender
 * captures the mouse on valuesMap.PagesView, stores the press point and adds one reused Rectangle
 * to JoinResource. Each later move updates the end point and redraws. The release ends capture,
 * redraws once more and, when the rectangle has positive width and height and FindLine is true,
 * passes PdfRectangleSelectEventArgs to valuesMap.ReduceTreeNode. A right-button release on the
 * shape sends the same kind of arguments to valuesMap.FormatIcon. The _optionsCollection flag
 * links press, moves and release, so these events must come in that order.
 */
namespace MivaFen.View.Wpf
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using MivaFen.Graphics;



    internal class ComponentSettings : TreeNodeOptions
    {

        /// <summary>
        /// When true, the shape stays on the canvas after release until the next left press removes
        /// it; when false, it is removed at release.
        /// </summary>
        private bool _isSelectionEnabled = false;
        private Point _startPoint = new Point();
        private Point _endPoint = new Point();
        private Rect _selectionRect = new Rect();
        private bool _raiseSelectionEvent = false;
        /// <summary>
        /// The one Rectangle reused for every drag; the constructor sets its stroke and fill once
        /// from the appearance.
        /// </summary>
        protected System.Windows.Shapes.Shape _fontInitialized = null;
        /// <summary>
        /// True only between a handled left press and its release; CleanStore and HideControl
        /// ignore input while it is false.
        /// </summary>
        protected bool   _optionsCollection   = false;

        internal ComponentSettings(PdfDocumentView visual, PathVisualAppearance appearance, bool isSelectionEnabled) : base(visual)
        {

            _isSelectionEnabled = isSelectionEnabled;

            _fontInitialized = new System.Windows.Shapes.Rectangle();
            // Outline is optional; without it no stroke settings are applied, only the fill.
            if (appearance.Outline != null)
            {
                _fontInitialized.Stroke = appearance.Outline.Brush;
                _fontInitialized.StrokeThickness = appearance.Outline.Thickness;

                _fontInitialized.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
                _fontInitialized.StrokeDashOffset = appearance.Outline.DashStyle.Offset;
            }

            _fontInitialized.Fill = (System.Windows.Media.Brush)appearance.Fill;

            _fontInitialized.MouseRightButtonUp += new MouseButtonEventHandler(OnShapeMouseRightButtonUp);

            _raiseSelectionEvent = true;
        }

        internal Rect CopyAspect
        {
            get { return _selectionRect; }
        }

        internal bool FindLine
        {
            get { return _raiseSelectionEvent; }
            set { _raiseSelectionEvent = value; }
        }

        #region UI

        private void AddShape(System.Windows.Shapes.Shape shape)
        {
            JoinResource.Children.Add(shape);
        }

        private void RemoveShape(System.Windows.Shapes.Shape shape)
        {
            JoinResource.Children.Remove(shape);
        }

        private void OnShapeMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            PdfVisualRectangle visual = managerInstance.CleanDeployment(_selectionRect);
            PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(managerInstance.EnableDockingPane, _selectionRect, visual);

            valuesMap.FormatIcon(args);
        }
        #endregion

        /// <summary>
        /// Returns false only after a left-button drag whose end differs from its start; a click
        /// that did not move, or any other button, returns true. Example: start (10,10), end
        /// (40,25) with Left gives false.
        /// </summary>
        internal override bool EnableDockingPane(Point point, System.Windows.Input.MouseButton button)
        {
            if ((_startPoint.X != _endPoint.X) || (_startPoint.Y != _endPoint.Y))
            {
                return button != MouseButton.Left;
            }

            return true;
        }

        #region Events

        internal override void BuildReference(StoreLayout sender, Point p, Point actualPoint, System.Windows.Input.MouseButton button)
        {
            base.BuildReference(sender, p, actualPoint, button);

            // Stored on every press, even a null one, so the release and right-click handlers use
            // the StoreLayout of the latest press.
            managerInstance = sender;

            if (button == MouseButton.Left)
            {
                if (sender != null)
                {
                    if (_isSelectionEnabled)
                    {
                        // With selection enabled, the previous shape is still a child here;
                        // removing it first stops AddShape below from adding an element that
                        // already has a parent, which WPF rejects.
                        RemoveShape(_fontInitialized);
                    }

                    _optionsCollection = true;

                    bool captured = valuesMap.PagesView.CaptureMouse();

                    _startPoint = p;
                    _endPoint = p;

                    AddShape(_fontInitialized);
                    UpdateSelectionRectangle(_startPoint, _startPoint);
                }
            }
        }

        internal override void CleanStore(StoreLayout sender, Point p, Point actualPoint, System.Windows.Input.MouseButton button)
        {
            base.CleanStore(sender, p, actualPoint, button);

            if (_optionsCollection)
            {
                _endPoint = p;

                if (valuesMap.RestrictAnnotationsToVisiblePageArea)
                    _endPoint = HideResource(p);

                UpdateSelectionRectangle(_startPoint, _endPoint);
            }
        }

        internal override void HideControl(StoreLayout sender, Point p, Point actualPoint, System.Windows.Input.MouseButton button)
        {
            base.HideControl(sender, p, actualPoint, button);

            if (!_optionsCollection)
                return;

            valuesMap.PagesView.ReleaseMouseCapture();
            _optionsCollection = false;

            _endPoint = p;

            if (valuesMap.RestrictAnnotationsToVisiblePageArea)
                _endPoint = HideResource(p);

            UpdateSelectionRectangle(_startPoint, _endPoint);

            if (!_isSelectionEnabled)
            {
                RemoveShape(_fontInitialized);
            }

            // A plain click, or a purely horizontal or vertical drag, gives zero width or height
            // and raises nothing.
            if (_selectionRect.Width > 0)
                if (_selectionRect.Height > 0)
                    if (_raiseSelectionEvent)
                    {
                        PdfVisualRectangle visual = managerInstance.CleanDeployment(_selectionRect);
                        PdfRectangleSelectEventArgs args = new PdfRectangleSelectEventArgs(managerInstance.EnableDockingPane, _selectionRect, visual);

                        valuesMap.ReduceTreeNode(args);
                    }
        }

        internal override void AddSymbol()
        {
            // A new delegate for the same instance method compares equal to the old one, so this
            // removes the handler added in the constructor.
            _fontInitialized.MouseRightButtonUp -= new MouseButtonEventHandler(OnShapeMouseRightButtonUp);
            RemoveShape(_fontInitialized);
        }

        /// <summary>
        /// Turns two corners into a rectangle with non-negative size and moves the shape onto it.
        /// Example: p1 (50,80) and p2 (20,100) give X 20, Width 30, Y 80, Height 20.
        /// </summary>
        private void UpdateSelectionRectangle(Point p1, Point p2)
        {
            _selectionRect.X = p1.X;
            double dx = p2.X - p1.X;
            if (dx < 0)
            {
                _selectionRect.X = p2.X;
                dx = -dx;
            }
            _selectionRect.Width = dx;

            _selectionRect.Y = p1.Y;
            double dy = p2.Y - p1.Y;
            if (dy < 0)
            {
                _selectionRect.Y = p2.Y;
                dy = -dy;
            }
            _selectionRect.Height = dy;

            Canvas.SetLeft(_fontInitialized, _selectionRect.X);
            Canvas.SetTop(_fontInitialized, _selectionRect.Y);

            _fontInitialized.Width = _selectionRect.Width;
            _fontInitialized.Height = _selectionRect.Height;
        }

        #endregion


    }
}
