/*
 * Builds polyline, polygon or cloud polygon annotations from points collected one segment at a
 * time. JoinCommand stores the first point, SelectNode previews the segment from the last stored
 * point to the current one, and DisableStub appends the current point. ProcessOutline turns the
 * list into the annotation type given to the constructor, hands it to ExtractActivity and clears
 * the list. Points are stored minus windowSet's TestTreeNode and BuildMenuItem values, which are
 * added back whenever points are drawn or converted. For that reason JoinCommand must set
 * windowSet first. Holding Shift snaps a segment to horizontal, vertical or 45-degree diagonal.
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
	internal class OutlineResolver : OutlineSerializer
	{
		/// <summary>
		/// region handler enabled
		/// </summary>
		RectangleF handlerEnabled = new RectangleF();

		/// <summary>
		/// appearance of created annotations
		/// </summary>
		PathVisualAppearance urlPosition;

		/// <summary>
		/// These are the vertices of the shape in progress, relative to windowSet's offsets. An
		/// empty list means no shape is started and makes the other handlers return early.
		/// </summary>
		List<Point> nameCollection;

		/// <summary>
		/// This is the latest current point in absolute coordinates, after any Shift snapping.
		/// </summary>
		Point parentCaption;

		PdfAnnotationType nameHandle;


		internal OutlineResolver(PdfDocumentView versionAvailable, PdfAnnotationType generator)
			: base(versionAvailable)
		{
			urlPosition = versionAvailable.DefaultPolylineAnnotationAppearance;
			nameCollection = new List<Point>();
			nameHandle = generator;
		}

		void CloneMemory(Point versionAvailable)
		{
			versionAvailable.X = versionAvailable.X - windowSet.TestTreeNode;
			versionAvailable.Y = versionAvailable.Y - windowSet.BuildMenuItem;
			nameCollection.Add(versionAvailable);
		}

		internal override bool SortSymbol(Point versionAvailable, MouseButtons generator)
		{
			return generator != MouseButtons.Left;
		}

		internal override void JoinCommand(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if ((parentCaption == MouseButtons.Left) && (versionAvailable != null))
			{
				// A later left press while a shape is in progress adds nothing here; vertices
				// after the first come only from DisableStub.
				if (nameCollection.Count == 0)
				{
					windowSet = versionAvailable;
					CloneMemory(generator);
				}
			}
		}

		internal override void SelectNode(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (nameCollection.Count > 0)
			{
				if (lineList.RestrictAnnotationsToVisiblePageArea)
				{
					generator = SearchBitmap(generator);
				}
				TestTeltanex(versionAvailable, generator, true);
			}
		}

		internal override void DisableStub(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (nameCollection.Count == 0)
			{
				return;
			}

			if (lineList.RestrictAnnotationsToVisiblePageArea)
			{
				generator = SearchBitmap(generator);
			}
			TestTeltanex(versionAvailable, generator, true);
			// TestTeltanex removes the point it adds, so the (possibly Shift-snapped) point is
			// appended here for good.
			this.CloneMemory(this.parentCaption);

			// A new point within the closing distance of the first one is dropped again, so
			// releasing right after the first press without moving leaves only that first point.
			if (UpdateXmlFile())
			{
				nameCollection.RemoveAt(nameCollection.Count - 1);
			}
		}

		internal override void ProcessOutline(ProcessService versionAvailable, Point generator, MouseButtons parentCaption)
		{
			if (nameCollection.Count > 0)
			{
				PdfPolylineAnnotation annotation = null;
				switch (nameHandle)
				{
					case PdfAnnotationType.PolyLine:
						annotation = new PdfPolylineAnnotation();
						break;

					case PdfAnnotationType.Polygon:
						annotation = new PdfPolygonAnnotation();
						break;

					case PdfAnnotationType.CloudPolygon:
						annotation = new PdfCloudPolygonAnnotation();
						break;
				}

				//if not polyline, remove last point if it lies close to the first point
				if (nameHandle != PdfAnnotationType.PolyLine)
				{
					if (UpdateXmlFile())
					{
						nameCollection.RemoveAt(nameCollection.Count - 1);
					}
				}
				// This runs for every type, polylines included, and may reverse the vertex order
				// before conversion.
				EditAspect();

				//create points array
				PdfPoint[] points = new PdfPoint[nameCollection.Count];	
				for (int i = 0; i < nameCollection.Count; i++)
				{
					points[i] = this.windowSet.RegisterReference(nameCollection[i].X + windowSet.TestTreeNode, nameCollection[i].Y +
						windowSet.BuildMenuItem);
				}
				annotation.Points = points;

				//create interior color, opacity
				SolidBrush urlHandle = urlPosition.Fill;
				if (urlHandle != null)
				{
					annotation.InteriorColor = new PdfRgbColor(urlHandle.Color.R, urlHandle.Color.G, urlHandle.Color.B);
					if (urlHandle.Color.A < 255)
					{
						annotation.Opacity = urlHandle.Color.A / 255d;
					}
				}

				//create border style, border color, dash patter, opacity
				Pen outlinePen = urlPosition.Outline;
				if (outlinePen != null)
				{
					annotation.Border = new PdfAnnotationBorder();
					annotation.Border.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
					annotation.Border.Width = outlinePen.Width;
					if (outlinePen.DashStyle != DashStyle.Solid)
					{
						annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
					}
					annotation.Border.DashPattern = PathVisualAppearance.GenerateTreeNode(outlinePen);

					annotation.Opacity = outlinePen.Color.A / 255d;
				}

				ExtractActivity(annotation);
			}
			// Clearing here lets the next JoinCommand start a new shape, since it only adds to an
			// empty list.
			nameCollection.Clear();
		}

		/// <summary>
		/// returns true, if distance between first and last point is below the outline width
		/// </summary>
		bool UpdateXmlFile()
		{
			// Example: first (0,0) and last (1,1) are about 1.414 apart, under the fallback of 2
			// used without an outline, so the result is true. With a single vertex, first and last
			// coincide and the result is also true.
			Point startPoint = nameCollection[0];
			Point endPoint = nameCollection[nameCollection.Count - 1];
			double distance = Math.Sqrt((endPoint.X - startPoint.X) * (endPoint.X - startPoint.X) + (endPoint.Y - startPoint.Y) * (endPoint.Y - startPoint.Y));
			double windowsUp;
			if (urlPosition.Outline == null)
			{
				windowsUp = 2;
			}
			else
			{
				windowsUp = urlPosition.Outline.Width;
			}
			double hexToDb = windowsUp;

			return distance < hexToDb;
		}

		void EditAspect()
		{
			// orientation: if sum((x2-x1)*(y2+y1)) is positive, then orientation is clockwise, else if negative, orientation is counterclockwise
			int sum = 0;
			// The previous vertex wraps from the first to the last, so the closing edge is
			// counted. Example: (0,0),(10,0),(10,10) sums -100 + 0 + 0 = -100, and the order is
			// kept.
			for (int i = 0; i < nameCollection.Count; i++)
			{
				Point lastPoint = (i == 0) ? nameCollection[nameCollection.Count - 1] : nameCollection[i - 1];
				sum = sum + (nameCollection[i].X - lastPoint.X) * (nameCollection[i].Y + lastPoint.Y);
			}
			
			//orientation is clockwise
			if (sum > 0)
			{
				nameCollection.Reverse();
			}
		}

		/// <summary>
		/// Snaps the point when Shift is held and adds it to the list temporarily, so SaveBuilder
		/// strokes the path including the new segment. It then repaints the padded union of the
		/// previous and new segment bounds through a bitmap and removes the point again at the end.
		/// The region is reset to this segment's bounds, so the next call covers exactly the old
		/// and new previews.
		/// </summary>
		void TestTeltanex(ProcessService versionAvailable, Point generator, bool parentCaption)
		{
			this.parentCaption = generator;

			// The last vertex is converted back to absolute coordinates so it can be compared with
			// the incoming point.
			Point lastPoint = nameCollection[nameCollection.Count - 1];
			lastPoint.X = lastPoint.X + this.windowSet.TestTreeNode;
			lastPoint.Y = lastPoint.Y + this.windowSet.BuildMenuItem;

			if (Control.ModifierKeys.HasFlag(Keys.Shift))
			{
				int sX = Math.Sign(this.parentCaption.X - lastPoint.X);
				int sY = Math.Sign(this.parentCaption.Y - lastPoint.Y);
				int dX = Math.Abs(this.parentCaption.X - lastPoint.X);
				int dY = Math.Abs(this.parentCaption.Y - lastPoint.Y);

				// When either difference is zero, the segment is already horizontal or vertical
				// and is left as it is.
				if ((dX != 0) && (dY != 0))
				{
					// The ratio is compared with tan 22.5° ≈ 0.414 and tan 67.5° ≈ 2.414. From
					// last point (0,0): (3,10) gives 0.3 and becomes (0,10), (10,3) gives 3.33 and
					// becomes (10,0), and (10,8) gives 1.25 and becomes the diagonal (10,10),
					// using the larger difference.
					if ((double)dX / dY < Math.Tan(Math.PI / 8))
					{
						this.parentCaption.X = lastPoint.X;
					}
					else if ((double)dX / dY > Math.Tan(3 * Math.PI / 8))
					{
						this.parentCaption.Y = lastPoint.Y;
					}
					else
					{
						int min = Math.Max(dX, dY);
						this.parentCaption.X = lastPoint.X + sX * min;
						this.parentCaption.Y = lastPoint.Y + sY * min;
					}
					// This is applied again because snapping changes the point that the caller
					// already adjusted.
					if (lineList.RestrictAnnotationsToVisiblePageArea)
					{
						this.parentCaption = SearchBitmap(this.parentCaption);
					}
				}
			}

			
			CloneMemory(this.parentCaption);
			
			//create draw rectangle
			float uni = lastPoint.X;
			float state = this.parentCaption.X - lastPoint.X;
			if (state < 0)
			{
				uni = this.parentCaption.X;
				state = -state;
			}

			float scenario = lastPoint.Y;
			float tmpModify = this.parentCaption.Y - lastPoint.Y;
			if (tmpModify < 0)
			{
				scenario = this.parentCaption.Y;
				tmpModify = -tmpModify;
			}
			RectangleF activeMode = new RectangleF(uni, scenario, state, tmpModify);

			//if region is not empty, extend it by the new rectangle
			if (handlerEnabled == RectangleF.Empty)
			{
				handlerEnabled = activeMode;
			}
			else
			{
				if (!handlerEnabled.Contains(activeMode))
				{
					handlerEnabled = RectangleF.Union(handlerEnabled, activeMode);
				}
			}

			//image offset
			int offSet = 0;
			if (urlPosition.Outline != null)
			{
				offSet = (int)(urlPosition.Outline.Width + 0.5 + 5);
			}

			// The size is rounded to whole pixels and kept at least 1, since Bitmap rejects a zero
			// dimension. A horizontal first segment without an outline would otherwise have height
			// 0.
			int subTitleColor = Math.Max(1, (int)(handlerEnabled.Width + 2 * offSet + 0.5));
			int subTitle = Math.Max(1, (int)(handlerEnabled.Height + 2 * offSet + 0.5));

			//image
			using (Bitmap bitmap = new Bitmap(subTitleColor, subTitle, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics graphics = Graphics.FromImage(bitmap))
				{
					graphics.SmoothingMode = SmoothingMode.AntiAlias;

					//graphics translation
					graphics.TranslateTransform((-(int)(handlerEnabled.X - offSet + 0.5)), (-(int)(handlerEnabled.Y - offSet + 0.5)));

					//draw image
					lineList.ToggleActivity(graphics, new Rectangle((int)(handlerEnabled.X - offSet + 0.5), (int)(handlerEnabled.Y - offSet + 0.5), subTitleColor, subTitle));

					//draw annotation preview
					if (parentCaption)
					{
						SaveBuilder(graphics);
					}
				}

				using (Graphics graphics = lineList.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, (int)(handlerEnabled.X - offSet + 0.5), (int)(handlerEnabled.Y - offSet + 0.5));
				}
			}

			//set new region
			handlerEnabled.X = uni;
			handlerEnabled.Y = scenario;
			handlerEnabled.Width = state;
			handlerEnabled.Height = tmpModify;

			//remove last list item
			nameCollection.RemoveAt(nameCollection.Count - 1);
		}

		/// <summary>
		/// Joins consecutive vertices, with the offsets added back, into one open path and strokes
		/// it with the outline pen. Every type takes the same branch and nothing is filled. With no
		/// outline or fewer than two vertices, nothing is drawn.
		/// </summary>
		internal override void SaveBuilder(Graphics versionAvailable)
		{
			using (GraphicsPath path = new GraphicsPath())
			{
				for (int i = 0; i < nameCollection.Count - 1; i++)
				{
					path.AddLine(this.windowSet.TestTreeNode + nameCollection[i].X, this.windowSet.BuildMenuItem + nameCollection[i].Y,
						this.windowSet.TestTreeNode + nameCollection[i + 1].X, this.windowSet.BuildMenuItem + nameCollection[i + 1].Y);
				}

				switch (nameHandle)
				{
					case PdfAnnotationType.PolyLine:
					case PdfAnnotationType.Polygon:
					case PdfAnnotationType.CloudPolygon:
					default:
						if (urlPosition.Outline != null)
						{
							versionAvailable.DrawPath(urlPosition.Outline, path);
						}
						break;
				}
			}
		}
	}
}
