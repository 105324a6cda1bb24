/*
 * Models one of the fixed set of standard PDF fonts and keeps its font dictionary, encoding and
 * metrics in step with the chosen face. Face values under 100 take a built-in path: a Type1
 * dictionary is built in place, and widths and metrics come from per-face tables in
 * FunctionService indexed by the face value. Higher face values hand the dictionary, metrics,
 * widths and text encoding to a VectorLayout instance. Changing FontFace, directly or through the
 * Bold and Italic setters, calls CreateCosFont again, which rebuilds the dictionary, replaces the
 * encoding and refreshes the metrics.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Xamarin.Mac;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents standard built-in PDF font.
    /// </summary>
    public class PdfStandardFont : PdfFont
    {
        /// <summary>
        /// Current face. On the built-in path its integer value is the row index into every
        /// FunctionService table used below.
        /// </summary>
        private PdfStandardFontFace standardFontFace;

        /// <summary>
        /// Null on the built-in path. Set only by CreateCosFont for face values of 100 and above,
        /// and every member below checks it to pick between the table lookups and delegation.
        /// </summary>
        private VectorLayout fontImplementation;

        #region Constructors
        /// <summary>
        /// Wraps a font dictionary that already exists instead of building one. The face is
        /// inferred from a name stored in that dictionary.
        /// </summary>
        internal PdfStandardFont(PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;
            // Reads a string entry whose key comes from FileCollection.DetachQueue, with null as
            // the fallback when the entry is absent.
            string baseFontName = fontDictionary.AddDomain(FileCollection.DetachQueue(68906), default(string));
            // Each branch compares the name with one fixed string and sets the matching face. If
            // no branch matches, standardFontFace keeps its default enum value.
            if (baseFontName == FileCollection.DetachQueue(24538)) {
                standardFontFace = PdfStandardFontFace.Helvetica;
            } else if (baseFontName == FileCollection.DetachQueue(70488)) {
                standardFontFace = PdfStandardFontFace.HelveticaBold;
            } else if (baseFontName == FileCollection.DetachQueue(70519)) {
                standardFontFace = PdfStandardFontFace.HelveticaItalic;
            } else if (baseFontName == FileCollection.DetachQueue(70556)) {
                standardFontFace = PdfStandardFontFace.HelveticaBoldItalic;
            } else if (baseFontName == FileCollection.DetachQueue(70601)) {
                standardFontFace = PdfStandardFontFace.TimesRoman;
            } else if (baseFontName == FileCollection.DetachQueue(70626)) {
                standardFontFace = PdfStandardFontFace.TimesRomanBold;
            } else if (baseFontName == FileCollection.DetachQueue(70649)) {
                standardFontFace = PdfStandardFontFace.TimesRomanItalic;
            } else if (baseFontName == FileCollection.DetachQueue(70676)) {
                standardFontFace = PdfStandardFontFace.TimesRomanBoldItalic;
            } else if (baseFontName == FileCollection.DetachQueue(24600)) {
                standardFontFace = PdfStandardFontFace.Courier;
            } else if (baseFontName == FileCollection.DetachQueue(70711)) {
                standardFontFace = PdfStandardFontFace.CourierBold;
            } else if (baseFontName == FileCollection.DetachQueue(70738)) {
                standardFontFace = PdfStandardFontFace.CourierItalic;
            } else if (baseFontName == FileCollection.DetachQueue(70771)) {
                standardFontFace = PdfStandardFontFace.CourierBoldItalic;
            } else if (baseFontName == FileCollection.DetachQueue(70812)) {
                standardFontFace = PdfStandardFontFace.Symbol;
            } else if (baseFontName == FileCollection.DetachQueue(70827)) {
                standardFontFace = PdfStandardFontFace.ZapfDingbats;
            }

            // CreateCosFont is not called here, so the supplied dictionary is kept,
            // fontImplementation stays null and the encoding field is left unset. Only the metrics
            // are built, from the tables for the inferred face.
            InitFontMetrics();
        }

        /// <summary>
        /// Creates and initializes new instance Helvetica font of size 10.
        /// </summary>
        public PdfStandardFont() : this(PdfStandardFontFace.Helvetica, 10)
        {
        }

        /// <summary>
        /// Creates and initializes new instance standard built-in font.
        /// </summary>
        /// <param name="fontFace">Font face</param>
        /// <param name="size">Font size</param>
        public PdfStandardFont(PdfStandardFontFace fontFace, double size)
        {
            // Size is assigned before CreateCosFont runs, because on the VectorLayout path that
            // call passes the current Size to the new layout.
            Size = size;
            standardFontFace = fontFace;
            Underline = false;
            Strikethrough = false;

            cosFont = CreateCosFont();
        }

        /// <summary>
        /// Creates and initializes new instance standard built-in font as copy of existing font.
        /// </summary>
        /// <param name="font">Original font.</param>
        public PdfStandardFont(PdfStandardFont font)
        {
            // The face is copied directly, so it already carries the source's bold and italic
            // style.
            Size = font.Size;
            standardFontFace = font.FontFace;
            // The Italic and Bold setters always update the base-class flags. Because the face
            // already matches the source, they usually find no face change and do not rebuild
            // anything.
            Italic = font.Italic;
            Bold = font.Bold;
            Underline = font.Underline;
            Strikethrough = font.Strikethrough;

            // Builds a new dictionary for the copy instead of sharing the source's cosFont.
            cosFont = CreateCosFont();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets font face.
        /// </summary>
        public PdfStandardFontFace FontFace
        {
            get 
            { 
                return standardFontFace; 
            }

            set 
            {
                // Assigning the same face does nothing, so the dictionary, encoding and metrics
                // are rebuilt only on a real change.
                if (standardFontFace != value)
                {
                    standardFontFace = value;
                    cosFont = CreateCosFont();
                }
            }
        }

        /// <summary>
        /// Gets or sets bold style for font.
        /// </summary>
        public override bool Bold
        {
            get
            {
                // Bold is read from the face, not from a stored flag. Only the listed regular and
                // italic faces, plus Symbol and ZapfDingbats, report false, and any face not
                // listed reports true.
                bool isBold = true;
                switch (standardFontFace) {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaItalic:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanItalic:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierItalic:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        isBold = false;
                        break;
                }

                return isBold;
            }

            set
            {
                // The base-class flag is stored whatever happens to the face. For Symbol or
                // ZapfDingbats, a true value is kept there even though this getter still returns
                // false.
                base.Bold = value;

                // Each family's face moves to its bold or non-bold partner and keeps its italic
                // state. For example, HelveticaItalic with value true becomes HelveticaBoldItalic.
                // Faces that have no case here keep their current face.
                PdfStandardFontFace newFace = standardFontFace;
                switch (standardFontFace) {
                    case PdfStandardFontFace.Helvetica:
                        if (value) {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (!value) {
                            newFace = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (value) {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value) {
                            newFace = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (!value) {
                            newFace = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (value) {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value) {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (!value) {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (value) {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    // These two faces have no bold variant, so the face never changes.
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = standardFontFace;
                        break;
                }


                // Assigning through the FontFace property, not the field, is what triggers
                // CreateCosFont.
                if (newFace != standardFontFace) {
                    FontFace = newFace;
                }
            }
        }

        /// <summary>
        /// Gets or sets italic style for font.
        /// </summary>
        public override bool Italic
        {
            get
            {
                // Italic mirrors Bold: it is derived from the face, and any face not listed
                // reports true.
                bool isItalic = true;
                switch (standardFontFace) {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaBold:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanBold:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierBold:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        isItalic = false;
                        break;
                }
                
                return isItalic;
            }

            set
            {
                // The base flag is updated first. The face then moves to its italic or upright
                // partner and keeps its weight, for example CourierBold with value true becomes
                // CourierBoldItalic.
                base.Italic = value;

                PdfStandardFontFace newFace = standardFontFace;
                switch (standardFontFace) {
                    case PdfStandardFontFace.Helvetica:
                        if (value) {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (value) {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value) {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (value) {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value) {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (value) {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value) {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = standardFontFace;
                        break;
                }


                // Going through the FontFace property rebuilds the dictionary and metrics only
                // when a new face was chosen.
                if (newFace != standardFontFace) {
                    FontFace = newFace;
                }
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets char width.
        /// </summary>
        /// <returns>Char width in PDF points.</returns>
        /// <param name="charCode">Char code.</param>
        public override double GetCharWidth(char charCode)
        {
            // On the built-in path, the character is encoded to bytes by
            // MenuResolver.CheckDatabase. The first byte then indexes this face's row in
            // FunctionService.variableCollection, so any byte value needs an entry in that row.
            if (fontImplementation == null) {
                byte[] encodedChar = MenuResolver.CheckDatabase.AllocateReference(charCode.ToString());
                return FunctionService.variableCollection[(int)standardFontFace][(int)encodedChar[0]];
            }
            // Fonts backed by VectorLayout take their width from the layout, which receives the
            // char itself.
            return fontImplementation.CheckDatabase(charCode);
        }
        #endregion

        #region PdfFont Members
        internal override double AllocateReference
        {
            get
            {
                if (fontImplementation == null) {
                    // Scales a per-1000 table value by the font size. For example, with a table
                    // value of 500 and Size 12, 12 * 500 / 1000 gives 6.
                    return Size * FunctionService.sessionPosition[(int)standardFontFace] / 1000;
                }
                return fontImplementation.AllocateReference;
            }
        }

        internal override double EnableMemory
        {
            get
            {
                if (fontImplementation == null) {
                    // On the built-in path this value is simply the font size.
                    return Size;
                }
                return fontImplementation.EnableMemory;
            }
        }

        internal override bool BatchBuildTemplate
        {
            get
            {
                if (fontImplementation == null) {
                    // The built-in path always reports true; otherwise the layout decides.
                    return true;
                }
                return fontImplementation.BatchBuildTemplate;
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Builds the font dictionary for the current face and replaces the encoding and metrics to
        /// match. Size and standardFontFace must already be set when this runs.
        /// </summary>
        private Core.Cos.PdfCosDictionaryContainer CreateCosFont()
        {
            Core.Cos.PdfCosDictionaryContainer fontDictionary = null;
            int faceIndex = (int)standardFontFace;
            // Face values under 100 use the built-in tables. Setting fontImplementation to null
            // here also drops any layout left over from an earlier face.
            if (faceIndex < 100) {
                fontImplementation = null;
                fontDictionary = new Core.Cos.PdfCosDictionaryContainer();
                fontDictionary[Core.PdfNames.Type] = Core.PdfNames.Font;
                fontDictionary[Core.PdfNames.Subtype] = Core.PdfNames.Type1;
                // Only face values 0 to 11 get a WinAnsiEncoding entry. Values from 12 to 99 are
                // written without any Encoding key.
                if (faceIndex < 12) {
                    fontDictionary[Core.PdfNames.Encoding] = Core.PdfNames.WinAnsiEncoding;
                }

                // BaseFont takes the same table string that InitFontMetrics later trims for the
                // metrics name.
                fontDictionary[Core.PdfNames.BaseFont] = new Core.Cos.PdfCosName(FunctionService.addressInstance[faceIndex]);
                encoding = new MenuResolver();
            } else {
                // The layout is created with the Size current at this moment.
                fontImplementation = new VectorLayout(standardFontFace, Size);
                // The cast uses as, so this returns null if the layout's CosFont is a different
                // dictionary type.
                fontDictionary = fontImplementation.CosFont as Core.Cos.PdfCosDictionaryContainer;
                encoding = new StreamSerializer(false);
            }

            // Metrics are refreshed on every rebuild, so they always follow the face that was just
            // chosen.
            InitFontMetrics();
            return fontDictionary;
        }

        /// <summary>
        /// Fills fontMetrics either from the FunctionService tables for the face or from the
        /// layout's own Metrics.
        /// </summary>
        private void InitFontMetrics()
        {
            if (fontImplementation == null) {
                int faceIndex = (int)standardFontFace;
                // Drops the first character of the stored name, which is the same string used as
                // the BaseFont name.
                string fontName = FunctionService.addressInstance[faceIndex].Substring(1);
                double[] charWidths = FunctionService.lockInitialized[faceIndex];
                double metric1 = FunctionService.namesToken[faceIndex];
                double metric2 = FunctionService.managerCount[faceIndex];
                // The third, sixth, seventh and ninth metric arguments are always zero on this
                // path; the others come from per-face tables.
                double metric3 = 0;
                double metric4 = FunctionService.sessionPosition[faceIndex];
                double metric5 = FunctionService.nodeToken[faceIndex];
                double metric6 = 0;
                double metric7 = 0;
                double metric8 = FunctionService.windowLength[faceIndex];
                double metric9 = 0;
                fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, charWidths);
            } else {
                fontMetrics = fontImplementation.Metrics;
            }
        }

        /// <summary>
        /// Converts text to bytes. The built-in path uses the base-class conversion, and a
        /// VectorLayout-backed font uses the layout's conversion with the same arguments.
        /// </summary>
        internal override byte[] NavigateConnection(PdfEncoding fontEncoding, string text, double[] glyphWidths, bool option)
        {
            byte[] result = null;
            if (fontImplementation == null) {
                return base.NavigateConnection(fontEncoding, text, glyphWidths, option);
            }

            result = fontImplementation.NavigateConnection(fontEncoding, text, glyphWidths, option);
            return result;
        }
        #endregion
    }
}
