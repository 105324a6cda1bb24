/*
 * Turns PDF font dictionaries into BookmarkFactory objects that carry a loaded font program, a
 * 256-entry or CID code-to-glyph table, width triples and encoding data. ShowDatabase handles
 * simple fonts. SearchPackage handles composite fonts through their first descendant and
 * FormatStub. DisableDevice handles fonts described by FontMatrix, FontBBox and CharProcs. The
 * simple-font path and the CharProcs path run the same order: load a program, let FreeConnection
 * build the code-to-name and code-to-glyph tables, then let ClearDeployment build widths from
 * them. OrderActivity shares state with the caller's PdfFontSubstitution, whose OrderActivity
 * dictionary caches the first BookmarkFactory loaded for each mapping key so later fonts reuse its
 * program.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Services;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Cff.T2;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Cff;

namespace SeldaZo
{
    /// <summary>
    /// Only static helpers; all mutable state lives in the BookmarkFactory being filled and in the
    /// PdfFontSubstitution passed in by the caller.
    /// </summary>
    internal class TeltanexInfo
    {
        /// <summary>
        /// Entry point for simple fonts. It loads a program, then fills encoding and widths, and
        /// returns null when no program could be loaded so callers can fall back.
        /// </summary>
        internal static BookmarkFactory ShowDatabase(PdfCosDictionary urlPosition, PdfFontSubstitution filterEnabled)
        {
            string rootReason = urlPosition.GetKeyValueAsString(PdfNames.BaseFont, "");
            string versionID = urlPosition.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is absent or is a name rather than a dictionary. Only the
            // no-descriptor branch below uses it.
            bool keywordsInstance = urlPosition[PdfNames.Encoding] as PdfCosDictionary == null;
            BookmarkFactory captionEnabled = new BookmarkFactory();

            PdfCosDictionary relevantEnabled = urlPosition[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (relevantEnabled != null)
            {
                // Passes false for the keywordsInstance parameter, so OrderActivity's last-resort
                // load of a default font still runs when nothing else loads.
                OrderActivity(captionEnabled, relevantEnabled, rootReason, versionID, false, filterEnabled);
            }
            else
            {
                // A BaseFont equal to this specific name forces the flag on, which OpenPackage
                // forwards as the loader's last argument.
                if (rootReason == VectorAttribute.SearchPackage(38474)) { keywordsInstance = true; }
                OpenPackage(captionEnabled, rootReason, false, keywordsInstance);
            }

            // A factory without a FormatStub has no glyphs to map, so nothing further is built.
            if (captionEnabled.ReplaceGroup.FormatStub == null) { return null; }

            // Order matters: when Widths is absent, ClearDeployment reads
            // FormatStub.ResolveCondition, which FreeConnection has just filled.
            FreeConnection(captionEnabled, urlPosition);
            ClearDeployment(captionEnabled, urlPosition);

            return captionEnabled;
        }

        /// <summary>
        /// Entry point for composite fonts. It returns null when DescendantFonts is absent, empty,
        /// not a dictionary at index 0, or has a Subtype outside the two accepted names. Only the
        /// first descendant is ever used.
        /// </summary>
        internal static BookmarkFactory SearchPackage(PdfCosDictionary urlPosition, PdfFontSubstitution filterEnabled)
        {
            PdfCosArray sandboxInfo = urlPosition[PdfNames.DescendantFonts] as PdfCosArray;

            if (sandboxInfo == null || sandboxInfo.Length == 0) { return null; }

            PdfCosDictionary choiceCommand = sandboxInfo[0] as PdfCosDictionary;
            if (choiceCommand == null) { return null; }

            string replaceReason = choiceCommand.GetKeyValueAsString(PdfNames.Subtype, "");
            if (replaceReason != VectorAttribute.SearchPackage(42881))
            {
                if (replaceReason != VectorAttribute.SearchPackage(42908))
                {
                    return null;
                }
            }

            PdfCosObject encodingCommand = urlPosition[PdfNames.Encoding];
            PdfCosStream reasonText = urlPosition[PdfNames.ToUnicode] as PdfCosStream;
            string category = urlPosition.GetKeyValueAsString(PdfNames.BaseFont, "");
            string branchEnabled = choiceCommand.GetKeyValueAsString(PdfNames.BaseFont, "");
            // Writes the parent's BaseFont into the descendant dictionary itself, so the document
            // object is changed and later lookups of the descendant see the parent's name.
            if (category != branchEnabled)
            {
                choiceCommand[PdfNames.BaseFont] = new PdfCosName(category);
            }
            return FormatStub(choiceCommand, encodingCommand, reasonText, filterEnabled);
        }

        /// <summary>
        /// Reads descriptor metrics into the factory and chooses where the program comes from. The
        /// order is: substitution mappings, then the embedded stream, then built-in loaders, then a
        /// default font. Each loader call replaces ReplaceGroup, so only the last successful one
        /// counts.
        /// </summary>
        private static void OrderActivity(BookmarkFactory urlPosition, PdfCosDictionary filterEnabled, string rootReason, string versionID, bool keywordsInstance, PdfFontSubstitution captionEnabled)
        {
            string menuCommand = rootReason;
            // An empty BaseFont falls back to the descriptor's FontName for the name-based checks
            // and loads.
            if (menuCommand == "") { menuCommand = filterEnabled.GetKeyValueAsString(PdfNames.FontName, ""); }

            // Flags is kept as an int because FreeConnection tests its bit value 4, the PDF
            // Symbolic flag. OpenPackage may later overwrite it.
            urlPosition.ReduceControl = (int)filterEnabled.GetKeyValueAsNumber(PdfNames.Flags, 0);
            urlPosition.PublishCommand = filterEnabled.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);

            urlPosition.RemoveServer = filterEnabled.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            urlPosition.CloneBuilder = filterEnabled.GetKeyValueAsNumber(PdfNames.Descent, 0);
            urlPosition.ReduceTreeNode = filterEnabled.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            urlPosition.ViewIcon = filterEnabled.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            urlPosition.FreeConfig = filterEnabled.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

            PdfCosStream rangeEvaluation = filterEnabled[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream retrieveFormula = filterEnabled[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream exponentExpression = filterEnabled[PdfNames.FontFile3] as PdfCosStream;

            // The first present stream wins in the order FontFile, FontFile2, FontFile3. With none
            // present, resolveVersion is null and the font counts as not embedded.
            PdfCosStream resolveVersion = rangeEvaluation != null ? rangeEvaluation : retrieveFormula != null ? retrieveFormula : exponentExpression;

            urlPosition.DeleteDirectory = resolveVersion != null;

            if (captionEnabled != null)
            {
                // This key is checked before the embedded stream and does not depend on the font
                // name, so when it is mapped it replaces every font's program, embedded or not.
                if (captionEnabled.Mappings.ContainsKey(VectorAttribute.SearchPackage(42935)))
                {
                    // Only the first font to hit a key loads the mapped stream. Its factory is
                    // cached so every later font with the same key shares its ReplaceGroup instead
                    // of loading the stream again.
                    if (!captionEnabled.OrderActivity.ContainsKey(VectorAttribute.SearchPackage(42935)))
                    {
                        bool alternateCategory = CleanResource(urlPosition, menuCommand, versionID, captionEnabled.Mappings[VectorAttribute.SearchPackage(42935)], false, keywordsInstance);
                        captionEnabled.OrderActivity[VectorAttribute.SearchPackage(42935)] = urlPosition;
                    }
                    // Shared programs are marked not embedded so FreeConnection treats them like
                    // substitutes when choosing a base encoding.
                    urlPosition.ReplaceGroup = captionEnabled.OrderActivity[VectorAttribute.SearchPackage(42935)].ReplaceGroup;
                    urlPosition.DeleteDirectory = false;
                }
                else if (captionEnabled.Mappings.ContainsKey(rootReason + VectorAttribute.SearchPackage(42988)))
                {
                    if (!captionEnabled.OrderActivity.ContainsKey(rootReason + VectorAttribute.SearchPackage(42988)))
                    {
                        CleanResource(urlPosition, menuCommand, versionID, captionEnabled.Mappings[rootReason + VectorAttribute.SearchPackage(42988)], false, keywordsInstance);
                        captionEnabled.OrderActivity[rootReason + VectorAttribute.SearchPackage(42988)] = urlPosition;
                    }
                    urlPosition.ReplaceGroup = captionEnabled.OrderActivity[rootReason + VectorAttribute.SearchPackage(42988)].ReplaceGroup;
                    urlPosition.DeleteDirectory = false;
                }
                else if (resolveVersion != null)
                {
                    bool targetEnabled = CleanResource(urlPosition, menuCommand, versionID, resolveVersion, keywordsInstance);
                }
                else if (captionEnabled.Mappings.ContainsKey(rootReason))
                {
                    if (!captionEnabled.OrderActivity.ContainsKey(rootReason))
                    {
                        CleanResource(urlPosition, menuCommand, versionID, captionEnabled.Mappings[rootReason], false, keywordsInstance);
                        captionEnabled.OrderActivity[rootReason] = urlPosition;
                    }
                    urlPosition.ReplaceGroup = captionEnabled.OrderActivity[rootReason].ReplaceGroup;
                    urlPosition.DeleteDirectory = false;
                }
                else if (captionEnabled.Mappings.ContainsKey(VectorAttribute.SearchPackage(43025)))
                {
                    if (!captionEnabled.OrderActivity.ContainsKey(VectorAttribute.SearchPackage(43025)))
                    {
                        bool derivativeEnabled = CleanResource(urlPosition, menuCommand, versionID, captionEnabled.Mappings[VectorAttribute.SearchPackage(43025)], false, keywordsInstance);
                        captionEnabled.OrderActivity[VectorAttribute.SearchPackage(43025)] = urlPosition;
                    }
                    urlPosition.ReplaceGroup = captionEnabled.OrderActivity[VectorAttribute.SearchPackage(43025)].ReplaceGroup;
                    urlPosition.DeleteDirectory = false;
                }
                else
                {
                    // Without a usable mapping, OpenPackage is tried for names that
                    // TeltanexFactory.CleanSymbol accepts, unless the subtype is this particular
                    // one. All other cases go through ShowSymbol with the subtype.
                    if (!keywordsInstance && TeltanexFactory.CleanSymbol(menuCommand))
                    {
                        if (versionID != VectorAttribute.SearchPackage(3206))
                        {
                            // Passes false as OpenPackage's last argument here, whereas the
                            // no-substitution branch below forwards keywordsInstance.
                            OpenPackage(urlPosition, rootReason, true, false);
                        }
                        else
                        {
                            ShowSymbol(urlPosition, rootReason, versionID, true, keywordsInstance);
                        }
                    }
                    else
                    {
                        ShowSymbol(urlPosition, rootReason, versionID, true, keywordsInstance);
                    }
                    
                }
            }
            else if (resolveVersion != null)
            {
                bool ascentCommand = CleanResource(urlPosition, menuCommand, versionID, resolveVersion, keywordsInstance);
            }
            else if (!keywordsInstance && TeltanexFactory.CleanSymbol(menuCommand))
            {
                if (versionID != VectorAttribute.SearchPackage(3206))
                {
                    OpenPackage(urlPosition, rootReason, true, keywordsInstance);
                }
                else
                {
                    ShowSymbol(urlPosition, rootReason, versionID, true, keywordsInstance);
                }
            }
            else
            {
                ShowSymbol(urlPosition, rootReason, versionID, true, keywordsInstance);
            }

            // Last resort is a fixed default font, but only when keywordsInstance is false.
            // FormatStub passes true, so composite fonts can end with no program, and FormatStub
            // then returns null.
            if (urlPosition.ReplaceGroup == null || urlPosition.ReplaceGroup.FormatStub == null)
            {
                if (!keywordsInstance)
                {
                    OpenPackage(urlPosition, VectorAttribute.SearchPackage(43042), false, false);
                }
            }
        }

        /// <summary>
        /// Loads by name alone with no stream and an empty subtype, and marks the result as not
        /// embedded.
        /// </summary>
        private static void OpenPackage(BookmarkFactory urlPosition, string filterEnabled, bool rootReason, bool versionID)
        {
            urlPosition.DeleteDirectory = false;
            urlPosition.ReplaceGroup = PackageSite.ReduceControl(null, "", filterEnabled, 0, true, false, versionID);

            if (urlPosition.ReplaceGroup.FormatStub != null)
            {
                // Replaces the descriptor Flags with the loaded program's own value, so the
                // Symbolic test in FreeConnection follows the substitute rather than the PDF
                // descriptor.
                urlPosition.ReduceControl = urlPosition.ReplaceGroup.FormatStub.AllocateResource;
            }
        }

        /// <summary>
        /// Like OpenPackage but forwards the subtype and passes keywordsInstance in the loader's
        /// sixth slot. It leaves ReduceControl as read from the descriptor.
        /// </summary>
        private static void ShowSymbol(BookmarkFactory urlPosition, string filterEnabled, string rootReason, bool versionID, bool keywordsInstance)
        {
            urlPosition.DeleteDirectory = false;
            urlPosition.ReplaceGroup = PackageSite.ReduceControl(null, rootReason, filterEnabled, 0, true, keywordsInstance, false);
        }

        /// <summary>
        /// A Subtype on the stream itself (as FontFile3 streams carry) overrides the one passed in.
        /// The decoded data is then loaded with the embedded flag set.
        /// </summary>
        private static bool CleanResource(BookmarkFactory urlPosition, string filterEnabled, string rootReason, PdfCosStream versionID, bool keywordsInstance)
        {
            rootReason = versionID.GetKeyValueAsString(PdfNames.Subtype, rootReason);
            Stream captionEnabled = versionID.DecodedStream;

            return CleanResource(urlPosition, filterEnabled, rootReason, captionEnabled, true, keywordsInstance);
        }

        /// <summary>
        /// Loads a program from a raw stream and records keywordsInstance as the embedded flag. It
        /// returns true when ReplaceGroup is non-null, even if that group holds no FormatStub. Most
        /// callers ignore the result.
        /// </summary>
        private static bool CleanResource(BookmarkFactory urlPosition, string filterEnabled, string rootReason, Stream versionID, bool keywordsInstance, bool captionEnabled)
        {
            long menuCommand = versionID.Position;

            urlPosition.DeleteDirectory = keywordsInstance;
            urlPosition.ReplaceGroup = PackageSite.ReduceControl(versionID, rootReason, filterEnabled, 0, true, captionEnabled, false);
            // Restoring the position lets a stream held in the substitution Mappings be read again
            // from the same place by a later load.
            versionID.Position = menuCommand;

            return urlPosition.ReplaceGroup != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-name array and the code-to-glyph array for a simple font.
        /// It picks a cmap subtable, resolves names from Encoding, BaseEncoding and Differences,
        /// then maps each code to a glyph using a strategy chosen by font Subtype and program kind.
        /// </summary>
        private static void FreeConnection(BookmarkFactory urlPosition, PdfCosDictionary filterEnabled)
        {
            PathLayout selectedText = urlPosition.ReplaceGroup.FormatStub;

            int categoryEnabled = 0;

            bool retrieveFormula = ((int)urlPosition.ReduceControl & 4) == 4;
            OtfEncodingRecordTable derivativeEnabled = null;

            if (selectedText.DeployVector != null)
            {
                // The first subtable is the default when no rule below matches.
                if (selectedText.DeployVector.Length > 0) { derivativeEnabled = selectedText.DeployVector[0]; }
            }

            AssemblySerializer exponentExpression = selectedText.UncheckPane;

            if (selectedText.DeployVector != null)
            {
                for (categoryEnabled = 0; categoryEnabled < selectedText.DeployVector.Length; ++categoryEnabled)
                {
                    OtfEncodingRecordTable rangeEvaluation = selectedText.DeployVector[categoryEnabled];

                    // In this mode, platform 7 or platform 3 with encoding 1 is accepted. There is
                    // no break, so the last matching subtable in the list wins.
                    if (exponentExpression == AssemblySerializer.Build)
                    {
                        if (rangeEvaluation.PlatformID == 7)
                        {
                            derivativeEnabled = rangeEvaluation;
                        }
                        else if (rangeEvaluation.PlatformID == 3)
                        {
                            if (rangeEvaluation.EncodingID == 1) { derivativeEnabled = rangeEvaluation; }
                        }
                    }
                    else if (exponentExpression == AssemblySerializer.Text)
                    {
                        if (rangeEvaluation.PlatformID == 1)
                        {
                            if (rangeEvaluation.EncodingID == 0) { derivativeEnabled = rangeEvaluation; continue; }
                        }
                        if (rangeEvaluation.PlatformID == 3)
                        {
                            if (rangeEvaluation.EncodingID == 1) { derivativeEnabled = rangeEvaluation; continue; }
                        }

                        if (retrieveFormula && rangeEvaluation.PlatformID == 3)
                        {
                            if (rangeEvaluation.EncodingID == 0) { derivativeEnabled = rangeEvaluation; }
                        }
                    }
                }
            }

            if (derivativeEnabled != null) { selectedText.FormatQueue = derivativeEnabled; }

            int exponentialExpression = 0;

            // componentText holds the glyph index for each single-byte code. componentProperties
            // holds the glyph name for each code, with null meaning unnamed.
            ushort[] componentText = new ushort[256];
            string[] componentProperties = new string[256];
            // A bare Encoding name selects a whole predefined name table from ReferenceSet.
            PdfCosName backgroundEnabled = filterEnabled[PdfNames.Encoding] as PdfCosName;
            if (backgroundEnabled != null)
            {
                componentProperties = ReferenceSet.ClearDeployment(backgroundEnabled.Value);
            }
            else
            {
                PdfCosDictionary signatureCommand = filterEnabled[PdfNames.Encoding] as PdfCosDictionary;
                if (signatureCommand != null)
                {
                    PdfCosName categoryType = signatureCommand[PdfNames.BaseEncoding] as PdfCosName;

                    if (categoryType != null)
                    {
                        componentProperties = ReferenceSet.ClearDeployment(categoryType.Value);
                    }
                    else
                    {
                        // With no BaseEncoding, the standard table is used only for a
                        // non-embedded, non-symbolic font. Otherwise every code starts unnamed and
                        // only Differences fills names.
                        if (!urlPosition.DeleteDirectory && !retrieveFormula)
                        {
                            componentProperties = ReferenceSet.ClearDeployment(VectorAttribute.SearchPackage(38367));
                        }
                    }

                    PdfCosArray providerInfo = signatureCommand[PdfNames.Differences] as PdfCosArray;
                    if (providerInfo != null)
                    {
                        // Differences is a flat list. A number resets the current code, and each
                        // name after it fills that code and advances by one. For example, [32 a b
                        // 65 c] names codes 32, 33 and 65. Codes outside 0 to 255 are skipped.
                        for (categoryEnabled = 0; categoryEnabled < providerInfo.Length; ++categoryEnabled)
                        {
                            PdfCosNumber symbolValue = providerInfo[categoryEnabled] as PdfCosNumber;
                            if (symbolValue != null)
                            {
                                exponentialExpression = (int)symbolValue.Value;
                            }

                            PdfCosName consumerInfo = providerInfo[categoryEnabled] as PdfCosName;
                            if (consumerInfo != null && exponentialExpression >= 0 && exponentialExpression < componentProperties.Length)
                            {
                                // The first character of the name value is dropped. Names of one
                                // character or less are ignored and do not advance the code.
                                if (consumerInfo.Value.Length > 1) { componentProperties[exponentialExpression++] = consumerInfo.Value.Substring(1); }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding at all, an embedded program in this mode supplies its own
                    // name table through the PathEditor view.
                    if (urlPosition.DeleteDirectory &&
                        urlPosition.ReplaceGroup.FormatStub.UncheckPane == AssemblySerializer.Build)
                    {
                        componentProperties = (urlPosition.ReplaceGroup.FormatStub as PathEditor).ResolveCondition;
                    }
                    else if (!urlPosition.DeleteDirectory && !retrieveFormula)
                    {
                        componentProperties = ReferenceSet.ClearDeployment(VectorAttribute.SearchPackage(38367));
                    }
                    else if (urlPosition.ReplaceGroup.FormatStub.ToggleSelection == VectorAttribute.SearchPackage(43065))
                    {
                        componentProperties = ReferenceSet.ClearDeployment(VectorAttribute.SearchPackage(3271));
                    }
                    else if (urlPosition.ReplaceGroup.FormatStub.ToggleSelection == VectorAttribute.SearchPackage(43078))
                    {
                        componentProperties = ReferenceSet.ClearDeployment(VectorAttribute.SearchPackage(38474));
                    }
                }
            }

            // The names are published to the program before the ExtractFunction calls below, which
            // may depend on them.
            selectedText.ResolveCondition = componentProperties;

            // Baseline mapping: each code is looked up directly as a character code. This stays in
            // place wherever a later strategy gives no name.
            for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
            {
                componentText[categoryEnabled] = (ushort)selectedText.ExtractFunction(categoryEnabled);
            }

            // The dictionary Subtype chooses the glyph-lookup mode. It overrides the program's
            // UncheckPane, and unrecognised subtypes keep the UncheckPane value chosen earlier.
            string replaceReason = filterEnabled.GetKeyValueAsString(PdfNames.Subtype, "");

            if (replaceReason == VectorAttribute.SearchPackage(3176))
            {
                exponentExpression = AssemblySerializer.Build;
                if (selectedText is PackageConverter) { exponentExpression = (selectedText as PackageConverter).LoadActivator; }
                // The ResourceEditor test comes after the PackageConverter test, so a program
                // matching both ends in Text mode.
                if (selectedText is ResourceEditor) { exponentExpression = AssemblySerializer.Text; }
            }
            else if (replaceReason == VectorAttribute.SearchPackage(3189))
            {
                exponentExpression = AssemblySerializer.Build;
                if (selectedText is PackageConverter) { exponentExpression = (selectedText as PackageConverter).LoadActivator; }
                if (selectedText is ResourceEditor) { exponentExpression = AssemblySerializer.Text; }
            }
            else if (replaceReason == VectorAttribute.SearchPackage(3206))
            {
                // For this subtype, TeltanexFactory and BuilderCollection programs use name
                // lookup. PackageConverter uses its own LoadActivator, and anything else uses
                // Text.
                if ((selectedText is TeltanexFactory) ||
                    (selectedText is BuilderCollection))
                {
                    exponentExpression = AssemblySerializer.Build;
                }
                else
                {
                    if (selectedText is PackageConverter)
                    {
                        exponentExpression = (selectedText as PackageConverter).LoadActivator;
                    }
                    else
                    {
                        exponentExpression = AssemblySerializer.Text;
                    }
                }
            }
            else if (replaceReason == VectorAttribute.SearchPackage(42881))
            {
                exponentExpression = AssemblySerializer.Build;
            }
            else if (replaceReason == VectorAttribute.SearchPackage(42908))
            {
                exponentExpression = AssemblySerializer.Text;
            }

            // Name mode: each named code is mapped through CloseClient by glyph name. Unnamed
            // codes keep the baseline result.
            if (exponentExpression == AssemblySerializer.Build)
            {
                for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
                {
                    if (componentProperties[categoryEnabled] != null)
                    {
                        componentText[categoryEnabled] = (ushort)selectedText.CloseClient(componentProperties[categoryEnabled]);
                    }
                }
            }
            else if (exponentExpression == AssemblySerializer.Text)
            {
                // For a non-symbolic font with a Windows cmap, each name goes through the Adobe
                // Glyph List to a Unicode value and then to a glyph. For example, name A gives
                // 0x41 and then the glyph for U+0041. A lookup result of 0 maps the code to glyph
                // 0.
                if (!retrieveFormula && selectedText.FormatQueue != null && selectedText.FormatQueue.PlatformID == 3)
                {
                    for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
                    {
                        if (componentProperties[categoryEnabled] != null)
                        {
                            int? relevantCategory = PdfAdobeGlyphList.LookupGlyphCode(componentProperties[categoryEnabled]);

                            if (relevantCategory == 0)
                            {
                                componentText[categoryEnabled] = 0;
                            }
                            else
                            {
                                componentText[categoryEnabled] = (ushort)selectedText.ExtractFunction(relevantCategory.Value);
                            }
                        }
                    }
                }
                else if (!retrieveFormula && selectedText.FormatQueue != null && selectedText.FormatQueue.PlatformID == 1)
                {
                    for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
                    {
                        if (componentProperties[categoryEnabled] != null)
                        {
                            // For a Mac cmap, the name's position in the ReferenceSet.rootReason
                            // table serves as the character code. A position of 0 or less (absent,
                            // or at slot 0) falls back to lookup by name.
                            int searchType = Array.IndexOf(ReferenceSet.rootReason, componentProperties[categoryEnabled]);

                            if (searchType <= 0)
                            {
                                componentText[categoryEnabled] = (ushort)selectedText.CloseClient(componentProperties[categoryEnabled]);
                            }
                            else
                            {
                                componentText[categoryEnabled] = (ushort)selectedText.ExtractFunction(searchType);
                            }
                        }
                    }
                }
                else if (selectedText.FormatQueue == null || selectedText.FormatQueue.Encoding != PdfFontEncoding.FontSpecific)
                {
                    for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
                    {
                        if (componentProperties[categoryEnabled] != null)
                        {
                            componentText[categoryEnabled] = (ushort)selectedText.CloseClient(componentProperties[categoryEnabled]);

                            if (componentText[categoryEnabled] == 0)
                            {
                                componentText[categoryEnabled] = (ushort)selectedText.ExtractFunction(categoryEnabled);
                            }
                        }
                    }
                }
            }

            // Codes that received a glyph but no name get one, first from the program's own table
            // and then from the ReferenceSet.keywordsInstance table. Later users of
            // ResolveCondition, such as width lookup by name, therefore see a name for every
            // mapped code.
            for (categoryEnabled = 0; categoryEnabled < 256; ++categoryEnabled)
            {
                if (componentText[categoryEnabled] != 0 && componentProperties[categoryEnabled] == null)
                {
                    if (selectedText.ResolveCondition != null)
                    {
                        if (selectedText.ResolveCondition[categoryEnabled] != null)
                        {
                            componentProperties[categoryEnabled] = selectedText.ResolveCondition[categoryEnabled];
                            continue;
                        }
                    }

                    componentProperties[categoryEnabled] = ReferenceSet.keywordsInstance[categoryEnabled];

                }
            }

            selectedText.ResolveCondition = componentProperties;

            urlPosition.PublishComponent = componentText;
            // Simple fonts get a one-byte code map. When Encoding was a bare name, that name is
            // recorded on it.
            urlPosition.DeleteClient = DomainList.RemoveServer(true, 1);
            if (backgroundEnabled != null) { urlPosition.DeleteClient.FreeConnection = backgroundEnabled.Value; }
        }

        /// <summary>
        /// Scale 1.0 keeps PDF widths in thousandths of text space as they are.
        /// </summary>
        private static void ClearDeployment(BookmarkFactory urlPosition, PdfCosDictionary filterEnabled)
        {
            ClearDeployment(urlPosition, filterEnabled, 1.0);
        }

        /// <summary>
        /// Fills TestStore with (first code, last code, width) triples for a simple font. Each
        /// width is multiplied by rootReason and truncated to int.
        /// </summary>
        private static void ClearDeployment(BookmarkFactory urlPosition, PdfCosDictionary filterEnabled, double rootReason)
        {   
            // Slot 2 of SortAddin is the default width in the {0, 65535, width} layout used below,
            // and it takes the descriptor's MissingWidth.
            urlPosition.SortAddin[2] = (ushort)urlPosition.FreeConfig;
            PdfCosArray versionID = filterEnabled[PdfNames.Widths] as PdfCosArray;

            int keywordsInstance, captionEnabled;

            if (versionID != null)
            {
                keywordsInstance = (int)filterEnabled.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                captionEnabled = (int)filterEnabled.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // An invalid FirstChar/LastChar range collapses to the single code 0, so only one
                // triple is built.
                if (keywordsInstance < 0 || captionEnabled > 255 || keywordsInstance > captionEnabled)
                {
                    keywordsInstance = captionEnabled = 0;
                }

                int menuCommand = 0;

                // There is one triple per code in the range. For example, FirstChar 32, LastChar
                // 34 and Widths [250 333 408] give (32,32,250), (33,33,333), (34,34,408).
                urlPosition.TestStore = new int[3 * (captionEnabled - keywordsInstance + 1)];

                int backgroundEnabled = captionEnabled - keywordsInstance + 1;
                // A Widths array shorter than the range fills only its own length. The remaining
                // triples stay all zero.
                if (backgroundEnabled > versionID.Length)
                {
                    backgroundEnabled = versionID.Length;
                }

                for (int relevantCategory = 0; relevantCategory < backgroundEnabled; ++relevantCategory)
                {
                    menuCommand = (int)(versionID.GetElementAsNumber(relevantCategory) * rootReason);
                    urlPosition.TestStore[3 * relevantCategory] = (int)relevantCategory + keywordsInstance;
                    urlPosition.TestStore[3 * relevantCategory + 1] = (int)relevantCategory + keywordsInstance;
                    urlPosition.TestStore[3 * relevantCategory + 2] = menuCommand;
                }
            }
            else
            {
                // Without Widths, the default covers every code with width 1000, and per-code
                // widths come from TeltanexFactory.ViewResource by font name and the glyph names
                // FreeConnection set. An empty BaseFont uses a fixed name.
                urlPosition.SortAddin = new int[] { 0, 65535, 1000 };
                string categoryEnabled = filterEnabled.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (categoryEnabled == "")
                {
                    categoryEnabled = VectorAttribute.SearchPackage(3142);
                }
                urlPosition.TestStore = TeltanexFactory.ViewResource(categoryEnabled, urlPosition.ReplaceGroup.FormatStub.ResolveCondition);
            }
        }

        /// <summary>
        /// Builds a composite-font factory from the descendant dictionary. It sets the CID code map
        /// from Encoding, loads the program, reads CIDToGIDMap, then builds W and W2 into sorted
        /// tuples. It returns null without a FontDescriptor or when no program loads.
        /// </summary>
        private static BookmarkFactory FormatStub(PdfCosDictionary urlPosition, PdfCosObject filterEnabled, PdfCosStream rootReason, PdfFontSubstitution versionID)
        {
            BookmarkFactory componentText = new BookmarkFactory();

            PdfCosDictionary componentProperties = urlPosition[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (componentProperties == null) { return null; }

            string replaceReason = "";
            PdfCosDictionary derivativeEnabled = urlPosition[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (derivativeEnabled != null)
            {
                string registryText = derivativeEnabled.GetKeyValueAsString(PdfNames.Registry, "");
                string branchEnabled = derivativeEnabled.GetKeyValueAsString(PdfNames.Ordering, "");

                // Registry and Ordering from CIDSystemInfo are joined with a fixed separator. The
                // result selects a character collection further down.
                replaceReason = registryText + VectorAttribute.SearchPackage(38364) + branchEnabled;
            }

            PdfCosName encodingName = filterEnabled as PdfCosName;
            if (encodingName != null)
            {
                // Two specific encoding names get built-in two-byte maps, created with true and
                // false respectively. Any other name is resolved through DomainList.ReplaceGroup.
                if (encodingName.Value == VectorAttribute.SearchPackage(43103))
                {
                    componentText.DeleteClient = DomainList.RemoveServer(true, 2);
                }
                else if (encodingName.Value == VectorAttribute.SearchPackage(43126))
                {
                    componentText.DeleteClient = DomainList.RemoveServer(false, 2);
                }
                else
                {
                    componentText.DeleteClient = DomainList.ReplaceGroup(encodingName.Value);
                }
            }
            else if (filterEnabled is PdfCosStream)
            {
                // For an embedded CMap stream, two known CMapName values map to built-in maps. Any
                // other stream is parsed through CloneBuilder.
                PdfCosName retrieveFormula = ((filterEnabled as PdfCosStream) as PdfCosDictionary)[PdfNames.CMapName] as PdfCosName;
                if (retrieveFormula != null)
                {
                    if (retrieveFormula.Value == VectorAttribute.SearchPackage(43149))
                    {
                        componentText.DeleteClient = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(954));
                    }
                    else if (retrieveFormula.Value == VectorAttribute.SearchPackage(43168))
                    {
                        componentText.DeleteClient = DomainList.RemoveServer(true, 2);
                    }
                }

                if (componentText.DeleteClient == null)
                {
                    componentText.DeleteClient = DomainList.CloneBuilder(filterEnabled as PdfCosStream);

                }
            }

            string subtypeName = urlPosition.GetKeyValueAsString(PdfNames.Subtype, "");
            // Passes true as keywordsInstance, which turns off OrderActivity's final default-font
            // load for composite fonts.
            OrderActivity(componentText, componentProperties, urlPosition.GetKeyValueAsString(PdfNames.BaseFont, ""), subtypeName, true, versionID);


            PathLayout selectedText = componentText.ReplaceGroup.FormatStub;
            if (selectedText == null) { return null; }

            AssemblySerializer exponentExpression = selectedText.UncheckPane;

            // CIDToGIDMap holds big-endian 16-bit glyph ids, one per CID. An odd trailing byte is
            // ignored. For example, bytes 00 05 01 02 give [5, 258].
            PdfCosStream gidMapStream = urlPosition[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (gidMapStream != null)
            {
                MivaFen.Core.PdfStream menuValue = gidMapStream.DecodedStream;
                componentText.PublishComponent = new ushort[(int)((Stream)menuValue).Length / 2];
                for (int menuCommand = 0; menuCommand < componentText.PublishComponent.Length; ++menuCommand)
                {
                    componentText.PublishComponent[menuCommand] = (ushort)((((Stream)menuValue).ReadByte() << 8) + ((Stream)menuValue).ReadByte());
                }
            }
            else
            {
                // A non-embedded font without a map gets ClearImage called on it. HideDomain is
                // chosen from the registry-ordering string, and a string matching none of the five
                // names leaves HideDomain unset.
                if (!componentText.DeleteDirectory)
                {
                    selectedText.ClearImage();

                    if (replaceReason == VectorAttribute.SearchPackage(43189))
                    {
                        componentText.HideDomain = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(339));
                    }
                    else if (replaceReason == VectorAttribute.SearchPackage(43210))
                    {
                        componentText.HideDomain = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(372));
                    }
                    else if (replaceReason == VectorAttribute.SearchPackage(43229))
                    {
                        componentText.HideDomain = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(465));
                    }
                    else if (replaceReason == VectorAttribute.SearchPackage(43254))
                    {
                        componentText.HideDomain = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(502));
                    }
                    else if (replaceReason == VectorAttribute.SearchPackage(43279))
                    {
                        componentText.HideDomain = DomainList.ReplaceGroup(VectorAttribute.SearchPackage(539));
                    }
                }
            }

            componentText.DetachOutline = componentText.DeleteClient.FormatStub;

            // For these two modes, the map is read again with PdfNumberReader into a fresh array
            // that replaces the one built above.
            if (exponentExpression == AssemblySerializer.Text || exponentExpression == AssemblySerializer.Script)
            {
                PdfCosStream relevantCategory = urlPosition[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (relevantCategory != null)
                {
                    byte[] retrieveFormula = new byte[64];

                    PdfStream exponentValue = relevantCategory.DecodedStream;
                    componentText.PublishComponent = new ushort[exponentValue.Length / 2];
                    for (int menuCommand = 0; menuCommand < componentText.PublishComponent.Length; ++menuCommand)
                    {
                        componentText.PublishComponent[menuCommand] = PdfNumberReader.ReadUShort(exponentValue, retrieveFormula);
                    }
                }
            }

            // DW defaults to 1000 and is cast to ushort. The default triple covers CIDs 0 to
            // 65535.
            ushort defaultWidth = (ushort)urlPosition.GetKeyValueAsNumber(PdfNames.DW, 1000);
            componentText.SortAddin = new int[] { 0, 65535, defaultWidth };

            // W entries come in two forms. "c [w1 w2 ...]" gives consecutive CIDs from c, and
            // "cfirst clast w" gives one range. Both become (first, last, width) triples in one
            // flat list.
            PdfCosArray categoryEnabled = urlPosition[PdfNames.W] as PdfCosArray;
            if (categoryEnabled != null)
            {
                int retrieveFormula;
                int curentEnabled;
                int categoryType;
                int aggregateValue;
                int exponentValue;
                int keywordsInstance;
                int scribbleConfig;
                PdfCosArray menuCommand = null;
                List<int> exponentialExpression = new List<int>();
                int backgroundEnabled = 0;

                exponentValue = categoryEnabled.Length;
                for (int relevantCategory = 0; relevantCategory < exponentValue; ++relevantCategory)
                {
                    // Every entry needs at least one element after its start; a dangling last
                    // number ends parsing.
                    if (relevantCategory + 1 >= exponentValue) { break; }
                    retrieveFormula = (ushort)categoryEnabled.GetElementAsNumber(relevantCategory);
                    menuCommand = categoryEnabled[relevantCategory + 1] as PdfCosArray;

                    // The insertion point starts at the end and steps back one triple while the
                    // new start is below that triple's start. This keeps triples sorted by start
                    // even when W lists ranges out of order.
                    backgroundEnabled = exponentialExpression.Count;
                    for (scribbleConfig = exponentialExpression.Count - 3; scribbleConfig >= 0; scribbleConfig -= 3)
                    {
                        if (retrieveFormula >= exponentialExpression[scribbleConfig]) { break; }
                        backgroundEnabled = scribbleConfig;
                    }

                    if (menuCommand != null)
                    {
                        aggregateValue = menuCommand.Length;
                        for (keywordsInstance = 0; keywordsInstance < aggregateValue; ++keywordsInstance)
                        {
                            curentEnabled = (int)menuCommand.GetElementAsNumber(keywordsInstance);
                            // Start plus offset is wrapped to 16 bits, so 65535 plus 1 becomes 0.
                            exponentialExpression.Insert(backgroundEnabled++, (int)(ushort)(retrieveFormula + keywordsInstance));
                            exponentialExpression.Insert(backgroundEnabled++, (int)(ushort)(retrieveFormula + keywordsInstance));
                            exponentialExpression.Insert(backgroundEnabled++, curentEnabled);
                        }
                        ++relevantCategory;
                    }
                    else
                    {
                        // The range form needs two more elements. An incomplete tail ends parsing.
                        if (relevantCategory + 2 >= exponentValue) { break; }
                        curentEnabled = (int)categoryEnabled.GetElementAsNumber(relevantCategory + 1);
                        categoryType = (int)categoryEnabled.GetElementAsNumber(relevantCategory + 2);
                        exponentialExpression.Insert(backgroundEnabled++, retrieveFormula);
                        exponentialExpression.Insert(backgroundEnabled++, curentEnabled);
                        exponentialExpression.Insert(backgroundEnabled++, categoryType);
                        relevantCategory += 2;
                    }
                }
                if (exponentialExpression.Count > 0)
                {
                    // If the lowest start is not 0, a (0,0,0) triple is prepended. For example, W
                    // [1 [500 600]] becomes (0,0,0), (1,1,500), (2,2,600).
                    if (exponentialExpression[0] != 0)
                    {
                        exponentialExpression.InsertRange(0, new int[3]);
                    }
                }
                componentText.TestStore = exponentialExpression.ToArray();
            }

            // W2 holds vertical metrics as five-value tuples (first, last, w1y, vx, vy). It is
            // parsed and kept sorted like W, stepping back five values at a time.
            PdfCosArray segmentValue = urlPosition[PdfNames.W2] as PdfCosArray;
            if (segmentValue != null)
            {
                int retrieveFormula;
                int curentEnabled;
                int categoryType;
                int aggregateValue;
                int exponentValue;
                int entryIndex;
                int scribbleConfig;
                int groupError, decisionError;
                PdfCosArray menuCommand = null;
                List<int> exponentialExpression = new List<int>();
                int backgroundEnabled = 0;


                exponentValue = segmentValue.Length;
                for (int relevantCategory = 0; relevantCategory < exponentValue; ++relevantCategory)
                {
                    if (relevantCategory + 1 >= exponentValue) { break; }
                    retrieveFormula = (ushort)segmentValue.GetElementAsNumber(relevantCategory);
                    menuCommand = segmentValue[relevantCategory + 1] as PdfCosArray;

                    backgroundEnabled = exponentialExpression.Count;
                    for (decisionError = exponentialExpression.Count - 5; decisionError >= 0; decisionError -= 5)
                    {
                        if (retrieveFormula >= exponentialExpression[decisionError]) { break; }
                        backgroundEnabled = decisionError;
                    }

                    if (menuCommand != null)
                    {
                        // The array form holds groups of three per CID, and a trailing partial
                        // group is ignored.
                        aggregateValue = menuCommand.Length / 3;
                        for (entryIndex = 0; entryIndex < aggregateValue; ++entryIndex)
                        {
                            curentEnabled = (int)menuCommand.GetElementAsNumber(3 * entryIndex);
                            categoryType = (int)menuCommand.GetElementAsNumber(3 * entryIndex + 1);
                            scribbleConfig = (int)menuCommand.GetElementAsNumber(3 * entryIndex + 2);
                            exponentialExpression.Insert(backgroundEnabled++, (int)(ushort)(retrieveFormula + entryIndex));
                            exponentialExpression.Insert(backgroundEnabled++, (int)(ushort)(retrieveFormula + entryIndex));
                            exponentialExpression.Insert(backgroundEnabled++, curentEnabled);
                            exponentialExpression.Insert(backgroundEnabled++, categoryType);
                            exponentialExpression.Insert(backgroundEnabled++, scribbleConfig);
                        }
                        ++relevantCategory;
                    }
                    else
                    {
                        // The range form needs four more elements: clast, w1y, vx, vy.
                        if (relevantCategory + 4 >= exponentValue) { break; }
                        groupError = (int)segmentValue.GetElementAsNumber(relevantCategory + 1);
                        curentEnabled = (int)segmentValue.GetElementAsNumber(relevantCategory + 2);
                        categoryType = (int)segmentValue.GetElementAsNumber(relevantCategory + 3);
                        aggregateValue = (int)segmentValue.GetElementAsNumber(relevantCategory + 4);
                        exponentialExpression.Insert(backgroundEnabled++, retrieveFormula);
                        exponentialExpression.Insert(backgroundEnabled++, groupError);
                        exponentialExpression.Insert(backgroundEnabled++, curentEnabled);
                        exponentialExpression.Insert(backgroundEnabled++, categoryType);
                        exponentialExpression.Insert(backgroundEnabled++, aggregateValue);
                        relevantCategory += 4;
                    }
                }
                if (exponentialExpression.Count > 0)
                {
                    if (exponentialExpression[0] != 0)
                    {
                        // As with W, a zero tuple is prepended when the lowest start is not 0.
                        exponentialExpression.InsertRange(0, new int[5]);
                    }
                }
                componentText.ReplaceDisk = exponentialExpression.ToArray();
            }


            return componentText;
        }

        /// <summary>
        /// Builds a factory for a font drawn from CharProcs. A fixed-name program is loaded, the
        /// 6-element FontMatrix and 4-element FontBBox are applied, and then the shared encoding
        /// and width steps run.
        /// </summary>
        internal static BookmarkFactory DisableDevice(PdfCosDictionary urlPosition)
        {
            string retrieveFormula = urlPosition.GetKeyValueAsString(PdfNames.BaseFont, "");

            BookmarkFactory selectedText = new BookmarkFactory();
            selectedText.ReplaceGroup = PackageSite.ReduceControl(null, VectorAttribute.SearchPackage(3225), "", 0, false, false, false);
            DockingPaneStack backgroundEnabled = selectedText.ReplaceGroup.FormatStub as DockingPaneStack;
            PdfCosArray exponentValue = urlPosition[PdfNames.FontMatrix] as PdfCosArray;
            if (exponentValue != null)
            {
                // Arrays of any other length leave the program's default matrix or box in place.
                if (exponentValue.Length == 6)
                {
                    double[] categoryEnabled = ToolbarHelper.SearchPackage(exponentValue);
                    backgroundEnabled.RebuildStream = new PdfMatrix(categoryEnabled[0], categoryEnabled[1], categoryEnabled[2], categoryEnabled[3], categoryEnabled[4], categoryEnabled[5]);
                }
            }

            PdfCosArray aggregateValue = urlPosition[PdfNames.FontBBox] as PdfCosArray;
            if (aggregateValue != null)
            {
                if (aggregateValue.Length == 4)
                {
                    backgroundEnabled.HideCommand = ToolbarHelper.SearchPackage(aggregateValue);
                }
            }

            // The box is run through the font matrix so it is expressed in the space the matrix
            // maps glyphs into.
            backgroundEnabled.HideCommand = backgroundEnabled.RebuildStream.TransformRectangle(backgroundEnabled.HideCommand[0],
                                                                                    backgroundEnabled.HideCommand[1],
                                                                                    backgroundEnabled.HideCommand[2],
                                                                                    backgroundEnabled.HideCommand[3]);


            FreeConnection(selectedText, urlPosition);
            // Widths are in glyph space, so they are scaled by M11 times 1000. M11 0.001 keeps
            // them as written, and M11 0.01 multiplies them by 10.
            ClearDeployment(selectedText, urlPosition, backgroundEnabled.RebuildStream.M11 * 1000);

            PdfCosDictionary categoryType = urlPosition[PdfNames.CharProcs] as PdfCosDictionary;
            if (categoryType != null)
            {
                // The glyph procedures are handed to the program only when CharProcs is a
                // dictionary.
                backgroundEnabled.PublishSymbol(categoryType);
            }


            return selectedText;
        }
    }
}
