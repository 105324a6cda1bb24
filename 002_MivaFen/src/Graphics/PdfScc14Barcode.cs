using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type SCC-14.
	/// </summary>
	public class PdfScc14Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfScc14Barcode"/> class.
		/// </summary>
		public PdfScc14Barcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfScc14Barcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfScc14Barcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			base.Initialize();
			allowedSymbols = "0123456789";
			// Thirteen digits are required; the fourteenth is the check digit.
			requiredLength = new[]
			{
				13,
			};
			showCheckSum = true;
			enableCheckSum = true;
		}

        /// <summary>
        /// Returns string containing symbols related to checksum.
        /// </summary>
        /// <returns>String containing checksum symbols or null if checksum is disabled or not required.</returns>
        protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				var result = new char[1];
				var sum = 0;
				var factor3 = true;
				// The weights 3 and 1 alternate starting from the rightmost digit, as in GS1 mod
				// 10.
				for (var i = data.Length - 1; i >= 0; i--)
				{
					var symFactor = factor3 ? 3 : 1;
					var charValue = data[i] - '0';
					sum += charValue * symFactor;
					factor3 = !factor3;
				}
				// For example, "12" gives 2*3 + 1*1 = 7, so the check digit is 3.
				if (sum % 10 == 0)
				{
					result[0] = '0';
				}
				else
				{
					result[0] = (char) ('0' + 10 - sum % 10);
				}
				return result;
			}
			return null;
		}

		/// <summary>
		/// Returns a string containing symbols to display.
		/// </summary>
		protected override string GetBarcodeText()
		{
			var checksum = "";
			if (showCheckSum)
			{
				var symbols = GetCheckSumSymbols();
				if (symbols != null)
				{
					checksum = new string(symbols[0], 1);
				}
			}
			// The application identifier is shown in parentheses only in the text; it is encoded
			// without them.
			return $"(01){data}{checksum}";
		}

		/// <summary>
		/// Returns a string containing token specific for graphics.
		/// </summary>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			// 'ð' is the shift or function symbol that comes before the identifier in the encoded
			// symbols.
			var shift = new string('ð', 1);
			// With the checksum disabled there are no checksum symbols, and none is added.
			var symbols = GetCheckSumSymbols();
			var checksum = symbols != null ? new string(symbols[0], 1) : "";
			// Code 128C draws digit pairs, then the Code 128 check symbol.
			var pairs = GetDataToEncode("01" + data + checksum);
			return $"{start}{shift}{pairs}{GetFnc1CheckSymbol(pairs)}{stop}";
		}
	}
}
