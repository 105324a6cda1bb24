/*
 * Draws lines, filled rectangles and text onto the PdfGraphics held in FreeControl, which must be
 * set before any drawing call. Text drawing places the anchor X according to the horizontal
 * alignment. For top or bottom vertical alignment it first paints a background band one font size
 * tall under the text.
 */
using MivaFen.Graphics;
using MivaFen;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Xamarin.iOS
{
	internal class DockingPaneQueue
	{
		// Constructors
		internal DockingPaneQueue()
		{
		}

		// Properties
		internal PdfGraphics FreeControl { get; set; }

		// Methods
		internal void ReduceDialog(double x1, double y1, double x2, double y2, PdfColor color)
		{
			PdfPen pen = new PdfPen(color, 0.30000001192092896);
			this.FreeControl.DrawLine(pen, x1, y1, x2, y2);
		}

		internal void InsertBookmark(double x, double y, double width, double height, PdfColor color)
		{
			// A zero width skips the fill entirely, while any other width, including a negative
			// one, reaches DrawRectangle.
			if (width == 0d)
			{
				return;
			}
			PdfBrush brush = new PdfBrush(color);
			this.FreeControl.DrawRectangle(null, brush, x, y, width, height, 0d);
		}

		internal void CloneClient(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			// The shorter overload always centres the text horizontally.
			this.CloneClient(text, font, x, y, width, height, backgroundWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}

		internal void CloneClient(string text, PdfFont font, double x, double y, double width, double height, double backgroundWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			PdfBrush textBrush = new PdfBrush(textColor);
			PdfBrush backgroundBrush = null;
			if (backgroundColor != null)
			{
				backgroundBrush = new PdfBrush(backgroundColor);
			}
			double fontSize = font.Size;
			PdfStringAppearanceOptions appearance = new PdfStringAppearanceOptions(font, null, textBrush);
			PdfStringLayoutOptions layout = new PdfStringLayoutOptions();
			layout.HorizontalAlign = horizontalAlign;
			layout.VerticalAlign = verticalAlign;
			switch (horizontalAlign)
			{
			case PdfStringHorizontalAlign.Center:
				layout.X = x + width / 2d;
				break;
			case PdfStringHorizontalAlign.Right:
				layout.X = x + width;
				break;
			case PdfStringHorizontalAlign.Left:
			default:
				layout.X = x;
				break;
			}
			// The band is centred on the middle of the box whatever the horizontal alignment: with
			// x 10, width 100 and backgroundWidth 40 it spans 40 to 80. For alignments other than
			// top and bottom, no band is drawn and layout.Y keeps its default.
			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				this.FreeControl.DrawRectangle(null, backgroundBrush, x + width / 2d - backgroundWidth / 2d, y, backgroundWidth, fontSize, 0d);
				layout.Y = y;
			}
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				this.FreeControl.DrawRectangle(null, backgroundBrush, x + width / 2d - backgroundWidth / 2d, y + height - fontSize, backgroundWidth, fontSize, 0d);
				// The band fills the last font-size strip of the box, and the text anchor sits a
				// tenth of the font size above the box bottom.
				layout.Y = y + height - fontSize * 0.1;
			}
			this.FreeControl.DrawString(text, appearance, layout);
		}
	}
}
