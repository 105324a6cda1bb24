/*
 * Loads a font from a stream and serves its cmap encoding records, metrics, glyph widths and
 * glyph-name lookups through the MemoryList base. DisconnectStub must run first, because every
 * other member reads the font it creates. If the font carries the table that loads as OtfCffTable,
 * that table's raw bytes are returned and no metrics are read. Otherwise ReadMetrics fills the
 * base metric fields from the maxp, head, hhea, OS/2 and post tables and then calls SplitLine.
 * Glyphs are built by ViewStream in ProcessDomain.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class NetworkEditor : MemoryList
    {
        internal NetworkEditor()
        {
            this.lastCategory = OutlineSettings.logPosition;
        }

        internal OtfFont UncheckAction
        {
            get
            {
                return this.font;
            }
        }

        /// <summary>
        /// Returns null when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] DeleteCommand
        {
            get
            {
                if (this.font.CmapTable == null)
                {
                    return null;
                }
                return this.font.CmapTable.EncodingRecords;
            }
        }

        internal static bool AttachBuilder(Stream stream)
        {
            // Accepts the stream only if its leading value equals one of a fixed set of
            // signatures.
            long num = PdfNumberReader.ReadUInt(stream, new byte[8]);
            return num == 65536L
                || num == 1953784678L
                || num == 1330926671L
                || num == 1953658213L
                ||
                num == 1954115633L || num == 131072L;
        }

        internal byte[] DisconnectStub(Stream stream, int length)
        {
            // The parser is told which table tags to load. The last tag in the list is the one
            // queried on the next line.
            this.font = new OtfStreamParser(stream, length, new[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 }).LoadFont();
            OtfCffTable otfCffTable = this.font.GetFontTable(1128678944) as OtfCffTable;
            // When that table exists, its bytes go back to the caller and ReadMetrics is skipped,
            // so the metric fields are left unchanged.
            if (otfCffTable != null)
            {
                return otfCffTable.TableData;
            }
            this.ReadMetrics();
            return null;
        }

        /// <summary>
        /// Requires maxp, head and hhea tables. The OS/2 and post tables are optional.
        /// </summary>
        private void ReadMetrics()
        {
            this.Unregister = this.font.MaxpTable.NumGlyphs;
            OtfHeadTable otfHeadTable = this.font.HeadTable;
            this.previousGenerator = new BoundingBox((int)otfHeadTable.XMin, (int)otfHeadTable.YMin,
                                                     (int)otfHeadTable.XMax, (int)otfHeadTable.YMax);
            this.activeContainer = otfHeadTable.UnitsPerEm;
            OtfHheaTable otfHheaTable = this.font.HheaTable;
            this.lockList = otfHheaTable.Ascender;
            this.previousColor = otfHheaTable.Descender;
            // Line spacing is ascender minus descender plus line gap. For example, 800 - (-200) +
            // 90 = 1090.
            this.DeleteProject = (short)((int)this.lockList - (int)this.previousColor + (int)otfHheaTable.LineGap);
            OtfOS2Table otfOS2Table = this.font.Os2Table;
            // OS/2 values are used only when hhea reports zero for both ascender and descender.
            // The typo metrics are preferred, and the win metrics are the fallback, with the win
            // descent negated to match the descender sign.
            if (this.lockList == 0 && this.previousColor == 0 && otfOS2Table != null)
            {
                if (otfOS2Table.STypoAscender != 0 || otfOS2Table.STypoDescender != 0)
                {
                    this.lockList = otfOS2Table.STypoAscender;
                    this.previousColor = otfOS2Table.STypoDescender;
                    this.parentWrapper = (short)((int)this.lockList - (int)this.previousColor + otfOS2Table.STypoLineGap);
                }
                else
                {
                    this.lockList = (short)otfOS2Table.UsWinAscent;
                    this.previousColor = (short)(-otfOS2Table.UsWinDescent);
                    this.parentWrapper = (short)((int)this.lockList - (int)this.previousColor);
                }
            }
            this.previousReason = (short)otfHheaTable.AdvanceWidthMax;
            // parentWrapper is assigned only in the OS/2 fallback above, so otherwise colorHeader
            // takes whatever value it already held.
            this.colorHeader = this.parentWrapper;
            OtfPostTable otfPostTable = this.font.PostTable;
            if (otfPostTable != null)
            {
                // The underline position is lowered by half the thickness. For example, position
                // -100 and thickness 50 give -125.
                this.syncObjectToken = (short)(otfPostTable.UnderlinePosition - otfPostTable.UnderlineThickness / 2);
                this.filterInstance = (short)otfPostTable.UnderlineThickness;
            }
            this.SplitLine();
        }

        protected override GlyphDefinition ProcessDomain(int cid, double advance)
        {
            ViewStream viewStream = new ViewStream(this);
            // Glyph 0 is passed as -1 unless the 4 bit of QuoteSelection is set or DisableMenuItem
            // is true.
            if ((this.ExitPath.QuoteSelection & 4U) != 4U
                && cid == 0 && !this.ExitPath.DisableMenuItem)
            {
                cid = -1;
            }
            return viewStream.CheckNode(cid, this.ExitPath.DisableMenuItem, advance);
        }

        internal override int RegisterProcess(int glyphID)
        {
            int result = -1;
            OtfHmtxTable otfHmtxTable = this.font.HmtxTable;
            // Returns -1 when there is no hmtx table or when the glyph ID is negative or past the
            // end of the widths array.
            if (otfHmtxTable != null && glyphID >= 0 && glyphID < otfHmtxTable.Widths.Length)
            {
                result = otfHmtxTable.Widths[glyphID];
            }
            return result;
        }

        internal override int CopyAction(string name)
        {
            int result = 0;
            OtfPostTable otfPostTable = this.font.PostTable;
            if (otfPostTable != null)
            {
                // Tries the post table glyph names first. If the name is not found there, its
                // Adobe glyph list code is mapped through AddMenuItem. The result is 0 when both
                // fail or when there is no post table.
                int num = Array.IndexOf<string>(otfPostTable.GlyphNames, name);
                if (num == -1)
                {
                    num = 0;
                    int num2 = PdfAdobeGlyphList.LookupGlyphCode(name);
                    if (num2 != 0)
                    {
                        // The ushort cast keeps only the low 16 bits of the glyph index.
                        num = (ushort)this.AddMenuItem(num2);
                    }
                }
                result = num;
            }
            return result;
        }

        private OtfFont font;
    }
}
