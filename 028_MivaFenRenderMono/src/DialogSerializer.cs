/*
 * Turns PDF font dictionaries into MenuSet records for rendering. Simple fonts go through
 * JoinNode, Type0 fonts through ReduceCondition and TestServer, and fonts described by CharProcs,
 * FontMatrix and FontBBox (PDF Type3) through NavigatePlugin. Each path first loads a font program
 * into ConnectTextFile, either from an embedded FontFile stream, from a substitution stream in
 * PdfFontSubstitution, or by name through QueueService.UnregisterPane. It then builds the
 * code-to-glyph table and code maps in SplitOutline or TestServer, and the width tables in
 * DisableToolbar or from W and W2. Substitute programs are cached in the substitution object's
 * RemoveNode dictionary, so MenuSets built later share one ConnectTextFile.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Rendering;
using MivaFen.Services;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;

namespace MivaFen.Render.Mono
{
    /// <summary>
    /// Holds no state of its own: every member is static, and all results live in the MenuSet being
    /// filled and in the PdfFontSubstitution passed in.
    /// </summary>
    internal class DialogSerializer
    {
        /// <summary>
        /// Builds a MenuSet for a simple font dictionary, or returns null when no font program
        /// could be loaded. With a FontDescriptor, the font goes through RemoveNode, which reads
        /// the metrics and looks up embedded or substitute programs. Without one, the font is
        /// loaded by name alone.
        /// </summary>
        internal static MenuSet JoinNode(PdfCosDictionary fontMap, PdfFontSubstitution namesMap)
        {
            string baseFont = fontMap.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = fontMap.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when Encoding is a name or is absent, that is, when there is no encoding
            // dictionary to merge with the font's built-in encoding.
            bool encodingIsBuiltIn = fontMap[PdfNames.Encoding] as PdfCosDictionary == null;

            MenuSet fontMapData = new MenuSet();

            PdfCosDictionary fontDescriptor = fontMap[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                RemoveNode(fontMapData, fontDescriptor, baseFont, subType, false, namesMap);
            }
            else
            {

                // Symbol is forced onto its built-in encoding even when the dictionary carries an
                // Encoding dictionary.
                if (baseFont == "Symbol")
                {
                    encodingIsBuiltIn = true;
                }

                PrintStream(fontMapData, baseFont, false, encodingIsBuiltIn);
            }

            // If nothing was loaded there is no glyph data to map, so the caller gets null rather
            // than a half-filled record.
            if (fontMapData.ConnectTextFile.DisableToolbar == null)
            {
                return null;
            }
            else
            {
                // SplitOutline must run first: it stores the final glyph-name array on the loaded
                // program, and DisableToolbar reads that array when the dictionary has no Widths.
                SplitOutline(fontMapData, fontMap);
                DisableToolbar(fontMapData, fontMap);

                return fontMapData;
            }
        }

        /// <summary>
        /// Only the first DescendantFonts entry is used, and only when it is a CIDFontType0 or
        /// CIDFontType2 dictionary. Any other shape returns null. The parent's Encoding and
        /// ToUnicode are handed on to TestServer.
        /// </summary>
        internal static MenuSet ReduceCondition(PdfCosDictionary fontMap, PdfFontSubstitution namesMap)
        {
            PdfCosArray descendantFonts = fontMap[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0) return null;

            PdfCosDictionary cidFont = descendantFonts[0] as PdfCosDictionary;

            if (cidFont == null) return null;

            string cidFontSubType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if (cidFontSubType != "CIDFontType0" && cidFontSubType != "CIDFontType2") return null;

            PdfCosObject encoding = fontMap[PdfNames.Encoding];

            PdfCosStream toUnicode = fontMap[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = fontMap.GetKeyValueAsString(PdfNames.BaseFont, "");
            string descBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");

            // The parent's BaseFont is written into the descendant dictionary itself. TestServer
            // reads BaseFont from the descendant, so substitutes are then looked up under the name
            // the Type0 font declares.
            if (baseFont != descBaseFont)
            {
                cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return TestServer(cidFont, encoding, toUnicode, namesMap);
        }

        /// <summary>
        /// Copies descriptor metrics into fontMap and loads its program into ConnectTextFile.
        /// pathPosition is the BaseFont, filterDisposed the Subtype, previousOutput is true for
        /// Type0 descendants, and fontHeader is the optional substitution table. Lookup order is a
        /// "Regular" mapping, then "&lt;BaseFont&gt;-Regular", then the embedded stream, then a
        /// mapping named exactly BaseFont, then "Identity-H", then loading by name.
        /// </summary>
        private static void RemoveNode(MenuSet fontMap, PdfCosDictionary namesMap, string pathPosition, string filterDisposed, bool previousOutput, PdfFontSubstitution fontHeader)
        {
            string orderApply = pathPosition;

            // An empty BaseFont falls back to the descriptor's FontName for loading. The
            // substitution keys below still use pathPosition, so with an empty BaseFont they
            // become "-Regular" and "".
            if (orderApply == "")
            {
                orderApply = namesMap.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Missing descriptor entries default to 0. Flags is truncated to int so its bits can
            // be tested; SplitOutline tests the value 4, the Symbolic flag.
            fontMap.RebuildOutline = (int)namesMap.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
            fontMap.SortOutline = namesMap.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            fontMap.DetachPage = namesMap.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            fontMap.DisablePath = namesMap.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            fontMap.RegisterProject = namesMap.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            fontMap.RebuildProject = namesMap.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            fontMap.CloneBuilder = namesMap.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);

            PdfCosStream fontType1 = namesMap[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontType2 = namesMap[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontType3 = namesMap[PdfNames.FontFile3] as PdfCosStream;

            // FontFile takes precedence over FontFile2, which takes precedence over FontFile3.
            // CheckMenuItem first records whether any embedded program exists; the branches below
            // then set it to whether the loaded program came from the document.
            PdfCosStream fontStream = fontType1 != null ? fontType1 : fontType2 != null ? fontType2 : fontType3;

            fontMap.CheckMenuItem = fontStream != null;

            // A "Regular" mapping overrides everything, even an embedded program. The first font
            // needing a key loads it and stores its own MenuSet under that key. Later fonts copy
            // only its ConnectTextFile, so each substitute program is parsed once and shared.
            if (fontHeader != null && fontHeader.Mappings.ContainsKey("Regular"))
            {
                if (!fontHeader.RemoveNode.ContainsKey("Regular"))
                {
                    bool done = JoinBuilder(fontMap, orderApply, filterDisposed, fontHeader.Mappings["Regular"], false, previousOutput);
                    fontHeader.RemoveNode["Regular"] = fontMap;
                }

                fontMap.ConnectTextFile = fontHeader.RemoveNode["Regular"].ConnectTextFile;
                // Substitutes are never marked as embedded. SplitOutline and TestServer therefore
                // choose standard encodings and UCS2 maps for them, as for any non-embedded font.
                fontMap.CheckMenuItem = false;
            }
            else if (fontHeader != null && fontHeader.Mappings.ContainsKey(pathPosition + "-Regular"))
            {
                if (!fontHeader.RemoveNode.ContainsKey(pathPosition + "-Regular"))
                {
                    bool done = JoinBuilder(fontMap, orderApply, filterDisposed, fontHeader.Mappings[pathPosition + "-Regular"], false, previousOutput);
                    fontHeader.RemoveNode[pathPosition + "-Regular"] = fontMap;
                }

                fontMap.ConnectTextFile = fontHeader.RemoveNode[pathPosition + "-Regular"].ConnectTextFile;
                fontMap.CheckMenuItem = false;
            }
            else if (fontStream != null)
            {
                // The stream overload marks the result as embedded and may replace the subtype
                // with the stream's own Subtype entry.
                bool done = JoinBuilder(fontMap, orderApply, filterDisposed, fontStream, previousOutput);
            }
            else if (fontHeader != null && fontHeader.Mappings.ContainsKey(pathPosition))
            {
                if (!fontHeader.RemoveNode.ContainsKey(pathPosition))
                {
                    bool done = JoinBuilder(fontMap, orderApply, filterDisposed, fontHeader.Mappings[pathPosition], false, previousOutput);
                    fontHeader.RemoveNode[pathPosition] = fontMap;
                }

                fontMap.ConnectTextFile = fontHeader.RemoveNode[pathPosition].ConnectTextFile;
                fontMap.CheckMenuItem = false;
            }
            else if (fontHeader != null && fontHeader.Mappings.ContainsKey("Identity-H"))
            {
                if (!fontHeader.RemoveNode.ContainsKey("Identity-H"))
                {
                    bool done = JoinBuilder(fontMap, orderApply, filterDisposed, fontHeader.Mappings["Identity-H"], false, previousOutput);
                    fontHeader.RemoveNode["Identity-H"] = fontMap;
                }

                fontMap.ConnectTextFile = fontHeader.RemoveNode["Identity-H"].ConnectTextFile;
                fontMap.CheckMenuItem = false;
            }
            else if (!previousOutput
				&&  AssistantSettings.DisposeMemory(orderApply)
				&&  filterDisposed != "Type0" 
				)
            {
                // This name-only load is reached only for a simple font that is neither Type0 nor
                // a descendant and whose name AssistantSettings.DisposeMemory accepts. Everything
                // else goes through ShowQueue, which forwards the subtype and the descendant flag.
                PrintStream(fontMap, pathPosition, true, false);
            }
            else
            {
                ShowQueue(fontMap, pathPosition, filterDisposed, true, previousOutput);
            }

            // The second if is the body of the first. For a simple font whose load still produced
            // nothing, the generic "Regular" program is loaded as a last resort; descendants of
            // Type0 fonts get no such fallback.
            if (fontMap.ConnectTextFile == null|| fontMap.ConnectTextFile.DisableToolbar == null)
			if (!previousOutput)
			{
				PrintStream(fontMap, "Regular", false, false);
			}
        }

        /// <summary>
        /// Loads a program by name with no data stream. filterDisposed is forwarded as the last
        /// argument of UnregisterPane, and JoinNode passes encodingIsBuiltIn here.
        /// </summary>
        private static void PrintStream(MenuSet fontMap, string namesMap, bool pathPosition, bool filterDisposed)
        {
            fontMap.CheckMenuItem = false;
            fontMap.ConnectTextFile = QueueService.UnregisterPane(null, "", namesMap, 0, true, false, filterDisposed);

            // Only when a program was produced does its RegisterDirectory value replace the Flags
            // read from the descriptor.
            if (fontMap.ConnectTextFile.DisableToolbar != null)
            {
                fontMap.RebuildOutline = fontMap.ConnectTextFile.DisableToolbar.RegisterDirectory;
            }
        }

        /// <summary>
        /// Like PrintStream, but passes the subtype and the descendant flag instead of an encoding
        /// flag, and leaves the descriptor Flags untouched.
        /// </summary>
        private static void ShowQueue(MenuSet fontMap, string namesMap, string pathPosition, bool filterDisposed, bool previousOutput)
        {
            fontMap.CheckMenuItem = false;
            fontMap.ConnectTextFile = QueueService.UnregisterPane(null, pathPosition, namesMap, 0, true, previousOutput, false);
        }

        /// <summary>
        /// Handles embedded FontFile streams. The stream's Subtype, when present, replaces
        /// pathPosition; otherwise pathPosition is kept. The decoded data is then loaded with the
        /// embedded flag set.
        /// </summary>
        private static bool JoinBuilder(MenuSet fontMap, string namesMap, string pathPosition, PdfCosStream filterDisposed, bool previousOutput)
        {
            pathPosition = filterDisposed.GetKeyValueAsString(PdfNames.Subtype, pathPosition);
            Stream stream = filterDisposed.DecodedStream;

            return JoinBuilder(fontMap, namesMap, pathPosition, stream, true, previousOutput);
        }

        /// <summary>
        /// previousOutput is the value stored in CheckMenuItem, and fontHeader is the descendant
        /// flag passed to UnregisterPane. The stream Position is saved and restored around the
        /// load, so a substitution stream shared through Mappings starts at the same offset on
        /// every read.
        /// </summary>
        private static bool JoinBuilder(MenuSet fontMap, string namesMap, string pathPosition, Stream filterDisposed, bool previousOutput, bool fontHeader)
        {
            long pathRunBackground = filterDisposed.Position;
            fontMap.CheckMenuItem = previousOutput;
            fontMap.ConnectTextFile = QueueService.UnregisterPane(filterDisposed, pathPosition, namesMap, 0, true, fontHeader, false);
            filterDisposed.Position = pathRunBackground;

            return fontMap.ConnectTextFile != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table for a simple font. It picks a cmap subtable and
        /// fixes a glyph name per code from the Encoding entry. It then turns codes into glyph ids,
        /// by name or through the cmap, depending on the Subtype and the program's AttachPane kind.
        /// ConnectTextFile.DisableToolbar must be non-null; JoinNode checks this before calling.
        /// </summary>
        private static void SplitOutline(MenuSet fontMap, PdfCosDictionary namesMap)
        {
            DatabaseCollection queueWebSkin = fontMap.ConnectTextFile.DisableToolbar;

            int index = 0;
            // Bit value 4 of the descriptor Flags is the PDF Symbolic flag.
            bool forceOutline = (fontMap.RebuildOutline & 4) == 4;

            OtfEncodingRecordTable file = null;

            // The first subtable is the default; the loop below may replace it.
            if (queueWebSkin.ExtractDevice != null)
            if (queueWebSkin.ExtractDevice.Length != 0)
            {
                file = queueWebSkin.ExtractDevice[0];
            }

            WindowHelper encType = queueWebSkin.AttachPane;

            // Every record is examined and the last match wins; continue only skips the later
            // tests for the same record. For the WindowHelper.namesMap kind, a platform 7 or (3,1)
            // record is taken. For kind 0, a (1,0) or (3,1) record is taken, and (3,0) only for
            // symbolic fonts. Example: with kind 0 and records (3,1) then (1,0), the loop ends
            // with (1,0).
            if (queueWebSkin.ExtractDevice != null)
            {
                for (index = 0; index < queueWebSkin.ExtractDevice.Length; index++)
                {
                    OtfEncodingRecordTable encodingToSave = queueWebSkin.ExtractDevice[index];

                    if (encType == WindowHelper.namesMap)
                    {
                        if (encodingToSave.PlatformID == 7)
                        {
                            file = encodingToSave;
                        }
                        else if (encodingToSave.PlatformID == 3)
                        if (encodingToSave.EncodingID == 1) 
                        {
                            file = encodingToSave;
                        }
                    }
                    else if (encType == 0)
                    {
                        if (encodingToSave.PlatformID == 1)
                        if (encodingToSave.EncodingID == 0) 
                        {
                            file = encodingToSave;
                            continue;
                        }

                        if (encodingToSave.PlatformID == 3) 
                        if (encodingToSave.EncodingID == 1) 
                        {
                            file = encodingToSave;
                            continue;
                        }

                        if (forceOutline && encodingToSave.PlatformID == 3)
                        if (encodingToSave.EncodingID == 0)
                        {
                            file = encodingToSave;
                        }
                    }
                }
            }

            if (file != null)
            {
                queueWebSkin.ReplaceDeployment = file;
            }

            // glyphNames starts as 256 nulls and stays so when no branch below assigns a table.
            // Null entries keep their default glyph id later.
            int charCode = 0;
            ushort[] GIDs = new ushort[256];
            string[] glyphNames = new string[256];

            PdfCosName encodingName = namesMap[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {
                // A named encoding's table comes from ActivatorFactory.SplitOutline; its length
                // bounds the Differences writes below.
                glyphNames = ActivatorFactory.SplitOutline(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encoding = namesMap[PdfNames.Encoding] as PdfCosDictionary;

                if (encoding != null)
                {
                    PdfCosName baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncodingName != null)
                    {
                        glyphNames = ActivatorFactory.SplitOutline(baseEncodingName.Value);
                    }

                    else if (!fontMap.CheckMenuItem && !forceOutline)
                    {
                        // StandardEncoding is the base only for non-embedded, non-symbolic fonts.
                        // Otherwise Differences are laid over all-null names, and unlisted codes
                        // keep the program's own code lookup.
                        glyphNames = ActivatorFactory.SplitOutline("StandardEncoding");
                    }

                    // Apply differences...

                    PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

                    // Differences is a run of numbers and names: a number sets the current code,
                    // and each following name is stored there before the code advances. Example:
                    // [32 /space /exclam 65 /A] fills codes 32, 33 and 65. A name one character
                    // long is ignored.
                    if (differences != null)
                    {
                        for (index = 0; index < differences.Length; index++)
                        {
                            PdfCosNumber index1 = differences[index] as PdfCosNumber;

                            if (index1 != null)
                            {
                                // charCode starts at 0, so names that appear before any number are
                                // placed from code 0 upward.
                                charCode = (int)index1.Value;
                            }

                            PdfCosName glyphName = differences[index] as PdfCosName;

                            if (glyphName != null && charCode >= 0 && charCode < glyphNames.Length)
                            {
                                // Remove the leading "/"...

                                if (glyphName.Value.Length > 1)
                                {
                                    glyphNames[charCode++] = glyphName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In the case of symbolic fonts, get the correct GlyphNames array and override any BaseEncoding array...

                    if (fontMap.CheckMenuItem && fontMap.ConnectTextFile.DisableToolbar.AttachPane == WindowHelper.namesMap)
                    {
                        // An embedded program of the WindowHelper.namesMap kind supplies its own
                        // glyph-name array.
                        glyphNames = (fontMap.ConnectTextFile.DisableToolbar as VectorScope).DeployAddin;
                    }
                    else if (!fontMap.CheckMenuItem && !forceOutline)
                    {
                        glyphNames = ActivatorFactory.SplitOutline("StandardEncoding");
                    }
                    else if (fontMap.ConnectTextFile.DisableToolbar.BuildPartition == "TYPE1C")
                    {
                        // Otherwise the program's BuildPartition chooses a fixed table: "TYPE1C"
                        // gives the ZapfDingbats names and "Type1" the Symbol names. Any other
                        // value leaves the nulls.
                        glyphNames = ActivatorFactory.SplitOutline("ZapfDingbats");
                    }
                    else if (fontMap.ConnectTextFile.DisableToolbar.BuildPartition == "Type1")
                    {
                        glyphNames = ActivatorFactory.SplitOutline("Symbol");
                    }
                }
            }

            // The same array reference is stored here and again at the end, after missing names
            // are filled in.
            queueWebSkin.DeployAddin = glyphNames;

            // By default, each code's glyph id is ClearBookmark(code). The branches below
            // overwrite only entries that have a glyph name.
            for (index = 0; index < 256; index++)
            {
                GIDs[index] = (ushort)queueWebSkin.ClearBookmark(index);
            }

            WindowHelper activeEncoding = encType;

            string subType = namesMap.GetKeyValueAsString(PdfNames.Subtype, "");

            // Type1 and TrueType use name lookup, unless the program is a FileInvoker (which
            // supplies its OrderPath) or a SymbolManager (WindowHelper.fontMap).
            // WindowHelper.fontMap has no branch below, so it keeps the ClearBookmark defaults.
            // Type0 uses name lookup only for AssistantSettings or ContextToken programs. Other
            // subtypes keep AttachPane.
            switch (subType)
            {
                case "Type1":

                    activeEncoding = WindowHelper.namesMap;

                    if (queueWebSkin is FileInvoker)
                    {
                        activeEncoding = (queueWebSkin as FileInvoker).OrderPath;
                    }

                    if (queueWebSkin is SymbolManager)
                    {
                        activeEncoding = WindowHelper.fontMap;
                    }

                    break;

                case "TrueType":

                    activeEncoding = WindowHelper.namesMap;

                    if (queueWebSkin is FileInvoker)
                    {
                        activeEncoding = (queueWebSkin as FileInvoker).OrderPath;
                    }

                    if (queueWebSkin is SymbolManager)
                    {
                        activeEncoding = WindowHelper.fontMap;
                    }

                    break;

                case "Type0":
					
                    if (queueWebSkin is AssistantSettings || queueWebSkin is ContextToken)
                    {
                        activeEncoding = WindowHelper.namesMap;
                    }
                    else if (queueWebSkin is FileInvoker)
                    {
                        activeEncoding = (queueWebSkin as FileInvoker).OrderPath;
                    }
                    else
                    {
                        activeEncoding = WindowHelper.fontMap;
                    }

                    break;

                case "CIDFontType0":

                    activeEncoding = WindowHelper.namesMap;
                    break;

                case "CIDFontType2":

                    activeEncoding = WindowHelper.fontMap;
                    break;
            }

            // In by-name mode, every named code is looked up with OrderOptions, replacing the
            // default.
            if (activeEncoding == WindowHelper.namesMap)
            {
                for (index = 0; index < 256; index++)
                {
                    if (glyphNames[index] != null)
                    {
                        GIDs[index] = (ushort)queueWebSkin.OrderOptions(glyphNames[index]);
                    }
                }
            }
            else if (activeEncoding == 0)
            {
                // A Windows (platform 3) subtable maps each name to Unicode through the Adobe
                // glyph list and then through ClearBookmark; an unknown name gives glyph 0.
                // Example: "A" gives 0x41, which goes through ClearBookmark(65). Symbolic fonts
                // skip this branch.
                if (!forceOutline && queueWebSkin.ReplaceDeployment != null && queueWebSkin.ReplaceDeployment.PlatformID == 3)
                {
                    // Microsoft encoding...

                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            int unicodeIndex = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);

                            if (unicodeIndex == 0)
                            {
                                GIDs[index] = 0;
                            }
                            else
                            {
                                GIDs[index] = (ushort)queueWebSkin.ClearBookmark(unicodeIndex);
                            }
                        }
                    }
                }
                else if (!forceOutline && queueWebSkin.ReplaceDeployment != null && queueWebSkin.ReplaceDeployment.PlatformID == 1)
                {
                    // Mac encoding...

                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            // For a Mac (platform 1) subtable, the name's position in
                            // ActivatorFactory.pathPosition is used as the code. A position of 0,
                            // or -1 when the name is not found, falls back to name lookup.
                            charCode = Array.IndexOf<string>(ActivatorFactory.pathPosition, glyphNames[index]);

                            if (charCode <= 0)
                            {
                                GIDs[index] = (ushort)queueWebSkin.OrderOptions(glyphNames[index]);
                            }
                            else
                            {
                                GIDs[index] = (ushort)queueWebSkin.ClearBookmark(charCode);
                            }
                        }
                    }
                }
                else if (queueWebSkin.ReplaceDeployment == null || queueWebSkin.ReplaceDeployment.Encoding != PdfFontEncoding.MicrosoftSymbol)
                {
                    // Other subtables, except Microsoft Symbol, try name lookup first and fall
                    // back to ClearBookmark(code) when it yields 0. With a Microsoft Symbol
                    // subtable, the first-pass defaults stand.
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            GIDs[index] = (ushort)queueWebSkin.OrderOptions(glyphNames[index]);

                            if (GIDs[index] == 0)
                            {
                                GIDs[index] = (ushort)queueWebSkin.ClearBookmark(index);
                            }
                        }
                    }
                }
            }

            // Codes that reach a real glyph but have no name get one: from the program's
            // DeployAddin if it holds one, otherwise from the ActivatorFactory.previousOutput
            // table.
            for (index = 0; index < 256; index++)
            {
                if (GIDs[index] != 0 && glyphNames[index] == null)
                {
                    if (queueWebSkin.DeployAddin != null && queueWebSkin.DeployAddin[index] != null)
                    {
                        glyphNames[index] = queueWebSkin.DeployAddin[index];
                    }
                    else
                    {
                        glyphNames[index] = ActivatorFactory.previousOutput[index];
                    }
                }
            }

            queueWebSkin.DeployAddin = glyphNames;

            // ToggleCommand is indexed by the one-byte character code.
            fontMap.ToggleCommand = GIDs;

            // A simple font gets BuilderLoader.RebuildOutline(true, 1), whereas TestServer uses
            // (true, 2) for Identity-H. A named Encoding is recorded on the result.
            fontMap.ViewEditor = BuilderLoader.RebuildOutline(true, 1);

            if (encodingName != null)
            {
                fontMap.ViewEditor.SplitOutline = encodingName.Value;
            }
        }

        /// <summary>
        /// A scale of 1.0 suits Widths that are already in thousandths of text space;
        /// NavigatePlugin passes a scale derived from the font matrix instead.
        /// </summary>
        private static void DisableToolbar(MenuSet fontMap, PdfCosDictionary namesMap)
        {
            DisableToolbar(fontMap, namesMap, 1.0);
        }

        /// <summary>
        /// The third slot of ShowMenuItem receives the descriptor MissingWidth, truncated to
        /// ushort. With Widths, FindContext becomes triples (code, code, width × pathPosition) over
        /// FirstChar..LastChar. Without Widths, a default range {0, 65535, 1000} is set and widths
        /// come from AssistantSettings.OrderVector.
        /// </summary>
        private static void DisableToolbar(MenuSet fontMap, PdfCosDictionary namesMap, double pathPosition)
        {
            fontMap.ShowMenuItem[2] = (ushort)fontMap.CloneBuilder;

            PdfCosArray widths = namesMap[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)namesMap.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)namesMap.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A negative, over-255 or reversed range collapses to a single entry for code 0,
                // which takes the first Widths value.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0; // Just invalidate the widths array...
                }

                int index = 0;
                fontMap.FindContext = new int[3 * (lastChar - firstChar + 1)];

                int count = (lastChar - firstChar + 1);

                // A Widths array shorter than the range fills only its start, and the rest of
                // FindContext stays zero. Example: FirstChar 32, LastChar 34, Widths [250 333]
                // gives (32,32,250), (33,33,333), (0,0,0).
                if (count > widths.Length) 
                {
                    count = widths.Length;
                }

                for (int i = 0; i < count; i++)
                {
                    // Widths are truncated to int after scaling.
                    index = (int)(widths.GetElementAsNumber(i) * pathPosition);

                    fontMap.FindContext[3 * i] = i + firstChar;
                    fontMap.FindContext[3 * i + 1] = i + firstChar;
                    fontMap.FindContext[3 * i + 2] = index;
                }
            }
            else
            {
                fontMap.ShowMenuItem = new int[] { 0, 65535, 1000 };

                // Reset the widths...

                string baseFont = namesMap.GetKeyValueAsString(PdfNames.BaseFont, "");

				// With no BaseFont, the widths OrderVector returns for ZapfDingbats are used.
				if (baseFont == "")
				{
					baseFont = "ZapfDingbats";
				}

                // This relies on SplitOutline having already stored glyph names on the program.
                fontMap.FindContext = AssistantSettings.OrderVector(baseFont, fontMap.ConnectTextFile.DisableToolbar.DeployAddin);
            }
        }

        /// <summary>
        /// Builds a MenuSet for a CIDFontType0 or CIDFontType2 dictionary, using the parent's
        /// Encoding (namesMap) and the substitution table (filterDisposed). Returns null when there
        /// is no FontDescriptor or no program loads.
        /// </summary>
        private static MenuSet TestServer(PdfCosDictionary fontMap, PdfCosObject namesMap, PdfCosStream pathPosition, PdfFontSubstitution filterDisposed)
        {
            MenuSet fontMapData = new MenuSet();

            PdfCosDictionary fontDescriptor = fontMap[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null) return null;

            string orderFromBump = "";

            PdfCosDictionary cidSystemInfoDict = fontMap[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            // Example: Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which later
            // selects a UCS2 map for non-embedded fonts.
            if (cidSystemInfoDict != null)
            {
                string registry = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Ordering, "");

                orderFromBump = registry + "-" + ordering;
            }

            // Encoding is either a predefined CMap name or an embedded CMap stream. Identity-H and
            // Identity-V differ only in the first argument; any other name is loaded with
            // RebuildProject.
            PdfCosName encodingName = namesMap as PdfCosName;

            if (encodingName != null)
            {
                if (encodingName.Value == "Identity-H")
                {
                    fontMapData.ViewEditor = BuilderLoader.RebuildOutline(true, 2);
                }
                else if (encodingName.Value == "Identity-V")
                {
                    fontMapData.ViewEditor = BuilderLoader.RebuildOutline(false, 2);
                }
                else
                {
                    fontMapData.ViewEditor = BuilderLoader.RebuildProject(encodingName.Value);
                }
            }
            else if (namesMap is PdfCosStream)
            {
                // Some CMapName values make the code use a predefined map or the Identity-H map
                // instead of parsing the stream. Any other stream is parsed by
                // BuilderLoader.SortOutline.
                PdfCosName cmapName = (namesMap as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                if (cmapName != null)
                {
                    if (cmapName.Value == OutlineManager.ReduceCondition(40370))
                    {
                        fontMapData.ViewEditor = BuilderLoader.RebuildProject(OutlineManager.ReduceCondition(40389));
                    }
                    else if (cmapName.Value == OutlineManager.ReduceCondition(40410))
                    {
                        fontMapData.ViewEditor = BuilderLoader.RebuildOutline(true, 2);
                    }
                }

                if (fontMapData.ViewEditor == null)
                {
                    fontMapData.ViewEditor = BuilderLoader.SortOutline(namesMap as PdfCosStream);
                }
            }

            string subType = fontMap.GetKeyValueAsString(PdfNames.Subtype, "");

            // Passing true as the descendant flag means RemoveNode takes neither the "Regular"
            // fallback nor the name-only DisposeMemory path.
            RemoveNode(fontMapData, fontDescriptor, fontMap.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, filterDisposed);

            DatabaseCollection ccfMgr = fontMapData.ConnectTextFile.DisableToolbar;

            if (ccfMgr == null)
            {
                return null;
            }

            WindowHelper encType = ccfMgr.AttachPane;

            // CIDToGIDMap holds two big-endian bytes per CID. Example: bytes 00 05 at offset 14
            // map CID 7 to glyph 5. An odd trailing byte is ignored because the length is halved
            // with integer division.
            PdfCosStream cidToGIDMap = fontMap[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cidToGIDMap != null)
            {
                Stream decodedStream = cidToGIDMap.DecodedStream;

                fontMapData.ToggleCommand = new ushort[decodedStream.Length / 2];

                for (int index = 0; index < fontMapData.ToggleCommand.Length; index++)
                {
                    fontMapData.ToggleCommand[index] = (ushort)((decodedStream.ReadByte() << 8) + decodedStream.ReadByte());
                }
            }
            else
            if (!fontMapData.CheckMenuItem)
            {
                // Applies only to a non-embedded font with no CIDToGIDMap. UpdateStore runs on the
                // program, and a UCS2 map chosen by the Registry-Ordering string becomes
                // ResolvePlugin. An unlisted ordering leaves ResolvePlugin unset.
                ccfMgr.UpdateStore();
                
                switch (orderFromBump)
                {
                    case "Adobe-Japan1":

                        fontMapData.ResolvePlugin = BuilderLoader.RebuildProject("Adobe-Japan1-UCS2");
                        break;

                    case "Adobe-Japan2":

                        fontMapData.ResolvePlugin = BuilderLoader.RebuildProject("Adobe-Japan1-UCS2");
                        break;

                    case "Adobe-Korea1":

                        fontMapData.ResolvePlugin = BuilderLoader.RebuildProject("Adobe-Korea1-UCS2");
                        break;

                    case "Adobe-GB1":

                        fontMapData.ResolvePlugin = BuilderLoader.RebuildProject("Adobe-GB1-UCS2");
                        break;

                    case "Adobe-CNS1":

                        fontMapData.ResolvePlugin = BuilderLoader.RebuildProject("Adobe-CNS1-UCS2");
                        break;
                }
            }

            // ResolveStream takes the TestServer member of the code map chosen above.
            fontMapData.ResolveStream = fontMapData.ViewEditor.TestServer;

            // For program kinds 0 and WindowHelper.pathPosition, CIDToGIDMap is read again through
            // PdfNumberReader.ReadUShort, and that result replaces the table built above.
            if (encType == 0 || encType == WindowHelper.pathPosition)
            {
                PdfCosStream cidToGIDMap2 = fontMap[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGIDMap2 != null)
                {
                    var buffer = new byte[64];

                    PdfStream dataStream = cidToGIDMap2.DecodedStream;

                    fontMapData.ToggleCommand = new ushort[dataStream.Length / 2];

                    for (int index = 0; index < fontMapData.ToggleCommand.Length; index++)
                    {
                        fontMapData.ToggleCommand[index] = PdfNumberReader.ReadUShort(dataStream, buffer);
                    }
                }
                else 
                if (fontMapData.ConnectTextFile.TestServer)
                {
                    throw new NotImplementedException();
                }
            }

            // DW defaults to 1000 and is truncated to ushort. ShowMenuItem becomes one range
            // covering every two-byte CID with that width.
            ushort defaultWidth = (ushort)fontMap.GetKeyValueAsNumber(PdfNames.DW, 1000);

            fontMapData.ShowMenuItem = new int[] { 0, 65535, defaultWidth };

            // W holds either "c [w1 w2 ...]" for consecutive CIDs or "cfirst clast w". Both forms
            // become (first, last, width) triples kept sorted by first CID. Example: [1 [500 600]
            // 10 20 700] gives (1,1,500), (2,2,600), (10,20,700), and (0,0,0) is prepended.
            PdfCosArray widthsArray = fontMap[PdfNames.W] as PdfCosArray;

            if (widthsArray != null)
            {
                int charCode = 0, charWidth = 0, newCharCode = 0, limit = 0, i = 0;
                PdfCosArray widthArray = null;

                List<int> addBump = new List<int>();
                int runItem = 0;

                limit = widthsArray.Length;
                for (int index = 0; index < limit; index++)
                {
                    // The start CID is cast to ushort, so values wrap modulo 65536.
                    charCode = (ushort)widthsArray.GetElementAsNumber(index);

                    widthArray = widthsArray[index + 1] as PdfCosArray;

                    // Scan the CID list backwards to find the insert spot for this member...

                    runItem = addBump.Count;

                    // Walks backwards over triple starts until one is not greater than the new
                    // start. Example: with starts 10 and 30 and a new start of 20, the walk passes
                    // 30, stops at 10, and inserts the new entry between them.
                    for (i = addBump.Count - 3; i >= 0; i -= 3)
                    {
                        if (charCode >= addBump[i]) break;

                        runItem = i;
                    }

                    if (widthArray != null)
                    {
                        // This is the compact version...

                        for (int j = widthArray.Length, i1 = 0; i1 < j; i1++)
                        {
                            charWidth = (int)widthArray.GetElementAsNumber(i1);

                            addBump.Insert(runItem++, (ushort)(charCode + i1)); addBump.Insert(runItem++, (ushort)(charCode + i1)); addBump.Insert(runItem++, charWidth);
                        }

                        // Skips the inner array; the loop increment then moves on to the next
                        // start CID.
                        index += 1;
                    }
                    else
                    {
                        // The expanded version...

                        newCharCode = (int)widthsArray.GetElementAsNumber(index + 1);
                        charWidth = (int)widthsArray.GetElementAsNumber(index + 2);

                        addBump.Insert(runItem++, charCode); addBump.Insert(runItem++, newCharCode); addBump.Insert(runItem++, charWidth);

                        // Skips clast and w, which were consumed above.
                        index += 2;
                    }
                }

                // A (0,0,0) triple leads whenever the first range does not start at CID 0. An
                // empty W yields an empty array.
                if (addBump.Count > 0 && addBump[0] != 0)
                {
                    addBump.InsertRange(0, new int[] { 0, 0, 0 });
                }

                fontMapData.FindContext = addBump.ToArray();
            }

            // W2 carries vertical metrics in the same two forms, with three numbers (w1y, vx, vy)
            // per CID. Entries become 5-tuples (first, last, w1y, vx, vy), sorted the same way.
            // Example: [5 [-1000 500 880]] gives (5,5,-1000,500,880) after five leading zeros.
            PdfCosArray nativeWidths = fontMap[PdfNames.W2] as PdfCosArray;

            if (nativeWidths != null)
            {
                int charCode = 0, charWidthY = 0, originX = 0, originY = 0, newCharCode = 0, limit = 0, i = 0;
                PdfCosArray widthArray = null;

                List<int> addBump = new List<int>();
                int runItem = 0;

                limit = nativeWidths.Length;
                for (int index = 0; index < limit; index++)
                {
                    charCode = (ushort)nativeWidths.GetElementAsNumber(index);

                    widthArray = nativeWidths[index + 1] as PdfCosArray;

                    // Scan the CID list backwards to find the insert spot for this member...

                    runItem = addBump.Count;

                    for (i = addBump.Count - 5; i >= 0; i -= 5)
                    {
                        if (charCode >= addBump[i]) break;

                        runItem = i;
                    }

                    if (widthArray != null)
                    {
                        // This is the compact version...

                        for (int j = widthArray.Length / 3, i1 = 0; i1 < j; i1++)
                        {
                            // The inner array is read in groups of three, so trailing numbers that
                            // do not form a full group are ignored.
                            charWidthY = (int)widthArray.GetElementAsNumber(3 * i1);

                            originX = (int)widthArray.GetElementAsNumber(3 * i1 + 1);
                            originY = (int)widthArray.GetElementAsNumber(3 * i1 + 2);

                            addBump.Insert(runItem++, (ushort)(charCode + i1)); addBump.Insert(runItem++, (ushort)(charCode + i1)); addBump.Insert(runItem++, charWidthY);

                            addBump.Insert(runItem++, originX);
                            addBump.Insert(runItem++, originY);
                        }

                        index += 1;
                    }
                    else
                    {
                        // The expanded version...

                        newCharCode = (int)nativeWidths.GetElementAsNumber(index + 1);

                        charWidthY = (int)nativeWidths.GetElementAsNumber(index + 2);
                        originX = (int)nativeWidths.GetElementAsNumber(index + 3);
                        originY = (int)nativeWidths.GetElementAsNumber(index + 4);

                        addBump.Insert(runItem++, charCode); addBump.Insert(runItem++, newCharCode);

                        addBump.Insert(runItem++, charWidthY);
                        addBump.Insert(runItem++, originX);
                        addBump.Insert(runItem++, originY);

                        // Skips clast and the three metrics, which were consumed above.
                        index += 4;
                    }
                }

                // As with W, five zeros lead whenever the first range does not start at CID 0.
                if (addBump.Count > 0 && addBump[0] != 0)
                {
                    addBump.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }
                
                fontMapData.DisableBookmark = addBump.ToArray();
            }

            return fontMapData;
        }

        /// <summary>
        /// Obtains a program from UnregisterPane with the name "CFF" and no data stream, then
        /// copies FontMatrix and FontBBox onto it. It builds the encoding and width tables, and
        /// attaches CharProcs last.
        /// </summary>
        internal static MenuSet NavigatePlugin(PdfCosDictionary fontMap)
        {
            string baseFont = fontMap.GetKeyValueAsString(PdfNames.BaseFont, "");

            MenuSet fontMapData = new MenuSet();
            fontMapData.ConnectTextFile = QueueService.UnregisterPane(null, "CFF", "", 0, false, false, false);

            DriveEventArgs cffFont = fontMapData.ConnectTextFile.DisableToolbar as DriveEventArgs;

            PdfCosArray fontMatrix = fontMap[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                // Only a six-number matrix is applied. Other lengths leave RegisterDomain as
                // UnregisterPane set it.
                switch (fontMatrix.Length)
                {
                    case 6: double[] nums2 = DeviceQueue.ReduceCondition(fontMatrix);
                        cffFont.RegisterDomain = new PdfMatrix(nums2[0], nums2[1], nums2[2], nums2[3], nums2[4], nums2[5]);
                        break;
                }
            }

            PdfCosArray fontBBox = fontMap[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBox != null)
            {
                // Only a four-number box is taken. Other lengths leave UnregisterFile as
                // UnregisterPane set it.
                switch (fontBBox.Length)
                {
                    case 4: double[] nums = DeviceQueue.ReduceCondition(fontBBox);
                        cffFont.UnregisterFile = nums;
                        break;
                }
            }

            // Replaces the box with its image under the font matrix.
            cffFont.UnregisterFile = cffFont.RegisterDomain.TransformRectangle(cffFont.UnregisterFile[0], cffFont.UnregisterFile[1], cffFont.UnregisterFile[2], cffFont.UnregisterFile[3]);

            SplitOutline(fontMapData, fontMap);
            // Widths are scaled by M11 × 1000. Example: an M11 of 0.001 gives 1.0, so 500 stays
            // 500; an M11 of 0.01 gives 10, so a width of 50 becomes 500.
            DisableToolbar(fontMapData, fontMap, cffFont.RegisterDomain.M11 * 1000);

            PdfCosDictionary charProcs = fontMap[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                // Glyph procedures are attached only after the code and width tables are built.
                cffFont.GenerateContext(charProcs);
            }

            return fontMapData;
        }
    }
}
