/*
 * Turns font data into glyph and metric lookups. A stream is parsed once into an OtfFont, which is
 * kept in a field. CFF fonts hand back their raw table bytes. Other fonts copy head, hhea, maxp,
 * OS/2 and post values into inherited fields. A separate entry point takes a PDF-style font name
 * and resolves it to an installed family through a static lookup map. It then loads that family's
 * stream the same way. Width, glyph-name and cmap lookups all read the stored font, so one of the
 * two loaders must run first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Media;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.Fonts;

namespace SeldaZo
{
    /// <summary>
    /// Holds one parsed font; every instance member that reads it needs a loader call first.
    /// </summary>
    internal class DomainType : MethodService
    {
        /// <summary>
        /// Assigned only by JoinCondition(Stream, int), so it stays null until that loader runs.
        /// </summary>
        private OtfFont font;
        /// <summary>
        /// Maps lowercase font keys to installed family names; it is shared by all instances and
        /// filled once by the static constructor.
        /// </summary>
        private static Dictionary<string, string> fontFamilyMap;

        internal DomainType()
        {
            optionsLength = BuilderLoader.valuesEnabled;
        }

        static DomainType()
        {
            fontFamilyMap = new Dictionary<string, string>();
            foreach (FontFamily family in Fonts.SystemFontFamilies)
            {
                // "regular" is removed before lowercasing, so only the lowercase spelling is
                // stripped: a source of "Segoe UI" gives the key "segoe ui".
                fontFamilyMap[family.Source.Replace("regular", "").ToLower()] = family.Source;
            }
            // These fixed entries are written after the system loop, so they replace any installed
            // family with the same key.
            fontFamilyMap[FormInvoker.ViewDomain(45643)] = FormInvoker.ViewDomain(45654);
            fontFamilyMap[FormInvoker.ViewDomain(45685)] = FormInvoker.ViewDomain(45706);
            fontFamilyMap[FormInvoker.ViewDomain(45729)] = FormInvoker.ViewDomain(45706);
            fontFamilyMap[FormInvoker.ViewDomain(45744)] = "Arial";
            // This entry is a fallback and is added only when no installed family already produced
            // the key.
            if (!fontFamilyMap.ContainsKey(FormInvoker.ViewDomain(45763)))
            {
                fontFamilyMap[FormInvoker.ViewDomain(45763)] = FormInvoker.ViewDomain(45782);
            }
        }

        internal OtfFont ReduceTreeNode
        {
            get
            {
                return font;
            }
        }

        /// <summary>
        /// Returns null when the parsed font has no cmap table.
        /// </summary>
        internal override OtfEncodingRecordTable[] QuoteSolution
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
        /// Reads a number from the start of the stream and accepts it only if it matches one of six
        /// fixed signature values.
        /// </summary>
        internal static bool TestSymbol(Stream stream)
        {
            long version = MivaFen.Services.PdfNumberReader.ReadUInt(stream, new byte[8]);

            if ((version == 0x10000L) || (version == 0x74746366) || (version == 0x4F54544F) || (version == 0x74727565) || (version == 0x74797031) || (version == 0x20000L))
            {
                return true;
            }
            return false;
        }

        internal byte[] JoinCondition( Stream stream, int index )
        {
            int[] tableTags =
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
            // Only the listed tables are requested from the parser; the index is passed through
            // unchanged.
            OtfStreamParser parser = new OtfStreamParser(stream, index, tableTags);
            this.font = parser.LoadFont();

            // A CFF table takes priority: its bytes are returned and the metric fields below are
            // left untouched.
            OtfCffTable cffTable = font.GetFontTable(0x43464620) as OtfCffTable;
            if (cffTable != null)
            {
                return cffTable.TableData;
            }

            // Metrics are copied only when head, hhea and maxp all exist; the method returns null
            // in both this case and the case where tables are missing.
            if (font.HeadTable != null && font.HheaTable != null && font.MaxpTable != null)
            {
                PublishSymbol();
            }
            return null;
        }

        private void PublishSymbol()
        {
            // The glyph count is narrowed to 16 bits.
            this.TestNetwork = (ushort)font.MaxpTable.NumGlyphs;

            // head
            OtfHeadTable headTable = font.HeadTable;
            this.nextUserData = new BoundingBox(headTable.XMin, headTable.YMin, headTable.XMax, headTable.YMax);
            this.currentVersion = (ushort)headTable.UnitsPerEm;

            // hhea
            OtfHheaTable hheaTable = font.HheaTable;
            valuesAvailable = hheaTable.Ascender;
            childSyncObject = hheaTable.Descender;
            // Line height is ascender minus descender plus line gap. For example, 1854, -434 and
            // 67 give 2355.
            this.ChangeMethod = (short)(valuesAvailable - childSyncObject + hheaTable.LineGap);

            // OS2
            OtfOS2Table os2Table = font.Os2Table;
            // The OS/2 fallback applies only when both hhea ascender and descender are zero and an
            // OS/2 table exists.
            if (valuesAvailable == 0)
            {
                if (childSyncObject == 0 && os2Table != null)
                {
                    // Typo metrics are preferred when either of them is nonzero.
                    if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                    {
                        valuesAvailable = os2Table.STypoAscender;
                        childSyncObject = os2Table.STypoDescender;
                        currentManager = (short)(valuesAvailable - childSyncObject + os2Table.STypoLineGap);
                    }
                    else
                    {
                        valuesAvailable = (short)os2Table.UsWinAscent;
                        // The Windows descent is stored as a positive distance, so it is negated
                        // to match the sign of the hhea descender.
                        childSyncObject = (short)(-os2Table.UsWinDescent);
                        currentManager = (short)(valuesAvailable - childSyncObject);
                    }
                }
            }

            this.cancelSet = (short)hheaTable.AdvanceWidthMax;
            // currentManager is only recomputed in the OS/2 fallback above; otherwise its existing
            // value is copied.
            this.firstCancel = currentManager;

            // post
            OtfPostTable postTable = font.PostTable;
            if (postTable != null)
            {
                // The underline offset moves the post position down by half the thickness using
                // integer division. For example, -100 and 50 give -125.
                this.optionsPosition = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                this.idLength = postTable.UnderlineThickness;
            }

            // Runs after every metric field has been set.
            BatchBuildDialog();
        }

        protected override GlyphDefinition RegisterIcon(int code, double size, ExtensibleGraphicPath path)
        {
            StubList retriever = new StubList(this);

            // When bit value 4 of ExtractPath is clear, code 0 is changed to -1 unless ShowDomain
            // is set.
            if ((CheckConnection.ExtractPath & 4) != 4)
            {
                if (code == 0 && !CheckConnection.ShowDomain)
                {
                    code = -1;
                }
            }

            return retriever.SearchTextFile(code, CheckConnection.ShowDomain, size, path);
        }

        internal override int ToggleCommand(int glyphIndex)
        {
            // The result is -1 when there is no hmtx table or the index is outside the widths
            // array. For example, with three widths, index 3 gives -1.
            int width = -1;
            OtfHmtxTable hmtxTable = font.HmtxTable;
            if (hmtxTable != null)
            {
                if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
                {
                    width = hmtxTable.Widths[glyphIndex];
                }
            }
            return width;
        }

        internal override int OpenDeployment(string glyphName)
        {
            // Falls back to 0 when there is no post table or neither lookup finds the name.
            int glyphIndex = 0;
            if (font.PostTable != null)
            {
                glyphIndex = Array.IndexOf<string>(font.PostTable.GlyphNames, glyphName);
                if (glyphIndex == -1)
                {
                    glyphIndex = 0;
                    // If the name is not among the post glyph names, it is mapped to a code
                    // through the Adobe glyph list and then to a glyph with FindStore.
                    int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);
                    if (glyphCode != 0)
                    {
                        glyphIndex = (ushort)FindStore(glyphCode);
                    }
                }
            }
            return glyphIndex;
        }

        

        /// <summary>
        /// Takes a PDF base font name, resolves it to an installed family, and parses that family's
        /// stream. For example, "/ABCDEF+Arial-BoldMT" becomes bold, is truncated to
        /// "ABCDEF+Arial", then to "Arial", and matches the key "arial".
        /// </summary>
        internal void JoinCondition(string fontName)
        {
            if (fontName.StartsWith("/"))
            {
                fontName = fontName.Substring(1);
            }
            // These three lowercase variants are made from the full name before any trimming, so
            // they are tried first in the lookup below.
            string lowerName = fontName.ToLower();
            string noBoldName = lowerName.Replace("-bold-", "");
            string noRegularName = lowerName.Replace("regular", "");

            // Hyphens become commas, so the style checks and the cut at the first comma treat both
            // separators the same.
            fontName = fontName.Replace('-', ',');

            // The style checks are case-sensitive and run before the name is truncated.
            bool isBold = fontName.IndexOf(",Bold") != -1;
            bool isItalic = (fontName.IndexOf(",Italic") != -1 || fontName.IndexOf(",Oblique") != -1);

            int commaIndex = fontName.IndexOf(',');
            if (commaIndex != -1)
            {
                fontName = fontName.Substring(0, commaIndex);
            }
            // Drops any subset prefix that ends in '+'.
            int plusIndex = fontName.IndexOf('+');
            if (plusIndex != -1)
            {
                fontName = fontName.Substring(plusIndex + 1);
            }
            if (fontName.EndsWith(",MT"))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(",PSMT"))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }
            if (fontName.EndsWith(",Italic"))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }
            if (fontName.EndsWith(",Bold"))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }

            string baseName = fontName.Replace("regular", "").ToLower();

            // Lookup order is full lowercase name, without "-bold-", without "regular", the
            // trimmed base name, then the trimmed name in lowercase. If nothing matches, "Arial"
            // is used.
            if (fontName == "")
            {
                fontName = "Arial";
            }
            else if (fontFamilyMap.ContainsKey(lowerName))
            {
                fontName = fontFamilyMap[lowerName];
            }
            else if (fontFamilyMap.ContainsKey(noBoldName))
            {
                fontName = fontFamilyMap[noBoldName];
            }
            else if (fontFamilyMap.ContainsKey(noRegularName))
            {
                fontName = fontFamilyMap[noRegularName];
            }
            else if (fontFamilyMap.ContainsKey(baseName))
            {
                fontName = fontFamilyMap[baseName];
            }
            else if (fontFamilyMap.ContainsKey(fontName.ToLower()))
            {
                fontName = fontFamilyMap[fontName.ToLower()];
            }
            else
            {
                fontName = "Arial";
            }

            FontFamily fontFamily = new FontFamily(fontName);
            FontStyle fontStyle = (isItalic ? FontStyles.Italic : FontStyles.Normal);
            FontWeight fontWeight = (isBold ? FontWeights.Bold : FontWeights.Normal);
            // Stretch is always Medium; only style and weight come from the name.
            Typeface typeface = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Medium);
            GlyphTypeface glyphTypeface;
            // When the typeface loads, its stream is parsed at index 0 and closed, and the Arial
            // fallback is skipped.
            if (typeface.TryGetGlyphTypeface(out glyphTypeface))
            {
                Stream fontStream = glyphTypeface.GetFontStream();
                JoinCondition(fontStream, 0);
                fontStream.Close();
                return;
            }
            // If Arial also fails, the font field keeps whatever it held before this call.
            Typeface fallbackTypeface = new Typeface(new FontFamily("Arial"), fontStyle, fontWeight, FontStretches.Medium);
            if (fallbackTypeface.TryGetGlyphTypeface(out glyphTypeface))
            {
                Stream fallbackStream = glyphTypeface.GetFontStream();
                JoinCondition(fallbackStream, 0);
                fallbackStream.Close();
            }
        }


    }
}
