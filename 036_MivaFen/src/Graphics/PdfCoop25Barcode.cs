/*
 * Configures a Code 25 variant by supplying its own symbol table: digits 0 to 9 plus a start
 * symbol and a stop symbol, each paired with a numeric value and a byte pattern. Initialize does
 * not call base.Initialize, so only the settings written here are applied by this method.
 * activeLock must already exist before it runs, because entries are stored into it through the
 * indexer.
 */
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Coop25 barcode.
    /// </summary>
    public class PdfCoop25Barcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public PdfCoop25Barcode()
            : base()
        {
        }

        /// <summary>
        /// Creates a new instance
        /// </summary>
        /// <param name="data">Barcode data</param>
        public PdfCoop25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode properties
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop characters lie outside the digit range. Both are listed in
            // allowedSymbols and given entries in activeLock below.
            this.startSymbol = 'þ';
            this.stopSymbol = 'ÿ';
            this.allowedSymbols = @"0123456789þÿ";
            this.wideToNarrowRatio = 2;

            // Every digit pattern has five entries, exactly two of them 2 and three of them 1. The
            // value argument equals the digit, so '7' carries 7.
            this.activeLock['0'] = new ComponentSet('0', 0, new byte[] { 2, 2, 1, 1, 1 });
            this.activeLock['1'] = new ComponentSet('1', 1, new byte[] { 1, 1, 1, 2, 2 });
            this.activeLock['2'] = new ComponentSet('2', 2, new byte[] { 1, 1, 2, 1, 2 });
            this.activeLock['3'] = new ComponentSet('3', 3, new byte[] { 1, 1, 2, 2, 1 });
            this.activeLock['4'] = new ComponentSet('4', 4, new byte[] { 1, 2, 1, 1, 2 });
            this.activeLock['5'] = new ComponentSet('5', 5, new byte[] { 1, 2, 1, 2, 1 });
            this.activeLock['6'] = new ComponentSet('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            this.activeLock['7'] = new ComponentSet('7', 7, new byte[] { 2, 1, 1, 1, 2 });
            this.activeLock['8'] = new ComponentSet('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            this.activeLock['9'] = new ComponentSet('9', 9, new byte[] { 2, 1, 2, 1, 1 });
            // Start and stop take three-entry patterns and value 0, the same value as digit '0'.
            this.activeLock['þ'] = new ComponentSet('þ', 0, new byte[] { 2, 1, 2 });
            this.activeLock['ÿ'] = new ComponentSet('ÿ', 0, new byte[] { 1, 2, 2 });
        }
    }
}
