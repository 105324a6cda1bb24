/*
 * Encodes digit data as an EAN-style bar pattern with an optional two- or five-digit supplement,
 * and measures and draws it with the digits as text. Initialize fills the lookup tables and the
 * containerMap bar patterns. GetBarcodeText appends the check digit, GetBarcodeSymbols adds start
 * and stop, and GetDataToEncode remaps the left half into pattern codes chosen by the first digit.
 * Render then draws each code through RenderModule and lays out the text around the bars. The
 * supplement path (GetSupplementSymbols, GetSupplementWidth, RenderSupplement) reads the same
 * containerMap, so Initialize must run before any width or rendering call.
 */
using System;
using System.Text;

namespace MivaFen.Graphics
{
    /// <summary>
    ///     Represents base class for EAN type barcodes.
    /// </summary>
    public abstract class PdfEanBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// When true, Render draws the leading digit from the top of the bar area over the full
        /// height; when false it is moved down by half the text height and given that much less
        /// height.
        /// </summary>
        bool firstDigitOnSameBaseline;
        /// <summary>
        ///     Gets or sets supplement value.
        /// </summary>
        protected string supplement;
        /// <summary>
        ///     Gets or sets the supplement text position.
        /// </summary>
        protected PdfBarcodeTextPosition supplementTextPosition;
        /// <summary>
        ///     Gets or sets supplement bar height.
        /// </summary>
        protected double supplementYDimension;
        /// <summary>
        /// Starts at 0 in both constructors and is only read in RenderModule, where it is scaled by
        /// the module width to narrow or widen chosen bars and shift the next run.
        /// </summary>
        private double guardBarHeightReduction;
        /// <summary>
        ///     Gest or sets how many characters are encoded with left or right group pattern. 
        /// </summary>
        protected int groupEncodeCount;
        /// <summary>
        ///     Gest or sets how many characters are displayed.
        /// </summary>
        protected int groupDisplayCount;
        /// <summary>
        /// Set to 7 in Initialize and multiplied by the module width and a character count to size
        /// the text boxes in Render.
        /// </summary>
        private int characterWidthModules;
        /// <summary>
        ///     Indicates whether checksum number is separate from other data or not.
        /// </summary>
        protected bool separateCheckDigit;
        /// <summary>
        ///     Indicates whether data is split to two groups.
        /// </summary>
        protected bool splitData;
        /// <summary>
        ///     Gets or sets middle symbol value.
        /// </summary>
        protected char middleSymbol;
        /// <summary>
        /// Indexed by the first digit; each row holds one offset per left-group digit that
        /// GetDataToEncode adds to that digit's code.
        /// </summary>
        private byte[][] selectionOptions;
        /// <summary>
        /// Indexed by GetSupplementParityIndex for a two-digit supplement; each row gives one
        /// offset per supplement digit.
        /// </summary>
        private byte[][] twoDigitSupplementParities;
        /// <summary>
        /// Indexed by GetSupplementParityIndex for a five-digit supplement; each row gives one
        /// offset per supplement digit.
        /// </summary>
        private byte[][] fiveDigitSupplementParities;
        /// <summary>
        /// Gap between the main bars and the supplement, in modules; GetSupplementWidth adds it and
        /// RenderSupplement subtracts it again.
        /// </summary>
        private double supplementXDimension;

        /// <summary>
        ///     Cretates a new instance of the <see cref="PdfEanBarcode" /> class.
        /// </summary>
        public PdfEanBarcode()
        {
            // Both constructors set the same defaults, so the guard-bar adjustment starts at zero
            // and the leading digit starts offset from the baseline.
            guardBarHeightReduction = 0;
            firstDigitOnSameBaseline = false;
        }

        /// <summary>
        ///     Cretates a new instance of the <see cref="PdfEanBarcode" /> class.
        /// </summary>
        /// <param name="data">Data that will be encoded with barcode.</param>
        public PdfEanBarcode(string data)
            : base(data)
        {
            guardBarHeightReduction = 0;
            firstDigitOnSameBaseline = false;
        }

        /// <summary>
        ///     Gets or sets indicator whether first digit is printed on same baseline as other digits.
        /// </summary>
        public bool FirstDigitOnSameBaseline
        {
            get
            {
                return this.firstDigitOnSameBaseline;
            }
            set
            {
                this.firstDigitOnSameBaseline = value;
            }
        }

        /// <summary>
        ///     Gets or sets supplement value.
        /// </summary>
        public string Supplement
        {
            get
            {
                return supplement;
            }
            set
            {
                // A null or empty value passes every check and is stored, which turns the
                // supplement off; GetSupplementWidth and RenderSupplement then do nothing.
                if (value != null)
                {
                    if (value.Length > 0)
                    {
                        for (int i = 0; i < value.Length; i++)
                        {
                            // Each character must appear in allowedSymbols, which Initialize sets
                            // to the ten digits, so the digit arithmetic used later on the
                            // supplement holds.
                            if (allowedSymbols.IndexOf(value[i]) == -1)
                            {
                                throw new ArgumentOutOfRangeException(
                                    "value", "supplement contains not allowed characters");
                            }
                        }

                        // Only lengths 2 and 5 are accepted; GetSupplementSymbols picks its parity
                        // table by testing for exactly 2.
                        if (value.Length != 2)
                        {
                            if (value.Length != 5)
                            {
                                throw new ArgumentOutOfRangeException(
                                    "value", "supplement length is not valid");
                            }
                        }
                    }
                }

                supplement = value;
            }
        }

        /// <summary>
        ///     Gets or sets supplement text position.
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
        ///     Gets or sets supplement bar height.
        /// </summary>
        public double SupplementYDimension
        {
            get
            {
                return supplementYDimension;
            }
            set
            {
                // Zero and negative heights are rejected with ArgumentOutOfRangeException; the
                // stored value becomes the supplement bar height in RenderSupplement.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "value", "supplement bar height cannot be less than or equal to zero");
                }

                supplementYDimension = value;
            }
        }
        /// <summary>
        ///     Initializes barcode settings and symbol patterns.
        /// </summary>
        protected override void Initialize()
        {
            // Each digit pattern defined below adds up to 7 modules, which matches this width. For
            // example, { 3, 2, 1, 1 } is bar 3, space 2, bar 1 and space 1.
            characterWidthModules = 7;
            supplementXDimension = 10;
            font.Size = 8;
            startSymbol = '\x00FD';
            middleSymbol = '\x00FE';
            stopSymbol = '\x00FF';
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            enableCheckSum = true;
            showCheckSum = true;
            barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
            supplementTextPosition = PdfBarcodeTextPosition.Top;

            // An offset of 16 moves a digit from the \x0000-\x0009 range to the \x0010-\x0019
            // range of containerMap, so every 0 or 16 here picks one of the two left pattern sets.
            selectionOptions = new byte[10][];
            selectionOptions[0] = new byte[] { 0, 0, 0, 0, 0, 0 };
            selectionOptions[1] = new byte[] { 0, 0, 16, 0, 16, 16 };
            selectionOptions[2] = new byte[] { 0, 0, 16, 16, 0, 16 };
            selectionOptions[3] = new byte[] { 0, 0, 16, 16, 16, 0 };
            selectionOptions[4] = new byte[] { 0, 16, 0, 0, 16, 16 };
            selectionOptions[5] = new byte[] { 0, 16, 16, 0, 0, 16 };
            selectionOptions[6] = new byte[] { 0, 16, 16, 16, 0, 0 };
            selectionOptions[7] = new byte[] { 0, 16, 0, 16, 0, 16 };
            selectionOptions[8] = new byte[] { 0, 16, 0, 16, 16, 0 };
            selectionOptions[9] = new byte[] { 0, 16, 16, 0, 16, 0 };

            twoDigitSupplementParities = new byte[4][];
            // Row 0 is a zero-filled two-byte array, so it keeps both digits in the \x0000 range.
            twoDigitSupplementParities[0] = new byte[2];
            twoDigitSupplementParities[1] = new byte[] { 0, 16 };
            twoDigitSupplementParities[2] = new byte[] { 16, 0 };
            twoDigitSupplementParities[3] = new byte[] { 16, 16 };

            fiveDigitSupplementParities = new byte[10][];
            fiveDigitSupplementParities[0] = new byte[] { 16, 16, 0, 0, 0 };
            fiveDigitSupplementParities[1] = new byte[] { 16, 0, 16, 0, 0 };
            fiveDigitSupplementParities[2] = new byte[] { 16, 0, 0, 16, 0 };
            fiveDigitSupplementParities[3] = new byte[] { 16, 0, 0, 0, 16 };
            fiveDigitSupplementParities[4] = new byte[] { 0, 16, 16, 0, 0 };
            fiveDigitSupplementParities[5] = new byte[] { 0, 0, 16, 16, 0 };
            fiveDigitSupplementParities[6] = new byte[] { 0, 0, 0, 16, 16 };
            fiveDigitSupplementParities[7] = new byte[] { 0, 16, 0, 16, 0 };
            fiveDigitSupplementParities[8] = new byte[] { 0, 16, 0, 0, 16 };
            fiveDigitSupplementParities[9] = new byte[] { 0, 0, 16, 0, 16 };

            //left, set A
            containerMap['\x0000'] = new MivaFen.Wpf.VectorHelper('\x0000', 0, new byte[] { 0, 3, 2, 1, 1 });
            containerMap['\x0001'] = new MivaFen.Wpf.VectorHelper('\x0001', 1, new byte[] { 0, 2, 2, 2, 1 });
            containerMap['\x0002'] = new MivaFen.Wpf.VectorHelper('\x0002', 2, new byte[] { 0, 2, 1, 2, 2 });
            containerMap['\x0003'] = new MivaFen.Wpf.VectorHelper('\x0003', 3, new byte[] { 0, 1, 4, 1, 1 });
            containerMap['\x0004'] = new MivaFen.Wpf.VectorHelper('\x0004', 4, new byte[] { 0, 1, 1, 3, 2 });
            containerMap['\x0005'] = new MivaFen.Wpf.VectorHelper('\x0005', 5, new byte[] { 0, 1, 2, 3, 1 });
            containerMap['\x0006'] = new MivaFen.Wpf.VectorHelper('\x0006', 6, new byte[] { 0, 1, 1, 1, 4 });
            containerMap['\x0007'] = new MivaFen.Wpf.VectorHelper('\x0007', 7, new byte[] { 0, 1, 3, 1, 2 });
            containerMap['\x0008'] = new MivaFen.Wpf.VectorHelper('\x0008', 8, new byte[] { 0, 1, 2, 1, 3 });
            containerMap['\x0009'] = new MivaFen.Wpf.VectorHelper('\x0009', 9, new byte[] { 0, 3, 1, 1, 2 });

            //left, set B
            containerMap['\x0010'] = new MivaFen.Wpf.VectorHelper('\x0010', 0, new byte[] { 0, 1, 1, 2, 3 });
            containerMap['\x0011'] = new MivaFen.Wpf.VectorHelper('\x0011', 1, new byte[] { 0, 1, 2, 2, 2 });
            containerMap['\x0012'] = new MivaFen.Wpf.VectorHelper('\x0012', 2, new byte[] { 0, 2, 2, 1, 2 });
            containerMap['\x0013'] = new MivaFen.Wpf.VectorHelper('\x0013', 3, new byte[] { 0, 1, 1, 4, 1 });
            containerMap['\x0014'] = new MivaFen.Wpf.VectorHelper('\x0014', 4, new byte[] { 0, 2, 3, 1, 1 });
            containerMap['\x0015'] = new MivaFen.Wpf.VectorHelper('\x0015', 5, new byte[] { 0, 1, 3, 2, 1 });
            containerMap['\x0016'] = new MivaFen.Wpf.VectorHelper('\x0016', 6, new byte[] { 0, 4, 1, 1, 1 });
            containerMap['\x0017'] = new MivaFen.Wpf.VectorHelper('\x0017', 7, new byte[] { 0, 2, 1, 3, 1 });
            containerMap['\x0018'] = new MivaFen.Wpf.VectorHelper('\x0018', 8, new byte[] { 0, 3, 1, 2, 1 });
            containerMap['\x0019'] = new MivaFen.Wpf.VectorHelper('\x0019', 9, new byte[] { 0, 2, 1, 1, 3 });

            //right, set C
            containerMap['0'] = new MivaFen.Wpf.VectorHelper('0', 0, new byte[] { 3, 2, 1, 1 });
            containerMap['1'] = new MivaFen.Wpf.VectorHelper('1', 1, new byte[] { 2, 2, 2, 1 });
            containerMap['2'] = new MivaFen.Wpf.VectorHelper('2', 2, new byte[] { 2, 1, 2, 2 });
            containerMap['3'] = new MivaFen.Wpf.VectorHelper('3', 3, new byte[] { 1, 4, 1, 1 });
            containerMap['4'] = new MivaFen.Wpf.VectorHelper('4', 4, new byte[] { 1, 1, 3, 2 });
            containerMap['5'] = new MivaFen.Wpf.VectorHelper('5', 5, new byte[] { 1, 2, 3, 1 });
            containerMap['6'] = new MivaFen.Wpf.VectorHelper('6', 6, new byte[] { 1, 1, 1, 4 });
            containerMap['7'] = new MivaFen.Wpf.VectorHelper('7', 7, new byte[] { 1, 3, 1, 2 });
            containerMap['8'] = new MivaFen.Wpf.VectorHelper('8', 8, new byte[] { 1, 2, 1, 3 });
            containerMap['9'] = new MivaFen.Wpf.VectorHelper('9', 9, new byte[] { 3, 1, 1, 2 });

            //delimiters            
            //240 - add ons              
            containerMap['\x00F0'] = new MivaFen.Wpf.VectorHelper('\x00F0', 0, new byte[] { 1, 1, 2 });
            //241 - add ons                
            containerMap['\x00F1'] = new MivaFen.Wpf.VectorHelper('\x00F1', 1, new byte[] { 0, 1, 1 });
            //253 start            
            containerMap['\x00FD'] = new MivaFen.Wpf.VectorHelper('\x00FD', 0, new byte[] { 1, 1, 1 });
            //254 middle            
            containerMap['\x00FE'] = new MivaFen.Wpf.VectorHelper('\x00FE', 0, new byte[] { 0, 1, 1, 1, 1, 1 });
            //255 stop            
            containerMap['\x00FF'] = new MivaFen.Wpf.VectorHelper('\x00FF', 0, new byte[] { 1, 1, 1 });
        }

        /// <summary>
        ///     Gets first digit of barcode.
        /// </summary>
        protected virtual string GetFirstDigit()
        {
            // Takes the first character of the full text, including any prefix and the check
            // digit; an empty text makes Substring throw.
            return GetBarcodeText().Substring(0, 1);
        }

        /// <summary>
        ///     Gets actual width of the barcode.
        /// </summary>
        protected override double GetActualWidth()
        {
            // The base width covers the bars and quiet zones; embedded text needs extra room
            // beside the bars, because those digits are drawn outside the bar run.
            double width = base.GetActualWidth();
            if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ||
                barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
            {
                string firstDigit = GetFirstDigit();
                // A derived class may return an empty first digit, and then no leading space is
                // added.
                if (firstDigit.Length > 0)
                {
                    width += font.ChangeEditor(firstDigit);
                }

                // A separate check digit gets its own room on the right; otherwise the first
                // digit's value is used for that side as well.
                if (separateCheckDigit)
                {
                    char[] checkSumSymbol = GetCheckSumSymbols();
                    width += font.ChangeEditor(new string(checkSumSymbol));
                }
                else if (firstDigit.Length > 0)
                {
                    width += font.ChangeEditor(firstDigit);
                }
            }

            // Zero when there is no supplement; otherwise it adds the supplement bars, the gap and
            // the right quiet zone.
            width += GetSupplementWidth();

            return width;
        }

        /// <summary>
        ///     Gets actual height of the barcode.
        /// </summary>
        protected override double GetActualHeight()
        {
            // Quiet zones are counted in modules and converted with xDimension, while the bar
            // height yDimension is used as it is.
            double height = yDimension + (quietZoneTop + quietZoneBottom) * xDimension;
            if (barcodeTextPosition != PdfBarcodeTextPosition.Embedded)
            {
                double fontSize = font.Size;
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top ||
                    barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    // Text above or below the bars adds the full font size to the height.
                    height += fontSize;
                }

                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ||
                    barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
                {
                    // Embedded text overlaps the shortened bars, so only half the font size is
                    // added. Plain Embedded text adds nothing.
                    height += fontSize / 2;
                }
            }

            return height;
        }

        /// <summary>
        ///     Calculates checksum for this barcode type.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Always uses the current data field, so the result changes whenever data changes.
            return GetCheckSumSymbols(data);
        }

        /// <summary>
        /// Weights the digits 3, 1, 3, … from the rightmost one, prefix included, and returns the
        /// amount that brings the sum up to a multiple of 10. For "123": 3·3 + 2·1 + 1·3 = 14, 14 %
        /// 10 = 4, and 10 − 4 gives '6'.
        /// </summary>
        protected char[] GetCheckSumSymbols(string data)
        {
            char[] checkSumSymbol = new char[1];
            int result = 0;
            bool tripletNumber = true;
            string adjustedData = GetDataPrefix() + data;
            for (int i = adjustedData.Length - 1; i >= 0; i--)
            {
                int valueMultiplier = tripletNumber ? 3 : 1;

                // Subtracting '0' assumes every character is a decimal digit; any other character
                // gives a wrong value instead of an error.
                int currentNumber = adjustedData[i] - '0';
                result += currentNumber * valueMultiplier;

                tripletNumber = !tripletNumber;
            }

            // A sum that is already a multiple of 10 needs its own branch, because 10 − 0 would
            // give a character past '9'.
            if (result % 10 == 0)
            {
                checkSumSymbol[0] = '0';
            }
            else
            {
                checkSumSymbol[0] = (char)('0' + (10 - result % 10));
            }

            return checkSumSymbol;
        }

        /// <summary>
        ///     Gets barcode symbols placed between start, middle and stop symbols.
        /// </summary>
        protected override string GetBarcodeText()
        {
            char[] checkSumSymbol = null;
            string checkSum = "";
            // With the checksum disabled no digit is appended; otherwise the digit is recomputed
            // on each call.
            if (enableCheckSum)
            {
                checkSumSymbol = GetCheckSumSymbols();
                for (int i = 0; i < checkSumSymbol.Length; i++)
                {
                    checkSum += checkSumSymbol[i];
                }
            }

            return GetDataPrefix() + data + checkSum;
        }

        /// <summary>
        ///     Gets string representation of prefix for barcode data.
        /// </summary>
        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        ///     Gets barcode symbols placed between start, middle and stop symbols.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            // Start and stop are left out when showStartStopCharacters is false or the symbol is
            // '\0'. Render treats the first and last entries as guard bars, so that layout assumes
            // they are present.
            string startSymbolString = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopSymbolString = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol, 1) : "";
            string text = GetBarcodeText();
            return startSymbolString +
                GetDataToEncode(text) + stopSymbolString;
        }

        /// <summary>
        ///     Encodes the left group with the pattern selected by the first digit.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encodedData = new StringBuilder();

            //first digit selects the left group patterns            
            int firstDigit = originalData[0] - '0';
            byte[] codingOptions = selectionOptions[firstDigit];

            // The character after the first digit and the ones up to the middle form the left
            // group. For "1234567890128": n = 12 / 2 = 6, and "234567" plus row 1 { 0, 0, 16, 0,
            // 16, 16 } gives \x02, \x03, \x14, \x05, \x16 and \x17.
            int n = (originalData.Length - 1) / 2;
            for (int i = 1; i <= n; i++)
            {
                int codeFormat = originalData[i] - '0';
                // Rows hold six entries, so text longer than 13 characters runs past the row and
                // throws.
                codeFormat += codingOptions[i - 1];
                encodedData.Append((char)codeFormat);
            }

            encodedData.Append(middleSymbol);

            // The rest of the text, "890128" in the example, is kept as plain digit characters,
            // which select the right-hand patterns.
            encodedData.Append(originalData.Substring(n + 1));
            return encodedData.ToString();
        }

        #region EAN_ADDITIONALS
        private int GetSupplementParityIndex()
        {
            // Stays 0 if the supplement is neither 2 nor 5 characters long; the setter allows only
            // those lengths.
            int parityIndex = 0;
            if (supplement.Length == 2)
            {
                // For "53": 53 % 4 = 1, which selects { 0, 16 }.
                parityIndex = int.Parse(supplement) % 4;
            }

            if (supplement.Length == 5)
            {
                int sA = supplement[0] - '0';
                int sB = supplement[1] - '0';
                int sC = supplement[2] - '0';
                int sD = supplement[3] - '0';
                int sE = supplement[4] - '0';

                // For "52495": (5 + 4 + 5) · 3 = 42 and (2 + 9) · 9 = 99, so the index is 141 % 10
                // = 1.
                int sAA = (sA + sC + sE) * 3;
                int sBB = (sB + sD) * 9;

                parityIndex = (sAA + sBB) % 10;
            }

            return parityIndex;
        }

        private string GetSupplementSymbols()
        {
            StringBuilder symbols = new StringBuilder();
            // The supplement always begins with the \x00F0 pattern.
            symbols.Append('\x00F0');

            int parityIndex = GetSupplementParityIndex();
            // Assumes supplement is non-null; both callers check that before calling.
            byte[] parities = supplement.Length == 2 ? twoDigitSupplementParities[parityIndex] : fiveDigitSupplementParities[parityIndex];

            //loadSupplementData            
            for (int i = 0; i < supplement.Length; i++)
            {
                // Supplement digits are mapped into the left-hand ranges \x0000 or \x0010, never
                // into the plain digit characters. For "53" the result is \x00F0, \x05, \x00F1,
                // \x13.
                int code = supplement[i] - '0';
                code += parities[i];
                symbols.Append((char)code);

                //loadDelimiters                
                if (i != supplement.Length - 1)
                {
                    // \x00F1 goes between digits only, so a five-digit supplement gets four of
                    // them.
                    symbols.Append('\x00F1');
                }
            }

            return symbols.ToString();
        }

        private double GetSupplementWidth()
        {
            double width = 0;
            if (supplement != null)
            {
                if (supplement.Length > 0)
                {
                    string symbols = GetSupplementSymbols();

                    for (int i = 0; i < symbols.Length; i++)
                    {
                        // Every code produced by GetSupplementSymbols has to be a containerMap
                        // key, or this lookup fails.
                        Wpf.VectorHelper vectors = containerMap[symbols[i]];

                        width += vectors.AttachEmulator(1) * xDimension;
                    }

                    // The gap and the right quiet zone are included here, so RenderSupplement
                    // subtracts the gap again to find where the bars start.
                    width += supplementXDimension * xDimension + quietZoneRight * xDimension;
                }
            }

            return width;
        }
        #endregion

        /// <summary>
        ///     Renders barcode bars.
        /// </summary>
        protected internal override void Render()
        {
            double unitWidth = xDimension;
            double unitHeight = yDimension;
            double totalHeight = GetActualHeight();
            // Width is the base class's total width; the supplement is placed relative to its
            // right edge.
            double totalWidth = Width;
            double textWidth = 0;
            double textHeight = 0;
            string text = GetBarcodeText();
            textWidth = font.ChangeEditor(text);
            textHeight = font.Size;

            // If text is not embedded just render barcode
            if (barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded &&
                barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
            {
                base.Render();
                RenderSupplement(totalHeight - ((quietZoneTop + quietZoneBottom) * unitWidth), textHeight);
                return;
            }

            string barcodeData = GetBarcodeSymbols();
            // A zero bar width draws nothing at all, not even the background.
            if (GetBarcodeWidth() == 0)
            {
                return;
            }

            // Quiet zones are measured in modules, so unitWidth (xDimension), not the bar height,
            // converts them.
            double posY = top + quietZoneTop * unitWidth;

            if (backgroundColor != null)
            {
                ctxHelper.AttachEmulator(left, top, totalWidth, totalHeight, backgroundColor);
            }

            // From here on totalHeight is the area inside the quiet zones, used as the text box
            // height.
            totalHeight -= (quietZoneTop + quietZoneBottom) * unitWidth;
            double firstDigitWidth = font.ChangeEditor(GetFirstDigit());
            double checkSumWidth = 0;
            if (separateCheckDigit)
            {
                char[] checkSum = GetCheckSumSymbols();
                checkSumWidth = font.ChangeEditor(new string(checkSum));
            }

            // Positions are relative to left, because RenderModule adds left itself. The bars
            // start after the quiet zone and the leading digit.
            double posX = firstDigitWidth + quietZoneLeft * unitWidth;
            double tmpCW = 0;
            double deltaHeight = 0;
            double deltaPosY = 0;
            for (int i = 0; i < barcodeData.Length; i++)
            {
                // The start, stop and, when the data is split, the middle symbol keep full height
                // while the other bars are shortened by half the text height. With start + 6 +
                // middle + 6 + stop there are 15 entries, and 15 / 2 = 7 is the middle.
                if (i == 0 || (i == barcodeData.Length - 1 || (splitData && i == barcodeData.Length / 2)))
                {
                    deltaHeight = 0;
                }
                else
                {
                    deltaHeight = textHeight / 2;
                }

                // With text on top, bars move down so the text fits above them; deltaPosY stays 0
                // for BottomEmbedded.
                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                {
                    deltaPosY = deltaHeight + textHeight / 2;
                }

                // RenderModule returns the horizontal distance it covered, and posX advances by
                // that amount to the next symbol.
                tmpCW = RenderModule(barcodeData[i], posX, posY + deltaPosY, unitHeight - deltaHeight, unitWidth);
                posX += tmpCW;
            }

            PdfStringVerticalAlign align = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? 
                PdfStringVerticalAlign.Top : 
                PdfStringVerticalAlign.Bottom;

            // Draw the first digit in front of the bars
            if (firstDigitWidth > 0)
            {
                // Both values come from posY and totalHeight, so the digit stays inside the
                // quiet-zone bounds.
                double y = firstDigitOnSameBaseline ? posY : posY + textHeight / 2;
                double h = firstDigitOnSameBaseline ? totalHeight : totalHeight - textHeight;
                ctxHelper.LoadDisk(GetFirstDigit(), font, left + quietZoneLeft * unitWidth, y, firstDigitWidth, h, firstDigitWidth, PdfStringHorizontalAlign.Left, align, textColor, (PdfColor)null);
            }

            // Each text group starts three modules after the bars it belongs to.
            double textInterval = 3 * unitWidth;
            if (splitData)
            {
                // When a leading digit is drawn separately, it is skipped in the text.
                int div = firstDigitWidth > 0 ? 1 : 0;
                // Each group's text box is as wide as its encoded characters, 7 modules each.
                double contentWidth = characterWidthModules * unitWidth * groupEncodeCount;

                string part = text.Substring(div, groupDisplayCount);
                textWidth = font.ChangeEditor(part);
                ctxHelper.LoadDisk(part, font, left + quietZoneLeft * unitWidth + firstDigitWidth + textInterval, posY, contentWidth, totalHeight, textWidth, align, textColor, (PdfColor)null);

                // The second group is everything after the first, minus the check digit when that
                // is drawn on its own on the right.
                string part2 = text.Substring(groupDisplayCount + div);
                if (separateCheckDigit)
                {
                    part2 = part2.Substring(0, part2.Length - 1);
                }

                textWidth = font.ChangeEditor(part2);
                // The second box starts past the first group's box, one more text interval and one
                // module.
                ctxHelper.LoadDisk(part2, font, left + quietZoneLeft * unitWidth + firstDigitWidth + textInterval + contentWidth + textInterval + unitWidth, posY, contentWidth,
                    totalHeight, textWidth, align, textColor, (PdfColor)null);
            }
            else
            {
                // requiredLength comes from the base class; its first entry sets how many 7-module
                // characters the single text box spans.
                textWidth = characterWidthModules * unitWidth * requiredLength[0] + textInterval;
                string part = text;
                if (firstDigitWidth > 0)
                {
                    part = part.Substring(1);
                }

                if (separateCheckDigit)
                {
                    part = part.Substring(0, part.Length - 1);
                }

                // The box is shifted one more unit to the right and covers the text minus the
                // leading digit and any separate check digit.
                ctxHelper.LoadDisk(part, font, left + quietZoneLeft * unitWidth + firstDigitWidth + 1 + textInterval, posY, textWidth, totalHeight, textWidth, align, textColor, (PdfColor)null);
            }

            if (separateCheckDigit)
            {
                PdfStringVerticalAlign alignment = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? 
                    PdfStringVerticalAlign.Top : 
                    PdfStringVerticalAlign.Bottom;
                // Subtracting the quiet zones from the base width gives the bar run's width, so
                // the check digit is right-aligned just past the last bar.
                double textXshift = base.GetActualWidth() - (quietZoneLeft + quietZoneRight) * unitWidth;
                string checkSumCharacter = text.Substring(text.Length - 1);
                ctxHelper.LoadDisk(checkSumCharacter, font, left + quietZoneLeft * unitWidth + firstDigitWidth + textXshift,
                    posY + textHeight / 2, checkSumWidth, totalHeight - textHeight, checkSumWidth, PdfStringHorizontalAlign.Right, alignment, textColor, (PdfColor)null);
            }

            // The supplement is drawn last, to the right of the main symbol.
            RenderSupplement(totalHeight - (quietZoneTop + quietZoneBottom) * unitWidth, textHeight);
        }

        /// <summary>
        ///     Renders number or specific char with options.
        /// </summary>
        /// <param name="symbol">Value that corresponds to number or char. 
        ///     <remarks>
        ///         After mapping char or number necessary options are read from dictionary.
        ///     </remarks>
        /// </param>
        /// <param name="x">X position of the barcode bar.</param>
        /// <param name="y">Y position of the barcode bar.</param>
        /// <param name="height">Barcode height</param>
        /// <param name="moduleWidth">X dimension of a module.</param>
        /// <returns>Width of the character.</returns>
        internal override double RenderModule(char symbol, double x, double y, double height, double moduleWidth)
        {
            // The shift sign flips after each non-empty run, so a width adjustment taken from one
            // run is given back on the next.
            int shift = 1;
            double heightReduction = 0;
            // Only these codes get a guard-bar adjustment; every other symbol is drawn at its
            // plain pattern widths.
            switch (symbol)
            {
                case '\x0007':
                case '\x0008':
                case '\x0011':
                case '\x0012':
                    heightReduction = -guardBarHeightReduction;
                    shift = 1;
                    break;
                case '\x0001':
                case '\x0002':
                    heightReduction = guardBarHeightReduction;
                    shift = -1;
                    break;
                case '\x0017':
                case '\x0018':
                    heightReduction = guardBarHeightReduction;
                    shift = -1;
                    break;
                case '7':
                    heightReduction = guardBarHeightReduction;
                    shift = -1;
                    break;
                case '8':
                    heightReduction = guardBarHeightReduction;
                    shift = -1;
                    break;
                case '1':
                case '2':
                    heightReduction = -guardBarHeightReduction;
                    shift = 1;
                    break;
            }

            // The pattern is looked up by the symbol itself, so a symbol that is not a
            // containerMap key fails here.
            Wpf.VectorHelper pattern = containerMap[symbol];

            double startPositionX = x;
            // x is turned into an absolute position here; the return value takes left and the
            // start position back off.
            x = left + x;
            if (pattern != null)
            {
                double reduction = moduleWidth * heightReduction;
                for (int i = 0; i < pattern.SelectActivator.Length; i++)
                {
                    // Entries alternate between bar and space widths in modules. A zero entry
                    // draws no bar and moves x by nothing, so the shift sign does not flip.
                    if (i % 2 == 0)
                    {
                        // even indices are bars
                        if (pattern.SelectActivator[i] * moduleWidth - barWidthReduction > 0)
                        {
                            // barWidthReduction narrows each bar and half of it is added to x, so
                            // the narrowed bar stays centred in its run.
                            ctxHelper.AttachEmulator(x + (barWidthReduction / 2), y,
                                pattern.SelectActivator[i] * moduleWidth - barWidthReduction - reduction, height, barColor);
                        }
                    }

                    if (pattern.SelectActivator[i] > 0)
                    {
                        x += pattern.SelectActivator[i] * moduleWidth + shift * reduction;
                        shift = -shift;
                    }
                }
            }

            // For { 3, 2, 1, 1 } this returns 7 × moduleWidth plus any shift adjustments.
            return x - left - startPositionX;
        }

        private void RenderSupplement(double totalHeight, double textHeight)
        {
            if (supplement != null)
            {
                if (supplement.Length > 0)
                {
                    double unitWidth = xDimension;

                    // The supplement has its own bar height and does not use the main yDimension.
                    double barHeightSupplement = supplementYDimension;
                    double totalHeightSupplement = barHeightSupplement;
                    if (supplementTextPosition != PdfBarcodeTextPosition.Embedded)
                    {
                        // Text takes room above or below the supplement unless it is embedded.
                        totalHeightSupplement += textHeight;
                    }

                    // The gap is removed, so this width is the supplement bars plus the right
                    // quiet zone.
                    double totalWidthSupplement = GetSupplementWidth() - supplementXDimension * unitWidth;
                    // The supplement starts at that distance from the right edge of Width, so it
                    // is right-aligned against the right quiet zone.
                    double totalWidth = Width - totalWidthSupplement;
                    double tmpCW = 0;
                    // The supplement block is centred vertically within the height passed in.
                    double startYSupplement = top + quietZoneTop * unitWidth + (totalHeight - totalHeightSupplement) / 2;
                    double posYSupplement = startYSupplement;
                    if (supplementTextPosition == PdfBarcodeTextPosition.Top ||
                        supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    {
                        // Top text pushes the supplement bars down by one text height and leaves
                        // the text in the space above them.
                        posYSupplement += textHeight;
                    }

                    string ean2or5 = GetSupplementSymbols();

                    for (int i = 0; i < ean2or5.Length; i++)
                    {
                        tmpCW = RenderModule(
                            ean2or5[i],
                            totalWidth,
                            posYSupplement,
                            barHeightSupplement,
                            unitWidth
                        );

                        // Each supplement symbol starts where the previous one ended.
                        totalWidth += tmpCW;
                    }

                    if (supplementTextPosition != PdfBarcodeTextPosition.Embedded)
                    {

                        PdfStringVerticalAlign align =
                            supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded ||
                            supplementTextPosition == PdfBarcodeTextPosition.Top ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                        double textSupplementWidth = font.ChangeEditor(supplement);
                        // The supplement digits are drawn in a box that spans the supplement's
                        // width and its full height including the text.
                        ctxHelper.LoadDisk(supplement, font, left + Width - totalWidthSupplement, startYSupplement, totalWidthSupplement,
                            totalHeightSupplement, textSupplementWidth, align, textColor, (PdfColor)null);
                    }
                }
            }
        }
    }
}
