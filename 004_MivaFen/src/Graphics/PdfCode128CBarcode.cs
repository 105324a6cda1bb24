/*
 * Turns a digit string into one symbol per pair of digits and computes a weighted mod-103 check
 * symbol for it. Initialize first runs the base setup, then makes only digits allowed and adds
 * table entries for character codes 0–99 plus a few extra keys. GetDataToEncode splits the input
 * at each 'ð', pads odd-length digit runs with a leading '0', and turns each pair into the char
 * whose code is that number. GetCheckSumSymbols applies the same split to GetDataForChecksum's
 * string and weights each resulting symbol by its position. The two methods must split and pad the
 * same way, or the check symbol will not match the encoded symbols.
 */
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Both characters are also keys that Initialize gives table entries to; nothing in this
        /// class reads these two constants directly.
        /// </summary>
        internal const char parentValues = 'ú';
        internal const char lastName = 'û';

        public PdfCode128CBarcode() { }

        public PdfCode128CBarcode(string data)
            : base(data) { }

        /// <summary>
        /// Calling base.Initialize first means the base's setup runs before this override replaces
        /// startSymbol and allowedSymbols, so any entry the base stored under one of the keys below
        /// is overwritten.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            startSymbol = 'þ';

            // Only decimal digits are listed; GetDataToEncode also lets 'ð' through as a separator
            // between digit runs.
            allowedSymbols = "0123456789";

            // Keys '\0' through 'c' form an unbroken range of character codes 0–99, and each
            // entry's integer equals its code, so every pair 00–99 cast to char by GetDataToEncode
            // or GetCheckSumSymbols has an entry.
            firstVariable['\0'] = new PathAttribute('\0', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            firstVariable['\x0001'] = new PathAttribute('\x0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            firstVariable['\x0002'] = new PathAttribute('\x0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            firstVariable['\x0003'] = new PathAttribute('\x0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            firstVariable['\x0004'] = new PathAttribute('\x0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            firstVariable['\x0005'] = new PathAttribute('\x0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            firstVariable['\x0006'] = new PathAttribute('\x0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            firstVariable['\x0007'] = new PathAttribute('\x0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            firstVariable['\x0008'] = new PathAttribute('\x0008', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            firstVariable['\x0009'] = new PathAttribute('\x0009', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            firstVariable['\x000A'] = new PathAttribute('\x000A', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            firstVariable['\x000B'] = new PathAttribute('\x000B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            firstVariable['\x000C'] = new PathAttribute('\x000C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            firstVariable['\x000D'] = new PathAttribute('\x000D', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            firstVariable['\x000E'] = new PathAttribute('\x000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            firstVariable['\x000F'] = new PathAttribute('\x000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            firstVariable['\x0010'] = new PathAttribute('\x0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            firstVariable['\x0011'] = new PathAttribute('\x0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            firstVariable['\x0012'] = new PathAttribute('\x0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            firstVariable['\x0013'] = new PathAttribute('\x0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            firstVariable['\x0014'] = new PathAttribute('\x0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            firstVariable['\x0015'] = new PathAttribute('\x0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            firstVariable['\x0016'] = new PathAttribute('\x0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            firstVariable['\x0017'] = new PathAttribute('\x0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            firstVariable['\x0018'] = new PathAttribute('\x0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            firstVariable['\x0019'] = new PathAttribute('\x0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            firstVariable['\x001A'] = new PathAttribute('\x001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            firstVariable['\x001B'] = new PathAttribute('\x001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            firstVariable['\x001C'] = new PathAttribute('\x001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            firstVariable['\x001D'] = new PathAttribute('\x001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            firstVariable['\x001E'] = new PathAttribute('\x001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            firstVariable['\x001F'] = new PathAttribute('\x001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            firstVariable[' '] = new PathAttribute(' ', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            firstVariable['!'] = new PathAttribute('!', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            firstVariable['"'] = new PathAttribute('"', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            firstVariable['#'] = new PathAttribute('#', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            firstVariable['$'] = new PathAttribute('$', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            firstVariable['%'] = new PathAttribute('%', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            firstVariable['&'] = new PathAttribute('&', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            firstVariable['\''] = new PathAttribute('\'', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            firstVariable['('] = new PathAttribute('(', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            firstVariable[')'] = new PathAttribute(')', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            firstVariable['*'] = new PathAttribute('*', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            firstVariable['+'] = new PathAttribute('+', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            firstVariable[','] = new PathAttribute(',', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            firstVariable['-'] = new PathAttribute('-', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            firstVariable['.'] = new PathAttribute('.', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            firstVariable['/'] = new PathAttribute('/', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            firstVariable['0'] = new PathAttribute('0', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            firstVariable['1'] = new PathAttribute('1', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            firstVariable['2'] = new PathAttribute('2', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            firstVariable['3'] = new PathAttribute('3', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            firstVariable['4'] = new PathAttribute('4', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            firstVariable['5'] = new PathAttribute('5', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            firstVariable['6'] = new PathAttribute('6', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            firstVariable['7'] = new PathAttribute('7', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            firstVariable['8'] = new PathAttribute('8', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            firstVariable['9'] = new PathAttribute('9', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            firstVariable[':'] = new PathAttribute(':', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            firstVariable[';'] = new PathAttribute(';', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            firstVariable['<'] = new PathAttribute('<', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            firstVariable['='] = new PathAttribute('=', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            firstVariable['>'] = new PathAttribute('>', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            firstVariable['?'] = new PathAttribute('?', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            firstVariable['@'] = new PathAttribute('@', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            firstVariable['A'] = new PathAttribute('A', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            firstVariable['B'] = new PathAttribute('B', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            firstVariable['C'] = new PathAttribute('C', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            firstVariable['D'] = new PathAttribute('D', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            firstVariable['E'] = new PathAttribute('E', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            firstVariable['F'] = new PathAttribute('F', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            firstVariable['G'] = new PathAttribute('G', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            firstVariable['H'] = new PathAttribute('H', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            firstVariable['I'] = new PathAttribute('I', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            firstVariable['J'] = new PathAttribute('J', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            firstVariable['K'] = new PathAttribute('K', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            firstVariable['L'] = new PathAttribute('L', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            firstVariable['M'] = new PathAttribute('M', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            firstVariable['N'] = new PathAttribute('N', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            firstVariable['O'] = new PathAttribute('O', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            firstVariable['P'] = new PathAttribute('P', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            firstVariable['Q'] = new PathAttribute('Q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            firstVariable['R'] = new PathAttribute('R', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            firstVariable['S'] = new PathAttribute('S', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            firstVariable['T'] = new PathAttribute('T', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            firstVariable['U'] = new PathAttribute('U', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            firstVariable['V'] = new PathAttribute('V', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            firstVariable['W'] = new PathAttribute('W', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            firstVariable['X'] = new PathAttribute('X', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            firstVariable['Y'] = new PathAttribute('Y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            firstVariable['Z'] = new PathAttribute('Z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            firstVariable['['] = new PathAttribute('[', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            firstVariable['\\'] = new PathAttribute('\\', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            firstVariable[']'] = new PathAttribute(']', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            firstVariable['^'] = new PathAttribute('^', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            firstVariable['_'] = new PathAttribute('_', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            firstVariable['`'] = new PathAttribute('`', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            firstVariable['a'] = new PathAttribute('a', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            firstVariable['b'] = new PathAttribute('b', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            firstVariable['c'] = new PathAttribute('c', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            // The remaining keys lie outside the pair range and carry integers that differ from
            // their character codes; 'ð' is the entry the checksum reads for split markers and 'þ'
            // is the one startSymbol points at.
            firstVariable['ð'] = new PathAttribute('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            firstVariable['ú'] = new PathAttribute('ú', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            firstVariable['û'] = new PathAttribute('û', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            firstVariable['þ'] = new PathAttribute('þ', 105, new byte[] { 2, 1, 1, 2, 3, 2 });
            firstVariable['ÿ'] = new PathAttribute('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Returns null when checksums are off. Otherwise it returns one symbol chosen by a
        /// weighted sum: the start symbol's ExtractDisk counts once, then every symbol of the split
        /// data, each 'ð' marker included, adds its ExtractDisk times its 1-based position, and the
        /// total is taken mod 103.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                PathAttribute pathAttribute = firstVariable[startSymbol];
                int checkSum = pathAttribute.ExtractDisk;

                // The string is read through the virtual hook rather than the data field so a
                // subclass can checksum a different string; the split below must match
                // GetDataToEncode for the weights to line up with the encoded symbols.
                string dataForChecksum = GetDataForChecksum();

                // Collects the positions of every 'ð' in increasing order, because each search
                // starts one past the previous hit.
                System.Collections.Generic.List<int> ffIndex = new System.Collections.Generic.List<int>();
                int f = dataForChecksum.IndexOf('ð');
                while (f != -1)
                {
                    ffIndex.Add(f);
                    f = dataForChecksum.IndexOf('ð', f + 1);
                }

                string[] parts = null;

                // With no markers the whole string is one run. This includes the empty string,
                // which yields no pairs and leaves only the start symbol's value in the sum.
                if (ffIndex.Count == 0) parts = new string[] { dataForChecksum };
                else
                {
                    // Boundaries are a leading -1, each marker position and an end position. The
                    // characters strictly between two neighbouring boundaries form one run.
                    ffIndex.Insert(0, -1);
                    ffIndex.Add(dataForChecksum.Length);

                    System.Collections.Generic.List<string> partsTemp = new System.Collections.Generic.List<string>();
                    for (int r = 1; r < ffIndex.Count; r++)
                    {
                        // Example with "12ð345": the boundaries are -1, 2, 6. The first gap is 3,
                        // and minus one for the boundary it gives "12"; the second gap gives
                        // Substring(3, 3) = "345".
                        int length = ffIndex[r] - ffIndex[r - 1];
                        if (length > 0) length--;
                        string s = dataForChecksum.Substring(ffIndex[r - 1] + 1, length);
                        // Empty runs, from adjacent markers or a marker at either end, are
                        // dropped, so "ðð" gives just two "ff" entries.
                        if (s != "") partsTemp.Add(s);
                        // A marker placeholder follows every run except the last, which keeps
                        // markers and runs in their input order.
                        if (r < ffIndex.Count - 1)
                            partsTemp.Add("ff");
                    }
                    parts = partsTemp.ToArray();
                }

                // An odd-length run gets a leading '0' so it splits into whole pairs: "345"
                // becomes "0345" and is read as 03 and 45, not 34 and 5.
                for (int r = 0; r < parts.Length; r++)
                    if (parts[r].Length % 2 == 1)
                    {
                        if (parts[r] != "ff") parts[r] = '0' + parts[r];
                    }

                // Holds the position weight of the next symbol; it starts at 1 and rises once per
                // pair and once per marker.
                int sum = 1;
                for (int p = 0; p < parts.Length; p++)
                {
                    dataForChecksum = parts[p];
                    if (dataForChecksum == "ff")
                    {
                        pathAttribute = firstVariable['ð'];
                        checkSum += pathAttribute.ExtractDisk * sum;
                        sum++;
                    }
                    else
                    {
                        for (int i = 0; i < dataForChecksum.Length; i += 2)
                        {
                            string symbol = dataForChecksum.Substring(i, 2);
                            // Each pair parses to 0–99; a pair containing a non-digit makes
                            // int.Parse throw FormatException.
                            int value = int.Parse(symbol);
                            pathAttribute = firstVariable[(char)value];
                            if (pathAttribute != null) checkSum += pathAttribute.ExtractDisk * sum;
                            // The weight advances even when the lookup gives null, so later
                            // positions keep their count.
                            sum++;
                        }
                    }
                }

                // Trace for "12ð345": the parts "12", "ff", "0345" give ExtractDisk of 'þ' +
                // 1×'\x000C' + 2×'ð' + 3×'\x0003' + 4×'-', each taken from that key's entry. The
                // remainder mod 103 is then passed to GetSymbolByValue.
                checkSum = checkSum % 103;
                char checkSumSymbol = GetSymbolByValue(checkSum);
                return new char[] { checkSumSymbol };
            }
            return null;
        }

        /// <summary>
        /// The default hook returns the unchanged data field; overriding it changes only what the
        /// checksum sees, not what GetDataToEncode encodes.
        /// </summary>
        protected internal virtual string GetDataForChecksum()
        {
            return data;
        }

        /// <summary>
        /// Builds the string that gets encoded: each digit pair becomes the char whose code is the
        /// pair's value, and each 'ð' is kept as is. For example, "12ð345" becomes chars 12, 'ð',
        /// 3, 45, one symbol each.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder resultData = new System.Text.StringBuilder();

            string data = originalData;

            // The inner block limits the search cursor f to this scan.
            System.Collections.Generic.List<int> ffIndex = new System.Collections.Generic.List<int>();
            {
                int f = data.IndexOf('ð');
                while (f != -1)
                {
                    ffIndex.Add(f);
                    f = data.IndexOf('ð', f + 1);
                }
            }

            string[] parts = null;

            // Uses the same split, drop and padding rules as GetCheckSumSymbols; changing one
            // without the other desynchronizes the check symbol.
            if (ffIndex.Count == 0) parts = new string[] { data };
            else
            {
                ffIndex.Insert(0, -1);
                ffIndex.Add(data.Length);

                System.Collections.Generic.List<string> partsTemp = new System.Collections.Generic.List<string>();
                for (int r = 1; r < ffIndex.Count; r++)
                {
                    int length = ffIndex[r] - ffIndex[r - 1];
                    if (length > 0) length--;
                    string s = data.Substring(ffIndex[r - 1] + 1, length);
                    if (s != "") partsTemp.Add(s);
                    if (r < ffIndex.Count - 1)
                        partsTemp.Add("ff");
                }
                parts = partsTemp.ToArray();
            }

            for (int r = 0; r < parts.Length; r++)
                if (parts[r].Length % 2 == 1)
                {
                    if (parts[r] != "ff") parts[r] = '0' + parts[r];
                }

            for (int p = 0; p < parts.Length; p++)
            {
                data = parts[p];
                if (data == "ff")
                {
                    resultData.Append('ð');
                }
                else
                {
                    for (int i = 0; i < data.Length; i += 2)
                    {
                        string symbol = data.Substring(i, 2);
                        int value = int.Parse(symbol);
                        // The cast gives a key in the 0–99 range that Initialize filled.
                        resultData.Append((char)value);
                    }
                }
            }

            return resultData.ToString();
        }
    }
}
