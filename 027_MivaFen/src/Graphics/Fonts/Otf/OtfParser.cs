/*
 * Builds an OtfFont from a font's table directory. A subclass overrides DisconnectFile to read the
 * font header and then calls UncheckNode. UncheckNode uses the overridable IsOtfTableAvailable and
 * PrepareOtfTableRead to place the shared otfStream at each requested table, then passes the
 * stream to that table type's AllocateMenu. LoadFont runs the whole sequence through
 * SelectTreeNode, which attaches the layout features and finalizes the font. Parsed tables are
 * stored in dedicated OtfFont properties and also in CleanSolution by tag, along with their raw
 * bytes. DeleteNode is separate: it asks GDI for the file bytes of an installed font chosen from a
 * name and flag bits.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;

using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Mono;

namespace MivaFen.Graphics.Fonts.Otf
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class OtfParser
    {
        /// <summary>
        /// Tags UncheckNode reads, in this order. A table that looks up another (Hhea, Os2 and Kern
        /// need Head; Hmtx needs Hhea; Loca and Post need Maxp) must come after its prerequisite,
        /// or the lookup yields null and the dereference throws.
        /// </summary>
        protected int[] tableTags;
        /// <summary>
        /// Shared read position. PrepareOtfTableRead seeks it and each AllocateMenu advances it, so
        /// table reads on one parser cannot interleave.
        /// </summary>
        protected Stream otfStream;
        /// <summary>
        /// Created once per parser and returned by every SelectTreeNode call, so loading twice
        /// fills the same instance again.
        /// </summary>
        protected OtfFont otfFont;

        /// <summary>
        /// GDI entry points used by DeleteNode to reach the bytes of an installed font through a
        /// device context.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "CreateDC")]
        [SecurityCritical]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);

        [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
        [SecurityCritical]
        public static extern int DeleteDC(IntPtr hdc);

        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        [SecurityCritical]
        public static extern int DeleteObject(IntPtr hgdiObj);

        [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
        [SecurityCritical]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);

        /// <summary>
        /// With a null buffer and zero size, GetFontData returns the number of bytes available. A
        /// table value of 0 selects the whole font file rather than a single table.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetFontData")]
        [SecurityCritical]
        public static extern UInt32 GetFontData(IntPtr hdc, uint dwTable, uint dwOffset, [In, Out] byte[] lpvBuffer, uint cbData);

        /// <summary>
        /// Only stores the tag list and creates the empty font. Nothing is read until
        /// DisconnectFile runs.
        /// </summary>
        protected OtfParser(params int[] tableTags)
        {
            this.tableTags = tableTags;
            otfFont = new OtfFont();
        }

        /// <summary>
        /// Default tag list for OtfStreamParser's short constructors. Its order keeps Head before
        /// Hhea, Os2 and Loca, Maxp before Loca and Post, and Hhea before Hmtx, as UncheckNode's
        /// lookups require.
        /// </summary>
        internal static int[] handlerID = new int[]
        {   
            OtfTableTag.Cmap,
            OtfTableTag.Head,
            OtfTableTag.Hhea,
            OtfTableTag.Maxp,
            OtfTableTag.Os2,
            OtfTableTag.Loca,
            OtfTableTag.Post,
            OtfTableTag.Hmtx,
            OtfTableTag.Name,
            OtfTableTag.Glyf,
            OtfTableTag.Cff,
            OtfTableTag.Cvt,
            OtfTableTag.Fpgm,
            OtfTableTag.Prep
        };

        /// <summary>
        /// Hook that reads the header and then calls UncheckNode. The base version does nothing, so
        /// a plain OtfParser returns a font with no tables.
        /// </summary>
        internal virtual void DisconnectFile(PdfTrueTypeFontFeatures features)
        {
        }
        /// <summary>
        /// Assembles and returns OtfFont object.
        /// </summary>
        /// <returns>OtfFont object.</returns>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public OtfFont LoadFont()
        {
            return SelectTreeNode(new PdfTrueTypeFontFeatures(), false);
        }

        /// <summary>
        /// Tables are read before the features are attached. The same features object is also
        /// passed to the Gsub and Gpos factories during reading. With skipFinalize true, the font
        /// is returned without calling ViewDomain.
        /// </summary>
        internal OtfFont SelectTreeNode(PdfTrueTypeFontFeatures features, bool skipFinalize)
        {
            DisconnectFile(features);
            otfFont.NavigatePage = features;
            if (skipFinalize == false)
            {
                otfFont.ViewDomain();
            }
            return otfFont;
        }

        /// <summary>
        /// Base behaviour: no seek and a zero length. Subclasses must position otfStream at the
        /// table and return its declared length.
        /// </summary>
        protected virtual uint PrepareOtfTableRead(int tableTag)
        {
            return 0;
        }

        /// <summary>
        /// Base behaviour reports every table as absent, so the base UncheckNode reads nothing.
        /// </summary>
        protected virtual bool IsOtfTableAvailable(int tableTag)
        {
            return false;
        }

        /// <summary>
        /// Reads the requested OTF tables.
        /// </summary>
        internal void UncheckNode(PdfTrueTypeFontFeatures features)
        {
            uint tableLength;

            for (int i = 0; i < tableTags.Length; i++)
            {
                if (IsOtfTableAvailable(tableTags[i]))
                {
                    // Called only after the availability check, because a subclass may look the
                    // tag up directly and throw for a missing one.
                    tableLength = PrepareOtfTableRead(tableTags[i]);

                    // Remembered so the raw bytes can be read again after the factory has moved
                    // the stream.
                    long tableStart = otfStream.Position;

                    OtfTable table = null;

                    // A tag with no case here, such as Kern when not listed or any unknown tag,
                    // leaves table null, and nothing is stored for it.
                    switch (tableTags[i])
                    {
                        case OtfTableTag.Avar: { table = OtfAvarTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cff: { table = OtfCffTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cvt: { table = OtfTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cbdt: { table = OtfCbdtTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cblc: { table = OtfCblcTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cmap: 
                            { 
                                table = OtfCmapTable.AllocateMenu(otfStream, tableLength); 
                                otfFont.CmapTable = table as OtfCmapTable;
                                break; 
                            }
                        case OtfTableTag.Colr: { table = OtfColrTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Cpal: { table = OtfCpalTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Dsig: { table = OtfDsigTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Fpgm: { table = OtfTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Glyf: { table = OtfGlyfTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Gdef: 
                            { 
                                table = OtfGdefTable.AllocateMenu(otfStream, tableLength);
                                otfFont.SortBuilder = table as OtfGdefTable;
                                break; 
                            }
                        case OtfTableTag.Gsub:
                            {
                                table = OtfGsubTable.AllocateMenu(otfStream, tableLength, features);
                                otfFont.ClearServer = table as OtfGsubTable;
                                break;
                            }
                        case OtfTableTag.Gpos:
                            {
                                table = OtfGposTable.AllocateMenu(otfStream, tableLength, features);
                                otfFont.AttachConfig = table as OtfGposTable;
                                break;
                            }
                        case OtfTableTag.Head: 
                            {
                                table = OtfHeadTable.AllocateMenu(otfStream, tableLength);
                                otfFont.HeadTable = table as OtfHeadTable;

                                break; 
                            }
                        case OtfTableTag.Hhea: 
                            {
                                // Uses UnitsPerEm from HeadTable, which is null unless Head was
                                // read earlier in tableTags.
                                table = OtfHheaTable.AllocateMenu(otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                                otfFont.HheaTable = table as OtfHheaTable;

                                break; 
                            }
                        case OtfTableTag.Hmtx: 
                            {
                                // Fetched from otfFont by tag, so Hhea must already have been
                                // parsed in this loop. The Hhea value passed on tells the Hmtx
                                // reader how many entries to read.
                                OtfHheaTable hheaTable = otfFont.GetFontTable(OtfTableTag.Hhea) as OtfHheaTable;
                                table = OtfHmtxTable.AllocateMenu(otfStream, tableLength, hheaTable.CopyNode, otfFont.HeadTable.UnitsPerEm);
                                otfFont.HmtxTable = table as OtfHmtxTable;

                                break;
                            }
                        case OtfTableTag.Kern:
                            {
                                table = OtfKernTable.AllocateMenu(otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                                otfFont.ReduceResource = table as OtfKernTable;

                                break; 
                            }
                        case OtfTableTag.Loca:
                            {
                                OtfMaxpTable maxpTable = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
                                // Needs the head format value and the glyph count from maxp. Loca
                                // gets no dedicated property on otfFont and is reachable only by
                                // its tag.
                                table = OtfLocaTable.AllocateMenu(otfStream, tableLength, otfFont.HeadTable.FormatConfig, maxpTable.NumGlyphs);
                                break;
                            }
                        case OtfTableTag.Maxp:
                            {
                                table = OtfMaxpTable.AllocateMenu(otfStream, tableLength);
                                otfFont.MaxpTable = table as OtfMaxpTable;

                                break;
                            }
                        case OtfTableTag.Name: { table = OtfNameTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Os2:
                            {
                                table = OtfOS2Table.AllocateMenu(otfStream, tableLength, otfFont.HeadTable.UnitsPerEm);
                                otfFont.Os2Table = table as OtfOS2Table;

                                break; 
                            }
                        case OtfTableTag.Post:
                            {
                                OtfMaxpTable maxpTable = otfFont.GetFontTable(OtfTableTag.Maxp) as OtfMaxpTable;
                                table = OtfPostTable.AllocateMenu(otfStream, tableLength, maxpTable.NumGlyphs);
                                otfFont.PostTable = table as OtfPostTable;

                                break;
                            }
                        case OtfTableTag.Prep: { table = OtfTable.AllocateMenu(otfStream, tableLength); break; }
                        case OtfTableTag.Svg: { table = OtfSvgTable.AllocateMenu(otfStream, tableLength); break; }
                    }

                    if (table != null)
                    {
                        // The factory has consumed some or all of the table. Rewinding lets the
                        // full raw table be copied into TableData.
                        otfStream.Position = tableStart;
                        long available = Math.Max(otfStream.Length - tableStart, 0);
                        // The copy is capped at what the stream still holds. For example, a length
                        // of 500 at tableStart 900 in a 1000-byte stream gives a 100-byte array.
                        byte[] data = new byte[(int)Math.Min((long)tableLength, available)];
                        int bytesRead = otfStream.Read(data, 0, data.Length);
                        table.TableData = data;
                        // Keyed by tag. A tag listed twice in tableTags is parsed twice, and the
                        // later result replaces the earlier one.
                        otfFont.CleanSolution[tableTags[i]] = table;
                    }
                }
            }

            //The OTF font may not contain a usable "cmap" table.
            //We use Adobe Glyph List for such fonts.
            if (otfFont.CmapTable == null || otfFont.CmapTable.EncodingRecords == null || otfFont.CmapTable.EncodingRecords.Length == 0)
            {
                // The fallback needs glyph names from post. Without a post table the font keeps
                // whatever cmap state it had.
                if (otfFont.PostTable != null)
                {
                    OtfEncodingRecordTable encodingRecordTable = new OtfEncodingRecordTable();
                    OtfPostTable postTable = otfFont.PostTable;
                    for (int glyph = 0; glyph < postTable.GlyphNames.Length; glyph++)
                    {
                        if (postTable.GlyphNames[glyph] != null)
                        {
                            // A code of 0 is treated as "not found", so glyphs whose names are
                            // missing from the list get no mapping.
                            int code = PdfAdobeGlyphList.LookupGlyphCode(postTable.GlyphNames[glyph]);
                            if (code != 0)
                            {
                                // Later glyphs overwrite earlier ones that share a code. If glyphs
                                // 3 and 7 both resolve to the same code, the map keeps glyph 7.
                                encodingRecordTable.EncodingMap[code] = glyph;
                            }
                        }
                    }
                    // The empty or missing cmap is replaced only when at least one name resolved.
                    // Otherwise CmapTable is left as it was.
                    if (encodingRecordTable.EncodingMap.Count > 0)
                    {
                        otfFont.CmapTable = new OtfCmapTable();
                        otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
                        otfFont.CmapTable.EncodingRecords[0] = encodingRecordTable;
                    }
                }
            }
        }

        /// <summary>
        /// Returns a rewound in-memory stream holding the whole file data that GDI reports for the
        /// chosen installed font.
        /// </summary>
        [SecuritySafeCritical]
        internal static PdfBlockStream DeleteNode(string fontName, int flags)
        {
            // textLowerCase starts at 0 and is never changed, so the block at the flag tests
            // always runs.
            int textLowerCase = 0;
            // These replacements rewrite several name spellings to the suffix strings tested
            // below. They run before the suffix checks so that every spelling ends up on the same
            // path.
            if (fontName.IndexOf(StringTable.Get(130358)) != -1)
            {
                fontName = fontName.Replace(StringTable.Get(130358), StringTable.Get(130381));
            }

            if (fontName.IndexOf(StringTable.Get(130404)) != -1)
            {
                fontName = fontName.Replace(StringTable.Get(130404), StringTable.Get(130381));
            }

            if (fontName.IndexOf(StringTable.Get(130429)) != -1)
            {
                fontName = fontName.Replace(StringTable.Get(130429), StringTable.Get(130440));
            }

            if (fontName.IndexOf(StringTable.Get(130451)) != -1)
            {
                fontName = fontName.Replace(StringTable.Get(130451), StringTable.Get(130466));
            }

            if (fontName.IndexOf(StringTable.Get(130481)) != -1)
            {
                fontName = fontName.Replace(StringTable.Get(130481), StringTable.Get(130381));
            }

            FontStyle fontStyle = FontStyle.Regular;

            // Each suffix test removes a fixed number of characters (11, 5 and 7), which must
            // equal the length of the table string it tests. The combined bold-italic suffix is
            // checked first so its parts are not matched separately.
            if (fontName.EndsWith(StringTable.Get(130381)))
            {
                fontStyle = fontStyle | FontStyle.Bold | FontStyle.Italic;
                fontName = fontName.Remove(fontName.Length - 11, 11);
            }

            if (fontName.EndsWith(StringTable.Get(130440)))
            {
                fontStyle |= FontStyle.Bold;
                fontName = fontName.Remove(fontName.Length - 5, 5);
            }

            if (fontName.EndsWith(StringTable.Get(130466)))
            {
                fontStyle |= FontStyle.Italic;
                fontName = fontName.Remove(fontName.Length - 7, 7);
            }

            if (textLowerCase == 0)
            {
                // This test still sees the name after suffix stripping. The name is replaced
                // immediately afterwards.
                if (fontName.EndsWith(StringTable.Get(130498)) || fontName.EndsWith(StringTable.Get(130511)))
                {
                    fontStyle |= FontStyle.Bold;
                }

                // The family actually passed to Font is chosen here from flags. Bit 0x02 overrides
                // bit 0x01 because it is tested later, and bit 0x40 adds italic.
                fontName = StringTable.Get(24549);

                if ((flags & 0x01) == 0x01)
                {
                    fontName = StringTable.Get(24560);
                }
                if ((flags & 0x02) == 0x02)
                {
                    fontName = StringTable.Get(24583);
                }
                if ((flags & 0x40) == 0x40)
                {
                    fontStyle |= FontStyle.Italic;
                }
            }

            PdfBlockStream result = new PdfBlockStream();

            byte[] fontData = null;

            Font font = new Font(fontName, 10, fontStyle);
            // The device context, font handle and selection are released below in reverse order of
            // creation.
            IntPtr hdc = CreateDC(StringTable.Get(127009), null, null, IntPtr.Zero);
            IntPtr hfont = font.ToHfont();
            IntPtr oldObject = SelectObject(hdc, hfont);

            uint table = 0;
            // A first call with a null buffer only measures the size. The second call fills the
            // buffer.
            uint size = GetFontData(hdc, table, 0, null, 0);
            fontData = new byte[size + 1];
            uint bytesRead = GetFontData(hdc, table, 0, fontData, size);

            // The previous object is restored before DeleteObject, because a GDI object should not
            // be deleted while it is still selected into a device context.
            SelectObject(hdc, oldObject);
            int deleted = DeleteObject(hfont);
            DeleteDC(hdc);
            font.Dispose();

            if (fontData != null)
            {
                result.Write(fontData, 0, fontData.Length);
            }

            // Rewound so callers read the font from its first byte.
            result.Position = 0;
            return result;
        }
    }
}
