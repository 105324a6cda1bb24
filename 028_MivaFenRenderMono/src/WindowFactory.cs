/*
 * Turns PDF font dictionaries into AssistantOptions records that carry a font program, a
 * code-to-glyph table and width ranges. SplitServer handles simple single-byte fonts. FreeNetwork
 * handles composite fonts by passing the first descendant to LoadCidFont. CopyClient builds a font
 * from FontMatrix, FontBBox and CharProcs. Both SplitServer and LoadCidFont first call
 * LoadFontDescriptor, which picks the font program in a fixed priority order; simple fonts then
 * pass through BuildEncoding and BuildWidths, while CID fonts parse W and W2 directly. The
 * substitution's DisablePage dictionary is shared across calls as a cache, so a substitute loaded
 * for one font is reused by later fonts with the same key.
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
    /// <summary>
    /// Stateless helpers; all shared state lives in the AssistantOptions being filled and in the
    /// substitution object passed in.
    /// </summary>
    internal class WindowFactory
    {
        /// <summary>
        /// Builds the record for a simple font: descriptor-based or standard loading, then
        /// encoding, then widths. Returns null when no PublishOptions could be obtained, because
        /// BuildEncoding and BuildWidths dereference it without checking.
        /// </summary>
        internal static AssistantOptions SplitServer(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // Only an Encoding dictionary clears this flag; a name encoding or a missing Encoding
            // both count as symbolic. The flag is used only when there is no FontDescriptor.
            bool symbolic = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);
            AssistantOptions fontInfo = new AssistantOptions();
            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                LoadFontDescriptor(fontInfo, fontDescriptor, baseFont, subtype, false, substitution);
            }
            else
            {
                // ZapfDingbats is forced symbolic even when it has an Encoding dictionary.
                if (baseFont == "ZapfDingbats")
                    symbolic = true;
                LoadStandardFont(fontInfo, baseFont, false, symbolic);
            }
            if (fontInfo.ClearServer.PublishOptions == null)
                return null;
            BuildEncoding(fontInfo, fontDictionary);
            BuildWidths(fontInfo, fontDictionary);
            return fontInfo;
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used, and it must be CIDFontType0 or
        /// CIDFontType2; any other shape yields null rather than an exception.
        /// </summary>
        internal static AssistantOptions FreeNetwork(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0)
                return null;
            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
            if (descendantFont == null)
                return null;
            string itemSubtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (itemSubtype != "CIDFontType0" && itemSubtype != "CIDFontType2")
                return null;
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicodeStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidFontBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            // Writes the parent's BaseFont into the descendant dictionary itself. Later reads of
            // that object see the parent name, and the substitution keys in LoadFontDescriptor are
            // built from it.
            if (baseFont != cidFontBaseFont)
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            return LoadCidFont(descendantFont, encoding, toUnicodeStream, substitution);
        }

        /// <summary>
        /// Copies descriptor metrics into fontInfo, then chooses a font program in this order: the
        /// "AllTheRest" mapping; the BaseFont + "_undef" mapping; an embedded
        /// FontFile/FontFile2/FontFile3; the mapping for BaseFont itself; the mapping under the
        /// ServerInfo.FreeNetwork(40246) key; then a standard or system font. For non-CID fonts, a
        /// last fallback ensures some program is set.
        /// </summary>
        private static void LoadFontDescriptor(AssistantOptions fontInfo, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool cidFont, PdfFontSubstitution substitution)
        {
            string fontName = baseFont;
            // Only the loader name falls back to the descriptor's FontName. The substitution keys
            // still use baseFont, so an empty BaseFont looks up "_undef" and "".
            if (fontName == "")
                fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            // The Flags integer is kept as read. BuildEncoding later tests its value-4 bit, which
            // is the PDF Symbolic flag. LoadStandardFont may overwrite it.
            fontInfo.CopyPartition = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontInfo.DetachDirectory = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontInfo.LoadBookmark = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontInfo.InsertContext = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontInfo.DisableBuilder = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontInfo.PublishBitmap = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontInfo.ChangeQueue = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // Despite the name, this is the first non-null of FontFile, FontFile2 and FontFile3,
            // checked in that order.
            PdfCosStream fontFile3Stream = (fontFile != null) ? (fontFile) : (fontFile2 != null) ? (PdfCosStream)fontFile2 : fontFile3;
            // GenerateOptions marks an embedded program. Every substitution branch resets it to
            // false, because the program then comes from the mapping and not from the document.
            fontInfo.GenerateOptions = (fontFile3Stream != null);

            // Cache pattern used by every substitution branch. The first font needing a key loads
            // the mapped stream into its own fontInfo and stores that record in DisablePage. Later
            // fonts copy only ClearServer from it, so their own descriptor metrics and Flags stay
            // per font. For example, two unrelated fonts both hitting "AllTheRest" share one
            // loaded program.
            if (substitution != null && substitution.Mappings.ContainsKey("AllTheRest")) // substitute by all the rest
            {
                if (!substitution.DisablePage.ContainsKey("AllTheRest"))
                {
                    LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings["AllTheRest"], false, cidFont);
                    substitution.DisablePage["AllTheRest"] = fontInfo;
                }
                fontInfo.ClearServer = substitution.DisablePage["AllTheRest"].ClearServer;
                fontInfo.GenerateOptions = false;
            }
            else
            {
                if (substitution != null && substitution.Mappings.ContainsKey(baseFont + "_undef")) // substitute by name_undef
                {
                    if (!substitution.DisablePage.ContainsKey(baseFont + "_undef"))
                    {
                        LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings[baseFont + "_undef"], false, cidFont);
                        substitution.DisablePage[baseFont + "_undef"] = fontInfo;
                    }
                    fontInfo.ClearServer = substitution.DisablePage[baseFont + "_undef"].ClearServer;
                    fontInfo.GenerateOptions = false;
                }
                else
                {
                    if (fontFile3Stream != null) // embedded font
                    {
                        // The stream overload lets a Subtype entry in the font file stream (as
                        // FontFile3 carries) override the font's subtype.
                        LoadEmbeddedFont(fontInfo, fontName, subtype, fontFile3Stream, cidFont);
                    }
                    else // non embedded font
                    {
						if (substitution != null && substitution.Mappings.ContainsKey(baseFont)) // substitute existing name
						{
							if (!substitution.DisablePage.ContainsKey(baseFont))
							{
								LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings[baseFont], false, cidFont);
								substitution.DisablePage[baseFont] = fontInfo;
							}
							fontInfo.ClearServer = substitution.DisablePage[baseFont].ClearServer;
							fontInfo.GenerateOptions = false;
						}
						else
						{
							if (substitution != null && substitution.Mappings.ContainsKey(ServerInfo.FreeNetwork(40246)))
							{
								if (!substitution.DisablePage.ContainsKey(ServerInfo.FreeNetwork(40246)))
								{
									LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings[ServerInfo.FreeNetwork(40246)], false, cidFont);
									substitution.DisablePage[ServerInfo.FreeNetwork(40246)] = fontInfo;
								}
								fontInfo.ClearServer = substitution.DisablePage[ServerInfo.FreeNetwork(40246)].ClearServer;
								fontInfo.GenerateOptions = false;
							}
							else
							{
								// Non-CID fonts whose name PathTable.GenerateView accepts take the
								// standard path, except CIDFontType0 subtypes, which are still
								// loaded as system fonts.
								if (!cidFont && PathTable.GenerateView(fontName)) // standard fonts
								{
									if (subtype != "CIDFontType0")
										LoadStandardFont(fontInfo, baseFont, true, false);
									else
										LoadSystemFont(fontInfo, baseFont, subtype, true, cidFont);
								}
								else
								{
									LoadSystemFont(fontInfo, baseFont, subtype, true, cidFont);
								}
							}
						}
                    }
                }
            }

            // Only simple fonts get this last fallback. CID fonts are returned as they are, and
            // LoadCidFont checks PublishOptions itself.
            if (fontInfo.ClearServer == null || fontInfo.ClearServer.PublishOptions == null)
            {
                if (!cidFont)
                    LoadStandardFont(fontInfo, "Courier New", false, false);
            }
        }

        /// <summary>
        /// Loads from no stream, so GenerateOptions is always cleared. When a program is found, its
        /// AttachLine replaces the descriptor Flags, which changes the symbolic test in
        /// BuildEncoding.
        /// </summary>
        private static void LoadStandardFont(AssistantOptions fontInfo, string fontName, bool standard, bool symbolic)
        {
            fontInfo.GenerateOptions = false;
            fontInfo.ClearServer = DiskAttribute.RebuildEmulator(null, "", fontName, 0, true, false, symbolic);
            if(fontInfo.ClearServer.PublishOptions != null)
            fontInfo.CopyPartition = fontInfo.ClearServer.PublishOptions.AttachLine;
        }

        private static void LoadSystemFont(AssistantOptions fontInfo, string fontName, string subtype, bool standard, bool cidFont)
        {
            fontInfo.GenerateOptions = false;
            fontInfo.ClearServer = DiskAttribute.RebuildEmulator(null, subtype, fontName, 0, true, cidFont, false);
        }

        /// <summary>
        /// The stream's own Subtype wins over the one given; the given subtype is only the default.
        /// </summary>
        private static bool LoadEmbeddedFont(AssistantOptions fontInfo, string fontName, string subtype, PdfCosStream fontFile, bool cidFont)
        {
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
            return LoadEmbeddedFont(fontInfo, fontName, subtype, fontFile.DecodedStream, true, cidFont);
        }

        private static bool LoadEmbeddedFont(AssistantOptions fontInfo, string fontName, string subtype, Stream fontData, bool embedded, bool cidFont)
        {
            // Position is saved and restored so the same stream, such as a cached substitution
            // mapping, can be read again later from the same point.
            long position = fontData.Position;
            fontInfo.GenerateOptions = embedded;
            fontInfo.ClearServer = DiskAttribute.RebuildEmulator(fontData, subtype, fontName, 0, true, cidFont, false);
            fontData.Position = position;
            return fontInfo.ClearServer != null;
        }

        /// <summary>
        /// Chooses the cmap subtable, builds a 256-entry glyph-name table for the single-byte
        /// codes, and resolves each code to a glyph index. Writes the names back to t.NavigateFile
        /// and the indices to fontInfo.DisposeProject. ClearServer.PublishOptions must be non-null.
        /// </summary>
        private static void BuildEncoding(AssistantOptions fontInfo, PdfCosDictionary fontDictionary)
        {
            NetworkConverter t = fontInfo.ClearServer.PublishOptions;

            int i = 0;
            bool isSymbolic = (fontInfo.CopyPartition & 4) == 4;

            // Defaults to the first subtable. The loop below has no break, so the last matching
            // subtable wins.
            OtfEncodingRecordTable encoding = null;
            if (t.ReplaceDirectory != null)
                if (t.ReplaceDirectory.Length != 0)
                    encoding = t.ReplaceDirectory[0];

            ContextAttribute linkTables = t.LoadGroup;
            if (t.ReplaceDirectory != null)
            {
                for (i = 0; i < t.ReplaceDirectory.Length; i++)
                {
                    OtfEncodingRecordTable curTable = t.ReplaceDirectory[i];
                    // For windowCount tables, a PlatformID 7 subtable or a (3,1) subtable is
                    // taken.
                    if (linkTables == ContextAttribute.windowCount)
                    {
                        if (curTable.PlatformID == 7)
                            encoding = curTable;
                        else if (curTable.PlatformID == 3)
                            if (curTable.EncodingID == 1)
                                encoding = curTable;
                    }
                    else if (linkTables == ContextAttribute.None)
                    {
                        // For None tables, (1,0) is taken and (3,1) is taken; (3,0) is taken only
                        // when the font is symbolic. In OpenType these pairs are Macintosh Roman,
                        // Windows Unicode BMP and Windows Symbol. Because later entries override,
                        // a (1,0) listed after (3,1) wins.
                        if (curTable.PlatformID == 1)
                            if (curTable.EncodingID == 0)
                            {
                                encoding = curTable;
                                continue;
                            }
                        if (curTable.PlatformID == 3 && curTable.EncodingID == 1)
                            encoding = curTable;
                        else if (isSymbolic)
                            if (curTable.PlatformID == 3)
                                if (curTable.EncodingID == 0)
                                    encoding = curTable;
                    }
                }
            }

            // With no subtables, TestServer keeps whatever value t already had.
            if (encoding != null)
                t.TestServer = encoding;

            int j = 0;
            ushort[] glyphIndices = new ushort[256];
            string[] names = new string[256];
            // A name Encoding takes its whole table from Plugin.HideStream. There are no
            // Differences in this case.
            PdfCosName baseEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (baseEncodingName != null)
            {
                names = Plugin.HideStream(baseEncodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    PdfCosName encodingBaseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (encodingBaseEncoding != null)
                    {
                        names = Plugin.HideStream(encodingBaseEncoding.Value);
                    }
                    else
                    {
                        // Without BaseEncoding, only non-embedded, non-symbolic fonts get the
                        // default table; the others start from the all-null 256-entry array.
                        if (!fontInfo.GenerateOptions && !isSymbolic)
                            names = Plugin.HideStream(ServerInfo.FreeNetwork(35588));
                    }
                    // Handle Differences
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    // In Differences, a number sets the current code j, and each following name is
                    // stored at j, after which j advances. For example, [32 /space /exclam 65 /A]
                    // fills codes 32, 33 and 65. The first character of each name value is
                    // dropped. Names of length one, and codes outside the names array, are skipped
                    // without advancing j.
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber num = differences[i] as PdfCosNumber;
                            if (num != null)
                            {
                                j = (int)num.Value;
                            }

                            PdfCosName name = differences[i] as PdfCosName;
                            if (name != null && j >= 0 && j < names.Length)
                            {
                                if (name.Value.Length > 1)
                                    names[j++] = name.Value.Substring(1);
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font with a windowCount table reuses the
                    // names held by t. Non-embedded, non-symbolic fonts use the default table.
                    // Otherwise t.RebuildStore picks one of two fixed tables; if neither matches,
                    // names stays empty.
                    if (fontInfo.GenerateOptions && t.LoadGroup == ContextAttribute.windowCount)
                        names = (t as ReferenceDesigner).NavigateFile;
                    else if (!fontInfo.GenerateOptions && !isSymbolic)
                        names = Plugin.HideStream(ServerInfo.FreeNetwork(35588));
                    else if (t.RebuildStore == ServerInfo.FreeNetwork(40286))
                        names = Plugin.HideStream(ServerInfo.FreeNetwork(1073));
                    else if (t.RebuildStore == ServerInfo.FreeNetwork(40299))
                        names = Plugin.HideStream(ServerInfo.FreeNetwork(35695));
                }
            }

            // Assigned before the code-based lookup below. It is reassigned after the missing
            // names have been filled.
            t.NavigateFile = names;

            // Every code first gets its code-based glyph. The passes below overwrite only the
            // codes that have a name.
            for (i = 0; i < 256; i++)
                glyphIndices[i] = (ushort)t.SelectFunction(i);

            string tableType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // Re-derives linkTables from the dictionary's Subtype and the concrete type of t,
            // replacing the value used for subtable selection. Unlisted subtypes keep t.LoadGroup.
            switch (tableType)
            {
                case "TrueType":
                    linkTables = ContextAttribute.windowCount;
                    if (t is OptionsScope) linkTables = (t as OptionsScope).IncreaseComponent;
                    if (t is FunctionManager) linkTables = ContextAttribute.idHeader;
                    break;
                case "Type1":
                    linkTables = ContextAttribute.windowCount;
                    if (t is OptionsScope) linkTables = (t as OptionsScope).IncreaseComponent;
                    if (t is FunctionManager) linkTables = ContextAttribute.idHeader;
                    break;
                case "CIDFontType0":
                    if (t is PathTable || t is WindowAttribute)
                        linkTables = ContextAttribute.windowCount;
                    else
                    {
                        if (t is OptionsScope) linkTables = (t as OptionsScope).IncreaseComponent;
                        else
                            linkTables = ContextAttribute.idHeader;
                    }
                    break;
                case "CIDFontType2":
                    linkTables = ContextAttribute.windowCount;
                    break;
                case "Type3":
                    linkTables = ContextAttribute.idHeader;
                    break;
            }

            // A name lookup always replaces the code-based index, even when the lookup returns 0.
            if (linkTables == ContextAttribute.windowCount)
            {
                for (i = 0; i < 256; i++)
                    if (names[i] != null)
                    {
                        glyphIndices[i] = (ushort)t.ClearMenuItem(names[i]);
                    }
            }
            else if (linkTables == ContextAttribute.None)
            {
                // Unicode-style subtable: the glyph name is mapped to a code through the Adobe
                // glyph list, then looked up by code. An unknown name gives glyph 0.
                if (!isSymbolic && t.TestServer != null && t.TestServer.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                        if (names[i] != null)
                        {
                            int code = PdfAdobeGlyphList.LookupGlyphCode(names[i]);
                            if (code == 0)
                                glyphIndices[i] = 0;
                            else
                                glyphIndices[i] = (ushort)t.SelectFunction(code);
                        }
                }
                else if (!isSymbolic && t.TestServer != null && t.TestServer.PlatformID == 1)
                {
                    // Mac-style subtable: the name's position in Plugin.sessionCache is used as
                    // the code; for example, a name at index 65 looks up code 65. A missing name,
                    // or index 0, falls back to lookup by name.
                    for (i = 0; i < 256; i++)
                        if (names[i] != null)
                        {
                            j = Array.IndexOf(Plugin.sessionCache, names[i]);
                            if (j <= 0)
                                glyphIndices[i] = (ushort)t.ClearMenuItem(names[i]);
                            else
                                glyphIndices[i] = (ushort)t.SelectFunction(j);
                        }
                }
                else if (t.TestServer == null || t.TestServer.Encoding != PdfFontEncoding.AdobeStandard)
                {
                    // Tries the name first and falls back to the raw code only when the name gives
                    // glyph 0.
                    for (i = 0; i < 256; i++)
                        if (names[i] != null)
                        {
                            glyphIndices[i] = (ushort)t.ClearMenuItem(names[i]);
                            if (glyphIndices[i] == 0)
                                glyphIndices[i] = (ushort)t.SelectFunction(i);
                        }
                }
            }

            // Codes that reach a glyph but have no name get one from t.NavigateFile if present,
            // and otherwise from the fixed Plugin.valuesList entry for that code.
            for (i = 0; i < 256; i++)
            {
                if (glyphIndices[i] != 0 && names[i] == null)
                {
                    if (t.NavigateFile != null)
                    {
                        if (t.NavigateFile[i] != null)
                        {
                            names[i] = t.NavigateFile[i];
							continue;
						}
					}
					names[i] = Plugin.valuesList[i];
				}
			}

            t.NavigateFile = names;

            // The final 256-entry table, indexed by single-byte character code.
            fontInfo.DisposeProject = glyphIndices;

            // Simple fonts get a DisconnectMemory from DetachDirectory(true, 1). A name encoding
            // is also recorded on it.
            fontInfo.DisconnectMemory = PluginEditor.DetachDirectory(true, 1);
            if (baseEncodingName != null)
            {
                fontInfo.DisconnectMemory.ConnectConnection = baseEncodingName.Value;
            }
        }

        /// <summary>
        /// Unscaled widths, as used by SplitServer.
        /// </summary>
        private static void BuildWidths(AssistantOptions fontInfo, PdfCosDictionary fontDictionary)
        {
            BuildWidths(fontInfo, fontDictionary, 1.0);
        }

        /// <summary>
        /// Stores widths as flat triples [firstCode, lastCode, width]. For example, FirstChar 32
        /// with Widths [250 333] gives [32,32,250,33,33,333]. An invalid FirstChar/LastChar range
        /// collapses to 0..0. Only as many entries as Widths holds are filled, so FirstChar 32,
        /// LastChar 34 with two widths leaves a trailing [0,0,0] triple.
        /// </summary>
        private static void BuildWidths(AssistantOptions fontInfo, PdfCosDictionary fontDictionary, double scale)
        {
            // Writes MissingWidth into slot 2 of the existing DisposePartition array. The
            // no-Widths branch replaces that array entirely.
            fontInfo.DisposePartition[2] = (ushort)fontInfo.ChangeQueue;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                    firstChar = lastChar = 0;

                int val = 0;

                fontInfo.DeployActivity = new int[3 * (lastChar - firstChar + 1)];

                int count = lastChar - firstChar + 1;
                if (count > widths.Length) count = widths.Length;
                for (int i = 0; i < count; ++i)
                {
                    // The cast truncates toward zero after scaling.
                    val = (int)(widths.GetElementAsNumber((i)) * scale);
                                             fontInfo.DeployActivity[3 * (i)]
                         = i + firstChar;
                    fontInfo.DeployActivity[3 * (i) + 1] = i + firstChar;
                    fontInfo.DeployActivity[3 * (i) + 2] = val;
                }
            }
            else
            {
                // Without Widths, the default range 0..65535 gets width 1000. Per-glyph widths
                // come from PathTable.SearchClient using the base font name and the glyph names.
                // An empty BaseFont is replaced by a fixed key.
                fontInfo.DisposePartition = new int[] { 0, 65535, 1000 };
                string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                    baseFont = ServerInfo.FreeNetwork(944);
                fontInfo.DeployActivity = PathTable.SearchClient(baseFont, fontInfo.ClearServer.PublishOptions.NavigateFile);
            }
        }

        /// <summary>
        /// Builds the record for a CID font in this order: require a FontDescriptor, form the
        /// "Registry-Ordering" string (for example "Adobe-Japan1"), pick the CMap from Encoding,
        /// load the program through LoadFontDescriptor with cidFont set, map CIDs to glyphs, then
        /// parse W and W2. Returns null when there is no descriptor or no PublishOptions.
        /// </summary>
        private static AssistantOptions LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            AssistantOptions fontInfo = new AssistantOptions();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
                return null;

            string cidSystemInfoString = "";
            PdfCosDictionary cidSystemInfoDictionary = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSystemInfoDictionary != null)
            {
                string registry = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Ordering, "");
                cidSystemInfoString = registry + "-" + ordering;
            }

            PdfCosName nameEncoding = encoding as PdfCosName;
            if (nameEncoding != null)
            {
                // Identity-H and Identity-V differ only in the boolean passed. Any other
                // predefined CMap name is resolved by name through ChangeQueue.
                if (nameEncoding.Value == "Identity-H")
                {
                    fontInfo.DisconnectMemory = PluginEditor.DetachDirectory(true, 2);
                }
                else if (nameEncoding.Value == "Identity-V")
                {
                    fontInfo.DisconnectMemory = PluginEditor.DetachDirectory(false, 2);
                }
                else
                {
                    fontInfo.DisconnectMemory = PluginEditor.ChangeQueue(nameEncoding.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // For an embedded CMap stream, a CMapName of Identity-H is replaced by the named
                // "UniJIS-UCS2-H" CMap and Identity-V by the vertical identity. Any other stream
                // is parsed through LoadBookmark.
                PdfCosName cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == "Identity-H")
                        fontInfo.DisconnectMemory = PluginEditor.ChangeQueue("UniJIS-UCS2-H");
                    else if (cmapName.Value == "Identity-V")
                        fontInfo.DisconnectMemory = PluginEditor.DetachDirectory(false, 2);
                }
                if (fontInfo.DisconnectMemory == null)
                    fontInfo.DisconnectMemory = PluginEditor.LoadBookmark(encoding as PdfCosStream);
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            LoadFontDescriptor(fontInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

            NetworkConverter t = fontInfo.ClearServer.PublishOptions;
            if (t == null)
                return null;

            ContextAttribute linkTables = t.LoadGroup;

            #region CIDToGID (1:1)
            // CIDToGIDMap holds big-endian two-byte entries, where entry n is the glyph for CID n.
            // For example, bytes 00 05 01 02 give [5, 258]. An odd trailing byte is ignored.
            PdfCosStream cidToGIDMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGIDMap != null)
            {
                PdfStream stream = cidToGIDMap.DecodedStream;
                fontInfo.DisposeProject = new ushort[stream.Length / 2];
                for (int j = 0; j < fontInfo.DisposeProject.Length; j++)
                    fontInfo.DisposeProject[j] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
            }
            else if (!fontInfo.GenerateOptions)
            {
                #region Guess CIDtoGID mapping.
                // With no map and no embedded program, t.RegisterReference() is called and a
                // collection table is chosen from the CIDSystemInfo string. Unlisted collections
                // leave SplitPartition unset.
                t.RegisterReference();

                if (cidSystemInfoString == "Adobe-Japan1")
                {
                    fontInfo.SplitPartition = PluginEditor.ChangeQueue("Japanese");
                }
                else if (cidSystemInfoString == "Adobe-GB1")
                {
                    fontInfo.SplitPartition = PluginEditor.ChangeQueue("ChineseSimplified");
                }
                else if (cidSystemInfoString == "Adobe-CNS1")
                {
                    fontInfo.SplitPartition = PluginEditor.ChangeQueue("ChineseTraditional");
                }
                else if (cidSystemInfoString == "Adobe-Korea1")
                {
                    fontInfo.SplitPartition = PluginEditor.ChangeQueue("Korean");
                }
                else if (cidSystemInfoString == "Adobe-Identity-UCS")
                {
                    fontInfo.SplitPartition = PluginEditor.ChangeQueue("Identity");
                }
                #endregion
            }
            #endregion

            // Copied only after the Encoding branch above has chosen DisconnectMemory.
            fontInfo.UncheckActivity = fontInfo.DisconnectMemory.PublishOptions;

            // For None and sessionCache tables, the map is read again through
            // PdfNumberReader.ReadUShort, replacing the array built above.
            if (linkTables == ContextAttribute.None || linkTables == ContextAttribute.sessionCache)
            {
                PdfCosStream cidToGIDMapStream = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cidToGIDMapStream != null)
                {
                    byte[] numberBuffer = new byte[64];
                    PdfStream decodedStream = cidToGIDMapStream.DecodedStream;
                    fontInfo.DisposeProject = new ushort[decodedStream.Length / 2];
                    for (int j = 0; j < fontInfo.DisposeProject.Length; j++)
                        fontInfo.DisposeProject[j] = (ushort)PdfNumberReader.ReadUShort(decodedStream, numberBuffer);
                }
            }

            //handle W array
            ushort defaultWidthWOGroup = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            // DW defaults to 1000 and covers the whole CID range 0..65535.
            fontInfo.DisposePartition = new int[] { 0, 65535, defaultWidthWOGroup };
            // W entries are either "c [w1 w2 ...]", giving one triple per CID, or "cFirst cLast
            // w", giving one triple for the range. Triples are kept sorted by start CID. For
            // example, [1 [500 600] 10 20 700] gives [1,1,500,2,2,600,10,20,700], then [0,0,0] is
            // prepended.
            PdfCosArray cidGroupWidths = cidFont[PdfNames.W] as PdfCosArray;
            if (cidGroupWidths != null)
            {
                int firstIndex, secondIndex, v, itemCount;
                int index;
                PdfCosArray secondElementArray = null;
                List<int> listGroupWidths = new List<int>();
                int position = 0;
                int count = cidGroupWidths.Length;
                for (int i = 0; i < count; ++i)
                {
                    // A dangling last element, or a range form cut short, ends parsing and keeps
                    // what was collected so far.
                    if (i + 1 >= count)
                        break;
                    // The start CID is truncated to 16 bits here, so values above 65535 wrap.
                    firstIndex = (ushort)cidGroupWidths.GetElementAsNumber(i);
                    secondElementArray = cidGroupWidths[i + 1] as PdfCosArray;
                    position = listGroupWidths.Count;
                    // Walks triples backward while the new start is smaller, so an out-of-order
                    // entry is inserted before them. With existing [10,20,700] and a new start of
                    // 5, position becomes 0.
                    for (index = listGroupWidths.Count - 3; index >= 0; index -= 3)
                    {
                        if (firstIndex >= listGroupWidths[index])
                            break;
                        position = index;
                    }
                    if (secondElementArray != null)
                    {
                        itemCount = secondElementArray.Length;
                        for (int i1 = 0; i1 < itemCount; ++i1)
                        {
                            v = (int)secondElementArray.GetElementAsNumber(i1);
                            listGroupWidths.Insert(position++, (ushort)(firstIndex + i1));
                            listGroupWidths.Insert(position++, (ushort)(firstIndex + i1));
                            listGroupWidths.Insert(position++, v);
                        }
                        ++i;
                    }
                    else
                    {
                        if (i + 2 >= count)
                            break;
                        secondIndex = (int)cidGroupWidths.GetElementAsNumber(i + 1);
                        v = (int)cidGroupWidths.GetElementAsNumber(i + 2);
                        listGroupWidths.Insert(position++, firstIndex);
                        listGroupWidths.Insert(position++, secondIndex);
                        listGroupWidths.Insert(position++, v);
                        i += 2;
                    }
                }

                if (listGroupWidths.Count > 0)
                {
                    // Ensures the first triple always starts at CID 0.
                    if (listGroupWidths[0] != 0)
                        listGroupWidths.InsertRange(0, new int[] { 0, 0, 0 });
                }

                fontInfo.DeployActivity = listGroupWidths.ToArray();
            }

            //handle W2 array
            PdfCosArray cidVerticalGroupWidths = cidFont[PdfNames.W2] as PdfCosArray;
            // W2 entries are "c [w1y vx vy ...]", giving one quintuple per CID, or "cFirst cLast
            // w1y vx vy", giving one quintuple for the range. Both forms are stored as [first,
            // last, w1y, vx, vy] and sorted as in W.
            if (cidVerticalGroupWidths != null)
            {
                int firstIndex, secondIndex, thirdIndex, fourthIndex, fifthIndex;
                int i1;
                int index;
                PdfCosArray secondElementArray = null;
                List<int> listVerticalGroupWidths = new List<int>();
                int position = 0;
                int count = cidVerticalGroupWidths.Length;
                for (int i = 0; i < count; ++i)
                {
                    if (i + 1 >= count)
                        break;
                    firstIndex = (ushort)cidVerticalGroupWidths.GetElementAsNumber(i);
                    secondElementArray = cidVerticalGroupWidths[i + 1] as PdfCosArray;
                    position = listVerticalGroupWidths.Count;
                    for (index = listVerticalGroupWidths.Count - 5; index >= 0; index -= 5)
                    {
                        if (firstIndex >= listVerticalGroupWidths[index])
                            break;
                        position = index;
                    }
                    if (secondElementArray != null)
                    {
                        // Leftover elements beyond a multiple of three are ignored.
                        int itemCount = secondElementArray.Length / 3;
                        for (i1 = 0; i1 < itemCount; ++i1)
                        {
                            secondIndex = (int)secondElementArray.GetElementAsNumber(3 * i1);
                            thirdIndex = (int)secondElementArray.GetElementAsNumber(3 * i1 + 1);
                            fourthIndex = (int)secondElementArray.GetElementAsNumber(3 * i1 + 2);
                            listVerticalGroupWidths.Insert(position++, (ushort)(firstIndex + i1));
                            listVerticalGroupWidths.Insert(position++, (ushort)(firstIndex + i1));
                            listVerticalGroupWidths.Insert(position++, secondIndex);
                            listVerticalGroupWidths.Insert(position++, thirdIndex);
                            listVerticalGroupWidths.Insert(position++, fourthIndex);
                        }
                        ++i;
                    }
                    else
                    {
                        if (i + 4 >= count)
                            break;
                        thirdIndex = (int)cidVerticalGroupWidths.GetElementAsNumber(i + 1);
                        secondIndex = (int)cidVerticalGroupWidths.GetElementAsNumber(i + 2);
                        fifthIndex = (int)cidVerticalGroupWidths.GetElementAsNumber(i + 3);
                        fourthIndex = (int)cidVerticalGroupWidths.GetElementAsNumber(i + 4);
                        listVerticalGroupWidths.Insert(position++, firstIndex);
                        listVerticalGroupWidths.Insert(position++, thirdIndex);
                        listVerticalGroupWidths.Insert(position++, secondIndex);
                        listVerticalGroupWidths.Insert(position++, fifthIndex);
                        listVerticalGroupWidths.Insert(position++, fourthIndex);
                        i += 4;
                    }
                }
                // Prepends a zero quintuple when the first range does not start at CID 0.
                if (listVerticalGroupWidths.Count > 0)
                {
                    if (listVerticalGroupWidths[0] != 0)
                        listVerticalGroupWidths.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                fontInfo.BatchBuildOutline = listVerticalGroupWidths.ToArray();
            }
            return fontInfo;
        }

        /// <summary>
        /// Builds a font from the dictionary's own glyph procedures: no stream, a fixed subtype key
        /// and an empty name. FontMatrix (six numbers) and FontBBox (four numbers) are copied onto
        /// t. The box is transformed by the matrix. Encoding and widths are then built as for
        /// simple fonts, and CharProcs is handed to t.
        /// </summary>
        internal static AssistantOptions CopyClient(PdfCosDictionary fontDictionary)
        {
            AssistantOptions fontInfo = new AssistantOptions();
			fontInfo.ClearServer = DiskAttribute.RebuildEmulator(null, ServerInfo.FreeNetwork(1027), "", 0, false, false, false);
            EmulatorService t = fontInfo.ClearServer.PublishOptions as EmulatorService;
            PdfCosArray fontMatrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            if (fontMatrixArray != null && fontMatrixArray.Length == 6)
            {
                double[] mtx = MenuItemQueue.FreeNetwork(fontMatrixArray);
                t.UnregisterControl = new PdfMatrix(mtx[0], mtx[1], mtx[2], mtx[3], mtx[4], mtx[5]);
            }

            PdfCosArray fontBBoxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBoxArray != null)
            {
                if (fontBBoxArray.Length == 4)
                {
                    t.SelectDisk = MenuItemQueue.FreeNetwork(fontBBoxArray);
                }
            }

            // Reads both UnregisterControl and SelectDisk, which come either from the dictionary
            // above or from the values t already held.
            t.SelectDisk = t.UnregisterControl.TransformRectangle(t.SelectDisk[0], t.SelectDisk[1], t.SelectDisk[2], t.SelectDisk[3]);
				BuildEncoding(fontInfo, fontDictionary);
            // Widths are given in glyph space, so they are scaled by M11 × 1000. A FontMatrix of
            // [0.001 0 0 0.001 0 0] gives a scale of 1. With 0.01 the scale is 10, so a width of
            // 50 becomes 500.
            BuildWidths(fontInfo, fontDictionary, t.UnregisterControl.M11 * 1000.0);

            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                t.QuoteMenuItem(charProcs);
			}

            return fontInfo;
        }
    }
}
