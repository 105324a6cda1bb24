/*
 * Builds the glyph lookup and width data that rendering needs from a PDF font dictionary, and
 * returns it as a PathDesigner for simple fonts, Type0 composite fonts and Type3 fonts. Each entry
 * point first puts a loaded font program into ChangeView. IncreaseFunction decides whether that
 * program comes from an embedded font file, a PdfFontSubstitution mapping or a lookup by name
 * through SymbolInvoker.OrderPage, and it records the descriptor metrics. Simple and Type3 fonts
 * then go through NavigateEditor, which fills a 256-entry code-to-glyph table and the glyph names,
 * and then FreeQueue, which builds width triples. Composite fonts instead get a CMap, an optional
 * CIDToGIDMap table and width entries from W and W2 in JoinToolbox. Later steps read what earlier
 * ones stored on the PathDesigner, so the call order inside each entry point matters.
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

namespace MivaFen.Render.Uwp
{
    /// <summary>
    /// Holds static helpers only. JoinTemplate and LoadDrive return null when no usable font
    /// program or encoding could be set up, while CopyImage always returns its PathDesigner.
    /// </summary>
    class PageDesigner
    {
        /// <summary>
        /// Builds a PathDesigner for a simple font dictionary. It loads the font program, maps the
        /// 256 codes to glyphs and builds widths, and it returns null when no font program could be
        /// loaded.
        /// </summary>
        internal static PathDesigner JoinTemplate(PdfCosDictionary activeCategory, PdfFontSubstitution nextLine)
        {
            string baseFont = activeCategory.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subtype = activeCategory.GetKeyValueAsString(PdfNames.Subtype, "");
            // useBuiltInEncoding is true when Encoding is missing or is a name rather than a
            // dictionary. Only the path without a descriptor uses it, as the last argument passed
            // on to OrderPage.
            bool useBuiltInEncoding = (activeCategory[PdfNames.Encoding] as PdfCosDictionary) == null;
            PathDesigner pathDesigner = new PathDesigner();
            // With a descriptor, IncreaseFunction chooses among the embedded, substituted and
            // by-name sources. Passing userDataToken false allows its Courier fallback.
            if (activeCategory[PdfNames.FontDescriptor] is PdfCosDictionary fontDescriptor)
            {
                IncreaseFunction(pathDesigner, fontDescriptor, baseFont, subtype, userDataToken: false, nextLine);
            }
            else
            {
                // ZapfDingbats always uses its built-in encoding, even when the dictionary gives
                // an Encoding dictionary.
                if (baseFont == "/ZapfDingbats")
                {
                    useBuiltInEncoding = true;
                }
                DisconnectProject(pathDesigner, baseFont, manager: false, useBuiltInEncoding);
            }
            // This check has to come first, because NavigateEditor and FreeQueue both dereference
            // ChangeView.JoinToolbox.
            if (pathDesigner.ChangeView.JoinToolbox == null)
            {
                return null;
            }
            // NavigateEditor must run before FreeQueue, because it stores the final glyph names in
            // InsertBitmap, and FreeQueue reads those names when there is no Widths array.
            NavigateEditor(pathDesigner, activeCategory);
            FreeQueue(pathDesigner, activeCategory);
            return pathDesigner;
        }

        /// <summary>
        /// Builds a PathDesigner for a Type0 font from its first descendant CIDFont. It returns
        /// null when DescendantFonts is missing or empty, when its first element is not a
        /// dictionary, or when that element is not CIDFontType0 or CIDFontType2.
        /// </summary>
        internal static PathDesigner LoadDrive(PdfCosDictionary activeCategory, PdfFontSubstitution nextLine)
        {
            if (!(activeCategory[PdfNames.DescendantFonts] is PdfCosArray descendantFonts) || descendantFonts.Length == 0)
            {
                return null;
            }

            // Only the first descendant is used; any further entries are ignored.
            if (!(descendantFonts[0] is PdfCosDictionary cidFont))
            {
                return null;
            }

            string cidSubtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (cidSubtype != "/CIDFontType0" && cidSubtype != "/CIDFontType2")
            {
                return null;
            }

            PdfCosObject encodingDict = activeCategory[PdfNames.Encoding];
            PdfCosStream toUnicodeStream = activeCategory[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = activeCategory.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            // This overwrites BaseFont in the descendant dictionary itself with the Type0 font's
            // name. JoinToolbox later reads BaseFont from that dictionary to look up substitutions
            // and to load by name.
            if (baseFont != cidBaseFont)
            {
                cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }
            return JoinToolbox(cidFont, encodingDict, toUnicodeStream, nextLine);
        }

        /// <summary>
        /// Loads the font program into ChangeView and copies metrics from the descriptor. Here
        /// nextLine is the descriptor, manager is BaseFont, idToken is the PDF Subtype and
        /// userDataToken is true for CID fonts. Sources are tried in this order: forced default
        /// substitute, forced per-name substitute, embedded file, per-name substitute, default
        /// substitute, and finally lookup by name.
        /// </summary>
        private static void IncreaseFunction(PathDesigner activeCategory, PdfCosDictionary nextLine, string manager, string idToken, bool userDataToken, PdfFontSubstitution lastReason)
        {
            // FontName is used only when BaseFont is empty. The substitution keys are still built
            // from manager, so an empty BaseFont looks up ";forcesubstitution" and "".
            string fontName = manager;
            if (fontName == "")
            {
                fontName = nextLine.GetKeyValueAsString(PdfNames.FontName, "");
            }
            // Flags goes into BuildActivator, where NavigateEditor tests bit value 4.
            // DisconnectProject may later replace it with the loaded font's own flags.
            activeCategory.BuildActivator = (int)nextLine.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
            activeCategory.UpdateFile = nextLine.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            activeCategory.SelectFile = nextLine.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            activeCategory.DisposeClient = nextLine.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            activeCategory.OrderDevice = nextLine.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            activeCategory.SelectEmulator = nextLine.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            activeCategory.OrderReference = nextLine.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
            PdfCosStream fontFile = nextLine[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = nextLine[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = nextLine[PdfNames.FontFile3] as PdfCosStream;
            // FontFile takes precedence over FontFile2, which takes precedence over FontFile3.
            PdfCosStream fontFileStream = ((fontFile != null) ? fontFile : ((fontFile2 == null) ? fontFile3 : fontFile2));
            // OpenMemory marks the font as embedded, and NavigateEditor's encoding choices depend
            // on it. Every substitution branch resets it to false.
            activeCategory.OpenMemory = fontFileStream != null;
            // A forced entry wins even over an embedded font program. The first PathDesigner that
            // loads a mapping is cached in lastReason.IncreaseFunction under its key, and later
            // fonts with the same key copy its ChangeView rather than loading the stream again.
            if (lastReason != null && lastReason.Mappings.ContainsKey("/Default;forcesubstitution"))
            {
                if (!lastReason.IncreaseFunction.ContainsKey("/Default;forcesubstitution"))
                {
                    DeleteNetwork(activeCategory, fontName, idToken, lastReason.Mappings["/Default;forcesubstitution"], userDataToken: false, userDataToken);
                    lastReason.IncreaseFunction["/Default;forcesubstitution"] = activeCategory;
                }
                // OpenMemory is forced false, so NavigateEditor picks encodings for the substitute
                // as it would for a non-embedded font.
                activeCategory.ChangeView = lastReason.IncreaseFunction["/Default;forcesubstitution"].ChangeView;
                activeCategory.OpenMemory = false;
            }
            else if (lastReason != null && lastReason.Mappings.ContainsKey(manager + ";forcesubstitution"))
            {
                if (!lastReason.IncreaseFunction.ContainsKey(manager + ";forcesubstitution"))
                {
                    DeleteNetwork(activeCategory, fontName, idToken, lastReason.Mappings[manager + ";forcesubstitution"], userDataToken: false, userDataToken);
                    lastReason.IncreaseFunction[manager + ";forcesubstitution"] = activeCategory;
                }
                activeCategory.ChangeView = lastReason.IncreaseFunction[manager + ";forcesubstitution"].ChangeView;
                activeCategory.OpenMemory = false;
            }
            else if (fontFileStream != null)
            {
                DeleteNetwork(activeCategory, fontName, idToken, fontFileStream, userDataToken);
            }
            else if (lastReason != null && lastReason.Mappings.ContainsKey(manager))
            {
                if (!lastReason.IncreaseFunction.ContainsKey(manager))
                {
                    DeleteNetwork(activeCategory, fontName, idToken, lastReason.Mappings[manager], userDataToken: false, userDataToken);
                    lastReason.IncreaseFunction[manager] = activeCategory;
                }
                activeCategory.ChangeView = lastReason.IncreaseFunction[manager].ChangeView;
                activeCategory.OpenMemory = false;
            }
            else if (lastReason != null && lastReason.Mappings.ContainsKey("/Default"))
            {
                if (!lastReason.IncreaseFunction.ContainsKey("/Default"))
                {
                    DeleteNetwork(activeCategory, fontName, idToken, lastReason.Mappings["/Default"], userDataToken: false, userDataToken);
                    lastReason.IncreaseFunction["/Default"] = activeCategory;
                }
                activeCategory.ChangeView = lastReason.IncreaseFunction["/Default"].ChangeView;
                activeCategory.OpenMemory = false;
            }
            else
            {
                // This is the last resort. A non-CID font whose name ActionLoader.DisableProcess
                // accepts, and whose subtype is not TrueType, is loaded through DisconnectProject
                // with its third argument true. All other fonts are loaded by name and subtype
                // through SaveIcon, which passes the CID flag on to OrderPage.
                if (!userDataToken && ActionLoader.DisableProcess(fontName) && idToken != "/TrueType")
                {
                    DisconnectProject(activeCategory, manager, manager: true, idToken: false);
                }
                else
                {
                    SaveIcon(activeCategory, manager, idToken, idToken: true, userDataToken);
                }
            }

            // The Courier fallback applies only to simple fonts. For CID fonts ChangeView can stay
            // empty, and JoinToolbox then returns null.
            if (activeCategory.ChangeView == null || activeCategory.ChangeView.JoinToolbox == null)
            {
                if (!userDataToken)
                {
                    DisconnectProject(activeCategory, "/CourierNew", manager: false, idToken: false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name with no stream and passes idToken as the last argument of
        /// OrderPage. When a font results, BuildActivator is replaced by its ListBuilder, so the
        /// descriptor Flags stored earlier no longer apply.
        /// </summary>
        private static void DisconnectProject(PathDesigner activeCategory, string nextLine, bool manager, bool idToken)
        {
            activeCategory.OpenMemory = false;
            activeCategory.ChangeView = SymbolInvoker.OrderPage(null, "", nextLine, 0, true, false, idToken);
            if (activeCategory.ChangeView.JoinToolbox != null)
            {
                activeCategory.BuildActivator = activeCategory.ChangeView.JoinToolbox.ListBuilder;
            }
        }

        /// <summary>
        /// Loads a font by name (nextLine) and subtype (manager) with no stream. It marks the font
        /// as not embedded and passes userDataToken on to OrderPage.
        /// </summary>
        private static void SaveIcon(PathDesigner activeCategory, string nextLine, string manager, bool idToken, bool userDataToken)
        {
            activeCategory.OpenMemory = false;
            activeCategory.ChangeView = SymbolInvoker.OrderPage(null, manager, nextLine, 0, true, userDataToken, false);
        }

        /// <summary>
        /// Takes the subtype from the font-file stream's own Subtype entry if it has one, and
        /// otherwise keeps the descriptor's subtype. It then loads the decoded stream with
        /// OpenMemory set true.
        /// </summary>
        private static bool DeleteNetwork(PathDesigner activeCategory, string nextLine, string manager, PdfCosStream idToken, bool userDataToken)
        {
            manager = ((PdfCosDictionary)idToken).GetKeyValueAsString(PdfNames.Subtype, manager);
            PdfStream stream = idToken.DecodedStream;
            return DeleteNetwork(activeCategory, nextLine, manager, stream, userDataToken: true, userDataToken);
        }

        /// <summary>
        /// OpenMemory is set from userDataToken, and lastReason goes on to OrderPage. The stream's
        /// Position is saved and restored around the load, so the same stream can be read again
        /// from where it was. Returns whether ChangeView was set.
        /// </summary>
        private static bool DeleteNetwork(PathDesigner activeCategory, string nextLine, string manager, Stream idToken, bool userDataToken, bool lastReason)
        {
            long position = idToken.Position;
            activeCategory.OpenMemory = userDataToken;
            activeCategory.ChangeView = SymbolInvoker.OrderPage(idToken, manager, nextLine, 0, true, lastReason, false);
            idToken.Position = position;
            if (activeCategory.ChangeView != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps each one-byte code to a glyph id in ListFile and settles the glyph names in
        /// InsertBitmap. It picks a cmap subtable, builds names from Encoding, and then replaces
        /// the default code lookups with lookups by name or by Unicode, depending on the scope.
        /// </summary>
        private static void NavigateEditor(PathDesigner activeCategory, PdfCosDictionary nextLine)
        {
            StreamEditor font = activeCategory.ChangeView.JoinToolbox;
            int index = 0;
            // Bit value 4 of the descriptor Flags is the PDF Symbolic flag.
            bool symbolic = (activeCategory.BuildActivator & 4) == 4;
            OtfEncodingRecordTable cmapTable = null;
            // The first cmap record is the default when no preferred record matches below.
            if (font.QuoteProcess != null && font.QuoteProcess.Length != 0)
            {
                cmapTable = font.QuoteProcess[0];
            }

            PaneScope scope = font.ViewDatabase;
            // The scan does not stop at a match, so the last matching record in table order wins.
            // For example, under PaneScope.activeCategory with records (1,0) then (3,1), the (3,1)
            // record is chosen.
            if (font.QuoteProcess != null)
            {
                index = 0;
                while (index < font.QuoteProcess.Length)
                {
                    OtfEncodingRecordTable record = font.QuoteProcess[index];
                    if (scope == PaneScope.nextLine)
                    {
                        // Platform 3 with encoding 1 is the Windows Unicode BMP cmap.
                        if (record.PlatformID == 7)
                        {
                            cmapTable = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            cmapTable = record;
                        }
                    }
                    else if (scope == PaneScope.activeCategory)
                    {
                        // (1,0) is the Mac Roman cmap. The (3,0) Windows Symbol cmap is considered
                        // only when the font is symbolic.
                        if (record.PlatformID == 1 && record.EncodingID == 0)
                        {
                            cmapTable = record;
                        }
                        else if (record.PlatformID == 3 && record.EncodingID == 1)
                        {
                            cmapTable = record;
                        }
                        else if (symbolic && record.PlatformID == 3 && record.EncodingID == 0)
                        {
                            cmapTable = record;
                        }
                    }
                    index++;
                }
            }

            if (cmapTable != null)
            {
                // If nothing was found, ConnectComponent keeps its current value.
                font.ConnectComponent = cmapTable;
            }
            int code = 0;
            ushort[] glyphIds = new ushort[256];
            string[] glyphNames = new string[256];
            PdfCosName encodingName = nextLine[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                // A named encoding supplies the whole name array.
                glyphNames = TeltanexToken.FreeQueue(encodingName.Value);
            }
            else if (nextLine[PdfNames.Encoding] is PdfCosDictionary encodingDictionary)
            {
                PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                if (baseEncoding != null)
                {
                    glyphNames = TeltanexToken.FreeQueue(baseEncoding.Value);
                }
                else if (!activeCategory.OpenMemory && !symbolic)
                {
                    glyphNames = TeltanexToken.FreeQueue("/StandardEncoding");
                }

                // In Differences, a number sets the current code, and each following name is
                // stored at that code before the code advances. For example, [32 /space /exclam 65
                // /A] gives 32 "space", 33 "exclam" and 65 "A", each without its slash. A name out
                // of range, or a bare "/", is skipped without advancing the code.
                if (encodingDictionary[PdfNames.Differences] is PdfCosArray differences)
                {
                    index = 0;
                    while (index < differences.Length)
                    {
                        if (differences[index] is PdfCosNumber number)
                        {
                            code = (int)number.Value;
                        }

                        if (differences[index] is PdfCosName glyphName && code >= 0 && code < glyphNames.Length && glyphName.Value.Length > 1)
                        {
                            glyphNames[code++] = glyphName.Value.Substring(1);
                        }
                        index++;
                    }
                }
            }
            else if (activeCategory.OpenMemory && activeCategory.ChangeView.JoinToolbox.ViewDatabase == PaneScope.nextLine)
            {
                glyphNames = (activeCategory.ChangeView.JoinToolbox as LineHelper).InsertBitmap;
            }
            else if (!activeCategory.OpenMemory && !symbolic)
            {
                glyphNames = TeltanexToken.FreeQueue("/StandardEncoding");
            }
            else if (activeCategory.ChangeView.JoinToolbox.BatchBuildDisk == "Symbol")
            {
                glyphNames = TeltanexToken.FreeQueue("/Symbol");
            }
            else if (activeCategory.ChangeView.JoinToolbox.BatchBuildDisk == "ZapfDingbats")
            {
                glyphNames = TeltanexToken.FreeQueue("/ZapfDingbats");
            }

            // The names are stored before the first pass, which looks up every code directly as a
            // character code. Those results remain wherever the passes below set nothing.
            font.InsertBitmap = glyphNames;
            for (index = 0; index < 256; index++)
            {
                glyphIds[index] = (ushort)font.ResolveVector(index);
            }

            string subtype = nextLine.GetKeyValueAsString(PdfNames.Subtype, "");
            // The scope is chosen again from the PDF Subtype and the class of the font. Subtypes
            // not listed here, such as Type3, keep the font's ViewDatabase.
            switch (subtype)
            {
                case "/TrueType":
                    scope = ((font is ActionLoader || font is RegistryDesigner) ? PaneScope.nextLine : ((!(font is DeploymentList)) ? PaneScope.activeCategory : (font as DeploymentList).CheckMenu));
                    break;
                case "/MMType1":
                    scope = PaneScope.nextLine;
                    if (font is DeploymentList)
                    {
                        scope = (font as DeploymentList).CheckMenu;
                    }
                    if (font is ControlSettings)
                    {
                        scope = PaneScope.activeCategory;
                    }
                    break;
                case "/Type1":
                    scope = PaneScope.nextLine;
                    if (font is DeploymentList)
                    {
                        scope = (font as DeploymentList).CheckMenu;
                    }
                    if (font is ControlSettings)
                    {
                        scope = PaneScope.activeCategory;
                    }
                    break;
                case "/CIDFontType2":
                    scope = PaneScope.activeCategory;
                    break;
                case "/CIDFontType0":
                    scope = PaneScope.nextLine;
                    break;
            }

            // Under PaneScope.nextLine, every code that has a name is looked up by that glyph
            // name, and this replaces its code lookup.
            if (scope == PaneScope.nextLine)
            {
                for (index = 0; index < 256; index++)
                {
                    if (glyphNames[index] != null)
                    {
                        glyphIds[index] = (ushort)font.ExtractDeployment(glyphNames[index]);
                    }
                }
            }
            else if (scope == PaneScope.activeCategory)
            {
                // A non-symbolic font with a Windows cmap maps each name to Unicode through the
                // Adobe Glyph List, then looks that value up in the cmap. For example, "A" gives
                // 0x41, which goes to ResolveVector(65). An unknown name gives glyph 0, with no
                // fallback to the code.
                if (!symbolic && font.ConnectComponent != null && font.ConnectComponent.PlatformID == 3)
                {
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);
                            if (glyphCode == 0)
                            {
                                glyphIds[index] = 0;
                            }
                            else
                            {
                                glyphIds[index] = (ushort)font.ResolveVector(glyphCode);
                            }
                        }
                    }
                }
                else if (!symbolic && font.ConnectComponent != null && font.ConnectComponent.PlatformID == 1)
                {
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            // For a (1,0) Mac cmap, the name's position in TeltanexToken.manager is
                            // used as the character code. A result of -1 or 0 falls back to a name
                            // lookup.
                            int standardIndex = Array.IndexOf(TeltanexToken.manager, glyphNames[index]);
                            if (standardIndex <= 0)
                            {
                                glyphIds[index] = (ushort)font.ExtractDeployment(glyphNames[index]);
                            }
                            else
                            {
                                glyphIds[index] = (ushort)font.ResolveVector(standardIndex);
                            }
                        }
                    }
                }
                else if (font.ConnectComponent == null || font.ConnectComponent.Encoding != (PdfFontEncoding)1)
                {
                    for (index = 0; index < 256; index++)
                    {
                        if (glyphNames[index] != null)
                        {
                            glyphIds[index] = (ushort)font.ExtractDeployment(glyphNames[index]);
                            if (glyphIds[index] == 0)
                            {
                                glyphIds[index] = (ushort)font.ResolveVector(index);
                            }
                        }
                    }
                }
            }

            // Codes that have a glyph but no name get one, first from the font's own table and
            // then from TeltanexToken.userDataToken, so later width lookups by name can find them.
            for (index = 0; index < 256; index++)
            {
                if (glyphIds[index] != 0 && glyphNames[index] == null)
                {
                    if (font.InsertBitmap != null && font.InsertBitmap[index] != null)
                    {
                        glyphNames[index] = font.InsertBitmap[index];
                    }
                    else
                    {
                        glyphNames[index] = TeltanexToken.userDataToken[index];
                    }
                }
            }
            // InsertBitmap is stored again because the loop above filled in null names.
            font.InsertBitmap = glyphNames;
            activeCategory.ListFile = glyphIds;
            // SortPackage comes from BuildActivator(true, 1), whereas the Identity CMaps in
            // JoinToolbox pass 2. When Encoding is a name, that name is recorded on it.
            activeCategory.SortPackage = TextFileEventArgs.BuildActivator(customCMap: true, 1);
            if (encodingName != null)
            {
                activeCategory.SortPackage.NavigateEditor = encodingName.Value;
            }
        }

        /// <summary>
        /// Builds widths without scaling, as simple fonts use a factor of 1.0.
        /// </summary>
        private static void FreeQueue(PathDesigner activeCategory, PdfCosDictionary nextLine)
        {
            FreeQueue(activeCategory, nextLine, 1.0);
        }

        /// <summary>
        /// Fills DetachDirectory with triples of first code, last code and width, scaled by
        /// manager. If there is no Widths array, widths instead come by name from
        /// ActionLoader.SortAspect.
        /// </summary>
        private static void FreeQueue(PathDesigner activeCategory, PdfCosDictionary nextLine, double manager)
        {
            // MissingWidth is cast to ushort and becomes the default width in slot 2 of
            // ExtractDrive. The branch without Widths replaces the whole array.
            activeCategory.ExtractDrive[2] = (ushort)activeCategory.OrderReference;
            if (nextLine[PdfNames.Widths] is PdfCosArray widths)
            {
                int firstChar = (int)nextLine.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
                int lastChar = (int)nextLine.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
                // An invalid range collapses to code 0 alone, so exactly one triple is built.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int width = 0;
                // For example, FirstChar 32, LastChar 34 and Widths [250 333 408] give {32,32,250,
                // 33,33,333, 34,34,408}.
                activeCategory.DetachDirectory = new int[3 * (lastChar - firstChar + 1)];
                int count = lastChar - firstChar + 1;
                // When Widths is shorter than the range, count is clamped, and the triples after
                // it stay all zero.
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (int i = 0; i < count; i++)
                {
                    // The scale turns glyph-space widths into 1000-unit text space. Type3 fonts
                    // pass FontMatrix M11×1000 here.
                    width = (int)(widths.GetElementAsNumber(i) * manager);
                    activeCategory.DetachDirectory[3 * i] = i + firstChar;
                    activeCategory.DetachDirectory[3 * i + 1] = i + firstChar;
                    activeCategory.DetachDirectory[3 * i + 2] = width;
                }
            }
            else
            {
                // The default triple covers codes 0–65535 with width 1000. A dictionary without a
                // BaseFont is measured as Helvetica, using the glyph names that NavigateEditor
                // stored.
                activeCategory.ExtractDrive = new int[3] { 0, 65535, 1000 };
                string baseFont = nextLine.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                {
                    baseFont = "/Helvetica";
                }
                activeCategory.DetachDirectory = ActionLoader.SortAspect(baseFont, activeCategory.ChangeView.JoinToolbox.InsertBitmap);
            }
        }

        /// <summary>
        /// Builds a PathDesigner for a CIDFont. Here activeCategory is the CIDFont dictionary,
        /// nextLine is the Type0 Encoding and idToken is the substitution table. It returns null
        /// when there is no descriptor, no font program or no CMap.
        /// </summary>
        private static PathDesigner JoinToolbox(PdfCosDictionary activeCategory, PdfCosObject nextLine, PdfCosStream manager, PdfFontSubstitution idToken)
        {
            PathDesigner result = new PathDesigner();
            if (!(activeCategory[PdfNames.FontDescriptor] is PdfCosDictionary fontDescriptor))
            {
                return null;
            }

            // For example, Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which later
            // selects the UCS2 CMap.
            string registryOrderingString = "";
            if (activeCategory[PdfNames.CIDSystemInfo] is PdfCosDictionary systemInfo)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
                registryOrderingString = registry + "-" + ordering;
            }
            if (nextLine is PdfCosName encodingName)
            {
                // Identity-H and Identity-V differ only in the first argument. Any other name
                // loads a predefined CMap by that name.
                if (encodingName.Value == "/Identity-H")
                {
                    result.SortPackage = TextFileEventArgs.BuildActivator(customCMap: true, 2);
                }
                else if (encodingName.Value == "/Identity-V")
                {
                    result.SortPackage = TextFileEventArgs.BuildActivator(customCMap: false, 2);
                }
                else
                {
                    result.SortPackage = TextFileEventArgs.SelectEmulator(encodingName.Value);
                }
            }
            else if (nextLine is PdfCosStream)
            {
                if ((nextLine as PdfCosStream)[PdfNames.CMapName] is PdfCosName cmapName)
                {
                    // An embedded CMap named GB-EUC-H is replaced by GBK-EUC-H, and DLIdent-H is
                    // treated like Identity-H. Any other CMapName, or none, means the stream
                    // itself is parsed.
                    if (cmapName.Value == "/GB-EUC-H")
                    {
                        result.SortPackage = TextFileEventArgs.SelectEmulator("/GBK-EUC-H");
                    }
                    else if (cmapName.Value == "/DLIdent-H")
                    {
                        result.SortPackage = TextFileEventArgs.BuildActivator(customCMap: true, 2);
                    }
                }
                if (result.SortPackage == null)
                {
                    result.SortPackage = TextFileEventArgs.UpdateFile(nextLine as PdfCosStream);
                }
            }

            string subtype = activeCategory.GetKeyValueAsString(PdfNames.Subtype, "");
            // userDataToken true marks a CID font, so there is no Courier fallback. BaseFont is
            // read from the CIDFont dictionary, which LoadDrive aligned with the Type0 font.
            IncreaseFunction(result, fontDescriptor, activeCategory.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, userDataToken: true, idToken);

            StreamEditor font = result.ChangeView?.JoinToolbox;
            if (font == null)
            {
                return null;
            }
            PaneScope scope = font.ViewDatabase;
            // CIDToGIDMap is read as big-endian 16-bit glyph ids indexed by CID. For example,
            // bytes 00 05 01 02 give [5, 258]. A trailing odd byte is dropped, and a map given as
            // a name leaves ListFile as it was.
            if (activeCategory[PdfNames.CIDToGIDMap] is PdfCosStream cidToGidMap)
            {
                PdfStream stream = cidToGidMap.DecodedStream;
                result.ListFile = new ushort[stream.Length / 2];
                for (int i = 0; i < result.ListFile.Length; i++)
                {
                    result.ListFile[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }
            }
            else if (!result.OpenMemory)
            {
                // For a non-embedded font with no map, ChangeControl is called. ClearControl gets
                // the matching UCS2 CMap for the five listed Adobe orderings, and other orderings
                // leave it unset.
                font.ChangeControl();
                switch (registryOrderingString)
                {
                    case "Adobe-CNS1":
                        result.ClearControl = TextFileEventArgs.SelectEmulator("/Adobe-CNS1-UCS2");
                        break;

                    case "Adobe-GB1":
                        result.ClearControl = TextFileEventArgs.SelectEmulator("/Adobe-GB1-UCS2");
                        break;

                    case "Adobe-Japan1":
                        result.ClearControl = TextFileEventArgs.SelectEmulator("/Adobe-Japan1-UCS2");
                        break;

                    case "Adobe-Japan2":
                        result.ClearControl = TextFileEventArgs.SelectEmulator("/Adobe-Japan2-UCS2");
                        break;

                    case "Adobe-Korea1":
                        result.ClearControl = TextFileEventArgs.SelectEmulator("/Adobe-Korea1-UCS2");
                        break;
                }
            }
            // A missing CMap, for example when Encoding is absent or not a name or stream, yields
            // null even though the font program loaded.
            if (result.SortPackage == null)
            {
                return null;
            }

            result.ConnectAspect = result.SortPackage.JoinToolbox;
            // For these two scopes the map is read again from a freshly decoded stream through
            // PdfNumberReader.ReadUShort, and the result replaces the table built above.
            if (scope == PaneScope.activeCategory || scope == PaneScope.manager)
            {
                if (activeCategory[PdfNames.CIDToGIDMap] is PdfCosStream cidToGidMapStream)
                {
                    byte[] buffer = new byte[64];
                    PdfStream mapStream = cidToGidMapStream.DecodedStream;
                    result.ListFile = new ushort[mapStream.Length / 2];
                    for (int j = 0; j < result.ListFile.Length; j++)
                    {
                        result.ListFile[j] = PdfNumberReader.ReadUShort(mapStream, buffer);
                    }
                }
            }

            // DW, defaulting to 1000, becomes the width of a single triple covering every CID from
            // 0 to 65535.
            ushort defaultWidth = (ushort)activeCategory.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
            result.ExtractDrive = new int[3] { 0, 65535, defaultWidth };
            // W has two forms: "c [w1 w2 …]" gives one triple per CID, and "cfirst clast w" gives
            // a single range triple. Triples are kept sorted by first CID. For example, [1 [500
            // 600] 10 20 700] gives {1,1,500, 2,2,600, 10,20,700}.
            if (activeCategory[PdfNames.W] is PdfCosArray widths)
            {
                List<int> widthEntries = new List<int>();
                int insertAt = 0;
                int length = widths.Length;
                for (int i = 0; i < length; i++)
                {
                    // A trailing lone number ends parsing. The range form also needs two more
                    // elements after its first CID.
                    if (i + 1 >= length)
                    {
                        break;
                    }
                    // The ushort cast keeps the first CID as a 16-bit value, and the list form
                    // stores its CIDs the same way.
                    int firstCid = (ushort)widths.GetElementAsNumber(i);
                    PdfCosArray widthList = widths[i + 1] as PdfCosArray;
                    insertAt = widthEntries.Count;
                    // This scans back over the existing triples and moves the insertion point in
                    // front of each one whose first CID is larger. For example, with {10,20,700}
                    // already present, a later "1 [500]" is inserted at 0.
                    for (int k = widthEntries.Count - 3; k >= 0; k -= 3)
                    {
                        if (firstCid >= widthEntries[k])
                        {
                            break;
                        }
                        insertAt = k;
                    }
                    if (widthList != null)
                    {
                        int count = widthList.Length;
                        for (int j = 0; j < count; j++)
                        {
                            int width = (int)widthList.GetElementAsNumber(j);
                            widthEntries.Insert(insertAt++, (ushort)(firstCid + j));
                            widthEntries.Insert(insertAt++, (ushort)(firstCid + j));
                            widthEntries.Insert(insertAt++, width);
                        }
                        i++;
                    }
                    else
                    {
                        if (i + 2 >= length)
                        {
                            break;
                        }
                        int lastCid = (int)widths.GetElementAsNumber(i + 1);
                        int width = (int)widths.GetElementAsNumber(i + 2);
                        widthEntries.Insert(insertAt++, firstCid);
                        widthEntries.Insert(insertAt++, lastCid);
                        widthEntries.Insert(insertAt++, width);
                        i += 2;
                    }
                }
                // When the lowest first CID is not 0, a {0,0,0} triple is placed in front.
                if (widthEntries.Count > 0 && widthEntries[0] != 0)
                {
                    widthEntries.InsertRange(0, new int[3]);
                }
                result.DetachDirectory = widthEntries.ToArray();
            }
            // W2 produces quintuples: first CID, last CID, vertical advance w1y, and the v1x and
            // v1y position vector, in the same two forms and sorted the same way as W.
            if (activeCategory[PdfNames.W2] is PdfCosArray verticalMetrics)
            {
                List<int> metricEntries = new List<int>();
                int insertAt = 0;
                int length = verticalMetrics.Length;
                for (int i = 0; i < length; i++)
                {
                    if (i + 1 >= length)
                    {
                        break;
                    }
                    int firstCid = (ushort)verticalMetrics.GetElementAsNumber(i);
                    PdfCosArray metricList = verticalMetrics[i + 1] as PdfCosArray;
                    insertAt = metricEntries.Count;
                    for (int k = metricEntries.Count - 5; k >= 0; k -= 5)
                    {
                        if (firstCid >= metricEntries[k])
                        {
                            break;
                        }
                        insertAt = k;
                    }
                    if (metricList != null)
                    {
                        // The list form takes groups of three numbers per CID, and a leftover one
                        // or two numbers are ignored.
                        int count = metricList.Length / 3;
                        for (int j = 0; j < count; j++)
                        {
                            int w1y = (int)metricList.GetElementAsNumber(3 * j);
                            int v1x = (int)metricList.GetElementAsNumber(3 * j + 1);
                            int v1y = (int)metricList.GetElementAsNumber(3 * j + 2);
                            metricEntries.Insert(insertAt++, (ushort)(firstCid + j));
                            metricEntries.Insert(insertAt++, (ushort)(firstCid + j));
                            metricEntries.Insert(insertAt++, w1y);
                            metricEntries.Insert(insertAt++, v1x);
                            metricEntries.Insert(insertAt++, v1y);
                        }
                        i++;
                    }
                    else
                    {
                        // The range form needs four more elements after its first CID, or parsing
                        // stops.
                        if (i + 4 >= length)
                        {
                            break;
                        }
                        int lastCid = (int)verticalMetrics.GetElementAsNumber(i + 1);
                        int w1y = (int)verticalMetrics.GetElementAsNumber(i + 2);
                        int v1x = (int)verticalMetrics.GetElementAsNumber(i + 3);
                        int v1y = (int)verticalMetrics.GetElementAsNumber(i + 4);
                        metricEntries.Insert(insertAt++, firstCid);
                        metricEntries.Insert(insertAt++, lastCid);
                        metricEntries.Insert(insertAt++, w1y);
                        metricEntries.Insert(insertAt++, v1x);
                        metricEntries.Insert(insertAt++, v1y);
                        i += 4;
                    }
                }
                // A zero quintuple is placed in front when the lowest first CID is not 0.
                if (metricEntries.Count > 0 && metricEntries[0] != 0)
                {
                    metricEntries.InsertRange(0, new int[5]);
                }
                result.DetachActivator = metricEntries.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Builds a PathDesigner for a Type3 font. It sets its matrix and bounding box, maps codes,
        /// builds scaled widths, and then hands the glyph procedures to the layout.
        /// </summary>
        internal static PathDesigner CopyImage(PdfCosDictionary activeCategory)
        {
            PathDesigner pathDesigner = new PathDesigner();
            pathDesigner.ChangeView = SymbolInvoker.OrderPage(null, "/Type3", "", 0, false, false, false);
            PathLayout pathLayout = pathDesigner.ChangeView.JoinToolbox as PathLayout;
            // FontMatrix is used only when it has exactly six elements. Otherwise ListDialog keeps
            // the value it got when OrderPage loaded the font.
            if (activeCategory[PdfNames.FontMatrix] is PdfCosArray fontMatrix && fontMatrix.Length == 6)
            {
                double[] matrix = DirectoryDictionary.LoadDrive(fontMatrix);
                pathLayout.ListDialog = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
            }

            if (activeCategory[PdfNames.FontBBox] is PdfCosArray fontBBox && fontBBox.Length == 4)
            {
                pathLayout.ReduceTreeNode = DirectoryDictionary.LoadDrive(fontBBox);
            }

            // The bounding box is transformed into text space, and this must happen after both the
            // matrix and the box are set.
            pathLayout.ReduceTreeNode = pathLayout.ListDialog.TransformRectangle(pathLayout.ReduceTreeNode[0], pathLayout.ReduceTreeNode[1], pathLayout.ReduceTreeNode[2], pathLayout.ReduceTreeNode[3]);
            // NavigateEditor runs before FreeQueue for the same reason as in JoinTemplate. The
            // width scale is M11×1000: an M11 of 0.001 gives 1.0, and an M11 of 0.01 turns a width
            // of 50 into 500.
            NavigateEditor(pathDesigner, activeCategory);
            FreeQueue(pathDesigner, activeCategory, pathLayout.ListDialog.M11 * 1000.0);
            // The CharProcs dictionary of glyph procedures is passed to RemoveBitmap last, after
            // the matrix, names and widths are in place.
            if (activeCategory[PdfNames.CharProcs] is PdfCosDictionary charProcs)
            {
                pathLayout.RemoveBitmap(charProcs);
            }
            return pathDesigner;
        }
    }
}
