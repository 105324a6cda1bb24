/*
 * Sets up a barcode type whose symbol set covers the control characters \x00 to \x1F, space
 * through underscore, and nine extended characters. Each constructor fixes isMixedBarcode to
 * false. Initialize lets the base class apply its defaults first, then replaces startSymbol and
 * allowedSymbols and adds one containerMap entry per character, each holding a numeric value and a
 * width array. The three constants name the extended characters 'ô', 'ü' and 'û', which the table
 * maps to 98, 99 and 100. GetDataToEncode returns its input unchanged, so text reaches encoding
 * exactly as it was given.
 */
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code128A PDF barcode.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        #region Constants

        /// <summary>
        /// The SHIFT symbol.
        /// </summary>
        internal const char ShiftSymbol = 'ô';

        /// <summary>
        /// The symbol that switches to code set C.
        /// </summary>
        internal const char CodeCSymbol = 'ü';

        /// <summary>
        /// The symbol that switches to code set B.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        #endregion

        #region .Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        public PdfCode128ABarcode()
        {
            // A constructor body runs after the base constructor, so this assignment overwrites
            // any value the base left in isMixedBarcode. Both constructors set the same value, so
            // the flag is false whichever one is used.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        /// <param name="data">Source data that will be encoded.</param>
        public PdfCode128ABarcode(string data)
            : base(data)
        {
            // The data goes to base(data) first, and everything the base constructor does with it
            // finishes before this line runs. The flag is then forced to false, the same as in the
            // parameterless constructor.
            isMixedBarcode = false;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes this instance with default settings.
        /// </summary>
        protected override void Initialize()
        {
            // The base call must come first. If it ran after the assignments below, any defaults
            // it sets for startSymbol, allowedSymbols or containerMap would replace the values
            // this class assigns.
            base.Initialize();
            // 'ù' also has its own table entry further down, with value 103. If the start
            // character changes, that entry must still exist under the new key, or the start
            // character will have no matching entry.
            startSymbol = 'ù';
            // In this verbatim string the doubled quote stands for one '"' character. The string
            // holds the 64 characters from space (0x20) through underscore (0x5F) in code order,
            // followed by the nine extended characters that have table entries below. The control
            // characters \x00 to \x1F appear in containerMap but not in this string.
            allowedSymbols = @" !""#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\]^_ðñòóôüûùÿ";

            // In this block each control character's value is its character code plus 64, covering
            // 64 through 95. For example, '\x000D' has code 13 and gets 13 + 64 = 77. Every width
            // array in this block has six entries, as do all the entries after it except the last
            // one. When adding or editing a line, keep the key and the first constructor argument
            // the same character.
            containerMap['\x0000'] = new VectorHelper('\x0000', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            containerMap['\x0001'] = new VectorHelper('\x0001', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            containerMap['\x0002'] = new VectorHelper('\x0002', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            containerMap['\x0003'] = new VectorHelper('\x0003', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            containerMap['\x0004'] = new VectorHelper('\x0004', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            containerMap['\x0005'] = new VectorHelper('\x0005', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            containerMap['\x0006'] = new VectorHelper('\x0006', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            containerMap['\x0007'] = new VectorHelper('\x0007', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            containerMap['\x0008'] = new VectorHelper('\x0008', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            containerMap['\x0009'] = new VectorHelper('\x0009', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            containerMap['\x000A'] = new VectorHelper('\x000A', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            containerMap['\x000B'] = new VectorHelper('\x000B', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            containerMap['\x000C'] = new VectorHelper('\x000C', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            containerMap['\x000D'] = new VectorHelper('\x000D', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            containerMap['\x000E'] = new VectorHelper('\x000E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            containerMap['\x000F'] = new VectorHelper('\x000F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            containerMap['\x0010'] = new VectorHelper('\x0010', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            containerMap['\x0011'] = new VectorHelper('\x0011', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            containerMap['\x0012'] = new VectorHelper('\x0012', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            containerMap['\x0013'] = new VectorHelper('\x0013', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            containerMap['\x0014'] = new VectorHelper('\x0014', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            containerMap['\x0015'] = new VectorHelper('\x0015', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            containerMap['\x0016'] = new VectorHelper('\x0016', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            containerMap['\x0017'] = new VectorHelper('\x0017', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            containerMap['\x0018'] = new VectorHelper('\x0018', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            containerMap['\x0019'] = new VectorHelper('\x0019', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            containerMap['\x001A'] = new VectorHelper('\x001A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            containerMap['\x001B'] = new VectorHelper('\x001B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            containerMap['\x001C'] = new VectorHelper('\x001C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            containerMap['\x001D'] = new VectorHelper('\x001D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            containerMap['\x001E'] = new VectorHelper('\x001E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            containerMap['\x001F'] = new VectorHelper('\x001F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // In this block each value is the character code minus 32, covering 0 through 63. For
            // example, 'A' has code 65 and gets 65 − 32 = 33, and '0' has code 48 and gets 16.
            // Together with the control block above, these entries use each value from 0 to 95
            // exactly once.
            containerMap[' '] = new VectorHelper(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            containerMap['!'] = new VectorHelper('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            containerMap['\"'] = new VectorHelper('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            containerMap['#'] = new VectorHelper('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            containerMap['$'] = new VectorHelper('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            containerMap['%'] = new VectorHelper('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            containerMap['&'] = new VectorHelper('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            containerMap['\''] = new VectorHelper('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            containerMap['('] = new VectorHelper('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            containerMap[')'] = new VectorHelper(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            containerMap['*'] = new VectorHelper('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            containerMap['+'] = new VectorHelper('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            containerMap[','] = new VectorHelper(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            containerMap['-'] = new VectorHelper('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            containerMap['.'] = new VectorHelper('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            containerMap['/'] = new VectorHelper('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            containerMap['0'] = new VectorHelper('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            containerMap['1'] = new VectorHelper('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            containerMap['2'] = new VectorHelper('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            containerMap['3'] = new VectorHelper('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            containerMap['4'] = new VectorHelper('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            containerMap['5'] = new VectorHelper('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            containerMap['6'] = new VectorHelper('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            containerMap['7'] = new VectorHelper('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            containerMap['8'] = new VectorHelper('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            containerMap['9'] = new VectorHelper('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            containerMap[':'] = new VectorHelper(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            containerMap[';'] = new VectorHelper(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            containerMap['<'] = new VectorHelper('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            containerMap['='] = new VectorHelper('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            containerMap['>'] = new VectorHelper('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            containerMap['?'] = new VectorHelper('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            containerMap['@'] = new VectorHelper('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            containerMap['A'] = new VectorHelper('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            containerMap['B'] = new VectorHelper('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            containerMap['C'] = new VectorHelper('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            containerMap['D'] = new VectorHelper('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            containerMap['E'] = new VectorHelper('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            containerMap['F'] = new VectorHelper('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            containerMap['G'] = new VectorHelper('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            containerMap['H'] = new VectorHelper('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            containerMap['I'] = new VectorHelper('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            containerMap['J'] = new VectorHelper('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            containerMap['K'] = new VectorHelper('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            containerMap['L'] = new VectorHelper('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            containerMap['M'] = new VectorHelper('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            containerMap['N'] = new VectorHelper('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            containerMap['O'] = new VectorHelper('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            containerMap['P'] = new VectorHelper('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            containerMap['Q'] = new VectorHelper('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            containerMap['R'] = new VectorHelper('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            containerMap['S'] = new VectorHelper('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            containerMap['T'] = new VectorHelper('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            containerMap['U'] = new VectorHelper('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            containerMap['V'] = new VectorHelper('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            containerMap['W'] = new VectorHelper('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            containerMap['X'] = new VectorHelper('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            containerMap['Y'] = new VectorHelper('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            containerMap['Z'] = new VectorHelper('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            containerMap['['] = new VectorHelper('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            containerMap['\\'] = new VectorHelper('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            containerMap[']'] = new VectorHelper(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            containerMap['^'] = new VectorHelper('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            containerMap['_'] = new VectorHelper('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            // The extended characters are not listed in value order. 'ð' gets 102, 'ñ' 97, 'ò' 96,
            // 'ó' 101, 'ô' 98, 'ü' 99, 'û' 100 and 'ù' 103. Together they use each value from 96
            // to 103 exactly once. A new entry here should not reuse a value that an earlier line
            // already assigns.
            containerMap['ð'] = new VectorHelper('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            containerMap['ñ'] = new VectorHelper('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            containerMap['ò'] = new VectorHelper('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            containerMap['ó'] = new VectorHelper('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This key is the same character as ShiftSymbol. The next two keys, 'ü' and 'û', are
            // the characters of CodeCSymbol and CodeBSymbol. If a constant changes, its entry here
            // has to change with it, or the constant will no longer match any key.
            containerMap['ô'] = new VectorHelper('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            containerMap['ü'] = new VectorHelper('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            containerMap['û'] = new VectorHelper('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            containerMap['ù'] = new VectorHelper('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
            // 'ÿ' is the only entry whose value is -1 and whose width array has seven entries
            // instead of six. It is also the last character listed in allowedSymbols. It is the
            // only entry that breaks the value and array-length pattern kept by every other line.
            containerMap['ÿ'] = new VectorHelper('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the data to encode.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns>The data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Nothing is mapped, escaped, trimmed or checked here, so the result is the same
            // reference that was passed in. For example, "AB" returns "AB", and null returns null.
            // Characters that are not in allowedSymbols also pass through unchanged.
            return originalData;
        }

        #endregion
    }
}
