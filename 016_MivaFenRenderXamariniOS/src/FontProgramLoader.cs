/*
 * Turns PDF font dictionaries into PdfFontProgramInfo records for rendering: each record holds the
 * font program data, a code-to-glyph map, an encoding and width tables. Simple fonts go through
 * LoadSimpleFont, which calls LoadFontProgram, then BuildGlyphCodes, then LoadWidths. Composite
 * fonts go through LoadCompositeFont, which hands the first descendant to LoadCidFont. LoadCidFont
 * resolves the CMap, loads the program through the same LoadFontProgram and parses CIDToGIDMap, W
 * and W2. Substitute programs are cached in the caller's PdfFontSubstitution.LoadedFonts, so font
 * dictionaries that resolve to the same mapping key share one FontDataTable. Width tables are flat
 * int arrays of [first, last, width] triples, or quintuples for vertical metrics.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.IO;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Cff;
using MivaFen.Graphics.Fonts.Ttf;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.Type1;
using MivaFen.Rendering;
using MivaFen.Services;


namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Holder for the static loading routines; it keeps no fields, and the public constructor does
    /// nothing.
    /// </summary>
    class FontProgramLoader
    {
        public FontProgramLoader()
        {
        }

        /// <summary>
        /// Returns null when no font data could be obtained, even after the standard-font fallback
        /// inside LoadFontProgram; otherwise returns a record with glyph codes and widths filled
        /// in.
        /// </summary>
        internal static PdfFontProgramInfo LoadSimpleFont(PdfCosDictionary dictionary, PdfFontSubstitution fontSubstitution)
        {
            // Missing BaseFont or Subtype entries come back as empty strings, and later lookups
            // compare against those empty values.
            string fontName = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string fontSubtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when the Encoding entry is absent or is not a dictionary, for example when it
            // is a plain name.
            bool baseEncodingPresent = dictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            PdfFontProgramInfo fontProgramInfo = new PdfFontProgramInfo();

            // A font descriptor sends the font down the embedded-or-substituted path; without one,
            // only a built-in standard font by BaseFont name is tried.
            PdfCosDictionary fontDescriptorDictionary = dictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptorDictionary != null)
            {
                //look for font file

                LoadFontProgram(fontProgramInfo, fontDescriptorDictionary, fontName, fontSubtype, false, fontSubstitution);

            }
            else
            {
                // For this one specific font name the flag is forced to true, whatever the
                // Encoding entry holds.
                if (fontName == StringTable.GetString(37511))
                {
                    baseEncodingPresent = true;
                }

                LoadStandardFont(fontProgramInfo, fontName, false, baseEncodingPresent);
            }

            // Glyph codes and widths both read FontData, so a font with no program data is
            // rejected here rather than half-built.
            if (fontProgramInfo.FontDataTable.FontData == null)
            {
                return null;
            }


            // Order matters: BuildGlyphCodes stores FontEncodingNames on the font data, and
            // LoadWidths reads those names when the dictionary has no Widths array.
            BuildGlyphCodes(fontProgramInfo, dictionary);
            LoadWidths(fontProgramInfo, dictionary);

            return fontProgramInfo;
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used, and only CIDFontType0 or CIDFontType2
        /// descendants are accepted; anything else yields null.
        /// </summary>
        internal static PdfFontProgramInfo LoadCompositeFont(PdfCosDictionary dictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = dictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            PdfCosDictionary fontDictionary = descendantFonts[0] as PdfCosDictionary;

            if (fontDictionary == null)
            {
                return null;
            }

            string compositeFontSubtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // Reaches the null return for every subtype except the two CID font types.
            if (compositeFontSubtype != "CIDFontType0")
            {
                if (compositeFontSubtype != "CIDFontType2")
                {
                    return null;
                }
            }



            // Encoding and ToUnicode are read from the Type0 dictionary, not from the descendant,
            // and are passed into LoadCidFont.
            PdfCosObject encoding = dictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = dictionary[PdfNames.ToUnicode] as PdfCosStream;

            string compositeFontName = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            // Writes the Type0 BaseFont into the descendant dictionary itself, so LoadCidFont,
            // which reads BaseFont from the descendant, uses the outer name for substitution
            // lookups. For example, if the outer name is "ABC+Foo-Identity-H" and the descendant's
            // is "ABC+Foo", the descendant now carries "ABC+Foo-Identity-H".
            if (compositeFontName != fontName)
            {
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(compositeFontName);
            }


            return LoadCidFont(fontDictionary, encoding, toUnicode, fontSubstitution);
        }

        /// <summary>
        /// Copies descriptor metrics into fontProgramInfo, then picks one source for the program in
        /// this order: the substitution mapping under a fixed key; the mapping under the font name
        /// plus a fixed suffix; the embedded FontFile stream; the mapping under the exact font
        /// name; the mapping under a second fixed key; a built-in standard font; a system font.
        /// Simple fonts that still lack data then get a fixed standard font. Composite fonts are
        /// left empty, and LoadCidFont then returns null.
        /// </summary>
        static void LoadFontProgram(PdfFontProgramInfo fontProgramInfo, PdfCosDictionary fontDescriptorDictionary, string fontNameOverride, string fontSubtype, bool compositeFont, PdfFontSubstitution fontSubstitution)
        {
            string fontName = fontNameOverride;
            // An empty override makes the descriptor's own FontName the name used for loading. The
            // substitution keys below still use the override as given.
            if (fontName == "")
            {
                fontName = fontDescriptorDictionary.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Every metric defaults to 0 when the descriptor lacks it. Flags may later be
            // overwritten by LoadStandardFont with the built-in font's flags.
            fontProgramInfo.Flags = (int)fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontProgramInfo.ItalicAngle = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontProgramInfo.Ascent = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontProgramInfo.Descent = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontProgramInfo.CapHeight = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontProgramInfo.XHeight = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontProgramInfo.MissingWidth = fontDescriptorDictionary.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);


            PdfCosStream fontFileStream = fontDescriptorDictionary[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2Stream = fontDescriptorDictionary[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3Stream = fontDescriptorDictionary[PdfNames.FontFile3] as PdfCosStream;

            // Takes the first present stream among FontFile, FontFile2 and FontFile3, in that
            // order.
            PdfCosStream fileStream = fontFileStream != null ? fontFileStream : (fontFile2Stream != null ? fontFile2Stream : fontFile3Stream);


            // Records whether the PDF carries a program. Each substitution branch below resets
            // this to false even when a stream exists, so BuildGlyphCodes treats a substitute as
            // non-embedded.
            fontProgramInfo.EmbeddedFont = (fileStream != null);

            // The first font to hit a mapping loads it into its own record and stores that record
            // in LoadedFonts. Every later font with the same key copies the cached FontDataTable
            // instead of parsing again. This branch runs before the embedded-stream check, so this
            // mapping overrides embedded programs.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(StringTable.GetString(41972)))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(StringTable.GetString(41972)))
                {
                    LoadEmbeddedFont(fontProgramInfo, fontName, fontSubtype, fontSubstitution.Mappings[StringTable.GetString(41972)], false, compositeFont);
                    fontSubstitution.LoadedFonts[StringTable.GetString(41972)] = fontProgramInfo;
                }
                fontProgramInfo.FontDataTable = fontSubstitution.LoadedFonts[StringTable.GetString(41972)].FontDataTable;
                fontProgramInfo.EmbeddedFont = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontNameOverride + StringTable.GetString(42025)))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(fontNameOverride + StringTable.GetString(42025)))
                {
                    bool tt = LoadEmbeddedFont(fontProgramInfo, fontName, fontSubtype, fontSubstitution.Mappings[fontNameOverride + StringTable.GetString(42025)], false, compositeFont);
                    fontSubstitution.LoadedFonts[fontNameOverride + StringTable.GetString(42025)] = fontProgramInfo;
                }

                fontProgramInfo.FontDataTable = fontSubstitution.LoadedFonts[fontNameOverride + StringTable.GetString(42025)].FontDataTable;
                fontProgramInfo.EmbeddedFont = false;
            }
            else if (fileStream != null)
            {
                bool ok = LoadEmbeddedFont(fontProgramInfo, fontName, fontSubtype, fileStream, compositeFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontNameOverride))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(fontNameOverride))
                {
                    bool installed = LoadEmbeddedFont(fontProgramInfo, fontName, fontSubtype, fontSubstitution.Mappings[fontNameOverride], false, compositeFont);
                    fontSubstitution.LoadedFonts[fontNameOverride] = fontProgramInfo;
                }
                fontProgramInfo.FontDataTable = fontSubstitution.LoadedFonts[fontNameOverride].FontDataTable;
                fontProgramInfo.EmbeddedFont = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(StringTable.GetString(42062)))
            {
                if (!fontSubstitution.LoadedFonts.ContainsKey(StringTable.GetString(42062)))
                {
                    bool installed = LoadEmbeddedFont(fontProgramInfo, fontName, fontSubtype, fontSubstitution.Mappings[StringTable.GetString(42062)], false, compositeFont);
                    fontSubstitution.LoadedFonts[StringTable.GetString(42062)] = fontProgramInfo;
                }

                fontProgramInfo.FontDataTable = fontSubstitution.LoadedFonts[StringTable.GetString(42062)].FontDataTable;
                fontProgramInfo.EmbeddedFont = false;
            }
            else if (!compositeFont && StandardFontTable.IsStandardFont(fontName) && fontSubtype != "TrueType")
            {
                LoadStandardFont(fontProgramInfo, fontNameOverride, true, false);
            }
            else
            {
                // The subtype is passed in the position of LoadSystemFont's parameter named
                // fontName.
                LoadSystemFont(fontProgramInfo, fontNameOverride, fontSubtype, true, compositeFont);
            }


            // A missing table or missing data both count as a failed load. Only simple fonts get
            // the fixed fallback font.
            if (fontProgramInfo.FontDataTable == null || fontProgramInfo.FontDataTable.FontData == null)
            {
                if (!compositeFont)
                {
                    LoadStandardFont(fontProgramInfo, StringTable.GetString(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Replaces any earlier table with a built-in one looked up by name, with no stream. It
        /// copies the built-in PdfFlags over the descriptor flags, so BuildGlyphCodes' symbolic
        /// test uses the standard font's flags.
        /// </summary>
        private static void LoadStandardFont(PdfFontProgramInfo fontProgramInfo, string fontNameOverride, bool symbolic, bool baseEncodingPresent)
        {
            fontProgramInfo.EmbeddedFont = false;
            fontProgramInfo.FontDataTable = FontDataFactory.GetFontTable(null, "", fontNameOverride, 0, true, false, baseEncodingPresent);
            if (fontProgramInfo.FontDataTable.FontData != null)
            {
                fontProgramInfo.Flags = fontProgramInfo.FontDataTable.FontData.PdfFlags;
            }
        }

        /// <summary>
        /// Sets EmbeddedFont to false and asks the factory for a table by subtype and name with no
        /// stream. The result may carry null FontData, which LoadFontProgram checks afterwards.
        /// </summary>
        private static void LoadSystemFont(PdfFontProgramInfo fontProgramInfo, string fontNameOverride, string fontName, bool symbolic, bool compositeFont)
        {
            fontProgramInfo.EmbeddedFont = false;
            fontProgramInfo.FontDataTable = FontDataFactory.GetFontTable(null, fontName, fontNameOverride, 0, true, compositeFont, false);
        }


        /// <summary>
        /// The stream's own Subtype entry, when present, replaces the caller's subtype before
        /// parsing. The stream is then decoded and parsed with EmbeddedFont set to true.
        /// </summary>
        private static bool LoadEmbeddedFont(PdfFontProgramInfo fontProgramInfo, string fontNameOverride, string fontName, PdfCosStream stream, bool compositeFont)
        {
            fontName = stream.GetKeyValueAsString(PdfNames.Subtype, fontName);
            Stream streamStream = stream.DecodedStream;
            return LoadEmbeddedFont(fontProgramInfo, fontNameOverride, fontName, streamStream, true, compositeFont);
        }

        /// <summary>
        /// Saves and restores the stream position around parsing, so a stream held in the
        /// substitution mappings can be handed to the factory again from the same point. Returns
        /// true when any table came back, even if its FontData is null.
        /// </summary>
        private static bool LoadEmbeddedFont(PdfFontProgramInfo fontProgramInfo, string fontNameOverride, string fontName, Stream stream, bool embeddedFont, bool compositeFont)
        {
            long streamPosition = stream.Position;
            fontProgramInfo.EmbeddedFont = embeddedFont;

            fontProgramInfo.FontDataTable = FontDataFactory.GetFontTable(stream, fontName, fontNameOverride, 0, true, compositeFont, false);
            stream.Position = streamPosition;
            return fontProgramInfo.FontDataTable != null;

        }

        /// <summary>
        /// Builds a 256-entry array mapping single-byte character codes to glyph codes for the
        /// program. It first picks a cmap subtable, then derives the 256 glyph names from the
        /// Encoding entry (name, dictionary with Differences) or from the program's own encoding.
        /// It seeds every code with MapCharCode(i) and then, depending on the resolved program
        /// type, resolves codes by glyph name, by Unicode through the Adobe Glyph List, or by Mac
        /// Roman position. Finally it fills in names for codes that map to a glyph but have none.
        /// </summary>
        private static void BuildGlyphCodes(PdfFontProgramInfo fontProgramInfo, PdfCosDictionary fontDictionary)
        {
            FontData fontData = fontProgramInfo.FontDataTable.FontData;

            int i = 0;
            // Bit value 4 of the font flags is the PDF Symbolic flag; it steers which cmap
            // subtable and which fallback names are chosen.
            bool symbolic = (fontProgramInfo.Flags & 4) == 4;

            OtfEncodingRecordTable encodingTable = null;

            if (fontData.EncodingTables != null)
            {
                if (fontData.EncodingTables.Length != 0)
                {
                    // The first subtable is the default when no later rule matches.
                    encodingTable = fontData.EncodingTables[0];
                }
            }

            FontProgramType requestedEncoding = fontData.ProgramType;

            // Later matches overwrite earlier ones, so the last qualifying subtable in table order
            // wins. For Type1 programs, platform 7 or platform 3 encoding 1 qualifies. For
            // TrueType, (1,0) and (3,1) always qualify and (3,0) qualifies only for symbolic
            // fonts. For example, subtables [(1,0),(3,1)] end with (3,1).
            if (fontData.EncodingTables != null)
            {
                for (i = 0; i < fontData.EncodingTables.Length; i++)
                {
                    OtfEncodingRecordTable et = fontData.EncodingTables[i];
                    if (requestedEncoding == FontProgramType.Type1)
                    {
                        if (et.PlatformID == 7)
                        {
                            encodingTable = et;
                        }
                        else if (et.PlatformID == 3)
                        {
                            if (et.EncodingID == 1)
                            {
                                encodingTable = et;
                            }
                        }
                    }
                    else if (requestedEncoding == FontProgramType.TrueType)
                    {
                        if (et.PlatformID == 1)
                        {
                            if (et.EncodingID == 0)
                            {
                                encodingTable = et;
                                continue;
                            }
                        }
                        if (et.PlatformID == 3)
                        {
                            if (et.EncodingID == 1)
                            {
                                encodingTable = et;
                                continue;
                            }
                        }
                        if (symbolic)
                        {
                            if (et.PlatformID == 3)
                            {
                                if (et.EncodingID == 0)
                                {
                                    encodingTable = et;
                                }
                            }
                        }

                    }

                }

            }

            // The font's existing EncodingTable is kept when no subtable was found.
            if (encodingTable != null)
            {
                fontData.EncodingTable = encodingTable;
            }

            // Serves as the running code while reading Differences, and is reused below as a Mac
            // Roman index.
            int difference = 0;

            // Zero glyph codes and null names both mean "unmapped"; later passes skip or fill
            // those slots.
            ushort[] glyphCodes = new ushort[256];
            string[] glyphNames = new string[256];

            // A name-valued Encoding replaces the whole name table with that named encoding.
            // Differences only exist in the dictionary form.
            PdfCosName baseEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (baseEncodingName != null)
            {
                glyphNames = GlyphNameTables.GetEncodingGlyphNames(baseEncodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    // BaseEncoding wins. Otherwise only non-embedded, non-symbolic fonts get
                    // StandardEncoding; any other font keeps 256 null names before Differences
                    // apply.
                    PdfCosName encodingBase = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (encodingBase != null)
                    {
                        glyphNames = GlyphNameTables.GetEncodingGlyphNames(encodingBase.Value);
                    }
                    else if (!fontProgramInfo.EmbeddedFont && !symbolic)
                    {
                        glyphNames = GlyphNameTables.GetEncodingGlyphNames("StandardEncoding");
                    }

                    // A number sets the current code, and each following name is stored there
                    // before the code advances. For example, [32 /space /exclam 65 /A] gives
                    // 32=space, 33=exclam and 65=A. Names outside 0..length-1 are ignored. The
                    // first character of the name value is dropped, and names of one character or
                    // fewer neither store nor advance.
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber diffCode = differences[i] as PdfCosNumber;
                            if (diffCode != null)
                            {
                                difference = (int)diffCode.Value;
                            }

                            PdfCosName diffName = differences[i] as PdfCosName;

                            if (diffName != null && difference >= 0 && difference < glyphNames.Length)
                            {
                                if (diffName.Value.Length > 1)
                                {
                                    glyphNames[difference++] = diffName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without an Encoding entry, an embedded Type1 program supplies its own
                    // built-in names. A non-embedded non-symbolic font gets StandardEncoding.
                    // Otherwise the FontFormat string selects a fixed named table; any other
                    // format leaves all names null.
                    if (fontProgramInfo.EmbeddedFont && fontData.ProgramType == FontProgramType.Type1)
                    {
                        glyphNames = (fontData as Type1FontTable).FontEncodingNames;
                    }
                    else if (!fontProgramInfo.EmbeddedFont && !symbolic)
                    {
                        glyphNames = GlyphNameTables.GetEncodingGlyphNames("StandardEncoding");
                    }
                    else if (fontData.FontFormat == StringTable.GetString(42102))
                    {
                        glyphNames = GlyphNameTables.GetEncodingGlyphNames(StringTable.GetString(3271));
                    }
                    else if (fontData.FontFormat == StringTable.GetString(42115))
                    {
                        glyphNames = GlyphNameTables.GetEncodingGlyphNames(StringTable.GetString(37511));
                    }
                }
            }

            // Every code is first mapped by number through the font's own cmap or encoding. These
            // values stay as defaults wherever the passes below do not overwrite them.
            fontData.FontEncodingNames = glyphNames;
            for (i = 0; i < 256; i++)
            {
                glyphCodes[i] = (ushort)fontData.MapCharCode(i);
            }

            // The dictionary subtype overrides the program's own type for the lookup strategy.
            // Type1 and MMType1 programs backed by OpenType use its outline type, and those backed
            // by TrueType become Direct. TrueType-subtype fonts backed by standard or CFF data are
            // treated as Type1. Any other subtype, such as Type3, keeps fontData.ProgramType.
            string fontSubtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            FontProgramType fileType = fontData.ProgramType;

            switch (fontSubtype)
            {
                case "Type1":
                    {
                        fileType = FontProgramType.Type1;

                        if (fontData is OpenTypeFontTable)
                        {
                            fileType = (fontData as OpenTypeFontTable).OutlineType;
                        }

                        if (fontData is TrueTypeFontTable)
                        {
                            fileType = FontProgramType.Direct;
                        }
                    }
                    break;
                case "MMType1":
                    {
                        fileType = FontProgramType.Type1;

                        if (fontData is OpenTypeFontTable)
                        {
                            fileType = (fontData as OpenTypeFontTable).OutlineType;
                        }

                        if (fontData is TrueTypeFontTable)
                        {
                            fileType = FontProgramType.Direct;
                        }
                    }
                    break;
                case "TrueType":
                    {
                        if (fontData is StandardFontTable || fontData is CffFontTable)
                        {
                            fileType = FontProgramType.Type1;
                        } 
                        else if (fontData is OpenTypeFontTable)
                        {
                            fileType = (fontData as OpenTypeFontTable).OutlineType;
                        }
                        else
                        {
                            fileType = FontProgramType.Direct;
                        }

                    }
                    break;
                case "CIDFontType0":
                    {
                        fileType = FontProgramType.Type1;
                    }
                    break;
                case "CIDFontType2":
                    {
                        fileType = FontProgramType.Direct;
                    }
                    break;
            }

            // Type1 programs resolve each named code through the program's name-to-code lookup;
            // codes with null names keep their numeric default.
            if (fileType == FontProgramType.Type1)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        glyphCodes[i] = (ushort)fontData.GetCharacterCode(glyphNames[i]);
                    }
                }
            }
            else if (fileType == FontProgramType.TrueType)
            {
                // With a non-symbolic font and a Windows cmap, each name is turned into a Unicode
                // value through the Adobe Glyph List and then mapped through the cmap. For
                // example, "A" gives 0x41, then MapCharCode(0x41). Names the list does not know
                // yield glyph code 0.
                if (!symbolic && fontData.EncodingTable != null && fontData.EncodingTable.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            int unicodeValue = (int)PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                            if (unicodeValue == 0)
                            {
                                glyphCodes[i] = 0;
                            }
                            else
                            {
                                glyphCodes[i] = (ushort)fontData.MapCharCode(unicodeValue);
                            }
                        }
                    }
                }
                else if (!symbolic && fontData.EncodingTable != null && fontData.EncodingTable.PlatformID == 1)
                {
                    // With a Mac cmap, the name's position in the Mac Roman name table is used as
                    // the code. For example, a name at index 65 maps through MapCharCode(65). A
                    // name that is not found (-1), or one at index 0, falls back to lookup by
                    // name.
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            difference = Array.IndexOf(GlyphNameTables.MacRomanGlyphNames, glyphNames[i]);
                            if (difference <= 0)
                            {
                                glyphCodes[i] = (ushort)fontData.GetCharacterCode(glyphNames[i]);
                            }
                            else
                            {
                                glyphCodes[i] = (ushort)fontData.MapCharCode(difference);
                            }
                        }

                    }

                }
                else if (fontData.EncodingTable == null || fontData.EncodingTable.Encoding != PdfFontEncoding.Symbol)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            glyphCodes[i] = (ushort)fontData.GetCharacterCode(glyphNames[i]);

                            if (glyphCodes[i] == 0)
                            {
                                glyphCodes[i] = (ushort)fontData.MapCharCode(i);
                            }
                        }

                    }
                }
            }

            // Codes that map to a glyph but carry no name are given one, taken from the font
            // data's encoding names when present and otherwise from the standard glyph name table
            // at the same code.
            for (i = 0; i < 256; i++)
            {
                if ((glyphCodes[i] != 0) && (glyphNames[i] == null))
                {
                    if (fontData.FontEncodingNames != null)
                    {
                        if (fontData.FontEncodingNames[i] != null)
                        {
                            glyphNames[i] = fontData.FontEncodingNames[i];
                            continue;
                        }
                    }
                    glyphNames[i] = GlyphNameTables.StandardGlyphNames[i];
                }
            }

            fontData.FontEncodingNames = glyphNames;

            fontProgramInfo.GlyphCodes = glyphCodes;
            // Every simple or Type3 font gets an encoding built with the same factory arguments. A
            // base encoding name is attached only when Encoding was a name object.
            fontProgramInfo.FontEncoding = FontEncodingFactory.CreateEncoding(true, 1);

            if (baseEncodingName != null)
            {
                fontProgramInfo.FontEncoding.BaseEncodingName = baseEncodingName.Value;
            }


        }


        /// <summary>
        /// Simple fonts use an unscaled factor of 1; Type3 fonts call the scaled overload directly.
        /// </summary>
        private static void LoadWidths(PdfFontProgramInfo fontProgramInfo, PdfCosDictionary fontDictionary)
        {
            LoadWidths(fontProgramInfo, fontDictionary, 1);
        }

        /// <summary>
        /// With a Widths array, builds one [code, code, width] triple per entry starting at
        /// FirstChar. For example, FirstChar 32, LastChar 34 and Widths [250 333 408] give
        /// [32,32,250, 33,33,333, 34,34,408]. Without one, it falls back to standard-font metrics.
        /// </summary>
        private static void LoadWidths(PdfFontProgramInfo fontProgramInfo, PdfCosDictionary fontDictionary, double scaleFactor)
        {
            // The descriptor's MissingWidth goes into the width slot of the default range triple.
            fontProgramInfo.FontWidthsRange[2] = (ushort)fontProgramInfo.MissingWidth;

            PdfCosArray widthsArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widthsArray != null)
            {
                int firstCode = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastCode = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // Codes outside 0..255, or a reversed range, collapse to a single slot for code 0.
                if (firstCode < 0 || lastCode > 255 || firstCode > lastCode)
                {
                    firstCode = lastCode = 0;
                }

                int currentValue = 0;
                fontProgramInfo.CustomWidths = new int[3 * (lastCode - firstCode + 1)];
                int loopEnd = lastCode - firstCode + 1;
                // A Widths array shorter than the range fills only the leading triples; the
                // remaining triples stay all zeros.
                if (loopEnd > widthsArray.Length)
                {
                    loopEnd = widthsArray.Length;
                }

                for (int j = 0; j < loopEnd; j++)
                {
                    // The factor converts Type3 glyph-space widths. For a FontMatrix with M11 =
                    // 0.001 the factor is 1, so widths pass through unchanged.
                    currentValue = (int)(widthsArray.GetElementAsNumber(j) * scaleFactor);
                    fontProgramInfo.CustomWidths[3 * j] = j + firstCode;
                    fontProgramInfo.CustomWidths[3 * j + 1] = j + firstCode;
                    fontProgramInfo.CustomWidths[3 * j + 2] = currentValue;
                }

                return;
            }
            else
            {
                // The default triple [0, 0xFFFF, 1000] covers every code and replaces the whole
                // range array set above.
                fontProgramInfo.FontWidthsRange = new int[] { 0, 0xFFFF, 1000 };
                string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

                if (fontName == "")
                {
                    fontName = "Helvetica";
                }

                // Widths come from the built-in metrics for BaseFont (Helvetica when it is empty),
                // indexed by the glyph names that BuildGlyphCodes stored, which is why that call
                // must run first.
                fontProgramInfo.CustomWidths = StandardFontTable.GetWidths(fontName, fontProgramInfo.FontDataTable.FontData.FontEncodingNames);

                return;
            }
        }

        /// <summary>
        /// Requires a font descriptor; otherwise it returns null. It resolves FontEncoding from the
        /// Encoding name or CMap stream and loads the program as a composite font. It then fills
        /// GlyphCodes from CIDToGIDMap, or sets an ordering-based Encoding for non-embedded fonts,
        /// and finally builds the W and W2 width tables. It returns null when no program data or no
        /// FontEncoding results.
        /// </summary>
        private static PdfFontProgramInfo LoadCidFont(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            PdfFontProgramInfo fontImageList = new PdfFontProgramInfo();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                return null;
            }


            // Forms "Registry-Ordering"; for example "Adobe" and "Japan1" give "Adobe-Japan1". It
            // stays empty without CIDSystemInfo.
            string ordering = "";
            PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string orderingValue = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                ordering = registry + "-" + orderingValue;
            }

            // Two fixed names get factory encodings with opposite first arguments; every other
            // name is looked up by name.
            PdfCosName encName = encoding as PdfCosName;
            if (encName != null)
            {
                if (encName.Value == StringTable.GetString(42140))
                {
                    fontImageList.FontEncoding = FontEncodingFactory.CreateEncoding(true, 2);
                }
                else if (encName.Value == StringTable.GetString(42163))
                {
                    fontImageList.FontEncoding = FontEncodingFactory.CreateEncoding(false, 2);
                }
                else
                {
                    fontImageList.FontEncoding = FontEncodingFactory.FromName(encName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // The CMap stream's dictionary is read for CMapName; Identity-H and Identity-V get
                // fixed encodings.
                PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == "Identity-H")
                    {
                        fontImageList.FontEncoding = FontEncodingFactory.FromName(StringTable.GetString(759));
                    }
                    else if (cmapName.Value == "Identity-V")
                    {
                        fontImageList.FontEncoding = FontEncodingFactory.CreateEncoding(false, 2);
                    }
                }

                // An unrecognised or missing CMapName means the CMap is parsed from the stream's
                // content.
                if (fontImageList.FontEncoding == null)
                {
                    fontImageList.FontEncoding = FontEncodingFactory.FromCMapStream((encoding as PdfCosStream));
                }
            }

            string fontSubtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // Passing true for compositeFont disables the standard-font branch and the final
            // standard fallback, so a failed load ends in null below.
            LoadFontProgram(fontImageList, fontDescriptor, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), fontSubtype, true, fontSubstitution);
            FontData fd = fontImageList.FontDataTable != null ? fontImageList.FontDataTable.FontData : null;

            if (fd == null)
            {
                return null;
            }

            FontProgramType fontEncoding = fd.ProgramType;

            // Each CID takes two big-endian bytes holding its glyph id, and the array index is the
            // CID. For example, bytes 00 05 00 07 map CID 0 to 5 and CID 1 to 7. An odd trailing
            // byte is dropped by the integer division. A name-valued CIDToGIDMap is not a stream
            // and skips this branch.
            PdfCosStream cidToGidMapStream = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMapStream != null)
            {
                PdfStream cidStrem = cidToGidMapStream.DecodedStream;
                fontImageList.GlyphCodes = new ushort[cidStrem.Length / 2];

                for (int i = 0; i < fontImageList.GlyphCodes.Length; i++)
                {
                    fontImageList.GlyphCodes[i] = (ushort)((cidStrem.ReadByte() << 8) + cidStrem.ReadByte());
                }

            }
            else if (!fontImageList.EmbeddedFont)
            {
                fd.LoadFontTables();
                switch (ordering)
                {
                    case "Adobe-Japan1":
                        {
                            fontImageList.Encoding = FontEncodingFactory.FromName("Japan1");
                        }break;
                    case "Adobe-Japan2":
                        {
                            fontImageList.Encoding = FontEncodingFactory.FromName("Japan2");
                        }break;
                    case "Adobe-CNS1":
                        {
                            fontImageList.Encoding = FontEncodingFactory.FromName("CNS1");
                        }break;
                    case "Adobe-GB1":
                        {
                            fontImageList.Encoding = FontEncodingFactory.FromName("GB1");
                        }break;
                    case "Adobe-Korea1":
                        {
                            fontImageList.Encoding = FontEncodingFactory.FromName("Korea1");
                        }break;
                }

            }

            // Covers an Encoding that is neither a name nor a stream, and a CMap stream whose
            // parse produced nothing.
            if (fontImageList.FontEncoding == null)
            {
                return null;
            }

            fontImageList.LookupTable = fontImageList.FontEncoding.LookupTable;


            // For TrueType and Identity program types, the CIDToGIDMap stream is read again with
            // PdfNumberReader.ReadUShort, using a 64-byte scratch buffer, and replaces GlyphCodes
            // built above.
            if (fontEncoding == FontProgramType.TrueType || fontEncoding == FontProgramType.Identity)
            {
                PdfCosStream cidToGidMapStream2 = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cidToGidMapStream2 != null)
                {
                    byte[] read = new byte[64];
                    PdfStream cidStrem = cidToGidMapStream2.DecodedStream;
                    fontImageList.GlyphCodes = new ushort[cidStrem.Length / 2];
                    for (int i = 0; i < fontImageList.GlyphCodes.Length; i++)
                    {
                        fontImageList.GlyphCodes[i] = PdfNumberReader.ReadUShort(cidStrem, read);
                    }
                }

            }

            // DW defaults to 1000, and the triple [0, 0xFFFF, DW] applies to every CID that W does
            // not list.
            ushort dw = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            fontImageList.FontWidthsRange = new int[] { 0, 0xFFFF, dw };

            // W mixes two forms: "c [w1 w2 ...]" gives one triple per listed width, and "cfirst
            // clast w" gives one range triple. Triples are kept ordered by first code by scanning
            // back from the end over earlier triples. For example, W [10 [500 600] 1 5 700] first
            // builds [10,10,500, 11,11,600], then inserts [1,5,700] at the front.
            PdfCosArray wArray = fontDictionary[PdfNames.W] as PdfCosArray;


            if (wArray != null)
            {

                int currentCode = 0;
                int tempCode, tempCode2;
                int tempWidth;
                int numberOfItems, insertIndex;
                PdfCosArray wArray2 = null;
                List<int> iwList = new List<int>();
                insertIndex = 0;
                numberOfItems = wArray.Length;

                for (int i = 0; i < numberOfItems; )
                {
                    // A lone trailing element ends parsing; it is not read.
                    if (i + 1 >= numberOfItems)
                    {
                        break;
                    }

                    // Codes are truncated to 16 bits before use.
                    currentCode = (ushort)wArray.GetElementAsNumber(i);
                    wArray2 = wArray[i + 1] as PdfCosArray;
                    insertIndex = iwList.Count;
                    for (int exIndex = iwList.Count - 3; exIndex >= 0; exIndex -= 3)
                    {
                        if (currentCode >= iwList[exIndex])
                        {
                            break;
                        }

                        insertIndex = exIndex;
                    }

                    if (wArray2 != null)
                    {
                        int itemsCount = wArray2.Length;
                        for (tempCode = 0; tempCode < itemsCount; tempCode++)
                        {
                            tempWidth = (int)wArray2.GetElementAsNumber(tempCode);
                            iwList.Insert(insertIndex++, (ushort)(currentCode + tempCode));
                            iwList.Insert(insertIndex++, (ushort)(currentCode + tempCode));
                            iwList.Insert(insertIndex++, tempWidth);
                        }

                        i += 2;
                    }
                    else
                    {
                        // An incomplete range triple at the end stops parsing; entries already
                        // read are kept.
                        if (i + 2 >= numberOfItems)
                        {
                            break;
                        }

                        tempCode2 = (int)wArray.GetElementAsNumber(i + 1);
                        tempWidth = (int)wArray.GetElementAsNumber(i + 2);

                        iwList.Insert(insertIndex++, currentCode);
                        iwList.Insert(insertIndex++, tempCode2);
                        iwList.Insert(insertIndex++, tempWidth);

                        i += 3;
                    }

                }

                // Adds a leading [0,0,0] triple whenever the first triple does not start at code
                // 0. In the example above this gives [0,0,0, 1,5,700, ...].
                if (iwList.Count > 0)
                {
                    if ((int)iwList[0] != 0)
                    {
                        iwList.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }
                fontImageList.CustomWidths = iwList.ToArray();

            }

            // W2 holds vertical metrics as quintuples [first, last, w1y, vx, vy], sorted the same
            // way as W. The array form consumes three numbers per CID, so a trailing incomplete
            // group is ignored. The range form needs five elements.
            PdfCosArray w2Array = fontDictionary[PdfNames.W2] as PdfCosArray;


            if (w2Array != null)
            {

                int currentCode = 0;
                int tempCode2;
                int tempWidth;
                int tempVectorX, tempVectorY;
                int j, numberOfItems, insertIndex;
                PdfCosArray wArray2 = null;
                List<int> iwList = new List<int>();
                insertIndex = 0;
                numberOfItems = w2Array.Length;
                for (int i = 0; i < numberOfItems; )
                {
                    if (i + 1 >= numberOfItems)
                    {
                        break;
                    }

                    currentCode = (ushort)w2Array.GetElementAsNumber(i);
                    wArray2 = w2Array[i + 1] as PdfCosArray;
                    insertIndex = iwList.Count;
                    for (int exIndex = iwList.Count - 5; exIndex >= 0; exIndex -= 5)
                    {
                        if (currentCode >= iwList[exIndex])
                        {
                            break;
                        }

                        insertIndex = exIndex;
                    }

                    if (wArray2 != null)
                    {
                        int itemsCount = wArray2.Length / 3;
                        for (j = 0; j < itemsCount; j++)
                        {
                            tempWidth = (int)wArray2.GetElementAsNumber(3 * j);
                            tempVectorX = (int)wArray2.GetElementAsNumber(3 * j + 1);
                            tempVectorY = (int)wArray2.GetElementAsNumber(3 * j + 2);
                            iwList.Insert(insertIndex++, (ushort)(currentCode + j));
                            iwList.Insert(insertIndex++, (ushort)(currentCode + j));
                            iwList.Insert(insertIndex++, tempWidth);
                            iwList.Insert(insertIndex++, tempVectorX);
                            iwList.Insert(insertIndex++, tempVectorY);
                        }

                        i += 2;
                    }
                    else
                    {
                        // Fewer than five elements left for the range form ends parsing and keeps
                        // what was read.
                        if (i + 4 >= numberOfItems)
                        {
                            break;
                        }

                        tempCode2 = (int)w2Array.GetElementAsNumber(i + 1);
                        tempWidth = (int)w2Array.GetElementAsNumber(i + 2);
                        tempVectorX = (int)w2Array.GetElementAsNumber(i + 3);
                        tempVectorY = (int)w2Array.GetElementAsNumber(i + 4);

                        iwList.Insert(insertIndex++, currentCode);
                        iwList.Insert(insertIndex++, tempCode2);
                        iwList.Insert(insertIndex++, tempWidth);
                        iwList.Insert(insertIndex++, tempVectorX);
                        iwList.Insert(insertIndex++, tempVectorY);

                        i += 5;
                    }

                }

                if (iwList.Count > 0)
                {
                    // Adds a leading all-zero quintuple when the first entry does not start at
                    // code 0, mirroring the W table.
                    if ((int)iwList[0] != 0)
                    {
                        iwList.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }
                fontImageList.CustomVectorWidths = iwList.ToArray();
            }


            return fontImageList;
        }



        /// <summary>
        /// Builds a Type3 font from a built-in Type3 data table chosen by a fixed key. It then
        /// applies FontMatrix (only when it has six numbers) and FontBBox (only when it has four).
        /// Glyph codes and scaled widths are built from the dictionary, and the glyph procedures
        /// are loaded from CharProcs when present.
        /// </summary>
        internal static PdfFontProgramInfo LoadType3Font(PdfCosDictionary fontDictionary)
        {
            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            PdfFontProgramInfo fontImageList =  new PdfFontProgramInfo();
            fontImageList.FontDataTable = FontDataFactory.GetFontTable(null, StringTable.GetString(3225), "", 0, false, false, false);


            Type3FontTable t3fd = fontImageList.FontDataTable.FontData as Type3FontTable;
            PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;


            if (fontMatrix != null)
            {
                if (fontMatrix.Length == 6)
                {
                    double[] array = fontMatrix.ToArrayOfDouble();
                    t3fd.FontMatrix = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }
            }


            PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    t3fd.FontBBox = fontBBox.ToArrayOfDouble();
                }
            }


            // Maps the bounding box through FontMatrix, so the stored box is in text-space units
            // rather than glyph units.
            t3fd.FontBBox = t3fd.FontMatrix.TransformRectangle(t3fd.FontBBox[0], t3fd.FontBBox[1], t3fd.FontBBox[2], t3fd.FontBBox[3]);

            BuildGlyphCodes(fontImageList, fontDictionary);

            // Type3 widths are in glyph space, so they are scaled by M11 × 1000 into thousandths
            // of text space. For example, M11 = 0.01 turns a width of 50 into 500.
            LoadWidths(fontImageList, fontDictionary, t3fd.FontMatrix.M11 * 1000d);

            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;


            if (charProcs != null)
            {
                // Glyph procedures are loaded only when CharProcs is a dictionary; otherwise the
                // font has no glyph procedures loaded here.
                t3fd.LoadGlyphs(charProcs);
            }
   
            return fontImageList;
        }





    }
}
