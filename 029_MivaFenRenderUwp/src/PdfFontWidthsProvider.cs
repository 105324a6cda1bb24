/*
 * Builds a PdfFontNameInfo for simple, Type3 and CID-keyed PDF fonts: it loads a font program,
 * works out how character codes map to glyphs, and works out the width of each code. The three
 * internal entry points read the font dictionary. They load or substitute a font file through
 * GetOpenTypeFontName or StdFonts.LoadFont, then fill the code-to-glyph maps and width tables on
 * the same PdfFontNameInfo. For simple and Type3 fonts, OpenTypeFontDescriptorInfo must run before
 * FillFontWidths, because the fallback widths are looked up through the EncodingNames that the
 * first call stores on the font file. Width tables are flat int arrays of triples (first code,
 * last code, width), or of five-value groups for vertical metrics.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;
namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Stateless helper: every member is static, and all results are written into the
    /// PdfFontNameInfo being built or into the FontFile it holds.
    /// </summary>
    internal class PdfFontWidthsProvider
    {
        /// <summary>
        /// Resolves a simple font (Type1, MMType1, TrueType). With a FontDescriptor it goes through
        /// descriptor and substitution handling; without one it loads a standard font by BaseFont
        /// name. Returns null when no font file could be loaded. Otherwise it fills the glyph map
        /// and then the widths, in that order.
        /// </summary>
        internal static PdfFontNameInfo GetNameInfo(PdfCosDictionary font, PdfFontSubstitution fontSubstitution)
        {
            string fontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = font.GetKeyValueAsString(PdfNames.Subtype, "");
            // A symbol font is requested for the standard-font path whenever Encoding is not a
            // dictionary, which includes a plain encoding name or no Encoding at all.
            bool useSymFont = !(font[PdfNames.Encoding] is PdfCosDictionary);
            PdfFontNameInfo fontNameInfo = new PdfFontNameInfo();
            PdfCosDictionary pdfFontDesc = font[PdfNames.FontDescriptor] as PdfCosDictionary;
            
            if (pdfFontDesc != null)
            {
                GetOpenTypeFontName(fontNameInfo, pdfFontDesc, fontName, subType, false, fontSubstitution);
            }
            else
            {
                // ZapfDingbats always loads as a symbol font, even when an Encoding dictionary is
                // present.
                if (fontName == "/ZapfDingbats")
                {
                    useSymFont = true;
                }
                GetOpentypeStandardFontName(fontNameInfo, fontName, false, useSymFont);
            }
            if (fontNameInfo.otfStandardFontNameInfo.FontFile == null)
            {
                return null;
            }

            OpenTypeFontDescriptorInfo(fontNameInfo, font);
            FillFontWidths(fontNameInfo, font);

            return fontNameInfo;
        }

        /// <summary>
        /// Entry point for a Type0 font. Only DescendantFonts[0] is read, and it must be a
        /// CIDFontType0 or CIDFontType2 dictionary; any other shape returns null. The Encoding and
        /// ToUnicode are taken from the Type0 dictionary and passed to the private overload with
        /// the descendant.
        /// </summary>
        internal static PdfFontNameInfo GetCIDNameInfo(PdfCosDictionary pdfCIDFont, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray font = pdfCIDFont[PdfNames.DescendantFonts] as PdfCosArray;
            if (font == null || font.Length == 0)
            {
                return null;
            }
            // CID-keyed font only supports the first [0]
            PdfCosDictionary cidFont = font[0] as PdfCosDictionary;
            if (cidFont == null)        // error
            {
                return null;
            }
            string subType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subType != "/CIDFontType0" && subType != "/CIDFontType2")
            {
                return null;
            }
            PdfCosObject encoding = pdfCIDFont[PdfNames.Encoding];
            PdfCosStream toUnicode = pdfCIDFont[PdfNames.ToUnicode] as PdfCosStream;
            string fontName = pdfCIDFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidFontName = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The descendant's BaseFont is overwritten in the PDF object itself with the Type0
            // font's name. The private overload looks the font up by the descendant's BaseFont, so
            // substitution mappings keyed by the Type0 name apply.
            if (fontName != cidFontName)
            {
                cidFont[PdfNames.BaseFont] = new PdfCosName(fontName);
            }
            return GetCIDNameInfo(cidFont, encoding, toUnicode, fontSubstitution);
        }

        /// <summary>
        /// Builds info for a Type3 font, whose glyphs are content streams rather than outlines. The
        /// subtype "/Type3" makes StdFonts.LoadFont return a Type3FontFile, which is given the
        /// matrix, the bounding box and the CharProcs.
        /// </summary>
        internal static PdfFontNameInfo GetType3NameInfo(PdfCosDictionary font)
        {
            string fontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");
            PdfFontNameInfo fontNameInfo = new PdfFontNameInfo();
            fontNameInfo.otfStandardFontNameInfo = StdFonts.LoadFont(null, "/Type3", "", 0, false, false, false);
            Type3FontFile type3Font = fontNameInfo.otfStandardFontNameInfo.FontFile as Type3FontFile;

            PdfCosArray matrix = font[PdfNames.FontMatrix] as PdfCosArray;
            // FontMatrix and FontBBox are applied only when they have exactly 6 and 4 entries;
            // other lengths leave the Type3FontFile's own values in place.
            if (matrix != null)
            {
                if (matrix.Length == 6)
                {
                    double[] matrixCoeffs = PdfCosConverter.GetNumberArray(matrix);
                    type3Font.FontMatrix = new Graphics.PdfMatrix(matrixCoeffs[0], matrixCoeffs[1], matrixCoeffs[2], matrixCoeffs[3], matrixCoeffs[4], matrixCoeffs[5]);
                }
            }
            PdfCosArray bbox = font[PdfNames.FontBBox] as PdfCosArray;
            if (bbox != null)
            {
                if (bbox.Length == 4)
                {
                    type3Font.FontBBox = PdfCosConverter.GetNumberArray(bbox);
                }
            }
            // The bounding box is mapped through FontMatrix before use, so it is expressed in the
            // same space as the matrix output rather than in glyph space.
            type3Font.FontBBox = type3Font.FontMatrix.TransformRectangle(type3Font.FontBBox[0], type3Font.FontBBox[1], type3Font.FontBBox[2], type3Font.FontBBox[3]);
            OpenTypeFontDescriptorInfo(fontNameInfo, font);
            // Widths of a Type3 font are in glyph space, so they are scaled by M11*1000. With
            // FontMatrix [0.01 0 0 0.01 0 0] the scale is 10, and a width of 50 is stored as 500;
            // the common 0.001 matrix gives scale 1.
            FillFontWidths(fontNameInfo, font, type3Font.FontMatrix.M11 * 1000);
            // CharProcs are loaded last. A font without a CharProcs dictionary still returns info,
            // with widths but no glyph procedures.
            PdfCosDictionary charProcs = font[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                type3Font.LoadCharProcs(charProcs);
            }
            return fontNameInfo;
        }

        /// <summary>
        /// Does the CID work. It needs a FontDescriptor. It builds the encoding CMap and loads the
        /// font program, then sets up CID-to-glyph mapping and builds the W and W2 width tables. It
        /// returns null when the descriptor, the font file or the encoding CMap is missing.
        /// </summary>
        private static PdfFontNameInfo GetCIDNameInfo(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            PdfFontNameInfo fontNameInfo = new PdfFontNameInfo();
            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }

            // set the CMaps of the font, encoding to Unicode code point, the length to advance next code
            string registry = "";
            PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSystemInfo != null)
            {
                string v1 = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string v2 = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                // The key combines Registry and Ordering, e.g. "Adobe" and "Japan1" become
                // "Adobe-Japan1". It selects a CID-to-Unicode CMap further down; without
                // CIDSystemInfo it stays empty and matches no case.
                registry = v1 + "-" + v2;
            }
            PdfCosName encodingName = encoding as PdfCosName;
            if (encodingName != null)
            {
                // Identity-H and Identity-V are built directly as 2-byte identity maps, horizontal
                // and vertical. Any other name is loaded as a predefined CMap by that name.
                if (encodingName.Value == "/Identity-H")
                {
                    fontNameInfo.encodingCMaps = PdfCMapParser.CreateIdentityEncoding(true, 2);
                }
                else if (encodingName.Value == "/Identity-V")
                {
                    fontNameInfo.encodingCMaps = PdfCMapParser.CreateIdentityEncoding(false, 2);
                }
                else
                {
                    fontNameInfo.encodingCMaps = PdfCMapParser.obtainCidMap(encodingName.Value);
                }

            }
            else if (encoding is PdfCosStream)
            {
                // An embedded CMap stream is first checked by its CMapName: GB-EUC-H is replaced
                // by the predefined GBK-EUC-H map, and DLIdent-H by a 2-byte horizontal identity.
                // Any other stream, or one whose named map failed to load, is parsed from its own
                // data.
                PdfCosName baseEncoding = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (baseEncoding != null)
                {
                    if (baseEncoding.Value == "/GB-EUC-H")
                    {
                        fontNameInfo.encodingCMaps = PdfCMapParser.obtainCidMap("/GBK-EUC-H");
                    }
                    else if (baseEncoding.Value == "/DLIdent-H")
                    {
                        fontNameInfo.encodingCMaps = PdfCMapParser.CreateIdentityEncoding(true, 2);
                    }
                }
                if (fontNameInfo.encodingCMaps == null)
                {
                    fontNameInfo.encodingCMaps = PdfCMapParser.getCmap(encoding as PdfCosStream);
                }
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            GetOpenTypeFontName(fontNameInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);
            FontFile otfFont = fontNameInfo.otfStandardFontNameInfo.FontFile;
            if (otfFont == null)
            {
                return null;
            }
            FontOutlineType outlineType = otfFont.OutlineType;

            // An embedded CIDToGIDMap holds one big-endian 16-bit glyph id per CID, indexed by
            // CID. The bytes 0x01 0x2C at offset 2*n make CID n map to glyph 300. A trailing odd
            // byte is not read.
            PdfCosStream pdfCIDToGID = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (pdfCIDToGID != null)
            {
                PdfStream cidGid = pdfCIDToGID.DecodedStream;
                //because every glyph code is 2 bytes
                fontNameInfo.CIDToGIDMap = new UInt16[cidGid.Length / 2];
                for (int i = 0; i < fontNameInfo.CIDToGIDMap.Length; i++)
                {
                    fontNameInfo.CIDToGIDMap[i] = (ushort)((cidGid.ReadByte() << 8) + cidGid.ReadByte());
                }
            }
            else if (!fontNameInfo.useStdFont)
            {
                otfFont.LoadTables();
                switch (registry)
                {
                    case "Adobe-CNS1":
                        fontNameInfo.CIDToTTGlyphCMap = PdfCMapParser.obtainCidMap("/Adobe-CNS1-UCS2");
                        break;

                    case "Adobe-GB1":
                        fontNameInfo.CIDToTTGlyphCMap = PdfCMapParser.obtainCidMap("/Adobe-GB1-UCS2");
                        break;

                    case "Adobe-Japan1":
                        fontNameInfo.CIDToTTGlyphCMap = PdfCMapParser.obtainCidMap("/Adobe-Japan1-UCS2");
                        break;

                    case "Adobe-Japan2":
                        fontNameInfo.CIDToTTGlyphCMap = PdfCMapParser.obtainCidMap("/Adobe-Japan2-UCS2");
                        break;

                    case "Adobe-Korea1":
                        fontNameInfo.CIDToTTGlyphCMap = PdfCMapParser.obtainCidMap("/Adobe-Korea1-UCS2");
                        break;
                }
            }
            // A font whose Encoding set no map in the branches above is not loaded.
            if (fontNameInfo.encodingCMaps == null)
            {
                return null;
            }

            // The code-to-CID map of the encoding CMap is reused directly as the encoding-to-glyph
            // lookup.
            fontNameInfo.encodingToGidMap = fontNameInfo.encodingCMaps.CidMap;
            // For TrueType or OpenType outlines, an embedded CIDToGIDMap is read a second time
            // with PdfNumberReader.ReadUShort, and the array built above is replaced with the same
            // length, len/2 entries.
            if (outlineType == FontOutlineType.TrueType || outlineType == FontOutlineType.OpenType)
            {
                PdfCosStream glyphMapStream = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (glyphMapStream != null)
                {
                    byte[] buffer = new byte[64];
                    PdfStream glyphMap = glyphMapStream.DecodedStream;
                    fontNameInfo.CIDToGIDMap = new UInt16[glyphMap.Length / 2];
                    for (int i = 0; i < fontNameInfo.CIDToGIDMap.Length; i++)
                    {
                        fontNameInfo.CIDToGIDMap[i] = PdfNumberReader.ReadUShort(glyphMap, buffer);
                    }
                }
            }
            // DW defaults to 1000 when absent and is stored as a single triple covering codes 0
            // through 0xFFFF. It serves as the fallback for CIDs that W does not list.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            fontNameInfo.DefaultWidths = new int[] { 0, 0xFFFF, (int)defaultWidth };

            // W is flattened into (first, last, width) triples kept in ascending order of first
            // CID. The form "c [w1 w2 ...]" gives one triple per CID, and "cFirst cLast w" gives
            // one range triple.
            PdfCosArray widths = cidFont[PdfNames.W] as PdfCosArray;
            List<int> beforeW = new List<int>();
            if (widths != null)
            {
                int head;
                int mid;
                int end;
                int count;
                int j;
                int length = widths.Length;
                PdfCosArray array=null;
                int n=0;
                for (int i = 0; i < length; i++)
                {
                    // The start CID is stored as a 16-bit value. An entry with no following
                    // element ends the parse.
                    head = (ushort)widths.GetElementAsNumber(i);
                    if (i + 1 >= length)
                    {
                        break;
                    }
                    array = widths[++i] as PdfCosArray;
                    // Finds the insertion point by walking back over the triples' start codes. New
                    // entries go after the last triple whose start is <= head, so entries listed
                    // out of order still end up sorted. Example: existing starts 10 and 40, new
                    // head 20 gives position 3, between them.
                    n=beforeW.Count;
                    for (j = beforeW.Count - 3; j >= 0; j -= 3)
                    {
                        if (head >= beforeW[j])
                        {
                            break;
                        }
                        n = j;
                    }
                    if (array != null)
                    {
                        // Each width in the array gets its own one-CID triple. Example: "1 [500
                        // 600]" inserts (1,1,500) and (2,2,600).
                        for (count = array.Length, j = 0; j < count; j++)
                        {
                            end = (int)array.GetElementAsNumber(j);
                            beforeW.Insert(n++, (ushort)(head + j));
                            beforeW.Insert(n++, (ushort)(head + j));
                            beforeW.Insert(n++, end);
                        }
                    }
                    else
                    {
                        if (i + 1 >= length)
                        {
                            break;
                        }
                        // Range form: i is already on cLast after the ++i above, so this reads
                        // cLast and then the width. Example: "10 20 300" inserts (10,20,300).
                        mid = (int)widths.GetElementAsNumber(i);
                        end = (int)widths.GetElementAsNumber(++i);
                        beforeW.Insert(n++, head);
                        beforeW.Insert(n++, mid);
                        beforeW.Insert(n++, end);
                    }
                }
                // When the first triple does not start at CID 0, a (0,0,0) triple is put in front.
                // So [1 [500]] ends up as 0,0,0,1,1,500.
                if (beforeW.Count > 0)
                {
                    if (beforeW[0] != 0)
                    {
                        beforeW.InsertRange(0, new int[3]);
                    }
                }
                fontNameInfo.TextWidths = beforeW.ToArray();
            }

            // W2 (vertical metrics) is flattened the same way into five-value groups (first, last,
            // w1y, vx, vy), sorted by first CID with the same backward scan in steps of 5.
            PdfCosArray widths2 = cidFont[PdfNames.W2] as PdfCosArray;
            List<int> almostW2 = new List<int>();
            if (widths2 != null)
            {
                int head;
                int mid1;
                int mid2;
                int mid3;
                int end;
                int count, j;
                int length = widths2.Length;
                PdfCosArray array2=null;
                int n=0;
                for (int i = 0; i < length; i++)
                {
                    head = (ushort)widths2.GetElementAsNumber(i);
                    if (i + 1 >= length)
                    {
                        break;
                    }
                    array2 = widths2[++i] as PdfCosArray;
                    n=almostW2.Count;
                    for (j = almostW2.Count - 5; j >= 0; j -= 5)
                    {
                        if (head >= almostW2[j])
                        {
                            break;
                        }
                        n = j;
                    }
                    if (array2 != null)
                    {
                        // Array form holds three numbers per CID, so only Length/3 CIDs are read
                        // and a partial trailing group is ignored. Example: "5 [-1000 500 880]"
                        // inserts (5,5,-1000,500,880).
                        for (count = array2.Length / 3, j = 0; j < count; j++)
                        {
                            mid1 = (int)array2.GetElementAsNumber(3 * j);
                            mid2 = (int)array2.GetElementAsNumber(3 * j + 1);
                            mid3 = (int)array2.GetElementAsNumber(3 * j + 2);
                            almostW2.Insert(n++, (ushort)(head + j));
                            almostW2.Insert(n++, (ushort)(head + j));
                            almostW2.Insert(n++, mid1);
                            almostW2.Insert(n++, mid2);
                            almostW2.Insert(n++, mid3);
                        }
                    }
                    else
                    {
                        // Range form needs cLast plus three metrics. If fewer remain the parse
                        // stops; otherwise the values are read as cLast, w1y, vx, vy and stored as
                        // first, last, w1y, vx, vy.
                        if (i + 3 >= length)
                        {
                            break;
                        }
                        mid1 = (int)widths2.GetElementAsNumber(i);
                        mid2 = (int)widths2.GetElementAsNumber(++i);
                        mid3 = (int)widths2.GetElementAsNumber(++i);
                        end = (int)widths2.GetElementAsNumber(++i);
                        almostW2.Insert(n++, head);
                        almostW2.Insert(n++, mid1);
                        almostW2.Insert(n++, mid2);
                        almostW2.Insert(n++, mid3);
                        almostW2.Insert(n++, end);
                    }
                }
                if (almostW2.Count > 0)
                {
                    // Same rule as for W: a group not starting at CID 0 is preceded by five zeros.
                    if (almostW2[0] != 0)
                    {
                        almostW2.InsertRange(0, new int[5]);
                    }
                }
                fontNameInfo.TextWidths2 = almostW2.ToArray();
            }
            return fontNameInfo;
        }
        /// <summary>
        /// Reads the descriptor metrics, each defaulting to 0, then picks the font program by fixed
        /// priority. The order is: forced default substitute, forced per-name substitute, embedded
        /// FontFile/FontFile2/FontFile3, per-name substitute, default substitute, one of the
        /// standard fonts (non-CID, non-TrueType only), then a font created by StdFonts from the
        /// name and subtype. Non-CID fonts that still have no file fall back to /CourierNew.
        /// </summary>
        private static void GetOpenTypeFontName(PdfFontNameInfo fontNameInfo, PdfCosDictionary fontDescriptor, string fontName, string subType, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            string name = fontName;
            if (name == "")
            {
                // An empty BaseFont falls back to the descriptor's FontName for loading.
                // Substitution keys below still use the original fontName.
                name = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }
            fontNameInfo.FontFlags = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontNameInfo.ItalicAngle = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontNameInfo.Ascent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontNameInfo.Descent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontNameInfo.CapHeight = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontNameInfo.XHeight = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontNameInfo.MissingWidth = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            PdfCosStream fontFile1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // Only one embedded program is used, with FontFile taking precedence over FontFile2
            // and FontFile3.
            PdfCosStream pdfFontFile = (fontFile1 != null) ? fontFile1 : ((fontFile2 != null) ? fontFile2 : fontFile3);
            // useStdFont is true whenever an embedded program exists. Every substitution branch
            // below resets it to false, even when the font also embeds a program.
            fontNameInfo.useStdFont = pdfFontFile != null;

            // The key "/Default;forcesubstitution" replaces every font with one mapped stream,
            // embedded or not. The first font loaded under a key is cached in LoadedFonts, and
            // later fonts share only its otfStandardFontNameInfo.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("/Default;forcesubstitution"))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey("/Default;forcesubstitution"))
                {
                    bool r = ProcessStdFontStream(fontNameInfo, name, subType, fontSubstitution.Mappings["/Default;forcesubstitution"], false, isCidFont);
                    fontSubstitution.LoadedFonts["/Default;forcesubstitution"] = fontNameInfo;
                }
                fontNameInfo.otfStandardFontNameInfo = fontSubstitution.LoadedFonts["/Default;forcesubstitution"].otfStandardFontNameInfo;
                fontNameInfo.useStdFont = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName + ";forcesubstitution"))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(fontName + ";forcesubstitution"))
                {
                    bool r = ProcessStdFontStream(fontNameInfo, name, subType, fontSubstitution.Mappings[fontName + ";forcesubstitution"], false, isCidFont);
                    fontSubstitution.LoadedFonts[fontName + ";forcesubstitution"] = fontNameInfo;
                }
                fontNameInfo.otfStandardFontNameInfo = fontSubstitution.LoadedFonts[fontName + ";forcesubstitution"].otfStandardFontNameInfo;
                fontNameInfo.useStdFont = false;
            }
            else if (pdfFontFile != null)
            {

                // The embedded program is loaded with useStdFont true. Its own Subtype, if any,
                // overrides the font's subtype.
                bool r = ProcessStdFontStream(fontNameInfo, name, subType, pdfFontFile, isCidFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(fontName))
                {
                    bool r = ProcessStdFontStream(fontNameInfo, name, subType, fontSubstitution.Mappings[fontName], false, isCidFont);
                    fontSubstitution.LoadedFonts[fontName] = fontNameInfo;
                }
                fontNameInfo.otfStandardFontNameInfo = fontSubstitution.LoadedFonts[fontName].otfStandardFontNameInfo;
                fontNameInfo.useStdFont = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("/Default"))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey("/Default"))
                {
                    bool r = ProcessStdFontStream(fontNameInfo, name, subType, fontSubstitution.Mappings["/Default"], false, isCidFont);
                    fontSubstitution.LoadedFonts["/Default"] = fontNameInfo;
                }
                fontNameInfo.otfStandardFontNameInfo = fontSubstitution.LoadedFonts["/Default"].otfStandardFontNameInfo;
                fontNameInfo.useStdFont = false;
            }
            else if (isCidFont == false && StandardFontFile.IsStandardFontName(name) && subType != "/TrueType")
            {
                GetOpentypeStandardFontName(fontNameInfo, fontName, true, false);
            }
            else
            {
                GetOpentypeStandardFontNameCreate(fontNameInfo, fontName, subType, true, isCidFont);
            }
            // Last resort for simple fonts only. CID fonts with no file are left without one, and
            // the caller returns null.
            if (fontNameInfo.otfStandardFontNameInfo == null || fontNameInfo.otfStandardFontNameInfo.FontFile == null)
            {
                if (isCidFont == false)
                {
                    GetOpentypeStandardFontName(fontNameInfo, "/CourierNew", false, false);
                }
            }
        }
        /// <summary>
        /// Widths with no scaling, used for every simple font; Type3 passes its own scale.
        /// </summary>
        private static void FillFontWidths(PdfFontNameInfo fontNameInfo, PdfCosDictionary pdfFont)
        {
            FillFontWidths(fontNameInfo, pdfFont, 1);
        }
        /// <summary>
        /// Fills DefaultWidths[2] from MissingWidth and TextWidths from the Widths array, one
        /// triple per code. Without Widths, it uses standard-font metrics looked up by BaseFont
        /// name and by the encoding names already stored on the font file.
        /// </summary>
        private static void FillFontWidths(PdfFontNameInfo fontNameInfo, PdfCosDictionary pdfFont, double widthScale)
        {
            fontNameInfo.DefaultWidths[2] = (ushort)fontNameInfo.MissingWidth;

            int i;
            PdfCosArray widths = pdfFont[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                int firstChar = (int)pdfFont.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)pdfFont.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // FirstChar and LastChar must form a range inside 0..255; otherwise both become 0
                // and a single triple for code 0 is built.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }
                int w = 0;
                // The table always has LastChar-FirstChar+1 triples, but only as many as Widths
                // supplies are filled. Example: FirstChar 32, LastChar 34, Widths [250 333] gives
                // 32,32,250,33,33,333,0,0,0.
                fontNameInfo.TextWidths = new int[(lastChar - firstChar + 1) * 3];
                int count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }
                for (i = 0; i < count; i++)
                {
                    w = (int)(widths.GetElementAsNumber(i) * widthScale);
                    fontNameInfo.TextWidths[3 * i] = i + firstChar;
                    fontNameInfo.TextWidths[3 * i + 1] = i + firstChar;
                    fontNameInfo.TextWidths[3 * i + 2] = w;
                }
            }
            else
            {
                // Without Widths the default becomes 1000 for all codes, replacing the
                // MissingWidth value set above. A font with no BaseFont is measured as Helvetica.
                fontNameInfo.DefaultWidths = new int[3] { 0, 0xFFFF, 1000 };
                string fontName = pdfFont.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (fontName == "")
                {
                    fontName = "/Helvetica";
                }

                fontNameInfo.TextWidths = StandardFontFile.GetWidths(fontName, fontNameInfo.otfStandardFontNameInfo.FontFile.EncodingNames);
            }
        }
        /// <summary>
        /// Loads a font from the standard set by name and copies that font's Flags over the
        /// descriptor flags. The second bool parameter is not read.
        /// </summary>
        private static void GetOpentypeStandardFontName(PdfFontNameInfo fontNameInfo, string fontName, bool isSymbolicFont, bool useSymFont)
        {
            fontNameInfo.useStdFont = false;
            fontNameInfo.otfStandardFontNameInfo = StdFonts.LoadFont(null, "", fontName, 0, true, false, useSymFont);
            if (fontNameInfo.otfStandardFontNameInfo.FontFile != null)
            {
                fontNameInfo.FontFlags = fontNameInfo.otfStandardFontNameInfo.FontFile.Flags;
            }
        }

        /// <summary>
        /// Asks StdFonts to create a font from name and subtype, with isCidFont passed through.
        /// useStdFont is cleared.
        /// </summary>
        private static void GetOpentypeStandardFontNameCreate(PdfFontNameInfo diffenreInfo, string fontName, string subType, bool isStandardFont, bool isCidFont)
        {
            diffenreInfo.useStdFont = false;
            diffenreInfo.otfStandardFontNameInfo = StdFonts.LoadFont(null, subType, fontName, 0, true, isCidFont, false);
        }
        /// <summary>
        /// Unwraps an embedded font stream: Subtype on the stream dictionary (e.g. FontFile3
        /// /Type1C or /OpenType) overrides the font's subtype, and the decoded data is loaded with
        /// useStdFont true.
        /// </summary>
        private static bool ProcessStdFontStream(PdfFontNameInfo fontNameInfo, string fontName, string subType, PdfCosStream pdfFontFile, bool isCidFont)
        {
            subType = ((PdfCosDictionary)pdfFontFile).GetKeyValueAsString(PdfNames.Subtype, subType);
            Stream stream = pdfFontFile.DecodedStream;
            return ProcessStdFontStream(fontNameInfo, fontName, subType, stream, true, isCidFont);
        }
        /// <summary>
        /// Loads from a stream and puts the stream position back afterward. Substitution streams
        /// are taken from the shared Mappings dictionary, so the same stream object may be read
        /// again for another key. Returns whether LoadFont produced info.
        /// </summary>
        private static bool ProcessStdFontStream(PdfFontNameInfo fontNameInfo, string fontName, string subType, Stream stream, bool useStdFont, bool isCidFont)
        {
            long savePosition = stream.Position;
            fontNameInfo.useStdFont = useStdFont;
            fontNameInfo.otfStandardFontNameInfo = StdFonts.LoadFont(stream, subType, fontName, 0, true, isCidFont, false);
            stream.Position = savePosition;
            return fontNameInfo.otfStandardFontNameInfo != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph map of a simple font. It chooses a cmap subtable,
        /// works out the glyph name of each code from Encoding, BaseEncoding and Differences, and
        /// resolves names or codes to glyph ids according to the outline type. It then fills in
        /// missing names and sets a 1-byte identity CMap.
        /// </summary>
        private static void OpenTypeFontDescriptorInfo(PdfFontNameInfo fontNameInfo, PdfCosDictionary font)
        {
            FontFile fontFile = fontNameInfo.otfStandardFontNameInfo.FontFile;
            int i = 0;
            // Flag value 4 is the PDF Symbolic bit of the descriptor Flags.
            bool isSymbolicFont = (fontNameInfo.FontFlags & 4) == 4;
            OtfEncodingRecordTable encodingRecord = null;
            // The first cmap subtable is the default. The loop then lets every later matching
            // subtable replace the choice, so the last match in file order wins.
            if (fontFile.EncodingRecords != null && fontFile.EncodingRecords.Length != 0)
            {
                encodingRecord = fontFile.EncodingRecords[0];
            }
            FontOutlineType outOfFont = fontFile.OutlineType;
            if (fontFile.EncodingRecords != null)
            {
                for (i = 0; i < fontFile.EncodingRecords.Length; i++)
                {
                    OtfEncodingRecordTable record = fontFile.EncodingRecords[i];
                    if (outOfFont == FontOutlineType.Type1)
                    {
                        // Type1 outlines prefer platform 7 or the Windows Unicode (3,1) subtable.
                        if (record.PlatformID == 7)
                        {
                            encodingRecord = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            encodingRecord = record;
                        }
                    }
                    else if (outOfFont == FontOutlineType.TrueType)
                    {
                        // TrueType outlines prefer Mac Roman (1,0), Windows Unicode (3,1), or for
                        // symbolic fonts Windows Symbol (3,0).
                        if (record.PlatformID == 1 && record.EncodingID == 0)
                        {
                            encodingRecord = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            encodingRecord = record;
                        }
                        else if (isSymbolicFont && record.PlatformID == 3 && record.EncodingID == 0)
                        {
                            encodingRecord = record;
                        }
                    }
                }
            }
            if (encodingRecord != null)
            {
                fontFile.EncodingRecord = encodingRecord;
            }

            int j = 0;
            fontNameInfo.CIDToGIDMap = new UInt16[256];
            string[] encodingNames = new string[256];

            // An Encoding name replaces the whole table with that predefined scheme, and
            // Differences are not considered.
            PdfCosName encodingName = font[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {
                encodingNames = PdfAdobeStandardEncoding.ObtainScheme(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encoding = font[PdfNames.Encoding] as PdfCosDictionary;

                if (encoding != null)
                {
                    PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        encodingNames = PdfAdobeStandardEncoding.ObtainScheme(baseEncoding.Value);
                    }
                    else if (!fontNameInfo.useStdFont && !isSymbolicFont)
                    {
                        encodingNames = PdfAdobeStandardEncoding.ObtainScheme("/StandardEncoding");
                    }

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        i = 0;
                        // A number in Differences sets the current code, and each following name
                        // fills that code and advances it. Example: [65 /A /B 97 /a] maps 65 to
                        // "A", 66 to "B" and 97 to "a". The leading slash is dropped, and codes
                        // outside 0..255 are skipped.
                        for (; i < differences.Length; i++)
                        {
                            PdfCosNumber number = differences[i] as PdfCosNumber;
                            if (number != null)
                            {
                                j = (int)number.Value;
                            }
                            PdfCosName name = differences[i] as PdfCosName;
                            if (name != null && j >= 0 && j < encodingNames.Length)
                            {
                                // A bare "/" (length 1) is skipped without advancing the code.
                                if (name.Value.Length > 1)              // like /C30
                                {
                                    encodingNames[j++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without any Encoding, an embedded Type1 program uses its built-in encoding.
                    // Non-embedded non-symbolic fonts use StandardEncoding, and the Symbol and
                    // ZapfDingbats fonts use their own schemes.
                    if (fontNameInfo.useStdFont && fontFile.OutlineType == FontOutlineType.Type1)
                    {
                        encodingNames = (fontFile as Type1FontFile).BuiltInEncoding;
                    }
                    else if (!fontNameInfo.useStdFont && !isSymbolicFont)
                    {
                        encodingNames = PdfAdobeStandardEncoding.ObtainScheme("/StandardEncoding");
                    }
                    else if (fontFile.FontName == "Symbol")
                    {
                        encodingNames = PdfAdobeStandardEncoding.ObtainScheme("/Symbol");
                    }
                    else if (fontFile.FontName == "ZapfDingbats")
                    {
                        encodingNames = PdfAdobeStandardEncoding.ObtainScheme("/ZapfDingbats");
                    }
                }
            }
            fontFile.EncodingNames = encodingNames;
            // Starts every code with the font's direct code lookup. Only the outline-specific
            // passes below replace entries.
            for (i = 0; i < 0x100; i++)
            {
                fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndex(i);
            }
            // The outline type used for mapping comes from the PDF Subtype, adjusted by the class
            // of the loaded font file. A /TrueType font backed by a standard or CFF file is mapped
            // like Type1, and a /Type1 font backed by a TrueType file like TrueType.
            string fontSubType = font.GetKeyValueAsString(PdfNames.Subtype, "");
            switch (fontSubType)
            {
                case "/Type1":
                    outOfFont = FontOutlineType.Type1;
                    if (fontFile is OpenTypeFontFile)
                    {
                        outOfFont = ((OpenTypeFontFile)fontFile).GlyphOutlineType;
                    }
                    if (fontFile is TrueTypeFontFile)
                    {
                        outOfFont = FontOutlineType.TrueType;
                    }
                    break;
                case "/MMType1":
                    outOfFont = FontOutlineType.Type1;
                    if (fontFile is OpenTypeFontFile)
                    {
                        outOfFont = ((OpenTypeFontFile)fontFile).GlyphOutlineType;
                    }
                    if (fontFile is TrueTypeFontFile)
                    {
                        outOfFont = FontOutlineType.TrueType;
                    }
                    break;
                case "/TrueType":
                    if (fontFile is StandardFontFile || fontFile is CffFontFile)
                    {
                        outOfFont = FontOutlineType.Type1;
                    }
                    else if (fontFile is OpenTypeFontFile)
                    {
                        outOfFont = ((OpenTypeFontFile)fontFile).GlyphOutlineType;
                    }
                    else
                    {
                        outOfFont = FontOutlineType.TrueType;
                    }
                    break;
                case "/CIDFontType0":
                    outOfFont = FontOutlineType.Type1;
                    break;
                case "/CIDFontType2":
                    outOfFont = FontOutlineType.TrueType;
                    break;
            }
            // Type1 glyphs are found by glyph name. Codes without a name keep the direct lookup.
            if (outOfFont == FontOutlineType.Type1)
            {
                for (i = 0; i < 0x100; i++)
                {
                    if (encodingNames[i] != null)
                    {
                        fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndexByName(encodingNames[i]);
                    }
                }
            }
            else if (outOfFont == FontOutlineType.TrueType)
            {
                // Non-symbolic TrueType with a Windows subtable goes name, then Unicode via the
                // glyph list, then glyph. A name with no Unicode value gets glyph 0 rather than
                // the direct lookup.
                if (!isSymbolicFont && fontFile.EncodingRecord != null && fontFile.EncodingRecord.PlatformID == 3)
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            int value = PdfAdobeGlyphList.LookupGlyphCode(encodingNames[i]);
                            if (value == 0)
                            {
                                fontNameInfo.CIDToGIDMap[i] = 0;
                            }
                            else
                            {
                                fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndex(value);
                            }
                        }
                    }
                }
                else if (!isSymbolicFont && fontFile.EncodingRecord != null && fontFile.EncodingRecord.PlatformID == 1)
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            int k = Array.IndexOf(PdfAdobeStandardEncoding.MacRomanEncoding, encodingNames[i]);
                            if (k <= 0)             // name is /.notdef, or not equal to current glyph
                            {
                                fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndexByName(encodingNames[i]);
                            }
                            else
                            {
                                fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndex(k);
                            }
                        }
                    }
                }
                else if (fontFile.EncodingRecord == null || fontFile.EncodingRecord.Encoding != (PdfFontEncoding)1)
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndexByName(encodingNames[i]);
                            if (fontNameInfo.CIDToGIDMap[i] == 0)
                            {
                                fontNameInfo.CIDToGIDMap[i] = (ushort)fontFile.GetGlyphIndex(i);
                            }
                        }
                    }
                }
            }
            // Every code that maps to a real glyph but has no name gets one, from the font file's
            // names or else from StandardEncoding at the same code.
            for (i = 0; i < 0x100; i++)
            {
                if (fontNameInfo.CIDToGIDMap[i] != 0 && encodingNames[i] == null)
                {
                    if (fontFile.EncodingNames != null && fontFile.EncodingNames[i] != null)
                    {
                        encodingNames[i] = fontFile.EncodingNames[i];
                    }
                    else
                    {
                        encodingNames[i] = PdfAdobeStandardEncoding.StandardEncoding[i];
                    }
                }
            }
            fontFile.EncodingNames = encodingNames;

            // Simple fonts always use 1-byte horizontal identity codes. The scheme name is
            // recorded only when Encoding was a name.
            fontNameInfo.encodingCMaps = PdfCMapParser.CreateIdentityEncoding(true, 1);
            if (encodingName != null)
            {
                fontNameInfo.encodingCMaps.FontEncodingScheme = encodingName.Value;
            }
        }
    }
}
