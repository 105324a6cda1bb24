/*
 * Builds a DomainAttribute for a PDF font dictionary: it picks a font program (from a substitution
 * table, the embedded font file, or a standard or system font), then builds the glyph map for each
 * character code and the width tables. SelectToolbar handles simple fonts, PublishAssembly handles
 * fonts driven by FontMatrix and CharProcs, and FindBitmap handles fonts with a DescendantFonts
 * array by passing the first descendant to LoadCidFont. Every path loads the font program before
 * LoadEncoding, and LoadEncoding before LoadWidths, because each step reads what the one before it
 * stored in DisposeCommand.ListMethod. The only state kept across calls is the program cache in
 * PdfFontSubstitution.ConnectConnection.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Win
{
    /// <summary>
    /// Stateless static helpers; every method writes only into the DomainAttribute it is given or
    /// creates, apart from the shared substitution cache and the BaseFont entry that FindBitmap may
    /// rewrite.
    /// </summary>
    internal class ToolboxService
    {
        #region Methods

        /// <summary>
        /// Returns null when no font program could be found. In that case LoadEncoding and
        /// LoadWidths are never reached, which matters because both dereference
        /// DisposeCommand.ListMethod.
        /// </summary>
        internal static DomainAttribute SelectToolbar(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

            // The flag is true whenever the Encoding entry is missing or is not a dictionary (for
            // example, a plain name). It only feeds LoadStandardFont on the path with no
            // descriptor.
            bool isSymbolic = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;
            DomainAttribute result = new DomainAttribute();

            PdfCosDictionary fontDescriptorDictionary = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            // A font descriptor lets the loader use embedded or substituted programs and
            // descriptor metrics. Without one, only a standard font by BaseFont name is tried.
            if (fontDescriptorDictionary != null)
            {
                LoadFontDescriptor(result, fontDescriptorDictionary, baseFont, subType, false, fontSubstitution);
            }
            else
            {
                // A BaseFont equal to this particular name forces the symbolic flag, whatever the
                // Encoding entry holds.
                if (baseFont == ActivityQueue.FindBitmap(36658))
                    isSymbolic = true;

                LoadStandardFont(result, baseFont, false, isSymbolic);
            }

            if (result.DisposeCommand.ListMethod == null)
                return null;

            // The encoding must be loaded before the widths. When Widths is absent, LoadWidths
            // reads the glyph-name table that LoadEncoding stores on the font program.
            LoadEncoding(result, fontDictionary);
            LoadWidths(result, fontDictionary);

            return result;
        }

        /// <summary>
        /// Accepts only a first descendant whose Subtype is one of the two names checked below. Any
        /// other shape (no array, an empty array, a non-dictionary element, or another subtype)
        /// gives null.
        /// </summary>
        internal static DomainAttribute FindBitmap(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
                return null;

            PdfCosDictionary descendantFontDictionary = descendantFonts[0] as PdfCosDictionary;

            if (descendantFontDictionary == null)
                return null;

            string descendantSubType = descendantFontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

            if (descendantSubType != ActivityQueue.FindBitmap(41065) && descendantSubType != ActivityQueue.FindBitmap(41092))
                return null;

            // Encoding and ToUnicode are read from the parent dictionary, not the descendant, and
            // are passed on to LoadCidFont.
            PdfCosObject encodingObject = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicodeStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);
            string descendantBaseFont = descendantFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);

            // This writes into the document's descendant dictionary so that LoadCidFont, which
            // reads BaseFont from the descendant, looks up programs under the parent's name. Later
            // reads of that dictionary see the changed value.
            if (baseFont != descendantBaseFont)
                descendantFontDictionary[PdfNames.BaseFont] = new PdfCosName(baseFont);

            return LoadCidFont(descendantFontDictionary, encodingObject, toUnicodeStream, fontSubstitution);
        }

        /// <summary>
        /// Copies descriptor metrics into result, then picks one font program source by a fixed
        /// priority. First comes a global substitution key, then baseFont plus a suffix, then the
        /// embedded stream, then baseFont itself, then a default substitution key, and finally a
        /// standard or system font. isCidFont turns off the standard-font paths.
        /// </summary>
        private static void LoadFontDescriptor(DomainAttribute result, PdfCosDictionary fontDescriptor, string baseFont, string subType, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            // FontName from the descriptor is used only when BaseFont was empty. The substitution
            // lookups below still key on baseFont, so with an empty BaseFont they test an empty or
            // suffix-only key.
            string fontName = baseFont;

            if (fontName == string.Empty)
                fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, string.Empty);

            // Missing descriptor entries read as 0. Flags is truncated to int, and its bit value 4
            // is what LoadEncoding later treats as symbolic.
            result.AllocateDevice = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            result.EditDomain = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            result.ToggleGroup = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            result.UnregisterCondition = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            result.InsertDisk = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            result.DisableFile = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            result.FormatToolbar = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFilePdfStream = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2PdfStream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3PdfStream = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // When several font-file entries exist, FontFile wins over FontFile2, which wins over
            // FontFile3. UnregisterDeployment starts as true exactly when some embedded stream
            // exists, and the substitution branches below clear it again.
            PdfCosStream sourceFontStream = fontFilePdfStream != null ? fontFilePdfStream : (fontFile2PdfStream != null ? fontFile2PdfStream : fontFile3PdfStream);
            result.UnregisterDeployment = sourceFontStream != null;

            // A mapping under this key overrides even an embedded font. It is checked first,
            // before the embedded stream.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(ActivityQueue.FindBitmap(41119)))
            {
                // The first font that needs this mapping loads the program and caches its own
                // result object. Later fonts reuse that cached DisposeCommand instead of parsing
                // the stream again, which is why LoadFontProgram restores the stream position.
                if (!fontSubstitution.ConnectConnection.ContainsKey(ActivityQueue.FindBitmap(41119)))
                {
                    LoadFontProgram(result, fontName, subType, fontSubstitution.Mappings[ActivityQueue.FindBitmap(41119)], false, isCidFont);
                    fontSubstitution.ConnectConnection[ActivityQueue.FindBitmap(41119)] = result;
                }

                result.DisposeCommand = fontSubstitution.ConnectConnection[ActivityQueue.FindBitmap(41119)].DisposeCommand;
                // Substituted programs are marked as not embedded. LoadEncoding uses this flag to
                // decide whether to apply a default base encoding.
                result.UnregisterDeployment = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont + ActivityQueue.FindBitmap(41172)))
            {
                if (!fontSubstitution.ConnectConnection.ContainsKey(baseFont + ActivityQueue.FindBitmap(41172)))
                {
                    LoadFontProgram(result, fontName, subType, fontSubstitution.Mappings[baseFont + ActivityQueue.FindBitmap(41172)], false, isCidFont);
                    fontSubstitution.ConnectConnection[baseFont + ActivityQueue.FindBitmap(41172)] = result;
                }

                result.DisposeCommand = fontSubstitution.ConnectConnection[baseFont + ActivityQueue.FindBitmap(41172)].DisposeCommand;
                result.UnregisterDeployment = false;
            }
            else if (sourceFontStream != null)
            {
                // The embedded program is loaded from the stream dictionary itself and is never
                // cached, so each font dictionary parses its own stream.
                LoadFontProgram(result, fontName, subType, sourceFontStream, isCidFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont))
            {
                if (!fontSubstitution.ConnectConnection.ContainsKey(baseFont))
                {
                    LoadFontProgram(result, fontName, subType, fontSubstitution.Mappings[baseFont], false, isCidFont);
                    fontSubstitution.ConnectConnection[baseFont] = result;
                }

                result.DisposeCommand = fontSubstitution.ConnectConnection[baseFont].DisposeCommand;
                result.UnregisterDeployment = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(ActivityQueue.FindBitmap(41209)))
            {
                if (!fontSubstitution.ConnectConnection.ContainsKey(ActivityQueue.FindBitmap(41209)))
                {
                    LoadFontProgram(result, fontName, subType, fontSubstitution.Mappings[ActivityQueue.FindBitmap(41209)], false, isCidFont);
                    fontSubstitution.ConnectConnection[ActivityQueue.FindBitmap(41209)] = result;
                }

                result.DisposeCommand = fontSubstitution.ConnectConnection[ActivityQueue.FindBitmap(41209)].DisposeCommand;
                result.UnregisterDeployment = false;
            }
            else
            {
                // A non-CID font whose name QueueCollection.RemoveTemplate accepts, and whose
                // subtype differs from this one name, gets a standard font. Every other font
                // (including all CID fonts) goes to the system-font lookup with its subtype.
                if (!isCidFont && QueueCollection.RemoveTemplate(fontName) && subType != ActivityQueue.FindBitmap(28631))
                    LoadStandardFont(result, baseFont, true, false);
                else
                    LoadSystemFont(result, baseFont, subType, true, isCidFont);
            }

            // If every source failed for a simple font, a fixed standard font name is loaded as a
            // last resort. CID fonts get no fallback, so LoadCidFont sees a null program and
            // returns null.
            if (result.DisposeCommand == null || result.DisposeCommand.ListMethod == null)
            {
                if (!isCidFont)
                    LoadStandardFont(result, ActivityQueue.FindBitmap(41226), false, false);
            }
        }

        /// <summary>
        /// isSubstitute is accepted but not read here. The call passes a null stream and an empty
        /// subtype, so the program is looked up by name only.
        /// </summary>
        private static void LoadStandardFont(DomainAttribute result, string fontName, bool isSubstitute, bool isSymbolic)
        {
            result.UnregisterDeployment = false;
            result.DisposeCommand = StoreQueue.CheckSolution(null, string.Empty, fontName, 0, true, false, isSymbolic);

            // For a standard font, the program's OpenComponent value replaces the descriptor Flags
            // in AllocateDevice. This changes the symbolic test in LoadEncoding.
            if (result.DisposeCommand.ListMethod != null)
                result.AllocateDevice = result.DisposeCommand.ListMethod.OpenComponent;
        }

        /// <summary>
        /// Same lookup as LoadStandardFont, but it passes the subtype and the CID flag and leaves
        /// the flags untouched.
        /// </summary>
        private static void LoadSystemFont(DomainAttribute result, string fontName, string subType, bool isSubstitute, bool isCidFont)
        {
            result.UnregisterDeployment = false;
            result.DisposeCommand = StoreQueue.CheckSolution(null, subType, fontName, 0, true, isCidFont, false);
        }

        private static bool LoadFontProgram(DomainAttribute result, string fontName, string subType, PdfCosStream fontFileStream, bool isCidFont)
        {
            // A Subtype entry in the font-file stream's own dictionary overrides the subtype
            // passed in. When the entry is absent, the passed value is kept as the default.
            subType = ((PdfCosDictionary)fontFileStream).GetKeyValueAsString(PdfNames.Subtype, subType);
            Stream fontStream = fontFileStream.DecodedStream;
            return LoadFontProgram(result, fontName, subType, fontStream, true, isCidFont);
        }

        /// <summary>
        /// Returns whether a DisposeCommand object was produced. Callers check
        /// DisposeCommand.ListMethod separately to know whether a usable program was parsed.
        /// </summary>
        private static bool LoadFontProgram(DomainAttribute result, string fontName, string subType, Stream fontStream, bool isEmbedded, bool isCidFont)
        {
            // The stream position is saved and restored around the parse. This keeps a shared
            // substitution stream readable from the same point by any later load.
            long position = fontStream.Position;

            result.UnregisterDeployment = isEmbedded;
            result.DisposeCommand = StoreQueue.CheckSolution(fontStream, subType, fontName, 0, true, isCidFont, false);

            fontStream.Position = position;

            return result.DisposeCommand != null;
        }

        /// <summary>
        /// Fills ViewOutline with 256 glyph IDs, one per single-byte code, and stores the matching
        /// glyph-name table on the font program. It works in four stages: choose a character-map
        /// subtable, build names from the Encoding entry, turn names into glyph IDs by font kind,
        /// then fill missing names.
        /// </summary>
        private static void LoadEncoding(DomainAttribute result, PdfCosDictionary fontDictionary)
        {
            DirectoryToken fontProgram = result.DisposeCommand.ListMethod;
            int i = 0;

            // Bit value 4 of the flags stored in AllocateDevice marks the font as symbolic. For
            // example, Flags 32 gives false and Flags 36 gives true.
            bool isSymbolic = (result.AllocateDevice & 4) == 4;

            OtfEncodingRecordTable windowsEncodingTable = null;

            // Defaults to the first subtable. The loop below replaces it with each later subtable
            // that matches, so the last match in table order wins.
            if (fontProgram.IncreaseQueue != null && fontProgram.IncreaseQueue.Length != 0)
            {
                windowsEncodingTable = fontProgram.IncreaseQueue[0];
            }

            PathStream encodingType = fontProgram.IncreaseControl;

            if (fontProgram.IncreaseQueue != null)
            {
                for (i = 0; i < fontProgram.IncreaseQueue.Length; i++)
                {
                    OtfEncodingRecordTable encodingTable = fontProgram.IncreaseQueue[i];

                    // For this program kind, a subtable with platform 7 or platform 3/encoding 1
                    // (Windows Unicode) is accepted.
                    if (encodingType == PathStream.previousUrl)
                    {
                        if (encodingTable.PlatformID == 7)
                        {
                            windowsEncodingTable = encodingTable;
                        }
                        else if (encodingTable.PlatformID == 3 && encodingTable.EncodingID == 1)
                        {
                            windowsEncodingTable = encodingTable;
                        }
                    }
                    else if (encodingType == PathStream.captionLength)
                    {
                        if (encodingTable.PlatformID == 1)
                        {
                            if (encodingTable.EncodingID == 0)
                            {
                                windowsEncodingTable = encodingTable;
                                continue;
                            }
                        }

                        if (encodingTable.PlatformID == 3)
                        {
                            if (encodingTable.EncodingID == 1)
                            {
                                windowsEncodingTable = encodingTable;
                                continue;
                            }
                        }

                        if (isSymbolic && encodingTable.PlatformID == 3)
                        {
                            if (encodingTable.EncodingID == 0)
                            {
                                windowsEncodingTable = encodingTable;
                                continue;
                            }
                        }
                    }
                }
            }

            // The chosen subtable is stored on the font program. ReplaceTeltanex and the platform
            // tests further down read it through DetachBookmark.
            if (windowsEncodingTable != null)
                fontProgram.DetachBookmark = windowsEncodingTable;

            int offset = 0;

            // Both tables cover exactly the 256 single-byte codes. A null name means the code has
            // no name-based mapping.
            ushort[] charCodeToGIDMap = new ushort[256];
            string[] charCodeToGlyphNameMap = new string[256];

            PdfCosName baseEncodingPdfName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (baseEncodingPdfName != null)
            {
                // An Encoding given as a plain name selects a whole predefined table, with no
                // Differences applied.
                charCodeToGlyphNameMap = DatabaseOptions.Join(baseEncodingPdfName.Value);
            }
            else
            {
                PdfCosDictionary encodingPdfDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (encodingPdfDictionary != null)
                {
                    PdfCosName baseEncodingPdfName2 = encodingPdfDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncodingPdfName2 != null)
                    {
                        charCodeToGlyphNameMap = DatabaseOptions.Join(baseEncodingPdfName2.Value);
                    }
                    else if (!result.UnregisterDeployment && !isSymbolic)
                    {
                        charCodeToGlyphNameMap = DatabaseOptions.Join(ActivityQueue.FindBitmap(36551));
                    }

                    PdfCosArray differencesPdfArray = encodingPdfDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differencesPdfArray != null)
                    {
                        // Differences is read as runs: each number sets the current code, and each
                        // following name fills that code and moves on by one. For example, [65 x y
                        // 97 z] puts x at 65, y at 66 and z at 97. Names that come before any
                        // number start at code 0.
                        for (i = 0; i < differencesPdfArray.Length; i++)
                        {
                            PdfCosNumber offsetPdfNumber = differencesPdfArray[i] as PdfCosNumber;

                            if (offsetPdfNumber != null)
                            {
                                offset = (int)offsetPdfNumber.Value;
                            }

                            PdfCosName glyphNamePdfName = differencesPdfArray[i] as PdfCosName;

                            // Codes outside the table are skipped without error. Names whose value
                            // has one character or fewer are skipped and do not advance the code.
                            if (glyphNamePdfName != null && offset >= 0 && offset < charCodeToGlyphNameMap.Length)
                            {
                                if (glyphNamePdfName.Value.Length > 1)
                                {
                                    // The first character of the name value is dropped before it
                                    // is stored.
                                    charCodeToGlyphNameMap[offset++] = glyphNamePdfName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded program of this kind supplies its own
                    // built-in name table.
                    if (result.UnregisterDeployment && result.DisposeCommand.ListMethod.IncreaseControl == PathStream.previousUrl)
                    {
                        charCodeToGlyphNameMap = ((BookmarkContext)result.DisposeCommand.ListMethod).ToggleAspect;
                    }
                    else if (!result.UnregisterDeployment && !isSymbolic)
                    {
                        charCodeToGlyphNameMap = DatabaseOptions.Join(ActivityQueue.FindBitmap(36551));
                    }
                    else if (result.DisposeCommand.ListMethod.RemoveSelection == ActivityQueue.FindBitmap(41249))
                    {
                        charCodeToGlyphNameMap = DatabaseOptions.Join(ActivityQueue.FindBitmap(28696));
                    }
                    else if (result.DisposeCommand.ListMethod.RemoveSelection == ActivityQueue.FindBitmap(41262))
                    {
                        charCodeToGlyphNameMap = DatabaseOptions.Join(ActivityQueue.FindBitmap(36658));
                    }
                }
            }

            // The names are stored before the code loop, so ReplaceTeltanex and GenerateAction
            // below see the names just built.
            fontProgram.ToggleAspect = charCodeToGlyphNameMap;

            // Each code first maps through the selected subtable by its numeric value. This is the
            // result for any code that none of the name-based passes below overwrite.
            for (i = 0; i < 256; i++)
            {
                charCodeToGIDMap[i] = (ushort)fontProgram.ReplaceTeltanex(i);
            }

            // The mapping strategy is chosen again here from the font dictionary's Subtype and the
            // concrete program class, replacing the program kind read earlier. Subtypes not listed
            // keep that earlier kind.
            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

            if (subType == ActivityQueue.FindBitmap(28601))
            {
                encodingType = PathStream.previousUrl;
                if (fontProgram is ReferenceStack)
                {
                    encodingType = (fontProgram as ReferenceStack).OrderPackage;
                }

                if (fontProgram is SolutionManager)
                {
                    encodingType = PathStream.captionLength;
                }
            }
            else if (subType == ActivityQueue.FindBitmap(28614))
            {
                encodingType = PathStream.previousUrl;
                if (fontProgram is ReferenceStack)
                {
                    encodingType = (fontProgram as ReferenceStack).OrderPackage;
                }

                if (fontProgram is SolutionManager)
                {
                    encodingType = PathStream.captionLength;
                }
            }
            else if (subType == ActivityQueue.FindBitmap(28631))
            {
                if (fontProgram is QueueCollection || fontProgram is MethodEditor)
                {
                    encodingType = PathStream.previousUrl;
                }
                else if (fontProgram is ReferenceStack)
                {
                    encodingType = (fontProgram as ReferenceStack).OrderPackage;
                }
                else
                {
                    encodingType = PathStream.captionLength;
                }
            }
            else if (subType == ActivityQueue.FindBitmap(41065))
            {
                encodingType = PathStream.previousUrl;
            }
            else if (subType == ActivityQueue.FindBitmap(41092))
            {
                encodingType = PathStream.captionLength;
            }

            // By-name strategy: every named code gets the glyph ID that GenerateAction returns for
            // its name. Codes without a name keep the ID from the subtable lookup.
            if (encodingType == PathStream.previousUrl)
            {
                for (i = 0; i < 256; i++)
                {
                    if (charCodeToGlyphNameMap[i] != null)
                    {
                        charCodeToGIDMap[i] = (ushort)fontProgram.GenerateAction(charCodeToGlyphNameMap[i]);
                    }
                }
            }
            else if (encodingType == PathStream.captionLength)
            {
                // Windows subtable on a non-symbolic font: each name is turned into a code point
                // with the glyph list and then looked up in the subtable. A name unknown to the
                // list gives glyph 0 rather than falling back to the code.
                if (!isSymbolic && fontProgram.DetachBookmark != null && fontProgram.DetachBookmark.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (charCodeToGlyphNameMap[i] != null)
                        {
                            int c = PdfAdobeGlyphList.LookupGlyphCode(charCodeToGlyphNameMap[i]);

                            if (c == 0)
                            {
                                charCodeToGIDMap[i] = 0;
                            }
                            else
                            {
                                charCodeToGIDMap[i] = (ushort)fontProgram.ReplaceTeltanex(c);
                            }
                        }
                    }
                }
                else if (!isSymbolic && fontProgram.DetachBookmark != null && fontProgram.DetachBookmark.PlatformID == 1)
                {
                    // Mac subtable on a non-symbolic font: the name's position in
                    // DatabaseOptions.childCancel is used as the Mac code. Position 0 or a name
                    // not found (-1) falls back to a lookup by name.
                    for (i = 0; i < 256; i++)
                    {
                        if (charCodeToGlyphNameMap[i] != null)
                        {
                            int idcodeMac = Array.IndexOf(DatabaseOptions.childCancel, charCodeToGlyphNameMap[i]);

                            if (idcodeMac <= 0)
                                charCodeToGIDMap[i] = (ushort)fontProgram.GenerateAction(charCodeToGlyphNameMap[i]);
                            else
                                charCodeToGIDMap[i] = (ushort)fontProgram.ReplaceTeltanex(idcodeMac);
                        }
                    }
                }
                else if (fontProgram.DetachBookmark == null || fontProgram.DetachBookmark.Encoding != PdfFontEncoding.Symbol)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (charCodeToGlyphNameMap[i] != null)
                        {
                            charCodeToGIDMap[i] = (ushort)fontProgram.GenerateAction(charCodeToGlyphNameMap[i]);

                            if (charCodeToGIDMap[i] == 0)
                            {
                                charCodeToGIDMap[i] = (ushort)fontProgram.ReplaceTeltanex(i);
                            }
                        }
                    }
                }
            }

            // Any code that reaches a real glyph but has no name gets one from the program's name
            // table, or else from DatabaseOptions.childCategory at the same code. This keeps names
            // and glyph IDs filled for the same codes.
            for (i = 0; i < 256; i++)
            {
                if (charCodeToGIDMap[i] != 0 && charCodeToGlyphNameMap[i] == null)
                {
                    if (fontProgram.ToggleAspect != null && fontProgram.ToggleAspect[i] != null)
                    {
                        charCodeToGlyphNameMap[i] = fontProgram.ToggleAspect[i];
                    }
                    else
                    {
                        charCodeToGlyphNameMap[i] = DatabaseOptions.childCategory[i];
                    }
                }
            }

            fontProgram.ToggleAspect = charCodeToGlyphNameMap;

            result.ViewOutline = charCodeToGIDMap;

            // Simple fonts always get a one-byte code mapping from EditorStream.CheckAspect. Its
            // AttachLine records the encoding name only when Encoding was a plain name.
            result.GenerateToolbar = EditorStream.CheckAspect(true, 1);

            if (baseEncodingPdfName != null)
                result.GenerateToolbar.AttachLine = baseEncodingPdfName.Value;
        }

        private static void LoadWidths(DomainAttribute result, PdfCosDictionary fontDictionary)
        {
            LoadWidths(result, fontDictionary, 1);
        }

        /// <summary>
        /// Builds InsertSelection as flat triples [first code, last code, width]. widthScale
        /// converts glyph-space widths; simple fonts pass 1.
        /// </summary>
        private static void LoadWidths(DomainAttribute result, PdfCosDictionary fontDictionary, double widthScale)
        {
            // This relies on ListDockingPane already holding at least three entries. MissingWidth
            // is stored in the third slot with any fraction dropped, for example 250.6 becomes
            // 250.
            result.ListDockingPane[2] = (ushort)result.FormatToolbar;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A negative start, an end past 255 or a reversed range collapses to codes 0..0,
                // so only one triple is built.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                    firstChar = lastChar = 0;

                int resultCharWidth = 0;

                // The array is sized from the code range, not from the Widths length. If Widths is
                // shorter, the trailing triples stay all zero.
                result.InsertSelection = new int[3 * (lastChar - firstChar + 1)];

                int numOfWidths = lastChar - firstChar + 1;

                if (numOfWidths > widths.Length)
                    numOfWidths = widths.Length;

                for (int i = 0; i < numOfWidths; i++)
                {
                    // For example, with FirstChar 32 and Widths [250, 333] at scale 1, the result
                    // is [32,32,250, 33,33,333]. With a scale of 10, a width of 50 becomes 500.
                    resultCharWidth = (int)(widths.GetElementAsNumber(i) * widthScale);
                    result.InsertSelection[3 * i] = i + firstChar;
                    result.InsertSelection[3 * i + 1] = i + firstChar;
                    result.InsertSelection[3 * i + 2] = resultCharWidth;
                }
            }
            else
            {
                // Without Widths, the default triple becomes codes 0..65535 at 1000, and the
                // per-code widths come from QueueCollection.OrderStore. That call reads the glyph
                // names LoadEncoding left on the program.
                result.ListDockingPane = new int[] { 0, 65535, 1000 };

                string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);

                if (string.IsNullOrEmpty(baseFont))
                    baseFont = ActivityQueue.FindBitmap(28567);

                result.InsertSelection = QueueCollection.OrderStore(baseFont, result.DisposeCommand.ListMethod.ToggleAspect);
            }
        }

        /// <summary>
        /// Builds a result for a descendant font. It resolves the code mapping from the parent's
        /// Encoding, loads the program through LoadFontDescriptor in CID mode, builds the glyph-ID
        /// table or an alternative mapping, and parses the two width arrays. It returns null when
        /// there is no descriptor or no program.
        /// </summary>
        private static DomainAttribute LoadCidFont(PdfCosDictionary fontDictionary, PdfCosObject encodingObject, PdfCosStream toUnicodeStream, PdfFontSubstitution fontSubstitution)
        {
            DomainAttribute result = new DomainAttribute();

            PdfCosDictionary fontDescriptorDictionary = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptorDictionary == null)
                return null;

            string ros = string.Empty;

            PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, string.Empty);
                string order = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, string.Empty);
                // ros joins Registry and Ordering with a fixed separator. It stays empty when
                // CIDSystemInfo is missing, which matches none of the fixed names tested further
                // down.
                ros = registry + ActivityQueue.FindBitmap(36548) + order;
            }

            PdfCosName encodingPdfName = encodingObject as PdfCosName;

            if (encodingPdfName != null)
            {
                // Two fixed encoding names map to built-in two-byte mappings, one per CheckAspect
                // flag. Any other name is resolved by name through EditorStream.InsertDisk.
                if (encodingPdfName.Value == ActivityQueue.FindBitmap(41287))
                {
                    result.GenerateToolbar = EditorStream.CheckAspect(true, 2);
                }
                else if (encodingPdfName.Value == ActivityQueue.FindBitmap(41310))
                {
                    result.GenerateToolbar = EditorStream.CheckAspect(false, 2);
                }
                else
                {
                    result.GenerateToolbar = EditorStream.InsertDisk(encodingPdfName.Value);
                }
            }
            else if (encodingObject is PdfCosStream)
            {
                PdfCosName cMapNamePdfName = (encodingObject as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (cMapNamePdfName != null)
                {
                    // An embedded mapping stream is matched by its CMapName against two known
                    // names. Only when neither matches is the stream itself parsed by
                    // EditorStream.AllocateDevice.
                    if (cMapNamePdfName.Value == ActivityQueue.FindBitmap(41333))
                    {
                        result.GenerateToolbar = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41352));
                    }
                    else if (cMapNamePdfName.Value == ActivityQueue.FindBitmap(41373))
                    {
                        result.GenerateToolbar = EditorStream.CheckAspect(true, 2);
                    }
                }

                if (result.GenerateToolbar == null)
                    result.GenerateToolbar = EditorStream.AllocateDevice(encodingObject as PdfCosStream);
            }

            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, string.Empty);

            // BaseFont is read from the descendant dictionary, which FindBitmap has already set to
            // the parent's name.
            LoadFontDescriptor(result, fontDescriptorDictionary, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty), subType, true, fontSubstitution);

            DirectoryToken fontProgram = result.DisposeCommand.ListMethod;

            if (fontProgram == null)
                return null;

            PathStream operationalMode = fontProgram.IncreaseControl;

            PdfCosStream cidToGIDMapCosStream = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            // Reads big-endian 16-bit glyph IDs, capped at 65536 entries. For example, bytes 00 03
            // 01 02 give [3, 258]; an odd final byte is ignored.
            if (cidToGIDMapCosStream != null)
            {
                Stream outputStream = cidToGIDMapCosStream.DecodedStream;

                result.ViewOutline = new ushort[Math.Min(outputStream.Length / 2, ushort.MaxValue + 1)];

                for (int i = 0; i < result.ViewOutline.Length; i++)
                    result.ViewOutline[i] = (ushort)((outputStream.ReadByte() << 8) + outputStream.ReadByte());
            }
            else if (!result.UnregisterDeployment)
            {
                fontProgram.BuildTeltanex();

                if (ros == ActivityQueue.FindBitmap(41394))
                {
                    result.CloseMenu = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41509));
                }
                else if (ros == ActivityQueue.FindBitmap(41415))
                {
                    result.CloseMenu = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41542));
                }
                else if (ros == ActivityQueue.FindBitmap(41434))
                {
                    result.CloseMenu = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41573));
                }
                else if (ros == ActivityQueue.FindBitmap(41459))
                {
                    result.CloseMenu = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41610));
                }
                else if (ros == ActivityQueue.FindBitmap(41484))
                {
                    result.CloseMenu = EditorStream.InsertDisk(ActivityQueue.FindBitmap(41647));
                }
            }

            result.CloseLine = result.GenerateToolbar.ListMethod;

            // For these two program kinds the same CIDToGIDMap stream is read again with
            // PdfNumberReader.ReadUShort. The array built from that read replaces ViewOutline.
            if (operationalMode == PathStream.captionLength || operationalMode == PathStream.childCancel)
            {
                PdfCosStream predefinedStream = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (predefinedStream != null)
                {
                    byte[] numBuffer = new byte[64];
                    Stream outputStream = predefinedStream.DecodedStream;

                    result.ViewOutline = new ushort[Math.Min(outputStream.Length / 2, ushort.MaxValue + 1)];

                    for (int i = 0; i < result.ViewOutline.Length; i++)
                    {
                        result.ViewOutline[i] = PdfNumberReader.ReadUShort(outputStream, numBuffer);
                    }
                }
            }

            // The default width falls back to 1000 when DW is missing. It becomes the third entry
            // of the default range covering codes 0..65535.
            ushort defaultWidth = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

            result.ListDockingPane = new int[] { 0, 65535, defaultWidth };

            PdfCosArray wPdfArray = fontDictionary[PdfNames.W] as PdfCosArray;

            if (wPdfArray != null)
            {
                int firstChar, lastChar, width;
                PdfCosArray widthsPdfArray = null;

                List<int> widthsIndicies = new List<int>();

                int index = 0;
                int count = wPdfArray.Length;

                // W holds two kinds of entry: a start code followed by an array of widths (one
                // width per code), or a start code, an end code and one width. Each is stored as
                // [first, last, width] triples, kept in order of their first code.
                for (int i = 0; i + 1 < count;)
                {
                    firstChar = (ushort)wPdfArray.GetElementAsNumber(i);
                    widthsPdfArray = wPdfArray[i + 1] as PdfCosArray;

                    index = widthsIndicies.Count;

                    // This scans existing triples backwards and inserts before every triple that
                    // starts after firstChar. For example, with [10,10,500] already stored, the
                    // entry 5 [600] gives [5,5,600, 10,10,500].
                    for (int j = widthsIndicies.Count - 3; j >= 0; j -= 3)
                    {
                        if (firstChar >= widthsIndicies[j])
                            break;

                        index = j;
                    }

                    if (widthsPdfArray != null)
                    {
                        int widthsCount = widthsPdfArray.Length;

                        for (int j = 0; j < widthsCount; j++)
                        {
                            width = (int)widthsPdfArray.GetElementAsNumber(j);
                            // The (ushort) cast wraps codes past 65535 back to 0. For example, a
                            // start of 65535 with two widths gives codes 65535 and 0.
                            widthsIndicies.Insert(index++, (int)(ushort)(firstChar + j));
                            widthsIndicies.Insert(index++, (int)(ushort)(firstChar + j));
                            widthsIndicies.Insert(index++, width);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range entry needs three elements. A trailing fragment that is too
                        // short ends parsing without an error.
                        if (i + 2 >= count)
                            break;

                        lastChar = (int)wPdfArray.GetElementAsNumber(i + 1);
                        width = (int)wPdfArray.GetElementAsNumber(i + 2);

                        widthsIndicies.Insert(index++, firstChar);
                        widthsIndicies.Insert(index++, lastChar);
                        widthsIndicies.Insert(index++, width);

                        i += 3;
                    }
                }

                if (widthsIndicies.Count > 0)
                {
                    // If the first stored triple does not start at 0, a [0,0,0] triple is put in
                    // front, so the table always begins at code 0.
                    if (widthsIndicies[0] != 0)
                    {
                        widthsIndicies.InsertRange(0, new int[3]);
                    }
                }

                result.InsertSelection = widthsIndicies.ToArray();
            }

            PdfCosArray w2Pdf2Array = fontDictionary[PdfNames.W2] as PdfCosArray;

            if (w2Pdf2Array != null)
            {
                int cids, lastCid, widthX, widthY, axeY, widthsCount;
                PdfCosArray widthsPdfArray = null;

                List<int> vWidthsIndicies = new List<int>();

                int index = 0;
                widthsCount = w2Pdf2Array.Length;

                // Parses W2 the same way as W, but into five-value groups of [first, last, widthX,
                // widthY, axeY], inserted in order of their first code.
                for (int i = 0; i + 1 < widthsCount;)
                {
                    cids = (ushort)w2Pdf2Array.GetElementAsNumber(i);
                    widthsPdfArray = w2Pdf2Array[i + 1] as PdfCosArray;

                    index = vWidthsIndicies.Count;

                    for (int j = vWidthsIndicies.Count - 5; j >= 0; j -= 5)
                    {
                        if (cids >= vWidthsIndicies[j])
                            break;

                        index = j;
                    }

                    if (widthsPdfArray != null)
                    {
                        // Array entries are read in groups of three values per code. One or two
                        // leftover values at the end of the array are ignored.
                        int n = widthsPdfArray.Length / 3;

                        for (int j = 0; j < n; j++)
                        {
                            widthX = (int)widthsPdfArray.GetElementAsNumber(3 * j);
                            widthY = (int)widthsPdfArray.GetElementAsNumber(3 * j + 1);
                            axeY = (int)widthsPdfArray.GetElementAsNumber(3 * j + 2);

                            vWidthsIndicies.Insert(index++, (int)((ushort)(cids + j)));
                            vWidthsIndicies.Insert(index++, (int)((ushort)(cids + j)));
                            vWidthsIndicies.Insert(index++, widthX);
                            vWidthsIndicies.Insert(index++, widthY);
                            vWidthsIndicies.Insert(index++, axeY);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range entry needs five elements (start, end and three values). A
                        // shorter tail stops parsing.
                        if (i + 4 >= widthsCount)
                            break;

                        lastCid = (int)w2Pdf2Array.GetElementAsNumber(i + 1);

                        widthX = (int)w2Pdf2Array.GetElementAsNumber(i + 2);
                        widthY = (int)w2Pdf2Array.GetElementAsNumber(i + 3);
                        axeY = (int)w2Pdf2Array.GetElementAsNumber(i + 4);

                        vWidthsIndicies.Insert(index++, cids);
                        vWidthsIndicies.Insert(index++, lastCid);
                        vWidthsIndicies.Insert(index++, widthX);
                        vWidthsIndicies.Insert(index++, widthY);
                        vWidthsIndicies.Insert(index++, axeY);

                        i += 5;
                    }
                }

                if (vWidthsIndicies.Count > 0)
                {
                    // As with W, a zero group of five is put in front when the first group does
                    // not start at 0.
                    if (vWidthsIndicies[0] != 0)
                    {
                        vWidthsIndicies.InsertRange(0, new int[5]);
                    }
                }

                result.GenerateAspect = vWidthsIndicies.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Builds a result for a font drawn from CharProcs. It creates an empty program of a fixed
        /// subtype, applies FontMatrix and FontBBox, loads the encoding and widths, and then hands
        /// the glyph procedures to the parser.
        /// </summary>
        internal static DomainAttribute PublishAssembly(PdfCosDictionary fontDictionary)
        {
            fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, string.Empty);

            DomainAttribute type3ExtendedFile = new DomainAttribute
            {
                DisposeCommand = StoreQueue.CheckSolution(null, ActivityQueue.FindBitmap(28650), string.Empty, 0, false, false, false)
            };

            // The cast assumes CheckSolution returns a StreamConverter program for this subtype.
            StreamConverter parser = (StreamConverter)type3ExtendedFile.DisposeCommand.ListMethod;

            PdfCosArray fontMatrixPdfArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            // Only a six-element FontMatrix is applied. Otherwise RegisterAssistant keeps whatever
            // value the parser already had.
            if (fontMatrixPdfArray != null && fontMatrixPdfArray.Length == 6)
            {
                double[] m = DeviceSettings.FindBitmap(fontMatrixPdfArray);
                parser.RegisterAssistant = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
            }

            PdfCosArray fontBBoxPdfArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBoxPdfArray != null && fontBBoxPdfArray.Length == 4)
            {
                double[] rect = DeviceSettings.FindBitmap(fontBBoxPdfArray);
                parser.ConnectTemplate = rect;
            }

            // The box is mapped through the font matrix so the stored bounds are in text space.
            // This needs both RegisterAssistant and ConnectTemplate to be set, whether from the
            // entries above or from the parser's own values.
            parser.ConnectTemplate = parser.RegisterAssistant.TransformRectangle(parser.ConnectTemplate[0], parser.ConnectTemplate[1], parser.ConnectTemplate[2], parser.ConnectTemplate[3]);

            LoadEncoding(type3ExtendedFile, fontDictionary);
            // Widths are scaled by M11 × 1000. For example, a matrix with M11 0.001 gives scale 1,
            // and M11 0.01 turns a width of 50 into 500.
            LoadWidths(type3ExtendedFile, fontDictionary, (parser.RegisterAssistant.M11 * 1000));

            PdfCosDictionary charProcsPdfDictionary = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            // Glyph procedures are attached last, after the encoding has put the glyph names on
            // the parser.
            if (charProcsPdfDictionary != null)
            {
                parser.InsertAspect(charProcsPdfDictionary);
            }

            return type3ExtendedFile;
        }

        #endregion Methods
    }
}
