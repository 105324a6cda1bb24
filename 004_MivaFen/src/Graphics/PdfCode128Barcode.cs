/*
 * Turns a text string into the symbol sequence and checksum of a Code 128 barcode that can mix
 * subsets A, B and C. GetDataToEncode chooses a start subset from the first one or two characters.
 * It then walks the input, switching subsets or inserting a one-symbol shift as the characters
 * require. It fills the firstVariable map from each symbol key to its pattern attributes, which it
 * borrows from throwaway subset A, B and C barcode objects. Sort gives each appended symbol its
 * own key, so repeated characters do not overwrite one another. GetCheckSumSymbols re-runs that
 * encoding and must come after it, because it reads the start symbol, the map and
 * checkSumSymbolOffset that the encoding leaves behind.
 */
using System;
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents Code 128 barcode.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes a new instance of PdfCode128Barcode class.
        /// </summary>
        public PdfCode128Barcode()
        {
            // Sets the left and right quiet zones to 10, and turns on the mixed-subset checksum
            // path in GetCheckSumSymbols.
            this.QuietZones.Left = this.QuietZones.Right = 10;
            // While true, GetCheckSumSymbols builds the checksum key as its value plus
            // checkSumSymbolOffset. Otherwise it asks GetSymbolByValue for it.
            this.isMixedBarcode = true;
        }

        /// <summary>
        /// Initializes a new instance of PdfCode128Barcode class.
        /// </summary>
        public PdfCode128Barcode(string data)
            : this()
        {
            // Chains to the parameterless constructor first, so the quiet zones and the mixed flag
            // are already set when Data is assigned.
            this.Data = data;
        }

        /// <summary>
        /// Supplies the defaults the base barcode reads: the accepted characters, no gap between
        /// symbols, and a checksum that is computed but not shown.
        /// </summary>
        protected override void Initialize()
        {
            // A placeholder only; GetDataToEncode replaces stopSymbol with the stop key of the
            // subset it uses.
            this.stopSymbol = (char)255;
            // Accepts printable ASCII from space through tilde; the subset and switch symbols are
            // map keys produced during encoding, not user input.
            this.allowedSymbols = @" !""#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\]^_`abcdefghijklmnopqrstuvwxyz{|}~";
            this.intercharacterGapSize = 0;
            this.enableCheckSum = true;
            this.showCheckSum = false;
        }

        /// <summary>
        /// Returns a single checksum key, or null when checksums are disabled. The sum starts at
        /// the start symbol's value and adds each encoded symbol's value times its 1-based
        /// position, then takes the result modulo 103.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum == true)
            {
                // Calling GetDataToEncode clears and rebuilds firstVariable, startSymbol and
                // checkSumSymbolOffset, so every lookup below depends on this call happening
                // first.
                string originalData = this.GetDataToEncode(this.data);

                PathAttribute startSymbolAttributes = this.firstVariable[this.startSymbol];
                // ExtractDisk is used as the symbol's numeric value in the weighted sum; the start
                // symbol counts with weight 1 and is not multiplied.
                int checkSum = startSymbolAttributes.ExtractDisk;
                for (int i = 0; i < originalData.Length; i++)
                {
                    // Keys missing from the map add nothing, and they still use up their position
                    // weight.
                    if (this.firstVariable.ContainsKey(originalData[i]) == true)
                    {
                        checkSum = checkSum + (this.firstVariable[originalData[i]].ExtractDisk * (i + 1));
                    }
                }

                // Example: start value 104 plus 33 times 1 gives 137, and 137 % 103 = 34.
                checkSum = checkSum % 103;
                char checkSumChar = '\0';
                if (this.isMixedBarcode == true)
                {
                    // The checksum value can clash with a key already in the map, so
                    // GetDataToEncode stored it under a shifted key. Example: if key 34 was taken,
                    // Sort gave 290, the offset is 256, and 34 + 256 rebuilds 290.
                    checkSumChar = (char)(checkSum + this.checkSumSymbolOffset);
                }
                else
                {
                    checkSumChar = this.GetSymbolByValue(checkSum);
                }

                return new char[] { checkSumChar };
            }

            // With the checksum disabled, no checksum symbol is appended.
            return null;
        }

        /// <summary>
        /// Returns the sequence of unique map keys to draw, and leaves start, stop, map and
        /// checksum offset state in the fields. Each appended symbol adds its value times
        /// serialNumber to a running sum that starts at the start value. It uses 103, 104 and 105
        /// for subsets A, B and C, the same weighting GetCheckSumSymbols applies.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            int checkSum = 0;
            PathAttribute symbolAttributes = null;

            // These instances serve only as lookup tables: their versionCache and rootContainer
            // are used as start and stop keys, BuildDrive as the character set, and
            // DisposeFunction as the attribute map.
            PdfCode128ABarcode codeA = new PdfCode128ABarcode();
            PdfCode128BBarcode codeB = new PdfCode128BBarcode();
            PdfCode128CBarcode codeC = new PdfCode128CBarcode();

            // Clearing first means keys from an earlier encoding cannot feed Sort's collision test
            // or the checksum lookup.
            this.firstVariable.Clear();

            // Null or empty data encodes as subset A start and stop with no data symbols. It also
            // stores the subset A attributes under key 0.
            if (string.IsNullOrEmpty(originalData) == true)
            {
                this.startSymbol = codeA.versionCache;
                this.firstVariable[codeA.versionCache] = codeA.DisposeFunction[codeA.versionCache];

                this.stopSymbol = codeA.rootContainer;
                this.firstVariable[codeA.rootContainer] = codeA.DisposeFunction[codeA.rootContainer];

                this.firstVariable[(char)0] = codeA.DisposeFunction[(char)0];

                return "";
            }

            // One character needs no subset switching: subset A if it belongs there, otherwise
            // subset B. The raw character is its own key, because the map holds nothing else that
            // could clash with it except the start and stop keys.
            if (originalData.Length == 1)
            {
                if (codeA.BuildDrive.IndexOf(originalData[0]) != -1)
                {
                    // 103 is the start value for subset A; the single data symbol has weight 1.
                    checkSum = 103;

                    this.startSymbol = codeA.versionCache;
                    this.firstVariable[codeA.versionCache] = codeA.DisposeFunction[codeA.versionCache];

                    this.stopSymbol = codeA.rootContainer;
                    this.firstVariable[codeA.rootContainer] = codeA.DisposeFunction[codeA.rootContainer];

                    this.firstVariable[originalData[0]] = codeA.DisposeFunction[originalData[0]];
                    symbolAttributes = codeA.DisposeFunction[originalData[0]];
                    checkSum = (checkSum + symbolAttributes.ExtractDisk) % 103;

                    char checkSumChar = codeA.GetSymbolByValue(checkSum);
                    // The checksum symbol's attributes come from the value's symbol in subset A.
                    // Its key is moved past any taken key, and the offset is recorded for
                    // GetCheckSumSymbols.
                    char uniqueFontSymbol = Sort((char)checkSum);
                    this.checkSumSymbolOffset = uniqueFontSymbol - checkSum;
                    this.firstVariable[uniqueFontSymbol] = codeA.DisposeFunction[checkSumChar];

                    return originalData;
                }
                else
                {
                    // Same steps as the subset A case, with start value 104 and subset B's start,
                    // stop and attributes.
                    checkSum = 104;

                    this.startSymbol = codeB.versionCache;
                    this.firstVariable[codeB.versionCache] = codeB.DisposeFunction[codeB.versionCache];

                    this.stopSymbol = codeB.rootContainer;
                    this.firstVariable[codeB.rootContainer] = codeB.DisposeFunction[codeB.rootContainer];

                    this.firstVariable[originalData[0]] = codeB.DisposeFunction[originalData[0]];
                    symbolAttributes = codeB.DisposeFunction[originalData[0]];
                    checkSum = (checkSum + symbolAttributes.ExtractDisk) % 103;

                    char checkSumChar = codeB.GetSymbolByValue(checkSum);
                    char uniqueFontSymbol = Sort((char)checkSum);
                    this.checkSumSymbolOffset = uniqueFontSymbol - checkSum;
                    this.firstVariable[uniqueFontSymbol] = codeB.DisposeFunction[checkSumChar];

                    return originalData;
                }
            }

            // From here the input has at least two characters, so reading originalData[1] below
            // cannot go past the end.
            string currentCode = "";
            int pos = 0;
            StringBuilder result = new StringBuilder();
            // Position weight of the next appended symbol; every Append below is paired with one
            // increment, so weights follow positions in the returned string.
            int serialNumber = 1;

            do
            {
                //code C
                if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
                {
                    // The start subset is chosen in this order: two digits give C; two subset B
                    // characters give B; two subset A characters give A; a subset B first
                    // character gives B; anything else gives A.
                    currentCode = "C";

                    checkSum = 105;

                    this.startSymbol = codeC.versionCache;
                    this.firstVariable[codeC.versionCache] = codeC.DisposeFunction[codeC.versionCache];

                    // Subtracting 0x30 turns each digit into its number. Example: "47" gives 4 *
                    // 10 + 7 = 47, the subset C symbol for that pair.
                    char rememberChar = (char)((originalData[0] - 0x30) * 10 + (originalData[1] - 0x30));
                    // Sort moves the key up by 256 until it is free, so this pair cannot replace
                    // an entry already in the map.
                    char uniqueSymbol = Sort((char)rememberChar);
                    this.firstVariable[uniqueSymbol] = codeC.DisposeFunction[rememberChar];
                    result.Append(uniqueSymbol);
                    pos = pos + 2;
                    symbolAttributes = codeC.DisposeFunction[rememberChar];
                    // Adds the pair's value times its position; one subset C symbol consumes two
                    // input characters.
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                }
                //code B
                else if (codeB.BuildDrive.IndexOf(originalData[0]) != -1 && codeB.BuildDrive.IndexOf(originalData[1]) != -1)
                {
                    // Both leading characters are encoded in subset B at weights 1 and 2, and pos
                    // advances past both.
                    currentCode = "B";

                    checkSum = 104;

                    this.startSymbol = codeB.versionCache;
                    this.firstVariable[codeB.versionCache] = codeB.DisposeFunction[codeB.versionCache];

                    char uniqueSymbol = Sort((char)originalData[0]);
                    this.firstVariable[uniqueSymbol] = codeB.DisposeFunction[originalData[0]];
                    result.Append(uniqueSymbol);

                    uniqueSymbol = Sort((char)originalData[1]);
                    this.firstVariable[uniqueSymbol] = codeB.DisposeFunction[originalData[1]];
                    result.Append(uniqueSymbol);

                    pos = pos + 2;

                    symbolAttributes = codeB.DisposeFunction[originalData[0]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                    symbolAttributes = codeB.DisposeFunction[originalData[1]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                }
                //code A
                else if (codeA.BuildDrive.IndexOf(originalData[0]) != -1 && codeA.BuildDrive.IndexOf(originalData[1]) != -1)
                {
                    // Same as the subset B case, but for two characters that are both in subset A,
                    // with start value 103.
                    currentCode = "A";

                    checkSum = 103;

                    this.startSymbol = codeA.versionCache;
                    this.firstVariable[codeA.versionCache] = codeA.DisposeFunction[codeA.versionCache];

                    char uniqueSymbol = Sort((char)originalData[0]);
                    this.firstVariable[uniqueSymbol] = codeA.DisposeFunction[originalData[0]];
                    result.Append(uniqueSymbol);

                    uniqueSymbol = Sort((char)originalData[1]);
                    this.firstVariable[uniqueSymbol] = codeA.DisposeFunction[originalData[1]];
                    result.Append(uniqueSymbol);

                    pos = pos + 2;
                    
                    symbolAttributes = codeA.DisposeFunction[originalData[0]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                    symbolAttributes = codeA.DisposeFunction[originalData[1]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                }
                //code B
                else if (codeB.BuildDrive.IndexOf(originalData[0]) != -1)
                {
                    // Only the first character fits subset B, so just it is consumed; the inner
                    // loop handles the second.
                    currentCode = "B";

                    checkSum = 104;

                    this.startSymbol = codeB.versionCache;
                    this.firstVariable[codeB.versionCache] = codeB.DisposeFunction[codeB.versionCache];

                    char uniqueSymbol = Sort((char)originalData[0]);
                    this.firstVariable[uniqueSymbol] = codeB.DisposeFunction[originalData[0]];
                    result.Append(uniqueSymbol);
                    pos++;

                    symbolAttributes = codeB.DisposeFunction[originalData[0]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                }
                else
                {
                    // Fallback start in subset A for one character, looked up in subset A's
                    // attributes.
                    currentCode = "A";

                    checkSum = 103;

                    this.startSymbol = codeA.versionCache;
                    this.firstVariable[codeA.versionCache] = codeA.DisposeFunction[codeA.versionCache];

                    char uniqueSymbol = Sort((char)originalData[0]);
                    this.firstVariable[uniqueSymbol] = codeA.DisposeFunction[originalData[0]];
                    result.Append(uniqueSymbol);
                    pos++;

                    symbolAttributes = codeA.DisposeFunction[originalData[0]];
                    checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                    serialNumber++;
                }

                // Encodes the rest of the input in the current subset. A subset switch appends a
                // switch symbol without moving pos, so the same character is tried again in the
                // new subset.
                while (pos < originalData.Length)
                {
                    if (currentCode == "A")
                    {
                        //next 4 symbols are digits
                        int i = 0;
                        // Counts digits ahead, stopping at four or at the end of the input; i
                        // reaches 4 only when four digits in a row follow pos.
                        for (; i < 4 && pos + i < originalData.Length; i++)
                        {
                            if (char.IsDigit(originalData[pos + i]) == false)
                            {
                                break;
                            }
                        }
                        // Switching to C needs four digits, so at least two digit pairs will be
                        // written after the switch.
                        if (i >= 4)
                        {
                            currentCode = "C";

                            //switch to code C
                            result.Append('ü');
                            // The switch symbol is stored under its fixed key with the current
                            // subset's attributes; it takes one position weight and consumes no
                            // input.
                            this.firstVariable['ü'] = codeA.DisposeFunction['ü'];
                            symbolAttributes = codeA.DisposeFunction['ü'];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                        }
                        else if (codeA.BuildDrive.IndexOf(originalData[pos]) != -1)
                        {
                            char uniqueSymbol = Sort((char)originalData[pos]);
                            result.Append(uniqueSymbol);
                            this.firstVariable[uniqueSymbol] = codeA.DisposeFunction[originalData[pos]];

                            symbolAttributes = codeA.DisposeFunction[originalData[pos]];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                            pos++;
                        }
                        else if (codeB.BuildDrive.IndexOf(originalData[pos]) != -1)
                        {
                            // If the next character also needs subset B, the encoder switches to
                            // subset B for the rest. A lone one is written with the one-symbol
                            // shift instead, so subset A stays current.
                            if (pos + 1 < originalData.Length && codeB.BuildDrive.IndexOf(originalData[pos + 1]) != -1)
                            {
                                currentCode = "B";

                                //switch to code B
                                result.Append('û');
                                this.firstVariable['û'] = codeA.DisposeFunction['û'];
                                symbolAttributes = codeA.DisposeFunction['û'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                            }
                            else
                            {
                                //insert temporary switch to code B
                                result.Append('ô');
                                // The shift symbol uses subset A's attributes and the following
                                // character uses subset B's. The shift takes two weights and
                                // consumes one input character.
                                this.firstVariable['ô'] = codeA.DisposeFunction['ô'];

                                char uniqueSymbol = Sort((char)originalData[pos]);
                                result.Append(uniqueSymbol);
                                this.firstVariable[uniqueSymbol] = codeB.DisposeFunction[originalData[pos]];

                                symbolAttributes = codeA.DisposeFunction['ô'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;

                                symbolAttributes = codeB.DisposeFunction[originalData[pos]];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                pos++;
                            }
                        }
                    }
                    else if (currentCode == "B")
                    {
                        //next 4 symbols are digits
                        int i = 0;
                        for (; i < 4 && pos + i < originalData.Length; i++)
                        {
                            if (char.IsDigit(originalData[pos + i]) == false)
                            {
                                break;
                            }
                        }
                        // The same four-digit test as in subset A, here leaving subset B for C.
                        if (i >= 4)
                        {
                            currentCode = "C";

                            //switch to code C
                            result.Append('ü');
                            this.firstVariable['ü'] = codeB.DisposeFunction['ü'];
                            symbolAttributes = codeB.DisposeFunction['ü'];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                        }
                        else if (codeB.BuildDrive.IndexOf(originalData[pos]) != -1)
                        {
                            // A character in subset B stays in B and is written under a unique
                            // key.
                            char uniqueSymbol = Sort((char)originalData[pos]);
                            result.Append(uniqueSymbol);
                            this.firstVariable[uniqueSymbol] = codeB.DisposeFunction[originalData[pos]];

                            symbolAttributes = codeB.DisposeFunction[originalData[pos]];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                            pos++;
                        }
                        else if (codeA.BuildDrive.IndexOf(originalData[pos]) != -1)
                        {
                            // Two subset A characters in a row cause a lasting switch to A; a
                            // single one gets the one-symbol shift.
                            if (pos + 1 < originalData.Length && codeA.BuildDrive.IndexOf(originalData[pos + 1]) != -1)
                            {
                                currentCode = "A";

                                //switch to code A
                                result.Append('ú');
                                this.firstVariable['ú'] = codeB.DisposeFunction['ú'];
                                symbolAttributes = codeB.DisposeFunction['ú'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                            }
                            else
                            {
                                //insert temporary switch to code A
                                result.Append('ô');
                                // The shift here is looked up in subset B's table, and the shifted
                                // character in subset A's.
                                this.firstVariable['ô'] = codeB.DisposeFunction['ô'];

                                char uniqueSymbol = Sort((char)originalData[pos]);
                                result.Append(uniqueSymbol);
                                this.firstVariable[uniqueSymbol] = codeA.DisposeFunction[originalData[pos]];

                                symbolAttributes = codeB.DisposeFunction['ô'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                symbolAttributes = codeA.DisposeFunction[originalData[pos]];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                pos++;
                            }
                        }
                    }
                    else if (currentCode == "C")
                    {
                        // In subset C, two more digits are written as one pair symbol. The
                        // continue statements return to the loop test, so each iteration makes a
                        // single decision.
                        if (pos + 1 < originalData.Length)
                        {
                            if (char.IsDigit(originalData[pos]) && char.IsDigit(originalData[pos + 1]))
                            {
                                // Example: at "09" this gives 0 * 10 + 9 = 9, and pos moves on by
                                // two.
                                char rememberChar = (char)((originalData[pos] - 0x30) * 10 + (originalData[pos + 1] - 0x30));
                                char uniqueChar = Sort(rememberChar);
                                this.firstVariable[uniqueChar] = codeC.DisposeFunction[rememberChar];
                                result.Append(uniqueChar);
                                pos = pos + 2;

                                symbolAttributes = codeC.DisposeFunction[rememberChar];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                continue;
                            }
                        }
                        // If the next two characters fit subset B, the encoder switches to B
                        // before writing either of them.
                        if (pos + 1 < originalData.Length)
                        {
                            if (codeB.BuildDrive.IndexOf(originalData[pos]) != -1 && codeB.BuildDrive.IndexOf(originalData[pos + 1]) != -1)
                            {
                                currentCode = "B";

                                //switch to code B
                                result.Append('û');
                                this.firstVariable['û'] = codeC.DisposeFunction['û'];
                                symbolAttributes = codeC.DisposeFunction['û'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                continue;
                            }
                        }
                        // If the current character fits subset A, the encoder switches to A from
                        // C.
                        if (pos + 1 < originalData.Length)
                        {
                            if (codeA.BuildDrive.IndexOf(originalData[pos]) != -1 && codeA.BuildDrive.IndexOf(originalData[pos]) != -1)
                            {
                                currentCode = "A";

                                //switch to code A
                                result.Append('ú');
                                this.firstVariable['ú'] = codeC.DisposeFunction['ú'];
                                symbolAttributes = codeC.DisposeFunction['ú'];
                                checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                                serialNumber++;
                                continue;
                            }
                        }

                        // Reached for the last remaining character, or one that the tests above
                        // did not match: subset B if it fits there, otherwise subset A.
                        if (codeB.BuildDrive.IndexOf(originalData[pos]) != -1)
                        {
                            currentCode = "B";

                            //switch to code B
                            result.Append('û');
                            this.firstVariable['û'] = codeC.DisposeFunction['û'];
                            symbolAttributes = codeC.DisposeFunction['û'];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                        }
                        else
                        {
                            currentCode = "A";

                            //switch to code A
                            result.Append('ú');
                            this.firstVariable['ú'] = codeC.DisposeFunction['ú'];
                            symbolAttributes = codeC.DisposeFunction['ú'];
                            checkSum = checkSum + (symbolAttributes.ExtractDisk * serialNumber);
                            serialNumber++;
                        }
                    }
                }
            }
            while (pos < originalData.Length);

            // Final reduction; the remainder is always in 0 to 102, the range of symbol values
            // used as checksums.
            checkSum = checkSum % 103;
            // The checksum symbol is taken from subset A's table, whichever subset the data ended
            // in.
            char checkSumChar = codeA.GetSymbolByValue(checkSum);
            char uniqueFontSymbol1 = Sort((char)checkSum);
            // Records how far Sort moved the checksum key, so GetCheckSumSymbols can rebuild that
            // key from the plain value.
            this.checkSumSymbolOffset = uniqueFontSymbol1 - checkSum;
            this.firstVariable[uniqueFontSymbol1] = codeA.DisposeFunction[checkSumChar];

            //stop symbol
            this.stopSymbol = codeA.rootContainer;
            // In this mixed path the stop key and its attributes always come from subset A.
            this.firstVariable[codeA.rootContainer] = codeA.DisposeFunction[codeA.rootContainer];

            // The keys are returned in drawing order; a key above 255 stands for a repeat of a
            // symbol whose base key was already taken.
            return result.ToString();
        }

        /// <summary>
        /// Returns the first key at or above the given one, in steps of 256, that firstVariable
        /// does not yet hold. Encodings of the same character can then carry different attributes,
        /// for example from different subsets.
        /// </summary>
        private char Sort(char symbol)
        {
            while (this.firstVariable.ContainsKey(symbol) == true)
            {
                // Example: if 'A' (65) is already a key, the next tries are 321, then 577, until a
                // free one is found.
                symbol = (char)(symbol + 256);
            }
            return symbol;
        }

        /// <summary>
        /// Protected so that derived types can read or change it; the constructor sets it to true.
        /// </summary>
        protected bool isMixedBarcode;
        /// <summary>
        /// The distance Sort moved the checksum key from the checksum value; it is written by
        /// GetDataToEncode and read by GetCheckSumSymbols.
        /// </summary>
        private int checkSumSymbolOffset;
    }
}
