/*
 * Turns PDF font dictionaries into ServerEditor records: simple fonts through OrderMemory, Type0
 * composite fonts through ViewDomain and BatchBuildForm, and Type3 fonts through Build. Each path
 * first attaches a device font program to ListDevice by calling SearchTextFile or
 * PageTree.DetachDomain. It then fills the code-to-glyph table (ClearConnection) and the encoding
 * names in CloneXmlFile, and the width ranges (SearchTemplate, EditRegistry, EnableClient) in
 * HideActivity or inline. Width work comes after encoding work because the fallback width lookup
 * reads the ReplaceConfig names that CloneXmlFile stores on the device. An optional
 * PdfFontSubstitution is shared across calls and caches the first record built for each mapping
 * key, so later fonts with that key reuse its device.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;


namespace SeldaZo
{
    /// <summary>
    /// Static helpers only; every method builds or fills a fresh ServerEditor and keeps no state of
    /// its own, apart from the substitution cache held by the caller's PdfFontSubstitution.
    /// </summary>
    internal class ActivityOptions
    {
        #region Fonts
        /// <summary>
        /// Builds the record for a simple font and returns null when no device program could be
        /// attached. With a FontDescriptor, resolution goes through SearchTextFile, with
        /// substitution and a Courier New fallback. Without one, it goes straight to ExtractIcon by
        /// base font name. Encoding is applied before widths, because HideActivity's no-Widths
        /// branch reads the glyph names CloneXmlFile stores.
        /// </summary>
        internal static ServerEditor OrderMemory(PdfCosDictionary valuesEnabled, PdfFontSubstitution optionsCollection)
        {
            string baseFont = valuesEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = valuesEnabled.GetKeyValueAsString(PdfNames.Subtype, "");

            // The font counts as symbolic whenever Encoding is missing, is a name or is an array;
            // only an Encoding dictionary clears it. The flag is only consumed by the ExtractIcon
            // call below.
            bool symbolic = (valuesEnabled[PdfNames.Encoding] as PdfCosDictionary) == null;

            ServerEditor resultDevice = new ServerEditor();

            PdfCosDictionary fontDictionary = valuesEnabled[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDictionary != null)
            {
                // firstId is false, so SearchTextFile may fall back to a named font and finally to
                // Courier New.
                SearchTextFile(resultDevice, fontDictionary, baseFont, subType, false, optionsCollection);
            }
            else
            {
                // ZapfDingbats is forced symbolic even when it has an Encoding dictionary.
                if (baseFont == "ZapfDingbats")
                {
                    symbolic = true;
                }

                ExtractIcon(resultDevice, baseFont, false, symbolic);
            }

            // ListDevice is assumed non-null here; a missing BatchBuildForm means nothing usable
            // was found, and the caller gets null instead of a half-filled record.
            if (resultDevice.ListDevice.BatchBuildForm == null)
            {
                return null;
            }

            CloneXmlFile(resultDevice, valuesEnabled);
            HideActivity(resultDevice, valuesEnabled);

            return resultDevice;
        }

        /// <summary>
        /// Handles a Type0 font. It takes the first DescendantFonts entry and accepts it only when
        /// that entry's Subtype is CIDFontType0 or CIDFontType2; any other case gives null. The
        /// Type0 Encoding and ToUnicode are then passed on to BatchBuildForm with the descendant.
        /// </summary>
        internal static ServerEditor ViewDomain(PdfCosDictionary valuesEnabled, PdfFontSubstitution optionsCollection)
        {
            PdfCosArray ar = valuesEnabled[PdfNames.DescendantFonts] as PdfCosArray;
            if ((ar == null) || (ar.Length == 0))
            {
                return null;
            }

            PdfCosDictionary desc = ar[0] as PdfCosDictionary;
            if (desc == null)
            {
                return null;
            }

            string subtype = desc.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype != "CIDFontType0")
            {
                if (subtype != "CIDFontType2")
                {
                    return null;
                }
            }

            PdfCosObject encoding = valuesEnabled[PdfNames.Encoding];
            PdfCosStream toUnicode = valuesEnabled[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = valuesEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
            string baseFont1 = desc.GetKeyValueAsString(PdfNames.BaseFont, "");

            // Writes the parent's BaseFont into the descendant dictionary itself, so the document
            // object is modified and the name used for lookup in BatchBuildForm matches the Type0
            // font's name.
            if (baseFont != baseFont1)
            {
                desc[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return BatchBuildForm(desc, encoding, toUnicode, optionsCollection);
        }

        /// <summary>
        /// Attaches a device font program to valuesEnabled.ListDevice and copies the descriptor
        /// metrics onto the record. Lookup order: a "DEFAULT" mapping, then a "name," mapping, then
        /// the embedded FontFile/FontFile2/FontFile3, then a plain-name mapping, then "*". After
        /// that comes the FileFactory.ReduceNetwork check for simple non-TrueType fonts, and
        /// finally AddDatabase. firstId is true for CID descendants, and then the ReduceNetwork
        /// step and the Courier New fallback are skipped.
        /// </summary>
        private static void SearchTextFile(ServerEditor valuesEnabled, PdfCosDictionary optionsCollection, string currentMessage, string currentLog,
            bool firstId, PdfFontSubstitution parentFilter)
        {
            string orig_baseFont = currentMessage;

            // An empty BaseFont falls back to the descriptor's FontName for loading. The mapping
            // keys below still use the original, possibly empty, currentMessage.
            if (orig_baseFont == "")
            {
                orig_baseFont = optionsCollection.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Descriptor Flags are stored as-is. ExtractIcon may overwrite them later with the
            // flags of the font it loads.
            valuesEnabled.ExtractPath = (int)optionsCollection.GetKeyValueAsNumber(PdfNames.Flags, 0);
            valuesEnabled.SortBuilder = optionsCollection.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            valuesEnabled.ShowLine = optionsCollection.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            valuesEnabled.ReplaceProcess = optionsCollection.GetKeyValueAsNumber(PdfNames.Descent, 0);
            valuesEnabled.TestCommand = optionsCollection.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            valuesEnabled.FreeMemory = optionsCollection.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            valuesEnabled.ShowComponent = optionsCollection.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream ff = optionsCollection[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream ff2 = optionsCollection[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream ff3 = optionsCollection[PdfNames.FontFile3] as PdfCosStream;
            // Only one font file is used, in the order FontFile, FontFile2, FontFile3. ShowDomain
            // starts out recording whether any of them is present.
            PdfCosStream ff1 = (ff != null) ? ff : ((ff2 != null) ? ff2 : ff3);

            valuesEnabled.ShowDomain = (ff1 != null);

            if (parentFilter != null)
            {
                // A "DEFAULT" mapping takes precedence over everything, including an embedded font
                // program. The first font that hits a key loads the mapped stream, and its whole
                // record is cached under that key. Every later font with the same key only borrows
                // that cached ListDevice and is marked as not embedded.
                if (parentFilter.Mappings.ContainsKey("DEFAULT"))
                {
                    if (!parentFilter.SearchTextFile.ContainsKey("DEFAULT"))
                    {
                        bool ok = ChangeGroup(valuesEnabled, orig_baseFont, currentLog, parentFilter.Mappings["DEFAULT"], false, firstId);

                        parentFilter.SearchTextFile["DEFAULT"] = valuesEnabled;
                    }

                    valuesEnabled.ListDevice = parentFilter.SearchTextFile["DEFAULT"].ListDevice;
                    valuesEnabled.ShowDomain = false;
                    goto ConditionalMap_;
                }
            }

            // Is replacement font specified in user settings ?
            if (parentFilter != null)
            {
                // The key is the base font name with a trailing comma, e.g. "Arial," for BaseFont
                // Arial. Like "DEFAULT", it is checked before any embedded font program.
                if (parentFilter.Mappings.ContainsKey(currentMessage + ","))
                {
                    if (!parentFilter.SearchTextFile.ContainsKey(currentMessage + ","))
                    {
                        bool ok = ChangeGroup(valuesEnabled, orig_baseFont, currentLog, parentFilter.Mappings[currentMessage + ","], false, firstId);

                        parentFilter.SearchTextFile[currentMessage + ","] = valuesEnabled;
                    }

                    valuesEnabled.ListDevice = parentFilter.SearchTextFile[currentMessage + ","].ListDevice;
                    valuesEnabled.ShowDomain = false;
                    goto ConditionalMap_;
                }
            }

            if (ff1 != null)
            {
                // Embedded program path: the stream's own Subtype, when present, replaces
                // currentLog as the font type passed to DetachDomain.
                bool ok = ChangeGroup(valuesEnabled, orig_baseFont, currentLog, ff1, firstId);
            }
            else
            {
                if (parentFilter != null)
                {
                    // A plain-name mapping, e.g. key "Arial", is consulted only when the font has
                    // no embedded program, unlike the comma key above.
                    if (parentFilter.Mappings.ContainsKey(currentMessage))
                    {
                        if (!parentFilter.SearchTextFile.ContainsKey(currentMessage))
                        {
                            bool ok = ChangeGroup(valuesEnabled, orig_baseFont, currentLog, parentFilter.Mappings[currentMessage], false, firstId);

                            parentFilter.SearchTextFile[currentMessage] = valuesEnabled;
                        }

                        valuesEnabled.ListDevice = parentFilter.SearchTextFile[currentMessage].ListDevice;
                        valuesEnabled.ShowDomain = false;
                        goto ConditionalMap_;
                    }
                }

                if (parentFilter != null)
                {
                    if (parentFilter.Mappings.ContainsKey("*"))
                    {
                        if (!parentFilter.SearchTextFile.ContainsKey("*"))
                        {
                            bool ok = ChangeGroup(valuesEnabled, orig_baseFont, currentLog, parentFilter.Mappings["*"], false, firstId);

                            parentFilter.SearchTextFile["*"] = valuesEnabled;
                        }

                        valuesEnabled.ListDevice = parentFilter.SearchTextFile["*"].ListDevice;
                        valuesEnabled.ShowDomain = false;
                        goto ConditionalMap_;
                    }
                }

                // For simple fonts only, a name accepted by FileFactory.ReduceNetwork is loaded by
                // name through ExtractIcon, unless the font is TrueType.
                if (!firstId)
                {
                    if (FileFactory.ReduceNetwork(orig_baseFont) && currentLog != "TrueType")
                    {
                        ExtractIcon(valuesEnabled, currentMessage, true, false);
                        goto ConditionalMap_;
                    }
                }

                AddDatabase(valuesEnabled, currentMessage, currentLog, true, firstId);
            }

        // Every branch ends here. If no device or no device program resulted, a simple font falls
        // back to Courier New. CID fonts are left empty, and BatchBuildForm then returns null.
        ConditionalMap_:
            if (valuesEnabled.ListDevice == null)
            {
                if (!firstId)
                {
                    ExtractIcon(valuesEnabled, "Courier New", false, false);
                }
            }
            else
            {
                if (valuesEnabled.ListDevice.BatchBuildForm == null)
                {
                    if (!firstId)
                    {
                        ExtractIcon(valuesEnabled, "Courier New", false, false);
                    }
                }
            }
        }

        /// <summary>
        /// Loads a font by name only, with no stream, so the result is never treated as embedded.
        /// currentLog is forwarded as the last DetachDomain argument (OrderMemory passes its
        /// symbolic flag there), and currentMessage is not used.
        /// </summary>
        private static void ExtractIcon(ServerEditor valuesEnabled, string optionsCollection, bool currentMessage, bool currentLog)
        {
            valuesEnabled.ShowDomain = false;
            valuesEnabled.ListDevice = PageTree.DetachDomain(null, "", optionsCollection, 0, true, false, currentLog);

            if (valuesEnabled.ListDevice.BatchBuildForm != null)
            {
                // When a program was found, its SaveResource value replaces the Flags read from
                // the descriptor, so the symbolic test in CloneXmlFile uses the loaded font's
                // value.
                valuesEnabled.ExtractPath = valuesEnabled.ListDevice.BatchBuildForm.SaveResource;
            }
        }

        /// <summary>
        /// Name-based load where optionsCollection is the font name and currentMessage the font
        /// type. currentLog is not used; firstId is forwarded so DetachDomain knows it is serving a
        /// CID descendant.
        /// </summary>
        private static void AddDatabase(ServerEditor valuesEnabled, string optionsCollection, string currentMessage, bool currentLog, bool firstId)
        {
            valuesEnabled.ShowDomain = false;
            valuesEnabled.ListDevice = PageTree.DetachDomain(null, currentMessage, optionsCollection, 0, true, firstId, false);
        }

        /// <summary>
        /// Overload for an embedded PDF font-file stream. It passes true as the embedded flag, so
        /// ShowDomain ends up true. The substitution callers use the Stream overload with false
        /// instead.
        /// </summary>
        private static bool ChangeGroup(ServerEditor valuesEnabled, string optionsCollection, string currentMessage, PdfCosStream currentLog, bool firstId)
        {
            currentMessage = currentLog.GetKeyValueAsString(PdfNames.Subtype, currentMessage);
            System.IO.Stream st = currentLog.DecodedStream;

            return ChangeGroup(valuesEnabled, optionsCollection, currentMessage, st, true, firstId);
        }

        private static bool ChangeGroup(ServerEditor valuesEnabled, string optionsCollection, string currentMessage, System.IO.Stream currentLog,
            bool firstId, bool parentFilter)
        {
            // Saves the stream position and restores it after DetachDomain reads the data, so a
            // stream cached in the substitution mappings can be read again by the next font.
            long orig_pos = currentLog.Position;

            valuesEnabled.ShowDomain = firstId;
            valuesEnabled.ListDevice = PageTree.DetachDomain(currentLog, currentMessage, optionsCollection, 0, true, parentFilter, false);

            currentLog.Position = orig_pos;

            // The result says whether a device object came back. It does not check for a device
            // program; callers test ListDevice.BatchBuildForm for that.
            return (valuesEnabled.ListDevice != null);
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table ClearConnection and the per-code glyph name
        /// array for a simple or Type3 font. It picks a cmap subtable, takes names from the
        /// Encoding entry or a default, then maps each code in one of several ways, chosen by the
        /// PDF Subtype and the device's encoding kind. Codes that map to a glyph but still have no
        /// name get a name from the device or from MenuQueue.firstId.
        /// </summary>
        private static void CloneXmlFile(ServerEditor valuesEnabled, PdfCosDictionary optionsCollection)
        {
            MethodService device = valuesEnabled.ListDevice.BatchBuildForm;
            int i = 0;
            // 4096 / 1024 evaluates to 4 before the &, so this tests the flag bit of value 4, the
            // Symbolic bit of the PDF descriptor Flags. For example, Flags 36 gives 36 & 4 = 4, so
            // the font is symbolic, while Flags 32 gives 0.
            bool symbolicFont = ((valuesEnabled.ExtractPath & 4096 / 1024) == 4096 / 1024);

            OtfEncodingRecordTable encTable = null;

            if (device.QuoteSolution != null)
            {
                if (device.QuoteSolution.Length != 0)
                {
                    encTable = device.QuoteSolution[0];
                }
            }

            BuilderLoader encoding = device.ShowContext;

            // For this encoding kind, the last platform 7 or platform 3/encoding 1 subtable in the
            // list wins. The default stays the first subtable when neither is present.
            if (encoding == BuilderLoader.optionsCollection)
            {
                if (device.QuoteSolution != null)
                {
                    for (i = 0; i < device.QuoteSolution.Length; i++)
                    {
                        OtfEncodingRecordTable et = device.QuoteSolution[i];

                        if (et.PlatformID == 7)
                        {
                            encTable = et;
                        }
                        else if ((et.PlatformID == 3) && (et.EncodingID == 1))
                        {
                            encTable = et;
                        }
                    }
                }
            }
            else if (encoding == BuilderLoader.valuesEnabled)
            {
                if (device.QuoteSolution != null)
                {
                    for (i = 0; i < device.QuoteSolution.Length; i++)
                    {
                        OtfEncodingRecordTable et = device.QuoteSolution[i];

                        // Here the candidates are 1/0 and 3/1, plus 3/0 when the font is symbolic.
                        // The scan does not stop at a match, so the last matching record wins. For
                        // example, with records [3/1, 1/0] the chosen table is 1/0.
                        if (et.PlatformID == 1)
                        {
                            if (et.EncodingID == 0)
                            {
                                encTable = et;
                                continue;
                            }
                        }

                        if (et.PlatformID == 3)
                        {
                            if (et.EncodingID == 1)
                            {
                                encTable = et;
                                continue;
                            }
                        }

                        if (symbolicFont)
                        {
                            if (et.PlatformID == 3)
                            {
                                if (et.EncodingID == 0)
                                {
                                    encTable = et;
                                }
                            }
                        }
                    }
                }
            }

            if (encTable != null)
            {
                device.CloneDockingPane = encTable;
            }

            int tmp = 0;
            // Starts at all zeros, the value the final loop treats as having no glyph.
            ushort[] mappedChars = new ushort[256];

            // Holds one glyph name per code 0 to 255. The lookups below assume every array
            // MenuQueue.HideActivity returns has at least 256 entries, because later loops index
            // it up to 255.
            string[] cnPlatform3 = new string[256];

            PdfCosName freeTmp = optionsCollection[PdfNames.Encoding] as PdfCosName;

            if (freeTmp != null)
            {
                cnPlatform3 = MenuQueue.HideActivity(freeTmp.Value);
            }
            else
            {
                PdfCosDictionary enc = optionsCollection[PdfNames.Encoding] as PdfCosDictionary;
                if (enc != null)
                {
                    PdfCosName baseEnc = enc[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEnc != null)
                    {
                        cnPlatform3 = MenuQueue.HideActivity(baseEnc.Value);
                    }
                    else
                    {
                        if (!valuesEnabled.ShowDomain && !symbolicFont)
                        {
                            cnPlatform3 = MenuQueue.HideActivity("StandardEncoding");
                        }
                    }

                    // Differences mixes numbers and names. A number sets the current code, and
                    // each following name fills that code and moves to the next one. For example,
                    // [65 /X /Y] fills codes 65 and 66 with each name minus its first character.
                    // Names of length one, or codes outside the array, are skipped without
                    // advancing.
                    PdfCosArray diff = enc[PdfNames.Differences] as PdfCosArray;
                    if (diff != null)
                    {
                        for (i = 0; i < diff.Length; i++)
                        {
                            PdfCosNumber num = diff[i] as PdfCosNumber;
                            if (num != null)
                            {
                                tmp = (int)num.Value;
                            }

                            PdfCosName charNumber = diff[i] as PdfCosName;
                            if (charNumber != null)
                            {
                                if ((tmp >= 0) && (tmp < cnPlatform3.Length))
                                {
                                    if (charNumber.Value.Length > 1)
                                    {
                                        cnPlatform3[(int)tmp++] = charNumber.Value.Substring(1);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font of the first encoding kind keeps
                    // its own built-in names from ClientOptions.ReplaceConfig. A non-embedded,
                    // non-symbolic font uses StandardEncoding, and other fonts use a default
                    // picked by the program's ConnectImage value.
                    if (valuesEnabled.ShowDomain && valuesEnabled.ListDevice.BatchBuildForm.ShowContext == BuilderLoader.optionsCollection)
                    {
                        cnPlatform3 = (valuesEnabled.ListDevice.BatchBuildForm as ClientOptions).ReplaceConfig;
                    }
                    else if (!valuesEnabled.ShowDomain && !symbolicFont)
                    {
                        cnPlatform3 = MenuQueue.HideActivity("StandardEncoding");
                    }
                    else if (valuesEnabled.ListDevice.BatchBuildForm.ConnectImage == "CFF")
                    {
                        cnPlatform3 = MenuQueue.HideActivity("AdobeStandardEncoding");
                    }
                    else if (valuesEnabled.ListDevice.BatchBuildForm.ConnectImage == "Type 1C")
                    {
                        cnPlatform3 = MenuQueue.HideActivity("ZapfDingbats");
                    }
                }
            }

            // Stores the names on the device before FindStore runs, so the default code lookups
            // below already see this encoding.
            device.ReplaceConfig = cnPlatform3;

            i = 0;
            // Default mapping: every code is looked up directly with FindStore, and this value
            // stays unless a branch below overrides it.
            for (i = 0; i < 256; i++)
            {
                mappedChars[i] = (ushort)device.FindStore(i);
            }

            string fontType = optionsCollection.GetKeyValueAsString(PdfNames.Subtype, "");

            // Type1 and MMType1 map by name by default. An AspectScope device supplies its own
            // kind, and a DomainType device switches to cmap mapping. Any other Subtype keeps the
            // kind read from the device.
            if (fontType == "Type1")
            {
                encoding = BuilderLoader.optionsCollection;

                if (device is AspectScope)
                {
                    encoding = ((AspectScope)device).DisableProcess;
                }

                if (device is DomainType)
                {
                    encoding = BuilderLoader.valuesEnabled;
                }
            }
            else if (fontType == "MMType1")
            {
                encoding = BuilderLoader.optionsCollection;

                if (device is AspectScope)
                {
                    encoding = ((AspectScope)device).DisableProcess;
                }

                if (device is DomainType)
                {
                    encoding = BuilderLoader.valuesEnabled;
                }
            }
            else if (fontType == "TrueType")
            {
                if (device is FileFactory || device is ActivitySite)
                {
                    encoding = BuilderLoader.optionsCollection;
                }
                else if (device is AspectScope)
                {
                    encoding = ((AspectScope)device).DisableProcess;
                }
                else
                {
                    encoding = BuilderLoader.valuesEnabled;
                }
            }
            else if (fontType == "CIDFontType0")
            {
                encoding = BuilderLoader.optionsCollection;
            }
            else if (fontType == "CIDFontType2")
            {
                encoding = BuilderLoader.valuesEnabled;
            }

            // Name-based mapping: every code that has a name is resolved through OpenDeployment,
            // and codes without a name keep the FindStore value from above.
            if (encoding == BuilderLoader.optionsCollection)
            {
                i = 0;
                for (i = 0; i < 256; i++)
                {
                    if (cnPlatform3[i] != null)
                    {
                        mappedChars[i] = (ushort)device.OpenDeployment(cnPlatform3[i]);
                    }
                }
            }
            else if (encoding == BuilderLoader.valuesEnabled)
            {
                // For a non-symbolic font with a Windows cmap (platform 3), each name goes through
                // the Adobe glyph list to a Unicode value, which is then looked up in the cmap.
                // For example, a name with glyph-list code 65 maps through FindStore(65). A name
                // missing from the glyph list (code 0) leaves that code with no glyph.
                if (!symbolicFont)
                {
                    if (device.CloneDockingPane != null)
                    {
                        if (device.CloneDockingPane.PlatformID == 3)
                        {
                            i = 0;
                            for (i = 0; i < 256; i++)
                            {
                                if (cnPlatform3[i] != null)
                                {
                                    int code = PdfAdobeGlyphList.LookupGlyphCode(cnPlatform3[i]);

                                    if (code == 0)
                                    {
                                        mappedChars[i] = 0;
                                    }
                                    else
                                    {
                                        mappedChars[i] = (ushort)device.FindStore(code);
                                    }
                                }
                            }
                            goto char_loop_end;
                        }
                    }
                }

                if (!symbolicFont)
                {
                    if (device.CloneDockingPane != null)
                    {
                        if (device.CloneDockingPane.PlatformID == 1)
                        {
                            i = 0;
                            for (i = 0; i < 256; i++)
                            {
                                if (cnPlatform3[i] != null)
                                {
                                    // With a Mac cmap, the name's index in
                                    // MenuQueue.currentMessage is used as the cmap code. A result
                                    // of 0 or -1 (not found) falls back to name lookup through
                                    // OpenDeployment.
                                    tmp = Array.IndexOf(MenuQueue.currentMessage, cnPlatform3[i]);
                                    if (tmp <= 0)
                                    {
                                        mappedChars[i] = (ushort)device.OpenDeployment(cnPlatform3[i]);
                                    }
                                    else
                                    {
                                        mappedChars[i] = (ushort)device.FindStore(tmp);
                                    }
                                }
                            }
                            goto char_loop_end;
                        }
                    }
                }

                // Reached for symbolic fonts, or when the cmap is neither platform 3 nor 1. Unless
                // the cmap reports WindowsAnsi, each named code is looked up by name first and
                // falls back to the raw code when that gives glyph 0. With a WindowsAnsi cmap, the
                // default per-code values stand.
                if (device.CloneDockingPane == null || device.CloneDockingPane.Encoding != PdfFontEncoding.WindowsAnsi)
                {
                    i = 0;
                    for (i = 0; i < 256; i++)
                    {
                        if (cnPlatform3[i] != null)
                        {
                            mappedChars[i] = (ushort)device.OpenDeployment(cnPlatform3[i]);

                            if (mappedChars[i] == 0)
                            {
                                mappedChars[i] = (ushort)device.FindStore(i);
                            }
                        }
                    }
                }
            }

            // Jump target of both cmap branches above, so exactly one mapping rule has been
            // applied by the time this point is reached.
            char_loop_end:
            // continue filling mapping table with imbedded font names using Adobe standard encoding table
            i = 0;
            for (i = 0; i < 256; i++)
            {
                if (mappedChars[i] != 0)
                {
                    if (cnPlatform3[i] == null)
                    {
                        if (device.ReplaceConfig != null && device.ReplaceConfig[i] != null)
                        {
                            cnPlatform3[i] = device.ReplaceConfig[i];
                        }
                        else
                        {
                            cnPlatform3[i] = MenuQueue.firstId[i];
                        }
                    }
                }
            }

            device.ReplaceConfig = cnPlatform3;
            // Publishes the finished table on the record; a zero entry means that code has no
            // glyph.
            valuesEnabled.ClearConnection = mappedChars;
            valuesEnabled.ExitProject = ActivatorLayout.ExtractPath(true, 1);

            // Only a named Encoding is kept on ExitProject; a dictionary Encoding leaves
            // ExitProject.CloneXmlFile untouched.
            if (freeTmp != null)
            {
                valuesEnabled.ExitProject.CloneXmlFile = freeTmp.Value;
            }
        }

        /// <summary>
        /// Widths in glyph space at scale 1.0, used for simple fonts. Type3 calls the scaled
        /// overload directly.
        /// </summary>
        private static void HideActivity(ServerEditor valuesEnabled, PdfCosDictionary optionsCollection)
        {
            HideActivity(valuesEnabled, optionsCollection, 1.0);
        }

        /// <summary>
        /// Fills SearchTemplate with (first code, last code, width) triples, one per code, scaled
        /// by currentMessage. It assumes EditRegistry already holds at least three entries, since
        /// slot 2 receives the descriptor's MissingWidth first.
        /// </summary>
        private static void HideActivity(ServerEditor valuesEnabled, PdfCosDictionary optionsCollection, double currentMessage)
        {
            valuesEnabled.EditRegistry[2] = (ushort)valuesEnabled.ShowComponent;

            PdfCosArray widths = optionsCollection[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int first = (int)optionsCollection.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int last = (int)optionsCollection.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A FirstChar/LastChar pair outside 0–255 or in the wrong order is reduced to a
                // single entry for code 0, rather than being rejected.
                if (first < 0 || last > 255 || first > last)
                {
                    first = last = 0;
                }

                int w = 0;

                // One triple per code in FirstChar..LastChar. If Widths is shorter than that, the
                // remaining triples stay zero, because only the first widths.Length entries are
                // written. For example, FirstChar 32, LastChar 34 and Widths [250 333 408] give
                // {32,32,250, 33,33,333, 34,34,408}.
                valuesEnabled.SearchTemplate = new int[3 * (last - first + 1)];

                int i1 = last - first + 1;
                if (i1 > widths.Length)
                {
                    i1 = widths.Length;
                }

                for (int i = 0; i < i1; i++)
                {
                    w = (int)(widths.GetElementAsNumber(i) * currentMessage);
                    valuesEnabled.SearchTemplate[3 * i + 0] = i + first;
                    valuesEnabled.SearchTemplate[3 * i + 1] = i + first;
                    valuesEnabled.SearchTemplate[3 * i + 2] = w;
                }
            }
            else
            {
                // Without a Widths array, the default range covers codes 0 to 65535 at width 1000.
                // It replaces the MissingWidth set above, and the per-code widths come from
                // FileFactory.SplitOutline, using the base font name (Courier when empty) and the
                // glyph names CloneXmlFile stored.
                valuesEnabled.EditRegistry = new int[] { 0, 65535, 1000 };
                string bitsPixel = optionsCollection.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (bitsPixel == "")
                {
                    bitsPixel = "Courier";
                }

                valuesEnabled.SearchTemplate = FileFactory.SplitOutline(bitsPixel, valuesEnabled.ListDevice.BatchBuildForm.ReplaceConfig);
            }
        }

        /// <summary>
        /// Builds the record for a CID descendant font. Its arguments are the descendant
        /// dictionary, the Type0 Encoding (a name or a CMap stream) and the Type0 ToUnicode stream;
        /// the ToUnicode stream is not read here. In order, it sets the code-decoding object
        /// ExitProject, attaches the font program through SearchTextFile with firstId true, builds
        /// the CID-to-glyph table, and parses the DW/W and W2 width arrays.
        /// </summary>
        private static ServerEditor BatchBuildForm(PdfCosDictionary valuesEnabled, PdfCosObject optionsCollection, PdfCosStream currentMessage,
            PdfFontSubstitution currentLog)
        {
            ServerEditor ret = new ServerEditor();
            PdfCosDictionary desc = valuesEnabled[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (desc == null)
            {
                return null;
            }

            string ros = "";

            PdfCosDictionary cidis = valuesEnabled[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidis != null)
            {
                string reg = cidis.GetKeyValueAsString(PdfNames.Registry, "");
                string ord = cidis.GetKeyValueAsString(PdfNames.Ordering, "");

                // Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1". ros stays empty
                // without CIDSystemInfo, and then no TestProcess is chosen below.
                ros = string.Format("{0}-{1}", reg, ord);
            }

            // If Encoding is neither a name nor a stream, ExitProject stays unset at this point.
            PdfCosName encoding = optionsCollection as PdfCosName;

            if (encoding != null)
            {
                if (encoding.Value == "Identity-H")
                {
                    ret.ExitProject = ActivatorLayout.ExtractPath(true, 2);
                }
                else if (encoding.Value == "Identity-V")
                {
                    ret.ExitProject = ActivatorLayout.ExtractPath(false, 2);
                }
                else
                {
                    ret.ExitProject = ActivatorLayout.FreeMemory(encoding.Value);
                }
            }
            else if (optionsCollection is PdfCosStream)
            {
                PdfCosName n = (optionsCollection as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (n != null)
                {
                    if (n.Value == "Identity-H")
                    {
                        ret.ExitProject = ActivatorLayout.FreeMemory("Identity-H");
                    }
                    else if (n.Value == "Identity-V")
                    {
                        ret.ExitProject = ActivatorLayout.ExtractPath(false, 2);
                    }
                }

                // A CMap stream whose CMapName is not one of the two identity names is parsed from
                // the stream itself.
                if (ret.ExitProject == null)
                {
                    ret.ExitProject = ActivatorLayout.SortBuilder(optionsCollection as PdfCosStream);
                }
            }

            string subType = valuesEnabled.GetKeyValueAsString(PdfNames.Subtype, "");

            SearchTextFile(ret, desc, valuesEnabled.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, currentLog);

            // SearchTextFile skips the Courier New fallback for CID fonts, so a missing program
            // makes the whole font fail with null.
            MethodService device = ret.ListDevice.BatchBuildForm;

            if (device == null)
            {
                return null;
            }

            BuilderLoader enc = device.ShowContext;

            PdfCosStream map = valuesEnabled[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (map != null)
            {
                PdfStream s1 = map.DecodedStream;

                // CIDToGIDMap holds 2-byte big-endian glyph numbers indexed by CID. For example,
                // the bytes 00 05 at offset 6 make CID 3 map to glyph 5. An odd trailing byte is
                // ignored.
                ret.ClearConnection = new ushort[s1.Length / 2];
                for (int i = 0; i < ret.ClearConnection.Length; i++)
                {
                    ret.ClearConnection[i] = (ushort)((s1.ReadByte() << 8) + s1.ReadByte());
                }
            }
            else
            {
                // With no CIDToGIDMap and no embedded program, a character-set object is chosen by
                // the registry-ordering pair, e.g. Adobe-GB1 gives GBK. Any other ordering leaves
                // TestProcess unset.
                if (!ret.ShowDomain)
                {
                    device.BatchBuildDialog();

                    if (ros == "Adobe-Japan1")
                    {
                        ret.TestProcess = ActivatorLayout.FreeMemory("ISO2022-JP");
                    }
                    else if (ros == "Adobe-GB1")
                    {
                        ret.TestProcess = ActivatorLayout.FreeMemory("GBK");
                    }
                    else if (ros == "Adobe-CNS1")
                    {
                        ret.TestProcess = ActivatorLayout.FreeMemory("Big5");
                    }
                    else if (ros == "Adobe-Korea1")
                    {
                        ret.TestProcess = ActivatorLayout.FreeMemory("EUC-KR");
                    }
                    else if (ros == "Adobe-Identity")
                    {
                        ret.TestProcess = ActivatorLayout.FreeMemory("ISO-10646-UCS-2");
                    }
                }
            }

            ret.JoinToolbox = ret.ExitProject.BatchBuildForm;

            // For these device encoding kinds, the map is read again from a fresh decoded stream
            // through PdfNumberReader, replacing the table built above.
            if (enc == BuilderLoader.valuesEnabled || enc == BuilderLoader.currentMessage)
            {
                PdfCosStream s = valuesEnabled[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (s != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream ss = s.DecodedStream;

                    ret.ClearConnection = new ushort[ss.Length / 2];
                    for (int i = 0; (i < ret.ClearConnection.Length); i++)
                    {
                        ret.ClearConnection[i] = PdfNumberReader.ReadUShort(ss, buffer);
                    }
                }
            }

            // this is int
            int tmp = (ushort)valuesEnabled.GetKeyValueAsNumber(PdfNames.DW, 1000);
            // Default range covering every CID, with DW as its width (1000 when absent). The value
            // passes through ushort, so only 16 bits are kept.
            ret.EditRegistry = new int[] { 0, 65535, tmp };

            // W mixes two forms: "c [w1 w2 ...]" gives consecutive CIDs from c, and "cfirst clast
            // w" gives one range. Each becomes (first, last, width) triples in rangeWidths, kept
            // in ascending order of first CID.
            PdfCosArray w = valuesEnabled[PdfNames.W] as PdfCosArray;

            if (w != null)
            {
                int c;
                int f;
                int i;
                int j;
                int count;
                int pos;

                // width list
                PdfCosArray wl = null;
                List<int> rangeWidths = new List<int>();
                int o = 0;

                count = w.Length;

                for (i = 0; i < count; i++)
                {
                    // A lone trailing number has no width after it, so parsing stops there.
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    c = (ushort)w.GetElementAsNumber(i);
                    wl = w[i + 1] as PdfCosArray;

                    // Finds the insertion point by scanning triples backward from the end while
                    // their first CID is greater than c. For example, with {10,20,700} present and
                    // c = 1, o becomes 0, so the new triples go in front of it.
                    o = rangeWidths.Count;

                    for (j = rangeWidths.Count - 3; j >= 0; j -= 3)
                    {
                        if (c >= rangeWidths[j])
                        {
                            break;
                        }
                        o = j;
                    }

                    if (wl != null)
                    {
                        pos = wl.Length;

                        for (j = 0; j < pos; j++)
                        {
                            tmp = (int)wl.GetElementAsNumber(j);

                            // An array entry is expanded into one single-CID triple per width. For
                            // example, 1 [500 600] adds {1,1,500, 2,2,600}.
                            rangeWidths.Insert(o++, (ushort)(c + j));
                            rangeWidths.Insert(o++, (ushort)(c + j));
                            rangeWidths.Insert(o++, tmp);
                        }

                        // Skips the array just consumed; the loop's own increment then moves past
                        // c.
                        i++;
                    }
                    else
                    {
                        // The range form needs two more numbers after c; an incomplete tail ends
                        // parsing.
                        if (i + 2 >= count)
                        {
                            break;
                        }

                        f = (int)w.GetElementAsNumber(i + 1);
                        tmp = (int)w.GetElementAsNumber(i + 2);

                        rangeWidths.Insert(o++, c);
                        rangeWidths.Insert(o++, f);
                        rangeWidths.Insert(o++, tmp);

                        i += 2;
                    }
                }

                if (rangeWidths.Count > 0)
                {
                    // When the lowest range does not start at CID 0, a {0,0,0} triple is put
                    // first, so the table always begins at CID 0. For example, 1 [500] becomes
                    // {0,0,0, 1,1,500}.
                    if (rangeWidths[0] != 0)
                    {
                        rangeWidths.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                ret.SearchTemplate = rangeWidths.ToArray();
            }

            // W2 is parsed like W but into five-value groups (first, last, then three values),
            // sorted by first CID the same way, and stored on EnableClient.
            PdfCosArray w2 = valuesEnabled[PdfNames.W2] as PdfCosArray;

            if (w2 != null)
            {
                int c;
                int f;
                int l;
                int i;
                int j;
                int count;
                int pos;

                // width list
                PdfCosArray wl = null;
                List<int> rangeWidths = new List<int>();

                int o = 0;

                count = w2.Length;

                for (i = 0; i < count; i++)
                {
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    c = (ushort)w2.GetElementAsNumber(i);
                    wl = w2[i + 1] as PdfCosArray;

                    o = rangeWidths.Count;

                    for (j = rangeWidths.Count - 5; j >= 0; j -= 5)
                    {
                        if (c >= rangeWidths[j])
                        {
                            break;
                        }
                        o = j;
                    }

                    if (wl != null)
                    {
                        // The array form holds three numbers per CID, so an array of length 6
                        // covers c and c + 1, and a leftover one or two numbers are ignored.
                        pos = wl.Length / 3;

                        for (j = 0; j < pos; j++)
                        {
                            f = (int)wl.GetElementAsNumber(3 * j + 0);
                            l = (int)wl.GetElementAsNumber(3 * j + 1);
                            tmp = (int)wl.GetElementAsNumber(3 * j + 2);
                            rangeWidths.Insert(o++, (ushort)(c + j));
                            rangeWidths.Insert(o++, (ushort)(c + j));
                            rangeWidths.Insert(o++, f);
                            rangeWidths.Insert(o++, l);
                            rangeWidths.Insert(o++, tmp);
                        }

                        i++;
                    }
                    else
                    {
                        // The range form needs four numbers after c; an incomplete tail ends
                        // parsing.
                        if (i + 4 >= count)
                        {
                            break;
                        }

                        f = (int)w2.GetElementAsNumber(i + 1);
                        l = (int)w2.GetElementAsNumber(i + 2);
                        j = (int)w2.GetElementAsNumber(i + 3);
                        tmp = (int)w2.GetElementAsNumber(i + 4);

                        rangeWidths.Insert(o++, c);
                        rangeWidths.Insert(o++, f);
                        rangeWidths.Insert(o++, l);
                        rangeWidths.Insert(o++, j);
                        rangeWidths.Insert(o++, tmp);

                        i += 4;
                    }
                }

                // A table whose first range does not start at 0 gets a zero five-value group in
                // front, as with W.
                if (rangeWidths.Count > 0 && rangeWidths[0] != 0)
                {
                    rangeWidths.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                ret.EnableClient = rangeWidths.ToArray();
            }

            return ret;
        }
        #endregion

        #region Type3

        /// <summary>
        /// Builds the record for a Type3 font. The device comes from DetachDomain with the
        /// "Type3-FontFile" type and is used as an AssistantCollection. Its matrix and box come
        /// from FontMatrix and FontBBox, then encoding and widths are applied, and CharProcs is
        /// handed to the device last.
        /// </summary>
        internal static ServerEditor Build(PdfCosDictionary valuesEnabled)
        {
            string baseFont = valuesEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");

            ServerEditor ret = new ServerEditor();
            ret.ListDevice = PageTree.DetachDomain(null, "Type3-FontFile", "", 0, false, false, false);

            AssistantCollection dev = ret.ListDevice.BatchBuildForm as AssistantCollection;

            PdfCosArray mtx = valuesEnabled[PdfNames.FontMatrix] as PdfCosArray;
            // FontMatrix is only taken when it has exactly six numbers; any other length keeps the
            // device's own value.
            if (mtx != null)
            {
                if (mtx.Length == 6)
                {
                    double[] temp = OptionsProvider.ViewDomain(mtx);
                    dev.CheckDisk = new PdfMatrix(temp[0], temp[1], temp[2], temp[3], temp[4], temp[5]);
                }
            }

            PdfCosArray fontBBox = valuesEnabled[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    dev.DeleteStore = OptionsProvider.ViewDomain(fontBBox);
                }
            }

            // The glyph-space FontBBox is converted through the font matrix. Both CheckDisk and
            // DeleteStore must hold values at this point, from the dictionary or the device.
            dev.DeleteStore = dev.CheckDisk.TransformRectangle(dev.DeleteStore[0], dev.DeleteStore[1], dev.DeleteStore[2], dev.DeleteStore[3]);

            CloneXmlFile(ret, valuesEnabled);
            // Widths are in glyph space, so they are scaled by the matrix's horizontal factor
            // times 1000. For example, FontMatrix [0.001 0 0 0.001 0 0] gives 1.0 and a width of
            // 500 stays 500. With 0.01, a width of 50 becomes 500.
            HideActivity(ret, valuesEnabled, dev.CheckDisk.M11 * 1000);

            PdfCosDictionary charProcs = valuesEnabled[PdfNames.CharProcs] as PdfCosDictionary;

            // Glyph procedures are passed on only when CharProcs is a dictionary; otherwise the
            // device gets none.
            if (charProcs != null)
            {
                dev.RebuildOutline(charProcs);
            }

            return ret;
        }
        #endregion
    }
}
