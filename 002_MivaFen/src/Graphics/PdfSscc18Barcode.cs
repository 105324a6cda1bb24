using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type SSCC-18.
	/// </summary>
	public class PdfSscc18Barcode : PdfCode128CBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfSscc18Barcode"/> class.
		/// </summary>
		public PdfSscc18Barcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfSscc18Barcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfSscc18Barcode(string data)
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
			// Seventeen digits are required, and the check digit makes eighteen.
			requiredLength = new[]
			{
				17,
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
				// The weights 3 and 1 alternate from the right; with seventeen digits the leftmost
				// digit is also weighted 3.
				for (var i = data.Length - 1; i >= 0; i--)
				{
					var symFactor = factor3 ? 3 : 1;
					var charValue = data[i] - '0';
					sum += charValue * symFactor;
					factor3 = !factor3;
				}
				// For example, a sum of 57 gives check digit 3, and a sum of 60 gives 0.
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
		/// Returns a string containing data to display.
		/// </summary>
		/// <returns>A string containing data to display.</returns>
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
			// The identifier "(00)" is shown only in the text; the encoded symbols include "00"
			// without parentheses.
			return $"(00){data}{checksum}";
		}

		/// <summary>
		/// Returns a string containing symbols to display.
		/// </summary>
		/// <returns>A string containing encoded symbols.</returns>
		protected override string GetBarcodeSymbols()
		{
			var start = startSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(startSymbol, 1);
			var stop = stopSymbol == (char) 0 || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
			var shift = new string('ð', 1);
			// The symbol string carries the check digit even if showCheckSum is off; with the
			// checksum disabled there is none to add.
			var symbols = GetCheckSumSymbols();
			var checksum = symbols != null ? new string(symbols[0], 1) : "";
			// Code 128C draws digit pairs, then the Code 128 check symbol.
			var pairs = GetDataToEncode("00" + data + checksum);
			return $"{start}{shift}{pairs}{GetFnc1CheckSymbol(pairs)}{stop}";
		}
	}
}
