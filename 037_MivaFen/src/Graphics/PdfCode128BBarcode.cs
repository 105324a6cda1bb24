/*
 * Encodes data in Code 128 subset B alone, with no switching between subsets. Initialize runs the
 * base settings first, then replaces the start symbol and the allowed set and fills containerMap
 * with one VectorHelper per printable character and per function, shift, latch, start and stop
 * character, each carrying its symbol value. GetDataToEncode hands the data back unchanged, so the
 * inherited GetCheckSumSymbols weights the raw characters by position against this table. Both
 * constructors clear isMixedBarcode, so the check character is chosen by value through
 * GetSymbolByValue instead of through the lockList offset the mixed encoder records.
 */
using MivaFen;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Fixes the mixed Code 128 encoder to subset B by overriding only Initialize, GetDataToEncode
    /// and the mixed-mode flag.
    /// </summary>
    public class PdfCode128BBarcode : PdfCode128Barcode
    {

        /// <summary>
        /// Same character as the key of the value-98 entry filled in Initialize; the mixed encoder
        /// in PdfCode128Barcode appends this character literally when it inserts a one-symbol
        /// shift.
        /// </summary>
        internal const char Switch = '\u00F4';
        /// <summary>
        /// Key of the value-99 entry; the mixed encoder appends this character when a run of four
        /// or more digits sends it into subset C.
        /// </summary>
        internal const char LatchC = '\u00FC';
        /// <summary>
        /// Key of the value-101 entry; the mixed encoder appends this character when it moves into
        /// subset A.
        /// </summary>
        internal const char LatchA = '\u00FA';

        /// <summary>
        /// The base constructor still runs first, setting ten-unit left and right quiet zones and a
        /// true mixed flag that is overridden below.
        /// </summary>
        public PdfCode128BBarcode()
        {

            // With the flag false, GetCheckSumSymbols looks the check character up by value
            // instead of adding lockList, which this class never sets.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// base(data) chains to the parameterless base constructor, which sets the flag to true,
        /// and then assigns Data, all before the body below runs.
        /// </summary>
        public PdfCode128BBarcode(string data)
            : base(data)
        {
            // Has to follow the base call; without it the base constructor's true would stand and
            // the lockList path would be used.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes the barcode with Code128 Subset B.
        /// </summary>
        protected override void Initialize()
        {

            base.Initialize();

            // Same character as the key registered below with value 104; GetCheckSumSymbols seeds
            // its sum with that value.
            this.startSymbol = '\u00FD';


            // Overwrites the full Code 128 set that the base Initialize just assigned.
            this.allowedSymbols = MivaFen.Resources.Code128_B_Subset;

            this.containerMap[' '] = new VectorHelper(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            this.containerMap['!'] = new VectorHelper('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            this.containerMap['\"'] = new VectorHelper('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            this.containerMap['#'] = new VectorHelper('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            this.containerMap['$'] = new VectorHelper('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            this.containerMap['%'] = new VectorHelper('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            this.containerMap['&'] = new VectorHelper('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            this.containerMap['\''] = new VectorHelper('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            this.containerMap['('] = new VectorHelper('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            this.containerMap[')'] = new VectorHelper(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            this.containerMap['*'] = new VectorHelper('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            this.containerMap['+'] = new VectorHelper('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            this.containerMap[','] = new VectorHelper(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            this.containerMap['-'] = new VectorHelper('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            this.containerMap['.'] = new VectorHelper('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            this.containerMap['/'] = new VectorHelper('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            this.containerMap['0'] = new VectorHelper('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            this.containerMap['1'] = new VectorHelper('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            this.containerMap['2'] = new VectorHelper('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            this.containerMap['3'] = new VectorHelper('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            this.containerMap['4'] = new VectorHelper('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            this.containerMap['5'] = new VectorHelper('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            this.containerMap['6'] = new VectorHelper('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            this.containerMap['7'] = new VectorHelper('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            this.containerMap['8'] = new VectorHelper('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            this.containerMap['9'] = new VectorHelper('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            this.containerMap[':'] = new VectorHelper(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            this.containerMap[';'] = new VectorHelper(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            this.containerMap['<'] = new VectorHelper('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            this.containerMap['='] = new VectorHelper('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            this.containerMap['>'] = new VectorHelper('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            this.containerMap['?'] = new VectorHelper('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            this.containerMap['@'] = new VectorHelper('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            // Worked example for data "AB": the sum is 104 for the start symbol, plus 33 × 1 for
            // 'A', plus 34 × 2 for 'B', giving 205; 205 % 103 = 102, the value stored under the
            // function-1 key 'ð'.
            this.containerMap['A'] = new VectorHelper('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            this.containerMap['B'] = new VectorHelper('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            this.containerMap['C'] = new VectorHelper('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            this.containerMap['D'] = new VectorHelper('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            this.containerMap['E'] = new VectorHelper('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            this.containerMap['F'] = new VectorHelper('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            this.containerMap['G'] = new VectorHelper('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            this.containerMap['H'] = new VectorHelper('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            this.containerMap['I'] = new VectorHelper('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            this.containerMap['J'] = new VectorHelper('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            this.containerMap['K'] = new VectorHelper('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            this.containerMap['L'] = new VectorHelper('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            this.containerMap['M'] = new VectorHelper('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            this.containerMap['N'] = new VectorHelper('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            this.containerMap['O'] = new VectorHelper('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            this.containerMap['P'] = new VectorHelper('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            this.containerMap['Q'] = new VectorHelper('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            this.containerMap['R'] = new VectorHelper('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            this.containerMap['S'] = new VectorHelper('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            this.containerMap['T'] = new VectorHelper('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            this.containerMap['U'] = new VectorHelper('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            this.containerMap['V'] = new VectorHelper('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            this.containerMap['W'] = new VectorHelper('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            this.containerMap['X'] = new VectorHelper('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            this.containerMap['Y'] = new VectorHelper('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            this.containerMap['Z'] = new VectorHelper('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            this.containerMap['['] = new VectorHelper('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            this.containerMap['\\'] = new VectorHelper('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            // Keys here are the characters themselves, so a lookup needs no translation:
            // GetDataToEncode returns the data as is and each character indexes this map directly.
            this.containerMap[']'] = new VectorHelper(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            this.containerMap['^'] = new VectorHelper('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            this.containerMap['_'] = new VectorHelper('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            this.containerMap['`'] = new VectorHelper('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            this.containerMap['a'] = new VectorHelper('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            this.containerMap['b'] = new VectorHelper('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            this.containerMap['c'] = new VectorHelper('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            this.containerMap['d'] = new VectorHelper('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            this.containerMap['e'] = new VectorHelper('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            this.containerMap['f'] = new VectorHelper('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            this.containerMap['g'] = new VectorHelper('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            this.containerMap['h'] = new VectorHelper('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            this.containerMap['i'] = new VectorHelper('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            this.containerMap['j'] = new VectorHelper('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            this.containerMap['k'] = new VectorHelper('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            this.containerMap['l'] = new VectorHelper('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            this.containerMap['m'] = new VectorHelper('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            this.containerMap['n'] = new VectorHelper('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            this.containerMap['o'] = new VectorHelper('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            this.containerMap['p'] = new VectorHelper('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            this.containerMap['q'] = new VectorHelper('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            this.containerMap['r'] = new VectorHelper('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            this.containerMap['s'] = new VectorHelper('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            this.containerMap['t'] = new VectorHelper('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            this.containerMap['u'] = new VectorHelper('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            this.containerMap['v'] = new VectorHelper('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            this.containerMap['w'] = new VectorHelper('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            this.containerMap['x'] = new VectorHelper('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            this.containerMap['y'] = new VectorHelper('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            this.containerMap['z'] = new VectorHelper('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            this.containerMap['{'] = new VectorHelper('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            this.containerMap['|'] = new VectorHelper('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            this.containerMap['}'] = new VectorHelper('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            this.containerMap['~'] = new VectorHelper('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            this.containerMap['\u007F'] = new VectorHelper('\u007F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // function 1
            this.containerMap['ð'] = new VectorHelper('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            // function 2
            this.containerMap['ñ'] = new VectorHelper('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            // function 3
            this.containerMap['ò'] = new VectorHelper('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            // function 4
            this.containerMap['ó'] = new VectorHelper('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // shift
            this.containerMap['ô'] = new VectorHelper('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            // latch c
            this.containerMap['ü'] = new VectorHelper('ü', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // latch a
            this.containerMap['ú'] = new VectorHelper('ú', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // start code b
            this.containerMap['ý'] = new VectorHelper('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // stop code
            this.containerMap['ÿ'] = new VectorHelper('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Subset B needs no switching, so the data is returned unchanged. GetCheckSumSymbols then
        /// weights each character by its string position plus one; a character missing from
        /// containerMap adds nothing but still takes up a position, which raises the weight of
        /// every character after it.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            // Null passes through unchanged; GetCheckSumSymbols would then read Length on it when
            // checksums are enabled.
            return originalData;
        }
    }




}
