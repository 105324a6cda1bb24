using System;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type PLANET.
	/// </summary>
	public class PdfPlanetBarcode : PdfPostalBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfPlanetBarcode"/> class.
		/// </summary>
		public PdfPlanetBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfPlanetBarcode"/> class with the initial data.
		/// </summary>
		/// <param name="data">The initial data.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains incorrect symbols.</exception>
		public PdfPlanetBarcode(string data)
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
			// Only 12- or 14-digit data is accepted; the check digit is added to it.
			requiredLength = new[]
			{
				12, 14
			};

            // Each digit has five bars of two heights. The patterns are the PostNet patterns with
            // full and half bars swapped.
            symbolBars['0'] = new FixedWidthBarcodeCharacter('0', 0, new byte[]
            {
                1, 1, 2, 2, 2
            });
            symbolBars['1'] = new FixedWidthBarcodeCharacter('1', 1, new byte[]
            {
                2, 2, 2, 1, 1
            });
            symbolBars['2'] = new FixedWidthBarcodeCharacter('2', 2, new byte[]
            {
                2, 2, 1, 2, 1
            });
            symbolBars['3'] = new FixedWidthBarcodeCharacter('3', 3, new byte[]
            {
                2, 2, 1, 1, 2
            });
            symbolBars['4'] = new FixedWidthBarcodeCharacter('4', 4, new byte[]
            {
                2, 1, 2, 2, 1
            });
            symbolBars['5'] = new FixedWidthBarcodeCharacter('5', 5, new byte[]
            {
                2, 1, 2, 1, 2
            });
            symbolBars['6'] = new FixedWidthBarcodeCharacter('6', 6, new byte[]
            {
                2, 1, 1, 2, 2
            });
            symbolBars['7'] = new FixedWidthBarcodeCharacter('7', 7, new byte[]
            {
                1, 2, 2, 2, 1
            });
            symbolBars['8'] = new FixedWidthBarcodeCharacter('8', 8, new byte[]
            {
                1, 2, 2, 1, 2
            });
            symbolBars['9'] = new FixedWidthBarcodeCharacter('9', 9, new byte[]
            {
                1, 2, 1, 2, 2
            });
            // The frame symbol is one full bar and carries no value.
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
				// The digits are simply added, so order does not affect the result.
				for (var i = data.Length - 1; i >= 0; i--)
				{
					var value = data[i] - '0';
					checksum += value;
				}
				// A sum that is a multiple of ten gives '0' and not the two-character value 10.
				if (checksum % 10 == 0)
				{
					result[0] = '0';
				}
				else
				{
					// For example, the digits 1,2,3 add up to 6, and 10 - 6 gives check digit 4.
					result[0] = (char) ('0' + 10 - checksum % 10);
				}
				return result;
			}
			return null;
		}
	}
}
