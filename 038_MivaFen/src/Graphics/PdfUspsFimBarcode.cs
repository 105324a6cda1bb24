using MivaFen.Core;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS Facing Identification Mark (FIM A, B, C, D) barcode.
	/// </summary>
	public class PdfUspsFimBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsFimBarcode"/>.
		/// </summary>
		public PdfUspsFimBarcode()
		{

		}

		/// <summary>
		/// Create an new instance of class <see cref="PdfUspsFimBarcode"/>.
		/// </summary>
		/// <param name="data">Barcode data.</param>
		public PdfUspsFimBarcode(string data) : base(data)
		{

		}

		protected override void Initialize()
		{
			// Null start and stop symbols mean that only the chosen mark's pattern is drawn.
			startSymbol = '\0';
			stopSymbol = '\0';

			enableCheckSum = false;
			showCheckSum = false;
			allowedSymbols = FileCollection.DetachQueue(31164);
			intercharacterGapSize = 0.0;

			// Exactly one character, which selects one of the four patterns below.
			requiredLength = new int[] { 1 };

			barcodeTextPosition = PdfBarcodeTextPosition.None;


			// Each array lists alternating bar and space widths in modules.
			windowCache['A'] = new GroupStream('A', 0, new byte[] { 1, 1, 1, 5, 1, 5, 1, 1, 1 });
			windowCache['B'] = new GroupStream('B', 1, new byte[] { 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });
			windowCache['C'] = new GroupStream('C', 2, new byte[] { 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });
			windowCache['D'] = new GroupStream('D', 3, new byte[] { 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });
		}
	}
}
