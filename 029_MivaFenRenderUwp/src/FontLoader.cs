/*
 * Builds a LoadedFont (font program, code-to-glyph table, encoding CMap and widths) from a PDF
 * font dictionary for rendering. There are three entry points: simple fonts, composite fonts
 * (through the first descendant CID font) and Type 3 fonts. Each path first resolves a font
 * program from one of four sources: a substitution mapping, an embedded font stream, a standard
 * font or a system font. Only then does it read the encoding and widths, because LoadEncoding and
 * LoadWidths read the FontInfo.FontProgram, Flags and MissingWidth that LoadFontProgram sets. The
 * only state shared between calls is the FontCache of the PdfFontSubstitution passed in. Width
 * tables are flat int arrays of triples (first code, last code, width), and vertical metrics are
 * five-tuples.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Stateless set of static loaders; anything reused across fonts lives in the caller's
    /// PdfFontSubstitution, not in this class.
    /// </summary>
    internal class FontLoader
    {
        /// <summary>
        /// Returns null when no font program could be resolved. Otherwise it fills the font
        /// program, then the encoding, then the widths; that order matters because the no-Widths
        /// branch of LoadWidths looks up widths by the glyph names that LoadEncoding writes onto
        /// the program.
        /// </summary>
        internal static LoadedFont LoadSimpleFont(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            String subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True both when /Encoding is absent and when it is a name rather than a dictionary;
            // it is passed on as the symbolic flag when a standard font is loaded without a
            // descriptor.
            Boolean encoding_dict_missing = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;

            LoadedFont font = new LoadedFont();

            PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor != null)
            {
                // With a descriptor, the full resolution order in LoadFontProgram applies
                // (substitutions, embedded stream, standard font, system font).
                LoadFontProgram(font, descriptor, baseFont, subtype, false, fontSubstitution);
            }
            else
            {
                // ZapfDingbats is always loaded as symbolic here, even when the font dictionary
                // carries its own encoding dictionary.
                if (baseFont == "/ZapfDingbats")
                    encoding_dict_missing = true;

                LoadStandardFont(font, baseFont, false, encoding_dict_missing);
            }

            // A null return lets the caller skip the font instead of rendering with no program.
            if (font.FontInfo.FontProgram == null)
                return null;

            LoadEncoding(font, fontDictionary);

            LoadWidths(font, fontDictionary);

            return font;
        }


        /// <summary>
        /// Only the first DescendantFonts entry is used, and it must be a CIDFontType0 or
        /// CIDFontType2 dictionary; any other shape yields null.
        /// </summary>
        internal static LoadedFont LoadCompositeFont(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendant_fonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if ((descendant_fonts == null) || (descendant_fonts.Length == 0))
                return null;

            PdfCosDictionary descendant_font_dict = descendant_fonts[0] as PdfCosDictionary;

            if (descendant_font_dict == null)
                return null;

            string subtype = descendant_font_dict.GetKeyValueAsString(PdfNames.Subtype, "");

            if ((subtype != "/CIDFontType0") && (subtype != "/CIDFontType2"))
                return null;

            // Kept as a raw object because it can be a predefined CMap name or an embedded CMap
            // stream; LoadCidFont handles both forms.
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream to_unicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string descendantBaseFont = descendant_font_dict.GetKeyValueAsString(PdfNames.BaseFont, "");

            // Writes the parent's BaseFont into the descendant dictionary in place, so the
            // name-keyed substitution lookups in LoadFontProgram use the Type0 font's name. The
            // document object itself changes as a result.
            if (baseFont != descendantBaseFont)
                descendant_font_dict[PdfNames.BaseFont] = new PdfCosName(baseFont);

            return LoadCidFont(descendant_font_dict, encoding, to_unicode, fontSubstitution);
        }


        /// <summary>
        /// Resolution precedence: the global forced substitution, then a per-name forced
        /// substitution, then the embedded stream, then a per-name mapping, then the /Default
        /// mapping, then a standard font (non-CID only), then a system font. A non-CID font that
        /// still has no program gets Courier New.
        /// </summary>
        private static void LoadFontProgram(LoadedFont font, PdfCosDictionary fontDescriptor, String fontName,
            string fontSubtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            string effectiveFontName = fontName;

            // The descriptor's FontName is only a fallback for loading; substitution keys below
            // are built from the original fontName, so an empty BaseFont is looked up under an
            // empty key.
            if (effectiveFontName == "")
                effectiveFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

            // Missing descriptor entries become 0. Flags may later be replaced by the program's
            // own flags when a standard font is loaded.
            font.Flags = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.ItalicAngle = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.Ascent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.Descent = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.CapHeight = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.XHeight = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            font.MissingWidth = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream font_file = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream font_file2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream font_file3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // FontFile wins over FontFile2, which wins over FontFile3, when more than one is
            // present.
            PdfCosStream fontStream = (font_file != null) ? font_file : ((font_file2 != null) ? font_file2 : font_file3);

            // Provisional; every substitution branch below resets it to false, which later changes
            // the default-encoding choices in LoadEncoding.
            font.IsEmbedded = fontStream != null;

            bool resolved = false;

            if (fontSubstitution != null)
            {
                // Cache pattern repeated for each substitution key: on the first use, the mapped
                // stream is loaded into this font and this LoadedFont object is stored in
                // FontCache. Later fonts with the same key copy only its FontInfo, so they share
                // one FontProgram object. Whatever LoadEncoding writes onto it (CurrentCmap,
                // GlyphNames) is then seen by every font using that key.
                if (fontSubstitution.Mappings.ContainsKey("/Default;forcesubstitution"))
                {
                    if (!fontSubstitution.FontCache.ContainsKey("/Default;forcesubstitution"))
                    {
                        // Mapping values are streams passed with isEmbedded false, so a substitute
                        // never counts as embedded.
                        LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings["/Default;forcesubstitution"],
                            false,
                            isCidFont);

                        fontSubstitution.FontCache["/Default;forcesubstitution"] = font;
                    }

                    font.FontInfo = fontSubstitution.FontCache["/Default;forcesubstitution"].FontInfo;

                    font.IsEmbedded = false;
                    resolved = true;
                }
            }

            if (!resolved && fontSubstitution != null)
            {
                // Key example: a font named /Arial is forced only if the mapping holds
                // "/Arial;forcesubstitution".
                if (fontSubstitution.Mappings.ContainsKey(fontName + ";forcesubstitution"))
                {
                    if (!fontSubstitution.FontCache.ContainsKey(fontName + ";forcesubstitution"))
                    {
                        var result = LoadEmbeddedFont(font, effectiveFontName, fontSubtype,
                            fontSubstitution.Mappings[fontName + ";forcesubstitution"], false, isCidFont);

                        fontSubstitution.FontCache[fontName + ";forcesubstitution"] = font;
                    }

                    font.FontInfo = fontSubstitution.FontCache[fontName + ";forcesubstitution"].FontInfo;

                    font.IsEmbedded = false;
                    resolved = true;
                }
            }

            if (!resolved)
            {
                // The embedded program is used only when no forced substitution matched.
                if (fontStream != null)
                {
                    LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontStream, isCidFont);
                }
                else
                {
                    if (fontSubstitution != null)
                    {
                        // Non-forced substitutions apply only to fonts without an embedded stream:
                        // first the exact name, then /Default.
                        if (fontSubstitution.Mappings.ContainsKey(fontName))
                        {
                            if (!fontSubstitution.FontCache.ContainsKey(fontName))
                            {
                                var result = LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings[fontName], false, isCidFont);

                                fontSubstitution.FontCache[fontName] = font;
                            }

                            font.FontInfo = fontSubstitution.FontCache[fontName].FontInfo;

                            font.IsEmbedded = false;
                            resolved = true;
                        }
                    }

                    if (!resolved && fontSubstitution != null)
                    {
                        if (fontSubstitution.Mappings.ContainsKey("/Default"))
                        {
                            if (!fontSubstitution.FontCache.ContainsKey("/Default"))
                            {
                                var result = LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings["/Default"], false,
                                    isCidFont);

                                fontSubstitution.FontCache["/Default"] = font;
                            }

                            font.FontInfo = fontSubstitution.FontCache["/Default"].FontInfo;

                            font.IsEmbedded = false;
                            resolved = true;
                        }
                    }

                    // A standard font is tried only for non-CID fonts whose name is recognised and
                    // whose subtype is not /TrueType; TrueType-declared fonts go to the system
                    // font loader instead.
                    if (!resolved && isCidFont == false)
                    {
                        if (StandardFont.IsStandardFontName(effectiveFontName))
                        {
                            if ((fontSubtype != "/TrueType"))
                            {
                                LoadStandardFont(font, fontName, true, false);
                                resolved = true;
                            }
                        }
                    }

                    if (!resolved)
                        LoadSystemFont(font, fontName, fontSubtype, true, isCidFont);
                }
            }

            // Last-resort fallback for simple fonts only; a CID font can leave here with no
            // program, and LoadCidFont then has to deal with that.
            if ((font.FontInfo == null) || (font.FontInfo.FontProgram == null))
            {
                if (isCidFont == false)
                    LoadStandardFont(font, "/CourierNew", false, false);
            }
        }


        /// <summary>
        /// Loads a built-in font by name with no stream and an empty subtype; isSymbolic is
        /// forwarded to the loader. The program's own Flags replace those taken from the
        /// descriptor, which drives the symbolic test in LoadEncoding.
        /// </summary>
        private static void LoadStandardFont(LoadedFont font, String fontName, bool isSubstitute, bool isSymbolic)
        {
            font.IsEmbedded = false;

            font.FontInfo = RenderingFontInfo.LoadFont(null, "", fontName, 0, true, false, isSymbolic);

            if (font.FontInfo.FontProgram != null)
                font.Flags = font.FontInfo.FontProgram.Flags;
        }


        /// <summary>
        /// Same as the standard loader, but it passes the declared subtype and the CID flag so the
        /// loader can choose a matching system font.
        /// </summary>
        private static void LoadSystemFont(LoadedFont font, String fontName, String fontSubtype, bool isSubstitute, bool isCidFont)
        {
            font.IsEmbedded = false;

            font.FontInfo = RenderingFontInfo.LoadFont(null, fontSubtype, fontName, 0, true, isCidFont, false);
        }


        /// <summary>
        /// A /Subtype on the font file stream (as FontFile3 streams carry) overrides the
        /// dictionary's subtype. The decoded, not raw, stream content is handed on.
        /// </summary>
        private static bool LoadEmbeddedFont(LoadedFont font, String fontName, String fontSubtype, PdfCosStream fontFile, bool isCidFont)
        {
            fontSubtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, fontSubtype);

            Stream stream = fontFile.DecodedStream;

            return LoadEmbeddedFont(font, fontName, fontSubtype, stream, true, isCidFont);
        }


        /// <summary>
        /// Saves and restores the stream position around the load. A substitution stream from
        /// Mappings can then be loaded again under another cache key starting from the same offset.
        /// Returns whether FontInfo was produced.
        /// </summary>
        private static bool LoadEmbeddedFont(LoadedFont font, String fontName, String fontSubtype, Stream embeddedFontProgram, bool isEmbedded, bool isCidFont)
        {
            long position = embeddedFontProgram.Position;

            font.IsEmbedded = isEmbedded;

            font.FontInfo = RenderingFontInfo.LoadFont(embeddedFontProgram, fontSubtype, fontName, 0, true, isCidFont, false);

            embeddedFontProgram.Position = position;

            return font.FontInfo != null;
        }

        /// <summary>
        /// Builds the simple-font encoding in stages. It picks a cmap subtable of the program, then
        /// derives a glyph name for each one-byte code 0..255. It maps codes to glyph indices
        /// according to the effective program type and fills in names for mapped codes that have
        /// none. It finishes with a 256-entry CidToGidMap and a one-byte identity CMap.
        /// </summary>
        private static void LoadEncoding(LoadedFont font, PdfCosDictionary fontDictionary)
        {
            FontProgram fontProgram = font.FontInfo.FontProgram;

            int i = 0;

            // Example: descriptor Flags 32 gives false, while Flags 4 or 36 give true.
            bool symbolic = (font.Flags & 4) == 4;//FontDescriptor::Symbolic is set

            // get encoding and glyph codes

            OtfEncodingRecordTable cmap = null;

            // The first subtable is the default choice when nothing below matches.
            if (fontProgram.EncodingRecords != null)
            {
                if (fontProgram.EncodingRecords.Length > 0)
                    cmap = fontProgram.EncodingRecords[0];
            }

            var type = fontProgram.ProgramType;

            if (fontProgram.EncodingRecords != null)
            {
                // Every record is visited, so the last matching one wins. For example, records
                // (1,0) then (3,1) on a type-0 program end with (3,1) selected.
                for (i = 0; i < fontProgram.EncodingRecords.Length; i++)
                {
                    var tmpCmap = fontProgram.EncodingRecords[i];

                    // Type1 programs prefer a platform 7 subtable or a (3,1) one; type-0 programs
                    // prefer (1,0) or (3,1), and take (3,0) only for symbolic fonts.
                    if (type == FontProgramType.Type1)
                    {
                        if (tmpCmap.PlatformID == 7) //Windows:2000+ (Unicode UCS-4)
                            cmap = tmpCmap;
                        else if (tmpCmap.PlatformID == 3) //Windows
                        {
                            if (tmpCmap.EncodingID == 1) //Unicode BMP16
                                cmap = tmpCmap;
                        }
                    }
                    else
                        if (type == 0)//Type1
                    {
                        if (tmpCmap.PlatformID == 1) //Mac
                        {
                            if (tmpCmap.EncodingID == 0) //MacRoman
                            {
                                cmap = tmpCmap;
                                continue;
                            }
                        }

                        if (tmpCmap.PlatformID == 3) //Windows
                        {
                            if (tmpCmap.EncodingID == 1) //Unicode BMP16
                            {
                                cmap = tmpCmap;
                                continue;
                            }
                        }

                        if (symbolic) //Flags::Symbolic
                        {
                            if (tmpCmap.PlatformID == 3) //Windows
                            {
                                if (tmpCmap.EncodingID == 0) //Symbol
                                    cmap = tmpCmap;
                            }
                        }
                    }
                }
            }

            // CurrentCmap changes only when the program has encoding records; otherwise the
            // program keeps whatever it had.
            if (cmap != null)
                fontProgram.CurrentCmap = cmap;

            // create encoding that will be used for this font

            int j = 0;

            // Indexed by the one-byte character code; each entry becomes a glyph index, and 0
            // means no glyph.
            ushort[] cidGlyphCodes = new ushort[256];

            string[] glyphNames = new string[256];
            PdfCosName encoding = fontDictionary[PdfNames.Encoding] as PdfCosName;

            // A named encoding replaces the glyph-name table wholesale; a Differences array can
            // only come with a dictionary.
            if (encoding != null)
            {
                glyphNames = EncodingGlyphNames.GetGlyphNames(encoding.Value);
            }
            else
            {
                PdfCosDictionary encodingDict =
                    fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDict != null)
                {
                    // "BaseEncoding" value in encoding dictionary
                    PdfCosName baseEncoding =
                        encodingDict[PdfNames.BaseEncoding] as PdfCosName;
                    // Without BaseEncoding, StandardEncoding is the base only for non-embedded,
                    // non-symbolic fonts; otherwise the table stays 256 nulls and only Differences
                    // fill it.
                    if (baseEncoding != null)
                    {
                        glyphNames = EncodingGlyphNames.GetGlyphNames(baseEncoding.Value);
                    }
                    else
                    {
                        // "StandardEnc" as default base encoding for non-symbolic fonts
                        // only for non-embedded fonts
                        if (!font.IsEmbedded && !symbolic)
                        {
                            glyphNames =
                                EncodingGlyphNames.GetGlyphNames("/StandardEncoding");
                        }
                    }

                    // "Differences" values from encoding dictionary
                    PdfCosArray differences =
                    encodingDict[PdfNames.Differences] as PdfCosArray;
                    // A number sets the current code and each following name is stored at that
                    // code, which then advances. Example: [32 /space /exclam 65 /A] gives
                    // 32=space, 33=exclam, 65=A. Names before any number start at code 0. A bare
                    // "/" is skipped without advancing, and out-of-range codes are ignored.
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber code = differences[i] as PdfCosNumber;
                            if (code != null)
                            {
                                j = (int)code.Value;
                            }

                            PdfCosName glyphName = differences[i] as PdfCosName;
                            if ((glyphName != null) && (j >= 0) &&
                                (j < glyphNames.Length))
                            {
                                if (glyphName.Value.Length > 1)
                                {
                                    // The leading slash is stripped so the stored names match the
                                    // program's glyph names.
                                    glyphNames[j++] = glyphName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // no encoding dictionary and embedded font - use builtin encoding

                    if (font.IsEmbedded &&
                        font.FontInfo.FontProgram.ProgramType == FontProgramType.Type1)
                    {
                        glyphNames =
                            (font.FontInfo.FontProgram as Type1EmbeddedFont).GlyphNames;
                    }
                    else if (!font.IsEmbedded && !symbolic)
                    {
                        glyphNames =
                            EncodingGlyphNames.GetGlyphNames("/StandardEncoding");
                    }
                    else if (font.FontInfo.FontProgram.FontName == "Symbol")
                    {
                        glyphNames =
                            EncodingGlyphNames.GetGlyphNames("/Symbol");
                    }
                    else if (font.FontInfo.FontProgram.FontName == "ZapfDingbats")
                    {
                        glyphNames =
                            EncodingGlyphNames.GetGlyphNames("/ZapfDingbats");
                    }
                }
            }

            // create mapping CID->GID

            string[] fontGlyphNames = fontProgram.GlyphNames;

            fontProgram.GlyphNames = glyphNames;

            // Default pass: each code is looked up directly through the program's current cmap.
            // The type-specific passes below overwrite only codes that have a glyph name.
            for (i = 0; i < 256; i++)
            {
                cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexOrFallback(i);
            }

            // The dictionary's Subtype, not only the program type, picks the mapping strategy; for
            // example, a /TrueType font whose program is CFF or standard is mapped by glyph name
            // like Type1. Type3 and unknown subtypes keep the program's own type.
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            FontProgramType encodingType = type;

            switch (subtype)
            {
                case "/Type1":
                    {
                        encodingType = FontProgramType.Type1;

                        // Substitutes report their own EncodingType, and a TrueType program
                        // standing in for a Type1 font is mapped as TrueType.
                        if (fontProgram is SubstituteFont)
                            encodingType = (fontProgram as SubstituteFont).EncodingType;

                        if (fontProgram is TrueTypeFontProgram)
                            encodingType = FontProgramType.TrueType;
                    }
                    break;

                case "/MMType1":
                    {
                        encodingType = FontProgramType.Type1;

                        if (fontProgram is SubstituteFont)
                            encodingType = (fontProgram as SubstituteFont).EncodingType;

                        if (fontProgram is TrueTypeFontProgram)
                            encodingType = FontProgramType.TrueType;
                    }
                    break;

                case "/TrueType":
                    {
                        if ((fontProgram is StandardFont) || (fontProgram is CffFontProgram))
                            encodingType = FontProgramType.Type1;
                        else if (fontProgram is SubstituteFont)
                            encodingType = (fontProgram as SubstituteFont).EncodingType;
                        else
                            encodingType = FontProgramType.TrueType;
                    }
                    break;

                case "/CIDFontType0":
                    {
                        encodingType = FontProgramType.Type1;
                    }
                    break;

                case "/CIDFontType2":
                    {
                        encodingType = FontProgramType.TrueType;
                    }
                    break;

                default:
                    break;
            }

            // Name-based mapping: codes with a name take the glyph found under that name, and
            // unnamed codes keep the default-pass value.
            if (encodingType == FontProgramType.Type1)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] == null)
                        continue;

                    cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexByName(glyphNames[i]);
                }
            }
            else if (encodingType == 0)
            {
                // Type1

                if (!symbolic && (fontProgram.CurrentCmap != null) && (fontProgram.CurrentCmap.PlatformID == 3)) //MS
                {
                    // 1.) PDF: no symbo::lic
                    // 2.) Font: MS cmap present (3,1) or (3,0)
                    // 3.) Font: AFM entry present, no cmap
                    // 4.) Use AGL to map glyph name to Unicode

                    // remapping Char Code -> Glyph Code using provided encoding

                    for (i = 0; i < 256; i++)
                    {

                        // Glyph name to Unicode through the Adobe Glyph List, then through the
                        // Windows cmap. Example: "A" gives 0x41, and the glyph is looked up for
                        // 0x41. An unknown name gives glyph 0.
                        if (glyphNames[i] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                            if (unicode == 0)
                            {
                                cidGlyphCodes[i] = 0;
                            }
                            else
                            {
                                cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexOrFallback(unicode);
                            }
                        }
                    }
                }
                else if (!symbolic && (fontProgram.CurrentCmap != null) && (fontProgram.CurrentCmap.PlatformID == 1)) //Mac
                {
                    // 1.) PDF: no symbo::lic
                    // 2.) Font: MAC cmap present (1,0)
                    // 3.) Font: (we don't have AFM glyph name tables for Macintosh specific charsets)
                    // 5.) Use MacRoman code page

                    // remapping Char Code -> Glyph Code using provided encoding

                    // Map a character code C to a glyph name G
                    // Look up G in the font's character encoding, retrieving the corresponding glyph name GName
                    // Look up glyph name GName in the standard Macintosh encoding to get character code C' (see Table D.2)
                    // Look up character code C' in the font's Mac platform 'cmap' subtable, retrieving the corresponding glyph
                    // number GN
                    // If GN is not 0, use it as the glyph number

                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            // The name's position in the MacRoman table becomes the code looked up
                            // in the Mac cmap. Example: a name at index 65 looks up code 65. A
                            // result of -1 (not found) or 0 falls back to lookup by name.
                            j = System.Array.IndexOf(
                                EncodingGlyphNames.macRoman, glyphNames[i]);

                            if (j <= 0)
                                cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexByName(glyphNames[i]);
                            else
                                cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexOrFallback(j);
                        }
                    }
                }
                else if ((fontProgram.CurrentCmap == null) || (fontProgram.CurrentCmap.Encoding != PdfFontEncoding.MacRoman))
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            // By name first; if that yields 0, the raw code is looked up through
                            // the cmap instead.
                            cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexByName(glyphNames[i]);
                            if (cidGlyphCodes[i] == 0)
                                cidGlyphCodes[i] = (ushort)fontProgram.GetGlyphIndexOrFallback(i);
                        }
                    }
                }
            }

            // Mapped codes without a name get the program's original name for that code if there
            // is one, otherwise the StandardEncoding name at the same position.
            for (i = 0; i < 256; i++)
            {
                if ((cidGlyphCodes[i] != 0) && (glyphNames[i] == null))
                {
                    if (fontGlyphNames != null)
                        if (fontGlyphNames[i] != null)
                        {
                            glyphNames[i] = fontGlyphNames[i];
                            continue;
                        }

                    glyphNames[i] = EncodingGlyphNames.standard[i];
                }
            }

            // The final name table is stored on the program; the no-Widths branch of LoadWidths
            // reads it later.
            fontProgram.GlyphNames = glyphNames;

            font.CidToGidMap = cidGlyphCodes;
            // Simple fonts always use a horizontal one-byte identity CMap; the real code-to-glyph
            // translation is in CidToGidMap, and only a named encoding is recorded as the CMap
            // name.
            font.Encoding = CMap.CreateIdentity(true, 1);

            if (encoding != null)
                font.Encoding.Name = encoding.Value;
        }


        /// <summary>
        /// Simple fonts use widths as given; only Type 3 fonts pass a scale derived from
        /// FontMatrix.
        /// </summary>
        private static void LoadWidths(LoadedFont font, PdfCosDictionary fontDictionary)
        {
            LoadWidths(font, fontDictionary, 1);
        }


        private static void LoadWidths(LoadedFont font, PdfCosDictionary fontDictionary, double widthScale)
        {
            // MissingWidth from the descriptor becomes the default width, unless the no-Widths
            // branch replaces the whole default entry.
            font.DefaultWidth[2] = (ushort)font.MissingWidth;

            PdfCosArray arrayVal = fontDictionary[PdfNames.Widths] as PdfCosArray;

            int codeRange;
            int firstCharCode;
            int lastCharCode;
            double glyphWidth;

            // Each code from FirstChar on becomes a triple (code, code, width). Example: FirstChar
            // 32, LastChar 34, Widths [250 333 408] gives [32,32,250, 33,33,333, 34,34,408].
            if (arrayVal != null)
            {
                firstCharCode = (int)fontDictionary.GetKeyValueAsNumber(
                    PdfNames.FirstChar, 0);

                lastCharCode = (int)fontDictionary.GetKeyValueAsNumber(
                    PdfNames.LastChar, 0);

                // sanity checks

                if ((firstCharCode < 0) || (lastCharCode > 255) ||
                    (firstCharCode > lastCharCode))
                {
                    firstCharCode = lastCharCode = 0;
                }

                glyphWidth = 0;

                font.Widths = new int[((3 * (lastCharCode - firstCharCode + 1)))];

                codeRange = lastCharCode - firstCharCode + 1;
                // When Widths is shorter than the declared range, only the available entries are
                // written and the remaining triples stay all zeros. Example: codes 32..40 with 5
                // widths leaves the last 4 triples as 0,0,0.
                if (codeRange > arrayVal.Length)
                {
                    codeRange = arrayVal.Length;    // some documents are incorrect
                    // and in this case
                    // IndexOutOfBound Exception
                    // will be thrown
                }

                for (int i = 0; i < codeRange; i++)
                {
                    // The width is truncated to int after scaling; for example, 500.7 becomes 500.
                    glyphWidth = arrayVal.GetElementAsNumber(i) * widthScale;

                    font.Widths[3 * i] = (i + firstCharCode);
                    font.Widths[3 * i + 1] = (i + firstCharCode);
                    font.Widths[3 * i + 2] = (int)glyphWidth;
                }
            }

            // Width by glyph name

            else
            {
                // Without a Widths array every code defaults to 1000. Known widths come from
                // standard font metrics looked up by the glyph names LoadEncoding assigned, using
                // Helvetica metrics when BaseFont is empty.
                font.DefaultWidth = new int[] { 0, 65535, 1000 };

                string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                    baseFont = "/Helvetica";

                font.Widths = StandardFont.GetWidths(baseFont,
                    font.FontInfo.FontProgram.GlyphNames);
            }
        }


        /// <summary>
        /// Needs a FontDescriptor and returns null without one. It builds the CMap from the
        /// encoding object, resolves the program with isCidFont true and reads CIDToGIDMap. It then
        /// parses W into horizontal width triples and W2 into vertical five-tuples. It also returns
        /// null when no program or no CMap results.
        /// </summary>
        private static LoadedFont LoadCidFont(PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            LoadedFont font = new LoadedFont();

            PdfCosDictionary descriptor = cidFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor == null)
                return null;

            string cidsystemInfoName = "";

            PdfCosDictionary cidsystemInfo = cidFontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidsystemInfo != null)
            {
                string registry = cidsystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidsystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                // Example: Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which later
                // selects a UCS2 CMap for non-embedded fonts.
                cidsystemInfoName = registry + "-" + ordering;
            }

            PdfCosName cmapName1 = encoding as PdfCosName;

            if (cmapName1 != null)
            {
                // Predefined CMap

                if (cmapName1.Value == "/Identity-H")
                {
                    font.Encoding = CMap.CreateIdentity(true, 2);
                }
                else if (cmapName1.Value == "/Identity-V")
                {
                    font.Encoding = CMap.CreateIdentity(false, 2);
                }
                else
                {
                    font.Encoding = CMap.GetPredefined(cmapName1.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // Embedded CMap

                PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))
                    [PdfNames.CMapName] as PdfCosName;

                // Two embedded CMap names are replaced by built-in CMaps: GB-EUC-H uses GBK-EUC-H,
                // and DLIdent-H uses a two-byte horizontal identity. Anything else is parsed from
                // the stream. An encoding that is neither a name nor a stream leaves Encoding
                // null, so the function returns null after loading the program.
                if (cmapName != null)
                {
                    if (cmapName.Value == "/GB-EUC-H")
                    {
                        font.Encoding = CMap.GetPredefined("/GBK-EUC-H");
                    }
                    else if (cmapName.Value == "/DLIdent-H")
                    {
                        font.Encoding = CMap.CreateIdentity(true, 2);
                    }
                }

                if (font.Encoding == null)
                {
                    font.Encoding = CMap.Parse(
                        (encoding as PdfCosStream));
                }
            }

            string subtype = cidFontDictionary.GetKeyValueAsString(
                PdfNames.Subtype, "");

            LoadFontProgram(font, descriptor, cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""),
                subtype, true, fontSubstitution);

            FontProgram service = font.FontInfo.FontProgram;

            if (service == null) return null;

            var type = service.ProgramType;

            PdfCosStream cidToGidMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The stream holds big-endian 16-bit glyph indices indexed by CID, and an odd trailing
            // byte is ignored. Example: bytes 00 05 01 02 map CID 0 to glyph 5 and CID 1 to glyph
            // 258. A name value such as /Identity is not a stream and skips this branch.
            if (cidToGidMap != null)
            {
                PdfStream cidGidMapStream = cidToGidMap.DecodedStream;
                font.CidToGidMap = new ushort[cidGidMapStream.Length / 2];

                for (int i = 0; i < font.CidToGidMap.Length; i++)
                {
                    font.CidToGidMap[i] = (ushort)
                        ((cidGidMapStream.ReadByte() << 8) + cidGidMapStream.ReadByte());
                }
            }
            else if (font.IsEmbedded == false)
            {
                //cid to gid is identity
                service.SelectUnicodeCmap();


                switch (cidsystemInfoName)
                {
                    case "Adobe-CNS1":
                        font.CodeMap = CMap.GetPredefined("/Adobe-CNS1-UCS2");
                        break;
                    case "Adobe-GB1":
                        font.CodeMap = CMap.GetPredefined("/Adobe-GB1-UCS2");
                        break;
                    case "Adobe-Japan1":
                        font.CodeMap = CMap.GetPredefined("/Adobe-Japan1-UCS2");
                        break;
                    case "Adobe-Japan2":
                        font.CodeMap = CMap.GetPredefined("/Adobe-Japan2-UCS2");
                        break;
                    case "Adobe-Korea1":
                        font.CodeMap = CMap.GetPredefined("/Adobe-Korea1-UCS2");
                        break;
                }
            }

            if (font.Encoding == null) return null;

            // Writing direction comes from the CMap: Identity-V and other vertical CMaps make the
            // font vertical.
            font.IsHorizontal = font.Encoding.IsHorizontal;

            // For program types 0 and colorInitialized, CidToGidMap is rebuilt from the same
            // CIDToGIDMap stream with PdfNumberReader, replacing the table read above.
            if (type == 0 || type == FontProgramType.colorInitialized)
            {
                PdfCosStream cidGidMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidGidMap != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream cidGidMapStream = cidGidMap.DecodedStream;

                    font.CidToGidMap = new ushort[cidGidMapStream.Length / 2];

                    for (int i = 0; i < font.CidToGidMap.Length; i++)
                    {
                        font.CidToGidMap[i] = PdfNumberReader.ReadUShort(cidGidMapStream, buffer);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort; the default entry covers codes 0..65535.
            ushort defaultWidth = (ushort)cidFontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            font.DefaultWidth = new int[] { 0, 65535, defaultWidth };

            // W uses two forms: "c [w1 w2 ...]" gives consecutive CIDs from c, and "cfirst clast
            // w" gives a range. Both become (first, last, width) triples kept sorted by first CID.
            // Example: [1 [500 600] 10 20 700] gives [0,0,0, 1,1,500, 2,2,600, 10,20,700].
            PdfCosArray widthArray = cidFontDictionary[PdfNames.W] as PdfCosArray;
            if (widthArray != null)
            {
                ushort elt0 = 0;
                PdfCosArray eltA = null;
                int elt1 = 0;
                int elt2 = 0;
                int width = 0;
                int i = 0;
                int len2 = 0;
                int len = widthArray.Length;
                int j = 0;
                List<int> list = new List<int>();

                while (i + 1 < len)
                {
                    elt0 = (ushort)widthArray.GetElementAsNumber(i);
                    eltA = widthArray[i + 1] as PdfCosArray;
                    width = list.Count;

                    // Scans triples backwards from the end and stops at the first one whose start
                    // is at or below elt0; each larger start moves the insertion point before it.
                    // Out-of-order input such as "100 [..] 5 [..]" therefore still ends sorted.
                    for (j = list.Count - 3; j >= 0; j -= 3)
                    {
                        if (elt0 >= list[j])
                        {
                            break;
                        }

                        width = j;
                    }

                    if (eltA != null)
                    {
                        for (len2 = eltA.Length, j = 0; j < len2; j++)
                        {
                            elt1 = (int)eltA.GetElementAsNumber(j);
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, elt1);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range form with no third element ends parsing; any remaining entries
                        // are ignored.
                        if (i + 2 >= len)
                            break;

                        elt1 = (int)widthArray.GetElementAsNumber(i + 1);
                        elt2 = (int)widthArray.GetElementAsNumber(i + 2);

                        list.Insert(width++, elt0);
                        list.Insert(width++, elt1);
                        list.Insert(width++, elt2);
                        i += 3;
                    }
                }

                // When the lowest start is not 0, a zero triple (0, 0, 0) is put at the front so
                // the table begins at code 0.
                if ((list.Count > 0) && (list[0] != 0))
                {
                    list.InsertRange(0, new int[] { 0, 0, 0 });
                }

                font.Widths = list.ToArray();
            }

            // W2 holds vertical metrics as five-tuples (first, last, w1y, vx, vy), sorted the same
            // way as W. Example: [20 [-1000 500 880]] gives [0,0,0,0,0, 20,20,-1000,500,880].
            PdfCosArray widthArray2 = cidFontDictionary[PdfNames.W2] as PdfCosArray;
            if (widthArray2 != null)
            {
                ushort elt0 = 0;
                PdfCosArray eltA = null;
                int elt1 = 0;
                int elt2 = 0;
                int elt3 = 0;
                int elt4 = 0;
                int width = 0;
                int i = 0;
                int len2 = 0;
                int len = widthArray2.Length;
                int j = 0;
                List<int> list = new List<int>();

                while (i + 1 < len)
                {
                    elt0 = (ushort)widthArray2.GetElementAsNumber(i);
                    eltA = widthArray2[i + 1] as PdfCosArray;
                    width = list.Count;

                    for (j = list.Count - 5; j >= 0; j -= 5)
                    {
                        if (elt0 >= list[j])
                        {
                            break;
                        }

                        width = j;
                    }

                    if (eltA != null)
                    {
                        // The array form takes groups of three numbers per CID; a trailing partial
                        // group is dropped by the integer division.
                        for (len2 = eltA.Length / 3, j = 0; j < len2; j++)
                        {
                            elt2 = (int)eltA.GetElementAsNumber(3 * j);
                            elt3 = (int)eltA.GetElementAsNumber(3 * j + 1);
                            elt4 = (int)eltA.GetElementAsNumber(3 * j + 2);
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, (ushort)(elt0 + j));
                            list.Insert(width++, elt2);
                            list.Insert(width++, elt3);
                            list.Insert(width++, elt4);
                        }

                        i += 2;
                    }
                    else
                    {
                        // The range form needs five elements; a shorter tail ends parsing.
                        if (i + 4 >= len)
                            break;

                        elt1 = (int)widthArray2.GetElementAsNumber(i + 1);
                        elt2 = (int)widthArray2.GetElementAsNumber(i + 2);
                        elt3 = (int)widthArray2.GetElementAsNumber(i + 3);
                        elt4 = (int)widthArray2.GetElementAsNumber(i + 4);

                        list.Insert(width++, elt0);
                        list.Insert(width++, elt1);
                        list.Insert(width++, elt2);
                        list.Insert(width++, elt3);
                        list.Insert(width++, elt4);
                        i += 5;
                    }
                }

                if ((list.Count > 0) && (list[0] != 0))
                {
                    list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                font.VerticalMetrics = list.ToArray();
            }

            return font;
        }


        /// <summary>
        /// Type 3 path: creates a Type3Font program, applies FontMatrix and FontBBox, then loads
        /// the encoding and widths scaled by the matrix, and finally the glyph procedures. The
        /// dictionary Subtype /Type3 hits the default case in LoadEncoding, so the program's own
        /// type decides the mapping there.
        /// </summary>
        internal static LoadedFont LoadType3Font(PdfCosDictionary fontDictionary)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            LoadedFont font = new LoadedFont();

            font.FontInfo = RenderingFontInfo.LoadFont(null, "/Type3", "", 0, false, false, false);

            Type3Font type3Font = font.FontInfo.FontProgram as Type3Font;

            PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                // A FontMatrix without exactly six numbers is ignored, leaving the program's
                // current matrix.
                if (fontMatrix.Length == 6)
                {
                    double[] matrix = CosArrayConverter.ToDoubleArray(fontMatrix);

                    type3Font.FontMatrix = new PdfMatrix(
                        matrix[0], matrix[1], matrix[2],
                        matrix[3], matrix[4], matrix[5]);
                }
            }
            PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if ((fontBBox != null) && (fontBBox.Length == 4))
            {
                type3Font.FontBBox =
                    CosArrayConverter.ToDoubleArray(fontBBox);
            }

            // Runs whether or not FontBBox was read, transforming whatever box the program holds
            // by the font matrix.
            type3Font.FontBBox = type3Font.FontMatrix.TransformRectangle(
                type3Font.FontBBox[0], type3Font.FontBBox[1],
                type3Font.FontBBox[2], type3Font.FontBBox[3]);

            LoadEncoding(font, fontDictionary);

            // Glyph-space widths are converted to the 1000-unit scale. Example: with M11 = 0.001
            // the scale is 1, and with M11 = 0.01 a width of 50 becomes 500.
            LoadWidths(font, fontDictionary,
                type3Font.FontMatrix.M11 * 1000);

            PdfCosDictionary charproc_dict =
                fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            // Glyph procedures are loaded last; a font without CharProcs keeps none.
            if (charproc_dict != null)
                type3Font.LoadCharProcs(charproc_dict);

            return font;
        }
    }
}
