/*
 * Draws onto a PdfGraphics that must be assigned through Disable before any drawing call, since
 * every method dereferences it. Lines use a 0.3-wide pen, rectangles are filled with a brush and
 * no pen, and text is placed by anchor points worked out from the cell bounds and alignment. The
 * shorter GenerateServer overload only fixes horizontal centering and forwards to the full one,
 * which may also paint a background band the height of the font size behind top- or bottom-aligned
 * text.
 */
using System;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
	/// <summary>
	/// Draws lines, filled rectangles and text on PDF graphics.
	/// </summary>
	internal class ContextSerializer
	{
		/// <summary>
		/// PdfGraphics
		/// </summary>
		internal MivaFen.Graphics.PdfGraphics Disable
		{
			get { return this.graphics; }
			set { this.graphics = value; }
		}

		private MivaFen.Graphics.PdfGraphics graphics;

		/// <summary>
		/// DrawLine
		/// </summary>
		internal void ResolveSymbol(Double x1, Double y1, Double x2, Double y2, MivaFen.Graphics.PdfColor color)
		{
			// Every line uses the same thin 0.3 pen width, so only the color varies between calls.
			PdfPen pdfPen = new PdfPen(color, 0.3f);
			this.graphics.DrawLine(pdfPen, x1, y1, x2, y2);
		}

		/// <summary>
		/// DrawRectangle
		/// </summary>

		internal void CheckLine(Double x, Double y, Double width, Double height, MivaFen.Graphics.PdfColor color)
		{
			// A zero width draws nothing; negative widths are still passed on.
			if (width == 0)
				return;

			PdfBrush pdfBrush = new PdfBrush(color);

			this.graphics.DrawRectangle(null, pdfBrush, x, y, width, height, 0);
		}

		internal void GenerateServer
		(
		  String text,
		  MivaFen.Graphics.PdfFont font,
		  Double x,
			Double y,
		  Double width,
			Double height,
		  Double backgroundWidth,
		  MivaFen.Graphics.PdfStringVerticalAlign verticalAlign,
		  MivaFen.Graphics.PdfColor textColor,
		  MivaFen.Graphics.PdfColor backgroundColor
		)
		{
			// Forwards every argument and supplies centered horizontal alignment.
			this.GenerateServer
			(
		   text,
		  font,
		  x,
			y,
		  width,
			height,
		  backgroundWidth,
		  PdfStringHorizontalAlign.Center,
		  verticalAlign,
		  textColor,
		  backgroundColor
			);
		}
		internal void GenerateServer
		(
		  String text,
		  MivaFen.Graphics.PdfFont font,
		  Double x,
			Double y,
		  Double width,
			Double height,
		  Double backgroundWidth,
		  MivaFen.Graphics.PdfStringHorizontalAlign horizontalAlign,
		  MivaFen.Graphics.PdfStringVerticalAlign verticalAlign,
		  MivaFen.Graphics.PdfColor textColor,
		  MivaFen.Graphics.PdfColor backgroundColor
		)
		{
			MivaFen.Graphics.PdfBrush brush = new MivaFen.Graphics.PdfBrush(textColor);
			MivaFen.Graphics.PdfBrush backgroundBrush = null;

			// With no background color the brush stays null and is still passed to the Top and
			// Bottom band rectangles below.
			if (backgroundColor != null)
			{
				backgroundBrush = new MivaFen.Graphics.PdfBrush(backgroundColor);
			}


			// The font size doubles as the height of the background band.
			double fontSize = font.Size;

			MivaFen.Graphics.PdfStringAppearanceOptions appearaceOptions = new MivaFen.Graphics.PdfStringAppearanceOptions(font, null, brush);
			MivaFen.Graphics.PdfStringLayoutOptions layoutOptions = new MivaFen.Graphics.PdfStringLayoutOptions();
			layoutOptions.HorizontalAlign = horizontalAlign;
			layoutOptions.VerticalAlign = verticalAlign;

			// Picks the text anchor X: with x=10 and width=100, Center gives 60, Right gives 110,
			// and Left or any other value gives 10.
			switch (horizontalAlign)
			{
				case PdfStringHorizontalAlign.Center:
					layoutOptions.X = x + width / 2f;

					break;
				case PdfStringHorizontalAlign.Right:
					layoutOptions.X = x + width;
					break;
				case PdfStringHorizontalAlign.Left:
				default:
					layoutOptions.X = x;
					break;
			}

			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				// The band is centered on the cell whatever the horizontal alignment: with x=10,
				// width=100 and backgroundWidth=40 it spans 40 to 80, from y down one font size.
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2f - backgroundWidth / 2f, y, backgroundWidth, fontSize, 0);
				layoutOptions.Y = y;
			}

			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				// The band sits on the cell's lower edge and the text anchor is lifted by a tenth
				// of the font size: with y=0, height=50 and size 10 the band covers 40 to 50 and Y
				// is 49.
				this.graphics.DrawRectangle(null, backgroundBrush, x + width / 2f - backgroundWidth / 2f, y + height - fontSize, backgroundWidth, fontSize, 0);
				layoutOptions.Y = y + height - fontSize * 0.1;
			}

			if (verticalAlign == PdfStringVerticalAlign.Middle)
			{
				// Middle alignment anchors at the vertical center and paints no background band.
				layoutOptions.Y = y + height / 2f;
			}

			this.graphics.DrawString(text, appearaceOptions, layoutOptions);
		}
	}
}
