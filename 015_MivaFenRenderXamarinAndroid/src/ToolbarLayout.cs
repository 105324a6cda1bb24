/*
 * Builds WindowType font records from PDF font dictionaries. A record holds a loaded font program
 * in SearchFile, a glyph table in DisableMenu, width runs in GenerateRegistry, ExitBookmark and
 * CopyToolbar, and a ContextSet in LoadPackage. RemoveDevice and ReduceSymbol build a 256-code
 * table for single-byte fonts, and ReduceSymbol also covers fonts drawn from CharProcs.
 * SelectSymbol unwraps the first DescendantFonts entry and hands it to CloneLine, which builds CID
 * maps and W/W2 widths. Every path fills descriptor metrics and picks a font program in
 * ResolvePage, then maps glyphs in ConnectStub or CloneLine. Substitute programs are cached in the
 * PdfFontSubstitution's ResolvePage dictionary, so repeated lookups reuse one loaded program.
 */
namespace MivaFen.Render.Xamarin.Android
{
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

    /// <summary>
    /// Holds no state of its own: every member is static, and data passes only through the
    /// WindowType being built and the PdfFontSubstitution passed in.
    /// </summary>
    internal class ToolbarLayout
    {
        /// <summary>
        /// Returns null when no font program could be loaded. Otherwise the record is complete in
        /// three steps: the program (ResolvePage or ViewConnection), then the glyph table
        /// (ConnectStub), then the widths (ToggleView). Callers rely on that order.
        /// </summary>
        internal static WindowType RemoveDevice(PdfCosDictionary currentWindow, PdfFontSubstitution managerLength)
        {
            string keyValueAsString1 = currentWindow.GetKeyValueAsString(PdfNames.BaseFont, "");
            string keyValueAsString2 = currentWindow.GetKeyValueAsString(PdfNames.Subtype, "");
            // Set when Encoding is missing, a name, or any other non-dictionary object. It is only
            // used when there is no FontDescriptor, where it becomes ToggleDisk's last argument.
            bool flag = currentWindow[PdfNames.Encoding] as PdfCosDictionary == null;
            WindowType currentWindow1 = new WindowType();
            if (currentWindow[PdfNames.FontDescriptor] is PdfCosDictionary managerLength1)
            {
                // colorSet is false here, so ResolvePage may fall back to the fixed default font
                // when nothing else loads.
                ToolbarLayout.ResolvePage(currentWindow1, managerLength1, keyValueAsString1, keyValueAsString2, false, managerLength);
            }
            else
            {
                // Without a descriptor the font is loaded by BaseFont name alone. The flag is also
                // forced on when that name equals this fixed symbol name.
                if (keyValueAsString1 == StoreLoader.SelectSymbol(37511))
                    flag = true;
                ToolbarLayout.ViewConnection(currentWindow1, keyValueAsString1, false, flag);
            }
            // This check must come before ConnectStub and ToggleView, because both dereference
            // SearchFile.CloneLine.
            if (currentWindow1.SearchFile.CloneLine == null)
                return (WindowType)null;
            ToolbarLayout.ConnectStub(currentWindow1, currentWindow);
            ToolbarLayout.ToggleView(currentWindow1, currentWindow);
            return currentWindow1;
        }

        /// <summary>
        /// Returns null unless DescendantFonts is a non-empty array whose first element is a
        /// dictionary with one of the two accepted Subtype values. Only that first descendant is
        /// used.
        /// </summary>
        internal static WindowType SelectSymbol(PdfCosDictionary currentWindow, PdfFontSubstitution managerLength)
        {
            PdfCosArray pdfCosArray = currentWindow[PdfNames.DescendantFonts] as PdfCosArray;
            if (pdfCosArray == null || pdfCosArray.Length == 0)
                return (WindowType)null;
            PdfCosDictionary currentWindow1 = pdfCosArray[0] as PdfCosDictionary;
            if (currentWindow1 == null)
                return (WindowType)null;
            string keyValueAsString = currentWindow1.GetKeyValueAsString(PdfNames.Subtype, "");
            if (keyValueAsString != StoreLoader.SelectSymbol(41918) && keyValueAsString != StoreLoader.SelectSymbol(41945))
                return (WindowType)null;
            // Encoding may be a name or a stream, so it is kept as a plain PdfCosObject; CloneLine
            // checks which kind it is.
            PdfCosObject managerLength1 = currentWindow[PdfNames.Encoding];
            PdfCosStream managerLength2 = currentWindow[PdfNames.ToUnicode] as PdfCosStream;
            string keyValueAsString1 = currentWindow.GetKeyValueAsString(PdfNames.BaseFont, "");
            string keyValueAsString2 = currentWindow1.GetKeyValueAsString(PdfNames.BaseFont, "");
            // Copies the parent's BaseFont into the descendant dictionary itself. The change
            // persists on that PdfCosDictionary, and CloneLine then resolves the font by the
            // parent's name.
            if (keyValueAsString1 != keyValueAsString2)
                currentWindow1[PdfNames.BaseFont] = (PdfCosObject)new PdfCosName(keyValueAsString1);
            return ToolbarLayout.CloneLine(currentWindow1, managerLength1, managerLength2, managerLength);
        }

        /// <summary>
        /// Fills descriptor metrics on currentWindow and sets SearchFile. Substitution entries are
        /// tried in a fixed priority: a fixed key, then the BaseFont plus a suffix, then the
        /// embedded program, then the plain BaseFont, then a second fixed key. After that come a
        /// name-based system load and finally ToggleDisk by name. colorSet marks a CID font: it
        /// blocks the name-based branch and the last-resort default.
        /// </summary>
        private static void ResolvePage(WindowType currentWindow, PdfCosDictionary managerLength, string currentMessage, string caption, bool colorSet, PdfFontSubstitution generatorCount)
        {
            string currentMessage1 = currentMessage;
            // Only the loading name falls back to FontName when BaseFont is empty. The
            // substitution keys below still use the original currentMessage, so with an empty
            // BaseFont the suffix branch looks up the suffix alone.
            if (currentMessage1 == "")
                currentMessage1 = managerLength.GetKeyValueAsString(PdfNames.FontName, "");
            // Flags is stored as an int in SelectNode; ConnectStub later tests its value-4 bit.
            currentWindow.SelectNode = (int)managerLength.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
            currentWindow.SelectForm = managerLength.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            currentWindow.NavigateClient = managerLength.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            currentWindow.SaveSelection = managerLength.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            currentWindow.OpenContext = managerLength.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            currentWindow.ListPartition = managerLength.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            currentWindow.OrderQueue = managerLength.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
            PdfCosStream managerLength1 = managerLength[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream managerLength2 = managerLength[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream managerLength3 = managerLength[PdfNames.FontFile3] as PdfCosStream;
            // Takes the first stream present among FontFile, FontFile2 and FontFile3. ChangeDomain
            // then records whether an embedded program exists, before any substitution can clear
            // it.
            PdfCosStream managerLength4 = (PdfCosStream)managerLength1 ?? (PdfCosStream)managerLength2 ?? (PdfCosStream)managerLength3;
            currentWindow.ChangeDomain = (Object)managerLength4 != null;
            if (generatorCount != null && generatorCount.Mappings.ContainsKey(StoreLoader.SelectSymbol(41972)))
            {
                // On the first hit for a key, the font is loaded into this record and the record
                // is cached. Later fonts with the same key copy its SearchFile and share the same
                // loaded program.
                if (!generatorCount.ResolvePage.ContainsKey(StoreLoader.SelectSymbol(41972)))
                {
                    ToolbarLayout.ViewQueue(currentWindow, currentMessage1, caption, generatorCount.Mappings[StoreLoader.SelectSymbol(41972)], false, colorSet);
                    generatorCount.ResolvePage[StoreLoader.SelectSymbol(41972)] = currentWindow;
                }
                currentWindow.SearchFile = generatorCount.ResolvePage[StoreLoader.SelectSymbol(41972)].SearchFile;
                // A substituted program replaces the embedded one, so ChangeDomain is cleared.
                // ConnectStub then treats the font as not embedded when choosing an encoding.
                currentWindow.ChangeDomain = false;
            }
            else if (generatorCount != null && generatorCount.Mappings.ContainsKey(currentMessage + StoreLoader.SelectSymbol(42025)))
            {
                if (!generatorCount.ResolvePage.ContainsKey(currentMessage + StoreLoader.SelectSymbol(42025)))
                {
                    bool flag = ToolbarLayout.ViewQueue(currentWindow, currentMessage1, caption, generatorCount.Mappings[currentMessage + StoreLoader.SelectSymbol(42025)], false, colorSet);
                    generatorCount.ResolvePage[currentMessage + StoreLoader.SelectSymbol(42025)] = currentWindow;
                }
                currentWindow.SearchFile = generatorCount.ResolvePage[currentMessage + StoreLoader.SelectSymbol(42025)].SearchFile;
                currentWindow.ChangeDomain = false;
            }
            else if (managerLength4 != null)
            {
                // This embedded-program branch is reached only when neither of the first two
                // substitution keys matched. The stream overload marks ChangeDomain true when it
                // loads.
                int num = ToolbarLayout.ViewQueue(currentWindow, currentMessage1, caption, managerLength4, colorSet) ? 1 : 0;
            }
            else if (generatorCount != null && generatorCount.Mappings.ContainsKey(currentMessage))
            {
                if (!generatorCount.ResolvePage.ContainsKey(currentMessage))
                {
                    ToolbarLayout.ViewQueue(currentWindow, currentMessage1, caption, generatorCount.Mappings[currentMessage], false, colorSet);
                    generatorCount.ResolvePage[currentMessage] = currentWindow;
                }
                currentWindow.SearchFile = generatorCount.ResolvePage[currentMessage].SearchFile;
                currentWindow.ChangeDomain = false;
            }
            else if (generatorCount != null && generatorCount.Mappings.ContainsKey(StoreLoader.SelectSymbol(42062)))
            {
                if (!generatorCount.ResolvePage.ContainsKey(StoreLoader.SelectSymbol(42062)))
                {
                    bool flag = ToolbarLayout.ViewQueue(currentWindow, currentMessage1, caption, generatorCount.Mappings[StoreLoader.SelectSymbol(42062)], false, colorSet);
                    generatorCount.ResolvePage[StoreLoader.SelectSymbol(42062)] = currentWindow;
                }
                currentWindow.SearchFile = generatorCount.ResolvePage[StoreLoader.SelectSymbol(42062)].SearchFile;
                currentWindow.ChangeDomain = false;
            }
            else if (!colorSet && (AssistantInfo.GenerateVector(currentMessage1) && caption != StoreLoader.SelectSymbol(3450)))
            {
                ToolbarLayout.ViewConnection(currentWindow, currentMessage, true, false);
            }
            else
            {
                ToolbarLayout.IncreaseControl(currentWindow, currentMessage, caption, true, colorSet);
            }
            // The fallback runs only when no program was loaded and the font is not a CID font.
            // For example, a single-byte font with no FontFile and no matching substitute ends up
            // with the fixed default name.
            if (currentWindow.SearchFile != null && currentWindow.SearchFile.CloneLine != null || colorSet)
                return;
            ToolbarLayout.ViewConnection(currentWindow, StoreLoader.SelectSymbol(42079), false, false);
        }

        /// <summary>
        /// Loads a font by name with no stream. managerLength is the name, currentMessage is unused
        /// here, and caption becomes ToggleDisk's last argument. On success, SelectNode is replaced
        /// by the loaded font's DisableServer value, overriding any descriptor Flags read earlier.
        /// </summary>
        private static void ViewConnection(WindowType currentWindow, string managerLength, bool currentMessage, bool caption)
        {
            currentWindow.ChangeDomain = false;
            currentWindow.SearchFile = DiskService.ToggleDisk((Stream)null, "", managerLength, 0, true, false, caption);
            if (currentWindow.SearchFile.CloneLine == null)
                return;
            currentWindow.SelectNode = currentWindow.SearchFile.CloneLine.DisableServer;
        }

        /// <summary>
        /// Loads by name, passing the font subtype and the CID flag to ToggleDisk. Unlike
        /// ViewConnection, it keeps SelectNode as read from the descriptor.
        /// </summary>
        private static void IncreaseControl(WindowType currentWindow, string managerLength, string currentMessage, bool caption, bool colorSet)
        {
            currentWindow.ChangeDomain = false;
            currentWindow.SearchFile = DiskService.ToggleDisk((Stream)null, currentMessage, managerLength, 0, true, colorSet, false);
        }

        /// <summary>
        /// Takes the Subtype from the stream's own dictionary, falling back to the font's Subtype.
        /// It then loads from the decoded data with ChangeDomain set true, since this is the
        /// embedded program. The last argument is the CID flag.
        /// </summary>
        private static bool ViewQueue(WindowType currentWindow, string managerLength, string currentMessage, PdfCosStream caption, bool colorSet)
        {
            currentMessage = caption.GetKeyValueAsString(PdfNames.Subtype, currentMessage);
            Stream decodedStream = caption.DecodedStream;
            return ToolbarLayout.ViewQueue(currentWindow, managerLength, currentMessage, decodedStream, true, colorSet);
        }

        private static bool ViewQueue(WindowType currentWindow, string managerLength, string currentMessage, Stream caption, bool colorSet, bool generatorCount)
        {
            // The stream position is saved and restored around the load, so a cached substitution
            // stream can be read again from the same point next time.
            long position = caption.Position;
            currentWindow.ChangeDomain = colorSet;
            currentWindow.SearchFile = DiskService.ToggleDisk(caption, currentMessage, managerLength, 0, true, generatorCount, false);
            caption.Position = position;
            return currentWindow.SearchFile != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table (DisableMenu) and the matching glyph-name array
        /// (IncreaseToolbar). It first picks a cmap subtable, then takes glyph names from Encoding,
        /// BaseEncoding and Differences. It then maps each name to a glyph by a rule chosen from
        /// the font Subtype and the program kind, and fills names for any glyphs left unnamed.
        /// </summary>
        private static void ConnectStub(WindowType currentWindow, PdfCosDictionary managerLength)
        {
            Menu cloneLine = currentWindow.SearchFile.CloneLine;
            int index1 = 0;
            // Tests the value-4 bit of SelectNode, which holds the descriptor Flags or the loaded
            // font's DisableServer value.
            bool flag = (currentWindow.SelectNode & 4) == 4;
            OtfEncodingRecordTable encodingRecord = (OtfEncodingRecordTable)null;
            if (cloneLine.SelectConfig != null && cloneLine.SelectConfig.Length != 0)
                encodingRecord = cloneLine.SelectConfig[0];
            DiskSet exitCommand = cloneLine.ExitCommand;
            // The loop does not stop at a match, so the last matching record in the table wins.
            // For example, if a platform 1/0 record comes before a 3/1 record, the 3/1 record is
            // chosen. If nothing matches, the first record stays in use.
            if (cloneLine.SelectConfig != null)
            {
                for (index1 = 0; index1 < cloneLine.SelectConfig.Length; ++index1)
                {
                    OtfEncodingRecordTable selectConfig = cloneLine.SelectConfig[index1];
                    if (exitCommand == DiskSet.managerLength)
                    {
                        if (selectConfig.PlatformID == (ushort)7)
                            encodingRecord = selectConfig;
                        else if (selectConfig.PlatformID == (ushort)3)
                        {
                            if (selectConfig.EncodingID == (ushort)1)
                                encodingRecord = selectConfig;
                        }
                    }
                    else if (exitCommand == DiskSet.currentWindow)
                    {
                        if (selectConfig.PlatformID == (ushort)1)
                        {
                            if (selectConfig.EncodingID == (ushort)0)
                                encodingRecord = selectConfig;
                        }
                        // For DiskSet.currentWindow programs, a 3/0 record is accepted only when
                        // the symbolic bit is set.
                        if (selectConfig.PlatformID == (ushort)3 && selectConfig.EncodingID == (ushort)1)
                            encodingRecord = selectConfig;
                        else if (flag && selectConfig.PlatformID == (ushort)3 && selectConfig.EncodingID == (ushort)0)
                            encodingRecord = selectConfig;
                    }
                }
            }
            if (encodingRecord != null)
                cloneLine.FormatActivator = encodingRecord;
            int num = 0;
            // Starts at all zeros, and a zero entry means no glyph. When Encoding is a dictionary
            // with neither BaseEncoding nor a default, the name array stays all null except for
            // Differences entries.
            ushort[] numArray = new ushort[256];
            string[] currentMessage = new string[256];
            PdfCosName pdfCosName1 = managerLength[PdfNames.Encoding] as PdfCosName;
            if (pdfCosName1 != null)
            {
                currentMessage = PageEditor.ToggleView(pdfCosName1.Value);
            }
            else
            {
                // BaseEncoding is used if present. Otherwise the fixed default encoding is used,
                // but only for fonts that are neither embedded nor symbolic, so embedded or
                // symbolic fonts keep their own order.
                if (managerLength[PdfNames.Encoding] is PdfCosDictionary pdfCosDictionary)
                {
                    if (pdfCosDictionary[PdfNames.BaseEncoding] is PdfCosName pdfCosName2)
                    {
                        currentMessage = PageEditor.ToggleView(pdfCosName2.Value);
                    }
                    else if (!currentWindow.ChangeDomain && !flag)
                        currentMessage = PageEditor.ToggleView(StoreLoader.SelectSymbol(37404));
                    // Differences is a mixed list: a number sets the current code, and each
                    // following name fills the next code. The name's first character is dropped,
                    // and names of length 1 or less are skipped. For example, [65 Xa Xb] assigns
                    // the name "a" to code 65 and "b" to code 66. Codes outside 0..255 are
                    // ignored.
                    if (pdfCosDictionary[PdfNames.Differences] is PdfCosArray pdfCosArray)
                    {
                        for (int index2 = 0; index2 < pdfCosArray.Length; ++index2)
                        {
                            if (pdfCosArray[index2] is PdfCosNumber pdfCosNumber)
                                num = (int)pdfCosNumber.Value;
                            if (pdfCosArray[index2] is PdfCosName pdfCosName3 && num >= 0 && num < currentMessage.Length && pdfCosName3.Value.Length > 1)
                                currentMessage[num++] = pdfCosName3.Value.Substring(1);
                        }
                    }
                }
                else if (currentWindow.ChangeDomain && currentWindow.SearchFile.CloneLine.ExitCommand == DiskSet.managerLength)
                    currentMessage = (currentWindow.SearchFile.CloneLine as OptionsDesigner).IncreaseToolbar;
                else if (!currentWindow.ChangeDomain && !flag)
                    currentMessage = PageEditor.ToggleView(StoreLoader.SelectSymbol(37404));
                else if (currentWindow.SearchFile.CloneLine.RemoveStream == StoreLoader.SelectSymbol(42102))
                    currentMessage = PageEditor.ToggleView(StoreLoader.SelectSymbol(3515));
                else if (currentWindow.SearchFile.CloneLine.RemoveStream == StoreLoader.SelectSymbol(42115))
                    currentMessage = PageEditor.ToggleView(StoreLoader.SelectSymbol(37511));
            }
            cloneLine.IncreaseToolbar = currentMessage;
            // Before any name mapping, each code maps to whatever glyph the font gives for the raw
            // code. Later passes overwrite only the codes that have a name.
            for (int index2 = 0; index2 < 256; ++index2)
                numArray[index2] = (ushort)cloneLine.ResolveDevice(index2);
            DiskSet diskSet;
            // Picks the name-mapping rule from the font Subtype. For two Subtypes, a
            // BookmarkEditor program supplies its own BatchBuildContext. A FunctionQueue program
            // then forces DiskSet.currentWindow, since that check runs second.
            string keyValueAsString = managerLength.GetKeyValueAsString(PdfNames.Subtype, "");
            if (keyValueAsString == StoreLoader.SelectSymbol(3420))
            {
                diskSet = DiskSet.managerLength;
                if (cloneLine is BookmarkEditor)
                    diskSet = (cloneLine as BookmarkEditor).BatchBuildContext;
                if (cloneLine is FunctionQueue)
                    diskSet = DiskSet.currentWindow;
            }
            else if (keyValueAsString == StoreLoader.SelectSymbol(3433))
            {
                diskSet = DiskSet.managerLength;
                if (cloneLine is BookmarkEditor)
                    diskSet = (cloneLine as BookmarkEditor).BatchBuildContext;
                if (cloneLine is FunctionQueue)
                    diskSet = DiskSet.currentWindow;
            }
            else if (keyValueAsString == StoreLoader.SelectSymbol(3450))
            {
                if (cloneLine is AssistantInfo || cloneLine is EditorStack)
                    diskSet = DiskSet.managerLength;
                else if (cloneLine is BookmarkEditor)
                    diskSet = (cloneLine as BookmarkEditor).BatchBuildContext;
                else
                    diskSet = DiskSet.currentWindow;
            }
            else if (keyValueAsString == StoreLoader.SelectSymbol(41918))
            {
                diskSet = DiskSet.managerLength;
            }
            else if (keyValueAsString == StoreLoader.SelectSymbol(41945))
            {
                diskSet = DiskSet.currentWindow;
            }
            else
            {
                diskSet = cloneLine.ExitCommand;
            }
            // DiskSet.managerLength programs resolve every named code directly by glyph name
            // through CloseCondition.
            if (diskSet == DiskSet.managerLength)
            {
                for (index1 = 0; index1 < 256; ++index1)
                {
                    if (currentMessage[index1] != null)
                        numArray[index1] = (ushort)cloneLine.CloseCondition(currentMessage[index1]);
                }
            }
            else if (diskSet == DiskSet.currentWindow)
            {
                // When a platform 3 cmap is chosen for a non-symbolic font, each name goes through
                // the Adobe glyph list to a Unicode value, which is then looked up in the cmap. An
                // unknown name gives glyph 0 rather than the raw-code glyph.
                if (!flag && cloneLine.FormatActivator != null && cloneLine.FormatActivator.PlatformID == (ushort)3)
                {
                    for (index1 = 0; index1 < 256; ++index1)
                    {
                        if (currentMessage[index1] != null)
                        {
                            int num2 = PdfAdobeGlyphList.LookupGlyphCode(currentMessage[index1]);
                            numArray[index1] = num2 != 0 ? (ushort)cloneLine.ResolveDevice(num2) : (ushort)0;
                        }
                    }
                }
                else if (!flag && cloneLine.FormatActivator != null && cloneLine.FormatActivator.PlatformID == (ushort)1)
                {
                    for (index1 = 0; index1 < 256; ++index1)
                    {
                        if (currentMessage[index1] != null)
                        {
                            // Position in the PageEditor.currentMessage name table serves as the
                            // platform 1 character code. Index 0 counts as not found and falls
                            // back to lookup by name.
                            int index2 = Array.IndexOf<string>(PageEditor.currentMessage, currentMessage[index1]);
                            numArray[index1] = index2 > 0 ? (ushort)cloneLine.ResolveDevice(index2) : (ushort)cloneLine.CloseCondition(currentMessage[index1]);
                        }
                    }
                }
                else if (cloneLine.FormatActivator == null || cloneLine.FormatActivator.Encoding != (PdfFontEncoding)1)
                {
                    for (index1 = 0; index1 < 256; ++index1)
                    {
                        if (currentMessage[index1] != null)
                        {
                            numArray[index1] = (ushort)cloneLine.CloseCondition(currentMessage[index1]);
                            if (numArray[index1] == (ushort)0)
                                numArray[index1] = (ushort)cloneLine.ResolveDevice(index1);
                        }
                    }
                }
            }
            // Gives a name to each code that has a glyph but no name, taking it from the
            // PageEditor.colorSet table when the font supplies none. Codes with glyph 0 keep a
            // null name.
            for (index1 = 0; index1 < 256; ++index1)
            {
                if (numArray[index1] != (ushort)0 && currentMessage[index1] == null)
                {
                    if (cloneLine.IncreaseToolbar != null && cloneLine.IncreaseToolbar[index1] != null)
                        currentMessage[index1] = cloneLine.IncreaseToolbar[index1];
                    else
                        currentMessage[index1] = PageEditor.colorSet[index1];
                }
            }
            cloneLine.IncreaseToolbar = currentMessage;
            currentWindow.DisableMenu = numArray;
            // Single-byte fonts get a fixed ContextSet. When Encoding was given as a name, that
            // name is recorded on it as well.
            currentWindow.LoadPackage = ContextSet.SelectForm(true, 1);
            if (pdfCosName1 == null)
                return;
            currentWindow.LoadPackage.ConnectStub = pdfCosName1.Value;
        }

        private static void ToggleView(WindowType currentWindow, PdfCosDictionary managerLength)
        {
            ToolbarLayout.ToggleView(currentWindow, managerLength, 1.0);
        }

        /// <summary>
        /// The scale factor multiplies each Widths entry. It is 1.0 for ordinary fonts and
        /// FontMatrix M11 × 1000 from ReduceSymbol. For example, M11 = 0.002 gives a factor of 2,
        /// so a width of 300 becomes 600.
        /// </summary>
        private static void ToggleView(WindowType currentWindow, PdfCosDictionary managerLength, double currentMessage)
        {
            // With a Widths array, MissingWidth (cast to ushort) becomes the default width in
            // ExitBookmark slot 2. This line writes into the existing ExitBookmark array.
            currentWindow.ExitBookmark[2] = (ushort)currentWindow.OrderQueue;
            if (managerLength[PdfNames.Widths] is PdfCosArray pdfCosArray)
            {
                int keyValueAsNumber1 = (int)managerLength.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
                int keyValueAsNumber2 = (int)managerLength.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
                // An out-of-range FirstChar/LastChar pair (outside 0..255, or first > last)
                // collapses to the single code 0. GenerateRegistry then holds just one triple.
                if (keyValueAsNumber1 < 0 || keyValueAsNumber2 > (int)byte.MaxValue || keyValueAsNumber1 > keyValueAsNumber2)
                    keyValueAsNumber1 = keyValueAsNumber2 = 0;
                // GenerateRegistry stores triples [firstCode, lastCode, width], one per code. For
                // example, FirstChar 32, LastChar 33 and Widths [250 333] give [32,32,250,
                // 33,33,333].
                currentWindow.GenerateRegistry = new int[3 * (keyValueAsNumber2 - keyValueAsNumber1 + 1)];
                int num2 = keyValueAsNumber2 - keyValueAsNumber1 + 1;
                // A Widths array shorter than the range leaves the trailing triples all zero, so
                // those codes read as code 0 with width 0.
                if (num2 > pdfCosArray.Length)
                    num2 = pdfCosArray.Length;
                for (int index = 0; index < num2; ++index)
                {
                    int num3 = (int)(pdfCosArray.GetElementAsNumber(index) * currentMessage);
                    currentWindow.GenerateRegistry[3 * index] = index + keyValueAsNumber1;
                    currentWindow.GenerateRegistry[3 * index + 1] = index + keyValueAsNumber1;
                    currentWindow.GenerateRegistry[3 * index + 2] = num3;
                }
            }
            else
            {
                // Without a Widths array, the default width over 0..65535 is 1000, and widths come
                // from AssistantInfo.PublishPartition. That call uses the BaseFont name, or a
                // fixed name when it is empty, plus the glyph names set by ConnectStub.
                currentWindow.ExitBookmark = new int[3] { 0, (int)ushort.MaxValue, 1000 };
                string keyValueAsString = managerLength.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (keyValueAsString == "")
                    keyValueAsString = StoreLoader.SelectSymbol(3386);
                currentWindow.GenerateRegistry = AssistantInfo.PublishPartition(keyValueAsString, currentWindow.SearchFile.CloneLine.IncreaseToolbar);
            }
        }

        /// <summary>
        /// Builds the record for a CID descendant font. Steps: pick a code map from Encoding, load
        /// the program through ResolvePage with the CID flag, read CIDToGIDMap, take DW as the
        /// default width, then parse W and W2. The currentMessage argument is not read here.
        /// Returns null when there is no FontDescriptor or no program loads.
        /// </summary>
        private static WindowType CloneLine(PdfCosDictionary currentWindow, PdfCosObject managerLength, PdfCosStream currentMessage, PdfFontSubstitution caption)
        {
            WindowType currentWindow1 = new WindowType();
            if (!(currentWindow[PdfNames.FontDescriptor] is PdfCosDictionary managerLength1))
                return (WindowType)null;
            string str = "";
            if (currentWindow[PdfNames.CIDSystemInfo] is PdfCosDictionary pdfCosDictionary)
            {
                string keyValueAsString1 = pdfCosDictionary.GetKeyValueAsString(PdfNames.Registry, "");
                string keyValueAsString2 = pdfCosDictionary.GetKeyValueAsString(PdfNames.Ordering, "");
                // Joins Registry and Ordering with a fixed separator. When the program is not
                // embedded, the result selects one of the predefined collection maps further down.
                str = keyValueAsString1 + StoreLoader.SelectSymbol(37401) + keyValueAsString2;
            }
            if (managerLength is PdfCosName pdfCosName)
            {
                // Two fixed Encoding names select the built-in ContextSet forms, with the first
                // argument true for one name and false for the other. Any other name is looked up
                // as a predefined map by OrderQueue.
                if (pdfCosName.Value == StoreLoader.SelectSymbol(42140))
                    currentWindow1.LoadPackage = ContextSet.SelectForm(true, 2);
                else if (pdfCosName.Value == StoreLoader.SelectSymbol(42163))
                    currentWindow1.LoadPackage = ContextSet.SelectForm(false, 2);
                else
                    currentWindow1.LoadPackage = ContextSet.OrderQueue(pdfCosName.Value);
            }
            else if (managerLength is PdfCosStream)
            {
                // For an embedded map stream, two CMapName values short-cut to predefined maps.
                // Any other stream is parsed by NavigateClient.
                if (((PdfCosDictionary)(managerLength as PdfCosStream))[PdfNames.CMapName] is PdfCosName pdfCosName1)
                {
                    if (pdfCosName1.Value == StoreLoader.SelectSymbol(42186))
                        currentWindow1.LoadPackage = ContextSet.OrderQueue(StoreLoader.SelectSymbol(954));
                    else if (pdfCosName1.Value == StoreLoader.SelectSymbol(42205))
                        currentWindow1.LoadPackage = ContextSet.SelectForm(true, 2);
                }
                if (currentWindow1.LoadPackage == null)
                    currentWindow1.LoadPackage = ContextSet.NavigateClient(managerLength as PdfCosStream);
            }
            string keyValueAsString = currentWindow.GetKeyValueAsString(PdfNames.Subtype, "");
            ToolbarLayout.ResolvePage(currentWindow1, managerLength1, currentWindow.GetKeyValueAsString(PdfNames.BaseFont, ""), keyValueAsString, true, caption);
            Menu cloneLine = currentWindow1.SearchFile.CloneLine;
            if (cloneLine == null)
                return (WindowType)null;
            DiskSet exitCommand = cloneLine.ExitCommand;
            // CIDToGIDMap as a stream holds one big-endian 16-bit glyph id per CID. For example,
            // the bytes 0x01 0x2C at offset 4 give CID 2 the glyph 300. An odd trailing byte is
            // dropped by the division by 2.
            if (currentWindow[PdfNames.CIDToGIDMap] is PdfCosStream && (Object)(currentWindow[PdfNames.CIDToGIDMap] as PdfCosStream) != null)
            {
                PdfStream decodedStream = (currentWindow[PdfNames.CIDToGIDMap] as PdfCosStream).DecodedStream;
                currentWindow1.DisableMenu = new ushort[decodedStream.Length / 2L];
                int num = 0;
                while (num < currentWindow1.DisableMenu.Length)
                {
                    int index = num + 1;
                    currentWindow1.DisableMenu[num] = (ushort)((uint)(ushort)((uint)decodedStream.ReadByte() << 8) + (uint)decodedStream.ReadByte());
                    num = index;
                }
            }
            else if (!currentWindow1.ChangeDomain)
            {
                cloneLine.NavigateTreeNode();
                if (str == StoreLoader.SelectSymbol(42226))
                    currentWindow1.BatchBuildDockingPane = ContextSet.OrderQueue(StoreLoader.SelectSymbol(339));
                else if (str == StoreLoader.SelectSymbol(42247))
                    currentWindow1.BatchBuildDockingPane = ContextSet.OrderQueue(StoreLoader.SelectSymbol(372));
                else if (str == StoreLoader.SelectSymbol(42266))
                    currentWindow1.BatchBuildDockingPane = ContextSet.OrderQueue(StoreLoader.SelectSymbol(465));
                else if (str == StoreLoader.SelectSymbol(42291))
                    currentWindow1.BatchBuildDockingPane = ContextSet.OrderQueue(StoreLoader.SelectSymbol(502));
                else if (str == StoreLoader.SelectSymbol(42316))
                    currentWindow1.BatchBuildDockingPane = ContextSet.OrderQueue(StoreLoader.SelectSymbol(539));
            }
            // DeleteMenu takes the code map's CloneLine value, so LoadPackage must already be set
            // from Encoding at this point.
            currentWindow1.DeleteMenu = currentWindow1.LoadPackage.CloneLine;
            // For DiskSet.currentWindow and DiskSet.currentMessage programs, the CIDToGIDMap
            // stream is read a second time with PdfNumberReader. The result replaces the
            // DisableMenu built above.
            if (exitCommand == DiskSet.currentWindow || exitCommand == DiskSet.currentMessage)
            {
                if (currentWindow[PdfNames.CIDToGIDMap] is PdfCosStream pdfCosStream)
                {
                    byte[] numArray = new byte[64];
                    PdfStream decodedStream = pdfCosStream.DecodedStream;
                    currentWindow1.DisableMenu = new ushort[decodedStream.Length / 2L];
                    for (int index = 0; index < currentWindow1.DisableMenu.Length; ++index)
                        currentWindow1.DisableMenu[index] = PdfNumberReader.ReadUShort((Stream)decodedStream, numArray);
                }
            }
            // DW defaults to 1000 when absent and is cast to ushort before becoming the width in
            // the catch-all range 0..65535.
            ushort keyValueAsNumber = (ushort)currentWindow.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
            currentWindow1.ExitBookmark = new int[3]
            {
                0,
                (int) ushort.MaxValue,
                (int) keyValueAsNumber
            };
            // W becomes sorted triples [firstCID, lastCID, width]. Two forms are read: "c [w1 w2
            // …]", which gives one triple per CID, and "cFirst cLast w", which gives one triple
            // for the range. For example, [1 [500 600] 10 20 700] gives (1,1,500), (2,2,600) and
            // (10,20,700), and a leading (0,0,0) is then added.
            if (currentWindow[PdfNames.W] is PdfCosArray pdfCosArray)
            {
                List<int> intList = new List<int>();
                int num = 0;
                int length = pdfCosArray.Length;
                int index = 0;
                while (index + 1 < length)
                {
                    int num1 = (int)(ushort)pdfCosArray.GetElementAsNumber(index);
                    PdfCosArray pdfCosArray2 = pdfCosArray[index + 1] as PdfCosArray;
                    num = intList.Count;
                    // Walks back over the earlier triples while the new start CID is smaller, so
                    // entries given out of order are inserted before the larger ones. For example,
                    // [10 20 700 1 [500]] yields (1,1,500) followed by (10,20,700).
                    for (int index1 = intList.Count - 3; index1 >= 0 && num1 < intList[index1]; index1 -= 3)
                        num = index1;
                    if (pdfCosArray2 != null)
                    {
                        int length1 = pdfCosArray2.Length;
                        for (int index2 = 0; index2 < length1; ++index2)
                        {
                            int elementAsNumber = (int)pdfCosArray2.GetElementAsNumber(index2);
                            intList.Insert(num++, (int)(ushort)(num1 + index2));
                            intList.Insert(num++, (int)(ushort)(num1 + index2));
                            intList.Insert(num++, elementAsNumber);
                        }
                        index += 2;
                    }
                    else
                    {
                        // A range entry needs all three numbers. If the array ends early, parsing
                        // stops and the triples read so far are kept.
                        if (index + 2 >= length)
                            break;
                        int elementAsNumber2 = (int)pdfCosArray.GetElementAsNumber(index + 1);
                        int elementAsNumber3 = (int)pdfCosArray.GetElementAsNumber(index + 2);
                        intList.Insert(num++, num1);
                        intList.Insert(num++, elementAsNumber2);
                        intList.Insert(num++, elementAsNumber3);
                        index += 3;
                    }
                }
                // When the first run does not start at CID 0, an all-zero triple is put in front,
                // so the list always opens at CID 0.
                if (intList.Count > 0 && intList[0] != 0)
                    intList.InsertRange(0, (IEnumerable<int>)new int[3]);
                currentWindow1.GenerateRegistry = intList.ToArray();
            }
            // W2 is parsed the same way but into 5-tuples [firstCID, lastCID, w1y, vx, vy]. The
            // array form reads each inner array three numbers at a time, so a trailing remainder
            // of one or two numbers is ignored. A range entry needs five numbers in total.
            if (currentWindow[PdfNames.W2] is PdfCosArray pdfCosArray1)
            {
                List<int> intList = new List<int>();
                int num = 0;
                int length = pdfCosArray1.Length;
                int index = 0;
                while (index + 1 < length)
                {
                    int num1 = (int)(ushort)pdfCosArray1.GetElementAsNumber(index);
                    PdfCosArray pdfCosArray3 = pdfCosArray1[index + 1] as PdfCosArray;
                    num = intList.Count;
                    // Uses the same backward scan as the W parsing above, but with a stride of 5
                    // to match the tuple size.
                    for (int index1 = intList.Count - 5; index1 >= 0 && num1 < intList[index1]; index1 -= 5)
                        num = index1;
                    if (pdfCosArray3 != null)
                    {
                        int num2 = pdfCosArray3.Length / 3;
                        for (int index2 = 0; index2 < num2; ++index2)
                        {
                            int elementAsNumber1 = (int)pdfCosArray3.GetElementAsNumber(3 * index2);
                            int elementAsNumber2 = (int)pdfCosArray3.GetElementAsNumber(3 * index2 + 1);
                            int elementAsNumber3 = (int)pdfCosArray3.GetElementAsNumber(3 * index2 + 2);
                            intList.Insert(num++, (int)(ushort)(num1 + index2));
                            intList.Insert(num++, (int)(ushort)(num1 + index2));
                            intList.Insert(num++, elementAsNumber1);
                            intList.Insert(num++, elementAsNumber2);
                            intList.Insert(num++, elementAsNumber3);
                        }
                        index += 2;
                    }
                    else
                    {
                        if (index + 4 >= length)
                            break;
                        int elementAsNumber1 = (int)pdfCosArray1.GetElementAsNumber(index + 1);
                        int elementAsNumber2 = (int)pdfCosArray1.GetElementAsNumber(index + 2);
                        int elementAsNumber3 = (int)pdfCosArray1.GetElementAsNumber(index + 3);
                        int elementAsNumber4 = (int)pdfCosArray1.GetElementAsNumber(index + 4);
                        intList.Insert(num++, num1);
                        intList.Insert(num++, elementAsNumber1);
                        intList.Insert(num++, elementAsNumber2);
                        intList.Insert(num++, elementAsNumber3);
                        intList.Insert(num++, elementAsNumber4);
                        index += 5;
                    }
                }
                // An all-zero 5-tuple is put in front when the first run does not start at CID 0,
                // just as with W.
                if (intList.Count > 0 && intList[0] != 0)
                    intList.InsertRange(0, (IEnumerable<int>)new int[5]);
                currentWindow1.CopyToolbar = intList.ToArray();
            }
            return currentWindow1;
        }

        /// <summary>
        /// Builds a record for a font whose glyphs are defined in CharProcs. A font object is
        /// created by ToggleDisk from a fixed type with no stream and no name. FontMatrix and
        /// FontBBox set its matrix and bounds, and the usual encoding and width steps follow, with
        /// widths scaled by the matrix.
        /// </summary>
        internal static WindowType ReduceSymbol(PdfCosDictionary currentWindow)
        {
            string keyValueAsString = currentWindow.GetKeyValueAsString(PdfNames.BaseFont, "");
            WindowType currentWindow1 = new WindowType();
            currentWindow1.SearchFile = DiskService.ToggleDisk((Stream)null, StoreLoader.SelectSymbol(3469), "", 0, false, false, false);
            TreeNodeCollection cloneLine = currentWindow1.SearchFile.CloneLine as TreeNodeCollection;
            // FontMatrix is used only when it has exactly six numbers, and FontBBox only when it
            // has exactly four. Otherwise the values the TreeNodeCollection already holds are
            // kept.
            if (currentWindow[PdfNames.FontMatrix] is PdfCosArray pdfCosArray && pdfCosArray.Length == 6)
            {
                double[] numArray = SolutionManager.SelectSymbol(pdfCosArray);
                cloneLine.DeletePlugin = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
            }
            if (currentWindow[PdfNames.FontBBox] is PdfCosArray currentWindow2 && currentWindow2.Length == 4)
                cloneLine.InsertNetwork = SolutionManager.SelectSymbol(currentWindow2);
            // The bounding box is converted from glyph space through the font matrix. Both fields
            // are read here whether or not the dictionary supplied them.
            cloneLine.InsertNetwork = cloneLine.DeletePlugin.TransformRectangle(cloneLine.InsertNetwork[0], cloneLine.InsertNetwork[1], cloneLine.InsertNetwork[2], cloneLine.InsertNetwork[3]);
            ToolbarLayout.ConnectStub(currentWindow1, currentWindow);
            // Scaling by M11 × 1000 turns glyph-space widths into thousandths of text space. With
            // the common M11 = 0.001, the widths pass through unchanged.
            ToolbarLayout.ToggleView(currentWindow1, currentWindow, cloneLine.DeletePlugin.M11 * 1000.0);
            // CharProcs is handed to the font object only after the encoding and widths are built.
            if (currentWindow[PdfNames.CharProcs] is PdfCosDictionary managerLength)
                cloneLine.RebuildSymbol(managerLength);
            return currentWindow1;
        }
    }
}
