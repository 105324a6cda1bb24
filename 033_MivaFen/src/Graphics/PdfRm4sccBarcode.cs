/*
 * Builds Royal Mail 4-state codes from digits and capital letters and derives their single check
 * character. Initialize fills the symbol table the base class reads: the 36 allowed characters,
 * arranged in a 6-by-6 grid, plus the '(' and ')' start and stop characters. Each character's
 * registered value packs its grid place as row * 256 + column. GetCheckSumSymbols totals the rows
 * and the columns separately, reduces each modulo 6 and reads the check character back from the
 * same grid. Initialize must run before GetCheckSumSymbols, which reads both the grid and the
 * registered values.
 */
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Generates barcode in Royal Mail 4-State Customer Code format.
    /// </summary>
    public class PdfRm4sccBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// Grid of the 36 allowed characters indexed [row][column]; it is built in Initialize and
        /// read only by GetCheckSumSymbols, where the reduced row and column sums pick the check
        /// character.
        /// </summary>
        private char[][] alphaNumericCode39;

        /// <summary>
        /// Creates a new instance of PdfRm4sccBarcode class.
        /// </summary>
        public PdfRm4sccBarcode() : base()
        {
        }

        /// <summary>
        /// Creates a new instance of PdfRm4sccBarcode class.
        /// </summary>
        /// <param name="data">Data to include to barcode.</param>
        public PdfRm4sccBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes barcode after construction.
        /// </summary>
        protected override void Initialize()
        {
            // The base runs first so that the settings below replace any it made.
            base.Initialize();

            startSymbol = '(';
            stopSymbol = ')';
            // When false, GetCheckSumSymbols returns null and no check character is produced.
            enableCheckSum = true;
            // Exactly the 36 characters placed in the grid below, so every allowed character has a
            // row and a column for the check sum.
            allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            alphaNumericCode39 = new char[6][]; //alphaNumericCode39[row][column]
            alphaNumericCode39[0] = new char[] { 'Z', 'U', 'V', 'W', 'X', 'Y' };
            alphaNumericCode39[1] = new char[] { '5', '0', '1', '2', '3', '4' };
            alphaNumericCode39[2] = new char[] { 'B', '6', '7', '8', '9', 'A' };
            alphaNumericCode39[3] = new char[] { 'H', 'C', 'D', 'E', 'F', 'G' };
            alphaNumericCode39[4] = new char[] { 'N', 'I', 'J', 'K', 'L', 'M' };
            alphaNumericCode39[5] = new char[] { 'T', 'O', 'P', 'Q', 'R', 'S' };

            // The second argument is row * 256 + column of the character's place in the grid
            // above, which holds for all 36 entries: '0' is 257, row 1 column 1, and 'Z' is 0, row
            // 0 column 0. Each byte array has four entries.
            filterEnabled['0'] = new FunctionSettings('0', 257, new byte[] { 0, 0, 2, 2 });
            filterEnabled['1'] = new FunctionSettings('1', 258, new byte[] { 0, 6, 3, 2 });
            filterEnabled['2'] = new FunctionSettings('2', 259, new byte[] { 0, 6, 2, 3 });
            filterEnabled['3'] = new FunctionSettings('3', 260, new byte[] { 6, 0, 3, 2 });
            filterEnabled['4'] = new FunctionSettings('4', 261, new byte[] { 6, 0, 2, 3 });
            filterEnabled['5'] = new FunctionSettings('5', 256, new byte[] { 6, 6, 3, 3 });
            filterEnabled['6'] = new FunctionSettings('6', 513, new byte[] { 0, 3, 6, 2 });
            filterEnabled['7'] = new FunctionSettings('7', 514, new byte[] { 0, 2, 0, 2 });
            filterEnabled['8'] = new FunctionSettings('8', 515, new byte[] { 0, 2, 6, 3 });
            filterEnabled['9'] = new FunctionSettings('9', 516, new byte[] { 6, 3, 0, 2 });
            filterEnabled['A'] = new FunctionSettings('A', 517, new byte[] { 6, 3, 6, 3 });
            filterEnabled['B'] = new FunctionSettings('B', 512, new byte[] { 6, 2, 0, 3 });
            filterEnabled['C'] = new FunctionSettings('C', 769, new byte[] { 0, 3, 2, 6 });
            filterEnabled['D'] = new FunctionSettings('D', 770, new byte[] { 0, 2, 3, 6 });
            filterEnabled['E'] = new FunctionSettings('E', 771, new byte[] { 0, 2, 2, 0 });
            filterEnabled['F'] = new FunctionSettings('F', 772, new byte[] { 6, 3, 3, 6 });
            filterEnabled['G'] = new FunctionSettings('G', 773, new byte[] { 6, 3, 2, 0 });
            filterEnabled['H'] = new FunctionSettings('H', 768, new byte[] { 6, 2, 3, 0 });
            filterEnabled['I'] = new FunctionSettings('I', 1025, new byte[] { 3, 0, 6, 2 });
            filterEnabled['J'] = new FunctionSettings('J', 1026, new byte[] { 3, 6, 0, 2 });
            filterEnabled['K'] = new FunctionSettings('K', 1027, new byte[] { 3, 6, 6, 3 });
            filterEnabled['L'] = new FunctionSettings('L', 1028, new byte[] { 2, 0, 0, 2 });
            filterEnabled['M'] = new FunctionSettings('M', 1029, new byte[] { 2, 0, 6, 3 });
            filterEnabled['N'] = new FunctionSettings('N', 1024, new byte[] { 2, 6, 0, 3 });
            filterEnabled['O'] = new FunctionSettings('O', 1281, new byte[] { 3, 0, 2, 6 });
            filterEnabled['P'] = new FunctionSettings('P', 1282, new byte[] { 3, 6, 3, 6 });
            filterEnabled['Q'] = new FunctionSettings('Q', 1283, new byte[] { 3, 6, 2, 0 });
            filterEnabled['R'] = new FunctionSettings('R', 1284, new byte[] { 2, 0, 3, 6 });
            filterEnabled['S'] = new FunctionSettings('S', 1285, new byte[] { 2, 0, 2, 0 });
            filterEnabled['T'] = new FunctionSettings('T', 1280, new byte[] { 2, 6, 3, 0 });
            filterEnabled['U'] = new FunctionSettings('U', 1, new byte[] { 3, 3, 6, 6 });
            filterEnabled['V'] = new FunctionSettings('V', 2, new byte[] { 3, 2, 0, 6 });
            filterEnabled['W'] = new FunctionSettings('W', 3, new byte[] { 3, 2, 6, 0 });
            filterEnabled['X'] = new FunctionSettings('X', 4, new byte[] { 2, 3, 0, 6 });
            filterEnabled['Y'] = new FunctionSettings('Y', 5, new byte[] { 2, 3, 6, 0 });
            filterEnabled['Z'] = new FunctionSettings('Z', 0, new byte[] { 2, 2, 0, 0 });

            // Entries for the start and stop characters set above, each with a one-entry pattern
            // and value 0.
            filterEnabled['('] = new FunctionSettings('(', 0, new byte[] { 3 });
            filterEnabled[')'] = new FunctionSettings(')', 0, new byte[] { 2 });
        }

        /// <summary>
        /// Gets check sum symbols depending on input data. Base class method overwritten.
        /// </summary>
        /// <returns>Check sum symbols or null. For RM4SCC barcode returns the symbol found by the row and column check sums.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] result = new char[1];
                int checkRowSum = 0;
                int checkColumnSum = 0;

                for (int i = 0; i < data.Length; ++i)
                {
                    // The cast relies on each data character having been registered as
                    // FunctionSettings in Initialize.
                    FunctionSettings currentChar = (FunctionSettings)filterEnabled[data[i]];
                    // The high bits give the row and the low byte gives the column, undoing the
                    // row * 256 + column packing; 'A' (517) gives row 2, column 5.
                    checkRowSum = checkRowSum + (currentChar.RebuildActivity >> 8); //row
                    checkColumnSum = checkColumnSum + (currentChar.RebuildActivity & 0xFF); //column
                }
                // Sums of non-negative values reduced modulo 6 always land in 0..5, a valid grid
                // index. For data "A1", the rows add to 2 + 1 = 3 and the columns to 5 + 2 = 7,
                // which reduce to 3 and 1 and select 'C'. Empty data leaves both sums at 0 and
                // yields 'Z'.
                checkRowSum = checkRowSum % 6;
                checkColumnSum = checkColumnSum % 6;
                result[0] = alphaNumericCode39[checkRowSum][checkColumnSum];

                return result;
            }
            else return null;
        }
    }
}
