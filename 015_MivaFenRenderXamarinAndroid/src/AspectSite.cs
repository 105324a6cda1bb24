/*
 * Turns PDF font dictionaries into ConditionDictionary records that hold a loaded font program
 * (ListStream), a code-to-glyph table (FindPage), encoding names and width runs. EnableMenu
 * handles simple fonts, UpdateCondition passes the first DescendantFonts entry of a composite font
 * to BuildAspect, and EditPartition builds a font whose glyphs come from CharProcs. Simple and
 * composite paths read the FontDescriptor through TestDialog, which picks the program from a
 * substitution table, an embedded font file or a load by name. Encoding and widths are built
 * afterwards. The substitution object's TestDialog dictionary is shared across calls, so a cached
 * substitution reuses the ListStream loaded by the first font that asked for it.
 */
using System;
using System.Collections.Generic;
using System.Text;

using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Services;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Ccf;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts.TrueType;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Class which can resolve dictionries which represents a PDF fonts.
	/// </summary>
    internal class AspectSite
    {
        /// <summary>
        /// Entry point for simple fonts: returns null when no font program could be loaded,
        /// otherwise a record with metrics, glyph table and widths filled in. The nextNames
        /// substitution table may be null, in which case TestDialog skips every substitution
        /// lookup.
        /// </summary>
        internal static ConditionDictionary EnableMenu(PdfCosDictionary reasonCount, PdfFontSubstitution nextNames)
        {
            // test basic information about the font by looking BaseFont and Subtype entries
            // which are required by the specification

            string lastCaption = reasonCount.GetKeyValueAsString(PdfNames.BaseFont, "");
            string lineHeight = reasonCount.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when Encoding is absent, a name or any other non-dictionary object; only passed
            // on to SelectQueue when there is no FontDescriptor.
            bool windowEnabled = reasonCount[PdfNames.Encoding] as PdfCosDictionary == null;


            // dictionary which contains a final found data
            ConditionDictionary lineHeader = new ConditionDictionary();

            PdfCosDictionary generatorPosition = reasonCount[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (generatorPosition != null)
            {
                // The false argument marks a simple font: TestDialog then falls back to a default
                // font when nothing loads, and loads by name are allowed.
                TestDialog(lineHeader, generatorPosition, lastCaption, lineHeight, false, nextNames);
            }
            else
            {
                // the font dictionary shall specify the standard 14 font in this case,
                // or another font that is similar to one of these.
                if (lastCaption == OutlineStack.UpdateCondition(37511))
                {
                    // When the base font equals the name from OutlineStack.UpdateCondition(37511),
                    // the flag is forced true even if Encoding is a dictionary.
                    windowEnabled = true;
                }
                
                // Without a descriptor only a load by name is possible; SelectQueue also replaces
                // the Flags value with the loaded font's own flags, which BuildDomain later tests
                // for the symbolic bit.
                SelectQueue(lineHeader, lastCaption, false, windowEnabled);
            }


            if (lineHeader.ListStream.BuildAspect == null)
                return null;

            // BuildDomain must run before ListMenuItem: the standard-width fallback in
            // ListMenuItem reads BuildAspect.RegisterTeltanex, which BuildDomain fills with the
            // final encoding names.
            BuildDomain(lineHeader, reasonCount);

            ListMenuItem(lineHeader, reasonCount);

            return lineHeader;
        }


        /// <summary>
        /// Entry point for composite fonts: returns null when DescendantFonts is missing, empty,
        /// its first entry is not a dictionary, or that entry's Subtype is neither of the two
        /// accepted names.
        /// </summary>
        internal static ConditionDictionary UpdateCondition(PdfCosDictionary reasonCount, PdfFontSubstitution nextNames)
        {
            PdfCosArray flagOverride = reasonCount[PdfNames.DescendantFonts] as PdfCosArray;
            if (flagOverride == null || flagOverride.Length == 0)
                return null;

            PdfCosDictionary endPage = flagOverride[0] as PdfCosDictionary;
            if (endPage == null)
                return null;

            string cleanPackage = endPage.GetKeyValueAsString(PdfNames.Subtype, "");
            // Only the first descendant is examined; any further entries in the array are ignored.
            if (cleanPackage != OutlineStack.UpdateCondition(41918) && cleanPackage != OutlineStack.UpdateCondition(41945))
                return null;

            PdfCosObject nextCaption = reasonCount[PdfNames.Encoding];
            PdfCosStream bindDeclaration = reasonCount[PdfNames.ToUnicode] as PdfCosStream;

            string baseFont = reasonCount.GetKeyValueAsString(PdfNames.BaseFont, "");
            string isLink = endPage.GetKeyValueAsString(PdfNames.BaseFont, "");
            // Writes the parent's BaseFont into the descendant dictionary itself, so the document
            // object is changed; TestDialog inside BuildAspect then looks up substitutions under
            // the parent's name.
            if (baseFont != isLink)
                endPage[PdfNames.BaseFont] = new PdfCosName(baseFont);
            

            ConditionDictionary leaveCondition = BuildAspect(endPage, nextCaption, bindDeclaration, nextNames);

            return leaveCondition;
        }




        /// <summary>
        /// Fills reasonCount from the FontDescriptor and attaches a font program. lineHeader is
        /// true for CID descendants (from BuildAspect) and false for simple fonts; for CID fonts
        /// the load-by-name branch is skipped and no default font is tried at the end. lastCaption
        /// is the BaseFont and is the key used for substitution lookups, while fontName is only
        /// used for loading.
        /// </summary>
        private static void TestDialog(ConditionDictionary reasonCount, PdfCosDictionary nextNames, 
                                         string lastCaption, string windowEnabled,
                                         bool lineHeader, PdfFontSubstitution generatorPosition)
        {
            string fontName = lastCaption;
            // An empty BaseFont falls back to the descriptor's FontName for loading, but the
            // substitution keys below still use the empty BaseFont string.
            if (fontName == "")
            {
                fontName = nextNames.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags is kept as an int so BuildDomain can test bit value 4 (symbolic); a missing
            // entry gives 0, which counts as non-symbolic.
            reasonCount.ClearPlugin = (int)nextNames.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
            reasonCount.CleanPackage = (double)nextNames.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
            reasonCount.RegisterResource = (double)nextNames.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
            reasonCount.TestIcon = (double)nextNames.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
            reasonCount.RebuildOutline = (double)nextNames.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
            reasonCount.HideProcess = (double)nextNames.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
            // MissingWidth later becomes the default width of simple fonts in ListMenuItem;
            // missing entries give 0.
            reasonCount.OpenMenuItem = (double)nextNames.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);



            // test embeded font files
            PdfCosStream fontFile1 = (nextNames[PdfNames.FontFile] as PdfCosStream);
            PdfCosStream fontFile2 = (nextNames[PdfNames.FontFile2] as PdfCosStream);
            PdfCosStream fontFile3 = (nextNames[PdfNames.FontFile3] as PdfCosStream);

            // Priority is FontFile, then FontFile2, then FontFile3; the first stream present is
            // used and the rest are ignored.
            PdfCosStream fontFileN = (fontFile1 != null) ? fontFile1 : (fontFile2 != null) ? fontFile2 : fontFile3;
            // DisableActivity marks an embedded program; BuildDomain and BuildAspect use it to
            // choose the built-in encoding or to skip CID collection setup. Substitution branches
            // below reset it to false.
            reasonCount.DisableActivity = (fontFileN != null);


            // try to find a substituted font
            if (generatorPosition != null)
            {
                // Substitution lookups run in a fixed order: the key from
                // OutlineStack.UpdateCondition(41972), then BaseFont plus the suffix from 42025,
                // then the embedded file, then BaseFont itself, then the key from 42062, and only
                // then a load by name. A global substitution key therefore wins over an embedded
                // font.
                if (generatorPosition.Mappings.ContainsKey(OutlineStack.UpdateCondition(41972)))
                {
                    // get a substituted font
                    if (generatorPosition.TestDialog.ContainsKey(OutlineStack.UpdateCondition(41972)))
                    {
                        // a substitution was already used
                        reasonCount.ListStream = generatorPosition.TestDialog[OutlineStack.UpdateCondition(41972)].ListStream;
                        // Only the loaded program is shared from the cached record; metrics read
                        // above from this font's own descriptor stay in reasonCount.
                        reasonCount.DisableActivity = false;
                    }
                    else
                    {
                        // associate dictionary with the substitution
                        bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled, 
                                                       generatorPosition.Mappings[OutlineStack.UpdateCondition(41972)], 
                                                       false, lineHeader);
                        // The first font using a key becomes the cache entry; later fonts with the
                        // same key take its ListStream without loading the stream again.
                        generatorPosition.TestDialog[OutlineStack.UpdateCondition(41972)] = reasonCount;
                        reasonCount.ListStream = generatorPosition.TestDialog[OutlineStack.UpdateCondition(41972)].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                }
                else if (generatorPosition.Mappings.ContainsKey(lastCaption + OutlineStack.UpdateCondition(42025)))
                {
                    // get a substituted font
                    if (generatorPosition.TestDialog.ContainsKey(lastCaption + OutlineStack.UpdateCondition(42025)))
                    {
                        // a substitution was already used
                        reasonCount.ListStream = generatorPosition.TestDialog[lastCaption + OutlineStack.UpdateCondition(42025)].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                    else
                    {
                        // associate dictionary with the substitution
                        bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled,
                                                       generatorPosition.Mappings[lastCaption + OutlineStack.UpdateCondition(42025)],
                                                       false, lineHeader);
                        generatorPosition.TestDialog[lastCaption + OutlineStack.UpdateCondition(42025)] = reasonCount;
                        reasonCount.ListStream = generatorPosition.TestDialog[lastCaption + OutlineStack.UpdateCondition(42025)].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                }
                else if (fontFileN != null)
                {
                    // An embedded file is loaded only when neither the 41972 key nor the
                    // BaseFont-plus-suffix key matched.
                    bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled, fontFileN, lineHeader);
                }
                else if (generatorPosition.Mappings.ContainsKey(lastCaption))
                {
                    // get a substituted font
                    if (generatorPosition.TestDialog.ContainsKey(lastCaption))
                    {
                        // a substitution was already used
                        reasonCount.ListStream = generatorPosition.TestDialog[lastCaption].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                    else
                    {
                        // associate dictionary with the substitution
                        bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled,
                                                       generatorPosition.Mappings[lastCaption], false, lineHeader);
                        generatorPosition.TestDialog[lastCaption] = reasonCount;
                        reasonCount.ListStream = generatorPosition.TestDialog[lastCaption].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                }
                else if (generatorPosition.Mappings.ContainsKey(OutlineStack.UpdateCondition(42062)))
                {
                    // get a substituted font
                    if (generatorPosition.TestDialog.ContainsKey(OutlineStack.UpdateCondition(42062)))
                    {
                        // a substitution was already used
                        reasonCount.ListStream = generatorPosition.TestDialog[OutlineStack.UpdateCondition(42062)].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                    else
                    {
                        // associate dictionary with the substitution
                        bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled, 
                                                       generatorPosition.Mappings[OutlineStack.UpdateCondition(42062)], 
                                                       false, lineHeader);
                        generatorPosition.TestDialog[OutlineStack.UpdateCondition(42062)] = reasonCount;
                        reasonCount.ListStream = generatorPosition.TestDialog[OutlineStack.UpdateCondition(42062)].ListStream;
                        reasonCount.DisableActivity = false;
                    }
                }
                else
                {
                    if (!lineHeader)
                    {
                        // load a font bye a font name
                        if (NetworkFactory.SearchMenu(fontName))
                        {
                            // A name accepted by NetworkFactory.SearchMenu goes through
                            // SelectQueue, except when the subtype equals the name from
                            // OutlineStack.UpdateCondition(3450), which is loaded through
                            // UpdateDialog together with the subtype.
                            if (windowEnabled != OutlineStack.UpdateCondition(3450))
                            {
                                SelectQueue(reasonCount,
                                          lastCaption, true, false);
                            }
                            else
                            {
                                UpdateDialog(reasonCount,
                                             lastCaption, windowEnabled, false, lineHeader);
                            }
                        }
                        else
                        {
                            // load applicaton defined font
                            UpdateDialog(reasonCount,
                                         lastCaption, windowEnabled, false, lineHeader);
                        }
                    }
                    else
                    {
                        // load applicaton defined font
                        UpdateDialog(reasonCount,
                                     lastCaption, windowEnabled, true, lineHeader);
                    }
                }
            }
            else if (fontFileN != null)
            {
                // Without a substitution table an embedded file is the first choice;
                // DisableActivity stays true after this load.
                bool sourceMode = IncreaseRegistry(reasonCount, fontName, windowEnabled, fontFileN, lineHeader);
            }
            else
            {
                if (!lineHeader)
                {
                    // load a font bye a font name
                    if (NetworkFactory.SearchMenu(fontName))
                    {
                        if (windowEnabled != OutlineStack.UpdateCondition(3450))
                        {
                            SelectQueue(reasonCount,
                                      lastCaption, true, false);
                        }
                        else
                        {
                            UpdateDialog(reasonCount,
                                         lastCaption, windowEnabled, true, lineHeader);
                        }
                    }
                    else
                    {
                        // load applicaton defined font
                        UpdateDialog(reasonCount,
                                     lastCaption, windowEnabled, true, lineHeader);
                    }
                }
                else
                {
                    // load applicaton defined font
                    UpdateDialog(reasonCount,
                                 lastCaption, windowEnabled, true, lineHeader);
                }
            }


            // if the font is not found use default font instead
            if (reasonCount.ListStream == null || reasonCount.ListStream.BuildAspect == null)
            {
                // Fallback for simple fonts only: a record still without a program gets the
                // default font named by OutlineStack.UpdateCondition(42079), so EnableMenu's null
                // check fails only if that load also yields nothing.
                if (!lineHeader)
                {
                    SelectQueue(reasonCount, OutlineStack.UpdateCondition(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name alone (null stream, empty subtype) and clears the embedded flag.
        /// windowEnabled is passed as the last argument to QueueResolver.IncreaseConfig.
        /// </summary>
        private static void SelectQueue(ConditionDictionary reasonCount, string nextNames, 
                                              bool lastCaption, bool windowEnabled)
        {
            reasonCount.DisableActivity = false;
            reasonCount.ListStream = QueueResolver.IncreaseConfig(null, "", nextNames, 0, true, false, windowEnabled);
            if (reasonCount.ListStream.BuildAspect != null)
            {
                // Overwrites the descriptor's Flags with the loaded font's SearchFile value, so
                // BuildDomain's symbolic test then follows the substitute font rather than the
                // document.
                reasonCount.ClearPlugin = reasonCount.ListStream.BuildAspect.SearchFile;
            }
        }

        private static void UpdateDialog(ConditionDictionary reasonCount, 
                                               string nextNames, string lastCaption,
                                               bool windowEnabled, bool lineHeader)
        {
            reasonCount.DisableActivity = false;
            // Passes the subtype as well as the name, so the resolver can choose a program by font
            // type; lineHeader is forwarded in the same argument slot that IncreaseRegistry uses
            // for its CID flag.
            reasonCount.ListStream = QueueResolver.IncreaseConfig(null, lastCaption, nextNames, 0, true, lineHeader, false);
        }

        private static bool IncreaseRegistry(ConditionDictionary reasonCount, string nextNames, string lastCaption, 
                                                   PdfCosStream windowEnabled, bool lineHeader)
        {
            // A Subtype on the font file stream itself overrides the subtype from the font
            // dictionary; when absent the passed value is kept.
            lastCaption = windowEnabled.GetKeyValueAsString(PdfNames.Subtype, lastCaption);

            PdfStream sandbox = windowEnabled.DecodedStream;

            // Embedded programs always reach the stream overload with the embedded flag set to
            // true.
            return IncreaseRegistry(reasonCount, nextNames, lastCaption, sandbox, true, lineHeader);
        }

        /// <summary>
        /// Loads a program from a stream and reports whether a record came back. The stream
        /// Position is saved and restored so a cached substitution stream can be read again by a
        /// later font from the same place.
        /// </summary>
        private static bool IncreaseRegistry(ConditionDictionary reasonCount, string nextNames, string lastCaption, 
                                                   System.IO.Stream windowEnabled, bool lineHeader, bool generatorPosition)
        {
            long sandbox = windowEnabled.Position;
            // lineHeader becomes the embedded flag; substitution callers pass false here and reset
            // it to false again after caching.
            reasonCount.DisableActivity = lineHeader;
            reasonCount.ListStream = QueueResolver.IncreaseConfig(windowEnabled, lastCaption, nextNames, 0, true, generatorPosition, false);
            windowEnabled.Position = sandbox;
            return (reasonCount.ListStream != null);
        }

        // build dictionaries containing a font encoding and a glyph mapping
        private static void BuildDomain(ConditionDictionary reasonCount, PdfCosDictionary nextNames)
        {
            // Relies on reasonCount.ListStream.BuildAspect being non-null; EnableMenu and
            // EditPartition call this only after a program is loaded.
            ControlSettings lastCaption = reasonCount.ListStream.BuildAspect;

            int windowWidth = 0;

            // symbol or non symbolic
            bool generatorPosition = ((reasonCount.ClearPlugin & 4) == 4);


            // The first cmap subtable is the default; the loop below replaces it, and since later
            // matches overwrite earlier ones, the last matching subtable in table order wins.
            OtfEncodingRecordTable searchCaption = null;
            if (lastCaption.ClearQueue != null)
            {
                if (lastCaption.ClearQueue.Length != 0)
                {
                    searchCaption = lastCaption.ClearQueue[0];
                }
            }
            ProcessCollection nextNames2 = lastCaption.LoadContext;

            if (lastCaption.ClearQueue != null)
            {
                for (windowWidth = 0; windowWidth < lastCaption.ClearQueue.Length; windowWidth++)
                {
                    OtfEncodingRecordTable listFont = lastCaption.ClearQueue[windowWidth];

                    // For fonts of the ProcessCollection.nextNames kind, platform 7 or platform 3
                    // with encoding 1 are accepted.
                    if (nextNames2 == ProcessCollection.nextNames)
                    {
                        if (listFont.PlatformID == 0x0007)
                        {
                            searchCaption = listFont;
                        }
                        else if (listFont.PlatformID == 0x0003)
                        {
                            if (listFont.EncodingID == 0x0001) // unicode(16 bit UTF-16)
                            {
                                searchCaption = listFont;
                            }
                        }
                    }
                    else if (nextNames2 == ProcessCollection.reasonCount)
                    {
                        // For the ProcessCollection.reasonCount kind, (1,0) and (3,1) are
                        // accepted, and (3,0) only for symbolic fonts; continue skips the
                        // platform-3 tests once (1,0) matched.
                        if (listFont.PlatformID == 0x0001)
                        {
                            if (listFont.EncodingID == 0x0000)
                            {
                                searchCaption = listFont;
                                continue;
                            }
                        }

                        if (listFont.PlatformID == 0x0003 && listFont.EncodingID == 0x0001)
                        {
                            searchCaption = listFont;
                        }
                        else if (generatorPosition)
                        {
                            if (listFont.PlatformID == 0x0003)
                            {
                                if (listFont.EncodingID == 0x0000)
                                {
                                    searchCaption = listFont;
                                }
                            }

                        }
                    }
                }
            }

            if (searchCaption != null)
            {
                // RebuildPage stays unchanged when the font has no cmap records at all.
                lastCaption.RebuildPage = searchCaption;
            }



            int clearPackage = 0;
            // 256 entries, one glyph name per single-byte code; null means the encoding names
            // nothing for that code.
            string[] navigatePackage = new string[0x0100];
            ushort[] buildDomain = new ushort[0x0100];

            PdfCosName listMenuItem = nextNames[PdfNames.Encoding] as PdfCosName;
            if (listMenuItem != null)
            {
                // A name encoding yields its whole table from AddinFactory.ListMenuItem; no
                // Differences can apply in that case.
                navigatePackage = AddinFactory.ListMenuItem(listMenuItem.Value);
            }
            else
            {
                PdfCosDictionary nextCaption = nextNames[PdfNames.Encoding] as PdfCosDictionary;
                if (nextCaption != null)
                {
                    // encoding is named in BaseEncoding entry of the dictionary
                    PdfCosName bindDeclaration = nextCaption[PdfNames.BaseEncoding] as PdfCosName;
                    if (bindDeclaration != null)
                    {
                        navigatePackage = AddinFactory.ListMenuItem(bindDeclaration.Value);
                    }
                    else if (!reasonCount.DisableActivity && !generatorPosition)
                    {
                        navigatePackage = AddinFactory.ListMenuItem(OutlineStack.UpdateCondition(37404));
                    }


                    // Differences
                    PdfCosArray lineHeight = nextCaption[PdfNames.Differences] as PdfCosArray;
                    if (lineHeight != null)
                    {
                        // Differences interleave numbers and names: a number sets the current code
                        // and each following name fills that code and advances it. For [32 /space
                        // /a 65 /A] codes 32, 33 and 65 are set; names falling outside the table
                        // are skipped.
                        for (windowWidth = 0; windowWidth < lineHeight.Length; windowWidth++)
                        {
                            PdfCosNumber windowEnabled = lineHeight[windowWidth] as PdfCosNumber;
                            if (windowEnabled != null)
                            {
                                clearPackage = (int)windowEnabled.Value;
                                continue;
                            }

                            PdfCosName searchKey = lineHeight[windowWidth] as PdfCosName;
                            if (searchKey != null && clearPackage >= 0 && clearPackage < navigatePackage.Length)
                            {
                                // Substring(1) drops the value's first character; a value of one
                                // character or less is skipped without advancing the code.
                                if (searchKey.Value.Length > 1)
                                {
                                    navigatePackage[clearPackage++] = searchKey.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded program of the nextNames kind supplies
                    // its own built-in names through EditorTable.
                    if (reasonCount.DisableActivity && reasonCount.ListStream.BuildAspect.LoadContext == ProcessCollection.nextNames)
                    {
                        navigatePackage = (reasonCount.ListStream.BuildAspect as EditorTable).RegisterTeltanex;
                    }
                    else if (!reasonCount.DisableActivity && !generatorPosition)
                    {
                        navigatePackage = AddinFactory.ListMenuItem(OutlineStack.UpdateCondition(37404));
                    }
                    else if (reasonCount.ListStream.BuildAspect.UncheckForm == OutlineStack.UpdateCondition(42102))
                    {
                        navigatePackage = AddinFactory.ListMenuItem(OutlineStack.UpdateCondition(3515));
                    }
                    else if (reasonCount.ListStream.BuildAspect.UncheckForm == OutlineStack.UpdateCondition(42115))
                    {
                        navigatePackage = AddinFactory.ListMenuItem(OutlineStack.UpdateCondition(37511));
                    }
                }
            }

            // set built in encoding
            lastCaption.RegisterTeltanex = navigatePackage;



            // set default encoding
            for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
            {
                buildDomain[windowWidth] = (ushort)lastCaption.UncheckMenuItem(windowWidth);
            }



            // select base encoding in descendent fonts
            string lineHeader = nextNames.GetKeyValueAsString(PdfNames.Subtype, "");
            // The PDF Subtype can override the font kind used for mapping; PaneInvoker supplies
            // its own FreeLine kind and ToolboxTree is forced to the reasonCount kind. Any other
            // subtype keeps the kind of the loaded program.
            if (lineHeader == OutlineStack.UpdateCondition(3420))
            {
                nextNames2 = ProcessCollection.nextNames;
                if (lastCaption is PaneInvoker)
                {
                    nextNames2 = (lastCaption as PaneInvoker).FreeLine;
                }
                if (lastCaption is ToolboxTree)
                {
                    nextNames2 = ProcessCollection.reasonCount;
                }
            }
            else if (lineHeader == OutlineStack.UpdateCondition(3433))
            {
                nextNames2 = ProcessCollection.nextNames;
                if (lastCaption is PaneInvoker)
                {
                    nextNames2 = (lastCaption as PaneInvoker).FreeLine;
                }
                if (lastCaption is ToolboxTree)
                {
                    nextNames2 = ProcessCollection.reasonCount;
                }
            }
            else if (lineHeader == OutlineStack.UpdateCondition(3450))
            {
                if (lastCaption is NetworkFactory || lastCaption is FunctionDesigner)
                {
                    nextNames2 = ProcessCollection.nextNames;
                }
                else if (lastCaption is PaneInvoker)
                {
                    nextNames2 = (lastCaption as PaneInvoker).FreeLine;
                }
                else
                {
                    nextNames2 = ProcessCollection.reasonCount;
                }
            }
            else if (lineHeader == OutlineStack.UpdateCondition(41918))
            {
                nextNames2 = ProcessCollection.nextNames;
            }
            else if (lineHeader == OutlineStack.UpdateCondition(41945))
            {
                nextNames2 = ProcessCollection.reasonCount;
            }


            // For the nextNames kind every named code is looked up by glyph name, replacing the
            // default.
            if (nextNames2 == ProcessCollection.nextNames)
            {
                for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
                {
                    if (navigatePackage[windowWidth] != null)
                    {
                        buildDomain[windowWidth] = (ushort)lastCaption.ViewNode(navigatePackage[windowWidth]);
                    }
                }
            }
            else if (nextNames2 == ProcessCollection.reasonCount)
            {
                // test for a Microsoft cmap
                // we have an 8 bit TFF font and his cmap state he encoded as Microsoft
                if (!generatorPosition && lastCaption.RebuildPage != null && lastCaption.RebuildPage.PlatformID == 0x0003)
                {
                    for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
                    {
                        if (navigatePackage[windowWidth] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(navigatePackage[windowWidth]);
                            if (glyphCode == 0x0000)
                            {
                                // test for .notdef
                                buildDomain[windowWidth] = 0x0000;
                            }
                            else
                            {
                                // try to get a glyph index
                                buildDomain[windowWidth] = (ushort)lastCaption.UncheckMenuItem(glyphCode);
                            }
                        }
                    }
                }
                // test for a Macintosh cmap
                else if (!generatorPosition && lastCaption.RebuildPage != null && lastCaption.RebuildPage.PlatformID == 0x0001)
                {
                    for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
                    {
                        if (navigatePackage[windowWidth] != null)
                        {
                            int standardCode = Array.IndexOf<string>(AddinFactory.lastCaption, navigatePackage[windowWidth]);
                            if (standardCode <= 0)
                            {
                                buildDomain[windowWidth] = (ushort)lastCaption.ViewNode(navigatePackage[windowWidth]);
                            }
                            else
                            {
                                buildDomain[windowWidth] = (ushort)lastCaption.UncheckMenuItem(standardCode);
                            }
                        }
                    }
                }
                // we have an 8 bit TFF font with a build it font file
                // Adobe document: If the TrueType font program’s “cmap” table contains a (3, 0) subtable, the encoding should
                //                 contain character codes in the range 0xF000 - 0xF0FF, only the low-order byte of the encoding 
                //                 should be needed to match the character codes used in the Pdf file.
                else if (lastCaption.RebuildPage == null || lastCaption.RebuildPage.Encoding != PdfFontEncoding.Symbol)
                {
                    for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
                    {
                        // a font has symbol encoding or not
                        if (navigatePackage[windowWidth] != null)
                        {
                            buildDomain[windowWidth] = (ushort)lastCaption.ViewNode(navigatePackage[windowWidth]);
                            // When the glyph name is unknown to the font (result 0), the code's
                            // own position is tried, e.g. code 65 looks up UncheckMenuItem(65).
                            if (buildDomain[windowWidth] == 0)
                            {
                                // select an sequental code
                                buildDomain[windowWidth] = (ushort)lastCaption.UncheckMenuItem(windowWidth);
                            }
                        }
                    }
                }
            }


            for (windowWidth = 0; windowWidth < 0x0100; windowWidth++)
            {
                // Codes that reach a real glyph but have no name get one, first from
                // RegisterTeltanex and otherwise from AddinFactory.lineHeader, so every drawable
                // code ends up with a name.
                if (buildDomain[windowWidth] != 0 && navigatePackage[windowWidth] == null)
                {
                    if (lastCaption.RegisterTeltanex != null)
                    {
                        if (lastCaption.RegisterTeltanex[windowWidth] != null)
                        {
                            navigatePackage[windowWidth] = lastCaption.RegisterTeltanex[windowWidth];
                            continue;
                        }
                    }

                    navigatePackage[windowWidth] = AddinFactory.lineHeader[windowWidth];
                }
            }


            lastCaption.RegisterTeltanex = navigatePackage;




            // FindPage is the final 256-entry code-to-glyph table; glyph 0 means nothing drawable.
            reasonCount.FindPage = buildDomain;
            reasonCount.NavigatePackage = SolutionInfo.CleanPackage(true, 1);
            if (listMenuItem != null)
            {
                // The encoding name is recorded only when Encoding was a name; dictionary
                // encodings leave it unset.
                reasonCount.NavigatePackage.BuildDomain = listMenuItem.Value;
            }
        }





        private static void ListMenuItem(ConditionDictionary reasonCount, PdfCosDictionary nextNames)
        {
            // Simple fonts use widths as written; EditPartition calls the three-argument form with
            // a scale from its FontMatrix.
            ListMenuItem(reasonCount, nextNames, 1.0);
        }

        /// <summary>
        /// Builds CloneCommand as triples [firstCode, lastCode, width], one per code, from Widths,
        /// or from standard widths when Widths is missing. lastCaption multiplies each width before
        /// truncation to int.
        /// </summary>
        private static void ListMenuItem(ConditionDictionary reasonCount, PdfCosDictionary nextNames, double lastCaption)
        {
            // set default width for simple fonts
            reasonCount.AllocateStub[0x0002] = (ushort)reasonCount.OpenMenuItem;


            PdfCosArray windowEnabled = nextNames[PdfNames.Widths] as PdfCosArray;
            if (windowEnabled != null)
            {
                // widths in dictionary
                int generatorPosition = (int)nextNames.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
                int windowWidth = (int)nextNames.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);

                // An invalid range (negative FirstChar, LastChar above 255 or FirstChar after
                // LastChar) collapses to the single code 0, so only the first width is used.
                if (generatorPosition < 0 || windowWidth > 0x00FF || generatorPosition > windowWidth)
                {
                    generatorPosition = windowWidth = 0;
                }


                int clearPackage = 0;


                // rebuilt widths table
                reasonCount.CloneCommand = new int[3 * (windowWidth - generatorPosition + 1)];
                
                // Only as many widths as the array holds are copied; unfilled triples remain zero.
                // For FirstChar 32, LastChar 34 and Widths [250 300 500] the table is [32,32,250,
                // 33,33,300, 34,34,500].
                int searchCaption = (windowWidth - generatorPosition + 1);
                if (searchCaption > windowEnabled.Length)
                {
                    searchCaption = windowEnabled.Length;
                }
                for (int index = 0; index < searchCaption; index++)
                {
                    // With a scale of 1.0 widths pass unchanged; a Type3 matrix with M11 0.01
                    // gives 1000 times 0.01 = 10, so width 50 becomes 500.
                    clearPackage = (int)(windowEnabled.GetElementAsNumber(index) * lastCaption);

                    reasonCount.CloneCommand[3 * index] = index + generatorPosition;
                    reasonCount.CloneCommand[3 * index + 1] = index + generatorPosition;
                    reasonCount.CloneCommand[3 * index + 2] = clearPackage;
                }
                
                return;
            }

     
            // dont has PDF widths, try to get some standard 14 fonts widths
            reasonCount.AllocateStub = new int[]
            {
                0x0000, 0xFFFF, 1000,
            };

            string baseFont = nextNames.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont == "")
            {
                baseFont = OutlineStack.UpdateCondition(3386);
            }
            // Standard widths are taken by base font name (or the name from
            // OutlineStack.UpdateCondition(3386) when empty) and matched against the encoding
            // names BuildDomain stored.
            reasonCount.CloneCommand = NetworkFactory.LoadDomain(baseFont, reasonCount.ListStream.BuildAspect.RegisterTeltanex);
        }






        // ***********************************************************
        // build font resolver info dictionary by a Type0 font
        // ***********************************************************
        private static ConditionDictionary BuildAspect(PdfCosDictionary reasonCount,
                                                                   PdfCosObject nextNames,
                                                                   PdfCosStream lastCaption,
                                                                   PdfFontSubstitution windowEnabled)
        {
            // Builds the record for a CID descendant: CMap choice from Encoding, font program via
            // TestDialog, CID-to-glyph table, and horizontal (W) and vertical (W2) width runs.
            // Returns null when the descendant has no FontDescriptor or no program loads.
            ConditionDictionary leaveCondition = new ConditionDictionary();

            PdfCosDictionary treePad = reasonCount[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (treePad == null)
                return null;


            string generatorPosition = "";
            PdfCosDictionary enterCondition = reasonCount[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (enterCondition != null)
            {
                string registryName = enterCondition.GetKeyValueAsString(PdfNames.Registry, "");
                string windowWidth = enterCondition.GetKeyValueAsString(PdfNames.Ordering, "");
                // The collection key is Registry, a separator string and Ordering; it stays empty
                // without CIDSystemInfo, and then no collection table is attached below.
                generatorPosition = registryName + OutlineStack.UpdateCondition(37401) + windowWidth;
            }


            PdfCosName clearPackage = nextNames as PdfCosName;
            // Two specific CMap names map to the built-in two-byte tables from
            // SolutionInfo.CleanPackage; any other name is resolved with
            // SolutionInfo.OpenMenuItem.
            if (clearPackage != null)
            {
                if (clearPackage.Value == OutlineStack.UpdateCondition(42140))
                {
                    leaveCondition.NavigatePackage = SolutionInfo.CleanPackage(true, 2);
                }
                else if (clearPackage.Value == OutlineStack.UpdateCondition(42163))
                {
                    leaveCondition.NavigatePackage = SolutionInfo.CleanPackage(false, 2);
                }
                else
                {
                    leaveCondition.NavigatePackage = SolutionInfo.OpenMenuItem(clearPackage.Value);
                }
            }
            else if (nextNames is PdfCosStream)
            {
                PdfCosName cleanPackage = (nextNames as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
                if (cleanPackage != null)
                {
                    if (cleanPackage.Value == OutlineStack.UpdateCondition(42186))
                    {
                        leaveCondition.NavigatePackage = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(954));
                    }
                    else if (cleanPackage.Value == OutlineStack.UpdateCondition(42205))
                    {
                        leaveCondition.NavigatePackage = SolutionInfo.CleanPackage(true, 2);
                    }
                }

                if (leaveCondition.NavigatePackage == null)
                {
                    leaveCondition.NavigatePackage = SolutionInfo.RegisterResource(nextNames as PdfCosStream);
                }
            }


            string cleanDecpage = reasonCount.GetKeyValueAsString(PdfNames.Subtype, "");

            // The true argument marks a CID font: no load by name and no default font fallback in
            // TestDialog.
            TestDialog(leaveCondition, treePad,
                reasonCount.GetKeyValueAsString(PdfNames.BaseFont, ""),
                cleanDecpage, true, windowEnabled);


            ControlSettings listFont = leaveCondition.ListStream.BuildAspect;
            if (listFont == null)
                return null;


            ProcessCollection searchCaption = listFont.LoadContext;

            PdfCosStream nextCaption = reasonCount[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (nextCaption != null)
            {
                PdfStream bindDeclaration = nextCaption.DecodedStream;
                // CIDToGIDMap holds big-endian 16-bit glyph indexes indexed by CID; bytes 00 05
                // give glyph 5 for CID 0. An odd trailing byte is ignored.
                leaveCondition.FindPage = new ushort[bindDeclaration.Length / 2];
                for (int lineHeight = 0; lineHeight < leaveCondition.FindPage.Length; lineHeight++)
                {
                    leaveCondition.FindPage[lineHeight] =
                        (ushort)((bindDeclaration.ReadByte() << 8) + (bindDeclaration.ReadByte()));
                }
            }
            else if (!leaveCondition.DisableActivity)
            {
                // cidToGidMap shall not be used with CFF font
                listFont.ProcessPlugin();

                if (generatorPosition == OutlineStack.UpdateCondition(42226))
                {
                    leaveCondition.DisconnectBitmap = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(339));
                }
                else if (generatorPosition == OutlineStack.UpdateCondition(42247))
                {
                    leaveCondition.DisconnectBitmap = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(372));
                }
                else if (generatorPosition == OutlineStack.UpdateCondition(42266))
                {
                    leaveCondition.DisconnectBitmap = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(465));
                }
                else if (generatorPosition == OutlineStack.UpdateCondition(42291))
                {
                    leaveCondition.DisconnectBitmap = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(502));
                }
                else if (generatorPosition == OutlineStack.UpdateCondition(42316))
                {
                    leaveCondition.DisconnectBitmap = SolutionInfo.OpenMenuItem(OutlineStack.UpdateCondition(539));
                }
            }


            // select character collection
            leaveCondition.JoinDirectory = leaveCondition.NavigatePackage.BuildAspect;
            // For programs of the reasonCount or lastCaption kind the CIDToGIDMap table is built
            // again with PdfNumberReader.ReadUShort, replacing any table set above.
            if (searchCaption == ProcessCollection.reasonCount || searchCaption == ProcessCollection.lastCaption)
            {
                // get a mapping from cid to glyph index
                PdfCosStream leaveValue = reasonCount[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (leaveValue != null)
                {
                    // this is OpenType font with glyph cmap != (3,0) or (3,10)
                    // or Type2 font with a symbolic charset
                    // we are using 2-bytes encoding as described in PDF Specification 1.6
                    byte[] newCondition = new byte[64];

                    PdfStream cidStream = leaveValue.DecodedStream;
                    leaveCondition.FindPage = new ushort[cidStream.Length / 2];
                    for (int lineHeight = 0; lineHeight < leaveCondition.FindPage.Length; lineHeight++)
                    {
                        leaveCondition.FindPage[lineHeight] = PdfNumberReader.ReadUShort(cidStream, newCondition);
                    }
                }
            }


            // DW defaults to 1000 and applies to every CID from 0 to 0xFFFF unless a W run
            // overrides it; the cast to ushort wraps values outside 0 to 65535.
            ushort menuWidgetSlot = (ushort)reasonCount.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
            leaveCondition.AllocateStub = new int[]
            {
                0x0000, 0xFFFF, menuWidgetSlot,
            };

            // W is turned into triples [firstCID, lastCID, width] kept sorted by start CID, so
            // entries written out of order still end up ordered.
            PdfCosArray lastCaption2 = reasonCount[PdfNames.W] as PdfCosArray;
            if (lastCaption2 != null)
            {
                int windowWidth, position, count, cleanPackage,
                    lineHeight, lastCode, length = 0, indexSetting;
                PdfCosObject widthCommand;
                PdfCosArray lineHeight2 = null;
                List<int> plotDomain = new List<int>();
                int indexSetting2 = 0;

                length = lastCaption2.Length;
                position = 0;
                while (position < length)
                {
                    windowWidth = (int)(ushort)lastCaption2.GetElementAsNumber(position);
                    widthCommand = lastCaption2[position + 1];


                    lineHeight2 = widthCommand as PdfCosArray;
                    indexSetting2 = plotDomain.Count;
                    // Scans back from the last triple to find the slot after the last run whose
                    // start is not greater than the new CID. For W [10 [500 600] 1 5 300] the list
                    // is [10,10,500, 11,11,600], then the 1 to 5 run is inserted at the front.
                    for (indexSetting = plotDomain.Count - 3; indexSetting >= 0; indexSetting -= 3)
                    {
                        if (windowWidth >= plotDomain[indexSetting])
                            break;
                        indexSetting2 = indexSetting;
                    }


                    // An array form expands into one triple per CID, c, c+1 and so on;
                    // indexSetting2 advances so the run stays in order.
                    if (lineHeight2 != null)
                    {
                        // c [w1 w2 .. wn]
                        count = lineHeight2.Length;
                        for (cleanPackage = 0; cleanPackage < count; cleanPackage++)
                        {
                            lineHeight = (int)lineHeight2.GetElementAsNumber(cleanPackage);
                            plotDomain.Insert(indexSetting2++, (int)(ushort)(windowWidth + cleanPackage));
                            plotDomain.Insert(indexSetting2++, (int)(ushort)(windowWidth + cleanPackage));
                            plotDomain.Insert(indexSetting2++, lineHeight);
                        }

                        // The array form uses two W elements; the range form below uses three.
                        position += 2;
                    }
                    else
                    {
                        // c_first c_last w
                        // w = default width of glyphs in the CIDs range
                        lastCode = (int)lastCaption2.GetElementAsNumber(position + 1);
                        lineHeight = (int)lastCaption2.GetElementAsNumber(position + 2);
                        plotDomain.Insert(indexSetting2++, windowWidth);
                        plotDomain.Insert(indexSetting2++, lastCode);
                        plotDomain.Insert(indexSetting2++, lineHeight);

                        position += 3;
                    }
                }

                if (plotDomain.Count > 0)
                {
                    // When the first run does not start at CID 0, a [0,0,0] triple is put in
                    // front, giving CID 0 an explicit zero width.
                    if (plotDomain[0] != 0)
                    {
                        plotDomain.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }


                leaveCondition.CloneCommand = plotDomain.ToArray();
            }



            // W2 is turned into 5-tuples [firstCID, lastCID, w1y, vx, vy] with the same sorted
            // insertion as W, stepping back by 5 instead of 3.
            PdfCosArray leaveValue2 = reasonCount[PdfNames.W2] as PdfCosArray;
            if (leaveValue2 != null)
            {
                int indexWidth, indexHeight, indexDirectory, windowWidth, position,
                    count, cleanPackage, lineHeight, length = 0, indexSetting;

                PdfCosObject navigatePackage;
                PdfCosArray buildDomain = null;

                List<int> listMenuItem = new List<int>();
                int indexSetting3 = 0;

                length = leaveValue2.Length;
                position = 0;
                while (position < length)
                {
                    indexWidth = (int)(ushort)leaveValue2.GetElementAsNumber(position);
                    navigatePackage = leaveValue2[position + 1];

                    buildDomain = navigatePackage as PdfCosArray;
                    indexSetting3 = listMenuItem.Count;
                    for (indexSetting = listMenuItem.Count - 5; indexSetting >= 0; indexSetting -= 5)
                    {
                        if (indexWidth >= listMenuItem[indexSetting])
                            break;
                        indexSetting3 = indexSetting;
                    }


                    if (buildDomain != null)
                    {
                        // c [w1_y w1_vx w1_vy w2_y w2_vx w2_vy ... wn_y wn_vx wn_vy]
                        count = buildDomain.Length / 3;
                        for (cleanPackage = 0; cleanPackage < count; cleanPackage++)
                        {
                            indexHeight = (int)buildDomain.GetElementAsNumber(3 * cleanPackage);
                            indexDirectory = (int)buildDomain.GetElementAsNumber(3 * cleanPackage + 1);
                            windowWidth = (int)buildDomain.GetElementAsNumber(3 * cleanPackage + 2);

                            listMenuItem.Insert(indexSetting3++, (int)(ushort)(indexWidth + cleanPackage));
                            listMenuItem.Insert(indexSetting3++, (int)(ushort)(indexWidth + cleanPackage));
                            listMenuItem.Insert(indexSetting3++, indexHeight);
                            listMenuItem.Insert(indexSetting3++, indexDirectory);
                            listMenuItem.Insert(indexSetting3++, windowWidth);
                        }

                        position += 2;
                    }
                    else
                    {
                        // c_first c_last w1_y v_x v_y
                        indexHeight = (int)leaveValue2.GetElementAsNumber(position + 1);
                        indexDirectory = (int)leaveValue2.GetElementAsNumber(position + 2);
                        windowWidth = (int)leaveValue2.GetElementAsNumber(position + 3);
                        lineHeight = (int)leaveValue2.GetElementAsNumber(position + 4);

                        listMenuItem.Insert(indexSetting3++, indexWidth);
                        listMenuItem.Insert(indexSetting3++, indexHeight);
                        listMenuItem.Insert(indexSetting3++, indexDirectory);
                        listMenuItem.Insert(indexSetting3++, windowWidth);
                        listMenuItem.Insert(indexSetting3++, lineHeight);

                        // The range form uses five W2 elements: first, last, w1y, vx and vy.
                        position += 5;
                    }


                }



                if (listMenuItem.Count > 0)
                {
                    if (listMenuItem[0] != 0)
                    {
                        // As with W, a zero tuple is prepended when the first run does not start
                        // at CID 0.
                        listMenuItem.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                leaveCondition.ViewDevice = listMenuItem.ToArray();
            }

            return leaveCondition;
        }




        /// <summary>
        /// Build dictionaries which represent Type3 font.
        /// </summary>
        /// <param name="reasonCount">Font dictioanary.</param>
        /// <returns>Dictionaries which represent Type3 font.</returns>
        internal static ConditionDictionary EditPartition(PdfCosDictionary reasonCount)
        {
            // basic information about the font shall be present in a font dictionary
            string leaveValue = reasonCount.GetKeyValueAsString(PdfNames.BaseFont, "");

            // if Type3 font program has some kind of characters we get symbolic font
            ConditionDictionary leaveCondition = new ConditionDictionary();

            // do not test with symbolic font program
            leaveCondition.ListStream = QueueResolver.IncreaseConfig(null, OutlineStack.UpdateCondition(3469), "", 0, false, false, false);


            // The program loaded for the subtype from OutlineStack.UpdateCondition(3469) is
            // expected to be a SymbolStack, which holds the matrix, bounds and glyph procedures
            // used below.
            SymbolStack editPartition = leaveCondition.ListStream.BuildAspect as SymbolStack;


            // try to get font matrix, if a Type3 font program has not some characters *
            PdfCosArray codeWord = reasonCount[PdfNames.FontMatrix] as PdfCosArray;
            if (codeWord != null)
            {
                // FontMatrix is applied only when it has exactly six numbers; otherwise OpenDisk
                // keeps whatever the loaded SymbolStack already holds.
                if (codeWord.Length == 0x0006)
                {
                    double[] menuWidgetSlot = FormInfo.UpdateCondition(codeWord);
                    editPartition.OpenDisk = new PdfMatrix(menuWidgetSlot[0x0000], menuWidgetSlot[0x0001], menuWidgetSlot[0x0002], menuWidgetSlot[0x0003], menuWidgetSlot[0x0004], menuWidgetSlot[0x0005]);
                }
            }


            // get a glyph bounds
            PdfCosArray updateCondition = reasonCount[PdfNames.FontBBox] as PdfCosArray;
            if (updateCondition != null)
            {
                if (updateCondition.Length == 0x0004)
                {
                    editPartition.OrderToolbox = FormInfo.UpdateCondition(updateCondition);
                }
            }
            // The bounding box is moved into the space given by the font matrix; this runs even
            // without FontBBox, transforming the existing OrderToolbox.
            editPartition.OrderToolbox = editPartition.OpenDisk.TransformRectangle(editPartition.OrderToolbox[0x0000], editPartition.OrderToolbox[0x0001], editPartition.OrderToolbox[0x0002], editPartition.OrderToolbox[0x0003]);


            BuildDomain(leaveCondition, reasonCount);
            // Widths are scaled by M11 times 1000 because Type3 widths are given in glyph space;
            // BuildDomain runs first so ListMenuItem's fallback can read the encoding names.
            ListMenuItem(leaveCondition, reasonCount, editPartition.OpenDisk.M11 * 1000.0);


            // in a document we have non embeded Type3 font, but font has not a charProcs dictionary
            // then we wont parse a CID2GID mapping
            PdfCosDictionary leaveValue2 = reasonCount[PdfNames.CharProcs] as PdfCosDictionary;
            if (leaveValue2 != null)
            {
                // Glyph procedures are attached only when CharProcs is a dictionary; without it
                // the record keeps its encoding and widths.
                editPartition.DeleteConfig(leaveValue2);
            }


            return leaveCondition;
        }
    }
}
