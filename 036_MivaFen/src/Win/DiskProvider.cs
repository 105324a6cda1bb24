/*
 * Builds and describes a composite PDF font, a Type0 font with one CIDFontType2 descendant, whose
 * descriptor values come from static MenuSerializer tables indexed by a face value and by that
 * value divided by four. Each constructor either builds this dictionary from a face or takes an
 * existing one. It then reads a font name, bounding box and metrics back out of the descriptor to
 * fill fontMetrics. Width measurement follows a fixed rule: 500 for codes below 256 and 1000
 * otherwise, scaled by Size/1000, and the line-fitting and encoding methods rely on it. The
 * encoding methods write each character as its high and low UTF-16 bytes.
 */
using System;
using System.Text;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using System.Globalization;

namespace MivaFen.Win
{
    internal class DiskProvider : MivaFen.Graphics.PdfFont
    {
        /// <summary>
        /// Selects the table rows: its integer value indexes namesList directly, and that value
        /// divided by four picks the family row for metrics, flags, widths and encoding.
        /// </summary>
        private BuilderDictionary fontFace;

        internal DiskProvider(MivaFen.Graphics.PdfStandardFontFace standardFace, double size)
        {
            int faceValue = (int)standardFace;
            // Standard face values sit 100 above the BuilderDictionary values they map to, so a
            // standard face whose integer is 104 becomes face 4, which is family 1.
            this.fontFace = (BuilderDictionary)(faceValue - 100); Size = size;
            // Order matters here: InitializeFontMetrics reads the descriptor out of cosFont, so
            // the dictionary must be built first.
            cosFont = CreateFontDictionary(); InitializeFontMetrics();
        }

        internal DiskProvider(BuilderDictionary face, double size)
        {
            this.fontFace = face; Size = size;
            cosFont = CreateFontDictionary(); InitializeFontMetrics();
        }

        /// <summary>
        /// Wraps an existing font dictionary instead of building one, and fontFace keeps its
        /// default value. The dictionary must already hold DescendantFonts with a FontDescriptor
        /// for InitializeFontMetrics to read.
        /// </summary>
        internal DiskProvider(MivaFen.Core.Cos.PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary; InitializeFontMetrics();
        }

        internal BuilderDictionary JoinForm
        {
            get { return fontFace; }
            set
            {
                // The dictionary is rebuilt only on an actual change; assigning the current face
                // leaves cosFont as it is.
                if (value != fontFace)
                {
                    fontFace = value;
                    cosFont = CreateFontDictionary();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return UncheckResource(charCode);
        }

        /// <summary>
        /// Widths are fixed and given in thousandths of the font size: codes 0 to 255 count 500 and
        /// all others count 1000. With Size 12, 'A' measures 6 and U+4E2D measures 12.
        /// </summary>
        internal double UncheckResource(char charCode)
        {
            if (charCode < 256) { return 500d; }
            return 1000d;
        }

        private MivaFen.Core.Cos.PdfCosDictionaryContainer CreateFontDictionary()
        {
            int faceIndex = (int)fontFace;
            // Four consecutive face values share one family row, so faces 5 and 7 both read family
            // 1, while namesList is indexed per face.
            int familyIndex = faceIndex / 4;
            // Only the Panose entry goes into this nested Style dictionary, and it comes from the
            // fourth entry of the family's nextUri row.
            MivaFen.Core.Cos.PdfCosDictionary fontDescriptorStyle = new MivaFen.Core.Cos.PdfCosDictionary();
            fontDescriptorStyle[PdfNames.Panose] = new MivaFen.Core.Cos.PdfCosString(MenuSerializer.nextUri[familyIndex][3]);
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDescriptor = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new MivaFen.Core.Cos.PdfCosName(MenuSerializer.namesList[faceIndex]);
            fontDescriptor[PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.outputID[familyIndex]);
            // The bounding box, like Supplement and the W widths, is wrapped in a StoreConverter
            // built from a table entry.
            fontDescriptor[PdfNames.FontBBox] = new StoreConverter(MenuSerializer.containerSet[familyIndex]);
            // Each activeVariable row holds eleven numbers in a fixed order, indices 0 to 10:
            // italic angle, ascent, descent, leading, cap height, x-height, vertical stem,
            // horizontal stem, average width, maximum width and missing width.
            fontDescriptor[PdfNames.ItalicAngle] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][0]);
            fontDescriptor[PdfNames.Ascent] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][1]);
            fontDescriptor[PdfNames.Descent] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][2]);
            fontDescriptor[PdfNames.Leading] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][3]);
            fontDescriptor[PdfNames.CapHeight] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][4]);
            fontDescriptor[PdfNames.XHeight] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][5]);
            fontDescriptor[PdfNames.StemV] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][6]);
            fontDescriptor[PdfNames.StemH] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][7]);
            fontDescriptor[PdfNames.AvgWidth] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][8]);
            fontDescriptor[PdfNames.MaxWidth] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][9]);
            fontDescriptor[PdfNames.MissingWidth] = new MivaFen.Core.Cos.PdfCosNumber(MenuSerializer.activeVariable[familyIndex][10]);
            fontDescriptor[PdfNames.Style] = fontDescriptorStyle;
            MivaFen.Core.Cos.PdfCosDictionary cidSystemInfo = new MivaFen.Core.Cos.PdfCosDictionary();
            // The first three entries of the family's nextUri row supply Registry, Ordering and
            // Supplement.
            cidSystemInfo[PdfNames.Registry] = new MivaFen.Core.Cos.PdfCosString(MenuSerializer.nextUri[familyIndex][0]);
            cidSystemInfo[PdfNames.Ordering] = new MivaFen.Core.Cos.PdfCosString(MenuSerializer.nextUri[familyIndex][1]);
            cidSystemInfo[PdfNames.Supplement] = new StoreConverter(MenuSerializer.nextUri[familyIndex][2]);
            MivaFen.Core.Cos.PdfCosDictionaryContainer cidFont = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            cidFont[PdfNames.Type] = PdfNames.Font;
            cidFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cidFont[PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(MenuSerializer.namesList[faceIndex]);
            cidFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
            cidFont[PdfNames.FontDescriptor] = fontDescriptor;
            // Per-glyph widths come from the family's lineHeader entry, and glyphs not listed
            // there fall back to the DW default of 1000.
            cidFont[PdfNames.W] = new StoreConverter(MenuSerializer.lineHeader[familyIndex]);
            cidFont[PdfNames.DW] = new MivaFen.Core.Cos.PdfCosNumber(1000d);
            // The outer Type0 font repeats the face's BaseFont name and takes its Encoding from
            // the family's nameInstance entry. The CID font is linked through a one-element
            // DescendantFonts array, which InitializeFontMetrics reads back at index 0.
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer()
            {[PdfNames.Type] = PdfNames.Font,
            [PdfNames.Subtype] = PdfNames.Type0,
            [PdfNames.Encoding] = new MivaFen.Core.Cos.PdfCosName(MenuSerializer.nameInstance[familyIndex]),
            [PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(MenuSerializer.namesList[faceIndex])
            };
            MivaFen.Core.Cos.PdfCosArray descendantFonts = new MivaFen.Core.Cos.PdfCosArray();
            descendantFonts.Add(cidFont);
            fontDictionary[PdfNames.DescendantFonts] = descendantFonts;
            return fontDictionary;
        }

        private void InitializeFontMetrics()
        {
            // Follows DescendantFonts[0] to its FontDescriptor using as-casts, so a step that is
            // missing or of another type leaves a null that the next access dereferences.
            MivaFen.Core.Cos.PdfCosDictionary fontDescriptor = ((CosFont[PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray)[0] as MivaFen.Core.Cos.PdfCosDictionary)[PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
            // The stored name string has its first character dropped before it is passed to
            // PluginInvoker.SearchContext.
            string fontName = PluginInvoker.SearchContext((fontDescriptor.UnregisterTextFile(DeploymentList.DeleteControl(69123), DeploymentList.DeleteControl(525))).Substring(1)); MivaFen.Core.Cos.PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as MivaFen.Core.Cos.PdfCosArray;
            // A bounding box stored as a PdfCosArray is used directly; otherwise a
            // StoreConverter's text is parsed below.
            if (fontBBox == null)
            {
                StoreConverter fontBBoxString = fontDescriptor[PdfNames.FontBBox] as StoreConverter;
                if (fontBBoxString != null)
                {
                    // Splitting on spaces and both brackets turns text such as "[0 -200 1000 900]"
                    // into four parts. Any other count of parts leaves fontBBox null.
                    string[] parts = fontBBoxString.ToggleReference.Split(new char[] { ' ', '[', ']' },
                        StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 4)
                    {
                        fontBBox = new MivaFen.Core.Cos.PdfCosArray();
                        double d = 0;
                        for (int i = 0; i < parts.Length; i++)
                        {
                            // TryParse sets d to 0 on failure, so an unreadable part still adds a
                            // 0 and the array keeps four entries.
                            bool parsed = double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                            fontBBox.Add(new MivaFen.Core.Cos.PdfCosNumber(d));
                        }
                    }
                }
            }
            if (fontBBox == null)
            {
                // This fallback box is used when neither form is present or the text did not split
                // into exactly four parts.
                fontBBox = new MivaFen.Core.Cos.PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }
            // Each metric is read from the descriptor by a key from DeploymentList, with 0 as the
            // second argument. The values reach the PdfFontMetrics constructor in this same order.
            double italicAngle = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69142), 0);
            double ascent = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69157), 0);
            double descent = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69174), 0);
            double leading = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69191), 0);
            double capHeight = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69212), 0);
            double xHeight = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69229), 0);
            double stemV = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69242), 0);
            double stemH = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69255), 0);
            double avgWidth = fontDescriptor.UnregisterToolbox(DeploymentList.DeleteControl(69274), 0);
            fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, italicAngle, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, fontBBox.UncheckAction());
        }

        internal override double AddDomain
        {
            // Reads index 4 of the family row, the value written as CapHeight, straight from the
            // table rather than from cosFont. For example, Size 12 with a value of 700 gives 8.4.
            get { int familyIndex = (int)fontFace / 4; return Size * MenuSerializer.activeVariable[familyIndex][4] / 1000; }
        }

        internal override double UpdateTreeNode
        {
            get { return Size; }
        }

        internal override bool ReduceCondition
        {
            get { return false; }
        }

        protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
        {
            // Walks the text adding each character's width (GetCharWidth × Size / 1000). It stops
            // at a \r or \n, or when the next character would push the total past width. j holds
            // the index being examined and k the last space seen.
            int len = text.Length;
            int i = 0, j = 0, k = 0, breakPos = -1;
            double currWidth = 0;
            int nextChar = 0;
            char[] seprators = new char[] { ' ', '\r', '\n' };
            while (i < len)
            {
                j = i;
                if (text[i] == ' ') { k = i; }
                if (text[i] == '\r' || text[i] == '\n') {
                    breakPos = i; break;
                }
                var t = GetCharWidth(text[i]) * Size / 1000;
                if ((currWidth + t) > width) { break; }
                currWidth += t; i++;
            }
            // The result is the index where the next line starts: just past the \r or \n that
            // stopped the scan, at the first character that did not fit, or at the text length
            // when everything fits. With Size 10 and width 12, "abc" fits 'a' and 'b' (5 each) and
            // returns 2. "ab\ncd" with ample width returns 3, and for "\r\n" only the \r is
            // skipped. An empty string, or a first character wider than width, returns 0.
            if (breakPos == i) { nextChar = breakPos + 1; }
            else if (j == i || i == len) { nextChar = i; }
            else if (j == 0)
            {
                if (k == 0)
                {
                    int n = text.IndexOfAny(seprators, k);
                    if (n == -1) { nextChar = text.Length; }
                    else { nextChar = n + 1; }
                }
                else { nextChar = k + 1; }
            }
            else { nextChar = j + 1; }
            return nextChar;
        }

        internal override byte[] EnableDevice(PdfEncoding encoding, string text, double[] positions, bool flag)
        {
            StringBuilder contentBuilder; int j;
            byte[] buffer;
            // Without positions the whole text goes out as one run: the opening delimiter, one
            // formatted pair per character, then the closing delimiter.
            if (positions == null || positions.Length == 0)
            {
                contentBuilder = new StringBuilder(DeploymentList.DeleteControl(24126)); j = 0;
                while (j < text.Length) {
                    // Each UTF-16 code unit is split into its high byte and low byte for the
                    // format string. 'A' (65) gives 0 and 65, and U+4E2D gives 78 and 45.
                    int utf16Char = (int)text[j];
                    contentBuilder.AppendFormat(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(69293), (utf16Char >> 8) & 255, utf16Char & 255); j++;
                }
                contentBuilder.Append(DeploymentList.DeleteControl(24129));
                // The finished text is turned into bytes by the passed encoding's UpdateTreeNode.
                buffer = encoding.UpdateTreeNode(contentBuilder.ToString());
            }
            else
            {
                contentBuilder = new StringBuilder();
                contentBuilder.Append(DeploymentList.DeleteControl(24126));
                double previousPosition, measuredWidth, lastWidth;
                // previousPosition starts at positions[0], so that entry serves only as the
                // baseline and no adjustment is written before the first character.
                previousPosition = positions[0]; lastWidth = 0;
                for (int k = 0; k < text.Length; k++)
                {
                    // Characters at index positions.Length or beyond get no adjustment and do not
                    // move previousPosition.
                    if (k > 0 && k < positions.Length)
                    {
                        lastWidth = (Size * GetCharWidth(text[k - 1]) / 1000);
                        measuredWidth = positions[k];
                        // A NaN position means no explicit placement. The expected position, the
                        // previous position plus the previous character's width, is carried
                        // forward and nothing is emitted.
                        if (double.IsNaN(measuredWidth)) { measuredWidth = previousPosition + lastWidth; }
                        else
                        {
                            // The current run is closed, the adjustment is written and a new run
                            // is opened, so each explicit position splits the output.
                            contentBuilder.Append(DeploymentList.DeleteControl(24129));
                            // This is the gap beyond the previous character's width, converted to
                            // thousandths of the font size and negated. With Size 10, previous
                            // position 0, previous width 5 and positions[k] = 7, n = -(7 - 0 - 5)
                            // × 1000 / 10 = -200. A tighter position gives a positive value.
                            double n = -(measuredWidth - previousPosition - lastWidth) * 1000 / Size;
                            contentBuilder.AppendFormat(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(69322), n);
                            contentBuilder.Append(DeploymentList.DeleteControl(24126));
                        }
                        previousPosition = measuredWidth;
                    }
                    int utf16Char = (int)text[k];
                    contentBuilder.AppendFormat(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(69293), (utf16Char >> 8) & 255, utf16Char & 255);
                }
                contentBuilder.Append(DeploymentList.DeleteControl(24129));
                buffer = encoding.UpdateTreeNode(contentBuilder.ToString());
            }
            return buffer;
        }

        internal override byte[] AttachResource(string text, double width, bool flag)
        {
            // Spreads the difference between width and LoadPath(text) evenly over the spaces: each
            // space is preceded by a spacing value of 1000 × difference / spaceCount / Size. With
            // width 100, LoadPath 80, four spaces and Size 10, each space gets 500.
            int spaceCount = 0;
            for (int i = 0; i < text.Length; i++) { if (text[i] == ' ') { spaceCount++; } }
            // Text without spaces never appends this string, so its initial value is not written.
            string wordSpacingString = DeploymentList.DeleteControl(525);
            if (spaceCount > 0)
            {
                double wordSpacing = (1000 * (width - LoadPath(text)) / spaceCount) / Size;
                wordSpacingString = string.Format(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(69345), wordSpacing);
            }
            StringBuilder contentBuilder = new StringBuilder(DeploymentList.DeleteControl(24126));
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ') { contentBuilder.Append(wordSpacingString); }
                int utf16Char = (int)text[i];
                contentBuilder.AppendFormat(CultureInfo.InvariantCulture, DeploymentList.DeleteControl(69293), (utf16Char >> 8) & 255, utf16Char & 255);
            }
            contentBuilder.Append(DeploymentList.DeleteControl(24129));
            // Unlike EnableDevice, the bytes come from the fixed PaneOptions.LoadPath encoding
            // rather than a parameter.
            return PaneOptions.LoadPath.UpdateTreeNode(contentBuilder.ToString());
        }
    }
}
