/*
 * Thumb that draws itself as a filled diamond. FindCondition supplies a Shapes.Path, and every
 * arrange pass rebuilds the path's geometry before handing layout to the base class.
 */
using Controls = System.Windows.Controls;
using Primitives = System.Windows.Controls.Primitives;
using Media = System.Windows.Media;
using Shapes = System.Windows.Shapes;
using System.Windows;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
    internal class DiskToken : ImageSet
    {
        internal DiskToken(PathVisualAppearance appearance) :
            base(appearance)
        {
        }

        protected override Shapes.Shape FindCondition()
        {
            return new Shapes.Path();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Integer halves give 6 for a side of 12, so the figure runs (6,0), (12,6), (6,12),
            // (0,6) and closes back, a diamond inside a 12 by 12 box.
            int sectionLength = 12;
            PathGeometry geometry = new PathGeometry();
            PathFigure pathFigure = new PathFigure();
            pathFigure.IsFilled = true;
            pathFigure.IsClosed = true;
            pathFigure.StartPoint = new Point(sectionLength / 2, 0);
            pathFigure.Segments.Add(new LineSegment(new Point(sectionLength, sectionLength / 2), true));
            pathFigure.Segments.Add(new LineSegment(new Point(sectionLength / 2, sectionLength), true));
            pathFigure.Segments.Add(new LineSegment(new Point(0, sectionLength / 2), true));
            geometry.Figures.Add(pathFigure);

            (this.queryToken as Shapes.Path).Data = geometry;

            return base.ArrangeOverride(finalSize);
        }
    }
}
