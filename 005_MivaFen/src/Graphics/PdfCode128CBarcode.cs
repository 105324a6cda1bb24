/*
 * Encodes numeric data as Code-128C symbols, two digits per symbol, with the character 'ð' kept as
 * a separator. Initialize fills rootNode so that each key's character code equals its symbol value
 * for the digit-pair entries, which is what lets the digit pairs be turned straight into keys.
 * GetDataToEncode splits the data at each 'ð', pads odd-length segments, and turns every digit
 * pair into the character with that code. GetCheckSumSymbols repeats the same splitting and
 * pairing on GetDataForChecksum, then sums the symbol values by position after the start symbol's
 * value and reduces the result modulo 103. Both methods read rootNode, so they need Initialize to
 * have run first.
 */
using System.Collections.Generic;
using System.Text;

using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents 1D Code-128C barcode. Encodes pairs of numeric digits.
    /// </summary>
    /// <remarks>
    /// <br>Code-128 is a very high density, variable length linear barcode.</br>
    /// <br>The barcode uses four unique stripe and space widths.</br>
    /// <br>Minimum and maximum barcode widths will vary with the amount of data being encoded.
    /// The check digit, when enabled, adds additional length to barcodes.</br>
    /// </remarks>
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// The character to switch from C charset to A charset.
        /// </summary>
        internal const char CodeASwitchSymbol = 'ú';

        /// <summary>
        /// The character to switch from C charset to B charset.
        /// </summary>
        internal const char CodeBSwitchSymbol = 'û';

        public PdfCode128CBarcode()
        {
        }

        /// <summary>
        /// Passes the data string to the base constructor and adds no setup of its own.
        /// </summary>
        public PdfCode128CBarcode(string data) : base(data)
        {
        }

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first, so the assignments below replace its start symbol, its
            // allowed set and any table entries that use the same keys.
            base.Initialize();
            startSymbol = 'þ';
            allowedSymbols = SelectionResolver.NavigateProcess(30203);
            rootNode['\0'] = new QueueType('\0', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            rootNode['\u0001'] = new QueueType('\u0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            rootNode['\u0002'] = new QueueType('\u0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            rootNode['\u0003'] = new QueueType('\u0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            rootNode['\u0004'] = new QueueType('\u0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            rootNode['\u0005'] = new QueueType('\u0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            rootNode['\u0006'] = new QueueType('\u0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            rootNode['\u0007'] = new QueueType('\u0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            rootNode['\u0008'] = new QueueType('\u0008', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            rootNode['\t'] = new QueueType('\t', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            rootNode['\n'] = new QueueType('\n', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            rootNode['\u000B'] = new QueueType('\u000B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            rootNode['\u000C'] = new QueueType('\u000C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            rootNode['\r'] = new QueueType('\r', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            rootNode['\u000E'] = new QueueType('\u000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            rootNode['\u000F'] = new QueueType('\u000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            rootNode['\u0010'] = new QueueType('\u0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            rootNode['\u0011'] = new QueueType('\u0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            rootNode['\u0012'] = new QueueType('\u0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            rootNode['\u0013'] = new QueueType('\u0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            rootNode['\u0014'] = new QueueType('\u0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            rootNode['\u0015'] = new QueueType('\u0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            rootNode['\u0016'] = new QueueType('\u0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            rootNode['\u0017'] = new QueueType('\u0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            rootNode['\u0018'] = new QueueType('\u0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            rootNode['\u0019'] = new QueueType('\u0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            rootNode['\u001A'] = new QueueType('\u001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            rootNode['\u001B'] = new QueueType('\u001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            rootNode['\u001C'] = new QueueType('\u001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            rootNode['\u001D'] = new QueueType('\u001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            rootNode['\u001E'] = new QueueType('\u001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            rootNode['\u001F'] = new QueueType('\u001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            rootNode[' '] = new QueueType(' ', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            rootNode['!'] = new QueueType('!', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            rootNode['"'] = new QueueType('"', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            rootNode['#'] = new QueueType('#', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            rootNode['$'] = new QueueType('$', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            rootNode['%'] = new QueueType('%', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            rootNode['&'] = new QueueType('&', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            rootNode['\''] = new QueueType('\'', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            rootNode['('] = new QueueType('(', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            rootNode[')'] = new QueueType(')', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            rootNode['*'] = new QueueType('*', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            rootNode['+'] = new QueueType('+', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            rootNode[','] = new QueueType(',', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            rootNode['-'] = new QueueType('-', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            rootNode['.'] = new QueueType('.', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            rootNode['/'] = new QueueType('/', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            rootNode['0'] = new QueueType('0', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            rootNode['1'] = new QueueType('1', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            rootNode['2'] = new QueueType('2', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            rootNode['3'] = new QueueType('3', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            rootNode['4'] = new QueueType('4', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            rootNode['5'] = new QueueType('5', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            rootNode['6'] = new QueueType('6', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            rootNode['7'] = new QueueType('7', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            rootNode['8'] = new QueueType('8', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            rootNode['9'] = new QueueType('9', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            rootNode[':'] = new QueueType(':', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            rootNode[';'] = new QueueType(';', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            rootNode['<'] = new QueueType('<', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            rootNode['='] = new QueueType('=', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            rootNode['>'] = new QueueType('>', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            rootNode['?'] = new QueueType('?', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            rootNode['@'] = new QueueType('@', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            rootNode['A'] = new QueueType('A', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            rootNode['B'] = new QueueType('B', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            rootNode['C'] = new QueueType('C', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            rootNode['D'] = new QueueType('D', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            rootNode['E'] = new QueueType('E', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            rootNode['F'] = new QueueType('F', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            rootNode['G'] = new QueueType('G', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            rootNode['H'] = new QueueType('H', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            rootNode['I'] = new QueueType('I', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            rootNode['J'] = new QueueType('J', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            rootNode['K'] = new QueueType('K', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            rootNode['L'] = new QueueType('L', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            rootNode['M'] = new QueueType('M', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            rootNode['N'] = new QueueType('N', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            rootNode['O'] = new QueueType('O', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            rootNode['P'] = new QueueType('P', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            rootNode['Q'] = new QueueType('Q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            rootNode['R'] = new QueueType('R', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            rootNode['S'] = new QueueType('S', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            rootNode['T'] = new QueueType('T', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            rootNode['U'] = new QueueType('U', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            rootNode['V'] = new QueueType('V', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            rootNode['W'] = new QueueType('W', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            rootNode['X'] = new QueueType('X', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            rootNode['Y'] = new QueueType('Y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            rootNode['Z'] = new QueueType('Z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            rootNode['['] = new QueueType('[', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            rootNode['\\'] = new QueueType('\\', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            rootNode[']'] = new QueueType(']', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            rootNode['^'] = new QueueType('^', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            rootNode['_'] = new QueueType('_', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            rootNode['`'] = new QueueType('`', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            rootNode['a'] = new QueueType('a', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            rootNode['b'] = new QueueType('b', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            rootNode['c'] = new QueueType('c', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // The separator 'ð' has value 102. Its table entry supplies that value when a
            // separator is counted in the checksum.
            rootNode['ð'] = new QueueType('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            // The switch characters named by CodeASwitchSymbol and CodeBSwitchSymbol get values
            // 101 and 100.
            rootNode['ú'] = new QueueType('ú', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            rootNode['û'] = new QueueType('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // The start symbol's value, 105, is the first term of the checksum.
            rootNode['þ'] = new QueueType('þ', 105, new byte[] { 2, 1, 1, 2, 3, 2 });
            // The stop pattern has seven widths summing to 13, unlike the six-width data symbols.
            // Its value of -1 keeps it out of the checksum range.
            rootNode['ÿ'] = new QueueType('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the checksum symbol.
        /// </summary>
        /// <returns>The computed checksum symbol.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // When the checksum is disabled, the method returns null instead of an array.
            if (enableCheckSum)
            {
                QueueType element = rootNode[startSymbol];
                // The start symbol's value is the unweighted first term, so the sum begins at 105.
                int checkSum = element.DeleteAddin;
                // The data comes through a virtual hook, so a subclass can checksum something
                // other than the raw data.
                string checksumData = GetDataForChecksum();

                // The loop records the index of every 'ð' in order. Each search starts one past
                // the last hit, so adjacent separators are each found.
                List<int> separatorPositions = new List<int>();
                int position = checksumData.IndexOf('ð');
                while (position != -1)
                {
                    separatorPositions.Add(position);
                    position = checksumData.IndexOf('ð', position + 1);
                }

                string[] segments = null;
                // With no separators, the whole string is a single segment.
                if (separatorPositions.Count == 0)
                {
                    segments = new string[] { checksumData };
                }
                else
                {
                    // Position -1 and an end position bracket the separators so each adjacent pair
                    // of positions bounds one segment. This end bound is Length, as in
                    // GetDataToEncode.
                    separatorPositions.Insert(0, -1);
                    separatorPositions.Add(checksumData.Length);
                    List<string> segmentList = new List<string>();
                    for (int i = 1; i < separatorPositions.Count; i++)
                    {
                        // The distance between two bounds, minus one, excludes the separator
                        // itself. For "12ð34" the bounds are -1, 2 and 5, which give
                        // Substring(0,2)="12" and then Substring(3,2)="34".
                        int length = separatorPositions[i] - separatorPositions[i - 1];
                        if (length > 0)
                        {
                            length--;
                        }
                        string segment = checksumData.Substring(separatorPositions[i - 1] + 1, length);
                        // Leading, trailing or doubled separators give empty segments, which are
                        // dropped. The marker for each separator is still added, so "ð12" yields a
                        // marker followed by "12".
                        if (segment != "")
                        {
                            segmentList.Add(segment);
                        }
                        // A marker follows every segment except the last one. This puts exactly
                        // one marker in the list for each 'ð', in its original place.
                        if (i < separatorPositions.Count - 1)
                        {
                            segmentList.Add(SelectionResolver.NavigateProcess(30226));
                        }
                    }
                    segments = segmentList.ToArray();
                }

                for (int i = 0; i < segments.Length; i++)
                {
                    // A non-marker segment of odd length gets the string from
                    // NavigateProcess(30229) prepended before it is read two characters at a time.
                    // GetDataToEncode pads in the same way, so the two symbol sequences match.
                    if ((segments[i].Length % 2 == 1) && (segments[i] != SelectionResolver.NavigateProcess(30226)))
                    {
                        segments[i] = SelectionResolver.NavigateProcess(30229) + segments[i];
                    }
                }

                // The weight starts at 1 and goes up once per emitted symbol, whether that is a
                // pair or a separator. The nth symbol after the start is therefore weighted n.
                int weight = 1;
                for (int i = 0; i < segments.Length; i++)
                {
                    string segment = segments[i];
                    // A separator marker contributes the separator's value, 102, times its
                    // position weight.
                    if (segment == SelectionResolver.NavigateProcess(30226))
                    {
                        element = rootNode['ð'];
                        checkSum += element.DeleteAddin * weight;
                        weight++;
                    }
                    else
                    {
                        for (int j = 0; j < segment.Length; j += 2)
                        {
                            // Each two-digit pair is looked up by the character with that code.
                            // For "1234", the pairs 12 and 34 give 105 + 12×1 + 34×2 = 185.
                            int value = int.Parse(segment.Substring(j, 2));
                            element = rootNode[(char)value];
                            // A pair with no table entry adds nothing, but the weight still
                            // advances, so later positions keep their weights.
                            if (element != null)
                            {
                                checkSum += element.DeleteAddin * weight;
                            }
                            weight++;
                        }
                    }
                }

                // Reducing modulo 103 keeps the result within the symbol values. For the "1234"
                // example, 185 % 103 = 82, which GetSymbolByValue turns back into a symbol
                // character.
                checkSum %= 103;
                char checkSumSymbol = GetSymbolByValue(checkSum);
                return new char[] { checkSumSymbol };
            }

            return null;
        }

        /// <summary>
        /// Gets the data for checksum computing.
        /// </summary>
        /// <returns>The checksum data.</returns>
        protected internal virtual string GetDataForChecksum()
        {
            // By default the checksum covers the data exactly as stored.
            return data;
        }

        /// <summary>
        /// Gets the data string to encode.
        /// </summary>
        /// <param name="originalData">The original data string.</param>
        /// <returns>The prepared data string to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // This method splits, pads and pairs the data exactly as GetCheckSumSymbols does. If
            // the two drift apart, the checksum weights no longer line up with the symbols that
            // are drawn.
            StringBuilder result = new StringBuilder();

            List<int> separatorPositions = new List<int>();
            int position = originalData.IndexOf('ð');
            while (position != -1)
            {
                separatorPositions.Add(position);
                position = originalData.IndexOf('ð', position + 1);
            }

            string[] segments = null;
            // Data without a separator is handled as one segment.
            if (separatorPositions.Count == 0)
            {
                segments = new string[] { originalData };
            }
            else
            {
                // A -1 before the first separator and the length after the last one bound every
                // segment between a pair of adjacent positions.
                separatorPositions.Insert(0, -1);
                separatorPositions.Add(originalData.Length);
                List<string> segmentList = new List<string>();
                for (int i = 1; i < separatorPositions.Count; i++)
                {
                    // Subtracting one drops the separator from the segment. For "12ð34", this
                    // yields "12" and then "34".
                    int length = separatorPositions[i] - separatorPositions[i - 1];
                    if (length > 0)
                    {
                        length--;
                    }
                    string segment = originalData.Substring(separatorPositions[i - 1] + 1, length);
                    // Empty pieces between separators are skipped, but each separator still adds
                    // its marker below.
                    if (segment != "")
                    {
                        segmentList.Add(segment);
                    }
                    // Only bounds that are real separators add a marker, which keeps the
                    // separators in their original order.
                    if (i < separatorPositions.Count - 1)
                    {
                        segmentList.Add(SelectionResolver.NavigateProcess(30226));
                    }
                }
                segments = segmentList.ToArray();
            }

            for (int i = 0; i < segments.Length; i++)
            {
                // Odd-length digit segments are prefixed so they can be read in pairs. Markers are
                // excluded because they are never paired.
                if ((segments[i].Length % 2 == 1) && (segments[i] != SelectionResolver.NavigateProcess(30226)))
                {
                    segments[i] = SelectionResolver.NavigateProcess(30229) + segments[i];
                }
            }

            for (int i = 0; i < segments.Length; i++)
            {
                string segment = segments[i];
                // A separator marker is written back as a single 'ð', which is the key of the
                // value-102 table entry.
                if (segment == SelectionResolver.NavigateProcess(30226))
                {
                    result.Append('ð');
                }
                else
                {
                    for (int j = 0; j < segment.Length; j += 2)
                    {
                        int value = int.Parse(segment.Substring(j, 2));
                        result.Append((char)value);
                    }
                }
            }

            // The result holds one character per symbol, either a pair code or 'ð', and has no
            // start, stop or checksum symbols.
            return result.ToString();
        }
    }
}
