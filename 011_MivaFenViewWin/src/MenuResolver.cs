/*
 * Builds polyline, polygon or cloud-polygon annotations vertex by vertex. The first left press
 * fixes the page and the first vertex, each move previews a rubber-band segment from the last
 * vertex, and each release appends the point, optionally Shift-snapped. ReplaceDomain turns the
 * collected vertices into the annotation and clears them. UpdatePreview temporarily appends the
 * current point so UnregisterSymbol draws the trailing segment, then removes it again. A released
 * point within the outline width of the first vertex is dropped, so a click that does not move
 * adds no duplicate.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class MenuResolver:PaneEditor
	{
		/// <summary>
		/// Page-relative points. Every consumer adds ReplaceDomain and InsertStream back to get
		/// view coordinates.
		/// </summary>
		private List<Point> vertices;
		private Point endPoint;
		private RectangleF invalidRectangle;

		private PathVisualAppearance appearance;

		/// <summary>
		/// Picks the annotation class in ReplaceDomain and whether a closing vertex near the start
		/// is trimmed.
		/// </summary>
		private PdfAnnotationType annotationType;

		internal MenuResolver(PdfDocumentView view, PdfAnnotationType type):base (view)
		{
			invalidRectangle=new Rectangle();
			appearance = view.DefaultPolylineAnnotationAppearance;
			vertices=new List<Point>();
			annotationType = type;
		}

		private void AddPoint(Point point)
		{
			// canvas offset
			point.X = point.X - syncObjectInitialized.ReplaceDomain;
			point.Y = point.Y - syncObjectInitialized.InsertStream;
			
			vertices.Add(point);
		}

		internal override bool JoinAssistant(Point location,MouseButtons button)
		{
			// Inverse of the rectangle tools: false for the left button, true for any other.
			return button != MouseButtons.Left;
		}

		internal override void ExtractPlugin(ConditionHelper page,Point location,MouseButtons button)
		{
			if(button == MouseButtons.Left)
			{
				if(page != null)
				{
					// Only the first press starts a shape; later vertices are added on release in
					// ReplaceLine.
					if(vertices.Count==0)
					{
						syncObjectInitialized = page;

						AddPoint(location);
					}
				}
			}
		}
		
		internal override void RemoveCondition(ConditionHelper page,Point location,MouseButtons button)
		{
			if(vertices.Count > 0)
			{
				if(lastUrl.RestrictAnnotationsToVisiblePageArea)
				{
					location=Uncheck(location);
				}

				UpdatePreview(page,location,true);
			}
		}

		internal override void ReplaceLine(ConditionHelper page, Point location, MouseButtons button)
		{
			if(vertices.Count==0)
			{
				return;
			}

			if(lastUrl.RestrictAnnotationsToVisiblePageArea)
			{
				location=Uncheck(location);
			}
			
			// UpdatePreview leaves endPoint snapped and clamped, so the vertex stored next matches
			// what the preview showed.
			UpdatePreview(page,location,true);

			AddPoint(this.endPoint);

			// Compares the new vertex with the first. On the first click, press and release at the
			// same spot give distance 0, below any cutoff, so the duplicate is removed.
			if(IsPathClosed())
			{
				vertices.RemoveAt(vertices.Count - 1);
			}
		}

		internal override void ReplaceDomain(ConditionHelper page, Point location, MouseButtons button)
		{
			if(vertices.Count > 0)
			{
				PdfPolylineAnnotation polyAnnot=null;

				switch(annotationType)
				{
					case PdfAnnotationType.Polyline:
						polyAnnot=new PdfPolylineAnnotation();
						break;
					case PdfAnnotationType.Polygon:
						polyAnnot=new PdfPolygonAnnotation();
						break;
					case PdfAnnotationType.CloudPolygon:
						polyAnnot=new PdfCloudPolygonAnnotation();
						break;
				}

				// A polyline keeps an end point near its start. Closed shapes drop it because it
				// would repeat the first vertex.
				if (annotationType != PdfAnnotationType.Polyline)
				{
					if (IsPathClosed())
					{
						vertices.RemoveAt(vertices.Count - 1);
					}
				}

				NormalizeOrientation();

				PdfPoint[] points=new PdfPoint[vertices.Count];

				for(int i=0;i<vertices.Count;i++)
				{
					// Offsets are added back before FindDatabase converts each view point.
					points[i]=syncObjectInitialized.FindDatabase(vertices[i].X + syncObjectInitialized.ReplaceDomain, vertices[i].Y + syncObjectInitialized.InsertStream);
				}

				polyAnnot.Points=points;

				SolidBrush brush=appearance.Fill;
				if(brush!=null)
				{
					polyAnnot.InteriorColor=new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

					if (brush.Color.A < 255) {
						polyAnnot.Opacity = brush.Color.A / 255.0;
					}
				}

				Pen pen=appearance.Outline;
				if(pen!=null)
				{
					polyAnnot.Border=new PdfAnnotationBorder();
					polyAnnot.Border.Color=new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
					polyAnnot.Border.Width=pen.Width;

					if(pen.DashStyle!=DashStyle.Solid)
					{
						polyAnnot.Border.Style=PdfAnnotationBorderStyle.Dashed;
					}

					polyAnnot.Border.DashPattern=PathVisualAppearance.DisconnectGroup(pen);

					// Overrides any fill-derived opacity, so the pen alpha wins when both exist.
					polyAnnot.Opacity = pen.Color.A / 255.0;
				}

				CloseDockingPane(polyAnnot);
			}

			// Runs even with no vertices, so the next press always starts a fresh shape.
			vertices.Clear();
		}

		private bool IsPathClosed() {
			Point firstPoint = vertices[0];
			Point lastPoint = vertices[vertices.Count - 1];

			double distance = Math.Sqrt((lastPoint.X - firstPoint.X) * (lastPoint.X - firstPoint.X) + (lastPoint.Y - firstPoint.Y) * (lastPoint.Y - firstPoint.Y));
			// The cutoff is the outline width, or 2 pixels without an outline; width 1 means only
			// points closer than 1 pixel count as closing.
			float cutoffDistance = appearance.Outline == null ? 2 : appearance.Outline.Width;

			return distance < cutoffDistance;
		}

		private void NormalizeOrientation() {
			int sum = 0;

			for (int i=0; i < vertices.Count; i++) {
				var previousPoint = i == 0 ? vertices[vertices.Count - 1] : vertices[i - 1];
				// Square (0,0),(10,0),(10,10),(0,10) sums to -200 and is kept. The reverse order
				// sums to 200 and is reversed, so every result shares one winding direction. This
				// also applies to polylines.
				sum += (vertices[i].X - previousPoint.X) * (vertices[i].Y + previousPoint.Y);
			}

			if (sum > 0) {
				vertices.Reverse();
			}
		}

		private void UpdatePreview(ConditionHelper page, Point location, bool drawShape)
		{
			this.endPoint = location;

			var lastPoint = vertices[vertices.Count - 1];

			// canvas offset
			lastPoint.X += syncObjectInitialized.ReplaceDomain;
			lastPoint.Y += syncObjectInitialized.InsertStream;

			// With Shift held, the segment snaps to vertical, horizontal or 45°. If either
			// distance is 0 it is already axis-aligned and is left unchanged.
			if (Control.ModifierKeys.HasFlag(Keys.Shift)) {
				var xSign = Math.Sign(endPoint.X - lastPoint.X);
				var ySign = Math.Sign(endPoint.Y - lastPoint.Y);

				var xDistance = Math.Abs(endPoint.X - lastPoint.X);
				var yDistance = Math.Abs(endPoint.Y - lastPoint.Y);

				if (xDistance != 0 && yDistance != 0) {
					// tan 22.5° ≈ 0.414, tan 67.5° ≈ 2.414. From last point (0,0), end (10,100)
					// has ratio 0.1 and snaps vertical; (30,40) has ratio 0.75 and becomes the
					// diagonal (40,40).
					if (((double)xDistance) / yDistance < Math.Tan(22.5 / 360 * 2 * Math.PI)) {
						endPoint.X = lastPoint.X;
					} else if (((double)xDistance) / yDistance > Math.Tan(67.5 / 360 * 2 * Math.PI)) {
						endPoint.Y = lastPoint.Y;
					} else {
						var distance = Math.Max(xDistance, yDistance);
						endPoint.X = lastPoint.X + xSign * distance;
						endPoint.Y = lastPoint.Y + ySign * distance;
					}

					// Snapping can move the point, so it is clamped again when annotations are
					// restricted.
					if (lastUrl.RestrictAnnotationsToVisiblePageArea) {
						endPoint = Uncheck(endPoint);
					}
				}
			}

			// Temporary vertex so UnregisterSymbol draws the trailing segment; it is removed at
			// the end.
			AddPoint(endPoint);


			// The repaint area spans only the segment from the last vertex to the current point.
			float left  = lastPoint.X;
			float width = endPoint.X - lastPoint.X;
			if (width < 0)
			{
				left  = this.endPoint.X;
				width = -width;
			}
			
			float top = lastPoint.Y;
			float height = endPoint.Y - lastPoint.Y;
			if (height < 0)
			{
				top = this.endPoint.Y;
				height = -height;
			}

			RectangleF base_rect=new RectangleF(left, top, width, height);

			// RectangleF.IsEmpty is true when width or height is ≤ 0. Only a previous area with
			// positive size is unioned; otherwise it is left as it was.
			if(!invalidRectangle.IsEmpty)
			{
				if(!invalidRectangle.Contains(base_rect))
				{
					invalidRectangle = RectangleF.Union(invalidRectangle, base_rect);
				}
			}

			int rect_offset=0;
			if(appearance.Outline != null)
			{
				rect_offset = (int)(appearance.Outline.Width + 5.5);
			}

			// Sizes and origins are rounded by adding .5 before truncating to whole pixels.
			int bitmapWidth = (int)(invalidRectangle.Width + 2 * rect_offset + .5);
			int bitmapHeight = (int)(invalidRectangle.Height + 2 * rect_offset + .5);

			using (var gbmp = new Bitmap(bitmapWidth, bitmapHeight, PixelFormat.Format32bppArgb))
			{
				using (var drawingGraphics = System.Drawing.Graphics.FromImage(gbmp))
				{
					// Antialiasing applies only to this preview bitmap.
					drawingGraphics.SmoothingMode = SmoothingMode.AntiAlias;
					drawingGraphics.TranslateTransform(-(int)(invalidRectangle.X - rect_offset + .5), -(int)(invalidRectangle.Y - rect_offset + .5));

					lastUrl.JoinControl(drawingGraphics, new Rectangle((int)(invalidRectangle.X - rect_offset + .5), (int)(invalidRectangle.Y - rect_offset + .5), bitmapWidth, bitmapHeight), false, null);

					if (drawShape)
					{
						UnregisterSymbol(drawingGraphics);
					}
				}

				using (var previewGraphics = lastUrl.CreateGraphics())
				{
					previewGraphics.DrawImageUnscaled(gbmp, (int)(invalidRectangle.X - rect_offset + .5), (int)(invalidRectangle.Y - rect_offset + .5));
				}
			}

			this.invalidRectangle.X = left;
			this.invalidRectangle.Y = top;
			this.invalidRectangle.Width = width;
			this.invalidRectangle.Height = height;

			// Removes the temporary vertex added above so only released points remain.
			vertices.RemoveAt(vertices.Count - 1);
		}

		internal override void UnregisterSymbol(System.Drawing.Graphics graphics)
		{
			using (var path=new GraphicsPath())
			{
				// Joins consecutive vertices into open segments, so a single vertex draws nothing.
				// The closing edge of a polygon is not previewed.
				for(int i=0;i<vertices.Count-1;i++)
				{
					path.AddLine(syncObjectInitialized.ReplaceDomain + vertices[i].X, syncObjectInitialized.InsertStream + vertices[i].Y, syncObjectInitialized.ReplaceDomain + vertices[i + 1].X, syncObjectInitialized.InsertStream + vertices[i + 1].Y);
				}

				// Only the outline is previewed; the fill appears only on the created annotation.
				if(appearance.Outline!=null)
				{
					graphics.DrawPath(appearance.Outline, path);
				}
			}
		}
	}
}
