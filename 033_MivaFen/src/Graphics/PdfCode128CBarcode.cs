/*
 * Turns numeric text into Code 128 set C symbols and computes their check symbol. Initialize fills
 * filterEnabled with one entry per pair value 00–99, plus entries for 'ð', the two constants
 * below, 'þ' and 'ÿ'. GetDataToEncode splits the text at each 'ð', keeps every 'ð' as its own
 * symbol, left-pads each odd-length digit run with '0', and emits one char per digit pair.
 * GetCheckSumSymbols repeats that splitting and padding so that its position weights follow the
 * same symbol sequence. It then reads startSymbol and the table entries that Initialize sets up.
 */
using System.Collections.Generic;
using System.Text;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 128 Type C barcode.
    /// </summary>
    /// <example>
    ///    <code>
    /// <Language name="csharp" prettyname="C#" default="true">
    /// <![CDATA[
    /// PdfCode128CBarcode barcode = new PdfCode128CBarcode();
    /// barcode.Data = "1234567890";
    /// 
    /// ]]>
    /// </Language>
    /// <Language name="visualbasic" prettyname="Visual Basic (.NET)">
    /// <![CDATA[
    /// Dim barcode As New PdfCode128CBarcode()
    /// barcode.Data = "1234567890"
    /// 
    /// ]]>
    /// </Language>
    ///    </code>
    /// </example>
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Key under which Initialize stores the table entry built with value 101; internal so
        /// other code can refer to the same key.
        /// </summary>
        internal const char activeNode = 'ú';
        /// <summary>
        /// Key under which Initialize stores the table entry built with value 100.
        /// </summary>
        internal const char handlerCollection = 'û';

        /// <summary>
        /// Initializes a new instance of PdfCode128CBarcode class 
        /// that can be added to a pdf path and written to a document.
        /// </summary>
        public PdfCode128CBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of PdfCode128CBarcode class with the specified data to encode
        /// that can be added to a pdf path and written to a document.
        /// </summary>
        /// <param name="data">String containing data to encode.</param>
        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
            // Runs first so that any startSymbol, allowedSymbols or table entries the base sets up
            // are replaced by the assignments below.
            base.Initialize();

            // The start symbol's table entry supplies the starting sum in GetCheckSumSymbols,
            // where it is added with weight 1.
            startSymbol = 'þ';

            // Digits plus the 'ð' separator; GetDataToEncode treats any 'ð' as a boundary between
            // digit runs rather than as part of a digit pair.
            allowedSymbols = "0123456789" + 'ð';

            // Keys '\x0000' through '\x0063' match the char values GetDataToEncode produces from
            // the pairs "00" through "99". For these entries, the second argument equals the key's
            // numeric value.
            filterEnabled['\x0000'] = new PaneConverter('\x0000', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            filterEnabled['\x0001'] = new PaneConverter('\x0001', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            filterEnabled['\x0002'] = new PaneConverter('\x0002', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            filterEnabled['\x0003'] = new PaneConverter('\x0003', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            filterEnabled['\x0004'] = new PaneConverter('\x0004', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            filterEnabled['\x0005'] = new PaneConverter('\x0005', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            filterEnabled['\x0006'] = new PaneConverter('\x0006', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            filterEnabled['\x0007'] = new PaneConverter('\x0007', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            filterEnabled['\x0008'] = new PaneConverter('\x0008', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            filterEnabled['\x0009'] = new PaneConverter('\x0009', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            filterEnabled['\x000A'] = new PaneConverter('\x000A', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            filterEnabled['\x000B'] = new PaneConverter('\x000B', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            filterEnabled['\x000C'] = new PaneConverter('\x000C', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            filterEnabled['\x000D'] = new PaneConverter('\x000D', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            filterEnabled['\x000E'] = new PaneConverter('\x000E', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            filterEnabled['\x000F'] = new PaneConverter('\x000F', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            filterEnabled['\x0010'] = new PaneConverter('\x0010', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            filterEnabled['\x0011'] = new PaneConverter('\x0011', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            filterEnabled['\x0012'] = new PaneConverter('\x0012', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            filterEnabled['\x0013'] = new PaneConverter('\x0013', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            filterEnabled['\x0014'] = new PaneConverter('\x0014', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            filterEnabled['\x0015'] = new PaneConverter('\x0015', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            filterEnabled['\x0016'] = new PaneConverter('\x0016', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            filterEnabled['\x0017'] = new PaneConverter('\x0017', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            filterEnabled['\x0018'] = new PaneConverter('\x0018', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            filterEnabled['\x0019'] = new PaneConverter('\x0019', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            filterEnabled['\x001A'] = new PaneConverter('\x001A', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            filterEnabled['\x001B'] = new PaneConverter('\x001B', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            filterEnabled['\x001C'] = new PaneConverter('\x001C', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            filterEnabled['\x001D'] = new PaneConverter('\x001D', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            filterEnabled['\x001E'] = new PaneConverter('\x001E', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            filterEnabled['\x001F'] = new PaneConverter('\x001F', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            filterEnabled['\x0020'] = new PaneConverter('\x0020', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            filterEnabled['\x0021'] = new PaneConverter('\x0021', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            filterEnabled['\x0022'] = new PaneConverter('\x0022', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            filterEnabled['\x0023'] = new PaneConverter('\x0023', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            filterEnabled['\x0024'] = new PaneConverter('\x0024', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            filterEnabled['\x0025'] = new PaneConverter('\x0025', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            filterEnabled['\x0026'] = new PaneConverter('\x0026', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            filterEnabled['\x0027'] = new PaneConverter('\x0027', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            filterEnabled['\x0028'] = new PaneConverter('\x0028', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            filterEnabled['\x0029'] = new PaneConverter('\x0029', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            filterEnabled['\x002A'] = new PaneConverter('\x002A', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            filterEnabled['\x002B'] = new PaneConverter('\x002B', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            filterEnabled['\x002C'] = new PaneConverter('\x002C', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            filterEnabled['\x002D'] = new PaneConverter('\x002D', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            filterEnabled['\x002E'] = new PaneConverter('\x002E', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            filterEnabled['\x002F'] = new PaneConverter('\x002F', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            filterEnabled['\x0030'] = new PaneConverter('\x0030', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            filterEnabled['\x0031'] = new PaneConverter('\x0031', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            filterEnabled['\x0032'] = new PaneConverter('\x0032', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            filterEnabled['\x0033'] = new PaneConverter('\x0033', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            filterEnabled['\x0034'] = new PaneConverter('\x0034', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            filterEnabled['\x0035'] = new PaneConverter('\x0035', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            filterEnabled['\x0036'] = new PaneConverter('\x0036', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            filterEnabled['\x0037'] = new PaneConverter('\x0037', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            filterEnabled['\x0038'] = new PaneConverter('\x0038', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            filterEnabled['\x0039'] = new PaneConverter('\x0039', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            filterEnabled['\x003A'] = new PaneConverter('\x003A', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            filterEnabled['\x003B'] = new PaneConverter('\x003B', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            filterEnabled['\x003C'] = new PaneConverter('\x003C', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            filterEnabled['\x003D'] = new PaneConverter('\x003D', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            filterEnabled['\x003E'] = new PaneConverter('\x003E', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            filterEnabled['\x003F'] = new PaneConverter('\x003F', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            filterEnabled['\x0040'] = new PaneConverter('\x0040', 64, new byte[] { 1, 1, 1, 4, 2, 2 });

            // The pair table continues without a gap up to value 99, so every two-digit pair has
            // an entry.
            filterEnabled['\x0041'] = new PaneConverter('\x0041', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            filterEnabled['\x0042'] = new PaneConverter('\x0042', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            filterEnabled['\x0043'] = new PaneConverter('\x0043', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            filterEnabled['\x0044'] = new PaneConverter('\x0044', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            filterEnabled['\x0045'] = new PaneConverter('\x0045', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            filterEnabled['\x0046'] = new PaneConverter('\x0046', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            filterEnabled['\x0047'] = new PaneConverter('\x0047', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            filterEnabled['\x0048'] = new PaneConverter('\x0048', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            filterEnabled['\x0049'] = new PaneConverter('\x0049', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            filterEnabled['\x004A'] = new PaneConverter('\x004A', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            filterEnabled['\x004B'] = new PaneConverter('\x004B', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            filterEnabled['\x004C'] = new PaneConverter('\x004C', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            filterEnabled['\x004D'] = new PaneConverter('\x004D', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            filterEnabled['\x004E'] = new PaneConverter('\x004E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            filterEnabled['\x004F'] = new PaneConverter('\x004F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            filterEnabled['\x0050'] = new PaneConverter('\x0050', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            filterEnabled['\x0051'] = new PaneConverter('\x0051', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            filterEnabled['\x0052'] = new PaneConverter('\x0052', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            filterEnabled['\x0053'] = new PaneConverter('\x0053', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            filterEnabled['\x0054'] = new PaneConverter('\x0054', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            filterEnabled['\x0055'] = new PaneConverter('\x0055', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            filterEnabled['\x0056'] = new PaneConverter('\x0056', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            filterEnabled['\x0057'] = new PaneConverter('\x0057', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            filterEnabled['\x0058'] = new PaneConverter('\x0058', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            filterEnabled['\x0059'] = new PaneConverter('\x0059', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            filterEnabled['\x005A'] = new PaneConverter('\x005A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            filterEnabled['\x005B'] = new PaneConverter('\x005B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            filterEnabled['\x005C'] = new PaneConverter('\x005C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            filterEnabled['\x005D'] = new PaneConverter('\x005D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            filterEnabled['\x005E'] = new PaneConverter('\x005E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            filterEnabled['\x005F'] = new PaneConverter('\x005F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            filterEnabled['\x0060'] = new PaneConverter('\x0060', 96, new byte[] { 1, 1, 4, 3, 1, 1 });

            // The last three pair entries end at '\x0063', the highest value that a two-digit pair
            // can parse to.
            filterEnabled['\x0061'] = new PaneConverter('\x0061', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            filterEnabled['\x0062'] = new PaneConverter('\x0062', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            filterEnabled['\x0063'] = new PaneConverter('\x0063', 99, new byte[] { 1, 1, 3, 1, 4, 1 });

            // Unlike the pair keys, 'ð' is looked up under its own char, both when it is copied
            // unchanged by GetDataToEncode and when it is weighted in GetCheckSumSymbols.
            filterEnabled['ð'] = new PaneConverter('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });

            // Stored under the constant keys rather than pair chars, so no digit pair from
            // GetDataToEncode can reach these two entries.
            filterEnabled[activeNode] = new PaneConverter(activeNode, 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            filterEnabled[handlerCollection] = new PaneConverter(handlerCollection, 100, new byte[] { 1, 1, 4, 1, 3, 1 });

            // This is the entry that GetCheckSumSymbols reads through startSymbol for the initial
            // sum.
            filterEnabled['þ'] = new PaneConverter('þ', 105, new byte[] { 2, 1, 1, 2, 3, 2 });
            // Unlike the other entries, this one has seven bytes and the value -1.
            // GetCheckSumSymbols here never looks it up, because it only reads startSymbol, 'ð'
            // and pair keys.
            filterEnabled['ÿ'] = new PaneConverter('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Gets the check sum symbols.
        /// </summary>
        /// <returns>
        /// Array containing cheksum symbols.
        /// </returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // When the checksum is disabled, the method returns null instead of an empty array.
            if (enableCheckSum)
            {
                // The sum starts from the start symbol's RebuildActivity with weight 1. Every
                // later symbol is weighted by its position, beginning at 1, as in the Code 128
                // check calculation.
                PaneConverter dataConverter = filterEnabled[startSymbol];
                int checksumIndex = dataConverter.RebuildActivity;
                // Goes through the virtual GetDataForChecksum rather than reading data directly,
                // so a subclass can checksum text that differs from what it validates.
                string dataForCheckSum = GetDataForChecksum();

                //Split data.
                List<int> splitIndex = new List<int>();
                // Collects the index of every 'ð'. Searching again from index + 1 also finds
                // adjacent separators.
                int index = dataForCheckSum.IndexOf('ð');
                while (index != -1)
                {
                    splitIndex.Add(index);
                    index = dataForCheckSum.IndexOf('ð', index + 1);
                }

                // The split below mirrors GetDataToEncode step for step. Weights only line up with
                // the encoded symbols while the two stay identical.
                string[] splitedData = null;

                // If there is no separator, the whole text is one run. An empty text gives one
                // empty run, which adds nothing to the sum.
                if (splitIndex.Count == 0)
                {
                    splitedData = new string[] { dataForCheckSum };
                }
                else
                {
                    // The sentinels -1 and Length let every run, including the first and last, be
                    // cut between two neighbouring entries. For example, "12ð345" gives [-1, 2,
                    // 6].
                    splitIndex.Insert(0, -1);
                    splitIndex.Add(dataForCheckSum.Length);

                    List<string> splitedDataTemp = new List<string>();
                    for (int i = 1; i < splitIndex.Count; i++)
                    {
                        // Subtracting one drops the separator itself from the distance. For
                        // "12ð345", the runs are Substring(0, 2) = "12" and Substring(3, 3) =
                        // "345".
                        int length = splitIndex[i] - splitIndex[i - 1];
                        if (length > 0)
                        {
                            length--;
                        }

                        string dataPart = dataForCheckSum.Substring(splitIndex[i - 1] + 1, length);

                        // Empty runs, from a leading or trailing 'ð' or from adjacent ones, are
                        // dropped. Their separators are still kept, so "ðð" becomes ["ð", "ð"].
                        if (dataPart != string.Empty)
                        {
                            splitedDataTemp.Add(dataPart);
                        }

                        // A separator goes after every run except the last, so each 'ð' in the
                        // input appears exactly once, in its original order.
                        if (i < splitIndex.Count - 1)
                        {
                            splitedDataTemp.Add("ð");
                        }
                    }

                    splitedData = splitedDataTemp.ToArray();
                }

                for (int i = 0; i < splitedData.Length; i++)
                {
                    // Odd-length runs get a leading '0' so that they split into whole pairs; "345"
                    // becomes "0345", which gives pairs 03 and 45. A lone "ð" is also odd length,
                    // so it is excluded from the padding.
                    if (splitedData[i].Length % 2 == 1)
                    {
                        if (splitedData[i] != "ð")
                        {
                            splitedData[i] = "0" + splitedData[i];
                        }
                    }
                }

                // multyIndex is the position weight of the next symbol after the start symbol.
                int multyIndex = 1;
                for (int i = 0; i < splitedData.Length; i++)
                {
                    dataForCheckSum = splitedData[i];

                    // A separator counts as one symbol. It adds its entry's RebuildActivity times
                    // the current weight and takes one position.
                    if (dataForCheckSum == "ð")
                    {
                        dataConverter = filterEnabled['ð'];
                        checksumIndex += dataConverter.RebuildActivity * multyIndex;
                        multyIndex++;
                    }
                    else
                    {
                        // Each two-digit pair is one symbol. For ["12", "ð", "0345"], the weights
                        // are 12→1, ð→2, 03→3 and 45→4.
                        for (int j = 0; j < dataForCheckSum.Length; j = j + 2)
                        {
                            // Two digits parse to 0–99, which is exactly the range of pair keys. A
                            // pair that is not numeric makes int.Parse throw a FormatException.
                            int charIndex = int.Parse(dataForCheckSum.Substring(j, 2));
                            dataConverter = filterEnabled[(char)charIndex];

                            if (dataConverter != null)
                            {
                                checksumIndex += dataConverter.RebuildActivity * multyIndex;
                            }

                            // The weight advances even when the lookup gives null, so later
                            // symbols keep their positions.
                            multyIndex++;
                        }
                    }
                }

                // Reduces the weighted sum to 0–102. That remainder is the value of the check
                // symbol.
                checksumIndex = checksumIndex % 103;

                // The remainder is turned back into a table symbol by GetSymbolByValue and
                // returned as the single check symbol.
                char symbol = GetSymbolByValue(checksumIndex);
                return new char[] { symbol }; ;
            }

            return null;
        }

        /// <summary>
        /// Data to use in checksum calculation.
        /// This can contain special charchters even not in allowed symbols.
        /// </summary>
        /// <returns>Data to use in checksum calculation.</returns>
        protected internal virtual string GetDataForChecksum()
        {
            // By default, the checksum covers the same data string that is passed for encoding.
            return data;
        }

        /// <summary>
        /// Gets encoded data from specified not even data.
        /// </summary>
        /// <returns>Providet not deal data.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Produces the symbol string that GetCheckSumSymbols weights: one char per digit pair,
            // with each 'ð' kept as is. For example, "12ð345" yields '\x000C', 'ð', '\x0003',
            // '\x002D'.
            StringBuilder builtData = new StringBuilder();
            string dataToEncode = originalData;

            //Split data.
            List<int> splitIndex = new List<int>();
            // Every 'ð' position is recorded, including adjacent ones, because each one becomes
            // its own output symbol.
            int index = dataToEncode.IndexOf('ð');
            while (index != -1)
            {
                splitIndex.Add(index);
                index = dataToEncode.IndexOf('ð', index + 1);
            }

            string[] splitedData = null;

            if (splitIndex.Count == 0)
            {
                // If there is no separator, the whole text is one run. An empty input yields an
                // empty result.
                splitedData = new string[] { dataToEncode };
            }
            else
            {
                // The sentinels at -1 and Length turn every run into the gap between two
                // neighbouring indices, so the first and last runs need no special case.
                splitIndex.Insert(0, -1);
                splitIndex.Add(dataToEncode.Length);

                List<string> splitedDataTemp = new List<string>();
                for (int i = 1; i < splitIndex.Count; i++)
                {
                    // The distance minus one is the run length without its separator. For [-1, 2,
                    // 6], the runs are "12" and "345".
                    int length = splitIndex[i] - splitIndex[i - 1];
                    if (length > 0)
                    {
                        length--;
                    }

                    string dataPart = dataToEncode.Substring(splitIndex[i - 1] + 1, length);

                    // Runs left empty by leading, trailing or adjacent separators are skipped, but
                    // their separators are still added below.
                    if (dataPart != string.Empty)
                    {
                        splitedDataTemp.Add(dataPart);
                    }

                    // A separator is added after every run but the last, which restores each 'ð'
                    // in its original place.
                    if (i < splitIndex.Count - 1)
                    {
                        splitedDataTemp.Add("ð");
                    }
                }

                splitedData = splitedDataTemp.ToArray();
            }

            for (int i = 0; i < splitedData.Length; i++)
            {
                // A leading '0' completes odd-length runs, so "7" encodes as pair 07. The
                // single-char "ð" is skipped here, because it must pass through unchanged.
                if (splitedData[i].Length % 2 == 1)
                {
                    if (splitedData[i] != "ð")
                    {
                        splitedData[i] = "0" + splitedData[i];
                    }
                }
            }

            for (int i = 0; i < splitedData.Length; i++)
            {
                dataToEncode = splitedData[i];
                if (dataToEncode == "ð")
                {
                    builtData.Append('ð');
                }
                else
                {
                    // Steps two digits at a time; padding guarantees that Substring(j, 2) stays
                    // inside the run.
                    for (int j = 0; j < dataToEncode.Length; j = j + 2)
                    {
                        // The pair's numeric value becomes the char itself, which is the key of
                        // its table entry. "45" becomes '\x002D'.
                        int charIndex = int.Parse(dataToEncode.Substring(j, 2));
                        builtData.Append((char)charIndex);
                    }
                }
            }

            // The result usually has about half as many chars as the input, since each pair
            // collapses to one symbol.
            return builtData.ToString();
        }
    }
}
