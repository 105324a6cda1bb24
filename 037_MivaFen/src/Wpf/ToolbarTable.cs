/*
 * Builds and measures standard composite fonts whose PDF dictionaries come from static tables in
 * StoreInfo. Each constructor that takes a face, and each change of ListDevice, calls
 * CreateCosFont to build a Type0 font with one CIDFontType2 descendant and its descriptor, then
 * InitMetrics reads that descriptor back into PdfFontMetrics. The constructor that takes an
 * existing dictionary skips the build. Text is measured with fixed widths, split into lines by
 * GetFittedTextLength, and written as two bytes per character by SortBuilder and ShowLine, with
 * optional per-character position offsets or extra word spacing.
 */
using System;
using System.Linq;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using System.Globalization;

namespace MivaFen.Wpf
{
    internal class ToolbarTable : PdfFont
    {
        /// <summary>
        /// The full value indexes the font names in StoreInfo.valuesEnabled, while the value
        /// divided by 4 picks the row in the other StoreInfo tables. Example: face 6 uses name 6
        /// and row 1.
        /// </summary>
        private MenuAttribute fontFace;

        #region Constructors

        internal ToolbarTable(PdfStandardFontFace standardFontFace, double size)
        {
            int fontFaceIndex = (int)standardFontFace;
            // Relies on each PdfStandardFontFace value being 100 above its MenuAttribute value.
            // Example: 105 becomes 5.
            this.fontFace = (MenuAttribute)(fontFaceIndex - 100);
            this.Size = size;
            // Face and size are set first because CreateCosFont reads the face, and cosFont must
            // exist before InitMetrics reads CosFont.
            this.cosFont = CreateCosFont();
            InitMetrics();
        }

        internal ToolbarTable(MenuAttribute fontFace, double size)
        {
            this.fontFace = fontFace;
            this.Size = size;
            this.cosFont = CreateCosFont();
            InitMetrics();
        }

        /// <summary>
        /// The face keeps its default value and Size is not set, so DetachDomain reads table row 0
        /// for a font made this way.
        /// </summary>
        internal ToolbarTable(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            InitMetrics();
        }

        #endregion

        #region Properties

        internal MenuAttribute ListDevice
        {
            get { return fontFace; }
            set
            {
                // The dictionary and the metrics are rebuilt only on a real change.
                if (value != this.fontFace)
                {
                    this.fontFace = value;
                    this.cosFont = CreateCosFont();
                    InitMetrics();
                }
            }
        }

        #endregion

        #region Methods

        public override double GetCharWidth(char charCode)
        {
            return ShowDomain(charCode);
        }

        /// <summary>
        /// Example: 'A' (65) gives 500 and U+20AC gives 1000. These widths do not depend on the W
        /// array written into the dictionary.
        /// </summary>
        internal double ShowDomain(char charCode)
        {
            if (charCode < 256)
            {
                return 500;
            }
            return 1000;
        }

        private PdfCosDictionaryContainer CreateCosFont()
        {
            int standardFontFaceIndex = (int)this.fontFace;

            // Four consecutive faces share one row of metric data and differ only in their names.
            int faceIndex = standardFontFaceIndex / 4;

            PdfCosDictionary cosStyle = new PdfCosDictionary();
            // Column 3 of the optionsCollection row gives the Panose string; columns 0 to 2 supply
            // Registry, Ordering and Supplement further down.
            cosStyle[PdfNames.Panose] = new PdfCosString(StoreInfo.optionsCollection[faceIndex][3]);

            // font descriptor
            PdfCosDictionaryContainer cosFontDescriptor = new PdfCosDictionaryContainer();
            cosFontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            cosFontDescriptor[PdfNames.FontName] = new PdfCosName(StoreInfo.valuesEnabled[standardFontFaceIndex]);
            cosFontDescriptor[PdfNames.Flags] = new PdfCosNumber(StoreInfo.firstId[faceIndex]);
            // The box is stored as a QueueHelper, not a PdfCosArray, which is why InitMetrics may
            // have to parse it back from text.
            cosFontDescriptor[PdfNames.FontBBox] = new QueueHelper(StoreInfo.parentFilter[faceIndex]);
            // Columns 0 to 10 of the colorHandle row fill ItalicAngle through MissingWidth in this
            // order.
            cosFontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][0]);
            cosFontDescriptor[PdfNames.Ascent] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][1]);
            cosFontDescriptor[PdfNames.Descent] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][2]);
            cosFontDescriptor[PdfNames.Leading] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][3]);
            cosFontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][4]);
            cosFontDescriptor[PdfNames.XHeight] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][5]);
            cosFontDescriptor[PdfNames.StemV] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][6]);
            cosFontDescriptor[PdfNames.StemH] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][7]);
            cosFontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][8]);
            cosFontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][9]);
            cosFontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(StoreInfo.colorHandle[faceIndex][10]);
            cosFontDescriptor[PdfNames.Style] = cosStyle;

            PdfCosDictionary cosCidSystemInfo = new PdfCosDictionary();
            cosCidSystemInfo[PdfNames.Registry] = new PdfCosString(StoreInfo.optionsCollection[faceIndex][0]);
            cosCidSystemInfo[PdfNames.Ordering] = new PdfCosString(StoreInfo.optionsCollection[faceIndex][1]);
            cosCidSystemInfo[PdfNames.Supplement] = new QueueHelper(StoreInfo.optionsCollection[faceIndex][2]);

            PdfCosDictionaryContainer cosCidFont = new PdfCosDictionaryContainer();
            cosCidFont[PdfNames.Type] = PdfNames.Font;
            cosCidFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cosCidFont[PdfNames.BaseFont] = new PdfCosName(StoreInfo.valuesEnabled[standardFontFaceIndex]);
            cosCidFont[PdfNames.CIDSystemInfo] = cosCidSystemInfo;
            cosCidFont[PdfNames.FontDescriptor] = cosFontDescriptor;
            // The W array comes from the currentLog row and the default width is fixed at 1000;
            // GetCharWidth uses neither of them.
            cosCidFont[PdfNames.W] = new QueueHelper(StoreInfo.currentLog[faceIndex]);
            cosCidFont[PdfNames.DW] = new PdfCosNumber(1000);

            // font
            PdfCosDictionaryContainer cosFont = new PdfCosDictionaryContainer
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(StoreInfo.currentMessage[faceIndex]),
                [PdfNames.BaseFont] = new PdfCosName(StoreInfo.valuesEnabled[standardFontFaceIndex])
            };

            // A single descendant is added, and InitMetrics and DetachDomain read element 0.
            PdfCosArray cosDescendantFonts = new PdfCosArray();
            cosDescendantFonts.Add(cosCidFont);
            cosFont[PdfNames.DescendantFonts] = cosDescendantFonts;

            return cosFont;
        }

        private void InitMetrics()
        {
            // The chained casts assume DescendantFonts[0] holds a FontDescriptor, which is true of
            // dictionaries built by CreateCosFont.
            PdfCosDictionary cosFontDescriptor = ((this.CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;

            string fontFamily = ProcessConverter.CloneXmlFile(cosFontDescriptor.ListMemory(AssemblyDesigner.ViewDomain(69223), AssemblyDesigner.ViewDomain(202)).Substring(1));

            PdfCosArray fontBBox = cosFontDescriptor[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox == null)
            {
                // The box text is split on spaces and brackets: "[0 -200 1000 900]" gives four
                // items. It is used only when there are exactly four items, and an item that fails
                // to parse becomes 0 because TryParse then sets dTemp to 0.
                QueueHelper helper = cosFontDescriptor[PdfNames.FontBBox] as QueueHelper;
                if (helper != null)
                {
                    string[] items = helper.Deploy.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (items.Length == 4)
                    {
                        fontBBox = new PdfCosArray();

                        double dTemp;
                        for (int n = 0; n < items.Length; n++)
                        {
                            double.TryParse(items[n], NumberStyles.Float, CultureInfo.InvariantCulture, out dTemp);
                            fontBBox.Add(new PdfCosNumber(dTemp));
                        }
                    }
                }
            }

            if (fontBBox == null)
            {
                // Used when the entry is absent or unparsable.
                fontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            // Nine numeric descriptor entries, each 0 when missing, are passed positionally in the
            // order the PdfFontMetrics constructor expects.
            double c = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69242), 0);
            double d = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69257), 0);
            double e = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69274), 0);
            double f = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69291), 0);
            double g = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69312), 0);
            double h = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69329), 0);
            double i = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69342), 0);
            double j = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69355), 0);
            double k = cosFontDescriptor.FindLine(AssemblyDesigner.ViewDomain(69374), 0);

            this.fontMetrics = new PdfFontMetrics(fontFamily, c, d, e, f, g, h, i, j, k, fontBBox.CleanStore());
        }

        #endregion

        #region PdfFontInternal

        internal override double DetachDomain
        {
            get
            {
                // Uses column 4, the value written as CapHeight, scaled by Size / 1000: Size 10
                // and 700 give 7.
                int faceIndex = (int)this.fontFace / 4;

                return this.Size * StoreInfo.colorHandle[faceIndex][4] / 1000;
            }
        }

        internal override double ExitLine
        {
            get { return this.Size; }
        }

        internal override bool ExtractPath
        {
            get { return false; }
        }

        /// <summary>
        /// Walks the text, adding GetCharWidth × Size / 1000 per character until the next character
        /// would exceed width or a CR/LF is met. Empty text returns 0.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int i = 0;
            int fittingPointIndex = 0;
            int lastSpaceIndex = 0;
            int newLineIndex = -1;
            double currentWidth = 0;
            int fitLength = 0;
            char[] chars = new char[] { ' ', '\r', '\n' };

            while (i < length)
            {
                fittingPointIndex = i;

                if (text[i] == ' ')
                {
                    lastSpaceIndex = i;
                }

                if (text[i] == '\r' || text[i] == '\n')
                {
                    newLineIndex = i;
                    break;
                }

                double charWidth = this.GetCharWidth(text[i]) * this.Size / 1000;
                if (currentWidth + charWidth > width)
                {
                    break;
                }

                currentWidth += charWidth;
                i++;
            }

            // Reached only by a break on CR or LF, so the newline is counted in the result:
            // "ab\ncd" gives 3 and text starting with '\n' gives 1.
            if (newLineIndex == i)
            {
                fitLength = newLineIndex + 1;
            }
            else if ((fittingPointIndex == i && i > 0) || i == length)
            {
                // The whole text fit, or it overflowed after at least one character. Because
                // fittingPointIndex always equals i after the loop, the line then breaks after the
                // last character that fits.
                fitLength = i;
            }
            else if (fittingPointIndex == 0)
            {
                // Reached when even the first character overflows. The search runs from 0, so at
                // least one whole word plus its delimiter is taken even though it is too wide.
                // Example: "abc def" with a tiny width gives 4, and text starting with a space
                // gives 1.
                if (lastSpaceIndex == 0)
                {
                    // There were no spaces found so far in text.
                    // Search the text for white space.
                    int nextSpaceIndex = text.IndexOfAny(chars, lastSpaceIndex);
                    if (nextSpaceIndex == -1)
                    {
                        // No more white space found, take all remaining.
                        fitLength = text.Length;
                    }
                    else
                    {
                        fitLength = nextSpaceIndex + 1;
                    }
                }
                else
                {
                    // Take all characters upto space
                    fitLength = lastSpaceIndex + 1;
                }
            }
            else
            {
                fitLength = fittingPointIndex + 1;
            }

            return fitLength;
        }

        /// <summary>
        /// Each character becomes its high and low byte passed to the format string from
        /// AssemblyDesigner, so 'A' yields 0x00 and 0x41 and U+20AC yields 0x20 and 0xAC. The
        /// sequence is wrapped in the two strings used at the start and end and then encoded.
        /// </summary>
        internal override byte[] SortBuilder(PdfEncoding encoding, string text, double[] charSpaces, bool withSpaces)
        {
            if (charSpaces == null || charSpaces.Length == 0)
            {
                StringBuilder sb = new StringBuilder(AssemblyDesigner.ViewDomain(25685));

                for (int i = 0; i < text.Length; i++)
                {
                    int character = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(69393), (character >> 8) & 0xFF, character & 0xFF);
                }

                sb.Append(AssemblyDesigner.ViewDomain(25688));

                return encoding.DetachDomain(sb.ToString());
            }

            StringBuilder stringBuilder = new StringBuilder();

            stringBuilder.Append(AssemblyDesigner.ViewDomain(25685));

            // charSpaces[i] is the target position of character i, and currentWidth tracks the
            // position of the previous character.
            double currentWidth = charSpaces[0];
            double realChartWidth = 0;

            for (int i = 0; i < text.Length; i++)
            {
                // Characters at or beyond the end of charSpaces get no adjustment, and
                // currentWidth stops advancing.
                if (i > 0 && i < charSpaces.Length)
                {
                    // The natural advance of the previous character, in the same units as
                    // charSpaces.
                    realChartWidth = this.Size * this.GetCharWidth(text[i - 1]) / 1000;

                    double width = charSpaces[i];

                    // NaN keeps the natural position, so no number is emitted for this character.
                    if (double.IsNaN(width))
                    {
                        width = currentWidth + realChartWidth;
                    }
                    else
                    {
                        // The wrapping strings are placed around the number so it sits between two
                        // text segments.
                        stringBuilder.Append(AssemblyDesigner.ViewDomain(25688));
                        // The gap between target and natural position is converted to thousandths
                        // of Size and negated. Example: Size 10, previous position 0, advance 5,
                        // target 6 gives d = -(6 - 0 - 5) × 1000 / 10 = -100.
                        double d = -(width - currentWidth - realChartWidth) * 1000 / this.Size;

                        stringBuilder.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(69422), d);

                        stringBuilder.Append(AssemblyDesigner.ViewDomain(25685));
                    }

                    currentWidth = width;
                }

                int character = text[i];
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(69393), (character >> 8) & 0xFF, character & 0xFF);
            }

            stringBuilder.Append(AssemblyDesigner.ViewDomain(25688));

            return encoding.DetachDomain(stringBuilder.ToString());
        }

        /// <summary>
        /// Spreads the difference between width and ShowComponent(src) over the space characters
        /// and inserts the formatted amount before each space's bytes.
        /// </summary>
        internal override byte[] ShowLine(string src, double width, bool withSpaces)
        {
            int wordsCount = 0;

            for (int i = 0; i < src.Length; i++)
            {
                if (src[i] == ' ')
                {
                    wordsCount++;
                }
            }

            string space = "";

            if (wordsCount > 0)
            {
                // Example: width 100, ShowComponent 90, 2 spaces and Size 10 give 1000 × 10 / 2 /
                // 10 = 500. With no spaces the string stays empty and nothing is inserted.
                double deltaWidth = 1000 * (width - this.ShowComponent(src)) / wordsCount / this.Size;
                space = string.Format(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(69445), deltaWidth);
            }

            // Apply Word Space only to word code (0x20)
            StringBuilder cs = new StringBuilder(AssemblyDesigner.ViewDomain(25685));

            for (int i = 0; i < src.Length; i++)
            {
                if (src[i] == ' ')
                {
                    cs.Append(space);
                }

                int c = src[i];
                cs.AppendFormat(CultureInfo.InvariantCulture, AssemblyDesigner.ViewDomain(69393), (c >> 8) & 0xFF, c & 0xFF);
            }

            cs.Append(AssemblyDesigner.ViewDomain(25688));

            // Encodes through PackageLoader.ShowDomain, not through an encoding passed in, unlike
            // SortBuilder.
            return PackageLoader.ShowDomain.DetachDomain(cs.ToString());
        }
        #endregion
    }
}
