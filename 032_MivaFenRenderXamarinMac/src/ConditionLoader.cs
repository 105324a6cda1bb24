/*
 * Turns PDF font dictionaries into PageContext objects for rendering. UpdateView handles simple
 * fonts, ExtractTreeNode handles composite fonts through their first descendant, and
 * DisposeResource handles fonts described by FontMatrix, FontBBox and CharProcs. Every path first
 * obtains a font program in ExitStream, through RemoveXmlFile or TestCommand, which all end in
 * FileConverter.RegisterControl. ToggleDockingPane then builds the 256-entry code-to-glyph table,
 * and CleanNode or ProcessTemplate builds width tables as flat [first, last, width] runs.
 * PdfFontSubstitution.RemoveXmlFile acts as a cache shared across calls, so a substitute loaded
 * once is reused by later fonts with the same key.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	using System;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Rendering;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Services;

    /// <summary>
    /// Static helpers only; nothing is kept between calls except what callers pass in through
    /// PdfFontSubstitution.
    /// </summary>
    internal class ConditionLoader
    {
	    /// <summary>
	    /// Loads a simple font. With a FontDescriptor it goes through the full lookup in
	    /// RemoveXmlFile with the flag false. Without one it loads by BaseFont directly. Returns
	    /// null when no ProcessTemplate was loaded; otherwise it fills the encoding and widths.
	    /// </summary>
	    internal static PageContext UpdateView(PdfCosDictionary variableID, PdfFontSubstitution categoryHeader)
        {
            string queueConfig = variableID.GetKeyValueAsString("BaseFont", "");
            string widthName = variableID.GetKeyValueAsString("Subtype", "");
	        // True whenever Encoding is not a dictionary, so a name such as WinAnsiEncoding also
	        // sets it, not only a missing key.
	        bool useStandardEncoding = (variableID["Encoding"] as PdfCosDictionary) == null;
            PageContext result = new PageContext();
            PdfCosDictionary descInfo = variableID["FontDescriptor"] as PdfCosDictionary;
            if(descInfo != null)
            {
                RemoveXmlFile(result, descInfo, queueConfig, widthName, false, categoryHeader);
            }
            else
            {
                // A descriptor-less font named exactly "Symbol" always gets the flag, even if
                // Encoding is a dictionary.
                if (queueConfig == "Symbol")
                    useStandardEncoding = true;
                TestCommand(result, queueConfig, false, useStandardEncoding);
            }

            // Callers must handle null here; neither the encoding nor the widths are built for a
            // font without a loaded program.
            if(result.ExitStream.ProcessTemplate == null)
                return null;

            // The order matters: CleanNode's fallback reads ProcessTemplate.JoinStore, which
            // ToggleDockingPane writes.
            ToggleDockingPane(result, variableID);
            CleanNode(result, variableID);

            return result;
        }

	    /// <summary>
	    /// Handles a composite font. Only element 0 of DescendantFonts is used, and it must be a
	    /// dictionary of subtype CIDFontType0 or CIDFontType2; anything else returns null.
	    /// </summary>
	    internal static PageContext ExtractTreeNode(PdfCosDictionary variableID, PdfFontSubstitution categoryHeader)
        {
            PdfCosArray desendantFonts = variableID["DescendantFonts"] as PdfCosArray;
            if(desendantFonts == null || desendantFonts.Length == 0)
                return null;

            PdfCosDictionary descendant = desendantFonts[0] as PdfCosDictionary;
            if(descendant == null)
                return null;

            string subType = descendant.GetKeyValueAsString("Subtype", "");
            if(subType != "CIDFontType0" && subType != "CIDFontType2")
                return null;

			PdfCosObject templateFamily = variableID["Encoding"];
            PdfCosStream toUnicode = variableID["ToUnicode"] as PdfCosStream;
            string transforms = variableID.GetKeyValueAsString("BaseFont", "");
            string fontName = descendant.GetKeyValueAsString("BaseFont", "");
            // The parent's BaseFont is written into the descendant dictionary itself, so the
            // change stays in the document object and the parent name drives the substitution
            // lookups in RemoveXmlFile.
            if(transforms != fontName)
                descendant["BaseFont"] = new PdfCosName(transforms);

            return ProcessTemplate(descendant, templateFamily, toUnicode, categoryHeader);
        }

        /// <summary>
        /// Copies descriptor metrics, then chooses the glyph source in a fixed priority. It tries a
        /// substitution mapping by font name, then by "urlID:fontName", then an embedded
        /// FontFile/FontFile2/FontFile3. Next come mappings by urlID and by the empty key, a
        /// registry load (flag false, not MMType1), and a load by subtype and name. When the flag
        /// is false, Helvetica is the last resort.
        /// </summary>
        private static void RemoveXmlFile(PageContext variableID, PdfCosDictionary categoryHeader, string urlID, string parentKeywords, bool activeUrl, PdfFontSubstitution childColor)
        {
            // With BaseFont empty, the descriptor's FontName is used for the lookups, while urlID
            // stays empty. The composite key below then becomes ":" followed by FontName.
            string fontName = urlID;
            if(fontName == "")
                fontName = categoryHeader.GetKeyValueAsString("FontName", "");

            // Missing keys default to 0. ShowTreeNode keeps the Flags bitmask that
            // ToggleDockingPane tests with 0x4, the Symbolic flag in PDF.
            variableID.ShowTreeNode = (int)categoryHeader.GetKeyValueAsNumber("Flags", 0);
            variableID.TestView = categoryHeader.GetKeyValueAsNumber("ItalicAngle", 0);
            variableID.SaveTemplate = categoryHeader.GetKeyValueAsNumber("Ascent", 0);
            variableID.SortStream = categoryHeader.GetKeyValueAsNumber("Descent", 0);
            variableID.ReplaceRegistry = categoryHeader.GetKeyValueAsNumber("CapHeight", 0);
            variableID.BuildControl = categoryHeader.GetKeyValueAsNumber("XHeight", 0);
            variableID.InsertLine = categoryHeader.GetKeyValueAsNumber("MissingWidth", 0);

            PdfCosStream fontFile = categoryHeader["FontFile"] as PdfCosStream;
            PdfCosStream fontFile2 = categoryHeader["FontFile2"] as PdfCosStream;
            PdfCosStream fontFile3 = categoryHeader["FontFile3"] as PdfCosStream;
            // The first non-null stream wins, checked in the order FontFile, FontFile2, FontFile3.
            PdfCosStream fontStream = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);
            // Records whether an embedded program exists. Every mapping hit below resets this to
            // false, because the glyphs then come from the substitute.
            variableID.AttachFunction = (fontStream != null);

            // Cache pattern: the first font that hits a key loads the substitute into this context
            // and stores the whole context under that key. Later fonts with the same key only copy
            // the cached ExitStream. Their own descriptor metrics set above are kept.
            if(childColor != null)
            {
                if(childColor.Mappings.ContainsKey(fontName))
                {
                    if(!childColor.RemoveXmlFile.ContainsKey(fontName))
                    {
                        // The mapped stream is passed with the flag false, so AttachFunction ends
                        // false. SearchImage restores the stream's Position, so the same mapping
                        // stream can be read again for another key.
                        bool tableName = SearchImage(variableID, fontName, parentKeywords, childColor.Mappings[fontName], false, activeUrl);
                        childColor.RemoveXmlFile[fontName] = variableID;
                    }

                    variableID.ExitStream = childColor.RemoveXmlFile[fontName].ExitStream;
                    variableID.AttachFunction = false;
                    return;
                }
            }

            // Same cache pattern, keyed by BaseFont joined to the resolved name with a colon, e.g.
            // "F1:Foo".
            if(childColor != null)
            {
                if (childColor.Mappings.ContainsKey(urlID + ":" + fontName))
                {
                    if (!childColor.RemoveXmlFile.ContainsKey(urlID + ":" + fontName))
                    {
                        SearchImage(variableID, fontName, parentKeywords, childColor.Mappings[urlID + ":" + fontName], false, activeUrl);
                        childColor.RemoveXmlFile[urlID + ":" + fontName] = variableID;
                    }

                    variableID.ExitStream = childColor.RemoveXmlFile[urlID + ":" + fontName].ExitStream;
                    variableID.AttachFunction = false;
                    return;
                }
            }

            
            // An embedded program is used only when neither name-based mapping above matched, so
            // mappings take precedence over embedded data.
            if(fontStream != null)
            {
                bool xlName = SearchImage(variableID, fontName, parentKeywords, fontStream, activeUrl);
            }
            else
            {
                if(childColor != null)
                {
                    // The mapping by urlID and the empty-key mapping below are tried only for
                    // fonts with no embedded program.
                    if(childColor.Mappings.ContainsKey(urlID))
                    {
                        if(!childColor.RemoveXmlFile.ContainsKey(urlID))
                        {
                            bool parentNetwork = SearchImage(variableID, fontName, parentKeywords, childColor.Mappings[urlID], false, activeUrl);
                            childColor.RemoveXmlFile[urlID] = variableID;
                        }

                        variableID.ExitStream = childColor.RemoveXmlFile[urlID].ExitStream;
                        variableID.AttachFunction = false;
                        return;
                    }
                }

                if(childColor != null)
                {
                    // The empty-string key is consulted after every more specific key has failed.
                    if(childColor.Mappings.ContainsKey(""))
                    {
                        if(!childColor.RemoveXmlFile.ContainsKey(""))
                        {
                            bool childNetwork = SearchImage(variableID, fontName, parentKeywords, childColor.Mappings[""], false, activeUrl);
                            childColor.RemoveXmlFile[""] = variableID;
                        }

                        variableID.ExitStream = childColor.RemoveXmlFile[""].ExitStream;
                        variableID.AttachFunction = false;
                        return;
                    }
                }

                // The registry load runs only when the flag is false. It checks fontName but loads
                // by urlID. Its early return also skips the Helvetica check at the end.
                if(!activeUrl)
                {
                    if(ActionInvoker.ChangeRegistry(fontName))
                    {
                        if(parentKeywords != "MMType1")
                        {
                            TestCommand(variableID, urlID, true, false);
                            return;
                        }
                    }
                }

                // Loads by subtype and name with no stream; the flag is passed through to
                // RegisterControl.
                QuoteDomain(variableID, urlID, parentKeywords, true, activeUrl);
            }

            // Applies even after an embedded or named load: if nothing usable came back and the
            // flag is false, Helvetica replaces it. The composite path, with the flag true, never
            // falls back here.
            if (variableID.ExitStream == null || variableID.ExitStream.ProcessTemplate == null)
            {
                if (!activeUrl)
                    TestCommand(variableID, "Helvetica", false, false);
            }
        }

        /// <summary>
        /// Loads a font by name with no stream. The font's own flags (AddRegistry) then overwrite
        /// the descriptor Flags in ShowTreeNode, which the Symbolic test in ToggleDockingPane later
        /// reads.
        /// </summary>
        private static void TestCommand(PageContext variableID, string categoryHeader, bool urlID, bool parentKeywords)
        {
            variableID.AttachFunction = false;
            variableID.ExitStream = FileConverter.RegisterControl(null, "", categoryHeader, 0, true, false, parentKeywords);
            if(variableID.ExitStream.ProcessTemplate != null)
            {
                variableID.ShowTreeNode = variableID.ExitStream.ProcessTemplate.AddRegistry;
            }
        }

        /// <summary>
        /// Loads by name (categoryHeader) and subtype (urlID) without a stream; AttachFunction is
        /// cleared first.
        /// </summary>
        private static void QuoteDomain(PageContext variableID, string categoryHeader, string urlID, bool parentKeywords, bool activeUrl)
        {
            variableID.AttachFunction = false;
            variableID.ExitStream = FileConverter.RegisterControl(null, urlID, categoryHeader, 0, true, activeUrl, false);
        }

        /// <summary>
        /// The stream's own Subtype, when present, replaces the subtype passed in; otherwise that
        /// subtype stays. The decoded data is then loaded with AttachFunction set true.
        /// </summary>
        private static bool SearchImage(PageContext variableID, string categoryHeader, string urlID, PdfCosStream parentKeywords, bool activeUrl)
        {
            urlID = parentKeywords.GetKeyValueAsString("Subtype", urlID);
            var fontFileStream = parentKeywords.DecodedStream;
            return SearchImage(variableID, categoryHeader, urlID, fontFileStream, true, activeUrl);
        }

        /// <summary>
        /// Saves and restores the stream Position around the load, so a shared or cached stream can
        /// be read again from the same place. Returns whether any ExitStream came back, not whether
        /// it holds a ProcessTemplate.
        /// </summary>
        private static bool SearchImage(PageContext variableID, string categoryHeader, string urlID, System.IO.Stream parentKeywords, bool activeUrl, bool childColor)
        {
            long position = parentKeywords.Position;
            variableID.AttachFunction = activeUrl;
            variableID.ExitStream = FileConverter.RegisterControl(parentKeywords, urlID, categoryHeader, 0, true, childColor, false);
            parentKeywords.Position = position;

            return variableID.ExitStream != null;
        }

        /// <summary>
        /// Picks a cmap subtable and builds a 256-entry glyph-name table from the Encoding name,
        /// BaseEncoding and Differences, or from the font itself. It then maps each code 0..255 to
        /// a glyph by a method chosen from Subtype and that subtable. The results go into
        /// originalStyle.JoinStore, variableID.TestAspect and a new PrintView.
        /// </summary>
        private static void ToggleDockingPane(PageContext variableID, PdfCosDictionary categoryHeader)
        {
            ReferenceHelper originalStyle = variableID.ExitStream.ProcessTemplate;
            int i = 0;
            // Tests the Symbolic bit (value 4) of the Flags copied into ShowTreeNode.
            bool isLeverageGlobalization = ((variableID.ShowTreeNode & 0x4) == 0x4);
            OtfEncodingRecordTable cmapTable = null;
            // The first subtable is the default when no preferred one is found below.
            if(originalStyle.LoadConnection != null)
            {
                if(originalStyle.LoadConnection.Length > 0)
                    cmapTable = originalStyle.LoadConnection[0];
            }

            SolutionConverter networkValue = originalStyle.UncheckTemplate;
            if(originalStyle.LoadConnection != null)
            {
                for(i = 0; i < originalStyle.LoadConnection.Length; i++)
                {
                    OtfEncodingRecordTable ot = originalStyle.LoadConnection[i];
                    // The loop does not stop at a match, so the last matching record in table
                    // order wins. Under the default UncheckTemplate, records (1,0) and (3,1) are
                    // taken, plus (3,0) for symbolic fonts. A table ordered (3,1),(1,0) thus ends
                    // with (1,0).
                    if(networkValue == SolutionConverter.categoryHeader)
                    {
                        if(ot.PlatformID == 7)
                        {
                            cmapTable = ot;
                        }
                        else if(ot.PlatformID == 3 && ot.EncodingID == 1)
                        {
                            cmapTable = ot;
                        }
                    }
                    else if(networkValue == default(SolutionConverter))
                    {
                        if(ot.PlatformID == 1)
                        {
                            if(ot.EncodingID == 0)
                            {
                                cmapTable = ot;
                                continue;
                            }
                        }

                        if(ot.PlatformID == 3)
                        {
                            if(ot.EncodingID == 1)
                            {
                                cmapTable = ot;
                                continue;
                            }
                        }

                        if(isLeverageGlobalization)
                        {
                            if (ot.PlatformID == 3)
                            {
                                if (ot.EncodingID == 0)
                                    cmapTable = ot;
                            }
                        }
                    }
                }
            }

            // Only overwritten when a subtable was found; otherwise any existing ReplaceNetwork
            // stays.
            if(cmapTable != null)
                originalStyle.ReplaceNetwork = cmapTable;

            // Reused first as the current code while walking Differences, later as an index into
            // SolutionSite.urlID.
            int unused = 0;
            ushort[] dependentProperties = new ushort[256];
            string[] parentField = new string[256];

            var encNameObj = categoryHeader[PdfNames.Encoding] as PdfCosName;
            if(encNameObj != null)
            {
                parentField = SolutionSite.CleanNode(encNameObj.Value);
            }
            else
            {
                PdfCosDictionary encDictObj = categoryHeader[PdfNames.Encoding] as PdfCosDictionary;
                if(encDictObj != null)
                {
                    PdfCosName baseEncoding = encDictObj[PdfNames.BaseEncoding] as PdfCosName;
                    if(baseEncoding != null)
                    {
                        parentField = SolutionSite.CleanNode(baseEncoding.Value);
                    }
                    else if(!variableID.AttachFunction && !isLeverageGlobalization)
                    {
                        parentField = SolutionSite.CleanNode("StandardEncoding");
                    }

                    // A number sets the next code, and each following name fills that code and
                    // advances it. In [32 /a /b 65 /c], codes 32, 33 and 65 are filled. Names of
                    // one character or less are skipped without advancing, and out-of-range codes
                    // are ignored.
                    PdfCosArray differenceArray = encDictObj[PdfNames.Differences] as PdfCosArray;
                    if (differenceArray != null)
                    {
                        for (i = 0; i < differenceArray.Length; i++)
                        {
                            PdfCosNumber number = differenceArray[i] as PdfCosNumber;
                            if (number != null)
                            {
                                unused = (int)number.Value;
                                continue;
                            }

                            PdfCosName glyphName = differenceArray[i] as PdfCosName;
                            if (glyphName != null && unused >= 0 && unused < parentField.Length)
                            {
                                if (glyphName.Value.Length > 1)
                                    parentField[unused++] = glyphName.Value.Substring(1);
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding key, the font's own name table is used for embedded
                    // programs of that UncheckTemplate value. Non-embedded, non-symbolic fonts use
                    // StandardEncoding, and the EditConfig checks cover Courier New and Symbol.
                    if(variableID.AttachFunction && variableID.ExitStream.ProcessTemplate.UncheckTemplate == SolutionConverter.categoryHeader)
                    {
                        parentField = (variableID.ExitStream.ProcessTemplate as ClientTree).JoinStore;
                    }
                    else if(!variableID.AttachFunction && !isLeverageGlobalization)
                    {
                        parentField = SolutionSite.CleanNode("StandardEncoding");
                    }
                    else if(variableID.ExitStream.ProcessTemplate.EditConfig == "Courier New")
                    {
                        parentField = SolutionSite.CleanNode("WinAnsiEncoding");
                    }
                    else if(variableID.ExitStream.ProcessTemplate.EditConfig == "Symbol")
                    {
                        parentField = SolutionSite.CleanNode("Symbol");
                    }
                }
            }

            // Seeds every code with GeneratePackage(code). The branches below overwrite only the
            // codes that have a glyph name.
            originalStyle.JoinStore = parentField;
            for(i = 0; i < 256; i++)
            {
                dependentProperties[i] = (ushort)originalStyle.GeneratePackage(i);
            }

            SolutionConverter parentNetwork;
            string subType = categoryHeader.GetKeyValueAsString("Subtype", "");
            // Subtype and font class choose the lookup method; an unknown subtype keeps the
            // UncheckTemplate value read from the font.
            switch(subType)
            {
                case "TrueType":
                    parentNetwork = SolutionConverter.categoryHeader;
                    if(originalStyle is BuilderLayout)
                        parentNetwork = (originalStyle as BuilderLayout).ShowQueue;

                    if(originalStyle is DirectoryLayout)
                        parentNetwork = SolutionConverter.variableID;
                    break;

                case "Type1":
                    parentNetwork = SolutionConverter.categoryHeader;
                    if(originalStyle is BuilderLayout)
                        parentNetwork = (originalStyle as BuilderLayout).ShowQueue;

                    if(originalStyle is DirectoryLayout)
                        parentNetwork = SolutionConverter.variableID;
                    break;

                case "MMType1":
                    if(originalStyle is ActionInvoker || originalStyle is StubScope)
                    {
                        parentNetwork = SolutionConverter.categoryHeader;
                    }
                    else if(originalStyle is BuilderLayout)
                    {
                        parentNetwork = (originalStyle as BuilderLayout).ShowQueue;
                    }
                    else
                    {
                        parentNetwork = SolutionConverter.variableID;
                    }
                    break;

                case "CIDFontType0":
                    parentNetwork = SolutionConverter.categoryHeader;
                    break;

                case "CIDFontType2":
                    parentNetwork = SolutionConverter.variableID;
                    break;

                default:
                    parentNetwork = networkValue;
                    break;
            }

            // Each named code is looked up by glyph name through HidePage.
            if(parentNetwork == SolutionConverter.categoryHeader)
            {
                for(i = 0; i < 256; i++)
                {
                    if(parentField[i] != null)
                    {
                        dependentProperties[i] = (ushort)originalStyle.HidePage(parentField[i]);
                    }
                }
            }
            else if(parentNetwork == default(SolutionConverter))
            {
                // With a Windows (3,x) subtable on a non-symbolic font, each name is turned into a
                // character code through the Adobe Glyph List, e.g. "A" gives 65, then
                // GeneratePackage(65). A name not in the list sets the code to 0.
                if (!isLeverageGlobalization && originalStyle.ReplaceNetwork != null && originalStyle.ReplaceNetwork.PlatformID == 3)
                {
                    for(i = 0; i < 256; i++)
                    {
                        if(parentField[i] != null)
                        {
                            int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(parentField[i]);
                            if(glyphCode == 0)
                            {
                                dependentProperties[i] = 0;
                            }
                            else
                            {
                                dependentProperties[i] = (ushort)originalStyle.GeneratePackage(glyphCode);
                            }
                        }
                    }
                }
                else if (!isLeverageGlobalization && originalStyle.ReplaceNetwork != null && originalStyle.ReplaceNetwork.PlatformID == 1)
                {
                    for(i = 0; i < 256; i++)
                    {
                        if(parentField[i] != null)
                        {
                            // The name's index in SolutionSite.urlID is used as the code. Index 0,
                            // or -1 when not found, falls back to HidePage by name.
                            unused = Array.IndexOf(SolutionSite.urlID, parentField[i]);
                            if(unused <= 0)
                            {
                                dependentProperties[i] = (ushort)originalStyle.HidePage(parentField[i]);
                            }
                            else
                            {
                                dependentProperties[i] = (ushort)originalStyle.GeneratePackage(unused);
                            }
                        }
                    }
                }
				else if (originalStyle.ReplaceNetwork == null || originalStyle.ReplaceNetwork.Encoding != PdfFontEncoding.Unicode)
                {
                    for(i = 0; i < 256; i++)
                    {
                        if(parentField[i] != null)
                        {
                            dependentProperties[i] = (ushort)originalStyle.HidePage(parentField[i]);
                            if(dependentProperties[i] == 0)
                            {
                                dependentProperties[i] = (ushort)originalStyle.GeneratePackage(i);
                            }
                        }
                    }
                }
            }

            // Codes that reach a glyph but have no name take one from originalStyle.JoinStore when
            // it has an entry, else from SolutionSite.activeUrl.
            for(i = 0; i < 256; i++)
            {
                if(dependentProperties[i] != 0 && parentField[i] == null)
                {
                    if(originalStyle.JoinStore != null && originalStyle.JoinStore[i] != null)
                    {
                        parentField[i] = originalStyle.JoinStore[i];
                    }
                    else
                    {
                        parentField[i] = SolutionSite.activeUrl[i];
                    }
                }
            }

            originalStyle.JoinStore = parentField;

            // TestAspect is the code-to-glyph table read by rendering. PrintView is recorded with
            // the encoding name only when Encoding was given as a name.
            variableID.TestAspect = dependentProperties;
            variableID.PrintView = ClientLoader.TestView(true, 1);

            if(encNameObj != null)
            {
                variableID.PrintView.ToggleDockingPane = encNameObj.Value;
            }
        }

        /// <summary>
        /// Simple fonts use Widths at scale 1.0.
        /// </summary>
        private static void CleanNode(PageContext variableID, PdfCosDictionary categoryHeader)
        {
            CleanNode(variableID, categoryHeader, 1.0);
        }

        /// <summary>
        /// Builds width runs as triples [first, last, width]. With FirstChar 32, LastChar 34 and
        /// Widths [250 333 408], the result is [32,32,250, 33,33,333, 34,34,408]. Widths are
        /// multiplied by urlID before truncation to int. MissingWidth is written into slot 2 of the
        /// existing ReduceStream, which is kept only when Widths is present.
        /// </summary>
        private static void CleanNode(PageContext variableID, PdfCosDictionary categoryHeader, double urlID)
        {
            variableID.ReduceStream[2] = (ushort)variableID.InsertLine;
            PdfCosArray widthsArray = categoryHeader["Widths"] as PdfCosArray;
            if (widthsArray != null)
            {
                int firstChar = (int)categoryHeader.GetKeyValueAsNumber("FirstChar", 0);
                int lastChar = (int)categoryHeader.GetKeyValueAsNumber("LastChar", 0);
                // An invalid range collapses to code 0 alone; for example, FirstChar 10 with
                // LastChar 300 yields one triple.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                    firstChar = lastChar = 0;

	            int pWidth;
                variableID.ReplaceDatabase = new int[3 * (lastChar - firstChar + 1)];

				int fillCount = lastChar - firstChar + 1;
				// A short Widths array fills only its own length; the rest of the triples stay 0.
				if (fillCount > widthsArray.Length)
					fillCount = widthsArray.Length;
                for (int i = 0; i < fillCount; i++)
                {
                    pWidth = (int)(widthsArray.GetElementAsNumber(i) * urlID);
                    variableID.ReplaceDatabase[3 * i] = i + firstChar;
                    variableID.ReplaceDatabase[3 * i + 1] = i + firstChar;
                    variableID.ReplaceDatabase[3 * i + 2] = pWidth;
                }
                return;
            }

            // Without Widths, every code defaults to 1000. The widths then come from
            // ActionInvoker.UncheckAction by BaseFont, or "Arial" when that is empty, and the
            // names ToggleDockingPane stored.
            variableID.ReduceStream = new int[]{0, 65535, 1000};
            string baseFont = categoryHeader.GetKeyValueAsString("BaseFont", "");
            if (baseFont == "")
                baseFont = "Arial";

            variableID.ReplaceDatabase = ActionInvoker.UncheckAction(baseFont, variableID.ExitStream.ProcessTemplate.JoinStore);
        }


	    /// <summary>
	    /// Loads a CIDFont. It builds the CMap from Encoding, loads the program through
	    /// RemoveXmlFile with the flag true, then reads CIDToGIDMap, DW, W and W2. Returns null
	    /// when there is no descriptor or no ProcessTemplate.
	    /// </summary>
	    private static PageContext ProcessTemplate(PdfCosDictionary variableID, PdfCosObject categoryHeader, PdfCosStream urlID, PdfFontSubstitution parentKeywords)
        {
            PageContext result = new PageContext();
            PdfCosDictionary descInfo = variableID["FontDescriptor"] as PdfCosDictionary;
            if(descInfo == null)
                return null;

            string keywordsName = "";
            // Forms "Registry_Ordering", e.g. Adobe and Japan1 give "Adobe_Japan1", used below to
            // pick a fallback table.
            PdfCosDictionary cidSystemInfo = variableID["CIDSystemInfo"] as PdfCosDictionary;
            if(cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString("Registry", "");
                string ordering = cidSystemInfo.GetKeyValueAsString("Ordering", "");
                keywordsName = registry + "_" + ordering;
            }

            // Named CMaps: Identity-H and Identity-V become built-in tables for horizontal (true)
            // and vertical (false) writing; other names go to ClientLoader.InsertLine.
            PdfCosName encNameObj = categoryHeader as PdfCosName;
            if(encNameObj != null)
            {
                if(encNameObj.Value == "Identity-H")
                {
                    result.PrintView = ClientLoader.TestView(true, 2);
                }
                else if(encNameObj.Value == "Identity-V")
                {
                    result.PrintView = ClientLoader.TestView(false, 2);
                }
                else
                {
                    result.PrintView = ClientLoader.InsertLine(encNameObj.Value);
                }
            }
            else if(categoryHeader is PdfCosStream)
            {
                PdfCosName cmapName = (categoryHeader as PdfCosStream)["CMapName"] as PdfCosName;
                if(cmapName != null)
                {
                    if(cmapName.Value == "Identity-H")
                    {
                        result.PrintView = ClientLoader.InsertLine("TMtx");
                    }
                    else if(cmapName.Value == "Identity-V")
                    {
                        result.PrintView = ClientLoader.TestView(false, 2);
                    }
                }

                // An embedded CMap stream whose name was not handled is parsed from the stream
                // itself.
                if(result.PrintView == null)
                {
                    result.PrintView = ClientLoader.SaveTemplate(categoryHeader as PdfCosStream);
                }
            }

            string subType = variableID.GetKeyValueAsString("Subtype", "");

            // With the flag true, RemoveXmlFile skips the registry load and the Helvetica
            // fallback.
            RemoveXmlFile(result, descInfo, variableID.GetKeyValueAsString("BaseFont", ""), subType, true, parentKeywords);

            ReferenceHelper imposterImage = result.ExitStream.ProcessTemplate;
            if(imposterImage == null)
                return null;

            var upperPortStream = imposterImage.UncheckTemplate;
            // The map holds two bytes per CID, high byte first; an odd trailing byte is dropped.
            // Bytes 00 01 00 05 01 00 give [1, 5, 256].
            PdfCosStream cidMapStream = variableID["CIDToGIDMap"] as PdfCosStream;
            if(cidMapStream != null)
            {
                var streamData = cidMapStream.DecodedStream;
                result.TestAspect = new ushort[streamData.Length / 2];
                for(int i = 0; i < result.TestAspect.Length; i++)
                {
                    result.TestAspect[i] = (ushort)((streamData.ReadByte() << 8) + streamData.ReadByte());
                }
            }
            else if(!result.AttachFunction)
            {
                imposterImage.ViewPage();
                switch(keywordsName)
                {
                    case "Adobe_Japan1":
                        result.TestServer = ClientLoader.InsertLine("UCS");
                        break;
                    case "Adobe_Korea1":
                        result.TestServer = ClientLoader.InsertLine("UKS");
                        break;
                    case "Adobe_GB1":
                        result.TestServer = ClientLoader.InsertLine("UGB");
                        break;
                    case "Adobe_CNS1":
                        result.TestServer = ClientLoader.InsertLine("UCA");
                        break;
                    case "Adobe_Identity":
                        result.TestServer = ClientLoader.InsertLine("UOA");
                        break;
                }
            }

            result.ClearMenuItem = result.PrintView.ProcessTemplate;
            // For these UncheckTemplate values, the map is read again through PdfNumberReader into
            // a new array, replacing the one built above. Without a map, a context marked
            // DisposeResource throws NotSupportedException.
            if(upperPortStream == default(SolutionConverter) || upperPortStream == SolutionConverter.urlID)
            {
                if(cidMapStream != null)
                {
                    byte[] header = new byte[64];
                    var streamData = cidMapStream.DecodedStream;
                    result.TestAspect = new ushort[streamData.Length / 2];
                    for(int i = 0; i < result.TestAspect.Length; i++)
                    {
                        result.TestAspect[i] = PdfNumberReader.ReadUShort(streamData, header);
                    }
                }
                else if(result.ExitStream.DisposeResource)
                {
                    throw new NotSupportedException();
                }
            }

            // DW defaults to 1000, and the single run 0..65535 covers every CID not listed in W.
            ushort defaultWidth = (ushort)variableID.GetKeyValueAsNumber(PdfNames.DW, 1000);
            result.ReduceStream = new int[]{0, 65535, defaultWidth};

            // W has two forms: "c [w1 w2 ...]" gives consecutive CIDs one width each, and "cfirst
            // clast w" gives a range. Triples are kept sorted by start: the scan walks back from
            // the last triple while the new start is smaller. W [1 [500 600] 10 20 700] gives
            // [0,0,0, 1,1,500, 2,2,600, 10,20,700].
            var wArray = variableID[PdfNames.W] as PdfCosArray;
            if(wArray != null)
            {
                ushort cidStart;
                int cidEnd;
                int i, width, j;
                PdfCosArray widthArray = null;
                System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();
                int insertAt = 0;

                var arrayLength = wArray.Length;
                for (i = 0; i + 1 < arrayLength; )
                {
                    cidStart = (ushort)wArray.GetElementAsNumber(i);
                    widthArray = wArray[i + 1] as PdfCosArray;

                    insertAt = widths.Count;
                    for (j = widths.Count - 3; j >= 0; j -= 3)
                    {
                        if (cidStart >= widths[j])
                            break;

                        insertAt = j;
                    }

                    if (widthArray != null)
                    {
                        var count = widthArray.Length;
                        for (j = 0; j < count; j++)
                        {
                            width = (int)widthArray.GetElementAsNumber(j);
                            // CIDs are cast to ushort, so 65535 + 1 wraps to 0.
                            widths.Insert(insertAt++, (int)((ushort)(cidStart + j)));
                            widths.Insert(insertAt++, (int)((ushort)(cidStart + j)));
                            widths.Insert(insertAt++, width);
                        }

                        i += 2;
                    }
                    else
                    {
                        // A range entry needs three elements; an incomplete tail ends parsing.
                        if (i + 2 >= arrayLength)
                            break;

                        cidEnd = (int)wArray.GetElementAsNumber(i + 1);
                        width = (int)wArray.GetElementAsNumber(i + 2);
                        widths.Insert(insertAt++, cidStart);
                        widths.Insert(insertAt++, cidEnd);
                        widths.Insert(insertAt++, width);

                        i += 3;
                    }
                }

                // When the first run does not start at 0, a [0,0,0] triple is put in front.
                if (widths.Count > 0)
                {
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[3]);
                    }
                }

                result.ReplaceDatabase = widths.ToArray();
            }

            // W2 has the same two forms with five-value runs [first, last, w1y, vx, vy]. Each
            // inner array is read in groups of three, any leftover elements are ignored, and a
            // leading [0,0,0,0,0] is added when the first start is not 0.
            PdfCosArray w2Array = variableID[PdfNames.W2] as PdfCosArray;
            if(w2Array != null)
            {
                ushort cidStart;
                int cidEnd, i;
                int vmetric1, originX, originY, j;
                PdfCosArray vmetricArray = null;
                System.Collections.Generic.List<int> vmetrics = new System.Collections.Generic.List<int>();
                int insertAt = 0;

                var arrayLength = w2Array.Length;
                for (i = 0; i + 1 < arrayLength; )
                {
                    cidStart = (ushort)w2Array.GetElementAsNumber(i);
                    vmetricArray = w2Array[i + 1] as PdfCosArray;

                    insertAt = vmetrics.Count;
                    for (j = vmetrics.Count - 5; j >= 0; j -= 5)
                    {
                        if (cidStart >= vmetrics[j])
                            break;

                        insertAt = j;
                    }

                    if (vmetricArray != null)
                    {
                        var count = vmetricArray.Length / 3;
                        for (j = 0; j < count; j++)
                        {
                            vmetric1 = (int)vmetricArray.GetElementAsNumber(3 * j + 0);
                            originX = (int)vmetricArray.GetElementAsNumber(3 * j + 1);
                            originY = (int)vmetricArray.GetElementAsNumber(3 * j + 2);
                            vmetrics.Insert(insertAt++, (int)((ushort)(cidStart + j)));
                            vmetrics.Insert(insertAt++, (int)((ushort)(cidStart + j)));
                            vmetrics.Insert(insertAt++, vmetric1);
                            vmetrics.Insert(insertAt++, originX);
                            vmetrics.Insert(insertAt++, originY);
                        }

                        i += 2;
                    }
                    else
                    {
                        if (i + 4 >= arrayLength)
                            break;

                        cidEnd = (int)w2Array.GetElementAsNumber(i + 1);
                        vmetric1 = (int)w2Array.GetElementAsNumber(i + 2);
                        originX = (int)w2Array.GetElementAsNumber(i + 3);
                        originY = (int)w2Array.GetElementAsNumber(i + 4);
                        vmetrics.Insert(insertAt++, cidStart);
                        vmetrics.Insert(insertAt++, cidEnd);
                        vmetrics.Insert(insertAt++, vmetric1);
                        vmetrics.Insert(insertAt++, originX);
                        vmetrics.Insert(insertAt++, originY);

                        i += 5;
                    }
                }

                if (vmetrics.Count > 0)
                {
                    if (vmetrics[0] != 0)
                    {
                        vmetrics.InsertRange(0, new int[5]);
                    }
                }

                result.ProcessAddin = vmetrics.ToArray();
            }

            return result;
        }

        /// <summary>
        /// Builds a glyph-procedure font. A program of subtype "Type1" is loaded with no stream and
        /// used as ActivitySerializer, then FontMatrix, FontBBox, encoding, widths and CharProcs
        /// are applied.
        /// </summary>
        internal static PageContext DisposeResource(PdfCosDictionary variableID)
        {
            string baseFont = variableID.GetKeyValueAsString("BaseFont", "");
            PageContext result = new PageContext();
            result.ExitStream = FileConverter.RegisterControl(null, "Type1", "", 0, false, false, false);
            ActivitySerializer parentFont = result.ExitStream.ProcessTemplate as ActivitySerializer;

            PdfCosArray fontMatrix = variableID["FontMatrix"] as PdfCosArray;
            if(fontMatrix != null)
            {
                // The matrix is copied only when the array has exactly six elements.
                switch(fontMatrix.Length)
                {
                    case 6:
                        double[] values = QueueCollection.ExtractTreeNode(fontMatrix);
                        parentFont.GenerateContext = new MivaFen.Graphics.PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                        break;
                }
            }

            PdfCosArray fontBox = variableID["FontBBox"] as PdfCosArray;
            if(fontBox != null)
            {
                // FontBBox is copied only when the array has six elements.
                switch(fontBox.Length)
                {
                    case 6:
                        parentFont.AddStub = QueueCollection.ExtractTreeNode(fontBox);
                        break;
                }
            }

            // The first four box values are transformed by the font matrix into the stored box.
            parentFont.AddStub = parentFont.GenerateContext.TransformRectangle(parentFont.AddStub[0], parentFont.AddStub[1], parentFont.AddStub[2], parentFont.AddStub[3]);

            ToggleDockingPane(result, variableID);
            // Widths are scaled by M11 × 1000. With FontMatrix [0.001 0 0 0.001 0 0] the scale is
            // 1.0; with M11 = 0.0005 a width of 2000 becomes 1000.
            CleanNode(result, variableID, parentFont.GenerateContext.M11 * 1000);

            PdfCosDictionary csProcDict = variableID["CharProcs"] as PdfCosDictionary;
            if(csProcDict != null)
            {
                // The glyph procedures are handed over last, after encoding and widths are set.
                parentFont.JoinBuilder(csProcDict);
            }

            return result;
        }
    }
}
