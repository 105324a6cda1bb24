/*
 * Builds BuilderTable font records for the renderer from PDF font dictionaries. ResolveMemory
 * handles fonts keyed by single-byte codes. DisposeSymbol handles composite fonts through their
 * first descendant, and UnregisterOptions handles fonts whose glyphs come from a CharProcs
 * dictionary. Each path first fills ProcessControl with a loaded program, through
 * LoadFontDescriptor, LoadStandardFont or CleanFile. LoadEncoding then builds the 256-entry
 * code-to-glyph table, and LoadWidths or the CID W/W2 parser fills the width ranges. Substitute
 * programs are shared through the PdfFontSubstitution's SelectTeltanex cache, so one substitution
 * object carries state across calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Holds only static loaders. ResolveMemory and DisposeSymbol return null when a required entry
    /// or the font program is missing; UnregisterOptions always returns a new table.
    /// </summary>
    internal class ReferenceLoader
    {
        /// <summary>
        /// Gets the program from the FontDescriptor when there is one, otherwise from the
        /// standard-font loader by BaseFont. Returns null when no program object was loaded;
        /// otherwise it fills the encoding and then the widths.
        /// </summary>
        internal static BuilderTable ResolveMemory(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {

			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// True whenever Encoding is not a dictionary, including when it is a name or absent.
			// It is only passed to LoadStandardFont, so it matters only for fonts without a
			// descriptor.
			bool builtInEncoding = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;
 
			BuilderTable fontTable = new BuilderTable();
			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				LoadFontDescriptor(fontTable, fontDescriptor, baseFont, subtype, false, fontSubstitution);
			}
			else
			{
				// With no descriptor and a BaseFont equal to the HideMenu(37511) name, the
				// built-in encoding flag is forced on even when an Encoding dictionary exists.
				if (baseFont == BuilderSettings.HideMenu(37511))
				{
					builtInEncoding = true;
				}
				 
				LoadStandardFont(fontTable, baseFont, false, builtInEncoding);
			}
                           
            // UnregisterOptions is the loaded program object; LoadEncoding and LoadWidths both
            // dereference it, so the record is dropped here instead.
            if (fontTable.ProcessControl.UnregisterOptions == null)
            {
                return null;
            }

            // Order matters: when Widths is absent, LoadWidths reads the glyph names that
            // LoadEncoding stores in UnregisterOptions.ViewToolbar.
            LoadEncoding(fontTable, fontDictionary);
            LoadWidths(fontTable, fontDictionary);
            
            return fontTable;
        }


		/// <summary>
		/// Uses only the first DescendantFonts entry, and accepts it only when its Subtype equals
		/// the HideMenu(41918) or HideMenu(41945) name; any other shape returns null.
		/// </summary>
		internal static BuilderTable DisposeSymbol(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts == null || descendantFonts.Length == 0)
            {
                return null;
            }

            PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;

            if (descendantFont == null)
            {
                return null;
            }

            string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");

            if (!(subtype == BuilderSettings.HideMenu(41918)) && !(subtype == BuilderSettings.HideMenu(41945)))
            {
                return null;
            }

            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string descendantBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            
			// When the names differ, the parent BaseFont is written into the descendant dictionary
			// itself. The change stays in the document object, and LoadCidFont, which reads
			// BaseFont from the descendant, uses the parent's name for substitution lookups.
			if (baseFont != descendantBaseFont)
            {
                descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }
            
            return LoadCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
        }


        /// <summary>
        /// Copies descriptor metrics, then tries program sources in order: mapping key
        /// HideMenu(41972), key BaseFont + HideMenu(42025), the embedded font file, key BaseFont,
        /// key HideMenu(42062), the standard loader (non-CID only), and the system loader. Each
        /// step ends the search once it applies.
        /// </summary>
        private static void LoadFontDescriptor(BuilderTable fontTable, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
        {
			string fontName = baseFont;

			// An empty BaseFont falls back to the descriptor's FontName for loading. The
			// substitution keys below still use baseFont, so an empty BaseFont makes the second
			// key the suffix alone.
			if (fontName == "")
			{
				fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

            // Missing entries default to 0. Flag value 4 is read later by LoadEncoding as the
            // symbolic bit, and LoadStandardFont may overwrite these flags with the program's own.
            fontTable.SortActivator = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
            fontTable.UpdateStore = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
            fontTable.UncheckControl = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
            fontTable.IncreaseBitmap = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
            fontTable.GenerateTeltanex = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
            fontTable.RebuildActivity = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
            fontTable.SaveActivator = (double)fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            var fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
            var fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			var fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
            // When several font file entries exist, FontFile wins over FontFile2, which wins over
            // FontFile3. RemoveCondition starts as whether one was found, and the step that
            // finally loads the program overwrites it.
            var fontProgram = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
            fontTable.RemoveCondition = fontProgram != null;

            bool resolved = false;

            if (fontSubstitution != null)
            {
				// This mapping runs before the embedded stream is considered, so when present it
				// replaces every font, embedded or not.
				if (fontSubstitution.Mappings.ContainsKey(BuilderSettings.HideMenu(41972)))
				{
					// A substitute is loaded once and cached in SelectTeltanex. Later fonts share
					// its ProcessControl but keep their own descriptor metrics.
					if (!fontSubstitution.SelectTeltanex.ContainsKey(BuilderSettings.HideMenu(41972)))
					{
						LoadFontProgram(fontTable, fontName, subtype, fontSubstitution.Mappings[BuilderSettings.HideMenu(41972)], false, isCidFont);
						fontSubstitution.SelectTeltanex[BuilderSettings.HideMenu(41972)] = fontTable;
					}
					// The table that loaded the substitute is itself the cache entry. Clearing
					// RemoveCondition means substitutes are never treated as embedded by
					// LoadEncoding, even for that first table.
					fontTable.ProcessControl = fontSubstitution.SelectTeltanex[BuilderSettings.HideMenu(41972)].ProcessControl;
					fontTable.RemoveCondition = false;
					resolved = true;
				}
            }


            if (!resolved && fontSubstitution != null)
			{
				// A per-font override keyed by BaseFont plus the HideMenu(42025) suffix. It also
				// takes priority over an embedded program and is cached under the same composite
				// key.
				if (fontSubstitution.Mappings.ContainsKey(baseFont + BuilderSettings.HideMenu(42025)))
				{
					if (!fontSubstitution.SelectTeltanex.ContainsKey(baseFont + BuilderSettings.HideMenu(42025)))
					{
						LoadFontProgram(fontTable, fontName, subtype, fontSubstitution.Mappings[baseFont + BuilderSettings.HideMenu(42025)], false, isCidFont);
						fontSubstitution.SelectTeltanex[baseFont + BuilderSettings.HideMenu(42025)] = fontTable;
					}
					fontTable.ProcessControl = fontSubstitution.SelectTeltanex[baseFont + BuilderSettings.HideMenu(42025)].ProcessControl;
					fontTable.RemoveCondition = false;
					resolved = true;
				}
            }


            // Reached only when neither priority mapping matched. An embedded program is used as
            // is, and the remaining mappings apply only to fonts that embed nothing.
            if (!resolved)
            {
                if (fontProgram != null)
                {
                    // The five-argument overload takes the stream's Subtype, decodes it and marks
                    // the table as embedded.
                    LoadFontProgram(fontTable, fontName, subtype, fontProgram, isCidFont);
                }
                else
                {

				    if (fontSubstitution != null)
                    {
					    // A mapping keyed by the bare BaseFont replaces only non-embedded fonts,
					    // unlike the two earlier keys.
					    if (fontSubstitution.Mappings.ContainsKey(baseFont))
					    {
						    if (!fontSubstitution.SelectTeltanex.ContainsKey(baseFont))
						    {
							    LoadFontProgram(fontTable, fontName, subtype, fontSubstitution.Mappings[baseFont], false, isCidFont);
							    fontSubstitution.SelectTeltanex[baseFont] = fontTable;
						    }
						    fontTable.ProcessControl = fontSubstitution.SelectTeltanex[baseFont].ProcessControl;
						    fontTable.RemoveCondition = false;
						    resolved = true;
					    }
				    }

                    if (!resolved && fontSubstitution != null)
				    {
					    // The HideMenu(42062) mapping catches any non-embedded font that no
					    // name-based mapping matched.
					    if (fontSubstitution.Mappings.ContainsKey(BuilderSettings.HideMenu(42062)))
					    {
						    if (!fontSubstitution.SelectTeltanex.ContainsKey(BuilderSettings.HideMenu(42062)))
						    {
							    LoadFontProgram(fontTable, fontName, subtype, fontSubstitution.Mappings[BuilderSettings.HideMenu(42062)], false, isCidFont);
							    fontSubstitution.SelectTeltanex[BuilderSettings.HideMenu(42062)] = fontTable;
						    }
						    fontTable.ProcessControl = fontSubstitution.SelectTeltanex[BuilderSettings.HideMenu(42062)].ProcessControl;
						    fontTable.RemoveCondition = false;
						    resolved = true;
					    }
				    }


				    // CID descendants skip this step. Other fonts use the standard loader when
				    // ProjectDictionary.UpdateImage accepts fontName, except a Subtype equal to
				    // HideMenu(3206), which falls through to the system loader.
				    if (!resolved && !isCidFont)
                    {
                        if (ProjectDictionary.UpdateImage(fontName))
                        {
						    if (subtype != BuilderSettings.HideMenu(3206))
						    {
							    LoadStandardFont(fontTable, baseFont, true, false);
							    resolved = true;
                            }
                        }
                    }


				    if (!resolved)
				    {
					    // Last source for non-embedded fonts; the system loader receives the
					    // Subtype and the CID flag.
					    LoadSystemFont(fontTable, baseFont, subtype, true, isCidFont);
				    }
                }
            }


            // A non-CID font still without a program gets the standard program named
            // HideMenu(42079). CID fonts are left as they are, and LoadCidFont checks their
            // program afterwards.
            if (fontTable.ProcessControl == null || fontTable.ProcessControl.UnregisterOptions == null)
            {
				if (!isCidFont)
                {
					LoadStandardFont(fontTable, BuilderSettings.HideMenu(42079), false, false);
                }
            }
        }

        /// <summary>
        /// Calls DatabaseContext.CleanFile with no stream and an empty subtype, forwarding
        /// builtInEncoding as the last argument; the table is marked as not embedded.
        /// </summary>
        private static void LoadStandardFont(BuilderTable fontTable, string fontName, bool standardFont, bool builtInEncoding)
        {
            fontTable.RemoveCondition = false;
            fontTable.ProcessControl = DatabaseContext.CleanFile(null, "", fontName, 0, true, false, builtInEncoding);

            // When a program was loaded, its flag value replaces the descriptor Flags, so the
            // symbolic test in LoadEncoding follows the standard program.
            if (fontTable.ProcessControl.UnregisterOptions != null)
            {
                fontTable.SortActivator = fontTable.ProcessControl.UnregisterOptions.LoadDialog;
            }
        }

        /// <summary>
        /// Uses the same loader as the standard path, but forwards the Subtype and CID flag and
        /// turns the last flag off; the result is never marked embedded.
        /// </summary>
        private static void LoadSystemFont(BuilderTable fontTable, string fontName, string subtype, bool systemFont, bool isCidFont)
        {
            fontTable.RemoveCondition = false;
            fontTable.ProcessControl = DatabaseContext.CleanFile(null, subtype, fontName, 0, true, isCidFont, false);
        }

        private static bool LoadFontProgram(BuilderTable fontTable, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
        {
            // The font file stream's own Subtype, when present, replaces the one passed in before
            // the decoded stream is loaded.
            subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);

            Stream fontStream = fontFile.DecodedStream;

            return LoadFontProgram(fontTable, fontName, subtype, fontStream, true, isCidFont);
        }

        private static bool LoadFontProgram(BuilderTable fontTable, string fontName, string subtype, Stream fontStream, bool embedded, bool isCidFont)
        {
            // Saves the position before CleanFile reads the stream and restores it afterwards, so
            // a stream taken from the substitution mappings can be read again by a later load.
            long position = fontStream.Position;
            fontTable.RemoveCondition = embedded;
            fontTable.ProcessControl = DatabaseContext.CleanFile(fontStream, subtype, fontName, 0, true, isCidFont, false);
            fontStream.Position = position;
            // Reports whether a program object came back; the callers in this class do not use the
            // result.
            return fontTable.ProcessControl != null;
        }

        /// <summary>
        /// Fills IncreaseNetwork with 256 glyph ids indexed by character code, and stores a
        /// matching name per code in the program's ViewToolbar. It chooses a cmap record, builds
        /// names from Encoding and seeds ids with CloseAddin(code). It then resolves ids by name or
        /// Unicode according to the font kind, and finally names codes that have an id but no name.
        /// </summary>
        private static void LoadEncoding(BuilderTable fontTable, PdfCosDictionary fontDictionary)
        {
            ActivityType fontProgram = fontTable.ProcessControl.UnregisterOptions;
            var index = 0;
            // Flag value 4 is the Symbolic bit of the PDF descriptor Flags; it is read after any
            // override made by LoadStandardFont.
            bool isSymbolic = (fontTable.SortActivator & 4) == 4;
            OtfEncodingRecordTable cmapTable = null;

            // The first cmap record is the default when the loop below finds no preferred one.
            if (fontProgram.ToggleDomain != null)
            {
                if (fontProgram.ToggleDomain.Length != 0)
                {
					index = 0;
					cmapTable = fontProgram.ToggleDomain[index];
                }
            }

            var fontKind = fontProgram.ClosePackage;
            int code;
            ushort[] glyphIds;
            string[] glyphNames;
            PdfCosName encodingName;
            string subtype;


            if (fontProgram.ToggleDomain != null)
            {

                // Later matching records replace earlier ones, so the last match in table order
                // wins. For kind versionToken, records with PlatformID 7 or platform/encoding
                // (3,1) are taken. For activeContainer, (1,0) and (3,1) are taken, and (3,0) only
                // for symbolic fonts.
                for (index = 0; index < fontProgram.ToggleDomain.Length; index++)
                {

                    OtfEncodingRecordTable record = fontProgram.ToggleDomain[index];

                    if (fontKind == FunctionSite.versionToken)
                    {

                        if (record.PlatformID == 7)
                        {

                            cmapTable = record;
                        }

                        else if (record.PlatformID == 3)
                        {

                            if (record.EncodingID == 1)
                            {

                                cmapTable = record;
                            }
                        }
                    }

                    else if (fontKind == FunctionSite.activeContainer)
                    {

                        if (record.PlatformID == 1)
                        {

                            if (record.EncodingID == 0)
                            {

                                cmapTable = record;
                                // This continue skips only the symbolic (3,0) test for this
                                // record; later records are still visited and may replace the
                                // choice.
                                continue;
                            }
                        }


                        if (record.PlatformID == 3)
                        {

                            if (record.EncodingID == 1)
                            {

                                cmapTable = record;
                                continue;
                            }
                        }


                        if (isSymbolic && record.PlatformID == 3)
                        {

                            if (record.EncodingID == 0)
                            {

                                cmapTable = record;
                            }
                        }
                    }
                }
            }



            if (cmapTable != null)
            {

                // The chosen record is stored as FormatToolbar; the platform-specific lookups
                // further down test its PlatformID and Encoding.
                fontProgram.FormatToolbar = cmapTable;
            }


            code = 0;
            // Both arrays are indexed by the single-byte code 0..255; names stay null for codes no
            // encoding step sets.
            glyphIds = new ushort[256];
            glyphNames = new string[256];
            encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

            if (encodingName != null)
            {

                // A named Encoding takes all 256 names from the table
                // DriveService.IncreasePartition returns for that name.
                glyphNames = DriveService.IncreasePartition(encodingName.Value);
            }
            else
            {

                PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

                if (encodingDictionary != null)
                {

                    PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;


                    // BaseEncoding sets the starting names. Without it, only non-embedded,
                    // non-symbolic fonts start from the HideMenu(37404) table; other fonts keep
                    // the all-null array, so only Differences names apply.
                    if (baseEncoding != null)
                    {
                        glyphNames = DriveService.IncreasePartition(baseEncoding.Value);
                    }
                    else if (!fontTable.RemoveCondition && !isSymbolic)
                    {
                        glyphNames = DriveService.IncreasePartition(BuilderSettings.HideMenu(37404));
                    }


                    PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

                    if (differences != null)
                    {
                        // A number sets the current code, and each following name fills that code
                        // and advances it. Example: [32 /a /b 65 /c] sets codes 32, 33 and 65, and
                        // names before any number start at code 0. The first character of each
                        // name value is dropped, one-character values are skipped without
                        // advancing, and out-of-range codes are ignored.
                        for (index = 0; index < differences.Length; index++)
                        {
                            PdfCosNumber number = differences[index] as PdfCosNumber;
                            if (number != null)
                            {
                                code = (int)number.Value;
                            }

                            PdfCosName name = differences[index] as PdfCosName;

                            if (name != null && code >= 0 && code < glyphNames.Length)
                            {
                                if (name.Value.Length > 1)
                                {
                                    glyphNames[code++] = name.Value.Substring(1);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no Encoding entry, an embedded program of kind versionToken supplies
                    // its own names from PackageEventArgs.ViewToolbar. A non-embedded,
                    // non-symbolic font gets the HideMenu(37404) table. Otherwise the program's
                    // PublishProcess may select the HideMenu(3271) or HideMenu(37511) table; if
                    // nothing matches, the names stay null.
                    if (fontTable.RemoveCondition && fontTable.ProcessControl.UnregisterOptions.ClosePackage == FunctionSite.versionToken)
                    {

                        glyphNames = (fontTable.ProcessControl.UnregisterOptions as PackageEventArgs).ViewToolbar;
                    }
                    else if (!fontTable.RemoveCondition && !isSymbolic)
                    {
                        glyphNames = DriveService.IncreasePartition(BuilderSettings.HideMenu(37404));

                    }
                    else if (fontTable.ProcessControl.UnregisterOptions.PublishProcess == BuilderSettings.HideMenu(42102))
                    {
                        glyphNames = DriveService.IncreasePartition(BuilderSettings.HideMenu(3271));
                    }
                    else if (fontTable.ProcessControl.UnregisterOptions.PublishProcess == BuilderSettings.HideMenu(42115))
                    {
                        glyphNames = DriveService.IncreasePartition(BuilderSettings.HideMenu(37511));
                    }
                }
            }


            fontProgram.ViewToolbar = glyphNames;




            // Every code starts with CloseAddin(code). The kind-specific passes below overwrite
            // only codes that have a name, so unnamed codes keep this value.
            for (index = 0; index < 256; index++)
            {

                glyphIds[index] = (ushort)fontProgram.CloseAddin(index);
            }



            // The dictionary Subtype can override the program's kind. HideMenu(3176) and
            // HideMenu(3189) default to versionToken, take ActionStream.CloneLine for an
            // ActionStream, and become activeContainer for a DriveToken, which is checked last.
            // HideMenu(3206) maps ProjectDictionary and ConfigList programs to versionToken, and
            // the two CID subtypes set the kind directly.
            subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

            if (subtype == BuilderSettings.HideMenu(3176))
            {

                fontKind = FunctionSite.versionToken;

                if (fontProgram is ActionStream)
                {
                    fontKind = (fontProgram as ActionStream).CloneLine;
                }
                if (fontProgram is DriveToken)
                {
                    fontKind = FunctionSite.activeContainer;
                }

            }
            else if (subtype == BuilderSettings.HideMenu(3189))
            {
                fontKind = FunctionSite.versionToken;

                if (fontProgram is ActionStream)
                {
                    fontKind = (fontProgram as ActionStream).CloneLine;
                }
                if (fontProgram is DriveToken)
                {
                    fontKind = FunctionSite.activeContainer;
                }
            }
            else if (subtype == BuilderSettings.HideMenu(3206))
            {

                if (fontProgram is ProjectDictionary || fontProgram is ConfigList)
                {

                    fontKind = FunctionSite.versionToken;

                }
                else if (fontProgram is ActionStream)
                {
                    fontKind = (fontProgram as ActionStream).CloneLine;
                }
                else
                {
                    fontKind = FunctionSite.activeContainer;
                }
            }
            else if (subtype == BuilderSettings.HideMenu(41918))
            {

                fontKind = FunctionSite.versionToken;
            }
            else if (subtype == BuilderSettings.HideMenu(41945))
            {
                fontKind = FunctionSite.activeContainer;
            }


            // Kind versionToken resolves every named code by name through ReplaceResource.
            if (fontKind == FunctionSite.versionToken)
            {

                for (index = 0; index < 256; index++)
                {

                    if (glyphNames[index] != null)
                    {

                        glyphIds[index] = (ushort)fontProgram.ReplaceResource(glyphNames[index]);
                    }
                }

            }
            else if (fontKind == FunctionSite.activeContainer)
            {

                // For a non-symbolic font with a PlatformID 3 cmap, each name goes through the
                // Adobe Glyph List to a Unicode value and then to CloseAddin. A name not in the
                // list yields id 0 rather than keeping the seeded value.
                if (!isSymbolic && fontProgram.FormatToolbar != null && fontProgram.FormatToolbar.PlatformID == 3)
                {
                    for (index = 0; index < 256; index++)
                    {

                        if (glyphNames[index] != null)
                        {
                            int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);
                            if (unicode == 0)
                            {
                                glyphIds[index] = 0;
                            }
                            else
                            {
                                glyphIds[index] = (ushort)fontProgram.CloseAddin(unicode);
                            }
                        }
                    }
                }

                else if (!isSymbolic && fontProgram.FormatToolbar != null && fontProgram.FormatToolbar.PlatformID == 1)
                {

                    // With a PlatformID 1 cmap, the name's index in DriveService.activeWrapper is
                    // the lookup code. A name that is not found (-1) or sits at index 0 falls back
                    // to ReplaceResource; for example, a name at index 65 gives CloseAddin(65).
                    for (index = 0; index < 256; index++)
                    {

                        if (glyphNames[index] != null)
                        {
                            code = Array.IndexOf(DriveService.activeWrapper, glyphNames[index]);
                            if (code <= 0)
                            {

                                glyphIds[index] = (ushort)fontProgram.ReplaceResource(glyphNames[index]);

                            }
                            else
                            {

                                glyphIds[index] = (ushort)fontProgram.CloseAddin(code);
                            }
                        }
                    }
                }
                else if (fontProgram.FormatToolbar == null || fontProgram.FormatToolbar.Encoding != PdfFontEncoding.activeContainer)
                {

                    for (index = 0; index < 256; index++)
                    {

                        if (glyphNames[index] != null)
                        {

                            glyphIds[index] = (ushort)fontProgram.ReplaceResource(glyphNames[index]);

                            if (glyphIds[index] == 0)
                            {
                                glyphIds[index] = (ushort)fontProgram.CloseAddin(index);
                            }
                        }
                    }
                }
            }


            // Codes that resolved to a nonzero id but have no name get one, from the program's
            // ViewToolbar entry or else from DriveService.colorHandle. LoadWidths passes these
            // names to ProjectDictionary.SearchIcon when Widths is absent.
            for (index = 0; index < 256; index++)
            {

                if (glyphIds[index] != 0 && glyphNames[index] == null)
                {

                    if (fontProgram.ViewToolbar != null && fontProgram.ViewToolbar[index] != null)
                    {
                        glyphNames[index] = fontProgram.ViewToolbar[index];
                    }
                    else
                    {
                        glyphNames[index] = DriveService.colorHandle[index];
                    }
                }
            }

            fontProgram.ViewToolbar = glyphNames;
            fontTable.IncreaseNetwork = glyphIds;
            // Every font gets FindComponent from ShowReference(true, 1); only a named Encoding
            // also records its name there as BatchBuildOutline.
            fontTable.FindComponent = CommandInvoker.ShowReference(true, 1);

            if (encodingName != null)
            {
                fontTable.FindComponent.BatchBuildOutline = encodingName.Value;
            }
        }
		

		private static void LoadWidths(BuilderTable fontTable, PdfCosDictionary fontDictionary)
        {
            // Ordinary fonts use their Widths values unscaled.
            LoadWidths(fontTable, fontDictionary, 1d);
        }


        /// <summary>
        /// Fills ConnectDevice with (first, last, width) triples, one per code from FirstChar to
        /// LastChar, with each width multiplied by scale and truncated to int. ShowControl[2] first
        /// receives MissingWidth cast to ushort.
        /// </summary>
        private static void LoadWidths(BuilderTable fontTable, PdfCosDictionary fontDictionary, double scale)
        {
            fontTable.ShowControl[2] = (ushort)fontTable.SaveActivator;

            PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
            int firstChar, lastChar, width, count, i;


            if (widths != null)
            {
                firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
                lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

                // An invalid range collapses to the single code 0, so only the first Widths value
                // is used, and for code 0.
                if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
                {
                    firstChar = lastChar = 0;
                }

                width = 0;


                // The array is sized for the whole range, but only as many triples as Widths has
                // values are filled; the rest stay zero. Example: FirstChar 32, LastChar 34 and
                // Widths [250 333 408] give 32,32,250, 33,33,333, 34,34,408.
                fontTable.ConnectDevice = new int[3 * (lastChar - firstChar + 1)];
                count = lastChar - firstChar + 1;
                if (count > widths.Length)
                {
                    count = widths.Length;
                }

                for (i = 0; i < count; i++)
                {
                    width = (int)(widths.GetElementAsNumber(i) * scale);

                    fontTable.ConnectDevice[3 * i] = i + firstChar;
                    fontTable.ConnectDevice[3 * i + 1] = i + firstChar;
                    fontTable.ConnectDevice[3 * i + 2] = width;
                }
            }
            else
            {
                // Without Widths, the default range 0..65535 with width 1000 replaces the
                // MissingWidth value set above. Per-code widths come from
                // ProjectDictionary.SearchIcon, using BaseFont (HideMenu(3142) when empty) and the
                // names LoadEncoding stored.
                fontTable.ShowControl = new int[] { 0, 65535, 1000 };
                string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
                if (baseFont == "")
                {
                    baseFont = BuilderSettings.HideMenu(3142);
                }

                fontTable.ConnectDevice = ProjectDictionary.SearchIcon(baseFont, fontTable.ProcessControl.UnregisterOptions.ViewToolbar);
            }
        }



        /// <summary>
        /// Sets the code mapping from Encoding into FindComponent and loads the program through
        /// LoadFontDescriptor with the CID flag. It then reads CIDToGIDMap or picks a collection
        /// mapping, and parses W and W2. Returns null when the descriptor or the program object is
        /// missing.
        /// </summary>
        private static BuilderTable LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
        {
            BuilderTable fontTable = new BuilderTable();
            PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fontDescriptor == null)
            {
                return null;
            }

            string collection = "";
            PdfCosDictionary systemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
            if (systemInfo != null)
            {
                string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
                string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

                // Registry and Ordering are joined with the HideMenu(37401) separator. The key
                // stays empty without CIDSystemInfo and then matches none of the collection names
                // below.
                collection = registry + BuilderSettings.HideMenu(37401) + ordering;
            }

            PdfCosName encodingName = encoding as PdfCosName;
            if (encodingName != null)
            {
                // Two specific names map to ShowReference with true or false and 2; any other name
                // is passed to CommandInvoker.GenerateTeltanex.
                if (encodingName.Value == BuilderSettings.HideMenu(42140))
                {
                    fontTable.FindComponent = CommandInvoker.ShowReference(true, 2);
                }
                else if (encodingName.Value == BuilderSettings.HideMenu(42163))
                {
                    fontTable.FindComponent = CommandInvoker.ShowReference(false, 2);
                }
                else
                {
                    fontTable.FindComponent = CommandInvoker.GenerateTeltanex(encodingName.Value);
                }
            }
            else if (encoding is PdfCosStream)
            {
                // An embedded CMap stream is first matched by its CMapName against two names; if
                // neither matches, the stream itself goes to CommandInvoker.SortActivator.
                PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
                if (cmapName != null)
                {
                    if (cmapName.Value == BuilderSettings.HideMenu(42186))
                    {
                        fontTable.FindComponent = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(759));
                    }
                    else if (cmapName.Value == BuilderSettings.HideMenu(42205))
                    {
                        fontTable.FindComponent = CommandInvoker.ShowReference(true, 2);
                    }
                }

                if (fontTable.FindComponent == null)
                {
                    fontTable.FindComponent = CommandInvoker.SortActivator(encoding as PdfCosStream);
                }
            }

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            // The CID flag keeps LoadFontDescriptor from trying the standard loader or its final
            // standard-font fallback.
            LoadFontDescriptor(fontTable, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);

            ActivityType fontProgram = fontTable.ProcessControl.UnregisterOptions;

            if (fontProgram == null)
            {
                return null;
            }

            FunctionSite fontKind = fontProgram.ClosePackage;



            PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

            // The map holds two bytes per CID, high byte first, so bytes 0x01 0x2C give glyph 300.
            // An odd trailing byte is dropped by the halving.
            if (cidToGidMap != null)
            {
                Stream mapStream = cidToGidMap.DecodedStream;
                fontTable.IncreaseNetwork = new ushort[mapStream.Length / 2];

                for (int i = 0; i < fontTable.IncreaseNetwork.Length; i++)
                {
                    fontTable.IncreaseNetwork[i] = (ushort)((mapStream.ReadByte() << 8) + mapStream.ReadByte());
                }
            }
            else if (!fontTable.RemoveCondition)
            {
                fontProgram.FindClient();

                if (collection == BuilderSettings.HideMenu(42226))
                {
                    fontTable.AddDisk = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(339));
                }
                else if (collection == BuilderSettings.HideMenu(42247))
                {
                    fontTable.AddDisk = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(372));
                }
                else if (collection == BuilderSettings.HideMenu(42266))
                {
                    fontTable.AddDisk = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(403));
                }
                else if (collection == BuilderSettings.HideMenu(42291))
                {
                    fontTable.AddDisk = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(440));
                }
                else if (collection == BuilderSettings.HideMenu(42316))
                {
                    fontTable.AddDisk = CommandInvoker.GenerateTeltanex(BuilderSettings.HideMenu(477));
                }
            }



            fontTable.FreeGroup = fontTable.FindComponent.UnregisterOptions;

            // For kinds activeContainer and activeWrapper, a present map is read again with
            // PdfNumberReader.ReadUShort into a new array that replaces the one above. Without a
            // map, a ProcessControl with RemoveActivity set raises NotSupportedException.
            if (fontKind == FunctionSite.activeContainer || fontKind == FunctionSite.activeWrapper)
            {

                PdfCosStream glyphMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

                if (glyphMap != null)
                {
                    byte[] buffer = new byte[64];
                    Stream glyphMapStream = glyphMap.DecodedStream;
                    fontTable.IncreaseNetwork = new ushort[glyphMapStream.Length / 2];
                    for (int i = 0; i < fontTable.IncreaseNetwork.Length; i++)
                    {
                        fontTable.IncreaseNetwork[i] = PdfNumberReader.ReadUShort(glyphMapStream, buffer);
                    }
                }
                else if (fontTable.ProcessControl.RemoveActivity)
                {
                    throw new NotSupportedException();
                }
            }

            // DW defaults to 1000 and is cast to ushort. ShowControl is the fallback range
            // covering CIDs 0..65535 at that width.
            ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
            fontTable.ShowControl = new int[] { 0, 65535, defaultWidth };

            PdfCosArray widths = cidFont[PdfNames.W] as PdfCosArray;

            // W becomes (first, last, width) triples kept in order of first CID. A CID followed by
            // an array gives one triple per element for consecutive CIDs, and three numbers give
            // one range triple. A range missing its width ends parsing.
            if (widths != null)
            {
                int firstCid, lastCid, width, count, i;
                PdfCosArray widthArray;
                List<int> entries = new List<int>();
                int insertPos = 0;
                int length = widths.Length;
                int position = 0;

                while (position + 1 < length)
                {
                    // The first CID is truncated to ushort before use.
                    firstCid = (ushort)widths.GetElementAsNumber(position);
                    widthArray = widths[position + 1] as PdfCosArray;
                    insertPos = entries.Count;

                    // Walks back over earlier triples while their first CID is greater, so new
                    // entries go before them, and equal first CIDs keep input order. Example:
                    // after 10 [500 600] the list is 10,10,500, 11,11,600; then 1 5 700 goes in
                    // front, giving 1,5,700, 10,10,500, 11,11,600.
                    for (int previousPos = entries.Count - 3; previousPos >= 0; previousPos -= 3)
                    {
                        if (firstCid >= entries[previousPos])
                        {
                            break;

                        }

                        insertPos = previousPos;
                    }

                    if (widthArray != null)
                    {
                        count = widthArray.Length;
                        for (i = 0; i < count; i++)
                        {
                            width = (int)widthArray.GetElementAsNumber(i);

                            entries.Insert(insertPos++, (ushort)(firstCid + i));
                            entries.Insert(insertPos++, (ushort)(firstCid + i));
                            entries.Insert(insertPos++, width);
                        }

                        position += 2;
                    }
                    else
                    {
                        if (position + 2 >= length)
                        {
                            break;
                        }

                        lastCid = (int)widths.GetElementAsNumber(position + 1);
                        width = (int)widths.GetElementAsNumber(position + 2);

                        entries.Insert(insertPos++, firstCid);
                        entries.Insert(insertPos++, lastCid);
                        entries.Insert(insertPos++, width);

                        position += 3;
                    }
                }

                // When the first triple does not start at CID 0, a zero triple is prepended, so a
                // non-empty array always begins with a record starting at 0. The example above
                // becomes 0,0,0, 1,5,700, and so on.
                if (entries.Count > 0 && entries[0] != 0)
                {
                    entries.InsertRange(0, new int[3]);
                }

                fontTable.ConnectDevice = entries.ToArray();
            }

            // W2 uses the same two forms with five-value records: first, last and three numbers
            // per CID. The array form reads groups of three and ignores a partial group, and a
            // range needs all five numbers or parsing ends.
            PdfCosArray w2 = cidFont[PdfNames.W2] as PdfCosArray;

            if (w2 != null)
            {
                int cid, lastCid, s1, s2, s3, count, i;
                PdfCosArray metricsArray;
                List<int> entries = new List<int>();
                int insertPos = 0;
                int length = w2.Length;
                int position = 0;

                while (position + 1 < length)
                {
                    cid = (ushort)w2.GetElementAsNumber(position);
                    metricsArray = w2[position + 1] as PdfCosArray;
                    insertPos = entries.Count;

                    for (int previousPos = entries.Count - 5; previousPos >= 0; previousPos -= 5)
                    {
                        if (cid >= entries[previousPos])
                        {
                            break;

                        }
                        insertPos = previousPos;
                    }

                    if (metricsArray != null)
                    {
                        count = metricsArray.Length / 3;
                        for (i = 0; i < count; i++)
                        {
                            s1 = (int)metricsArray.GetElementAsNumber(3 * i);
                            s2 = (int)metricsArray.GetElementAsNumber(3 * i + 1);
                            s3 = (int)metricsArray.GetElementAsNumber(3 * i + 2);

                            entries.Insert(insertPos++, (ushort)(cid + i));
                            entries.Insert(insertPos++, (ushort)(cid + i));
                            entries.Insert(insertPos++, s1);
                            entries.Insert(insertPos++, s2);
                            entries.Insert(insertPos++, s3);
                        }

                        position += 2;

                    }
                    else
                    {
                        if (position + 4 >= length)
                        {
                            break;
                        }

                        lastCid = (int)w2.GetElementAsNumber(position + 1);
                        s1 = (int)w2.GetElementAsNumber(position + 2);
                        s2 = (int)w2.GetElementAsNumber(position + 3);
                        s3 = (int)w2.GetElementAsNumber(position + 4);

                        entries.Insert(insertPos++, cid);
                        entries.Insert(insertPos++, lastCid);
                        entries.Insert(insertPos++, s1);
                        entries.Insert(insertPos++, s2);
                        entries.Insert(insertPos++, s3);

                        position += 5;
                    }
                }

                // Same leading zero-record rule as W, with five zeros; the result goes to
                // AttachPlugin.
                if (entries.Count > 0 && entries[0] != 0)
                {
                    entries.InsertRange(0, new int[5]);
                }

                fontTable.AttachPlugin = entries.ToArray();
            }

            return fontTable;
        }


        /// <summary>
        /// Gets the program object from CleanFile with the HideMenu(3225) subtype and no stream,
        /// and uses it as a DeploymentDesigner. That object receives the FontMatrix, the
        /// transformed FontBBox and the CharProcs dictionary, and encoding and widths are then
        /// loaded as for other fonts.
        /// </summary>
        internal static BuilderTable UnregisterOptions(PdfCosDictionary fontDictionary)
        {
            BuilderTable fontTable = new BuilderTable { ProcessControl = DatabaseContext.CleanFile(null, BuilderSettings.HideMenu(3225), "", 0, false, false, false) };

            DeploymentDesigner type3Font = fontTable.ProcessControl.UnregisterOptions as DeploymentDesigner;

            // matrix



            PdfCosArray matrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

            if (matrix != null)
            {
                // Only a six-element FontMatrix is applied; DatabaseToken.DisposeSymbol converts
                // the values, which go into PdfMatrix in array order.
                if (matrix.Length == 6)
                {
					double[] values = DatabaseToken.DisposeSymbol(matrix);
					type3Font.OrderDomain = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
                }
            }

            PdfCosArray bbox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

            if (bbox != null && bbox.Length == 4)
            {
                type3Font.AttachNode = DatabaseToken.DisposeSymbol(bbox);
            }

            // The box corners are mapped through the font matrix, so AttachNode is kept in the
            // matrix's output space rather than glyph space.
            type3Font.AttachNode = type3Font.OrderDomain.TransformRectangle(type3Font.AttachNode[0], type3Font.AttachNode[1], type3Font.AttachNode[2], type3Font.AttachNode[3]);

            LoadEncoding(fontTable, fontDictionary);

            // Glyph-space widths are scaled by M11 times 1000 onto the 1000-unit scale: with M11
            // 0.001 the scale is 1, and with M11 0.01 a width of 50 becomes 500.
            LoadWidths(fontTable, fontDictionary, type3Font.OrderDomain.M11 * 1000d);


            PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

            if (charProcs != null)
            {
                // The program object receives the CharProcs dictionary only when one is present.
                type3Font.UnregisterFunction(charProcs);
            }

            return fontTable;
        }

        public ReferenceLoader()
        {
        }

    }
}
