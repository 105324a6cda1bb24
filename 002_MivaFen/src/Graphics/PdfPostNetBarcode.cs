using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type PostNet.
	/// </summary>
	public class PdfPostNetBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfPostNetBarcode"/> class.
		/// </summary>
		public PdfPostNetBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfPostNetBarcode"/> class with the initial data.
		/// </summary>
		/// <param name="data">The initial data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains incorrect symbols.</exception>
		public PdfPostNetBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			base.Initialize();
			startSymbol = stopSymbol = '*';
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			// Only 5, 9 or 11 digits are accepted; the check digit is added to them.
			requiredLength = new[]
			{
				5, 9, 11,
			};

            // Each digit is five bars, of which exactly two have the value 2. The bars of value 2
            // are the full ones.
            symbolBars['0'] = new FixedWidthBarcodeCharacter('0', 0, new byte[]
            {
                2, 2, 1, 1, 1
            });
            symbolBars['1'] = new FixedWidthBarcodeCharacter('1', 1, new byte[]
            {
                1, 1, 1, 2, 2
            });
            symbolBars['2'] = new FixedWidthBarcodeCharacter('2', 2, new byte[]
            {
                1, 1, 2, 1, 2
            });
            symbolBars['3'] = new FixedWidthBarcodeCharacter('3', 3, new byte[]
            {
                1, 1, 2, 2, 1
            });
            symbolBars['4'] = new FixedWidthBarcodeCharacter('4', 4, new byte[]
            {
                1, 2, 1, 1, 2
            });
            symbolBars['5'] = new FixedWidthBarcodeCharacter('5', 5, new byte[]
            {
                1, 2, 1, 2, 1
            });
            symbolBars['6'] = new FixedWidthBarcodeCharacter('6', 6, new byte[]
            {
                1, 2, 2, 1, 1
            });
            symbolBars['7'] = new FixedWidthBarcodeCharacter('7', 7, new byte[]
            {
                2, 1, 1, 1, 2
            });
            symbolBars['8'] = new FixedWidthBarcodeCharacter('8', 8, new byte[]
            {
                2, 1, 1, 2, 1
            });
            symbolBars['9'] = new FixedWidthBarcodeCharacter('9', 9, new byte[]
            {
                2, 1, 2, 1, 1
            });
            // The frame symbol is a single full bar with no value.
            symbolBars['*'] = new FixedWidthBarcodeCharacter('*', 0, new byte[]
            {
                2
            });
        }

        /// <summary>
        /// Returns a string containing symbols related to the checksum or null if checksum is disabled or not required.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				var result = new char[1];
				var checksum = 0;
				// This is a plain digit sum. For example, 12345 gives 15, so the check digit is 5.
				for (var i = data.Length - 1; i >= 0; i--)
				{
					var value = data[i] - '0';
					checksum += value;
				}
				// A multiple of ten gives '0', so the result is always a single digit.
				if (checksum % 10 == 0)
				{
					result[0] = '0';
				}
				else
				{
					result[0] = (char) ('0' + 10 - checksum % 10);
				}
				return result;
			}
			return null;
		}
	}
}
