/*
 * Encodes digit strings as Code128C bar patterns by filling the symbol table inherited from
 * PdfCode128Barcode and overriding how data turns into symbols and how the check symbol is
 * computed. Initialize sets containerMap, startSymbol and allowedSymbols, which both other methods
 * read. GetDataToEncode splits the input at each TwoNumbersOn4Digits marker, pads odd-length digit
 * runs with a leading zero, and turns every digit pair into the char whose code equals that pair's
 * number. GetCheckSumSymbols repeats the same split on the string from GetDataForChecksum, so both
 * copies of the splitting code must change together or the check symbol stops matching the drawn
 * symbols.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Implements drawing of a barcodes using Code128C specification.
    /// </summary>
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Key of the start entry in containerMap; Initialize gives it value 105, which seeds the
        /// checksum sum.
        /// </summary>
        internal const char CodeSetStart = 'þ';
        /// <summary>
        /// Key of a containerMap entry with value 101; nothing in this class emits it.
        /// </summary>
        internal const char CodeSetSwitchToA = 'ú';
        /// <summary>
        /// Key of a containerMap entry with value 100; nothing in this class emits it.
        /// </summary>
        internal const char CodeSetSwitchToB = 'û';
        /// <summary>
        /// Marker char that may appear in the input; both GetDataToEncode and GetCheckSumSymbols
        /// split the digits around it and keep it as its own symbol, which has value 102.
        /// </summary>
        internal const char TwoNumbersOn4Digits = 'ð';

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128CBarcode"/> class.
        /// </summary>
        public PdfCode128CBarcode()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfCode128CBarcode"/> class with a specified data.
        /// </summary>
        /// <param name="data">A bar code data.</param>
        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }

        #region Methods

        /// <summary>
        /// Initializes a class.
        /// </summary>
        protected override void Initialize()
        {
            // The base setup runs first so the assignments below replace whatever the base put in
            // startSymbol, allowedSymbols and the map entries.
            base.Initialize();

            // GetCheckSumSymbols reads the map entry for this key, so the start entry added below
            // must keep the same key.
            startSymbol = CodeSetStart;

            // Only decimal digits are listed, because GetDataToEncode parses the input two
            // characters at a time with int.Parse.
            allowedSymbols = "0123456789";

            // Bar and Space widths representing 6 Elements:
            containerMap['\u0000'] = new VectorHelper('\u0000', 0, new byte[6] { 2, 1, 2, 2, 2, 2 });
            containerMap['\u0001'] = new VectorHelper('\u0001', 1, new byte[6] { 2, 2, 2, 1, 2, 2 });
            containerMap['\u0002'] = new VectorHelper('\u0002', 2, new byte[6] { 2, 2, 2, 2, 2, 1 });
            containerMap['\u0003'] = new VectorHelper('\u0003', 3, new byte[6] { 1, 2, 1, 2, 2, 3 });
            containerMap['\u0004'] = new VectorHelper('\u0004', 4, new byte[6] { 1, 2, 1, 3, 2, 2 });
            containerMap['\u0005'] = new VectorHelper('\u0005', 5, new byte[6] { 1, 3, 1, 2, 2, 2 });
            containerMap['\u0006'] = new VectorHelper('\u0006', 6, new byte[6] { 1, 2, 2, 2, 1, 3 });
            containerMap['\u0007'] = new VectorHelper('\u0007', 7, new byte[6] { 1, 2, 2, 3, 1, 2 });
            containerMap['\u0008'] = new VectorHelper('\u0008', 8, new byte[6] { 1, 3, 2, 2, 1, 2 });
            containerMap['\u0009'] = new VectorHelper('\u0009', 9, new byte[6] { 2, 2, 1, 2, 1, 3 });
            containerMap['\u000A'] = new VectorHelper('\u000A', 10, new byte[6] { 2, 2, 1, 3, 1, 2 });
            containerMap['\u000B'] = new VectorHelper('\u000B', 11, new byte[6] { 2, 3, 1, 2, 1, 2 });
            containerMap['\u000C'] = new VectorHelper('\u000C', 12, new byte[6] { 1, 1, 2, 2, 3, 2 });
            containerMap['\u000D'] = new VectorHelper('\u000D', 13, new byte[6] { 1, 2, 2, 1, 3, 2 });
            containerMap['\u000E'] = new VectorHelper('\u000E', 14, new byte[6] { 1, 2, 2, 2, 3, 1 });
            containerMap['\u000F'] = new VectorHelper('\u000F', 15, new byte[6] { 1, 1, 3, 2, 2, 2 });
            containerMap['\u0010'] = new VectorHelper('\u0010', 16, new byte[6] { 1, 2, 3, 1, 2, 2 });
            containerMap['\u0011'] = new VectorHelper('\u0011', 17, new byte[6] { 1, 2, 3, 2, 2, 1 });
            containerMap['\u0012'] = new VectorHelper('\u0012', 18, new byte[6] { 2, 2, 3, 2, 1, 1 });
            containerMap['\u0013'] = new VectorHelper('\u0013', 19, new byte[6] { 2, 2, 1, 1, 3, 2 });
            containerMap['\u0014'] = new VectorHelper('\u0014', 20, new byte[6] { 2, 2, 1, 2, 3, 1 });
            containerMap['\u0015'] = new VectorHelper('\u0015', 21, new byte[6] { 2, 1, 3, 2, 1, 2 });
            containerMap['\u0016'] = new VectorHelper('\u0016', 22, new byte[6] { 2, 2, 3, 1, 1, 2 });
            containerMap['\u0017'] = new VectorHelper('\u0017', 23, new byte[6] { 3, 1, 2, 1, 3, 1 });
            containerMap['\u0018'] = new VectorHelper('\u0018', 24, new byte[6] { 3, 1, 1, 2, 2, 2 });
            containerMap['\u0019'] = new VectorHelper('\u0019', 25, new byte[6] { 3, 2, 1, 1, 2, 2 });
            containerMap['\u001A'] = new VectorHelper('\u001A', 26, new byte[6] { 3, 2, 1, 2, 2, 1 });
            containerMap['\u001B'] = new VectorHelper('\u001B', 27, new byte[6] { 3, 1, 2, 2, 1, 2 });
            containerMap['\u001C'] = new VectorHelper('\u001C', 28, new byte[6] { 3, 2, 2, 1, 1, 2 });
            containerMap['\u001D'] = new VectorHelper('\u001D', 29, new byte[6] { 3, 2, 2, 2, 1, 1 });
            containerMap['\u001E'] = new VectorHelper('\u001E', 30, new byte[6] { 2, 1, 2, 1, 2, 3 });
            containerMap['\u001F'] = new VectorHelper('\u001F', 31, new byte[6] { 2, 1, 2, 3, 2, 1 });
            containerMap['\u0020'] = new VectorHelper('\u0020', 32, new byte[6] { 2, 3, 2, 1, 2, 1 });
            containerMap['\u0021'] = new VectorHelper('\u0021', 33, new byte[6] { 1, 1, 1, 3, 2, 3 });
            containerMap['\u0022'] = new VectorHelper('\u0022', 34, new byte[6] { 1, 3, 1, 1, 2, 3 });
            containerMap['\u0023'] = new VectorHelper('\u0023', 35, new byte[6] { 1, 3, 1, 3, 2, 1 });
            containerMap['\u0024'] = new VectorHelper('\u0024', 36, new byte[6] { 1, 1, 2, 3, 1, 3 });
            containerMap['\u0025'] = new VectorHelper('\u0025', 37, new byte[6] { 1, 3, 2, 1, 1, 3 });
            containerMap['\u0026'] = new VectorHelper('\u0026', 38, new byte[6] { 1, 3, 2, 3, 1, 1 });
            containerMap['\u0027'] = new VectorHelper('\u0027', 39, new byte[6] { 2, 1, 1, 3, 1, 3 });
            containerMap['\u0028'] = new VectorHelper('\u0028', 40, new byte[6] { 2, 3, 1, 1, 1, 3 });
            containerMap['\u0029'] = new VectorHelper('\u0029', 41, new byte[6] { 2, 3, 1, 3, 1, 1 });
            containerMap['\u002A'] = new VectorHelper('\u002A', 42, new byte[6] { 1, 1, 2, 1, 3, 3 });
            containerMap['\u002B'] = new VectorHelper('\u002B', 43, new byte[6] { 1, 1, 2, 3, 3, 1 });
            containerMap['\u002C'] = new VectorHelper('\u002C', 44, new byte[6] { 1, 3, 2, 1, 3, 1 });
            containerMap['\u002D'] = new VectorHelper('\u002D', 45, new byte[6] { 1, 1, 3, 1, 2, 3 });
            containerMap['\u002E'] = new VectorHelper('\u002E', 46, new byte[6] { 1, 1, 3, 3, 2, 1 });
            containerMap['\u002F'] = new VectorHelper('\u002F', 47, new byte[6] { 1, 3, 3, 1, 2, 1 });
            containerMap['\u0030'] = new VectorHelper('\u0030', 48, new byte[6] { 3, 1, 3, 1, 2, 1 });
            containerMap['\u0031'] = new VectorHelper('\u0031', 49, new byte[6] { 2, 1, 1, 3, 3, 1 });
            containerMap['\u0032'] = new VectorHelper('\u0032', 50, new byte[6] { 2, 3, 1, 1, 3, 1 });
            containerMap['\u0033'] = new VectorHelper('\u0033', 51, new byte[6] { 2, 1, 3, 1, 1, 3 });
            containerMap['\u0034'] = new VectorHelper('\u0034', 52, new byte[6] { 2, 1, 3, 3, 1, 1 });
            containerMap['\u0035'] = new VectorHelper('\u0035', 53, new byte[6] { 2, 1, 3, 1, 3, 1 });
            containerMap['\u0036'] = new VectorHelper('\u0036', 54, new byte[6] { 3, 1, 1, 1, 2, 3 });
            containerMap['\u0037'] = new VectorHelper('\u0037', 55, new byte[6] { 3, 1, 1, 3, 2, 1 });
            containerMap['\u0038'] = new VectorHelper('\u0038', 56, new byte[6] { 3, 3, 1, 1, 2, 1 });
            containerMap['\u0039'] = new VectorHelper('\u0039', 57, new byte[6] { 3, 1, 2, 1, 1, 3 });
            containerMap['\u003A'] = new VectorHelper('\u003A', 58, new byte[6] { 3, 1, 2, 3, 1, 1 });
            containerMap['\u003B'] = new VectorHelper('\u003B', 59, new byte[6] { 3, 3, 2, 1, 1, 1 });
            containerMap['\u003C'] = new VectorHelper('\u003C', 60, new byte[6] { 3, 1, 4, 1, 1, 1 });
            containerMap['\u003D'] = new VectorHelper('\u003D', 61, new byte[6] { 2, 2, 1, 4, 1, 1 });
            containerMap['\u003E'] = new VectorHelper('\u003E', 62, new byte[6] { 4, 3, 1, 1, 1, 1 });
            containerMap['\u003F'] = new VectorHelper('\u003F', 63, new byte[6] { 1, 1, 1, 2, 2, 4 });
            containerMap['\u0040'] = new VectorHelper('\u0040', 64, new byte[6] { 1, 1, 1, 4, 2, 2 });
            containerMap['\u0041'] = new VectorHelper('\u0041', 65, new byte[6] { 1, 2, 1, 1, 2, 4 });
            containerMap['\u0042'] = new VectorHelper('\u0042', 66, new byte[6] { 1, 2, 1, 4, 2, 1 });
            containerMap['\u0043'] = new VectorHelper('\u0043', 67, new byte[6] { 1, 4, 1, 1, 2, 2 });
            containerMap['\u0044'] = new VectorHelper('\u0044', 68, new byte[6] { 1, 4, 1, 2, 2, 1 });
            containerMap['\u0045'] = new VectorHelper('\u0045', 69, new byte[6] { 1, 1, 2, 2, 1, 4 });
            containerMap['\u0046'] = new VectorHelper('\u0046', 70, new byte[6] { 1, 1, 2, 4, 1, 2 });
            containerMap['\u0047'] = new VectorHelper('\u0047', 71, new byte[6] { 1, 2, 2, 1, 1, 4 });
            containerMap['\u0048'] = new VectorHelper('\u0048', 72, new byte[6] { 1, 2, 2, 4, 1, 1 });
            containerMap['\u0049'] = new VectorHelper('\u0049', 73, new byte[6] { 1, 4, 2, 1, 1, 2 });
            containerMap['\u004A'] = new VectorHelper('\u004A', 74, new byte[6] { 1, 4, 2, 2, 1, 1 });
            containerMap['\u004B'] = new VectorHelper('\u004B', 75, new byte[6] { 2, 4, 1, 2, 1, 1 });
            containerMap['\u004C'] = new VectorHelper('\u004C', 76, new byte[6] { 2, 2, 1, 1, 1, 4 });
            containerMap['\u004D'] = new VectorHelper('\u004D', 77, new byte[6] { 4, 1, 3, 1, 1, 1 });
            containerMap['\u004E'] = new VectorHelper('\u004E', 78, new byte[6] { 2, 4, 1, 1, 1, 2 });
            containerMap['\u004F'] = new VectorHelper('\u004F', 79, new byte[6] { 1, 3, 4, 1, 1, 1 });
            containerMap['\u0050'] = new VectorHelper('\u0050', 80, new byte[6] { 1, 1, 1, 2, 4, 2 });
            containerMap['\u0051'] = new VectorHelper('\u0051', 81, new byte[6] { 1, 2, 1, 1, 4, 2 });
            containerMap['\u0052'] = new VectorHelper('\u0052', 82, new byte[6] { 1, 2, 1, 2, 4, 1 });
            containerMap['\u0053'] = new VectorHelper('\u0053', 83, new byte[6] { 1, 1, 4, 2, 1, 2 });
            containerMap['\u0054'] = new VectorHelper('\u0054', 84, new byte[6] { 1, 2, 4, 1, 1, 2 });
            containerMap['\u0055'] = new VectorHelper('\u0055', 85, new byte[6] { 1, 2, 4, 2, 1, 1 });
            containerMap['\u0056'] = new VectorHelper('\u0056', 86, new byte[6] { 4, 1, 1, 2, 1, 2 });
            containerMap['\u0057'] = new VectorHelper('\u0057', 87, new byte[6] { 4, 2, 1, 1, 1, 2 });
            containerMap['\u0058'] = new VectorHelper('\u0058', 88, new byte[6] { 4, 2, 1, 2, 1, 1 });
            containerMap['\u0059'] = new VectorHelper('\u0059', 89, new byte[6] { 2, 1, 2, 1, 4, 1 });
            containerMap['\u005A'] = new VectorHelper('\u005A', 90, new byte[6] { 2, 1, 4, 1, 2, 1 });
            containerMap['\u005B'] = new VectorHelper('\u005B', 91, new byte[6] { 4, 1, 2, 1, 2, 1 });
            containerMap['\u005C'] = new VectorHelper('\u005C', 92, new byte[6] { 1, 1, 1, 1, 4, 3 });
            containerMap['\u005D'] = new VectorHelper('\u005D', 93, new byte[6] { 1, 1, 1, 3, 4, 1 });
            containerMap['\u005E'] = new VectorHelper('\u005E', 94, new byte[6] { 1, 3, 1, 1, 4, 1 });
            containerMap['\u005F'] = new VectorHelper('\u005F', 95, new byte[6] { 1, 1, 4, 1, 1, 3 });
            containerMap['\u0060'] = new VectorHelper('\u0060', 96, new byte[6] { 1, 1, 4, 3, 1, 1 });
            containerMap['\u0061'] = new VectorHelper('\u0061', 97, new byte[6] { 4, 1, 1, 1, 1, 3 });
            containerMap['\u0062'] = new VectorHelper('\u0062', 98, new byte[6] { 4, 1, 1, 3, 1, 1 });
            containerMap['\u0063'] = new VectorHelper('\u0063', 99, new byte[6] { 1, 1, 3, 1, 4, 1 });
            // Value 102 is what GetCheckSumSymbols adds, weighted by position, each time the
            // marker occurs in the data.
            containerMap['ð'] = new VectorHelper('ð', 102, new byte[6] { 4, 1, 1, 1, 3, 1 });
            containerMap['ú'] = new VectorHelper('ú', 101, new byte[6] { 3, 1, 1, 1, 4, 1 });
            containerMap['û'] = new VectorHelper('û', 100, new byte[6] { 1, 1, 4, 1, 3, 1 });
            // Start entry; its value 105 is the initial checksum before any data symbol is added.
            containerMap['þ'] = new VectorHelper('þ', 105, new byte[6] { 2, 1, 1, 2, 3, 2 });
            // The only entry with seven widths and a value of -1; the methods in this class never
            // look it up.
            containerMap['ÿ'] = new VectorHelper('ÿ', -1, new byte[7] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets check sum symbols.
        /// </summary>
        /// <returns>An array of chars.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // When checksums are off the method skips all work and returns null rather than an
            // empty array.
            if (enableCheckSum)
            {
                // The start symbol contributes its value with weight 1 and is not counted in the
                // position index used below.
                VectorHelper helper = containerMap[startSymbol];
                int checksum = helper.ConnectPath;

                // Read through a virtual method so a subclass can checksum a different string than
                // the stored data.
                string dataToCheckSum = GetDataForChecksum();

                // Collects every index of the marker, scanning forward from one past the previous
                // hit so adjacent markers are each found once.
                List<int> zeroOnTwoPositionList = new List<int>();
                int currentIndex = dataToCheckSum.IndexOf(TwoNumbersOn4Digits);

                while (currentIndex != -1)
                {
                    zeroOnTwoPositionList.Add(currentIndex);
                    currentIndex = dataToCheckSum.IndexOf(TwoNumbersOn4Digits, currentIndex + 1);
                }

                string[] numbersToDraw = null;

                // With no marker the whole string is one digit run.
                if (zeroOnTwoPositionList.Count == 0)
                {
                    numbersToDraw = new string[] { dataToCheckSum };
                }
                else
                {
                    // Adding 0 in front and the length at the end lets the loop treat each gap
                    // between neighbouring entries as one run. For "ð12345" the list becomes [0,
                    // 0, 6].
                    zeroOnTwoPositionList.Insert(0, 0);
                    zeroOnTwoPositionList.Add(dataToCheckSum.Length);

                    List<string> dataSubStrings = new List<string>();

                    for (int i = 1; i < zeroOnTwoPositionList.Count; i++)
                    {
                        // The gap minus one is the run length, since the run starts one char after
                        // the left boundary; a gap of 0, as with a marker at index 0, stays 0.
                        int length = zeroOnTwoPositionList[i] - zeroOnTwoPositionList[i - 1];

                        if (length > 0)
                        {
                            length--;
                        }

                        // Tracing [0, 0, 6] over "ð12345": i=1 gives Substring(1, 0), empty and
                        // skipped, then a marker; i=2 gives Substring(1, 5) = "12345". Result is
                        // ["ð", "12345"].
                        string numbers = dataToCheckSum.Substring(zeroOnTwoPositionList[i - 1] + 1, length);

                        if (numbers != string.Empty)
                        {
                            dataSubStrings.Add(numbers);
                        }

                        // A marker is re-inserted after every run except the last, since the final
                        // boundary is the string end, not a marker.
                        if (i < zeroOnTwoPositionList.Count - 1)
                        {
                            dataSubStrings.Add(TwoNumbersOn4Digits.ToString());
                        }
                    }

                    numbersToDraw = dataSubStrings.ToArray();
                }

                // Every digit run must have even length for pairing, so "12345" becomes "012345";
                // the single-char marker string is odd but must stay unchanged.
                for (int i = 0; i < numbersToDraw.Length; i++)
                {
                    if (numbersToDraw[i].Length % 2 == 1)
                    {
                        if (numbersToDraw[i] != TwoNumbersOn4Digits.ToString())
                            numbersToDraw[i] = "0" + numbersToDraw[i];
                    }
                }

                // Position weights start at 1 for the first symbol after the start symbol and rise
                // by one for each emitted symbol, marker or pair.
                int index = 1;

                for (int i = 0; i < numbersToDraw.Length; i++)
                {
                    dataToCheckSum = numbersToDraw[i];

                    // A marker counts as one symbol of value 102 at the current position, then the
                    // loop moves on without pairing.
                    if (dataToCheckSum == TwoNumbersOn4Digits.ToString())
                    {
                        helper = containerMap[TwoNumbersOn4Digits];
                        checksum += helper.ConnectPath * index;
                        index++;
                        continue;
                    }

                    for (int j = 0; j < dataToCheckSum.Length; j += 2)
                    {
                        // int.Parse throws FormatException if the two chars are not digits; valid
                        // pairs give 0 to 99, which are the keys filled in Initialize.
                        int value = int.Parse(dataToCheckSum.Substring(j, 2));
                        helper = containerMap[(char)value];

                        // If the lookup yields null the value is not added, but the index below
                        // still advances so later positions keep their weights.
                        if (helper != null)
                        {
                            checksum += helper.ConnectPath * index;
                        }

                        // Example for ["ð", "012345"]: 105 + 102·1 + 1·2 + 23·3 + 45·4 = 458.
                        index++;
                    }
                }

                // Continuing the example, 458 % 103 = 46; the sum is non-negative here, so the
                // result lies in 0 to 102.
                checksum = checksum % 103;

                // The base class maps the numeric check value back to a symbol char for drawing.
                char checkSumSymbol = GetSymbolByValue(checksum);

                return new char[1] { checkSumSymbol };
            }

            // Null signals no check symbol at all when checksums are disabled.
            return null;
        }

        /// <summary>
        /// Gets data to calculate check sum.
        /// </summary>
        /// <returns>A string.</returns>
        protected internal virtual string GetDataForChecksum()
        {
            // Returns the stored field unchanged; overriding this changes only the checksum input,
            // not what GetDataToEncode receives.
            return data;
        }

        /// <summary>
        /// Gets data to encode.
        /// </summary>
        /// <param name="originalData">An original data.</param>
        /// <returns>A string in which each pair of digits is encoded as one symbol and the TwoNumbersOn4Digits symbol is kept.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Collects one char per encoded symbol: each digit pair as the char with that number's
            // code, and each marker as itself.
            StringBuilder sb = new StringBuilder();

            string data = originalData;

            // Same marker scan as in GetCheckSumSymbols; the two must split identically so the
            // checksum positions match the encoded symbols.
            List<int> zeroOnTwoPositionList = new List<int>();
            int currentIndex = data.IndexOf(TwoNumbersOn4Digits);

            while (currentIndex != -1)
            {
                zeroOnTwoPositionList.Add(currentIndex);
                currentIndex = data.IndexOf(TwoNumbersOn4Digits, currentIndex + 1);
            }

            string[] numbersToDraw = null;

            // With no marker the whole input is one digit run, so "123" becomes ["123"].
            if (zeroOnTwoPositionList.Count == 0)
            {
                numbersToDraw = new string[] { data };
            }
            else
            {
                // Boundary sentinels: the 0 in front lets the first run start at index 1, which
                // lines up when the input begins with a marker.
                zeroOnTwoPositionList.Insert(0, 0);
                zeroOnTwoPositionList.Add(data.Length);

                List<string> dataSubStrings = new List<string>();

                for (int i = 1; i < zeroOnTwoPositionList.Count; i++)
                {
                    int length = zeroOnTwoPositionList[i] - zeroOnTwoPositionList[i - 1];

                    if (length > 0)
                    {
                        length--;
                    }

                    // Runs are taken between boundaries and empty ones dropped, so adjacent
                    // markers produce consecutive marker strings with nothing between them.
                    string numbers = data.Substring(zeroOnTwoPositionList[i - 1] + 1, length);

                    if (numbers != string.Empty)
                    {
                        dataSubStrings.Add(numbers);
                    }

                    if (i < zeroOnTwoPositionList.Count - 1)
                    {
                        dataSubStrings.Add(TwoNumbersOn4Digits.ToString());
                    }
                }

                numbersToDraw = dataSubStrings.ToArray();
            }

            // Pads odd runs with a leading zero, so "123" becomes "0123" and is encoded as pairs
            // 01 and 23; the marker string is left as is.
            for (int i = 0; i < numbersToDraw.Length; i++)
            {
                if (numbersToDraw[i].Length % 2 == 1)
                {
                    if (numbersToDraw[i] != TwoNumbersOn4Digits.ToString())
                        numbersToDraw[i] = "0" + numbersToDraw[i];
                }
            }

            // The runs and markers are emitted in their original order, which is also the order
            // the checksum weights them.
            for (int i = 0; i < numbersToDraw.Length; i++)
            {
                data = numbersToDraw[i];

                // The marker is copied through unchanged and becomes its own containerMap lookup
                // when drawn.
                if (data == TwoNumbersOn4Digits.ToString())
                {
                    sb.Append(TwoNumbersOn4Digits);
                    continue;
                }

                for (int j = 0; j < data.Length; j += 2)
                {
                    int value = int.Parse(data.Substring(j, 2));

                    sb.Append((char)value);
                }
            }

            // For "ð12345" the result is 'ð' followed by the chars with codes 1, 23 and 45, one
            // per symbol to draw.
            return sb.ToString();
        }

        #endregion
    }
}
