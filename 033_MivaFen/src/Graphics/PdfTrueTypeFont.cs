/*
 * Wraps a TrueType font program for PDF output, built either from an existing PDF font dictionary
 * or by parsing a font file or stream with optional feature flags. The dictionary-based and
 * file-based constructors end by reading widths and descriptor metrics back out of the dictionary
 * held in cosFont, so measurement still works when no parsed font program is present. Most
 * encoding and width methods branch on ShowPlugin: simple /TrueType fonts go through the base
 * class or single-byte encodings, while other fonts write two-byte glyph indexes as hex strings.
 * Glyphs that are written get registered through EditToolbar, EditView or CheckEditor, which also
 * add missing entries to the descendant font's W array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Uwp;

namespace MivaFen.Graphics
{
	/// <summary>
	/// Represents a TrueType font.
	/// </summary>
	public class PdfTrueTypeFont : PdfFont
	{
	    #region Fields

	    /// <summary>
	    /// Parsed font program used for glyph lookup, widths and subsetting; it stays null when the
	    /// dictionary constructor finds no FontFile2 stream or is told not to load it, and the
	    /// methods that test for null then fall back to dictionary widths or the encoding.
	    /// </summary>
	    protected OtfFont otfFont;
        /// <summary>
        /// Feature flags passed to every character-to-glyph lookup on otfFont; InitializeFont
        /// replaces it with the caller's object, and the copy constructor resets it to a fresh
        /// default set.
        /// </summary>
        internal PdfTrueTypeFontFeatures categoryCollection = new PdfTrueTypeFontFeatures();
        /// <summary>
        /// Flat triples of first code, last code and width, built by LoadWidths; GetCharWidth reads
        /// it only when otfFont is null.
        /// </summary>
        private ushort[] widths;
	    protected bool enableTextCopy;
	    /// <summary>
	    /// Whether the font program is written as a subset; CreateFontDictionary turns it on for
	    /// fonts parsed from a file or stream.
	    /// </summary>
	    private bool fontSubset;
	    /// <summary>
	    /// Font name without the leading slash or subset prefix when it comes from BaseFont, or the
	    /// parsed font's ClearPlugin value when a font program is loaded.
	    /// </summary>
	    private string name;

        #endregion

        #region Constructors and Destructors

        internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool loadEmbeddedFont)
		{
			// Set first: the lookups below and LoadFontMetrics at the end read the font dictionary
			// through CosFont.
			cosFont = fontDictionary;

			PdfCosDictionary pdfFontDescriptorDictionary = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (pdfFontDescriptorDictionary != null)
			{
				PdfCosStream pdfEmbeddedFontStream = pdfFontDescriptorDictionary[PdfNames.FontFile2] as PdfCosStream;
				// The font program is parsed only when a FontFile2 stream exists and the caller
				// asked for it; otherwise the name comes from BaseFont. When there is no
				// FontDescriptor at all, neither branch runs and name stays null.
				if (pdfEmbeddedFontStream != null & loadEmbeddedFont)
				{
					var parser = new OtfStreamParser(pdfEmbeddedFontStream.DecodedStream, 0);
					otfFont = parser.LoadFont();
				    name = otfFont.ClearPlugin;
				}
				else
				{
					// Substring(1) drops the leading slash and everything up to '+' is removed, so
					// a BaseFont of /ABCDEF+Sample becomes Sample, while /Sample simply becomes
					// Sample.
					name = fontDictionary.JoinForm("/BaseFont", "/").Substring(1);
					int plusIndex = name.IndexOf("+");
					if (plusIndex != -1)
					{
						name = name.Substring(plusIndex + 1);
					}
				}
			}

			// The encoding may be a bare name or a dictionary whose BaseEncoding names it; when
			// neither is present an empty name is passed to PdfEncoding.InsertCommand.
			PdfCosName pdfEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (pdfEncodingName == null)
			{
				PdfCosDictionary pdfEncoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (pdfEncoding != null)
				{
					pdfEncodingName = pdfEncoding[PdfNames.BaseEncoding] as PdfCosName;
				}
			}

			string pdfEncodingBaseEncoding = pdfEncodingName != null ? pdfEncodingName.Value : String.Empty; 
			encoding = PdfEncoding.InsertCommand(pdfEncodingBaseEncoding);

			// Text copy is on by default; LoadFontMetrics runs last because it needs the finished
			// dictionary and reads the widths from it.
			enableTextCopy = true;
            LoadFontMetrics();
        }

        /// <summary>
        /// The file is opened read-only with shared read access and closed as soon as
        /// InitializeFont returns, so parsing must be complete within that call.
        /// </summary>
        internal PdfTrueTypeFont(String fileName, int fontIndex, double size, bool isUnicode, bool loadLayout, PdfTrueTypeFontFeatures features)
		{
			using (var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
                InitializeFont(stream, fontIndex, size, isUnicode, loadLayout, features);
			}
		}

        /// <summary>
        /// The caller keeps ownership of the stream; it is not closed here.
        /// </summary>
        internal PdfTrueTypeFont(Stream stream, int fontIndex, double size, bool isUnicode, bool loadLayout, PdfTrueTypeFontFeatures features)
		{
		    InitializeFont(stream, fontIndex, size, isUnicode, loadLayout, features);
        }

        /// <summary>
        /// Takes the source's font program, dictionary, metrics, encoding, text-copy and subset
        /// settings, but starts with default feature flags and leaves widths and name unset, so
        /// GetCharWidth on a copy without otfFont finds no widths and returns 1000 for every
        /// character.
        /// </summary>
        internal PdfTrueTypeFont(PdfTrueTypeFont font)
        {
            Size = font.Size;
            otfFont = font.ChangeComponent;
            cosFont = font.CosFont;
            fontMetrics = font.fontMetrics;
            encoding = font.SplitAssistant;
            enableTextCopy = font.enableTextCopy;
            fontSubset = font.fontSubset;
            categoryCollection = new PdfTrueTypeFontFeatures();
        }

		#endregion // Constructors and Destructors

		#region Properties

		/// <summary>
		/// Gets true type font from font structure.
		/// </summary>
		internal OtfFont ChangeComponent
		{
			get { return otfFont; }
			set { otfFont = value; }
		}

		/// <summary>
		/// Gets a value indicating whether this instance of PdfFont uses shaping engine. (always false).
		/// </summary>
		internal override bool GenerateServer
		{
			get { return false; }
		}

        /// <summary>
		/// Gets or sets a value indicating whether to simulate bold font style in fonts that don't have a bold weight.
		/// </summary>
		public override bool Bold
		{
			get { return bold; }
			set
			{
				// Changing either style flag rewrites the BaseFont names at once, so the
				// dictionary always matches the current pair of flags.
				bold = value;
				UpdateBaseFontStyle();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to simulate italic font style in fonts that don't have an italic style.
		/// </summary>
		public override bool Italic
		{
			get { return italic; }
			set
			{
				italic = value;
				UpdateBaseFontStyle();
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether pdf true type font will contain subset of characters used instead of complete font file.
		/// </summary>
		public bool EnableFontSubset
		{
			get { return fontSubset; }
			set
			{
			    // otfFont must be non-null here; the flag is handed to the font program, and
			    // PublishActivity then adds or removes the subset prefix on the names.
			    fontSubset = value;
                otfFont.SplitAssistant = fontSubset;
				PublishActivity(fontSubset);
			}
		}

		// returns scaled ascent if present, else cap height, else 750
		internal override double UncheckAssembly
		{
			get
			{
				// Example: with Size 12 and /Ascent 900 the result is 12 * 900 / 1000 = 10.8; with
				// a negative ascent and a /CapHeight of 700 it is 8.4.
				double ascent = 750;
				PdfCosDictionary pdfFontDescriptor = null;
				// Simple TrueType fonts keep the descriptor on the font dictionary, other fonts
				// keep it on the first descendant font.
				if (ShowPlugin)
				{
					pdfFontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
				else
				{	
					var pdfDescendantFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
					pdfFontDescriptor = (pdfDescendantFont[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
				}

				// Any negative value read here, including the -1 given as the second argument,
				// moves on to the next fallback.
				ascent = pdfFontDescriptor.CleanContext("/Ascent", -1);
				if (ascent < 0)
				{
					ascent = pdfFontDescriptor.CleanContext("/CapHeight", -1);
					if (ascent < 0)
					{
						ascent = 750;
					}
				}

				return Size * ascent / 1000;
			}
		}

		// returns font size, scaled up when ascent plus absolute descent exceeds 1000 units
		internal override double RebuildAssembly
		{
			get
			{
				// Leading only ever grows: when ascent plus absolute descent is 1000 units or less
				// the font size itself is returned, and above that the size is scaled by height /
				// 1000.
				var leading = Size;
				var height = fontMetrics.Ascent + Math.Abs(fontMetrics.Descent);
				if (height > 1000)
				{
					leading = (height / 1000) * Size;
				}

				return leading;
			}
		}

	    internal override bool ShowPlugin
	    {
	        // True only for simple fonts whose Subtype is /TrueType; the methods here handle every
	        // other subtype as a composite font with a DescendantFonts array and two-byte glyph
	        // codes.
	        get { return CosFont.JoinForm("/Subtype", "") == "/TrueType"; }
	    }

        /// <summary>
        /// Gets units per em.
        /// </summary>
        internal int CloneIcon
        {
            // Reads units-per-em from the parsed head table, so it needs a font program.
            get { return otfFont.HeadTable.UnitsPerEm; }
        }

        public string Name
        {
            get { return name; }
        }

        #endregion // Properties

        #region Methods

        private void InitializeFont(System.IO.Stream stream, int fontIndex, double size, bool isUnicode, bool loadLayout, PdfTrueTypeFontFeatures features)
        {
            Size = size;
            // A null feature set becomes the default with all flags off, so categoryCollection is
            // non-null afterwards and every lookup can pass it as is.
            if (features == null)
            {
                features = new PdfTrueTypeFontFeatures();
            }
				
            categoryCollection = features;

            // Starts from OtfParser.versionID and appends the identifiers returned by the
            // features' Allocate. That list is empty when no flag is set, so extra tables are
            // requested only when a feature asks for them.
            var options = OtfParser.versionID;
            if (categoryCollection != null)
            {
                var computedOptions = categoryCollection.Allocate();
                if (computedOptions.Length > 0)
                {
                    // A new array is built, leaving versionID itself unchanged for later fonts.
                    var newOptions = new int[options.Length + computedOptions.Length];
                    Array.Copy(options, newOptions, options.Length);
                    Array.Copy(computedOptions, 0, newOptions, options.Length, computedOptions.Length);
                    options = newOptions;
                }
            }

            var parser = new OtfStreamParser(stream, fontIndex, options);
            // The parser receives the same feature set that is used later for glyph lookups. The
            // dictionary is built only after otfFont exists, because CreateFontDictionary reads
            // from it.
            otfFont = parser.HideRegistry(categoryCollection, loadLayout);
            CreateFontDictionary(isUnicode, loadLayout);
        }

        private void CreateFontDictionary(bool isUnicode, bool loadLayout)
        {
            // Fonts from a file or stream start as subsets with text copy on and standard
            // encoding; cosFont is then generated from the font program and the metrics are read
            // back from it.
            fontSubset = true;
            enableTextCopy = true;
            encoding = StandardEncoding.CloneProcess;
            name = otfFont.ClearPlugin;
            cosFont = otfFont.AllocateView(isUnicode, loadLayout);
            LoadFontMetrics();
        }

        private void UpdateBaseFontStyle()
        {
            // Any earlier style suffix after the last comma is stripped first, so suffixes don't
            // pile up: /Sample,Bold with only Italic set becomes /Sample,Italic, with both set it
            // becomes /Sample,BoldItalic, and with neither it becomes /Sample.
            string baseFont = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int i = baseFont.LastIndexOf(',');
            if (i != -1)
            {
                baseFont = baseFont.Substring(0, i);
            }

            if (bold || italic)
            {
                baseFont += ",";
                if (bold)
                {
                    baseFont += "Bold";
                }

                if (italic)
                {
                    baseFont += "Italic";
                }
            }

            // The new name goes to the font dictionary, to the first descendant font when there is
            // no top-level descriptor, and to the descriptor's FontName.
            cosFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            var pdfFontDescriptor = cosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (pdfFontDescriptor == null)
            {
                var pdfDescendantFont = cosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (pdfDescendantFont != null && pdfDescendantFont.Length > 0)
                {
                    var pdfFontDescriptorDictionary = pdfDescendantFont[0] as PdfCosDictionary;
                    pdfFontDescriptorDictionary[PdfNames.BaseFont] = new PdfCosName(baseFont);
                    pdfFontDescriptor = pdfFontDescriptorDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }

            if (pdfFontDescriptor != null)
            {
                pdfFontDescriptor[PdfNames.FontName] = new PdfCosName(baseFont);
            }
        }

        private void LoadFontMetrics()
        {
            // Widths are loaded first and independently of the descriptor; when no descriptor is
            // found, fontMetrics keeps its previous value.
            LoadWidths();
            PdfCosDictionary pdfFontDescriptorDictionary = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (pdfFontDescriptorDictionary == null)
            {
                // Composite fonts keep the descriptor on DescendantFonts[0].
                var pdfDescendantFont = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (pdfDescendantFont != null)
                {
                    var pdfFontDescriptorArray = pdfDescendantFont[0] as PdfCosDictionary;
                    if (pdfFontDescriptorArray != null)
                    {
                        pdfFontDescriptorDictionary = pdfFontDescriptorArray[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }

            if (pdfFontDescriptorDictionary != null)
            {
                // The leading slash is dropped before the name is passed through
                // TeltanexQueue.RebuildActivity.
                var fontName = (pdfFontDescriptorDictionary.JoinForm("/FontName", "/").Substring(1));
                fontName = TeltanexQueue.RebuildActivity(fontName);

                var fontBBox = pdfFontDescriptorDictionary[PdfNames.FontBBox] as PdfCosArray;
                if (fontBBox == null)
                {
                    // A missing FontBBox becomes four zeros and each missing metric reads as 0, so
                    // a descriptor lacking any of these keys still produces a metrics object.
                    fontBBox = new PdfCosArray(new double[4]);
                }

                double ascent = pdfFontDescriptorDictionary.CleanContext("/Ascent", 0);
                double descent = pdfFontDescriptorDictionary.CleanContext("/Descent", 0);
                double leading = pdfFontDescriptorDictionary.CleanContext("/Leading", 0);
                double capHeight = pdfFontDescriptorDictionary.CleanContext("/CapHeight", 0);
                double xHeight = pdfFontDescriptorDictionary.CleanContext("/XHeight", 0);
                double stemv = pdfFontDescriptorDictionary.CleanContext("/StemV", 0);
                double stemh = pdfFontDescriptorDictionary.CleanContext("/StemH", 0);
                double avgWidth = pdfFontDescriptorDictionary.CleanContext("/AvgWidth", 0);
                double maxWidth = pdfFontDescriptorDictionary.CleanContext("/MaxWidth", 0);

                fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemv, stemh, avgWidth, maxWidth, fontBBox.DisableDeployment());
            }
        }

        private void LoadWidths()
        {
            // Normalises the width sources into one flat list of (first, last, width) ushort
            // triples. /Widths on the font is checked first, then /W and /DW on the first
            // descendant font. Only one source is used: /DW is read only when /Widths is absent
            // and is used only when /W is also absent.
            List<ushort> theWidths = new List<ushort>();

            PdfCosArray pdfWidthsArray = null;
            PdfCosNumber pdfWidthsDefault = null;

            PdfCosArray pdfWidthsIndirectArray = CosFont[PdfNames.Widths] as PdfCosArray;
            if (pdfWidthsIndirectArray == null)
            {
                var pdfDescendantWidths = CosFont[PdfNames.DescendantFonts] as PdfCosArray;
                if (pdfDescendantWidths != null)
                {
                    var descendantFont = pdfDescendantWidths[0] as PdfCosDictionary;
                    if (descendantFont != null)
                    {
                        pdfWidthsArray = descendantFont[PdfNames.W] as PdfCosArray;
                        pdfWidthsDefault = descendantFont[PdfNames.DW] as PdfCosNumber;
                    }
                }
            }

            if (pdfWidthsIndirectArray != null)
            {
                // Each /Widths entry covers one code, counting up from /FirstChar: FirstChar 32
                // with [250 333] gives 32,32,250 and 33,33,333. Widths are cast to ushort, so any
                // fraction is dropped.
                int charCode = CosFont.HideIcon("/FirstChar", 0);

                for (int i = 0; i < pdfWidthsIndirectArray.Length; i++)
                {
                    double width = pdfWidthsIndirectArray.GetElementAsNumber(i);

                    theWidths.Add((ushort)charCode);
                    theWidths.Add((ushort)charCode);
                    theWidths.Add((ushort)width);

                    charCode++;
                }
            }
            else if (pdfWidthsArray != null)
            {
                ushort charCode, charCode2, charWidth, lastCharCode;
                int pdfWidthsArrayLen;
                PdfCosArray pdfCosWidthsArray = null;

                pdfWidthsArrayLen = pdfWidthsArray.Length;
                // /W mixes two forms: a start code followed by an array of widths, or a first
                // code, last code and one width. For [1 [500 600] 10 20 700] this yields 1,1,500,
                // then 2,2,600, then 10,20,700, with i advancing by 2 and then by 3.
                for (int i = 0; i < pdfWidthsArrayLen; )
                {
                    charCode = (ushort)pdfWidthsArray.GetElementAsNumber(i);
                    pdfCosWidthsArray = pdfWidthsArray[i + 1] as PdfCosArray;
                    if (pdfCosWidthsArray != null)
                    {
                        int pdfCosWidthsArrayLen = pdfCosWidthsArray.Length;
                        for (lastCharCode = 0; lastCharCode < pdfCosWidthsArrayLen; lastCharCode++)
                        {
                            charWidth = (ushort)pdfCosWidthsArray.GetElementAsNumber(lastCharCode);
                            theWidths.Add((ushort)(charCode + lastCharCode));
                            theWidths.Add((ushort)(charCode + lastCharCode));
                            theWidths.Add(charWidth);
                        }

                        i += 2;
                    }
                    else
                    {
                        charCode2 = (ushort)pdfWidthsArray.GetElementAsNumber(i + 1);
                        charWidth = (ushort)pdfWidthsArray.GetElementAsNumber(i + 2);

                        theWidths.Add(charCode);
                        theWidths.Add(charCode2);
                        theWidths.Add(charWidth);
                        i += 3;
                    }
                }
            }
            else if (pdfWidthsDefault != null)
            {
                // A default width on its own becomes one triple covering codes 0 to 65535, the
                // full ushort range.
                theWidths.Add(0);
                theWidths.Add(65535);
                theWidths.Add((ushort)pdfWidthsDefault.Value);
            }

            // When there is no source the array is empty, and GetCharWidth then falls back to
            // 1000.
            widths = theWidths.ToArray();
        }

        /// <summary>
        /// Returns a copy backed by a parsed font program, loading one if needed: first from the
        /// embedded FontFile2 stream, then from whatever stream OtfParser.RegisterView returns for
        /// SortWindow. The loaded program is also stored on this instance, so a later call doesn't
        /// parse again. When nothing can be loaded, the method returns this instance itself.
        /// </summary>
        internal PdfTrueTypeFont UncheckConnection()
        {
            PdfTrueTypeFont result = this;
            if (otfFont == null)
            {
                PdfCosDictionary pdfFontDescriptor = CosFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (pdfFontDescriptor != null)
                {
                    PdfCosStream pdfEmbeddedFontStream = pdfFontDescriptor[PdfNames.FontFile2] as PdfCosStream;
                    if (pdfEmbeddedFontStream != null)
                    {
                        var parser = new OtfStreamParser(pdfEmbeddedFontStream.DecodedStream, 0);
                        otfFont = parser.LoadFont();
                    }
                    else
                    {
                        Stream embeddedFontStream = OtfParser.RegisterView(SortWindow, 0);
                        if (embeddedFontStream != null)
                        {
                            var parser = new OtfStreamParser(embeddedFontStream);
                            otfFont = parser.LoadFont();
                            embeddedFontStream = null;
                        }
                    }
                }
            }

            if (otfFont != null)
            {
                // The copy starts from the existing dictionary without parsing its embedded
                // stream, then takes this font program and a fresh dictionary from
                // AllocateView(true, true); the metrics are reloaded because the dictionary was
                // replaced.
                result = new PdfTrueTypeFont(CosFont, false);
                result.otfFont = otfFont;
                result.cosFont = otfFont.AllocateView(true, true);
                result.Size = Size;
                result.LoadFontMetrics();
            }

            return result;
        }

        /// <summary>
        /// BuildAction uses this as the measured width of the text before it spreads the spare
        /// width over the spaces.
        /// </summary>
        internal override double DisconnectBookmark(string text)
        {
            if (GenerateServer)
            {
                double advance = 0;
                if (text != null)
                {
                    if (text.Length == 1)
                    {
                        advance = GetCharWidth(text[0]);
                    }
                    else
                    {
                        var font = otfFont;
                        int pref = font.AllocateReference(text[0], categoryCollection);
                        advance = font.QuoteMenuItem(pref);
                        for (int i = 1; i < text.Length; i++)
                        {
                            int currentCode = font.AllocateReference(text[i], categoryCollection);
                            int currentGlyphWidth = font.QuoteMenuItem(currentCode);

                            advance += currentGlyphWidth;
                            short kernValue = font.AddTextFile(pref, currentCode);
                            advance += kernValue;
                            pref = currentCode;
                        }
                    }
                }

                double boldWidth = 0;
                if (Bold)
                {
                    if (Italic)
                    {
                        boldWidth = (Size / 10) * 0.39;
                    }
                }

                return advance * Size / 1000 + boldWidth;
            }

            return base.DisconnectBookmark(text);
        }

		/// <summary>
		/// Encodes a string as bytes.
		/// </summary>
		/// <param name="text">The string to encode.</param>
		/// <returns>Byte array that contains encoded string.</returns>
		public override byte[] EncodeString(String text)
		{
			// Null is rejected before any branch, since all three encoding paths read the text.
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			byte[] result = null;

			// Simple TrueType fonts go through ShowContext and the single-byte standard encoding.
			// Composite fonts with a font program get two bytes per UTF-16 unit, high byte first:
			// glyph 300 (0x012C) becomes 0x01 0x2C. A glyph index below zero leaves both bytes at
			// 0, and a surrogate pair is looked up as two separate chars.
			if (ShowPlugin)
			{
				text = ShowContext(text);
				result = StandardEncoding.CloneProcess.UncheckAssembly(text);
			}
			else if (otfFont != null)
			{
				result = new byte[text.Length * 2];
				for (int i = 0; i < text.Length; i++)
				{
					int glyphIndex = otfFont.AllocateReference(text[i], categoryCollection);
					if (glyphIndex >= 0)
					{
						result[2 * i] = (byte)((glyphIndex >> 8) & 0xFF);
						result[2 * i + 1] = (byte)(glyphIndex & 0xFF);
					}
				}
			}
			else
			{
				result = encoding.UncheckAssembly(text);
			}

			return result;
		}

        // returns hex-string that represents the text.
        internal override byte[] CleanServer(PdfEncoding pdfEncoding, string text, double[] positions, bool option)
        {
            byte[] result = null;
            // Simple TrueType fonts are handled entirely by the base implementation.
            if (ShowPlugin)
            {
                return base.CleanServer(encoding, text, positions, option);
            }

            // Builds the text of a PDF hex string and converts it to bytes with
            // StandardEncoding.CloneProcess at the end; with positions, it becomes a TJ-style run
            // of hex strings separated by adjustment numbers.
            StringBuilder sb = new StringBuilder("<");
            if (otfFont != null)
            {
                var codePoints = Utf16DisplayReference.EnableClient(text);
                var glyphIndexes = otfFont.PublishMethod(codePoints, categoryCollection);
                // Without positions, glyph indexes below zero are skipped and the rest are written
                // as four hex digits each.
                if (positions == null || positions.Length == 0)
                {
                    for (int i = 0; i < glyphIndexes.Length; i++)
                    {
                        if (glyphIndexes[i] >= 0)
                        {
                            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}{1:X02}", (glyphIndexes[i] >> 8) & 0xFF, glyphIndexes[i] & 0xFF);
                        }
                    }
                }
                else
                {
                    // positions[i] is the x position wanted for glyph i, in the same units as
                    // Size, with positions[0] as the starting reference. NaN means no explicit
                    // position: the running position advances by the previous glyph's unkerned
                    // width and no number is written.
                    double lastXAdjust = positions[0];
                    for (int i = 0; i < glyphIndexes.Length; i++)
                    {
                        // Glyphs past the end of positions get no adjustment and don't move the
                        // reference.
                        if (i > 0 && i < positions.Length)
                        {
                            var prevWidth = (Size * ViewDialog(glyphIndexes[i - 1]) / 1000.0);
                            var newXAdjust = positions[i];
                            if (Double.IsNaN(newXAdjust))
                            {
                                newXAdjust = lastXAdjust + prevWidth;
                            }
                            else
                            {
                                sb.Append(">");
                                // The adjustment is in thousandths of text space and is negated,
                                // because a negative TJ number moves the next glyph right.
                                // Example: Size 10, previous width 500 (5 units), last 0 and new 6
                                // give -(6 - 0 - 5) * 1000 / 10 = -100, written as >-100<.
                                var adjust = -(newXAdjust - lastXAdjust - prevWidth) * 1000.0 / Size;
                                sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:0.#####}", adjust);
                                sb.Append("<");
                            }

                            lastXAdjust = newXAdjust;
                        }

                        int glyphIndex = glyphIndexes[i];
                        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}{1:X02}", (glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
                    }
                }
            }
            else
            {
                // Without a font program, the text is encoded with the font's encoding and each
                // byte is written as two hex digits.
                result = encoding.UncheckAssembly(text);
                for (int i = 0; i < result.Length; i++)
                {
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}", result[i]);
                }
            }

            sb.Append(">");
            result = StandardEncoding.CloneProcess.UncheckAssembly(sb.ToString());

            return result;
        }

        internal override byte[] BuildAction(string text, double width, bool useKerning)
        {
            byte[] result = null;
            if (ShowPlugin)
            {
                // Simple TrueType fonts use the base implementation, with useKerning forced to
                // false.
                result = base.BuildAction(text, width, false);
            }
            else
            {
                // The gap between width and the measured text is shared evenly among the spaces
                // and written as a number before each space glyph. Example: width 100, measured
                // 94, 3 spaces and Size 10 give 1000 * 6 / 3 / 10 = 200, so each space is preceded
                // by >-200<.
                int spacesCount = 0;

                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == ' ')
                    {
                        spacesCount++;
                    }
                }

                string kernSpace = "";
                // With no spaces nothing is inserted, which also avoids a division by zero.
                if (spacesCount > 0)
                {
                    var kernValue = 1000 * (width - DisconnectBookmark(text)) / spacesCount / Size;
                    kernSpace = string.Format(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, ">-{0:0.######}<", kernValue);
                }

                StringBuilder sb = new StringBuilder("<");
                // Pair adjustments need at least two characters; single characters and the
                // non-kerning case take the plain loop below.
                if (useKerning && text.Length > 1)
                {
                    int previousGlyphIndex = otfFont.AllocateReference(text[0], categoryCollection);
                    sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}{1:X02}", (previousGlyphIndex >> 8) & 0xFF, previousGlyphIndex & 0xFF);
                    for (int i = 1; i < text.Length; i++)
                    {
                        int currentGlyphIndex = otfFont.AllocateReference(text[i], categoryCollection);
                        // AddTextFile gives the value for the previous and current glyph pair. A
                        // nonzero value is written negated between the two glyphs, and a space's
                        // justification number follows it.
                        var kernValue = otfFont.AddTextFile(previousGlyphIndex, currentGlyphIndex);
                        if (kernValue != 0)
                        {
                            sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, ">{0:0.####}<", -kernValue);
                        }

                        if (text[i] == ' ')
                        {
                            sb.Append(kernSpace);
                        }

                        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}{1:X02}", (currentGlyphIndex >> 8) & 0xFF, currentGlyphIndex & 0xFF);
                        previousGlyphIndex = currentGlyphIndex;
                    }
                }
                else
                {
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] == ' ')
                        {
                            sb.Append(kernSpace);
                        }

                        // An unmapped character (-1) is written as glyph 0 instead of FFFF.
                        int glyphIndex = otfFont.AllocateReference(text[i], categoryCollection);
                        if (glyphIndex == -1)
                        {
                            glyphIndex = 0;
                        }

                        sb.AppendFormat(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0:X02}{1:X02}", (glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
                    }
                }

                sb.Append(">");
                result = StandardEncoding.CloneProcess.UncheckAssembly(sb.ToString());
            }

            return result;
        }

        /// <summary>
        /// Marks one glyph in the font program through ToggleMethod and, for composite fonts, makes
        /// sure the descendant font's W array covers it.
        /// </summary>
        internal void EditView(int glyphIndex)
        {
            otfFont.ToggleMethod(glyphIndex);
            if (!ShowPlugin)
            {
                PdfCosArray pdfWidthsArray = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                UpdateWidthsForGlyph(glyphIndex, pdfWidthsArray);
            }
        }

        /// <summary>
        /// Batch form of EditView: the font program is updated once with all the indexes, then each
        /// index is checked against W.
        /// </summary>
        internal void CheckEditor(int[] glyphIndexes)
        {
            otfFont.ToggleMethod(glyphIndexes);
            if (!ShowPlugin)
            {
                PdfCosArray pdfWidthsArray = ((CosFont[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;
                for (int i = 0; i < glyphIndexes.Length; i++)
                {
                    UpdateWidthsForGlyph(glyphIndexes[i], pdfWidthsArray);
                }
            }
        }

        /// <summary>
        /// Looks for an existing W entry that covers glyphIndex and otherwise appends "glyphIndex
        /// [width]", taking the width from the font program. A covered glyph adds nothing, so
        /// repeated calls don't grow W, and negative indexes are ignored.
        /// </summary>
        protected void UpdateWidthsForGlyph(int glyphIndex, PdfCosArray wArray)
        {
            bool found = false;

            if (glyphIndex >= 0)
            {
                for (int i = 0; i < wArray.Length; )
                {
                    double startGlyphIndex = wArray.GetElementAsNumber(i);
                    var nextElement = wArray.QuoteMenuItem(i + 1) as PdfCosNumber;

                    // When the element after the start code, read through QuoteMenuItem, is a
                    // number, the entry has the range form "first last width" and is skipped by
                    // three elements in total with the ++i below. An array means "start [w1 w2
                    // ...]", which is skipped by two. For W [1 [500 600] 10 20 700], glyph 2 and
                    // glyph 15 are found, while glyph 30 gets 30 [w] appended.
                    if (nextElement != null)
                    {
                        double endGlyphIndex = nextElement.Value;
                        if (startGlyphIndex <= glyphIndex && glyphIndex <= endGlyphIndex)
                        {
                            found = true;
                            break;
                        }

                        i += 2;
                    }
                    else
                    {
                        var nextW = wArray[i + 1] as PdfCosArray;
                        if (nextW != null)
                        {
                            if (startGlyphIndex <= glyphIndex)
                            {
                                if (glyphIndex < (startGlyphIndex + nextW.Length))
                                {
                                    found = true;
                                    break;
                                }
                            }

                            ++i;
                        }
                    }

                    ++i;
                }

                if (!found)
                {
                    double glyphWidth = otfFont.QuoteMenuItem(glyphIndex);
                    PdfCosArray extWArray = new PdfCosArray(new double[] {glyphWidth});
                    wArray.Add(new PdfCosNumber(glyphIndex));
                    wArray.Add(extWArray);
                }
            }
        }

        /// <summary>
        /// Entry point for text that is about to be written: it maps the text to glyph indexes with
        /// the current features and registers them. When text copy is on, it also passes the text
        /// and features to the font program's ToggleMethod. Without a font program it does nothing.
        /// </summary>
        internal override void EditToolbar(string text)
        {
            if (otfFont != null)
            {
                var codePoints = Utf16DisplayReference.EnableClient(text);
                var glyphIndexes = otfFont.PublishMethod(codePoints, categoryCollection);

                CheckEditor(glyphIndexes);
                if (enableTextCopy)
                {
                    otfFont.ToggleMethod(text, categoryCollection);
                }
            }
        }

        // glyph width without kerning
        internal ushort ViewDialog(int glyphIndex)
        {
            // Zero when there is no font program; otherwise the width is cast to ushort.
            ushort width = 0;
            if (otfFont != null)
            {
                width = (ushort)otfFont.QuoteMenuItem(glyphIndex);
            }

            return width;
        }

        /// <summary>
        /// Sums unkerned widths in font width units, without applying Size: glyphs of width 500 and
        /// 250 give 750.
        /// </summary>
        internal int RemoveDomain(int[] glyphIndexes)
        {
            int result = 0;
            for (int i = 0; i < glyphIndexes.Length; ++i)
            {
                result += ViewDialog(glyphIndexes[i]);
            }

            return result;
        }

        /// <summary>
        /// With subset true, a prefix is added only when the name has no '+': /Sample becomes "/"
        /// plus otfFont.JoinForm() plus Sample. With subset false, everything up to '+' is
        /// stripped: /ABCDEF+Sample becomes /Sample. Other combinations keep the name, and the
        /// result is written everywhere SetBaseFontName writes.
        /// </summary>
        internal void PublishActivity(bool subset)
        {
            string baseFont = cosFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            int plusIndex = baseFont.IndexOf('+');
            if (subset)
            {
                if (plusIndex < 0)
                {
                    baseFont = "/" + otfFont.JoinForm() + baseFont.Substring(1);
                }
            }
            else
            {
                if (plusIndex >= 0)
                {
                    baseFont = "/" + baseFont.Substring(plusIndex + 1);
                }
            }

            SetBaseFontName(new PdfCosName(baseFont));
        }

        /// <summary>
        /// Writes the name to the font dictionary and, for composite fonts, to the first descendant
        /// font. The descriptor's FontName is then read from the descendant when there is one, and
        /// from the top dictionary otherwise.
        /// </summary>
        private void SetBaseFontName(PdfCosName baseFontName)
        {
            PdfCosDictionary pdfFontDictionary = cosFont;
            pdfFontDictionary[PdfNames.BaseFont] = baseFontName;

            PdfCosArray pdfDescendantFontsArray = pdfFontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (pdfDescendantFontsArray != null)
            {
                pdfFontDictionary = pdfDescendantFontsArray[0] as PdfCosDictionary;
                pdfFontDictionary[PdfNames.BaseFont] = baseFontName;
            }

            PdfCosDictionary pdfFontDescriptorDictionary = pdfFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (pdfFontDescriptorDictionary != null)
            {
                pdfFontDescriptorDictionary[PdfNames.FontName] = baseFontName;
            }
        }

        /// <summary>
        /// Zero when there is no font program; otherwise BuildStore's value truncated to int.
        /// </summary>
        public int GetGlyphEmWidth(int glyph)
        {
            int result = 0;
            if (otfFont != null)
            {
                result = (int)otfFont.BuildStore(glyph);
            }

            return result;
        }

        /// <summary>
        /// Reuses the internal registration path, so these characters also go through feature-aware
        /// glyph mapping and the text-copy step.
        /// </summary>
        public void UpdateCharsSubset(char[] chars)
        {
            string text = new string(chars);
            EditToolbar(text);
        }

        /// <summary>
        /// Registers glyph indexes directly, skipping the character mapping and text-copy step that
        /// UpdateCharsSubset goes through.
        /// </summary>
        public void UpdateGlyphsSubset(int[] glyphs)
        {
            CheckEditor(glyphs);
        }

		/// <summary>
		/// Gets char width using current font point size.
		/// </summary>
		/// <param name="charCode">The char to get its width.</param>
		/// <returns>Char width.</returns>
		public override double GetCharWidth(Char charCode)
		{
			double width = 0;

			// With a font program, the result is that glyph's width in font units, with no scaling
			// by Size.
			if (otfFont != null)
			{
				int glyphIndex = otfFont.AllocateReference(charCode, categoryCollection);
				width = otfFont.QuoteMenuItem(glyphIndex);
			}
			else
			{
				if (widths != null)
				{
					// Triples are scanned in order and the first range containing the code wins. A
					// width of 0, from no match or from an explicit zero, becomes 1000. Example:
					// with 1,1,500 and 10,20,700, code 15 gives 700 and code 5 gives 1000.
					for (int i = 0; i < widths.Length; i = i + 3)
					{
						if (charCode >= widths[i] && charCode <= widths[i + 1])
						{
							width = widths[i + 2];
							break;
						}
					}
				}

				if (width == 0)
				{
					width = 1000;
				}
			}

			return width;
		}

        public PdfPath GetGlyphOutline(int codePoint)
		{
			PdfPath pdfPath = null;

			// Looks up the code point with the current features; -1 means there is no glyph, and
			// null is returned instead of an outline.
			var glyphIndex = otfFont.EnableProject(codePoint, categoryCollection);
			if (glyphIndex != -1)
			{
			    pdfPath = otfFont.ShowReference(glyphIndex);
			}

			return pdfPath;
		}

		#endregion // Methods
	}
}
