using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type UPC-A.
	/// </summary>
	public class PdfUpcaBarcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfUpcaBarcode"/> class.
		/// </summary>
		public PdfUpcaBarcode()
		{
		}


		/// <summary>
		/// Initializes new instance of <see cref="PdfUpcaBarcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfUpcaBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			base.Initialize();
			// The check digit is drawn apart from the data groups.
			separateCheckDigit = true;
			splitData = true;
			// Eleven digits are required, and the check digit makes twelve.
			requiredLength = new[]
			{
				11,
			};
			groupEncodeCount = 6;
			groupDisplayCount = 5;
		}

		/// <summary>
		/// Returns a string containing data to display.
		/// </summary>
		protected override string GetBarcodeText()
		{
			char[] chks = null;
			var checksum = "";

			// chks[0] would throw if the override returned null while checksum is still enabled.
			if (enableCheckSum)
			{
				chks = GetCheckSumSymbols();
				checksum += chks[0];
			}
			return data + checksum;
		}

		/// <summary>
		/// Returns a string related to barcode.
		/// </summary>
		protected override string GetBarcodeSymbols()
		{
			var str1 = startSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var str2 = stopSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			var text = GetBarcodeText();
			// A leading 0 is added, so the twelve UPC digits are encoded as a thirteen-digit EAN.
			return $"{str1}{GetDataToEncode($"0{text}")}{str2}";
		}
	}
}
