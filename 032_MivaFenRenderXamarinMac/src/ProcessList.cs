/*
 * Turns PDF font dictionaries into ViewAttribute objects that the renderer can draw with. Simple
 * fonts enter through ReplaceSelection, Type0 composite fonts through RegisterOutline, and Type3
 * fonts through DeleteProcess. The first two share PrintTextFile, which copies the font
 * descriptor's metrics and picks the font program: a substitution mapping, the embedded stream, or
 * a system font loaded through MenuService.ListTemplate. Simple and Type3 fonts then go through
 * RemoveEditor, which builds the 256-entry table from character code to glyph index, and
 * ReplaceDockingPane, which builds width triples. Composite fonts get their CMap, CID-to-glyph map
 * and W/W2 metrics in OrderBuilder. The substitution object's OpenDrive dictionary is shared
 * across calls, so one loaded program can serve every font that maps to the same key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Services;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Stateless helpers; the only state shared between calls is the PdfFontSubstitution passed in
    /// by callers.
    /// </summary>
    internal class ProcessList
    {

        /// <summary>
        /// Builds a simple (non-composite) font. The order is fixed: load the program, return null
        /// if no program was found, then build the code-to-glyph table, then the widths, because
        /// both later steps read font.SplitToolbar.DeleteProcess.
        /// </summary>
        internal static ViewAttribute ReplaceSelection(PdfCosDictionary fontDictionary, MivaFen.Rendering.PdfFontSubstitution substitution)
        {

            string cmap = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // True whenever Encoding is a name or is missing. Only a dictionary encoding counts as
            // non-symbolic here, and this value is used only on the path with no descriptor.
            bool symbolicEncoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            ViewAttribute font = new ViewAttribute();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                // Passing false for isCompositeFont lets PrintTextFile fall back to Arial when
                // nothing else loads.
                ProcessList.PrintTextFile(font, fontDescriptor, cmap, subtype, false, substitution);
            }
            else
            {
                // With no descriptor, the font is loaded by BaseFont name alone, and the name
                // "Zapf Dingbats" is always loaded as symbolic.
                if (cmap == "Zapf Dingbats")
                {
                    symbolicEncoding = true;
                }

                ProcessList.OpenDrive(font, cmap, false, symbolicEncoding);
            }

            // If neither the chosen program nor the Arial fallback produced a program, the caller
            // gets null instead of a half-built font.
            if (font.SplitToolbar.DeleteProcess == null)
            {
                return null;
            }


            ProcessList.RemoveEditor(font, fontDictionary);
            ProcessList.ReplaceDockingPane(font, fontDictionary);

            return font;
        }



        /// <summary>
        /// Builds a Type0 font from its first descendant CIDFont and returns null when that
        /// descendant is missing, is not a dictionary, or is not CIDFontType0 or CIDFontType2.
        /// </summary>
        internal static ViewAttribute RegisterOutline(PdfCosDictionary fontDictionary, MivaFen.Rendering.PdfFontSubstitution substitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            // Only element 0 of DescendantFonts is read; any other entries are ignored.
            PdfCosDictionary cidFont = descendantFonts[0] as PdfCosDictionary;

            if (cidFont == null)
            {
                return null;
            }

            string cidFontSubtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if (!(cidFontSubtype == "CIDFontType0" || cidFontSubtype == "CIDFontType2"))
            {
                return null;
            }

            // Encoding may be a name or a CMap stream; OrderBuilder tells the two apart by type.
            PdfCosObject cmap = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string type0BaseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidFontBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // This writes the Type0 BaseFont into the descendant dictionary itself. The change
            // stays in the document object after this call and decides the name that PrintTextFile
            // uses for substitution lookups.
            if (type0BaseFont != cidFontBaseFont)
            {
                cidFont[PdfNames.BaseFont] = new PdfCosName(type0BaseFont);
            }

            return ProcessList.OrderBuilder(cidFont, cmap, toUnicode, substitution);
        }


        /// <summary>
        /// Fills the font's metrics from the descriptor, then chooses the font program by a fixed
        /// priority: the "$$SYSTEM-FORT-$$" mapping, then the font name plus the
        /// FunctionLayout.RegisterOutline(42025) suffix mapping, then the embedded FontFile,
        /// FontFile2 or FontFile3, then the plain name mapping, then the "$$DEFAULT-FORT-$$"
        /// mapping, then a system font by name. Metrics that are missing read as 0.
        /// </summary>
        private static void PrintTextFile(ViewAttribute font, PdfCosDictionary fontDescriptor, string fontName, string subtype, bool isCompositeFont, MivaFen.Rendering.PdfFontSubstitution substitution)
        {
            string originalFontName = fontName;

            // The name used to load the program falls back to the descriptor's FontName when the
            // caller has no BaseFont. Substitution keys always use the fontName argument as given.
            if (originalFontName == "")
            {
                originalFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // The Flags bits are stored as an int; RemoveEditor later tests the bit with value 4
            // to decide symbolic handling.
            font.DisableMethod = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.BatchBuildDatabase = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.TestCondition = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.PrintMemory = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.ReduceMemory = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.OpenDatabase = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            font.ToggleTreeNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // When a descriptor carries more than one font file, FontFile wins over FontFile2, and
            // FontFile2 wins over FontFile3.
            PdfCosStream embeddedFile = fontFile1 != null ? fontFile1 : (fontFile2 != null ? fontFile2 : fontFile3);

            // At first this records whether an embedded program exists. Every substitution branch
            // below resets it to false, so it ends up meaning that the program in use came from
            // the PDF.
            font.AddDockingPane = embeddedFile != null;

            // substitution.OpenDrive works as a cache keyed by mapping key. The first font that
            // uses a key parses the mapped stream and stores itself there. Later fonts only copy
            // that entry's SplitToolbar, so one key is parsed only once per substitution object.
            if (substitution != null && substitution.Mappings.ContainsKey("$$SYSTEM-FORT-$$"))
            {
                if (!substitution.OpenDrive.ContainsKey("$$SYSTEM-FORT-$$"))
                {
                    // The mapped stream counts as not embedded (false). RebuildRegistry restores
                    // the stream's position, so the same stream can be parsed again.
                    bool res = RebuildRegistry(font, originalFontName, subtype, substitution.Mappings["$$SYSTEM-FORT-$$"], false, isCompositeFont);
                    substitution.OpenDrive["$$SYSTEM-FORT-$$"] = font;
                }

                font.SplitToolbar = substitution.OpenDrive["$$SYSTEM-FORT-$$"].SplitToolbar;
                font.AddDockingPane = false;
            }
            else if (substitution != null && substitution.Mappings.ContainsKey(fontName + FunctionLayout.RegisterOutline(42025)))
            {
                // The same cache pattern, keyed by the font name followed by the
                // FunctionLayout.RegisterOutline(42025) suffix. This key is checked before the
                // embedded program, so a match here replaces the embedded font.
                if (!substitution.OpenDrive.ContainsKey(fontName + FunctionLayout.RegisterOutline(42025)))
                {
                    bool res = RebuildRegistry(font, originalFontName, subtype, substitution.Mappings[fontName + FunctionLayout.RegisterOutline(42025)], false, isCompositeFont);
                    substitution.OpenDrive[fontName + FunctionLayout.RegisterOutline(42025)] = font;
                }

                font.SplitToolbar = substitution.OpenDrive[fontName + FunctionLayout.RegisterOutline(42025)].SplitToolbar;
                font.AddDockingPane = false;
            }
            else if (embeddedFile != null)
            {
                // The embedded program is used only when neither of the two higher-priority
                // mappings matched.
                bool res = RebuildRegistry(font, originalFontName, subtype, embeddedFile, isCompositeFont);
            }
            else if (substitution != null && substitution.Mappings.ContainsKey(fontName))
            {
                // A mapping for the exact font name is checked only when the font has no embedded
                // program.
                if (!substitution.OpenDrive.ContainsKey(fontName))
                {
                    bool res = RebuildRegistry(font, originalFontName, subtype, substitution.Mappings[fontName], false, isCompositeFont);
                    substitution.OpenDrive[fontName] = font;
                }

                font.SplitToolbar = substitution.OpenDrive[fontName].SplitToolbar;
                font.AddDockingPane = false;
            }
            else if (substitution != null && substitution.Mappings.ContainsKey("$$DEFAULT-FORT-$$"))
            {
                // The catch-all default mapping applies to every font that has no embedded program
                // and no more specific mapping.
                if (!substitution.OpenDrive.ContainsKey("$$DEFAULT-FORT-$$"))
                {
                    bool res = RebuildRegistry(font, originalFontName, subtype, substitution.Mappings["$$DEFAULT-FORT-$$"], false, isCompositeFont);
                    substitution.OpenDrive["$$DEFAULT-FORT-$$"] = font;
                }

                font.SplitToolbar = substitution.OpenDrive["$$DEFAULT-FORT-$$"].SplitToolbar;
                font.AddDockingPane = false;
            }
            else if (isCompositeFont == false && EditorAttribute.ConnectForm(originalFontName) == true && subtype != "TrueType")
            {
                // For a simple, non-TrueType font whose name EditorAttribute.ConnectForm accepts,
                // the program is loaded through the system-font path with a non-symbolic encoding.
                OpenDrive(font, fontName, true, false);
            }
            else
            {
                // Every other case, composite fonts included, loads by name and subtype through
                // PrintBookmark.
                PrintBookmark(font, fontName, subtype, true, isCompositeFont);
            }

            // Only simple fonts fall back to Arial. A composite font with no program is left as
            // is, and OrderBuilder then returns null for it.
            if (font.SplitToolbar == null || font.SplitToolbar.DeleteProcess == null)
            {
                if (isCompositeFont == false)
                {
                    OpenDrive(font, "Arial", false, false);
                }
            }
        }


        /// <summary>
        /// Loads a system font by name only: the stream is null and the subtype is empty. The
        /// program's UpdateFunction then replaces DisableMethod, so any descriptor Flags value
        /// copied earlier is overwritten and RemoveEditor's symbolic test reads the new value.
        /// </summary>
        private static void OpenDrive(ViewAttribute font, string fontName, bool isSubstitute, bool symbolicEncoding)
        {
            font.AddDockingPane = false;

            font.SplitToolbar = MenuService.ListTemplate(null, "", fontName, 0, true, false, symbolicEncoding);

            if (font.SplitToolbar.DeleteProcess != null)
            {
                font.DisableMethod = font.SplitToolbar.DeleteProcess.UpdateFunction;
            }
        }


        /// <summary>
        /// Like OpenDrive, but it passes the PDF subtype and the composite flag to ListTemplate and
        /// leaves DisableMethod alone.
        /// </summary>
        private static void PrintBookmark(ViewAttribute font, string fontName, string subtype, bool isSubstitute, bool isCompositeFont)
        {
            font.AddDockingPane = false;
            font.SplitToolbar = MenuService.ListTemplate(null, subtype, fontName, 0, true, isCompositeFont, false);

        }



        /// <summary>
        /// A Subtype in the font-file stream's own dictionary takes precedence over the font
        /// dictionary's subtype; without one, the caller's subtype is kept. Loads from this
        /// overload are always marked as embedded.
        /// </summary>
        private static bool RebuildRegistry(ViewAttribute font, string fontName, string subtype, PdfCosStream fontFile, bool isCompositeFont)
        {
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);

            System.IO.Stream stream = fontFile.DecodedStream;

            return RebuildRegistry(font, fontName, subtype, stream, true, isCompositeFont);
        }

        /// <summary>
        /// Parses a font program from a stream and sets whether it counts as embedded. The return
        /// value is true when ListTemplate produced a SplitToolbar.
        /// </summary>
        private static bool RebuildRegistry(ViewAttribute font, string fontName, string subtype, System.IO.Stream fontStream, bool isEmbedded, bool isCompositeFont)
        {
            // The position is saved before parsing and restored after it, so a shared substitution
            // stream can be read from the same point by the next font that uses it.
            long savedPosition = fontStream.Position;

            font.AddDockingPane = isEmbedded;

            font.SplitToolbar = MenuService.ListTemplate(fontStream, subtype, fontName, 0, true, isCompositeFont, false);

            fontStream.Position = savedPosition;

            return font.SplitToolbar != null;
        }


        /// <summary>
        /// Builds font.GenerateBuilder, a 256-entry table mapping each character code to a glyph
        /// index. It picks a cmap subtable from the program, works out a glyph name for each code
        /// from the PDF Encoding, then chooses a lookup strategy from the font subtype and the
        /// program type. Its precondition is that font.SplitToolbar.DeleteProcess is not null.
        /// </summary>
        private static void RemoveEditor(ViewAttribute font, PdfCosDictionary fontDictionary)
        {
            TemplateTree baseFont = font.SplitToolbar.DeleteProcess;
            int n = 0;

            // Tests the descriptor Flags bit with value 4, which the PDF specification defines as
            // the Symbolic flag. When OpenDrive ran, this holds whatever UpdateFunction returned.
            bool symbolicEncoding = (font.DisableMethod & 4) == 4;

            OtfEncodingRecordTable cmap = null;

            // The first encoding record is the default pick when the loop below finds no better
            // match.
            if (baseFont.ConnectAssembly != null && baseFont.ConnectAssembly.Length > 0)
            {
                cmap = baseFont.ConnectAssembly[0];
            }

            AspectScope rs = baseFont.FormatXmlFile;

            if (baseFont.ConnectAssembly != null)
            {
                // The loop never breaks, so when several records match, the last one in table
                // order wins. For example, with records (3,1) and then (1,0) under Default, the
                // (1,0) record is chosen.
                for (n = 0; n < baseFont.ConnectAssembly.Length; n++)
                {
                    OtfEncodingRecordTable encodingRecord = baseFont.ConnectAssembly[n];

                    // Under childData, records with platform 7 or platform 3 with encoding 1 are
                    // accepted; all others are skipped.
                    if (rs == AspectScope.childData)
                    {
                        if (encodingRecord.PlatformID == 7)
                        {
                            cmap = encodingRecord;
                        }
                        else if (encodingRecord.PlatformID == 3)
                        {
                            if (encodingRecord.EncodingID == 1)
                            {
                                cmap = encodingRecord;
                            }
                        }
                    }
                    else if (rs == AspectScope.Default)
                    {
                        // Under Default, the records (1,0) and (3,1) are always accepted. The
                        // record (3,0) is accepted only for symbolic fonts.
                        if (encodingRecord.PlatformID == 1)
                        {
                            if (encodingRecord.EncodingID == 0)
                            {
                                cmap = encodingRecord;
                                continue;
                            }
                        }

                        if (encodingRecord.PlatformID == 3)
                        {
                            if (encodingRecord.EncodingID == 1)
                            {
                                cmap = encodingRecord;
                                continue;
                            }
                        }

                        if (symbolicEncoding == true)
                        {
                            if (encodingRecord.PlatformID == 3 && encodingRecord.EncodingID == 0)
                            {
                                cmap = encodingRecord;
                            }
                        }
                    }
                }
            }

            // With no encoding records at all, ToggleMethod keeps whatever the program already
            // had.
            if (cmap != null)
            {
                baseFont.ToggleMethod = cmap;
            }


            int i = 0;
            ushort[] glyphArray = new ushort[256];

            string[] glyphNames = new string[256];

            // When no Encoding entry applies, glyphNames stays an array of 256 nulls and every
            // code keeps the glyph found by its raw code.
            PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {
                glyphNames = PartitionService.OrderBuilder(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (encoding != null)
                {
                    // A dictionary encoding starts from its BaseEncoding. Without one,
                    // StandardEncoding is used only for a non-embedded, non-symbolic font;
                    // otherwise the base stays all nulls.
                    PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncoding != null)
                    {
                        glyphNames = PartitionService.OrderBuilder(baseEncoding.Value);
                    }
                    else if (font.AddDockingPane == false && symbolicEncoding == false)
                    {
                        glyphNames = PartitionService.OrderBuilder(PdfEncodingNames.StandardEncoding);
                    }

                    PdfCosArray differencesArray = encoding[PdfNames.Differences] as PdfCosArray;

                    if (differencesArray != null)
                    {
                        // Differences holds runs: a number sets the current code, and each
                        // following name fills that code and moves to the next. For example, [32
                        // /space /exclam 65 /A] names code 32 "space", code 33 "exclam" and code
                        // 65 "A". Codes outside 0 to 255 are skipped.
                        for (n = 0; n < differencesArray.Length; n++)
                        {
                            PdfCosNumber number = differencesArray[n] as PdfCosNumber;

                            if (number != null)
                            {
                                i = (int)number.Value;
                            }

                            PdfCosName name = differencesArray[n] as PdfCosName;

                            if (name != null && i >= 0 && i < glyphNames.Length)
                            {
                                // The name value keeps its leading character, which Substring(1)
                                // removes. A name of one character or less is ignored and does not
                                // move the code forward.
                                if (name.Value.Length > 1)
                                {
                                    glyphNames[i++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding, an embedded childData program supplies its own name table
                    // through DomainProvider.FormatDirectory.
                    if (font.AddDockingPane == true && font.SplitToolbar.DeleteProcess.FormatXmlFile == AspectScope.childData)
                    {
                        glyphNames = (font.SplitToolbar.DeleteProcess as DomainProvider).FormatDirectory;
                    }
                    else if (font.AddDockingPane == false && symbolicEncoding == false)
                    {
                        glyphNames = PartitionService.OrderBuilder(PdfEncodingNames.StandardEncoding);
                    }
                    else if (font.SplitToolbar.DeleteProcess.EditMenuItem == "Symbol")
                    {
                        glyphNames = PartitionService.OrderBuilder(PdfEncodingNames.SymbolEncoding);
                    }
                    else if (font.SplitToolbar.DeleteProcess.EditMenuItem == "Zapf Dingbats")
                    {
                        glyphNames = PartitionService.OrderBuilder("Zapf Dingbats");
                    }
                }
            }

            // The names are stored on the program before any lookups run, so the program holds the
            // encoding that is being applied.
            baseFont.FormatDirectory = glyphNames;

            // The starting table is the glyph the program returns for each raw code. Strategies
            // that skip a code leave this value in place.
            for (n = 0; n < 256; n++)
            {
                glyphArray[n] = (ushort)baseFont.DeployConnection(n);
            }

            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // The cmap-based scope from the program is the default. The PDF subtype then overrides
            // it: Type1 and MMType1 use childData unless the program is a FunctionInfo or a
            // DialogCollection, TrueType depends on the program class, CIDFontType0 is childData
            // and CIDFontType2 is firstGenerator.
            AspectScope mode = rs;

            if (subtype == "Type1" || subtype == "MMType1")
            {
                mode = AspectScope.childData;

                FunctionInfo type1FontProgram = baseFont as FunctionInfo;

                if (type1FontProgram != null)
                {
                    mode = type1FontProgram.EnablePath;
                }

                if (baseFont is DialogCollection)
                {
                    mode = AspectScope.firstGenerator;
                }
            }
            else if (subtype == "TrueType")
            {
                if (baseFont is EditorAttribute || baseFont is DatabaseLoader)
                {
                    mode = AspectScope.childData;
                }
                else if (baseFont is FunctionInfo)
                {
                    mode = (baseFont as FunctionInfo).EnablePath;
                }
                else
                {
                    mode = AspectScope.firstGenerator;
                }
            }
            else if (subtype == "CIDFontType0")
            {
                mode = AspectScope.childData;
            }
            else if (subtype == "CIDFontType2")
            {
                mode = AspectScope.firstGenerator;
            }

            // childData looks up every named code by glyph name through DeleteServer. Codes
            // without a name keep the glyph for their raw code.
            if (mode == AspectScope.childData)
            {
                for (n = 0; n < 256; n++)
                {
                    if (glyphNames[n] != null)
                    {
                        glyphArray[n] = (ushort)baseFont.DeleteServer(glyphNames[n]);
                    }
                }
            }
            else if (mode == AspectScope.Default)
            {
                // For a non-symbolic font with a platform-3 cmap, the path is code, then glyph
                // name, then Unicode through the Adobe Glyph List, then the glyph from the cmap.
                // For example, "A" gives 0x41, which is looked up through DeployConnection. A name
                // the list does not know gives glyph 0.
                if (symbolicEncoding == false && baseFont.ToggleMethod != null && baseFont.ToggleMethod.PlatformID == 3)
                {
                    for (n = 0; n < 256; n++)
                    {
                        if (glyphNames[n] != null)
                        {
                            // char code - glyph name - unicode - glyph index
                            int code = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[n]);

                            if (code == 0)
                            {
                                glyphArray[n] = 0;
                            }
                            else
                            {
                                glyphArray[n] = (ushort)baseFont.DeployConnection(code);
                            }
                        }
                    }
                }
                else if (symbolicEncoding == false && baseFont.ToggleMethod != null && baseFont.ToggleMethod.PlatformID == 1) // Macintosh encoding
                {
                    for (n = 0; n < 256; n++)
                    {
                        if (glyphNames[n] != null)
                        {
                            // For a Macintosh cmap, the glyph name's position in
                            // PartitionService.addressDisposed serves as the code passed to
                            // DeployConnection.
                            i = Array.IndexOf<string>(PartitionService.addressDisposed, glyphNames[n]);

                            // IndexOf returns -1 when the name is missing, and position 0 is
                            // excluded as well. Both cases fall back to looking up the glyph by
                            // name.
                            if (i <= 0)
                            {
                                glyphArray[n] = (ushort)baseFont.DeleteServer(glyphNames[n]);
                            }
                            else
                            {
                                glyphArray[n] = (ushort)baseFont.DeployConnection(i);
                            }
                        }
                    }
                }
                else if (baseFont.ToggleMethod == null || baseFont.ToggleMethod.Encoding != PdfFontEncoding.Winansi)
                {
                    // When there is no cmap, or its encoding is not Winansi, a lookup by name is
                    // tried first, and the raw code is used when that yields glyph 0. With a
                    // Winansi cmap in this mode, the starting table is kept.
                    for (n = 0; n < 256; n++)
                    {
                        if (glyphNames[n] != null)
                        {
                            glyphArray[n] = (ushort)baseFont.DeleteServer(glyphNames[n]);

                            if (glyphArray[n] == 0)
                            {
                                glyphArray[n] = (ushort)baseFont.DeployConnection(n);
                            }
                        }
                    }
                }
            }


            // Every code that maps to a real glyph but has no name gets one: from the program's
            // FormatDirectory entry when there is one, otherwise from PartitionService.nextOptions
            // at the same index.
            for (n = 0; n < 256; n++)
            {
                if (glyphArray[n] != 0 && glyphNames[n] == null)
                {
                    if (baseFont.FormatDirectory != null && baseFont.FormatDirectory[n] != null)
                    {
                        glyphNames[n] = baseFont.FormatDirectory[n];
                    }
                    else
                    {
                        glyphNames[n] = PartitionService.nextOptions[n];
                    }
                }
            }

            baseFont.FormatDirectory = glyphNames;

            // GenerateBuilder is indexed by single-byte character code and always has 256 entries.
            font.GenerateBuilder = glyphArray;
            font.AddPackage = EditorLayout.ListTeltanex(true, 1); // encoding table

            // A named encoding is recorded on the encoding table. Dictionary encodings leave that
            // value unset.
            if (encodingName != null)
            {
                font.AddPackage.ReplaceDockingPane = encodingName.Value;
            }

        }


        /// <summary>
        /// Simple fonts keep their widths unscaled (factor 1). Type3 fonts call the scaled overload
        /// directly.
        /// </summary>
        private static void ReplaceDockingPane(ViewAttribute font, PdfCosDictionary fontDictionary)
        {
            ReplaceDockingPane(font, fontDictionary, 1);
        }

        /// <summary>
        /// Stores widths as flat triples (first code, last code, width). When Widths is absent, it
        /// asks EditorAttribute.CopyPane for them, passing the BaseFont name, or "Arial" when there
        /// is none, together with the program's name table.
        /// </summary>
        private static void ReplaceDockingPane(ViewAttribute font, PdfCosDictionary fontDictionary, double widthScale)
        {
            // Entry 2 of CheckOutline holds the default width, taken here from the descriptor's
            // MissingWidth. On the path without Widths, that array is replaced with {0, 65535,
            // 1000} instead.
            font.CheckOutline[2] = (ushort)font.ToggleTreeNode;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A range that falls outside 0 to 255 or runs backwards is reduced to the single
                // code 0, which leaves one triple.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int n = 0;
                int w = 0;

                // The array is sized from the declared range. When Widths is shorter than the
                // range, the extra triples stay all zeros.
                font.UnregisterDirectory = new int[3 * (lastChar - firstChar + 1)];

                int sr = lastChar - firstChar + 1;

                if (sr > widths.Length)
                {
                    sr = widths.Length;
                }

                // Example: FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250,
                // 33,33,333, 34,34,408]. With widthScale 1 the values are unchanged; the int cast
                // truncates any fractional width.
                for (n = 0; n < sr; n++)
                {
                    w = (int)((double)widths.GetElementAsNumber(n) * widthScale);

                    font.UnregisterDirectory[3 * n] = n + firstChar;
                    font.UnregisterDirectory[3 * n + 1] = n + firstChar;
                    font.UnregisterDirectory[3 * n + 2] = w;

                }
            }
            else
            {
                // load width from system font
                font.CheckOutline = new int[] { 0, 65535, 1000 };

                string datatrigger = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

                if (datatrigger == "")
                {
                    datatrigger = "Arial";
                }

                font.UnregisterDirectory = EditorAttribute.CopyPane(datatrigger, font.SplitToolbar.DeleteProcess.FormatDirectory);
            }
        }



        /// <summary>
        /// Builds a CIDFont, with a result of null when there is no descriptor or no font program
        /// loads. Steps run in order: choose the CMap from Encoding, load the program through
        /// PrintTextFile as composite, read CIDToGIDMap or pick a fallback CMap by character
        /// collection, then parse DW, W and W2.
        /// </summary>
        private static ViewAttribute OrderBuilder(PdfCosDictionary cidFont, PdfCosObject encodingObject, PdfCosStream toUnicode, MivaFen.Rendering.PdfFontSubstitution substitution)
        {
            ViewAttribute font = new ViewAttribute();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                return null;
            }

            // The registry key is Registry and Ordering joined by a hyphen, such as
            // "Adobe-Japan1"; it stays empty without CIDSystemInfo.
            string registry = "";

            PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string g1 = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string g2 = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                registry = g1 + "-" + g2;
            }

            PdfCosName predefinedEncodingName = encodingObject as PdfCosName;

            // Identity-H and Identity-V map to the composite table in horizontal (true) or
            // vertical (false) mode. Any other name is loaded as a predefined CMap.
            if (predefinedEncodingName != null)
            {
                if (predefinedEncodingName.Value == PdfEncodingNames.IdentityH)
                {
                    font.AddPackage = EditorLayout.ListTeltanex(true, 2); // composite
                }
                else if (predefinedEncodingName.Value == PdfEncodingNames.IdentityV)
                {
                    font.AddPackage = EditorLayout.ListTeltanex(false, 2); // composite
                }
                else
                {
                    font.AddPackage = EditorLayout.ReduceMemory(predefinedEncodingName.Value); // predefined
                }
            }
            else if (encodingObject is PdfCosStream)
            {
                // An embedded CMap stream whose CMapName is WinAnsiEncoding or Identity-H uses the
                // built-in table. Any other stream is parsed from its own contents through
                // EditorLayout.DisableMethod.
                PdfCosName cmapName = ((PdfCosStream)encodingObject)[PdfNames.CMapName] as PdfCosName;

                if (cmapName != null)
                {
                    if (cmapName.Value == "WinAnsiEncoding")
                    {
                        font.AddPackage = EditorLayout.ReduceMemory(PdfEncodingNames.WinAnsiCMap);// predefined
                    }
                    else if (cmapName.Value == "Identity-H")
                    {
                        font.AddPackage = EditorLayout.ListTeltanex(true, 2); // composite
                    }
                }

                if (font.AddPackage == null)
                {
                    font.AddPackage = EditorLayout.DisableMethod((PdfCosStream)encodingObject); // composite
                }
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            ProcessList.PrintTextFile(font, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

            TemplateTree tting = font.SplitToolbar.DeleteProcess;

            if (tting == null)
            {
                return null;
            }
            
            // The program's scope is read before the CIDToGIDMap handling because the second
            // CIDToGIDMap read below depends on it.
            AspectScope ts = tting.FormatXmlFile;

            PdfCosStream defaultOrderingCidToGid = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The map is read as big-endian 16-bit values, one per CID, and a trailing odd byte is
            // ignored. For example, the bytes 00 05 01 02 give CID 0 glyph 5 and CID 1 glyph
            // 0x0102, which is 258.
            if (defaultOrderingCidToGid != null)
            {
                /*
                 * The CIDToGIDMap is only applicable to TrueType-based CIDFonts. 
                 * If specified, CIDToGIDMap maps character codes to glyph index values for the final glyphs 
                 * in the font. The PDF processor does not apply an implicit Differences encoding to glyphs 
                 * specified by character codes using a CIDToGIDMap.
                 */

                System.IO.Stream cidToGidStream = defaultOrderingCidToGid.DecodedStream;

                font.GenerateBuilder = new ushort[cidToGidStream.Length / 2];
                for (int i = 0; i < font.GenerateBuilder.Length; i++)
                {
                    font.GenerateBuilder[i] = (ushort)((cidToGidStream.ReadByte() << 8) + cidToGidStream.ReadByte());
                }
            }
            else if (font.AddDockingPane == false)
            {
                // Only a non-embedded font with no CIDToGIDMap reaches this point. Here the
                // program's EditPartition runs and a fallback CMap is picked for the five listed
                // collections; any other collection leaves EditIcon unset.
                tting.EditPartition();

                switch (registry)
                {
                    case "Adobe-GB1":

                        font.EditIcon = EditorLayout.ReduceMemory(PdfEncodingNames.GB_EUC_H);

                        break;

                    case "Adobe-CNS1":

                        font.EditIcon = EditorLayout.ReduceMemory(PdfEncodingNames.B5pc_H);

                        break;

                    case "Adobe-Japan1":

                        font.EditIcon = EditorLayout.ReduceMemory(PdfEncodingNames.Japan1CMap);

                        break;

                    case "Adobe-Japan2":

                        font.EditIcon = EditorLayout.ReduceMemory(PdfEncodingNames.Japan2CMap);

                        break;

                    case "Adobe-Korea1":

                        font.EditIcon = EditorLayout.ReduceMemory(PdfEncodingNames.KSCms_UHC_H);

                        break;

                    default:

                        break;
                }
            }

            font.ListVector = font.AddPackage.DeleteProcess;

            // With a Default or addressDisposed scope, the map is read a second time through
            // PdfNumberReader, and that array replaces the one built above.
            if (ts == AspectScope.Default || ts == AspectScope.addressDisposed)
            {
                PdfCosStream cidToGidArray = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGidArray != null)
                {
                    byte[] temp = new byte[64];
                    MivaFen.Core.PdfStream stream = cidToGidArray.DecodedStream;

                    font.GenerateBuilder = new ushort[stream.Length / 2];

                    for (int i = 0; i < font.GenerateBuilder.Length; i++)
                    {
                        font.GenerateBuilder[i] = PdfNumberReader.ReadUShort(stream, temp);
                    }
                }
            }

            // DW defaults to 1000 when absent and is cast to ushort. It becomes the fallback width
            // in CheckOutline for CIDs 0 to 65535.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

            font.CheckOutline = new int[] { 0, 65535, defaultWidth };

            PdfCosArray widths = cidFont[PdfNames.W] as PdfCosArray;
            int value;
            int start;
            int end;
            int n;
            int m;
            int start_pos;

            // W entries come in two forms: "c [w1 w2 ...]" gives consecutive CIDs from c, and
            // "cfirst clast w" gives one width for a whole range. Both are flattened into (first,
            // last, width) triples.
            if (widths != null)
            {
                PdfCosArray array = null;

                List<int> list = new List<int>();

                start_pos = 0;

                int count = widths.Length;

                for (n = 0; n < count; )
                {
                    // A dangling trailing element ends parsing. The triples gathered so far are
                    // kept.
                    if (n + 1 >= count)
                    {
                        break;
                    }

                    // The start CID is cast to ushort, so it always lands in 0 to 65535.
                    start = (ushort)widths.GetElementAsNumber(n);

                    array = widths[n + 1] as PdfCosArray;

                    start_pos = list.Count;

                    // Walks back over earlier triples to find the insertion point, so the list
                    // stays ordered by first CID even when W is out of order. For example, W [10
                    // 20 700 1 [500]] gives [1,1,500, 10,20,700].
                    for (m = list.Count - 3; m >= 0; m -= 3)
                    {
                        if (start >= list[m])
                        {
                            break;
                        }

                        start_pos = m;
                    }

                    if (array != null)
                    {
                        int length = array.Length;

                        for (m = 0; m < length; m++)
                        {
                            value = (int)array.GetElementAsNumber(m);

                            // Each CID in an array form gets its own one-CID triple. For example,
                            // 1 [500 600] adds (1,1,500) and (2,2,600).
                            list.Insert(start_pos++, (ushort)(start + m));
                            list.Insert(start_pos++, (ushort)(start + m));
                            list.Insert(start_pos++, value);
                        }

                        n += 2;
                    }
                    else
                    {
                        // The range form needs three elements. When fewer remain, parsing stops.
                        if (n + 2 >= count)
                        {
                            break;
                        }

                        end = (int)widths.GetElementAsNumber(n + 1);
                        value = (int)widths.GetElementAsNumber(n + 2);

                        list.Insert(start_pos++, start);
                        list.Insert(start_pos++, end);
                        list.Insert(start_pos++, value);

                        n += 3;
                    }
                }

                // When the first triple does not start at CID 0, a (0,0,0) triple is added at the
                // front.
                if (list.Count > 0)
                {
                    if (list[0] != 0)
                    {
                        list.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                font.UnregisterDirectory = list.ToArray();
            }


            // W2 holds vertical metrics and is parsed the same way as W, but into five-value
            // records (first, last, w1y, vx, vy): "c [w1y vx vy ...]" or "cfirst clast w1y vx vy".
            PdfCosArray widths2 = cidFont[PdfNames.W2] as PdfCosArray;

            if (widths2 != null)
            {
                PdfCosArray array = null;

                List<int> list = new List<int>();

                start_pos = 0;

                int count = widths2.Length;

                for (n = 0; n < count; )
                {
                    if (n + 1 >= count)
                    {
                        break;
                    }

                    start = (ushort)widths2.GetElementAsNumber(n);

                    array = widths2[n + 1] as PdfCosArray;

                    start_pos = list.Count;

                    for (m = list.Count - 5; m >= 0; m -= 5)
                    {
                        if (start >= list[m])
                        {
                            break;
                        }

                        start_pos = m;
                    }

                    if (array != null)
                    {
                        // The array form is read three values at a time, and a trailing one or two
                        // leftover values are ignored.
                        int nCount = array.Length / 3;
                        int w1y;
                        int vx;
                        int vy;

                        for (m = 0; m < nCount; m++)
                        {
                            w1y = (int)array.GetElementAsNumber(3 * m);
                            vx = (int)array.GetElementAsNumber(3 * m + 1);
                            vy = (int)array.GetElementAsNumber(3 * m + 2);

                            list.Insert(start_pos++, (ushort)(start + m));
                            list.Insert(start_pos++, (ushort)(start + m));
                            list.Insert(start_pos++, w1y);
                            list.Insert(start_pos++, vx);
                            list.Insert(start_pos++, vy);
                        }

                        n += 2;
                    }
                    else
                    {
                        // The range form needs five elements, and parsing stops when fewer remain.
                        if (n + 4 >= count)
                        {
                            break;
                        }

                        end = (int)widths2.GetElementAsNumber(n + 1);
                        int w1y = (int)widths2.GetElementAsNumber(n + 2);
                        int vx = (int)widths2.GetElementAsNumber(n + 3);
                        int vy = (int)widths2.GetElementAsNumber(n + 4);

                        list.Insert(start_pos++, start);
                        list.Insert(start_pos++, end);
                        list.Insert(start_pos++, w1y);
                        list.Insert(start_pos++, vx);
                        list.Insert(start_pos++, vy);

                        n += 5;
                    }
                }

                if (list.Count > 0)
                {
                    // A zeroed five-value record is added at the front when the list does not
                    // start at CID 0, just as for W.
                    if (list[0] != 0)
                    {
                        list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                font.CloseQueue = list.ToArray();
            }

            return font;
        }



        /// <summary>
        /// Builds a Type3 font, whose glyphs are content streams. A program of subtype
        /// "$$CHAR-INL-$$" is loaded, then the FontMatrix, FontBBox, encoding, widths and CharProcs
        /// are attached, in that order.
        /// </summary>
        internal static ViewAttribute DeleteProcess(PdfCosDictionary fontDictionary)
        {
            string basefont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            ViewAttribute font = new ViewAttribute();
            font.SplitToolbar = MenuService.ListTemplate(null, "$$CHAR-INL-$$", "", 0, false, false, false);

            TeltanexAttribute type3FontProgram = font.SplitToolbar.DeleteProcess as TeltanexAttribute;

            PdfCosArray array;
            PdfCosDictionary charProcs;

            array = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (array != null)
            {
                // FontMatrix is used only when it has exactly six numbers, and FontBBox only when
                // it has exactly four.
                if (array.Length == 6)
                {
                    double[] matrix = ProcessOptions.RegisterOutline(array);

                    type3FontProgram.ListDockingPane =
                        new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            array = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (array != null)
            {
                if (array.Length == 4)
                {
                    type3FontProgram.PrintDevice = ProcessOptions.RegisterOutline(array);
                }
            }

            // The box is passed through the font matrix, so PrintDevice is expressed in text space
            // instead of glyph space.
            type3FontProgram.PrintDevice = type3FontProgram.ListDockingPane.TransformRectangle(type3FontProgram.PrintDevice[0], type3FontProgram.PrintDevice[1], type3FontProgram.PrintDevice[2], type3FontProgram.PrintDevice[3]);

            RemoveEditor(font, fontDictionary);
            // Type3 widths are in glyph space, so they are scaled by the matrix's M11 times 1000
            // to get thousandths of a text unit. For example, with M11 = 0.01, a width of 50
            // becomes 50 × 10 = 500.
            ReplaceDockingPane(font, fontDictionary, type3FontProgram.ListDockingPane.M11 * 1000);

            charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                // CharProcs is attached last. Without it, the program has no glyph procedures.
                type3FontProgram.PublishComponent(charProcs);
            }

            return font;
        }
    }
}
