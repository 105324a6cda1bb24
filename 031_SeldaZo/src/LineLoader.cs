/*
 * Builds a PartitionStream record from a PDF font dictionary. CleanGroup handles simple fonts,
 * ResolveFile handles composite fonts through their first descendant CIDFont, and UpdateCondition
 * handles fonts that carry FontMatrix, FontBBox and CharProcs. ChangeImage picks the font program
 * and copies descriptor metrics; ViewGroup, ConnectPath and ResolveBitmap each fill ConnectPlugin
 * through SelectionSet.CleanReference. SaveQueue then builds the 256-entry code-to-glyph table and
 * glyph-name vector, and FreeBitmap or the W/W2 parsing builds width ranges. ConnectPlugin must be
 * set before SaveQueue and FreeBitmap run, since both read ConnectPlugin.ViewSolution. The
 * PdfFontSubstitution passed in is shared state: its ChangeImage dictionary caches loaded records
 * so later fonts with the same key reuse one ConnectPlugin.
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

namespace SeldaZo
{
	/// <summary>
	/// Holds static helpers only, with no fields; every call works on the PartitionStream it
	/// creates and on the substitution cache the caller passes.
	/// </summary>
	internal class LineLoader
    {
        #region Methods

        /// <summary>
        /// Builds the record for a simple font. With a FontDescriptor, the font program is chosen
        /// by ChangeImage with firstFont false, so its last-resort fallback is active; without one,
        /// the font is loaded by BaseFont name alone. Returns null when no ViewSolution was
        /// produced; otherwise fills the encoding and then the widths.
        /// </summary>
        internal static PartitionStream CleanGroup(PdfCosDictionary mappings, PdfFontSubstitution solutionList)
        {
            string baseFont = mappings.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = mappings.GetKeyValueAsString(PdfNames.Subtype, "");
            
            // True whenever Encoding is absent or is a name rather than a dictionary; the flag is
            // only passed on in the branch without a FontDescriptor.
            bool useDefaultEncoding = (mappings[PdfNames.Encoding] as PdfCosDictionary == null);
            
            PartitionStream fontInfo = new PartitionStream();

            PdfCosDictionary fontDescriptor = mappings[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                ChangeImage(fontInfo, fontDescriptor, baseFont, subType, false, solutionList);
            }
            else
            {
                if (baseFont == SymbolScope.ResolveFile(38281))
                {
                    // This font has a built-in encoding, the provided encoding is ignored
                    useDefaultEncoding = true;
                }

                ViewGroup(fontInfo, baseFont, false, useDefaultEncoding);
            }

            // Callers must handle null here; SaveQueue and FreeBitmap both dereference
            // ViewSolution, so this gate has to come before them.
            if (fontInfo.ConnectPlugin.ViewSolution == null)
            {
                return null;
            }

            // SaveQueue must run first: FreeBitmap's missing-widths path reads
            // ViewSolution.CleanVector, which SaveQueue assigns.
            SaveQueue(fontInfo, mappings);
            FreeBitmap(fontInfo, mappings);

            return fontInfo;
        }

        /// <summary>
        /// Handles a composite font: only the first DescendantFonts entry is used, and it must be a
        /// dictionary whose Subtype equals one of two fixed strings, otherwise null is returned.
        /// The parent's Encoding and ToUnicode are read here and handed to ViewSolution with the
        /// descendant.
        /// </summary>
        internal static PartitionStream ResolveFile(PdfCosDictionary mappings, PdfFontSubstitution solutionList)
        {
            PdfCosArray descendant = mappings[PdfNames.DescendantFonts] as PdfCosArray;

            // An absent, non-array or empty DescendantFonts gives null rather than an exception.
            if (descendant == null || descendant.Length == 0) { return null; }

            PdfCosDictionary descendantFont = descendant[0] as PdfCosDictionary;

            if (descendantFont == null) { return null; }
            
            string subType = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subType != SymbolScope.ResolveFile(42688) && subType != SymbolScope.ResolveFile(42715))
            {
                return null;
            }

            PdfCosObject encoding = mappings[PdfNames.Encoding];
            PdfCosStream toUnicode = mappings[PdfNames.ToUnicode] as PdfCosStream;


            // BaseFont of the parent font overrides the one in the CIDFont
            string parentBaseFont = mappings.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidFontBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            // The assignment changes the descendant dictionary object itself, so any later reader
            // of it sees the parent's name; when both names are equal nothing is written.
            if (parentBaseFont != cidFontBaseFont)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(parentBaseFont);
            }
            return ViewSolution(descendantFont, encoding, toUnicode, solutionList);
        }

        #endregion Methods

        #region Supporting methods
     
        /// <summary>
        /// Copies descriptor metrics onto fontInfo and chooses where the font program comes from.
        /// With a substitution list the order is: one fixed key, then BaseFont plus a fixed suffix,
        /// then the embedded stream, then BaseFont itself, then a second fixed key, then name-based
        /// loading. Without a list, the embedded stream is used if any, else name-based loading.
        /// Substitution branches clear CloneSolution, so it ends true only when the embedded stream
        /// was loaded.
        /// </summary>
        private static void ChangeImage(PartitionStream fontInfo, PdfCosDictionary cidFont, string baseFont, string fontType, bool firstFont, PdfFontSubstitution solutionList)
        {
            // Only the loading calls use this fallback to FontName; every substitution-key lookup
            // below uses the caller's baseFont unchanged, even when it is empty.
            string p_baseFont = baseFont;

            if (p_baseFont == "")
            {
                p_baseFont = cidFont.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Absent entries default to 0. Flags is truncated to int and later tested with bit
            // value 4 in SaveQueue; MissingWidth (ConnectAction) becomes the default width in
            // FreeBitmap.
            fontInfo.PrintTeltanex = (int)cidFont.GetKeyValueAsNumber(PdfNames.Flags, 0d);
            fontInfo.ToggleAction = cidFont.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0d);
            fontInfo.DisconnectReference = cidFont.GetKeyValueAsNumber(PdfNames.Ascent, 0d);
            fontInfo.RegisterBitmap = cidFont.GetKeyValueAsNumber(PdfNames.Descent, 0d);
            fontInfo.UnregisterMemory = cidFont.GetKeyValueAsNumber(PdfNames.CapHeight, 0d);
            fontInfo.EditPackage = cidFont.GetKeyValueAsNumber(PdfNames.XHeight, 0d);
            fontInfo.ConnectAction = cidFont.GetKeyValueAsNumber(PdfNames.MissingWidth, 0d);

            PdfCosStream fontFile1 = cidFont[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = cidFont[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = cidFont[PdfNames.FontFile3] as PdfCosStream;

            // If several font-file entries are present, FontFile wins over FontFile2, which wins
            // over FontFile3; the others are ignored.
            PdfCosStream fontFileRef = fontFile1 != null ? fontFile1 : fontFile2 != null ? fontFile2 : fontFile3;


            fontInfo.CloneSolution = fontFileRef != null;

            if (solutionList != null)
            {
                // When this fixed key is mapped, it overrides every per-font mapping and any
                // embedded stream for all fonts processed with this list.
                if (solutionList.Mappings.ContainsKey(SymbolScope.ResolveFile(42742)))
                {
                    // The first font needing this key loads it and stores its own record in the
                    // cache; later fonts only copy the cached ConnectPlugin, so one font program
                    // is shared by all of them.
                    if (!solutionList.ChangeImage.ContainsKey(SymbolScope.ResolveFile(42742)))
                    {
                        ResolveBitmap(fontInfo, p_baseFont, fontType, solutionList.Mappings[SymbolScope.ResolveFile(42742)], false, firstFont);
                        solutionList.ChangeImage[SymbolScope.ResolveFile(42742)] = fontInfo;
                    }
                    fontInfo.ConnectPlugin = solutionList.ChangeImage[SymbolScope.ResolveFile(42742)].ConnectPlugin;
                    fontInfo.CloneSolution = false;
                }
                else
                {
                    // The suffixed key is checked before the embedded stream, so such a mapping
                    // replaces embedded data for that BaseFont.
                    if (solutionList.Mappings.ContainsKey(baseFont + SymbolScope.ResolveFile(42795)))
                    {
                        if (!solutionList.ChangeImage.ContainsKey(baseFont + SymbolScope.ResolveFile(42795)))
                        {
                            bool isCorrectCFF = ResolveBitmap(fontInfo, p_baseFont, fontType, solutionList.Mappings[baseFont + SymbolScope.ResolveFile(42795)], false, firstFont);
                            solutionList.ChangeImage[baseFont + SymbolScope.ResolveFile(42795)] = fontInfo;
                        }
                        fontInfo.ConnectPlugin = solutionList.ChangeImage[baseFont + SymbolScope.ResolveFile(42795)].ConnectPlugin;
                        fontInfo.CloneSolution = false;
                    }
                        // embedded font
                    else if (fontFileRef != null)
                    {
                        bool isCorrectCFF = ResolveBitmap(fontInfo, p_baseFont, fontType, fontFileRef, firstFont);
                    }
                        //
                        // Try using baseFont
                        //
                    else if (solutionList.Mappings.ContainsKey(baseFont))
                    {
                        if (!solutionList.ChangeImage.ContainsKey(baseFont))
                        {
                            ResolveBitmap(fontInfo, p_baseFont, fontType, solutionList.Mappings[baseFont], false, firstFont);
                            solutionList.ChangeImage[baseFont] = fontInfo;
                        }
                        fontInfo.ConnectPlugin = solutionList.ChangeImage[baseFont].ConnectPlugin;
                        fontInfo.CloneSolution = false;
                    }
                    else if (solutionList.Mappings.ContainsKey(SymbolScope.ResolveFile(42832)))
                    {
                        if (!solutionList.ChangeImage.ContainsKey(SymbolScope.ResolveFile(42832)))
                        {
                            bool isCorrectCFF = ResolveBitmap(fontInfo, p_baseFont, fontType, solutionList.Mappings[SymbolScope.ResolveFile(42832)], false, firstFont);
                            solutionList.ChangeImage[SymbolScope.ResolveFile(42832)] = fontInfo;
                        }
                        fontInfo.ConnectPlugin = solutionList.ChangeImage[SymbolScope.ResolveFile(42832)].ConnectPlugin;
                        fontInfo.CloneSolution = false;
                    }
                    else if (!firstFont && CommandType.AttachComponent(p_baseFont) && fontType != SymbolScope.ResolveFile(3072))
                    {
                        ViewGroup(fontInfo, baseFont, true, false);
                    }
                    else
                    {
                        ConnectPath(fontInfo, baseFont, fontType, true, firstFont);
                    }
                }
            }
            else if (fontFileRef != null)
            {
                bool isCorrectCFF = ResolveBitmap(fontInfo, p_baseFont, fontType, fontFileRef, firstFont);
            }
            else
            {
                if (!firstFont && CommandType.AttachComponent(p_baseFont) && fontType != SymbolScope.ResolveFile(3072))
                {
                    ViewGroup(fontInfo, baseFont, true, false);
                }
                else
                {
                    ConnectPath(fontInfo, baseFont, fontType, true, firstFont);
                }
            }

            // The fallback by a fixed name runs only for simple fonts; for a descendant CIDFont
            // (firstFont true) ConnectPlugin may stay null, and ViewSolution returns null in that
            // case.
            if (fontInfo.ConnectPlugin == null || fontInfo.ConnectPlugin.ViewSolution == null)
            {
                if (!firstFont)
                {
                    ViewGroup(fontInfo, SymbolScope.ResolveFile(42849), false , false);
                }
            }
        }

        /// <summary>
        /// Loads a font program by name only, with no stream and an empty subtype. When a
        /// ViewSolution results, its AttachLine replaces the descriptor Flags stored by
        /// ChangeImage, which changes the symbolic test in SaveQueue.
        /// </summary>
        private static void ViewGroup(PartitionStream fontInfo, string baseFont, bool useCFF, bool useDefaultEncoding)
        {
            fontInfo.CloneSolution = false;
            fontInfo.ConnectPlugin = SelectionSet.CleanReference(null, "", baseFont, 0, true, false, useDefaultEncoding);
            if (fontInfo.ConnectPlugin.ViewSolution != null)
            {
                fontInfo.PrintTeltanex = fontInfo.ConnectPlugin.ViewSolution.AttachLine;
            }
        }

        /// <summary>
        /// Like ViewGroup but forwards the subtype and firstFont and leaves PrintTeltanex as the
        /// descriptor set it.
        /// </summary>
        private static void ConnectPath(PartitionStream fontInfo, string baseFont, string subtype, bool useCFF, bool firstFont)
        {
            fontInfo.CloneSolution = false;
            fontInfo.ConnectPlugin = SelectionSet.CleanReference(null, subtype, baseFont, 0, true, firstFont, false);
        }

        /// <summary>
        /// The Subtype of the font-file stream dictionary, when present, replaces the font's
        /// subtype. The literal true lands in the parameter that sets CloneSolution, and the
        /// caller's firstFont is forwarded as the useCFF argument.
        /// </summary>
        private static bool ResolveBitmap(PartitionStream fontInfo, string baseFont, string subType, PdfCosStream fontFileRef, bool firstFont)
        {
            subType = fontFileRef.GetKeyValueAsString(PdfNames.Subtype, subType);
            Stream stream = fontFileRef.DecodedStream;
            return (ResolveBitmap(fontInfo, baseFont, subType, stream, true, firstFont));
        }

        /// <summary>
        /// Records the position and puts it back after CleanReference, so a stream kept in
        /// solutionList.Mappings starts at the same place for any later load. Returns whether a
        /// ConnectPlugin object was produced, not whether it has a ViewSolution.
        /// </summary>
        private static bool ResolveBitmap(PartitionStream fontInfo, string baseFont, string subType, Stream stream, bool firstFont, bool useCFF)
        {
            long position = stream.Position;
            fontInfo.CloneSolution = firstFont;
            fontInfo.ConnectPlugin = SelectionSet.CleanReference(stream, subType, baseFont, 0, true, useCFF, false);
            stream.Position = position;
            return (fontInfo.ConnectPlugin != null);
        }

        /// <summary>
        /// Builds ChangeContext, a 256-entry table from single-byte codes to glyph ids, and the
        /// name vector CleanVector. It picks a cmap subtable, derives names for each code from the
        /// Encoding entry, takes a code-based glyph for every code, then lets the font dictionary's
        /// Subtype and the font program's class decide whether names, glyph-list codes or table
        /// indexes override those glyphs.
        /// </summary>
        private static void SaveQueue(PartitionStream fontInfo, PdfCosDictionary cidFont)
        {
            QueueSettings s = fontInfo.ConnectPlugin.ViewSolution;

            PdfCosName encodingName;

            int code = 0;
            int encodingFontCounter = 0;
            // Bit value 4 is the PDF Symbolic flag: Flags 32 gives false, Flags 4 or 36 gives
            // true.
            bool symbolicFont = (fontInfo.PrintTeltanex & 4) == 4;

            OtfEncodingRecordTable encodingToUse = null;
            // The first subtable is the default; the loop below may replace it.
            if (s.GeneratePackage != null)
            {
                if (s.GeneratePackage.Length != 0)
                {
                    encodingToUse = s.GeneratePackage[0];
                }
            }

            TeltanexLoader lineType = s.ReduceGroup;
            if (s.GeneratePackage != null)
            {
                // Later matches overwrite earlier ones, so the last matching subtable wins. For a
                // Mac font program with subtables (1,0) then (3,1), the first sets encodingToUse
                // and the second replaces it, leaving (3,1). For ReduceGroup values other than the
                // two tested, only the default applies.
                for (encodingFontCounter = 0; encodingFontCounter < s.GeneratePackage.Length; encodingFontCounter++)
                {
                    OtfEncodingRecordTable currentTable = s.GeneratePackage[encodingFontCounter];
                    if (lineType == TeltanexLoader.wrapperID)
                    {
                        if (currentTable.PlatformID == 7)
                        {
                            encodingToUse = currentTable;
                        }
                        else if (currentTable.PlatformID == 3 && currentTable.EncodingID == 1)
                        {
                            encodingToUse = currentTable;
                        }
                        continue;
                    }
                    if (lineType == TeltanexLoader.Mac)
                    {
                        //1.0 Mac
                        if (currentTable.PlatformID == 1 && currentTable.EncodingID == 0)
                        {
                            encodingToUse = currentTable;
                            continue;
                        }
                        // Microsoft Unicode.
                        else if (currentTable.PlatformID == 3 && currentTable.EncodingID == 1)
                        {
                            encodingToUse = currentTable;
                        }
                        else if (symbolicFont)
                        {
                            // Microsoft Symbol, only for symbolic fonts
                            if (currentTable.PlatformID == 3 && currentTable.EncodingID == 0)
                            {
                                encodingToUse = currentTable;
                            }
                        }
                    }
                }
            }

            // When no subtable exists, ConnectServer keeps whatever value it already had.
            if (encodingToUse != null)
            {
                s.ConnectServer = encodingToUse;
            }

            code = 0;

            // The loops below index charNames from 0 to 255, so any array assigned to it here must
            // have at least 256 entries.
            ushort[] glyphs = new ushort[0x100];
            string[] charNames = new string[0x100];
            // Kept for the end of the method, where a name-valued Encoding is recorded on
            // DisconnectTemplate.
            encodingName = cidFont[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                charNames = StreamTable.FreeBitmap(encodingName.Value);
            }
            else
            {

                PdfCosDictionary encoding = cidFont[PdfNames.Encoding] as PdfCosDictionary;
                if (encoding != null)
                {
                    // BaseEncoding entry
                    PdfCosName baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncodingName != null)
                    {
                        charNames = StreamTable.FreeBitmap(baseEncodingName.Value);
                    }
                    else if (!fontInfo.CloneSolution && !symbolicFont)
                    {
                        charNames = StreamTable.FreeBitmap(SymbolScope.ResolveFile(38174));
                    }

                    // The Differences ("glyph names") array, if present, 
                    // provides names for individual character codes.

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // A number sets the current code and each name is stored at that code,
                        // which then advances. For [32 a b 40 c] the names land at 32, 33 and 40.
                        // The stored text drops the value's first character; a value of length one
                        // or less, or a code outside the array, is skipped without advancing the
                        // code.
                        for (encodingFontCounter = 0; encodingFontCounter < differences.Length; encodingFontCounter++)
                        {
                            PdfCosNumber num = (differences[encodingFontCounter] as PdfCosNumber);
                            if (num != null)
                            {
                                code = (int)num.Value;
                            }

                            PdfCosName nom = (differences[encodingFontCounter] as PdfCosName);
                            if (nom != null)
                            {
                                if (code >= 0 && code < charNames.Length)
                                {
                                    if (nom.Value.Length > 1)
                                    {
                                        charNames[code] = nom.Value.Substring(1);
                                        code++;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font whose program is of the wrapperID
                    // kind supplies its own name vector; otherwise a default table is chosen by
                    // embedding, symbolic flag and GenerateIcon, and if none matches charNames
                    // stays all null.
                    if (fontInfo.CloneSolution && fontInfo.ConnectPlugin.ViewSolution.ReduceGroup == TeltanexLoader.wrapperID)
                    {
                        charNames = (fontInfo.ConnectPlugin.ViewSolution as DirectorySet).CleanVector;
                    }
                    else if (!fontInfo.CloneSolution && !symbolicFont)
                    {
                        charNames = StreamTable.FreeBitmap(SymbolScope.ResolveFile(38174));
                    }
                    else if (fontInfo.ConnectPlugin.ViewSolution.GenerateIcon == SymbolScope.ResolveFile(42872))
                    {
                        charNames = StreamTable.FreeBitmap(SymbolScope.ResolveFile(3137));
                    }
                    else if (fontInfo.ConnectPlugin.ViewSolution.GenerateIcon == SymbolScope.ResolveFile(42885))
                    {
                        charNames = StreamTable.FreeBitmap(SymbolScope.ResolveFile(38281));
                    }

                }
            }

            s.CleanVector = charNames;

            // Code-based lookup gives every code a starting glyph; the branches below replace it
            // only where names or other tables apply.
            for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
            {
                glyphs[encodingFontCounter] = (ushort)s.EditOutline(encodingFontCounter);
            }

            // lineType is recomputed from the dictionary's Subtype and the program class, so the
            // ReduceGroup value used for subtable choice no longer applies; a subtype matching
            // none of the cases keeps it.
            string fontSubtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if (fontSubtype == SymbolScope.ResolveFile(3042) || fontSubtype == SymbolScope.ResolveFile(3055))
            {
                lineType = TeltanexLoader.wrapperID;
                if (s is OutlineSite)
                {
                    lineType = ((OutlineSite)s).ReplacePlugin;
                }
                if (s is CommandOptions)
                {
                    lineType = TeltanexLoader.cancelList;
                }
            }
            else if (fontSubtype == SymbolScope.ResolveFile(3072))
            {
                if (s is CommandType || s is LineHelper)
                {
                    lineType = TeltanexLoader.wrapperID;
                }
                else if (s is OutlineSite)
                {
                    lineType = ((OutlineSite)s).ReplacePlugin;
                }
                else
                {
                    lineType = TeltanexLoader.cancelList;
                }
            }
            else if (fontSubtype == SymbolScope.ResolveFile(42688))
            {
                lineType = TeltanexLoader.wrapperID;
            }
            else if (fontSubtype == SymbolScope.ResolveFile(42715))
            {
                lineType = TeltanexLoader.cancelList;
            }


            // Every code that has a name gets its glyph by name through CleanComponent, overriding
            // the code-based result.
            if (lineType == TeltanexLoader.wrapperID)
            {
                for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
                {
                    if (charNames[encodingFontCounter] != null)
                    {
                        glyphs[encodingFontCounter] = (ushort)s.CleanComponent(charNames[encodingFontCounter]);
                    }
                }
            }
            else if (lineType == TeltanexLoader.Mac)
            {
                // For a non-symbolic font with a platform 3 subtable, each name is turned into a
                // code by PdfAdobeGlyphList.LookupGlyphCode and that code is looked up; a name
                // giving 0 maps the code to glyph 0 instead of keeping the code-based glyph.
                if (!symbolicFont && s.ConnectServer != null && s.ConnectServer.PlatformID == 3)
                {
                    for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
                    {
                        if (charNames[encodingFontCounter] != null)
                        {
                            int index = PdfAdobeGlyphList.LookupGlyphCode(charNames[encodingFontCounter]);

                            if (index != 0)
                            {
                                glyphs[encodingFontCounter] = (ushort)s.EditOutline(index);
                            }
                            else
                            {
                                glyphs[encodingFontCounter] = 0;
                            }
                        }
                    }
                }
                else if (!symbolicFont && s.ConnectServer != null && s.ConnectServer.PlatformID == 1)
                {
                    // The name's index in StreamTable.addressList is used as the lookup code; a
                    // name not found (-1) or found at index 0 falls back to name lookup.
                    for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
                    {
                        if (charNames[encodingFontCounter] != null)
                        {
                            code = Array.IndexOf(StreamTable.addressList, charNames[encodingFontCounter]);
                            if (code <= 0)
                            {
                                glyphs[encodingFontCounter] = (ushort)s.CleanComponent(charNames[encodingFontCounter]);
                            }
                            else
                            {
                                glyphs[encodingFontCounter] = (ushort)s.EditOutline(code);
                            }

                        }
                    }
                }
                else if (s.ConnectServer == null || s.ConnectServer.Encoding != PdfFontEncoding.Unicode)
                {
                    for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
                    {
                        if (charNames[encodingFontCounter] != null)
                        {
                            glyphs[encodingFontCounter] = (ushort)s.CleanComponent(charNames[encodingFontCounter]);
                            if (glyphs[encodingFontCounter] == 0)
                            {
                                glyphs[encodingFontCounter] = (ushort)s.EditOutline(encodingFontCounter);
                            }
                        }
                    }
                }
            }

            // Codes that got a glyph but have no name take one from CleanVector when it has an
            // entry there, else from StreamTable.firstFont at the same code.
            for (encodingFontCounter = 0; encodingFontCounter < 256; encodingFontCounter++)
            {
                if (glyphs[encodingFontCounter] != 0 && charNames[encodingFontCounter] == null)
                {
                    if (s.CleanVector != null && s.CleanVector[encodingFontCounter] != null)
                    {
                        charNames[encodingFontCounter] = s.CleanVector[encodingFontCounter];
                    }
                    else
                    {
                        charNames[encodingFontCounter] = StreamTable.firstFont[encodingFontCounter];
                    }
                }
            }

            s.CleanVector = charNames;

            fontInfo.ChangeContext = glyphs;

            // The second argument is 1 here and 2 in the descendant-font path; the name of a
            // name-valued Encoding is stored on the template.
            fontInfo.DisconnectTemplate = OptionsLoader.PrintTeltanex(true, 1);

            if (encodingName != null)
            {
                fontInfo.DisconnectTemplate.SaveQueue = encodingName.Value;
            }
        }

        /// <summary>
        /// Uses scale 1, so width values are taken as they are.
        /// </summary>
        private static void FreeBitmap(PartitionStream fontInfo, PdfCosDictionary cidFont)
        {
            FreeBitmap(fontInfo, cidFont, 1d);
        }

        /// <summary>
        /// Overwrites the third entry of DisposeAddin with MissingWidth, so DisposeAddin must
        /// already hold at least three entries. With a Widths array, RemoveControl gets one (code,
        /// code, width) triple per code; FirstChar 32, LastChar 34 and Widths [250 333 500] give
        /// [32,32,250, 33,33,333, 34,34,500].
        /// </summary>
        private static void FreeBitmap(PartitionStream fontInfo, PdfCosDictionary cidFont, double scale)
        {
            fontInfo.DisposeAddin[2] = (ushort)fontInfo.ConnectAction;
            PdfCosArray widths = cidFont[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                int firstChar = (int)cidFont.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)cidFont.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // A bad range collapses to code 0 alone, giving a single triple taken from the
                // first width.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;

                // The array is sized for the full range but filled only for as many widths as
                // exist: FirstChar 32, LastChar 40 with three widths gives 27 entries, of which
                // the last 18 stay 0.
                fontInfo.RemoveControl = new int[3 * (lastChar - firstChar + 1)];

                int count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int charCode = 0; charCode < count; charCode++)
                {
                    // Widths are scaled and then truncated; with scale 10, a width of 50.7 becomes
                    // 507.
                    width = (int)(widths.GetElementAsNumber(charCode) * scale);

                    fontInfo.RemoveControl[3 * (charCode)] = charCode + firstChar;
                    fontInfo.RemoveControl[3 * (charCode) + 1] = charCode + firstChar;
                    fontInfo.RemoveControl[3 * (charCode) + 2] = width;
                }
                return;
            }

            // Missing widths
            fontInfo.DisposeAddin = new int[] { 0x0000, 0xFFFF, 1000 };
            string baseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont == "")
            {
                baseFont = SymbolScope.ResolveFile(3008);
            }
            fontInfo.RemoveControl = CommandType.DisableSolution(baseFont, fontInfo.ConnectPlugin.ViewSolution.CleanVector);
        }

        // Descendant CIDFont of a Type0 font
        private static PartitionStream ViewSolution(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution solutionList)
        {
            PartitionStream fontInfo = new PartitionStream();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                // Font descriptor is required
                return null;
            }

            string ordering = "";

            PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ord = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                // Registry and Ordering are joined with a fixed separator; with no CIDSystemInfo,
                // ordering stays empty and matches none of the choices below.
                ordering = registry + SymbolScope.ResolveFile(38171) + ord;
            }

            PdfCosName name = encoding as PdfCosName;
            if (name != null)
            {
                if (name.Value == SymbolScope.ResolveFile(42910))
                {
                    // Two fixed encoding names map to built-in templates differing only by the
                    // boolean; any other name is loaded by name through OptionsLoader.EditPackage.
                    fontInfo.DisconnectTemplate = OptionsLoader.PrintTeltanex(true, 2);
                }
                else if (name.Value == SymbolScope.ResolveFile(42933))
                {
                    fontInfo.DisconnectTemplate = OptionsLoader.PrintTeltanex(false, 2);
                }
                else
                {
                    fontInfo.DisconnectTemplate = OptionsLoader.EditPackage(name.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // For an embedded CMap stream, two CMapName values map to built-in templates; if
                // neither matches, the stream itself is parsed by OptionsLoader.ToggleAction.
                PdfCosName cmapName = ((PdfCosDictionary)(PdfCosStream)encoding)[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == SymbolScope.ResolveFile(42956))
                    {
                        fontInfo.DisconnectTemplate = OptionsLoader.EditPackage(SymbolScope.ResolveFile(954));
                    }
                    else if (cmapName.Value == SymbolScope.ResolveFile(42975))
                    {
                        fontInfo.DisconnectTemplate = OptionsLoader.PrintTeltanex(true, 2);
                    }
                }

                if (fontInfo.DisconnectTemplate == null)
                {
                    fontInfo.DisconnectTemplate = OptionsLoader.ToggleAction((PdfCosStream)encoding);
                }
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            ChangeImage(fontInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, solutionList);

            if (fontInfo.ConnectPlugin == null)
            {
                return null;
            }

            QueueSettings s = fontInfo.ConnectPlugin.ViewSolution;
            if (s == null)
            {
                return null;
            }

            // Read before the CIDToGIDMap handling so the later branch uses the font program's own
            // kind.
            TeltanexLoader lineType = s.ReduceGroup;

            // A stream map holds one big-endian 16-bit glyph id per CID: bytes 00 03 01 02 give
            // [3, 258]. An odd trailing byte is not read, because the length is halved with
            // integer division.
            PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMap != null)
            {
                PdfStream stream = cidToGidMap.DecodedStream;
                fontInfo.ChangeContext = new ushort[stream.Length / 2];
                for (int ind = 0; ind < fontInfo.ChangeContext.Length; ind++)
                {
                    fontInfo.ChangeContext[ind] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }
            }
            else
            {
                // Without a map stream, only fonts not loaded from an embedded stream get
                // CheckDomain and a SearchFile chosen by ordering among five fixed values; an
                // unmatched ordering leaves SearchFile unset.
                if (!fontInfo.CloneSolution)
                {
                    s.CheckDomain();

                    if (ordering == SymbolScope.ResolveFile(42996))
                    {
                        fontInfo.SearchFile = OptionsLoader.EditPackage(SymbolScope.ResolveFile(339));
                    }
                    else if (ordering == SymbolScope.ResolveFile(43017))
                    {
                        fontInfo.SearchFile = OptionsLoader.EditPackage(SymbolScope.ResolveFile(372));
                    }
                    else if (ordering == SymbolScope.ResolveFile(43036))
                    {
                        fontInfo.SearchFile = OptionsLoader.EditPackage(SymbolScope.ResolveFile(465));
                    }
                    else if (ordering == SymbolScope.ResolveFile(43061))
                    {
                        fontInfo.SearchFile = OptionsLoader.EditPackage(SymbolScope.ResolveFile(502));
                    }
                    else if (ordering == SymbolScope.ResolveFile(43086))
                    {
                        fontInfo.SearchFile = OptionsLoader.EditPackage(SymbolScope.ResolveFile(539));
                    }
                }

            }


            fontInfo.ChangeCondition = fontInfo.DisconnectTemplate.ViewSolution;

            // For these two kinds, a map stream is read again with PdfNumberReader.ReadUShort, and
            // ChangeContext is rebuilt from that read, replacing the array built above.
            if (lineType == TeltanexLoader.Mac || lineType == TeltanexLoader.addressList)
            {
                PdfCosStream cidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
                {
                    if (cidMap != null)
                    {
                        byte[] buffer = new byte[64];
                        PdfStream stream = cidMap.DecodedStream;

                        fontInfo.ChangeContext = new ushort[stream.Length / 2];

                        for (int ind = 0; ind < fontInfo.ChangeContext.Length; ind++)
                        {
                            fontInfo.ChangeContext[ind] = PdfNumberReader.ReadUShort(stream, buffer);
                        }
                    }
                    else
                    {
                        if (fontInfo.ConnectPlugin.UpdateCondition)
                        {
                            throw new NotImplementedException();
                        }
                    }
                }
            }

            // DW defaults to 1000 and becomes the width for the whole range 0 to 0xFFFF; ranges
            // from W are kept separately in RemoveControl.
            ushort dw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000d);
            fontInfo.DisposeAddin = new int[] { 0x0000, 0xFFFF, dw };
            PdfCosArray wArray = cidFont[PdfNames.W] as PdfCosArray;

            if (wArray != null)
            {
                int start, last, width, length, j;
                PdfCosArray wArray2 = null;

                List<int> segment = new List<int>();

                int ptr = 0;
                length = wArray.Length;
                // W holds either start [w1 w2 ...], one triple per CID, or start last w, one
                // triple for the range. The backward scan inserts each group before existing
                // triples with larger starts, keeping segment sorted. For [10 [500 600] 5 7 300],
                // (5,7,300) goes before (10,10,500) and (11,11,600); a leading (0,0,0) is then
                // added.
                for (int i = 0; i + 1 < length; i++)
                {
                    start = (ushort)wArray.GetElementAsNumber(i);

                    wArray2 = wArray[i + 1] as PdfCosArray;

                    ptr = segment.Count;
                    for (int scan = segment.Count - 3; scan >= 0; scan -= 3)
                    {
                        if (start < segment[scan])
                        {
                            ptr = scan;
                            continue;
                        }
                        break;
                    }

                    if (wArray2 != null)
                    {
                        int j2 = wArray2.Length;
                        for (j = 0; j < j2; j++)
                        {
                            width = (int)wArray2.GetElementAsNumber(j);
                            segment.Insert(ptr++, (ushort)(start + j));
                            segment.Insert(ptr++, (ushort)(start + j));
                            segment.Insert(ptr++, width);
                        }
                        i += 1;
                    }
                    else
                    {
                        // An incomplete range form at the end stops parsing; the loop condition
                        // also drops a lone trailing number.
                        if (i + 2 >= length)
                        {
                            break;
                        }
                        last = (int)wArray.GetElementAsNumber(i + 1);
                        width = (int)wArray.GetElementAsNumber(i + 2);

                        segment.Insert(ptr++, start);
                        segment.Insert(ptr++, last);
                        segment.Insert(ptr++, width);

                        i += 2;
                    }


                }

                if (segment.Count > 0)
                {
                    // When the first range does not start at CID 0, a zero triple is placed first,
                    // giving CID 0 a width of 0.
                    if (segment[0] != 0x0000)
                    {
                        segment.InsertRange(0, new int[] { 0x0000, 0x0000, 0x0000 });
                    }
                }

                fontInfo.RemoveControl = segment.ToArray();
            }

            PdfCosArray widthsArray2 = cidFont[PdfNames.W2] as PdfCosArray;
            if (widthsArray2 != null)
            {
                int start, last, width1, widthVX, widthVY, length, j;
                PdfCosArray wArray2 = null;

                List<int> segment = new List<int>();

                int ptr = 0;
                length = widthsArray2.Length;
                // W2 holds vertical metrics as five-value groups (start, last, w1, vx, vy). The
                // array form consumes values three per CID, with any remainder dropped; the range
                // form needs four numbers after start. Groups are kept sorted by start the same
                // way as for W.
                for (int i = 0; i + 1 < length; i++)
                {
                    start = (ushort)widthsArray2.GetElementAsNumber(i);

                    wArray2 = widthsArray2[i + 1] as PdfCosArray;

                    ptr = segment.Count;
                    for (int scan = segment.Count - 5; scan >= 0; scan -= 5)
                    {
                        if (start < segment[scan])
                        {
                            ptr = scan;
                            continue;
                        }
                        break;
                    }

                    if (wArray2 != null)
                    {
                        int j2 = wArray2.Length / 3;
                        for (j = 0; j < j2; j++)
                        {
                            width1 = (int)wArray2.GetElementAsNumber(3 * j);
                            widthVX = (int)wArray2.GetElementAsNumber(3 * j + 1);
                            widthVY = (int)wArray2.GetElementAsNumber(3 * j + 2);
                            segment.Insert(ptr++, (ushort)(start + j));
                            segment.Insert(ptr++, (ushort)(start + j));
                            segment.Insert(ptr++, width1);
                            segment.Insert(ptr++, widthVX);
                            segment.Insert(ptr++, widthVY);
                        }
                        i += 1;
                    }
                    else
                    {
                        if (i + 4 >= length)
                        {
                            break;
                        }
                        last = (int)widthsArray2.GetElementAsNumber(i + 1);
                        width1 = (int)widthsArray2.GetElementAsNumber(i + 2);
                        widthVX = (int)widthsArray2.GetElementAsNumber(i + 3);
                        widthVY = (int)widthsArray2.GetElementAsNumber(i + 4);

                        segment.Insert(ptr++, start);
                        segment.Insert(ptr++, last);
                        segment.Insert(ptr++, width1);
                        segment.Insert(ptr++, widthVX);
                        segment.Insert(ptr++, widthVY);
                        i += 4;
                    }


                }

                // A zero quintuple is prepended when the first range does not start at CID 0.
                if (segment.Count > 0 && segment[0] != 0x0000)
                {
                    segment.InsertRange(0, new int[] { 0x0000, 0x0000, 0x0000, 0x0000, 0x0000 });
                }

                fontInfo.ViewStub = segment.ToArray();
            }

            return fontInfo;
        }

        /// <summary>
        /// Builds a record for a font whose glyphs come from CharProcs. It sets ConnectPlugin
        /// through CleanReference with a fixed type and no stream, and takes FontMatrix and
        /// FontBBox only when they have exactly 6 and 4 entries; otherwise the values already on
        /// reg are used. The box is transformed by the matrix, then the encoding and widths are
        /// built.
        /// </summary>
        internal static PartitionStream UpdateCondition(PdfCosDictionary cidFont)
        {
            string baseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            PartitionStream fontInfo = new PartitionStream() {
                ConnectPlugin = SelectionSet.CleanReference(null, SymbolScope.ResolveFile(3091), "", 0, false, false, false)
            };

            AssemblyOptions reg = fontInfo.ConnectPlugin.ViewSolution as AssemblyOptions;

            PdfCosArray fontMatrix = cidFont[PdfNames.FontMatrix] as PdfCosArray;
            if (fontMatrix != null)
            {
                if (fontMatrix.Length == 6)
                {
                    double[] p_fontMatrix = ResourceType.ResolveFile(fontMatrix);

                    reg.ExtractActivator = new PdfMatrix(p_fontMatrix[0], p_fontMatrix[1], p_fontMatrix[2], p_fontMatrix[3], p_fontMatrix[4], p_fontMatrix[5]);
                }
            }

            PdfCosArray fontBBox = cidFont[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    reg.CleanDialog = ResourceType.ResolveFile(fontBBox);
                }
            }

            reg.CleanDialog = reg.ExtractActivator.TransformRectangle(reg.CleanDialog[0], reg.CleanDialog[1], reg.CleanDialog[2], reg.CleanDialog[3]);

            SaveQueue(fontInfo, cidFont);
            // Widths are in glyph space, so they are scaled by M11 times 1000: FontMatrix [0.001 0
            // 0 0.001 0 0] gives scale 1, and M11 0.01 turns a width of 50 into 500.
            FreeBitmap(fontInfo, cidFont, reg.ExtractActivator.M11 * 1000d);

            // The CharProcs dictionary is handed to ClearPackage only after the encoding and
            // widths are set.
            PdfCosDictionary charSets = cidFont[PdfNames.CharProcs] as PdfCosDictionary;
            if (charSets != null)
            {
                reg.ClearPackage(charSets);
            }

            return fontInfo;
        }
        #endregion
	}
}
