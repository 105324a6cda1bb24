/*
 * Loads an OpenType font from a stream and exposes its glyph widths, glyph-name lookups, encoding
 * records and font-wide metrics to the rendering base class. EnableRegistry must run first,
 * because it fills otfFont, and every other member here reads that field. When the parsed font has
 * a table of the type OtfCffTable, EnableRegistry returns that table's raw data and skips the
 * metric setup. Otherwise it copies the head, hhea, OS/2 and post values into the inherited metric
 * fields.
 */
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    internal class StoreToken : ProjectManager
    {
        private OtfFont otfFont;
        internal StoreToken() => reasonCollection = PluginInvoker.lockID;
        internal OtfFont ReduceProject => otfFont;
        internal override OtfEncodingRecordTable[] ShowControl
        {
            get
            {
                // A font without a cmap table yields null rather than an empty array.
                if (otfFont.CmapTable == null)
                    return null;
                return otfFont.CmapTable.EncodingRecords;
            }
        }

        internal static bool BatchBuildAddin(Stream stream)
        {
            // The value read is accepted only when it equals one of the six fixed constants below.
            long value = PdfNumberReader.ReadUInt(stream, new byte[8]);
            return value == 65536L || value == 1953784678L || value == 1330926671L || value == 1953658213L || value == 1954115633L || value == 131072L;
        }

        internal byte[] EnableRegistry(Stream stream, int fontIndex)
        {
            // Table identifiers the parser is asked to load, including the one tested just after
            // loading.
            int[] tables_to_parse = new int[]
            {
                1668112752,
                1751474532,
                1751672161,
                1752003704,
                1835104368,
                1330851634,
                1819239265,
                1886352244,
                1752003704,
                1735162214,
                1128678944
            };

            OtfParser parser = new OtfStreamParser(stream, fontIndex, tables_to_parse);
            otfFont = parser.LoadFont();
            // Only an OtfCffTable stops here, so the metric fields stay unset in that case.
            if (otfFont.GetFontTable(1128678944) is OtfCffTable otfCffTable)
                return otfCffTable.TableData;
            LoadFontMetrics();
            return null;
        }

        private void LoadFontMetrics()
        {
            ListProcess = otfFont.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = otfFont.HeadTable;
            logToken = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            captionCollection = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = otfFont.HheaTable;
            addressCache = hheaTable.Ascender;
            firstManager = hheaTable.Descender;
            // Line height from the hhea values, for example ascender 800, descender -200 and line
            // gap 90 give 1090.
            ToggleDirectory = (short)(addressCache - firstManager + hheaTable.LineGap);
            OtfOS2Table os2Table = otfFont.Os2Table;
            // The OS/2 values are used only when both hhea values are zero, preferring the
            // typographic pair over the Windows pair.
            if (addressCache == 0 && firstManager == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    addressCache = os2Table.STypoAscender;
                    firstManager = os2Table.STypoDescender;
                    reasonSet = (short)(addressCache - firstManager + os2Table.STypoLineGap);
                }
                else
                {
                    addressCache = (short)os2Table.UsWinAscent;
                    // The Windows descent is stored as a positive number, so it is negated: ascent
                    // 900 and descent 300 give 900, -300 and a height of 1200.
                    firstManager = (short)(0 - os2Table.UsWinDescent);
                    reasonSet = (short)(addressCache - firstManager);
                }
            }

            captionMap = (short)hheaTable.AdvanceWidthMax;
            // This copies reasonSet whether or not the block above assigned it.
            lastManager = reasonSet;
            OtfPostTable postTable = otfFont.PostTable;
            if (postTable != null)
            {
                // Shifts the position by half the thickness, for example position -100 and
                // thickness 50 give -125.
                lineCache = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                outputCache = postTable.UnderlineThickness;
            }

            // Runs only after every metric field above has been assigned.
            DisableContext();
        }

        protected override GlyphDefinition CloseContext(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            StreamDesigner streamDesigner = new StreamDesigner(this);
            bool forceFlexedGlyphBB = (UnregisterConnection.PrintActivity & 4) == 4;
            // Glyph 0 becomes -1 unless bit value 4 of PrintActivity is set or SearchPlugin is
            // true.
            if (!forceFlexedGlyphBB && glyphIndex == 0)
            {
                if (!UnregisterConnection.SearchPlugin)
                    glyphIndex = -1;
            }

            GlyphDefinition glyphDefinition = streamDesigner.FreePath(glyphIndex, UnregisterConnection.SearchPlugin, size, path);
            return glyphDefinition;
        }

        internal override int DeleteAction(int glyphIndex)
        {
            // Returns -1 when there is no hmtx table or the index lies outside 0 to Widths.Length
            // - 1.
            int width = -1;
            OtfHmtxTable hmtxTable = otfFont.HmtxTable;
            if (hmtxTable != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtxTable.Widths.Length)
                    width = hmtxTable.Widths[glyphIndex];
            }

            return width;
        }

        internal override int InsertToolbox(string glyphName)
        {
            // Without a post table the result is always 0.
            int glyphInTable = 0;
            if (otfFont.PostTable != null)
            {
                glyphInTable = System.Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
                if (glyphInTable == -1)
                {
                    glyphInTable = 0;
                    // A name missing from the post table is mapped through the Adobe glyph list to
                    // a code, and a nonzero code is turned into a glyph index by PrintEditor.
                    int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                        glyphInTable = (ushort)PrintEditor(code);
                }
            }

            return glyphInTable;
        }
    }
}
