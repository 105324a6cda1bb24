/*
 * Reads font tables into a shared OtfFont, and can copy an installed system font's raw bytes
 * through GDI. A derived parser provides otfStream and overrides IsOtfTableAvailable and
 * PrepareOtfTableRead. FindComponent then walks tableTags in order, hands each available table to
 * its type's CheckDialog, stores typed results on otfFont, attaches each table's raw bytes and
 * registers it by tag, and finally builds a cmap from post glyph names if no usable one was read.
 * LoadFont and SelectDisk run the GenerateToolbar hook, attach the features and return otfFont.
 * ReduceGroup is static and uses none of that state: it picks a GDI font from flags and copies its
 * data into a stream rewound to zero.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;
using System.Security.Permissions;
using System.Drawing;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Win;

namespace MivaFen.Graphics.Fonts.Otf
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class OtfParser
    {
        /// <summary>
        /// ReduceGroup uses these to create a display DC, select a font into it, copy the font's
        /// data out with GetFontData, then deselect the font and free both handles.
        /// </summary>
        [DllImport("gdi32.dll")]
        [SecurityCritical]
        public static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);
        [DllImport("gdi32.dll")]
        [SecurityCritical]
        public static extern int DeleteDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        [SecurityCritical]
        public static extern int DeleteObject(IntPtr hgdiObj);
        [DllImport("gdi32.dll")]
        [SecurityCritical]
        public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        [SecurityCritical]
        public static extern UInt32 GetFontData(IntPtr hdc, UInt32 dwTable, UInt32 dwOffset, [In, Out] Byte[] lpvBuffer, [In] UInt32 cbData);

        /// <summary>
        /// Tags in the order FindComponent visits them, and order matters: the hhea, OS/2, kern,
        /// loca and 1752003704 cases dereference HeadTable, so head must come earlier, and the
        /// loca, post and 1752003704 cases fetch maxp or hhea through GetFontTable.
        /// </summary>
        protected Int32[] tableTags;
        /// <summary>
        /// Never assigned in this class, so a derived parser must set it before FindComponent finds
        /// any table available; FindComponent treats its position right after PrepareOtfTableRead
        /// as the table's start.
        /// </summary>
        protected Stream otfStream;
        /// <summary>
        /// Created once and never replaced, so every table lands here and repeated LoadFont or
        /// SelectDisk calls return the same instance.
        /// </summary>
        protected OtfFont otfFont;

        protected OtfParser(params Int32[] tableTags)
        {
            // The array reference is kept as passed, so later changes to the caller's array change
            // what FindComponent reads.
            this.tableTags = tableTags;
            this.otfFont = new OtfFont();
        }

        /// <summary>
        /// Fourteen tag values, each matching a case in FindComponent's switch; in this order head
        /// precedes hhea, OS/2 and loca, hhea precedes the 1752003704 entry, and maxp precedes loca
        /// and post, which meets those cases' dependencies.
        /// </summary>
        internal static Int32[] propStoreHeader = new Int32[] {1668112752, 1751474532, 1751672161, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1851878757, 1735162214, 1128678944, 1668707360, 1718642541, 1886545264};
        /// <summary>
        /// Runs first in SelectDisk with the caller's features; empty here, so a parser that does
        /// not override it returns the font without reading any table.
        /// </summary>
        internal virtual void GenerateToolbar(PdfTrueTypeFontFeatures features)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public OtfFont LoadFont()
        {
            // A fresh default feature set with keepState false, so ClearEditor runs on the font
            // before it is returned.
            return this.SelectDisk(new PdfTrueTypeFontFeatures(), false);
        }

        internal OtfFont SelectDisk(PdfTrueTypeFontFeatures features, bool keepState)
        {
            // The hook runs before the features are attached and before ClearEditor, so
            // ClearEditor acts on whatever the hook loaded.
            this.GenerateToolbar(features);

            this.otfFont.RemoveAssistant = features;
            
            if (!keepState) this.otfFont.ClearEditor();
            
            return this.otfFont;
        }

        /// <summary>
        /// FindComponent uses the result as the table's length; the base value 0 gives an empty raw
        /// copy, and an override must also leave otfStream at the start of that table.
        /// </summary>
        protected virtual UInt32 PrepareOtfTableRead(Int32 tableTag)
        {
            return 0;
        }

        protected virtual Boolean IsOtfTableAvailable(Int32 tableTag)
        {
            // False for every tag, so FindComponent skips all of them unless a derived parser
            // overrides this.
            return false;
        }

        /// <summary>
        /// The features object reaches only the GSUB and GPOS readers.
        /// </summary>
        internal void FindComponent(PdfTrueTypeFontFeatures features)
        {
            for (Int32 i = 0; i < this.tableTags.Length; i++)
            {
                if(!this.IsOtfTableAvailable(this.tableTags[i]))
                    continue;
                
                UInt32 tableLength = this.PrepareOtfTableRead(this.tableTags[i]);

                // Saved so the raw bytes can be re-read from the table's start after CheckDialog
                // has moved the stream.
                Int64 currentPosition = otfStream.Position;

                OtfTable otfTable = null;

                switch (this.tableTags[i])
                {
                    //cmap tag
                    case 1668112752:
                        {
                            otfTable = OtfCmapTable.CheckDialog(otfStream, tableLength);
                            this.otfFont.CmapTable = otfTable as OtfCmapTable;
                        }
                        break;
                    //head tag
                    case 1751474532:
                        {
                            otfTable = OtfHeadTable.CheckDialog(otfStream, tableLength);
                            this.otfFont.HeadTable = otfTable as OtfHeadTable;
                        }
                        break;
                    //hhea tag
                    case 1751672161:
                        {
                            // Dereferences HeadTable, so head must have been read earlier in this
                            // loop; the OS/2, kern, loca and 1752003704 cases share this
                            // requirement.
                            otfTable = OtfHheaTable.CheckDialog(otfStream, tableLength, this.otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.HheaTable = otfTable as OtfHheaTable;
                        }
                        break;
                    case 1752003704:
                        {
                            OtfHheaTable otfHheaTable = this.otfFont.GetFontTable(1751672161) as OtfHheaTable;
                            // Needs hhea from GetFontTable for its ClearActivity value, plus
                            // head's UnitsPerEm.
                            otfTable = OtfHmtxTable.CheckDialog(otfStream, tableLength, otfHheaTable.ClearActivity, this.otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.HmtxTable = otfTable as OtfHmtxTable;
                        }
                        break;
                    //loca tag
                    case 1819239265:
                        {
                            OtfMaxpTable otfMaxpTable = this.otfFont.GetFontTable(1835104368) as OtfMaxpTable;
                            // Parsed with head's ViewBookmark and maxp's NumGlyphs, but unlike
                            // most cases it is kept only through RegisterGroup, with no typed
                            // property set.
                            otfTable = OtfLocaTable.CheckDialog(otfStream, tableLength, this.otfFont.HeadTable.ViewBookmark, otfMaxpTable.NumGlyphs);
                        }
                        break;
                    //maxp tag
                    case 1835104368:
                        {
                            otfTable = OtfMaxpTable.CheckDialog(otfStream, tableLength);
                            this.otfFont.MaxpTable = otfTable as OtfMaxpTable;
                        }
                        break;
                    //OS/2 tag
                    case 1330851634:
                        {
                            otfTable = OtfOS2Table.CheckDialog(otfStream, tableLength, this.otfFont.HeadTable.UnitsPerEm);
                            this.otfFont.Os2Table = otfTable as OtfOS2Table;
                        }
                        break;
                    //post tag
                    case 1886352244:
                        {
                            OtfMaxpTable otfMaxpTable = this.otfFont.GetFontTable(1835104368) as OtfMaxpTable;
                            otfTable = OtfPostTable.CheckDialog(otfStream, tableLength, otfMaxpTable.NumGlyphs);
                            this.otfFont.PostTable = otfTable as OtfPostTable;
                        }
                        break;
                    //cvt tag
                    case 1668707360:
                        {
                            // cvt, fpgm and prep are read as generic OtfTable instances with no
                            // typed slot on the font.
                            otfTable = OtfTable.CheckDialog(otfStream, tableLength);
                        }
                        break;
                    //fpgm tag
                    case 1718642541:
                        {
                            otfTable = OtfTable.CheckDialog(otfStream, tableLength);
                        }
                        break;
                    //prep tag
                    case 1886545264:
                        {
                            otfTable = OtfTable.CheckDialog(otfStream, tableLength);
                        }
                        break;
                    //glyf tag
                    case 1735162214:
                        {
                            otfTable = OtfGlyfTable.CheckDialog(otfStream, tableLength);
                        }
                        break;
                    //CFF tag
                    case 1128678944:
                        {
                            otfTable = OtfCffTable.CheckDialog(otfStream, tableLength);
                        }
                        break;
                    //avar tag
                    case 1635148146:
                        otfTable = BuilderLoader.CheckDialog(otfStream, tableLength);
                        break;
                    case 1195656518: // GDEF
                        otfTable = QueueLayout.CheckDialog(otfStream, tableLength);
                        otfFont.PrintToolbar = otfTable as QueueLayout;
                        break;
                    case 1196643650: // GSUB
                        otfTable = LineToken.CheckDialog(otfStream, tableLength, features);
                        otfFont.SortSolution = otfTable as LineToken;
                        break;
                    case 1196445523: // GPOS
                        otfTable = ServerHelper.CheckDialog(otfStream, tableLength, features);
                        otfFont.AttachStream = otfTable as ServerHelper;
                        break;
                    case 1398163232: // SVG
                        otfTable = AssistantFactory.CheckDialog(otfStream, tableLength);
                        break;
                    case 1128416340: // CBDT
                        otfTable = TextFileSettings.CheckDialog(otfStream, tableLength);
                        break;
                    case 1128418371: // CBLC
                        otfTable = PluginAttribute.CheckDialog(otfStream, tableLength);
                        break;
                    case 1801810542: // kern
                        otfTable = ReferenceSerializer.CheckDialog(otfStream, tableLength, this.otfFont.HeadTable.UnitsPerEm);
                        otfFont.SortControl = otfTable as ReferenceSerializer;
                        break;
                    case 1851878757: // name
                        otfTable = TeltanexToken.CheckDialog(otfStream, tableLength);
                        break;
                    case 1129270354: // COLR
                        otfTable = BuilderConverter.CheckDialog(otfStream, tableLength);
                        break;
                    case 1129333068: // CPAL
                        otfTable = DialogScope.CheckDialog(otfStream, tableLength);
                        break;
                    case 1146308935: // DSIG
                        otfTable = XmlFileConverter.CheckDialog(otfStream, tableLength);
                        break;
                }

                // Tags with no case leave otfTable null, so they are neither copied nor
                // registered.
                if (otfTable != null)
                {
                    this.otfStream.Position = currentPosition;

                    // Clamps the copy to what the stream still holds: with tableLength 1000,
                    // Length 5000 and position 4600, 400 bytes are copied; a position past the end
                    // gives 0 rather than a negative size.
                    Int64 availableLength = Math.Max(0L, this.otfStream.Length - currentPosition);
                    Byte[] tableData = new Byte[Math.Min((Int64)tableLength, availableLength)];
                    Int32 readCount = this.otfStream.Read(tableData, 0, tableData.Length);
                    otfTable.TableData = tableData;

                    // Every parsed table, typed or generic, is registered under its tag.
                    otfFont.RegisterGroup[this.tableTags[i]] = otfTable;
                }
            }

            // Runs after the loop, so it sees a post table wherever post sits in tableTags; it
            // applies when cmap is absent or has no encoding records.
            if (otfFont.CmapTable == null || otfFont.CmapTable.EncodingRecords == null || otfFont.CmapTable.EncodingRecords.Length == 0)
            {
                //this cmap was not specified, trying to crate one from post table
                if (otfFont.PostTable != null)
                {
                    OtfEncodingRecordTable otfEncodingRecordTable = new OtfEncodingRecordTable();

                    OtfPostTable otfPostTable = otfFont.PostTable;

                    // Builds a code-to-glyph map: a named glyph at index i whose name looks up to
                    // a nonzero code c maps c to i, e.g. if GlyphNames[5] yields c, EncodingMap[c]
                    // is 5.
                    for (Int32 i = 0; i < otfPostTable.GlyphNames.Length; i++)
                    {
                        if (otfPostTable.GlyphNames[i] != null)
                        {
                            Int32 encodingCode = PdfAdobeGlyphList.LookupGlyphCode(otfPostTable.GlyphNames[i]);

                            // Null names and a lookup result of zero are both skipped as no match.
                            if (encodingCode != 0)
                            {
                                otfEncodingRecordTable.EncodingMap[encodingCode] = i;
                            }
                        }
                    }

                    // A cmap is created only when at least one name resolved, so a font with no
                    // usable names keeps its original CmapTable, possibly null.
                    if (otfEncodingRecordTable.EncodingMap.Count > 0)
                    {
                        otfFont.CmapTable = new OtfCmapTable();
                        // The replacement cmap holds exactly one encoding record, the map just
                        // built.
                        otfFont.CmapTable.EncodingRecords = new OtfEncodingRecordTable[1];
                        otfFont.CmapTable.EncodingRecords[0] = otfEncodingRecordTable;
                    }
                }

            }
        }

        /// <summary>
        /// Returns a new stream holding GDI font data, positioned at 0; the family comes from
        /// fontFlags alone because fontName is overwritten below, while markers in fontName only
        /// add style bits.
        /// </summary>
        [SecuritySafeCritical]
        internal static PdfBlockStream ReduceGroup(String fontName, Int32 fontFlags)
        {
            // Never changed from 0, so the flag-based block below always runs.
            Int32 styleMode = 0;

            // Rewrites marker variants in sequence, each step seeing the previous result: ..rif
            // and ..ir become ..fir, ..if becomes ..I, ..f becomes ..i when the name has no ..fi,
            // and ..fi not already inside ..fir becomes ..fir.
            if (fontName.IndexOf("..rif") != -1)
            {
                fontName = fontName.Replace("..rif", "..fir");
            }
            if (fontName.IndexOf("..ir") != -1)
            {
                fontName = fontName.Replace("..ir", "..fir");
            }
            if (fontName.IndexOf("..if") != -1)
            {
                fontName = fontName.Replace("..if", "..I");
            }
            if (fontName.IndexOf("..f") != -1 && fontName.IndexOf("..fi") == -1)
            {
                fontName = fontName.Replace("..f", "..i");
            }
            if (fontName.IndexOf("..fi") != -1 && fontName.IndexOf("..fir") == -1)
            {
                fontName = fontName.Replace("..fi", "..fir");
            }

            FontStyle fontStyle = FontStyle.Regular;

            // Each recognized ending adds style bits and trims a fixed count (11, 5 or 7) from the
            // end; the checks run in sequence, so a trimmed name can match a later one, and a name
            // shorter than the count makes Remove throw.
            if (fontName.EndsWith("..fir"))
            {
                fontStyle |= (FontStyle.Bold | FontStyle.Italic);
                fontName = fontName.Remove(fontName.Length - 11);
            }
            if (fontName.EndsWith("..I"))
            {
                fontStyle |= FontStyle.Bold;
                fontName = fontName.Remove(fontName.Length - 5);
            }
            if (fontName.EndsWith("..i"))
            {
                fontStyle |= FontStyle.Italic;
                fontName = fontName.Remove(fontName.Length - 7);
            }

            if (styleMode == 0)
            {
                // Tested on the trimmed name, just before the name is replaced.
                if (fontName.EndsWith("..bo") || fontName.EndsWith("..bold"))
                {
                    fontStyle |= FontStyle.Bold;
                }
                // Default family; bit 1 selects the first alternative and bit 2 the second, which
                // wins when both are set because it is tested last; bit 64 adds italic. E.g. flags
                // 3 gives the bit-2 family, flags 65 the bit-1 family in italic.
                fontName = "Microsoft Sans Serif";

                if ((fontFlags & 1) == 1) fontName = "Courier New";

                if ((fontFlags & 2) == 2) fontName = "Times New Roman";

                if ((fontFlags & 64) == 64)
                {
                    fontStyle |= FontStyle.Italic;
                }
            }

            PdfBlockStream otfStream = new PdfBlockStream();

            Byte[] otfFontData = null;
            
            // The GDI handle is made from this managed Font and selected into a display DC so
            // GetFontData reads this font's data.
            Font font = new Font(fontName, 10, fontStyle);

            IntPtr hdc = CreateDC("DISPLAY", null, null, IntPtr.Zero);

            IntPtr hFont = font.ToHfont();

            IntPtr previousObject = SelectObject(hdc, hFont);

            UInt32 tableTag = 0;

            // Table 0, offset 0 and no buffer ask for the size of the font data from its start;
            // the second call copies that many bytes.
            UInt32 otfDataLength = GetFontData(hdc, tableTag, 0, null, 0);

            // One byte larger than the reported size, and the whole array is written below, so the
            // stream ends with one extra zero byte after the font data.
            otfFontData = new Byte[otfDataLength + 1];

            UInt32 readOtfDataLength = GetFontData(hdc, tableTag, 0, otfFontData, otfDataLength);

            // The DC and the font handle are released before the stream is written, and the font
            // is deselected from the DC first.
            SelectObject(hdc, previousObject);
            Int32 deleteObjectResult = DeleteObject(hFont);
            Int32 deleteDCResult = DeleteDC(hdc);
            font.Dispose();

            if (otfFontData != null)
            {
                otfStream.Write(otfFontData, 0, otfFontData.Length);
            }

            // Rewound so a reader starts at the font data's first byte.
            otfStream.Position = 0;

            return otfStream;
        }
    }
}
