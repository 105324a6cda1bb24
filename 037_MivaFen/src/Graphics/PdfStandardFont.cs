/*
 * Represents one of the standard PDF fonts and keeps three things in step: the selected face, the
 * font dictionary in cosFont, and the metrics in fontMetrics. Faces whose numeric value is below
 * 100 are served from the static tables in FunctionResolver, indexed by that value. Larger values
 * are delegated to a ConfigResolver, which supplies the dictionary, metrics, widths and encoded
 * bytes. Any change of face goes through the FontFace setter, which rebuilds the dictionary with
 * ResolveSolution, and ResolveSolution then refreshes the metrics with UnregisterTreeNode. Bold
 * and Italic do not keep their own state here; they are read from the face and written by
 * switching to a sibling face.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Primitives;
using MivaFen.Wpf;

namespace MivaFen.Graphics {
    /// <summary>
    /// Class describes standard PDF font.
    /// </summary>
    public class PdfStandardFont : PdfFont {

        /// <summary>
        /// Non-null only after ResolveSolution has handled a face value of 100 or more; every
        /// width, metric and encoding member checks it to choose between the static tables and
        /// delegation.
        /// </summary>
        private ConfigResolver currentLine;
        /// <summary>
        /// The current face; its integer value is the row index into every FunctionResolver table
        /// used below.
        /// </summary>
        private PdfStandardFontFace handlerHeader;

        /// <summary>
        /// Builds a font from an existing dictionary, so the face is deduced from its base font
        /// name rather than chosen by the caller.
        /// </summary>
        internal PdfStandardFont(PdfCosDictionary handlerHeader)
        {
            // The given dictionary is kept as is and is not rebuilt by ResolveSolution, so entries
            // already in it are preserved.
            cosFont = handlerHeader;

            // Reads the base font name, getting null when the entry is absent; a null or unmatched
            // name leaves handlerHeader at the enum's default value.
            var baseFont = handlerHeader.DetachIcon(MemoryInfo.BatchBuildMethod(71659), null);

            // analyze base font name to deduce standard pdf font face
            if (baseFont == MemoryInfo.BatchBuildMethod(23885))
            {
                this.handlerHeader = PdfStandardFontFace.Helvetica;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(72878))
            {
                this.handlerHeader = PdfStandardFontFace.HelveticaBold;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(72909))
            {
                this.handlerHeader = PdfStandardFontFace.HelveticaItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(72946))
            {
                this.handlerHeader = PdfStandardFontFace.HelveticaBoldItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(72991))
            {
                this.handlerHeader = PdfStandardFontFace.TimesRoman;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73016))
            {
                this.handlerHeader = PdfStandardFontFace.TimesRomanBold;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73039))
            {
                this.handlerHeader = PdfStandardFontFace.TimesRomanItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73066))
            {
                this.handlerHeader = PdfStandardFontFace.TimesRomanBoldItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(23947))
            {
                this.handlerHeader = PdfStandardFontFace.Courier;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73101))
            {
                this.handlerHeader = PdfStandardFontFace.CourierBold;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73128))
            {
                this.handlerHeader = PdfStandardFontFace.CourierItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73161))
            {
                this.handlerHeader = PdfStandardFontFace.CourierBoldItalic;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73202))
            {
                this.handlerHeader = PdfStandardFontFace.Symbol;
            }
            else if (baseFont == MemoryInfo.BatchBuildMethod(73217))
            {
                this.handlerHeader = PdfStandardFontFace.ZapfDingbats;
            }

            // currentLine is still null here, so the metrics always come from the static tables,
            // even for a name that matched none of the fourteen cases.
            UnregisterTreeNode();
        }

        /// <summary>
        /// Initializes new instance of PdfStandardFont class.
        /// </summary>
        public PdfStandardFont() :
            this(PdfStandardFontFace.Helvetica, 10d) {
        }

        /// <summary>
        /// Initializes new instance of PdfStandardFont class.
        /// </summary>
        /// <param name="fontFace">Standard font face.</param>
        /// <param name="size">Standard font size in points. Use Size property to set/get size after initialization.</param>
        public PdfStandardFont(PdfStandardFontFace fontFace, double size) {
            // Size must be set before ResolveSolution runs, because a face of 100 or more passes
            // Size into the ConfigResolver it creates.
            Size = size;
            handlerHeader = fontFace;
            Underline = false;
            Strikethrough = false;
            // Builds a fresh dictionary for the chosen face and, through UnregisterTreeNode, the
            // matching metrics.
            cosFont = ResolveSolution();
        }

        /// <summary>
        /// Initializes new instance of PdfStandardFont class that is copy of an existing font.
        /// </summary>
        /// <param name="font">Standard font used to initialize copy instance.</param>
        public PdfStandardFont(PdfStandardFont font) {
            // The face is copied directly; the Bold and Italic values read from the source derive
            // from that same face, so their setters below map it back to itself and leave it
            // unchanged.
            Size = font.Size;
            handlerHeader = font.FontFace;
            Italic = font.Italic;
            Bold = font.Bold;
            Underline = font.Underline;
            Strikethrough = font.Strikethrough;
            // A new dictionary is built instead of sharing the source's, so later changes to
            // either font do not affect the other.
            cosFont = ResolveSolution();
        }

        /// <summary>
        /// Gets or sets font face.
        /// </summary>
        /// <exception cref="PdfException">
        /// <para>Property could not be set due to internal error in standard font data.</para>
        /// <para>-or-</para>
        /// <para>Property could not be set due to internal error.</para>
        /// </exception>
        public PdfStandardFontFace FontFace {
            get {
                return handlerHeader;
            }
            set {
                // Assigning the current face again does nothing, which avoids rebuilding the
                // dictionary and metrics for no change.
                if (handlerHeader != value) {
                    handlerHeader = value;
                    cosFont = ResolveSolution();
                }
            }
        }
        
        /// <summary>
        /// Gets/sets font weight.
        /// </summary>
        public override bool Bold {

            // Derived only from the face: the regular, italic, Symbol and ZapfDingbats faces
            // return false, and every other face value returns true.
            get {
                var weatherChart = true;

                switch (handlerHeader) {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaItalic:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanItalic:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierItalic:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        weatherChart = false;
                        break;
                }

                return weatherChart;
            }
            set {
                // The flag is still passed to the base class, while this class decides the actual
                // weight by switching faces in the switch below.
                base.Bold = value;

                var acceptSettings = handlerHeader;

                switch (handlerHeader) {
                    case PdfStandardFontFace.Helvetica:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.TimesRoman;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    // Symbol and ZapfDingbats have no bold variant, so the face stays and only the
                    // base flag changes; faces not named in this switch also stay as they are.
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        acceptSettings = handlerHeader;
                        break;
                }

                // if new handler is different from the actual one
                if (acceptSettings != handlerHeader) {
                    // Going through FontFace rather than the field rebuilds cosFont and
                    // fontMetrics. For example, HelveticaItalic with Bold = true becomes
                    // HelveticaBoldItalic, and Bold = false then returns it to HelveticaItalic.
                    FontFace = acceptSettings;
                }
            }
        }

        /// <summary>
        /// Gets/sets italic property.
        /// </summary>
        public override bool Italic {

            // Mirrors the Bold getter: upright faces, Symbol and ZapfDingbats report false, and
            // every other face value reports true.
            get {
                var weatherChart = true;

                switch (handlerHeader) {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaBold:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanBold:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierBold:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        weatherChart = false;
                        break;
                }

                return weatherChart;
            }
            set {
                // Works like the Bold setter, keeping the weight and flipping only the slant. For
                // example, TimesRomanBold with Italic = true becomes TimesRomanBoldItalic.
                base.Italic = value;

                var acceptSettings = handlerHeader;

                switch (handlerHeader) {
                    case PdfStandardFontFace.Helvetica:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (value) {
                            // 0 -> 1
                            acceptSettings = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.TimesRoman;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value) {
                            // 1 -> 0
                            acceptSettings = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        acceptSettings = handlerHeader;
                        break;
                }

                // if new handler is different from the actual one
                if (acceptSettings != handlerHeader) {
                    // Like the Bold setter, the change goes through FontFace so that the
                    // dictionary and metrics follow the new face.
                    FontFace = acceptSettings;
                }
            }
        }

        /// <summary>
        /// Calculates width of character in unscaled space.
        /// </summary>
        /// <param name="charCode">Character to calculate width. Character has to have CharCode value equals to 0-255.</param>
        /// <returns>Char width in points.</returns>
        public override double GetCharWidth(char charCode) {
            // On the table path the character is first converted through the shared
            // DirectoryTable, and the first converted value picks the column in the width row for
            // this face; this is why the code must be within 0 to 255.
            if (currentLine == null)
            {
                // -- Convert char code
                //
                var convertedQueue = DirectoryTable.ToggleSelection.SaveQueue(charCode.ToString());

                // -- Return converted width
                //
                return FunctionResolver.rootGenerator[(int)handlerHeader][(int)convertedQueue[0]];
            }

            // Faces of 100 or more take their widths from the resolver rather than from the
            // tables.
            return currentLine.ReduceDisk(charCode);
        }

        internal override double ToggleAspect 
		{
            get {
                if (currentLine == null)
                {
                    // The table value is per 1000 units of text space and is scaled by the point
                    // size; a table value of 700 at Size 10 gives 10 * 700 / 1000 = 7. The same
                    // row supplies capsHeight in UnregisterTreeNode.
                    return Size * FunctionResolver.sessionDisposed[(int)handlerHeader] / 1000.0d;
                }
                return currentLine.ToggleAspect;
            }
        }

        internal override double HideDialog 
		{
            get {
                // On the table path this is simply the font size in points.
                if (currentLine == null)
                    return Size;
                return currentLine.HideDialog;
            }
        }

        internal override bool CopyDevice 
		{
            get {
                // On the table path this is always true; only resolver-backed faces can report
                // false.
                if (currentLine == null)
                    return true;
                return currentLine.CopyDevice;
            }
        }

        /// <summary>
        /// Builds the font dictionary for the current face and resets encoding and currentLine to
        /// match it, so it must run after every change of face.
        /// </summary>
        private PdfCosDictionaryContainer ResolveSolution() {
            PdfCosDictionaryContainer chart = null;

            var chartIndex = (int)handlerHeader;
            // The face value decides the path: below 100 a plain Type1 dictionary is built here,
            // and otherwise a ConfigResolver produces it.
            if (chartIndex < 100)
            {
                // normal font
                currentLine = null;
                chart = new PdfCosDictionaryContainer();

                chart[PdfNames.Type] = PdfNames.Font;
                chart[PdfNames.Subtype] = PdfNames.Type1;

                // Only faces with index 0 to 11 get a WinAnsiEncoding entry; faces 12 to 99 are
                // written without any Encoding entry.
                if (chartIndex < 12)
                {
                    chart[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                }

                // The base font name comes from the same table row, indexed by the face value.
                chart[PdfNames.BaseFont] = new PdfCosName(FunctionResolver.handlerHeader[chartIndex]);

                // Table faces use a DirectoryTable encoding, matching the one GetCharWidth uses to
                // convert characters.
                encoding = new DirectoryTable();
            }
            else
            {
                // The resolver is created with the current Size, so Size has to be set before this
                // runs.
                currentLine = new ConfigResolver(handlerHeader, Size);
                // The cast yields null if the resolver's object is not a
                // PdfCosDictionaryContainer, and that null is then returned as the dictionary.
                chart = currentLine.CosFont as PdfCosDictionaryContainer;
                encoding = new EditorCollection(false);
            }

            // Refreshed after currentLine is settled, because the metrics path depends on whether
            // it is null.
            UnregisterTreeNode();

            return chart;
        }


        private void UnregisterTreeNode() {
            PdfFontMetrics calculationHandler;

            if (currentLine == null)
            {
                int metricsIndex = (int)handlerHeader;
                // The same table row used for BaseFont is reused, minus its first character.
                string fontName = FunctionResolver.handlerHeader[metricsIndex].Substring(1);
                double[] widths = FunctionResolver.childHandler[metricsIndex];
                double fontWeight = FunctionResolver.firstPath[metricsIndex];
                double definition = FunctionResolver.namesMap[metricsIndex];
                // Shear, ascender, descender and the vertical bounding box offset are always zero
                // on the table path; the remaining values come from rows at the same index.
                double shear = 0.0d;
                double capsHeight = FunctionResolver.sessionDisposed[metricsIndex];
                double xHeight = FunctionResolver.logCollection[metricsIndex];
                double ascender = 0.0d;
                double descender = 0.0d;
                double bbxOffset = FunctionResolver.userDataHeader[metricsIndex];
                double bbyOffset = 0.0d;

                calculationHandler = new PdfFontMetrics(fontName, fontWeight, definition,
                    shear, capsHeight, xHeight, ascender, descender, bbxOffset, bbyOffset, widths);
            }
            else
            {
                calculationHandler = currentLine.Metrics;
            }

            // Replaces the inherited metrics on every call, so they always describe the face set
            // most recently.
            fontMetrics = calculationHandler;
        }

        internal override byte[] ToggleQueue(PdfEncoding handlerHeader, string timerID, double[] uriMap, bool reasonHeader)
        {
            byte[] outputQueue = null;

            // Table faces use the base class encoding; resolver faces hand every argument
            // unchanged to the resolver.
            if (currentLine == null)
            {
                return base.ToggleQueue(handlerHeader, timerID, uriMap, reasonHeader);
            }
            else
            {
                outputQueue = currentLine.ToggleQueue(handlerHeader, timerID, uriMap, reasonHeader);
            }

            return outputQueue;
        }
    }
}
