/*
 * Collects clicked vertices for a polyline, polygon or cloud polygon annotation and turns them
 * into a PDF annotation on double-click. Two lists run side by side: _points in device independent
 * pixels feed the on-screen _polyline, and _pdfPoints in page coordinates become the annotation's
 * points. The first left mouse-down seeds both lists, and each mouse-up adds a vertex. Moves in
 * between drag a trailing point that exists only in _points. Double-click orders the page points,
 * builds the annotation, removes the preview and clears both lists.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Annotations;
using MivaFen.Graphics;
using Shape = System.Windows.Shapes.Shape;

namespace MivaFen.View.Wpf
{
	// Serie of (x,y) points. Used for drawing of Polyline, Polygon, CloudPolygon annotations.
	internal class AspectType : StoreEventArgs
	{
		// Annotation type.
		private PdfAnnotationType _annotationType;

		// WPF shape.
		private Polyline _polyline;

		// Points (in device independent pixels).
		private PointCollection _points;

		// Points (in page coordinates).
		private List<Point> _pdfPoints;

		// Indicates if last point should be modified.
		private bool _isLastPointModifyRequired;

		// Creates new instance of the class.
		internal AspectType(PdfDocumentView view, PdfAnnotationType annotationType)
			: base(view)
		{
			_annotationType = annotationType;

			AnnotationAppearance = view.DefaultPolylineAnnotationAppearance;

			_points = new PointCollection();

			_pdfPoints = new List<Point>();

			_polyline = new Polyline();
			// The polyline is handed _points itself, and later code edits only _points to change
			// what is drawn.
			_polyline.Points = _points;

			if (AnnotationAppearance.Outline != null)
			{
				_polyline.Stroke = AnnotationAppearance.Outline.Brush;
				_polyline.StrokeThickness = AnnotationAppearance.Outline.Thickness;
				_polyline.StrokeDashArray = AnnotationAppearance.Outline.DashStyle.Dashes;
				_polyline.StrokeDashOffset = AnnotationAppearance.Outline.DashStyle.Offset;
			}

			_polyline.Fill = (Brush)AnnotationAppearance.Fill;

			_isLastPointModifyRequired = false;
		}

		// Determines whether can process the event.
		internal override bool CanProcessMouseDown(Point point, MouseButton button)
		{
			return button != MouseButton.Left;
		}

		// Handles the MouseDown event.
		internal override void OnMouseDown(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			// When FocusHandler is set, events from any other psv are redirected to it.
			if (psv != FocusHandler && FocusHandler != null)
			{
				psv = FocusHandler;
			}

			base.OnMouseDown(psv, point, pdfPoint, mouseButton);

			if (mouseButton == MouseButton.Left && psv != null)
			{
				// Only the first mouse-down of a shape inserts the preview and seeds both lists;
				// later vertices come from mouse-up.
				if (_points.Count == 0)
				{
					InsertDependency(_polyline);
					_points.Add(point);
					_pdfPoints.Add(pdfPoint);
				}
			}
		}

		// Handles the MouseMove event.
		internal override void OnMouseMove(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton button)
		{
			if (_points.Count > 0)
			{
				if (View.RestrictAnnotationsToVisiblePageArea)
				{
					_lastPoint = FocusPoint(point);
				}

				// The first move after a click appends a trailing point, and later moves overwrite
				// it, so only one rubber-band point follows the cursor.
				if (_isLastPointModifyRequired)
				{
					_points[_points.Count - 1] = _lastPoint;
				}
				else
				{
					_points.Add(_lastPoint);
					_isLastPointModifyRequired = true;
				}
			}
		}

		// Handles the MouseUp event.
		internal override void OnMouseUp(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton button)
		{
			// Resetting the flag makes the next move append a new trailing point instead of
			// overwriting the vertex committed below.
			_isLastPointModifyRequired = false;
			if (_points.Count == 0)
			{
				return;
			}

			if (View.RestrictAnnotationsToVisiblePageArea)
			{
				_lastPoint = FocusPoint(point);
				pdfPoint = TransformPoint(pdfPoint);
			}

			_points.Add(_lastPoint);
			_pdfPoints.Add(pdfPoint);

			if (IsClickInTheSamePlace())
			{
				_points.RemoveAt(_points.Count - 1);
			}
		}

		// Handles the MouseDoubleClick event.
		internal override void OnMouseDoubleClick(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton button)
		{
			if (_points.Count > 0)
			{
				PdfPolylineAnnotation annotation = null;
				switch (_annotationType)
				{
					case PdfAnnotationType.Polyline:
						annotation = new PdfPolylineAnnotation();
						break;
					case PdfAnnotationType.Polygon:
						annotation = new PdfPolygonAnnotation();
						break;
					case PdfAnnotationType.CloudPolygon:
						annotation = new PdfCloudPolygonAnnotation();
						break;
				}
				// For polygon types, a last vertex close to the first is removed from both lists
				// so the ring does not end on a near copy of its start; an open polyline keeps it.
				if (_annotationType != PdfAnnotationType.Polyline)
				{
					if (IsClickInTheSamePlace())
					{
						_points.RemoveAt(_points.Count - 1);
						_pdfPoints.RemoveAt(_pdfPoints.Count - 1);
					}
				}
				CheckIsPointsClockwise();

				annotation.Points = ConvertPoints(_pdfPoints);

				RemoveDependency(_polyline);
				// Clearing both lists sets _points.Count back to zero, so the next mouse-down
				// starts a new shape.
				_points.Clear();
				_pdfPoints.Clear();

				double opacity = 1;
				annotation.InteriorColor = ToPdfColor(AnnotationAppearance, out opacity);
				annotation.Border = GetBorder(AnnotationAppearance, out opacity);
				if (annotation.Border != null)
				{
					annotation.Opacity = opacity;
				}

				AddAnnotation(annotation);
			}

			FocusHandler = null;
		}

		// Converts points.
		private PdfPoint[] ConvertPoints(List<Point> points)
		{
			var pdfPoints = new PdfPoint[points.Count];
			for (int i = 0; i < points.Count; i++)
			{
				pdfPoints[i] = AdjustPoint(points[i].X, points[i].Y);
			}
			return pdfPoints;
		}

		// Determines whether the click is in the same place.
		private bool IsClickInTheSamePlace()
		{
			// This is true when the first and last display points are closer than the outline
			// thickness, or closer than 2 when there is no outline. For example, (10,10) and
			// (11,11) are about 1.41 apart, which is under 2, so the result is true.
			Point startPoint = _points[0];
			Point endPoint = _points[_points.Count - 1];
			var distance = Math.Sqrt(((endPoint.X - startPoint.X) * (endPoint.X - startPoint.X)) + ((endPoint.Y - startPoint.Y) * (endPoint.Y - startPoint.Y)));

			double outlineThickness;
			if (AnnotationAppearance.Outline == null)
			{
				outlineThickness = 2;
			}
			else
			{
				outlineThickness = AnnotationAppearance.Outline.Thickness;
			}
			return distance < outlineThickness;
		}

		// Checks the clockwise direction of the points.
		private void CheckIsPointsClockwise()
		{
			// Sums (x2 - x1) * (y2 + y1) over every edge, including the closing edge from the last
			// point to the first. A positive sum means clockwise order when Y grows upward, and
			// the list is then reversed. For example, (0,0),(0,1),(1,1),(1,0) gives 0 + 0 + 2 + 0
			// = 2, so it is reversed.
			double sum = 0;

			for (int i = 0; i < _pdfPoints.Count; i++)
			{
				Point previousPoint = i == 0 ? _pdfPoints[_pdfPoints.Count - 1] : _pdfPoints[i - 1];
				sum += (_pdfPoints[i].X - previousPoint.X) * (_pdfPoints[i].Y + previousPoint.Y);
			}

			if (sum > 0)
			{
				_pdfPoints.Reverse();
			}
		}
	}
}
