/*
 * Configures an EAN barcode for ISMN data. It requires 9 digits, splits data into groups of six,
 * keeps no separate check digit and supplies the prefix 9790 through GetDataPrefix.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate ISMN barcode.
	/// </summary>
	public class PdfIsmnBarcode : PdfEanBarcode
	{
		public PdfIsmnBarcode ()
		{
		}

		public PdfIsmnBarcode (string data) : base (data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();
			separateCheckDigit = false;
			splitData = true;
			requiredLength = new int[] {9};
			groupEncodeCount = 6;
			groupDisplayCount = 6;
		}

		protected override string GetDataPrefix()
		{
			return "9790";
		}
	}
}
