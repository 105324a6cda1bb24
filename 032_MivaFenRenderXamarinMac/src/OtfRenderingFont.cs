/*
 * Wraps an OpenType font read from a stream so the rendering layer can use it. A static check
 * reads the first unsigned value of a stream and accepts six known header values. LoadCFFTable
 * parses a chosen set of tables into _otfFont; it returns the raw CFF bytes when that table
 * exists, and otherwise fills the font metrics from the head, hhea, OS/2 and post tables. The
 * overrides then answer encoding records, advance widths, glyph lookups by name and glyph
 * rendering, all from the shared _otfFont, so loading must come first.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.IO;
using System.Linq;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class OtfRenderingFont : OtfFontRenderer
    {
        /// <summary>
        /// Set by LoadCFFTable; EncodingTable, GetHtmx and GetGlyphIndexByGlyphName dereference it
        /// with no null check, so they need a loaded font.
        /// </summary>
        private OtfFont _otfFont;

        internal OtfRenderingFont()
        {
            _rendererKind = RendererKinds.OpenType;
        }

        internal OtfFont OtfFont
        {
            get { return _otfFont; }
        }

        /// <summary>
        /// Gives null, not an empty array, when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] EncodingTable
        {
            get 
            {
                if (_otfFont.CmapTable != null)
                {
                    return _otfFont.CmapTable.EncodingRecords;
                }

                return null;
            }
        }

        /// <summary>
        /// Reads one unsigned value through an 8-byte buffer and returns true only for the six
        /// values compared below; any other value returns false.
        /// </summary>
        internal static bool OtfVersionAccepted(Stream otfFontStream)
        {
            byte[] buffer = new byte[8];
            long value =  PdfNumberReader.ReadUInt(otfFontStream, buffer);

            if (value == (long)0x00010000)
            {
                return true;
            }
            else if (value == (long)0x74746366) //"ttcf"
            {
                return true;
            }
            else if (value == (long)0x74727565) //"true"
            {
                return true;
            }
            else if (value == (long)0x4F54544F) //"OTTO" 
            {
                return true;
            }
            else if (value == (long)0x74797031) //"typ1";
            {
                return true;
            }
            else if (value == (long)0x00020000)
            {
                return true;
            }
            
            return false;
        }

        /// <summary>
        /// The parser loads only the listed tags from the font at fontIndex. With a CFF table, its
        /// raw bytes come back and metrics are not set here; without one, Initialize fills the
        /// metrics and null tells the caller there is no CFF data.
        /// </summary>
        internal byte[] LoadCFFTable(Stream fontStream, int fontIndex)
        {
            //cmap, head, hhea, hmtx, maxp, OS/2, loca, post, hmtx, glyf, CFF
            int[] tags = { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 0x43464620 };
            OtfStreamParser parser = new OtfStreamParser(fontStream, fontIndex, tags);
            _otfFont = parser.LoadFont();

            OtfCffTable cffTable = _otfFont.GetFontTable(0x43464620) as OtfCffTable; //cff is default table when not found use something else!

            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            else
            {
                Initialize();
                return null;
            }
        }

        /// <summary>
        /// Dereferences the maxp, head and hhea tables with no check, so all three must be present;
        /// the OS/2 and post tables are optional.
        /// </summary>
        private void Initialize()
        {
            GlyphsCount = _otfFont.MaxpTable.NumGlyphs;

            OtfHeadTable headTable = _otfFont.HeadTable;
            _glyphMaximumBoundingBox = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            _unitsPerEm = (int)headTable.UnitsPerEm;

            OtfHheaTable hheaTable = _otfFont.HheaTable;
            _ascender = hheaTable.Ascender;
            _descender = hheaTable.Descender;
            // For example, ascender 800, descender -200 and line gap 100 give a line height of
            // 1100.
            LineHeight = (short)(_ascender - _descender + hheaTable.LineGap);

            OtfOS2Table os2table = _otfFont.Os2Table;

            //MS Site: On Windows, if either sTypoAscender or sTypoDescender are zero, 
            //then both are ignored, and GDI uses the usWinAscent and usWinDescent values 
            //from the OS/2 table (after adjustments).
            //However, implementing fontforge method.

            if (_ascender == 0)
            {
                if (_descender == 0)
                {
                    // OS/2 values are used only when the hhea ascender and descender are both
                    // zero. The typo values are used if either is nonzero; otherwise the win
                    // values are used with the descent negated, so winAscent 900 and winDescent
                    // 300 give 900, -300 and a line height of 1200.
                    if (os2table != null)
                    {
                        if (os2table.STypoAscender != 0 || os2table.STypoDescender != 0)
                        {
                            _ascender = os2table.STypoAscender;
                            _descender = os2table.STypoDescender;
                            _lineHeight = (short)(_ascender - _descender + os2table.STypoLineGap);

                        }
                        else
                        {
                            _ascender = (short)os2table.UsWinAscent; ;
                            _descender = (short)(-os2table.UsWinDescent);
                            _lineHeight = (short)(_ascender - _descender);
                        }
                    }
                }
            }


            _defaultAdvanceWidth = (short)hheaTable.AdvanceWidthMax;
            _spaceAdvanceWidth = _lineHeight; //default space glyph width

            OtfPostTable postTable = _otfFont.PostTable;

            if (postTable != null)
            {
                // Moves the underline down by half its thickness using integer division, so
                // position -100 with thickness 51 gives -125.
                _underlinePosition = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                _underlineThickness = postTable.UnderlineThickness;
            }

            SetGlyphTransformMatrix();

        }

        protected override GlyphDefinition ReadGlyphDefinition(int glyphIndex, double fontSize)
        {
            // A new rasterizer is built for each glyph request.
            OtfGlyphRasterizer rasterizer = new OtfGlyphRasterizer(this);


            // Glyph 0 becomes -1 only when the hinting flag is absent from GlyphRenderingMethod
            // and UseGlyphHinting is false; in every other case the index passes through
            // unchanged.
            if ((RenderingSettings.GlyphRenderingMethod & GlyphRenderingMethod.UseGlyphHinting) != GlyphRenderingMethod.UseGlyphHinting)
            {
                if (glyphIndex == 0)
                {
                    if (!RenderingSettings.UseGlyphHinting)
                    {
                        glyphIndex = -1;
                    }
                }
            }

            return rasterizer.RenderGlyph(glyphIndex, RenderingSettings.UseGlyphHinting, fontSize);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the index is out of range, for example an
        /// index equal to Widths.Length.
        /// </summary>
        internal override int GetHtmx(int glyphIndex)
        {
            int result = -1;

            if (_otfFont.HmtxTable != null)
            {
                if (glyphIndex >= 0 && glyphIndex < _otfFont.HmtxTable.Widths.Length)
                {
                    result = _otfFont.HmtxTable.Widths[glyphIndex];
                }
            }

            return result;
        }


        /// <summary>
        /// The post table's glyph names are searched first. Without a post table the index stays 0
        /// and the Adobe glyph list is not consulted. An unmatched name (-1) falls back to the
        /// Adobe glyph list, and code 0 keeps the missing glyph 0.
        /// </summary>
        internal override int GetGlyphIndexByGlyphName(string glyphName)
        {
            int glyphIndex = 0;

            if (_otfFont.PostTable != null)
            {
                glyphIndex = Array.IndexOf(_otfFont.PostTable.GlyphNames, glyphName);
            }

            if (glyphIndex == -1) //use encoding table
            {
                glyphIndex = 0; //set to missing glyph

                int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                if (code != 0)
                {
                    // The ushort cast wraps a negative result, so -1 would become 65535.
                    glyphIndex = (ushort)GetGlyphIndex(code);
                }
            }

            return glyphIndex;
        }

    }
}
