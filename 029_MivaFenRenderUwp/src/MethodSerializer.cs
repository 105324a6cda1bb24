/*
 * Wraps a parsed OtfFont as a ComponentEditor. SelectBookmark screens a stream by its leading
 * value, and BuildDockingPane parses the font and either returns the OtfCffTable bytes or fills
 * the base class's metric fields from the header tables. The overrides then answer widths,
 * glyph-name lookups and encoding records from the stored font, and glyph outlines go through an
 * AssemblyInfo reader. BuildDockingPane must run before any member that reads font, or those
 * members dereference null.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    internal class MethodSerializer : ComponentEditor
    {
        private OtfFont font;

        internal MethodSerializer()
        {
            lockCache = StubService.timer;
        }

        internal OtfFont ConnectVector => font;

        internal override OtfEncodingRecordTable[] GenerateDomain =>
            font.CmapTable?.EncodingRecords;

        /// <summary>
        /// Reads the first four bytes as an unsigned integer and accepts only the six listed
        /// values; the stream position is left advanced past them.
        /// </summary>
        internal static bool SelectBookmark(Stream stream)
        {
            var version = PdfNumberReader.ReadUInt(stream, new byte[8]);
            switch (version)
            {
                case 65536:
                case 1953784678:
                case 1330926671:
                case 1953658213:
                case 1954115633:
                case 131072:
                    return true;
                default:
                    return false;
            }
        }

        internal byte[] BuildDockingPane(Stream stream, int fontIndex)
        {
            // Table tags handed to the parser; the last one is the tag looked up again below to
            // detect an OtfCffTable.
            var tables = new[]
            {
                1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634,
                1819239265, 1886352244, 1752003704, 1735162214, 1128678944
            };
            var parser = new OtfStreamParser(stream, fontIndex, tables);
            font = parser.LoadFont();
            // When that table is present its raw bytes are returned at once, and LoadMetrics is
            // not run for this font.
            if (font.GetFontTable(1128678944) is OtfCffTable cffTable) return cffTable.TableData;
            if (font.HeadTable != null && font.HheaTable != null &&
                font.MaxpTable != null)
            {
                LoadMetrics();
            }

            return null;
        }

        /// <summary>
        /// Copies glyph count, bounding box, units per em, ascent, descent, line spacing and
        /// underline values into the inherited fields, then calls RemoveLine once they are set.
        /// </summary>
        private void LoadMetrics()
        {
            RegisterView = font.MaxpTable.NumGlyphs;
            var head = font.HeadTable;
            activeLine = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            variableList = head.UnitsPerEm;
            var hhea = font.HheaTable;
            uriSet = hhea.Ascender;
            lastLog = hhea.Descender;
            // Ascender 800, Descender -200 and LineGap 90 give 1090.
            LoadToolbox = (short) (uriSet - lastLog + hhea.LineGap);
            var os2 = font.Os2Table;
            // Fallback only when hhea reports both ascent and descent as zero: typo values are
            // used if either is nonzero, otherwise the win values, with the descent negated.
            if ((uriSet == 0) && (lastLog == 0) && (os2 != null))
            {
                if ((os2.STypoAscender != 0) || (os2.STypoDescender != 0))
                {
                    uriSet = os2.STypoAscender;
                    lastLog = os2.STypoDescender;
                    containerList = (short) (uriSet - lastLog + os2.STypoLineGap);
                }
                else
                {
                    uriSet = (short) os2.UsWinAscent;
                    lastLog = (short) -os2.UsWinDescent;
                    containerList = (short) (uriSet - lastLog);
                }
            }

            lastVersion = (short) hhea.AdvanceWidthMax;
            addressSet = containerList;
            var post = font.PostTable;
            if (post != null)
            {
                // Position -100 with thickness 50 gives -125.
                propStoreList = (short) (post.UnderlinePosition - (post.UnderlineThickness / 2));
                caption = post.UnderlineThickness;
            }

            RemoveLine();
        }

        protected override GlyphDefinition ChangePartition(int glyphIndex, double size,
            ExtensibleGraphicPath path)
        {
            var reader = new AssemblyInfo(this);
            // Unless bit 4 of OpenResource is set, glyph 0 becomes -1 when
            // PrintTemplate.RemoveVector is false.
            if ((PrintTemplate.OpenResource & 4) != 4)
            {
                if (glyphIndex == 0)
                {
                    if (!PrintTemplate.RemoveVector) glyphIndex = -1;
                }
            }

            return reader.CheckToolbox(glyphIndex, PrintTemplate.RemoveVector, size, path);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the index is negative or past the width array.
        /// </summary>
        internal override int OrderMemory(int glyphIndex)
        {
            var width = -1;
            var hmtx = font.HmtxTable;
            if ((hmtx != null) && (glyphIndex >= 0))
                if (glyphIndex < hmtx.Widths.Length)
                    width = hmtx.Widths[glyphIndex];
            return width;
        }

        /// <summary>
        /// Tries post-table names first, then the glyph list code mapped through ExtractLine;
        /// yields 0 with no post table or no match.
        /// </summary>
        internal override int ToggleServer(string glyphName)
        {
            var glyph = 0;
            if (font.PostTable != null)
            {
                glyph = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (glyph == -1)
                {
                    glyph = 0;
                    var code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0) glyph = (ushort) ExtractLine(code);
                }
            }

            return glyph;
        }
    }
}
