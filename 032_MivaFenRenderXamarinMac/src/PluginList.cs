/*
 * Turns PDF font dictionaries into FileToken records that the renderer uses: FormatTemplate
 * handles simple fonts, AttachToolbar handles composite fonts through ParseCidFont, and
 * ClonePackage handles fonts built from FontMatrix, FontBBox and CharProcs. Each path first
 * resolves a font program into OrderSymbol, using LoadFontDescriptor (substitution map, embedded
 * stream, or a named or default font obtained from PluginSet.OrderServer). It then fills the
 * code-to-glyph table in BuildEncoding and the width ranges in BuildWidths. That order matters,
 * because both builders dereference OrderSymbol.SearchDeployment, and the width fallback reads the
 * encoding names that BuildEncoding stores. Substitution fonts are cached in
 * substitution.IncreaseTreeNode, so several PDF fonts can share one loaded OrderSymbol.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Services;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using System.IO;
using MivaFen.Graphics;
using System.Collections.Generic;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Holds only static members, so it keeps no state of its own; the only shared state is the
	/// substitution cache passed in by callers.
	/// </summary>
	class PluginList
	{
		#region internal methods

		/// <summary>
		/// На вход подается словарь описывающий настоящий шрифт, выделяются необходимые параметры и строитися маппинг шрифт
		/// Возвращает словарь описывающий mapped шрифт
		/// </summary>
		/// <param name="fontDict">Словарь описывающий шрифт</param>
		/// <param name="substitution"></param>
		/// <returns></returns>
		internal static FileToken FormatTemplate(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			// выделим данные по шрифту
			string baseFont = fontDict.GetKeyValueAsString (PdfNames.BaseFont, "");
			string subtype = fontDict.GetKeyValueAsString (PdfNames.Subtype, "");
			// True when the Encoding entry is absent or is anything other than a dictionary, such
			// as a name.
			bool isAnsiEnc = !(fontDict [PdfNames.Encoding] as PdfCosDictionary != null);

			// словарь с найдеными параметрами
			FileToken result = new FileToken();
						
			PdfCosDictionary fontDescriptor;
			// A font with a descriptor goes through full program resolution; a font without one
			// gets a default font looked up by its BaseFont name.
			if ((fontDescriptor = fontDict [PdfNames.FontDescriptor] as PdfCosDictionary) != null)
				LoadFontDescriptor (result, fontDescriptor, baseFont, subtype, false, substitution);
			else
			{
				// One specific BaseFont value forces ANSI encoding for the default font, whatever
				// its Encoding entry says.
				if (baseFont == ComponentLoader.AttachToolbar(37511))
					isAnsiEnc = true;

				SetDefaultFont (result, baseFont, false, isAnsiEnc);
			}

			// Null means no font program was found, so encoding and widths are built only for a
			// resolved font; callers must handle a null result.
			if (result.OrderSymbol.SearchDeployment == null)
				return null;

			// выделим кодировку
	
			BuildEncoding(result, fontDict);

			// выделим ширину
			BuildWidths (result, fontDict);
				
			return result;
		}

		/// <summary>
		/// Функция разделяет словарь на два - описывающий descendant font и имеющий тип type0 и обычный CIDFont
		/// </summary>
		/// <param name="fontDict"></param>
		/// <param name="substitution"></param>
		/// <returns></returns>
		internal static FileToken AttachToolbar(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			// Выделим дочерний шрифт
			PdfCosArray descFonts;
			// DescendantFonts must be a non-empty array, and only its first element is used.
			if ((descFonts = fontDict [PdfNames.DescendantFonts] as PdfCosArray) == null || descFonts.Length == 0)
				return null;

			PdfCosDictionary desFont;
			if ((desFont = descFonts [0] as PdfCosDictionary) == null)
				return null;

			string desFontSubType = desFont.GetKeyValueAsString (PdfNames.Subtype, "");

			// Only two descendant subtypes are accepted; any other subtype yields null.
			if (desFontSubType != ComponentLoader.AttachToolbar(41918) && desFontSubType != ComponentLoader.AttachToolbar(41945))
				return null;
						
			// выделим данные по шрифту
			PdfCosObject encoding = fontDict [PdfNames.Encoding];
			PdfCosStream toUnicode = fontDict [PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDict.GetKeyValueAsString (PdfNames.BaseFont, "");
			string desBaseFont = desFont.GetKeyValueAsString (PdfNames.BaseFont, "");
			// Writes the parent's BaseFont into the descendant dictionary, so ParseCidFont
			// resolves the font and its substitution keys by the parent name; this changes the
			// document's dictionary in place.
			if (baseFont != desBaseFont)
				desFont [PdfNames.BaseFont] = new PdfCosName (baseFont);

			return ParseCidFont (desFont, encoding, toUnicode, substitution);
		}

		/// <summary>
		/// Функция доопределяет фрагменты словаря originalFont (fonth, wid, rest), которых не было в шрифте unEmbared шрифте
		/// Функция пытается определить fh (fontheight) шрифты - && (или) подбирает его под имя (или) используя изначальную информацию
		/// Далее пытается дсконструировать недостающую ширину glyphs и информацию об FontBBox глифов
		/// </summary>
		/// <param name="font"></param>
		/// <param name="descriptor"></param>
		private static void LoadFontDescriptor (FileToken font, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;

			// The fallback name is used only to load and identify the program; the substitution
			// keys below are still built from baseFont.
			if (fontName == "")
				fontName = descriptor.GetKeyValueAsString (PdfNames.FontName, "");						

			// Absent descriptor keys read as 0; MissingWidth later becomes the default width in
			// BuildWidths.
			font.UpdatePath = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			font.ChangeDrive = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			font.ResolveMenu = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			font.ChangeMenu = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			font.GeneratePlugin = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			font.AllocateConfig = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			font.SelectBookmark = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
			
			PdfCosStream fontFile, fontFile2, fontFile3;
			fontFile = descriptor [PdfNames.FontFile] as PdfCosStream;
			fontFile2 = descriptor [PdfNames.FontFile2] as PdfCosStream;
			fontFile3 = descriptor [PdfNames.FontFile3] as PdfCosStream;

			// Picks the first stream present, in the order FontFile, FontFile2, FontFile3.
			PdfCosStream FontFile = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
			// PrintForm marks the font as embedded; every substitution branch below resets it to
			// false.
			font.PrintForm = FontFile != null;
			
			// Substitution is tried in a fixed priority: a fixed key, then baseFont plus a suffix,
			// then the embedded stream, then the exact baseFont key, then a fixed fallback key,
			// then a registry check, and finally a named font.
			if (substitution != null)
			{
				if (substitution.Mappings.ContainsKey(ComponentLoader.AttachToolbar(41972)))
				{
					// The first font that uses a mapping key loads the mapped stream and caches
					// this FileToken; later fonts copy the cached OrderSymbol, so they share one
					// font object.
					if (!substitution.IncreaseTreeNode.ContainsKey(ComponentLoader.AttachToolbar(41972)))
					{
						bool v = LoadExternalFont(font, fontName, subtype, substitution.Mappings[ComponentLoader.AttachToolbar(41972)], false, isCidFont);
						substitution.IncreaseTreeNode[ComponentLoader.AttachToolbar(41972)] = font;
					}

					font.OrderSymbol = substitution.IncreaseTreeNode[ComponentLoader.AttachToolbar(41972)].OrderSymbol;
					font.PrintForm = false;
				}
				else if (substitution.Mappings.ContainsKey (baseFont + ComponentLoader.AttachToolbar(42025))) {
					if (!substitution.IncreaseTreeNode.ContainsKey (baseFont + ComponentLoader.AttachToolbar(42025)))
					{
						LoadExternalFont (font, fontName, subtype, substitution.Mappings [baseFont + ComponentLoader.AttachToolbar(42025)], false, isCidFont);
						substitution.IncreaseTreeNode [baseFont + ComponentLoader.AttachToolbar(42025)] = font;
					}

					font.OrderSymbol = substitution.IncreaseTreeNode [baseFont + ComponentLoader.AttachToolbar(42025)].OrderSymbol;
					font.PrintForm = false;
				}
				else if (FontFile != null) {
					bool value = LoadExternalFont(font, fontName, subtype, FontFile, isCidFont);
				}
				else if(substitution.Mappings.ContainsKey(baseFont)) {
					if (!substitution.IncreaseTreeNode.ContainsKey (baseFont))
					{
						bool v = LoadExternalFont (font, fontName, subtype, substitution.Mappings [baseFont], false, isCidFont);
						substitution.IncreaseTreeNode [baseFont] = font;
					}

					font.OrderSymbol = substitution.IncreaseTreeNode [baseFont].OrderSymbol;
					font.PrintForm = false;
				}
				else if (substitution.Mappings.ContainsKey (ComponentLoader.AttachToolbar(42062))) {
					if (!substitution.IncreaseTreeNode.ContainsKey (ComponentLoader.AttachToolbar(42062)))
					{
						bool v = LoadExternalFont (font, fontName, subtype, substitution.Mappings [ComponentLoader.AttachToolbar(42062)], false, isCidFont);
						substitution.IncreaseTreeNode [ComponentLoader.AttachToolbar(42062)] = font;
					}

					font.OrderSymbol = substitution.IncreaseTreeNode [ComponentLoader.AttachToolbar(42062)].OrderSymbol;
					font.PrintForm = false;
				}
				else if (!isCidFont && TreeNodeHelper.RebuildRegistry (fontName))
				{
					if (subtype != ComponentLoader.AttachToolbar(3206))
						SetDefaultFont (font, baseFont, true, false);
					else
						SetNamedFont (font, baseFont, subtype, true, isCidFont);
				}
				else
				{
					SetNamedFont (font, baseFont, subtype, true, isCidFont);
				}
			}
			else if (FontFile != null)
			{
				bool value = LoadExternalFont(font, fontName, subtype, FontFile, isCidFont);
			}
			else if (!isCidFont && TreeNodeHelper.RebuildRegistry (fontName))
			{
				if (subtype != ComponentLoader.AttachToolbar(3206))
					SetDefaultFont (font, baseFont, true, false);
				else
					SetNamedFont (font, baseFont, subtype, true, isCidFont);
			}
			else
			{
				SetNamedFont (font, baseFont, subtype, true, isCidFont);
			}
			
			// Non-CID fonts always end with some program through a fixed default name; CID fonts
			// can stay unresolved, which makes ParseCidFont return null.
			if (font.OrderSymbol == null || font.OrderSymbol.SearchDeployment == null) {
				if (!isCidFont)
					SetDefaultFont (font, ComponentLoader.AttachToolbar(42079), false, false);
			}
		}

		/// <summary>
		/// Установить дефолтный шрифт.
		/// </summary>
		private static void SetDefaultFont(FileToken font, string fontName, bool isSubstitute, bool ansiEncoding)
		{
			font.PrintForm = false;
			// Looks up the font with no stream and an empty subtype, passing the ANSI choice
			// through.
			font.OrderSymbol = PluginSet.OrderServer(null, "", fontName, 0, true, false, ansiEncoding);

			// Replaces the descriptor's Flags with the flags of the font program that was found,
			// which changes how BuildEncoding treats the symbolic bit.
			if (font.OrderSymbol.SearchDeployment != null)
				font.UpdatePath = font.OrderSymbol.SearchDeployment.ReduceDeployment;
		}

		/// <summary>
		/// Доконструирует недостающую информацию 
		/// Если используется non/embadded дефолтный шрифт, тотать он выбирается по флагу и сгениммому имени (fontName)
		/// Иначе строится из embedded шрифта по соданным маппингам и тд
		/// </summary>
		/// <param name="font"></param>
		/// <param name="fontName"></param>
		/// <param name="subtype"></param>
		private static void SetNamedFont(FileToken font, string fontName, string subtype, bool isSubstitute, bool isCidFont)
		{
			font.PrintForm = false;

			// Unlike SetDefaultFont, passes the subtype and the CID flag, never requests ANSI
			// encoding, and keeps the descriptor's Flags.
			font.OrderSymbol = PluginSet.OrderServer(null, subtype, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// Пробуем создать внешний шрифт
		/// </summary>
		/// <param name="font"></param>
		/// <param name="fontName"></param>
		/// <param name="subtype"></param>
		/// <param name="fontFile"></param>
		/// <returns></returns>
		private static bool LoadExternalFont(FileToken font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// A Subtype entry on the stream dictionary overrides the font's own subtype, which
			// FontFile3 streams carry.
			subtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);
			PdfStream mappedFontStream = fontFile.DecodedStream;

			// Uses the decoded data and marks the result as embedded.
			return LoadExternalFont(font, fontName, subtype, mappedFontStream, true, isCidFont);
		}

		/// <summary>
		/// Создание внешнего шрифта
		/// </summary>
		/// <param name="fontName"></param>
		/// <returns></returns>
		private static bool LoadExternalFont(FileToken font, string fontName, string subtype, Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			// The position is saved and restored so that the same stream, such as a cached mapping
			// stream, can be read again from its original offset.
			long postStreamPosition = fontStream.Position;

			font.PrintForm = isEmbedded;
			font.OrderSymbol = PluginSet.OrderServer(fontStream, subtype, fontName, 0, true, isCidFont, false);

			fontStream.Position = postStreamPosition;
			// Reports success only as whether OrderSymbol is non-null; the caller must still check
			// SearchDeployment.
			return font.OrderSymbol != null;
		}

		/// <summary>
		/// Доконструирует ширину шрифта - Encoding с учетом имеющихся маппингов
		/// </summary>
		/// <param name="font"></param>
		/// <param name="fontDict"></param>
		private static void BuildEncoding(FileToken font, PdfCosDictionary fontDict)
		{
			ControlConverter fontBin = font.OrderSymbol.SearchDeployment;

			int platformId = 0;
			// Bit value 4 of the descriptor Flags is the PDF symbolic flag; it changes which cmap
			// subtables and default encodings are used.
			bool legacyFontFile = ((font.UpdatePath & 4) == 4);

			OtfEncodingRecordTable encTable = null;
			
			// The first encoding record is the default when no later rule matches.
			if (fontBin.SortStore != null)
				if (fontBin.SortStore.Length != 0)
					encTable = fontBin.SortStore [0];

			MethodCollection foundTable = fontBin.BatchBuildConfig;

			if (fontBin.SortStore != null)
			{
				// Every record is tested and the last match wins. For the firstValues kind, a
				// platform 7 record or a (3,1) record is chosen; for the previousFilter kind,
				// (1,0) or (3,1) is chosen, and (3,0) only for symbolic fonts.
				for (platformId = 0; platformId < fontBin.SortStore.Length; platformId++)
				{
					OtfEncodingRecordTable etmp = fontBin.SortStore [platformId];

					if (foundTable == MethodCollection.firstValues)
					{
						if (etmp.PlatformID == 7)
							encTable = etmp;
						else if (etmp.PlatformID == 3)
						{
							if (etmp.EncodingID == 1)
								encTable = etmp;
						}
					}
					else if(foundTable == MethodCollection.previousFilter)
					{
						if (etmp.PlatformID == 1 && etmp.EncodingID == 0)
							encTable = etmp;
						else if (etmp.PlatformID == 3 && etmp.EncodingID == 1)
							encTable = etmp;
						else if (legacyFontFile)
						{
							if (etmp.PlatformID == 3)
							{
								if (etmp.EncodingID == 0)
									encTable = etmp;
							}
						}
					}					
				}
			}

			if (encTable != null)
				fontBin.AttachVector = encTable;

			int javaControlReplace = 0;
			// Cmap maps each of the 256 single-byte codes to a glyph id; Encoding holds the glyph
			// name per code, where null means no name.
			ushort[] Cmap = new ushort[256];
			string[] Encoding = new string[0x100];

			// A name encoding is expanded to a full 256-entry name array by
			// QueueSet.InsertNetwork.
			PdfCosName encName = fontDict [PdfNames.Encoding] as PdfCosName;

			if (encName != null)
			{
				Encoding = QueueSet.InsertNetwork(encName.Value);
			}
			else
			{
				PdfCosDictionary dictEnc = fontDict [PdfNames.Encoding] as PdfCosDictionary;
				if (dictEnc != null)
				{
					PdfCosName baseEnc = dictEnc [PdfNames.BaseEncoding] as PdfCosName;

					if (baseEnc != null)
					{
						Encoding = QueueSet.InsertNetwork(baseEnc.Value);
					}
					else
					{
						// With no BaseEncoding, only non-embedded, non-symbolic fonts get the
						// fixed default base; embedded or symbolic fonts start from the array of
						// nulls.
						if (!font.PrintForm && !legacyFontFile)
							Encoding = QueueSet.InsertNetwork(ComponentLoader.AttachToolbar(37404));
					}

					PdfCosArray Differences = dictEnc [PdfNames.Differences] as PdfCosArray;

					if (Differences != null)
					{
						// Each number sets the current code and each following name fills that
						// code and then advances it. For example, [32 /space /exclam] gives code
						// 32 'space' and code 33 'exclam'; codes outside 0..255 are ignored.
						for (int i = 0; i < Differences.Length; i++)
						{
							PdfCosNumber num = Differences [i] as PdfCosNumber;
							if (num != null)
							{
								javaControlReplace = (int)num.Value;
							}

							PdfCosName gname = Differences [i] as PdfCosName;

							if (gname != null && javaControlReplace >= 0 && javaControlReplace < Encoding.Length)
							{
								// Drops the first character of the name value; a name of length 1
								// or less is skipped and does not advance the code.
								if (gname.Value.Length > 1)
									Encoding [javaControlReplace++] = gname.Value.Substring (1);
							}
						}
					}
				}
				else
				{
					// With no Encoding entry: an embedded firstValues-kind font uses its own
					// built-in names, a non-embedded non-symbolic font uses the fixed default, and
					// otherwise DisableEmulator picks one of two encodings or leaves every name
					// null.
					if (font.PrintForm && font.OrderSymbol.SearchDeployment.BatchBuildConfig == MethodCollection.firstValues)
						Encoding = (font.OrderSymbol.SearchDeployment as PartitionAttribute).TestDisk;
					else if (!font.PrintForm && !legacyFontFile)
						Encoding = QueueSet.InsertNetwork(ComponentLoader.AttachToolbar(37404));
					else
					{
						if (font.OrderSymbol.SearchDeployment.DisableEmulator == ComponentLoader.AttachToolbar(42102))
							Encoding = QueueSet.InsertNetwork(ComponentLoader.AttachToolbar(3271));
						else if (font.OrderSymbol.SearchDeployment.DisableEmulator == ComponentLoader.AttachToolbar(42115))
							Encoding = QueueSet.InsertNetwork(ComponentLoader.AttachToolbar(37511));
					}
				}
			}

			fontBin.TestDisk = Encoding;
			
			// First pass: each code's glyph is taken straight from ReplaceControl(code); the
			// passes below can overwrite codes that have a name.
			for (int ic = 0; ic < 256; ic++)
			{
				Cmap [ic] = (ushort)fontBin.ReplaceControl(ic);
			}
		
			string subtype = fontDict.GetKeyValueAsString (PdfNames.Subtype, "");

			// The PDF Subtype overrides the lookup kind that was read from the font program.
			if (subtype == ComponentLoader.AttachToolbar(3176) || subtype == ComponentLoader.AttachToolbar(3189))
			{
				foundTable = MethodCollection.firstValues;

				if (fontBin is DeviceDesigner)
					foundTable = (fontBin as DeviceDesigner).AllocateAssembly;

				if (fontBin is AssemblyService)
					foundTable = MethodCollection.previousFilter;
			}
			else if (subtype == ComponentLoader.AttachToolbar(3206))
			{
				if (fontBin is BuilderStack || fontBin is TreeNodeHelper)
					foundTable = MethodCollection.firstValues;
				else
				{
					if (fontBin is DeviceDesigner)
						foundTable = (fontBin as DeviceDesigner).AllocateAssembly;
					else
						foundTable = MethodCollection.previousFilter;
				}
			}
			else if (subtype == ComponentLoader.AttachToolbar(41918))
			{
				foundTable = MethodCollection.firstValues;
			}
			else if (subtype == ComponentLoader.AttachToolbar(41945))
				foundTable = MethodCollection.previousFilter;

			if (foundTable == MethodCollection.firstValues)
			{
				// Name-based lookup: each named code gets the glyph that InsertProject returns for
				// the name.
				for (platformId = 0; platformId < 256; platformId++)
				{
					if (Encoding [platformId] != null)
						Cmap [platformId] = (ushort)fontBin.InsertProject(Encoding [platformId]);
				}
			}
			else if (foundTable == MethodCollection.previousFilter)
			{
				// For a non-symbolic font with a platform 3 table, names go through the Adobe
				// Glyph List to Unicode. For example, 'A' gives 0x41 and then
				// ReplaceControl(0x41); a name with no Unicode value maps to glyph 0.
				if (!legacyFontFile && fontBin.AttachVector != null && fontBin.AttachVector.PlatformID == 3)
				{
					for (platformId = 0; platformId < 256; platformId++)
					{
						if (Encoding [platformId] != null)
						{
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(Encoding [platformId]);

							if (unicode == 0) {

								Cmap [platformId] = 0;
							}
							
							else
								Cmap [platformId] = (ushort)fontBin.ReplaceControl(unicode);
						}
					}
				}
				else if (!legacyFontFile && fontBin.AttachVector != null && fontBin.AttachVector.PlatformID == 1)
				{
					for (platformId = 0; platformId < 256; platformId++)
					{
						if (Encoding [platformId] != null)
						{
							// Uses the name's index in QueueSet.lockHandle as the character code;
							// index 0 or not found (-1) falls back to lookup by name.
							javaControlReplace = System.Array.IndexOf(QueueSet.lockHandle, Encoding [platformId]);
							if (javaControlReplace <= 0)
								Cmap [platformId] = (ushort)fontBin.InsertProject(Encoding [platformId]);
							else
								Cmap [platformId] = (ushort)fontBin.ReplaceControl(javaControlReplace);
						}
					}
				}
				else if(fontBin.AttachVector == null || fontBin.AttachVector.Encoding != PdfFontEncoding.ETMac)
				{
					for (platformId = 0; platformId < 256; platformId++)
					{
						if (Encoding [platformId] != null)
						{
							// Looks up by name first and falls back to the raw code when the name
							// gives glyph 0.
							Cmap [platformId] = (ushort)fontBin.InsertProject(Encoding [platformId]);

							if (Cmap [platformId] == 0)
								Cmap [platformId] = (ushort)fontBin.ReplaceControl(platformId);
						}
					}
				}
			}

			// Codes that have a glyph but no name take a name from fontBin.TestDisk if it has one,
			// otherwise from QueueSet.childManager.
			for (platformId = 0; platformId < 256; platformId++)
			{
				if (Cmap [platformId] != 0 && Encoding [platformId] == null)
				{
					if (fontBin.TestDisk != null)
					{
						if (fontBin.TestDisk [platformId] != null)
						{
							Encoding [platformId] = fontBin.TestDisk [platformId];
							continue;
						}
					}

					Encoding [platformId] = QueueSet.childManager [platformId];
				}
			}
			
			fontBin.TestDisk = Encoding;
			font.ReplaceGroup = Cmap;
			// When the Encoding entry was a name, that name is kept on ExitReference.
			font.ExitReference = TreeNodeList.UpdatePath(true, 1);

			if (encName != null)
				font.ExitReference.ToggleBuilder = encName.Value;
		}


		/// <summary>
		/// Функция достраивает данные по ширине - если данных не было - строит из по данным взятым с эталонного шрифта соостветствующего найдеому имени
		/// Если данные есть - просто сохраняет их в открываемый файл
		/// К этой функции будет идти поиск эталонного шрифта
		/// </summary>
		/// <param name="fontDict"></param>
		private static void BuildWidths(FileToken font, PdfCosDictionary fontDict)
		{
			// Simple fonts use widths exactly as written, with scale 1.
			BuildWidths(font, fontDict, 1);
		}

		/// <summary>
		/// Функция достраивает данные по ширине - если данных не было - строит из по данным взятым с эталонного шрифта соостветствующего найдеому имени
		/// Если данные есть - просто сохраняет их в открываемый файл
		/// К этой функции будет идти поиск эталонного шрифта
		/// </summary>
		/// <param name="fontDict"></param>
		private static void BuildWidths(FileToken font, PdfCosDictionary fontDict, double scale)
		{
			// Puts MissingWidth into slot 2 of the existing IncreaseDockingPane, the default-width
			// slot; the branch without Widths replaces the whole array.
			font.IncreaseDockingPane [2] = (ushort) font.SelectBookmark;
			
			PdfCosArray widths = fontDict [PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int FirstChar = (int)fontDict.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int LastChar = (int) fontDict.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// Invalid bounds collapse to the single code 0, so at most one width is read.
				if (FirstChar < 0 || LastChar > 255 || FirstChar > LastChar)
					FirstChar = LastChar = 0;

				int initW = 0;

				// Stores one triple (first, last, width) per code. For example, FirstChar 32,
				// LastChar 34 and Widths [250 333 408] give {32,32,250, 33,33,333, 34,34,408}.
				font.FreeServer = new int[(LastChar - FirstChar + 1) * 3];

				int wc = (LastChar - FirstChar) + 1;

				// A Widths array shorter than the range leaves the trailing triples at 0.
				if (wc > widths.Length)
					wc = widths.Length;

				for (int i = 0; i < wc; i++)
				{
					// Type3 fonts pass M11*1000 as the scale; with FontMatrix M11 = 0.001 a width
					// of 500 stays 500.
					initW = (int)(widths.GetElementAsNumber(i) * scale);

					font.FreeServer [3 * i] = i + FirstChar;
					font.FreeServer [3 * i + 1] = i + FirstChar;
					font.FreeServer [3 * i + 2] = initW;
				}
				return;
			}
			else
			{
				// With no Widths, the default width is 1000 over codes 0..0xffff, and per-code
				// widths come from TreeNodeHelper.FreeContext using the base font name and the
				// encoding names BuildEncoding stored.
				font.IncreaseDockingPane = new int[]{ 0, 0xffff, 1000 };
				
				string baseFont = fontDict.GetKeyValueAsString (PdfNames.BaseFont, "");
				if (baseFont == "")
					baseFont = ComponentLoader.AttachToolbar(3142);

				font.FreeServer = TreeNodeHelper.FreeContext (baseFont, font.OrderSymbol.SearchDeployment.TestDisk);
			}
		}

		/// <summary>
		/// Разбор описаного параметрами без кодрования подкласса - Descendant
		/// </summary>
		/// <param name="desFont"></param>
		/// <param name="encoding"></param>
		/// <param name="toUnicode"></param>
		/// <returns></returns>
		private static FileToken ParseCidFont(PdfCosDictionary desFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			FileToken result = new FileToken();
			PdfCosDictionary fontDescriptor = desFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
				return null;

			string ordering = "";

			PdfCosDictionary cidSysyem = desFont [PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSysyem != null)
			{
				string registry = cidSysyem.GetKeyValueAsString(PdfNames.Registry, "");
				string order = cidSysyem.GetKeyValueAsString(PdfNames.Ordering, "");
				// Combines Registry and Ordering with a fixed separator; the result is compared
				// with known orderings below.
				ordering = registry + ComponentLoader.AttachToolbar(37401) + order;
			}

			PdfCosName egName = encoding as PdfCosName;

			if (egName != null)
			{
				// Two specific predefined names select UpdatePath with true or false; any other
				// name goes to TreeNodeList.AllocateConfig.
				if (egName.Value == ComponentLoader.AttachToolbar(42140))
					result.ExitReference = TreeNodeList.UpdatePath (true, 2);
				else if (egName.Value == ComponentLoader.AttachToolbar(42163))
					result.ExitReference = TreeNodeList.UpdatePath (false, 2);
				else
					result.ExitReference = TreeNodeList.AllocateConfig (egName.Value);
			}
			else if (encoding is PdfCosStream)
			{
				// An embedded CMap stream is matched first by its CMapName against two known names
				// and otherwise parsed from the stream by ChangeDrive.
				PdfCosName cMapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				
				if (cMapName != null)
				{
					if (cMapName.Value == ComponentLoader.AttachToolbar(42186))
					{
						result.ExitReference = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(759));
					}
					else if (cMapName.Value == ComponentLoader.AttachToolbar(42205))
					{
						result.ExitReference = TreeNodeList.UpdatePath(true, 2);
					}
				}

				if (result.ExitReference == null)
					result.ExitReference = TreeNodeList.ChangeDrive((PdfCosStream)encoding);
			}

			// Without a resolved CMap, for example an absent Encoding entry or one of another
			// type, the font is rejected.
			if (result.ExitReference == null)
				return null;

			string desFontSubType = desFont.GetKeyValueAsString (PdfNames.Subtype, "");
			// Passes isCidFont as true, so LoadFontDescriptor applies no default-name fallback and
			// an unresolved program shows up as a null SearchDeployment.
			LoadFontDescriptor (result, fontDescriptor, desFont.GetKeyValueAsString (PdfNames.BaseFont, ""), desFontSubType, true, substitution);

			ControlConverter fontBin = result.OrderSymbol.SearchDeployment;
			if (fontBin == null)
				return null;

			MethodCollection foundTable = fontBin.BatchBuildConfig;
			PdfCosStream cidToGidMap = desFont [PdfNames.CIDToGIDMap] as PdfCosStream;

			if (cidToGidMap != null)
			{
				PdfStream PdfStream = cidToGidMap.DecodedStream;

				// Each CID maps to a big-endian 16-bit glyph id. For example, bytes 0x01 0x02 give
				// 258; an odd trailing byte is ignored.
				result.ReplaceGroup = new ushort[PdfStream.Length / 2];

				for (int i = 0; i < result.ReplaceGroup.Length; i++)
				{
					result.ReplaceGroup[i] = (ushort)((PdfStream.ReadByte() << 8) + PdfStream.ReadByte());
				}
			}
			else if (!result.PrintForm)
			{
				// For a non-embedded font with no map, FreeAction is called on the program and
				// SearchOutline is chosen from five known orderings; any other ordering leaves it
				// unset.
				fontBin.FreeAction();

				if (ordering == ComponentLoader.AttachToolbar(42226))
					result.SearchOutline = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(339));
				else if (ordering == ComponentLoader.AttachToolbar(42247))
					result.SearchOutline = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(372));
				else if (ordering == ComponentLoader.AttachToolbar(42266))
					result.SearchOutline = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(403));
				else if (ordering == ComponentLoader.AttachToolbar(42291))
					result.SearchOutline = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(440));
				else if (ordering == ComponentLoader.AttachToolbar(42316))
					result.SearchOutline = TreeNodeList.AllocateConfig(ComponentLoader.AttachToolbar(477));
			}
			
			result.AllocateVector = result.ExitReference.SearchDeployment;

			// For these two lookup kinds the map is read again with PdfNumberReader.ReadUShort,
			// and the new array replaces ReplaceGroup.
			if (foundTable == MethodCollection.previousFilter || foundTable == MethodCollection.lockHandle)
			{
				PdfCosStream cidToGidMapDict = desFont [PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMapDict != null)
				{
					byte[] initBuffer = new byte[64];
					PdfStream PdfStream = cidToGidMapDict.DecodedStream;

					result.ReplaceGroup = new ushort[PdfStream.Length / 2];

					for (int i = 0; i < result.ReplaceGroup.Length; i++)
					{
						result.ReplaceGroup[i] = PdfNumberReader.ReadUShort(PdfStream, initBuffer);
					}
				}
			}

			// DW defaults to 1000 and is cast to ushort; it becomes the default width over CIDs
			// 0..0xffff.
			ushort DW = (ushort) desFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			result.IncreaseDockingPane = new int[]{ 0, 0xffff, DW };

			// содержимое флага W переносятся в таблицу result.FreeServer по правилам
			PdfCosArray wArray = desFont[PdfNames.W] as PdfCosArray;

			// Follows the PDF W syntax, where each entry is either 'c [w1 w2 ...]' or 'c_first
			// c_last w', and flattens it to (first, last, width) triples kept sorted by start CID.
			if (wArray != null)
			{
				int c_first, c_last, w, n2;
				PdfCosArray c;

				var list = new List<int>();
				int index = 0;

				n2 = wArray.Length;
				for (int n = 0; n < n2; n++)
				{
					// A lone trailing element has no widths and ends parsing.
					if (n + 1 >= n2)
						break;

					// The start CID is cast to ushort, so values outside 0..65535 wrap.
					c_first = (ushort)wArray.GetElementAsNumber(n);
					c = wArray[n + 1] as PdfCosArray;

					index = list.Count;

					// Scans back over the triples and inserts the new one after the last triple
					// whose start is at or below c_first. For example, with starts [10] an entry
					// starting at 1 goes to index 0.
					for (var i = list.Count - 3; i >= 0; i -= 3)
					{
						if (c_first >= list[i])
							break;

						index = i;
					}

					if (c != null)
					{
						for (int i = 0, l = c.Length; i < l; i++)
						{
							w = (int)c.GetElementAsNumber(i);
							list.Insert(index++, (ushort)(c_first + i));
							list.Insert(index++, (ushort)(c_first + i));
							list.Insert(index++, w);
						}
						n += 1;
					}
					else
					{
						// The range form needs three elements; an incomplete tail ends parsing.
						if (n + 2 >= n2)
							break;

						c_last = (int)wArray.GetElementAsNumber(n + 1);
						w = (int)wArray.GetElementAsNumber(n + 2);
						list.Insert(index++, c_first);
						list.Insert(index++, c_last);
						list.Insert(index++, w);
						n += 2;
					}
				}

				if (list.Count > 0)
				{
					// When the lowest start is not 0, a zero triple is prepended. For example, W
					// [1 [500 600] 10 20 700] gives {0,0,0, 1,1,500, 2,2,600, 10,20,700}.
					if (list[0] != 0)
					{
						list.InsertRange(0, new int[3]);
					}
				}

				result.FreeServer = list.ToArray();
			}

			// содержимое флага W2 переносятся в таблицу result.RebuildEditor
			PdfCosArray w2Array = desFont[PdfNames.W2] as PdfCosArray;

			// W2 follows the same scheme for vertical metrics, with quintuples (first, last, w1y,
			// vx, vy) instead of triples.
			if (w2Array != null)
			{
				int c_first, c_last, wy, vx, vy, n2;

				PdfCosArray c;

				var list = new List<int>();
				int index = 0;

				n2 = w2Array.Length;
				for (int n = 0; n < n2; n++)
				{
					if (n + 1 >= n2)
						break;

					c_first = (ushort)w2Array.GetElementAsNumber(n);
					c = w2Array[n + 1] as PdfCosArray;

					index = list.Count;

					for (var i = list.Count - 5; i >= 0; i -= 5)
					{
						if (c_first >= list[i])
							break;

						index = i;
					}

					// <шрифт1, w2_1_1, w2_1_2, w2_1_3, шрифт2, w2_2_1, w2_2_2, w2_2_3>
					if (c != null)
					{
						// The array form takes three numbers per CID; leftover elements beyond a
						// multiple of three are ignored.
						for (int i = 0, l = c.Length / 3; i < l; i++)
						{
							wy = (int)c.GetElementAsNumber(3 * i);
							vx = (int)c.GetElementAsNumber(3 * i + 1);
							vy = (int)c.GetElementAsNumber(3 * i + 2);
							list.Insert(index++, (ushort)(c_first + i));
							list.Insert(index++, (ushort)(c_first + i));
							list.Insert(index++, wy);
							list.Insert(index++, vx);
							list.Insert(index++, vy);
						}
						n += 1;
					}

					// <номер шрифта1, номер шрифта2, номер_w2_1, номер_w2_2, номер_w2_3>
					else
					{
						// The range form needs five elements; an incomplete tail ends parsing.
						if (n + 4 >= n2)
							break;

						c_last = (int)w2Array.GetElementAsNumber(n + 1);
						wy = (int)w2Array.GetElementAsNumber(n + 2);
						vx = (int)w2Array.GetElementAsNumber(n + 3);
						vy = (int)w2Array.GetElementAsNumber(n + 4);
						list.Insert(index++, c_first);
						list.Insert(index++, c_last);
						list.Insert(index++, wy);
						list.Insert(index++, vx);
						list.Insert(index++, vy);
						n += 4;
					}
				}

				if (list.Count > 0)
				{
					// As with W, a zero quintuple is prepended when the lowest start is not 0.
					if (list[0] != 0)
					{
						list.InsertRange(0, new int[5]);
					}
				}

				result.RebuildEditor = list.ToArray();
			}

			return result;
		}

		// For the less standard method of writing the font reference, in which no FontDescriptor is present
		/// <summary>
		/// Разбор описаного параметрами без кодрования шрифта - если информации не достаточно - начинает базироватся на имеояшихся возомжностях (самые вериятные значения)
		/// </summary>
		/// <param name="fontDict"></param>
		/// <returns></returns>
		internal static FileToken ClonePackage(PdfCosDictionary fontDict)
		{
			fontDict.GetKeyValueAsString (PdfNames.BaseFont, ""); // берем основное имя шрифта
			FileToken result = new FileToken();

			// Requests a program of a fixed subtype with no stream and no name; the result is used
			// through its DirectoryOptions form.
			result.OrderSymbol = PluginSet.OrderServer(null, ComponentLoader.AttachToolbar(3225), "", 0, false, false, false);

			DirectoryOptions type3f = result.OrderSymbol.SearchDeployment as DirectoryOptions;

			PdfCosArray fontMatrix = fontDict [PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrix != null)
			{
				// A FontMatrix is applied only when it has exactly six numbers; otherwise
				// SelectIcon keeps its previous value.
				if (fontMatrix.Length == 6)
				{
					double[] ar = MethodOptions.AttachToolbar(fontMatrix);
					type3f.SelectIcon= new PdfMatrix(ar[0], ar[1], ar[2], ar[3], ar[4], ar[5]);
				}
			}

			PdfCosArray fontBox = fontDict [PdfNames.FontBBox] as PdfCosArray;
			if (fontBox != null)
			{
				// A FontBBox is taken only when it has exactly four numbers.
				if (fontBox.Length == 4)
				{
					type3f.ConnectContext = MethodOptions.AttachToolbar(fontBox);
				}
			}

			// Replaces the glyph-space box with the same box transformed by the font matrix.
			type3f.ConnectContext = type3f.SelectIcon.TransformRectangle(
				type3f.ConnectContext[0], type3f.ConnectContext[1], type3f.ConnectContext[2], type3f.ConnectContext[3]);
						
			// No descriptor is resolved here, so BuildEncoding sees the FileToken's initial
			// PrintForm and Flags.
			BuildEncoding(result, fontDict);
			// Glyph-space widths are scaled into thousandths of text space. For example, M11 =
			// 0.002 turns a Widths value of 500 into 1000.
			BuildWidths(result, fontDict, type3f.SelectIcon.M11 * 1000);

			PdfCosDictionary charProcsDict = fontDict [PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcsDict != null)
			{
				// Glyph procedures are handed to the DirectoryOptions program only when CharProcs
				// is a dictionary.
				type3f.IncreaseToolbar(charProcsDict);
			}

			return result;
		}
		#endregion
	}
}
