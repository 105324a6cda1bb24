/*
 * Sets up a 2 of 5 variant that accepts only digits. It assigns its own start and stop keys and
 * its own digit entries in symbolBars, and the inherited code does the encoding and drawing.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{

    /// <summary>
    /// Represents IATA 2 of 5 barcode.
    /// </summary>
    public class PdfIata25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfIata25Barcode class.
        /// </summary>
        public PdfIata25Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfIata25Barcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfIata25Barcode(string data)
            : base(data)
        {
        }

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {

            // This Initialize does not call base.Initialize; the keys, symbols, ratio and table it
            // needs are all assigned here.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            allowedSymbols = "0123456789";
            // The table below uses only the widths 1 and 2.
            wideToNarrowRatio = 2.0;

            // Every digit has nine entries. The entries at odd indexes are all 1, and exactly two
            // of the even-index entries are 2.
            symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[9] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
            symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[9] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
            symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[9] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
            symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[9] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
            symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[9] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
            symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[9] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
            symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[9] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
            symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[9] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
            symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[9] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
            symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[9] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });
            // The keys match startSymbol and stopSymbol above. The stop pattern differs from the
            // start pattern only in its first entry.
            symbolBars['þ'] = new BarcodeCharacter('þ', 0, new byte[3] { 1, 1, 1 });
            symbolBars['ÿ'] = new BarcodeCharacter('ÿ', 0, new byte[3] { 2, 1, 1 });
        }

        #endregion
    }
}
