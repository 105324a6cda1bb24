/*
 * Hit testing and selection drawing for a PdfVisualLineAnnotation. Geometry tests run in page
 * coordinates, while the endpoint handles are 12 × 12 client-pixel squares placed at each
 * endpoint's client point plus the viewer's page offsets, the same placement used to build the
 * selection path and draw the markers. InitElements returns 0xFF while unlocked and 0 once locked.
 */
using MivaFen.Graphics;
using MivaFen.View.Annotations;
using System.Drawing;
using System;

namespace MivaFen.View.Win
{
	internal class WindowSettings : ConfigInfo
	{
		internal WindowSettings(PdfVisualLineAnnotation visualLineAnnotation, PluginConfigCollection configurations) : base(visualLineAnnotation, configurations)
		{

		}

		protected override int InitElements()
		{
			if (!_control.Annotation.Locked)
			{
				return 0xFF;
			}

			return 0;
		}

		/// <summary>
		/// Rejects when both endpoints lie beyond one edge of the converted box, then tests the
		/// line, extended past its endpoints, against each edge widened by sw.
		/// </summary>
		internal override bool IsAnnotationSelected(Rectangle annotationClipBounds)
		{
			PdfVisualRectangle bBox = _pageViewer.GetClientRectangle(annotationClipBounds);
			double left = bBox.Left;
			double top = bBox.Top;
			double right = bBox.Left + bBox.Width;
			// The bottom edge uses the converted box height.
			double bottom = bBox.Top + bBox.Height;

			PdfPoint p1 = (_control as PdfVisualLineAnnotation).StartPoint;
			PdfPoint p2 = (_control as PdfVisualLineAnnotation).EndPoint;

			if ((p1.X <= left && p2.X <= left) ||
				(p1.Y <= top && p2.Y <= top) ||
				(p1.X >= right && p2.X >= right) ||
				(p1.Y >= bottom && p2.Y >= bottom))
			{
				return false;
			}

			if (Math.Abs(p2.X - p1.X) > 0.00001)
			{
				double k = (p2.Y - p1.Y) / (p2.X - p1.X);

				// A stroke width of 2 gives sw = 2 / 2 × 1.41 = 1.41 units of slack.
				double sw = (_control as PdfVisualLineAnnotation).Line.Width / 2 * 1.41; //[1.41 = 2^1/2]

				double y = k * (left - p1.X) + p1.Y; //y	
				if (y > top - sw && y < bottom + sw)
				{
					return true;
				}

				y = k * (right - p1.X) + p1.Y; //y	
				if (y > top - sw && y < bottom + sw)
				{
					return true;
				}

				// A horizontal line (k = 0) with a non-negative width never gets here: the
				// rejection test puts its Y strictly between top and bottom, so the left-edge
				// check has already returned true.
				double x = (top - p1.Y) / k + p1.X; //x TOP
				if (x > left - sw && x < right + sw)
				{
					return true;
				}

				x = (bottom - p1.Y) / k + p1.X; //x bottom
				if (x > left - sw && x < right + sw)
				{
					return true;
				}

				return false;
			}
			else //vertical on the page
			{
				// The rejection test has left at least one endpoint right of left and one left of
				// right, and likewise for Y against top and bottom, so a near-vertical line is
				// treated as crossing the box.
				return true;
			}
		}

		internal override bool Contains(int x, int y)
		{
			bool result = base.Contains(x, y);

			if (result)
			{
				PdfPoint p = _pageViewer.GetPointOnPage(x, y);

				PdfPoint startP = (_control as PdfVisualLineAnnotation).StartPoint;
				PdfPoint endP = (_control as PdfVisualLineAnnotation).EndPoint;

				double lw = (_control as PdfVisualLineAnnotation).Line.Width;

				// Orders the endpoints by X so the span tests below can assume startP.X ≤ endP.X.
				if (startP.X > endP.X)
				{
					double xx = startP.X;
					startP.X = endP.X;
					endP.X = xx;

					xx = startP.Y;
					startP.Y = endP.Y;
					endP.Y = xx;
				}

				// Within 1 unit of flat or upright, only the X or the Y span is required.
				bool horizontal = Math.Abs(startP.Y - endP.Y) < 1.0;
				bool vertical = Math.Abs(startP.X - endP.X) < 1.0;

				if ((horizontal && (p.X >= startP.X && p.X <= endP.X)) ||
					(vertical && (p.Y >= Math.Min(startP.Y, endP.Y) && p.Y <= Math.Max(startP.Y, endP.Y))) ||
					((p.X >= startP.X && p.X <= endP.X) && (p.Y >= Math.Min(startP.Y, endP.Y) && p.Y <= Math.Max(startP.Y, endP.Y))))
				{
					if (Math.Abs(endP.X - startP.X) > 0.00001)
					{
						double k = (startP.Y - endP.Y) / (startP.X - endP.X);
						//y = k(x - x1) + y1;
						//y = kx - kx1 + y1
						//kx - y + y1 -kx1 = 0
						double b = startP.Y - k * startP.X;

						// Perpendicular distance to the line; for (0,0)–(10,10), k = 1 and b = 0,
						// so the point (5,7) lies |5 − 7| / √2 ≈ 1.41 away, inside lw + 2 = 3 when
						// lw = 1.
						result = Math.Abs(k * p.X - p.Y + b) / Math.Sqrt(k * k + 1) <= lw + 2;
					}
					else
					{
						result = Math.Abs(p.X - startP.X) <= lw + 2;
					}
				}
				else
				{
					result = false;
				}
			}

			return result;
		}

		private bool CheckMarker(int x, int y, PdfPoint markerP)
		{
			Point p = _pageViewer.GetClientPoint(markerP.X, markerP.Y);
			// With client (100, 50) and offsets (10, 20), the square covers x 104–115 and y 64–75,
			// as Rectangle.Contains excludes the right and bottom edges.
			Rectangle marker = new Rectangle(_pageViewer.LeftPageOffset + p.X - 6, _pageViewer.TopPageOffset + p.Y - 6, 12, 12);

			return marker.Contains(x, y);
		}

		internal override SelectionMarker CheckMarker(int x, int y, Rectangle annotationClipBounds)
		{

			if (CheckMarker(x, y, (_control as PdfVisualLineAnnotation).StartPoint) ||
				CheckMarker(x, y, (_control as PdfVisualLineAnnotation).EndPoint))
			{
				return SelectionMarker.isNone;
			}
			else
			{
				return SelectionMarker.isNotLocked;
			}
		}

		internal override AnnotationSelectionPath GetAnnotationSelectionPathInstance(object markerObject)
		{
			// Unboxing throws unless markerObject is a Point.
			Point p = (Point)markerObject;

			// 0 when the point hits the start handle and 1 otherwise, including when it hits
			// neither.
			int leftMarker = CheckMarker(p.X, p.Y, (_control as PdfVisualLineAnnotation).StartPoint) ? 0 : 1;

			var af = new PluginConfigInfo(_pluginRoot, this);

			PdfPoint startP = (_control as PdfVisualLineAnnotation).StartPoint;
			PdfPoint endP = (_control as PdfVisualLineAnnotation).EndPoint;

			PointF start = _pageViewer.GetPointOnClient(startP.X, startP.Y);
			start.X += _pageViewer.LeftPageOffset;
			start.Y += _pageViewer.TopPageOffset;

			PointF end = _pageViewer.GetPointOnClient(endP.X, endP.Y);
			end.X += _pageViewer.LeftPageOffset;
			end.Y += _pageViewer.TopPageOffset;

			af.Initialize(leftMarker, new[] { start, end });

			return af;
		}

		/// <summary>
		/// Nothing is drawn unless selected; the brush sits on the shared appearance only for the
		/// two DrawMarker calls, and the finally block disposes it.
		/// </summary>
		protected override void RenderAnnotationSelectionRectangle(System.Drawing.Graphics g, bool selected)
		{
			MarkerRenderer markerRenderer = _pluginRoot.GetMarkerRenderer(0);
			if (selected)
			{
				SolidBrush markerBrush = markerRenderer.CreateMarkerBrush(_pluginRoot.AnnotationSelectionRectangleAppearance);
				try
				{
					_pluginRoot.AnnotationSelectionRectangleAppearance.MarkerBrush = markerBrush;

					PdfPoint p = (_control as PdfVisualLineAnnotation).StartPoint;
					Point point = _pageViewer.GetClientPoint(p.X, p.Y);
					markerRenderer.DrawMarker(g, _pageViewer.LeftPageOffset + point.X, _pageViewer.TopPageOffset + point.Y, _pluginRoot.AnnotationSelectionRectangleAppearance);

					p = (_control as PdfVisualLineAnnotation).EndPoint;
					point = _pageViewer.GetClientPoint(p.X, p.Y);
					markerRenderer.DrawMarker(g, _pageViewer.LeftPageOffset + point.X, _pageViewer.TopPageOffset + point.Y, _pluginRoot.AnnotationSelectionRectangleAppearance);

					_pluginRoot.AnnotationSelectionRectangleAppearance.MarkerBrush = null;
				}
				finally
				{
					markerBrush?.Dispose();
				}
			}
		}
	}
}
