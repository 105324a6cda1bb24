/*
 * Builds MemoryConverter objects from PDF font dictionaries. InsertComponent handles simple fonts,
 * CleanContext handles composite fonts through their first DescendantFonts entry, and GenerateDisk
 * handles fonts described by FontMatrix, FontBBox and CharProcs. All three paths load descriptor
 * metrics and a font program through AttachForm or LoadPlugin, then CleanEditor builds a 256-entry
 * code table and glyph-name array, and EditEditor or AddFunction turn Widths, W and W2 into flat
 * range arrays. CleanEditor must run before EditEditor, because EditEditor's fallback reads the
 * names CleanEditor stores on the font. The PdfFontSubstitution passed in is shared across calls:
 * its AttachForm dictionary keeps the first converter loaded for each mapping key, and later fonts
 * reuse that converter's IncreaseTreeNode.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Services;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    
    /// <summary>
    /// Has no fields and every method is static, so each call builds and returns a new
    /// MemoryConverter. The only state carried from one call to the next lives in the
    /// PdfFontSubstitution cache.
    /// </summary>
    internal class OutlineStack
    {
        public OutlineStack() { }

        /// <summary>
        /// Returns null when no font program was obtained, so callers must handle a null result.
        /// Otherwise the converter gets its code table from CleanEditor and then its widths from
        /// EditEditor, in that order.
        /// </summary>
        internal static MemoryConverter InsertComponent(PdfCosDictionary versionEnabled, PdfFontSubstitution colorEnabled)
        {
            string BaseFont = versionEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
            string Subtype = versionEnabled.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when Encoding is absent or is not a dictionary, for example a name. It is only
            // passed on as LoadPlugin's last argument, which reaches
            // DeploymentLayout.ExitDirectory.
            bool NoEncodingDictionary = versionEnabled[PdfNames.Encoding] as PdfCosDictionary == null;

            MemoryConverter Result = new MemoryConverter();

            PdfCosDictionary FontDescriptor = versionEnabled[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (FontDescriptor != null)
            {
                // With a descriptor, metrics and the program come from it. rootValues is false
                // here, so AttachForm may still fall back to loading by name.
                AttachForm(Result, FontDescriptor, BaseFont, Subtype, false, colorEnabled);
            }
            else
            {
                // Without a descriptor the font is loaded by BaseFont alone. For the name from
                // ServerLayout.CleanContext(37511), the flag is forced true whatever Encoding
                // holds.
                if (BaseFont == ServerLayout.CleanContext(37511)) NoEncodingDictionary = true;

                LoadPlugin(Result, BaseFont, false, NoEncodingDictionary);
            }

            // A null AddFunction means nothing usable was loaded, even after AttachForm's last
            // fallback. The caller then receives null instead of a half-filled converter.
            if (Result.IncreaseTreeNode.AddFunction == null) 
            {   
                return null;
            }
            
            CleanEditor(Result, versionEnabled);
            EditEditor(Result, versionEnabled);

            return Result;
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used, and only when its Subtype equals the
        /// string from ServerLayout.CleanContext(41918) or the one from (41945). Any other shape
        /// returns null before anything is loaded.
        /// </summary>
        internal static MemoryConverter CleanContext(PdfCosDictionary versionEnabled, PdfFontSubstitution colorEnabled)
        {// compose Type 0 MemoryConverter
            
            PdfCosArray DescendantFonts = versionEnabled[PdfNames.DescendantFonts] as PdfCosArray;

            if (DescendantFonts == null || DescendantFonts.Length == 0) 
            {
                return null;
            }

            PdfCosDictionary Descendant = DescendantFonts[0] as PdfCosDictionary;

            if (Descendant == null)
            {               
                return null ;
            }

            string DescendantSubtype = Descendant.GetKeyValueAsString(PdfNames.Subtype, "");
            if (DescendantSubtype != ServerLayout.CleanContext(41918) && DescendantSubtype != ServerLayout.CleanContext(41945)) 
            {               
                return null;
            }

            // Encoding may be a name or a CMap stream, so it is kept as a plain PdfCosObject, and
            // AddFunction branches on its runtime type.
            PdfCosObject PEncoding = versionEnabled[PdfNames.Encoding];
            PdfCosStream ToUnicode = versionEnabled[PdfNames.ToUnicode] as PdfCosStream;

            string OriginalBaseFont = versionEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
            string DescendantBaseFont = Descendant.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The parent's BaseFont is written into the descendant dictionary in place, so the
            // document's object is changed. AddFunction then reads BaseFont from the descendant
            // and uses it as the substitution-cache key.
            if (OriginalBaseFont != DescendantBaseFont)
            {
                Descendant[PdfNames.BaseFont] = new PdfCosName(OriginalBaseFont);
            }

            return AddFunction(Descendant, PEncoding, ToUnicode, colorEnabled);
        }


        /// <summary>
        /// versionEnabled is filled in, colorEnabled is the FontDescriptor, firstMessage is the
        /// BaseFont, pathMap is the Subtype, rootValues is true for descendant fonts, and
        /// propStoreCache is the optional substitution table. Metrics are copied first, then
        /// exactly one branch of the chain chooses where the program comes from.
        /// </summary>
        private static void AttachForm(MemoryConverter versionEnabled, PdfCosDictionary colorEnabled, string firstMessage, string pathMap, bool rootValues, PdfFontSubstitution propStoreCache)
        {
            var FontName = firstMessage;

            // An empty BaseFont falls back to the descriptor's FontName for loading, but the cache
            // keys and the LoadPlugin call below still use the original firstMessage.
            if (FontName == "")
            {
                FontName = colorEnabled.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags is kept as an integer bit set. CleanEditor tests bit value 4 in it, and
            // LoadPlugin may overwrite it from the loaded font.
            versionEnabled.DeleteQueue = (int)colorEnabled.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
            versionEnabled.ShowAddin = colorEnabled.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            versionEnabled.DisableCommand = colorEnabled.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            versionEnabled.RebuildClient = colorEnabled.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            versionEnabled.DetachBuilder = colorEnabled.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            versionEnabled.SelectOptions = colorEnabled.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            versionEnabled.BatchBuildAssembly = colorEnabled.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
            
            PdfCosStream FontFile = colorEnabled[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream FontFile2 = colorEnabled[PdfNames.FontFile2] as PdfCosStream;

            PdfCosStream FontFile3 = colorEnabled[PdfNames.FontFile3] as PdfCosStream;

            PdfCosStream FontFile0;

            // FontFile wins over FontFile2, which wins over FontFile3. For example, a descriptor
            // holding only FontFile3 yields that stream.
            FontFile0 = FontFile != null ? FontFile : FontFile2 != null ? FontFile2 : FontFile3;

            // Starts true whenever an embedded stream exists. Every branch that takes a cached or
            // named font resets it to false, even when a stream was present, and CleanEditor and
            // AddFunction then treat the font as not embedded.
            versionEnabled.DisposeStream = FontFile0 != null;

            // Cache keys are tried in a fixed order. First the key from
            // ServerLayout.CleanContext(41972), then BaseFont plus the suffix from (42025), both
            // ahead of any embedded stream. After the stream come the bare BaseFont and then the
            // key from (42062).
            if (propStoreCache != null && propStoreCache.Mappings.ContainsKey(ServerLayout.CleanContext(41972))) 
            {   
                // The first font that needs this key loads the mapped stream and stores its own
                // converter under the key. Later fonts skip loading and only share that
                // converter's IncreaseTreeNode.
                if (!propStoreCache.AttachForm.ContainsKey(ServerLayout.CleanContext(41972))) 
                {
                    AddConnection(versionEnabled, FontName, pathMap, propStoreCache.Mappings[ServerLayout.CleanContext(41972)], false, rootValues);
                    propStoreCache.AttachForm[ServerLayout.CleanContext(41972)] = versionEnabled;
                }

                // Also runs right after a first load, where it simply reassigns this converter's
                // own node. DisposeStream is then cleared so the shared node is treated as not
                // embedded.
                versionEnabled.IncreaseTreeNode = propStoreCache.AttachForm[ServerLayout.CleanContext(41972)].IncreaseTreeNode; 
                versionEnabled.DisposeStream = false;
            }
            else if (propStoreCache != null && propStoreCache.Mappings.ContainsKey(firstMessage + ServerLayout.CleanContext(42025)))
            {                       
                if (!propStoreCache.AttachForm.ContainsKey(firstMessage + ServerLayout.CleanContext(42025)))
                {
                    AddConnection(versionEnabled, FontName, pathMap, propStoreCache.Mappings[firstMessage + ServerLayout.CleanContext(42025)], false, rootValues);

                    propStoreCache.AttachForm[firstMessage + ServerLayout.CleanContext(42025)] = versionEnabled; // store, do not reload
                }

                versionEnabled.IncreaseTreeNode = propStoreCache.AttachForm[firstMessage + ServerLayout.CleanContext(42025)].IncreaseTreeNode; 
                versionEnabled.DisposeStream = false;
            }
            else if (FontFile0 != null)
            {
                // This overload takes Subtype from the stream's own dictionary and passes true for
                // dispose, so DisposeStream stays true for embedded programs.
                AddConnection(versionEnabled, FontName, pathMap, FontFile0, rootValues);
            }
            else if (propStoreCache != null && propStoreCache.Mappings.ContainsKey(firstMessage))
            {                       
                if (!propStoreCache.AttachForm.ContainsKey(firstMessage))
                {
                    AddConnection(versionEnabled, FontName, pathMap, propStoreCache.Mappings[firstMessage], false, rootValues);

                    propStoreCache.AttachForm[firstMessage] = versionEnabled; // store result in cache, do not reload
                }

                versionEnabled.IncreaseTreeNode = propStoreCache.AttachForm[firstMessage].IncreaseTreeNode;  
                versionEnabled.DisposeStream = false;
            }
            else if (propStoreCache != null && propStoreCache.Mappings.ContainsKey(ServerLayout.CleanContext(42062)))
            {
                if (!propStoreCache.AttachForm.ContainsKey(ServerLayout.CleanContext(42062)))
                {
                    AddConnection(versionEnabled, FontName, pathMap, propStoreCache.Mappings[ServerLayout.CleanContext(42062)], false, rootValues);

                    propStoreCache.AttachForm[ServerLayout.CleanContext(42062)] = versionEnabled; // store result in cache, do not reload
                }

                versionEnabled.IncreaseTreeNode = propStoreCache.AttachForm[ServerLayout.CleanContext(42062)].IncreaseTreeNode;  
                versionEnabled.DisposeStream = false;
            }
            else if (!rootValues && EmulatorService.AddDrive(FontName) && pathMap != ServerLayout.CleanContext(3206))
            {
                // Reached only for non-descendant fonts that EmulatorService.AddDrive accepts by
                // FontName, and only when Subtype differs from the string from
                // ServerLayout.CleanContext(3206).
                LoadPlugin(versionEnabled, firstMessage, true, false);
            }
            else
            {
                // Everything else is loaded by BaseFont and Subtype through ListTreeNode, which
                // passes the descendant flag on to ExitDirectory.
                ListTreeNode(versionEnabled, firstMessage, pathMap, true, rootValues);
            }

            // Last resort for simple fonts: a font named by ServerLayout.CleanContext(42079) is
            // loaded instead. Descendant fonts get no fallback here, so AddFunction can reach its
            // null font check.
            if (versionEnabled.IncreaseTreeNode == null || versionEnabled.IncreaseTreeNode.AddFunction == null) 
            {
                if (!rootValues)
                {
                    LoadPlugin(versionEnabled, ServerLayout.CleanContext(42079), false, false);
                }
            }

        }

        /// <summary>
        /// Loads a program by name with no stream. When a font is found, its DisconnectPackage
        /// replaces the Flags copied from the descriptor, which changes the symbolic test in
        /// CleanEditor.
        /// </summary>
        private static void LoadPlugin(MemoryConverter versionEnabled, string colorEnabled, bool firstMessage, bool pathMap)
        {
            versionEnabled.DisposeStream = false;

            versionEnabled.IncreaseTreeNode = DeploymentLayout.ExitDirectory(null, "", colorEnabled, 0, true, false, pathMap);

            if (versionEnabled.IncreaseTreeNode.AddFunction != null)
            {
                versionEnabled.DeleteQueue = versionEnabled.IncreaseTreeNode.AddFunction.DisconnectPackage;
            }
        }

        /// <summary>
        /// Like LoadPlugin, but passes the Subtype and the descendant flag, and keeps DeleteQueue
        /// as copied from the descriptor.
        /// </summary>
        private static void ListTreeNode(MemoryConverter versionEnabled, string colorEnabled, string firstMessage, bool pathMap, bool rootValues)
        {
            versionEnabled.DisposeStream = false;
            versionEnabled.IncreaseTreeNode = DeploymentLayout.ExitDirectory(null, firstMessage, colorEnabled, 0, true, rootValues, false);
        }

        
        /// <summary>
        /// The stream dictionary's Subtype, when present, overrides the one passed in. The decoded
        /// data then goes to the Stream overload with dispose set to true.
        /// </summary>
        private static bool AddConnection(MemoryConverter versionEnabled, string colorEnabled, string firstMessage, PdfCosStream pathMap, bool rootValues)
        {
            firstMessage = ((PdfCosDictionary) pathMap).GetKeyValueAsString(PdfNames.Subtype, firstMessage);
            Stream SMap = pathMap.DecodedStream;
            return AddConnection(versionEnabled, colorEnabled, firstMessage, SMap, true, rootValues);
        }

        /// <summary>
        /// The stream position is saved and restored around ExitDirectory, so a substitution stream
        /// shared by later fonts is read again from the same offset. Returns whether a tree node
        /// was produced.
        /// </summary>
        private static bool AddConnection(MemoryConverter versionEnabled, string colorEnabled, string firstMessage, Stream pathMap, bool rootValues, bool propStoreCache)
        {
            long Position = pathMap.Position;
            versionEnabled.DisposeStream = rootValues;

            versionEnabled.IncreaseTreeNode = DeploymentLayout.ExitDirectory(pathMap, firstMessage, colorEnabled, 0, true, propStoreCache, false);
            pathMap.Position = Position;

            return versionEnabled.IncreaseTreeNode != null;
        }

        /// <summary>
        /// Fills CheckProject with 256 values, one per single-byte code, and stores the
        /// code-to-glyph-name array on font.DisposeProcess. Requires IncreaseTreeNode.AddFunction
        /// to be non-null; InsertComponent checks this before calling.
        /// </summary>
        private static void CleanEditor(MemoryConverter versionEnabled, PdfCosDictionary colorEnabled)
        {
            EmulatorEventArgs font = versionEnabled.IncreaseTreeNode.AddFunction;

            int i = 0;
            // Tests bit value 4 of DeleteQueue. For example, Flags 36 (32 + 4) counts as symbolic,
            // while 32 does not.
            bool symbolic = (versionEnabled.DeleteQueue & 4) == 4;

            // Defaults to the first encoding record. The loop below may replace it, and a later
            // matching record overrides an earlier one, so the last match in table order wins.
            OtfEncodingRecordTable cmapTable = null;
            if (font.ExtractRegistry != null)
            {
                if (font.ExtractRegistry.Length != 0)
                {
                    cmapTable = font.ExtractRegistry[0];
                }
            }

            // sMap starts as the font's own kind and picks the record preferences in the loop. The
            // Subtype checks further down may replace it.
            TextFileTree sMap = font.BuildProcess;

            if (font.ExtractRegistry != null)
            {
                for (i = 0; i < font.ExtractRegistry.Length; i++)
                {
                    OtfEncodingRecordTable record = font.ExtractRegistry[i];

                    // For the colorEnabled kind, a PlatformID 7 record or a (3,1) record is taken.
                    // For the default kind, (1,0) or (3,1) is taken, plus (3,0) when the font is
                    // symbolic.
                    if (sMap == TextFileTree.colorEnabled)
                    {
                        if (record.PlatformID == 7)
                        {
                            cmapTable = record;
                        }
                        else if (record.PlatformID == 3)
                        {
                            if (record.EncodingID == 1)
                            {
                                cmapTable = record;
                            }
                        }
                    }
                    else if (sMap == default(TextFileTree))
                    {
                        if (record.PlatformID == 1 && record.EncodingID == 0)
                        {
                            cmapTable = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            cmapTable = record;
                        }
                        else if (symbolic)
                        {
                            if (record.PlatformID == 3)
                            {
                                if (record.EncodingID == 0)
                                {
                                    cmapTable = record;
                                }
                            }
                        }
                    }
                }
            }

            // When nothing was chosen, ResolveServer keeps whatever the font already held.
            if (cmapTable != null)
            {
                font.ResolveServer = cmapTable;
            }

            int KeySpline = 0;

            // Both arrays are indexed by code 0–255. path holds glyph names and is null where a
            // code has none.
            ushort[] sytle = new ushort[256];
            string[] path = new string[256];

            PdfCosName DocumentHandler = colorEnabled[PdfNames.Encoding] as PdfCosName;

            // A name Encoding supplies the whole table. A dictionary starts from BaseEncoding, or
            // from the default table for fonts that are neither embedded nor symbolic, and then
            // applies Differences.
            if (DocumentHandler != null)
            {   // get encoding from name
                path = ProjectResolver.EditEditor(DocumentHandler.Value);
                
            }
            else
            {
                PdfCosDictionary Encoding = colorEnabled[PdfNames.Encoding] as PdfCosDictionary;

                if (Encoding != null)
                {
                    PdfCosName BaseEncoding = Encoding[PdfNames.BaseEncoding] as PdfCosName;

                    if (BaseEncoding != null)
                    {
                        path = ProjectResolver.EditEditor(BaseEncoding.Value);
                    }
                    else if (!versionEnabled.DisposeStream && !symbolic)
                    {
                        path = ProjectResolver.EditEditor(ServerLayout.CleanContext(37404)); // See PDF Reference 1.7 Table 119 , Encoding > BaseEncoding
                    }
                    
                    // Differences alternate numbers and names: a number sets the current code, and
                    // each name fills that code and moves on by one. For example, [65 /A /B 200
                    // /C] sets codes 65, 66 and 200. Names whose code falls outside the array are
                    // skipped.
                    PdfCosArray Differences = Encoding[PdfNames.Differences] as PdfCosArray;

                    if (Differences != null)
                    {
                        for (i = 0; i < Differences.Length; i++)
                        {
                            PdfCosNumber number = Differences[i] as PdfCosNumber;

                            if (number != null)
                            {
                                KeySpline = (int)number.Value;
                            }

                            PdfCosName name = Differences[i] as PdfCosName;

                            if (name != null && KeySpline >= 0 && KeySpline < path.Length)
                            {
                                if (name.Value.Length > 1) // if lone slash then skip
                                {
                                    // Value keeps its leading slash, so Substring(1) stores the
                                    // bare name. A skipped lone slash does not advance the code.
                                    path[KeySpline++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, four cases are tried in turn. An embedded font of
                    // the colorEnabled kind supplies its own DisposeProcess through
                    // ConditionAttribute; a non-embedded, non-symbolic font uses the default
                    // table; otherwise two QuoteToolbar values pick specific tables. If none
                    // applies, every entry of path stays null.
                    if (versionEnabled.DisposeStream && versionEnabled.IncreaseTreeNode.AddFunction.BuildProcess == TextFileTree.colorEnabled)
                    {
                        path = (versionEnabled.IncreaseTreeNode.AddFunction as ConditionAttribute).DisposeProcess;
                    }
                    else if (!versionEnabled.DisposeStream && !symbolic)
                    {
                        path = ProjectResolver.EditEditor(ServerLayout.CleanContext(37404));
                    }
                    else if (versionEnabled.IncreaseTreeNode.AddFunction.QuoteToolbar == ServerLayout.CleanContext(42102))
                    {
                        path = ProjectResolver.EditEditor(ServerLayout.CleanContext(3271));
                    }
                    else if (versionEnabled.IncreaseTreeNode.AddFunction.QuoteToolbar == ServerLayout.CleanContext(42115))
                    {
                        path = ProjectResolver.EditEditor(ServerLayout.CleanContext(37511));
                    }
                }
                
            }

            // The font now shares the same array reference as path, so later writes into path are
            // also seen through font.DisposeProcess.
            font.DisposeProcess = path;


            // Every code first gets ProcessAssistant(code), so a code not touched by the
            // name-based passes below keeps this value.
            for (i = 0; i < 256; i++)
            {
                sytle[i] = (ushort)font.ProcessAssistant(i);
            }
            
            // The PDF Subtype can override the cmap-derived kind in sMap. That kind decides which
            // of the name-lookup strategies below runs.
            string Subtype = colorEnabled.GetKeyValueAsString(PdfNames.Subtype, "");

            if (Subtype == ServerLayout.CleanContext(3176) || Subtype == ServerLayout.CleanContext(3189))
            {
                sMap = TextFileTree.colorEnabled;

                if (font is DiskStream)
                {
                    sMap = (font as DiskStream).FindAddin;
                }

                if (font is MethodFactory)
                {
                    sMap = TextFileTree.versionEnabled;
                }
            }
            else if (Subtype == ServerLayout.CleanContext(3206))
            {
                if (font is EmulatorService || font is NodeStack) 
                {
                    sMap = TextFileTree.colorEnabled;
                }
                else if (font is DiskStream) 
                {
                    sMap = (font as DiskStream).FindAddin;
                }
                else
                {
                    sMap = TextFileTree.versionEnabled;
                }
            }
            else if (Subtype == ServerLayout.CleanContext(41918))
            {
                sMap = TextFileTree.colorEnabled;
            }
            else if (Subtype == ServerLayout.CleanContext(41945))
            {
                sMap = TextFileTree.versionEnabled;
            }

            // For the colorEnabled kind, each named code is looked up by its glyph name through
            // AttachVector.
            if (sMap == TextFileTree.colorEnabled) 
            {
                for (i = 0; i < 256; i++)
                {
                    if (path[i] != null)
                    {
                        sytle[i] = (ushort) font.AttachVector(path[i]);
                    }
                }
            }

            else if (sMap == default(TextFileTree))
            {
                // For a non-symbolic font with a PlatformID 3 table, each name goes through the
                // Adobe Glyph List to a Unicode value, which is then mapped by ProcessAssistant. A
                // name the list does not know returns 0 and maps the code to 0.
                if (!symbolic && font.ResolveServer != null && font.ResolveServer.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if(path[i] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(path[i]);
                            if (glyphCode == 0)
                            {
                                sytle[i] = 0;
                            }
                            else
                            {
                                sytle[i] = (ushort)font.ProcessAssistant(glyphCode);
                            }
                        }      
                    }
                }
                else if (!symbolic && font.ResolveServer != null && font.ResolveServer.PlatformID == 1)
                {
                    // For a PlatformID 1 table, the name's index in ProjectResolver.firstMessage
                    // becomes the value passed to ProcessAssistant. Not found (-1) or index 0
                    // falls back to AttachVector by name.
                    for (i = 0; i < 256; i++)
                    {
                        if (path[i] != null)
                        {
                            KeySpline = Array.IndexOf(ProjectResolver.firstMessage, path[i]);
                                
                            if (KeySpline <= 0)
                            {
                                sytle[i] = (ushort) font.AttachVector(path[i]);
                            }
                            else
                            {
                                sytle[i] = (ushort)font.ProcessAssistant(KeySpline);
                            }
                        }
                    }
                }
                else if (font.ResolveServer == null || font.ResolveServer.Encoding != PdfFontEncoding.MacRoman)
                {  
                    // In the remaining case, unless the table's encoding is MacRoman, lookup by
                    // name comes first. A 0 result falls back to ProcessAssistant of the raw code,
                    // so an unknown name at code 65 keeps ProcessAssistant(65).
                    for (i = 0; i < 256; i++)
                    {
                       if (path[i] != null)
                       {
                            sytle[i] = (ushort)font.AttachVector(path[i]);

                            if(sytle[i] == 0)
                            {
                                sytle[i] = (ushort)font.ProcessAssistant(i);
                            }
                        }
                    }
                }
            }

            // A code that maps to a nonzero value but has no name gets one: from
            // font.DisposeProcess when it holds a name there, otherwise from
            // ProjectResolver.rootValues at the same code.
            for (i = 0; i < 256; i++)
            {
                if (sytle[i] != 0 && path[i] == null)
                {
                    if (font.DisposeProcess != null && font.DisposeProcess[i] != null)
                    {
                        path[i] = font.DisposeProcess[i];
                    }
                    else
                    {
                        path[i] = ProjectResolver.rootValues[i];
                    }
                }
            }
            font.DisposeProcess = path;

            versionEnabled.CheckProject = sytle;

            // SortStore comes from PageOptions.DeleteQueue(true, 1). When Encoding was a name,
            // that name is recorded on it.
            versionEnabled.SortStore = PageOptions.DeleteQueue(true, 1);

            if (DocumentHandler != null)
            {
                versionEnabled.SortStore.CleanEditor = DocumentHandler.Value;
            }
        }

        /// <summary>
        /// Uses a scale of 1.0, so Widths values are copied as they are, apart from truncation to
        /// int.
        /// </summary>
        private static void EditEditor(MemoryConverter versionEnabled, PdfCosDictionary colorEnabled)
        {
            EditEditor(versionEnabled, colorEnabled, 1.0);
        }

        /// <summary>
        /// Builds FindAction as flat triples (first code, last code, width), one triple per code
        /// starting at FirstChar, each width multiplied by firstMessage and truncated.
        /// ClearSelection must already hold at least three entries, because MissingWidth goes into
        /// index 2 first.
        /// </summary>
        private static void EditEditor(MemoryConverter versionEnabled, PdfCosDictionary colorEnabled, Double firstMessage)
        {
            versionEnabled.ClearSelection[2] = (ushort)versionEnabled.BatchBuildAssembly;

            PdfCosArray Widths = colorEnabled[PdfNames.Widths] as PdfCosArray;

            if (Widths != null)
            {
                int firstChar = (int)colorEnabled.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
                int lastChar = (int)colorEnabled.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
                
                // An out-of-range or reversed FirstChar/LastChar pair collapses to the single code
                // 0. For example, FirstChar 32 with LastChar 300 gives one triple, for code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int gcMap = 0;

                // Sized for the whole range even when Widths is shorter, so triples past
                // Widths.Length stay zero. For example, FirstChar 32, LastChar 34 and two widths
                // give [32,32,w0, 33,33,w1, 0,0,0].
                versionEnabled.FindAction = new int[3 * (lastChar - firstChar + 1)];

                int nameStore = lastChar - firstChar + 1;
                if (nameStore > Widths.Length)
                {
                    nameStore = Widths.Length;
                }

                for (int i = 0; i < nameStore; i++)
                {
                    gcMap = (int) (Widths.GetElementAsNumber(i) * firstMessage);

                        versionEnabled.FindAction[3 * (i)] = i + firstChar;
                        versionEnabled.FindAction[3 * (i) + 1] = i + firstChar;
                        versionEnabled.FindAction[3 * (i) + 2] = gcMap;
                }
            }
            else
            {
                // Without Widths, the default triple covers codes 0–65535 at width 1000 and
                // replaces the MissingWidth set above. The table then comes from
                // EmulatorService.ExitConnection by BaseFont, using the glyph names CleanEditor
                // stored.
                versionEnabled.ClearSelection = new int[] { 0, 65535, 1000 };

                string BaseFont = colorEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");

                if (BaseFont == "")
                {
                    BaseFont = ServerLayout.CleanContext(3142);
                }

                versionEnabled.FindAction = EmulatorService.ExitConnection(BaseFont, versionEnabled.IncreaseTreeNode.AddFunction.DisposeProcess);
            }
        }

        // Type 0 font glyph widths

        private static MemoryConverter AddFunction(PdfCosDictionary versionEnabled, PdfCosObject colorEnabled, PdfCosStream firstMessage, PdfFontSubstitution pathMap)
        {
            // Builds the converter for a descendant font. It picks SortStore from the parent
            // Encoding, loads the program through AttachForm with rootValues true, reads
            // CIDToGIDMap into CheckProject, and turns W and W2 into range arrays sorted by start
            // code. Returns null when there is no FontDescriptor or no font program.
            MemoryConverter Result = new MemoryConverter();
            
            PdfCosDictionary propStoreCache = versionEnabled[PdfNames.FontDescriptor] as PdfCosDictionary;
            
            if (propStoreCache == null)
            {   
                return null;
            }

            string receiveCache = "";

            PdfCosDictionary rootValues = versionEnabled[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (rootValues != null)
            {
                string transformParamList = rootValues.GetKeyValueAsString(PdfNames.Registry, "");
                string sitePageProcess = rootValues.GetKeyValueAsString(PdfNames.Ordering, "");

                // Registry and Ordering are joined by the separator from
                // ServerLayout.CleanContext(37401). The joined key later picks DeployAddin.
                receiveCache = transformParamList + ServerLayout.CleanContext(37401) + sitePageProcess;
            }

            PdfCosName Name = colorEnabled as PdfCosName;

            // A name Encoding is matched against two special names, which give DeleteQueue(true,
            // 2) or DeleteQueue(false, 2). Any other name is resolved through
            // PageOptions.SelectOptions.
            if (Name != null)
            {
                if (Name.Value == ServerLayout.CleanContext(42140))
                {
                    Result.SortStore = PageOptions.DeleteQueue(true, 2);
                }
                else if (Name.Value == ServerLayout.CleanContext(42163))
                {
                    Result.SortStore = PageOptions.DeleteQueue(false, 2);
                }
                else
                {
                    Result.SortStore = PageOptions.SelectOptions(Name.Value);
                }
            }
            else if (colorEnabled is PdfCosStream)
            {
                // A CMap stream is first checked by its CMapName against two known names. When
                // neither matches, the stream itself is parsed through PageOptions.ShowAddin.
                PdfCosName Name2 = ((PdfCosDictionary)(colorEnabled as PdfCosStream))[PdfNames.CMapName] as PdfCosName;

                if (Name2 != null)
                {
                    if (Name2.Value == ServerLayout.CleanContext(42186))
                    {
                        Result.SortStore = PageOptions.SelectOptions(ServerLayout.CleanContext(759)); 
                    }
                    else if (Name2.Value == ServerLayout.CleanContext(42205))  
                    {
                        Result.SortStore = PageOptions.DeleteQueue(true, 2);
                    }
                }

                if (Result.SortStore == null)
                {
                    Result.SortStore = PageOptions.ShowAddin(colorEnabled as PdfCosStream);
                }
            }
            
            string Subtype = versionEnabled.GetKeyValueAsString(PdfNames.Subtype, "");
            // Passing true sends a font with no cache entry or stream to ListTreeNode instead of
            // LoadPlugin, and skips AttachForm's final fallback load.
            AttachForm(Result, propStoreCache, versionEnabled.GetKeyValueAsString(PdfNames.BaseFont, ""), Subtype, true, pathMap);

            EmulatorEventArgs font = Result.IncreaseTreeNode.AddFunction;

            if (font == null) 
            {
                return null;
            }

            TextFileTree SubstMap = font.BuildProcess;

            PdfCosStream CIDToGIDMap = versionEnabled[PdfNames.CIDToGIDMap] as PdfCosStream;
            // The CIDToGIDMap stream is read as big-endian 16-bit values, one per CID. For
            // example, bytes 00 03 01 00 give [3, 256]. An odd trailing byte is ignored.
            if (CIDToGIDMap != null)
            {
                Stream KMap = CIDToGIDMap.DecodedStream;
                Result.CheckProject = new ushort[KMap.Length/2];
                
                for (int i = 0; i < Result.CheckProject.Length; ++i)
                {
                    Result.CheckProject[i] = (ushort)((KMap.ReadByte() << 8) + KMap.ReadByte());
                }
            }
            else if (!Result.DisposeStream)
            {
                // Without a map and without an embedded stream, CloseTextFile is called on the
                // font. The Registry-Ordering key then chooses one of five fixed DeployAddin
                // tables; an unknown key leaves DeployAddin unset.
                font.CloseTextFile();

                if (receiveCache == ServerLayout.CleanContext(42226))
                {
                    Result.DeployAddin = PageOptions.SelectOptions(ServerLayout.CleanContext(339));
                }
                else if (receiveCache == ServerLayout.CleanContext(42247))
                {
                    Result.DeployAddin = PageOptions.SelectOptions(ServerLayout.CleanContext(372));
                }
                else if (receiveCache == ServerLayout.CleanContext(42266))
                {
                    Result.DeployAddin = PageOptions.SelectOptions(ServerLayout.CleanContext(403));
                }
                else if (receiveCache == ServerLayout.CleanContext(42291))
                {
                    Result.DeployAddin = PageOptions.SelectOptions(ServerLayout.CleanContext(440));
                }
                else if (receiveCache == ServerLayout.CleanContext(42316))
                {
                    Result.DeployAddin = PageOptions.SelectOptions(ServerLayout.CleanContext(477));
                }
            }

            // Reads SortStore.AddFunction, so one of the Encoding branches above must have set
            // SortStore.
            Result.CloneRegistry = Result.SortStore.AddFunction;

            // For the default and firstMessage kinds, the CIDToGIDMap stream is read again through
            // PdfNumberReader.ReadUShort, replacing the table built above. With no map, a node
            // whose GenerateDisk flag is set is rejected with NotSupportedException.
            if (SubstMap == default(TextFileTree) || SubstMap == TextFileTree.firstMessage)
            {
                PdfCosStream CidSet = versionEnabled[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (CidSet != null)
                {
                    byte[] ReadShortBuffer = new byte[64];

                    Stream filter = CidSet.DecodedStream;
                    Result.CheckProject = new ushort[filter.Length / 2];
                    for (int i = 0; i < Result.CheckProject.Length; ++i)
                    {
                        Result.CheckProject[i] = PdfNumberReader.ReadUShort(filter, ReadShortBuffer);
                    }
                }
                else if (Result.IncreaseTreeNode.GenerateDisk)
                {
                    throw new NotSupportedException();
                }
            }

            // get widths from W array; if absent then use DW entry (default ), aka missing, width
            ushort KeySpline1 = (ushort)versionEnabled.GetKeyValueAsNumber(PdfNames.DW, 1000.0);

            // The DW default (1000 when absent) is truncated to ushort and covers every code
            // 0–65535 where W gives no range.
            Result.ClearSelection = new int[] { 0, 65535, KeySpline1 };

            int gcmap;

                PdfCosArray W1 = versionEnabled[PdfNames.W] as PdfCosArray;
                if (W1 != null)
                {
                    int KeySpline;
                    int gcMap;
                    int codeMap;
                    int j;
                    int i;

                    PdfCosArray ValueArray1 = null;

                    List<int> list = new List<int>(); // W is not sorted -- use list to insert wx values to keep linear search for wx in render widths method

                    int KeySpline4 = 0;

                    int items = W1.Length;
                    // W uses two forms, c [w0 w1 …] and cfirst clast w, and both become triples in
                    // list. The backward scan places each new entry before the first triple with a
                    // larger start code. For example, W = [10 [500 600] 1 5 250] gives 0,0,0,
                    // 1,5,250, 10,10,500, 11,11,600 once the zero triple is added.
                    for (i = 0; i + 1 < items;)
                    {
                        // The start code passes through ushort, so it wraps into 0–65535; for
                        // example, 70000 becomes 4464.
                        KeySpline = (ushort)W1.GetElementAsNumber(i);
                        ValueArray1 = W1[i + 1] as PdfCosArray;

                        KeySpline4 = list.Count;
                        for (j = list.Count-3; j >= 0; j -= 3) // start from high range and search backwards
                        {
                            if (KeySpline >= list[j])
                            {
                                break;
                            }

                            KeySpline4 = j;
                        }

                        if (ValueArray1 != null) // c [w0 w1 ...]
                        {
                            gcmap = ValueArray1.Length;
                            for (j = 0; j < gcmap; ++j)
                            {
                                codeMap = (int)ValueArray1.GetElementAsNumber(j);
                                // Each width in the array form becomes its own single-code triple,
                                // with the code also wrapped through ushort.
                                list.Insert(KeySpline4++, (ushort)(KeySpline+j));
                                list.Insert(KeySpline4++, (ushort)(KeySpline+j)); 
                                list.Insert(KeySpline4++, codeMap);
                            }
                        
                            i += 2;
                        }
                        else // cfirst clast width
                        {
                            // A trailing cfirst clast with no width ends parsing. The loop
                            // condition already drops a lone final number.
                            if (i + 2 >= items)
                            {
                                break;
                            }

                            gcMap = (int)W1.GetElementAsNumber(i+1);
                            codeMap = (int)W1.GetElementAsNumber(i+2);
                            list.Insert(KeySpline4++, KeySpline);
                            list.Insert(KeySpline4++, gcMap);
                            list.Insert(KeySpline4++, codeMap);
                            i += 3;
                        }
                    }

                    if (list.Count > 0) // Add [0, 0, 0] entry if first entry does not start at 0
                    {
                        if (list[0] != 0)
                        {
                            list.InsertRange(0, new int[3]);
                        }
                    }

                    Result.FindAction = list.ToArray();
                }

                PdfCosArray W2 = versionEnabled[PdfNames.W2] as PdfCosArray;
                if (W2 != null)
                {
                    int m;
                    int h;
                    int w2;
                    int vx;
                    int vy;
                    int GCMap;
                    int count;
                    int i;
                    int j;

                    PdfCosArray ValueArray2 = null;

                    List<int> List = new List<int>(); // W2 is not sorted -- use list to insert values in order

                    int KeySpline5 = 0;

                    int items = W2.Length;
                    // W2 is parsed the same way into five-value groups ordered by start code. The
                    // array form reads three values per code and ignores any remainder; for
                    // example, 20 [-1000 500 880] gives 20,20,-1000,500,880.
                    for (i = 0; i + 1 < items;)
                    {
                        m = (ushort)W2.GetElementAsNumber(i);
                        ValueArray2 = W2[i + 1] as PdfCosArray;

                        KeySpline5 = List.Count;
                        for (j = List.Count - 5; j >= 0; j -= 5) // start from high range and search backwards
                        {
                            if (m >= List[j])
                            {
                                break;
                            }

                            KeySpline5 = j;
                        }

                        if (ValueArray2 != null) // c [w0 vx vy w1 vx vy ...]
                        {
                            count = ValueArray2.Length / 3;
                            for (j = 0; j < count; ++j)
                            {
                                h = (int)ValueArray2.GetElementAsNumber(3 * j);
                                w2 = (int)ValueArray2.GetElementAsNumber(3 * j + 1);
                                vy = (int)ValueArray2.GetElementAsNumber(3 * j + 2);
                                List.Insert(KeySpline5++, (ushort)(m + j));
                                List.Insert(KeySpline5++, (ushort)(m + j)); 
                                List.Insert(KeySpline5++, h);
                                List.Insert(KeySpline5++, w2);
                                List.Insert(KeySpline5++, vy);
                            }

                            i += 2;
                        }
                        else // cfirst clast w1 vx vy
                        {
                            // The range form needs four elements after i, and a shorter tail ends
                            // parsing. For example, 5 10 -1000 500 880 gives 5,10,-1000,500,880.
                            if (i + 4 >= items)
                            {
                                break;
                            }

                            GCMap = (int)W2.GetElementAsNumber(i+1);
                            h = (int)W2.GetElementAsNumber(i+2);
                            w2 = (int)W2.GetElementAsNumber(i+3);
                            vx = (int)W2.GetElementAsNumber(i+4);
                            List.Insert(KeySpline5++, m);
                            List.Insert(KeySpline5++, GCMap);
                            List.Insert(KeySpline5++, h);
                            List.Insert(KeySpline5++, w2);
                            List.Insert(KeySpline5++, vx);
                            i += 5;
                        }
                    }

                    if (List.Count > 0) // Add [0, 0, 0, 0, 0] entry if first entry does not start at 0
                    {
                        if (List[0] != 0)
                        {
                            List.InsertRange(0, new int[5]);
                        }
                    }

                    // ExitCondition is only assigned here, so it stays unset when W2 is absent.
                    Result.ExitCondition = List.ToArray();
                }

                return Result;
        }

        /// <summary>
        /// The tree node comes from ExitDirectory using the name from
        /// ServerLayout.CleanContext(3225) and no stream. Its AddFunction is used as a RegistryTree
        /// throughout.
        /// </summary>
        internal static MemoryConverter GenerateDisk(PdfCosDictionary versionEnabled)
        {
            MemoryConverter Result = new MemoryConverter();

            Result.IncreaseTreeNode = DeploymentLayout.ExitDirectory(null, ServerLayout.CleanContext(3225), "", 0, false, false, false);
            RegistryTree FontProgram = Result.IncreaseTreeNode.AddFunction as RegistryTree;


            PdfCosArray PdfFontMatrix = versionEnabled[PdfNames.FontMatrix] as PdfCosArray;

            if (PdfFontMatrix != null)
            {
                if (PdfFontMatrix.Length == 6)
                {
                    // Only a six-element FontMatrix replaces OpenMenu, and only a four-element
                    // FontBBox replaces OrderStub. Otherwise the values already on FontProgram are
                    // kept.
                    double[] Matrix = BuilderTree.CleanContext(PdfFontMatrix);
                
                    FontProgram.OpenMenu = new PdfMatrix(Matrix[0], Matrix[1], Matrix[2], Matrix[3], Matrix[4], Matrix[5]);
                }
            }
                
            PdfCosArray FontBBox = versionEnabled[PdfNames.FontBBox] as PdfCosArray;
            if (FontBBox != null)
            {
                if (FontBBox.Length == 4)
                {
                    FontProgram.OrderStub = BuilderTree.CleanContext(FontBBox);
                }
            }
                
            // Runs whether or not FontBBox was present, so any existing OrderStub is mapped
            // through OpenMenu as well.
            FontProgram.OrderStub = FontProgram.OpenMenu.TransformRectangle(FontProgram.OrderStub[0], FontProgram.OrderStub[1], FontProgram.OrderStub[2], FontProgram.OrderStub[3]);


            // CleanEditor runs before EditEditor, so EditEditor's fallback can read the glyph
            // names it stores.
            CleanEditor(Result, versionEnabled);

            // Widths are scaled by M11 × 1000. For example, an M11 of 0.001 gives a scale of 1.0,
            // while 0.002 turns a width of 500 into 1000.
            EditEditor(Result, versionEnabled, FontProgram.OpenMenu.M11 * 1000.0);

            PdfCosDictionary CharProcs = versionEnabled[PdfNames.CharProcs] as PdfCosDictionary;
            if (CharProcs != null)
            {
                // CharProcs are handed to the program only after the code table and widths are
                // set.
                FontProgram.CleanDevice(CharProcs);
            }
            
            return Result;
        }
        
    }
}
