/*
 * Defines a Code93 barcode. Initialize sets the start and stop symbols and allowedSymbols, and
 * fills symbolBars, where each character has a check value and a row of bar widths.
 * GetCheckSumSymbols computes two check characters from those check values over the encoded data.
 * Each is a weighted sum taken modulo 47, and the second sum includes the first check character,
 * so the two must be computed in that order.
 */
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a Code93 barcode.
    /// </summary>
    public class PdfCode93Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class.
        /// </summary>
        public PdfCode93Barcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode93Barcode"/> class
        /// based on specified data.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public PdfCode93Barcode(string data) : this()
        {
            Data = data;
        }


        /// <summary>
        /// The second argument to BarcodeCharacter is the symbol's check value, from 0 to 46, and the
        /// checksum code relies on it. The 43 data characters take values 0–42, and 'û' to 'þ' take
        /// 43–46. Changing a value changes every check character.
        /// </summary>
        protected override void Initialize()
        {
            // '*' and 'ÿ' are the keys under which the start and stop patterns are stored in
            // symbolBars; neither appears in allowedSymbols.
            startSymbol = '*';
            stopSymbol = 'ÿ';
            allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";

            // With this on, GetCheckSumSymbols computes two characters; with it off, that method
            // returns null.
            enableCheckSum = true;
            intercharacterGapSize = 0;

            symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[] { 1, 3, 1, 1, 1, 2 });
            symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[] { 1, 1, 1, 2, 1, 3 });
            symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[] { 1, 1, 1, 3, 1, 2 });
            symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[] { 1, 1, 1, 4, 1, 1 });
            symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[] { 1, 2, 1, 1, 1, 3 });
            symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[] { 1, 2, 1, 2, 1, 2 });
            symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[] { 1, 2, 1, 3, 1, 1 });
            symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[] { 1, 1, 1, 1, 1, 4 });
            symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[] { 1, 3, 1, 2, 1, 1 });
            symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[] { 1, 4, 1, 1, 1, 1 });
            symbolBars['A'] = new BarcodeCharacter('A', 10, new byte[] { 2, 1, 1, 1, 1, 3 });
            symbolBars['B'] = new BarcodeCharacter('B', 11, new byte[] { 2, 1, 1, 2, 1, 2 });
            symbolBars['C'] = new BarcodeCharacter('C', 12, new byte[] { 2, 1, 1, 3, 1, 1 });
            symbolBars['D'] = new BarcodeCharacter('D', 13, new byte[] { 2, 2, 1, 1, 1, 2 });
            symbolBars['E'] = new BarcodeCharacter('E', 14, new byte[] { 2, 2, 1, 2, 1, 1 });
            symbolBars['F'] = new BarcodeCharacter('F', 15, new byte[] { 2, 3, 1, 1, 1, 1 });
            symbolBars['G'] = new BarcodeCharacter('G', 16, new byte[] { 1, 1, 2, 1, 1, 3 });
            symbolBars['H'] = new BarcodeCharacter('H', 17, new byte[] { 1, 1, 2, 2, 1, 2 });
            symbolBars['I'] = new BarcodeCharacter('I', 18, new byte[] { 1, 1, 2, 3, 1, 1 });
            symbolBars['J'] = new BarcodeCharacter('J', 19, new byte[] { 1, 2, 2, 1, 1, 2 });
            symbolBars['K'] = new BarcodeCharacter('K', 20, new byte[] { 1, 3, 2, 1, 1, 1 });
            symbolBars['L'] = new BarcodeCharacter('L', 21, new byte[] { 1, 1, 1, 1, 2, 3 });
            symbolBars['M'] = new BarcodeCharacter('M', 22, new byte[] { 1, 1, 1, 2, 2, 2 });
            symbolBars['N'] = new BarcodeCharacter('N', 23, new byte[] { 1, 1, 1, 3, 2, 1 });
            symbolBars['O'] = new BarcodeCharacter('O', 24, new byte[] { 1, 2, 1, 1, 2, 2 });
            symbolBars['P'] = new BarcodeCharacter('P', 25, new byte[] { 1, 3, 1, 1, 2, 1 });
            symbolBars['Q'] = new BarcodeCharacter('Q', 26, new byte[] { 2, 1, 2, 1, 1, 2 });
            symbolBars['R'] = new BarcodeCharacter('R', 27, new byte[] { 2, 1, 2, 2, 1, 1 });
            symbolBars['S'] = new BarcodeCharacter('S', 28, new byte[] { 2, 1, 1, 1, 2, 2 });
            symbolBars['T'] = new BarcodeCharacter('T', 29, new byte[] { 2, 1, 1, 2, 2, 1 });
            symbolBars['U'] = new BarcodeCharacter('U', 30, new byte[] { 2, 2, 1, 1, 2, 1 });
            symbolBars['V'] = new BarcodeCharacter('V', 31, new byte[] { 2, 2, 2, 1, 1, 1 });
            symbolBars['W'] = new BarcodeCharacter('W', 32, new byte[] { 1, 1, 2, 1, 2, 2 });
            symbolBars['X'] = new BarcodeCharacter('X', 33, new byte[] { 1, 1, 2, 2, 2, 1 });
            symbolBars['Y'] = new BarcodeCharacter('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 });
            symbolBars['Z'] = new BarcodeCharacter('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 });
            symbolBars['-'] = new BarcodeCharacter('-', 36, new byte[] { 1, 2, 1, 1, 3, 1 });
            symbolBars['.'] = new BarcodeCharacter('.', 37, new byte[] { 3, 1, 1, 1, 1, 2 });
            symbolBars[' '] = new BarcodeCharacter(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 });
            symbolBars['$'] = new BarcodeCharacter('$', 39, new byte[] { 3, 2, 1, 1, 1, 1 });
            symbolBars['/'] = new BarcodeCharacter('/', 40, new byte[] { 1, 1, 2, 1, 3, 1 });
            symbolBars['+'] = new BarcodeCharacter('+', 41, new byte[] { 1, 1, 3, 1, 2, 1 });
            symbolBars['%'] = new BarcodeCharacter('%', 42, new byte[] { 2, 1, 1, 1, 3, 1 });
            // Start and stop carry check value 0, the same as '0'. The stop entry has seven widths
            // where every other entry has six.
            symbolBars['*'] = new BarcodeCharacter('*', 0, new byte[] { 1, 1, 1, 1, 4, 1 });
            symbolBars['ÿ'] = new BarcodeCharacter('ÿ', 0, new byte[] { 1, 1, 1, 1, 4, 1 , 1});
            // These four are absent from allowedSymbols. With them, every result of the modulo-47
            // sums in GetCheckSumSymbols, 0 to 46, has a table entry.
            symbolBars['û'] = new BarcodeCharacter('û', 43, new byte[] { 1, 2, 1, 2, 2, 1 });
            symbolBars['ü'] = new BarcodeCharacter('ü', 44, new byte[] { 3, 1, 2, 1, 1, 1 });
            symbolBars['ý'] = new BarcodeCharacter('ý', 45, new byte[] { 3, 1, 1, 1, 2, 1 });
            symbolBars['þ'] = new BarcodeCharacter('þ', 46, new byte[] { 1, 2, 2, 2, 1, 1 });
        }

        /// <summary>
        /// Example for payload "AB": the first pass uses weights 2 and 1, giving 10*2 + 11*1 = 31,
        /// so the first check character is GetSymbolByValue(31). The second pass runs over three
        /// characters with weights 3, 2 and 1, giving 10*3 + 11*2 + 31*1 = 83, and 83 % 47 = 36.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                // A new char array holds '\0' in both slots, and a slot stays '\0' if its value
                // lookup yields no symbol.
                char[] strChecksum = new char[2];

                int m = 0;

                // Sums over the encoded form of data, not over the raw field.
                string strPayload = GetDataToEncode(data);

                int payloadLength = strPayload.Length;

                for (int i = 0; i < payloadLength; i++)
                {
                    // Weights count from the right: the last character gets 1, the one before it
                    // 2, and so on up to 20, after which they restart at 1. An nWk of 20 gives 0
                    // here, which the next line turns into 20.
                    int nWk = payloadLength - i;
                    int n = nWk % 20;
                    n = n == 0 ? 20 : n;

                    BarcodeCharacter bRAT = symbolBars[strPayload[i]];
                    if (bRAT != null)
                    {
                        m += bRAT.Value * n;
                    }
                }

                // Brings the sum into 0 to 46, the range of check values set in Initialize.
                m %= 47;

                char cChk = GetSymbolByValue(m);

                // '\0' is treated as no matching symbol. In that case the slot stays empty and the
                // payload is not extended.
                if (cChk != '\0')
                {
                    strChecksum[0] = cChk;
                    // Appending here makes the first check character part of the second sum, so
                    // the second result depends on the first.
                    strPayload += cChk;
                }

                m = 0;

                // One longer than before when a check character was appended, which raises every
                // earlier character's weight by one.
                payloadLength = strPayload.Length;

                for (int i = 0; i < payloadLength; i++)
                {
                    int nWk = payloadLength - i;
                    // Same right-to-left weighting, but the weights cycle from 1 to 15 instead of
                    // 1 to 20.
                    int n = nWk % 15;
                    n = n == 0 ? 15 : n;

                    BarcodeCharacter bRAT = symbolBars[strPayload[i]];
                    if (bRAT != null)
                    {
                        m += bRAT.Value * n;
                    }
                }

                m %= 47;

                cChk = GetSymbolByValue(m);

                if (cChk != '\0')
                {
                    strChecksum[1] = cChk;
                }

                return strChecksum;
            }

            return null;
        }
    }
}
