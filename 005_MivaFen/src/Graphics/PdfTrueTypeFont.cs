/*
 * Wraps a PDF font dictionary together with parsed OpenType/TrueType data and turns text into PDF
 * string bytes, widths and glyph outlines. An instance is built in one of three ways: from an
 * existing dictionary (reading the embedded FontFile2 or the BaseFont name), from a font file or
 * stream through OtfStreamParser and Init, or by copying another instance. Every construction path
 * ends by filling glyphWidths and fontMetrics from the dictionary, so cosFont must be set first.
 * For non-Type0 fonts text goes through byte encodings. For Type0 fonts text becomes two-byte
 * glyph indices, often inside TJ arrays with kerning or positioning, and each glyph marked for
 * subsetting also gets its width added to the descendant's W array.
 */
using System;
using System.IO;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents OpenType font with TrueType outlines (.otf extension).
    /// </summary>
    public class PdfTrueTypeFont : PdfFont
    {
        #region Fields

        /// <summary>
        /// Parsed font program. Glyph lookup, advances, kerning and subset marking all go through
        /// it. It stays null when the dictionary constructor finds no FontFile2 or is called with
        /// enableSubset false, and DeleteEmulator can fill it later. Members that dereference it
        /// without a check (EnableFontSubset, DetachActivator, the Type0 path of InsertWindow,
        /// JoinProject, SelectVector, GetGlyphOutline) need it to be non-null.
        /// </summary>
        protected OtfFont otfFont;
        /// <summary>
        /// Typography features passed to every character-to-glyph lookup (TestPackage, JoinView,
        /// PublishLine), so they decide which glyphs are produced and measured.
        /// </summary>
        internal PdfTrueTypeFontFeatures features;
        /// <summary>
        /// Flat array of triples (first code, last code, width) built by UpdateGlyphWidths from the
        /// dictionary. GetCharWidth scans it only when there is no parsed font program.
        /// </summary>
        private ushort[] glyphWidths;

        /// <summary>
        /// When true, DisposeServer also passes the original text to otfFont.UpdateVector along
        /// with the glyph codes.
        /// </summary>
        protected bool enableTextCopy;

        /// <summary>
        /// Backing value for EnableFontSubset; set from the enableSubset argument in
        /// InitializeFontObject.
        /// </summary>
        private bool subset;

        private string name;

        #endregion

        #region Constructors

        /// <summary>
        /// Wraps a font dictionary that already exists. The font program is parsed only when
        /// subsetting is requested and FontFile2 is present; otherwise only the name is taken from
        /// BaseFont.
        /// </summary>
        internal PdfTrueTypeFont(PdfCosDictionary cosFont, bool enableSubset)
        {
            this.features = new PdfTrueTypeFontFeatures();
            this.cosFont = cosFont;

            // If the dictionary has no FontDescriptor, neither branch runs and name stays null.
            PdfCosDictionary fontDescriptorDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptorDict != null)
            {
                PdfCosStream fontFile = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;
                if (fontFile != null && enableSubset)
                {
                    OtfStreamParser parser = new OtfStreamParser(fontFile.DecodedStream, 0, null);
                    this.otfFont = parser.LoadFont();

                    this.name = this.otfFont.RemoveCommand;
                }
                else
                {
                    // ReplaceContext falls back to "/" when BaseFont is missing, and Substring(1)
                    // drops the leading character. Any prefix up to the first '+' is then removed,
                    // so "/ABCDEF+Arial" becomes "ABCDEF+Arial" and then "Arial".
                    this.name = cosFont.ReplaceContext("BaseFont", "/").Substring(1);
                    int commaIndex = this.name.IndexOf("+");
                    if (commaIndex != -1)
                    {
                        this.name = this.name.Substring(commaIndex + 1);
                    }
                }
            }

            // Encoding can be a name or a dictionary whose BaseEncoding holds the name. When
            // neither is found, an empty name is passed to PdfEncoding.AttachIcon.
            PdfCosName encoding = cosFont[PdfNames.Encoding] as PdfCosName;
            if (encoding == null)
            {
                PdfCosDictionary encodingDict = cosFont[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDict != null)
                {
                    encoding = encodingDict[PdfNames.BaseEncoding] as PdfCosName;
                }
            }

            string encodingName = encoding != null ? encoding.Value : "";

            this.encoding = PdfEncoding.AttachIcon(encodingName);

            this.enableTextCopy = true;

            // Must run after cosFont is assigned, because both widths and metrics are read from
            // the dictionary.
            this.UpdateGlyphWidthsInternal();
        }

        /// <summary>
        /// Creates new instance of the PdfTrueTypeFont class by loading font from file.
        /// </summary>
        /// <param name="fileName">TrueType font file.</param>
        /// <param name="encodingName">Character encoding name.</param>
        /// <param name="size">Font size.</param>
        /// <param name="enableSubset">
        /// true if font subset should be created; otherwise, false.
        /// Has effect only if document is exported with PdfExportFontOptions.Subset option.
        /// </param>
        /// <param name="unicode">true if text in this font should be encoded as Unicode; otherwise, false.</param>
        /// <param name="advancedTypographyFeatures">Font advanced typography features.</param>
        internal PdfTrueTypeFont(string fileName, int encodingName, double size, bool enableSubset, bool unicode, PdfTrueTypeFontFeatures advancedTypographyFeatures)
        {
            // The file is opened read-only and shared for reading, and it is closed as soon as
            // Init returns. Everything needed from the stream must therefore be read inside Init.
            using (FileStream ms = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                this.Init(ms, encodingName, size, enableSubset, unicode, advancedTypographyFeatures);
            }
        }

        /// <summary>
        /// Creates new instance of the PdfTrueTypeFont class by loading font from file.
        /// </summary>
        /// <param name="fontFile">Font file stream.</param>
        /// <param name="encodingName">Character encoding name.</param>
        /// <param name="size">Font size.</param>
        /// <param name="enableSubset">
        /// true if font subset should be created; otherwise, false.
        /// Has effect only if document is exported with PdfExportFontOptions.Subset option.
        /// </param>
        /// <param name="unicode">true if text in this font should be encoded as Unicode; otherwise, false.</param>
        /// <param name="advancedTypographyFeatures">Font advanced typography features.</param>
        internal PdfTrueTypeFont(Stream fontFile, int encodingName, double size, bool enableSubset, bool unicode, PdfTrueTypeFontFeatures advancedTypographyFeatures)
        {
            // The caller keeps ownership of fontFile; this constructor does not close it.
            this.Init(fontFile, encodingName, size, enableSubset, unicode, advancedTypographyFeatures);
        }

        /// <summary>
        /// The copy shares the source's parsed font, dictionary, metrics and glyphWidths array
        /// instead of cloning them, so a later change to the dictionary or the subset marks affects
        /// both instances. The typography features are reset to defaults rather than copied, and
        /// bold and italic are not assigned here.
        /// </summary>
        internal PdfTrueTypeFont(PdfTrueTypeFont font)
        {
            this.Size = font.Size;
            this.otfFont = font.ReplaceStub;
            this.cosFont = font.CosFont;
            this.fontMetrics = font.fontMetrics;
            this.encoding = font.IncreaseProcess;
            this.enableTextCopy = font.enableTextCopy;
            this.subset = font.subset;
            this.name = font.name;
            this.glyphWidths = font.glyphWidths;
            this.features = new PdfTrueTypeFontFeatures();
        }

        #endregion

        /// <summary>
        /// Direct access to the parsed font program; the copy constructor uses it to share the
        /// program.
        /// </summary>
        internal OtfFont ReplaceStub
        {
            get { return this.otfFont; }
            set { this.otfFont = value; }
        }

        #region PdfFont implementation

        /// <summary>
        /// For internal use only.
        /// Returns true if widths of all glyphs of font is same and Widths array is empty.
        /// </summary>
        internal override bool ViewTreeNode
        {
            // Always false here, so CopyPartition never takes its glyph-based branch and always
            // defers to the base class measurement.
            get { return false; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is bold.
        /// </summary>
        public override bool Bold
        {
            get
            {
                return this.bold;
            }
            set
            {
                // The field is set first so that UpdateStyleFontName builds the suffix from the
                // new value.
                this.bold = value;
                this.UpdateStyleFontName();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the font is italic.
        /// </summary>
        public override bool Italic
        {
            get
            {
                return this.italic;
            }
            set
            {
                this.italic = value;
                this.UpdateStyleFontName();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a subset of the font should be embedded when document is exported.
        /// </summary>
        public bool EnableFontSubset
        {
            get
            {
                return this.subset;
            }
            set
            {
                // The flag is pushed to the parsed font, and then the BaseFont names get or lose
                // their subset prefix through ConnectStub. Setting this property requires otfFont
                // to be non-null.
                this.subset = value;
                this.otfFont.ReplaceStub = this.subset;
                this.ConnectStub(this.subset);
            }
        }

        /// <summary>
        /// Returns size of the font defined by Xheight property.
        /// It is used for calculation of the location of adjacent lines when PdfUnderline or PdfStrikethrough properties are applied. 
        /// </summary>
        internal override double ChangeResource
        {
            get
            {
                // CapHeight is preferred, then XHeight, then 750, in thousandths of the font size.
                // For example, Size 12 with CapHeight 700 returns 12 * 700 / 1000 = 8.4.
                double xHeight = 750;

                PdfCosDictionary fontDescDict = null;
                // A non-Type0 font keeps its descriptor on the font dictionary. A Type0 font keeps
                // it on the first entry of DescendantFonts.
                if (this.ConnectDeployment)
                {
                    fontDescDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
                else
                {
                    PdfCosArray descendantFonts = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                    fontDescDict= (descendantFonts[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
                }

                // -1 is passed as the fallback, so a negative result is treated as a missing
                // entry.
                xHeight = fontDescDict.UpdateAssistant("CapHeight", -1);
                if (xHeight < 0)
                {
                    xHeight = fontDescDict.UpdateAssistant("XHeight", -1);
                    if (xHeight < 0)
                    {
                        xHeight = 750;
                    }
                }
                return this.Size * xHeight / 1000;
            }
        }

        /// <summary>
        /// Returns size of the space between lines measured in points.
        /// It is used for calculation of the location of adjacent lines when text string contains '\n' character.
        /// </summary>
        internal override double FreeAddin
        {
            get
            {
                // The result is the font size unless ascent plus the absolute descent exceeds 1000
                // units, in which case it is scaled up. For example, ascent 905 and descent -212
                // give 1117, so Size 10 yields 11.17.
                double size = this.Size;
                double fontHeight = this.fontMetrics.Ascent + System.Math.Abs(this.fontMetrics.Descent);
                if (fontHeight > 1000)
                {
                    size = (fontHeight / 1000) * this.Size;
                }
                return size;
            }
        }

        /// <summary>
        /// When overridden in derived class - for internal use only.
        /// </summary>
        internal override bool ConnectDeployment
        {
            get
            {
                // True only when the font dictionary's Subtype is not Type0.
                return this.CosFont.ReplaceContext(PdfNames.Subtype, "") != PdfNames.Type0;
            }
        }

        /// <summary>
        /// Units per em taken from the parsed font's head table; requires otfFont to be set.
        /// </summary>
        internal int DetachActivator
        {
            get { return this.otfFont.HeadTable.UnitsPerEm; }
        }

        /// <summary>
        /// Gets font name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Shared by both stream-based constructors. Parses the font with the chosen encoding, the
        /// glyph list and the features, then builds the PDF dictionary from the result.
        /// </summary>
        private void Init(Stream fontFile, int encodingName, double size, bool enableSubset, bool unicode, PdfTrueTypeFontFeatures advancedTypographyFeatures)
        {
            this.Size = size;
            if (advancedTypographyFeatures == null)
            {
                advancedTypographyFeatures = new PdfTrueTypeFontFeatures();
            }
            this.features = advancedTypographyFeatures;
            // Starts from the shared OtfParser.nodeInitialized glyph list. When the features name
            // extra glyphs, both lists are copied into a new array, so the shared array itself is
            // never changed.
            int[] referencedGlyphs = OtfParser.nodeInitialized;
            if (this.features != null)
            {
                int[] addGlyphs = this.features.ReplaceFile();
                if (addGlyphs.Length > 0)
                {
                    int[] glyphs = new int[referencedGlyphs.Length + addGlyphs.Length];
                    System.Array.Copy(referencedGlyphs, glyphs, referencedGlyphs.Length);
                    System.Array.Copy(addGlyphs, 0, glyphs, referencedGlyphs.Length, addGlyphs.Length);
                    referencedGlyphs = glyphs;
                }
            }
            OtfStreamParser parser = new OtfStreamParser(fontFile, encodingName, referencedGlyphs);
            // The unicode flag and the features decide how EditAspect prepares the font before the
            // dictionary is built.
            this.otfFont = parser.EditAspect(this.features, unicode);
            this.InitializeFontObject(enableSubset, unicode);
        }

        /// <summary>
        /// The order matters: name and cosFont come from the parsed font, and only then can
        /// UpdateGlyphWidthsInternal read widths and metrics from the new dictionary.
        /// </summary>
        private void InitializeFontObject(bool enableSubset, bool unicode)
        {
            this.subset = enableSubset;
            this.enableTextCopy = true;
            // The encoding is set to ImageInfo.ReduceOutline rather than taken from the
            // encodingName argument, which only reaches the parser.
            this.encoding = ImageInfo.ReduceOutline;

            this.name = this.otfFont.RemoveCommand;

            this.cosFont = this.otfFont.ListActivator(enableSubset, unicode);
            this.UpdateGlyphWidthsInternal();
        }

        /// <summary>
        /// Rewrites BaseFont so its style suffix matches bold and italic. Any text after the last
        /// comma is dropped first, so repeated calls do not stack suffixes. For example,
        /// "Arial,Bold" with only italic set becomes "Arial,Italic", and with both set it becomes
        /// "Arial,BoldItalic".
        /// </summary>
        private void UpdateStyleFontName()
        {
            string fontName = this.cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int commaIndex = fontName.LastIndexOf(',');
            if (commaIndex != -1)
            {
                fontName = fontName.Substring(0, commaIndex);
            }
            if (bold || italic)
            {
                fontName += ",";
                if (bold)
                {
                    fontName += "Bold";
                }
                if (italic)
                {
                    fontName += "Italic";
                }
            }
            this.cosFont[PdfNames.BaseFont] = new PdfCosName(fontName);
            PdfCosDictionary fontDescDict = this.cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            // With no descriptor on the font itself, the first descendant font is renamed too, and
            // its descriptor is used. If there are no descendants, only BaseFont is updated.
            if (fontDescDict == null)
            {
                PdfCosArray descendants = this.cosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendants != null)
                {
                    if (descendants.Length > 0)
                    {
                        PdfCosDictionary descendFont = descendants[0] as PdfCosDictionary;
                        descendFont[PdfNames.BaseFont] = new PdfCosName(fontName);
                        fontDescDict = descendFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (fontDescDict != null)
            {
                fontDescDict[PdfNames.FontName] = new PdfCosName(fontName);
            }
        }

        /// <summary>
        /// Refreshes glyphWidths first and then rebuilds fontMetrics from the descriptor, which is
        /// found on the font or on its first descendant.
        /// </summary>
        private void UpdateGlyphWidthsInternal()
        {
            this.UpdateGlyphWidths();

            PdfCosDictionary fontDescDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescDict == null)
            {
                PdfCosArray descendants = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendants != null)
                {
                    PdfCosDictionary descFont = descendants[0] as PdfCosDictionary;
                    if (descFont != null)
                    {
                        fontDescDict = descFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (fontDescDict != null)
            {
                string fontName = ImageSettings.BuildPage(fontDescDict.ReplaceContext(SelectionResolver.NavigateProcess(66375), "/").Substring(1));
                PdfCosArray bbox = fontDescDict[PdfNames.FontBBox] as PdfCosArray;
                // A missing FontBBox is replaced by four zeros, so the metrics always receive a
                // four-element box.
                if (bbox == null)
                {
                    bbox = new PdfCosArray(new double[4]);
                }
                // Descriptor entries that are missing are read as 0 here, unlike ChangeResource,
                // which uses -1 to detect absence.
                double capHeight = fontDescDict.UpdateAssistant("CapHeight", 0);
                double value2 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66409), 0);
                double value3 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66426), 0);
                double xHeight = fontDescDict.UpdateAssistant("XHeight", 0);
                double value5 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66464), 0);
                double value6 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66481), 0);
                double value7 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66494), 0);
                double value8 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66507), 0);
                double value9 = fontDescDict.UpdateAssistant(SelectionResolver.NavigateProcess(66526), 0);
                // fontMetrics is replaced only when a descriptor is found; otherwise it keeps its
                // previous value.
                this.fontMetrics = new PdfFontMetrics(fontName, capHeight, value2, value3, xHeight, value5, value6, value7, value8, value9, bbox.PublishToolbox());
            }
        }

        /// <summary>
        /// Flattens whichever width data the dictionary holds into (first, last, width) triples. If
        /// there is no Widths array, no W array and no DW entry, the result is empty and
        /// GetCharWidth falls back to 1000.
        /// </summary>
        private void UpdateGlyphWidths()
        {
            System.Collections.Generic.List<ushort> glyphWidths = new System.Collections.Generic.List<ushort>();
            PdfCosArray wArray = null;
            PdfCosNumber defaultWidth = null;

            // A simple font's Widths array takes priority. W and DW are read from the first
            // descendant only when Widths is absent.
            PdfCosArray widths = this.CosFont[PdfNames.Widths] as PdfCosArray;
            if (widths == null)
            {
                PdfCosArray descendants = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (descendants != null)
                {
                    PdfCosDictionary descFont = descendants[0] as PdfCosDictionary;
                    if (descFont != null)
                    {
                        wArray = descFont[PdfNames.W] as PdfCosArray;
                        defaultWidth = descFont[PdfNames.DW] as PdfCosNumber;
                    }
                }
            }

            if (widths != null)
            {
                // FirstChar defaults to 0, and each Widths entry covers one code. For example,
                // FirstChar 32 with Widths [250 333] gives 32,32,250 and 33,33,333. The ushort
                // casts drop fractional widths.
                int fc = (int)this.CosFont.ListActivator("FirstChar", 0);
                for (int i = 0; i < widths.Length; i++)
                {
                    ushort charCode = (ushort)fc;
                    ushort width = (ushort)widths.GetElementAsNumber(i);

                    glyphWidths.Add(charCode);
                    glyphWidths.Add(charCode);
                    glyphWidths.Add(width);

                    ++fc;
                }
            }
            else if (wArray != null)
            {
                // W mixes two forms. "c [w1 w2 ...]" gives consecutive codes their own widths and
                // advances by 2, while "first last w" gives one width to a range and advances by
                // 3. For example, [1 [500 600] 10 20 700] gives (1,1,500), (2,2,600) and
                // (10,20,700).
                int count = wArray.Length;
                int i = 0;
                while (i < count)
                {
                    ushort firstCode = (ushort)wArray.GetElementAsNumber(i);
                    PdfCosArray rangeWidths = wArray[i + 1] as PdfCosArray;
                    if (rangeWidths != null)
                    {
                        int rangeLength = rangeWidths.Length;
                        for (int j = 0; j < rangeLength; j++)
                        {
                            ushort width = (ushort)rangeWidths.GetElementAsNumber(j);
                            glyphWidths.Add((ushort)(firstCode + j));
                            glyphWidths.Add((ushort)(firstCode + j));
                            glyphWidths.Add(width);
                        }
                        i += 2;
                    }
                    else
                    {
                        ushort lastCode = (ushort)wArray.GetElementAsNumber(i + 1);
                        ushort width = (ushort)wArray.GetElementAsNumber(i + 2);
                        glyphWidths.Add(firstCode);
                        glyphWidths.Add(lastCode);
                        glyphWidths.Add(width);
                        i += 3;
                    }
                }
            }
            else if (defaultWidth != null)
            {
                // With only DW, a single triple covering codes 0 to 65535 gives every character
                // the default width.
                glyphWidths.Add(0);
                glyphWidths.Add(65535);
                glyphWidths.Add((ushort)defaultWidth.Value);
            }

            this.glyphWidths = glyphWidths.ToArray();
        } //UpdateGlyphWidths

        /// <summary>
        /// Returns an instance backed by a parsed font program with a fresh dictionary from
        /// ListActivator(true, true). If no program can be loaded, the current instance is returned
        /// unchanged.
        /// </summary>
        internal PdfTrueTypeFont DeleteEmulator()
        {
            PdfTrueTypeFont res = this;

            // The embedded FontFile2 is tried first, then a stream from OtfParser.BuildPage for
            // FreeToolbar. A program found this way is also stored on this instance, not only on
            // the returned one.
            if (this.otfFont == null)
            {
                PdfCosDictionary fontDescDict = this.CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (fontDescDict != null)
                {
                    PdfCosStream fontFile = fontDescDict[PdfNames.FontFile2] as PdfCosStream;
                    if (fontFile != null)
                    {
                        OtfStreamParser parser = new OtfStreamParser(fontFile.DecodedStream, 0, null);
                        this.otfFont = parser.LoadFont();
                    }
                    else
                    {
                        Stream file = OtfParser.BuildPage(this.FreeToolbar, 0);
                        if (file != null)
                        {
                            OtfStreamParser parser = new OtfStreamParser(file);
                            this.otfFont = parser.LoadFont();
                            file = null;
                        }
                    }
                }
            }

            if (this.otfFont != null)
            {
                // Passing false keeps the constructor from parsing FontFile2 again. The parsed
                // font is then attached directly, and the dictionary is replaced before widths and
                // metrics are rebuilt from it.
                res = new PdfTrueTypeFont(this.CosFont, false);
                res.otfFont = this.otfFont;
                res.cosFont = this.otfFont.ListActivator(true, true);
                res.Size = this.Size;
                res.UpdateGlyphWidthsInternal();
            }

            return res;
        }

        /// <summary>
        /// The glyph-based branch sums advance widths plus pair kerning in font units and scales by
        /// Size/1000. For example, advances 500 and 600 with kern -50 at Size 12 give 1050 * 12 /
        /// 1000 = 12.6.
        /// </summary>
        internal override double CopyPartition(string text)
        {
            if (this.ViewTreeNode == true)
            {
                double valueLength = 0;

                if (text != null)
                {
                    if (text.Length == 1)
                    {
                        valueLength = this.GetCharWidth(text[0]);
                    }
                    else
                    {
                        int prevGlyphIndex = this.otfFont.TestPackage(text[0],this.features);
                        valueLength = this.otfFont.SortCondition(prevGlyphIndex);
                        for (int i = 1; i < text.Length; ++i)
                        {
                            int glyphIndex = this.otfFont.TestPackage(text[i],this.features);
                            int width = this.otfFont.SortCondition(glyphIndex);
                            valueLength += width;

                            int kern = this.otfFont.DeleteEmulator(prevGlyphIndex, glyphIndex);
                            valueLength += kern;
                            prevGlyphIndex = glyphIndex;
                        }
                    }
                }

                double addLength = 0;
                if (this.Bold == true && this.Italic == true)
                {
                    // Bold italic text gets an extra Size * 0.039, so Size 10 adds 0.39.
                    addLength = (this.Size / 10) * 0.39;
                }
                
                return (valueLength * this.Size / 1000) + addLength;
            }

            return base.CopyPartition(text);
        }

        #endregion

        #region PdfFont abstract implementation

        /// <summary>
        /// Converts string to array of bytes using specific character encoding.
        /// </summary>
        /// <param name="text">String to convert.</param>
        /// <returns>Array of bytes that represent string using character encoding of the font.</returns>
        public override byte[] EncodeString(string text)
        {
            // Three paths are possible: the non-Type0 byte encoding, two-byte glyph indices when a
            // font program is loaded, or the font's own encoding as a fallback.
            if (text == null)
                throw new ArgumentNullException("text");

            byte[] buff = null;

            if (this.ConnectDeployment == true)
            {
                // For a simple font the text is first passed through JoinQueue and then encoded
                // with ImageInfo.ReduceOutline, not with the font's own encoding.
                text = this.JoinQueue(text);
                buff = ImageInfo.ReduceOutline.ChangeResource(text);
            }
            else if (this.otfFont != null)
            {
                // Each UTF-16 char becomes a big-endian glyph index; glyph 0x0123 yields bytes
                // 0x01 and 0x23. A negative glyph index leaves the pair at 0x0000.
                buff = new byte[text.Length * 2];
                for (int i = 0; i < text.Length; ++i)
                {
                    int glyphIndex = this.otfFont.TestPackage(text[i],this.features);
                    if (glyphIndex >= 0)
                    {
                        buff[2 * i] = (byte)((glyphIndex >> 8) & 0xFF);
                        buff[2 * i + 1] = (byte)(glyphIndex & 0xFF);
                    }
                }
            }
            else
            {
                buff = this.encoding.ChangeResource(text);
            }

            return buff;
        } //EncodeString

        // for internal use only
        internal override byte[] NavigateForm(PdfEncoding encoding, string text, double[] entry, bool appendHyphen)
        {
            // Builds a TJ array as text and converts it to bytes. Glyphs are written as four-digit
            // hex strings, and positioning adjustments are inserted between them when entry holds
            // target x positions.
            byte[] buff = null;

            if (this.ConnectDeployment == true)
            {
                // The font's own encoding is passed to the base class in place of the encoding
                // argument.
                return base.NavigateForm(this.encoding, text, entry, appendHyphen);
            }

            StringBuilder str = new StringBuilder("[");

            if (this.otfFont != null)
            {
                // Text becomes character codes, and JoinView maps them to glyphs using the
                // features, so glyphCodes is indexed independently of the text characters.
                int[] charCodes = ConditionTable.DisconnectForm(text);
                int[] glyphCodes = this.otfFont.JoinView(charCodes, this.features);

                // Without positions, glyphs with negative codes are skipped.
                if (entry == null || entry.Length == 0)
                {
                    for (int i = 0; i < glyphCodes.Length; ++i)
                    {
                        if (glyphCodes[i] >= 0)
                        {
                            str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}{1:x2}>",
                                             ((glyphCodes[i] >> 8) & 0xFF),
                                             (glyphCodes[i] & 0xFF));
                        }
                    }
                }
                else
                {
                    // entry[i] is the wanted x of glyph i in points. The natural position is
                    // currPos plus the previous glyph's advance scaled by Size/1000. A NaN entry
                    // keeps the natural position. Otherwise the gap is negated and converted to
                    // thousandths of the size. For example, Size 10 with a previous advance of 500
                    // gives 5; currPos 0 and wanted 7 give -((7 - 0 - 5) * 1000 / 10) = -200.
                    double currPos = entry[0];
                    for (int i = 0; i < glyphCodes.Length; ++i)
                    {
                        // Glyphs at or past the end of entry get no adjustment and simply follow
                        // the previous glyph.
                        if (i > 0 && i < entry.Length)
                        {
                            double spaceWidth = this.Size * this.GenerateAspect(glyphCodes[i - 1]) / 1000;
                            double wantedPos = entry[i];
                            if (double.IsNaN(wantedPos))
                            {
                                wantedPos = currPos + spaceWidth;
                            }
                            else
                            {
                                str.Append("]");
                                double x = -((wantedPos - currPos - spaceWidth) * 1000 / this.Size);
                                str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} ", x);

                                str.Append("[");
                            }
                            currPos = wantedPos;
                        }
                        // In this branch a glyph code of -1 is not skipped and is masked to
                        // "<ffff>".
                        int gli = glyphCodes[i];
                        str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}{1:x2}>",
                                         ((gli >> 8) & 0xFF),
                                         (gli & 0xFF));
                    }
                }
            }
            else
            {
                // Without a font program, each byte from the font encoding is written as its own
                // two-digit hex string.
                buff = this.encoding.ChangeResource(text);
                for (int i = 0; i < buff.Length; ++i)
                {
                    str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}>", buff[i]);
                }
            }

            str.Append("]");
            buff = ImageInfo.ReduceOutline.ChangeResource(str.ToString());

            return buff;
        }

        // for internal use only
        internal override byte[] InsertWindow(string text, double wantedLength, bool gap)
        {
            // Justifies text to wantedLength by adding the same TJ adjustment before each blank.
            // Non-Type0 fonts are delegated to the base class.
            byte[] buff = null;

            if (this.ConnectDeployment == true)
            {
                // The gap argument is not forwarded; the base class is always called with false.
                buff = base.InsertWindow(text, wantedLength, false);
            }
            else
            {
                // Only U+0020 counts as a blank. When there are none, strSpace stays empty and no
                // justification is applied.
                int count = 0;
                for (int i = 0; i < text.Length; ++i)
                {
                    if (text[i] == 32)
                    {
                        ++count;
                    }
                }

                string strSpace = "";
                if (count > 0)
                {
                    // Extra space per blank is spread evenly and put in TJ units, negated since
                    // positive TJ values move glyphs left; for example,
                    // wanted 110, measured 100, 2 spaces at size 10 gives -1000*10/2/10 = -500.
                    double x = -1000 * (wantedLength - this.CopyPartition(text)) / count / this.Size;
                    strSpace = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0} ", x);
                }

                StringBuilder str = new StringBuilder("[");

                // With gap set and at least two characters, the pair kerning from the font is
                // written between glyphs, negated to match TJ direction. The first character is
                // written without a space adjustment.
                if (gap == true &&
                    text.Length > 1)
                {
                    int prevGlyphIndex = this.otfFont.TestPackage(text[0],this.features);
                    str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}{1:x2}>",
                                     ((prevGlyphIndex >> 8) & 0xFF),
                                     (prevGlyphIndex & 0xFF));

                    for (int i = 1; i < text.Length; ++i)
                    {
                        int glyphIndex = this.otfFont.TestPackage(text[i],this.features);
                        // A zero kern writes nothing, which keeps the array short.
                        short kern = this.otfFont.DeleteEmulator(prevGlyphIndex, glyphIndex);
                        if (kern != 0)
                        {
                            str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "{0} ", (-kern));
                        }
                        // The space adjustment goes before the blank's glyph, so the extra room
                        // opens up ahead of it.
                        if (text[i] == 32)
                        {
                            str.Append(strSpace);
                        }
                        
                        str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}{1:x2}>",
                                         ((glyphIndex >> 8) & 0xFF),
                                         (glyphIndex & 0xFF));

                        prevGlyphIndex = glyphIndex;
                    }
                }
                else
                {
                    for (int i = 0; i < text.Length; ++i)
                    {
                        if (text[i] == 32)
                        {
                            str.Append(strSpace);
                        }
                        int glyphIndex = this.otfFont.TestPackage(text[i],this.features);
                        // In this branch an unmapped character (-1) is written as glyph 0.
                        if (glyphIndex == -1)
                        {
                            glyphIndex = 0;
                        }
                        str.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "<{0:x2}{1:x2}>",
                                         ((glyphIndex >> 8) & 0xFF),
                                         (glyphIndex & 0xFF));
                    }
                }

                str.Append("]");
                buff = ImageInfo.ReduceOutline.ChangeResource(str.ToString());
            }

            return buff;
        }

        #endregion
        
        /// <summary>
        /// Marks a glyph as used for subsetting and, for Type0 fonts, makes sure its
        /// width is in the descendant's W array.
        /// </summary>
        internal void JoinProject(int code)
        {
            // Marks one glyph for the subset. For Type0 fonts it also makes sure the first
            // descendant's W array has a width for that glyph, and it needs that W array to exist.
            this.otfFont.UpdateVector(code);
            if (this.ConnectDeployment != true)
            {
                PdfCosArray descendants = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                PdfCosDictionary desc = descendants[0] as PdfCosDictionary;
                PdfCosArray widths = desc[PdfNames.W] as PdfCosArray;
                this.UpdateWidthsForGlyph(code, widths);
            }
        }

        /// <summary>
        /// Same as JoinProject for many glyphs: all codes are marked in one UpdateVector call, then
        /// the W array is checked glyph by glyph.
        /// </summary>
        internal void SelectVector(int[] codes)
        {
            this.otfFont.UpdateVector(codes);
            if (this.ConnectDeployment != true)
            {
                PdfCosArray descendants = this.CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                PdfCosDictionary desc = descendants[0] as PdfCosDictionary;
                PdfCosArray widths = desc[PdfNames.W] as PdfCosArray;
                for (int i = 0; i < codes.Length; ++i)
                {
                    this.UpdateWidthsForGlyph(codes[i], widths);
                }
            }
        }

        /// <summary>
        /// Updates the glyph widths in the font's CID "W" array.
        /// </summary>
        /// <param name="glyphIndex">The glyph index.</param>
        /// <param name="wArray">The wArray (width array).</param>
        protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
        {
            // Scans W for an entry that already covers the glyph and appends "glyph [width]" only
            // when none does, so repeated calls do not add duplicates. Negative glyph indices are
            // ignored.
            bool glyphIndexExistsInWArray = false;

            if (glyphIndex >= 0)
            {
                for (int i = 0; i < wArray.Length; i++)
                {
                    double currentGlyphIndex = wArray.GetElementAsNumber(i);
                    // A number at i + 1 means the "first last width" form: the range is tested,
                    // and i moves 2 more, so with the loop's increment it advances by 3. For
                    // example, glyph 15 is found in [10 20 700].
                    PdfCosNumber secondGlyphIndexObject = wArray.OpenNetwork(i + 1) as PdfCosNumber;

                    if (secondGlyphIndexObject != null)
                    {
                        double secondGlyphIndex = secondGlyphIndexObject.Value;

                        if (currentGlyphIndex <= glyphIndex && glyphIndex <= secondGlyphIndex)
                        {
                            glyphIndexExistsInWArray = true;
                            break;
                        }

                        i = i + 2;
                    }
                    else
                    {
                        // An array at i + 1 means the "first [widths]" form, which covers first
                        // through first + count - 1. For example, [1 [500 600]] covers glyphs 1
                        // and 2. The extra increment plus the loop's increment skips both
                        // elements.
                        PdfCosArray widthGlyphs = wArray[i + 1] as PdfCosArray;

                        if (widthGlyphs != null)
                        {
                            if (currentGlyphIndex <= glyphIndex)
                            {
                                if (glyphIndex < currentGlyphIndex + widthGlyphs.Length)
                                {
                                    glyphIndexExistsInWArray = true;
                                    break;
                                }
                            }

                            i++;
                        }
                    }
                }

                if (!glyphIndexExistsInWArray)
                {
                    // The width comes from the font program. For example, glyph 42 with advance
                    // 556 appends 42 [556].
                    double glyphWidth = this.otfFont.SortCondition(glyphIndex);

                    PdfCosArray widthsArray = new PdfCosArray(new double[] { glyphWidth });

                    wArray.Add(new PdfCosNumber((double)glyphIndex));
                    wArray.Add(widthsArray);
                }
            }
        }

        /// <summary>
        /// Does nothing when no font program is loaded. Otherwise the text's glyphs are marked for
        /// the subset, with their W widths added, and the text itself is also recorded when
        /// enableTextCopy is true.
        /// </summary>
        internal override void DisposeServer(string text)
        {
            if (this.otfFont != null)
            {
                int[] charCodes = ConditionTable.DisconnectForm(text);
                int[] glyphCodes = this.otfFont.JoinView(charCodes, this.features);
                this.SelectVector(glyphCodes);
                if (this.enableTextCopy == true)
                {
                    this.otfFont.UpdateVector(text, this.features);
                }
            }
        }

        /// <summary>
        /// Advance width in font units, truncated to ushort; 0 when no font program is loaded.
        /// </summary>
        internal ushort GenerateAspect(int glyph)
        {
            ushort advance = 0;
            if (this.otfFont != null)
            {
                advance = (ushort)this.otfFont.SortCondition(glyph);
            }
            return advance;
        }

        /// <summary>
        /// Sums the advances of the given glyphs in font units. Unscaled, so multiply by Size/1000
        /// to get points.
        /// </summary>
        internal int BatchBuildImage(int[] glyphs)
        {
            int strLength = 0;

            for (int i = 0; i < glyphs.Length; i++)
            {
                strLength += this.GenerateAspect(glyphs[i]);
            }

            return strLength;
        }

        /// <summary>
        /// Adds or removes the subset prefix in BaseFont. When subsetting and no '+' is present,
        /// the first character of the stored value is dropped, and "/", the tag from InsertOptions
        /// and the rest are joined. When not subsetting, everything up to and including the first
        /// '+' is dropped and "/" is put in front.
        /// </summary>
        internal void ConnectStub(bool enableSubset)
        {
            string fontName = this.cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int plusIndex = fontName.IndexOf('+');
            if (enableSubset == true)
            {
                if (plusIndex < 0)
                {
                    fontName = "/" + this.otfFont.InsertOptions() + fontName.Substring(1);
                }
            }
            else
            {
                if (plusIndex >= 0)
                {
                    fontName = "/" + fontName.Substring(plusIndex + 1);
                }
            }

            this.SetBaseFontName(new PdfCosName(fontName));

        }

        /// <summary>
        /// Writes the same name to BaseFont on the font and on its first descendant. The descriptor
        /// is then looked up on the descendant when there is one, else on the font itself, and its
        /// FontName is updated too.
        /// </summary>
        private void SetBaseFontName(PdfCosName fontName)
        {
            PdfCosDictionary dict = this.cosFont;
            dict[PdfNames.BaseFont] = fontName;
            PdfCosArray descendants = dict[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendants != null)
            {
                dict = descendants[0] as PdfCosDictionary;
                dict[PdfNames.BaseFont] = fontName;
            }
            PdfCosDictionary fontDescDict = dict[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescDict != null)
            {
                fontDescDict[PdfNames.FontName] = fontName;
            }
        }

        /// <summary>
        /// Returns advance width of CID character.
        /// </summary>
        /// <param name="glyph">Number of CID character in the font.</param>
        public int GetGlyphEmWidth(int glyph)
        {
            // Takes a glyph index, not a character: the advance comes from otfFont.OpenNetwork.
            // Returns 0 when no font program is loaded.
            int advance = 0;
            if (this.otfFont != null)
            {
                advance = this.otfFont.OpenNetwork(glyph);
            }
            return advance;
        }

        /// <summary>
        /// Allows to control characters in the embedded font file.
        /// Used when EnableFontSubset is true.
        /// </summary>
        /// <param name="chars">Array or characters to keep in embedded font.</param>
        public void UpdateCharsSubset(char[] chars)
        {
            // Builds a string from the characters and goes through DisposeServer, so the
            // characters are mapped through the features and also recorded when enableTextCopy is
            // true.
            string s = new string(chars);
            this.DisposeServer(s);
        }

        /// <summary>
        /// Allows to control glyphs of an embedded font file.
        /// Used when EnableFontSubset is true.
        /// </summary>
        /// <param name="glyphs">Array or CID character to keep in embedded font.</param>
        public void UpdateGlyphsSubset(int[] glyphs)
        {
            // Glyph indices are used as given, with no character mapping and no text recorded.
            this.SelectVector(glyphs);
        }

        /// <summary>
        /// With a font program, the character is mapped to a glyph and its advance is returned in
        /// font units. Otherwise the first glyphWidths range containing the code wins. A missing or
        /// zero width becomes 1000; for example, triple 32,32,250 gives ' ' a width of 250, and an
        /// unlisted 'A' gets 1000.
        /// </summary>
        public override double GetCharWidth(char charCode)
        {
            double advance = 0;
            if (this.otfFont != null)
            {
                int glyphIndex = this.otfFont.TestPackage(charCode,this.features);
                advance = this.otfFont.SortCondition(glyphIndex);
            }
            else
            {
                if (this.glyphWidths != null)
                {
                    for (int i = 0; i < this.glyphWidths.Length; i += 3)
                    {
                        if(charCode >= this.glyphWidths[i] && charCode <= this.glyphWidths[i + 1])
                        {
                            advance = this.glyphWidths[i + 2];
                            break;
                        }
                    }
                }
                if (advance == 0)
                {
                    advance = 1000;
                }
            }
            return advance;
        }
        /// <summary>
        /// Maps the code point through the features with PublishLine and returns that glyph's
        /// outline, or null when the code point has no glyph. Requires otfFont to be loaded.
        /// </summary>
        public PdfPath GetGlyphOutline(int codePoint)
        {
            PdfPath path = null;
            int glyphIndex = this.otfFont.PublishLine(codePoint, this.features);
            if (glyphIndex != -1)
            {
                path = this.otfFont.ExitWindow(glyphIndex);
            }
            return path;
        }
    }
}
