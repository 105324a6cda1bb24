using System;
using System.Collections.Generic;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Wpf;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents a base class for any PDF fonts.
    /// </summary>
    public abstract class PdfFont
    {
        protected string label;
        private double characterSpacing;
        private double horizontalScaling;
        protected PdfEncoding encoding;
        protected PdfFontMetrics fontMetrics;
        protected PdfCosDictionary cosFont;
        private double fontSize;
        protected bool bold;
        protected bool italic;
        private bool underline;
        private bool strikethrough;
        private double strikethroughOffset;
        private Text.PdfTextRenderingMode renderingMode = Text.PdfTextRenderingMode.Default;

        /// <summary>
        /// Instantiates a new PDF font.
        /// </summary>
        internal PdfFont()
        {
            // Seeds the generator from the GUID bytes plus the tick count so that fonts created
            // within the same tick still get different labels. Each byte is weighted by a power of
            // two that shrinks from 2^15 for the first byte to 1 for the last. The largest
            // possible sum is under 2^24, so it fits in an int.
            Guid tmp = Guid.NewGuid();

            byte[] guidBytes = tmp.ToByteArray();
            int seed = 0;
            for (int i = 0; i < guidBytes.Length; i++)
            {
                seed += guidBytes[i] * (1 << ((guidBytes.Length - 1) - i));
            }

        #pragma warning disable CA5394
            // Adding the tick count can wrap past int.MaxValue. This is harmless because the
            // result only seeds the generator.
            Random rand = new Random(Environment.TickCount + seed);
        #pragma warning restore CA5394

            // Each value is in 65..90, the ASCII capitals 'A' to 'Z', so the label is always six
            // uppercase letters inside the format.
            int c1 = rand.Next(26) + 65;
            int c2 = rand.Next(26) + 65;
            int c3 = rand.Next(26) + 65;
            int c4 = rand.Next(26) + 65;
            int c5 = rand.Next(26) + 65;
            int c6 = rand.Next(26) + 65;
            label = string.Format(System.Globalization.CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(72632), (char)c1, (char)c2, (char)c3, (char)c4, (char)c5, (char)c6); // label has only ASCII
            characterSpacing = 0;
            horizontalScaling = 100;
        }

        /// <summary>
        /// Gets or sets the text rendering mode for a PDF font.
        /// </summary>
        /// <value>The text rendering mode.</value>
        public Text.PdfTextRenderingMode TextRenderingMode
        {
            get
            {
                return renderingMode;
            }
            set
            {
                renderingMode = value;
            }
        }

        /// <summary>
        /// Gets or set the character spacing, which shall be a number expressed in unscaled text space units. Default value: 0.0.
        /// </summary>
        /// <value>The character spacing.</value>
        public double CharacterSpacing
        {
            get
            {
                return characterSpacing;
            }
            set
            {
                characterSpacing = value;
            }
        }

        /// <summary>
        /// Gets or set the horizontal scaling, which shall be a number expressed as a percentage of the default width. Default value: 100.0.
        /// </summary>
        /// <value>The horizontal scaling.</value>
        public double HorizontalScaling
        {
            get
            {
                return horizontalScaling;
            }
            set
            {
                horizontalScaling = value;
            }
        }

        /// <summary>
        /// Gets or sets the encoding of PDF font.
        /// </summary>
        /// <value>The encoding.</value>
        internal PdfEncoding Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                encoding = value;
            }
        }

        /// <summary>
        /// Gets the font metrics of PDF font.
        /// </summary>
        /// <value>The font metrics.</value>
        public PdfFontMetrics Metrics
        {
            get
            {
                return fontMetrics;
            }
        }

        /// <summary>
        /// Gets the PdfCosDictionary object of the font.
        /// </summary>
        /// <value>The PdfCosDictionary object.</value>
        public PdfCosDictionary CosFont
        {
            get
            {
                return cosFont;
            }
        }

        /// <summary>
        /// Gets a value indicating whether PDF font is font subset.
        /// </summary>
        /// <value><c>true</c> if PDF font is font subset; otherwise, <c>false</c>.</value>
        internal virtual bool IsSubset
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value indicating whether PDF font has embedded glyph outlines.
        /// </summary>
        /// <value><c>true</c> if PDF font has embedded glyph outlines; otherwise, <c>false</c>.</value>
        internal virtual bool IsOutlined
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the original base name of the font, if any.
        /// </summary>
        /// <value>The name of the base.</value>
        internal string Target
        {
            get
            {
                string name = BaseName;
                int indexOfPlus = name.IndexOf(MemoryInfo.BatchBuildMethod(24914));
                if (indexOfPlus >= 0)
                {
                    name = MemoryInfo.BatchBuildMethod(202) + name.Substring(indexOfPlus + 1);
                }
                return name;
            }
        }


        /// <summary>
        /// Gets the base name of the font (without any prefixes).
        /// </summary>
        /// <value>The base name.</value>
        internal string BaseName
        {
            get
            {
                return cosFont.DetachIcon(MemoryInfo.BatchBuildMethod(71659), "");
            }
        }

        /// <summary>
        /// Gets the default glyph horizontal advance amount.
        /// </summary>
        /// <value>The default glyph horizontal advance amount.</value>
        internal virtual double DefaultGlyphAdvanceAmount
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the italic angle for algorithmic italic.
        /// </summary>
        /// <value>The italic angle.</value>
        internal virtual double ItalicAngle
        {
            get
            {
                return 0;
            }
        }



        /// <summary>
        /// Encodes string into byte array to be used in PDF content stream.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <returns>The encoded text as a byte array.</returns>
        public virtual byte[] EncodeString(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(MemoryInfo.BatchBuildMethod(71678));
            }
            // Uses the hex-free overload with no character positions, so no positioning numbers
            // are inserted.
            byte[] result = InternalEncodeString(text, false);
            // Drops the first and last byte of the wrapped result, so the caller gets only the
            // escaped body. An empty text gives an empty array.
            byte[] s = new byte[result.Length - 2];
            Array.Copy(result, 1, s, 0, s.Length);
            return s;
        }

        /// <summary>
        /// Gets a value which indicates whether font is embedded.
        /// </summary>
        /// <value>The value that indicates whether font is embedded.</value>
        internal virtual bool IsEmbedded
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Encodes the string into byte array to be used in PDF content stream.
        /// </summary>
        /// <param name="sValue">Value to be encoded.</param>
        /// <param name="toHex">Flag indicating whether string shall be enccoded to hex. False with composite fonts.</param>
        /// <returns>Encoded string as a byte array.</returns>
        internal byte[] InternalEncodeString(string sValue, bool toHex)
        {
            // Always encodes with the shared encoding object, not this font's Encoding property.
            return InternalEncodeString(DirectoryTable.ToggleSelection, sValue, null, toHex);
        }

        /// <summary>
        /// Encodes the string into byte array to be used in PDF content stream in a custom way.
        /// </summary>
        /// <param name="encoding">Encoding.</param>
        /// <param name="sValue">Value to encode.</param>
        /// <param name="charPositions">if set to <c>true</c> [true if char position info shall be collected].</param>
        /// <param name="toHex">Flag indicating whether string shall be encoded to hex.</param>
        /// <returns>Encoded string as a byte array.</returns>
        internal virtual byte[] InternalEncodeString(PdfEncoding encoding, string sValue, double[] charPositions, bool toHex)
        {
            byte[] result;
            if (charPositions == null || charPositions.Length == 0)
            {
                // With no positions the whole escaped string is wrapped once and encoded in one
                // call.
                sValue = MemoryInfo.BatchBuildMethod(33715) + EscapeString(sValue) + MemoryInfo.BatchBuildMethod(33718);
                result = encoding.SaveQueue(sValue);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(MemoryInfo.BatchBuildMethod(33715));
                // Positions are absolute. Each one is compared with the previous character's pen
                // position plus its natural advance.
                double lastCharX = charPositions[0];
                for (int i = 0; i < sValue.Length; i++)
                {
                    // Only characters that have an entry in charPositions get an adjustment.
                    // Characters past the end of the array keep their natural advance.
                    if (i > 0 && i < charPositions.Length)
                    {
                        double gw = Size * GetCharWidth(sValue[i - 1]) / 1000.0;
                        double curCharX = charPositions[i];
                        // A NaN position means "no explicit position". The pen moves by the
                        // natural glyph width, and no adjustment is written.
                        if (double.IsNaN(curCharX))
                        {
                            curCharX = lastCharX + gw;
                        }
                        else
                        {
                            sb.Append(MemoryInfo.BatchBuildMethod(33718));
                            // The gap beyond the natural advance is converted to thousandths of
                            // text space and negated, since a positive number in a TJ array moves
                            // left. Example: Size 10, previous glyph width 500 gives gw 5. lastX 0
                            // and curX 7 then give -((7 - 0 - 5) * 1000) / 10 = -200. A zero Size
                            // makes this infinite.
                            double charAdvance = -((curCharX - lastCharX - gw) * 1000) / Size;
                            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(69422), charAdvance);
                            sb.Append(MemoryInfo.BatchBuildMethod(33715));
                        }
                        // Tracks the position the character was actually placed at, which is
                        // either explicit or derived.
                        lastCharX = curCharX;
                    }
                    sb.Append(EscapeChar(sValue[i]));
                }
                sb.Append(MemoryInfo.BatchBuildMethod(33718));
                result = encoding.SaveQueue(sb.ToString());
            }
            return result;
        }

        /// <summary>
        /// Encodes the string into the straing as could be used in PDF content stream.
        /// </summary>
        /// <param name="sValue">String to be encoded.</param>
        /// <param name="width">Real string draw width.</param>
        /// <param name="tj">Flag indicating if string should be encoded in Tj array.</param>
        /// <returns>Encodeded string for putting into PDF content stream.</returns>
        internal virtual byte[] InternalEncodeString(string sValue, double width, bool tj)
        {
            string valueLine = sValue;
            int whitespaces = 0;
            for (int i = 0; i < sValue.Length; i++)
            {
                if (sValue[i] == ' ')
                {
                    ++whitespaces;
                }
            }
            valueLine = EscapeString(valueLine);
            double wordSpacing = 0;
            // With no spaces the text is emitted as is, and no width fitting is applied.
            if (whitespaces > 0)
            {
                // Spreads the width left over after measuring evenly across the spaces, in
                // thousandths of text space per unit of Size. Example: width 100, measured 90, 2
                // spaces and Size 10 give 1000 * 10 / 2 / 10 = 500. A negative value means the
                // text is too wide and spaces shrink.
                wordSpacing = 1000 * (width - Measure(valueLine)) / whitespaces / Size;
                string wordSpacingStr = string.Format(System.Globalization.CultureInfo.InvariantCulture, MemoryInfo.BatchBuildMethod(71687), wordSpacing);
                valueLine = valueLine.Replace(MemoryInfo.BatchBuildMethod(18305), wordSpacingStr);
            }
            valueLine = MemoryInfo.BatchBuildMethod(33715) + valueLine + MemoryInfo.BatchBuildMethod(33718);
            return DirectoryTable.ToggleSelection.SaveQueue(valueLine);
        }

        /// <summary>
        /// Escapes the metacharacters in string.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <returns>Escaped text.</returns>
        internal string EscapeString(string text)
        {
            // The escapes produced here are the same outputs EscapeChar uses for each
            // metacharacter.
            StringBuilder sb = new StringBuilder(text);
            // This replacement produces EscapeChar's output for '\\' and must run first. If it ran
            // later, it would escape the escape characters inserted by the other replacements a
            // second time.
            sb = sb.Replace(MemoryInfo.BatchBuildMethod(71720), MemoryInfo.BatchBuildMethod(71723));
            sb.Replace(MemoryInfo.BatchBuildMethod(24582), MemoryInfo.BatchBuildMethod(71728));
            sb = sb.Replace(MemoryInfo.BatchBuildMethod(71733), MemoryInfo.BatchBuildMethod(71736));
            sb.Replace(MemoryInfo.BatchBuildMethod(25062), MemoryInfo.BatchBuildMethod(71741));
            sb.Replace(MemoryInfo.BatchBuildMethod(71746), MemoryInfo.BatchBuildMethod(71749));
            sb = sb.Replace(MemoryInfo.BatchBuildMethod(71754), MemoryInfo.BatchBuildMethod(71757));
            sb.Replace(MemoryInfo.BatchBuildMethod(33715), MemoryInfo.BatchBuildMethod(71762));
            sb.Replace(MemoryInfo.BatchBuildMethod(33718), MemoryInfo.BatchBuildMethod(71767));
            return sb.ToString();
        }

        /// <summary>
        /// Escapes the character.
        /// </summary>
        /// <param name="c">Character to escape.</param>
        /// <returns>Escaped character.</returns>
        internal string EscapeChar(char c)
        {
            string str = "";
            // A single-character version of EscapeString, used where characters are emitted one at
            // a time between positioning numbers.
            switch (c)
            {
                case '\\':
                    str = MemoryInfo.BatchBuildMethod(71723);
                    break;
                case '\n':
                    str = MemoryInfo.BatchBuildMethod(71728);
                    break;
                case '\r':
                    str = MemoryInfo.BatchBuildMethod(71736);
                    break;
                case '\t':
                    str = MemoryInfo.BatchBuildMethod(71741);
                    break;
                case '\b':
                    str = MemoryInfo.BatchBuildMethod(71749);
                    break;
                case '\f':
                    str = MemoryInfo.BatchBuildMethod(71757);
                    break;
                case '(':
                    str = MemoryInfo.BatchBuildMethod(71762);
                    break;
                case ')':
                    str = MemoryInfo.BatchBuildMethod(71767);
                    break;
                default:
                    str = c.ToString();
                    break;
            }
            return str;
        }

        /// <summary>
        /// Parses the font file.
        /// </summary>
        /// <param name="fileName">File name.</param>
        internal virtual void ParseFontFile(string fileName)
        {
        }

        /// <summary>
        /// Gets the length of the fitted text.
        /// </summary>
        /// <param name="text">Text.</param>
        /// <param name="width">Requested width.</param>
        /// <param name="slo">Layout options.</param>
        /// <returns>Fitted text length.</returns>
        internal protected virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            // Returns the number of characters of text that fit in width, breaking only at word
            // boundaries. A negative result means the first word alone is wider than width and
            // ForceLongWordsWrap is off. Its magnitude is the length consumed up to that word.
            int fittedTextLength = 0;
            int wordLength = 0;
            int leadingWhiteSpaces = 0;
            double fittedTextWidth = 0;
            char[] ws = { ' ' };
            char[] endParts = { ' ', '\r', '\n' };
            bool isEndWord = false;

            bool isFirtstWord = true;
            string substr;

            // For justified text, leading spaces are skipped when measuring but added back to the
            // returned length, so the caller consumes them.
            if (slo.HorizontalAlign == PdfStringHorizontalAlign.Justified)
            {
                substr = text.TrimStart(ws);
                leadingWhiteSpaces = text.Length - substr.Length;
            }
            else
            {
                substr = text;
            }

            do
            {
                int ind = substr.IndexOfAny(endParts);

                string subWord;
                if (ind >= 0)
                {
                    // A separator at the start becomes its own token. "\r\n" is taken as one
                    // two-character token so a line break is never split.
                    if (ind == 0)
                    {
                        wordLength = 1;
                        if (substr[0] == '\r' && substr.Length > 1 && substr[1] == '\n')
                        {
                            wordLength = 2;
                        }
                        // Separator tokens are never a reason to stop. They are added even if they
                        // push the width past the limit.
                        isEndWord = false;
                    }
                    else
                    {
                        wordLength = ind;
                        isEndWord = true;
                    }
                    subWord = substr.Substring(0, wordLength);
                    substr = substr.Substring(wordLength);
                }
                else
                {
                    subWord = substr;
                    wordLength = subWord.Length;
                    substr = "";
                    isEndWord = true;
                }

                double subWordWidth = Measure(subWord);
                // The first word is always accepted here, so a line never comes back empty just
                // because its first word is too long.
                if (isEndWord && fittedTextWidth + subWordWidth > width && !isFirtstWord)
                {
                    break;
                }

                fittedTextWidth = fittedTextWidth + subWordWidth;
                fittedTextLength = fittedTextLength + wordLength;

                // Only the first real word is checked against the width on its own.
                if (isEndWord && isFirtstWord)
                {
                    isFirtstWord = false;
                    if (subWordWidth > width)
                    {
                        if (slo.ForceLongWordsWrap)
                        {
                            // Force-wrap returns just the characters of the long word that fit,
                            // measured one at a time. It can return 0 if the first character alone
                            // is wider than width. Any leading separators already counted are
                            // discarded.
                            double fittedWordWidth = 0;
                            fittedTextLength = 0;
                            for (; fittedTextLength < subWord.Length; fittedTextLength++)
                            {
                                double charWidth = Measure(subWord.Substring(fittedTextLength, 1));
                                if (fittedWordWidth + charWidth > width)
                                {
                                    break;
                                }
                                fittedWordWidth = fittedWordWidth + charWidth;
                            }
                            break;
                        }
                        else
                        {
                            fittedTextLength = -fittedTextLength;
                            break;
                        }
                    }
                }

                // A line break token ends the line after it has been counted, so the returned
                // length includes the break.
                if (subWord != "")
                {
                    if (subWord[0] == '\r')
                    {
                        break;
                    }
                    if (subWord[0] == '\n')
                    {
                        break;
                    }
                }
            } while (substr != "");
            // Leading spaces are added even to a negative result.
            return fittedTextLength + leadingWhiteSpaces;
        }

        /// <summary>
        /// Gets or sets the font size.
        /// </summary>
        /// <value>The size of the font.</value>
        public double Size
        {
            get
            {
                return fontSize;
            }
            set
            {
                fontSize = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font is bold.
        /// </summary>
        /// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
        public virtual bool Bold
        {
            get
            {
                return bold;
            }
            set
            {
                bold = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether font is italic.
        /// </summary>
        /// <value><c>true</c> if italic; otherwise, <c>false</c>.</value>
        public virtual bool Italic
        {
            get
            {
                return italic;
            }
            set
            {
                italic = value;
            }
        }

        /// <summary>
        /// Gets or sets the underline status.
        /// </summary>
        /// <value>The underline status.</value>
        public bool Underline
        {
            get
            {
                return underline;
            }
            set
            {
                underline = value;
            }
        }

        /// <summary>
        /// Gets or sets the strikethrough status.
        /// </summary>
        /// <value>The strikethrough status.</value>
        public bool Strikethrough
        {
            get
            {
                return strikethrough;
            }
            set
            {
                strikethrough = value;
            }
        }

        /// <summary>
        /// Gets or sets the strikethrough offset.
        /// </summary>
        /// <value>The strikethrough offset.</value>
        public double StrikethroughOffset
        {
            get
            {
                return strikethroughOffset;
            }
            set
            {
                strikethroughOffset = value;
            }
        }

        /// <summary>
        /// Measures the specified string.
        /// </summary>
        /// <param name="sValue">String to measure.</param>
        /// <returns>Measurement result.</returns>
        internal virtual double Measure(string sValue)
        {
            double factor = 0;
            double md = 0;
            if (sValue != null)
            {
                // Character spacing is added between characters, len - 1 times, not after the last
                // one.
                md = characterSpacing * (sValue.Length - 1);

                for (int i = 0; i < sValue.Length; i++)
                {
                    factor = factor + GetCharWidth(sValue[i]);
                }
            }

            double addw = 0;
            if (Bold && Italic)
            {
                // Bold italic adds a fixed 0.039 * Size. Example: Size 10 adds 0.39.
                addw = Size / 10.0 * 0.39; // Adobe Reader reserve some additional space for algorithmic bold italic
            }

            // Widths are in thousandths of the font size and are then scaled by horizontal scaling
            // as a percentage. Example: two glyphs of width 500 at Size 12, with no spacing and
            // scaling 100, give 1000 * 12 / 1000 = 12.
            return (factor * Size / 1000.0 + addw + md) * horizontalScaling / 100.0;
        }

        /// <summary>
        /// Measures the specified A character.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>Measurement result.</returns>
        public virtual double GetCharWidth(char charCode)
        {
            // The base class has no metrics, so every character measures 0 unless a subclass
            // overrides this.
            return 0.0;
        }

        /// <summary>
        /// Creates a new PdfFont.
        /// </summary>
        /// <param name="fontDict">Font dictionary to create font form</param>
        /// <returns>New PdfFont objrct</returns>
        internal static PdfFont CreateFont(PdfCosDictionary fontDict)
        {
            // Returns null when the subtype is unrecognised or a composite font has no descendant
            // array.
            PdfFont tmpPdfSffont = null;
            string fontSubType = fontDict.DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
            string baseFont = fontDict.DetachIcon(MemoryInfo.BatchBuildMethod(71659), "");
            if (fontSubType == MemoryInfo.BatchBuildMethod(20129))
            {
                if (fontDict[PdfNames.FontDescriptor] is PdfCosDictionary)
                {
                    // A base font found in the known-name list is treated as a standard font only
                    // when the dictionary carries no Widths. Explicit widths force the Type1 path.
                    if (Array.IndexOf(FunctionResolver.handlerHeader, baseFont) != -1)
                    {
                        if (fontDict[PdfNames.Widths] == null)
                        {
                            tmpPdfSffont = new PdfStandardFont(fontDict);
                        }
                        else
                        {
                            tmpPdfSffont = new PdfType1Font(fontDict);
                        }
                    }
                    else
                    {
                        tmpPdfSffont = new PdfType1Font(fontDict);
                    }
                }
                else
                {
                    // Without a font descriptor the font is treated as a standard font.
                    tmpPdfSffont = new PdfStandardFont(fontDict);
                    // This writes into the caller's dictionary, so the change persists on the font
                    // object passed in.
                    if (fontDict[PdfNames.Encoding] == null)
                    {
                        fontDict[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                    }
                }
            }
            else if (fontSubType == MemoryInfo.BatchBuildMethod(20241))
            {
                tmpPdfSffont = new PdfTrueTypeFont(fontDict, false);
            }
            else if (fontSubType == MemoryInfo.BatchBuildMethod(71772))
            {
                // A match at any entry of the list, including the first, takes this branch.
                if (Array.IndexOf(NetworkTree.handlerHeader, baseFont) != -1)
                {
                    tmpPdfSffont = new ConfigResolver(fontDict);
                }
                else
                {
                    PdfCosArray descendants = fontDict.FormatOptions(MemoryInfo.BatchBuildMethod(71785), null);
                    if (descendants != null)
                    {
                        // Only the first descendant decides the font class. A first element that
                        // is not a dictionary throws here.
                        fontSubType = (descendants[0] as PdfCosDictionary).DetachIcon(MemoryInfo.BatchBuildMethod(510), "");
                        if (fontSubType == MemoryInfo.BatchBuildMethod(20260))
                        {
                            tmpPdfSffont = new PdfTrueTypeFont(fontDict, false);
                        }
                        else
                        {
                            tmpPdfSffont = new VectorCollection(fontDict);
                        }
                    }
                }
            }
            return tmpPdfSffont;
        }

        /// <summary>
        /// Creates font stream from dictionary.
        /// </summary>
        /// <param name="charStringDict">Dictionary to encode.</param>
        /// <returns>Font stream.</returns>
        internal static PdfCosStream CreateToUnicodeStream(Dictionary<int, int[]> charStringDict)
        {
            // Every encoded line is written through this 1024-byte buffer, so a single line must
            // encode to at most 1024 bytes.
            byte[] buf = new byte[1024];
            PdfBlockStream internalStream = new PdfBlockStream();
            string lineString = MemoryInfo.BatchBuildMethod(71818);
            int lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
            internalStream.Write(buf, 0, lineLen);
            lineString = MemoryInfo.BatchBuildMethod(72182);
            lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
            internalStream.Write(buf, 0, lineLen);

            // Mappings are written in blocks of at most 100 entries, each with its own count
            // header. Example: 250 entries give blocks of 100, 100 and 50.
            int anyMappings = charStringDict.Count;
            // With an empty dictionary only the header and trailer are written.
            if (anyMappings > 0)
            {
                int firstArea = Math.Min(anyMappings, 100);
                int j = firstArea;

                lineString = firstArea.ToString() + MemoryInfo.BatchBuildMethod(72289);
                lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
                internalStream.Write(buf, 0, lineLen);

                foreach (KeyValuePair<int, int[]> charCode in charStringDict)
                {
                    if (charCode.Value.Length == 1)
                    {
                        // Values in the Basic Multilingual Plane are written as one 16-bit unit.
                        if (charCode.Value[0] <= 0xFFFF)
                        {
                            // This uses the current culture, unlike the invariant-culture
                            // formatting elsewhere.
                            lineString = string.Format(MemoryInfo.BatchBuildMethod(72316), charCode.Key, charCode.Value[0]);
                        }
                        else
                        {
                            // Values above 0xFFFF are split into a UTF-16 surrogate pair, and each
                            // half is written as a 16-bit unit.
                            string ucs16Char = char.ConvertFromUtf32(charCode.Value[0]);
                            lineString = string.Format(MemoryInfo.BatchBuildMethod(72357), charCode.Key, (int)ucs16Char[0], (int)ucs16Char[1]);
                        }
                    }
                    else
                    {
                        // A code that maps to several values gets one line with every value
                        // appended, then a closing suffix.
                        lineString = string.Format(MemoryInfo.BatchBuildMethod(72412), charCode.Key);
                        for (int i = 0; i < charCode.Value.Length; i++)
                        {
                            if (charCode.Value[i] <= 0xFFFF)
                            {
                                lineString = lineString + string.Format(MemoryInfo.BatchBuildMethod(72435), charCode.Key, charCode.Value[i]);
                            }
                            else
                            {
                                string ucs16Char = char.ConvertFromUtf32(charCode.Value[i]);
                                lineString = lineString + string.Format(MemoryInfo.BatchBuildMethod(72450), charCode.Key, (int)ucs16Char[0], (int)ucs16Char[1]);
                            }
                        }

                        lineString = lineString + MemoryInfo.BatchBuildMethod(72481);
                    }

                    lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
                    internalStream.Write(buf, 0, lineLen);
                    // j counts down the entries left in the current block. When it reaches zero
                    // the block is closed and, if mappings remain, the next block's count header
                    // is written.
                    j--;

                    if (j == 0)
                    {
                        lineLen = DirectoryTable.ToggleSelection.SaveQueue(MemoryInfo.BatchBuildMethod(72486), buf, 0);
                        internalStream.Write(buf, 0, lineLen);

                        anyMappings -= firstArea;
                        if (anyMappings > 0)
                        {
                            firstArea = Math.Min(anyMappings, 100);
                            j = firstArea;

                            lineString = firstArea.ToString() + MemoryInfo.BatchBuildMethod(72289);
                            lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
                            internalStream.Write(buf, 0, lineLen);
                        }
                    }
                }
            }
            lineString = MemoryInfo.BatchBuildMethod(72507);
            lineLen = DirectoryTable.ToggleSelection.SaveQueue(lineString, buf, 0);
            internalStream.Write(buf, 0, lineLen);

            PdfCosStream cmapStream = new PdfCosStream();
            // The stream is marked FlateDecode, and its content is replaced by the filtered
            // version of the assembled text.
            cmapStream[PdfNames.Filter] = PdfNames.FlateDecode;
            cmapStream.InternalStream = Filter.SelectAssistant(internalStream);
            return cmapStream;
        }
    }
}
