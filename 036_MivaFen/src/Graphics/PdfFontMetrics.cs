/*
 * Holds the font-wide measurements of a PDF font and builds them from a font dictionary. The
 * constructors only store values. SortControl reads the dictionary and takes one of three paths:
 * fonts whose Subtype equals one particular name, fonts with a descendant-font array, and the
 * remaining fonts with or without a descriptor. Widths come from the dictionary or from the
 * ComponentManager tables. Each path fills a per-code width table on a DirectoryLoader or
 * MemoryTable instance and returns it as a PdfFontMetrics. The virtual EditDatabase, DisposeSymbol
 * and UpdateTemplate return neutral values here.
 */
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Win;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents an object containing information about font metrics:
    /// gylph sizes, ascent, descent, leading, bounding box and other.
    /// </summary>
    public class PdfFontMetrics
    {
        #region Private Fields

        string fontName;
        double ascent;
        double descent;
        /// <summary>
        /// Holds the width of code 32 only when SortControl finds a matching encoding LoadOptions
        /// name; otherwise it stays 0.
        /// </summary>
        double leading;
        double capHeight;
        double xHeight;
        double stemV;
        double stemH;
        double averageWidth;
        double maxWidth;
        double spaceWidth;
        PdfStandardRectangle boundingBox;
        /// <summary>
        /// Exposed through AttachStream; SortControl sets it to true only on its first branch.
        /// </summary>
        bool isDirty;

        #endregion Private Fields

        #region Constructors

        /// <summary>
        /// fontBBox must hold at least four values, and its elements 0 to 3 become the rectangle's
        /// corners. SortControl passes a fresh four-element array on the dictionary-driven paths,
        /// so those metrics get a rectangle of zeros.
        /// </summary>
        internal PdfFontMetrics(string fontName, double ascent, double descent, double leading, double capHeight, double xHeight, double stemV, double stemH, double averageWidth, double maxWidth, double[] fontBBox)
		{
            this.fontName = fontName;
            this.ascent = ascent;
            this.descent = descent;
            this.leading = leading;
            this.capHeight = capHeight;
            this.xHeight = xHeight;
            this.stemV = stemV;
            this.stemH = stemH;
            this.averageWidth = averageWidth;
            this.maxWidth = maxWidth;

            boundingBox = new PdfStandardRectangle(fontBBox[0], fontBBox[1], fontBBox[2], fontBBox[3]);
        }

        /// <summary>
        /// Copies the stored measurements from another instance field by field.
        /// </summary>
        internal PdfFontMetrics(PdfFontMetrics other)
        {
            fontName = other.fontName;
            ascent = other.ascent;
            descent = other.descent;
            leading = other.leading;
            capHeight = other.capHeight;
            xHeight = other.xHeight;
            stemV = other.stemV;
            stemH = other.stemH;
            averageWidth = other.averageWidth;
            maxWidth = other.maxWidth;
            boundingBox = other.boundingBox;
        }

        #endregion Constructors

        #region Public Properties

        public string Name
        {
            get { return fontName; }
        }

        public double Ascent
        {
            get { return ascent; }
        }

        public double Descent
        {
            get { return descent; }
        }

        public double Leading
        {
            get { return leading; }
        }

        public double CapHeight
        {
            get { return capHeight; }
        }

        public double XHeight
        {
            get { return xHeight; }
        }

        public double StemV
        {
            get { return stemV; }
        }

        public double StemH
        {
            get { return stemH; }
        }

        public double AverageWidth
        {
            get { return averageWidth; }
        }

        public double MaxWidth
        {
            get { return maxWidth; }
        }

        public double SpaceWidth
        {
            get { return spaceWidth; }
        }

        public PdfStandardRectangle BoundingBox
        {
            get { return boundingBox; }
        }

        #endregion Public Properties

        #region Internal Properties

        internal bool AttachStream
        {
            get { return isDirty; }
            set { isDirty = value; }
        }

        /// <summary>
        /// Base metrics report false; subclasses may override.
        /// </summary>
        internal virtual bool EditDatabase
        {
            get { return false; }
        }

        #endregion Internal Properties

        #region Internal Methods

        /// <summary>
        /// Returns 0 for any id unless a subclass overrides it.
        /// </summary>
        internal virtual int DisposeSymbol(int id)
        {
            return 0;
        }

        /// <summary>
        /// Returns null for any id unless a subclass overrides it.
        /// </summary>
        internal virtual double[] UpdateTemplate(int id)
        {
            return null;
        }

        #endregion Internal Methods

        #region Internal Static Methods

        /// <summary>
        /// Builds metrics from a font dictionary and its encoding. The path depends on Subtype,
        /// then on the presence of descendant fonts, then on a descriptor. It returns null when the
        /// first descendant is not a dictionary, or when a font with no descriptor matches no
        /// standard-font name.
        /// </summary>
        internal static PdfFontMetrics SortControl(PdfCosDictionary cosFont, PdfEncoding encoding)
        {
            PdfFontMetrics fontMetrics = null;
            string fontName = cosFont.ClearEditor(ActivatorEditor.ConnectActivity(71970), "");

            if (cosFont.GetKeyValueAsString(PdfNames.Subtype, "") == ActivatorEditor.ConnectActivity(73341))
            {
                // Defaults that stand unless a four-element bounding box is found below; descent
                // is always 0 on this path.
                double ascent = 750;
                double descent = 0;
                double capHeight = 750;

                // Scale factors come from elements 0 and 3 only when the matrix has exactly six
                // entries; any other matrix leaves both at 1.
                double xScale = 1;
                double yScale = 1;
                PdfCosArray matrix = cosFont[PdfNames.FontMatrix] as PdfCosArray;
                if (matrix != null)
                {
                    if (matrix.Length == 6)
                    {
                        xScale = matrix.GetElementAsNumber(0);
                        yScale = matrix.GetElementAsNumber(3);
                    }
                }

                PdfCosArray bBox = cosFont[PdfNames.FontBBox] as PdfCosArray;
                if (bBox != null)
                {
                    if (bBox.Length == 4)
                    {
                        double[] font_bbox2 = bBox.ExtractCommand();
                        // Box height is scaled to thousandths: a box of 0 0 750 750 with yScale
                        // 0.001 gives 750 × 0.001 × 1000 = 750. Cap height is set equal to it.
                        ascent = System.Math.Abs(font_bbox2[3] - font_bbox2[1]) * yScale * 1000;
                        capHeight = ascent;
                    }
                }

                DirectoryLoader type3FontMetrics = new DirectoryLoader(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                // One entry per single-byte code, 0 to 255; the loop below fills every entry.
                type3FontMetrics.FindSolution = new int[256];
                type3FontMetrics.AttachStream = true;

                // Fallback widths when the dictionary has no Widths array.
                int[] widths2 = ComponentManager.lastManager[8];

                PdfCosArray widths = cosFont[PdfNames.Widths] as PdfCosArray;
                if (widths != null)
                {
                    widths2 = new int[widths.Length];
                    double[] commandList = widths.ExtractCommand();
                    for (int i = 0; i < widths2.Length; i++)
                    {
                        // Scales each width by xScale into thousandths and rounds by adding 0.5
                        // before the int cast: 500 × 0.001 × 1000 + 0.5 = 500.5 gives 500.
                        widths2[i] = (int)((commandList[i] * xScale) * 1000 + 0.5);
                    }
                }

                // Absent values default to 0 and 255, so the whole code range is covered.
                int firstChar = cosFont.SplitCommand(ActivatorEditor.ConnectActivity(71900), 0);
                int lastChar = cosFont.SplitCommand(ActivatorEditor.ConnectActivity(73354), 255);

                // Codes outside firstChar to lastChar get 500. Inside the range, code i uses
                // widths2[i - firstChar], and codes past the array's end repeat its last entry.
                // With firstChar 32 and widths 250, 300, 400, code 31 gets 500, code 33 gets 300
                // and code 35 gets 400. An empty array leaves the entries at 0.
                for (int i = 0; i < type3FontMetrics.FindSolution.Length; i++)
                {
                    if (i < firstChar || i > lastChar)
                    {
                        type3FontMetrics.FindSolution[i] = 500;
                    }
                    else if (widths2.Length != 0)
                    {
                        type3FontMetrics.FindSolution[i] = i - firstChar < widths2.Length ? widths2[i - firstChar] : widths2[widths2.Length - 1];
                    }
                }
                fontMetrics = type3FontMetrics;
            }
            else
            {
                PdfCosDictionary descriptor = null;

                PdfCosArray cosArray = cosFont[PdfNames.DescendantFonts] as PdfCosArray;
                // Without a descendant-font array the font is treated as simple: it uses its
                // descriptor if present, otherwise the built-in tables.
                if (cosArray == null)
                {
                    descriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    if (descriptor == null)
                    {
                        // Exact match against the ComponentManager.lastFont names first. Failing
                        // that, four further names map to indices 0, 4, 8 and 9; anything else
                        // leaves -1 and the method returns null.
                        int standardFontIndex = System.Array.IndexOf<string>(ComponentManager.lastFont, fontName);

                        if (standardFontIndex == -1)
                        {
                            if (fontName == ActivatorEditor.ConnectActivity(25370))
                                standardFontIndex = 0;
                            else if (fontName == ActivatorEditor.ConnectActivity(73373))
                                standardFontIndex = 4;
                            else if (fontName == ActivatorEditor.ConnectActivity(73402))
                                standardFontIndex = 8;
                            else if (fontName == ActivatorEditor.ConnectActivity(73425))
                                standardFontIndex = 9;
                        }
                        if (standardFontIndex != -1)
                        {
                            // Every measurement comes from the ComponentManager tables at the same
                            // index: ascent, descent, cap height, x-height, average width and
                            // bounding box.
                            DirectoryLoader sfm = new DirectoryLoader(fontName, ComponentManager.sessionPosition[standardFontIndex], ComponentManager.fontInitialized[standardFontIndex], 0, ComponentManager.currentReason[standardFontIndex], ComponentManager.lineHandle[standardFontIndex], 0, 0, ComponentManager.idID[standardFontIndex], 0, ComponentManager.syncObject[standardFontIndex]);
                            // Cloned so that the per-code changes below do not alter the shared
                            // table.
                            sfm.FindSolution = (int[])ComponentManager.lastManager[standardFontIndex].Clone();

                            // Only indices 0 to 7 are remapped. For each of the 256 codes, the
                            // first character of the encoding's glyph name is looked up in the
                            // SearchMenu dictionary, and a hit replaces the table width. Codes
                            // with a null or empty name keep the table value.
                            if (standardFontIndex >= 0 && standardFontIndex < 8)
                            {
                                Dictionary<char, int> differences = ComponentManager.SearchMenu(standardFontIndex);
                                for (int i = 0; i < 256; i++)
                                {
                                    char[] glyphName = encoding.ConnectMemory(i);
                                    if (glyphName != null && glyphName.Length != 0 && differences.ContainsKey(glyphName[0]))
                                        sfm.FindSolution[i] = differences[glyphName[0]];
                                }

                            }
                            fontMetrics = sfm;
                            if (encoding.LoadOptions == ActivatorEditor.ConnectActivity(73458))
                            {
                                fontMetrics.spaceWidth = sfm.FindSolution[32];
                            }
                        }
                    }
                    else
                    {
                        // Descriptor values with defaults of 750, -250 and 750 when absent. The
                        // missing-width default of 140 goes to codes outside firstChar to
                        // lastChar.
                        double ascent = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69458), 750);
                        double descent = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69473), -250);
                        double capHeight = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69507), 750);
                        int missingWidth = descriptor.SplitCommand(ActivatorEditor.ConnectActivity(73491), 140);

                        DirectoryLoader type1FontMetrics = new DirectoryLoader(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        type1FontMetrics.FindSolution = new int[256];

                        // Unlike the first branch, the Widths array is taken through
                        // FormatCondition as is, with no matrix scaling or rounding.
                        int[] widths2 = ComponentManager.lastManager[0];
                        PdfCosArray widths = cosFont[PdfNames.Widths] as PdfCosArray;
                        if (widths != null)
                            widths2 = widths.FormatCondition();

                        int firstChar = cosFont.SplitCommand(ActivatorEditor.ConnectActivity(71900), 0);
                        int lastChar = cosFont.SplitCommand(ActivatorEditor.ConnectActivity(73354), 255);

                        for (int i = 0; i < type1FontMetrics.FindSolution.Length; i++)
                        {
                            // Same fill rule as the first branch, except that out-of-range codes
                            // get missingWidth instead of 500.
                            if (i < firstChar || i > lastChar)
                            {
                                type1FontMetrics.FindSolution[i] = missingWidth;
                            }
                            else if (widths2.Length != 0)
                            {
                                type1FontMetrics.FindSolution[i] = i - firstChar < widths2.Length ? widths2[i - firstChar] : widths2[widths2.Length - 1];
                            }
                        }
                        fontMetrics = type1FontMetrics;

                        if (encoding.LoadOptions == ActivatorEditor.ConnectActivity(73458))
                        {
                            fontMetrics.spaceWidth = type1FontMetrics.FindSolution[32];
                        }
                    }
                }
                else
                {
                    // Only the first descendant is read; if it is not a dictionary the method
                    // returns null.
                    cosFont = cosArray[0] as PdfCosDictionary;
                    if (cosFont != null)
                    {
                        // Used when the descendant has no descriptor; a descriptor overrides all
                        // three with its own defaults.
                        double capHeight = 750;
                        double descent = -250;
                        double ascent = 750;

                        descriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                        if (descriptor != null)
                        {
                            ascent = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69458), 750);
                            descent = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69473), -250);
                            capHeight = descriptor.ToggleStream(ActivatorEditor.ConnectActivity(69507), 750);
                        }

                        MemoryTable cidFontMetrics = new MemoryTable(fontName, ascent, descent, 0, capHeight, 0, 0, 0, 0, 0, new double[4]);
                        // Read from the descendant dictionary with a default of 1000; the encoding
                        // is kept on the metrics.
                        cidFontMetrics.PrintToolbar = cosFont.ToggleStream(ActivatorEditor.ConnectActivity(73518), 1000);
                        cidFontMetrics.RegisterGroup = encoding;

                        // The array under PdfNames.W is read in two forms. A number followed by an
                        // array gives consecutive CIDs the array's values: 10 [500 600] sets 10 to
                        // 500 and 11 to 600. Three numbers set every CID in a range to one value:
                        // 20 25 700 sets 20 through 25 to 700. CIDs are kept within 0 to 0xFFFF,
                        // and elements fitting neither form are stepped over one at a time.
                        PdfCosArray wArray = cosFont[PdfNames.W] as PdfCosArray;
                        if (wArray != null)
                        {
                            for (int i = 0; i < wArray.Length; i++)
                            {
                                PdfCosNumber ref1 = wArray[i] as PdfCosNumber;
                                if (ref1 != null)
                                {
                                    int cid = (int)ref1.Value;
                                    if (i + 1 < wArray.Length)
                                    {
                                        PdfCosArray arrayRef = wArray[i + 1] as PdfCosArray;
                                        if (arrayRef != null)
                                        {
                                            double[] arrayValuesRef = arrayRef.ExtractCommand();
                                            for (int j = 0; j < arrayValuesRef.Length && cid >= 0 && cid + j <= 0xFFFF; j++)
                                            {
                                                cidFontMetrics.FindSolution[cid + j] = arrayValuesRef[j];
                                            }
                                            // Skips the consumed inner array; the loop's own
                                            // increment then moves past the start number.
                                            i++;
                                        }
                                        else
                                        {
                                            PdfCosNumber ref2 = wArray[i + 1] as PdfCosNumber;
                                            if (ref2 != null)
                                            {
                                                if (i + 2 < wArray.Length)
                                                {
                                                    PdfCosNumber ref3 = wArray[i + 2] as PdfCosNumber;
                                                    if (ref3 != null)
                                                    {
                                                        int cid2 = (int)ref2.Value;
                                                        double value = ref3.Value;
                                                        for (int cid3 = System.Math.Max(cid, 0); cid3 <= cid2 && cid3 <= 0xFFFF; cid3++)
                                                        {
                                                            cidFontMetrics.FindSolution[cid3] = value;
                                                        }
                                                        // Consumes the end CID and the value; if the third
                                                        // element is not a number, only the start is passed.
                                                        i += 2;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Parsed like the first CID array, except that each entry carries three
                        // numbers. In the range form, 5 7 -1000 500 880 maps CIDs 5, 6 and 7 each
                        // to the triple -1000, 500, 880.
                        PdfCosArray w2Array = cosFont[PdfNames.W2] as PdfCosArray;
                        if (w2Array != null)
                        {
                            // The dictionary exists only when this array is present or when the
                            // encoding's GenerateSelection is true.
                            cidFontMetrics.RemoveAssistant = new Dictionary<int, double[]>();
                            for (int i = 0; i < w2Array.Length; i++)
                            {
                                PdfCosNumber ref1 = w2Array[i] as PdfCosNumber;
                                if (ref1 != null)
                                {
                                    int cid = (int)ref1.Value;
                                    if (i + 1 < w2Array.Length)
                                    {
                                        PdfCosArray arrayRef = w2Array[i + 1] as PdfCosArray;
                                        if (arrayRef != null)
                                        {
                                            double[] arrayValuesRef = arrayRef.ExtractCommand();
                                            // A W2 array holds triples of vertical width and
                                            // position-vector x and y. The key is cid + j / 3, so
                                            // each triple maps to the next consecutive CID. A
                                            // trailing incomplete triple is dropped.
                                            for (int j = 0; j + 2 < arrayValuesRef.Length && cid >= 0 && cid + j / 3 <= 0xFFFF; j += 3)
                                            {
                                                cidFontMetrics.RemoveAssistant[cid + j / 3] = new double[] { arrayValuesRef[j], arrayValuesRef[j + 1], arrayValuesRef[j + 2] };
                                            }
                                            i++;
                                        }
                                        else
                                        {
                                            PdfCosNumber ref2 = w2Array[i + 1] as PdfCosNumber;
                                            if (ref2 != null)
                                            {
                                                if (i + 4 < w2Array.Length)
                                                {
                                                    PdfCosNumber ref3 = w2Array[i + 2] as PdfCosNumber;
                                                    PdfCosNumber ref4 = w2Array[i + 3] as PdfCosNumber;
                                                    PdfCosNumber ref5 = w2Array[i + 4] as PdfCosNumber;
                                                    if (ref3 != null && ref4 != null && ref5 != null)
                                                    {
                                                        int cid2 = (int)ref2.Value;
                                                        double value = ref3.Value;
                                                        double value2 = ref4.Value;
                                                        double value3 = ref5.Value;
                                                        for (int cid3 = System.Math.Max(cid, 0); cid3 <= cid2 && cid3 <= 0xFFFF; cid3++)
                                                        {
                                                            cidFontMetrics.RemoveAssistant[cid3] = new double[] { value, value2, value3 };
                                                        }
                                                    }
                                                    // Once five elements are available the range form
                                                    // consumes four, whether or not the triple was
                                                    // stored.
                                                    i += 4;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (encoding.GenerateSelection)
                            {
                                cidFontMetrics.RemoveAssistant = new Dictionary<int, double[]>();
                            }
                        }

                        fontMetrics = cidFontMetrics;
                    }
                }
            }
            // Null on the paths noted above; otherwise the subclass instance built on the chosen
            // branch.
            return fontMetrics;
        }

        #endregion Internal Static Methods
    }
}
