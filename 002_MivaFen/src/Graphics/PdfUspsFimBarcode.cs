/*
 * Defines a barcode of exactly one symbol, one of the letters A, B, C or D. Each letter has its
 * own fixed bar pattern. No start or stop symbol, checksum, text or gap between characters is
 * used.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	public class PdfUspsFimBarcode : Pdf1DBarcode
	{
		public PdfUspsFimBarcode()
		{

		}

		public PdfUspsFimBarcode(string data)
			: base(data)
		{

		}

		protected override void Initialize()
		{
			startSymbol = '\0';
			stopSymbol = '\0';

			enableCheckSum = false;
			showCheckSum = false;
			allowedSymbols = "ABCD";
			intercharacterGapSize = 0.00;
			requiredLength = new[] { 1 };
			barcodeTextPosition = PdfBarcodeTextPosition.None;

			symbolBars['A'] = new BarcodeCharacter('A', 0, new byte[] { 1, 1, 1, 5, 1, 5, 1, 1, 1 });
			symbolBars['B'] = new BarcodeCharacter('B', 1, new byte[] { 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });
			symbolBars['C'] = new BarcodeCharacter('C', 2, new byte[] { 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });
			symbolBars['D'] = new BarcodeCharacter('D', 3, new byte[] { 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });
		}
	}
}
