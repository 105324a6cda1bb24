using MivaFen.NetCore;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents EAN13 barcode.
	/// </summary>
	public class PdfEan13Barcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of a EAN-13 barcode.
		/// </summary>
		public PdfEan13Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of a EAN-13 barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfEan13Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// The check digit is encoded with the data rather than drawn apart from it.
			separateCheckDigit = false;
			splitData = true;
			// Twelve digits are given; the check digit brings the code to thirteen.
			requiredLength = new int[1]
			{
				12
			};
			// Each half of the symbol holds six digits, with the middle guard between them.
			groupEncodeCount = 6;
			groupDisplayCount = 6;
		}
	}
}
