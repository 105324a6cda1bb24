/*
 * Holds font measurements such as ascent, descent, cap height, stems, widths, space width and
 * bounding box, and builds them from a PDF font dictionary. BuildInstance takes one of three
 * paths. A Type 3 font is scaled by its font matrix. A simple font is measured either from
 * FunctionService tables selected by name or from its font descriptor and Widths array. A
 * composite font is read from its first DescendantFonts entry and that entry's W and W2 arrays.
 * The first two paths produce a PdfFontMetricsType3 with an int table indexed by code, the third a
 * PdfFontMetricsType2 with dictionaries keyed by CID, and callers then read widths through the
 * virtual GetCharWidth and GetCharsWidth.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents font metrics.
    /// </summary>
    public class PdfFontMetrics
    {
        private string _name = null;
        private double _ascent = 0;
        private double _descent = 0;
        private double _leading = 0;
        private double _capHeight = 0;
        private double _xHeight = 0;
        private double _stemV = 0;
        private double _stemH = 0;
        private double _averageWidth = 0;
        private double _maxWidth = 0;
        /// <summary>
        /// Stays 0 unless BuildInstance copies the width of code 32 into it for one particular
        /// encoding.
        /// </summary>
        private double _missingWidth = 0;
        private PdfStandardRectangle _boundingBox = null;
        /// <summary>
        /// Only the Type 3 path of BuildInstance sets this to true; every other path leaves it
        /// false.
        /// </summary>
        private bool _isOneByteEncoding = false;

        // Largest CID value that a CIDFont may use (PDF Reference, implementation limits).
        private const int MaxCid = 65535;

        /// <summary>
        /// Each metric is stored as given, while _missingWidth and _isOneByteEncoding keep their
        /// defaults.
        /// </summary>
        internal PdfFontMetrics(string name, double ascent, double descent, double leading, double capHeight, double xHeight,
            double stemV, double stemH, double averageWidth, double maxWidth, double[] boundingBox)
        {
            _name = name;
            _ascent = ascent;
            _descent = descent;
            _leading = leading;
            _capHeight = capHeight;
            _xHeight = xHeight;
            _stemV = stemV;
            _stemH = stemH;
            _averageWidth = averageWidth;
            _maxWidth = maxWidth;

            // The first four elements are passed in order to PdfStandardRectangle, so an array
            // shorter than four throws IndexOutOfRangeException.
            _boundingBox = new PdfStandardRectangle(boundingBox[0], boundingBox[1], boundingBox[2], boundingBox[3]);
        }

        /// <summary>
        /// Copies every field except _missingWidth and _isOneByteEncoding, which return to 0 and
        /// false in the copy.
        /// </summary>
        internal PdfFontMetrics(PdfFontMetrics metrics)
        {
            _name = metrics._name;
            _ascent = metrics._ascent;
            _descent = metrics._descent;
            _leading = metrics._leading;
            _capHeight = metrics._capHeight;
            _xHeight = metrics._xHeight;
            _stemV = metrics._stemV;
            _stemH = metrics._stemH;
            _averageWidth = metrics._averageWidth;
            _maxWidth = metrics._maxWidth;
            // The rectangle reference is shared with the source metrics, not duplicated.
            _boundingBox = metrics._boundingBox;
        }

        /// <summary>
        /// Name of the font.
        /// </summary>
        public string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// Maximum height above the baseline reached by glyphs in this font.
        /// </summary>
        public double Ascent
        {
            get { return _ascent; }
        }

        /// <summary>
        /// Maximum depth below the baseline reached by glyphs in this font.
        /// </summary>
        public double Descent
        {
            get { return _descent; }
        }

        /// <summary>
        /// The spacing between baselines of consecutive lines of text.
        /// </summary>
        public double Leading
        {
            get { return _leading; }
        }

        /// <summary>
        /// Vertical coordinate of the top of flat capital letters, measured from the baseline.
        /// </summary>
        public double CapHeight
        {
            get { return _capHeight; }
        }

        /// <summary>
        /// Y-coordinate of the top of flat nonascending lowercase letters
        /// </summary>
        public double XHeight
        {
            get { return _xHeight; }
        }

        /// <summary>
        /// Thickness of a typical vertical stem of glyphs in the font.
        /// </summary>
        public double StemV
        {
            get { return _stemV; }
        }

        /// <summary>
        /// Thickness of a typical horizontal stem of glyphs in the font.
        /// </summary>
        public double StemH
        {
            get { return _stemH; }
        }

        /// <summary>
        /// Average width of glyphs in the font.
        /// </summary>
        public double AverageWidth
        {
            get { return _averageWidth; }
        }

        /// <summary>
        /// Maximum width of any glyph in the font.
        /// </summary>
        public double MaxWidth
        {
            get { return _maxWidth; }
        }

        /// <summary>
        /// Space width.
        /// </summary>
        public double SpaceWidth
        {
            // Backed by _missingWidth, so this is 0 unless BuildInstance assigned the width of
            // code 32.
            get { return _missingWidth; }
        }

        /// <summary>
        /// A rectangle expressed in default user space units, that shall define the glyph bounding box that is large enough to enclose
        /// any glyph in the font.
        /// </summary>
        public PdfStandardRectangle BoundingBox
        {
            get { return _boundingBox; }
        }

        /// <summary>
        /// Gets flag indicating that font has one byte encoding.
        /// </summary>
        internal bool IsOneByteEncoding
        {
            get { return _isOneByteEncoding; }
            set { _isOneByteEncoding = value; }
        }

        /// <summary>
        /// Gets flag indicating that vertical metrics are defined for the font.
        /// </summary>
        internal virtual bool IsFontEmbedded
        {
            // The base metrics report false; PdfFontMetricsType2 overrides this to report whether
            // its vertical-metric dictionary exists.
            get { return false; }
        }

        /// <summary>
        /// Gets the width of the character encoding by specified character code.
        /// </summary>
        /// <param name="charCode"></param>
        /// <returns></returns>
        internal virtual int GetCharWidth(int charCode)
        {
            // A fallback of 0 for the base class; PdfFontMetricsType3 and PdfFontMetricsType2
            // replace it with table or dictionary lookups.
            return 0;
        }

        /// <summary>
        /// Gets the vertical metrics of the character specified by character code.
        /// </summary>
        /// <param name="charCodes"></param>
        /// <returns></returns>
        internal virtual double[] GetCharsWidth(int charCodes)
        {
            // The base class returns null; only PdfFontMetricsType2 overrides this, returning a
            // three-value vertical metric.
            return null;
        }

        /// <summary>
        /// Builds font metrics instance.
        /// </summary>
        /// <param name="fontDictionary">Pdf font dictionary.</param>
        /// <param name="encoding"></param>
        /// <returns></returns>
        internal static PdfFontMetrics BuildInstance(PdfCosDictionary fontDictionary, PdfEncoding encoding)
        {
            // Stays null, and null is returned, for a simple font without a descriptor whose name
            // matches no table row, or for a composite font whose first descendant is not a
            // dictionary.
            PdfFontMetrics fontMetrics = null;

            // get font name
            string name = fontDictionary.AddDomain(FileCollection.DetachQueue(68906), "");

            // type 3 fonts
            if (fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "") == FileCollection.DetachQueue(70304))
            {
                // These defaults apply when FontBBox is missing or does not have four elements:
                // ascent and x-height 750, descent 0.
                double ascent = 750;
                double descent = 0;
                double xHeight = 750;
                double scaleX = 1;
                double scaleY = 1;

                // get font matrix to determine font size
                PdfCosArray fontMatrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
                // Without a six-element FontMatrix the scale stays 1 on both axes.
                if (fontMatrixArray != null && fontMatrixArray.Length == 6)
                {
                    // In the matrix [a b c d e f], index 0 is the horizontal scale and index 3 the
                    // vertical scale.
                    scaleX = fontMatrixArray.GetElementAsNumber(0);
                    scaleY = fontMatrixArray.GetElementAsNumber(3);
                }

                // get bounding box of glyphs
                PdfCosArray bboxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

                if (bboxArray != null)
                {
                    if (bboxArray.Length == 4)
                    {
                        double[] bbox = bboxArray.SelectDialog();
                        // Converts the box height from glyph space to 1000-unit text space; e.g.
                        // FontBBox [0 -200 0 800] with a vertical scale of 0.001 gives |800 -
                        // (-200)| * 0.001 * 1000 = 1000, and Math.Abs keeps an inverted box
                        // positive.
                        ascent = Math.Abs(bbox[3] - bbox[1]) * scaleY * 1000;
                        xHeight = ascent;
                    }
                }

                // The xHeight value goes into the capHeight slot, so XHeight and every other
                // unlisted metric stay 0.
                PdfFontMetricsType3 metr = new PdfFontMetricsType3(name, ascent, descent, 0, xHeight, 0, 0, 0, 0, 0, new double[4]);
                metr.Widths = new int[256];
                // Type 3 metrics are flagged as one-byte encoded here.
                metr.IsOneByteEncoding = true;

                // A fallback width table from FunctionService, used unchanged when the font has no
                // Widths array.
                int[] arr = FunctionService.variableCollection[8];

                // get the width defs
                PdfCosArray widthArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

                if (widthArray != null)
                {
                    // Sized to the Widths array, so one entry exists per listed code starting at
                    // FirstChar.
                    arr = new int[widthArray.Length];

                    double[] widths = widthArray.SelectDialog();

                    // get the widths scale them, and multiply by 1000
                    for (int i = 0; i < arr.Length; i++)
                    {
                        // Scales each width into 1000-unit text space and adds 0.5 before
                        // truncating; e.g. 500 with a horizontal scale of 0.001 gives (int)(500.5)
                        // = 500, and because the cast truncates toward zero this rounds half up
                        // only for non-negative widths.
                        arr[i] = (int)((widths[i] * scaleX * 1000) + 0.5);
                    }

                }

                // get the font widths
                int firstCode = fontDictionary.OrderStub(FileCollection.DetachQueue(68836), 0);
                // When the dictionary lacks these entries, the range covers every code from 0 to
                // 255.
                int lastCode = fontDictionary.OrderStub(FileCollection.DetachQueue(70317), 255);

                // Fills all 256 codes, with each code inside the range taking arr[i - firstCode]
                // and any code past the end of arr reusing the last entry; e.g. FirstChar 32 with
                // three widths maps code 32 to arr[0], 34 to arr[2] and 35 to arr[2] again.
                for (int i = 0; i < metr.Widths.Length; i++)
                {
                    if (i < firstCode || i > lastCode)
                    {
                        // Codes outside FirstChar..LastChar always get 500 on this path.
                        metr.Widths[i] = 500; // if font doesn't have this char width, set 500.
                        continue;
                    }

                    // An empty width array leaves in-range codes at 0, the value the new table
                    // started with.
                    if (arr.Length == 0)
                        continue;

                    metr.Widths[i] = i - firstCode < arr.Length ? arr[i - firstCode] : arr[arr.Length - 1];
                }

                fontMetrics = metr;
            }

            // type 1, 2, 0 legacy fonts
            else
            {
                PdfCosDictionary fontDescriptor = null;

                // Font dictionary may specify a DescendantFonts array that contains, as its single element, a font dictionary representing a CIDFont.

                // PDF Reference Version 1.7 Chapter 5.6.1
                // Type 2 and Type 0 fonts are incorporated into Type 0 fonts, that allows more complex symbols than 1-byte character codes.
                PdfCosArray descendantFontsArray = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

                // Without DescendantFonts this is a simple font, measured either from built-in
                // tables or from its descriptor and Widths array.
                if (descendantFontsArray == null)
                {
                    fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                    // legacy fonts
                    if (fontDescriptor == null)
                    {
                        // The index of the name in FunctionService.addressInstance selects one row
                        // in each of the parallel FunctionService tables used below.
                        int i = Array.IndexOf(FunctionService.addressInstance, name);

                        // A name missing from that list is mapped by the comparisons below to row
                        // 0, 4, 8 or 9; any other name leaves i at -1, and no metrics are built.
                        if (i == -1)
                        {
                            if (name   == FileCollection.DetachQueue(24559))
                            {
                                i = 0;
                            }
                            else if (name == FileCollection.DetachQueue(70336))
                            {
                                i = 4;
                            }
                            else if (name == FileCollection.DetachQueue(70365))
                            {
                                i = 8;
                            }
                            else if (name == FileCollection.DetachQueue(70388))
                            {
                                i = 9;
                            }
                        }

                        // From here on, i indexes several parallel FunctionService arrays, so each
                        // must have a row at i.
                        if (i != -1)
                        {
                            // Ascent, descent, cap height, x-height, average width and bounding
                            // box all come from row i; leading, stems and max width are 0.
                            PdfFontMetricsType3 metr = new PdfFontMetricsType3(name, FunctionService.namesToken[i], FunctionService.managerCount[i], 0, FunctionService.sessionPosition[i], FunctionService.nodeToken[i], 0, 0, FunctionService.windowLength[i], 0, FunctionService.lockInitialized[i]);
                            // Cloning keeps the per-encoding edits below from altering the shared
                            // FunctionService table.
                            metr.Widths = (int[])FunctionService.variableCollection[i].Clone();

                            // Only rows 0 to 7 are remapped through the encoding; other rows keep
                            // the table widths indexed directly by code.
                            if (i >= 0 && i < 8)
                            {
                                Dictionary<char, int> fontMap = FunctionService.UnregisterXmlFile(i);
                                for (int charCode = 0; charCode < 256; charCode++)
                                {
                                    // Each code is turned into Unicode by the encoding and only
                                    // the first char is looked up; a code with no mapping, or
                                    // whose char is not in the map, keeps its cloned width.
                                    char[] uni = encoding.AllocateResource(charCode);
                                    if (uni != null && uni.Length > 0)
                                    {
                                        if (fontMap.ContainsKey(uni[0]))
                                        {
                                            metr.Widths[charCode] = fontMap[uni[0]]; // apply untouchable standard 14 fonts metrics.
                                        }
                                    }
                                }
                            }

                            fontMetrics = metr;
                            if (encoding.CopyToolbar == FileCollection.DetachQueue(70421))
                            {
                                // Makes SpaceWidth report the width of code 32, but only when the
                                // encoding matches this one value.
                                fontMetrics._missingWidth = metr.Widths[32];
                            }
                        }
                    }

                    // finally we have legacy fonts with font descriptor.
                    else
                    {
                        // The defaults 750, -250 and 750 apply when the descriptor lacks the
                        // requested entries.
                        double ascent = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66394), 750);
                        double descent = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66409), -250);
                        double capHeight = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66443), 750);
                        // Width for codes outside FirstChar..LastChar, 140 when the descriptor
                        // gives none.
                        int missingWidth = fontDescriptor.OrderStub(FileCollection.DetachQueue(70454), 140);

                        // Leading, x-height, stems, average and max width stay 0, and only ascent,
                        // descent and cap height come from the descriptor.
                        PdfFontMetricsType3 metr = new PdfFontMetricsType3(name, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        metr.Widths = new int[256];

                        // Row 0 of the FunctionService widths serves as the fallback when the font
                        // has no Widths array.
                        int[] arr = FunctionService.variableCollection[0];

                        // get the width defs
                        PdfCosArray widthArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

                        if (widthArray != null)
                        {
                            // The font's own Widths entries replace the fallback table.
                            arr = widthArray.DetachConnection();
                        }

                        // get the font widths
                        int firstCode = fontDictionary.OrderStub(FileCollection.DetachQueue(68836), 0);
                        int lastCode = fontDictionary.OrderStub(FileCollection.DetachQueue(70317), 255);

                        // Uses the same fill rule as the Type 3 path, except that out-of-range
                        // codes take missingWidth instead of 500.
                        for (int i = 0; i < metr.Widths.Length; i++)
                        {
                            if (i < firstCode || i > lastCode)
                            {
                                metr.Widths[i] = missingWidth; // if font doesn't have this char width, set missingWidth.
                                continue;
                            }

                            if (arr.Length == 0)
                                continue;

                            metr.Widths[i] = i - firstCode < arr.Length ? arr[i - firstCode] : arr[arr.Length - 1];
                        }

                        fontMetrics = metr;
                        if (encoding.CopyToolbar == FileCollection.DetachQueue(70421))
                        {
                            // The same space-width rule as on the table-based path.
                            fontMetrics._missingWidth = metr.Widths[32];
                        }
                    }
                }

                // we have composite font (Type 0).
                else
                {
                    // Only the first descendant is used, and from here fontDictionary refers to
                    // that CIDFont; the name was already read from the Type 0 dictionary.
                    fontDictionary = descendantFontsArray[0] as PdfCosDictionary;

                    if (fontDictionary != null)
                    {
                        // Defaults kept when the CIDFont has no font descriptor.
                        double ascent = 750;
                        double descent = -250;
                        double capHeight = 750;

                        // Get the font descriptor.
                        fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

                        if (fontDescriptor != null)
                        {
                            ascent = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66394), 750);
                            descent = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66409), -250);
                            capHeight = fontDescriptor.UnregisterAddin(FileCollection.DetachQueue(66443), 750);
                        }

                        // Only ascent, descent and cap height are set; every other metric is 0.
                        PdfFontMetricsType2 metr = new PdfFontMetricsType2(name, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        // Defaults to 1000 when the descendant dictionary lacks the requested
                        // entry; GetCharWidth falls back to this value for CIDs missing from
                        // Widths.
                        metr.DefaultWidth = fontDictionary.UnregisterAddin(FileCollection.DetachQueue(70481), 1000);
                        // Setting Encoding also decides whether GetCharWidth halves the default
                        // width.
                        metr.Encoding = encoding;

                        PdfCosArray widthArray = fontDictionary[PdfNames.W] as PdfCosArray;

                        if (widthArray != null)
                        {
                            // The W array mixes two forms: c [w1 w2 ...] gives consecutive CIDs
                            // from c, and cfirst clast w gives one width to a whole range.
                            for (int i = 0; i < widthArray.Length; i++)
                            {
                                PdfCosNumber cidBegin = widthArray[i] as PdfCosNumber;

                                if (cidBegin != null)
                                {
                                    // The cast truncates a fractional CID toward zero.
                                    int begin = (int)cidBegin.Value;

                                    if (i + 1 < widthArray.Length)
                                    {
                                        // An array after the start CID selects the list form;
                                        // otherwise the next element must be a number for the
                                        // range form.
                                        PdfCosArray widthArray2 = widthArray[i + 1] as PdfCosArray;

                                        if (widthArray2 != null)
                                        {
                                            double[] widths = widthArray2.SelectDialog();

                                            for (int j = 0; j < widths.Length; j++)
                                            {
                                                // E.g. 10 [500 600] sets CID 10 to 500 and CID 11 to
                                                // 600, replacing any earlier entry for those CIDs.
                                                metr.Widths[begin + j] = widths[j];
                                            }

                                            // Steps past the consumed inner array so it is not
                                            // read again as a start CID.
                                            i++;
                                            continue;
                                        }

                                        PdfCosNumber cidEnd = widthArray[i + 1] as PdfCosNumber;

                                        if (cidEnd != null)
                                        {
                                            if (i + 2 < widthArray.Length)
                                            {
                                                PdfCosNumber width = widthArray[i + 2] as PdfCosNumber;

                                                if (width != null)
                                                {
                                                    // Clamping the end to MaxCid and the start to 0
                                                    // bounds the loop; e.g. 100 200 300 gives 101 CIDs,
                                                    // 100 through 200, a width of 300.
                                                    int end = Math.Min((int)cidEnd.Value, MaxCid);
                                                    double w = width.Value;

                                                    for (int j = Math.Max(begin, 0); j <= end; j++)
                                                    {
                                                        metr.Widths[j] = w;
                                                    }

                                                    // Skips cidEnd and the width; when the third element
                                                    // is not a number, i advances by only one.
                                                    i += 2;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        PdfCosArray vWidthArray = fontDictionary[PdfNames.W2] as PdfCosArray;

                        // The definition of the vertical metric may override those specified in W entry.
                        if (vWidthArray != null)
                        {
                            // A W2 array always creates the vertical-metric dictionary, which
                            // makes IsFontEmbedded report true even if no entry is added.
                            metr.VerticalMetrics = new Dictionary<int, double[]>();

                            for (int i = 0; i < vWidthArray.Length; i++)
                            {
                                // Uses the same two forms as W, but each CID carries the three
                                // numbers w1y, vx and vy instead of a single width.
                                PdfCosNumber cidBegin = vWidthArray[i] as PdfCosNumber;

                                if (cidBegin != null)
                                {
                                    int begin = (int)cidBegin.Value;

                                    if (i + 1 < vWidthArray.Length)
                                    {
                                        PdfCosArray vWidthArray2 = vWidthArray[i + 1] as PdfCosArray;

                                        if (vWidthArray2 != null)
                                        {
                                            double[] vWdiths = vWidthArray2.SelectDialog();

                                            // Each group of three numbers belongs to the next CID;
                                            // e.g. 5 [-1000 500 880 -900 500 880] fills CIDs 5 and
                                            // 6.
                                            for (int j = 0; j < vWdiths.Length; j += 3)
                                            {
                                                metr.VerticalMetrics[begin + j / 3] = new double[3] { vWdiths[j], vWdiths[j + 1], vWdiths[j + 2] };
                                            }

                                            i++;
                                            continue;
                                        }

                                        PdfCosNumber cidEnd = vWidthArray[i + 1] as PdfCosNumber;

                                        if (cidEnd != null)
                                        {
                                            // The range form cfirst clast w1y vx vy needs four
                                            // more elements after the start CID.
                                            if (i + 4 < vWidthArray.Length)
                                            {
                                                PdfCosNumber Wy1 = vWidthArray[i + 2] as PdfCosNumber;
                                                PdfCosNumber Vx = vWidthArray[i + 3] as PdfCosNumber;
                                                PdfCosNumber Vy = vWidthArray[i + 4] as PdfCosNumber;

                                                if (Wy1 != null && Vx != null && Vy != null)
                                                {
                                                    int end = Math.Min((int)cidEnd.Value, MaxCid);
                                                    double wy = Wy1.Value;
                                                    double vx = Vx.Value;
                                                    double vy = Vy.Value;

                                                    for (int j = Math.Max(begin, 0); j <= end; j++)
                                                    {
                                                        metr.VerticalMetrics[j] = new double[3] { wy, vx, vy };
                                                    }
                                                }

                                                // Advances past all four consumed entries even when
                                                // one of them is not a number.
                                                i += 4;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With OpenView set, the empty dictionary makes GetCharsWidth return
                            // DefaultVerticalMetrics for every CID and makes IsFontEmbedded report
                            // true.
                            if (encoding.OpenView)
                            {
                                // General case is the default dictionary is filled with the default desctiption by definition.
                                metr.VerticalMetrics = new Dictionary<int, double[]>();
                            }
                        }

                        fontMetrics = metr;
                    }
                }
            }

            return fontMetrics;
        }

    }
}
