/*
 * Encodes text as a Code 128 barcode restricted to character set A. The class inherits its
 * behaviour from PdfCode128Barcode and supplies only what differs for set A: it switches the mixed
 * mode flag off, replaces the start symbol, and fills windowCache with one GroupStream per
 * encodable character. Initialize builds that table after the base class has set up its own state,
 * and GetDataToEncode passes the input through unchanged. Characters in the 'ð'–'ÿ' range stand in
 * for the standard's control symbols rather than for printable text.
 */
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Draws the Code 128 A linear barcode.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Placeholder character for the symbol with value 98; the table built in Initialize maps
        /// 'ô' to that value.
        /// </summary>
        internal const char ShiftSymbol = 'ô';

        /// <summary>
        /// Placeholder character for the symbol with value 99, which selects set C in Code 128; the
        /// table maps 'ü' to 99.
        /// </summary>
        internal const char CodeCSymbol = 'ü';

        /// <summary>
        /// Placeholder character for the symbol with value 100, which selects set B; the table maps
        /// 'û' to 100.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        public PdfCode128ABarcode()
        {
            // Cleared in both constructors, so the flag is false whichever constructor is used.
            // Here it is set after the base constructor has run, so any value the base sets is
            // overwritten.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        /// <param name="data">Barcode data.</param>
        public PdfCode128ABarcode(string data) : base(data)
        {
            // Same as the parameterless constructor. The data goes to the base constructor first,
            // then the flag is cleared.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Performs barcode initializaion.
        /// </summary>
        protected override void Initialize()
        {
            // Runs first so that the base class cannot overwrite the set A start symbol, allowed
            // symbols or table entries that are assigned below.
            base.Initialize();

            // 'ù' is the character that the table below maps to value 103, the Code 128 start
            // symbol for set A.
            startSymbol = 'ù';
            // The allowed symbol set comes from FileCollection.DetachQueue. Its content depends on
            // that call, not on this class.
            allowedSymbols = FileCollection.DetachQueue(29524);

            // Each entry links a character to its Code 128 symbol value and the widths of its bars
            // and spaces. Every data symbol has six widths that add up to 11 modules. Here '\0'
            // has value 64 and widths 1+1+1+4+2+2 = 11. The control characters 0x00 through 0x1F
            // take values 64 to 95 in order, which is why this range sits above the printable
            // characters.
            windowCache['\0'] = new GroupStream('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            windowCache['\u0001'] = new GroupStream('\u0001', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            windowCache['\u0002'] = new GroupStream('\u0002', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            windowCache['\u0003'] = new GroupStream('\u0003', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            windowCache['\u0004'] = new GroupStream('\u0004', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            windowCache['\u0005'] = new GroupStream('\u0005', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            windowCache['\u0006'] = new GroupStream('\u0006', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            windowCache['\u0007'] = new GroupStream('\u0007', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            windowCache['\u0008'] = new GroupStream('\u0008', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            windowCache['\t'] = new GroupStream('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            windowCache['\n'] = new GroupStream('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            windowCache['\u000b'] = new GroupStream('\u000b', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            windowCache['\u000c'] = new GroupStream('\u000c', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            windowCache['\r'] = new GroupStream('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            windowCache['\u000e'] = new GroupStream('\u000e', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            windowCache['\u000f'] = new GroupStream('\u000f', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            windowCache['\u0010'] = new GroupStream('\u0010', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            windowCache['\u0011'] = new GroupStream('\u0011', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            windowCache['\u0012'] = new GroupStream('\u0012', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            windowCache['\u0013'] = new GroupStream('\u0013', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            windowCache['\u0014'] = new GroupStream('\u0014', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            windowCache['\u0015'] = new GroupStream('\u0015', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            windowCache['\u0016'] = new GroupStream('\u0016', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            windowCache['\u0017'] = new GroupStream('\u0017', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            windowCache['\u0018'] = new GroupStream('\u0018', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            windowCache['\u0019'] = new GroupStream('\u0019', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            windowCache['\u001a'] = new GroupStream('\u001a', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            windowCache['\u001b'] = new GroupStream('\u001b', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            windowCache['\u001c'] = new GroupStream('\u001c', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            windowCache['\u001d'] = new GroupStream('\u001d', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            windowCache['\u001e'] = new GroupStream('\u001e', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            windowCache['\u001f'] = new GroupStream('\u001f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // Printable characters start at value 0. Space is 0, '!' is 1, and so on up to '_' at
            // 63, so each value equals the character code minus 32. For example, 'A' (code 65)
            // gets 33, and its widths 1+1+1+3+2+3 add up to 11.
            windowCache[' '] = new GroupStream(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            windowCache['!'] = new GroupStream('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            windowCache['"'] = new GroupStream('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            windowCache['#'] = new GroupStream('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            windowCache['$'] = new GroupStream('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            windowCache['%'] = new GroupStream('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            windowCache['&'] = new GroupStream('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            windowCache['\''] = new GroupStream('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            windowCache['('] = new GroupStream('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            windowCache[')'] = new GroupStream(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            windowCache['*'] = new GroupStream('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            windowCache['+'] = new GroupStream('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            windowCache[','] = new GroupStream(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            windowCache['-'] = new GroupStream('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            windowCache['.'] = new GroupStream('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            windowCache['/'] = new GroupStream('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            windowCache['0'] = new GroupStream('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            windowCache['1'] = new GroupStream('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            windowCache['2'] = new GroupStream('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            windowCache['3'] = new GroupStream('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            windowCache['4'] = new GroupStream('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            windowCache['5'] = new GroupStream('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            windowCache['6'] = new GroupStream('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            windowCache['7'] = new GroupStream('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            windowCache['8'] = new GroupStream('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            windowCache['9'] = new GroupStream('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            windowCache[':'] = new GroupStream(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            windowCache[';'] = new GroupStream(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            windowCache['<'] = new GroupStream('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            windowCache['='] = new GroupStream('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            windowCache['>'] = new GroupStream('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            windowCache['?'] = new GroupStream('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            windowCache['@'] = new GroupStream('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            windowCache['A'] = new GroupStream('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            windowCache['B'] = new GroupStream('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            windowCache['C'] = new GroupStream('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            windowCache['D'] = new GroupStream('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            windowCache['E'] = new GroupStream('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            windowCache['F'] = new GroupStream('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            windowCache['G'] = new GroupStream('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            windowCache['H'] = new GroupStream('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            windowCache['I'] = new GroupStream('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            windowCache['J'] = new GroupStream('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            windowCache['K'] = new GroupStream('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            windowCache['L'] = new GroupStream('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            windowCache['M'] = new GroupStream('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            windowCache['N'] = new GroupStream('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            windowCache['O'] = new GroupStream('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            windowCache['P'] = new GroupStream('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            windowCache['Q'] = new GroupStream('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            windowCache['R'] = new GroupStream('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            windowCache['S'] = new GroupStream('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            windowCache['T'] = new GroupStream('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            windowCache['U'] = new GroupStream('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            windowCache['V'] = new GroupStream('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            windowCache['W'] = new GroupStream('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            windowCache['X'] = new GroupStream('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            windowCache['Y'] = new GroupStream('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            windowCache['Z'] = new GroupStream('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            windowCache['['] = new GroupStream('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            windowCache['\\'] = new GroupStream('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            windowCache[']'] = new GroupStream(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            windowCache['^'] = new GroupStream('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            windowCache['_'] = new GroupStream('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            // The placeholder characters from here on carry the standard's special values 96 to
            // 103. They are assigned out of character order: 'ò' is 96, 'ñ' 97, 'ô' 98, 'ü' 99,
            // 'û' 100, 'ó' 101, 'ð' 102 and 'ù' 103. Changing one of these values changes which
            // control symbol that placeholder draws.
            windowCache['ð'] = new GroupStream('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            windowCache['ñ'] = new GroupStream('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            windowCache['ò'] = new GroupStream('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            windowCache['ó'] = new GroupStream('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This entry keeps ShiftSymbol and value 98 linked. If the constant changes, this key
            // must change with it, or the shift character will have no entry.
            windowCache['ô'] = new GroupStream('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            // Keyed by the same character as CodeCSymbol. The constant and this entry have to stay
            // in step.
            windowCache['ü'] = new GroupStream('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // Keyed by the same character as CodeBSymbol, with value 100.
            windowCache['û'] = new GroupStream('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // Must use the same character as startSymbol above, or the start symbol has no bar
            // pattern to draw.
            windowCache['ù'] = new GroupStream('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
            // This is the only entry with seven widths and with the value -1. Its widths
            // 2+3+3+1+1+1+2 add up to 13 modules instead of 11, which matches the Code 128 stop
            // pattern. The trailing bar closes the symbol, and the -1 keeps it apart from every
            // real data value from 0 to 103.
            windowCache['ÿ'] = new GroupStream('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Returns the data to encode unchanged.
        /// </summary>
        /// <param name="originalData">Data to encode.</param>
        protected override string GetDataToEncode(string originalData)
        {
            // Set A needs no rewriting of the input, so the string goes to encoding as given. A
            // null or empty input is returned as it is; what happens to it next depends on the
            // base class.
            return originalData;
        }
    }
}
