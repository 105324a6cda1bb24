/*
 * Builds the symbol string for a barcode that packs each pair of decimal digits into one symbol.
 * Initialize fills rootNode with one entry for each pair value from 0 to 99, plus a start key and
 * a stop key, and sets the allowed, start and stop symbols. GetBarcodeSymbols joins the data with
 * any checksum characters and passes the result through GetDataToEncode, which folds digit pairs
 * into single characters. It then wraps the result in the start and stop keys. The chars made by
 * GetDataToEncode must match the rootNode keys set in Initialize, so a change to one of these
 * methods needs a matching change to the other.
 */
using System.Text;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Keeps PdfCode25Barcode as its base but overrides Initialize, GetBarcodeSymbols and
    /// GetDataToEncode with pair-based versions.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        public PdfCode25InterleavedBarcode()
        {
        }

        public PdfCode25InterleavedBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Each pair entry's key is the char whose code equals the entry's value, so a two-digit
        /// number cast to char is its own lookup key.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop keys sit at '\xFE' and '\xFF', outside the 0 to 99 range of pair
            // keys, so no encoded pair can land on them.
            startSymbol = '\xFE';
            stopSymbol = '\xFF';
            // Only decimal digits are allowed because GetDataToEncode reads the text two
            // characters at a time with int.Parse.
            allowedSymbols = "1234567890";

            // no gaps between bars
            intercharacterGapSize = 0d;

            // this barcode has big bars and small bars
            wideToNarrowRatio = 3;

            // Pair keys run from '\x00' for "00" up to 'c' for "99", and each stores a ten-entry
            // pattern. Example: the pair "42" becomes (char)42, which is '*', and finds the entry
            // with value 42.
            rootNode['\x00'] = new QueueType('\x00', 0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            rootNode['\x01'] = new QueueType('\x01', 1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            rootNode['\x02'] = new QueueType('\x02', 2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            rootNode['\x03'] = new QueueType('\x03', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            rootNode['\x04'] = new QueueType('\x04', 4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            rootNode['\x05'] = new QueueType('\x05', 5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            rootNode['\x06'] = new QueueType('\x06', 6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            rootNode['\x07'] = new QueueType('\x07', 7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            rootNode['\x08'] = new QueueType('\x08', 8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            rootNode['\x09'] = new QueueType('\x09', 9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
            rootNode['\x0A'] = new QueueType('\x0A', 10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            rootNode['\x0B'] = new QueueType('\x0B', 11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            rootNode['\x0C'] = new QueueType('\x0C', 12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            rootNode['\x0D'] = new QueueType('\x0D', 13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            rootNode['\x0E'] = new QueueType('\x0E', 14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            rootNode['\x0F'] = new QueueType('\x0F', 15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            rootNode['\x10'] = new QueueType('\x10', 16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            rootNode['\x11'] = new QueueType('\x11', 17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            rootNode['\x12'] = new QueueType('\x12', 18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            rootNode['\x13'] = new QueueType('\x13', 19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            rootNode['\x14'] = new QueueType('\x14', 20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            rootNode['\x15'] = new QueueType('\x15', 21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            rootNode['\x16'] = new QueueType('\x16', 22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            rootNode['\x17'] = new QueueType('\x17', 23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            rootNode['\x18'] = new QueueType('\x18', 24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            rootNode['\x19'] = new QueueType('\x19', 25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            rootNode['\x1A'] = new QueueType('\x1A', 26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            rootNode['\x1B'] = new QueueType('\x1B', 27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            rootNode['\x1C'] = new QueueType('\x1C', 28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            rootNode['\x1D'] = new QueueType('\x1D', 29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            rootNode['\x1E'] = new QueueType('\x1E', 30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            rootNode['\x1F'] = new QueueType('\x1F', 31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            rootNode['\x20'] = new QueueType('\x20', 32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            // From here on the keys are printable characters, but they are still only the chars
            // with codes 33 to 99. A literal '!' in the data would never reach this entry, because
            // int.Parse would reject it first.
            rootNode['!'] = new QueueType('!', 33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            rootNode['"'] = new QueueType('"', 34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            rootNode['#'] = new QueueType('#', 35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            rootNode['$'] = new QueueType('$', 36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            rootNode['%'] = new QueueType('%', 37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            rootNode['&'] = new QueueType('&', 38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            rootNode['\''] = new QueueType('\'', 39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            rootNode['('] = new QueueType('(', 40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            rootNode[')'] = new QueueType(')', 41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            rootNode['*'] = new QueueType('*', 42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            rootNode['+'] = new QueueType('+', 43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            rootNode[','] = new QueueType(',', 44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            rootNode['-'] = new QueueType('-', 45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            rootNode['.'] = new QueueType('.', 46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            rootNode['/'] = new QueueType('/', 47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            rootNode['0'] = new QueueType('0', 48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            rootNode['1'] = new QueueType('1', 49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            rootNode['2'] = new QueueType('2', 50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            rootNode['3'] = new QueueType('3', 51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            rootNode['4'] = new QueueType('4', 52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            rootNode['5'] = new QueueType('5', 53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            rootNode['6'] = new QueueType('6', 54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            rootNode['7'] = new QueueType('7', 55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            rootNode['8'] = new QueueType('8', 56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            rootNode['9'] = new QueueType('9', 57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            rootNode[':'] = new QueueType(':', 58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            rootNode[';'] = new QueueType(';', 59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            rootNode['<'] = new QueueType('<', 60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            rootNode['='] = new QueueType('=', 61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            rootNode['>'] = new QueueType('>', 62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            rootNode['?'] = new QueueType('?', 63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            rootNode['@'] = new QueueType('@', 64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            rootNode['A'] = new QueueType('A', 65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            rootNode['B'] = new QueueType('B', 66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            rootNode['C'] = new QueueType('C', 67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            rootNode['D'] = new QueueType('D', 68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            rootNode['E'] = new QueueType('E', 69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            rootNode['F'] = new QueueType('F', 70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            rootNode['G'] = new QueueType('G', 71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            rootNode['H'] = new QueueType('H', 72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            rootNode['I'] = new QueueType('I', 73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            rootNode['J'] = new QueueType('J', 74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            rootNode['K'] = new QueueType('K', 75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            rootNode['L'] = new QueueType('L', 76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            rootNode['M'] = new QueueType('M', 77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            rootNode['N'] = new QueueType('N', 78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            rootNode['O'] = new QueueType('O', 79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            rootNode['P'] = new QueueType('P', 80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            rootNode['Q'] = new QueueType('Q', 81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            rootNode['R'] = new QueueType('R', 82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            rootNode['S'] = new QueueType('S', 83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            rootNode['T'] = new QueueType('T', 84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            rootNode['U'] = new QueueType('U', 85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            rootNode['V'] = new QueueType('V', 86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            rootNode['W'] = new QueueType('W', 87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            rootNode['X'] = new QueueType('X', 88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            rootNode['Y'] = new QueueType('Y', 89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            rootNode['Z'] = new QueueType('Z', 90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            rootNode['['] = new QueueType('[', 91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            rootNode['\\'] = new QueueType('\\', 92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            rootNode[']'] = new QueueType(']', 93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            rootNode['^'] = new QueueType('^', 94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            rootNode['_'] = new QueueType('_', 95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            rootNode['`'] = new QueueType('`', 96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            rootNode['a'] = new QueueType('a', 97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            rootNode['b'] = new QueueType('b', 98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            rootNode['c'] = new QueueType('c', 99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });
            // The start pattern has four entries and the stop pattern three, unlike the ten of
            // each pair entry. Their value 0 is the same as that of pair "00", but their keys
            // differ.
            rootNode['\xFE'] = new QueueType('\xFE', 0, new byte[] { 1, 1, 1, 1 });
            rootNode['\xFF'] = new QueueType('\xFF', 0, new byte[] { 2, 1, 1 });
        }

        /// <summary>
        /// The result is the optional start key, then the encoded pairs of data plus checksum, then
        /// the optional stop key.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // Start and stop keys are left out when the symbol is '\0' or showStartStopCharacters
            // is false. They are added outside GetDataToEncode, because int.Parse could not read
            // them.
            string startStopData = startSymbol == '\0' || !showStartStopCharacters ? "" : new string(startSymbol, 1);
            string endStopData = stopSymbol == '\0' || !showStartStopCharacters ? "" : new string(stopSymbol, 1);

            char[] checksumChars = null;
            string checksumData = "";

            // Checksum characters are appended to the raw digits before pairing, so they are
            // paired too and can change whether a leading zero is added. Example: data "1234" with
            // checksum "5" becomes "12345", which is padded to "012345". A null result adds
            // nothing.
            checksumChars = GetCheckSumSymbols();
            if (checksumChars != null)
            {
                for (int index = 0; index < checksumChars.Length; index++)
                {
                    checksumData += checksumChars[index];
                }
            }

            // Example with start and stop shown, data "1234" and no checksum: the result is
            // '\xFE', (char)12, (char)34 (which is '"'), then '\xFF'.
            return (startStopData + GetDataToEncode(data + checksumData) + endStopData);
        }

        /// <summary>
        /// Splits the digit string into pairs from the left and maps each pair to the char whose
        /// code is that pair's number.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder result = new StringBuilder();

            string temp = originalData;

            // odd number of digits - padd with zero
            if (temp.Length % 2 == 1)
            {
                // Padding goes in front so the numeric value is kept: "12345" becomes "012345" and
                // pairs as 01, 23 and 45, giving '\x01', '\x17' and '-'.
                temp = "0" + temp;
            }

            int i = 0;
            // Because the length is now even, stopping before Length - 1 visits each pair start
            // exactly once. An empty input skips the loop and returns an empty string.
            while (i < temp.Length - 1)
            {

                // int.Parse throws FormatException if a pair holds a non-digit, so the digits-only
                // rule must hold before this runs. Two digits always give 0 to 99, which matches a
                // table key.
                char bar = (char)int.Parse(temp.Substring(i, 2));
                result.Append(bar);
                i += 2;
            }

            return result.ToString();
        }
    }
}
