/*
 * Wraps a PdfGraphics surface with the drawing calls barcode classes use: thin lines, filled
 * rectangles, and captions with a background box. Graphics must be assigned before any draw call,
 * because every method uses it directly.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Mac
{
	internal class BarcodeRenderer
	{
		private PdfGraphics graphics;

		internal BarcodeRenderer()
		{

		}

		internal PdfGraphics Graphics
		{
			get
			{
				return graphics;
			}
			set
			{
				graphics = value;
			}
		}

		internal void DrawLine(double x1, double y1, double x2, double y2, PdfColor color)
		{
			PdfPen pen = new PdfPen(color, 0.3f);
			graphics.DrawLine(pen, x1, y1, x2, y2);
		}

		internal void FillRectangle(double left, double top, double width, double height, PdfColor color)
		{
			// Skips zero-width rectangles before creating a brush, such as zero entries that
			// RenderBars multiplies out.
			if (width == 0)
			{
				return;
			}

			PdfBrush brush = new PdfBrush(color);
			graphics.DrawRectangle(null, brush, left, top, width, height, 0);
		}

		internal void DrawText(string text, PdfFont font, double left, double top, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			DrawText(text, font, left, top, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}

		internal void DrawText(string text, PdfFont font, double left, double top, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			PdfBrush textBrush = new PdfBrush(textColor);
			PdfBrush backgroundBrush = null;
			if (backgroundColor != null)
			{
				backgroundBrush = new PdfBrush(backgroundColor);
			}

			double textHeight = font.Size;

			PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, textBrush);
			PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
			layout.HorizontalAlign = horizontalAlign;
			layout.VerticalAlign = verticalAlign;

			// Sets X to the anchor that matches the alignment. The background box below is still
			// centered on left + width / 2 whatever the alignment.
			switch (horizontalAlign)
			{
				case PdfStringHorizontalAlign.Center:
					layout.X = left + width / 2;
					break;
				case PdfStringHorizontalAlign.Right:
					layout.X = left + width;
					break;
				case PdfStringHorizontalAlign.Left:
				default:
					layout.X = left;
					break;
			}

			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				graphics.DrawRectangle(null, backgroundBrush, left + width / 2 - textWidth / 2, top, textWidth, textHeight, 0);
				layout.Y = top;
			}

			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// Example: top 10, height 50 and font size 10 place the box from 50 to 60 and the
				// text Y at 59. Other vertical alignments draw no box and leave Y unset.
				graphics.DrawRectangle(null, backgroundBrush, left + width / 2 - textWidth / 2, top + height - textHeight, textWidth, textHeight, 0);
				layout.Y = top + height - textHeight * 0.1;
			}

			graphics.DrawString(text, appearance, layout);
		}
	}
}
