/*
 * Loads an sfnt font stream with OtfStreamParser and exposes its tables to the rendering base
 * class ToolbarSettings. SaveDisk must run first because every other member reads the parsed font
 * it stores. For CFF fonts it hands back the raw CFF bytes. Otherwise RemoveConfig copies glyph
 * count, bounding box, units per em, vertical metrics and underline values into base-class fields.
 * Glyph drawing is delegated to a fresh GroupLayout per call. Width and name lookups read the hmtx
 * and post tables directly.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Represents a TrueType font.
    /// </summary>
    class CommandTable : ToolbarSettings
    {
        #region Fields

        /// <summary>
        /// The parsed font. It stays null until SaveDisk runs, and the properties and overrides
        /// below dereference it without a null check.
        /// </summary>
        private OtfFont externalReference;

        #endregion


        #region Constructors

        internal CommandTable()
        {
            generatorEnabled = DriveHelper.versionCache;
        }

        #endregion


        #region Properties

        /// <summary>
        /// Gives GroupLayout access to the loca, glyf and hmtx tables of the parsed font.
        /// </summary>
        internal OtfFont SaveIcon
        {
            get { return externalReference; }
        }

        internal override OtfEncodingRecordTable[] DisableStream
        {
            get
            {
                // A font without a cmap table yields null rather than an empty array.
                if (externalReference.CmapTable == null) return null;

                return externalReference.CmapTable.EncodingRecords;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Reads a value from the stream with PdfNumberReader and returns true when it equals one
        /// of the sfnt version values listed below. Any other value returns false.
        /// </summary>
        internal static Boolean SelectPane(System.IO.Stream fontStream)
        {
            long sfntVersion = PdfNumberReader.ReadUInt(fontStream, new byte[8]);

            if (sfntVersion == 0x00010000L || sfntVersion == 0x74727565L || sfntVersion == 0x74746366L) return true;

            if (sfntVersion == 0x4F54544FL || sfntVersion == 0x74797031L || sfntVersion == 0x74746366L) return true;

            return (sfntVersion == 0x00020000);
        }


        /// <summary>
        /// Parses only the listed tables from the font at ttcFontIndex and keeps the result in
        /// externalReference. A non-null return means the font has CFF outlines. A null return
        /// means TrueType outlines, or a font missing required tables.
        /// </summary>
        internal Byte[] SaveDisk(System.IO.Stream fontStream, Int32 ttcFontIndex)
        {
            int[] tableTags = { 
				0x636D6170, // cmap
				0x68656164, // head
				0x68686561, // hhea
				0x686D7478, // hmtx
				0x6D617870, // maxp
				0x4F532F32, // OS/2
				0x6C6F6361, // loca
				0x706F7374, // post
				0x686D7478, // hmtx
				0x676C7966, // glyf
				0x43464620 // CFF 
			};

            OtfStreamParser parser = new OtfStreamParser(fontStream, ttcFontIndex, tableTags);
            externalReference = parser.LoadFont();

            OtfCffTable cffTable = externalReference.GetFontTable(0x43464620) as OtfCffTable;

            // With a CFF table the method returns early, so RemoveConfig never runs and the
            // base-class metrics stay unset.
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // RemoveConfig reads maxp, head and hhea unconditionally, so it is called only when
            // all three are present.
            if (externalReference.HeadTable != null && externalReference.HheaTable != null && externalReference.MaxpTable != null)
            {
                RemoveConfig();
            }

            return null;
        }


        /// <summary>
        /// Copies the font's metrics into base-class fields, then calls CloneResource last so that
        /// it sees the completed values.
        /// </summary>
        private void RemoveConfig()
        {
            ResolveStub = (externalReference.MaxpTable.NumGlyphs);

            OtfHeadTable head = externalReference.HeadTable;
            urlDisposed = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
            colorID = head.UnitsPerEm;

            OtfHheaTable hhea = externalReference.HheaTable;
            parentWrapper = hhea.Ascender;
            firstFont = hhea.Descender;
            // The line height is the ascender minus the descender plus the line gap. For example,
            // 800 - (-200) + 90 gives 1090.
            ProcessDockingPane = (short)(parentWrapper - firstFont + hhea.LineGap);

            OtfOS2Table os2 = externalReference.Os2Table;

            // Falls back to OS/2 metrics only when hhea gives zero for both ascender and
            // descender. The typo values win unless both of them are also zero.
            if (parentWrapper == 0 && firstFont == 0)
            {
                if (os2 != null)
                {
                    if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                    {
                        parentWrapper = os2.STypoAscender;
                        firstFont = os2.STypoDescender;
                        variableCache = (short)(parentWrapper - firstFont + os2.STypoLineGap);
                    }
                    else
                    {
                        parentWrapper = (short)os2.UsWinAscent;
                        // The win descent is negated so that it has the same sign convention as
                        // the hhea descender. For example, a win ascent of 900 and win descent of
                        // 250 give 900, -250 and a height of 1150.
                        firstFont = (short)(-os2.UsWinDescent);
                        variableCache = (short)(parentWrapper - firstFont);
                    }
                }
            }

            windowLength = (short)hhea.AdvanceWidthMax;
            // variableCache is assigned in this method only inside the OS/2 fallback. Otherwise
            // containerID takes whatever value variableCache already held.
            containerID = variableCache;

            OtfPostTable post = externalReference.PostTable;

            if (post != null)
            {
                // Integer division halves the thickness. For example, a position of -100 and a
                // thickness of 50 give -100 - 25 = -125.
                addressCache = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                containerLength = post.UnderlineThickness;
            }

            CloneResource();
        }


        /// <summary>
        /// Draws the glyph through a GroupLayout bound to this font. The SplitXmlFile setting is
        /// passed on as GroupLayout's forceGlyphRendering argument.
        /// </summary>
        protected override GlyphDefinition PrintDevice(int glyphId, double encodedWidth, ExtensibleGraphicPath graphicPath)
        {
            GroupLayout layout = new GroupLayout(this);
            Boolean bold = ((DisableMemory.PrintCommand & 0x04) == 0x04);

            // When bit 0x04 of PrintCommand is clear and SplitXmlFile is false, glyph 0 becomes
            // -1. GroupLayout then fails its range check and returns an empty definition, so
            // nothing is drawn.
            if (!bold && glyphId == 0 && DisableMemory.SplitXmlFile == false)
            {
                glyphId = -1;
            }

            GlyphDefinition glyph = layout.NavigateMenuItem(glyphId, DisableMemory.SplitXmlFile, encodedWidth, graphicPath);

            return glyph;
        }


        /// <summary>
        /// Returns the hmtx advance width for the glyph. It returns -1 when there is no hmtx table,
        /// the id is negative, or the id is past the width array.
        /// </summary>
        internal override int CleanEmulator(int glyphId)
        {
            int glyphWidth = -1;

            OtfHmtxTable hmtx = externalReference.HmtxTable;

            if (hmtx != null && glyphId >= 0)
            {
                if (glyphId < hmtx.Widths.Length)
                {
                    glyphWidth = hmtx.Widths[glyphId];
                }
            }

            return glyphWidth;
        }


        /// <summary>
        /// Resolves a glyph name to a glyph id, first by its position in the post table's name
        /// list. It returns 0 when there is no post table or neither lookup succeeds.
        /// </summary>
        internal override int EnableFile(String name)
        {
            int glyphCode = 0;

            if (externalReference.PostTable != null)
            {
                glyphCode = Array.IndexOf(externalReference.PostTable.GlyphNames, name);

                if (glyphCode == -1)
                {
                    glyphCode = 0;

                    // A name missing from the post table is mapped through the Adobe glyph list to
                    // a Unicode value. RebuildPlugin then converts that value to a glyph id.
                    Int32 unicode = PdfAdobeGlyphList.LookupGlyphCode(name);

                    if (unicode != 0)
                    {
                        // The cast keeps only the low 16 bits. A result of 70000 would become
                        // 4464.
                        glyphCode = (UInt16)RebuildPlugin(unicode);
                    }
                }
            }

            return glyphCode;
        }

        #endregion
    }
}
