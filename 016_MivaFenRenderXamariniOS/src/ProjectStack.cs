/*
 * Turns PDF font dictionaries into ServerAttribute objects for rendering, covering simple fonts
 * (ShowClient), Type0 fonts with one CID descendant (QuoteComponent), and Type3 fonts
 * (DisableOutline). Each entry point builds the object in a fixed order: first descriptor metrics
 * and a font program, which can be embedded, a cached substitution, a standard font or a
 * substitute. Then comes a code-to-glyph table, then widths. LoadFontDescriptor is shared by the
 * simple and CID paths. When a PdfFontSubstitution is passed, its DisposeImage dictionary caches
 * loaded programs by key, so every later font that resolves to the same key shares the first one's
 * BuildDatabase.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Graphics;
using System.Collections.Generic;
using MivaFen.Services;


namespace MivaFen.Render.Xamarin.iOS
{
    internal class ProjectStack
    {
		/// <summary>
		/// Entry point for simple fonts; returns null when no font program could be loaded.
		/// BuildGlyphMap must run before ReadWidths, because ReadWidths' fallback for a missing
		/// Widths array reads the FormatSymbol names that BuildGlyphMap stores on the program.
		/// </summary>
		internal static ServerAttribute ShowClient(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// True whenever Encoding is missing or is a name rather than a dictionary. Only the
			// no-descriptor branch reads this value.
			bool symbolic = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;

			ServerAttribute font = new ServerAttribute();

			PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (descriptor != null)
			{
				LoadFontDescriptor(font, descriptor, baseFont, subtype, false, substitution);
			}
			else
			{
				// Without a descriptor the base font name alone picks a standard font. "Symbol" is
				// forced symbolic even when an Encoding dictionary is present.
				if (baseFont == "Symbol")
				{
					symbolic = true;
				}
				LoadStandardFont(font, baseFont, false, symbolic);
			}

			if (font.BuildDatabase.IncreasePlugin == null)
				return null;

			BuildGlyphMap(font, fontDictionary);

			ReadWidths(font, fontDictionary);

			return font;
		}

		/// <summary>
		/// Entry point for Type0 fonts. Only the first element of DescendantFonts is used, and only
		/// CIDFontType0 or CIDFontType2 subtypes are accepted; anything else returns null.
		/// </summary>
		internal static ServerAttribute QuoteComponent(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
        {
            PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
            if (descendantFonts == null)
                return null;

            if (descendantFonts.Length == 0)
                return null;

            PdfCosDictionary cidFont = descendantFonts[0] as PdfCosDictionary;
            if (cidFont == null)
                return null;

            string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
            if (subtype != "CIDFontType0" && subtype != "CIDFontType2")
                return null;

            
            PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
            PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
            //the font dict base font can have sub family name so we need to
            //get font name from descendant font dict and override the base font
            //so we can get right text information which is based on base font (for cid font)
            string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string cidBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
            if (baseFont != cidBaseFont)
            {
                // This writes into the descendant dictionary itself, so the parent's name stays on
                // that dictionary for any later reader of it as well.
                cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
            }

            return CreateCidFont(cidFont, encoding, toUnicode, substitution);
        }

		private static void LoadFontDescriptor(ServerAttribute font, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;

			if (fontName == "")
				fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// AttachDeployment holds the raw Flags integer; BuildGlyphMap later tests bit value 4,
			// the Symbolic flag, in it.
			font.AttachDeployment = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
			font.AddDevice = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
			font.OpenIcon = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
			font.ReduceReference = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
			font.ConnectEditor = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
			font.SelectStub = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
			font.InsertSolution = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);

			PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
			// FontFile wins over FontFile2, which wins over FontFile3. HideMenuItem ends up true
			// only when an embedded stream exists and no substitution branch below resets it.
			PdfCosStream fontStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
			font.HideMenuItem = (fontStream != null);

			// The "ForceBold" key is a literal mapping name in the substitution table, not a test
			// of the descriptor flags. When it is present it overrides even an embedded font
			// stream.
			if (substitution != null && substitution.Mappings.ContainsKey("ForceBold"))
			{
				if (!substitution.DisposeImage.ContainsKey("ForceBold"))
				{
					// The first font resolving to a key loads the program and becomes the cache
					// entry. Later fonts only copy its BuildDatabase, so their own metrics stay
					// separate while the parsed program is shared.
					LoadFontProgram(font, fontName, subtype, substitution.Mappings["ForceBold"], false, isCidFont);
					substitution.DisposeImage["ForceBold"] = font;
				}

				font.BuildDatabase = substitution.DisposeImage["ForceBold"].BuildDatabase;
				// Substituted programs count as not embedded, which changes how BuildGlyphMap
				// picks a default encoding.
				font.HideMenuItem = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + "@Bold"))
			{
				if (!substitution.DisposeImage.ContainsKey(baseFont + "@Bold"))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont + "@Bold"],  false, isCidFont);
					substitution.DisposeImage[baseFont + "@Bold"] = font;
				}

				font.BuildDatabase = substitution.DisposeImage[baseFont + "@Bold"].BuildDatabase;
				font.HideMenuItem = false;
			}
			else
			{
				if (fontStream != null)
				{
					LoadFontProgram(font, fontName, subtype, fontStream, isCidFont);
				}
				else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
				{
					if (!substitution.DisposeImage.ContainsKey(baseFont))
					{
						LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont],  false, isCidFont);
						substitution.DisposeImage[baseFont] = font;
					}

					font.BuildDatabase = substitution.DisposeImage[baseFont].BuildDatabase;
					font.HideMenuItem = false;
				}
				else if (substitution != null && substitution.Mappings.ContainsKey("Standard"))
				{
					if (!substitution.DisposeImage.ContainsKey("Standard"))
					{
						LoadFontProgram(font, fontName, subtype, substitution.Mappings["Standard"], false, isCidFont);
						substitution.DisposeImage["Standard"] = font;
					}

					font.BuildDatabase = substitution.DisposeImage["Standard"].BuildDatabase;
					font.HideMenuItem = false;
				}
				else if (!isCidFont && MenuTree.DeployAssistant(fontName))
				{
					if (subtype != "TrueType")
					{
						LoadStandardFont(font, baseFont, true, false);
					}
					else
					{
						LoadSubstituteFont(font, baseFont, subtype, true, isCidFont);
					}
				}
				else
				{
					LoadSubstituteFont(font, baseFont, subtype, true,  isCidFont);
				}
			}

			// Last resort for simple fonts only. A CID font left without a program makes
			// CreateCidFont return null.
			if (font.BuildDatabase == null || font.BuildDatabase.IncreasePlugin == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(font, "NotoSans-Regular", false, false);
				}
			}
		}

		/// <summary>
		/// Flags from the loaded program replace the descriptor's Flags, so the symbolic test in
		/// BuildGlyphMap follows the standard font, not the PDF.
		/// </summary>
		private static void LoadStandardFont(ServerAttribute font, string fontName, bool substitute, bool symbolic)
		{
			font.HideMenuItem = false;
			font.BuildDatabase = PackageTree.OpenAddin(null, "", fontName, 0, true, false, symbolic);

			if (font.BuildDatabase.IncreasePlugin != null)
				font.AttachDeployment = font.BuildDatabase.IncreasePlugin.RebuildTeltanex;
		}

		private static void LoadSubstituteFont(ServerAttribute font, string fontName, string subtype, bool substitute, bool isCidFont)
		{
			font.HideMenuItem = false;
			font.BuildDatabase = PackageTree.OpenAddin(null, subtype, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// A Subtype stored on the stream itself, as FontFile3 streams carry, takes precedence over
		/// the dictionary subtype. The data is always marked embedded.
		/// </summary>
		private static bool LoadFontProgram(ServerAttribute font, string fontName, string subtype, PdfCosStream fontStream, bool isCidFont)
		{
			subtype = ((PdfCosDictionary)fontStream).GetKeyValueAsString(PdfNames.Subtype, subtype);
			System.IO.Stream data = fontStream.DecodedStream;
			return LoadFontProgram(font, fontName, subtype, data, true,  isCidFont);
		}

		private static bool LoadFontProgram(ServerAttribute font, string fontName, string subtype, System.IO.Stream data, bool embedded, bool isCidFont)
		{
			// The position is saved here and restored after loading. This leaves the stream where
			// it started, so a substitution stream can be read again from the same place by a
			// later load.
			long position = data.Position;

			font.HideMenuItem = embedded;
			font.BuildDatabase = PackageTree.OpenAddin(data, subtype, fontName, 0, true, isCidFont, false);

			data.Position = position;
			return font.BuildDatabase != null;
		}

		/// <summary>
		/// Builds font.ToggleAspect, 256 glyph ids indexed by character code, and stores the
		/// matching glyph names on the program. A cmap subtable is picked first, then an encoding
		/// name array is built (named encoding, BaseEncoding plus Differences, or a default). After
		/// that, each code is resolved to a glyph by a strategy chosen from the font subtype and
		/// cmap platform. Codes that got a glyph but no name are named last.
		/// </summary>
		private static void BuildGlyphMap(ServerAttribute font, PdfCosDictionary fontDictionary)
		{
			ImageProvider fontFile = font.BuildDatabase.IncreasePlugin;
			int index;

			// Bit value 4 of the descriptor Flags is the PDF Symbolic flag.
			bool symbolic = ((font.AttachDeployment & 1 << 2) == 1 << 2);

			OtfEncodingRecordTable cmap = null;

			if (fontFile.FreeBookmark != null)
			{
				if (fontFile.FreeBookmark.Length > 0)
					cmap = fontFile.FreeBookmark[0];
			}

			ResourceList format = fontFile.PrintAction;

			if (fontFile.FreeBookmark != null)
			{
				index = 0;
				// The last matching record wins. With wrapperPosition and records in the order
				// (1,0),(3,1), cmap ends as the (3,1) Windows Unicode table; in the order
				// (3,1),(1,0) it ends as the (1,0) Macintosh Roman table.
				for (; index < fontFile.FreeBookmark.Length; index++)
				{
					OtfEncodingRecordTable record = fontFile.FreeBookmark[index];

					if (format == ResourceList.managerHeader)
					{
						if (record.PlatformID == 7)
						{
							cmap = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cmap = record;
						}
					}
					else if (format == ResourceList.wrapperPosition)
					{
						if (record.PlatformID == 1 && record.EncodingID == 0)
						{
							cmap = record;
						}
						else
						{
							if (record.PlatformID == 3)
							{
								if (record.EncodingID == 1)
								{
									cmap = record;
									// Skips the symbolic test for this record. A (3,0) Windows
									// Symbol table is only taken when Flags mark the font
									// symbolic.
									continue;
								}
							}

							if (symbolic)
							{
								if (record.PlatformID == 3)
								{
									if (record.EncodingID == 0)
									{
										cmap = record;
									}
								}
							}
						}
					}
				}
			}

			if (cmap != null)
			{
				fontFile.RemoveDrive = cmap;
			}

			int code = 0;
			ushort[] glyphs = new ushort[256];
			string[] names = new string[256];

			PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

			if (encodingName != null)
			{
				names = CommandTree.BuildBuilder(encodingName.Value);
			}
			else
			{
				PdfCosDictionary encoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encoding != null)
				{
					PdfCosName baseEncoding = encoding[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						names = CommandTree.BuildBuilder(baseEncoding.Value);
					}
					else if (!font.HideMenuItem && !symbolic)
					{
						names = CommandTree.BuildBuilder("StandardEncoding");
					}
					PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						// Numbers set the current code, and each following name fills that code
						// and advances it. For example, [32 a b 65 c] fills codes 32, 33 and 65.
						// Names are stored without their first character. A name of length 1 is
						// skipped without advancing the code, and codes outside 0..255 are
						// ignored.
						for (index = 0; index < differences.Length; index++)
						{
							PdfCosNumber number = differences[index] as PdfCosNumber;
							if (number != null)
							{
								code = (int)number.Value;
							}

							PdfCosName name = differences[index] as PdfCosName;
							if (name != null)
							{
								if (code >= 0 && code < names.Length)
								{
									if (name.Value.Length > 1)
									{
										names[code++] = name.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font of this format keeps the names from
					// its own program. A non-embedded, non-symbolic font gets StandardEncoding.
					// ZapfDingbats and Symbol programs get their own built-in tables.
					if (font.HideMenuItem && font.BuildDatabase.IncreasePlugin.PrintAction == ResourceList.managerHeader)
					{
						names = (font.BuildDatabase.IncreasePlugin as NodeQueue).FormatSymbol;
					}
					else if (!font.HideMenuItem && !symbolic)
					{
						names = CommandTree.BuildBuilder("StandardEncoding");
					}
					else if (font.BuildDatabase.IncreasePlugin.EditDeployment == "ZapfDingbats")
					{
						names = CommandTree.BuildBuilder("DingbatsEncoding");
					}
					else if (font.BuildDatabase.IncreasePlugin.EditDeployment == "Symbol")
					{
						names = CommandTree.BuildBuilder("Symbol");
					}
				}
			}

			fontFile.FormatSymbol = names;

			index = 0;
			// Default mapping: every code first goes through QuotePath with the code itself. The
			// branches below override entries that have a name.
			for (; index < 256; index++)
			{
				glyphs[index] = (ushort)fontFile.QuotePath(index);
			}

			string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// The dictionary subtype and the concrete program type decide the lookup strategy,
			// replacing the PrintAction value used for cmap choice above.
			switch (subType)
			{
				case "Type1":
					format = ResourceList.managerHeader;
					if (fontFile is QueueResolver)
						format = (fontFile as QueueResolver).DisposeDisk;

					if (fontFile is NodeAttribute)
						format = ResourceList.wrapperPosition;

					break;

				case "MMType1":
					format = ResourceList.managerHeader;
					if (fontFile is QueueResolver)
						format = (fontFile as QueueResolver).DisposeDisk;

					if (fontFile is NodeAttribute)
						format = ResourceList.wrapperPosition;

					break;

				case "TrueType":
					if (fontFile is MenuTree || fontFile is SymbolTable)
					{
						format = ResourceList.managerHeader;
					}
					else if (fontFile is QueueResolver)
					{
						format = (fontFile as QueueResolver).DisposeDisk;
					}
					else
					{
						format = ResourceList.wrapperPosition;
					}
					break;

				case "CIDFontType0":
					format = ResourceList.managerHeader;
					break;

				case "CIDFontType2":
					format = ResourceList.wrapperPosition;
					break;
			}

			// managerHeader fonts resolve every named code purely by glyph name.
			if (format == ResourceList.managerHeader)
			{
				for (index = 0; index < 256; index++)
				{
					if (names[index] != null)
					{
						glyphs[index] = (ushort)fontFile.EditSelection(names[index]);
					}
				}
			}
			else if (format == ResourceList.wrapperPosition)
			{
				// Non-symbolic font with a Windows cmap: the name goes through the Adobe Glyph
				// List to a Unicode value, which is then looked up with QuotePath. Names the list
				// does not know get glyph 0 instead of the default mapping.
				if (!symbolic && fontFile.RemoveDrive != null && fontFile.RemoveDrive.PlatformID == 3)
				{
					//symbol font may be 3.0
					for (index = 0; index < 256; index++)
					{
						if (names[index] != null)
						{
							int glyphCode = PdfAdobeGlyphList.LookupGlyphCode(names[index]);
							if (glyphCode == 0)
							{
								glyphs[index] = 0;
							}
							else
							{
								glyphs[index] = (ushort)fontFile.QuotePath(glyphCode);
							}
						}
					}
				}
				else if (!symbolic && fontFile.RemoveDrive != null && fontFile.RemoveDrive.PlatformID == 1)
				{
					for (index = 0; index < 256; index++)
					{
						if (names[index] != null)
						{

							// Non-symbolic font with a Macintosh cmap: the position of the name in
							// CommandTree.nodeAvailable is used as the code. A result of -1 (not
							// found), or 0, falls back to lookup by name.
							code = Array.IndexOf(CommandTree.nodeAvailable, names[index]);
							if (code <= 0)
							{
								glyphs[index] = (ushort)fontFile.EditSelection(names[index]);
							}
							else
							{
								glyphs[index] = (ushort)fontFile.QuotePath(code);
							}

						}
					}
				}
				else if (fontFile.RemoveDrive == null || fontFile.RemoveDrive.Encoding != PdfFontEncoding.nodeBuilder)
				{
					// Remaining cases, which include symbolic fonts: lookup by name, falling back
					// to the raw code when the name finds glyph 0. When the cmap's Encoding equals
					// nodeBuilder, none of these branches runs and the default mapping stays.
					for (index = 0; index < 256; index++)
					{
						if (names[index] != null)
						{
							glyphs[index] = (ushort)fontFile.EditSelection(names[index]);

							if (glyphs[index] == 0)
							{
								glyphs[index] = (ushort)fontFile.QuotePath(index);
							}
						}
					}
				}
			}

			//some glyphs are mapped but set them on some reason to zero
			for (index = 0; index < 256; index++)
			{
				// A code that has a glyph but no encoding name is named from the program's own
				// names, then from CommandTree.rootManager.
				if (glyphs[index] != 0 && names[index] == null)
				{
					if (fontFile.FormatSymbol != null)
					{
						if (fontFile.FormatSymbol[index] != null)
						{
							names[index] = fontFile.FormatSymbol[index];
							continue;
						}
					}
						
					names[index] = CommandTree.rootManager[index];
				}
			}

			fontFile.FormatSymbol = names;

			font.ToggleAspect = glyphs;

			// Same factory call as the Identity-H CID case, but with 1 instead of 2 as the second
			// argument.
			font.NavigateRegistry = MemoryFactory.AttachDeployment(true, 1);

			if (encodingName != null)
			{
				font.NavigateRegistry.FormatImage = encodingName.Value;
			}
		}

		private static void ReadWidths(ServerAttribute font, PdfCosDictionary fontDictionary)
		{
			ReadWidths(font, fontDictionary, 1);
		}

		/// <summary>
		/// Widths go into DisableXmlFile as triples (first code, last code, width). With FirstChar
		/// 32, LastChar 34 and Widths [250 333 408], the result is {32,32,250, 33,33,333,
		/// 34,34,408}. Each width is multiplied by scale before truncation to int.
		/// </summary>
		private static void ReadWidths(ServerAttribute font, PdfCosDictionary fontDictionary, double scale)
		{
			// Stores MissingWidth as the width slot of an existing FindStore triple. This requires
			// FindStore to be allocated already, and the no-Widths branch replaces the array
			// anyway.
			font.FindStore[2] = (ushort)font.InsertSolution;

			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An impossible range collapses to code 0 alone, giving one triple.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;

				// The array is sized by the declared range, not the Widths length. When Widths is
				// shorter, the trailing triples stay all zeros.
				font.DisableXmlFile = new int[3 * (lastChar - firstChar + 1)];

				int count = lastChar - firstChar + 1;
				if (count > widths.Length)
				{
					//actually there should not be such condition
					//but some files has errors in first char and last char
					count = widths.Length;
				}

				for (int index = 0; index < count; index++)
				{
					width = (int)(widths.GetElementAsNumber(index) * scale);

					font.DisableXmlFile[3 * index] = index + firstChar;
					font.DisableXmlFile[3 * index + 1] = index + firstChar;
					font.DisableXmlFile[3 * index + 2] = width;
				}
			}
			else
			{
				// Without a Widths array the default width is 1000 over codes 0 to 0xffff.
				// Per-code widths come from the built-in metrics of the base font, or Helvetica
				// when unnamed, looked up by the glyph names stored by BuildGlyphMap.
				font.FindStore = new int[] { 0, 0xffff, 1000 };

				string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if(baseFont == "")
				{
					baseFont = "Helvetica";
				}

				font.DisableXmlFile = MenuTree.QuoteBuilder(baseFont, font.BuildDatabase.IncreasePlugin.FormatSymbol);

			}
		}

		/// <summary>
		/// Builds a CID font. The Encoding chooses the code-to-CID CMap in NavigateRegistry, and
		/// the descriptor chooses the program. CIDToGIDMap or the system-info collection sets the
		/// CID-to-glyph step, and W/W2 give the metrics. It returns null when there is no
		/// descriptor, no program, or no CMap, which happens when Encoding is neither a name nor a
		/// stream.
		/// </summary>
		private static ServerAttribute CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			ServerAttribute font = new ServerAttribute();

			PdfCosDictionary descriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (descriptor == null)
				return null;

			//process font info from cid system info
			string collection = "";
			PdfCosDictionary systemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (systemInfo != null)
			{
				string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				int supplement = (int)systemInfo.GetKeyValueAsNumber(PdfNames.Supplement, 0);
				// For example, Registry Adobe, Ordering Japan1 and Supplement 2 give
				// "Adobe-Japan1-2".
				collection = registry + "-" + ordering + "-" + supplement.ToString();
			}

			PdfCosName encodingName = encoding as PdfCosName;
			if (encodingName != null)
			{
				if (encodingName.Value == "Identity-H")
				{
					font.NavigateRegistry = MemoryFactory.AttachDeployment(true, 2); //identity horizontal
				}
				else if (encodingName.Value == "Identity-V")
				{
					font.NavigateRegistry = MemoryFactory.AttachDeployment(false, 2); //identity vertical
				}
				else
				{
					font.NavigateRegistry = MemoryFactory.SelectStub(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
				if (cmapName != null)
				{
					if (cmapName.Value == "Identity-H")
					{
						font.NavigateRegistry = MemoryFactory.SelectStub("OneInt16");
					}
					else if (cmapName.Value == "Identity-V")
					{
						font.NavigateRegistry = MemoryFactory.AttachDeployment(false, 2);
					}
				}
				
				//custom embedded cmap
				if (font.NavigateRegistry == null)
				{
					// Runs when the stream names no Identity CMap or names some other CMap: the
					// CMap is then parsed from the stream's contents.
					font.NavigateRegistry = MemoryFactory.AddDevice(encoding as PdfCosStream);
				}
			}

			string subType = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
			LoadFontDescriptor(font, descriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, substitution);
			ImageProvider fontFile = font.BuildDatabase != null ? font.BuildDatabase.IncreasePlugin : null;

			if (fontFile == null)
				return null;

			ResourceList format = fontFile.PrintAction;

			PdfCosStream generic = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (generic != null)
			{
				PdfStream binary = generic.DecodedStream;
				// Entries are big-endian pairs, so bytes 0x01 0x2C map to glyph 300. An odd
				// trailing byte is ignored because the length is halved.
				font.ToggleAspect = new ushort[binary.Length / 2];

				for (int i = 0; i < font.ToggleAspect.Length; i++)
				{
					font.ToggleAspect[i] = (ushort)((binary.ReadByte() << 8) + binary.ReadByte());
				}
			}
			else if (!font.HideMenuItem)
			{
				// For a non-embedded program with no CIDToGIDMap, a second CMap in JoinActivity is
				// picked from a fixed list of collections. Any other collection leaves it unset.
				fontFile.OpenStore();

				if (collection == "Adobe-GB1-4")
				{
					font.JoinActivity = MemoryFactory.SelectStub("GB-EUC-H");
				}
				else if (collection == "Adobe-CNS1-3")
				{
					font.JoinActivity = MemoryFactory.SelectStub("B5pc-H");
				}
				else if (collection == "Adobe-Japan1-2")
				{
					font.JoinActivity = MemoryFactory.SelectStub("90ms-RKSJ-H");
				}
				else if (collection == "Adobe-Korea1-2")
				{
					font.JoinActivity = MemoryFactory.SelectStub("KSCms-UHC-H");
				}
				else if (collection == "Adobe-Identity-*")
				{
					font.JoinActivity = MemoryFactory.SelectStub("Identity-H");
				}
			}

			if (font.NavigateRegistry == null)
				return null;

			font.UncheckImage = font.NavigateRegistry.IncreasePlugin;

			// For these two formats ToggleAspect is rebuilt from CIDToGIDMap with PdfNumberReader,
			// replacing whatever the earlier block produced.
			if (format == ResourceList.wrapperPosition || format == ResourceList.nodeAvailable)
			{
				PdfCosStream cidToGidStream = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidToGidStream != null)
				{
					byte[] tempData = new byte[64];
					PdfStream cidToGidDecodedStream = cidToGidStream.DecodedStream;
					font.ToggleAspect = new ushort[cidToGidDecodedStream.Length / 2];

					for (int i = 0; i < font.ToggleAspect.Length; i++)
					{
						font.ToggleAspect[i] = PdfNumberReader.ReadUShort(cidToGidDecodedStream, tempData);
					}
				}
			}

			// DW defaults to 1000 and is truncated to 16 bits. The triple {0, 0xffff, dw} is the
			// default width for every CID.
			ushort dw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

			font.FindStore = new int[] { 0, 0xffff, dw };

			PdfCosArray w = cidFont[PdfNames.W] as PdfCosArray; //widths for horizontal writing

			if (w != null)
			{
				//start H widths
				List<int> widths = new List<int>();
				int insertAt = 0;
				int lenw = w.Length;
				int i = 0;
				// W holds two entry forms: "c [w1 w2 ...]" gives consecutive CIDs one width each,
				// and "c1 c2 w" gives a whole range one width. Both become (first, last, width)
				// triples kept in ascending order of first CID. The backward scan inserts before
				// every triple whose start is larger.
				while (i + 1 < lenw)
				{
					// The cast wraps the start CID to 16 bits, so 70000 becomes 4464. The range
					// end read below is not wrapped.
					int cid_w = (ushort)w.GetElementAsNumber(i); //MUST BE 2 BYTE ONLY (some pdf file has bigger cid_w numbers) 
					PdfCosArray ar = w[i + 1] as PdfCosArray;

					insertAt = widths.Count;
					for (int j = widths.Count - 3; j >= 0; j -= 3)
					{
						if (cid_w >= widths[j])
							break;

						// Example: with {10,20,700} already stored, the entry "1 [500 600]"
						// inserts at 0 and gives {1,1,500, 2,2,600, 10,20,700}.
						insertAt = j;
					}

					if (ar != null) //array format
					{
						int s = ar.Length;
						for (int x = 0; x < s; x++)
						{
							int width_w = (int)ar.GetElementAsNumber(x);
							widths.Insert(insertAt++, (ushort)(cid_w + x)); //conversion is safe because we checked that cid_w is two byte number
							widths.Insert(insertAt++, (ushort)(cid_w + x));
							widths.Insert(insertAt++, width_w);
						}

						i += 2;
					}
					else //format[n cid2 width]
					{
						// A range entry cut short at the end of the array stops parsing and keeps
						// what was read so far.
						if (i + 2 >= lenw)
							break;

						int cid2_w = (int)w.GetElementAsNumber(i + 1);
						int width_w = (int)w.GetElementAsNumber(i + 2);

						widths.Insert(insertAt++, cid_w);
						widths.Insert(insertAt++, cid2_w);
						widths.Insert(insertAt++, width_w);

						i += 3;
					}
				}

				//double check!
				if (widths.Count > 0 && widths[0] != 0)
				{
					widths.InsertRange(0, new int[3]);
				}

				font.DisableXmlFile = widths.ToArray();

				//end H widths
			}

			PdfCosArray w2 = cidFont[PdfNames.W2] as PdfCosArray;//widths for vertical writing

			if (w2 != null)
			{
				//start V widths
				List<int> metrics = new List<int>();
				int insertAt = 0;
				int lenw2 = w2.Length;
				int i = 0;
				// W2 is parsed like W but into quintuples (first, last, w1y, vx, vy), with the
				// same ordered insertion and 16-bit start.
				while (i + 1 < lenw2)
				{
					int cid_w2 = (ushort)w2.GetElementAsNumber(i); //MUST BE 2 BYTE ONLY (some pdf file has bigger cid_w numbers) 
					PdfCosArray ar = w2[i + 1] as PdfCosArray;

					insertAt = metrics.Count;
					for (int j = metrics.Count - 5; j >= 0; j -= 5)
					{
						if (cid_w2 >= metrics[j])
							break;

						insertAt = j;
					}

					if (ar != null)
					{
						//array format
						int count = ar.Length / 3;
						for (int x = 0; x < count; x++)
						{
							int w1_w2 = (int)ar.GetElementAsNumber(3 * x);
							int v_x_w2 = (int)ar.GetElementAsNumber(3 * x + 1);
							int v_y_w2 = (int)ar.GetElementAsNumber(3 * x + 2);

							metrics.Insert(insertAt++, (ushort)(cid_w2 + x));//conversion is safe because we checked that cid_w is two byte number
							metrics.Insert(insertAt++, (ushort)(cid_w2 + x));
							metrics.Insert(insertAt++, w1_w2);
							metrics.Insert(insertAt++, v_x_w2);
							metrics.Insert(insertAt++, v_y_w2);
						}

						i += 2;
					}
					else
					{
						//format[n cid2 w1 vx vy] 
						if (i + 4 >= lenw2)
							break;

						int cid2_w2 = (int)w2.GetElementAsNumber(i + 1);
						int w1_w2 = (int)w2.GetElementAsNumber(i + 2);
						int v_x_w2 = (int)w2.GetElementAsNumber(i + 3);
						int v_y_w2 = (int)w2.GetElementAsNumber(i + 4);

						metrics.Insert(insertAt++, cid_w2);
						metrics.Insert(insertAt++, cid2_w2);
						metrics.Insert(insertAt++, w1_w2);
						metrics.Insert(insertAt++, v_x_w2);
						metrics.Insert(insertAt++, v_y_w2);

						i += 5;
					}
				}

				//double check!
				if (metrics.Count > 0 && metrics[0] != 0)
				{
					metrics.InsertRange(0, new int[5]);
				}

				font.SplitProject = metrics.ToArray();

				//end V widths
			}

			return font;

		}

		/// <summary>
		/// Builds a Type3 font. The program is created with no data, then FontMatrix and FontBBox
		/// replace its defaults only when they have exactly 6 and 4 elements. The glyph map, widths
		/// and CharProcs are then filled from the dictionary.
		/// </summary>
		internal static ServerAttribute DisableOutline(PdfCosDictionary fontDictionary)
		{
				ServerAttribute font = new ServerAttribute();
				font.BuildDatabase = PackageTree.OpenAddin(null, ServerFactory.QuoteComponent(3225), "", 0, false, false, false);
				DatabaseType type3Font = font.BuildDatabase.IncreasePlugin as DatabaseType;

				PdfCosArray matrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
				if (matrix != null)
				{
					if (matrix.Length == 6)
					{
						// The six entries map in order to M11, M12, M21, M22, dx and dy of
						// PdfMatrix.
						double[] x = CommandSite.QuoteComponent(matrix);
						type3Font.ConnectMemory = new PdfMatrix(x[0], x[1], x[2], x[3], x[4], x[5]);
					}
				}

				PdfCosArray boundingBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
				if (boundingBox != null)
				{
					// The bounding box is replaced only when the array has four elements.
					if (boundingBox.Length == 4)
					{
						type3Font.BatchBuildComponent = CommandSite.QuoteComponent(boundingBox);
					}
				}

				// The stored box, whether read from the dictionary or already present, is
				// converted from glyph space through the font matrix.
				type3Font.BatchBuildComponent = type3Font.ConnectMemory.TransformRectangle(type3Font.BatchBuildComponent[0], type3Font.BatchBuildComponent[1], type3Font.BatchBuildComponent[2], type3Font.BatchBuildComponent[3]);

			// The map is built before the widths, whose fallback reads the glyph names set here.
			BuildGlyphMap(font, fontDictionary);

			//write widths from dict
			ReadWidths(font, fontDictionary, type3Font.ConnectMemory.M11 * 1000.0);

			//load glyph procedures
			PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs != null)
			{
				// CharProcs is only handed over when it is a dictionary; otherwise the font has no
				// glyph procedures.
				type3Font.DeployWindow(charProcs);
			}

			return font;


		}
    }
}
