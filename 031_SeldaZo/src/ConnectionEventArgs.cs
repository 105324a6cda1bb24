/*
 * Loads an OpenType or TrueType font, either from a stream or by resolving a font name to an
 * installed WPF system family, and exposes its tables and metrics through the ConditionSerializer
 * base. A static lookup maps normalized lower-case family names, plus a few fixed aliases, to real
 * family names. ClearRegistry(string) trims the requested name, picks a family and obtains its
 * font stream through a GlyphTypeface. It passes that stream to ClearRegistry(Stream, int), which
 * parses the required tables, stores the font and runs LoadMetrics to copy head, hhea, OS/2 and
 * post values into inherited fields. Glyph requests create a BitmapSettings bound to this
 * instance.
 */
using System;
using System.Collections.Generic;
using System.IO;

using System.Windows;
using System.Windows.Media;

using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering.Core.Fonts;
using MivaFen.Rendering.Core;
using MivaFen.Services;

namespace SeldaZo
{
    internal class ConnectionEventArgs : ConditionSerializer
    {
        /// <summary>
        /// Set by ClearRegistry(Stream, int); the members that read it assume a font has been
        /// loaded first.
        /// </summary>
        private OtfFont font;

        /// <summary>
        /// Shared across instances; keys are lower-cased system family names with one substring
        /// replaced, and values are the original family names.
        /// </summary>
        static Dictionary<string, string> fontNameMap = new Dictionary<string, string>();

        /// <summary>
        /// Runs once before first use, enumerating installed WPF font families and then adding
        /// fixed aliases.
        /// </summary>
        static ConnectionEventArgs()
        {
            foreach (var family in System.Windows.Media.Fonts.SystemFontFamilies)
            {
                fontNameMap[family.Source.Replace(ReferenceAttribute.CopyFunction(43642), ReferenceAttribute.CopyFunction(7)).ToLower()] = family.Source;
            }

            fontNameMap[ReferenceAttribute.CopyFunction(45643)] = ReferenceAttribute.CopyFunction(45654);
            fontNameMap[ReferenceAttribute.CopyFunction(45685)] = ReferenceAttribute.CopyFunction(45706);
            fontNameMap[ReferenceAttribute.CopyFunction(45729)] = ReferenceAttribute.CopyFunction(45706);
            fontNameMap[ReferenceAttribute.CopyFunction(45744)] = ReferenceAttribute.CopyFunction(44173);

            // Unlike the entries above, which overwrite, this alias is added only when no system
            // family already produced that key.
            if (!fontNameMap.ContainsKey(ReferenceAttribute.CopyFunction(45763)))
            {
                fontNameMap[ReferenceAttribute.CopyFunction(45763)] = ReferenceAttribute.CopyFunction(45782);
            }
        }

        internal ConnectionEventArgs()
        {
            this.childWrapper = PaneHelper.previousName;
        }

        internal OtfFont FindEmulator
        {
            get { return this.font; }
        }

        internal override OtfEncodingRecordTable[] NavigateReference
        {
            get
            {
                // Null when the font has no cmap table.
                if (this.font.CmapTable == null) return null;

                return this.font.CmapTable.EncodingRecords;
            }
        }

        /// <summary>
        /// Checks the first 32-bit value of stream against six accepted font format tags; any other
        /// value returns false.
        /// </summary>
        internal static bool SavePartition(Stream stream)
        {

            var tag = PdfNumberReader.ReadUInt(stream, new byte[8]);

            if (tag != 0x00010000 &&
                tag != 0x74727565 &&
                tag != 0x4F54544F &&
                tag != 0x74746366 &&
                tag != 0x74797031 &&
                tag != 0x00020000)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Parses the font at fontIndex restricted to the listed tables, stores it and fills the
        /// metrics. Returns the raw CFF table bytes, or null for fonts without a CFF table.
        /// </summary>
        internal byte[] ClearRegistry(Stream stream, int fontIndex)
        {
            var requiredFontTables = new int[11]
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

            var parser = new OtfStreamParser(stream, fontIndex, requiredFontTables);

            this.font = parser.LoadFont();

            var cff = this.font.GetFontTable(0x43464620) as OtfCffTable;

            this.LoadMetrics();

            if (cff != null)
            {
                return cff.TableData;
            }

            return null;
        }

        private void LoadMetrics()
        {
            // Requires font to be loaded with its maxp, head and hhea tables present, since those
            // are read without null checks.
            this.ShowAssistant = this.font.MaxpTable.NumGlyphs; //MaxP

            // Head

            var headTable = this.font.HeadTable;

            this.windowHandle = new BoundingBox((int)headTable.XMin, (int)headTable.YMin, (int)headTable.XMax, (int)headTable.YMax);
            this.colorToken = headTable.UnitsPerEm;

            var hheaTable = this.font.HheaTable;

            this.nodeLength = hheaTable.Ascender;
            this.pathInstance = hheaTable.Descender;
            
            // The descender is negative in these tables, so subtracting it adds its size. Example:
            // ascender 800, descender -200 and line gap 90 give 1090.
            this.UnregisterMethod = (short)(this.nodeLength - this.pathInstance + hheaTable.LineGap);

            var os2Table = this.font.Os2Table;

            // The fallback runs only when hhea gives zero for both ascender and descender: it uses
            // the OS/2 typographic values if either is nonzero, otherwise the Windows metrics.
            if (nodeLength == 0 && pathInstance == 0 && os2Table != null)
            {
                if (os2Table.STypoAscender != 0 || os2Table.STypoDescender != 0)
                {
                    this.nodeLength = os2Table.STypoAscender;
                    this.pathInstance = os2Table.STypoDescender;
                    
                    this.urlEnabled = (short)(this.nodeLength - this.pathInstance + os2Table.STypoLineGap);
                }
                else
                {
                    this.nodeLength = (short)os2Table.UsWinAscent;
                    // UsWinDescent is a positive distance, so it is negated to match the sign of
                    // the hhea descender.
                    this.pathInstance = (short) - os2Table.UsWinDescent;
                    
                    this.urlEnabled = (short)(this.nodeLength - this.pathInstance);
                }
            }

            this.previousWrapper = (short)hheaTable.AdvanceWidthMax;
            this.rootLock = this.urlEnabled;

            // Post

            var postTable = this.font.PostTable;

            if (postTable != null)
            {
                // Example: underline position -100 and thickness 50 give -125.
                this.lastUri = (short)(postTable.UnderlinePosition - postTable.UnderlineThickness / 2);
                this.captionLength = postTable.UnderlineThickness;
            }

            // Runs after all metric fields are set.
            this.DisableIcon();
        }

        protected override GlyphDefinition FreeTeltanex(int code, double size, ExtensibleGraphicPath path)
        {
            // A fresh BitmapSettings per call, so its scratch buffer is never shared between
            // requests.
            BitmapSettings settings = new BitmapSettings(this);

            // Bit 0x4 of ClearTreeNode.LoadXmlFile marks the font as symbolic; for non-symbolic
            // fonts, code 0 becomes -1 unless ClearTreeNode.RemoveRegistry is true.
            var isSymbolic = (ClearTreeNode.LoadXmlFile & 0x4) == 0x4;

            if (!isSymbolic && code == 0)
            {
                var uniCode = ClearTreeNode.RemoveRegistry;

                if (!uniCode)
                {
                    code = -1;
                }
            }

            return settings.EnableControl(code, ClearTreeNode.RemoveRegistry, size, path);
        }

        /// <summary>
        /// Returns the hmtx entry for glyphIndex, or -1 when the table is missing or the index is
        /// out of range.
        /// </summary>
        internal override int UncheckGroup(int glyphIndex)
        {
            int nullGlyphId = -1;

            var hmtxTable = this.font.HmtxTable;

            if (hmtxTable != null)
            {
                
                if (glyphIndex >= 0 && glyphIndex < hmtxTable.Widths.Length)
                {
                    nullGlyphId = hmtxTable.Widths[glyphIndex];
                }
            }

            return nullGlyphId;
        }

        /// <summary>
        /// Resolves a glyph name first by its position in the post table's names, then through the
        /// Adobe glyph list code mapped by DeleteImage. Returns 0 when there is no post table or no
        /// match; the ushort cast turns a negative DeleteImage result such as -1 into 65535.
        /// </summary>
        internal override int UnregisterGroup(string glyphName)
        {
            int uni = 0;

            if (this.font.PostTable != null)
            {
                uni = Array.IndexOf(this.font.PostTable.GlyphNames, glyphName);

                if (uni == -1)
                {
                    uni = 0;

                    var glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphName);

                    if (glyphCode != 0)
                    {
                        uni = (ushort)DeleteImage(glyphCode);
                    }

                }

            }

            return uni;
        }

        internal void ClearRegistry(string fontName)
        {

            // A single leading prefix character is stripped before matching.
            if (fontName.StartsWith(ReferenceAttribute.CopyFunction(1)))
            {
                fontName = fontName.Substring(1);
            }

            // Three lookup keys are built from the full lower-cased name before any trimming: as
            // is, and with two different substrings replaced.
            var fullName = fontName.ToLower();
            var fullName2 = fullName.Replace(ReferenceAttribute.CopyFunction(38364), ReferenceAttribute.CopyFunction(7));
            var fullName3 = fullName.Replace(ReferenceAttribute.CopyFunction(43642), ReferenceAttribute.CopyFunction(7));
            // Turning hyphens into commas lets the comma cut below also drop anything written
            // after a hyphen.
            fontName = fontName.Replace('-', ',');

            // Bold and italic are detected on the untrimmed name, so the flags survive the suffix
            // removal below.
            var bold = fontName.IndexOf(ReferenceAttribute.CopyFunction(38266)) != -1;
            var italic = fontName.IndexOf(ReferenceAttribute.CopyFunction(45578)) != -1 || fontName.IndexOf(ReferenceAttribute.CopyFunction(45591)) != -1;

            // Example: 'XYZ+Sample-Bold' became 'XYZ+Sample,Bold' above; it is cut to 'XYZ+Sample'
            // here and then to 'Sample' after the plus.
            var prefixEndPos = fontName.IndexOf(',');

            if (prefixEndPos != -1)
            {
                fontName = fontName.Substring(0, prefixEndPos);
            }

            prefixEndPos = fontName.IndexOf('+');

            if (prefixEndPos != -1)
            {
                fontName = fontName.Substring(prefixEndPos + 1);
            }

            // Each matched suffix is removed by its own length, and the longer ones also have
            // surrounding spaces trimmed.
            if (fontName.EndsWith(ReferenceAttribute.CopyFunction(45606)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            if (fontName.EndsWith(ReferenceAttribute.CopyFunction(45611)))
            {
                fontName = fontName.Remove(fontName.Length - 2, 2);
            }

            if (fontName.EndsWith(ReferenceAttribute.CopyFunction(45578)))
            {
                fontName = fontName.Remove(fontName.Length - 6, 6).Trim();
            }

            if (fontName.EndsWith(ReferenceAttribute.CopyFunction(38266)))
            {
                fontName = fontName.Remove(fontName.Length - 4, 4).Trim();
            }

            var fullName4 = fontName.Replace(ReferenceAttribute.CopyFunction(43642), ReferenceAttribute.CopyFunction(7)).ToLower();

            // Lookup order is the three full-name keys, then the trimmed key with a substring
            // replaced, then the trimmed name lower-cased. Anything unmatched falls back to a
            // fixed family, and an empty name uses a separate fixed name.
            if (fontName == "")
            {
                fontName = ReferenceAttribute.CopyFunction(45616);
            }
            else if (fontNameMap.ContainsKey(fullName))
            {
                fontName = fontNameMap[fullName];
            }
            else if (fontNameMap.ContainsKey(fullName2))
            {
                fontName = fontNameMap[fullName2];
            }
            else if (fontNameMap.ContainsKey(fullName3))
            {
                fontName = fontNameMap[fullName3];
            }
            else if (fontNameMap.ContainsKey(fullName4))
            {
                fontName = fontNameMap[fullName4];
            }
            else if (fontNameMap.ContainsKey(fontName.ToLower()))
            {
                fontName = fontNameMap[fontName.ToLower()];
            }
            else
            {
                fontName = ReferenceAttribute.CopyFunction(44173);
            }

            var fontFamily = new FontFamily(fontName);

            var fontStyle = italic ? FontStyles.Italic : FontStyles.Normal;
            var fontWeight = bold ? FontWeights.Bold : FontWeights.Normal;

            // Style and weight come from the bold and italic flags; stretch is always medium.
            var type = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Medium);

            GlyphTypeface glyphTypeface;

            // The first family that yields a glyph typeface is parsed and its stream closed; the
            // returned CFF bytes are not kept, only the loaded font and metrics.
            if (type.TryGetGlyphTypeface(out glyphTypeface))
            {
                var stream = glyphTypeface.GetFontStream();

                var array = this.ClearRegistry(stream, 0);

                stream.Close();

                stream = null;

                return;
            }

            // If the chosen family has no glyph typeface, the fixed fallback family is tried with
            // the same style and weight; if that also fails, no font is loaded.
            var type2 = new Typeface(new FontFamily(ReferenceAttribute.CopyFunction(44173)), fontStyle, fontWeight, FontStretches.Medium);

            if (type2.TryGetGlyphTypeface(out glyphTypeface))
            {
                var stream = glyphTypeface.GetFontStream();

                var array = this.ClearRegistry(stream, 0);

                stream.Close();
            }
        }
    }
}
