/*
 * Builds ServerToken objects from PDF font dictionaries. TestDrive handles simple fonts,
 * InsertForm handles composite Type0 fonts and BuildLine handles Type3 fonts. For simple fonts,
 * LoadTextFile copies descriptor metrics and obtains a font program through AddinList.ExitToolbox.
 * The program comes from an embedded stream, from a PdfFontSubstitution mapping, or from a lookup
 * by name. CleanAspect then builds a 256-entry code-to-glyph map from the chosen cmap table and
 * the PDF encoding, and FreeAssistant builds width ranges. Composite fonts go through ExtractDisk,
 * which also reads CIDToGIDMap and flattens the W and W2 arrays into sorted range lists.
 * Substituted programs are cached per key in the substitution object, so later fonts with the same
 * key share one QuoteGroup.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ServerManager
    {
        /// <summary>
        /// Returns null when no font program was obtained, that is when QuoteGroup.ExtractDisk
        /// stays null. Otherwise it returns the token with metrics, encoding map and widths filled
        /// in.
        /// </summary>
        internal static ServerToken TestDrive(PdfCosDictionary dataAvailable, PdfFontSubstitution wrapperEnabled)
        {
            string baseFont = dataAvailable.GetKeyValueAsString(PdfNames.BaseFont);
            string subtype = dataAvailable.GetKeyValueAsString(PdfNames.Subtype);
            // True unless Encoding is a dictionary, so an absent entry or a plain name both count
            // as implicit. The flag is only used on the path without a descriptor.
            bool implicitBaseEncoding = !(dataAvailable[PdfNames.Encoding] is PdfCosDictionary);

            ServerToken expireReservation = new ServerToken();

            PdfCosDictionary fontDescriptor = dataAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                // Passing false marks a simple font. ExtractDisk passes true for composite fonts,
                // which turns off the standard-font branch and the final Arial fallback in
                // LoadTextFile.
                LoadTextFile(expireReservation, fontDescriptor, baseFont, subtype, false, wrapperEnabled);
            }
            else
            {
                // A descriptor-less font named Symbol always gets the implicit flag, even when its
                // Encoding entry is a dictionary.
                if (baseFont == "Symbol")
                {
                    implicitBaseEncoding = true;
                }

                // Without a descriptor there is no embedded program to read, so the font is looked
                // up by its base name only.
                OpenXmlFile(expireReservation, baseFont, false, implicitBaseEncoding);
            }

            if (expireReservation.QuoteGroup.ExtractDisk == null)
            {
                return null;
            }

            // The order matters: FreeAssistant's branch for fonts without Widths reads
            // ResolveStub, which CleanAspect assigns.
            CleanAspect(expireReservation, dataAvailable);

            FreeAssistant(expireReservation, dataAvailable);

            return expireReservation;
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used. The method returns null for a missing or
        /// empty array, a non-dictionary entry, or a subtype other than CIDFontType0 or
        /// CIDFontType2.
        /// </summary>
        internal static ServerToken InsertForm(PdfCosDictionary dataAvailable, PdfFontSubstitution wrapperEnabled)
        {
            PdfCosArray descendantFonts = dataAvailable[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;

            if (descendantFont == null)
            {
                return null;
            }

            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype);

            if (subtype != "CIDFontType0")
            {
                if (subtype != "CIDFontType2")
                {
                    return null;
                }
            }

            PdfCosObject encoding = dataAvailable[PdfNames.Encoding];
            PdfCosStream toUnicode = dataAvailable[PdfNames.ToUnicode] as PdfCosStream;

            string type0FontBaseFont = dataAvailable.GetKeyValueAsString(PdfNames.BaseFont);
            string cidFontBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont);

            // Writes into the descendant dictionary object itself. ExtractDisk then reads BaseFont
            // from it and so gets the Type0 font's name.
            if (type0FontBaseFont != cidFontBaseFont)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(type0FontBaseFont);
            }

            // The encoding may be a CMap name or a CMap stream; ExtractDisk handles both, and any
            // other kind reaches it unchanged.
            return ExtractDisk(descendantFont, encoding, toUnicode, wrapperEnabled);
        }

        // type1 , truetype
        private static void LoadTextFile(ServerToken dataAvailable, PdfCosDictionary wrapperEnabled, string timerList, string syncObjectCollection, bool variableCollection, PdfFontSubstitution queryID)
        {
            // Copies descriptor metrics, then picks a program in this order: a Bold mapping, an
            // Italic mapping, the embedded stream, an exact-name mapping, an Oblique mapping, a
            // standard font, a named lookup. Mapping keys use timerList, the raw base name, even
            // when it is empty. Only the QuoteForm and OpenXmlFile calls use the FontName
            // fallback.
            string fontName = timerList;
            if (fontName == "")
            {
                fontName = wrapperEnabled.GetKeyValueAsString(PdfNames.FontName);
            }

            // Entries missing from the descriptor become 0. CleanAspect tests the value 4 in
            // AllocateTemplate; OpenXmlFile may overwrite AllocateTemplate with the loaded font's
            // own value.
            dataAvailable.AllocateTemplate = (int)wrapperEnabled.GetKeyValueAsNumber(PdfNames.Flags, 0);
            dataAvailable.RemoveQueue = wrapperEnabled.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            dataAvailable.RegisterMethod = wrapperEnabled.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            dataAvailable.DisableMethod = wrapperEnabled.GetKeyValueAsNumber(PdfNames.Descent, 0);
            dataAvailable.SplitTeltanex = wrapperEnabled.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            dataAvailable.FreeForm = wrapperEnabled.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            dataAvailable.LoadBuilder = wrapperEnabled.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile = wrapperEnabled[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = wrapperEnabled[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = wrapperEnabled[PdfNames.FontFile3] as PdfCosStream;
            // FontFile wins over FontFile2, which wins over FontFile3. For example, a descriptor
            // holding both FontFile2 and FontFile3 uses FontFile2.
            PdfCosStream fontTextFile = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

            // Marks an embedded program as present. Every substitution branch below resets this to
            // false, even when a stream exists, because the glyphs then come from the mapped font.
            dataAvailable.ToggleTextFile = fontTextFile != null;

            // The Bold key is built from the subtype, for example "TrueType,Bold", while the
            // Italic and Oblique keys use the base name, for example "Helvetica,Italic". Both are
            // checked before the embedded stream, so a mapping overrides an embedded program.
            if (queryID != null && queryID.Mappings.ContainsKey(syncObjectCollection + "," + "Bold"))
            {
                // The first font that hits a key loads the mapped stream and stores its whole
                // token in the cache. Later fonts copy only that token's QuoteGroup and load
                // nothing again.
                if (!queryID.LoadTextFile.ContainsKey(syncObjectCollection + "," + "Bold"))
                {
                    // The false argument sets ToggleTextFile to false, because the mapped stream
                    // is a substitute, not the document's embedded font.
                    bool canResolve = QuoteForm(dataAvailable, fontName, syncObjectCollection, queryID.Mappings[syncObjectCollection + "," + "Bold"], false, variableCollection);
                    queryID.LoadTextFile[syncObjectCollection + "," + "Bold"] = dataAvailable;
                }

                // The cached QuoteGroup is shared by reference, so every font using this key
                // points at the same loaded program.
                dataAvailable.QuoteGroup = queryID.LoadTextFile[syncObjectCollection + "," + "Bold"].QuoteGroup;
                dataAvailable.ToggleTextFile = false;
            }
            else if (queryID != null && queryID.Mappings.ContainsKey(timerList + "," + "Italic"))
            {
                if (!queryID.LoadTextFile.ContainsKey(timerList + "," + "Italic"))
                {
                    bool canResolve = QuoteForm(dataAvailable, fontName, syncObjectCollection, queryID.Mappings[timerList + "," + "Italic"], false, variableCollection);
                    queryID.LoadTextFile[timerList + "," + "Italic"] = dataAvailable;
                }

                dataAvailable.QuoteGroup = queryID.LoadTextFile[timerList + "," + "Italic"].QuoteGroup;
                dataAvailable.ToggleTextFile = false;
            }
            else if (fontTextFile != null)
            {
                // The five-argument QuoteForm overload reads the stream's own Subtype and sets
                // ToggleTextFile to true.
                QuoteForm(dataAvailable, fontName, syncObjectCollection, fontTextFile, variableCollection);
            }
            else
            {
                // With no embedded program, an exact-name mapping is tried first, then the same
                // name with ",Oblique" appended.
                if (queryID != null && queryID.Mappings.ContainsKey(timerList))
                {
                    if (!queryID.LoadTextFile.ContainsKey(timerList))
                    {
                        bool canResolve = QuoteForm(dataAvailable, fontName, syncObjectCollection, queryID.Mappings[timerList], false, variableCollection);
                        queryID.LoadTextFile[timerList] = dataAvailable;
                    }

                    dataAvailable.QuoteGroup = queryID.LoadTextFile[timerList].QuoteGroup;
                    dataAvailable.ToggleTextFile = false;
                }
                else if (queryID != null && queryID.Mappings.ContainsKey(timerList + "," + "Oblique"))
                {
                    if (!queryID.LoadTextFile.ContainsKey(timerList + "," + "Oblique"))
                    {
                        bool canResolve = QuoteForm(dataAvailable, fontName, syncObjectCollection, queryID.Mappings[timerList + "," + "Oblique"], false, variableCollection);
                        queryID.LoadTextFile[timerList + "," + "Oblique"] = dataAvailable;
                    }

                    dataAvailable.QuoteGroup = queryID.LoadTextFile[timerList + "," + "Oblique"].QuoteGroup;
                    dataAvailable.ToggleTextFile = false;
                }
                else if (!variableCollection && ViewEventArgs.ReduceProject(fontName) && syncObjectCollection != "TrueType")
                {
                    // standart pdf font
                    OpenXmlFile(dataAvailable, timerList, true, false);
                }
                else
                {
                    // other font
                    UpdateReference(dataAvailable, timerList, syncObjectCollection, true, variableCollection);
                }
            }

            // When still nothing is loaded, simple fonts fall back to Arial. Composite fonts keep
            // the empty result, so ExtractDisk returns null for them.
            if (dataAvailable.QuoteGroup == null || dataAvailable.QuoteGroup.ExtractDisk == null)
            {
                if (!variableCollection)
                {
                    OpenXmlFile(dataAvailable, "Arial", false, false);
                }
            }
        }

        /// <summary>
        /// Substitute font should be specified.
        /// </summary>
        private static void OpenXmlFile(ServerToken dataAvailable, string wrapperEnabled, bool timerList, bool syncObjectCollection)
        {

            // The font is looked up only by name: the stream is null and the subtype empty, and
            // the last argument carries the caller's implicit-encoding flag.
            dataAvailable.ToggleTextFile = false;
            dataAvailable.QuoteGroup = AddinList.ExitToolbox(null, "", wrapperEnabled, 0, true, false, syncObjectCollection);
            if (dataAvailable.QuoteGroup.ExtractDisk != null)
            {
                // Replaces the descriptor Flags with the loaded program's UnregisterPane value, so
                // CleanAspect's test of value 4 then sees that program's value.
                dataAvailable.AllocateTemplate = dataAvailable.QuoteGroup.ExtractDisk.UnregisterPane;
            }

        }

        private static void UpdateReference(ServerToken dataAvailable, string wrapperEnabled, string timerList, bool syncObjectCollection, bool queryID)
        {
            // Unlike OpenXmlFile, this passes the PDF subtype and the composite flag, sends false
            // as the last argument, and keeps the descriptor Flags in AllocateTemplate.
            dataAvailable.ToggleTextFile = false;
            dataAvailable.QuoteGroup = AddinList.ExitToolbox(null, timerList, wrapperEnabled, 0, true, queryID, false);
        }

        private static bool QuoteForm(ServerToken dataAvailable, string wrapperEnabled, string timerList, PdfCosStream syncObjectCollection, bool queryID)
        {
            // The stream's own Subtype entry replaces the font subtype when present; otherwise the
            // caller's subtype stays. The decoded stream is handed on with ToggleTextFile set to
            // true.
            timerList = syncObjectCollection.GetKeyValueAsString(PdfNames.Subtype, timerList);
            Stream encodedStream = syncObjectCollection.DecodedStream;
            return QuoteForm(dataAvailable, wrapperEnabled, timerList, encodedStream, true, queryID);
        }

        private static bool QuoteForm(ServerToken dataAvailable, string wrapperEnabled, string timerList, Stream syncObjectCollection, bool variableCollection, bool queryID)
        {
            // The position is saved and restored around ExitToolbox so the stream is left where it
            // was. The result is true whenever QuoteGroup is non-null, even if its ExtractDisk is
            // null; LoadTextFile decides on ExtractDisk at its end instead.
            long currentPosition = syncObjectCollection.Position;
            dataAvailable.ToggleTextFile = variableCollection;
            dataAvailable.QuoteGroup = AddinList.ExitToolbox(syncObjectCollection, timerList, wrapperEnabled, 0, true, queryID, false);
            syncObjectCollection.Position = currentPosition;
            return dataAvailable.QuoteGroup != null;
        }

        private static void CleanAspect(ServerToken dataAvailable, PdfCosDictionary wrapperEnabled)
        {
            // Selects a cmap table, gathers 256 glyph names from the Encoding entry, and maps each
            // one-byte code to a glyph value using a mode chosen by the PDF subtype. It then fills
            // missing names and stores the map in CheckForm and the names in ResolveStub.
            PluginResolver extractDisk = dataAvailable.QuoteGroup.ExtractDisk;

            int code = 0;
            // check standard font cmap table
            OtfEncodingRecordTable encodingTableFinal = null;
            // Taken from AllocateTemplate: descriptor Flags, or the loaded font's value after
            // OpenXmlFile.
            bool simMustNotUseCmap30 = (dataAvailable.AllocateTemplate & 4) == 4;

            if (extractDisk.NavigateReference != null)
            {
                if (extractDisk.NavigateReference.Length != 0)
                {
                    // The first table is the default when no later rule matches.
                    encodingTableFinal = extractDisk.NavigateReference[0];
                }
            }

            // The font's ExitLine value steers table selection. The loop never breaks, so the last
            // matching table wins: in dataAvailable mode, tables (3,1) then (1,0) select (1,0).
            StreamDictionary typeface = extractDisk.ExitLine;

            if (extractDisk.NavigateReference != null)
            {
                code = 0;
                while (code < extractDisk.NavigateReference.Length)
                {
                    OtfEncodingRecordTable table = extractDisk.NavigateReference[code];
                    if (typeface == StreamDictionary.wrapperEnabled)
                    {
                        if (table.PlatformID == 7)
                        {
                            encodingTableFinal = table;
                        }
                        else if (table.PlatformID == 3)
                        {
                            if (table.EncodingID == 1)
                            {
                                encodingTableFinal = table;
                            }
                        }
                    }
                    else if (typeface == StreamDictionary.dataAvailable)
                    {
                        // selecting macintosh roman encoding
                        if (table.PlatformID == 1 && table.EncodingID == 0)
                        {
                            encodingTableFinal = table;
                        }
                        else if (table.PlatformID == 3 && table.EncodingID == 1)
                        {
                            encodingTableFinal = table;
                        }
                        else if (simMustNotUseCmap30 && table.PlatformID == 3 && table.EncodingID == 0)
                        {
                            encodingTableFinal = table;
                        }
                    }

                    code++;
                }
            }

            if (encodingTableFinal != null)
            {
                // When no table matched, the font's existing ResolveActivator is kept.
                extractDisk.ResolveActivator = encodingTableFinal;
            }

            int i = 0;
            code = 0;
            // One entry per one-byte character code. Later loops read indices 0 to 255 of
            // encodingNames, so any name table assigned must hold at least 256 entries.
            ushort[] encodingMap = new ushort[256];
            string[] encodingNames = new string[256];
            PdfCosName baseEncodingName = wrapperEnabled[PdfNames.Encoding] as PdfCosName;

            if (baseEncodingName != null)
            {
                // An Encoding given as a name selects a whole name table from ProjectScope.
                encodingNames = ProjectScope.FreeAssistant(baseEncodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = wrapperEnabled[PdfNames.Encoding] as PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    PdfCosName nameEncodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (nameEncodingName != null)
                    {
                        encodingNames = ProjectScope.FreeAssistant(nameEncodingName.Value);
                    }
                    else
                    {
                        // Without BaseEncoding, only non-embedded fonts without value 4 get
                        // StandardEncoding. Others keep the all-null array, so only Differences
                        // names apply.
                        if (!dataAvailable.ToggleTextFile && !simMustNotUseCmap30)
                        {
                            encodingNames = ProjectScope.FreeAssistant("StandardEncoding");
                        }
                    }

                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // A number sets the current code; each following name fills that code and
                        // advances it. For example, [32 n1 n2 65 n3] fills codes 32, 33 and 65. A
                        // name of length one or less, or one whose code falls outside the table,
                        // is skipped and does not advance the code.
                        for (i = 0; i < differences.Length; i++)
                        {
                            PdfCosNumber codeNumber = differences[i] as PdfCosNumber;

                            if (codeNumber != null)
                            {
                                code = (int)codeNumber.Value;
                            }

                            PdfCosName glyphName = differences[i] as PdfCosName;

                            if (glyphName != null && (code >= 0 && code < encodingNames.Length))
                            {
                                if (glyphName.Value.Length > 1)
                                {
                                    // The stored name drops the first character of the name value.
                                    encodingNames[code++] = glyphName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font in wrapperEnabled mode takes its
                    // names from the program (cast to MethodResolver). Otherwise the name table is
                    // chosen by the embedded flag, value 4, and the program's PrintComponent. If
                    // none of these apply, the all-null array stays.
                    if (dataAvailable.ToggleTextFile && dataAvailable.QuoteGroup.ExtractDisk.ExitLine == StreamDictionary.wrapperEnabled)
                    {
                        // adobe glyph list
                        encodingNames = (dataAvailable.QuoteGroup.ExtractDisk as MethodResolver).ResolveStub;
                    }
                    else if (!dataAvailable.ToggleTextFile && !simMustNotUseCmap30)
                    {
                        encodingNames = ProjectScope.FreeAssistant("StandardEncoding");
                    }
                    else if (dataAvailable.QuoteGroup.ExtractDisk.PrintComponent == "Standard")
                    {
                        encodingNames = ProjectScope.FreeAssistant("WinAnsiEncoding");
                    }
                    else if (dataAvailable.QuoteGroup.ExtractDisk.PrintComponent == "Symbol")
                    {
                        encodingNames = ProjectScope.FreeAssistant("Symbol");
                    }
                }
            }

            // Assigned here and again at the end, after missing names are filled in.
            extractDisk.ResolveStub = encodingNames;

            // The initial map looks up each code directly; codes the branches below leave alone
            // keep this value.
            for (i = 0; i < 256; i++)
            {
                encodingMap[i] = (ushort)extractDisk.RegisterContext(i);
            }

            // The mapping mode is recomputed from the PDF subtype, replacing ExitLine. Other
            // subtypes, such as Type3, keep the ExitLine value.
            string subtype = wrapperEnabled.GetKeyValueAsString(PdfNames.Subtype);

            switch (subtype)
            {
                case "Type1":
                    {
                        //type1 uses standard 1-byte or 2-byte encoding
                        typeface = StreamDictionary.wrapperEnabled;

                        // A MethodContext program supplies its own mode. A ResourceManager check
                        // follows, so it wins when both types apply.
                        if (extractDisk is MethodContext)
                        {
                            typeface = (extractDisk as MethodContext).ClearVector;
                        }

                        if (extractDisk is ResourceManager)
                        {
                            typeface = StreamDictionary.dataAvailable;
                        }
                        break;
                    }
                case "MMType1":
                    {
                        //type1 uses standard 1-byte or 2-byte encoding
                        typeface = StreamDictionary.wrapperEnabled;

                        if (extractDisk is MethodContext)
                        {
                            typeface = (extractDisk as MethodContext).ClearVector;
                        }

                        if (extractDisk is ResourceManager)
                        {
                            typeface = StreamDictionary.dataAvailable;
                        }
                        break;
                    }
                case "TrueType":
                    {
                        // try to use microsoft symbol , microsoft unicode or mac roman
                        if (extractDisk is ViewEventArgs || extractDisk is ClientQueue)
                        {
                            typeface = StreamDictionary.wrapperEnabled;
                        }
                        else
                        {
                            if (extractDisk is MethodContext)
                            {
                                typeface = (extractDisk as MethodContext).ClearVector;
                            }
                            else
                            {
                                typeface = StreamDictionary.dataAvailable;
                            }
                        }

                        break;
                    }
                case "CIDFontType0": // glyphs are identified by its cid -> gid, not this encoding
                    {
                        typeface = StreamDictionary.wrapperEnabled;
                        break;
                    }
                case "CIDFontType2":
                    {
                        typeface = StreamDictionary.dataAvailable;
                        break;
                    }
            }

            // Name mode: every named code is looked up with SearchMethod; unnamed codes keep their
            // direct value.
            if (typeface == StreamDictionary.wrapperEnabled)
            {
                for (i = 0; i < 256; i++)
                {
                    if (encodingNames[i] != null)
                    {
                        encodingMap[i] = (ushort)extractDisk.SearchMethod(encodingNames[i]);
                    }
                }
            }
            else if (typeface == StreamDictionary.dataAvailable)
            {
                // symbol = false && table.31
                if (!simMustNotUseCmap30 && extractDisk.ResolveActivator != null && extractDisk.ResolveActivator.PlatformID == 3)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            code = PdfAdobeGlyphList.LookupGlyphCode(encodingNames[i]);

                            if (code == 0x0000)
                            {
                                encodingMap[i] = 0; // not used
                            }
                            else
                            {
                                encodingMap[i] = (ushort)extractDisk.RegisterContext(code);
                            }
                        }
                    }
                }
                // symbol = false && table.20
                else if (!simMustNotUseCmap30 && extractDisk.ResolveActivator != null && extractDisk.ResolveActivator.PlatformID == 1)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            code = Array.IndexOf(ProjectScope.timerList, encodingNames[i]);

                            if (code <= 0)
                            {
                                encodingMap[i] = (ushort)extractDisk.SearchMethod(encodingNames[i]);
                            }
                            else
                            {
                                encodingMap[i] = (ushort)extractDisk.RegisterContext(code);
                            }
                        }
                    }
                }
                // not a mac symbol font
                else if (extractDisk.ResolveActivator == null || extractDisk.ResolveActivator.Encoding != PdfFontEncoding.MacSymbol)
                {
                    for (i = 0; i < 256; i++)
                    {
                        if (encodingNames[i] != null)
                        {
                            encodingMap[i] = (ushort)extractDisk.SearchMethod(encodingNames[i]);

                            if (encodingMap[i] == 0)
                            {
                                encodingMap[i] = (ushort)extractDisk.RegisterContext(i);
                            }
                        }
                    }
                }
            }

            // A code mapped to a non-zero glyph but left unnamed gets a name: from ResolveStub at
            // that index when present, otherwise from ProjectScope.variableCollection at the same
            // index.
            for (i = 0; i < 256; i++)
            {
                if (encodingMap[i] != 0) // glyph is used
                {
                    if (encodingNames[i] == null)
                    {
                        if (extractDisk.ResolveStub != null && extractDisk.ResolveStub[i] != null)
                        {
                            encodingNames[i] = extractDisk.ResolveStub[i];
                        }
                        else
                        {
                            encodingNames[i] = ProjectScope.variableCollection[i];
                        }
                    }
                }
            }

            extractDisk.ResolveStub = encodingNames;

            dataAvailable.CheckForm = encodingMap;

            // The same factory gets 2 for Identity CMaps in ExtractDisk; here it gets 1, for
            // one-byte codes. A named base encoding is recorded on the result.
            dataAvailable.OrderStream = PathResolver.AllocateTemplate(true, 1);

            if (baseEncodingName != null)
            {
                dataAvailable.OrderStream.CleanAspect = baseEncodingName.Value;
            }

        }

        private static void FreeAssistant(ServerToken dataAvailable, PdfCosDictionary wrapperEnabled)
        {
            // Simple fonts use a scale of 1; BuildLine passes the Type3 FontMatrix M11 times 1000.
            FreeAssistant(dataAvailable, wrapperEnabled, 1d);
        }

        private static void FreeAssistant(ServerToken dataAvailable, PdfCosDictionary wrapperEnabled, double timerList)
        {
            // Assumes CheckGroup already has at least three entries, laid out as first code, last
            // code, default width. When Widths is absent, the whole array is replaced below, so
            // this MissingWidth value only survives when Widths is present.
            dataAvailable.CheckGroup[2] = (ushort)dataAvailable.LoadBuilder;

            PdfCosArray widths = wrapperEnabled[PdfNames.Widths] as PdfCosArray;
            if (widths != null) {

                int firstChar = (int)wrapperEnabled.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)wrapperEnabled.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A negative first code, a last code over 255, or a reversed range collapses to
                // 0..0, which gives one triple.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;
                // Holds one (code, code, width) triple per code. For example, FirstChar 32 and
                // LastChar 126 give 95 triples; if Widths has only 90 numbers, the last 5 triples
                // stay zero.
                dataAvailable.TestContext = new int[3 * (lastChar - firstChar + 1)];
                int innerWidthLength = lastChar - firstChar + 1;
                if (innerWidthLength > widths.Length)
                {
                    innerWidthLength = widths.Length;
                }
                for (int i = 0; i < innerWidthLength; i++)
                {
                    // The product is truncated to int. For a Type3 font with M11 0.01, the scale
                    // is 10, so a width of 50 becomes 500.
                    width = (int)(widths.GetElementAsNumber(i) * timerList);
                    dataAvailable.TestContext[3 * i] = i + firstChar;
                    dataAvailable.TestContext[3 * i + 1] = i + firstChar;
                    dataAvailable.TestContext[3 * i + 2] = width;
                }
            }
            else
            {
                // Without Widths, the default width is 1000 for the whole code range, and the
                // widths come from ViewEventArgs.DetachStream using the base name and the glyph
                // names from CleanAspect. An empty base name is replaced by "CenturyGothic".
                dataAvailable.CheckGroup = new int[] { 0, 0xFFFF, 1000 };

                string key = wrapperEnabled.GetKeyValueAsString(PdfNames.BaseFont);
                if (key == "")
                {
                    key = "CenturyGothic";
                }

                dataAvailable.TestContext = ViewEventArgs.DetachStream(key, dataAvailable.QuoteGroup.ExtractDisk.ResolveStub);
            }

        }

        private static ServerToken ExtractDisk(PdfCosDictionary dataAvailable, PdfCosObject wrapperEnabled, PdfCosStream timerList, PdfFontSubstitution syncObjectCollection)
        {
            // Builds the token for a CIDFont. It returns null when FontDescriptor is missing or no
            // program could be loaded; otherwise it fills the CMap, CID-to-glyph map and width
            // ranges.
            ServerToken expireReservation = new ServerToken();

            PdfCosDictionary fontDescriptor = dataAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                return null;
            }

            string systemInfo = string.Empty;
            PdfCosDictionary cidSystemInfo = dataAvailable[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry);
                string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering);
                // For example, Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1". The
                // value stays empty without CIDSystemInfo.
                systemInfo = registry + "-" + ordering;
            }

            PdfCosName encodingName = wrapperEnabled as PdfCosName;

            if (encodingName != null)
            {
                // The Identity names use the factory with 2 and a flag that differs between H and
                // V; any other name is looked up by name through FreeForm.
                if (encodingName.Value == "Identity-H")
                {
                    expireReservation.OrderStream = PathResolver.AllocateTemplate(true, 2);
                }
                else if (encodingName.Value == "Identity-V")
                {
                    expireReservation.OrderStream = PathResolver.AllocateTemplate(false, 2);
                }
                else
                {
                    expireReservation.OrderStream = PathResolver.FreeForm(encodingName.Value);
                }
            }
            else if (wrapperEnabled is PdfCosStream)
            {
                // For an embedded CMap stream, CMapName is checked first. When that does not set
                // OrderStream, the stream itself is handed to RemoveQueue.
                PdfCosName cidMapName = (wrapperEnabled as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (cidMapName != null)
                {
                    if (cidMapName.Value == "Identity-H")
                    {
                        expireReservation.OrderStream = PathResolver.FreeForm("Arial");
                    }
                    else if (cidMapName.Value == "Identity-V")
                    {
                        expireReservation.OrderStream = PathResolver.AllocateTemplate(true, 2);
                    }
                }

                if (expireReservation.OrderStream == null)
                {
                    expireReservation.OrderStream = PathResolver.RemoveQueue(wrapperEnabled as PdfCosStream);
                }
            }

            string subtype = dataAvailable.GetKeyValueAsString(PdfNames.Subtype);

            // Passing true makes LoadTextFile skip the standard-font branch and the Arial
            // fallback, so a miss reaches the null check below.
            LoadTextFile(expireReservation, fontDescriptor, dataAvailable.GetKeyValueAsString(PdfNames.BaseFont), subtype, true, syncObjectCollection);
            PluginResolver extractDisk = expireReservation.QuoteGroup.ExtractDisk;

            if (extractDisk == null)
            {
                return null;
            }

            // Captured before ToggleFile runs and used for the second CIDToGIDMap read below.
            StreamDictionary typeface = extractDisk.ExitLine;
            PdfCosStream cidMap = dataAvailable[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cidMap != null)
            {
                PdfStream stream = cidMap.DecodedStream;

                // Two big-endian bytes per CID, with a trailing odd byte ignored. For example,
                // bytes 00 03 01 00 give CID 0 → 3 and CID 1 → 256.
                expireReservation.CheckForm = new ushort[stream.Length / 2];

                for (int i = 0; i < expireReservation.CheckForm.Length; i++)
                {
                    expireReservation.CheckForm[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }
            }
            else if (!expireReservation.ToggleTextFile)
            {
                // Only for a non-embedded program with no CIDToGIDMap stream. ClearEmulator is set
                // only when systemInfo equals one of the listed strings exactly.
                extractDisk.ToggleFile();

                if (systemInfo == "Adobe-SIL--Unknown0")
                {
                    expireReservation.ClearEmulator = PathResolver.FreeForm("Miriam");
                }
                else if (systemInfo == "Adobe-SIL--Unknown1")
                {
                    expireReservation.ClearEmulator = PathResolver.FreeForm("David");
                }
                else if (systemInfo == "Adobe-Japan1-Unknown0")
                {
                    expireReservation.ClearEmulator = PathResolver.FreeForm("MS Gothic");
                }
                else if (systemInfo == "Adobe-Korea1-Unknown0")
                {
                    expireReservation.ClearEmulator = PathResolver.FreeForm("Gulim");
                }
                else if (systemInfo == "Adobe-GB1-Unknown0")
                {
                    expireReservation.ClearEmulator = PathResolver.FreeForm("SimSun");
                }
            }

            // LoadWindow is read from OrderStream, so one of the encoding branches above must have
            // set it.
            expireReservation.LoadWindow = expireReservation.OrderStream.ExtractDisk;

            // In these two modes the CIDToGIDMap stream is read again through PdfNumberReader, and
            // the result replaces CheckForm.
            if (typeface == StreamDictionary.dataAvailable || typeface == StreamDictionary.timerList)
            {
                PdfCosStream cidMap2 = dataAvailable[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidMap2 != null)
                {
                    byte[] buffer = new byte[64];
                    PdfStream stream = cidMap2.DecodedStream;

                    expireReservation.CheckForm = new ushort[stream.Length / 2];

                    for (int i = 0; i < expireReservation.CheckForm.Length; i++)
                    {
                        expireReservation.CheckForm[i] = PdfNumberReader.ReadUShort(stream, buffer);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort; the default range covers codes 0 to
            // 0xFFFF.
            ushort missingWidth = (ushort)dataAvailable.GetKeyValueAsNumber(PdfNames.DW, 1000);
            expireReservation.CheckGroup = new int[] { 0, 0xFFFF, missingWidth };
            // Flattens W into (first, last, width) triples kept sorted by first code. "c [w0 w1
            // ...]" gives one triple per width for codes c, c+1 and so on; "cfirst clast w" gives
            // one triple. For example, [10 [500 600] 1 5 250] yields (1,5,250) (10,10,500)
            // (11,11,600), and then a leading (0,0,0).
            PdfCosArray w = dataAvailable[PdfNames.W] as PdfCosArray;

            if (w != null)
            {
                int num, w0, w1, w2;
                PdfCosArray array = null;

                int[] wArray;
                List<int> wList = new List<int>();
                int index = 0;
                int iw0;

                int wLength = w.Length;
                for (int i = 0; i + 1 < wLength; )
                {
                    // The start code is truncated to ushort, and codes computed from it are cast
                    // to ushort again, so they wrap at 65536.
                    num = (ushort)w.GetElementAsNumber(i);
                    array = w[i + 1] as PdfCosArray;

                    index = wList.Count;

                    // look backwards - in the reverse order (optimization)
                    for (iw0 = wList.Count - 3; iw0 >= 0; iw0 = iw0 - 3)
                    {
                        // Scans triples from the end and stops at the first whose start is at most
                        // num; new triples go right after it. An equal start therefore lands after
                        // the existing triple.
                        if (num >= wList[iw0])
                        {
                            break;
                        }

                        index = iw0;
                    }

                    if (array != null)
                    {
                        int arrayLength = array.Length;
                        for (w2 = 0; w2 < arrayLength; ++w2)
                        {
                            w1 = (int)array.GetElementAsNumber(w2);
                            wList.Insert(index++, (int)(ushort)(num + w2));
                            wList.Insert(index++, (int)(ushort)(num + w2));
                            wList.Insert(index++, w1);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A trailing range with fewer than three elements ends the parse.
                        if (i + 2 >= wLength)
                        {
                            break;
                        }

                        w0 = (int)w.GetElementAsNumber(i + 1);
                        w1 = (int)w.GetElementAsNumber(i + 2);
                        wList.Insert(index++, num);
                        wList.Insert(index++, w0);
                        wList.Insert(index++, w1);
                        i += 3;
                    }
                }

                if (wList.Count > 0)
                {
                    // A zero triple is prepended unless the first range starts at 0.
                    if (wList[0] != 0)
                    {
                        wList.InsertRange(0, new int[3]);
                    }
                }

                wArray = wList.ToArray();
                expireReservation.TestContext = wArray;
            }

            PdfCosArray w2Array = dataAvailable[PdfNames.W2] as PdfCosArray;

            // Same scheme as W, but with five values per entry: first, last, vertical width, vx,
            // vy. The array form reads groups of three numbers and ignores a leftover one or two.
            // For example, [120 [-1000 250 772]] gives (120,120,-1000,250,772).
            if (w2Array != null)
            {
                int w2Length;

                int startRange, w0, wy, vx, vy;
                int operatorCode;
                PdfCosArray array = null;

                int[] wArray;
                List<int> wyList = new List<int>();

                int index = 0;
                int iw0;

                int len = 5;

                int w2array2Length = w2Array.Length;

                for (int i = 0; i + 1 < w2array2Length; )
                {
                    startRange = (ushort)w2Array.GetElementAsNumber(i);
                    array = w2Array[i + 1] as PdfCosArray;

                    index = wyList.Count;

                    // look backwards - in the reverse order (optimization)
                    for (iw0 = wyList.Count - (len * 1); iw0 >= 0; iw0 = iw0 - (len * 1))
                    {
                        if (startRange >= wyList[iw0])
                        {
                            break;
                        }

                        index = iw0;
                    }

                    if (array != null)
                    {
                        w2Length = array.Length / 3;
                        int arrayLength = w2Length;

                        for (operatorCode = 0; operatorCode < arrayLength; ++operatorCode)
                        {
                            wy = (int)array.GetElementAsNumber(3 * (operatorCode));
                            vx = (int)array.GetElementAsNumber(3 * (operatorCode) + 1);
                            vy = (int)array.GetElementAsNumber(3 * (operatorCode) + 2);
                            wyList.Insert(index++, (int)(ushort)(startRange + operatorCode));
                            wyList.Insert(index++, (int)(ushort)(startRange + operatorCode));
                            wyList.Insert(index++, wy);
                            wyList.Insert(index++, vx);
                            wyList.Insert(index++, vy);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A trailing range with fewer than five elements ends the parse.
                        if (i + 4 >= w2array2Length)
                        {
                            break;
                        }

                        w0 = (int)w2Array.GetElementAsNumber(i + 1);
                        wy = (int)w2Array.GetElementAsNumber(i + 2);
                        vx = (int)w2Array.GetElementAsNumber(i + 3);
                        vy = (int)w2Array.GetElementAsNumber(i + 4);

                        wyList.Insert(index++, startRange);
                        wyList.Insert(index++, w0);
                        wyList.Insert(index++, wy);
                        wyList.Insert(index++, vx);
                        wyList.Insert(index++, vy);

                        i += len;
                    }
                }

                if (wyList.Count > 0)
                {
                    // Five zeros are prepended unless the first range starts at 0.
                    if (wyList[0] != 0)
                    {
                        wyList.InsertRange(0, new int[5]);
                    }
                }

                wArray = wyList.ToArray();

                expireReservation.RegisterDisk = wArray;
            }

            return expireReservation;
        }

        internal static ServerToken BuildLine(PdfCosDictionary dataAvailable)
        {
            // A Type3 program is created with no stream, the subtype "Type3" and an empty name,
            // and the result is cast to DockingPaneAttribute.
            string baseFont = dataAvailable.GetKeyValueAsString(PdfNames.BaseFont);
            ServerToken token = new ServerToken();
            token.QuoteGroup = AddinList.ExitToolbox(null, "Type3", "", 0, false, false, false);
            DockingPaneAttribute type3AsPluginResolver = token.QuoteGroup.ExtractDisk as DockingPaneAttribute;

            // FontMatrix
            PdfCosArray fontMatrix = dataAvailable[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                // Only a six-entry FontMatrix is applied; otherwise ExtractTeltanex keeps the
                // value it already had.
                switch (fontMatrix.Length)
                {
                    case 6:
                        double[] tempMatrix = DeviceService.InsertForm(fontMatrix);
                        type3AsPluginResolver.ExtractTeltanex = new PdfMatrix(tempMatrix[0], tempMatrix[1], tempMatrix[2], tempMatrix[3], tempMatrix[4], tempMatrix[5]);
                        break;
                }
            }

            // FontBBox
            PdfCosArray fontBBox = dataAvailable[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBox != null)
            {
                // Assigned only when the array has six entries; otherwise GenerateAssistant keeps
                // its existing value.
                if (fontBBox.Length == 6)
                {
                    type3AsPluginResolver.GenerateAssistant = DeviceService.InsertForm(fontBBox);
                }
            }

            // The first four bounding-box values are replaced by the rectangle transformed through
            // the font matrix.
            type3AsPluginResolver.GenerateAssistant = type3AsPluginResolver.ExtractTeltanex.TransformRectangle(type3AsPluginResolver.GenerateAssistant[0], type3AsPluginResolver.GenerateAssistant[1], type3AsPluginResolver.GenerateAssistant[2], type3AsPluginResolver.GenerateAssistant[3]);

            CleanAspect(token, dataAvailable);
            // Widths in glyph space are scaled to thousandths: with M11 0.001 the scale is 1, so
            // the numbers in Widths are used unchanged.
            FreeAssistant(token, dataAvailable, type3AsPluginResolver.ExtractTeltanex.M11 * 1000d);

            PdfCosDictionary charProcs = dataAvailable[PdfNames.CharProcs] as PdfCosDictionary;
            if (charProcs != null)
            {
                // The CharProcs dictionary is handed to the Type3 program.
                type3AsPluginResolver.NavigateWindow(charProcs);
            }

            return token;
        }
    }
}
