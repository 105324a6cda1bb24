/*
 * Parses an sfnt-style font stream into an OtfFont and exposes it through the ComponentCollection
 * base. TestAssembly checks the leading tag, then UpdateClient loads the tables. For a font whose
 * CFF table is found it returns the raw CFF bytes; otherwise LoadImage copies maxp, head, hhea,
 * OS/2 and post values into the inherited fields and then selects a Unicode cmap. Glyph outlines,
 * advance widths and name lookups all read the same otfFont, so UpdateClient must run first.
 */
using System;
using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
    internal class ActivatorEventArgs : ComponentCollection
    {
        private OtfFont otfFont;

        internal ActivatorEventArgs()
        {
            this.AddinDictionary = AddinDictionary.Slate;
        }

        internal OtfFont UnregisterXmlFile => this.otfFont;

        /// <summary>
        /// Supplies the encoding records that the base CopyResource scans; the null returned when
        /// the font has no cmap table makes CopyResource leave Cmaps unset.
        /// </summary>
        internal override OtfEncodingRecordTable[] ClearStream
        {
            get
            {
                if (this.otfFont.CmapTable == null)
                {
                    return null;
                }

                return this.otfFont.CmapTable.EncodingRecords;
            }
        }

        internal static bool TestAssembly(Stream stream)
        {
            byte[] buffer = new byte[8];
            // SelectOptions sets the stream Position back after calling this, so the read here
            // does not shift where parsing later starts.
            uint versionTag = PdfNumberReader.ReadUInt(stream, buffer);

            // version 1.0, 'ttcf', 'OTTO', 'true', 'typ1', version 2.0
            if (versionTag != 65536 && versionTag != 0x74746366 && versionTag != 0x4F54544F && versionTag != 0x74727565 && versionTag != 0x74797031 && versionTag != 0x00020000)
            {
                return false;
            }

            return true;
        }

        // returns the CFF table data, or null when the font was loaded as TrueType

        internal byte[] UpdateClient(Stream stream, int streamLength)
        {
            int[] requiredTags = new int[]
            {
                 0x636D6170,    /* 'cmap' */
                 0x68656164,    /* 'head' */
                 0x68686561,    /* 'hhea' */
                 0x686D7478,    /* 'hmtx' */
                 0x6D617870,    /* 'maxp' */
                 0x4F532F32,    /* 'OS/2' */
                 0x6C6F6361,    /* 'loca' */
                 0x706F7374,    /* 'post' */
                 0x686D7478,    /* 'hmtx' */
                 0x676C7966,    /* 'glyf' */
                 0x43464620     /* 'CFF ' */
            };

            OtfStreamParser otfParser = new OtfStreamParser(stream, streamLength, requiredTags);

            this.otfFont = otfParser.LoadFont();

            // The as cast turns both a missing table and a table of another type into null, which
            // sends the font down the TrueType path.
            OtfCffTable cffTable = this.otfFont.GetFontTable(1128678944) as OtfCffTable;

            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            else
            {
                this.LoadImage();
                return null;
            }
        }

        private void LoadImage()
        {
            this.FindActivity = otfFont.MaxpTable.NumGlyphs;

            OtfHeadTable headTable = otfFont.HeadTable;

            this.FontBbox = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            this.FontMatrixScale = headTable.UnitsPerEm;

            OtfHheaTable hheaTable = otfFont.HheaTable;

            this.Ascender = hheaTable.Ascender;
            this.Descender = hheaTable.Descender;

            // Example: Ascender 800, Descender -200 and LineGap 90 give 800 + 200 + 90 = 1090.
            this.LineHeight = (short)(this.Ascender - this.Descender + hheaTable.LineGap);

            OtfOS2Table os2 = otfFont.Os2Table;

            // The OS/2 fallback runs only when both hhea values are zero; with no OS/2 table the
            // metrics stay zero and LineHeight holds just the hhea line gap.
            if (this.Ascender == 0 && this.Descender == 0)
            {
				// hhea metrics are not defined.

				if (os2 != null)
                {
                    if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                    {
                        this.Ascender = os2.STypoAscender;
                        this.Descender = os2.STypoDescender;

                        this.ListStub = (short)(this.Ascender - this.Descender + os2.STypoLineGap);
                    }
                    else
                    {
                        this.Ascender = (short)os2.UsWinAscent;
                        // usWinDescent is unsigned and positive, so it is negated; winAscent 900
                        // and winDescent 300 give Ascender 900, Descender -300 and LineHeight
                        // 1200.
                        this.Descender = (short)(-os2.UsWinDescent);

                        this.ListStub = (short)(this.Ascender - this.Descender);
                    }
                }
            }

            this.MaxAdvanceWidth = (short)hheaTable.AdvanceWidthMax;
            this.BestLineHeight = this.ListStub;

            OtfPostTable postTable = otfFont.PostTable;

            if (postTable != null)
            {
                // move underline a little up because rendering engine draws underline below baseline.
                this.UnderlinePositoin = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                this.UnderlineThicknes = postTable.UnderlineThickness;
            }
            // Runs after all metrics are set; if no cmap record qualifies, Cmaps stays null and
            // every char-code lookup returns glyph 0.
            this.CopyResource();

        }

        protected override GlyphDefinition ExtractDisk(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
        {
            EmulatorLoader parser = new EmulatorLoader(this);

            // nonsymbolic font
            if ((this.PublishDatabase.OrderDevice & 4) != 4)
            {
                // Glyph 0 becomes -1 only in this case and only when ViewTeltanex is false;
                // symbolic fonts and other indices pass through unchanged.
                if (glyphIndex == 0)
                {
                    if (!this.PublishDatabase.ViewTeltanex)
                    {
                        glyphIndex = -1;
                    }
                }
            }

            return parser.Rebuild(glyphIndex, this.PublishDatabase.ViewTeltanex, fontSize, path);

        }
        internal override int DisposeRegistry(int glyphIndex)
        {
            // Stays -1, as in the base class, when there is no hmtx table or the index is outside
            // Widths; with 3 widths, index 3 or -1 yields -1.
            int advanceWidth = -1;

            OtfHmtxTable hmtx = this.otfFont.HmtxTable;

            if (hmtx != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
                {
                    advanceWidth = hmtx.Widths[glyphIndex];
                }
            }

            return advanceWidth;
        }
        internal override int DeployDockingPane(string glyphName)
        {
            // Remains 0 when the post table is missing or neither lookup below succeeds.
            int glyphIndex = 0;

            // find glyph using PdfGlyphList
            if (this.otfFont.PostTable != null)
            {
                glyphIndex = Array.IndexOf<string>(this.otfFont.PostTable.GlyphNames, glyphName);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;

                    // Falls back to a char code derived from the name and maps it through the
                    // chosen cmap; a code of 0 leaves index 0.
                    int charCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                    if (charCode != 0)
                    {
                        glyphIndex = (ushort)this.EditEmulator(charCode);
                    }
                }
            }
            return glyphIndex;
        }
    }
}
