/*
 * Wraps a TrueType font for PDF output, either read from an existing font dictionary or built from
 * a TrueType font program stream, and turns text into the bytes written into content streams. Each
 * constructor sets FontDictionary, encoding and baseFontName, then LoadMetrics reads widths and
 * descriptor metrics back out of that dictionary. When a font program (trueTypeFont) is present,
 * glyph indices, advance widths and kerning come from it; otherwise character widths come from the
 * flat widthRanges table built by LoadWidths. Simple fonts (Subtype /TrueType) are written as
 * escaped literal strings, and other fonts as hex strings of two-byte glyph indices, with kerning
 * and justification numbers placed between hex runs. CollectText and MarkGlyphsUsed record the
 * glyphs in use in the font program and add any missing entries to the descendant font's W array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using MivaFen.NetCore;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Holds either a loaded font program or only dictionary data; most methods branch on whether
    /// trueTypeFont is null, and on IsSimpleFont, to choose an encoding and a width source.
    /// </summary>
    public class PdfTrueTypeFont : PdfFont
    {
        #region Private Members
        /// <summary>
        /// The parsed font program, shared by reference with copies and subsets. It stays null when
        /// the font is built from a dictionary with loadFontFile false or without an embedded
        /// FontFile2.
        /// </summary>
        private TrueTypeFontData trueTypeFont;
        /// <summary>
        /// Flat triples of (first code, last code, width in 1/1000 em), filled by LoadWidths and
        /// searched by GetCharWidth when no font program is loaded.
        /// </summary>
        private ushort[] widthRanges;
        /// <summary>
        /// When true, CollectText also passes the text to AddCharacters on the font program. Every
        /// constructor shown here leaves it true.
        /// </summary>
        protected bool enableTextCopy;
        /// <summary>
        /// UsesKerning is true only when this is set and a font program with kerning pairs is
        /// loaded.
        /// </summary>
        protected bool enableKerning;
        /// <summary>
        /// InitFont sets this to true; the Subset setter can only change it while it is still true.
        /// </summary>
        private bool subset;        
        /// <summary>
        /// Taken from the font program's FontName when one is loaded, otherwise from /BaseFont with
        /// the leading slash and any tag prefix removed.
        /// </summary>
        private string baseFontName;
        #endregion Private Members

        #region Internal Constructors

        /// <summary>
        /// Finds the font descriptor either directly or through the first DescendantFonts entry.
        /// With loadFontFile false, an embedded FontFile2 is ignored and trueTypeFont stays null,
        /// so the name comes from /BaseFont instead. If no descriptor is found at all, baseFontName
        /// is not set.
        /// </summary>
        internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool loadFontFile)
        {
            this.FontDictionary = fontDictionary;
            var descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                var descFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                var descFont = descFonts != null ? descFonts[0] as PdfCosDictionary : null;
                if (descFont != null)
                {
                    descriptor = descFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
            }
            if (descriptor != null)
            {
                var fontFile = descriptor[PdfNames.FontFile2] as PdfCosStream;
                if (fontFile != null && loadFontFile)
                {                        
                    trueTypeFont = new TrueTypeFontFile(fontFile.DecodedStream);
                    baseFontName = trueTypeFont.FontName;
                }
                else
                {
                    // Worked example: "/ABCDEF+Arial" loses the slash to give "ABCDEF+Arial", then
                    // everything up to and including the "+" to give "Arial". A missing key falls
                    // back to "/", which yields an empty name.
                    baseFontName = fontDictionary.GetKeyValueAsString("/BaseFont", "/").Substring(1);
                    var index = baseFontName.IndexOf("+");
                    if (index != -1)
                    {
                        baseFontName = baseFontName.Substring(index + 1);
                    }
                }
            }
            // /Encoding may be a name, or a dictionary whose /BaseEncoding is used instead. When
            // neither is found, an empty name is passed to CreateEncodingByName.
            PdfCosName encodingName = this.FontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encodingName == null)
            {
                var dictionary = this.FontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (dictionary != null)
                {
                    encodingName = dictionary[PdfNames.BaseEncoding] as PdfCosName;
                }
            }
            string name = encodingName != null ? encodingName.Value : "";
            this.encoding = PdfEncoding.CreateEncodingByName(name);
            this.enableTextCopy = true;
            // Must run after FontDictionary is assigned, because widths and metrics are read from
            // that dictionary.
            LoadMetrics();
        }

        ///<summary>
        ///Creates a PdfTrueTypeFont instance.
        ///</summary>
        ///<param name="stream">Stream with a TrueType font file.</param>
        ///<param name="size">Font size.</param>
        ///<param name="disposeStream">Determines whether the stream should be disposed when the PdfTrueTypeFont instance is disposed</param>
        internal PdfTrueTypeFont(Stream stream, double size, bool disposeStream)
        :
        this(stream, size, disposeStream, false)
        {
        }


        ///<summary>
        ///Creates a PdfTrueTypeFont instance.
        ///</summary>
        ///<param name="stream">Stream with a TrueType font file.</param>
        ///<param name="size">Font size.</param>
        ///<param name="disposeStream">Determines whether the stream should be disposed when the PdfTrueTypeFont instance is disposed</param>
        ///<param name="createWidths">For back compatibility with legacy versions.</param>
        internal PdfTrueTypeFont(Stream stream, double size, bool disposeStream, bool createWidths)
        {
            // Size is set before InitFont so that every member of the new instance is ready when
            // LoadMetrics runs.
            this.Size = size;
            trueTypeFont = new TrueTypeFontFile(stream);
            this.InitFont(disposeStream, createWidths);
        }

        /// <summary>
        /// Copy constructor. The copy shares the same font program, dictionary and metrics objects,
        /// so glyphs marked through either instance show up in both. widthRanges, enableKerning and
        /// subset are not copied.
        /// </summary>
        internal PdfTrueTypeFont(PdfTrueTypeFont font)
        {
            this.Size = font.Size;
            this.trueTypeFont = font.FontProgram;
            this.FontDictionary = font.FontDictionary;
            this.fontMetrics = font.fontMetrics;
            this.encoding = font.Encoding;
            this.enableTextCopy = font.enableTextCopy;
            this.baseFontName = font.baseFontName;
            this.Bold = font.Bold;
            this.Italic = font.Italic;
        }

        ///<summary>
        ///Creates a PdfTrueTypeFont instance.
        ///</summary>
        ///<param name="stream">Stream with a TrueType font file.</param>
        ///<param name="collectionIndex">Index of the TrueType font in the font collection.</param>
        ///<param name="size">Font size.</param>
        ///<param name="disposeStream">Determines whether the stream should be disposed when the PdfTrueTypeFont instance is disposed</param>
        ///<param name="createWidths">For back compatibility with legacy versions.</param>
        internal PdfTrueTypeFont(Stream stream, int collectionIndex, double size, bool disposeStream, bool createWidths)
        {
            // Same as the stream constructor, except that FontIndex is set before InitFont calls
            // Load, which selects a font inside a collection file.
            this.Size = size;
            trueTypeFont = new TrueTypeFontFile(stream);
            (trueTypeFont as TrueTypeFontFile).FontIndex = collectionIndex;
            this.InitFont(disposeStream, createWidths);
        }
        #endregion Internal Constructors

        #region Internal Properties

        internal TrueTypeFontData FontProgram
        {
            get { return trueTypeFont; }
            set { trueTypeFont = value; }
        }
        /// <summary>
        /// Checked by CalculateTextWidth to decide whether it measures with advance widths and
        /// kerning or hands off to the base class.
        /// </summary>
        internal override bool UsesKerning
        {
            get
            {
                return this.enableKerning && trueTypeFont != null && trueTypeFont.KerningPairs != null;
            }
        }

        /// <summary>
        /// The setter acts only while subset is currently true, so once subsetting is turned off it
        /// cannot be turned back on here. Turning it off also tells the font program and removes
        /// the subset tag from the names.
        /// </summary>
        internal bool Subset
        { get { return subset; } 
        set             
        { 
                if (subset)
                {
                    subset = value; 
                    trueTypeFont.Subset = subset;
                    if (!subset)
                    {
                        // Example: "/ABCDEF+Arial" becomes "/Arial", and that value is written to
                        // both /BaseFont and /Name. A name with no "+" is written back unchanged.
                        var fontname = this.FontDictionary.GetKeyValueAsString("/BaseFont", "");
                        var index = fontname.IndexOf("+");
                        if (index >= 0)
                        {
                            fontname = "/" + fontname.Substring(index + 1);
                        }
                        this.FontDictionary[PdfNames.BaseFont] = new PdfCosName(fontname);
                        this.FontDictionary[PdfNames.Name] = new PdfCosName(fontname);
                    }
                }
                } 
        }

        /// <summary>
        /// Returns a height in text space units for the current Size. /Ascent is tried first and
        /// /CapHeight only when /Ascent is missing or negative. The value is 750 when both are
        /// absent or when there is no descriptor. Example: Size 12 with Ascent 900 gives 12 * 900 /
        /// 1000 = 10.8.
        /// </summary>
        internal override double CapHeight
        {
            get
            {
                double value = 750;
                PdfCosDictionary descriptor = null;
                if (this.IsSimpleFont)
                {
                    descriptor = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
                else
                {
                    // For a composite font, the descriptor is read from the first descendant font,
                    // so DescendantFonts must be present with at least one dictionary.
                    descriptor = ((this.FontDictionary[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
                }
                if (descriptor == null)
                {
                    return this.Size * value / 1000;
                }
                value = descriptor.GetKeyValueAsNumber("/Ascent", -1);
                if (value < 0)
                {
                    value = descriptor.GetKeyValueAsNumber("/CapHeight", -1);
                    if (value < 0)
                    {
                        value = 750;
                    }
                }
                return this.Size * value / 1000;
            }
        }

        /// <summary>
        /// Returns Size unless ascent plus the absolute descent goes beyond 1000 font units; in
        /// that case Size is scaled up. Example: Ascent 905 and Descent -212 give 1117, so Size 10
        /// becomes 11.17.
        /// </summary>
        internal override double LineHeight
        {
            get
            {
                double size = this.Size;
                var d = fontMetrics.Ascent + Math.Abs(fontMetrics.Descent);
                if (d > 1000)
                {
                    size = (d / 1000) * this.Size;
                }
                return size;
            }
        }

        /// <summary>
        /// Only Subtype /TrueType counts as simple; any other subtype, such as Type0, takes the
        /// composite two-byte glyph paths.
        /// </summary>
        internal override bool IsSimpleFont
        {
            get
            {
                return this.FontDictionary.GetKeyValueAsString("/Subtype", "") == "/TrueType" ;
            }
        }

        /// <summary>
        /// Gets the base font name.
        /// </summary>
        public string Name
        {
            get
            {
                return this.baseFontName;
            }
        }
        #endregion Internal Properties
        #region Private Methods

        /// <summary>
        /// The order matters here. Load must run before FontName and CreateFontDictionary read the
        /// program, and LoadMetrics must run last because it reads the dictionary created here. The
        /// encoding is always WinAnsi for fonts built from a stream.
        /// </summary>
        private void InitFont(bool disposeStream, bool createWidths)
        {
            this.subset = true;
            this.enableTextCopy = true;
            this.encoding = WinAnsiEncoding.Instance;
            trueTypeFont.Load();
            baseFontName = trueTypeFont.FontName;
            this.FontDictionary = trueTypeFont.CreateFontDictionary(disposeStream, createWidths);
            LoadMetrics();
        }
             
        /// <summary>
        /// Rebuilds widthRanges first, then builds fontMetrics from the descriptor, which is found
        /// directly or through the first descendant font. Missing numeric entries become 0, and a
        /// missing /FontBBox becomes four zeros. When no descriptor exists, fontMetrics is left as
        /// it was.
        /// </summary>
        private void LoadMetrics()
        {
            LoadWidths();

            var descriptor = FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                var descFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descFonts != null)
                {
                    var descFont = descFonts[0] as PdfCosDictionary;
                    if (descFont != null)
                    {
                        descriptor = descFont[PdfNames.FontDescriptor] as PdfCosDictionary;
                    }
                }
            }
            if (descriptor != null)
            {
                // The descriptor's /FontName is stripped of its leading slash before DecodeName
                // runs; a missing name becomes an empty string.
                string name = PdfSyntaxHelper.DecodeName(descriptor.GetKeyValueAsString("/FontName", "/").Substring(1));
                PdfCosArray bBox = descriptor[PdfNames.FontBBox] as PdfCosArray;
                if (bBox == null)
                {
                    bBox = new PdfCosArray(new double[4]);
                }
                var ascent = descriptor.GetKeyValueAsNumber("/Ascent", 0);
                var descent = descriptor.GetKeyValueAsNumber("/Descent", 0);
                var leading = descriptor.GetKeyValueAsNumber("/Leading", 0);
                var capHeight = descriptor.GetKeyValueAsNumber("/CapHeight", 0);
                var xHeight = descriptor.GetKeyValueAsNumber("/XHeight", 0);
                var stemV = descriptor.GetKeyValueAsNumber("/StemV", 0);
                var stemH = descriptor.GetKeyValueAsNumber("/StemH", 0);
                var avgWidth = descriptor.GetKeyValueAsNumber("/AvgWidth", 0);
                var maxWidth = descriptor.GetKeyValueAsNumber("/MaxWidth", 0);

                fontMetrics = new PdfFontMetrics(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, bBox.ToDoubleArray());
            }

        }

        /// <summary>
        /// Flattens the dictionary's width data into triples of (first code, last code, width).
        /// /Widths takes precedence; the descendant font's /W is used only when /Widths is absent,
        /// and /DW only when neither exists. With no width data, widthRanges becomes an empty
        /// array.
        /// </summary>
        private void LoadWidths()
        {
            List<ushort> generator = new List<ushort>();

            PdfCosArray ranges = null;
            PdfCosNumber defWidth = null;

            var widths = FontDictionary[PdfNames.Widths] as PdfCosArray;
            if (widths == null)
            {
                var descFonts = FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
                if (descFonts != null)
                {
                    var descFont = descFonts[0] as PdfCosDictionary;
                    if (descFont != null)
                    {
                        ranges = descFont[PdfNames.W] as PdfCosArray;
                        defWidth = descFont[PdfNames.DW] as PdfCosNumber;
                    }
                }
            }

            if (widths != null)
            {
                // "Widths"
                int firstChar = this.FontDictionary.GetKeyValueAsInteger("/FirstChar", 0);
                // Each /Widths entry becomes a one-code range starting at /FirstChar. Example:
                // FirstChar 32 with widths [278 355] gives (32,32,278) and (33,33,355). Casting to
                // ushort drops any fractional part of a width.
                for (int i = 0; i < widths.Length; i++)
                {
                    double width = widths.GetElementAsNumber(i);
                    generator.Add((ushort)firstChar);
                    generator.Add((ushort)firstChar);
                    generator.Add((ushort)width);
                    firstChar++;
                }
            }
            else if (ranges != null)
            {
                // "W"
                PdfCosArray hexList = null;
                var length = ranges.Length;
                // /W mixes two entry forms: "c [w1 w2 ...]" for consecutive codes, and "cfirst
                // clast w" for a range with one width. Example: [3 [500 600] 10 20 700] gives
                // (3,3,500), (4,4,600) and (10,20,700). The extra step past i skips the entries
                // already consumed, with the loop adding one more.
                for (int i = 0; i < length; i++)
                {
                    ushort first = (ushort)ranges.GetElementAsNumber(i);
                    hexList = ranges[i + 1] as PdfCosArray;
                    if (hexList != null)
                    {
                        var count = hexList.Length;
                        for (ushort j = 0; j < count; j++)
                        {
                            ushort width = (ushort)hexList.GetElementAsNumber(j);
                            generator.Add((ushort)(first + j));
                            generator.Add((ushort)(first + j));
                            generator.Add(width);
                        }
                        i = i + 1;
                    }
                    else
                    {
                        ushort last = (ushort)ranges.GetElementAsNumber(i + 1);
                        ushort width = (ushort)ranges.GetElementAsNumber(i + 2);
                        generator.Add(first);
                        generator.Add(last);
                        generator.Add(width);
                        i = i + 2;
                    }
                }
            }
            else if (defWidth != null)
            {
                // With only /DW, a single triple covering every code from 0 to 65535 carries the
                // default width.
                generator.Add((ushort)0);
                generator.Add((ushort)65535);
                generator.Add((ushort)defWidth.Value);
            }
            widthRanges = generator.ToArray();
        }

        #endregion Private Methods

        #region Internal Methods

        ///<summary>
        ///Creates a subset of the PdfTrueTypeFont instance.
        ///</summary>
        ///<returns>
        ///Returns a new PdfTrueTypeFont instance with a subset of the original font. 
        ///</returns>
        ///
        internal PdfTrueTypeFont CreateSubset()
        {
            // Returns this unchanged when no font program can be found. Otherwise it first tries
            // the embedded FontFile2 from the top-level descriptor, then an installed font looked
            // up by TrimmedBaseFont. The loaded program is also stored on this instance, so the
            // original and the subset share it.
            PdfTrueTypeFont output = this;
            if (this.trueTypeFont == null)
            {
                var fontdesc = this.FontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
                if (fontdesc != null)
                {
                    var fontFile = fontdesc[PdfNames.FontFile2] as PdfCosStream;
                    if (fontFile != null)
                    {
                        this.trueTypeFont = new TrueTypeFontFile(fontFile.DecodedStream);
                        this.trueTypeFont.Load();
                    }
                    else
                    {
                        var fontFileStream = TrueTypeFontData.OpenInstalledFont(this.TrimmedBaseFont, 0);
                        if (fontFileStream != null)
                        {
                            this.trueTypeFont = new TrueTypeFontFile(fontFileStream);
                            this.trueTypeFont.Load();
                        }
                    }
                }
            }
            if (trueTypeFont != null)
            {
                // loadFontFile is false because the program is assigned directly afterwards. The
                // dictionary is then replaced by one generated from the program, and LoadMetrics
                // runs again, since the constructor's LoadMetrics read the old dictionary.
                output = new PdfTrueTypeFont(this.FontDictionary, false);
                output.FontProgram = trueTypeFont;
                output.FontDictionary = trueTypeFont.CreateFontDictionary(true, true);
                output.Size = this.Size;
                output.LoadMetrics();
            }
            return output;
        }

        /// <summary>
        /// With kerning, it adds up the advance widths of consecutive glyphs plus the kerning
        /// between each pair, in 1/1000 em, and scales the sum by Size / 1000. Example: Size 10,
        /// advances 500 and 600 and kerning -50 give 1050, so the width is 10.5. A single character
        /// goes through GetCharWidth, and null text measures 0.
        /// </summary>
        internal override double CalculateTextWidth(string text)
        {
            if (UsesKerning)
            {
                double width = 0;
                if (text != null)
                {
                    if (text.Length == 1)
                    {
                        width = this.GetCharWidth(text[0]);
                    }
                    else
                    {
                        int glyphIndex1 = this.trueTypeFont.GetGlyphIndex(text[0]);
                        width = this.trueTypeFont.GetAdvanceWidth(glyphIndex1);

                        for (int i = 1; i < text.Length; i++)
                        {
                            int glyphIndex2 = this.trueTypeFont.GetGlyphIndex(text[i]);
                            int temp = this.trueTypeFont.GetAdvanceWidth(glyphIndex2);
                            width += temp;
                            short shiftStep = this.trueTypeFont.GetKerning(glyphIndex1, glyphIndex2);
                            width += shiftStep;
                            glyphIndex1 = glyphIndex2;
                        }
                    }
                }
                double charSpacingEmCorrection = 0.0;
                // Bold and italic together add Size / 10 * 0.39 once per call, not once per
                // character. Example: Size 10 adds 0.39.
                if (this.Bold && this.Italic)
                {
                    charSpacingEmCorrection = (this.Size / 10 * 0.39);
                }

                return (((width * this.Size) / 1000) + charSpacingEmCorrection);
            }
            else
            {
                return base.CalculateTextWidth(text);
            }

        }

        /// <summary>
        /// Simple fonts are escaped and then encoded with WinAnsi. Composite fonts with a program
        /// get two big-endian bytes per character holding the glyph index; for example, glyph
        /// 0x0123 becomes 0x01 0x23. A character with a negative glyph index leaves its two bytes
        /// as zero. Without a program, the font's encoding is used.
        /// </summary>
        public override byte[] EncodeString(string text)
        {
            if(text == null)
            {
                throw new ArgumentNullException("text");
            }
            byte[] value = null;
            if (IsSimpleFont)
            {
                text = EscapeText(text);
                value = WinAnsiEncoding.Instance.GetBytes(text);
            }
            else
            {
                if (trueTypeFont != null)
                {
                    value = new byte[text.Length * 2];
                    for (int i = 0; i < text.Length; i++)
                    {
                        int glyphIndex = trueTypeFont.GetGlyphIndex(text[i]);
                        if (glyphIndex >= 0)
                        {
                            value[2 * i] = (byte)((glyphIndex >> 8) & 0xFF);
                            value[2 * i + 1] = (byte)(glyphIndex & 0xFF);
                        }
                    }
                }
                else
                {
                    value = encoding.GetBytes(text);
                }
            }
            return value;
        }

        /// <summary>
        /// Simple fonts produce "(escaped text)" through this font's encoding. Composite fonts
        /// produce an angle-bracketed hex string of four hex digits per glyph, which is then turned
        /// into bytes with WinAnsi.
        /// </summary>
        internal override byte[] EncodeText(string text, bool useKerning)
        {
            byte[] bytes = null;
            if (this.IsSimpleFont)
            {

                text = "(" + this.EscapeText(text) + ")";
                bytes = this.encoding.GetBytes(text);
            }
            else
            {
                StringBuilder sb = new StringBuilder("<");
                if (this.trueTypeFont != null)
                {
                    // On a nonzero kerning value, the hex string is closed, the negated value is
                    // written as a number, and the string is reopened, matching the syntax of TJ
                    // array elements, where a number is subtracted from the horizontal position in
                    // thousandths of an em. Example: kerning -80 between glyphs 0x24 and 0x25
                    // gives "<0024>80<0025>".
                    if (useKerning && text.Length > 1)
                    {
                        int firstIndex = this.trueTypeFont.GetGlyphIndex(text[0]);
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (firstIndex >> 8) & 0xFF, firstIndex & 0xFF);
                        for (int i = 1; i < text.Length; i++)
                        {
                            int secondIndex = this.trueTypeFont.GetGlyphIndex(text[i]);
                            short shift = this.trueTypeFont.GetKerning(firstIndex, secondIndex);

                            if (shift != 0)
                            {
                                sb.AppendFormat(CultureInfo.InvariantCulture, ">{0:0.####}<", -shift);
                            }

                            sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (secondIndex >> 8) & 0xFF, secondIndex & 0xFF);
                            firstIndex = secondIndex;
                        }
                    }
                    else
                    {

                        // Characters that have no glyph (negative index) are left out of the
                        // output.
                        for (int i = 0; i < text.Length; i++)
                        {
                            int glyphIndex = this.trueTypeFont.GetGlyphIndex(text[i]);
                            if (glyphIndex >= 0)
                            {
                                sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
                            }
                        }
                    }
                }
                else
                {
                    // Without a program, each single-byte code from the encoding is written as two
                    // hex digits.
                    bytes = this.encoding.GetBytes(text);
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", bytes[i]); // single byte encoding
                    }
                }
                sb.Append(">");

                bytes = WinAnsiEncoding.Instance.GetBytes(sb.ToString());
            }
            return bytes;
        }

        /// <summary>
        /// Writes glyph indices the caller has already resolved as a hex string of four digits
        /// each, skipping negative values. An empty array gives "&lt;&gt;".
        /// </summary>
        internal byte[] EncodeGlyphs(int[] glyphs)
        {
            StringBuilder sb = new StringBuilder("<");

            for (int i = 0; i < glyphs.Length; i++)
            {
                int glyphIndex = glyphs[i];
                if (glyphIndex >= 0)
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
                }
            }

            sb.Append(">");
            return WinAnsiEncoding.Instance.GetBytes(sb.ToString());
        }


        /// <summary>
        /// Spreads the leftover width evenly over the spaces. The shift is 1000 * (width - text
        /// width) / spaces / Size, and it is written negated before each space glyph so that a
        /// positive surplus widens the gaps. Example: width 100, measured width 90, 2 spaces and
        /// Size 10 give shift 500, so "&gt;-500&lt;" goes before each space. Text without spaces
        /// gets no shift. Simple fonts go to the base class with kerning turned off.
        /// </summary>
        internal override byte[] EncodeJustifiedText(string text, double width, bool useKerning)
        {

            byte[] bytes = null;
            if (this.IsSimpleFont)
            {
                bytes = base.EncodeJustifiedText(text, width, false);
            }
            else
            {
                string shiftString = "";
                int wordCount = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] == ' ')
                    {
                        wordCount++;
                    }
                }

                if (wordCount > 0)
                {
                    // CalculateTextWidth includes kerning whenever UsesKerning is true, regardless
                    // of the useKerning argument.
                    var shift = 1000 * (width - this.CalculateTextWidth(text)) / wordCount / this.Size;
                    shiftString = string.Format(CultureInfo.InvariantCulture, ">{0:0.######}<", -shift);
                }

                StringBuilder sb = new StringBuilder("<");
                if (this.trueTypeFont == null)
                {
                    byte[] encoded = this.encoding.GetBytes(text);
                    for (int i = 0; i < encoded.Length; i++)
                    {
                        if (encoded[i] == (byte)' ')
                        {
                            sb.Append(shiftString);
                        }
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}", encoded[i]);
                    }
                }
                else if (useKerning && text.Length > 1)
                {
                    int firstIndex = this.trueTypeFont.GetGlyphIndex(text[0]);
                    sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (firstIndex >> 8) & 0xFF, firstIndex & 0xFF);
                    for (int i = 1; i < text.Length; i++)
                    {
                        int secondIndex = this.trueTypeFont.GetGlyphIndex(text[i]);

                        short shiftStep = this.trueTypeFont.GetKerning(firstIndex, secondIndex);
                        if (shiftStep != 0)
                        {
                            sb.AppendFormat(CultureInfo.InvariantCulture, ">{0:0.####}<", -shiftStep);
                        }
                        // When a kerning number and a space shift fall together, the kerning
                        // number comes first and the space shift follows, both ahead of the space
                        // glyph.
                        if (text[i] == ' ')
                        {
                            sb.Append(shiftString);
                        }
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (secondIndex >> 8) & 0xFF, secondIndex & 0xFF);
                        firstIndex = secondIndex;
                    }
                }
                else
                {
                    for (int i = 0; i < text.Length; i++)
                    {
                        if (text[i] == ' ')
                        {
                            sb.Append(shiftString);
                        }
                        int glyphIndex = this.trueTypeFont.GetGlyphIndex(text[i]);

                        // An unmapped character is written as glyph 0 here, whereas EncodeText
                        // leaves it out.
                        if (glyphIndex == -1)
                        {
                            glyphIndex = 0;
                        }
                        sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyphIndex >> 8) & 0xFF, glyphIndex & 0xFF);
                    }
                }
                sb.Append(">");

                bytes = WinAnsiEncoding.Instance.GetBytes(sb.ToString());
            }
            return bytes;
        }


        /// <summary>
        /// Needs a loaded font program. For composite fonts, it walks the descendant font's /W
        /// array and, for each glyph not covered by any entry, appends "glyph [advance width]".
        /// Because the array grows as the loop runs, a glyph repeated in the input is appended only
        /// once.
        /// </summary>
        internal void MarkGlyphsUsed(int[] glyphs)
        {
            this.trueTypeFont.MarkGlyphsUsed(glyphs);

            if (!IsSimpleFont)
            {
                PdfCosArray ranges = ((this.FontDictionary[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.W] as PdfCosArray;

                for (int i = 0; i < glyphs.Length; i++)
                {
                    bool found = false;
                    int glyphIndex = glyphs[i];
                    if (glyphIndex >= 0)
                    {
                        // Entries of the form "first last width" skip two extra elements, and
                        // entries of the form "first [widths]" skip one. Example: with W = [3 [500
                        // 600]], glyph 4 is found because 3 <= 4 < 3 + 2, while glyph 7 is not
                        // found and gets appended.
                        for (int j = 0; j < ranges.Length; j++)
                        {
                            var first = ranges.GetElementAsNumber(j);

                            var second = ranges.GetElement(j + 1) as PdfCosNumber;
                            if (second != null)
                            {
                                double last = second.Value;
                                found = first <= glyphIndex && glyphIndex <= last;
                                if (found) 
                                    break;                                
                                j = j + 2;
                            }
                            else
                            {
                                var hexList = ranges[j + 1] as PdfCosArray;
                                if (hexList != null)
                                {
                                    found = first <= glyphIndex && glyphIndex < first + hexList.Length;
                                    if (found) 
                                        break;
                                    j = j + 1;
                                }                                
                            }
                        }
                        if (!found)
                        {
                            double width = this.trueTypeFont.GetAdvanceWidth(glyphIndex);

                            var hList = new PdfCosArray(new double[] { width });
                            ranges.Add(new PdfCosNumber(glyphIndex));
                            ranges.Add(hList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps each character to a glyph, drops characters that have no glyph, and marks the rest
        /// as used. If enableTextCopy is set, the raw text is also registered. Nothing happens
        /// without a font program.
        /// </summary>
        internal override void CollectText(string text)
        {
            if (trueTypeFont != null)
            {
                var glyphList = new List<int>();
                for (int i = 0; i < text.Length; i++)
                {
                    int glyphIndex = trueTypeFont.GetGlyphIndex(text[i]);
                    if (glyphIndex >= 0)
                    {
                        glyphList.Add(glyphIndex);
                    }
                }
                MarkGlyphsUsed(glyphList.ToArray());
                if (enableTextCopy)
                {
                    trueTypeFont.AddCharacters(text);
                }
            }
        }

        /// <summary>
        /// Returns 0 when no font program is loaded; otherwise returns the program's em width for
        /// the glyph.
        /// </summary>
        internal ushort GetGlyphWidth(int glyph)
        {
            ushort value = 0;
            if (trueTypeFont != null)
            {
                value = trueTypeFont.GetGlyphEmWidth(glyph);
            }
            return value;
        }

        /// <summary>
        /// Adds up GetGlyphWidth for each glyph into an int, in the program's width units, not
        /// scaled by Size.
        /// </summary>
        internal int GetGlyphsWidth(int[] glyphs)
        {
            int width = 0;
            for (int i = 0; i < glyphs.Length; i++)
            {
                width += this.GetGlyphWidth(glyphs[i]);
            }
            return width;
        }

        /// <summary>
        /// Same lookup as GetGlyphWidth, but returned as an int; also 0 without a program.
        /// </summary>
        public int GetGlyphEmWidth(int glyph)
        {
            int value = 0;
            if (trueTypeFont != null)
            {
                value = trueTypeFont.GetGlyphEmWidth(glyph);
            }
            return value;
        }

        /// <summary>
        /// Goes through CollectText, so the glyphs are marked and, when enabled, the characters are
        /// registered for text copying.
        /// </summary>
        public void UpdateCharsSubset(char[] chars)
        {
            string text = new string(chars);
            this.CollectText(text);
        }

        /// <summary>
        /// Marks the glyphs only; unlike UpdateCharsSubset, no characters are registered with the
        /// program.
        /// </summary>
        public void UpdateGlyphsSubset(int[] glyphs)
        {
            this.MarkGlyphsUsed(glyphs);
        }
        /// <summary>
        /// With a program, returns the advance width of the character's glyph. Otherwise it
        /// searches widthRanges linearly, and the first triple that contains the code wins. A width
        /// of 0, or no match, becomes 1000. Example: with (32,32,278), a space gives 278, while 'A'
        /// is not covered and gives 1000.
        /// </summary>
        internal override double GetCharWidth(char c)
        {
            double width = 0;
            if (this.trueTypeFont != null)
            {
                int glyphIndex = this.trueTypeFont.GetGlyphIndex(c);
                width = this.trueTypeFont.GetAdvanceWidth(glyphIndex);
            }
            else
            {
                if (widthRanges != null)
                {
                    for (int i = 0; i < widthRanges.Length; i = i + 3)
                    {
                        if (c >= widthRanges[i] && c <= widthRanges[i + 1])
                        {
                            width = widthRanges[i + 2];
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
        #endregion Internal Methods
    }
}
