/*
 * Builds CODE128 symbols, where in mixed mode the data is split among three character sets and
 * set-switch or shift characters are inserted as digit runs and character kinds change.
 * GetDataToEncode clears filterEnabled and refills it with only the entries this data needs,
 * copied from freshly made A, B and C barcodes. Each encoded position gets its own key from
 * GetFreeKey, and the method returns the string of those keys while also setting startSymbol,
 * stopSymbol and checkSumOffset. GetCheckSumSymbols calls GetDataToEncode itself, recomputes the
 * weighted sum over the keys, and adds checkSumOffset to reach the key that holds the check
 * pattern.
 */
using System;
using System.Text;
using MivaFen.Graphics;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
    /// <summary>
    /// CODE 128
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        #region Fields

        /// <summary>
        /// Определяет, является ли штрихкод CODE128 - случаем, когда штрихкод кодирует символы из 3 наборов.
        /// </summary>
        protected bool isMixedBarcode;

        #endregion

        #region PdfCode128Barcode()

        /// <summary>
        /// Инициализирует новый экземпляр класса <c>PdfCode128Barcode</c>.
        /// </summary>
        public PdfCode128Barcode()
        {
            // Both quiet zones are set to 10, and mixed mode is on. A set-specific subclass such
            // as PdfCode128BBarcode clears the flag again in its own constructor body.
            this.QuietZones.Left = this.QuietZones.Right = 10;
            this.isMixedBarcode = true;
        }

        /// <summary>
        /// Инициализирует новый экземпляр класса <c>PdfCode128Barcode</c>.
        /// </summary>
        /// <param name="data">Данные для кодирования.</param>
        public PdfCode128Barcode(string data)
            : this()
        {
            // The assignment runs after this() has set the quiet zones and the mixed flag, so the
            // Data setter sees both.
            this.Data = data;
        }

        #endregion

        #region logic

        #region checkSumOffset

        /// <summary>
        /// This holds the difference between the key chosen for the check pattern and the check
        /// value. For example, a check value of 42 whose key 42 is taken moves to key 298, giving
        /// an offset of 256. GetCheckSumSymbols adds the offset back to the recomputed sum, and
        /// only GetDataToEncode's one-character and general paths assign it.
        /// </summary>
        private int checkSumOffset;

        #endregion

        /// <summary>
        /// Initializes the barcode.
        /// </summary>
        protected override void Initialize()
        {
            // In mixed mode, GetDataToEncode replaces this with the A barcode's firstOptions.
            this.stopSymbol = 'ÿ';
            this.allowedSymbols = "\x00" +
                "\x01\x02\x03\x04\x05\x06\x07\x08\x09\x0a\x0b\x0c\x0d\x0e\x0f" +
                "\x10\x11\x12\x13\x14\x15\x16\x17\x18\x19\x1a\x1b\x1c\x1d\x1e\x1f" +
                " !\"#$%&'()*+,-./0123456789:;<=>?" +
                "@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_" +
                "`abcdefghijklmnopqrstuvwxyz{|}~\x7f" +
                "ðñòóô";

            this.intercharacterGapSize = 0; // No gap in CODE128.
            // When this is false, GetCheckSumSymbols returns null.
            this.enableCheckSum = true;
            this.showCheckSum = false;
        }

        /// <summary>
        /// Gets the check-sum symbols.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (this.enableCheckSum)
            {
                // This call is what rebuilds filterEnabled, startSymbol and checkSumOffset in
                // mixed mode, so every lookup below depends on it having run first. In mixed mode
                // the returned string holds keys, not the original text.
                string data = this.GetDataToEncode(this.data);
                // The sum is the start entry's RebuildActivity plus, for each character, its
                // entry's RebuildActivity times its position counted from 1. Characters with no
                // entry add nothing. With a start of 103 and keys worth 10 and 20, the sum is 103
                // + 10 + 40 = 153, and 153 % 103 = 50.
                int sum = this.filterEnabled[this.startSymbol].RebuildActivity;
                for (int i = 0; i < data.Length; i++)
                {
                    if (this.filterEnabled.ContainsKey(data[i]))
                        sum += this.filterEnabled[data[i]].RebuildActivity * (i + 1);
                }

                // GetDataToEncode increments counter once for every key it appends, so its weights
                // match i + 1 here. When the start entry's RebuildActivity equals the 103, 104 or
                // 105 that method starts from, this sum equals its checkSum, and sum +
                // checkSumOffset is exactly the checkKey it registered.
                sum %= 103;
                char checkSum = '\0';
                // Mixed mode reaches the check pattern through the stored key offset. Otherwise
                // the subclass's GetSymbolByValue maps the value to a character in its own table.
                if (this.isMixedBarcode)
                    checkSum = (char)(sum + this.checkSumOffset);
                else
                    checkSum = this.GetSymbolByValue((int)sum);
                return new char[] {checkSum};
            }

            return null;
        }

        /// <summary>
        /// Определяет символ, управляющий кодировкой в последовательность.
        /// </summary>
        /// <param name="originalData">Оригинальные данные.</param>
        protected override string GetDataToEncode(string originalData)
        {
            // This starts at the constant for the chosen start set and collects each position's
            // RebuildActivity times its weight.
            int checkSum = 0;

            // The three instances only serve as sources: their CleanXmlFile entries, pathInstance,
            // firstOptions and FormatProcess are read, and nothing is written back to them.
            PdfCode128ABarcode code128A = new PdfCode128ABarcode();
            PdfCode128BBarcode code128B = new PdfCode128BBarcode();
            PdfCode128CBarcode code128C = new PdfCode128CBarcode();

            // Clearing first stops entries from an earlier call reaching this one, and lets
            // GetFreeKey start from the plain character codes. Until this method runs, the table
            // is empty.
            this.filterEnabled.Clear();

            // For null or empty data, the start and stop come from the A barcode, together with
            // the A entry keyed '\0', and an empty string is returned.
            if (string.IsNullOrEmpty(originalData))
            {
                // Стартовый набор.
                this.startSymbol = code128A.pathInstance;
                this.filterEnabled[code128A.pathInstance] = code128A.CleanXmlFile[code128A.pathInstance];

                // Стоп-кодовый набор.
                this.stopSymbol = code128A.firstOptions;
                this.filterEnabled[code128A.firstOptions] = code128A.CleanXmlFile[code128A.firstOptions];
                this.filterEnabled['\x0'] = code128A.CleanXmlFile['\x0'];
                return "";
            }

            // The A FormatProcess is tested first, so a character that is in both A and B gets the
            // A start. Anything else takes the B start.
            if (originalData.Length == 1)
            {
                if (code128A.FormatProcess.IndexOf(originalData[0]) != -1)
                {
                    checkSum = 103;
                    // Стартовый набор.
                    this.startSymbol = code128A.pathInstance;
                    this.filterEnabled[code128A.pathInstance] = code128A.CleanXmlFile[code128A.pathInstance];

                    // Стоп-кодовый набор.
                    this.stopSymbol = code128A.firstOptions;
                    this.filterEnabled[code128A.firstOptions] = code128A.CleanXmlFile[code128A.firstOptions];

                    // The data character serves as its own key, and it is registered before the
                    // check key is chosen. If the check value's code equals this character,
                    // GetFreeKey moves the check key up by 256.
                    this.filterEnabled[originalData[0]] = code128A.CleanXmlFile[originalData[0]];

                    PaneConverter s = code128A.CleanXmlFile[originalData[0]];
                    // Adding 103 and then taking the remainder by 103 leaves the entry's value
                    // alone: a value of 33 gives (103 + 33) % 103 = 33.
                    checkSum = (checkSum + s.RebuildActivity) % 103;
                    char value1 = code128A.GetSymbolByValue(checkSum);
                    // The A symbol for the check value is stored under a free key, and
                    // checkSumOffset records how far that key lies from the value.
                    char h1 = GetFreeKey((char)checkSum);
                    this.checkSumOffset = h1 - checkSum;
                    this.filterEnabled[h1] = code128A.CleanXmlFile[value1];
                    // The one-character string comes back unchanged, since its character is
                    // already its own key.
                    return originalData;
                }

                checkSum = 104;
                // Стартовый набор.
                this.startSymbol = code128B.pathInstance;
                this.filterEnabled[code128B.pathInstance] = code128B.CleanXmlFile[code128B.pathInstance];

                // Стоп-кодовый набор.
                this.stopSymbol = code128B.firstOptions;
                this.filterEnabled[code128B.firstOptions] = code128B.CleanXmlFile[code128B.firstOptions];

                this.filterEnabled[originalData[0]] = code128B.CleanXmlFile[originalData[0]];

                PaneConverter s1 = code128B.CleanXmlFile[originalData[0]];
                // With the B start, a value of 33 gives (104 + 33) % 103 = 34.
                checkSum = (checkSum + s1.RebuildActivity) % 103;
                char value2 = code128B.GetSymbolByValue(checkSum);
                char h2 = GetFreeKey((char)checkSum);
                this.checkSumOffset = h2 - checkSum;
                this.filterEnabled[h2] = code128B.CleanXmlFile[value2];
                return originalData;
            }

            // This is the general path, for two or more characters.
            string currentCharset = "";
            int i = 0;
            StringBuilder sb = new StringBuilder();
            int counter = 1;

            // The start set comes from the first two characters: two digits pick C, both in B pick
            // B, both in A pick A, the first alone in B picks B, and anything else picks A. Digits
            // win over both letter sets.
            if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
            {
                currentCharset = "C";
                checkSum = 105;

                // Стартовый набор.
                this.startSymbol = code128C.pathInstance;
                this.filterEnabled[code128C.pathInstance] = code128C.CleanXmlFile[code128C.pathInstance];

                // Two digits become one value: "42" gives (52 − 48)·10 + (50 − 48) = 42. That
                // value is both the C key and the starting code passed to GetFreeKey.
                char value = (char)(((int)originalData[0] - 48) * 10 + ((int)originalData[1] - 48));
                char h = GetFreeKey(value);
                this.filterEnabled[h] = code128C.CleanXmlFile[value];
                sb.Append(h);

                i += 2;
                PaneConverter s = code128C.CleanXmlFile[value];
                // counter starts at 1 and grows with every appended key, so each weight matches
                // the position GetCheckSumSymbols uses.
                checkSum += s.RebuildActivity * counter;
                counter++;
            }
            else if (code128B.FormatProcess.IndexOf(originalData[0]) != -1 && code128B.FormatProcess.IndexOf(originalData[1]) != -1)
            {
                currentCharset = "B";
                checkSum = 104;

                // Стартовый набор.
                this.startSymbol = code128B.pathInstance;
                this.filterEnabled[code128B.pathInstance] = code128B.CleanXmlFile[code128B.pathInstance];

                // Every occurrence gets its own key. If the data starts "aa" and both are in B,
                // the first 'a' takes key 97 and the second moves to 353, both mapping to the same
                // B entry.
                char hHidePath = GetFreeKey(originalData[0]);
                this.filterEnabled[hHidePath] = code128B.CleanXmlFile[originalData[0]];
                sb.Append(hHidePath);

                hHidePath = GetFreeKey(originalData[1]);
                this.filterEnabled[hHidePath] = code128B.CleanXmlFile[originalData[1]];
                sb.Append(hHidePath);

                i += 2;
                PaneConverter s = code128B.CleanXmlFile[originalData[0]];
                checkSum += s.RebuildActivity * counter;
                counter++;
                s = code128B.CleanXmlFile[originalData[1]];
                checkSum += s.RebuildActivity * counter;
                counter++;
            }
            else if (code128A.FormatProcess.IndexOf(originalData[0]) != -1 && code128A.FormatProcess.IndexOf(originalData[1]) != -1)
            {
                currentCharset = "A";
                checkSum = 103;

                // Стартовый набор.
                this.startSymbol = code128A.pathInstance;
                this.filterEnabled[code128A.pathInstance] = code128A.CleanXmlFile[code128A.pathInstance];

                char hHidePath = GetFreeKey(originalData[0]);
                this.filterEnabled[hHidePath] = code128A.CleanXmlFile[originalData[0]];
                sb.Append(hHidePath);

                hHidePath = GetFreeKey(originalData[1]);
                this.filterEnabled[hHidePath] = code128A.CleanXmlFile[originalData[1]];
                sb.Append(hHidePath);

                i += 2;
                PaneConverter s = code128A.CleanXmlFile[originalData[0]];
                checkSum += s.RebuildActivity * counter;
                counter++;
                s = code128A.CleanXmlFile[originalData[1]];
                checkSum += s.RebuildActivity * counter;
                counter++;
            }
            else if (code128B.FormatProcess.IndexOf(originalData[0]) != -1)
            {
                currentCharset = "B";
                checkSum = 104;

                // Стартовый набор.
                this.startSymbol = code128B.pathInstance;
                this.filterEnabled[code128B.pathInstance] = code128B.CleanXmlFile[code128B.pathInstance];

                char hHidePath = GetFreeKey(originalData[0]);
                this.filterEnabled[hHidePath] = code128B.CleanXmlFile[originalData[0]];
                sb.Append(hHidePath);

                // Only the first character is consumed here, and the loop handles the second.
                i++;
                PaneConverter s = code128B.CleanXmlFile[originalData[0]];
                checkSum += s.RebuildActivity * counter;
                counter++;
            }
            else
            {
                currentCharset = "A";
                checkSum = 103;

                // Стартовый набор.
                this.startSymbol = code128A.pathInstance;
                this.filterEnabled[code128A.pathInstance] = code128A.CleanXmlFile[code128A.pathInstance];

                char hHidePath = GetFreeKey(originalData[0]);
                this.filterEnabled[hHidePath] = code128A.CleanXmlFile[originalData[0]];
                sb.Append(hHidePath);

                i++;
                PaneConverter s = code128A.CleanXmlFile[originalData[0]];
                checkSum += s.RebuildActivity * counter;
                counter++;
            }

            // Each pass runs the block for currentCharset. These are separate ifs, not else-ifs,
            // so when a block switches set without a continue, the new set's block runs in the
            // same pass.
            while (i < originalData.Length)
            {
                if (currentCharset == "A")
                {
                    // j counts consecutive digits starting at i, and a run of four or more
                    // switches to C even in mid-string.
                    int j = 0;
                    while (i + j < originalData.Length)
                    {
                        if (!char.IsDigit(originalData[i + j]))
                            break;
                        j++;
                    }
                    // The switch appends 'ü' and adds its weight but leaves i where it is, so the
                    // C block below pairs these digits in the same pass.
                    if (j >= 4)
                    {
                        currentCharset = "C";
                        sb.Append("ü");
                        this.filterEnabled['ü'] = code128A.CleanXmlFile['ü'];
                        PaneConverter s = code128A.CleanXmlFile['ü'];
                        checkSum += s.RebuildActivity * counter;
                        counter++;
                    }
                    else if (code128A.FormatProcess.IndexOf(originalData[i]) != -1)
                    {
                        char hHidePath = GetFreeKey(originalData[i]);
                        sb.Append(hHidePath);
                        this.filterEnabled[hHidePath] = code128A.CleanXmlFile[originalData[i]];
                        PaneConverter s = code128A.CleanXmlFile[originalData[i]];
                        checkSum += s.RebuildActivity * counter;
                        counter++;
                        i++;
                    }
                    else if (code128B.FormatProcess.IndexOf(originalData[i]) != -1)
                    {
                        // If the following character is also in B, the code latches to B with 'û'
                        // and continues without consuming anything. Otherwise it emits a
                        // one-character shift.
                        if (i + 1 < originalData.Length)
                        {
                            if (code128B.FormatProcess.IndexOf(originalData[i + 1]) != -1)
                            {
                                currentCharset = "B";
                                sb.Append("û");
                                this.filterEnabled['û'] = code128A.CleanXmlFile['û'];
                                PaneConverter d = code128A.CleanXmlFile['û'];
                                checkSum += d.RebuildActivity * counter;
                                counter++;
                                continue;
                            }
                        }

                        // The shift character's entry comes from the A barcode and the shifted
                        // character's entry from B. Together they take two weighted positions.
                        sb.Append("ô");
                        this.filterEnabled['ô'] = code128A.CleanXmlFile['ô'];

                        char hHidePath = GetFreeKey(originalData[i]);
                        sb.Append(hHidePath);
                        this.filterEnabled[hHidePath] = code128B.CleanXmlFile[originalData[i]];

                        PaneConverter s = code128A.CleanXmlFile['ô'];
                        checkSum += s.RebuildActivity * counter;
                        counter++;

                        s = code128B.CleanXmlFile[originalData[i]];
                        checkSum += s.RebuildActivity * counter;
                        counter++;

                        i++;
                    }
                }

                if (currentCharset == "B")
                {
                    int j = 0;
                    while (i + j < originalData.Length)
                    {
                        if (!char.IsDigit(originalData[i + j]))
                            break;
                        j++;
                    }
                    // Starting "AB1234" in B, the pass at i = 2 finds four digits, appends 'ü',
                    // and the C block then encodes 12 and, on the next pass, 34.
                    if (j >= 4)
                    {
                        currentCharset = "C";
                        sb.Append('ü');
                        this.filterEnabled['ü'] = code128B.CleanXmlFile['ü'];
                        PaneConverter d = code128B.CleanXmlFile['ü'];
                        checkSum += d.RebuildActivity * counter;
                        counter++;
                    }
                    else if (code128B.FormatProcess.IndexOf(originalData[i]) != -1)
                    {
                        char hHidePath = GetFreeKey(originalData[i]);
                        sb.Append(hHidePath);
                        this.filterEnabled[hHidePath] = code128B.CleanXmlFile[originalData[i]];
                        PaneConverter d = code128B.CleanXmlFile[originalData[i]];
                        checkSum += d.RebuildActivity * counter;
                        counter++;
                        i++;
                    }
                    else if (code128A.FormatProcess.IndexOf(originalData[i]) != -1)
                    {
                        // This mirrors the A block: two A characters in a row latch to A with 'ú',
                        // while a single one is shifted with 'ô'.
                        if (i + 1 < originalData.Length)
                        {
                            if (code128A.FormatProcess.IndexOf(originalData[i + 1]) != -1)
                            {
                                currentCharset = "A";
                                sb.Append('ú');
                                this.filterEnabled['ú'] = code128B.CleanXmlFile['ú'];
                                PaneConverter d = code128B.CleanXmlFile['ú'];
                                checkSum += d.RebuildActivity * counter;
                                counter++;
                                continue;
                            }
                        }

                        // Here the shift entry comes from B, and the shifted character's entry
                        // from A.
                        sb.Append('ô');
                        this.filterEnabled['ô'] = code128B.CleanXmlFile['ô'];

                        char hHidePath = GetFreeKey(originalData[i]);
                        sb.Append(hHidePath);
                        this.filterEnabled[hHidePath] = code128A.CleanXmlFile[originalData[i]];

                        PaneConverter s = code128B.CleanXmlFile['ô'];
                        checkSum += s.RebuildActivity * counter;
                        counter++;

                        s = code128A.CleanXmlFile[originalData[i]];
                        checkSum += s.RebuildActivity * counter;
                        counter++;

                        i++;
                    }
                }

                if (currentCharset == "C")
                {
                    // A pair needs two characters. For "12345" the C block encodes 12 and 34, and
                    // then the lone '5' fails every i + 1 test below.
                    if (i + 1 < originalData.Length && char.IsDigit(originalData[i]))
                    {
                        if (char.IsDigit(originalData[i + 1]))
                        {
                            char value = (char)(((int)originalData[i] - 48) * 10 + ((int)originalData[i + 1] - 48));
                            char h = GetFreeKey(value);
                            this.filterEnabled[h] = code128C.CleanXmlFile[value];
                            sb.Append(h);
                            i += 2;
                            PaneConverter d = code128C.CleanXmlFile[value];
                            checkSum += d.RebuildActivity * counter;
                            counter++;
                            continue;
                        }
                    }

                    // When the current and the next character are both in B, the code latches to
                    // B.
                    if (i + 1 < originalData.Length)
                    {
                        if (code128B.FormatProcess.IndexOf(originalData[i]) != -1)
                        {
                            if (code128B.FormatProcess.IndexOf(originalData[i + 1]) != -1)
                            {
                                currentCharset = "B";
                                sb.Append('û');
                                this.filterEnabled['û'] = code128C.CleanXmlFile['û'];
                                PaneConverter d = code128C.CleanXmlFile['û'];
                                checkSum += d.RebuildActivity * counter;
                                counter++;
                                continue;
                            }
                        }
                    }

                    // This switches to A when the current character is in the A FormatProcess.
                    if (i + 1 < originalData.Length)
                    {
                        if (code128A.FormatProcess.IndexOf(originalData[i]) != -1)
                        {
                            if (code128A.FormatProcess.IndexOf(originalData[i]) != -1)
                            {
                                currentCharset = "A";
                                sb.Append('ú');
                                this.filterEnabled['ú'] = code128C.CleanXmlFile['ú'];
                                PaneConverter d = code128C.CleanXmlFile['ú'];
                                checkSum += d.RebuildActivity * counter;
                                counter++;
                                continue;
                            }
                        }
                    }

                    // For a final character, or one not matched above, the code picks B if the
                    // character is in B and A otherwise. There is no continue, so the character is
                    // encoded in that set on the next pass.
                    if (code128B.FormatProcess.IndexOf(originalData[i]) != -1)
                    {
                        currentCharset = "B";
                        sb.Append('û');
                        this.filterEnabled['û'] = code128C.CleanXmlFile['û'];
                        PaneConverter d = code128C.CleanXmlFile['û'];
                        checkSum += d.RebuildActivity * counter;
                        counter++;
                    }
                    else
                    {
                        currentCharset = "A";
                        sb.Append('ú');
                        this.filterEnabled['ú'] = code128C.CleanXmlFile['ú'];
                        PaneConverter d = code128C.CleanXmlFile['ú'];
                        checkSum += d.RebuildActivity * counter;
                        counter++;
                    }
                }
            }

            // For example, if checkSum is 42 and key 42 already holds a data entry, checkKey
            // becomes 298 and checkSumOffset becomes 256. The stored pattern is A's symbol for 42.
            checkSum %= 103;
            char checkSymbol = code128A.GetSymbolByValue(checkSum);
            char checkKey = GetFreeKey((char)checkSum);
            this.checkSumOffset = checkKey - checkSum;
            this.filterEnabled[checkKey] = code128A.CleanXmlFile[checkSymbol];

            // Стоп-кодовый набор.
            this.stopSymbol = code128A.firstOptions;
            this.filterEnabled[code128A.firstOptions] = code128A.CleanXmlFile[code128A.firstOptions];

            // The result is the sequence of table keys, one per weighted position, not the input
            // characters.
            return sb.ToString();

        }

        /// <summary>
        /// Starting at the given code, this steps by 256 until it finds a key not yet in
        /// filterEnabled. For example, 97 is tried first, then 353, then 609.
        /// </summary>
        char GetFreeKey(char symbol)
        {
            for (; this.filterEnabled.ContainsKey(symbol); symbol = (char)(symbol + 256))
            { }

            return symbol;
        }

        #endregion
    }
}
