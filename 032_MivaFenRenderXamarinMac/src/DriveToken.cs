/*
 * Loads one font from a stream and feeds its tables to the ActivityType base. RegisterResource
 * must run first: it parses the font into the font field that the other members read, then either
 * returns the raw CFF table or copies metrics from head, hhea, OS/2 and post into inherited
 * fields. Width and name lookups read hmtx and post directly, and each outline request goes to a
 * new NodeStack built around this instance.
 */
using System;
using System.IO;
using MivaFen.Services;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DriveToken : ActivityType
    {
        /// <summary>
        /// Null until RegisterResource runs; the other members use it without a null check.
        /// </summary>
        private OtfFont font;

        internal DriveToken()
        {
            activeAddress = FunctionSite.activeContainer;
        }

        internal OtfFont DeployCondition
        {
            get { return font; }
        }

        /// <summary>
        /// Null when the loaded font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] ToggleDomain
        {
            get
            {
                if (font.CmapTable == null) return null;
                return font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Returns true when the first number read matches any of the six values below, and false
        /// otherwise.
        /// </summary>
        internal static bool RebuildToolbox(Stream stream)
        {
            long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (signature == 0x00010000)
                return true;
            if (signature == 0x74746366) // 'ttcf'
                return true;
            if (signature == 0x4F54544F)  // 'OTTO'
                return true;
            if (signature == 0x74727565)  // 'true'
                return true;
            if (signature == 0x74797031)  // 'typ1'
                return true;
            return signature == 0x00020000;
        }

        /// <summary>
        /// When a CFF table exists its raw bytes are returned and no metrics are loaded; otherwise
        /// metrics load only if head, hhea and maxp all exist, and the result is null.
        /// </summary>
        internal byte[] RegisterResource(Stream stream, int fontIndex)
        {
            int[] tableTags = new int[11] { 0x636D6170, // 'cmap'
                    0x68656164, // 'head'
                    0x68686561, // 'hhea'
                    0x686D7478, // 'hmtx'
                    0x6D617870, // 'maxp'
                    0x4F532F32, // 'OS/2'
                    0x6C6F6361, // 'loca'
                    0x706F7374, // 'post'
                    0x686D7478, // 'hmtx'
                    0x676C7966, // 'glyf'
                    0x43464620  // 'CFF '
            };

            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tableTags);

            font = parser.LoadFont();

            OtfCffTable cffFont = font.GetFontTable(0x43464620) as OtfCffTable;
            if ((object)cffFont != null)
            {
                return cffFont.TableData;
            }
            if (font.HeadTable != null)
            {
                if (font.HheaTable != null && font.MaxpTable != null)
                {
                    LoadMetrics();
                }
            }
            return null;
        }

        private void LoadMetrics()
        {
            TestTextFile = font.MaxpTable.NumGlyphs;
            
            OtfHeadTable headTable = font.HeadTable;
            
            generatorList = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            
            versionMap = headTable.UnitsPerEm;
            
            OtfHheaTable hheaTable = font.HheaTable;
            
            captionLength = hheaTable.Ascender;
            
            logAvailable = hheaTable.Descender;
            
            // Ascender 800, descender -200 and line gap 90 give 800 + 200 + 90 = 1090.
            ClosePartition = (short)(captionLength - logAvailable + hheaTable.LineGap);
            
            OtfOS2Table os2Table = font.Os2Table;
            
            // OS/2 values are tried only when hhea gives zero for both; with no OS/2 table the
            // zeros remain.
            if (captionLength == 0 && logAvailable == 0)
            {
                // try values in OS2 table
                if ((object)os2Table != null)
                {
                    // Typographic values win if either is nonzero; otherwise the Windows values
                    // apply with the descent negated, so 900 and 250 give 900, -250 and a height
                    // of 1150.
                    if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                    {
                        captionLength = os2Table.STypoAscender;
                        logAvailable = os2Table.STypoDescender;
                        fontInitialized = (short)(captionLength - logAvailable + os2Table.STypoLineGap);
                    }
                    else
                    {
                        captionLength = (short)os2Table.UsWinAscent;
                        logAvailable = (short)(-os2Table.UsWinDescent);
                        fontInitialized = (short)(captionLength - logAvailable);
                    }
                }
            }
            
            namesCount = (short)hheaTable.AdvanceWidthMax;
            
            // Within this method, fontInitialized is assigned only in the OS/2 branches above.
            categoryCache = fontInitialized;

            OtfPostTable postTable = font.PostTable;
            
            if (postTable != null)
            {
                // Integer division halves the thickness: position -100 and thickness 51 give -100
                // - 25 = -125. Without a post table both underline fields keep their earlier
                // values.
                urlEnabled = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                
                syncObjectToken = postTable.UnderlineThickness;
            }
            
            FindClient();
        }

        /// <summary>
        /// Unless bit 0x04 of DeployCommand.SortActivator is set, glyph code 0 becomes -1 when
        /// DeployCommand.RemoveCondition is false, before the request goes to a new NodeStack.
        /// </summary>
        protected override GlyphDefinition UncheckConnection(int glyphCode, double size, ExtensibleGraphicPath path)
        {
            NodeStack reader = new NodeStack(this);
            if ((DeployCommand.SortActivator & 0x04) != 0x04)
            {
                if (glyphCode == 0 && !DeployCommand.RemoveCondition) { glyphCode = -1; }
            }

            return reader.SelectTeltanex(glyphCode, DeployCommand.RemoveCondition, size, path);
        }

        /// <summary>
        /// Gives -1 when there is no hmtx table or the index falls outside Widths; with 10 widths,
        /// index 9 is read and index 10 gives -1.
        /// </summary>
        internal override int DeployConfig(int glyphIndex)
        {
            int width = -1;
            OtfHmtxTable hmtxTable = font.HmtxTable;
            if (hmtxTable != null)
            {
                if (glyphIndex >= 0)
                {
                    if (glyphIndex < hmtxTable.Widths.Length)
                    {
                        width = hmtxTable.Widths[glyphIndex] ;
                    }
                }
            }
            return width;
        }

        /// <summary>
        /// Tries the post table's name list first, then the Adobe glyph list code mapped through
        /// CloseAddin; with no post table, or a list code of 0, the result is 0.
        /// </summary>
        internal override int ReplaceResource(string glyphName)
        {
            int glyphIndex = 0;
            if (font.PostTable != null)
            {
                glyphIndex = Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0) { glyphIndex = (ushort)CloseAddin(glyphCode); }
                }
            }
            return glyphIndex;
        }

    }

}
