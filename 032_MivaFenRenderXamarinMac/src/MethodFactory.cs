/*
 * Wraps parsed OpenType/TrueType font data so the renderer can query it. OrderLine checks a
 * stream's leading value against a fixed set of accepted signatures. SplitPartition parses the
 * selected font's tables and either returns the raw CFF table bytes or loads metrics from the
 * other tables. The parsed font is kept in a field that the width, glyph-name and cmap lookups
 * read, so SplitPartition must run before them. Glyph outlines come from a separate builder that
 * is handed this instance.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    // Font program backed by TrueType / OpenType font data
    internal class MethodFactory : EmulatorEventArgs
    {
        // 'CFF ' table tag
        private const int CffTableTag = 0x43464620;

        private OtfFont font;
        internal MethodFactory()
        {
            urlMap = TextFileTree.versionEnabled;
        }
        internal OtfFont EnableTextFile => font;
        internal override OtfEncodingRecordTable[] ExtractRegistry => (font.CmapTable == null) ? null : font.CmapTable.EncodingRecords;

        internal static bool OrderLine(Stream stream)
        {
            // Reads the stream's first value, passing an 8-byte scratch buffer; any value outside
            // the six listed ones returns false.
            var version = PdfNumberReader.ReadUInt(stream, new Byte[8]);
            return version == 0x00010000 || version == 0x74727565 || version == 0x4F54544F || version == 0x74746366 || version == 0x00020000 || version == 0x74797031;
        }
        internal Byte[] SplitPartition(Stream stream, int fontIndex)
        {
            // cmap, head, hhea, hmtx, maxp, OS/2, loca, post, hmtx, glyf, CFF
            var tableTags = new int[] { 0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870, 0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, CffTableTag };
            var parser = new OtfStreamParser(stream, fontIndex, tableTags);
            font = parser.LoadFont();
            var cffTable = font.GetFontTable(CffTableTag) as OtfCffTable;
            // When a CFF table is present, its bytes are returned and LoadMetrics is skipped.
            // Otherwise the metrics are loaded and null is returned.
            if (cffTable != null) return cffTable.TableData;
            LoadMetrics();
            return null;
        }
        private void LoadMetrics()
        {
            CopyTreeNode = font.MaxpTable.NumGlyphs;
            var head = font.HeadTable;
            lineCache = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
            optionsCollection = head.UnitsPerEm;
            var hhea = font.HheaTable;
            fontHandle = hhea.Ascender;
            managerList = hhea.Descender;
            // Line height comes from hhea: ascender 800, descender -200 and line gap 90 give 800 -
            // (-200) + 90 = 1090.
            LoadStream = (short)(fontHandle - managerList + hhea.LineGap);
            var os2 = font.Os2Table;
            // OS/2 supplies the vertical metrics only when hhea reports both ascender and
            // descender as zero. Typo values are preferred; the win values are the fallback.
            if (fontHandle == 0 && managerList == 0 && os2 != null)
            {
                if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                {
                    fontHandle = os2.STypoAscender;
                    managerList = os2.STypoDescender;
                    activeValues = (short)(fontHandle - managerList + os2.STypoLineGap);
                }
                else
                {
                    fontHandle = (short)os2.UsWinAscent;
                    // The win descent is stored as a positive distance, so it is negated:
                    // winAscent 900 and winDescent 250 give ascender 900, descender -250 and
                    // height 1150.
                    managerList = (short)-os2.UsWinDescent;
                    activeValues = (short)(fontHandle - managerList);
                }
            }
            firstUri = (short)hhea.AdvanceWidthMax;
            userDataAvailable = activeValues;
            var post = font.PostTable;
            if (post != null)
            {
                // The underline position is shifted down by half the thickness: position -100 with
                // thickness 50 gives -125.
                nextCategory = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                parentNames = post.UnderlineThickness;
            }
            CloseTextFile();
        }
        // Builds the glyph definition for the specified glyph index; index 0 becomes -1 unless it may be used
        protected override GlyphDefinition FreeDomain(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            var builder = new MethodCollection(this);
            // Glyph 0 becomes -1 unless bit value 4 is set in DeleteQueue or DisposeStream is
            // true. DisposeStream is also passed on to the builder.
            if ((CloneEditor.DeleteQueue & 4) != 4 && glyphIndex == 0 && !CloneEditor.DisposeStream) glyphIndex = -1;
            return builder.AttachForm(glyphIndex, CloneEditor.DisposeStream, size, path);
        }
        // Retrieves the Glyph Width for the specified Glyph Index
        internal override int SaveServer(int glyphIndex)
        {
            var width = -1;
            var hmtx = font.HmtxTable;
            // Returns -1 when there is no hmtx table, the index is negative, or the index is
            // beyond the width array.
            if (hmtx != null && glyphIndex >= 0) if (glyphIndex < hmtx.Widths.Length) width = hmtx.Widths[glyphIndex];
            return width;
        }
        // Returns the glyph index associated with the specified glyph name
        internal override int AttachVector(String glyphName)
        {
            var glyphIndex = 0;
            if (font.PostTable != null)
            {
                // Searches the post table's glyph names first. If there is no match, the name is
                // mapped to a code through the Adobe glyph list, and a nonzero code is resolved
                // through ProcessAssistant and cast to ushort. Without a post table, the result
                // stays 0.
                glyphIndex = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    var code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0) glyphIndex = (ushort)ProcessAssistant(code);
                }
            }
            return glyphIndex;
        }
    }
}
