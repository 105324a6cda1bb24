/*
 * Supplies the handle used on a selected circle annotation. The adorner's EditStore override
 * returns a DiamondThumb, which shapes its Path into a small diamond every time it is arranged.
 */
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    internal class SelectedCircleAnnotationAdorner : MemoryLoader
    {
        internal SelectedCircleAnnotationAdorner(OutlineType outlineType, int count, bool flag) : base(outlineType, count, flag) { }

        internal override Thumb EditStore(PathVisualAppearance appearance)
        {
            return new DiamondThumb(appearance);
        }
    }

    internal class DiamondThumb : StubInvoker
    {
        internal DiamondThumb(PathVisualAppearance appearance) : base(appearance) { }

        /// <summary>
        /// Supplies a Path so that the arrange step can give it diamond geometry.
        /// </summary>
        protected override Shape EnableControl()
        {
            return new Path();
        }

        /// <summary>
        /// Rebuilds the diamond on each arrange pass. With size 12, the integer halves give corners
        /// (6,0), (12,6), (6,12) and (0,6), closed and filled. The geometry is assigned to the Path
        /// held in previousName before normal arrangement.
        /// </summary>
        protected override Size ArrangeOverride(Size finalSize)
        {
            int size = 12;
            PathGeometry geometry = new PathGeometry();
            PathFigure figure = new PathFigure();

            figure.IsFilled = true;
            figure.IsClosed = true;
            figure.StartPoint = new Point(size / 2, 0);
            figure.Segments.Add(new LineSegment(new Point(size, size / 2), true));
            figure.Segments.Add(new LineSegment(new Point(size / 2, size), true));
            figure.Segments.Add(new LineSegment(new Point(0, size / 2), true));

            geometry.Figures.Add(figure);

            (previousName as Path).Data = geometry;

            return base.ArrangeOverride(finalSize);
        }
    }
}
