/*
 * Builds Code 128 barcodes whose data may mix subsets A, B and C. GetDataToEncode walks the input
 * as a state machine over the A, B and C states, emitting shift and latch symbols and packing
 * digit pairs for C. It rebuilds containerMap so that each emitted data symbol has its own key,
 * which ToggleConnection finds by stepping a character up by 256 until the key is free. At the
 * same time it sums the weighted check value and records in lockList the offset between that value
 * and the key under which the check symbol was registered. GetCheckSumSymbols calls
 * GetDataToEncode again and adds lockList to its own sum to reach that key, so the two must stay
 * in step.
 */
using System;
using System.Linq;
using System.Text;
using MivaFen;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a PDF Code 128 barcode, which is able to encode the full 128-character ASCII set, digits (0-9), codes for all characters in the ASCII character set (0-127), to be exactly, and uppercase and lowercase Latin alphabets.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// True for this class and cleared by subclasses; in GetCheckSumSymbols it chooses between
        /// reaching the check key through lockList and looking the symbol up by value.
        /// </summary>
        protected bool isMixedBarcode;

        /// <summary>
        /// Key minus value for the check symbol, set on every non-empty input by GetDataToEncode.
        /// ToggleConnection only adds multiples of 256, and a wrap of the char cast removes 65536,
        /// which is also a multiple of 256, so the offset is always a multiple of 256.
        /// </summary>
        private int lockList;

        public PdfCode128Barcode()
        {
            // Ten units of quiet zone on each side.
            this.QuietZones.Left = this.QuietZones.Right = 10;
            // Subclass constructors run after this one and may reset the flag.
            this.isMixedBarcode = true;
        }

        public PdfCode128Barcode(string data)
            : this()
        {

            // Assigned after this() runs, so the flag and the quiet zones are already in place.
            this.Data = data;
        }

        /// <summary>
        /// Initializes the Code 128 barcode settings.
        /// </summary>
        protected override void Initialize()
        {


            // Only the stop symbol is set here; startSymbol is chosen per input by GetDataToEncode
            // or set by a subclass Initialize.
            this.stopSymbol = '\u00FF';

            // Subclasses overwrite this with their own subset after calling base.
            this.allowedSymbols = MivaFen.Resources.Code128_Subset;

            this.intercharacterGapSize = 0;
            // Gates GetCheckSumSymbols; when it is false that method returns null.
            this.enableCheckSum = true;
            this.showCheckSum = false;
        }


        /// <summary>
        /// Gets the checksum symbols.
        /// </summary>
        /// <returns>An array of checksum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {

                // In mixed mode this call has side effects: it clears and refills containerMap and
                // sets startSymbol and lockList, so the lookups below read the table built for the
                // current data.
                string dataWithAutoCorrection = this.GetDataToEncode(this.data);
                // The sum starts with the start symbol's own value before any data is added.
                int checkSum = this.containerMap[this.startSymbol].Value;

                // Weight is string position plus one. In mixed mode each character of the returned
                // string was given a key, so each one counts; in a fixed table a character without
                // a key adds nothing but still uses up a weight.
                for (int index = 0; index < dataWithAutoCorrection.Length; index++)
                {
                    if (this.containerMap.ContainsKey(dataWithAutoCorrection[index]))
                    {

                        checkSum += this.containerMap[dataWithAutoCorrection[index]].Value * (index + 1);
                    }
                }

                // Reduces the sum to 0..102.
                checkSum = checkSum % 103;
                char checkSumSymbol = '\0';
                if (this.isMixedBarcode)
                {

                    // Adding lockList maps the value back to the key GetDataToEncode registered,
                    // provided both sums agree. For example, with a value of 66, if (char)66 is
                    // already a key, ToggleConnection gives 322, lockList becomes 256, and 66 +
                    // 256 returns 322.
                    checkSumSymbol = (char)(checkSum + lockList);
                }
                else
                {
                    // Fixed-table subclasses keep one key per value, so the symbol is found by
                    // value directly.
                    checkSumSymbol = this.GetSymbolByValue(checkSum);
                }

                return new char[] { checkSumSymbol };
            }

            return null;
        }

        /// <summary>
        /// Builds the symbol sequence for the data, switching between subsets A, B and C, and computes the check symbol.
        /// </summary>
        /// <param name="originalData">The data to encode.</param>
        protected override string GetDataToEncode(string originalData)
        {

            // Running check value: the start value first, then each emitted symbol's value times
            // its position idx.
            int checkSumValue = 0;
            VectorHelper tmp = null;
            // These encoders supply each subset's Symbol, StopSymbol, AllowedSymbols, ContainerMap
            // and GetSymbolByValue; their entries are copied into this instance's map.
            PdfCode128ABarcode code128A = new PdfCode128ABarcode();

            PdfCode128BBarcode code128B = new PdfCode128BBarcode();

            PdfCode128CBarcode code128C = new PdfCode128CBarcode();

            // Clearing removes what Initialize put in, so only the symbols used for this data have
            // keys, and ToggleConnection starts from an almost empty map.
            this.containerMap.Clear();

            // For null or empty data, only A's start and stop symbols and A's '\0' entry are
            // registered, and an empty string is returned.
            if (string.IsNullOrEmpty(originalData))
            {
                this.startSymbol = code128A.Symbol;
                this.containerMap[code128A.Symbol] = code128A.ContainerMap[code128A.Symbol];
                this.stopSymbol = code128A.StopSymbol;
                this.containerMap[code128A.StopSymbol] = code128A.ContainerMap[code128A.StopSymbol];
                this.containerMap['\0'] = code128A.ContainerMap['\0'];

                return "";
            }

            // single char
            if (originalData.Length == 1)
            {
                // char in set a
                if (code128A.AllowedSymbols.IndexOf(originalData[0]) != -1)
                {
                    // 103 is the start value for subset A in this sum; B uses 104 and C uses 105.
                    checkSumValue = 103;
                    this.startSymbol = code128A.Symbol;
                    this.containerMap[code128A.Symbol] = code128A.ContainerMap[code128A.Symbol];
                    this.stopSymbol = code128A.StopSymbol;
                    this.containerMap[code128A.StopSymbol] = code128A.ContainerMap[code128A.StopSymbol];
                    // A lone character is stored under its own key without toggling and is
                    // returned unchanged.
                    this.containerMap[originalData[0]] = code128A.ContainerMap[originalData[0]];
                    tmp = code128A.ContainerMap[originalData[0]];
                    checkSumValue = (checkSumValue + tmp.Value) % 103;
                    char checkSumSymbol = code128A.GetSymbolByValue(checkSumValue);
                    // The check pattern is found by value in the subset map, then stored under
                    // (char)checkSumValue stepped past any key already taken; lockList keeps the
                    // step.
                    char checkSumOrignSymbol = ToggleConnection((char)checkSumValue);
                    this.lockList = checkSumOrignSymbol - checkSumValue;
                    this.containerMap[checkSumOrignSymbol] = code128A.ContainerMap[checkSumSymbol];
                    return originalData;
                }
                else
                {
                    // Any single character outside A's allowed set takes this branch and is
                    // encoded in subset B.
                    checkSumValue = 104;
                    this.startSymbol = code128B.Symbol;
                    this.containerMap[code128B.Symbol] = code128B.ContainerMap[code128B.Symbol];
                    this.stopSymbol = code128B.StopSymbol;
                    this.containerMap[code128B.StopSymbol] = code128B.ContainerMap[code128B.StopSymbol];
                    this.containerMap[originalData[0]] = code128B.ContainerMap[originalData[0]];

                    tmp = code128B.ContainerMap[originalData[0]];
                    // Example: 'a' has value 65 in the B table, so the check value is (104 + 65) %
                    // 103 = 66.
                    checkSumValue = (checkSumValue + tmp.Value) % 103;
                    char checkSumSymbol = code128B.GetSymbolByValue(checkSumValue);
                    char checkSumOrignSymbol = ToggleConnection((char)checkSumValue);
                    this.lockList = checkSumOrignSymbol - checkSumValue;
                    this.containerMap[checkSumOrignSymbol] = code128B.ContainerMap[checkSumSymbol];
                    return originalData;
                }
            }

            // nextState holds one of the three state resource strings and drives the loop.
            // dataIndex is the next unread input position, and idx is the weight for the next
            // emitted symbol.
            string nextState = "";
            int dataIndex = 0;
            StringBuilder sb = new StringBuilder();
            int idx = 1;
            // at least two chars
            if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
            {
                nextState = MivaFen.Resources.Code128_C_State;
                checkSumValue = 105;
                this.startSymbol = code128C.Symbol;
                this.containerMap[code128C.Symbol] = code128C.ContainerMap[code128C.Symbol];

                // Packs two ASCII digits into a value from 0 to 99; for example "42" gives
                // (char)42, the key used in code128C.ContainerMap.
                char digit = (char)((originalData[0] - 48) * 10 + (originalData[1] - 48));
                // Toggled so the pair's key cannot replace an entry already stored under the same
                // code.
                char cdd = ToggleConnection(digit);
                this.containerMap[cdd] = code128C.ContainerMap[digit];

                sb.Append(cdd);
                dataIndex += 2;

                tmp = code128C.ContainerMap[digit];
                // idx is 1 here, the first data position after the start symbol.
                checkSumValue += tmp.Value * idx;
                idx++;
            }
            else if (code128B.AllowedSymbols.IndexOf(originalData[0]) != -1 && code128B.AllowedSymbols.IndexOf(originalData[1]) != -1)
            {
                nextState = MivaFen.Resources.Code128_B_State;
                checkSumValue = 104;
                this.startSymbol = code128B.Symbol;
                this.containerMap[code128B.Symbol] = code128B.ContainerMap[code128B.Symbol];

                char ctr = ToggleConnection(originalData[0]);
                this.containerMap[ctr] = code128B.ContainerMap[originalData[0]];
                sb.Append(ctr);
                ctr = ToggleConnection(originalData[1]);
                this.containerMap[ctr] = code128B.ContainerMap[originalData[1]];
                sb.Append(ctr);
                dataIndex += 2;

                tmp = code128B.ContainerMap[originalData[0]];
                checkSumValue += tmp.Value * idx;
                idx++;
                tmp = code128B.ContainerMap[originalData[1]];
                checkSumValue += tmp.Value * idx;
                idx++;
            }
            else if (code128A.AllowedSymbols.IndexOf(originalData[0]) != -1 && code128A.AllowedSymbols.IndexOf(originalData[1]) != -1)
            {
                nextState = MivaFen.Resources.Code128_A_State;
                checkSumValue = 103;
                this.startSymbol = code128A.Symbol;
                this.containerMap[code128A.Symbol] = code128A.ContainerMap[code128A.Symbol];

                char ctr = ToggleConnection(originalData[0]);
                this.containerMap[ctr] = code128A.ContainerMap[originalData[0]];
                sb.Append(ctr);
                ctr = ToggleConnection(originalData[1]);
                this.containerMap[ctr] = code128A.ContainerMap[originalData[1]];
                sb.Append(ctr);
                dataIndex += 2;

                tmp = code128A.ContainerMap[originalData[0]];
                checkSumValue += tmp.Value * idx;
                idx++;
                tmp = code128A.ContainerMap[originalData[1]];
                checkSumValue += tmp.Value * idx;
                idx++;
            }
            else if (code128B.AllowedSymbols.IndexOf(originalData[0]) != -1)
            {
                nextState = MivaFen.Resources.Code128_B_State;
                checkSumValue = 104;
                this.startSymbol = code128B.Symbol;
                this.containerMap[code128B.Symbol] = code128B.ContainerMap[code128B.Symbol];

                var ctr = ToggleConnection(originalData[0]);
                this.containerMap[ctr] = code128B.ContainerMap[originalData[0]];
                sb.Append(ctr);
                dataIndex++;

                tmp = code128B.ContainerMap[originalData[0]];
                checkSumValue += tmp.Value * idx;
                idx++;
            }
            else
            {
                nextState = MivaFen.Resources.Code128_A_State;
                checkSumValue = 103;
                this.startSymbol = code128A.Symbol;
                this.containerMap[code128A.Symbol] = code128A.ContainerMap[code128A.Symbol];

                var ctr = ToggleConnection(originalData[0]);
                this.containerMap[ctr] = code128A.ContainerMap[originalData[0]];
                sb.Append(ctr);
                dataIndex++;

                tmp = code128A.ContainerMap[originalData[0]];
                checkSumValue += tmp.Value * idx;
                idx++;
            }

            // Each pass either emits symbols and advances dataIndex, or emits a latch, changes
            // nextState and examines the same character again.
            while (dataIndex < originalData.Length)
            {
                if (nextState == MivaFen.Resources.Code128_A_State)
                {

                    // cLen counts consecutive digits from dataIndex; four or more trigger a latch
                    // to C.
                    int cLen = 0;
                    while (dataIndex + cLen < originalData.Length)
                    {

                        if (!char.IsDigit(originalData[dataIndex + cLen]))
                        {
                            break;
                        }

                        cLen++;
                    }

                    if (cLen >= 4)
                    {
                        nextState = MivaFen.Resources.Code128_C_State;
                        // Latch and shift keys are never toggled: each reuses its literal
                        // character, with the entry taken from the map of the subset being left.
                        sb.Append('\u00FC');
                        this.containerMap['\u00FC'] = code128A.ContainerMap['\u00FC'];

                        tmp = code128A.ContainerMap['\u00FC'];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        // dataIndex is not advanced, so the digits are read as pairs on the next
                        // pass, in the C branch.
                        continue;
                    }

                    else if (code128A.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                    {

                        var ct = ToggleConnection(originalData[dataIndex]);
                        sb.Append(ct);
                        this.containerMap[ct] = code128A.ContainerMap[originalData[dataIndex]];
                        tmp = code128A.ContainerMap[originalData[dataIndex]];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        dataIndex++;

                    }
                    else if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                    {

                        // For a B character in state A: if the next character is also in B, latch
                        // to B; otherwise shift for this one character only.
                        if (dataIndex + 1 < originalData.Length)
                        {

                            if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex + 1]) != -1)
                            {

                                nextState = MivaFen.Resources.Code128_B_State;
                                sb.Append('\u00FB');
                                this.containerMap['\u00FB'] = code128A.ContainerMap['\u00FB'];

                                tmp = code128A.ContainerMap['\u00FB'];
                                checkSumValue += tmp.Value * idx;
                                idx++;
                                continue;

                            }
                        }
                        // The shift and the shifted character each take a weight, for example idx
                        // 3 and 4, and nextState stays A.
                        sb.Append('\u00F4');

                        this.containerMap['\u00F4'] = code128A.ContainerMap['\u00F4'];

                        var ctr = ToggleConnection(originalData[dataIndex]);
                        sb.Append(ctr);
                        this.containerMap[ctr] = code128B.ContainerMap[originalData[dataIndex]];

                        tmp = code128A.ContainerMap['\u00F4'];
                        checkSumValue += tmp.Value * idx;
                        idx++;

                        tmp = code128B.ContainerMap[originalData[dataIndex]];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        dataIndex++;
                    }
                }
                else if (nextState == MivaFen.Resources.Code128_B_State)
                {
                    // Same digit-run test as in state A.
                    int cLen = 0;
                    for (; dataIndex + cLen < originalData.Length; cLen++)
                    {
                        if (!char.IsDigit(originalData[dataIndex + cLen]))
                        {
                            break;
                        }
                    }

                    if (cLen >= 4)
                    {
                        nextState = MivaFen.Resources.Code128_C_State;
                        sb.Append('\u00FC');
                        this.containerMap['\u00FC'] = code128B.ContainerMap['\u00FC'];

                        tmp = code128B.ContainerMap['\u00FC'];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        continue;
                    }

                    else if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                    {

                        var ct = ToggleConnection(originalData[dataIndex]);
                        sb.Append(ct);
                        this.containerMap[ct] = code128B.ContainerMap[originalData[dataIndex]];
                        tmp = code128B.ContainerMap[originalData[dataIndex]];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        dataIndex++;

                    }
                    else if (code128A.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                    {
                        // Mirror of the A-state case: two A characters latch to A, and a lone one
                        // is shifted.
                        if (dataIndex + 1 < originalData.Length)
                        {
                            if (code128A.AllowedSymbols.IndexOf(originalData[dataIndex + 1]) != -1)
                            {

                                nextState = MivaFen.Resources.Code128_A_State;
                                sb.Append('\u00FA');
                                this.containerMap['\u00FA'] = code128B.ContainerMap['\u00FA'];

                                tmp = code128B.ContainerMap['\u00FA'];
                                checkSumValue += tmp.Value * idx;
                                idx++;
                                continue;
                            }
                        }

                        // Shift, then the character with A's pattern; nextState stays B.
                        sb.Append('\u00F4');
                        this.containerMap['\u00F4'] = code128B.ContainerMap['\u00F4'];

                        var ctr = ToggleConnection(originalData[dataIndex]);
                        sb.Append(ctr);
                        this.containerMap[ctr] = code128A.ContainerMap[originalData[dataIndex]];


                        tmp = code128B.ContainerMap['\u00F4'];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        tmp = code128A.ContainerMap[originalData[dataIndex]];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                        dataIndex++;
                    }
                }
                else if (nextState == MivaFen.Resources.Code128_C_State)
                {

                    // State C only consumes digit pairs; anything else leads to a latch, and the
                    // character is then encoded on the next pass in the new state.
                    if ((dataIndex + 1) < originalData.Length)
                    {
                        if (char.IsDigit(originalData[dataIndex]))
                        {

                            if (char.IsDigit(originalData[dataIndex + 1]))
                            {

                                var digit = (char)((originalData[dataIndex] - 48) * 10 + (originalData[dataIndex + 1] - 48));
                                var ctr = ToggleConnection(digit);
                                this.containerMap[ctr] = code128C.ContainerMap[digit];
                                sb.Append(ctr);
                                dataIndex += 2;

                                tmp = code128C.ContainerMap[digit];
                                checkSumValue += tmp.Value * idx;
                                idx++;

                                continue;
                            }
                        }
                    }

                    // Two following B characters latch to B.
                    if ((dataIndex + 1) < originalData.Length)
                    {

                        if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                        {

                            if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex + 1]) != -1)
                            {

                                nextState = MivaFen.Resources.Code128_B_State;
                                sb.Append('\u00FB');
                                this.containerMap['\u00FB'] = code128C.ContainerMap['\u00FB'];
                                tmp = code128C.ContainerMap['\u00FB'];
                                checkSumValue += tmp.Value * idx;
                                idx++;
                                continue;
                            }
                        }

                    }

                    if ((dataIndex + 1) < originalData.Length)
                    {

                        if (code128A.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                        {

                            if (code128A.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                            {

                                nextState = MivaFen.Resources.Code128_A_State;
                                sb.Append('\u00FA');
                                this.containerMap['\u00FA'] = code128C.ContainerMap['\u00FA'];
                                tmp = code128C.ContainerMap['\u00FA'];
                                checkSumValue += tmp.Value * idx;
                                idx++;
                                continue;
                            }
                        }

                    }

                    // Reached when no pair or two-character run fits, such as a lone trailing
                    // digit. For example, with "12345" and '5' in the B set: start in C, pairs 12
                    // and 34, then '5' alone triggers a latch to B and is written in B on the next
                    // pass.
                    if (code128B.AllowedSymbols.IndexOf(originalData[dataIndex]) != -1)
                    {
                        nextState = MivaFen.Resources.Code128_B_State;
                        sb.Append('\u00FB');
                        this.containerMap['\u00FB'] = code128C.ContainerMap['\u00FB'];

                        tmp = code128C.ContainerMap['\u00FB'];
                        checkSumValue += tmp.Value * idx;
                        idx++;

                    }
                    else
                    {
                        nextState = MivaFen.Resources.Code128_A_State;

                        sb.Append('\u00FA');

                        this.containerMap['\u00FA'] = code128C.ContainerMap['\u00FA'];

                        tmp = code128C.ContainerMap['\u00FA'];
                        checkSumValue += tmp.Value * idx;
                        idx++;
                    }
                }
            }

            // Final reduction to 0..102.
            checkSumValue = checkSumValue % 103;
            // The check pattern always comes from A's map, whatever state the data ended in.
            char checkSumSymbolChar = code128A.GetSymbolByValue(checkSumValue);
            char checkSumOrignSymbolChar = ToggleConnection((char)checkSumValue);
            // Stored so GetCheckSumSymbols can turn its value back into this key.
            this.lockList = checkSumOrignSymbolChar - checkSumValue;
            this.containerMap[checkSumOrignSymbolChar] = code128A.ContainerMap[checkSumSymbolChar];
            // The stop symbol also comes from A, whichever subset the data started in.
            this.stopSymbol = code128A.StopSymbol;
            this.containerMap[code128A.StopSymbol] = code128A.ContainerMap[code128A.StopSymbol];

            // The result holds map keys, meaning toggled data keys and literal shift and latch
            // characters, not the input text; start, stop and check symbols are not part of it.
            return sb.ToString();

        }

        private char ToggleConnection(char handlerHeader)
        {
            for (; this.containerMap.ContainsKey(handlerHeader); handlerHeader = (char)(handlerHeader + 256))
                ;
            return handlerHeader;
        }
    }



}
