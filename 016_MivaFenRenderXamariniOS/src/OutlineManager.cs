/*
 * Turns a PDF font dictionary into an OutlineLoader that the renderer consumes: the loaded font
 * program in JoinTemplate, a code-to-glyph table in UncheckDrive, an encoding object in Connect,
 * and width ranges in UnregisterEmulator, DisableActivator and ChangeNode. Three entry points
 * cover single-byte fonts (UpdateFile), fonts with a DescendantFonts array (CheckConnection) and
 * fonts whose glyphs are CharProcs streams (SearchTreeNode). Each creates a fresh OutlineLoader,
 * loads the font program first, then builds the glyph map, then the widths; BuildGlyphMap needs
 * JoinTemplate.SearchTreeNode already set. A PdfFontSubstitution supplies replacement font streams
 * and caches loaded results in SavePartition, keyed by mapping name.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using MivaFen;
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
	/// Only static helpers carry the logic; an instance holds no state.
	/// </summary>
	internal class OutlineManager
	{
		public OutlineManager()
		{
		}
		/// <summary>
		/// Returns null when no font program could be loaded; otherwise the result has its program,
		/// 256-entry glyph map and widths filled in that order.
		/// </summary>
		internal static OutlineLoader UpdateFile(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			string baseFontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// True whenever Encoding is not a dictionary: a name, a missing entry or any other
			// object type.
			bool canUseNonSymbolic = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;


			OutlineLoader fontInfo = new OutlineLoader();

			//none standard
			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				LoadFontDescriptor(fontInfo, fontDescriptor, baseFontName, subtype, false, fontSubstitution);
			}
			else
			{
				// Without a descriptor, one particular base font name forces canUseNonSymbolic on,
				// whatever the Encoding entry holds.
				if (baseFontName == PackageProvider.CheckConnection(37511))
				{
					canUseNonSymbolic = true;
				}

				LoadStandardFont(fontInfo, baseFontName, false, canUseNonSymbolic);

			}

			// The glyph map and widths read SearchTreeNode, so a font without a loaded program
			// stops here.
			if (fontInfo.JoinTemplate.SearchTreeNode == null) return null;

			BuildGlyphMap(fontInfo, fontDictionary);

			LoadWidths(fontInfo, fontDictionary);



			return fontInfo;
		}



		/// <summary>
		/// Only the first DescendantFonts entry is used, and its Subtype must equal one of two
		/// fixed strings; any other shape returns null.
		/// </summary>
		internal static OutlineLoader CheckConnection(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0) return null;

			PdfCosDictionary descendantFont = descendantFonts[0] as PdfCosDictionary;
			if (descendantFont == null) return null;

			string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != PackageProvider.CheckConnection(41918) &&
				subtype != PackageProvider.CheckConnection(41945))
			{
				return null;
			}

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string fontBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			if (baseFont != fontBaseFont)
			{
				// Writes the parent's BaseFont into the descendant dictionary itself, so the name
				// LoadCidFont and later readers of that dictionary see is the parent's.
				descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
			}

			return LoadCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
		}






		/// <summary>
		/// Fills metrics from the descriptor, then picks one source for the font program in a fixed
		/// order: two substitution keys, the embedded stream, a substitution keyed by the base font
		/// name, a catch-all substitution key, a standard font, and finally a system font.
		/// </summary>
		private static void LoadFontDescriptor(OutlineLoader fontInfo, PdfCosDictionary fontDescriptor, string baseFontName, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
		{


			// The descriptor's FontName is used only when the dictionary gave no BaseFont.
			string fontName = baseFontName;
			if (fontName == "") fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// Flags is kept as an int; BuildGlyphMap later tests its bit with value 4.
			fontInfo.DisposeStub = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			fontInfo.ListAssistant = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			fontInfo.JoinCommand = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			fontInfo.OpenContext = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			fontInfo.IncreaseDockingPane = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			fontInfo.RebuildMemory = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			fontInfo.DisconnectMenuItem = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// FontFile wins over FontFile2, which wins over FontFile3; all three missing leaves
			// fontStream null.
			PdfCosStream fontStream = (fontFile != null) ? fontFile
														  : (fontFile2 != null) ? fontFile2
																				: fontFile3;
			// Marks the font as embedded; BuildGlyphMap uses this to choose default encodings, and
			// every substitution branch below clears it again.
			fontInfo.IncreaseFunction = fontStream != null;
			//get external font replacement
			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(PackageProvider.CheckConnection(41972)))
			{
				// The first font hitting this key loads the mapped stream into its own fontInfo
				// and stores that whole object in SavePartition; later fonts copy only its
				// JoinTemplate. These first two keys win even over an embedded program.
				if (!fontSubstitution.SavePartition.ContainsKey(PackageProvider.CheckConnection(41972)))
				{
					bool result = LoadFontProgram(fontInfo, fontName, subtype, fontSubstitution.Mappings[PackageProvider.CheckConnection(41972)], false, isCidFont);
					fontSubstitution.SavePartition[PackageProvider.CheckConnection(41972)] = fontInfo;
				}
				fontInfo.JoinTemplate = fontSubstitution.SavePartition[PackageProvider.CheckConnection(41972)].JoinTemplate;
				fontInfo.IncreaseFunction = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFontName + PackageProvider.CheckConnection(42025)))
			{
				if (!fontSubstitution.SavePartition.ContainsKey(baseFontName + PackageProvider.CheckConnection(42025)))
				{
					bool result = LoadFontProgram(fontInfo, fontName, subtype, fontSubstitution.Mappings[baseFontName + PackageProvider.CheckConnection(42025)], false, isCidFont);
					fontSubstitution.SavePartition[baseFontName + PackageProvider.CheckConnection(42025)] = fontInfo;
				}
				fontInfo.JoinTemplate = fontSubstitution.SavePartition[baseFontName + PackageProvider.CheckConnection(42025)].JoinTemplate;
				fontInfo.IncreaseFunction = false;
			}
			else if (fontStream != null)
			{
				// Reached only when no higher-priority substitution key exists; the embedded
				// program is loaded with isEmbedded set.
				bool result = LoadFontProgram(fontInfo, fontName, subtype, fontStream, isCidFont);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFontName))
			{
				if (!fontSubstitution.SavePartition.ContainsKey(baseFontName))
				{
					bool result = LoadFontProgram(fontInfo, fontName, subtype, fontSubstitution.Mappings[baseFontName], false, isCidFont);
					fontSubstitution.SavePartition[baseFontName] = fontInfo;
				}

				fontInfo.JoinTemplate = fontSubstitution.SavePartition[baseFontName].JoinTemplate;
				fontInfo.IncreaseFunction = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(PackageProvider.CheckConnection(42062)))
			{
				if (!fontSubstitution.SavePartition.ContainsKey(PackageProvider.CheckConnection(42062)))
				{
					bool result = LoadFontProgram(fontInfo, fontName, subtype, fontSubstitution.Mappings[PackageProvider.CheckConnection(42062)], false, isCidFont);
					fontSubstitution.SavePartition[PackageProvider.CheckConnection(42062)] = fontInfo;
				}
				fontInfo.JoinTemplate = fontSubstitution.SavePartition[PackageProvider.CheckConnection(42062)].JoinTemplate;
				fontInfo.IncreaseFunction = false;
			}
			else if (!isCidFont && XmlFileService.UpdateCommand(fontName) && (subtype != PackageProvider.CheckConnection(3206)))
			{
				// Goes through LoadStandardFont, which can overwrite the descriptor's Flags in
				// DisposeStub with the standard font's value.
				LoadStandardFont(fontInfo, baseFontName, true, false);
			}
			else
			{
				LoadSystemFont(fontInfo, baseFontName, subtype, true, isCidFont);
			}


			// Last resort for non-CID fonts only: a fixed standard font name. CID fonts are left
			// empty and LoadCidFont returns null for them.
			if (fontInfo.JoinTemplate == null || fontInfo.JoinTemplate.SearchTreeNode == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(fontInfo, PackageProvider.CheckConnection(42079), false, false);
				}
			}
		}

		/// <summary>
		/// Loads a built-in font by name with no stream and an empty subtype, then copies the
		/// program's ConnectDirectory into DisposeStub, replacing any descriptor Flags.
		/// </summary>
		private static void LoadStandardFont(OutlineLoader fontInfo, string fontName, bool fromDescriptor, bool canUseNonSymbolic)
		{
			fontInfo.IncreaseFunction = false;
			fontInfo.JoinTemplate = ComponentType.AttachMenu(null, "", fontName, 0, true, false, canUseNonSymbolic);
			if (fontInfo.JoinTemplate.SearchTreeNode != null)
			{
				fontInfo.DisposeStub = fontInfo.JoinTemplate.SearchTreeNode.ConnectDirectory;
			}
		}

		/// <summary>
		/// Asks for a non-embedded program by name and subtype; the allowSubstitute argument is not
		/// read.
		/// </summary>
		private static void LoadSystemFont(OutlineLoader fontInfo, string fontName, string subtype, bool allowSubstitute, bool isCidFont)
		{
			fontInfo.IncreaseFunction = false;
			fontInfo.JoinTemplate = ComponentType.AttachMenu(null, subtype, fontName, 0, true, isCidFont, false);
		}

		private static bool LoadFontProgram(OutlineLoader fontInfo, string fontName,
														string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// A Subtype key on the stream itself overrides the one passed in; the passed value is
			// the fallback.
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
			PdfStream fontStream = fontFile.DecodedStream;

			return LoadFontProgram(fontInfo, fontName, subtype, fontStream, true, isCidFont);
		}
		private static bool LoadFontProgram(OutlineLoader fontInfo, string fontName,
														string subtype, Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			// Substitution streams in Mappings are reused for many fonts, so the read position is
			// saved and restored around the load.
			long stm_og_position = fontStream.Position;

			fontInfo.IncreaseFunction = isEmbedded;
			fontInfo.JoinTemplate = ComponentType.AttachMenu(fontStream, subtype, fontName, 0, true, isCidFont, false);

			fontStream.Position = stm_og_position;

			return fontInfo.JoinTemplate != null;
		}





		/// <summary>
		/// Builds the 256-entry code-to-glyph table: selects a cmap encoding record, picks per-code
		/// glyph names, then maps each code by a mode chosen from the dictionary Subtype and the
		/// program's class.
		/// </summary>
		private static void BuildGlyphMap(OutlineLoader fontInfo, PdfCosDictionary fontDictionary)
		{
			MenuScope pci = fontInfo.JoinTemplate.SearchTreeNode;
			int i = 0;



			// DisposeStub holds the descriptor Flags or the value LoadStandardFont copied in; only
			// the bit with value 4 is tested.
			bool isNonSymbolic = (fontInfo.DisposeStub & 4) == 4;

			OtfEncodingRecordTable encoding = null;
			// Defaults to the first cmap record; the loop below can replace it.
			if (pci.ExitControl != null && pci.ExitControl.Length > 0) encoding = pci.ExitControl[0];

			BuilderProvider encodingMode = pci.InsertTextFile;

			if (pci.ExitControl != null)
			{
				for (i = 0; i < pci.ExitControl.Length; i++)
				{
					OtfEncodingRecordTable enc = pci.ExitControl[i];

					// There is no break, so every matching record overwrites the previous one and
					// the last match is kept.
					if (encodingMode == BuilderProvider.containerCache)
					{
						// prefer encoding of the cmap directory table where platform id = 7 
						// if not exist or platform id != 7, prefer encoding of the cmap directory table where platform id = 3 and encoding id = 1 
						if (enc.PlatformID == 7)
						{
							encoding = enc;
						}
						else if (enc.PlatformID == 3)
						{
							if (enc.EncodingID == 1)
							{
								encoding = enc;
							}
						}
					}
					else if (encodingMode == BuilderProvider.uriCollection)
					{
						// prefer encoding of the cmap directory table where platform id = 3 and encoding id = 0, because this is common encoding in PDF files 
						// if not exist or platform id != 3, prefer encoding of the cmap directory table where platform id = 1 and encoding id = 0 
						// if not exist or platform id != 3 and == 1 and encoding id = 0 , prefer encoding of the cmap directory table where platform id = 3 and encoding id = 1 
						if (enc.PlatformID == 1)
						{
							// Same last-match rule here: with records (1,0) then (3,1), the loop
							// ends on (3,1); a (3,0) record counts only when the value-4 flag bit
							// is set.
							if (enc.EncodingID == 0)
							{
								encoding = enc;
								continue;
							}
						}

						if (enc.PlatformID == 3)
						{
							if (enc.EncodingID == 1)
							{
								encoding = enc;
								continue;
							}
						}
						// lets try to get 3, 0 if not exist, this is special for symbolic true type fonts e.g. Wingdings. 
						// this handle char codes > 0 and <= 0xff
						// the char codes are double mapped in the PDF file. This mean at 0x0c and at 0xf0c.
						// In this case only the char codes at 0x0c-0xff encoding displayed in the browser the chance codes at 0xf0c- can not seen.
						// I don't know how adobe acrobat handle this, but this works in the browser.

						if (isNonSymbolic)
						{
							// if fallback is needed this declaration is preferred
							if (enc.PlatformID == 3)
							{
								if (enc.EncodingID == 0)
								{
									encoding = enc;
									continue;
								}
							}
						}
					}

				}
			}


			// ClearResource keeps whatever the program already had when it has no cmap records.
			if (encoding != null) pci.ClearResource = encoding;



			int c = 0;

			// Starts as 256 empty slots; codes without a name stay null through the passes below.
			ushort[] glyphMap = new ushort[256];
			string[] charNames = new string[256];
			PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			// A name Encoding selects a whole table from TextFileSerializer and ignores
			// Differences.
			if (encodingName != null) charNames = TextFileSerializer.NavigateAssembly(encodingName.Value);
			else
			{
				PdfCosDictionary encodingX = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingX != null)
				{
					PdfCosName baseName = encodingX[PdfNames.BaseEncoding] as PdfCosName;
					if (baseName != null)
					{
						charNames = TextFileSerializer.NavigateAssembly(baseName.Value);
					}
					else if (!fontInfo.IncreaseFunction && !isNonSymbolic)
					{
						// No BaseEncoding, a non-embedded program and the value-4 bit clear give a
						// fixed default table; otherwise only Differences fill the empty array.
						charNames = TextFileSerializer.NavigateAssembly(PackageProvider.CheckConnection(37404));
					}

					// A number sets the current code and each following name fills the next slot,
					// without its first character: [24 /a /b 39 /c] fills codes 24, 25 and 39.
					// Names of length 1 or less are skipped and do not advance the code.
					PdfCosArray array = encodingX[PdfNames.Differences] as PdfCosArray;
					if (array != null)
					{
						for (i = 0; i < array.Length; i++)
						{
							PdfCosNumber number = array[i] as PdfCosNumber;
							if (number != null) c = (int)number.Value;

							PdfCosName cosName = array[i] as PdfCosName;
							if (cosName != null && c >= 0 && c < charNames.Length)
							{
								if (cosName.Value.Length > 1) charNames[c++] = cosName.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded program in containerCache mode supplies
					// its own glyph names from FormOptions.DetachEmulator.
					if (fontInfo.IncreaseFunction &&
						fontInfo.JoinTemplate.SearchTreeNode.InsertTextFile == BuilderProvider.containerCache)
					{
						//cff
						charNames = (fontInfo.JoinTemplate.SearchTreeNode as FormOptions).DetachEmulator;
					}
					else if (!fontInfo.IncreaseFunction && !isNonSymbolic)
					{
						charNames = TextFileSerializer.NavigateAssembly(PackageProvider.CheckConnection(37404));
					}
					else if (fontInfo.JoinTemplate.SearchTreeNode.LoadBookmark == PackageProvider.CheckConnection(42102))
					{
						// Otherwise the program's LoadBookmark value picks one of two fixed
						// tables; with no match charNames stays empty.
						charNames = TextFileSerializer.NavigateAssembly(PackageProvider.CheckConnection(3271));
					}
					else if (fontInfo.JoinTemplate.SearchTreeNode.LoadBookmark == PackageProvider.CheckConnection(42115))
					{
						charNames = TextFileSerializer.NavigateAssembly(PackageProvider.CheckConnection(37511));
					}
				}
			}


			// cmapMode starts from the program's own mode and is replaced below for five known
			// Subtype strings.
			BuilderProvider cmapMode = encodingMode;

			pci.DetachEmulator = charNames;
			// Every code first gets the glyph pci.EnableContext returns for it after the names are
			// attached; later passes replace only codes that have a name.
			for (i = 0; i < 256; i++) glyphMap[i] = (ushort)pci.EnableContext(i);


			string type = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// For the first two Subtype strings, name lookup is the default, a DeploymentInvoker
			// supplies its own mode and a TextFileConverter forces uriCollection.
			if (type == PackageProvider.CheckConnection(3176))
			{
				cmapMode = BuilderProvider.containerCache;
				if (pci is DeploymentInvoker) cmapMode = ((DeploymentInvoker)pci).FindTeltanex;
				if (pci is TextFileConverter) cmapMode = BuilderProvider.uriCollection;
			}
			else if (type == PackageProvider.CheckConnection(3189))
			{
				cmapMode = BuilderProvider.containerCache;
				if (pci is DeploymentInvoker) cmapMode = ((DeploymentInvoker)pci).FindTeltanex;
				if (pci is TextFileConverter) cmapMode = BuilderProvider.uriCollection;
			}
			else if (type == PackageProvider.CheckConnection(3206))
			{
				// For this Subtype, XmlFileService and TreeNodeStream programs look up by name,
				// DeploymentInvoker by its own mode and all others through the cmap branch.
				if (pci is XmlFileService || pci is TreeNodeStream)
				{
					cmapMode = BuilderProvider.containerCache;
				}
				else if (pci is DeploymentInvoker)
				{
					cmapMode = ((DeploymentInvoker)pci).FindTeltanex;
				}
				else
				{
					cmapMode = BuilderProvider.uriCollection;
				}
			}
			else if (type == PackageProvider.CheckConnection(41918))
			{
				// These two strings are the descendant subtypes accepted in CheckConnection, each
				// with a fixed mode.
				cmapMode = BuilderProvider.containerCache;
			}
			else if (type == PackageProvider.CheckConnection(41945))
			{
				cmapMode = BuilderProvider.uriCollection;
			}

			if (cmapMode == BuilderProvider.containerCache)
			{

				for (i = 0; i < 256; i++)
				{
					if (charNames[i] != null)
					{
						// Glyph ids are truncated to ushort.
						glyphMap[i] = (ushort)pci.AllocateLine(charNames[i]);
					}
				}
			}
			else if (cmapMode == BuilderProvider.uriCollection)
			{
				//for ttf fonts with a PDF non standard simple encoding it is record 3.0 usually not exist in strict sense.
				if (!isNonSymbolic && pci.ClearResource != null && pci.ClearResource.PlatformID == 3)
				{
					//The following procedure is used to map the character code to a glyph index:
					//    a) If the font contains an ‘cmap’ table for the (3, 0) platform/encoding,
					//    a character code shall be mapped to a glyph index whose value equals
					//    (PUA + c) where c is the character code, and PUA is the corresponding
					//    Unicode value shown in the inner column of Table 5.20. If the font
					//    contains a symbolic ‘cmap’ table for the (3, 0) platform/encoding, the value
					//    of PUA in Table 5.20 shall be the same for all fonts, otherwise, this method
					//    may fail.
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							// The name is turned into a Unicode value with the Adobe glyph list;
							// an unknown name gives 0, which maps the code to glyph 0.
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(charNames[i]);
							if (unicode == 0)
							{
								glyphMap[i] = 0;
							}
							else
							{
								glyphMap[i] = (ushort)pci.EnableContext(unicode);
							}
						}

					}
				}
				else if (!isNonSymbolic && pci.ClearResource != null && pci.ClearResource.PlatformID == 1)
				{
					//    b) If the font contains a ‘cmap’ table for the (1, 0) platform/encoding, a
					//     character code shall be mapped to a glyph index whose value equals (c +
					//     n – 31), where c is the character code and n is the integer in the range
					//     [0-255] that is obtained by looking up the c in the encoding arrays, and using
					//     the name of the glyph as the key.

					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							// The name's position in TextFileSerializer.filterInitialized is used
							// as the code; position 0 or not found (-1) falls back to lookup by
							// name.
							int num = Array.IndexOf(TextFileSerializer.filterInitialized, charNames[i]);
							if (num > 0)
							{
								glyphMap[i] = (ushort)pci.EnableContext(num);
							}
							else
							{
								glyphMap[i] = (ushort)pci.AllocateLine(charNames[i]);
							}
						}

					}
				}
				else if (pci.ClearResource == null || pci.ClearResource.Encoding != PdfFontEncoding.Symbol)
				{
					// Used with no cmap record or a non-Symbol one; a Symbol record with the
					// value-4 bit set or another platform leaves the first map untouched.
					for (i = 0; i < 256; i++)
					{
						//    c) For a nonsymbolic font, if the font contains neither an ‘cmap’, PDF viewer should
						//       apply the same procedure as described in step (b) for a symbolic TrueType font.               
						// Specifically, it shall follow the procedure for case (3, 0) if there is no ‘cmap’ table for (1, 0), and follow the procedure for case (1, 0) otherwise.

						if (charNames[i] != null)
						{
							// A name lookup of 0 falls back to the glyph for the raw code, so code
							// 65 named "x" missing from the font tries EnableContext(65).
							glyphMap[i] = (ushort)pci.AllocateLine(charNames[i]);
							if (glyphMap[i] == 0)
							{
								glyphMap[i] = (ushort)pci.EnableContext(i);
							}

						}

					}
				}



			}



			for (i = 0; i < 256; i++)
			{
				// Codes that reach a real glyph but have no name get one, first from the program's
				// own names, else from TextFileSerializer.addressMap.
				if (glyphMap[i] != 0 && charNames[i] == null)
				{
					if (pci.DetachEmulator != null && pci.DetachEmulator[i] != null)
						charNames[i] = pci.DetachEmulator[i];

					else charNames[i] = TextFileSerializer.addressMap[i];
				}
			}

			pci.DetachEmulator = charNames;

			// UncheckDrive always has 256 entries here, indexed by the one-byte character code.
			fontInfo.UncheckDrive = glyphMap;
			fontInfo.Connect = ControlConverter.ListAssistant(true, 1);
			// The encoding name is recorded only when Encoding was a plain name, not a dictionary.
			if (encodingName != null) fontInfo.Connect.CloneActivator = encodingName.Value;
		}

		private static void LoadWidths(OutlineLoader fontInfo, PdfCosDictionary fontDictionary)
		{
			LoadWidths(fontInfo, fontDictionary, 1);
		}

		/// <summary>
		/// Produces width triples {first code, last code, width}; widthScale multiplies each Widths
		/// entry before truncation to int.
		/// </summary>
		private static void LoadWidths(OutlineLoader fontInfo, PdfCosDictionary fontDictionary, double widthScale)
		{


			// Puts MissingWidth, truncated to ushort, into the default-width slot of the existing
			// triple; when Widths is missing the triple is replaced below, so it survives only
			// with a Widths array.
			fontInfo.DisableActivator[2] = (ushort)fontInfo.DisconnectMenuItem;

			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An out-of-range or reversed FirstChar/LastChar pair collapses to code 0 alone.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar) firstChar = lastChar = 0;

				int width = 0;
				// One triple per code: FirstChar 32, LastChar 34 and Widths [250 333 408] give
				// {32,32,250, 33,33,333, 34,34,408}.
				fontInfo.UnregisterEmulator = new int[(lastChar - firstChar + 1) * 3];
				int l = (lastChar - firstChar + 1);
				// A short Widths array leaves the tail triples as zeros.
				if (l > widths.Length) l = widths.Length;
				for (int i = 0; i < l; i++)
				{
					width = (int)(widths.GetElementAsNumber(i) * widthScale);

					fontInfo.UnregisterEmulator[i * 3] = i + firstChar;
					fontInfo.UnregisterEmulator[i * 3 + 1] = i + firstChar;
					fontInfo.UnregisterEmulator[i * 3 + 2] = width;
				}
			}
			else
			{
				// Without Widths, the default triple covers codes 0 to 65535 with width 1000, and
				// per-code widths come from XmlFileService.ClonePage using the glyph names.
				fontInfo.DisableActivator = new int[] { 0, 65535, 1000 };
				string baseFontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFontName == "") baseFontName = PackageProvider.CheckConnection(3142);
				fontInfo.UnregisterEmulator = XmlFileService.ClonePage(baseFontName, fontInfo.JoinTemplate.SearchTreeNode.DetachEmulator);
			}
		}

		/// <summary>
		/// Builds the descendant font: encoding object, program via LoadFontDescriptor,
		/// CID-to-glyph table, then W and W2 width runs. Returns null with no descriptor, no
		/// program or no usable encoding.
		/// </summary>
		private static OutlineLoader LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			OutlineLoader fontInfo = new OutlineLoader();

			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
			{
				//non convertable
				return null;
			}

			string fontPackage = "";
			PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string fontRegistry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string fontOrdering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

				// Registry and Ordering joined by a fixed separator; empty when CIDSystemInfo is
				// missing, which matches none of the package strings below.
				fontPackage = fontRegistry + PackageProvider.CheckConnection(37401) + fontOrdering;
			}

			//Encoding
			PdfCosName encodingName = encoding as PdfCosName;
			// Two fixed names get ListAssistant with opposite flags; any other name is resolved by
			// ControlConverter.DisconnectMenuItem.
			if (encodingName != null)
			{
				if (encodingName.Value == PackageProvider.CheckConnection(42140))
				{
					fontInfo.Connect = ControlConverter.ListAssistant(true, 2);
				}
				else if (encodingName.Value == PackageProvider.CheckConnection(42163))
				{
					fontInfo.Connect = ControlConverter.ListAssistant(false, 2);
				}
				else
				{
					fontInfo.Connect = ControlConverter.DisconnectMenuItem(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (cmapName != null)
				{
					if (cmapName.Value == PackageProvider.CheckConnection(42186))
					{
						fontInfo.Connect = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(759));
					}
					else if (cmapName.Value == PackageProvider.CheckConnection(42205))
					{
						fontInfo.Connect = ControlConverter.ListAssistant(true, 2);
					}
				}

				// A stream whose CMapName matches neither fixed name, or has none, is parsed
				// through ControlConverter.JoinCommand.
				if (fontInfo.Connect == null)
				{
					fontInfo.Connect = ControlConverter.JoinCommand(encoding as PdfCosStream);
				}
			}



			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
			// Runs even when Connect is still null, so a substitution program may be loaded and
			// cached in SavePartition before the null return below.
			LoadFontDescriptor(fontInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);
			MenuScope pci = fontInfo.JoinTemplate != null ? fontInfo.JoinTemplate.SearchTreeNode : null;

			if (pci == null) return null;

			BuilderProvider injectMode = pci.InsertTextFile;

			//CIDTOGIDMap
			PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

			if (cidToGidMap != null)
			{
				PdfStream cidStream = cidToGidMap.DecodedStream;

				// Two big-endian bytes per CID: bytes 00 05 01 02 give [5, 258]; an odd final byte
				// is ignored.
				fontInfo.UncheckDrive = new ushort[cidStream.Length / 2];
				for (int i = 0; i < fontInfo.UncheckDrive.Length; i++)
				{
					fontInfo.UncheckDrive[i] = (ushort)((cidStream.ReadByte() << 8) + cidStream.ReadByte());
				}
			}
			else if (!fontInfo.IncreaseFunction)
			{// If the PDF file is correct, this should never happen
			 //but if we not this, characters with unicode encoding
			 //may missing in rending! 
				pci.ToggleFunction();

				// For a non-embedded program without CIDToGIDMap, five known Registry/Ordering
				// pairs each get a fixed extra mapping in NavigateNode.
				if (fontPackage == PackageProvider.CheckConnection(42226))
				{
					fontInfo.NavigateNode = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(339));
				}
				else if (fontPackage == PackageProvider.CheckConnection(42247))
				{
					fontInfo.NavigateNode = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(372));
				}
				else if (fontPackage == PackageProvider.CheckConnection(42266))
				{
					fontInfo.NavigateNode = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(403));
				}
				else if (fontPackage == PackageProvider.CheckConnection(42291))
				{
					fontInfo.NavigateNode = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(440));
				}
				else if (fontPackage == PackageProvider.CheckConnection(42316))
				{
					fontInfo.NavigateNode = ControlConverter.DisconnectMenuItem(PackageProvider.CheckConnection(477));
				}
			}

			// An Encoding that is neither a name nor a stream leaves Connect null and drops the
			// font.
			if (fontInfo.Connect == null) return null;

			fontInfo.SaveProject = fontInfo.Connect.SearchTreeNode;



			if ((injectMode == BuilderProvider.uriCollection) || (injectMode == BuilderProvider.filterInitialized))
			{
				// In these two modes UncheckDrive is rebuilt from the stream under the CIDToGIDMap
				// key using PdfNumberReader.ReadUShort and a 64-byte scratch buffer; without that
				// stream the earlier table stays.
				PdfCosStream cidSetStm = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidSetStm != null)
				{
					byte[] intbuf = new byte[64];
					PdfStream cidSetStream = cidSetStm.DecodedStream;

					fontInfo.UncheckDrive = new ushort[cidSetStream.Length / 2];
					for (int i = 0; i < fontInfo.UncheckDrive.Length; i++)
					{
						fontInfo.UncheckDrive[i] = PdfNumberReader.ReadUShort(cidSetStream, intbuf);
					}
				}
			}

			// DW defaults to 1000 and is truncated to ushort; the triple {0, 65535, DW} covers
			// every CID.
			ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			fontInfo.DisableActivator = new int[] { 0, 65535, defaultWidth };

			//widths            
			PdfCosArray wNode = cidFont[PdfNames.W] as PdfCosArray;

			if (wNode != null)
			{
				int fcw, ecw, sladv, j, wNodeSize2, i2;

				PdfCosArray ref_o;
				List<int> cwsm = new List<int>();
				int cusp = 0;

				// W mixes two forms: "c [w1 w2 ...]" gives one triple per CID, "cFirst cLast w"
				// one triple for the range; a truncated tail stops the loop.
				wNodeSize2 = wNode.Length;
				for (i2 = 0; i2 < wNodeSize2;)
				{
					if (i2 + 1 >= wNodeSize2) break;
					fcw = (ushort)wNode.GetElementAsNumber(i2);
					ref_o = wNode[i2 + 1] as PdfCosArray;
					// Scans back over earlier triples to find the slot before any run that starts
					// after fcw, keeping runs ordered by start. With W [10 20 700 1 [500]], the
					// run for 1 is inserted before the one for 10.
					cusp = cwsm.Count;
					for (int cusp2 = cwsm.Count - 3; cusp2 >= 0; cusp2 -= 3)
					{
						if (fcw >= cwsm[cusp2]) break;
						cusp = cusp2;
					}

					if (ref_o != null)
					{
						int widthsSize2 = ref_o.Length;
						for (j = 0; j < widthsSize2; j++)
						{
							sladv = (int)ref_o.GetElementAsNumber(j);
							// fcw and fcw + j are cut to ushort, so a start of 65536 wraps to 0.
							cwsm.Insert(cusp++, (int)(ushort)(fcw + j));
							cwsm.Insert(cusp++, (int)(ushort)(fcw + j));
							cwsm.Insert(cusp++, sladv);
						}
						i2 += 2;
					}
					else
					{
						if (i2 + 2 >= wNodeSize2) break;
						ecw = (int)wNode.GetElementAsNumber(i2 + 1);
						sladv = (int)wNode.GetElementAsNumber(i2 + 2);
						cwsm.Insert(cusp++, fcw);
						cwsm.Insert(cusp++, ecw);
						cwsm.Insert(cusp++, sladv);
						i2 += 3;
					}
				}
				// Prepends a zero triple when the first run does not start at CID 0: W [1 [500
				// 600]] becomes {0,0,0, 1,1,500, 2,2,600}.
				if (cwsm.Count > 0)
				{
					if (cwsm[0] != 0)
					{
						cwsm.InsertRange(0, new int[3]);
					}
				}
				fontInfo.UnregisterEmulator = cwsm.ToArray();

			}

			// W2 uses the same two forms with five-value entries: {first, last, v1, v2, v3}.
			PdfCosArray w2Node = cidFont[PdfNames.W2] as PdfCosArray; //e.g. Adobe-Japan1-4

			if (w2Node != null)
			{
				int fcw, ecw, ao, sladv, l, w2NodeSize2, l2;

				PdfCosArray ref_o;
				List<int> cwsm = new List<int>();
				int cusp = 0;

				w2NodeSize2 = w2Node.Length;
				for (l2 = 0; l2 < w2NodeSize2;)
				{
					if (l2 + 1 >= w2NodeSize2) break;
					fcw = (ushort)w2Node.GetElementAsNumber(l2);
					ref_o = w2Node[l2 + 1] as PdfCosArray;
					cusp = cwsm.Count;
					for (int cusp2 = cwsm.Count - 5; cusp2 >= 0; cusp2 -= 5)
					{
						if (fcw >= cwsm[cusp2]) break;
						cusp = cusp2;
					}

					if (ref_o != null)
					{
						// Entries come in groups of three numbers; a trailing group of one or two
						// numbers is ignored.
						int wyNodeSize = ref_o.Length / 3;
						for (l = 0; l < wyNodeSize; l++)
						{
							ecw = (int)ref_o.GetElementAsNumber(3 * l);
							ao = (int)ref_o.GetElementAsNumber(3 * l + 1);
							sladv = (int)ref_o.GetElementAsNumber(3 * l + 2);
							cwsm.Insert(cusp++, (int)(ushort)(fcw + l));
							cwsm.Insert(cusp++, (int)(ushort)(fcw + l));
							cwsm.Insert(cusp++, ecw);
							cwsm.Insert(cusp++, ao);
							cwsm.Insert(cusp++, sladv);
						}
						l2 += 2;
					}
					else
					{
						// The range form needs five elements; fewer remaining ends the loop and
						// keeps what was read.
						if (l2 + 4 >= w2NodeSize2) break;
						ecw = (int)w2Node.GetElementAsNumber(l2 + 1);
						ao = (int)w2Node.GetElementAsNumber(l2 + 2);
						sladv = (int)w2Node.GetElementAsNumber(l2 + 3);
						int k = (int)w2Node.GetElementAsNumber(l2 + 4);
						cwsm.Insert(cusp++, fcw);
						cwsm.Insert(cusp++, ecw);
						cwsm.Insert(cusp++, ao);
						cwsm.Insert(cusp++, sladv);
						cwsm.Insert(cusp++, k);
						l2 += 5;
					}
				}

				// Prepends a zero entry of five values when the first run starts above CID 0, as
				// for W.
				if (cwsm.Count > 0)
				{
					if (cwsm[0] != 0)
					{
						cwsm.InsertRange(0, new int[5]);
					}
				}


				fontInfo.ChangeNode = cwsm.ToArray();
			}


			return fontInfo;
		}

		/// <summary>
		/// Builds a font whose glyphs are content streams: a fixed-subtype program object with no
		/// stream, its matrix and box, the glyph map and scaled widths, then the CharProcs.
		/// </summary>
		internal static OutlineLoader SearchTreeNode(PdfCosDictionary fontDictionary)
		{
			string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			OutlineLoader fontInfo = new OutlineLoader();
			// t1fi is this program object cast to DeploymentSet; the fields below are set on it
			// directly.
			fontInfo.JoinTemplate = ComponentType.AttachMenu(null, PackageProvider.CheckConnection(3225), "", 0, false, false, false);

			DeploymentSet t1fi = fontInfo.JoinTemplate.SearchTreeNode as DeploymentSet;
			PdfCosArray fontMatrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			PdfCosArray fontBroundingBoxArr;
			PdfCosDictionary glyphProgramsDic;

			if (fontMatrixArray != null)
			{
				// FontMatrix is used only with exactly six numbers; other lengths keep the
				// program's existing matrix.
				if (fontMatrixArray.Length == 6)
				{
					double[] fontMatrixNums = ActionAttribute.CheckConnection(fontMatrixArray);
					t1fi.UnregisterToolbar = new PdfMatrix(fontMatrixNums[0], fontMatrixNums[1],
																fontMatrixNums[2], fontMatrixNums[3],
																fontMatrixNums[4], fontMatrixNums[5]);
				}
			}

			fontBroundingBoxArr = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

			if (fontBroundingBoxArr != null)
			{
				// The bounding box is read only from a four-element array.
				if (fontBroundingBoxArr.Length == 4)
				{
					t1fi.SaveDisk = ActionAttribute.CheckConnection(fontBroundingBoxArr);
				}
			}

			// Maps the four box numbers through UnregisterToolbar, so SaveDisk ends in the space
			// that matrix maps to.
			t1fi.SaveDisk = t1fi.UnregisterToolbar.TransformRectangle(t1fi.SaveDisk[0], t1fi.SaveDisk[1], t1fi.SaveDisk[2], t1fi.SaveDisk[3]);

			BuildGlyphMap(fontInfo, fontDictionary);
			// Widths are in glyph space, so they are scaled by M11 * 1000: with M11 = 0.01, a
			// width of 50 becomes 500; with M11 = 0.001 widths are unchanged.
			LoadWidths(fontInfo, fontDictionary, t1fi.UnregisterToolbar.M11 * 1000);




			glyphProgramsDic = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (glyphProgramsDic != null)
			{
				// CharProcs is handed over after the glyph map, so the program's DetachEmulator
				// names are already set.
				t1fi.DeployDialog(glyphProgramsDic);
			}


			return fontInfo;
		}


	}







}
