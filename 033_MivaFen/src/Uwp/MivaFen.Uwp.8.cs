/*
 * Builds PDF Type0 font dictionaries for 32 faces whose names cover eight CJK font families, with
 * metrics taken from PaneResolver's static tables, and encodes text for them as four-digit hex
 * code units. A face is chosen by index: the index selects a row of keywordsSet, and the index
 * divided by 4 selects a row in each eight-entry family table. TemplateToken builds its
 * dictionary, reads the metrics back out of it, then measures and fits text and turns it into hex
 * strings, optionally with position or justification numbers between runs. DialogTree and
 * ViewContext hold a line as a list of segments and write it with optional extra spacing after
 * chosen segments. FunctionEventArgs fills the tail of an int array from coefficient objects,
 * using a cache of objects built one degree at a time.
 */
namespace MivaFen.Uwp
{
    using System;
    using System.Globalization;
    using System.Text;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Keeps cachedGenerators so that index d always holds the object for degree d; each call to
    /// CloseConfig reuses the cache and only extends it.
    /// </summary>
    internal sealed class FunctionEventArgs
    {
        private DialogProvider field;
        private List<PathContext> cachedGenerators;

        /// <summary>
        /// Seeds the cache with the single-coefficient {1} object as degree 0, so BuildGenerator
        /// always has a last entry to extend from.
        /// </summary>
        internal FunctionEventArgs(DialogProvider field)
        {
            this.field = field;
            cachedGenerators = new List<PathContext>();
            cachedGenerators.Add(new PathContext(field, new int[]
            {
                1
            }));
        }

        /// <summary>
        /// Returns the cached object for degree, first building any missing degrees in order. Each
        /// new entry is the previous one combined through CopyDeployment with {1, field.AddPlugin(d
        /// - 1)}. Example: with only degree 0 cached, degree 3 builds d = 1, 2, 3 using exponents
        /// 0, 1, 2. A negative degree makes the list indexer throw.
        /// </summary>
        private PathContext BuildGenerator(int degree)
        {
            if (degree >= cachedGenerators.Count)
            {
                PathContext lastGenerator = cachedGenerators[cachedGenerators.Count - 1];
                // Each step depends on the entry before it, so degrees must be built in rising
                // order and cannot be skipped.
                for (int d = cachedGenerators.Count; d <= degree; d++)
                {
                    int exponent = d - 1;
                    PathContext nextGenerator = lastGenerator.CopyDeployment(new PathContext(field, new int[]
                    {
                        1,
                        field.AddPlugin(exponent)
                    }));
                    cachedGenerators.Add(nextGenerator);
                    lastGenerator = nextGenerator;
                }
            }
            return cachedGenerators[degree];
        }

        /// <summary>
        /// Treats the last ecBytes slots of toEncode as output and the rest as input, and rewrites
        /// only those slots in place. When ecBytes is 0 or is at least the array length, the array
        /// is left unchanged.
        /// </summary>
        internal void CloseConfig(int[] toEncode, int ecBytes)
        {
            if (ecBytes != 0)
            {
                // Example: length 10 with ecBytes 4 gives dataBytes 6, so slots 0 to 5 are input
                // and slots 6 to 9 receive the result.
                int dataBytes = toEncode.Length - ecBytes;
                if (dataBytes > 0)
                {
                    PathContext generator = BuildGenerator(ecBytes);
                    int[] infoCoefficients = new int[dataBytes];
                    Array.Copy(toEncode, 0, infoCoefficients, 0, dataBytes);
                    PathContext info = new PathContext(field, infoCoefficients);
                    // Only element [1] of AddPlugin's result is used; its coefficients can number
                    // fewer than ecBytes.
                    int[] coefficients = info.AddMenu(ecBytes, 1).AddPlugin(generator)[1].OrderPane();
                    // Left-pads the result: if 3 coefficients come back for ecBytes 4, slot 6 is
                    // zeroed and the coefficients fill slots 7 to 9, so the output always spans
                    // exactly ecBytes slots.
                    int numZeroCoefficients = ecBytes - coefficients.Length;
                    for (int i = 0; i < numZeroCoefficients; i++)
                    {
                        toEncode[dataBytes + i] = 0;
                    }
                    Array.Copy(coefficients, 0, toEncode, dataBytes + numZeroCoefficients, coefficients.Length);
                }
            }
        }
    }
    internal class DriveSettings : ResourceSettings
    {
        internal DriveSettings()
        {
        }

        internal DriveSettings(char code, int length, byte[] data) : base(code, length, data)
        {
        }

        /// <summary>
        /// Ignores value and returns twice the length of the inherited wrapperCollection minus one,
        /// or 0 when it is null. A length of 3 gives 5, and an empty array gives -1.
        /// </summary>
        internal override double CloseConfig(double value)
        {
            double result = 0.0;
            if (wrapperCollection != null)
            {
                result = 2 * wrapperCollection.Length - 1;
            }
            return result;
        }
    }
    internal class TemplateToken : MivaFen.Graphics.PdfFont
    {
        /// <summary>
        /// Face index: divided by 4 it selects the family row in every PaneResolver table except
        /// keywordsSet, which is indexed by the face itself.
        /// </summary>
        private PaneFactory fontFace;

        /// <summary>
        /// Turns the standard face into a face index by subtracting 100 from its numeric value. The
        /// dictionary must be built before LoadFontMetrics runs, because the metrics are read back
        /// out of it.
        /// </summary>
        internal TemplateToken(MivaFen.Graphics.PdfStandardFontFace face, double size)
        {
            int faceValue = (int)face;
            fontFace = (PaneFactory)(faceValue - 100);
            Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        internal TemplateToken(PaneFactory face, double size)
        {
            fontFace = face;
            this.Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        /// <summary>
        /// Wraps an existing dictionary without setting fontFace, so the field keeps its default
        /// value of 0. Members that index the tables by fontFace, such as ViewActivator, therefore
        /// read family 0 rows. The dictionary must have the DescendantFonts/FontDescriptor chain
        /// that LoadFontMetrics follows.
        /// </summary>
        internal TemplateToken(MivaFen.Core.Cos.PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;
            LoadFontMetrics();
        }

        /// <summary>
        /// Setting the current face again does nothing; a different face rebuilds cosFont from the
        /// tables for the new index.
        /// </summary>
        internal PaneFactory SelectAddin
        {
            get
            {
                return fontFace;
            }
            set
            {
                if (value != fontFace)
                {
                    fontFace = value;
                    cosFont = CreateFontDictionary();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return AllocateBookmark(charCode);
        }

        /// <summary>
        /// Width in thousandths of the font size: 500 for code units below 256 and 1000 for all
        /// others, matching the DW of 1000 written into the CID font.
        /// </summary>
        internal double AllocateBookmark(char charCode)
        {
            double result;
            if (charCode < 256)
            {
                result = 500.0;
            }
            else
            {
                result = 1000.0;
            }
            return result;
        }

        /// <summary>
        /// Builds a Type0 font whose single DescendantFonts entry is a CIDFontType2 dictionary
        /// carrying CIDSystemInfo, FontDescriptor, W and DW, the layout PDF uses for composite
        /// fonts. Example: face index 13 gives family 3, base font "/HYGoThic-Medium,Bold" and
        /// encoding "/UniKS-UCS2-H".
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionaryContainer CreateFontDictionary()
        {
            int faceIndex = (int)fontFace;
            int familyIndex = faceIndex / 4;
            MivaFen.Core.Cos.PdfCosDictionary style = new MivaFen.Core.Cos.PdfCosDictionary();
            // handlerInstance rows are read by column: 0 Registry, 1 Ordering, 2 Supplement, 3
            // Panose.
            style[MivaFen.Core.PdfNames.Panose] = new MivaFen.Core.Cos.PdfCosString(PaneResolver.handlerInstance[familyIndex][3]);
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDescriptor = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            fontDescriptor[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.FontDescriptor;
            fontDescriptor[MivaFen.Core.PdfNames.FontName] = new MivaFen.Core.Cos.PdfCosName(PaneResolver.keywordsSet[faceIndex]);
            fontDescriptor[MivaFen.Core.PdfNames.Flags] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.sessionLength[familyIndex]);
            // FontBBox is stored through PartitionResolver from the raw bracketed text, not as a
            // number array; LoadFontMetrics parses that text back.
            fontDescriptor[MivaFen.Core.PdfNames.FontBBox] = new PartitionResolver(PaneResolver.messageList[familyIndex]);
            // nextAddress columns 0 to 10 map in order to ItalicAngle, Ascent, Descent, Leading,
            // CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth and MissingWidth, so reordering
            // a row changes every one of these keys.
            fontDescriptor[MivaFen.Core.PdfNames.ItalicAngle] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][0]);
            fontDescriptor[MivaFen.Core.PdfNames.Ascent] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][1]);
            fontDescriptor[MivaFen.Core.PdfNames.Descent] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][2]);
            fontDescriptor[MivaFen.Core.PdfNames.Leading] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][3]);
            fontDescriptor[MivaFen.Core.PdfNames.CapHeight] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][4]);
            fontDescriptor[MivaFen.Core.PdfNames.XHeight] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][5]);
            fontDescriptor[MivaFen.Core.PdfNames.StemV] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][6]);
            fontDescriptor[MivaFen.Core.PdfNames.StemH] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][7]);
            fontDescriptor[MivaFen.Core.PdfNames.AvgWidth] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][8]);
            fontDescriptor[MivaFen.Core.PdfNames.MaxWidth] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][9]);
            fontDescriptor[MivaFen.Core.PdfNames.MissingWidth] = new MivaFen.Core.Cos.PdfCosNumber(PaneResolver.nextAddress[familyIndex][10]);
            fontDescriptor[MivaFen.Core.PdfNames.Style] = style;
            MivaFen.Core.Cos.PdfCosDictionary systemInfo = new MivaFen.Core.Cos.PdfCosDictionary();
            systemInfo[MivaFen.Core.PdfNames.Registry] = new MivaFen.Core.Cos.PdfCosString(PaneResolver.handlerInstance[familyIndex][0]);
            systemInfo[MivaFen.Core.PdfNames.Ordering] = new MivaFen.Core.Cos.PdfCosString(PaneResolver.handlerInstance[familyIndex][1]);
            systemInfo[MivaFen.Core.PdfNames.Supplement] = new PartitionResolver(PaneResolver.handlerInstance[familyIndex][2]);
            MivaFen.Core.Cos.PdfCosDictionaryContainer cidFont = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            cidFont[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
            cidFont[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.CIDFontType2;
            cidFont[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(PaneResolver.keywordsSet[faceIndex]);
            cidFont[MivaFen.Core.PdfNames.CIDSystemInfo] = systemInfo;
            cidFont[MivaFen.Core.PdfNames.FontDescriptor] = fontDescriptor;
            // The W entry is the family's pathInitialized text, passed through PartitionResolver
            // as written.
            cidFont[MivaFen.Core.PdfNames.W] = new PartitionResolver(PaneResolver.pathInitialized[familyIndex]);
            cidFont[MivaFen.Core.PdfNames.DW] = new MivaFen.Core.Cos.PdfCosNumber(1000.0);
            MivaFen.Core.Cos.PdfCosDictionaryContainer font = new MivaFen.Core.Cos.PdfCosDictionaryContainer
            {
                [MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font,
                [MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type0,
                [MivaFen.Core.PdfNames.Encoding] = new MivaFen.Core.Cos.PdfCosName(PaneResolver.wrapperCollection[familyIndex]),
                [MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(PaneResolver.keywordsSet[faceIndex])
            };
            MivaFen.Core.Cos.PdfCosArray descendantFonts = new MivaFen.Core.Cos.PdfCosArray();
            descendantFonts.Add(cidFont);
            font[MivaFen.Core.PdfNames.DescendantFonts] = descendantFonts;
            return font;
        }

        private void LoadFontMetrics()
        {
            // Follows DescendantFonts[0] to its FontDescriptor. If any link is missing or of
            // another type, an as-cast yields null and the next access throws.
            MivaFen.Core.Cos.PdfCosDictionary fontDescriptor = ((CosFont[MivaFen.Core.PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray)[0]
                as MivaFen.Core.Cos.PdfCosDictionary)[MivaFen.Core.PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
            // Substring(1) drops the first character, the leading slash the names carry in
            // keywordsSet, before the name is passed to ImageLayout.UnregisterNetwork.
            string fontName = ImageLayout.UnregisterNetwork(fontDescriptor.SavePage("/FontName", "/").Substring(1));
            MivaFen.Core.Cos.PdfCosArray fontBBox = fontDescriptor[MivaFen.Core.PdfNames.FontBBox] as MivaFen.Core.Cos.PdfCosArray;
            if (fontBBox == null)
            {
                // Dictionaries built by CreateFontDictionary hold FontBBox as text, so that form
                // is handled here. A string like "[-92 -250 1010 922]" splits on spaces and
                // brackets into four parts.
                PartitionResolver fontBBoxString = fontDescriptor[MivaFen.Core.PdfNames.FontBBox] as PartitionResolver;
                if (fontBBoxString != null)
                {
                    string[] parts = fontBBoxString.ConnectNetwork.Split(new char[]
                    {
                        ' ',
                        '[',
                        ']'
                    }, StringSplitOptions.RemoveEmptyEntries);
                    // Any part count other than four leaves fontBBox null, which triggers the
                    // default box below.
                    if (parts.Length == 4)
                    {
                        fontBBox = new MivaFen.Core.Cos.PdfCosArray();
                        double value = 0.0;
                        for (int i = 0; i < parts.Length; i++)
                        {
                            // A part that fails to parse becomes 0.0, because TryParse sets value
                            // to zero on failure; the invariant culture keeps '.' as the decimal
                            // separator.
                            double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture.NumberFormat, out value);
                            fontBBox.Add(new MivaFen.Core.Cos.PdfCosNumber(value));
                        }
                    }
                }
            }
            if (fontBBox == null)
            {
                // Used when FontBBox is absent or unparsable: a 1000-unit square box.
                fontBBox = new MivaFen.Core.Cos.PdfCosArray(new double[]
                {
                    0.0,
                    0.0,
                    1000.0,
                    1000.0
                });
            }
            // Each metric is read with 0.0 passed as the fallback; MissingWidth is not read here.
            double ascent = fontDescriptor.AddPackage("/Ascent", 0.0);
            double descent = fontDescriptor.AddPackage("/Descent", 0.0);
            double leading = fontDescriptor.AddPackage("/Leading", 0.0);
            double capHeight = fontDescriptor.AddPackage("/CapHeight", 0.0);
            double xHeight = fontDescriptor.AddPackage("/XHeight", 0.0);
            double stemV = fontDescriptor.AddPackage("/StemV", 0.0);
            double stemH = fontDescriptor.AddPackage("/StemH", 0.0);
            double avgWidth = fontDescriptor.AddPackage("/AvgWidth", 0.0);
            double maxWidth = fontDescriptor.AddPackage("/MaxWidth", 0.0);
            fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.CloseStore());
        }

        internal override double ViewActivator
        {
            get
            {
                // Returns cap height in text units: column 4 of nextAddress is CapHeight. Example:
                // family 0 at Size 12 gives 12 * 718 / 1000 = 8.616.
                int familyIndex = (int)fontFace / 4;
                return Size * PaneResolver.nextAddress[familyIndex][4] / 1000.0;
            }
        }

        internal override double DeployPackage
        {
            get
            {
                return Size;
            }
        }

        internal override bool ReplaceEditor
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns how many characters of text to take for one line of the given width. A line
        /// break, or a character that would overflow the width, stops the scan.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int index = 0;
            int lastIndex = 0;
            int lastSpace = 0;
            int lineBreak = -1;
            double lineWidth = 0.0;
            int result;
            while (index < length)
            {
                // lastIndex equals index whenever the loop exits through a break, so every exit
                // except a line break ends in the branch that returns index.
                lastIndex = index;
                if (text[index] == ' ')
                {
                    lastSpace = index;
                }
                if (text[index] == '\r' || text[index] == '\n')
                {
                    // A CR or LF ends the line wherever it falls, even when width would allow
                    // more.
                    lineBreak = index;
                    break;
                }
                double charWidth = GetCharWidth(text[index]);
                // Character widths are in thousandths of the size. Example: 500 at Size 10 is 5
                // units, so with width 12 "abc" stops at 'c' (5 + 5 + 5 > 12) and the method
                // returns 2.
                double scaledWidth = charWidth * Size / 1000.0;
                if (lineWidth + scaledWidth > width)
                {
                    break;
                }
                lineWidth += scaledWidth;
                index++;
            }
            // A stop at a line break counts the break character too: "ab\ncd" returns 3. lineBreak
            // starts at -1, so it can only match when a break was seen.
            if (lineBreak == index)
            {
                result = lineBreak + 1;
            }
            else if (lastIndex == index || index == length)
            {
                // Returns the number of characters that fit, or the full length when all fit. This
                // is 0 for empty text, or when the first character alone is wider than width.
                result = index;
            }
            else if (lastIndex == 0)
            {
                if (lastSpace == 0)
                {
                    int separatorIndex = text.IndexOfAny(new char[]
                    {
                        ' ',
                        '\r',
                        '\n'
                    }, lastSpace);
                    if (separatorIndex == -1)
                    {
                        result = text.Length;
                    }
                    else
                    {
                        result = separatorIndex + 1;
                    }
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

        /// <summary>
        /// Writes each UTF-16 code unit as four hex digits, high byte first ('A' becomes "0041"),
        /// inside angle brackets, then converts the string to bytes with encoding.ViewActivator.
        /// When positions are given, a number is put between hex runs to move each character to its
        /// requested x.
        /// </summary>
        internal override byte[] ResolveIcon(MivaFen.Core.Encodings.PdfEncoding encoding, string text, double[] positions, bool option)
        {
            byte[] result;
            if (positions == null || positions.Length == 0)
            {
                StringBuilder stringBuilder = new StringBuilder("<");
                for (int i = 0; i < text.Length; i++)
                {
                    int code = text[i];
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", new object[]
                    {
                        code >> 8 & 255,
                        code & 255
                    });
                }
                stringBuilder.Append(">");
                result = encoding.ViewActivator(stringBuilder.ToString());
            }
            else
            {
                StringBuilder positionedBuilder = new StringBuilder();
                positionedBuilder.Append("<");
                // The first position is only the origin; no number is ever emitted before the
                // first character.
                double previousPosition = positions[0];
                double previousWidth = 0.0;
                for (int j = 0; j < text.Length; j++)
                {
                    // Positions beyond the text are ignored, and characters beyond the positions
                    // array get no adjustment.
                    if (j > 0 && j < positions.Length)
                    {
                        previousWidth = Size * GetCharWidth(text[j - 1]) / 1000.0;
                        double position = positions[j];
                        if (double.IsNaN(position))
                        {
                            // NaN means keep natural placement: no number is emitted, and the
                            // expected position stands in as the origin for the next character.
                            position = previousPosition + previousWidth;
                        }
                        else
                        {
                            positionedBuilder.Append(">");
                            // Converts the gap between the requested and natural positions to
                            // thousandths of the size, with its sign flipped. Example: Size 10,
                            // previous position 0, previous width 500 (advance 5), requested 7
                            // gives a gap of 2 and the text ">-200<".
                            double value = -(position - previousPosition - previousWidth) * 1000.0 / Size;
                            positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}", value);
                            positionedBuilder.Append("<");
                        }
                        previousPosition = position;
                    }
                    int code = text[j];
                    positionedBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", new object[]
                    {
                        code >> 8 & 255,
                        code & 255
                    });
                }
                positionedBuilder.Append(">");
                result = encoding.ViewActivator(positionedBuilder.ToString());
            }
            return result;
        }

        /// <summary>
        /// Justifies text to width by putting the same number before every space, then converts the
        /// hex string with the XmlFileLayout.AllocateBookmark encoding instead of one passed in.
        /// </summary>
        internal override byte[] BatchBuildImage(string text, double width, bool option)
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
            // Text without spaces gets no spacing numbers, since there is nothing to spread the
            // extra width over.
            if (spaceCount > 0)
            {
                // Spreads the difference between width and ProcessAddin(text) evenly over the
                // spaces. Example: width 100, ProcessAddin 90, 2 spaces, Size 10 gives 1000 * 10 /
                // 2 / 10 = 500 and the text ">-500<".
                double value = 1000.0 * (width - ProcessAddin(text)) / spaceCount / Size;
                spacing = string.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", value);
            }
            StringBuilder stringBuilder = new StringBuilder("<");
            for (int j = 0; j < text.Length; j++)
            {
                // The number goes before the space's own hex code, closing and reopening the hex
                // string around it.
                if (text[j] == ' ')
                {
                    stringBuilder.Append(spacing);
                }
                int code = text[j];
                stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", new object[]
                {
                    code >> 8 & 255,
                    code & 255
                });
            }
            stringBuilder.Append(">");
            return XmlFileLayout.AllocateBookmark.ViewActivator(stringBuilder.ToString());
        }
    }

    /// <summary>
    /// Static per-face and per-family data read by TemplateToken. keywordsSet has 32 face entries,
    /// four per family, and every other table has 8 family rows; all tables must keep the same
    /// family order.
    /// </summary>
    internal class PaneResolver
    {
        public PaneResolver()
        {
        }

        internal static string[] keywordsSet = new string[]
        {
            "/HeiseiKakuGo-W5",
            "/HeiseiKakuGo-W5,Bold",
            "/HeiseiKakuGo-W5,Italic",
            "/HeiseiKakuGo-W5,BoldItalic",
            "/HeiseiMin-W3",
            "/HeiseiMin-W3,Bold",
            "/HeiseiMin-W3,Italic",
            "/HeiseiMin-W3,BoldItalic",
            "/KozMinPr6N-Regular",
            "/KozMinPr6N-Regular,Bold",
            "/KozMinPr6N-Regular,Italic",
            "/KozMinPr6N-Regular,BoldItalic",
            "/HYGoThic-Medium",
            "/HYGoThic-Medium,Bold",
            "/HYGoThic-Medium,Italic",
            "/HYGoThic-Medium,BoldItalic",
            "/HYSMyeongJo-Medium",
            "/HYSMyeongJo-Medium,Bold",
            "/HYSMyeongJo-Medium,Italic",
            "/HYSMyeongJo-Medium,BoldItalic",
            "/MHei-Medium",
            "/MHei-Medium,Bold",
            "/MHei-Medium,Italic",
            "/MHei-Medium,BoldItalic",
            "/MSung-Light",
            "/MSung-Light,Bold",
            "/MSung-Light,Italic",
            "/MSung-Light,BoldItalic",
            "/STSong-Light",
            "/STSong-Light,Bold",
            "/STSong-Light,Italic",
            "/STSong-Light,BoldItalic"
        };

        /// <summary>
        /// Rows of Registry, Ordering, Supplement and Panose text, in the column order
        /// CreateFontDictionary reads.
        /// </summary>
        internal static string[][] handlerInstance = new string[][]
        {
            new string[]
            {
                "Adobe",
                "Japan1",
                "2",
                ""
            },
            new string[]
            {
                "Adobe",
                "Japan1",
                "2",
                ""
            },
            new string[]
            {
                "Adobe",
                "Japan1",
                "5",
                ""
            },
            new string[]
            {
                "Adobe",
                "Korea1",
                "1",
                ""
            },
            new string[]
            {
                "Adobe",
                "Korea1",
                "1",
                ""
            },
            new string[]
            {
                "Adobe",
                "CNS1",
                "0",
                ""
            },
            new string[]
            {
                "Adobe",
                "CNS1",
                "0",
                ""
            },
            new string[]
            {
                "Adobe",
                "GB1",
                "2",
                ""
            }
        };

        /// <summary>
        /// Encoding name per family, written as the Type0 font's Encoding.
        /// </summary>
        internal static string[] wrapperCollection = new string[]
        {
            "/UniJIS-UCS2-H",
            "/UniJIS-UCS2-H",
            "/UniJIS-UTF16-H",
            "/UniKS-UCS2-H",
            "/UniKS-UCS2-H",
            "/UniCNS-UCS2-H",
            "/UniCNS-UCS2-H",
            "/UniGB-UCS2-H"
        };

        /// <summary>
        /// W array text per family, written as the CID font's W entry.
        /// </summary>
        internal static string[] pathInitialized = new string[]
        {
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 231 632 500 ]",
            "[ 1 95 500 8094 8190 500 ]",
            "[ 1 95 500 8094 8190 500 ]",
            "[ 1 95 500 13648 13742 500 ]",
            "[ 1 95 500 13648 13742 500 ]",
            "[ 1 95 500 814 939 500 7712 [ 500 ] 7716 [ 500 ] ]"
        };

        /// <summary>
        /// Flags value per family for the font descriptor.
        /// </summary>
        internal static int[] sessionLength = new int[]
        {
            4,
            6,
            34,
            4,
            6,
            4,
            6,
            6
        };

        /// <summary>
        /// FontBBox text per family; the bracket-and-space form must stay, because LoadFontMetrics
        /// splits on those characters and needs exactly four numbers.
        /// </summary>
        internal static string[] messageList = new string[]
        {
            "[-92 -250 1010 922]",
            "[-123 -257 1001 910]",
            "[-437 -340 1144 1317]",
            "[-6 -145 1003 880]",
            "[0 -148 1001 880]",
            "[-45 -250 1015 887]",
            "[-160 -249 1015 888]",
            "[-25 -254 1000 880]"
        };

        /// <summary>
        /// Eleven descriptor metrics per family, in the column order listed in
        /// CreateFontDictionary; ViewActivator also reads column 4 directly.
        /// </summary>
        internal static double[][] nextAddress = new double[][]
        {
            new double[]
            {
                0.0,
                875.0,
                -125.0,
                250.0,
                718.0,
                500.0,
                93.0,
                93.0,
                689.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                857.0,
                -143.0,
                250.0,
                718.0,
                500.0,
                93.0,
                93.0,
                702.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                1317.0,
                -340.0,
                250.0,
                742.0,
                501.0,
                80.0,
                0.0,
                500.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                880.0,
                -120.0,
                250.0,
                880.0,
                616.0,
                93.0,
                93.0,
                1000.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                880.0,
                -120.0,
                250.0,
                880.0,
                616.0,
                93.0,
                93.0,
                1000.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                880.0,
                -120.0,
                250.0,
                880.0,
                616.0,
                93.0,
                93.0,
                1000.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                880.0,
                -120.0,
                250.0,
                880.0,
                616.0,
                93.0,
                93.0,
                1000.0,
                1000.0,
                500.0
            },
            new double[]
            {
                0.0,
                880.0,
                -120.0,
                250.0,
                880.0,
                616.0,
                93.0,
                93.0,
                1000.0,
                1000.0,
                500.0
            }
        };
    }

    internal class ServerInfo
    {
        internal ushort keywordsSet;

        internal byte[] handlerInstance;

        internal ushort wrapperCollection;

        internal ushort pathInitialized;

        internal ushort sessionLength;

        internal ushort messageList;

        internal short nextAddress;

        internal short rootCancel;

        internal short handlerSet;

        internal short managerHandle;

        internal short previousReason;

        internal short addressCount;

        internal short currentLog;
    }

    internal class ViewContext : DialogTree
    {
        internal ViewContext()
        {
        }

        /// <summary>
        /// Joins the DeleteVector text of every segment in list order, which is the order produced
        /// by ExitDockingPane, not the order of arrival.
        /// </summary>
        public override string Text
        {
            get
            {
                StringBuilder stringBuilder = new StringBuilder();
                int i = 0;
                while (i < handlerInstance.Count)
                {
                    stringBuilder.Append(handlerInstance[i].DeleteVector);
                    i++;
                }
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// False for an empty line; otherwise true only when the last segment's DisconnectQueue
        /// equals ClientSettings.handlerInstance.
        /// </summary>
        internal override bool CopyDeployment
        {
            get
            {
                bool result;
                if (handlerInstance.Count <= 0)
                {
                    result = false;
                }
                else
                {
                    result = (this.handlerInstance[this.handlerInstance.Count - 1].DisconnectQueue == ClientSettings.handlerInstance);
                }
                return result;
            }
        }

        /// <summary>
        /// Returns a new, empty ViewContext, where the base version returns null.
        /// </summary>
        internal override DialogTree AddPlugin()
        {
            return new ViewContext();
        }

        /// <summary>
        /// Segments with DisconnectMenuItem 0 are appended. A non-zero segment that follows a zero
        /// segment, or comes first, is appended and its index recorded. Each later non-zero segment
        /// in the same run is inserted at that index. Example: A(0), B(1), C(1), D(0) gives [A, C,
        /// B, D], so a run of non-zero segments ends up reversed.
        /// </summary>
        internal override void ExitDockingPane(SolutionFactory segment)
        {
            if (segment.DisconnectMenuItem == 0)
            {
                handlerInstance.Add(segment);
            }
            else
            {
                if (wrapperCollection == null || wrapperCollection.DisconnectMenuItem == 0)
                {
                    handlerInstance.Add(segment);
                    pathInitialized = handlerInstance.Count - 1;
                }
                else
                {
                    handlerInstance.Insert(pathInitialized, segment);
                }
            }
            // Recorded after placement so the next call can tell whether it continues a run of
            // non-zero segments.
            wrapperCollection = segment;
        }
    }

    internal class DialogTree : MivaFen.Graphics.Text.PdfTextLine
    {
        /// <summary>
        /// Ordered segments of the line; every width and write loop walks this list.
        /// </summary>
        protected List<SolutionFactory> handlerInstance;

        /// <summary>
        /// Last segment passed to ExitDockingPane, or null before the first one.
        /// </summary>
        protected SolutionFactory wrapperCollection;

        /// <summary>
        /// Index where ViewContext inserts the current run of non-zero segments; -1 until a run
        /// starts.
        /// </summary>
        protected int pathInitialized;

        internal DialogTree() : base(null)
        {
            this.handlerInstance = new List<SolutionFactory>();
            wrapperCollection = null;
            pathInitialized = -1;
        }

        /// <summary>
        /// Sums AddPlugin(false) over all segments, including trailing ones that FindXmlFile
        /// excludes.
        /// </summary>
        internal override double CleanAspect
        {
            get
            {
                double width = 0.0;
                for (int i = 0; i < this.handlerInstance.Count; i++)
                {
                    width += handlerInstance[i].AddPlugin(false);
                }
                return width;
            }
        }

        /// <summary>
        /// True when some segment between CheckGroup and FindXmlFile has CloneFunction set.
        /// Trailing such segments are already cut off by FindXmlFile, so only earlier ones count.
        /// </summary>
        internal override bool UnregisterNetwork
        {
            get
            {
                int last = FindXmlFile;
                int i = CheckGroup;
                while (i <= last)
                {
                    if (handlerInstance[i].CloneFunction)
                    {
                        return true;
                    }
                    i++;
                }
                return false;
            }
        }

        internal virtual int CheckGroup
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Index of the last segment whose CloneFunction is false, skipping trailing ones; -1 when
        /// the list is empty or every segment has it set.
        /// </summary>
        internal virtual int FindXmlFile
        {
            get
            {
                int last = handlerInstance.Count - 1;
                while (last >= 0 && handlerInstance[last].CloneFunction)
                {
                    last--;
                }
                return last;
            }
        }

        internal override double FormatDomain
        {
            get
            {
                // FindXmlFile already lands on a segment without CloneFunction, or on -1, so this
                // loop does not move i. The sum covers the segments up to the last one without
                // CloneFunction.
                int i = FindXmlFile;
                while (i >= 0 && handlerInstance[i].CloneFunction)
                {
                    i--;
                }
                double width = 0.0;
                for (int j = 0; j <= i; j++)
                {
                    width += handlerInstance[j].AddPlugin(false);
                }
                return width;
            }
        }

        internal virtual DialogTree AddPlugin()
        {
            return null;
        }

        internal virtual void ExitDockingPane(SolutionFactory segment)
        {
            handlerInstance.Add(segment);
        }

        /// <summary>
        /// Writes segments from CheckGroup to FindXmlFile, skipping those whose DisconnectQueue
        /// equals ClientSettings.handlerInstance. When justifying, it adds extra spacing after each
        /// written CloneFunction segment. At the end it calls EditDirectory with the negated total
        /// advance, so the net offset passed for the line is zero.
        /// </summary>
        internal override void AddMenu(Stream stream, byte[] prefix, byte[] suffix, double justifyWidth)
        {
            double spacing = 0.0;
            int first = CheckGroup;
            int last = FindXmlFile;
            if (justifyWidth > 0.0)
            {
                int spaceCount = 0;
                double textWidth = 0.0;
                // Only segments that will actually be written count toward the CloneFunction count
                // and the natural width.
                for (int i = first; i <= last; i++)
                {
                    if (handlerInstance[i].DisconnectQueue != ClientSettings.handlerInstance)
                    {
                        if (handlerInstance[i].CloneFunction)
                        {
                            spaceCount++;
                        }
                        textWidth += handlerInstance[i].AddPlugin(true);
                    }
                }
                if (spaceCount > 0)
                {
                    // Example: justifyWidth 100, textWidth 80 and 2 CloneFunction segments give a
                    // spacing of 10. Setting justifyWidth to 0 stops segments from also justifying
                    // themselves. With no such segments, justifyWidth passes through to each
                    // segment unchanged.
                    spacing = (justifyWidth - textWidth) / spaceCount;
                    justifyWidth = 0.0;
                }
            }
            double offset = 0.0;
            for (int j = first; j <= last; j++)
            {
                if (handlerInstance[j].DisconnectQueue != ClientSettings.handlerInstance)
                {
                    handlerInstance[j].CheckGroup(stream, prefix, suffix, justifyWidth);
                    offset += handlerInstance[j].AddPlugin(true);
                    // Spacing that is zero or negative (text wider than justifyWidth) adds no
                    // displacement, so text that is too wide is not compressed.
                    if (handlerInstance[j].CloneFunction && spacing > 0.0)
                    {
                        EditorConverter.EditDirectory(stream, spacing, 0.0);
                        offset += spacing;
                    }
                }
            }
            // Undoes the total horizontal advance, text plus spacing, so the caller's starting
            // position is restored.
            EditorConverter.EditDirectory(stream, -offset, 0.0);
        }
    }
}
