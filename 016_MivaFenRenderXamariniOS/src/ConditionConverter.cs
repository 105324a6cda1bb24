/*
 * Loads an OpenType font program from a stream and exposes its encoding records, metrics, advance
 * widths, glyph-name lookups and outlines through the OptionsLoader base. EditCommand parses the
 * stream with OtfStreamParser and stores the parsed font in a field. It then either returns the
 * raw bytes of a CFF table, or copies metrics into inherited fields through TestReference when the
 * head, hhea and maxp tables are all present. Most members read that stored font, so EditCommand
 * has to run before them. ExitBuilder is a standalone static check of the font's version tag, and
 * outline building is handed to a StubQueue that wraps this loader.
 */
using System;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Encapsulates iOS based Opentype font loader functionalities.
    /// </summary>
    internal class ConditionConverter : OptionsLoader
    {
        /// <summary>
        ///   Opentype font instance.
        /// </summary>
        private OtfFont font;

        /// <summary>
        /// Initializes new instance of Opentype font loader using environment setting.
        /// </summary>
        internal ConditionConverter()
        {
            keywordsID = MemoryOptions.activeValues;
        }

        /// <summary>
        /// Gets OpenType font instance.
        /// </summary>
        internal OtfFont SplitOutline
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Gets encoding records.
        /// </summary>
        internal override OtfEncodingRecordTable[] RemoveDevice
        {
            get
            {
                // Returns null rather than throwing when the parsed font has no cmap table; the
                // font field itself must already be set by EditCommand.
                if (font.CmapTable == null)
                {
                    return null;
                }
                return font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Whether opentype font data has valid version tag.
        /// </summary>
        /// <param name="stream">Stream of opentype font program.</param>
        /// <returns>True for opentype font program; otherwise, false.</returns>
        internal static bool ExitBuilder(Stream stream)
        {
            // Reads the leading unsigned value at the stream's current position and compares it
            // with six accepted tags; any other value yields false.
            long versionTag = PdfNumberReader.ReadUInt(stream, new byte[8]);

            if (versionTag == 65536) //0x00010000
            {
                return true;
            }
            else if (versionTag == 0x74746366) //0x74746366 = ttcf
            {
                return true;
            }
            else if (versionTag == 0x4F54544F) //0x4F54544F = OTTO
            {
                return true;
            }
            else if (versionTag == 1953658213) //0x74727565 = true
            {
                return true;
            }
            else if (versionTag == 1954115633) //0x74797031 = typ1
            {
                return true;
            }
            else if (versionTag == 131072) //0x00020000
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads OpenType font program.
        /// </summary>
        /// <param name="stream">Stream containing OpenType font program.</param>
        /// <param name="fontDataLength">OpenType font program length.</param>
        /// <returns>CFF font program table.</returns>
        internal byte[] EditCommand(Stream stream, int fontDataLength)
        {
            // Extra table tags passed to the parser along with the stream and the declared program
            // length.
            int[] additionalSystemTags = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            OtfStreamParser otfParser = new OtfStreamParser(stream, fontDataLength, additionalSystemTags);
            font = ((OtfParser)otfParser).LoadFont();

            // A table with the last tag in the list above that parses as OtfCffTable is returned
            // as raw bytes, and no metrics are copied in that case.
            var cffTable = this.font.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null)
            {
                return ((OtfTable)cffTable).TableData;
            }
            else if (this.font.HeadTable != null && this.font.HheaTable != null && this.font.MaxpTable != null)
            {
                // Metrics are filled in only for a non-CFF font carrying all three required
                // tables; this path still returns null.
                this.TestReference();
            }

            return null;
        }

        private void TestReference()
        {
            // Copies glyph count, bounding box and units per em into inherited fields before the
            // vertical metrics are derived.
            RemoveComponent = this.font.MaxpTable.NumGlyphs;

            OtfHeadTable head = this.font.HeadTable;
            this.nameEnabled = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            this.parentName = head.UnitsPerEm;

            OtfHheaTable hhea = this.font.HheaTable;
            this.sessionDisposed = hhea.Ascender;
            this.captionInitialized = hhea.Descender;
            // Line height is ascender minus descender plus line gap, e.g. 800 - (-200) + 90 =
            // 1090.
            this.SaveToolbar = (short)(this.sessionDisposed - this.captionInitialized + hhea.LineGap);

            OtfOS2Table os2 = this.font.Os2Table;
            // The OS/2 table is consulted only when hhea reports both ascender and descender as
            // zero.
            if (this.sessionDisposed == 0 && this.captionInitialized == 0 && os2 != null)
            {
                if ((os2.STypoAscender != 0) || (os2.STypoDescender != 0))
                {
                    this.sessionDisposed = os2.STypoAscender;
                    this.captionInitialized = os2.STypoDescender;
                    this.colorMap = (short)(this.sessionDisposed - this.captionInitialized + os2.STypoLineGap);
                }
                else
                {
                    this.sessionDisposed = (short)os2.UsWinAscent;
                    // Windows descent is stored as a positive value, so it is negated to match the
                    // descender sign used above; e.g. 900 and 250 give -250 and a height of 1150.
                    this.captionInitialized = (short)-os2.UsWinDescent;
                    this.colorMap = (short)(this.sessionDisposed - this.captionInitialized);
                }
            }

            this.optionsDisposed = (short)hhea.AdvanceWidthMax;
            this.lineList = this.colorMap;

            OtfPostTable post = this.font.PostTable;
            if (post != null)
            {
                // Stores the underline centre shifted down by half its thickness, e.g. position
                // -100 with thickness 50 gives -125.
                this.currentContainer = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                this.fontSet = post.UnderlineThickness;
            }

            // Called only after every metric field above has been assigned.
            TestProject();
        }

        protected override GlyphDefinition DisconnectComponent(int glyphIndex, double scale, ExtensibleGraphicPath path)
        {
            StubQueue c = new StubQueue(this);
            // When bit 0x04 of SaveProcess is clear and InsertOutline is false, glyph 0 is turned
            // into -1 before CheckVector is called.
            if ((InsertView.SaveProcess & 0x04) != 0x04 && glyphIndex == 0 && !InsertView.InsertOutline)
            {
                glyphIndex = -1;
            }

            return c.CheckVector(glyphIndex, InsertView.InsertOutline, scale, path);
        }

        internal override int ViewQueue(int glyphIndex)
        {
            int widthValue = -1;
            OtfHmtxTable hmtxTable = this.font.HmtxTable;

            if (hmtxTable != null)
            {
                // A missing hmtx table or an out-of-range index both yield -1.
                if ((glyphIndex >= 0) && (glyphIndex < hmtxTable.Widths.Length))
                {
                    widthValue = hmtxTable.Widths[glyphIndex];
                }
            }
            return widthValue;
        }

        internal override int GenerateSelection(string glyphName)
        {
            int glyphIndex = 0;
            if (this.font.PostTable != null)
            {
                // Looks the name up in the post table first; when there is no post table or no
                // match at all, the result is 0.
                glyphIndex = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (unicode != 0)
                    {
                        // Names not in the post table are mapped to a Unicode value through the
                        // Adobe glyph list and then to a glyph index; the ushort cast turns a
                        // negative result such as -1 into 65535.
                        glyphIndex = (ushort)this.ReplaceContext(unicode);
                    }
                }
            }
            return glyphIndex;
        }
    }
}
