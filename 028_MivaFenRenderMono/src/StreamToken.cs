/*
 * Builds GroupEditor font records from PDF font dictionaries for rendering. TestAspect handles
 * simple fonts, ShowConfig handles composite fonts with one descendant, and BatchBuildActivity
 * handles fonts whose glyphs come from CharProcs. Simple fonts always go through the same three
 * steps in order. ListLine or UpdateXmlFile finds a font program: the embedded file, a substitute
 * from PdfFontSubstitution, or a font loaded by name through BuilderProvider.ToggleReference.
 * RegisterMethod then builds the 256-entry code-to-glyph table and glyph names, and Delete reads
 * the widths. Composite fonts go through RebuildTextFile instead, which adds the CMap, the
 * CIDToGIDMap and the W/W2 metrics. The substitution object's ListLine dictionary is state shared
 * across calls; it caches loaded substitutes so that later fonts reuse them.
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


namespace MivaFen.Render.Mono {
    /// <summary>
    /// Holds only static helpers; instances carry no state.
    /// </summary>
    internal class StreamToken {
        public StreamToken() {
        }

        /// <summary>
        /// Returns null when no font program can be found at all; otherwise returns a record with
        /// glyph mapping and widths filled in.
        /// </summary>
        internal static GroupEditor TestAspect(PdfCosDictionary namesAvailable, PdfFontSubstitution captionCache) {
            string baseFont = namesAvailable.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = namesAvailable.GetKeyValueAsString(PdfNames.Subtype, "");
            // A dictionary-valued Encoding clears the flag, while a name or a missing Encoding
            // sets it; it only matters on the path without a descriptor, where it goes into the
            // last ToggleReference argument.
            bool isSymbolic = !(namesAvailable[PdfNames.Encoding] is PdfCosDictionary);
            GroupEditor controlPackage = new GroupEditor();

            PdfCosDictionary fontDescriptor = namesAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;
            // With a descriptor, metrics and the font program come from it and the flag computed
            // above is ignored; without one, the font is loaded purely by its BaseFont name.
            if (fontDescriptor != null) {
                ListLine(controlPackage, fontDescriptor, baseFont, subType, false, captionCache);
            } else {
                // One particular BaseFont name forces the flag on, whatever the Encoding entry
                // says.
                if (baseFont == ServerEventArgs.ShowConfig(35695)) {
                    isSymbolic = true;
                }

                UpdateXmlFile(controlPackage, baseFont, false, isSymbolic);
            }

            if (controlPackage.RebuildPackage.RebuildTextFile == null) {
                return null;
            }

            // Order matters: RegisterMethod stores the glyph-name array on the font, and Delete's
            // fallback reads that array when there is no Widths entry. Delete also reads the
            // MissingWidth that ListLine copied into EditControl.
            RegisterMethod(controlPackage, namesAvailable);
            Delete(controlPackage, namesAvailable);
            return controlPackage;
        }

        /// <summary>
        /// Handles a composite font. Only the first DescendantFonts entry is used, and only when
        /// its Subtype is one of two accepted names; any other shape returns null.
        /// </summary>
        internal static GroupEditor ShowConfig(PdfCosDictionary namesAvailable, PdfFontSubstitution captionCache) {
            PdfCosArray descendantFonts = namesAvailable[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0) {
                return null;
            }

            PdfCosDictionary cidFont = descendantFonts[0] as PdfCosDictionary;
            if (cidFont == null) {
                return null;
            }

            string cidSubType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (cidSubType != ServerEventArgs.ShowConfig(40102) && cidSubType != ServerEventArgs.ShowConfig(40129)) {
                return null;
            }

            // Encoding may be a name or a CMap stream, so it is kept as a plain object;
            // RebuildTextFile tells the two apart.
            PdfCosObject encoding = namesAvailable[PdfNames.Encoding];
            PdfCosStream toUnicode = namesAvailable[PdfNames.ToUnicode] as PdfCosStream;

            string type0BaseFont = namesAvailable.GetKeyValueAsString(PdfNames.BaseFont, "");
            string type2BaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // When the two BaseFont names differ, the descendant dictionary in the document is
            // overwritten so that font lookup uses the composite font's name. This changes the
            // shared PDF object, not a copy.
            if (type0BaseFont != type2BaseFont) {
                cidFont[PdfNames.BaseFont] = new PdfCosName(type0BaseFont);
            }

            return RebuildTextFile(cidFont, encoding, toUnicode, captionCache);
        }

        /// <summary>
        /// Fills the record from a font descriptor and picks the font program. Parameters:
        /// namesAvailable is the record, captionCache the descriptor, namesID the BaseFont,
        /// outputMap the Subtype, activeKeywords true for composite fonts, activeHandler the
        /// optional substitution table. The first branch that matches wins.
        /// </summary>
        private static void ListLine(GroupEditor namesAvailable, PdfCosDictionary captionCache, string namesID, string outputMap, bool activeKeywords, PdfFontSubstitution activeHandler) {
            string fontName = namesID;
            // An empty BaseFont falls back to the descriptor's FontName for loading. The
            // substitution keys below still use the raw namesID, which may be empty.
            if (fontName == "") {
                fontName = captionCache.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Missing descriptor entries default to zero. JoinFile keeps the Flags bits that
            // RegisterMethod tests later.
            namesAvailable.JoinFile = (int)captionCache.GetKeyValueAsNumber(PdfNames.Flags, 0);
            namesAvailable.AttachDevice = captionCache.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            namesAvailable.ExitSolution = captionCache.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            namesAvailable.CleanStore = captionCache.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            namesAvailable.EnablePackage = captionCache.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            namesAvailable.UnregisterPath = captionCache.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            namesAvailable.EditControl = captionCache.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);

            PdfCosStream fontFile = captionCache[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = captionCache[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = captionCache[PdfNames.FontFile3] as PdfCosStream;
            // Picks the first of FontFile, FontFile2 and FontFile3 that is present.
            PdfCosStream fontFileStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

            // HideCondition records whether the program is embedded. Every substitution and
            // by-name branch below resets it to false.
            namesAvailable.HideCondition = (fontFileStream != null);

            // This fixed substitution key outranks even an embedded font program. On first use the
            // substitute is loaded into this record, and the record itself is cached under the
            // key; later fonts only copy its RebuildPackage. The loader's return value is ignored,
            // so a failed load is cached too.
            if (activeHandler != null && activeHandler.Mappings.ContainsKey(ServerEventArgs.ShowConfig(40156))) {
                if (!activeHandler.ListLine.ContainsKey(ServerEventArgs.ShowConfig(40156))) {
                    bool fontDownload = ChangePlugin(namesAvailable, fontName, outputMap, activeHandler.Mappings[ServerEventArgs.ShowConfig(40156)], false, activeKeywords);
                    activeHandler.ListLine[ServerEventArgs.ShowConfig(40156)] = namesAvailable;

                }
                namesAvailable.RebuildPackage = activeHandler.ListLine[ServerEventArgs.ShowConfig(40156)].RebuildPackage;
                namesAvailable.HideCondition = false;
            } else if (activeHandler != null && activeHandler.Mappings.ContainsKey(namesID + ServerEventArgs.ShowConfig(40209))) {
                if (!activeHandler.ListLine.ContainsKey(namesID + ServerEventArgs.ShowConfig(40209))) {
                    bool fontDownload2 = ChangePlugin(namesAvailable, fontName, outputMap, activeHandler.Mappings[namesID + ServerEventArgs.ShowConfig(40209)], false, activeKeywords);
                    activeHandler.ListLine[namesID + ServerEventArgs.ShowConfig(40209)] = namesAvailable;

                }
                namesAvailable.RebuildPackage = activeHandler.ListLine[namesID + ServerEventArgs.ShowConfig(40209)].RebuildPackage;
                namesAvailable.HideCondition = false;
            } else if (fontFileStream != null) {
                ChangePlugin(namesAvailable, fontName, outputMap, fontFileStream, activeKeywords);
            } else if (activeHandler != null && activeHandler.Mappings.ContainsKey(namesID)) {
                if (!activeHandler.ListLine.ContainsKey(namesID)) {
                    bool fontDownload3 = ChangePlugin(namesAvailable, fontName, outputMap, activeHandler.Mappings[namesID], false, activeKeywords);
                    activeHandler.ListLine[namesID] = namesAvailable;

                }
                namesAvailable.RebuildPackage = activeHandler.ListLine[namesID].RebuildPackage;
                namesAvailable.HideCondition = false;
            } else if (activeHandler != null && activeHandler.Mappings.ContainsKey(ServerEventArgs.ShowConfig(40246))) {
                if (!activeHandler.ListLine.ContainsKey(ServerEventArgs.ShowConfig(40246))) {
                    bool fontDownload4 = ChangePlugin(namesAvailable, fontName, outputMap, activeHandler.Mappings[ServerEventArgs.ShowConfig(40246)], false, activeKeywords);
                    activeHandler.ListLine[ServerEventArgs.ShowConfig(40246)] = namesAvailable;

                }
                namesAvailable.RebuildPackage = activeHandler.ListLine[ServerEventArgs.ShowConfig(40246)].RebuildPackage;
                namesAvailable.HideCondition = false;
            } else if (!activeKeywords && MenuEditor.CloseOptions(fontName) && outputMap != ServerEventArgs.ShowConfig(1008)) {
                UpdateXmlFile(namesAvailable, namesID, true, false);
            } else {
                OpenToolbar(namesAvailable, namesID, outputMap, true, activeKeywords);
            }

            // Composite fonts get no default here; RebuildTextFile returns null for them instead.
            // Simple fonts fall back to one fixed font name.
            if (namesAvailable.RebuildPackage == null || namesAvailable.RebuildPackage.RebuildTextFile == null) {
                if (!activeKeywords) {
                    UpdateXmlFile(namesAvailable, ServerEventArgs.ShowConfig(40263), false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name alone (null stream, empty subtype). On success the descriptor Flags
        /// in JoinFile are replaced by the loaded font's SplitTemplate, so later Flags tests in
        /// RegisterMethod see the loaded font's value.
        /// </summary>
        private static void UpdateXmlFile(GroupEditor namesAvailable, string captionCache, bool namesID, bool outputMap) {
            namesAvailable.HideCondition = false;
            namesAvailable.RebuildPackage = BuilderProvider.ToggleReference(null, "", captionCache, 0, true, false, outputMap);
            if (namesAvailable.RebuildPackage.RebuildTextFile != null) {
                namesAvailable.JoinFile = namesAvailable.RebuildPackage.RebuildTextFile.SplitTemplate;
            }
        }

        /// <summary>
        /// Loads by name like UpdateXmlFile but passes the Subtype too and keeps JoinFile. As in
        /// the other ToggleReference calls, the second argument carries the subtype and the third
        /// the font name.
        /// </summary>
        private static void OpenToolbar(GroupEditor namesAvailable, string captionCache, string namesID, bool outputMap, bool activeKeywords) {
            namesAvailable.HideCondition = false;
            namesAvailable.RebuildPackage = BuilderProvider.ToggleReference(null, namesID, captionCache, 0, true, activeKeywords, false);
        }

        /// <summary>
        /// The font file stream's own Subtype entry, when present, replaces the caller's subtype;
        /// otherwise the caller's value is kept. The decoded data is then loaded with HideCondition
        /// set to true, marking the font as embedded.
        /// </summary>
        private static bool ChangePlugin(GroupEditor namesAvailable, string captionCache, string namesID, PdfCosStream outputMap, bool activeKeywords) {
            namesID = ((PdfCosDictionary)outputMap).GetKeyValueAsString(PdfNames.Subtype, namesID);
            Stream fontFileDictionary = outputMap.DecodedStream;
            return ChangePlugin(namesAvailable, captionCache, namesID, fontFileDictionary, true, activeKeywords);
        }

        /// <summary>
        /// Restores the stream position after loading, so a substitution stream taken from Mappings
        /// can be read again by a later font. Returns whether ToggleReference produced a package.
        /// </summary>
        private static bool ChangePlugin(GroupEditor namesAvailable, string captionCache, string namesID, Stream outputMap, bool activeKeywords, bool activeHandler) {
            long position = outputMap.Position;

            namesAvailable.HideCondition = activeKeywords;

            namesAvailable.RebuildPackage = BuilderProvider.ToggleReference(outputMap, namesID, captionCache, 0, true, activeHandler, false);

            outputMap.Position = position;

            return (namesAvailable.RebuildPackage != null);
        }

        /// <summary>
        /// Builds the 256-entry table SplitOutline that maps each single-byte code to a glyph
        /// index, plus the matching glyph-name array. It picks a cmap subtable, works out glyph
        /// names from the Encoding entry, then resolves each code either by glyph name or through
        /// the subtable. It expects ListLine or UpdateXmlFile to have set RebuildPackage and
        /// JoinFile.
        /// </summary>
        private static void RegisterMethod(GroupEditor namesAvailable, PdfCosDictionary captionCache) {
            ToolbarProvider controlView = namesAvailable.RebuildPackage.RebuildTextFile;

            int i = 0;
            int code = 0;

            // Tests bit value 4 of JoinFile, which holds the descriptor Flags or, after
            // UpdateXmlFile, the loaded font's SplitTemplate.
            bool isNonsymbolic = (namesAvailable.JoinFile & 4) == 4;

            // The first subtable is the default, used when nothing in the loop matches.
            OtfEncodingRecordTable enumProperty = null;
            if (controlView.ResolveVector != null) {
                if (controlView.ResolveVector.Length > 0) {
                    enumProperty = controlView.ResolveVector[0];
                }
            }

            ServerSet layoutCanvas = controlView.UpdateEmulator;
            if (controlView.ResolveVector != null) {
                // The loop keeps going after a match, so the last matching subtable in table order
                // wins, not the first.
                for (i = 0; i < controlView.ResolveVector.Length; i++) {
                    OtfEncodingRecordTable platformID = controlView.ResolveVector[i];

                    // For this font kind, any platform 7 subtable or a platform 3 / encoding 1
                    // subtable is accepted.
                    if (layoutCanvas == ServerSet.captionCache) {
                        if (platformID.PlatformID == 7) {
                            enumProperty = platformID;
                        } else if (platformID.PlatformID == 3) {
                            if (platformID.EncodingID == 1) {
                                enumProperty = platformID;
                            }
                        }

                        continue;
                    } else if (layoutCanvas == ServerSet.namesAvailable) {
                        if (platformID.PlatformID == 1) {
                            if (platformID.EncodingID == 0) {
                                enumProperty = platformID;
                                continue;
                            }
                        }

                        if (platformID.PlatformID == 3) {
                            if (platformID.EncodingID == 1) {
                                enumProperty = platformID;
                                continue;
                            }
                        }

                        if (isNonsymbolic) {
                            if (platformID.PlatformID == 3) {
                                if (platformID.EncodingID == 0) {
                                    enumProperty = platformID;
                                }
                            }
                        }

                        continue;
                    }
                }
            }

            if (enumProperty != null) {
                controlView.DisposeControl = enumProperty;
            }

            // Both arrays are indexed by the single-byte character code, 0 to 255.
            ushort[] list = new ushort[256];
            string[] keywords = new string[256];

            // A named Encoding replaces the whole name array with the one VectorQueue.Delete
            // returns for that name.
            PdfCosName pdfName = captionCache[PdfNames.Encoding] as PdfCosName;
            if (pdfName != null) {
                keywords = VectorQueue.Delete(pdfName.Value);
            } else {
                PdfCosDictionary encoding = captionCache[PdfNames.Encoding] as PdfCosDictionary;
                if (encoding != null) {
                    PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null) {
                        keywords = VectorQueue.Delete(baseEncoding.Value);
                    } else {
                        // Without a BaseEncoding, a default named encoding is used only for a
                        // non-embedded font with the Flags bit clear; otherwise Differences fills
                        // an all-null array.
                        if (!namesAvailable.HideCondition
                            && !isNonsymbolic) {
                            keywords = VectorQueue.Delete(ServerEventArgs.ShowConfig(35588));
                        }
                    }

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
                    if (differences != null) {
                        // Differences mixes numbers and names. A number sets the current code, and
                        // each following name goes to that code, which then increments. For
                        // example, values [32, n1, n2, 65, n3] place n1 at 32, n2 at 33 and n3 at
                        // 65. Names are stored without their first character, names one character
                        // long or shorter are skipped, and codes outside 0–255 are ignored.
                        for (i = 0; i < differences.Length; i++) {
                            PdfCosNumber position = differences[i] as PdfCosNumber;
                            if (position != null) {
                                code = (int)position.Value;
                            }

                            PdfCosName name = differences[i] as PdfCosName;
                            if (name != null && code >= 0 && code < keywords.Length) {
                                if (name.Value.Length > 1) {
                                    keywords[code++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                } else {
                    // With no Encoding entry, an embedded font of this kind keeps its own built-in
                    // name array. A non-embedded font with the Flags bit clear gets the default
                    // named encoding. Otherwise the loaded font's ShowAction name chooses between
                    // two other named encodings, or leaves the array all null.
                    if (namesAvailable.HideCondition
                        && namesAvailable.RebuildPackage.RebuildTextFile.UpdateEmulator == ServerSet.captionCache) {
                        keywords = (namesAvailable.RebuildPackage.RebuildTextFile as VectorSerializer).DisposeQueue;
                    } else if (!namesAvailable.HideCondition
                        && !isNonsymbolic) {
                        keywords = VectorQueue.Delete(ServerEventArgs.ShowConfig(35588));
                    } else if (namesAvailable.RebuildPackage.RebuildTextFile.ShowAction == ServerEventArgs.ShowConfig(40286)) {
                        keywords = VectorQueue.Delete(ServerEventArgs.ShowConfig(1073));
                    } else if (namesAvailable.RebuildPackage.RebuildTextFile.ShowAction == ServerEventArgs.ShowConfig(40299)) {
                        keywords = VectorQueue.Delete(ServerEventArgs.ShowConfig(35695));
                    }
                }
            }

            // The names are stored on the font before ListToolbar is called for each code, so
            // those calls run against the new names.
            controlView.DisposeQueue = keywords;

            // Starting map: each code is looked up directly through the font; the branches below
            // overwrite it code by code.
            for (i = 0; i < 256; i++) {
                list[i] = (ushort)controlView.ListToolbar(i);

            }

            // The dictionary Subtype can override the font kind taken from the loaded program. The
            // first two subtypes resolve by name, unless the font is a TeltanexConverter (its
            // ResolveWindow) or a ToolboxQueue, which is checked last and wins. The third depends
            // on the loaded class. The two subtypes accepted as composite descendants map
            // directly. Any other subtype keeps UpdateEmulator.
            string subType = captionCache.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subType == ServerEventArgs.ShowConfig(978)) {
                layoutCanvas = ServerSet.captionCache;
                if (controlView is TeltanexConverter) {
                    layoutCanvas = ((TeltanexConverter)controlView).ResolveWindow;
                }
                if (controlView is ToolboxQueue) {
                    layoutCanvas = ServerSet.namesAvailable;
                }
            } else if (subType == ServerEventArgs.ShowConfig(991)) {
                layoutCanvas = ServerSet.captionCache;
                if (controlView is TeltanexConverter) {
                    layoutCanvas = ((TeltanexConverter)controlView).ResolveWindow;
                }
                if (controlView is ToolboxQueue) {
                    layoutCanvas = ServerSet.namesAvailable;
                }
            } else if (subType == ServerEventArgs.ShowConfig(1008)) {
                if (namesAvailable.RebuildPackage.RebuildTextFile is MenuEditor || namesAvailable.RebuildPackage.RebuildTextFile is NodeAttribute) {
                    layoutCanvas = ServerSet.captionCache;
                } else if (namesAvailable.RebuildPackage.RebuildTextFile is TeltanexConverter) {
                    layoutCanvas = ((TeltanexConverter)namesAvailable.RebuildPackage.RebuildTextFile).ResolveWindow;
                } else {
                    layoutCanvas = ServerSet.namesAvailable;
                }
            } else if (subType == ServerEventArgs.ShowConfig(40102)) {
                layoutCanvas = ServerSet.captionCache;
            } else if (subType == ServerEventArgs.ShowConfig(40129)) {
                layoutCanvas = ServerSet.namesAvailable;
            }

            // Name-based fonts look up each named code by glyph name; codes without a name keep
            // the direct lookup from above.
            if (layoutCanvas == ServerSet.captionCache) {
                for (i = 0; i < 256; i++) {
                    if (keywords[i] != null) {
                        list[i] = (ushort)controlView.HideNode(keywords[i]);
                    }
                }
            } else if (layoutCanvas == ServerSet.namesAvailable) {
                // Flags bit clear and a Windows subtable: the glyph name is turned into a code
                // point through the Adobe glyph list, and that code point is looked up in the
                // subtable. A name the list does not know maps to glyph 0.
                if (!isNonsymbolic
                    && controlView.DisposeControl != null
                    && controlView.DisposeControl.PlatformID == 3) { // win platformID

                    for (i = 0; i < 256; i++) {
                        if (keywords[i] != null) {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(keywords[i]);

                            if (glyphCode == 0) {
                                list[i] = 0;
                            } else {
                                list[i] = (ushort)controlView.ListToolbar(glyphCode);
                            }
                        }
                    }
                } else if (!isNonsymbolic
                    && controlView.DisposeControl != null
                    && controlView.DisposeControl.PlatformID == 1) {

                    // mac symbolic

                    for (i = 0; i < 256; i++) {
                        if (keywords[i] != null) {
                            // Mac subtable: the name's position in VectorQueue.namesID serves as
                            // the character code. When the name is missing (-1) or sits at
                            // position 0, the lookup falls back to the glyph name.
                            int glyph = Array.IndexOf(VectorQueue.namesID, keywords[i]);

                            if (glyph <= 0) {
                                list[i] = (ushort)controlView.HideNode(keywords[i]);
                            } else {
                                list[i] = (ushort)controlView.ListToolbar(glyph);
                            }
                        }
                    }
                } else if (controlView.DisposeControl == null
                    || controlView.DisposeControl.Encoding != PdfFontEncoding.Standard) {
                    for (i = 0; i < 256; i++) {
                        if (keywords[i] != null) {
                            list[i] = (ushort)controlView.HideNode(keywords[i]);
                            if (list[i] == 0) {
                                list[i] = (ushort)controlView.ListToolbar(i);
                            }
                        }
                    }
                }
            }

            // Codes that map to a glyph but have no name get one, taken from the font's stored
            // names where present, else from VectorQueue.activeKeywords at the same code.
            for (i = 0; i < 256; i++) {
                if (list[i] != 0 && keywords[i] == null) {
                    if (controlView.DisposeQueue != null
                        && controlView.DisposeQueue[i] != null) {
                        keywords[i] = controlView.DisposeQueue[i];
                    } else {
                        keywords[i] = VectorQueue.activeKeywords[i];
                    }
                }
            }

            controlView.DisposeQueue = keywords;
            namesAvailable.SplitOutline = list;
            // The code-to-glyph table is now final. A new ContextManager.JoinFile(true, 1) object
            // is attached, tagged with the Encoding name when Encoding was a name.
            namesAvailable.DisconnectDockingPane = ContextManager.JoinFile(true, 1);

            if (pdfName != null) {
                namesAvailable.DisconnectDockingPane.RegisterMethod = pdfName.Value;
            }
        }

        /// <summary>
        /// Simple fonts read widths at a scale of 1.
        /// </summary>
        private static void Delete(GroupEditor namesAvailable, PdfCosDictionary captionCache) {
            Delete(namesAvailable, captionCache, 1.0);
        }

        /// <summary>
        /// namesID scales every width: 1.0 for simple fonts, and FontMatrix M11 × 1000 for fonts
        /// built from CharProcs. Slot 2 of ViewGroup gets the MissingWidth copied from the
        /// descriptor, which assumes GroupEditor has already allocated ViewGroup.
        /// </summary>
        private static void Delete(GroupEditor namesAvailable, PdfCosDictionary captionCache, double namesID) {
            namesAvailable.ViewGroup[2] = (ushort)namesAvailable.EditControl;

            PdfCosArray widths = captionCache[PdfNames.Widths] as PdfCosArray;
            if (widths != null) {
                int firstChar = (int)captionCache.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)captionCache.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A negative FirstChar, a LastChar above 255, or a reversed range collapses to the
                // single code 0, so only the first width is used, for code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar) {
                    firstChar = lastChar = 0;
                }

                int maxWidth = 0;

                // EnableCondition holds [first, last, width] triples, one per code, so each range
                // covers a single code. When Widths is shorter than the range, the remaining
                // triples stay all zero. Example: FirstChar 32, LastChar 34, Widths [250 333 500],
                // scale 1 gives [32,32,250, 33,33,333, 34,34,500].
                namesAvailable.EnableCondition = new int[3 * (lastChar - firstChar + 1)];

                int upTo0 = lastChar - firstChar + 1;
                if (upTo0 > widths.Length) {
                    upTo0 = widths.Length;
                }
                for (int i = 0; i < upTo0; i++) {
                    maxWidth = (int)(widths.GetElementAsNumber(i) * namesID);
                    namesAvailable.EnableCondition[3 * i] = i + firstChar;
                    namesAvailable.EnableCondition[3 * i + 1] = i + firstChar;
                    namesAvailable.EnableCondition[3 * i + 2] = maxWidth;
                }

                // Returning here keeps the MissingWidth default written above; only the no-Widths
                // path replaces it.
                return;
            }

            // Without Widths, the default range covers every 16-bit code at width 1000, and the
            // per-glyph widths come from MenuEditor.UncheckLine using the base font name (or a
            // fixed default when it is empty) and the glyph names RegisterMethod stored on the
            // font.
            namesAvailable.ViewGroup = new int[] { 0, 65535, 1000 };

            string baseFont = captionCache.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont == "") {
                baseFont = ServerEventArgs.ShowConfig(944);
            }

            namesAvailable.EnableCondition = MenuEditor.UncheckLine(baseFont, namesAvailable.RebuildPackage.RebuildTextFile.DisposeQueue);
        }

        /// <summary>
        /// Builds the record for a composite font's descendant. namesAvailable is the descendant
        /// dictionary, captionCache the Type0 Encoding (a name or a CMap stream), and outputMap the
        /// substitution table. Returns null when the descendant has no descriptor or no font
        /// program is found.
        /// </summary>
        private static GroupEditor RebuildTextFile(PdfCosDictionary namesAvailable, PdfCosObject captionCache, PdfCosStream namesID, PdfFontSubstitution outputMap) {
            GroupEditor result = new GroupEditor();
            PdfCosDictionary fontDescriptor = namesAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null) {
                return null;
            }

            string encoding = "";

            PdfCosDictionary cidSystemInfo = namesAvailable[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSystemInfo != null) {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                // The collection string is Registry and Ordering joined by a fixed separator; it
                // later chooses a ConnectStore table for non-embedded fonts.
                encoding = registry + ServerEventArgs.ShowConfig(35585) + ordering;
            }

            PdfCosName encodingName = captionCache as PdfCosName;

            // Two predefined encoding names map to ContextManager.JoinFile(true, 2) and
            // JoinFile(false, 2); any other name is loaded via UnregisterPath.
            if (encodingName != null) {
                if (encodingName.Value == ServerEventArgs.ShowConfig(40324)) {
                    result.DisconnectDockingPane = ContextManager.JoinFile(true, 2);
                } else if (encodingName.Value == ServerEventArgs.ShowConfig(40347)) {
                    result.DisconnectDockingPane = ContextManager.JoinFile(false, 2);
                } else {
                    result.DisconnectDockingPane = ContextManager.UnregisterPath(encodingName.Value);
                }
            } else if (captionCache is PdfCosStream) {
                PdfCosName encodingStreamName = ((PdfCosStream)captionCache)[PdfNames.CMapName] as PdfCosName;
                if (encodingStreamName != null) {
                    if (encodingStreamName.Value == ServerEventArgs.ShowConfig(40370)) {
                        result.DisconnectDockingPane = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40389));
                    } else if (encodingStreamName.Value == ServerEventArgs.ShowConfig(40410)) {
                        result.DisconnectDockingPane = ContextManager.JoinFile(true, 2);
                    }
                }

                if (result.DisconnectDockingPane == null) {
                    result.DisconnectDockingPane = ContextManager.AttachDevice(captionCache as PdfCosStream);
                }
            }

            string subType = namesAvailable.GetKeyValueAsString(PdfNames.Subtype, "");

            // The composite path passes true as activeKeywords, so ListLine skips the by-name
            // fallbacks that apply only to simple fonts.
            ListLine(result, fontDescriptor, namesAvailable.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, outputMap);

            ToolbarProvider controlView = result.RebuildPackage != null ? result.RebuildPackage.RebuildTextFile : null;
            if (controlView == null) {
                return null;
            }

            ServerSet layoutCanvas = controlView.UpdateEmulator;
            PdfCosStream cidToGidMap = namesAvailable[PdfNames.CIDToGIDMap] as PdfCosStream;
            // CIDToGIDMap as a stream holds big-endian two-byte glyph indices, one per CID; for
            // example, bytes 01 2C give glyph 300. A name value such as Identity is not a stream
            // and goes to the else branch, the same as a missing entry.
            if (cidToGidMap != null) {
                Stream streamOffsetDictionary = cidToGidMap.DecodedStream;

                result.SplitOutline = new ushort[streamOffsetDictionary.Length / 2];
                for (int i = 0; i < result.SplitOutline.Length; i++) {
                    result.SplitOutline[i] = (ushort)((streamOffsetDictionary.ReadByte() << 8) + streamOffsetDictionary.ReadByte());
                }
            } else {
                // Without a map and without an embedded program, the substitute font is prepared
                // by ExitIcon, and known collection strings load a matching ConnectStore table by
                // name.
                if (!result.HideCondition) {
                    controlView.ExitIcon();
                    if (encoding == ServerEventArgs.ShowConfig(40431)) {
                        result.ConnectStore = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40546));
                    } else if (encoding == ServerEventArgs.ShowConfig(40452)) {
                        result.ConnectStore = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40579));
                    } else if (encoding == ServerEventArgs.ShowConfig(40471)) {
                        result.ConnectStore = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40610));
                    } else if (encoding == ServerEventArgs.ShowConfig(40496)) {
                        result.ConnectStore = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40647));
                    } else if (encoding == ServerEventArgs.ShowConfig(40521)) {
                        result.ConnectStore = ContextManager.UnregisterPath(ServerEventArgs.ShowConfig(40684));
                    }
                }
            }

            result.SavePath = result.DisconnectDockingPane.RebuildTextFile;

            // For these font kinds, the table is read again from the same stream through
            // PdfNumberReader.ReadUShort, replacing the array built above with one of the same
            // length.
            if (layoutCanvas == ServerSet.namesAvailable
                || layoutCanvas == ServerSet.namesID) {
                PdfCosStream cidToGidMap1 = namesAvailable[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cidToGidMap1 != null) {
                    byte[] buffer = new byte[64];
                    Stream streamOffsetDictionary = cidToGidMap1.DecodedStream;

                    result.SplitOutline = new ushort[streamOffsetDictionary.Length / 2];
                    for (int i = 0; i < result.SplitOutline.Length; i++) {
                        result.SplitOutline[i] = PdfNumberReader.ReadUShort(streamOffsetDictionary, buffer);
                    }
                }
            }

            // DW defaults to 1000. The default range 0 to 65535 covers every CID not listed in W.
            ushort realWidth1 = (ushort)namesAvailable.GetKeyValueAsNumber(PdfNames.DW, 1000);
            result.ViewGroup = new int[] { 0, 65535, realWidth1 };

            PdfCosArray w = namesAvailable[PdfNames.W] as PdfCosArray;
            // W holds entries of the form "c [w1 w2 …]" or "cfirst clast w". Both forms become
            // [first, last, width] triples, kept sorted by start code: the backward scan finds the
            // first existing triple whose start is greater than the new start, and the new triples
            // are inserted before it. Example: [10 [700] 1 [500]] gives [1,1,500, 10,10,700].
            if (w != null) {

                int emptyGlyph = 0;
                PdfCosArray wArray = null;

                List<int> enableDesigner = new List<int>();
                int startList = 0;

                int wLength = w.Length;
                for (int i = 0; i + 1 < wLength;) {
                    emptyGlyph = (ushort)w.GetElementAsNumber(i);
                    wArray = w[i + 1] as PdfCosArray;
                    startList = enableDesigner.Count;
                    for (int j = enableDesigner.Count - 3; j >= 0; j -= 3) {
                        if (emptyGlyph >= enableDesigner[j]) {
                            break;
                        }

                        startList = j;
                    }

                    if (wArray != null) {
                        int wArrayLength = wArray.Length;
                        int tmpWidth = 0;
                        for (int j = 0; j < wArrayLength; j++) {
                            tmpWidth = (int)wArray.GetElementAsNumber(j);

                            enableDesigner.Insert(startList++, (ushort)(emptyGlyph + j));
                            enableDesigner.Insert(startList++, (ushort)(emptyGlyph + j));
                            enableDesigner.Insert(startList++, tmpWidth);
                        }
                        i += 2;
                    } else {
                        // A range entry with fewer than three elements left ends parsing; the
                        // triples read so far are kept.
                        if (i + 2 >= wLength) {
                            break;
                        }

                        int widthStart = (int)w.GetElementAsNumber(i + 1);
                        int widthEnd = (int)w.GetElementAsNumber(i + 2);

                        enableDesigner.Insert(startList++, emptyGlyph);
                        enableDesigner.Insert(startList++, widthStart);
                        enableDesigner.Insert(startList++, widthEnd);
                        i += 3;
                    }
                }

                // When the first range does not start at code 0, a zero triple [0,0,0] is put in
                // front, so the table always begins at code 0.
                if (enableDesigner.Count > 0 && enableDesigner[0] != 0) {
                    enableDesigner.InsertRange(0, new int[3]);
                }

                result.EnableCondition = enableDesigner.ToArray();
            }

            PdfCosArray w2 = namesAvailable[PdfNames.W2] as PdfCosArray;
            // W2 holds vertical metrics with the same two entry shapes, but five fields per entry.
            // The array form reads groups of three numbers per CID, and a trailing partial group
            // is ignored. The range form copies elements i+1 to i+4 as the entry's remaining
            // fields. Entries stay sorted the same way as for W.
            if (w2 != null) {

                int emptyGlyph = 0;
                PdfCosArray wArray = null;

                List<int> enableDesigner = new List<int>();
                int startList = 0;

                int wLength = w2.Length;
                for (int i = 0; i + 1 < wLength;) {
                    emptyGlyph = (ushort)w2.GetElementAsNumber(i);
                    wArray = w2[i + 1] as PdfCosArray;
                    startList = enableDesigner.Count;
                    for (int j = enableDesigner.Count - 5; j >= 0; j -= 5) {
                        if (emptyGlyph >= enableDesigner[j]) {
                            break;
                        }

                        startList = j;
                    }

                    if (wArray != null) {
                        int wArrayLength = wArray.Length / 3;
                        int wWidth = 0;
                        int widthStart = 0;
                        int widthEnd = 0;
                        for (int j = 0; j < wArrayLength; j++) {
                            wWidth = (int)wArray.GetElementAsNumber(3 * j);
                            widthStart = (int)wArray.GetElementAsNumber(3 * j + 1);
                            widthEnd = (int)wArray.GetElementAsNumber(3 * j + 2);

                            enableDesigner.Insert(startList++, (ushort)(emptyGlyph + j));
                            enableDesigner.Insert(startList++, (ushort)(emptyGlyph + j));
                            enableDesigner.Insert(startList++, wWidth);
                            enableDesigner.Insert(startList++, widthStart);
                            enableDesigner.Insert(startList++, widthEnd);
                        }
                        i += 2;
                    } else {
                        // A range entry needs five elements; a shorter tail ends parsing.
                        if (i + 4 >= wLength) {
                            break;
                        }

                        int wX = (int)w2.GetElementAsNumber(i + 1);
                        int wY = (int)w2.GetElementAsNumber(i + 2);

                        int widthStart = (int)w2.GetElementAsNumber(i + 3);
                        int widthEnd = (int)w2.GetElementAsNumber(i + 4);

                        enableDesigner.Insert(startList++, emptyGlyph);
                        enableDesigner.Insert(startList++, wX);
                        enableDesigner.Insert(startList++, wY);
                        enableDesigner.Insert(startList++, widthStart);
                        enableDesigner.Insert(startList++, widthEnd);
                        i += 5;
                    }
                }

                // As for W, a zero five-field entry is put in front when the first entry does not
                // start at 0.
                if (enableDesigner.Count > 0 && enableDesigner[0] != 0) {
                    enableDesigner.InsertRange(0, new int[5]);
                }

                result.TestWindow = enableDesigner.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Builds the record for a font whose glyphs come from CharProcs. A fixed built-in font
        /// class is loaded with an empty name, and its matrix, bounding box, glyph mapping, widths
        /// and glyph procedures are then filled in from the dictionary.
        /// </summary>
        internal static GroupEditor BatchBuildActivity(PdfCosDictionary namesAvailable) {
            string baseFont = namesAvailable.GetKeyValueAsString(PdfNames.BaseFont, "");

            GroupEditor controlPackage = new GroupEditor {
                RebuildPackage = BuilderProvider.ToggleReference(null, ServerEventArgs.ShowConfig(1027), "", 0, false, false, false)
            };

            EmulatorDesigner fout = controlPackage.RebuildPackage.RebuildTextFile as EmulatorDesigner;

            PdfCosArray fontMatrix = namesAvailable[PdfNames.FontMatrix] as PdfCosArray;
            PdfCosArray fontBBox;

            // Only a six-element FontMatrix becomes the font matrix, and only a four-element
            // FontBBox becomes the box; any other length is ignored.
            if (fontMatrix != null) {
                switch (fontMatrix.Length) {
                    case 6:
                        double[] t3FontMatrix = MemoryInvoker.ShowConfig(fontMatrix);
                        fout.CloseMethod = new PdfMatrix(t3FontMatrix[0], t3FontMatrix[1], t3FontMatrix[2], t3FontMatrix[3], t3FontMatrix[4], t3FontMatrix[5]);
                        break;
                }
            }

            fontBBox = namesAvailable[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null) {
                switch (fontBBox.Length) {
                    case 4:
                        fout.SortActivity = MemoryInvoker.ShowConfig(fontBBox);
                        break;
                }
            }

            // The box is transformed by the font matrix, so the matrix has to be set before this
            // line.
            fout.SortActivity = fout.CloseMethod.TransformRectangle(fout.SortActivity[0], fout.SortActivity[1], fout.SortActivity[2], fout.SortActivity[3]);

            RegisterMethod(controlPackage, namesAvailable);
            // Widths here are in glyph space, so they are scaled by M11 × 1000. For example, with
            // FontMatrix [0.001 0 0 0.001 0 0] the scale is 1, and with [1 0 0 1 0 0] a width of
            // 0.5 becomes 500.
            Delete(controlPackage, namesAvailable, fout.CloseMethod.M11 * 1000);

            PdfCosDictionary charProcs = namesAvailable[PdfNames.CharProcs] as PdfCosDictionary;
            // The glyph procedures are handed to the font last, after the encoding and widths have
            // been set.
            if (charProcs != null) {
                fout.ReplaceView(charProcs);
            }

            return controlPackage;
        }
    }
}
