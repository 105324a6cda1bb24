/*
 * Sets up the subset B form of a Code 128 barcode. It fills the tables inherited from the base
 * class with the subset B character set and leaves input text unchanged. Initialize first lets the
 * base class run its own setup. It then sets the start character, the string of characters
 * accepted as data, and a map from each character to its code value and bar-and-space width
 * pattern. Both constructors set the inherited isMixedBarcode flag to false, whichever one creates
 * the object. GetDataToEncode adds no translation step, so the text supplied is exactly the text
 * handed back for encoding.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents the Code 128B barcode that is used to encode alphanumeric (full ASCII) font characters.
    /// </summary>
    public class PdfCode128BBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// These three control characters have named constants because the pattern table in
        /// Initialize refers to them by name. Each one is keyed by a character outside ASCII rather
        /// than by a printable character, so it cannot collide with an ordinary ASCII data
        /// character.
        /// </summary>
        internal const char shiftSymbol = 'ô'; // 98
        internal const char codeCSymbol = 'ü'; // 99
        internal const char codeASymbol = 'ú'; // 101

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128BBarcode"/> class.
        /// </summary>
        public PdfCode128BBarcode()
        {
            // The parameterless path clears the inherited flag here, and the data-taking
            // constructor below does the same, so an instance has it false whichever constructor
            // builds it.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128BBarcode"/> class with the specified data.
        /// </summary>
        /// <param name="data">The string value that contains character whose barcode is to be generated.</param>
        public PdfCode128BBarcode(string data) : base(data)
        {
            // The base constructor runs with data before this body executes, so this assignment
            // happens after whatever the base constructor does with the data.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes the start symbol, the allowed symbols and the symbol patterns.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first, so every assignment below comes after it: an entry
            // written here for a key overwrites any entry the base may have stored under the same
            // key.
            base.Initialize();

            // The start character needs its own entry in symbolBars, which the 'ý' line near the
            // end provides with code value 104.
            startSymbol = 'ý';
            // Every character in this string needs a matching key in symbolBars below.
            // The symbols ü, ú, ý and ÿ have patterns but are not listed here.
            allowedSymbols = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x7fðñòóô";
            // Each entry pairs the key character with its code value and a width pattern. For the
            // printable ASCII block from space through DEL the value is the character code minus
            // 32: ' ' (32) gives 0, 'A' (65) gives 33 and DEL (127) gives 95. These patterns each
            // have six widths, and the space entry's widths add up to 2+1+2+2+2+2 = 11.
            symbolBars[' '] = new BarcodeCharacter(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            symbolBars['!'] = new BarcodeCharacter('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            symbolBars['\"'] = new BarcodeCharacter('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            symbolBars['#'] = new BarcodeCharacter('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            symbolBars['$'] = new BarcodeCharacter('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            symbolBars['%'] = new BarcodeCharacter('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            symbolBars['&'] = new BarcodeCharacter('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            symbolBars['\''] = new BarcodeCharacter('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            symbolBars['('] = new BarcodeCharacter('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            symbolBars[')'] = new BarcodeCharacter(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            symbolBars['*'] = new BarcodeCharacter('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            symbolBars['+'] = new BarcodeCharacter('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            symbolBars[','] = new BarcodeCharacter(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            symbolBars['-'] = new BarcodeCharacter('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            symbolBars['.'] = new BarcodeCharacter('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            symbolBars['/'] = new BarcodeCharacter('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            symbolBars['0'] = new BarcodeCharacter('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            symbolBars['1'] = new BarcodeCharacter('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            symbolBars['2'] = new BarcodeCharacter('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            symbolBars['3'] = new BarcodeCharacter('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            symbolBars['4'] = new BarcodeCharacter('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            symbolBars['5'] = new BarcodeCharacter('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            symbolBars['6'] = new BarcodeCharacter('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            symbolBars['7'] = new BarcodeCharacter('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            symbolBars['8'] = new BarcodeCharacter('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            symbolBars['9'] = new BarcodeCharacter('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            symbolBars[':'] = new BarcodeCharacter(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            symbolBars[';'] = new BarcodeCharacter(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            symbolBars['<'] = new BarcodeCharacter('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            symbolBars['='] = new BarcodeCharacter('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            symbolBars['>'] = new BarcodeCharacter('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            symbolBars['?'] = new BarcodeCharacter('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            symbolBars['@'] = new BarcodeCharacter('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            symbolBars['A'] = new BarcodeCharacter('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            symbolBars['B'] = new BarcodeCharacter('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            symbolBars['C'] = new BarcodeCharacter('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            symbolBars['D'] = new BarcodeCharacter('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            symbolBars['E'] = new BarcodeCharacter('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            symbolBars['F'] = new BarcodeCharacter('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            symbolBars['G'] = new BarcodeCharacter('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            symbolBars['H'] = new BarcodeCharacter('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            symbolBars['I'] = new BarcodeCharacter('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            symbolBars['J'] = new BarcodeCharacter('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            symbolBars['K'] = new BarcodeCharacter('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            symbolBars['L'] = new BarcodeCharacter('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            symbolBars['M'] = new BarcodeCharacter('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            symbolBars['N'] = new BarcodeCharacter('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            symbolBars['O'] = new BarcodeCharacter('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            symbolBars['P'] = new BarcodeCharacter('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            symbolBars['Q'] = new BarcodeCharacter('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            symbolBars['R'] = new BarcodeCharacter('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            symbolBars['S'] = new BarcodeCharacter('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            symbolBars['T'] = new BarcodeCharacter('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            symbolBars['U'] = new BarcodeCharacter('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            symbolBars['V'] = new BarcodeCharacter('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            symbolBars['W'] = new BarcodeCharacter('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            symbolBars['X'] = new BarcodeCharacter('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            symbolBars['Y'] = new BarcodeCharacter('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            symbolBars['Z'] = new BarcodeCharacter('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            symbolBars['['] = new BarcodeCharacter('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            // Some patterns in this run use a width of 4. A pattern is not limited to widths 1 to
            // 3, but the six widths of each entry still total 11; here 3+1+4+1+1+1 = 11.
            symbolBars['\\'] = new BarcodeCharacter('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            symbolBars[']'] = new BarcodeCharacter(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            symbolBars['^'] = new BarcodeCharacter('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            symbolBars['_'] = new BarcodeCharacter('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            symbolBars['`'] = new BarcodeCharacter('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            symbolBars['a'] = new BarcodeCharacter('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            symbolBars['b'] = new BarcodeCharacter('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            symbolBars['c'] = new BarcodeCharacter('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            symbolBars['d'] = new BarcodeCharacter('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            symbolBars['e'] = new BarcodeCharacter('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            symbolBars['f'] = new BarcodeCharacter('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            symbolBars['g'] = new BarcodeCharacter('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            symbolBars['h'] = new BarcodeCharacter('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            symbolBars['i'] = new BarcodeCharacter('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            symbolBars['j'] = new BarcodeCharacter('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            symbolBars['k'] = new BarcodeCharacter('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            symbolBars['l'] = new BarcodeCharacter('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            symbolBars['m'] = new BarcodeCharacter('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            symbolBars['n'] = new BarcodeCharacter('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            symbolBars['o'] = new BarcodeCharacter('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            symbolBars['p'] = new BarcodeCharacter('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            symbolBars['q'] = new BarcodeCharacter('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            symbolBars['r'] = new BarcodeCharacter('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            symbolBars['s'] = new BarcodeCharacter('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            symbolBars['t'] = new BarcodeCharacter('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            symbolBars['u'] = new BarcodeCharacter('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            symbolBars['v'] = new BarcodeCharacter('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            symbolBars['w'] = new BarcodeCharacter('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            symbolBars['x'] = new BarcodeCharacter('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            symbolBars['y'] = new BarcodeCharacter('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            symbolBars['z'] = new BarcodeCharacter('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            symbolBars['{'] = new BarcodeCharacter('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            symbolBars['|'] = new BarcodeCharacter('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            symbolBars['}'] = new BarcodeCharacter('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            symbolBars['~'] = new BarcodeCharacter('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            symbolBars['\x7f'] = new BarcodeCharacter('\x7f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // From here on the keys are characters above ASCII that stand for special code values,
            // and their values do not follow key order. ð gets 102, ñ 97, ò 96 and ó 100, so a
            // value must be read from its entry and cannot be worked out from the character code.
            symbolBars['ð'] = new BarcodeCharacter('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            symbolBars['ñ'] = new BarcodeCharacter('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            symbolBars['ò'] = new BarcodeCharacter('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            symbolBars['ó'] = new BarcodeCharacter('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // These three lines use the constants declared at the top of the class as keys. If a
            // constant changes, its table entry moves with it, but the literal in allowedSymbols
            // does not. Of the three, only shiftSymbol also appears in that string, so it is the
            // one that input data may contain.
            symbolBars[shiftSymbol] = new BarcodeCharacter(shiftSymbol, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            symbolBars[codeCSymbol] = new BarcodeCharacter(codeCSymbol, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            symbolBars[codeASymbol] = new BarcodeCharacter(codeASymbol, 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // This is the entry for the character named by startSymbol. Its value 104 lies outside
            // the 0 to 95 range used by the ASCII block, and its six widths 2+1+1+2+1+4 also total
            // 11.
            symbolBars['ý'] = new BarcodeCharacter('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // This entry differs from every other entry in the table. Its value is -1, and its
            // pattern has seven widths totalling 2+3+3+1+1+1+2 = 13 instead of six widths
            // totalling 11.
            symbolBars['ÿ'] = new BarcodeCharacter('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the string to encode. Return implementation do not change string to encode.
        /// </summary>
        /// <param name="originalData">The original data.</param>
        /// <returns></returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Returns the argument as it is, with no filtering, mapping or insertion of control
            // characters. Characters outside allowedSymbols come back unchanged, and a null input
            // comes back as null.
            return originalData;
        }
    }
}
