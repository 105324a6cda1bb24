/*
 * Represents one of the fourteen standard PDF fonts, or a face whose enum value is 100 or more,
 * which is backed by a RegistryService. Public constructors and the FontFace setter all run
 * CreateCosFont, which builds the font dictionary, picks the encoding and then refreshes the
 * metrics through InitFontMetrics. The Bold and Italic setters do not change a flag on their own;
 * they swap to the matching face, and that rebuilds everything. While extendedFont is null, widths
 * and sizes come from static per-face tables in ClientQueue, indexed by the face's enum value.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using System;
using System.Text;

namespace MivaFen.Graphics
{
    public class PdfStandardFont : PdfFont
    {
        /// <summary>
        /// Only CreateCosFont assigns or clears this field, so a font built by the internal
        /// constructor always keeps it null and uses the table path.
        /// </summary>
        private MivaFen.Uwp.RegistryService extendedFont;
        /// <summary>
        /// The enum value doubles as the row index into every ClientQueue table, so faces and table
        /// rows must stay in the same order.
        /// </summary>
        private PdfStandardFontFace fontFace;

        /// <summary>
        /// Wraps a font dictionary that is already present instead of building a new one; Size is
        /// not set here.
        /// </summary>
        internal PdfStandardFont(PdfCosDictionary fontDictionary)
        {
            // The dictionary passed in is kept as it is and is not rebuilt by CreateCosFont, so
            // its entries win over what the face would generate.
            this.cosFont = fontDictionary;
            // The names are compared with their leading slash, so JoinForm is expected to return
            // names in that form; a missing or unknown name matches no branch and leaves fontFace
            // at its default value.
            string baseFont = fontDictionary.JoinForm("/BaseFont", null);
            if (baseFont == "/Helvetica")
            {
                this.fontFace = PdfStandardFontFace.Helvetica;
            }
            else if (baseFont == "/Helvetica-Bold")
            {
                this.fontFace = PdfStandardFontFace.HelveticaBold;
            }
            else if (baseFont == "/Helvetica-Oblique")
            {
                this.fontFace = PdfStandardFontFace.HelveticaItalic;
            }
            else if (baseFont == "/Helvetica-BoldOblique")
            {
                this.fontFace = PdfStandardFontFace.HelveticaBoldItalic;
            }
            else if (baseFont == "/Times-Roman")
            {
                this.fontFace = PdfStandardFontFace.TimesRoman;
            }
            else if (baseFont == "/Times-Bold")
            {
                this.fontFace = PdfStandardFontFace.TimesRomanBold;
            }
            else if (baseFont == "/Times-Italic")
            {
                this.fontFace = PdfStandardFontFace.TimesRomanItalic;
            }
            else if (baseFont == "/Times-BoldItalic")
            {
                this.fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }
            else if (baseFont == "/Courier")
            {
                this.fontFace = PdfStandardFontFace.Courier;
            }
            else if (baseFont == "/Courier-Bold")
            {
                this.fontFace = PdfStandardFontFace.CourierBold;
            }
            else if (baseFont == "/Courier-Oblique")
            {
                this.fontFace = PdfStandardFontFace.CourierItalic;
            }
            else if (baseFont == "/Courier-BoldOblique")
            {
                this.fontFace = PdfStandardFontFace.CourierBoldItalic;
            }
            else if (baseFont == "/Symbol")
            {
                this.fontFace = PdfStandardFontFace.Symbol;
            }
            else if (baseFont == "/ZapfDingbats")
            {
                this.fontFace = PdfStandardFontFace.ZapfDingbats;
            }
            // Metrics still have to be loaded, because this constructor skips CreateCosFont, which
            // would normally do it.
            this.InitFontMetrics();
        }

        public PdfStandardFont()
            : this(PdfStandardFontFace.Helvetica, 10)
        {
        }

        /// <summary>
        /// Size is set before CreateCosFont, because an extended face is built with the Size
        /// current at that moment.
        /// </summary>
        public PdfStandardFont(PdfStandardFontFace fontFace, double size)
        {
            this.Size = size;
            this.fontFace = fontFace;
            this.Underline = false;
            this.Strikethrough = false;
            this.cosFont = this.CreateCosFont();
        }

        /// <summary>
        /// Assigning Italic and Bold goes through the overriding setters; since fontFace already
        /// matches the source, they find no face change, and the last line builds the dictionary
        /// once.
        /// </summary>
        public PdfStandardFont(PdfStandardFont font)
        {
            this.Size = font.Size;
            this.fontFace = font.FontFace;
            this.Italic = font.Italic;
            this.Bold = font.Bold;
            this.Underline = font.Underline;
            this.Strikethrough = font.Strikethrough;
            this.cosFont = this.CreateCosFont();
        }

        public PdfStandardFontFace FontFace
        {
            get { return this.fontFace; }
            // Setting the same face is a no-op, so the dictionary, encoding and metrics are only
            // rebuilt on a real change.
            set
            {
                if (this.fontFace != value)
                {
                    this.fontFace = value;
                    this.cosFont = this.CreateCosFont();
                }
            }
        }

        public override bool Bold
        {
            get
            {
                // The flag starts as true, so any face not in the list below, including extended
                // faces, reports bold.
                bool isBold = true;
                switch (this.fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaItalic:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanItalic:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierItalic:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        {
                            isBold = false;
                            break;
                        }
                }
                return isBold;
            }
            set
            {
                // The base flag is always recorded, even for Symbol and ZapfDingbats, which have
                // no bold variant and keep their face.
                base.Bold = value;
                PdfStandardFontFace newFace = this.fontFace;
                // Each case maps a face to its sibling that differs only in weight; asking for
                // what the face already has leaves newFace unchanged. Example: Helvetica with true
                // gives HelveticaBold, while HelveticaBold with true stays put.
                switch (this.fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.HelveticaBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaBold:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.Helvetica;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaItalic:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.HelveticaBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.HelveticaItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.Courier:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.CourierBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierBold:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.Courier;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierItalic:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.CourierBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.CourierItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRoman:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanBold:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.TimesRoman;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanItalic:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        {
                            newFace = this.fontFace;
                            break;
                        }
                }
                // Going through the FontFace property rather than the field makes the dictionary,
                // encoding and metrics follow the new face.
                if (newFace != this.fontFace)
                {
                    this.FontFace = newFace;
                }
            }
        }

        public override bool Italic
        {
            get
            {
                // Same pattern as Bold: the flag starts as true, so faces missing from this list
                // report italic.
                bool isItalic = true;
                switch (this.fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaBold:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanBold:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierBold:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        {
                            isItalic = false;
                            break;
                        }
                }
                return isItalic;
            }
            set
            {
                base.Italic = value;
                PdfStandardFontFace newFace = this.fontFace;
                // Each case changes only the slant and keeps the weight. Example: HelveticaBold
                // with true becomes HelveticaBoldItalic, and clearing it returns to HelveticaBold,
                // so Bold and Italic can be set in either order.
                switch (this.fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.HelveticaItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaBold:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.HelveticaBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.Helvetica;
                            }
                            break;
                        }
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.HelveticaBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.Courier:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.CourierItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierBold:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.CourierBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.Courier;
                            }
                            break;
                        }
                    case PdfStandardFontFace.CourierBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.CourierBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRoman:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanBold:
                        {
                            if (value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.TimesRoman;
                            }
                            break;
                        }
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        {
                            if (!value)
                            {
                                newFace = PdfStandardFontFace.TimesRomanBold;
                            }
                            break;
                        }
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        {
                            newFace = this.fontFace;
                            break;
                        }
                }
                if (newFace != this.fontFace)
                {
                    this.FontFace = newFace;
                }
            }
        }

        /// <summary>
        /// On the table path the character is first encoded, and its first byte selects a column in
        /// this face's row of uriInstance; any further bytes of a multi-byte result are ignored.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            if (this.extendedFont == null)
            {
                // Encoding through StreamTree.CloneProcess makes the table column match the byte
                // that will actually be written, not the UTF-16 code of the character.
                byte[] encodedBytes = MivaFen.Uwp.StreamTree.CloneProcess.UncheckAssembly(charCode.ToString());
                return MivaFen.Uwp.ClientQueue.uriInstance[(int)this.fontFace][(int)encodedBytes[0]];
            }
            return this.extendedFont.CloneProcess(charCode);
        }

        /// <summary>
        /// For standard faces the per-face table value is scaled by Size over 1000. Example: Size
        /// 10 and a table value of 700 give 7.
        /// </summary>
        internal override double UncheckAssembly
        {
            get
            {
                if (this.extendedFont == null)
                {
                    return (this.Size * MivaFen.Uwp.ClientQueue.activeNode[(int)this.fontFace]) / 1000;
                }

                return this.extendedFont.UncheckAssembly;
            }
        }

        /// <summary>
        /// Standard faces report the point size itself; extended faces supply their own value.
        /// </summary>
        internal override double RebuildAssembly
        {
            get
            {
                if (this.extendedFont == null)
                {
                    return this.Size;
                }
                return this.extendedFont.RebuildAssembly;
            }
        }

        /// <summary>
        /// Every standard face answers true; only an extended face can answer otherwise.
        /// </summary>
        internal override bool ShowPlugin
        {
            get
            {
                if (this.extendedFont == null)
                {
                    return true;
                }
                return this.extendedFont.ShowPlugin;
            }
        }

        /// <summary>
        /// Faces below 100 get a fresh Type1 dictionary built here; all others take the dictionary
        /// from a new RegistryService.
        /// </summary>
        private PdfCosDictionaryContainer CreateCosFont()
        {
            PdfCosDictionaryContainer fontDictionary = null;
            int faceIndex = (int)this.fontFace;
            // Setting extendedFont to null here is what sends every other member back to the table
            // path after a switch from an extended face.
            if (faceIndex < 100)
            {
                this.extendedFont = null;
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                // Only face indexes 0 to 11 get a WinAnsiEncoding entry; indexes 12 to 99 get no
                // Encoding key at all.
                if (faceIndex < 12)
                {
                    fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                }
                // BaseFont comes from the same versionID row that InitFontMetrics uses for the
                // font name.
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(MivaFen.Uwp.ClientQueue.versionID[faceIndex]);
                this.encoding = new MivaFen.Uwp.StreamTree();
            }
            else
            {
                // While extendedFont is set, all members delegate to it. It is cleared again when
                // FontFace changes back to a standard face.
                this.extendedFont = new MivaFen.Uwp.RegistryService(this.fontFace, this.Size);
                // If the extended font's CosFont is not a PdfCosDictionaryContainer, the as-cast
                // yields null, and null is what gets stored in cosFont.
                fontDictionary = this.extendedFont.CosFont as PdfCosDictionaryContainer;
                this.encoding = new MivaFen.Uwp.ImageLayout(false);
            }
            // Metrics are refreshed last, after extendedFont has been set or cleared, because
            // InitFontMetrics picks its branch from that field.
            this.InitFontMetrics();
            return fontDictionary;
        }

        private void InitFontMetrics()
        {
            if (this.extendedFont == null)
            {
                int faceIndex = (int)this.fontFace;
                // Substring(1) drops the first character of the versionID entry that CreateCosFont
                // turns into a PdfCosName.
                string fontName = MivaFen.Uwp.ClientQueue.versionID[faceIndex].Substring(1);
                double[] metricValues = MivaFen.Uwp.ClientQueue.childPropStore[faceIndex];
                double metric1 = MivaFen.Uwp.ClientQueue.timerToken[faceIndex];
                double metric2 = MivaFen.Uwp.ClientQueue.handlerCollection[faceIndex];
                // The third, sixth, seventh and ninth metrics have no table behind them and are
                // passed as 0.0 for every standard face.
                double metric3 = 0.0;

                double metric4 = MivaFen.Uwp.ClientQueue.activeNode[faceIndex];
                double metric5 = MivaFen.Uwp.ClientQueue.syncObjectInitialized[faceIndex];
                double metric6 = 0.0;
                double metric7 = 0.0;
                double metric8 = MivaFen.Uwp.ClientQueue.linePosition[faceIndex];
                double metric9 = 0.0;
                // The per-character array from childPropStore is passed as it is, together with
                // the scalar values gathered above.
                this.fontMetrics = new PdfFontMetrics(fontName, metric1, metric2, metric3, metric4, metric5, metric6, metric7, metric8, metric9, metricValues);
            }
            else
            {
                // An extended face supplies its own metrics object, so the table lookups above are
                // skipped.
                this.fontMetrics = this.extendedFont.Metrics;
            }
        }

        /// <summary>
        /// Standard faces use the encoding logic of the base class; extended faces hand all four
        /// arguments unchanged to RegistryService.
        /// </summary>
        internal override byte[] CleanServer(PdfEncoding fontEncoding, string text, double[] values, bool flag)
        {
            byte[] encoded = null;

            if (this.extendedFont == null)
            {
                return base.CleanServer(fontEncoding, text, values, flag);
            }
            else
            {
                encoded = this.extendedFont.CleanServer(fontEncoding, text, values, flag);
            }

            return encoded;
        }
    }
}
