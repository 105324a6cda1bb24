using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Deutsche Post Leitcode barcode.
	/// </summary>
	public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfLeitcodeBarcode"/> class.
		/// </summary>
		public PdfLeitcodeBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfLeitcodeBarcode"/> class with data to encode.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfLeitcodeBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			base.Initialize();
			// Thirteen digits are required; the check digit is added to them, which makes fourteen
			// characters and so an even count.
			requiredLength = new int[]
			{
				13,
			};
			// The check digit is also shown in the text, which GetBarcodeText relies on for its
			// fourteen-character split.
			showCheckSum = true;
		}

        /// <summary>
        /// Returns string containing symbols related to checksum.
        /// </summary>
        /// <returns>String containing checksum symbols or null if checksum is disabled or not required.</returns>
        protected internal override char[] GetCheckSumSymbols()
		{
			var result = new char[1];
			var sum = 0;
			var multipliers = new[]
			{
				4, 9,
			};
			for (var i = 0; i < data.Length; i++)
			{
				// The weights alternate between 4 at even positions and 9 at odd positions. For
				// example, "12" gives 1*4 + 2*9 = 22.
				sum += (data[i] - '0') * multipliers[i % 2];
			}
			sum %= 10;
			// The outer modulo maps a remainder of 0 to 0 and not to 10. For example, a sum of 22
			// gives remainder 2 and check digit 8.
			sum = (10 - sum) % 10;
			result[0] = (char) ('0' + sum);
			return result;
		}

        /// <summary>
        /// Return string displayed to user.
        /// </summary>
        protected override string GetBarcodeText()
		{
			var str = base.GetBarcodeText();
			// The method expects exactly fourteen characters, which means the check digit must be
			// present. A shorter string makes Substring throw.
			str = $"{str.Substring(0, 5)}.{str.Substring(5, 3)} {str.Substring(8, 3)}.{str.Substring(11, 2)} {str.Substring(13, 1)}";
			return str;
        }
	}
}
