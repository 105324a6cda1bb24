/*
 * Represents a composite font whose whole PDF description comes from rows of the DeviceInvoker
 * tables chosen by the face. The constructors first build the Type0 dictionary into cosFont and
 * then call LoadFontMetrics, which reads the metrics back out of that dictionary, so the two must
 * run in that order. Changing the face through ChangeView repeats both steps. Character widths
 * come only from OpenMemory and drive line fitting in GetFittedTextLength and the spacing
 * adjustments in UpdateFile and SelectFile, which both write every character as a four-digit hex
 * code.
 */
using System;
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Uwp
{
    // Type0 / CIDFontType2 font built from predefined font data.
    // Glyphs are fixed width: 500 units below U+0100, 1000 units above.
    internal class TeltanexType : MivaFen.Graphics.PdfFont
    {
        /// <summary>
        /// Also indexes the DeviceInvoker tables; the dictionary-wrapping constructor leaves it at
        /// its default value.
        /// </summary>
        private PaneToken fontFace;

        internal TeltanexType(MivaFen.Graphics.PdfStandardFontFace standardFontFace, double size)
        {
            int faceValue = (int)standardFontFace;
            // The standard face's numeric value is offset by 100 to get the face used here, e.g.
            // 104 becomes face 4.
            this.fontFace = (PaneToken)(faceValue - 100);
            base.Size = size;
            // cosFont must be set before LoadFontMetrics, which reads it through CosFont.
            base.cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        internal TeltanexType(PaneToken fontFace, double size)
        {
            this.fontFace = fontFace;
            base.Size = size;
            base.cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        // Wraps an existing font dictionary.
        internal TeltanexType(MivaFen.Core.Cos.PdfCosDictionary fontDictionary)
        {
            // The dictionary needs a DescendantFonts array whose first entry has a FontDescriptor,
            // since LoadFontMetrics reads both without checks.
            base.cosFont = fontDictionary;
            LoadFontMetrics();
        }

        internal PaneToken ChangeView
        {
            get
            {
                return fontFace;
            }
            set
            {
                // The dictionary is rebuilt only when the face actually changes. The metrics are
                // reloaded with it.
                if (value != fontFace)
                {
                    fontFace = value;
                    base.cosFont = CreateFontDictionary();
                    LoadFontMetrics();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return OpenMemory(charCode);
        }

        internal double OpenMemory(char charCode)
        {
            // Compares UTF-16 code units, so each half of a surrogate pair counts as 1000.
            if (charCode < 'Ā')
            {
                return 500.0;
            }
            return 1000.0;
        }

        // Builds the Type0 font dictionary with its CIDFontType2 descendant,
        // font descriptor and CID system info.
        private MivaFen.Core.Cos.PdfCosDictionaryContainer CreateFontDictionary()
        {
            // Names come from a per-face row, while all other data comes from a row shared by four
            // consecutive faces, e.g. face 6 uses name 6 and data row 1.
            int faceIndex = (int)fontFace;
            int dataIndex = faceIndex / 4;
            PdfCosDictionary style = new PdfCosDictionary();
            // Row layout of nextLine as used here: 0 Registry, 1 Ordering, 2 Supplement, 3 Panose.
            style[PdfNames.Panose] = new PdfCosString(DeviceInvoker.nextLine[dataIndex][3]);
            PdfCosDictionaryContainer descriptor = new PdfCosDictionaryContainer();
            descriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            descriptor[PdfNames.FontName] = new PdfCosName(DeviceInvoker.activeCategory[faceIndex]);
            descriptor[PdfNames.Flags] = new PdfCosNumber((double)DeviceInvoker.userDataToken[dataIndex]);
            // FontBBox goes in as a ReferenceAttribute rather than an array, so LoadFontMetrics
            // has to split its UnregisterLine text back into four numbers.
            descriptor[PdfNames.FontBBox] = new ReferenceAttribute(DeviceInvoker.lastReason[dataIndex]);
            // captionMap rows hold eleven metrics in the order written below; index 4, CapHeight,
            // is reused by OrderPage.
            descriptor[PdfNames.ItalicAngle] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][0]);
            descriptor[PdfNames.Ascent] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][1]);
            descriptor[PdfNames.Descent] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][2]);
            descriptor[PdfNames.Leading] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][3]);
            descriptor[PdfNames.CapHeight] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][4]);
            descriptor[PdfNames.XHeight] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][5]);
            descriptor[PdfNames.StemV] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][6]);
            descriptor[PdfNames.StemH] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][7]);
            descriptor[PdfNames.AvgWidth] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][8]);
            descriptor[PdfNames.MaxWidth] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][9]);
            descriptor[PdfNames.MissingWidth] = new PdfCosNumber(DeviceInvoker.captionMap[dataIndex][10]);
            descriptor[PdfNames.Style] = style;
            PdfCosDictionary systemInfo = new PdfCosDictionary();
            systemInfo[PdfNames.Registry] = new PdfCosString(DeviceInvoker.nextLine[dataIndex][0]);
            systemInfo[PdfNames.Ordering] = new PdfCosString(DeviceInvoker.nextLine[dataIndex][1]);
            systemInfo[PdfNames.Supplement] = new ReferenceAttribute(DeviceInvoker.nextLine[dataIndex][2]);
            PdfCosDictionaryContainer cidFont = new PdfCosDictionaryContainer();
            cidFont[PdfNames.Type] = PdfNames.Font;
            cidFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            cidFont[PdfNames.BaseFont] = new PdfCosName(DeviceInvoker.activeCategory[faceIndex]);
            cidFont[PdfNames.CIDSystemInfo] = systemInfo;
            cidFont[PdfNames.FontDescriptor] = descriptor;
            // The W width array is likewise passed as a ReferenceAttribute, and the default width
            // DW is fixed at 1000.
            cidFont[PdfNames.W] = new ReferenceAttribute(DeviceInvoker.idToken[dataIndex]);
            cidFont[PdfNames.DW] = new PdfCosNumber(1000.0);
            PdfCosDictionaryContainer font = new PdfCosDictionaryContainer();
            font[PdfNames.Type] = PdfNames.Font;
            font[PdfNames.Subtype] = PdfNames.Type0;
            font[PdfNames.Encoding] = new PdfCosName(DeviceInvoker.manager[dataIndex]);
            font[PdfNames.BaseFont] = new PdfCosName(DeviceInvoker.activeCategory[faceIndex]);
            PdfCosArray descendantFonts = new PdfCosArray();
            descendantFonts.Add(cidFont);
            font[PdfNames.DescendantFonts] = descendantFonts;
            return font;
        }

        // Reads the font metrics from the descendant font's descriptor.
        private void LoadFontMetrics()
        {
            // Only the first descendant font is consulted.
            PdfCosDictionary descendantFont = (CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary;
            PdfCosDictionary descriptor = descendantFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            // Drops the first character of the string ExitReference returns before passing it on.
            string fontName = AssistantDesigner.NavigateEditor(descriptor.ExitReference("/FontName", "/").Substring(1));
            PdfCosArray fontBBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox == null)
            {
                ReferenceAttribute bboxReference = descriptor[PdfNames.FontBBox] as ReferenceAttribute;
                if (bboxReference != null)
                {
                    // Splitting on spaces and brackets turns text such as "[-100 -200 1100 900]"
                    // into four parts; any other count leaves the box unset.
                    string[] parts = bboxReference.UnregisterLine.Split(new char[3] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (parts.Length == 4)
                    {
                        fontBBox = new PdfCosArray();
                        double value = 0.0;
                        for (int i = 0; i < parts.Length; i++)
                        {
                            // A part that fails to parse becomes 0, since TryParse sets value to 0
                            // on failure.
                            double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                            fontBBox.Add(new PdfCosNumber(value));
                        }
                    }
                }
            }
            if (fontBBox == null)
            {
                // Falls back to a 1000-unit square when the box is neither an array nor four-part
                // text.
                fontBBox = new PdfCosArray(new double[] { 0.0, 0.0, 1000.0, 1000.0 });
            }
            double ascent = descriptor.DisposeDevice("/Ascent", 0.0);
            double descent = descriptor.DisposeDevice("/Descent", 0.0);
            double leading = descriptor.DisposeDevice("/Leading", 0.0);
            double capHeight = descriptor.DisposeDevice("/CapHeight", 0.0);
            double xHeight = descriptor.DisposeDevice("/XHeight", 0.0);
            double stemV = descriptor.DisposeDevice("/StemV", 0.0);
            double stemH = descriptor.DisposeDevice("/StemH", 0.0);
            double avgWidth = descriptor.DisposeDevice("/AvgWidth", 0.0);
            double maxWidth = descriptor.DisposeDevice("/MaxWidth", 0.0);
            fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.ChangeIcon());
        }

        internal override double OrderPage
        {
            get
            {
                int dataIndex = (int)this.fontFace / 4;
                // This is CapHeight scaled to the font size, e.g. size 12 with CapHeight 700 gives
                // 8.4.
                return base.Size * (double)DeviceInvoker.captionMap[dataIndex][4] / 1000.0;
            }
        }

        internal override double SearchPlugin => base.Size;

        internal override bool BuildActivator => false;

        // Returns how many characters of the text fit in the given width.
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int i = 0;
            int lastIndex = 0;
            int lastSpace = 0;
            int lineBreak = -1;
            double charSize = 0.0;
            double lineWidth = 0.0;
            int result = 0;
            char[] separators = new char[3] { ' ', '\r', '\n' };
            // The loop stops at the first CR or LF, or at the first character that would push the
            // running width past width; lastIndex then equals i in both cases.
            while (i < length)
            {
                lastIndex = i;
                if (text[i] == ' ')
                {
                    lastSpace = i;
                }
                if (text[i] == '\r' || text[i] == '\n')
                {
                    lineBreak = i;
                    break;
                }
                double charWidth = GetCharWidth(text[i]);
                // Widths are in thousandths of the font size, e.g. 500 at size 10 is 5.
                charSize = charWidth * base.Size / 1000.0;
                if (lineWidth + charSize > width)
                {
                    break;
                }
                lineWidth += charSize;
                i++;
            }
            // Checked first because lastIndex also equals i after a line-break stop; the count
            // then includes the break character, e.g. "a\nb" gives 2.
            if (lineBreak == i)
            {
                result = lineBreak + 1;
            }
            else if (lastIndex == i || i == length)
            {
                // Covers an overflow stop, returning the characters that fit, and a full pass,
                // returning the whole length. For example, size 10, width 12 and "abc" stop at c
                // and return 2, and empty text returns 0.
                result = i;
            }
            else if (lastIndex == 0)
            {
                if (lastSpace == 0)
                {
                    int separatorIndex = text.IndexOfAny(separators, lastSpace);
                    result = ((separatorIndex != -1) ? (separatorIndex + 1) : text.Length);
                }
                else
                {
                    result = lastSpace + 1;
                }
            }
            else
            {
                result = lastIndex + 1;
            }
            return result;
        }

        // Writes the text as 2-byte hex strings; explicit glyph positions become TJ adjustments.
        internal override byte[] UpdateFile(PdfEncoding encoding, string text, double[] offsets, bool flag)
        {
            // Without offsets the text becomes one hex string, each character written as high then
            // low byte, e.g. 'A' as 0041.
            if (offsets == null || offsets.Length == 0)
            {
                StringBuilder stringBuilder = new StringBuilder("<");
                for (int i = 0; i < text.Length; i++)
                {
                    int code = text[i];
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (code >> 8) & 0xFF, code & 0xFF);
                }
                stringBuilder.Append(">");
                return encoding.OrderPage(stringBuilder.ToString());
            }
            StringBuilder positionedBuilder = new StringBuilder();
            positionedBuilder.Append("<");
            // offsets[0] is the start position, and offsets[j] is where character j should begin.
            double previousOffset = offsets[0];
            double currentOffset = 0.0;
            double advance = 0.0;
            for (int j = 0; j < text.Length; j++)
            {
                // Characters beyond offsets.Length get no adjustment and leave previousOffset
                // unchanged.
                if (j > 0 && j < offsets.Length)
                {
                    advance = (double)base.Size * GetCharWidth(text[j - 1]) / 1000.0;
                    currentOffset = offsets[j];
                    // NaN means no explicit position: the character keeps its natural place and no
                    // adjustment is written.
                    if (double.IsNaN(currentOffset))
                    {
                        currentOffset = previousOffset + advance;
                    }
                    else
                    {
                        positionedBuilder.Append(">");
                        // TJ numbers are in thousandths of text space and are subtracted from the
                        // position, so a wider gap gives a negative number. For example, size 10
                        // with a previous 'A' advancing 5 and a gap of 7 gives -200 between the
                        // strings.
                        double adjustment = -(currentOffset - previousOffset - advance) * 1000.0 / (double)base.Size;
                        positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}", adjustment);
                        positionedBuilder.Append("<");
                    }
                    previousOffset = currentOffset;
                }
                int code = text[j];
                positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (code >> 8) & 0xFF, code & 0xFF);
            }
            positionedBuilder.Append(">");
            return encoding.OrderPage(positionedBuilder.ToString());
        }

        // Writes the text as 2-byte hex strings, spreading the extra width over the spaces.
        internal override byte[] SelectFile(string text, double width, bool flag)
        {
            int spaceCount = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    spaceCount++;
                }
            }
            string spacing = "";
            if (spaceCount > 0)
            {
                // Spreads the gap between width and OrderReference(text) evenly over the spaces,
                // in thousandths of the size; e.g. a gap of 6 over 3 spaces at size 10 gives 200.
                double adjustment = 1000.0 * (width - OrderReference(text)) / (double)spaceCount / (double)base.Size;
                spacing = string.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", adjustment);
            }
            StringBuilder stringBuilder = new StringBuilder("<");
            for (int j = 0; j < text.Length; j++)
            {
                if (text[j] == ' ')
                {
                    // Inserted before each space's code, pushing that space and everything after
                    // it to the right.
                    stringBuilder.Append(spacing);
                }
                int code = text[j];
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (code >> 8) & 0xFF, code & 0xFF);
            }
            stringBuilder.Append(">");
            // Encodes through DomainSite.OpenMemory rather than a caller-supplied encoding.
            return DomainSite.OpenMemory.OrderPage(stringBuilder.ToString());
        }
    }
}
