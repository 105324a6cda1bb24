/*
 * Draws a USPS horizontal barcode as a column of identical horizontal bars instead of side-by-side
 * vertical ones. For that reason the width comes from yDimension, the bar length, and the height
 * comes from the barcode width times xDimension. Render fills the background, then stacks one bar
 * per symbol, each xDimension thick and spaced 2 * xDimension apart. The only allowed data symbol
 * is '1'.
 */
using MivaFen.Graphics.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS horizontal barcode.
	/// </summary>
	public class PdfUspsHorizontalBarcode : Pdf1DBarcode
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfUspsHorizontalBarcode class.
		/// </summary>
		public PdfUspsHorizontalBarcode() { }


		/// <summary>
		/// Initializes a new instance of the PdfUspsHorizontalBarcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfUspsHorizontalBarcode(string data) : base(data) { }

		#endregion


		#region Overrides

		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			// Sets all four quiet zones to 1.
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;

			stopSymbol = 'E';
			barcodeTextPosition = PdfBarcodeTextPosition.None;
			allowedSymbols = "1";
			xDimension = 9;
			yDimension = 72;
			intercharacterGapSize = 0;

			containerMap['1'] = new VectorHelper('1', 1, new byte[]{ 1, 1});
			containerMap['E'] = new VectorHelper('E', 1, new byte[]{1});											
		}


		protected override double GetActualWidth()
		{
			// With yDimension 72, xDimension 9 and DisableXmlFile and RebuildConnection both 1,
			// this gives 72 + 2 * 9 = 90. The font size is added only for Top or Bottom text.
			double r = yDimension + (DisableXmlFile + RebuildConnection) * xDimension;

			if(barcodeTextPosition == PdfBarcodeTextPosition.Top ||
				 barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
			{
				if (font != null)
				{
					r += font.Size;
				}				
			}

			return r;
		}

		protected override double GetActualHeight()
		{
			return GetBarcodeWidth() * xDimension;
		}

		protected internal override void Render()
		{
			string symbols = GetBarcodeSymbols();
			double actualWidth = GetActualWidth();

			// A zero width draws nothing, not even the background.
			if (actualWidth == 0)
			{
				return;
			}

			double barTextheight = 0;
			double barTextWidth = 0;

			double actualHeight = Height;
			double actualWidth1 = Width;
			double startRenderY = keywordsDisposed + DisableXmlFile * xDimension;
			string barcodeText = GetBarcodeText();

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				barTextWidth = font.ChangeEditor(barcodeText);
				barTextheight = font.Size;
			}

			if (backgroundColor != null)
			{
				firstFilter.AttachEmulator(left, keywordsDisposed, actualWidth1, actualHeight, backgroundColor);
			}			

			// Only affects the text box passed to LoadDisk; the bars use yDimension for their
			// length.
			actualHeight -= (DisableXmlFile + RebuildConnection) * xDimension;

			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				if (barcodeTextPosition == PdfBarcodeTextPosition.Top ||
					 barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
				{
					if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
					{
						// Text above the bars pushes them down by the font size plus 1.
						startRenderY += barTextheight + 1;
					}
				}
			}

			double x = left + CleanConfig * xDimension;

			for (int i = 0; i < symbols.Length; i++)
			{
				// Every bar shares the same x and is yDimension long and xDimension thick. With
				// xDimension 9, bars start at y, y + 18, y + 36 and so on, leaving a 9-unit gap
				// between them.
				firstFilter.AttachEmulator(x, startRenderY, yDimension, xDimension, barColor);
				startRenderY += 2 * xDimension;
			}


			if (barcodeTextPosition != PdfBarcodeTextPosition.None)
			{
				// TopEmbedded also aligns the text to the top; every other position aligns it to
				// the bottom.
				PdfStringVerticalAlign barcodeTextAlign = (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ?
	PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

				firstFilter.LoadDisk(barcodeText, font, left, keywordsDisposed + DisableXmlFile * xDimension, actualWidth, actualHeight, barTextWidth, barcodeTextAlign, textColor, backgroundColor);
			}
		}

		/// <summary>
		/// Functions that encode data to barcode symbols.
		/// </summary>
		/// <param name="originalData"></param>
		/// <returns></returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Returns one '1' fewer than the input length, so "12345" gives "1111". Empty input
			// makes PadLeft get -1, which throws ArgumentOutOfRangeException.
			return "".PadLeft(originalData.Length - 1, '1');
		}
		#endregion
	}
}
