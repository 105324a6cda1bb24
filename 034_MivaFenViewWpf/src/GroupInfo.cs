/*
 * A Thumb that draws a line between two points, together with a filled quadrilateral around that
 * line. The quadrilateral's width is derived from the annotation's line width, the zoom level and
 * the DPI. The owner passes the endpoints through SearchAspect before arranging, and
 * ArrangeOverride rebuilds the geometry on every arrange pass. Its left-button release works the
 * same way as in AspectStream.
 */
namespace MivaFen.View.Wpf
{
	using System;

	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;
	using System.Windows.Shapes;

	using MivaFen.View;
	using MivaFen.View.Annotations;

	internal class GroupInfo : Thumb
	{
		private FunctionEditor view = null;

		/// <summary>
		/// When true, the next left-button release only clears this flag.
		/// </summary>
		private bool StartDragging = false;

		private Point startPoint;
		private Point endPoint;
		/// <summary>
		/// The single Path is the only visual child and is held in keywordsCache. Only its Data
		/// changes after construction.
		/// </summary>
		private Path path;

		protected VisualCollection keywordsCache;

		internal GroupInfo(FunctionEditor view, PathVisualAppearance visual, bool p)
		{
			this.keywordsCache = new VisualCollection(this);
			this.path = new Path();
			this.path.Fill = visual.Fill;

			if (visual.Outline != null)
			{
				this.path.Stroke = visual.Outline.Brush;
				this.path.StrokeThickness = visual.Outline.Thickness;
				this.path.StrokeDashArray = visual.Outline.DashStyle.Dashes;
			}

			int i = this.keywordsCache.Add(this.path);
			
			this.view = view;
			this.StartDragging = p;
		}
		
		protected override int VisualChildrenCount
		{
			get
			{
				return this.keywordsCache.Count;
			}
		}

		/// <summary>
		/// Stores the endpoints but does not invalidate layout, so the caller must set them before
		/// Arrange; ArrangeOverride reads them there.
		/// </summary>
		internal void SearchAspect(Point p1, Point p2)
		{
			this.startPoint = p1;
			this.endPoint = p2;
		}

		/// <summary>
		/// Returns the corners of a band of the given width centred on the segment p1–p2, in the
		/// order p1 side A, p2 side A, p2 side B, p1 side B. Walking them in that order traces the
		/// outline. Vertical and horizontal segments are handled separately to avoid dividing by
		/// zero. If p1 equals p2, the vertical branch runs and all four corners lie on one
		/// horizontal line.
		/// </summary>
		private Point[] GetRect(Point p1, Point p2, double width)
		{
			Point pnt1 = new Point();
			Point pnt2 = new Point();

			Point pnt3 = new Point();
			Point pnt4 = new Point();

			if (p1.X == p2.X)
			{
				pnt1.X = p1.X - width / 2;
				pnt1.Y = p1.Y;

				pnt4.X = p1.X + width / 2;
				pnt4.Y = p1.Y;

				pnt2.X = p2.X - width / 2;
				pnt2.Y = p2.Y;

				pnt3.X = p2.X + width / 2;
				pnt3.Y = p2.Y;
			}
			else if (p1.Y == p2.Y)
			{
				pnt1.Y = p1.Y - width / 2;
				pnt1.X = p1.X;

				pnt4.Y = p1.Y + width / 2;
				pnt4.X = p1.X;

				pnt2.Y = p2.Y - width / 2;
				pnt2.X = p2.X;

				pnt3.Y = p2.Y + width / 2;
				pnt3.X = p2.X;
			}
			else
			{
				// k1 is the slope of the perpendicular, so the offset (d, k1·d) is at right angles
				// to the segment and half the width long. For example, p1=(0,0), p2=(2,2) and
				// width 2√2 give k1=-1 and d=1, so pnt1=(-1,1) and pnt4=(1,-1).
				double k1 = ( p1.X - p2.X ) / ( p2.Y - p1.Y );

				double d = 0.5 * width / Math.Sqrt(1 + k1 * k1);
				double x = k1 * d;
				pnt1.X = p1.X - d;
				pnt1.Y = p1.Y - x;

				pnt4.X = p1.X + d;
				pnt4.Y = p1.Y + x;

				pnt2.X = p2.X - d;
				pnt2.Y = p2.Y - x;

				pnt3.X = p2.X + d;
				pnt3.Y = p2.Y + x;
			}

			return new Point[] { pnt1, pnt2, pnt3, pnt4 };
		}

		protected override Visual GetVisualChild(int index)
		{
			return this.keywordsCache[index];
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			// The SortDevice is expected to be a FileResolver whose HideCommand is a
			// PdfVisualLineAnnotation. When its Line is null, width stays 0 and the quadrilateral
			// collapses onto the line.
			PdfVisualLineAnnotation contract = (this.view.SortDevice as FileResolver).HideCommand as PdfVisualLineAnnotation;
			
			double width = 0;

			if (contract.Line != null)
			{
				// Zoom is used as a percentage, and dpi/72 scales the line width from points to
				// pixels, with 4 added. For example, zoom 100, line width 3 and dpi 96 give
				// 1·3·96/72+4 = 8.
				width = ((this.view.SortDevice.DisposeXmlFile.Zoom / 100) * contract.Line.Width * this.view.SortDevice.DisposeXmlFile.ActiveDpi / 72 + 4);
			}

			PathGeometry geometry = new PathGeometry();
			Point[] rect = GetRect(this.startPoint, this.endPoint, width);

			PathFigure figure1 = new PathFigure();
			figure1.IsFilled = true;
			figure1.IsClosed = true;
			figure1.StartPoint = rect[0];

			// The quadrilateral's segments are not stroked, so it shows only the path's Fill. Only
			// figure2, the centre line, is drawn with the outline pen.
			figure1.Segments.Add(new LineSegment(rect[1], false));
			figure1.Segments.Add(new LineSegment(rect[2], false));
			figure1.Segments.Add(new LineSegment(rect[3], false));

			geometry.Figures.Add(figure1);

			PathFigure figure2 = new PathFigure();
			figure2.StartPoint = this.startPoint;
			figure2.Segments.Add(new LineSegment(this.endPoint, true));

			geometry.Figures.Add(figure2);

			this.path.Data = geometry;

			return base.ArrangeOverride(finalSize);
		}

		/// <summary>
		/// The same release rule as in AspectStream: a pending drag-start flag is consumed first,
		/// and a later Ctrl+release calls HideDatabase.
		/// </summary>
		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (this.StartDragging)
			{
				this.StartDragging = false;
			}
			else if ( Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl) )
			{
				TreeNodeLayout item = this.view.SortDevice as TreeNodeLayout;
				(item.DisposeXmlFile.ActiveInteractionHandler as StubProvider).HideDatabase(item, false);
				e.Handled = true;
			}
		}
	}
}
