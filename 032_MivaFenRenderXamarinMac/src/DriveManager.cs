/*
 * Builds XmlFileOptions records from PDF font dictionaries. Simple fonts go through
 * BatchBuildMenu, composite Type0 fonts through ReplaceView and LoadCidFont, and fonts drawn from
 * CharProcs through UnregisterView. Each path first resolves a font program into SplitOptions,
 * trying substitution mappings, the embedded FontFile streams, standard fonts and system fonts in
 * a fixed order. Only after that does it fill the encoding and width tables, which read from the
 * resolved program. The PdfFontSubstitution passed in is shared across calls: its SplitAddin
 * dictionary caches resolved entries by mapping key, so later fonts reuse the same SplitOptions.
 * Apart from the empty constructor, all members are static and keep no state of their own.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DriveManager
    {
        public DriveManager()
        {

        }

        /// <summary>
        /// Handles a simple font dictionary. It resolves the font program from the FontDescriptor
        /// when one is present, and otherwise treats BaseFont as a standard font name. It then
        /// fills the encoding and the widths, and returns null when no program with an
        /// UncheckPartition could be resolved.
        /// </summary>
        internal static XmlFileOptions BatchBuildMenu(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            string baseName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is missing or is a name; only an Encoding dictionary counts as
            // present. The flag is used only on the standard-font branch, where it is passed as
            // ignoreEncoding.
            bool isEncodingNull = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);
            XmlFileOptions finderInfo = new XmlFileOptions();
            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                LoadFromDescriptor(finderInfo, fontDescriptor, baseName, subType, false, substitution);
            }
            else
            {
                // A ZapfDingbats font without a descriptor always ignores its encoding, even when
                // an Encoding dictionary is given.
                if (baseName == "ZapfDingbats") isEncodingNull = true;

                LoadStandardFont(finderInfo, baseName, false, isEncodingNull);
            }
            // BuildEncoding and LoadWidths both dereference UncheckPartition, so the method stops
            // here rather than go on without a font program.
            if (finderInfo.SplitOptions.UncheckPartition == null) return null;

            // Must run before LoadWidths: when the dictionary has no Widths array, LoadWidths
            // reads the glyph-name table that BuildEncoding stores in PublishQueue.
            BuildEncoding(finderInfo, fontDictionary);

            LoadWidths(finderInfo, fontDictionary);


            return finderInfo;
        }

        /// <summary>
        /// Handles a Type0 composite font. Only the first DescendantFonts entry is used, and it
        /// must be a dictionary of subtype CIDFontType2 or CIDFontType0; otherwise null is
        /// returned.
        /// </summary>
        internal static XmlFileOptions ReplaceView(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0) return null;
            PdfCosDictionary fontDict = descendantFonts[0] as PdfCosDictionary;
            if (fontDict == null) return null;
            string type1Subtype = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");
            if (type1Subtype != ("CIDFontType2") && type1Subtype != ("CIDFontType0")) return null;
            PdfCosObject enc = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string baseFont1 = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
            // When the parent and descendant BaseFont differ, the parent's name is written into
            // the descendant dictionary itself. The base-name lookups in LoadFromDescriptor then
            // use the Type0 name. This modifies the descendant dictionary in place.
            if (baseFont != baseFont1) fontDict[PdfNames.BaseFont] = new PdfCosName(baseFont);
            return LoadCidFont(fontDict, enc, toUnicode, substitution);
        }

        /// <summary>
        /// Resolves the font program for fontInfo and copies the descriptor metrics into it. The
        /// first match wins, in this order: the "unknown_simplefont" mapping, the
        /// "&lt;BaseFont&gt;_simplefont" mapping, the embedded stream, a mapping keyed by the plain
        /// BaseFont, the "unknown" mapping, a standard font (non-CID only), then a system font.
        /// Because both "_simplefont" keys are checked before the embedded stream, they override
        /// embedded programs, for CID fonts as well.
        /// </summary>
        private static void LoadFromDescriptor(XmlFileOptions fontInfo, PdfCosDictionary fontDescriptor, string baseName, string subType, bool isCidFont, PdfFontSubstitution substitution)
        {

            // baseName0 falls back to the descriptor's FontName and is what the loaders receive.
            // Every substitution key below is built from the original baseName instead, so a font
            // with no BaseFont looks up keys such as "_simplefont".
            string baseName0 = baseName;
            if (baseName0 == "")
            {
                baseName0 = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags lands in CleanEditor, and BuildEncoding later tests its Symbolic bit. Missing
            // numeric entries default to 0.
            fontInfo.CleanEditor = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontInfo.FindVector = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontInfo.TestPath = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontInfo.EditStub = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontInfo.LoadAssembly = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontInfo.ClearDatabase = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontInfo.ClonePage = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFileT1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFileTT = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFileCFF = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // When several font files are present, FontFile wins over FontFile2, which wins over
            // FontFile3.
            PdfCosStream embedded = (fontFileT1 != null) ? fontFileT1 : ((fontFileTT != null) ? fontFileTT : fontFileCFF);

            // Provisional value: every substitution branch below resets it to false, and
            // LoadFontProgram sets it from its isEmbedded argument.
            fontInfo.UpdateContext = embedded != null;

            bool fontLoaded = false;

            if(substitution != null)
            {
                if (substitution.Mappings.ContainsKey("unknown_simplefont"))
                {
                    if (!substitution.SplitAddin.ContainsKey("unknown_simplefont"))
                    {
                        // On first use of this mapping key, the mapped stream is loaded as not
                        // embedded and this fontInfo is cached under the key.
                        bool ok = LoadFontProgram(fontInfo, baseName0, subType, substitution.Mappings["unknown_simplefont"], false, isCidFont);
                        substitution.SplitAddin["unknown_simplefont"] = fontInfo;
                    }
                    // Every font that hits this key shares the cached entry's SplitOptions, so the
                    // mapped program is parsed once per PdfFontSubstitution.
                    fontInfo.SplitOptions = substitution.SplitAddin["unknown_simplefont"].SplitOptions;
                    fontInfo.UpdateContext = false;
                    fontLoaded = true;
                }
            }

            if (!fontLoaded && substitution != null)
            {
                if (substitution.Mappings.ContainsKey(baseName + "_simplefont"))
                {
                    if (!substitution.SplitAddin.ContainsKey(baseName + "_simplefont"))
                    {
                        bool ok = LoadFontProgram(fontInfo, baseName0, subType, substitution.Mappings[baseName + "_simplefont"], false, isCidFont);
                        substitution.SplitAddin[baseName + "_simplefont"] = fontInfo;
                    }
                    fontInfo.SplitOptions = substitution.SplitAddin[baseName + "_simplefont"].SplitOptions;
                    fontInfo.UpdateContext = false;
                    fontLoaded = true;
                }
            }

            // Reached only when neither "_simplefont" mapping applied.
            if (!fontLoaded)
            {
                if (embedded != null)
                {
                    // Uses the five-argument overload, which reads the stream's own Subtype and
                    // decodes it; UpdateContext ends up true.
                    bool ok = LoadFontProgram(fontInfo, baseName0, subType, embedded, isCidFont);
                }
                else
                {
                    // With no embedded program, substitutes are tried in order, each cached in
                    // SplitAddin the same way as above.
                    if (substitution != null)
                    {
                        if (substitution.Mappings.ContainsKey(baseName))
                        {
                            if (!substitution.SplitAddin.ContainsKey(baseName))
                            {
                                bool ok = LoadFontProgram(fontInfo, baseName0, subType, substitution.Mappings[baseName], false, isCidFont);
                                substitution.SplitAddin[baseName] = fontInfo;
                            }
                            fontInfo.SplitOptions = substitution.SplitAddin[baseName].SplitOptions;
                            fontInfo.UpdateContext = false;
                            fontLoaded = true;
                        }
                    }

                    if (!fontLoaded && substitution != null)
                    {
                        if (substitution.Mappings.ContainsKey("unknown"))
                        {
                            if (!substitution.SplitAddin.ContainsKey("unknown"))
                            {
                                bool ok = LoadFontProgram(fontInfo, baseName0, subType, substitution.Mappings["unknown"], false, isCidFont);
                                substitution.SplitAddin["unknown"] = fontInfo;
                            }
                            fontInfo.SplitOptions = substitution.SplitAddin["unknown"].SplitOptions;
                            fontInfo.UpdateContext = false;
                            fontLoaded = true;
                        }
                    }

                    // Standard-font substitution is skipped for CID fonts and for an OpenType
                    // subType. LoadStandardFont receives the dictionary's baseName, not baseName0.
                    if (!fontLoaded && !isCidFont)
                    {
                        if (EmulatorConverter.HideIcon(baseName0))
                        {
                            if (subType != "OpenType")
                            {
                                LoadStandardFont(fontInfo, baseName, true, false);
                                fontLoaded = true;
                            }
                        }
                    }

                    // Last resort for any font still unresolved, CID fonts included.
                    if (!fontLoaded)
                    {
                        LoadSystemFont(fontInfo, baseName, subType, true, isCidFont);
                    }
                }
            }

            // Non-CID fonts that still have no usable program fall back to the standard Arial. CID
            // fonts are left as they are, and LoadCidFont returns null when UncheckPartition is
            // missing.
            if (fontInfo.SplitOptions == null || fontInfo.SplitOptions.UncheckPartition == null)
            {
                if(!isCidFont) LoadStandardFont(fontInfo, "Arial", false, false);
            }

        }

        /// <summary>
        /// Loads a named standard font with no stream and marks it not embedded.
        /// </summary>
        private static void LoadStandardFont(XmlFileOptions fontInfo, string fontName, bool isSubstitute, bool ignoreEncoding)
        {
            fontInfo.UpdateContext = false;
            fontInfo.SplitOptions = ActionInfo.DisableNetwork(null, "", fontName, 0, true, false, ignoreEncoding);
            // Replaces the descriptor Flags with the loaded font's own UnregisterSelection value.
            // BuildEncoding's Symbolic test then follows the standard font rather than the PDF
            // descriptor.
            if (fontInfo.SplitOptions.UncheckPartition != null)
                fontInfo.CleanEditor = fontInfo.SplitOptions.UncheckPartition.UnregisterSelection;
        }

        /// <summary>
        /// Makes the same call as LoadStandardFont but passes subType and isCidFont, and leaves
        /// CleanEditor as set from the descriptor.
        /// </summary>
        private static void LoadSystemFont(XmlFileOptions fontInfo, string fontName, string subType, bool useFallback, bool isCidFont)
        {
            fontInfo.UpdateContext = false;
            fontInfo.SplitOptions = ActionInfo.DisableNetwork(null, subType, fontName, 0, true, isCidFont, false);
        }

        /// <summary>
        /// Overload for embedded streams: the stream dictionary's own Subtype, when present,
        /// overrides the one from the font dictionary, and the decoded content is passed on with
        /// isEmbedded true.
        /// </summary>
        private static bool LoadFontProgram(XmlFileOptions fontInfo, string fontName, string subType, PdfCosStream fontFile, bool isCidFont)
        {
            subType = fontFile.GetKeyValueAsString(PdfNames.Subtype, subType);
            Stream fs = fontFile.DecodedStream;
            return LoadFontProgram(fontInfo, fontName, subType, fs, true, isCidFont);
        }

        private static bool LoadFontProgram(XmlFileOptions fontInfo, string fontName, string subType, Stream fontStream, bool isEmbedded, bool isCidFont)
        {
            // The position is saved and restored around the parse, so a stream reused from the
            // substitution Mappings is left where it started for the next load.
            long p = fontStream.Position;
            fontInfo.UpdateContext = isEmbedded;
            fontInfo.SplitOptions = ActionInfo.DisableNetwork(fontStream, subType, fontName, 0, true, isCidFont, false);
            fontStream.Position = p;

            // Success means only that SplitOptions is non-null; callers check UncheckPartition
            // separately.
            return fontInfo.SplitOptions != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph-index table (LoadFunction) and the code-to-glyph-name
        /// table (PublishQueue) for a simple font. It picks a cmap record, picks a glyph-name table
        /// from the Encoding entry, decides a mapping mode, then maps each code by name or by code.
        /// It requires SplitOptions.UncheckPartition to be set and CleanEditor to hold the font
        /// flags.
        /// </summary>
        private static void BuildEncoding(XmlFileOptions fontInfo, PdfCosDictionary fontDictionary)
        {
            CommandSet fontImplDefBase = fontInfo.SplitOptions.UncheckPartition;
            int i = 0;

            bool isSymbolic = (fontInfo.CleanEditor & ((int)PdfFontFlags.Symbolic)) == (int)PdfFontFlags.Symbolic;

            // Defaults to the first cmap record; the loop below can replace it.
            OtfEncodingRecordTable encoding30 = null;
            if (fontImplDefBase.UpdateView != null)
            {
                if (fontImplDefBase.UpdateView.Length != 0) encoding30 = fontImplDefBase.UpdateView[0];
            }

            // The mode used to choose the cmap comes from the font program. The Subtype switch
            // further down may change it before the per-code mapping.
            PartitionTree encodingMode = fontImplDefBase.SelectPage;

            if (fontImplDefBase.UpdateView != null)
            {
                // The loop never breaks, so when several records match, the last match is kept.
                // For example, with records (Macintosh,0) then (Windows,1) in fontHeader mode,
                // encoding30 ends as the Windows record.
                for (i = 0; i < fontImplDefBase.UpdateView.Length; i++)
                {
                    OtfEncodingRecordTable enc = fontImplDefBase.UpdateView[i];
                    if (encodingMode == PartitionTree.reasonPosition)
                    {
                        if (enc.PlatformID == 7)
                        {
                            encoding30 = enc;
                        }
                        else if (enc.PlatformID == (ushort)PdfOtfPlatformIdentifier.Windows && enc.EncodingID == 1)
                        {
                            encoding30 = enc;
                        }
                    }
                    else if (encodingMode == PartitionTree.fontHeader)
                    {
                        if ((enc.PlatformID == (ushort)PdfOtfPlatformIdentifier.Macintosh && enc.EncodingID == 0) ||
                            (enc.PlatformID == (ushort)PdfOtfPlatformIdentifier.Windows && enc.EncodingID == 1))
                        {
                            encoding30 = enc;
                        }
                        else
                        {
                            // The (Windows,0) record counts only for fonts whose flags carry the
                            // Symbolic bit.
                            if(isSymbolic)
                            {
                                if(enc.PlatformID == (ushort)PdfOtfPlatformIdentifier.Windows && enc.EncodingID == 0)
                                {
                                    encoding30 = enc;
                                }
                            }
                        }
                    }

                }
            }

            // With no cmap records at all, RegisterSolution keeps whatever value the font already
            // had.
            if (encoding30 != null) fontImplDefBase.RegisterSolution = encoding30;

            int code = 0;
            ushort[] indicies = new ushort[256];
            string[] glyphNameTable = new string[256];
            // An Encoding name selects a whole table from AddinSerializer.DeleteView. An Encoding
            // dictionary gives a base table plus Differences. With no Encoding, the choice depends
            // on the font.
            PdfCosName encName = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encName != null)
            {
                glyphNameTable = AddinSerializer.DeleteView(encName.Value);
            }
            else
            {
                PdfCosDictionary encDict = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encDict != null)
                {
                    PdfCosName baseEncoding = encDict[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        glyphNameTable = AddinSerializer.DeleteView(baseEncoding.Value);
                    }
                    else if(!fontInfo.UpdateContext && !isSymbolic)
                    {
                        // With no BaseEncoding, a non-embedded, non-symbolic font starts from
                        // "Standard"; otherwise the 256 empty slots are kept.
                        glyphNameTable = AddinSerializer.DeleteView("Standard");
                    }

                    // Differences is walked in order: a number sets the current code, and each
                    // following name fills that code and advances it. For example, [32 nameA nameB
                    // 65 nameC] fills codes 32, 33 and 65.
                    PdfCosArray diffs = encDict[PdfNames.Differences] as PdfCosArray;
                    if (diffs != null)
                    {
                        for (i = 0; i < diffs.Length; i++)
                        {
                            PdfCosNumber codeObj = diffs[i] as PdfCosNumber;
                            if (codeObj != null) code = (int)codeObj.Value;
                            PdfCosName glyphName = diffs[i] as PdfCosName;
                            // A name whose code lies outside the table is skipped without
                            // advancing the code.
                            if (glyphName != null && code >= 0 && code < glyphNameTable.Length)
                            {
                                // Only names longer than one character are stored, with their
                                // first character dropped. Shorter names neither fill a slot nor
                                // advance the code.
                                if (glyphName.Value.Length > 1)
                                    glyphNameTable[code++] = glyphName.Value.Substring(1);
                            }
                        }
                    }
                }
                else
                {
                    // No Encoding entry: an embedded font in reasonPosition mode reuses its own
                    // PublishQueue through Emulator, and a non-embedded, non-symbolic font uses
                    // "Standard". Otherwise a DisableAssembly value of Symbol or ZapfDingbats
                    // picks that table, and any other font keeps empty slots.
                    if (fontInfo.UpdateContext && fontInfo.SplitOptions.UncheckPartition.SelectPage == PartitionTree.reasonPosition)
                    {
                        glyphNameTable = (fontInfo.SplitOptions.UncheckPartition as Emulator).PublishQueue;
                    }
                    else if (!fontInfo.UpdateContext && !isSymbolic)
                    {
                        glyphNameTable = AddinSerializer.DeleteView("Standard");
                    }
                    else if(fontInfo.SplitOptions.UncheckPartition.DisableAssembly == "Symbol")
                    {
                        glyphNameTable = AddinSerializer.DeleteView("Symbol");
                    }
                    else if (fontInfo.SplitOptions.UncheckPartition.DisableAssembly == "ZapfDingbats")
                    {
                        glyphNameTable = AddinSerializer.DeleteView("ZapfDingbats");
                    }
                }
            }

            // Stored on the font before the index pass; the final table, with missing names
            // filled, is stored again further down.
            fontImplDefBase.PublishQueue = glyphNameTable;

            // Every code first gets the index ExtractPartition returns for the code itself. The
            // mode-specific passes below overwrite only codes that have a name.
            for (i = 0; i < 256; i++)
            {
                indicies[i] = (ushort)fontImplDefBase.ExtractPartition(i);
            }

            string fontFileSubType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // The dictionary Subtype overrides the mode. TrueType and Type1 use reasonPosition
            // unless the program is a ControlQueue (its UnregisterPlugin) or an EmulatorFactory
            // (fontHeader; checked last, so it wins). An unlisted Subtype keeps the program's
            // SelectPage.
            switch (fontFileSubType)
            {
                case "TrueType":

                    encodingMode = PartitionTree.reasonPosition;
                    if (fontImplDefBase is ControlQueue) encodingMode = (fontImplDefBase as ControlQueue).UnregisterPlugin;
                    if (fontImplDefBase is EmulatorFactory) encodingMode = PartitionTree.fontHeader;

                    break;

                case "Type1":

                    encodingMode = PartitionTree.reasonPosition;
                    if (fontImplDefBase is ControlQueue) encodingMode = (fontImplDefBase as ControlQueue).UnregisterPlugin;
                    if (fontImplDefBase is EmulatorFactory) encodingMode = PartitionTree.fontHeader;

                    break;

                case "OpenType":

                    // EmulatorConverter and EditorDesigner programs use reasonPosition, a
                    // ControlQueue uses its UnregisterPlugin, and any other program uses
                    // fontHeader.
                    if (fontImplDefBase is EmulatorConverter || fontImplDefBase is EditorDesigner)
                    {
                        encodingMode = PartitionTree.reasonPosition;
                    }
                    else if (fontImplDefBase is ControlQueue)
                    {
                        encodingMode = (fontImplDefBase as ControlQueue).UnregisterPlugin;
                    }
                    else
                    {
                        encodingMode = PartitionTree.fontHeader;
                    }

                    break;

                // CID subtypes force the mode: CIDFontType2 uses reasonPosition and CIDFontType0
                // uses fontHeader.
                case "CIDFontType2":

                    encodingMode = PartitionTree.reasonPosition;

                    break;

                case "CIDFontType0":

                    encodingMode = PartitionTree.fontHeader;

                    break;

                default:

                    break;
            }

            // In reasonPosition mode, each named code takes the index ClearDrive gives for its
            // glyph name.
            if (encodingMode == PartitionTree.reasonPosition)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNameTable[i] != null)
                    {
                        indicies[i] = (ushort)fontImplDefBase.ClearDrive(glyphNameTable[i]);
                    }
                }
            }
            else if (encodingMode == PartitionTree.fontHeader)
            {
                // Non-symbolic font with a Windows cmap: the name is mapped to Unicode through the
                // Adobe Glyph List, then the Unicode value to an index. A name the list does not
                // know (lookup 0) maps the code to index 0.
                if (!isSymbolic && fontImplDefBase.RegisterSolution != null &&
                    fontImplDefBase.RegisterSolution.PlatformID == (ushort)PdfOtfPlatformIdentifier.Windows)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNameTable[i] != null)
                        {
                            int codeInUnicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNameTable[i]);
                            if (codeInUnicode == 0)
                            {
                                indicies[i] = 0;
                            }
                            else
                            {
                                indicies[i] = (ushort)fontImplDefBase.ExtractPartition(codeInUnicode);
                            }
                        }
                    }
                }
                else if (!isSymbolic && fontImplDefBase.RegisterSolution != null &&
                    fontImplDefBase.RegisterSolution.PlatformID == (ushort)PdfOtfPlatformIdentifier.Macintosh)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNameTable[i] != null)
                        {
                            // Non-symbolic font with a Macintosh cmap: the name's position in
                            // AddinSerializer.messageToken becomes the lookup code. A name that is
                            // not found (-1) or sits at position 0 falls back to ClearDrive by
                            // name.
                            code = Array.IndexOf<string>(AddinSerializer.messageToken, glyphNameTable[i]);
                            if (code <= 0)
                            {
                                indicies[i] = (ushort)fontImplDefBase.ClearDrive(glyphNameTable[i]);
                            }
                            else
                            {
                                indicies[i] = (ushort)fontImplDefBase.ExtractPartition(code);
                            }
                        }
                    }
                }
                else if (fontImplDefBase.RegisterSolution == null || fontImplDefBase.RegisterSolution.Encoding != PdfFontEncoding.Custom)
                {
                    // Remaining fontHeader cases, unless RegisterSolution is a Custom encoding:
                    // the name is looked up first, and when that gives 0 the code's own index is
                    // used. A Custom RegisterSolution here keeps the first-pass indices.
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNameTable[i] != null)
                        {
                            indicies[i] = (ushort)fontImplDefBase.ClearDrive(glyphNameTable[i]);
                            if (indicies[i] == 0)
                            {
                                indicies[i] = (ushort)fontImplDefBase.ExtractPartition(i);
                            }
                        }
                    }
                }
            }

            // Codes that map to a glyph but have no name get one: from the font's PublishQueue if
            // it has that slot, otherwise from AddinSerializer.dataList at the same code.
            for (i = 0; i < 256; i++)
            {
                if (indicies[i] != 0 && glyphNameTable[i] == null)
                {
                    if(fontImplDefBase.PublishQueue != null)
                    {
                        if(fontImplDefBase.PublishQueue[i] != null)
                        {
                            glyphNameTable[i] = fontImplDefBase.PublishQueue[i];
                            continue;
                        }
                    }
                    glyphNameTable[i] = AddinSerializer.dataList[i];
                }
            }

            fontImplDefBase.PublishQueue = glyphNameTable;

            // LoadFunction holds the final 256 indices. SearchMenu comes from
            // NodeLayout.CleanEditor(true, 1); LoadCidFont calls the same helper with 2 for
            // Identity encodings.
            fontInfo.LoadFunction = indicies;
            fontInfo.SearchMenu = NodeLayout.CleanEditor(true, 1);
            // Only a named Encoding is recorded in ShowDisk; dictionary encodings leave it unset.
            if(encName != null)
            {
                fontInfo.SearchMenu.ShowDisk = encName.Value;
            }
        }

        private static void LoadWidths(XmlFileOptions fontInfo, PdfCosDictionary fontDictionary)
        {
            LoadWidths(fontInfo, fontDictionary, 1.0);
        }

        /// <summary>
        /// Fills SplitPath with (first, last, width) triples, one per code, from Widths, FirstChar
        /// and LastChar. The scale multiplies each width: 1.0 for simple fonts, and M11*1000 from
        /// UnregisterView.
        /// </summary>
        private static void LoadWidths(XmlFileOptions fontInfo, PdfCosDictionary fontDictionary, double scale)
        {
            // MissingWidth, stored earlier in ClonePage, goes into slot 2 of the existing
            // CloseDevice array, which must already hold at least three entries. The branch
            // without Widths replaces that array.
            fontInfo.CloseDevice[2] = (ushort)fontInfo.ClonePage;

            PdfCosArray widthContainer = fontDictionary[PdfNames.Widths] as PdfCosArray;
            if (widthContainer != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // An invalid range collapses to the single code 0, so one triple is produced from
                // the first width.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;

                // Example: FirstChar 32, LastChar 34 and Widths [250 333 408] give {32,32,250,
                // 33,33,333, 34,34,408}.
                fontInfo.SplitPath = new int[(lastChar - firstChar + 1) * 3];

                // A Widths array shorter than the range fills only as many triples as it has
                // entries; the remaining triples stay all zero.
                int n = lastChar - firstChar + 1;
                if (n > widthContainer.Length)
                {
                    n = widthContainer.Length;
                }

                for (int i = 0; i < n; i++)
                {
                    // Widths are truncated to int after scaling. With FontMatrix M11 0.001 the
                    // scale is 1.0; with 0.01, a width of 50 becomes 500.
                    width = (int)(widthContainer.GetElementAsNumber(i) * scale);
                    fontInfo.SplitPath[i * 3] = (i + firstChar);
                    fontInfo.SplitPath[i * 3 + 1] = (i + firstChar);
                    fontInfo.SplitPath[i * 3 + 2] = width;
                }
            }
            else
            {
                // No Widths: CloseDevice becomes {0, 65535, 1000}. The triples come from
                // EmulatorConverter.ExitProject, given BaseFont (Arial when missing) and the name
                // table BuildEncoding stored, so BuildEncoding has to run first.
                fontInfo.CloseDevice = new int[] { 0, 65535, 1000 };
                string baseName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseName == "")
                {
                    baseName = "Arial";
                }
                fontInfo.SplitPath = EmulatorConverter.ExitProject(baseName, fontInfo.SplitOptions.UncheckPartition.PublishQueue);
            }
        }

        /// <summary>
        /// Builds the record for a descendant CID font: the encoding CMap goes into SearchMenu, the
        /// font program is resolved through LoadFromDescriptor with isCidFont true, then the
        /// CID-to-glyph map, DW, W and W2 are read. Returns null when there is no FontDescriptor or
        /// no program resolves.
        /// </summary>
        private static XmlFileOptions LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encodingObject, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            XmlFileOptions finderInfo = new XmlFileOptions();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null) return null;

            // ordering takes the form "Registry_Ordering"; for example, Adobe and Japan1 give
            // "Adobe_Japan1". It stays empty without CIDSystemInfo and then takes the default case
            // below.
            string ordering = "";
            PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string order = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                ordering = registry + "_" + order;
            }

            // A named Encoding: Identity-H and Identity-V use NodeLayout.CleanEditor with true and
            // false respectively. Any other name is looked up with NodeLayout.ClearDatabase.
            PdfCosName encoding = encodingObject as PdfCosName;
            if (encoding != null)
            {
                if (encoding.Value == "Identity-H")
                {
                    finderInfo.SearchMenu = NodeLayout.CleanEditor(true, 2);
                }
                else if (encoding.Value == "Identity-V")
                {
                    finderInfo.SearchMenu = NodeLayout.CleanEditor(false, 2);
                }
                else
                {
                    finderInfo.SearchMenu = NodeLayout.ClearDatabase(encoding.Value);
                }
            }
            else if (encodingObject is PdfCosStream)
            {
                // An embedded CMap stream is first matched by its CMapName. Any other name, or no
                // name, leaves SearchMenu null, and the stream itself is then parsed with
                // NodeLayout.FindVector.
                PdfCosName cmapName = (encodingObject as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == "Identity-H")
                    {
                        finderInfo.SearchMenu = NodeLayout.ClearDatabase("Arial");
                    }
                    else if (cmapName.Value == "Identity-V")
                    {
                        finderInfo.SearchMenu = NodeLayout.CleanEditor(true, 2);
                    }
                }

                if (finderInfo.SearchMenu == null)
                {
                    finderInfo.SearchMenu = NodeLayout.FindVector(encodingObject as PdfCosStream);
                }
            }

            string subType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            // With isCidFont true, LoadFromDescriptor applies no standard-font substitution and no
            // Arial fallback.
            LoadFromDescriptor(finderInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, substitution);

            CommandSet fontImplDefBase = finderInfo.SplitOptions.UncheckPartition;

            // Every remaining step reads from the program, so an unresolved program makes the
            // whole result null.
            if (fontImplDefBase == null) return null;

            PartitionTree encodingMode = fontImplDefBase.SelectPage;

            // Only a stream counts. A CIDToGIDMap given as a name such as Identity is not a
            // stream, so it takes the same path as a missing map.
            PdfCosStream cidToGIDMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGIDMap != null)
            {
                PdfStream s = cidToGIDMap.DecodedStream;
                finderInfo.LoadFunction = new ushort[s.Length / 2];
                for (int i = 0; i < finderInfo.LoadFunction.Length; i++)
                {
                     // Two bytes per CID, big-endian: bytes 0x00 0x05 at the start map CID 0 to
                     // glyph 5. A trailing odd byte is ignored.
                     finderInfo.LoadFunction[i] = (ushort)((s.ReadByte() << 8) + s.ReadByte());
                }
            }
            else if (!finderInfo.UpdateContext) // for some standard cjk fonts
            {
                // Only non-embedded programs without a map get here. SortComponent is chosen from
                // the CIDSystemInfo ordering, and an unknown or empty ordering takes the default.
                fontImplDefBase.IncreaseToolbar();

                switch (ordering)
                {
                    case "Adobe_CNS1":
                        finderInfo.SortComponent = NodeLayout.ClearDatabase("ArialUnicodeMS");
                        break;

                    case "Adobe_GB1":
                        finderInfo.SortComponent = NodeLayout.ClearDatabase("MicrosoftYaHei"); ;
                        break;

                    case "Adobe_Japan1":
                        finderInfo.SortComponent = NodeLayout.ClearDatabase("MSGothic"); ;
                        break;

                    case "Adobe_Korea1":
                        finderInfo.SortComponent = NodeLayout.ClearDatabase("Batang"); ;
                        break;

                    default:
                        finderInfo.SortComponent = NodeLayout.ClearDatabase("ArialUnicodeMS");
                        break;
                }
            }

            // ExtractStore reads SearchMenu, so an Encoding name or stream must have set it by
            // this point.
            finderInfo.ExtractStore = finderInfo.SearchMenu.UncheckPartition;

            // In fontHeader and messageToken modes, the map is read again from a fresh
            // DecodedStream using PdfNumberReader.ReadUShort with a 64-byte scratch buffer,
            // replacing the array built above.
            if ((encodingMode == PartitionTree.fontHeader || encodingMode == PartitionTree.messageToken))
            {
                if (cidToGIDMap != null)
                {
                    byte[] bytes = new byte[64];
                    PdfStream s = cidToGIDMap.DecodedStream;
                    finderInfo.LoadFunction = new ushort[s.Length / 2];
                    for (int i = 0; i < finderInfo.LoadFunction.Length; i++)
                    {
                        finderInfo.LoadFunction[i] = PdfNumberReader.ReadUShort(s, bytes);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort; CloseDevice gets {0, 65535, DW}.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            finderInfo.CloseDevice = new int[] { 0, 65535, defaultWidth };

            // W becomes a flat list of (first, last, width) triples kept ordered by first.
            // Example: [1 [500 600] 10 20 700] gives (1,1,500), (2,2,600) and (10,20,700). Because
            // the first start is not 0, a (0,0,0) triple is put in front.
            PdfCosArray widthList = cidFont[PdfNames.W] as PdfCosArray;
            if (widthList != null)
            {
                PdfCosArray widthForRange;

                List<int> widths = new List<int>();
                int widthPosition = 0;

                ushort idxS;
                int idxE;
                int width;

                int n = widthList.Length;
                for (int i = 0; i < n;)
                {
                    // A start with nothing after it ends parsing, and so does a c_first c_last w
                    // group cut short at the end.
                    if (i + 1 >= n) break;
                    idxS = (ushort)widthList.GetElementAsNumber(i);
                    widthForRange = widthList[i + 1] as PdfCosArray;

                    // Finds the insertion point by walking the stored triples from the back and
                    // stepping before each one whose first exceeds idxS. Example: with triples
                    // starting at 10 and 20 already stored, an idxS of 15 is inserted between
                    // them.
                    widthPosition = widths.Count;

                    for (int j = widths.Count - 3; j >= 0; j -= 3)
                    {
                        if (idxS >= widths[j + 0])
                        {
                            break;
                        }
                        widthPosition = j;
                    }

                    if (widthForRange != null)
                    {
                        // c_first c_last w1 w2 ... wn

                        int l = widthForRange.Length;

                        // The array form gives one single-code triple per width, for consecutive
                        // codes starting at idxS.
                        for (int j = 0; j < l; j++)
                        {
                            width = (int)widthForRange.GetElementAsNumber(j);
                            widths.Insert(widthPosition++, (ushort)(idxS + j));
                            widths.Insert(widthPosition++, (ushort)(idxS + j));
                            widths.Insert(widthPosition++, width);
                        }

                        i = i + 2;
                    }
                    else
                    {
                        // c_first c_last w

                        if (i + 2 >= n) break;
                        idxE = (int)widthList.GetElementAsNumber(i + 1);
                        width = (int)widthList.GetElementAsNumber(i + 2);

                        widths.Insert(widthPosition++, idxS);
                        widths.Insert(widthPosition++, idxE);
                        widths.Insert(widthPosition++, width);

                        i = i + 3;
                    }
                }

                if (widths.Count > 0)
                {
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[3] { 0, 0, 0 });
                    }
                }

                finderInfo.SplitPath = widths.ToArray();
            }

            // W2 is parsed the same way but into 5-value groups (first, last, w1y, vx, vy). These
            // are stored in AttachBuilder, with a zero group prepended when the first start is not
            // 0.
            PdfCosArray w2 = cidFont[PdfNames.W2] as PdfCosArray;
            if (w2 != null)
            {
                PdfCosArray widthForRange;

                List<int> widths = new List<int>();
                int widthPosition = 0;

                ushort idxS;
                int idxE;
                int vec_x, vec_y, width;

                int n = w2.Length;
                for (int i = 0; i < n;)
                {
                    if (i + 1 >= n) break;
                    idxS = (ushort)w2.GetElementAsNumber(i);
                    widthForRange = w2[i + 1] as PdfCosArray;

                    widthPosition = widths.Count;

                    for (int j = widths.Count - 5; j >= 0; j -= 5)
                    {
                        if (idxS >= widths[j + 0])
                        {
                            break;
                        }
                        widthPosition = j;
                    }

                    if (widthForRange != null)
                    {
                        // c_first c_last w1_y vec1_x vec1_y ... wn_y vecn_x vecn_y

                        int m = widthForRange.Length / 3;

                        // The array form reads values in threes; elements left over past a
                        // multiple of three are ignored.
                        for (int j = 0; j < m; j++)
                        {
                            width = (int)widthForRange.GetElementAsNumber(j * 3 + 0);
                            vec_x = (int)widthForRange.GetElementAsNumber(j * 3 + 1);
                            vec_y = (int)widthForRange.GetElementAsNumber(j * 3 + 2);

                            widths.Insert(widthPosition++, (ushort)(idxS + j));
                            widths.Insert(widthPosition++, (ushort)(idxS + j));
                            widths.Insert(widthPosition++, width);
                            widths.Insert(widthPosition++, vec_x);
                            widths.Insert(widthPosition++, vec_y);
                        }

                        i = i + 2;
                    }
                    else
                    {
                        // c_first c_last w_y vec_x vec_y

                        if (i + 4 >= n) break;
                        idxE = (int)w2.GetElementAsNumber(i + 1);
                        width = (int)w2.GetElementAsNumber(i + 2);
                        vec_x = (int)w2.GetElementAsNumber(i + 3);
                        vec_y = (int)w2.GetElementAsNumber(i + 4);

                        widths.Insert(widthPosition++, idxS);
                        widths.Insert(widthPosition++, idxE);
                        widths.Insert(widthPosition++, width);
                        widths.Insert(widthPosition++, vec_x);
                        widths.Insert(widthPosition++, vec_y);

                        i = i + 5;
                    }
                }

                if (widths.Count > 0 && widths[0] != 0)
                {
                    widths.InsertRange(0, new int[5] { 0, 0, 0, 0, 0 });
                }

                finderInfo.AttachBuilder = widths.ToArray();
            }

            return finderInfo;
        }

        /// <summary>
        /// Builds the record for a font whose glyphs come from CharProcs. The program comes from
        /// DisableNetwork with PdfSolution.FallbackName and no stream, FontMatrix and FontBBox set
        /// its ClientContext, and the encoding and widths are built as for simple fonts.
        /// </summary>
        internal static XmlFileOptions UnregisterView(PdfCosDictionary fontDictionary)
        {

            string baseName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            XmlFileOptions finderInfo = new XmlFileOptions();
            finderInfo.SplitOptions = ActionInfo.DisableNetwork(null, PdfSolution.FallbackName, "", 0, false, false, false);
            ClientContext result = finderInfo.SplitOptions.UncheckPartition as ClientContext;

            PdfCosArray matrixObj = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            if (matrixObj != null)
            {
                // Only a six-element FontMatrix is used; otherwise ClonePane keeps the value the
                // ClientContext already had.
                if (matrixObj.Length == 6)
                {
                    double[] matrix = XmlFileSerializer.ReplaceView(matrixObj);
                    result.ClonePane = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            PdfCosArray bboxObj = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            // Only a six-element FontBBox replaces GenerateBuilder. Either way, its first four
            // values are then transformed by ClonePane.
            if (bboxObj != null && bboxObj.Length == 6)
            {
                result.GenerateBuilder = XmlFileSerializer.ReplaceView(bboxObj);
            }
            result.GenerateBuilder = result.ClonePane.TransformRectangle(result.GenerateBuilder[0], result.GenerateBuilder[1], result.GenerateBuilder[2], result.GenerateBuilder[3]);

            BuildEncoding(finderInfo, fontDictionary);
            // Widths are scaled by M11*1000, so glyph-space widths end up in the same thousandths
            // of text space as other fonts; for example, M11 0.001 leaves them unchanged.
            LoadWidths(finderInfo, fontDictionary, result.ClonePane.M11 * 1000);
            // Without a CharProcs dictionary, the record is still returned, but no glyph
            // procedures are passed to SelectAction.
            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                result.SelectAction(charProcs);
            }
            return finderInfo;
        }
    }
}
