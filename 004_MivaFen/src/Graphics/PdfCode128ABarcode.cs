/*
 * Configures a Code 128 barcode limited to character set A. Initialize first runs the base setup,
 * then replaces the start symbol, loads the allowed-character list and fills the firstVariable
 * table, which maps each encodable character to its symbol value and bar pattern. Both
 * constructors clear isMixedBarcode, so whichever one is used the instance is marked as not mixing
 * character sets. GetDataToEncode passes the caller's string through unchanged, so encoding works
 * directly on the characters that key firstVariable, including the accented characters that stand
 * for the start, shift, code-switch and function symbols.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// A barcode with type128A.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Key under which Initialize stores symbol value 98, the Code 128 shift. Because it is a
        /// single char, it can appear in a data string next to ordinary characters.
        /// </summary>
        internal const char ShiftSymbol = 'ô';
        /// <summary>
        /// Key for symbol value 99, which in set A switches to Code C. It must stay equal to the
        /// key used for the 99 entry in Initialize.
        /// </summary>
        internal const char CodeCSymbol = 'ü';
        /// <summary>
        /// Key for symbol value 100, which in set A switches to Code B. Like the other constants,
        /// it has to match its table key in Initialize.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        public PdfCode128ABarcode()
        {
            // The same assignment is made in the data constructor, so the flag has the same value
            // whichever constructor builds the object.
            this.isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128ABarcode"/> class.
        /// </summary>
        /// <param name="data">The data string which will be encoded in the barcode.</param>
        public PdfCode128ABarcode(string data) : base(data)
        {
            // The assignment runs after base(data) returns, so any work the base constructor does
            // with the data happens before the flag is cleared here.
            this.isMixedBarcode = false;
        }

        //created the variables and symblos for the class
        protected override void Initialize()
        {
            // The base setup runs first, so the start symbol, allowed list and table entries
            // assigned below replace what it set instead of being overwritten by it.
            base.Initialize();
            // 'ù' is also the key of the value-103 entry near the end of the table, which is the
            // Code 128 Start A value. The two must stay in step.
            startSymbol = 'ù';
            // Assigned after base.Initialize, so this list replaces any allowed-symbol list the
            // base class set up.
            allowedSymbols = FunctionResolver.OpenNode(29524);
            // Control characters 0 through 31 take values 64 through 95, that is, the character
            // code plus 64. For example, (char)13, a carriage return, maps to 64 + 13 = 77. Each
            // pattern has six entries, like every data entry in the table.
            firstVariable[(char) 0] = new PathAttribute((char)0, 64, new byte[6] { 1, 1, 1, 4, 2, 2 });
            firstVariable[(char) 1] = new PathAttribute((char)1, 65, new byte[6] { 1, 2, 1, 1, 2, 4 });
            firstVariable[(char) 2] = new PathAttribute((char)2, 66, new byte[6] { 1, 2, 1, 4, 2, 1 });
            firstVariable[(char) 3] = new PathAttribute((char)3, 67, new byte[6] { 1, 4, 1, 1, 2, 2 });
            firstVariable[(char) 4] = new PathAttribute((char)4, 68, new byte[6] { 1, 4, 1, 2, 2, 1 });
            firstVariable[(char) 5] = new PathAttribute((char)5, 69, new byte[6] { 1, 1, 2, 2, 1, 4 });
            firstVariable[(char) 6] = new PathAttribute((char)6, 70, new byte[6] { 1, 1, 2, 4, 1, 2 });
            firstVariable[(char) 7] = new PathAttribute((char)7, 71, new byte[6] { 1, 2, 2, 1, 1, 4 });
            firstVariable[(char) 8] = new PathAttribute((char)8, 72, new byte[6] { 1, 2, 2, 4, 1, 1 });
            firstVariable[(char) 9] = new PathAttribute((char)9, 73, new byte[6] { 1, 4, 2, 1, 1, 2 });
            firstVariable[(char) 10] = new PathAttribute((char)10, 74, new byte[6] { 1, 4, 2, 2, 1, 1 });
            firstVariable[(char) 11] = new PathAttribute((char)11, 75, new byte[6] { 2, 4, 1, 2, 1, 1 });
            firstVariable[(char) 12] = new PathAttribute((char)12, 76, new byte[6] { 2, 2, 1, 1, 1, 4 });
            firstVariable[(char) 13] = new PathAttribute((char)13, 77, new byte[6] { 4, 1, 3, 1, 1, 1 });
            firstVariable[(char) 14] = new PathAttribute((char)14, 78, new byte[6] { 2, 4, 1, 1, 1, 2 });
            firstVariable[(char) 15] = new PathAttribute((char)15, 79, new byte[6] { 1, 3, 4, 1, 1, 1 });
            firstVariable[(char) 16] = new PathAttribute((char)16, 80, new byte[6] { 1, 1, 1, 2, 4, 2 });
            firstVariable[(char) 17] = new PathAttribute((char)17, 81, new byte[6] { 1, 2, 1, 1, 4, 2 });
            firstVariable[(char) 18] = new PathAttribute((char)18, 82, new byte[6] { 1, 2, 1, 2, 4, 1 });
            firstVariable[(char) 19] = new PathAttribute((char)19, 83, new byte[6] { 1, 1, 4, 2, 1, 2 });
            firstVariable[(char) 20] = new PathAttribute((char)20, 84, new byte[6] { 1, 2, 4, 1, 1, 2 });
            firstVariable[(char) 21] = new PathAttribute((char)21, 85, new byte[6] { 1, 2, 4, 2, 1, 1 });
            firstVariable[(char) 22] = new PathAttribute((char)22, 86, new byte[6] { 4, 1, 1, 2, 1, 2 });
            firstVariable[(char) 23] = new PathAttribute((char)23, 87, new byte[6] { 4, 2, 1, 1, 1, 2 });
            firstVariable[(char) 24] = new PathAttribute((char)24, 88, new byte[6] { 4, 2, 1, 2, 1, 1 });
            firstVariable[(char) 25] = new PathAttribute((char)25, 89, new byte[6] { 2, 1, 2, 1, 4, 1 });
            firstVariable[(char) 26] = new PathAttribute((char)26, 90, new byte[6] { 2, 1, 4, 1, 2, 1 });
            firstVariable[(char) 27] = new PathAttribute((char)27, 91, new byte[6] { 4, 1, 2, 1, 2, 1 });
            firstVariable[(char) 28] = new PathAttribute((char)28, 92, new byte[6] { 1, 1, 1, 1, 4, 3 });
            firstVariable[(char) 29] = new PathAttribute((char)29, 93, new byte[6] { 1, 1, 1, 3, 4, 1 });
            firstVariable[(char) 30] = new PathAttribute((char)30, 94, new byte[6] { 1, 3, 1, 1, 4, 1 });
            firstVariable[(char) 31] = new PathAttribute((char)31, 95, new byte[6] { 1, 1, 4, 1, 1, 3 });
            // Printable characters from space through underscore take values 0 through 63, that
            // is, the character code minus 32. For example, 'A' (65) maps to 33 and '_' (95) maps
            // to 63. Together with the control-character block above, this covers values 0 to 95
            // with no gaps or repeats.
            firstVariable[' '] = new PathAttribute(' ', 0, new byte[6] { 2, 1, 2, 2, 2, 2 });
            firstVariable['!'] = new PathAttribute('!', 1, new byte[6] { 2, 2, 2, 1, 2, 2 });
            firstVariable['"'] = new PathAttribute('"', 2, new byte[6] { 2, 2, 2, 2, 2, 1 });
            firstVariable['#'] = new PathAttribute('#', 3, new byte[6] { 1, 2, 1, 2, 2, 3 });
            firstVariable['$'] = new PathAttribute('$', 4, new byte[6] { 1, 2, 1, 3, 2, 2 });
            firstVariable['%'] = new PathAttribute('%', 5, new byte[6] { 1, 3, 1, 2, 2, 2 });
            firstVariable['&'] = new PathAttribute('&', 6, new byte[6] { 1, 2, 2, 2, 1, 3 });
            firstVariable['\''] = new PathAttribute('\'', 7, new byte[6] { 1, 2, 2, 3, 1, 2 });
            firstVariable['('] = new PathAttribute('(', 8, new byte[6] { 1, 3, 2, 2, 1, 2 });
            firstVariable[')'] = new PathAttribute(')', 9, new byte[6] { 2, 2, 1, 2, 1, 3 });
            firstVariable['*'] = new PathAttribute('*', 10, new byte[6] { 2, 2, 1, 3, 1, 2 });
            firstVariable['+'] = new PathAttribute('+', 11, new byte[6] { 2, 3, 1, 2, 1, 2 });
            firstVariable[','] = new PathAttribute(',', 12, new byte[6] { 1, 1, 2, 2, 3, 2 });
            firstVariable['-'] = new PathAttribute('-', 13, new byte[6] { 1, 2, 2, 1, 3, 2 });
            firstVariable['.'] = new PathAttribute('.', 14, new byte[6] { 1, 2, 2, 2, 3, 1 });
            firstVariable['/'] = new PathAttribute('/', 15, new byte[6] { 1, 1, 3, 2, 2, 2 });
            firstVariable['0'] = new PathAttribute('0', 16, new byte[6] { 1, 2, 3, 1, 2, 2 });
            firstVariable['1'] = new PathAttribute('1', 17, new byte[6] { 1, 2, 3, 2, 2, 1 });
            firstVariable['2'] = new PathAttribute('2', 18, new byte[6] { 2, 2, 3, 2, 1, 1 });
            firstVariable['3'] = new PathAttribute('3', 19, new byte[6] { 2, 2, 1, 1, 3, 2 });
            firstVariable['4'] = new PathAttribute('4', 20, new byte[6] { 2, 2, 1, 2, 3, 1 });
            firstVariable['5'] = new PathAttribute('5', 21, new byte[6] { 2, 1, 3, 2, 1, 2 });
            firstVariable['6'] = new PathAttribute('6', 22, new byte[6] { 2, 2, 3, 1, 1, 2 });
            firstVariable['7'] = new PathAttribute('7', 23, new byte[6] { 3, 1, 2, 1, 3, 1 });
            firstVariable['8'] = new PathAttribute('8', 24, new byte[6] { 3, 1, 1, 2, 2, 2 });
            firstVariable['9'] = new PathAttribute('9', 25, new byte[6] { 3, 2, 1, 1, 2, 2 });
            firstVariable[':'] = new PathAttribute(':', 26, new byte[6] { 3, 2, 1, 2, 2, 1 });
            firstVariable[';'] = new PathAttribute(';', 27, new byte[6] { 3, 1, 2, 2, 1, 2 });
            firstVariable['<'] = new PathAttribute('<', 28, new byte[6] { 3, 2, 2, 1, 1, 2 });
            firstVariable['='] = new PathAttribute('=', 29, new byte[6] { 3, 2, 2, 2, 1, 1 });
            firstVariable['>'] = new PathAttribute('>', 30, new byte[6] { 2, 1, 2, 1, 2, 3 });
            firstVariable['?'] = new PathAttribute('?', 31, new byte[6] { 2, 1, 2, 3, 2, 1 });
            firstVariable['@'] = new PathAttribute('@', 32, new byte[6] { 2, 3, 2, 1, 2, 1 });
            firstVariable['A'] = new PathAttribute('A', 33, new byte[6] { 1, 1, 1, 3, 2, 3 });
            firstVariable['B'] = new PathAttribute('B', 34, new byte[6] { 1, 3, 1, 1, 2, 3 });
            firstVariable['C'] = new PathAttribute('C', 35, new byte[6] { 1, 3, 1, 3, 2, 1 });
            firstVariable['D'] = new PathAttribute('D', 36, new byte[6] { 1, 1, 2, 3, 1, 3 });
            firstVariable['E'] = new PathAttribute('E', 37, new byte[6] { 1, 3, 2, 1, 1, 3 });
            firstVariable['F'] = new PathAttribute('F', 38, new byte[6] { 1, 3, 2, 3, 1, 1 });
            firstVariable['G'] = new PathAttribute('G', 39, new byte[6] { 2, 1, 1, 3, 1, 3 });
            firstVariable['H'] = new PathAttribute('H', 40, new byte[6] { 2, 3, 1, 1, 1, 3 });
            firstVariable['I'] = new PathAttribute('I', 41, new byte[6] { 2, 3, 1, 3, 1, 1 });
            firstVariable['J'] = new PathAttribute('J', 42, new byte[6] { 1, 1, 2, 1, 3, 3 });
            firstVariable['K'] = new PathAttribute('K', 43, new byte[6] { 1, 1, 2, 3, 3, 1 });
            firstVariable['L'] = new PathAttribute('L', 44, new byte[6] { 1, 3, 2, 1, 3, 1 });
            firstVariable['M'] = new PathAttribute('M', 45, new byte[6] { 1, 1, 3, 1, 2, 3 });
            firstVariable['N'] = new PathAttribute('N', 46, new byte[6] { 1, 1, 3, 3, 2, 1 });
            firstVariable['O'] = new PathAttribute('O', 47, new byte[6] { 1, 3, 3, 1, 2, 1 });
            firstVariable['P'] = new PathAttribute('P', 48, new byte[6] { 3, 1, 3, 1, 2, 1 });
            firstVariable['Q'] = new PathAttribute('Q', 49, new byte[6] { 2, 1, 1, 3, 3, 1 });
            firstVariable['R'] = new PathAttribute('R', 50, new byte[6] { 2, 3, 1, 1, 3, 1 });
            firstVariable['S'] = new PathAttribute('S', 51, new byte[6] { 2, 1, 3, 1, 1, 3 });
            firstVariable['T'] = new PathAttribute('T', 52, new byte[6] { 2, 1, 3, 3, 1, 1 });
            firstVariable['U'] = new PathAttribute('U', 53, new byte[6] { 2, 1, 3, 1, 3, 1 });
            firstVariable['V'] = new PathAttribute('V', 54, new byte[6] { 3, 1, 1, 1, 2, 3 });
            firstVariable['W'] = new PathAttribute('W', 55, new byte[6] { 3, 1, 1, 3, 2, 1 });
            firstVariable['X'] = new PathAttribute('X', 56, new byte[6] { 3, 3, 1, 1, 2, 1 });
            firstVariable['Y'] = new PathAttribute('Y', 57, new byte[6] { 3, 1, 2, 1, 1, 3 });
            firstVariable['Z'] = new PathAttribute('Z', 58, new byte[6] { 3, 1, 2, 3, 1, 1 });
            firstVariable['['] = new PathAttribute('[', 59, new byte[6] { 3, 3, 2, 1, 1, 1 });
            firstVariable['\\'] = new PathAttribute('\\', 60, new byte[6] { 3, 1, 4, 1, 1, 1 });
            firstVariable[']'] = new PathAttribute(']', 61, new byte[6] { 2, 2, 1, 4, 1, 1 });
            firstVariable['^'] = new PathAttribute('^', 62, new byte[6] { 4, 3, 1, 1, 1, 1 });
            firstVariable['_'] = new PathAttribute('_', 63, new byte[6] { 1, 1, 1, 2, 2, 4 });
            // The next four keys hold the Code 128 function values 102, 97, 96 and 101, which are
            // FNC1, FNC2, FNC3 and FNC4 in set A. Their accented key characters lie above '_', so
            // they cannot collide with the printable or control keys.
            firstVariable['ð'] = new PathAttribute('ð', 102, new byte[6] { 4, 1, 1, 1, 3, 1 });
            firstVariable['ñ'] = new PathAttribute('ñ', 97, new byte[6] { 4, 1, 1, 1, 1, 3 });
            firstVariable['ò'] = new PathAttribute('ò', 96, new byte[6] { 1, 1, 4, 3, 1, 1 });
            firstVariable['ó'] = new PathAttribute('ó', 101, new byte[6] { 3, 1, 1, 1, 4, 1 });
            // These three keys are the literal characters behind ShiftSymbol, CodeCSymbol and
            // CodeBSymbol. Changing a constant without changing its key here would leave that
            // constant with no table entry.
            firstVariable['ô'] = new PathAttribute('ô', 98, new byte[6] { 4, 1, 1, 3, 1, 1 });
            firstVariable['ü'] = new PathAttribute('ü', 99, new byte[6] { 1, 1, 3, 1, 4, 1 });
            firstVariable['û'] = new PathAttribute('û', 100, new byte[6] { 1, 1, 4, 1, 3, 1 });
            // Start entry whose key matches startSymbol. It carries value 103 and an ordinary
            // six-entry pattern.
            firstVariable['ù'] = new PathAttribute('ù', 103, new byte[6] { 2, 1, 1, 4, 1, 2 });
            // This is the only entry with value -1 and the only one with a seven-entry pattern.
            // Its widths sum to 13, which matches the seven-element Code 128 stop pattern, unlike
            // the six-entry data patterns.
            firstVariable['ÿ'] = new PathAttribute('ÿ', -1, new byte[7] { 2, 3, 3, 1, 1, 1, 2 });
        }

        //gets the data which needs to be encoded
        protected override string GetDataToEncode(string originalData)
        {
            // Returns the input as given, with no case folding, escaping or filtering, and a null
            // input comes back as null. Any shift, code-switch or function symbol therefore has to
            // be present in the data already as its key character, for example 'ô' for a shift.
            return originalData;
        }
    }
}
