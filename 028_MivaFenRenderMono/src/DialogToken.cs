/*
 * Wraps an OpenType or TrueType font read from a stream so the shared TreeNodeInvoker code can use
 * its tables. PrintProject only checks the stream's leading signature. OrderTreeNode must run
 * before any other member, since it parses the font into the field they all dereference.
 * CFF-flavoured fonts hand back their raw CFF bytes instead of loading metrics. Outlines are drawn
 * per call through a new ServerQueue, while widths and name lookups read the hmtx and post tables
 * directly.
 */
namespace MivaFen.Render.Mono {
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering.Core;
    using MivaFen.Rendering.Core.Fonts;
    using System;
    using System.IO;

    internal class DialogToken : TreeNodeInvoker {

        /// <summary>
        /// Null until OrderTreeNode runs; the members below use it without a check.
        /// </summary>
        private OtfFont font;

        internal DialogToken() {
            lineInitialized = PartitionType.parentOptions;
        }

        internal OtfFont DetachSymbol
        {
            get { return font; }
        }

        /// <summary>
        /// Returns null when the font has no cmap table, rather than failing.
        /// </summary>
        internal override OtfEncodingRecordTable[] UncheckTreeNode
        {
            get {
                if (font.CmapTable == null) {
                    return null;
                }

                return font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Compares the first unsigned value read from the stream against the listed signatures;
        /// any other header gives false.
        /// </summary>
        internal static bool PrintProject(Stream stream) {
            bool returnValue = false;
            long header = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (header == 0x00010000
                || header == 0x74727565    //true
                || header == 0x4F54544F    //OTTO
                || header == 0x74797031    //typ1
                || header == 0x74746366    //ttcf
                || header == 0x00020000) {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Parses only the listed tables for the face at fontIndex. With a CFF table its raw bytes
        /// are returned and no metrics are loaded; otherwise null is returned. Metrics are filled
        /// only when head, hhea and maxp all exist, because LoadMetrics reads them without checks.
        /// </summary>
        internal byte[] OrderTreeNode(Stream stream, int fontIndex) {
            int[] tables = new int[]{ 0x636D6170,	//cmap table
                                      0x68656164,	//head table
                                      0x68686561,	//hhea table
                                      0x686D7478,	//hmtx table
                                      0x6D617870,	//maxp table
                                      0x4F532F32,	//OS/2 table
                                      0x6C6F6361,	//loca table
                                      0x706F7374,	//post table
                                      0x686D7478,	//hmtx table
                                      0x676C7966,	//glyf table
                                      0x43464620	//CFF  table
                                    };

            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);
            font = parser.LoadFont();
            OtfCffTable cff = font.GetFontTable(0x43464620) as OtfCffTable;
            if (cff != null) {
                return cff.TableData;
            } else if (font.HeadTable != null) {
                if (font.HheaTable != null) {
                    if (font.MaxpTable != null) {
                        LoadMetrics();
                    }
                }
            }

            return null;
        }

        void LoadMetrics() {
            ExitProcess = font.MaxpTable.NumGlyphs;
            OtfHeadTable head = font.HeadTable;
            rootUri = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            nextManager = head.UnitsPerEm;

            OtfHheaTable hhea = font.HheaTable;
            outputHeader = hhea.Ascender;
            activePath = hhea.Descender;
            // Example: ascender 800, descender -200 and line gap 90 give 800 + 200 + 90 = 1090.
            GenerateTextFile = (short)(outputHeader - activePath + hhea.LineGap);

            OtfOS2Table os2 = font.Os2Table;
            // OS/2 is used only when hhea gives zero for both values. Typographic values win if
            // either is nonzero; otherwise the Windows descent, stored positive, is negated.
            // Example: usWinAscent 900 and usWinDescent 250 give 900, -250 and 1150.
            if (outputHeader == 0 && activePath == 0) {
                if (os2 != null) {
                    if (os2.STypoAscender != 0 || os2.STypoDescender != 0) {
                        outputHeader = os2.STypoAscender;
                        activePath = os2.STypoDescender;
                        rootCaption = (short)(outputHeader - activePath + os2.STypoLineGap);
                    } else {
                        outputHeader = (short)os2.UsWinAscent;
                        activePath = (short)(-os2.UsWinDescent);
                        rootCaption = (short)(outputHeader - activePath);
                    }
                }
            }

            childMessage = (short)hhea.AdvanceWidthMax;
            lastUrl = rootCaption;
            OtfPostTable post = font.PostTable;
            if (post != null) {
                // Integer division halves the thickness: position -100 with thickness 50 gives
                // -125.
                dataMap = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                logHandle = post.UnderlineThickness;
            }

            RebuildMemory();
        }

        /// <summary>
        /// Builds a fresh ServerQueue per call, so no outline state survives between glyphs; under
        /// the shown option test glyph 0 is passed on as -1.
        /// </summary>
        protected override GlyphDefinition CheckDirectory(int glyphIndex, double size, ExtensibleGraphicPath path) {
            ServerQueue helper = new ServerQueue(this);
            if ((CheckOptions.HideDockingPane & 0x4) != 0x4 && glyphIndex == 0 && !CheckOptions.ViewResource) {
                glyphIndex = -1;
            }

            return helper.ExitAssembly(glyphIndex, CheckOptions.ViewResource, size, path);
        }

        /// <summary>
        /// Gives -1 when there is no hmtx table or the index lies outside its width array.
        /// </summary>
        internal override int ConnectConfig(int glyphIndex) {
            int width = -1;
            OtfHmtxTable hmtx = font.HmtxTable;
            if (hmtx != null) {
                if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length) {
                    width = hmtx.Widths[glyphIndex];
                }
            }

            return width;
        }

        /// <summary>
        /// Tries the post table's glyph names first, then the Adobe glyph list code resolved
        /// through BuildStream. Gives 0 when there is no post table or both lookups miss. The
        /// ushort cast keeps only the low 16 bits of BuildStream's result.
        /// </summary>
        internal override int UnregisterIcon(string glyphName) {
            int glyphIndex = 0;
            if (font.PostTable != null) {
                glyphIndex = Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1) {
                    glyphIndex = 0;
                    int character = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (character != 0) {
                        glyphIndex = (ushort)BuildStream(character);
                    }
                }
            }

            return glyphIndex;
        }
    }
}
