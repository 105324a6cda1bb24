using System.Text;
using System.Linq;
using MivaFen.NetCore;
namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Interleaved 2 of 5 barcode.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        public PdfCode25InterleavedBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode25InterleavedBarcode"/> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public PdfCode25InterleavedBarcode(string data)
            : base(data)
        {
        }

        #region methods
        /// <summary>
        /// Initializes this instance.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop symbols use code points 254 and 255, which sit above the pair
            // codes 0 to 99, so they cannot collide with any digit pair in the table below.
            startSymbol = '\u00FE';
            stopSymbol = '\u00FF';
            allowedSymbols = "0123456789";
            // No gap is drawn between symbols, because each symbol is a single interleaved pair
            // and the next pair starts on the next bar.
            intercharacterGapSize = 0;
            wideToNarrowRatio = 3.0;
            // The table is keyed by the pair value itself, as a char from 0 to 99, because
            // GetDataToEncode turns each two-digit pair into the char of that number. Each entry
            // holds ten elements, alternating bar and space, where 1 is narrow and 2 is wide.
            containerInitialized['\0'] = new AspectProvider('\0', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            containerInitialized['\u0001'] = new AspectProvider('\u0001', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            containerInitialized['\u0002'] = new AspectProvider('\u0002', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            containerInitialized['\u0003'] = new AspectProvider('\u0003', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            containerInitialized['\u0004'] = new AspectProvider('\u0004', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            containerInitialized['\u0005'] = new AspectProvider('\u0005', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            containerInitialized['\u0006'] = new AspectProvider('\u0006', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            containerInitialized['\u0007'] = new AspectProvider('\u0007', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            containerInitialized['\b'] = new AspectProvider('\b', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            containerInitialized['\t'] = new AspectProvider('\t', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });

            // Each group of ten entries shares a leading digit. The bars follow that digit's
            // pattern and the spaces follow the trailing digit's pattern, so every row must keep
            // both halves consistent with its pair value.
            containerInitialized['\n'] = new AspectProvider('\n', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            containerInitialized['\u000b'] = new AspectProvider('\u000b', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            containerInitialized['\f'] = new AspectProvider('\f', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            containerInitialized['\r'] = new AspectProvider('\r', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            containerInitialized['\u000e'] = new AspectProvider('\u000e', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            containerInitialized['\u000f'] = new AspectProvider('\u000f', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            containerInitialized['\u0010'] = new AspectProvider('\u0010', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            containerInitialized['\u0011'] = new AspectProvider('\u0011', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            containerInitialized['\u0012'] = new AspectProvider('\u0012', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            containerInitialized['\u0013'] = new AspectProvider('\u0013', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });

            containerInitialized['\u0014'] = new AspectProvider('\u0014', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            containerInitialized['\u0015'] = new AspectProvider('\u0015', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            containerInitialized['\u0016'] = new AspectProvider('\u0016', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            containerInitialized['\u0017'] = new AspectProvider('\u0017', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            containerInitialized['\u0018'] = new AspectProvider('\u0018', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            containerInitialized['\u0019'] = new AspectProvider('\u0019', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            containerInitialized['\u001a'] = new AspectProvider('\u001a', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            containerInitialized['\u001b'] = new AspectProvider('\u001b', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            containerInitialized['\u001c'] = new AspectProvider('\u001c', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            containerInitialized['\u001d'] = new AspectProvider('\u001d', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });

            containerInitialized['\u001e'] = new AspectProvider('\u001e', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            containerInitialized['\u001f'] = new AspectProvider('\u001f', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            containerInitialized[' '] = new AspectProvider(' ', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            containerInitialized['!'] = new AspectProvider('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            containerInitialized['\"'] = new AspectProvider('\"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            containerInitialized['#'] = new AspectProvider('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            containerInitialized['$'] = new AspectProvider('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            containerInitialized['%'] = new AspectProvider('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            containerInitialized['&'] = new AspectProvider('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            containerInitialized['\''] = new AspectProvider('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });

            containerInitialized['('] = new AspectProvider('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            containerInitialized[')'] = new AspectProvider(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            containerInitialized['*'] = new AspectProvider('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            containerInitialized['+'] = new AspectProvider('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            containerInitialized[','] = new AspectProvider(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            containerInitialized['-'] = new AspectProvider('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            containerInitialized['.'] = new AspectProvider('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            containerInitialized['/'] = new AspectProvider('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            // Keys from here on are printable characters only because their code points reach 48
            // and up. They are still pair values, so key '0' holds pair 48 and is unrelated to the
            // digit zero.
            containerInitialized['0'] = new AspectProvider('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            containerInitialized['1'] = new AspectProvider('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });

            containerInitialized['2'] = new AspectProvider('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            containerInitialized['3'] = new AspectProvider('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            containerInitialized['4'] = new AspectProvider('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            containerInitialized['5'] = new AspectProvider('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            containerInitialized['6'] = new AspectProvider('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            containerInitialized['7'] = new AspectProvider('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            containerInitialized['8'] = new AspectProvider('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            containerInitialized['9'] = new AspectProvider('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            containerInitialized[':'] = new AspectProvider(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            containerInitialized[';'] = new AspectProvider(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });

            containerInitialized['<'] = new AspectProvider('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            containerInitialized['='] = new AspectProvider('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            containerInitialized['>'] = new AspectProvider('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            containerInitialized['?'] = new AspectProvider('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            containerInitialized['@'] = new AspectProvider('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            containerInitialized['A'] = new AspectProvider('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            containerInitialized['B'] = new AspectProvider('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            containerInitialized['C'] = new AspectProvider('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            containerInitialized['D'] = new AspectProvider('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            containerInitialized['E'] = new AspectProvider('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            containerInitialized['F'] = new AspectProvider('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            containerInitialized['G'] = new AspectProvider('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            containerInitialized['H'] = new AspectProvider('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            containerInitialized['I'] = new AspectProvider('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            containerInitialized['J'] = new AspectProvider('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            containerInitialized['K'] = new AspectProvider('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            containerInitialized['L'] = new AspectProvider('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            containerInitialized['M'] = new AspectProvider('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            containerInitialized['N'] = new AspectProvider('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            containerInitialized['O'] = new AspectProvider('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });

            containerInitialized['P'] = new AspectProvider('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            containerInitialized['Q'] = new AspectProvider('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            containerInitialized['R'] = new AspectProvider('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            containerInitialized['S'] = new AspectProvider('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            containerInitialized['T'] = new AspectProvider('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            containerInitialized['U'] = new AspectProvider('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            containerInitialized['V'] = new AspectProvider('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            containerInitialized['W'] = new AspectProvider('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            containerInitialized['X'] = new AspectProvider('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            containerInitialized['Y'] = new AspectProvider('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });

            containerInitialized['Z'] = new AspectProvider('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            containerInitialized['['] = new AspectProvider('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            containerInitialized['\\'] = new AspectProvider('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            containerInitialized[']'] = new AspectProvider(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            containerInitialized['^'] = new AspectProvider('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            containerInitialized['_'] = new AspectProvider('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            containerInitialized['`'] = new AspectProvider('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            containerInitialized['a'] = new AspectProvider('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            containerInitialized['b'] = new AspectProvider('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            containerInitialized['c'] = new AspectProvider('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });

            // The start pattern has four narrow elements.
            containerInitialized['\u00FE'] = new AspectProvider('\u00FE', 0, new byte[] { 1, 1, 1, 1 });
            // The stop pattern is wide bar, narrow space, narrow bar, with three elements. Both
            // start and stop entries carry value 0 and are never looked up as pair data.
            containerInitialized['\u00FF'] = new AspectProvider('\u00FF', 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// Responds to the encode event, which composes the barcode symbols.
        /// </summary>
        /// <returns>The barcode symbols.</returns>
        /// <remarks>
        /// The symbols are not just the actual encoded messasge.
        /// Rather, they also include additional data such as start and end codes, and in some instances,
        /// the actual human-readable version of some of the bits. Some barcodes also include their own check digits.
        /// </remarks>
        protected override string GetBarcodeSymbols()
        {
            // A zero symbol, or start and stop display turned off, yields an empty string, so the
            // output is then only the encoded pairs.
            string codeBegin = (startSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string codeStop = (stopSymbol == 0 || !showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            var checkSums = GetCheckSumSymbols();
            string addtitionalSymbols = "";
            if (checkSums != null)
            {
                for (int i = 0; i < checkSums.Length; i++)
                {
                    // Check symbols are appended before pairing, so they join the data digits in
                    // the even-length count and may be padded into a pair with them.
                    addtitionalSymbols += checkSums[i];
                }
            }

            // The combined string must contain only digits, because int.Parse throws on anything
            // else when each pair is read.
            var code = GetDataToEncode(data + addtitionalSymbols);

            return codeBegin + code + codeStop;
        }

        /// <summary>
        /// the format of the symbol. used by the barcode reader
        /// </summary>
        /// <returns>Return the format of the symbol representing a barcode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();
            string datas = originalData;
            // Pairs need an even length. An odd count gets a leading zero, which keeps the numeric
            // value, so "123" becomes "0123" and then the pairs 01 and 23.
            if (datas.Length % 2 == 1)
            {
                datas = "0" + datas;
            }
            // An empty input produces an empty string, and only the start and stop symbols are
            // emitted.
            for (int index = 0; index < datas.Length; index += 2)
            {
                char val_ = (char)int.Parse(datas.Substring(index, 2));
                builder.Append(val_);
            }
            return builder.ToString();
        }
        #endregion

    }
}
