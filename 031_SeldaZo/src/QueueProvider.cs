/*
 * Builds a font handler from a font stream, a subtype string and a font name, and provides the
 * base glyph-lookup logic that the returned handlers share. CreateFontHandler probes the stream
 * with several static checks, rewinding to the starting position before each parser reads, and
 * returns whichever derived handler accepts the data, or null. Character codes become glyph
 * indices through m_cmapTable, which stays null until CMapTable is set or SelectCMap finds a table
 * in CMaps. Until then every lookup returns 0. GetGlyph caches the results of the overridable
 * ReadGlyph per glyph index, and GetGlyph also records the font passed to it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    /// <summary>
    /// Provides font handling operations.
    /// </summary>
    internal class QueueProvider
    {
        /// <summary>
        /// Encoding value a cmap record must carry for SelectCMap to consider it; both passes
        /// compare against it.
        /// </summary>
        private const PdfFontEncoding FullCMapEncoding = (PdfFontEncoding)2;

        /// <summary>
        /// Replaced by the font passed to each GetGlyph call, including calls answered from the
        /// cache.
        /// </summary>
        private SolutionLayout m_font;
        protected ConfigService m_document;
        private int m_fontWeight;
        private int m_fontStretch;
        private int m_fontStyle;
        private int m_fontAttributes;
        private int m_missingWidth;
        private string m_fontName;
        private string m_fontFamily;
        private int m_xHeight;
        /// <summary>
        /// Table used by GetUnicodeGlyphIndex; while it is null every lookup yields 0.
        /// </summary>
        protected OtfEncodingRecordTable m_cmapTable;
        protected string[] m_glyphNames;
        protected BoundingBox m_fontBBox;
        protected ushort m_numberOfGlyphs;
        protected short m_indexToLocFormat;
        protected short m_unitsPerEm;
        protected short m_ascent;
        protected short m_descent;
        protected short m_lineGap;
        protected short m_xMin;
        protected short m_yMax;
        /// <summary>
        /// Glyphs keyed only by glyph index, so a later call with another size or contour gets the
        /// first glyph stored; null results from ReadGlyph are stored too.
        /// </summary>
        private Dictionary<int, GlyphDefinition> m_cache;


        internal QueueProvider()
        {
            m_cache = new Dictionary<int, GlyphDefinition>();
        }

        internal SolutionLayout Font
        {
            get { return m_font; }
        }

        internal ConfigService Document
        {
            get { return m_document; }
        }

        internal int FontWeight
        {
            get { return m_fontWeight; }
            set { m_fontWeight = value; }
        }

        internal int FontStretch
        {
            get { return m_fontStretch; }
            set { m_fontStretch = value; }
        }

        internal int FontStyle
        {
            get { return m_fontStyle; }
            set { m_fontStyle = value; }
        }

        internal int FontAttributes
        {
            get { return m_fontAttributes; }
            set { m_fontAttributes = value; }
        }

        internal int MissingWidth
        {
            get { return m_missingWidth; }
            set { m_missingWidth = value; }
        }

        internal string FontName
        {
            get { return m_fontName; }
            set { m_fontName = value; }
        }

        internal string FontFamily
        {
            get { return m_fontFamily; }
            set { m_fontFamily = value; }
        }

        internal int XHeight
        {
            get { return m_xHeight; }
            set { m_xHeight = value; }
        }

        /// <summary>
        /// The base returns null, which makes SelectCMap a no-op unless a derived class supplies
        /// records.
        /// </summary>
        internal virtual OtfEncodingRecordTable[] CMaps
        {
            get { return null; }
        }

        internal virtual OtfEncodingRecordTable CMapTable
        {
            get { return m_cmapTable; }
            set { m_cmapTable = value; }
        }

        internal virtual string[] GlyphNames
        {
            get { return m_glyphNames; }
            set { m_glyphNames = value; }
        }

        internal BoundingBox FontBBox
        {
            get { return m_fontBBox; }
            set { m_fontBBox = value; }
        }

        internal ushort NumberOfGlyphs
        {
            get { return m_numberOfGlyphs; }
            set { m_numberOfGlyphs = value; }
        }

        internal short IndexToLocFormat
        {
            get { return m_indexToLocFormat; }
            set { m_indexToLocFormat = value; }
        }

        internal short UnitsPerEm
        {
            get { return m_unitsPerEm; }
            set { m_unitsPerEm = value; }
        }

        internal short Ascent
        {
            get { return m_ascent; }
            set { m_ascent = value; }
        }

        internal short Descent
        {
            get { return m_descent; }
            set { m_descent = value; }
        }

        internal short LineGap
        {
            get { return m_lineGap; }
            set { m_lineGap = value; }
        }

        internal short XMin
        {
            get { return m_xMin; }
            set { m_xMin = value; }
        }

        internal short YMax
        {
            get { return m_yMax; }
            set { m_yMax = value; }
        }

        /// <summary>
        /// Returns null when the stream is recognised by PartitionStack but yields neither decoded
        /// bytes nor a valid table for the commented tag. Every stream probe may read ahead, so the
        /// position saved at entry is restored before each parser starts.
        /// </summary>
        internal static QueueProvider CreateFontHandler(Stream stream, string subtype, string fontName, int sizeOfBuffer, bool isFlag4, bool isFixedoint)
        {
            QueueProvider fontHandler = null;

            if (stream != null)
            {
                long startPos = stream.Position;

                if (PartitionStack.FindPlugin(stream))
                {
                    stream.Position = startPos;

                    PartitionStack sfntParser = new PartitionStack();
                    // A non-null result is a decoded font image, which is parsed from memory
                    // instead of the original stream.
                    byte[] decodedFontData = sfntParser.RemoveControl(stream, sizeOfBuffer);

                    if (decodedFontData == null)
                    {
                        OtfTable locaTable = sfntParser.ResolveImage.GetFontTable(1819239265); // 'loca'

                        // Keeps the PartitionStack instance itself as the handler only when that
                        // table is present and valid; otherwise the handler remains null.
                        if ((locaTable != null) && locaTable.IsValid)
                        {
                            fontHandler = sfntParser;
                        }
                    }
                    else
                    {
                        MemoryStream ms = new MemoryStream(decodedFontData);

                        SymbolResolver font = new SymbolResolver();
                        font.RemoveControl(ms, true);

                        fontHandler = font;
                    }
                }
                else
                {
                    stream.Position = startPos;

                    if (ActionLoader.CloneTreeNode(stream))
                    {
                        stream.Position = startPos;

                        ActionLoader signedParser = new ActionLoader();
                        signedParser.RemoveControl(stream);

                        fontHandler = signedParser;
                    }
                    else if ((subtype == ConditionSet.ShowStub(42818)) || (subtype == ConditionSet.ShowStub(42847)) || (subtype == ConditionSet.ShowStub(42862)))
                    {
                        stream.Position = startPos;

                        SymbolResolver compactParser = new SymbolResolver();
                        compactParser.RemoveControl(stream, true);

                        fontHandler = compactParser;
                    }
                    else if (subtype == ConditionSet.ShowStub(42881))
                    {
                        stream.Position = startPos;

                        ActionLoader subtypeParser = new ActionLoader();
                        subtypeParser.RemoveControl(stream);

                        fontHandler = subtypeParser;
                    }
                    else
                    {
                        SymbolTable namedParser = new SymbolTable();
                        namedParser.RemoveControl(fontName);

                        fontHandler = namedParser;
                    }
                }
            }
            else if (subtype == ConditionSet.ShowStub(3225))
            {
                fontHandler = new MenuItemInfo();
            }
            else if (ToolboxLoader.CleanCondition(fontName) && !isFlag4 && (subtype != ConditionSet.ShowStub(3206)) && isFixedoint)
            {
                ToolboxLoader fontParser = new ToolboxLoader();
                fontParser.RemoveControl(fontName);

                fontHandler = fontParser;
            }
            else
            {
                SymbolTable symbolTable = new SymbolTable();
                symbolTable.RemoveControl(fontName);

                // Uses the SymbolResolver from CloseIcon when there is one, and otherwise keeps
                // the SymbolTable.
                SymbolResolver validParser = symbolTable.CloseIcon();
                
                if (validParser != null)
                {
                    fontHandler = validParser;
                }
                else
                {
                    fontHandler = symbolTable;
                }
            }

            return fontHandler;
        }

        internal virtual int GetGlyphCodeIndex(string glyphName)
        {
            return 0;
        }

        /// <summary>
        /// Zero means no glyph was found, so each fallback runs only while the result is still 0.
        /// For example, charCode 65 first tries 65 and then 61505 (0xF041).
        /// </summary>
        internal int GetGlyphIndex(int charCode)
        {
            int glyphIndex = GetUnicodeGlyphIndex(charCode);

            if (glyphIndex == 0)
            {
                glyphIndex = GetUnicodeGlyphIndex(61440 + charCode);
            }

            // U+22EF falls back to U+2026 when the font has no glyph for it.
            if ((glyphIndex == 0) && (charCode == 8943))
            {
                glyphIndex = GetUnicodeGlyphIndex(8230);
            }

            return glyphIndex;
        }

        /// <summary>
        /// The code is cast to ushort before lookup, so values above 65535 wrap; for example, 65601
        /// is looked up as 65.
        /// </summary>
        internal virtual int GetUnicodeGlyphIndex(int unicode)
        {
            int glyphIndex = 0;

            if (m_cmapTable != null)
            {
                if (m_cmapTable.EncodingMap.ContainsKey((ushort)unicode))
                {
                    glyphIndex = m_cmapTable.EncodingMap[(ushort)unicode];
                }
                else if (unicode == 150)
                {
                    if (m_cmapTable.EncodingMap.ContainsKey(8211))
                    {
                        glyphIndex = m_cmapTable.EncodingMap[8211];
                    }
                }
                else if ((unicode == 151) && m_cmapTable.EncodingMap.ContainsKey(8212))
                {
                    glyphIndex = m_cmapTable.EncodingMap[8212];
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// The cache check comes after m_font is updated, so Font always reflects the latest call.
        /// </summary>
        internal GlyphDefinition GetGlyph(int glyphIndex, SolutionLayout font, double fontSize, ExtensibleGraphicPath contour)
        {
            m_font = font;

            if (m_cache.ContainsKey(glyphIndex))
            {
                return m_cache[glyphIndex];
            }

            // The glyph is read at most once per index and then stored, whatever fontSize and
            // contour later calls pass.
            GlyphDefinition glyph = ReadGlyph(glyphIndex, fontSize, contour);

            m_cache[glyphIndex] = glyph;

            return glyph;
        }

        /// <summary>
        /// The base returns null, so GetGlyph caches null unless a derived class overrides this.
        /// </summary>
        protected virtual GlyphDefinition ReadGlyph(int glyphIndex, double glyphSize, ExtensibleGraphicPath contour)
        {
            return null;
        }

        internal virtual int GetCharCodeForGlyph(int glyphIndex)
        {
            return -1;
        }

        /// <summary>
        /// Leaves m_cmapTable unchanged when no record qualifies, so a table set earlier stays in
        /// use.
        /// </summary>
        internal void SelectCMap()
        {
            if (CMaps != null)
            {
                // Both passes scan from the last record to the first, so the last qualifying
                // record in the array wins.
                for (int i = CMaps.Length - 1; i >= 0; i--)
                {
                    if (CMaps[i] != null)
                    {
                        if (CMaps[i].Encoding != FullCMapEncoding)
                        {
                            continue;
                        }

                        // A record passes when it is platform 3 with encoding 10 or platform 0
                        // with encoding 4; any other pair is skipped.
                        if ((CMaps[i].PlatformID != 3) || (CMaps[i].EncodingID != 10)) // Windows, Unicode full repertoire
                        {
                            if ((CMaps[i].PlatformID != 0) || (CMaps[i].EncodingID != 4)) // Unicode full cmap
                            {
                                continue;
                            }
                        }

                        // Empty maps are skipped so a matching but unpopulated table cannot hide a
                        // later candidate.
                        if (CMaps[i].EncodingMap.Count > 0)
                        {
                            m_cmapTable = CMaps[i];
                            return;
                        }
                    }
                }

                // The second pass drops the platform and encoding test and takes any non-empty
                // record with the required encoding.
                for (int i = CMaps.Length - 1; i >= 0; i--)
                {
                    if (CMaps[i] != null)
                    {
                        if (CMaps[i].Encoding == FullCMapEncoding)
                        {
                            if (CMaps[i].EncodingMap.Count > 0)
                            {
                                m_cmapTable = CMaps[i];
                                return;
                            }
                        }
                    }
                }
            }
        }
    }
}
