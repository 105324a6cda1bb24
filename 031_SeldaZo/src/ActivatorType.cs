/*
 * Loads an OpenType or TrueType font and fills the inherited line-setting metrics from its tables.
 * It can also map a PDF-style font name to an installed WPF font family and load that family's
 * font stream. The static constructor builds a lowercase lookup of system family names plus fixed
 * aliases. ReplaceDomain(string) normalizes the name, picks a family (falling back to Arial) and
 * passes the family's GlyphTypeface stream to ReplaceDomain(Stream, int). That overload parses the
 * tables into fontFile, returns raw CFF bytes when a CFF table exists, and otherwise derives
 * metrics through InitializeMetrics. The loaded fontFile then backs the overrides for cmap
 * records, glyph widths, glyph-name lookup and glyph outlines.
 */
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace SeldaZo
{
    internal class ActivatorType : LineSettings
    {
        private MivaFen.Graphics.Fonts.Otf.OtfFont fontFile;
        /// <summary>
        /// Keyed by family Source lowercased with '#' removed; the value is the unmodified Source,
        /// which is what gets passed to the FontFamily constructor.
        /// </summary>
        private static Dictionary<string, string> systemFonts;

        internal ActivatorType()
        {
            captionCount = LineManager.urlList;
        }

        static ActivatorType()
        {
            systemFonts = new Dictionary<string, string>();
            foreach (var family in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                // Two families that normalize to the same key overwrite each other, so the last
                // one enumerated wins.
                systemFonts[family.Source.Replace("#", "").ToLower()] = family.Source;
            }
            // These fixed entries are written after enumeration, so they replace any installed
            // family that produced the same key.
            systemFonts["casten_script__f"] = "Casten_Script_Fill";
            systemFonts["segoeuisymbol"] = "Wingdings"; // forced
            systemFonts["wingdings"] = "Wingdings";
            systemFonts[NodeResolver.TestPartition(45744)] = "Arial";

            // Unlike the entries above, this alias is added only when no installed family already
            // produced the key, so an installed font takes precedence.
            if (!systemFonts.ContainsKey("caslon_4540s_rg_ot"))
            {
                systemFonts["caslon_4540s_rg_ot"] = "Caslon 540 OpenType";
            }
        }

        /// <summary>
        /// Null on a new instance until one of the ReplaceDomain overloads has loaded a font.
        /// </summary>
        internal MivaFen.Graphics.Fonts.Otf.OtfFont NavigateComponent
        {
            get
            {
                return fontFile;
            }
        }

        internal override MivaFen.Graphics.Fonts.Otf.OtfEncodingRecordTable[] DeleteDirectory
        {
            get
            {
                // Needs fontFile to be loaded first; a font without a cmap table yields null
                // rather than an empty array.
                return fontFile.CmapTable == null ? null : fontFile.CmapTable.EncodingRecords;
            }
        }

        internal static bool DeleteWindow(System.IO.Stream stream)
        {
            // The value is accepted if it equals 0x00010000 or 0x00020000, or the four-character
            // tags 'ttcf', 'OTTO', 'true' or 'typ1' packed big-endian; anything else returns
            // false.
            long header = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);

            // Expected OTF header versions.
            return header == 65536 ||
                (header == ((byte)'t' << 24 | (byte)'t' << 16 | (byte)'c' << 8 | (byte)'f')) ||
                (header == ((byte)'O' << 24 | (byte)'T' << 16 | (byte)'T' << 8 | (byte)'O')) ||
                (header == ((byte)'t' << 24 | (byte)'r' << 16 | (byte)'u' << 8 | (byte)'e')) ||
                (header == ((byte)'t' << 24 | (byte)'y' << 16 | (byte)'p' << 8 | (byte)'1')) ||
                (header == 131072);
        }

        internal byte[] ReplaceDomain(System.IO.Stream fontStream, int fontIndex)
        {
            // Each tag packs four ASCII characters big-endian, e.g. 'cmap' = 0x636D6170 =
            // 1668112752. This list is handed to the parser as the tables to read.
            int[] tableTags =
            {
                1668112752,     // cmap
                1751474532,     // head
                1751672161,     // hhea
                1752003704,     // hmtx
                1835104368,     // maxp
                1330851634,     // OS/2
                1819239265,     // loca
                1886352244,     // post
                1752003704,     // hmtx
                1735162214,     // glyf
                1128678944      // CFF
            };
            MivaFen.Graphics.Fonts.Otf.OtfStreamParser sfntFileReader = new MivaFen.Graphics.Fonts.Otf.OtfStreamParser(fontStream, fontIndex, tableTags);

            // Replaces any previously loaded font; every override below reads from this field.
            fontFile = ((MivaFen.Graphics.Fonts.Otf.OtfParser)sfntFileReader).LoadFont();

            MivaFen.Graphics.Fonts.Otf.OtfCffTable cffTable = fontFile.GetFontTable(1128678944) as MivaFen.Graphics.Fonts.Otf.OtfCffTable;

            // For CFF-outline fonts the raw table bytes are returned and InitializeMetrics is
            // skipped, so the inherited metric fields are left as they were.
            if (cffTable != null)
            {
                return cffTable.TableData;
            }
            else
            {
                // Metrics are derived only when head, hhea and maxp are all present; otherwise the
                // method also returns null without touching the metrics.
                if (fontFile.HeadTable != null && fontFile.HheaTable != null && fontFile.MaxpTable != null)
                {
                    InitializeMetrics();
                }
            }

            return null;
        }

        /// <summary>
        /// Copies the glyph count from maxp and the bounding box and units-per-em from head. It
        /// then derives ascent, descent and line height from hhea, falling back to OS/2 values.
        /// Underline values come from post, and TestQueue runs after every field has been assigned.
        /// </summary>
        private void InitializeMetrics()
        {
            ExitConnection = fontFile.MaxpTable.NumGlyphs;

            MivaFen.Graphics.Fonts.Otf.OtfHeadTable headTable = fontFile.HeadTable;
            childQuery = new MivaFen.Rendering.Core.BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            parentReason = headTable.UnitsPerEm;

            MivaFen.Graphics.Fonts.Otf.OtfHheaTable hheaTable = fontFile.HheaTable;
            timerEnabled = hheaTable.Ascender;
            valuesEnabled = hheaTable.Descender;
            // The hhea descender is normally negative, so the difference adds both extents. For
            // example, ascender 1854, descender -434 and line gap 67 give 1854 + 434 + 67 = 2355.
            GenerateOptions = (short)(timerEnabled - valuesEnabled + hheaTable.LineGap);

            MivaFen.Graphics.Fonts.Otf.OtfOS2Table os2Table = fontFile.Os2Table;

            // hhea table and OS/2 table may contain 0 as ascender and descender.
            // So check for both the values to be zero before going futher. Otherwise
            // use the value from hhea table.

            if (timerEnabled == 0 && valuesEnabled == 0 && os2Table != null)
            {
                // Typo values are used when either of them is nonzero. Otherwise the win values
                // are used, with the descent negated because usWinDescent is stored as a positive
                // number. For example, win ascent 1900 and descent 500 give 1900, -500 and a
                // height of 2400.
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    timerEnabled = os2Table.STypoAscender;
                    valuesEnabled = os2Table.STypoDescender;
                    syncObject = (short)(timerEnabled - valuesEnabled + os2Table.STypoLineGap);
                }
                else
                {
                    timerEnabled = (short)os2Table.UsWinAscent;
                    valuesEnabled = (short)-os2Table.UsWinDescent;
                    syncObject = (short)(timerEnabled - valuesEnabled);
                }
            }

            uriHandle = (short)hheaTable.AdvanceWidthMax;
            // syncObject is assigned only in the OS/2 branches above; when hhea supplies nonzero
            // values it keeps whatever value it already held.
            optionsCollection = syncObject;

            MivaFen.Graphics.Fonts.Otf.OtfPostTable postTable = fontFile.PostTable;
            if (postTable != null)
            {
                // Moves the position down by half the thickness. For example, position -100 and
                // thickness 50 give -100 - 25 = -125.
                namesCollection = (short)(postTable.UnderlinePosition - (postTable.UnderlineThickness / 2));
                nextWindow = postTable.UnderlineThickness;
            }

            TestQueue();
        }

        protected override GlyphDefinition Unregister(int charCode, double fontSize, ExtensibleGraphicPath path)
        {
            ReferenceStack v15Core = new ReferenceStack(this);

            // When bit 4 of the flags is clear, code 0 is kept only if ClearTeltanex is set;
            // otherwise it becomes -1.
            if ((CleanDirectory.ToggleSelection & 4) != 4 &&
                charCode == 0)
            {
                charCode = CleanDirectory.ClearTeltanex ? charCode : -1;
            }

            // The possibly adjusted code, the ClearTeltanex flag, the size and the caller's path
            // go to ReferenceStack.NavigateForm, which builds the glyph from this font.
            return v15Core.NavigateForm(charCode, CleanDirectory.ClearTeltanex, fontSize, path);
        }

        /// <summary>
        /// Returns the hmtx advance width for a glyph index, or -1 when there is no hmtx table or
        /// the index is outside Widths. With 300 widths, index 299 is valid and index 300 gives -1.
        /// </summary>
        internal override int BuildImage(int glyphIndex)
        {
            int value = -1;

            OtfHmtxTable hmtxTable = fontFile.HmtxTable;

            if (hmtxTable != null && glyphIndex >= 0)
            {
                if (glyphIndex < hmtxTable.Widths.Length)
                {
                    value = hmtxTable.Widths[glyphIndex];
                }
            }

            return value;
        }

        /// <summary>
        /// Tries an exact match in the post table's glyph names first. If that fails, it converts
        /// the name to a code through the Adobe Glyph List and maps that code through
        /// RemoveFunction. The result is 0 (.notdef) when there is no post table or neither lookup
        /// succeeds.
        /// </summary>
        internal override int AllocateForm(string glyphName)
        {
            int value = 0;

            if (fontFile.PostTable != null)
            {
                value = Array.IndexOf(fontFile.PostTable.GlyphNames, glyphName);

                if (value == -1)
                {
                    value = 0; // .Notdef

                    int code = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (code != 0)
                    {
                        // The ushort cast keeps only the low 16 bits of the mapped value.
                        value = (ushort)RemoveFunction(code);
                    }
                }
            }

            return value;
        }

        /// <summary>
        /// Bold and italic are detected on the full name before it is cut down. The candidate keys
        /// are then tried in order: the full lowercase name, the name without "wingdings", the name
        /// without '#', and the trimmed base name. For example, "/ABCDEF+Arial-BoldMT" becomes
        /// "Arial" with bold set and resolves through the "arial" key if that family is installed.
        /// </summary>
        internal void ReplaceDomain(string fontName)
        {
            if (fontName.StartsWith("/"))
                fontName = fontName.Substring(1);
            string lFace = fontName.ToLower();
            string lwFace = lFace.Replace("wingdings", "");
            string lpFace = lFace.Replace("#", "");

            // Turning hyphens into commas lets the single comma cut below drop the style suffix,
            // and the '+' cut then drops a subset prefix.
            fontName = fontName.Replace('-', ',');
            bool bold = fontName.IndexOf("Bold") != -1;
            bool italic = fontName.IndexOf("Italic") != -1 || fontName.IndexOf("Oblique") != -1;
            int pos = fontName.IndexOf(',');
            if (pos != -1)
                fontName = fontName.Substring(0, pos);
            pos = fontName.IndexOf('+');
            if (pos != -1)
                fontName = fontName.Substring(pos + 1);
            // Handles suffixes written without a hyphen, e.g. "TimesNewRomanBd" becomes
            // "TimesNewRoman".
            if (fontName.EndsWith("Bd"))
                fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith("Mt"))
                fontName = fontName.Remove(fontName.Length - 2, 2);
            if (fontName.EndsWith("Italic"))
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            if (fontName.EndsWith("Bold"))
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            string dFace = fontName.Replace("#", "").ToLower();

            // A name that strips down to nothing, such as "/+", falls back to Arial.
            if (fontName == "")
            {
                fontName = "Arial";
            }
            else if (systemFonts.ContainsKey(lFace))
            {
                fontName = systemFonts[lFace];
            }
            else if (systemFonts.ContainsKey(lwFace))
            {
                fontName = systemFonts[lwFace];
            }
            else if (systemFonts.ContainsKey(lpFace))
            {
                fontName = systemFonts[lpFace];
            }
            else if (systemFonts.ContainsKey(dFace))
            {
                fontName = systemFonts[dFace];
            }
            else if (systemFonts.ContainsKey(fontName.ToLower()))
            {
                fontName = systemFonts[fontName.ToLower()];
            }
            else
            {
                fontName = "Arial";
            }

            System.Windows.Media.FontFamily ff = new System.Windows.Media.FontFamily(fontName);

            System.Windows.FontStyle usedItalic = italic ? FontStyles.Italic : FontStyles.Normal;
            System.Windows.FontWeight usedBold = bold ? FontWeights.Bold : FontWeights.Normal;

            System.Windows.Media.Typeface ftype;
            // Try to find specific font
            ftype = new System.Windows.Media.Typeface(ff, usedItalic, usedBold, System.Windows.FontStretches.Medium);
            System.Windows.Media.GlyphTypeface gt;

            // If the chosen family has no glyph typeface for this style, the same style is retried
            // with Arial. If that also fails, nothing is loaded and fontFile keeps its previous
            // value.
            if (ftype.TryGetGlyphTypeface(out gt))
            {
                System.IO.Stream fs = gt.GetFontStream();
                // The returned CFF bytes are discarded here, so for a CFF font the metrics remain
                // unset.
                ReplaceDomain(fs, 0);
                fs.Close(); fs = null;
            }
            else
            {
                ff = new System.Windows.Media.FontFamily("Arial");
                ftype = new System.Windows.Media.Typeface(ff, usedItalic, usedBold, System.Windows.FontStretches.Medium);
                if (ftype.TryGetGlyphTypeface(out gt))
                {
                    System.IO.Stream fs = gt.GetFontStream();
                    ReplaceDomain(fs, 0);
                    fs.Close();
                }
            }
        }
    }
}
