/*
 * Wraps an OpenType or TrueType font read from a stream and fills the inherited AddinScope metrics
 * from its tables. EnableToolbar checks the leading 4-byte sfnt version. OpenBookmark parses the
 * listed tables. If a CFF table is present, it returns that table's raw bytes; otherwise it fills
 * metrics through ExitComponent and returns null. otfFont is assigned only in OpenBookmark, so the
 * other members that read it require that call first. Glyph outlines are drawn through a new
 * StubInfo for each FormatConnection call; widths and name lookups come from the hmtx and post
 * tables.
 */
using MivaFen.Rendering.Core.Fonts;
using System;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Uwp
{
    internal class WindowEventArgs : AddinScope
    {
        private OtfFont otfFont;

        internal WindowEventArgs()
        {
            query = StoreService.parentMessage;
        }

        internal OtfFont RemovePlugin
        {
            get { return otfFont; }
        }

        /// <summary>
        /// Returns null when the font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] CopyCondition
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
        /// Accepts six known version tags. The four bytes read are not rewound, so callers must
        /// reposition the stream before parsing.
        /// </summary>
        internal static bool EnableToolbar(Stream stream)
        {
            byte[] arr = new byte[8];
            var sfnt_version = PdfNumberReader.ReadUInt(stream, arr);

            if (sfnt_version == 0x00010000 || // ttf
                sfnt_version == 0x74727565 || // ttf, true
                sfnt_version == 0x4F54544F || // otf, OTTO  
                sfnt_version == 0x74746366 || // ttf, ttcf 
                sfnt_version == 0x74797031 || // ttf, typ1
                sfnt_version == 0x00020000)	 // ttf, otf
            {
                return true;
            }

            return false;
        }

        internal byte[] OpenBookmark(Stream stream, int offset)
        {
            int[] tags =
            {
                OtfTableTags.CmapTable,
                OtfTableTags.HeadTable,
                OtfTableTags.HheaTable,
                OtfTableTags.HmtxTable,
                OtfTableTags.MaxpTable,
                OtfTableTags.OS2,
                OtfTableTags.LocaTable,
                OtfTableTags.PostTable,
                OtfTableTags.HmtxTable,
                OtfTableTags.GlyfTable,
                OtfTableTags.CffTable
            };

            OtfStreamParser parser = new OtfStreamParser(stream, offset, tags);
            otfFont = parser.LoadFont();

            OtfCffTable cffTable = otfFont.GetFontTable(OtfTableTags.CffTable) as OtfCffTable;

            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // Metrics are filled only for glyf-outline fonts; with a CFF table the caller gets the
            // raw bytes instead.
            ExitComponent();

            return null;
        }

        /// <summary>
        /// Line height is ascender minus descender plus line gap; for example, 1900 - (-500) + 0 =
        /// 2400. When hhea's ascender and descender are both 0, OS/2 typo values are used, or else
        /// the win values. The win descent is stored positive, which is why it is negated.
        /// </summary>
        private void ExitComponent()
        {
            TestMenuItem = otfFont.MaxpTable.NumGlyphs;

            var head = otfFont.HeadTable;

            timerLength = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            firstHandler = head.UnitsPerEm;

            var hhea = otfFont.HheaTable;

            namesPosition = hhea.Ascender;
            lockInstance = hhea.Descender;
            ListRegistry = (short)(namesPosition - lockInstance + hhea.LineGap);

            var os2 = otfFont.Os2Table;

            if (namesPosition == 0 && lockInstance == 0)
            {
                if (os2 != null)
                {
                    if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                    {
                        namesPosition = os2.STypoAscender;
                        lockInstance = os2.STypoDescender;
                        fontSet = (short)(namesPosition - lockInstance + os2.STypoLineGap);
                    }
                    else
                    {
                        namesPosition = (short)os2.UsWinAscent;
                        lockInstance = (short)(-os2.UsWinDescent);
                        fontSet = (short)(namesPosition - lockInstance);
                    }
                }
            }

            outputCache = (short)hhea.AdvanceWidthMax;
            previousData = fontSet;

            var post = otfFont.PostTable;

            if (post != null)
            {
                // With position -100 and thickness 50 this gives -125.
                nextColor = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                outputHeader = post.UnderlineThickness;
            }

            SortImage();
        }

        /// <summary>
        /// A new StubInfo is created per call, so its scratch buffer and composite tracking are
        /// never shared between calls. Glyph 0 is replaced by -1 when bit value 4 of OpenAssembly
        /// is clear and LoadMenu is false.
        /// </summary>
        protected override GlyphDefinition FormatConnection(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            var glyphReader = new StubInfo(this);

            // no not embedded
            if ((SortForm.OpenAssembly & 4) != 4)
            {
                if (glyphIndex == 0)
                {
                    if (!SortForm.LoadMenu)
                    {
                        glyphIndex = -1;
                    }
                } 
            }

            return glyphReader.AllocateControl(glyphIndex,
                                                 SortForm.LoadMenu,
                                                 size,
                                                 path);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table, the index is negative, or the index is beyond
        /// the stored widths.
        /// </summary>
        internal override int ResolveMenuItem(int glyphIndex)
        {
            int width = -1;

            var hmtx = otfFont.HmtxTable;

            if (hmtx != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtx.Widths.Length)
                {
                    width = hmtx.Widths[glyphIndex];
                }
            }

            return width;
        }


        /// <summary>
        /// Looks the name up in the post table's glyph names first. Failing that, it maps the name
        /// through the Adobe glyph list to a code and passes the code to NavigateControl. The
        /// result is 0 when there is no post table or no match.
        /// </summary>
        internal override int SelectMemory(string glyphName)
        {
            int glyphIndex = 0;

            if (otfFont.PostTable != null)
            {
                glyphIndex = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;

                    int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                    if (code != 0)
                    {
                        glyphIndex = (ushort)NavigateControl(code);
                    }
                }
            }

            return glyphIndex;
        }
    }
}
