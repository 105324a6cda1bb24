/*
 * Loads OpenType/TrueType data, either from a stream or by resolving a font name to an installed
 * Windows font through GDI. It turns the head, hhea, OS/2 and post tables into the metric fields
 * inherited from ImageType. A static constructor builds a map from lowercased installed family
 * names, plus fixed alias entries, to real family names. JoinPane(string) tries several normalized
 * forms of the requested name against that map. One of the JoinPane overloads must run before the
 * other members, since they all read otfFont.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Text;
using System.IO;
using System.Security;
using System.Security.Permissions;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal class SelectionSet : ImageType
    {
        #region Variables
        /// <summary>
        /// Parsed font tables; null until one of the JoinPane overloads runs, and replaced on each
        /// call.
        /// </summary>
        private OtfFont otfFont;
        /// <summary>
        /// Font list.
        /// </summary>
        private static Dictionary<string, string> installedFonts;
        #endregion Variables
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SelectionSet"/> class.
        /// </summary>
        internal SelectionSet()
        {
            // Every instance starts with the shared static GroupStack.namesList as its handler.
            currentHandler = GroupStack.namesList;
        }
        #endregion Constructors

        /// <summary>
        /// Runs once, before the first SelectionSet is used; the finally block puts back the
        /// caller's cultures even when font enumeration throws.
        /// </summary>
        static SelectionSet()
        {
            // Temporary setting the default culture to invariant to have consistent character storage of font names.
            var oldUiCulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
            var oldCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            installedFonts = new Dictionary<string, string>();
            try
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = System.Globalization.CultureInfo.InvariantCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                InstalledFontCollection ifc = new InstalledFontCollection();
                System.Drawing.FontFamily[] families = ifc.Families;
                for (int i = 0; i < families.Length; i++)
                {
                    // Each key is the family name with the string for 42025 removed, then
                    // lowercased; a later family that gives the same key overwrites the earlier
                    // one.
                    installedFonts[families[i].Name.Replace(AssemblyResolver.DeleteControl(42025), "").ToLower()] = families[i].Name;
                }
                // Set known mappings to installed font families.
                installedFonts[AssemblyResolver.DeleteControl(44050)] = AssemblyResolver.DeleteControl(44061);
                // Alias entries are written after the installed families, so they replace any
                // installed family with the same key; several aliases point to the same target
                // name.
                installedFonts[AssemblyResolver.DeleteControl(44092)] = AssemblyResolver.DeleteControl(44113);
                installedFonts[AssemblyResolver.DeleteControl(44136)] = AssemblyResolver.DeleteControl(44113);
                installedFonts[AssemblyResolver.DeleteControl(44151)] = AssemblyResolver.DeleteControl(42556);
                installedFonts[AssemblyResolver.DeleteControl(44170)] = AssemblyResolver.DeleteControl(44183);
                installedFonts[AssemblyResolver.DeleteControl(44214)] = AssemblyResolver.DeleteControl(44183);
                installedFonts[AssemblyResolver.DeleteControl(44239)] = AssemblyResolver.DeleteControl(44183);
                installedFonts[AssemblyResolver.DeleteControl(44026)] = AssemblyResolver.DeleteControl(44276);
                installedFonts[AssemblyResolver.DeleteControl(44039)] = AssemblyResolver.DeleteControl(44276);
                // This one alias is added only when no installed family has already produced that
                // key.
                if (!installedFonts.ContainsKey(AssemblyResolver.DeleteControl(44295)))
                {
                    installedFonts[AssemblyResolver.DeleteControl(44295)] = AssemblyResolver.DeleteControl(44314);
                }
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentUICulture = oldUiCulture;
                System.Threading.Thread.CurrentThread.CurrentCulture = oldCulture;
            }
        }

        #region Properties
        /// <summary>
        /// Font reader.
        /// </summary>
        internal OtfFont OrderLine
        {
            get
            {
                return otfFont;
            }
        }
        /// <summary>
        /// 'cmap' table mapping
        /// </summary>
        internal override OtfEncodingRecordTable[] UpdateConnection
        {
            get
            {
                // Returns null when the font has no cmap table; otfFont itself must already be
                // loaded.
                if (otfFont.CmapTable == null)
                {
                    return null;
                }
                return otfFont.CmapTable.EncodingRecords;
            }
        }
        #endregion Properties

        #region Methods

        internal static bool TestPane(Stream stream)
        {
            // Compares the 32-bit value read from the stream's current position with the known
            // font signatures below; the stream position is not restored here.
            long type = 0;
            type = PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (type == 0x00010000         //  true type (TrueType 1.0)
                || type == 0x74746366      //  'ttcf'
                || type == 0x4F54544F      //  'OTTO'
                || type == 0x74727565      //  'true'
                || type == 0x74797031      //  'typ1'
                || type == 0x00020000)     //  version 2.0
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Load font from stream.
        /// </summary>
        /// <param name="stream">Source stream.</param>
        /// <param name="offset">Stream offset of the font.</param>
        internal byte[] JoinPane(Stream stream, int offset)
        {
            // Table tags the parser is asked to load, each a four-character tag packed into an
            // int.
            int[] selectedTables = new int[] { 
                    0x636D6170,     //'cmap'
                    0x68656164,     //'head'
                    0x68686561,     //'hhea'
                    0x686D7478,     //'hmtx'
                    0x6D617870,     //'maxp'
                    0x4F532F32,     //'OS/2'
                    0x6C6F6361,     //'loca'
                    0x706F7374,     //'post'
                    0x686D7478,     //'hmtx'
                    0x676C7966,     //'glyf'
                    0x43464620      //'CFF '
                            };
            var parser = new OtfStreamParser(stream, offset, selectedTables);
            otfFont = parser.LoadFont();
            // A font with a 'CFF ' table returns that table's raw bytes and skips LoadMetrics, so
            // the metric fields stay unset for CFF data.
            OtfCffTable contextContentType = otfFont.GetFontTable(0x43464620) as OtfCffTable;
            if (contextContentType != null)
            {
                // cff font
                return contextContentType.TableData;
            }

            // Metrics need head, hhea and maxp; if any of them is missing, the method returns null
            // and the metrics are not loaded.
            if (otfFont.HeadTable != null)
            {
                if (otfFont.HheaTable != null && otfFont.MaxpTable != null)
                {
                    LoadMetrics();
                }
            }
            return null;
        }

        /// <summary>
        /// Get font metrics.
        /// </summary>
        private void LoadMetrics()
        {
            // Needs MaxpTable, HeadTable and HheaTable to be non-null; the stream overload checks
            // this first, but the name overload calls this method directly.
            SplitMemory = otfFont.MaxpTable.NumGlyphs;
            OtfHeadTable head = otfFont.HeadTable;
            reason = new BoundingBox(head.XMin, head.YMin, head.XMax, head.YMax);
            parentPath = head.UnitsPerEm;
            OtfHheaTable hhea = otfFont.HheaTable;
            queryMap = hhea.Ascender;
            nextCancel = hhea.Descender;
            // Line height from hhea is ascender minus descender plus line gap; for example,
            // ascender 800, descender -200 and gap 100 give 800 + 200 + 100 = 1100.
            FreeImage = (short)(queryMap - nextCancel + hhea.LineGap);

            OtfOS2Table os2 = otfFont.Os2Table;
            // The fallback is used only when hhea gives zero for both ascender and descender and
            // an OS/2 table exists. Typo values are tried first; otherwise the win values are
            // used, with usWinDescent negated because it is stored unsigned.
            if (queryMap == 0 && nextCancel == 0 && os2 != null)
            {
                if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                {
                    queryMap = os2.STypoAscender;
                    nextCancel = os2.STypoDescender;
                    categoryInitialized = (short)(queryMap - nextCancel + os2.STypoLineGap);
                }
                else
                {
                    queryMap = (short)os2.UsWinAscent;
                    nextCancel = (short)(-os2.UsWinDescent);
                    categoryInitialized = (short)(queryMap - nextCancel);
                }
            }

            nextVersion = (short)hhea.AdvanceWidthMax;
            // windowPosition takes categoryInitialized, which this method sets only in the OS/2
            // fallback; otherwise that field keeps its earlier value.
            windowPosition = categoryInitialized;

            OtfPostTable post = otfFont.PostTable;
            if (post != null)
            {
                // The underline position is moved down by half the thickness; for example,
                // position -100 and thickness 50 give -125.
                valuesDisposed = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                lastFont = post.UnderlineThickness;
            }
            LoadImage();
        }

        /// <summary>
        /// Builds the glyph for the char code specified; for non symbolic fonts code 0 is an undefined glyph.
        /// </summary>
        /// <param name="charCode">Char code to draw.</param>
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition GenerateTextFile(int charCode, double fontSize, ExtensibleGraphicPath path)
        {
            StubProvider draw = new StubProvider(this);
            // only for no symbol fonts
            if (!((ConnectDockingPane.ReduceCondition & DocumentPaneFlags.Symbolic) == DocumentPaneFlags.Symbolic))
            {
                // Code 0 becomes the undefined glyph only when the Symbolic flag is clear and
                // UncheckResource is false; in every other case 0 is drawn as given.
                if (charCode == 0)
                {
                    if (!ConnectDockingPane.UncheckResource)
                    {
                        // it's undefined glyph
                        charCode = -1;
                    }
                }
            }
            return draw.SelectConnection(charCode, ConnectDockingPane.UncheckResource, fontSize, path);
        }

        /// <summary>
        /// Gets the advance width of the glyph.
        /// </summary>
        /// <param name="glyphIndex">glyph index</param>
        /// <returns>advance width in font units, or -1 if unknown</returns>
        internal override int SortCommand(int glyphIndex)
        {
            // -1 means unknown: either there is no hmtx table or the index falls outside
            // 0..Widths.Length-1, such as index 300 in a 256-entry table.
            int width = -1;
            var hmtx = otfFont.HmtxTable;
            if (hmtx != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtx.Widths.Length)
                {
                    width = hmtx.Widths[glyphIndex];
                }
            }
            return width;
        }
        internal override int ChangeEmulator(string glyphName)
        {
            int result = 0;
            if (otfFont.PostTable != null)
            {
                // The glyph index is the name's position in the post table's name list, so a name
                // at position 5 gives glyph 5.
                result = Array.IndexOf(otfFont.PostTable.GlyphNames, glyphName);
                if (result == -1)
                {
                    // test if it is unicode
                    result = 0;
                    // Names not in that list fall back to the Adobe glyph list. A nonzero Unicode
                    // value is mapped to a glyph through ResolveForm and cut to 16 bits; otherwise
                    // the result stays 0.
                    int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (unicode != 0)
                    {
                        result = (ushort)ResolveForm(unicode);
                    }
                }
            }
            // 0 is also returned when the font has no post table.
            return result;
        }
        [SecuritySafeCritical]
        internal void JoinPane(string fontName)
        {
            // catch standart fonts names
            if (fontName.StartsWith(AssemblyResolver.DeleteControl(42022)))
            {
                // A leading match of the resolved prefix is dropped once, before any other
                // normalization.
                fontName = fontName.Substring(1);
            }
            // Three lowercase forms are taken before hyphens, subset prefixes and style suffixes
            // are stripped: the name as given, the name without the string for 36548, and the name
            // without the string for 42025.
            string lowerFontName = fontName.ToLower();
            string lowerSpacedFontName = lowerFontName.Replace(AssemblyResolver.DeleteControl(36548), "");
            string lowerFontNameMinusPart = lowerFontName.Replace(AssemblyResolver.DeleteControl(42025), "");
            // Hyphens become commas so that everything after the first hyphen or comma is cut off
            // below; bold and italic are detected before that cut.
            fontName = fontName.Replace('-', ',');
            bool bold = fontName.IndexOf(AssemblyResolver.DeleteControl(36450)) != -1;
            bool italic = fontName.IndexOf(AssemblyResolver.DeleteControl(43961)) != -1 || fontName.IndexOf(AssemblyResolver.DeleteControl(43974)) != -1;
            int index = fontName.IndexOf(',');
            if (index != -1)
            {
                fontName = fontName.Substring(0, index);
            }
            // Everything up to and including the first '+' is dropped, so ABCDEF+Name becomes
            // Name.
            index = fontName.IndexOf('+');
            if (index != -1)
            {
                fontName = fontName.Substring(index + 1);
            }
            // Suffixes are stripped in a fixed order, each at most once, by fixed character counts
            // of 2, 2, 6 and 4.
            if (fontName.EndsWith(AssemblyResolver.DeleteControl(43989)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(AssemblyResolver.DeleteControl(43994)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(AssemblyResolver.DeleteControl(43961)))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }
            if (fontName.EndsWith(AssemblyResolver.DeleteControl(36450)))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }
            string fontPartNameMinus = fontName.Replace(AssemblyResolver.DeleteControl(42025), "").ToLower();

            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            if (bold)
            {
                fontStyle |= System.Drawing.FontStyle.Bold;
            }

            if (italic)
            {
                fontStyle |= System.Drawing.FontStyle.Italic;
            }

            // An empty name gets a default; otherwise the original, spaceless, part-stripped and
            // stripped forms are tried in turn, and the first key found wins.
            if (fontName == "")
            {
                fontName = AssemblyResolver.DeleteControl(43999);
            }
            else if (installedFonts.ContainsKey(lowerFontName))
            {
                // Try to match to the original name.
                fontName = installedFonts[lowerFontName];
            }
            else if (installedFonts.ContainsKey(lowerSpacedFontName))
            {
                // Try to match to the name without spaces.
                fontName = installedFonts[lowerSpacedFontName];
            }
            else if (installedFonts.ContainsKey(lowerFontNameMinusPart))
            {
                // Try to match to the name without font parts.
                fontName = installedFonts[lowerFontNameMinusPart];
            }
            else if (installedFonts.ContainsKey(fontPartNameMinus))
            {
                // Try to match to the name without spaces and font parts derived from the original name.
                fontName = installedFonts[fontPartNameMinus];
            }
            else if (installedFonts.ContainsKey(fontName.ToLower()))
            {
                // Try to match to the stripped name in lower case.
                fontName = installedFonts[fontName.ToLower()];
            }
            else if (fontPartNameMinus.StartsWith(AssemblyResolver.DeleteControl(44026)) || fontPartNameMinus.StartsWith(AssemblyResolver.DeleteControl(44039)))
            {
                // The alias map is indexed directly; the key is always present because the static
                // constructor adds it without a condition.
                fontName = installedFonts[AssemblyResolver.DeleteControl(44026)];
            }
            else
            {
                // Only when we have not named a possibly matching font before.
                fontName = AssemblyResolver.DeleteControl(42556);
            }

            // The 10-point size and the detected style only choose the face; tables are read
            // through the GDI font, which is disposed once LoadFont has returned.
            using (System.Drawing.Font gdiFont = new System.Drawing.Font(fontName, 10, fontStyle))
            {
                OtfGdiParser parser = new OtfGdiParser(gdiFont, new int[]{
                    0x636D6170,     //'cmap'
                    0x68656164,     //'head'
                    0x68686561,     //'hhea'
                    0x686D7478,     //'hmtx'
                    0x6D617870,     //'maxp'
                    0x4F532F32,     //'OS/2'
                    0x6C6F6361,     //'loca'
                    0x706F7374,     //'post'
                    0x686D7478,     //'hmtx'
                    0x676C7966,     //'glyf'
                    0x43464620      //'CFF '
                    });
                otfFont = parser.LoadFont();
                // LoadMetrics runs without conditions here, unlike the stream overload, which
                // returns early for CFF data and checks the required tables first.
                LoadMetrics();
            }
        }
        #endregion Methods
    }
}
