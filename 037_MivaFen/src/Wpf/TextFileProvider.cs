/*
 * Draws lines, filled rectangles and text with an optional background box onto a PdfGraphics. The
 * caller must assign it through SearchEditor before any drawing call, since every drawing method
 * uses the field directly.
 */
using System.Windows;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	internal class TextFileProvider
	{
		#region Private Fields

		private PdfGraphics graphics;

		#endregion // Private Fields

		#region Constructors

		internal TextFileProvider()
		{
		}
		#endregion // Constructors

		#region Internal Properties

		internal PdfGraphics SearchEditor
		{
			get
			{
				return this.graphics;
			}

			set
			{
				this.graphics = value;
			}
		}
		#endregion // Internal Properties

		#region Methods

		internal void SortAddin(double x1, double y1, double x2, double y2, PdfColor color)
		{
			// The line width is fixed at 0.3 whatever the color.
			PdfPen _pen = new PdfPen(color, 0.3f); 
			this.graphics.DrawLine(_pen, x1, y1, x2, y2);
		}

		internal void CopyAddin(double x, double y, double width, double height, PdfColor color)
		{
			// Zero-width rectangles are skipped; others are filled with the color and drawn
			// without an outline pen.
			if (width == 0)
			{
				return;
			}
			PdfBrush _brush = new PdfBrush(color);
			this.graphics.DrawRectangle(null, _brush, x, y, width, height, 0);
		}

		internal void ProcessSelection(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			// Same as the full overload, with text centered horizontally.
			this.ProcessSelection(text, font, x, y, width, height, textWidth, PdfStringHorizontalAlign.Center, verticalAlign, textColor, backgroundColor);
		}

		internal void ProcessSelection(string text, PdfFont font, double x, double y, double width, double height, double textWidth, PdfStringHorizontalAlign horizontalAlign, PdfStringVerticalAlign verticalAlign, PdfColor textColor, PdfColor backgroundColor)
		{
			PdfBrush _textBrush = new PdfBrush(textColor);
			PdfBrush _backgroundBrush = null;
			if (backgroundColor != null)
			{
				_backgroundBrush = new PdfBrush(backgroundColor);
			}
			// The font size stands in for the text height when sizing the background box.
			double _textHeight = font.Size;

			PdfStringAppearanceOptions _fsao = new PdfStringAppearanceOptions(font, (PdfPen)null, _textBrush);
			PdfStringLayoutOptions _fslo = new PdfStringLayoutOptions();

			_fslo.HorizontalAlign = horizontalAlign;
			_fslo.VerticalAlign = verticalAlign;

			// The X anchor is the left edge, midpoint or right edge of the area; any other value
			// falls back to the left edge.
			switch (horizontalAlign)
			{
				default:
				case PdfStringHorizontalAlign.Left:
					_fslo.X = x;
					break;

				case PdfStringHorizontalAlign.Center:
					_fslo.X = x + (width / 2);
					break;

				case PdfStringHorizontalAlign.Right:
					_fslo.X = x + width;
					break;
			}

			if (verticalAlign == PdfStringVerticalAlign.Top)
			{
				// The background box is centered on the area whatever horizontalAlign says: with x
				// 10, width 100 and textWidth 40 it spans 40 to 80. A null backgroundColor passes
				// a null brush.
				this.graphics.DrawRectangle(null, _backgroundBrush, x + width / 2 - (textWidth / 2), y, textWidth, _textHeight, 0);
				_fslo.Y = y;
			}

			// The box sits in the band ending at y + height, and the text anchor is placed a tenth
			// of the font size short of that edge; for alignments other than Top and Bottom no box
			// is drawn and no Y is assigned.
			if (verticalAlign == PdfStringVerticalAlign.Bottom)
			{
				this.graphics.DrawRectangle(null, _backgroundBrush, x + (width / 2) - (textWidth / 2), y + height - _textHeight, textWidth, _textHeight, 0);
				_fslo.Y = y + height - _textHeight * 0.1;
			}

			this.graphics.DrawString(text, _fsao, _fslo);
		}

		#endregion // Methods
	}
}
