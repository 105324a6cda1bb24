/*
 * Builds AssemblyResolver font objects from PDF font dictionaries for rendering. OpenAssistant
 * handles simple fonts, InsertSolution handles composite fonts through their first descendant, and
 * BatchBuildFunction handles fonts that carry FontMatrix, FontBBox and CharProcs.
 * ResolveFontProgram reads descriptor metrics and sets SaveServer by one of three routes:
 * substitution mappings, embedded FontFile streams, or standard and system lookups through
 * RegistryProvider.ViewOutline. BuildGlyphMap then fills a 256-entry code-to-glyph table with
 * glyph names. BuildWidths, or the W parsing in CreateCidFont, fills ReduceDialog as triples of
 * first code, last code and width. The BatchBuildContext dictionary of the fontSubstitution
 * argument is shared across calls, so each mapped substitute stream is loaded once.
 */
namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.TrueType;
	using MivaFen.Rendering;
	using MivaFen.Services;
    internal class NetworkInvoker
    {
        /// <summary>
        /// Returns null when no program can be read. BuildGlyphMap runs before BuildWidths because
        /// the width fallback reads the glyph names that BuildGlyphMap stores in SaveCondition.
        /// </summary>
        internal static AssemblyResolver OpenAssistant(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            // An Encoding that is a name, or that is absent, marks the font as symbolic here. The
            // flag only matters for the descriptor-less standard-font path below.
            bool isSymbolic = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);
            AssemblyResolver font = new AssemblyResolver();
            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                ResolveFontProgram(font, fontDescriptor, baseFont, subtype, false, fontSubstitution);
            }
            else
            {
                // Without a descriptor there is no Flags value or embedded program, so the font is
                // loaded by its BaseFont name. For one fixed name, the symbolic flag is forced on
                // whatever the Encoding entry holds.
                if (baseFont == TeltanexHelper.InsertSolution(8210))
                {
                    isSymbolic = true;
                }
                LoadStandardFont(font, baseFont, false, isSymbolic);
            }
            // A null ResolveXmlFile means no program was read, and the caller gets null instead of
            // a half-built font.
            if (font.SaveServer.ResolveXmlFile == null)
            {
                return null;
            }
            BuildGlyphMap(font, fontDictionary);
            BuildWidths(font, fontDictionary);
            return font;
        }
        /// <summary>
        /// Only the first entry of DescendantFonts is used. Its Subtype must equal one of two fixed
        /// names, otherwise null is returned.
        /// </summary>
        internal static AssemblyResolver InsertSolution(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }
            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
            if (descendantFont == null)
            {
                return null;
            }
            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            if (subtype != TeltanexHelper.InsertSolution(12598) && subtype != TeltanexHelper.InsertSolution(12625))
            {
                return null;
            }
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            string descendantBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            // The parent's BaseFont is written into the descendant dictionary itself. The name
            // then travels into CreateCidFont, where ResolveFontProgram uses it for substitution
            // lookups. Later readers of that dictionary also see the parent's name.
            if (baseFont != descendantBaseFont)
            {
                descendantFont[PdfNames.BaseFont] = (PdfCosObject)new PdfCosName(baseFont);
            }
            return CreateCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
        }
        /// <summary>
        /// Copies descriptor metrics into the font, then picks a program in fixed priority order.
        /// The order is: a fixed-key mapping, a baseFont-plus-suffix mapping, an embedded FontFile
        /// stream, a baseFont mapping, another fixed-key mapping, a standard font, and finally a
        /// system lookup. Missing numeric entries become 0.
        /// </summary>
        private static void ResolveFontProgram(AssemblyResolver font, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            // fontName falls back to the descriptor's FontName only for loading. The substitution
            // keys below still use baseFont, even when it is empty.
            string fontName = baseFont;
            if (fontName == string.Empty)
            {
                fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, string.Empty);
            }
            // Flags is kept in ViewOutline. BuildGlyphMap tests its bit value 4, the Symbolic flag
            // of PDF font descriptors.
            font.ViewOutline = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0d);
            font.TestDialog = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0d);
            font.NavigateAssistant = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0d);
            font.FindMethod = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0d);
            font.BuildAddin = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0d);
            font.DetachSelection = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0d);
            font.ReplaceDevice = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0d);
            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // When several are present, FontFile wins over FontFile2, which wins over FontFile3.
            PdfCosStream fontProgram = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
            // SearchDatabase marks the program as embedded. Every substitution branch resets it to
            // false because the program then comes from the mapping, not the PDF.
            font.SearchDatabase = fontProgram != null;
            // Mapped substitutes are cached by key in BatchBuildContext. The first font with a key
            // loads the mapped stream into itself and is stored. Later fonts with that key take
            // SaveServer from the stored font without reading the stream again.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TeltanexHelper.InsertSolution(12652)))
            {
                if (!fontSubstitution.BatchBuildContext.ContainsKey(TeltanexHelper.InsertSolution(12652)))
                {
                    // The six-argument overload takes the mapped stream directly with isEmbedded
                    // false. The same stream object can come back on a later call, so its position
                    // is restored after loading.
                    LoadEmbeddedFont(font, fontName, subtype, fontSubstitution.Mappings[TeltanexHelper.InsertSolution(12652)], false, isCidFont);
                    fontSubstitution.BatchBuildContext[TeltanexHelper.InsertSolution(12652)] = font;
                }
                font.SaveServer = fontSubstitution.BatchBuildContext[TeltanexHelper.InsertSolution(12652)].SaveServer;
                font.SearchDatabase = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont + TeltanexHelper.InsertSolution(12705)))
            {
                if (!fontSubstitution.BatchBuildContext.ContainsKey(baseFont + TeltanexHelper.InsertSolution(12705)))
                {
                    LoadEmbeddedFont(font, fontName, subtype, fontSubstitution.Mappings[baseFont + TeltanexHelper.InsertSolution(12705)], false, isCidFont);
                    fontSubstitution.BatchBuildContext[baseFont + TeltanexHelper.InsertSolution(12705)] = font;
                }
                font.SaveServer = fontSubstitution.BatchBuildContext[baseFont + TeltanexHelper.InsertSolution(12705)].SaveServer;
                font.SearchDatabase = false;
            }
            else if (fontProgram != null)
            {
                LoadEmbeddedFont(font, fontName, subtype, fontProgram, isCidFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont))
            {
                if (!fontSubstitution.BatchBuildContext.ContainsKey(baseFont))
                {
                    LoadEmbeddedFont(font, fontName, subtype, fontSubstitution.Mappings[baseFont], false, isCidFont);
                    fontSubstitution.BatchBuildContext[baseFont] = font;
                }
                font.SaveServer = fontSubstitution.BatchBuildContext[baseFont].SaveServer;
                font.SearchDatabase = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TeltanexHelper.InsertSolution(12742)))
            {
                if (!fontSubstitution.BatchBuildContext.ContainsKey(TeltanexHelper.InsertSolution(12742)))
                {
                    LoadEmbeddedFont(font, fontName, subtype, fontSubstitution.Mappings[TeltanexHelper.InsertSolution(12742)], false, isCidFont);
                    fontSubstitution.BatchBuildContext[TeltanexHelper.InsertSolution(12742)] = font;
                }
                font.SaveServer = fontSubstitution.BatchBuildContext[TeltanexHelper.InsertSolution(12742)].SaveServer;
                font.SearchDatabase = false;
            }
            else if (!isCidFont && PackageTree.ListSolution(fontName) && subtype != TeltanexHelper.InsertSolution(1185))
            {
                LoadStandardFont(font, baseFont, true, false);
            }
            else
            {
                LoadSystemFont(font, baseFont, subtype, true, isCidFont);
            }
            // Last resort for simple fonts: when no program was read, a fixed standard name is
            // loaded. CID fonts get no such fallback, and CreateCidFont returns null for them.
            if (font.SaveServer == null || font.SaveServer.ResolveXmlFile == null)
            {
                if (!isCidFont)
                {
                    LoadStandardFont(font, TeltanexHelper.InsertSolution(12759), false, false);
                }
            }
        }
        /// <summary>
        /// Loads by name with no stream and an empty subtype, and marks the program as not
        /// embedded. On success, the program's DeleteNode replaces the descriptor Flags in
        /// ViewOutline. That changes the symbolic test in BuildGlyphMap.
        /// </summary>
        private static void LoadStandardFont(AssemblyResolver font, string fontName, bool isStandardName, bool isSymbolic)
        {
            font.SearchDatabase = false;
            font.SaveServer = RegistryProvider.ViewOutline(null, string.Empty, fontName, 0, true, false, isSymbolic);
            if (font.SaveServer.ResolveXmlFile != null)
            {
                font.ViewOutline = font.SaveServer.ResolveXmlFile.DeleteNode;
            }
        }
        /// <summary>
        /// Like LoadStandardFont, but passes the subtype and the CID flag to ViewOutline. It leaves
        /// ViewOutline, and so the descriptor Flags, untouched.
        /// </summary>
        private static void LoadSystemFont(AssemblyResolver font, string fontName, string subtype, bool useSystemFonts, bool isCidFont)
        {
            font.SearchDatabase = false;
            font.SaveServer = RegistryProvider.ViewOutline(null, subtype, fontName, 0, true, isCidFont, false);
        }
        /// <summary>
        /// A Subtype on the FontFile stream itself overrides the dictionary subtype, because
        /// FontFile3 streams name their program format that way. Programs read here are flagged as
        /// embedded.
        /// </summary>
        private static bool LoadEmbeddedFont(AssemblyResolver font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
        {
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
            System.IO.Stream fontStream = fontFile.DecodedStream;
            return LoadEmbeddedFont(font, fontName, subtype, fontStream, true, isCidFont);
        }
        private static bool LoadEmbeddedFont(AssemblyResolver font, string fontName, string subtype, System.IO.Stream fontStream, bool isEmbedded, bool isCidFont)
        {
            // The stream position is saved and restored around parsing so a cached or shared
            // stream can be read again from the same place.
            long position = fontStream.Position;
            font.SearchDatabase = isEmbedded;
            font.SaveServer = RegistryProvider.ViewOutline(fontStream, subtype, fontName, 0, true, isCidFont, false);
            fontStream.Position = position;
            return font.SaveServer != null;
        }
        /// <summary>
        /// Builds the 256-entry code-to-glyph table (QuoteNetwork) and the code-to-name table
        /// (SaveCondition) for a single-byte font. It also picks the cmap subtable and sets
        /// ExtractEmulator. It needs SaveServer.ResolveXmlFile to be non-null.
        /// </summary>
        private static void BuildGlyphMap(AssemblyResolver font, PdfCosDictionary fontDictionary)
        {
            TemplateLayout fontProgram = font.SaveServer.ResolveXmlFile;
            int index = 0;
            bool isSymbolic = (font.ViewOutline & 4) == 4;
            EncodingRecord encodingRecord = null;
            // The first subtable is the default choice when none of the preferred platform and
            // encoding pairs below is present.
            if (fontProgram.ProcessClient != null)
            {
                if (fontProgram.ProcessClient.Length != 0)
                {
                    encodingRecord = fontProgram.ProcessClient[0];
                }
            }
            SymbolLoader fontType = fontProgram.AllocateAspect;
            // The loop does not stop on a match, so the last matching record wins. Example: for
            // the default type, records (1,0) then (3,1) end with (3,1). Platform 7 and (3,1)
            // count for colorAvailable. (3,0) counts only when the font is symbolic.
            if (fontProgram.ProcessClient != null)
            {
                index = 0;
                while (index < fontProgram.ProcessClient.Length)
                {
                    EncodingRecord record = fontProgram.ProcessClient[index];
                    if (fontType == SymbolLoader.colorAvailable)
                    {
                        if (record.PlatformID == 7)
                        {
                            encodingRecord = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            encodingRecord = record;
                        }
                    }
                    else if (fontType == default(SymbolLoader))
                    {
                        if (record.PlatformID == 1 && record.EncodingID == 0)
                        {
                            encodingRecord = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            encodingRecord = record;
                        }
                        else if (isSymbolic && record.PlatformID == 3 && record.EncodingID == 0)
                        {
                            encodingRecord = record;
                        }
                    }
                    index++;
                }
            }
            if (encodingRecord != null)
            {
                // The chosen subtable is stored as ChangeStub. The default-type branches below
                // pick their lookup strategy from its PlatformID and Encoding.
                fontProgram.ChangeStub = encodingRecord;
            }
            int code = 0;
            ushort[] glyphIds = new ushort[256];
            string[] glyphNames = new string[256];
            // A name Encoding selects a whole name table from DockingPaneProvider.BuildRegistry. A
            // dictionary Encoding starts from BaseEncoding and applies Differences on top.
            PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                glyphNames = DockingPaneProvider.BuildRegistry(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        glyphNames = DockingPaneProvider.BuildRegistry(baseEncoding.Value);
                    }
                    else if (!font.SearchDatabase && !isSymbolic)
                    {
                        glyphNames = DockingPaneProvider.BuildRegistry(TeltanexHelper.InsertSolution(8088));
                    }
                    // A number in Differences sets the current code, and each following name fills
                    // that code and advances it. Example: [32 /space /exclam 65 /A] gives
                    // 32=space, 33=exclam, 65=A. Codes outside the table are skipped.
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        index = 0;
                        while (index < differences.Length)
                        {
                            PdfCosNumber number = differences[index] as PdfCosNumber;
                            if (number != null)
                            {
                                code = (int)number.Value;
                            }
                            PdfCosName name = differences[index] as PdfCosName;
                            if (name != null && code >= 0 && code < glyphNames.Length)
                            {
                                // Value keeps its leading character, which Substring(1) strips. A
                                // name of length one or less is ignored and does not advance the
                                // code.
                                if (name.Value.Length > 1)
                                {
                                    glyphNames[code++] = name.Value.Substring(1);
                                }
                            }
                            index++;
                        }
                    }
                }
                else
                {
                    // With no Encoding entry at all: an embedded colorAvailable program supplies
                    // its own names from SymbolEditor. A plain non-symbolic font gets the fixed
                    // table. Two fixed SaveBuilder values each select their own named table.
                    if (font.SearchDatabase && font.SaveServer.ResolveXmlFile.AllocateAspect == SymbolLoader.colorAvailable)
                    {
                        glyphNames = (font.SaveServer.ResolveXmlFile as SymbolEditor).SaveCondition;
                    }
                    else if (!font.SearchDatabase && !isSymbolic)
                    {
                        glyphNames = DockingPaneProvider.BuildRegistry(TeltanexHelper.InsertSolution(8088));
                    }
                    else if (font.SaveServer.ResolveXmlFile.SaveBuilder == TeltanexHelper.InsertSolution(12782))
                    {
                        glyphNames = DockingPaneProvider.BuildRegistry(TeltanexHelper.InsertSolution(8195));
                    }
                    else if (font.SaveServer.ResolveXmlFile.SaveBuilder == TeltanexHelper.InsertSolution(12795))
                    {
                        glyphNames = DockingPaneProvider.BuildRegistry(TeltanexHelper.InsertSolution(8210));
                    }
                }
            }
            // The names are stored on the program before the raw-code pass. That pass gives every
            // code RebuildContext(code) as a starting glyph, which the type-specific passes below
            // then overwrite.
            fontProgram.SaveCondition = glyphNames;
            index = 0;
            while (index < 256)
            {
                glyphIds[index] = (ushort)fontProgram.RebuildContext(index);
                index++;
            }
            // fontType is recomputed from the dictionary Subtype, overriding the program's own
            // AllocateAspect used above for the cmap choice. For two subtypes, StreamTable
            // programs report their TestResource and XmlFileStack programs become keywordsEnabled.
            // Unmatched subtypes keep the program's value.
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            if (subtype == TeltanexHelper.InsertSolution(1155))
            {
                fontType = SymbolLoader.colorAvailable;
                if (fontProgram is StreamTable)
                {
                    fontType = (fontProgram as StreamTable).TestResource;
                }
                if (fontProgram is XmlFileStack)
                {
                    fontType = SymbolLoader.keywordsEnabled;
                }
            }
            else if (subtype == TeltanexHelper.InsertSolution(1168))
            {
                fontType = SymbolLoader.colorAvailable;
                if (fontProgram is StreamTable)
                {
                    fontType = (fontProgram as StreamTable).TestResource;
                }
                if (fontProgram is XmlFileStack)
                {
                    fontType = SymbolLoader.keywordsEnabled;
                }
            }
            else if (subtype == TeltanexHelper.InsertSolution(1185))
            {
                if (fontProgram is PackageTree || fontProgram is ProjectEditor)
                {
                    fontType = SymbolLoader.colorAvailable;
                }
                else
                {
                    fontType = SymbolLoader.keywordsEnabled;
                }
            }
            else if (subtype == TeltanexHelper.InsertSolution(12598))
            {
                fontType = SymbolLoader.colorAvailable;
            }
            else if (subtype == TeltanexHelper.InsertSolution(12625))
            {
                fontType = SymbolLoader.keywordsEnabled;
            }
            // colorAvailable programs map every named code by glyph name through ToggleFunction,
            // replacing the raw-code ids.
            if (fontType == SymbolLoader.colorAvailable)
            {
                index = 0;
                while (index < 256)
                {
                    if (glyphNames[index] != null)
                    {
                        glyphIds[index] = (ushort)fontProgram.ToggleFunction(glyphNames[index]);
                    }
                    index++;
                }
            }
            else if (fontType == default(SymbolLoader))
            {
                // Non-symbolic font with a platform-3 subtable: each name goes through the Adobe
                // Glyph List to a Unicode value, which is then looked up. Names with no Unicode
                // value give glyph 0, not the raw code.
                if (!isSymbolic && fontProgram.ChangeStub != null && fontProgram.ChangeStub.PlatformID == 3)
                {
                    index = 0;
                    while (index < 256)
                    {
                        if (glyphNames[index] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);
                            if (unicode == 0)
                            {
                                glyphIds[index] = 0;
                            }
                            else
                            {
                                glyphIds[index] = (ushort)fontProgram.RebuildContext(unicode);
                            }
                        }
                        index++;
                    }
                }
                else if (!isSymbolic && fontProgram.ChangeStub != null && fontProgram.ChangeStub.PlatformID == 1)
                {
                    index = 0;
                    while (index < 256)
                    {
                        if (glyphNames[index] != null)
                        {
                            code = Array.IndexOf<string>(DockingPaneProvider.childUserData, glyphNames[index]);
                            if (code <= 0)
                            {
                                glyphIds[index] = (ushort)fontProgram.ToggleFunction(glyphNames[index]);
                            }
                            else
                            {
                                glyphIds[index] = (ushort)fontProgram.RebuildContext(code);
                            }
                        }
                        index++;
                    }
                }
                else if (fontProgram.ChangeStub == null || fontProgram.ChangeStub.Encoding != PdfFontEncoding.Symbol)
                {
                    index = 0;
                    while (index < 256)
                    {
                        if (glyphNames[index] != null)
                        {
                            glyphIds[index] = (ushort)fontProgram.ToggleFunction(glyphNames[index]);
                            if (glyphIds[index] == 0)
                            {
                                glyphIds[index] = (ushort)fontProgram.RebuildContext(index);
                            }
                        }
                        index++;
                    }
                }
            }
            // Codes that resolve to a glyph but have no name get one, from the program's stored
            // names or else from DockingPaneProvider.generatorInstance. The width fallback can
            // then look them up by name.
            index = 0;
            while (index < 256)
            {
                if (glyphIds[index] != 0 && glyphNames[index] == null)
                {
                    if (fontProgram.SaveCondition == null || fontProgram.SaveCondition[index] == null)
                    {
                        glyphNames[index] = DockingPaneProvider.generatorInstance[index];
                    }
                    else
                    {
                        glyphNames[index] = fontProgram.SaveCondition[index];
                    }
                }
                index++;
            }
            fontProgram.SaveCondition = glyphNames;
            font.QuoteNetwork = glyphIds;
            // Simple fonts always get a fresh single-byte ExtractEmulator. Only a name Encoding is
            // recorded on it as QuoteVector.
            font.ExtractEmulator = ContextOptions.NavigateAssistant(true, 1);
            if (encodingName != null)
            {
                font.ExtractEmulator.QuoteVector = encodingName.Value;
            }
        }
        /// <summary>
        /// Simple fonts use widths as given. BatchBuildFunction passes its own scale.
        /// </summary>
        private static void BuildWidths(AssemblyResolver font, PdfCosDictionary fontDictionary)
        {
            BuildWidths(font, fontDictionary, 1d);
        }
        /// <summary>
        /// Fills ReduceDialog with triples of first code, last code and width. Example: FirstChar
        /// 32, LastChar 34, Widths [250 333 408] gives [32,32,250,33,33,333,34,34,408].
        /// CheckDatabase[2] holds the default width, taken from MissingWidth.
        /// </summary>
        private static void BuildWidths(AssemblyResolver font, PdfCosDictionary fontDictionary, double scale)
        {
            font.CheckDatabase[2] = (ushort)font.ReplaceDevice;
            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0d);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0d);
                // An invalid range collapses to the single code 0. Only the first element of
                // Widths is then used.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }
                int width = 0;
                // The array is sized from the declared range. When Widths is shorter, the
                // remaining triples stay all zero.
                font.ReduceDialog = new int[3 * (lastChar - firstChar + 1)];
                int count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }
                for (int index = 0; index < count; index++)
                {
                    // Scaled widths are truncated to int. Example: 0.5 × 1000 gives 500.
                    width = (int)(widths.GetElementAsNumber(index) * scale);
                    font.ReduceDialog[3 * index] = index + firstChar;
                    font.ReduceDialog[3 * index + 1] = index + firstChar;
                    font.ReduceDialog[3 * index + 2] = width;
                }
                return;
            }
            // Without Widths, the default becomes 1000. PackageTree.FormatBuilder builds the
            // triples from the base name and the glyph names set by BuildGlyphMap. An empty
            // BaseFont is replaced by a fixed name.
            font.CheckDatabase = new ushort[] { 0, 65535, 1000 };
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            if (baseFont == string.Empty)
            {
                baseFont = TeltanexHelper.InsertSolution(1121);
            }
            font.ReduceDialog = PackageTree.FormatBuilder(baseFont, font.SaveServer.ResolveXmlFile.SaveCondition);
        }
        /// <summary>
        /// Builds a composite font from a CIDFont dictionary. It needs a FontDescriptor and a
        /// readable program, otherwise it returns null. The Encoding sets the code-to-CID mapping
        /// (ExtractEmulator), CIDToGIDMap or the CIDSystemInfo collection sets the glyph mapping,
        /// and DW and W set the widths.
        /// </summary>
        private static AssemblyResolver CreateCidFont(PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            AssemblyResolver font = new AssemblyResolver();
            PdfCosDictionary fontDescriptor = cidFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }
            string collection = string.Empty;
            PdfCosDictionary systemInfo = cidFontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (systemInfo != null)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, string.Empty);
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, string.Empty);
                // The collection key joins Registry and Ordering with a fixed separator. It stays
                // empty when CIDSystemInfo is absent, and then matches none of the collections
                // below.
                collection = registry + TeltanexHelper.InsertSolution(8085) + ordering;
            }
            PdfCosName encodingName = encoding as PdfCosName;
            if (encodingName != null)
            {
                // Two fixed encoding names map to built-in two-byte emulators, with horizontal or
                // vertical writing chosen by the boolean. Any other name is looked up through
                // ContextOptions.SaveServer.
                if (encodingName.Value == TeltanexHelper.InsertSolution(12820))
                {
                    font.ExtractEmulator = ContextOptions.NavigateAssistant(true, 2);
                }
                else if (encodingName.Value == TeltanexHelper.InsertSolution(12843))
                {
                    font.ExtractEmulator = ContextOptions.NavigateAssistant(false, 2);
                }
                else
                {
                    font.ExtractEmulator = ContextOptions.SaveServer(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // Embedded CMap streams with one of two known CMapName values map to known
                // emulators. Any other stream is parsed by ContextOptions.FindMethod.
                PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == TeltanexHelper.InsertSolution(12866))
                    {
                        font.ExtractEmulator = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(12885));
                    }
                    else if (cmapName.Value == TeltanexHelper.InsertSolution(12906))
                    {
                        font.ExtractEmulator = ContextOptions.NavigateAssistant(true, 2);
                    }
                }
                if (font.ExtractEmulator == null)
                {
                    font.ExtractEmulator = ContextOptions.FindMethod(encoding as PdfCosStream);
                }
            }
            string subtype = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            // isCidFont true keeps the standard-name and fixed-fallback routes in
            // ResolveFontProgram from running.
            ResolveFontProgram(font, fontDescriptor, cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty), subtype, true, fontSubstitution);
            TemplateLayout fontProgram = font.SaveServer.ResolveXmlFile;
            if (fontProgram == null)
            {
                return null;
            }
            SymbolLoader fontType = fontProgram.AllocateAspect;
            PdfCosStream cidToGidMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMap != null)
            {
                // Each CID takes two bytes, high byte first. Example: bytes 01 02 give glyph 258.
                // An odd trailing byte is dropped by the integer division.
                PdfStream mapStream = cidToGidMap.DecodedStream;
                font.QuoteNetwork = new ushort[mapStream.Length / 2L];
                for (int index = 0; index < font.QuoteNetwork.Length; index++)
                {
                    font.QuoteNetwork[index] = (ushort)((mapStream.ReadByte() << 8) + mapStream.ReadByte());
                }
            }
            else if (!font.SearchDatabase)
            {
                // Without CIDToGIDMap and without an embedded program, a per-collection table is
                // loaded into NavigateQueue. Five known collections each have a named table, and
                // other collections get none.
                fontProgram.DeleteProcess();
                if (collection == TeltanexHelper.InsertSolution(12927))
                {
                    font.NavigateQueue = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(13042));
                }
                else if (collection == TeltanexHelper.InsertSolution(12948))
                {
                    font.NavigateQueue = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(13075));
                }
                else if (collection == TeltanexHelper.InsertSolution(12967))
                {
                    font.NavigateQueue = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(13106));
                }
                else if (collection == TeltanexHelper.InsertSolution(12992))
                {
                    font.NavigateQueue = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(13143));
                }
                else if (collection == TeltanexHelper.InsertSolution(13017))
                {
                    font.NavigateQueue = ContextOptions.SaveServer(TeltanexHelper.InsertSolution(13180));
                }
            }
            // ExtractEmulator is set only from a name or stream Encoding; otherwise the font is
            // rejected.
            if (font.ExtractEmulator == null)
            {
                return null;
            }
            font.HideXmlFile = font.ExtractEmulator.ResolveXmlFile;
            // For these two font types, CIDToGIDMap is read again through
            // PdfNumberReader.ReadUShort. The result replaces QuoteNetwork.
            if (fontType == default(SymbolLoader) || fontType == SymbolLoader.childUserData)
            {
                PdfCosStream gidMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (gidMap != null)
                {
                    byte[] buffer = new byte[64];
                    PdfStream gidStream = gidMap.DecodedStream;
                    font.QuoteNetwork = new ushort[gidStream.Length / 2L];
                    int index = 0;
                    while (index < font.QuoteNetwork.Length)
                    {
                        font.QuoteNetwork[index] = PdfNumberReader.ReadUShort(gidStream, buffer);
                        index++;
                    }
                }
            }
            // DW defaults to 1000 and fills slot 2 of CheckDatabase, where simple fonts keep
            // MissingWidth.
            ushort defaultWidth = (ushort)cidFontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000d);
            font.CheckDatabase = new ushort[] { 0, 65535, defaultWidth };
            // W has two forms: "c [w1 w2 ...]" gives consecutive CIDs their own widths, and
            // "cFirst cLast w" gives a range one width. The triples are kept sorted by first CID
            // by scanning back from the end for the insertion point.
            PdfCosArray widthArray = cidFontDictionary[PdfNames.W] as PdfCosArray;
            if (widthArray != null)
            {
                PdfCosArray rangeWidths = null;
                List<int> entries = new List<int>();
                int insertIndex = 0;
                int count = widthArray.Length;
                int position = 0;
                while (position < count)
                {
                    int firstCid = (ushort)widthArray.GetElementAsNumber(position);
                    rangeWidths = widthArray[position + 1] as PdfCosArray;
                    insertIndex = entries.Count;
                    // Example: W = [10 [500 600] 1 5 300]. The first entry gives
                    // [10,10,500,11,11,600]. For CID 1 the scan passes both triples, so the result
                    // is [1,5,300,10,10,500,11,11,600].
                    for (int entry = entries.Count - 3; entry >= 0; entry -= 3)
                    {
                        if (firstCid >= entries[entry])
                        {
                            break;
                        }
                        insertIndex = entry;
                    }
                    if (rangeWidths != null)
                    {
                        int length = rangeWidths.Length;
                        for (int offset = 0; offset < length; offset++)
                        {
                            int width = (int)rangeWidths.GetElementAsNumber(offset);
                            // CIDs are wrapped to 16 bits, matching the ushort cast of firstCid
                            // above.
                            entries.Insert(insertIndex++, (int)(ushort)(firstCid + offset));
                            entries.Insert(insertIndex++, (int)(ushort)(firstCid + offset));
                            entries.Insert(insertIndex++, width);
                        }
                        position += 2;
                    }
                    else
                    {
                        int lastCid = (int)widthArray.GetElementAsNumber(position + 1);
                        int width = (int)widthArray.GetElementAsNumber(position + 2);
                        entries.Insert(insertIndex++, firstCid);
                        entries.Insert(insertIndex++, lastCid);
                        entries.Insert(insertIndex++, width);
                        position += 3;
                    }
                }
                // When the lowest entry does not start at CID 0, a zero triple is prepended, so
                // CID 0 maps to width 0. In the example above, [0,0,0] goes in front.
                if (entries.Count > 0 && entries[0] != 0)
                {
                    entries.InsertRange(0, new int[3]);
                }
                font.ReduceDialog = entries.ToArray();
            }
            return font;
        }
        /// <summary>
        /// Builds a font whose program comes from a fixed subtype with no stream. It takes the
        /// glyph transform from FontMatrix and the bounds from FontBBox, and hands CharProcs to the
        /// program's DetachLine. The program must be a ProjectQueue.
        /// </summary>
        internal static AssemblyResolver BatchBuildFunction(PdfCosDictionary fontDictionary)
        {
            AssemblyResolver font = new AssemblyResolver
            {
                SaveServer = RegistryProvider.ViewOutline(null, TeltanexHelper.InsertSolution(1204), string.Empty, 0, false, false, false)
            };

            var type3Font = font.SaveServer.ResolveXmlFile as ProjectQueue;
            PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                if (fontMatrix.Length == 6)
                {
                    // Only a six-element FontMatrix is used, and it is converted to numbers by
                    // StubAttribute.InsertSolution.
                    var matrix = StubAttribute.InsertSolution(fontMatrix);
                    type3Font.CheckView = new MivaFen.Graphics.PdfMatrix(matrix[0], matrix[1],
                        matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    type3Font.TestImage = StubAttribute.InsertSolution(fontBBox);
                }
            }

            // The matrix must be set before this step, since FontBBox is mapped through it into
            // the bounds kept in TestImage.
            type3Font.TestImage = type3Font.CheckView.TransformRectangle(type3Font.TestImage[0], type3Font.TestImage[1],
                type3Font.TestImage[2], type3Font.TestImage[3]);
            BuildGlyphMap(font, fontDictionary);
            // Widths are in glyph space, so they are scaled by M11 × 1000. Example: with
            // FontMatrix [0.01 0 0 0.01 0 0], a width of 5 becomes 50. With 0.001 the scale is 1.
            BuildWidths(font, fontDictionary, type3Font.CheckView.M11 * 1000d);
            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                type3Font.DetachLine(charProcs);
            }

            return font;
        }
    }
}
