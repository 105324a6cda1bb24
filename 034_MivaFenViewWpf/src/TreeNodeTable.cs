/*
 * A page editor variant that supplies a plain Path as its shape. On every arrange pass it gives
 * that path a fixed 12-unit diamond before the base arrangement runs.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    internal class TreeNodeTable : PageEditor
    {
        internal TreeNodeTable(PathVisualAppearance appearance)
            : base(appearance)
        {
        }

        protected override Shape HideAddin()
        {
            return new Path();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            var size = 12;
            var pathGeometry = new PathGeometry();
            var figure = new PathFigure();
            figure.IsFilled = true;
            figure.IsClosed = true;
            // Integer halves give points (6,0), (12,6), (6,12) and (0,6), a closed, filled diamond
            // touching the middle of each side of a 12 by 12 box.
            figure.StartPoint = new Point(size / 2, 0);
            figure.Segments.Add(new LineSegment(new Point(size, size / 2), true));
            figure.Segments.Add(new LineSegment(new Point(size / 2, size), true));
            figure.Segments.Add(new LineSegment(new Point(0, size / 2), true));
            pathGeometry.Figures.Add(figure);
            (firstFont as Path).Data = pathGeometry;
            return base.ArrangeOverride(finalSize);
        }
    }
}
