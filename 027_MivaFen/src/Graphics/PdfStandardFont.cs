/*
 * Represents a PDF font drawn from PdfStandardFontFace and supplies the COS font dictionary,
 * encoding, metrics and glyph widths that PdfFont needs. Faces whose numeric value is below 100
 * are built directly from the MenuItemScope tables. Any other face is handed to a DockingPaneToken
 * kept in extendedFont, and every width, metric and text-encoding member checks that field for
 * null to choose between the two paths. Bold and Italic are read from the face itself, and setting
 * them swaps to the matching face through FontFace, whose setter rebuilds the dictionary with
 * CreateCosFont, which then reloads the metrics. The internal constructor instead takes an
 * existing dictionary and works out its face from the stored name.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Mono;

namespace MivaFen.Graphics
{
    public class PdfStandardFont : PdfFont
    {
        // ******************************************************************
        // Private Properties 
        // ******************************************************************
        private DockingPaneToken extendedFont;
        /// <summary>
        /// The face that selects the table rows, or the extended delegate, and from which Bold and
        /// Italic are derived.
        /// </summary>
        private PdfStandardFontFace standardFontFace;
        // ******************************************************************
        // Internal Constructors 
        // ******************************************************************
        // ******************************************************************
        // internal PdfStandardFont (PdfCosDictionary fontDictionary)
        // ******************************************************************
        internal PdfStandardFont(PdfCosDictionary fontDictionary)
        {
            // The given dictionary is kept as it is and CreateCosFont is never called here, so
            // extendedFont stays null and only the table path is used.
            cosFont = fontDictionary;

            // Reads a name entry from the dictionary, defaulting to null. A missing or
            // unrecognised name falls through every branch below and leaves standardFontFace at
            // its default enum value.
            string baseFontName = fontDictionary.ViewCommand(ClientSettings.CloneDirectory(68775), null);

            // Each branch compares against one fixed string and maps it to exactly one of the
            // fourteen faces tested here. The first match wins.
            if (baseFontName == ClientSettings.CloneDirectory(24396))
            {
                this.standardFontFace = PdfStandardFontFace.Helvetica;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70357))
            {
                this.standardFontFace = PdfStandardFontFace.HelveticaBold;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70388))
            {
                this.standardFontFace = PdfStandardFontFace.HelveticaItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70425))
            {
                this.standardFontFace = PdfStandardFontFace.HelveticaBoldItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70470))
            {
                this.standardFontFace = PdfStandardFontFace.TimesRoman;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70495))
            {
                this.standardFontFace = PdfStandardFontFace.TimesRomanBold;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70518))
            {
                this.standardFontFace = PdfStandardFontFace.TimesRomanItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70545))
            {
                this.standardFontFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(24458))
            {
                this.standardFontFace = PdfStandardFontFace.Courier;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70580))
            {
                this.standardFontFace = PdfStandardFontFace.CourierBold;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70607))
            {
                this.standardFontFace = PdfStandardFontFace.CourierItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70640))
            {
                this.standardFontFace = PdfStandardFontFace.CourierBoldItalic;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70681))
            {
                this.standardFontFace = PdfStandardFontFace.Symbol;
            }
            else if (baseFontName == ClientSettings.CloneDirectory(70696))
            {
                this.standardFontFace = PdfStandardFontFace.ZapfDingbats;
            }

            // Loads metrics for whatever face was chosen. Because extendedFont is still null, they
            // come from the MenuItemScope tables indexed by that face.
            InitializeMetrics();
        }

        // ******************************************************************
        // Public Constructors 
        // ******************************************************************
        // ******************************************************************
        // public PdfStandardFont () 
        // ******************************************************************
        public PdfStandardFont()
            : this(PdfStandardFontFace.Helvetica, 10)
        {
        }

        // ******************************************************************
        // public PdfStandardFont (PdfStandardFontFace fontFace, double size) 
        // ******************************************************************
        public PdfStandardFont(PdfStandardFontFace fontFace, double size)
        {
            // Size must be set before CreateCosFont, because the extended path passes the current
            // Size to the DockingPaneToken it creates.
            Size = size;
            // The face is assigned to the field directly rather than through FontFace, so the
            // dictionary is built exactly once, by the call below.
            standardFontFace = fontFace;

            // Bold and Italic are not set here, because both are implied by the face chosen above.
            Underline = false;
            Strikethrough = false;

            cosFont = CreateCosFont();
        }


        // ******************************************************************
        // public PdfStandardFont (PdfStandardFont font)
        // ******************************************************************
        public PdfStandardFont(PdfStandardFont font)
        {
            // Copies the face and styles and then builds a fresh dictionary, rather than sharing
            // the source font's cosFont.
            Size = font.Size;
            standardFontFace = font.FontFace;

            // The setters run before cosFont is rebuilt. Since the copied face already implies
            // these Bold and Italic values, each switch keeps the current face and only the base
            // flags are stored.
            Italic = font.Italic;
            Bold = font.Bold;
            Underline = font.Underline;
            Strikethrough = font.Strikethrough;

            cosFont = CreateCosFont();
        }

        // ******************************************************************
        // Public Properties 
        // ******************************************************************
        // ******************************************************************
        // public PdfStandardFontFace FontFace
        // ******************************************************************
        public PdfStandardFontFace FontFace
        {
            get
            {
                return standardFontFace;
            }

            set
            {
                // Rebuilding only on a real change avoids recreating the dictionary, the extended
                // delegate and the metrics on every assignment.
                if (standardFontFace != value)
                {
                    standardFontFace = value;

                    // Replaces cosFont, sets or clears extendedFont, resets the encoding and
                    // reloads the metrics in one step.
                    cosFont = CreateCosFont();
                }
            }
        }
        // ******************************************************************
        // public override bool Bold 
        // ******************************************************************
        public override bool Bold
        {
            get
            {
                // Starts as true so that every face not listed below, including any face outside
                // these cases, reports bold.
                bool result = true;

                switch (standardFontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaItalic:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanItalic:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierItalic:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        result = false;
                        break;
                }

                return result;
            }

            set
            {
                // The base flag is stored even when the face cannot change. For Symbol or
                // ZapfDingbats, this getter still returns false afterwards.
                base.Bold = value;

                // Starts from the current face and moves only to the bold or non-bold variant in
                // the same family. For example, HelveticaItalic with value true becomes
                // HelveticaBoldItalic, and TimesRomanBold with value false becomes TimesRoman.
                PdfStandardFontFace fontFace = standardFontFace;

                switch (standardFontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    // These faces keep their face whatever the value. Any face not named in the
                    // switch is also left unchanged.
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        // has no Bold version of the font
                        fontFace = standardFontFace;
                        break;
                }

                // Assigning through the FontFace property, not the field, makes the setter rebuild
                // the dictionary and metrics for the new face.
                if (fontFace != standardFontFace)
                {
                    FontFace = fontFace;
                }
            }
        }
        // ******************************************************************
        // public override bool Italic 
        // ******************************************************************
        public override bool Italic
        {
            get
            {
                // Starts as true, so every face not listed below reports italic.
                bool result = true;

                switch (standardFontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaBold:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanBold:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierBold:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        result = false;
                        break;
                }

                return result;
            }

            set
            {
                // As with Bold, the base flag is stored even when no italic variant exists.
                base.Italic = value;

                // Mirrors the Bold setter, keeping the weight and changing only the slant. For
                // example, CourierBold with value true becomes CourierBoldItalic, and
                // HelveticaItalic with value false becomes Helvetica.
                PdfStandardFontFace fontFace = standardFontFace;

                switch (standardFontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBold:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.Helvetica;
                        }
                        break;

                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;

                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierBold:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.CourierItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.Courier;
                        }
                        break;

                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.CourierBold;
                        }
                        break;

                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBold:
                        if (value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;

                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            fontFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;

                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        // has no Italic version of the font
                        fontFace = standardFontFace;
                        break;
                }

                // The FontFace setter rebuilds the dictionary only if the switch above picked a
                // different face.
                if (fontFace != standardFontFace)
                {
                    FontFace = fontFace;
                }
            }
        }

        // ******************************************************************
        // Public Methods 
        // ******************************************************************
        // ******************************************************************
        // public override double GetCharWidth(char charCode)
        // ******************************************************************
        public override double GetCharWidth(char charCode)
        {
            // On the table path, the character is first encoded with the DatabaseSerializer
            // encoder. Only the first resulting byte indexes the face's width row in urlInstance,
            // and the stored value is returned unscaled by Size.
            if (extendedFont == null)
            {
                byte[] charBytes = DatabaseSerializer.AttachConfig.DisableDevice(charCode.ToString());

                return MenuItemScope.urlInstance[(int)standardFontFace][(int)charBytes[0]];
            }
            // Faces on the extended path take their width from the delegate for the character
            // itself, without any byte encoding.
            return extendedFont.AttachConfig(charCode);
        }

        // ******************************************************************
        // Internal Properties 
        // ******************************************************************
        // ******************************************************************
        // internal override double DisableDevice
        // ******************************************************************
        internal override double DisableDevice
        {
            get
            {
                if (extendedFont == null)
                {
                    // Scales the face's table value by Size in thousandths. For example, a Size of
                    // 10 and a table value of 700 give 10 * 700 / 1000 = 7.
                    return Size * MenuItemScope.propStoreCollection[(int)standardFontFace] / 1000;
                }
                return extendedFont.DisableDevice;
            }
        }
        // ******************************************************************
        // internal override double NavigateLine
        // ******************************************************************
        internal override double NavigateLine
        {
            get
            {
                if (extendedFont == null)
                {
                    // Table faces report their point size unchanged here.
                    return Size;
                }
                return extendedFont.NavigateLine;
            }
        }
        // ******************************************************************
        // internal override bool ExitActivity
        // ******************************************************************
        internal override bool ExitActivity
        {
            get
            {
                if (extendedFont == null)
                {
                    // Table faces always report true.
                    return true;
                }
                return extendedFont.ExitActivity;
            }
        }

        // ******************************************************************
        // Private Methods
        // ******************************************************************
        // ******************************************************************
        // private PdfCosDictionaryContainer CreateCosFont()
        // ******************************************************************
        private PdfCosDictionaryContainer CreateCosFont()
        {
            // This local hides the cosFont field. The callers assign the returned value to the
            // field themselves.
            PdfCosDictionaryContainer cosFont = null;

            int fontIndex = (int)standardFontFace;

            // Face values below 100 are described by the MenuItemScope tables, and everything else
            // goes through DockingPaneToken.
            if (fontIndex < 100)
            {
                // Clearing the delegate switches the width, metric and encoding members back to
                // the table path after a face change.
                extendedFont = null;

                // Builds a Type1 font dictionary whose BaseFont comes from syncObjectHandle for
                // this face, and installs a DatabaseSerializer as the text encoding.
                cosFont = new PdfCosDictionaryContainer();

                cosFont[PdfNames.Type] = PdfNames.Font;
                cosFont[PdfNames.Subtype] = PdfNames.Type1;

                // Only faces below 12 get a WinAnsiEncoding entry. Faces from 12 to 99 have no
                // Encoding entry, so a PDF reader falls back on the font's built-in encoding.
                if (fontIndex < 12)
                {
                    cosFont[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                }

                // base font name
                cosFont[PdfNames.BaseFont] = new PdfCosName(MenuItemScope.syncObjectHandle[fontIndex]);

                // font encoding
                encoding = new DatabaseSerializer();
            }
            else
            {
                // The delegate captures the Size in effect at this moment. A later change to Size
                // does not recreate it, because only a face change calls CreateCosFont.
                extendedFont = new DockingPaneToken(standardFontFace, Size);

                // Takes the delegate's dictionary through an as cast, which yields null if it is
                // not a PdfCosDictionaryContainer, and then installs a ViewContext created with
                // false as the encoding.
                cosFont = extendedFont.CosFont as PdfCosDictionaryContainer;

                // font encoding
                encoding = new ViewContext(false);

            }

            // Runs after extendedFont has been set or cleared, so InitializeMetrics reads from the
            // right source for the new face.
            InitializeMetrics();

            return cosFont;
        }

        // ******************************************************************
        // private void InitializeMetrics()
        // ******************************************************************
        private void InitializeMetrics()
        {
            if (extendedFont == null)
            {
                int fontIndex = (int)standardFontFace;

                // Drops the first character of the same table entry that is used unchanged for the
                // BaseFont name in CreateCosFont.
                string fontName = MenuItemScope.syncObjectHandle[fontIndex].Substring(1);
                // Each metric below is read from its own MenuItemScope table at the face's index.
                // That index must therefore exist in every table, or an IndexOutOfRangeException
                // is thrown.
                double[] charWidths = MenuItemScope.valuesSet[fontIndex];
                double metric1 = MenuItemScope.activeColor[fontIndex];
                double metric2 = MenuItemScope.firstLine[fontIndex];
                // The third, sixth, seventh and ninth metrics have no table and are always passed
                // as zero.
                double metric3 = 0;
                double metric4 = MenuItemScope.propStoreCollection[fontIndex];
                double metric5 = MenuItemScope.activeNode[fontIndex];
                double metric6 = 0;
                double metric7 = 0;
                double metric8 = MenuItemScope.logCount[fontIndex];
                double metric9 = 0;

                fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, charWidths);
            }
            else
            {
                // Shares the delegate's metrics object instead of building a new PdfFontMetrics.
                fontMetrics = extendedFont.Metrics;
            }
        }

        // ******************************************************************
        // internal override byte[] CloneReference(PdfEncoding fontEncoding, string text, double[] charWidths, bool subsetFont)
        // ******************************************************************
        internal override byte[] CloneReference(PdfEncoding fontEncoding, string text, double[] charWidths, bool subsetFont)
        {
            byte[] result = null;

            if (extendedFont == null)
            {
                // Table faces use the base class's encoding of the text with the supplied encoding
                // and widths.
                return base.CloneReference(fontEncoding, text, charWidths, subsetFont);
            }

            // Extended faces let the delegate produce the bytes with the same arguments.
            result = extendedFont.CloneReference(fontEncoding, text, charWidths, subsetFont);

            return result as byte[];
        }
    }
}
