/*
 * Lets the user drag out a plain or cloud rectangle and turns it into a square annotation on the
 * page. ChangeMenu with the left button fixes the anchor corner and the page. Each ClosePartition
 * redraws the live preview for the new corner. ClearTemplate erases the preview, converts the
 * final rectangle to page space, and copies the chosen appearance into the annotation before
 * adding it through CloneTextFile.
 */
namespace MivaFen.View.Win
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;

	using MivaFen.Annotations;
	using MivaFen.Graphics;

	internal class OptionsProvider : StubFactory
	{
		private bool cloud;

		/// <summary>
		/// True only between a left-button ChangeMenu on a page and the matching ClearTemplate;
		/// ClosePartition, ClearTemplate and CloneReference ignore input outside that span.
		/// </summary>
		private bool formInProgress;

		private Point storedPoint;

		private Point previousPoint;

		/// <summary>
		/// View-space area covered by the last drawn preview, which the next repaint must cover to
		/// erase it.
		/// </summary>
		private Rectangle annotationEraseRectangle;

		private PathVisualAppearance pathVisualAppearance;

		internal OptionsProvider(PdfDocumentView pdfDocumentView, bool cloud)
			: base(pdfDocumentView)
		{
			this.pathVisualAppearance = cloud ? pdfDocumentView.DefaultCloudSquareAnnotationAppearance : pdfDocumentView.DefaultSquareAnnotationAppearance;
			this.cloud = cloud;
		}

		internal override bool RegisterResource(Point cursorLocation, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left)
			{
				// True only while no extent has been dragged out yet, the anchor and last point
				// being equal; any other button always gives true.
				return (this.storedPoint.X == this.previousPoint.X) && (this.storedPoint.Y == this.previousPoint.Y);
			}

			return true;
		}

		internal override void ChangeMenu(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			if (buttons == MouseButtons.Left && pageInfo != null)
			{
				this.formInProgress = true;

				this.storedPoint = cursorLocation;
				this.previousPoint = cursorLocation;

				this.renderConfig = pageInfo;
			}
		}

		internal override void ClosePartition(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			if (this.formInProgress)
			{
				// Clamping keeps the dragged corner inside the page rectangle.
				if (this.pdfDocumentView.RestrictAnnotationsToVisiblePageArea)
				{
					cursorLocation = this.UnregisterConfig(cursorLocation);
				}

				this.UncheckOptions(pageInfo, cursorLocation, true);
			}
		}

		internal override void ClearTemplate(RegistryCollection pageInfo, Point cursorLocation, MouseButtons buttons)
		{
			if (!this.formInProgress)
			{
				return;
			}

			this.formInProgress = false;

			if (this.pdfDocumentView.RestrictAnnotationsToVisiblePageArea)
			{
				cursorLocation = this.UnregisterConfig(cursorLocation);
			}

			// A final pass with update false repaints the covered area without drawing a preview,
			// erasing it, and leaves annotationEraseRectangle equal to the final rectangle used
			// below.
			this.UncheckOptions(this.renderConfig, cursorLocation, false);

			PdfSquareAnnotation annotation = this.cloud ? new PdfCloudSquareAnnotation() : new PdfSquareAnnotation();

			annotation.VisualRectangle = this.renderConfig.FormatPath(this.annotationEraseRectangle);

			// Fill alpha below 255 becomes the opacity, so alpha 128 gives about 0.502; when an
			// outline exists, its alpha overwrites that value afterwards.
			SolidBrush fill = this.pathVisualAppearance.Fill;

			if (fill != null)
			{
				annotation.InteriorColor = new PdfRgbColor(fill.Color.R, fill.Color.G, fill.Color.B);
				if (fill.Color.A < 255)
				{
					annotation.Opacity = fill.Color.A / 255.0;
				}
			}

			Pen outline = this.pathVisualAppearance.Outline;

			if (outline != null)
			{
				annotation.Border = new PdfAnnotationBorder();

				annotation.Border.Color = new PdfRgbColor(outline.Color.R, outline.Color.G, outline.Color.B);
				annotation.Border.Width = outline.Width;

				// Any non-solid pen style maps to a dashed border, with the dash pattern taken
				// from the pen.
				if (outline.DashStyle != DashStyle.Solid)
				{
					annotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}

				annotation.Border.DashPattern = PathVisualAppearance.TogglePage(outline);

				annotation.Opacity = outline.Color.A / 255.0;
			}

			this.CloneTextFile(annotation);
		}

		/// <summary>
		/// Moves the free corner to cursorLocation and repaints through an offscreen bitmap; update
		/// chooses whether the new preview is drawn on top.
		/// </summary>
		private void UncheckOptions(RegistryCollection pageInfo, Point cursorLocation, bool update)
		{
			this.previousPoint = cursorLocation;

			// Normalizes the two corners into a positive rectangle: anchor (50, 40) and cursor
			// (20, 70) give left 20, width 30, top 40 and height 30.
			int left = this.storedPoint.X;
			int width = this.previousPoint.X - this.storedPoint.X;
			if (width < 0)
			{
				left = this.previousPoint.X;
				width = -width;
			}

			int top = this.storedPoint.Y;
			int height = this.previousPoint.Y - this.storedPoint.Y;
			if (height < 0)
			{
				top = this.previousPoint.Y;
				height = -height;
			}

			Rectangle rectangle = new Rectangle(left, top, width, height);

			// The repaint area is the union of the old and new rectangles, so the part of a larger
			// earlier preview that the new one no longer covers is repainted too.
			if (this.annotationEraseRectangle.IsEmpty == false)
			{
				if (this.annotationEraseRectangle.Contains(rectangle) == false)
				{
					this.annotationEraseRectangle = Rectangle.Union(this.annotationEraseRectangle, rectangle);
				}
			}
			else
			{
				this.annotationEraseRectangle = rectangle;
			}

			int outlineThickness = 0;

			if (this.pathVisualAppearance.Outline != null)
			{
				// Padding leaves room for the outline plus five pixels: a width of 2 gives (int)(2
				// + 0.5 + 5) = 7.
				outlineThickness = (int)(this.pathVisualAppearance.Outline.Width + 0.5 + 5);
			}

			// Math.Max keeps the bitmap at least 1×1 for a zero-sized drag with no outline.
			using (Bitmap bitmap = new Bitmap(Math.Max(1, this.annotationEraseRectangle.Width + 2 * outlineThickness), Math.Max(1, this.annotationEraseRectangle.Height + 2 * outlineThickness), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (Graphics bitmapGraphics = Graphics.FromImage(bitmap))
				{
					// The translation maps the padded view region onto the bitmap origin so view
					// coordinates draw unchanged; the bitmap is then copied back to the same place
					// in one call.
					bitmapGraphics.TranslateTransform(-this.annotationEraseRectangle.X + outlineThickness, -this.annotationEraseRectangle.Y + outlineThickness);
					this.pdfDocumentView.ChangeGroup(bitmapGraphics, new Rectangle(this.annotationEraseRectangle.X - outlineThickness, this.annotationEraseRectangle.Y - outlineThickness, this.annotationEraseRectangle.Width + 2 * outlineThickness, this.annotationEraseRectangle.Height + 2 * outlineThickness), false, null);

					if (update)
					{
						this.CloneReference(bitmapGraphics);
					}
				}

				using (Graphics graphics = this.pdfDocumentView.CreateGraphics())
				{
					graphics.DrawImageUnscaled(bitmap, this.annotationEraseRectangle.X - outlineThickness, this.annotationEraseRectangle.Y - outlineThickness);
				}
			}

			// Only the current rectangle, not the union, is kept as the area the next call must
			// repaint.
			this.annotationEraseRectangle.X = left;
			this.annotationEraseRectangle.Y = top;
			this.annotationEraseRectangle.Width = width;
			this.annotationEraseRectangle.Height = height;
		}

		/// <summary>
		/// Draws the live preview from the anchor and last point, normalized the same way, with the
		/// chosen appearance; it draws nothing while no drag is active.
		/// </summary>
		internal override void CloneReference(Graphics graphics)
		{
			if (this.formInProgress)
			{
				int left = this.storedPoint.X;
				int width = this.previousPoint.X - this.storedPoint.X;
				if (width < 0)
				{
					left = this.previousPoint.X;
					width = -width;
				}

				int top = this.storedPoint.Y;
				int height = this.previousPoint.Y - this.storedPoint.Y;
				if (height < 0)
				{
					top = this.previousPoint.Y;
					height = -height;
				}

				Rectangle rectangle = new Rectangle(left, top, width, height);

				this.pdfDocumentView.LoadProcess(0).TestToolbar(graphics, rectangle, this.pathVisualAppearance);
			}
		}
	}
}
