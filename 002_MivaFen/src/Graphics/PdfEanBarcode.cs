/*
 * Turns a digit string into an EAN-style bar symbol and draws it, with an optional 2- or 5-digit
 * supplement to its right. GetBarcodeText builds the displayed digits from the prefix, the data
 * and a computed check digit. GetDataToEncode then lets the first of those digits choose, for each
 * following left-half digit, one of two left-hand bar sets, inserts the middle guard and keeps the
 * right half as plain digit keys. Render draws through RenderSymbol on its own path when the text
 * is embedded, and otherwise hands off to base.Render. In both cases it then places the
 * supplement, and GetActualWidth reserves room for the outside digits and the supplement. The
 * pattern tables and symbolBars entries that every step reads are filled in by Initialize.
 */
using System;
using System.Text;
using MivaFen.NetCore;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents EAN barcode standard.
    /// </summary>
    public abstract class PdfEanBarcode : Pdf1DBarcode
    {

        #region Private Data

        /// <summary>
        /// Read only by Render, where it decides whether the leading digit's text box starts at the
        /// bar top or half a text height lower.
        /// </summary>
        private bool m_FirstDigitOnSameBaseline;

        #endregion

        #region  Protected Fields

        /// <summary>
        /// Data supplement.
        /// </summary>
        protected string supplement;

        /// <summary>
        /// Supplement text position.
        /// </summary>
        protected PdfBarcodeTextPosition supplementTextPosition;

        /// <summary>
        /// Supplement Y dimension.
        /// </summary>
        protected double supplementYDimension;

        #endregion

        /// <summary>
        /// Width adjustment in modules that RenderSymbol applies to bars of digits 1, 2, 7 and 8.
        /// Both constructors set it to zero, so as shown no adjustment is made.
        /// </summary>
        private double m_Gap;

        /// <summary>
        /// Group encode count.
        /// </summary>
        protected int groupEncodeCount;

        /// <summary>
        /// Group display count.
        /// </summary>
        protected int groupDisplayCount;

        /// <summary>
        /// Modules per data digit. Render multiplies it by the module width and a digit count to
        /// size the text boxes under the bars.
        /// </summary>
        private int m_DigitModules;

        /// <summary>
        /// Separate check digit.
        /// </summary>
        protected bool separateCheckDigit;

        /// <summary>
        /// Split data.
        /// </summary>
        protected bool splitData;

        /// <summary>
        /// Middle symbol.
        /// </summary>
        protected char middleSymbol;
        
        /// <summary>
        /// Indexed by the first displayed digit. Each of the six entries is added to the value of
        /// the matching following left-half digit: 0 keeps it on keys 0-9 and 16 moves it to keys
        /// 16-25.
        /// </summary>
        private byte[][] m_LeftPatterns;

        /// <summary>
        /// Rows for a 2-digit supplement, indexed by the parity 0-3 from GetSupplementParity. Each
        /// entry is added to one digit's value in the same way as m_LeftPatterns.
        /// </summary>
        private byte[][] m_SupplementPatterns1;

        /// <summary>
        /// Rows for a 5-digit supplement, indexed by the parity 0-9 from GetSupplementParity.
        /// </summary>
        private byte[][] m_SupplementPatterns2;

        /// <summary>
        /// Space in modules between the main symbol and the supplement. GetSupplementWidth adds it,
        /// and RenderSupplement subtracts it again so that the supplement bars are measured from
        /// the right edge.
        /// </summary>
        private double m_SupplementGap;

        /// <summary>
        /// Initializes a new instance of the PdfEanBarcode class.
        /// </summary>
        public PdfEanBarcode()
        {
            m_Gap = 0.0;
            m_FirstDigitOnSameBaseline = false;
        }

        /// <summary>
        /// Initializes a new instance of the PdfEanBarcode class.
        /// </summary>
        /// <param name="data"></param>
        public PdfEanBarcode(string data)
            : base(data)
        {
            m_Gap = 0.0;
            m_FirstDigitOnSameBaseline = false;
        }

        #region Public Properties

        /// <summary>
        /// Specifies if first digit is rendered on the same baseline as other digits are.
        /// </summary>
        public bool FirstDigitOnSameBaseline
        {
            get
            {
                return m_FirstDigitOnSameBaseline;
            }
            set
            {
                m_FirstDigitOnSameBaseline = value;
            }
        }

        /// <summary>
        /// Data supplement.
        /// </summary>
        public string Supplement
        {
            get
            {
                return supplement;
            }
            set
            {
                // A null or empty value skips validation and clears the supplement.
                // GetSupplementWidth and RenderSupplement then add and draw nothing.
                if (value != null && value.Length > 0)
                {
                    int i = 0;

                    while (i < value.Length)
                    {
                        // Characters are checked before the length, so a value such as "12a" fails
                        // with the invalid-characters message rather than the length message.
                        // allowedSymbols comes from Initialize.
                        if (allowedSymbols.IndexOf(value[i]) == -1)
                        {
                            throw new ArgumentOutOfRangeException("Supplement", "Invalid characters in data supplement");
                        }

                        i++;
                    }

                    // The length also decides which parity table GetSupplementSymbols uses: two
                    // digits select m_SupplementPatterns1 and five select m_SupplementPatterns2.
                    if (value.Length != 2 && value.Length != 5)
                    {
                        throw new ArgumentOutOfRangeException("Supplement", "Supplement allows only 2 or 5 digits.");
                    }
                }

                supplement = value;
            }
        }

        /// <summary>
        /// Supplement text position.
        /// </summary>
        public PdfBarcodeTextPosition SupplementTextPosition
        {
            get
            {
                return supplementTextPosition;
            }

            set
            {
                supplementTextPosition = value;
            }
        }

        /// <summary>
        /// Supplement Y dimension.
        /// </summary>
        public double SupplementYDimension
        {
            get
            {
                return supplementYDimension;
            }
            set
            {
                // The value becomes the supplement bar height in RenderSupplement, so zero or a
                // negative value is rejected here.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("SupplementYDimension", "SupplementYDimension can not be less than or equal to zero.");
                }

                supplementYDimension = value;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Initialize.
        /// </summary>
        protected override void Initialize()
        {
            // Every digit entry in symbolBars below has widths summing to 7, for example 3+2+1+1
            // for '0' or 0+3+2+1+1 for key 0.
            m_DigitModules = 7;
            // Measured in modules; GetSupplementWidth multiplies it by xDimension.
            m_SupplementGap = 10.0;

            // font.Size also serves as the text height in Render and GetActualHeight, so changing
            // it changes the bar layout as well as the text.
            font.Size = 8;

            // These three symbols are only keys into symbolBars for the guard patterns.
            // They are not printed text.
            startSymbol = 'ý';
            // GetDataToEncode always inserts this key between the two halves, whether or not start
            // and stop characters are shown.
            middleSymbol = 'þ';
            stopSymbol = 'ÿ';
            allowedSymbols = "0123456789";

            // With a zero gap, the digit symbols sit directly next to each other.
            intercharacterGapSize = 0;
            enableCheckSum = true;
            showCheckSum = true;
            // With embedded text as the default, Render takes its own drawing path here instead of
            // calling base.Render.
            barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;

            // Supplement text is drawn above the supplement bars unless this is changed.
            supplementTextPosition = PdfBarcodeTextPosition.Top;
            m_LeftPatterns = new byte[10][];
            // Every row begins with 0, so the first left-half digit after the leading digit always
            // uses keys 0-9.
            m_LeftPatterns[0] = new byte[6] { 0, 0, 0, 0, 0, 0 };
            m_LeftPatterns[1] = new byte[6] { 0, 0, 16, 0, 16, 16 };
            m_LeftPatterns[2] = new byte[6] { 0, 0, 16, 16, 0, 16 };
            m_LeftPatterns[3] = new byte[6] { 0, 0, 16, 16, 16, 0 };
            m_LeftPatterns[4] = new byte[6] { 0, 16, 0, 0, 16, 16 };
            m_LeftPatterns[5] = new byte[6] { 0, 16, 16, 0, 0, 16 };
            m_LeftPatterns[6] = new byte[6] { 0, 16, 16, 16, 0, 0 };
            m_LeftPatterns[7] = new byte[6] { 0, 16, 0, 16, 0, 16 };
            m_LeftPatterns[8] = new byte[6] { 0, 16, 0, 16, 16, 0 };
            m_LeftPatterns[9] = new byte[6] { 0, 16, 16, 0, 16, 0 };

            // The four rows cover every combination of set choices for the two supplement digits.
            m_SupplementPatterns1 = new byte[4][];
            m_SupplementPatterns1[0] = new byte[2] { 0, 0 };
            m_SupplementPatterns1[1] = new byte[2] { 0, 16 };
            m_SupplementPatterns1[2] = new byte[2] { 16, 0 };
            m_SupplementPatterns1[3] = new byte[2] { 16, 16 };

            // Each row has exactly two entries of 16, so two of the five supplement digits move to
            // keys 16-25.
            m_SupplementPatterns2 = new byte[10][];
            m_SupplementPatterns2[0] = new byte[5] { 16, 16, 0, 0, 0 };
            m_SupplementPatterns2[1] = new byte[5] { 16, 0, 16, 0, 0 };
            m_SupplementPatterns2[2] = new byte[5] { 16, 0, 0, 16, 0 };
            m_SupplementPatterns2[3] = new byte[5] { 16, 0, 0, 0, 16 };
            m_SupplementPatterns2[4] = new byte[5] { 0, 16, 16, 0, 0 };
            m_SupplementPatterns2[5] = new byte[5] { 0, 0, 16, 16, 0 };
            m_SupplementPatterns2[6] = new byte[5] { 0, 0, 0, 16, 16 };
            m_SupplementPatterns2[7] = new byte[5] { 0, 16, 0, 16, 0 };
            m_SupplementPatterns2[8] = new byte[5] { 0, 16, 0, 0, 16 };
            m_SupplementPatterns2[9] = new byte[5] { 0, 0, 16, 0, 16 };

            // Keys 0-9 and 16-25 are the two left-half digit sets. Each starts with a 0 entry, so
            // RenderSymbol begins with a space, not a bar. Keys '0'-'9' are the right-half set and
            // start with a bar.
            symbolBars['\x0000'] = new BarcodeCharacter('\x0000', 0, new byte[5] { 0, 3, 2, 1, 1 });
            symbolBars['\x0001'] = new BarcodeCharacter('\x0001', 1, new byte[5] { 0, 2, 2, 2, 1 });
            symbolBars['\x0002'] = new BarcodeCharacter('\x0002', 2, new byte[5] { 0, 2, 1, 2, 2 });
            symbolBars['\x0003'] = new BarcodeCharacter('\x0003', 3, new byte[5] { 0, 1, 4, 1, 1 });
            symbolBars['\x0004'] = new BarcodeCharacter('\x0004', 4, new byte[5] { 0, 1, 1, 3, 2 });
            symbolBars['\x0005'] = new BarcodeCharacter('\x0005', 5, new byte[5] { 0, 1, 2, 3, 1 });
            symbolBars['\x0006'] = new BarcodeCharacter('\x0006', 6, new byte[5] { 0, 1, 1, 1, 4 });
            symbolBars['\x0007'] = new BarcodeCharacter('\x0007', 7, new byte[5] { 0, 1, 3, 1, 2 });
            symbolBars['\x0008'] = new BarcodeCharacter('\x0008', 8, new byte[5] { 0, 1, 2, 1, 3 });
            // '\t' is key 9 of the first left-half set, written as an escape character.
            symbolBars['\t'] = new BarcodeCharacter('\t', 9, new byte[5] { 0, 3, 1, 1, 2 });
            symbolBars['\x0010'] = new BarcodeCharacter('\x0010', 0, new byte[5] { 0, 1, 1, 2, 3 });
            symbolBars['\x0011'] = new BarcodeCharacter('\x0011', 1, new byte[5] { 0, 1, 2, 2, 2 });
            symbolBars['\x0012'] = new BarcodeCharacter('\x0012', 2, new byte[5] { 0, 2, 2, 1, 2 });
            symbolBars['\x0013'] = new BarcodeCharacter('\x0013', 3, new byte[5] { 0, 1, 1, 4, 1 });
            symbolBars['\x0014'] = new BarcodeCharacter('\x0014', 4, new byte[5] { 0, 2, 3, 1, 1 });
            symbolBars['\x0015'] = new BarcodeCharacter('\x0015', 5, new byte[5] { 0, 1, 3, 2, 1 });
            symbolBars['\x0016'] = new BarcodeCharacter('\x0016', 6, new byte[5] { 0, 4, 1, 1, 1 });
            symbolBars['\x0017'] = new BarcodeCharacter('\x0017', 7, new byte[5] { 0, 2, 1, 3, 1 });
            symbolBars['\x0018'] = new BarcodeCharacter('\x0018', 8, new byte[5] { 0, 3, 1, 2, 1 });
            symbolBars['\x0019'] = new BarcodeCharacter('\x0019', 9, new byte[5] { 0, 2, 1, 1, 3 });
            // The right-half entries have no leading 0, so in RenderSymbol their first entry is
            // drawn as a bar.
            symbolBars['0'] = new BarcodeCharacter('0', 0, new byte[4] { 3, 2, 1, 1 });
            symbolBars['1'] = new BarcodeCharacter('1', 1, new byte[4] { 2, 2, 2, 1 });
            symbolBars['2'] = new BarcodeCharacter('2', 2, new byte[4] { 2, 1, 2, 2 });
            symbolBars['3'] = new BarcodeCharacter('3', 3, new byte[4] { 1, 4, 1, 1 });
            symbolBars['4'] = new BarcodeCharacter('4', 4, new byte[4] { 1, 1, 3, 2 });
            symbolBars['5'] = new BarcodeCharacter('5', 5, new byte[4] { 1, 2, 3, 1 });
            symbolBars['6'] = new BarcodeCharacter('6', 6, new byte[4] { 1, 1, 1, 4 });
            symbolBars['7'] = new BarcodeCharacter('7', 7, new byte[4] { 1, 3, 1, 2 });
            symbolBars['8'] = new BarcodeCharacter('8', 8, new byte[4] { 1, 2, 1, 3 });
            symbolBars['9'] = new BarcodeCharacter('9', 9, new byte[4] { 3, 1, 1, 2 });
            // Start pattern of the supplement; GetSupplementSymbols always appends it first.
            symbolBars['\x00f0'] = new BarcodeCharacter('\x00f0', 0, new byte[3] { 1, 1, 2 });
            // Separator placed between supplement digits. The leading 0 draws nothing, so it
            // produces one module of space followed by a one-module bar.
            symbolBars['\x00f1'] = new BarcodeCharacter('\x00f1', 1, new byte[3] { 0, 1, 1 });
            // Key of startSymbol. Its three modules match the guardWidth that Render uses to
            // position the text.
            symbolBars['\x00fd'] = new BarcodeCharacter('\x00fd', 0, new byte[3] { 1, 1, 1 });
            // Key of middleSymbol. The leading 0 makes the middle guard begin with a space,
            // followed by five alternating one-module elements.
            symbolBars['\x00fe'] = new BarcodeCharacter('\x00fe', 0, new byte[6] { 0, 1, 1, 1, 1, 1 });
            symbolBars['\x00ff'] = new BarcodeCharacter('\x00ff', 0, new byte[3] { 1, 1, 1 });
        }

        /// <summary>
        /// Returns the first digit of the barcode data.
        /// </summary>
        /// <returns>Returns the first digit of data.</returns>
        protected virtual string GetFirstDigit()
        {
            // Takes the first character of the full displayed text, which includes any prefix. An
            // override that returns "" removes the leading digit from GetActualWidth and from
            // Render.
            return GetBarcodeText().Substring(0, 1);
        }

        /// <summary>
        /// Gets the actual barcode width.
        /// </summary>
        /// <returns></returns>
        protected override double GetActualWidth()
        {
            // Starts from the base width. The branch below adds text columns only for embedded
            // text, because then the outside digits sit beside the bars.
            double width = base.GetActualWidth();

            if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
            {
                string firstDigit = GetFirstDigit();

                if (firstDigit.Length > 0)
                {
                    width += font.CalculateTextWidth(firstDigit);
                }

                // On the right, the reserved space is the check digit's width when it is drawn
                // separately; otherwise it is the first digit's width again.
                if (separateCheckDigit)
                {
                    char[] checkSum = GetCheckSumSymbols();
                    width += font.CalculateTextWidth(new String(checkSum));
                }
                else
                {
                    if (firstDigit.Length > 0)
                    {
                        width += font.CalculateTextWidth(firstDigit);
                    }
                }
            }

            // Adds nothing when no supplement is set.
            width += GetSupplementWidth();

            return width;
        }

        /// <summary>
        /// Gets the actual barcode height.
        /// </summary>
        /// <returns></returns>
        protected override double GetActualHeight()
        {
            // yDimension is the bar height. The quiet zones are counted in modules and scaled by
            // xDimension.
            double height = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                double emSize = font.Size;

                // Text outside the bars adds a full em. Embedded text adds only half an em,
                // because Render shortens the interior bars by the other half. For example, with
                // yDimension 50, no quiet zones and size 8, the height is 58 for Top/Bottom and 54
                // for the embedded positions.
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    height += emSize;
                }

                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
                {
                    height += emSize / 2.0;
                }
            }

            return height;
        }

        /// <summary>
        /// Returns check sum symbols.
        /// </summary>
        /// <returns></returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Passes the data without its prefix; the overload below adds the prefix itself.
            return GetCheckSumSymbols(data);
        }

        /// <summary>
        /// Returns check sum symbols.
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        protected char[] GetCheckSumSymbols(string data)
        {
            char[] checkSum = new char[1];

            int sum = 0;
            bool weightOdd = true;

            // A prefix from a subclass is part of the weighted sum, so it changes the check digit.
            string prefix = GetDataPrefix();

            string dataToProcess = prefix + data;

            // Walks from the rightmost digit with weights 3, 1, 3, ... For example, "12" gives 2*3
            // + 1*1 = 7, so the check digit is 10 - 7 = 3.
            for (int i = dataToProcess.Length - 1; i >= 0; i--)
            {
                int weight = weightOdd ? 3 : 1;
                int digit = dataToProcess[i] - '0';
                sum += digit * weight;

                weightOdd = !weightOdd;
            }

            // A sum that is a multiple of 10 gives '0' instead of 10, so the result stays a single
            // digit.
            if ((sum % 10) == 0)
            {
                checkSum[0] = '0';
            }
            else
            {
                checkSum[0] = (char)('0' + (10 - (sum % 10)));
            }

            return checkSum;
        }

        /// <summary>
        /// Returns barcode text.
        /// </summary>
        /// <returns>Returns barcode text.</returns>
        protected override string GetBarcodeText()
        {
            char[] checkSum = null;
            string encode = "";

            // When enableCheckSum is false, the text is only the prefix plus the data.
            if (enableCheckSum)
            {
                checkSum = GetCheckSumSymbols();

                for (int i = 0; i < checkSum.Length; i++)
                {
                    encode += checkSum[i];
                }
            }

            // GetDataToEncode splits this same string, so its first character (the first prefix
            // digit when there is a prefix) selects the left-half parity row.
            return GetDataPrefix() + data + encode;
        }

        /// <summary>
        /// Returns data prefix.
        /// </summary>
        /// <returns></returns>
        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        /// Returns barcode symbols to encode.
        /// </summary>
        /// <returns>Returns barcode symbols to encode.</returns>
        protected override string GetBarcodeSymbols()
        {
            // Start and stop keys are added only when showStartStopCharacters is set and the key
            // is non-zero.
            string start = startSymbol != 0 && showStartStopCharacters ? new String(startSymbol, 1) : "";
            string stop = stopSymbol != 0 && showStartStopCharacters ? new String(stopSymbol, 1) : "";

            string encode = GetBarcodeText();

            return start + GetDataToEncode(encode) + stop;
        }

        /// <summary>
        /// Returns data symbols to encode.
        /// </summary>
        /// <param name="originalData"></param>
        /// <returns></returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encode = new StringBuilder();
            // The first digit produces no bars of its own; it only chooses the row of
            // m_LeftPatterns.
            int firstDigit = originalData[0] - '0';
            byte[] digitPattern = m_LeftPatterns[firstDigit];

            // Half of the digits after the first one go to the left half. For 13 characters that
            // is (13 - 1) / 2 = 6 left digits, and the remaining 6 follow the middle guard.
            int length = (originalData.Length - 1) / 2;

            for (int i = 1; i <= length; i++)
            {
                int d = originalData[i] - '0';
                // Turns the digit into key 0-9 or 16-25. For example, with first digit 1 the row
                // is {0,0,16,0,16,16}; the digit at index 3 gets pattern[2] = 16, so a '5' there
                // becomes key 21.
                d += digitPattern[i - 1];

                encode.Append((char)d);
            }

            encode.Append(middleSymbol);

            // Right-half digits stay as the characters '0' to '9', which are keys of the
            // right-hand set.
            encode.Append(originalData.Substring(length + 1));

            return encode.ToString();
        }

        #endregion

        /// <summary>
        /// Callers reach this only after checking that the supplement is non-empty, and the setter
        /// has already limited it to 2 or 5 digits.
        /// </summary>
        private int GetSupplementParity()
        {
            int parity = 0;

            if (supplement.Length == 2)
            {
                // For two digits the parity is the value mod 4; for example, "34" gives 2.
                parity = int.Parse(supplement) % 4;
            }

            if (supplement.Length == 5)
            {
                int d1 = supplement[0] - '0';
                int d2 = supplement[1] - '0';
                int d3 = supplement[2] - '0';
                int d4 = supplement[3] - '0';
                int d5 = supplement[4] - '0';
                // Digits 1, 3 and 5 are weighted 3 and digits 2 and 4 weighted 9. For example,
                // "12345" gives (1+3+5)*3 + (2+4)*9 = 81, so the parity is 1.
                int oddSum = (d1 + d3 + d5) * 3;
                int evenSum = (d2 + d4) * 9;
                parity = (oddSum + evenSum) % 10;
            }

            return parity;
        }

        private string GetSupplementSymbols()
        {
            StringBuilder encode = new StringBuilder();
            // Supplement start key.
            encode.Append('\x00f0');

            int parity = GetSupplementParity();
            // The parity chooses a row, and each digit then gets that row's 0 or 16 offset, just
            // as in GetDataToEncode.
            byte[] pattern = supplement.Length == 2 ? m_SupplementPatterns1[parity] : m_SupplementPatterns2[parity];

            int i = 0;
            while (i < supplement.Length)
            {
                int d = supplement[i] - '0';
                // For example, "34" has parity 2, so the row is {16,0} and the symbols become f0,
                // key 19, f1, key 4.
                d += pattern[i];

                encode.Append((char)d);

                // The separator goes only between digits, never after the last one.
                if (i != supplement.Length - 1)
                {
                    encode.Append('\x00f1');
                }

                i++;
            }

            return encode.ToString();
        }

        private double GetSupplementWidth()
        {
            double width = 0.0;

            if (supplement != null && supplement.Length > 0)
            {
                string symbols = GetSupplementSymbols();

                int i = 0;
                while (i < symbols.Length)
                {
                    BarcodeCharacter aspectProvider = symbolBars[symbols[i]];
                    // Each supplement key's width is taken from its BarcodeCharacter at a module
                    // of 1.0 and then scaled by xDimension.
                    width += aspectProvider.GetWidth(1.0) * xDimension;
                    i++;
                }

                // The gap in front and the right quiet zone are included, so the result is the
                // whole strip the supplement needs.
                width = width + m_SupplementGap * xDimension + RightQuietZone * xDimension;
            }

            return width;
        }

        /// <summary>
        /// Renders the barcode.
        /// </summary>
        protected internal override void Render()
        {
            double moduleWidth = xDimension;
            double barHeight = yDimension;
            double height = GetActualHeight();
            double width = Width;
            double textWidth = 0.0;
            double textHeight = 0.0;
            string text = GetBarcodeText();

            textWidth = font.CalculateTextWidth(text);
            textHeight = font.Size;

            // For non-embedded text, the base class draws the bars and text. The supplement is
            // then centred in the bar-area height, which excludes the quiet zones.
            if (barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
            {
                base.Render();
                RenderSupplement(height - (TopQuietZone + BottomQuietZone) * moduleWidth, textHeight);
                return;
            }

            // Symbols are built before the width check. A zero barcode width draws nothing,
            // including the background and the supplement.
            string symbols = GetBarcodeSymbols();

            if (GetBarcodeWidth() == 0)
            {
                return;
            }

            // Top of the bar area, just below the top quiet zone.
            double y = top + TopQuietZone * moduleWidth;

            if (backgroundColor != null)
            {
                renderer.DrawBar(left, top, width, height, backgroundColor);
            }

            // From here on, height excludes the quiet zones. It sizes the text boxes and is passed
            // to RenderSupplement.
            height -= (TopQuietZone + BottomQuietZone) * moduleWidth;

            double firstDigitWidth = font.CalculateTextWidth(GetFirstDigit());
            double checkDigitWidth = 0.0;

            if (separateCheckDigit)
            {
                char[] checkSum = GetCheckSumSymbols();
                checkDigitWidth = font.CalculateTextWidth(new String(checkSum));
            }

            // x is relative to left, because RenderSymbol adds left itself. It starts past the
            // quiet zone and the leading digit's column.
            double x = firstDigitWidth + LeftQuietZone * moduleWidth;
            double symbolWidth = 0.0;
            double textSpace = 0.0;
            double textOffset = 0.0;

            int i = 0;
            while (i < symbols.Length)
            {
                // The first and last symbols, and with splitData the one at Length/2, stay full
                // height as guards. For start + 6 + middle + 6 + stop = 15 symbols, the middle
                // guard is at index 7. All other symbols lose half a text height to make room for
                // the digits.
                if (i == 0 || i == symbols.Length - 1 || (splitData && i == symbols.Length / 2))
                {
                    textSpace = 0.0;
                }
                else
                {
                    textSpace = textHeight / 2.0;
                }

                // textOffset is only set for TopEmbedded, so for BottomEmbedded it stays 0. With
                // TopEmbedded, guards start half a text height down and digits a full text height
                // down, so both end at y + textHeight/2 + barHeight.
                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                {
                    textOffset = textSpace + textHeight / 2.0;
                }

                symbolWidth = RenderSymbol(symbols[i], x, y + textOffset, barHeight - textSpace, moduleWidth);
                x += symbolWidth;
                i++;
            }

            PdfStringVerticalAlign verticalAlign = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ?
                PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

            if (firstDigitWidth > 0)
            {
                // On the same baseline, the box covers the whole bar area from y. Otherwise it
                // starts half a text height lower and is one text height shorter.
                double firstDigitY = m_FirstDigitOnSameBaseline ? y : y + textHeight / 2.0;
                double firstDigitHeight = m_FirstDigitOnSameBaseline ? height : height - textHeight;

                renderer.DrawText(GetFirstDigit(), font, left + LeftQuietZone * moduleWidth, firstDigitY, firstDigitWidth, firstDigitHeight,
                    firstDigitWidth, PdfStringHorizontalAlign.Left, verticalAlign, textColor, null);
            }

            // Matches the three one-module elements of the start guard.
            double guardWidth = 3.0 * moduleWidth;

            if (splitData)
            {
                // Skips the leading digit in the text when it is drawn separately in its own
                // column.
                int startIndex = firstDigitWidth > 0 ? 1 : 0;
                // Each group's text box is as wide as its encoded digits. For example, 6 digits at
                // 7 modules each are 42 modules.
                double groupWidth = m_DigitModules * moduleWidth * groupEncodeCount;

                string leftGroup = text.Substring(startIndex, groupDisplayCount);
                textWidth = font.CalculateTextWidth(leftGroup);
                renderer.DrawText(leftGroup, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + guardWidth, y, groupWidth, height,
                    textWidth, verticalAlign, textColor, null);

                string rightGroup = text.Substring(groupDisplayCount + startIndex);
                if (separateCheckDigit)
                {
                    // The check digit is drawn on its own further down, so it is cut from the
                    // right group.
                    rightGroup = rightGroup.Substring(0, rightGroup.Length - 1);
                }

                textWidth = font.CalculateTextWidth(rightGroup);
                // With a module of 1, no quiet zone and a leading digit of width w, the left box
                // starts at w + 3 and the right box at w + 3 + 42 + 3 + 1 = w + 49.
                renderer.DrawText(rightGroup, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + guardWidth + groupWidth + guardWidth + moduleWidth, y,
                    groupWidth, height, textWidth, verticalAlign, textColor, null);
            }
            else
            {
                // Without a split, the text box covers requiredLength[0] digits of 7 modules each
                // plus one guard.
                textWidth = m_DigitModules * moduleWidth * requiredLength[0] + guardWidth;

                string dataText = text;
                if (firstDigitWidth > 0)
                {
                    dataText = dataText.Substring(1);
                }

                if (separateCheckDigit)
                {
                    dataText = dataText.Substring(0, dataText.Length - 1);
                }

                renderer.DrawText(dataText, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + 1.0 + guardWidth, y, textWidth, height,
                    textWidth, verticalAlign, textColor, null);
            }

            if (separateCheckDigit)
            {
                // This uses base.GetActualWidth, not this class's override, so the outside text
                // and supplement are not included. Minus both quiet zones, it marks where the bars
                // end.
                double checkDigitX = base.GetActualWidth() - (LeftQuietZone + RightQuietZone) * moduleWidth;
                string checkDigit = text.Substring(text.Length - 1);

                renderer.DrawText(checkDigit, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + checkDigitX, y + textHeight / 2.0,
                    checkDigitWidth, height - textHeight, checkDigitWidth, PdfStringHorizontalAlign.Right, verticalAlign, textColor, null);
            }

            // height already excludes the quiet zones.
            RenderSupplement(height, textHeight);
        }

        /// <summary>
        /// The symbol entries alternate bar and space, with bars at even indexes. A leading 0 entry
        /// therefore makes a symbol start with a space.
        /// </summary>
        internal override double RenderSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            int lineWidth = 1;
            double scaleOffset = 0.0;
            // These keys are digits 1, 2, 7 and 8 of each set; '\b' is key 8. With m_Gap at zero,
            // scaledWidth is 0 and the widths stay unchanged.
            if (symbol == '\x0001' || symbol == '\x0002' || symbol == '\x0017' || symbol == '\x0018' || symbol == '7' || symbol == '8')
            {
                scaleOffset = m_Gap;
                lineWidth = -1;
            }
            else if (symbol == '\x0007' || symbol == '\b' || symbol == '\x0011' || symbol == '\x0012' || symbol == '1' || symbol == '2')
            {
                scaleOffset = -m_Gap;
                lineWidth = 1;
            }
            BarcodeCharacter aspectProvider = symbolBars[symbol];
            double offsetStart = x;
            x = left + x;
            // If the entry is null, nothing is drawn and the method returns 0.
            if (aspectProvider != null)
            {
                double scaledWidth = moduleWidth * scaleOffset;
                int i = 0;
                while (i < aspectProvider.Bars.Length)
                {
                    // A bar is drawn only if it stays wider than barWidthReduction. It is narrowed
                    // by that amount and shifted by half of it to stay centred.
                    if (i % 2 == 0 && aspectProvider.Bars[i] * moduleWidth - barWidthReduction > 0)
                    {
                        renderer.DrawBar(x + barWidthReduction / 2.0, y, aspectProvider.Bars[i] * moduleWidth - barWidthReduction - scaledWidth, height, barColor);
                    }
                    // A zero entry neither moves x nor flips lineWidth, so the bar/space
                    // alternation continues after it.
                    if (aspectProvider.Bars[i] > 0)
                    {
                        x = x + aspectProvider.Bars[i] * moduleWidth + lineWidth * scaledWidth;
                        lineWidth = -lineWidth;
                    }
                    i++;
                }
            }
            // Returns the distance advanced relative to the passed x, which callers add to their
            // running position.
            return x - left - offsetStart;
        }

        /// <summary>
        /// offsetY is the main bar-area height without quiet zones. The supplement, together with
        /// its text, is centred vertically in that height.
        /// </summary>
        void RenderSupplement(double offsetY, double textHeight)
        {
            if (supplement != null && supplement.Length > 0)
            {
                double actualXDimension = xDimension;
                double actualYDimension = supplementYDimension;
                double barHeight = actualYDimension;

                if (supplementTextPosition != PdfBarcodeTextPosition.None)
                {
                    // The text height counts only toward centring; the bars themselves stay
                    // supplementYDimension tall.
                    barHeight += textHeight;
                }

                // Taking out the gap leaves the bars plus the right quiet zone. Measuring back
                // from Width ends the bars one right quiet zone before the edge.
                double supplementWidth = GetSupplementWidth() - m_SupplementGap * actualXDimension;
                double x = Width - supplementWidth;
                double suppW = 0;
                // For example, an offsetY of 60 and a barHeight of 40 put the block top 10 units
                // below the top quiet zone.
                double offsetY2 = top + TopQuietZone * actualXDimension + (offsetY - barHeight) / 2.0;
                double suppY = offsetY2;

                if (supplementTextPosition == PdfBarcodeTextPosition.Top ||
                    supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                {
                    // Text above the supplement pushes its bars down by one text height, inside
                    // the centred block.
                    suppY = suppY + textHeight;
                }

                string encode = GetSupplementSymbols();

                int i = 0;
                while (i < encode.Length)
                {
                    suppW = RenderSymbol(encode[i], x, suppY, actualYDimension, actualXDimension);
                    x += suppW;
                    i++;
                }

                if (supplementTextPosition != PdfBarcodeTextPosition.None)
                {
                    PdfStringVerticalAlign sav =
                        (supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded ||
                                    supplementTextPosition == PdfBarcodeTextPosition.Top)
                                        ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;


                    double suppSW = font.CalculateTextWidth(supplement);

                    // The text box spans the supplement's width and the combined bar-and-text
                    // height. Top or Bottom alignment puts the text above or below the bars.
                    renderer.DrawText(supplement, font, left + Width - supplementWidth, offsetY2, supplementWidth, barHeight, suppSW, sav, textColor, null);
                }
            }
        }
    }
}
