/*
 * Adapts the Code128 encoder for EAN-128 output by rebuilding its character table and putting an
 * application identifier in front of the data. Initialize runs the base setup first, then sets the
 * start symbol, fetches the allowed character set and writes the symbol table. When symbols are
 * built, GetBarcodeSymbols joins the data and one checksum symbol and passes the result through
 * GetDataToEncode. That call places a resolver-supplied prefix and the application identifier
 * ahead of them, then adds start and stop characters around the result. GetBarcodeText builds the
 * human-readable line separately and shows the checksum only when showCheckSum is set.
 */
namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents Ean128 Barcode.
	/// </summary>
	/// <remarks>
    /// <para>Ean128 is a special version of Code128. Use this barcode to encode data for better readability.
    /// You can specify Application Identifier that identify the use for the data encoded.
	/// </para>
    /// <para>You can encode in Ean128 Barcode with or without checksum value.
	/// If no checksum value specified, an automatically calculated checksum symbol is attached to the barcode.
	/// You can use any printable ASCII character.
    /// </para>
    /// </remarks>
    /// <example>
    /// This example shows how to create Ean128Barcode.
    /// <code>
    /// 	// create a graphics
    /// 	PdfGraphics g = new PdfGraphics();
    ///
    /// 	PdfColor blackColor = new PdfColor(0, 0, 0);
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
    /// 	// EAN128 barcode
    ///
    /// 	PdfEan128Barcode barcode = new PdfEan128Barcode();
    /// 	barcode.ApplicationIdentifier = "01";
    /// 	barcode.Data = "0123456789";
    /// 	g.DrawString("EAN128 , 01 Application Identifier (GTIC), no checksum field", font, new PdfSolidBrush(blackColor), 200, 40, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(200, 50));
    ///
    /// 	barcode = new PdfEan128Barcode();
    /// 	barcode.ApplicationIdentifier = "10";
    /// 	barcode.Data = "0123456789";
    /// 	barcode.Symbols = barcode.GetBarcodeSymbols() + 'Ç';
    /// 	g.DrawString("EAN 128, 10 Application Identifier (lot number), Checksum Field = 'Ç'", font, new PdfSolidBrush(blackColor), 300, 140, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(300, 150));
    ///
    /// 	barcode = new PdfEan128Barcode();
    /// 	barcode.ApplicationIdentifier = "11";
    /// 	barcode.Data = "0123456789";
    /// 	g.DrawString("EAN128, 11 Application Identifier (production date), no checksum field", font, new PdfSolidBrush(blackColor), 120, 240, format);
    /// 	g.DrawBarcode(barcode, new PdfPoint(120, 250));
    /// </code>
    /// </example>
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        /// <summary>
        /// Holds the identifier exactly as assigned and is null until then; GetDataToEncode and
        /// GetBarcodeText both concatenate it as is, and C# string concatenation treats null as
        /// empty, so an unset identifier adds nothing.
        /// </summary>
        private string applicationIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan128Barcode" /> class.
        /// </summary>
        public PdfEan128Barcode()
        {
            // Runs after the base constructor has finished, so this value replaces whatever the
            // base construction left in isMixedBarcode.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEan128Barcode" /> class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfEan128Barcode(string data)
            : base(data)
        {
            // Same as the parameterless constructor: assigned after the base constructor has run
            // with the data, so it overrides the base's value.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Gets or sets Application Identifiers value.
        /// You can specify any between 00 and 99 value.
        /// </summary>
        public string ApplicationIdentifier
        {
            // Returns the stored string unchanged; nothing here enforces the 00–99 range named in
            // the summary.
            get
            {
                return applicationIdentifier;
            }
            // Stores any string, including null, empty or longer than two characters; the value is
            // later concatenated into both the encoded symbols and the barcode text without
            // changes.
            set
            {
                applicationIdentifier = value;
            }
        }

        /// <summary>
        /// Initialize default barcode properties. Method called in class constructor.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first so that every assignment below comes after it; a key
            // written here takes the place of a base entry for the same key.
            base.Initialize();

            // The character set here is also a key in the table below, with value 104, so the
            // start symbol always has a bar pattern.
            startSymbol = 'ý';

            // The allowed character set is fetched at run time from the resolver, so its contents
            // cannot be read from this code.
            allowedSymbols = MivaFen.Xamarin.Android.FunctionResolver.OpenNode(29999);

            // Each entry pairs a character with an integer value and a run of bar and space
            // widths; every six-element run here sums to 11 (for ' ' that is 2+1+2+2+2+2 = 11).
            // Values rise by one with each character code from ' ' (0) through '\x007F' (95).
            firstVariable[' '] = new MivaFen.Xamarin.Android.PathAttribute(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            firstVariable['!'] = new MivaFen.Xamarin.Android.PathAttribute('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            firstVariable['"'] = new MivaFen.Xamarin.Android.PathAttribute('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            firstVariable['#'] = new MivaFen.Xamarin.Android.PathAttribute('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            firstVariable['$'] = new MivaFen.Xamarin.Android.PathAttribute('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            firstVariable['%'] = new MivaFen.Xamarin.Android.PathAttribute('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            firstVariable['&'] = new MivaFen.Xamarin.Android.PathAttribute('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            firstVariable['\''] = new MivaFen.Xamarin.Android.PathAttribute('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            firstVariable['('] = new MivaFen.Xamarin.Android.PathAttribute('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            firstVariable[')'] = new MivaFen.Xamarin.Android.PathAttribute(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            firstVariable['*'] = new MivaFen.Xamarin.Android.PathAttribute('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            firstVariable['+'] = new MivaFen.Xamarin.Android.PathAttribute('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            firstVariable[','] = new MivaFen.Xamarin.Android.PathAttribute(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            firstVariable['-'] = new MivaFen.Xamarin.Android.PathAttribute('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            firstVariable['.'] = new MivaFen.Xamarin.Android.PathAttribute('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            firstVariable['/'] = new MivaFen.Xamarin.Android.PathAttribute('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            firstVariable['0'] = new MivaFen.Xamarin.Android.PathAttribute('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            firstVariable['1'] = new MivaFen.Xamarin.Android.PathAttribute('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            firstVariable['2'] = new MivaFen.Xamarin.Android.PathAttribute('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            firstVariable['3'] = new MivaFen.Xamarin.Android.PathAttribute('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            firstVariable['4'] = new MivaFen.Xamarin.Android.PathAttribute('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            firstVariable['5'] = new MivaFen.Xamarin.Android.PathAttribute('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            firstVariable['6'] = new MivaFen.Xamarin.Android.PathAttribute('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            firstVariable['7'] = new MivaFen.Xamarin.Android.PathAttribute('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            firstVariable['8'] = new MivaFen.Xamarin.Android.PathAttribute('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            firstVariable['9'] = new MivaFen.Xamarin.Android.PathAttribute('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            firstVariable[':'] = new MivaFen.Xamarin.Android.PathAttribute(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            firstVariable[';'] = new MivaFen.Xamarin.Android.PathAttribute(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            firstVariable['<'] = new MivaFen.Xamarin.Android.PathAttribute('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            firstVariable['='] = new MivaFen.Xamarin.Android.PathAttribute('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            firstVariable['>'] = new MivaFen.Xamarin.Android.PathAttribute('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            firstVariable['?'] = new MivaFen.Xamarin.Android.PathAttribute('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            firstVariable['@'] = new MivaFen.Xamarin.Android.PathAttribute('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            firstVariable['A'] = new MivaFen.Xamarin.Android.PathAttribute('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            firstVariable['B'] = new MivaFen.Xamarin.Android.PathAttribute('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            firstVariable['C'] = new MivaFen.Xamarin.Android.PathAttribute('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            firstVariable['D'] = new MivaFen.Xamarin.Android.PathAttribute('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            firstVariable['E'] = new MivaFen.Xamarin.Android.PathAttribute('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            firstVariable['F'] = new MivaFen.Xamarin.Android.PathAttribute('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            firstVariable['G'] = new MivaFen.Xamarin.Android.PathAttribute('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            firstVariable['H'] = new MivaFen.Xamarin.Android.PathAttribute('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            firstVariable['I'] = new MivaFen.Xamarin.Android.PathAttribute('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            firstVariable['J'] = new MivaFen.Xamarin.Android.PathAttribute('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            firstVariable['K'] = new MivaFen.Xamarin.Android.PathAttribute('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            firstVariable['L'] = new MivaFen.Xamarin.Android.PathAttribute('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            firstVariable['M'] = new MivaFen.Xamarin.Android.PathAttribute('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            firstVariable['N'] = new MivaFen.Xamarin.Android.PathAttribute('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            firstVariable['O'] = new MivaFen.Xamarin.Android.PathAttribute('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            firstVariable['P'] = new MivaFen.Xamarin.Android.PathAttribute('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            firstVariable['Q'] = new MivaFen.Xamarin.Android.PathAttribute('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            firstVariable['R'] = new MivaFen.Xamarin.Android.PathAttribute('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            firstVariable['S'] = new MivaFen.Xamarin.Android.PathAttribute('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            firstVariable['T'] = new MivaFen.Xamarin.Android.PathAttribute('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            firstVariable['U'] = new MivaFen.Xamarin.Android.PathAttribute('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            firstVariable['V'] = new MivaFen.Xamarin.Android.PathAttribute('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            firstVariable['W'] = new MivaFen.Xamarin.Android.PathAttribute('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            firstVariable['X'] = new MivaFen.Xamarin.Android.PathAttribute('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            firstVariable['Y'] = new MivaFen.Xamarin.Android.PathAttribute('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            firstVariable['Z'] = new MivaFen.Xamarin.Android.PathAttribute('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            firstVariable['['] = new MivaFen.Xamarin.Android.PathAttribute('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            firstVariable['\\'] = new MivaFen.Xamarin.Android.PathAttribute('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            firstVariable[']'] = new MivaFen.Xamarin.Android.PathAttribute(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            firstVariable['^'] = new MivaFen.Xamarin.Android.PathAttribute('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            firstVariable['_'] = new MivaFen.Xamarin.Android.PathAttribute('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            firstVariable['`'] = new MivaFen.Xamarin.Android.PathAttribute('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            firstVariable['a'] = new MivaFen.Xamarin.Android.PathAttribute('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            firstVariable['b'] = new MivaFen.Xamarin.Android.PathAttribute('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            firstVariable['c'] = new MivaFen.Xamarin.Android.PathAttribute('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            firstVariable['d'] = new MivaFen.Xamarin.Android.PathAttribute('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            firstVariable['e'] = new MivaFen.Xamarin.Android.PathAttribute('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            firstVariable['f'] = new MivaFen.Xamarin.Android.PathAttribute('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            firstVariable['g'] = new MivaFen.Xamarin.Android.PathAttribute('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            firstVariable['h'] = new MivaFen.Xamarin.Android.PathAttribute('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            firstVariable['i'] = new MivaFen.Xamarin.Android.PathAttribute('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            firstVariable['j'] = new MivaFen.Xamarin.Android.PathAttribute('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            firstVariable['k'] = new MivaFen.Xamarin.Android.PathAttribute('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            firstVariable['l'] = new MivaFen.Xamarin.Android.PathAttribute('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            firstVariable['m'] = new MivaFen.Xamarin.Android.PathAttribute('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            firstVariable['n'] = new MivaFen.Xamarin.Android.PathAttribute('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            firstVariable['o'] = new MivaFen.Xamarin.Android.PathAttribute('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            firstVariable['p'] = new MivaFen.Xamarin.Android.PathAttribute('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            firstVariable['q'] = new MivaFen.Xamarin.Android.PathAttribute('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            firstVariable['r'] = new MivaFen.Xamarin.Android.PathAttribute('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            firstVariable['s'] = new MivaFen.Xamarin.Android.PathAttribute('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            firstVariable['t'] = new MivaFen.Xamarin.Android.PathAttribute('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            firstVariable['u'] = new MivaFen.Xamarin.Android.PathAttribute('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            firstVariable['v'] = new MivaFen.Xamarin.Android.PathAttribute('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            firstVariable['w'] = new MivaFen.Xamarin.Android.PathAttribute('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            firstVariable['x'] = new MivaFen.Xamarin.Android.PathAttribute('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            firstVariable['y'] = new MivaFen.Xamarin.Android.PathAttribute('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            firstVariable['z'] = new MivaFen.Xamarin.Android.PathAttribute('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            firstVariable['{'] = new MivaFen.Xamarin.Android.PathAttribute('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            firstVariable['|'] = new MivaFen.Xamarin.Android.PathAttribute('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            firstVariable['}'] = new MivaFen.Xamarin.Android.PathAttribute('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            firstVariable['~'] = new MivaFen.Xamarin.Android.PathAttribute('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            firstVariable['\x007F'] = new MivaFen.Xamarin.Android.PathAttribute('\x007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });

            // These extra keys lie above the printable range and take values 96 to 102 out of key
            // order: for example 'ð' gets 102 while 'ò' gets 96, so a character's value cannot be
            // derived from its code in this block.
            firstVariable['ð'] = new MivaFen.Xamarin.Android.PathAttribute('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            firstVariable['ñ'] = new MivaFen.Xamarin.Android.PathAttribute('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            firstVariable['ò'] = new MivaFen.Xamarin.Android.PathAttribute('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            firstVariable['ó'] = new MivaFen.Xamarin.Android.PathAttribute('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            firstVariable['ô'] = new MivaFen.Xamarin.Android.PathAttribute('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            firstVariable['õ'] = new MivaFen.Xamarin.Android.PathAttribute('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            firstVariable['ö'] = new MivaFen.Xamarin.Android.PathAttribute('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // The only entry with value 104, and the character assigned to startSymbol above.
            firstVariable['ý'] = new MivaFen.Xamarin.Android.PathAttribute('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // Unlike every other entry, this one has seven widths summing to 13 (2+3+3+1+1+1+2)
            // and a value of -1.
            firstVariable['ÿ'] = new MivaFen.Xamarin.Android.PathAttribute('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Converts original barcode data to symbol data to encode.
        /// </summary>
        /// <param name="originalData">Original data.</param>
        /// <returns>Converted value.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The resolver prefix comes first, then the identifier, then the passed-in data.
            // GetBarcodeSymbols passes data with the checksum symbol already added, so the
            // checksum ends up last, after the identifier and data, and before any stop character.
            return MivaFen.Xamarin.Android.FunctionResolver.OpenNode(30226) + applicationIdentifier + originalData;
        }

        /// <summary>
        /// Converts numeric value to string representation.
        /// </summary>
        /// <returns>Barcode text.</returns>
        protected override string GetBarcodeText()
        {
            // Stays empty unless showCheckSum is set and GetCheckSumSymbols returns an array, so
            // the text can omit the checksum while the encoded symbols still include it.
            string checkSumChar = "";

            if (showCheckSum)
            {
                // Only the first element of the returned array is used below; any further checksum
                // symbols do not appear in the text.
                char[] checkSum = GetCheckSumSymbols();

                if (checkSum != null)
                {
                    // Creates a one-character string from checkSum[0], which means the array must
                    // have at least one element when it is not null.
                    checkSumChar = new string(checkSum[0], 1);
                }
            }

            // The text is the joined result of two resolver strings, with the identifier between
            // them, then data, then the optional checksum character. With identifier "01", data
            // "0123456789" and showCheckSum off, the result is the first resolver string, "01",
            // the second resolver string and "0123456789", in that order.
            return MivaFen.Xamarin.Android.FunctionResolver.OpenNode(30663) + applicationIdentifier + MivaFen.Xamarin.Android.FunctionResolver.OpenNode(30666) + data + checkSumChar;
        }

        /// <summary>
        /// Gets symbols for encoding.
        /// </summary>
        /// <returns>Symbols.</returns>
        protected override string GetBarcodeSymbols()
        {
            // The start character is left out when startSymbol is '\0' or when
            // showStartStopCharacters is false; otherwise it becomes a one-character string. The
            // stop character on the next line follows the same rule.
            string startChar = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string stopChar = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);
            // The checksum symbol is computed and encoded here whatever the value of showCheckSum,
            // since that flag is only read by GetBarcodeText.
            char[] checkSum = GetCheckSumSymbols();
            string checkSumSymbol = new string(checkSum[0], 1);

            // Gives the start character, then GetDataToEncode's prefix, identifier, data and
            // checksum symbol, then the stop character. For example, with data "0123456789" and
            // start/stop shown, the result is 'ý', the prefix, the identifier, "0123456789", the
            // checksum symbol and the stop character.
            string returnValue = startChar + GetDataToEncode(data + checkSumSymbol) + stopChar;

            return returnValue;
        }
    }
}
