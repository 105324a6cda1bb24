/*
 * XmlFileProvider, a ControlStream subclass, overrides ShowGroup so that each thumb it creates is
 * a DiamondThumb built from the given appearance. DiamondThumb supplies a Path as its shape and,
 * on every arrange pass, rebuilds that path's geometry as a filled, closed diamond inside a fixed
 * 12 by 12 box before deferring to the base arrangement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.View.Annotations;
using MivaFen.Actions;
using MivaFen.View.Actions;
using System.Windows.Automation.Peers;
using MivaFen.Annotations;
using MivaFen.Destinations;
using MivaFen.Graphics.Text;

namespace MivaFen.View.Wpf
{
	internal class XmlFileProvider : ControlStream
	{
		internal XmlFileProvider(WindowEditor editor, int index, bool isEnabled) : base(editor, index, isEnabled)
		{

		}

		/// <summary>
		/// Returns a new DiamondThumb for each call, so each appearance passed in gets its own
		/// thumb instance.
		/// </summary>
		internal override Thumb ShowGroup(PathVisualAppearance appearance)
		{
			return new DiamondThumb(appearance);
		}
	}

	internal class DiamondThumb : TextFileList
	{
		internal DiamondThumb(PathVisualAppearance appearance) : base(appearance)
		{
		}

		protected override Shape UnregisterPane()
		{
			return new Path();
		}

		/// <summary>
		/// The geometry is rebuilt on each arrange, and the finalSize passed in does not affect the
		/// diamond's size.
		/// </summary>
		protected override Size ArrangeOverride(Size finalSize)
		{
			int size = 12;

			PathGeometry geometry = new PathGeometry();
			PathFigure figure = new PathFigure();
			figure.IsFilled = true;
			figure.IsClosed = true;
			// With size 12, integer division gives 6, so the corners run (6,0), (12,6), (6,12),
			// (0,6); IsClosed draws the fourth edge back to the start.
			figure.StartPoint = new Point(size / 2, 0);
			figure.Segments.Add(new LineSegment(new Point(size, size / 2), true));
			figure.Segments.Add(new LineSegment(new Point(size / 2, size), true));
			figure.Segments.Add(new LineSegment(new Point(0, size / 2), true));

			geometry.Figures.Add(figure);

			(uriInitialized as Path).Data = geometry;

			return base.ArrangeOverride(finalSize);
		}
	}
}
