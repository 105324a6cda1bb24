/*
 * Loads OpenType or TrueType font data for the PaneService base. It recognises font streams by
 * their leading tag, parses a fixed set of tables for one font in the stream, and fills the base's
 * metric fields. When a CFF table is present its raw bytes are returned and no metrics are loaded
 * here; otherwise metrics come from the head, hhea, OS/2 and post tables, and then the base's
 * LoadDirectory runs. Outlines are built by a new EditorResolver for each request, while advance
 * widths and glyph-name lookups read the loaded tables, so PrintTextFile must run before those
 * members are used.
 */
using System;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    using Core;
    using Core.Encodings;
    using Graphics;
    using Graphics.Fonts;
    using Graphics.Fonts.Otf;
    using Rendering.Core;
    using Rendering.Core.Fonts;
    using Services;

    class ResourceLoader : PaneService
    {
        /// <summary>
        /// Holds the parsed font; it is null until PrintTextFile runs.
        /// </summary>
        OtfFont font = null;

        internal ResourceLoader()
            : base()
        {
            urlEnabled = StubList.wrapperMap;
        }

        internal OtfFont CleanNetwork
        {
            get { return font; }
        }

        internal override OtfEncodingRecordTable[] SelectComponent
        {
            get
            {
                if (font.CmapTable == null)
                    return null;

                return font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads one unsigned integer from the current stream position and accepts it when it
        /// matches one of the listed font tags. The stream is not rewound here.
        /// </summary>
        internal static bool ReplaceXmlFile(Stream stream)
        {
            byte[] buffer = new byte[8];
            long scalerType = PdfNumberReader.ReadUInt(stream, buffer);

            if (scalerType == (((1 << 16) | (0 << 8) | (0)))
                || scalerType == 0x74727565) //true
            {
                //recognizedTrueTypeFont

                return true;
            }
            else if (scalerType == 0x4F54544F) // OTTO
            {
                //recognizedOpenTypeFormat
                return true;
            }
            else if (scalerType == 0x74746366) // 'ttcf'
            {
                return true;
            }
            else if (scalerType == 0x74797031) // 'typ1'
            {
                return true;
            }
            else if (scalerType == 0x00010000 || scalerType == 0x00020000)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Parses only the listed tables for the font at fontIndex and keeps the result in font. A
        /// CFF font returns the CFF table bytes; otherwise the metrics are loaded and null is
        /// returned.
        /// </summary>
        internal byte[] PrintTextFile(Stream stream, int fontIndex)
        {
            int[] tag_names = new int[]
            {
                OtfTables.TAG_cmap,
                OtfTables.TAG_head,
                OtfTables.TAG_hhea,
                OtfTables.TAG_hmtx,
                OtfTables.TAG_maxp,
                OtfTables.TAG_OS2,
                OtfTables.TAG_loca,
                OtfTables.TAG_post,
                OtfTables.TAG_hmtx,
                OtfTables.TAG_glyf,
                OtfTables.TAG_CFF,
            };

            OtfStreamParser sp =
                new OtfStreamParser(stream, fontIndex, tag_names);
            font = sp.LoadFont();

            OtfCffTable cffTable = font.GetFontTable(OtfTables.TAG_CFF) as OtfCffTable;


            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            LoadMetrics();

            return null;
        }

        /// <summary>
        /// Ascent and descent come from hhea. Only when both are zero does the code fall back to
        /// the OS/2 typographic values, and if those are zero too, to the Windows values with the
        /// descent negated: usWinAscent 900 and usWinDescent 200 give 900, -200 and a line height
        /// of 1100.
        /// </summary>
        private void LoadMetrics()
        {
            SelectTemplate = this.font.MaxpTable.NumGlyphs;

            OtfHeadTable head = font.HeadTable;
            currentVariable = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            versionCount = head.UnitsPerEm;

            OtfHheaTable hhea = font.HheaTable;
            rootCancel = (short)hhea.Ascender;
            nextContainer = (short)hhea.Descender;
            DisableRegistry = (short)(rootCancel - nextContainer + hhea.LineGap);
            OtfOS2Table os2Table = font.Os2Table;

            if (rootCancel == 0 && nextContainer == 0)
            {
                if (os2Table != null)
                {
                    if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                    {
                        rootCancel = os2Table.STypoAscender;
                        nextContainer = os2Table.STypoDescender;
                        childLine = (short)(rootCancel - nextContainer + os2Table.STypoLineGap);
                    }
                    else
                    {
                        rootCancel = (short)(os2Table.UsWinAscent);
                        nextContainer = (short)(-os2Table.UsWinDescent);
                        childLine = (short)(rootCancel - nextContainer);
                    }
                }
            }

            reasonPosition = (short)hhea.AdvanceWidthMax;
            // currentData takes childLine's value after the fallback above has run.
            currentData = childLine;

            OtfPostTable post = font.PostTable;
            if (post != null)
            {
                // The underline position is lowered by half the thickness, using integer division:
                // position -100 with thickness 50 gives -125.
                nextSyncObject = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                nameHandle = post.UnderlineThickness;
            }

            base.LoadDirectory();
        }

        /// <summary>
        /// Each call creates a new EditorResolver, so its scratch buffer and its set of in-progress
        /// composites are not shared between calls.
        /// </summary>
        protected override GlyphDefinition DisconnectForm(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            EditorResolver ep = new EditorResolver(this);

            // When bit 0x4 of DetachReference is clear and SortAction is false, glyph index 0 is
            // replaced by -1 before SaveLine is called.
            if ((base.SelectNetwork.DetachReference & 0x4) != 0x4)
            {
                if (glyphIndex == 0)
                {
                    if (!base.SelectNetwork.SortAction)
                    {
                        glyphIndex = -1;
                    }
                }
            }

            return ep.SaveLine(glyphIndex, base.SelectNetwork.SortAction, size, path);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the index is outside its Widths array.
        /// </summary>
        internal override int LoadClient(int glyphIndex)
        {
            int advance = -1;

            OtfHmtxTable hmtx = font.HmtxTable;
            if (hmtx != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
                {
                    advance = hmtx.Widths[glyphIndex];
                }
            }

            return advance;
        }

        /// <summary>
        /// Looks the name up first among the post table's glyph names. If it is not there, the name
        /// is mapped through the Adobe glyph list to a code, and then through CleanVector with the
        /// result cast to ushort. Returns 0 when there is no post table or no match is found.
        /// </summary>
        internal override int NavigateConnection(string glyphName)
        {
            int glyphIndex = 0;
            if (this.font.PostTable != null)
            {
                glyphIndex = Array.IndexOf<string>(this.font.PostTable.GlyphNames, glyphName);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;

                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                    if (glyphCode != 0)
                    {
                        glyphIndex = (ushort)CleanVector(glyphCode);
                    }
                }
            }

            return glyphIndex;
        }
    }
}
