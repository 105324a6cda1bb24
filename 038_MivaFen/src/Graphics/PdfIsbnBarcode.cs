/*
 * Configures an EAN barcode for ISBN data. It requires 9 digits, splits data into groups of six,
 * keeps no separate check digit and supplies the prefix 978 through GetDataPrefix.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Provides method to generate ISBN barcode.
	/// </summary>
	public class PdfIsbnBarcode : PdfEanBarcode
	{
		public PdfIsbnBarcode ()
		{
		}

		public PdfIsbnBarcode (string data) : base (data)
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
			return "978";
		}

	}

}
