/*
 * Reads OpenType/TrueType font data from a stream and exposes its tables and metrics to the
 * PathSite base. SearchToolbox must run first: it parses the font into previousContainer, then
 * returns the raw CFF bytes when that table exists, or otherwise copies the head, hhea, maxp, OS/2
 * and post metrics into base fields. The other members then read the stored font to supply
 * encoding records, glyph outlines, advance widths and glyph indices by name.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    internal class SolutionHelper : PathSite
    {
        /// <summary>
        /// Stays null until SearchToolbox runs; DisconnectClient, BatchBuildEditor and CleanDisk
        /// dereference it without a check.
        /// </summary>
        private OtfFont previousContainer;

        #region ctors

        internal SolutionHelper()
        {
            optionsDisposed = ProjectEventArgs.versionCache;
        }

        #endregion ctors

        #region properties

        internal OtfFont BuildQueue
        {
            get
            {
                return previousContainer;
            }
        }

        internal override OtfEncodingRecordTable[] DisconnectClient
        {
            get
            {
                // With no cmap table in the font, callers get null instead of encoding records.
                if (previousContainer.CmapTable == null)
                {
                    return (null);
                }
                // try to get encoding for unicode
                return (previousContainer.CmapTable.EncodingRecords);
            }
        }

        #endregion properties

        #region methods

        internal static bool DisposeNetwork(Stream versionCache)
        {
            // Reads from the stream's current position, so a caller that parses the same stream
            // afterwards must reposition it.
            long tag = PdfNumberReader.ReadUInt(versionCache, new byte[8]);
            if (tag == 0x00010000)
            {
                return (true);
            }
            // 'ttcf', 'OTTO', 'true', 'typ1'
            if (tag == 0x74746366 || tag == 0x4F54544F ||
                tag == 0x74727565 || tag == 0x74797031)
            {
                return (true);
            }
            if (tag == 0x00020000)
            {
                return (true);
            }
            return (false);
        }

        internal byte[] SearchToolbox(Stream versionCache, int currentHandler)
        {
            // 'cmap', 'head', 'hhea', 'hmtx', 'maxp', 'OS/2', 'loca', 'post', 'hmtx', 'glyf', 'CFF '
            int[] allowedTables = 
{
                0x636D6170, 0x68656164, 0x68686561, 0x686D7478, 0x6D617870,
                0x4F532F32, 0x6C6F6361, 0x706F7374, 0x686D7478, 0x676C7966, 
                0x43464620
            };
            // Only the listed table tags are handed to the parser.
            OtfStreamParser parser = new OtfStreamParser(versionCache, currentHandler, allowedTables);
            previousContainer = parser.LoadFont();
            // A CFF font returns its raw table bytes right away, so the metric fields below are
            // not filled for it.
            if (previousContainer.GetFontTable(0x43464620) is OtfCffTable cffTable)
            {
                return (cffTable.TableData);
            }
            // Metrics are extracted only when head, hhea and maxp are all present; otherwise the
            // method returns null and leaves the fields unchanged.
            if (previousContainer.HeadTable != null && previousContainer.HheaTable != null &&
                previousContainer.MaxpTable != null)
            {
                ExtractTemplate();
            }
            return (null);
        }

        private void ExtractTemplate()
        {
            JoinPane = previousContainer.MaxpTable.NumGlyphs;

            // head table
            var headTable = previousContainer.HeadTable;
            managerPosition = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            propStoreCollection = headTable.UnitsPerEm;

            // hhea table
            var hheaTable = previousContainer.HheaTable;
            lastPropStore = hheaTable.Ascender;
            categoryID = hheaTable.Descender;
            // Computed from the hhea values before any OS/2 fallback, e.g. ascender 800, descender
            // -200, line gap 90 gives 1090.
            ReduceAspect = (short)(lastPropStore - categoryID + hheaTable.LineGap);

            // OS/2 table
            var os2Table = previousContainer.Os2Table;
            // The OS/2 fallback applies only when the hhea ascender and descender are both zero.
            if (lastPropStore == 0 && categoryID == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    lastPropStore = os2Table.STypoAscender;
                    categoryID = os2Table.STypoDescender;
                    nodeList = (short)(lastPropStore - categoryID + os2Table.STypoLineGap);
                }
                else
                {
                    lastPropStore = (short)os2Table.UsWinAscent;
                    // The win descent is stored as a positive number and negated here, e.g. win
                    // ascent 900 and descent 300 give -300 and a nodeList of 1200.
                    categoryID = (short)-os2Table.UsWinDescent;
                    nodeList = (short)(lastPropStore - categoryID);
                }
            }

            rootUrl = (short)hheaTable.AdvanceWidthMax;
            // nodeList is assigned only in the OS/2 branch, so outside it this copies whatever
            // nodeList already held.
            childMessage = nodeList;

            // post table
            var postTable = previousContainer.PostTable;

            if (postTable != null)
            {
                // Integer division halves the thickness, e.g. position -100 and thickness 50 give
                // -125.
                keywordsCount = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                versionID = postTable.UnderlineThickness;
            }
            // Runs last, after every metric field above has been assigned.
            PrintAddin();
        }

        protected override GlyphDefinition UpdateMethod(int versionCache, double currentHandler, ExtensibleGraphicPath activeTimer)
        {
            LineSite glyphPath = new LineSite(this);
            bool icon = (CopyMethod.ReduceIcon & 0x4) == 0x4;
            // When bit 0x4 of ReduceIcon is clear and ReducePackage is false, glyph 0 is passed on
            // as -1.
            if (!icon && versionCache == 0)
            {
                if (!CopyMethod.ReducePackage)
                {
                    versionCache = -1;
                }
            }

            GlyphDefinition path = glyphPath.JoinImage(versionCache, CopyMethod.ReducePackage, currentHandler, activeTimer);
            return path;
        }

        internal override int BatchBuildEditor(int versionCache)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = previousContainer.HmtxTable;
            if (hmtxTable != null)
            {
                // Returns -1 when there is no hmtx table or the index falls outside 0 to
                // Widths.Length - 1, e.g. index 3 with three widths.
                if (versionCache >= 0)
                {
                    if (versionCache < hmtxTable.Widths.Length)
                    {
                        width = hmtxTable.Widths[versionCache];
                    }
                }
            }
            return width;
        }

        internal override int CleanDisk(string versionCache)
        {
            int i = 0;
            if (previousContainer.PostTable != null)
            {
                // IndexOf returns the first matching post name, so with duplicate names the lowest
                // index wins.
                i = Array.IndexOf(previousContainer.PostTable.GlyphNames, versionCache);
                if (i == -1)
                {
                    i = 0;
                    // If the name is not in the post table, it falls back to the Adobe glyph list
                    // code, and a zero code keeps the result at 0.
                    int code = (int)PdfAdobeGlyphList.LookupGlyphCode(versionCache);
                    if (code != 0)
                    {
                        i = (ushort)ListDrive(code);
                    }
                }
            }
            return i;
        }

        #endregion methods
    }
}
