/*
 * Sets up a Codabar-style barcode on top of Pdf1DBarcode: the Initialize override fills the
 * inherited start and stop symbols, the allowed-symbol set and the per-character pattern table.
 * The data constructor assigns through the Data property, so the string is checked before it is
 * stored, while the parameterless constructor leaves data unset. No checksum is enabled here, and
 * every table entry is given 0 as its second argument.
 */
namespace MivaFen.Graphics
{
    using MivaFen.Win;

    /// <summary>
    /// Represents codabarbarcode.
    /// </summary>
    public class PdfCodabarBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the PdfCodabarBarcode class.
        /// </summary>
        public PdfCodabarBarcode()
        {
            // empty constructor for codabarbarcode
        }

        /// <summary>
        /// Initializes a new instance of the PdfCodabarBarcode class with a specified data.
        /// </summary>
        /// <param name="data">Data</param>
        public PdfCodabarBarcode(string data)
        {
            // Going through the property rather than the field runs ValidateData, so a rejected
            // string throws ArgumentOutOfRangeException from this constructor and data stays
            // unset.
            this.Data = data;
        }

        #region non public methods

        /// <summary>
        /// Initialize barcode.
        /// </summary>
        protected override void Initialize()
        {
            // init..
            this.startSymbol = 'A';
            // Both framing symbols A and B have their own entries at the end of the pattern table,
            // so they can be looked up the same way as data characters.
            this.stopSymbol = 'B';

            // The allowed set comes from ActivatorEditor.ConnectActivity, not from the keys of the
            // table below, so adding a symbol to the table alone does not make it accepted.
            this.allowedSymbols = ActivatorEditor.ConnectActivity(32736);

            // Each symbol gets seven width values of 1 or 2, the kind of multipliers RenderBars
            // scales by the bar width; the sixteen data symbols are the digits and - $ : / . +.
            this.activeLock['0'] = new ComponentSet('0', 0, new byte[] { 0x01, 0x01, 0x01, 0x01, 0x01, 0x02, 0x02 });
            this.activeLock['1'] = new ComponentSet('1', 0, new byte[] { 0x01, 0x01, 0x01, 0x01, 0x02, 0x02, 0x01 });
            this.activeLock['2'] = new ComponentSet('2', 0, new byte[] { 0x01, 0x01, 0x01, 0x02, 0x01, 0x01, 0x02 });
            this.activeLock['3'] = new ComponentSet('3', 0, new byte[] { 0x02, 0x02, 0x01, 0x01, 0x01, 0x01, 0x01 });
            this.activeLock['4'] = new ComponentSet('4', 0, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x01, 0x02, 0x01 });
            this.activeLock['5'] = new ComponentSet('5', 0, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x01, 0x02, 0x01 });
            this.activeLock['6'] = new ComponentSet('6', 0, new byte[] { 0x01, 0x02, 0x01, 0x01, 0x01, 0x01, 0x02 });
            this.activeLock['7'] = new ComponentSet('7', 0, new byte[] { 0x01, 0x02, 0x01, 0x01, 0x02, 0x01, 0x01 });
            this.activeLock['8'] = new ComponentSet('8', 0, new byte[] { 0x01, 0x02, 0x02, 0x01, 0x01, 0x01, 0x01 });
            this.activeLock['9'] = new ComponentSet('9', 0, new byte[] { 0x02, 0x01, 0x01, 0x02, 0x01, 0x01, 0x01 });
            this.activeLock['-'] = new ComponentSet('-', 0, new byte[] { 0x01, 0x01, 0x01, 0x02, 0x02, 0x01, 0x01 });
            this.activeLock['$'] = new ComponentSet('$', 0, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x01, 0x01, 0x01 });
            this.activeLock[':'] = new ComponentSet(':', 0, new byte[] { 0x02, 0x01, 0x01, 0x01, 0x02, 0x01, 0x02 });
            this.activeLock['/'] = new ComponentSet('/', 0, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x01, 0x01, 0x02 });
            this.activeLock['.'] = new ComponentSet('.', 0, new byte[] { 0x02, 0x01, 0x02, 0x01, 0x02, 0x01, 0x01 });
            this.activeLock['+'] = new ComponentSet('+', 0, new byte[] { 0x01, 0x01, 0x02, 0x01, 0x02, 0x01, 0x02 });

            this.activeLock['A'] = new ComponentSet('A', 0, new byte[] { 0x01, 0x01, 0x02, 0x02, 0x01, 0x02, 0x01 });
            this.activeLock['B'] = new ComponentSet('B', 0, new byte[] { 0x01, 0x02, 0x01, 0x02, 0x01, 0x01, 0x02 });
        }

        #endregion non public methods
    }
}
