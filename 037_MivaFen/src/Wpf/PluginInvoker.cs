/*
 * Represents a fixed-metric composite font whose PDF dictionaries are assembled from rows of
 * DockingPaneProvider tables, chosen by a ControlQueue value. Construction, or a change of
 * PrintDrive, first builds a Type0 font dictionary with one CIDFontType2 descendant.
 * LoadFontMetrics then reads the descriptor back out of that dictionary to create fontMetrics, so
 * the two calls run in that order. Glyph widths are 500 or 1000 units depending on the character
 * code, and line fitting, positioned text and justified text all measure with them. Text is
 * emitted as two bytes per character between opening and closing strings, then encoded to bytes.
 */
using System.Globalization;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    class PluginInvoker : PdfFont
    {
        private ControlQueue fontType;

        internal PluginInvoker(PdfStandardFontFace fontFace, double fontSize)
        {
            // The face's numeric value minus 100 is taken as the ControlQueue value.
            int font = (int)fontFace;
            this.fontType = (ControlQueue)(font - 100);
            Size = fontSize;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        internal PluginInvoker(ControlQueue fontType, double fontSize)
        {
            this.fontType = fontType;
            Size = fontSize;
            cosFont = CreateFontDictionary();
            LoadFontMetrics();
        }

        /// <summary>
        /// Wraps an existing dictionary without setting fontType, so fontType keeps its default
        /// value and UncheckGroup reads table row 0.
        /// </summary>
        internal PluginInvoker(PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;
            LoadFontMetrics();
        }

        internal ControlQueue PrintDrive
        {
            get { return fontType; }
            set
            {
                // Rebuilds the dictionary and reloads fontMetrics only on a real change.
                if (value != fontType)
                {
                    fontType = value;
                    cosFont = CreateFontDictionary();
                    LoadFontMetrics();
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            return ViewXmlFile(charCode);
        }

        /// <summary>
        /// Widths are in thousandths of the font size. 'A' (65) gives 500, so at Size 12 it
        /// advances 6; any code of 256 or more, such as 0x4E00, gives 1000.
        /// </summary>
        internal double ViewXmlFile(char charCode)
        {
            if (charCode < 256)
            {
                return 500d;
            }
            return 1000d;
        }

        private PdfCosDictionaryContainer CreateFontDictionary()
        {
            // Four consecutive ControlQueue values share one table row: values 0 to 3 read row 0
            // and 4 to 7 read row 1. The font name comes from logPosition, indexed by the full
            // value.
            int font = (int)fontType;
            int encodingIndex = font / 4;

            PdfCosDictionary style = new PdfCosDictionary();
            style[PdfNames.Panose] = new PdfCosString(DockingPaneProvider.managerInitialized[encodingIndex][3]);

            PdfCosDictionaryContainer fontDescriptor = new PdfCosDictionaryContainer();
            fontDescriptor[PdfNames.Type] = PdfNames.FontDescriptor;

            fontDescriptor[PdfNames.FontName] = new PdfCosName(DockingPaneProvider.logPosition[font]);
            fontDescriptor[PdfNames.Flags] = new PdfCosNumber(DockingPaneProvider.lockMap[encodingIndex]);
            fontDescriptor[PdfNames.FontBBox] = new PathQueue(DockingPaneProvider.generatorDisposed[encodingIndex]);
            // The nextPath row columns map in order to italic angle, ascent, descent, leading, cap
            // height, x-height, StemV, StemH, average width, maximum width and missing width.
            // UncheckGroup reads column 4, the cap height.
            fontDescriptor[PdfNames.ItalicAngle] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][0]);
            fontDescriptor[PdfNames.Ascent] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][1]);
            fontDescriptor[PdfNames.Descent] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][2]);
            fontDescriptor[PdfNames.Leading] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][3]);
            fontDescriptor[PdfNames.CapHeight] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][4]);
            fontDescriptor[PdfNames.XHeight] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][5]);
            fontDescriptor[PdfNames.StemV] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][6]);
            fontDescriptor[PdfNames.StemH] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][7]);
            fontDescriptor[PdfNames.AvgWidth] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][8]);
            fontDescriptor[PdfNames.MaxWidth] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][9]);
            fontDescriptor[PdfNames.MissingWidth] = new PdfCosNumber(DockingPaneProvider.nextPath[encodingIndex][10]);
            fontDescriptor[PdfNames.Style] = style;

            PdfCosDictionary cidSystemInfo = new PdfCosDictionary();
            cidSystemInfo[PdfNames.Registry] = new PdfCosString(DockingPaneProvider.managerInitialized[encodingIndex][0]);
            cidSystemInfo[PdfNames.Ordering] = new PdfCosString(DockingPaneProvider.managerInitialized[encodingIndex][1]);
            cidSystemInfo[PdfNames.Supplement] = new PathQueue(DockingPaneProvider.managerInitialized[encodingIndex][2]);

            PdfCosDictionaryContainer descendantFonts = new PdfCosDictionaryContainer();
            descendantFonts[PdfNames.Type] = PdfNames.Font;
            descendantFonts[PdfNames.Subtype] = PdfNames.CIDFontType2;
            descendantFonts[PdfNames.BaseFont] = new PdfCosName(DockingPaneProvider.logPosition[font]);
            descendantFonts[PdfNames.CIDSystemInfo] = cidSystemInfo;
            descendantFonts[PdfNames.FontDescriptor] = fontDescriptor;
            descendantFonts[PdfNames.W] = new PathQueue(DockingPaneProvider.firstWindow[encodingIndex]);
            // A DW of 1000 covers any CID not listed in the W array.
            descendantFonts[PdfNames.DW] = new PdfCosNumber(1000d);

            PdfCosDictionaryContainer container = new PdfCosDictionaryContainer()
            {
                [PdfNames.Type] = PdfNames.Font,
                [PdfNames.Subtype] = PdfNames.Type0,
                [PdfNames.Encoding] = new PdfCosName(DockingPaneProvider.pathHeader[encodingIndex]),
                [PdfNames.BaseFont] = new PdfCosName(DockingPaneProvider.logPosition[font])
            };

            // The descendant is wrapped in a one-element array; LoadFontMetrics reads element 0 of
            // this array to find the descriptor.
            PdfCosArray descendantFontsArray = new PdfCosArray();
            descendantFontsArray.Add(descendantFonts);
            container[PdfNames.DescendantFonts] = descendantFontsArray;
            return container;
        }

        private void LoadFontMetrics()
        {
            // Expects the layout that CreateFontDictionary builds: a DescendantFonts array whose
            // first element holds a FontDescriptor dictionary.
            PdfCosDictionary fontDescriptor = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;

            // The looked-up name string has its first character dropped before ProcessAssistant
            // turns it into fontName.
            string fontName = SelectionLayout.ProcessAssistant(fontDescriptor.ReduceStore(FunctionContext.SearchEditor(69223), FunctionContext.SearchEditor(202)).Substring(1));
            PdfCosArray fontBBox = fontDescriptor[PdfNames.FontBBox] as PdfCosArray;
            // FontBBox is accepted either as a ready array or as PathQueue text. The text is split
            // on spaces and brackets, so "[-10 -200 1050 900]" yields four numbers; any other
            // token count leaves fontBBox null.
            if (fontBBox == null)
            {
                PathQueue pdfArray = fontDescriptor[PdfNames.FontBBox] as PathQueue;
                if (pdfArray != null)
                {
                    string[] split = pdfArray.RegisterDrive.Split(new char[] { ' ', '[', ']' }, System.StringSplitOptions.RemoveEmptyEntries);
                    if (split.Length == 4)
                    {
                        fontBBox = new PdfCosArray();
                        double doubleVal = 0;
                        for (int i = 0; i < split.Length; i++)
                        {
                            // A token that fails to parse is added as 0, since TryParse sets its
                            // output to 0 on failure.
                            bool success = double.TryParse(split[i], NumberStyles.Float, CultureInfo.InvariantCulture, out doubleVal);
                            fontBBox.Add(new PdfCosNumber(doubleVal));
                        }
                    }
                }
            }
            if (fontBBox == null)
            {
                // Used when the entry is missing or its text does not split into exactly four
                // tokens.
                fontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
            }
            double ascent = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69242), 0);
            double capHeight = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69257), 0);
            double descent = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69274), 0);
            double flags = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69291), 0);
            double italicAngle = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69312), 0);
            double stemV = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69329), 0);
            double stemH = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69342), 0);
            double avgWidth = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69355), 0);
            double maxWidth = fontDescriptor.ClonePane(FunctionContext.SearchEditor(69374), 0);
            fontMetrics = new PdfFontMetrics(fontName, ascent, capHeight, descent, flags, italicAngle, stemV, stemH, avgWidth, maxWidth, fontBBox.AllocateBuilder());
        }

        internal override double UncheckGroup
        {
            get
            {
                // Cap height is taken from the tables rather than the descriptor and scaled to the
                // font size. Size 12 with a table cap height of 700 gives 12 * 700 / 1000 = 8.4.
                int encodingIndex = (int)fontType / 4;
                return Size * DockingPaneProvider.nextPath[encodingIndex][4] / 1000d;
            }
        }

        internal override double CleanContext
        {
            get { return Size; }
        }

        internal override bool OrderContext
        {
            get { return false; }
        }

        /// <summary>
        /// Counts how many leading characters fit in width, using the same 500/1000 widths scaled
        /// by Size / 1000. The loop stops at the first line break or at the first character that
        /// would overflow.
        /// </summary>
        protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
        {
            int length = text.Length;
            int i = 0;
            int cri = 0;
            int lwi = 0;
            int lni = -1;
            double lw = 0;
            int result = 0;
            char[] wss = new char[] { ' ', '\r', '\n' };
            for (; i < length; i++)
            {
                cri = i;
                if (text[i] == ' ')
                {
                    lwi = i;
                }
                if (text[i] == '\r' || text[i] == '\n')
                {
                    lni = i;
                    break;
                }
                double currentWidth = GetCharWidth(text[i]) * Size / 1000;
                if (lw + currentWidth > width)
                {
                    break;
                }
                lw += currentWidth;
            }
            // A stop at a line break counts the break itself, even when it would not fit. For a
            // carriage return followed by a line feed, only the carriage return is counted. For
            // example, "ab", a line feed, then "cd" in ample width returns 3.
            if (lni == i)
            {
                result = lni + 1;
            }
            else
            {
                // Otherwise the result is the index where the loop stopped. At Size 10 each ASCII
                // character is 5 wide, so "ab cd" in width 12 stops at the space and returns 2.
                // Text that fits entirely returns its length, and empty text returns 0.
                if (cri == i || i == length)
                {
                    result = i;
                }
                else
                {
                    if (cri == 0)
                    {
                        if (lwi == 0)
                        {
                            int wsi = text.IndexOfAny(wss, lwi);
                            if (wsi == -1)
                            {
                                result = text.Length;
                            }
                            else
                            {
                                result = wsi + 1;
                            }
                        }
                        else
                        {
                            result = lwi + 1;
                        }
                    }
                    else
                    {
                        result = cri + 1;
                    }
                }
            }
            return result;
        }

        internal override byte[] CleanBuilder(PdfEncoding encoding, string text, double[] positions, bool flag)
        {
            byte[] buffer;
            // Without positions every character goes into one run. Each code is passed to the
            // format string as its high byte and then its low byte, so 0x4E00 becomes 0x4E and
            // 0x00.
            if (positions == null || positions.Length == 0)
            {
                var sb = new StringBuilder(FunctionContext.SearchEditor(25685));

                for (int i = 0; i < text.Length; i++)
                {
                    int code = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(69393), (code >> 8) & 0xFF, code & 0xFF);
                }
                sb.Append(FunctionContext.SearchEditor(25688));
                buffer = encoding.UncheckGroup(sb.ToString());
            }
            else
            {
                var sb = new StringBuilder();

                sb.Append(FunctionContext.SearchEditor(25685));
                // positions[i] is the requested x of character i. The first entry only sets the
                // start and never produces an adjustment.
                double currentX = positions[0];
                double currentCharWidth = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    // Characters past the end of positions get no adjustment and simply follow the
                    // previous one.
                    if (i > 0 && i < positions.Length)
                    {
                        currentCharWidth = Size * GetCharWidth(text[i - 1]) / 1000;
                        double newX = positions[i];
                        if (double.IsNaN(newX))
                        {
                            // NaN keeps the natural advance but still moves currentX, so a later
                            // explicit position is measured from where the text would have
                            // reached.
                            newX = currentX + currentCharWidth;
                        }
                        else
                        {
                            sb.Append(FunctionContext.SearchEditor(25688));
                            // The gap beyond the previous character's natural advance, in
                            // thousandths of Size and negated. Size 10, a previous width of 5,
                            // currentX 0 and newX 7 leave a gap of 2, written as -200. The run is
                            // closed before the number and reopened after it.
                            double advanceWidth = -(newX - currentX - currentCharWidth) * 1000d / Size;
                            sb.AppendFormat(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(69422), advanceWidth);
                            sb.Append(FunctionContext.SearchEditor(25685));
                        }
                        currentX = newX;
                    }
                    int code = text[i];
                    sb.AppendFormat(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(69393), (code >> 8) & 0xFF, code & 0xFF);
                }
                sb.Append(FunctionContext.SearchEditor(25688));
                buffer = encoding.UncheckGroup(sb.ToString());
            }
            return buffer;
        }

        /// <summary>
        /// Justifies text to width by spreading the shortfall over its spaces and inserting the
        /// per-space value before every space character.
        /// </summary>
        internal override byte[] BuildResource(string text, double width, bool flag)
        {
            int sc = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    sc++;
                }
            }
            string additional = "";
            if (sc > 0)
            {
                // Extra space per gap, in thousandths of Size, based on ReduceMenuItem's measure
                // of the text. Width 100, measured 90, 4 spaces and Size 10 give 1000 * 10 / 4 /
                // 10 = 250. A measure beyond width gives a negative value, and text without spaces
                // gets no insert.
                double cw = 1000 * (width - ReduceMenuItem(text)) / sc / Size;
                additional = string.Format(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(69445), cw);
            }

            StringBuilder sb = new StringBuilder(FunctionContext.SearchEditor(25685));
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == ' ')
                {
                    sb.Append(additional);
                }
                int code = text[i];
                sb.AppendFormat(CultureInfo.InvariantCulture, FunctionContext.SearchEditor(69393), (code >> 8) & 0xFF, code & 0xFF);
            }
            sb.Append(FunctionContext.SearchEditor(25688));
            // Encodes with XmlFileSite.ViewXmlFile, not with an encoding passed in by the caller.
            return XmlFileSite.ViewXmlFile.UncheckGroup(sb.ToString());
        }
    }
}
