/*
 * Sets up the Code 128 subset B symbology on top of PdfCode128Barcode. Both constructors pass any
 * data on to the base and then clear isMixedBarcode. Initialize lets the base set itself up first,
 * then overwrites the start symbol, the string of accepted characters and the activeLock table,
 * which pairs each character with an integer value and a byte pattern. GetDataToEncode returns the
 * caller's text unchanged, so the characters in the table are the ones the input has to use. The
 * three internal constants name characters whose table entries are added at the end of Initialize.
 */
using MivaFen.Win;

namespace MivaFen.Graphics
{
	/// <summary>
    /// Represents Code128B barcode symbology.
	/// </summary>
	public class PdfCode128BBarcode : PdfCode128Barcode
	{   
        /// <summary>
        /// Maps to the entry with value 98 in the table built by Initialize. It lies outside the
        /// 0x20–0x7F range of allowedSymbols, so it never clashes with an ordinary text character.
        /// </summary>
        internal const char shiftSymbol = '\xF4';
        /// <summary>
        /// Maps to the entry with value 99 in the table. Like the other two constants it is
        /// internal, so code in the same assembly can place it in the symbol stream.
        /// </summary>
        internal const char codeCSymbol = '\xFC';
        /// <summary>
        /// Maps to the entry with value 101 in the table, which sits between the entries for '\xF0'
        /// (102) and '\xF3' (100).
        /// </summary>
        internal const char codeASymbol = '\xFA';

		#region Constructors

        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.PdfCode128BBarcode class.
        /// </summary>
        public PdfCode128BBarcode() : base()
        {
            // The flag is cleared after the base constructor has run, so any value the base gives
            // it is replaced for this subclass.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.PdfCode128BBarcode class using the supplied data.
        /// </summary>
        /// <param name="data">A string that holds data to encode.</param>
        public PdfCode128BBarcode(string data) : base(data)
        {
            // This is the same reset as in the parameterless constructor, so the flag ends up
            // false whichever constructor is used.
            this.isMixedBarcode = false;
        }

		#endregion   

        #region Methods

        /// <summary>
        /// The base call comes first because every assignment below must land after the base's own
        /// setup. Otherwise the base could overwrite the subset B start symbol, character set or
        /// table entries.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            // The start character is '\xFD', whose entry near the end of this method carries the
            // value 104.
            this.startSymbol = '\xFD';
            // Lists the 96 characters from 0x20 through 0x7F in ascending order. That is the same
            // order in which the table below gives them the values 0 to 95.
            this.allowedSymbols = "\x0020\x0021\x0022\x0023\x0024\x0025\x0026\x0027\x0028\x0029\x002A\x002B\x002C\x002D\x002E\x002F\x0030\x0031\x0032\x0033\x0034\x0035\x0036\x0037\x0038\x0039\x003A\x003B\x003C\x003D\x003E\x003F\x0040\x0041\x0042\x0043\x0044\x0045\x0046\x0047\x0048\x0049\x004A\x004B\x004C\x004D\x004E\x004F\x0050\x0051\x0052\x0053\x0054\x0055\x0056\x0057\x0058\x0059\x005A\x005B\x005C\x005D\x005E\x005F\x0060\x0061\x0062\x0063\x0064\x0065\x0066\x0067\x0068\x0069\x006A\x006B\x006C\x006D\x006E\x006F\x0070\x0071\x0072\x0073\x0074\x0075\x0076\x0077\x0078\x0079\x007A\x007B\x007C\x007D\x007E\x007F";

            // Each entry is keyed by its own character, and for the printable range the value is
            // the character code minus 0x20. For example, space (0x20) gets 0 and '!' (0x21) gets
            // 1. Every entry in this range carries a six-byte pattern.
            this.activeLock['\x0020'] = new ComponentSet('\x0020', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            this.activeLock['\x0021'] = new ComponentSet('\x0021', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            this.activeLock['\x0022'] = new ComponentSet('\x0022', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            this.activeLock['\x0023'] = new ComponentSet('\x0023', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.activeLock['\x0024'] = new ComponentSet('\x0024', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.activeLock['\x0025'] = new ComponentSet('\x0025', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.activeLock['\x0026'] = new ComponentSet('\x0026', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.activeLock['\x0027'] = new ComponentSet('\x0027', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.activeLock['\x0028'] = new ComponentSet('\x0028', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.activeLock['\x0029'] = new ComponentSet('\x0029', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.activeLock['\x002A'] = new ComponentSet('\x002A', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.activeLock['\x002B'] = new ComponentSet('\x002B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.activeLock['\x002C'] = new ComponentSet('\x002C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.activeLock['\x002D'] = new ComponentSet('\x002D', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.activeLock['\x002E'] = new ComponentSet('\x002E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.activeLock['\x002F'] = new ComponentSet('\x002F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            // The digits follow the same offset rule. '0' is 0x30, and 0x30 − 0x20 = 16; '9'
            // (0x39) gives 25, as on the entry for '\x0039'.
            this.activeLock['\x0030'] = new ComponentSet('\x0030', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.activeLock['\x0031'] = new ComponentSet('\x0031', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.activeLock['\x0032'] = new ComponentSet('\x0032', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.activeLock['\x0033'] = new ComponentSet('\x0033', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.activeLock['\x0034'] = new ComponentSet('\x0034', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.activeLock['\x0035'] = new ComponentSet('\x0035', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.activeLock['\x0036'] = new ComponentSet('\x0036', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.activeLock['\x0037'] = new ComponentSet('\x0037', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.activeLock['\x0038'] = new ComponentSet('\x0038', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.activeLock['\x0039'] = new ComponentSet('\x0039', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.activeLock['\x003A'] = new ComponentSet('\x003A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.activeLock['\x003B'] = new ComponentSet('\x003B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.activeLock['\x003C'] = new ComponentSet('\x003C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.activeLock['\x003D'] = new ComponentSet('\x003D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.activeLock['\x003E'] = new ComponentSet('\x003E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.activeLock['\x003F'] = new ComponentSet('\x003F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.activeLock['\x0040'] = new ComponentSet('\x0040', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            // Uppercase letters continue the sequence. 'A' is 0x41, and 0x41 − 0x20 = 33; 'Z'
            // (0x5A) reaches 58.
            this.activeLock['\x0041'] = new ComponentSet('\x0041', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.activeLock['\x0042'] = new ComponentSet('\x0042', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.activeLock['\x0043'] = new ComponentSet('\x0043', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.activeLock['\x0044'] = new ComponentSet('\x0044', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.activeLock['\x0045'] = new ComponentSet('\x0045', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.activeLock['\x0046'] = new ComponentSet('\x0046', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.activeLock['\x0047'] = new ComponentSet('\x0047', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.activeLock['\x0048'] = new ComponentSet('\x0048', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.activeLock['\x0049'] = new ComponentSet('\x0049', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.activeLock['\x004A'] = new ComponentSet('\x004A', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.activeLock['\x004B'] = new ComponentSet('\x004B', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.activeLock['\x004C'] = new ComponentSet('\x004C', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.activeLock['\x004D'] = new ComponentSet('\x004D', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.activeLock['\x004E'] = new ComponentSet('\x004E', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.activeLock['\x004F'] = new ComponentSet('\x004F', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.activeLock['\x0050'] = new ComponentSet('\x0050', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.activeLock['\x0051'] = new ComponentSet('\x0051', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.activeLock['\x0052'] = new ComponentSet('\x0052', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.activeLock['\x0053'] = new ComponentSet('\x0053', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.activeLock['\x0054'] = new ComponentSet('\x0054', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.activeLock['\x0055'] = new ComponentSet('\x0055', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.activeLock['\x0056'] = new ComponentSet('\x0056', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.activeLock['\x0057'] = new ComponentSet('\x0057', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.activeLock['\x0058'] = new ComponentSet('\x0058', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.activeLock['\x0059'] = new ComponentSet('\x0059', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.activeLock['\x005A'] = new ComponentSet('\x005A', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.activeLock['\x005B'] = new ComponentSet('\x005B', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.activeLock['\x005C'] = new ComponentSet('\x005C', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            this.activeLock['\x005D'] = new ComponentSet('\x005D', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.activeLock['\x005E'] = new ComponentSet('\x005E', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.activeLock['\x005F'] = new ComponentSet('\x005F', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.activeLock['\x0060'] = new ComponentSet('\x0060', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            // Lowercase letters follow the same rule. 'a' (0x61) gets 65 and 'z' (0x7A) gets 90,
            // ending with 0x7F at 95, the last character in allowedSymbols.
            this.activeLock['\x0061'] = new ComponentSet('\x0061', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.activeLock['\x0062'] = new ComponentSet('\x0062', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.activeLock['\x0063'] = new ComponentSet('\x0063', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.activeLock['\x0064'] = new ComponentSet('\x0064', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.activeLock['\x0065'] = new ComponentSet('\x0065', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.activeLock['\x0066'] = new ComponentSet('\x0066', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.activeLock['\x0067'] = new ComponentSet('\x0067', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.activeLock['\x0068'] = new ComponentSet('\x0068', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.activeLock['\x0069'] = new ComponentSet('\x0069', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.activeLock['\x006A'] = new ComponentSet('\x006A', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.activeLock['\x006B'] = new ComponentSet('\x006B', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.activeLock['\x006C'] = new ComponentSet('\x006C', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.activeLock['\x006D'] = new ComponentSet('\x006D', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.activeLock['\x006E'] = new ComponentSet('\x006E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.activeLock['\x006F'] = new ComponentSet('\x006F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.activeLock['\x0070'] = new ComponentSet('\x0070', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.activeLock['\x0071'] = new ComponentSet('\x0071', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.activeLock['\x0072'] = new ComponentSet('\x0072', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.activeLock['\x0073'] = new ComponentSet('\x0073', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.activeLock['\x0074'] = new ComponentSet('\x0074', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.activeLock['\x0075'] = new ComponentSet('\x0075', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.activeLock['\x0076'] = new ComponentSet('\x0076', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.activeLock['\x0077'] = new ComponentSet('\x0077', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.activeLock['\x0078'] = new ComponentSet('\x0078', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.activeLock['\x0079'] = new ComponentSet('\x0079', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.activeLock['\x007A'] = new ComponentSet('\x007A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.activeLock['\x007B'] = new ComponentSet('\x007B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.activeLock['\x007C'] = new ComponentSet('\x007C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.activeLock['\x007D'] = new ComponentSet('\x007D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.activeLock['\x007E'] = new ComponentSet('\x007E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            this.activeLock['\x007F'] = new ComponentSet('\x007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // From here on the keys lie outside the printable range, and their values no longer
            // follow the offset rule. '\xF0' gets 102, '\xF1' gets 97, '\xF2' gets 96 and '\xF3'
            // gets 100, so these values have to be read from each entry rather than computed from
            // the key.
            this.activeLock['\x00F0'] = new ComponentSet('\x00F0', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            this.activeLock['\x00F1'] = new ComponentSet('\x00F1', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            this.activeLock['\x00F2'] = new ComponentSet('\x00F2', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            this.activeLock['\x00F3'] = new ComponentSet('\x00F3', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // This key is shiftSymbol, and the next two entries are codeCSymbol ('\xFC', 99) and
            // codeASymbol ('\xFA', 101). Changing a constant at the top of the class without
            // changing its entry here would leave the constant without a table match.
            this.activeLock['\x00F4'] = new ComponentSet('\x00F4', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            this.activeLock['\x00FC'] = new ComponentSet('\x00FC', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            this.activeLock['\x00FA'] = new ComponentSet('\x00FA', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This entry backs startSymbol, which Initialize set to '\xFD' above. Its value 104
            // sits above every other value in the table.
            this.activeLock['\x00FD'] = new ComponentSet('\x00FD', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // This is the only entry with the value −1 and the only one with seven bytes instead
            // of six. Code that walks the table must not assume a fixed pattern length or a
            // non-negative value.
            this.activeLock['\x00FF'] = new ComponentSet('\x00FF', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// No characters are translated, substituted or removed. The text handed in, including a
        /// null or empty string, is returned as it stands for the rest of the encoding to process.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            return originalData;
        }

        #endregion
    }
}
