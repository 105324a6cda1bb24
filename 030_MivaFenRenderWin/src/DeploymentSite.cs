/*
 * Loads an OpenType or TrueType font and copies its metrics into the protected fields inherited
 * from DomainResolver. The font is either parsed from a stream or read through GDI from an
 * installed family picked by name. Both ExitStore overloads store the parsed OtfFont in font and
 * hand off to ReplaceQueue, which fills glyph count, bounding box, units per em, ascent, descent,
 * line height and underline values. ReplaceQueue then calls TestNetwork to pick the cmap record
 * used for character lookups. The stream overload skips ReplaceQueue when a CFF table is present
 * and returns the raw CFF bytes instead. A static table, built once from the installed families,
 * maps normalized names to real family names for the by-name overload.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Threading;

namespace MivaFen.Render.Win
{
    internal class DeploymentSite : DomainResolver
    {
        /// <summary>
        /// Table tags packed into ints; the same list is given to both parsers as the tables to
        /// load, and CleanConfig uses LocaTableTag to check a loaded font.
        /// </summary>
        internal const int CffTableTag = 0x43464620;
        internal const int LocaTableTag = 0x6C6F6361;
        private const int CmapTableTag = 0x636D6170;
        private const int HeadTableTag = 0x68656164;
        private const int HheaTableTag = 0x68686561;
        private const int HmtxTableTag = 0x686D7478;
        private const int MaxpTableTag = 0x6D617870;
        private const int Os2TableTag = 0x4F532F32;
        private const int PostTableTag = 0x706F7374;
        private const int GlyfTableTag = 0x676C7966;

        /// <summary>
        /// Parsed font from the last ExitStore call. CheckClient, DisableFunction, OpenBookmark and
        /// ReplaceQueue all dereference it, so an ExitStore call must come first.
        /// </summary>
        private OtfFont font;
        /// <summary>
        /// Shared by all instances and filled once by the static constructor; keys are lower-cased
        /// normalized names, values are the family names later passed to the GDI Font constructor.
        /// </summary>
        private static Dictionary<string, string> fontNames;

        internal DeploymentSite()
        {
            // Copies the static DockingPaneStream.valuesCount into the base's handlerCache, which
            // UnregisterTextFile exposes.
            handlerCache = DockingPaneStream.valuesCount;
        }

        /// <summary>
        /// The finally block puts back the thread's original cultures even when enumeration throws;
        /// the ToLower calls in the loop also run under the invariant culture.
        /// </summary>
        static DeploymentSite()
        {
            // fonts names are locale ID dependent, nee to force culture invariant and ignore current locale
            CultureInfo uiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            fontNames = new Dictionary<string, string>();
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                InstalledFontCollection installedFonts = new InstalledFontCollection();
                FontFamily[] families = installedFonts.Families;
                for (int i = 0; i < families.Length; i++)
                {
                    // Each key is the family name with the RebuildFunction(42025) string removed,
                    // then lower-cased; when two families normalize to the same key, the later one
                    // wins because the indexer overwrites.
                    fontNames[families[i].Name.Replace(ContextList.RebuildFunction(42025), "").ToLower()] = families[i].Name;
                }
                // Fixed aliases are written after the loop, so they overwrite any installed family
                // that normalized to the same key; several aliases share one target name.
                fontNames[ContextList.RebuildFunction(44050)] = ContextList.RebuildFunction(44061);
                fontNames[ContextList.RebuildFunction(44092)] = ContextList.RebuildFunction(44113);
                fontNames[ContextList.RebuildFunction(44136)] = ContextList.RebuildFunction(44113);
                fontNames[ContextList.RebuildFunction(44151)] = ContextList.RebuildFunction(42556);
                fontNames[ContextList.RebuildFunction(44170)] = ContextList.RebuildFunction(44183);
                fontNames[ContextList.RebuildFunction(44214)] = ContextList.RebuildFunction(44183);
                fontNames[ContextList.RebuildFunction(44239)] = ContextList.RebuildFunction(44183);
                fontNames[ContextList.RebuildFunction(44026)] = ContextList.RebuildFunction(44276);
                fontNames[ContextList.RebuildFunction(44039)] = ContextList.RebuildFunction(44276);
                // Unlike the aliases above, this one is added only when no installed family
                // already produced that key.
                if (!fontNames.ContainsKey(ContextList.RebuildFunction(44295)))
                {
                    fontNames[ContextList.RebuildFunction(44295)] = ContextList.RebuildFunction(44314);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = uiCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        /// <summary>
        /// Null before any ExitStore call; CleanConfig reads it after the stream overload to check
        /// the loca table.
        /// </summary>
        internal OtfFont TestReference
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Returns null when the font has no cmap table. TestNetwork reads this to choose
        /// reasonHandle, and it needs a loaded font because it dereferences font.
        /// </summary>
        internal override OtfEncodingRecordTable[] CheckClient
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
        /// Reads the first unsigned value through PdfNumberReader and accepts only the six listed
        /// signatures. The read moves the stream, so CleanConfig restores Position after calling
        /// this.
        /// </summary>
        internal static bool EnableAction(Stream stream)
        {
            long signature = PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (signature != 0x00010000 && signature != 0x74746366 && signature != 0x4F54544F && signature != 0x74727565 && signature != 0x74797031 && signature != 0x00020000)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the listed tables from the stream for fontIndex and keeps the result in font.
        /// Returns the CFF table's bytes when one exists. Otherwise it returns null, and it
        /// computes metrics through ReplaceQueue only when head, hhea and maxp were all loaded,
        /// since ReplaceQueue dereferences all three.
        /// </summary>
        internal byte[] ExitStore(Stream stream, int fontIndex)
        {
            int[] tables = new int[] { CmapTableTag, HeadTableTag, HheaTableTag, HmtxTableTag, MaxpTableTag, Os2TableTag,
      LocaTableTag, PostTableTag, HmtxTableTag, GlyfTableTag, CffTableTag };
            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);
            font = parser.LoadFont();
            // A CFF-based font returns here without ReplaceQueue, so the metric fields on this
            // object stay at their defaults; CleanConfig builds an OutlineInfo from these bytes
            // instead.
            OtfCffTable cffTable = font.GetFontTable(CffTableTag) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            if (font.HeadTable != null)
            {
                if (font.HheaTable != null && font.MaxpTable != null)
                {
                    ReplaceQueue();
                }
            }
            return null;
        }

        /// <summary>
        /// Needs font with maxp, head and hhea tables; OS/2 and post are optional and checked for
        /// null. It must run after font is set, because the TestNetwork call at its end reads the
        /// cmap through CheckClient.
        /// </summary>
        private void ReplaceQueue()
        {
            // get number of glyphs
            SortDatabase = font.MaxpTable.NumGlyphs;
            // get FontBBox and unitsPerEm
            OtfHeadTable head = font.HeadTable;
            lineToken = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            nameAvailable = head.UnitsPerEm;
            // get Ascender and Descender
            OtfHheaTable hhea = font.HheaTable;
            reasonSet = hhea.Ascender;
            lastMessage = hhea.Descender;
            // Line height is ascender minus descender plus line gap, stored through ConnectEditor
            // into windowInstance. Example: ascender 800, descender -200 and gap 90 give 800 + 200
            // + 90 = 1090.
            ConnectEditor = (short)(reasonSet - lastMessage + hhea.LineGap);
            // if the 'hhea' values are all zero, fall back on the 'OS/2' table values
            OtfOS2Table os2 = font.Os2Table;
            // The fallback runs only when both hhea ascender and descender are zero and an OS/2
            // table exists; otherwise the hhea values and the line height above stand.
            if (reasonSet == 0)
            {
                if (lastMessage == 0)
                {
                    if (os2 != null)
                    {
                        // Typographic values are used if either one is nonzero; the win metrics
                        // are the last resort.
                        if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                        {
                            // ok, use typographic values
                            reasonSet = os2.STypoAscender;
                            lastMessage = os2.STypoDescender;
                            windowInstance = (short)(reasonSet - lastMessage + os2.STypoLineGap);
                        }
                        else
                        {
                            // ok, use win values
                            reasonSet = (short)os2.UsWinAscent;
                            // usWinDescent is a positive distance, so it is negated to match
                            // hhea's descender sign. Example: ascent 900 and descent 300 give -300
                            // and a line height of 1200.
                            lastMessage = (short)-os2.UsWinDescent;
                            windowInstance = (short)(reasonSet - lastMessage);
                        }
                    }
                }
            }

            // The unsigned maximum advance is cast to short, so widths above 32767 come out
            // negative.
            firstWrapper = (short)hhea.AdvanceWidthMax;
            // Copied after the fallback, so it holds whichever line height was chosen.
            filterMap = windowInstance;

            OtfPostTable post = font.PostTable;
            if (post != null)
            {
                // Position minus half the thickness, using integer division: position -100 and
                // thickness 51 give -100 - 25 = -125. Without a post table, both underline fields
                // keep their previous values.
                urlInstance = (short)(post.UnderlinePosition - post.UnderlineThickness / 2);
                rootManager = post.UnderlineThickness;
            }
            TestNetwork();
        }

        /// <summary>
        /// Glyph 0 is replaced with -1 when the 4 bit of SavePackage.QuoteMethod is clear and
        /// ToggleReference is false. For example, QuoteMethod 6 keeps glyph 0, while QuoteMethod 3
        /// turns it into -1. SavePackage is the GroupSet that ResolveOptions stored just before
        /// calling this.
        /// </summary>
        protected override GlyphDefinition SelectToolbar(int glyphIndex, double fontSize, ExtensibleGraphicPath path)
        {
            ActivityScope scope = new ActivityScope(this);
            if ((SavePackage.QuoteMethod & 4) != 4)
            {
                if (glyphIndex == 0)
                {
                    if (SavePackage.ToggleReference == false)
                    {
                        glyphIndex = -1;
                    }
                }
            }
            return scope.DisposePackage(glyphIndex, SavePackage.ToggleReference, fontSize, path);
        }

        /// <summary>
        /// Returns -1 when there is no hmtx table or the index falls outside Widths, the same value
        /// as the base default.
        /// </summary>
        internal override int DisableFunction(int glyphIndex)
        {
            // get width of a glyph from the hmtx table
            int width = -1;
            OtfHmtxTable hmtx = font.HmtxTable;
            if (hmtx != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
                {
                    width = hmtx.Widths[glyphIndex];
                }
            }
            return width;
        }

        /// <summary>
        /// Looks the name up in the post table's glyph names first; for example, a name at position
        /// 17 returns 17. If the name is absent, it maps the name through the Adobe glyph list to a
        /// character code and then through RemoveDatabase. Returns 0 when there is no post table or
        /// neither lookup succeeds.
        /// </summary>
        internal override int OpenBookmark(string glyphName)
        {
            int glyphIndex = 0;
            if (font.PostTable != null)
            {
                glyphIndex = Array.IndexOf(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    int charCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (charCode != 0)
                    {
                        // RemoveDatabase returns an int; the ushort cast keeps only its low 16
                        // bits.
                        glyphIndex = (ushort)RemoveDatabase(charCode);
                    }
                }
            }
            return glyphIndex;
        }

        /// <summary>
        /// Normalizes the requested name and derives bold and italic from it. It then maps the name
        /// to an installed family through fontNames and reads that family's tables through GDI.
        /// </summary>
        [SecuritySafeCritical]
        internal void ExitStore(string fontName)
        {
            // When the name starts with the RebuildFunction(42022) string, only its first
            // character is dropped.
            if (fontName.StartsWith(ContextList.RebuildFunction(42022)))
            {
                fontName = fontName.Substring(1);
            }
            // Three lookup keys are taken from the full name before any trimming: the lower-cased
            // name, plus the lower-cased name with each of two strings removed.
            string lowerName = fontName.ToLower();
            string strippedName = lowerName.Replace(ContextList.RebuildFunction(36548), "");
            string compactName = lowerName.Replace(ContextList.RebuildFunction(42025), "");
            // Hyphens become commas so the cut below stops at either; for example, 'Name-Style'
            // becomes 'Name,Style' and then 'Name'. Bold and italic are detected on the whole name
            // before that cut.
            fontName = fontName.Replace('-', ',');
            bool bold = !(fontName.IndexOf(ContextList.RebuildFunction(36450)) == -1);
            bool italic = fontName.IndexOf(ContextList.RebuildFunction(43961)) != -1 || !(fontName.IndexOf(ContextList.RebuildFunction(43974)) == -1);
            int index = fontName.IndexOf(',');
            if (index != -1)
            {
                fontName = fontName.Substring(0, index);
            }
            // After the comma cut, everything up to and including the first '+' is dropped, so
            // 'ABCDEF+Name' becomes 'Name'.
            index = fontName.IndexOf('+');
            if (index != -1)
            {
                fontName = fontName.Substring(index + 1);
            }
            // Each suffix check removes a fixed count of characters from the end (2, 2, 6 and 4);
            // the last two checks also trim whitespace left behind.
            if (fontName.EndsWith(ContextList.RebuildFunction(43989)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(ContextList.RebuildFunction(43994)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(ContextList.RebuildFunction(43961)))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }
            if (fontName.EndsWith(ContextList.RebuildFunction(36450)))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }
            // Applies the same normalization the static constructor used for its keys: the
            // RebuildFunction(42025) string is removed and the result lower-cased.
            string baseName = fontName.Replace(ContextList.RebuildFunction(42025), "").ToLower();
            FontStyle style = FontStyle.Regular;
            if (bold)
            {
                style |= FontStyle.Bold;
            }
            if (italic)
            {
                style |= FontStyle.Italic;
            }
            // Keys are tried from the least to the most altered name, so a match on the full
            // lower-cased name wins over one on the trimmed family. A name left empty by trimming
            // takes a fixed default instead.
            if (fontName == "")
            {
                fontName = ContextList.RebuildFunction(43999);
            }
            else if (fontNames.ContainsKey(lowerName))
            {
                fontName = fontNames[lowerName];
            }
            else if (fontNames.ContainsKey(strippedName))
            {
                fontName = fontNames[strippedName];
            }
            else if (fontNames.ContainsKey(compactName))
            {
                fontName = fontNames[compactName];
            }
            else if (fontNames.ContainsKey(baseName))
            {
                fontName = fontNames[baseName];
            }
            else if (fontNames.ContainsKey(fontName.ToLower()))
            {
                fontName = fontNames[fontName.ToLower()];
            }
            else if (baseName.StartsWith(ContextList.RebuildFunction(44026)) || baseName.StartsWith(ContextList.RebuildFunction(44039)))
            {
                // This key is always present because the static constructor writes it as an alias,
                // so the indexer cannot throw here.
                fontName = fontNames[ContextList.RebuildFunction(44026)];
            }
            else
            {
                // Names that match nothing fall back to one fixed family.
                fontName = ContextList.RebuildFunction(42556);
            }
            // The 10-point GDI Font is disposed when the block ends, after the tables are loaded
            // and ReplaceQueue has run. Here ReplaceQueue is called without the head, hhea and
            // maxp checks the stream overload makes.
            using (Font gdiFont = new Font(fontName, 10f, style))
            {
                OtfGdiParser parser = new OtfGdiParser(gdiFont, new int[] { CmapTableTag, HeadTableTag, HheaTableTag, HmtxTableTag, MaxpTableTag, Os2TableTag,
        LocaTableTag, PostTableTag, HmtxTableTag, GlyfTableTag, CffTableTag });
                font = parser.LoadFont();
                ReplaceQueue();
            }
        }
    }
}
