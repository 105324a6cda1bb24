/*
 * Lets the user drag out a rectangle on a page and creates an ellipse annotation inside it with
 * the view's default circle appearance. ListPartition records the start point and page. AddAction
 * redraws an anti-aliased ellipse preview through an off-screen bitmap as endPoint moves.
 * HideCommand erases the preview and builds the annotation with fill, border, dash and opacity
 * taken from the appearance, and these calls share the drag fields, so they must run in that
 * order.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

using MivaFen.Graphics;
using MivaFen.Annotations;

using System.Windows.Forms;

namespace MivaFen.View.Win
{
	internal class IconStream : Package
	{
		private bool isDrawing = false;
		private System.Drawing.Point startPoint = new System.Drawing.Point();

		private System.Drawing.Point endPoint = new System.Drawing.Point();
		/// <summary>
		/// Holds the rectangle last drawn, so the next redraw also covers and paints over the
		/// previous preview.
		/// </summary>
		private System.Drawing.Rectangle traceRect = new System.Drawing.Rectangle();

		private PathVisualAppearance appearance = null;
		
		internal IconStream(PdfDocumentView drawer)
				: base(drawer)
		{
			appearance = drawer.DefaultCircleAnnotationAppearance;
		}

		// certain message types -> no change of scroll
		internal override bool TestNetwork(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// startPoint == endPoint ... if DragOver comes with a different location, the MouseMove wasn't called in between -> no trace drawn
			return (startPoint.X == endPoint.X) && (startPoint.Y == endPoint.Y) || (!(buttons == System.Windows.Forms.MouseButtons.Left));
		}

		/// <summary>
		/// Only a left-button start on a non-null page begins a drag. Start and end are set equal,
		/// so TestNetwork reports no movement until AddAction runs.
		/// </summary>
		internal override void ListPartition(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (buttons == System.Windows.Forms.MouseButtons.Left)
			{
				if (visualPage != null)
				{
					this.isDrawing = true;

					startPoint = location;
					endPoint = location;

					userDataCache = visualPage;
				}
			}
		}

		internal override void AddAction(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (isDrawing)
			{
				if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
				{
					location = BuildPlugin(location);
				}

				RedrawTrace(visualPage, location, true);
			}
		}

		internal override void HideCommand(ActivatorStream visualPage, System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			if (!isDrawing) { return; }

			// Cleared first, so the erasing redraw below draws no ellipse.
			isDrawing = false;

			if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
			{
				location = BuildPlugin(location);
			}

			// erase the trace
			RedrawTrace(userDataCache, location, false);

			// left button up - make ellipse
			PdfCircleAnnotation annotation = new PdfCircleAnnotation();
			// traceRect now equals the final normalized drag rectangle; its conversion by
			// CloseFunction sets the annotation bounds.
			annotation.VisualRectangle = userDataCache.CloseFunction(traceRect);

			// set fill and outline
			SolidBrush fillBrush = appearance.Fill;
			if (fillBrush != null)
			{
				annotation.InteriorColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);

				// An opaque fill leaves Opacity as it is.
				if (fillBrush.Color.A < 255)
				{
					annotation.Opacity = (double)fillBrush.Color.A / 255.0;
				}
			}

			Pen outlinePen = appearance.Outline;
			if (outlinePen != null)
			{
				// A border object is created only when an outline pen exists; without a pen, the
				// annotation gets no border here.
				annotation.Border = new PdfAnnotationBorder();

				annotation.Border.Color = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
				annotation.Border.Width = (double)outlinePen.Width;

				// Any pen style other than Solid is written as Dashed. The dash pattern from
				// InsertOutline is set for solid pens as well.
				if (outlinePen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}

				annotation.Border.DashPattern = PathVisualAppearance.InsertOutline(outlinePen);

				// Overrides the opacity taken from the fill: a pen alpha of 255 gives 1.0 even
				// when the fill alpha was below 255.
				annotation.Opacity = (double)outlinePen.Color.A / 255.0;
			}

			ClosePartition(annotation);
		}

		/// <summary>
		/// Example: start (50,40) and pointer (20,60) give a rectangle at (20,40) of size 30×20.
		/// The padded bitmap spans this and the previous rectangle, so the old ellipse is replaced
		/// in one blit.
		/// </summary>
		private void RedrawTrace(ActivatorStream drawPage, System.Drawing.Point location, bool drawTrace)
		{
			endPoint = location;
			int rectX = this.startPoint.X;
			int rectWidth = this.endPoint.X - this.startPoint.X;

			if (rectWidth < 0)
			{
				rectX = this.endPoint.X;
				rectWidth = -rectWidth;
			}

			int rectY = this.startPoint.Y;
			int rectHeight = this.endPoint.Y - this.startPoint.Y;
			if (rectHeight < 0)
			{
				rectY = this.endPoint.Y;
				rectHeight = -rectHeight;
			}

			Rectangle rect = new Rectangle(rectX, rectY, rectWidth, rectHeight);

			// union the drawn trace with the elements in traceRect
			if (!traceRect.IsEmpty)
			{
				if (!traceRect.Contains(rect))
				{
					traceRect = Rectangle.Union(traceRect, rect);
				}
			}

			// window margin around the shape
			int outline = 0;

			if (appearance.Outline != null)
			{
				// The margin is (int)(pen width + 5.5): a width of 3 gives 8.
				outline = (int)(appearance.Outline.Width + 5.5);
			}

			// Math.Max prevents a zero-sized bitmap when the area has no width or height.
			using (Bitmap tempImg = new Bitmap(Math.Max(1, traceRect.Width + 2 * outline), Math.Max(1, traceRect.Height + 2 * outline), PixelFormat.Format32bppArgb))
			{
				using (Graphics tempGraphics = Graphics.FromImage(tempImg))
				{
					tempGraphics.TranslateTransform(-traceRect.X + outline, -traceRect.Y + outline);

					handlerHeader.CloseDialog(tempGraphics,
						new Rectangle(traceRect.X - outline, traceRect.Y - outline,
											traceRect.Width + 2 * outline, traceRect.Height + 2 * outline),
						false, null);

					if (drawTrace)
					{
						// Anti-aliasing is set only when the preview is drawn; the erase path
						// draws no ellipse.
						tempGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

						RebuildImage(tempGraphics);
					}
				}

				using (Graphics g = handlerHeader.CreateGraphics())
				{
					g.DrawImageUnscaled(tempImg, traceRect.X - outline, traceRect.Y - outline);
				}
			}

			// remember the current trace rectangle
			traceRect.X = rectX;
			traceRect.Y = rectY;
			traceRect.Width = rectWidth;
			// Reset to the current rectangle, so the next redraw unions the old rectangle with the
			// new one.
			traceRect.Height = rectHeight;
		}

		/// <summary>
		/// While a drag is active, draws the ellipse preview. It then calls the adorner from
		/// GetAnnotationResizeAdorner(0) with the view's SelectionRectangleAppearance rather than
		/// the circle appearance.
		/// </summary>
		internal override void RebuildImage(System.Drawing.Graphics g)
		{
			if (isDrawing)
			{
				int rectX = startPoint.X;
				int rectWidth = endPoint.X - startPoint.X;

				if (rectWidth < 0)
				{
					rectX = endPoint.X;
					rectWidth = -rectWidth;
				}

				int rectY = startPoint.Y;
				int rectHeight = endPoint.Y - startPoint.Y;
				if (rectHeight < 0)
				{
					rectY = endPoint.Y;
					rectHeight = -rectHeight;
				}

				// The fill is drawn first, so the outline lies on top of it.
				if (appearance.Fill != null)
				{
					g.FillEllipse(appearance.Fill, rectX, rectY, rectWidth, rectHeight);
				}
				if (appearance.Outline != null)
				{
					g.DrawEllipse(appearance.Outline, rectX, rectY, rectWidth, rectHeight);
				}

				((BitmapType)(handlerHeader.GetAnnotationResizeAdorner(0))).NavigateMemory(g, new Rectangle(rectX, rectY, rectWidth, rectHeight),
																								handlerHeader.SelectionRectangleAppearance);
			}
		}
	}
}
