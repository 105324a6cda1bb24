/*
 * Handle whose shape is a Path drawn as a 12 by 12 diamond; the geometry is rebuilt on each
 * arrange pass before the base arrangement runs.
 */
using System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;
using MivaFen.View.Helpers;

namespace MivaFen.View.Wpf
{
    internal class NetworkLoader : ActivatorFactory
    {
        internal NetworkLoader(PathVisualAppearance appearance) :
            base(appearance)
        {
        }

        /// <summary>
        /// Supplies an empty Path as the handle's shape; its geometry is set during arrangement.
        /// </summary>
        protected override Shape SearchTextFile()
        {
            return new Path();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            int markerHeight = 12;

            PathGeometry pathGeometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure();
            pathFigure.IsFilled = true;
            pathFigure.IsClosed = true;
            // With markerHeight 12, integer division gives 6, so the closed figure runs through
            // (6,0), (12,6), (6,12) and (0,6). These are the midpoints of a 12 by 12 square's
            // sides, and together they form a filled diamond.
            pathFigure.StartPoint = new Point(markerHeight / 2, 0);
            pathFigure.Segments.Add(new LineSegment(new Point(markerHeight, markerHeight / 2), true));
            pathFigure.Segments.Add(new LineSegment(new Point(markerHeight / 2, markerHeight), true));
            pathFigure.Segments.Add(new LineSegment(new Point(0, markerHeight / 2), true));

            pathGeometry.Figures.Add(pathFigure);

            (valuesEnabled as Path).Data = pathGeometry;

            return base.ArrangeOverride(finalSize);
        }
    }
}
