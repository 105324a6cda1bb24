/*
 * Builds the renderer's font objects (ConfigSerializer) from PDF font dictionaries. ConnectForm
 * handles simple fonts, ShowDomain handles Type0 fonts through their first descendant CIDFont, and
 * FindCommand handles Type3 fonts. Each path first gets a font program into PublishActivity, from
 * a substitution mapping, an embedded font file, a standard font or a system font. It then fills
 * EditTeltanex with code-to-glyph ids and ViewResource with width triples, and both steps read
 * PublishActivity.FindCommand, so loading must come first. The JoinImage dictionary of a
 * PdfFontSubstitution is shared, mutable state across calls.
 */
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

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Stateless: every member is static and works only on the arguments passed in.
    /// </summary>
    internal class ControlSerializer
    {
        #region Internal Methods

        /// <summary>
        /// Builds a simple single-byte font in three steps: load the font program, build the
        /// 256-entry encoding, then load the widths. Returns null when the loaded program has no
        /// glyph table (FindCommand), so callers must handle null.
        /// </summary>
        internal static ConfigSerializer ConnectForm(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont);
            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype);
            // A font whose Encoding entry is a name or is absent counts as symbolic here; only a
            // dictionary Encoding makes it non-symbolic. The flag is used only on the
            // standard-font path below.
            bool isSymbolic = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

            ConfigSerializer font = new ConfigSerializer();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor != null)
            {
                LoadFontDescriptor(font, fontDescriptor, fontName, subType, false, fontSubstitution);
            }
            else
            {
                // Without a descriptor the font is looked up as a standard font by its BaseFont
                // name. The one name returned by MenuItemOptions.ShowDomain(37511) forces symbolic
                // handling whatever the Encoding entry is.
                if (fontName == MenuItemOptions.ShowDomain(37511))
                {
                    isSymbolic = true;
                }

                LoadStandardFont(font, fontName, false, isSymbolic);
            }

            // Both the encoding and the width steps dereference FindCommand, so they must not run
            // when no glyph table was loaded.
            if (font.PublishActivity.FindCommand == null)
                return null;

            // Encoding must come before LoadWidths, because a dictionary without a Widths array
            // makes LoadWidths read the name table that BuildSimpleFontEncoding stores in
            // FindCommand.UnregisterDatabase.
            BuildSimpleFontEncoding(font, fontDictionary);

            LoadWidths(font, fontDictionary);

            return font;
        }

        /// <summary>
        /// Builds a Type0 font. Only the first DescendantFonts entry is used, and it must be a
        /// CIDFontType0 or CIDFontType2 dictionary; any other shape returns null. The Type0
        /// dictionary's Encoding and ToUnicode are passed down to LoadCidFont.
        /// </summary>
        internal static ConfigSerializer ShowDomain(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
                return null;

            PdfCosDictionary descendantFontDictionary = descendantFonts[0] as PdfCosDictionary;

            if (descendantFontDictionary == null)
                return null;

            string subType = descendantFontDictionary.GetKeyValueAsString(PdfNames.Subtype);

            if (subType != "CIDFontType0" && subType != "CIDFontType2")
                return null;

            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream cmap = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string currentTypeName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont);
            string descendantTypeName = descendantFontDictionary.GetKeyValueAsString(PdfNames.BaseFont);

            // The descendant dictionary is changed in place so that its BaseFont equals the
            // parent's. LoadCidFont reads the name from the descendant, so the parent's name is
            // the one that reaches the descriptor and the substitution lookups.
            if (currentTypeName != descendantTypeName)
            {
                descendantFontDictionary[PdfNames.BaseFont] = new PdfCosName(currentTypeName);
            }

            ConfigSerializer font = LoadCidFont(descendantFontDictionary, encoding, cmap, fontSubstitution);

            return font;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Copies the metrics from the FontDescriptor, then picks the font program source in a
        /// fixed priority order: a "Symbol" mapping, a "&lt;name&gt;-Symbol" mapping, the embedded
        /// font file, a mapping for the name itself, a MagicWords.Font_SongTi mapping, a standard
        /// font, and last a system font. A non-CID font that still has no glyph table falls back to
        /// Helvetica. A CID font is left as it is, and LoadCidFont checks the result.
        /// </summary>
        private static void LoadFontDescriptor(ConfigSerializer font, PdfCosDictionary fontDescriptor, string fontName, string subType, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
            string originalName = fontName;

            // An empty BaseFont falls back to the descriptor's FontName for loading, while the
            // substitution keys below still use the original fontName.
            if (originalName == "")
            {
                originalName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName);
            }

            // Flags is kept as an int bit set. BuildSimpleFontEncoding later tests its value-4
            // bit, which is the PDF Symbolic flag.
            font.ReduceIcon = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags);

            font.ViewLine = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle);
            font.SortClient = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent);
            font.PrintTreeNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent);
            font.RebuildToolbox = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight);
            font.RegisterWindow = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight);
            font.RegisterContext = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth);

            PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
            PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

            // When more than one font file key is present, FontFile wins over FontFile2, and
            // FontFile2 wins over FontFile3.
            PdfCosStream fontFileStream = fontFile ?? fontFile2 ?? fontFile3;

            // ReducePackage records whether the font program is embedded. The substitution
            // branches reset it to false because the program then comes from outside the document.
            font.ReducePackage = fontFileStream != null;

            // JoinImage caches, for each mapping key, the first font loaded from that mapping;
            // later fonts that hit the same key reuse its PublishActivity without loading again.
            // Because "Symbol" is checked first, a substitution that defines it supplies every
            // descriptor-based font, even an embedded one.
            if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("Symbol")) // if special font family mapping is stated
            {
                if (!fontSubstitution.JoinImage.ContainsKey("Symbol"))
                {
                    // Uses the Stream overload with embedded set to false, so the first font to
                    // load this mapping is also marked as not embedded.
                    bool result = LoadFontFile(font, originalName, subType, fontSubstitution.Mappings["Symbol"], false, isCidFont);
                    fontSubstitution.JoinImage["Symbol"] = font;
                }

                // Every font that hits this key, including the one just cached, shares the cached
                // glyph program object.
                font.PublishActivity = fontSubstitution.JoinImage["Symbol"].PublishActivity;
                font.ReducePackage = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName + "-Symbol"))
            {
                if (!fontSubstitution.JoinImage.ContainsKey(fontName + "-Symbol"))
                {
                    bool result = LoadFontFile(font, originalName, subType, fontSubstitution.Mappings[fontName + "-Symbol"], false, isCidFont);
                    fontSubstitution.JoinImage[fontName + "-Symbol"] = font;
                }

                font.PublishActivity = fontSubstitution.JoinImage[fontName + "-Symbol"].PublishActivity;
                font.ReducePackage = false;
            }
            else if (fontFileStream != null)
            {
                // The PdfCosStream overload prefers the stream's own Subtype, when it has one, and
                // marks the font as embedded.
                bool result = LoadFontFile(font, originalName, subType, fontFileStream, isCidFont);
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName))
            {
                if (!fontSubstitution.JoinImage.ContainsKey(fontName))
                {
                    bool result = LoadFontFile(font, originalName, subType, fontSubstitution.Mappings[fontName], false, isCidFont);
                    fontSubstitution.JoinImage[fontName] = font;
                }

                font.PublishActivity = fontSubstitution.JoinImage[fontName].PublishActivity;
                font.ReducePackage = false;
            }
            else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(MagicWords.Font_SongTi))
            {
                if (!fontSubstitution.JoinImage.ContainsKey(MagicWords.Font_SongTi))
                {
                    bool result = LoadFontFile(font, originalName, subType, fontSubstitution.Mappings[MagicWords.Font_SongTi], false, isCidFont);
                    fontSubstitution.JoinImage[MagicWords.Font_SongTi] = font;
                }

                font.PublishActivity = fontSubstitution.JoinImage[MagicWords.Font_SongTi].PublishActivity;
                font.ReducePackage = false;
            }
            else if (!isCidFont && XmlFileOptions.CheckDatabase(originalName) && subType != MagicWords.SubType_TrueType)
            {
                LoadStandardFont(font, fontName, true, false);
            }
            else
            {
                LoadSystemFont(font, fontName, subType, true, isCidFont);
            }

            // Both levels are checked because a loader can return no PublishActivity at all, or
            // one without a glyph table.
            if (font.PublishActivity == null || font.PublishActivity.FindCommand == null)
            {
                if (!isCidFont)
                {
                    LoadStandardFont(font, MagicWords.Font_Helvetica, false, false);
                }
            }
        }

        /// <summary>
        /// Loads a built-in font by name, with no stream. When a glyph table comes back, its
        /// CheckPartition replaces any Flags value taken from a descriptor, so the symbolic test in
        /// the encoding step follows the standard font.
        /// </summary>
        private static void LoadStandardFont(ConfigSerializer font, string fontName, bool getDefault, bool isSymbolic)
        {
            font.ReducePackage = false;
            font.PublishActivity = DatabaseLoader.SplitXmlFile(null, "", fontName, 0, true, false, isSymbolic);

            if (font.PublishActivity.FindCommand != null)
                font.ReduceIcon = font.PublishActivity.FindCommand.CheckPartition;
        }

        /// <summary>
        /// Loads a font by name and subtype, with no stream, as a non-embedded font. Unlike
        /// LoadStandardFont, it leaves ReduceIcon as the descriptor set it.
        /// </summary>
        private static void LoadSystemFont(ConfigSerializer font, string fontName, string subType, bool getDefault, bool isCidFont)
        {
            font.ReducePackage = false;
            font.PublishActivity = DatabaseLoader.SplitXmlFile(null, subType, fontName, 0, true, isCidFont, false);
        }

        /// <summary>
        /// Replaces subType with the Subtype in the stream dictionary when one is present, and
        /// keeps the caller's value otherwise. It then loads the decoded data as an embedded font.
        /// </summary>
        private static bool LoadFontFile(ConfigSerializer font, string fontName, string subType, PdfCosStream fontFile, bool isCidFont)
        {
            subType = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subType);

            Stream st = fontFile.DecodedStream;

            return LoadFontFile(font, fontName, subType, st, true, isCidFont);
        }

        private static bool LoadFontFile(ConfigSerializer font, string fontName, string subType, Stream fontFileStream, bool embedded, bool isCidFont)
        {
            // The position is saved before parsing and restored after it, so a stream shared
            // through substitution mappings can be parsed again from the same place.
            long startPosition = fontFileStream.Position;

            font.ReducePackage = embedded;
            font.PublishActivity = DatabaseLoader.SplitXmlFile(fontFileStream, subType, fontName, 0, true, isCidFont, false);

            fontFileStream.Position = startPosition;

            // Success only means PublishActivity is non-null. Its FindCommand may still be null,
            // and callers check that separately.
            return font.PublishActivity != null;
        }

        /// <summary>
        /// Builds the 256-entry code-to-glyph map for simple and Type3 fonts. It picks a cmap
        /// subtable of the glyph table and builds a code-to-glyph-name array from the PDF Encoding
        /// or a default chosen from the font. It then resolves each named code to a glyph id, by
        /// name or through Unicode, and names codes that have a glyph but no name. The ids go to
        /// font.EditTeltanex and the names to FindCommand.UnregisterDatabase.
        /// </summary>
        private static void BuildSimpleFontEncoding(ConfigSerializer font, PdfCosDictionary fontDictionary)
        {
            PathSite table = font.PublishActivity.FindCommand;
            // Value 4 is the Symbolic bit of the PDF font Flags, as ReduceIcon was set by the
            // descriptor or by the standard-font loader.
            bool symbolic = (font.ReduceIcon & 4) == 4;

            OtfEncodingRecordTable uft32Mapping = null;

            // The first cmap subtable is the default choice, and the loop below may replace it.
            if (table.DisconnectClient != null)
            {
                if (table.DisconnectClient.Length != 0)
                {
                    uft32Mapping = table.DisconnectClient[0];
                }
            }

            ProjectEventArgs ode = table.DeleteServer;

            // The loop keeps going after a match, so the last qualifying subtable in table order
            // wins. When ode is 0, the continue statements only skip the symbolic test. Example:
            // subtables ordered 1/0, 3/1, 3/0 end on 3/0 for a symbolic font and on 3/1 otherwise.
            if (table.DisconnectClient != null)
            {
                for (int a = 0; a < table.DisconnectClient.Length; a++)
                {
                    OtfEncodingRecordTable mapping = table.DisconnectClient[a];

                    if (ode == ProjectEventArgs.currentHandler)
                    {
                        if (mapping.PlatformID == 7)
                        {
                            uft32Mapping = mapping;
                        }
                        else if (mapping.PlatformID == 3)
                        {
                            if (mapping.EncodingID == 1)
                            {
                                uft32Mapping = mapping;
                            }
                        }
                    }
                    else if (ode == 0)
                    {
                        if (mapping.PlatformID == 1)
                        {
                            if (mapping.EncodingID == 0)
                            {
                                uft32Mapping = mapping;
                                continue;
                            }
                        }
                        if (mapping.PlatformID == 3)
                        {
                            if (mapping.EncodingID == 1)
                            {
                                uft32Mapping = mapping;
                                continue;
                            }
                        }

                        if (symbolic && mapping.PlatformID == 3)
                        {
                            if (mapping.EncodingID == 0)
                            {
                                uft32Mapping = mapping;
                            }
                        }
                    }
                }
            }

            // DeleteView stays unchanged when the table has no subtables.
            if (uft32Mapping != null)
            {
                table.DeleteView = uft32Mapping;
            }

            // code serves twice: first as the running position while Differences are applied,
            // later as an index found in Plugin.activeTimer.
            int code = 0;

            ushort[] codeToGid = new ushort[256];
            string[] sourceEncoding = new string[256];

            // A name Encoding selects a predefined table directly. Differences apply only when
            // Encoding is a dictionary.
            PdfCosName fontEncoding = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (fontEncoding != null)
            {
                sourceEncoding = Plugin.UpdateQueue(fontEncoding.Value);
            }
            else
            {
                PdfCosDictionary fontEncodingDict = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (fontEncodingDict != null)
                {
                    PdfCosName baseEncoding = fontEncodingDict[PdfNames.BaseEncoding] as PdfCosName;
                    if (baseEncoding != null)
                    {
                        sourceEncoding = Plugin.UpdateQueue(baseEncoding.Value);
                    }
                    else
                    {
                        // A dictionary without BaseEncoding gets the table of
                        // MenuItemOptions.ShowDomain(37404) only for non-embedded, non-symbolic
                        // fonts. Otherwise it starts with all entries null, so only names from
                        // Differences are set.
                        if (!font.ReducePackage && !symbolic)
                        {
                            sourceEncoding = Plugin.UpdateQueue(MenuItemOptions.ShowDomain(37404));
                        }
                    }

                    // A number sets the current code, and each name after it fills that code and
                    // advances it. Example: [32 /space /exclam 65 /A] sets 32 to "space", 33 to
                    // "exclam" and 65 to "A". A name at a code outside 0–255 is skipped without
                    // advancing. The first character of each name value is dropped, and a
                    // one-character name is ignored.
                    PdfCosArray differences = fontEncodingDict[PdfNames.Differences] as PdfCosArray;
                    if (differences != null)
                    {
                        for (int a = 0; a < differences.Length; a++)
                        {
                            PdfCosNumber n = differences[a] as PdfCosNumber;
                            if (n != null)
                            {
                                code = (int)n.Value;
                            }

                            PdfCosName name = differences[a] as PdfCosName;
                            if (name != null && code >= 0 && code < sourceEncoding.Length)
                            {
                                if (name.Value.Length > 1)
                                {
                                    sourceEncoding[code++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded font whose table kind is currentHandler
                    // uses the table's own names through DiskProvider. A non-embedded,
                    // non-symbolic font gets the default table. Other fonts choose by the table's
                    // TestRegistry value. When none of these apply, the array stays all null.
                    if (font.ReducePackage && font.PublishActivity.FindCommand.DeleteServer == ProjectEventArgs.currentHandler)
                    {
                        sourceEncoding = (font.PublishActivity.FindCommand as DiskProvider).UnregisterDatabase;
                    }
                    else if (!font.ReducePackage && !symbolic)
                    {
                        sourceEncoding = Plugin.UpdateQueue(MenuItemOptions.ShowDomain(37404));
                    }
                    else if (font.PublishActivity.FindCommand.TestRegistry == MagicWords.Special_NonSymbolic)
                    {
                        sourceEncoding = Plugin.UpdateQueue(MagicWords.Encoding_MSWin31);
                    }
                    else if (font.PublishActivity.FindCommand.TestRegistry == MagicWords.Special_Symbolic)
                    {
                        sourceEncoding = Plugin.UpdateQueue(MenuItemOptions.ShowDomain(37511));
                    }
                }
            }

            table.UnregisterDatabase = sourceEncoding;

            // Starting map: each code is looked up by its own number with ListDrive, so code 65
            // uses table.ListDrive(65). The passes below overwrite only entries that have a name.
            for (int i = 0; i < 256; i++) // apply mapping
            {
                codeToGid[i] = (ushort)table.ListDrive(i);
            }

            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // The font's Subtype overrides the DeleteServer value used for subtable selection.
            // Type1 and MMType1 start at currentHandler and switch by glyph-table type, TrueType
            // chooses by glyph-table type, and the CID subtypes are fixed. A missing or unknown
            // Subtype keeps the table's own value.
            switch (subType)
            {
                case MagicWords.SubType_Type1:
                    {
                        ode = ProjectEventArgs.currentHandler;

                        if (table is XmlFileList)
                        {
                            ode = ((XmlFileList)table).LoadImage;
                        }
                        if (table is SolutionHelper)
                        {
                            ode = ProjectEventArgs.versionCache;
                        }
                        break;
                    }
                case MagicWords.SubType_MMType1:
                    {
                        ode = ProjectEventArgs.currentHandler;

                        if (table is XmlFileList)
                        {
                            ode = ((XmlFileList)table).LoadImage;
                        }
                        if (table is SolutionHelper)
                        {
                            ode = ProjectEventArgs.versionCache;
                        }
                        break;
                    }
                case MagicWords.SubType_TrueType:
                    {
                        if (table is XmlFileOptions || table is ToolboxSettings)
                        {
                            ode = ProjectEventArgs.currentHandler;
                            break;
                        }
                        else if (table is XmlFileList)
                        {
                            ode = ((XmlFileList)table).LoadImage;
                            break;
                        }
                        else
                        {
                            ode = ProjectEventArgs.versionCache;
                            break;
                        }
                    }
                case "CIDFontType0":
                    {
                        ode = ProjectEventArgs.currentHandler;
                        break;
                    }
                case "CIDFontType2":
                    {
                        ode = ProjectEventArgs.versionCache;
                        break;
                    }
            }

            // currentHandler: every named code is resolved by glyph name with CleanDisk, replacing
            // the lookup by code number.
            if (ode == ProjectEventArgs.currentHandler)
            {
                for (int i = 0; i < 256; i++)
                {
                    if (sourceEncoding[i] != null)
                    {
                        codeToGid[i] = (ushort)table.CleanDisk(sourceEncoding[i]);
                    }
                }
            }
            else if (ode == 0)
            {
                // Platform 3 subtable: the glyph name goes to Unicode through the Adobe Glyph
                // List, then Unicode goes to a glyph; "A" gives 0x41, then ListDrive(65). A name
                // the list doesn't know maps to glyph 0 rather than keeping the lookup by code.
                if (!symbolic && table.DeleteView != null && table.DeleteView.PlatformID == 3)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        if (sourceEncoding[i] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(sourceEncoding[i]);
                            if (unicode == 0)
                            {
                                codeToGid[i] = 0;
                            }
                            else
                            {
                                codeToGid[i] = (ushort)table.ListDrive(unicode);
                            }
                        }
                    }
                }
                else if (!symbolic && table.DeleteView != null && table.DeleteView.PlatformID == 1)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        if (sourceEncoding[i] != null)
                        {
                            code = Array.IndexOf<string>(Plugin.activeTimer, sourceEncoding[i]);
                            if (code <= 0)
                            {
                                codeToGid[i] = (ushort)table.CleanDisk(sourceEncoding[i]);
                            }
                            else
                            {
                                codeToGid[i] = (ushort)table.ListDrive(code);
                            }
                        }
                    }
                }
                else if (table.DeleteView == null || table.DeleteView.Encoding != PdfFontEncoding.WinAnsiEncoding)
                {
                    for (int i = 0; i < 256; i++)
                    {
                        if (sourceEncoding[i] != null)
                        {
                            codeToGid[i] = (ushort)table.CleanDisk(sourceEncoding[i]);

                            if (codeToGid[i] == 0)
                            {
                                codeToGid[i] = (ushort)table.ListDrive(i);
                            }
                        }
                    }
                }
            }

            // Gives a name to every code that maps to a non-zero glyph, while codes mapping to
            // glyph 0 stay unnamed. A name comes from the table's list when it has an entry at
            // that code, and from Plugin.sessionSet otherwise.
            for (int i = 0; i < 256; i++) // build difference table
            {
                if (codeToGid[i] != 0 && sourceEncoding[i] == null)
                {
                    if (table.UnregisterDatabase != null)
                    {
                        if (table.UnregisterDatabase[i] != null)
                        {
                            sourceEncoding[i] = table.UnregisterDatabase[i];
                            continue;
                        }
                    }

                    sourceEncoding[i] = Plugin.sessionSet[i];
                }
            }

            table.UnregisterDatabase = sourceEncoding;

            // EditTeltanex holds glyph ids indexed by character code, 0 through 255.
            font.EditTeltanex = codeToGid;

            // LoadCidFont calls the same factory with (true, 2) for Identity-H and (false, 2) for
            // Identity-V. Simple fonts use (true, 1), since their codes are single bytes.
            font.UncheckActivator = ViewHelper.SortResource(true, 1);

            // Only a name Encoding is recorded here; a dictionary Encoding leaves PrintDockingPane
            // unset.
            if (fontEncoding != null)
            {
                font.UncheckActivator.PrintDockingPane = fontEncoding.Value;
            }
        }

        /// <summary>
        /// Unscaled widths for simple fonts; Type3 fonts call the scaled overload directly.
        /// </summary>
        private static void LoadWidths(ConfigSerializer font, PdfCosDictionary fontDictionary)
        {
            LoadWidths(font, fontDictionary, 1);
        }

        /// <summary>
        /// Fills ViewResource with flat (first code, last code, width) triples. With a Widths array
        /// it writes one triple per code starting at FirstChar, with each width multiplied by scale
        /// and truncated to int. Without one, the widths come from XmlFileOptions.QuoteDomain,
        /// using the font name and the name table built by the encoding step.
        /// </summary>
        private static void LoadWidths(ConfigSerializer font, PdfCosDictionary fontDictionary, double scale)
        {
            // RebuildGroup[2] holds the default width, here the descriptor's MissingWidth. This
            // requires RebuildGroup to exist already, and the whole array is replaced when there
            // is no Widths array.
            font.RebuildGroup[2] = (ushort)font.RegisterContext;
            PdfCosArray fontWidths = fontDictionary[PdfNames.Widths] as PdfCosArray;

            if (fontWidths != null)
            {
                int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar);
                int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar);
                // A negative FirstChar, a LastChar above 255 or a reversed range collapses to the
                // single code 0, so only Widths[0] is used. Example: FirstChar 32 with LastChar
                // 300 becomes 0..0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                int value = 0;
                font.ViewResource = new int[3 * (lastChar - firstChar + 1)];

                int length = lastChar - firstChar + 1;
                // When Widths is shorter than the range, only the available entries are written
                // and the remaining triples stay zero. Example: FirstChar 32, LastChar 34, Widths
                // [250 333] gives 32,32,250, 33,33,333, 0,0,0.
                if (length > fontWidths.Length)
                {
                    length = fontWidths.Length;
                }

                for (int a = 0; a < length; a++)
                {
                    value = (int)(fontWidths.GetElementAsNumber(a) * scale);
                    font.ViewResource[3 * a] = a + firstChar;
                    font.ViewResource[3 * a + 1] = a + firstChar;
                    font.ViewResource[3 * a + 2] = value;
                }

                // A font with a Widths array keeps the MissingWidth default set above, unlike the
                // fallback below.
                return;
            }

            // The default range covers codes 0 to 0xFFFF with width 1000, replacing the
            // MissingWidth value set above.
            font.RebuildGroup = new int[] { 0, 0xFFFF, 1000 }; // set defaults

            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            // A font with no BaseFont takes Helvetica's widths.
            if (fontName == "")
            {
                fontName = MagicWords.SubType_Helvetica;
            }

            font.ViewResource = XmlFileOptions.QuoteDomain(fontName, font.PublishActivity.FindCommand.UnregisterDatabase);
        }

        /// <summary>
        /// Builds a CIDFont from a descendant dictionary. It chooses the code reader
        /// (UncheckActivator) from the Encoding, loads the program through LoadFontDescriptor in
        /// CID mode, and reads CIDToGIDMap or, for a non-embedded font, picks an ExitAssembly CMap
        /// by ordering. It then parses DW, W and W2 into metric arrays. Returns null when there is
        /// no FontDescriptor or no glyph table.
        /// </summary>
        private static ConfigSerializer LoadCidFont(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            ConfigSerializer font = new ConfigSerializer();

            PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
                return null;

            string ordering = "";

            PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            if (cidSystemInfo != null)
            {
                string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry);
                string ord = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering);
                // Joins Registry and Ordering with a hyphen: "Adobe" and "Japan1" give
                // "Adobe-Japan1". The switch below compares this string with MagicWords constants.
                // Without CIDSystemInfo the string stays empty and no CMap is chosen.
                ordering = registry + "-" + ord;
            }

            PdfCosName encodingName = encoding as PdfCosName;

            // Identity-H and Identity-V map codes straight to CIDs, horizontally and vertically.
            // Any other predefined CMap name is resolved through ViewHelper.PrintTreeNode.
            if (encodingName != null)
            {
                if (encodingName.Value == PdfNames.Identity_H)
                {
                    font.UncheckActivator = ViewHelper.SortResource(true, 2);
                }
                else if (encodingName.Value == PdfNames.Identity_V)
                {
                    font.UncheckActivator = ViewHelper.SortResource(false, 2);
                }
                else
                {
                    font.UncheckActivator = ViewHelper.PrintTreeNode(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // An embedded CMap stream is first matched on its CMapName, and two UCS2 names get
                // fixed readers. Any other stream is parsed from its own contents by CleanMethod.
                PdfCosName embeddedCMapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;

                if (embeddedCMapName != null)
                {
                    if (embeddedCMapName.Value == "UniJIS-UCS2-H")
                    {
                        font.UncheckActivator = ViewHelper.PrintTreeNode(MenuItemOptions.ShowDomain(954));
                    }
                    else if (embeddedCMapName.Value == "UniGB-UCS2-H")
                    {
                        font.UncheckActivator = ViewHelper.SortResource(true, 2);
                    }
                }
                if (font.UncheckActivator == null)
                {
                    font.UncheckActivator = ViewHelper.CleanMethod(encoding as PdfCosStream);
                }
            }

            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            // With isCidFont set to true, the standard-font path and the Helvetica fallback are
            // both skipped, so a failed load shows up as a null table below.
            LoadFontDescriptor(font, fontDescriptor, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, fontSubstitution);

            PathSite table = font.PublishActivity.FindCommand;

            if (table == null)
                return null;

            ProjectEventArgs ode = table.DeleteServer;
            // CIDToGIDMap is a stream of big-endian 16-bit glyph ids indexed by CID; bytes 00 05
            // at offset 2 map CID 1 to glyph 5. Integer division ignores an odd trailing byte.
            PdfCosStream cidToGid = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

            if (cidToGid != null)
            {
                Stream st = cidToGid.DecodedStream;
                font.EditTeltanex = new ushort[st.Length / 2];

                for (int i = 0; i < font.EditTeltanex.Length; i++)
                {
                    font.EditTeltanex[i] = (ushort)((st.ReadByte() << 8) + st.ReadByte());
                }
            }
            else if (!font.ReducePackage)
            {
                table.PrintAddin();

                switch (ordering)
                {
                    case MagicWords.Cmap_Identity:
                        font.ExitAssembly = ViewHelper.PrintTreeNode(MagicWords.Cmap_UCS);
                        break;
                    case MagicWords.Cmap_Adobe_Japan_1:
                        font.ExitAssembly = ViewHelper.PrintTreeNode(MagicWords.Cmap_SJIS);
                        break;
                    case MagicWords.Cmap_Adobe_GB1:
                        font.ExitAssembly = ViewHelper.PrintTreeNode(MagicWords.Cmap_GBK_EUC);
                        break;
                    case MagicWords.Cmap_Adobe_CNS1:
                        font.ExitAssembly = ViewHelper.PrintTreeNode(MagicWords.CMAP_CNS_EUC);
                        break;
                    case MagicWords.Cmap_Adobe_Korea1:
                        font.ExitAssembly = ViewHelper.PrintTreeNode(MagicWords.CMAP_KSCms_UHC_EUC);
                        break;
                }
            }

            // DisposeActivity takes the reader's FindCommand, so UncheckActivator must have been
            // set by one of the Encoding branches above.
            font.DisposeActivity = font.UncheckActivator.FindCommand;

            // For glyph tables whose DeleteServer is 0 or activeTimer, the map is read again with
            // PdfNumberReader.ReadUShort, and the result replaces the array built above.
            if (ode == 0 || ode == ProjectEventArgs.activeTimer)
            {
                PdfCosStream cidToGidStream = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (cidToGidStream != null)
                {
                    byte[] buffer16 = new byte[16 * 4];
                    Stream ms = cidToGidStream.DecodedStream;
                    font.EditTeltanex = new ushort[ms.Length / 2];

                    for (int i = 0; i < font.EditTeltanex.Length; i++)
                    {
                        font.EditTeltanex[i] = PdfNumberReader.ReadUShort(ms, buffer16);
                    }
                }
            }

            // DW defaults to 1000 and becomes the catch-all triple for CIDs 0 to 0xFFFF. It is
            // cast to ushort, so a value outside 0–65535 wraps.
            ushort dw = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);
            font.RebuildGroup = new int[] { 0, 0xFFFF, dw };

            PdfCosArray w = fontDictionary[PdfNames.W] as PdfCosArray;

            // W has two forms: "c [w1 w2 ...]" gives consecutive CIDs starting at c, and "cfirst
            // clast w" gives one width for a whole range. Both become (first, last, width) triples
            // in a list kept sorted by first CID. Example: [1 [500 600] 10 20 700] gives 1,1,500,
            // 2,2,600, 10,20,700, then 0,0,0 is placed in front.
            if (w != null)
            {
                int top = 0, status = 0, gid = 0;
                int limit = 0;
                PdfCosArray array = null;
                PdfCosObject item = null;

                List<int> widths = new List<int>();
                int nx = 0;

                limit = w.Length;

                for (int a = 0; a < limit; a++)
                {
                    // The leading number is truncated to 16 bits, and a lone trailing number with
                    // nothing after it ends parsing.
                    status = (ushort)w.GetElementAsNumber(a);

                    if (a + 1 >= limit)
                        break;

                    item = w[a + 1];

                    array = item as PdfCosArray;

                    nx = widths.Count;

                    // Scans the triples from the end to find where this start CID belongs, so
                    // groups given out of order still end up ascending. Example: [10 [500] 1
                    // [600]] places 1,1,600 before 10,10,500.
                    for (int f = widths.Count - 3; f >= 0; f -= 3)
                    {
                        if (status >= widths[f])
                            break;

                        nx = f;
                    }

                    if (array != null)
                    {
                        int n = array.Length;

                        for (int h = 0; h < n; h += 1)
                        {
                            top = (int)array.GetElementAsNumber(h);
                            // nx advances with every insert, so each group's triples stay
                            // consecutive and in order.
                            widths.Insert(nx++, (int)(ushort)(status + h));
                            widths.Insert(nx++, (int)(ushort)(status + h));
                            widths.Insert(nx++, top);
                        }

                        // Together with the loop's increment, this moves past the start CID and
                        // its array.
                        a += 1;
                    }
                    else
                    {
                        // A range entry needs three elements, and an incomplete one at the end is
                        // dropped.
                        if (a + 2 >= limit)
                            break;

                        gid = (int)w.GetElementAsNumber(a + 1);
                        top = (int)w.GetElementAsNumber(a + 2);

                        widths.Insert(nx++, status);
                        widths.Insert(nx++, gid);
                        widths.Insert(nx++, top);

                        // Together with the loop's increment, this moves past all three range
                        // elements.
                        a += 2;
                    }
                }

                if (widths.Count > 0)
                {
                    // A 0,0,0 triple is put in front whenever the first start CID is not 0.
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[3]);
                    }
                }

                font.ViewResource = widths.ToArray();
            }

            PdfCosArray w2 = fontDictionary[PdfNames.W2] as PdfCosArray;

            // W2 holds vertical metrics in groups of five: first CID, last CID, vertical advance,
            // and the x and y of the position vector. The array form reads three values per CID,
            // so [5 [-1000 500 880]] gives 5,5,-1000,500,880. The range form is stored as read,
            // and sorting and the zero lead group follow the W rules.
            if (w2 != null)
            {
                int top = 0, status = 0, gid = 0;
                int limit = 0, parent = 0, base2 = 0;
                PdfCosArray array = null;
                PdfCosObject item = null;

                List<int> widths = new List<int>();
                int nx = 0;

                limit = w2.Length;

                for (int a = 0; a < limit; a++)
                {
                    status = (ushort)w2.GetElementAsNumber(a);

                    if (a + 1 >= limit)
                        break;

                    item = w2[a + 1];

                    array = item as PdfCosArray;

                    nx = widths.Count;

                    for (int f = widths.Count - 5; f >= 0; f -= 5)
                    {
                        if (status >= widths[f])
                            break;

                        nx = f;
                    }

                    if (array != null)
                    {
                        // Integer division drops one or two trailing values that don't form a
                        // complete group of three.
                        int n = array.Length / 3;

                        for (int h = 0; h < n; h += 1)
                        {
                            top = (int)array.GetElementAsNumber(3 * h);
                            parent = (int)array.GetElementAsNumber(3 * h + 1);
                            base2 = (int)array.GetElementAsNumber(3 * h + 2);

                            widths.Insert(nx++, (int)(ushort)(status + h));
                            widths.Insert(nx++, (int)(ushort)(status + h));
                            widths.Insert(nx++, top);
                            widths.Insert(nx++, parent);
                            widths.Insert(nx++, base2);
                        }

                        a += 1;
                    }
                    else
                    {
                        // A range entry needs five elements, and an incomplete one at the end is
                        // dropped.
                        if (a + 4 >= limit)
                            break;

                        gid = (int)w2.GetElementAsNumber(a + 1);
                        top = (int)w2.GetElementAsNumber(a + 2);
                        parent = (int)w2.GetElementAsNumber(a + 3);
                        base2 = (int)w2.GetElementAsNumber(a + 4);

                        widths.Insert(nx++, status);
                        widths.Insert(nx++, gid);
                        widths.Insert(nx++, top);
                        widths.Insert(nx++, parent);
                        widths.Insert(nx++, base2);

                        a += 4;
                    }
                }

                if (widths.Count > 0)
                {
                    if (widths[0] != 0)
                    {
                        widths.InsertRange(0, new int[5]);
                    }
                }

                font.ShowNetwork = widths.ToArray();
            }

            return font;
        }

        /// <summary>
        /// Builds a Type3 font around the glyph program loaded from MagicWords.File_Notdef, used as
        /// a ResourceStack. That object receives the FontMatrix, the FontBBox mapped through the
        /// matrix and the CharProcs procedures. The font also gets the simple-font encoding and
        /// widths scaled by the matrix.
        /// </summary>
        internal static ConfigSerializer FindCommand(PdfCosDictionary fontDictionary)
        {
            string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

            ConfigSerializer type3Font = new ConfigSerializer();

            type3Font.PublishActivity = DatabaseLoader.SplitXmlFile(null, MagicWords.File_Notdef, "", 0, false, false, false);

            ResourceStack notdef = type3Font.PublishActivity.FindCommand as ResourceStack;

            PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (fontMatrix != null)
            {
                // The matrix is taken only when it has exactly 6 entries, and the box only with
                // exactly 4; otherwise the values already on notdef stay in use.
                if (fontMatrix.Length == 6)
                {
                    double[] elements = OptionsQueue.ShowDomain(fontMatrix);
                    notdef.CloseLine = new PdfMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
                }
            }

            PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (fontBBox != null)
            {
                if (fontBBox.Length == 4)
                {
                    notdef.ExtractDatabase = OptionsQueue.ShowDomain(fontBBox);
                }
            }

            // Runs even when the dictionary supplies no box or matrix, so it relies on notdef
            // already holding both. The stored box is replaced by the rectangle transformed
            // through the matrix.
            notdef.ExtractDatabase = notdef.CloseLine.TransformRectangle(notdef.ExtractDatabase[0], notdef.ExtractDatabase[1], notdef.ExtractDatabase[2], notdef.ExtractDatabase[3]);

            BuildSimpleFontEncoding(type3Font, fontDictionary);

            // Type3 widths are in glyph space, so they are scaled by the matrix's M11 times 1000.
            // M11 of 0.001 gives scale 1 and leaves widths as written; M11 of 0.01 turns a width
            // of 50 into 500.
            LoadWidths(type3Font, fontDictionary, notdef.CloseLine.M11 * 1000); // apply matrix to widths

            PdfCosDictionary glyphs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            // Without CharProcs, the font takes no glyph procedures from the dictionary.
            if (glyphs != null)
            {
                notdef.ToggleDisk(glyphs);
            }

            return type3Font;
        }

        #endregion
    }
}
