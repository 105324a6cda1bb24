/*
 * Holds a font's scalar metrics and bounding box, and builds them from a PDF font dictionary
 * through NavigatePage. NavigatePage picks one of four paths. The first is chosen by the Subtype
 * entry and scales FontBBox and Widths by FontMatrix. The second handles dictionaries with neither
 * DescendantFonts nor FontDescriptor and takes metrics from the MenuItemScope tables. The third
 * reads a FontDescriptor and a Widths array. The fourth follows DescendantFonts and builds an
 * ActionResolver from the W and W2 arrays. The first three build a CommandResolver whose
 * CleanSolution is a 256-entry width table, while ActionResolver overrides the virtual
 * CloneReference, TestAction and ExitActivity hooks with per-code lookups.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents font metrics.
    /// </summary>
    public class PdfFontMetrics
    {
        private string name;
        private double ascent;
        private double descent;
        private double leading;
        private double capHeight;
        private double xHeight;
        private double stemV;
        private double stemH;
        private double averageWidth;
        private double maxWidth;
        /// <summary>
        /// Not a constructor argument: only NavigatePage sets it, from the code-32 entry of the
        /// width table, and otherwise it stays 0.
        /// </summary>
        private double spaceWidth;
        private PdfStandardRectangle boundingBox;
        /// <summary>
        /// Backing field for ListBuilder; NavigatePage sets it to true only on its first branch.
        /// </summary>
        private bool isType3Font;

        // Highest CID value a CIDFont can address.
        private const int MaxCid = 65535;

        /// <summary>
        /// The first four elements of boundingBox are passed in order to PdfStandardRectangle, so
        /// an array with fewer than four elements throws IndexOutOfRangeException; NavigatePage
        /// passes a new double[4] on most paths.
        /// </summary>
        internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
        {
            this.name = name;
            this.ascent = ascent;
            this.descent = descent;
            this.leading = leading;
            this.capHeight = capHeight;
            this.xHeight = xHeight;
            this.stemV = stemV;
            this.stemH = stemH;
            this.averageWidth = averageWidth;
            this.maxWidth = maxWidth;

            this.boundingBox = new PdfStandardRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
        }

        /// <summary>
        /// Copies every value field except spaceWidth and isType3Font, which keep their defaults of
        /// 0 and false in the new instance.
        /// </summary>
        internal PdfFontMetrics(PdfFontMetrics source)
        {
            name = source.name;
            ascent = source.ascent;
            descent = source.descent;
            leading = source.leading;
            capHeight = source.capHeight;
            xHeight = source.xHeight;
            stemV = source.stemV;
            stemH = source.stemH;
            averageWidth = source.averageWidth;
            maxWidth = source.maxWidth;
            boundingBox = source.boundingBox;
        }

        /// <summary>
        /// Font name.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The font ascent.
        /// </summary>
        public double Ascent
        {
            get { return ascent; }
        }

        /// <summary>
        /// The font descent.
        /// </summary>
        public double Descent
        {
            get { return descent; }
        }

        /// <summary>
        /// The font leading.
        /// </summary>
        public double Leading
        {
            get { return leading; }
        }

        /// <summary>
        /// The cap height.
        /// </summary>
        public double CapHeight
        {
            get { return capHeight; }
        }

        /// <summary>
        /// The x height.
        /// </summary>
        public double XHeight
        {
            get { return xHeight; }
        }

        /// <summary>
        /// The vertical stem width. Can be zero if font does not have stem metric.
        /// </summary>
        public double StemV
        {
            get { return stemV; }
        }

        /// <summary>
        /// The horizontal stem width. Can be zero if font does not have stem metric.
        /// </summary>
        public double StemH
        {
            get { return stemH; }
        }

        /// <summary>
        /// Glyph average width.
        /// </summary>
        public double AverageWidth
        {
            get { return averageWidth; }
        }

        /// <summary>
        /// The font max width.
        /// </summary>
        public double MaxWidth
        {
            get { return maxWidth; }
        }

        /// <summary>
        /// The width of ' ' (white space).
        /// </summary>
        public double SpaceWidth
        {
            get { return spaceWidth; }
        }

        /// <summary>
        /// Gets the font bounding box.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get { return boundingBox; }
        }

        /// <summary>
        /// Exposes the isType3Font flag; NavigatePage sets it to true on the branch that scales by
        /// FontMatrix.
        /// </summary>
        internal bool ListBuilder
        {
            get
            {
                return isType3Font;
            }
            set
            {
                isType3Font = value;
            }
        }

        /// <summary>
        /// The base metrics report false; ActionResolver returns true once it holds a
        /// vertical-metrics dictionary.
        /// </summary>
        internal virtual bool ExitActivity
        {
            get { return false; }
        }

        /// <summary>
        /// The base implementation has no per-code widths and returns 0 for every code.
        /// </summary>
        internal virtual int CloneReference(int code)
        {
            return 0;
        }

        /// <summary>
        /// The base implementation returns null for every code; ActionResolver returns per-code
        /// vertical metrics or its defaults.
        /// </summary>
        internal virtual double[] TestAction(int code)
        {
            return null;
        }

        /// <summary>
        /// The encoding maps codes to characters for the standard tables, gates the space width
        /// and, on the DescendantFonts path, is handed to ActionResolver. Returns null when a font
        /// without a descriptor matches no standard name, or when the first descendant font is not
        /// a dictionary.
        /// </summary>
        internal static PdfFontMetrics NavigatePage(PdfCosDictionary fontDictionary, PdfEncoding encoding)
        {
            PdfFontMetrics fontMetrics = null;

            // The name defaults to an empty string and serves both as the metrics name and as the
            // key into the standard-font tables.
            string fontName = fontDictionary.ViewCommand(ClientSettings.CloneDirectory(68775), "");

            // On this branch ascent, descent and cap height start at 750, 0 and 750 until FontBBox
            // overrides them.
            if (fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == ClientSettings.CloneDirectory(70173))
            {
                double ascent = 750;
                double descent = 0;
                double capHeight = 750;
                double scaleX = 1;
                double scaleY = 1;

                PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
                // Only a six-element FontMatrix is used; its elements 0 and 3 are the horizontal
                // and vertical scale, and otherwise both stay 1.
                if (fontMatrix != null && fontMatrix.Length == 6)
                {
                    scaleX = fontMatrix.GetElementAsNumber(0);
                    scaleY = fontMatrix.GetElementAsNumber(3);
                }

                PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

                if (fontBBox != null && fontBBox.Length == 4)
                {
                    double[] bbox = fontBBox.UnregisterSymbol();
                    // The box height in glyph space is converted to thousandths: a box of [0 -200
                    // 1000 800] with a vertical scale of 0.001 gives |800 - (-200)| * 0.001 * 1000
                    // = 1000. Cap height takes the same value.
                    ascent = Math.Abs(bbox[3] - bbox[1]) * scaleY * 1000;
                    capHeight = ascent;
                }

                // The bounding box is passed as a new double[4] rather than as FontBBox, and
                // descent stays 0.
                CommandResolver type3Metrics = new CommandResolver(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                type3Metrics.CleanSolution = new int[256];
                type3Metrics.ListBuilder = true;
                // Without a Widths array, the table MenuItemScope.urlInstance[8] supplies the
                // widths.
                int[] widths = MenuItemScope.urlInstance[8];

                PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

                if (widthsArray != null)
                {
                    widths = new int[widthsArray.Length];
                    double[] widthValues = widthsArray.UnregisterSymbol();

                    for (int i = 0; i < widths.Length; i++)
                    {
                        // Each width is scaled like the ascent and rounded by adding 0.5 before
                        // truncation: 500 at scale 0.001 gives 500.5, stored as 500.
                        widths[i] = (int)(widthValues[i] * scaleX * 1000 + 0.5);
                    }
                }

                // The limits default to 0 and 255, so a dictionary without them maps the widths
                // from code 0.
                int firstChar = fontDictionary.ChangeConnection(ClientSettings.CloneDirectory(68705), 0);
                int lastChar = fontDictionary.ChangeConnection(ClientSettings.CloneDirectory(70186), 255);

                // Codes outside firstChar..lastChar get 500. Inside, code j takes widths[j -
                // firstChar], and codes past the end of the list reuse its last width. With
                // firstChar 32, lastChar 126 and three widths, code 33 takes widths[1] and code
                // 100 takes widths[2]. An empty list leaves in-range entries unwritten.
                for (int j = 0; j < type3Metrics.CleanSolution.Length; j++)
                {
                    if (j < firstChar || j > lastChar)
                    {
                        type3Metrics.CleanSolution[j] = 500;
                        continue;
                    }

                    if (widths.Length != 0)
                    {
                        type3Metrics.CleanSolution[j] = ((j - firstChar < widths.Length) ? widths[j - firstChar] : widths[widths.Length - 1]);
                    }
                }

                fontMetrics = type3Metrics;
            }
            else
            {
                PdfCosDictionary fontDescriptor = null;
                // Whether DescendantFonts is present decides between the simple-font paths and the
                // composite path.
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                if (descendantFonts == null)
                {
                    fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                    if (fontDescriptor == null)
                    {
                        // With no FontDescriptor, the name is looked up in
                        // MenuItemScope.syncObjectHandle. If it is absent there, four further
                        // looked-up names map to indices 0, 4, 8 and 9, and any other name leaves
                        // -1 and a null result.
                        int standardIndex = Array.IndexOf(MenuItemScope.syncObjectHandle, fontName);

                        if (standardIndex == -1)
                        {
                            if (!(fontName == ClientSettings.CloneDirectory(24417)))
                            {
                                if (fontName == ClientSettings.CloneDirectory(70205))
                                {
                                    standardIndex = 4;
                                }
                                else if (fontName == ClientSettings.CloneDirectory(70234))
                                {
                                    standardIndex = 8;
                                }
                                else if (fontName == ClientSettings.CloneDirectory(70257))
                                {
                                    standardIndex = 9;
                                }
                            }
                            else
                            {
                                standardIndex = 0;
                            }
                        }

                        if (standardIndex != -1)
                        {
                            // Ascent, descent, cap height, xHeight, average width and bounding box
                            // come from the MenuItemScope tables at the same index; leading, both
                            // stems and maxWidth are 0.
                            CommandResolver standardMetrics = new CommandResolver(fontName, MenuItemScope.activeColor[standardIndex],
                                MenuItemScope.firstLine[standardIndex], 0, MenuItemScope.propStoreCollection[standardIndex], MenuItemScope.activeNode[standardIndex], 0, 0, MenuItemScope.logCount[standardIndex],
                                0, MenuItemScope.valuesSet[standardIndex]);
                            standardMetrics.CleanSolution = MenuItemScope.urlInstance[standardIndex];

                            // Indices 0 to 7 re-map widths through the encoding. For each code 0
                            // to 255, the first character the encoding yields is looked up in the
                            // map from AllocateCondition. Codes with no character or no entry keep
                            // the table width, and indices 8 and 9 use the table unchanged.
                            if (standardIndex >= 0 && standardIndex < 8)
                            {
                                var glyphWidths = MenuItemScope.AllocateCondition(standardIndex);

                                for (int k = 0; k < 256; k++)
                                {
                                    char[] characters = encoding.FindPlugin(k);

                                    if (characters != null && characters.Length != 0 && glyphWidths.ContainsKey(characters[0]))
                                    {
                                        standardMetrics.CleanSolution[k] = glyphWidths[characters[0]];
                                    }
                                }
                            }

                            fontMetrics = standardMetrics;

                            // spaceWidth is set only when the encoding's EnableAssembly value
                            // equals a looked-up string, taking the code-32 width; otherwise it
                            // stays 0.
                            if (encoding.EnableAssembly == ClientSettings.CloneDirectory(70290))
                            {
                                fontMetrics.spaceWidth = standardMetrics.CleanSolution[32];
                            }
                        }
                    }
                    else
                    {
                        // Descriptor values fall back to 750, -250 and 750. The missing width
                        // falls back to 140 and fills every code outside the limits.
                        double ascent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), 750);
                        double descent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66278), -250);
                        double capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), 750);
                        int missingWidth = fontDescriptor.ChangeConnection(ClientSettings.CloneDirectory(70323), 140);

                        CommandResolver simpleMetrics = new CommandResolver(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        simpleMetrics.CleanSolution = new int[256];
                        // Widths default to MenuItemScope.urlInstance[0] when there is no Widths
                        // array; the integers from InsertEmulator are used unscaled.
                        int[] widths = MenuItemScope.urlInstance[0];

                        PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

                        if (widthsArray != null)
                        {
                            widths = widthsArray.InsertEmulator();
                        }

                        int firstChar = fontDictionary.ChangeConnection(ClientSettings.CloneDirectory(68705), 0);
                        int lastChar = fontDictionary.ChangeConnection(ClientSettings.CloneDirectory(70186), 255);

                        // Same fill rule as the first branch, with missingWidth in place of 500.
                        for (int l = 0; l < simpleMetrics.CleanSolution.Length; l++)
                        {
                            if (l < firstChar || l > lastChar)
                            {
                                simpleMetrics.CleanSolution[l] = missingWidth;
                                continue;
                            }

                            if (widths.Length != 0)
                            {
                                simpleMetrics.CleanSolution[l] = ((l - firstChar < widths.Length) ? widths[l - firstChar] : widths[widths.Length - 1]);
                            }
                        }

                        fontMetrics = simpleMetrics;

                        // Same EnableAssembly test as the standard-font path, applied to the table
                        // just filled.
                        if (encoding.EnableAssembly == ClientSettings.CloneDirectory(70290))
                        {
                            fontMetrics.spaceWidth = simpleMetrics.CleanSolution[32];
                        }
                    }
                }
                else
                {
                    // Only the first descendant font is used, and it replaces fontDictionary for
                    // the rest of this branch; a non-dictionary element leaves the result null.
                    fontDictionary = (descendantFonts[0] as PdfCosDictionary);

                    if (fontDictionary != null)
                    {
                        double ascent = 750;
                        double descent = -250;
                        double capHeight = 750;

                        fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (fontDescriptor != null)
                        {
                            // Ascent, descent and cap height keep 750, -250 and 750 when the
                            // descendant font has no FontDescriptor.
                            ascent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66263), 750);
                            descent = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66278), -250);
                            capHeight = fontDescriptor.ToggleAssembly(ClientSettings.CloneDirectory(66312), 750);
                        }

                        ActionResolver compositeMetrics = new ActionResolver(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        // The default width for codes absent from W falls back to 1000 when the
                        // descendant dictionary lacks the looked-up key.
                        compositeMetrics.AttachConfig = fontDictionary.ToggleAssembly(ClientSettings.CloneDirectory(70350), 1000);
                        // Assigning the encoding also decides whether ActionResolver halves
                        // default widths.
                        compositeMetrics.ClearServer = encoding;

                        PdfCosArray wArray = fontDictionary[PdfNames.W] as PdfCosArray;

                        // W holds two forms: a start code followed by an array gives consecutive
                        // widths, and start, end, width fills a range. For [1 [500 600] 10 20
                        // 300], codes 1 and 2 get 500 and 600 and codes 10 to 20 get 300. Later
                        // entries overwrite earlier ones for the same code.
                        if (wArray != null)
                        {
                            for (int m = 0; m < wArray.Length; m++)
                            {
                                // An element that is not a number, or a start with no usable
                                // follower, is skipped, and the scan resumes at the next element.
                                PdfCosNumber startNumber = wArray[m] as PdfCosNumber;

                                if (startNumber != null)
                                {
                                    int startCode = (int)startNumber.Value;

                                    if (m + 1 < wArray.Length)
                                    {
                                        PdfCosArray widthList = wArray[m + 1] as PdfCosArray;

                                        if (widthList != null)
                                        {
                                            double[] widthValues = widthList.UnregisterSymbol();

                                            for (int n = 0; n < widthValues.Length; n++)
                                            {
                                                compositeMetrics.CleanSolution[startCode + n] = widthValues[n];
                                            }

                                            // Steps over the consumed array; the loop increment
                                            // then moves past it.
                                            m++;
                                            continue;
                                        }

                                        PdfCosNumber endNumber = wArray[m + 1] as PdfCosNumber;

                                        if (endNumber != null && m + 2 < wArray.Length)
                                        {
                                            PdfCosNumber widthNumber = wArray[m + 2] as PdfCosNumber;

                                            if (widthNumber != null)
                                            {
                                                // The end is capped at MaxCid and the start clamped
                                                // to 0, so a range only writes codes within
                                                // 0..65535, and a start above the end writes
                                                // nothing.
                                                int endCode = (int)Math.Min(endNumber.Value, MaxCid);
                                                double rangeWidth = widthNumber.Value;

                                                for (int code = Math.Max(startCode, 0); code <= endCode; code++)
                                                {
                                                    compositeMetrics.CleanSolution[code] = rangeWidth;
                                                }

                                                // Advances past the end and width only when the
                                                // range was applied; otherwise the next element is
                                                // rescanned as a possible start.
                                                m += 2;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        PdfCosArray w2Array = fontDictionary[PdfNames.W2] as PdfCosArray;

                        // W2 uses the same two forms with three numbers per code; the range form
                        // needs a start, an end and three numbers.
                        if (w2Array != null)
                        {
                            compositeMetrics.SortBuilder = new System.Collections.Generic.Dictionary<int, double[]>();

                            for (int index = 0; index < w2Array.Length; index++)
                            {
                                PdfCosNumber startNumber = w2Array[index] as PdfCosNumber;

                                if (startNumber != null)
                                {
                                    int startCode = (int)startNumber.Value;

                                    if (index + 1 < w2Array.Length)
                                    {
                                        PdfCosArray metricsList = w2Array[index + 1] as PdfCosArray;

                                        if (metricsList != null)
                                        {
                                            double[] metricsValues = metricsList.UnregisterSymbol();

                                            for (int offset = 0; offset < metricsValues.Length; offset += 3)
                                            {
                                                compositeMetrics.SortBuilder[startCode + offset] = new double[3]
                                                {
                                                    metricsValues[offset],
                                                    metricsValues[offset + 1],
                                                    metricsValues[offset + 2]
                                                };
                                            }

                                            index++;
                                            continue;
                                        }

                                        PdfCosNumber endNumber = w2Array[index + 1] as PdfCosNumber;

                                        if (endNumber != null && index + 4 < w2Array.Length)
                                        {
                                            PdfCosNumber heightNumber = w2Array[index + 2] as PdfCosNumber;
                                            PdfCosNumber originXNumber = w2Array[index + 3] as PdfCosNumber;
                                            PdfCosNumber originYNumber = w2Array[index + 4] as PdfCosNumber;

                                            if (heightNumber != null && originXNumber != null && originYNumber != null)
                                            {
                                                int endCode = (int)Math.Min(endNumber.Value, MaxCid);
                                                double height = heightNumber.Value;
                                                double originX = originXNumber.Value;
                                                double originY = originYNumber.Value;

                                                for (int code = Math.Max(startCode, 0); code <= endCode; code++)
                                                {
                                                    compositeMetrics.SortBuilder[code] = new double[3] { height, originX, originY };
                                                }
                                            }

                                            // The four following elements are consumed even when
                                            // one of the three values is not a number, unlike the
                                            // W range form.
                                            index += 4;
                                        }
                                    }
                                }
                            }
                        }
                        else if (encoding.GenerateImage)
                        {
                            // With no W2 but GenerateImage set, an empty dictionary makes
                            // ExitActivity true, so every code gets the default vertical metrics.
                            compositeMetrics.SortBuilder = new System.Collections.Generic.Dictionary<int, double[]>();
                        }

                        fontMetrics = compositeMetrics;
                    }
                }
            }

            // Null unless one of the paths above built metrics.
            return fontMetrics;
        }
    }
}
