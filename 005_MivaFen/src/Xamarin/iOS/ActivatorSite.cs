/*
 * Builds and measures a fixed set of composite PDF fonts in which every character is written as a
 * two-byte code. A face number selects rows from the static tables in SelectionManager.
 * CreateFontDictionary turns those rows into a Type0 font dictionary with one CIDFontType2
 * descendant. LoadFontMetrics then reads the descriptor back out of that dictionary into
 * fontMetrics, so the two must run in that order whenever the face changes. Character widths are a
 * flat 500 or 1000, and the line-fitting and text-encoding methods scale them by Size to lay out
 * and emit character runs.
 */
namespace MivaFen.Xamarin.iOS
{
    using System;
    using System.Globalization;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;

    /// <summary>
    /// Represents pdf built-in font with cid (glyph identifier) ability.
    /// </summary>
    internal class ActivatorSite : PdfFont
    {
        /// <summary>
        /// Face selector. Its integer value indexes SelectionManager.sessionCount directly, and
        /// that value divided by four picks the row in every other SelectionManager table. It
        /// therefore has to stay within 0 to 31, matching the 32-entry name table and the 8-row
        /// tables.
        /// </summary>
        private PathTree standardType;

        #region internal ActivatorSite(PdfStandardFontFace standardType, double size)

        /// <summary>
        /// Both face-based constructors build the dictionary before loading metrics, because
        /// LoadFontMetrics reads the descriptor out of cosFont.
        /// </summary>
        internal ActivatorSite(PdfStandardFontFace standardType, double size)
        {
            int standardTypeNumber = (int)standardType;
            // Shifts between the two enumerations by a numeric offset of 100. A
            // PdfStandardFontFace value of 104 becomes face 4, which uses table row 1.
            this.standardType = (PathTree)(standardTypeNumber - 100);
            Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        #endregion

        #region internal ActivatorSite(PathTree standardType, double size)

        internal ActivatorSite(PathTree standardType, double size)
        {
            this.standardType = standardType;
            Size = size;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        #endregion

        #region internal ActivatorSite(PdfCosDictionary cosFont)

        /// <summary>
        /// Wraps an existing dictionary instead of building one. standardType keeps its default
        /// value 0, so BuildSymbol and DetachQueue answer for face 0 until BuildSymbol is set, and
        /// setting it to any other face replaces the wrapped dictionary. The dictionary must
        /// contain DescendantFonts[0].FontDescriptor, or LoadFontMetrics throws
        /// NullReferenceException.
        /// </summary>
        internal ActivatorSite(PdfCosDictionary cosFont)
        {
            this.cosFont = cosFont;
            LoadFontMetrics();
        }

        #endregion

        #region internal PathTree BuildSymbol

        internal PathTree BuildSymbol
        {
            get { return standardType; }

            // The dictionary is rebuilt only when the type actually changes. The metrics are
            // reloaded with it, so fontMetrics describes the new face.
            set
            {
                if (value != standardType)
                {
                    standardType = value;
                    cosFont = CreateFontDictionary();
                    LoadFontMetrics();
                }
            }
        }

        #endregion

        #region public override double GetCharWidth(char charCode)

        public override double GetCharWidth(char charCode)
        {
            return RebuildSelection(charCode);
        }

        #endregion

        #region internal double RebuildSelection(char charCode)

        /// <summary>
        /// Widths are in thousandths of the font size, because callers multiply by Size and divide
        /// by 1000. Any code below 256 is 500 and anything else is 1000, so at Size 10 'A' advances
        /// 5.0 and U+4E2D advances 10.0. No table is consulted, so the face has no effect on width.
        /// </summary>
        internal double RebuildSelection(char charCode)
        {
            if (charCode < 256)
            {
                return 500.0;
            }

            return 1000.0;
        }

        #endregion

        #region private PdfCosDictionaryContainer CreateFontDictionary()

        /// <summary>
        /// Builds the tree bottom-up: the descriptor, then CIDSystemInfo, then the CIDFontType2
        /// descendant, then the Type0 parent, which holds the descendant in a one-element
        /// DescendantFonts array. The name at sessionCount[face] appears three times (FontName and
        /// both BaseFont entries). Every other value comes from row face / 4, so faces 12 to 15 all
        /// share row 3's metrics, encoding and widths.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary()
        {
            int standardTypeNumber = (int)standardType;
            int fontNumber = standardTypeNumber/4;

            var panose = new PdfCosDictionary();
            panose[PdfNames.Panose] =
                new PdfCosString(SelectionManager.activePath[fontNumber][3]);

            var fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptor[PdfNames.FontName] = new PdfCosName(SelectionManager.sessionCount[standardTypeNumber]);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(SelectionManager.optionsCollection[fontNumber]);
            // FontBBox is stored as an AssemblyProvider wrapping table text rather than as a
            // PdfCosArray, which is why LoadFontMetrics has a text-parsing path for it.
            fontDescriptor[PdfNames.FontBBox] = new AssemblyProvider(SelectionManager.parentFilter[fontNumber]);
            // logToken columns map in order: 0 ItalicAngle, 1 Ascent, 2 Descent, 3 Leading, 4
            // CapHeight, 5 XHeight, 6 StemV, 7 StemH, 8 AvgWidth, 9 MaxWidth, 10 MissingWidth.
            // Every row in SelectionManager must keep all eleven columns in this order.
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(SelectionManager.logToken[fontNumber][0]);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(SelectionManager.logToken[fontNumber][1]);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(SelectionManager.logToken[fontNumber][2]);
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber(SelectionManager.logToken[fontNumber][3]);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(SelectionManager.logToken[fontNumber][4]);
            fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(SelectionManager.logToken[fontNumber][5]);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(SelectionManager.logToken[fontNumber][6]);
            fontDescriptor[PdfNames.StemH] = new PdfCosNumber(SelectionManager.logToken[fontNumber][7]);
            fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(SelectionManager.logToken[fontNumber][8]);
            fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(SelectionManager.logToken[fontNumber][9]);
            fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(SelectionManager.logToken[fontNumber][10]);
            fontDescriptor[PdfNames.Style] = panose;

            var cidSystemInfo = new PdfCosDictionary();
            cidSystemInfo[PdfNames.Registry] =
                new PdfCosString(SelectionManager.activePath[fontNumber][0]);
            cidSystemInfo[PdfNames.Ordering] =
                new PdfCosString(SelectionManager.activePath[fontNumber][1]);
            // Supplement is likewise stored as table text wrapped in AssemblyProvider, not as a
            // number object.
            cidSystemInfo[PdfNames.Supplement] =
                new AssemblyProvider(SelectionManager.activePath[fontNumber][2]);

            var simpleFont = new PdfCosDictionaryContainer();
            simpleFont[PdfNames.Type] = PdfNames.Font;
            simpleFont[PdfNames.Subtype] = PdfNames.CIDFontType2;
            simpleFont[PdfNames.BaseFont] = new PdfCosName(SelectionManager.sessionCount[standardTypeNumber]);
            simpleFont[PdfNames.CIDSystemInfo] = cidSystemInfo;
            simpleFont[PdfNames.FontDescriptor] = fontDescriptor;
            // The W entry takes its text from the parentQuery row. DW sets 1000 as the width for
            // any code that W does not list.
            simpleFont[PdfNames.W] = new AssemblyProvider(SelectionManager.parentQuery[fontNumber]);
            simpleFont[PdfNames.DW] = new PdfCosNumber(1000.0);

            var type0Font = new PdfCosDictionaryContainer
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(SelectionManager.filterInitialized[fontNumber]),
                [PdfNames.BaseFont] = new PdfCosName(SelectionManager.sessionCount[standardTypeNumber])
            };

            var array = new PdfCosArray();
            array.Add(simpleFont);
            type0Font[PdfNames.DescendantFonts] = array;

            return type0Font;
        }

        #endregion

        #region private void LoadFontMetrics()

        /// <summary>
        /// Rebuilds fontMetrics from whatever descriptor cosFont currently holds, so it works for a
        /// dictionary passed to the third constructor as well as for one built here. Each numeric
        /// entry falls back to 0 when it is absent, which is the second argument of GenerateAddin.
        /// </summary>
        private void LoadFontMetrics()
        {
            var fontDescriptor =
                ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as
                    PdfCosDictionary;

            // The looked-up string loses its first character before conversion, so the stored
            // value needs at least one character; otherwise Substring throws
            // ArgumentOutOfRangeException.
            string flag = TeltanexConverter.BatchBuildAction(
                fontDescriptor.BatchBuildMenuItem(PaneToken.SplitClient(66375), PaneToken.SplitClient(131))
                              .Substring(1));
            var fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;

            // The box may arrive as a real array or, as CreateFontDictionary stores it, as text.
            // Text is split on spaces and square brackets, so "[0 -200 1000 900]" yields four
            // tokens.
            if (fontBBox == null)
            {
                var bboxText = fontDescriptor[PdfNames.FontBBox] as AssemblyProvider;

                if (bboxText != null)
                {
                    string[] numbers =
                        bboxText.SelectDockingPane.Split(new[] { ' ', '[', ']' },
                                                         StringSplitOptions.RemoveEmptyEntries);

                    // Only exactly four tokens become an array; any other count leaves fontBBox
                    // null for the default below. A token that fails to parse becomes 0, because
                    // TryParse sets its out value to 0 on failure. InvariantCulture keeps '.' as
                    // the decimal point whatever the device culture is.
                    if (numbers.Length == 4)
                    {
                        fontBBox = new PdfCosArray();
                        double number = 0;

                        for (int i = 0; i < numbers.Length; i++)
                        {
                            double.TryParse(numbers[i], NumberStyles.Float,
                                            System.Globalization.CultureInfo.InvariantCulture,
                                            out number);
                            fontBBox.Add(new PdfCosNumber(number));
                        }
                    }
                }
            }

            if (fontBBox == null)
            {
                // Last resort for a missing or malformed box: a 1000 by 1000 square starting at
                // the origin.
                fontBBox = new PdfCosArray(new double[] { 0.0, 0.0, 1000.0, 1000.0 });
            }

            double stemV = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66394), 0);
            double stemH = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66409), 0);
            double missingWidth = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66426), 0);
            double flags = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66443), 0);
            double ascent = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66464), 0);
            double leading = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66481), 0);
            double capHeight = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66494), 0);
            double xHeight = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66507), 0);
            double descent = fontDescriptor.GenerateAddin(PaneToken.SplitClient(66526), 0);

            fontMetrics = new PdfFontMetrics(flag, stemV, stemH, missingWidth, flags,
                                            ascent, leading, capHeight, xHeight, descent, fontBBox.SaveTextFile());
        }

        #endregion

        #region internal override double DetachQueue

        /// <summary>
        /// Size scaled by column 4 of the face's logToken row, the value written as CapHeight. For
        /// row 0 at Size 12 this gives 12 * 718 / 1000 = 8.616. It reads the static table, not
        /// fontMetrics, so a wrapped dictionary's own CapHeight is ignored here.
        /// </summary>
        internal override double DetachQueue
        {
            get
            {
                int standardTypeNumber = (int)standardType;
                int fontNumber = standardTypeNumber/4;
                return Size*SelectionManager.logToken[fontNumber][4]/1000.0;
            }
        }

        #endregion

        #region internal override double SplitLine

        /// <summary>
        /// Returns the font size unscaled, unlike DetachQueue, which multiplies it by a table
        /// metric.
        /// </summary>
        internal override double SplitLine
        {
            get { return Size; }
        }

        #endregion

        #region internal override bool BatchBuildReference

        internal override bool BatchBuildReference
        {
            get { return false; }
        }

        #endregion

        #region protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)

        /// <summary>
        /// Returns how many characters of text to consume for one line no wider than width,
        /// measuring each character as GetCharWidth * Size / 1000. The loop stops at the first CR
        /// or LF or at the first character that would overflow, and both stops leave
        /// characterFitIndex equal to index.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int index = 0;
            int characterFitIndex = 0;
            int wordFitIndex = 0;
            int carriageReturnIndex = -1;
            double charWidth;
            double widthOffset = 0.0;
            int jumpIndex = 0;
            char[] whiteSpaches = new[] {' ', '\r', '\n'};

            while (index < length)
            {
                characterFitIndex = index;

                if (text[index] == ' ')
                {
                    wordFitIndex = index;
                }

                // A line break ends the line and the result points one past it, so the break
                // character is consumed: "ab\ncd" returns 3. For "\r\n" only the '\r' is consumed
                // here, and the '\n' is consumed by the following call.
                if (text[index] == '\r' || text[index] == '\n')
                {
                    carriageReturnIndex = index;
                    break;
                }

                charWidth = GetCharWidth(text[index])*Size/1000.0;

                // Overflow stops before the offending character. With Size 10, width 12 and
                // "abcd", 5 + 5 = 10 fits but 'c' would reach 15, so the loop stops at index 2.
                if (widthOffset + charWidth > width)
                {
                    break;
                }

                widthOffset = widthOffset + charWidth;

                index++;
            }

            if (carriageReturnIndex == index)
            {
                jumpIndex = carriageReturnIndex + 1;
            }
            else if ((characterFitIndex == index && index > 0) || index == length)
            {
                // After an overflow following at least one fitting character, this returns the
                // count that fit (2 in the example above). Text that fits entirely returns its
                // length, and an empty string returns 0.
                jumpIndex = index;
            }
            else if (characterFitIndex == 0)
            {
                // no more whitespaces left moving to end do not increment jumpindex.
                if (wordFitIndex == 0)
                {
                    // Reached when even the first character is wider than width. Instead of
                    // returning 0, which would make no progress, the result runs through the first
                    // space, CR or LF, or to the end of text. With width 3 at Size 10, "ab cd"
                    // finds the space at 2 and returns 3.
                    int indexOfWhitespace = text.IndexOfAny(whiteSpaches, wordFitIndex);
                    if (indexOfWhitespace == -1)
                    {
                        jumpIndex = text.Length;
                    }
                    else
                    {
                        jumpIndex = indexOfWhitespace + 1;
                    }
                }
                else
                {
                    jumpIndex = wordFitIndex + 1;
                }

            }
            else
            {
                jumpIndex = characterFitIndex + 1;
            }

            return jumpIndex;
        }

        #endregion

        #region internal override byte[] EnableAction(PdfEncoding encoding, string text, double[] itemSize, bool objectUnsupport)

        /// <summary>
        /// Emits text as a run of two-byte codes, high byte then low byte per character, so U+4E2D
        /// passes 0x4E and then 0x2D to the format. The run is bracketed by an opening and a
        /// closing token, and the finished string is turned into bytes through encoding.
        /// </summary>
        internal override byte[] EnableAction(PdfEncoding encoding, string text, double[] itemSize, bool objectUnsupport)
        {
            byte[] result;

            if (itemSize == null || itemSize.Length == 0)
            {
                var sequenceAppend = new System.Text.StringBuilder(PaneToken.SplitClient(26327));

                for (int i = 0; i < text.Length; i++)
                {
                    int charCode = text[i];
                    sequenceAppend.AppendFormat(CultureInfo.InvariantCulture, PaneToken.SplitClient(66545),
                                                (charCode >> 8)&0xFF, charCode&0xFF);
                }

                sequenceAppend.Append(PaneToken.SplitClient(26330));
                result = encoding.DetachQueue(sequenceAppend.ToString());
            }
            else
            {
                var sequenceAppend = new System.Text.StringBuilder();
                sequenceAppend.Append(PaneToken.SplitClient(26327));

                // itemSize[i] is the wanted position of character i, in the same units as Size *
                // width / 1000. Element 0 only sets the starting point.
                double dTranslate = itemSize[0];
                double dTranslateNext = 0.0;
                double dWidth;

                for (int i = 0; i < text.Length; i++)
                {
                    // Characters beyond itemSize.Length get no adjustment and follow their natural
                    // advance. A NaN entry also means natural advance, and that position is
                    // carried forward so the next explicit position is measured from where the
                    // glyph actually lands.
                    if (i > 0 && i < itemSize.Length)
                    {
                        dWidth = Size*GetCharWidth(text[i - 1])/1000.0;

                        dTranslateNext = itemSize[i];

                        if (double.IsNaN(dTranslateNext))
                        {
                            dTranslateNext = dTranslate + dWidth;
                        }
                        else
                        {
                            sequenceAppend.Append(PaneToken.SplitClient(26330));
                            // The run is closed, the gap between the wanted and natural positions
                            // is written in thousandths of Size with its sign flipped, and a new
                            // run opens. Example: Size 10, previous character 500 wide (dWidth 5),
                            // dTranslate 0 and itemSize[1] 7 give pos = -(7 - 0 - 5) * 1000 / 10 =
                            // -200.
                            double pos = -(dTranslateNext - dTranslate - dWidth)*1000.0/Size;
                            sequenceAppend.AppendFormat(CultureInfo.InvariantCulture, PaneToken.SplitClient(66574), pos);
                            sequenceAppend.Append(PaneToken.SplitClient(26327));
                        }

                        dTranslate = dTranslateNext;
                    }

                    int charCode = text[i];
                    sequenceAppend.AppendFormat(CultureInfo.InvariantCulture, PaneToken.SplitClient(66545),
                                                (charCode >> 8)&0xFF, charCode&0xFF);
                }

                sequenceAppend.Append(PaneToken.SplitClient(26330));
                result = encoding.DetachQueue(sequenceAppend.ToString());
            }

            return result;
        }

        #endregion

        /// <summary>
        /// Stretches text to width by inserting one word-spacing value before the code of every
        /// space. Characters are coded two bytes each, as in EnableAction, and the string is
        /// converted through DialogLoader.RebuildSelection rather than through a passed encoding.
        /// </summary>
        internal override byte[] EditVector(string text, double width, bool endsWithWhiteSpace)
        {
            int whiteSpaceCount = 0;
            int index = 0;

            while (index < text.Length)
            {
                if (text[index] == ' ')
                {
                    whiteSpaceCount = whiteSpaceCount + 1;
                }

                index = index + 1;
            }

            string wordSpacingString = "";

            if (whiteSpaceCount > 0)
            {
                // With width 100, OpenView(text) 80, 4 spaces and Size 10, this gives 1000 * 20 /
                // 4 / 10 = 500. It is computed only when at least one space exists, so the count
                // is never a zero divisor, and text without spaces gets nothing inserted.
                double wordSpacingTj = 1000.0*(width - OpenView(text))/whiteSpaceCount/Size;
                wordSpacingString = string.Format(CultureInfo.InvariantCulture, PaneToken.SplitClient(66597), wordSpacingTj);
            }

            var builder = new System.Text.StringBuilder(PaneToken.SplitClient(26327));

            index = 0;

            while (index < text.Length)
            {
                if (text[index] == ' ')
                {
                    builder.Append(wordSpacingString);
                }

                int code = text[index];
                builder.AppendFormat(CultureInfo.InvariantCulture, PaneToken.SplitClient(66545),
                                     (code >> 8)&0xFF, code&0xFF);

                index = index + 1;
            }

            builder.Append(PaneToken.SplitClient(26330));

            return DialogLoader.RebuildSelection.DetachQueue(builder.ToString());
        }
    }
}
