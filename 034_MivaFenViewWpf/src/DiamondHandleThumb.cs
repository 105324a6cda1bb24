/*
 * Draws a resize handle as a small diamond. CreateShape returns an empty Path, and ArrangeOverride
 * gives that Path a closed outline with four vertices before handing layout back to the base
 * class.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;

namespace MivaFen.View.Wpf
{
	internal class DiamondHandleThumb : ShapeHandleThumb
	{
        internal DiamondHandleThumb(PathVisualAppearance appearance) : base(appearance) { }

		protected override Shape CreateShape()
		{
			// initialize a diamond
			return new Path();
		}

		/// <summary>
		/// The geometry is rebuilt on each arrange and set on the Path from CreateShape.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
            // The size is fixed and ignores finalSize. With integer division size / 2 is 6, so the
            // vertices are (6,0), (12,6), (6,12) and (0,6).
            var size = 12;

            var geometry = new PathGeometry();

            var figure = new PathFigure();
            figure.IsFilled = true;
            // IsClosed adds the edge from (0,6) back to the start point, which is why only three
            // segments are listed for four sides.
            figure.IsClosed = true;
            figure.StartPoint = new System.Windows.Point(size / 2, 0);
            figure.Segments.Add(new LineSegment(new System.Windows.Point(size, size / 2), true));
            figure.Segments.Add(new LineSegment(new System.Windows.Point(size / 2, size), true));
            figure.Segments.Add(new LineSegment(new System.Windows.Point(0, size / 2), true));

            geometry.Figures.Add(figure);

            (m_shape as Path).Data = geometry;

			return base.ArrangeOverride(finalSize);
		}
	}
}
