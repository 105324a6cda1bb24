using System.Text;
using MivaFen.NetCore;
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents EAN8 barcode.
	/// </summary>
	public class PdfEan8Barcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of a EAN-8 barcode.
		/// </summary>
		public PdfEan8Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of a EAN-8 barcode.
		/// </summary>
		/// <param name="data">The string to encode with bar code.</param>
		public PdfEan8Barcode(string data)
			: base(data)
		{
		}

		/// <summary>
		/// Initializes the barcode instance
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			separateCheckDigit = false;
			splitData = true;
			// Seven digits are given; the check digit brings the code to eight.
			requiredLength = new int[1]
			{
				7
			};
			// Each half holds four digits, which GetDataToEncode relies on when it splits after
			// index 3.
			groupEncodeCount = 4;
			groupDisplayCount = 4;
		}

		/// <summary>
		/// Returns the firstDigit available
		/// </summary>
		/// <returns>Returns the firstDigit available</returns>
		protected override string GetFirstDigit()
		{
			// EAN-8 has no leading digit printed outside the bars, unlike EAN-13.
			return "";
		}

		/// <summary>
		/// Returns the processed data
		/// </summary>
		/// <param name="originalData">The data to process.</param>
		/// <returns>Returns the processed data</returns>
		protected override string GetDataToEncode(string originalData)
		{
			// Requires at least four digit characters; shorter input throws on the index.
			StringBuilder stringBuilder = new StringBuilder();
			for (int i = 0; i < 4; i++)
			{
				// The left four digits become raw values 0 to 9 rather than digit characters, so
				// '7' becomes the character with code 7 and the left-half patterns are used for
				// it.
				int digit = originalData[i] - 48;
				stringBuilder.Append((char)digit);
			}
			// The right digits after the middle guard stay as '0' to '9', which selects the
			// right-half patterns.
			stringBuilder.Append(middleSymbol);
			stringBuilder.Append(originalData.Substring(4));
			return stringBuilder.ToString();
		}
	}
}
