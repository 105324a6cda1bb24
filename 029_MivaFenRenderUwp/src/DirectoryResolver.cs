/*
 * Turns a PDF font dictionary into an AssemblyResolver that the renderer draws text with, covering
 * simple fonts (SplitBuilder), composite fonts through their first descendant (OrderTextFile, then
 * CreateCidFont) and Type3 fonts (ShowBuilder). Every path first gets a font program into
 * UncheckAddin, through LoadDescriptorFont or the standard and system loaders, and only then fills
 * code-to-glyph tables and width tables, because BuildEncoding and BuildWidths read that program.
 * LoadDescriptorFont chooses, in a fixed priority order, among forced substitutions, an embedded
 * font stream, name-based substitutions, a standard font and a system font. The only state kept
 * across calls is the caller's PdfFontSubstitution, whose ExitEditor dictionary caches loaded
 * substitutes by key.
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

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds only static methods and no fields, so every call works on the dictionaries and
    /// substitution object it is given.
    /// </summary>
    internal class DirectoryResolver
    {
        /// <summary>
        /// Returns null when no program object could be loaded, so callers must handle a null
        /// result.
        /// </summary>
        internal static AssemblyResolver SplitBuilder(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            var baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            var subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is missing or is a name rather than a dictionary; this value is
            // used only by the branch without a descriptor.
            var symbolic = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            var fontInfo = new AssemblyResolver();

            var fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            // With a descriptor, the full selection in LoadDescriptorFont runs (isCidFont false,
            // so the Courier fallback can apply); without one, the font is looked up only by name
            // as a standard font.
            if (fontDescriptor != null)
            {
                LoadDescriptorFont(fontInfo, fontDescriptor, baseFont, subtype, false, substitution);
            }
            else
            {
                // Only the no-descriptor path forces ZapfDingbats to symbolic, whatever the
                // Encoding entry holds.
                if ((baseFont == "/ZapfDingbats"))
                {
                    symbolic = true;
                }

                LoadStandardFont(fontInfo, baseFont, false, symbolic);
            }

            // The null result covers both a failed descriptor load and a standard font lookup that
            // gave no program.
            if (fontInfo.UncheckAddin.FindMenu == null)
            {
                return null;
            }

            // BuildEncoding must run first: when the dictionary has no Widths, BuildWidths passes
            // the ShowGroup names that BuildEncoding just set to ComponentStack.SaveComponent.
            BuildEncoding(fontInfo, fontDictionary);
            BuildWidths(fontInfo, fontDictionary);

            return fontInfo;
        }

        /// <summary>
        /// Handles a composite font by reading only its first DescendantFonts entry; any later
        /// entries are ignored.
        /// </summary>
        internal static AssemblyResolver OrderTextFile(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            // An absent DescendantFonts entry, an empty array or a first element that is not a
            // dictionary each give null.
            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            var descendantFont = descendantFonts[0] as PdfCosDictionary;

            if (descendantFont == null)
            {
                return null;
            }

            var fontType = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");

            // Only the two CID font subtypes are accepted; any other subtype gives null rather
            // than a fallback.
            if (fontType != "/CIDFontType0" && fontType != "/CIDFontType2")
            {
                return null;
            }

            // Encoding is taken from the parent dictionary, since CreateCidFont receives the
            // descendant dictionary and would not see the parent's entries.
            var encodingName = fontDictionary[PdfNames.Encoding];
            var toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            var baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            var descendantBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // Writes the parent's BaseFont into the descendant dictionary itself, so
            // LoadDescriptorFont, which reads BaseFont from the descendant, builds its
            // substitution keys from the parent's name. This changes the shared document object,
            // so later readers of the descendant see the new name too.
            if (baseFont != descendantBaseFont)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return CreateCidFont(descendantFont, encodingName, toUnicode, substitution);
        }

        /// <summary>
        /// Fills fontInfo from a FontDescriptor and loads its font program. Each metric defaults to
        /// 0 when absent. The priority order is: forced default substitute, forced per-name
        /// substitute, embedded stream, per-name substitute, default substitute, standard font,
        /// system font.
        /// </summary>
        private static void LoadDescriptorFont(AssemblyResolver fontInfo, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
        {
            string fontName = baseFont;

            // An empty BaseFont falls back to the descriptor's FontName; substitution keys below
            // still use baseFont as given.
            if (fontName == "")
            {
                fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags is truncated to int here; LoadStandardFont may later overwrite JoinMenu with
            // the program's JoinControl.
            fontInfo.JoinMenu = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontInfo.ProcessFunction = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontInfo.FreeDeployment = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontInfo.CloseResource = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontInfo.DisableDomain = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontInfo.AddContext = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontInfo.FormatReference = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            var fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            var fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            var fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // FontFile wins over FontFile2, which wins over FontFile3, when more than one is
            // present.
            var embeddedFontStream = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

            // Marks the font as embedded before the choice below; every substitution and fallback
            // branch resets it to false.
            fontInfo.RemoveOptions = embeddedFontStream != null;

            // A "/Default;forcesubstitution" mapping replaces every font, even one with an
            // embedded stream, with the same substitute.
            if (substitution != null && substitution.Mappings.ContainsKey("/Default;forcesubstitution"))
            {
                // On the first use of a key the substitute is loaded into this fontInfo and the
                // object itself is cached, whether or not the load succeeded; later fonts with the
                // same key take UncheckAddin from that cached entry instead of loading again.
                if (substitution.ExitEditor.ContainsKey("/Default;forcesubstitution") == false)
                {
                    bool nsucc = LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings["/Default;forcesubstitution"], false, isCidFont);
                    substitution.ExitEditor["/Default;forcesubstitution"] = fontInfo;
                }
                // On a first load the cached entry is this same fontInfo, so this assignment
                // changes nothing; it matters only on later hits.
                fontInfo.UncheckAddin = substitution.ExitEditor["/Default;forcesubstitution"].UncheckAddin;
                fontInfo.RemoveOptions = false;
            }
            else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + ";forcesubstitution"))
            {
                if (substitution.ExitEditor.ContainsKey(baseFont + ";forcesubstitution") == false)
                {
                    bool nsucc = LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings[baseFont + ";forcesubstitution"], false, isCidFont);
                    substitution.ExitEditor[baseFont + ";forcesubstitution"] = fontInfo;
                }
                fontInfo.UncheckAddin = substitution.ExitEditor[baseFont + ";forcesubstitution"].UncheckAddin;
                fontInfo.RemoveOptions = false;
            }
            else if (embeddedFontStream != null)
            {
                // first try to process font stream
                bool succeeded = LoadEmbeddedFont(fontInfo, fontName, subtype, embeddedFontStream, isCidFont);
            }
            else
            {
                // Plain per-name mappings are checked only when the font has no embedded stream,
                // so embedded fonts are never replaced by them.
                if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
                {
                    if (substitution.ExitEditor.ContainsKey(baseFont) == false)
                    {
                        bool nsucc = LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);
                        substitution.ExitEditor[baseFont] = fontInfo;
                    }
                    fontInfo.UncheckAddin = substitution.ExitEditor[baseFont].UncheckAddin;
                    fontInfo.RemoveOptions = false;
                }
                else if (substitution != null && substitution.Mappings.ContainsKey("/Default"))
                {
                    if (substitution.ExitEditor.ContainsKey("/Default") == false)
                    {
                        bool nsucc = LoadEmbeddedFont(fontInfo, fontName, subtype, substitution.Mappings["/Default"], false, isCidFont);
                        substitution.ExitEditor["/Default"] = fontInfo;
                    }
                    fontInfo.UncheckAddin = substitution.ExitEditor["/Default"].UncheckAddin;
                    fontInfo.RemoveOptions = false;
                }
                else if (isCidFont == false && ComponentStack.ReplaceQueue(fontName) && subtype != "/TrueType")
                {
                    LoadStandardFont(fontInfo, baseFont, true, false);
                }
                else
                {
                    LoadSystemFont(fontInfo, baseFont, subtype, true, isCidFont);
                }
            }

            // Simple fonts that end with no program get "/CourierNew" as a standard font; CID
            // fonts are left without one, and CreateCidFont then returns null.
            if (fontInfo.UncheckAddin == null || fontInfo.UncheckAddin.FindMenu == null)
            {
                if (isCidFont == false)
                {
                    LoadStandardFont(fontInfo, "/CourierNew", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name alone, with no stream and no subtype, passing the symbolic flag on
        /// to StreamContext.TestNetwork.
        /// </summary>
        private static void LoadStandardFont(AssemblyResolver fontInfo, string fontName, bool substituted, bool symbolic)
        {
            fontInfo.RemoveOptions = false;
            fontInfo.UncheckAddin = StreamContext.TestNetwork(null, "", fontName, 0, true, false, symbolic);

            // When a program was found, its JoinControl replaces any Flags value read from a
            // descriptor, so BuildEncoding's flag test then uses the program's value.
            if (fontInfo.UncheckAddin.FindMenu != null)
            {
                fontInfo.JoinMenu = fontInfo.UncheckAddin.FindMenu.JoinControl;
            }
        }

        /// <summary>
        /// Like LoadStandardFont but passes the subtype and CID flag instead of the symbolic flag,
        /// and keeps JoinMenu unchanged.
        /// </summary>
        private static void LoadSystemFont(AssemblyResolver fontInfo, string fontName, string subtype, bool substituted, bool isCidFont)
        {
            fontInfo.RemoveOptions = false;
            fontInfo.UncheckAddin = StreamContext.TestNetwork(null, subtype, fontName, 0, true, isCidFont, false);
        }

        /// <summary>
        /// A Subtype entry on the font stream's own dictionary, when present, replaces the subtype
        /// from the font dictionary before the decoded stream is parsed as an embedded font.
        /// </summary>
        private static bool LoadEmbeddedFont(AssemblyResolver fontInfo, string fontName, string subtype, PdfCosStream fontStream, bool isCidFont)
        {
            subtype = fontStream.GetKeyValueAsString(PdfNames.Subtype, subtype);
            var stream = fontStream.DecodedStream;
            return LoadEmbeddedFont(fontInfo, fontName, subtype, stream, true, isCidFont);
        }

        /// <summary>
        /// Shared by embedded streams (embedded true) and substitution streams from Mappings
        /// (embedded false); RemoveOptions records which one was loaded.
        /// </summary>
        private static bool LoadEmbeddedFont(AssemblyResolver fontInfo, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
        {
            // The stream position is saved and restored so the stream is left where it was for any
            // later reader, such as the same substitution stream loaded again under another cache
            // key.
            long sourcePosition = fontStream.Position;
            fontInfo.RemoveOptions = embedded;
            fontInfo.UncheckAddin = StreamContext.TestNetwork(fontStream, subtype, fontName, 0, true, isCidFont, false);
            fontStream.Position = sourcePosition;

            // True only when an UncheckAddin object came back; whether it holds a program
            // (FindMenu) is checked by the callers.
            return fontInfo.UncheckAddin != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table (SplitConfig) and the per-code glyph names
        /// (ShowGroup) for a simple or Type3 font. It picks a cmap record, builds names from the
        /// Encoding entry, chooses a lookup style from the subtype and program class, then looks up
        /// each code.
        /// </summary>
        private static void BuildEncoding(AssemblyResolver fontInfo, PdfCosDictionary fontDictionary)
        {
            var fontProgram = fontInfo.UncheckAddin.FindMenu;
            int n = 0;

            // Tests bit value 4 of JoinMenu; in PDF font flags that value is the Symbolic bit. The
            // result gates the StandardEncoding defaults and two of the lookup styles below.
            bool allowNonsymbolic = (fontInfo.JoinMenu & 4) == 4;

            OtfEncodingRecordTable encodingRecordTable = null;

            // The first encoding record is the default when no record below matches.
            if (fontProgram.FormatForm != null)
            {
                if (fontProgram.FormatForm.Length != 0)
                {
                    encodingRecordTable = fontProgram.FormatForm[0];
                }
            }

            var encodingEntryTarget = fontProgram.JoinConnection;

            // The loop does not stop at a match; continue only skips the remaining tests, so the
            // last matching record wins. Under lineSet, records [Mactonish Standard, Windows
            // Unicode] end on Windows Unicode.
            if (fontProgram.FormatForm != null)
            {
                for (n = 0; n < fontProgram.FormatForm.Length; n++)
                {
                    var entry = fontProgram.FormatForm[n];
                    // Record choice uses the program's own JoinConnection; the lookup style later
                    // is recomputed from the dictionary's Subtype and can differ.
                    if (encodingEntryTarget == DriveInfo.colorInitialized)
                    {
                        if (entry.PlatformID == OtfPlatformID.Apple)
                        {
                            encodingRecordTable = entry;
                            continue;
                        }
                        if (entry.PlatformID == OtfPlatformID.Windows)
                        {
                            if (entry.EncodingID == OtfEncodingID.Unicode)
                            {
                                encodingRecordTable = entry;
                                continue;
                            }
                        }
                    }
                    else if (encodingEntryTarget == DriveInfo.lineSet)
                    {
                        if (entry.PlatformID == OtfPlatformID.Mactonish)
                        {
                            if (entry.EncodingID == OtfEncodingID.Standard)
                            {
                                encodingRecordTable = entry;
                                continue;
                            }
                        }
                        if (entry.PlatformID == OtfPlatformID.Windows)
                        {
                            if (entry.EncodingID == OtfEncodingID.Unicode)
                            {
                                encodingRecordTable = entry;
                                continue;
                            }
                        }
                        // Windows Standard records are accepted only when the flag bit is set.
                        if (allowNonsymbolic && entry.PlatformID == OtfPlatformID.Windows && entry.EncodingID == OtfEncodingID.Standard)
                        {
                            encodingRecordTable = entry;
                            continue;
                        }
                    }
                }
            }

            if (encodingRecordTable != null)
            {
                // A font with no encoding records keeps whatever UnregisterSolution it already
                // had.
                fontProgram.UnregisterSolution = encodingRecordTable;
            }

            int code = 0;

            ushort[] utf16Indexes = new ushort[256];
            var utf16Names = new string[256];

            // A name Encoding, for example "/WinAnsiEncoding", gives the whole name table from
            // MenuItemSet.IncreaseServer with no Differences step.
            var fontEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (fontEncodingName != null)
            {
                utf16Names = MenuItemSet.IncreaseServer(fontEncodingName.Value);
            }

            else
            {
                var fontEncodingObj = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (fontEncodingObj != null)
                {
                    PdfCosName baseEncoding = fontEncodingObj[PdfNames.BaseEncoding] as PdfCosName;

                    // A dictionary Encoding starts from its BaseEncoding; without one,
                    // StandardEncoding is used only for non-embedded fonts with the flag bit
                    // clear, otherwise the table stays all null before Differences.
                    if (baseEncoding != null)
                    {
                        utf16Names = MenuItemSet.IncreaseServer(baseEncoding.Value);
                    }
                    else if ((fontInfo.RemoveOptions == false && allowNonsymbolic == false))
                    {
                        utf16Names = MenuItemSet.IncreaseServer("/StandardEncoding");
                    }

                    PdfCosArray differences = fontEncodingObj[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // Differences mixes numbers and names: a number sets the current code and
                        // each name fills that code and moves to the next. [32 /space /exclam 65
                        // /A] fills 32 "space", 33 "exclam" and 65 "A", with the leading slash
                        // removed.
                        for (n = 0; n < differences.Length; n++)
                        {
                            PdfCosNumber index = differences[n] as PdfCosNumber;

                            if (index != null)
                            {
                                code = (int)index.Value;
                            }

                            PdfCosName chName = differences[n] as PdfCosName;

                            if (chName != null)
                            {
                                // A name whose code is outside the table, or that is only "/", is
                                // skipped without advancing the code.
                                if (code >= 0 && code < utf16Names.Length)
                                {
                                    if (chName.Value.Length > 1)
                                    {
                                        utf16Names[code++] = chName.Value.Substring(1);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded program under colorInitialized supplies
                    // its own ShowGroup names, which requires the program to be a MenuItemLayout.
                    if (fontInfo.RemoveOptions && fontInfo.UncheckAddin.FindMenu.JoinConnection == DriveInfo.colorInitialized)
                    {
                        utf16Names = (fontInfo.UncheckAddin.FindMenu as MenuItemLayout).ShowGroup;
                    }
                    else if ((fontInfo.RemoveOptions == false && allowNonsymbolic == false))
                    {
                        utf16Names = MenuItemSet.IncreaseServer("/StandardEncoding");
                    }
                    // symbolic font (Symbol, ZapfDingbats)
                    else if (fontInfo.UncheckAddin.FindMenu.ReplaceSymbol == "Symbol")
                    {
                        utf16Names = MenuItemSet.IncreaseServer("/Symbol");
                    }
                    else if (fontInfo.UncheckAddin.FindMenu.ReplaceSymbol == "ZapfDingbats")
                    {
                        utf16Names = MenuItemSet.IncreaseServer("/ZapfDingbats");
                    }
                }
            }

            // Names are stored before the lookups, so the program's SelectControl and
            // DisableMethod calls below run with this table in place.
            fontProgram.ShowGroup = utf16Names;

            // Baseline: each code is mapped through SelectControl; codes without a name keep this
            // value after the lookups below.
            for (n = 0; n < 256; n++)
            {
                utf16Indexes[n] = (ushort)fontProgram.SelectControl(n);
            }

            // The lookup style is recomputed from the dictionary's Subtype and the program's
            // class; a subtype not listed, such as "/Type3", keeps the program's JoinConnection.
            var subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            switch (subtype)
            {
                case "/Type1":

                    {
                        encodingEntryTarget = DriveInfo.colorInitialized;

                        // For Type1 a ConfigResolver program overrides the ResourceCollection
                        // value because its test runs second.
                        if (fontProgram is ResourceCollection)
                        {
                            encodingEntryTarget = (fontProgram as ResourceCollection).HideActivator;
                        }

                        if (fontProgram is ConfigResolver)
                        {
                            encodingEntryTarget = DriveInfo.lineSet;
                        }
                        break;
                    }
                case "/MMType1":

                    {
                        encodingEntryTarget = DriveInfo.colorInitialized;

                        if (fontProgram is ResourceCollection)
                        {
                            encodingEntryTarget = (fontProgram as ResourceCollection).HideActivator;
                        }

                        if (fontProgram is ConfigResolver)
                        {
                            encodingEntryTarget = DriveInfo.lineSet;
                        }

                        break;
                    }
                case "/TrueType":

                    {
                        if (fontProgram is ComponentStack || fontProgram is StubToken)
                        {
                            encodingEntryTarget = DriveInfo.colorInitialized;
                        }
                        else if (fontProgram is ResourceCollection)
                        {
                            encodingEntryTarget = (fontProgram as ResourceCollection).HideActivator;
                        }
                        else
                        {
                            encodingEntryTarget = DriveInfo.lineSet;
                        }

                        break;
                    }
                case "/CIDFontType0":

                    {
                        encodingEntryTarget = DriveInfo.colorInitialized;
                        break;
                    }
                case "/CIDFontType2":

                    {
                        encodingEntryTarget = DriveInfo.lineSet;
                        break;
                    }
            }

            // colorInitialized looks up every named code by glyph name through DisableMethod.
            if (encodingEntryTarget == DriveInfo.colorInitialized)
            {
                // prefer unicode
                for (n = 0; n < 256; n++)
                {
                    if (utf16Names[n] != null)
                    {
                        utf16Indexes[n] = (ushort)fontProgram.DisableMethod(utf16Names[n]);
                    }
                }
            }
            else if (encodingEntryTarget == DriveInfo.lineSet)
            {
                // With the flag bit clear and a Windows record, names go through the Adobe Glyph
                // List first: code 65 named "A" gives 0x41, then SelectControl(0x41). A name the
                // list lacks (0) maps the code to glyph 0.
                if ((!allowNonsymbolic && (fontProgram.UnregisterSolution != null && fontProgram.UnregisterSolution.PlatformID == OtfPlatformID.Windows)))
                {
                    for (n = 0; n < 256; n++)
                    {
                        if (utf16Names[n] != null)
                        {
                            {
                                var index = PdfAdobeGlyphList.LookupGlyphCode(utf16Names[n]);

                                if (index == 0)
                                {
                                    utf16Indexes[n] = 0;
                                    continue;
                                }

                                utf16Indexes[n] = (ushort)fontProgram.SelectControl(index);
                            }
                        }
                    }
                }
                else if (!allowNonsymbolic && fontProgram.UnregisterSolution != null
                    && fontProgram.UnregisterSolution.PlatformID == OtfPlatformID.Mactonish) // lookup by Standard encoding
                {
                    for (n = 0; n < 256; n++)
                    {
                        if (utf16Names[n] != null)
                        {
                            // With a Mactonish record, a name's position in
                            // MenuItemSet.cancelInitialized is passed to SelectControl; a name not
                            // found (-1) or at position 0 is looked up by name instead.
                            int index = Array.IndexOf(MenuItemSet.cancelInitialized, utf16Names[n]);

                            if (index <= 0)
                            {
                                // prefer unicode
                                utf16Indexes[n] = (ushort)fontProgram.DisableMethod(utf16Names[n]);
                            }
                            else
                            {
                                utf16Indexes[n] = (ushort)fontProgram.SelectControl(index);
                            }
                        }
                    }
                }
                else if (fontProgram.UnregisterSolution == null || fontProgram.UnregisterSolution.Encoding != PdfFontEncoding.Symbol)
                {
                    for (n = 0; n < 256; n++)
                    {
                        if (utf16Names[n] != null)
                        {
                            // prefer unicode
                            utf16Indexes[n] = (ushort)fontProgram.DisableMethod(utf16Names[n]);
                            if (utf16Indexes[n] == 0)
                            {
                                utf16Indexes[n] = (ushort)fontProgram.SelectControl(n);
                            }
                        }
                    }
                }
            }

            // Codes that got a glyph but no name receive one from ShowGroup when it has an entry,
            // otherwise from MenuItemSet.firstNames, so BuildWidths sees a name for each mapped
            // code.
            for (n = 0; n < 256; n++)
            {
                if (utf16Indexes[n] != 0 && utf16Names[n] == null)
                {
                    if (fontProgram.ShowGroup != null)
                    {
                        if (fontProgram.ShowGroup[n] != null)
                        {
                            utf16Names[n] = fontProgram.ShowGroup[n];
                            continue;
                        }
                    }

                    utf16Names[n] = MenuItemSet.firstNames[n];
                }
            }

            fontProgram.ShowGroup = utf16Names;
            fontInfo.SplitConfig = utf16Indexes;

            // Simple fonts use PageConverter.JoinMenu(true, 1); a name Encoding is also recorded
            // in FormatAssembly.
            fontInfo.ExitPlugin = PageConverter.JoinMenu(true, 1);
            if (fontEncodingName != null) { fontInfo.ExitPlugin.FormatAssembly = fontEncodingName.Value; }
        }

        private static void BuildWidths(AssemblyResolver fontInfo, PdfCosDictionary fontDictionary)
        {
            BuildWidths(fontInfo, fontDictionary, 1);
        }

        /// <summary>
        /// Fills OpenPartition with triples of first code, last code and width; scale multiplies
        /// each width before it is truncated to int, which ShowBuilder uses for Type3 fonts.
        /// </summary>
        private static void BuildWidths(AssemblyResolver fontInfo, PdfCosDictionary fontDictionary, double scale)
        {
            // Writes MissingWidth into slot 2 of the existing DeployEmulator array, so that array
            // must already hold at least three entries.
            fontInfo.DeployEmulator[2] = (ushort)fontInfo.FormatReference;

            var widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A negative FirstChar, a LastChar above 255 or a reversed range collapses to the
                // single code 0, so only the first Widths value is used, as code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                double width = 0;

                // The array is sized from the code range, but only min(range, Widths length)
                // triples are filled; any tail stays zero. FirstChar 32, LastChar 34 and Widths
                // [250 333 500] give [32,32,250, 33,33,333, 34,34,500].
                fontInfo.OpenPartition = new int[3 * (lastChar - firstChar + 1)];

                int count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int i = 0; i < count; i++)
                {
                    width = (widths.GetElementAsNumber(i) * scale);

                    fontInfo.OpenPartition[3 * i] = i + firstChar;
                    fontInfo.OpenPartition[3 * i + 1] = i + firstChar;
                    fontInfo.OpenPartition[3 * i + 2] = (int)width;
                }

                return;
            }

            // Without a Widths array, DeployEmulator is replaced by a fresh 0, 65535, 1000 set, so
            // the MissingWidth written above is not kept.
            fontInfo.DeployEmulator = new int[] { 0, 65535, 1000 };

            var baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont == "") { baseFont = "/Helvetica"; }

            // Widths then come from ComponentStack.SaveComponent keyed by BaseFont, "/Helvetica"
            // when empty, and the glyph names BuildEncoding stored.
            fontInfo.OpenPartition = ComponentStack.SaveComponent(baseFont, fontInfo.UncheckAddin.FindMenu.ShowGroup);
        }

        /// <summary>
        /// Builds font info for a CID font dictionary: chooses ExitPlugin from the Encoding, loads
        /// the program through LoadDescriptorFont, then reads the CID-to-glyph map and the two
        /// width arrays. A missing descriptor, a missing program or an unhandled Encoding each give
        /// null.
        /// </summary>
        private static AssemblyResolver CreateCidFont(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            var fontInfo = new AssemblyResolver();
            var fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                return null;
            }

            // Joins Registry and Ordering, for example "Adobe" and "Japan1" into "Adobe-Japan1",
            // for the UCS2 table choice below; it stays empty when CIDSystemInfo is absent.
            var sysInfoMapping = "";
            var sysInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (sysInfo != null)
            {
                string register = sysInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = sysInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                sysInfoMapping = register + "-" + ordering;
            }

            var encodingName = encoding as PdfCosName;

            if (encodingName != null)
            {
                // The two Identity names differ only in the first argument to
                // PageConverter.JoinMenu; any other name is passed on to PageConverter.AddContext.
                if (encodingName.Value == "/Identity-H")
                {
                    fontInfo.ExitPlugin = PageConverter.JoinMenu(true, 2);
                }
                else if (encodingName.Value == "/Identity-V")
                {
                    fontInfo.ExitPlugin = PageConverter.JoinMenu(false, 2);
                }
                else
                {
                    fontInfo.ExitPlugin = PageConverter.AddContext(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                PdfCosName cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (cmapName != null)
                {
                    // Two stream CMap names are mapped directly: "/GB-EUC-H" is loaded as
                    // "/GBK-EUC-H" and "/DLIdent-H" is treated like Identity-H.
                    if (cmapName.Value == "/GB-EUC-H")
                    {
                        fontInfo.ExitPlugin = PageConverter.AddContext("/GBK-EUC-H");
                    }
                    else if (cmapName.Value == "/DLIdent-H")
                    {
                        fontInfo.ExitPlugin = PageConverter.JoinMenu(true, 2);
                    }
                }

                // Any other stream, or one without CMapName, is parsed by
                // PageConverter.ProcessFunction.
                if (fontInfo.ExitPlugin == null)
                {
                    fontInfo.ExitPlugin = PageConverter.ProcessFunction(encoding as PdfCosStream);
                }
            }

            var fontType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // isCidFont true means a failed load gets no Courier fallback, which leads to the null
            // return just below.
            LoadDescriptorFont(fontInfo, fontDescriptor, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), fontType, true, substitution);

            var fontProgram = fontInfo.UncheckAddin.FindMenu;
            if (fontProgram == null) { return null; }
            var encodingEntryTarget = fontProgram.JoinConnection;

            var cidToGidMap = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The map holds two bytes per CID, high byte first: bytes 0x01 0x02 give glyph 258. An
            // odd trailing byte is dropped by the integer division.
            if (cidToGidMap != null)
            {
                var stream = cidToGidMap.DecodedStream;
                fontInfo.SplitConfig = new ushort[stream.Length / 2];

                for (int i = 0; i < fontInfo.SplitConfig.Length; i++)
                {
                    fontInfo.SplitConfig[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }

            }
            else if (fontInfo.RemoveOptions == false)
            {
                fontProgram.ClearNetwork();

                switch (sysInfoMapping)
                {
                    case "Adobe-CNS1":
                        {
                            fontInfo.UncheckSelection = PageConverter.AddContext("/Adobe-CNS1-UCS2");
                            break;
                        }
                    case "Adobe-GB1":
                        {
                            fontInfo.UncheckSelection = PageConverter.AddContext("/Adobe-GB1-UCS2");
                            break; 
                        }
                    case "Adobe-Japan1":
                        {
                            fontInfo.UncheckSelection = PageConverter.AddContext("/Adobe-Japan1-UCS2");
                            break;
                        }
                    case "Adobe-Japan2":
                        {
                            fontInfo.UncheckSelection = PageConverter.AddContext("/Adobe-Japan2-UCS2");
                            break;
                        }
                    case "Adobe-Korea1":
                        {
                            fontInfo.UncheckSelection = PageConverter.AddContext("/Adobe-Korea1-UCS2");
                            break;
                        }
                }
            }


            // An /Encoding that is neither a name nor a stream leaves ExitPlugin null; such a font
            // is not loaded.
            if (fontInfo.ExitPlugin == null) { return null; }

            // Reached only with a non-null ExitPlugin, so FindMenu can be read here.
            fontInfo.FindSymbol = fontInfo.ExitPlugin.FindMenu;

            // For these two values the map is read again through PdfNumberReader.ReadUShort,
            // replacing the table filled above.
            if (encodingEntryTarget == DriveInfo.lineSet || encodingEntryTarget == DriveInfo.cancelInitialized)
            {
                // first attempt to create cid2glyph map from /CIDToGidMap
                var cidToGidMapObj = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGidMapObj != null)
                {
                    var arraybuffer = new byte[64];
                    var stream = cidToGidMapObj.DecodedStream;
                    fontInfo.SplitConfig = new ushort[stream.Length / 2];

                    for (int i = 0; i < fontInfo.SplitConfig.Length; i++)
                    {
                        fontInfo.SplitConfig[i] = (ushort)PdfNumberReader.ReadUShort(stream, arraybuffer);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort; it becomes the width for the whole 0 to
            // 65535 range in DeployEmulator.
            var defaultWidth = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            fontInfo.DeployEmulator = new int[] { 0, 65535, defaultWidth };

            // Entries under PdfNames.W come in two forms: a start code and an array of values, or
            // a start code, an end code and one value. Both become triples of first code, last
            // code and value in widthList.
            var widthsObj = (fontDictionary[PdfNames.W] as PdfCosArray);

            if (widthsObj != null)
            {
                var items = widthsObj;

                int cidFirst;
                int cidLast;
                int width;
                PdfCosArray widthArray = null;

                var baseIndex = 0;

                List<int> widthList = new List<int>();

                int pe = items.Length;

                for (int n = 0; n < pe; n++)
                {
                    cidFirst = (ushort)items.GetElementAsNumber(n);

                    // A start code with nothing after it ends parsing; the rest of a truncated
                    // array is ignored.
                    if (n + 1 >= pe)
                    {
                        break;
                    }

                    widthArray = items[n + 1] as PdfCosArray;

                    baseIndex = widthList.Count;

                    // Steps back over triples whose start is greater than the new one, so entries
                    // given out of order are inserted before them and the list stays ordered by
                    // start code.
                    for (int i = widthList.Count - 3; i >= 0; i -= 3)
                    {
                        if (cidFirst >= widthList[i])
                            break;

                        baseIndex = i;
                    }

                    if (widthArray != null)
                    {
                        int pn = widthArray.Length;

                        for (int i = 0; i < pn; i++)
                        {
                            width = (int)widthArray.GetElementAsNumber(i);

                            // Each value in the array form gets its own one-code triple: 10 [500
                            // 600] gives 10,10,500 and 11,11,600. Codes are wrapped to 16 bits.
                            widthList.Insert(baseIndex++, (int)(ushort)(cidFirst + i));
                            widthList.Insert(baseIndex++, (int)(ushort)(cidFirst + i));
                            widthList.Insert(baseIndex++, width);
                        }

                        n += 1;
                        continue;
                    }
                    else
                    {
                        // The range form needs two more items; a shorter tail is dropped.
                        if (n + 2 >= pe)
                        {
                            break;
                        }

                        cidLast = (int)items.GetElementAsNumber(n + 1);
                        width = (int)items.GetElementAsNumber(n + 2);

                        widthList.Insert(baseIndex++, cidFirst);
                        widthList.Insert(baseIndex++, cidLast);
                        widthList.Insert(baseIndex++, width);

                        n += 2;
                    }

                }

                if (widthList.Count > 0)
                {
                    // When the first range does not start at code 0, a 0,0,0 triple is put in
                    // front. [5 [400]] becomes [0,0,0, 5,5,400].
                    if (widthList[0] != 0)
                    {
                        widthList.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                fontInfo.OpenPartition = widthList.ToArray();
            }

            // PdfNames.W2 entries are parsed the same way, but each entry has three values, so
            // widthList holds groups of five: first code, last code and the three numbers.
            var widthsNonstandardObj = (fontDictionary[PdfNames.W2] as PdfCosArray);

            if (widthsNonstandardObj != null)
            {
                var items = widthsNonstandardObj;

                int cidFirst;
                int cidLast;
                int width;
                int posVector;
                int vectorOriginVertical;
                int vectorOriginHorizontal;
                PdfCosArray widthArray = null;

                var baseIndex = 0;

                List<int> widthList = new List<int>();

                int pe = items.Length;

                for (int i = 0; i < pe; i++)
                {
                    cidFirst = (ushort)items.GetElementAsNumber(i);

                    if (i + 1 >= pe)
                    {
                        break;
                    }

                    widthArray = items[i + 1] as PdfCosArray;

                    baseIndex = widthList.Count;

                    // Same ordering step as above, stepping over groups of five.
                    for (int k = widthList.Count - 5; k >= 0; k -= 5)
                    {
                        if (cidFirst >= widthList[k])
                            break;

                        baseIndex = k;
                    }

                    if (widthArray != null)
                    {
                        // Array form values are taken in threes, one group per code from cidFirst
                        // upward; one or two values left over are ignored.
                        int pn = widthArray.Length / 3;

                        for (int j = 0; j < pn; j++)
                        {
                            posVector = (int)widthArray.GetElementAsNumber(3 * j);
                            vectorOriginVertical = (int)widthArray.GetElementAsNumber(3 * j + 1);
                            vectorOriginHorizontal = (int)widthArray.GetElementAsNumber(3 * j + 2);

                            widthList.Insert(baseIndex++, (int)((ushort)(cidFirst + j)));
                            widthList.Insert(baseIndex++, (int)((ushort)(cidFirst + j)));
                            widthList.Insert(baseIndex++, posVector);
                            widthList.Insert(baseIndex++, vectorOriginVertical);
                            widthList.Insert(baseIndex++, vectorOriginHorizontal);
                        }

                        i += 1;
                        continue;
                    }
                    else
                    {
                        // The range form needs five items, cidFirst included; a shorter tail ends
                        // parsing.
                        if (i + 4 >= pe)
                        {
                            break;
                        }

                        cidLast = (int)items.GetElementAsNumber(i + 1);
                        posVector = (int)items.GetElementAsNumber(i + 2);
                        vectorOriginVertical = (int)items.GetElementAsNumber(i + 3);
                        vectorOriginHorizontal = (int)items.GetElementAsNumber(i + 4);

                        widthList.Insert(baseIndex++, (cidFirst));
                        widthList.Insert(baseIndex++, (cidLast));
                        widthList.Insert(baseIndex++, posVector);
                        widthList.Insert(baseIndex++, vectorOriginVertical);
                        widthList.Insert(baseIndex++, vectorOriginHorizontal);

                        i += 4;
                    }

                }

                if (widthList.Count > 0)
                {
                    // A leading group of five zeros is added when the first range does not start
                    // at code 0, as for the triples above.
                    if (widthList[0] != 0)
                    {
                        widthList.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                fontInfo.Exit = widthList.ToArray();

            }

            return fontInfo;
        }

        /// <summary>
        /// Builds font info for a Type3 font: the program object comes from
        /// StreamContext.TestNetwork with the "/Type3" subtype, and must be an AddinResolver for
        /// the matrix, box and CharProcs steps below.
        /// </summary>
        internal static AssemblyResolver ShowBuilder(PdfCosDictionary fontDictionary)
        {
            var baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            var fontInfo = new AssemblyResolver()
            {
                UncheckAddin = StreamContext.TestNetwork(null, "/Type3", "", 0, false, false, false)
            };
            var type3Font = fontInfo.UncheckAddin.FindMenu as AddinResolver;

            // if matrix is given - pick up
            var matrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            // A FontMatrix of any length other than six values is ignored, leaving LoadServer as
            // it was.
            if (matrixArray != null)
            {
                if (matrixArray.Length == 6)
                {
                    var matrixValues = Deployment.OrderTextFile(matrixArray);

                    type3Font.LoadServer = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }

            // if bbox is given - pick up
            var boundingBoxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            // A FontBBox is used only when it has exactly four values.
            if (boundingBoxArray != null)
            {
                if (boundingBoxArray.Length == 4)
                {
                    type3Font.SortOptions = Deployment.OrderTextFile(boundingBoxArray);
                }
            }

            // LoadServer and SortOptions are read here with no check, so when the dictionary lacks
            // valid entries they must already hold values; the box is replaced by its image under
            // the matrix.
            type3Font.SortOptions = type3Font.LoadServer.TransformRectangle(type3Font.SortOptions[0],
                type3Font.SortOptions[1],
                type3Font.SortOptions[2],
                type3Font.SortOptions[3]);

            BuildEncoding(fontInfo, fontDictionary);
            // Widths are scaled by the matrix's M11 times 1000: a FontMatrix of [0.001 0 0 0.001 0
            // 0] gives scale 1, and 0.002 would double every width.
            BuildWidths(fontInfo, fontDictionary, (type3Font.LoadServer.M11 * 1000));

            var charProcsDict = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            // Glyph procedures are handed to the program only when CharProcs is a dictionary;
            // otherwise the font is returned without them.
            if (charProcsDict != null)
            {
                type3Font.DisposeCommand(charProcsDict);
            }

            return fontInfo;

        }
    }
}
