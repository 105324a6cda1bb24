/*
 * Draws a rotated linear symbol: each character becomes a horizontal strip yDimension long and
 * xDimension thick, and strips are stacked downward with a one-module gap. Initialize narrows the
 * quiet zones to 1 and sets large module sizes. GetActualWidth and GetActualHeight swap the roles
 * of the two dimensions to match this layout. Render fills the background, then draws one strip
 * per character of GetBarcodeSymbols.
 */
using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS horizontal bars barcode.
	/// </summary>
	public class PdfUspsHorizontalBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsHorizontalBarcode"/>.
		/// </summary>
		public PdfUspsHorizontalBarcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsHorizontalBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfUspsHorizontalBarcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
            QuietZones.Right = QuietZones.Left = QuietZones.Bottom = QuietZones.Top = 1;

            stopSymbol = 'E';
			barcodeTextPosition = PdfBarcodeTextPosition.None;
			allowedSymbols = FileCollection.DetachQueue(12249);
			xDimension = 9.0;
			yDimension = 72.0;
			intercharacterGapSize = 0.0;

			windowCache['1'] = new GroupStream('1', 1, new byte[] { 1, 1 });
			windowCache['E'] = new GroupStream('E', 1, new byte[] { 1 });
		}

		protected override double GetActualWidth()
		{
			// With Initialize's values this is 72 + (1 + 1) × 9 = 90 points. The font size is
			// added only when the text sits at the top or bottom and a font exists.
			double width = yDimension + (QuietZoneTop + QuietZoneBottom) * xDimension;

			if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
			{
				if (font != null)
				{
					width += font.Size;
				}
			}



			return width;
		}

		protected override double GetActualHeight()
		{
			// Height grows with the module count from GetBarcodeWidth, because modules run
			// vertically here.
			return GetBarcodeWidth() * xDimension;
		}

		protected internal override void Render()
		{
			string barcodeString = GetBarcodeSymbols();

			double actualWidth = GetActualWidth();

			if (actualWidth == 0)
			{
				return;
			}


			double actualBarcodeTextWidth = 0.0;
			double verticalFontTextHeight = 0.0;
			double height = Height;
			double width = Width;
			double y = top + QuietZoneTop * xDimension;
			double x = left;


			string barcodeText = GetBarcodeText();

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				actualBarcodeTextWidth = font.BuildConnection(barcodeText);
				verticalFontTextHeight = font.Size;
			}

			if (backgroundColor != null)
			{
				renderer.FillRectangle(left, top, width, height, backgroundColor);
			}

			// Removes the top and bottom quiet zones, so the caption drawn later fits the strip
			// area that begins at top plus the top quiet zone.
			height -= (QuietZoneTop + QuietZoneBottom) * xDimension;



			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
					{
						y += verticalFontTextHeight + 1.0;
					}
				}
			}


			double currentx;
            double bottom = y;
            
            // The character's pattern is not consulted. Every character draws one strip at the
            // same x, and y advances by two modules: one strip and one gap.
            for (int i = 0; i < barcodeString.Length; i++)
						{

							currentx = x + QuietZoneLeft * xDimension; //adjust left quiet zone

							

							renderer.FillRectangle(currentx, y, yDimension, xDimension, barColor); //long bar
						y += 2 * xDimension; //2 bars up

            }


            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				PdfStringVerticalAlign textVerticalAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;


				renderer.DrawText(barcodeText, font, left, top + QuietZoneTop * xDimension, actualWidth, height, actualBarcodeTextWidth, textVerticalAlign, textColor, backgroundColor);
			}
		}

		protected override string GetDataToEncode(string originalData)
		{
			// Returns one '1' for each character except the last, so "12345" gives "1111". An
			// empty input would pass −1 to PadLeft, which throws.
			return "".PadLeft(originalData.Length - 1, '1');
		}
	}
}
