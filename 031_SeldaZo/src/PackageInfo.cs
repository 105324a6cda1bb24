/*
 * Resolves a font for rendering and reads its metrics and glyph data. A requested name is
 * normalized, mapped through a static table built from the installed WPF system font families plus
 * fixed entries, and opened as a WPF GlyphTypeface. Its font stream is parsed into the OtfFont
 * held in nodeInstance. For fonts without a CFF table, LoadMetrics copies head, hhea, OS/2 and
 * post values into inherited fields. Glyph outlines are delegated to a new PageResolver per
 * request, and width and name lookups read the hmtx and post tables of the same loaded font.
 */
using System.IO;
using System;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Services;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows;

namespace SeldaZo
{
    internal class PackageInfo : MethodManager
    {
        /// <summary>
        /// The parsed font, null until a TestDialog overload has loaded a stream. CopyDomain,
        /// ShowCondition, SortPane and LoadMetrics dereference it, so a font must be loaded before
        /// they are called.
        /// </summary>
        OtfFont nodeInstance;

        /// <summary>
        /// Maps a lower-cased key to a family name passed to the WPF FontFamily constructor. It is
        /// filled once by the static constructor and only read afterwards.
        /// </summary>
        private static Dictionary<string, string> categoryEnabled;

        internal PackageInfo()
        {
            categoryMap = ToolboxInfo.activeColor;
        }

        static PackageInfo()
        {
            categoryEnabled = new Dictionary<string, string>();
            // Each installed family is keyed by its Source, lower-cased and with one fixed
            // substring removed, so keys built the same way from a requested name can match it.
            // Two families giving the same key leave the one enumerated last.
            foreach (FontFamily fontFamily in Fonts.SystemFontFamilies)
            {
                categoryEnabled[fontFamily.Source.Replace(Network.RemoveMethod(43642), "").ToLower()] = fontFamily.Source;
            }

            // The fixed entries are written after the enumeration, so they replace any installed
            // family that produced the same key.
            categoryEnabled[Network.RemoveMethod(45643)] = Network.RemoveMethod(45654);
            categoryEnabled[Network.RemoveMethod(45685)] = Network.RemoveMethod(45706);
            categoryEnabled[Network.RemoveMethod(45729)] = Network.RemoveMethod(45706);
            categoryEnabled[Network.RemoveMethod(45744)] = Network.RemoveMethod(44173);

            // Unlike the entries above, this one is added only when no installed family already
            // produced the key, so an installed family takes precedence here.
            if (!categoryEnabled.ContainsKey(Network.RemoveMethod(45763)))
            {
                categoryEnabled[Network.RemoveMethod(45763)] = Network.RemoveMethod(45782);
            }
        }

        internal OtfFont SortDomain
        {
            get
            {
                return nodeInstance;
            }
        }

        internal override OtfEncodingRecordTable[] CopyDomain
        {
            get
            {
                // Returns null rather than an empty array when the font has no cmap table.
                if (nodeInstance.CmapTable == null)
                {
                    return null;
                }

                return nodeInstance.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Reads an unsigned 32-bit value at the stream's current position and accepts the sfnt
        /// version tags listed below, plus 0x00020000. The read advances the stream, so a caller
        /// that parses the font afterwards has to reposition it.
        /// </summary>
        internal static bool RebuildMethod(System.IO.Stream stream)
        {
            var block = new byte[8];

            long version = PdfNumberReader.ReadUInt(stream, block);

            // 1.0, 'ttcf', 'OTTO', 'true', 'typ1'
            if (version != 0x00010000 && version != 0x74746366 && version != 0x4F54544F &&
                version != 0x74727565 && version != 0x74797031)
            {
                // 2.0
                return version == 0x00020000;
            }

            return true;
        }

        /// <summary>
        /// Parses the stream into nodeInstance and returns the raw CFF table bytes when the font
        /// has one. Otherwise it loads TrueType metrics and returns null, so the metric fields are
        /// refreshed only on the non-CFF path.
        /// </summary>
        internal byte[] TestDialog(System.IO.Stream stream, int fontIndex)
        {
            // Each tag is a four-character table name packed big-endian into an int, as the
            // trailing comments give. Only these tables are requested from the parser, and
            // fontIndex is passed to it unchanged.
            int[] tables =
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

            OtfStreamParser parser = new OtfStreamParser(stream, fontIndex, tables);

            // The loaded font replaces any earlier one before the CFF check, so it changes even
            // when CFF bytes are returned.
            this.nodeInstance = parser.LoadFont();

            var b = this.nodeInstance.GetFontTable(0x43464620) as OtfCffTable;

            if (b != null)
            {
                return b.TableData;
            }

            LoadMetrics();

            return null;
        }

        /// <summary>
        /// Copies font-wide metrics from head, hhea, OS/2 and post into the inherited fields, then
        /// calls CloseSelection once they are all set.
        /// </summary>
        private void LoadMetrics()
        {
            AllocateAction = this.nodeInstance.MaxpTable.NumGlyphs;

            var head = nodeInstance.HeadTable;

            lastValues = new MivaFen.Rendering.Core.BoundingBox((int)head.XMin, (int)head.YMin, (int)head.XMax, (int)head.YMax);

            sessionLength = head.UnitsPerEm;

            var hhea = nodeInstance.HheaTable;

            childFilter = hhea.Ascender;
            previousLine = hhea.Descender;
            // Line height in font units is ascender minus descender plus line gap: ascender 800,
            // descender -200 and gap 90 give 1090.
            NavigateProject = (short)(childFilter - previousLine + hhea.LineGap);

            var os2 = nodeInstance.Os2Table;

            // OS/2 values are used only when hhea gives both ascender and descender as zero. Typo
            // metrics are preferred unless both of them are zero as well, in which case the win
            // metrics are used.
            if (childFilter == 0 && previousLine == 0 && os2 != null)
            {
                if (os2.STypoAscender != 0 || os2.STypoDescender != 0)
                {
                    childFilter = os2.STypoAscender;
                    previousLine = os2.STypoDescender;

                    generatorSet = (short)(childFilter - previousLine + os2.STypoLineGap);
                }
                else
                {
                    childFilter = (short)os2.UsWinAscent;
                    // usWinDescent is a positive distance, so it is negated to match the hhea sign
                    // convention. Win ascent 900 and descent 250 give -250 and a line height of
                    // 1150.
                    previousLine = (short)(-os2.UsWinDescent);
                    generatorSet = (short)(childFilter - previousLine);
                }
            }

            lastLog = (short)hhea.AdvanceWidthMax;

            // This method assigns generatorSet only in the OS/2 fallback above, so otherwise this
            // copies whatever value the field already holds.
            sessionCollection = generatorSet;

            var post = nodeInstance.PostTable;

            if (post != null)
            {
                // Position minus half the thickness: position -100 with thickness 50 gives -125.
                previousNode = (short)(post.UnderlinePosition - (post.UnderlineThickness / 2));
                uriToken = post.UnderlineThickness;
            }

            CloseSelection();
        }

        /// <summary>
        /// Builds one glyph outline through a fresh PageResolver. Glyph 0 is passed on as -1 unless
        /// the bit with value 4 is set in AddSelection.RegisterPlugin or AddSelection.ClearPath is
        /// true.
        /// </summary>
        protected override GlyphDefinition AttachBuilder(int glyphIndex, double width, ExtensibleGraphicPath path)
        {
            PageResolver cache = new PageResolver(this);

            if (((int)AddSelection.RegisterPlugin & 4) != 4 && glyphIndex == 0 && !AddSelection.ClearPath)
            {
                glyphIndex = -1;
            }

            return cache.QuoteTeltanex(glyphIndex, AddSelection.ClearPath, width, path);
        }

        /// <summary>
        /// Returns the glyph's advance width from hmtx. It returns -1 when the table is missing,
        /// the index is negative, or the index is past the end of the widths array.
        /// </summary>
        internal override int ShowCondition(int glyphIndex)
        {
            int width = -1;

            var hmtxTable = nodeInstance.HmtxTable;

            if (hmtxTable != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[glyphIndex];
                }
            }

            return width;
        }

        /// <summary>
        /// Resolves a glyph name to an index, first by its position in the post table's name list
        /// and then through the Adobe glyph list to a code passed to IncreaseView. The result is 0
        /// when there is no post table or neither lookup finds the name.
        /// </summary>
        internal override int SortPane(string glyphName)
        {
            int glyphIndex = 0;

            if (nodeInstance.PostTable != null)
            {
                glyphIndex = Array.IndexOf(nodeInstance.PostTable.GlyphNames, glyphName);

                if (glyphIndex == -1)
                {
                    glyphIndex = 0;

                    int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                    // A code of 0 from the glyph list counts as not found, leaving index 0.
                    if (unicode != 0)
                    {
                        glyphIndex = (UInt16)IncreaseView(unicode);
                    }
                }
            }

            return glyphIndex;
        }

        /// <summary>
        /// Finds an installed font for a name and loads it through the stream overload with face
        /// index 0. When WPF cannot give a glyph typeface for the mapped family, it falls back to
        /// the default family. If neither succeeds, nodeInstance is left as it was.
        /// </summary>
        internal void TestDialog(string fontName)
        {
            if (fontName.StartsWith(Network.RemoveMethod(1)))
            {
                fontName = fontName.Substring(1);
            }

            // Three lookup keys are taken from the name before any stripping: the lower-cased name
            // and two variants, each with a different fixed substring removed.
            string lower = fontName.ToLower();
            string family0 = lower.Replace(Network.RemoveMethod(38364), "");
            string family1 = lower.Replace(Network.RemoveMethod(43642), "");

            // common naming options
            fontName = fontName.Replace('-', ',');

            // Style detection runs on the whole name before it is cut at the first comma, so style
            // words that followed a hyphen still count.
            bool bold = fontName.IndexOf(Network.RemoveMethod(38266)) != -1;
            bool italic = fontName.IndexOf(Network.RemoveMethod(45578)) != -1 || fontName.IndexOf(Network.RemoveMethod(45591)) != -1;

            // take family name portion before first comma
            int comma = fontName.IndexOf(',');
            if (comma != -1)
            {
                fontName = fontName.Substring(0, comma);
            }

            // strip subset prefix
            comma = fontName.IndexOf('+');
            if (comma != -1)
            {
                // Everything up to and including the first plus sign is dropped, so "ABCDEF+Name"
                // leaves "Name".
                fontName = fontName.Substring(comma + 1);
            }

            // Each of two fixed endings drops the name's last two characters, at most once each
            // and in this order.
            if (fontName.EndsWith(Network.RemoveMethod(45606)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            if (fontName.EndsWith(Network.RemoveMethod(45611)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            // strip italic naming
            if (fontName.EndsWith(Network.RemoveMethod(45578)))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }

            // strip bold naming
            if (fontName.EndsWith(Network.RemoveMethod(38266)))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }

            // The final key is the stripped name with the same substring removed as for family1.
            string family = fontName.Replace(Network.RemoveMethod(43642), "").ToLower();

            // mapping table overrides
            if (fontName == "")
            {
                // An empty stripped name maps to a fixed family without consulting the table.
                fontName = Network.RemoveMethod(45616);
            }
            else if (categoryEnabled.ContainsKey(lower))
            {
                // Keys are tried from the least stripped to the most stripped, and the first hit
                // wins.
                fontName = categoryEnabled[lower];
            }
            else if (categoryEnabled.ContainsKey(family0))
            {
                fontName = categoryEnabled[family0];
            }
            else if (categoryEnabled.ContainsKey(family1))
            {
                fontName = categoryEnabled[family1];
            }
            else if (categoryEnabled.ContainsKey(family))
            {
                fontName = categoryEnabled[family];
            }
            else if (categoryEnabled.ContainsKey(fontName.ToLower()))
            {
                // based in font name
                fontName = categoryEnabled[fontName.ToLower()];
            }
            else
            {
                // font name not found, load the default family
                fontName = Network.RemoveMethod(44173);
            }

            // load specified family
            FontFamily f = new FontFamily(fontName);

            // Style and weight come from the flags computed on the unstripped name, and stretch is
            // always Medium.
            var style = italic ? FontStyles.Italic : FontStyles.Normal;
            var weight = bold ? FontWeights.Bold : FontWeights.Normal;

            Typeface typeface = new Typeface(
                f,
                style,
                weight,
                FontStretches.Medium);

            GlyphTypeface gtf;

            // TryGetGlyphTypeface returns false when WPF cannot match a font file for this
            // typeface. Otherwise its font stream is parsed with face index 0.
            if (typeface.TryGetGlyphTypeface(out gtf))
            {
                var file = gtf.GetFontStream();

                var content = this.TestDialog(file, 0);

                file.Close();
                file = null;
            }
            else
            {
                // fall back to the default family
                Typeface def = new Typeface(
                    new FontFamily(Network.RemoveMethod(44173)),
                    style,
                    weight,
                    FontStretches.Medium);

                if (def.TryGetGlyphTypeface(out gtf))
                {
                    // The using block disposes the stream even when parsing throws.
                    using (System.IO.Stream file = gtf.GetFontStream())
                    {
                        TestDialog(file, 0);
                        file.Close();
                    }
                }
            }
        }
    }    
}
