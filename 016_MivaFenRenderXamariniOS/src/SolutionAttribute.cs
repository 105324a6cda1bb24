/*
 * Backs a ResourceStack with an OtfFont parsed from a stream. AttachToolbar loads the font and,
 * unless the first table it checks is present, fills the inherited metric fields from the head,
 * hhea, OS/2 and post tables. The other members answer widths, glyph indices and encoding records
 * from the loaded font, so AttachToolbar must run before them.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Otf.Tables;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class SolutionAttribute : ResourceStack
    {
        private OtfFont outputAvailable;

        internal SolutionAttribute()
        {
            currentCancel = ProjectConverter.nodeInitialized;
        }

        internal OtfFont CleanDevice
        {
            get
            {
                return outputAvailable;
            }
        }

        internal override OtfEncodingRecordTable[] DetachTeltanex
        {
            get
            {
                if (outputAvailable.CmapTable == null)
                {
                    return null;
                }
                return outputAvailable.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads a 32-bit value at the stream's current position and reports whether it equals one
        /// of six accepted values; no seek back is made here.
        /// </summary>
        internal static bool ToggleNetwork(Stream nodeInitialized)
        {
            long signature = PdfNumberReader.ReadUInt(nodeInitialized, new byte[8]);
            if (signature == 0x00010000 || signature == 0x74727565 || signature == 0x4F54544F || signature == 0x74797031 || signature == 0x74746366 || signature == 0x00020000)
            {
                return true;
            }
            return false;
        }

        internal byte[] AttachToolbar(Stream nodeInitialized, int nextData)
        {
            var tableTags = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368,
        1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            var parser = new OtfStreamParser(nodeInitialized, nextData, tableTags);
            outputAvailable = parser.LoadFont();
            // When this table is present, its raw bytes are returned and no metrics are computed;
            // every other path returns null.
            var cffTable = outputAvailable.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            // Metrics are filled only when head, hhea and maxp all exist; if any is missing, the
            // inherited fields are left untouched.
            if (outputAvailable.HeadTable != null && outputAvailable.HheaTable != null && outputAvailable.MaxpTable != null)
            {
                SplitIcon();
            }
            return null;
        }

        private void SplitIcon()
        {
            FreeNode = outputAvailable.MaxpTable.NumGlyphs;
            OtfHeadTable headTable = outputAvailable.HeadTable;
            addressToken = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            managerEnabled = headTable.UnitsPerEm;
            OtfHheaTable hheaTable = outputAvailable.HheaTable;
            activeMessage = hheaTable.Ascender;
            timerHandle = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap: 800, -200 and 90 give 1090.
            HideProcess = (short)(activeMessage - timerHandle + hheaTable.LineGap);
            OtfOS2Table os2Table = outputAvailable.Os2Table;
            // OS/2 values are used only when hhea gives zero for both ascender and descender. The
            // typographic values are preferred; otherwise the Windows values are used, with the
            // descent negated.
            if (activeMessage == 0 && timerHandle == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    activeMessage = os2Table.STypoAscender;
                    timerHandle = os2Table.STypoDescender;
                    activeData = (short)(activeMessage - timerHandle + os2Table.STypoLineGap);
                }
                else
                {
                    activeMessage = (short)os2Table.UsWinAscent;
                    timerHandle = (short)(-os2Table.UsWinDescent);
                    activeData = (short)(activeMessage - timerHandle);
                }
            }
            firstHandler = (short)hheaTable.AdvanceWidthMax;
            queryPosition = activeData;
            OtfPostTable postTable = outputAvailable.PostTable;
            if (postTable != null)
            {
                // Underline position minus half the thickness: -100 - 50 / 2 = -125.
                categoryList = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                lineToken = postTable.UnderlineThickness;
            }
            // Runs only after every metric field above has been assigned.
            NavigateBuilder();
        }

        protected override GlyphDefinition TestForm(int nodeInitialized, double nextData, ExtensibleGraphicPath childId)
        {
            DeviceHelper deviceHelper = new DeviceHelper(this);
            // When bit 4 of ConnectDeployment is clear and ReduceOutline is false, a request for
            // glyph 0 is passed on as index -1.
            if ((UncheckView.ConnectDeployment & 4) != 4)
            {
                if (nodeInitialized == 0)
                {
                    if (!UncheckView.ReduceOutline)
                    {
                        nodeInitialized = -1;
                    }
                }
            }
            return deviceHelper.DisconnectForm(nodeInitialized, UncheckView.ReduceOutline, nextData, childId);
        }

        /// <summary>
        /// Returns the hmtx advance width for an in-range index; returns -1 for an out-of-range
        /// index or when the font has no hmtx table.
        /// </summary>
        internal override int JoinDevice(int nodeInitialized)
        {
            int retVal = -1;
            var hmtxTable = outputAvailable.HmtxTable;
            if (hmtxTable != null)
            {
                if (nodeInitialized >= 0 && nodeInitialized < hmtxTable.Widths.Length)
                {
                    retVal = hmtxTable.Widths[nodeInitialized];
                }
            }
            return retVal;
        }

        /// <summary>
        /// Looks the name up in the post table's glyph names first, then through the Adobe glyph
        /// list and UpdateProcess. Returns 0 when there is no post table or the name has no known
        /// code.
        /// </summary>
        internal override int TestBookmark(string nodeInitialized)
        {
            int retVal = 0;
            if (outputAvailable.PostTable != null)
            {
                retVal = Array.IndexOf(outputAvailable.PostTable.GlyphNames, nodeInitialized);

                if (retVal == -1)
                {
                    retVal = 0;
                    var glyphCode = PdfAdobeGlyphList.LookupGlyphCode(nodeInitialized);

                    if (glyphCode != 0)
                    {

                        retVal = (ushort)UpdateProcess(glyphCode);
                    }
                }
            }
            return retVal;
        }
    }
}
