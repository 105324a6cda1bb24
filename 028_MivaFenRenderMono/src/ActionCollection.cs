/*
 * Builds DatabaseManager objects, which carry the font program, encoding and widths the renderer
 * needs, from PDF font dictionaries. CloseDevice handles simple fonts, OrderToolbar handles
 * composite fonts through their first descendant, and AllocateToolbar handles fonts drawn from
 * CharProcs. Each path first puts a loaded font into DisconnectPackage through BatchBuildTemplate
 * or ConnectionSettings.NavigateAspect. BatchBuildTemplate checks substitution entries and the
 * embedded FontFile streams in a fixed order. Uncheck then builds the 256-entry code-to-glyph
 * table and the glyph names, and CopyActivity fills the width records. For composite fonts,
 * UpdateCommand reads the encoding CMap, CIDToGIDMap, W and W2 instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
    internal class ActionCollection
    {
        #region CloseDevice (internal)

        // Default method for open a font and build font mappings.
        internal static DatabaseManager CloseDevice(PdfCosDictionary previousName, PdfFontSubstitution idInstance)
        {

            // An empty BaseFont is passed on as it is; BatchBuildTemplate then falls back to the
            // descriptor's FontName.
            var idToken = previousName.GetKeyValueAsString(PdfNames.BaseFont, "");
            var loadStatic = previousName.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is missing or is a name rather than a dictionary; the flag is
            // handed to OpenToolbar as its last argument and only matters on the path without a
            // descriptor.
            var gridFolder = previousName[PdfNames.Encoding] as PdfCosDictionary == null;

            // The manager is filled step by step by the helpers below; it is only returned once a
            // font command was found.
            var dbElement = new DatabaseManager();
            var dlSettings = previousName[PdfNames.FontDescriptor] as PdfCosDictionary;

            // If we have a font descriptor, use it.
            if (dlSettings != null)
            {
                // The false argument marks this as a simple font, which lets BatchBuildTemplate
                // fall back to a system font when nothing else loads.
                BatchBuildTemplate(dbElement, dlSettings, idToken, loadStatic, false, idInstance);
            }
            else
            {
                // else open logical font equivalent from the file system.
                if (idToken == SolutionSettings.OrderToolbar(35695)) gridFolder = true;
                // With no descriptor there are no metrics or embedded program, so only the system
                // lookup by BaseFont is tried.
                OpenToolbar(dbElement, idToken, false, gridFolder);
            }

            // A null result tells the caller that no usable font program was obtained for this
            // dictionary.
            if (dbElement.DisconnectPackage.UpdateCommand == null) return null;

            // Uncheck must run first: CopyActivity's path without Widths reads the glyph names
            // that Uncheck stores in UpdateCommand.ListImage.
            Uncheck(dbElement, previousName);
            CopyActivity(dbElement, previousName);

            return dbElement;
        }

        #endregion


        #region OrderToolbar (internal)

        // Open a composite font.
        internal static DatabaseManager OrderToolbar(PdfCosDictionary previousName, PdfFontSubstitution idInstance)
        {
            // Only the first DescendantFonts entry is used; a missing or empty array, or a first
            // entry that is not a dictionary, yields null.
            var rednerValidator = previousName[PdfNames.DescendantFonts] as PdfCosArray;
            if (rednerValidator == null || rednerValidator.Length == 0) return null;
            var imageHeight = rednerValidator[0] as PdfCosDictionary;
            if (imageHeight == null) return null;

            var loadStatic = imageHeight.GetKeyValueAsString(PdfNames.Subtype, "");
            // Only two descendant subtypes are accepted; Uncheck later maps these same two subtype
            // names to the two converter kinds.
            if (loadStatic != SolutionSettings.OrderToolbar(40102) && loadStatic != SolutionSettings.OrderToolbar(40129))
                return null;

            // Look for custom encoding.
            var selfGeneratesRegistry = previousName[PdfNames.Encoding];
            // ToUnicode is read here but not passed to UpdateCommand.
            var listComponent = previousName[PdfNames.ToUnicode] as PdfCosStream;

            var inSelectElement = previousName.GetKeyValueAsString(PdfNames.BaseFont, "");
            var idToken = imageHeight.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The parent's BaseFont is written into the descendant dictionary itself, so the
            // document object is changed in place and later readers see the parent's name.
            if (inSelectElement != idToken)
                imageHeight[PdfNames.BaseFont] = new PdfCosName(inSelectElement);

            return UpdateCommand(imageHeight, selfGeneratesRegistry, listComponent, idInstance);
        }

        #endregion


        #region BatchBuildTemplate (private)

        // Read the font descriptor and select the font program for a font.
        private static void BatchBuildTemplate(DatabaseManager previousName, PdfCosDictionary idInstance, string variableCache, string dataHeader, bool pathToken, PdfFontSubstitution reasonCount)
        {
            // findStack is the name used when loading a font program, while variableCache (the raw
            // BaseFont) is the key used for substitution lookups and the system fallback.
            var findStack = variableCache;
            if (findStack == "") findStack = idInstance.GetKeyValueAsString(PdfNames.FontName, "");
            // These descriptor values default to 0 when absent; Flags is later tested for bit 0x04
            // in Uncheck.
            previousName.DisconnectEmulator = (int)idInstance.GetKeyValueAsNumber(PdfNames.Flags, 0);
            previousName.JoinContext = idInstance.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            previousName.AllocateTextFile = idInstance.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            previousName.BuildDrive = idInstance.GetKeyValueAsNumber(PdfNames.Descent, 0);
            previousName.ChangePartition = idInstance.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            previousName.CleanAction = idInstance.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            previousName.PrintBookmark = idInstance.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            var eventReference = idInstance[PdfNames.FontFile] as PdfCosStream;
            var fontFile2 = idInstance[PdfNames.FontFile2] as PdfCosStream;
            var fontFile3 = idInstance[PdfNames.FontFile3] as PdfCosStream;
            // FontFile wins over FontFile2, which wins over FontFile3, when more than one is
            // present.
            var swappSelect = eventReference ?? fontFile2 ?? fontFile3;
            // OrderDirectory marks an embedded program; every substitution branch below clears it
            // again, because a substituted font is not the embedded one.
            previousName.OrderDirectory = swappSelect != null;
            // Look for a font substitution, then for the embedded font.
            if (reasonCount != null &&
                reasonCount.Mappings.ContainsKey(SolutionSettings.OrderToolbar(40156)))
            {
                // Each substitution key is loaded once per PdfFontSubstitution: the first manager
                // that loads it is stored in the cache, and later managers only copy its
                // DisconnectPackage, so one loaded font is shared.
                if (!reasonCount.BatchBuildTemplate.ContainsKey(SolutionSettings.OrderToolbar(40156)))
                {
                    GenerateRegistry(previousName, findStack, dataHeader, reasonCount.Mappings[SolutionSettings.OrderToolbar(40156)], false, pathToken);
                    reasonCount.BatchBuildTemplate[SolutionSettings.OrderToolbar(40156)] = previousName;
                }
                previousName.DisconnectPackage = reasonCount.BatchBuildTemplate[SolutionSettings.OrderToolbar(40156)].DisconnectPackage;
                previousName.OrderDirectory = false;
            }
            else if (reasonCount != null &&
                reasonCount.Mappings.ContainsKey(variableCache + SolutionSettings.OrderToolbar(40209)))
            {
                if (!reasonCount.BatchBuildTemplate.ContainsKey(variableCache + SolutionSettings.OrderToolbar(40209)))
                {
                    // The Stream overload is used with pathToken false, so OrderDirectory ends
                    // false for substituted fonts.
                    var result = GenerateRegistry(previousName, findStack, dataHeader, reasonCount.Mappings[variableCache + SolutionSettings.OrderToolbar(40209)], false, pathToken);
                    reasonCount.BatchBuildTemplate[variableCache + SolutionSettings.OrderToolbar(40209)] = previousName;
                }
                previousName.DisconnectPackage = reasonCount.BatchBuildTemplate[variableCache + SolutionSettings.OrderToolbar(40209)].DisconnectPackage;
                previousName.OrderDirectory = false;
            }
            else if (swappSelect != null)
            {
                // This overload takes the font type from the stream's own Subtype when present and
                // marks the font as embedded.
                GenerateRegistry(previousName, findStack, dataHeader, swappSelect, pathToken);
            }
            else if (reasonCount != null &&
                     reasonCount.Mappings.ContainsKey(variableCache))
            {
                if (!reasonCount.BatchBuildTemplate.ContainsKey(variableCache))
                {
                    var batchCreate = GenerateRegistry(previousName, findStack, dataHeader, reasonCount.Mappings[variableCache], false, pathToken);
                    reasonCount.BatchBuildTemplate[variableCache] = previousName;
                }
                previousName.DisconnectPackage = reasonCount.BatchBuildTemplate[variableCache].DisconnectPackage;
                previousName.OrderDirectory = false;
            }

            else if (reasonCount != null &&
                     reasonCount.Mappings.ContainsKey(SolutionSettings.OrderToolbar(40246)))
            {
                if (!reasonCount.BatchBuildTemplate.ContainsKey(SolutionSettings.OrderToolbar(40246)))
                {
                    var returnContinuePage = GenerateRegistry(previousName, findStack, dataHeader, reasonCount.Mappings[SolutionSettings.OrderToolbar(40246)], false, pathToken);
                    reasonCount.BatchBuildTemplate[SolutionSettings.OrderToolbar(40246)] = previousName;
                }
                previousName.DisconnectPackage = reasonCount.BatchBuildTemplate[SolutionSettings.OrderToolbar(40246)].DisconnectPackage;
                previousName.OrderDirectory = false;
            }
            else
            {
                // For a simple font whose name passes TextFileManager.ReplaceNetwork, the logical
                // system font is opened, unless the subtype is the one fixed type name. In that
                // case, in CID mode, or when the check fails, ClearSymbol looks the font up by
                // name and subtype.
                if (!pathToken && TextFileManager.ReplaceNetwork(findStack))
                    if (dataHeader != SolutionSettings.OrderToolbar(1008))
                    {
                        OpenToolbar(previousName, variableCache, true, false);
                    }
                    else
                    {
                        ClearSymbol(previousName, variableCache, dataHeader, true, pathToken);
                    }
                else
                {
                    ClearSymbol(previousName, variableCache, dataHeader, true, pathToken);
                }
            }

            // For composite fonts (pathToken true) no fallback is tried, so UpdateCommand may get
            // a manager without a command and returns null.
            if (previousName.DisconnectPackage == null || previousName.DisconnectPackage.UpdateCommand == null)
            {
                // No font found, so we use font from the file system.
                if (!pathToken)
                {
                    // Simple fonts end with a fixed default system font, so CloseDevice only
                    // returns null if even that fails to load.
                    OpenToolbar(previousName, SolutionSettings.OrderToolbar(40263), false, false);
                }
            }
        }

        #endregion

        #region OpenToolbar and ClearSymbol (private)

        // Open a logical font from the system.
        private static void OpenToolbar(DatabaseManager previousName, string idInstance, bool variableCache, bool dataHeader)
        {
            // A system font is never treated as embedded, which later steers Uncheck toward a
            // standard encoding table.
            previousName.OrderDirectory = false;

            // The null stream and empty type make NavigateAspect resolve the font by name alone;
            // dataHeader passes the flag computed in CloseDevice.
            previousName.DisconnectPackage = ConnectionSettings.NavigateAspect(null, "", idInstance, 0, true, false, dataHeader);

            // The loaded font's own flags replace the descriptor flags, so the 0x04 test in
            // Uncheck reflects the system font.
            if (previousName.DisconnectPackage.UpdateCommand != null)
                previousName.DisconnectEmulator = previousName.DisconnectPackage.UpdateCommand.ReduceProject;
        }

        // Open a font from the system for the given font subtype.
        private static void ClearSymbol(DatabaseManager previousName, string idInstance, string variableCache, bool dataHeader, bool pathToken)
        {
            previousName.OrderDirectory = false;

            previousName.DisconnectPackage = ConnectionSettings.NavigateAspect(null, variableCache, idInstance, 0, true, pathToken, false);
        }

        #endregion

        #region GenerateRegistry (private)

        private static bool GenerateRegistry(DatabaseManager previousName, string idInstance, string variableCache, PdfCosStream dataHeader, bool pathToken)
        {
            // The stream dictionary's Subtype, when present, replaces the font subtype; otherwise
            // the given one is kept.
            variableCache = dataHeader.GetKeyValueAsString(PdfNames.Subtype, variableCache);
            var fontStream = dataHeader.DecodedStream;
            // Passing true sets OrderDirectory, marking the program as embedded.
            return GenerateRegistry(previousName, idInstance, variableCache, fontStream, true, pathToken);
        }

        /// <summary>
        /// pathToken becomes OrderDirectory and reasonCount is forwarded to NavigateAspect; the
        /// return value reports whether any package was produced, not whether it holds a command.
        /// </summary>
        private static bool GenerateRegistry(DatabaseManager previousName, string idInstance, string variableCache, Stream dataHeader, bool pathToken, bool reasonCount)
        {
            // The position is restored after loading because the same stream object may be read
            // again later.
            var position = dataHeader.Position;
            previousName.OrderDirectory = pathToken;
            previousName.DisconnectPackage = ConnectionSettings.NavigateAspect(dataHeader, variableCache, idInstance, 0, true, reasonCount, false);
            dataHeader.Position = position;
            return previousName.DisconnectPackage != null;
        }

        #endregion

        #region Uncheck (private)
        // Build the mapping from character codes to glyphs of a simple font.
        private static void Uncheck(DatabaseManager previousName, PdfCosDictionary idInstance)
        {
            // The command must already be loaded; callers only reach Uncheck after a command was
            // found.
            CommandAttribute loadScheme = previousName.DisconnectPackage.UpdateCommand;

            // Look for a suitable character map.
            var encodingIndex = 0;
            // Bit 0x04 of the font flags decides below between Latin standard encodings and symbol
            // tables.
            var isNonSymMs10 = (previousName.DisconnectEmulator & 0x04) == 0x04;
            OtfEncodingRecordTable encodingRecord = null;
            if (loadScheme.ToggleMethod != null)
            {
                // Start with the first encoding record.
                if (loadScheme.ToggleMethod.Length != 0) encodingRecord = loadScheme.ToggleMethod[0];
            }

            ConnectionConverter platformConverter = loadScheme.SearchPage;

            if (loadScheme.ToggleMethod != null)
            {
                // Later matching records overwrite earlier ones, so record order matters. With a
                // Macintosh Roman record followed by a Microsoft Unicode record, the Unicode one
                // is kept; in the reverse order, the Macintosh one is kept.
                for (encodingIndex = 0; encodingIndex < loadScheme.ToggleMethod.Length; encodingIndex++)
                {
                    var eR = loadScheme.ToggleMethod[encodingIndex];

                    if (platformConverter == ConnectionConverter.idInstance)
                    {
                        if (eR.PlatformID == 7)
                            encodingRecord = eR;
                        else if ((eR.PlatformID == 3) && (eR.EncodingID == 1))
                            encodingRecord = eR;
                    }
                    else if (platformConverter == 0)
                    {
                        // Take a Macintosh Roman or Microsoft Unicode table, or a Microsoft symbol table for symbolic fonts.
                        if ((eR.PlatformID == 1) && (eR.EncodingID == 0)) { encodingRecord = eR; continue; }

                        if ((eR.PlatformID == 3) && (eR.EncodingID == 1))
                            encodingRecord = eR;
                        else if (isNonSymMs10 &&
                                  (eR.PlatformID == 3))
                            if (eR.EncodingID == 0) encodingRecord = eR;
                    }
                }
            }

            // When no record matched and the font has none, ChangeEmulator keeps its previous
            // value.
            if (encodingRecord != null) loadScheme.ChangeEmulator = encodingRecord;

            var swappLocale = 0;
            // Both arrays cover all 256 single-byte codes; a glyph index of 0 means the code is
            // unmapped.
            var glyphOffsets = new ushort[256];
            var glyphNames = new string[256];
            var swappEncoding = idInstance[PdfNames.Encoding] as PdfCosName;
            if (swappEncoding != null)
            {
                // A named Encoding yields the complete standard name table and no Differences are
                // applied.
                glyphNames = FileType.CopyActivity(swappEncoding.Value);
            }
            else
            {
                var swappDictionary = idInstance[PdfNames.Encoding] as PdfCosDictionary;
                if (swappDictionary != null)
                {
                    var swappDiff = swappDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (swappDiff != null)
                    {
                        glyphNames = FileType.CopyActivity(swappDiff.Value);
                    }
                    else if (previousName.OrderDirectory == false && isNonSymMs10 == false)
                    {
                        // A non-embedded, non-symbolic font without BaseEncoding gets a fixed
                        // standard table as its base; otherwise Differences are applied to an
                        // empty table of 256 nulls.
                        glyphNames = FileType.CopyActivity(SolutionSettings.OrderToolbar(35588));
                    }
                    var differences = swappDictionary[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        // Numbers set the current code and each following name takes that code and
                        // advances it. For example, [32 /space /A 40 /B] gives 32=space, 33=A,
                        // 40=B. Codes outside 0..255 are skipped without advancing.
                        for (var i = 0; i < differences.Length; i++)
                        {
                            var numObj = differences[i] as PdfCosNumber;
                            if (numObj != null) swappLocale = (int)numObj.Value;

                            var nameObj = differences[i] as PdfCosName;
                            if (nameObj != null)
                            {
                                if (swappLocale >= 0 && swappLocale < glyphNames.Length)
                                {
                                    // Names of one character (only the slash) are ignored and do
                                    // not advance the code.
                                    if (nameObj.Value.Length > 1)
                                        glyphNames[swappLocale++] = nameObj.Value.Substring(1); // remove / character
                                }
                            }
                        }
                    }
                }
                else if (previousName.OrderDirectory &&
                          previousName.DisconnectPackage.UpdateCommand.SearchPage == ConnectionConverter.idInstance)
                {
                    glyphNames = (previousName.DisconnectPackage.UpdateCommand as CommandFactory).ListImage;
                }

                // If you still have glyphs without mapping, go with Latin encoding for nonsymbolic fonts
                // or ASCII encoding for symbolic fonts.
                else if (previousName.OrderDirectory == false && isNonSymMs10 == false)
                {
                    glyphNames = FileType.CopyActivity(SolutionSettings.OrderToolbar(35588));
                }
                else if (previousName.DisconnectPackage.UpdateCommand.GenerateNode == SolutionSettings.OrderToolbar(40286))
                {
                    glyphNames = FileType.CopyActivity(SolutionSettings.OrderToolbar(1073));
                }
                else if (previousName.DisconnectPackage.UpdateCommand.GenerateNode == SolutionSettings.OrderToolbar(40299))
                {
                    glyphNames = FileType.CopyActivity(SolutionSettings.OrderToolbar(35695));
                }
            }
            // Assign the glyph names to the font.
            loadScheme.ListImage = glyphNames;

            // Populate the glyph indexing table.
            for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                glyphOffsets[encodingIndex] = (ushort)loadScheme.OpenPane(encodingIndex);

            // The dictionary's Subtype, not the earlier cmap choice, decides which lookup kind is
            // used from here on.
            var subtype = idInstance.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype == SolutionSettings.OrderToolbar(978) ||
                subtype == SolutionSettings.OrderToolbar(991))
            {
                // For these two subtypes, the lookup goes by glyph name unless the command type
                // defines its own converter.
                platformConverter = ConnectionConverter.idInstance;
                if (loadScheme is ConnectionTable)
                    platformConverter = (loadScheme as ConnectionTable).BatchBuildCommand;
                if (loadScheme is FileContext)
                    platformConverter = ConnectionConverter.previousName;
            }
            else if (subtype == SolutionSettings.OrderToolbar(1008))
            {
                // The same subtype chosen earlier in BatchBuildTemplate falls back here to the
                // converter set by the command's class.
                if (loadScheme is TextFileManager || loadScheme is NetworkContext)
                    platformConverter = ConnectionConverter.idInstance;
                else if (loadScheme is ConnectionTable)
                    platformConverter = (loadScheme as ConnectionTable).BatchBuildCommand;
                else
                    platformConverter = ConnectionConverter.previousName;
            }
            else if (subtype == SolutionSettings.OrderToolbar(40102)) platformConverter = ConnectionConverter.idInstance;
            else if (subtype == SolutionSettings.OrderToolbar(40129)) platformConverter = ConnectionConverter.previousName;


            // Now we know a bit more about the font, so we can start to select glyphs.
            if (platformConverter == ConnectionConverter.idInstance)
            {
                // By-name lookup: only named codes are replaced, so unnamed codes keep the direct
                // lookup from the first pass.
                for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                {
                    if (glyphNames[encodingIndex] != null)
                    {
                        glyphOffsets[encodingIndex] = (ushort)loadScheme.QuoteProcess(glyphNames[encodingIndex]);
                    }
                }
            }
            else if (platformConverter == 0)
            {
                // Microsoft cmap: each name is turned into a Unicode value through the glyph list
                // and looked up, so "A" becomes U+0041; unknown names give glyph 0.
                if (isNonSymMs10 == false && loadScheme.ChangeEmulator != null && loadScheme.ChangeEmulator.PlatformID == 3)
                {
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            var glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[encodingIndex]);
                            if (glyphCode == 0) glyphOffsets[encodingIndex] = 0;
                            else glyphOffsets[encodingIndex] = (ushort)loadScheme.OpenPane(glyphCode);
                        }
                    }
                }
                else if (isNonSymMs10 == false && loadScheme.ChangeEmulator != null && loadScheme.ChangeEmulator.PlatformID == 1)
                {
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            // Macintosh cmap: the name's position in the FileType.variableCache
                            // table is used as the code; position 0 or not found falls back to
                            // lookup by name.
                            swappLocale = Array.IndexOf(FileType.variableCache, glyphNames[encodingIndex]);
                            if (swappLocale > 0) glyphOffsets[encodingIndex] = (ushort)loadScheme.OpenPane(swappLocale);
                            else glyphOffsets[encodingIndex] = (ushort)loadScheme.QuoteProcess(glyphNames[encodingIndex]);
                        }
                    }
                }
                else if (loadScheme.ChangeEmulator == null || loadScheme.ChangeEmulator.Encoding != PdfFontEncoding.FontSpecific)
                {
                    // Otherwise, unless the chosen record is font-specific, names are tried first
                    // and the raw code is used when a name finds no glyph; a font-specific record
                    // keeps the first-pass values.
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            glyphOffsets[encodingIndex] = (ushort)loadScheme.QuoteProcess(glyphNames[encodingIndex]);
                            if (glyphOffsets[encodingIndex] == 0)
                                glyphOffsets[encodingIndex] = (ushort)loadScheme.OpenPane(encodingIndex);
                        }
                    }
                }
            }

            // Give mapped glyphs without a name the name from the font or the standard name of the code.
            for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
            {
                // Only codes that map to a glyph get a name filled in, first from the font's names
                // and then from the FileType.pathToken table.
                if (glyphOffsets[encodingIndex] != 0 && glyphNames[encodingIndex] == null)
                {
                    if (loadScheme.ListImage != null && loadScheme.ListImage[encodingIndex] != null)
                        glyphNames[encodingIndex] = loadScheme.ListImage[encodingIndex];
                    else glyphNames[encodingIndex] = FileType.pathToken[encodingIndex];
                }
            }
            // The names are assigned again because the loop above may have added entries to the
            // local array.
            loadScheme.ListImage = glyphNames;

            previousName.AllocateGroup = glyphOffsets;
            // Simple fonts get a fixed single-byte code mapping from AssistantSite; a named
            // Encoding also records its name on it.
            previousName.GenerateControl = AssistantSite.DisconnectEmulator(true, 1);

            if (swappEncoding != null)
            {
                previousName.GenerateControl.Uncheck = swappEncoding.Value;
            }
        }
        #endregion

        #region CopyActivity (private)
        /// <summary>
        /// A scale of 1.0 keeps Widths as given, which suits fonts whose widths are already in
        /// thousandths of text space.
        /// </summary>
        private static void CopyActivity(DatabaseManager previousName, PdfCosDictionary idInstance)
        {
            CopyActivity(previousName, idInstance, 1.0);
        }

        // Add glyph widths for a simple font.
        private static void CopyActivity(DatabaseManager previousName, PdfCosDictionary idInstance, double variableCache)
        {
            // Specify the default width for missing glyphs.
            previousName.RebuildView[2] = (ushort)previousName.PrintBookmark;

            var widths = idInstance[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                // FirstChar and LastChar are required keys so, if widths is defined, these keys should exist.
                var firstChar = (int)idInstance.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                var lastChar = (int)idInstance.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // Check if these fields are correct.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }
                var glyphWidth = 0;
                // Records are triples [first code, last code, width], one per code. For example,
                // FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333,
                // 34,34,408].
                previousName.IncreaseDockingPane = new int[3 * (lastChar - firstChar + 1)];
                var index = lastChar - firstChar + 1;

                // Checked only for safety of operation.
                if (index > widths.Length)
                {
                    // A short Widths array leaves the trailing triples allocated but zero-filled.
                    index = widths.Length;
                }
                for (var i = 0; i < index; i++)
                {
                    // The width is scaled and then truncated toward zero; with scale 1.0, 250.9
                    // becomes 250.
                    glyphWidth = (int)(widths.GetElementAsNumber(i) * variableCache);
                    previousName.IncreaseDockingPane[3 * i] = i + firstChar;
                    previousName.IncreaseDockingPane[3 * i + 1] = i + firstChar;
                    previousName.IncreaseDockingPane[3 * i + 2] = glyphWidth;
                }

            }
            else
            {
                // Without Widths, the default width record is replaced by one covering codes
                // 0..65535 at 1000, and widths come from TextFileManager.SelectPlugin, using
                // BaseFont and the glyph names set by Uncheck.
                previousName.RebuildView = new[] { 0, 65535, 1000 };
                var idToken = idInstance.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (idToken == "")
                    idToken = SolutionSettings.OrderToolbar(944);
                previousName.IncreaseDockingPane = TextFileManager.SelectPlugin(idToken, previousName.DisconnectPackage.UpdateCommand.ListImage);
            }
        }
        #endregion

        #region UpdateCommand (private)
        /// <summary>
        /// previousName is the descendant font dictionary, idInstance the parent's Encoding,
        /// variableCache its ToUnicode stream and dataHeader the substitution set.
        /// </summary>
        private static DatabaseManager UpdateCommand(PdfCosDictionary previousName, PdfCosObject idInstance, PdfCosStream variableCache, PdfFontSubstitution dataHeader)
        {
            var dbContent = new DatabaseManager();
            var dbWork = previousName[PdfNames.FontDescriptor] as PdfCosDictionary;
            // Composite fonts without a descriptor are rejected here, not passed to a system
            // fallback.
            if (dbWork == null) return null;
            var registerOrdering = "";

            var baseElement = previousName[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (baseElement != null)
            {
                var classVariable = baseElement.GetKeyValueAsString(PdfNames.Registry, "");
                var methodVariable = baseElement.GetKeyValueAsString(PdfNames.Ordering, "");
                // The key is Registry, a fixed separator and Ordering; it stays empty when
                // CIDSystemInfo is missing, and then none of the fixed orderings below match.
                registerOrdering = classVariable + SolutionSettings.OrderToolbar(35585) + methodVariable;
            }

            var cosName = idInstance as PdfCosName;
            if (cosName != null)
            {
                // Two fixed encoding names get built-in two-byte mappings that differ in their
                // first argument; any other name is resolved through AssistantSite.CleanAction.
                if (cosName.Value == SolutionSettings.OrderToolbar(40324))
                {
                    dbContent.GenerateControl = AssistantSite.DisconnectEmulator(true, 2);
                }
                else if (cosName.Value == SolutionSettings.OrderToolbar(40347))
                {
                    dbContent.GenerateControl = AssistantSite.DisconnectEmulator(false, 2);
                }
                else
                {
                    dbContent.GenerateControl =
                        AssistantSite.CleanAction(cosName.Value);
                }
            }
            else if (idInstance is PdfCosStream)
            {
                // A stream is first checked by its CMapName against two fixed names; only if
                // neither applies is the CMap parsed from the stream with JoinContext.
                var cMapName = ((PdfCosDictionary)(idInstance as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
                if (cMapName != null)
                {
                    if (cMapName.Value == SolutionSettings.OrderToolbar(40370))
                    {
                        dbContent.GenerateControl =
                            AssistantSite.CleanAction(
                                SolutionSettings.OrderToolbar(40389));
                    }
                    else if (cMapName.Value == SolutionSettings.OrderToolbar(40410))
                    {
                        dbContent.GenerateControl =
                            AssistantSite.DisconnectEmulator(true, (byte)2);
                    }
                }
                if (dbContent.GenerateControl == null)
                    dbContent.GenerateControl = AssistantSite.JoinContext(idInstance as PdfCosStream);
            }

            var subtype = previousName.GetKeyValueAsString(PdfNames.Subtype, "");
            // pathToken true marks a composite font, so BatchBuildTemplate skips the system
            // fallback and this method can return null below.
            BatchBuildTemplate(dbContent, dbWork, previousName.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, dataHeader);

            // Check if the command exists.
            var loadScheme = dbContent.DisconnectPackage.UpdateCommand;
            if (loadScheme == null) return null;

            // The converter kind is read before the CIDToGIDMap steps because it decides whether
            // the map is read a second time.
            var ct = loadScheme.SearchPage;

            // Now look for the CIDToGIDMap to create and fill the glyph array.
            var cIDToGIDMap = previousName[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cIDToGIDMap != null)
            {
                var reader = cIDToGIDMap.DecodedStream;
                // Entries are big-endian 16-bit glyph ids; bytes 00 05 01 02 give [5, 258], and an
                // odd trailing byte is ignored.
                dbContent.AllocateGroup = new ushort[reader.Length / 2];
                for (var i = 0; i < dbContent.AllocateGroup.Length; i++)
                {
                    dbContent.AllocateGroup[i] = (ushort)((reader.ReadByte() << 8) + reader.ReadByte());
                }
            }
            else if (dbContent.OrderDirectory == false)
            {
                // Without a map or an embedded program, the command is prepared with
                // NavigatePartition, and a CID-to-Unicode table is picked for five fixed
                // registry-ordering keys; other keys leave SortSymbol unset.
                loadScheme.NavigatePartition();

                if (registerOrdering == SolutionSettings.OrderToolbar(40431))
                {
                    dbContent.SortSymbol = AssistantSite.CleanAction(SolutionSettings.OrderToolbar(40546));
                }
                else if (registerOrdering == SolutionSettings.OrderToolbar(40452))
                {
                    dbContent.SortSymbol = AssistantSite.CleanAction(SolutionSettings.OrderToolbar(40579));
                }
                else if (registerOrdering == SolutionSettings.OrderToolbar(40471))
                {
                    dbContent.SortSymbol = AssistantSite.CleanAction(SolutionSettings.OrderToolbar(40610));
                }
                else if (registerOrdering == SolutionSettings.OrderToolbar(40496))
                {
                    dbContent.SortSymbol = AssistantSite.CleanAction(SolutionSettings.OrderToolbar(40647));
                }
                else if (registerOrdering == SolutionSettings.OrderToolbar(40521))
                {
                    dbContent.SortSymbol = AssistantSite.CleanAction(SolutionSettings.OrderToolbar(40684));
                }
            }

            // DisconnectOptions is taken from the encoding chosen above.
            dbContent.DisconnectOptions = dbContent.GenerateControl.UpdateCommand;

            if (ct == 0 || ct == ConnectionConverter.variableCache)
            {
                // For these converter kinds the map is decoded again with
                // PdfNumberReader.ReadUShort, replacing the array built above.
                var cIDToGIDMap2 = previousName[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cIDToGIDMap2 != null)
                {
                    var buffer2 = new byte[64];
                    var reader = cIDToGIDMap2.DecodedStream;
                    dbContent.AllocateGroup = new ushort[reader.Length / 2];
                    for (var i = 0; i < dbContent.AllocateGroup.Length; i++)
                    {
                        dbContent.AllocateGroup[i] = PdfNumberReader.ReadUShort(reader, buffer2);
                    }
                }

            }
            // DW defaults to 1000 and is truncated to ushort; the first record covers codes
            // 0..65535 with that width.
            var defaultWidth = (ushort)previousName.GetKeyValueAsNumber(PdfNames.DW, 1000);
            dbContent.RebuildView = new[] { 0, 65535, defaultWidth };

            var widthPairs = previousName[PdfNames.W] as PdfCosArray;
            if (widthPairs != null)
            {
                int rangeStart;
                int c1;
                int charWidth;
                int pairsLength;
                int index, insertIndex, i;

                PdfCosArray aMatip = null;
                var widths = new System.Collections.Generic.List<int>();

                pairsLength = widthPairs.Length;
                // Each W entry is either a code followed by an array, using two elements, or first
                // code, last code and width, using three. A truncated tail ends parsing instead of
                // throwing.
                for (var j = 0; j < pairsLength;)
                {
                    if (j + 1 >= pairsLength) break;
                    rangeStart = (ushort)widthPairs.GetElementAsNumber(j);
                    aMatip = widthPairs[j + 1] as PdfCosArray;
                    insertIndex = widths.Count;

                    // Keep the three entries records sorted by their first code.
                    for (i = widths.Count - 3; i >= 0; i -= 3)
                    {
                        if (rangeStart >= widths[i])
                            break;
                        insertIndex = i;
                    }

                    if (aMatip != null)
                    {
                        // Array format: consecutive widths from the first code.
                        index = aMatip.Length;
                        // An array entry becomes one record per code. For example, 1 [500 600]
                        // gives [1,1,500, 2,2,600].
                        for (i = 0; i < index; i++)
                        {
                            charWidth = (int)aMatip.GetElementAsNumber(i);
                            widths.Insert(insertIndex++, (ushort)(rangeStart + i));
                            widths.Insert(insertIndex++, (ushort)(rangeStart + i));
                            widths.Insert(insertIndex++, charWidth);
                        }
                        j += 2;
                    }
                    else
                    {
                        // Range format: first code, last code and width.
                        if (j + 2 >= pairsLength) break;
                        c1 = (int)widthPairs.GetElementAsNumber(j + 1);
                        charWidth = (int)widthPairs.GetElementAsNumber(j + 2);
                        // A range entry is stored as one record; its last code is not cast to
                        // ushort like the first code.
                        widths.Insert(insertIndex++, rangeStart);
                        widths.Insert(insertIndex++, c1);
                        widths.Insert(insertIndex++, charWidth);
                        j += 3;
                    }
                }
                // A zero record is put first when the lowest start is not 0. For example,
                // [1,1,500] becomes [0,0,0, 1,1,500].
                if (widths.Count > 0) if (widths[0] != 0) widths.InsertRange(0, new[] { 0, 0, 0 });
                dbContent.IncreaseDockingPane = widths.ToArray();

            }
            // W2 uses the same two formats but with five-value records: first code, last code,
            // vertical width and the origin's two coordinates.
            var horizontalWidthPairs = previousName[PdfNames.W2] as PdfCosArray;
            if (horizontalWidthPairs != null)
            {
                int originVerticalX;
                int originVerticalY;
                int rangeStart;
                int c1;
                int charWidthY;
                int pairsLength, widthsLength;
                int i;
                PdfCosArray aMatip = null;
                var horizontalWidths = new System.Collections.Generic.List<int>();
                var insertIndex = 0;

                pairsLength = horizontalWidthPairs.Length;
                for (var j = 0; j < pairsLength;)
                {
                    if (j + 1 >= pairsLength) break;
                    rangeStart = (ushort)horizontalWidthPairs.GetElementAsNumber(j);
                    aMatip = horizontalWidthPairs[j + 1] as PdfCosArray;
                    insertIndex = horizontalWidths.Count;

                    // Keep the five entries records sorted by their first code.
                    for (i = horizontalWidths.Count - 5; i >= 0; i -= 5)
                    {
                        if (rangeStart >= horizontalWidths[i])
                            break;
                        insertIndex = i;
                    }

                    if (aMatip != null)
                    {
                        // Array format: vertical width and origin triples from the first code.
                        widthsLength = aMatip.Length / 3;
                        for (i = 0; i < widthsLength; i++)
                        {
                            charWidthY = (int)aMatip.GetElementAsNumber(3 * i);
                            originVerticalX = (int)aMatip.GetElementAsNumber(3 * i + 1);
                            originVerticalY = (int)aMatip.GetElementAsNumber(3 * i + 2);
                            horizontalWidths.Insert(insertIndex++, (ushort)(rangeStart + i));
                            horizontalWidths.Insert(insertIndex++, (ushort)(rangeStart + i));
                            horizontalWidths.Insert(insertIndex++, charWidthY);
                            horizontalWidths.Insert(insertIndex++, originVerticalX);
                            horizontalWidths.Insert(insertIndex++, originVerticalY);
                        }
                        j += 2;
                    }
                    else
                    {
                        // Range format: first code, last code, vertical width and origin.
                        if (j + 4 >= pairsLength) break;
                        c1 = (int)horizontalWidthPairs.GetElementAsNumber(j + 1);
                        charWidthY = (int)horizontalWidthPairs.GetElementAsNumber(j + 2);
                        originVerticalX = (int)horizontalWidthPairs.GetElementAsNumber(j + 3);
                        originVerticalY = (int)horizontalWidthPairs.GetElementAsNumber(j + 4);
                        horizontalWidths.Insert(insertIndex++, rangeStart);
                        horizontalWidths.Insert(insertIndex++, c1);
                        horizontalWidths.Insert(insertIndex++, charWidthY);
                        horizontalWidths.Insert(insertIndex++, originVerticalX);
                        horizontalWidths.Insert(insertIndex++, originVerticalY);
                        j += 5;
                    }
                }
                // As with W, a zero record of five values is put first when the lowest start code
                // is not 0.
                if (horizontalWidths.Count > 0) if (horizontalWidths[0] != 0) horizontalWidths.InsertRange(0, new[] { 0, 0, 0, 0, 0 });
                dbContent.ExtractNetwork = horizontalWidths.ToArray();
            }
            return dbContent;
        }
        #endregion

        #region AllocateToolbar
        // Open a Type3 font.
        internal static DatabaseManager AllocateToolbar(PdfCosDictionary previousName)
        {
            var idToken = previousName.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The font program is created by NavigateAspect from a fixed type name with no stream
            // or font name, and the command is used as a MenuService below.
            var dbContent = new DatabaseManager
            {
                DisconnectPackage =
                    ConnectionSettings.NavigateAspect(null, SolutionSettings.OrderToolbar(1027), "",
                                                0, false, false, false)
            };

            var loadScheme = dbContent.DisconnectPackage.UpdateCommand as MenuService;

            var pdfFontMatrix = previousName[PdfNames.FontMatrix] as PdfCosArray;
            if (pdfFontMatrix != null)
            {
                // FontMatrix is only applied when it has exactly six numbers; any other length
                // keeps the command's existing matrix.
                switch (pdfFontMatrix.Length)
                {
                    case 6:
                        var matrixElements = TextFileHelper.OrderToolbar(pdfFontMatrix);
                        loadScheme.BuildControl = new PdfMatrix(matrixElements[0], matrixElements[1], matrixElements[2], matrixElements[3], matrixElements[4], matrixElements[5]);
                        break;
                }
            }
            var pdfFontBBox = previousName[PdfNames.FontBBox] as PdfCosArray;
            if (pdfFontBBox != null)
            {
                switch (pdfFontBBox.Length)
                {
                    // FontBBox is taken only when it has exactly four numbers.
                    case 4:
                        loadScheme.ExitTeltanex = TextFileHelper.OrderToolbar(pdfFontBBox);
                        break;
                }
            }
            // Transform the bounding box with the font matrix.
            loadScheme.ExitTeltanex = loadScheme.BuildControl.TransformRectangle(
                loadScheme.ExitTeltanex[0],
                loadScheme.ExitTeltanex[1],
                loadScheme.ExitTeltanex[2],
                loadScheme.ExitTeltanex[3]
                );
            // Uncheck and CopyActivity run in the same order as for simple fonts, so widths can
            // use the glyph names.
            Uncheck(dbContent, previousName);
            // Widths are in glyph space, scale them with the font matrix.
            CopyActivity(dbContent, previousName, loadScheme.BuildControl.M11 * 1000);

            var glyphDictionary = previousName[PdfNames.CharProcs] as PdfCosDictionary;

            // The glyph procedures are handed over last, after the matrix, bounding box, encoding
            // and widths are set.
            if (glyphDictionary != null)
                loadScheme.ResolveTemplate(glyphDictionary);

            return dbContent;
        }
        #endregion
    }
}
