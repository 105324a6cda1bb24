/*
 * Wraps a parsed OpenType font for the rendering layer. DisposePartition must run first. It parses
 * the tables with OtfStreamParser and then either hands back raw CFF bytes or, for glyf fonts,
 * fills the inherited metric fields from head, hhea, OS/2 and post. Later calls read the same
 * OtfFont: widths from hmtx, glyph indices from post names or the Adobe Glyph List, and outlines
 * through a LineResolver created per glyph.
 */
using System;
using System.IO;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ServerService
    {
        public ServerService()
        {
        }

        internal long PrintBookmark
        {
            get; set;
        }

        internal long RebuildRegistry
        {
            get; set;
        }

        internal long[] RemoveEditor
        {
            get; set;
        }
    }

    // OpenType font.
    internal class DialogCollection : TemplateTree
    {
        private OtfFont otfFont;
        internal DialogCollection() : base()
        {
            rootOptions = AspectScope.firstGenerator;
        }

        internal OtfFont SortFile
        {
            get
            {
                return otfFont;
            }
        }

        /// <summary>
        /// Null when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] ConnectAssembly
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

        /// <summary>
        /// Reads the leading value as a big-endian tag. It accepts TrueType versions 1.0 and 2.0
        /// and the 'ttcf', 'OTTO', 'true' and 'typ1' tags; anything else returns false. The stream
        /// is left after the bytes read, so a caller that parses afterwards must seek back.
        /// </summary>
        internal static bool ConnectSymbol(Stream stream)
        {
            long version = PdfNumberReader.ReadUInt(stream, new byte[8]);

            const bool glyfOutlines = true;
            const bool optCff = false;
            if (version != 0x00010000)
            {
                if (version != 0x74746366 && version != 0x4F54544F && version != 0x74727565 && version != 0x74797031)
                {
                    if (version != 0x00020000)
                    {
                        return optCff;
                    }
                }
            }

            return glyfOutlines;
        }

        /// <summary>
        /// Returns the CFF table bytes when the font has one. Otherwise it returns null, after
        /// loading glyf metrics only when head, hhea and maxp are all present.
        /// </summary>
        internal byte[] DisposePartition(Stream stream, int fontIndex)
        {
            int[] tableTags = new int[]
            {
                0x636D6170, // cmap
                0x68656164, // head
                0x68686561, // hhea
                0x686D7478, // hmtx
                0x6D617870, // maxp
                0x4F532F32, // OS/2
                0x6C6F6361, // loca
                0x706F7374, // post
                0x686D7478, // hmtx
                0x676C7966, // glyf
                0x43464620  // CFF
            };
            // Only the listed tags are requested; fontIndex is passed through unchanged.
            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tableTags);
            this.otfFont = parser.LoadFont();

            // Cff font.
            var cffTable = this.otfFont.GetFontTable(0x43464620) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // Glyf font.
            if (this.otfFont.HeadTable != null)
            {
                if (this.otfFont.HheaTable != null)
                {
                    if (this.otfFont.MaxpTable != null)
                    {
                        LoadGlyfMetrics();
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Assigns all inherited metric fields first and calls EditPartition only after them.
        /// </summary>
        private void LoadGlyfMetrics()
        {
            EditMenu = this.otfFont.MaxpTable.NumGlyphs;

            var headTable = this.otfFont.HeadTable;
            keywordsMap = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);

            idCount = headTable.UnitsPerEm;

            var hheaTable = this.otfFont.HheaTable;
            currentData = hheaTable.Ascender;
            managerInstance = hheaTable.Descender;
            // Line height from hhea: ascender 800, descender -200 and line gap 90 give 1090.
            BuildAction = (short)(currentData - managerInstance + hheaTable.LineGap);

            OtfOS2Table os2Table = this.otfFont.Os2Table;
            // Used only when hhea reports both ascender and descender as zero. OS/2 typo values
            // come first; otherwise the Windows metrics are used, with the descent negated to
            // match the hhea sign. usWinAscent 900 and usWinDescent 300 give 900, -300 and height
            // 1200.
            if (currentData == 0 && managerInstance == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    currentData = os2Table.STypoAscender;
                    managerInstance = os2Table.STypoDescender;
                    previousFont = (short)(currentData - managerInstance + os2Table.STypoLineGap);
                }
                else
                {
                    currentData = (short)os2Table.UsWinAscent;
                    managerInstance = (short)-os2Table.UsWinDescent;
                    previousFont = (short)(currentData - managerInstance);
                }
            }

            handlerHeader = (short)hheaTable.AdvanceWidthMax;
            // previousFont is set only in the fallback above; otherwise reasonHandle takes
            // whatever value it already held.
            reasonHandle = previousFont;

            // Underline.
            OtfPostTable postTable = this.otfFont.PostTable;
            if (postTable != null)
            {
                // Shifts the post underline position down by half the thickness: position -100 and
                // thickness 50 give -125, with integer division for odd thickness.
                syncObjectHeader = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                rootLock = postTable.UnderlineThickness;
            }

            EditPartition();
        }

        /// <summary>
        /// When DisableMethod bit 4 is clear and the code is 0 with no AddDockingPane, the code
        /// becomes -1 before reaching OpenDrive; size and path are passed through unchanged.
        /// </summary>
        protected override GlyphDefinition JoinAssembly(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            LineResolver glyphReader = new LineResolver(this);

            // Non symbolic font.
            if ((ConnectLine.DisableMethod & 4) != 4)
            {
                if (glyphCode == 0)
                {
                    if (ConnectLine.AddDockingPane == null)
                    {
                        glyphCode = -1;
                    }
                }
            }

            return glyphReader.OpenDrive(glyphCode, ConnectLine.AddDockingPane, size, path);
        }

        /// <summary>
        /// Advance width from hmtx; -1 when the table is missing or the index is negative or past
        /// the Widths array.
        /// </summary>
        internal override int HideAddin(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = this.otfFont.HmtxTable;

            if (null != hmtxTable)
            {
                if (glyphIndex >= 0)
                {
                    if (glyphIndex < hmtxTable.Widths.Length)
                    {
                        width = hmtxTable.Widths[glyphIndex];
                    }
                }
            }

            return width;
        }

        /// <summary>
        /// Looks the name up in the post table first. If it is absent there, the name maps through
        /// the Adobe Glyph List to a character code and then through DeployConnection to an index.
        /// Returns 0 when there is no post table or no match, so unknown names fall back to glyph
        /// 0.
        /// </summary>
        internal override int DeleteServer(string glyphName)
        {
            int glyphIndex = 0;
            if (this.otfFont.PostTable != null)
            {
                glyphIndex = Array.IndexOf(this.otfFont.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                    {
                        glyphIndex = (ushort)DeployConnection(code);
                    }
                }
            }

            return glyphIndex;
        }
    }
}
