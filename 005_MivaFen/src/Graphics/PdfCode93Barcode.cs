/*
 * Sets up a Code 93 symbol table and computes the two check characters for the base
 * one-dimensional barcode code. Initialize fills rootNode with one entry per character, each
 * holding the character, its numeric value and its bar pattern. It also sets the start and stop
 * characters, turns the checksum on and sets no gap between symbols. GetCheckSumSymbols sums those
 * numeric values over the output of GetDataToEncode, so Initialize must have filled rootNode
 * before a checksum is requested.
 */
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    public class PdfCode93Barcode : Pdf1DBarcode
    {
        public PdfCode93Barcode()
        {
        }

        /// <summary>
        /// Runs the parameterless constructor before assigning Data, so whatever setup that chain
        /// performs is done before the data is stored.
        /// </summary>
        public PdfCode93Barcode(string data)
            : this()
        {
            this.Data = data;
        }

        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = (char)255;
            allowedSymbols = SelectionResolver.NavigateProcess(30318);
            enableCheckSum = true;
            intercharacterGapSize = 0;

            // Loading bars
            rootNode['0'] = new QueueType('0', 0, new byte[] { 1, 3, 1, 1, 1, 2, });
            // Values run from 0 to 42 in the order shown, and these values are what the checksum
            // adds up. Each six-number pattern in this table sums to 9.
            rootNode['1'] = new QueueType('1', 1, new byte[] { 1, 1, 1, 2, 1, 3, });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 1, 1, 1, 3, 1, 2, });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 1, 1, 1, 4, 1, 1, });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 2, 1, 1, 1, 3, });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 1, 2, 1, 2, 1, 2, });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 2, 1, 3, 1, 1, });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 1, 1, 1, 1, 4, });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 1, 3, 1, 2, 1, 1, });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 1, 4, 1, 1, 1, 1, });
            rootNode['A'] = new QueueType('A', 10, new byte[] { 2, 1, 1, 1, 1, 3, });
            rootNode['B'] = new QueueType('B', 11, new byte[] { 2, 1, 1, 2, 1, 2, });
            rootNode['C'] = new QueueType('C', 12, new byte[] { 2, 1, 1, 3, 1, 1, });
            rootNode['D'] = new QueueType('D', 13, new byte[] { 2, 2, 1, 1, 1, 2, });
            rootNode['E'] = new QueueType('E', 14, new byte[] { 2, 2, 1, 2, 1, 1, });
            rootNode['F'] = new QueueType('F', 15, new byte[] { 2, 3, 1, 1, 1, 1, });
            rootNode['G'] = new QueueType('G', 16, new byte[] { 1, 1, 2, 1, 1, 3, });
            rootNode['H'] = new QueueType('H', 17, new byte[] { 1, 1, 2, 2, 1, 2, });
            rootNode['I'] = new QueueType('I', 18, new byte[] { 1, 1, 2, 3, 1, 1, });
            rootNode['J'] = new QueueType('J', 19, new byte[] { 1, 2, 2, 1, 1, 2, });
            rootNode['K'] = new QueueType('K', 20, new byte[] { 1, 3, 2, 1, 1, 1, });
            rootNode['L'] = new QueueType('L', 21, new byte[] { 1, 1, 1, 1, 2, 3, });
            rootNode['M'] = new QueueType('M', 22, new byte[] { 1, 1, 1, 2, 2, 2, });
            rootNode['N'] = new QueueType('N', 23, new byte[] { 1, 1, 1, 3, 2, 1, });
            rootNode['O'] = new QueueType('O', 24, new byte[] { 1, 2, 1, 1, 2, 2, });
            rootNode['P'] = new QueueType('P', 25, new byte[] { 1, 3, 1, 1, 2, 1, });
            rootNode['Q'] = new QueueType('Q', 26, new byte[] { 2, 1, 2, 1, 1, 2, });
            rootNode['R'] = new QueueType('R', 27, new byte[] { 2, 1, 2, 2, 1, 1, });
            rootNode['S'] = new QueueType('S', 28, new byte[] { 2, 1, 1, 1, 2, 2, });
            rootNode['T'] = new QueueType('T', 29, new byte[] { 2, 1, 1, 2, 2, 1, });
            rootNode['U'] = new QueueType('U', 30, new byte[] { 2, 2, 1, 1, 2, 1, });
            rootNode['V'] = new QueueType('V', 31, new byte[] { 2, 2, 2, 1, 1, 1, });
            rootNode['W'] = new QueueType('W', 32, new byte[] { 1, 1, 2, 1, 2, 2, });
            rootNode['X'] = new QueueType('X', 33, new byte[] { 1, 1, 2, 2, 2, 1, });
            rootNode['Y'] = new QueueType('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1, });
            rootNode['Z'] = new QueueType('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1, });
            rootNode['-'] = new QueueType('-', 36, new byte[] { 1, 2, 1, 1, 3, 1, });
            rootNode['.'] = new QueueType('.', 37, new byte[] { 3, 1, 1, 1, 1, 2, });
            rootNode[' '] = new QueueType(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1, });
            rootNode['$'] = new QueueType('$', 39, new byte[] { 3, 2, 1, 1, 1, 1, });
            rootNode['/'] = new QueueType('/', 40, new byte[] { 1, 1, 2, 1, 3, 1, });
            rootNode['+'] = new QueueType('+', 41, new byte[] { 1, 1, 3, 1, 2, 1, });
            rootNode['%'] = new QueueType('%', 42, new byte[] { 2, 1, 1, 1, 3, 1, });
            // Start and stop share value 0 with '0'. The stop pattern has seven numbers summing to
            // 10 instead of six summing to 9.
            rootNode['*'] = new QueueType('*', 0, new byte[] { 1, 1, 1, 1, 4, 1, });
            rootNode[((char)255)] = new QueueType((char)255, 0, new byte[] { 1, 1, 1, 1, 4, 1, 1, });
            // Characters 251 to 254 carry values 43 to 46, so every value from 0 to 46, the full
            // range of a mod 47 sum, appears in the table.
            rootNode[((char)251)] = new QueueType((char)251, 43, new byte[] { 1, 2, 1, 2, 2, 1, });
            rootNode[((char)252)] = new QueueType((char)252, 44, new byte[] { 3, 1, 2, 1, 1, 1, });
            rootNode[((char)253)] = new QueueType((char)253, 45, new byte[] { 3, 1, 1, 1, 2, 1, });
            rootNode[((char)254)] = new QueueType((char)254, 46, new byte[] { 1, 2, 2, 2, 1, 1, });
        }

        /// <summary>
        /// Returns null when the checksum is disabled. Otherwise it returns a two-element array
        /// holding the first and second check characters, and a slot stays '\0' when
        /// GetSymbolByValue returns 0 for that sum.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] checkSumSymbol = new char[2];

                int checkSum = 0;
                // Both sums run over the output of GetDataToEncode rather than the raw data field.
                string dataToGenerate = GetDataToEncode(data);
                int dataSize = dataToGenerate.Length;
                for (int index = 0; index < dataSize; index++)
                {
                    // Weights count up from 1 at the rightmost character and wrap after 20. With
                    // three characters the weights are 3, 2 and 1, and the 21st character from the
                    // right gets weight 1 again.
                    int adding = (dataSize - index) % 20;
                    if (adding == 0) adding = 20;

                    QueueType node = rootNode[dataToGenerate[index]];
                    if (node != null)
                        checkSum += node.DeleteAddin * adding;
                }

                // Example: for "AB" the sum is 10*2 + 11*1 = 31, and 31 % 47 leaves 31 as the
                // first check value.
                checkSum = checkSum % 47;
                char checkSym = GetSymbolByValue(checkSum);
                // The first check character is stored and appended only when it is nonzero, so the
                // second pass covers the data plus that character.
                if (checkSym != 0)
                {
                    checkSumSymbol[0] = checkSym;
                    dataToGenerate += checkSym;
                }

                checkSum = 0;
                dataSize = dataToGenerate.Length;
                for (int index = 0; index < dataSize; index++)
                {
                    // Uses the same weighting as the first pass, but it wraps after 15 and runs
                    // over a string that is one character longer.
                    int adding = (dataSize - index) % 15;
                    if (adding == 0) adding = 15;

                    QueueType node = rootNode[dataToGenerate[index]];
                    if (node != null)
                        checkSum += node.DeleteAddin * adding;
                }

                // Continuing the example, if the first check character carries value 31, the
                // second sum is 10*3 + 11*2 + 31*1 = 83, and 83 % 47 gives 36.
                checkSum = checkSum % 47;
                checkSym = GetSymbolByValue(checkSum);
                if (checkSym != 0)
                    checkSumSymbol[1] = checkSym;

                return checkSumSymbol;
            }
            return null;
        }
    }
}
