/*
 * Builds a PDF Type0 font dictionary over one CIDFontType2 descendant, taking names, descriptor
 * metrics, system info and widths from the StandardCidFontMetrics tables, and then measures and
 * encodes text for it. The face-based constructors and the FontFace setter build the dictionary
 * with initCosFont; every constructor then calls Init, which reads the descriptor back into
 * fontMetrics. Widths are fixed per code: below 256 counts as 500 units, anything else as 1000.
 * Text is written as hex strings with two bytes per character, split by numeric adjustments when
 * explicit positions or justification are requested.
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
    internal class PdfStandardCidFont : PdfFont
    {
        /// <summary>
        /// Face index. The full value selects the font name, while the value divided by 4 selects
        /// the shared metrics row, so each group of four faces uses the same metrics.
        /// </summary>
        private StandardCidFontFace fontFace;

        internal PdfStandardCidFont(PdfStandardFontFace standardFontFace, double fontSize)
        {
            // The standard-face enum maps onto this one by subtracting 100, so for example 104
            // becomes face 4, which uses metrics row 1.
            this.fontFace = (StandardCidFontFace)((int)standardFontFace - 100);
            Size = fontSize;
            // Init reads the dictionary back through CosFont, so it has to run after cosFont is
            // assigned.
            cosFont = initCosFont();
            Init();
        }

        internal PdfStandardCidFont(StandardCidFontFace fontFace, double fontSize)
        {
            this.fontFace = fontFace;
            Size = fontSize;
            cosFont = initCosFont();
            Init();
        }

        /// <summary>
        /// fontFace keeps its default value here and Size is not set. Init needs DescendantFonts[0]
        /// to hold a FontDescriptor dictionary, or the casts there fail with a null reference.
        /// </summary>
        internal PdfStandardCidFont(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            Init();
        }

        internal StandardCidFontFace FontFace
        {
            get { return fontFace; }
            set
            {
                // The dictionary and metrics are rebuilt only on a real change. Size is kept as it
                // is.
                if (value != fontFace)
                {
                    fontFace = value;
                    cosFont = initCosFont();
                    Init();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return getStandardFontCharWidth(charCode);
        }

        /// <summary>
        /// Widths are in thousandths of the font size: 'A' (65) gives 500 and any code of 256 or
        /// more gives 1000, which matches the DW of 1000 written in initCosFont.
        /// </summary>
        internal double getStandardFontCharWidth(char charCode)
        {
            if (charCode < 256)
            {
                return 500;
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// Builds the chain Type0 font, DescendantFonts array, CIDFontType2, and then
        /// FontDescriptor and CIDSystemInfo. The Metrics row is read by fixed position: 0 italic
        /// angle, 1 ascent, 2 descent, 3 leading, 4 cap height, 5 x-height, 6 and 7 stems, 8
        /// average, 9 max and 10 missing width.
        /// </summary>
        private PdfCosDictionaryContainer initCosFont()
        {
            int fontIndex = (int)fontFace;
            int standardFontIndex = fontIndex / 4;

            PdfCosDictionary style = new PdfCosDictionary();
            // FontInfo columns are used positionally: 0 registry, 1 ordering, 2 supplement, and 3
            // the Panose string placed in Style.
            style[PdfNames.Panose] = new PdfCosString(StandardCidFontMetrics.FontInfo[standardFontIndex][3]);
            PdfCosDictionaryContainer flags = new PdfCosDictionaryContainer();
            flags[PdfNames.Type] = PdfNames.FontDescriptor;
            flags[PdfNames.FontName] = new PdfCosName(StandardCidFontMetrics.StandardFontNames[fontIndex]);
            flags[PdfNames.Flags] = new PdfCosNumber((double)StandardCidFontMetrics.FontFlags[standardFontIndex]);
            // The bounding box is stored as literal text rather than an array, and Init parses it
            // back into numbers.
            flags[PdfNames.FontBBox] = new PdfCosLiteral(StandardCidFontMetrics.FontBBoxes[standardFontIndex]);
            flags[PdfNames.ItalicAngle] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][0]);
            flags[PdfNames.Ascent] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][1]);
            flags[PdfNames.Descent] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][2]);
            flags[PdfNames.Leading] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][3]);
            flags[PdfNames.CapHeight] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][4]);
            flags[PdfNames.XHeight] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][5]);
            flags[PdfNames.StemV] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][6]);
            flags[PdfNames.StemH] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][7]);
            flags[PdfNames.AvgWidth] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][8]);
            flags[PdfNames.MaxWidth] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][9]);
            flags[PdfNames.MissingWidth] = new PdfCosNumber(StandardCidFontMetrics.Metrics[standardFontIndex][10]);
            flags[PdfNames.Style] = style;

            PdfCosDictionary cidSystemInfo = new PdfCosDictionary();
            cidSystemInfo[PdfNames.Registry] = new PdfCosString(StandardCidFontMetrics.FontInfo[standardFontIndex][0]);
            cidSystemInfo[PdfNames.Ordering] = new PdfCosString(StandardCidFontMetrics.FontInfo[standardFontIndex][1]);
            cidSystemInfo[PdfNames.Supplement] = new PdfCosLiteral(StandardCidFontMetrics.FontInfo[standardFontIndex][2]);

            PdfCosDictionaryContainer descendantFont = new PdfCosDictionaryContainer();
            descendantFont[PdfNames.Type] = PdfNames.Font;
            descendantFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantFont[PdfNames.BaseFont] = new PdfCosName(StandardCidFontMetrics.StandardFontNames[fontIndex]);
            descendantFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
            descendantFont[PdfNames.FontDescriptor] = flags;
            // The W entry is written verbatim from the table. Codes not covered by it fall back to
            // the DW default width of 1000.
            descendantFont[PdfNames.W] = new PdfCosLiteral(StandardCidFontMetrics.CharacterWidths[standardFontIndex]);
            descendantFont[PdfNames.DW] = new PdfCosNumber(1000);

            // The Type0 wrapper carries the table's default encoding name and the same BaseFont as
            // its descendant.
            PdfCosDictionaryContainer type0Font = new PdfCosDictionaryContainer
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(StandardCidFontMetrics.DefaultEncodings[standardFontIndex]),
                [PdfNames.BaseFont] = new PdfCosName(StandardCidFontMetrics.StandardFontNames[fontIndex])
            };

            PdfCosArray descendatns = new PdfCosArray();
            descendatns.Add(descendantFont);
            type0Font[PdfNames.DescendantFonts] = descendatns;
            return type0Font;
        }

        private void Init()
        {
            // Metrics always come from the descriptor of the first descendant font, whether the
            // dictionary was built here or passed in.
            PdfCosDictionary flags = ((((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor]) as PdfCosDictionary);
            // GetName falls back to "/" when the entry is missing, and Substring(1) drops the
            // leading slash, leaving an empty name in that case.
            string baseFontName = flags.GetName("/FontName", "/").Substring(1);
            baseFontName = FontName.FromString(baseFontName);
            // A loaded dictionary may hold a real array, while one built by initCosFont holds a
            // literal that needs parsing.
            PdfCosArray bbox = flags[PdfNames.FontBBox] as PdfCosArray;
            if (bbox == null)
            {
                string barray = (flags[PdfNames.FontBBox] as PdfCosLiteral)?.Value;
                if (barray != null)
                {
                    // Splitting on spaces and brackets turns "[-100 -200 1000 900]" into four
                    // tokens. Any other count leaves bbox null so the default below applies, and a
                    // token that fails to parse becomes 0.
                    string[] values = barray.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    if (values.Length == 4)
                    {
                        bbox = new PdfCosArray();
                        double value = 0;

                        for (int i = 0; i < values.Length; i++)
                        {
                            double.TryParse(values[i], NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite | NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value);
                            bbox.Add(new PdfCosNumber(value));
                        }
                    }
                }
            }

            if (bbox == null)
            {
                // Fallback box used when no usable FontBBox exists.
                bbox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            // Descriptor entries that are absent default to 0 rather than failing.
            double ascent = flags.GetNumberValue("/Ascent", 0);
            double descent = flags.GetNumberValue("/Descent", 0);
            double leading = flags.GetNumberValue("/Leading", 0);
            double capHeight = flags.GetNumberValue("/CapHeight", 0);
            double xHeight = flags.GetNumberValue("/XHeight", 0);
            double stemV = flags.GetNumberValue("/StemV", 0);
            double stemH = flags.GetNumberValue("/StemH", 0);
            double avgWidth = flags.GetNumberValue("/AvgWidth", 0);
            double maxWidth = flags.GetNumberValue("/MaxWidth", 0);

            fontMetrics = new PdfFontMetrics(baseFontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, bbox.ToDoubleArray());
        }

        internal override double UnitsPerEm
        {
            get
            {
                // Uses metrics column 4 (cap height) scaled by the size, so a size of 12 with a
                // cap height of 700 gives 8.4.
                int fontIndex = (int)fontFace / 4;
                return Size * StandardCidFontMetrics.Metrics[fontIndex][4] / 1000d;
            }
        }

        internal override double SizeInTextSpace
        {
            get { return Size; }
        }

        internal override bool ShouldEmbed
        {
            // The font is referenced by name only; no font program is written.
            get { return false; }
        }

        /// <summary>
        /// Returns how many characters of text fit on one line within width, including a
        /// terminating line break when one is reached first.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int textLength = text.Length;
            int i = 0;
            int breakPos = 0;
            int prevWord = 0;
            int lineBreak = -1;

            double w;
            double textWidth = 0;

            int returnIndex = 0;
            char[] newLineAndSpaceChars = new char[] { ' ', '\r', '\n' };

            // Each character is measured in turn. A character fits when the running total plus its
            // width is at most width; equality still fits.
            for (; i < textLength; i++)
            {
                breakPos = i;

                if (text[i] == ' ')
                {
                    prevWord = i;
                }

                // A CR or LF ends the line before its width is counted.
                if (text[i] == '\r' || text[i] == '\n')
                {
                    lineBreak = i;
                    break;
                }

                // Converts thousandths to text-space units, for example 500 * 10 / 1000 = 5 at
                // size 10.
                w = GetCharWidth(text[i]) * Size / 1000;

                if (textWidth + w > width)
                {
                    break;
                }

                textWidth += w;
            }

            // If the loop ended at a line break, the break is consumed: "ab\ncd" returns 3.
            // Otherwise i is returned; at size 10 with a width of 12, "abc" stops at 'c' (10 + 5 >
            // 12) and returns 2. Empty text returns 0.
            if (lineBreak == i)
            {
                returnIndex = lineBreak + 1;
            }
            else if (breakPos == i || i == textLength)
            {
                returnIndex = i;
            }
            else if (breakPos == 0)
            {
                if (prevWord == 0)
                {
                    int firstNewLine = text.IndexOfAny(newLineAndSpaceChars, prevWord);

                    if (firstNewLine == -1)
                    {
                        returnIndex = text.Length;
                    }
                    else
                    {
                        returnIndex = firstNewLine + 1;
                    }
                }
                else
                {
                    returnIndex = prevWord + 1;
                }
            }
            else
            {
                returnIndex = breakPos + 1;
            }

            return returnIndex;
        }

        /// <summary>
        /// The encoding argument only converts the finished ASCII hex text to bytes. Each UTF-16
        /// unit becomes four hex digits, high byte first, so 'A' becomes "0041".
        /// </summary>
        internal override byte[] EncodeText(PdfEncoding encoding, string text, double[] textWidths, bool autoPosition)
        {
            byte[] data;

            if (textWidths == null || textWidths.Length == 0)
            {
                StringBuilder sb = new StringBuilder("<");

                for (int i = 0; i < text.Length; i++)
                {
                    int ch = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ch >> 8) & 0xFF, ch & 0xFF);
                }
                sb.Append(">");

                data = encoding.GetBytes(sb.ToString());
            }
            else
            {

                StringBuilder sb = new StringBuilder();
                sb.Append("<");

                // textWidths[i] is the wanted x of character i, and x starts at the first entry.
                // Characters past the end of textWidths get no adjustment.
                double x = textWidths[0], width;
                double adv = 0;

                for (int i = 0; i < text.Length; i++)
                {
                    if (i > 0 && i < textWidths.Length)
                    {
                        // adv is the natural advance of the previous character, which is where
                        // character i would land without any adjustment.
                        adv = Size * GetCharWidth(text[i - 1]) / 1000d;
                        width = textWidths[i];

                        // NaN means keep the natural position, so no number is written and x
                        // simply advances.
                        if (double.IsNaN(width))
                        {
                            width = x + adv;
                        }
                        else
                        {
                            sb.Append(">");
                            // The gap beyond the natural advance is turned into thousandths of the
                            // size and negated. For example, at size 10 with x = 0, adv = 5 and a
                            // target of 7, this gives -200, written as ">-200<" between hex runs,
                            // with up to five decimals.
                            double offset = -(width - x - adv) * 1000 / Size;
                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}", offset);
                            sb.Append("<");
                        }

                        // Tracking the wanted position, not the natural one, keeps later offsets
                        // relative to where the previous character was placed.
                        x = width;
                    }

                    int ch = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ch >> 8) & 0xFF, ch & 0xFF);
                }

                sb.Append(">");

                data = encoding.GetBytes(sb.ToString());
            }

            return data;
        }

        /// <summary>
        /// Spreads the shortfall between width and getWidth(text) evenly over the spaces. For
        /// example, a width of 100, a measured 90, 4 spaces and size 10 give 1000 * 10 / 4 / 10 =
        /// 250, so "&gt;-250&lt;" goes before each space.
        /// </summary>
        internal override byte[] EncodeJustifiedText(string text, double width, bool autoSpace)
        {
            int numOfSpaces = 0;
            for(int i = 0; i < text.Length; i++)
            {
                if(text[i] == ' ')
                {
                    numOfSpaces++;
                }
            }
            string adv = "";
            double height;
            // With no spaces, adv stays empty and the text is emitted as one unadjusted hex
            // string.
            if (numOfSpaces > 0)
            {
                height = 1000d*(width-getWidth(text))/numOfSpaces/Size;
                adv = string.Format(CultureInfo.InvariantCulture, ">{0:0.######}<", -height);
            }

            StringBuilder stringBuilder = new StringBuilder("<");

            for (int i = 0; i < text.Length; i++)
            {
                if(text[i] == ' ')
                {
                    // The adjustment is placed just before each space's own hex code.
                    stringBuilder.Append(adv);
                }
                int ch = text[i];
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ch >> 8) & 0xFF, ch & 0xFF);
            }

            stringBuilder.Append(">");

            // Unlike EncodeText, which uses the caller's encoding, this always converts the hex
            // text with ASCII.
            return TextEncodings.Ascii.GetBytes(stringBuilder.ToString());
        }
    }
}
