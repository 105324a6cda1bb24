/*
 * Picks the font program that will handle an embedded or named font, and holds the glyph lookup
 * that all those programs share. Create probes the stream and checks the declared syntax string to
 * choose a TrueType, CFF, Type 1, Type 3, standard or substitute program. It returns null in one
 * case: a TrueType stream whose loader gives no bytes and whose loca table is missing or invalid.
 * GetGlyphIndex reads only the encoding record chosen by SelectUnicodeCmap or set through
 * CurrentCmap, and returns 0 until one is chosen. GetGlyph builds glyphs on demand and caches them
 * per code for the life of the instance.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    internal partial class FontProgram
    {
        private LoadedFont _loadedFont;
        protected FontProgramType _programType;
        private int _resolveDialog;
        private int _updateOutline;
        private int _flags;
        private int _viewCondition;
        private int _glyphCount;
        private string _fontName;
        private string _enableFile;
        private int _buildLine;
        protected OtfEncodingRecordTable _currentTable;
        protected string[] _glyphNames;
        protected BoundingBox _boundingBox;
        protected ushort _emSize;
        protected short _ascent;
        protected short _descent;
        protected short _lineHeight;
        protected short _maxAdvanceWidth;
        protected short _ascender;
        protected short _underlinePosition;
        protected short _underlineThickness;
        /// <summary>
        /// Cache of built glyphs keyed by character code. Null results are cached too, so a code
        /// that failed to build is never rebuilt.
        /// </summary>
        private Dictionary<int, GlyphDefinition> _transformedGlyphs;

        internal FontProgram()
        {
            // The cache is created here because GetGlyph indexes it without a null check.
            _transformedGlyphs = new Dictionary<int, GlyphDefinition>();
        }

        internal LoadedFont LoadedFont => _loadedFont;

        internal FontProgramType ProgramType => _programType;

        internal int ResolveDialog
        {
            get { return _resolveDialog; }
            set { _resolveDialog = value; }
        }

        internal int UpdateOutline
        {
            get { return _updateOutline; }
            set { _updateOutline = value; }
        }

        internal int Flags
        {
            get { return _flags; }
            set { _flags = value; }
        }

        internal int ViewCondition
        {
            get { return _viewCondition; }
            set { _viewCondition = value; }
        }

        internal int GlyphCount
        {
            get { return _glyphCount; }
            set { _glyphCount = value; }
        }

        internal string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        internal string EnableFile
        {
            get { return _enableFile; }
            set { _enableFile = value; }
        }

        internal int BuildLine
        {
            get { return _buildLine; }
            set { _buildLine = value; }
        }

        /// <summary>
        /// Virtual so derived programs can supply their own table. The base getter returns whatever
        /// SelectUnicodeCmap or a caller stored.
        /// </summary>
        internal virtual OtfEncodingRecordTable CurrentCmap
        {
            get { return _currentTable; }
            set { _currentTable = value; }
        }

        internal virtual string[] GlyphNames
        {
            get { return _glyphNames; }
            set { _glyphNames = value; }
        }

        internal BoundingBox BoundingBox
        {
            get { return _boundingBox; }
            set { _boundingBox = value; }
        }

        internal ushort UnitsPerEm
        {
            get { return _emSize; }
            set { _emSize = value; }
        }

        internal short Ascent
        {
            get { return _ascent; }
            set { _ascent = value; }
        }

        internal short Descent
        {
            get { return _descent; }
            set { _descent = value; }
        }

        internal short LineHeight
        {
            get { return _lineHeight; }
            set { _lineHeight = value; }
        }

        internal short MaxAdvanceWidth
        {
            get { return _maxAdvanceWidth; }
            set { _maxAdvanceWidth = value; }
        }

        internal short SplitFunction
        {
            get { return _ascender; }
            set { _ascender = value; }
        }

        internal short UnderlinePosition
        {
            get { return _underlinePosition; }
            set { _underlinePosition = value; }
        }

        internal short UnderlineThickness
        {
            get { return _underlineThickness; }
            set { _underlineThickness = value; }
        }

        /// <summary>
        /// Analyze OTF stream and provide proper font program based on stream content.
        /// </summary>
        /// <param name="fontProgramStream">Font program (undefined format)</param>
        /// <returns>Font program for given font.</returns>
        internal static FontProgram Create(
            System.IO.Stream fontProgramStream,
            string externalFontProgramSyntax,
            string fontName,
            int flags,
            bool symbolic,
            bool allowBuiltInGlyphs)
        {
            FontProgram font = null;
            if (fontProgramStream != null)
            {
                // Each probe reads from the stream, so the start position is saved here. Every
                // loader below gets the stream rewound to this position.
                long position = fontProgramStream.Position;
                if (TrueTypeFontProgram.IsFontStream(fontProgramStream) == true)
                {
                    fontProgramStream.Position = position;
                    TrueTypeFontProgram likelyOpenTypeFor = new TrueTypeFontProgram();
                    // The branches below depend on the result. Null keeps the TrueType program,
                    // subject to the loca check. Non-null bytes are parsed as a CFF program
                    // instead.
                    byte[] fontData = likelyOpenTypeFor.LoadFont(fontProgramStream, flags);
                    if (fontData == null)
                    {
                        // The TrueType program is accepted only when this table exists and reports
                        // itself valid. Otherwise font stays null and Create returns null.
                        OtfTable locaTable = likelyOpenTypeFor.Font.GetFontTable(0x6C6F6361); //'loca' table
                        if (locaTable != null)
                        {
                            if (locaTable.IsValid == true)
                            {
                                font = likelyOpenTypeFor;
                            }
                        }
                    }
                    else
                    {
                        // The returned bytes are wrapped in their own memory stream and loaded as
                        // CFF. The TrueType object is then dropped.
                        var extraFontStream = new System.IO.MemoryStream(fontData);
                        var cff = new CffFontProgram();
                        cff.Load(extraFontStream, true);
                        font = cff;
                    }
                }
                else
                {
                    fontProgramStream.Position = position;
                    if (Type1EmbeddedFont.IsType1Font(fontProgramStream) == true)
                    {
                        fontProgramStream.Position = position;
                        var cff = new Type1EmbeddedFont();
                        cff.Load(fontProgramStream);

                        font = cff;
                    }
                    else if (externalFontProgramSyntax == "/CIDFontType0C" || externalFontProgramSyntax == "/Type1C" || externalFontProgramSyntax == "/OpenType")
                    {
                        fontProgramStream.Position = position;
                        var cff = new CffFontProgram();
                        cff.Load(fontProgramStream, true);
                        font = cff;
                    }
                    else if (externalFontProgramSyntax == "/CIDFontType0")
                    {
                        fontProgramStream.Position = position;
                        var cff = new Type1EmbeddedFont();
                        cff.Load(fontProgramStream);
                        font = cff;
                    }
                    else
                    {
                        // None of the checks matched, so the stream content is ignored and a face
                        // is selected by font name alone.
                        var t1 = new SubstituteFont();
                        t1.SelectFace(fontName);
                        font = t1;
                    }
                }
            }
            else if (externalFontProgramSyntax == "/Type3")
            {
                font = new Type3Font();
            }
            else if (StandardFont.IsStandardFontName(fontName) == true && !symbolic && externalFontProgramSyntax != "/TrueType" && allowBuiltInGlyphs == true)
            {
                var builtIn = new StandardFont();
                builtIn.SelectFace(fontName);
                font = builtIn;
            }
            else
            {
                var standard = new SubstituteFont();
                standard.SelectFace(fontName);

                // A CFF substitute is preferred when SubstituteFont can supply one. Otherwise the
                // SubstituteFont itself is returned.
                CffFontProgram custom = standard.GetCffSubstitute();
                if (custom != null)
                {
                    font = custom;
                }
                else
                {
                    font = standard;
                }
            }

            return font;
        }

        /// <summary>
        /// The base version finds no glyph by name and always returns 0. Derived programs override
        /// it.
        /// </summary>
        internal virtual int GetGlyphIndexByName(string key)
        {
            return 0;
        }

        internal int GetGlyphIndexOrFallback(int key)
        {
            // For example, key 0x41 with no direct entry is retried as 0xF041. Only codes below
            // 0x1000 get this retry.
            int value = GetGlyphIndex(key);
            if (value == 0 && key < 0x1000)
            {
                value = GetGlyphIndex(0xF000 + key);
            }
            // This runs only after the earlier lookups returned 0. Because 0x22EF is above 0x1000,
            // it skips the 0xF000 retry and goes straight to U+2026.
            if (value == 0 && key == 0x22EF) //midline horizontal ellipsis
            {
                value = GetGlyphIndex(0x2026);
            }

            return value;
        }

        internal virtual int GetGlyphIndex(int key)
        {
            // 0 is both the "not found" result and the result when no table is selected. Callers
            // cannot tell these two cases apart.
            int index = 0;

            // Returns 0 when no encoding table has been chosen.
            if (_currentTable != null)
            {
                // A direct entry always wins. The dash substitutions are tried only when code 0x96
                // or 0x97 itself is absent from the map.
                if (_currentTable.EncodingMap.ContainsKey(key))
                {
                    index = _currentTable.EncodingMap[key];
                }
                else if (key == 0x96) //en dash
                {
                    if (_currentTable.EncodingMap.ContainsKey(0x2013))
                    {
                        index = _currentTable.EncodingMap[0x2013];
                    }
                }
                else if (key == 0x97) //em dash
                {
                    if (_currentTable.EncodingMap.ContainsKey(0x2014))
                    {
                        index = _currentTable.EncodingMap[0x2014];
                    }
                }
            }

            return index;
        }

        internal GlyphDefinition GetGlyph(int glyphUnicode, LoadedFont loadedFont, double fontSize, ExtensibleGraphicPath glyphPath)
        {
            // The loaded font is stored before the cache check, so it is updated even when a
            // cached glyph is returned.
            _loadedFont = loadedFont;

            // The cache key is the code alone. fontSize and glyphPath affect only the first build
            // for a code, and later calls with other sizes get that same cached glyph.
            if (_transformedGlyphs.ContainsKey(glyphUnicode))
            {
                return _transformedGlyphs[glyphUnicode];
            }

            GlyphDefinition gd = BuildGlyph(glyphUnicode, fontSize, glyphPath);

            // A null result from BuildGlyph is cached as well, so later requests for that code
            // also get null.
            _transformedGlyphs[glyphUnicode] = gd;

            return gd;

        }

        /// <summary>
        /// The base version returns -1, meaning it has no width for any key. Derived programs
        /// override it.
        /// </summary>
        internal virtual int GetGlyphWidth(int key)
        {
            return -1;
        }
        internal void SelectUnicodeCmap()
        {
            // When no record qualifies, or EncodingRecords is null, _currentTable keeps its
            // previous value.
            if (EncodingRecords != null)
            {
                // The scan runs from the last record to the first, so a later qualifying record is
                // chosen over an earlier one.
                for (int i = (EncodingRecords.Length - 1); i >= 0; i--)
                {
                    if (EncodingRecords[i] != null)
                    {
                        if (EncodingRecords[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            // && binds tighter than ||, so this matches either platform 3 with
                            // encoding 10 or platform 0 with encoding 4. These are the OpenType
                            // full-repertoire Unicode cmaps.
                            if ((EncodingRecords[i].PlatformID == 3) && (EncodingRecords[i].EncodingID == 10) || (EncodingRecords[i].PlatformID == 0) && (EncodingRecords[i].EncodingID == 4))
                            {
                                // A record with an empty map is skipped even when its IDs match,
                                // so lookups never land on a table with no entries.
                                if (EncodingRecords[i].EncodingMap.Count > 0)
                                {
            _currentTable = EncodingRecords[i];
                                    return;
                                }
                            }
                        }
                    }
                }

                // The fallback pass accepts any non-empty Unicode record, whatever its platform
                // and encoding IDs. Again the last one wins.
                for (int i = (EncodingRecords.Length - 1); i >= 0; i--)
                {
                    if (EncodingRecords[i] != null)
                    {
                        if (EncodingRecords[i].Encoding == PdfFontEncoding.Unicode)
                        {
                            if (EncodingRecords[i].EncodingMap.Count > 0)
                            {
            _currentTable = EncodingRecords[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
