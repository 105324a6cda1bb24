/*
 * Holds font data parsed from an embedded font program and answers glyph and metric queries about
 * it. CloneResource checks the first value read from a stream against a fixed set of leading tags.
 * ExitTextFile then parses tables into _font, which every other member reads, so ExitTextFile must
 * run first. When a CFF table is present, its raw bytes go back to the caller and no metrics are
 * set. Otherwise BuildMenu copies head, hhea, OS/2 and post values into the inherited fields.
 * Outlines are built per request by a new RegistrySettings, and advance widths and name lookups
 * come straight from hmtx and post.
 */
using System;
using System.IO;
using System.Linq;
using CoreGraphics;
using AppKit;
using CoreText;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System.Security;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;


namespace MivaFen.Render.Xamarin.Mac
{
    // represents pdf font data.
    internal class AddinDictionary : AddinCollection
    {
        /// <summary>
        /// Parsed font; it is null until ExitTextFile runs, so any member that dereferences it
        /// throws NullReferenceException before then.
        /// </summary>
        private OtfFont _font;

        internal AddinDictionary()
        {
            handlerPosition = ResourceType.activeOptions;
        }

        internal OtfFont OpenGroup
        {
            get { return _font; }
        }
        /// <summary>
        /// Callers must handle null here, which is returned when the parsed font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] NavigateDevice
        {
            get
            {
                if (_font.CmapTable == null)
                    return null;
                else
                    return _font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads one unsigned value from the stream's current position and accepts it only if it
        /// equals one of the six listed tags. This method does not seek back afterwards, so a
        /// caller that goes on parsing must reposition the stream.
        /// </summary>
        internal static bool CloneResource(Stream data)
        {
            long version = PdfNumberReader.ReadUInt(data, new byte[8]);
            switch(version)
            {
                case 0x00010000:
                case 0x74746366: // "ttcf"
                case 0x74727565: // "true"
                case 0x4F54544F: // "OTTO"
                case 0x74797031: // "typ1"
                case 0x00020000:
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Passes the wanted table tags and the byte length to OtfStreamParser. It returns the CFF
        /// table bytes when the font has one and leaves metrics unset in that case. Otherwise it
        /// returns null and fills the metrics if head, hhea and maxp all loaded.
        /// </summary>
        internal byte[] ExitTextFile(Stream stream, int length)
        {
            var tableTags = new int[]{ 
                0x636D6170, // "cmap"
                0x68656164, // "head"
                0x68686561, // "hhea"
                0x686D7478, // "hmtx"
                0x6D617870, // "maxp"
                0x4F532F32, // "OS/2"
                0x6C6F6361, // "loca"
                0x706F7374, // "post"
                0x686D7478, // "hmtx"
                0x676C7966, // "glyf"
                0x43464620, // "CFF "
            };
            OtfStreamParser parser = new OtfStreamParser(stream, length, tableTags);
            _font = parser.LoadFont();
            if (_font.GetFontTable(0x43464620) is OtfCffTable cff)
            {
                return cff.TableData;
            }

            // All three tables are required because BuildMenu dereferences them without checks;
            // OS/2 and post are optional there.
            if (_font.HeadTable != null &&
               _font.HheaTable != null &&
               _font.MaxpTable != null)
            {
                BuildMenu();
            }
            return null;
        }

        /// <summary>
        /// Copies font-wide metrics into the inherited fields: the glyph count from maxp, the
        /// bounding box and units per em from head, and ascent, descent, line height and maximum
        /// advance from hhea.
        /// </summary>
        private void BuildMenu()
        {
            OrderPackage = _font.MaxpTable.NumGlyphs;
            OtfHeadTable head = _font.HeadTable;
            activeLock = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            nextFont = head.UnitsPerEm;

            OtfHheaTable hhea = _font.HheaTable;
            this.nameDisposed = hhea.Ascender;
            this.optionsHeader = hhea.Descender;
            // Descender is negative, so subtracting it adds its size; e.g. ascender 800, descender
            // -200 and line gap 90 give 800 + 200 + 90 = 1090.
            this.IncreaseEditor = (short)(this.nameDisposed - this.optionsHeader + hhea.LineGap);


            // some fonts have zero value for ascent and decent
            // so it will have issues. so we should take from OS2 table
            OtfOS2Table table = _font.Os2Table;

            // OS/2 is consulted only when hhea gives zero for both ascent and descent. The
            // typographic values win unless both are zero, in which case the Windows values are
            // used.
            if (this.nameDisposed == 0 && this.optionsHeader == 0)
            {
                if (table != null)
                {
                    if (table.STypoAscender != 0 || table.STypoDescender != 0)
                    {
                        this.nameDisposed = table.STypoAscender;
                        this.optionsHeader = table.STypoDescender;
                        this.dataCache = (short)(this.nameDisposed - this.optionsHeader + table.STypoLineGap);
                    }
                    else
                    {
                        // usWinDescent is unsigned, so it is negated to match the negative
                        // descender; e.g. winAscent 900 and winDescent 300 give 900, -300 and a
                        // height of 1200.
                        this.nameDisposed = (short)table.UsWinAscent;
                        this.optionsHeader = (short)(-table.UsWinDescent);
                        this.dataCache = (short)(this.nameDisposed - this.optionsHeader);
                    }
                }
            }

            this.timerPosition = (short)hhea.AdvanceWidthMax;

            // dataCache is assigned in this method only in the OS/2 fallback branches above;
            // otherwise addressCollection receives whatever dataCache already held.
            addressCollection = this.dataCache;
            OtfPostTable post = _font.PostTable;
            if (post != null)
            {
                // Moves the underline offset down by half its thickness; e.g. position -100 and
                // thickness 50 give -125.
                containerInitialized = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                manager = post.UnderlineThickness;
            }
            UpdateComponent();
        }
    
        /// <summary>
        /// Builds one glyph outline with a fresh RegistrySettings on each call. Glyph id 0 is
        /// replaced by -1 before loading unless bit value 4 of InsertMenuItem.UncheckEmulator is
        /// set or InsertMenuItem.ReplaceBitmap is true. All other ids pass through unchanged.
        /// </summary>
        protected override GlyphDefinition InsertSymbol(int fontGlyphId, double outlineThickness, ExtensibleGraphicPath path)
        {
            RegistrySettings loader = new RegistrySettings(this);

            bool flagSet = (InsertMenuItem.UncheckEmulator & 4) == 4;

            if (!flagSet)
            {
                if (fontGlyphId == 0)
                {
                    if (!InsertMenuItem.ReplaceBitmap)
                    {
                        fontGlyphId = -1;
                    }
                }
            }

            return loader.UpdateSelection(fontGlyphId, InsertMenuItem.ReplaceBitmap, outlineThickness, path);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the id is outside Widths; e.g. with 300
        /// widths, id 299 is the last valid one and 300 yields -1.
        /// </summary>
        internal override int EnableDeployment(int glyphCode)
        {
            var advanceWidth = -1;
            var hmtx = _font.HmtxTable;
            if(hmtx != null)
            {
                if(glyphCode >= 0 && glyphCode < hmtx.Widths.Length)
                {
                    advanceWidth = hmtx.Widths[glyphCode];
                }
            }

            return advanceWidth;
        }

        /// <summary>
        /// Maps a glyph name to a glyph id. It first tries the name's index in the post table's
        /// name list, then the Adobe glyph list code point passed through FormatAspect. It returns
        /// 0 when there is no post table or neither lookup matches.
        /// </summary>
        internal override int ToggleStub(string name)
        {
            int code = 0;

            if (_font.PostTable != null)
            {
                code = Array.IndexOf(_font.PostTable.GlyphNames, name);

                // if we do not have glyph name insert at post table. 
                // this could be something else. like symbolic font or 
                // something else.
                if (code == -1)
                {
                    // by default code is already zero.
                    code = 0;

                    // find unicode of this glyph name from adobe glyph list
                    int unicode = PdfAdobeGlyphList.LookupGlyphCode(name);

                    if (unicode != 0)
                    {
                        code = (ushort)FormatAspect(unicode);
                    }
                }
            }

            return code;
        }
    }
}
