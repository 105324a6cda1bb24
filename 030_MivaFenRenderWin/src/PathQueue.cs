/*
 * Builds AssistantOptions font objects from PDF font dictionaries. DetachAspect handles a font
 * dictionary directly, PublishFile handles one whose first DescendantFonts entry is a dictionary,
 * and EnableBookmark handles one carrying FontMatrix, FontBBox and CharProcs. The font program is
 * resolved into IncreasePartition first, from an embedded FontFile stream, a substitution mapping
 * cached per name in CloseStore, a standard font or a system font. The code-to-glyph and width
 * tables are built only after that, because both read the program. Simple fonts get a 256-entry
 * glyph id array in UnregisterForm and [first, last, width] triples in CloseFunction; composite
 * fonts take glyph ids from CIDToGIDMap and widths from DW and W.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.TrueType;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
    internal class PathQueue
    {
        /// <summary>
        /// Returns null when no font program was resolved. Otherwise the encoding is built before
        /// the widths, because the widths fallback reads the glyph names that BuildSimpleEncoding
        /// stores on the program.
        /// </summary>
        internal static AssistantOptions DetachAspect(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            // Stays an empty string when the dictionary has no BaseFont, and LoadFontDescriptor
            // then falls back to the descriptor's FontName.
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            AssistantOptions font = new AssistantOptions();
            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                // The subtype starts empty; an embedded font stream's own Subtype can still supply
                // one in LoadEmbeddedFont.
                LoadFontDescriptor(font, fontDescriptor, null, baseFont, "", false, fontSubstitution);
            }
            else
            {
                // Without a descriptor there are no metrics or flags to read, so the font is
                // looked up as a standard font by its BaseFont name.
                LoadStandardFont(font, baseFont, false);
            }

            // Both following steps dereference the program, so loading stops here when none was
            // found.
            if (font.IncreasePartition.Disconnect == null)
            {
                return null;
            }

            BuildSimpleEncoding(font, fontDictionary);

            LoadSimpleWidths(font, fontDictionary);
            return font;
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used. Null is returned when the array is missing
        /// or empty, when that entry is not a dictionary, or when its Subtype matches neither of
        /// the two accepted strings.
        /// </summary>
        internal static AssistantOptions PublishFile(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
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
            if (subtype != ClientOptions.PublishFile(11955))
            {
                if (subtype != ClientOptions.PublishFile(11982))
                {
                    return null;
                }
            }

            // Kept as an untyped object because LoadCidFont accepts either a CMap name or an
            // embedded CMap stream.
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            return LoadCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
        }

        /// <summary>
        /// Copies the descriptor metrics into the font, then resolves the program in priority
        /// order: embedded FontFile, FontFile2 or FontFile3; a substitution mapping for baseFont;
        /// the mapping under the fallback key from ClientOptions.PublishFile(12009); a standard
        /// font when IconInfo.BatchBuildStream accepts the name and the font is not a CID font;
        /// otherwise a system font.
        /// </summary>
        private static void LoadFontDescriptor(AssistantOptions font, PdfCosDictionary fontDescriptor, string fontName, string baseFont, 
            string fontSubtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            // BaseFont from the font dictionary wins; the descriptor's FontName is used only when
            // BaseFont was empty.
            string descriptorFontName = baseFont;
            if (descriptorFontName == "")
            {
                descriptorFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // BuildSimpleEncoding later tests bit value 4 of these flags; LoadStandardFont
            // overwrites them with flags taken from the loaded program.
            font.CopyPane = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            font.SaveNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            font.TestCommand = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            font.ViewIcon = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            font.ExitFunction = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            font.EnableAspect = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            // MissingWidth, 0 when absent, becomes the default width in LoadSimpleWidths.
            font.QuoteNetwork = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // Picks the first stream present, in the order FontFile, FontFile2, FontFile3.
            PdfCosStream fontFileStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
            if (fontFileStream != null)
            {
                LoadEmbeddedFont(font, descriptorFontName, fontSubtype, fontFileStream, isCidFont);
            }
            else if (fontSubstitution != null)
            {
                // Mappings is looked up by baseFont, not by descriptorFontName, so a name that
                // came only from the descriptor does not select a mapping.
                if (fontSubstitution.Mappings.ContainsKey(baseFont))
                {
                    // CloseStore caches the first font loaded for a key; later fonts with that key
                    // share its IncreasePartition instead of loading the mapped stream again, and
                    // are marked as not embedded.
                    if (fontSubstitution.CloseStore.ContainsKey(baseFont))
                    {
                        font.IncreasePartition = fontSubstitution.CloseStore[baseFont].IncreasePartition;
                        font.DisableEmulator = false;
                    }
                    else
                    {
                        // Mapping values are passed as the Stream argument with isEmbedded false,
                        // so DisableEmulator ends up false for substituted fonts.
                        bool loaded = LoadEmbeddedFont(font, descriptorFontName, fontSubtype
                            , fontSubstitution.Mappings[baseFont], false, isCidFont);
                        fontSubstitution.CloseStore[baseFont] = font;
                    }
                }
                else if (fontSubstitution.Mappings.ContainsKey(ClientOptions.PublishFile(12009)))
                {
                    if (fontSubstitution.CloseStore.ContainsKey(ClientOptions.PublishFile(12009)))
                    {
                        font.IncreasePartition = fontSubstitution.CloseStore[ClientOptions.PublishFile(12009)].IncreasePartition;
                        font.DisableEmulator = false;
                    }
                    else
                    {
                        LoadEmbeddedFont(font, descriptorFontName, fontSubtype
                            , fontSubstitution.Mappings[ClientOptions.PublishFile(12009)], false, isCidFont);
                        fontSubstitution.CloseStore[ClientOptions.PublishFile(12009)] = font;
                    }
                }
                else if (!isCidFont && IconInfo.BatchBuildStream(descriptorFontName) == true)
                {
                    LoadStandardFont(font, baseFont, true);
                }
                else
                {
                    LoadSystemFont(font, baseFont, true, isCidFont);
                }
            }
            else
            {
                // Same standard or system choice as above, used when no substitution table was
                // supplied.
                if (!isCidFont && IconInfo.BatchBuildStream(descriptorFontName) == true)
                {
                    LoadStandardFont(font, baseFont, true);
                }
                else
                {
                    LoadSystemFont(font, baseFont, true, isCidFont);
                }
            }
        }

        /// <summary>
        /// Loads a program by name with no stream and replaces CopyPane with the program's own
        /// flags (DeleteConfig), discarding the descriptor Flags; DisableEmulator is false because
        /// nothing came from the document.
        /// </summary>
        private static void LoadStandardFont(AssistantOptions font, string fontName, bool substituted)
        {
            font.DisableEmulator = false;
            font.IncreasePartition = NodeQueue.CopyPane(null, "", fontName, 0, true, false);
            font.CopyPane = font.IncreasePartition.Disconnect.DeleteConfig;
        }

        /// <summary>
        /// Like LoadStandardFont, but forwards isCidFont and keeps the descriptor Flags in
        /// CopyPane.
        /// </summary>
        private static void LoadSystemFont(AssistantOptions font, string fontName, bool substituted, bool isCidFont)
        {
            font.DisableEmulator = false;
            font.IncreasePartition = NodeQueue.CopyPane(null, "", fontName, 0, true, isCidFont);
        }

        /// <summary>
        /// The font-file stream's own Subtype overrides the caller's subtype and is kept as passed
        /// when absent; the decoded data is then loaded with isEmbedded true.
        /// </summary>
        private static bool LoadEmbeddedFont(AssistantOptions font, string fontName, string fontSubtype
            , PdfCosStream fontFile, bool isCidFont)
        {
            fontSubtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, fontSubtype);
            Stream sourceData = fontFile.DecodedStream;
            return LoadEmbeddedFont(font, fontName, fontSubtype, sourceData, true, isCidFont);
        }

        /// <summary>
        /// Saves the stream position and restores it after NodeQueue.CopyPane, leaving the stream
        /// where the caller had it; returns whether IncreasePartition was set.
        /// </summary>
        private static bool LoadEmbeddedFont(AssistantOptions font, string fontName, string fontSubtype
            , Stream fontStream, bool isEmbedded, bool isCidFont)
        {
            long position = fontStream.Position;
            // DisableEmulator records whether the program came from the document itself;
            // BuildSimpleEncoding and LoadCidFont choose their defaults by it.
            font.DisableEmulator = isEmbedded;
            font.IncreasePartition = NodeQueue.CopyPane(fontStream, fontSubtype, fontName, 0, true, isCidFont);
            fontStream.Position = position;
            return font.IncreasePartition != null;
        }

        /// <summary>
        /// Produces a 256-entry code-to-glyph table in UnregisterForm and the matching names in the
        /// program's LoadNode in three phases: pick a cmap record, pick glyph names from the
        /// Encoding entry or program-based defaults, then map each code to a glyph id according to
        /// the font type.
        /// </summary>
        private static void BuildSimpleEncoding(AssistantOptions font, PdfCosDictionary fontDictionary)
        {
            StreamLoader fontProgram = font.IncreasePartition.Disconnect;

            int index = 0;

            // Bit value 4 of CopyPane, taken from the descriptor Flags or from the flags
            // LoadStandardFont copied from the program.
            bool isSymbolic = (font.CopyPane & 4) == 4;

            // Starts as the first record; the loop below lets any later matching record replace
            // it, so the last match wins.
            EncodingRecord selectedRecord = null;
            if (fontProgram.CloneMethod != null)
            {
                selectedRecord = fontProgram.CloneMethod[0];
            }

            SelectionDesigner fontType = fontProgram.DetachForm;
            for (index = 0; fontProgram.CloneMethod != null && index < fontProgram.CloneMethod.Length; index++)
            {
                EncodingRecord record = fontProgram.CloneMethod[index];

                // For categoryAvailable programs only records with PlatformID 7 qualify; for
                // firstSession, platform 1 with encoding 0, platform 3 with encoding 1, and
                // platform 3 with encoding 0 when the font is symbolic.
                if (fontType == SelectionDesigner.categoryAvailable)
                {
                    if (record.PlatformID == 7)
                    {
                        selectedRecord = record;
                    }
                }
                else if (fontType == SelectionDesigner.firstSession)
                {
                    if (record.PlatformID == 1 && record.EncodingID == 0)
                    {
                        selectedRecord = record;
                    }
                    else if (record.PlatformID == 3 && record.EncodingID == 1)
                    {
                        selectedRecord = record;
                    }
                    else if (isSymbolic && record.PlatformID == 3 && record.EncodingID == 0)
                    {
                        selectedRecord = record;
                    }
                }
            }

            if (selectedRecord != null)
            {
                // ExitOutline is the record that the glyph-id branches below test; it is left
                // unchanged when the program has no records.
                fontProgram.ExitOutline = selectedRecord;
            }

            int code = 0;

            ushort[] glyphIds = new ushort[256];

            string[] glyphNames = new string[256];

            // A plain name as Encoding selects a whole predefined name table through
            // PartitionEditor.DetachOptions.
            PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                glyphNames = PartitionEditor.DetachOptions(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        glyphNames = PartitionEditor.DetachOptions(baseEncoding.Value);
                    }
                    else if (!font.DisableEmulator && !isSymbolic)
                    {
                        glyphNames = PartitionEditor.DetachOptions(ClientOptions.PublishFile(7690));
                    }

                    // A number sets the current code and each following name is stored there
                    // before the code advances, so [32 /a /b 40 /c] puts a at 32, b at 33 and c at
                    // 40. Names are stored without their first character, names of length 1 or
                    // less are skipped without advancing, and codes outside the table are ignored.
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (index = 0; index < differences.Length; index++)
                        {
                            PdfCosNumber differenceCode = differences[index] as PdfCosNumber;
                            if (differenceCode != null)
                            {
                                code = (int)differenceCode.Value;
                            }

                            PdfCosName differenceName = differences[index] as PdfCosName;
                            if (differenceName != null && code >= 0 && code < glyphNames.Length)
                            {
                                if (differenceName.Value.Length > 1)
                                {
                                    glyphNames[code++] = differenceName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded categoryAvailable program supplies its
                    // own names through DiskSet.LoadNode, non-embedded non-symbolic fonts use the
                    // default table, and otherwise the program's BatchBuildQueue chooses between
                    // two other tables.
                    if (font.DisableEmulator == true
                        && font.IncreasePartition.Disconnect.DetachForm == SelectionDesigner.categoryAvailable)
                    {
                        glyphNames = (font.IncreasePartition.Disconnect as DiskSet).LoadNode;
                    }
                    else if (!font.DisableEmulator && !isSymbolic)
                    {
                        glyphNames = PartitionEditor.DetachOptions(ClientOptions.PublishFile(7690));
                    }
                    else if (font.IncreasePartition.Disconnect.BatchBuildQueue == ClientOptions.PublishFile(12026))
                    {
                        glyphNames = PartitionEditor.DetachOptions(ClientOptions.PublishFile(7797));
                    }
                    else if (font.IncreasePartition.Disconnect.BatchBuildQueue == ClientOptions.PublishFile(12039))
                    {
                        glyphNames = PartitionEditor.DetachOptions(ClientOptions.PublishFile(7812));
                    }
                }
            }

            // Names are stored on the program here and stored again after the gaps are filled
            // below.
            fontProgram.LoadNode = glyphNames;

            // Initial guess: each code is passed straight to ViewView. Entries stay that way
            // unless a branch below overwrites them.
            for (index = 0; index < 256; index++)
            {
                glyphIds[index] = (ushort)fontProgram.ViewView(index);
            }

            // The dictionary's Subtype, compared with five strings, can override the program's own
            // type; a subtype matching none of them keeps fontProgram.DetachForm.
            string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            
            if (subtype == ClientOptions.PublishFile(690))
            {
                fontType = SelectionDesigner.categoryAvailable;

                // A DriveFactory program reports its own type through CheckPartition instead.
                if (fontProgram is DriveFactory)
                {
                    fontType = (fontProgram as DriveFactory).CheckPartition;
                }
            }
            else if (subtype == ClientOptions.PublishFile(703))
            {
                fontType = SelectionDesigner.categoryAvailable;
            }
            else if (subtype == ClientOptions.PublishFile(720))
            {
                // For this subtype, IconInfo and MemoryInvoker programs are handled as
                // categoryAvailable and all others as firstSession.
                if (fontProgram is IconInfo || fontProgram is MemoryInvoker)
                {
                    fontType = SelectionDesigner.categoryAvailable;
                }
                else
                {
                    fontType = SelectionDesigner.firstSession;
                }
            }
            else if (subtype == ClientOptions.PublishFile(11955))
            {
                fontType = SelectionDesigner.categoryAvailable;
            }
            else if(subtype == ClientOptions.PublishFile(11982))
            {
                fontType = SelectionDesigner.firstSession;
            }

            // categoryAvailable: every code that has a name is resolved by that name through
            // ExtractSymbol, replacing the guess.
            if (fontType == SelectionDesigner.categoryAvailable)
            {
                for (index = 0; index < 256; index++)
                {
                    if (glyphNames[index] != null)
                    {
                        glyphIds[index] = (ushort)fontProgram.ExtractSymbol(glyphNames[index]);
                    }
                }
            }
            else if (fontType == SelectionDesigner.firstSession)
            {
                // Non-symbolic font with a platform 3 record: the name goes to Unicode through the
                // Adobe glyph list, then to ViewView; a name missing from the list (lookup 0) maps
                // to glyph 0.
                if (!isSymbolic && fontProgram.ExitOutline != null && fontProgram.ExitOutline.PlatformID == 3)
                {
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);
                            if (unicode == 0)
                            {
                                glyphIds[index] = 0;
                            }
                            else
                            {
                                glyphIds[index] = (ushort)fontProgram.ViewView(unicode);
                            }
                        }
                    }
                }
                else if (!isSymbolic && fontProgram.ExitOutline != null && fontProgram.ExitOutline.PlatformID == 1)
                {
                    // Platform 1 record: the name's index in PartitionEditor.categoryAvailable is
                    // used as the code for ViewView; index 0 or not found (-1) falls back to
                    // lookup by name.
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            code = Array.IndexOf(PartitionEditor.categoryAvailable, glyphNames[index]);
                            if (code <= 0)
                            {
                                glyphIds[index] = (ushort)fontProgram.ExtractSymbol(glyphNames[index]);
                            }
                            else
                            {
                                glyphIds[index] = (ushort)fontProgram.ViewView(code);
                            }
                        }
                    }
                }
                else if (fontProgram.ExitOutline == null || fontProgram.ExitOutline.Encoding != PdfFontEncoding.ZapfDingbats)
                {
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            glyphIds[index] = (ushort)fontProgram.ExtractSymbol(glyphNames[index]);
                            if (glyphIds[index] == 0)
                            {
                                glyphIds[index] = (ushort)fontProgram.ViewView(index);
                            }
                        }
                    }
                }
            }

            // A code that got a glyph but no name takes the name at the same index in
            // PartitionEditor.filterList.
            for (index = 0; index < 256; index++)
            {
                if (glyphIds[index] != 0 && glyphNames[index] == null)
                {
                    glyphNames[index] = PartitionEditor.filterList[index];
                }
            }

            fontProgram.LoadNode = glyphNames;
            font.UnregisterForm = glyphIds;

            font.CloneNetwork = FormSerializer.TestCommand(true, 1);
            // Only a name Encoding is copied into DetachOptions; a dictionary Encoding leaves the
            // value that TestCommand set.
            if (encodingName != null)
            {
                font.CloneNetwork.DetachOptions = encodingName.Value;
            }
        }

        /// <summary>
        /// Scale 1 is the form DetachAspect uses; EnableBookmark passes its own scale from the font
        /// matrix.
        /// </summary>
        private static void LoadSimpleWidths(AssistantOptions font, PdfCosDictionary fontDictionary)
        {
            LoadSimpleWidths(font, fontDictionary, 1);
        }

        private static void LoadSimpleWidths(AssistantOptions font, PdfCosDictionary fontDictionary, double scale)
        {
            // MissingWidth becomes the default width, written into the DeleteDevice array already
            // present on the font.
            font.DeleteDevice[2] = (ushort)font.QuoteNetwork;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                var firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                var lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                // Invalid FirstChar or LastChar collapse the range to the single code 0, so only
                // the first width is read.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                ushort width = 0;
                // Sized by the code range, while the loop is capped at the Widths length, so
                // triples beyond the given widths stay zero. With FirstChar 32, LastChar 34 and
                // Widths [250 333 408] the result is (32,32,250), (33,33,333), (34,34,408).
                font.CloseFunction = new ushort[3 * (lastChar - firstChar + 1)];
                var count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int i = 0; i < count; i++)
                {
                    // The scaled width is truncated by the cast to ushort.
                    width = (ushort)(widths.GetElementAsNumber(i) * scale);
                    font.CloseFunction[3 * i] = (ushort)(i + firstChar);
                    font.CloseFunction[3 * i + 1] = (ushort)(i + firstChar);
                    font.CloseFunction[3 * i + 2] = width;
                }
            }
            else
            {
                // Without Widths, the default width is 1000 over the whole 0 to 0xFFFF range, and
                // IconInfo.CloneStore builds the triples from the BaseFont name and the names set
                // by BuildSimpleEncoding.
                font.DeleteDevice = new ushort[] { 0, 0xffff, 1000 };

                string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                font.CloseFunction = IconInfo.CloneStore(baseFont, font.IncreasePartition.Disconnect.LoadNode);
            }
        }

        /// <summary>
        /// Builds a composite font: the CMap goes into CloneNetwork, the program is loaded through
        /// LoadFontDescriptor, glyph ids into UnregisterForm and widths from DW and W. Returns null
        /// when there is no descriptor, no program or no CMap.
        /// </summary>
        private static AssistantOptions LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode
            , PdfFontSubstitution fontSubstitution)
        {
            AssistantOptions font = new AssistantOptions();

            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }

            string collection = "";
            PdfCosDictionary systemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (systemInfo != null)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                // Registry and Ordering are joined by the separator string from PublishFile(7687);
                // the result selects a RebuildLine table further down.
                collection = registry + ClientOptions.PublishFile(7687) + ordering;
            }

            PdfCosName encodingName = encoding as PdfCosName;
            if (encodingName != null)
            {
                // Two specific names get tables from FormSerializer.TestCommand with different
                // first arguments; any other name is loaded by name.
                if (encodingName.Value == ClientOptions.PublishFile(12064))
                {
                    font.CloneNetwork = FormSerializer.TestCommand(true, 2);
                }
                else if (encodingName.Value == ClientOptions.PublishFile(12087))
                {
                    font.CloneNetwork = FormSerializer.TestCommand(false, 2);
                }
                else
                {
                    font.CloneNetwork = FormSerializer.IncreasePartition(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // For an embedded CMap stream, CMapName decides: two names map to built-in tables
                // and the rest are parsed from the stream. A stream without CMapName, or an
                // Encoding that is neither name nor stream, leaves CloneNetwork unset and loading
                // stops at the check below.
                PdfCosName cmapName = ((PdfCosStream)encoding)[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == ClientOptions.PublishFile(12110))
                    {
                        font.CloneNetwork = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12129));
                    }
                    else if (cmapName.Value == ClientOptions.PublishFile(12150))
                    {
                        font.CloneNetwork = FormSerializer.TestCommand(true, 2);
                    }
                    else
                    {
                        font.CloneNetwork = FormSerializer.ViewIcon((PdfCosStream)encoding);
                    }
                }
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            // Passing isCidFont true rules out the standard-font path during resolution.
            LoadFontDescriptor(font, fontDescriptor, "", cidFont.GetKeyValueAsString(PdfNames.BaseFont, "")
                , subtype, true, fontSubstitution);

            StreamLoader fontProgram = font.IncreasePartition.Disconnect;
            if (fontProgram == null)
            {
                return null;
            }

            SelectionDesigner fontType = fontProgram.DetachForm;

            // Read as big-endian two-byte glyph ids, one per CID; the count is half the decoded
            // length, so an odd trailing byte is dropped.
            PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMap != null)
            {
                PdfStream mapStream = cidToGidMap.DecodedStream;
                font.UnregisterForm = new ushort[mapStream.Length / 2];
                for (int i = 0; i < font.UnregisterForm.Length; i++)
                {
                    font.UnregisterForm[i] = (ushort)((mapStream.ReadByte() << 8) + mapStream.ReadByte());
                }
            }
            else if (!font.DisableEmulator)
            {
                fontProgram.FormatQueue();

                if (collection == ClientOptions.PublishFile(12171))
                {
                    font.RebuildLine = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12286));
                }
                else if (collection == ClientOptions.PublishFile(12192))
                {
                    font.RebuildLine = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12319));
                }
                else if (collection == ClientOptions.PublishFile(12211))
                {
                    font.RebuildLine = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12350));
                }
                else if (collection == ClientOptions.PublishFile(12236))
                {
                    font.RebuildLine = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12387));
                }
                else if (collection == ClientOptions.PublishFile(12261))
                {
                    font.RebuildLine = FormSerializer.IncreasePartition(ClientOptions.PublishFile(12424));
                }
            }

            if (font.CloneNetwork == null)
            {
                return null;
            }
            font.AllocateComponent = font.CloneNetwork.Disconnect;

            // For these two types the map stream is read again through PdfNumberReader.ReadUShort
            // with a 64-byte scratch buffer, replacing the table built above.
            if (fontType == SelectionDesigner.firstSession || fontType == SelectionDesigner.pathPosition)
            {
                PdfCosStream gidMapStream = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (gidMapStream != null)
                {
                    byte[] buffer = new byte[64];
                    PdfStream decodedStream = gidMapStream.DecodedStream;
                    font.UnregisterForm = new ushort[decodedStream.Length / 2];
                    int index = 0;
                    while (index < font.UnregisterForm.Length)
                    {
                        font.UnregisterForm[index] = PdfNumberReader.ReadUShort(decodedStream, buffer);
                        index++;
                    }
                }
            }

            // DW defaults to 1000 and covers every CID from 0 to 0xFFFF that W does not list.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            font.DeleteDevice = new ushort[] { 0, 0xFFFF, defaultWidth };

            // W has two forms: c [w1 w2 ...] gives CIDs c, c+1, and so on their own widths, and
            // c_first c_last w gives one width to a range. [1 [500 600] 10 20 300] yields
            // (1,1,500), (2,2,600), (10,20,300).
            PdfCosArray widthsArray = cidFont[PdfNames.W] as PdfCosArray;
            if (widthsArray != null)
            {
                ushort firstCid, lastCid, width;

                PdfCosArray widthRange = null;
                List<ushort> entries = new List<ushort>();
                int insertIndex = 0;

                int count = widthsArray.Length;
                for (int index = 0; index < count;)
                {
                    // A lone trailing number has no partner and is ignored.
                    if (index + 1 >= count)
                    {
                        break;
                    }

                    firstCid = (ushort)widthsArray.GetElementAsNumber(index);
                    widthRange = widthsArray[index + 1] as PdfCosArray;
                    insertIndex = entries.Count;
                    // Walks existing triples backwards to the first whose start is not greater
                    // than firstCid, so the new group goes before all later-starting triples and
                    // the list stays ordered by first CID.
                    for (int position = entries.Count - 3; position >= 0; position -= 3)
                    {
                        if (firstCid >= entries[position])
                        {
                            break;
                        }
                        insertIndex = position;
                    }
                    if (widthRange != null)
                    {
                        int rangeLength = widthRange.Length;
                        for (int offset = 0; offset < rangeLength; offset++)
                        {
                            width = (ushort)widthRange.GetElementAsNumber(offset);
                            entries.Insert(insertIndex++, (ushort)(firstCid + offset));
                            entries.Insert(insertIndex++, (ushort)(firstCid + offset));
                            entries.Insert(insertIndex++, width);
                        }
                        index += 2;
                    }
                    else
                    {
                        // A range missing its width at the end of the array stops parsing.
                        if (index + 2 >= count)
                        {
                            break;
                        }

                        lastCid = (ushort)widthsArray.GetElementAsNumber(index + 1);
                        width = (ushort)widthsArray.GetElementAsNumber(index + 2);
                        entries.Insert(insertIndex++, firstCid);
                        entries.Insert(insertIndex++, lastCid);
                        entries.Insert(insertIndex++, width);
                        index += 3;
                    }
                }

                if (entries.Count > 0)
                {
                    // When the first triple does not start at CID 0, a (0,0,0) triple is put in
                    // front.
                    if (entries[0] != 0)
                    {
                        entries.InsertRange(0, new ushort[3]);
                    }
                }

                font.CloseFunction = entries.ToArray();
            }

            return font;
        }

        /// <summary>
        /// Builds a font whose glyphs come from CharProcs: creates a program without a stream using
        /// the subtype string from PublishFile(739), applies FontMatrix and FontBBox, then reuses
        /// the simple-font encoding and width steps.
        /// </summary>
        internal static AssistantOptions EnableBookmark(PdfCosDictionary fontDictionary)
        {
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            AssistantOptions font = new AssistantOptions
            {
                IncreasePartition = NodeQueue.CopyPane(null, ClientOptions.PublishFile(739), "", 0, false, false)
            };

            OptionsEventArgs type3Font = font.IncreasePartition.Disconnect as OptionsEventArgs;

            PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
            if (fontMatrix != null)
            {
                // The matrix is used only when it has exactly six numbers, and the bounding box
                // below only when it has four.
                if (fontMatrix.Length == 6)
                {
                    var matrixValues = IconContext.PublishFile(fontMatrix);
                    type3Font.SaveCondition = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }

            PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    type3Font.LoadQueue = IconContext.PublishFile(fontBBox);
                }
            }

            // The bounding box is replaced by its transform through SaveCondition.
            type3Font.LoadQueue = type3Font.SaveCondition.TransformRectangle(type3Font.LoadQueue[0], type3Font.LoadQueue[1]
                , type3Font.LoadQueue[2], type3Font.LoadQueue[3]);

            BuildSimpleEncoding(font, fontDictionary);

            // Widths are scaled by M11 × 1000: with M11 0.001 the scale is 1, and with M11 0.01 a
            // width of 50 becomes 500.
            LoadSimpleWidths(font, fontDictionary, type3Font.SaveCondition.M11 * 1000);

            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                // CharProcs is handed to the program last, after BuildSimpleEncoding has set its
                // glyph names.
                type3Font.DeleteReference(charProcs);
            }

            return font;
        }
    }
}
