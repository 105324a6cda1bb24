/*
 * Implements the Code 128 character set A barcode on top of the shared Code 128 base class.
 * Initialize runs the base setup first, then fills the inherited rootNode table. Each entry maps a
 * character to its Code 128 symbol value and its bar/space width pattern. It also sets the start
 * character and the allowed-symbol list. Both constructors turn off mixed-set encoding, and
 * GetDataToEncode hands the input back unchanged. Input must therefore already consist of
 * characters that have table entries, with the accented marker characters standing for function,
 * shift and code-switch symbols.
 */
namespace MivaFen.Graphics
{
    /// <summary>
    /// Code-128 barcode. Type A that contains uppercase letters, digits, punctuation and control characters.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Marker character for the Code 128 shift symbol; it is the same key given symbol value 98
        /// in the table built by Initialize, so the two must stay in sync.
        /// </summary>
        internal const char ShiftSymbol = 'ô';
        /// <summary>
        /// Marker for switching to code set C; it matches the table key that carries symbol value
        /// 99.
        /// </summary>
        internal const char CodeCSymbol = 'ü';
        /// <summary>
        /// Marker for switching to code set B; it matches the table key that carries symbol value
        /// 100.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.PdfCode128ABarcode class.
        /// </summary>
        public PdfCode128ABarcode()
        {
            // Clears the inherited mixed-barcode flag so this instance is treated as a single-set
            // (A) barcode.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the MivaFen.Graphics.PdfCode128ABarcode class with the specified data to encode.
        /// </summary>
        /// <param name="data">A barcode data to encode.</param>
        public PdfCode128ABarcode(string data) : base(data)
        {
            // Set after base(data) has run, so whatever the base constructor does with the data
            // happens while the flag still has the value it had before this line.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Extends the base setup rather than replacing it; the table entries below are written
        /// after base.Initialize, so an entry here wins over any entry the base put under the same
        /// key.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // 'ù' is the key of the start-code entry at the end of this method (symbol value 103,
            // Code 128 Start A), so startSymbol and that entry must use the same character.
            startSymbol = 'ù';

            // The allowed-symbol list comes from a helper call with a fixed argument, not from the
            // table below; characters added to the table are not automatically added to this list.
            allowedSymbols = MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(29524);

            // fill tree of nodes
            rootNode['\0'] = new MivaFen.Xamarin.iOS.QueueType('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });//NUL
            // Control characters 0x00–0x1F map to values 64–95, i.e. value = character code + 64.
            // For example '\x0001' (1) gives 65, as on this line. Every width array has six
            // elements summing to 11 modules, e.g. 1+2+1+1+2+4 = 11.
            rootNode['\x0001'] = new MivaFen.Xamarin.iOS.QueueType('\x0001', 65, new byte[] { 1, 2, 1, 1, 2, 4 });//SOH
            rootNode['\x0002'] = new MivaFen.Xamarin.iOS.QueueType('\x0002', 66, new byte[] { 1, 2, 1, 4, 2, 1 });//STX
            rootNode['\x0003'] = new MivaFen.Xamarin.iOS.QueueType('\x0003', 67, new byte[] { 1, 4, 1, 1, 2, 2 });//ETX
            rootNode['\x0004'] = new MivaFen.Xamarin.iOS.QueueType('\x0004', 68, new byte[] { 1, 4, 1, 2, 2, 1 });//EOT
            rootNode['\x0005'] = new MivaFen.Xamarin.iOS.QueueType('\x0005', 69, new byte[] { 1, 1, 2, 2, 1, 4 });//ENQ
            rootNode['\x0006'] = new MivaFen.Xamarin.iOS.QueueType('\x0006', 70, new byte[] { 1, 1, 2, 4, 1, 2 });//ACK
            rootNode['\a'] = new MivaFen.Xamarin.iOS.QueueType('\a', 71, new byte[] { 1, 2, 2, 1, 1, 4 });//BEL
            rootNode['\b'] = new MivaFen.Xamarin.iOS.QueueType('\b', 72, new byte[] { 1, 2, 2, 4, 1, 1 });//BS
            rootNode['\t'] = new MivaFen.Xamarin.iOS.QueueType('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });//TAB
            rootNode['\n'] = new MivaFen.Xamarin.iOS.QueueType('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });//LF
            rootNode['\v'] = new MivaFen.Xamarin.iOS.QueueType('\v', 75, new byte[] { 2, 4, 1, 2, 1, 1 });//VT
            rootNode['\f'] = new MivaFen.Xamarin.iOS.QueueType('\f', 76, new byte[] { 2, 2, 1, 1, 1, 4 });//FF
            // Same rule traced once: carriage return is code 13, so its value is 13 + 64 = 77, and
            // its widths 4+1+3+1+1+1 still total 11.
            rootNode['\r'] = new MivaFen.Xamarin.iOS.QueueType('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });//CR
            rootNode['\x000E'] = new MivaFen.Xamarin.iOS.QueueType('\x000E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });//SO
            rootNode['\x000F'] = new MivaFen.Xamarin.iOS.QueueType('\x000F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });//SI
            rootNode['\x0010'] = new MivaFen.Xamarin.iOS.QueueType('\x0010', 80, new byte[] { 1, 1, 1, 2, 4, 2 });//DLE
            rootNode['\x0011'] = new MivaFen.Xamarin.iOS.QueueType('\x0011', 81, new byte[] { 1, 2, 1, 1, 4, 2 });//DC1
            rootNode['\x0012'] = new MivaFen.Xamarin.iOS.QueueType('\x0012', 82, new byte[] { 1, 2, 1, 2, 4, 1 });//DC2
            rootNode['\x0013'] = new MivaFen.Xamarin.iOS.QueueType('\x0013', 83, new byte[] { 1, 1, 4, 2, 1, 2 });//DC3
            rootNode['\x0014'] = new MivaFen.Xamarin.iOS.QueueType('\x0014', 84, new byte[] { 1, 2, 4, 1, 1, 2 });//DC4
            rootNode['\x0015'] = new MivaFen.Xamarin.iOS.QueueType('\x0015', 85, new byte[] { 1, 2, 4, 2, 1, 1 });//NAK
            rootNode['\x0016'] = new MivaFen.Xamarin.iOS.QueueType('\x0016', 86, new byte[] { 4, 1, 1, 2, 1, 2 });//SYN
            rootNode['\x0017'] = new MivaFen.Xamarin.iOS.QueueType('\x0017', 87, new byte[] { 4, 2, 1, 1, 1, 2 });//ETB
            rootNode['\x0018'] = new MivaFen.Xamarin.iOS.QueueType('\x0018', 88, new byte[] { 4, 2, 1, 2, 1, 1 });//CAN
            rootNode['\x0019'] = new MivaFen.Xamarin.iOS.QueueType('\x0019', 89, new byte[] { 2, 1, 2, 1, 4, 1 });//EM
            rootNode['\x001A'] = new MivaFen.Xamarin.iOS.QueueType('\x001A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });//SUB
            rootNode['\x001B'] = new MivaFen.Xamarin.iOS.QueueType('\x001B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });//ESC
            rootNode['\x001C'] = new MivaFen.Xamarin.iOS.QueueType('\x001C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });//FS
            rootNode['\x001D'] = new MivaFen.Xamarin.iOS.QueueType('\x001D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });//GS
            rootNode['\x001E'] = new MivaFen.Xamarin.iOS.QueueType('\x001E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });//RS
            rootNode['\x001F'] = new MivaFen.Xamarin.iOS.QueueType('\x001F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });//US
            // Printable characters from space (0x20) through '_' (0x5F) map to values 0–63, i.e.
            // value = character code − 32. Space (32) therefore gets 0, while control characters
            // take the values above this range.
            rootNode[' '] = new MivaFen.Xamarin.iOS.QueueType(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });//Space
            rootNode['!'] = new MivaFen.Xamarin.iOS.QueueType('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });//!
            rootNode['\"'] = new MivaFen.Xamarin.iOS.QueueType('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });//"
            rootNode['#'] = new MivaFen.Xamarin.iOS.QueueType('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });//#
            rootNode['$'] = new MivaFen.Xamarin.iOS.QueueType('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });//$
            rootNode['%'] = new MivaFen.Xamarin.iOS.QueueType('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });//%
            rootNode['&'] = new MivaFen.Xamarin.iOS.QueueType('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });//&
            rootNode['\''] = new MivaFen.Xamarin.iOS.QueueType('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });//'
            rootNode['('] = new MivaFen.Xamarin.iOS.QueueType('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });//(
            rootNode[')'] = new MivaFen.Xamarin.iOS.QueueType(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });//)
            rootNode['*'] = new MivaFen.Xamarin.iOS.QueueType('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });//*
            rootNode['+'] = new MivaFen.Xamarin.iOS.QueueType('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });//+
            rootNode[','] = new MivaFen.Xamarin.iOS.QueueType(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });//,
            rootNode['-'] = new MivaFen.Xamarin.iOS.QueueType('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });//-
            rootNode['.'] = new MivaFen.Xamarin.iOS.QueueType('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });//.
            rootNode['/'] = new MivaFen.Xamarin.iOS.QueueType('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });///
            // Digits follow the same printable rule: '0' is code 48, so 48 − 32 = 16, and '9' (57)
            // ends at 25.
            rootNode['0'] = new MivaFen.Xamarin.iOS.QueueType('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });//0
            rootNode['1'] = new MivaFen.Xamarin.iOS.QueueType('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });//1
            rootNode['2'] = new MivaFen.Xamarin.iOS.QueueType('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });//2
            rootNode['3'] = new MivaFen.Xamarin.iOS.QueueType('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });//3
            rootNode['4'] = new MivaFen.Xamarin.iOS.QueueType('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });//4
            rootNode['5'] = new MivaFen.Xamarin.iOS.QueueType('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });//5
            rootNode['6'] = new MivaFen.Xamarin.iOS.QueueType('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });//6
            rootNode['7'] = new MivaFen.Xamarin.iOS.QueueType('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });//7
            rootNode['8'] = new MivaFen.Xamarin.iOS.QueueType('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });//8
            rootNode['9'] = new MivaFen.Xamarin.iOS.QueueType('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });//9
            rootNode[':'] = new MivaFen.Xamarin.iOS.QueueType(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });//:
            rootNode[';'] = new MivaFen.Xamarin.iOS.QueueType(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });//;
            rootNode['<'] = new MivaFen.Xamarin.iOS.QueueType('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });//<
            rootNode['='] = new MivaFen.Xamarin.iOS.QueueType('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });//=
            rootNode['>'] = new MivaFen.Xamarin.iOS.QueueType('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });//>
            rootNode['?'] = new MivaFen.Xamarin.iOS.QueueType('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });//?
            rootNode['@'] = new MivaFen.Xamarin.iOS.QueueType('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });//@
            // Uppercase letters continue the rule: 'A' is code 65, giving 65 − 32 = 33; 'Z' (90)
            // gives 58. Lowercase letters get no entry in set A.
            rootNode['A'] = new MivaFen.Xamarin.iOS.QueueType('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });//A
            rootNode['B'] = new MivaFen.Xamarin.iOS.QueueType('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });//B
            rootNode['C'] = new MivaFen.Xamarin.iOS.QueueType('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });//C
            rootNode['D'] = new MivaFen.Xamarin.iOS.QueueType('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });//D
            rootNode['E'] = new MivaFen.Xamarin.iOS.QueueType('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });//E
            rootNode['F'] = new MivaFen.Xamarin.iOS.QueueType('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });//F
            rootNode['G'] = new MivaFen.Xamarin.iOS.QueueType('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });//G
            rootNode['H'] = new MivaFen.Xamarin.iOS.QueueType('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });//H
            rootNode['I'] = new MivaFen.Xamarin.iOS.QueueType('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });//I
            rootNode['J'] = new MivaFen.Xamarin.iOS.QueueType('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });//J
            rootNode['K'] = new MivaFen.Xamarin.iOS.QueueType('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });//K
            rootNode['L'] = new MivaFen.Xamarin.iOS.QueueType('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });//L
            rootNode['M'] = new MivaFen.Xamarin.iOS.QueueType('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });//M
            rootNode['N'] = new MivaFen.Xamarin.iOS.QueueType('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });//N
            rootNode['O'] = new MivaFen.Xamarin.iOS.QueueType('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });//O
            rootNode['P'] = new MivaFen.Xamarin.iOS.QueueType('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });//P
            rootNode['Q'] = new MivaFen.Xamarin.iOS.QueueType('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });//Q
            rootNode['R'] = new MivaFen.Xamarin.iOS.QueueType('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });//R
            rootNode['S'] = new MivaFen.Xamarin.iOS.QueueType('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });//S
            rootNode['T'] = new MivaFen.Xamarin.iOS.QueueType('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });//T
            rootNode['U'] = new MivaFen.Xamarin.iOS.QueueType('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });//U
            rootNode['V'] = new MivaFen.Xamarin.iOS.QueueType('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });//V
            rootNode['W'] = new MivaFen.Xamarin.iOS.QueueType('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });//W
            rootNode['X'] = new MivaFen.Xamarin.iOS.QueueType('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });//X
            rootNode['Y'] = new MivaFen.Xamarin.iOS.QueueType('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });//Y
            rootNode['Z'] = new MivaFen.Xamarin.iOS.QueueType('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });//Z
            rootNode['['] = new MivaFen.Xamarin.iOS.QueueType('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });//[
            rootNode['\\'] = new MivaFen.Xamarin.iOS.QueueType('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });//Backslash
            rootNode[']'] = new MivaFen.Xamarin.iOS.QueueType(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });//]
            rootNode['^'] = new MivaFen.Xamarin.iOS.QueueType('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });//^
            // '_' (95) is the last printable entry at value 63; the control block above fills
            // 64–95, which completes the 0–95 data range of set A.
            rootNode['_'] = new MivaFen.Xamarin.iOS.QueueType('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });//_
            // From here the keys are marker characters rather than text. The function codes take
            // values 102, 97, 96 and 101, which match Code 128 FNC1, FNC2, FNC3 and FNC4 in set A.
            // They are listed out of numeric order, so the value, not the line position, decides
            // what is encoded.
            rootNode['ð'] = new MivaFen.Xamarin.iOS.QueueType('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 }); // FNC 1
            rootNode['ñ'] = new MivaFen.Xamarin.iOS.QueueType('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });//FNC 2
            rootNode['ò'] = new MivaFen.Xamarin.iOS.QueueType('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });// FNC 3
            rootNode['ó'] = new MivaFen.Xamarin.iOS.QueueType('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 }); // FNC 4
            // Shift (98), Code C (99) and Code B (100) use the same characters as the ShiftSymbol,
            // CodeCSymbol and CodeBSymbol constants; changing a key here without changing the
            // matching constant would break lookups made through those constants.
            rootNode['ô'] = new MivaFen.Xamarin.iOS.QueueType('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 }); // shift
            rootNode['ü'] = new MivaFen.Xamarin.iOS.QueueType('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 }); // Code C
            // Value 100 is the Code B switch, placed after Code C (99) in this listing.
            rootNode['û'] = new MivaFen.Xamarin.iOS.QueueType('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 }); // Code B

            // start code A
            rootNode['ù'] = new MivaFen.Xamarin.iOS.QueueType('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });

            // stop code
            rootNode['ÿ'] = new MivaFen.Xamarin.iOS.QueueType('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Returns data to encode
        /// </summary>
        /// <param name="originalData">The original barcode data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Returns the input as is, with no escaping, validation or insertion of start, check
            // or stop symbols here. Characters must already be table keys such as 'ð' for FNC1;
            // for example "AB" reaches the encoder as the two entries with values 33 and 34.
            return originalData;
        }
    }
}
