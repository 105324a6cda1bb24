/*
 * Builds DiskInfo font records for the renderer from PDF font dictionaries. There are three entry
 * points: ExtractActivator for simple fonts, EditDockingPane for composite fonts with descendants,
 * and CheckBookmark for fonts whose glyphs come from CharProcs. ReplaceVector resolves the font
 * program by trying substitution mappings, then the embedded FontFile streams, then a system or
 * built-in lookup through TreeNodeList.RemoveDrive. ViewServer then builds the 256-entry
 * code-to-glyph table, and SearchImage builds the width triples; ViewServer must run first because
 * SearchImage can read the glyph names it stores. A PdfFontSubstitution passed in is shared across
 * calls: its ReplaceVector dictionary caches the first DiskInfo resolved for each mapping key.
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

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConnectionManager
    {
        /// <summary>
        /// Returns null when no font object could be loaded. Otherwise it fills the record in a
        /// fixed order: font program and metrics first, then the encoding table (ViewServer), then
        /// the widths (SearchImage), which may need the glyph names set by ViewServer.
        /// </summary>
        internal static DiskInfo ExtractActivator(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            string baseFontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when Encoding is absent or is not a dictionary (for example a name). It is only
            // used as the symbolic argument of ExitTreeNode in the branch without a descriptor.
            bool encoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            DiskInfo metadata = new DiskInfo();

            PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor != null)
            {
                // A simple font passes synthesized as false, so ReplaceVector may try the
                // system-font check and the final fixed-name fallback.
                ReplaceVector(metadata, descriptor, baseFontName, subtype, false, substitution);
            }
            else
            {
                // Without a descriptor, this one base font name is always loaded as symbolic,
                // whatever the Encoding entry holds.
                if (baseFontName == PackageDesigner.EditDockingPane(37511))
                {
                    encoding = true;
                }

                ExitTreeNode(metadata, baseFontName, false, encoding);
            }

            // Both branches above leave BatchBuildProject set; a null OpenImage means nothing
            // could be loaded, and the caller gets null instead of a half-filled record.
            if (metadata.BatchBuildProject.OpenImage == null)
            {
                return null;
            }

            ViewServer(metadata, fontDictionary);
            SearchImage(metadata, fontDictionary);
            return metadata;
        }

        /// <summary>
        /// Only the first DescendantFonts element is used. It must be a dictionary whose Subtype is
        /// one of two fixed names, otherwise the result is null.
        /// </summary>
        internal static DiskInfo EditDockingPane(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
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

            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype != PackageDesigner.EditDockingPane(41918) && subtype != PackageDesigner.EditDockingPane(41945))
            {
                return null;
            }

            // Encoding stays an untyped object because OpenImage treats a name and a CMap stream
            // differently.
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream unicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string baseFontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string descendantFontName = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // Writes the parent's BaseFont into the shared descendant dictionary so that
            // ReplaceVector, reached through OpenImage, looks up substitutions under the parent's
            // name. The change persists in the document object.
            if (baseFontName != descendantFontName)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFontName);
            }

            DiskInfo metadata = OpenImage(descendantFont, encoding, unicode, substitution);
            return metadata;
        }

        /// <summary>
        /// Resolves the font program into metadata.BatchBuildProject in this priority: a
        /// substitution mapped under a fixed key; one under altname plus a fixed suffix; the
        /// embedded FontFile, FontFile2 or FontFile3 stream; a mapping under altname; a mapping
        /// under a second fixed key; and finally a system or built-in lookup. Mapping branches load
        /// the mapped stream only the first time a key is seen and cache that DiskInfo in
        /// substitution.ReplaceVector. Later fonts using the same key copy only its
        /// BatchBuildProject.
        /// </summary>
        private static void ReplaceVector(DiskInfo metadata, PdfCosDictionary descriptor, string altname, string fontFamily, bool synthesized, PdfFontSubstitution substitution)
        {
            // Substitution keys below always use altname. The descriptor's FontName is only the
            // name handed to the loaders and to the system-font check.
            string fontName = altname;
            if (fontName == "")
            {
                fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Missing descriptor entries read as 0. ViewServer treats bit value 4 of the Flags
            // stored in InsertStub as symbolic, though ExitTreeNode may later overwrite
            // InsertStub.
            metadata.InsertStub = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            metadata.FreeDomain = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            metadata.RemoveFunction = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            metadata.CheckForm = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            metadata.SplitActivator = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            metadata.HideTextFile = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            metadata.ClearSolution = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
            // When several FontFile entries are present, FontFile wins over FontFile2, which wins
            // over FontFile3.
            PdfCosStream file = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

            // EnableSymbol marks a font program embedded in the PDF. Every substitution branch
            // resets it to false, even when the substitute came from a stream.
            metadata.EnableSymbol = file != null;

            bool substituted = false;

            if (substitution != null)
            {
                if (substitution.Mappings.ContainsKey(PackageDesigner.EditDockingPane(41972)))
                {
                    // On first use of a key, this record becomes the cache entry; on later uses
                    // the line after the block copies the loaded font from the cached record, so
                    // each mapped stream is parsed once per PdfFontSubstitution.
                    if (!substitution.ReplaceVector.ContainsKey(PackageDesigner.EditDockingPane(41972)))
                    {
                        RemoveVector(metadata, fontName, fontFamily, substitution.Mappings[PackageDesigner.EditDockingPane(41972)], false, synthesized);
                        substitution.ReplaceVector[PackageDesigner.EditDockingPane(41972)] = metadata;
                    }

                    metadata.BatchBuildProject = substitution.ReplaceVector[PackageDesigner.EditDockingPane(41972)].BatchBuildProject;
                    metadata.EnableSymbol = false;
                    substituted = true;
                }
                else if (substitution.Mappings.ContainsKey(altname + PackageDesigner.EditDockingPane(42025)))
                {
                    if (!substitution.ReplaceVector.ContainsKey(altname + PackageDesigner.EditDockingPane(42025)))
                    {
                        RemoveVector(metadata, fontName, fontFamily, substitution.Mappings[altname + PackageDesigner.EditDockingPane(42025)], false, synthesized);
                        substitution.ReplaceVector[altname + PackageDesigner.EditDockingPane(42025)] = metadata;
                    }

                    metadata.BatchBuildProject = substitution.ReplaceVector[altname + PackageDesigner.EditDockingPane(42025)].BatchBuildProject;
                    metadata.EnableSymbol = false;
                    substituted = true;
                }
            }

            // The fallbacks below run only when neither top-priority substitution key matched.
            if (!substituted)
            {
                if (file != null)
                {
                    RemoveVector(metadata, fontName, fontFamily, file, synthesized);
                }
                else if (substitution != null && substitution.Mappings.ContainsKey(altname))
                {
                    if (!substitution.ReplaceVector.ContainsKey(altname))
                    {
                        RemoveVector(metadata, fontName, fontFamily, substitution.Mappings[altname], false, synthesized);
                        substitution.ReplaceVector[altname] = metadata;
                    }

                    metadata.BatchBuildProject = substitution.ReplaceVector[altname].BatchBuildProject;
                    metadata.EnableSymbol = false;
                }
                else if (substitution != null && substitution.Mappings.ContainsKey(PackageDesigner.EditDockingPane(42062)))
                {
                    if (!substitution.ReplaceVector.ContainsKey(PackageDesigner.EditDockingPane(42062)))
                    {
                        RemoveVector(metadata, fontName, fontFamily, substitution.Mappings[PackageDesigner.EditDockingPane(42062)], false, synthesized);
                        substitution.ReplaceVector[PackageDesigner.EditDockingPane(42062)] = metadata;
                    }

                    metadata.BatchBuildProject = substitution.ReplaceVector[PackageDesigner.EditDockingPane(42062)].BatchBuildProject;
                    metadata.EnableSymbol = false;
                }
                else
                {
                    // The system-font check uses fontName, but loading uses altname. For a font
                    // found this way, any subtype except the one fixed name goes through
                    // ExitTreeNode, which also takes the loaded font's flags. That fixed subtype,
                    // and every font not found, goes through ProcessVector.
                    if (!synthesized && WindowList.SearchBookmark(fontName))
                    {
                        if (fontFamily != PackageDesigner.EditDockingPane(3450))
                        {
                            ExitTreeNode(metadata, altname, true, false);
                        }
                        else
                        {
                            ProcessVector(metadata, altname, fontFamily, true, synthesized);
                        }
                    }
                    else
                    {
                        ProcessVector(metadata, altname, fontFamily, true, synthesized);
                    }
                }
            }

            // Last resort: simple fonts load a fixed fallback name when no font object resulted.
            // Composite fonts (synthesized true) are left without one, so OpenImage returns null.
            if (metadata.BatchBuildProject == null || metadata.BatchBuildProject.OpenImage == null)
            {
                if (!synthesized)
                {
                    ExitTreeNode(metadata, PackageDesigner.EditDockingPane(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Loads by name with no data stream and an empty subtype. When a font object results, its
        /// FindDockingPane value replaces the descriptor Flags in InsertStub, so the symbolic test
        /// in ViewServer then reads the loaded font's value.
        /// </summary>
        private static void ExitTreeNode(DiskInfo metadata, string fontName, bool systemFont, bool symbolic)
        {
            metadata.EnableSymbol = false;
            metadata.BatchBuildProject = TreeNodeList.RemoveDrive(null, "", fontName, 0,
                                                                     true, false, symbolic);

            if (metadata.BatchBuildProject.OpenImage != null)
            {
                metadata.InsertStub = metadata.BatchBuildProject.OpenImage.FindDockingPane;
            }
        }

        /// <summary>
        /// Loads by name and subtype with no data stream. Unlike ExitTreeNode, it leaves InsertStub
        /// holding the descriptor Flags.
        /// </summary>
        private static void ProcessVector(DiskInfo metadata, string fontName, string fontSubtype, bool fallback, bool synthesized)
        {
            metadata.EnableSymbol = false;
            metadata.BatchBuildProject = TreeNodeList.RemoveDrive(null, fontSubtype, fontName, 0,
                                      true, synthesized, false);
        }

        /// <summary>
        /// A Subtype on the font stream itself overrides the subtype passed in; the passed value is
        /// only the default.
        /// </summary>
        private static bool RemoveVector(DiskInfo metadata, string fontName, string fontSubtype, PdfCosStream fontFile, bool synthesized)
        {
            fontSubtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, fontSubtype);

            Stream fontData = fontFile.DecodedStream;
            return RemoveVector(metadata, fontName, fontSubtype, fontData, true, synthesized);
        }

        /// <summary>
        /// Saves and restores the stream Position around the load, so a stream held in
        /// substitution.Mappings starts from the same place whenever it is loaded again. Callers
        /// ignore the returned flag and test BatchBuildProject themselves.
        /// </summary>
        private static bool RemoveVector(DiskInfo metadata, string fontName, string fontSubtype, Stream fontData, bool embedded, bool synthesized)
        {
            long fontDataPosition = fontData.Position;

            metadata.EnableSymbol = embedded;
            metadata.BatchBuildProject = TreeNodeList.RemoveDrive(fontData, fontSubtype, fontName, 0,
                                      true, synthesized, false);

            fontData.Position = fontDataPosition;

            return metadata.BatchBuildProject != null;
        }

        private static void ViewServer(DiskInfo metadata, PdfCosDictionary fontDictionary)
        {
            // Assumes ExtractActivator or CheckBookmark has already checked that a font object is
            // loaded.
            StoreOptions primitive = metadata.BatchBuildProject.OpenImage;

            int i = 0;

            bool symbolic = (metadata.InsertStub & 4) == 4;
            OtfEncodingRecordTable encodingRecordTable = null;

            // Defaults to the font's first encoding record table when it has any.
            if (primitive.ShowAssembly != null)
            {
                if (primitive.ShowAssembly.Length != 0)
                {
                    encodingRecordTable = primitive.ShowAssembly[0];
                }
            }

            WindowTree caller = primitive.DisconnectStore;

            if (primitive.ShowAssembly != null)
            {
                i = 0;
                // Every matching table overwrites the previous choice, so the last match in the
                // list wins. For handlerID fonts, OpenType cmap platform/encoding pairs 1/0
                // (Macintosh Roman) and 3/1 (Windows Unicode BMP) are accepted, plus 3/0 (Windows
                // symbol) when the font is symbolic.
                for (; i < primitive.ShowAssembly.Length; i++)
                {
                    OtfEncodingRecordTable encodingTable = primitive.ShowAssembly[i];

                    if (caller == WindowTree.wrapperHandle)
                    {
                        if (encodingTable.PlatformID == 7)
                        {
                            encodingRecordTable = encodingTable;
                        }
                        else if (encodingTable.PlatformID == 3)
                        {
                            if (encodingTable.EncodingID == 1)
                            {
                                encodingRecordTable = encodingTable;
                            }
                        }
                    }
                    else if (caller == WindowTree.handlerID)
                    {
                        if (encodingTable.PlatformID == 1 && encodingTable.EncodingID == 0)
                        {
                            encodingRecordTable = encodingTable;
                        }
                        else if (encodingTable.PlatformID == 3 && encodingTable.EncodingID == 1)
                        {
                            encodingRecordTable = encodingTable;
                        }
                        else if (symbolic)
                        {
                            if (encodingTable.PlatformID == 3 && encodingTable.EncodingID == 0)
                            {
                                encodingRecordTable = encodingTable;
                            }
                        }
                    }
                }
            }

            // When nothing was found, DeployFunction keeps whatever value the font object already
            // had.
            if (encodingRecordTable != null)
            {
                primitive.DeployFunction = encodingRecordTable;
            }

            int code = 0;
            // One slot for each single-byte character code, 0 to 255.
            ushort[] codesVector = new ushort[256];
            string[] glyphList = new string[256];

            PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {
                // An Encoding given as a name takes the whole glyph name list from
                // EditorType.SearchImage.
                glyphList = EditorType.SearchImage(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encoding != null)
                {
                    PdfCosName baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncodingName != null)
                    {
                        glyphList = EditorType.SearchImage(baseEncodingName.Value);
                    }
                    else if (!metadata.EnableSymbol && !symbolic)
                    {
                        glyphList = EditorType.SearchImage(PackageDesigner.EditDockingPane(37404));
                    }

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // A number in Differences sets the current code, and each following name
                        // fills that code and advances it. Example: [32 n1 n2 65 n3] fills codes
                        // 32, 33 and 65. Names whose Value is one character or shorter are skipped
                        // without advancing, and codes outside 0..255 are ignored.
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber code_value = differences[i] as PdfCosNumber;

                            if (code_value != null)
                            {
                                code = (int)code_value.Value;
                            }

                            PdfCosName code_name = differences[i] as PdfCosName;

                            if (code_name != null)
                            {
                                if (code >= 0 && code < glyphList.Length)
                                {
                                    if (code_name.Value.Length > 1)
                                    {
                                        // Substring(1) drops the first character of the name's
                                        // Value before storing it.
                                        glyphList[code++] = code_name.Value.Substring(1);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font of the wrapperHandle kind supplies
                    // its own name list.
                    if (metadata.EnableSymbol && metadata.BatchBuildProject.OpenImage.DisconnectStore == WindowTree.wrapperHandle)
                    {
                        glyphList = (metadata.BatchBuildProject.OpenImage as PackageType).UnregisterConfig;
                    }
                    else if (!metadata.EnableSymbol && !symbolic)
                    {
                        glyphList = EditorType.SearchImage(PackageDesigner.EditDockingPane(37404));
                    }
                    else if (metadata.BatchBuildProject.OpenImage.SplitOutline == PackageDesigner.EditDockingPane(42102))
                    {
                        glyphList = EditorType.SearchImage(PackageDesigner.EditDockingPane(3515));
                    }
                    else if (metadata.BatchBuildProject.OpenImage.SplitOutline == PackageDesigner.EditDockingPane(42115))
                    {
                        glyphList = EditorType.SearchImage(PackageDesigner.EditDockingPane(37511));
                    }
                }
            }

            // Stores the list on the font object, then fills every code with ExtractConnection(i)
            // as a default. The name-based mapping below overwrites those defaults.
            primitive.UnregisterConfig = glyphList;

            for (i = 0; i < 256; i++)
            {
                codesVector[i] = (ushort)primitive.ExtractConnection(i);
            }

            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // The font's kind is re-derived from the dictionary Subtype. For the first two
            // subtypes, a FunctionSet always ends as handlerID, because that check runs after the
            // ContextLayout check. Subtypes not listed keep the kind read from the font object.
            if (subtype == PackageDesigner.EditDockingPane(3420))
            {
                caller = WindowTree.wrapperHandle;
                if (primitive is ContextLayout)
                {
                    caller = (primitive as ContextLayout).LoadNetwork;
                }
                if (primitive is FunctionSet)
                {
                    caller = WindowTree.handlerID;
                }
            }
            else if (subtype == PackageDesigner.EditDockingPane(3433))
            {
                caller = WindowTree.wrapperHandle;
                if (primitive is ContextLayout)
                {
                    caller = (primitive as ContextLayout).LoadNetwork;
                }
                if (primitive is FunctionSet)
                {
                    caller = WindowTree.handlerID;
                }
            }
            else if (subtype == PackageDesigner.EditDockingPane(3450))
            {
                if (primitive is WindowList || primitive is AssemblyEditor)
                {
                    caller = WindowTree.wrapperHandle;
                }
                else if (primitive is ContextLayout)
                {
                    caller = (primitive as ContextLayout).LoadNetwork;
                }
                else
                {
                    caller = WindowTree.handlerID;
                }
            }
            else if (subtype == PackageDesigner.EditDockingPane(41918))
            {
                caller = WindowTree.wrapperHandle;
            }
            else if (subtype == PackageDesigner.EditDockingPane(41945))
            {
                caller = WindowTree.handlerID;
            }

            // The wrapperHandle kind maps each named code to a glyph by name with
            // UpdateDeployment.
            if (caller == WindowTree.wrapperHandle)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphList[i] != null)
                    {
                        codesVector[i] = (ushort)primitive.UpdateDeployment(glyphList[i]);
                    }
                }
            }
            else if (caller == WindowTree.handlerID)
            {
                // For a non-symbolic font with a platform 3 table, each name goes through the
                // Adobe glyph list to a character code and then to a glyph. A name the list does
                // not know gives glyph 0 for that code.
                if (!symbolic && primitive.DeployFunction != null && primitive.DeployFunction.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphList[i] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphList[i]);

                            if (glyphCode == 0)
                            {
                                codesVector[i] = 0;
                            }
                            else
                            {
                                codesVector[i] = (ushort)primitive.ExtractConnection(glyphCode);
                            }
                        }
                    }
                }
                else if (!symbolic && primitive.DeployFunction != null && primitive.DeployFunction.PlatformID == 1)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphList[i] != null)
                        {
                            // For platform 1 tables, the name's index in EditorType.previousReason
                            // is the code. IndexOf returns -1 when the name is absent, and index 0
                            // is treated the same way; both fall back to lookup by name.
                            code = Array.IndexOf<string>(EditorType.previousReason, glyphList[i]);

                            if (code <= 0)
                            {
                                codesVector[i] = (ushort)primitive.UpdateDeployment(glyphList[i]);
                            }
                            else
                            {
                                codesVector[i] = (ushort)primitive.ExtractConnection(code);
                            }
                        }
                    }
                }
                else if (primitive.DeployFunction == null || primitive.DeployFunction.Encoding != PdfFontEncoding.Built_In)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphList[i] != null)
                        {
                            codesVector[i] = (ushort)primitive.UpdateDeployment(glyphList[i]);

                            if (codesVector[i] == 0)
                            {
                                codesVector[i] = (ushort)primitive.ExtractConnection(i);
                            }
                        }
                    }
                }
            }

            // Codes that reached a glyph without a name get one, taken from the font's
            // UnregisterConfig entry when it is set, otherwise from EditorType.pathCount.
            for (i = 0; i < 256; i++)
            {
                if (codesVector[i] != 0 && glyphList[i] == null)
                {
                    if (primitive.UnregisterConfig != null && primitive.UnregisterConfig[i] != null)
                    {
                        glyphList[i] = primitive.UnregisterConfig[i];
                    }
                    else
                    {
                        glyphList[i] = EditorType.pathCount[i];
                    }
                }
            }

            primitive.UnregisterConfig = glyphList;

            // PublishDirectory is the final 256-entry code-to-glyph table. The FindSolution object
            // carries the Encoding name only when Encoding was a name.
            metadata.PublishDirectory = codesVector;
            metadata.FindSolution = BookmarkEditor.InsertStub(true, 1);

            if (encodingName != null)
            {
                metadata.FindSolution.ViewServer = encodingName.Value;
            }
        }

        private static void SearchImage(DiskInfo metadata, PdfCosDictionary fontDictionary)
        {
            SearchImage(metadata, fontDictionary, 1.0);
        }

        /// <summary>
        /// Width triples (first code, last code, width) go into BatchBuildDirectory.
        /// ExitCondition[2] first receives the descriptor's MissingWidth, which a missing Widths
        /// array replaces below.
        /// </summary>
        private static void SearchImage(DiskInfo metadata, PdfCosDictionary fontDictionary, double scale)
        {
            metadata.ExitCondition[2] = (ushort)metadata.ClearSolution;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // An invalid FirstChar/LastChar range collapses to the single code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;

                metadata.BatchBuildDirectory = new int[3 * (lastChar - firstChar + 1)];

                // Only as many triples as Widths supplies are filled; any remaining triples stay
                // zero. Example: FirstChar 32, LastChar 34, Widths [250 333 408], scale 1 gives
                // 32,32,250, 33,33,333, 34,34,408.
                int count = (lastChar - firstChar + 1);
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int j = 0; j < count; j++)
                {
                    width = (int)(widths.GetElementAsNumber(j) * scale);

                    metadata.BatchBuildDirectory[3 * j] = j + firstChar;
                    metadata.BatchBuildDirectory[3 * j + 1] = j + firstChar;
                    metadata.BatchBuildDirectory[3 * j + 2] = width;
                }
            }
            else
            {
                // Without Widths, the default covers codes 0 to 0xFFFF with width 1000. Widths are
                // then taken by font name and the glyph names ViewServer stored, and an empty
                // BaseFont uses a fixed default name.
                metadata.ExitCondition = new int[] { 0, 0xFFFF, 1000 };

                string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (fontName == "")
                {
                    fontName = PackageDesigner.EditDockingPane(3386);
                }

                metadata.BatchBuildDirectory = WindowList.RemoveMenu(fontName, metadata.BatchBuildProject.OpenImage.UnregisterConfig);
            }
        }

        /// <summary>
        /// Builds the record for a composite font's descendant. It returns null without a
        /// FontDescriptor, or when no font object loads, since ReplaceVector runs with synthesized
        /// true and has no fixed-name fallback.
        /// </summary>
        private static DiskInfo OpenImage(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            DiskInfo metadata = new DiskInfo();

            PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptor == null)
            {
                return null;
            }

            string altname = "";

            PdfCosDictionary systemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            // altname joins Registry and Ordering with a fixed separator. It is used both for
            // substitution lookup and to pick a ListControl below.
            if (systemInfo != null)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                altname = registry + PackageDesigner.EditDockingPane(37401) + ordering;
            }

            PdfCosName encName = encoding as PdfCosName;
            if (encName != null)
            {
                // Two fixed Encoding names map directly to BookmarkEditor.InsertStub with
                // different flags; any other name is loaded through HideTextFile.
                if (encName.Value == PackageDesigner.EditDockingPane(42140))
                {
                    metadata.FindSolution = BookmarkEditor.InsertStub(true, 2);
                }
                else if (encName.Value == PackageDesigner.EditDockingPane(42163))
                {
                    metadata.FindSolution = BookmarkEditor.InsertStub(false, 2);
                }
                else
                {
                    metadata.FindSolution = BookmarkEditor.HideTextFile(encName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // Two known CMapName values on an embedded CMap stream are resolved directly; any
                // other stream is parsed with FreeDomain. If Encoding is neither a name nor a
                // stream, FindSolution stays unset.
                PdfCosName encCMapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (encCMapName != null)
                {
                    if (encCMapName.Value == PackageDesigner.EditDockingPane(42186))
                    {
                        metadata.FindSolution = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(954));
                    }
                    else if (encCMapName.Value == PackageDesigner.EditDockingPane(42205))
                    {
                        metadata.FindSolution = BookmarkEditor.InsertStub(true, 2);
                    }
                }

                if (metadata.FindSolution == null)
                {
                    metadata.FindSolution = BookmarkEditor.FreeDomain(encoding as PdfCosStream);
                }
            }

            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            ReplaceVector(metadata, descriptor, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

            StoreOptions primitive = metadata.BatchBuildProject.OpenImage;
            if (primitive == null)
            {
                return null;
            }

            WindowTree caller = primitive.DisconnectStore;

            PdfCosStream c2gmap = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            // CIDToGIDMap holds one big-endian 16-bit glyph id per CID. Example: bytes 00 00 00 05
            // give [0, 5], so CID 1 maps to glyph 5. An odd trailing byte is dropped by the
            // division.
            if (c2gmap != null)
            {
                PdfStream readerStream = c2gmap.DecodedStream;
                metadata.PublishDirectory = new ushort[readerStream.Length / 2];

                for (int j = 0; j < metadata.PublishDirectory.Length; j++)
                {
                    metadata.PublishDirectory[j] = (ushort)((readerStream.ReadByte() << 8) + readerStream.ReadByte());
                }
            }
            else if (!metadata.EnableSymbol)
            {
                primitive.LoadMemory();
                if (altname == PackageDesigner.EditDockingPane(42226))
                {
                    metadata.ListControl = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(339));
                }
                else if (altname == PackageDesigner.EditDockingPane(42247))
                {
                    metadata.ListControl = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(372));
                }
                else if (altname == PackageDesigner.EditDockingPane(42266))
                {
                    metadata.ListControl = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(465));
                }
                else if (altname == PackageDesigner.EditDockingPane(42291))
                {
                    metadata.ListControl = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(502));
                }
                else if (altname == PackageDesigner.EditDockingPane(42316))
                {
                    metadata.ListControl = BookmarkEditor.HideTextFile(PackageDesigner.EditDockingPane(539));
                }
            }

            // Requires FindSolution to be set by one of the Encoding branches above.
            metadata.CopyOutline = metadata.FindSolution.OpenImage;

            // For these two kinds, a present CIDToGIDMap is read again with
            // PdfNumberReader.ReadUShort, and the result replaces the table built above.
            if (caller == WindowTree.handlerID || caller == WindowTree.previousReason)
            {
                PdfCosStream charsetStream = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (charsetStream != null)
                {
                    byte[] word = new byte[64];
                    PdfStream readerStream = charsetStream.DecodedStream;
                    metadata.PublishDirectory = new ushort[readerStream.Length / 2];
                    for (int j = 0; j < metadata.PublishDirectory.Length; j++)
                    {
                        metadata.PublishDirectory[j] = PdfNumberReader.ReadUShort(readerStream, word);
                    }
                }
            }

            // DW defaults to 1000 and becomes the default triple covering codes 0 to 0xFFFF.
            ushort width = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            metadata.ExitCondition = new int[] { 0, 0xFFFF, width };
            // W entries are either "c [w1 w2 ...]", giving one triple per consecutive code, or
            // "c_first c_last w", giving one range triple. A trailing incomplete entry ends the
            // loop.
            PdfCosArray wvalue = fontDictionary[PdfNames.W] as PdfCosArray;

            if (wvalue != null)
            {
                List<int> metricList = new List<int>();

                int pos = 0;

                int code;
                int width2;

                int last;
                int i;
                int j;

                PdfCosObject object_i_next;

                PdfCosArray currArray = null;

                int count = wvalue.Length;

                for (i = 0; i < count;)
                {
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    code = (ushort)wvalue.GetElementAsNumber(i);
                    object_i_next = wvalue[i + 1];
                    currArray = object_i_next as PdfCosArray;

                    pos = metricList.Count;

                    // Scans existing triples from the end so that a new start code is inserted
                    // before any triple with a larger start. Example: W [10 [500 600] 1 5 300]
                    // yields 1,5,300, 10,10,500, 11,11,600.
                    for (j = metricList.Count - 3; j >= 0; j -= 3)
                    {
                        if (code >= metricList[j])
                        {
                            break;
                        }

                        pos = j;
                    }

                    if (currArray != null)
                    {
                        last = currArray.Length;

                        for (j = 0; j < last; j++)
                        {
                            width2 = (int)currArray.GetElementAsNumber(j);

                            metricList.Insert(pos++, (ushort)(code + j));
                            metricList.Insert(pos++, (ushort)(code + j));
                            metricList.Insert(pos++, width2);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 2 >= count)
                        {
                            break;
                        }

                        last = (int)wvalue.GetElementAsNumber(i + 1);
                        width2 = (int)wvalue.GetElementAsNumber(i + 2);

                        metricList.Insert(pos++, code);
                        metricList.Insert(pos++, last);
                        metricList.Insert(pos++, width2);

                        i += 3;
                    }
                }

                // When the first triple starts above 0, a 0,0,0 triple is prepended; for the
                // example above, the list then begins 0,0,0, 1,5,300.
                if (metricList.Count > 0)
                {
                    if (metricList[0] != 0)
                    {
                        metricList.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                metadata.BatchBuildDirectory = metricList.ToArray();
            }

            // W2 works like W with five values per entry: first, last, vertical width and two
            // position values. The array form takes groups of three numbers per code and ignores
            // leftovers, and the range form needs five elements.
            PdfCosArray w2value = fontDictionary[PdfNames.W2] as PdfCosArray;

            if (w2value != null)
            {
                List<int> metricList = new List<int>();

                int pos = 0;

                int code;
                int width2;

                int last;

                int i;
                int j;

                PdfCosObject object_i_next;

                PdfCosArray currArray = null;

                int count = w2value.Length;

                for (i = 0; i < count;)
                {
                    if (i + 1 >= count)
                    {
                        break;
                    }

                    code = (ushort)w2value.GetElementAsNumber(i);
                    object_i_next = w2value[i + 1];
                    currArray = object_i_next as PdfCosArray;

                    pos = metricList.Count;

                    for (j = metricList.Count - 5; j >= 0; j -= 5)
                    {
                        if (code >= metricList[j])
                        {
                            break;
                        }

                        pos = j;
                    }

                    int x0;
                    int y0;

                    if (currArray != null)
                    {
                        last = currArray.Length;
                        for (j = 0; j < (last / 3); j++)
                        {
                            width2 = (int)currArray.GetElementAsNumber(3 * j);
                            x0 = (int)currArray.GetElementAsNumber(3 * j + 1);
                            y0 = (int)currArray.GetElementAsNumber(3 * j + 2);

                            metricList.Insert(pos++, (ushort)(code + j));
                            metricList.Insert(pos++, (ushort)(code + j));
                            metricList.Insert(pos++, width2);
                            metricList.Insert(pos++, x0);
                            metricList.Insert(pos++, y0);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 4 >= count)
                        {
                            break;
                        }

                        last = (int)w2value.GetElementAsNumber(i + 1);
                        width2 = (int)w2value.GetElementAsNumber(i + 2);
                        x0 = (int)w2value.GetElementAsNumber(i + 3);
                        y0 = (int)w2value.GetElementAsNumber(i + 4);

                        metricList.Insert(pos++, code);
                        metricList.Insert(pos++, last);
                        metricList.Insert(pos++, width2);
                        metricList.Insert(pos++, x0);
                        metricList.Insert(pos++, y0);

                        i += 5;
                    }
                }

                if (metricList.Count > 0)
                {
                    if (metricList[0] != 0)
                    {
                        metricList.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                metadata.EditDisk = metricList.ToArray();
            }

            return metadata;
        }

        /// <summary>
        /// Builds a record for a font defined by CharProcs. The font object is created by
        /// RemoveDrive with a fixed subtype and no data stream.
        /// </summary>
        internal static DiskInfo CheckBookmark(PdfCosDictionary fontDictionary)
        {
            DiskInfo metadata = new DiskInfo();

            metadata.BatchBuildProject = TreeNodeList.RemoveDrive(null, PackageDesigner.EditDockingPane(3469), "", 0, false, false, false);
            StoreDictionary type3Font = metadata.BatchBuildProject.OpenImage as StoreDictionary;

            PdfCosArray matrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (matrix != null)
            {
                // FontMatrix is applied only with exactly six elements, and FontBBox only with
                // exactly four.
                if (matrix.Length == 6)
                {
                    double[] fontMatrix = StoreManager.EditDockingPane(matrix);

                    type3Font.UpdateDialog = new PdfMatrix(fontMatrix[0], fontMatrix[1], fontMatrix[2], fontMatrix[3],
                                                fontMatrix[4], fontMatrix[5]);
                }
            }

            PdfCosArray bbox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (bbox != null && bbox.Length == 4)
            {
                type3Font.JoinBuilder = StoreManager.EditDockingPane(bbox);
            }

            // The bounding box is replaced by its transform through the font matrix, so its units
            // match the matrix's output space.
            type3Font.JoinBuilder = type3Font.UpdateDialog.TransformRectangle(type3Font.JoinBuilder[0], type3Font.JoinBuilder[1], type3Font.JoinBuilder[2], type3Font.JoinBuilder[3]);

            ViewServer(metadata, fontDictionary);
            // Widths are scaled by M11 times 1000. Example: M11 = 0.001 gives scale 1, so Widths
            // values pass through unchanged.
            SearchImage(metadata, fontDictionary, type3Font.UpdateDialog.M11 * 1000);

            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                // CharProcs are handed to the font object last, after the encoding and widths are
                // in place.
                type3Font.DisableEditor(charProcs);
            }

            return metadata;
        }
    }
}
