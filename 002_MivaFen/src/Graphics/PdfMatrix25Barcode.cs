/*
 * Sets up the Matrix 2 of 5 symbology for the inherited 1D barcode machinery. Initialize accepts
 * digits only and uses one character for both start and stop. It sets a wide-to-narrow ratio of 2
 * and fills the symbol table with a five-entry width pattern per symbol. It does not call
 * base.Initialize, so these are the only settings this override supplies.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents barcode type Matrix 2 of 5.
	/// </summary>
	public class PdfMatrix25Barcode : PdfCode25Barcode
	{
		/// <summary>
		/// Initializes new instance of <see cref="PdfMatrix25Barcode"/> class.
		/// </summary>
		public PdfMatrix25Barcode()
		{
		}

		/// <summary>
		/// Initializes new instance of <see cref="PdfMatrix25Barcode"/> class with the text.
		/// </summary>
		/// <param name="data">The text to encode</param>
		public PdfMatrix25Barcode(string data)
			: base(data)
		{
		}

        /// <summary>
        /// Performs barcode initialization.
        /// </summary>
        protected override void Initialize()
		{
			// (char) 255 is 'ÿ', the key of the last table entry, so one pattern both opens and
			// closes the barcode.
			startSymbol = stopSymbol = (char) 255;
			allowedSymbols = "0123456789";

			wideToNarrowRatio = 2;

            // Each digit pattern has five entries, exactly two of them 2 and three of them 1, and
            // the second argument is the digit's own value.
            symbolBars['0'] = new MivaFen.NetCore.BarcodeCharacter('0', 0, new byte[]
            {
                1, 1, 2, 2, 1
            });
            symbolBars['1'] = new MivaFen.NetCore.BarcodeCharacter('1', 1, new byte[]
            {
                2, 1, 1, 1, 2
            });
            symbolBars['2'] = new MivaFen.NetCore.BarcodeCharacter('2', 2, new byte[]
            {
                1, 2, 1, 1, 2
            });
            symbolBars['3'] = new MivaFen.NetCore.BarcodeCharacter('3', 3, new byte[]
            {
                2, 2, 1, 1, 1
            });
            symbolBars['4'] = new MivaFen.NetCore.BarcodeCharacter('4', 4, new byte[]
            {
                1, 1, 2, 1, 2
            });
            symbolBars['5'] = new MivaFen.NetCore.BarcodeCharacter('5', 5, new byte[]
            {
                2, 1, 2, 1, 1
            });
            symbolBars['6'] = new MivaFen.NetCore.BarcodeCharacter('6', 6, new byte[]
            {
                1, 2, 2, 1, 1
            });
            symbolBars['7'] = new MivaFen.NetCore.BarcodeCharacter('7', 7, new byte[]
            {
                1, 1, 1, 2, 2
            });
            symbolBars['8'] = new MivaFen.NetCore.BarcodeCharacter('8', 8, new byte[]
            {
                2, 1, 1, 2, 1
            });
            symbolBars['9'] = new MivaFen.NetCore.BarcodeCharacter('9', 9, new byte[]
            {
                1, 2, 1, 2, 1
            });
            // With a single 2 followed by four 1s, the start/stop pattern differs from every digit
            // pattern.
            symbolBars['ÿ'] = new MivaFen.NetCore.BarcodeCharacter('ÿ', 0, new byte[]
            {
                2, 1, 1, 1, 1
            });
        }
	}
}
