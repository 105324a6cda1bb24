/*
 * Builds per-font metric objects from a PDF font dictionary. CopyPartition picks one of three
 * layouts and fills either a DockingPaneFactory, which has fixed width slots per code, or a
 * SolutionContext, which has width and vertical-metric dictionaries keyed by code; both override
 * the virtual lookups declared here. A dictionary whose Subtype matches one given name is scaled
 * through its FontMatrix and FontBBox. Any other dictionary without DescendantFonts uses either
 * its FontDescriptor with Widths or, lacking a descriptor, built-in ToolbarAttribute rows chosen
 * by font name, while one with DescendantFonts reads W and W2 from its first descendant. Callers
 * then read widths through NavigateForm and, after checking ConnectDeployment, vertical metrics
 * through InsertWindow.
 */
namespace MivaFen.Graphics
{
    using System;
    using System.Collections.Generic;

    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Xamarin.iOS;

    /// <summary>
    /// Specifies font metrics.
    /// </summary>
    public class PdfFontMetrics
    {
        /// <summary>
        /// The largest CID value a CID font can address.
        /// </summary>
        private const int MaxCharCode = 65535;

        /// <summary>
        /// Every field except spaceWidth and fromFontMatrix is set only by the constructors;
        /// spaceWidth is written only inside CopyPartition and otherwise stays 0, and
        /// fromFontMatrix changes only through ViewTreeNode.
        /// </summary>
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
        private double spaceWidth;
        private PdfStandardRectangle boundingBox;
        private bool fromFontMatrix;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFontMetrics"/> class.
        /// </summary>
        /// <param name="name">The name of the font.</param>
        /// <param name="ascent">The ascent, maximum distance above the baseline reached by glyphs.</param>
        /// <param name="descent">The descent, maximum distance below the baseline reached by glyphs.</param>
        /// <param name="leading">The leading, natural line spacing of this font.</param>
        /// <param name="capHeight">The height of glyphs in this font.</param>
        /// <param name="xHeight">The x-height, height of lower case letters.</param>
        /// <param name="stemV">The StemV, vertical stem thickness.</param>
        /// <param name="stemH">The StemH, horizontal stem thickness.</param>
        /// <param name="averageWidth">The average glyph width.</param>
        /// <param name="maxWidth">The maximum glyph width.</param>
        /// <param name="boundingBox">The coordinates of bounding rectangle [left, bottom, right, top].</param>
        internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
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
            // The array needs at least four elements read as left, bottom, right, top; a shorter
            // array throws IndexOutOfRangeException and elements past index 3 are ignored, so
            // CopyPartition passes a fresh four-element array.
            this.boundingBox = new PdfStandardRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfFontMetrics"/> class.
        /// </summary>
        /// <param name="source">The instance.</param>
        internal PdfFontMetrics(PdfFontMetrics source)
        {
            // spaceWidth and fromFontMatrix are not copied, so the new instance starts with
            // SpaceWidth 0 and ViewTreeNode false whatever the source held.
            this.name = source.name;
            this.ascent = source.ascent;
            this.descent = source.descent;
            this.leading = source.leading;
            this.capHeight = source.capHeight;
            this.xHeight = source.xHeight;
            this.stemV = source.stemV;
            this.stemH = source.stemH;
            this.averageWidth = source.averageWidth;
            this.maxWidth = source.maxWidth;
            this.boundingBox = source.boundingBox;
        }

        /// <summary>
        /// Gets the name of the font.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        /// <summary>
        /// Gets the ascent, maximum distance above the baseline reached by glyphs.
        /// </summary>
        public double Ascent
        {
            get
            {
                return this.ascent;
            }
        }

        /// <summary>
        /// Gets the descent, maximum distance below the baseline reached by glyphs.
        /// </summary>
        public double Descent
        {
            get
            {
                return this.descent;
            }
        }

        /// <summary>
        /// Gets the leading, natural line spacing of this font.
        /// </summary>
        public double Leading
        {
            get
            {
                return this.leading;
            }
        }

        /// <summary>
        /// Gets the height of glyphs in this font.
        /// </summary>
        public double CapHeight
        {
            get
            {
                return this.capHeight;
            }
        }

        /// <summary>
        /// Gets the x-height, height of lower case letters.
        /// </summary>
        public double XHeight
        {
            get
            {
                return this.xHeight;
            }
        }

        /// <summary>
        /// Gets the StemV, vertical stem thickness.
        /// </summary>
        public double StemV
        {
            get
            {
                return this.stemV;
            }
        }

        /// <summary>
        /// Gets the StemH, horizontal stem thickness.
        /// </summary>
        public double StemH
        {
            get
            {
                return this.stemH;
            }
        }

        /// <summary>
        /// Gets the average glyph width.
        /// </summary>
        public double AverageWidth
        {
            get
            {
                return this.averageWidth;
            }
        }

        /// <summary>
        /// Gets the maximum glyph width.
        /// </summary>
        public double MaxWidth
        {
            get
            {
                return this.maxWidth;
            }
        }

        /// <summary>
        /// Gets the default width of empty spaces.
        /// </summary>
        public double SpaceWidth
        {
            get
            {
                return this.spaceWidth;
            }
        }

        /// <summary>
        /// Gets the bounding rectangle.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get
            {
                return this.boundingBox;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the metrics were built from a font matrix.
        /// </summary>
        internal bool ViewTreeNode
        {
            // Only the FontMatrix branch of CopyPartition sets this to true; every other path
            // leaves the default false.
            get
            {
                return this.fromFontMatrix;
            }

            set
            {
                this.fromFontMatrix = value;
            }
        }

        /// <summary>
        /// Gets value indicating whether character code is defined.
        /// </summary>
        internal virtual bool ConnectDeployment
        {
            get
            {
                // The base reports no per-code vertical data; SolutionContext overrides this to
                // return true once its vertical-metrics dictionary exists, and InsertWindow on
                // that class relies on that dictionary being non-null.
                return false;
            }
        }

        /// <summary>
        /// Returns the character width for specified character code.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>The character width for specified character code.</returns>
        internal virtual int NavigateForm(int charCode)
        {
            // The base returns 0 for every code; DockingPaneFactory returns its array slot for
            // codes 0 to Length-1 and 0 otherwise, while SolutionContext falls back to its default
            // width for codes absent from its dictionary.
            return 0;
        }

        /// <summary>
        /// Returns the character BBox for specified character code.
        /// </summary>
        /// <param name="charCode">The character code.</param>
        /// <returns>The character BBox for specified character code.</returns>
        internal virtual double[] InsertWindow(int charCode)
        {
            // The base has no per-code vertical metrics and returns null; SolutionContext returns
            // a stored triple or its default triple.
            return null;
        }

        /// <summary>
        /// Reads and returns the font info from font dictionary.
        /// </summary>
        /// <param name="fontDictionary">The font dictionary.</param>
        /// <param name="encoding">The font encoding.</param>
        /// <returns>The font info.</returns>
        internal static PdfFontMetrics CopyPartition(PdfCosDictionary fontDictionary, PdfEncoding encoding)
        {
            // Stays null, and is returned as null, when a dictionary has neither DescendantFonts
            // nor FontDescriptor and its name matches no built-in row, or when the first
            // descendant font is not a dictionary.
            PdfFontMetrics metrics = null;
            // The name is read from the outer dictionary before any reassignment further down, so
            // even the descendant-font branch labels its metrics with this top-level name; a
            // missing key yields an empty string.
            string fontName = fontDictionary.ReplaceContext(SelectionResolver.NavigateProcess(68906), string.Empty);
            if (fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty) == SelectionResolver.NavigateProcess(70304))
            {
                // Defaults used when FontBBox is absent or not four numbers; descent stays 0 in
                // this branch whatever the box holds.
                double ascent = 750d;
                double descent = 0d;
                double capHeight = 750d;
                double scaleX = 1d;
                double scaleY = 1d;

                PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
                if (fontMatrix != null)
                {
                    // Only a six-element matrix is read, taking elements 0 and 3 as the horizontal
                    // and vertical scale; any other length keeps both scales at 1.
                    if (fontMatrix.Length == 6)
                    {
                        scaleX = fontMatrix.GetElementAsNumber(0);
                        scaleY = fontMatrix.GetElementAsNumber(3);
                    }
                }

                PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBox != null && fontBBox.Length == 4)
                {
                    double[] bbox = fontBBox.PublishToolbox();
                    // Ascent is the box height in 1000-unit space: a box [0 -200 1000 800] with a
                    // vertical scale of 0.001 gives |800 - (-200)| * 0.001 * 1000 = 1000, and
                    // capHeight takes the same value.
                    ascent = System.Math.Abs(bbox[3] - bbox[1]) * scaleY * 1000d;
                    capHeight = ascent;
                }

                DockingPaneFactory matrixMetrics = new DockingPaneFactory(fontName, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                // A fresh 256-slot array holds one width per single-byte code; slots the loop
                // below never writes stay 0.
                matrixMetrics.DisposeServer = new int[256];
                matrixMetrics.ViewTreeNode = true;

                // Row 8 of ToolbarAttribute.rootNames supplies the widths when there is no Widths
                // array; it is only read here, because the loop writes into DisposeServer and not
                // into this array.
                int[] widths = ToolbarAttribute.rootNames[8];
                PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
                if (widthsArray != null)
                {
                    widths = new int[widthsArray.Length];
                    double[] widthValues = widthsArray.PublishToolbox();
                    for (int i = 0; i < widths.Length; i++)
                    {
                        // Each width is scaled into 1000-unit space and rounded by adding 0.5
                        // before truncation, which rounds to nearest for non-negative values:
                        // 333.7 with a horizontal scale of 0.001 gives 333.7 + 0.5 = 334.2, stored
                        // as 334.
                        widths[i] = (int)(widthValues[i] * scaleX * 1000d + 0.5);
                    }
                }

                // The first and last code covered by the widths array, defaulting to 0 and 255
                // when their keys are missing.
                int firstChar = fontDictionary.ListActivator(SelectionResolver.NavigateProcess(68836), 0);
                int lastChar = fontDictionary.ListActivator(SelectionResolver.NavigateProcess(70317), 255);

                // Codes outside firstChar..lastChar get 500. Inside the range, index charCode -
                // firstChar is used, and an index past the end repeats the last width. With
                // firstChar 32 and 90 widths, code 32 takes widths[0], code 125 (index 93) takes
                // widths[89], and code 31 gets 500.
                for (int charCode = 0; charCode < matrixMetrics.DisposeServer.Length; charCode++)
                {
                    if (charCode < firstChar || charCode > lastChar)
                    {
                        matrixMetrics.DisposeServer[charCode] = 500;
                    }
                    else if (widths.Length != 0)
                    {
                        matrixMetrics.DisposeServer[charCode] = (charCode - firstChar) < widths.Length ? widths[charCode - firstChar] : widths[widths.Length - 1];
                    }
                }

                metrics = matrixMetrics;
            }
            else
            {
                // Without DescendantFonts the font is treated as single-byte; with them, only the
                // first descendant supplies metrics.
                PdfCosDictionary fontDescriptor = null;
                PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendantFonts == null)
                {
                    fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                    if (fontDescriptor == null)
                    {
                        // Array.IndexOf returns -1 when the name is not in
                        // ToolbarAttribute.nodeInitialized; four further names are then mapped
                        // onto rows 0, 4, 8 and 9, and any other name leaves the index at -1 so no
                        // metrics are built.
                        int standardIndex = System.Array.IndexOf(ToolbarAttribute.nodeInitialized, fontName);
                        if (standardIndex == -1)
                        {
                            if (fontName == SelectionResolver.NavigateProcess(24559))
                            {
                                standardIndex = 0;
                            }
                            else if (fontName == SelectionResolver.NavigateProcess(70336))
                            {
                                standardIndex = 4;
                            }
                            else if (fontName == SelectionResolver.NavigateProcess(70365))
                            {
                                standardIndex = 8;
                            }
                            else if (fontName == SelectionResolver.NavigateProcess(70388))
                            {
                                standardIndex = 9;
                            }
                        }

                        if (standardIndex != -1)
                        {
                            // Ascent, descent, cap height, x-height, average width and bounding
                            // box all come from the same ToolbarAttribute row index as the widths.
                            DockingPaneFactory standardMetrics = new DockingPaneFactory(fontName, ToolbarAttribute.lineHandle[standardIndex], ToolbarAttribute.userDataInstance[standardIndex], 0d, ToolbarAttribute.currentCancel[standardIndex], ToolbarAttribute.generatorID[standardIndex], 0d, 0d, ToolbarAttribute.nodeID[standardIndex], 0d, ToolbarAttribute.reason[standardIndex]);
                            // A copy of the shared row is assigned, so the writes below change only
                            // this font's widths.
                            standardMetrics.DisposeServer = (int[])ToolbarAttribute.rootNames[standardIndex].Clone();
                            // Only rows 0 to 7 have their widths remapped through the encoding;
                            // rows 8 and above keep the cloned row unchanged.
                            if (standardIndex >= 0 && standardIndex < 8)
                            {
                                Dictionary<char, int> charWidths = ToolbarAttribute.DeleteEmulator(standardIndex);
                                for (int charCode = 0; charCode < 256; charCode++)
                                {
                                    // Only the first Unicode character of each code is looked up.
                                    // A code with no mapping, or whose character is not in
                                    // charWidths, keeps the cloned row's width; for example, if
                                    // code 200 maps to a character listed with 556, slot 200
                                    // becomes 556.
                                    char[] unicode = encoding.OrderForm(charCode);
                                    if (unicode != null && unicode.Length != 0)
                                    {
                                        if (charWidths.ContainsKey(unicode[0]))
                                        {
                                            standardMetrics.DisposeServer[charCode] = charWidths[unicode[0]];
                                        }
                                    }
                                }
                            }

                            metrics = standardMetrics;
                            // SpaceWidth is taken from code 32 only when the encoding's
                            // ProcessNetwork equals one given name; otherwise it stays 0.
                            if (encoding.ProcessNetwork == SelectionResolver.NavigateProcess(70421))
                            {
                                metrics.spaceWidth = standardMetrics.DisposeServer[32];
                            }
                        }
                    }
                    else
                    {
                        // Descriptor values override the defaults 750, -250 and 750, and
                        // missingWidth defaults to 140; missingWidth fills every code outside
                        // firstChar..lastChar, where the FontMatrix branch uses 500.
                        double ascent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66394), 750d);
                        double descent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66409), -250d);
                        double capHeight = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66443), 750d);
                        int missingWidth = fontDescriptor.ListActivator(SelectionResolver.NavigateProcess(70454), 140);

                        DockingPaneFactory simpleMetrics = new DockingPaneFactory(fontName, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                        simpleMetrics.DisposeServer = new int[256];

                        // Row 0 of ToolbarAttribute.rootNames supplies the widths when the
                        // dictionary has no Widths array; it is not written to.
                        int[] widths = ToolbarAttribute.rootNames[0];
                        PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
                        if (widthsArray != null)
                        {
                            widths = widthsArray.CheckFunction();
                        }

                        int firstChar = fontDictionary.ListActivator(SelectionResolver.NavigateProcess(68836), 0);
                        int lastChar = fontDictionary.ListActivator(SelectionResolver.NavigateProcess(70317), 255);

                        // Same range mapping as the FontMatrix branch, except out-of-range codes
                        // get missingWidth and the widths are used unscaled; an empty widths array
                        // leaves in-range slots at 0.
                        for (int charCode = 0; charCode < simpleMetrics.DisposeServer.Length; charCode++)
                        {
                            if (charCode < firstChar || charCode > lastChar)
                            {
                                simpleMetrics.DisposeServer[charCode] = missingWidth;
                            }
                            else if (widths.Length != 0)
                            {
                                simpleMetrics.DisposeServer[charCode] = (charCode - firstChar) < widths.Length ? widths[charCode - firstChar] : widths[widths.Length - 1];
                            }
                        }

                        metrics = simpleMetrics;
                        if (encoding.ProcessNetwork == SelectionResolver.NavigateProcess(70421))
                        {
                            metrics.spaceWidth = simpleMetrics.DisposeServer[32];
                        }
                    }
                }
                else
                {
                    // Type0
                    fontDictionary = descendantFonts[0] as PdfCosDictionary;
                    // If the first descendant is not a dictionary, no metrics are built and null
                    // is returned.
                    if (fontDictionary != null)
                    {
                        // Defaults kept when the descendant has no FontDescriptor; each value read
                        // from the descriptor also falls back to the same default when its key is
                        // missing.
                        double ascent = 750d;
                        double descent = -250d;
                        double capHeight = 750d;
                        fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (fontDescriptor != null)
                        {
                            ascent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66394), 750d);
                            descent = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66409), -250d);
                            capHeight = fontDescriptor.UpdateAssistant(SelectionResolver.NavigateProcess(66443), 750d);
                        }

                        // The CID metrics start with an empty width dictionary, so any code not
                        // listed in W falls back to the default width assigned next.
                        SolutionContext cidMetrics = new SolutionContext(fontName, ascent, descent, 0d, capHeight, 0d, 0d, 0d, 0d, 0d, new double[4]);
                        // The default width comes from the descendant dictionary, falling back to
                        // 1000. Assigning SortContext also turns on half widths when the encoding
                        // is a ServerEventArgs, so an unlisted code below 128 or in 161 to 223
                        // then reports 500 for a default of 1000.
                        cidMetrics.ReduceOutline = fontDictionary.UpdateAssistant(SelectionResolver.NavigateProcess(70481), 1000d);
                        cidMetrics.SortContext = encoding;

                        PdfCosArray widthsArray = fontDictionary[PdfNames.W] as PdfCosArray;
                        if (widthsArray != null)
                        {
                            // W mixes two forms: a code followed by an array of consecutive
                            // widths, and first code, last code, width. For [1 [500 600] 10 12
                            // 700], codes 1 and 2 get 500 and 600, and codes 10, 11 and 12 get
                            // 700. Any element that starts neither form is skipped one at a time.
                            for (int i = 0; i < widthsArray.Length; i++)
                            {
                                PdfCosNumber firstNumber = widthsArray[i] as PdfCosNumber;
                                if (firstNumber != null)
                                {
                                    int firstCode = (int)firstNumber.Value;

                                    // array
                                    if (i + 1 < widthsArray.Length)
                                    {
                                        PdfCosArray rangeWidths = widthsArray[i + 1] as PdfCosArray;
                                        if (rangeWidths != null)
                                        {
                                            double[] widthValues = rangeWidths.PublishToolbox();
                                            for (int j = 0; j < widthValues.Length; j++)
                                            {
                                                // Widths are keyed from firstCode upward, one per
                                                // array element; a later W entry for the same code
                                                // overwrites the earlier one.
                                                cidMetrics.DisposeServer[firstCode + j] = widthValues[j];
                                            }

                                            // Together with the loop increment this skips the code
                                            // and its array.
                                            i++;
                                        }
                                        else
                                        {
                                            PdfCosNumber lastNumber = widthsArray[i + 1] as PdfCosNumber;
                                            if (lastNumber != null)
                                            {
                                                // must be c_first c_last w
                                                if (i + 2 < widthsArray.Length)
                                                {
                                                    PdfCosNumber widthNumber = widthsArray[i + 2] as PdfCosNumber;
                                                    if (widthNumber != null)
                                                    {
                                                        // The last code is truncated to int and capped at
                                                        // MaxCharCode, and the start is raised to 0. For
                                                        // 65530 70000 500 only codes 65530 to 65535 get 500,
                                                        // and a last code below the first assigns nothing.
                                                        int lastCode = System.Math.Min((int)lastNumber.Value, MaxCharCode);
                                                        double width = widthNumber.Value;

                                                        for (int code = System.Math.Max(firstCode, 0); code <= lastCode; code++)
                                                        {
                                                            cidMetrics.DisposeServer[code] = width;
                                                        }

                                                        // Together with the loop increment this skips all
                                                        // three numbers of the range entry.
                                                        i += 2;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // optional vertical W metrics
                        PdfCosArray verticalArray = fontDictionary[PdfNames.W2] as PdfCosArray;
                        if (verticalArray != null)
                        {
                            // Creating the dictionary is what makes ConnectDeployment report true
                            // for these metrics.
                            cidMetrics.HideTextFile = new Dictionary<int, double[]>();
                            // W2 uses the same two forms as W but with triples. For [5 [-1000 250
                            // 880] 20 22 -900 500 800], code 5 gets {-1000, 250, 880} and codes 20
                            // to 22 each get {-900, 500, 800}.
                            for (int i = 0; i < verticalArray.Length; i++)
                            {
                                PdfCosNumber firstNumber = verticalArray[i] as PdfCosNumber;
                                if (firstNumber != null)
                                {
                                    int firstCode = (int)firstNumber.Value;

                                    // array
                                    if (i + 1 < verticalArray.Length)
                                    {
                                        PdfCosArray rangeMetrics = verticalArray[i + 1] as PdfCosArray;
                                        if (rangeMetrics != null)
                                        {
                                            double[] metricValues = rangeMetrics.PublishToolbox();
                                            // Each triple belongs to the next code, so the key
                                            // advances by 1 per 3 values; an array whose length is
                                            // not a multiple of 3 goes past its end.
                                            for (int j = 0; j < metricValues.Length; j += 3)
                                            {
                                                cidMetrics.HideTextFile[firstCode + j / 3] = new double[] { metricValues[j], metricValues[j + 1], metricValues[j + 2] };
                                            }

                                            i++;
                                        }
                                        else
                                        {
                                            PdfCosNumber lastNumber = verticalArray[i + 1] as PdfCosNumber;
                                            if (lastNumber != null)
                                            {
                                                // The range form needs all five numbers to be
                                                // present. When any of the last three is not a
                                                // number nothing is stored, but all five elements
                                                // are still skipped.
                                                if (i + 4 < verticalArray.Length)
                                                {
                                                    PdfCosNumber heightNumber = verticalArray[i + 2] as PdfCosNumber;
                                                    PdfCosNumber originXNumber = verticalArray[i + 3] as PdfCosNumber;
                                                    PdfCosNumber originYNumber = verticalArray[i + 4] as PdfCosNumber;
                                                    if (heightNumber != null && originXNumber != null && originYNumber != null)
                                                    {
                                                        // Clamped the same way as the W range: the last code
                                                        // is capped at MaxCharCode and the first is raised
                                                        // to 0.
                                                        int lastCode = System.Math.Min((int)lastNumber.Value, MaxCharCode);
                                                        double height = heightNumber.Value;
                                                        double originX = originXNumber.Value;
                                                        double originY = originYNumber.Value;
                                                        for (int charCode = System.Math.Max(firstCode, 0); charCode <= lastCode; charCode++)
                                                        {
                                                            cidMetrics.HideTextFile[charCode] = new double[] { height, originX, originY };
                                                        }
                                                    }

                                                    i += 4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else if (encoding.EditActivity)
                        {
                            // With no W2 but an encoding whose EditActivity is true, an empty
                            // dictionary still enables vertical metrics, so InsertWindow then
                            // returns the default triple {-1000, 500, 880} for every code.
                            cidMetrics.HideTextFile = new Dictionary<int, double[]>();
                        }

                        metrics = cidMetrics;
                    }
                }
            }

            // The result may be null, so callers must check it before use.
            return metrics;
        }
    }
}
