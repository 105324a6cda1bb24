/*
 * Creates a square annotation, or a cloud square when the constructor flag is true, by dragging a
 * rectangle on a page. The flag picks both the default appearance and the annotation type. A left
 * mouse down on a page records the anchor, and moves repaint a preview through AttachGroup. Mouse
 * up repaints without the preview and builds the annotation from the last stored rectangle, mapped
 * through the page layout, before passing it to ToggleReference. The handlers share the drag flag,
 * both corners and lineHeader, and do nothing before a drag starts.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class SymbolEventArgs : CommandLayout
	{
		/// <summary>
		/// Set once in the constructor; true selects the cloud appearance and type.
		/// </summary>
		bool idCount;
		/// <summary>
		/// True from a left mouse down on a page until the matching mouse up.
		/// </summary>
		bool namesList;
		Point nextUri, nameInstance;
		/// <summary>
		/// Normalized rectangle stored by the last AttachGroup call, used as the area to repaint
		/// next.
		/// </summary>
		Rectangle lineHeader;
		PathVisualAppearance uriCollection;

		internal SymbolEventArgs(PdfDocumentView namesList, bool nextUri)
			:
			base(namesList)
		{
			lineHeader = new Rectangle();

			if (nextUri)
				uriCollection = namesList.DefaultCloudSquareAnnotationAppearance;
			else
				uriCollection = namesList.DefaultSquareAnnotationAppearance;

			idCount = nextUri;
		}

		internal override bool BatchBuildForm(Point namesList, MouseButtons nextUri)
		{
			// With the left button, true only when the corner still equals the anchor; any other
			// button gives true.
			if (nextUri == MouseButtons.Left)
			{
				return (this.nextUri.X == nameInstance.X && this.nextUri.Y == nameInstance.Y);
			}

			return true;
		}

		internal override void UncheckAction(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (nameInstance == MouseButtons.Left)
			{
				if (namesList != null)
				{
					this.namesList = true;
					// Both corners start at the click, so a release without moving gives a
					// zero-size rectangle.
					this.nextUri = nextUri;
					this.nameInstance = nextUri;
					cancelID = namesList;
				}
			}
		}

		internal override void EditAddin(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (this.namesList)
			{
				if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
				{
					nextUri = IncreasePartition(nextUri);
				}

				AttachGroup(namesList, nextUri, true);
			}
		}

		internal override void HideDomain(SymbolLayout namesList, Point nextUri, MouseButtons nameInstance)
		{
			if (!this.namesList)
				return;
			// Cleared first, so a repeated release without a new mouse down returns early.
			this.namesList = false;

			if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
			{
				nextUri = IncreasePartition(nextUri);
			}

			// A last repaint with false draws the page content without the preview rectangle.
			AttachGroup(cancelID, nextUri, false);

			PdfSquareAnnotation pdfSquareAnnotation;

			if (idCount)
				pdfSquareAnnotation = new PdfCloudSquareAnnotation();
			else
				pdfSquareAnnotation = new PdfSquareAnnotation();

			// SortImage maps the rectangle that AttachGroup just stored into the annotation's
			// visual rectangle.
			pdfSquareAnnotation.VisualRectangle = cancelID.SortImage(lineHeader);

			SolidBrush solidBrush = uriCollection.Fill;
			if (solidBrush != null)
			{
				pdfSquareAnnotation.InteriorColor = new PdfRgbColor(solidBrush.Color.R, solidBrush.Color.G, solidBrush.Color.B);
				// Fill alpha sets the opacity only when translucent; for example, alpha 64 gives
				// about 0.251.
				if (solidBrush.Color.A < 255)
				{
					pdfSquareAnnotation.Opacity = solidBrush.Color.A / 255.0;
				}
			}

			Pen pen = uriCollection.Outline;
			if (pen != null)
			{
				// Pen color, width and dash pattern go to the border, and any non-solid dash style
				// becomes Dashed.
				pdfSquareAnnotation.Border = new PdfAnnotationBorder();
				pdfSquareAnnotation.Border.Color = new PdfRgbColor(pen.Color.R, pen.Color.G, pen.Color.B);
				pdfSquareAnnotation.Border.Width = pen.Width;
				if (pen.DashStyle != System.Drawing.Drawing2D.DashStyle.Solid)
				{
					pdfSquareAnnotation.Border.Style = PdfAnnotationBorderStyle.Dashed;
				}

				pdfSquareAnnotation.Border.DashPattern = PathVisualAppearance.ViewForm(pen);
				// The pen alpha replaces any opacity set from the fill.
				pdfSquareAnnotation.Opacity = pen.Color.A / 255.0;
			}

			ToggleReference(pdfSquareAnnotation);
		}

		private void AttachGroup(SymbolLayout namesList, Point nextUri, bool nameInstance)
		{
			// The corner is stored before normalizing; for example, anchor (10,10) and corner
			// (4,25) give x 4, width 6, y 10 and height 15.
			this.nameInstance = nextUri;

			int x = this.nextUri.X;
			int width = this.nameInstance.X - this.nextUri.X;
			if (width < 0)
			{
				x = this.nameInstance.X;
				width = -width;
			}

			int y = this.nextUri.Y;
			int height = this.nameInstance.Y - this.nextUri.Y;
			if (height < 0)
			{
				y = this.nameInstance.Y;
				height = -height;
			}

			Rectangle rectangle = new Rectangle(x, y, width, height);

			// Merge the old and new rectangles so the previous preview is painted over. While
			// lineHeader is all zero, it takes the new rectangle.
			if (!lineHeader.IsEmpty)
			{
				if (!lineHeader.Contains(rectangle))
				{
					lineHeader = Rectangle.Union(lineHeader, rectangle);
				}
			}
			else
			{
				lineHeader = rectangle;
			}

			int bitmapArea = 0;
			if (uriCollection.Outline != null)
			{
				// The padding covers the outline plus a margin; a 1-pixel pen gives (int)6.5 = 6.
				bitmapArea = (int)(uriCollection.Outline.Width + 5.5);
			}

			// The padded area is rendered off screen into a bitmap of at least 1×1 pixels, then
			// copied to the control in one draw.
			using (Bitmap bitmap = new Bitmap(Math.Max(1, lineHeader.Width + 2 * bitmapArea), Math.Max(1, lineHeader.Height + 2 * bitmapArea), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics Graphics2D = System.Drawing.Graphics.FromImage(bitmap))
				{
					// Shifts the origin so the padded area's top-left corner lands on bitmap pixel
					// (0,0).
					Graphics2D.TranslateTransform(-lineHeader.X + bitmapArea, -lineHeader.Y + bitmapArea);
					// DeleteStub paints the view content under the padded area; the preview is
					// added only while moving.
					messageDisposed.DeleteStub(Graphics2D, new Rectangle(lineHeader.X - bitmapArea, lineHeader.Y - bitmapArea, lineHeader.Width + 2 * bitmapArea, lineHeader.Height + 2 * bitmapArea), false, null);
					if (nameInstance)
					{
						SelectEditor(Graphics2D);
					}
				}

				using (System.Drawing.Graphics Drawing2D = messageDisposed.CreateGraphics())
				{
					Drawing2D.DrawImageUnscaled(bitmap, lineHeader.X - bitmapArea, lineHeader.Y - bitmapArea);
				}
			}

			// Keeps this frame's rectangle so the next call repaints over it.
			lineHeader.X = x;
			lineHeader.Y = y;
			lineHeader.Width = width;
			lineHeader.Height = height;
		}

		internal override void SelectEditor(System.Drawing.Graphics namesList)
		{
			// Draws the normalized drag rectangle with the chosen appearance through the renderer
			// returned by ShowWindow(0), and only during a drag.
			if (this.namesList)
			{
				int x = nextUri.X;
				int width = nameInstance.X - nextUri.X;
				if (width < 0)
				{
					x = nameInstance.X;
					width = -width;
				}

				int y = nextUri.Y;
				int height = nameInstance.Y - nextUri.Y;
				if (height < 0)
				{
					y = nameInstance.Y;
					height = -height;
				}

				messageDisposed.ShowWindow(0).SaveNode(namesList, new Rectangle(x, y, width, height), uriCollection);
			}
		}
	}
}
