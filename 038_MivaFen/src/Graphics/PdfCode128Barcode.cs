/*
 * Encodes text as a Code 128 barcode that mixes the A, B and C character sets, and builds a
 * per-call lookup table (windowCache) from each encoded character to a bar pattern taken from the
 * matching single-set barcode class. GetDataToEncode picks a start set from the first one or two
 * characters. It then walks the text, switching sets on runs of four or more digits or on pairs of
 * characters from the other set, and shifting for a lone character, while summing each symbol's
 * value times its 1-based position. It stores the start, stop and check patterns in the table and
 * records in rootCategory the offset at which the check pattern was keyed. GetCheckSumSymbols
 * reruns GetDataToEncode, recomputes the weighted sum modulo 103 and, in mixed mode, returns a
 * character equal to that same key. Because one character can need different patterns in different
 * sets, IncreaseContext moves taken keys up in steps of 256, so data characters added through it
 * keep separate entries.
 */
using System;
using System.Text;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Creates a Code-128 barcode object.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Creates an instance of the PdfCode128Barcode class.
        /// </summary>
        public PdfCode128Barcode()
        {
            // Ten units of quiet zone are reserved on each side of the bars.
            QuietZones.Left = QuietZones.Right = 10;
            // Mixed mode makes GetCheckSumSymbols return the check value plus rootCategory, which
            // is the key under which GetDataToEncode stored the check pattern, instead of a symbol
            // looked up by value.
            isMixedBarcode = true;
        }

        /// <summary>
        /// Creates an instance of the PdfCode128Barcode class.
        /// </summary>
        /// <param name="data">String which represent the value to encode using the current simbology.</param>
        public PdfCode128Barcode(string data)
            : this()
        {
            // The parameterless constructor runs first, so the quiet zones and mixed mode are
            // already set when the data is assigned.
            this.Data = data;
        }

        /// <summary>
        /// Initialize the object values
        /// </summary>
        protected override void Initialize()
        {
            // This is only an initial stop character: every return path of GetDataToEncode
            // replaces stopSymbol with the set A stop key.
            stopSymbol = '\u00FF';
            allowedSymbols = "- +*$%./";
            intercharacterGapSize = 0;
            // The check symbol is computed and encoded but is not shown in the human-readable
            // text.
            enableCheckSum = true;
            showCheckSum = false;
        }

        /// <summary>
        /// Gets the check summ character of the data string based on the barcode simbology.
        /// </summary>
        /// <returns>Character representing the check summ value.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // When checksums are disabled, the method returns null rather than an empty array.
            if (enableCheckSum)
            {
                // Re-encoding is needed here because GetDataToEncode clears and refills
                // windowCache and resets startSymbol and rootCategory; without it, the lookups
                // below could read a table built for other data.
                string DataForEncoding = GetDataToEncode(data);
                // The sum starts with the start symbol's own value, which is not weighted.
                int postion = windowCache[startSymbol].ChangeNode;

                // Each encoded character, including the set-switch and shift markers, is weighted
                // by its 1-based position (first ×1, second ×2, and so on), in the same way as the
                // differential counter in GetDataToEncode.
                for (var position = 0; position < DataForEncoding.Length; position++)
                {
                    // A character with no table entry adds nothing to the sum.
                    if (windowCache.ContainsKey(DataForEncoding[position]))
                    {
                        postion += windowCache[DataForEncoding[position]].ChangeNode * (position + 1);
                    }                                       
                }

                // For example, a sum of 250 gives 250 % 103 = 44.
                postion = postion % 103;

                var result = '\x0000';
                if (isMixedBarcode)
                {
                    // Adding rootCategory turns the value back into the key that GetDataToEncode
                    // gave the check pattern. For example, value 42 with key 42 already taken by
                    // data becomes 42 + 256 = 298.
                    result = (char)(postion + rootCategory);
                }
                else
                {
                    // Without mixed mode, the check character is looked up by value through the
                    // base class.
                    result = GetSymbolByValue(postion);
                }

                return new char[] { result };
            }

            return null;
        }

        /// <summary>
        /// Gets the text to encode based on the barcode simbology.
        /// </summary>
        /// <param name="originalData">Text to encode in 1D barcode.</param>
        /// <returns>String text to encode in the 1D barcode.</returns>	
        protected override string GetDataToEncode(string originalData)
        {
            // value accumulates the weighted checksum, starting from the start code's number.
            // CurrentByte holds the table entry just added, and usingForCodeType names the set
            // currently in force.
            int value = 0;
            GroupStream CurrentByte = null;
            string usingForCodeType = "";

            // These instances serve as pattern tables. EnableFunction maps a character to its
            // entry, DisposeSelection is searched to test whether a set accepts a character,
            // addressInstance and queryHeader supply the start and stop keys, and typeValue
            // identifies the set.
            PdfCode128ABarcode CCodeA = new PdfCode128ABarcode();
            PdfCode128BBarcode CCodeB = new PdfCode128BBarcode();
            PdfCode128CBarcode CCodeC = new PdfCode128CBarcode();

            // Clearing on every call removes entries from earlier data, so IncreaseContext's
            // probing starts from an empty table.
            windowCache.Clear();

            // Null or empty input registers only the set A start and stop keys and a '\0' entry,
            // then returns an empty string; rootCategory is left unchanged on this path.
            if (string.IsNullOrEmpty(originalData))
            {
                startSymbol = CCodeA.addressInstance;
                windowCache[CCodeA.addressInstance] = CCodeA.EnableFunction[CCodeA.addressInstance];

                stopSymbol = CCodeA.queryHeader;
                windowCache[CCodeA.queryHeader] = CCodeA.EnableFunction[CCodeA.queryHeader];

                windowCache['\0'] = CCodeA.EnableFunction['\0'];
                return "";
            }
            // A single character is keyed directly, without IncreaseContext. It uses set A when A
            // accepts it and set B otherwise, and its checksum is finished here.
            if (originalData.Length == 1)
            {
                foreach (var digit in originalData)
                {
                    if (CCodeA.DisposeSelection.IndexOf(digit) != -1)
                    {
                        // 103 is the starting value used for a set A start.
                        value = 103;//Indentifica el codigo 
                        startSymbol = CCodeA.addressInstance;
                        windowCache[CCodeA.addressInstance] = CCodeA.EnableFunction[CCodeA.addressInstance];

                        stopSymbol = CCodeA.queryHeader;
                        windowCache[CCodeA.queryHeader] = CCodeA.EnableFunction[CCodeA.queryHeader];

                        windowCache[digit] = CCodeA.EnableFunction[digit];
                        CurrentByte = CCodeA.EnableFunction[digit];

                        // There is only one data symbol, so its weight is 1 and the modulo is
                        // applied at once. For example, an entry value of 33 gives (103 + 33) %
                        // 103 = 33.
                        value = (value + CurrentByte.ChangeNode) % 103;
                        var temp = CCodeA.GetSymbolByValue(value);
                        // The check value, read as a character, is moved past any taken key.
                        // rootCategory keeps the distance so that GetCheckSumSymbols can rebuild
                        // the same key from the value.
                        var temp2 = IncreaseContext((char)value);
                        rootCategory =(char) (temp2 - value);
                        windowCache[temp2] = CCodeA.EnableFunction[temp];
                    }
                    else
                    {
                        // 104 is the starting value used for a set B start.
                        value = 104;//Indentifica el codigo 
                        startSymbol = CCodeB.addressInstance;
                        windowCache[CCodeB.addressInstance] = CCodeB.EnableFunction[CCodeB.addressInstance];

                        stopSymbol = CCodeB.queryHeader;
                        windowCache[CCodeB.queryHeader] = CCodeB.EnableFunction[CCodeB.queryHeader];

                        windowCache[digit] = CCodeB.EnableFunction[digit];
                        CurrentByte = CCodeB.EnableFunction[digit];

                        value = (value + CurrentByte.ChangeNode) % 103;
                        var temp = CCodeB.GetSymbolByValue(value);
                        var temp2 = IncreaseContext((char)value);
                        rootCategory = (char)(temp2 - value);
                        windowCache[temp2] = CCodeB.EnableFunction[temp];
                    }
                }
                // The input itself is returned, because its one character is already its own table
                // key.
                return originalData;
            }


            usingForCodeType = "";
            int i = 0;
            // UnpushForPrimitive collects the encoded string: data keys plus set-switch and shift
            // markers.
            StringBuilder UnpushForPrimitive = new StringBuilder();
            // differential is the weight for the next symbol, starting at 1 and increasing by one
            // after each symbol.
            int differential = 1;
            // Two leading digits start in set C, where each digit pair becomes one symbol.
            if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
            {
                usingForCodeType = CCodeC.typeValue;
                // 105 is the starting value used for a set C start.
                value = 105;//Indentifica el codigo 
                char vancancy = '\0';
                startSymbol = CCodeC.addressInstance;
                windowCache[CCodeC.addressInstance] = CCodeC.EnableFunction[CCodeC.addressInstance];
                // The two digit characters become one number: "42" gives 4*10 + 2 = 42, and "07"
                // gives 7.
                vancancy = (char)((originalData[0] - '0') * 10 + (originalData[1] - '0'));

                var temp2 = IncreaseContext(vancancy);
                windowCache[temp2] = CCodeC.EnableFunction[vancancy];
                UnpushForPrimitive.Append(temp2);

                i = i + 2;
                CurrentByte = CCodeC.EnableFunction[vancancy];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
            }
            else if (CCodeB.DisposeSelection.IndexOf(originalData[0]) != -1 && CCodeB.DisposeSelection.IndexOf(originalData[1]) != -1)
            {
                usingForCodeType = CCodeB.typeValue;
                value = 104;//Indentifica el codigo 
                startSymbol = CCodeB.addressInstance;
                windowCache[CCodeB.addressInstance] = CCodeB.EnableFunction[CCodeB.addressInstance];
                var temp2 = IncreaseContext(originalData[0]);
                windowCache[temp2] = CCodeB.EnableFunction[originalData[0]];
                UnpushForPrimitive.Append(temp2);
                temp2 = IncreaseContext(originalData[1]);
                windowCache[temp2] = CCodeB.EnableFunction[originalData[1]];
                UnpushForPrimitive.Append(temp2);
                i = i + 2;
                CurrentByte = CCodeB.EnableFunction[originalData[0]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
                CurrentByte = CCodeB.EnableFunction[originalData[1]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
            }
            else if (CCodeA.DisposeSelection.IndexOf(originalData[0]) != -1 && CCodeA.DisposeSelection.IndexOf(originalData[1]) != -1)
            {
                usingForCodeType = CCodeA.typeValue;
                value = 103;//Indentifica el codigo 
                startSymbol = CCodeA.addressInstance;
                windowCache[CCodeA.addressInstance] = CCodeA.EnableFunction[CCodeA.addressInstance];
                var temp2 = IncreaseContext(originalData[0]);
                windowCache[temp2] = CCodeA.EnableFunction[originalData[0]];
                UnpushForPrimitive.Append(temp2);

                temp2 = IncreaseContext(originalData[1]);
                windowCache[temp2] = CCodeA.EnableFunction[originalData[1]];
                UnpushForPrimitive.Append(temp2);

                i = i + 2;
                CurrentByte = CCodeA.EnableFunction[originalData[0]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
                CurrentByte = CCodeA.EnableFunction[originalData[1]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
            }
            else if (CCodeB.DisposeSelection.IndexOf(originalData[0]) != -1)
            {
                usingForCodeType = CCodeB.typeValue;
                value = 104;//Indentifica el codigo 
                startSymbol = CCodeB.addressInstance;
                windowCache[CCodeB.addressInstance] = CCodeB.EnableFunction[CCodeB.addressInstance];
                var temp2 = IncreaseContext(originalData[0]);
                windowCache[temp2] = CCodeB.EnableFunction[originalData[0]];
                UnpushForPrimitive.Append(temp2);
                i++;
                CurrentByte = CCodeB.EnableFunction[originalData[0]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
            }
            else
            {
                usingForCodeType = CCodeA.typeValue;
                value = 103;//Indentifica el codigo 
                startSymbol = CCodeA.addressInstance;
                windowCache[CCodeA.addressInstance] = CCodeA.EnableFunction[CCodeA.addressInstance];
                var temp2 = IncreaseContext(originalData[0]);
                windowCache[temp2] = CCodeA.EnableFunction[originalData[0]];
                UnpushForPrimitive.Append(temp2);
                i++;
                CurrentByte = CCodeA.EnableFunction[originalData[0]];
                value = value + CurrentByte.ChangeNode * differential;
                differential++;
            }

            // Each pass either consumes input by advancing i, or only switches the active set and
            // continues, leaving i unchanged so that the next pass encodes the same character
            // under the new set.
            while (i < originalData.Length)
            {
                if (usingForCodeType == CCodeA.typeValue)
                {
                    // This counts consecutive digits from position i, stopping at the first
                    // non-digit or at the end.
                    var digitCount = 0;
                    while (i + digitCount < originalData.Length)
                    {
                        if (!char.IsDigit(originalData[i + digitCount]))
                        {
                            break;
                        }
                        digitCount++;
                    }
                    if (digitCount >= 4)
                    {
                        usingForCodeType = CCodeC.typeValue;
                        UnpushForPrimitive.Append('\u00FC');//Empuja el codigo 
                        // Marker keys do not go through IncreaseContext, so each marker has one
                        // entry, and that entry is overwritten with the table of whichever set
                        // wrote it last.
                        windowCache['\u00FC'] = CCodeA.EnableFunction['\u00FC'];
                        CurrentByte = CCodeA.EnableFunction['\u00FC'];
                        value = value + CurrentByte.ChangeNode  * differential;
                        differential++;
                        continue;
                    }
                    else if (CCodeA.DisposeSelection.IndexOf(originalData[i]) != -1)
                    {
                        var temp2 = IncreaseContext(originalData[i]);
                        UnpushForPrimitive.Append(temp2);
                        windowCache[temp2] = CCodeA.EnableFunction[originalData[i]];
                        CurrentByte = CCodeA.EnableFunction[originalData[i]];
                        value = value + CurrentByte.ChangeNode  * differential;
                        differential++;
                        i++;
                        continue;
                    }
                    else
                    {
                        if (CCodeB.DisposeSelection.IndexOf(originalData[i]) != -1)
                        {
                            if (i + 1 < originalData.Length)
                            {
                                if (CCodeB.DisposeSelection.IndexOf(originalData[i + 1]) != -1)
                                {
                                    usingForCodeType = CCodeB.typeValue;
                                    UnpushForPrimitive.Append('\u00FB');//Empuja el codigo 
                                    windowCache['\u00FB'] = CCodeA.EnableFunction['\u00FB'];
                                    CurrentByte = CCodeA.EnableFunction['\u00FB'];
                                    value = value + CurrentByte.ChangeNode * differential;
                                    differential++;
                                    continue;
                                }
                            }
                            UnpushForPrimitive.Append('\u00F4');
                            windowCache['\u00F4'] = CCodeA.EnableFunction['\u00F4'];
                            var temp2 = IncreaseContext(originalData[i]);
                            UnpushForPrimitive.Append(temp2);
                            windowCache[temp2] = CCodeB.EnableFunction[originalData[i]];
                            CurrentByte = CCodeA.EnableFunction['\u00F4'];
                            value = value + CurrentByte.ChangeNode * differential;
                            differential++;
                            CurrentByte = CCodeB.EnableFunction[originalData[i]];
                            value = value + CurrentByte.ChangeNode  * differential;
                            differential++;
                            i++;
                            continue;
                        }
                    }

                }
                // This block mirrors the set A block, with the roles of A and B swapped.
                if (usingForCodeType == CCodeB.typeValue)
                {
                    var digitCount = 0;
                    while (i + digitCount < originalData.Length)
                    {
                        if (!char.IsDigit(originalData[i + digitCount]))
                        {
                            break;
                        }
                        digitCount++;
                    }
                    // The same rule applies here: four or more digits move the encoding into set
                    // C.
                    if (digitCount >= 4)
                    {
                        usingForCodeType = CCodeC.typeValue;
                        UnpushForPrimitive.Append('\u00FC');//Empuja el codigo 
                        windowCache['\u00FC'] = CCodeB.EnableFunction['\u00FC'];
                        CurrentByte = CCodeB.EnableFunction['\u00FC'];
                        value = value + CurrentByte.ChangeNode * differential;
                        differential++;
                        continue;
                    }
                    else if (CCodeB.DisposeSelection.IndexOf(originalData[i]) != -1)
                    {
                        var temp2 = IncreaseContext(originalData[i]);
                        UnpushForPrimitive.Append(temp2);
                        windowCache[temp2] = CCodeB.EnableFunction[originalData[i]];
                        CurrentByte = CCodeB.EnableFunction[originalData[i]];
                        value = value + CurrentByte.ChangeNode * differential;
                        differential++;
                        i++;
                        continue;
                    }
                    else
                    {
                        if (CCodeA.DisposeSelection.IndexOf(originalData[i]) != -1)
                        {
                            if (i + 1 < originalData.Length)
                            {
                                if (CCodeA.DisposeSelection.IndexOf(originalData[i + 1]) != -1)
                                {
                                    usingForCodeType = CCodeA.typeValue;
                                    UnpushForPrimitive.Append('\u00FA');//Empuja el codigo 
                                    windowCache['\u00FA'] = CCodeB.EnableFunction['\u00FA'];
                                    CurrentByte = CCodeB.EnableFunction['\u00FA'];
                                    value = value + CurrentByte.ChangeNode * differential;
                                    differential++;
                                    continue;
                                }
                            }
                            UnpushForPrimitive.Append('\u00F4');
                            windowCache['\u00F4'] = CCodeB.EnableFunction['\u00F4'];
                            var temp3 = IncreaseContext(originalData[i]);
                            UnpushForPrimitive.Append(temp3);
                            windowCache[temp3] = CCodeA.EnableFunction[originalData[i]];
                            CurrentByte = CCodeB.EnableFunction['\u00F4'];
                            value = value + CurrentByte.ChangeNode * differential;
                            differential++;
                            CurrentByte = (CCodeA.EnableFunction[originalData[i]]);
                            value = value + CurrentByte.ChangeNode  * differential;
                            differential++;
                            i++;
                            continue;
                        }
                    }

                }
                // In set C, digit pairs are consumed two at a time, and any other case only
                // switches the set.
                if (usingForCodeType == CCodeC.typeValue)
                {
                    if (i + 1 < originalData.Length)
                    {
                        if (char.IsDigit(originalData[i]))
                        {
                            if (char.IsDigit(originalData[i + 1]))
                            {
                                // For example, "91" gives 9*10 + 1 = 91 as the pair symbol's key
                                // before collision probing.
                                char vancancy = (char)((originalData[i] - '0') * 10 + (originalData[i + 1] - '0'));
                                var temp3 = IncreaseContext(vancancy);
                                windowCache[temp3] = CCodeC.EnableFunction[vancancy];
                                UnpushForPrimitive.Append(temp3);
                                i = i + 2;
                                CurrentByte = CCodeC.EnableFunction[vancancy];
                                value = value + CurrentByte.ChangeNode  * differential;
                                differential++;
                                continue;
                            }
                        }
                    }
                    // If the next two characters both belong to B, the set switches to B.
                    if (i + 1 < originalData.Length)
                    {
                        if (CCodeB.DisposeSelection.IndexOf(originalData[i]) != -1)
                        {
                            if (CCodeB.DisposeSelection.IndexOf(originalData[i + 1]) != -1)
                            {
                                usingForCodeType = CCodeB.typeValue;
                                UnpushForPrimitive.Append('\u00FB');//Empuja el codigo 
                                windowCache['\u00FB'] = CCodeC.EnableFunction['\u00FB'];
                                CurrentByte = CCodeC.EnableFunction['\u00FB'];
                                value = value + CurrentByte.ChangeNode  * differential;
                                differential++;
                                continue;
                            }
                        }
                    }
                    // Failing that, the set switches to A when the current character is in A's
                    // set.
                    if (i + 1 < originalData.Length)
                    {
                        if (CCodeA.DisposeSelection.IndexOf(originalData[i]) != -1)
                        {
                            if (CCodeA.DisposeSelection.IndexOf(originalData[i]) != -1)
                            {
                                usingForCodeType = CCodeA.typeValue;
                                UnpushForPrimitive.Append('\u00FA');//Empuja el codigo 
                                windowCache['\u00FA'] = CCodeC.EnableFunction['\u00FA'];
                                CurrentByte = CCodeC.EnableFunction['\u00FA'];
                                value = value + CurrentByte.ChangeNode * differential;
                                differential++;
                                continue;
                            }
                        }
                    }
                    // This is the last resort, and it also covers a trailing lone digit. For
                    // "12345", the pairs "12" and "34" are encoded in C, then '5' has no partner,
                    // so the set switches to B if B accepts it, or to A otherwise, and the next
                    // pass encodes the '5'.
                    if (CCodeB.DisposeSelection.IndexOf(originalData[i]) != -1)
                    {
                        usingForCodeType = CCodeB.typeValue;
                        UnpushForPrimitive.Append('\u00FB');//Empuja el codigo 
                        windowCache['\u00FB'] = CCodeC.EnableFunction['\u00FB'];
                        CurrentByte = CCodeC.EnableFunction['\u00FB'];
                        value = value + CurrentByte.ChangeNode * differential;
                        differential++;

                    }
                    else
                    {
                        usingForCodeType = CCodeA.typeValue;
                        UnpushForPrimitive.Append('\u00FA');//Empuja el codigo 
                        windowCache['\u00FA'] = CCodeC.EnableFunction['\u00FA'];
                        CurrentByte = CCodeC.EnableFunction['\u00FA'];
                        value = value + CurrentByte.ChangeNode * differential;
                        differential++;

                    }
                }
            }
            // The final reduction works like this: a sum of 1234 gives 1234 - 11*103 = 101.
            value = value % 103;

            // The check pattern is always taken from set A's value table, whatever set is active
            // at the end.
            var valueLow = CCodeA.GetSymbolByValue(value);
            // The check value gets its own free key, and the offset from the value is kept in
            // rootCategory for GetCheckSumSymbols.
            var valueHight = IncreaseContext((char)value);
            rootCategory = (char)(valueHight - value);
            windowCache[valueHight] = CCodeA.EnableFunction[valueLow];

            // The stop key always comes from set A.
            stopSymbol = CCodeA.queryHeader;
            windowCache[CCodeA.queryHeader] = CCodeA.EnableFunction[CCodeA.queryHeader];
            // The returned string holds only data and markers. The start, stop and check patterns
            // exist only as table entries, reached through startSymbol, stopSymbol and
            // rootCategory.
            return UnpushForPrimitive.ToString();
        }

        /// <summary>
        /// Returns the first key not yet in windowCache from the sequence c, c + 256, c + 512, and
        /// so on, which leaves the low byte unchanged. For example, 'A' (65) with 65 taken gives
        /// 321, and with 321 also taken gives 577.
        /// </summary>
        private char IncreaseContext(char addressInstance)
        {
            while (windowCache.ContainsKey(addressInstance))
                addressInstance = (char)(addressInstance + 256);

            return addressInstance;
        }

        /// <summary>
        /// When this is false, GetCheckSumSymbols returns a symbol found by value instead of the
        /// rootCategory-based key.
        /// </summary>
        protected bool isMixedBarcode;
        /// <summary>
        /// rootCategory is the distance between the check value and the key holding its pattern: 0
        /// when the value's own key was free, or a multiple of 256 after collisions.
        /// </summary>
        private int rootCategory; 
    }
}
