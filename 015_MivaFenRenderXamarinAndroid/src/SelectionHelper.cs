/*
 * Reads an OpenType font from a stream and feeds its tables to the inherited glyph and metrics
 * members. GenerateEditor must run first, because it parses and stores the font that every
 * property and lookup here reads. For CFF-outline fonts it returns the raw CFF bytes. Otherwise,
 * when head, hhea and maxp are present, it copies glyph count, bounding box, units per em,
 * vertical metrics and underline values into inherited fields, then calls LoadToolbar.
 */
using System;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Core;
using MivaFen.Core.Encodings;


namespace MivaFen.Render.Xamarin.Android
{
    internal class SelectionHelper : TextFileEventArgs
    {
        private OtfFont otfFont;

        internal SelectionHelper()
        {
            lastSyncObject = ConfigStack.rootSyncObject;
        }

        internal OtfFont DisableProject
        {
            get { return otfFont; }
        }

        internal override OtfEncodingRecordTable[] ReduceReference
        {
            get
            {
                if (otfFont.CmapTable == null)
                {
                    return null;
                }

                return otfFont.CmapTable.EncodingRecords;
            }
        }

        internal static bool RebuildTreeNode(Stream stream)
        {
            // Reads the leading unsigned value and accepts the stream only when it equals one of
            // six fixed header values.
            long version = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (version == 0x00010000 || version == 0x74746366 ||
                version == 0x4F54544F ||
                version == 0x74727565 ||
                version == 0x74797031 ||
                version == 0x00020000)
            {
                return true;
            }

            return false;
        }

        internal byte[] GenerateEditor(Stream stream, int offset)
        {
            int[] tableTags = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser parser = new OtfStreamParser(stream, (int)offset, tableTags);
            otfFont = parser.LoadFont();
            // The tag that ends the requested list also selects the CFF table; when it is present
            // its bytes are returned and no metrics are copied.
            OtfCffTable cffTable = otfFont.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            if (otfFont.HeadTable != null)
            {
                if (otfFont.HheaTable != null && otfFont.MaxpTable != null)
                {
                    ExitDevice();
                }
            }

            return null;
        }

        private void ExitDevice()
        {
            DisposeDatabase = otfFont.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = otfFont.HeadTable;
            previousUserData = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            colorHeader = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = otfFont.HheaTable;
            firstOutput = hheaTable.Ascender;
            parentFont = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap: 800, -200 and a gap of 90
            // give 1090.
            RegisterIcon = (short)(firstOutput - parentFont + hheaTable.LineGap);
            OtfOS2Table os2Table = otfFont.Os2Table;
            // When hhea gives zero for both ascender and descender, the OS/2 typo values are used
            // if either is non-zero; otherwise the Windows ascent and descent are used, with the
            // descent negated so it stays below the baseline.
            if (firstOutput == 0 && parentFont == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    firstOutput = os2Table.STypoAscender;
                    parentFont = os2Table.STypoDescender;
                    optionsInstance = (short)(firstOutput - parentFont + os2Table.STypoLineGap);
                }
                else
                {
                    firstOutput = (short)(os2Table.UsWinAscent);
                    parentFont = (short)(-os2Table.UsWinDescent);
                    optionsInstance = (short)(firstOutput - parentFont);
                }
            }

            nameCollection = (short)hheaTable.AdvanceWidthMax;
            // optionsInstance is assigned here only in the OS/2 branch, so in other cases
            // versionCount takes whatever value that field already held.
            versionCount = optionsInstance;
            OtfPostTable postTable = otfFont.PostTable;
            if (postTable != null)
            {
                // The underline offset is the position minus half the thickness: a position of
                // -100 and a thickness of 50 give -125.
                valuesHandle = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                childPath = postTable.UnderlineThickness;
            }

            LoadToolbar();
        }

        protected override GlyphDefinition RegisterAssembly(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            StubStream glyphBuilder = new StubStream(this);
            bool flagSet = (SearchOutline.EditNetwork & 4) == 4;
            // Glyph index 0 becomes -1 before building, unless bit value 4 of EditNetwork is set
            // or BatchBuildConfig is true.
            if (!flagSet && glyphIndex == 0 && !SearchOutline.BatchBuildConfig)
            {
                glyphIndex = -1;
            }

            GlyphDefinition glyph = glyphBuilder.UpdateWindow(glyphIndex, SearchOutline.BatchBuildConfig, size, path);
            return glyph;
        }

        internal override int DisableConnection(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = otfFont.HmtxTable;
            // Returns -1 when there is no hmtx table, the index is negative, or the index is past
            // the widths array.
            if (hmtxTable != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[glyphIndex];
                }
            }

            return width;
        }

        internal override int EnablePartition(string glyphName)
        {
            int glyphIndex = 0;
            if (otfFont.PostTable != null)
            {
                // Tries the post table's glyph names first, then maps the PdfAdobeGlyphList code
                // through UncheckActivity; the result is 0 when there is no post table or neither
                // lookup finds the name.
                glyphIndex = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0)
                    {
                        glyphIndex = (ushort)UncheckActivity(glyphCode);
                    }
                }
            }

            return glyphIndex;
        }
    }

}
