/*
 * Lays out and draws EAN/UPC-style barcodes with an optional 2- or 5-digit add-on. GetBarcodeText
 * joins the prefix, the data and a weighted check digit. GetDataToEncode turns that text into
 * pattern keys by adding parity offsets chosen by the first digit, and GetBarcodeSymbols wraps
 * those keys in start and stop keys. The parity tables and rootNode patterns filled in Initialize
 * back every later lookup. For embedded text, Render draws the bars itself, shortening inner bars
 * to make room for the digits, writes the first digit, the digit groups and the check digit, and
 * then draws the add-on through RenderSupplement, which reuses DrawBar.
 */
namespace MivaFen.Graphics
{
    using System;
    using MivaFen.Xamarin.iOS;

    /// <summary>
    /// Defines a base class for EAN/UPC barcode types.
    /// </summary>
    public abstract class PdfEanBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// When true, Render writes the first digit from the bar top over the full bar height,
        /// instead of half a text height lower with one text height less.
        /// </summary>
        bool firstDigitOnSameBaseline;
        /// <summary>
        /// Add-on digits; null or empty means no add-on is measured or drawn, and the Supplement
        /// setter keeps any other value to 2 or 5 digits.
        /// </summary>
        protected string supplement;
        protected PdfBarcodeTextPosition supplementTextPosition;
        /// <summary>
        /// Height of the add-on bars; RenderSupplement adds one text height to it when supplement
        /// text is shown.
        /// </summary>
        protected double supplementYDimension;
        /// <summary>
        /// DrawBar multiplies this by xDimension to narrow bars and shift positions for certain
        /// pattern keys.
        /// </summary>
        double supplementWhiteSpace;
        /// <summary>
        /// Digit count that Render multiplies by mWhitespaceWidth and xDimension to size each text
        /// area when splitData is set.
        /// </summary>
        protected int groupEncodeCount;
        /// <summary>
        /// Number of text characters written in the first group when splitData is set; the rest go
        /// to the second group.
        /// </summary>
        protected int groupDisplayCount;
        /// <summary>
        /// Modules per digit used to size text areas in Render.
        /// </summary>
        int mWhitespaceWidth;
        /// <summary>
        /// When set, the check digit is measured and written on its own to the right of the bars
        /// and is left out of the grouped text.
        /// </summary>
        protected bool separateCheckDigit;
        /// <summary>
        /// When set, Render writes the text as two groups and keeps the bar at the middle index of
        /// the symbol string at full height.
        /// </summary>
        protected bool splitData;
        /// <summary>
        /// Key of the pattern GetDataToEncode inserts between the parity-encoded digits and the
        /// plain digits.
        /// </summary>
        protected char middleSymbol;

        /// <summary>
        /// Rows are indexed by GetSupplementParityType, and row entries are added to the add-on
        /// digits in order.
        /// </summary>
        byte[][] fiveDigitSupplementParity; // EAN/UPC-1D 5-digit supplement parity encoding table.
        /// <summary>
        /// Indexed by the leading digit of the text; row entries are added to the digits that
        /// follow it.
        /// </summary>
        byte[][] firstDigitParity; // EAN-13 first digit parity encoding table.
        byte[][] twoDigitSupplementParity; // EAN/UPC-1D 2-digit supplement parity encoding table.
        /// <summary>
        /// Gap in modules before the add-on: GetAddonWidth adds it and RenderSupplement subtracts
        /// it back to find where the add-on bars start.
        /// </summary>
        double whiteSpace;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEanBarcode"/> class.
        /// </summary>
        public PdfEanBarcode()
        {
            supplementWhiteSpace = 0;
            firstDigitOnSameBaseline = false;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfEanBarcode"/> class.
        /// </summary>
        /// <param name="data">The text value represented by the barcode.</param>
        public PdfEanBarcode(string data)
            : base(data)
        {
            supplementWhiteSpace = 0;
            firstDigitOnSameBaseline = false;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the additional char for addon code should be placed at the same baseline as the last digit of the command value.
        /// </summary>
        public bool FirstDigitOnSameBaseline
        {
            get { return firstDigitOnSameBaseline; }
            set { firstDigitOnSameBaseline = value; }
        }

        /// <summary>
        /// Gets or sets a supplementary text that can be added to the text value of the barcode.
        /// </summary>
        public string Supplement
        {
            get { return supplement; }
            set
            {
                // Null and empty both skip validation and turn the add-on off.
                if (value != null)
                {
                    if (value.Length > 0)
                    {
                        // Characters are checked before length, so "1a" fails on the character
                        // rule; allowedSymbols is the digit string set in Initialize.
                        for (int i = 0; i < value.Length; i++)
                        {
                            if (this.allowedSymbols.IndexOf(value[i]) == -1)
                            {
                                throw new ArgumentOutOfRangeException("value",
                                "The specified supplement value contains an invalid character. Valid characters are '0' to '9'.");
                            }
                        }

                        // GetSupplementSymbols chooses a parity table for only these two lengths.
                        if (value.Length != 2 && value.Length != 5)
                        {
                            throw new ArgumentOutOfRangeException("value",
                             "The specified supplement value contains an invalid length. Valid lengths are 2 and 5.");
                        }
                    }
                }

                supplement = value;
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates position of the supplement text.
        /// </summary>
        public PdfBarcodeTextPosition SupplementTextPosition
        {
            get { return supplementTextPosition; }
            set { supplementTextPosition = value; }
        }

        /// <summary>
        /// Gets or sets a value that indicates the height of the bars in the BarCode supplement.
        /// </summary>
        public double SupplementYDimension
        {
            get
            {
                return supplementYDimension;
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException("value", "Y dimension value must be greater than 0");
                }

                supplementYDimension = value;
            }
        }

        /// <summary>
        /// Sets the defaults: 8-point text embedded at the bottom, supplement text on top, a
        /// computed and shown check digit, and no gap between characters.
        /// </summary>
        protected override void Initialize()
        {
            mWhitespaceWidth = 7;
            whiteSpace = 10d;
            font.Size = 8;
            // The three symbol keys set here match the rootNode entries added at the end of this
            // method.
            startSymbol = (char)0xFD;
            middleSymbol = (char)0xFE;
            stopSymbol = (char)0xFF;
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0.0;
            enableCheckSum = true;
            showCheckSum = true;
            barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
            supplementTextPosition = PdfBarcodeTextPosition.Top;

            // GetDataToEncode selects a row by the leading digit; a 0x10 entry moves the digit at
            // that position to the 0x10-0x19 pattern keys, and a 0 keeps it on keys 0-9.
            firstDigitParity = new byte[10][];

            // EAN-13 first digit parity encoding table.
            firstDigitParity[0] = new byte[6];
            firstDigitParity[1] = new byte[6] { 0, 0, 0x10, 0, 0x10, 0x10 };
            firstDigitParity[2] = new byte[6] { 0, 0, 0x10, 0x10, 0, 0x10 };
            firstDigitParity[3] = new byte[6] { 0, 0, 0x10, 0x10, 0x10, 0 };
            firstDigitParity[4] = new byte[6] { 0, 0x10, 0, 0, 0x10, 0x10 };
            firstDigitParity[5] = new byte[6] { 0, 0x10, 0x10, 0, 0, 0x10 };
            firstDigitParity[6] = new byte[6] { 0, 0x10, 0x10, 0x10, 0, 0 };
            firstDigitParity[7] = new byte[6] { 0, 0x10, 0, 0x10, 0, 0x10 };
            firstDigitParity[8] = new byte[6] { 0, 0x10, 0, 0x10, 0x10, 0 };
            firstDigitParity[9] = new byte[6] { 0, 0x10, 0x10, 0, 0x10, 0 };

            // Four rows because the 2-digit parity type is a value mod 4.
            twoDigitSupplementParity = new byte[4][];

            // EAN/UPC-1D 2-digit supplement parity encoding table.
            twoDigitSupplementParity[0] = new byte[2];
            twoDigitSupplementParity[1] = new byte[2] { 0, 0x10 };
            twoDigitSupplementParity[2] = new byte[2] { 0x10, 0 };
            twoDigitSupplementParity[3] = new byte[2] { 0x10, 0x10 };

            // Ten rows because the 5-digit parity type is a value mod 10.
            fiveDigitSupplementParity = new byte[10][];

            // EAN/UPC-1D 5-digit supplement parity encoding table.
            fiveDigitSupplementParity[0] = new byte[5] { 0x10, 0x10, 0, 0, 0 };
            fiveDigitSupplementParity[1] = new byte[5] { 0x10, 0, 0x10, 0, 0 };
            fiveDigitSupplementParity[2] = new byte[5] { 0x10, 0, 0, 0x10, 0 };
            fiveDigitSupplementParity[3] = new byte[5] { 0x10, 0, 0, 0, 0x10 };
            fiveDigitSupplementParity[4] = new byte[5] { 0, 0x10, 0x10, 0, 0 };
            fiveDigitSupplementParity[5] = new byte[5] { 0, 0, 0x10, 0x10, 0 };
            fiveDigitSupplementParity[6] = new byte[5] { 0, 0, 0, 0x10, 0x10 };
            fiveDigitSupplementParity[7] = new byte[5] { 0, 0x10, 0, 0x10, 0 };
            fiveDigitSupplementParity[8] = new byte[5] { 0, 0x10, 0, 0, 0x10 };
            fiveDigitSupplementParity[9] = new byte[5] { 0, 0, 0x10, 0, 0x10 };

            // Left-hand digit patterns, odd parity.
            rootNode[(char)0] = new QueueType((char)0, 0, new byte[] { 0, 3, 2, 1, 1 });
            rootNode[(char)1] = new QueueType((char)1, 1, new byte[] { 0, 2, 2, 2, 1 });
            rootNode[(char)2] = new QueueType((char)2, 2, new byte[] { 0, 2, 1, 2, 2 });
            rootNode[(char)3] = new QueueType((char)3, 3, new byte[] { 0, 1, 4, 1, 1 });
            rootNode[(char)4] = new QueueType((char)4, 4, new byte[] { 0, 1, 1, 3, 2 });
            rootNode[(char)5] = new QueueType((char)5, 5, new byte[] { 0, 1, 2, 3, 1 });
            rootNode[(char)6] = new QueueType((char)6, 6, new byte[] { 0, 1, 1, 1, 4 });
            rootNode[(char)7] = new QueueType((char)7, 7, new byte[] { 0, 1, 3, 1, 2 });
            rootNode[(char)8] = new QueueType((char)8, 8, new byte[] { 0, 1, 2, 1, 3 });
            rootNode[(char)9] = new QueueType((char)9, 9, new byte[] { 0, 3, 1, 1, 2 });

            // Keys 0x10-0x19 are a second pattern set for digit values 0-9. Like keys 0-9 above,
            // each starts with a zero width that DrawBar does not draw, so the symbol opens with a
            // space.
            rootNode[(char)0x10] = new QueueType((char)0x10, 0, new byte[] { 0, 1, 1, 2, 3 });
            rootNode[(char)0x11] = new QueueType((char)0x11, 1, new byte[] { 0, 1, 2, 2, 2 });
            rootNode[(char)0x12] = new QueueType((char)0x12, 2, new byte[] { 0, 2, 2, 1, 2 });
            rootNode[(char)0x13] = new QueueType((char)0x13, 3, new byte[] { 0, 1, 1, 4, 1 });
            rootNode[(char)0x14] = new QueueType((char)0x14, 4, new byte[] { 0, 2, 3, 1, 1 });
            rootNode[(char)0x15] = new QueueType((char)0x15, 5, new byte[] { 0, 1, 3, 2, 1 });
            rootNode[(char)0x16] = new QueueType((char)0x16, 6, new byte[] { 0, 4, 1, 1, 1 });
            rootNode[(char)0x17] = new QueueType((char)0x17, 7, new byte[] { 0, 2, 1, 3, 1 });
            rootNode[(char)0x18] = new QueueType((char)0x18, 8, new byte[] { 0, 3, 1, 2, 1 });
            rootNode[(char)0x19] = new QueueType((char)0x19, 9, new byte[] { 0, 2, 1, 1, 3 });

            // Keys '0'-'9' have no leading zero width; GetDataToEncode appends the digits after
            // the middle symbol unchanged, so those digits use these entries.
            rootNode['0'] = new QueueType('0', 0, new byte[] { 3, 2, 1, 1 });
            rootNode['1'] = new QueueType('1', 1, new byte[] { 2, 2, 2, 1 });
            rootNode['2'] = new QueueType('2', 2, new byte[] { 2, 1, 2, 2 });
            rootNode['3'] = new QueueType('3', 3, new byte[] { 1, 4, 1, 1 });
            rootNode['4'] = new QueueType('4', 4, new byte[] { 1, 1, 3, 2 });
            rootNode['5'] = new QueueType('5', 5, new byte[] { 1, 2, 3, 1 });
            rootNode['6'] = new QueueType('6', 6, new byte[] { 1, 1, 1, 4 });
            rootNode['7'] = new QueueType('7', 7, new byte[] { 1, 3, 1, 2 });
            rootNode['8'] = new QueueType('8', 8, new byte[] { 1, 2, 1, 3 });
            rootNode['9'] = new QueueType('9', 9, new byte[] { 3, 1, 1, 2 });

            // Add-on start guard and delineator keys emitted by GetSupplementSymbols.
            rootNode[(char)0xF0] = new QueueType((char)0xF0, 0, new byte[] { 1, 1, 2 });
            rootNode[(char)0xF1] = new QueueType((char)0xF1, 1, new byte[] { 0, 1, 1 });

            // Start, middle and stop patterns under the keys assigned to startSymbol, middleSymbol
            // and stopSymbol above.
            rootNode[(char)0xFD] = new QueueType((char)0xFD, 0, new byte[] { 1, 1, 1 });
            rootNode[(char)0xFE] = new QueueType((char)0xFE, 0, new byte[] { 0, 1, 1, 1, 1, 1 });
            rootNode[(char)0xFF] = new QueueType((char)0xFF, 0, new byte[] { 1, 1, 1 });
        }

        /// <summary>
        /// Substring(0, 1) throws if the text is empty; with checksums enabled the text holds at
        /// least the check digit.
        /// </summary>
        protected virtual string GetFirstDigit()
        {
            return GetBarcodeText().Substring(0, 1);
        }

        /// <summary>
        /// For embedded text, adds room for the first digit on the left, then either the check
        /// digit's width or the first digit's width a second time, then the add-on width.
        /// </summary>
        protected override double GetActualWidth()
        {
            double actualWidth = base.GetActualWidth();

            if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ||
                barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
            {
                string firstDigit = GetFirstDigit();

                if (firstDigit.Length > 0)
                {
                    actualWidth += font.CopyPartition(firstDigit);
                }

                if (separateCheckDigit == true)
                {
                    char[] checksumSymbols = this.GetCheckSumSymbols();

                    actualWidth += font.CopyPartition(new string(checksumSymbols));
                }
                else
                {
                    if (firstDigit.Length > 0)
                    {
                        actualWidth += font.CopyPartition(firstDigit);
                    }
                }
            }

            actualWidth = actualWidth + GetAddonWidth();

            return actualWidth;
        }

        /// <summary>
        /// Example: yDimension 40, top and bottom white space of 2 each, xDimension 1 and font size
        /// 8 give 40 + 4 + 4 = 48 for BottomEmbedded, 52 for Top or Bottom, and 44 for None.
        /// </summary>
        protected override double GetActualHeight()
        {
            double actualHeight = this.yDimension + ((this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * this.xDimension);

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                double textHeight = this.font.Size;

                if ((this.barcodeTextPosition == PdfBarcodeTextPosition.Top) || (this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
                {
                    actualHeight += textHeight;
                }

                if ((this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) || (this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded))
                {
                    actualHeight += textHeight / 2;
                }
            }

            return actualHeight;
        }

        /// <summary>
        /// Calculates the checksum symbols that are required to encode the text value of the barcode.
        /// </summary>
        /// <returns>An array consisting of checksum symbols.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            return GetCheckSumSymbols(data);
        }

        /// <summary>
        /// Weights the digits 3, 1, 3, ... starting from the rightmost, prefix included. Example
        /// with an empty prefix and data "12345": 15 + 4 + 9 + 2 + 3 = 33, 33 % 10 = 3, so the
        /// check digit is '7'.
        /// </summary>
        protected char[] GetCheckSumSymbols(string data)
        {
            char[] checkSumSymbols = new char[1];

            int sum = 0;

            bool odd = true;

            // adding prefix data for checksum
            string chkData = this.GetDataPrefix() + data;

            for (int i = chkData.Length - 1; i >= 0; i--)
            {
                int times = (odd) ? 3 : 1;

                int n = (chkData[i] - '0');

                sum += (n * times);

                odd = !odd;
            }

            // A sum already divisible by 10 gives '0', because 10 - 0 would not be a single digit.
            if (sum % 10 == 0)
            {
                checkSumSymbols[0] = '0';
            }
            else
            {
                checkSumSymbols[0] = (char)(Convert.ToInt32('0') + (10 - (sum % 10)));
            }

            return checkSumSymbols;
        }

        /// <summary>
        /// GetFirstDigit, GetDataToEncode and Render all read character positions from this string,
        /// so its layout of prefix, data and check characters must hold.
        /// </summary>
        protected override string GetBarcodeText()
        {
            char[] checkSumSymbols = null;

            string checkText = "";

            if (this.enableCheckSum == true)
            {
                checkSumSymbols = GetCheckSumSymbols();

                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    checkText = checkText + checkSumSymbols[i];
                }
            }

            return GetDataPrefix() + this.data + checkText;
        }

        /// <summary>
        /// Digits returned here are counted in the checksum and shown in the text but are not part
        /// of data.
        /// </summary>
        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        /// The result is the key string Render walks bar by bar: start key, parity-encoded digits,
        /// middle key, plain digits, stop key.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string startStopSymbols = this.startSymbol == '\0' || this.showStartStopCharacters == false ? "" : new string(this.startSymbol, 1);

            string stopSymbols = this.stopSymbol == '\0' || this.showStartStopCharacters == false ? "" : new string(this.stopSymbol, 1);

            string barcodeText = GetBarcodeText();

            return startStopSymbols + GetDataToEncode(barcodeText) + stopSymbols;
        }

        /// <summary>
        /// The first character is not drawn as bars; it only picks the parity row. Example: for 13
        /// characters starting with '4', characters 1-6 get offsets 0, 0x10, 0, 0, 0x10, 0x10, then
        /// the middle key follows, then characters 7-12 stay as '0'-'9'.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder symbolData = new System.Text.StringBuilder();

            // A first character outside '0'-'9' indexes past the ten rows and throws.
            int firstDigit = originalData[0] - '0';

            byte[] wrapperData = firstDigitParity[firstDigit];

            // For 13 characters this gives 6, the length of each parity row; for 8 it gives 3.
            int rightGroupCount = (originalData.Length - 1) / 2;

            for (int i = 1; i <= rightGroupCount; i++)
            {
                int data = (int)originalData[i] - '0';
                data = data + wrapperData[i - 1];  // to map the correct parity.

                symbolData.Append((char)data);
            }

            symbolData.Append(middleSymbol);  // inserting middle symbol

            symbolData.Append(originalData.Substring(rightGroupCount + 1));

            return symbolData.ToString();
        }

        /// <summary>
        /// Two digits: the value mod 4, so "34" gives 2. Five digits: "52495" gives (5 + 4 + 5) * 3
        /// = 42 plus (2 + 9) * 9 = 99, and 141 % 10 = 1. Any other length returns 0.
        /// </summary>
        int GetSupplementParityType()
        {
            int type = 0;

            if (supplement.Length == 2)
            {
                type = Int32.Parse(supplement) % 4;
            }

            if (supplement.Length == 5)
            {
                int digit1 = supplement[0] - '0';  // first char.
                int digit2 = supplement[1] - '0';  // second char.
                int digit3 = supplement[2] - '0';  // third char.
                int digit4 = supplement[3] - '0';  // fourth char.
                int digit5 = supplement[4] - '0';  // fifth char.

                int value1 = (digit1 + digit3 + digit5) * 3;  // Step 1
                int value2 = (digit2 + digit4) * 9;           // Step 2

                type = (value1 + value2) % 10;                 // Step 3
            }

            return type;
        }

        /// <summary>
        /// Builds the add-on keys: the start guard, then each digit plus its parity offset, with a
        /// delineator between digits, so 2 digits give 4 keys and 5 digits give 10. Both callers
        /// first check that supplement is non-empty.
        /// </summary>
        string GetSupplementSymbols()
        {
            System.Text.StringBuilder IAddonCode = new System.Text.StringBuilder();

            IAddonCode.Append((char)0xF0);  // add-on start guard.

            int parityType = GetSupplementParityType();

            // Length 2 picks the four-row table and any other length the ten-row one; the setter
            // allows only 2 or 5.
            byte[] parityData = supplement.Length == 2 ? twoDigitSupplementParity[parityType] : fiveDigitSupplementParity[parityType];

            for (int i = 0; i < supplement.Length; i++)
            {
                int data = (int)supplement[i] - '0';  // add-on char.
                data = data + parityData[i];  // map to correct parity bit.

                IAddonCode.Append((char)data);

                if (i != supplement.Length - 1)
                {
                    IAddonCode.Append((char)0xF1); // adding delineator.
                }
            }

            return IAddonCode.ToString();
        }

        /// <summary>
        /// Sums the module widths of every add-on key times xDimension, then adds the 10-module
        /// whiteSpace gap and rightWhiteSpace; returns 0 when there is no add-on. GetActualWidth
        /// and RenderSupplement both rely on this total, so it also fixes where the add-on is
        /// drawn.
        /// </summary>
        double GetAddonWidth()
        {
            double width = 0;

            if (this.supplement != null)
            {
                if (this.supplement.Length > 0)
                {
                    string data = GetSupplementSymbols();

                    for (int i = 0; i < data.Length; i++)
                    {
                        QueueType node = rootNode[data[i]];

                        width += node.Width(1) * xDimension; // adding node width
                    }

                    width += this.whiteSpace * this.xDimension + this.rightWhiteSpace * this.xDimension;
                }
            }

            return width;
        }

        /// <summary>
        /// With text outside the bars, the base class draws the barcode and only the add-on is
        /// drawn here; with embedded text, this method draws the bars, the digits and the add-on
        /// itself.
        /// </summary>
        protected internal override void Render()
        {
            double xDimension = this.xDimension;
            double yDimension = this.yDimension;
            double height = GetActualHeight();
            double width = this.Width;
            double actualWidth = 0;
            double textHeight = 0;

            string barcodeText = this.GetBarcodeText();

            actualWidth = font.CopyPartition(barcodeText);
            textHeight = font.Size;

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded &&
                this.barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
            {
                base.Render();

                RenderSupplement(height - (this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * xDimension, textHeight);
            }
            else
            {
                string prefetData = this.GetBarcodeSymbols();

                // Nothing, not even the background, is drawn when GetBarcodeWidth is 0.
                if (this.GetBarcodeWidth() == 0)
                {
                    return;
                }

                double barTop = this.top + this.barcodeTopWhiteSpace * xDimension;

                if (this.backgroundColor != null)
                {
                    this.rootWrapper.DrawRectangle(this.left, this.top, width, height, this.backgroundColor);
                }

                // From here on, height is the bar area without top and bottom white space.
                height = height - ((this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * this.xDimension);

                double firstDigitWidth = font.CopyPartition(GetFirstDigit());

                double checkDigitWidth = 0;

                if (this.separateCheckDigit == true)
                {
                    char[] checksumSymbols = this.GetCheckSumSymbols();

                    checkDigitWidth = font.CopyPartition(new string(checksumSymbols));
                }

                // Bars start after the left margin and the first digit's text width; DrawBar adds
                // this.left.
                double draw = firstDigitWidth + this.LeftMargin * xDimension;

                double actual = 0;

                double novel = 0;

                double whiteSpace = 0;

                // Index 0, the last index and, with splitData, the middle index keep full bar
                // height; with start and stop keys, 13 digits give 15 keys and index 7 is the
                // middle key. Other bars lose half a text height to leave room for the digits.
                for (int i = 0; i < prefetData.Length; i++)
                {
                    if (i == 0 || i == (prefetData.Length - 1) || (this.splitData == true && i == prefetData.Length / 2))
                    {
                        novel = 0;
                    }
                    else
                    {
                        novel = textHeight / 2;
                    }

                    // For TopEmbedded, shortened bars move down by one text height and full bars
                    // by half, so all bars end at the same bottom; this local whiteSpace hides the
                    // field of the same name.
                    if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    {
                        whiteSpace = novel + (textHeight / 2);
                    }

                    actual = DrawBar(prefetData[i], draw, barTop + whiteSpace, yDimension - novel, xDimension);

                    draw = draw + actual;
                }

                PdfStringVerticalAlign verticalAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                // The first digit is written in its own column at the left margin, ahead of the
                // bars.
                if (firstDigitWidth > 0)
                {
                    double firstDigitTop = this.firstDigitOnSameBaseline ? barTop : barTop + (textHeight / 2);

                    double firstDigitHeight = this.firstDigitOnSameBaseline ? height : height - textHeight;

                    this.rootWrapper.WriteText(GetFirstDigit(), font, this.left + this.LeftMargin * xDimension, firstDigitTop, firstDigitWidth, firstDigitHeight, firstDigitWidth,
                        PdfStringHorizontalAlign.Left, verticalAlign, this.textColor, null);
                }

                // Three modules of spacing are placed before each text area.
                double interSpaceGap = 3 * xDimension;

                if (this.splitData == true)
                {
                    // adj skips the first digit when it has been written separately.
                    int adj = firstDigitWidth > 0 ? 1 : 0;

                    double areaWidth = this.mWhitespaceWidth * xDimension * this.groupEncodeCount;

                    string text = barcodeText.Substring(adj, this.groupDisplayCount);

                    actualWidth = font.CopyPartition(text);

                    this.rootWrapper.WriteText(text, font,
                        this.left + this.LeftMargin * xDimension + firstDigitWidth + interSpaceGap, barTop, areaWidth, height, actualWidth,
                       verticalAlign, this.textColor, null);

                    string text2 = barcodeText.Substring(this.groupDisplayCount + adj);

                    if (this.separateCheckDigit == true)
                    {
                        // The check digit is written on its own below, so it is dropped from the
                        // second group.
                        text2 = text2.Substring(0, text2.Length - 1);
                    }

                    actualWidth = font.CopyPartition(text2);

                    // The second group starts after the first gap, the first area, a second gap
                    // and one more module.
                    this.rootWrapper.WriteText(text2, font,
                        this.left + this.LeftMargin * xDimension + firstDigitWidth + interSpaceGap + areaWidth + interSpaceGap + xDimension,
                        barTop, areaWidth, height, actualWidth,
                        verticalAlign, this.textColor, null);
                }
                else
                {
                    // The text area spans requiredLength[0] digits of mWhitespaceWidth modules
                    // each, plus the gap; for example, 12 digits at xDimension 1 give 84 + 3 = 87.
                    actualWidth = this.mWhitespaceWidth * xDimension * this.requiredLength[0] + interSpaceGap;

                    string text = barcodeText;

                    if (firstDigitWidth > 0)
                    {
                        text = text.Substring(1);
                    }

                    if (this.separateCheckDigit == true)
                    {
                        text = text.Substring(0, text.Length - 1);
                    }

                    this.rootWrapper.WriteText(text, font,
                        this.left + this.LeftMargin * xDimension + firstDigitWidth + 1 + interSpaceGap,
                        barTop, actualWidth, height,
                        actualWidth, verticalAlign, this.textColor, null);
                }

                if (this.separateCheckDigit == true)
                {
                    PdfStringVerticalAlign checkVerticalAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                    // usedWidth is the base width without margins, so the check digit lands just
                    // right of the bars, right-aligned in its own width and half a text height
                    // lower.
                    double usedWidth = base.GetActualWidth() - ((this.LeftMargin + this.rightWhiteSpace) * xDimension);

                    string checkText = barcodeText.Substring(barcodeText.Length - 1);

                    this.rootWrapper.WriteText(checkText, font,
                    this.left + this.LeftMargin * xDimension + firstDigitWidth + usedWidth, barTop + (textHeight / 2), checkDigitWidth, height - textHeight, checkDigitWidth,
                    PdfStringHorizontalAlign.Right, checkVerticalAlign, this.textColor, null);
                }

                RenderSupplement(height - (this.barcodeTopWhiteSpace + this.barcodeBottomWhiteSpace) * xDimension, textHeight);
            }
        }

        /// <summary>
        /// Draws one key's pattern starting at left, which is relative to this.left, and returns
        /// the distance advanced. Even entries are bars and odd entries are spaces; zero entries
        /// advance nothing and do not flip addtiveSign. For the listed keys, bars are narrowed by
        /// supplementWhiteSpace modules and positions are shifted by that amount with alternating
        /// sign.
        /// </summary>
        internal override double DrawBar(char nodeValue, double left, double top, double height, double xDimension)
        {
            int addtiveSign = 1;

            double dip = 0;

            if (nodeValue == (char)7 || nodeValue == (char)8 || nodeValue == (char)0x11 || nodeValue == (char)0x12)
            {
                dip = -this.supplementWhiteSpace;

                addtiveSign = 1;
            }

            if (nodeValue == (char)1 || nodeValue == (char)2 || nodeValue == (char)0x17 || nodeValue == (char)0x18)
            {
                dip = this.supplementWhiteSpace;

                addtiveSign = -1;
            }

            if (nodeValue == '1' || nodeValue == '2')
            {
                dip = -this.supplementWhiteSpace;

                addtiveSign = 1;
            }

            if (nodeValue == '7' || nodeValue == '8')
            {
                dip = this.supplementWhiteSpace;

                addtiveSign = -1;
            }

            // A key missing from rootNode draws nothing and returns 0.
            QueueType node = rootNode[nodeValue];

            double x = left; //start pos

            left = this.left + left;

            if (node != null)
            {
                double adj = xDimension * dip;

                for (int i = 0; i < node.Widths.Length; i++)
                {
                    if (i % 2 == 0)  // even positions are bars
                    {
                        // Bars no wider than barWidthReduction are skipped; drawn bars are shifted
                        // by half the reduction so they stay centred.
                        if (node.Widths[i] * xDimension - barWidthReduction > 0)
                        {
                            this.rootWrapper.DrawRectangle(left + (this.barWidthReduction / 2), top, (node.Widths[i] * xDimension) - this.barWidthReduction - adj, height, this.barColor);
                        }
                    }

                    if (node.Widths[i] > 0)
                    {
                        left = left + (node.Widths[i] * xDimension) + (addtiveSign * adj);

                        addtiveSign = -addtiveSign;
                    }
                }
            }

            return left - this.left - x; // actual draw end pos - start pos.
        }

        /// <summary>
        /// Draws the add-on at the right of Width, centred vertically in the given height, using
        /// DrawBar for the bars and the add-on width for both bar placement and text.
        /// </summary>
        void RenderSupplement(double height, double textHeight)
        {
            if (this.supplement != null)
            {
                if (this.supplement.Length > 0)
                {
                    double xDimension = this.xDimension;
                    double supplementHeight = this.supplementYDimension;

                    if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
                    {
                        supplementHeight += textHeight;
                    }

                    // Without the whiteSpace gap this is the add-on's bars plus rightWhiteSpace,
                    // so the bars end rightWhiteSpace modules before Width.
                    double addOntotalWidth = GetAddonWidth() - this.whiteSpace * xDimension;

                    double left = this.Width - addOntotalWidth;

                    double barWidth = 0;

                    // Example: a height of 40 and a block of 20 put the add-on 10 below the top
                    // white space.
                    double top = this.top + (this.barcodeTopWhiteSpace * xDimension) +
                        (height - supplementHeight) / 2;

                    double textTop = top;

                    if (this.supplementTextPosition == PdfBarcodeTextPosition.Top ||
                        this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    {
                        // With text on top, the bars start one text height lower and the text is
                        // written from top.
                        textTop = textTop + textHeight;
                    }

                    string data = GetSupplementSymbols();

                    for (int i = 0; i < data.Length; i++)
                    {
                        barWidth = DrawBar(data[i], left, textTop, this.supplementYDimension, xDimension);

                        left = left + barWidth;
                    }

                    if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
                    {
                        PdfStringVerticalAlign textVerticalAlign = (this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.supplementTextPosition == PdfBarcodeTextPosition.Top) ?
                            PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                        double stringWidth = font.CopyPartition(this.supplement);

                        // The text spans the same width as the add-on bars and the right white
                        // space.
                        this.rootWrapper.WriteText(this.supplement, this.font, this.left + this.Width - addOntotalWidth, top, addOntotalWidth, supplementHeight, stringWidth,
                            textVerticalAlign, this.textColor, null);
                    }
                }
            }
        }
    }
}
