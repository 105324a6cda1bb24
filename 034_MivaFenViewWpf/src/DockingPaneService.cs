/*
 * Thumb whose shape is a Path, drawn as a small filled diamond each time it is arranged.
 */
namespace MivaFen.View.Wpf
	{
	internal class DockingPaneService : AssemblyOptions
		{
		internal DockingPaneService(PathVisualAppearance designer) : base(designer)
			{
			}

		protected override System.Windows.Shapes.Shape BatchBuild()
			{
			return new System.Windows.Shapes.Path();
			}

		/// <summary>
		/// The geometry is rebuilt on every arrange pass and does not depend on finalSize.
		/// </summary>
		protected override System.Windows.Size ArrangeOverride(System.Windows.Size finalSize)
			{
			// With integer division delta / 2 is 6, giving corners (6,0), (12,6), (6,12) and
			// (0,6): a 12 by 12 diamond.
			int delta = 12;
			System.Windows.Media.PathGeometry r_geom = new System.Windows.Media.PathGeometry();
			System.Windows.Media.PathFigure r_figure = new System.Windows.Media.PathFigure();

			r_figure.IsFilled = true;
			// Closing the figure adds the last edge from (0,6) back to (6,0).
			r_figure.IsClosed = true;
			r_figure.StartPoint = new System.Windows.Point(delta / 2, 0);
			r_figure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(delta, delta / 2), true));
			r_figure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(delta / 2, delta), true));
			r_figure.Segments.Add(new System.Windows.Media.LineSegment(new System.Windows.Point(0, delta / 2), true));
			r_geom.Figures.Add(r_figure);

			(this.userDataAvailable as System.Windows.Shapes.Path).Data = r_geom;

			return base.ArrangeOverride(finalSize);
			}
		}
	}
