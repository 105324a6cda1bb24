/*
 * Sets up a CODE128 symbol that uses only the B character set. Initialize fills the inherited
 * filterEnabled table, which maps each character to a PaneConverter holding that character, an
 * integer and a byte array, and it also sets the start symbol. The constructors switch off the
 * inherited mixed-set mode, so the base check-sum routine gets its character from GetSymbolByValue
 * rather than from a key offset. GetDataToEncode passes the data through unchanged, so the base
 * routine that clears and rebuilds filterEnabled never runs. The table written by Initialize is
 * therefore the one GetCheckSumSymbols reads.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Код 128B 
    /// </summary>
    public class PdfCode128BBarcode : PdfCode128Barcode
    {
        #region Fields

        /// <summary>
        /// SHIFT
        /// </summary>
        internal const char shiftSymbol = (char)244;

        /// <summary>
        /// Переключение на набор C
        /// </summary>
        internal const char codeCSymbol = (char)252;

        /// <summary>
        /// Переключение на набор A
        /// </summary>
        internal const char codeASymbol = (char)250;

        #endregion

        #region PdfCode128BBarcode()

        /// <summary>
        /// Инициализирует новый экземпляр класса <c>PdfCode128BBarcode</c>.
        /// </summary>
        public PdfCode128BBarcode()
        {
            // The base constructor has already set isMixedBarcode to true, and clearing it here
            // makes GetCheckSumSymbols return GetSymbolByValue(sum). Otherwise it would return sum
            // plus checkSumOffset, a private base field that only the base class's own
            // GetDataToEncode assigns.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <c>PdfCode128BBarcode</c>.
        /// </summary>
        /// <param name="data">Данные штрихкода.</param>
        public PdfCode128BBarcode(string data)
            : base(data)
        {
            // The chain runs through base(data), which first runs the base parameterless
            // constructor and then assigns Data, all before this line resets the flag. Whatever
            // the Data setter does therefore happens while isMixedBarcode is still true.
            this.isMixedBarcode = false;
        }

        #endregion

        #region logic

        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // The base Initialize sets the stop symbol, a wider allowedSymbols string that
            // includes control characters, a zero gap and the check-sum flags. It must run first,
            // so that the allowedSymbols assignment below replaces its value instead of being
            // overwritten by it.
            base.Initialize();
            // 'ý' is char 253, the key of the table entry built with the integer 104 near the end
            // of this method. GetCheckSumSymbols starts its weighted sum from the RebuildActivity
            // of that entry.
            this.startSymbol = 'ý'; //104

            //таблица символов для 128B
            this.allowedSymbols =
                " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x7f" +
                "ðñòóô";


            //паттерны символов для 128B
            this.filterEnabled[' '] = new PaneConverter(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            // Every entry is keyed by the same character it is built from. For the 96 characters
            // from space to '\x7f', the integers run 0 to 95 in the same order as allowedSymbols,
            // so a character's position in that string equals its integer.
            this.filterEnabled['!'] = new PaneConverter('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            this.filterEnabled['"'] = new PaneConverter('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            this.filterEnabled['#'] = new PaneConverter('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.filterEnabled['$'] = new PaneConverter('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.filterEnabled['%'] = new PaneConverter('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.filterEnabled['&'] = new PaneConverter('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.filterEnabled['\''] = new PaneConverter('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.filterEnabled['('] = new PaneConverter('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.filterEnabled[')'] = new PaneConverter(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.filterEnabled['*'] = new PaneConverter('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.filterEnabled['+'] = new PaneConverter('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.filterEnabled[','] = new PaneConverter(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.filterEnabled['-'] = new PaneConverter('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.filterEnabled['.'] = new PaneConverter('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.filterEnabled['/'] = new PaneConverter('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            // The digits take the integers 16 to 25 like any other character here. This class
            // encodes digits one character at a time, because its GetDataToEncode does not pair
            // them.
            this.filterEnabled['0'] = new PaneConverter('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.filterEnabled['1'] = new PaneConverter('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.filterEnabled['2'] = new PaneConverter('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.filterEnabled['3'] = new PaneConverter('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.filterEnabled['4'] = new PaneConverter('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.filterEnabled['5'] = new PaneConverter('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.filterEnabled['6'] = new PaneConverter('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.filterEnabled['7'] = new PaneConverter('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.filterEnabled['8'] = new PaneConverter('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.filterEnabled['9'] = new PaneConverter('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.filterEnabled[':'] = new PaneConverter(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.filterEnabled[';'] = new PaneConverter(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.filterEnabled['<'] = new PaneConverter('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.filterEnabled['='] = new PaneConverter('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.filterEnabled['>'] = new PaneConverter('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.filterEnabled['?'] = new PaneConverter('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.filterEnabled['@'] = new PaneConverter('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            this.filterEnabled['A'] = new PaneConverter('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.filterEnabled['B'] = new PaneConverter('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.filterEnabled['C'] = new PaneConverter('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.filterEnabled['D'] = new PaneConverter('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.filterEnabled['E'] = new PaneConverter('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.filterEnabled['F'] = new PaneConverter('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.filterEnabled['G'] = new PaneConverter('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.filterEnabled['H'] = new PaneConverter('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.filterEnabled['I'] = new PaneConverter('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.filterEnabled['J'] = new PaneConverter('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.filterEnabled['K'] = new PaneConverter('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.filterEnabled['L'] = new PaneConverter('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.filterEnabled['M'] = new PaneConverter('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.filterEnabled['N'] = new PaneConverter('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.filterEnabled['O'] = new PaneConverter('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.filterEnabled['P'] = new PaneConverter('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.filterEnabled['Q'] = new PaneConverter('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.filterEnabled['R'] = new PaneConverter('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.filterEnabled['S'] = new PaneConverter('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.filterEnabled['T'] = new PaneConverter('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.filterEnabled['U'] = new PaneConverter('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.filterEnabled['V'] = new PaneConverter('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.filterEnabled['W'] = new PaneConverter('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.filterEnabled['X'] = new PaneConverter('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.filterEnabled['Y'] = new PaneConverter('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.filterEnabled['Z'] = new PaneConverter('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.filterEnabled['['] = new PaneConverter('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.filterEnabled['\\'] = new PaneConverter('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            this.filterEnabled[']'] = new PaneConverter(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.filterEnabled['^'] = new PaneConverter('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.filterEnabled['_'] = new PaneConverter('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.filterEnabled['`'] = new PaneConverter('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            this.filterEnabled['a'] = new PaneConverter('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.filterEnabled['b'] = new PaneConverter('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.filterEnabled['c'] = new PaneConverter('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.filterEnabled['d'] = new PaneConverter('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.filterEnabled['e'] = new PaneConverter('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.filterEnabled['f'] = new PaneConverter('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.filterEnabled['g'] = new PaneConverter('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.filterEnabled['h'] = new PaneConverter('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.filterEnabled['i'] = new PaneConverter('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.filterEnabled['j'] = new PaneConverter('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.filterEnabled['k'] = new PaneConverter('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.filterEnabled['l'] = new PaneConverter('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.filterEnabled['m'] = new PaneConverter('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.filterEnabled['n'] = new PaneConverter('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.filterEnabled['o'] = new PaneConverter('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.filterEnabled['p'] = new PaneConverter('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.filterEnabled['q'] = new PaneConverter('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.filterEnabled['r'] = new PaneConverter('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.filterEnabled['s'] = new PaneConverter('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.filterEnabled['t'] = new PaneConverter('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.filterEnabled['u'] = new PaneConverter('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.filterEnabled['v'] = new PaneConverter('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.filterEnabled['w'] = new PaneConverter('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.filterEnabled['x'] = new PaneConverter('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.filterEnabled['y'] = new PaneConverter('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.filterEnabled['z'] = new PaneConverter('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.filterEnabled['{'] = new PaneConverter('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.filterEnabled['|'] = new PaneConverter('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.filterEnabled['}'] = new PaneConverter('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.filterEnabled['~'] = new PaneConverter('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            // '\x7f' closes the ordered run with 95. From here on the integers no longer follow
            // the order of the keys.
            this.filterEnabled['\x7f'] = new PaneConverter('\x7f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // The characters 240 to 244 close allowedSymbols, but their integers are 102, 97, 96,
            // 100 and 98 rather than continuing from 95. Code that orders symbols by integer
            // cannot rely on their order in allowedSymbols. The literal keys and the (char) casts
            // name the same code points.
            this.filterEnabled['ð'] = new PaneConverter((char)240, 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            this.filterEnabled['ñ'] = new PaneConverter((char)241, 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            this.filterEnabled['ò'] = new PaneConverter((char)242, 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            this.filterEnabled['ó'] = new PaneConverter((char)243, 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // Char 244 is the same value as shiftSymbol, so this entry is the one that constant
            // refers to.
            this.filterEnabled['ô'] = new PaneConverter((char)244, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            // 'ü' (252) and 'ú' (250, on the next line) carry the same codes as codeCSymbol and
            // codeASymbol. They have entries in the table but do not appear in allowedSymbols.
            this.filterEnabled['ü'] = new PaneConverter((char)252, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            this.filterEnabled['ú'] = new PaneConverter((char)250, 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This is the start entry that startSymbol points to.
            this.filterEnabled['ý'] = new PaneConverter((char)253, 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // The entry keyed by 'ÿ' (255) matches the stopSymbol set by the base Initialize. It
            // is the only entry with a negative integer and the only one whose array has seven
            // bytes instead of six.
            this.filterEnabled['ÿ'] = new PaneConverter((char)255, -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the data to encode.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        protected override string GetDataToEncode(string originalData)
        {
            // No set switches, digit pairs or check key are added, and filterEnabled keeps its
            // Initialize contents. GetCheckSumSymbols then weights each raw character by its index
            // plus one and skips characters that have no entry. For "AB", with a start
            // RebuildActivity of 104 and entry values 33 and 34, the sum is 104 + 33·1 + 34·2 =
            // 205. Then 205 % 103 = 102, which goes to GetSymbolByValue.
            return originalData;
        }

        #endregion
    }
}
