/*
 * Configures an interleaved 2 of 5 barcode for 11 digits that always shows one check digit, then
 * regroups the display text with commas and spaces.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate identcode barcode.
	/// </summary>
	public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
	{
		public PdfIdentcodeBarcode ()
		{
		}

		public PdfIdentcodeBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			requiredLength = new int[] {11};
			showCheckSum = true;
		}

		/// <summary>
		/// Multiplies each digit by 4 at even indexes and by 9 at odd ones, then takes the tens
		/// complement. For 12345678901 the sum is 284, so the check digit is (10 - 4) % 10 = 6.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			char[] checkSumSymbols = new char[1];
			int checkSumSum = 0;
			int[] checkSumWeight = new int[] {4, 9};
			for (int i = 0; i < data.Length; i++)
			{
				checkSumSum = checkSumSum + (data[i] - 48) * checkSumWeight[i % 2];
			}
			checkSumSum = checkSumSum % 10;
			checkSumSum = 10 - checkSumSum;
			checkSumSum = checkSumSum % 10;
			checkSumSymbols[0] = (char)(48 + checkSumSum);
			return checkSumSymbols;
		}

		protected override string GetBarcodeText()
		{
			string barcodeText = base.GetBarcodeText();
			// Needs at least 12 characters, or Substring throws. The text 123456789016 becomes
			// 12,345 678,901 6.
			barcodeText = barcodeText.Substring(0, 2) + "," + barcodeText.Substring(2, 3) + " " + barcodeText.Substring(5, 3) + "," + barcodeText.Substring(8, 3) + " " + barcodeText.Substring(11, 1);
			return barcodeText;
		}

	}

}
