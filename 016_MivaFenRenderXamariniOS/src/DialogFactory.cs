/*
 * Builds renderable font objects (MethodLoader) from PDF font dictionaries. ExitOptions handles
 * simple fonts, ClearClient handles composite fonts by passing their first descendant to
 * CreateCidFont, and BatchBuildServer builds the font whose glyphs come from CharProcs. Each path
 * fills one MethodLoader in a fixed order: LoadFontDescriptor (or a standard font) loads the font
 * program, then LoadEncoding builds the glyph names and the 256-entry code-to-glyph table, then
 * widths are read. LoadWidths can depend on the glyph names that LoadEncoding stores. Fonts loaded
 * through PdfFontSubstitution mappings are cached in its ClearClient dictionary, so every later
 * font that resolves to the same mapping key reuses that font program.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{
    /// <summary>
    /// Stateless static helpers; the only state kept between calls is the cache inside the
    /// PdfFontSubstitution argument.
    /// </summary>
    internal class DialogFactory
    {
        /// <summary>
        /// Loads a simple font. If the dictionary has a FontDescriptor, the font program comes from
        /// the descriptor; if not, the font is treated as a standard font by name. Returns null
        /// when no font program was obtained; otherwise encoding and widths are applied in that
        /// order.
        /// </summary>
        internal static MethodLoader ExitOptions(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
            
        {

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is absent or is not a dictionary (for example a name). It is used
            // only on the no-descriptor path, where it is passed as the noEncoding flag.
            bool encoding = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;

            MethodLoader font = new MethodLoader();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                LoadFontDescriptor(font, fontDescriptor, baseFont, subtype, false, fontSubstitution);
            }
            else
            {
                // For this one base font name, noEncoding is forced on whatever the Encoding entry
                // holds.
                if (baseFont == WindowQueue.ExitOptions(37511))
                {
                    encoding = true;
                }
                LoadStandardFont(font, baseFont, false, encoding);
            }

            // Stops before LoadEncoding, which dereferences the font program without a null check.
            if (font.CloseTextFile.NavigateComponent == null) { return null; }

            // Must run before LoadWidths. When Widths is missing, LoadWidths reads the glyph names
            // that LoadEncoding stores on the font program.
            LoadEncoding(font, fontDictionary);

            LoadWidths(font, fontDictionary);

            return font;
        }

        /// <summary>
        /// Loads a composite font. Only the first DescendantFonts entry is used, and it must be a
        /// dictionary with one of two accepted subtypes. Any other shape returns null.
        /// </summary>
        internal static MethodLoader ClearClient(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0) { return null; }

            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;

            if (descendantFont == null) { return null; }

            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype != WindowQueue.ExitOptions(41918) && subtype != WindowQueue.ExitOptions(41945)) { return null; }

            // Encoding and ToUnicode are taken from the parent dictionary, not from the
            // descendant.
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string baseFontDescendant = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The descendant dictionary is changed in place so that it carries the parent's
            // BaseFont. LoadFontDescriptor therefore sees the parent's name, and the change
            // remains on the shared dictionary for any later reader.
            if(baseFont != baseFontDescendant)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return CreateCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
        }

        /// <summary>
        /// Fills metrics from the descriptor and then picks where the font program comes from. When
        /// a substitution table is given, the order is: a fixed mapping key, then fontName plus a
        /// suffix, then embedded data, then the exact fontName, then a second fixed key, and
        /// finally a standard or substitute font. A mapped font is loaded once per key, and later
        /// fonts with the same key copy its CloseTextFile.
        /// </summary>
        private static void LoadFontDescriptor(MethodLoader font, PdfCosDictionary fontDescriptor, string fontName, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            string baseFont = fontName;
            // baseFont falls back to the descriptor's FontName and is used only to load the
            // program. Mapping keys and the standard/substitute loaders use fontName as given,
            // even if it is empty.
            if (baseFont == "")
            {
                baseFont = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags is kept as an int; LoadEncoding tests its value-4 bit to decide whether the
            // font is symbolic. Every metric defaults to 0 when its key is missing.
            font.SelectEditor = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.PublishBitmap = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.PublishMenuItem = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.SelectStream = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.NavigateTeltanex = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.AllocateProcess = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            font.CloneCondition = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // At most one embedded program is used, chosen in the order FontFile, then FontFile2,
            // then FontFile3.
            PdfCosStream fontdata = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

            // Marks the font as embedded. LoadEncoding checks this flag to decide whether default
            // encodings apply.
            font.ConnectAction = (fontdata != null);

            if (fontSubstitution != null)
            {
                // This fixed key is checked first, so when it is mapped it replaces every font,
                // including fonts that have embedded data.
                if (fontSubstitution.Mappings.ContainsKey(WindowQueue.ExitOptions(41972)))
                {
                    if (!fontSubstitution.ClearClient.ContainsKey(WindowQueue.ExitOptions(41972)))
                    {
                        bool result = LoadEmbeddedFont(font, baseFont, subtype, fontSubstitution.Mappings[WindowQueue.ExitOptions(41972)], false, isCidFont);
                        // The cache stores this MethodLoader under the key, so the mapped stream
                        // is parsed only once per PdfFontSubstitution instance.
                        fontSubstitution.ClearClient[WindowQueue.ExitOptions(41972)] = font;
                    }

                    // Both fresh and cached loads end here. ConnectAction is then cleared, because
                    // on a cache hit it still holds the embedded flag set above.
                    font.CloseTextFile = fontSubstitution.ClearClient[WindowQueue.ExitOptions(41972)].CloseTextFile;
                    font.ConnectAction = false;
                }
                else if (fontSubstitution.Mappings.ContainsKey(fontName + WindowQueue.ExitOptions(42025)))
                {
                    if (!fontSubstitution.ClearClient.ContainsKey(fontName + WindowQueue.ExitOptions(42025)))
                    {
                        bool result = LoadEmbeddedFont(font, baseFont, subtype, fontSubstitution.Mappings[fontName + WindowQueue.ExitOptions(42025)], false, isCidFont);
                        fontSubstitution.ClearClient[fontName + WindowQueue.ExitOptions(42025)] = font;
                    }

                    font.CloseTextFile = fontSubstitution.ClearClient[fontName + WindowQueue.ExitOptions(42025)].CloseTextFile;
                    font.ConnectAction = false;
                }
                else if (fontdata != null)
                {
                    // Embedded data is used only when neither override key is mapped.
                    bool result = LoadEmbeddedFont(font, baseFont, subtype, fontdata, isCidFont);
                } 
                else if (fontSubstitution.Mappings.ContainsKey(fontName))
                {
                    if (!fontSubstitution.ClearClient.ContainsKey(fontName))
                    {
                        bool result = LoadEmbeddedFont(font, baseFont, subtype, fontSubstitution.Mappings[fontName], false, isCidFont);
                        fontSubstitution.ClearClient[fontName] = font;
                    }

                    font.CloseTextFile = fontSubstitution.ClearClient[fontName].CloseTextFile;
                    font.ConnectAction = false;
                }
                else if (fontSubstitution.Mappings.ContainsKey(WindowQueue.ExitOptions(42062)))
                {
                    if (!fontSubstitution.ClearClient.ContainsKey(WindowQueue.ExitOptions(42062)))
                    {
                        bool result = LoadEmbeddedFont(font, baseFont, subtype, fontSubstitution.Mappings[WindowQueue.ExitOptions(42062)], false, isCidFont);
                        fontSubstitution.ClearClient[WindowQueue.ExitOptions(42062)] = font;
                    }

                    font.CloseTextFile = fontSubstitution.ClearClient[WindowQueue.ExitOptions(42062)].CloseTextFile;
                    font.ConnectAction = false;
                }
                else
                {
                    if (!isCidFont)
                    {
                        // A simple font loads as a standard font when PageTree.JoinDialog accepts
                        // its name and its subtype is not this one; in every other case, and
                        // always for CID fonts, it loads as a substitute.
                        if (PageTree.JoinDialog(baseFont) && subtype != WindowQueue.ExitOptions(3206))
                        {
                            LoadStandardFont(font, fontName, true, false);
                        }
                        else
                        {
                            LoadSubstituteFont(font, fontName, subtype, true, isCidFont);
                        }
                    }
                    else
                    {
                        LoadSubstituteFont(font, fontName, subtype, true, isCidFont);
                    }
                }
            }
            else if (fontdata != null)
            {
                bool result = LoadEmbeddedFont(font, baseFont, subtype, fontdata, isCidFont);
            }
            else
            {
                if (!isCidFont)
                {
                    if (PageTree.JoinDialog(baseFont) && subtype != WindowQueue.ExitOptions(3206))
                    {
                        LoadStandardFont(font, fontName, true, false);
                    }
                    else
                    {
                        LoadSubstituteFont(font, fontName, subtype, true, isCidFont);
                    }
                }
                else
                {
                    LoadSubstituteFont(font, fontName, subtype, true, isCidFont);
                }
            }

            // Last resort for simple fonts: if nothing produced a font program, a fixed standard
            // font name is loaded. CID fonts are left without one, and CreateCidFont then returns
            // null.
            if (font.CloseTextFile == null || font.CloseTextFile.NavigateComponent == null)
            {
                if (!isCidFont)
                {
                    LoadStandardFont(font, WindowQueue.ExitOptions(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name with no stream and an empty subtype, and marks it as not embedded.
        /// The program's SearchQueue replaces SelectEditor, so the symbolic test in LoadEncoding
        /// uses the standard font's value rather than the descriptor Flags.
        /// </summary>
        private static void LoadStandardFont(MethodLoader font, string fontName, bool isSubstitute, bool noEncoding)
        {
            font.ConnectAction = false;
            font.CloseTextFile = ActivityDictionary.AttachAction(null, "", fontName, 0, true, false, noEncoding);

            if (font.CloseTextFile.NavigateComponent != null)
            {
                font.SelectEditor = (int)font.CloseTextFile.NavigateComponent.SearchQueue;
            }
        }

        /// <summary>
        /// Asks ActivityDictionary for a non-embedded font of the given name and subtype, passing
        /// the CID flag through.
        /// </summary>
        private static void LoadSubstituteFont(MethodLoader font, string fontName, string subtype, bool isSubstitute, bool isCidFont)
        {
            font.ConnectAction = false;
            font.CloseTextFile = ActivityDictionary.AttachAction(null, subtype, fontName, 0, true, isCidFont, false);
        }

        /// <summary>
        /// A Subtype on the font-file stream's own dictionary takes precedence over the font's
        /// subtype. The decoded data is then loaded as embedded.
        /// </summary>
        private static bool LoadEmbeddedFont(MethodLoader font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
        {
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
            System.IO.Stream fontStream = fontFile.DecodedStream;
            return LoadEmbeddedFont(font, fontName, subtype, fontStream, true, isCidFont);
        }

        private static bool LoadEmbeddedFont(MethodLoader font, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
        {
            // The position is saved and restored around the parse. A stream held in the
            // substitution mappings can then be read again from the same place by a later call.
            long streamPosition = fontStream.Position;

            font.ConnectAction = embedded;
            font.CloseTextFile = ActivityDictionary.AttachAction(fontStream, subtype, fontName, 0, true, isCidFont, false);
            fontStream.Position = streamPosition;

            // True when ActivityDictionary returned a font object.
            return font.CloseTextFile != null;
        }

        /// <summary>
        /// Chooses a cmap subtable, builds 256 glyph names from the Encoding entry, and maps each
        /// code 0..255 to a glyph index using a strategy picked by the font type. Codes that have a
        /// glyph but no name get one filled in. The names, the table and an encoding object are
        /// then stored on the font.
        /// </summary>
        private static void LoadEncoding(MethodLoader font, PdfCosDictionary fontDictionary)
        {
            AddinLoader fontProgram = font.CloseTextFile.NavigateComponent;

            int i = 0;

            // Bit value 4 of the font flags marks a symbolic font. The result changes both the
            // default encoding and the cmap lookup path.
            bool symbolic = (font.SelectEditor & 4) == 4;

            OtfEncodingRecordTable map = null;

            // Defaults to the first subtable. The loop below may replace it.
            if (fontProgram.UnregisterPage != null)
            {
                if (fontProgram.UnregisterPage.Length > 0)
                {
                    map = fontProgram.UnregisterPage[0];
                }
            }

            TemplateHelper fontType = fontProgram.CloneResource;

            if (fontProgram.UnregisterPage != null)
            {
                for (i = 0; i < fontProgram.UnregisterPage.Length; i++)
                {
                    OtfEncodingRecordTable cmapTable = fontProgram.UnregisterPage[i];
                    // The loop never breaks, so the last matching subtable wins. For example, for
                    // the cmapTable type with subtables (3,1) followed by (1,0), map ends as
                    // (1,0). The (3,0) subtable is accepted only for symbolic fonts.
                    if (fontType == TemplateHelper.fontAvailable)
                    {
                        if (cmapTable.PlatformID == 7)
                        {
                            map = cmapTable;
                        }
                        else if (cmapTable.PlatformID == 3)
                        {
                            if (cmapTable.EncodingID == 1)
                            {
                                map = cmapTable;
                            }
                        }

                    }
                    else if (fontType == TemplateHelper.cmapTable)
                    {
                        if (cmapTable.PlatformID == 1 && cmapTable.EncodingID == 0)
                        {
                            map = cmapTable;
                        }
                        else if (cmapTable.PlatformID == 3)
                        {
                            if (cmapTable.EncodingID == 1)
                            {
                                map = cmapTable;
                            }
                            else if (symbolic && cmapTable.EncodingID == 0)
                            {
                                map = cmapTable;
                            }
                        }
                    }
                }
            }

            if (map != null)
            {
                // The chosen subtable is stored in SplitProject; the lookups further down test its
                // platform and encoding.
                fontProgram.SplitProject = map;
            }

            int code = 0;

            // Both arrays are indexed by a one-byte character code, 0..255.
            ushort[] charToGlyph = new ushort[256];
            string[] names = new string[256];

            PdfCosName fontEncoding = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (fontEncoding != null)
            {
                // font dictionary specifies a predefined encoding
                names = TemplateManager.PrintXmlFile(fontEncoding.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    // font program specifies encoding with a base encoding and a 'differences
                    PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    // An explicit BaseEncoding wins. Without one, a default table is used only for
                    // fonts that are neither embedded nor symbolic; otherwise names stays all null
                    // before the differences are applied.
                    if (baseEncoding != null)
                    {
                        // there is a base encoding, use it
                        names = TemplateManager.PrintXmlFile(baseEncoding.Value);
                    }
                    else if (!font.ConnectAction && !symbolic)
                    {
                        names = TemplateManager.PrintXmlFile(WindowQueue.ExitOptions(37404));
                    }

                    // now apply differences if any
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    // A number sets the current code, and each following name fills that code and
                    // then advances. For example [32, A, B] sets names[32] to A and names[33] to
                    // B, each with its first character removed. Names of length 1 or shorter are
                    // skipped without advancing the code, and codes outside 0..255 are ignored.
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber codee = differences[i] as PdfCosNumber;
                            if (codee != null)
                            {
                                code = (int)codee.Value;
                            }

                            PdfCosName differenceNamee = differences[i] as PdfCosName;
                            if (differenceNamee != null && code >= 0 && code < names.Length)
                            {
                                if (differenceNamee.Value.Length > 1)
                                {
                                    names[code++] = differenceNamee.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {

                    // With no Encoding entry, an embedded font of the fontAvailable type keeps its
                    // program's own names. A non-embedded, non-symbolic font gets the default
                    // table. Otherwise two specific program names get fixed tables, and any other
                    // font is left with all-null names.
                    if (font.ConnectAction && font.CloseTextFile.NavigateComponent.CloneResource == TemplateHelper.fontAvailable)
                    {
                        names = (font.CloseTextFile.NavigateComponent as BuilderTable).SplitNetwork;
                    }
                    else if (!font.ConnectAction && !symbolic)
                    {
                        names = TemplateManager.PrintXmlFile(WindowQueue.ExitOptions(37404));
                    }
                    else if (font.CloseTextFile.NavigateComponent.InsertView == WindowQueue.ExitOptions(42102))
                    {
                        names = TemplateManager.PrintXmlFile(WindowQueue.ExitOptions(3271));
                    }
                    else if (font.CloseTextFile.NavigateComponent.InsertView == WindowQueue.ExitOptions(42115))
                    {
                        names = TemplateManager.PrintXmlFile(WindowQueue.ExitOptions(37511));
                    }
                }
            }

            // Assigned to the program here and assigned again, with the gaps filled, after the
            // glyph lookup.
            fontProgram.SplitNetwork = names;

            // Baseline: every code is first looked up as a character code. The type-specific
            // passes below overwrite only codes that have a name.
            for (i = 0; i < 0x100; i++)
            {
                charToGlyph[i] = (ushort)fontProgram.UncheckPlugin(i); // build-in to glyph
            }

            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // The dictionary's Subtype overrides the program's own type. For three subtypes the
            // result depends on the program's class; the two CID subtypes get fixed types; any
            // other subtype keeps the program's type.
            TemplateHelper type = fontType; 
            if (subtype == WindowQueue.ExitOptions(3176))
            {
                type = TemplateHelper.fontAvailable;
                if (fontProgram is QueueFactory)
                {
                    type = (fontProgram as QueueFactory).ToggleControl;
                }
                if (fontProgram is SymbolSerializer)
                {
                    type = TemplateHelper.messageAvailable;
                }
            }
            else if (subtype == WindowQueue.ExitOptions(3189))
            {
                type = TemplateHelper.fontAvailable;
                if (fontProgram is QueueFactory)
                {
                    type = (fontProgram as QueueFactory).ToggleControl;
                }
                if (fontProgram is SymbolSerializer)
                {
                    type = TemplateHelper.messageAvailable;
                }
            }
            else if (subtype == WindowQueue.ExitOptions(3206))
            {
                if ((fontProgram is PageTree) || (fontProgram is DialogDesigner))
                {
                    type = TemplateHelper.fontAvailable;
                }
                else if (fontProgram is QueueFactory)
                {
                    type = (fontProgram as QueueFactory).ToggleControl;
                }
                else
                {
                    type = TemplateHelper.messageAvailable;
                }
            }
            else if (subtype == WindowQueue.ExitOptions(41918))
            {
                type = TemplateHelper.fontAvailable;
            }
            else if (subtype == WindowQueue.ExitOptions(41945))
            {
                type = TemplateHelper.messageAvailable;
            }

            // Lookup by glyph name. Codes without a name keep their baseline result.
            if (type == TemplateHelper.fontAvailable)
            {
                for (i = 0; i < 0x100; i++)
                {
                    if (names[i] != null)
                    {
                        charToGlyph[i] = (ushort)fontProgram.TestServer(names[i]);
                    }
                }
            }
            else if (type == TemplateHelper.cmapTable)
            {
                // For a non-symbolic font with a Windows subtable, names are converted to Unicode
                // through the Adobe glyph list and then looked up in the cmap. For example, a name
                // that yields 0x41 maps to UncheckPlugin(0x41); a name unknown to the list maps to
                // glyph 0.
                if ((symbolic == false) && (fontProgram.SplitProject != null) && (fontProgram.SplitProject.PlatformID == 3))
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (names[i] != null)
                        {
                            int uni = PdfAdobeGlyphList.LookupGlyphCode(names[i]);
                            if (uni == 0x0000)
                            {
                                charToGlyph[i] = 0;
                            }
                            else
                            {
                                charToGlyph[i] = (ushort)fontProgram.UncheckPlugin(uni);
                            }
                        }
                    }
                }
                else if ((symbolic == false) && (fontProgram.SplitProject != null) && (fontProgram.SplitProject.PlatformID == 1))
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (names[i] != null)
                        {
                            // For a Mac subtable, the name's index in TemplateManager.rootPath is
                            // used as the character code. An index of 0 or -1 (not found) falls
                            // back to lookup by name.
                            code = Array.IndexOf<string>(TemplateManager.rootPath, names[i]);
                            if (code <= 0)
                            {
                                charToGlyph[i] = (ushort)fontProgram.TestServer(names[i]);
                            }
                            else
                            {
                                charToGlyph[i] = (ushort)fontProgram.UncheckPlugin(code);
                            }
                        }
                    }
                }
                else if ((fontProgram.SplitProject == null) || (fontProgram.SplitProject.Encoding != PdfFontEncoding.WindowsSymbol))
                {
                    for (i = 0; i < 0x100; i++)
                    {
                        if (names[i] != null)
                        {
                            charToGlyph[i] = (ushort)fontProgram.TestServer(names[i]);
                            if (charToGlyph[i] == 0)
                            {
                                charToGlyph[i] = (ushort)fontProgram.UncheckPlugin(i);
                            }
                        }
                    }
                }
            }
            // Every code that maps to a glyph is given a name. The name comes from the program's
            // SplitNetwork at that code when present, and otherwise from
            // TemplateManager.handlerPosition.
            for (i = 0; i < 0x100; i++)
            {
                if (charToGlyph[i] != 0 && names[i] == null)
                {
                    // missing
                    if (fontProgram.SplitNetwork != null && fontProgram.SplitNetwork[i] != null)
                    {
                        names[i] = fontProgram.SplitNetwork[i];
                    }
                    else
                    {
                        names[i] = TemplateManager.handlerPosition[i];
                    }
                }
            }
            fontProgram.SplitNetwork = names;

            font.InsertAssembly = charToGlyph;

            // A named Encoding's name is recorded on the encoding object. Dictionary encodings and
            // missing encodings leave DeleteCommand unset.
            font.RegisterPlugin = StoreToken.PublishBitmap(true, 1);

            if (fontEncoding != null)
            {
                font.RegisterPlugin.DeleteCommand = fontEncoding.Value;
            }
        }

        /// <summary>
        /// Simple fonts use widths exactly as stored, with a scale of 1.0.
        /// </summary>
        private static void LoadWidths(MethodLoader font, PdfCosDictionary fontDictionary)
            
        {
            LoadWidths(font, fontDictionary, 1.0);
        }
        /// <summary>
        /// Expects EditPage to already hold at least three entries, with entry 2 being the default
        /// width. With a Widths array, it builds (first code, last code, width) triples, one per
        /// code, multiplied by scale before truncation to int.
        /// </summary>
        private static void LoadWidths(MethodLoader font, PdfCosDictionary fontDictionary, double scale)
            
        {
            font.EditPage[2] = (ushort)font.CloneCondition;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            int firstChar;
            int lastChar;
            int code;
            int l;
            int i;

            if (widths != null)
            {
                firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A range that is negative, above 255 or reversed collapses to the single code 0,
                // so only the first width is used.
                if (firstChar < 0 || lastChar > 0xff || firstChar > lastChar)
                {
                    // invalid char codes
                    firstChar = lastChar = 0;
                }

                code = 0;

                // The array is sized from the range, not from Widths. If Widths is shorter, the
                // trailing triples stay 0,0,0; for example FirstChar 32, LastChar 34 with two
                // widths leaves the last triple empty.
                font.ExtractLine = new int[(lastChar - firstChar + 1) * 3];

                l = (lastChar - firstChar + 1);

                if (l > widths.Length)
                {
                    l = widths.Length;
                }

                for (i = 0; i < l; i++)
                {
                    code = (int)(widths.GetElementAsNumber(i) * scale);

                    // For example, FirstChar 32 with widths [250, 333] gives [32,32,250,
                    // 33,33,333]. With scale 10, a width of 50 becomes 500.
                    font.ExtractLine[3 * i] = (i + firstChar);
                    font.ExtractLine[3 * i + 1] = (i + firstChar);
                    font.ExtractLine[3 * i + 2] = code;
                }
                // With explicit widths, EditPage keeps MissingWidth as its default width.
                return;
            }

            // assume all glyphs are 1em wide
            font.EditPage = new int[] { 0, 0x0ffff, 1000 };

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont == "")
            {
                // An empty BaseFont is replaced by a fixed font name before the width lookup.
                baseFont = WindowQueue.ExitOptions(3142);
            }
            font.ExtractLine = PageTree.IncreaseContext(baseFont, font.CloseTextFile.NavigateComponent.SplitNetwork); ;
        }

        /// <summary>
        /// Builds a CID font. Returns null when there is no FontDescriptor, when no font program
        /// loads, or when the Encoding is neither a name nor a stream. It also reads CIDToGIDMap,
        /// default and per-CID widths (W), and vertical metrics (W2).
        /// </summary>
        private static MethodLoader CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encodingObject, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            MethodLoader font = new MethodLoader();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null) { return null; }

            var cidSystemInfo = "";

            PdfCosDictionary CIDSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (CIDSystemInfo != null)
            {
                var readRegistry = CIDSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                var order = CIDSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                // The Registry and Ordering values joined by a fixed separator. This string is
                // compared below to choose a predefined CMap for non-embedded fonts; with no
                // CIDSystemInfo it stays empty and matches none of them.
                cidSystemInfo = readRegistry + WindowQueue.ExitOptions(37401) + order;
            }

            PdfCosName encoding = encodingObject as PdfCosName;
            if (encoding != null)
            {
                // Two specific CMap names get PublishBitmap with a differing first argument. Any
                // other name is resolved through CloneCondition.
                if (encoding.Value == WindowQueue.ExitOptions(42140))
                {
                    font.RegisterPlugin = StoreToken.PublishBitmap(true, 2);
                }
                else if (encoding.Value == WindowQueue.ExitOptions(42163))
                {
                    font.RegisterPlugin = StoreToken.PublishBitmap(false, 2);
                }
                else
                {
                    font.RegisterPlugin = StoreToken.CloneCondition(encoding.Value);
                }
            }
            else if (encodingObject is PdfCosStream)
            {
                // An embedded CMap stream whose CMapName matches one of two known names uses a
                // predefined object. Any other stream is parsed from its contents.
                PdfCosName cmapName = ((PdfCosDictionary)((PdfCosStream)encodingObject))[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == WindowQueue.ExitOptions(42186))
                    {
                        font.RegisterPlugin = StoreToken.CloneCondition(WindowQueue.ExitOptions(759));
                    }
                    else if (cmapName.Value == WindowQueue.ExitOptions(42205))
                    {
                        font.RegisterPlugin = StoreToken.PublishBitmap(true, 2);
                    }
                }

                if (font.RegisterPlugin == null)
                {
                    font.RegisterPlugin = StoreToken.PublishMenuItem(encodingObject as PdfCosStream);
                }
            }

            string subType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            // Called with isCidFont set to true, so the final standard-font fallback in
            // LoadFontDescriptor is skipped, and the font program may still be absent afterwards.
            LoadFontDescriptor(font, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, fontSubstitution);

            AddinLoader fontProgram = font.CloseTextFile != null ? font.CloseTextFile.NavigateComponent : null;
            if (fontProgram == null) { return null; }

            TemplateHelper fontType = fontProgram.CloneResource;

            PdfCosStream cmap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cmap != null)
            {
                // Each CID maps to a big-endian 16-bit glyph index. For example, the bytes 00 05
                // give InsertAssembly[0] = 5. An odd trailing byte is ignored because the length
                // is halved with integer division.
                MivaFen.Core.PdfStream MapStreamIndex = cmap.DecodedStream;
                font.InsertAssembly = new ushort[MapStreamIndex.Length / 2];
                for (int k = 0; k < font.InsertAssembly.Length; k++)
                {
                    font.InsertAssembly[k] = (ushort)((MapStreamIndex.ReadByte() << 8) + MapStreamIndex.ReadByte());
                }
            }
            else if (!font.ConnectAction)
            {
                fontProgram.PrintDockingPane();

                if (cidSystemInfo == WindowQueue.ExitOptions(42226))
                {
                    font.AllocateStore = StoreToken.CloneCondition(WindowQueue.ExitOptions(339));
                }
                else if (cidSystemInfo == WindowQueue.ExitOptions(42247))
                {
                    font.AllocateStore = StoreToken.CloneCondition(WindowQueue.ExitOptions(372));
                }
                else if (cidSystemInfo == WindowQueue.ExitOptions(42266))
                {
                    font.AllocateStore = StoreToken.CloneCondition(WindowQueue.ExitOptions(403));
                }
                else if (cidSystemInfo == WindowQueue.ExitOptions(42291))
                {
                    font.AllocateStore = StoreToken.CloneCondition(WindowQueue.ExitOptions(440));
                }
                else if (cidSystemInfo == WindowQueue.ExitOptions(42316))
                {
                    font.AllocateStore = StoreToken.CloneCondition(WindowQueue.ExitOptions(477));
                }
            }

            // An encoding that is neither a name nor a stream leaves RegisterPlugin null; such a
            // font is not loaded.
            if (font.RegisterPlugin == null) { return null; }

            // Copies the encoding object's NavigateComponent onto the font.
            font.HideAspect = font.RegisterPlugin.NavigateComponent;

            // For these two font types, the map is read again through PdfNumberReader and replaces
            // the earlier table. If there is no map and EnableToolbox is set, the load throws
            // NotSupportedException to the caller.
            if (fontType == TemplateHelper.cmapTable || fontType == TemplateHelper.rootPath)
            {
                PdfCosStream cmap2 = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cmap2 != null)
                {
                    var buf = new byte[64];
                    MivaFen.Core.PdfStream MapStreamIndex = cmap2.DecodedStream;
                    font.InsertAssembly = new ushort[MapStreamIndex.Length / 2];
                    for (int k = 0; k < font.InsertAssembly.Length; k++)
                    {
                        font.InsertAssembly[k] = MivaFen.Services.PdfNumberReader.ReadUShort(MapStreamIndex, buf);
                    }
                }
                else if (font.CloseTextFile.EnableToolbox)
                {
                    throw new NotSupportedException();
                }
            }

            // DW defaults to 1000 and is stored as the width for a range covering every CID from 0
            // to 0xFFFF.
            ushort DW = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

            font.EditPage = new int[] { 0, 0x0ffff, DW };

            // W is an array with pattern c [ w1 w2 ... ] meaning one w for every character code starting with c
            // or c_first c_last w meaning one w for all character codes in the range c_first to c_last
            PdfCosArray W = cidFont[PdfNames.W] as PdfCosArray;
            // The W entries are parsed into (first, last, width) triples. The list is kept ordered
            // by start code: each group is inserted after the last existing triple whose start is
            // less than or equal to its own. For example, W [1 [500 600] 10 20 700] gives
            // [1,1,500, 2,2,600, 10,20,700].
            if (W != null)
            {
                int c;
                int i;
                int w;
				int l;
                int n;
                int count;

				PdfCosArray cidsArray = null;

                List<int> widths = new List<int>();

                // find insertion point
                int insert = 0;

                l = W.Length;

                for (i = 0; i < l; i++)
                {
                    // A trailing element with nothing after it ends parsing.
                    if (i + 1 >= l)
                    {
                        break;
                    }

                    c = (ushort)W.GetElementAsNumber(i);
                    cidsArray = W[i + 1] as PdfCosArray;

                    insert = widths.Count;

                    // Scans triples from the end backwards. For example, with existing starts 1
                    // and 10 and a new c of 5, the scan stops at start 1, so insert points just
                    // after that triple.
                    for (int j = (widths.Count - 3); j >= 0; j -= 3) // 3:0..2
                    {
                        if (c >= widths[j])
                        {
                            break;
                        }
                        insert = j;
                    }

                    if (cidsArray != null)
                    {
                        count = cidsArray.Length;
						for (n = 0; n < count; n++)
                        {
                            w = (int)cidsArray.GetElementAsNumber(n);
                            widths.Insert(insert++, (ushort)(c + n));
                            widths.Insert(insert++, (ushort)(c + n));
                            widths.Insert(insert++, w);
                        }
                        // Skips the width array. The loop's own increment then moves to the next
                        // start code.
                        i++;
                    }
                    else
                    {
                        // The range form needs both c_last and w; an incomplete group ends
                        // parsing.
                        if (i + 2 >= l)
                        {
                            break;
                        }
                        int cMax = (int)W.GetElementAsNumber(i + 1);
                        w = (int)W.GetElementAsNumber(i + 2);
                        widths.Insert(insert++, c);
                        widths.Insert(insert++, cMax);
                        widths.Insert(insert++, w);
                        i += 2;
                    }
                }

                // only copy data, if a width is specified
                // add an initial range if neccessary
                if (widths.Count > 0)
                {
                    // Makes the table start at code 0. The example above becomes [0,0,0, 1,1,500,
                    // ...].
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                font.ExtractLine = widths.ToArray();
            }

			// W2 is parsed the same way as W, but into five-value groups (first, last, w1y, w1x,
			// vy) ordered by start code. In the array form, values are taken three at a time and
			// any remainder is ignored.
			PdfCosArray W2 = cidFont[PdfNames.W2] as PdfCosArray;
			if (W2 != null)
			{
				int c;
				int i;
				int vy;
				int w1x;
				int w1y;
				int num;
				int l;
				int k;

				PdfCosArray wArray = null;

				List<int> w2s = new List<int>();

				// find insertion point
				int insert = 0;

				l = W2.Length;

				for (i = 0; i < l; i++)
				{
					if (i + 1 >= l)
					{
						break;
					}

					c = (ushort)W2.GetElementAsNumber(i);
					wArray = W2[i + 1] as PdfCosArray;

					insert = w2s.Count;

					for (int j = (w2s.Count - 5); j >= 0; j -= 5) // 5:0..4
					{
						if (c >= w2s[j])
						{
							break;
						}
						insert = j;
					}

					if (wArray != null)
					{
						num = wArray.Length / 3;
						// For example, W2 [5 [-1000 500 880]] adds [5,5,-1000,500,880]. After the
						// 0-start check below it becomes [0,0,0,0,0, 5,5,-1000,500,880].
						for (k = 0; k < num; k++)
						{
							w1y = (int)wArray.GetElementAsNumber(3 * k + 0);
							w1x = (int)wArray.GetElementAsNumber(3 * k + 1);
							vy = (int)wArray.GetElementAsNumber(3 * k + 2);
							w2s.Insert(insert++, (ushort)(c + k));
							w2s.Insert(insert++, (ushort)(c + k));
							w2s.Insert(insert++, w1y);
							w2s.Insert(insert++, w1x);
							w2s.Insert(insert++, vy);
						}
						i++;
					}
					else
					{
						// The range form needs four more values (c_last, w1y, w1x, vy); fewer
						// values end parsing.
						if (i + 4 >= l)
						{
							break;
						}
						int cMax = (int)W2.GetElementAsNumber(i + 1);
						w1y = (int)W2.GetElementAsNumber(i + 2);
						w1x = (int)W2.GetElementAsNumber(i + 3);
						vy = (int)W2.GetElementAsNumber(i + 4);
						w2s.Insert(insert++, c);
						w2s.Insert(insert++, cMax);
						w2s.Insert(insert++, w1y);
						w2s.Insert(insert++, w1x);
						w2s.Insert(insert++, vy);
						i += 4;
					}
				}

				// only copy data, if a width is specified
				// add an initial range if neccessary
				if (w2s.Count > 0)
				{
					if (w2s[0] != 0)
					{
						w2s.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
					}
				}

				font.InsertActivity = w2s.ToArray();
			}

			return font;
        }

        // Type3 - build font

        internal static MethodLoader BatchBuildServer(PdfCosDictionary fontDictionary)
            {
                // Builds the font whose glyphs are drawn by CharProcs procedures. It creates a
                // program with no stream and a fixed subtype, applies FontMatrix and FontBBox, and
                // then runs LoadEncoding and the scaled LoadWidths. LoadFontDescriptor is never
                // called here, so Flags are never read from a descriptor.
                string runtimeBaseName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            MethodLoader font = new MethodLoader();
            font.CloseTextFile = ActivityDictionary.AttachAction(null, WindowQueue.ExitOptions(3225), "", 0, false, false, false);

            LineDictionary bf = font.CloseTextFile.NavigateComponent as LineDictionary;
            
            // FontMatrix is used only when it has exactly six values. Any other length leaves the
            // program's existing SearchBookmark in place.
            PdfCosArray FontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            if (FontMatrix != null)
            {
            	switch (FontMatrix.Length)
            	{
            		case 6:
            			double[] xvalues = IconSettings.ClearClient(FontMatrix);
                    	bf.SearchBookmark = new MivaFen.Graphics.PdfMatrix(xvalues[0], xvalues[1], xvalues[2], xvalues[3], xvalues[4], xvalues[5]);
                    	break;
                	default:
                		break;
                }
            }

            // FontBBox is used only when it has exactly four values.
            PdfCosArray FontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (FontBBox != null)
            {
            	switch (FontBBox.Length)
            	{
            		case 4:
           				bf.AllocateCondition = IconSettings.ClearClient(FontBBox);
                    	break;
                	default:
                		break;
                }
            }

            // The four box values are passed through the matrix's TransformRectangle, and the
            // result replaces the stored box.
            bf.AllocateCondition = bf.SearchBookmark.TransformRectangle(bf.AllocateCondition[0], bf.AllocateCondition[1], bf.AllocateCondition[2], bf.AllocateCondition[3]);

            LoadEncoding(font, fontDictionary); // font parameters + encoding

            // Widths are multiplied by the matrix's M11 times 1000. For example, M11 = 0.001 gives
            // a scale of 1, and M11 = 0.01 turns a width of 50 into 500.
            LoadWidths(font, fontDictionary, bf.SearchBookmark.M11 * 1000); // glyph widths

            // init glyph map to char proc map
            PdfCosDictionary CharProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            // The CharProcs dictionary is handed to the program to link its glyph map to the
            // character procedures.
            if (CharProcs != null)
            {
                bf.DisconnectWindow(CharProcs);
            }

            return font;
        }
    }
}
