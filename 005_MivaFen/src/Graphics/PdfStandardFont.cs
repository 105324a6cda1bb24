/*
 * Represents a PDF font built on a fixed set of faces. Face values below 100 are described by
 * per-face tables in ToolbarAttribute, and values of 100 and above are backed by a ToolbarInvoker.
 * The face value drives everything: CreateCosFont builds the font dictionary and encoding for it
 * and then calls InitializeMetrics, and the metric, width and text-conversion members check
 * embeddedFont to choose between the tables and the ToolbarInvoker. Bold and Italic are derived
 * from the face, and their setters move to the matching sibling face through FontFace, which
 * rebuilds everything only when the face really changes. A font read from an existing dictionary
 * keeps that dictionary and only fills in the face and metrics.
 */
namespace MivaFen.Graphics
{
    public class PdfStandardFont : PdfFont
    {
        /// <summary>
        /// Set only by CreateCosFont, and only for face values of 100 and above; while it is null,
        /// every metric and width member reads the ToolbarAttribute tables instead.
        /// </summary>
        private MivaFen.Xamarin.iOS.ToolbarInvoker embeddedFont;
        /// <summary>
        /// Used as the row index into every ToolbarAttribute table, so its integer value must stay
        /// within those tables' bounds.
        /// </summary>
        private PdfStandardFontFace fontFace;

        /// <summary>
        /// Wraps an existing font dictionary instead of building one. embeddedFont is never
        /// assigned here, so it stays null and the metrics always come from the tables.
        /// </summary>
        internal PdfStandardFont(MivaFen.Core.Cos.PdfCosDictionary fontDictionary)
        {
            cosFont = fontDictionary;

            // The name read from the dictionary is compared with == (ordinal string equality)
            // against each known name in turn, and the first match picks the face.
            string baseFontName = fontDictionary.ReplaceContext(MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(68906), null);

            if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24538))
            {
                this.fontFace = PdfStandardFontFace.Helvetica;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70488))
            {
                this.fontFace = PdfStandardFontFace.HelveticaBold;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70519))
            {
                this.fontFace = PdfStandardFontFace.HelveticaItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70556))
            {
                this.fontFace = PdfStandardFontFace.HelveticaBoldItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70601))
            {
                this.fontFace = PdfStandardFontFace.TimesRoman;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70626))
            {
                this.fontFace = PdfStandardFontFace.TimesRomanBold;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70649))
            {
                this.fontFace = PdfStandardFontFace.TimesRomanItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70676))
            {
                this.fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(24600))
            {
                this.fontFace = PdfStandardFontFace.Courier;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70711))
            {
                this.fontFace = PdfStandardFontFace.CourierBold;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70738))
            {
                this.fontFace = PdfStandardFontFace.CourierItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70771))
            {
                this.fontFace = PdfStandardFontFace.CourierBoldItalic;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70812))
            {
                this.fontFace = PdfStandardFontFace.Symbol;
            }

            else if (baseFontName == MivaFen.Xamarin.iOS.SelectionResolver.NavigateProcess(70827))
            {
                this.fontFace = PdfStandardFontFace.ZapfDingbats;
            }

            // If no name matches, fontFace keeps the enum's zero value, so the metrics are read
            // from the table rows at index 0. Unlike the public constructors, no new dictionary is
            // built.
            InitializeMetrics();
        }

        /// <summary>
        /// Defaults to Helvetica at size 10.
        /// </summary>
        public PdfStandardFont()
          : this(PdfStandardFontFace.Helvetica, 10)
        {
        }

        public PdfStandardFont(PdfStandardFontFace fontFace, double size)
        {
            // Size is assigned before CreateCosFont runs because, for face values of 100 and
            // above, the ToolbarInvoker is constructed with the current Size.
            Size = size;
            this.fontFace = fontFace;
            Underline = false;
            Strikethrough = false;
            cosFont = CreateCosFont();
        }

        public PdfStandardFont(PdfStandardFont font)
        {
            Size = font.Size;
            // The face is copied before Italic and Bold. Their setters then find that the face
            // already matches the flag, so they only store the base values and switch nothing.
            fontFace = font.FontFace;
            Italic = font.Italic;
            Bold = font.Bold;
            Underline = font.Underline;
            Strikethrough = font.Strikethrough;
            // Builds a new dictionary rather than reusing the source font's, so the copy gets its
            // own cosFont, encoding and embeddedFont.
            cosFont = CreateCosFont();
        }

        public PdfStandardFontFace FontFace
        {
            get
            {
                return fontFace;
            }

            set
            {
                // Assigning the current face again skips rebuilding the dictionary, encoding and
                // metrics.
                if (fontFace != value)
                {
                    fontFace = value;
                    cosFont = CreateCosFont();
                }
            }
        }

        public override bool Bold
        {
            get
            {
                // Starts at true and clears it only for the listed non-bold faces. For example,
                // HelveticaBold reports true, and so does any face not listed, including values of
                // 100 and above.
                bool isBold = true;

                switch (fontFace)
                {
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
                // The base flag records the requested value even when the face cannot change, as
                // with Symbol.
                base.Bold = value;
                PdfStandardFontFace newFace = fontFace;

                // Maps the current face to its bold or non-bold sibling. For example,
                // HelveticaItalic with value true becomes HelveticaBoldItalic. Symbol,
                // ZapfDingbats and any unlisted face keep their current face.
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Helvetica;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }

                        break;
                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBold;
                        }

                        break;
                    case PdfStandardFontFace.CourierBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Courier;
                        }

                        break;
                    case PdfStandardFontFace.CourierItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }

                        break;
                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }

                        break;
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = fontFace;
                        break;
                }

                // Going through FontFace rather than the field rebuilds cosFont, the encoding and
                // the metrics for the new face.
                if (newFace != fontFace)
                {
                    FontFace = newFace;
                }
            }
        }

        public override bool Italic
        {
            get
            {
                // Mirrors Bold: only the listed upright faces report false. For example,
                // CourierBoldItalic reports true, and so does any face not listed.
                bool isItalic = true;

                switch (fontFace)
                {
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
                // Stored in the base class even when the face stays the same.
                base.Italic = value;
                PdfStandardFontFace newFace = fontFace;

                // Maps the current face to its italic or upright sibling. For example,
                // TimesRomanBold with value true becomes TimesRomanBoldItalic, and
                // TimesRomanItalic with false becomes TimesRoman.
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Helvetica;
                        }

                        break;
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }

                        break;
                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }

                        break;
                    case PdfStandardFontFace.CourierBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.CourierItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Courier;
                        }

                        break;
                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.CourierBold;
                        }

                        break;
                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }

                        break;
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }

                        break;
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = fontFace;
                        break;
                }

                if (newFace != fontFace)
                {
                    FontFace = newFace;
                }
            }
        }

        public override double GetCharWidth(char charCode)
        {
            // Built-in path: the character is converted with ReduceOutline.ChangeResource, and the
            // first byte of the result picks the width.
            if (embeddedFont == null)
            {
                byte[] codes = MivaFen.Xamarin.iOS.ImageInfo.ReduceOutline.ChangeResource(
                    charCode.ToString());
                // rootNames holds one row per face, indexed by the face value, and the first
                // converted byte selects the column. The conversion must yield at least one byte
                // for codes[0] to exist.
                return MivaFen.Xamarin.iOS.ToolbarAttribute.rootNames[(int)fontFace][codes[0]];
            }

            // For face values of 100 and above, the width comes from the ToolbarInvoker instead.
            return embeddedFont.ReduceOutline(charCode);
        }

        internal override double ChangeResource
        {
            get
            {
                if (embeddedFont == null)
                {
                    // Scales the face's currentCancel entry by Size/1000. For example, Size 12
                    // with a table value of 1000 gives 12. InitializeMetrics passes the same table
                    // value as lineHeight.
                    return Size * MivaFen.Xamarin.iOS.ToolbarAttribute.currentCancel[(int)fontFace] / 1000;
                }

                return embeddedFont.ChangeResource;
            }
        }

        internal override double FreeAddin
        {
            get
            {
                if (embeddedFont == null)
                {
                    // Without a ToolbarInvoker, this value is simply the font size.
                    return Size;
                }

                return embeddedFont.FreeAddin;
            }
        }

        internal override bool ConnectDeployment
        {
            get
            {
                if (embeddedFont == null)
                {
                    // Fixed at true for built-in faces; only the ToolbarInvoker can report
                    // otherwise.
                    return true;
                }

                return embeddedFont.ConnectDeployment;
            }
        }

        /// <summary>
        /// Called whenever the face is set through the public constructors or FontFace. It switches
        /// embeddedFont, the encoding field and the metrics together, so all three always describe
        /// the same face.
        /// </summary>
        private MivaFen.Core.Cos.PdfCosDictionaryContainer CreateCosFont()
        {
            MivaFen.Core.Cos.PdfCosDictionaryContainer fontDictionary = null;
            int faceIndex = (int)fontFace;

            // The face value selects the kind of backing: below 100 the font is described by the
            // tables, and from 100 up by a ToolbarInvoker.
            if (faceIndex < 100)
            {
                // Clearing this sends InitializeMetrics, GetCharWidth and the other members back
                // to the tables when a face switches from 100 or above to below 100.
                embeddedFont = null;
                fontDictionary = new MivaFen.Core.Cos.PdfCosDictionaryContainer();
                fontDictionary[MivaFen.Core.PdfNames.Type] = MivaFen.Core.PdfNames.Font;
                fontDictionary[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Type1;

                // Only face values below 12 get an Encoding entry; values from 12 to 99 are
                // written without one.
                if (faceIndex < 12)
                {
                    fontDictionary[MivaFen.Core.PdfNames.Encoding] = MivaFen.Core.PdfNames.WinAnsiEncoding;
                }

                // The same nodeInitialized entry, minus its first character, becomes the font name
                // in the metrics.
                fontDictionary[MivaFen.Core.PdfNames.BaseFont] = new MivaFen.Core.Cos.PdfCosName(
                  MivaFen.Xamarin.iOS.ToolbarAttribute.nodeInitialized[faceIndex]);

                encoding = new MivaFen.Xamarin.iOS.ImageInfo();
            }

            else
            {
                // The ToolbarInvoker supplies both the dictionary and, later, the metrics. It is
                // built with the current Size, so Size must be set before this runs.
                embeddedFont = new MivaFen.Xamarin.iOS.ToolbarInvoker(fontFace, Size);
                fontDictionary = embeddedFont.CosFont as MivaFen.Core.Cos.PdfCosDictionaryContainer;
                encoding = new MivaFen.Xamarin.iOS.PackageList(false);
            }

            // Runs after embeddedFont has been assigned or cleared, because InitializeMetrics
            // branches on it.
            InitializeMetrics();
            return fontDictionary;
        }

        private void InitializeMetrics()
        {
            if (embeddedFont == null)
            {
                int faceIndex = (int)fontFace;
                // The table entry is stored with one leading character, which is dropped here but
                // kept in the BaseFont name written by CreateCosFont.
                string fontName = MivaFen.Xamarin.iOS.ToolbarAttribute.nodeInitialized[faceIndex].Substring(1);
                double[] widths = MivaFen.Xamarin.iOS.ToolbarAttribute.reason[faceIndex];
                double ascent = MivaFen.Xamarin.iOS.ToolbarAttribute.lineHandle[faceIndex];
                double descent = MivaFen.Xamarin.iOS.ToolbarAttribute.userDataInstance[faceIndex];
                // The built-in tables supply no values for line gap, x-height, italic angle or the
                // last metric, so each is fixed at 0.
                double lineGap = 0;
                // The same currentCancel entry that ChangeResource scales by Size/1000.
                double lineHeight = MivaFen.Xamarin.iOS.ToolbarAttribute.currentCancel[faceIndex];
                double capHeight = MivaFen.Xamarin.iOS.ToolbarAttribute.generatorID[faceIndex];
                double xHeight = 0;
                double italicAngle = 0;
                double stemWidth = MivaFen.Xamarin.iOS.ToolbarAttribute.nodeID[faceIndex];
                double extraMetric = 0;
                fontMetrics = new PdfFontMetrics(fontName, ascent, descent, lineGap, lineHeight, capHeight, xHeight, italicAngle, stemWidth, extraMetric, widths);
                return;
            }

            // Face values of 100 and above take their metrics straight from the ToolbarInvoker.
            fontMetrics = embeddedFont.Metrics;
        }

        internal override byte[] NavigateForm(MivaFen.Core.Encodings.PdfEncoding textEncoding,
            string text, double[] widths, bool option)
        {
            byte[] result = null;

            // Built-in faces fall back to the base class's conversion, and only a ToolbarInvoker
            // overrides it.
            if (embeddedFont == null)
            {
                return base.NavigateForm(textEncoding, text, widths, option);
            }

            result = embeddedFont.NavigateForm(textEncoding, text, widths, option);

            return result;
        }
    }
}
