using System;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents MSI Plessey barcode.
	/// </summary>
	public class PdfMsiPlesseyBarcode : Pdf1DBarcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfMsiPlesseyBarcode"/> class.
		/// </summary>
		public PdfMsiPlesseyBarcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfMsiPlesseyBarcode"/> class.
		/// </summary>
		/// <param name="data">Data to encode.</param>
		/// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
		/// <exception cref="ArgumentException"><paramref name="data"/> is not valid or contains invalid symbols.</exception>
		public PdfMsiPlesseyBarcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			// These two chars only index the pattern table, and allowedSymbols keeps them out of
			// user data.
			startSymbol = 'þ';
			stopSymbol = 'ÿ';
			enableCheckSum = true;
			allowedSymbols = "0123456789";
			// Patterns are drawn with no gap between them, because each digit already ends on its
			// own space element.
			intercharacterGapSize = 0;

            // Each digit is four bit pairs, with 1,2 for a zero bit and 2,1 for a one bit. For
            // example, '1' is 0001.
            symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 0, new byte[]
            {
                1, 2, 1, 2, 1, 2, 1, 2
            });
            symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 1, new byte[]
            {
                1, 2, 1, 2, 1, 2, 2, 1
            });
            symbolBars['2'] = new MivaFen.NetCore.BarcodeCharacter('2', 2, new byte[]
            {
                1, 2, 1, 2, 2, 1, 1, 2
            });
            symbolBars['3'] = new MivaFen.NetCore.BarcodeCharacter('3', 3, new byte[]
            {
                1, 2, 1, 2, 2, 1, 2, 1
            });
            symbolBars['4'] = new MivaFen.NetCore.BarcodeCharacter('4', 4, new byte[]
            {
                1, 2, 2, 1, 1, 2, 1, 2
            });
            symbolBars['5'] = new MivaFen.NetCore.BarcodeCharacter('5', 5, new byte[]
            {
                1, 2, 2, 1, 1, 2, 2, 1
            });
            symbolBars['6'] = new MivaFen.NetCore.BarcodeCharacter('6', 6, new byte[]
            {
                1, 2, 2, 1, 2, 1, 1, 2
            });
            symbolBars['7'] = new MivaFen.NetCore.BarcodeCharacter('7', 7, new byte[]
            {
                1, 2, 2, 1, 2, 1, 2, 1
            });
            symbolBars['8'] = new MivaFen.NetCore.BarcodeCharacter('8', 8, new byte[]
            {
                2, 1, 1, 2, 1, 2, 1, 2
            });
            symbolBars['9'] = new MivaFen.NetCore.BarcodeCharacter('9', 9, new byte[]
            {
                2, 1, 1, 2, 1, 2, 2, 1
            });
            symbolBars['þ'] = new MivaFen.NetCore.BarcodeCharacter('þ', 0, new byte[]
            {
                2, 1
            });
            symbolBars['ÿ'] = new MivaFen.NetCore.BarcodeCharacter('ÿ', 0, new byte[]
            {
                1, 2, 1
            });
        }

		/// <summary>
		/// Returns a string containing symbols related to the checksum.
		/// </summary>
		/// <returns>A string containing symbols related to the checksum or a null of checksum is disabled or not required.</returns>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (enableCheckSum)
			{
				var result = new char[1];
				var checksum = 0;
				var mod = 2;
				// The loop runs from the rightmost digit with weights 2 to 7 that repeat. This is
				// the modulo 11 variant.
				for (var i = data.Length - 1; i >= 0; i--)
				{
					var value = data[i] - '0';
					checksum += value * mod;
					mod++;
					if (mod > 7)
					{
						mod = 2;
					}
				}
				// The result is '0' when the sum divides evenly, because 11 minus 0 would need two
				// characters.
				if (checksum % 11 == 0)
				{
					result[0] = '0';
				}
				else if (checksum % 11 == 1)
				{
					// A remainder of 1 gives a check value of 10, which is written as two digits.
					result = new char[] { '1', '0' };
				}
				else
				{
					result[0] = (char) ('0' + 11 - checksum % 11);
				}
				return result;
			}
			return null;
		}
	}
}
