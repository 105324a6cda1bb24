/*
 * Builds the renderer's per-font record (SymbolScope) from PDF font dictionaries: AddClient
 * handles simple fonts, FindView handles composite fonts, and SplitStub handles fonts whose glyphs
 * come from CharProcs. Each entry point first resolves a font program into FindSelection, trying a
 * substitution table, an embedded stream, a standard font and a system font in turn. It then
 * derives the code-to-glyph table (DisableOutline) and the width tables (SavePath,
 * ToggleDeployment, ReduceDrive) from that program and the dictionary. BuildEncoding and
 * LoadWidths read FindSelection.ChangeTextFile and the stored Flags value, so the font must be
 * loaded first. The PdfFontSubstitution passed in is shared across calls and caches loaded
 * substitutes in its DeployCommand map.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    using System.Collections.Generic;
    using System.IO;
    using MivaFen.Core;
    using MivaFen.Core.Cos;
    using MivaFen.Core.Encodings;
    using MivaFen.Graphics;
    using MivaFen.Graphics.Fonts.Otf;
    using MivaFen.Rendering;
    using MivaFen.Services;

    /// <summary>
    /// Every method is static and writes only to the SymbolScope it is given, plus the substitution
    /// cache and, in FindView, the descendant font dictionary.
    /// </summary>
    internal class BuilderStream
    {
        /// <summary>
        /// When the chosen cmap subtable has this Encoding, BuildEncoding keeps the plain
        /// code-based glyph lookup and does not resolve glyph names.
        /// </summary>
        private const PdfFontEncoding ExcludedCmapEncoding = (PdfFontEncoding)1;

        #region methods
        /// <summary>
        /// Loads a simple font. With a FontDescriptor, the full fallback chain in
        /// LoadFontDescriptor runs; without one, the font is taken as a standard font. Returns null
        /// when no font program was resolved. Otherwise the encoding is built before the widths,
        /// because LoadWidths falls back to the glyph names that BuildEncoding stores on
        /// ChangeTextFile.
        /// </summary>
        internal static SymbolScope AddClient(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is missing or is a name rather than a dictionary; only the
            // descriptor-less path below uses it.
            bool symbolicFont = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);

            SymbolScope track = new SymbolScope();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                LoadFontDescriptor(track, fontDescriptor, baseFont, subtype, false, substitution);
            }
            else
            {
                // A descriptor-less font whose BaseFont equals the name from
                // ActionDictionary.FindView(37318) is forced symbolic, whatever its Encoding
                // entry.
                if (baseFont == ActionDictionary.FindView(37318))
                {
                    symbolicFont = true;
                }
                LoadStandardFont(track, baseFont, false, symbolicFont);
            }


            if (track.FindSelection.ChangeTextFile == null)
            {
                return null;
            }


            BuildEncoding(track, fontDictionary);
            LoadWidths(track, fontDictionary);
            return track;
        }

        /// <summary>
        /// Loads a composite font from its first DescendantFonts entry. Returns null if the array
        /// is missing or empty, if that entry is not a dictionary, or if its Subtype is neither of
        /// the two accepted CID font subtypes.
        /// </summary>
        internal static SymbolScope FindView(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }


            PdfCosDictionary cIDFontDictionary = descendantFonts[0] as PdfCosDictionary;
            if (cIDFontDictionary == null)
            {
                return null;
            }


            string subtype = cIDFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype != ActionDictionary.FindView(41725) && subtype != ActionDictionary.FindView(41752))
            {
                return null;
            }


            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string fontName = cIDFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The descendant dictionary is edited in place, so LoadCidFont, which reads BaseFont
            // from it, uses the parent font's name.
            if (baseFont != fontName)
            {
                cIDFontDictionary[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }


            return LoadCidFont(cIDFontDictionary, encoding, toUnicode, substitution);
        }

        /// <summary>
        /// Fills the metric fields of track from the descriptor, then resolves the font program. It
        /// stops at the first source that succeeds: two substitution keys, the embedded file, a
        /// substitute under BaseFont, a general substitution key, a standard font, and finally a
        /// system font. For simple fonts, a font still unresolved after the chain is replaced by
        /// the standard font named by ActionDictionary.FindView(41886).
        /// </summary>
        private static void LoadFontDescriptor(SymbolScope track, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
        {
            // An empty BaseFont falls back to the descriptor's FontName for parsing and the
            // standard-font test. The substitution keys and the standard and system loaders still
            // receive baseFont.
            string fontName = baseFont;
            if (fontName == "")
            {
                fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }


            // SaveNetwork holds the descriptor Flags bits; BuildEncoding tests the bit with value
            // 4, the PDF Symbolic flag. Missing keys default to 0.
            track.SaveNetwork = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            track.SplitMenuItem = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            track.AttachServer = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            track.ProcessStub = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            track.ToggleQueue = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            track.JoinSymbol = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            track.AllocateXmlFile = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);


            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // FontFile wins over FontFile2, which wins over FontFile3. UncheckAddin records
            // whether any embedded program exists; the loaders below may overwrite it.
            PdfCosStream fontFile4 = (fontFile != null) ? fontFile : ((fontFile2 != null) ? fontFile2 : fontFile3);
            track.UncheckAddin = (fontFile4 != null);

            // The empty branches end the chain because LoadSubstitute has already filled track
            // when it returns true.
            if (LoadSubstitute(track, substitution, ActionDictionary.FindView(41779), fontName, subtype, isCidFont))
            {
            }
            else if (LoadSubstitute(track, substitution, baseFont + ActionDictionary.FindView(41832), fontName, subtype, isCidFont))
            {
            }
            else if (fontFile4 != null)
            {
                LoadFontProgram(track, fontName, subtype, fontFile4, isCidFont);
            }
            else if (LoadSubstitute(track, substitution, baseFont, fontName, subtype, isCidFont))
            {
            }
            else if (LoadSubstitute(track, substitution, ActionDictionary.FindView(41869), fontName, subtype, isCidFont))
            {
            }
            else if (!isCidFont && ViewInfo.FreeConfig(fontName) && subtype != ActionDictionary.FindView(3072))
            {
                LoadStandardFont(track, baseFont, true, false);
            }
            else
            {
                LoadSystemFont(track, baseFont, subtype, true, isCidFont);
            }

            // Either no program or a program without ChangeTextFile counts as failure. CID fonts
            // get no fallback here, and LoadCidFont then returns null when ChangeTextFile is
            // missing.
            if (track.FindSelection == null || track.FindSelection.ChangeTextFile == null)
            {
                if (!isCidFont)
                {
                    LoadStandardFont(track, ActionDictionary.FindView(41886), false, false);
                }
            }

        }

        /// <summary>
        /// Returns false when there is no substitution table or it has no mapping for key. The
        /// first successful lookup of a key parses the mapped program and stores this track in
        /// DeployCommand. Every later font using the same key shares that cached FindSelection
        /// instead of parsing again. UncheckAddin is cleared, so BuildEncoding treats a substitute
        /// as not embedded.
        /// </summary>
        private static bool LoadSubstitute(SymbolScope track, PdfFontSubstitution substitution, string key, string fontName, string subtype, bool isCidFont)
        {
            if (substitution == null || !substitution.Mappings.ContainsKey(key))
            {
                return false;
            }

            if (!substitution.DeployCommand.ContainsKey(key))
            {
                LoadFontProgram(track, fontName, subtype, substitution.Mappings[key], false, isCidFont);
                substitution.DeployCommand[key] = track;
            }

            track.FindSelection = substitution.DeployCommand[key].FindSelection;
            track.UncheckAddin = false;
            return true;
        }




        /// <summary>
        /// Loads a built-in font by name through PageList.CloneRegistry with no stream. It then
        /// replaces the descriptor Flags with the loaded font's ToggleMenuItem, so the later
        /// symbolic test reflects the standard font.
        /// </summary>
        private static void LoadStandardFont(SymbolScope track, string fontName, bool substituted, bool symbolic)
        {
            track.UncheckAddin = false;
            track.FindSelection = PageList.CloneRegistry(null, "", fontName, 0, true, false, symbolic);
            if (track.FindSelection.ChangeTextFile != null)
            {
                track.SaveNetwork = track.FindSelection.ChangeTextFile.ToggleMenuItem;
            }
        }

        /// <summary>
        /// Like LoadStandardFont, but passes the PDF Subtype and isCidFont on to CloneRegistry and
        /// keeps the Flags taken from the descriptor.
        /// </summary>
        private static void LoadSystemFont(SymbolScope track, string fontName, string subtype, bool embedded, bool isCidFont)
        {
            track.UncheckAddin = false;
            track.FindSelection = PageList.CloneRegistry(null, subtype, fontName, 0, true, isCidFont, false);
        }




        /// <summary>
        /// A Subtype key on the font file stream overrides the dictionary subtype before the
        /// decoded stream is parsed as an embedded program.
        /// </summary>
        private static bool LoadFontProgram(SymbolScope track, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
        {
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
            Stream stream = fontFile.DecodedStream;


            return LoadFontProgram(track, fontName, subtype, stream, true, isCidFont);
        }

        /// <summary>
        /// Parses fontStream and reports whether a program record came back. The stream position is
        /// restored afterwards, so the caller finds the stream where it was before parsing.
        /// </summary>
        private static bool LoadFontProgram(SymbolScope track, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
        {
            long position = fontStream.Position;
            track.UncheckAddin = embedded;
            track.FindSelection = PageList.CloneRegistry(fontStream, subtype, fontName, 0, true, isCidFont, false);


            fontStream.Position = position;
            return track.FindSelection != null;
        }




        /// <summary>
        /// Builds the 256-entry table from character code to glyph index (DisableOutline) and the
        /// matching glyph name table. It chooses a cmap subtable, starts from the font's own lookup
        /// of each code, and builds glyph names from the Encoding entry. Depending on the font
        /// kind, it then replaces codes with name-based lookups, and finally fills names for mapped
        /// codes that still lack one.
        /// </summary>
        private static void BuildEncoding(SymbolScope track, PdfCosDictionary fontDictionary)
        {
            DeploymentCollection fontSet = track.FindSelection.ChangeTextFile;
            int i = 0;
            // This is the PDF Symbolic flag (value 4) in the Flags stored by LoadFontDescriptor or
            // LoadStandardFont.
            bool symbolic = (track.SaveNetwork & 4) == 4;
            OtfEncodingRecordTable encoding = null;
            // The first cmap subtable is the default; the loop below may pick another.
            if (fontSet.DisconnectProject != null)
            {
                if (fontSet.DisconnectProject.Length != 0)
                {
                    encoding = fontSet.DisconnectProject[0];
                }
            }


            FunctionSite textSet = fontSet.ListNode;
            if (fontSet.DisconnectProject != null)
            {
                // For logCache fonts, the loop takes platform 7 records and platform 3 encoding 1
                // (Windows Unicode BMP) records. For managerMap fonts, it takes platform 1
                // encoding 0 (Mac Roman) and platform 3 encoding 1, plus platform 3 encoding 0
                // (Windows Symbol) when the font is symbolic. The loop never stops early, so the
                // last matching record in table order is kept.
                for (i = 0; i < fontSet.DisconnectProject.Length; i++)
                {
                    OtfEncodingRecordTable fontEncoding = fontSet.DisconnectProject[i];
                    if (textSet == FunctionSite.logCache)
                    {
                        if (fontEncoding.PlatformID == 7)
                        {
                            encoding = fontEncoding;
                            continue;
                        }

                        if (fontEncoding.PlatformID == 3)
                        {
                            if (fontEncoding.EncodingID == 1)
                            {
                                encoding = fontEncoding;
                                continue;
                            }

                            continue;
                        }
                        continue;
                    }
                    if (textSet == FunctionSite.managerMap)
                    {
                        if (fontEncoding.PlatformID == 1)
                        {
                            if (fontEncoding.EncodingID == 0)
                            {
                                encoding = fontEncoding;
                                continue;
                            }
                        }

                        if (fontEncoding.PlatformID == 3)
                        {
                            if (fontEncoding.EncodingID == 1)
                            {
                                encoding = fontEncoding;
                                continue;
                            }
                        }

                        if (symbolic)
                        {
                            if (fontEncoding.PlatformID == 3)
                            {
                                if (fontEncoding.EncodingID == 0)
                                {
                                    encoding = fontEncoding;
                                }
                            }
                        }

                        continue;
                    }
                    else
                        continue;
                }
            }


            if (encoding != null)
            {
                fontSet.SplitFunction = encoding;
            }






            // The glyph names start as 256 nulls, and null means the code has no name.
            int code = 0;
            ushort[] sourceControl = new ushort[256];
            string[] glyphSourceTextFile = new string[256];
            // A name Encoding selects a predefined name table through AddinTree.SplitAddin.
            PdfCosName encoding2 = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encoding2 != null)
            {
                glyphSourceTextFile = AddinTree.SplitAddin(encoding2.Value);
            }
            else
            {
                PdfCosDictionary fontEncoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (fontEncoding != null)
                {
                    PdfCosName baseEncoding = fontEncoding[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        glyphSourceTextFile = AddinTree.SplitAddin(baseEncoding.Value);
                    }
                    else if (!track.UncheckAddin && !symbolic)
                    {
                        glyphSourceTextFile = AddinTree.SplitAddin(ActionDictionary.FindView(37211));
                    }

                    // Differences alternates a starting code with names for consecutive codes; for
                    // example, [32 /space /exclam 65 /A] assigns codes 32, 33 and 65. Names are
                    // stored without their first character. Names of length one or less are
                    // skipped without advancing the code, and codes outside the table are ignored.
                    PdfCosArray differences = fontEncoding[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber cosNumber = differences[i] as PdfCosNumber;
                            if (cosNumber != null)
                            {
                                code = (int)cosNumber.Value;
                            }

                            PdfCosName cosName = differences[i] as PdfCosName;
                            if (cosName != null && code >= 0 && code < glyphSourceTextFile.Length)
                            {
                                if (cosName.Value.Length > 1)
                                {
                                    glyphSourceTextFile[code++] = cosName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry at all, an embedded logCache font uses its own name
                    // table (ExtractConfig of the BookmarkTable). A non-embedded, non-symbolic
                    // font gets the ActionDictionary.FindView(37211) table. Otherwise, two font
                    // names matched on EnableActivator select their own tables.
                    if (track.UncheckAddin && track.FindSelection.ChangeTextFile.ListNode == FunctionSite.logCache)
                    {
                        glyphSourceTextFile = (track.FindSelection.ChangeTextFile as BookmarkTable).ExtractConfig;

                    }
                    else if (!track.UncheckAddin && !symbolic)
                    {
                        glyphSourceTextFile = AddinTree.SplitAddin(ActionDictionary.FindView(37211));

                    }
                    else if (track.FindSelection.ChangeTextFile.EnableActivator == ActionDictionary.FindView(41909))
                    {
                        glyphSourceTextFile = AddinTree.SplitAddin(ActionDictionary.FindView(3137));

                    }
                    else if (track.FindSelection.ChangeTextFile.EnableActivator == ActionDictionary.FindView(41922))
                    {
                        glyphSourceTextFile = AddinTree.SplitAddin(ActionDictionary.FindView(37318));
                    }
                }
            }


            // Every code first gets the glyph that BuildImage returns for the code itself; the
            // branches below overwrite entries that have names.
            fontSet.ExtractConfig = glyphSourceTextFile;
            for (i = 0; i < 256; i++)
            {
                sourceControl[i] = (ushort)fontSet.BuildImage(i);
            }

            // The PDF Subtype and the concrete font class decide the lookup strategy, overriding
            // the kind read from ListNode above. Subtypes FindView(3042) and FindView(3055)
            // default to logCache, take PageQueue.UpdateNetwork when the font is a PageQueue, and
            // switch to managerMap for SelectionEventArgs. FindView(3072) picks logCache for
            // ViewInfo or ActivityAttribute fonts. Unmatched subtypes keep the ListNode kind.
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            switch (subtype)
            {
                case var @case when @case == ActionDictionary.FindView(3042):
                    textSet = FunctionSite.logCache;
                    if (fontSet is PageQueue)
                    {
                        textSet = (fontSet as PageQueue).UpdateNetwork;
                    }


                    if (fontSet is SelectionEventArgs)
                    {
                        textSet = FunctionSite.managerMap;
                    }


                    break;
                case var case2 when case2 == ActionDictionary.FindView(3055):
                    textSet = FunctionSite.logCache;
                    if (fontSet is PageQueue)
                    {
                        textSet = (fontSet as PageQueue).UpdateNetwork;
                    }


                    if (fontSet is SelectionEventArgs)
                    {
                        textSet = FunctionSite.managerMap;
                    }


                    break;
                case var case3 when case3 == ActionDictionary.FindView(3072):

                    if (fontSet is ViewInfo || fontSet is ActivityAttribute)
                    {
                        textSet = FunctionSite.logCache;
                    }
                    else if (fontSet is PageQueue)
                    {
                        textSet = (fontSet as PageQueue).UpdateNetwork;
                    }
                    else
                    {
                        textSet = FunctionSite.managerMap;
                    }

                    break;
                case var case4 when case4 == ActionDictionary.FindView(41725):
                    textSet = FunctionSite.logCache;
                    break;
                case var case5 when case5 == ActionDictionary.FindView(41752):
                    textSet = FunctionSite.managerMap;
                    break;
            }

            // logCache fonts resolve each named code through SplitSelection; unnamed codes keep
            // the direct lookup.
            if (textSet == FunctionSite.logCache)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphSourceTextFile[i] != null)
                    {
                        sourceControl[i] = (ushort)fontSet.SplitSelection(glyphSourceTextFile[i]);
                    }
                }
            }
            else if (textSet == FunctionSite.managerMap)
            {
                // For a non-symbolic font with a Windows cmap, each glyph name is looked up in the
                // Adobe glyph list and the resulting code goes through the cmap. A name the list
                // does not know (code 0) maps to glyph 0 with no further fallback.
                if (!symbolic && fontSet.SplitFunction != null && fontSet.SplitFunction.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphSourceTextFile[i] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphSourceTextFile[i]);
                            if (glyphCode == 0)
                            {
                                sourceControl[i] = 0;
                            }
                            else
                            {
                                sourceControl[i] = (ushort)fontSet.BuildImage(glyphCode);
                            }
                        }
                    }
                }
                else if (!symbolic && fontSet.SplitFunction != null && fontSet.SplitFunction.PlatformID == 1)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphSourceTextFile[i] != null)
                        {
                            code = System.Array.IndexOf(AddinTree.optionsSet, glyphSourceTextFile[i]);
                            if (code <= 0)
                            {
                                sourceControl[i] = (ushort)fontSet.SplitSelection(glyphSourceTextFile[i]);
                            }
                            else
                            {
                                sourceControl[i] = (ushort)fontSet.BuildImage(code);
                            }
                        }
                    }
                }
                else if (fontSet.SplitFunction == null || fontSet.SplitFunction.Encoding != ExcludedCmapEncoding)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (glyphSourceTextFile[i] != null)
                        {
                            sourceControl[i] = (ushort)fontSet.SplitSelection(glyphSourceTextFile[i]);
                            if (sourceControl[i] == 0)
                            {
                                sourceControl[i] = (ushort)fontSet.BuildImage(i);
                            }
                        }
                    }
                }
            }

            // Codes that map to a glyph but still have no name take one from fontSet.ExtractConfig
            // when it has an entry, and otherwise from AddinTree.logPosition.
            for (i = 0; i < 256; i++)
            {
                if (sourceControl[i] != 0 && glyphSourceTextFile[i] == null)
                {
                    if (fontSet.ExtractConfig != null && fontSet.ExtractConfig[i] != null)
                    {
                        glyphSourceTextFile[i] = fontSet.ExtractConfig[i];
                    }
                    else
                    {
                        glyphSourceTextFile[i] = AddinTree.logPosition[i];
                    }
                }
            }


            // The name table goes on the font and the code-to-glyph table into DisableOutline.
            // LoadDeployment gets a fresh BitmapService.SaveNetwork(true, 1) object, tagged with
            // the Encoding name when one was given.
            fontSet.ExtractConfig = glyphSourceTextFile;
            track.DisableOutline = sourceControl;
            track.LoadDeployment = BitmapService.SaveNetwork(true, 1);
            if (encoding2 != null)
            {
                track.LoadDeployment.DeleteBitmap = encoding2.Value;
            }

        }





        /// <summary>
        /// Simple-font widths use a scale of 1.
        /// </summary>
        private static void LoadWidths(SymbolScope track, PdfCosDictionary fontDictionary)
        {
            LoadWidths(track, fontDictionary, 1.00);
        }
        /// <summary>
        /// Writes widths as (first code, last code, width) triples into SavePath. With a Widths
        /// array, FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333,
        /// 34,34,408]. Without Widths, SavePath comes from ViewInfo.FindCommand for the BaseFont
        /// (or the FindView(3008) name) with the font's glyph names, and the default range becomes
        /// 0–65535 at width 1000.
        /// </summary>
        private static void LoadWidths(SymbolScope track, PdfCosDictionary fontDictionary, double scale)
        {
            // The default width becomes the descriptor MissingWidth truncated to ushort; this step
            // needs ToggleDeployment to already hold three entries.
            track.ToggleDeployment[2] = (ushort)track.AllocateXmlFile;
            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // A negative FirstChar, a LastChar above 255 or a reversed range collapses the
                // table to the single code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    lastChar = (firstChar = 0);
                }


                int width = 0;
                track.SavePath = new int[3 * (lastChar - firstChar + 1)];
                // count is capped by the Widths length, so reading never runs past the array.
                int count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }


                for (int i = 0; i < count; i++)
                {
                    // scale multiplies each width and the result is truncated to int; for example,
                    // a scale of 0.5 turns 601 into 300.
                    width = (int)(widths.GetElementAsNumber(i) * scale);
                    track.SavePath[3 * i] = i + firstChar;
                    track.SavePath[3 * i + 1] = i + firstChar;
                    track.SavePath[3 * i + 2] = width;
                }

                return;
            }


            track.ToggleDeployment = new int[3] { 0, ushort.MaxValue, 1000 };
            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (fontName == "")
            {
                fontName = ActionDictionary.FindView(3008);
            }


            track.SavePath = ViewInfo.FindCommand(fontName, track.FindSelection.ChangeTextFile.ExtractConfig);
        }




        /// <summary>
        /// Builds the record for a descendant CID font. It reads the encoding CMap into
        /// LoadDeployment, resolves the font program through LoadFontDescriptor with isCidFont
        /// true, loads CID-to-glyph data, and finally reads horizontal (W) and vertical (W2)
        /// metrics. Returns null when there is no descriptor or no program was resolved.
        /// </summary>
        private static SymbolScope LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
        {
            SymbolScope track = new SymbolScope();
            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }


            // fontRegistry is Registry and Ordering joined by the FindView(37208) string; it is
            // empty when CIDSystemInfo is missing. It chooses a CMap for non-embedded fonts below.
            string fontRegistry = "";
            PdfCosDictionary systemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (systemInfo != null)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                fontRegistry = registry + ActionDictionary.FindView(37208) + ordering;
            }


            // Two specific encoding names map to BitmapService.SaveNetwork with true or false and
            // 2; any other name is loaded as a named CMap through JoinSymbol.
            PdfCosName nameCode = encoding as PdfCosName;
            if ((object)nameCode != null)
            {
                if (nameCode.Value == ActionDictionary.FindView(41947))
                {
                    track.LoadDeployment = BitmapService.SaveNetwork(true, 2);
                }
                else if (nameCode.Value == ActionDictionary.FindView(41970))
                {
                    track.LoadDeployment = BitmapService.SaveNetwork(false, 2);
                }
                else
                {
                    track.LoadDeployment = BitmapService.JoinSymbol(nameCode.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                PdfCosName cMapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (cMapName != null)
                {
                    if (cMapName.Value == ActionDictionary.FindView(41993))
                    {
                        track.LoadDeployment = BitmapService.JoinSymbol(ActionDictionary.FindView(759));
                    }
                    else if (cMapName.Value == ActionDictionary.FindView(42012))
                    {
                        track.LoadDeployment = BitmapService.SaveNetwork(true, 2);
                    }
                }


                if (track.LoadDeployment == null)
                {
                    track.LoadDeployment = BitmapService.SplitMenuItem(encoding as PdfCosStream);
                }
            }


            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            LoadFontDescriptor(track, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);
            DeploymentCollection fontSet = track.FindSelection.ChangeTextFile;
            if (fontSet == null)
            {
                return null;
            }


            FunctionSite textSet = fontSet.ListNode;
            // The CIDToGIDMap stream holds big-endian 16-bit glyph indexes, one per CID, so the
            // entry count is the byte length halved. For example, bytes 00 05 01 02 give CID 0 → 5
            // and CID 1 → 258; a trailing odd byte is ignored.
            PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if ((object)cidToGidMap != null)
            {
                PdfStream sourceStream = cidToGidMap.DecodedStream;
                track.DisableOutline = new ushort[sourceStream.Length / 2L];
                for (int i = 0; i < track.DisableOutline.Length; i++)
                {
                    track.DisableOutline[i] = (ushort)((sourceStream.ReadByte() << 8) + sourceStream.ReadByte());
                }
            }
            else if (!track.UncheckAddin)
            {
                fontSet.UpdateWindow();
                switch (fontRegistry)
                {
                    case var @case when @case == ActionDictionary.FindView(42033):
                        track.DisconnectBitmap = BitmapService.JoinSymbol(ActionDictionary.FindView(339));
                        break;
                    case var case2 when case2 == ActionDictionary.FindView(42054):
                        track.DisconnectBitmap = BitmapService.JoinSymbol(ActionDictionary.FindView(372));
                        break;
                    case var case3 when case3 == ActionDictionary.FindView(42073):
                        track.DisconnectBitmap = BitmapService.JoinSymbol(ActionDictionary.FindView(403));
                        break;
                    case var case4 when case4 == ActionDictionary.FindView(42098):
                        track.DisconnectBitmap = BitmapService.JoinSymbol(ActionDictionary.FindView(440));
                        break;
                    case var case5 when case5 == ActionDictionary.FindView(42123):
                        track.DisconnectBitmap = BitmapService.JoinSymbol(ActionDictionary.FindView(477));
                        break;
                }
            }
            // ToggleCondition takes the CMap's ChangeTextFile, so LoadDeployment must already have
            // been set from the Encoding above.
            track.ToggleCondition = track.LoadDeployment.ChangeTextFile;
            // For managerMap and optionsSet kinds, DisableOutline is rebuilt from the same
            // CIDToGIDMap stream with PdfNumberReader.ReadUShort and a 64-byte scratch buffer.
            if (textSet == FunctionSite.managerMap || textSet == FunctionSite.optionsSet)
            {
                PdfCosStream cidToGidMap2 = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
                if ((object)cidToGidMap2 != null)
                {
                    byte[] buffer = new byte[64];
                    PdfStream sourceStream = cidToGidMap2.DecodedStream;
                    track.DisableOutline = new ushort[sourceStream.Length / 2];
                    for (int i = 0; i < track.DisableOutline.Length; i++)
                    {
                        track.DisableOutline[i] = PdfNumberReader.ReadUShort(sourceStream, buffer);
                    }
                }
            }


            // DW defaults to 1000, and the fallback triple covers CIDs 0–65535 at that width.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            track.ToggleDeployment = new int[3] { 0, ushort.MaxValue, defaultWidth };
            // W entries take either the form c [w1 w2 ...] or the form cFirst cLast w; both become
            // (first, last, width) triples kept sorted by first CID. For example, [1 [500 600] 10
            // 20 700] gives [0,0,0, 1,1,500, 2,2,600, 10,20,700]. The zero triple is added because
            // the first range does not start at 0.
            PdfCosArray w3 = cidFont[PdfNames.W] as PdfCosArray;
            if (w3 != null)
            {
                int firstCid;
                int lastCid;
                int width;
                PdfCosArray widthList = null;
                List<int> ranges = new List<int>();
                int insertAt = 0;
                int length = w3.Length;
                // The step depends on the form just read: 2 after an array form and 3 after a
                // range form. A range form cut short at the end stops the loop.
                for (int j = 0; j + 1 < length; j += ((widthList == null) ? 3 : 2))
                {
                    firstCid = (ushort)w3.GetElementAsNumber(j);
                    widthList = (w3[j + 1] as PdfCosArray);
                    if (widthList == null && j + 2 >= length)
                    {
                        break;
                    }
                    // Walks back over the stored triples so the new entry goes after every triple
                    // whose start is not greater than firstCid. For example, with (10,20,700)
                    // stored, a new start of 5 is inserted before it.
                    insertAt = ranges.Count;
                    for (int k = ranges.Count - 3; k >= 0; k -= 3)
                    {
                        if (firstCid >= ranges[k])
                        {
                            break;
                        }
                        insertAt = k;
                    }


                    if (widthList != null)
                    {
                        for (int count = widthList.Length, l = 0; l < count; l++)
                        {
                            width = (int)widthList.GetElementAsNumber(l);
                            ranges.Insert(insertAt++, (ushort)(firstCid + l));
                            ranges.Insert(insertAt++, (ushort)(firstCid + l));
                            ranges.Insert(insertAt++, width);
                        }
                    }
                    else
                    {
                        lastCid = (int)w3.GetElementAsNumber(j + 1);
                        width = (int)w3.GetElementAsNumber(j + 2);
                        ranges.Insert(insertAt++, firstCid);
                        ranges.Insert(insertAt++, lastCid);
                        ranges.Insert(insertAt++, width);
                    }
                }


                if (ranges.Count > 0)
                {
                    if (ranges[0] != 0)
                    {
                        ranges.InsertRange(0, new int[3] { 0, 0, 0 });
                    }
                }
                track.SavePath = ranges.ToArray();
            }


            // W2 uses five-value entries, either c [w1y v1x v1y ...] or cFirst cLast w1y v1x v1y.
            // They are stored as (first, last, vertical width, x, y) in ReduceDrive, with the same
            // sorting and leading zero entry. For example, [1 [-1000 500 880]] gives [0,0,0,0,0,
            // 1,1,-1000,500,880].
            PdfCosArray w4 = cidFont[PdfNames.W2] as PdfCosArray;
            if (w4 != null)
            {
                int firstCid;
                int lastCid;
                int verticalWidth;
                int positionX;
                int positionY;
                PdfCosArray metricsList = null;
                List<int> verticalRanges = new List<int>();
                int insertAt = 0;
                int length = w4.Length;
                for (int j = 0; j + 1 < length; j += ((metricsList == null) ? 5 : 2))
                {
                    firstCid = (ushort)w4.GetElementAsNumber(j);
                    metricsList = (w4[j + 1] as PdfCosArray);
                    // A range form needs four more values after its first CID; a shorter tail ends
                    // the loop.
                    if (metricsList == null && j + 4 >= length)
                    {
                        break;
                    }
                    insertAt = verticalRanges.Count;
                    for (int k = verticalRanges.Count - 5; k >= 0; k -= 5)
                    {
                        if (firstCid >= verticalRanges[k])
                        {
                            break;
                        }
                        insertAt = k;
                    }


                    if (metricsList != null)
                    {
                        // Only complete triples in the array are read, and one or two trailing
                        // values are dropped.
                        int count = metricsList.Length / 3;
                        for (int l = 0; l < count; l++)
                        {
                            verticalWidth = (int)metricsList.GetElementAsNumber(3 * l);
                            positionX = (int)metricsList.GetElementAsNumber(3 * l + 1);
                            positionY = (int)metricsList.GetElementAsNumber(3 * l + 2);
                            verticalRanges.Insert(insertAt++, (ushort)(firstCid + l));
                            verticalRanges.Insert(insertAt++, (ushort)(firstCid + l));
                            verticalRanges.Insert(insertAt++, verticalWidth);
                            verticalRanges.Insert(insertAt++, positionX);
                            verticalRanges.Insert(insertAt++, positionY);
                        }
                    }
                    else
                    {
                        lastCid = (int)w4.GetElementAsNumber(j + 1);
                        verticalWidth = (int)w4.GetElementAsNumber(j + 2);
                        positionX = (int)w4.GetElementAsNumber(j + 3);
                        positionY = (int)w4.GetElementAsNumber(j + 4);
                        verticalRanges.Insert(insertAt++, firstCid);
                        verticalRanges.Insert(insertAt++, lastCid);
                        verticalRanges.Insert(insertAt++, verticalWidth);
                        verticalRanges.Insert(insertAt++, positionX);
                        verticalRanges.Insert(insertAt++, positionY);
                    }
                }


                if (verticalRanges.Count > 0)
                {
                    if (verticalRanges[0] != 0)
                    {
                        verticalRanges.InsertRange(0, new int[5] { 0, 0, 0, 0, 0 });
                    }
                }
                track.ReduceDrive = verticalRanges.ToArray();
            }


            return track;
        }




        /// <summary>
        /// Builds a record for a font whose glyphs are CharProcs procedures. A blank program is
        /// created through PageList.CloneRegistry with the FindView(3091) subtype. FontMatrix and
        /// FontBBox are copied from the dictionary when they have six and four entries, and then
        /// the shared encoding and width steps run.
        /// </summary>
        internal static SymbolScope SplitStub(PdfCosDictionary fontDictionary)
        {
            SymbolScope trackInfo = new SymbolScope
            {
                FindSelection = PageList.CloneRegistry(null, ActionDictionary.FindView(3091), "", 0, false, false, false)
            };
            PathOptions type1Font = trackInfo.FindSelection.ChangeTextFile as PathOptions;
            PdfCosArray matrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            if (matrixArray != null)
            {
                if (matrixArray.Length == 6)
                {
                    double[] array = ContextProvider.FindView(matrixArray);
                    type1Font.SplitControl = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
                }
            }


            PdfCosArray bBoxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (bBoxArray != null)
            {
                if (bBoxArray.Length == 4)
                {
                    type1Font.FreePlugin = ContextProvider.FindView(bBoxArray);
                }
            }


            // The bounding box is transformed from glyph space into text space through the font
            // matrix.
            type1Font.FreePlugin = type1Font.SplitControl.TransformRectangle(type1Font.FreePlugin[0], type1Font.FreePlugin[1], type1Font.FreePlugin[2], type1Font.FreePlugin[3]);
            BuildEncoding(trackInfo, fontDictionary);
            // Widths are in glyph space, so they are scaled by M11 × 1000. A matrix [0.001 0 0
            // 0.001 0 0] gives a scale of 1, while [0.01 0 0 0.01 0 0] turns a width of 50 into
            // 500.
            BuilderStream.LoadWidths(trackInfo, fontDictionary, type1Font.SplitControl.M11 * 1000.00);
            // The glyph procedures, when present, are handed to the font through CopyDeployment.
            if (fontDictionary[PdfNames.CharProcs] is PdfCosDictionary procs)
            {
                type1Font.CopyDeployment(procs);
            }
            return trackInfo;
        }
        #endregion
    }
}
