/*
 * Supplies a diamond-shaped Thumb appearance: PolyDesigner draws it, and BaseDesigner and
 * FormDesigner each return a new PolyDesigner from NewAppearance, passing their constructor
 * arguments unchanged to their bases.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MivaFen.View.Wpf
{
    internal class PolyDesigner : NodeDesigner
    {
        /// <summary>
        /// Returns a Path; ArrangeOverride casts AppearanceShape to Path to set its Data.
        /// </summary>
        protected override Shape ConnectPath()
        {
            return new Path();
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Integer division gives 6, so the corners are (6,0), (12,6), (6,12) and (0,6), a
            // diamond filling a 12 by 12 box.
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
            (AppearanceShape as Path).Data = geometry;

            return base.ArrangeOverride(finalSize);
        }

        internal PolyDesigner(PathVisualAppearance path)
            : base(path)
        {
        }
    }

    internal class BaseDesigner : MenuItemList
    {
        internal BaseDesigner(FileAttribute panel, int index, bool IsFirst)
            : base(panel, index, IsFirst)
        {
        }

        internal override Thumb NewAppearance(PathVisualAppearance path)
        {
            return new PolyDesigner(path);
        }
    }

    internal class FormDesigner : PackageManager
    {
        internal FormDesigner(FileAttribute panel, int index, bool IsFirst)
            : base(panel, index, IsFirst)
        {
        }

        internal override Thumb NewAppearance(PathVisualAppearance path)
        {
            return new PolyDesigner(path);
        }
    }
}
