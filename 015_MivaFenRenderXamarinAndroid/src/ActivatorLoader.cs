/*
 * Turns PDF font dictionaries into AddinContext objects the renderer can draw with, with one entry
 * point each for simple fonts (IncreaseControl), Type0 fonts with a CID descendant
 * (AttachSelection) and Type3 fonts (SaveView). UpdateForm copies the descriptor metrics and
 * resolves the font program into SortRegistry, from an embedded stream, a PdfFontSubstitution
 * mapping or a DeploymentSite.CheckStore lookup by name. SaveReference and DisableQueue then read
 * SortRegistry.SaveView to build the code-to-glyph table and the width ranges. The CID path builds
 * its own CMap, CID-to-GID and W/W2 tables instead of calling those two. A PdfFontSubstitution's
 * UpdateForm dictionary works as a cache shared across calls, so fonts that hit the same mapping
 * key reuse one loaded font program.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using System.IO;
using MivaFen.Rendering;
using MivaFen.Core.Encodings;
using MivaFen.Services;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Holds only static helpers and no state of its own. All state lives in the AddinContext being
    /// filled and in the substitution cache that callers pass in.
    /// </summary>
    internal class ActivatorLoader
    {
        #region Internal Static Methods

        /// <summary>
        /// Entry point for simple fonts. It returns null when no font program could be resolved.
        /// Otherwise it returns a context whose code table and widths are filled.
        /// </summary>
        internal static AddinContext IncreaseControl(PdfCosDictionary capHeight, PdfFontSubstitution versionECDHiBrush)
        {
            var word = capHeight.GetKeyValueAsString(PdfNames.BaseFont, "");
            var dataNumber = capHeight.GetKeyValueAsString(PdfNames.Subtype, "");

            // True when Encoding is absent or is a name rather than a dictionary. It matters only
            // on the no-descriptor path below, where it goes to the name-based lookup.
            var bWSymbolEncoding = !(capHeight[PdfNames.Encoding] is PdfCosDictionary);

            var solidColor = new AddinContext();

            // With a descriptor, UpdateForm can use embedded or substituted font data. Without
            // one, the font is looked up by its BaseFont name alone.
            var fontDescriptor = capHeight[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor != null)
            {
                ActivatorLoader.UpdateForm(solidColor, fontDescriptor, word, dataNumber, false, versionECDHiBrush);
            }
            else
            {
                // A font literally named Symbol always takes the symbolic-encoding lookup, even
                // when Encoding is a dictionary.
                if (word == "Symbol")
                {
                    bWSymbolEncoding = true;
                }

                ActivatorLoader.PrintTeltanex(solidColor, word, false, bWSymbolEncoding);
            }

            // This is the only failure exit. Everything below dereferences SaveView.
            if (solidColor.SortRegistry.SaveView == null)
            {
                return null;
            }

            // The order matters. SaveReference stores the glyph-name array in
            // SaveView.FreeSelection, and DisableQueue's no-Widths fallback reads that array.
            ActivatorLoader.SaveReference(solidColor, capHeight);
            ActivatorLoader.DisableQueue(solidColor, capHeight);

            return solidColor;
        }

        /// <summary>
        /// Entry point for Type0 fonts. It returns null unless the first DescendantFonts entry is a
        /// dictionary whose Subtype is CIDFontType0 or CIDFontType2. Any other descendants are
        /// ignored.
        /// </summary>
        internal static AddinContext AttachSelection(PdfCosDictionary no, PdfFontSubstitution increaseHeight)
        {
            var walker = no[PdfNames.DescendantFonts] as PdfCosArray;
            if (walker == null || walker.Length == 0)
            {
                return null;
            }

            // Only element 0 is used. An empty or absent array returns null before this line runs.
            var fImgCHome = walker[0] as PdfCosDictionary;
            if (fImgCHome == null)
            {
                return null;
            }

            // The nested checks reject every subtype except the two CID kinds. For example,
            // "Type1" fails both tests and returns null.
            var dataNumber = fImgCHome.GetKeyValueAsString(PdfNames.Subtype, "");
            if (dataNumber != "CIDFontType0")
            {
                if (dataNumber != "CIDFontType2")
                {
                    return null;
                }
            }

            var subject = no[PdfNames.Encoding];
            var parent = no[PdfNames.ToUnicode] as PdfCosStream;

            string word = no.GetKeyValueAsString(PdfNames.BaseFont, "");
            string sampleTexture = fImgCHome.GetKeyValueAsString(PdfNames.BaseFont, "");

            // This writes the Type0 BaseFont into the descendant dictionary itself, so the change
            // stays in the document object. UpdateStream then passes that name to UpdateForm for
            // substitution-key lookups.
            if (word != sampleTexture)
            {
                fImgCHome[PdfNames.BaseFont] = new PdfCosName(word);
            }

            // The Type0 Encoding object, which may be a name or a CMap stream, is handed over so
            // UpdateStream can build the CMap.
            var rol = UpdateStream(fImgCHome, subject, parent, increaseHeight);
            return rol;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills solidColor from a font descriptor and resolves SortRegistry. It tries these
        /// sources in order: the "TrueType" mapping, the name+"TrueType" mapping, the embedded
        /// FontFile/FontFile2/FontFile3, the mapping under the plain name, the "Symbol" mapping,
        /// and finally a system lookup. bOutput is false for simple fonts and true for the CID
        /// path, where it suppresses the final Symbol fallback.
        /// </summary>
        private static void UpdateForm(AddinContext solidColor, PdfCosDictionary capHeight, string echdHiword, string echdHiBrush, bool bOutput, PdfFontSubstitution androidInterestSurface)
        {
            // An empty BaseFont falls back to the descriptor's FontName. Mapping keys below still
            // use the original echdHiword, so they can be "TrueType", "" + "TrueType" and so on.
            string fontName = echdHiword;
            if (fontName == "")
            {
                fontName = capHeight.GetKeyValueAsString(PdfNames.FontName, "");
            }

            // Flags starts out as the descriptor value. PrintTeltanex may later overwrite it with
            // the loaded font's own value. SaveReference tests bit value 4, the PDF Symbolic flag.
            solidColor.RegisterAddin = (int)capHeight.GetKeyValueAsNumber(PdfNames.Flags, 0);

            solidColor.ClearDevice = capHeight.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            solidColor.AttachMethod = capHeight.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            solidColor.DisposeDevice = capHeight.GetKeyValueAsNumber(PdfNames.Descent, 0);
            solidColor.FindSelection = capHeight.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            solidColor.AddOutline = capHeight.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            solidColor.FreeComponent = capHeight.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            // Only streams are accepted. A FontFile entry of any other type counts as absent.
            var bWFontFile = capHeight[PdfNames.FontFile] as PdfCosStream;
            var bWFontFile2 = capHeight[PdfNames.FontFile2] as PdfCosStream;
            var bWFontFile3 = capHeight[PdfNames.FontFile3] as PdfCosStream;

            // The first non-null stream wins, in the order FontFile, FontFile2, FontFile3. With
            // both FontFile2 and FontFile3 present, FontFile2 is used.
            var echdBasicHigh = bWFontFile == null ? bWFontFile2 == null ? bWFontFile3 : bWFontFile2 : bWFontFile;
            solidColor.AllocateIcon = echdBasicHigh != null;

            // Without a substitution table, only the embedded stream or a name lookup is possible
            // (the else branch further down).
            if (androidInterestSurface != null)
            {
                // A "TrueType" mapping overrides every font, ahead of even an embedded program.
                if (androidInterestSurface.Mappings.ContainsKey("TrueType"))
                {
                    if (!androidInterestSurface.UpdateForm.ContainsKey("TrueType"))
                    {
                        ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, androidInterestSurface.Mappings["TrueType"], false, bOutput);
                        // The first font to reach a key stores its own context as the cache entry.
                        // Later fonts with the same key skip loading and copy SortRegistry from
                        // it.
                        androidInterestSurface.UpdateForm["TrueType"] = solidColor;
                    }

                    // Substituted programs are marked as not embedded (AllocateIcon false).
                    // SaveReference uses that mark to choose the default glyph names.
                    solidColor.SortRegistry = androidInterestSurface.UpdateForm["TrueType"].SortRegistry;
                    solidColor.AllocateIcon = false;

                }
                else if (androidInterestSurface.Mappings.ContainsKey(echdHiword + "TrueType"))
                {
                    // A per-font override, keyed by the font name with "TrueType" appended, e.g.
                    // "ArialTrueType". It is cached the same way as the global key.
                    if (!androidInterestSurface.UpdateForm.ContainsKey(echdHiword + "TrueType"))
                    {
                        bool bResult1 = ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, androidInterestSurface.Mappings[echdHiword + "TrueType"], false, bOutput);
                        androidInterestSurface.UpdateForm[echdHiword + "TrueType"] = solidColor;
                    }

                    solidColor.SortRegistry = androidInterestSurface.UpdateForm[echdHiword + "TrueType"].SortRegistry;
                    solidColor.AllocateIcon = false;
                }
                else if (echdBasicHigh != null)
                {
                    // The embedded program is read fresh for each font and is not cached, because
                    // it belongs to this document's font.
                    var bResult1 = ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, echdBasicHigh, bOutput);
                }
                else if (androidInterestSurface.Mappings.ContainsKey(echdHiword))
                {
                    // A mapping under the plain font name is used only when nothing is embedded.
                    // It is cached under that name.
                    if (!androidInterestSurface.UpdateForm.ContainsKey(echdHiword))
                    {
                        bool bResult1 = ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, androidInterestSurface.Mappings[echdHiword], false, bOutput);
                        androidInterestSurface.UpdateForm[echdHiword] = solidColor;
                    }

                    solidColor.SortRegistry = androidInterestSurface.UpdateForm[echdHiword].SortRegistry;
                    solidColor.AllocateIcon = false;
                }
                else if (androidInterestSurface.Mappings.ContainsKey("Symbol"))
                {
                    // A "Symbol" mapping catches every remaining font with a descriptor, before
                    // any system lookup.
                    if (!androidInterestSurface.UpdateForm.ContainsKey("Symbol"))
                    {
                        var bResult2 = ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, androidInterestSurface.Mappings["Symbol"], false, bOutput);
                        androidInterestSurface.UpdateForm["Symbol"] = solidColor;
                    }

                    solidColor.SortRegistry = androidInterestSurface.UpdateForm["Symbol"].SortRegistry;
                    solidColor.AllocateIcon = false;
                }
                else
                {

                    // The branch taken here decides how the name is looked up. When not on the CID
                    // path and PackageFactory.RemoveCommand accepts the name, non-TrueType
                    // subtypes go through PrintTeltanex. Everything else goes through
                    // ToggleReference with the subtype.
                    if (!bOutput && PackageFactory.RemoveCommand(fontName))
                    {
                        if (echdHiBrush != "TrueType")
                        {
                            ActivatorLoader.PrintTeltanex(solidColor, echdHiword, true, false);
                        }
                        else
                        {
                            ActivatorLoader.ToggleReference(solidColor, echdHiword, echdHiBrush, true, bOutput);
                        }
                    }
                    else
                    {
                        ActivatorLoader.ToggleReference(solidColor, echdHiword, echdHiBrush, true, bOutput);
                    }
                }
            }
            else
            {
                // Without a substitution table, an embedded stream is preferred. Otherwise the
                // same name-lookup rules as the final branch above apply.
                if (echdBasicHigh != null)
                {
                    var bResult = ActivatorLoader.TogglePath(solidColor, fontName, echdHiBrush, echdBasicHigh, bOutput);
                }
                else
                {
                    if (!bOutput && PackageFactory.RemoveCommand(fontName))
                    {
                        if (echdHiBrush != "TrueType")
                        {
                            ActivatorLoader.PrintTeltanex(solidColor, echdHiword, true, false);
                        }
                        else
                        {
                            ActivatorLoader.ToggleReference(solidColor, echdHiword, echdHiBrush, true, bOutput);
                        }
                    }
                    else
                    {
                        ActivatorLoader.ToggleReference(solidColor, echdHiword, echdHiBrush, true, bOutput);
                    }
                }
            }

            // Simple fonts still get a usable program when every lookup fails, by loading
            // "Symbol". CID fonts get no fallback here, so UpdateStream may see a null SaveView.
            if (solidColor.SortRegistry == null || solidColor.SortRegistry.SaveView == null)
            {
                if (!bOutput)
                {
                    ActivatorLoader.PrintTeltanex(solidColor, "Symbol", false, false);
                }
            }
        }

        /// <summary>
        /// Loads a font by name with no stream and no subtype, then copies the loaded font's own
        /// flags into RegisterAddin. That copy replaces any descriptor Flags.
        /// </summary>
        private static void PrintTeltanex(AddinContext solidColor, string increaseWidth, bool aniLocation, bool bWSymbolEncoding)
        {
            solidColor.AllocateIcon = false;
            solidColor.SortRegistry = DeploymentSite.CheckStore(null, "", increaseWidth, 0, true, false, bWSymbolEncoding);
            if (solidColor.SortRegistry.SaveView != null)
            {
                solidColor.RegisterAddin = solidColor.SortRegistry.SaveView.OpenAddin;
            }
        }

        /// <summary>
        /// Name lookup that passes the PDF subtype along, leaving RegisterAddin as the descriptor
        /// set it.
        /// </summary>
        private static void ToggleReference(AddinContext solidColor, string echdHiword, string echihHiBrush, bool bWSymbolEncoding, bool bOutput)
        {
            solidColor.AllocateIcon = false;
            solidColor.SortRegistry = DeploymentSite.CheckStore(null, echihHiBrush, echdHiword, 0, true, bOutput, false);
        }

        /// <summary>
        /// Embedded-stream path. The stream's own Subtype, if present (as FontFile3 streams carry),
        /// replaces the font dictionary's subtype when the loader is chosen.
        /// </summary>
        private static bool TogglePath(AddinContext solidColor, string increaseWidth, string echdHiBrush, PdfCosStream decieB, bool bOutput)
        {
            // The second argument is the default, so a stream without Subtype keeps the
            // dictionary's value.
            echdHiBrush = decieB.GetKeyValueAsString(PdfNames.Subtype, echdHiBrush);
            Stream contents = decieB.DecodedStream;

            // Passing true marks the context as embedded (AllocateIcon). The caller's bOutput goes
            // to the loader's sixth parameter.
            return ActivatorLoader.TogglePath(solidColor, increaseWidth, echdHiBrush, contents, true, bOutput);
        }

        /// <summary>
        /// Loads a font program from a stream. Here bOutput sets AllocateIcon and aniLocation is
        /// forwarded to CheckStore. It returns whether a SortRegistry came back.
        /// </summary>
        private static bool TogglePath(AddinContext solidColor, string increaseWidth, string echihHiBrush, Stream dbMax, bool bOutput, bool aniLocation)
        {
            // The position is saved and restored so the same stream, such as a cached substitution
            // stream, can be read again by a later font.
            long position = dbMax.Position;
            solidColor.AllocateIcon = bOutput;
            solidColor.SortRegistry = DeploymentSite.CheckStore(dbMax, echihHiBrush, increaseWidth, 0, true, aniLocation, false);
            dbMax.Position = position;

            return solidColor.SortRegistry != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph table (TestConfig) and the glyph-name array for a
        /// simple or Type3 font. It picks a cmap subtable, derives names from
        /// Encoding/BaseEncoding/Differences, and then resolves each code according to the font
        /// subtype. It requires SortRegistry.SaveView to be non-null.
        /// </summary>
        private static void SaveReference(AddinContext solidColor, PdfCosDictionary capHeight)
        {
            var echdBasicHigh = solidColor.SortRegistry.SaveView;

            int encodingIndex = 0;
            // Despite the name, this is true when bit value 4 (Symbolic) is set in the flags.
            bool bIsNotSymbol = (solidColor.RegisterAddin & 4) == 4;

            // The first subtable is the default. The loop below may replace it.
            OtfEncodingRecordTable cmapTable = null;
            if (echdBasicHigh.SplitView != null)
            {
                if (echdBasicHigh.SplitView.Length > 0)
                {
                    cmapTable = echdBasicHigh.SplitView[0];
                }
            }

            // The loaded font's own encoding kind decides which cmap platforms are preferred. It
            // is also the starting value for the per-subtype choice further down.
            var pdfFontEncoding = echdBasicHigh.Disconnect;
            if (echdBasicHigh.SplitView != null)
            {
                for (encodingIndex = 0; encodingIndex < echdBasicHigh.SplitView.Length; encodingIndex++)
                {
                    var tempCMapTable = echdBasicHigh.SplitView[encodingIndex];

                    // Later matches override earlier ones, so the last qualifying subtable in the
                    // font wins. For example, with tables (3,1) then (7,x), the platform 7 table
                    // is kept.
                    if (pdfFontEncoding == BookmarkTable.activeCaption)
                    {
                        if (tempCMapTable.PlatformID == 7)
                        {
                            cmapTable = tempCMapTable;
                        }
                        else if (tempCMapTable.PlatformID == 3)
                        {
                            if (tempCMapTable.EncodingID == 1)
                            {
                                cmapTable = tempCMapTable;
                            }
                        }
                    }
                    else if (pdfFontEncoding == BookmarkTable.none)
                    {
                        // For the none kind, the (1,0) and (3,1) tables qualify, and (3,0)
                        // qualifies too when the font is symbolic. The continue statements stop a
                        // (3,1) match from being re-tested as (3,0).
                        if (tempCMapTable.PlatformID == 1)
                        {
                            if (tempCMapTable.EncodingID == 0)
                            {
                                cmapTable = tempCMapTable;
                                continue;
                            }
                        }
                        if (tempCMapTable.PlatformID == 3)
                        {
                            if (tempCMapTable.EncodingID == 1)
                            {
                                cmapTable = tempCMapTable;
                                continue;
                            }
                        }
                        if (bIsNotSymbol)
                        {
                            if (tempCMapTable.PlatformID == 3)
                            {
                                if (tempCMapTable.EncodingID == 0)
                                {
                                    cmapTable = tempCMapTable;
                                }
                            }
                        }
                    }
                }
            }

            // With no subtables at all, CleanAssistant keeps whatever value the loaded font
            // already had.
            if (cmapTable != null)
            {
                echdBasicHigh.CleanAssistant = cmapTable;
            }

            int debugIndex = 0;
            // Entries left at 0 mean no glyph for that code. Entries in glyphNames left null mean
            // no name is known.
            var originalToUnicode = new ushort[256];
            var glyphNames = new string[256];

            // A name such as WinAnsiEncoding selects a predefined 256-name table from
            // DriveManager.
            var encodingName = capHeight[PdfNames.Encoding] as PdfCosName;
            if (encodingName != null)
            {
                glyphNames = DriveManager.UpdateStream(encodingName.Value);
            }
            else
            {
                var encodingDictionary = capHeight[PdfNames.Encoding] as PdfCosDictionary;
                if (encodingDictionary != null)
                {
                    // BaseEncoding, when present, always wins. Without it, only non-embedded,
                    // non-symbolic fonts fall back to StandardEncoding. An embedded or symbolic
                    // font starts from all-null names.
                    var baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

                    if (baseEncoding != null)
                    {
                        glyphNames = DriveManager.UpdateStream(baseEncoding.Value);
                    }
                    else if (!solidColor.AllocateIcon)
                    {
                        if (!bIsNotSymbol)
                        {
                            glyphNames = DriveManager.UpdateStream("StandardEncoding");
                        }
                    }

                    // Differences entries alternate a start code with names. For example, [32
                    // /space /exclam 65 /A] sets codes 32, 33 and 65.
                    var differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (encodingIndex = 0; encodingIndex < differences.Length; encodingIndex++)
                        {
                            // A number resets the running code. Each name after it fills the
                            // running code and then advances it by one.
                            var diffNumber = differences[encodingIndex] as PdfCosNumber;

                            if (diffNumber != null)
                            {
                                debugIndex = (int)diffNumber.Value;
                            }

                            var diffName = differences[encodingIndex] as PdfCosName;

                            // Names are written only for codes 0 through 255. A one-character name
                            // is skipped without advancing the code, and longer names lose their
                            // first character.
                            if (diffName != null && debugIndex >= 0 && debugIndex < glyphNames.Length)
                            {
                                if (diffName.Value.Length > 1)
                                {
                                    glyphNames[debugIndex++] = diffName.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Without any Encoding entry, an embedded font whose kind is activeCaption
                    // keeps the name array already in its ImageScope data.
                    if (solidColor.AllocateIcon && solidColor.SortRegistry.SaveView.Disconnect == BookmarkTable.activeCaption)
                    {
                        var schemeURI = solidColor.SortRegistry.SaveView as ImageScope;
                        glyphNames = schemeURI.FreeSelection;
                    }
                    else if (!solidColor.AllocateIcon && !bIsNotSymbol)
                    {
                        // A non-embedded, non-symbolic font defaults to StandardEncoding.
                        glyphNames = DriveManager.UpdateStream("StandardEncoding");
                    }
                    else
                    {
                        // Otherwise, the font's RemoveActivity string selects MacRoman or WinAnsi.
                        // Any other value leaves every name null.
                        if (solidColor.SortRegistry.SaveView.RemoveActivity == "MacRomanEncoding")
                        {
                            glyphNames = DriveManager.UpdateStream("MacRomanEncoding");
                        }
                        else if (solidColor.SortRegistry.SaveView.RemoveActivity == "WinAnsiEncoding")
                        {
                            glyphNames = DriveManager.UpdateStream("WinAnsiEncoding");
                        }
                    }

                }
            }

            // The names are published before the lookups below, which may use them through
            // DisposeTemplate or QuoteStore.
            echdBasicHigh.FreeSelection = glyphNames;
            // retrieves glyph codes from cmap table encoding and decoding table
            for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
            {
                // The first pass maps each code straight through the font (DisposeTemplate with
                // the code itself). Later passes overwrite only the codes that have a name.
                originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.DisposeTemplate(encodingIndex);
            }

            // The font subtype now overrides the encoding kind. For example, a Type1 dictionary
            // with a program that is neither ComponentSerializer nor AddinManager resolves by
            // glyph name (activeCaption). Subtypes not listed keep the Disconnect value.
            var subtype = capHeight.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype == "Type1")
            {
                pdfFontEncoding = BookmarkTable.activeCaption;
                if (echdBasicHigh is ComponentSerializer)
                {
                    pdfFontEncoding = (echdBasicHigh as ComponentSerializer).ChangeServer;
                }

                if (echdBasicHigh is AddinManager)
                {
                    pdfFontEncoding = BookmarkTable.logCount;
                }
            }
            else if (subtype == "MMType1")
            {
                pdfFontEncoding = BookmarkTable.activeCaption;
                if (echdBasicHigh is ComponentSerializer)
                {
                    pdfFontEncoding = (echdBasicHigh as ComponentSerializer).ChangeServer;
                }

                if (echdBasicHigh is AddinManager)
                {
                    pdfFontEncoding = BookmarkTable.logCount;
                }
            }
            else if (subtype == "TrueType")
            {
                // For TrueType, only PackageFactory and DatabaseSerializer programs resolve by
                // name. Any other program that is not a ComponentSerializer falls to logCount,
                // where the first-pass table stays unchanged.
                if (echdBasicHigh is PackageFactory || echdBasicHigh is DatabaseSerializer)
                {
                    pdfFontEncoding = BookmarkTable.activeCaption;
                }
                else if (echdBasicHigh is ComponentSerializer)
                {
                    pdfFontEncoding = (echdBasicHigh as ComponentSerializer).ChangeServer;
                }
                else
                {
                    pdfFontEncoding = BookmarkTable.logCount;
                }
            }
            else if (subtype == "CIDFontType0")
            {
                pdfFontEncoding = BookmarkTable.activeCaption;
            }
            else if (subtype == "CIDFontType2")
            {
                pdfFontEncoding = BookmarkTable.logCount;
            }

            // activeCaption resolves each named code through QuoteStore. Codes without a name keep
            // their first-pass values.
            if (pdfFontEncoding == BookmarkTable.activeCaption)
            {
                for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                {
                    if (glyphNames[encodingIndex] != null)
                    {
                        originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.QuoteStore(glyphNames[encodingIndex]);
                    }
                }
            }
            else if (pdfFontEncoding == BookmarkTable.none)
            {
                // For a non-symbolic font with a platform 3 cmap, each name goes through the Adobe
                // Glyph List to a Unicode value, which is then mapped through the cmap.
                if (!bIsNotSymbol && echdBasicHigh.CleanAssistant != null && echdBasicHigh.CleanAssistant.PlatformID == 3)
                {
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            // we lookup name in Adobe Glyph List to retrieve unicode code point
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[encodingIndex]);
                            if (unicode == 0)
                            {
                                // 0 is not valid unicode, set to notdef
                                originalToUnicode[encodingIndex] = 0;
                            }
                            else
                            {
                                originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.DisposeTemplate(unicode);
                            }
                        }
                    }
                }
                else if (!bIsNotSymbol && echdBasicHigh.CleanAssistant != null && echdBasicHigh.CleanAssistant.PlatformID == 1)
                {
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            // With a platform 1 cmap, the name's position in
                            // DriveManager.keywordsInitialized serves as the cmap code instead.
                            debugIndex = Array.IndexOf(DriveManager.keywordsInitialized, glyphNames[encodingIndex]);
                            // Index 0 is treated the same as not found (-1), so both fall back to
                            // a lookup by name.
                            if (debugIndex <= 0)
                            {
                                originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.QuoteStore(glyphNames[encodingIndex]);
                            }
                            else
                            {
                                originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.DisposeTemplate(debugIndex);
                            }
                        }
                    }
                }
                else if (echdBasicHigh.CleanAssistant == null || echdBasicHigh.CleanAssistant.Encoding != PdfFontEncoding.ISOAdobe)
                {
                    // In the remaining cases, a lookup by name is tried first. The raw code is
                    // used when that lookup gives 0, e.g. an unknown name at code 65 falls back to
                    // DisposeTemplate(65).
                    for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
                    {
                        if (glyphNames[encodingIndex] != null)
                        {
                            originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.QuoteStore(glyphNames[encodingIndex]);
                            if (originalToUnicode[encodingIndex] == 0)
                            {
                                originalToUnicode[encodingIndex] = (ushort)echdBasicHigh.DisposeTemplate(encodingIndex);
                            }
                        }
                    }
                }
            }

            for (encodingIndex = 0; encodingIndex < 256; encodingIndex++)
            {
                // Codes that resolved to a glyph but have no name get one, taken first from
                // FreeSelection and otherwise from DriveManager.lineID for that code.
                if (originalToUnicode[encodingIndex] != 0 && glyphNames[encodingIndex] == null)
                {
                    if (echdBasicHigh.FreeSelection != null && echdBasicHigh.FreeSelection[encodingIndex] != null)
                    {
                        glyphNames[encodingIndex] = echdBasicHigh.FreeSelection[encodingIndex];
                    }
                    else
                    {
                        glyphNames[encodingIndex] = DriveManager.lineID[encodingIndex];
                    }
                }
            }

            echdBasicHigh.FreeSelection = glyphNames;

            // The finished code table is what the renderer uses for this font. Codes at 0 draw
            // nothing.
            solidColor.TestConfig = originalToUnicode;

            // Simple fonts always get this one-byte CMap. The encoding name is recorded on it only
            // when Encoding was a name.
            solidColor.ExitSymbol = OutlineType.RegisterAddin(true, 1);

            if (encodingName != null)
            {
                solidColor.ExitSymbol.DisableQueue = encodingName.Value;
            }
        }

        /// <summary>
        /// Disable queue simple font dictionary
        /// </summary>
        private static void DisableQueue(AddinContext solidColor, PdfCosDictionary capHeight)
        {
            // Simple fonts use their Widths values unscaled.
            DisableQueue(solidColor, capHeight, 1.0);
        }

        /// <summary>
        /// Builds the width ranges in ConnectAction as (first code, last code, width) triples, with
        /// FormatComponent[2] as the default width. scale multiplies each Widths value, which lets
        /// Type3 fonts convert glyph-space widths.
        /// </summary>
        private static void DisableQueue(AddinContext solidColor, PdfCosDictionary capHeight, double scale)
        {
            // FormatComponent must already hold at least three entries here. The else branch below
            // replaces the whole array.
            solidColor.FormatComponent[2] = (ushort)solidColor.FreeComponent;

            // get the width for font glyphs from AFM font otherwise we may use the width values exactly as in PDF File
            PdfCosArray widths = capHeight[PdfNames.Widths] as PdfCosArray;
            if (widths != null)
            {
                int firstChar = (int)capHeight.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                int lastChar = (int)capHeight.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // A FirstChar/LastChar range that is out of bounds or reversed collapses to the
                // single code 0, so one width triple is built.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int glyphWidth = 0;
                // Each code gets its own triple. For example, FirstChar 32, LastChar 34 and Widths
                // [250 333 408] give [32,32,250, 33,33,333, 34,34,408].
                solidColor.ConnectAction = new int[3 * (lastChar - firstChar + 1)];

                int size = lastChar - firstChar + 1;

                // When Widths is shorter than the range, the extra triples stay all zero.
                if (size > widths.Length)
                {
                    size = widths.Length;
                }

                // Fractional widths are truncated after scaling. For example, 0.5 * 1000 gives
                // 500, and 333.7 gives 333.
                for (int charCode = 0; charCode < size; charCode++)
                {
                    glyphWidth = (int)(widths.GetElementAsNumber(charCode) * scale);
                    solidColor.ConnectAction[3 * charCode] = charCode + firstChar;
                    solidColor.ConnectAction[3 * charCode + 1] = charCode + firstChar;
                    solidColor.ConnectAction[3 * charCode + 2] = glyphWidth;
                }
            }
            else
            {
                // width for the font is not defined in the PDF file, so we get from AFM file (if possible)
                solidColor.FormatComponent = new int[] { 0, 65535, 1000 };
                string baseFont = capHeight.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                {
                    baseFont = "Times-Roman";
                }

                // Without Widths, the widths come from PackageFactory.ExitToolbox using the base
                // name (Times-Roman when empty) and the glyph names from SaveReference.
                solidColor.ConnectAction = PackageFactory.ExitToolbox(baseFont, solidColor.SortRegistry.SaveView.FreeSelection);
            }
        }
        /// <summary>
        /// Builds a CID font context. The parameter named solidColor is the descendant dictionary,
        /// capHeight is the Type0 Encoding (a name or a CMap stream), and echdHiBrush is the
        /// substitution table. It returns null when there is no FontDescriptor or no font program
        /// can be loaded.
        /// </summary>
        private static AddinContext UpdateStream(PdfCosDictionary solidColor, PdfCosObject capHeight, PdfCosStream echdHiword, PdfFontSubstitution echdHiBrush)
        {
            var solidColorImplementation = new AddinContext();

            // CID fonts without a descriptor are rejected outright, because there is no name-only
            // path here.
            PdfCosDictionary fontDescriptor = solidColor[PdfNames.FontDescriptor] as PdfCosDictionary;
            if (fontDescriptor == null)
            {
                return null;
            }

            string registry = "";
            // The registry string joins Registry and Ordering with a dash and is used below to
            // pick a Unicode CMap. Without CIDSystemInfo it stays empty and no Unicode CMap is
            // chosen.
            PdfCosDictionary cidSystemInfo = solidColor[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string supplement = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                registry = ordering + "-" + supplement; // for example Adobe-Japan1
            }

            PdfCosName encodingName = capHeight as PdfCosName;
            if (encodingName != null)
            {
                // The Identity names get a two-byte CMap, horizontal for -H and not horizontal for
                // -V. Any other name is loaded as a predefined CMap.
                if (encodingName.Value == "Identity-H")
                {
                    solidColorImplementation.ExitSymbol = OutlineType.RegisterAddin(true, 2);
                }
                else if (encodingName.Value == "Identity-V")
                {
                    solidColorImplementation.ExitSymbol = OutlineType.RegisterAddin(false, 2);
                }
                else
                {
                    solidColorImplementation.ExitSymbol = OutlineType.AddOutline(encodingName.Value);
                }
            }
            else if (capHeight is PdfCosStream)
            {
                PdfCosStream streamEncoding = capHeight as PdfCosStream;
                // An embedded CMap stream whose CMapName is an Identity name uses the built-in
                // CMap. Any other stream is parsed by OutlineType.ClearDevice.
                PdfCosName cmapName = streamEncoding[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == "Identity-H")
                    {
                        solidColorImplementation.ExitSymbol = OutlineType.AddOutline("Identity-H");
                    }
                    else if (cmapName.Value == "Identity-V")
                    {
                        solidColorImplementation.ExitSymbol = OutlineType.RegisterAddin(true, 2);
                    }
                }

                if (solidColorImplementation.ExitSymbol == null)
                {
                    solidColorImplementation.ExitSymbol = OutlineType.ClearDevice(capHeight as PdfCosStream);
                }
            }

            string subtype = solidColor.GetKeyValueAsString(PdfNames.Subtype, "");

            // Passing true as bOutput turns off the Symbol fallback, so the null check below can
            // return null.
            ActivatorLoader.UpdateForm(solidColorImplementation, fontDescriptor, solidColor.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, echdHiBrush);

            EditorCollection charWidthsTable = solidColorImplementation.SortRegistry.SaveView;
            if (charWidthsTable == null)
            {
                return null;
            }

            var encodingCMap = charWidthsTable.Disconnect;

            // CIDToGIDMap is big-endian, two bytes per CID. For example, bytes 00 05 at offset 2
            // map CID 1 to glyph 5. An odd final byte is ignored.
            PdfCosStream cidToGidMap = solidColor[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidMap != null)
            {
                var stream = cidToGidMap.DecodedStream;
                solidColorImplementation.TestConfig = new ushort[stream.Length / 2];

                for (int index = 0; index < solidColorImplementation.TestConfig.Length; index++)
                {
                    solidColorImplementation.TestConfig[index] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
                }
            }
            else if (!solidColorImplementation.AllocateIcon)
            {
                // Without a map or an embedded program, a Unicode CMap for the known character
                // collections is selected. Other registries leave ProcessGroup unset.
                charWidthsTable.ConnectPage();

                if (registry == "Adobe-Japan1")
                {
                    solidColorImplementation.ProcessGroup = OutlineType.AddOutline("Adobe-Japan1-UCS2");
                }
                else if (registry == "Adobe-CNS1")
                {
                    solidColorImplementation.ProcessGroup = OutlineType.AddOutline("Adobe-CNS1-UCS2");
                }
                else if (registry == "Adobe-GB1")
                {
                    solidColorImplementation.ProcessGroup = OutlineType.AddOutline("Adobe-GB1-UCS2");
                }
                else if (registry == "Adobe-KR")
                {
                    solidColorImplementation.ProcessGroup = OutlineType.AddOutline("Adobe-KR-UCS2");
                }
                else if (registry == "Adobe-Identity")
                {
                    solidColorImplementation.ProcessGroup = OutlineType.AddOutline("Adobe-Identity-UCS2");
                }
            }

            // ReplaceContext takes its value from the CMap chosen at the top of this method.
            solidColorImplementation.ReplaceContext = solidColorImplementation.ExitSymbol.SaveView;

            // For these two encoding kinds, the CIDToGIDMap is read a second time with
            // PdfNumberReader, and the result replaces the table built above.
            if (encodingCMap == BookmarkTable.none || encodingCMap == BookmarkTable.keywordsInitialized)
            {
                PdfCosStream cidToGidMapStream = solidColor[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (cidToGidMapStream != null)
                {
                    byte[] numberBuffer = new byte[64];
                    PdfStream pdfStream = cidToGidMapStream.DecodedStream;
                    solidColorImplementation.TestConfig = new ushort[pdfStream.Length / 2];

                    for (int idx = 0; idx < solidColorImplementation.TestConfig.Length; idx++)
                    {
                        solidColorImplementation.TestConfig[idx] = PdfNumberReader.ReadUShort(pdfStream, numberBuffer);
                    }
                }
            }

            // DW defaults to 1000, so CIDs with no W entry are 1000 units wide.
            ushort wDef = (ushort)solidColor.GetKeyValueAsNumber(PdfNames.DW, 1000);

            // The range 0 to 65535 at width DW covers every CID not listed in W.
            solidColorImplementation.FormatComponent = new int[] { 0, 65535, wDef };

            // Each W entry has one of two forms: c [w1 w2 ...] gives one width per CID from c
            // upward, and cFirst cLast w gives one width for a whole range. Both are flattened
            // into sorted (first, last, width) triples.
            PdfCosArray widthArray = solidColor[PdfNames.W] as PdfCosArray;
            if (widthArray != null)
            {
                int c;
                int cFirst, cLast, w;
                PdfCosObject object1;
                PdfCosArray wArray2 = null;

                List<int> list = new List<int>();
                int idx = 0;

                int size = widthArray.Length;
                // The index advances by 2 for the array form and by 3 for the range form. A
                // truncated trailing entry ends parsing.
                for (int arrayIdx = 0; arrayIdx < size;)
                {
                    if (arrayIdx + 1 >= size)
                    {
                        break;
                    }

                    // The start code is truncated to 16 bits, so 65537 becomes 1.
                    c = (ushort)widthArray.GetElementAsNumber(arrayIdx);
                    object1 = widthArray[arrayIdx + 1];
                    wArray2 = object1 as PdfCosArray;

                    // The scan walks existing triples from the end backwards and inserts after the
                    // last one whose start is not greater than c. This keeps the list sorted by
                    // start even when W is out of order, e.g. adding c=1 to [10,20,700] inserts at
                    // index 0.
                    idx = list.Count;

                    for (int loop = list.Count - 3; loop >= 0; loop -= 3)
                    {
                        if (c >= list[loop])
                        {
                            break;
                        }

                        idx = loop;
                    }

                    // Example: 1 [500 600] gives 1,1,500 and 2,2,600 as consecutive triples.
                    if (wArray2 != null)
                    {
                        var size2 = wArray2.Length;

                        for (int loop = 0; loop < size2; loop++)
                        {
                            w = (int)wArray2.GetElementAsNumber(loop);

                            list.Insert(idx++, (ushort)(c + loop));
                            list.Insert(idx++, (ushort)(c + loop));
                            list.Insert(idx++, w);
                        }

                        arrayIdx += 2;
                    }
                    else
                    {
                        if (arrayIdx + 2 >= size)
                        {
                            break;
                        }

                        // Example: 10 20 700 gives the single triple 10,20,700.
                        cFirst = (int)widthArray.GetElementAsNumber(arrayIdx + 1);
                        cLast = (int)widthArray.GetElementAsNumber(arrayIdx + 2);

                        list.Insert(idx++, (int)c);
                        list.Insert(idx++, (int)cFirst);
                        list.Insert(idx++, (int)cLast);

                        arrayIdx += 3;
                    }
                }

                // When the lowest range does not start at 0, a 0,0,0 triple is put in front. For
                // example, [1,1,500] becomes [0,0,0, 1,1,500].
                if (list.Count > 0)
                {
                    if (list[0] != 0)
                    {
                        list.InsertRange(0, new int[] { 0, 0, 0 });
                    }
                }

                solidColorImplementation.ConnectAction = list.ToArray();
            }


            // W2 holds vertical metrics in the same two forms, but with three numbers per CID.
            // They are flattened into sorted five-int records: first, last and the three values.
            PdfCosArray widthArray2 = solidColor[PdfNames.W2] as PdfCosArray;
            if (widthArray2 != null)
            {
                int chCode;
                int chCDHeight, chCDMarkUp, chCDScan, chCDMipLevel;
                int loop;
                PdfCosObject object1;
                PdfCosArray wArray2 = null;

                List<int> list = new List<int>();
                int idx = 0;

                int size = widthArray2.Length;
                for (int arrayIdx = 0; arrayIdx < size;)
                {
                    if (arrayIdx + 1 >= size)
                    {
                        break;
                    }

                    // The code is truncated to 16 bits, as with W.
                    chCode = (ushort)widthArray2.GetElementAsNumber(arrayIdx);
                    object1 = widthArray2[arrayIdx + 1];
                    wArray2 = object1 as PdfCosArray;

                    idx = list.Count;

                    // The sorted insert works as for W, with a stride of 5.
                    for (loop = list.Count - 5; loop >= 0; loop -= 5)
                    {
                        if (chCode >= list[loop])
                        {
                            break;
                        }

                        idx = loop;
                    }

                    if (wArray2 != null)
                    {
                        // Only whole groups of three are read. For example, 8 numbers give 2 CIDs
                        // and the last 2 are ignored.
                        var size2 = wArray2.Length / 3;

                        for (loop = 0; loop < size2; loop++)
                        {
                            chCDHeight = (int)wArray2.GetElementAsNumber(3 * loop);
                            chCDMarkUp = (int)wArray2.GetElementAsNumber(3 * loop + 1);
                            chCDScan = (int)wArray2.GetElementAsNumber(3 * loop + 2);

                            list.Insert(idx++, (ushort)(chCode + loop));
                            list.Insert(idx++, (ushort)(chCode + loop));
                            list.Insert(idx++, chCDHeight);
                            list.Insert(idx++, chCDMarkUp);
                            list.Insert(idx++, chCDScan);
                        }

                        arrayIdx += 2;
                    }
                    else
                    {
                        // The range form needs five numbers: first, last and three values. Fewer
                        // remaining numbers end parsing.
                        if (arrayIdx + 4 >= size)
                        {
                            break;
                        }

                        chCDHeight = (int)widthArray2.GetElementAsNumber(arrayIdx + 1);
                        chCDMarkUp = (int)widthArray2.GetElementAsNumber(arrayIdx + 2);
                        chCDScan = (int)widthArray2.GetElementAsNumber(arrayIdx + 3);
                        chCDMipLevel = (int)widthArray2.GetElementAsNumber(arrayIdx + 4);

                        list.Insert(idx++, (int)chCode);
                        list.Insert(idx++, (int)chCDHeight);
                        list.Insert(idx++, (int)chCDMarkUp);
                        list.Insert(idx++, (int)chCDScan);
                        list.Insert(idx++, (int)chCDMipLevel);

                        arrayIdx += 5;
                    }
                }

                // A leading record of five zeros is added when the lowest CID is not 0, mirroring
                // the W handling.
                if (list.Count > 0)
                {
                    if (list[0] != 0)
                    {
                        list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
                    }
                }

                solidColorImplementation.JoinPackage = list.ToArray();
            }

            return solidColorImplementation;
        }

        #endregion

        #region Internal Static Methods - Type3 font

        /// <summary>
        /// Builds a Type3 font context. It sets the glyph matrix and bounding box, then builds the
        /// code table and widths with the shared simple-font helpers, and finally hands CharProcs
        /// to the loaded Type3 object. The name read from BaseFont is not used afterwards.
        /// </summary>
        internal static AddinContext SaveView(PdfCosDictionary cHParam1)
        {
            string baseFont = cHParam1.GetKeyValueAsString(PdfNames.BaseFont, "");

            AddinContext trackbackSettings = new AddinContext();

            // A program is created from the "Type3" subtype with no stream. The cast assumes the
            // result is a TextFileSettings.
            trackbackSettings.SortRegistry = DeploymentSite.CheckStore(null, "Type3", "", 0, false, false, false);
            TextFileSettings cffCSHelper = trackbackSettings.SortRegistry.SaveView as TextFileSettings;

            // Only a six-number FontMatrix is used. Other lengths leave DetachStub at its existing
            // value.
            PdfCosArray fontMatrix = cHParam1[PdfNames.FontMatrix] as PdfCosArray;
            if (fontMatrix != null)
            {
                if (fontMatrix.Length == 6)
                {
                    // convert array to matrix and set the font matrix property
                    var matrixValues = StreamLayout.AttachSelection(fontMatrix);
                    cffCSHelper.DetachStub = new PdfMatrix(matrixValues[0], matrixValues[1], matrixValues[2], matrixValues[3], matrixValues[4], matrixValues[5]);
                }
            }


            // Only a four-number FontBBox is used.
            PdfCosArray fontBBoxArray = cHParam1[PdfNames.FontBBox] as PdfCosArray;
            if (fontBBoxArray != null)
            {
                if (fontBBoxArray.Length == 4)
                {
                    // convert array to rectangle and set the font bounding box property
                    cffCSHelper.ProcessTemplate = StreamLayout.AttachSelection(fontBBoxArray);

                }
            }

            // The box is mapped through the font matrix. For example, with [0.001 0 0 0.001 0 0],
            // a box of 0 0 1000 1000 becomes 0 0 1 1.
            cffCSHelper.ProcessTemplate = cffCSHelper.DetachStub.TransformRectangle(
                                                                        cffCSHelper.ProcessTemplate[0],
                                                                        cffCSHelper.ProcessTemplate[1],
                                                                        cffCSHelper.ProcessTemplate[2],
                                                                        cffCSHelper.ProcessTemplate[3]);

            // Type3 fonts have no cmap. The code table relies on the Encoding handling in
            // SaveReference.
            ActivatorLoader.SaveReference(trackbackSettings, cHParam1);
            // Widths are scaled by M11 * 1000. A matrix of 0.001 gives scale 1, so 500 stays 500.
            // A matrix of 0.01 gives scale 10, so 50 becomes 500.
            ActivatorLoader.DisableQueue(trackbackSettings, cHParam1, cffCSHelper.DetachStub.M11 * 1000);

            // When CharProcs is missing, no glyph procedures are attached.
            PdfCosDictionary charProcs = cHParam1[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                cffCSHelper.ClearMethod(charProcs);
            }

            return trackbackSettings;
        }

        #endregion
    }
}
