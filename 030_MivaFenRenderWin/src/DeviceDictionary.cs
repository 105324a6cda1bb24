/*
 * Opens a font and copies its metrics into inherited fields, either from a raw font stream or from
 * an installed Windows font found by name. The static constructor builds one shared map from
 * lowercase lookup keys to installed family names, plus fixed alias entries. The string overload
 * of DeleteEmulator cleans the requested name, resolves it through that map and builds a GDI Font
 * with bold or italic style. It then loads the tables through OtfGdiParser and always calls
 * LoadMetrics. The stream overload parses tables with OtfStreamParser and returns OtfCffTable
 * bytes when that table exists, loading metrics only when head, hhea and maxp are all present.
 * Outlines, widths and name lookups read the font stored by whichever overload ran last.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using System.Globalization;
using System.IO;
using System.Threading;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Holds one loaded OtfFont at a time; each DeleteEmulator call replaces it, and RebuildConfig
    /// hands this instance to a new DialogDictionary for every glyph.
    /// </summary>
    internal class DeviceDictionary : DeviceResolver
    {
        /// <summary>
        /// Set only by the two DeleteEmulator overloads; the properties and lookups below read it
        /// without a null check, so one overload must run first.
        /// </summary>
        private MivaFen.Graphics.Fonts.Otf.OtfFont otfFont;
        /// <summary>
        /// Shared by all instances and filled once. Keys are lowercase with the JoinLine(42025)
        /// substring removed, and values are the family names that the Font constructor receives.
        /// </summary>
        static Dictionary<string, string> fontFamilyNames;
        internal DeviceDictionary()
        {
            activeVersion = TreeNodeSettings.reasonSet;
        }
        static DeviceDictionary()
        {
            // The thread cultures are saved and set to invariant so that ToLower on family names
            // does not depend on the thread's culture. The finally block restores both cultures
            // even if font enumeration throws.
            CultureInfo uiCulture = Thread.CurrentThread.CurrentUICulture;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            fontFamilyNames = new Dictionary<string, string>();
            try
            {
                Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                InstalledFontCollection installedFonts = new InstalledFontCollection();
                FontFamily[] families = installedFonts.Families;
                // Installed families go in first. Two families that reduce to the same key keep
                // the later one.
                for (int i = 0; i < families.Length; i++) fontFamilyNames[families[i].Name.Replace(MivaFen.Render.Win.ViewResolver.JoinLine(42025), "").ToLower()] = families[i].Name;
                // Fixed aliases are written after the installed families, so they overwrite an
                // installed family with the same key. Several keys share one target.
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44050)] = MivaFen.Render.Win.ViewResolver.JoinLine(44061);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44092)] = MivaFen.Render.Win.ViewResolver.JoinLine(44113);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44136)] = MivaFen.Render.Win.ViewResolver.JoinLine(44113);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44151)] = MivaFen.Render.Win.ViewResolver.JoinLine(42556);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44170)] = MivaFen.Render.Win.ViewResolver.JoinLine(44183);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44214)] = MivaFen.Render.Win.ViewResolver.JoinLine(44183);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44239)] = MivaFen.Render.Win.ViewResolver.JoinLine(44183);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44026)] = MivaFen.Render.Win.ViewResolver.JoinLine(44276);
                fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44039)] = MivaFen.Render.Win.ViewResolver.JoinLine(44276);
                // Unlike the aliases above, this entry is added only when no installed family
                // already produced the key.
                if (!fontFamilyNames.ContainsKey(MivaFen.Render.Win.ViewResolver.JoinLine(44295))) fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44295)] = MivaFen.Render.Win.ViewResolver.JoinLine(44314);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
        internal MivaFen.Graphics.Fonts.Otf.OtfFont SelectTextFile
        {
            get { return otfFont; }
        }
        /// <summary>
        /// Returns null when the font has no cmap table; otherwise the encoding records array of
        /// that table.
        /// </summary>
        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeployAssembly
        {
            get
            {
                if (otfFont.CmapTable == null)
                {
                    return null;
                }
                return otfFont.CmapTable.EncodingRecords;
            }
        }
        /// <summary>
        /// Reads one unsigned value at the current stream position and accepts the stream only when
        /// the value matches one of the six listed numbers. The stream is left past the bytes read,
        /// so a caller that parses afterwards must seek back.
        /// </summary>
        internal static bool ExtractXmlFile(Stream stream)
        {
            long version = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);
            if (version == 65536 || version == 1953784678 || version == 1330926671 || version == 1953658213 || version == 1954115633 || version == 131072) return true;
            return false;
        }
        internal byte[] DeleteEmulator(Stream stream, int fontIndex)
        {
            // Tags of the tables the parser loads; the last one is also the tag looked up for
            // OtfCffTable below.
            int[] tableTags = {
            1668112752,
            1751474532,
            1751672161,
            1752003704,
            1835104368,
            1330851634,
            1819239265,
            1886352244,
            1752003704,
            1735162214,
            1128678944
        };
            MivaFen.Graphics.Fonts.Otf.OtfStreamParser parser = new MivaFen.Graphics.Fonts.Otf.OtfStreamParser(stream, fontIndex, tableTags);
            otfFont = parser.LoadFont();
            // When that table is present, its raw bytes are returned and no metrics are loaded
            // from this font.
            MivaFen.Graphics.Fonts.Otf.OtfCffTable cffTable = otfFont.GetFontTable(1128678944) as OtfCffTable;
            if (cffTable != null) return cffTable.TableData;
            // Without all three tables, LoadMetrics is skipped and the inherited metric fields
            // keep their earlier values; null is returned either way.
            if (otfFont.HeadTable != null && otfFont.HheaTable != null && otfFont.MaxpTable != null) LoadMetrics();
            return null;
        }
        /// <summary>
        /// Needs maxp, head and hhea, which it dereferences unchecked. OS/2 and post are optional.
        /// </summary>
        private void LoadMetrics()
        {
            Show=otfFont.MaxpTable.NumGlyphs;
            OtfHeadTable head = otfFont.HeadTable;
            versionInstance = new BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);
            previousGenerator=head.UnitsPerEm;
            OtfHheaTable hhea = otfFont.HheaTable;
            valuesMap=hhea.Ascender;
            activeQuery=hhea.Descender;
            // Line height from hhea, before any fallback: ascender 800, descender -200, gap 90
            // gives 1090.
            ConnectAspect=(short)(valuesMap-activeQuery+hhea.LineGap);
            OtfOS2Table os2 = otfFont.Os2Table;
            // Used only when hhea gives both ascender and descender as zero. Typo values are tried
            // first, for example 800, -200 and gap 100 giving 1100. When both typo values are
            // zero, the win values are used instead: 900 and 300 give 900, -300 and 1200. Without
            // either branch, previousValues is not assigned here.
            if (valuesMap == 0 && activeQuery == 0 && os2 != null && (os2.STypoAscender!=0 || os2.STypoDescender!=0))
            {
                valuesMap=os2.STypoAscender;
                activeQuery=os2.STypoDescender;
                previousValues=(short)(valuesMap-activeQuery+os2.STypoLineGap);
            }
            else if (valuesMap == 0 && activeQuery == 0 && os2!=null)
            {
                valuesMap=(short)os2.UsWinAscent;
                activeQuery=(short)(-os2.UsWinDescent);
                previousValues=(short)(valuesMap-activeQuery);
            }
            nextReason=(short)hhea.AdvanceWidthMax;
            messagePosition=previousValues;
            OtfPostTable post=otfFont.PostTable;
            if (post != null)
            {
                // The underline is stored offset by half its thickness: position -100 and
                // thickness 50 give -125.
                sessionInstance=(short)(post.UnderlinePosition-post.UnderlineThickness/2);
                windowHeader=post.UnderlineThickness;
            }
            // Runs last, after every metric field above is set.
            ExitStore();
        }
        protected override MivaFen.Rendering.Core.Fonts.GlyphDefinition RebuildConfig(int glyphIndex, double fontSize, MivaFen.Rendering.Core.ExtensibleGraphicPath path)
        {
            DialogDictionary reader = new DialogDictionary(this);
            // When bit 4 of DisconnectFile.ListFile is clear and DisconnectFile.GeneratePackage is
            // false, glyph 0 is passed on as -1.
            if ((DisconnectFile.ListFile & 4) != 4 && glyphIndex == 0 && !DisconnectFile.GeneratePackage) glyphIndex = -1;
            return reader.SortTeltanex(glyphIndex, DisconnectFile.GeneratePackage, fontSize, path);
        }
        internal override int OpenBitmap(int glyphIndex)
        {
            // Returns -1 when there is no hmtx table or the index falls outside Widths. With three
            // widths, index 3 gives -1.
            int width = -1;
            OtfHmtxTable hmtx = otfFont.HmtxTable;
            if (hmtx != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtx.Widths.Length)
                {
                    width=hmtx.Widths[glyphIndex];
                }
            }
            return width;
        }
        internal override int GenerateDeployment(string glyphName)
        {
            int index = 0;
            if (otfFont.PostTable != null)
            {
                // The post table names are searched first. Index 0 is the result when the name is
                // missing and the Adobe glyph list gives code 0, or when there is no post table.
                index = Array.IndexOf<string>(otfFont.PostTable.GlyphNames, glyphName);
                if (index == -1)
                {
                    index = 0;
                    // A name missing from the post table is mapped to a character code, and that
                    // code to a glyph index through the inherited DisposeCommand.
                    int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                    {
                        index=(ushort)DisposeCommand(code);
                    }
                }
            }
            return index;
        }
        [System.Security.SecuritySafeCritical]
        internal void DeleteEmulator(string fontName)
        {
            // One leading marker is dropped first, so lowerName and its two reduced forms are
            // built without it.
            if (fontName.StartsWith(MivaFen.Render.Win.ViewResolver.JoinLine(42022)))
            {
                fontName = fontName.Substring(1);
            }
            string lowerName = fontName.ToLower();
            string reducedLowerName = lowerName.Replace(MivaFen.Render.Win.ViewResolver.JoinLine(36548), "");
            string compactLowerName = lowerName.Replace(MivaFen.Render.Win.ViewResolver.JoinLine(42025), "");
            // Hyphens become commas so that one comma cut removes everything after the first
            // hyphen. Bold and italic are detected before that cut, so a style word after the
            // hyphen still counts. Example: "AB+Foo-Bar" becomes "AB+Foo,Bar", then "AB+Foo", then
            // "Foo" after the '+' cut.
            fontName = fontName.Replace('-', ',');
            bool isBold = (fontName.IndexOf(MivaFen.Render.Win.ViewResolver.JoinLine(36450)) != -1);
            bool isItalic = (fontName.IndexOf(MivaFen.Render.Win.ViewResolver.JoinLine(43961)) != -1 || fontName.IndexOf(MivaFen.Render.Win.ViewResolver.JoinLine(43974)) != -1);
            int position = fontName.IndexOf(',');
            if (position != -1) fontName = fontName.Substring(0, position);
            position = fontName.IndexOf('+');
            if (position != -1) fontName = fontName.Substring(position + 1);
            if (fontName.EndsWith(MivaFen.Render.Win.ViewResolver.JoinLine(43989))) fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith(MivaFen.Render.Win.ViewResolver.JoinLine(43994))) fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith(MivaFen.Render.Win.ViewResolver.JoinLine(43961))) fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            if (fontName.EndsWith(MivaFen.Render.Win.ViewResolver.JoinLine(36450))) fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            string compactName = fontName.Replace(MivaFen.Render.Win.ViewResolver.JoinLine(42025), "").ToLower();
            FontStyle style = FontStyle.Regular;
            if (isBold) style |= FontStyle.Bold;
            if (isItalic) style |= FontStyle.Italic;
            // Keys are tried in order and the first hit wins: the whole lowered name, its two
            // reduced forms, the cleaned name and its lowercase. After that come the two prefix
            // checks, whose target key the static constructor always adds, and finally a fixed
            // default. An empty cleaned name goes straight to another default.
            if (fontName == "") fontName = MivaFen.Render.Win.ViewResolver.JoinLine(43999);
            else if (fontFamilyNames.ContainsKey(lowerName)) fontName = fontFamilyNames[lowerName];
            else if (fontFamilyNames.ContainsKey(reducedLowerName)) fontName = fontFamilyNames[reducedLowerName];
            else if (fontFamilyNames.ContainsKey(compactLowerName)) fontName = fontFamilyNames[compactLowerName];
            else if (fontFamilyNames.ContainsKey(compactName)) fontName = fontFamilyNames[compactName];
            else if (fontFamilyNames.ContainsKey(fontName.ToLower())) fontName = fontFamilyNames[fontName.ToLower()];
            else if (compactName.StartsWith(MivaFen.Render.Win.ViewResolver.JoinLine(44026)) || compactName.StartsWith(MivaFen.Render.Win.ViewResolver.JoinLine(44039))) fontName = fontFamilyNames[MivaFen.Render.Win.ViewResolver.JoinLine(44026)];
            else fontName = MivaFen.Render.Win.ViewResolver.JoinLine(42556);
            // The Font exists only while the parser reads its tables. LoadMetrics runs here
            // without the table checks of the stream overload, so the parser must return head,
            // hhea and maxp.
            using (Font font = new Font(fontName, 10f, style))
            {
                int[] tableTags = { 1668112752, 1751474532, 1751672161, 1752003704, 1835104368, 1330851634, 1819239265, 1886352244, 1752003704, 1735162214, 1128678944 };
                MivaFen.Graphics.Fonts.Otf.OtfGdiParser parser = new MivaFen.Graphics.Fonts.Otf.OtfGdiParser(font, tableTags);
                otfFont = parser.LoadFont();
                LoadMetrics();
            }
        }
    }
}
