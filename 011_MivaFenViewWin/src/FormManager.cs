/*
 * Lets the user drag a rectangle on a page to create a rubber stamp annotation. A left mouse down
 * on a page starts the drag and records the anchor. Each move then repaints the area with a
 * preview through AttachGroup. Mouse up repaints once more without the preview and builds the
 * annotation from the rectangle left in lineHeader, mapped through the page layout, before handing
 * it to ToggleReference. The drag flag, both corners and lineHeader are shared by the handlers, so
 * mouse down must come first; moves and releases do nothing while no drag is active.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Annotations;

namespace MivaFen.View.Win
{
	internal class FormManager : CommandLayout
	{
		/// <summary>
		/// True from a left mouse down on a page until the matching mouse up.
		/// </summary>
		bool namesList;
		/// <summary>
		/// Anchor of the drag and its current corner; both equal the click right after mouse down.
		/// </summary>
		Point nextUri, nameInstance;
		/// <summary>
		/// Normalized rectangle stored by the last AttachGroup call, used as the area to repaint
		/// next time.
		/// </summary>
		Rectangle lineHeader;
		/// <summary>
		/// Default rubber stamp appearance: its outline width pads the repaint area and its fill
		/// alpha sets the opacity.
		/// </summary>
		PathVisualAppearance colorMap;

		internal FormManager(PdfDocumentView namesList)
			:
			base(namesList)
		{
			lineHeader = new Rectangle();
			colorMap = namesList.DefaultRubberStampAnnotationAppearance;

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
			// Cleared first, so a second release without a new mouse down returns early.
			this.namesList = false;

			if (messageDisposed.RestrictAnnotationsToVisiblePageArea)
			{
				nextUri = IncreasePartition(nextUri);
			}

			// A last repaint with false draws the page content over the drag area without the
			// preview rectangle.
			AttachGroup(cancelID, nextUri, false);

			PdfRubberStampAnnotation pdfAnnotation = new PdfRubberStampAnnotation();
			// SortImage maps the rectangle that AttachGroup just stored into the annotation's
			// visual rectangle.
			pdfAnnotation.VisualRectangle = cancelID.SortImage(lineHeader);
			pdfAnnotation.StampName = pdfAnnotation.StampName;

			SolidBrush solidBrush = colorMap.Fill;
			if (solidBrush != null)
			{
				// Unlike the other shapes, any fill alpha is used, so alpha 255 gives opacity 1.0.
				pdfAnnotation.Opacity = solidBrush.Color.A / 255.0;
			}

			ToggleReference(pdfAnnotation);
		}

		private void AttachGroup(SymbolLayout namesList, Point nextUri, bool nameInstance)
		{
			// The corner is stored before normalizing; for example, anchor (50,40) and corner
			// (20,60) give x 20, width 30, y 40 and height 20.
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

			if (!lineHeader.IsEmpty)
			{
				if (!lineHeader.Contains(rectangle))
				{
					lineHeader = Rectangle.Union(lineHeader, rectangle);
				}
			}

			int bitmapArea = 0;
			if (colorMap.Outline != null)
			{
				// The padding covers the outline plus a margin; a 2-pixel pen gives (int)7.5 = 7.
				bitmapArea = (int)(colorMap.Outline.Width + 5.5);
			}

			// The padded area is rendered into an off-screen bitmap of at least 1×1 pixels, then
			// copied to the control in one draw.
			using (Bitmap bitmap = new Bitmap(Math.Max(1, lineHeader.Width + 2 * bitmapArea), Math.Max(1, lineHeader.Height + 2 * bitmapArea), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
			{
				using (System.Drawing.Graphics Drawing2D = System.Drawing.Graphics.FromImage(bitmap))
				{
                    // Shifts the origin so the padded area's top-left corner lands on bitmap pixel
                    // (0,0).
                    Drawing2D.TranslateTransform(-lineHeader.X + bitmapArea, -lineHeader.Y + bitmapArea);
					// DeleteStub paints the view content for the padded area; the preview is
					// layered on top only while moving.
					messageDisposed.DeleteStub(Drawing2D, new Rectangle(lineHeader.X - bitmapArea, lineHeader.Y - bitmapArea, lineHeader.Width + 2 * bitmapArea, lineHeader.Height + 2 * bitmapArea), false, null);
					if (nameInstance)
					{
						SelectEditor(Drawing2D);
					}
				}

				using (System.Drawing.Graphics graphicsPath = messageDisposed.CreateGraphics())
				{
					graphicsPath.DrawImageUnscaled(bitmap, lineHeader.X - bitmapArea, lineHeader.Y - bitmapArea);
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
			// Draws the normalized drag rectangle with the stamp appearance through the renderer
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

				messageDisposed.ShowWindow(0).SaveNode(namesList, new Rectangle(x, y, width, height), colorMap);
			}
		}
	}
}
