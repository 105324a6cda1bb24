/*
 * Turns PDF font dictionaries into GroupEditor objects. QuoteAction handles simple fonts,
 * SearchEditor handles composite fonts through their first descendant, and SelectControl builds a
 * font from FontMatrix, FontBBox and CharProcs over a fixed program. Each path first gets a font
 * program through LoadFromDescriptor or LoadStandardFont, which all end in
 * SelectionSite.UncheckGroup. It then fills code-to-glyph tables in BuildGlyphMap, and width
 * tables in LoadWidths or in the W/W2 parsing inside CreateCidFont. A PdfFontSubstitution passed
 * in is shared state: its SortAddin dictionary caches the first font loaded for each mapping key,
 * so later fonts reuse that program.
 */
using System;
using System.IO;
using MivaFen.Core;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace SeldaZo
{
    /// <summary>
    /// Holds only static factory methods; the public constructor does nothing.
    /// </summary>
    internal class TemplateConverter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateConverter"/> class.
        /// </summary>
        public TemplateConverter()
        {
        }

        /// <summary>
        /// Creates the font from dictionary.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="substitution">The font substitution.</param>
        /// <returns>The created font, or null if no font program could be loaded.</returns>
        internal static GroupEditor QuoteAction(PdfCosDictionary builder, PdfFontSubstitution substitution)
        {
            string basefont = builder.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = builder.GetKeyValueAsString(PdfNames.Subtype, "");
            // Symbolic here means the Encoding entry is not a dictionary, either a name or absent.
            // The value is used only when there is no descriptor and the font is loaded as a
            // standard font.
            bool symbolic = builder[PdfNames.Encoding] as PdfCosDictionary == null;

            GroupEditor font = new GroupEditor();

            PdfCosDictionary descriptor = builder[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor != null)
            {
                LoadFromDescriptor(font, descriptor, basefont, subType, false, substitution);
            }
            else
            {
                // Without a descriptor, a BaseFont of exactly "Symbol" forces symbolic loading
                // even when an Encoding dictionary is present.
                if (basefont == "Symbol")
                {
                    symbolic = true;
                }

                LoadStandardFont(font, basefont, false, symbolic);
            }

            // A program that failed to load yields null so the caller can skip the font. Glyph and
            // width tables are built only after this check because BuildGlyphMap reads
            // BatchBuildPage directly.
            if (font.PrintDrive.BatchBuildPage == null)
            {
                return null;
            }

            // Order matters: when there is no Widths array, LoadWidths reads the glyph names that
            // BuildGlyphMap stores in the program's DeploySelection.
            BuildGlyphMap(font, builder);
            LoadWidths(font, builder);

            return font;
        }

        /// <summary>
        /// Creates a CID font from a composite font dictionary.
        /// </summary>
        /// <param name="builder">The builder.</param>
        /// <param name="substitution">The font substitution.</param>
        /// <returns>The created font, or null if the dictionary does not describe a supported CID font.</returns>
        internal static GroupEditor SearchEditor(PdfCosDictionary builder, PdfFontSubstitution substitution)
        {
            // Only the first DescendantFonts entry is used. An absent or empty array, or a first
            // entry that is not a dictionary, yields null.
            PdfCosArray descendants = builder[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendants == null || descendants.Length == 0)
            {
                return null;
            }

            PdfCosDictionary descendant = descendants[0] as PdfCosDictionary;
            if (descendant == null)
            {
                return null;
            }

            string subType = descendant.GetKeyValueAsString(PdfNames.Subtype, "");
            // Any descendant subtype other than CIDFontType0 or CIDFontType2 is rejected with
            // null.
            if (subType != "CIDFontType0")
            {
                if (subType != "CIDFontType2")
                {
                    return null;
                }
            }

            // Encoding may be a name or a CMap stream; CreateCidFont handles both forms.
            PdfCosObject encodingObject = builder[PdfNames.Encoding];
            PdfCosStream toUnicode = builder[PdfNames.ToUnicode] as PdfCosStream;
            string basefont1 = builder.GetKeyValueAsString(PdfNames.BaseFont, "");
            string basefont2 = descendant.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The parent's BaseFont wins. When the names differ, the descendant dictionary is
            // rewritten in place, so the change stays in the document object and CreateCidFont
            // reads the parent's name.
            if (basefont1 != basefont2)
            {
                descendant[PdfNames.BaseFont] = new PdfCosName(basefont1);
            }

            return CreateCidFont(descendant, encodingObject, toUnicode, substitution);
        }

        /// <summary>
        /// Reads the font descriptor and loads the matching font program.
        /// </summary>
        /// <param name="font">Font to initialize.</param>
        /// <param name="fontDescriptor">Font descriptor.</param>
        /// <param name="baseFont">Base font name.</param>
        /// <param name="subType">Font subtype.</param>
        /// <param name="cidFont">Determines whether the font CID font.</param>
        /// <param name="fontSubstitution">Font substitution value provider.</param>
        private static void LoadFromDescriptor(GroupEditor font, PdfCosDictionary fontDescriptor, string baseFont, string subType, bool cidFont, PdfFontSubstitution fontSubstitution)
        {
            // Get basefont only from descriptor if not specified
            string baseFontOriginal = baseFont;
            // An empty BaseFont falls back to the descriptor's FontName, but only baseFontOriginal
            // gets this value. Substitution keys and the standard and system loaders below still
            // use baseFont.
            if (baseFontOriginal == "")
            {
                baseFontOriginal = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }


            // Fill descriptor parameters
            font.OrderContext = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.CleanBuilder = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.BuildResource = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.FindPage = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.UncheckEditor = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.ReduceNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            // When descriptor keys are absent, every metric stays zero. MissingWidth is later
            // copied into ToggleToolbar[2] by LoadWidths.
            font.ReduceMenuItem = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;

            // When several embedded programs exist, FontFile is preferred, then FontFile2, then
            // FontFile3.
            PdfCosStream embeddedFonFile = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

            // The font is marked embedded up front. The substitution branches reset this to false
            // because their program comes from a mapping and not from the document.
            font.ViewXmlFile = embeddedFonFile != null;

            // Branches are tried in a fixed priority: a global _SYMBOL mapping, a per-font
            // name+_SYMBOL mapping, the embedded program, a mapping for the font name, a global
            // _UNKNOWN mapping, a standard font, and finally a system font. A global _SYMBOL
            // mapping therefore overrides even an embedded program.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("_SYMBOL"))
            {
                // SortAddin caches the first GroupEditor loaded for a key. Later fonts with the
                // same key skip loading and share that font's PrintDrive. Example: two fonts both
                // routed through _SYMBOL load the mapping stream once, and the second copies
                // PrintDrive from the cached object.
                if (!fontSubstitution.SortAddin.ContainsKey("_SYMBOL"))
                {
                    LoadEmbeddedFont(font, baseFontOriginal, subType, fontSubstitution.Mappings["_SYMBOL"], false, cidFont);
                    fontSubstitution.SortAddin["_SYMBOL"] = font;
                }
                // Reading back from the cache works on both first and later calls: on the first
                // call the cache holds this same font.
                font.PrintDrive = fontSubstitution.SortAddin["_SYMBOL"].PrintDrive;
                font.ViewXmlFile = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont + "_SYMBOL"))
            {
                if (!fontSubstitution.SortAddin.ContainsKey(baseFont + "_SYMBOL"))
                {
                    bool success = LoadEmbeddedFont(font, baseFontOriginal, subType, fontSubstitution.Mappings[baseFont + "_SYMBOL"], false, cidFont);
                    fontSubstitution.SortAddin[baseFont + "_SYMBOL"] = font;
                }
                font.PrintDrive = fontSubstitution.SortAddin[baseFont + "_SYMBOL"].PrintDrive;
                font.ViewXmlFile = false;
            }
            else if (embeddedFonFile != null)
            {
                // Embedded files go through the PdfCosStream overload, which takes the subtype
                // from the stream and passes isEmbedded as true.
                bool success = LoadEmbeddedFont(font, baseFontOriginal, subType, embeddedFonFile, cidFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont))
            {
                if (!fontSubstitution.SortAddin.ContainsKey(baseFont))
                {
                    bool success = LoadEmbeddedFont(font, baseFontOriginal, subType, fontSubstitution.Mappings[baseFont], false, cidFont);
                    fontSubstitution.SortAddin[baseFont] = font;
                }
                font.PrintDrive = fontSubstitution.SortAddin[baseFont].PrintDrive;
                font.ViewXmlFile = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("_UNKNOWN"))
            {
                if (!fontSubstitution.SortAddin.ContainsKey("_UNKNOWN"))
                {
                    bool success = LoadEmbeddedFont(font, baseFontOriginal, subType, fontSubstitution.Mappings["_UNKNOWN"], false, cidFont);
                    fontSubstitution.SortAddin["_UNKNOWN"] = font;
                }
                font.PrintDrive = fontSubstitution.SortAddin["_UNKNOWN"].PrintDrive;
                font.ViewXmlFile = false;
            }
            else if (!cidFont && ControlProvider.ToggleRegistry(baseFontOriginal) && subType != "Type3")
            {
                // Reached only for non-CID, non-Type3 fonts whose original name passes
                // ControlProvider.ToggleRegistry. Symbolic emulation is passed as false here.
                LoadStandardFont(font, baseFont, true, false);
            }
            else
            {
                // Last resort for everything else, including every CID font without an embedded
                // program or mapping.
                LoadSystemFont(font, baseFont, subType, true, cidFont);
            }

            // After any branch, a simple font with no usable program is given the Zapf Dingbats
            // standard font instead. CID fonts get no replacement, and CreateCidFont then returns
            // null.
            if (font.PrintDrive == null || font.PrintDrive.BatchBuildPage == null)
            {
                if (!cidFont)
                {
                    LoadStandardFont(font, "Zapf Dingbats", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a named standard program through SelectionSite.UncheckGroup with no stream and an
        /// empty subtype, and marks it non-embedded.
        /// </summary>
        private static void LoadStandardFont(GroupEditor font, string baseFont, bool forceSysFontSubst, bool staticEmulation)
        {
            font.ViewXmlFile = false;
            font.PrintDrive = SelectionSite.UncheckGroup(null, "", baseFont, 0, true, false, staticEmulation);
            if (font.PrintDrive.BatchBuildPage != null)
            {
                // This overwrites the descriptor Flags that LoadFromDescriptor stored in
                // OrderContext, so the symbolic test in BuildGlyphMap follows the standard
                // program's value.
                font.OrderContext = font.PrintDrive.BatchBuildPage.AddReference;
            }
        }

        /// <summary>
        /// Loads a system program by name and subtype with no stream. Unlike LoadStandardFont, it
        /// passes the CID flag and leaves OrderContext alone.
        /// </summary>
        private static void LoadSystemFont(GroupEditor font, string baseFont, string subType, bool forceSysFontSubst, bool cidFont)
        {
            font.ViewXmlFile = false;
            font.PrintDrive = SelectionSite.UncheckGroup(null, subType, baseFont, 0, true, cidFont, false);
        }

        private static bool LoadEmbeddedFont(GroupEditor font, string baseFont, string subType, PdfCosStream embeddedFontFile, bool cidFont)
        {
            // A Subtype key on the font file stream itself, when present, overrides the subtype
            // taken from the font dictionary.
            subType = embeddedFontFile.GetKeyValueAsString(PdfNames.Subtype, subType);
            Stream innerStream = embeddedFontFile.DecodedStream;

            return LoadEmbeddedFont(font, baseFont, subType, innerStream, true, cidFont);
        }

        /// <summary>
        /// Loads a program from any stream and reports whether PrintDrive is non-null. Substitution
        /// streams come here directly with isEmbedded false.
        /// </summary>
        private static bool LoadEmbeddedFont(GroupEditor font, string baseFont, string subType, Stream embeddedFontFile, bool isEmbedded, bool cidFont)
        {
            long initialPosition = embeddedFontFile.Position;

            font.ViewXmlFile = isEmbedded;
            font.PrintDrive = SelectionSite.UncheckGroup(embeddedFontFile, subType, baseFont, 0, true, cidFont, false);

            // The stream position is restored after loading so the same stream, such as a
            // substitution mapping reused by several fonts, can be read again from where it
            // started.
            embeddedFontFile.Position = initialPosition;

            return font.PrintDrive != null;
        }

        /// <summary>
        /// Builds the mapping from character codes to glyphs using the font encoding.
        /// </summary>
        /// <param name="font">Font for which the mapping is built.</param>
        /// <param name="descriptor">Font dictionary.</param>
        private static void BuildGlyphMap(GroupEditor font, PdfCosDictionary descriptor)
        {
            AddinScope device = font.PrintDrive.BatchBuildPage;

            int i = 0;
            // The value 4 in Flags is the PDF Symbolic flag. OrderContext holds either the
            // descriptor Flags or, after LoadStandardFont, the standard program's value.
            bool isSymbolic = (font.OrderContext & 4) == 4;

            OtfEncodingRecordTable encodingTable = null;
            // The first cmap record is the default when no preferred record matches.
            if (device.DetachReference != null)
            {
                if (device.DetachReference.Length > 0)
                {
                    encodingTable = device.DetachReference[0];
                }
            }

            DriveEditor platform = device.DeployMenuItem;

            // The loop has no break, so among matching records the last one in table order wins.
            // On the managerInitialized platform, PlatformID 7 and (3,1) records match. On Mac,
            // (1,0) and (3,1) match, and (3,0) also matches for symbolic fonts. Example on Mac:
            // records (3,1) then (1,0) select (1,0).
            if (device.DetachReference != null)
            {
                for (i = 0; i < device.DetachReference.Length; ++i)
                {
                    OtfEncodingRecordTable encTable = device.DetachReference[i];
                    if (platform == DriveEditor.managerInitialized)
                    {
                        if (encTable.PlatformID == 7)
                        {
                            encodingTable = encTable;
                        }
                        else if (encTable.PlatformID == 3 && encTable.EncodingID == 1)
                        {
                            encodingTable = encTable;
                        }
                    }
                    else if (platform == DriveEditor.Mac)
                    {
                        if (encTable.PlatformID == 1 && encTable.EncodingID == 0)
                        {
                            encodingTable = encTable;
                            continue;
                        }

                        if (encTable.PlatformID == 3 && encTable.EncodingID == 1)
                        {
                            encodingTable = encTable;
                            continue;
                        }

                        if (isSymbolic)
                        {
                            if (encTable.PlatformID == 3 && encTable.EncodingID == 0)
                            {
                                encodingTable = encTable;
                            }
                        }
                    }
                }
            }

            // HideDisk keeps its prior value when the program has no cmap records.
            if (encodingTable != null)
            {
                device.HideDisk = encodingTable;
            }

            int codePoint = 0;

            // There are 256 slots because simple fonts address glyphs with one-byte codes 0 to
            // 255.
            ushort[] simpleGlyphs = new ushort[256];
            string[] glyphNames = new string[256];

            // Base glyph names come from, in order: a named Encoding; a dictionary's BaseEncoding;
            // StandardEncoding for non-embedded, non-symbolic fonts; otherwise an array of 256
            // nulls. Differences are then laid over the base.
            PdfCosName encodingName = descriptor[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                glyphNames = DockingPaneLayout.PublishComponent(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encoding = descriptor[PdfNames.Encoding] as PdfCosDictionary;
                if (encoding != null)
                {
                    PdfCosName baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncodingName != null)
                    {
                        glyphNames = DockingPaneLayout.PublishComponent(baseEncodingName.Value);
                    }
                    else if (!font.ViewXmlFile && !isSymbolic)
                    {
                        glyphNames = DockingPaneLayout.PublishComponent("StandardEncoding");
                    }

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        // Differences mixes numbers and names: a number sets the current code, and
                        // each following name fills that code and advances it. Example: [32 /space
                        // /exclam 65 /A] gives 32=space, 33=exclam, 65=A.
                        for (i = 0; i < differences.Length; ++i)
                        {
                            PdfCosNumber number = differences[i] as PdfCosNumber;
                            if (number != null)
                            {
                                codePoint = (int)number.Value;
                            }

                            PdfCosName name = differences[i] as PdfCosName;
                            // Names whose code falls outside the table are skipped without
                            // advancing the code, and so are names of length one or less.
                            if (name != null && codePoint >= 0 && codePoint < glyphNames.Length)
                            {
                                if (name.Value.Length > 1)
                                {
                                    // The first character of the name value is dropped before
                                    // storing.
                                    glyphNames[codePoint++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding at all, an embedded program on the managerInitialized
                    // platform supplies its own DeploySelection names. A non-embedded,
                    // non-symbolic font gets StandardEncoding. Programs whose BuildDeployment is
                    // Times-Roman or Symbol get PdfDocEncoding or the Symbol table. Anything else
                    // keeps 256 null names.
                    if (font.ViewXmlFile && font.PrintDrive.BatchBuildPage.DeployMenuItem == DriveEditor.managerInitialized)
                    {
                        glyphNames = ((MethodCollection)font.PrintDrive.BatchBuildPage).DeploySelection;
                    }
                    else if (!font.ViewXmlFile && !isSymbolic)
                    {
                        glyphNames = DockingPaneLayout.PublishComponent("StandardEncoding");
                    }
                    else if (font.PrintDrive.BatchBuildPage.BuildDeployment == "Times-Roman")
                    {
                        glyphNames = DockingPaneLayout.PublishComponent("PdfDocEncoding");
                    }
                    else if (font.PrintDrive.BatchBuildPage.BuildDeployment == "Symbol")
                    {
                        glyphNames = DockingPaneLayout.PublishComponent("Symbol");
                    }
                }
            }

            // Names are published to the program before the default glyph lookups below.
            device.DeploySelection = glyphNames;

            // The default glyph for each code is the program's HideMenu lookup of the code itself.
            // The mode-specific passes below overwrite entries that have names.
            for (i = 0; i < 256; ++i)
            {
                simpleGlyphs[i] = (ushort)device.HideMenu(i);
            }

            string subType = descriptor.GetKeyValueAsString(PdfNames.Subtype, "");

            // gel chooses how names map to glyphs. It starts as the program's platform and is
            // replaced by subtype. TrueType and Type1 use managerInitialized, unless the program
            // is a NetworkToken (its BatchBuildConfig) or a DockingPaneTable (logPosition, checked
            // second so it wins). Unknown subtypes keep the platform.
            DriveEditor gel = platform;

            switch (subType)
            {
                case "TrueType":
                    gel = DriveEditor.managerInitialized;
                    if (device is NetworkToken)
                    {
                        gel = ((NetworkToken)device).BatchBuildConfig;
                    }
                    if (device is DockingPaneTable)
                    {
                        gel = DriveEditor.logPosition;
                    }
                    break;

                case "Type1":
                    gel = DriveEditor.managerInitialized;
                    if (device is NetworkToken)
                    {
                        gel = ((NetworkToken)device).BatchBuildConfig;
                    }
                    if (device is DockingPaneTable)
                    {
                        gel = DriveEditor.logPosition;
                    }
                    break;

                // Type3 uses managerInitialized for ControlProvider or ActionDesigner programs,
                // the NetworkToken's own setting for that type, and logPosition otherwise.
                case "Type3":
                    if (device is ControlProvider || device is ActionDesigner)
                    {
                        gel = DriveEditor.managerInitialized;
                    }
                    else if (device is NetworkToken)
                    {
                        gel = ((NetworkToken)device).BatchBuildConfig;
                    }
                    else
                    {
                        gel = DriveEditor.logPosition;
                    }
                    break;

                // The CID subtypes are fixed: CIDFontType0 maps to managerInitialized and
                // CIDFontType2 to logPosition.
                case "CIDFontType0":
                    gel = DriveEditor.managerInitialized;
                    break;

                case "CIDFontType2":
                    gel = DriveEditor.logPosition;
                    break;
            }

            // In managerInitialized mode, every named code is looked up by glyph name with
            // CopyTextFile; unnamed codes keep the HideMenu default.
            if (gel == DriveEditor.managerInitialized)
            {
                for (i = 0; i < 256; ++i)
                {
                    if (glyphNames[i] != null)
                    {
                        simpleGlyphs[i] = (ushort)device.CopyTextFile(glyphNames[i]);
                    }
                }
            }
            else if (gel == DriveEditor.Mac)
            {
                // For Mac with a PlatformID 3 cmap and a non-symbolic font, names go through the
                // Adobe Glyph List to a Unicode value and then to HideMenu. Example: "A" gives 65,
                // then HideMenu(65). A name the list does not know (lookup 0) forces glyph 0.
                if (!isSymbolic && device.HideDisk != null && device.HideDisk.PlatformID == 3)
                {
                    for (i = 0; i < 256; ++i)
                    {
                        if (glyphNames[i] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                            if (unicode == 0)
                            {
                                simpleGlyphs[i] = 0;
                            }
                            else
                            {
                                simpleGlyphs[i] = (ushort)device.HideMenu(unicode);
                            }
                        }
                    }
                }
                else if (!isSymbolic && device.HideDisk != null && device.HideDisk.PlatformID == 1)
                {
                    // For a PlatformID 1 cmap, a name's index in DockingPaneLayout.pathHeader is
                    // the code to look up. A name that is not found (-1) or sits at index 0 falls
                    // back to lookup by name.
                    for (i = 0; i < 256; ++i)
                    {
                        if (glyphNames[i] != null)
                        {
                            codePoint = Array.IndexOf(DockingPaneLayout.pathHeader, glyphNames[i]);
                            if (codePoint <= 0)
                            {
                                simpleGlyphs[i] = (ushort)device.CopyTextFile(glyphNames[i]);
                            }
                            else
                            {
                                simpleGlyphs[i] = (ushort)device.HideMenu(codePoint);
                            }
                        }
                    }
                }
                else if (device.HideDisk == null || device.HideDisk.Encoding != PdfFontEncoding.Symbol)
                {
                    // The remaining Mac cases, where the cmap is absent or not Symbol-encoded, try
                    // name lookup first and fall back to HideMenu on the raw code when the name
                    // gives glyph 0. A Symbol-encoded cmap keeps the defaults, as do other gel
                    // values such as logPosition.
                    for (i = 0; i < 256; ++i)
                    {
                        if (glyphNames[i] != null)
                        {
                            simpleGlyphs[i] = (ushort)device.CopyTextFile(glyphNames[i]);
                            if (simpleGlyphs[i] == 0)
                            {
                                simpleGlyphs[i] = (ushort)device.HideMenu(i);
                            }
                        }
                    }
                }
            }

            // Codes that have a glyph but no name get a name, first from the program's
            // DeploySelection and otherwise from DockingPaneLayout.lockMap at the same code. This
            // keeps names and glyphs aligned across all 256 codes.
            for (i = 0; i < 256; ++i)
            {
                if (simpleGlyphs[i] != 0 && glyphNames[i] == null)
                {
                    if (device.DeploySelection != null)
                    {
                        if (device.DeploySelection[i] != null)
                        {
                            glyphNames[i] = device.DeploySelection[i];
                            continue;
                        }
                    }

                    glyphNames[i] = DockingPaneLayout.lockMap[i];
                }
            }


            // ResolveSelection holds the final code-to-glyph table. The names go back to the
            // program, where LoadWidths reads them when no Widths array exists.
            device.DeploySelection = glyphNames;
            font.ResolveSelection = simpleGlyphs;

            // Simple fonts get NodeInvoker.OrderContext(true, 1); CreateCidFont uses the same
            // factory with 2 for Identity encodings. A named Encoding is also recorded on it.
            font.FindSymbol = NodeInvoker.OrderContext(true, 1);
            if (encodingName != null)
            {
                font.FindSymbol.ProcessAssistant = encodingName.Value;
            }
        }

        private static void LoadWidths(GroupEditor font, PdfCosDictionary builder)
        {
            // This is the entry point for simple fonts, with a scale of 1, so Widths values are
            // stored as given.
            LoadWidths(font, builder, 1.0);
        }

        private static void LoadWidths(GroupEditor font, PdfCosDictionary builder, double scale)
        {
            // The third ToggleToolbar entry takes the descriptor MissingWidth, truncated to
            // ushort.
            font.ToggleToolbar[2] = (ushort)font.ReduceMenuItem;

            PdfCosArray widths = builder[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                // Widths are stored in RebuildTeltanex as flat triples of start code, end code and
                // width, one triple per code.
                int firstChar = (int)builder.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)builder.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A range outside 0..255, or a reversed one, collapses to code 0 alone. Example:
                // FirstChar 32 with LastChar 300 gives a single triple for code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int charWidth = 0;

                font.RebuildTeltanex = new int[3 * (lastChar - firstChar + 1)];
                
                int count = lastChar - firstChar + 1;

                // When Widths is shorter than the range, only that many triples are filled and the
                // rest of the array stays zero. Example: FirstChar 32, LastChar 34 and Widths [250
                // 333] yield (32,32,250), (33,33,333), (0,0,0).
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int i = 0; i < count; ++i)
                {
                    // Each width is multiplied by scale and then truncated toward zero.
                    // SelectControl passes a scale derived from the font matrix.
                    charWidth = (int)(widths.GetElementAsNumber(i) * scale);

                    font.RebuildTeltanex[3 * i] = i + firstChar;
                    font.RebuildTeltanex[3 * i + 1] = i + firstChar;
                    font.RebuildTeltanex[3 * i + 2] = charWidth;
                }
            }
            else
            {
                // Without Widths, a single default entry covering 0..65535 with width 1000
                // replaces the MissingWidth value set above. Per-code widths then come from
                // ControlProvider.InsertIcon, using the base font name and the names BuildGlyphMap
                // published. An empty BaseFont is looked up as MyriadPro-Regular.
                font.ToggleToolbar = new int[] { 0, 65535, 1000 };

                string baseFont = builder.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                {
                    baseFont = "MyriadPro-Regular";
                }

                font.RebuildTeltanex = ControlProvider.InsertIcon(baseFont, font.PrintDrive.BatchBuildPage.DeploySelection);
            }
        }

        /// <summary>
        /// Builds a CID font from a descendant dictionary whose encoding object comes from the
        /// parent. Returns null without a FontDescriptor or when no program loads.
        /// </summary>
        private static GroupEditor CreateCidFont(PdfCosDictionary builder, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            GroupEditor font = new GroupEditor();

            // Dictionary must contain descriptor
            PdfCosDictionary descriptor = builder[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (descriptor == null)
            {
                return null;
            }

            // registryOrdering joins Registry and Ordering with a hyphen, e.g. Adobe and Japan1
            // give Adobe-Japan1. Without CIDSystemInfo it stays empty and matches no case below.
            string registryOrdering = "";

            PdfCosDictionary cidSysInfo = builder[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSysInfo != null)
            {
                string registry = cidSysInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidSysInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                registryOrdering = registry + "-" + ordering;
            }

            // The names Identity-H and Identity-V get NodeInvoker.OrderContext with true or false
            // respectively and 2. Any other name is loaded through NodeInvoker.ReduceNode.
            PdfCosName encodingName = encoding as PdfCosName;
            if (encodingName != null)
            {
                if (encodingName.Value == "Identity-H")
                {
                    font.FindSymbol = NodeInvoker.OrderContext(true, 2);
                }
                else if (encodingName.Value == "Identity-V")
                {
                    font.FindSymbol = NodeInvoker.OrderContext(false, 2);
                }
                else
                {
                    font.FindSymbol = NodeInvoker.ReduceNode(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // An embedded CMap stream is first recognised by its CMapName: Identity-H goes
                // through ReduceNode and Identity-V through OrderContext. Any other stream is
                // parsed with NodeInvoker.CleanBuilder.
                PdfCosName name = ((PdfCosDictionary)(PdfCosStream)encoding)[PdfNames.CMapName] as PdfCosName;
                if (name != null)
                {
                    if (name.Value == "Identity-H")
                    {
                        font.FindSymbol = NodeInvoker.ReduceNode("Identity-H");
                    }
                    else if (name.Value == "Identity-V")
                    {
                        font.FindSymbol = NodeInvoker.OrderContext(false, 2);
                    }
                }

                if (font.FindSymbol == null)
                {
                    font.FindSymbol = NodeInvoker.CleanBuilder((PdfCosStream)encoding);
                }
            }

            string subType = builder.GetKeyValueAsString(PdfNames.Subtype, "");

            // Program loading runs after the encoding is set and with cidFont true, so there is no
            // Zapf Dingbats fallback. The BaseFont read here is the parent's name when
            // SearchEditor rewrote it.
            LoadFromDescriptor(font, descriptor, builder.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, substitution);

            AddinScope device = font.PrintDrive.BatchBuildPage;
            if (device == null)
            {
                return null;
            }

            DriveEditor platform = device.DeployMenuItem;

            PdfCosStream n2gidMapStream = builder[PdfNames.CIDToGIDMap] as PdfCosStream;
            // A CIDToGIDMap stream is read as big-endian 16-bit glyph IDs, one per CID; an odd
            // trailing byte is ignored. Example: bytes 00 05 01 02 map CID 0 to glyph 5 and CID 1
            // to glyph 258.
            if (n2gidMapStream != null)
            {
                PdfStream cidToGIDMap = n2gidMapStream.DecodedStream;
                font.ResolveSelection = new ushort[cidToGIDMap.Length / 2];
                for (int codePoint = 0; codePoint < font.ResolveSelection.Length; ++codePoint)
                {
                    font.ResolveSelection[codePoint] = (ushort)((cidToGIDMap.ReadByte() << 8) + cidToGIDMap.ReadByte());
                }
            }
            else if (!font.ViewXmlFile)
            {
                // With neither a map stream nor an embedded program, the program is prepared with
                // CloneEmulator and a Unicode table is chosen from the character collection.
                // Orderings that are not listed get none.
                device.CloneEmulator();

                switch (registryOrdering)
                {
                    case "Adobe-Japan1":
                        font.DisablePackage = NodeInvoker.ReduceNode("unicode_jis");
                        break;

                    case "Adobe-Japan2":
                        font.DisablePackage = NodeInvoker.ReduceNode("unicode_japanese");
                        break;

                    case "Adobe-GB1":
                        font.DisablePackage = NodeInvoker.ReduceNode("unicode_gb");
                        break;

                    case "Adobe-CNS1":
                        font.DisablePackage = NodeInvoker.ReduceNode("unicode_china");
                        break;

                    case "Adobe-Korea1":
                        font.DisablePackage = NodeInvoker.ReduceNode("unicode_korean");
                        break;
                }
            }

            // ViewAspect is read from FindSymbol, which was set above when Encoding was a name or
            // a stream.
            font.ViewAspect = font.FindSymbol.BatchBuildPage;

            // On Mac and pathHeader platforms, the map stream, if present, is parsed again with
            // PdfNumberReader.ReadUShort, replacing the table built above.
            if (platform == DriveEditor.Mac || platform == DriveEditor.pathHeader)
            {
                PdfCosStream cidToGIDMapStream = builder[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cidToGIDMapStream != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream cidToGIDMap = cidToGIDMapStream.DecodedStream;
                    font.ResolveSelection = new ushort[cidToGIDMap.Length / 2];
                    for (int codePoint = 0; codePoint < font.ResolveSelection.Length; ++codePoint)
                    {
                        font.ResolveSelection[codePoint] = PdfNumberReader.ReadUShort(cidToGIDMap, buffer);
                    }
                }
            }

            // DW defaults to 1000 and becomes the width of a single default entry covering codes 0
            // to 65535.
            ushort defaultCharWidth = (ushort)builder.GetKeyValueAsNumber(PdfNames.DW, 1000);

            font.ToggleToolbar = new int[] { 0, 65535, defaultCharWidth };

            // W is parsed into flat triples of start, end and width. In the form c [w1 w2 ...],
            // each CID gets its own triple; in the form cfirst clast w, the range gets one triple.
            // Example: [1 [500 600] 10 20 300] yields (1,1,500), (2,2,600), (10,20,300).
            PdfCosArray wArray = builder[PdfNames.W] as PdfCosArray;
            if (wArray != null)
            {
                // Width
                int startRange;
                int width = 0;
                int endRange;

                PdfCosArray widthArray = null;
                List<int> widths = new List<int>();

                int insertPointer = 0;
                int wValRangeLength = wArray.Length;
                for (int i = 0; i < wValRangeLength; )
                {
                    // A trailing element without a following array or range ends the parse; groups
                    // already read are kept.
                    if (i + 1 >= wValRangeLength)
                    {
                        break;
                    }

                    // The start CID is truncated to ushort, so values wrap modulo 65536.
                    startRange = (ushort)wArray.GetElementAsNumber(i);

                    widthArray = wArray[i + 1] as PdfCosArray;

                    // Scanning back over stored triples, new entries go before every triple with a
                    // larger start. This keeps starts ascending when groups arrive out of order.
                    // Example: with (10,20,300) stored, a later start of 5 inserts at position 0.
                    insertPointer = widths.Count;
                    for (int pos = widths.Count - 3; pos >= 0; pos -= 3)
                    {
                        if (startRange >= widths[pos])
                        {
                            break;
                        }

                        insertPointer = pos;
                    }

                    if (widthArray != null)
                    {
                        int wValWidthArrlen = widthArray.Length;
                        for (int j = 0; j < wValWidthArrlen; j++)
                        {
                            width = (int)widthArray.GetElementAsNumber(j);

                            widths.Insert(insertPointer++, (int)(ushort)(startRange + j));
                            widths.Insert(insertPointer++, (int)(ushort)(startRange + j));
                            widths.Insert(insertPointer++, width);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range form that lacks its width element ends the parse.
                        if (i + 2 >= wValRangeLength)
                        {
                            break;
                        }

                        endRange = (int)wArray.GetElementAsNumber(i + 1);
                        width = (int)wArray.GetElementAsNumber(i + 2);

                        widths.Insert(insertPointer++, startRange);
                        widths.Insert(insertPointer++, endRange);
                        widths.Insert(insertPointer++, width);

                        i += 3;
                    }
                }

                // When the first triple does not start at CID 0, a (0,0,0) triple is put in front,
                // as in the example above, which starts at 1.
                if (widths.Count > 0)
                {
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                font.RebuildTeltanex = widths.ToArray();
            }

            // W2 uses the same scheme with groups of five: start, end, vertical width and the two
            // position values. The array form reads values in threes per CID and ignores a
            // trailing partial triple; the range form needs five elements.
            PdfCosArray w2Array = builder[PdfNames.W2] as PdfCosArray;
            if (w2Array != null)
            {
                // Width2
                int startRange;
                int width;
                int posX;
                int posY;
                int endRange;

                PdfCosArray widthArray = null;
                List<int> widths = new List<int>();

                int insertPointer = 0;
                int wValRangeLength = w2Array.Length;
                for (int i = 0; i < wValRangeLength;)
                {
                    if (i + 1 >= wValRangeLength)
                    {
                        break;
                    }

                    startRange = (ushort)w2Array.GetElementAsNumber(i);

                    widthArray = w2Array[i + 1] as PdfCosArray;

                    insertPointer = widths.Count;
                    for (int pos = widths.Count - 5; pos >= 0; pos -= 5)
                    {
                        if (startRange >= widths[pos])
                        {
                            break;
                        }

                        insertPointer = pos;
                    }

                    if (widthArray != null)
                    {
                        int wValWidthArrlen = widthArray.Length / 3;
                        for (int j = 0; j < wValWidthArrlen; j++)
                        {
                            width = (int)widthArray.GetElementAsNumber(3 * j);
                            posX = (int)widthArray.GetElementAsNumber(3 * j + 1);
                            posY = (int)widthArray.GetElementAsNumber(3 * j + 2);

                            widths.Insert(insertPointer++, (int)(ushort)(startRange + j));
                            widths.Insert(insertPointer++, (int)(ushort)(startRange + j));
                            widths.Insert(insertPointer++, width);
                            widths.Insert(insertPointer++, posX);
                            widths.Insert(insertPointer++, posY);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 4 >= wValRangeLength)
                        {
                            break;
                        }

                        endRange = (int)w2Array.GetElementAsNumber(i + 1);
                        width = (int)w2Array.GetElementAsNumber(i + 2);
                        posX = (int)w2Array.GetElementAsNumber(i + 3);
                        posY = (int)w2Array.GetElementAsNumber(i + 4);

                        widths.Insert(insertPointer++, startRange);
                        widths.Insert(insertPointer++, endRange);
                        widths.Insert(insertPointer++, width);
                        widths.Insert(insertPointer++, posX);
                        widths.Insert(insertPointer++, posY);

                        i += 5;
                    }
                }

                if (widths.Count > 0)
                {
                    if (widths[0] != 0)
                    {
                        // A group of five zeros is put in front when the first start is not 0.
                        widths.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                // CheckPath is assigned only when W2 is present.
                font.CheckPath = widths.ToArray();
            }

            return font;
        }

        /// <summary>
        /// Builds a font over a fixed Wingdings-Regular program loaded with no stream. It then
        /// applies the dictionary's FontMatrix, FontBBox, encoding, widths and CharProcs to that
        /// program viewed as a DockingPaneDesigner.
        /// </summary>
        internal static GroupEditor SelectControl(PdfCosDictionary builder)
        {
            string baseFont = builder.GetKeyValueAsString(PdfNames.BaseFont, "");
            GroupEditor font = new GroupEditor();
            font.PrintDrive = SelectionSite.UncheckGroup(null, "Wingdings-Regular", "", 0, false, false, false);

            DockingPaneDesigner device = font.PrintDrive.BatchBuildPage as DockingPaneDesigner;

            PdfCosArray fMatrix = builder[PdfNames.FontMatrix] as PdfCosArray;
            if (fMatrix != null)
            {
                // Only a six-element FontMatrix is used; other lengths keep the program's existing
                // matrix.
                if (fMatrix.Length == 6)
                {

                    double[] matrix = BitmapCollection.SearchEditor(fMatrix);

                    device.DisablePane = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                }
            }

            PdfCosArray fBBox = builder[PdfNames.FontBBox] as PdfCosArray;
            if (fBBox != null)
            {
                // FontBBox is only taken when the array has four entries. Other lengths are
                // ignored here.
                if (fBBox.Length == 4)
                {
                    device.AddMenuItem = BitmapCollection.SearchEditor(fBBox);
                }
            }

            // The box is mapped through DisablePane, so it ends up in the space given by the font
            // matrix.
            device.AddMenuItem = device.DisablePane.TransformRectangle(
                    device.AddMenuItem[0],
                    device.AddMenuItem[1],
                    device.AddMenuItem[2],
                    device.AddMenuItem[3]);

            BuildGlyphMap(font, builder);
            // Widths are scaled by M11 times 1000. Example: M11 of 0.001 gives scale 1, so 500
            // stays 500; M11 of 0.01 gives scale 10, so a width of 50 becomes 500.
            LoadWidths(font, builder, device.DisablePane.M11 * 1000d);

            PdfCosDictionary charProcs = builder[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                // Glyph procedures are handed to the program after glyph mapping and widths are
                // set.
                device.DetachMenu(charProcs);
            }

            return font;
        }
    }
}
