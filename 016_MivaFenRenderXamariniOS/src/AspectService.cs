/*
 * Loads an OpenType font from a stream, keeps the parsed font and copies its metrics into
 * inherited fields. A caller can first check the stream's leading signature with GeneratePane,
 * then must call DisconnectVector before any other instance member, because they all read the
 * parsed font. When the font has a CFF table, DisconnectVector returns that table's bytes and
 * loads no metrics. Otherwise the metrics come from the maxp, head, hhea, OS/2 and post tables,
 * and glyph widths and glyph indices are looked up in hmtx, post and the Adobe glyph list.
 */
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen.Rendering.Core;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core.Fonts;
    using MivaFen.Services;

    internal class AspectService : WindowLayout
    {
        /// <summary>
        /// Null until DisconnectVector runs, so every member that reads it throws a
        /// NullReferenceException before then.
        /// </summary>
        private OtfFont otfFont;

        internal AspectService()
        {
            categoryAvailable = DiskService.queryPosition;
        }

        internal OtfFont UnregisterTextFile
        {
            get
            {
                return otfFont;
            }
        }

        internal override OtfEncodingRecordTable[] DetachCondition
        {
            get
            {
                // A font without a cmap table yields null rather than an empty array.
                if (otfFont.CmapTable == null)
                    return null;
                else
                    return otfFont.CmapTable.EncodingRecords;
            }
        }

        internal static bool GeneratePane(Stream stream)
        {
            // Reads an unsigned integer at the stream's current position, using an 8-byte scratch
            // buffer.
            long signature = PdfNumberReader.ReadUInt(stream, new byte[8]); 
            // True only for these six fixed signature values; any other leading value rejects the
            // stream.
            return signature == 65536 || signature == 1953784678 || signature == 1330926671 || signature == 1953658213 || signature == 1954115633 || signature == 131072;
        }

        internal byte[] DisconnectVector(Stream stream, int fontIndex)
        {
            var tableTags = new int[] { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
            var parser = new OtfStreamParser(stream, fontIndex, tableTags);
            otfFont = parser.LoadFont();
            var otfCffTable = otfFont.GetFontTable(1128678944) as OtfCffTable;
            // With CFF outlines the raw table bytes go back to the caller and LoadFontMetrics is
            // skipped, so the metric fields stay unset.
            if (otfCffTable != null)
                return otfCffTable.TableData;
            LoadFontMetrics();
            return null;
        }

        private void LoadFontMetrics()
        {
            Connect = otfFont.MaxpTable.NumGlyphs;
            var headTable = otfFont.HeadTable;
            userDataMap = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            keywordsList = headTable.UnitsPerEm;
            var hheaTable = otfFont.HheaTable;
            addressPosition = hheaTable.Ascender;
            handlerPosition = hheaTable.Descender;
            // Line height is ascender minus the negative descender plus the line gap; for example,
            // 800, -200 and 100 give 1100.
            TestImage = (short)(addressPosition - handlerPosition + hheaTable.LineGap);
            uriHeader = (short)(addressPosition - handlerPosition + hheaTable.LineGap);
            var os2Table = otfFont.Os2Table;
            // The OS/2 fallback applies only when hhea gives both values as zero; TestImage keeps
            // the hhea-based height either way.
            if (addressPosition == 0 && handlerPosition == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    addressPosition = os2Table.STypoAscender;
                    handlerPosition = os2Table.STypoDescender;
                    uriHeader = (short)(addressPosition - handlerPosition + os2Table.STypoLineGap);
                }
                else
                {
                    addressPosition = (short)os2Table.UsWinAscent;
                    // Negated so the descender is negative as in hhea; for example, win values 900
                    // and 300 give 900, -300 and a height of 1200.
                    handlerPosition = (short)-os2Table.UsWinDescent;
                    uriHeader = (short)(addressPosition - handlerPosition);
                }
            }
            nodeInstance = (short)hheaTable.AdvanceWidthMax;
            // uriHeader comes from hhea, or from the fallback branches above when they apply.
            optionsInitialized = uriHeader;
            var postTable = otfFont.PostTable;
            if (postTable != null)
            {
                // Integer division halves the thickness; for example, position -100 and thickness
                // 50 give -125.
                nextManager = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                lastWindow = postTable.UnderlineThickness;
            }
            // Runs only after every metric field above has been assigned.
            UncheckCommand();
        }

        protected override GlyphDefinition HideTeltanex(int glyphCode, double fontSize)
        {
            var glyphBuilder = new ActionLayout(this);
            // Glyph code 0 becomes -1 only when bit 4 of ClearDockingPane is clear and
            // RegisterPath is false.
            if ((OpenDockingPane.ClearDockingPane & 4) != 4)
                if (glyphCode == 0)
                    if (!OpenDockingPane.RegisterPath)
                        glyphCode = -1;
            return glyphBuilder.RegisterDatabase(glyphCode, OpenDockingPane.RegisterPath, fontSize);
        }

        internal override int SelectDomain(int glyphIndex)
        {
            // Stays -1 when there is no hmtx table or the index is negative or past the end of
            // Widths.
            var width = -1;
            var otfHmtxTable = otfFont.HmtxTable;
            if (otfHmtxTable != null && glyphIndex >= 0)
                if (glyphIndex < otfHmtxTable.Widths.Length)
                    width = otfHmtxTable.Widths[glyphIndex];
            return width;
        }

        internal override int QuotePackage(string glyphName)
        {
            var glyphIndex = 0;
            if (otfFont.PostTable != null)
            {
                glyphIndex = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
                // Names missing from the post table fall back to the Adobe glyph list and its
                // Unicode value.
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    var unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (unicode != 0)
                        glyphIndex = (ushort)FormatStream(unicode);
                }
            }
            // Returns 0 when there is no post table or neither lookup finds the name.
            return glyphIndex;
        }
    }
}
