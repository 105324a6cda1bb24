/*
 * Configures an EAN barcode for JAN13 data. It requires 10 digits, splits data into groups of six,
 * keeps no separate check digit and supplies the prefix 49 through GetDataPrefix.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate JAN13 barcode.
	/// </summary>
	public class PdfJan13Barcode : PdfEanBarcode
	{
		public PdfJan13Barcode ()
		{
		}

		public PdfJan13Barcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			separateCheckDigit = false;
			splitData = true;
			requiredLength = new int[] {10};
			groupEncodeCount = 6;
			groupDisplayCount = 6;
		}

		protected override string GetDataPrefix()
		{
			return "49";
		}
	}
}
