/*
 * Turns PDF font dictionaries into EditorSettings records that carry a loaded font program, a
 * code-to-glyph table and width runs. CloseConnection handles simple fonts, and AllocateProject
 * handles Type3 fonts. FindBuilder handles Type0 fonts through their first descendant CIDFont. For
 * simple and CID fonts, FindCommand picks the program from a substitution mapping, the
 * descriptor's embedded FontFile stream, or a name-based load through ProjectInfo.PrintFile.
 * CloneView then builds the 256-entry glyph table, and NavigateImage (simple and Type3) or the
 * W/W2 parsing in SearchBitmap (CID) builds the widths. The PdfFontSubstitution's FindCommand
 * dictionary is shared between calls: the first font loaded for a mapping key is cached, and later
 * fonts reuse its ProcessSymbol.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Exposes only static helpers. The parameterless constructor has an empty body, and the class
    /// keeps no instance state.
    /// </summary>
    internal class DirectoryStack
    {
        public DirectoryStack()
        {
        }

        /// <summary>
        /// Builds settings for a simple font dictionary. Font selection uses the FontDescriptor
        /// when present and a plain name-based load when it is absent. The result is null when no
        /// program was loaded; otherwise the encoding table and the widths are filled in before
        /// returning.
        /// </summary>
        internal static EditorSettings CloseConnection(PdfCosDictionary rootPath, PdfFontSubstitution captionCollection)
        {
            var baseFont = rootPath.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            var subType = rootPath.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            // True whenever Encoding is absent or is a name rather than a dictionary. The flag is
            // only consulted on the no-descriptor path below, where it is forwarded to
            // ProcessDrive.
            var isNonsymbolic = rootPath[PdfNames.Encoding] as PdfCosDictionary == null;
            var result = new EditorSettings();
            var fontDescriptor = rootPath[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                // Passing false for nextWrapper marks this as a simple font, which lets
                // FindCommand fall back to Helvetica if nothing else loads.
                FindCommand(result, fontDescriptor, baseFont, subType, false, captionCollection);
            }
            else
            {
                // A font named Symbol without a descriptor gets the flag forced to true, even when
                // its Encoding is a dictionary.
                if (baseFont == "Symbol")
                {
                    isNonsymbolic = true;
                }

                ProcessDrive(result, baseFont, false, isNonsymbolic);
            }

            // CloneView and NavigateImage both dereference SearchBitmap, so a font without a
            // loaded program is reported as null to the caller before either runs.
            if (result.ProcessSymbol.SearchBitmap == null)
            {
                return null;
            }

            // Order matters here: when Widths is missing, NavigateImage looks widths up by
            // SearchBitmap.SplitMenu, which CloneView has just replaced with the final glyph
            // names.
            CloneView(result, rootPath);
            NavigateImage(result, rootPath);
            return result;
        }

        /// <summary>
        /// Handles a Type0 font by delegating to its first DescendantFonts entry. It returns null
        /// when that array is missing or empty, when the first element is not a dictionary, or when
        /// its Subtype is neither CIDFontType0 nor CIDFontType2. Any further descendants are not
        /// read.
        /// </summary>
        internal static EditorSettings FindBuilder(PdfCosDictionary rootPath, PdfFontSubstitution captionCollection)
        {
            var descendantFonts = rootPath[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            var descendantFontsElement = descendantFonts[0] as PdfCosDictionary;
            if (descendantFontsElement == null)
            {
                return null;
            }

            var subType = descendantFontsElement.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            if (subType != "CIDFontType0")
            {
                if (subType != "CIDFontType2")
                {
                    return null;
                }
            }

            var encoding = rootPath[PdfNames.Encoding];
            var toUnicode = rootPath[PdfNames.ToUnicode] as PdfCosStream;

            var baseFontName = rootPath.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            var descendantFontName = descendantFontsElement.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            // Writes the Type0 BaseFont into the descendant dictionary itself, so the shared PDF
            // object is changed. From then on, font selection and the substitution cache keys in
            // SearchBitmap use the outer font's name.
            if (baseFontName != descendantFontName)
            {
                descendantFontsElement[PdfNames.BaseFont] = new PdfCosName(baseFontName);
            }

            return SearchBitmap(descendantFontsElement, encoding, toUnicode, captionCollection);
        }

        /// <summary>
        /// Fills font metrics from the descriptor and then chooses the font program in a fixed
        /// priority order: the "*" mapping, the name+"+" mapping, an embedded
        /// FontFile/FontFile2/FontFile3, the exact-name mapping, the "default" mapping, a
        /// name-based load for simple non-Type0 fonts that TeltanexType.OrderOptions accepts, and
        /// finally DisposeDomain. nextWrapper is true for CID fonts, which also skips the closing
        /// Helvetica fallback.
        /// </summary>
        private static void FindCommand(EditorSettings rootPath, PdfCosDictionary captionCollection, string addressHeader, string lockHandle, bool nextWrapper, PdfFontSubstitution queryHandle)
        {
            var descriptionName = addressHeader;
            // An empty BaseFont falls back to the descriptor's FontName. This only affects the
            // name passed to the loaders and to OrderOptions; the cache keys below still use
            // addressHeader, so an empty name gives keys such as "+".
            if (descriptionName == string.Empty)
            {
                descriptionName = captionCollection.GetKeyValueAsString(PdfNames.FontName, string.Empty);
            }
            // Descriptor Flags are kept as an int. CloneView later tests its bit of value 4 as the
            // symbolic flag, and ProcessDrive may overwrite the whole field.
            rootPath.InsertTeltanex = (int)captionCollection.GetKeyValueAsNumber(PdfNames.Flags, 0);
            rootPath.DeleteConfig = captionCollection.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            rootPath.FormatSymbol = captionCollection.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            rootPath.DisposeNetwork = captionCollection.GetKeyValueAsNumber(PdfNames.Descent, 0);
            rootPath.CleanIcon = captionCollection.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            rootPath.PrintQueue = captionCollection.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            rootPath.IncreaseToolbox = captionCollection.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            var fontFile = captionCollection[PdfNames.FontFile] as PdfCosStream;
            var fontFile2 = captionCollection[PdfNames.FontFile2] as PdfCosStream;
            var fontFile3 = captionCollection[PdfNames.FontFile3] as PdfCosStream;
            // The streams are tried in the order FontFile, FontFile2, FontFile3.
            // DisconnectPartition records whether an embedded program exists, but every mapping
            // branch below resets it to false because the mapped program replaces the embedded
            // one.
            var programData = fontFile ?? (fontFile2 ?? fontFile3);
            rootPath.DisconnectPartition = programData != null;
            // The "*" key overrides everything, including embedded data. On first use, this
            // EditorSettings is loaded from the mapped stream and then stored as the cache entry
            // itself. Later fonts copy ProcessSymbol from that entry, so they share one loaded
            // font object.
            if (queryHandle != null && queryHandle.Mappings.ContainsKey("*"))
            {
                if (!queryHandle.FindCommand.ContainsKey("*"))
                {
                    var isTrueType = CheckTemplate(rootPath, descriptionName, lockHandle, queryHandle.Mappings["*"], false, nextWrapper);
                    queryHandle.FindCommand["*"] = rootPath;
                }

                rootPath.ProcessSymbol = queryHandle.FindCommand["*"].ProcessSymbol;
                rootPath.DisconnectPartition = false;
            }
            else if (queryHandle != null && queryHandle.Mappings.ContainsKey(addressHeader + "+"))
            {
                // Key is the base font name with "+" appended, for example "Arial" becomes
                // "Arial+". This mapping still ranks above the font's own embedded program.
                if (!queryHandle.FindCommand.ContainsKey(addressHeader + "+"))
                {
                    var isTrueType = CheckTemplate(rootPath, descriptionName, lockHandle, queryHandle.Mappings[addressHeader + "+"], false, nextWrapper);
                    queryHandle.FindCommand[addressHeader + "+"] = rootPath;
                }

                rootPath.ProcessSymbol = queryHandle.FindCommand[addressHeader + "+"].ProcessSymbol;
                rootPath.DisconnectPartition = false;
            }
            else if (programData != null)
            {
                // Uses the PdfCosStream overload, which lets the stream's own Subtype replace
                // lockHandle and marks the result as embedded.
                var isTrueType = CheckTemplate(rootPath, descriptionName, lockHandle, programData, nextWrapper);
            }
            else if (queryHandle != null && queryHandle.Mappings.ContainsKey(addressHeader))
            {
                // The exact-name mapping ranks below embedded data, unlike the "*" and name+"+"
                // keys. A font named "Arial" with a FontFile2 therefore keeps its own program even
                // if "Arial" is mapped.
                if (!queryHandle.FindCommand.ContainsKey(addressHeader))
                {
                    CheckTemplate(rootPath, descriptionName, lockHandle, queryHandle.Mappings[addressHeader], false, nextWrapper);
                    queryHandle.FindCommand[addressHeader] = rootPath;
                }

                rootPath.ProcessSymbol = queryHandle.FindCommand[addressHeader].ProcessSymbol;
                rootPath.DisconnectPartition = false;
            }
            else if (queryHandle != null && queryHandle.Mappings.ContainsKey("default"))
            {
                // The "default" mapping applies only when neither the name keys nor an embedded
                // program matched. Like the other keys, it is loaded once and then shared.
                if (!queryHandle.FindCommand.ContainsKey("default"))
                {
                    var isTrueType = CheckTemplate(rootPath, descriptionName, lockHandle, queryHandle.Mappings["default"], false, nextWrapper);
                    queryHandle.FindCommand["default"] = rootPath;
                }

                rootPath.ProcessSymbol = queryHandle.FindCommand["default"].ProcessSymbol;
                rootPath.DisconnectPartition = false;
            }
            else if (!nextWrapper && TeltanexType.OrderOptions(descriptionName) && lockHandle != "Type0")
            {
                // Simple fonts whose descriptor name OrderOptions accepts are loaded by name
                // through ProcessDrive, with addressHeader set to true.
                ProcessDrive(rootPath, addressHeader, true, false);
            }
            else
            {
                // Every remaining case ends here. That includes each CID font with neither an
                // embedded program nor a mapping. The subtype and the CID flag are forwarded to
                // the loader.
                DisposeDomain(rootPath, addressHeader, lockHandle, true, nextWrapper);
            }

            // Only simple fonts get the Helvetica fallback. For example, a TrueType font with no
            // FontFile2, no mapping and no usable result from DisposeDomain ends up rendered with
            // Helvetica. CID fonts are left as they are, and SearchBitmap then returns null.
            if (rootPath.ProcessSymbol == null || rootPath.ProcessSymbol.SearchBitmap == null)
            {
                if (!nextWrapper)
                {
                    ProcessDrive(rootPath, "Helvetica", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name alone, with no stream and an empty subtype, and forwards lockHandle
        /// as PrintFile's last argument. When a program is found, its DeployServer value replaces
        /// InsertTeltanex, so the symbolic bit CloneView tests comes from the loaded font rather
        /// than the descriptor.
        /// </summary>
        private static void ProcessDrive(EditorSettings rootPath, string captionCollection, bool addressHeader, bool lockHandle)
        {
            rootPath.DisconnectPartition = false;
            rootPath.ProcessSymbol = ProjectInfo.PrintFile(null, string.Empty, captionCollection, 0, true, false, lockHandle);
            if (rootPath.ProcessSymbol.SearchBitmap != null)
            {
                rootPath.InsertTeltanex = rootPath.ProcessSymbol.SearchBitmap.DeployServer;
            }
        }

        /// <summary>
        /// Name-based load that, unlike ProcessDrive, passes the dictionary subtype and the CID
        /// flag to PrintFile and keeps InsertTeltanex unchanged.
        /// </summary>
        private static void DisposeDomain(EditorSettings rootPath, string captionCollection, string addressHeader, bool lockHandle, bool nextWrapper)
        {
            rootPath.DisconnectPartition = false;
            rootPath.ProcessSymbol = ProjectInfo.PrintFile(null, addressHeader, captionCollection, 0, true, nextWrapper, false);
        }

        /// <summary>
        /// The font file's own Subtype, such as one found on a FontFile3 stream, takes precedence
        /// over the dictionary subtype when present. The decoded data is then loaded with
        /// DisconnectPartition set to true to mark an embedded program.
        /// </summary>
        private static bool CheckTemplate(EditorSettings rootPath, string captionCollection, string addressHeader, PdfCosStream lockHandle, bool nextWrapper)
        {
            addressHeader = lockHandle.GetKeyValueAsString(PdfNames.Subtype, addressHeader);
            var fileStream = lockHandle.DecodedStream;
            return CheckTemplate(rootPath, captionCollection, addressHeader, fileStream, true, nextWrapper);
        }

        private static bool CheckTemplate(EditorSettings rootPath, string captionCollection, string addressHeader, Stream lockHandle, bool nextWrapper, bool queryHandle)
        {
            // The stream position is saved and restored around the load. This way a mapping stream
            // reused for another key or another call starts where it did before.
            var pos = lockHandle.Position;
            rootPath.DisconnectPartition = nextWrapper;
            rootPath.ProcessSymbol = ProjectInfo.PrintFile(lockHandle, addressHeader, captionCollection, 0, true, queryHandle, false);
            lockHandle.Position = pos;
            return rootPath.ProcessSymbol != null;
        }

        /// <summary>
        /// Builds the 256-entry table from character code to glyph index in IncreaseDevice,
        /// together with the matching glyph names in SplitMenu. It runs in five steps: choose a
        /// cmap subtable, derive glyph names from the Encoding entry, pick a lookup mode from the
        /// Subtype and the font class, resolve each name to a glyph index, and backfill names for
        /// codes that have a glyph but no name.
        /// </summary>
        private static void CloneView(EditorSettings rootPath, PdfCosDictionary captionCollection)
        {
            var renderingFont = rootPath.ProcessSymbol.SearchBitmap;
            var i = 0;
            // Tests the bit of value 4 in InsertTeltanex, which holds either descriptor Flags or
            // the loaded font's DeployServer value.
            var isSymbolic = (rootPath.InsertTeltanex & 0x4) == 0x4;
            OtfEncodingRecordTable selectedEncoding = null;
            // Starts from the first subtable, so a font with subtables that match none of the
            // preferences below still gets one.
            if (renderingFont.ConnectClient != null)
            {
                if (renderingFont.ConnectClient.Length != 0)
                {
                    selectedEncoding = renderingFont.ConnectClient[0];
                }
            }

            var lockHandle = renderingFont.NavigateAssistant;
            if (renderingFont.ConnectClient != null)
            {
                for (i = 0; i < renderingFont.ConnectClient.Length; i++)
                {
                    var encoding = renderingFont.ConnectClient[i];
                    // The loop never breaks, so the last matching subtable in array order wins. In
                    // this mode, platform 7 or platform 3 with encoding 1 qualifies.
                    if (lockHandle == DockingPaneLayout.captionCollection)
                    {
                        if (encoding.PlatformID == 7)
                        {
                            selectedEncoding = encoding;
                        }
                        else if (encoding.PlatformID == 3)
                        {
                            if (encoding.EncodingID == 1)
                            {
                                selectedEncoding = encoding;
                            }
                        }
                    }
                    else if (lockHandle == DockingPaneLayout.rootPath)
                    {
                        // In this mode, Mac Roman (1,0) and Windows Unicode (3,1) both qualify,
                        // and the later one in array order wins: [(1,0),(3,1)] selects (3,1),
                        // while [(3,1),(1,0)] selects (1,0). Windows Symbol (3,0) is considered
                        // only for symbolic fonts.
                        if (encoding.PlatformID == 1)
                        {
                            if (encoding.EncodingID == 0)
                            {
                                selectedEncoding = encoding;
                                continue;
                            }
                        }

                        if (encoding.PlatformID == 3)
                        {
                            if (encoding.EncodingID == 1)
                            {
                                selectedEncoding = encoding;
                                continue;
                            }
                        }

                        if (isSymbolic)
                        {
                            if (encoding.PlatformID == 3)
                            {
                                if (encoding.EncodingID == 0)
                                {
                                    selectedEncoding = encoding;
                                }
                            }
                        }
                    }
                }
            }

            // FindBookmark is only replaced when a subtable was found. A font without subtables
            // keeps whatever value it already had.
            if (selectedEncoding != null)
            {
                renderingFont.FindBookmark = selectedEncoding;
            }

            // In Differences, a number sets the current code, and each following name fills that
            // code and advances it. For example, [32 /space /exclam 65 /A] assigns 32, 33 and 65.
            // The counter carries over from one element to the next.
            var baseEncodingIndex = 0;
            var glyphIndices = new ushort[256];
            var glyphNames = new string[256];
            var baseEncoding = captionCollection[PdfNames.Encoding] as PdfCosName;
            if (baseEncoding != null)
            {
                // A named Encoding such as WinAnsiEncoding gives the whole name table, and
                // Differences is not read in this case.
                glyphNames = SymbolProvider.NavigateImage(baseEncoding.Value);
            }
            else
            {
                var differences = captionCollection[PdfNames.Encoding] as PdfCosDictionary;
                if (differences != null)
                {
                    var differencesBaseEncoding = differences[PdfNames.BaseEncoding] as PdfCosName;
                    if (differencesBaseEncoding != null)
                    {
                        glyphNames = SymbolProvider.NavigateImage(differencesBaseEncoding.Value);
                    }
                    else if (!rootPath.DisconnectPartition && !isSymbolic)
                    {
                        // StandardEncoding is the base only for non-embedded, non-symbolic fonts.
                        // Otherwise the base stays an array of 256 nulls, and only Differences and
                        // the code-based indices apply.
                        glyphNames = SymbolProvider.NavigateImage("StandardEncoding");
                    }

                    var differencesGlyphs = differences[PdfNames.Differences] as PdfCosArray;
                    if (differencesGlyphs != null)
                    {
                        for (i = 0; i < differencesGlyphs.Length; i++)
                        {
                            var differencesGlyphIndex = differencesGlyphs[i] as PdfCosNumber;
                            if (differencesGlyphIndex != null)
                            {
                                baseEncodingIndex = (int)differencesGlyphIndex.Value;
                            }

                            var differencesGlyphName = differencesGlyphs[i] as PdfCosName;
                            // Codes outside the bounds of the current table are ignored. The first
                            // character of each name value is dropped, and a value of one
                            // character or less leaves both the slot and the counter unchanged.
                            if (differencesGlyphName != null && baseEncodingIndex >= 0 && baseEncodingIndex < glyphNames.Length)
                            {
                                if (differencesGlyphName.Value.Length > 1)
                                {
                                    glyphNames[baseEncodingIndex++] = differencesGlyphName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without any Encoding entry, an embedded font in the captionCollection mode
                    // supplies its own names through the AddinStream cast. Non-embedded,
                    // non-symbolic fonts get StandardEncoding, and otherwise only ZapfDingbats and
                    // Symbol get a built-in table.
                    if (rootPath.DisconnectPartition && rootPath.ProcessSymbol.SearchBitmap.NavigateAssistant == DockingPaneLayout.captionCollection)
                    {
                        glyphNames = (rootPath.ProcessSymbol.SearchBitmap as AddinStream).SplitMenu;
                    }
                    else if (!rootPath.DisconnectPartition && !isSymbolic)
                    {
                        glyphNames = SymbolProvider.NavigateImage("StandardEncoding");
                    }
                    else if (rootPath.ProcessSymbol.SearchBitmap.QuoteMemory == "ZapfDingbats")
                    {
                        glyphNames = SymbolProvider.NavigateImage("ZapfDingbatsEncoding");
                    }
                    else if (rootPath.ProcessSymbol.SearchBitmap.QuoteMemory == "Symbol")
                    {
                        glyphNames = SymbolProvider.NavigateImage("Symbol");
                    }
                }
            }

            // Sets the chosen names on the font before the index lookups. SplitMenu is assigned
            // again after the backfill at the end.
            renderingFont.SplitMenu = glyphNames;

            // Each code i starts with TestRegistry(i). That index survives wherever a later pass
            // leaves the slot untouched, for instance for codes with no name.
            for (i = 0; i < 256; i++)
            {
                glyphIndices[i] = (ushort)renderingFont.TestRegistry(i);
            }

            var subType = captionCollection.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

            // The mode is re-chosen from the dictionary Subtype. Type1 and TrueType start at
            // captionCollection, a NetworkLoader supplies its own UpdateMenuItem, and StubContext
            // is checked last, so it wins with rootPath. Any other subtype, such as Type3, keeps
            // the font's NavigateAssistant.
            if (subType == "Type1")
            {
                lockHandle = DockingPaneLayout.captionCollection;
                if (renderingFont is NetworkLoader)
                {
                    lockHandle = (renderingFont as NetworkLoader).UpdateMenuItem;
                }

                if (renderingFont is StubContext)
                {
                    lockHandle = DockingPaneLayout.rootPath;
                }
            }
            else
            {
                if (subType == "TrueType")
                {
                    lockHandle = DockingPaneLayout.captionCollection;
                    if (renderingFont is NetworkLoader)
                    {
                        lockHandle = (renderingFont as NetworkLoader).UpdateMenuItem;
                    }

                    if (renderingFont is StubContext)
                    {
                        lockHandle = DockingPaneLayout.rootPath;
                    }
                }
                else
                {
                    if (subType == "Type0")
                    {
                        if (renderingFont is TeltanexType || renderingFont is ToolboxToken)
                        {
                            lockHandle = DockingPaneLayout.captionCollection;
                        }
                        else if (renderingFont is NetworkLoader)
                        {
                            lockHandle = (renderingFont as NetworkLoader).UpdateMenuItem;
                        }
                        else
                        {
                            lockHandle = DockingPaneLayout.rootPath;
                        }
                    }
                    else if (subType == "CIDFontType0")
                    {
                        lockHandle = DockingPaneLayout.captionCollection;
                    }
                    else if (subType == "CIDFontType2")
                    {
                        lockHandle = DockingPaneLayout.rootPath;
                    }
                }
            }

            // Name mode: every named code is resolved by ChangeNode, and unnamed codes keep their
            // code-based index.
            if (lockHandle == DockingPaneLayout.captionCollection)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        glyphIndices[i] = (ushort)renderingFont.ChangeNode(glyphNames[i]);
                    }
                }
            }
            else if (lockHandle == DockingPaneLayout.rootPath)
            {
                // For a non-symbolic font with a Windows subtable, names go through the Adobe
                // glyph list to Unicode and then through TestRegistry. "A" gives 0x41 and
                // therefore TestRegistry(0x41). A name the list does not know gives glyph 0.
                if (!isSymbolic && renderingFont.FindBookmark != null && renderingFont.FindBookmark.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            var unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                            if (unicode == 0)
                            {
                                glyphIndices[i] = 0;
                            }
                            else
                            {
                                glyphIndices[i] = (ushort)renderingFont.TestRegistry(unicode);
                            }
                        }
                    }
                }
                else if (!isSymbolic && renderingFont.FindBookmark != null && renderingFont.FindBookmark.PlatformID == 1)
                {
                    // For a Mac subtable, a name's position in SymbolProvider.addressHeader serves
                    // as the code, so a name at position 65 gives TestRegistry(65). A position of
                    // 0 or below, which includes a name that is not found, falls back to a lookup
                    // by name.
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            var StandardIndex = Array.IndexOf(SymbolProvider.addressHeader, glyphNames[i]);
                            if (StandardIndex <= 0)
                            {
                                glyphIndices[i] = (ushort)renderingFont.ChangeNode(glyphNames[i]);
                            }
                            else
                            {
                                glyphIndices[i] = (ushort)renderingFont.TestRegistry(StandardIndex);
                            }
                        }
                    }
                }
                else if (renderingFont.FindBookmark == null || renderingFont.FindBookmark.Encoding != PdfFontEncoding.Symbol)
                {
                    // Otherwise, unless the subtable reports Symbol encoding, each name is tried
                    // first and the code itself is used when the name yields 0. With a Symbol
                    // subtable, the initial TestRegistry(i) values remain.
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            glyphIndices[i] = (ushort)renderingFont.ChangeNode(glyphNames[i]);
                            if (glyphIndices[i] == 0)
                            {
                                glyphIndices[i] = (ushort)renderingFont.TestRegistry(i);
                            }
                        }
                    }
                }
            }

            // Codes that map to a real glyph but have no name get one, taken from the font's
            // SplitMenu when that has an entry and otherwise from SymbolProvider.nextWrapper. This
            // keeps names and indices aligned for code 0 to 255.
            for (i = 0; i < 256; i++)
            {
                if (glyphIndices[i] != 0)
                {
                    if (glyphNames[i] == null)
                    {
                        if (renderingFont.SplitMenu != null)
                        {
                            if (renderingFont.SplitMenu[i] != null)
                            {
                                glyphNames[i] = renderingFont.SplitMenu[i];
                            }
                            else
                            {
                                glyphNames[i] = SymbolProvider.nextWrapper[i];
                            }
                        }
                        else
                        {
                            glyphNames[i] = SymbolProvider.nextWrapper[i];
                        }
                    }
                }
            }

            renderingFont.SplitMenu = glyphNames;
            rootPath.IncreaseDevice = glyphIndices;
            // Single-byte setup from DialogEventArgs.InsertTeltanex(true, 1). A named Encoding
            // also records its name on that object.
            rootPath.AllocateTreeNode = DialogEventArgs.InsertTeltanex(true, 1);
            if (baseEncoding != null)
            {
                rootPath.AllocateTreeNode.CloneView = baseEncoding.Value;
            }
        }

        /// <summary>
        /// Simple fonts use an unscaled width factor of 1; Type3 fonts call the three-argument form
        /// directly.
        /// </summary>
        private static void NavigateImage(EditorSettings rootPath, PdfCosDictionary captionCollection)
        {
            NavigateImage(rootPath, captionCollection, 1);
        }

        /// <summary>
        /// Fills EditBitmap with flat triples [first, last, width], one for each code. For example,
        /// FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333,
        /// 34,34,408]. OpenQueue[2] takes MissingWidth, or the third element of the default triple
        /// when Widths is missing.
        /// </summary>
        private static void NavigateImage(EditorSettings rootPath, PdfCosDictionary captionCollection, double addressHeader)
        {
            rootPath.OpenQueue[2] = (ushort)rootPath.IncreaseToolbox;
            var widths = captionCollection[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                var firstChar = (int)captionCollection.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                var lastChar = (int)captionCollection.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // A negative FirstChar, a LastChar above 255 or a reversed range collapses to the
                // single code 0, giving exactly one triple.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                var width = 0;
                rootPath.EditBitmap = new int[3 * (lastChar - firstChar + 1)];
                var count = lastChar - firstChar + 1;
                // Extra codes beyond the Widths length are left as zero triples. With FirstChar 0,
                // LastChar 9 and five widths, the array has 30 entries and the last 15 are 0.
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (var i = 0; i < count; i++)
                {
                    // The width is scaled and then truncated. A Type3 FontMatrix with 0.001 gives
                    // a factor of 1; with 0.01, a width of 50 becomes 500.
                    width = (int)(widths.GetElementAsNumber(i) * addressHeader);
                    rootPath.EditBitmap[3 * i] = i + firstChar;
                    rootPath.EditBitmap[(3 * i) + 1] = i + firstChar;
                    rootPath.EditBitmap[(3 * i) + 2] = width;
                }
            }
            else
            {
                // Without Widths, the default triple covers codes 0 to 0xffff with width 1000.
                // TeltanexType.HideStore derives the widths from the base font name, using
                // Times-Roman when that name is empty, and from the final glyph names.
                rootPath.OpenQueue = new[] { 0, 0xffff, 1000 };
                var baseFont = captionCollection.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
                if (string.IsNullOrEmpty(baseFont))
                {
                    baseFont = "Times-Roman";
                }

                rootPath.EditBitmap = TeltanexType.HideStore(baseFont, rootPath.ProcessSymbol.SearchBitmap.SplitMenu);
            }
        }

        /// <summary>
        /// Builds settings for a CIDFont dictionary. The steps are: choose the encoding CMap from
        /// the Type0 Encoding (a name or a stream), load the program through FindCommand in CID
        /// mode, read a CIDToGIDMap stream, add a fallback CMap for some non-embedded orderings,
        /// and parse DW, W and W2. It returns null when there is no FontDescriptor or no program
        /// loads.
        /// </summary>
        private static EditorSettings SearchBitmap(PdfCosDictionary rootPath, PdfCosObject captionCollection, PdfCosStream addressHeader, PdfFontSubstitution lockHandle)
        {
            var descendantFontsResult = new EditorSettings();
            var fontDescriptor = rootPath[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }

            var registryString = string.Empty;
            var cIDSystemInfo = rootPath[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cIDSystemInfo != null)
            {
                var registry = cIDSystemInfo.GetKeyValueAsString(PdfNames.Registry, string.Empty);
                var ordering = cIDSystemInfo.GetKeyValueAsString(PdfNames.Ordering, string.Empty);
                // Registry "Adobe" with Ordering "Japan1" gives "Adobe-Japan1". This string is
                // only compared with the fixed values further down.
                registryString = registry + "-" + ordering;
            }

            var nameEncoding = captionCollection as PdfCosName;
            if (nameEncoding != null)
            {
                // Identity-H and Identity-V select two-byte setups that differ only in the boolean
                // passed. Any other CMap name is loaded by PrintQueue.
                if (nameEncoding.Value == "Identity-H")
                {
                    descendantFontsResult.AllocateTreeNode = DialogEventArgs.InsertTeltanex(true, 2);
                }
                else if (nameEncoding.Value == "Identity-V")
                {
                    descendantFontsResult.AllocateTreeNode = DialogEventArgs.InsertTeltanex(false, 2);
                }
                else
                {
                    descendantFontsResult.AllocateTreeNode = DialogEventArgs.PrintQueue(nameEncoding.Value);
                }
            }
            else if (captionCollection is PdfCosStream)
            {
                // An embedded CMap stream named Identity-V or UniJIS-UCS2-H gets a fixed setup.
                // Any other stream, or one without a CMapName, is parsed by DeleteConfig.
                var cMapName = (captionCollection as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (cMapName != null)
                {
                    if (cMapName.Value == "Identity-V")
                    {
                        descendantFontsResult.AllocateTreeNode = DialogEventArgs.PrintQueue("RKSJ-UCS2");
                    }
                    else if (cMapName.Value == "UniJIS-UCS2-H")
                    {
                        descendantFontsResult.AllocateTreeNode = DialogEventArgs.InsertTeltanex(true, 2);
                    }
                }

                if (descendantFontsResult.AllocateTreeNode == null)
                {
                    descendantFontsResult.AllocateTreeNode = DialogEventArgs.DeleteConfig(captionCollection as PdfCosStream);
                }
            }

            var subType = rootPath.GetKeyValueAsString(PdfNames.Subtype, string.Empty);
            // CID mode skips the Helvetica fallback, so a font with no program stops at the null
            // check just below.
            FindCommand(descendantFontsResult, fontDescriptor, rootPath.GetKeyValueAsString(PdfNames.BaseFont, string.Empty), subType, true, lockHandle);
            var renderingFont = descendantFontsResult.ProcessSymbol.SearchBitmap;
            if (renderingFont == null)
            {
                return null;
            }

            var lockHandle2 = renderingFont.NavigateAssistant;
            // The map is a run of big-endian 16-bit glyph indices, one per CID: bytes 01 02 give
            // 0x0102 = 258. With an odd byte count, the last byte is not used.
            var encodingStream = rootPath[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (encodingStream != null)
            {
                var stream = encodingStream.DecodedStream;
                descendantFontsResult.IncreaseDevice = new ushort[stream.Length / 2];
                for (var i = 0; i < descendantFontsResult.IncreaseDevice.Length; i++)
                {
                    descendantFontsResult.IncreaseDevice[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }
            }
            else if (!descendantFontsResult.DisconnectPartition)
            {
                // Only for a font with no map and no embedded program. Five registry-ordering
                // strings additionally get a second CMap by name in SortFile.
                renderingFont.DisconnectMenu();
                if (registryString == "Adobe-GB1-UCS2")
                {
                    descendantFontsResult.SortFile = DialogEventArgs.PrintQueue("GBK-EUC-H");
                }
                else if (registryString == "Adobe-CNS1-UCS2")
                {
                    descendantFontsResult.SortFile = DialogEventArgs.PrintQueue("ETen-B5-H");
                }
                else if (registryString == "Adobe-Korea1-UCS2")
                {
                    descendantFontsResult.SortFile = DialogEventArgs.PrintQueue("KSCms-UHC-H");
                }
                else if (registryString == "Adobe-Japan2-UCS2")
                {
                    descendantFontsResult.SortFile = DialogEventArgs.PrintQueue("RKSJ-H");
                }
                else if (registryString == "Adobe-Japan1-UCS2")
                {
                    descendantFontsResult.SortFile = DialogEventArgs.PrintQueue("90ms-RKSJ-H");
                }
            }

            descendantFontsResult.UpdateDirectory = descendantFontsResult.AllocateTreeNode.SearchBitmap;
            // For these two font kinds, the map is read a second time through
            // PdfNumberReader.ReadUShort with a 64-byte buffer. The resulting table replaces the
            // one built above.
            if (lockHandle2 == DockingPaneLayout.rootPath || lockHandle2 == DockingPaneLayout.addressHeader)
            {
                var CIDToGIDMap = rootPath[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (CIDToGIDMap != null)
                {
                    var numberBuffer = new byte[64];
                    var stream = CIDToGIDMap.DecodedStream;
                    descendantFontsResult.IncreaseDevice = new ushort[stream.Length / 2];
                    for (var i = 0; i < descendantFontsResult.IncreaseDevice.Length; i++)
                    {
                        descendantFontsResult.IncreaseDevice[i] = PdfNumberReader.ReadUShort(stream, numberBuffer);
                    }
                }
            }

            // DW defaults to 1000 and forms the catch-all triple covering every CID from 0 to
            // 0xffff.
            var defaultWidth = (ushort)rootPath.GetKeyValueAsNumber(PdfNames.DW, 1000);
            descendantFontsResult.OpenQueue = new[] { 0, 0xffff, defaultWidth };
            var widths = rootPath[PdfNames.W] as PdfCosArray;
            if (widths != null)
            {
                PdfCosArray widthCollection = null;
                var widthsFormatted = new List<int>();
                var widthCount = 0;
                var count = widths.Length;
                // W holds two forms: c [w1 w2 ...] gives one triple per CID, and c_first c_last w
                // gives one triple for the range. Triples stay sorted by start: the backward scan
                // inserts a group before existing triples with a larger start. For example, [10
                // [500 600] 1 5 300] yields [1,5,300, 10,10,500, 11,11,600].
                for (var i = 0; i < count;)
                {
                    var firstIndex = (ushort)widths.GetElementAsNumber(i);
                    // A trailing number with nothing after it ends the parsing, and the entries
                    // gathered so far are kept.
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    widthCollection = widths[i + 1] as PdfCosArray;
                    widthCount = widthsFormatted.Count;
                    for (var ii = widthsFormatted.Count - 3; ii >= 0; ii -= 3)
                    {
                        if (firstIndex >= widthsFormatted[ii])
                        {
                            break;
                        }

                        widthCount = ii;
                    }

                    if (widthCollection != null)
                    {
                        var widthCollectionCount = widthCollection.Length;
                        for (var j = 0; j < widthCollectionCount; j++)
                        {
                            var width = (int)widthCollection.GetElementAsNumber(j);
                            widthsFormatted.Insert(widthCount++, (ushort)(firstIndex + j));
                            widthsFormatted.Insert(widthCount++, (ushort)(firstIndex + j));
                            widthsFormatted.Insert(widthCount++, width);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range that lacks its last CID or its width ends the parsing at that
                        // point.
                        if (i + 2 >= count)
                        {
                            break;
                        }

                        var lastIndex = (int)widths.GetElementAsNumber(i + 1);
                        var width = (int)widths.GetElementAsNumber(i + 2);
                        widthsFormatted.Insert(widthCount++, firstIndex);
                        widthsFormatted.Insert(widthCount++, lastIndex);
                        widthsFormatted.Insert(widthCount++, width);
                        i += 3;
                    }
                }

                if (widthsFormatted.Count > 0)
                {
                    // When the lowest start is not CID 0, a [0,0,0] triple is put in front, so the
                    // sorted example above becomes [0,0,0, 1,5,300, ...].
                    if (widthsFormatted[0] != 0)
                    {
                        widthsFormatted.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                descendantFontsResult.EditBitmap = widthsFormatted.ToArray();
            }

            // W2 holds vertical metrics and is stored as quintuples [first, last, w1y, vx, vy]. It
            // uses the same two forms and the same sorted insertion as W, and gets five leading
            // zeros when the lowest start is not 0.
            var widths2 = rootPath[PdfNames.W2] as PdfCosArray;
            if (widths2 != null)
            {
                PdfCosArray widthCollection = null;
                var widthsFormatted = new List<int>();
                int widthCount = 0;
                var count = widths2.Length;
                for (var i = 0; i < count;)
                {
                    var firstIndex = (ushort)widths2.GetElementAsNumber(i);
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    widthCollection = widths2[i + 1] as PdfCosArray;
                    widthCount = widthsFormatted.Count;
                    for (var ii = widthsFormatted.Count - 5; ii >= 0; ii -= 5)
                    {
                        if (firstIndex >= widthsFormatted[ii])
                        {
                            break;
                        }

                        widthCount = ii;
                    }

                    if (widthCollection != null)
                    {
                        // The array form is taken in groups of three numbers, so 7 elements give 2
                        // CIDs and the extra element is ignored.
                        var widthCalculated = widthCollection.Length / 3;
                        for (var j = 0; j < widthCalculated; j++)
                        {
                            var w1y = (int)widthCollection.GetElementAsNumber(3 * j);
                            var vx = (int)widthCollection.GetElementAsNumber((3 * j) + 1);
                            var vy = (int)widthCollection.GetElementAsNumber((3 * j) + 2);
                            widthsFormatted.Insert(widthCount++, (ushort)(firstIndex + j));
                            widthsFormatted.Insert(widthCount++, (ushort)(firstIndex + j));
                            widthsFormatted.Insert(widthCount++, w1y);
                            widthsFormatted.Insert(widthCount++, vx);
                            widthsFormatted.Insert(widthCount++, vy);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 4 >= count)
                        {
                            break;
                        }

                        var lastIndex = (int)widths2.GetElementAsNumber(i + 1);
                        var w1y = (int)widths2.GetElementAsNumber(i + 2);
                        var vx = (int)widths2.GetElementAsNumber(i + 3);
                        var vy = (int)widths2.GetElementAsNumber(i + 4);
                        widthsFormatted.Insert(widthCount++, firstIndex);
                        widthsFormatted.Insert(widthCount++, lastIndex);
                        widthsFormatted.Insert(widthCount++, w1y);
                        widthsFormatted.Insert(widthCount++, vx);
                        widthsFormatted.Insert(widthCount++, vy);
                        i += 5;
                    }
                }

                if (widthsFormatted.Count > 0 && widthsFormatted[0] != 0)
                {
                    widthsFormatted.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                descendantFontsResult.DisableMenuItem = widthsFormatted.ToArray();
            }

            return descendantFontsResult;
        }

        /// <summary>
        /// Builds settings for a Type3 font. The font comes from PrintFile with the "Type3" subtype
        /// and is cast to RegistryResolver. FontMatrix and FontBBox are applied only when they have
        /// exactly 6 and 4 entries. The encoding table is built, widths are scaled by the matrix,
        /// and finally the CharProcs dictionary is handed to the font.
        /// </summary>
        internal static EditorSettings AllocateProject(PdfCosDictionary rootPath)
        {
            var baseFont = rootPath.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            var result = new EditorSettings();
            result.ProcessSymbol = ProjectInfo.PrintFile(null, "Type3", string.Empty, 0, false, false, false);
            var type3Font = result.ProcessSymbol.SearchBitmap as RegistryResolver;
            var fontMatrix = rootPath[PdfNames.FontMatrix] as PdfCosArray;
            if (fontMatrix != null)
            {
                switch (fontMatrix.Length)
                {
                    case 6:
                        var fontMatrixElements = EditorToken.FindBuilder(fontMatrix);
                        type3Font.HidePlugin = new PdfMatrix(fontMatrixElements[0], fontMatrixElements[1], fontMatrixElements[2], fontMatrixElements[3], fontMatrixElements[4], fontMatrixElements[5]);
                        break;
                }
            }

            var fontBBox = rootPath[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null)
            {
                switch (fontBBox.Length)
                {
                    case 4:
                        type3Font.ExtractConnection = EditorToken.FindBuilder(fontBBox);
                        break;
                }
            }

            // The bounding box is replaced by its transform through HidePlugin. When the
            // dictionary entries are missing or have another length, whatever HidePlugin and
            // ExtractConnection the font already held are used.
            type3Font.ExtractConnection = type3Font.HidePlugin.TransformRectangle(type3Font.ExtractConnection[0], type3Font.ExtractConnection[1], type3Font.ExtractConnection[2], type3Font.ExtractConnection[3]);
            // With Subtype "Type3", CloneView matches none of its subtype branches, so the lookup
            // mode stays the font's own NavigateAssistant.
            CloneView(result, rootPath);
            // The scale is M11 times 1000, which converts glyph-space widths into the
            // thousand-unit scale. A matrix starting with 0.001 leaves the widths unchanged.
            NavigateImage(result, rootPath, type3Font.HidePlugin.M11 * 1000);

            var charProcs = rootPath[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                // CharProcs is handed over only after the encoding and widths are built, and a
                // font without it simply skips this step.
                type3Font.ListAction(charProcs);
            }

            return result;
        }
    }
}
