/*
 * Encodes uppercase letters and digits between '(' and ')' symbols, with each data character as a
 * four-element OptionsFactory pattern, and appends one check character. Each data character's
 * DeleteAddin packs two small values into a high byte and a low byte. GetCheckSumSymbols sums each
 * byte across the data, reduces both sums modulo 6, and uses the two remainders to pick the check
 * character from checkSumTable.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfRm4sccBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// The table has six rows of six check characters, indexed first by the high-byte remainder
        /// and then by the low-byte remainder. The entry at [r][c] is the character whose own
        /// DeleteAddin is r * 256 + c; for example, [3][1] is 'C' with 769. Change the table and
        /// the rootNode values together.
        /// </summary>
        private char[][] checkSumTable;

        public PdfRm4sccBarcode()
        {
        }

        public PdfRm4sccBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            startSymbol = '(';
            stopSymbol = ')';
            enableCheckSum = true;
            allowedSymbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";

            // The table is filled only here, so GetCheckSumSymbols depends on Initialize having
            // run first.
            checkSumTable = new char[6][];
            checkSumTable[0] = new char[] { 'Z', 'U', 'V', 'W', 'X', 'Y' };
            checkSumTable[1] = new char[] { '5', '0', '1', '2', '3', '4' };
            checkSumTable[2] = new char[] { 'B', '6', '7', '8', '9', 'A' };
            checkSumTable[3] = new char[] { 'H', 'C', 'D', 'E', 'F', 'G' };
            checkSumTable[4] = new char[] { 'N', 'I', 'J', 'K', 'L', 'M' };
            checkSumTable[5] = new char[] { 'T', 'O', 'P', 'Q', 'R', 'S' };

            // Every data value has a high byte and a low byte in the range 0 to 5. For example,
            // '5' is 256 (row 1, column 0) and 'Z' is 0 (row 0, column 0).
            rootNode['0'] = new OptionsFactory('0', 257, new byte[] { 0, 0, 2, 2 });
            rootNode['1'] = new OptionsFactory('1', 258, new byte[] { 0, 6, 3, 2 });
            rootNode['2'] = new OptionsFactory('2', 259, new byte[] { 0, 6, 2, 3 });
            rootNode['3'] = new OptionsFactory('3', 260, new byte[] { 6, 0, 3, 2 });
            rootNode['4'] = new OptionsFactory('4', 261, new byte[] { 6, 0, 2, 3 });
            rootNode['5'] = new OptionsFactory('5', 256, new byte[] { 6, 6, 3, 3 });
            rootNode['6'] = new OptionsFactory('6', 513, new byte[] { 0, 3, 6, 2 });
            rootNode['7'] = new OptionsFactory('7', 514, new byte[] { 0, 2, 0, 2 });
            rootNode['8'] = new OptionsFactory('8', 515, new byte[] { 0, 2, 6, 3 });
            rootNode['9'] = new OptionsFactory('9', 516, new byte[] { 6, 3, 0, 2 });
            rootNode['A'] = new OptionsFactory('A', 517, new byte[] { 6, 3, 6, 3 });
            rootNode['B'] = new OptionsFactory('B', 512, new byte[] { 6, 2, 0, 3 });
            rootNode['C'] = new OptionsFactory('C', 769, new byte[] { 0, 3, 2, 6 });
            rootNode['D'] = new OptionsFactory('D', 770, new byte[] { 0, 2, 3, 6 });
            rootNode['E'] = new OptionsFactory('E', 771, new byte[] { 0, 2, 2, 0 });
            rootNode['F'] = new OptionsFactory('F', 772, new byte[] { 6, 3, 3, 6 });
            rootNode['G'] = new OptionsFactory('G', 773, new byte[] { 6, 3, 2, 0 });
            rootNode['H'] = new OptionsFactory('H', 768, new byte[] { 6, 2, 3, 0 });
            rootNode['I'] = new OptionsFactory('I', 1025, new byte[] { 3, 0, 6, 2 });
            rootNode['J'] = new OptionsFactory('J', 1026, new byte[] { 3, 6, 0, 2 });
            rootNode['K'] = new OptionsFactory('K', 1027, new byte[] { 3, 6, 6, 3 });
            rootNode['L'] = new OptionsFactory('L', 1028, new byte[] { 2, 0, 0, 2 });
            rootNode['M'] = new OptionsFactory('M', 1029, new byte[] { 2, 0, 6, 3 });
            rootNode['N'] = new OptionsFactory('N', 1024, new byte[] { 2, 6, 0, 3 });
            rootNode['O'] = new OptionsFactory('O', 1281, new byte[] { 3, 0, 2, 6 });
            rootNode['P'] = new OptionsFactory('P', 1282, new byte[] { 3, 6, 3, 6 });
            rootNode['Q'] = new OptionsFactory('Q', 1283, new byte[] { 3, 6, 2, 0 });
            rootNode['R'] = new OptionsFactory('R', 1284, new byte[] { 2, 0, 3, 6 });
            rootNode['S'] = new OptionsFactory('S', 1285, new byte[] { 2, 0, 2, 0 });
            rootNode['T'] = new OptionsFactory('T', 1280, new byte[] { 2, 6, 3, 0 });
            rootNode['U'] = new OptionsFactory('U', 1, new byte[] { 3, 3, 6, 6 });
            rootNode['V'] = new OptionsFactory('V', 2, new byte[] { 3, 2, 0, 6 });
            rootNode['W'] = new OptionsFactory('W', 3, new byte[] { 3, 2, 6, 0 });
            rootNode['X'] = new OptionsFactory('X', 4, new byte[] { 2, 3, 0, 6 });
            rootNode['Y'] = new OptionsFactory('Y', 5, new byte[] { 2, 3, 6, 0 });
            rootNode['Z'] = new OptionsFactory('Z', 0, new byte[] { 2, 2, 0, 0 });
            // The start and stop entries carry value 0 and have one element each, unlike the
            // four-element data entries.
            rootNode['('] = new OptionsFactory('(', 0, new byte[] { 3 });
            rootNode[')'] = new OptionsFactory(')', 0, new byte[] { 2 });
        }

        internal protected override char[] GetCheckSumSymbols()
        {
            // Returns null when enableCheckSum is false; Initialize sets it to true here, and the
            // Kix subclass bypasses this method entirely.
            if (enableCheckSum)
            {
                char[] checkSumSymbols = new char[1];
                int csSumVert = 0;
                int csSumHorz = 0;

                for (int i = 0; i < data.Length; i++)
                {
                    // The cast expects an OptionsFactory, which is the type of every entry set in
                    // Initialize. For example, "A1" gives 'A' 517 = (2, 5) and '1' 258 = (1, 2).
                    OptionsFactory currentNode = (OptionsFactory)rootNode[data[i]];
                    csSumVert += currentNode.DeleteAddin >> 8;
                    csSumHorz += currentNode.DeleteAddin & 0xFF;
                }

                // Continuing "A1", the row is 3 % 6 = 3 and the column is 7 % 6 = 1, so the check
                // character is checkSumTable[3][1] = 'C'.
                csSumVert = csSumVert % 6;
                csSumHorz = csSumHorz % 6;
                checkSumSymbols[0] = checkSumTable[csSumVert][csSumHorz];

                return checkSumSymbols;
            }
            else
            {
                return null;
            }
        }
    }
}
