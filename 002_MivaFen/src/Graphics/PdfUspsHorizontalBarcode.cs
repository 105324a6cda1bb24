using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Draws a barcode whose bars run horizontally and stack from top to bottom. It has one bar per
	/// symbol, spaced at twice the bar thickness, with a stop symbol 'E' and quiet zones of one
	/// unit on all sides. Width and height are computed as if rotated: the width comes from the bar
	/// length yDimension plus the top and bottom quiet zones, and the height from the symbol
	/// pattern width. Render uses only the number of symbols, not their bar patterns.
	/// </summary>
	public class PdfUspsHorizontalBarcode : Pdf1DBarcode
	{
		public PdfUspsHorizontalBarcode()
		{

		}

		public PdfUspsHorizontalBarcode(string data)
			: base(data)
		{

		}

		protected override void Initialize()
		{
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1.0;

			stopSymbol = 'E';
			barcodeTextPosition = PdfBarcodeTextPosition.None;

			allowedSymbols = "1";

			xDimension = 9;
			yDimension = 72;

			intercharacterGapSize = 0;

			symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[] { 1, 1 });
			symbolBars['E'] = new BarcodeCharacter('E', 1, new byte[] { 1 });
		}

		protected override double GetActualWidth()
		{
			// With the defaults and no text, this is 72 + (1 + 1) * 9 = 90.
			double actualWidth = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

			if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
			{
				if (font != null)
				{
					actualWidth += font.Size;
				}
			}

			return actualWidth;
		}

		protected override double GetActualHeight()
		{
			// The height follows from the pattern width because the bars are stacked vertically,
			// each taking xDimension of height per pattern unit.
			return GetBarcodeWidth() * xDimension;
		}

		internal protected override void Render()
		{
			string symbols = GetBarcodeSymbols();

			double actualWidth = GetActualWidth();
			// A width of zero means there is nothing to draw, so the method returns before the
			// background or any bar is drawn.
			if (actualWidth == 0)
			{
				return;
			}

			double textSize = 0;
			double fontHeight = 0;

			// Height and Width are taken swapped into these names and passed the same way to the
			// background bar.
			double horizontalOffset = Height;
			double verticalOffset = Width;

			double px = top + TopQuietZone * xDimension;
			string barcodeText = GetBarcodeText();

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				textSize = font.CalculateTextWidth(barcodeText);
				fontHeight = font.Size;
			}

			if (backgroundColor != null)
			{
				renderer.DrawBar(left, top, verticalOffset, horizontalOffset, backgroundColor);
			}

			// Removes the top and bottom quiet zones from the height, leaving the area that the
			// text drawn at the end is aligned within.
			horizontalOffset -= (TopQuietZone + BottomQuietZone) * xDimension;

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
					{
						// Text above the bars pushes the first bar down by the font height plus
						// one unit, so the text and bars do not overlap.
						px = px + fontHeight + 1;
					}
				}
			}

			double x = left + LeftQuietZone * xDimension;

			for (int i = 0; i < symbols.Length; i++)
			{
				// Each bar spans yDimension along x and xDimension along y, which matches the
				// width that GetActualWidth computes.
				renderer.DrawBar(x, px, yDimension, xDimension, barColor);

				// Moving by twice the thickness leaves a gap one bar thick between bars; for
				// example, with xDimension 9 the bars start at 9, 27, 45 and so on below the quiet
				// zone.
				px += 2 * xDimension;
			}

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign tvalign = PdfStringVerticalAlign.Bottom;
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
				{
					tvalign = PdfStringVerticalAlign.Top;
				}

				renderer.DrawText(barcodeText, font, left, top + TopQuietZone * xDimension, actualWidth, horizontalOffset, textSize, tvalign, textColor, backgroundColor);
			}
		}

		protected override string GetDataToEncode(string originalData)
		{
			// Produces one '1' for every character but the last; an empty originalData gives a
			// negative length, and PadLeft throws ArgumentOutOfRangeException for that.
			return "".PadLeft(originalData.Length - 1, '1');
		}
	}
}
