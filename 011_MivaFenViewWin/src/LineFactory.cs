/*
 * Draws square or cloud square annotations by dragging with the left button. A press records the
 * start point and page, and each move redraws a rubber-band rectangle directly on the view.
 * Release repaints the area without the rubber band and passes the final rectangle through the
 * page's CloseFunction. The annotation then takes its color, border and opacity from the view's
 * default appearance for the chosen kind.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class LineFactory : Package
	{
		bool isCloud;

		bool isDrawing;
		
		Point startPoint;
		
		Point endPoint;

		/// <summary>
		/// Rectangle drawn by the previous tracking step, in view coordinates; the next step
		/// repaints at least this area so the old outline is erased.
		/// </summary>
		Rectangle lastBounds = new Rectangle();

		PathVisualAppearance appearance;

		internal LineFactory(PdfDocumentView view, bool cloud)
			:
			base(view)
		{
			PathVisualAppearance appearance;
			
			if (!cloud)
			{
				appearance = view.DefaultSquareAnnotationAppearance;
			}
			else
			{
				appearance = view.DefaultCloudSquareAnnotationAppearance;
			}

			this.appearance = appearance;

			this.isCloud = cloud;
		}

		/// <summary>
		/// For the left button this is true only while start and end coincide, that is, before a
		/// drag has moved the end point; for every other button it is true.
		/// </summary>
		internal override bool TestNetwork(Point location, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				return (this.startPoint.X == endPoint.X && this.startPoint.Y == endPoint.Y);
			}
			else
			{
				return true;
			}
		}

		internal override void ListPartition(ActivatorStream page, Point location, MouseButtons button)
		{
			if (button == MouseButtons.Left)
			{
				if (page != null)
				{
					this.isDrawing = true;
					this.startPoint = location;
					this.endPoint = location;
					userDataCache = page;
				}
			}
		}

		internal override void AddAction(ActivatorStream page, Point location, MouseButtons button)
		{
			if (this.isDrawing)
			{
				if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
				{
					// When the view restricts annotations to the visible page area, the point is
					// first clamped to the page.
					location = BuildPlugin(location);
				}

				DrawTrackingRectangle(page, location, true);
			}
		}

		internal override void HideCommand(ActivatorStream page, Point location, MouseButtons button)
		{
			if (this.isDrawing)
			{
				this.isDrawing = false;

				if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
				{
					location = BuildPlugin(location);
				}

				// The final pass repaints without the overlay, which erases the rubber band and
				// leaves lastBounds equal to the annotation's rectangle.
				DrawTrackingRectangle(userDataCache, location, false);

				PdfSquareAnnotation annotation = isCloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

				annotation.VisualRectangle = userDataCache.CloseFunction(this.lastBounds);

				SolidBrush brush = appearance.Fill;

				if (brush != null)
				{
					annotation.InteriorColor = new PdfRgbColor(brush.Color.R, brush.Color.G, brush.Color.B);

					if (brush.Color.A < 255)
					{
						annotation.Opacity = brush.Color.A / 255.0;
					}
				}

				Pen pen = appearance.Outline;

				if (pen != null)
				{
					annotation.Border = new PdfAnnotationBorder();

					annotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);

					annotation.Border.Width = pen.Width;

					if (pen.DashStyle != DashStyle.Solid)
					{
						annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
					}

					annotation.Border.DashPattern = PathVisualAppearance.InsertOutline(pen);

					annotation.Opacity = pen.Color.A / 255.0;
				}

				ClosePartition(annotation);
			}
		}

		/// <summary>
		/// Normalizes start and end into a rectangle with non-negative size: start (50, 40) and end
		/// (20, 60) give x 20, y 40, width 30 and height 20.
		/// </summary>
		private void DrawTrackingRectangle(ActivatorStream page, Point location, bool drawSelection)
		{
			this.endPoint = location;

			int x1 = this.startPoint.X;

			int width = this.endPoint.X - this.startPoint.X;

			if (width < 0)
			{
				x1 = this.endPoint.X;

				width = -width;
			}

			int y1 = this.startPoint.Y;

			int height = this.endPoint.Y - this.startPoint.Y;

			if (height < 0)
			{
				y1 = this.endPoint.Y;

				height = -height;
			}

			Rectangle rectangle = new Rectangle(x1, y1, width, height);

			// On the first call lastBounds is empty, so it takes the new rectangle;
			// from then on it covers both old and new rectangles.
			if (!lastBounds.IsEmpty)
			{
				if (!lastBounds.Contains(rectangle))
				{
					lastBounds = Rectangle.Union(lastBounds, rectangle);
				}
			}
			else
			{
				lastBounds = rectangle;
			}

			// The margin covers the outline width plus padding; a 1-pixel pen gives (int)6.5 = 6
			// pixels on each side.
			int extra = 0;

			if (appearance.Outline != null)
			{
				extra = (int)(appearance.Outline.Width + 5.5);
			}

			// The view renders the covered area into an offscreen bitmap, with the translation
			// mapping view coordinates onto it; the overlay goes on top and the result reaches the
			// screen in one copy. Each side is at least 1 so an empty area still makes a valid
			// bitmap.
			using (Bitmap image = new Bitmap(Math.Max(1, lastBounds.Width + (2 * extra)), Math.Max(1, lastBounds.Height + (2 * extra)), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(image))
				{
					graphics.TranslateTransform(-lastBounds.X + extra, -lastBounds.Y + extra);

					handlerHeader.CloseDialog(graphics, new Rectangle(lastBounds.X - extra, lastBounds.Y - extra, lastBounds.Width + (2 * extra), lastBounds.Height + (2 * extra)), false, null);

					if (drawSelection)
					{
						RebuildImage(graphics);
					}
				}

				using (System.Drawing.Graphics graphics = handlerHeader.CreateGraphics())
				{
					graphics.DrawImageUnscaled(image, lastBounds.X - extra, lastBounds.Y - extra);
				}
			}

			// lastBounds shrinks back to the current rectangle, so the next step covers only this
			// rectangle and the next one.
			lastBounds.X = x1;

			lastBounds.Y = y1;

			lastBounds.Width = width;

			lastBounds.Height = height;
		}

		/// <summary>
		/// Draws the overlay only while dragging, normalizing the rectangle the same way and
		/// drawing it through resize adorner 0 with this handler's appearance.
		/// </summary>
		internal override void RebuildImage(System.Drawing.Graphics graphics)
		{
			if (this.isDrawing)
			{
				int x1 = startPoint.X;

				int width = endPoint.X - startPoint.X;

				if (width < 0)
				{
					x1 = endPoint.X;

					width = -width;
				}

				int y1 = startPoint.Y;

				int height = endPoint.Y - startPoint.Y;

				if (height < 0)
				{
					y1 = endPoint.Y;

					height = -height;
				}

				((BitmapType)handlerHeader.GetAnnotationResizeAdorner(0)).NavigateMemory(graphics, new Rectangle(x1, y1, width, height), appearance);
			}
		}
	}
}
