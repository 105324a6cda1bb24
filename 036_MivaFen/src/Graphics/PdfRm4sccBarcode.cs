/*
 * Configures a PdfPostalBarcode for uppercase letters and digits, with '(' as start, ')' as stop
 * and a checksum on by default. Each symbol's value packs two numbers from 0 to 5 into a high byte
 * and a low byte. The check symbol sums each part over the data, reduces both sums modulo 6, and
 * reads the symbol at that row and column of symbolsRelation.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Security;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    public class PdfRm4sccBarcode : PdfPostalBarcode
    {
        /// <summary>
        /// Check-symbol lookup: entry [h][l] is the symbol whose activeLock value has high byte h
        /// and low byte l, e.g. [1][1] is '0' (257 = 1*256 + 1) and [0][1] is 'U' (value 1).
        /// </summary>
        private char[][] symbolsRelation;

        protected override void Initialize()
        {
            base.Initialize();
            startSymbol = '(';
            stopSymbol = ')';
            enableCheckSum = true;
            allowedSymbols = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            // Each row holds the six symbols that share one high byte, ordered by low byte 0 to 5.
            // Changing a value below without moving its symbol here changes the check symbols
            // produced.
            symbolsRelation = new char[][]{ new char[]{ 'Z', 'U', 'V', 'W', 'X', 'Y' }
											,new char[]{ '5', '0', '1', '2', '3', '4' }
											,new char[]{ 'B', '6', '7', '8', '9', 'A' }
											,new char[]{ 'H', 'C', 'D', 'E', 'F', 'G' }
											,new char[]{ 'N', 'I', 'J', 'K', 'L', 'M' }
											,new char[]{ 'T', 'O', 'P', 'Q', 'R', 'S' } };

            // Each value is high*256 + low with both parts between 0 and 5; for example, 'A' is
            // 517 = 2*256 + 5.
            activeLock['0'] = new OutlineType('0', 257, new byte[] { 0, 0, 2, 2 });
            activeLock['1'] = new OutlineType('1', 258, new byte[] { 0, 6, 3, 2 });
            activeLock['2'] = new OutlineType('2', 259, new byte[] { 0, 6, 2, 3 });
            activeLock['3'] = new OutlineType('3', 260, new byte[] { 6, 0, 3, 2 });
            activeLock['4'] = new OutlineType('4', 261, new byte[] { 6, 0, 2, 3 });
            activeLock['5'] = new OutlineType('5', 256, new byte[] { 6, 6, 3, 3 });
            activeLock['6'] = new OutlineType('6', 513, new byte[] { 0, 3, 6, 2 });
            activeLock['7'] = new OutlineType('7', 514, new byte[] { 0, 2, 0, 2 });
            activeLock['8'] = new OutlineType('8', 515, new byte[] { 0, 2, 6, 3 });
            activeLock['9'] = new OutlineType('9', 516, new byte[] { 6, 3, 0, 2 });
            activeLock['A'] = new OutlineType('A', 517, new byte[] { 6, 3, 6, 3 });
            activeLock['B'] = new OutlineType('B', 512, new byte[] { 6, 2, 0, 3 });
            activeLock['C'] = new OutlineType('C', 769, new byte[] { 0, 3, 2, 6 });
            activeLock['D'] = new OutlineType('D', 770, new byte[] { 0, 2, 3, 6 });
            activeLock['E'] = new OutlineType('E', 771, new byte[] { 0, 2, 2, 0 });
            activeLock['F'] = new OutlineType('F', 772, new byte[] { 6, 3, 3, 6 });
            activeLock['G'] = new OutlineType('G', 773, new byte[] { 6, 3, 2, 0 });
            activeLock['H'] = new OutlineType('H', 768, new byte[] { 6, 2, 3, 0 });
            activeLock['I'] = new OutlineType('I', 1025, new byte[] { 3, 0, 6, 2 });
            activeLock['J'] = new OutlineType('J', 1026, new byte[] { 3, 6, 0, 2 });
            activeLock['K'] = new OutlineType('K', 1027, new byte[] { 3, 6, 6, 3 });
            activeLock['L'] = new OutlineType('L', 1028, new byte[] { 2, 0, 0, 2 });
            activeLock['M'] = new OutlineType('M', 1029, new byte[] { 2, 0, 6, 3 });
            activeLock['N'] = new OutlineType('N', 1024, new byte[] { 2, 6, 0, 3 });
            activeLock['O'] = new OutlineType('O', 1281, new byte[] { 3, 0, 2, 6 });
            activeLock['P'] = new OutlineType('P', 1282, new byte[] { 3, 6, 3, 6 });
            activeLock['Q'] = new OutlineType('Q', 1283, new byte[] { 3, 6, 2, 0 });
            activeLock['R'] = new OutlineType('R', 1284, new byte[] { 2, 0, 3, 6 });
            activeLock['S'] = new OutlineType('S', 1285, new byte[] { 2, 0, 2, 0 });
            activeLock['T'] = new OutlineType('T', 1280, new byte[] { 2, 6, 3, 0 });
            activeLock['U'] = new OutlineType('U', 1, new byte[] { 3, 3, 6, 6 });
            activeLock['V'] = new OutlineType('V', 2, new byte[] { 3, 2, 0, 6 });
            activeLock['W'] = new OutlineType('W', 3, new byte[] { 3, 2, 6, 0 });
            activeLock['X'] = new OutlineType('X', 4, new byte[] { 2, 3, 0, 6 });
            activeLock['Y'] = new OutlineType('Y', 5, new byte[] { 2, 3, 6, 0 });
            activeLock['Z'] = new OutlineType('Z', 0, new byte[] { 2, 2, 0, 0 });

            // Start and stop are keyed by characters outside allowedSymbols and carry the value 0.
            activeLock['('] = new OutlineType('(', 0, new byte[] { 3 });
            activeLock[')'] = new OutlineType(')', 0, new byte[] { 2 });
        }

        public PdfRm4sccBarcode()
        {
        }

        public PdfRm4sccBarcode(string data)
            : base(data)
        {
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] retVal = new char[1];
                int sum1 = 0;
                int sum2 = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    // Every allowed symbol has an activeLock entry, so each data character is
                    // keyed.
                    OutlineType command = (OutlineType)activeLock[data[i]];
                    // The shift by 8 takes the high part and the 0xFF mask takes the low part; for
                    // "AB" (517 and 512) the sums are 4 and 5.
                    sum1 += command.DisconnectMemory >> 8;
                    sum2 += command.DisconnectMemory & 0xFF;
                }
                // Taking both sums modulo 6 keeps them inside the table. "AB" gives
                // symbolsRelation[4][5] = 'M', and a single symbol maps to itself, e.g. "A" gives
                // [2][5] = 'A'.
                sum1 = sum1 % 6;
                sum2 = sum2 % 6;
                retVal[0] = symbolsRelation[sum1][sum2];
                return retVal;
            }
            return null;
        }
    }
}
