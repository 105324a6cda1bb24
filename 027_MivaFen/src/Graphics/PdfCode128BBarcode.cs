/*
 * Configures a Code 128 variant whose symbol table maps the printable characters from space to
 * code 127, plus a few Latin-1 marker characters, to numeric values and bar-width patterns. Both
 * constructors clear the mixed-barcode flag. Initialize first runs the base setup and then fills
 * startSymbol, allowedSymbols and the currentOptions table. GetDataToEncode hands the caller's
 * text back untouched, so this class adds no prefix, suffix or filtering of its own. The state set
 * here lives in inherited PdfCode128Barcode members, and this class only supplies its values.
 */
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a barcode that encodes machine-readable data as sequence of black bars separated by white gaps of varying widths in the form of one dimensional Code 128 B barcode.
    /// </summary>
    public class PdfCode128BBarcode : PdfCode128Barcode
    {
        #region constants

        /// <summary>
        /// Names three marker characters from the table: 'ô' carries value 98, 'ü' value 99 and 'ú'
        /// value 101 in Initialize. Because they are internal constants, other code in the assembly
        /// can refer to these characters by name instead of repeating the literals.
        /// </summary>
        internal const char outputList = 'ô';
        internal const char nodePosition = 'ü';
        internal const char colorCount = 'ú';

        #endregion Constants

        #region Constructors

        /// <summary>
        /// Constructs a PdfCode128BBarcode class.
        /// </summary>
        public PdfCode128BBarcode()
        {
            // Both constructors set this flag to false, so a B barcode starts out not mixed
            // whichever constructor builds it.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Constructs a PdfCode128BBarcode class.
        /// </summary>
        /// <param name="data">Data that barcode should encode.</param>
        public PdfCode128BBarcode(string data)
            : base(data)
        {
            // This runs after base(data) has finished, so the flag is false when construction ends
            // even if the base constructor assigned it.
            isMixedBarcode = false;
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Initialize barcode code table.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs before every assignment below, so a key written both there and
            // here ends up holding the entry written here.
            base.Initialize();

            // The start character 'ý' is also a key in the table below, with value 104 and widths
            // 2,1,1,2,1,4. The start marker is therefore drawn from the same table as the data
            // characters.
            startSymbol = 'ý';
            // This call takes only a number and runs before any entry below is written, so
            // allowedSymbols is not built from this table. Adding or removing an entry does not by
            // itself change it.
            allowedSymbols = ClientSettings.CloneDirectory(29868);
            // Each entry holds the character, its numeric value and its bar widths. Every
            // six-width pattern in this table adds up to 11, for example space: 2+1+2+2+2+2 = 11.
            // For the printable run the value is the character code minus 32, so space (32) gives
            // 0 and '#' (35) gives 3.
            currentOptions[' '] = new EditorSettings(' ', 0, new byte[6] { 2, 1, 2, 2, 2, 2 });
            currentOptions['!'] = new EditorSettings('!', 1, new byte[6] { 2, 2, 2, 1, 2, 2 });
            currentOptions['"'] = new EditorSettings('"', 2, new byte[6] { 2, 2, 2, 2, 2, 1 });
            currentOptions['#'] = new EditorSettings('#', 3, new byte[6] { 1, 2, 1, 2, 2, 3 });
            currentOptions['$'] = new EditorSettings('$', 4, new byte[6] { 1, 2, 1, 3, 2, 2 });
            currentOptions['%'] = new EditorSettings('%', 5, new byte[6] { 1, 3, 1, 2, 2, 2 });
            currentOptions['&'] = new EditorSettings('&', 6, new byte[6] { 1, 2, 2, 2, 1, 3 });
            // (char)39 is the apostrophe, written by code point so no escape is needed. It keeps
            // its place at value 7, between '&' and '('.
            currentOptions[(char)39] = new EditorSettings((char)39, 7, new byte[6] { 1, 2, 2, 3, 1, 2 });
            currentOptions['('] = new EditorSettings('(', 8, new byte[6] { 1, 3, 2, 2, 1, 2 });
            currentOptions[')'] = new EditorSettings(')', 9, new byte[6] { 2, 2, 1, 2, 1, 3 });
            currentOptions['*'] = new EditorSettings('*', 10, new byte[6] { 2, 2, 1, 3, 1, 2 });
            currentOptions['+'] = new EditorSettings('+', 11, new byte[6] { 2, 3, 1, 2, 1, 2 });
            currentOptions[','] = new EditorSettings(',', 12, new byte[6] { 1, 1, 2, 2, 3, 2 });
            currentOptions['-'] = new EditorSettings('-', 13, new byte[6] { 1, 2, 2, 1, 3, 2 });
            currentOptions['.'] = new EditorSettings('.', 14, new byte[6] { 1, 2, 2, 2, 3, 1 });
            currentOptions['/'] = new EditorSettings('/', 15, new byte[6] { 1, 1, 3, 2, 2, 2 });
            currentOptions['0'] = new EditorSettings('0', 16, new byte[6] { 1, 2, 3, 1, 2, 2 });
            currentOptions['1'] = new EditorSettings('1', 17, new byte[6] { 1, 2, 3, 2, 2, 1 });
            currentOptions['2'] = new EditorSettings('2', 18, new byte[6] { 2, 2, 3, 2, 1, 1 });
            currentOptions['3'] = new EditorSettings('3', 19, new byte[6] { 2, 2, 1, 1, 3, 2 });
            currentOptions['4'] = new EditorSettings('4', 20, new byte[6] { 2, 2, 1, 2, 3, 1 });
            currentOptions['5'] = new EditorSettings('5', 21, new byte[6] { 2, 1, 3, 2, 1, 2 });
            currentOptions['6'] = new EditorSettings('6', 22, new byte[6] { 2, 2, 3, 1, 1, 2 });
            currentOptions['7'] = new EditorSettings('7', 23, new byte[6] { 3, 1, 2, 1, 3, 1 });
            currentOptions['8'] = new EditorSettings('8', 24, new byte[6] { 3, 1, 1, 2, 2, 2 });
            currentOptions['9'] = new EditorSettings('9', 25, new byte[6] { 3, 2, 1, 1, 2, 2 });
            currentOptions[':'] = new EditorSettings(':', 26, new byte[6] { 3, 2, 1, 2, 2, 1 });
            currentOptions[';'] = new EditorSettings(';', 27, new byte[6] { 3, 1, 2, 2, 1, 2 });
            currentOptions['<'] = new EditorSettings('<', 28, new byte[6] { 3, 2, 2, 1, 1, 2 });
            currentOptions['='] = new EditorSettings('=', 29, new byte[6] { 3, 2, 2, 2, 1, 1 });
            currentOptions['>'] = new EditorSettings('>', 30, new byte[6] { 2, 1, 2, 1, 2, 3 });
            currentOptions['?'] = new EditorSettings('?', 31, new byte[6] { 2, 1, 2, 3, 2, 1 });
            currentOptions['@'] = new EditorSettings('@', 32, new byte[6] { 2, 3, 2, 1, 2, 1 });
            // Worked example: 'A' has code 65, and 65 − 32 = 33, the value given here. Its widths
            // 1+1+1+3+2+3 also total 11.
            currentOptions['A'] = new EditorSettings('A', 33, new byte[6] { 1, 1, 1, 3, 2, 3 });
            currentOptions['B'] = new EditorSettings('B', 34, new byte[6] { 1, 3, 1, 1, 2, 3 });
            currentOptions['C'] = new EditorSettings('C', 35, new byte[6] { 1, 3, 1, 3, 2, 1 });
            currentOptions['D'] = new EditorSettings('D', 36, new byte[6] { 1, 1, 2, 3, 1, 3 });
            currentOptions['E'] = new EditorSettings('E', 37, new byte[6] { 1, 3, 2, 1, 1, 3 });
            currentOptions['F'] = new EditorSettings('F', 38, new byte[6] { 1, 3, 2, 3, 1, 1 });
            currentOptions['G'] = new EditorSettings('G', 39, new byte[6] { 2, 1, 1, 3, 1, 3 });
            currentOptions['H'] = new EditorSettings('H', 40, new byte[6] { 2, 3, 1, 1, 1, 3 });
            currentOptions['I'] = new EditorSettings('I', 41, new byte[6] { 2, 3, 1, 3, 1, 1 });
            currentOptions['J'] = new EditorSettings('J', 42, new byte[6] { 1, 1, 2, 1, 3, 3 });
            currentOptions['K'] = new EditorSettings('K', 43, new byte[6] { 1, 1, 2, 3, 3, 1 });
            currentOptions['L'] = new EditorSettings('L', 44, new byte[6] { 1, 3, 2, 1, 3, 1 });
            currentOptions['M'] = new EditorSettings('M', 45, new byte[6] { 1, 1, 3, 1, 2, 3 });
            currentOptions['N'] = new EditorSettings('N', 46, new byte[6] { 1, 1, 3, 3, 2, 1 });
            currentOptions['O'] = new EditorSettings('O', 47, new byte[6] { 1, 3, 3, 1, 2, 1 });
            currentOptions['P'] = new EditorSettings('P', 48, new byte[6] { 3, 1, 3, 1, 2, 1 });
            currentOptions['Q'] = new EditorSettings('Q', 49, new byte[6] { 2, 1, 1, 3, 3, 1 });
            currentOptions['R'] = new EditorSettings('R', 50, new byte[6] { 2, 3, 1, 1, 3, 1 });
            currentOptions['S'] = new EditorSettings('S', 51, new byte[6] { 2, 1, 3, 1, 1, 3 });
            currentOptions['T'] = new EditorSettings('T', 52, new byte[6] { 2, 1, 3, 3, 1, 1 });
            currentOptions['U'] = new EditorSettings('U', 53, new byte[6] { 2, 1, 3, 1, 3, 1 });
            currentOptions['V'] = new EditorSettings('V', 54, new byte[6] { 3, 1, 1, 1, 2, 3 });
            currentOptions['W'] = new EditorSettings('W', 55, new byte[6] { 3, 1, 1, 3, 2, 1 });
            currentOptions['X'] = new EditorSettings('X', 56, new byte[6] { 3, 3, 1, 1, 2, 1 });
            currentOptions['Y'] = new EditorSettings('Y', 57, new byte[6] { 3, 1, 2, 1, 1, 3 });
            currentOptions['Z'] = new EditorSettings('Z', 58, new byte[6] { 3, 1, 2, 3, 1, 1 });
            currentOptions['['] = new EditorSettings('[', 59, new byte[6] { 3, 3, 2, 1, 1, 1 });
            // (char)92 is the backslash, written by code point like the apostrophe. Its value 60
            // follows the same rule, 92 − 32.
            currentOptions[(char)92] = new EditorSettings((char)92, 60, new byte[6] { 3, 1, 4, 1, 1, 1 });
            currentOptions[']'] = new EditorSettings(']', 61, new byte[6] { 2, 2, 1, 4, 1, 1 });
            currentOptions['^'] = new EditorSettings('^', 62, new byte[6] { 4, 3, 1, 1, 1, 1 });
            currentOptions['_'] = new EditorSettings('_', 63, new byte[6] { 1, 1, 1, 2, 2, 4 });
            currentOptions['`'] = new EditorSettings('`', 64, new byte[6] { 1, 1, 1, 4, 2, 2 });
            currentOptions['a'] = new EditorSettings('a', 65, new byte[6] { 1, 2, 1, 1, 2, 4 });
            currentOptions['b'] = new EditorSettings('b', 66, new byte[6] { 1, 2, 1, 4, 2, 1 });
            currentOptions['c'] = new EditorSettings('c', 67, new byte[6] { 1, 4, 1, 1, 2, 2 });
            currentOptions['d'] = new EditorSettings('d', 68, new byte[6] { 1, 4, 1, 2, 2, 1 });
            currentOptions['e'] = new EditorSettings('e', 69, new byte[6] { 1, 1, 2, 2, 1, 4 });
            currentOptions['f'] = new EditorSettings('f', 70, new byte[6] { 1, 1, 2, 4, 1, 2 });
            currentOptions['g'] = new EditorSettings('g', 71, new byte[6] { 1, 2, 2, 1, 1, 4 });
            currentOptions['h'] = new EditorSettings('h', 72, new byte[6] { 1, 2, 2, 4, 1, 1 });
            currentOptions['i'] = new EditorSettings('i', 73, new byte[6] { 1, 4, 2, 1, 1, 2 });
            currentOptions['j'] = new EditorSettings('j', 74, new byte[6] { 1, 4, 2, 2, 1, 1 });
            currentOptions['k'] = new EditorSettings('k', 75, new byte[6] { 2, 4, 1, 2, 1, 1 });
            currentOptions['l'] = new EditorSettings('l', 76, new byte[6] { 2, 2, 1, 1, 1, 4 });
            currentOptions['m'] = new EditorSettings('m', 77, new byte[6] { 4, 1, 3, 1, 1, 1 });
            currentOptions['n'] = new EditorSettings('n', 78, new byte[6] { 2, 4, 1, 1, 1, 2 });
            currentOptions['o'] = new EditorSettings('o', 79, new byte[6] { 1, 3, 4, 1, 1, 1 });
            currentOptions['p'] = new EditorSettings('p', 80, new byte[6] { 1, 1, 1, 2, 4, 2 });
            currentOptions['q'] = new EditorSettings('q', 81, new byte[6] { 1, 2, 1, 1, 4, 2 });
            currentOptions['r'] = new EditorSettings('r', 82, new byte[6] { 1, 2, 1, 2, 4, 1 });
            currentOptions['s'] = new EditorSettings('s', 83, new byte[6] { 1, 1, 4, 2, 1, 2 });
            currentOptions['t'] = new EditorSettings('t', 84, new byte[6] { 1, 2, 4, 1, 1, 2 });
            currentOptions['u'] = new EditorSettings('u', 85, new byte[6] { 1, 2, 4, 2, 1, 1 });
            currentOptions['v'] = new EditorSettings('v', 86, new byte[6] { 4, 1, 1, 2, 1, 2 });
            currentOptions['w'] = new EditorSettings('w', 87, new byte[6] { 4, 2, 1, 1, 1, 2 });
            currentOptions['x'] = new EditorSettings('x', 88, new byte[6] { 4, 2, 1, 2, 1, 1 });
            currentOptions['y'] = new EditorSettings('y', 89, new byte[6] { 2, 1, 2, 1, 4, 1 });
            currentOptions['z'] = new EditorSettings('z', 90, new byte[6] { 2, 1, 4, 1, 2, 1 });
            currentOptions['{'] = new EditorSettings('{', 91, new byte[6] { 4, 1, 2, 1, 2, 1 });
            currentOptions['|'] = new EditorSettings('|', 92, new byte[6] { 1, 1, 1, 1, 4, 3 });
            currentOptions['}'] = new EditorSettings('}', 93, new byte[6] { 1, 1, 1, 3, 4, 1 });
            currentOptions['~'] = new EditorSettings('~', 94, new byte[6] { 1, 3, 1, 1, 4, 1 });
            // (char)127 closes the consecutive run at value 95 (127 − 32). The entries after it
            // drop that rule and use Latin-1 characters as keys for values 96 to 104.
            currentOptions[(char)127] = new EditorSettings((char)127, 95, new byte[6] { 1, 1, 4, 1, 1, 3 });
            // These values are not in key order: 'ð' → 102, 'ñ' → 97, 'ò' → 96, 'ó' → 100, 'ô' →
            // 98, 'ü' → 99, 'ú' → 101, 'ý' → 104. No entry in this table carries value 103. All
            // keys are distinct, so the order of these lines does not affect the result.
            currentOptions['ð'] = new EditorSettings('ð', 102, new byte[6] { 4, 1, 1, 1, 3, 1 });
            currentOptions['ñ'] = new EditorSettings('ñ', 97, new byte[6] { 4, 1, 1, 1, 1, 3 });
            currentOptions['ò'] = new EditorSettings('ò', 96, new byte[6] { 1, 1, 4, 3, 1, 1 });
            currentOptions['ó'] = new EditorSettings('ó', 100, new byte[6] { 1, 1, 4, 1, 3, 1 });
            // 'ô', 'ü' and 'ú' are the characters named by the outputList, nodePosition and
            // colorCount constants at the top of the class.
            currentOptions['ô'] = new EditorSettings('ô', 98, new byte[6] { 4, 1, 1, 3, 1, 1 });
            currentOptions['ü'] = new EditorSettings('ü', 99, new byte[6] { 1, 1, 3, 1, 4, 1 });
            currentOptions['ú'] = new EditorSettings('ú', 101, new byte[6] { 3, 1, 1, 1, 4, 1 });
            currentOptions['ý'] = new EditorSettings('ý', 104, new byte[6] { 2, 1, 1, 2, 1, 4 });
            // This last entry is the only one with seven widths, 2+3+3+1+1+1+2 = 13, which matches
            // the Code 128 stop pattern. It is also the only one whose value, -1, lies outside the
            // 0 to 104 range used by every other entry.
            currentOptions['ÿ'] = new EditorSettings('ÿ', -1, new byte[7] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Test data to encode.
        /// </summary>
        /// <param name="originalData">Original data.</param>
        /// <returns>Data to be encoded.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The input is returned unchanged: "Ab1" goes in and "Ab1" comes out, and null stays
            // null. No character is checked, added or removed here, so a character with no
            // currentOptions entry passes straight through to whatever the caller does next.
            return originalData;
        }

        #endregion Methods
    }
}
