/*
 * Builds the bar and text layout for digit-only barcodes with EAN-style parity encoding, plus an
 * optional 2- or 5-digit supplement drawn to the right. GetBarcodeText joins an overridable
 * prefix, the data and a weighted mod-10 check digit. GetDataToEncode then uses that text's first
 * digit to pick a parity row, which moves the first half of the remaining digits onto alternate
 * pattern keys, and GetBarcodeSymbols wraps the result in start and stop symbols. When the text is
 * embedded in the bars, Render draws those symbols itself and places the first digit, the digit
 * groups and an optional separate check digit around them; otherwise it defers to the base
 * renderer. Either way DrawSupplement then adds the supplement, whose width GetSupplementWidth
 * also adds into GetActualWidth.
 */
using System;
using System.Text;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    public abstract class PdfEanBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// When true, Render draws the leading digit over the full bar height from the bar top;
        /// when false it is inset by half the text height and drawn in a box one text height
        /// shorter.
        /// </summary>
        private bool firstDigitOnSameBaseline;
        protected string supplement;
        protected PdfBarcodeTextPosition supplementTextPosition;
        protected double supplementYDimension;
        /// <summary>
        /// Set to 0 by both constructors; DrawSymbol scales it by the module width to narrow or
        /// widen the bars of selected digit keys.
        /// </summary>
        private double barWidthCorrection;
        /// <summary>
        /// Used only when splitData is set: groupEncodeCount fixes each text box at that many
        /// 7-module digits, and groupDisplayCount is how many characters of the barcode text go
        /// into the first group.
        /// </summary>
        protected int groupEncodeCount;
        protected int groupDisplayCount;
        /// <summary>
        /// Modules per encoded digit; every digit pattern filled in by Initialize sums to 7, e.g.
        /// {3,2,1,1}.
        /// </summary>
        private int digitModuleCount;
        /// <summary>
        /// When true and the text is embedded, the check digit is printed right of the bars instead
        /// of in the last text group, and GetActualWidth reserves its width there.
        /// </summary>
        protected bool separateCheckDigit;
        /// <summary>
        /// Selects two text groups, one per half of the symbol, and keeps the symbol at index
        /// Length/2 at full bar height.
        /// </summary>
        protected bool splitData;
        protected char middleSymbol;
        private byte[][] firstDigitParity;
        private byte[][] supplement2Parity;
        private byte[][] supplement5Parity;
        /// <summary>
        /// Gap in modules between the main bars and the supplement; 10 after Initialize.
        /// </summary>
        private double supplementQuietZone;

        public PdfEanBarcode()
        {
            this.barWidthCorrection = 0;
            this.firstDigitOnSameBaseline = false;
        }

        public PdfEanBarcode(string data)
            : base(data)
        {
            this.barWidthCorrection = 0;
            this.firstDigitOnSameBaseline = false;
        }

        public bool FirstDigitOnSameBaseline
        {
            get { return this.firstDigitOnSameBaseline; }
            set { this.firstDigitOnSameBaseline = value; }
        }

        /// <summary>
        /// Null or an empty string turns the supplement off, and GetSupplementWidth and
        /// DrawSupplement then skip it. Otherwise every character must be in allowedSymbols,
        /// checked before the length, and the length must be 2 or 5: "123" fails on length, while
        /// "1a" fails on the symbol.
        /// </summary>
        public string Supplement
        {
            get { return this.supplement; }
            set
            {
                if (value != null)
                {
                    if (value.Length > 0)
                    {
                        for (int index = 0; index < value.Length; index++)
                        {
                            if (this.allowedSymbols.IndexOf(value[index]) == -1)
                                throw new ArgumentOutOfRangeException("value", Resources.BarcodeOnlySpecificSymbol);
                        }

                        if ((value.Length != 2) && (value.Length != 5))
                            throw new ArgumentOutOfRangeException("value", Resources.BarcodeSupplementValueLength);
                    }
                }

                this.supplement = value;
            }
        }

        public PdfBarcodeTextPosition SupplementTextPosition
        {
            get { return this.supplementTextPosition; }
            set { this.supplementTextPosition = value; }
        }

        /// <summary>
        /// Height of the supplement bars in DrawSupplement; zero and negative values are rejected.
        /// </summary>
        public double SupplementYDimension
        {
            get { return this.supplementYDimension; }
            set
            {
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("value", Resources.BarcodeBadDimension);

                this.supplementYDimension = value;
            }
        }

        /// <summary>
        /// Sets the defaults and the lookup tables; allowedSymbols becomes the ten digits, which
        /// the Supplement setter also checks against.
        /// </summary>
        protected override void Initialize()
        {
            this.digitModuleCount = 7;
            this.supplementQuietZone = 10;

            this.font.Size = 8;

            this.startSymbol = 'ý';
            this.middleSymbol = 'þ';
            this.stopSymbol = 'ÿ';

            this.allowedSymbols = "0123456789";
            this.intercharacterGapSize = 0;
            this.enableCheckSum = true;
            this.showCheckSum = true;

            this.barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
            this.supplementTextPosition = PdfBarcodeTextPosition.Top;

            //
            // Parity encodings selected by the first digit
            //
            this.firstDigitParity = new byte[10][];
            this.firstDigitParity[0] = new byte[6] { 0, 0, 0, 0, 0, 0 };
            this.firstDigitParity[1] = new byte[6] { 0, 0, 16, 0, 16, 16 };
            this.firstDigitParity[2] = new byte[6] { 0, 0, 16, 16, 0, 16 };
            this.firstDigitParity[3] = new byte[6] { 0, 0, 16, 16, 16, 0 };
            this.firstDigitParity[4] = new byte[6] { 0, 16, 0, 0, 16, 16 };
            this.firstDigitParity[5] = new byte[6] { 0, 16, 16, 0, 0, 16 };
            this.firstDigitParity[6] = new byte[6] { 0, 16, 16, 16, 0, 0 };
            this.firstDigitParity[7] = new byte[6] { 0, 16, 0, 16, 0, 16 };
            this.firstDigitParity[8] = new byte[6] { 0, 16, 0, 16, 16, 0 };
            this.firstDigitParity[9] = new byte[6] { 0, 16, 16, 0, 16, 0 };

            //
            // Parity encodings for two-digit supplements
            //
            this.supplement2Parity = new byte[4][];
            this.supplement2Parity[0] = new byte[2] { 0, 0 };
            this.supplement2Parity[1] = new byte[2] { 0, 16 };
            this.supplement2Parity[2] = new byte[2] { 16, 0 };
            this.supplement2Parity[3] = new byte[2] { 16, 16 };

            //
            // Parity encodings for five-digit supplements
            //
            this.supplement5Parity = new byte[10][];
            this.supplement5Parity[0] = new byte[5] { 16, 16, 0, 0, 0 };
            this.supplement5Parity[1] = new byte[5] { 16, 0, 16, 0, 0 };
            this.supplement5Parity[2] = new byte[5] { 16, 0, 0, 16, 0 };
            this.supplement5Parity[3] = new byte[5] { 16, 0, 0, 0, 16 };
            this.supplement5Parity[4] = new byte[5] { 0, 16, 16, 0, 0 };
            this.supplement5Parity[5] = new byte[5] { 0, 0, 16, 16, 0 };
            this.supplement5Parity[6] = new byte[5] { 0, 0, 0, 16, 16 };
            this.supplement5Parity[7] = new byte[5] { 0, 16, 0, 16, 0 };
            this.supplement5Parity[8] = new byte[5] { 0, 16, 0, 0, 16 };
            this.supplement5Parity[9] = new byte[5] { 0, 0, 16, 0, 16 };

            // Plain digit keys start with a bar, because DrawSymbol fills even-indexed elements;
            // GetDataToEncode appends the right-half digits unchanged, so they use these patterns.
            this.symbolPatterns['0'] = new BarcodePattern('0', 0, new byte[4] { 3, 2, 1, 1 });
            this.symbolPatterns['1'] = new BarcodePattern('1', 1, new byte[4] { 2, 2, 2, 1 });
            this.symbolPatterns['2'] = new BarcodePattern('2', 2, new byte[4] { 2, 1, 2, 2 });
            this.symbolPatterns['3'] = new BarcodePattern('3', 3, new byte[4] { 1, 4, 1, 1 });
            this.symbolPatterns['4'] = new BarcodePattern('4', 4, new byte[4] { 1, 1, 3, 2 });
            this.symbolPatterns['5'] = new BarcodePattern('5', 5, new byte[4] { 1, 2, 3, 1 });
            this.symbolPatterns['6'] = new BarcodePattern('6', 6, new byte[4] { 1, 1, 1, 4 });
            this.symbolPatterns['7'] = new BarcodePattern('7', 7, new byte[4] { 1, 3, 1, 2 });
            this.symbolPatterns['8'] = new BarcodePattern('8', 8, new byte[4] { 1, 2, 1, 3 });
            this.symbolPatterns['9'] = new BarcodePattern('9', 9, new byte[4] { 3, 1, 1, 2 });

            // Same widths with a leading 0. DrawSymbol neither draws nor advances for a zero
            // element, but the index parity shifts, so element 1 becomes a space and the symbol
            // starts with a space. Digits given offset 0 land here.
            this.symbolPatterns['\u0000'] = new BarcodePattern('\u0000', 0, new byte[5] { 0, 3, 2, 1, 1 });
            this.symbolPatterns['\u0001'] = new BarcodePattern('\u0001', 1, new byte[5] { 0, 2, 2, 2, 1 });
            this.symbolPatterns['\u0002'] = new BarcodePattern('\u0002', 2, new byte[5] { 0, 2, 1, 2, 2 });
            this.symbolPatterns['\u0003'] = new BarcodePattern('\u0003', 3, new byte[5] { 0, 1, 4, 1, 1 });
            this.symbolPatterns['\u0004'] = new BarcodePattern('\u0004', 4, new byte[5] { 0, 1, 1, 3, 2 });
            this.symbolPatterns['\u0005'] = new BarcodePattern('\u0005', 5, new byte[5] { 0, 1, 2, 3, 1 });
            this.symbolPatterns['\u0006'] = new BarcodePattern('\u0006', 6, new byte[5] { 0, 1, 1, 1, 4 });
            this.symbolPatterns['\u0007'] = new BarcodePattern('\u0007', 7, new byte[5] { 0, 1, 3, 1, 2 });
            this.symbolPatterns['\u0008'] = new BarcodePattern('\u0008', 8, new byte[5] { 0, 1, 2, 1, 3 });
            this.symbolPatterns['\u0009'] = new BarcodePattern('\u0009', 9, new byte[5] { 0, 3, 1, 1, 2 });

            // Reached by adding 16 to a digit value; these also start with a space and also sum to
            // 7 modules.
            this.symbolPatterns['\u0010'] = new BarcodePattern('\u0010', 0, new byte[5] { 0, 1, 1, 2, 3 });
            this.symbolPatterns['\u0011'] = new BarcodePattern('\u0011', 1, new byte[5] { 0, 1, 2, 2, 2 });
            this.symbolPatterns['\u0012'] = new BarcodePattern('\u0012', 2, new byte[5] { 0, 2, 2, 1, 2 });
            this.symbolPatterns['\u0013'] = new BarcodePattern('\u0013', 3, new byte[5] { 0, 1, 1, 4, 1 });
            this.symbolPatterns['\u0014'] = new BarcodePattern('\u0014', 4, new byte[5] { 0, 2, 3, 1, 1 });
            this.symbolPatterns['\u0015'] = new BarcodePattern('\u0015', 5, new byte[5] { 0, 1, 3, 2, 1 });
            this.symbolPatterns['\u0016'] = new BarcodePattern('\u0016', 6, new byte[5] { 0, 4, 1, 1, 1 });
            this.symbolPatterns['\u0017'] = new BarcodePattern('\u0017', 7, new byte[5] { 0, 2, 1, 3, 1 });
            this.symbolPatterns['\u0018'] = new BarcodePattern('\u0018', 8, new byte[5] { 0, 3, 1, 2, 1 });
            this.symbolPatterns['\u0019'] = new BarcodePattern('\u0019', 9, new byte[5] { 0, 2, 1, 1, 3 });

            // 'ð' opens the supplement and 'ñ' separates its digits; 'ñ' and the middle symbol 'þ'
            // start with a zero element, so their first drawn element is a space. 'ý' and 'ÿ' each
            // span 3 modules.
            this.symbolPatterns['ð'] = new BarcodePattern('ð', 0, new byte[3] { 1, 1, 2 });
            this.symbolPatterns['ñ'] = new BarcodePattern('ñ', 1, new byte[3] { 0, 1, 1 });
            this.symbolPatterns['ý'] = new BarcodePattern('ý', 0, new byte[3] { 1, 1, 1 });
            this.symbolPatterns['þ'] = new BarcodePattern('þ', 0, new byte[6] { 0, 1, 1, 1, 1, 1 });
            this.symbolPatterns['ÿ'] = new BarcodePattern('ÿ', 0, new byte[3] { 1, 1, 1 });
        }

        /// <summary>
        /// Returns the first character of the full barcode text, with prefix and check digit
        /// included. A derived type can return an empty string, and GetActualWidth then reserves no
        /// space for a separate leading digit.
        /// </summary>
        protected virtual string GetFirstDigit()
        {
            string text = this.GetBarcodeText();
            return text.Substring(0, 1);
        }

        /// <summary>
        /// For embedded text only, adds the width of the leading digit printed left of the bars
        /// plus a right-side margin: the measured check digit when separateCheckDigit is set,
        /// otherwise the leading digit's width again. The supplement width is added in every text
        /// mode and is zero when there is none.
        /// </summary>
        protected override double GetActualWidth()
        {
            double baseWidth = base.GetActualWidth();

            if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
            {
                string firstDigit = this.GetFirstDigit();
                if (firstDigit.Length > 0)
                    baseWidth += this.font.MeasureString(firstDigit);

                if (this.separateCheckDigit)
                {
                    char[] checksumSymbols = this.GetCheckSumSymbols();
                    baseWidth += this.font.MeasureString(new string(checksumSymbols));
                }
                else
                {
                    if (firstDigit.Length > 0)
                        baseWidth += this.font.MeasureString(firstDigit);
                }
            }

            baseWidth += this.GetSupplementWidth();

            return baseWidth;
        }

        /// <summary>
        /// Height = yDimension plus the top and bottom quiet zones in xDimension units, plus the
        /// font size for Top or Bottom text or half of it for embedded text, which overlaps the
        /// bars. Example: yDimension 50, no quiet zones, font size 8 and BottomEmbedded give 54.
        /// </summary>
        protected override double GetActualHeight()
        {
            double barcodeHeight = this.yDimension + (this.QuietZoneModuleBottom + this.QuietZoneModuleTop) * this.xDimension;

            if (this.barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                double textHeightBottom = this.font.Size;

                if (this.barcodeTextPosition == PdfBarcodeTextPosition.Top || this.barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                    barcodeHeight += textHeightBottom;

                if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
                    barcodeHeight += textHeightBottom / 2;
            }

            return barcodeHeight;
        }

        /// <summary>
        /// Computes from the stored data alone, whatever enableCheckSum says.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            return this.GetCheckSumSymbols(this.data);
        }

        /// <summary>
        /// Weights the digits of prefix plus data from the right: 3 for the rightmost, then 1 and 3
        /// alternately. Returns the amount that lifts the sum to the next multiple of 10. Example:
        /// "12345" gives 5*3 + 4 + 3*3 + 2 + 1*3 = 33, so the check digit is '7'; a sum of 40 gives
        /// '0'.
        /// </summary>
        protected char[] GetCheckSumSymbols(string data)
        {
            char[] chArray = new char[1];

            int sum = 0;
            bool valid = true;
            string originalNumber1 = this.GetDataPrefix() + data;

            for (int i = originalNumber1.Length - 1; i >= 0; i--)
            {
                int multiplier = (valid ? 3 : 1);
                int value = originalNumber1[i] - '0';
                sum += (value * multiplier);
                valid = !valid;
            }

            if ((sum % 10) == 0)
            {
                chArray[0] = '0';
            }
            else
            {
                chArray[0] = (char)((int)'0' + (10 - (sum % 10)));
            }

            return chArray;
        }

        /// <summary>
        /// Prefix, data, then the check digit only when enableCheckSum is set; GetFirstDigit,
        /// GetDataToEncode and the text splitting in Render all index into this string.
        /// </summary>
        protected override string GetBarcodeText()
        {
            char[] chArray = null;
            string text1 = "";
            if (this.enableCheckSum)
            {
                chArray = this.GetCheckSumSymbols();
                for (int i = 0; i < chArray.Length; i++)
                {
                    text1 = text1 + chArray[i];
                }
            }

            return this.GetDataPrefix() + this.data + text1;
        }

        /// <summary>
        /// Hook for derived types; the prefix counts in both the printed text and the check-digit
        /// sum.
        /// </summary>
        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        /// Drops the start or stop symbol when it is '\0' or showStartStopCharacters is off; the
        /// middle symbol comes from GetDataToEncode.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string text1 = ((this.startSymbol == '\0') || !this.showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string text2 = ((this.stopSymbol == '\0') || !this.showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            string originalData = this.GetBarcodeText();
            string text3 = text1 + this.GetDataToEncode(originalData) + text2;
            return text3;
        }

        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder sb = new StringBuilder();

            int firstDigit = (originalData[0] - '0');
            byte[] encoding = this.firstDigitParity[firstDigit];

            int elementCount = ((originalData.Length - 1) / 2);
            for (int index = 1; index <= elementCount; index++)
            {
                int elementValue = originalData[index] - '0';
                elementValue += encoding[index - 1];
                sb.Append((char)elementValue);
            }

            sb.Append(this.middleSymbol);
            sb.Append(originalData.Substring(elementCount + 1));

            return sb.ToString();
        }

        /// <summary>
        /// Two-digit supplements use the value mod 4, and five-digit ones use (positions 1, 3, 5)*3
        /// + (positions 2, 4)*9, mod 10. Example: "34" gives 34 % 4 = 2; "52495" gives (5+4+5)*3 +
        /// (2+9)*9 = 42 + 99 = 141, so index 1.
        /// </summary>
        private int GetSupplementParityIndex()
        {
            int syncObj = 0;

            if (this.supplement.Length == 2)
            {
                int value = Int32.Parse(this.supplement);
                syncObj = (value % 4);
            }

            if (this.supplement.Length == 5)
            {
                int digit1 = this.supplement[0] - '0';
                int digit2 = this.supplement[1] - '0';
                int digit3 = this.supplement[2] - '0';
                int digit4 = this.supplement[3] - '0';
                int digit5 = this.supplement[4] - '0';

                int sum1 = (digit1 + digit3 + digit5) * 3;
                int sum2 = (digit2 + digit4) * 9;

                syncObj = (sum1 + sum2) % 10;
            }

            return syncObj;
        }

        /// <summary>
        /// Emits 'ð', then each digit shifted by its parity offset, with 'ñ' between digits but not
        /// after the last; a 2-digit supplement yields 4 symbols and a 5-digit one 10.
        /// </summary>
        private string GetSupplementSymbols()
        {
            StringBuilder sbValid = new StringBuilder();
            sbValid.Append('ð');

            int index = this.GetSupplementParityIndex();
            byte[] encoding = (this.supplement.Length == 2 ? this.supplement2Parity[index] : this.supplement5Parity[index]);

            for (int i = 0; i < this.supplement.Length; i++)
            {
                int value = this.supplement[i] - '0';
                value += encoding[i];
                sbValid.Append((char)value);

                if (i != (this.supplement.Length - 1))
                    sbValid.Append('ñ');
            }

            return sbValid.ToString();
        }

        /// <summary>
        /// Sums each supplement symbol's pattern width at one unit per module, scaled by
        /// xDimension, then adds the 10-module gap before it and the right quiet zone after it.
        /// </summary>
        private double GetSupplementWidth()
        {
            double supplementWidth = 0;

            if (this.supplement != null && this.supplement.Length > 0)
            {
                string supplementBarcode = this.GetSupplementSymbols();

                for (int i = 0; i < supplementBarcode.Length; i++)
                {
                    BarcodePattern patternVariable = this.symbolPatterns[supplementBarcode[i]];
                    supplementWidth += patternVariable.GetActualWidth(1) * this.xDimension;
                }

                supplementWidth += this.supplementQuietZone * this.xDimension + this.RightQuietZone * this.xDimension;
            }

            return supplementWidth;
        }

        /// <summary>
        /// Handles only embedded text itself; other positions go through base.Render. Positions
        /// given to DrawSymbol and the pos counter are relative to this.left, while DrawText
        /// receives absolute coordinates.
        /// </summary>
        protected internal override void Render()
        {
            double xd = this.xDimension;
            double yd = this.yDimension;

            double barcodeHeight = this.GetActualHeight();
            double barcodeWidth = this.Width;
            double textWidth = 0;
            double textHeight = 0;

            string barcodeText = this.GetBarcodeText();

            textWidth = this.font.MeasureString(barcodeText);
            textHeight = this.font.Size;

            if ((this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) || (this.barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded))
            {
                string fullBarcodeString = this.GetBarcodeSymbols();
                double fullBarcodeWidth = this.GetBarcodeWidth();

                // When the symbols have no width, nothing is drawn, not even the background or the
                // supplement.
                if (fullBarcodeWidth == 0)
                    return;

                double barcodeTop = this.top + this.QuietZoneModuleTop * xd;

                // background
                if (this.backgroundColor != null)
                    this.document.DrawRectangle(this.left, this.top, barcodeWidth, barcodeHeight, this.backgroundColor);

                // From here barcodeHeight covers only the area inside the top and bottom quiet
                // zones.
                barcodeHeight -= (this.QuietZoneModuleBottom + this.QuietZoneModuleTop) * xd;

                double firstDigitWidth = this.font.MeasureString(GetFirstDigit());

                // separated checksum digit width
                double separateCheckSumWidth = 0;

                if (this.separateCheckDigit)
                {
                    char[] checksum = this.GetCheckSumSymbols();
                    separateCheckSumWidth = this.font.MeasureString(new string(checksum));
                }

                // Bars start after the left quiet zone and the space reserved for the printed
                // first digit.
                double pos = firstDigitWidth + this.LeftQuietZone * xd;
                double offset = 0;
                double separateOffset = 0;
                double charWidth = 0;

                for (int i = 0; i < fullBarcodeString.Length; i++)
                {
                    // Index 0, the last index and, with splitData, the middle index keep full
                    // height. For a 15-symbol string (start, 6 digits, middle, 6 digits, stop) the
                    // middle is 15/2 = 7. Every other symbol is shortened by half the text height
                    // to leave room for the digits.
                    if ((i == 0) || (i == fullBarcodeString.Length - 1) || (splitData && (i == fullBarcodeString.Length / 2)))
                    {
                        offset = 0;
                    }
                    else
                    {
                        offset = textHeight / 2;
                    }

                    // For TopEmbedded the bars move down, full-height ones by half the text height
                    // and shortened ones by a whole text height, so the text sits above them. For
                    // BottomEmbedded separateOffset stays 0 and the bars are shortened at the
                    // bottom.
                    if (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                        separateOffset = offset + textHeight / 2;

                    charWidth = this.DrawSymbol(fullBarcodeString[i], pos, barcodeTop + separateOffset, yd - offset, xd);
                    pos += charWidth;
                }

                PdfStringVerticalAlign vAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

                if (firstDigitWidth > 0)
                {
                    double firstDigitTop = this.firstDigitOnSameBaseline ? barcodeTop : barcodeTop + textHeight / 2;
                    double tHeight = this.firstDigitOnSameBaseline ? barcodeHeight : barcodeHeight - textHeight;

                    this.document.DrawText(GetFirstDigit(), this.font, this.left + this.LeftQuietZone * xd, firstDigitTop, firstDigitWidth, tHeight, firstDigitWidth, PdfStringHorizontalAlign.Left, vAlign, this.textColor, null);
                }

                // Three modules, the width of the start symbol 'ý'; the digit text begins after
                // it.
                double dividerOffset = 3 * xd;

                if (this.splitData)
                {
                    // check skips the leading character already printed left of the bars. Each
                    // group box is groupEncodeCount 7-module digits wide, and the second box
                    // starts after the first, another divider and one more module.
                    int check = (firstDigitWidth > 0) ? 1 : 0;
                    double splitTextWidth = this.digitModuleCount * xd * this.groupEncodeCount;

                    string text = barcodeText.Substring(check, this.groupDisplayCount);
                    textWidth = this.font.MeasureString(text);

                    this.document.DrawText(text, this.font, this.left + this.LeftQuietZone * xd + firstDigitWidth + dividerOffset, barcodeTop, splitTextWidth, barcodeHeight, textWidth, vAlign, this.textColor, null);

                    text = barcodeText.Substring(this.groupDisplayCount + check);

                    // The check digit is removed here because it is drawn on its own further down.
                    if (this.separateCheckDigit)
                        text = text.Substring(0, text.Length - 1);

                    textWidth = this.font.MeasureString(text);

                    this.document.DrawText(text, this.font, this.left + this.LeftQuietZone * xd + firstDigitWidth + dividerOffset + splitTextWidth + dividerOffset + xd, barcodeTop, splitTextWidth, barcodeHeight, textWidth, vAlign, this.textColor, null);
                }
                else
                {
                    // Without splitting, one box spans 7 modules per digit of requiredLength[0]
                    // plus the divider, and its text omits the separately drawn first and check
                    // digits.
                    textWidth = this.digitModuleCount * xd * this.requiredLength[0] + dividerOffset;
                    string text = barcodeText;

                    if (firstDigitWidth > 0)
                        text = text.Substring(1);

                    if (this.separateCheckDigit)
                        text = text.Substring(0, text.Length - 1);

                    this.document.DrawText(text, this.font, this.left + this.LeftQuietZone * xd + firstDigitWidth + 1 + dividerOffset, barcodeTop, textWidth, barcodeHeight, textWidth, vAlign, this.textColor, null);
                }

                if (this.separateCheckDigit)
                {
                    PdfStringVerticalAlign checkDigitTextAlign = (this.barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                    // Base width less both quiet zones, measured from where the bars begin, puts
                    // the check digit just past the bars; it is right-aligned and lowered by half
                    // the text height like the shortened bars.
                    double checkDigitOffsetX = base.GetActualWidth() - (this.LeftQuietZone + this.RightQuietZone) * xd;
                    string separateChecksumString = barcodeText.Substring(barcodeText.Length - 1);

                    this.document.DrawText(separateChecksumString, font, this.left + this.LeftQuietZone * xd + firstDigitWidth + checkDigitOffsetX, barcodeTop + textHeight / 2, separateCheckSumWidth, barcodeHeight - textHeight, separateCheckSumWidth, PdfStringHorizontalAlign.Right, checkDigitTextAlign, this.textColor, null);
                }

                // Both render paths finish by drawing the supplement, right-aligned within Width.
                this.DrawSupplement(barcodeHeight - (this.QuietZoneModuleBottom + this.QuietZoneModuleTop) * xd, textHeight);

                return;
            }


            base.Render();

            this.DrawSupplement(barcodeHeight - (this.QuietZoneModuleBottom + this.QuietZoneModuleTop) * xd, textHeight);
        }

        /// <summary>
        /// Draws one pattern at x relative to this.left and returns how far it advanced, so callers
        /// can chain symbols. Even-indexed elements are bars; zero elements draw nothing and leave
        /// direction unchanged. A bar is drawn only when its width after barWidthReduction stays
        /// positive, and it is shifted right by half the reduction.
        /// </summary>
        internal override double DrawSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            int direction = 1;
            double correction = 0;

            // For these keys the bars are narrowed or widened by barWidthCorrection modules, and
            // direction decides whether the next gap takes up or gives back that amount; direction
            // flips after every non-zero element.
            switch (symbol)
            {
                case '\u0001':
                case '\u0002':
                case '\u0017':
                case '\u0018':
                case '7':
                case '8':
                    correction = this.barWidthCorrection;
                    direction = -1;
                    break;
                case '\u0007':
                case '\u0008':
                case '\u0011':
                case '\u0012':
                case '1':
                case '2':
                    correction = -this.barWidthCorrection;
                    direction = 1;
                    break;
            }

            BarcodePattern pattern = this.symbolPatterns[symbol];
            double startX = x;
            x += this.left;
            if (pattern != null)
            {
                var adjustment = moduleWidth * correction;
                for (int i = 0; i < pattern.Elements.Length; i++)
                {
                    if ((i % 2 == 0) && (((pattern.Elements[i] * moduleWidth) - this.barWidthReduction) > 0))
                        this.document.DrawRectangle(x + this.barWidthReduction / 2, y, (pattern.Elements[i] * moduleWidth) - this.barWidthReduction - adjustment, height, this.barColor);

                    if (pattern.Elements[i] > 0)
                    {
                        x += pattern.Elements[i] * moduleWidth + direction * adjustment;
                        direction = -direction;
                    }
                }
            }

            // Excludes this.left and the start x; e.g. a 7-module digit at module width 0.5
            // returns 3.5 when the adjustment is 0.
            return x - this.left - startX;
        }

        /// <summary>
        /// The supplement block is yOffset tall: its bars, plus the text height when text is shown.
        /// supplementTop centres that block within barcodeHeight. widthSpace starts at Width minus
        /// the symbols and right quiet zone, so the supplement sits against the right edge and the
        /// 10-module gap is the slack to its left.
        /// </summary>
        private void DrawSupplement(double barcodeHeight, double textHeight)
        {
            if (this.supplement != null && this.supplement.Length > 0)
            {
                double xd = this.xDimension;
                double supplementYDim = this.supplementYDimension;
                double yOffset = supplementYDim;

                if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
                    yOffset += textHeight;

                double supplementWidth = this.GetSupplementWidth() - this.supplementQuietZone * xd;
                double widthSpace = this.Width - supplementWidth;
                double offset = 0;
                double supplementTop = this.top + this.QuietZoneModuleTop * xd + (barcodeHeight - yOffset) / 2;
                double supplementTextTop = supplementTop;

                // With text on top the bars move down one text height; supplementTextTop is then
                // the top of the bars, not of the text.
                if (this.supplementTextPosition == PdfBarcodeTextPosition.Top || this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    supplementTextTop += textHeight;

                string supplementBarcode = GetSupplementSymbols();

                for (int i = 0; i < supplementBarcode.Length; i++)
                {
                    // widthSpace is relative to this.left, as DrawSymbol expects, and advances by
                    // each symbol's returned width.
                    offset = this.DrawSymbol(supplementBarcode[i], widthSpace, supplementTextTop, supplementYDim, xd);
                    widthSpace += offset;
                }

                if (this.supplementTextPosition != PdfBarcodeTextPosition.None)
                {
                    // The text box covers the whole supplement block from supplementTop, so Top
                    // alignment puts the digits above the bars and Bottom alignment below them.
                    PdfStringVerticalAlign vAlign = (this.supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || this.supplementTextPosition == PdfBarcodeTextPosition.Top) ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                    double suppTextWidth = this.font.MeasureString(this.supplement);

                    this.document.DrawText(this.supplement, this.font, this.left + this.Width - supplementWidth, supplementTop, supplementWidth, yOffset, suppTextWidth, vAlign, this.textColor, null);
                }

            }
        }
    }
}
