/*
 * Specializes the Code 128 handling for data that is prefixed with an application identifier.
 * Initialize replaces the start symbol, the accepted characters and the table of values and
 * element widths. GetDataToEncode puts 'ð' and the identifier in front of the data, and
 * GetBarcodeText builds the readable line with the identifier in parentheses. GetBarcodeSymbols
 * assembles the start symbol, the encoded data with its check character, and the stop symbol.
 * ApplicationIdentifier should be set before text or symbols are produced, since both read it
 * directly.
 */
using System.Text;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    public class PdfEan128Barcode : PdfCode128Barcode
    {
        /// <summary>
        /// Inserted between 'ð' and the data when encoding, and shown in parentheses in the
        /// readable text. A null value acts as an empty string in both concatenations.
        /// </summary>
        private string applicationIdentifier;

        public PdfEan128Barcode()
        {
            // Runs after the implicit base constructor, so this false replaces whatever value the
            // base left.
            isMixedBarcode = false;
        }

        public PdfEan128Barcode(string data)
            : base(data)
        {
            // Set after base(data) has run, the same as in the parameterless constructor.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Plain read/write access with no validation; the value is used exactly as given.
        /// </summary>
        public string ApplicationIdentifier
        {
            get { return applicationIdentifier; }
            set { applicationIdentifier = value; }
        }

        
        protected override void Initialize()
        {
            // Base setup runs first, so the start symbol, character set and patterns assigned
            // below are the ones set last.
            base.Initialize();

            // 'ý' is the start symbol; its pattern further down carries value 104.
            startSymbol = 'ý';
            // Accepts space through code 127, plus 'ð' through 'ô'. 'õ' and 'ö' get patterns below
            // but are not in this list.
            allowedSymbols = " !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijkl" +
                             "mnopqrstuvwxyz{|}~" + (char)127 + 'ð' + 'ñ' + 'ò' + 'ó' + 'ô';

            // Each entry gives the character, its symbol value and six element widths. From space
            // to code 127 the value is the character code minus 32: 'A' (65) has value 33 and '~'
            // (126) has 94. The six widths of ' ' add up to 11 (2+1+2+2+2+2).
            filterEnabled[' '] = new PaneConverter(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            filterEnabled['!'] = new PaneConverter('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            filterEnabled['\"'] = new PaneConverter('\"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            filterEnabled['#'] = new PaneConverter('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            filterEnabled['$'] = new PaneConverter('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            filterEnabled['%'] = new PaneConverter('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            filterEnabled['&'] = new PaneConverter('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            filterEnabled['\''] = new PaneConverter('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            filterEnabled['('] = new PaneConverter('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            filterEnabled[')'] = new PaneConverter(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            filterEnabled['*'] = new PaneConverter('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            filterEnabled['+'] = new PaneConverter('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            filterEnabled[','] = new PaneConverter(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            filterEnabled['-'] = new PaneConverter('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            filterEnabled['.'] = new PaneConverter('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            filterEnabled['/'] = new PaneConverter('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            filterEnabled['0'] = new PaneConverter('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            filterEnabled['1'] = new PaneConverter('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            filterEnabled['2'] = new PaneConverter('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            filterEnabled['3'] = new PaneConverter('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            filterEnabled['4'] = new PaneConverter('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            filterEnabled['5'] = new PaneConverter('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            filterEnabled['6'] = new PaneConverter('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            filterEnabled['7'] = new PaneConverter('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            filterEnabled['8'] = new PaneConverter('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            filterEnabled['9'] = new PaneConverter('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            filterEnabled[':'] = new PaneConverter(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            filterEnabled[';'] = new PaneConverter(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            filterEnabled['<'] = new PaneConverter('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            filterEnabled['='] = new PaneConverter('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            filterEnabled['>'] = new PaneConverter('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            filterEnabled['?'] = new PaneConverter('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            filterEnabled['@'] = new PaneConverter('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            filterEnabled['A'] = new PaneConverter('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            filterEnabled['B'] = new PaneConverter('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            filterEnabled['C'] = new PaneConverter('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            filterEnabled['D'] = new PaneConverter('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            filterEnabled['E'] = new PaneConverter('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            filterEnabled['F'] = new PaneConverter('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            filterEnabled['G'] = new PaneConverter('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            filterEnabled['H'] = new PaneConverter('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            filterEnabled['I'] = new PaneConverter('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            filterEnabled['J'] = new PaneConverter('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            filterEnabled['K'] = new PaneConverter('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            filterEnabled['L'] = new PaneConverter('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            filterEnabled['M'] = new PaneConverter('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            filterEnabled['N'] = new PaneConverter('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            filterEnabled['O'] = new PaneConverter('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            filterEnabled['P'] = new PaneConverter('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            filterEnabled['Q'] = new PaneConverter('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            filterEnabled['R'] = new PaneConverter('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            filterEnabled['S'] = new PaneConverter('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            filterEnabled['T'] = new PaneConverter('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            filterEnabled['U'] = new PaneConverter('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            filterEnabled['V'] = new PaneConverter('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            filterEnabled['W'] = new PaneConverter('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            filterEnabled['X'] = new PaneConverter('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            filterEnabled['Y'] = new PaneConverter('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            filterEnabled['Z'] = new PaneConverter('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            filterEnabled['['] = new PaneConverter('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            filterEnabled['\\'] = new PaneConverter('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            filterEnabled[']'] = new PaneConverter(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            filterEnabled['^'] = new PaneConverter('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            filterEnabled['_'] = new PaneConverter('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            filterEnabled['`'] = new PaneConverter('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            filterEnabled['a'] = new PaneConverter('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            filterEnabled['b'] = new PaneConverter('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            filterEnabled['c'] = new PaneConverter('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            filterEnabled['d'] = new PaneConverter('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            filterEnabled['e'] = new PaneConverter('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            filterEnabled['f'] = new PaneConverter('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            filterEnabled['g'] = new PaneConverter('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            filterEnabled['h'] = new PaneConverter('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            filterEnabled['i'] = new PaneConverter('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            filterEnabled['j'] = new PaneConverter('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            filterEnabled['k'] = new PaneConverter('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            filterEnabled['l'] = new PaneConverter('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            filterEnabled['m'] = new PaneConverter('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            filterEnabled['n'] = new PaneConverter('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            filterEnabled['o'] = new PaneConverter('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            filterEnabled['p'] = new PaneConverter('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            filterEnabled['q'] = new PaneConverter('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            filterEnabled['r'] = new PaneConverter('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            filterEnabled['s'] = new PaneConverter('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            filterEnabled['t'] = new PaneConverter('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            filterEnabled['u'] = new PaneConverter('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            filterEnabled['v'] = new PaneConverter('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            filterEnabled['w'] = new PaneConverter('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            filterEnabled['x'] = new PaneConverter('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            filterEnabled['y'] = new PaneConverter('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            filterEnabled['z'] = new PaneConverter('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            filterEnabled['{'] = new PaneConverter('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            filterEnabled['|'] = new PaneConverter('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            filterEnabled['}'] = new PaneConverter('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            filterEnabled['~'] = new PaneConverter('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            filterEnabled[(char)127] = new PaneConverter((char)127, 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // From 'ð' onward the values are assigned one by one rather than in character order:
            // 'ð' is 102, 'ñ' is 97 and 'ò' is 96.
            filterEnabled['ð'] = new PaneConverter('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            filterEnabled['ñ'] = new PaneConverter('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            filterEnabled['ò'] = new PaneConverter('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            filterEnabled['ó'] = new PaneConverter('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            filterEnabled['ô'] = new PaneConverter('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            filterEnabled['õ'] = new PaneConverter('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            filterEnabled['ö'] = new PaneConverter('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            filterEnabled['ý'] = new PaneConverter('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
            // Code 255 carries value -1 and seven widths totalling 13 (2+3+3+1+1+1+2), unlike the
            // six-element patterns above.
            filterEnabled[(char)255] = new PaneConverter((char)255, -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }


        protected override string GetDataToEncode(string originalData)
        {
            // With identifier "01" and data "123" the result is "ð01123". Because char + string is
            // string concatenation, a null identifier simply drops out and the result is "ð123".
            return 'ð' + applicationIdentifier + originalData;
        }

        /// <summary>
        /// Builds the readable text from the identifier in parentheses, then the data. The first
        /// check-sum symbol is added only when showCheckSum is set and the check-sum array is not
        /// null. For example, identifier "01" and data "123" with showCheckSum off give "(01)123";
        /// a null identifier gives "()123".
        /// </summary>
        protected override string GetBarcodeText()
        {
            var stringBuilder = new StringBuilder();
            if (showCheckSum)
            {
                var symbols = GetCheckSumSymbols();
                if (symbols != null) stringBuilder.Append(symbols[0]);
            }
            return '(' + applicationIdentifier + ')' + data + stringBuilder;
        }

        /// <summary>
        /// Builds the full symbol string: an optional start symbol, then GetDataToEncode applied to
        /// the data with the first check-sum symbol appended, then an optional stop symbol. The
        /// check character is appended before GetDataToEncode runs, so it lands after the
        /// identifier and the data rather than ahead of 'ð'.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // The start and stop characters are included only when showStartStopCharacters is set
            // and the symbol is not code 0; otherwise an empty string takes their place.
            var startingSymbol = startSymbol != 0 && showStartStopCharacters ? new string(new[] { startSymbol }) : "";
            var endingSymbol = stopSymbol != 0 && showStartStopCharacters ? new string(new[] { stopSymbol }) : "";
            var checkSumSymbol = new string(new[] { GetCheckSumSymbols()[0] });
            // With start 'ý', identifier "01", data "123" and check character c, this yields
            // "ýð01123c", followed by the stop symbol when it is shown.
            return startingSymbol + GetDataToEncode(data + checkSumSymbol) + endingSymbol;
        }
        

    }
}
