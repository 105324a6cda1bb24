using System.Collections.Generic;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represent CODE93 extended barcode.
    /// </summary>
    /// <remarks>
    /// CODE 93 barcode is a variable length barcode char set consisting of the 128 characters for complete compatibility with all 128 ASCII characters.
    /// These characters are made up from combinations of 2 check characters and the digits 0-9, upper case letters A-Z,
    /// lower case letters a-z and seven special characters (-,.,$,/,+,%,SPACE). PdfCode93ExtendedBarcode each 6 characters in the barcode
    /// are composed of 3 black bars and 3 white spaces. Take care about spaces and two check characters in your data.
    /// </remarks>
    /// <example>
    /// This example shows how to create CODE93 extended barcode.
    /// <code>
    /// 	// create a graphics
    /// 	PdfGraphics g = new PdfGraphics();
    ///
    /// 	PdfColor blackColor = new PdfColor(0,0,0);
    ///
    /// 	// create text format and set alignment to center
    /// 	PdfStringFormat format = new PdfStringFormat();
    /// 	format.Alignment = PdfStringAlignment.Center;
    ///
    /// 	// create font.
    /// 	PdfStandardFont font = new PdfStandardFont(PdfStandardFonts.Helvetica, 16);
    ///
    /// 	// mark work area
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(195, 55), new PdfPoint(205, 55));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(200, 50), new PdfPoint(200, 60));
    ///
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(295, 155), new PdfPoint(305, 155));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(300, 150), new PdfPoint(300, 160));
    ///
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(115, 255), new PdfPoint(125, 255));
    /// 	g.DrawLine(PdfPens.Brown, new PdfPoint(120, 250), new PdfPoint(120, 260));
    ///
    /// 	//------------------------------------------------
    /// 	// CODE93 extended barcode
    ///
    /// 	PdfCode93ExtendedBarcode barcode = new PdfCode93ExtendedBarcode();
    /// 	barcode.Data = "012345ABCDE";
    /// 	g.DrawString("Code 93 Extended Barcode.  Default settings", font, new PdfSolidBrush(blackColor), 200, 40, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(200, 50));
    ///
    /// 	barcode = new PdfCode93ExtendedBarcode();
    /// 	barcode.Data = "012abc+abc";
    /// 	g.DrawString("Code 93 Extended Barcode.  Show check sum off", font, new PdfSolidBrush(blackColor), 300, 140, format);
    /// 	barcode.ShowCheckSum = false;
    /// 	g.DrawBarcode(barcode, new PdfPoint(300, 150));
    ///
    /// 	barcode = new PdfCode93ExtendedBarcode();
    /// 	barcode.Data = "!@#4$%$ %";
    /// 	g.DrawString("Code 93 Extended Barcode.  Show check sums characters off", font, new PdfSolidBrush(blackColor), 120, 240, format);
    /// 	barcode.ShowCheckSumChars = false;
    /// 	g.DrawBarcode(barcode, new PdfPoint(120, 250));
    /// </code>
    /// </example>
    public class PdfCode93ExtendedBarcode : PdfCode93Barcode
    {
        /// <summary>
        /// Maps each character from \x0000 to \x007F to the base symbols that encode it. It is
        /// filled per instance in Initialize, and GetDataToEncode relies on it being filled before
        /// any data is converted.
        /// </summary>
        private Dictionary<char, char[]> extendedSymbolMap;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode" /> class.
        /// </summary>
        public PdfCode93ExtendedBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode" /> class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfCode93ExtendedBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initialize default barcode properties. Method called in class constructor.
        /// </summary>
        protected override void Initialize()
        {
            // Base defaults are set first, so the allowedSymbols assignment below replaces
            // whatever value the base left.
            base.Initialize();

            allowedSymbols = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(30405);

            // Each entry is one of two kinds. Digits, upper-case letters and space map to
            // themselves. Every other character maps to a pair: one of four prefix characters from
            // \x00FB to \x00FE, followed by an upper-case letter. No two entries share a pair, so
            // each encoded pair traces back to exactly one input character. Keep that uniqueness
            // when editing the table.
            extendedSymbolMap = new Dictionary<char, char[]>();
            // \x0000 pairs \x00FC with 'U', while \x0015 pairs \x00FB with 'U'. Only the prefix
            // tells them apart.
            extendedSymbolMap['\x0000'] = new char[] { '\x00FC', 'U' };
            extendedSymbolMap['\x0001'] = new char[] { '\x00FB', 'A' };
            extendedSymbolMap['\x0002'] = new char[] { '\x00FB', 'B' };
            extendedSymbolMap['\x0003'] = new char[] { '\x00FB', 'C' };
            extendedSymbolMap['\x0004'] = new char[] { '\x00FB', 'D' };
            extendedSymbolMap['\x0005'] = new char[] { '\x00FB', 'E' };
            extendedSymbolMap['\x0006'] = new char[] { '\x00FB', 'F' };
            extendedSymbolMap['\x0007'] = new char[] { '\x00FB', 'G' };
            extendedSymbolMap['\x0008'] = new char[] { '\x00FB', 'H' };
            extendedSymbolMap['\x0009'] = new char[] { '\x00FB', 'I' };
            extendedSymbolMap['\x000A'] = new char[] { '\x00FB', 'J' };
            extendedSymbolMap['\x000B'] = new char[] { '\x00FB', 'K' };
            extendedSymbolMap['\x000C'] = new char[] { '\x00FB', 'L' };
            extendedSymbolMap['\x000D'] = new char[] { '\x00FB', 'M' };
            extendedSymbolMap['\x000E'] = new char[] { '\x00FB', 'N' };
            extendedSymbolMap['\x000F'] = new char[] { '\x00FB', 'O' };
            extendedSymbolMap['\x0010'] = new char[] { '\x00FB', 'P' };
            extendedSymbolMap['\x0011'] = new char[] { '\x00FB', 'Q' };
            extendedSymbolMap['\x0012'] = new char[] { '\x00FB', 'R' };
            extendedSymbolMap['\x0013'] = new char[] { '\x00FB', 'S' };
            extendedSymbolMap['\x0014'] = new char[] { '\x00FB', 'T' };
            extendedSymbolMap['\x0015'] = new char[] { '\x00FB', 'U' };
            extendedSymbolMap['\x0016'] = new char[] { '\x00FB', 'V' };
            extendedSymbolMap['\x0017'] = new char[] { '\x00FB', 'W' };
            extendedSymbolMap['\x0018'] = new char[] { '\x00FB', 'X' };
            extendedSymbolMap['\x0019'] = new char[] { '\x00FB', 'Y' };
            extendedSymbolMap['\x001A'] = new char[] { '\x00FB', 'Z' };
            // The \x00FB run ends at \x001A with 'Z'. From \x001B the table switches to the \x00FC
            // prefix and starts again at 'A'.
            extendedSymbolMap['\x001B'] = new char[] { '\x00FC', 'A' };
            extendedSymbolMap['\x001C'] = new char[] { '\x00FC', 'B' };
            extendedSymbolMap['\x001D'] = new char[] { '\x00FC', 'C' };
            extendedSymbolMap['\x001E'] = new char[] { '\x00FC', 'D' };
            extendedSymbolMap['\x001F'] = new char[] { '\x00FC', 'E' };
            // Space is a single-character entry like the digits and upper-case letters, so it adds
            // one symbol, not two.
            extendedSymbolMap[' '] = new char[] { ' ' };
            extendedSymbolMap['!'] = new char[] { '\x00FD', 'A' };
            extendedSymbolMap['"'] = new char[] { '\x00FD', 'B' };
            extendedSymbolMap['#'] = new char[] { '\x00FD', 'C' };
            extendedSymbolMap['$'] = new char[] { '\x00FD', 'D' };
            extendedSymbolMap['%'] = new char[] { '\x00FD', 'E' };
            extendedSymbolMap['&'] = new char[] { '\x00FD', 'F' };
            extendedSymbolMap['\''] = new char[] { '\x00FD', 'G' };
            extendedSymbolMap['('] = new char[] { '\x00FD', 'H' };
            extendedSymbolMap[')'] = new char[] { '\x00FD', 'I' };
            extendedSymbolMap['*'] = new char[] { '\x00FD', 'J' };
            extendedSymbolMap['+'] = new char[] { '\x00FD', 'K' };
            extendedSymbolMap[','] = new char[] { '\x00FD', 'L' };
            extendedSymbolMap['-'] = new char[] { '\x00FD', 'M' };
            extendedSymbolMap['.'] = new char[] { '\x00FD', 'N' };
            extendedSymbolMap['/'] = new char[] { '\x00FD', 'O' };
            extendedSymbolMap['0'] = new char[] { '0' };
            extendedSymbolMap['1'] = new char[] { '1' };
            extendedSymbolMap['2'] = new char[] { '2' };
            extendedSymbolMap['3'] = new char[] { '3' };
            extendedSymbolMap['4'] = new char[] { '4' };
            extendedSymbolMap['5'] = new char[] { '5' };
            extendedSymbolMap['6'] = new char[] { '6' };
            extendedSymbolMap['7'] = new char[] { '7' };
            extendedSymbolMap['8'] = new char[] { '8' };
            extendedSymbolMap['9'] = new char[] { '9' };
            // ':' takes 'Z' under \x00FD rather than continuing the run that ended at 'O' for '/'.
            extendedSymbolMap[':'] = new char[] { '\x00FD', 'Z' };
            extendedSymbolMap[';'] = new char[] { '\x00FC', 'F' };
            extendedSymbolMap['<'] = new char[] { '\x00FC', 'G' };
            extendedSymbolMap['='] = new char[] { '\x00FC', 'H' };
            extendedSymbolMap['>'] = new char[] { '\x00FC', 'I' };
            extendedSymbolMap['?'] = new char[] { '\x00FC', 'J' };
            extendedSymbolMap['@'] = new char[] { '\x00FC', 'V' };
            extendedSymbolMap['A'] = new char[] { 'A' };
            extendedSymbolMap['B'] = new char[] { 'B' };
            extendedSymbolMap['C'] = new char[] { 'C' };
            extendedSymbolMap['D'] = new char[] { 'D' };
            extendedSymbolMap['E'] = new char[] { 'E' };
            extendedSymbolMap['F'] = new char[] { 'F' };
            extendedSymbolMap['G'] = new char[] { 'G' };
            extendedSymbolMap['H'] = new char[] { 'H' };
            extendedSymbolMap['I'] = new char[] { 'I' };
            extendedSymbolMap['J'] = new char[] { 'J' };
            extendedSymbolMap['K'] = new char[] { 'K' };
            extendedSymbolMap['L'] = new char[] { 'L' };
            extendedSymbolMap['M'] = new char[] { 'M' };
            extendedSymbolMap['N'] = new char[] { 'N' };
            extendedSymbolMap['O'] = new char[] { 'O' };
            extendedSymbolMap['P'] = new char[] { 'P' };
            extendedSymbolMap['Q'] = new char[] { 'Q' };
            extendedSymbolMap['R'] = new char[] { 'R' };
            extendedSymbolMap['S'] = new char[] { 'S' };
            extendedSymbolMap['T'] = new char[] { 'T' };
            extendedSymbolMap['U'] = new char[] { 'U' };
            extendedSymbolMap['V'] = new char[] { 'V' };
            extendedSymbolMap['W'] = new char[] { 'W' };
            extendedSymbolMap['X'] = new char[] { 'X' };
            extendedSymbolMap['Y'] = new char[] { 'Y' };
            extendedSymbolMap['Z'] = new char[] { 'Z' };
            extendedSymbolMap['['] = new char[] { '\x00FC', 'K' };
            extendedSymbolMap['\\'] = new char[] { '\x00FC', 'L' };
            extendedSymbolMap[']'] = new char[] { '\x00FC', 'M' };
            extendedSymbolMap['^'] = new char[] { '\x00FC', 'N' };
            extendedSymbolMap['_'] = new char[] { '\x00FC', 'O' };
            extendedSymbolMap['`'] = new char[] { '\x00FC', 'W' };
            // Each lower-case letter becomes \x00FE plus its upper-case form, so a lower-case run
            // doubles in length: "abc" yields six symbols.
            extendedSymbolMap['a'] = new char[] { '\x00FE', 'A' };
            extendedSymbolMap['b'] = new char[] { '\x00FE', 'B' };
            extendedSymbolMap['c'] = new char[] { '\x00FE', 'C' };
            extendedSymbolMap['d'] = new char[] { '\x00FE', 'D' };
            extendedSymbolMap['e'] = new char[] { '\x00FE', 'E' };
            extendedSymbolMap['f'] = new char[] { '\x00FE', 'F' };
            extendedSymbolMap['g'] = new char[] { '\x00FE', 'G' };
            extendedSymbolMap['h'] = new char[] { '\x00FE', 'H' };
            extendedSymbolMap['i'] = new char[] { '\x00FE', 'I' };
            extendedSymbolMap['j'] = new char[] { '\x00FE', 'J' };
            extendedSymbolMap['k'] = new char[] { '\x00FE', 'K' };
            extendedSymbolMap['l'] = new char[] { '\x00FE', 'L' };
            extendedSymbolMap['m'] = new char[] { '\x00FE', 'M' };
            extendedSymbolMap['n'] = new char[] { '\x00FE', 'N' };
            extendedSymbolMap['o'] = new char[] { '\x00FE', 'O' };
            extendedSymbolMap['p'] = new char[] { '\x00FE', 'P' };
            extendedSymbolMap['q'] = new char[] { '\x00FE', 'Q' };
            extendedSymbolMap['r'] = new char[] { '\x00FE', 'R' };
            extendedSymbolMap['s'] = new char[] { '\x00FE', 'S' };
            extendedSymbolMap['t'] = new char[] { '\x00FE', 'T' };
            extendedSymbolMap['u'] = new char[] { '\x00FE', 'U' };
            extendedSymbolMap['v'] = new char[] { '\x00FE', 'V' };
            extendedSymbolMap['w'] = new char[] { '\x00FE', 'W' };
            extendedSymbolMap['x'] = new char[] { '\x00FE', 'X' };
            extendedSymbolMap['y'] = new char[] { '\x00FE', 'Y' };
            extendedSymbolMap['z'] = new char[] { '\x00FE', 'Z' };
            extendedSymbolMap['{'] = new char[] { '\x00FC', 'P' };
            extendedSymbolMap['|'] = new char[] { '\x00FC', 'Q' };
            extendedSymbolMap['}'] = new char[] { '\x00FC', 'R' };
            extendedSymbolMap['~'] = new char[] { '\x00FC', 'S' };
            // \x007F is the highest key, so characters above it have no entry.
            extendedSymbolMap['\x007F'] = new char[] { '\x00FC', 'T' };
        }

        /// <summary>
        /// Converts original barcode data to symbol data to encode. Method implements specific encode logic.
        /// </summary>
        /// <param name="originalData">Original data.</param>
        protected override string GetDataToEncode(string originalData)
        {
            // Output length is the input length plus one for each character that maps to a pair.
            // For example, "a1" gives \x00FE, 'A', '1', which is three symbols.
            StringBuilder builder = new StringBuilder();

            // A null originalData throws on Length. An empty string yields an empty result.
            for (int i = 0; i < originalData.Length; i++)
            {
                // The dictionary indexer throws KeyNotFoundException for any character without an
                // entry, such as one above \x007F. Unsupported input therefore fails here instead
                // of being skipped.
                char[] chr = extendedSymbolMap[originalData[i]];
                if (chr != null)
                {
                    for (int j = 0; j < chr.Length; j++)
                    {
                        builder.Append(chr[j]);
                    }
                }
            }

            return builder.ToString();
        }
    }
}
