using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
	/// <summary> Represents an IATA 2 of 5 barcode.
	/// </summary>
	public class PdfIata25Barcode : PdfCode25Barcode
	{
		/// <summary> Initializes a new instance of the <see cref="PdfIata25Barcode"/> class.
		/// </summary>
		public PdfIata25Barcode()
		{
		}

		/// <summary> Initializes a new instance of the <see cref="PdfIata25Barcode"/> class with specified barcode data.
		/// </summary>
		/// <param name="data">The text to convert to barcode.</param>
		public PdfIata25Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Replaces the base setup completely, because base.Initialize is not called.
		/// </summary>
		protected override void Initialize()
		{
			startSymbol = (char)0xfe;
			stopSymbol = (char)0xff;
			allowedSymbols = "0123456789";
			// With this ratio, a 2 in the patterns is a wide element twice the narrow width.
			wideToNarrowRatio = 2;
			// Nine elements alternate bar and space. Every space is narrow, so only the five bars
			// carry data, and exactly two of them are wide.
			symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
			symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
			symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
			symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
			symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
			symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
			symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
			symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
			symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
			symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });
			symbolTable['\xfe'] = new BarcodeSymbol('\xfe', 0, new byte[] { 1, 1, 1 });
			// The stop symbol starts with a wide bar, while the start symbol is all narrow.
			symbolTable['\xff'] = new BarcodeSymbol('\xff', 0, new byte[] { 2, 1, 1 });
		}
	}
}
