/*
 * Lets the user drag out a rectangle on a page and creates a free text annotation with the view's
 * default free text appearance. ListPartition records the start point and page. AddAction updates
 * endPoint and redraws a rubber-band trace through an off-screen bitmap. HideCommand erases the
 * trace and builds the annotation from traceRect, and the drag fields are shared by these calls,
 * which must come in that order.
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
	internal class ClientProvider : Package
	{
		private bool isDrawing = false;
		private System.Drawing.Point startPoint = new System.Drawing.Point();

		private System.Drawing.Point endPoint = new System.Drawing.Point();
		/// <summary>
		/// After each RedrawTrace this is the normalized rectangle from startPoint to the last
		/// location; HideCommand reads it after the final erase.
		/// </summary>
		private System.Drawing.Rectangle traceRect = new System.Drawing.Rectangle();

		private PathVisualAppearance appearance = null;
		
		internal ClientProvider(PdfDocumentView drawer)
				: base(drawer)
		{
			appearance = drawer.DefaultFreeTextAnnotationAppearance;
		}

		// certain message types -> no change of scroll
		internal override bool TestNetwork(System.Drawing.Point location, System.Windows.Forms.MouseButtons buttons)
		{
			// startPoint == endPoint ... if DragOver comes with a different location, the MouseMove wasn't called in between -> no trace drawn
			return (startPoint.X == endPoint.X) && (startPoint.Y == endPoint.Y) || (!(buttons == System.Windows.Forms.MouseButtons.Left));
		}

		/// <summary>
		/// Only a left-button start on a non-null page begins a drag. Equal start and end points
		/// make TestNetwork report no movement yet.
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
			// Cleared before the erase so RebuildImage stops drawing the trace.
			if (!isDrawing) { return; }

			isDrawing = false;

			if (handlerHeader.RestrictAnnotationsToVisiblePageArea)
			{
				location = BuildPlugin(location);
			}

			// erase the trace
			RedrawTrace(userDataCache, location, false);

			// left button up - make free text annotation
			if ((this.traceRect.Width > 0) && (this.traceRect.Height > 0))
			{
				PdfFreeTextAnnotation annotation = new PdfFreeTextAnnotation();
				annotation.VisualRectangle = userDataCache.CloseFunction(traceRect);

				// set fill and outline
				SolidBrush fillBrush = appearance.Fill;
				if (fillBrush != null)
				{
					annotation.InteriorColor = new PdfRgbColor(fillBrush.Color.R, fillBrush.Color.G, fillBrush.Color.B);

					// A fully opaque fill leaves Opacity untouched.
					if (fillBrush.Color.A < 255)
					{
						annotation.Opacity = (double)fillBrush.Color.A / 255.0;
					}
				}

				Pen outlinePen = appearance.Outline;
				if (outlinePen != null)
				{
					annotation.BorderColor = new PdfRgbColor(outlinePen.Color.R, outlinePen.Color.G, outlinePen.Color.B);
					annotation.BorderWidth = (double)outlinePen.Width;

					// This overrides any opacity set from the fill. For example, a fill alpha of
					// 128 gives 128/255 ≈ 0.50, but an opaque outline then sets 1.0.
					annotation.Opacity = (double)outlinePen.Color.A / 255.0;
				}

				ClosePartition(annotation);
			}
		}

		/// <summary>
		/// Recomputes the normalized rectangle to the new location and widens traceRect to cover
		/// both the previous and the new trace. It then blits a padded bitmap to the view; with
		/// drawTrace false, the area is repainted without the trace.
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
			else
			{
				traceRect = rect;
			}

			// window margin around the shape
			int outline = 0;

			if (appearance.Outline != null)
			{
				// Example: a 2-pixel outline gives (int)7.5 = 7 pixels of margin on each side.
				outline = (int)(appearance.Outline.Width + 5.5);
			}

			using (Bitmap tempImg = new Bitmap(Math.Max(1, traceRect.Width + 2 * outline), Math.Max(1, traceRect.Height + 2 * outline), PixelFormat.Format32bppArgb))
			{
				using (Graphics tempGraphics = Graphics.FromImage(tempImg))
				{
					// Moves the padded area's top-left corner to the bitmap origin, so view-space
					// drawing lands inside the bitmap.
					tempGraphics.TranslateTransform(-traceRect.X + outline, -traceRect.Y + outline);

					handlerHeader.CloseDialog(tempGraphics,
											new Rectangle(traceRect.X - outline, traceRect.Y - outline,
																traceRect.Width + 2 * outline, traceRect.Height + 2 * outline),
											false, null);

					if (drawTrace)
					{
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
			// Narrowed back to the current rectangle, so the next union covers exactly the old and
			// the new trace.
			traceRect.Y = rectY;
			traceRect.Width = rectWidth;
			traceRect.Height = rectHeight;
		}

		/// <summary>
		/// Draws only while a drag is active, using the adorner from GetAnnotationResizeAdorner(0)
		/// with the free text appearance and the same normalization as RedrawTrace.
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

				((BitmapType)(handlerHeader.GetAnnotationResizeAdorner(0))).NavigateMemory(g, new Rectangle(rectX, rectY, rectWidth, rectHeight),
																								appearance);
			}
		}
	}
}
