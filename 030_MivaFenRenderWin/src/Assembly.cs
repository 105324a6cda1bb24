/*
 * Loads a font either from a font-file stream or by resolving a PDF-style font name to an
 * installed Windows font, keeps the parsed OtfFont, and copies values from its head, hhea, OS/2,
 * maxp and post tables into inherited metric fields. Both SplitMemory overloads set otfFont, and
 * one of them must run before the properties and lookup methods, which dereference it. The stream
 * overload returns raw CFF bytes when that table exists and otherwise fills the metrics. The name
 * overload maps the name through a static table built once from the installed families, opens the
 * font through GDI, and always fills the metrics. Glyph outlines are built on each call by a fresh
 * ToolbarManager.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Security;
using System.Threading;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal class Assembly : WindowTree
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Assembly"/> class.
        /// </summary>
        internal Assembly()
        {
            fontDisposed = TreeNodeConverter.previousMessage;
        }

        /// <summary>
        /// Null until one of the SplitMemory overloads has parsed a font; each later call replaces
        /// it.
        /// </summary>
        private OtfFont otfFont;

        internal OtfFont QuoteProject
        {
            get
            {
                return otfFont;
            }
        }

        internal override OtfEncodingRecordTable[] InsertSelection
        {
            get
            {
                // A font without a cmap table yields null rather than an empty array, so callers
                // must check for null.
                if (otfFont.CmapTable == null)
                {
                    return null;
                }
                return otfFont.CmapTable.EncodingRecords;
            }
        }

        internal static bool RebuildBuilder(Stream stream)
        {
            // Reads a four-byte unsigned tag from the stream's current position and accepts only
            // the six tags listed; 0x74727565 is the 'true' tag named in the first comment line.
            long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);

            // 00010000 - TrueType or 'true' - Apple Macintosh 
            // 4F54544F - 'OTTO' - OpenType font with CFF outlines
            // 74746366 - 'ttcf' - TrueType collection font
            // 74797031 - Type1 font
            // 00020000 - It is a part of OTF specification
            if (signature != 0x00010000 && signature != 0x74727565 && signature != 0x4F54544F &&
                signature != 0x74746366 && signature != 0x74797031 && signature != 0x00020000)
            {
                return false;
            }

            return true;
        }

        internal byte[] SplitMemory(Stream stream, int fontIndex)
        {
            int[] tableTags = new int[]
            {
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
                0x43464620  // CFF
            };

            // The tag list limits which tables the parser loads; fontIndex is passed through to
            // the parser unchanged.
            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tableTags);
            otfFont = parser.LoadFont();

            // The CFF check runs before the metrics are loaded, so a font with CFF outlines
            // returns its raw table bytes and leaves every metric field unset.
            OtfCffTable cffTable = otfFont.GetFontTable(0x43464620) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // Metrics need all three of these tables; if any is missing the font is still kept but
            // no metric field is written.
            if (otfFont.HeadTable != null && otfFont.HheaTable != null && 
                otfFont.MaxpTable != null)
            {
                LoadMetrics();
            }

            // Null means the outlines, if any, are TrueType glyf data that ToolbarManager reads.
            return null;
        }

        /// <summary>
        /// Copies font-wide metrics into inherited fields; callers must have loaded head, hhea and
        /// maxp, because none of them is null-checked here.
        /// </summary>
        private void LoadMetrics()
        {
            FormatOptions = otfFont.MaxpTable.NumGlyphs;

            OtfHeadTable headTable = otfFont.HeadTable;

            previousSession = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            colorHandle = headTable.UnitsPerEm;

            OtfHheaTable hheaTable = otfFont.HheaTable;
            currentReason = hheaTable.Ascender;
            filterInstance = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap, for example 1854 - (-434) +
            // 67 = 2355.
            DetachDialog = (short)(currentReason - filterInstance + hheaTable.LineGap);

            OtfOS2Table os2Table = otfFont.Os2Table;
            // OS/2 values are used only when hhea gives zero for both ascender and descender; the
            // typographic values are preferred, and the Windows values are the fallback when both
            // typographic values are zero.
            if (currentReason == 0 && filterInstance == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    currentReason = os2Table.STypoAscender;
                    filterInstance = os2Table.STypoDescender;
                    pathSet = (short)(currentReason - filterInstance + os2Table.STypoLineGap);
                }
                else
                {
                    currentReason = (short)os2Table.UsWinAscent;
                    // usWinDescent is stored as a positive distance, so it is negated to match the
                    // sign of the hhea descender: usWinAscent 2000 and usWinDescent 500 give 2000,
                    // -500 and a pathSet of 2500.
                    filterInstance = (short)(-os2Table.UsWinDescent);
                    pathSet = (short)(currentReason - filterInstance);
                }
            }

            filterLength = (short)hheaTable.AdvanceWidthMax;

            // pathSet is assigned above only in the OS/2 branch; otherwise this copies whatever
            // value the field already holds.
            captionDisposed = pathSet;

            OtfPostTable postTable = otfFont.PostTable;
            if (postTable != null)
            {
                // Moves the underline position down by half its thickness, for example position
                // -100 and thickness 50 give -125.
                dataToken = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                captionMap = postTable.UnderlineThickness;
            }

            // Runs only after every metric field above has been assigned.
            UnregisterAssembly();
        }

        protected override GlyphDefinition BatchBuildComponent(int glyphIndex, double size, ExtensibleGraphicPath path)
        {
            ToolbarManager glyphBuilder = new ToolbarManager(this);

            // Glyph 0 is replaced by -1 unless bit 4 of EditDialog is set or DisposeMethod is
            // true.
            if ((ExtractAspect.EditDialog & 4) != 4 && glyphIndex == 0)
            {
                if (!ExtractAspect.DisposeMethod)
                {
                    glyphIndex = -1;
                }
            }

            return glyphBuilder.ReplaceReference(glyphIndex, ExtractAspect.DisposeMethod, size,
                path);
        }

        internal override int SortSelection(int glyphIndex)
        {
            // HTMX dictionary contains info about the advance width and left side bearings - lsb

            int width = -1; // HTMX

            OtfHmtxTable hmtxTable = otfFont.HmtxTable;
            // Returns -1 when there is no hmtx table or the index lies outside its Widths array,
            // for example glyph 5 when only 3 widths were loaded.
            if (hmtxTable != null && glyphIndex >= 0 && 
                glyphIndex < hmtxTable.Widths.Length)
            {
                width = hmtxTable.Widths[glyphIndex];
            }

            return width;
        }

        internal override int SplitStream(String glyphName)
        {
            int glyphIndex = 0;

            if (otfFont.PostTable != null)
            {
                // Looks the name up in the post table first; if it is not found there, the name is
                // mapped through the Adobe glyph list to a character code, then to a glyph index.
                // The result is 0 when there is no post table or neither lookup matches.
                glyphIndex = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int charCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (charCode != 0)
                    {
                        glyphIndex = (ushort)QuoteWindow(charCode);
                    }
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Resolves a PDF-style font name to an installed family and style, opens it through GDI
        /// and loads its tables and metrics. Bold and italic are detected on the full name before
        /// the name is cut down to a family.
        /// </summary>
        [SecuritySafeCritical]
        internal void SplitMemory(String fontName)
        {
            // Only the first character is removed when the name starts with this prefix.
            if (fontName.StartsWith(BuilderDesigner.RebuildEmulator(42022)))
            {
                fontName = fontName.Substring(1);
            }

            string lowerName = fontName.ToLower();
            // Each alias is the lowercased name with one fixed substring removed; the second uses
            // the same substring that the static constructor removes from the keys.
            string firstAlias = lowerName.Replace(BuilderDesigner.RebuildEmulator(36548), "");
            string secondAlias = lowerName.Replace(BuilderDesigner.RebuildEmulator(42025), "");

            // Turning hyphens into commas lets the single comma cut below drop both a hyphenated
            // style suffix and a comma-separated one.
            fontName = fontName.Replace('-', ',');

            bool isBold = fontName.IndexOf(BuilderDesigner.RebuildEmulator(36450)) != -1;
            bool isItalic = fontName.IndexOf(BuilderDesigner.RebuildEmulator(43961)) != -1 || fontName.IndexOf(BuilderDesigner.RebuildEmulator(43974)) != -1;

            int index = fontName.IndexOf(',');
            if (index != -1)
            {
                fontName = fontName.Substring(0, index);
            }

            // Drops everything up to and including the first '+', the PDF subset prefix, for
            // example "ABCDEF+Name" becomes "Name".
            index = fontName.IndexOf('+');
            if (index != -1)
            {
                fontName = fontName.Substring(index + 1);
            }

            // These four suffix checks run in a fixed order and remove exactly 2, 2, 6 and 4
            // trailing characters; the last two also trim the whitespace left behind.
            if (fontName.EndsWith(BuilderDesigner.RebuildEmulator(43989)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            if (fontName.EndsWith(BuilderDesigner.RebuildEmulator(43994)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            if (fontName.EndsWith(BuilderDesigner.RebuildEmulator(43961)))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }

            if (fontName.EndsWith(BuilderDesigner.RebuildEmulator(36450)))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }

            // baseAlias is built with the same transform as the map keys, so a stripped name that
            // matches an installed family name is found here.
            string baseAlias = fontName.Replace(BuilderDesigner.RebuildEmulator(42025), "").ToLower();
            FontStyle style = FontStyle.Regular;
            if (isBold)
            {
                style |= FontStyle.Bold;
            }

            if (isItalic)
            {
                style |= FontStyle.Italic;
            }

            // An empty name after stripping skips the map and uses a fixed default family.
            if (fontName == "")
            {
                fontName = BuilderDesigner.RebuildEmulator(43999);
            }
            else
            {
                // Lookups go from the least altered name to the most altered one, and the first
                // key found wins.
                if (fontNameMap.ContainsKey(lowerName))
                {
                    fontName = fontNameMap[lowerName];
                }
                else
                {
                    if (fontNameMap.ContainsKey(firstAlias))
                    {
                        fontName = fontNameMap[firstAlias];
                    }
                    else
                    {
                        if (fontNameMap.ContainsKey(secondAlias))
                        {
                            fontName = fontNameMap[secondAlias];
                        }
                        else
                        {
                            if (fontNameMap.ContainsKey(baseAlias))
                            {
                                fontName = fontNameMap[baseAlias];
                            }
                            else
                            {
                                if (fontNameMap.ContainsKey(fontName.ToLower()))
                                {
                                    fontName = fontNameMap[fontName.ToLower()];
                                }
                                else
                                {
                                    if (baseAlias.StartsWith(BuilderDesigner.RebuildEmulator(44026)) || baseAlias.StartsWith(BuilderDesigner.RebuildEmulator(44039)))
                                    {
                                        // This key is always present, because the static
                                        // constructor assigns it unconditionally.
                                        fontName = fontNameMap[BuilderDesigner.RebuildEmulator(44026)];
                                    }
                                    else
                                    {
                                        fontName = BuilderDesigner.RebuildEmulator(42556);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // The size of 10 only serves to create the GDI font, which is disposed once its tables
            // have been parsed.
            using (Font font = new Font(fontName, 10, style))
            {
                OtfGdiParser parser = new OtfGdiParser(font, new int[]
                    {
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
                        0x43464620  // CFF
                    });

                otfFont = parser.LoadFont();

                // Called without the null checks made in the stream overload, so the resolved font
                // must provide head, hhea and maxp.
                LoadMetrics();
            }
        }
        /// <summary>
        /// Static and shared by every instance; it maps lowercased, stripped family names to the
        /// names GDI accepts, and it is filled only by the static constructor.
        /// </summary>
        private static Dictionary<string, string> fontNameMap;
        /// <summary>
        /// Sets both thread cultures to invariant while the names are read and lowercased, so the
        /// keys do not depend on the user's locale; the finally block restores both even if font
        /// enumeration throws.
        /// </summary>
        static Assembly()
        {
            CultureInfo defaultCulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;

            fontNameMap = new Dictionary<string, string>();

            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

                InstalledFontCollection installedFonts = new InstalledFontCollection();
                FontFamily[] fonts = installedFonts.Families;

                for (int i = 0; i < fonts.Length; i++)
                {
                    fontNameMap[fonts[i].Name.Replace(BuilderDesigner.RebuildEmulator(42025), "").ToLower()] = fonts[i].Name;
                }

                // Fixed aliases use indexer assignment and override an installed family with the
                // same key.
                fontNameMap[BuilderDesigner.RebuildEmulator(44050)] = BuilderDesigner.RebuildEmulator(44061);
                fontNameMap[BuilderDesigner.RebuildEmulator(44092)] = BuilderDesigner.RebuildEmulator(44113);
                fontNameMap[BuilderDesigner.RebuildEmulator(44136)] = BuilderDesigner.RebuildEmulator(44113);
                fontNameMap[BuilderDesigner.RebuildEmulator(44151)] = BuilderDesigner.RebuildEmulator(42556);
                fontNameMap[BuilderDesigner.RebuildEmulator(44170)] = BuilderDesigner.RebuildEmulator(44183);
                fontNameMap[BuilderDesigner.RebuildEmulator(44214)] = BuilderDesigner.RebuildEmulator(44183);
                fontNameMap[BuilderDesigner.RebuildEmulator(44239)] = BuilderDesigner.RebuildEmulator(44183);
                fontNameMap[BuilderDesigner.RebuildEmulator(44026)] = BuilderDesigner.RebuildEmulator(44276);
                fontNameMap[BuilderDesigner.RebuildEmulator(44039)] = BuilderDesigner.RebuildEmulator(44276);
                // This alias is added only when no installed family already has that key, so an
                // installed font wins here.
                if (!fontNameMap.ContainsKey(BuilderDesigner.RebuildEmulator(44295)))
                {
                    fontNameMap[BuilderDesigner.RebuildEmulator(44295)] = BuilderDesigner.RebuildEmulator(44314);
                }
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = defaultCulture;
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }
        }
    }
}
