/*
 * Lets the user place a polyline, polygon or cloud polygon annotation on a page of the view, one
 * vertex at a time, and then builds the annotation from those vertices. ReplaceBuilder fixes the
 * page and the first vertex. AllocateTreeNode redraws a rubber-band segment from the last vertex
 * to the given point, and DisconnectPane does the same and then keeps that point as a new vertex.
 * QuoteEditor turns every stored vertex into the annotation and clears the list. Vertices are
 * stored with the page offset of childUri subtracted, and every reader adds it back. Previews are
 * painted into an offscreen bitmap and copied to the view in a single draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class DeviceService: ToolbarStack
	{
		/// <summary>
		/// Vertices of the shape in progress, relative to the page offset; an empty list means no
		/// shape has been started, and every handler checks this.
		/// </summary>
		private List<Point> activeContainer;
		/// <summary>
		/// Last preview point in view coordinates, after any Shift snapping; DisconnectPane keeps
		/// this value as the vertex, not its raw argument.
		/// </summary>
		private Point lineList;
		/// <summary>
		/// View rectangle covered by the previous preview segment; it is merged with the next one
		/// so the old segment gets painted over.
		/// </summary>
		private RectangleF valuesHandle = Rectangle.Empty;
		/// <summary>
		/// Pen and brush used both for the preview and for the colours copied into the annotation.
		/// </summary>
		private PathVisualAppearance captionInitialized;
		/// <summary>
		/// Decides which annotation class QuoteEditor creates.
		/// </summary>
		private PdfAnnotationType childNode;

		internal
		DeviceService(
			PdfDocumentView viewSet,
			PdfAnnotationType keywordsList) : base(viewSet)
		{
			captionInitialized = viewSet.DefaultPolylineAnnotationAppearance;
			activeContainer = new List<Point>();
			childNode = keywordsList;
		}

		/// <summary>
		/// Converts a view point to page-relative form by subtracting the page offset; Point is a
		/// struct, so the caller's copy is unchanged.
		/// </summary>
		private void
		EnableComponent(
			Point dataSet)
		{
			dataSet.X -= childUri.JoinVector;
			dataSet.Y -= childUri.ReplaceFile;
			activeContainer.Add(dataSet);
		}

		internal override
		bool
		ReduceTextFile(
			Point dataSet,
			MouseButtons keywordsList)
		{
			// Returns true for every button except the left one; the point is ignored.
			return keywordsList != MouseButtons.Left;
		}

		internal override
		void
		ReplaceBuilder(
			OutlineSet dataSet,
			Point keywordsList,
			MouseButtons lineList)
		{
			// A shape starts only on a left press over a page while no vertices exist, so presses
			// during a shape change neither the page nor the vertex list.
			if (lineList == MouseButtons.Left && dataSet != null)
			{
				if (activeContainer.Count == 0)
				{
					childUri = dataSet;
					EnableComponent(keywordsList);
				}
			}
		}

		internal override
		void
		AllocateTreeNode(
			OutlineSet dataSet,
			Point keywordsList,
			MouseButtons lineList)
		{
			if (activeContainer.Count > 0)
			{
				if (lastOptions.RestrictAnnotationsToVisiblePageArea)
				{
					keywordsList = BuildBookmark(keywordsList);
				}

				RegisterMemory(dataSet, keywordsList, true);
			}
		}

		internal override
		void
		DisconnectPane(
			OutlineSet dataSet,
			Point keywordsList,
			MouseButtons lineList)
		{
			// empty poly
			if (activeContainer.Count == 0)
			{
				return;
			}

			if (lastOptions.RestrictAnnotationsToVisiblePageArea)
			{
				keywordsList = BuildBookmark(keywordsList);
			}

			RegisterMemory(dataSet, keywordsList, true);
			EnableComponent(this.lineList);

			// delete same poly end
			if (PrintDialog())
			{
				// A vertex placed within the outline width of the first one is dropped, so
				// clicking back at the start adds no duplicate; this also drops a release at the
				// same spot as the first press.
				activeContainer.RemoveAt(activeContainer.Count - 1);
			}
		}

		internal override
		void
		QuoteEditor(
			OutlineSet dataSet,
			Point keywordsList,
			MouseButtons lineList)
		{
			if (activeContainer.Count > 0)
			{
				PdfPolylineAnnotation polyAnnotation = null;

				switch (childNode)
				{
					case PdfAnnotationType.PolyLine:
						polyAnnotation = new PdfPolylineAnnotation();
						break;
					case PdfAnnotationType.Polygon:
						polyAnnotation = new PdfPolygonAnnotation();
						break;
					case PdfAnnotationType.CloudPolygon:
						polyAnnotation = new PdfCloudPolygonAnnotation();
						break;
					default:
						break;
				}

				// delete same poly end
				if (childNode != PdfAnnotationType.PolyLine && PrintDialog())
				{
					// Polygon and cloud types close on their own, so a last vertex next to the
					// first is removed; a polyline keeps it as its open end.
					activeContainer.RemoveAt(activeContainer.Count - 1);
				}

				// create pdf poly points
				FreeWindow();
				// FreeWindow has just put the vertices in counterclockwise order; each one is
				// shifted back to view coordinates before childUri.QuoteServer converts it.
				PdfPoint[] p = new PdfPoint[activeContainer.Count];
				for (int index = 0; index < activeContainer.Count; ++index)
				{
					p[index] = childUri.QuoteServer(activeContainer[index].X + childUri.JoinVector, activeContainer[index].Y + childUri.ReplaceFile);
				}
				polyAnnotation.Points = p;

				SolidBrush brush = captionInitialized.Fill;
				if (brush != null)
				{
					// Fill alpha below 255 becomes Opacity, e.g. A = 128 gives 128 / 255 ≈ 0.502;
					// a fully opaque fill leaves Opacity unset.
					polyAnnotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);
					if (brush.Color.A < 255)
					{
						polyAnnotation.Opacity = (double) brush.Color.A / 255;
					}
				}

				Pen border = captionInitialized.Outline;
				if (border != null)
				{
					polyAnnotation.Border = new PdfAnnotationBorder();
					polyAnnotation.Border.Color = new PdfRgbColor(border.Color.R, border.Color.G, border.Color.B);
					polyAnnotation.Border.Width = border.Width;
					if (border.DashStyle != DashStyle.Solid)
					{
						// Any non-solid dash style is recorded as Dashed; the actual pattern comes
						// from AllocateRegistry.
						polyAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
					}

					polyAnnotation.Border.DashPattern = PathVisualAppearance.AllocateRegistry(border);
					// This runs after the fill step, so when both fill and outline exist the
					// outline's alpha decides Opacity, and an alpha of 255 gives 1.0.
					polyAnnotation.Opacity = (double) border.Color.A / 255;
				}

				RebuildBitmap(polyAnnotation);
			}

			// The vertices are cleared whether or not an annotation was built, so the next left
			// press starts a new shape.
			activeContainer.Clear();
		}

		/// <summary>
		/// Compares the straight-line distance between the first and last vertices with the outline
		/// width, or with 2 when there is no outline; e.g. (0,0) and (1,1) are about 1.41 apart, so
		/// the result is true. At least one vertex is needed.
		/// </summary>
		private
		bool
		PrintDialog()
		{
			Point last = activeContainer[0];
			Point first = activeContainer[activeContainer.Count - 1];
			var d = Math.Sqrt((first.X - last.X) * (first.X - last.X) + (first.Y - last.Y) * (first.Y - last.Y));

			double width = captionInitialized.Outline == null ? 2 : captionInitialized.Outline.Width;

			return  d < width;
		}

		/// <summary>
		/// Sums (x_i − x_prev)(y_i + y_prev) around the closed ring, wrapping from the last vertex
		/// to the first, and reverses the list when the sum is positive. E.g. (0,0),(10,0),(10,10)
		/// sums to −100 and is kept; the reverse order sums to 100 and is reversed.
		/// </summary>
		private
		void
		FreeWindow()
		{
			// Compute 2 * signed area of polygon
			int area = 0;
			for (int index = 0; index < activeContainer.Count; ++index)
			{
				Point prev = index == 0 ? activeContainer[activeContainer.Count - 1] : activeContainer[index - 1];
				area += (activeContainer[index].X - prev.X) * (activeContainer[index].Y + prev.Y);
			}

			// If area is positive => clockwise
			// In userspace coords we need ccw to fill region inside shape
			if (area > 0)
			{
				activeContainer.Reverse();
			}
		}

		/// <summary>
		/// Draws the preview segment from the last vertex to the given point; the flag decides
		/// whether the path is stroked or the area is only repainted.
		/// </summary>
		private
		void
		RegisterMemory(
			OutlineSet
			dataSet,
			Point keywordsList,
			bool lineList)
		{
			this.lineList = keywordsList;							// pdf draw point during last mouse move
			Point firstPoint = activeContainer[activeContainer.Count - 1]; // last poly point before last mouse move
			firstPoint.X += childUri.JoinVector;
			firstPoint.Y += childUri.ReplaceFile;

			if (Control.ModifierKeys.HasFlag(Keys.Shift))
			{
				// Shift snapping: when dx/dy < tan 22.5° ≈ 0.414 the line becomes vertical, when
				// it is above tan 67.5° ≈ 2.414 it becomes horizontal, and otherwise it becomes a
				// 45° diagonal. E.g. dx = 50, dy = 40 moves both offsets to 50 in their own
				// directions. A zero dx or dy is already on an axis and is left as is.
				int xc = Math.Sign(this.lineList.X - firstPoint.X);
				int yc = Math.Sign(this.lineList.Y - firstPoint.Y);
				int dx = Math.Abs(this.lineList.X - firstPoint.X);
				int dy = Math.Abs(this.lineList.Y - firstPoint.Y);

				// restrict to 0, 45, 90, 135 grez
				if (dx != 0 && dy != 0)
				{
					if ((float) dx / dy < Math.Tan(Math.PI / 8))
					{
						this.lineList.X = firstPoint.X;
					}
					else if ((float) dx / dy > Math.Tan(3 * Math.PI / 8))
					{
						this.lineList.Y = firstPoint.Y;
					}
					else
					{
						int si = Math.Max(dx, dy);
						this.lineList.X = firstPoint.X + xc * si;
						this.lineList.Y = firstPoint.Y + yc * si;
					}
				
					if (lastOptions.RestrictAnnotationsToVisiblePageArea)
					{
						this.lineList = BuildBookmark(this.lineList);
					}
				}
			}

			// Adds the preview point as a temporary vertex so DisposeNode draws the new segment;
			// it is removed again at the end.
			EnableComponent(this.lineList);

			// compute invalidate rect
			float x = firstPoint.X;
			float w = this.lineList.X - firstPoint.X;
			if (w < 0)
			{
				x = this.lineList.X;
				w = -w;
			}

			float y = firstPoint.Y;
			float h = this.lineList.Y - firstPoint.Y;
			if (h < 0)
			{
				y = this.lineList.Y;
				h = -h;
			}

			RectangleF updateRectangle = new RectangleF(x, y, w, h);

			// get invalidate rect union for multiple redraws or by update
			if (valuesHandle != RectangleF.Empty)
			{
				// Merging with the previous segment's rectangle makes one repaint cover both the
				// erased and the new segment.
				if (!valuesHandle.Contains(updateRectangle))
				{
					valuesHandle = RectangleF.Union(valuesHandle, updateRectangle);
				}
			}
			else
			{
				valuesHandle = updateRectangle;
			}

			int outline = 0;
			if (captionInitialized.Outline != null)
			{
				// Padding around the area for the pen width; e.g. width 2 gives (int)7.5 = 7
				// pixels on each side.
				outline = (int)(captionInitialized.Outline.Width + 5.5);
			}

			// The +0.5 rounds the size, and the minimum of 1 keeps the Bitmap size valid for a
			// straight horizontal or vertical segment.
			int tmpW = Math.Max(1, (int) (valuesHandle.Width + 2 * outline + 0.5));
			int tmpH = Math.Max(1, (int) (valuesHandle.Height + 2 * outline + 0.5));

			using (Bitmap bitmap = new Bitmap(tmpW, tmpH, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;
					graphics.TranslateTransform(-(int) (valuesHandle.X - outline + 0.5), -(int) (valuesHandle.Y - outline + 0.5));

					lastOptions.UpdateStub(graphics, new Rectangle((int) (valuesHandle.X - outline + 0.5), (int) (valuesHandle.Y - outline + 0.5), tmpW, tmpH), false, null);

					if (lineList)
					{
						DisposeNode(graphics);
					}
				}

				using (System.Drawing.Graphics graphics = lastOptions.CreateGraphics())
				{
					// The finished bitmap is copied to the view unscaled, in a single draw, at the
					// origin it was painted for.
					graphics.DrawImageUnscaled(bitmap, (int) (valuesHandle.X - outline + 0.5), (int) (valuesHandle.Y - outline + 0.5));
				}
			}

			// Keeps only this segment's rectangle, so the next call merges it with the following
			// segment.
			valuesHandle.X = x;
			valuesHandle.Y = y;
			valuesHandle.Width = w;
			valuesHandle.Height = h;

			// clear secondary points
			activeContainer.RemoveAt(activeContainer.Count - 1);
		}

		/// <summary>
		/// Connects each pair of consecutive vertices in view coordinates without closing the ring,
		/// and only strokes it with the outline pen, with no fill; fewer than two vertices give an
		/// empty path.
		/// </summary>
		internal override void DisposeNode(System.Drawing.Graphics dataSet)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				for (int index = 0; index < activeContainer.Count - 1; ++index)
				{
					path.AddLine(childUri.JoinVector + activeContainer[index].X, childUri.ReplaceFile + activeContainer[index].Y, childUri.JoinVector + activeContainer[index + 1].X, childUri.ReplaceFile + activeContainer[index + 1].Y);
				}

				if (captionInitialized.Outline != null)
				{
					dataSet.DrawPath(captionInitialized.Outline, path);
				}
			}
		}
	}
}
