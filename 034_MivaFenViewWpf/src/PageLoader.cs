/*
 * Draws a drag-sized preview shape and hands the final box to CreateShape, which subclasses
 * override. Left mouse-down captures the mouse, inserts the shape and sets _isFirstPointCaptured.
 * Each move then resizes it from _pdfFirstPoint to _lastPoint. Mouse-up releases capture, removes
 * the preview and creates the shape only if the box has area. SetPosition is also virtual and is
 * where the shape gets laid out.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using MivaFen.Graphics;

namespace MivaFen.View.Wpf
{
	// Adds the visual annotation from a drag operation.
	internal class PageLoader : StoreEventArgs
	{
		// WPF shape.
		protected Shape _shape;

		// Indicates if first point was captured.
		protected bool _isFirstPointCaptured;

		// Initializes the instance of the class.
		internal PageLoader(PdfDocumentView view, PathVisualAppearance annotationAppearance, Shape shape)
			: base(view)
		{
			AnnotationAppearance = annotationAppearance;

			if (annotationAppearance.Outline != null)
			{
				shape.Stroke = annotationAppearance.Outline.Brush;
				shape.StrokeThickness = annotationAppearance.Outline.Thickness;
				shape.StrokeDashArray = annotationAppearance.Outline.DashStyle.Dashes;
				shape.StrokeDashOffset = annotationAppearance.Outline.DashStyle.Offset;
			}

			shape.Fill = (Brush)annotationAppearance.Fill;

			_shape = shape;
		}

		// Determines whether can process the event.
		internal override bool CanProcessMouseDown(Point point, MouseButton button)
		{
			return (_pdfFirstPoint.X == _lastPoint.X && _pdfFirstPoint.Y == _lastPoint.Y)
			       || button != MouseButton.Left;
		}

		// Handles the MouseDown event.
		internal override void OnMouseDown(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			base.OnMouseDown(psv, point, pdfPoint, mouseButton);
			if (mouseButton == MouseButton.Left && psv != null)
			{
				_isFirstPointCaptured = true;
				// Capturing the mouse keeps move and up events coming to PagesView even when the
				// pointer leaves it during the drag.
				View.PagesView.CaptureMouse();
				InsertDependency(_shape);
				SetPosition(_pdfFirstPoint, _pdfFirstPoint);
			}
		}

		// Handles the MouseMove event.
		internal override void OnMouseMove(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			base.OnMouseMove(psv, point, pdfPoint, mouseButton);
			if (_isFirstPointCaptured)
			{
				if (View.RestrictAnnotationsToVisiblePageArea)
				{
					_lastPoint = FocusPoint(point);
				}
				SetPosition(_pdfFirstPoint, _lastPoint);
			}
		}

		// Handles the MouseUp event.
		internal override void OnMouseUp(ConnectionEditor psv, Point point, Point pdfPoint, MouseButton mouseButton)
		{
			base.OnMouseUp(psv, point, pdfPoint, mouseButton);
			if (_isFirstPointCaptured)
			{
				// Releasing capture and clearing the flag first means later moves no longer resize
				// the preview.
				View.PagesView.ReleaseMouseCapture();
				_isFirstPointCaptured = false;
				if (View.RestrictAnnotationsToVisiblePageArea)
				{
					_lastPoint = FocusPoint(point);
					_pdfLastPoint = TransformPoint(pdfPoint);
				}
				SetPosition(_pdfFirstPoint, _lastPoint);

				RemoveDependency(_shape);
				// A box with zero width or height creates nothing; the preview shape was already
				// removed above in either case.
				if (_position.Width > 0 && _position.Height > 0)
				{
					CreateShape();
				}

				FocusHandler = null;
			}
		}

		// Creates the specific shape and adds it to the page.
		protected virtual void CreateShape()
		{
		}

		// Sets line perimeter.
		protected virtual void SetPosition(Point pointOne, Point pointTwo)
		{
			// RigLayout is called first because the placement below reads _position after it; the
			// shape is placed through the Canvas.Left and Canvas.Top attached properties.
			RigLayout(pointOne, pointTwo);
			Canvas.SetLeft(_shape, _position.X);
			Canvas.SetTop(_shape, _position.Y);
			_shape.Width = _position.Width;
			_shape.Height = _position.Height;
		}
	}
}
