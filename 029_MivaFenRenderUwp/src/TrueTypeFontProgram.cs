/*
 * Parses an OpenType or TrueType stream and answers glyph and metric queries from its tables.
 * LoadFont must run first, because every member that reads font fails until then. LoadFont hands
 * the parsed tables to OtfStreamParser and either returns raw CFF bytes or fills the inherited
 * metric fields from head, hhea, maxp, OS/2 and post, ending with a Unicode cmap selection. Glyph
 * outlines come from TrueTypeGlyphReader, and widths and name lookups come from the hmtx and post
 * tables.
 */
using System;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Represents an OpenType font.
    /// </summary>
    internal class TrueTypeFontProgram : FontProgram
    {
        private OtfFont font;

        internal TrueTypeFontProgram()
        {
            // The program type is fixed here, before any font is loaded.
            _programType = FontProgramType.TrueType;
        }

        /// <summary>
        /// Stays null until LoadFont assigns the parsed font.
        /// </summary>
        internal OtfFont Font
        {
            get
            {
                return font;
            }
        }

        internal override OtfEncodingRecordTable[] EncodingRecords
        {
            get
            {
                // Returns null when the font has no cmap. This member throws if LoadFont has not
                // loaded a font yet.
                if (font.CmapTable == null)
                {
                    return null;
                }
                return font.CmapTable.EncodingRecords;
            }
        }

        internal static bool IsFontStream(Stream stream)
        {
            long tag = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);

            // The value is compared with a fixed set of signatures, and any other value returns
            // false.
            if (tag == 0x00010000
                || tag == 0x74727565  // ascii true
                || tag == 0x74797031  // ascii typ1
                || tag == 0x74746366  // ascii ttcf
                || tag == 0x4f54544f  // ascii OTTO
                || tag == 0x00020000)
            {
                return true;
            }

            return false;
        }

        internal byte[] LoadFont(Stream stream, int fontIndex)
        {
            int[] requiredTables = new int[]
            {
                0x636D6170, // cmap
                0x68656164, // head
                0x68686561, // hhea
                0x686D7478, // hmtx
                0x6D617870, // maxp
                0x4F532F32, // os/2
                0x6C6F6361, // loca
                0x706F7374, // post
                0x686D7478, // hmtx
                0x676C7966, // glyf
                0x43464620 // CFF
            };

            // The table tags and fontIndex are passed to the parser unchanged.
            OtfStreamParser streamParser = new OtfStreamParser(stream, fontIndex, requiredTables);
            font = streamParser.LoadFont();

            // When a CFF table exists, its raw bytes are returned and LoadMetrics is skipped, so
            // the metric fields stay unset.
            OtfCffTable cffTable = font.GetFontTable(0x43464620) as OtfCffTable; // CFF
            if (cffTable != null)
            {
                return cffTable.TableData;
            }


            // LoadMetrics reads head, hhea and maxp without null checks, so all three must exist.
            // OS/2 and post are optional and are checked inside it.
            if (font.HeadTable != null)
            {
                if (font.HheaTable != null && font.MaxpTable != null)
                {
                    LoadMetrics();
                }
            }
            return null;
        }

        private void LoadMetrics()
        {
            GlyphCount = font.MaxpTable.NumGlyphs;

            OtfHeadTable headTable = font.HeadTable;
            _boundingBox = new BoundingBox((int)headTable.XMin, (int)headTable.YMin,
                (int)headTable.XMax, (int)headTable.YMax);
            _emSize = headTable.UnitsPerEm;

            OtfHheaTable hheaTable = font.HheaTable;
            _ascent = hheaTable.Ascender;
            _descent = hheaTable.Descender;
            // For example, Ascender 800, Descender -200 and LineGap 100 give 800 - (-200) + 100 =
            // 1100.
            LineHeight = (short)(_ascent - _descent + hheaTable.LineGap);

            OtfOS2Table os2Table = font.Os2Table;
            // The OS/2 values are used only when hhea gives zero for both ascent and descent.
            if (_ascent == 0 && _descent == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    _ascent = os2Table.STypoAscender;
                    _descent = os2Table.STypoDescender;
                    // For example, typo values 750, -250 and 0 give a line height of 1000.
                    _lineHeight = (short)(_ascent - _descent + os2Table.STypoLineGap);
                }
                else
                {
                    _ascent = (short)os2Table.UsWinAscent;
                    // UsWinDescent is stored as a positive distance, so it is negated to match the
                    // sign of hhea. For example, 900 and 300 become 900 and -300, a height of
                    // 1200.
                    _descent = (short)-os2Table.UsWinDescent;
                    _lineHeight = (short)(_ascent - _descent);
                }
            }
            _maxAdvanceWidth = (short)hheaTable.AdvanceWidthMax;
            _ascender = _lineHeight;

            OtfPostTable postTable = font.PostTable;
            if (postTable != null)
            {
                // The underline position moves down by half the thickness, using integer division.
                // For example, position -100 and thickness 50 give -125.
                _underlinePosition = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                _underlineThickness = postTable.UnderlineThickness;
            }

            // This runs last, after all metric fields are set.
            SelectUnicodeCmap();
        }

        protected override GlyphDefinition BuildGlyph(int code, double advWidth, ExtensibleGraphicPath path)
        {
            TrueTypeGlyphReader glyphReader = new TrueTypeGlyphReader(this);

            // When the 4 bit of LoadedFont.Flags is clear and the font is not embedded, code 0 is
            // changed to -1 before the read. All other cases pass the code unchanged.
            if ((LoadedFont.Flags & 4) != 4)
            {
                if (code == 0)
                {
                    if (!LoadedFont.IsEmbedded)
                    {
                        code = -1;
                    }
                }
            }

            return glyphReader.ReadGlyph(code, LoadedFont.IsEmbedded, advWidth, path);
        }

        internal override int GetGlyphWidth(int glyphIndex)
        {
            // Stays -1 when there is no hmtx table or the index is outside Widths. An index equal
            // to Widths.Length also gives -1.
            int width = -1;
            OtfHmtxTable hmtxTable = font.HmtxTable;
            if (hmtxTable != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[glyphIndex];
                }
            }
            return width;
        }

        internal override int GetGlyphIndexByName(string glyphName)
        {
            // Lookup tries the post glyph names first, then the glyph list's code through
            // GetGlyphIndexOrFallback. It yields 0 when the post table is missing or neither
            // lookup succeeds.
            int glyphIndex = 0;
            if (font.PostTable != null)
            {
                glyphIndex = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int unicode = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (unicode != 0)
                    {
                        // The fallback result is narrowed to ushort before it is returned.
                        glyphIndex = (ushort)GetGlyphIndexOrFallback(unicode);
                    }
                }
            }
            return glyphIndex;
        }
    }
}
