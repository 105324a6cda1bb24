/*
 * Builds the renderer's font objects (DriveTree) from PDF font dictionaries. FreeDialog handles
 * simple fonts, OpenNode handles Type0 fonts through their first descendant CIDFont, and
 * RemoveStream handles Type3 fonts. Each path first resolves a font program into DisableOptions.
 * For a simple font it then maps single-byte codes to glyph names and glyph indexes, then fills
 * the width tables. For a CID font it builds its CMap, its CID-to-glyph table and its W and W2
 * tables. Programs found through PdfFontSubstitution are cached in its NavigateMenuItem
 * dictionary, so every font that resolves to the same key shares one DisableOptions.
 */
namespace MivaFen.Render.Xamarin.Android;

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
/// Static helpers only. The internal entry points each return a new DriveTree or null, and the
/// private methods fill that driver step by step.
/// </summary>
internal class OutlineSet
{
    #region Methods

    /// <summary>
    /// Builds a driver for a simple (single-byte) font, returning null when no font program could
    /// be resolved. FillCharacterMap must run before SetCharacterWidths, because when the
    /// dictionary has no Widths array the width lookup reads the glyph names that FillCharacterMap
    /// stored on the program.
    /// </summary>
    internal static DriveTree FreeDialog(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
    {
        string baseFont       = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
        string subtype        = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

        // True when Encoding is a name or is absent. It only reaches AddStandardFontToDriver, and
        // only on the branch without a descriptor.
        bool noEncodingDictionary = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null);

        DriveTree driver = new DriveTree();

        PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
        // With a descriptor, the program may be embedded, substituted or standard. Without one,
        // the font can only be a built-in standard font looked up by its BaseFont name.
        if (fontDescriptor != null)
        {
            CreateFontDriver(driver, fontDescriptor, baseFont, subtype, false, fontSubstitution);
        }
        else
        {
            // One specific base font name is always treated as if no encoding dictionary were
            // present.
            if (baseFont == TemplateDesigner.OpenNode(37511))
            {
                noEncodingDictionary = true;
            }

            AddStandardFontToDriver(driver, baseFont, false, noEncodingDictionary);
        }

        // Checked after the standard-font fallback inside CreateFontDriver, so null here means
        // even that fallback produced no program.
        if (driver.DisableOptions.NavigateRegistry == null)
        {
            return null;
        }

        FillCharacterMap(driver, fontDictionary);
        SetCharacterWidths(driver, fontDictionary);

        return driver;
    }

    /// <summary>
    /// Entry point for Type0 fonts. Only the first DescendantFonts entry is used, and it must be a
    /// dictionary whose Subtype is one of two accepted names. Anything else returns null.
    /// </summary>
    internal static DriveTree OpenNode(PdfCosDictionary type0FontDictionary, PdfFontSubstitution fontSubstitution)
    {
        PdfCosArray descendantFonts = type0FontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
        if (descendantFonts == null || descendantFonts.Length == 0)
        {
            return null;
        }

        PdfCosDictionary cidFontDictionary = descendantFonts[0] as PdfCosDictionary;
        if (cidFontDictionary == null)
        {
            return null;
        }

        string cidSubtype = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
        if (cidSubtype != TemplateDesigner.OpenNode(41918))
        {
            if (cidSubtype != TemplateDesigner.OpenNode(41945))
            {
                return null;
            }
        }

        PdfCosObject encoding =       type0FontDictionary[PdfNames.Encoding];
        PdfCosStream toUnicodeStream = type0FontDictionary[PdfNames.ToUnicode] as PdfCosStream;

        string fontName = type0FontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
        string cidFontName = cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

        // When the Type0 and descendant BaseFont names differ, the descendant dictionary itself is
        // overwritten with the Type0 name. This changes the document's object, and the later
        // name-based substitution lookups see the Type0 name.
        if (fontName != cidFontName)
        {
            cidFontDictionary[PdfNames.BaseFont] = new PdfCosName(fontName);
        }

        DriveTree result = CreateCidFontDriver(cidFontDictionary, encoding, toUnicodeStream, fontSubstitution);

        return result;
    }

    /// <summary>
    /// Fills a driver's metrics and font program from a font descriptor. Program sources are tried
    /// in a fixed order: the substitution entry under the OpenNode(41972) key, then fontName plus
    /// the OpenNode(42025) suffix, then the embedded stream, then fontName itself, then the
    /// OpenNode(42062) key, and finally a standard or system font by name. The first key that
    /// matches wins, even when an embedded program exists.
    /// </summary>
    private static void CreateFontDriver(DriveTree driver, PdfCosDictionary fontDescriptor, string fontName, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
    {
        string programFontName = fontName;
        // An empty BaseFont falls back to the descriptor's FontName for program loading. The
        // substitution keys below still use the original, possibly empty, fontName.
        if (programFontName == "")
        {
            programFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
        }

        // Missing descriptor entries default to 0. Flags is kept as an int because
        // FillCharacterMap tests its bits.
        driver.PrintCommand = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
        driver.SortCommand = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
        driver.EditFunction = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
        driver.RegisterTreeNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);

        driver.NavigateDrive = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
        driver.FreeConfig = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
        driver.AllocateDevice = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

        PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
        PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
        PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

        // Only one embedded stream is used, preferring FontFile, then FontFile2, then FontFile3.
        // For example, a descriptor holding both FontFile2 and FontFile3 loads FontFile2.
        PdfCosStream fontDataCosStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

        driver.SplitXmlFile = (fontDataCosStream != null);

        // Each substitution branch works the same way. The first font that needs a key parses the
        // mapped stream into its own driver and stores that driver in NavigateMenuItem. Every
        // font, including the first, then takes that cached driver's DisableOptions. SplitXmlFile
        // is reset to false, so substituted programs count as not embedded.
        if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TemplateDesigner.OpenNode(41972)))
        {
            if (!fontSubstitution.NavigateMenuItem.ContainsKey(TemplateDesigner.OpenNode(41972)))
            {
                FillDriverWithEmbeddedFontProgram(driver, programFontName, subtype, fontSubstitution.Mappings[TemplateDesigner.OpenNode(41972)], false, isCidFont);
                fontSubstitution.NavigateMenuItem[TemplateDesigner.OpenNode(41972)] = driver;
            }
            driver.DisableOptions = fontSubstitution.NavigateMenuItem[TemplateDesigner.OpenNode(41972)].DisableOptions;
            driver.SplitXmlFile = false;
        }
        else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName + TemplateDesigner.OpenNode(42025)))
        {
            if (!fontSubstitution.NavigateMenuItem.ContainsKey(fontName + TemplateDesigner.OpenNode(42025)))
            {
                FillDriverWithEmbeddedFontProgram(driver, programFontName, subtype, fontSubstitution.Mappings[fontName + TemplateDesigner.OpenNode(42025)], false, isCidFont);
                fontSubstitution.NavigateMenuItem[fontName + TemplateDesigner.OpenNode(42025)] = driver;
            }
            driver.DisableOptions = fontSubstitution.NavigateMenuItem[fontName + TemplateDesigner.OpenNode(42025)].DisableOptions;
            driver.SplitXmlFile = false;
        }
        else if (fontDataCosStream != null)
        {
            FillDriverWithEmbeddedFontProgram(driver, programFontName, subtype, fontDataCosStream, isCidFont);
        }
        else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName))
        {
            if (!fontSubstitution.NavigateMenuItem.ContainsKey(fontName))
            {
                FillDriverWithEmbeddedFontProgram(driver, programFontName, subtype, fontSubstitution.Mappings[fontName], false, isCidFont);
                fontSubstitution.NavigateMenuItem[fontName] = driver;
            }
            driver.DisableOptions = fontSubstitution.NavigateMenuItem[fontName].DisableOptions;
            driver.SplitXmlFile = false;
        }
        else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TemplateDesigner.OpenNode(42062)))
        {
            if (!fontSubstitution.NavigateMenuItem.ContainsKey(TemplateDesigner.OpenNode(42062)))
            {
                FillDriverWithEmbeddedFontProgram(driver, programFontName, subtype, fontSubstitution.Mappings[TemplateDesigner.OpenNode(42062)], false, isCidFont);
                fontSubstitution.NavigateMenuItem[TemplateDesigner.OpenNode(42062)] = driver;
            }
            driver.DisableOptions = fontSubstitution.NavigateMenuItem[TemplateDesigner.OpenNode(42062)].DisableOptions;
            driver.SplitXmlFile = false;
        }
        else
        {
            //This font is not embedded. 
            if (!isCidFont && AddinProvider.UnregisterDirectory(programFontName) && subtype != TemplateDesigner.OpenNode(3450))
            {
                // A non-CID font takes the standard path only when
                // AddinProvider.UnregisterDirectory accepts the program name and the subtype is
                // not the OpenNode(3450) value. Every other unembedded case goes to
                // AddSystemFontToDriver.
                AddStandardFontToDriver(driver, fontName, true, false);
            }
            else
            {
                AddSystemFontToDriver(driver, fontName, subtype, true, isCidFont);
            }
        }

        // Last resort for simple fonts: load the standard font named by OpenNode(42079). CID fonts
        // get no fallback, so CreateCidFontDriver sees the failure and returns null.
        if (driver.DisableOptions == null || driver.DisableOptions.NavigateRegistry == null)
        {
            if (!isCidFont)
            {
                AddStandardFontToDriver(driver, TemplateDesigner.OpenNode(42079), false, false);
            }
        }
    }

    /// <summary>
    /// Loads a built-in program by name with no font data stream. When one is found, the descriptor
    /// flags are replaced by the program's CleanDockingPane value, and FillCharacterMap later tests
    /// that value for the symbolic bit.
    /// </summary>
    private static void AddStandardFontToDriver(DriveTree driver, string fontName, bool isKnownStandardFont, bool noEncodingDictionary)
    {
        driver.SplitXmlFile = false;
        driver.DisableOptions = DeploymentManager.AttachAspect(null, "", fontName, 0, true, false, noEncodingDictionary);
        if (driver.DisableOptions.NavigateRegistry != null)
        {
            driver.PrintCommand = driver.DisableOptions.NavigateRegistry.CleanDockingPane;
        }
    }

    private static void AddSystemFontToDriver(DriveTree driver, string fontName, string subtype, bool substitute, bool isCidFont)
    {
        driver.SplitXmlFile = false;
        driver.DisableOptions = DeploymentManager.AttachAspect(null, subtype, fontName, 0, true, isCidFont, false);
    }

    /// <summary>
    /// Reads the Subtype key from the font file stream itself, falling back to the
    /// descriptor-derived subtype, and hands the decoded data to the stream overload as embedded.
    /// </summary>
    private static bool FillDriverWithEmbeddedFontProgram(DriveTree driver, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
    {
        subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
        Stream fontStream = fontFile.DecodedStream;
        return FillDriverWithEmbeddedFontProgram(driver, fontName, subtype, fontStream, true, isCidFont);
    }

    /// <summary>
    /// The stream position is saved before loading and restored afterwards. This matters for
    /// substitution streams, which are shared between fonts and may be read again for another key.
    /// Returns whether a DisableOptions object was produced.
    /// </summary>
    private static bool FillDriverWithEmbeddedFontProgram(DriveTree driver, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
    {
        long position = fontStream.Position;
        driver.SplitXmlFile = embedded;
        driver.DisableOptions = DeploymentManager.AttachAspect(fontStream, subtype, fontName, 0, true, isCidFont, false);
        fontStream.Position = position;
        return driver.DisableOptions != null;
    }

    /// <summary>
    /// Builds the 256-entry code-to-glyph table for a simple font. It picks a subtable from the
    /// program's encoding records, then derives a glyph name for each code from the PDF Encoding.
    /// Next it decides how names or codes become glyph indexes based on program type. Finally it
    /// fills in names for codes that have a glyph but no name.
    /// </summary>
    private static void FillCharacterMap(DriveTree driver, PdfCosDictionary fontDictionary)
    {
        ToolbarSettings fontProgram = driver.DisableOptions.NavigateRegistry;
        // Value 4 is the Symbolic bit of the PDF font descriptor Flags. For example, Flags 32
        // gives false and Flags 36 gives true.
        bool symbolic = (driver.PrintCommand & 4) == 4;

        OtfEncodingRecordTable encodingTable = null;
        // The first encoding record is the default. The loop below replaces it with the last
        // record that matches the rules for the program type.
        if (fontProgram.DisableStream != null && fontProgram.DisableStream.Length != 0)
        {
            encodingTable = fontProgram.DisableStream[0];
        }

        DriveHelper programType = fontProgram.JoinCondition;

        if (fontProgram.DisableStream != null)
        {
            // Every record is visited without breaking early, so a later match overrides an
            // earlier one. For the default program type, a (3,1) record listed after a (1,0)
            // record wins.
            for (int i = 0; i < fontProgram.DisableStream.Length; i++)
            {
                OtfEncodingRecordTable table = fontProgram.DisableStream[i];
                if (programType == DriveHelper.rootContainer)
                {
                    if (table.PlatformID == 7)
                    {
                        encodingTable = table;
                    }
                    else if (table.PlatformID == 3 && table.EncodingID == 1)
                    {
                        encodingTable = table;
                    }
                }
                else if (programType == default(DriveHelper))
                {
                    // In OpenType cmap terms, (1,0) is Macintosh Roman, (3,1) is Windows Unicode
                    // and (3,0) is Windows Symbol. The Symbol record is only considered for
                    // symbolic fonts.
                    if (table.PlatformID == 1 && table.EncodingID == 0)
                    {
                        encodingTable = table;
                    }
                    else if (table.PlatformID == 3 && table.EncodingID == 1)
                    {
                        encodingTable = table;
                    }
                    else if (symbolic && table.PlatformID == 3 && table.EncodingID == 0)
                    {
                        encodingTable = table;
                    }
                }
            }
        }

        // With no encoding records at all, RemoveCommand keeps whatever the program already held.
        if (encodingTable != null)
        {
            fontProgram.RemoveCommand = encodingTable;
        }

        int code = 0;
        // Single-byte codes, so both tables cover codes 0 through 255. A null name means the code
        // has no named glyph.
        ushort[] glyphIndexes = new ushort[256];
        string[] glyphNames = new string[256];

        // A name-valued Encoding selects a predefined name table directly and skips Differences
        // entirely.
        PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
        if (encodingName != null)
        {
            glyphNames = DialogSerializer.RebuildToolbar(encodingName.Value);
        }
        else
        {
            PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
            if (encodingDictionary != null)
            {
                PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
                if (baseEncoding != null)
                {
                    glyphNames = DialogSerializer.RebuildToolbar(baseEncoding.Value);
                }
                else if (!driver.SplitXmlFile && !symbolic)
                {
                    glyphNames = DialogSerializer.RebuildToolbar(TemplateDesigner.OpenNode(37404));
                }

                PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
                if (differences != null)
                {
                    // A number sets the current code, and each following name is stored at that
                    // code, which then advances. The first character of the name value is dropped.
                    // For example, [32 /space /exclam] gives names[32] "space" and names[33]
                    // "exclam". Names falling outside 0 to 255 are ignored and do not advance the
                    // code.
                    for (int i = 0; i < differences.Length; i++)
                    {
                        PdfCosNumber number = differences[i] as PdfCosNumber;
                        if (number != null)
                        {
                            code = (int)number.Value;
                        }

                        PdfCosName glyphName = differences[i] as PdfCosName;
                        if (glyphName != null && code >= 0 && code < glyphNames.Length)
                        {
                            if (glyphName.Value.Length > 1)
                            {
                                glyphNames[code++] = glyphName.Value.Substring(1);
                            }
                        }
                    }
                }
            }
            else
            {
                // No Encoding entry. An embedded program of the rootContainer type supplies its
                // own names. An unembedded non-symbolic font uses the OpenNode(37404) table. Two
                // specific program ReplaceMethod values select their own tables, and any other
                // case leaves every name null.
                if (driver.SplitXmlFile && driver.DisableOptions.NavigateRegistry.JoinCondition == DriveHelper.rootContainer)
                {
                    glyphNames = (driver.DisableOptions.NavigateRegistry as StoreTree).PublishAction;
                }
                else if (!driver.SplitXmlFile && !symbolic)
                {
                    glyphNames = DialogSerializer.RebuildToolbar(TemplateDesigner.OpenNode(37404));
                }
                else if (driver.DisableOptions.NavigateRegistry.ReplaceMethod == TemplateDesigner.OpenNode(42102))
                {
                    glyphNames = DialogSerializer.RebuildToolbar(TemplateDesigner.OpenNode(3515));
                }
                else if (driver.DisableOptions.NavigateRegistry.ReplaceMethod == TemplateDesigner.OpenNode(42115))
                {
                    glyphNames = DialogSerializer.RebuildToolbar(TemplateDesigner.OpenNode(37511));
                }
            }
        }

        // The names are stored on the program before the code loop. That loop seeds every code
        // with RebuildPlugin(i). The branches below overwrite the seed only for codes that have a
        // name.
        fontProgram.PublishAction = glyphNames;
        for (int i = 0; i < 256; i++)
        {
            glyphIndexes[i] = (ushort)fontProgram.RebuildPlugin(i);
        }

        // The font's Subtype replaces the program type read earlier. It considers the program's
        // class and, for TextFileSettings, its DetachDockingPane value. This decides which of the
        // name or code mappings below applies.
        string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
        if (subtype == TemplateDesigner.OpenNode(3420) || subtype == TemplateDesigner.OpenNode(3433))
        {
            programType = DriveHelper.rootContainer;
            TextFileSettings textFileSettings = fontProgram as TextFileSettings;
            if (textFileSettings != null)
            {
                programType = textFileSettings.DetachDockingPane;
            }
            if (fontProgram is CommandTable)
            {
                programType = DriveHelper.versionCache;
            }
        }
        else if (subtype == TemplateDesigner.OpenNode(3450))
        {
            if (fontProgram is AddinProvider || fontProgram is PluginStack)
            {
                programType = DriveHelper.rootContainer;
            }
            else if (fontProgram is TextFileSettings)
            {
                programType = (fontProgram as TextFileSettings).DetachDockingPane;
            }
            else
            {
                programType = DriveHelper.versionCache;
            }
        }
        else if (subtype == TemplateDesigner.OpenNode(41918))
        {
            programType = DriveHelper.rootContainer;
        }
        else if (subtype == TemplateDesigner.OpenNode(41945))
        {
            programType = DriveHelper.versionCache;
        }

        // rootContainer programs resolve each named code purely by glyph name through EnableFile.
        if (programType == DriveHelper.rootContainer)
        {
            for (int i = 0; i < 256; i++)
            {
                if (glyphNames[i] != null)
                {
                    glyphIndexes[i] = (ushort)fontProgram.EnableFile(glyphNames[i]);
                }
            }
        }
        else if (programType == default(DriveHelper))
        {
            // For a non-symbolic font with a Windows subtable, each name is turned into a Unicode
            // value through the Adobe Glyph List. A name missing from the list (lookup 0) maps to
            // glyph 0, not to the code-based seed.
            if (!symbolic && fontProgram.RemoveCommand != null && fontProgram.RemoveCommand.PlatformID == 3)
            {
                for (int i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
                        if (unicode == 0)
                        {
                            glyphIndexes[i] = 0;
                        }
                        else
                        {
                            glyphIndexes[i] = (ushort)fontProgram.RebuildPlugin(unicode);
                        }
                    }
                }
            }
            else if (!symbolic && fontProgram.RemoveCommand != null && fontProgram.RemoveCommand.PlatformID == 1)
            {
                for (int i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        // For a Macintosh subtable, the name's position in
                        // DialogSerializer.containerCache serves as the code to look up. A
                        // position of 0 or less, including not found, falls back to a lookup by
                        // name.
                        code = Array.IndexOf<string>(DialogSerializer.containerCache, glyphNames[i]);
                        if (code <= 0)
                        {
                            glyphIndexes[i] = (ushort)fontProgram.EnableFile(glyphNames[i]);
                        }
                        else
                        {
                            glyphIndexes[i] = (ushort)fontProgram.RebuildPlugin(code);
                        }
                    }
                }
            }
            else if (fontProgram.RemoveCommand == null || fontProgram.RemoveCommand.Encoding != (PdfFontEncoding)1)
            {
                for (int i = 0; i < 256; i++)
                {
                    if (glyphNames[i] != null)
                    {
                        glyphIndexes[i] = (ushort)fontProgram.EnableFile(glyphNames[i]);
                        if (glyphIndexes[i] == 0)
                        {
                            glyphIndexes[i] = (ushort)fontProgram.RebuildPlugin(i);
                        }
                    }
                }
            }
        }

        // A code that has a glyph but no name borrows a name from the program's table, or
        // otherwise from DialogSerializer.outputList at the same position.
        for (int i = 0; i < 256; i++)
        {
            if (glyphIndexes[i] != 0 && glyphNames[i] == null)
            {
                if (fontProgram.PublishAction != null && fontProgram.PublishAction[i] != null)
                {
                    glyphNames[i] = fontProgram.PublishAction[i];
                }
                else
                {
                    glyphNames[i] = DialogSerializer.outputList[i];
                }
            }
        }

        // The final names and glyph indexes are stored. The encoding name, when there is one, is
        // recorded on the driver's single-byte mapping object.
        fontProgram.PublishAction = glyphNames;
        driver.SearchConnection = glyphIndexes;
        driver.DisconnectNetwork = PageDictionary.PrintCommand(true, 1);
        if (encodingName != null)
        {
            driver.DisconnectNetwork.EnableMenu = encodingName.Value;
        }
    }

    private static void SetCharacterWidths(DriveTree driver, PdfCosDictionary fontDictionary)
    {
        SetCharacterWidths(driver, fontDictionary, 1);
    }

    /// <summary>
    /// Produces width ranges as triples of first code, last code and width. The scale converts
    /// glyph-space widths, so it is 1 for ordinary fonts and derived from FontMatrix for Type3
    /// fonts.
    /// </summary>
    private static void SetCharacterWidths(DriveTree driver, PdfCosDictionary fontDictionary, double scale)
    {
        // Writes MissingWidth into the third slot, so IncreaseDeployment must already exist with
        // at least three elements. On the Widths path this is the only change made to it.
        driver.IncreaseDeployment[2] = (ushort)driver.AllocateDevice;

        PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
        if (widths != null)
        {
            int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
            int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
            // An invalid range collapses to code 0 alone, so only the first width is used. For
            // example, FirstChar 10 with LastChar 300 gives a single triple (0,0,Widths[0]).
            if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
            {
                firstChar = lastChar = 0;
            }

            // Sized from the declared range. If Widths is shorter, count is cut to its length and
            // the remaining triples stay zero. For example, FirstChar 32, LastChar 34 and Widths
            // [250 333 408] give 32,32,250, 33,33,333, 34,34,408.
            driver.SearchAction = new int[3 * (lastChar - firstChar + 1)];
            int count = lastChar - firstChar + 1;
            if (count > widths.Length)
            {
                count = widths.Length;
            }

            for (int i = 0; i < count; i++)
            {
                // Truncates toward zero after scaling. For example, width 0.5 with scale 1000
                // gives 500.
                int width = (int)(widths.GetElementAsNumber(i) * scale);
                driver.SearchAction[3 * i] = i + firstChar;
                driver.SearchAction[3 * i + 1] = i + firstChar;
                driver.SearchAction[3 * i + 2] = width;
            }
            return;
        }

        // Without Widths, a single range covers codes 0 through 65535 with width 1000. The
        // per-code widths then come from built-in metrics for the base font name, looked up for
        // the glyph names stored by FillCharacterMap.
        driver.IncreaseDeployment = new int[] { 0, ushort.MaxValue, 1000 };

        string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
        if (baseFont == "")
        {
            baseFont = TemplateDesigner.OpenNode(3386);
        }

        driver.SearchAction = AddinProvider.DisposeXmlFile(baseFont, driver.DisableOptions.NavigateRegistry.PublishAction);
    }

    /// <summary>
    /// Builds the driver for a descendant CIDFont. It sets up the encoding CMap, the font program
    /// and the CID-to-glyph table, then reads the default, horizontal (W) and vertical (W2) widths.
    /// Returns null without a descriptor or when no program is resolved.
    /// </summary>
    private static DriveTree CreateCidFontDriver(PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicodeStream, PdfFontSubstitution fontSubstitution)
    {
        DriveTree driver = new DriveTree();

        PdfCosDictionary fontDescriptor = cidFontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
        if (fontDescriptor == null)
        {
            return null;
        }

        string registryOrdering = string.Empty;
        PdfCosDictionary cidSystemInfo = cidFontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;
        if (cidSystemInfo != null)
        {
            string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
            string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
            // Registry and Ordering are joined with the OpenNode(37401) separator. The result
            // selects a predefined table further down when the program is not embedded.
            registryOrdering = registry + TemplateDesigner.OpenNode(37401) + ordering;
        }

        // Two special CMap names build the mapping object directly with different boolean
        // arguments. Any other name is loaded by name. If Encoding is neither a name nor a stream,
        // DisconnectNetwork stays null.
        PdfCosName encodingName       = encoding as PdfCosName;
        if (encodingName != null)
        {
            if (encodingName.Value == TemplateDesigner.OpenNode(42140))
            {
                driver.DisconnectNetwork = PageDictionary.PrintCommand(true, 2);
            }
            else if (encodingName.Value == TemplateDesigner.OpenNode(42163))
            {
                driver.DisconnectNetwork = PageDictionary.PrintCommand(false, 2);
            }
            else
            {
                driver.DisconnectNetwork =
                    PageDictionary.FreeConfig(encodingName.Value);
            }
        }
        else if (encoding is PdfCosStream)
        {
            PdfCosStream cmapStream = (PdfCosStream)encoding;
            PdfCosName cmapName = cmapStream[PdfNames.CMapName] as PdfCosName;
            if (cmapName != null)
            {
                if (cmapName.Value == TemplateDesigner.OpenNode(42186))
                {
                    driver.DisconnectNetwork = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(954));
                }
                else if (cmapName.Value == TemplateDesigner.OpenNode(42205))
                {
                    driver.DisconnectNetwork = PageDictionary.PrintCommand(true, 2);
                }
            }
            // An embedded CMap whose CMapName is not one of the two recognised names is parsed
            // from the stream itself.
            if (driver.DisconnectNetwork == null)
            {
                driver.DisconnectNetwork =
                    PageDictionary.SortCommand(cmapStream);
            }
        }

        string subtype = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
        // Passing isCidFont true stops CreateFontDriver from falling back to the standard font. A
        // missing program is therefore seen by the two checks below.
        CreateFontDriver(driver, fontDescriptor, cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);

        if (driver.DisableOptions == null)
        {
            return null;
        }

        ToolbarSettings fontProgram = driver.DisableOptions.NavigateRegistry;
        if (fontProgram == null)
        {
            return null;
        }

        DriveHelper programType = fontProgram.JoinCondition;

        // An embedded CIDToGIDMap is read as big-endian 16-bit glyph indexes, one per CID. For
        // example, bytes 00 00 00 03 01 02 give [0, 3, 258]. An odd trailing byte is ignored by
        // the division by 2.
        PdfCosStream cidToGidCosStream = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
        if (cidToGidCosStream != null)
        {
            PdfStream cidToGidStream = cidToGidCosStream.DecodedStream;
            driver.SearchConnection = new ushort[cidToGidStream.Length / 2];

            for (int i = 0; i < driver.SearchConnection.Length; i++)
            {
                driver.SearchConnection[i] = (ushort)((cidToGidStream.ReadByte() << 8) + cidToGidStream.ReadByte());
            }
        }
        else if (!driver.SplitXmlFile)
        {
            fontProgram.CloneResource();

            if (registryOrdering == TemplateDesigner.OpenNode(42226))
            {
                driver.AttachPartition = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(339));
            }
            else if (registryOrdering == TemplateDesigner.OpenNode(42247))
            {
                driver.AttachPartition = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(372));
            }
            else if (registryOrdering == TemplateDesigner.OpenNode(42266))
            {
                driver.AttachPartition = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(465));
            }
            else if (registryOrdering == TemplateDesigner.OpenNode(42291))
            {
                driver.AttachPartition = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(502));
            }
            else if (registryOrdering == TemplateDesigner.OpenNode(42316))
            {
                driver.AttachPartition = PageDictionary.FreeConfig(TemplateDesigner.OpenNode(539));
            }
        }

        // Requires DisconnectNetwork to have been set by one of the encoding branches above.
        driver.TestOptions = driver.DisconnectNetwork.NavigateRegistry;

        // For the default program type or containerCache, a present CIDToGIDMap is decoded again
        // from a fresh stream through PdfNumberReader.ReadUShort. The result replaces the table
        // built above.
        if (programType == default(DriveHelper) || programType == DriveHelper.containerCache)
        {
            PdfCosStream cidToGidCosStream1 = cidFontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (cidToGidCosStream1 != null)
            {
                byte[] bytes = new byte[64];
                PdfStream stream = cidToGidCosStream1.DecodedStream;
                driver.SearchConnection = new ushort[stream.Length / 2];

                for (int i = 0; i < driver.SearchConnection.Length; i++)
                {
                    driver.SearchConnection[i] = PdfNumberReader.ReadUShort(stream, bytes);
                }
            }
        }

        // DW defaults to 1000 and becomes a single range covering every CID. Per-CID entries from
        // W then sit in SearchAction.
        ushort dw = (ushort)cidFontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);
        driver.IncreaseDeployment = new int[] { 0, ushort.MaxValue, dw };

        PdfCosArray w = cidFontDictionary[PdfNames.W] as PdfCosArray;
        if (w != null)
        {
            PdfCosArray chwidthsArray = null;

            List<int> dwChwidthsList = new List<int>();
            int pos = 0;

            // W mixes two forms: c [w1 w2 ...] and cfirst clast w. Each produces triples of first,
            // last and width. For example, [1 [500 600] 10 20 700] gives 1,1,500, 2,2,600,
            // 10,20,700. An element left incomplete at the end stops parsing.
            for (int i = 0, count = w.Length; i < count; )
            {
                if (i + 1 >= count)
                {
                    break;
                }

                ushort cfirst = (ushort)w.GetElementAsNumber(i);
                PdfCosObject chwidths = w[i + 1];

                chwidthsArray = chwidths as PdfCosArray;
                pos = dwChwidthsList.Count;
                // Scans back one triple at a time while the new first code is below an existing
                // one, then inserts before those triples. This keeps the list ordered by first
                // code when W entries are out of order. For example, an entry at 5 after one at 10
                // goes in front of it.
                for (int idx = dwChwidthsList.Count - 3; idx >= 0; idx -= 3)
                {
                    if (cfirst >= dwChwidthsList[idx])
                    {
                        break;
                    }
                    pos = idx;
                }

                if (chwidthsArray != null)
                {
                    for (int j = 0, length = chwidthsArray.Length; j < length; j++)
                    {
                        int width = (int)chwidthsArray.GetElementAsNumber(j);

                        dwChwidthsList.Insert(pos++, (ushort)(cfirst + j));
                        dwChwidthsList.Insert(pos++, (ushort)(cfirst + j));
                        dwChwidthsList.Insert(pos++, width);
                    }
                    i += 2;
                }
                else
                {
                    if (i + 2 >= count)
                    {
                        break;
                    }

                    int ctwo = (int)w.GetElementAsNumber(i + 1);
                    int width = (int)w.GetElementAsNumber(i + 2);

                    dwChwidthsList.Insert(pos++, cfirst);
                    dwChwidthsList.Insert(pos++, ctwo);
                    dwChwidthsList.Insert(pos++, width);

                    i += 3;
                }
            }

            // When the lowest first code is not 0, a zero triple is prepended, so the table always
            // starts with an entry for code 0. For the example above, the result begins 0,0,0,
            // 1,1,500.
            if (dwChwidthsList.Count > 0)
            {
                if (dwChwidthsList[0] != 0)
                {
                    dwChwidthsList.InsertRange(0, new int[3] { 0, 0, 0 });
                }
            }

            driver.SearchAction = dwChwidthsList.ToArray();
        }

        // W2 follows the same pattern with five values per entry: first, last, vertical width and
        // the two position values. Both forms are accepted, the array form must come in groups of
        // three, and the list is kept ordered the same way.
        PdfCosArray w2 = cidFontDictionary[PdfNames.W2] as PdfCosArray;
        if (w2 != null)
        {
            PdfCosArray cwChwidths = null;

            List<int> dwChwidthsList = new List<int>();
            int newPos = 0;

            for (int i = 0, count = w2.Length; i < count; )
            {
                if (i + 1 >= count)
                {
                    break;
                }

                ushort firstCode = (ushort)w2.GetElementAsNumber(i);
                PdfCosObject cWorwChwidths = w2[i + 1];

                cwChwidths = cWorwChwidths as PdfCosArray;
                newPos = dwChwidthsList.Count;
                for (int idx = dwChwidthsList.Count - 5; idx >= 0; idx -= 5)
                {
                    if (firstCode >= dwChwidthsList[idx])
                    {
                        break;
                    }
                    newPos = idx;
                }

                if (cwChwidths != null)
                {
                    // The array form uses whole groups of three only, so extra trailing numbers
                    // are ignored. For example, 5 [-1000 500 880] gives 5,5,-1000,500,880.
                    for (int j = 0, cjcount = cwChwidths.Length / 3; j < cjcount; j++)
                    {
                        int width = (int)cwChwidths.GetElementAsNumber(3 * j);
                        int pointY = (int)cwChwidths.GetElementAsNumber(3 * j + 1);
                        int originY = (int)cwChwidths.GetElementAsNumber(3 * j + 2);

                        dwChwidthsList.Insert(newPos++, (ushort)(firstCode + j));
                        dwChwidthsList.Insert(newPos++, (ushort)(firstCode + j));
                        dwChwidthsList.Insert(newPos++, width);
                        dwChwidthsList.Insert(newPos++, pointY);
                        dwChwidthsList.Insert(newPos++, originY);
                    }
                    i += 2;
                }
                else
                {
                    // The range form needs four more elements after the first code, otherwise
                    // parsing stops.
                    if (i + 4 >= count)
                    {
                        break;
                    }

                    int second = (int)w2.GetElementAsNumber(i + 1);
                    int width = (int)w2.GetElementAsNumber(i + 2);
                    int pointY = (int)w2.GetElementAsNumber(i + 3);
                    int originY = (int)w2.GetElementAsNumber(i + 4);

                    dwChwidthsList.Insert(newPos++, firstCode);
                    dwChwidthsList.Insert(newPos++, second);
                    dwChwidthsList.Insert(newPos++, width);
                    dwChwidthsList.Insert(newPos++, pointY);
                    dwChwidthsList.Insert(newPos++, originY);

                    i += 5;
                }
            }

            // Prepends five zeros when the lowest first code is not 0, matching the W table's
            // rule.
            if (dwChwidthsList.Count > 0)
            {
                if (dwChwidthsList[0] != 0)
                {
                    dwChwidthsList.InsertRange(0, new int[5] { 0, 0, 0, 0, 0 });
                }
            }

            driver.OrderTeltanex = dwChwidthsList.ToArray();
        }
        return driver;
    }

    /// <summary>
    /// Builds a Type3 driver. The program comes from AttachAspect with no data and the
    /// OpenNode(3469) subtype and is used as a DiskManager. FontMatrix and FontBBox are applied
    /// only when they have exactly six and four elements. Otherwise the values the program already
    /// holds are kept.
    /// </summary>
    internal static DriveTree RemoveStream(PdfCosDictionary type3FontDictionary)
    {
        DriveTree driver = new DriveTree();

        driver.DisableOptions = DeploymentManager.AttachAspect(null, TemplateDesigner.OpenNode(3469), "", 0, false, false, false);
        DiskManager type3Program = driver.DisableOptions.NavigateRegistry as DiskManager;

        PdfCosArray fontMatrix = type3FontDictionary[PdfNames.FontMatrix] as PdfCosArray;
        if (fontMatrix != null)
        {
            if (fontMatrix.Length == 6)
            {
                double[] matrix = MethodType.OpenNode(fontMatrix);
                type3Program.JoinServer = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
            }
        }

        PdfCosArray fontBBox = type3FontDictionary[PdfNames.FontBBox] as PdfCosArray;
        if (fontBBox != null)
        {
            if (fontBBox.Length == 4)
            {
                type3Program.ClosePackage = MethodType.OpenNode(fontBBox);
            }
        }

        // Converts the bounding box from glyph space through the font matrix. This uses whichever
        // matrix and box are present after the checks above.
        type3Program.ClosePackage = type3Program.JoinServer.TransformRectangle(type3Program.ClosePackage[0], type3Program.ClosePackage[1], type3Program.ClosePackage[2], type3Program.ClosePackage[3]);

        FillCharacterMap(driver, type3FontDictionary);

        // Widths in a Type3 font are in glyph space, so they are scaled by the matrix's horizontal
        // factor times 1000. For example, FontMatrix [0.001 0 0 0.001 0 0] gives scale 1, and 0.01
        // gives 10, turning a width of 50 into 500.
        double scale = type3Program.JoinServer.M11 * 1000;

        SetCharacterWidths(driver, type3FontDictionary, scale);

        PdfCosDictionary charProcsDictionary = type3FontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
        if (charProcsDictionary != null)
        {
            // Glyph procedures are handed to the program only when CharProcs is a dictionary.
            // Otherwise the driver has mappings and widths but no glyph procedures.
            type3Program.ToggleContext(charProcsDictionary);
        }

        return driver;
    }

    #endregion Methods
}
