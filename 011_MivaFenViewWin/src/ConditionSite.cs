/*
 * Builds polyline, polygon or cloud-polygon annotations point by point. The first left press
 * stores uriCount and the first vertex. Each FormatDeployment call previews the segment from the
 * last vertex to the pointer. Each HideStream call commits the pointer as a new vertex, unless it
 * lands back near the first vertex. ToggleMenu turns the collected vertices into the annotation
 * type given to the constructor, hands it to CloneBookmark and clears the list. Vertices are
 * stored with uriCount.ExitStream and ConnectAspect subtracted, and Redraw, QuoteDeployment and
 * ToggleMenu add those values back.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;

using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	/// <summary>
	/// Represents the pdf document visual editing scope for specific pane.
	/// </summary>
	internal class ConditionSite : AddinStack
	{
		#region fields

		/// <summary>
		/// Committed vertices, relative to the uriCount origin; Redraw temporarily appends the
		/// pointer position and removes it before returning.
		/// </summary>
		private List<Point> _points;
		private Point _currentLocation;
		private RectangleF _drawingRect;
		private PathVisualAppearance _activeComponentAppearance;
		/// <summary>
		/// Chooses the annotation class in ToggleMenu and whether a closing vertex near the start
		/// is dropped there.
		/// </summary>
		private PdfAnnotationType _annotationType;

		#endregion
		#region constructors

		internal ConditionSite(PdfDocumentView pdfDocumentView, PdfAnnotationType annotationType)
			: base(pdfDocumentView)
		{
			_drawingRect = (RectangleF)new Rectangle();
			_activeComponentAppearance = pdfDocumentView.DefaultPolylineAnnotationAppearance;
			_points = new List<Point>();
			_annotationType = annotationType;
		}

		#endregion
		#region methods

		/// <summary>
		/// Stores the point relative to uriCount, so uriCount must be set (by AddCondition) before
		/// this is called.
		/// </summary>
		private void AddPoint(Point point)
		{
			point.X -= uriCount.ExitStream;
			point.Y -= uriCount.ConnectAspect;
			_points.Add(point);
		}

		/// <summary>
		/// True for every button except the left one.
		/// </summary>
		internal override bool SortSymbol(System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			return (mouseButtons != System.Windows.Forms.MouseButtons.Left);
		}

		internal override void AddCondition(PartitionSerializer mouseEventInfo, System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (mouseButtons == MouseButtons.Left)
			{
				if (mouseEventInfo != null)
				{
					// Only the first press of a shape stores uriCount and a vertex; later vertices
					// come from HideStream.
					if (_points.Count == 0)
					{
						uriCount = mouseEventInfo;
						AddPoint(point);
					}
				}
			}
		}

		internal override void FormatDeployment(PartitionSerializer mouseEventInfo, System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (_points.Count > 0)
			{
				if (idCache.RestrictAnnotationsToVisiblePageArea)
				{
					point = FormatEditor(point);
				}
				Redraw(mouseEventInfo, point, true);
			}
		}

		internal override void HideStream(PartitionSerializer mouseEventInfo, System.Drawing.Point point, System.Windows.Forms.MouseButtons mouseButtons)
		{
			if (_points.Count == 0)
			{
				return;
			}

			if (idCache.RestrictAnnotationsToVisiblePageArea)
			{
				point = FormatEditor(point);
			}
			Redraw(mouseEventInfo, point, true);
			// Redraw has put the possibly snapped position in _currentLocation, so the committed
			// vertex matches the preview.
			AddPoint(_currentLocation);

			// A release back near the first vertex is not kept as a new vertex.
			if (IsLastPointNearFirst())
			{
				_points.RemoveAt(_points.Count - 1);
			}
		}

		/// <summary>
		/// Builds the annotation from the collected vertices and then clears the list in every
		/// case, which ends the shape.
		/// </summary>
		internal override void ToggleMenu(PartitionSerializer mouseEventInfo, Point point, MouseButtons mouseButtons)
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

				// Polylines keep a final vertex near the start; polygon types drop it, because the
				// closing edge is implied.
				if (_annotationType != PdfAnnotationType.Polyline)
				{
					if (IsLastPointNearFirst())
					{
						_points.RemoveAt(_points.Count - 1);
					}
				}

				// Fixes the winding before conversion, so the same outline gives the same vertex
				// order whichever way it was drawn.
				NormalizeOrientation();

				PdfPoint[] points = new PdfPoint[_points.Count];
				for (int i = 0; i < _points.Count; i++)
				{
					// Adds the origin back to get view coordinates, then converts each vertex with
					// uriCount.ExitDatabase.
					points[i] = uriCount.ExitDatabase(_points[i].X + uriCount.ExitStream, _points[i].Y + uriCount.ConnectAspect);
				}

				annotation.Points = points;

				SolidBrush brush = _activeComponentAppearance.Fill;
				if (brush != null)
				{
					annotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					// Sets opacity from the fill only when the fill is translucent; a pen, if
					// present, overwrites it below.
					if (brush.Color.A < 255)
						annotation.Opacity = brush.Color.A / 255d;
				}

				Pen pen = _activeComponentAppearance.Outline;
				if (pen != null)
				{
					annotation.Border = new PdfAnnotationBorder();
					annotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
					annotation.Border.Width = pen.Width;
					if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
					{
						annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
					}

					annotation.Border.DashPattern = PathVisualAppearance.RemoveFunction(pen);
					// Opacity here follows the pen alpha and replaces any value taken from the
					// fill.
					annotation.Opacity = pen.Color.A / 255d;
				}

				CloneBookmark(annotation);
			}

			_points.Clear();
		}

		/// <summary>
		/// Measures the straight-line distance between the first and the last vertex.
		/// </summary>
		private bool IsLastPointNearFirst()
		{
			Point _start = _points[0];
			Point _end = _points[_points.Count - 1];
			//delete current line if the start and end points are near.
			double length = Math.Sqrt((_end.X - _start.X) * (_end.X - _start.X) + (_end.Y - _start.Y) * (_end.Y - _start.Y));
			// The threshold is the outline width, or 2 when there is no outline. For example, with
			// width 3, vertices (0,0) and (2,2) are about 2.83 apart and count as near.
			float minLength;
			if (_activeComponentAppearance.Outline == null)
			{
				minLength = 2;
			}
			else
			{
				minLength = _activeComponentAppearance.Outline.Width;
			}

			return (length < minLength);
		}

		/// <summary>
		/// The sum equals minus twice the shoelace signed area, so reversing on a positive sum
		/// leaves the vertices with a non-negative shoelace area.
		/// </summary>
		private void NormalizeOrientation()
		{
			int sum = 0;
			for (int i = 0; i < _points.Count; ++i)
			{
				var p = i == 0 ? _points[_points.Count - 1] : _points[i - 1];
				// Triangle (0,0),(10,0),(0,10): the terms are 0, 0 and (−10)·10, a sum of −100, so
				// no reversal.
				sum += (_points[i].X - p.X) * (_points[i].Y + p.Y);
			}
			if (sum > 0)
				_points.Reverse();
		}

		/// <summary>
		/// Redraws _drawingRect on the document view and the annotation designer.
		/// </summary>
		///	<param name="firstPoint">The first point.</param>
		/// <param name="secondPoint">The second point.</param>
		/// <param name="useAnnotationAppearance">They true to update the designer by using _activeComponentAppearance otherwise false.</param>
		private void Redraw(PartitionSerializer firstPoint, Point secondPoint, bool useAnnotationAppearance)
		{
			// Converts the last stored vertex back to view coordinates, so the pointer and the
			// vertex can be compared directly.
			_currentLocation = secondPoint;
			Point lastPoint = _points[_points.Count - 1];
			lastPoint.X = lastPoint.X + uriCount.ExitStream;
			lastPoint.Y = lastPoint.Y + uriCount.ConnectAspect;

			// With Shift held, the pointer snaps to a horizontal, vertical or 45° line from the
			// last vertex.
			if (Control.ModifierKeys.HasFlag(Keys.Shift))
			{
				int stepX = Math.Sign(_currentLocation.X - lastPoint.X);
				int stepY = Math.Sign(_currentLocation.Y - lastPoint.Y);

				int dx = Math.Abs(_currentLocation.X - lastPoint.X);
				int dy = Math.Abs(_currentLocation.Y - lastPoint.Y);

				if (dx != 0 && dy != 0)
				{
					// tan(π/8) ≈ 0.414 and tan(3π/8) ≈ 2.414 bound the sectors. From (0,0), a
					// pointer at (1,10) snaps to (0,10), (10,3) snaps to (10,0), and (10,8)
					// becomes the diagonal (10,10).
					if ((double)dx / dy < Math.Tan(Math.PI / 8))
					{
						_currentLocation.X = lastPoint.X;
					}
					else if ((double)dx / dy > Math.Tan(3 * Math.PI / 8))
					{
						_currentLocation.Y = lastPoint.Y;
					}
					else
					{
						// Uses the larger delta for both axes, so the snapped point can move
						// beyond the pointer; that is why it is passed through FormatEditor again
						// below.
						int minDeltaOfLine = Math.Max(dx, dy);
						_currentLocation.X = lastPoint.X + stepX * minDeltaOfLine;
						_currentLocation.Y = lastPoint.Y + stepY * minDeltaOfLine;
					}

					if (idCache.RestrictAnnotationsToVisiblePageArea)
					{
						_currentLocation = FormatEditor(_currentLocation);
					}
				}
			}

			// Appends the pointer as a temporary last vertex, so QuoteDeployment draws the segment
			// being dragged.
			AddPoint(_currentLocation);

			float x, y, width, height;
			x = (float)lastPoint.X;
			width = _currentLocation.X - lastPoint.X;
			if (width < 0)
			{
				x = _currentLocation.X;
				width = -width;
			}

			y = lastPoint.Y;
			height = _currentLocation.Y - lastPoint.Y;
			if (height < 0)
			{
				y = _currentLocation.Y;
				height = -height;
			}

			RectangleF currentRect = new RectangleF(x, y, width, height);
			// There is no else branch here, so on the first call _drawingRect is used as it is
			// until it is reset at the end.
			if (!_drawingRect.IsEmpty)
			{
				if (!_drawingRect.Contains(currentRect))
				{
					_drawingRect = RectangleF.Union(_drawingRect, currentRect);
				}
			}

			//refresh pdfdocumentview.
			int outlineWidth = 0;
			if (_activeComponentAppearance.Outline != null)
			{
				outlineWidth = (int)(_activeComponentAppearance.Outline.Width + 5.5);
			}

			// The +0.5 rounds the float size to whole pixels before the bitmap is created.
			int bitmapWidth = (int)(_drawingRect.Width + 2 * outlineWidth + 0.5);
			int bitmapHeight = (int)(_drawingRect.Height + 2 * outlineWidth + 0.5);
			using (Bitmap bitmap = new Bitmap(bitmapWidth, bitmapHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(bitmap))
				{
					gr.SmoothingMode = SmoothingMode.AntiAlias;
					// Uses the same rounding as the rectangle passed to ExtractNetwork and as the
					// blit position below, so the bitmap lines up with the view.
					gr.TranslateTransform(-(int)(_drawingRect.X - outlineWidth + 0.5), -(int)(_drawingRect.Y - outlineWidth + 0.5));
					idCache.ExtractNetwork(gr, new Rectangle((int)(_drawingRect.X - outlineWidth + 0.5), (int)(_drawingRect.Y - outlineWidth + 0.5), bitmapWidth, bitmapHeight), false, null);
					if (useAnnotationAppearance)
					{
						QuoteDeployment(gr);
					}
				}

				using (System.Drawing.Graphics gr = idCache.CreateGraphics())
				{
					gr.DrawImageUnscaled(bitmap, (int)(_drawingRect.X - outlineWidth + 0.5), (int)(_drawingRect.Y - outlineWidth + 0.5));
				}
			}

			_drawingRect.X = x;
			_drawingRect.Y = y;
			_drawingRect.Width = width;
			_drawingRect.Height = height;

			// Removes the temporary pointer vertex, so only HideStream commits vertices.
			_points.RemoveAt(_points.Count - 1);
		}

		/// <summary>
		/// Joins consecutive vertices with open line segments and strokes them only when an outline
		/// pen exists; no fill is drawn in the preview.
		/// </summary>
		internal override void QuoteDeployment(System.Drawing.Graphics g)
		{
			using (GraphicsPath gp = new GraphicsPath())
			{
				for (int i = 0; i < _points.Count - 1; i++)
				{
					gp.AddLine(uriCount.ExitStream + _points[i].X, uriCount.ConnectAspect + _points[i].Y, uriCount.ExitStream + _points[i + 1].X, uriCount.ConnectAspect + _points[i + 1].Y);
				}

				if (_activeComponentAppearance.Outline != null)
					g.DrawPath(_activeComponentAppearance.Outline, gp);
			}
		}

		#endregion
	}
}
