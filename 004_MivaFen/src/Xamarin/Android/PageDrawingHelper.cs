/*
 * Draws thin lines, filled rectangles and text labels with an optional background bar onto a
 * PdfGraphics target. Graphics must be assigned before drawing, because the drawing methods call
 * it directly.
 */
using MivaFen.Graphics;

namespace MivaFen.Xamarin.Android
{
	internal class PageDrawingHelper
	{
		private PdfGraphics graphics;

		/// <summary>
		/// Fixed pen width used by every DrawLine call.
		/// </summary>
		private const double LineWidth = 0.3f;

		internal PageDrawingHelper()
		{
		}

		internal PdfGraphics Graphics
		{
			get { return graphics; }
			set { graphics = value; }
		}

		internal void DrawLine(double x1, double y1, double x2, double y2, PdfColor color)
		{
			var thePen = new PdfPen(color, LineWidth);

			this.graphics.DrawLine(thePen, x1, y1, x2, y2);
		}

		internal void FillRectangle(double x, double y, double width, double height, PdfColor color)
		{
			// Only zero width is skipped; negative widths and any height are passed on.
			if (width == 0d)
			{
				return;
			}

			var theBrush = new PdfBrush(color);
			this.graphics.DrawRectangle(null, theBrush, x, y, width, height, 0d);
		}

		/// <summary>
		/// Centers the text horizontally by delegating to the full overload.
		/// </summary>
		internal void DrawTextBox(string text, PdfFont font, double x, double y, double width, double height, double boxWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			DrawTextBox(text, font, x, y, width, height, boxWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}

		internal void DrawTextBox(string text, PdfFont font, double x, double y, double width, double height, double boxWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			var theTextBrush = new PdfBrush(textColor);
			PdfBrush theBoxBrush = null;

			if (backgroundColor != null)
			{
				theBoxBrush = new PdfBrush(backgroundColor);
			}

			// The background bar is one font size tall; for example, a 10-point font gives a
			// 10-unit bar.
			var theTextBoxHeight = font.Size;
			var appearance = new PdfStringAppearanceOptions(font, null, theTextBrush);
			var layout = new PdfStringLayoutOptions();
			layout.HorizontalAlign = horizontalAlign;
			layout.VerticalAlign = verticalAlign;

			// Picks the text anchor X for the alignment: with x 100 and width 40, Center anchors
			// at 120, Right at 140, and any other value at 100.
			switch (horizontalAlign)
			{
				case PdfStringHorizontalAlign.Center:
					{
						layout.X = x + (width / 2d);
						break;
					}

				case PdfStringHorizontalAlign.Right:
					{
						layout.X = x + width;
						break;
					}

				default:
					{
						layout.X = x;
						break;
					}
			}

			// The bar is centered on the box midpoint whatever the horizontal alignment; with x
			// 100, width 40 and boxWidth 20 it spans 110 to 130.
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				this.graphics.DrawRectangle(null, theBoxBrush, (x + (width / 2d)) - (boxWidth / 2d), y, boxWidth, theTextBoxHeight, 0d);
				layout.Y = y;
			}

			// With y 0, height 50 and font size 10, the bar starts at 40 and the text Y is 49, a
			// tenth of the font size above the bottom edge.
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				this.graphics.DrawRectangle(null, theBoxBrush, (x + (width / 2d)) - (boxWidth / 2d), y + height - theTextBoxHeight, boxWidth, theTextBoxHeight, 0d);
				layout.Y = (y + height) - (theTextBoxHeight * 0.1);
			}

			// Vertical alignments other than Top or Bottom draw no bar and leave layout.Y unset
			// here.
			this.graphics.DrawString(text, appearance, layout);
		}
	}
}
