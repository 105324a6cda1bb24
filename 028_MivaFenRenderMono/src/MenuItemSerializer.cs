/*
 * Builds RegistryStack objects that tie a PDF font dictionary to a loaded font program, a
 * code-to-glyph-index map, an encoding object and width tables. Simple fonts enter through
 * NavigateCondition, Type0 fonts through ListAssembly and CreateCidFontParser, and Type 3 fonts
 * through AllocateTextFile. Font programs are loaded by LoadFontDescriptor, LoadStandardFont or
 * LoadSystemFont through ToolboxScope.DisposeNetwork and are kept in CloseToolbar. LoadEncoding
 * must run after loading and before LoadWidths, because it reads CloseToolbar.ClosePartition and
 * writes the glyph names that LoadWidths may read. A shared PdfFontSubstitution caches one loaded
 * program per mapping key.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Services;
using IOStream = System.IO.Stream;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Stateless static helper: every method works on the RegistryStack it is handed, and the only
	/// state kept between calls lives in the caller's PdfFontSubstitution.InsertPackage dictionary.
	/// </summary>
	internal class MenuItemSerializer
	{
		#region 1. Public methods

		/// <summary>
		/// Create step parser from PDF font and font substitution.
		/// </summary>
		/// <param name="pdfFont">PDF font to create step parser for.</param>
		/// <param name="fontSubstitution">Font substitution interface.</param>
		/// <returns>Returns step parser if valid font is defined, otherwise null.</returns>
		internal static RegistryStack NavigateCondition(PdfCosDictionary pdfFont, PdfFontSubstitution fontSubstitution)
		{
			// Missing BaseFont or Subtype entries become empty strings, so later comparisons never
			// see null.
			string fontName = pdfFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subType = pdfFont.GetKeyValueAsString(PdfNames.Subtype, "");

			// Substitution is disallowed when Encoding is a dictionary. This flag only affects the
			// no-descriptor branch below, where a font named DingbatsStdEnc turns it back on.
			bool allowSubstitution = !(pdfFont[PdfNames.Encoding] is PdfCosDictionary);

			RegistryStack cffStepParser = new RegistryStack();

			//get font descriptor
			PdfCosDictionary fontDescriptor = pdfFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			//if font have font descriptor defined
			if (fontDescriptor != null)
			{
				// false marks a simple, non-CID font, which lets LoadFontDescriptor fall back to
				// the standard Symbol font when nothing else loads.
				LoadFontDescriptor(cffStepParser, fontDescriptor, fontName, subType, false, fontSubstitution);
			}
			else
			{
				if (fontName == "DingbatsStdEnc")
					allowSubstitution = true;

				LoadStandardFont(cffStepParser, fontName, false, allowSubstitution);
			}
			// A null ClosePartition means no route produced a usable font program, so the caller
			// gets null instead of a half-filled parser.
			if (cffStepParser.CloseToolbar.ClosePartition == null)
				return null;


			// Order matters: LoadEncoding sets ClosePartition.ChangeBookmark, which LoadWidths
			// reads when the font has no Widths array.
			LoadEncoding(cffStepParser, pdfFont);
			LoadWidths(cffStepParser, pdfFont);

			return cffStepParser;
		}


		/// <summary>
		/// Create step parser from PDF type0 font and font substitution.
		/// </summary>
		/// <param name="type0Font">Type0 font create step parser for.</param>
		/// <param name="fontSubstitution">Font substitution object to use.</param>
		/// <returns>Returns step parser if valid font is define, otherwise null.</returns>
		internal static RegistryStack ListAssembly(PdfCosDictionary type0Font, PdfFontSubstitution fontSubstitution)
		{
			// Only the first descendant is used. An empty or missing array, a non-dictionary
			// entry, or a subtype other than CIDFontType2 or CIDFontType0 yields null.
			PdfCosArray descendantFonts = type0Font[PdfNames.DescendantFonts] as PdfCosArray;

			//if no descendant font defined - error
			if (descendantFonts == null || descendantFonts.Length == 0)
				return null;

			//get first descendant font and check it is defined as dictionary
			PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;

			if (descendantFont == null)
				return null;

			string subType = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");

			//check valid cid font subtype
			if (subType != "CIDFontType2" && subType != "CIDFontType0")
				return null;

			// Encoding may be a name or a CMap stream, so it is passed on untyped and
			// CreateCidFontParser decides how to read it.
			PdfCosObject encodingObject = type0Font[PdfNames.Encoding];
			PdfCosStream toUnicode = type0Font[PdfNames.ToUnicode] as PdfCosStream;

			string type0FontName = type0Font.GetKeyValueAsString(PdfNames.BaseFont, "");
			// When the names differ, the descendant's BaseFont is overwritten in the document
			// dictionary itself. The change therefore persists for any later reader of that
			// dictionary, and the program is loaded under the Type0 name.
			string descendantFontName = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");

			//if names differ, replace descendant font name with type0 font name
			if (type0FontName != descendantFontName)
				descendantFont[PdfNames.BaseFont] = new PdfCosName(type0FontName);

			return CreateCidFontParser(descendantFont, encodingObject, toUnicode, fontSubstitution);
		}

		#endregion

		#region 2. Private methods - utility

		/// <summary>
		/// Load font metrics and font file from font descriptor.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="fontDescriptor">Font descriptor dictionary.</param>
		/// <param name="fontName">Base font name.</param>
		/// <param name="fontSubType">Font subtype.</param>
		/// <param name="isCidFont">True for descendant fonts of type0 fonts.</param>
		/// <param name="fontSubstitution">Font substitution object to use.</param>
		private static void LoadFontDescriptor(RegistryStack charStepParser, PdfCosDictionary fontDescriptor, string fontName, string fontSubType, bool isCidFont, PdfFontSubstitution fontSubstitution)
		{
			#region 2.1.

			// The name used for loading falls back to the descriptor's FontName when BaseFont was
			// empty.
			string fontFileName = fontName;

			if (fontFileName == "")
			{
				fontFileName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// Flags are kept as an int for later bit tests; LoadEncoding checks bit value 4, the
			// Symbolic flag of the PDF font descriptor. Missing metrics default to 0.
			charStepParser.ExtractResource = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			charStepParser.ExtractTemplate = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			charStepParser.ClearDialog = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			charStepParser.OrderPane = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			charStepParser.RebuildSymbol = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			charStepParser.UnregisterTreeNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			charStepParser.DisposeBookmark = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			#endregion

			#region 2.2.

			//check font file streams
			PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// The first stream present wins, in FontFile, FontFile2, FontFile3 order. ListBookmark
			// then records whether an embedded program exists, and every substitution branch below
			// resets it to false.
			PdfCosStream stream = fontFile ?? fontFile2 ?? fontFile3;

			charStepParser.ListBookmark = stream != null;

			#endregion

			#region 2.3.

			// Resolution order: a "Symbolic" substitution mapping, then name plus "Symbolic", then
			// the embedded stream, then a mapping for the exact name, then "CffDefault". After
			// that comes a standard font for symbol names or a system font, and last the Symbol
			// standard font.
			bool fontLoaded = false;

			if (fontSubstitution != null)
			{
				// When a "Symbolic" mapping exists it is used for every font, even one with its
				// own program, because the embedded stream is only consulted while fontLoaded is
				// still false.
				if (fontSubstitution.Mappings.ContainsKey("Symbolic"))
				{
					if (!fontSubstitution.InsertPackage.ContainsKey("Symbolic"))
					{
						// The first font to hit a key loads the mapped stream with embedded set to
						// false, and its own parser is cached under that key. Later fonts only
						// copy that parser's CloseToolbar, so all of them share one loaded
						// program.
						LoadFontFile(charStepParser, fontFileName, fontSubType, fontSubstitution.Mappings["Symbolic"], false, isCidFont);

						fontSubstitution.InsertPackage["Symbolic"] = charStepParser;
					}

					charStepParser.CloseToolbar = fontSubstitution.InsertPackage["Symbolic"].CloseToolbar;

					// Cleared after the copy because a substituted program is never treated as
					// embedded, even when this font carries its own stream.
					charStepParser.ListBookmark = false;

					fontLoaded = true;
				}
				else if (fontSubstitution.Mappings.ContainsKey(fontName + "Symbolic"))
				{
					if (!fontSubstitution.InsertPackage.ContainsKey(fontName + "Symbolic"))
					{
						LoadFontFile(charStepParser, fontFileName, fontSubType, fontSubstitution.Mappings[fontName + "Symbolic"], false, isCidFont);

						fontSubstitution.InsertPackage[fontName + "Symbolic"] = charStepParser;
					}

					charStepParser.CloseToolbar = fontSubstitution.InsertPackage[fontName + "Symbolic"].CloseToolbar;

					charStepParser.ListBookmark = false;

					fontLoaded = true;
				}
			}

			if (!fontLoaded)
			{
				// Uses the PdfCosStream overload, which lets the stream's own Subtype override
				// fontSubType and passes the decoded data with embedded set to true.
				if (stream != null)
				{
					//embedded font file
					LoadFontFile(charStepParser, fontFileName, fontSubType, stream, isCidFont);
				}
				else
				{
					if (fontSubstitution != null)
					{
						// Same caching pattern, keyed by the bare font name. When no exact mapping
						// exists, the CffDefault mapping is the catch-all.
						if (fontSubstitution.Mappings.ContainsKey(fontName))
						{
							if (!fontSubstitution.InsertPackage.ContainsKey(fontName))
							{
								LoadFontFile(charStepParser, fontFileName, fontSubType, fontSubstitution.Mappings[fontName], false, isCidFont);

								fontSubstitution.InsertPackage[fontName] = charStepParser;
							}

							charStepParser.CloseToolbar = fontSubstitution.InsertPackage[fontName].CloseToolbar;

							charStepParser.ListBookmark = false;

							fontLoaded = true;
						}
						else if (fontSubstitution.Mappings.ContainsKey("CffDefault"))
						{
							if (!fontSubstitution.InsertPackage.ContainsKey("CffDefault"))
							{
								LoadFontFile(charStepParser, fontFileName, fontSubType, fontSubstitution.Mappings["CffDefault"], false, isCidFont);

								fontSubstitution.InsertPackage["CffDefault"] = charStepParser;
							}

							charStepParser.CloseToolbar = fontSubstitution.InsertPackage["CffDefault"].CloseToolbar;

							charStepParser.ListBookmark = false;

							fontLoaded = true;
						}
					}

					if (!fontLoaded)
					{
						// Only simple, non-TrueType fonts whose name MenuItemInfo.IncreaseBitmap
						// accepts go to the standard-font loader. Everything else, including every
						// CID font, is requested as a system font by name and subtype.
						if (isCidFont == false && MenuItemInfo.IncreaseBitmap(fontFileName) && fontSubType != "TrueType")
						{
							//use standard font for symbol font
							LoadStandardFont(charStepParser, fontName, true, false);
						}
						else
						{
							LoadSystemFont(charStepParser, fontName, fontSubType, true, isCidFont);
						}
					}
				}
			}

			// CID fonts get no Symbol fallback, so CreateCidFontParser must check ClosePartition
			// itself.
			if (charStepParser.CloseToolbar == null || charStepParser.CloseToolbar.ClosePartition == null)
			{
				if (isCidFont == false)
				{
					//fall back to standard symbol font
					LoadStandardFont(charStepParser, "Symbol", false, false);
				}
			}

			#endregion
		}

		/// <summary>
		/// Load standard font by name.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="fontName">Font name.</param>
		/// <param name="symbolicFont">True when loaded for a symbolic font.</param>
		/// <param name="allowSubstitution">True to allow font substitution.</param>
		private static void LoadStandardFont(RegistryStack charStepParser, string fontName, bool symbolicFont, bool allowSubstitution)
		{
			// Standard fonts are never embedded, so ListBookmark is cleared before loading.
			charStepParser.ListBookmark = false;
			charStepParser.CloseToolbar = ToolboxScope.DisposeNetwork(null, "", fontName, 0, true, false, allowSubstitution);

			// When a program was found, its CopyControl value overwrites ExtractResource. The
			// Symbolic bit later tested by LoadEncoding then comes from the standard font rather
			// than from the PDF descriptor.
			if (charStepParser.CloseToolbar.ClosePartition != null)
				charStepParser.ExtractResource = charStepParser.CloseToolbar.ClosePartition.CopyControl;
		}

		/// <summary>
		/// Load non embedded font by name and subtype.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="fontName">Font name.</param>
		/// <param name="fontSubType">Font subtype.</param>
		/// <param name="isSubstitute">True when loaded as substitute.</param>
		/// <param name="isCidFont">True for descendant fonts of type0 fonts.</param>
		private static void LoadSystemFont(RegistryStack charStepParser, string fontName, string fontSubType, bool isSubstitute, bool isCidFont)
		{
			charStepParser.ListBookmark = false;
			// Unlike LoadStandardFont, substitution is passed as false and no flags are copied
			// back, so the descriptor Flags stay in effect.
			charStepParser.CloseToolbar = ToolboxScope.DisposeNetwork(null, fontSubType, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// Load embedded font file stream.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="fontFileName">Font file name.</param>
		/// <param name="fontSubType">Font subtype.</param>
		/// <param name="fontFile">Font file stream.</param>
		/// <param name="isCidFont">True for descendant fonts of type0 fonts.</param>
		/// <returns>Returns true if font was loaded.</returns>
		private static bool LoadFontFile(RegistryStack charStepParser, string fontFileName, string fontSubType, PdfCosStream fontFile, bool isCidFont)
		{
			// The stream dictionary's own Subtype, when present, takes priority over the font
			// dictionary's subtype.
			fontSubType = fontFile.GetKeyValueAsString(PdfNames.Subtype, fontSubType);
			IOStream decodedStream = fontFile.DecodedStream;
			return LoadFontFile(charStepParser, fontFileName, fontSubType, decodedStream, true, isCidFont);
		}

		/// <summary>
		/// Load font from stream.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="fontFileName">Font file name.</param>
		/// <param name="fontSubType">Font subtype.</param>
		/// <param name="file">Font data stream.</param>
		/// <param name="embedded">True if font is embedded in document.</param>
		/// <param name="isCidFont">True for descendant fonts of type0 fonts.</param>
		/// <returns>Returns true if font was loaded.</returns>
		private static bool LoadFontFile(RegistryStack charStepParser, string fontFileName, string fontSubType, IOStream file, bool embedded, bool isCidFont)
		{
			// The position is restored after loading, so a caller holding the stream, such as a
			// Mappings entry, finds it where it was before.
			long desFileOffset = file.Position;
			charStepParser.ListBookmark = embedded;
			charStepParser.CloseToolbar = ToolboxScope.DisposeNetwork(file, fontSubType, fontFileName, 0, true, isCidFont, false);
			file.Position = desFileOffset;
			// Success is judged only by a non-null CloseToolbar; a result whose ClosePartition is
			// null still counts as loaded here.
			return charStepParser.CloseToolbar != null;
		}

		/// <summary>
		/// Build char code to glyph mapping from font encoding.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="pdfFont">PDF font dictionary.</param>
		private static void LoadEncoding(RegistryStack charStepParser, PdfCosDictionary pdfFont)
		{
			// Requires a loaded program: ClosePartition is dereferenced without a null check.
			PathStream font = charStepParser.CloseToolbar.ClosePartition;

			int i = 0;
			// allowMapping is true when the Symbolic bit (value 4) of ExtractResource is set.
			bool allowMapping = ((charStepParser.ExtractResource & 4) == 4);

			// The default preference is the font's first encoding table. The loop below may
			// replace it and never stops early, so the last matching table wins.
			OtfEncodingRecordTable preferedEncodingTable = null;

			//select prefered encoding table (unicode or Symbolic)
			if (font.SaveAssistant != null)
			{
				if (font.SaveAssistant.Length > 0)
					preferedEncodingTable = font.SaveAssistant[0];
			}

			PluginList fontType = font.BuildDrive;

			if (font.SaveAssistant != null)
			{
				for (i = 0; i < font.SaveAssistant.Length; i++)
				{
					OtfEncodingRecordTable encTable = font.SaveAssistant[i];

					// For filterAvailable programs, a table with PlatformID 7 or a (3,1) Windows
					// Unicode table is preferred.
					if (fontType == PluginList.filterAvailable)
					{
						if (encTable.PlatformID == 7)
						{
							preferedEncodingTable = encTable;
						}
						else if (encTable.PlatformID == 3 && encTable.EncodingID == 1)
						{
							//windows unicode
							preferedEncodingTable = encTable;
						}
					}
					else if (fontType == PluginList.nameDisposed)
					{
						// For nameDisposed programs, (1,0) and (3,1) tables are always candidates,
						// while a (3,0) table is taken only when the Symbolic bit is set. For
						// example, tables (3,1) then (1,0) end with (1,0) selected.
						if (encTable.PlatformID == 1 && encTable.EncodingID == 0)
						{
							preferedEncodingTable = encTable;
							continue;
						}

						if (encTable.PlatformID == 3 && encTable.EncodingID == 1)
						{
							preferedEncodingTable = encTable;
							continue;
						}

						if (allowMapping && encTable.PlatformID == 3)
						{
							if (encTable.EncodingID == 0)
							{
								preferedEncodingTable = encTable;
							}
						}
					}
				}
			}


			//select prefered encoding for type 1 font
			if (preferedEncodingTable != null)
			{
				font.ReplaceSymbol = preferedEncodingTable;
			}

			// diffCode carries the current code across a Differences array: a number resets it,
			// and each following name consumes one code.
			int diffCode = 0;
			ushort[] preferedCodeToGIDMap = new ushort[256];
			string[] charNames = new string[256];

			//get glyph names according to pdf encoding first
			PdfCosName encodingName = pdfFont[PdfNames.Encoding] as PdfCosName;

			// A name Encoding selects a predefined name table. A dictionary combines an optional
			// BaseEncoding with Differences. With no Encoding at all, names come from the program
			// itself or from a predefined table.
			if (encodingName != null)
			{
				//standard encoding name
				charNames = ContextResolver.HideCommand(encodingName.Value);
			}
			else
			{
				//base encoding and/or differences
				PdfCosDictionary encoding = pdfFont[PdfNames.Encoding] as PdfCosDictionary;

				if (encoding != null)
				{
					//base encoding
					PdfCosName baseEncName = encoding[PdfNames.BaseEncoding] as PdfCosName;

					// Without BaseEncoding, StandardEncoding is assumed only for fonts that are
					// neither embedded nor symbolic. Otherwise charNames stays all null, so only
					// Differences entries get names.
					if (baseEncName != null)
					{
						charNames = ContextResolver.HideCommand(baseEncName.Value);
					}
					else if (charStepParser.ListBookmark == false && allowMapping == false)
					{
						//for non symbolic fonts use standard encoding when BaseEncoding is missing
						charNames = ContextResolver.HideCommand("StandardEncoding");
					}

					//differences
					PdfCosArray diffs = encoding[PdfNames.Differences] as PdfCosArray;

					if (diffs != null)
					{
						// For example, Differences [32 /space /exclam 65 /A] names codes 32, 33
						// and 65. Codes outside the bounds of charNames are ignored.
						for (i = 0; i < diffs.Length; i++)
						{
							//encoding offset
							PdfCosNumber numberX = diffs[i] as PdfCosNumber;

							if (numberX != null)
								diffCode = (int)numberX.Value;

							//encoding value
							PdfCosName nameX = diffs[i] as PdfCosName;

							if (nameX != null)
							{
								if (diffCode >= 0 && diffCode < charNames.Length)
								{
									// The first character of each name value is dropped. A
									// one-character name is skipped and does not advance diffCode.
									if (nameX.Value.Length > 1)
										charNames[diffCode++] = nameX.Value.Substring(1);
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded filterAvailable program supplies its own
					// glyph-name table through the OptionsSerializer cast.
					if (charStepParser.ListBookmark && charStepParser.CloseToolbar.ClosePartition.BuildDrive == PluginList.filterAvailable)
					{
						charNames = ((OptionsSerializer)charStepParser.CloseToolbar.ClosePartition).ChangeBookmark;
					}
					else if (charStepParser.ListBookmark == false && allowMapping == false)
					{
						//for non symbolic fonts use standard encoding
						charNames = ContextResolver.HideCommand("StandardEncoding");
					}
					else
					{
						// In the remaining case, only programs whose DeleteTemplate is
						// CIDFontType0C or CIDFontType0 get a predefined table; others keep
						// all-null names.
						if (charStepParser.CloseToolbar.ClosePartition.DeleteTemplate == "CIDFontType0C")
						{
							charNames = ContextResolver.HideCommand("FontSpecific");
						}
						else if (charStepParser.CloseToolbar.ClosePartition.DeleteTemplate == "CIDFontType0")
						{
							charNames = ContextResolver.HideCommand("Identity-H");
						}
					}
				}
			}

			//store glyph names to parsed font file
			font.ChangeBookmark = charNames;

			//get preferred char codes to GID mapping
			for (i = 0; i < 256; i++)
			{
				// Baseline map: each code 0 to 255 goes through the program's own ViewNetwork
				// lookup. The name-based steps below overwrite only codes that have a name.
				preferedCodeToGIDMap[i] = (ushort)font.ViewNetwork(i);
			}

			//check for True Type font special case handling
			string subType = pdfFont.GetKeyValueAsString(PdfNames.Subtype, "");

			// fontType is recomputed from the PDF Subtype and the program's runtime class,
			// overriding BuildDrive. A Subtype not listed here keeps BuildDrive's value.
			switch (subType)
			{
				case "Type1":
				{
					fontType = PluginList.filterAvailable;

					if (font is ActivityLoader)
						fontType = (font as ActivityLoader).DisconnectToolbox;

					if (font is PackageAttribute)
						fontType = PluginList.nameDisposed;
				}
				break;
				case "MMType1":
				{
					fontType = PluginList.filterAvailable;

					if (font is ActivityLoader)
						fontType = (font as ActivityLoader).DisconnectToolbox;

					if (font is PackageAttribute)
						fontType = PluginList.nameDisposed;
				}
				break;
				case "TrueType":
				{
					// For TrueType the runtime class decides. MenuItemInfo or ClientFactory
					// programs use name lookup, ActivityLoader supplies its own type, and any
					// other class takes the cmap-based path.
					if (font is MenuItemInfo || font is ClientFactory)
						fontType = PluginList.filterAvailable;

					else if (font is ActivityLoader)
						fontType = (font as ActivityLoader).DisconnectToolbox;

					else
						fontType = PluginList.nameDisposed;
				}
				break;
				case "CIDFontType2":
				{
					fontType = PluginList.filterAvailable;
				}
				break;
				case "CIDFontType0":
				{
					fontType = PluginList.nameDisposed;
				}
				break;
			}

			//for cff fonts
			if (fontType == PluginList.filterAvailable)
			{
				//select char codes to GID by glyph name from PDF encoding
				for (i = 0; i < 256; i++)
				{
					if (charNames[i] != null)
					{
						// Name path: every named code is looked up by glyph name through
						// CheckDomain, replacing its baseline entry.
						preferedCodeToGIDMap[i] = (ushort)font.CheckDomain(charNames[i]);
					}
				}
			}
			else if (fontType == PluginList.nameDisposed)
			{
				//for True Type font mapping is defined by the PDF reference
				if (allowMapping == false && font.ReplaceSymbol != null && font.ReplaceSymbol.PlatformID == 3)
				{
					//Step 1: If the font contains a (3, 1) “Microsoft” subtable, use it.
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							// Step 1 converts the glyph name to a Unicode value through the Adobe
							// Glyph List and looks that value up in the font. A name the list does
							// not know yields code 0 and thus GID 0.
							int charCode = PdfAdobeGlyphList.LookupGlyphCode(charNames[i]);

							preferedCodeToGIDMap[i] = (charCode == 0) ? (ushort)0 : (ushort)font.ViewNetwork(charCode);
						}
					}
				}
				else if (allowMapping == false && font.ReplaceSymbol != null && font.ReplaceSymbol.PlatformID == 1)
				{
					//Step 2: Otherwise, if the font contains a (1, 0) “Macintosh” subtable, map the glyph name into a character code by looking it up in the Macintosh Roman encoding. Then use that code to look up the glyph in the “Macintosh” subtable.
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							//Macintosh encoding
							int macCode = Array.IndexOf<string>(ContextResolver.reasonDisposed, charNames[i]);

							// IndexOf returns -1 for a name absent from reasonDisposed and 0 for
							// its first slot, and both fall back to lookup by glyph name. Any
							// other index is used as the Mac code passed to ViewNetwork.
							preferedCodeToGIDMap[i] = (macCode <= 0) ? (ushort)font.CheckDomain(charNames[i]) : (ushort)font.ViewNetwork(macCode);
						}
					}
				}
				else if (font.ReplaceSymbol == null || font.ReplaceSymbol.Encoding != PdfFontEncoding.Symbol)
				{
					//Step 3: If the font does not include a (3, 1) or a (1, 0) subtable, it must include a (3, 0) subtable. Use the character code directly.
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							// Step 3 tries the glyph name first and falls back to the raw code i
							// only when that gives GID 0. When ReplaceSymbol is set with Symbol
							// encoding, none of the three steps runs and the baseline map stays.
							preferedCodeToGIDMap[i] = (ushort)font.CheckDomain(charNames[i]);

							if (preferedCodeToGIDMap[i] == 0)
								preferedCodeToGIDMap[i] = (ushort)font.ViewNetwork(i);
						}
					}
				}
			}

			//fill glyph names for mapped codes without names
			for (i = 0; i < 256; i++)
			{
				// Codes that map to a real glyph but have no name get one: from the font's stored
				// names if present, otherwise from the lockDisposed table at the same index.
				if ((preferedCodeToGIDMap[i] > 0) && (charNames[i] == null))
				{
					if (font.ChangeBookmark != null)
					{
						if (font.ChangeBookmark[i] != null)
						{
							charNames[i] = font.ChangeBookmark[i];
							continue;
						}
					}

					charNames[i] = ContextResolver.lockDisposed[i];
				}
			}

			//insert char names
			font.ChangeBookmark = charNames;

			//create char codes to GID mapping 
			charStepParser.DisableTreeNode = preferedCodeToGIDMap;

			// The encoding object is always created here; its HideIcon is set only when Encoding
			// was a plain name.
			charStepParser.ClosePlugin = MemoryProvider.ExtractTemplate(true, 1);

			if (encodingName != null)
				charStepParser.ClosePlugin.HideIcon = encodingName.Value;
		}

		/// <summary>
		/// Build glyph widths from font widths.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="pdfFont">PDF font dictionary.</param>
		private static void LoadWidths(RegistryStack charStepParser, PdfCosDictionary pdfFont)
		{
			LoadWidths(charStepParser, pdfFont, 1.0);
		}

		/// <summary>
		/// Build glyph widths from font widths.
		/// </summary>
		/// <param name="charStepParser">Step parser to fill.</param>
		/// <param name="pdfFont">PDF font dictionary.</param>
		/// <param name="scale">Scale applied to widths.</param>
		private static void LoadWidths(RegistryStack charStepParser, PdfCosDictionary pdfFont, double scale)
		{
			//set default width as MissingWidth will be used 
			charStepParser.EditAssistant[2] = (ushort)charStepParser.DisposeBookmark;

			// Index 2 of the existing EditAssistant array now holds MissingWidth, truncated to
			// ushort. The no-Widths branch below replaces the whole array with a 1000 default.
			PdfCosArray widths = pdfFont[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstCharCode = (int)pdfFont.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastCharCode = (int)pdfFont.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				//validate char codes - specification conditions are not usually met, but anyway...
				if (firstCharCode < 0 || lastCharCode > 255 || firstCharCode > lastCharCode)
				{
					// An invalid range collapses to the single code 0, so only the first width is
					// read. For example, FirstChar 300 gives one triple, for code 0.
					firstCharCode = lastCharCode = 0;
				}

				int charCode = 0;
				// SaveIcon holds one (first code, last code, width) triple per code. For example,
				// FirstChar 32, LastChar 34 and Widths [250 333 500] give 32 32 250 33 33 333 34
				// 34 500. If Widths is shorter than the range, the trailing triples stay all zero.
				charStepParser.SaveIcon = new int[3 * (lastCharCode - firstCharCode + 1)];
				int nWidths = lastCharCode - firstCharCode + 1;

				if (nWidths > widths.Length)
					nWidths = widths.Length;

				for (int i = 0; i < nWidths; i++)
				{
					// The width is multiplied by scale and then truncated; charCode holds that
					// width, not a code.
					charCode = (int)(widths.GetElementAsNumber(i) * scale);
					charStepParser.SaveIcon[3 * i] = i + firstCharCode;
					charStepParser.SaveIcon[3 * i + 1] = i + firstCharCode;
					charStepParser.SaveIcon[3 * i + 2] = charCode;
				}
			}
			else
			{
				// Without Widths, the default is 1000 over 0 to 65535. Per-code widths come from
				// MenuItemInfo.DisconnectConfig, using the base font name (Times-Roman when blank)
				// and the glyph names LoadEncoding stored.
				charStepParser.EditAssistant = new int[] { 0, ushort.MaxValue, 1000 };

				string baseName = pdfFont.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (baseName == "")
					baseName = "Times-Roman";

				charStepParser.SaveIcon = MenuItemInfo.DisconnectConfig(baseName, charStepParser.CloseToolbar.ClosePartition.ChangeBookmark);

			}
		}

		/// <summary>
		/// Create step parser for CID font.
		/// </summary>
		/// <param name="pdfFont">CID font dictionary.</param>
		/// <param name="encoding">Type0 font encoding.</param>
		/// <param name="toUnicode">Type0 font ToUnicode stream.</param>
		/// <param name="fontSubstitution">Font substitution object to use.</param>
		/// <returns>Returns step parser if valid font is defined, otherwise null.</returns>
		private static RegistryStack CreateCidFontParser(PdfCosDictionary pdfFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			#region 2.1.

			// Reached only after ListAssembly has checked the subtype. Returns null when the
			// descriptor is missing or no font program loads.
			RegistryStack cidMapInfo = new RegistryStack();

			PdfCosDictionary fontDesc = pdfFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDesc == null)
				return null;

			#endregion

			#region 2.2.

			string cidSystem = "";

			//get registry-ordering of CID system
			PdfCosDictionary cidSystemInfo = pdfFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// For example, Registry Adobe and Ordering Japan1 give "Adobe-Japan1". With no
				// CIDSystemInfo the string stays empty and no case below matches.
				cidSystem = registry + "-" + ordering;
			}

			#endregion

			#region 2.3.

			//set encoding
			PdfCosName encodingName = encoding as PdfCosName;

			if (encodingName != null)
			{
				// Identity names get an object built by MemoryProvider.ExtractTemplate, whose
				// first argument differs between H and V. Any other name is looked up through
				// DisposeBookmark.
				if (encodingName.Value == "Identity-H")
				{
					cidMapInfo.ClosePlugin = MemoryProvider.ExtractTemplate(true, 2);
				}
				else if (encodingName.Value == "Identity-V")
				{
					cidMapInfo.ClosePlugin = MemoryProvider.ExtractTemplate(false, 2);
				}
				else
				{
					cidMapInfo.ClosePlugin = MemoryProvider.DisposeBookmark(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				// An embedded CMap stream whose CMapName is Identity-H or Identity-V is handled by
				// name; otherwise its contents are parsed through ClearDialog.
				PdfCosName CMapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

				if (CMapName != null)
				{
					if (CMapName.Value == "Identity-H")
					{
						cidMapInfo.ClosePlugin = MemoryProvider.DisposeBookmark("Identity-H");
					}
					else if (CMapName.Value == "Identity-V")
					{
						cidMapInfo.ClosePlugin = MemoryProvider.ExtractTemplate(true, 2);
					}
				}

				if (cidMapInfo.ClosePlugin == null)
				{
					cidMapInfo.ClosePlugin = MemoryProvider.ClearDialog(encoding as PdfCosStream);
				}
			}

			//load font file
			string subType = pdfFont.GetKeyValueAsString(PdfNames.Subtype, "");

			string fontFileName = pdfFont.GetKeyValueAsString(PdfNames.BaseFont, "");

			// true marks a CID font, which skips both standard-font routes and the final Symbol
			// fallback inside LoadFontDescriptor.
			LoadFontDescriptor(cidMapInfo, fontDesc, fontFileName, subType, true, fontSubstitution);

			//check font file stream existence
			PathStream cffFont = cidMapInfo.CloseToolbar.ClosePartition;

			if (cffFont == null)
				return null;

			//preferred font encoding
			PluginList fontType = cffFont.BuildDrive;

			//check for CIDToGIDMap
			PdfCosStream cidToGIDMap = pdfFont[PdfNames.CIDToGIDMap] as PdfCosStream;

			// CIDToGIDMap is read as big-endian 16-bit GIDs, with entry n for CID n. For example,
			// bytes 00 05 01 00 give GID 5 for CID 0 and GID 256 for CID 1. An odd trailing byte
			// is ignored because the length is halved.
			if (cidToGIDMap != null)
			{
				PdfStream decoded = cidToGIDMap.DecodedStream;
				cidMapInfo.DisableTreeNode = new ushort[(int)decoded.Length / 2];

				for (int loop = 0; loop < cidMapInfo.DisableTreeNode.Length; loop++)
				{
					cidMapInfo.DisableTreeNode[loop] = (ushort)((decoded.ReadByte() << 8) + decoded.ReadByte());
				}

			}
			else if (cidMapInfo.ListBookmark == false)
			{
				#region 2.4.

				//valid only if font is not non-symbolic truetype font
				cffFont.SortOutline();

				// Reached only for non-embedded programs with no CIDToGIDMap. After SortOutline,
				// the CID system picks a named mapping stored in AllocateComponent; an unknown
				// system leaves it unset.
				switch (cidSystem)
				{
					case "Adobe-GB1":
					{
						cidMapInfo.AllocateComponent = MemoryProvider.DisposeBookmark("GBK");
					}
					break;
					case "Adobe-Korea1":
					{
						cidMapInfo.AllocateComponent = MemoryProvider.DisposeBookmark("aj16");
					}
					break;
					case "Adobe-Japan1":
					{
						cidMapInfo.AllocateComponent = MemoryProvider.DisposeBookmark("83pv");
					}
					break;
					case "Adobe-Japan2":
					{
						cidMapInfo.AllocateComponent = MemoryProvider.DisposeBookmark("90ms");
					}
					break;
					case "Adobe-CNS1":
					{
						cidMapInfo.AllocateComponent = MemoryProvider.DisposeBookmark("B5");
					}
					break;
				}

				#endregion
			}

			// ReplaceVector takes the ClosePartition of whichever encoding object was chosen
			// above.
			cidMapInfo.ReplaceVector = cidMapInfo.ClosePlugin.ClosePartition;

			#endregion

			#region 2.5.

			//create cid to GID map
			if (fontType == PluginList.nameDisposed || fontType == PluginList.reasonDisposed)
			{
				// For nameDisposed or reasonDisposed programs, an existing CIDToGIDMap is decoded
				// again with PdfNumberReader.ReadUShort, replacing the array built above.
				PdfCosStream CIDToGIDMap = pdfFont[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (CIDToGIDMap != null)
				{
					byte[] buffer = new byte[64];
					PdfStream decoded = CIDToGIDMap.DecodedStream;
					cidMapInfo.DisableTreeNode = new ushort[(int)decoded.Length / 2];

					for (int idxMap = 0; idxMap < cidMapInfo.DisableTreeNode.Length; idxMap++)
					{
						cidMapInfo.DisableTreeNode[idxMap] = PdfNumberReader.ReadUShort(decoded, buffer);
					}
				}
			}
			#endregion

			#region 2.6.

			// DW defaults to 1000. EditAssistant is a single (first, last, width) triple covering
			// CIDs 0 to 65535.
			ushort dflt = (ushort)pdfFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

			cidMapInfo.EditAssistant = new int[] { 0, ushort.MaxValue, dflt };

			// The "W" is a composite number list array.

			PdfCosArray arrW = pdfFont[PdfNames.W] as PdfCosArray;

			if (arrW != null)
			{
				// There are two formats

				// 1: This NUM is directly followed by the registered value, for example
				// [100 100 1000 (is meaning that in the NUM range the width is 1000)]

				// 2: This NUM followed by an width list
				// [The width value continues in the list with NUM]

				PdfCosArray arrNest = null;

				// numW becomes a flat list of (first CID, last CID, width) triples ordered by
				// first CID.
				List<int> numW = new List<int>();

				//insert method needs insert before item at index
				int nextInsert = 0;
				int arrWLen = arrW.Length;
				// Entries are read either as "c [w1 w2 ...]" (two elements) or as "cFirst cLast w"
				// (three). A short trailing entry ends the loop.
				for (int idx = 0; idx < arrWLen; )
				{
					//incomplete trailing entry
					if (idx + 1 >= arrWLen)
						break;

					int cidFrom = (ushort)arrW.GetElementAsNumber(idx);

					// if the example [100 200[10 20 30 40 50] the situation is the below
					// The NUM followed by a width list

					arrNest = arrW[idx + 1] as PdfCosArray;

					// The loop below scans back one triple at a time, moving the insert point
					// before every triple whose start exceeds cidFrom, which keeps the list
					// sorted. For example, with 10 20 1000 stored, the entry 5 [700] goes in
					// front.
					nextInsert = numW.Count;

					//insert after last item with same ordinal value less than cidFrom
					for (int i = numW.Count - 3; i >= 0; i -= 3)
					{
						if (cidFrom >= numW[i])
							break;

						nextInsert = i;
					}

					if (arrNest != null)
					{
						int arrNestLen = arrNest.Length;
						for (int search = 0; search < arrNestLen; search++)
						{
							int cidTo = (int)arrNest.GetElementAsNumber(search);
							// Each width in a nested list becomes its own one-CID triple. For
							// example, 1 [500 600] adds 1 1 500 and 2 2 600.
							numW.Insert(nextInsert++, (ushort)(cidFrom + search));
							numW.Insert(nextInsert++, (ushort)(cidFrom + search));
							numW.Insert(nextInsert++, cidTo);
						}

						idx += 2;
						continue;
					}

					// The NUM directly followed by a width
					if (idx + 2 >= arrWLen)
						break;

					int cidTo1 = (int)arrW.GetElementAsNumber(idx + 1);
					int charWidth = (int)arrW.GetElementAsNumber(idx + 2);
					numW.Insert(nextInsert++, cidFrom);
					numW.Insert(nextInsert++, cidTo1);
					numW.Insert(nextInsert++, charWidth);
					idx += 3;
				}

				if (numW.Count > 0)
				{
					// When the first range does not start at CID 0, a zero triple is prepended, so
					// the stored array always begins with a triple whose first value is 0.
					if (numW[0] != 0)
					{
						numW.InsertRange(0, new int[3]);
					}
				}

				//store
				cidMapInfo.SaveIcon = numW.ToArray();
			}

			arrW = pdfFont[PdfNames.W2] as PdfCosArray;

			if (arrW != null)
			{
				// W2 uses the same scheme with five values per record: first CID, last CID,
				// vertical width, and the two position-vector values.
				int cidFrom, cidTo, widthCY, verOx, verOy, segCount, i;

				PdfCosArray arrNest = null;
				List<int> numW = new List<int>();

				//insert method needs insert before item at index
				int nextInsert = 0;
				segCount = arrW.Length;
				for (int idx = 0; idx < segCount; )
				{
					//incomplete trailing entry
					if (idx + 1 >= segCount)
						break;

					cidFrom = (ushort)arrW.GetElementAsNumber(idx);

					// if the example [100 200[-1000 500 1000]...
					// The NUM followed by a width list
					//the width list is computed in threes
					arrNest = arrW[idx + 1] as PdfCosArray;

					nextInsert = numW.Count;

					//insert after last item with same ordinal value less than cidFrom
					for (i = numW.Count - 5; i >= 0; i -= 5)
					{
						if (cidFrom >= numW[i])
							break;

						nextInsert = i;
					}

					if (arrNest != null)
					{
						// Nested lists are read in groups of three, and elements beyond a multiple
						// of three are dropped. For example, 100 [-1000 500 880] yields 100 100
						// -1000 500 880.
						for (int j = arrNest.Length / 3, search = 0; search < j; search++)
						{
							widthCY = (int)arrNest.GetElementAsNumber(3 * search);

							verOx = (int)arrNest.GetElementAsNumber(3 * search + 1);

							verOy = (int)arrNest.GetElementAsNumber(3 * search + 2);

							numW.Insert(nextInsert++, (ushort)(cidFrom + search));
							numW.Insert(nextInsert++, (ushort)(cidFrom + search));
							numW.Insert(nextInsert++, widthCY);
							numW.Insert(nextInsert++, verOx);
							numW.Insert(nextInsert++, verOy);
						}

						idx += 2;
						continue;
					}

					// The NUM directly followed by a width
					if (idx + 4 >= segCount)
						break;

					cidTo = (int)arrW.GetElementAsNumber(idx + 1);

					widthCY = (int)arrW.GetElementAsNumber(idx + 2);

					verOx = (int)arrW.GetElementAsNumber(idx + 3);

					verOy = (int)arrW.GetElementAsNumber(idx + 4);

					numW.Insert(nextInsert++, cidFrom);
					numW.Insert(nextInsert++, cidTo);
					numW.Insert(nextInsert++, widthCY);
					numW.Insert(nextInsert++, verOx);
					numW.Insert(nextInsert++, verOy);

					idx += 5;
				}

				if (numW.Count > 0)
				{
					if (numW[0] != 0)
					{
						// As for W, a zero record is prepended when the first start is not 0.
						numW.InsertRange(0, new int[5]);
					}
				}

				//store
				cidMapInfo.PrintActivator = numW.ToArray();
			}

			#endregion

			return cidMapInfo;
		}

		#endregion

		#region 3. Internal methods - type 3

		/// <summary>
		/// Create step parser for Type 3 font.
		/// </summary>
		/// <param name="pdfFont">Type 3 font dictionary.</param>
		/// <returns>Returns step parser for the font.</returns>
		internal static RegistryStack AllocateTextFile(PdfCosDictionary pdfFont)
		{
			#region 3.1.

			// Type 3 glyphs come from CharProcs, so the font program is created with no stream and
			// subtype TrueType, and its ClosePartition is used as an AssistantProvider.
			RegistryStack type3Parser = new RegistryStack();

			//create virtual font
			type3Parser.CloseToolbar = ToolboxScope.DisposeNetwork(null, "TrueType", "", 0, false, false, false);
			AssistantProvider cffFont = type3Parser.CloseToolbar.ClosePartition as AssistantProvider;

			#endregion

			#region 3.2.

			PdfCosArray fontMatrix = pdfFont[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				// Only a 6-element FontMatrix and a 4-element FontBBox are applied; other lengths
				// leave the program's own values.
				if (fontMatrix.Length == 6)
				{
					double[] mxa = ComponentDesigner.ListAssembly(fontMatrix);
					cffFont.ExitBuilder = new PdfMatrix(mxa[0], mxa[1], mxa[2], mxa[3], mxa[4], mxa[5]);
				}
			}

			PdfCosArray fontBox = pdfFont[PdfNames.FontBBox] as PdfCosArray;

			if (fontBox != null)
			{
				// After this, the box is passed through ExitBuilder.TransformRectangle, so it is
				// expressed in the space the font matrix maps to.
				if (fontBox.Length == 4)
				{
					cffFont.IncreaseDockingPane = ComponentDesigner.ListAssembly(fontBox);
				}
			}

			//bounding box affected by matrix transformation
			cffFont.IncreaseDockingPane = cffFont.ExitBuilder.TransformRectangle(cffFont.IncreaseDockingPane[0], cffFont.IncreaseDockingPane[1], cffFont.IncreaseDockingPane[2], cffFont.IncreaseDockingPane[3]);

			#endregion

			#region 3.3.

			//encoding maps char codes directly to glyph names

			//widths map char codes directly to widths

			LoadEncoding(type3Parser, pdfFont);
			// Type 3 widths are in glyph space, so the scale is the matrix's M11 times 1000. For
			// example, M11 0.001 gives scale 1 and a width of 500 stays 500, while M11 0.01 gives
			// scale 10 and 5000. LoadEncoding must run first because the no-Widths path reads its
			// glyph names.
			LoadWidths(type3Parser, pdfFont, cffFont.ExitBuilder.M11 * 1000);

			//char procs holds glyphs which are referenced by encoding
			PdfCosDictionary charProcDict = pdfFont[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcDict != null)
			{
				//add glyph descriptions from char procs
				cffFont.OpenControl(charProcDict);
			}

			return type3Parser;

			#endregion
		}

		#endregion
	}
}
