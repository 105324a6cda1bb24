/*
 * Presents an OpenType font parsed by OtfStreamParser as a FunctionSet. FindOutline loads the font
 * and must run first, because every other member reads the font field it assigns. If the font has
 * a CFF table, its raw bytes are returned for handling elsewhere. Otherwise RegisterPane copies
 * font-wide metrics into inherited fields and finishes with RegisterDirectory. Later calls read
 * advance widths from hmtx, resolve glyph names through the post table and the Adobe glyph list,
 * and build glyph outlines through ControlDictionary.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class FunctionEditor : FunctionSet
    {
        private Graphics.Fonts.Otf.OtfFont font;

        internal FunctionEditor() => categoryEnabled = AddinProvider.firstTimer;

        internal OtfFont EditAssistant => font;

        internal override OtfEncodingRecordTable[] RemoveAction
        {
            get
            {
                if (font.CmapTable == null)
                {
                    return null;
                }
                return font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads an unsigned value from the stream. It returns true only when that value equals one
        /// of the six listed signatures, and false for anything else.
        /// </summary>
        internal static bool CopyPackage(Stream stream)
        {
            long signature = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (signature == 65536 || signature == 1953784678 || signature == 1330926671 || signature == 1953658213 || signature == 1954115633 || signature == 131072)
            {
                return true;
            }
            return false;
        }

        internal byte[] FindOutline(Stream stream, int fontIndex)
        {
            // These tags tell OtfStreamParser which tables to load. The last one is the tag looked
            // up below for the CFF table.
            int[] tableTags = new int[]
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
            font = new OtfStreamParser(stream, fontIndex, tableTags).LoadFont();

            // On the CFF path the method returns early, so RegisterPane never runs and the metric
            // fields stay unset. A null return means the metrics were filled in from the other
            // tables.
            if (font.GetFontTable(1128678944) is OtfCffTable table)
            {
                return table.TableData;
            }
            RegisterPane();
            return null;
        }

        /// <summary>
        /// Uses the maxp, head and hhea tables without null checks, so they must be present. OS/2
        /// and post are optional.
        /// </summary>
        private void RegisterPane()
        {
            AllocateServer = font.MaxpTable.NumGlyphs;

            OtfHeadTable head = font.HeadTable;
            pathID = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
            nextUserData = head.UnitsPerEm;

            OtfHheaTable hhea = font.HheaTable;
            variableList = hhea.Ascender;
            currentWrapper = hhea.Descender;
            // The descender is negative, so subtracting it adds its size. For example, ascender
            // 800, descender -200 and line gap 90 give 1090.
            IncreaseBuilder = (short)(variableList - currentWrapper + hhea.LineGap);

            OtfOS2Table os2 = font.Os2Table;
            // Runs only when hhea reports zero ascent and descent. The OS/2 typographic values are
            // used if either is non-zero; otherwise the Windows metrics are used. These branches
            // set previousFont, not IncreaseBuilder.
            if ((variableList == 0) && (currentWrapper == 0) && (os2 != null) && ((os2.STypoAscender != 0) || (os2.STypoDescender != 0)))
            {
                variableList = os2.STypoAscender;
                currentWrapper = os2.STypoDescender;
                previousFont = (short)(variableList - currentWrapper + os2.STypoLineGap);
            }
            else if ((variableList == 0) && (currentWrapper == 0) && (os2 != null))
            {
                variableList = (short)os2.UsWinAscent;
                // The Windows descent is stored as a positive number, so it is negated to match
                // the hhea sign. For example, ascent 900 and descent 250 give 900, -250 and a line
                // height of 1150.
                currentWrapper = (short)(0 - os2.UsWinDescent);
                previousFont = (short)(variableList - currentWrapper);
            }

            parentName = (short)hhea.AdvanceWidthMax;

            // previousFont is only assigned here in the fallback branches. Otherwise logSet gets
            // whatever value previousFont already held.
            logSet = previousFont;

            OtfPostTable post = font.PostTable;
            if (post != null)
            {
                // Moves the underline down by half its thickness, using integer division. For
                // example, position -100 and thickness 50 give -125.
                firstWindow = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                urlEnabled = post.UnderlineThickness;
            }

            RegisterDirectory();
        }

        protected override GlyphDefinition DetachConfig(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            ControlDictionary controlDictionary = new ControlDictionary(this);
            // When bit value 4 of ReplaceActivator is clear, glyph 0 becomes 0 or -1 depending on
            // ExitTreeNode before the outline is built.
            if ((ExtractContext.ReplaceActivator & 4) != 4 && glyphIndex == 0)
            {
                glyphIndex = (ExtractContext.ExitTreeNode ? 0 : (-1));
            }
            return controlDictionary.UncheckAction(glyphIndex, ExtractContext.ExitTreeNode, size, path);
        }

        internal override int OrderActivator(int glyphIndex)
        {
            // Returns -1 when there is no hmtx table or the index falls outside the widths array.
            int width = -1;
            OtfHmtxTable hmtx = font.HmtxTable;
            if ((hmtx != null) && (glyphIndex >= 0) && (glyphIndex < hmtx.Widths.Length))
            {
                width = hmtx.Widths[glyphIndex];
            }
            return width;
        }

        /// <summary>
        /// Names are looked up in the post table first. A name not found there goes to the Adobe
        /// glyph list, and a non-zero code is mapped through SaveNetwork. The result is 0 when
        /// there is no post table, no match, or a zero code.
        /// </summary>
        internal override int ReplaceStore(string glyphName)
        {
            int glyphIndex = 0;
            if (font.PostTable != null)
            {
                glyphIndex = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int glyphCode = Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0)
                    {
                        glyphIndex = (ushort)SaveNetwork(glyphCode);
                    }
                }
            }
            return glyphIndex;
        }
    }
}
