/*
 * Builds QueueResolver records from PDF font dictionaries so that text in those fonts can be
 * drawn. ConnectPlugin handles fonts with their own descriptor or only a BaseFont name. Disable
 * handles composite fonts through their first descendant CID font. ViewSelection handles Type3
 * fonts. Descriptor-based paths copy metrics in ResolveSymbol and load a font program from an
 * embedded stream, a substitution mapping or a name lookup through DeviceStack.InsertActivity, and
 * simple fonts then get a code-to-glyph table from PublishFile and widths from ShowCommand. A
 * caller's PdfFontSubstitution is shared across calls: its ResolveSymbol dictionary keeps the
 * first resolver built for each mapping key, and later fonts reuse that resolver's CheckNode.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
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
    /// Static helpers only; it keeps no state of its own, so everything built here lives in the
    /// returned QueueResolver or in the caller's PdfFontSubstitution cache.
    /// </summary>
    internal class ContextQueue
    {
        /// <summary>
        /// Entry for a font dictionary that has a FontDescriptor or only a BaseFont name. With a
        /// descriptor the program comes from ResolveSymbol; without one, the BaseFont name alone
        /// goes to CheckLine. Returns null when no font program was produced; otherwise it returns
        /// the resolver after its glyph table and widths are filled.
        /// </summary>
        internal static QueueResolver ConnectPlugin(PdfCosDictionary keywordsToken, PdfFontSubstitution idInitialized)
        {
            string baseFont = keywordsToken.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = keywordsToken.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is absent or is not a dictionary (for example a plain name); this
            // value is only used when there is no descriptor.
            bool encodingCustomized = keywordsToken[PdfNames.Encoding] as PdfCosDictionary == null;

            QueueResolver keywordsPathControl = new QueueResolver();

            PdfCosDictionary descriptorDictionary = keywordsToken[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptorDictionary != null)
            {
                ResolveSymbol(keywordsPathControl, descriptorDictionary, baseFont, subtype, false, idInitialized);
            }
            else
            {
                // A ZapfDingbats font without a descriptor always gets the flag set, whatever its
                // Encoding entry holds.
                if (baseFont == "/ZapfDingbats")
                {
                    encodingCustomized = true;
                }

                // Name-only lookup; encodingCustomized ends up as the last argument of
                // InsertActivity.
                CheckLine(keywordsPathControl, baseFont, false, encodingCustomized);
            }

            // For these fonts ResolveSymbol already tries /CourierNew as a last resort, so null
            // here means that fallback or the descriptor-less lookup also produced no program.
            if (keywordsPathControl.CheckNode.PrintActivity == null)
            {
                return null;
            }

            // PublishFile must run before ShowCommand: it stores the glyph names in the program's
            // OpenPlugin, which ShowCommand reads when the dictionary has no Widths array.
            PublishFile(keywordsPathControl, keywordsToken);

            ShowCommand(keywordsPathControl, keywordsToken);

            return keywordsPathControl;
        }

        /// <summary>
        /// Entry for a composite font. Only the first DescendantFonts entry is used, and it must be
        /// a CIDFontType0 or CIDFontType2 dictionary; any other shape returns null.
        /// </summary>
        internal static QueueResolver Disable(PdfCosDictionary keywordsToken, PdfFontSubstitution idInitialized)
        {
            PdfCosArray descendantFonts = keywordsToken[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            PdfCosDictionary descendantFontDictionary = descendantFonts[0] as PdfCosDictionary;

            if (descendantFontDictionary == null)
            {
                return null;
            }

            string subtype = descendantFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype != "/CIDFontType0" && subtype != "/CIDFontType2")
            {
                return null;
            }

            PdfCosObject encoding = keywordsToken[PdfNames.Encoding];

            PdfCosStream toUnicode = keywordsToken[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = keywordsToken.GetKeyValueAsString(PdfNames.BaseFont, "");
            string baseFontCid = descendantFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            // The parent's BaseFont wins. When the descendant names a different font, the
            // descendant dictionary itself is rewritten in place, so PrintActivity and any later
            // reader see the parent's name.
            if (baseFont != baseFontCid)
            {
                descendantFontDictionary[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            // Encoding may be a CMap name or a CMap stream; PrintActivity handles both forms.
            return PrintActivity(descendantFontDictionary, encoding, toUnicode, idInitialized);
        }

        /// <summary>
        /// Copies descriptor metrics into the resolver and chooses where its font program comes
        /// from. With a substitution table the order is: forced default mapping, forced mapping for
        /// this name, embedded FontFile/FontFile2/FontFile3, plain mapping for this name, plain
        /// default mapping, standard-font lookup, then name lookup. nodeMap is false from
        /// ConnectPlugin and true from PrintActivity; when true it blocks the standard-font path
        /// and the closing /CourierNew fallback.
        /// </summary>
        private static void ResolveSymbol(QueueResolver keywordsToken, PdfCosDictionary idInitialized, string pathAvailable, string handler, bool nodeMap, PdfFontSubstitution wrapperAvailable)
        {
            string fontNameKey = pathAvailable;

            // An empty BaseFont falls back to the descriptor's FontName for loading, but mapping
            // keys and the CheckLine/GenerateServer calls still use the original pathAvailable
            // string.
            if (fontNameKey == "")
            {
                fontNameKey = idInitialized.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags is kept as an int because PublishFile tests its bits; every metric missing
            // from the descriptor becomes 0.
            keywordsToken.FormatMemory = (int) idInitialized.GetKeyValueAsNumber(PdfNames.Flags, 0);

            keywordsToken.EnableControl = idInitialized.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            keywordsToken.ResolveControl = idInitialized.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            keywordsToken.ConnectOptions = idInitialized.GetKeyValueAsNumber(PdfNames.Descent, 0);
            keywordsToken.QuoteMemory = idInitialized.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            keywordsToken.ClearBitmap = idInitialized.GetKeyValueAsNumber(PdfNames.XHeight, 0);

            keywordsToken.JoinRegistry = idInitialized.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream fontFile = idInitialized[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = idInitialized[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = idInitialized[PdfNames.FontFile3] as PdfCosStream;

            // When several embedded streams are present, FontFile is preferred over FontFile2, and
            // FontFile2 over FontFile3.
            PdfCosStream fontStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

            // CopyPane starts as "an embedded program exists"; each substitution branch resets it
            // to false, and the loader helpers set it again.
            keywordsToken.CopyPane = fontStream != null;

            if (wrapperAvailable != null)
            {
                // Keys with the ";forcesubstitution" suffix are checked before the embedded
                // stream, so a forced mapping overrides even an embedded program.
                if (wrapperAvailable.Mappings.ContainsKey("/Default;forcesubstitution"))
                {
                    // Only the first font to hit a key loads the mapped data; its resolver is
                    // stored, and later fonts copy its CheckNode, so one loaded program is shared
                    // by all of them.
                    if (!wrapperAvailable.ResolveSymbol.ContainsKey("/Default;forcesubstitution"))
                    {
                        // Mapping values go through the Stream overload, which sets CopyPane false
                        // and passes this call's nodeMap on to InsertActivity.
                        ExitAssembly(keywordsToken, fontNameKey, handler, wrapperAvailable.Mappings["/Default;forcesubstitution"], false, nodeMap);

                        wrapperAvailable.ResolveSymbol["/Default;forcesubstitution"] = keywordsToken;
                    }

                    // Runs on the first hit too, where the stored resolver is this one, so the
                    // copy is harmless there.
                    keywordsToken.CheckNode = wrapperAvailable.ResolveSymbol["/Default;forcesubstitution"].CheckNode;

                    // Substituted programs do not count as embedded; PublishFile chooses its
                    // default glyph names differently for them.
                    keywordsToken.CopyPane = false;
                }
                else if (wrapperAvailable.Mappings.ContainsKey(pathAvailable + ";forcesubstitution"))
                {
                    if (!wrapperAvailable.ResolveSymbol.ContainsKey(pathAvailable + ";forcesubstitution"))
                    {
                        bool resolveSymbol = ExitAssembly(keywordsToken, fontNameKey, handler, wrapperAvailable.Mappings[pathAvailable + ";forcesubstitution"], false, nodeMap);

                        wrapperAvailable.ResolveSymbol[pathAvailable + ";forcesubstitution"] = keywordsToken;
                    }

                    keywordsToken.CheckNode = wrapperAvailable.ResolveSymbol[pathAvailable + ";forcesubstitution"].CheckNode;

                    keywordsToken.CopyPane = false;
                }
                else if (fontStream != null)
                {
                    // Embedded program: the PdfCosStream overload reads the stream's Subtype and
                    // decoded data.
                    bool resolveSymbol = ExitAssembly(keywordsToken, fontNameKey, handler, fontStream, nodeMap);
                }
                else
                {
                    // Plain name mappings are consulted only when there is no embedded stream.
                    if (wrapperAvailable != null && wrapperAvailable.Mappings.ContainsKey(pathAvailable))
                    {
                        if (!wrapperAvailable.ResolveSymbol.ContainsKey(pathAvailable))
                        {
                            bool resolveSymbol = ExitAssembly(keywordsToken, fontNameKey, handler, wrapperAvailable.Mappings[pathAvailable], false, nodeMap);

                            wrapperAvailable.ResolveSymbol[pathAvailable] = keywordsToken;
                        }

                        keywordsToken.CheckNode = wrapperAvailable.ResolveSymbol[pathAvailable].CheckNode;

                        keywordsToken.CopyPane = false;
                    }
                    else if (wrapperAvailable != null && wrapperAvailable.Mappings.ContainsKey("/Default"))
                    {
                        if (!wrapperAvailable.ResolveSymbol.ContainsKey("/Default"))
                        {
                            bool resolveSymbol = ExitAssembly(keywordsToken, fontNameKey, handler, wrapperAvailable.Mappings["/Default"], false, nodeMap);

                            wrapperAvailable.ResolveSymbol["/Default"] = keywordsToken;
                        }

                        keywordsToken.CheckNode = wrapperAvailable.ResolveSymbol["/Default"].CheckNode;

                        keywordsToken.CopyPane = false;
                    }
                    else if (!nodeMap && NodeCollection.FormatAssembly(fontNameKey) && handler != "/TrueType")
                    {
                        // Standard-font path: only for simple fonts, never for the /TrueType
                        // subtype, and only when NodeCollection.FormatAssembly accepts the name.
                        CheckLine(keywordsToken, pathAvailable, true, false);
                    }
                    else
                    {
                        // Last choice: name and PDF subtype are handed to InsertActivity with no
                        // stream.
                        GenerateServer(keywordsToken, pathAvailable, handler, true, nodeMap);
                    }
                }
            }
            else if (fontStream != null)
            {
                // Without a substitution table, the same order applies without the mapping steps:
                // embedded stream, then standard-font lookup, then name lookup.
                bool resolveSymbol = ExitAssembly(keywordsToken, fontNameKey, handler, fontStream, nodeMap);
            }
            else if (!nodeMap && NodeCollection.FormatAssembly(fontNameKey) && handler != "/TrueType")
            {
                CheckLine(keywordsToken, pathAvailable, true, false);
            }
            else
            {
                GenerateServer(keywordsToken, pathAvailable, handler, true, nodeMap);
            }

            // Closing fallback for non-CID fonts: if nothing was loaded, /CourierNew is looked up
            // as a standard font. CID fonts are left without a program, and PrintActivity then
            // returns null.
            if (keywordsToken.CheckNode == null || keywordsToken.CheckNode.PrintActivity == null)
            {
                if (!nodeMap)
                {
                    CheckLine(keywordsToken, "/CourierNew", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name alone through InsertActivity, with no stream and an empty subtype;
        /// handler becomes InsertActivity's last argument.
        /// </summary>
        private static void CheckLine(QueueResolver keywordsToken, string idInitialized, bool pathAvailable, bool handler)
        {
            keywordsToken.CopyPane = false;
            keywordsToken.CheckNode = DeviceStack.InsertActivity(null, "", idInitialized, 0, true, false, handler);

            if (keywordsToken.CheckNode.PrintActivity != null)
            {
                // Overwrites the descriptor Flags, so PublishFile's bit test then uses the loaded
                // program's CopyPlugin value.
                keywordsToken.FormatMemory = keywordsToken.CheckNode.PrintActivity.CopyPlugin;
            }
        }

        /// <summary>
        /// Name lookup that also passes the PDF subtype; the result counts as not embedded, and
        /// nodeMap is forwarded to InsertActivity.
        /// </summary>
        private static void GenerateServer(QueueResolver keywordsToken, string idInitialized, string pathAvailable, bool handler, bool nodeMap)
        {
            keywordsToken.CopyPane = false;
            keywordsToken.CheckNode = DeviceStack.InsertActivity(null, pathAvailable, idInitialized, 0, true, nodeMap, false);
        }

        /// <summary>
        /// Embedded-stream loader: a Subtype on the stream itself replaces the dictionary subtype
        /// when present, and the decoded bytes are loaded with CopyPane set true.
        /// </summary>
        private static bool ExitAssembly(QueueResolver keywordsToken, string idInitialized, string pathAvailable, PdfCosStream handler, bool nodeMap)
        {
            pathAvailable = handler.GetKeyValueAsString(PdfNames.Subtype, pathAvailable);

            PdfStream fontStream = handler.DecodedStream;

            return ExitAssembly(keywordsToken, idInitialized, pathAvailable, fontStream, true, nodeMap);
        }

        /// <summary>
        /// Shared loader for embedded and mapped data: CopyPane comes from nodeMap and
        /// wrapperAvailable goes to InsertActivity. Returns true when a CheckNode came back.
        /// </summary>
        private static bool ExitAssembly(QueueResolver keywordsToken, string idInitialized, string pathAvailable, Stream handler, bool nodeMap, bool wrapperAvailable)
        {
            long oldStreamPosition = handler.Position;

            keywordsToken.CopyPane = nodeMap;
            keywordsToken.CheckNode = DeviceStack.InsertActivity(handler, pathAvailable, idInitialized, 0, true, wrapperAvailable, false);
            // Restoring the position lets the same stream, such as a cached mapping value, be read
            // again from where it was.
            handler.Position = oldStreamPosition;

            return keywordsToken.CheckNode != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table for simple and Type3 fonts. It picks a cmap
        /// subtable of the loaded program, assembles glyph names from Encoding (a name,
        /// BaseEncoding plus Differences, or a default), then maps each code to a glyph ID by name
        /// or by code. Results go to ViewBuilder, the program's OpenPlugin names and a new
        /// EnableAspect.
        /// </summary>
        private static void PublishFile(QueueResolver keywordsToken, PdfCosDictionary idInitialized)
        {
            EmulatorManager printFont = keywordsToken.CheckNode.PrintActivity;

            int i = 0;

            // Tests bit value 4 of FormatMemory, which holds either the descriptor Flags or the
            // CopyPlugin value set by CheckLine.
            bool isNotSymbolic = (keywordsToken.FormatMemory & 0x00000004) == 4;

            OtfEncodingRecordTable selectedEncoding = null;

            // The first subtable is the default; the loop below may replace it, and because it
            // never breaks, the last matching subtable in table order wins.
            if (printFont.HideTreeNode != null)
            {
                if (printFont.HideTreeNode.Length != 0)
                {
                    selectedEncoding = printFont.HideTreeNode[0];
                }
            }

            TeltanexToken fontEncoding = printFont.CloseDeployment;

            if (printFont.HideTreeNode != null)
            {
                for (i = 0; i < printFont.HideTreeNode.Length; i++)
                {
                    OtfEncodingRecordTable encoding = printFont.HideTreeNode[i];

                    // For programs whose CloseDeployment is TeltanexToken.idInitialized, a
                    // PlatformID 7 subtable or a Windows Unicode (3,1) subtable is chosen.
                    if (fontEncoding == TeltanexToken.idInitialized)
                    {
                        if (encoding.PlatformID == 0x7)
                        {
                            selectedEncoding = encoding;
                        }
                        else
                        {
                            if (encoding.PlatformID == 3)
                            {
                                if (encoding.EncodingID == 1)
                                {
                                    selectedEncoding = encoding;
                                }
                            }
                        }
                    }
                    else
                    {
                        // For TeltanexToken.keywordsToken programs, Mac Roman (1,0) and Windows
                        // Unicode (3,1) are accepted, and Windows Symbol (3,0) only when the 4
                        // flag bit is set.
                        if (fontEncoding == TeltanexToken.keywordsToken)
                        {
                            if (encoding.PlatformID == 0x1 && encoding.EncodingID == 0)
                            {
                                selectedEncoding = encoding;
                            }
                            else
                            {
                                if (encoding.PlatformID == 3 && encoding.EncodingID == 1)
                                {
                                    selectedEncoding = encoding;
                                }
                                else
                                {
                                    if (isNotSymbolic)
                                    {
                                        if (encoding.PlatformID == 3)
                                        {
                                            if (encoding.EncodingID == 0)
                                            {
                                                selectedEncoding = encoding;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // If the program has no subtables, TestTreeNode keeps whatever it already held.
            if (selectedEncoding != null)
            {
                printFont.TestTreeNode = selectedEncoding;
            }

            int diff = 0;

            // Both tables are indexed by the single-byte character code 0 to 255; entries start as
            // glyph 0 and as a null name.
            ushort[] glyphIDTable = new ushort[256];
            string[] glyphNames = new string[256];

            PdfCosName encodingName = idInitialized[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {
                // A named Encoding supplies the whole name table through ViewTree.ShowCommand.
                glyphNames = ViewTree.ShowCommand(encodingName.Value);
            }
            else
            {
                PdfCosDictionary encodingDictionary = idInitialized[PdfNames.Encoding] as PdfCosDictionary;

                if (encodingDictionary != null)
                {
                    #region Process Encoding Dictionary

                    PdfCosName baseEncodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncodingName != null)
                    {
                        glyphNames = ViewTree.ShowCommand(baseEncodingName.Value);
                    }
                    else
                    {
                        // Without BaseEncoding, a font that is not embedded and has the 4 flag bit
                        // clear starts from /StandardEncoding; otherwise every name starts null.
                        if (!keywordsToken.CopyPane)
                        {
                            if (!isNotSymbolic)
                            {
                                glyphNames = ViewTree.ShowCommand("/StandardEncoding");
                            }
                        }
                    }

                    // Differences alternates codes and names: a number sets the current code, and
                    // each following name fills that code and moves to the next. For [32 /space /A
                    // 65 /B], code 32 gets "space", 33 gets "A" and 65 gets "B", with the leading
                    // slash removed.
                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        i = 0;

                        while (i < differences.Length)
                        {
                            PdfCosNumber index = differences[i] as PdfCosNumber;

                            if (index != null)
                            {
                                diff = (int)index.Value;
                            }

                            PdfCosName glyphName = differences[i] as PdfCosName;

                            if (glyphName != null)
                            {
                                // Names that would land outside 0 to 255 are skipped. A bare "/"
                                // of length 1 neither stores a name nor advances the code.
                                if (diff >= 0 && diff < glyphNames.Length)
                                {
                                    if (glyphName.Value.Length > 0x1)
                                    {
                                        glyphNames[diff++] = glyphName.Value.Substring(1);
                                    }
                                }
                            }

                            i++;
                        }
                    }

                    #endregion 
                }
                else
                {
                    // No Encoding entry. Embedded programs whose CloseDeployment is
                    // TeltanexToken.idInitialized use their own OpenPlugin names. Other embedded
                    // programs named Symbol or ZapfDingbats (by SaveDatabase) use those built-in
                    // tables.
                    if (keywordsToken.CopyPane)
                    {
                        if (keywordsToken.CheckNode.PrintActivity.CloseDeployment == TeltanexToken.idInitialized)
                        {
                            glyphNames = (keywordsToken.CheckNode.PrintActivity as TextFileInvoker).OpenPlugin;
                        }
                        else
                        {
                            if (keywordsToken.CheckNode.PrintActivity.SaveDatabase == "Symbol")
                            {
                                glyphNames = ViewTree.ShowCommand("/Symbol");
                            }
                            else if (keywordsToken.CheckNode.PrintActivity.SaveDatabase == "ZapfDingbats")
                            {
                                glyphNames = ViewTree.ShowCommand("/ZapfDingbats");
                            }
                        }
                    }
                    else
                    {
                        // Not embedded: with the 4 flag bit clear the font gets StandardEncoding.
                        // With it set, Symbol or ZapfDingbats is chosen by SaveDatabase, and any
                        // other name leaves all names null.
                        if (!isNotSymbolic)
                        {
                            glyphNames = ViewTree.ShowCommand("/StandardEncoding");
                        }
                        else if (keywordsToken.CheckNode.PrintActivity.SaveDatabase == "Symbol")
                        {
                            glyphNames = ViewTree.ShowCommand("/Symbol");
                        }
                        else if (keywordsToken.CheckNode.PrintActivity.SaveDatabase == "ZapfDingbats")
                        {
                            glyphNames = ViewTree.ShowCommand("/ZapfDingbats");
                        }
                    }
                }
            }

            // Published now so the program has names during mapping; it is assigned again at the
            // end, after unnamed codes have been filled.
            printFont.OpenPlugin = glyphNames;

            // Default mapping: each code goes through the selected subtable via JoinDomain. This
            // stays wherever no name-based rule below replaces it.
            for (i = 0; i < 256; i++)
            {
                glyphIDTable[i] = (ushort)printFont.JoinDomain(i);
            }

            // The PDF subtype overrides the program's CloseDeployment. Type1/MMType1 and
            // CIDFontType0 choose TeltanexToken.idInitialized, CIDFontType2 chooses keywordsToken,
            // and for TrueType the choice depends on the loaded program's class. Type3 and other
            // subtypes keep the program's own value.
            string subtype = idInitialized.GetKeyValueAsString(PdfNames.Subtype, "");

            switch (subtype)
            {
                case "/Type1":
                case "/MMType1":
                    fontEncoding = TeltanexToken.idInitialized;

                    // NetworkType programs supply their own ExitQueue value; AddinDesigner is
                    // tested afterwards, so it wins for a program of both kinds.
                    if (printFont is NetworkType)
                    {
                        fontEncoding = (printFont as NetworkType).ExitQueue;
                    }

                    if (printFont is AddinDesigner)
                    {
                        fontEncoding = TeltanexToken.keywordsToken;
                    }

                    break;
                case "/TrueType":
                    if (printFont is NodeCollection || printFont is RegistryFactory)
                    {
                        fontEncoding = TeltanexToken.idInitialized;
                    }
                    else if (printFont is NetworkType)
                    {
                        fontEncoding = (printFont as NetworkType).ExitQueue;
                    }
                    else
                    {
                        fontEncoding = TeltanexToken.keywordsToken;
                    }

                    break;
                case "/CIDFontType0":
                    fontEncoding = TeltanexToken.idInitialized;
                    break;
                case "/CIDFontType2":
                    fontEncoding = TeltanexToken.keywordsToken;
                    break;
            }

            // Name-driven mapping: every code that has a name is looked up with JoinReference,
            // replacing the code-based value even when the result is 0.
            if (fontEncoding == TeltanexToken.idInitialized)
            {
                for (i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        glyphIDTable[i] = (ushort)printFont.JoinReference(glyphNames[i]);
                    }
                }
            }
            else
            {
                if (fontEncoding == TeltanexToken.keywordsToken)
                {
                    // With the 4 flag bit clear and a Windows subtable, each name becomes a code
                    // through PdfAdobeGlyphList and that code goes through the subtable. A name
                    // the list does not know maps to glyph 0.
                    if (!isNotSymbolic && printFont.TestTreeNode != null && printFont.TestTreeNode.PlatformID == 3)
                    {
                        for (i = 0; i < 256; i++)
                        {
                            if (glyphNames[i] != null)
                            {
                                int index = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);

                                if (index == 0)
                                {
                                    glyphIDTable[i] = 0;
                                }
                                else
                                {
                                    glyphIDTable[i] = (ushort)printFont.JoinDomain(index);
                                }
                            }
                        }
                    }
                    else if (!isNotSymbolic && printFont.TestTreeNode != null && printFont.TestTreeNode.PlatformID == 1)
                    {
                        // With a Mac subtable, the name's position in ViewTree.pathAvailable is
                        // the code passed to JoinDomain. A name not found there, or found at
                        // position 0, falls back to JoinReference.
                        for (i = 0; i < 256; i++)
                        {
                            if (glyphNames[i] != null)
                            {
                                int index = Array.IndexOf(ViewTree.pathAvailable, glyphNames[i]);

                                if (index <= 0)
                                {
                                    glyphIDTable[i] = (ushort)printFont.JoinReference(glyphNames[i]);
                                }
                                else
                                {
                                    glyphIDTable[i] = (ushort)printFont.JoinDomain(index);
                                }
                            }
                        }
                    }
                    else if (printFont.TestTreeNode == null || printFont.TestTreeNode.Encoding != PdfFontEncoding.Special)
                    {
                        // Otherwise, unless the selected subtable's Encoding is
                        // PdfFontEncoding.Special, the name is tried first and the raw code is
                        // used when the name gives glyph 0. With Special, the code-based values
                        // from the default pass stay.
                        for (i = 0; i < 256; i++)
                        {
                            if (glyphNames[i] != null)
                            {
                                glyphIDTable[i] = (ushort)printFont.JoinReference(glyphNames[i]);

                                if (glyphIDTable[i] == 0)
                                {
                                    glyphIDTable[i] = (ushort)printFont.JoinDomain(i);
                                }
                            }
                        }
                    }
                }
            }

            // A code that maps to a nonzero glyph but has no name gets one: the program's
            // OpenPlugin entry if there is one, else ViewTree.nodeMap's entry for that code.
            for (i = 0; i < 256; i++)
            {
                if (glyphIDTable[i] != 0 && glyphNames[i] == null)
                {
                    if (printFont.OpenPlugin != null)
                    {
                        if (printFont.OpenPlugin[i] != null)
                        {
                            glyphNames[i] = printFont.OpenPlugin[i];
                            continue;
                        }
                    }

                    glyphNames[i] = ViewTree.nodeMap[i];
                }
            }

            printFont.OpenPlugin = glyphNames;

            keywordsToken.ViewBuilder = glyphIDTable;

            // EnableAspect is replaced for every font that passes through here; a named Encoding
            // is only recorded on it through PublishFile.
            keywordsToken.EnableAspect = CommandSettings.FormatMemory(true, 1);

            if (encodingName != null)
            {
                keywordsToken.EnableAspect.PublishFile = encodingName.Value;
            }
        }

        /// <summary>
        /// Uses a width scale of 1; Type3 fonts call the overload directly with a scale taken from
        /// their FontMatrix.
        /// </summary>
        private static void ShowCommand(QueueResolver keywordsToken, PdfCosDictionary idInitialized)
        {
            ShowCommand(keywordsToken, idInitialized, 1d);
        }

        /// <summary>
        /// Fills the width data. SortBookmark is three ints whose index 2 receives the fallback
        /// width. QuotePlugin is a run of (first code, last code, width) triples.
        /// </summary>
        private static void ShowCommand(QueueResolver keywordsToken, PdfCosDictionary idInitialized, double pathAvailable)
        {
            // Writes into the existing SortBookmark array, so it must already have at least three
            // elements; the no-Widths branch replaces the array anyway.
            keywordsToken.SortBookmark[2] = (ushort)keywordsToken.JoinRegistry;

            PdfCosArray widths = idInitialized[PdfNames.Widths] as PdfCosArray;

            if (widths != null)
            {
                int firstChar = (int)idInitialized.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)idInitialized.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // An out-of-range or reversed range collapses to the single code 0, which gives
                // one triple.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int code = 0;

                keywordsToken.QuotePlugin = new int[3 * (lastChar - firstChar + 1)];

                // Only as many codes as there are Widths entries are filled, and the remaining
                // triples stay zero. FirstChar 32, LastChar 34 and Widths [250 333 500] give
                // (32,32,250), (33,33,333) and (34,34,500).
                int eC = lastChar - firstChar + 1;

                if (eC > widths.Length)
                {
                    eC = widths.Length;
                }

                for (int i = 0; i < eC; i++)
                {
                    // Each width is scaled and truncated toward zero. With a scale of 10, a width
                    // of 50.7 becomes 507.
                    code = (int)((double)widths.GetElementAsNumber(i) * pathAvailable);

                    keywordsToken.QuotePlugin[3 * (i)] = i + firstChar;
                    keywordsToken.QuotePlugin[3 * (i) + 1] = i + firstChar;
                    keywordsToken.QuotePlugin[3 * (i) + 2] = code;
                }
              
            }
            else
            {
                // Without Widths, the fallback width is 1000, and per-code widths come from
                // NodeCollection.RegisterAssistant using BaseFont (/Helvetica when missing) and
                // the glyph names PublishFile stored.
                keywordsToken.SortBookmark = new int[] { 0, 65535, 1000 };

                string baseFont = idInitialized.GetKeyValueAsString(PdfNames.BaseFont, "");

                if (baseFont == "")
                {
                    baseFont = "/Helvetica";
                }

                keywordsToken.QuotePlugin = NodeCollection.RegisterAssistant(baseFont, keywordsToken.CheckNode.PrintActivity.OpenPlugin);
            }

        }

        /// <summary>
        /// Builds the resolver for a CID font dictionary. It derives EnableAspect from the parent's
        /// Encoding, resolves the program through ResolveSymbol with nodeMap true, reads
        /// CIDToGIDMap, then parses DW, W and W2. Returns null when there is no descriptor, no
        /// loaded program or no EnableAspect.
        /// </summary>
        private static QueueResolver PrintActivity(PdfCosDictionary keywordsToken, PdfCosObject idInitialized, PdfCosStream pathAvailable, PdfFontSubstitution handler)
        {
            QueueResolver keywordsPathControl = new QueueResolver();

            PdfCosDictionary descriptorDictionary = keywordsToken[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (descriptorDictionary == null)
            {
                return null;
            }

            // Registry and Ordering are joined with a hyphen, so Adobe and Japan1 give
            // "Adobe-Japan1"; the switch below uses this key to choose a UCS2 table.
            string cidSystemInfoKey = "";

            PdfCosDictionary cidSystemInfo = keywordsToken[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registryKey = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string orderingKey = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                cidSystemInfoKey = registryKey + "-" + orderingKey;
            }

            PdfCosName cMapName = idInitialized as PdfCosName;

            // The two Identity CMaps are built by CommandSettings.FormatMemory, with true for -H
            // and false for -V; any other CMap name goes to CommandSettings.ClearBitmap.
            if (cMapName != null && cMapName.Value == "/Identity-H")
            {
                keywordsPathControl.EnableAspect = CommandSettings.FormatMemory(true, 2);
            }
            else if (cMapName != null && cMapName.Value == "/Identity-V")
            {
                keywordsPathControl.EnableAspect = CommandSettings.FormatMemory(false, 2);
            }
            else
            {
                if (cMapName != null)
                {
                    keywordsPathControl.EnableAspect = CommandSettings.ClearBitmap(cMapName.Value);
                }
                else
                {
                    // An embedded CMap stream is first matched by its CMapName: GB-EUC-H becomes
                    // GBK-EUC-H, and DLIdent-H is treated like Identity-H. Any other stream is
                    // parsed by CommandSettings.EnableControl.
                    if (idInitialized is PdfCosStream)
                    {
                        PdfCosName cMapNameInStream = (idInitialized as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

                        if (cMapNameInStream != null)
                        {
                            if (cMapNameInStream.Value == "/GB-EUC-H")
                            {
                                keywordsPathControl.EnableAspect = CommandSettings.ClearBitmap("/GBK-EUC-H");
                            }
                            else if (cMapNameInStream.Value == "/DLIdent-H")
                            {
                                keywordsPathControl.EnableAspect = CommandSettings.FormatMemory(true, 2);
                            }
                        }

                        if (keywordsPathControl.EnableAspect == null)
                        {
                            keywordsPathControl.EnableAspect = CommandSettings.EnableControl(idInitialized as PdfCosStream);
                        }
                    }
                }
            }
            string subtype = keywordsToken.GetKeyValueAsString(PdfNames.Subtype, "");

            // With nodeMap true there is no standard-font lookup and no /CourierNew fallback, so a
            // font without any usable program is rejected just below.
            ResolveSymbol(keywordsPathControl, descriptorDictionary, keywordsToken.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, handler);

            EmulatorManager printFont = keywordsPathControl.CheckNode.PrintActivity;

            if (printFont == null)
            {
                return null;
            }

            TeltanexToken fontEncoding = printFont.CloseDeployment;

            PdfCosStream cIDToGIDMap = keywordsToken[PdfNames.CIDToGIDMap] as PdfCosStream;

            // CIDToGIDMap holds big-endian 16-bit glyph IDs indexed by CID, two bytes per entry,
            // so a trailing odd byte is not read. The bytes 0x01 0x02 give glyph 258 for that CID.
            if (cIDToGIDMap != null)
            {
                PdfStream cidToGidMap = cIDToGIDMap.DecodedStream;

                keywordsPathControl.ViewBuilder = new ushort[cidToGidMap.Length / 2];

                for (int i = 0; i < keywordsPathControl.ViewBuilder.Length; i++)
                {
                    keywordsPathControl.ViewBuilder[i] = (ushort)((cidToGidMap.ReadByte() << 8) + cidToGidMap.ReadByte());
                }
            }
            else if (!keywordsPathControl.CopyPane)
            {
                #region Special encodings handling 

                // Runs only for programs that are not embedded and have no CIDToGIDMap: AddNetwork
                // is called, and for the five listed Adobe collections a UCS2 CMap is stored in
                // LoadActivity.
                printFont.AddNetwork();

                switch (cidSystemInfoKey)
                {
                    case "Adobe-CNS1":
                        keywordsPathControl.LoadActivity = CommandSettings.ClearBitmap("/Adobe-CNS1-UCS2");
                        break;
                    case "Adobe-GB1":
                        keywordsPathControl.LoadActivity = CommandSettings.ClearBitmap("/Adobe-GB1-UCS2");
                        break;
                    case "Adobe-Japan1":
                        keywordsPathControl.LoadActivity = CommandSettings.ClearBitmap("/Adobe-Japan1-UCS2");
                        break;
                    case "Adobe-Japan2":
                        keywordsPathControl.LoadActivity = CommandSettings.ClearBitmap("/Adobe-Japan2-UCS2");
                        break;
                    case "Adobe-Korea1":
                        keywordsPathControl.LoadActivity = CommandSettings.ClearBitmap("/Adobe-Korea1-UCS2");
                        break;
                } 

                #endregion 
            }

            // EnableAspect stays null when Encoding is missing or is neither a name nor a stream,
            // or when a CommandSettings call gave null; the font is then rejected.
            if (keywordsPathControl.EnableAspect == null)
            {
                return null;
            }

            keywordsPathControl.PublishTemplate = keywordsPathControl.EnableAspect.PrintActivity;

            // For programs whose CloseDeployment is keywordsToken or pathAvailable, CIDToGIDMap is
            // read again through PdfNumberReader, and the result replaces the table built above.
            if (fontEncoding == TeltanexToken.keywordsToken || fontEncoding == TeltanexToken.pathAvailable)
            {
                PdfCosStream cidToGidMap = keywordsToken[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGidMap != null)
                {
                    byte[] buf = new byte[8 * 8];

                    PdfStream cidToGidMapStream = cidToGidMap.DecodedStream;

                    keywordsPathControl.ViewBuilder = new ushort[cidToGidMapStream.Length / 2];

                    for (int i = 0; i < keywordsPathControl.ViewBuilder.Length; i++)
                    {
                        keywordsPathControl.ViewBuilder[i] = PdfNumberReader.ReadUShort(cidToGidMapStream, buf);
                    }
                }
            }

            // DW defaults to 1000 and is cast to 16 bits before it becomes the fallback width in
            // index 2.
            ushort DW = (ushort)keywordsToken.GetKeyValueAsNumber(PdfNames.DW, 1000);

            keywordsPathControl.SortBookmark = new int[] { 0, 65535, DW };

            #region W CIDFontWidth

            // W comes in two forms: "c [w1 w2 ...]" gives widths to consecutive CIDs from c, and
            // "cfirst clast w" gives one width to a range. Both become triples kept sorted by
            // start CID. [1 [500 600] 10 20 700] gives (1,1,500), (2,2,600) and (10,20,700), and
            // then (0,0,0) is put in front.
            PdfCosArray w = keywordsToken[PdfNames.W] as PdfCosArray;

            if (w != null)
            {
                ushort key = 0;
                int width = 0;
                int lastKey = 0;

                int length = w.Length;

                PdfCosArray rangeArray = null;

                List<int> wArray = new List<int>();

                int index = 0;

                for (int i = 0; i < length; i++)
                {
                    // Start CIDs are cast to 16 bits.
                    key = (ushort)w.GetElementAsNumber(i);

                    rangeArray = w[i + 1] as PdfCosArray;

                    // The insertion point scans triples backwards and stops at the first start CID
                    // not greater than key, so a group that appears out of order lands before
                    // larger starts. After (10,20,700), key 1 is inserted at index 0.
                    index = wArray.Count;

                    for (int j = wArray.Count - 3; j >= 0; j -= 3)
                    {
                        if (key >= wArray[j])
                            break;
                        else
                            index = j;
                    }

                    if (rangeArray != null)
                    {
                        int rangeArrayLength = rangeArray.Length;

                        for (int j = 0; j < rangeArrayLength; j++)
                        {
                            width = (int)rangeArray.GetElementAsNumber(j);

                            wArray.Insert(index++, (ushort)(key + j));
                            wArray.Insert(index++, (ushort)(key + j));
                            wArray.Insert(index++, width);
                        }

                        i += 1;
                    }
                    else
                    {
                        lastKey = (int)w.GetElementAsNumber(i + 1);
                        width = (int)w.GetElementAsNumber(i + 2);

                        wArray.Insert(index++, key);
                        wArray.Insert(index++, lastKey);
                        wArray.Insert(index++, width);

                        i += 2;
                    }
                }

                // A zero triple is prepended so the first triple always starts at CID 0.
                if (wArray.Count > 0 && wArray[0] != 0)
                {
                    wArray.InsertRange(0, new int[] { 0, 0, 0 });
                }

                keywordsPathControl.QuotePlugin = wArray.ToArray();
            }

            #endregion

            #region W2 CIDFontWidth

            // W2 uses the same two forms with three numbers per CID (w1y, vx, vy): "c [w1y vx vy
            // ...]" or "cfirst clast w1y vx vy". The result is quintuples sorted by start CID in
            // PublishPage, with a zero quintuple put in front when the first start is not 0.
            PdfCosArray w2 = keywordsToken[PdfNames.W2] as PdfCosArray;

            if (w2 != null)
            {
                ushort key = 0;
                int vy = 0;
                int lastKey = 0;
                int w1y = 0;
                int vx = 0;

                int length = w2.Length;

                PdfCosArray vwArray = null;

                List<int> vArray = new List<int>();

                int index = 0;

                for (int i = 0; i < length; i++)
                {
                    key = (ushort)w2.GetElementAsNumber(i);

                   vwArray = w2[i + 1] as PdfCosArray;

                    index = vArray.Count;

                    // Same backwards insertion rule as for W, stepping over five values at a time.
                    for (int j = vArray.Count - 5; j >= 0; j -= 5)
                    {
                        if (key >= vArray[j])
                            break;
                        else
                            index = j;
                    }

                    if (vwArray != null)
                    {
                        // Values are taken in groups of three; one or two leftover numbers at the
                        // end are dropped. Six numbers give two CIDs, key and key+1.
                        int rangeArrayLength = vwArray.Length / 3;

                        for (int j = 0; j < rangeArrayLength; j++)
                        {
                            w1y = (int)vwArray.GetElementAsNumber(3 * j);
                            vx = (int)vwArray.GetElementAsNumber(3 * j + 1);
                            vy = (int)vwArray.GetElementAsNumber(3 * j + 2);

                            vArray.Insert(index++, (ushort)(key + j));
                            vArray.Insert(index++, (ushort)(key + j));
                            vArray.Insert(index++, w1y);
                            vArray.Insert(index++, vx);
                            vArray.Insert(index++, vy);
                        }

                        i += 1;
                    }
                    else
                    {
                        lastKey = (int)w2.GetElementAsNumber(i + 1);
                        w1y = (int)w2.GetElementAsNumber(i + 2);
                        vx = (int)w2.GetElementAsNumber(i + 3);
                        vy = (int)w2.GetElementAsNumber(i + 4);

                        vArray.Insert(index++, key);
                        vArray.Insert(index++, lastKey);
                        vArray.Insert(index++, w1y);
                        vArray.Insert(index++, vx);
                        vArray.Insert(index++, vy);

                        i += 4;
                    }
                }

                if (vArray.Count > 0 && vArray[0] != 0)
                {
                    vArray.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                }

                keywordsPathControl.PublishPage = vArray.ToArray();
            }

            #endregion

            return keywordsPathControl;
        }

        /// <summary>
        /// Builds a resolver for a Type3 font. It creates the program by the name /Type3, sets its
        /// matrix and bounding box, runs the same glyph-table step as other simple fonts, scales
        /// widths by 1000 times the matrix's first element, and hands CharProcs to the program
        /// last.
        /// </summary>
        internal static QueueResolver ViewSelection(PdfCosDictionary keywordsToken)
        {
            string baseFont = keywordsToken.GetKeyValueAsString(PdfNames.BaseFont, "");

            QueueResolver keywordsPathControl = new QueueResolver();

            keywordsPathControl.CheckNode = DeviceStack.InsertActivity(null, "/Type3", "", 0, false, false, false);

            EmulatorDesigner font = keywordsPathControl.CheckNode.PrintActivity as EmulatorDesigner;

            PdfCosArray fontMatrixArray = keywordsToken[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrixArray != null)
            {
                // Only a six-element FontMatrix is used; otherwise SaveProject keeps the value the
                // program already had.
                if (fontMatrixArray.Length == 6)
                {
                    double[] fontMatrix = OutlineDesigner.Disable(fontMatrixArray);

                    font.SaveProject = new PdfMatrix(fontMatrix[0], fontMatrix[1], fontMatrix[2], fontMatrix[3], fontMatrix[4], fontMatrix[5]);
                }
            }

            PdfCosArray fontBBoxArray = keywordsToken[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBoxArray != null)
            {
                if (fontBBoxArray.Length == 4)
                {
                    // Only a four-element FontBBox is used; the next line reads this array whether
                    // or not it was set here.
                    font.CheckDatabase = OutlineDesigner.Disable(fontBBoxArray);
                }
            }

            // The box is mapped through the font matrix so that it is expressed in the same space
            // as the scaled widths.
            font.CheckDatabase = font.SaveProject.TransformRectangle(font.CheckDatabase[0], font.CheckDatabase[1], font.CheckDatabase[2], font.CheckDatabase[3]);

            PublishFile(keywordsPathControl, keywordsToken);

            // A matrix starting with 0.001 gives a factor of about 1; one starting with 0.01 gives
            // 10, so a width of 50 becomes 500.
            ShowCommand(keywordsPathControl, keywordsToken, font.SaveProject.M11 * 1000);

            PdfCosDictionary charProcsDictionary = keywordsToken[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcsDictionary != null)
            {
                // CharProcs are passed after the encoding and widths are in place.
                font.RebuildPath(charProcsDictionary);
            }

            return keywordsPathControl;
        }
    }
}
