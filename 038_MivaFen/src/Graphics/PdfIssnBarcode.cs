/*
 * Configures an EAN barcode for ISSN data. It requires 9 digits, splits data into groups of six,
 * keeps no separate check digit and supplies the prefix 977 through GetDataPrefix.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate ISSN barcode.
	/// </summary>
	public class PdfIssnBarcode : PdfEanBarcode
	{
		public PdfIssnBarcode ()
		{
		}

		public PdfIssnBarcode (string data) : base (data)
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
			return "977";
		}
	}
}
