/*
 * Builds MenuItemService objects for the simple, composite (CID) and Type3 fonts of a PDF from
 * their COS font dictionaries. Simple and CID fonts both go through LoadFontProgram, which picks a
 * configured substitute, the embedded program, a standard font or a system font and stores the
 * result in SelectAddin. LoadEncoding then maps the 256 single-byte codes to glyph names and glyph
 * IDs. LoadWidths, or the W/W2 parsing in LoadCidFont, fills the width tables. The
 * PdfFontSubstitution passed in is shared state: its OrderPane caches one loaded font per
 * substitution key, so later fonts reuse it. LoadEncoding must run after the font program is
 * loaded and before LoadWidths, which reads the glyph names it leaves on the program.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Services;

using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds only static loaders; the only state that outlives a call lives in the MenuItemService
    /// being filled and in the OrderPane of the substitution object.
    /// </summary>
    internal class PdfFontLoader
    {
        public PdfFontLoader()
        {

        }

        /// <summary>
        /// Loads a non-CID font and returns null when no font program with an AddMenu could be
        /// obtained, so callers must handle a missing font. Fonts with a FontDescriptor go through
        /// LoadFontProgram; fonts without one are loaded by name as standard fonts.
        /// </summary>
        internal static MenuItemService LoadSimpleFont(PdfCosDictionary fontDictionary, MivaFen.Rendering.PdfFontSubstitution fontSubstitution)
        {
            string baseFont    = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype     = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // Symbolic here means the Encoding entry is not a dictionary, that is, it is a name or
            // is absent; this flag only reaches LoadStandardFont in the branch without a
            // descriptor.
            bool symbolic      = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);
            MenuItemService font = new MenuItemService();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if(fontDescriptor != null)
            {
                LoadFontProgram(font, fontDescriptor, baseFont, subtype, false, fontSubstitution);
            }
            else
            {
                // ZapfDingbats is forced symbolic even when it carries an encoding dictionary.
                if(baseFont == "/ZapfDingbats")
                {
                    symbolic = true;
                }

                LoadStandardFont(font, baseFont, false, symbolic);
            }
         
            // A font without an AddMenu cannot be encoded or measured, so it is rejected before
            // LoadEncoding, which dereferences AddMenu unconditionally.
            if(font.SelectAddin.AddMenu == null)
            {
                return null;
            }

            // Order matters: LoadEncoding stores the final glyph-name table on AddMenu.CopyPage,
            // and LoadWidths uses that table when the dictionary has no Widths array.
            LoadEncoding(font, fontDictionary);
            LoadWidths(font, fontDictionary);

            return font;
        }

        /// <summary>
        /// Loads a Type0 font by delegating to its first descendant CID font; any further
        /// descendants are ignored. Returns null for a missing or empty DescendantFonts array, a
        /// first entry that is not a dictionary, or a descendant whose Subtype is neither
        /// CIDFontType0 nor CIDFontType2.
        /// </summary>
        internal static MenuItemService LoadCompositeFont(PdfCosDictionary fontDictionary, MivaFen.Rendering.PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if(descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
            if(descendantFont == null)
            {
                return null;
            }

            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if(subtype != "/CIDFontType0" && subtype != "/CIDFontType2")
            {
                return null;
            }

            // The CMap (a name or a stream) sits on the Type0 dictionary rather than on the
            // descendant, so it is read here and passed down.
            PdfCosObject encoding  = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            
            string baseFont  = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string baseFont2 = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // The descendant dictionary is changed in place so that its BaseFont matches the
            // parent's. LoadCidFont reads the name from the descendant, and anything else that
            // reads that dictionary later sees the changed value.
            if(baseFont != baseFont2)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return LoadCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
        }

        /// <summary>
        /// Reads the descriptor metrics into font, then sets SelectAddin by a fixed order of
        /// precedence. The order is: forced default substitution, forced per-name substitution, the
        /// embedded program, a per-name substitute, the default substitute, a standard font, and
        /// finally a system font. Without a substitution object only the last three are tried.
        /// AllocateBookmark stays true only when the embedded program was used.
        /// </summary>
        static void LoadFontProgram(MenuItemService font, PdfCosDictionary fontDescriptor, string fontName, string fontSubtype, bool isCidFont, MivaFen.Rendering.PdfFontSubstitution fontSubstitution)
        {
            // The descriptor's FontName is only a fallback for loading; the substitution keys
            // below are still built from fontName as passed, so an empty fontName gives keys such
            // as ";forcesubstitution".
            string effectiveFontName = fontName;

            if(effectiveFontName == "")
            {
                effectiveFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Absent descriptor values default to 0. ReplaceEditor keeps the raw Flags word;
            // LoadEncoding tests its 0x0004 bit (Symbolic in the PDF Flags layout), and
            // LoadStandardFont may overwrite it.
            font.ReplaceEditor      = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.ResolveIcon      = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.BatchBuildImage        = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.ConnectWindow       = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.RegisterFile    = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.EnableConnection        = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            font.ProcessAddin  = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream type1FontProgram   = fontDescriptor[PdfNames.FontFile]  as PdfCosStream;
            PdfCosStream trueTypeFountProgram = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream type1CFountProgram   = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // If a descriptor carries more than one program, FontFile wins over FontFile2, which
            // wins over FontFile3.
            PdfCosStream fontProgram = (type1FontProgram != null) ? type1FontProgram : (trueTypeFountProgram != null ? trueTypeFountProgram : type1CFountProgram);
            
            font.AllocateBookmark = fontProgram != null;
            
            if(fontSubstitution != null)
            {
                // Each substitution branch loads its Mappings stream only once per key. The first
                // font that needs it is loaded and stored in OrderPane, and every font, including
                // that first one, then takes SelectAddin from the cached entry. The substitute is
                // loaded with isEmbedded false, and AllocateBookmark is cleared so the encoding
                // logic treats the font as not embedded.
                if(fontSubstitution.Mappings.ContainsKey("/Default;forcesubstitution") == true)
                {
                    if(fontSubstitution.OrderPane.ContainsKey("/Default;forcesubstitution") == false)
                    {
                        LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings["/Default;forcesubstitution"], false, isCidFont);
                        fontSubstitution.OrderPane["/Default;forcesubstitution"] = font;
                    }

                    font.SelectAddin = fontSubstitution.OrderPane["/Default;forcesubstitution"].SelectAddin;
                    font.AllocateBookmark = false;
                }
                else if(fontSubstitution.Mappings.ContainsKey(fontName + ";forcesubstitution") == true)
                {
                    if(fontSubstitution.OrderPane.ContainsKey(fontName + ";forcesubstitution") == false)
                    {
                        bool substituted = LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings[fontName + ";forcesubstitution"], false, isCidFont);
                        fontSubstitution.OrderPane[fontName + ";forcesubstitution"] = font;
                    }

                    font.SelectAddin = fontSubstitution.OrderPane[fontName + ";forcesubstitution"].SelectAddin;
                    font.AllocateBookmark = false;
                }
                else if(fontProgram != null)
                {
                    LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontProgram, isCidFont);
                }
                else if(fontSubstitution.Mappings.ContainsKey(fontName) == true)
                {
                    if(fontSubstitution.OrderPane.ContainsKey(fontName) == false)
                    {
                        bool substituted = LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings[fontName], false, isCidFont);
                        fontSubstitution.OrderPane[fontName] = font;
                    }

                    font.SelectAddin = fontSubstitution.OrderPane[fontName].SelectAddin;
                    font.AllocateBookmark = false;
                }
                else if(fontSubstitution.Mappings.ContainsKey("/Default") == true)
                {
                    if(fontSubstitution.OrderPane.ContainsKey("/Default") == false)
                    {
                        bool substituted = LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontSubstitution.Mappings["/Default"], false, isCidFont);
                        fontSubstitution.OrderPane["/Default"] = font;
                    }

                    font.SelectAddin = fontSubstitution.OrderPane["/Default"].SelectAddin;
                    font.AllocateBookmark = false;
                }
                else if (isCidFont == false && BookmarkToken.InsertIcon(effectiveFontName) == true && fontSubtype != "/TrueType")
                {
                    LoadStandardFont(font, fontName, true, false);
                }
                else
                {
                    LoadSystemFont(font, fontName, fontSubtype, true, isCidFont);
                }
            }
            else
            {
                if(fontProgram != null)
                {
                    LoadEmbeddedFont(font, effectiveFontName, fontSubtype, fontProgram, isCidFont);
                }
                else if (isCidFont == false && BookmarkToken.InsertIcon(effectiveFontName) == true && fontSubtype != "/TrueType")
                {
                    LoadStandardFont(font, fontName, true, false);
                }
                else
                {
                    LoadSystemFont(font, fontName, fontSubtype, true, isCidFont);
                }
            }

            // This is the last resort for simple fonts: if nothing produced an AddMenu, Courier
            // New is loaded as a standard font. CID fonts get no fallback, and LoadCidFont then
            // returns null.
            if(font.SelectAddin == null || font.SelectAddin.AddMenu == null)
            {
                if(isCidFont == false)
                {
                    LoadStandardFont(font, "/CourierNew", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a built-in font by name, with no program stream and an empty subtype. The loaded
        /// program's NavigateFunction replaces ReplaceEditor, so the descriptor Flags read earlier
        /// no longer decide whether LoadEncoding treats the font as symbolic.
        /// </summary>
        static void LoadStandardFont(MenuItemService font, string fontName, bool isSubstitute, bool isSymbolic)
        {
            font.AllocateBookmark = false;
            font.SelectAddin = GroupSite.ViewActivator(null, "", fontName, 0, true, false, isSymbolic);

            if (font.SelectAddin.AddMenu != null)
            {
                font.ReplaceEditor = font.SelectAddin.AddMenu.NavigateFunction;
            }
        }

        /// <summary>
        /// Asks GroupSite.ViewActivator for the font by name and subtype with no stream, passing
        /// the CID flag through. The result may lack an AddMenu, which LoadFontProgram checks
        /// afterwards.
        /// </summary>
        static void LoadSystemFont(MenuItemService font, string fontName, string fontSubtype, bool isSubstitute, bool isCidFont)
        {
            font.AllocateBookmark = false;
            font.SelectAddin = GroupSite.ViewActivator(null, fontSubtype, fontName, 0, true, isCidFont, false);
        }

        /// <summary>
        /// A Subtype on the font file stream (FontFile3 streams carry one, such as /Type1C or
        /// /OpenType) overrides the subtype from the font dictionary; otherwise the passed value is
        /// kept.
        /// </summary>
        static bool LoadEmbeddedFont(MenuItemService font, string fontName, string fontSubtype, PdfCosStream fontFile, bool isCidFont)
        {
            fontSubtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, fontSubtype);

            Stream embeddedFontProgram = fontFile.DecodedStream;     

            return LoadEmbeddedFont(font, fontName, fontSubtype, embeddedFontProgram, true, isCidFont);
        }

        /// <summary>
        /// Parses the program stream and then restores its position, so the same stream, such as a
        /// cached substitute from Mappings, can be parsed again by a later call. Returns whether
        /// SelectAddin is non-null; it does not check AddMenu.
        /// </summary>
        static bool LoadEmbeddedFont(MenuItemService font, string fontName, string fontSubtype, Stream embeddedFontProgram, bool isEmbedded, bool isCidFont)
        {
            long embeddedFontProgramInitialPosition = embeddedFontProgram.Position;

            font.AllocateBookmark = isEmbedded;
            font.SelectAddin = GroupSite.ViewActivator(embeddedFontProgram, fontSubtype, fontName, 0, true, isCidFont, false);

            embeddedFontProgram.Position = embeddedFontProgramInitialPosition;

            return font.SelectAddin != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph tables for a simple or Type3 font in four steps. It
        /// chooses a cmap subtable, derives glyph names from the Encoding entry, maps each code to
        /// a glyph ID by the route the font type prefers, and fills names for mapped codes that
        /// lack one. Results go to AddMenu.CopyPage (names), font.DeleteEditor (IDs) and
        /// font.TestControl. Requires SelectAddin.AddMenu to be non-null.
        /// </summary>
        static void LoadEncoding(MenuItemService font, PdfCosDictionary fontDictionary)
        {
            MethodInfo      fontProgram          = font.SelectAddin.AddMenu;
            int                  i                    = 0;
            // Bit 0x0004 of the stored Flags marks the font as symbolic.
            bool                 symbolic             = (font.ReplaceEditor & 0x0004) == 0x0004;
            OtfEncodingRecordTable bestCMapTable        = null;

            // select most appropriate cmap table from cmap table ...
            if (fontProgram.CleanResource != null)
            {
                if (fontProgram.CleanResource.Length > 0)
                {
                    bestCMapTable = fontProgram.CleanResource[0];
                }
            }

            TeltanexInfo preferredCMapPlatform = fontProgram.ToggleComponent;

            // Within each branch a later match replaces an earlier one, so the last matching
            // subtable in table order wins. The loop uses the program's own ToggleComponent; the
            // preference chosen from the subtype further down does not affect which subtable is
            // picked.
            if(fontProgram.CleanResource != null)
            {
                for (i = 0; i < fontProgram.CleanResource.Length; i++)
                {
                    OtfEncodingRecordTable cmapTable = fontProgram.CleanResource[i];

                    // In this branch, platform 7 subtables and Windows Unicode BMP subtables
                    // (platform 3, encoding 1) are accepted.
                    if (preferredCMapPlatform == TeltanexInfo.handlerInstance)
                    {
                        if (cmapTable.PlatformID == 7)
                        {
                            bestCMapTable = cmapTable;
                        }
                        else if (cmapTable.PlatformID == 3) // windows cmap table 
                        {
                            if (cmapTable.EncodingID == 1)
                            {
                                bestCMapTable = cmapTable; //override bestCMapTable by Microsoft unicode table cmap table.
                            }
                        }
                    }
                    else if (preferredCMapPlatform == TeltanexInfo.keywordsSet)
                    {
                        if (cmapTable.PlatformID == 1) // macintosh
                        {
                            if (cmapTable.EncodingID == 0) // macintosh roman
                            {
                                bestCMapTable = cmapTable;
                                continue;
                            }
                        }

                        if (cmapTable.PlatformID == 3) // windows cmap table 
                        {
                            if (cmapTable.EncodingID == 1)
                            {
                                bestCMapTable = cmapTable;
                                continue;
                            }
                        }

                        if (symbolic == true)
                        {
                            if (cmapTable.PlatformID == 3) // windows cmap table 
                            {
                                if (cmapTable.EncodingID == 0) // microsoft
                                {
                                    bestCMapTable = cmapTable;
                                }
                            }
                        }
                    }
                }
            }

            // ResolveSymbol keeps its earlier value when the program has no cmap subtables.
            if (bestCMapTable != null)
            {
                fontProgram.ResolveSymbol = bestCMapTable;
            }

            int            j           = 0;
            // Codes without a name stay null in glyphNames, and the name-based lookups below skip
            // them.
            ushort[]       glyphIDs    = new ushort[256];
            string[]       glyphNames  = new string[256];

            PdfCosName     baseEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            // A name Encoding such as /WinAnsiEncoding is expanded straight into a table of names
            // by Stub.FormatDomain.
            if (baseEncodingName != null)
            {
                glyphNames = Stub.FormatDomain(baseEncodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncoding != null)
                    {
                        glyphNames = Stub.FormatDomain(baseEncoding.Value);
                    }
                    else if (font.AllocateBookmark == false && symbolic == false)
                    {
                        glyphNames = Stub.FormatDomain("/StandardEncoding");
                    }

                    // Differences alternates codes and names: a number sets the current code, and
                    // each following name is stored at that code, which then advances by one.
                    // Example: [32 /space /exclam 65 /A] gives code 32 "space", 33 "exclam" and 65
                    // "A". The leading slash is removed, and codes outside the table are skipped.
                    // A name that is only "/" leaves the code where it was.
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber number = differences[i] as PdfCosNumber;

                            if (number != null)
                            {
                                j = (int)number.Value;
                            }

                            PdfCosName name = differences[i] as PdfCosName;
                            if (name != null)
                            {
                                if (j >= 0 && j < glyphNames.Length)
                                {
                                    if (name.Value.Length > 1)
                                    {
                                        glyphNames[j++] = name.Value.Substring(1);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font keeps its built-in names. That is
                    // the ClientTable's name table when the program's ToggleComponent is
                    // handlerInstance, otherwise the Symbol or ZapfDingbats table when CopyXmlFile
                    // names one of them, else all nulls.
                    if (font.AllocateBookmark == true)
                    {
                        if(font.SelectAddin.AddMenu.ToggleComponent == TeltanexInfo.handlerInstance)
                        {
                            glyphNames = (font.SelectAddin.AddMenu as ClientTable).CopyPage;
                        }
                        else
                        {
                            if(font.SelectAddin.AddMenu.CopyXmlFile == "Symbol")
                            {
                                glyphNames = Stub.FormatDomain("/Symbol");
                            }
                            else if(font.SelectAddin.AddMenu.CopyXmlFile == "ZapfDingbats")
                            {
                                glyphNames = Stub.FormatDomain("/ZapfDingbats");
                            }
                        }
                    }
                    else
                    {
                        // A non-embedded font without an Encoding uses StandardEncoding unless it
                        // is symbolic; a symbolic one gets a table only for the Symbol and
                        // ZapfDingbats names.
                        if (symbolic == false)
                        {
                            glyphNames = Stub.FormatDomain("/StandardEncoding");
                        }
                        else
                        {
                            if (font.SelectAddin.AddMenu.CopyXmlFile == "Symbol")
                            {
                                glyphNames = Stub.FormatDomain("/Symbol");
                            }
                            else if (font.SelectAddin.AddMenu.CopyXmlFile == "ZapfDingbats")
                            {
                                glyphNames = Stub.FormatDomain("/ZapfDingbats");
                            }
                        }
                    }
                }
            }

            // The name table is published on the program before the code-based lookup that
            // follows.
            fontProgram.CopyPage = glyphNames;

            // In this first pass, every code gets the glyph that ExitXmlFile returns for the code
            // itself. These IDs stay wherever the name-based passes below do not replace them.
            for (i = 0; i < 256; i++)
            {
                glyphIDs[i] = (ushort)fontProgram.ExitXmlFile(i);
            }

            // For the listed subtypes, the subtype of the font dictionary decides the lookup
            // route, overriding the program's ToggleComponent. Any other subtype, such as /Type3,
            // keeps the program's value.
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            if(subtype == "/Type1")
            {
                preferredCMapPlatform = TeltanexInfo.handlerInstance;

                if(fontProgram is RegistryStack)
                {
                    preferredCMapPlatform = (fontProgram as RegistryStack).OpenClient;
                }

                if(fontProgram is BitmapDesigner)
                {
                    preferredCMapPlatform = TeltanexInfo.keywordsSet;
                }
            }
            else if(subtype == "/MMType1")
            {
                preferredCMapPlatform = TeltanexInfo.handlerInstance;

                if (fontProgram is RegistryStack)
                {
                    preferredCMapPlatform = (fontProgram as RegistryStack).OpenClient;
                }

                if (fontProgram is BitmapDesigner)
                {
                    preferredCMapPlatform = TeltanexInfo.keywordsSet;
                }
            }
            else if(subtype == "/TrueType")
            {
                if (fontProgram is BookmarkToken || fontProgram is BitmapInvoker)
                {
                    preferredCMapPlatform = TeltanexInfo.handlerInstance;
                }
                else
                {
                    if(fontProgram is RegistryStack)
                    {
                        preferredCMapPlatform = (fontProgram as RegistryStack).OpenClient;
                    }
                    else
                    {
                        preferredCMapPlatform = TeltanexInfo.keywordsSet;
                    }
                }
            }
            else if(subtype == "/CIDFontType0")
            {
                preferredCMapPlatform = TeltanexInfo.handlerInstance;
            }
            else if(subtype == "/CIDFontType2")
            {
                preferredCMapPlatform = TeltanexInfo.keywordsSet;
            }

            // On the handlerInstance route, each named code is resolved by its glyph name through
            // TestConnection.
            if (preferredCMapPlatform == TeltanexInfo.handlerInstance)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        glyphIDs[i] = (ushort)fontProgram.TestConnection(glyphNames[i]);
                    }
                }
            }
            else if (preferredCMapPlatform == TeltanexInfo.keywordsSet)
            {
                // For a non-symbolic font with a Windows cmap, a name goes through the Adobe Glyph
                // List to a Unicode value and then through the cmap. For example, "A" gives 0x41,
                // then ExitXmlFile(0x41). A lookup result of 0 gives glyph 0.
                if (symbolic == false && fontProgram.ResolveSymbol != null && fontProgram.ResolveSymbol.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);

                            if (unicode == 0)
                            {
                                glyphIDs[i] = 0;
                            }
                            else
                            {
                                glyphIDs[i] = (ushort)fontProgram.ExitXmlFile(unicode);
                            }
                        }
                    }
                }
                else if (symbolic == false && fontProgram.ResolveSymbol != null && fontProgram.ResolveSymbol.PlatformID == 1)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            j = Array.IndexOf(Stub.wrapperCollection, glyphNames[i]);

                            if (j <= 0)
                            {
                                glyphIDs[i] = (ushort)fontProgram.TestConnection(glyphNames[i]);
                            }
                            else
                            {
                                glyphIDs[i] = (ushort)fontProgram.ExitXmlFile(j);
                            }
                        }
                    }
                }
                else if(fontProgram.ResolveSymbol == null || fontProgram.ResolveSymbol.Encoding != PdfFontEncoding.Symbol)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphNames[i] != null)
                        {
                            glyphIDs[i] = (ushort)fontProgram.TestConnection(glyphNames[i]);

                            if (glyphIDs[i] == 0)
                            {
                                glyphIDs[i] = (ushort)fontProgram.ExitXmlFile(i);
                            }
                        }
                    }
                }
            }

            // A code that got a non-zero glyph without a name receives a name. It comes from the
            // program's name table when that has an entry for the code, otherwise from
            // Stub.sessionLength at the same index.
            for (i = 0; i < 256; i++)
            {
                if(glyphIDs[i] != 0 && glyphNames[i] == null)
                {
                    if(fontProgram.CopyPage != null)
                    {
                        if(fontProgram.CopyPage[i] != null)
                        {
                            glyphNames[i] = fontProgram.CopyPage[i];
                            continue;
                        }
                    }

                    glyphNames[i] = Stub.sessionLength[i];
                }
            }

            fontProgram.CopyPage = glyphNames;
            font.DeleteEditor            = glyphIDs;
            // Simple fonts always get TestControl from DeployPackage(true, 1); LoadCidFont uses 2
            // for the Identity encodings. When Encoding is a name, that name is also recorded on
            // UnregisterNetwork.
            font.TestControl     = ConnectionEventArgs.DeployPackage(true, 1);

            if(baseEncodingName != null)
            {
                font.TestControl.UnregisterNetwork = baseEncodingName.Value;
            }
        }

        /// <summary>
        /// Simple fonts use unscaled widths; Type3 fonts call the scaled overload directly.
        /// </summary>
        static void LoadWidths(MenuItemService font, PdfCosDictionary fontDictionary)
        {
            LoadWidths(font, fontDictionary, 1);
        }

        /// <summary>
        /// Widths end up in ChangeSelection as triples of first code, last code and width. With a
        /// Widths array, one triple is built per code. Without one, widths come from
        /// BookmarkToken.PrintPackage for the BaseFont and the final glyph names, with Helvetica
        /// assumed when BaseFont is missing.
        /// </summary>
        static void LoadWidths(MenuItemService font, PdfCosDictionary fontDictionary, double widthScale)
        {
            // MissingWidth goes into slot 2 of the existing TestOutline, truncated to ushort. It
            // only survives on the Widths path, because the other path replaces TestOutline.
            font.TestOutline[2] = (ushort)font.ProcessAddin;

            PdfCosArray pdfWidths = fontDictionary[PdfNames.Widths] as PdfCosArray;
            
            if(pdfWidths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar  = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                
                // A range outside 0 to 255, or a reversed one, collapses to the single code 0, so
                // only one triple is allocated.
                if(firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;

                // Example: FirstChar 32, LastChar 34 and Widths [250 333 500] give [32, 32, 250,
                // 33, 33, 333, 34, 34, 500]. If the Widths array is shorter than the range, the
                // trailing triples stay all zeros; extra widths are ignored.
                font.ChangeSelection = new int[3 * (lastChar - firstChar + 1)];

                int count = lastChar - firstChar + 1;
                if(count > pdfWidths.Length)
                {
                    count = pdfWidths.Length;
                }

                for (int i = 0; i < count; i++)
                {
                    // widthScale converts Type3 widths from glyph space: for a FontMatrix scale of
                    // 0.01 the factor is 10, so 50 becomes 500. The product is truncated, not
                    // rounded.
                    width = (int)(pdfWidths.GetElementAsNumber(i) * widthScale);

                    font.ChangeSelection[3 * i]     = i + firstChar;
                    font.ChangeSelection[3 * i + 1] = i + firstChar;
                    font.ChangeSelection[3 * i + 2] = width;
                }

                return;
            }

            // Without Widths, the default outline is one triple covering codes 0 to 0xFFFF with
            // width 1000.
            font.TestOutline = new int[] { 0, 0xFFFF, 1000 };

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            if(baseFont == "")
            {
                baseFont = "/Helvetica";
            }
            
            font.ChangeSelection = BookmarkToken.PrintPackage(baseFont, font.SelectAddin.AddMenu.CopyPage);
        }

        /// <summary>
        /// Builds a CID font. It picks the CMap for the Type0 Encoding, loads the program through
        /// LoadFontProgram with the CID flag, reads CIDToGIDMap, chooses a UCS2 CMap for
        /// non-embedded fonts, and parses the DW, W and W2 width entries. Returns null when the
        /// descriptor is missing, when no program with an AddMenu was loaded, or when no CMap could
        /// be chosen for the encoding.
        /// </summary>
        static MenuItemService LoadCidFont(PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, MivaFen.Rendering.PdfFontSubstitution fontSubstitution)
        {
            MenuItemService font = new MenuItemService();
            PdfCosDictionary fontDescriptor = cidFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if(fontDescriptor == null)
            {
                return null;
            }

            string predefinedCMapRegistry = "";
            // Registry and Ordering are joined with a hyphen, so "Adobe" and "Japan1" give
            // "Adobe-Japan1", which selects the UCS2 CMap further down.
            PdfCosDictionary cidSystemInfo = cidFontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                predefinedCMapRegistry = registry + "-" + ordering;
            }

            PdfCosName nameEncoding = encoding as PdfCosName;

            // Identity-H and Identity-V use DeployPackage with a horizontal flag of true or false
            // and 2; every other name goes to RegisterFile as a predefined CMap.
            if (nameEncoding != null)
            {
                if(nameEncoding.Value == "/Identity-H")
                {
                    font.TestControl = ConnectionEventArgs.DeployPackage(true, 2);
                }
                else if(nameEncoding.Value == "/Identity-V")
                {
                    font.TestControl = ConnectionEventArgs.DeployPackage(false, 2);
                }
                else
                {
                    font.TestControl = ConnectionEventArgs.RegisterFile(nameEncoding.Value);
                }
            }
            else if(encoding is PdfCosStream)
            {
                PdfCosName cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if(cmapName != null)
                {
                    if(cmapName.Value == "/GB-EUC-H")
                    {
                        font.TestControl = ConnectionEventArgs.RegisterFile("/GBK-EUC-H");
                    }
                    else if(cmapName.Value == "/DLIdent-H")
                    {
                        font.TestControl = ConnectionEventArgs.DeployPackage(true, 2);
                    }
                }

                if(font.TestControl == null)
                {
                    font.TestControl = ConnectionEventArgs.ReplaceEditor(encoding as PdfCosStream);
                }
            }

            // A null encoding, or one of another type, leaves TestControl null. The program is
            // still loaded below, but the later check then returns null.
            string subtype = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // BaseFont is taken from the descendant, which LoadCompositeFont has already set to
            // the parent's name.
            LoadFontProgram(font, fontDescriptor, cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);

            MethodInfo fontProgram = font.SelectAddin != null ? font.SelectAddin.AddMenu : null;
            if (fontProgram == null)
            {
                return null;
            }

            // The program's platform preference decides further down whether CIDToGIDMap is read a
            // second time.
            TeltanexInfo selectedCMapPlatform = fontProgram.ToggleComponent;

            PdfCosStream pdfCIDToGIDMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The CIDToGIDMap stream holds one big-endian 16-bit glyph ID per CID; bytes 00 05 at
            // offset 2k map CID k to glyph 5. An odd trailing byte is ignored. The name form, such
            // as /Identity, is not a stream and leaves DeleteEditor untouched.
            if (pdfCIDToGIDMap != null)
            {
                PdfStream cidToGIDMap = pdfCIDToGIDMap.DecodedStream;
                font.DeleteEditor = new ushort[cidToGIDMap.Length / 2];

                for (int i = 0; i < font.DeleteEditor.Length; i++)
                {
                    font.DeleteEditor[i] = (ushort)((cidToGIDMap.ReadByte() << 8) + cidToGIDMap.ReadByte());
                }
            }
            else if(font.AllocateBookmark == false)
            {
                fontProgram.ReduceDatabase();

                if(predefinedCMapRegistry == "Adobe-CNS1")
                {
                    font.AllocateCommand = ConnectionEventArgs.RegisterFile("/Adobe-CNS1-UCS2");
                }
                else if(predefinedCMapRegistry == "Adobe-GB1")
                {
                    font.AllocateCommand = ConnectionEventArgs.RegisterFile("/Adobe-GB1-UCS2");
                }
                else if(predefinedCMapRegistry == "Adobe-Japan1")
                {
                    font.AllocateCommand = ConnectionEventArgs.RegisterFile("/Adobe-Japan1-UCS2");
                }
                else if(predefinedCMapRegistry == "Adobe-Japan2")
                {
                    font.AllocateCommand = ConnectionEventArgs.RegisterFile("/Adobe-Japan2-UCS2");
                }
                else if(predefinedCMapRegistry == "Adobe-Korea1")
                {
                    font.AllocateCommand = ConnectionEventArgs.RegisterFile("/Adobe-Korea1-UCS2");
                }
            }

            // A CID font without a usable CMap is rejected here, after its program has already
            // been loaded.
            if(font.TestControl == null)
            {
                return null;
            }

            font.SplitTreeNode = font.TestControl.CopyDeployment;

            // For these two platform preferences, the CIDToGIDMap is decoded again through
            // PdfNumberReader.ReadUShort, replacing the table built above.
            if(selectedCMapPlatform == TeltanexInfo.keywordsSet || selectedCMapPlatform == TeltanexInfo.wrapperCollection)
            {
                pdfCIDToGIDMap = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (pdfCIDToGIDMap != null)
                {
                    byte[] buffer = new byte[64];

                    PdfStream cidToGIDMap = pdfCIDToGIDMap.DecodedStream;

                    font.DeleteEditor = new ushort[cidToGIDMap.Length / 2];
                    for (int i = 0; i < font.DeleteEditor.Length; i++)
                    {
                        font.DeleteEditor[i] = PdfNumberReader.ReadUShort(cidToGIDMap, buffer);
                    }
                }
            }

            // DW defaults to 1000 and is truncated to ushort. TestOutline becomes one triple
            // covering CIDs 0 to 0xFFFF with that width.
            ushort pdfDW = (ushort)cidFontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);
            font.TestOutline = new int[] { 0, 0xFFFF, pdfDW };

            // W mixes two forms: "c [w1 w2 ...]" gives consecutive CIDs starting at c, and "cfirst
            // clast w" gives one width for a range. Both are flattened into triples (first, last,
            // width) in ChangeSelection, ordered by first CID. Example: [10 20 1000 1 [500 600]]
            // gives [1, 1, 500, 2, 2, 600, 10, 20, 1000], then [0, 0, 0] is put in front because
            // the first CID is not 0.
            PdfCosArray pdfWidthsArray = cidFontDictionary[PdfNames.W] as PdfCosArray;
            if(pdfWidthsArray != null)
            {
                int firstChar;
                int secondChar;
                int width;

                PdfCosArray widthsArray = null;
                List<int> linearWidthsArray = new List<int>();

                int currentElementIndex = 0;
                int arrayLength = pdfWidthsArray.Length;

                for (int i = 0; i < arrayLength; i++)
                {
                    // The start CID is truncated to ushort, so values above 0xFFFF wrap around.
                    firstChar = (ushort)pdfWidthsArray.GetElementAsNumber(i);
                    widthsArray = (i + 1 < arrayLength) ? pdfWidthsArray[i + 1] as PdfCosArray : null;

                    currentElementIndex = linearWidthsArray.Count;
                    // Scans the triples from the end and stops at the first whose start is not
                    // greater than firstChar. The new entries go in just after it, which keeps the
                    // list sorted even when W lists ranges out of order.
                    for (int j = linearWidthsArray.Count - 3; j >= 0; j = j - 3)
                    {
                        if (firstChar >= linearWidthsArray[j])
                        {
                            break;
                        }

                        currentElementIndex = j;
                    }

                    if (widthsArray != null)
                    {
                        int groupCount = widthsArray.Length;
                        for (int j = 0; j < groupCount; j++)
                        {
                            width = (int)widthsArray.GetElementAsNumber(j);

                            linearWidthsArray.Insert(currentElementIndex++, (int)((ushort)(firstChar + j)));
                            linearWidthsArray.Insert(currentElementIndex++, (int)((ushort)(firstChar + j)));
                            linearWidthsArray.Insert(currentElementIndex++, width);
                        }

                        // Skips the array element just consumed; the loop's own increment then
                        // moves past it.
                        i++;
                        continue;
                    }

                    // The range form needs two more elements; a truncated tail ends the parsing.
                    if (i + 2 >= arrayLength)
                    {
                        break;
                    }

                    secondChar = (int)pdfWidthsArray.GetElementAsNumber(i + 1);
                    width = (int)pdfWidthsArray.GetElementAsNumber(i + 2);
                    
                    linearWidthsArray.Insert(currentElementIndex++, firstChar);
                    linearWidthsArray.Insert(currentElementIndex++, secondChar);
                    linearWidthsArray.Insert(currentElementIndex++, width);

                    i = i + 2;
                }

                if(linearWidthsArray.Count > 0)
                {
                    // When the first start is not 0, a triple for CID 0 with width 0 is put at the
                    // front of the list.
                    if(linearWidthsArray[0] != 0)
                    {
                        linearWidthsArray.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                font.ChangeSelection = linearWidthsArray.ToArray();
            }

            // W2 holds vertical metrics as quintuples of first CID, last CID, vertical width and
            // the two position vector components. It accepts the forms "c [w1 vx vy ...]" and
            // "cfirst clast w1 vx vy", is parsed like W, and fills BatchBuildForm. Elements of the
            // array form beyond a multiple of three are ignored.
            PdfCosArray pdfVerticalWidthsArray = cidFontDictionary[PdfNames.W2] as PdfCosArray;
            if(pdfVerticalWidthsArray != null)
            {
                int firstChar;
                int secondChar;
                int entityWidth;

                int firstCharacterPositionVectorWidth;
                int secondCharacterPositionVectorWidth;

                PdfCosArray verticalWidthsArray = null;
                List<int> linearVerticalWidthsArray = new List<int>();

                int currentElementIndex = 0;
                int arrayLength = pdfVerticalWidthsArray.Length;
                int count = 0;

                for (int i = 0; i < arrayLength; i++)
                {
                    firstChar = (ushort)pdfVerticalWidthsArray.GetElementAsNumber(i);
                    verticalWidthsArray = (i + 1 < arrayLength) ? pdfVerticalWidthsArray[i + 1] as PdfCosArray : null;

                    currentElementIndex = linearVerticalWidthsArray.Count;
                    // This is the same ordered insertion as for W, stepping by five.
                    for (int j = linearVerticalWidthsArray.Count - 5; j >= 0; j = j - 5)
                    {
                        if (firstChar >= linearVerticalWidthsArray[j])
                        {
                            break;
                        }

                        currentElementIndex = j;
                    }
                    
                    if (verticalWidthsArray != null)
                    {
                        count = verticalWidthsArray.Length / 3;
                        for (int j = 0; j < count; j++)
                        {
                            entityWidth = (int)verticalWidthsArray.GetElementAsNumber(3 * j);
                            firstCharacterPositionVectorWidth = (int)verticalWidthsArray.GetElementAsNumber(3 * j + 1);
                            secondCharacterPositionVectorWidth = (int)verticalWidthsArray.GetElementAsNumber(3 * j + 2);

                            linearVerticalWidthsArray.Insert(currentElementIndex++, (int)((ushort)(firstChar + j)));
                            linearVerticalWidthsArray.Insert(currentElementIndex++, (int)((ushort)(firstChar + j)));
                            linearVerticalWidthsArray.Insert(currentElementIndex++, entityWidth);
                            linearVerticalWidthsArray.Insert(currentElementIndex++, firstCharacterPositionVectorWidth);
                            linearVerticalWidthsArray.Insert(currentElementIndex++, secondCharacterPositionVectorWidth);
                        }

                        i++;
                        continue;
                    }

                    // The range form needs four more elements; otherwise parsing stops.
                    if (i + 4 >= arrayLength)
                    {
                        break;
                    }

                    secondChar = (int)pdfVerticalWidthsArray.GetElementAsNumber(i + 1);
                    entityWidth= (int)pdfVerticalWidthsArray.GetElementAsNumber(i + 2);
                    firstCharacterPositionVectorWidth = (int)pdfVerticalWidthsArray.GetElementAsNumber(i + 3);
                    secondCharacterPositionVectorWidth = (int)pdfVerticalWidthsArray.GetElementAsNumber(i + 4);

                    linearVerticalWidthsArray.Insert(currentElementIndex++, firstChar);
                    linearVerticalWidthsArray.Insert(currentElementIndex++, secondChar);
                    linearVerticalWidthsArray.Insert(currentElementIndex++, entityWidth);
                    linearVerticalWidthsArray.Insert(currentElementIndex++, firstCharacterPositionVectorWidth);
                    linearVerticalWidthsArray.Insert(currentElementIndex++, secondCharacterPositionVectorWidth);

                    i = i + 4;
                }

                if(linearVerticalWidthsArray.Count > 0)
                {
                    // Five zeros are put in front when the first CID is not 0, mirroring W.
                    if(linearVerticalWidthsArray[0] != 0)
                    {
                        linearVerticalWidthsArray.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                font.BatchBuildForm = linearVerticalWidthsArray.ToArray();
            }

            return font;
        }
      

		/// <summary>
		/// Builds a Type3 font. It loads the Type3 program from GroupSite.ViewActivator and sets
		/// its matrix and bounding box. It then runs the shared encoding and width steps, with
		/// widths scaled by the matrix, and hands CharProcs to ExtractStore.
		/// </summary>
		internal static MenuItemService LoadType3Font(PdfCosDictionary fontDictionary)
        {
            MenuItemService font = new MenuItemService();
            font.SelectAddin = GroupSite.ViewActivator(null, "/Type3", "", 0, false, false, false);

            ComponentType fontProgram = font.SelectAddin.AddMenu as ComponentType;

            // font matrix 
            PdfCosArray pdfMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            // FontMatrix is applied only when it has exactly six entries; otherwise SaveDrive
            // keeps whatever value the program already holds.
            if (pdfMatrix != null)
            {
                if (pdfMatrix.Length == 6)
                {
                    double[] m = PartitionConverter.JoinDeployment(pdfMatrix);
                    fontProgram.SaveDrive = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
                }
            }

            // font bounding box
            PdfCosArray fontBoundingBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (fontBoundingBox != null)
            {
                // Only a FontBBox with exactly four entries is used.
                if (fontBoundingBox.Length == 4)
                {
                    fontProgram.TestResource = PartitionConverter.JoinDeployment(fontBoundingBox);
                }
            }
            
            // we need localized bounding box.. (transform bounding box by font matrix) 
            fontProgram.TestResource = fontProgram.SaveDrive.TransformRectangle(fontProgram.TestResource[0], fontProgram.TestResource[1], fontProgram.TestResource[2], fontProgram.TestResource[3]);

            LoadEncoding(font, fontDictionary);
            // M11 * 1000 scales widths from glyph space to 1000-unit text space; a matrix value of
            // 0.001 gives 1, leaving widths as written. This depends on the FontMatrix set above,
            // so it must come after it.
            LoadWidths(font, fontDictionary, fontProgram.SaveDrive.M11 * 1000);

            PdfCosDictionary charProcsDictionary = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcsDictionary != null)
            {
                // Without CharProcs, the font is returned with no glyph procedures.
                fontProgram.ExtractStore(charProcsDictionary);
            }

            return font;
        }


    }
}
