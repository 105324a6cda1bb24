using MivaFen.Wpf;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents USPS FIM barcode.
	/// </summary>
	public class PdfUspsFimBarcode : Pdf1DBarcode
	{
		#region Ctor

		/// <summary>
		/// Initializes a new instance of the PdfUspsFimBarcode class.
		/// </summary>
		public PdfUspsFimBarcode() { }


		/// <summary>
		/// Initializes a new instance of the PdfUspsFimBarcode class with specific data.
		/// </summary>
		/// <param name="data"></param>
		public PdfUspsFimBarcode(string data) : base(data) { }

		#endregion


		#region Overrides
		/// <summary>
		/// Initialize default properties values.
		/// <para>Called by Ctor after container map setup. Derived classes should be not abuse of execution time in this method.</para>
		/// </summary>
		protected override void Initialize()
		{
			// Has no start or stop symbols and no check digit; the single letter is the whole
			// code.
			startSymbol = '\0';
			stopSymbol = '\0';
			enableCheckSum = false;
			showCheckSum = false;
			// Exactly one of A-D is drawn, and no text is shown under the bars.
			allowedSymbols = "ABCD";
			intercharacterGapSize = 0;
			requiredLength = new int[]{1};
			barcodeTextPosition = PdfBarcodeTextPosition.None;

			// The arrays list alternating bar and space widths in X units and always start and end
			// with a bar.
			containerMap['A'] = new VectorHelper('A', 0, new byte[]{ 1, 1, 1, 5, 1, 5, 1, 1, 1 });														
			containerMap['B'] = new VectorHelper('B', 1, new byte[]{ 1, 3, 1, 1, 1, 3, 1, 1, 1, 3, 1 });													
			containerMap['C'] = new VectorHelper('C', 2, new byte[]{ 1, 1, 1, 3, 1, 3, 1, 3, 1, 1, 1 });													
			containerMap['D'] = new VectorHelper('D', 3, new byte[]{ 1, 1, 1, 1, 1, 3, 1, 3, 1, 1, 1, 1, 1 });											
		}
		#endregion
	}
}
