using System;
using System.Linq;
using MivaFen.View.Annotations;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Class that represents line thumb control that allow to move entire line.
    /// </summary>
    internal class FileCollection : Thumb
    {
        #region Fields

        /// <summary>
        /// Reference to the adorned outline info that holds this thumb.
        /// </summary>
        private OutlineType _adornedOutlineInfo;

        /// <summary>
        /// Determines whether next action is log action or action that must modify annotation.
        /// </summary>
        private bool _isNextLogAction;

        /// <summary>
        /// Line start.
        /// </summary>
        private Point _lineStart;

        /// <summary>
        /// Line end.
        /// </summary>
        private Point _lineEnd;

        /// <summary>
        /// Line thumb line.
        /// </summary>
        private Path _path;

        /// <summary>
        /// Container for hold visual children.
        /// </summary>
        protected VisualCollection _container;

        #endregion Fields

        #region Constructor

        /// <summary>
        /// Initializes new instance of the LineThumb class.
        /// </summary>
        /// <param name="adornedOutlineInfo">The adorned outline info that holds this thumb.</param>
        /// <param name="moveThumbAppereance">The move thumb appearance.</param>
        /// <param name="isNextLogAction">Determines whether next action is log action or action that must modify annotation.</param>
        internal FileCollection(OutlineType adornedOutlineInfo, PathVisualAppearance moveThumbAppereance, bool isNextLogAction)
        {
            // The collection parents the path so it takes part in layout and hit testing;
            // VisualChildrenCount and GetVisualChild expose it.
            _container = new VisualCollection(this);
            _path = new Path();
            _path.Fill = moveThumbAppereance.Fill;
            // With no outline, the slot is drawn with its fill only.
            if (moveThumbAppereance.Outline != null)
            {
                _path.Stroke = moveThumbAppereance.Outline.Brush;
                _path.StrokeThickness = moveThumbAppereance.Outline.Thickness;
                _path.StrokeDashArray = moveThumbAppereance.Outline.DashStyle.Dashes;
            }

            _container.Add(_path);

            // The flag is kept per thumb, so a thumb built as a log thumb ignores only its own
            // first button release.
            _adornedOutlineInfo = adornedOutlineInfo;
            _isNextLogAction = isNextLogAction;
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// Returns a number that represents count of the visual elements in a collection.
        /// </summary>
        protected override int VisualChildrenCount { get { return _container.Count; } }

        #endregion

        #region Methods

        /// <summary>
        /// Set line start and line end.
        /// </summary>
        /// <param name="lineStart">Line start.</param>
        /// <param name="lineEnd">Line end.</param>
        internal void FindStub(Point lineStart, Point lineEnd)
        {
            // Only stores the points; the slot geometry is rebuilt from them in ArrangeOverride,
            // so a layout pass must follow for a change to show.
            _lineStart = lineStart;
            _lineEnd = lineEnd;
        }

        /// <summary>
        /// Create line slot.
        /// </summary>
        /// <param name="start">Line start.</param>
        /// <param name="end">Line end.</param>
        /// <param name="tickness">Line slot thickness.</param>
        private Point[] PublishConnection(Point start, Point end, double tickness)
        {
            Point s1 = new Point();
            Point e1 = new Point();
            Point s2 = new Point();
            Point e2 = new Point();

            // Vertical and horizontal lines are handled apart so the general branch never divides
            // by zero: the equal-Y case would make end.Y - start.Y zero there.
            if (start.X == end.X)
            {
                s1.X = start.X - tickness / 2;
                s1.Y = start.Y;
                s2.X = start.X + tickness / 2;
                s2.Y = start.Y;

                e1.X = end.X - tickness / 2;
                e1.Y = end.Y;
                e2.X = end.X + tickness / 2;
                e2.Y = end.Y;
            }
            else if (start.Y == end.Y)
            {
                s1.Y = start.Y - tickness / 2;
                s1.X = start.X;
                s2.Y = start.Y + tickness / 2;
                s2.X = start.X;

                e1.Y = end.Y - tickness / 2;
                e1.X = end.X;
                e2.Y = end.Y + tickness / 2;
                e2.X = end.X;
            }
            else
            {
                // k1 is the slope of the perpendicular, -dx/dy. The offset (dw, dh) has length
                // tickness / 2 along it. Example: start (0,0), end (4,4), tickness 10 gives k1 =
                // -1, dw ≈ 3.54, dh ≈ -3.54.
                double k1 = (start.X - end.X) / (end.Y - start.Y);
                double dw = tickness / Math.Sqrt(1 + k1 * k1) * 0.5;
                double dh = k1 * dw;

                s1.X = start.X - dw;
                s1.Y = start.Y - dh;
                s2.X = start.X + dw;
                s2.Y = start.Y + dh;

                e1.X = end.X - dw;
                e1.Y = end.Y - dh;
                e2.X = end.X + dw;
                e2.Y = end.Y + dh;
            }

            // If start and end coincide, the vertical branch runs and yields a zero-length band.
            return new Point[] { s1, e1, e2, s2 };
        }

        /// <summary>
        /// Overrides the VisualChild property and returns the child at the specified index from a collection of child elements.
        /// </summary>
        /// <param name="index">The zero-based index of the requested child element in the collection.</param>
        /// <returns>The child element at the specified index.</returns>
        protected override Visual GetVisualChild(int index)
        {
            return _container[index];
        }

        /// <summary>
        /// When overridden in a derived class, positions child elements and determines a size for a System.Windows.FrameworkElement derived class.
        /// </summary>
        /// <param name="finalSize">The final area within the parent that this object should use to arrange itself and its children.</param>
        /// <returns>The actual size that is used after the element is arranged in layout.</returns>
        protected override Size ArrangeOverride(Size finalSize)
        {
            // Assumes the adorned element's action is a TeltanexSerializer holding a line
            // annotation; this thumb is only meaningful for line annotations.
            PdfVisualLineAnnotation visualLineAnnotation = (_adornedOutlineInfo.RemoveAction as TeltanexSerializer).DeleteIcon as PdfVisualLineAnnotation;
            double borderShift = 0;
            if (visualLineAnnotation.Line != null)
            {
                // Converts the line width from points to screen pixels at the current zoom, then
                // adds 4 so the slot stays grabbable around thin lines. Example: zoom 100, width
                // 2, dpi 96 gives 2 * 96 / 72 + 4 ≈ 6.67. With no Line the thickness stays 0 and
                // the slot collapses onto the line.
                borderShift = _adornedOutlineInfo.RemoveAction.ReplaceSelection.Zoom / 100 * visualLineAnnotation.Line.Width * _adornedOutlineInfo.RemoveAction.ReplaceSelection.ActiveDpi / 72 + 4;
            }

            PathGeometry pathGeometry = new PathGeometry();
            Point[] lineSlot = PublishConnection(_lineStart, _lineEnd, borderShift);
            PathFigure pathFigure = new PathFigure();
            pathFigure.IsFilled = true;
            pathFigure.IsClosed = true;
            pathFigure.StartPoint = lineSlot[0];
            // The slot edges are added unstroked, so only the fill marks the grab area.
            pathFigure.Segments.Add(new LineSegment(lineSlot[1], false));
            pathFigure.Segments.Add(new LineSegment(lineSlot[2], false));
            pathFigure.Segments.Add(new LineSegment(lineSlot[3], false));
            pathGeometry.Figures.Add(pathFigure);
            // A second, stroked figure draws the line itself on top of the slot.
            PathFigure pathFigureLine = new PathFigure();
            pathFigureLine.StartPoint = _lineStart;
            pathFigureLine.Segments.Add(new LineSegment(_lineEnd, true));
            pathGeometry.Figures.Add(pathFigureLine);
            _path.Data = pathGeometry;

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Raises thumb's LeftMouseButtonUp routed event.
        /// </summary>
        /// <param name="e">Argument that represent event data.</param>
        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // The first release after a log-action construction is swallowed once; only later
            // releases can act on the selection.
            if (_isNextLogAction)
            {
                _isNextLogAction = false;
            }
            else if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            {
                SymbolHelper selectedAnnotationAdorner = _adornedOutlineInfo.RemoveAction as SymbolHelper;
                (selectedAnnotationAdorner.ReplaceSelection.InteractionHandler as OptionsHelper).SplitAssistant(selectedAnnotationAdorner, false);
                e.Handled = true;
            }
        }

        #endregion Methods
    }
}
