/*
 * Builds PDF font dictionaries for standard CID faces, measures and encodes text for them, and
 * reads font metrics from AFM streams. TreeNodeInvoker turns a TreeNode face into a Type0 font
 * dictionary with one CIDFontType2 descendant, filled from the MemorySet tables. JoinImage then
 * reads that dictionary back through CosFont into a PdfFontMetrics, so AddEmulator must always run
 * before JoinImage. Text is measured at 500 or 1000 thousandths per code and encoded as two-byte
 * hex strings, with numeric adjustments written between hex segments. OptionsContext answers
 * per-code widths and arrays with fallbacks, and AddinAttribute parses an AFM stream section by
 * section into a WindowToken.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Uwp
{
    /// <summary>
    /// Represents a font. Font can be embedded in pdf file as well as used as system font on pdf rendering device.
    /// </summary>
    internal class TreeNodeInvoker : MivaFen.Graphics.PdfFont
    {
        /// <summary>
        /// Selected face. Its integer value indexes MemorySet.parentLine directly, and the same
        /// value divided by 4 selects the row used in the per-template MemorySet tables.
        /// </summary>
        private TreeNode parentLine;

        /// <summary>
        /// Initializes a new instance based on standard font face.
        /// </summary>
        /// <param name="parentLine">A value that represents standard font face.</param>
        /// <param name="childLock">Font size.</param>
        internal TreeNodeInvoker(MivaFen.Graphics.PdfStandardFontFace parentLine, double childLock)
        {
            // The PdfStandardFontFace value is shifted down by 100 to get the TreeNode value, so
            // face 100 maps to TreeNode 0 and face 105 maps to TreeNode 5.
            int fontface = (int)parentLine;
            this.parentLine = (TreeNode)(fontface - 100);
            this.Size = childLock;
            // AddEmulator has to come first, because JoinImage reads the descendant font and its
            // descriptor out of the dictionary that AddEmulator returns.
            cosFont = AddEmulator();
            JoinImage();
        }

        /// <summary>
        /// Initializes a new instance based on standard font face.
        /// </summary>
        /// <param name="parentLine">A value that represents standard font face.</param>
        /// <param name="childLock">Font size.</param>
        internal TreeNodeInvoker(TreeNode parentLine, double childLock)
        {
            this.parentLine = parentLine;
            this.Size = childLock;
            cosFont = AddEmulator();
            JoinImage();
        }

        /// <summary>
        /// Initializes a new instance based on Cos structure.
        /// </summary>
        internal TreeNodeInvoker(MivaFen.Core.Cos.PdfCosDictionary parentLine)
        {
            // The given dictionary is used as it is and parentLine keeps its default value, which
            // RebuildSymbol and the DisableActivator getter still read. JoinImage expects this
            // dictionary to hold a DescendantFonts array whose first entry has a FontDescriptor
            // dictionary.
            cosFont = parentLine;
            JoinImage();
        }

        /// <summary>
        /// Gets or sets the standard font.
        /// </summary>
        internal TreeNode DisableActivator
        {
            get
            {
                return parentLine;
            }
            set
            {
                // The Cos structures are rebuilt only when the face changes, and the metrics are
                // then read again by JoinImage.
                if (value != parentLine)
                {
                    parentLine = value;
                    cosFont = AddEmulator();
                    JoinImage();
                }
            }
        }

        /// <summary>
        /// When overridden in derived class returns the width of a character.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>Character width.</returns>
        public override double GetCharWidth(char charCode)
        {
            // Widths come from the fixed rule in InsertBitmap. The W array that AddEmulator writes
            // into the descendant font is not consulted here.
            return InsertBitmap(charCode);
        }

        /// <summary>
        /// Returns a width in thousandths of the font size: 500 for codes 0 to 255 and 1000 for any
        /// higher code. At size 12, 'A' is therefore 6 points wide and code 0x4E00 is 12 points
        /// wide.
        /// </summary>
        internal double InsertBitmap(char parentLine)
        {
            if (parentLine < 256)
            {
                return 500;
            }
            else
            {
                return 1000;
            }
        }

        /// <summary>
        /// Generates standard CID font Cos structures.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionaryContainer AddEmulator()
        {
            // fontface indexes the per-face name table. fonttemplate = fontface / 4 picks the row
            // shared by each group of four faces, so faces 0 to 3 use row 0 and face 5 uses row 1.
            int fontface = (int)parentLine;
            int fonttemplate = fontface / 4;

            //create font descriptor cos structure
            string fontDescriptorFontName = MemorySet.parentLine[fontface];
            MivaFen.Core.Cos.PdfCosDictionary fontDescriptorStyle = new MivaFen.Core.Cos.PdfCosDictionary();
            // As the assignments here and below show, positions 0 to 3 of a MemorySet.childLock
            // row supply Registry, Ordering, Supplement and the Panose string.
            fontDescriptorStyle[PdfNames.Panose] = new PdfCosString(MemorySet.childLock[fonttemplate][3]);
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDescriptorDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            fontDescriptorDictionary[PdfNames.Type] = PdfNames.FontDescriptor;
            fontDescriptorDictionary[PdfNames.FontName] = new PdfCosName(fontDescriptorFontName);
            fontDescriptorDictionary[PdfNames.Flags] = new PdfCosNumber(MemorySet.nextName[fonttemplate]);
            // The bounding box is stored as a ComponentSite rather than as a PdfCosArray.
            // JoinImage handles that form by splitting the component's text into numbers.
            fontDescriptorDictionary[PdfNames.FontBBox] = new ComponentSite(MemorySet.nextReason[fonttemplate]);
            // optionsCache rows are read at positions 0 to 10 in this order: ItalicAngle, Ascent,
            // Descent, Leading, CapHeight, XHeight, StemV, StemH, AvgWidth, MaxWidth,
            // MissingWidth. Position 4 is read again by RebuildSymbol.
            fontDescriptorDictionary[PdfNames.ItalicAngle] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][0]);
            fontDescriptorDictionary[PdfNames.Ascent] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][1]);
            fontDescriptorDictionary[PdfNames.Descent] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][2]);
            fontDescriptorDictionary[PdfNames.Leading] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][3]);
            fontDescriptorDictionary[PdfNames.CapHeight] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][4]);
            fontDescriptorDictionary[PdfNames.XHeight] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][5]);
            fontDescriptorDictionary[PdfNames.StemV] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][6]);
            fontDescriptorDictionary[PdfNames.StemH] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][7]);
            fontDescriptorDictionary[PdfNames.AvgWidth] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][8]);
            fontDescriptorDictionary[PdfNames.MaxWidth] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][9]);
            fontDescriptorDictionary[PdfNames.MissingWidth] = new PdfCosNumber(MemorySet.optionsCache[fonttemplate][10]);
            fontDescriptorDictionary[PdfNames.Style] = fontDescriptorStyle;

            //create font CIDSystemInfo structure
            MivaFen.Core.Cos.PdfCosDictionary fontCIDSystemInfo = new MivaFen.Core.Cos.PdfCosDictionary();
            fontCIDSystemInfo[PdfNames.Registry] = new PdfCosString(MemorySet.childLock[fonttemplate][0]);
            fontCIDSystemInfo[PdfNames.Ordering] = new PdfCosString(MemorySet.childLock[fonttemplate][1]);
            fontCIDSystemInfo[PdfNames.Supplement] = new ComponentSite(MemorySet.childLock[fonttemplate][2]);

            //create cid font type
            string fontDescendantFontName = MemorySet.parentLine[fontface];
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDescendantFontDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
            fontDescendantFontDictionary[PdfNames.Type] = PdfNames.Font;
            fontDescendantFontDictionary[PdfNames.Subtype] = PdfNames.CIDFontType2;
            fontDescendantFontDictionary[PdfNames.BaseFont] = new PdfCosName(fontDescendantFontName);
            fontDescendantFontDictionary[PdfNames.CIDSystemInfo] = fontCIDSystemInfo;
            fontDescendantFontDictionary[PdfNames.FontDescriptor] = fontDescriptorDictionary;
            // W comes from MemorySet.filterSet for the template row. DW is fixed at 1000, the
            // width used for codes that W does not list.
            fontDescendantFontDictionary[PdfNames.W] = new ComponentSite(MemorySet.filterSet[fonttemplate]);
            fontDescendantFontDictionary[PdfNames.DW] = new PdfCosNumber(1000);

            // The Type0 parent carries the encoding named in MemorySet.currentUrl for the template
            // row. It refers to its descendant only through the one-entry DescendantFonts array
            // added below.
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(MemorySet.currentUrl[fonttemplate]),
                [PdfNames.BaseFont] = new PdfCosName(fontDescendantFontName)
            };

            MivaFen.Core.Cos.PdfCosArray arrDescendantFonts = new MivaFen.Core.Cos.PdfCosArray();
            arrDescendantFonts.Add(fontDescendantFontDictionary);
            fontDictionary[PdfNames.DescendantFonts] = arrDescendantFonts;

            return fontDictionary;
        }

        /// <summary>
        /// Updates font metrics.
        /// </summary>
        private void JoinImage()
        {
            // Walks from DescendantFonts[0] down to its FontDescriptor. Each step is an "as" cast,
            // so a missing or differently typed level gives null and then fails on the next
            // access.
            MivaFen.Core.Cos.PdfCosArray arrDescendantFonts = CosFont[PdfNames.DescendantFonts] as MivaFen.Core.Cos.PdfCosArray;
            MivaFen.Core.Cos.PdfCosDictionary dicDescendantFont = arrDescendantFonts[0] as MivaFen.Core.Cos.PdfCosDictionary;
            MivaFen.Core.Cos.PdfCosDictionary fontDescriptorDictionary = dicDescendantFont[PdfNames.FontDescriptor] as MivaFen.Core.Cos.PdfCosDictionary;
            // NavigateDialog is given "/" as the fallback. Substring(1) drops the first character,
            // the leading slash of the name value, before the name goes to
            // RegistryTable.OpenCondition.
            string fontName = RegistryTable.OpenCondition(fontDescriptorDictionary.NavigateDialog("/FontName", "/").Substring(1));

            // The box may be stored as a PdfCosArray or, as AddEmulator writes it, as a
            // ComponentSite holding text. The text form is converted into an array below.
            MivaFen.Core.Cos.PdfCosArray fontBBox = fontDescriptorDictionary[PdfNames.FontBBox] as MivaFen.Core.Cos.PdfCosArray;
            if (fontBBox == null)
            {
                ComponentSite fontBBoxString = fontDescriptorDictionary[PdfNames.FontBBox] as ComponentSite;
                if (fontBBoxString != null)
                {
                    // Splitting on spaces and brackets with empty entries removed turns "[-100
                    // -200 1000 900]" into the four tokens -100, -200, 1000 and 900.
                    string[] values = fontBBoxString.FormatComponent.Split(new[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
                    // Only a text with exactly four tokens is used. Any other count leaves
                    // fontBBox null, which then takes the default box below.
                    if (values.Length == 4)
                    {
                        fontBBox = new MivaFen.Core.Cos.PdfCosArray();
                        double value = 0;
                        for (int index = 0; index < values.Length; index++)
                        {
                            // Each token is parsed with the invariant culture. A token that fails
                            // to parse is added as 0, because TryParse sets its out value to 0 on
                            // failure.
                            bool result = double.TryParse(values[index], System.Globalization.NumberStyles.Float, CultureInfo.InvariantCulture, out value);
                            fontBBox.Add(new PdfCosNumber(value));
                        }
                    }
                }
            }

            if (fontBBox == null)
            {
                // Default box of 0 0 1000 1000, used when neither form yields a bounding box.
                fontBBox = new MivaFen.Core.Cos.PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }

            double ascent = fontDescriptorDictionary.ExtractXmlFile("/Ascent", 0);
            double descent = fontDescriptorDictionary.ExtractXmlFile("/Descent", 0);
            double leading = fontDescriptorDictionary.ExtractXmlFile("/Leading", 0);
            double capHeight = fontDescriptorDictionary.ExtractXmlFile("/CapHeight", 0);
            double xHeight = fontDescriptorDictionary.ExtractXmlFile("/XHeight", 0);
            double stemV = fontDescriptorDictionary.ExtractXmlFile("/StemV", 0);
            double stemH = fontDescriptorDictionary.ExtractXmlFile("/StemH", 0);
            double avgWidth = fontDescriptorDictionary.ExtractXmlFile("/AvgWidth", 0);
            double maxWidth = fontDescriptorDictionary.ExtractXmlFile("/MaxWidth", 0);

            // MissingWidth and ItalicAngle, although written by AddEmulator, are not read back
            // here. The metrics receive the name, nine descriptor values and the bounding box.
            fontMetrics = new MivaFen.Graphics.PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.NavigateBookmark());
        }

        /// <summary>
        /// Scales position 4 of the template row, the column AddEmulator writes as CapHeight, by
        /// the font size. A CapHeight of 700 at size 10 gives 700 * 10 / 1000 = 7.
        /// </summary>
        internal override double RebuildSymbol
        {
            get
            {
                int fonttype = (int)parentLine;
                int fonttemplate = fonttype / 4;
                double fontSize = Size * MemorySet.optionsCache[fonttemplate][4] / 1000.0d;
                return fontSize;
            }
        }

        internal override double FreeReference
        {
            get
            {
                // Returns the font size unchanged, with no scaling.
                return Size;
            }
        }

        internal override bool CleanXmlFile
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returns how many characters from the start of text fit on one line of the given width. A
        /// CR or LF ends the line first. Otherwise the line stops at the first character that would
        /// overflow, or at the end of the text. The count includes a line break character the line
        /// ends on, so the returned value is where the next line starts.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, MivaFen.Graphics.PdfStringLayoutOptions slo)
        {
            int textLength = text.Length;

            int index = 0;
            int prevWordEnd = 0;
            int breakIndex = 0;
            // Stays -1 unless the loop stops on CR or LF; only in that case can it equal index
            // once the loop has ended.
            int actualBreakIndex = -1;

            double cw;
            double twidth = 0.0;
            int splitIndex = 0;

            char[] seps = { ' ', '\r', '\n' };

            while (index < textLength)
            {
                // prevWordEnd equals index when the loop exits by break, so a width break after at
                // least one character splits there; only an overflow of the first character reaches
                // the separator search below.
                prevWordEnd = index;

                if (text[index] == ' ')
                    breakIndex = index;

                if (text[index] == '\r' || text[index] == '\n')
                {
                    actualBreakIndex = index;
                    break;
                }

                // Width in points of one character, taken as thousandths of the size. For example,
                // 500 * 12 / 1000 = 6.
                cw = (this.GetCharWidth(text[index]) * this.Size) / 1000.0d;

                // Stops before the character that would overflow, so the fitted width does not
                // exceed width except in the first-character case handled below.
                if (twidth + cw > width)
                    break;

                twidth += cw;
                ++index;
            }

            // Ending on CR or LF counts that character. "ab\ncd" with ample width returns 3, and a
            // text that starts with LF returns 1.
            if (actualBreakIndex == index)
            {
                splitIndex = actualBreakIndex + 1;
            }
            else if ((prevWordEnd == index && index > 0) || index == textLength)
            {
                // Covers a width stop after at least one character and the case where all the text
                // fits. For "abcdef" at size 10 (5 points each) and width 12, the loop stops at
                // index 2 and 2 is returned. An empty text returns 0.
                splitIndex = index;
            }
            else if (prevWordEnd == 0)
            {
                if (breakIndex == 0)
                {
                    // Reached when even the first character overflows. The first word is then
                    // returned whole together with the separator after it, so "Hello world" gives
                    // 6; with no separator the full length is returned.
                    int ind = text.IndexOfAny(seps, breakIndex);
                    if (ind == -1)
                    {
                        splitIndex = text.Length;
                    }
                    else
                    {
                        splitIndex = ind + 1;
                    }
                }
                else
                {
                    splitIndex = breakIndex + 1;
                }
            }
            else
            {
                splitIndex = prevWordEnd + 1;
            }

            return splitIndex;
        }

        /// <summary>
        /// Writes each char of childLock as two bytes, high byte first, in a hex string that goes
        /// to the encoding's RebuildSymbol. With no positions the text becomes one hex string, so
        /// "A" becomes &lt;0041&gt;.
        /// </summary>
        internal override byte[] GenerateAddin(MivaFen.Core.Encodings.PdfEncoding parentLine, string childLock, double[] currentUrl, bool filterSet)
        {
            byte[] result;

            if (currentUrl == null || currentUrl.Length == 0)
            {
                StringBuilder stringBuilder = new StringBuilder("<");

                for (int i = 0; i < childLock.Length; i++)
                {
                    int ich = (int)childLock[i];
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ich >> 8) & 0xFF, ich & 0xFF);
                }

                stringBuilder.Append(">");
                result = parentLine.RebuildSymbol(stringBuilder.ToString());
            }
            else
            {
                // Positions in currentUrl are on the same scale as the advance Size * width /
                // 1000. Where a position differs from the previous position plus the previous
                // char's advance, the hex string is closed and the gap is written negated in
                // thousandths of the size. At size 10, "AB" with positions 0 and 7 gives
                // <0041>-200<0042>.
                StringBuilder stringBuilder = new StringBuilder();

                stringBuilder.Append("<");

                double curPosition = currentUrl[0];
                double prevPosition, charWidth = 0;

                for (int i = 0; i < childLock.Length; i++)
                {
                    // Chars at or beyond currentUrl's length get no adjustment, and the running
                    // position no longer updates for them.
                    if (i > 0 && i < currentUrl.Length)
                    {
                        charWidth = Size * this.GetCharWidth(childLock[i - 1]) / 1000.0d;

                        prevPosition = currentUrl[i];

                        // NaN means this char has no position. The running position advances by
                        // the previous char's width and no adjustment is written. Any other value
                        // splits the string, even when there is no gap.
                        if (double.IsNaN(prevPosition))
                        {
                            prevPosition = curPosition + charWidth;
                        }
                        else
                        {
                            stringBuilder.Append(">");

                            double kerning = -((prevPosition - curPosition - charWidth) * 1000) / Size;
                            // Written with up to five decimals and the invariant culture, so the
                            // decimal separator is a dot.
                            stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:0.#####}", kerning);

                            stringBuilder.Append("<");
                        }

                        curPosition = prevPosition;
                    }

                    int ich = (int)childLock[i];
                    stringBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ich >> 8) & 0xFF, ich & 0xFF);
                }

                stringBuilder.Append(">");

                result = parentLine.RebuildSymbol(stringBuilder.ToString());
            }

            return result;
        }

        /// <summary>
        /// Spreads the difference between the target width childLock and JoinTextFile's value for
        /// the text evenly over the spaces. The share is written as a negated adjustment just
        /// before each space's hex code. Width 100, measured 90, two spaces and size 10 give 1000 *
        /// 10 / 2 / 10 = 500, so "&gt;-500&lt;" appears before each space. Text without spaces is
        /// written with no adjustments.
        /// </summary>
        internal override byte[] RegisterAssistant(string parentLine, double childLock, bool currentUrl)
        {
            int spaceCount = 0;

            for (int i = 0; i < parentLine.Length; i++)
            {
                if (parentLine[i] == ' ')
                {
                    ++spaceCount;
                }
            }

            string strAt = "";

            if (spaceCount > 0)
            {
                double widthRemained = 1000 * (childLock - JoinTextFile(parentLine)) / spaceCount / this.Size;

                strAt = string.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", widthRemained);
            }

            StringBuilder textConstruct = new StringBuilder("<");

            for (int i = 0; i < parentLine.Length; i++)
            {
                if (parentLine[i] == ' ')
                {
                    textConstruct.Append(strAt);
                }

                int ich = (int)parentLine[i];
                textConstruct.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (ich >> 8) & 0xFF, ich & 0xFF);
            }

            textConstruct.Append(">");

            // Encodes through StubContext.InsertBitmap, not through an encoding passed by the
            // caller.
            return StubContext.InsertBitmap.RebuildSymbol(textConstruct.ToString());
        }
    }

    /// <summary>
    /// Font metrics backed by per-code widths and per-code arrays, with a fallback for each. A
    /// width missing from CheckNode takes JoinTextFile's value, halved for some codes when the
    /// encoding is a ConditionEventArgs.
    /// </summary>
    internal class OptionsContext : MivaFen.Graphics.PdfFontMetrics
    {
        /// <summary>
        /// Per-code widths read by CleanXmlFile. CheckNode can replace the whole dictionary.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, double> optionsCollection;
        /// <summary>
        /// Per-code arrays read by GenerateAddin. This stays null until ViewRegistry is set, and
        /// FreeReference reports whether it has been.
        /// </summary>
        private System.Collections.Generic.Dictionary<int, double[]> colorEnabled;
        /// <summary>
        /// Set only by the ViewPartition setter. It is true when the encoding is a
        /// ConditionEventArgs, and it enables halving of the default width.
        /// </summary>
        private bool logCollection;
        private MivaFen.Core.Encodings.PdfEncoding optionsInstance;
        /// <summary>
        /// Width returned for codes that have no entry in optionsCollection.
        /// </summary>
        private double generatorToken;
        private double[] currentNode;

        /// <summary>
        /// Passes every metric to the base unchanged. The width dictionary starts empty, so every
        /// code takes the default width until entries are added or CheckNode is replaced.
        /// </summary>
        internal OptionsContext(string parentLine, double childLock, double currentUrl,
            double filterSet, double nextName, double nextReason, double optionsCache,
            double managerCollection, double lineID, double captionLength, double[] reasonPosition)
            : base(parentLine, childLock, currentUrl, filterSet, nextName, nextReason,
                  optionsCache, managerCollection, lineID, captionLength, reasonPosition)
        {
            optionsCollection = new System.Collections.Generic.Dictionary<int, double>();
            logCollection = false;

            // Array returned by GenerateAddin for codes not listed in colorEnabled, until
            // DisableActivator replaces it.
            currentNode = new double[] { -1000, 500, 880 };
        }

        internal override bool FreeReference
        {
            get
            {
                // True once ViewRegistry has been given a dictionary. Before that, GenerateAddin
                // cannot look anything up.
                return colorEnabled != null;
            }
        }

        internal System.Collections.Generic.Dictionary<int, double> CheckNode
        {
            get
            {
                return optionsCollection;
            }
            set
            {
                optionsCollection = value;
            }
        }

        internal System.Collections.Generic.Dictionary<int, double[]> ViewRegistry
        {
            get
            {
                return colorEnabled;
            }
            set
            {
                colorEnabled = value;
            }
        }

        internal MivaFen.Core.Encodings.PdfEncoding ViewPartition
        {
            get
            {
                return optionsInstance;
            }
            set
            {
                optionsInstance = value;
                // The flag is recomputed on every set, so replacing the encoding also switches
                // halving on or off.
                logCollection = optionsInstance is ConditionEventArgs;
            }
        }

        internal double JoinTextFile
        {
            get
            {
                return generatorToken;
            }
            set
            {
                generatorToken = value;
            }
        }

        internal double[] DisableActivator
        {
            get
            {
                return currentNode;
            }
            set
            {
                currentNode = value;
            }
        }

        internal override int CleanXmlFile(int parentLine)
        {
            double result = 0;

            // A listed code always wins, and only a missing code takes the default. With a default
            // of 1000 and a ConditionEventArgs encoding, codes 65 and 200 get 500 while code 150
            // keeps 1000.
            if (!optionsCollection.TryGetValue(parentLine, out result))
            {
                result = generatorToken;

                if (logCollection)
                {
                    if (parentLine < 128 || (parentLine >= 161 && parentLine <= 223))
                    {
                        result /= 2;
                    }
                }
            }

            // The cast truncates toward zero, so a default of 999 that is halved to 499.5 becomes
            // 499.
            return (int)result;
        }

        internal override double[] GenerateAddin(int parentLine)
        {
            double[] result = null;

            // colorEnabled must first be set through ViewRegistry, since calling TryGetValue on a
            // null reference throws.
            if (!colorEnabled.TryGetValue(parentLine, out result))
            {
                result = currentNode;
            }

            return result;
        }
    }

    /// <summary>
    /// Reads font metrics from AFM streams.
    /// </summary>
    internal class AddinAttribute
    {
        /// <summary>
        /// Initializes new instance of the AddinAttribute class.
        /// </summary>
        public AddinAttribute()
        {
        }

        /// <summary>
        /// Reads the AFM stream in three passes over one StreamReader: header keys up to
        /// StartCharMetrics, then character widths up to EndCharMetrics, then lines up to
        /// EndFontMetrics. The first line must start with StartFontMetrics, and each later pass
        /// throws if its end marker is missing.
        /// </summary>
        internal static WindowToken ChangeGroup(Stream parentLine)
        {
            // The reader is not disposed here, so the stream is left open when the method returns
            // or throws.
            StreamReader reader = new StreamReader(parentLine, Encoding.UTF8);
            string line;
            line = reader.ReadLine();

            if (line == null)
                throw new Exception("The AFM stream is empty.");

            if (!line.StartsWith("StartFontMetrics"))
                throw new Exception("The AFM Stream is not valid because it does not starts with StartFontMetrics tag.");

            WindowToken metricsEnumarationHandler = new WindowToken();

            bool charMetricsFound = false;

            do
            {
                line = reader.ReadLine();

                if (line == null)
                    break;

                // Header lines are split on spaces only, so for values such as FullName or
                // FamilyName only the first word is kept.
                string[] tokens = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Lines with fewer than two tokens are skipped, including empty lines.
                if (tokens.Length > 1)
                {
                    string key = tokens[0];
                    switch (key)
                    {
                        case "FontName":
                            metricsEnumarationHandler.CheckNode = tokens[1];
                            break;

                        case "FontBBox":
                            // The four values of FontBBox are parsed with the invariant culture,
                            // since AFM numbers use a dot as decimal separator.
                            metricsEnumarationHandler.JoinImage = new double[]
									{
										double.Parse(tokens[1], CultureInfo.InvariantCulture),
										double.Parse(tokens[2], CultureInfo.InvariantCulture),
										double.Parse(tokens[3], CultureInfo.InvariantCulture),
										double.Parse(tokens[4], CultureInfo.InvariantCulture)
									};
                            break;

                        case "FullName":
                            metricsEnumarationHandler.ViewRegistry = tokens[1];
                            break;

                        case "FamilyName":
                            metricsEnumarationHandler.ViewPartition = tokens[1];
                            break;

                        case "Weight":
                            metricsEnumarationHandler.JoinTextFile = tokens[1];
                            break;

                        case "Ascender":
                            metricsEnumarationHandler.UpdateControl = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "Descender":
                            metricsEnumarationHandler.CleanSymbol = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "StdHW":
                            metricsEnumarationHandler.RemoveBuilder = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "StdVW":
                            metricsEnumarationHandler.LoadPackage = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "EncodingScheme":
                            metricsEnumarationHandler.AddDomain = tokens[1];
                            break;

                        case "CharacterSet":
                            metricsEnumarationHandler.AddEmulator = tokens[1];
                            break;

                        case "CapHeight":
                            metricsEnumarationHandler.DeployIcon = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "XHeight":
                            metricsEnumarationHandler.ListStream = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "UnderlinePosition":
                            metricsEnumarationHandler.FreeTemplate = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "UnderlineThickness":
                            metricsEnumarationHandler.ListVector = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "ItalicAngle":
                            metricsEnumarationHandler.DisableActivator = double.Parse(tokens[1], CultureInfo.InvariantCulture);
                            break;

                        case "IsFixedPitch":
                            // Only the exact lowercase text "true" sets the flag; any other value
                            // clears it.
                            metricsEnumarationHandler.InsertBitmap = tokens[1] == "true";
                            break;

                        case "StartCharMetrics":
                            // The key is recognized only when a value follows it, as in the AFM
                            // form of StartCharMetrics followed by a count. The count itself is
                            // not used.
                            charMetricsFound = true;
                            break;
                    }
                }
            }
            while (!charMetricsFound);

            // Reached only when the stream ends before StartCharMetrics, because otherwise the
            // loop exits with the flag set.
            if (!charMetricsFound)
                throw new Exception("The StartCharMetrics section is missing in AFM stream.");

            bool endCharMetricsFound = false;

            double blankCharWidth = 0;
            double maxCharWidth = 0;
            // minCode starts at 999 and maxCode at 0, so the first counted code replaces both. If
            // no code is counted they stay 999 and 0.
            int minCode = 999;
            int maxCode = 0;

            do
            {
                line = reader.ReadLine();

                if (line == null)
                    break;

                if (line.StartsWith("EndCharMetrics"))
                {
                    endCharMetricsFound = true;
                    break;
                }

                // Splitting on spaces and semicolons turns "C 32 ; WX 250 ; N space ;" into C, 32,
                // WX, 250, N and space. The scan below stops after WX, so later tokens are not
                // read.
                string[] tokens = line.Split(new[] { ' ', ';' }, StringSplitOptions.RemoveEmptyEntries);

                int charCode = 0;
                for (int index = 0; index < tokens.Length; index++)
                {
                    bool breakFlag = false;
                    string key = tokens[index];
                    switch (key)
                    {
                        case "C":
                            charCode = int.Parse(tokens[index + 1]);
                            break;
                        case "WX":
                            metricsEnumarationHandler.TestDockingPane[charCode] = double.Parse(tokens[index + 1], CultureInfo.InvariantCulture);
                            breakFlag = true;
                            break;
                    }

                    if (breakFlag)
                        break;
                }
                // Code -1, which AFM uses for unencoded glyphs, is left out of the blank width,
                // code range and maximum width.
                if (charCode != -1)
                {
                    // The width of code 32, the space, becomes the blank width. It stays 0 if the
                    // stream has no line for code 32.
                    if (charCode == 32)
                        blankCharWidth = metricsEnumarationHandler.TestDockingPane[charCode];

                    if (charCode < minCode)
                        minCode = charCode;

                    if (charCode > maxCode)
                        maxCode = charCode;

                    if (metricsEnumarationHandler.TestDockingPane[charCode] > maxCharWidth)
                        maxCharWidth = metricsEnumarationHandler.TestDockingPane[charCode];
                }
                charCode = -1;
            }
            while (true);

            // The collected blank width, code range and maximum width are stored once the
            // character section ends, before the check for its end marker.
            metricsEnumarationHandler.DeleteWindow = blankCharWidth;
            metricsEnumarationHandler.DeleteTemplate = minCode;
            metricsEnumarationHandler.DisposePath = maxCode;
            metricsEnumarationHandler.ChangeNode = maxCharWidth;

            if (!endCharMetricsFound)
                throw new Exception("The EndCharMetrics section is missing in AFM stream.");

            bool endFontMetricsFound = false;

            // The rest of the stream is only scanned for EndFontMetrics, so any kerning or
            // composite data before that marker is skipped.
            do
            {
                line = reader.ReadLine();

                if (line == null)
                    break;

                if (line.StartsWith("EndFontMetrics"))
                {
                    endFontMetricsFound = true;
                    break;
                }
            }
            while (true);

            if (!endFontMetricsFound)
                throw new Exception("The EndFontMetrics section is missing in AFM stream.");

            return metricsEnumarationHandler;
        }
    }
}
