/*
 * Provides the draggable body of a selected line annotation: a Thumb whose single visual child is
 * a Path showing a filled band around the line plus its centre axis. The caller sets the end
 * points with SetEndPoints. Each arrange rebuilds the band from those points, taking the band
 * width from the line's stroke width scaled by the viewer's zoom and DPI. Releasing the left
 * button with Ctrl held deselects the annotation through the viewer's AnnotationEditAssistant.
 * When skipFirstMouseUp was passed, the first release is ignored instead.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

using MivaFen.View.Annotations;
using System;

namespace MivaFen.View.Wpf
{
	internal class LineMoveThumb : Thumb
	{
		AnnotationView owner;

		/// <summary>
		/// Set from skipFirstMouseUp. The first left-button release clears it and is otherwise
		/// ignored.
		/// </summary>
		bool skipMouseUp;
		Point startPoint;
		Point endPoint;
		Path outlinePath;

        protected VisualCollection visuals;

		internal LineMoveThumb(AnnotationView owner, PathVisualAppearance appearance, bool skipFirstMouseUp)
		{
            visuals = new VisualCollection(this);
			outlinePath = new Path();
			outlinePath.Fill = appearance.Fill;
			// Without an outline the Path gets only the fill.
			if (appearance.Outline != null)
			{
				outlinePath.Stroke = appearance.Outline.Brush;
				outlinePath.StrokeThickness = appearance.Outline.Thickness;
                outlinePath.StrokeDashArray = appearance.Outline.DashStyle.Dashes;
			}

			int index = visuals.Add(outlinePath);

            this.owner = owner;
			this.skipMouseUp = skipFirstMouseUp;
		}

		protected override int VisualChildrenCount => visuals.Count;

        #region Extensibility Point

		internal void SetEndPoints(Point start, Point end)
		{
			this.startPoint = start;
			this.endPoint = end;
		}

		/// <summary>
		/// Returns the four corners of a band of the given width centred on the segment. p0 and p3
		/// flank the start and p1 and p2 flank the end, so p0-p1-p2-p3 traces the rectangle in
		/// order.
		/// </summary>
		private Point[] GetOutlinePoints(Point start, Point end, double width)
		{
			Point p0 = new Point();
			Point p1 = new Point();
			Point p2 = new Point();
			Point p3 = new Point();

			// Axis-aligned lines take their own branches, where the offset is simply width / 2
			// across the line. For a horizontal line the slope below would divide by zero, because
			// end.Y - start.Y is 0.
			if (start.X == end.X)
			{
				p0.X = start.X - width / 2;
				p0.Y = start.Y;

				p3.X = start.X + width / 2;
				p3.Y = start.Y;

				p1.X = end.X - width / 2;
				p1.Y = end.Y;

				p2.X = end.X + width / 2;
				p2.Y = end.Y;
			}
			else if (start.Y == end.Y)
			{
				p0.Y = start.Y - width / 2;
				p0.X = start.X;

				p3.Y = start.Y + width / 2;
				p3.X = start.X;

				p1.Y = end.Y - width / 2;
				p1.X = end.X;

				p2.Y = end.Y + width / 2;
				p2.X = end.X;
			}
			else
			{
				// tan is -dx/dy, the slope of the perpendicular, so (deltaX, deltaY) is a vector
				// of length width/2 across the line. Example: start (0,0), end (4,4), width 2
				// gives tan = -1, deltaX = 2/sqrt(2)*0.5 ≈ 0.707 and deltaY ≈ -0.707, so p0 ≈
				// (-0.707, 0.707) and p3 ≈ (0.707, -0.707).
				double tan = (start.X - end.X) / (end.Y - start.Y);

				double deltaX = width / Math.Sqrt(1 + tan * tan) * 0.5;
				double deltaY = tan * deltaX;

				p0.X = start.X - deltaX;
				p0.Y = start.Y - deltaY;

				p3.X = start.X + deltaX;
				p3.Y = start.Y + deltaY;

				p1.X = end.X - deltaX;
				p1.Y = end.Y - deltaY;

				p2.X = end.X + deltaX;
				p2.Y = end.Y + deltaY;
			}

			return new Point[] { p0, p1, p2, p3 };
		}

		#endregion

		#region Visual Tree

        protected override Visual GetVisualChild(int index)
        {
            return visuals[index];
        }

		#endregion

		#region Layout

		protected override Size ArrangeOverride(Size finalSize)
		{
			PdfVisualLineAnnotation line = (owner.Item as LineAnnotationElement).VisualAnnotation as PdfVisualLineAnnotation;

			double lW = 0;

			// Converts the line width to pixels as Zoom/100 * width * dpi/72, then adds 4.
			// Example: zoom 200, width 1 and dpi 96 give 2*1*96/72 + 4 ≈ 6.67. With no Line, lW
			// stays 0 and the band collapses onto the axis.
			if (line.Line != null)
				lW = owner.Item.Viewer.Zoom / 100 * line.Line.Width * owner.Item.Viewer.ActiveDpi / 72 + 4;

			PathGeometry outline = new PathGeometry();

			Point[] points = GetOutlinePoints(startPoint, endPoint, lW);

			PathFigure figure = new PathFigure();
			figure.IsFilled = true;
			figure.IsClosed = true;
			figure.StartPoint = points[0];
			// The band edges are added with isStroked false, so the band shows only as fill and
			// the stroke is left to the axis figure.
			figure.Segments.Add(new LineSegment(points[1], false));
			figure.Segments.Add(new LineSegment(points[2], false));
			figure.Segments.Add(new LineSegment(points[3], false));

			outline.Figures.Add(figure);

			// The axis is a second, open figure in the same geometry, so the Path's stroke draws
			// the centre line.
			PathFigure axis = new PathFigure();

			axis.StartPoint = startPoint;
			axis.Segments.Add(new LineSegment(endPoint, true));

			outline.Figures.Add(axis);

			outlinePath.Data = outline;

			return base.ArrangeOverride(finalSize);
		}

		#endregion

		#region Interactivity

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);

			if (skipMouseUp)
			{
				skipMouseUp = false;
				return;
			}

			// Ctrl plus release deselects the annotation and marks the event handled. A plain
			// release does nothing here beyond the base handling.
			if (Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
			{
				AnnotationElement container = owner.Item as AnnotationElement;

				(container.Viewer.ActiveInteractionHandler as AnnotationEditAssistant).SetSelected(container, false);

				e.Handled = true;
			}
		}

		#endregion

	}
}
