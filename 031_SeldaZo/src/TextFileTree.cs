/*
 * Builds SolutionLayout font records from PDF font dictionaries. PrintForm handles simple fonts,
 * ShowStub handles composite fonts through their first descendant, and HideCommand handles fonts
 * whose glyphs come from CharProcs. Each path first loads metrics and a font program into
 * ClearPane, then SetupEncoding maps the 256 character codes to glyph names and glyph indices, and
 * then SetupWidths, or the W and W2 parsing in CreateCidFont, builds flat width tables in
 * JoinDisk. A PdfFontSubstitution passed in is shared across calls and caches loaded substitutes
 * in ConnectPath by mapping key.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;
using System;
using System.IO;
using System.Collections.Generic;

namespace SeldaZo
{
	/// <summary>
	/// Stateless static helpers: all results live in the SolutionLayout each entry point creates
	/// and returns, apart from the substitution cache and the BaseFont that ShowStub writes back
	/// into the document.
	/// </summary>
	internal class TextFileTree
	{
		/// <summary>
		/// Returns null when no font program could be loaded. The steps must run in this order:
		/// SetupEncoding reads ClearPane.SearchGroup and the flags in NavigateBuilder, and
		/// SetupWidths reads SelectVector from the descriptor and, when there is no Widths entry,
		/// the names SetupEncoding stored.
		/// </summary>
		internal static SolutionLayout PrintForm(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is absent or given as a name rather than a dictionary; it is only
			// used when there is no descriptor, where it becomes the isSymbolic argument of
			// LoadStandardFont.
			bool encodingMap = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

			SolutionLayout fm = new SolutionLayout();

			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				SetupFontDescriptor(fm, fontDescriptor, baseFont, subtype, false, fontSubstitution);
			}
			else
			{
				// One particular BaseFont value forces the symbolic flag, whatever the Encoding
				// entry holds.
				if (baseFont == ConditionSet.ShowStub(38474))
					encodingMap = true;

				LoadStandardFont(fm, baseFont, false, encodingMap);
			}

			// The font program may be missing even after every fallback has been tried, and
			// SetupEncoding would dereference it, so the method stops here.
			if (fm.ClearPane.SearchGroup == null)
				return null;

			SetupEncoding(fm, fontDictionary);
			SetupWidths(fm, fontDictionary);

			return fm;
		}

		/// <summary>
		/// Resolves a composite font. It returns null unless DescendantFonts holds a dictionary as
		/// its first element and that dictionary's Subtype is one of the two accepted values.
		/// Encoding and ToUnicode are read from the parent, not from the descendant.
		/// </summary>
		internal static SolutionLayout ShowStub(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0)
				return null;

			PdfCosDictionary dfont = descendantFonts[0] as PdfCosDictionary;
			if (dfont == null)
				return null;

			string subtype = dfont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != ConditionSet.ShowStub(42881) && subtype != ConditionSet.ShowStub(42908))
				return null;

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			string parentFontBaseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string childFontBaseFont = dfont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the descendant's dictionary itself, so the document object keeps
			// the parent's name after the call.
			if (parentFontBaseFont != childFontBaseFont)
				dfont[PdfNames.BaseFont] = new PdfCosName(parentFontBaseFont);  // use the Type 0 parent font BaseFont for the CID font BaseFont

			return CreateCidFont(dfont, encoding, toUnicode, fontSubstitution);
		}

		/// <summary>
		/// Copies the descriptor metrics and then picks a font program by priority. The order is: a
		/// global substitution key, a BaseFont-plus-suffix key, the embedded
		/// FontFile/FontFile2/FontFile3, a mapping by BaseFont alone, a fallback substitution key,
		/// a recognised standard font name, and finally a system font. A non-CID font that still
		/// has no program falls back to one fixed standard font.
		/// </summary>
		static void SetupFontDescriptor(SolutionLayout fontLayout, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
		{
			string fontNameSpec = baseFont;
			// An empty BaseFont falls back to the descriptor's FontName. The substitution lookups
			// below still use the raw baseFont.
			if (fontNameSpec == "")
				fontNameSpec = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// Any missing entry reads as 0. Flags later supplies the symbolic test (bit value 4)
			// in SetupEncoding, and MissingWidth becomes the default width in SetupWidths.
			fontLayout.NavigateBuilder = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			fontLayout.ReduceControl = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			fontLayout.ClosePage = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			fontLayout.SelectOutline = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			fontLayout.RebuildActivity = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			fontLayout.SelectImage = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			fontLayout.SelectVector = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
			// When more than one font file is present, FontFile wins over FontFile2, which wins
			// over FontFile3.
			PdfCosStream fontFile4 = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

			// Marks the font as embedded. The substitution branches reset this to false, because
			// their glyphs come from a mapped stream and not from the document.
			fontLayout.EditSolution = fontFile4 != null ? true : false;

			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(ConditionSet.ShowStub(42935)))
			{
				// The first font to hit a mapping key loads the stream and stores its own layout
				// in ConnectPath. Later fonts with the same key share that layout's ClearPane
				// instead of parsing the stream again.
				if (!fontSubstitution.ConnectPath.ContainsKey(ConditionSet.ShowStub(42935)))
				{
					LoadFontFile(fontLayout, fontNameSpec, subtype, fontSubstitution.Mappings[ConditionSet.ShowStub(42935)], false, isCidFont);
					fontSubstitution.ConnectPath[ConditionSet.ShowStub(42935)] = fontLayout;
				}
				fontLayout.ClearPane = fontSubstitution.ConnectPath[ConditionSet.ShowStub(42935)].ClearPane;
				fontLayout.EditSolution = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont + ConditionSet.ShowStub(42988)))
			{
				if (!fontSubstitution.ConnectPath.ContainsKey(baseFont + ConditionSet.ShowStub(42988)))
				{
					LoadFontFile(fontLayout, fontNameSpec, subtype, fontSubstitution.Mappings[baseFont + ConditionSet.ShowStub(42988)], false, isCidFont);
					fontSubstitution.ConnectPath[baseFont + ConditionSet.ShowStub(42988)] = fontLayout;
				}
				fontLayout.ClearPane = fontSubstitution.ConnectPath[baseFont + ConditionSet.ShowStub(42988)].ClearPane;
				fontLayout.EditSolution = false;
			}
			else if (fontFile4 != null)
			{
				LoadFontFile(fontLayout, fontNameSpec, subtype, fontFile4, isCidFont);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont))
			{
				if (!fontSubstitution.ConnectPath.ContainsKey(baseFont))
				{
					LoadFontFile(fontLayout, fontNameSpec, subtype, fontSubstitution.Mappings[baseFont], false, isCidFont);
					fontSubstitution.ConnectPath[baseFont] = fontLayout;
				}
				fontLayout.ClearPane = fontSubstitution.ConnectPath[baseFont].ClearPane;
				fontLayout.EditSolution = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(ConditionSet.ShowStub(43025)))
			{
				if (!fontSubstitution.ConnectPath.ContainsKey(ConditionSet.ShowStub(43025)))
				{
					LoadFontFile(fontLayout, fontNameSpec, subtype, fontSubstitution.Mappings[ConditionSet.ShowStub(43025)], false, isCidFont);
					fontSubstitution.ConnectPath[ConditionSet.ShowStub(43025)] = fontLayout;
				}
				fontLayout.ClearPane = fontSubstitution.ConnectPath[ConditionSet.ShowStub(43025)].ClearPane;
				fontLayout.EditSolution = false;
			}
			else if (!isCidFont && ToolboxLoader.CleanCondition(fontNameSpec) && subtype != ConditionSet.ShowStub(3206))
			{
				LoadStandardFont(fontLayout, baseFont, true, false);
			}
			else
			{
				LoadSystemFont(fontLayout, baseFont, subtype, true, isCidFont);
			}

			// CID fonts get no standard fallback, so CreateCidFont must check SearchGroup itself.
			if (fontLayout.ClearPane == null || fontLayout.ClearPane.SearchGroup == null)
			{
				if (!isCidFont)
					LoadStandardFont(fontLayout, ConditionSet.ShowStub(43042), false, false);
			}
		}

		/// <summary>
		/// Loads a built-in font by name with no stream. When it succeeds, NavigateBuilder is
		/// overwritten with the program's own ShowClient, which replaces any descriptor Flags for
		/// the symbolic test in SetupEncoding. isSubstitute is accepted but not passed on.
		/// </summary>
		static void LoadStandardFont(SolutionLayout fontLayout, string fontName, bool isSubstitute, bool isSymbolic)
		{
			fontLayout.EditSolution = false;
			fontLayout.ClearPane = StreamTable.ConnectFile(null, ConditionSet.ShowStub(43055), fontName, 0, true, false, isSymbolic);
			if (fontLayout.ClearPane.SearchGroup != null)
				fontLayout.NavigateBuilder = fontLayout.ClearPane.SearchGroup.ShowClient;
		}

		/// <summary>
		/// Resolves the font by name and subtype through StreamTable.ConnectFile with no stream;
		/// the result never counts as embedded.
		/// </summary>
		static void LoadSystemFont(SolutionLayout fontLayout, string fontName, string subtype, bool isSubstitute, bool isCidFont)
		{
			fontLayout.EditSolution = false;
			fontLayout.ClearPane = StreamTable.ConnectFile(null, subtype, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// A Subtype entry on the font file stream overrides the font's own subtype. The decoded
		/// stream is then parsed as embedded data.
		/// </summary>
		static bool LoadFontFile(SolutionLayout fontLayout, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			subtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);
			System.IO.Stream stream = fontFile.DecodedStream;
			return LoadFontFile(fontLayout, fontName, subtype, stream, true, isCidFont);
		}

		/// <summary>
		/// Saves and restores the stream position around parsing, so a substitute stream cached in
		/// Mappings can be parsed again by another font from the same starting point. Returns
		/// whether a ClearPane was produced.
		/// </summary>
		static bool LoadFontFile(SolutionLayout fontLayout, string fontName, string subtype, System.IO.Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			long position = fontStream.Position;
			fontLayout.EditSolution = isEmbedded;
			fontLayout.ClearPane = StreamTable.ConnectFile(fontStream, subtype, fontName, 0, true, isCidFont, false);
			fontStream.Position = position;

			return fontLayout.ClearPane != null;
		}

		/// <summary>
		/// Builds the code-to-name array and the code-to-glyph array for codes 0 to 255. First it
		/// picks a cmap subtable, then names from Encoding (name, BaseEncoding and Differences, or
		/// a default), then it re-derives glyph indices by font kind, and finally it fills in names
		/// for codes that have a glyph but no name.
		/// </summary>
		static void SetupEncoding(SolutionLayout fontLayout, PdfCosDictionary fontDictionary)
		{
			QueueProvider fontProgram = fontLayout.ClearPane.SearchGroup;

			int index = 0;
			bool isSymbolic = (fontLayout.NavigateBuilder & 4) == 4;

			OtfEncodingRecordTable encodingRecordTable = null;

			// The first subtable is the default. The loop below has no break, so the last record
			// that matches replaces it.
			if (fontProgram.OpenBitmap != null && fontProgram.OpenBitmap.Length != 0)
				encodingRecordTable = fontProgram.OpenBitmap[0];

			ConfigService fontType = fontProgram.OrderEditor;

			if (fontProgram.OpenBitmap != null)
			{
				for (index = 0; index < fontProgram.OpenBitmap.Length; index++)
				{
					OtfEncodingRecordTable cmap = fontProgram.OpenBitmap[index];

					// For this font kind, platform 7 or platform 3 with encoding 1 is accepted.
					// For the generator kind, platform 1 with encoding 0 or platform 3 with
					// encoding 1 is accepted, and platform 3 with encoding 0 only when the
					// symbolic flag is set.
					if (fontType == ConfigService.currentManager)
					{
						if (cmap.PlatformID == 7)
						{
							encodingRecordTable = cmap;
						}
						else if (cmap.PlatformID == 3 && cmap.EncodingID == 1)
						{
							encodingRecordTable = cmap;
						}
					}
					else if (fontType == ConfigService.generator)
					{
						if (cmap.PlatformID == 1 && cmap.EncodingID == 0)
						{
							encodingRecordTable = cmap;
						}
						else if (cmap.PlatformID == 3 && cmap.EncodingID == 1)
						{
							encodingRecordTable = cmap;
						}
						else if (isSymbolic && cmap.PlatformID == 3 && cmap.EncodingID == 0)
						{
							encodingRecordTable = cmap;
						}
					}
				}
			}

			// SaveClient keeps its earlier value when the program has no subtables.
			if (encodingRecordTable != null)
				fontProgram.SaveClient = encodingRecordTable;

			int differenceIndex = 0;
			ushort[] glyphIndices = new ushort[256];
			string[] result = new string[256];

			PdfCosName encodingNameObject = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encodingNameObject != null)
			{
				// A named encoding replaces the array outright with the table
				// NetworkFactory.RemoveStream returns for that name.
				result = NetworkFactory.RemoveStream(encodingNameObject.Value);
			}
			else
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					PdfCosName baseEncodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncodingName != null)
					{
						result = NetworkFactory.RemoveStream(baseEncodingName.Value);
					}
					else if ((!fontLayout.EditSolution) && !isSymbolic)
					{
						result = NetworkFactory.RemoveStream(ConditionSet.ShowStub(38367));
					}

					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						// A number sets the next code and each name fills consecutive codes. For
						// [32 /a /b 40 /c] this gives 32=a, 33=b, 40=c. A name whose code is
						// outside 0..255 is dropped and does not advance the code.
						for (int i = 0; i < differences.Length; i++)
						{
							PdfCosNumber numericKey = differences[i] as PdfCosNumber;
							if (numericKey != null)
								differenceIndex = (int)numericKey.Value;

							PdfCosName symbolName = differences[i] as PdfCosName;
							if (symbolName != null && differenceIndex >= 0 && differenceIndex < result.Length)
							{
								// names are stored with a leading '/'
								if (symbolName.Value.Length > 1)
									result[differenceIndex++] = symbolName.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font of this kind supplies its own
					// names; otherwise the default table or a table chosen by the program's
					// DisconnectToolbar value is used.
					if (fontLayout.EditSolution && fontLayout.ClearPane.SearchGroup.OrderEditor == ConfigService.currentManager)
					{
						// use font's embedded encoding
						result = (fontLayout.ClearPane.SearchGroup as ActionLoader).UnregisterStream;
					}
					else if (!fontLayout.EditSolution && !isSymbolic)
					{
						result = NetworkFactory.RemoveStream(ConditionSet.ShowStub(38367));
					}
					else if (fontLayout.ClearPane.SearchGroup.DisconnectToolbar == ConditionSet.ShowStub(43065))
					{
						result = NetworkFactory.RemoveStream(ConditionSet.ShowStub(3271));
					}
					else if (fontLayout.ClearPane.SearchGroup.DisconnectToolbar == ConditionSet.ShowStub(43078))
					{
						result = NetworkFactory.RemoveStream(ConditionSet.ShowStub(38474));
					}
				}
			}

			fontProgram.UnregisterStream = result;

			// Starting glyphs come from a direct code lookup through ViewDirectory. The branches
			// below overwrite only codes that have a name.
			for (index = 0; index < 256; index++)
				glyphIndices[index] = (ushort)fontProgram.ViewDirectory(index);

			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// The font kind is re-derived from the dictionary's Subtype and the concrete program
			// class. It overrides the OrderEditor value used for the cmap choice, and any other
			// subtype keeps that value.
			if (subtype == ConditionSet.ShowStub(3176) || subtype == ConditionSet.ShowStub(3189))
			{
				fontType = ConfigService.currentManager;
				if (fontProgram is SymbolTable)
					fontType = (fontProgram as SymbolTable).ProcessDatabase;
				if (fontProgram is PartitionStack)
					fontType = ConfigService.generator;
			}
			else if (subtype == ConditionSet.ShowStub(3206))
			{
				if (fontProgram is ToolboxLoader || fontProgram is SymbolResolver)
					fontType = ConfigService.currentManager;
				else if (fontProgram is SymbolTable)
					fontType = (fontProgram as SymbolTable).ProcessDatabase;
				else
					fontType = ConfigService.generator;
			}
			else if (subtype == ConditionSet.ShowStub(42881))
			{
				fontType = ConfigService.currentManager;
			}
			else if (subtype == ConditionSet.ShowStub(42908))
			{
				fontType = ConfigService.generator;
			}

			if (fontType == ConfigService.currentManager)
			{
				for (index = 0; index < 256; index++)
				{
					if (result[index] != null)
						glyphIndices[index] = (ushort)fontProgram.RegisterToolbar(result[index]);
				}
			}
			else if (fontType == ConfigService.generator)
			{
				// For platform 3, the name is turned into a code through PdfAdobeGlyphList and
				// looked up in the cmap. A name the list does not know (code 0) gets glyph 0
				// rather than keeping its starting glyph.
				if (!isSymbolic && fontProgram.SaveClient != null && fontProgram.SaveClient.PlatformID == 3)
				{
					for (index = 0; index < 256; index++)
					{
						if (result[index] != null)
						{
							int mappedCharCode = PdfAdobeGlyphList.LookupGlyphCode(result[index]);

							if (mappedCharCode == 0)
							{
								glyphIndices[index] = 0;
							}
							else
							{
								glyphIndices[index] = (ushort)fontProgram.ViewDirectory(mappedCharCode);
							}
						}
					}
				}
				else if (!isSymbolic && fontProgram.SaveClient != null && fontProgram.SaveClient.PlatformID == 1)
				{
					for (index = 0; index < 256; index++)
					{
						if (result[index] != null)
						{
							// For platform 1, the name's position in NetworkFactory.parentAddress
							// is the code. Not found (-1) or position 0 falls back to a lookup by
							// name.
							int charCode = Array.IndexOf(NetworkFactory.parentAddress, result[index]);
							if (charCode <= 0)
							{
								glyphIndices[index] = (ushort)fontProgram.RegisterToolbar(result[index]);
							}
							else
							{
								glyphIndices[index] = (ushort)fontProgram.ViewDirectory(charCode);
							}
						}
					}
				}
				else if (fontProgram.SaveClient == null || fontProgram.SaveClient.Encoding != (PdfFontEncoding)1)
				{
					for (index = 0; index < 256; index++)
					{
						if (result[index] != null)
						{
							glyphIndices[index] = (ushort)fontProgram.RegisterToolbar(result[index]);

							if (glyphIndices[index] == 0)
								glyphIndices[index] = (ushort)fontProgram.ViewDirectory(index);
						}
					}
				}
			}

			// Codes that have a glyph but no name take a name from the program's UnregisterStream,
			// or else from NetworkFactory.childName. Codes with glyph 0 and no name stay null.
			for (index = 0; index < 256; index++)
			{
				if ((glyphIndices[index] != 0) && (result[index] == null))
				{
					if (fontProgram.UnregisterStream != null && fontProgram.UnregisterStream[index] != null)
						result[index] = fontProgram.UnregisterStream[index];
					else
						result[index] = NetworkFactory.childName[index];
				}
			}

			fontProgram.UnregisterStream = result;

			fontLayout.ReduceDirectory = glyphIndices;

			// The same code map is set up for every simple font. Only a named Encoding also
			// records its name in RegisterSymbol.
			fontLayout.ListBitmap = ActivitySerializer.NavigateBuilder(true, 1);

			if (encodingNameObject != null)
				fontLayout.ListBitmap.RegisterSymbol = encodingNameObject.Value;
		}

		/// <summary>
		/// Width scale 1 keeps the Widths values unchanged.
		/// </summary>
		static void SetupWidths(SolutionLayout fontLayout, PdfCosDictionary fontDictionary)
		{
			SetupWidths(fontLayout, fontDictionary, 1);
		}

		/// <summary>
		/// JoinDisk holds triples of first code, last code and width. When Widths exists, each
		/// entry from FirstChar onward becomes a one-code triple. For example FirstChar 32,
		/// LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333, 34,34,408].
		/// </summary>
		static void SetupWidths(SolutionLayout fontLayout, PdfCosDictionary fontDictionary, double widthScale)
		{
			// The default width slot of the existing SaveConfig takes MissingWidth, cast to
			// ushort. The no-Widths path below replaces the whole array with default 1000.
			fontLayout.SaveConfig[2] = (ushort)fontLayout.SelectVector;

			PdfCosArray widthArray = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widthArray != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// Codes outside 0..255, or a reversed range, collapse to a single entry at code 0.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
					firstChar = lastChar = 0;

				var arrOfWidtheIndex = 0;

				fontLayout.JoinDisk = new int[3 * (lastChar - firstChar + 1)];
				int length = lastChar - firstChar + 1;
				// A Widths array shorter than the range fills only the leading triples; the
				// remaining slots of JoinDisk stay 0.
				if (length > widthArray.Length)
					length = widthArray.Length;

				for (int i = 0; i < length; i++)
				{
					// For fonts whose glyphs come from CharProcs the scale is FontMatrix M11 times
					// 1000, so an M11 of 0.001 leaves widths unchanged and 0.01 turns 50 into 500.
					// The result is truncated to int.
					arrOfWidtheIndex = (int)(widthArray.GetElementAsNumber(i) * widthScale);

					fontLayout.JoinDisk[3 * i] = i + firstChar;
					fontLayout.JoinDisk[3 * i + 1] = i + firstChar;
					fontLayout.JoinDisk[3 * i + 2] = arrOfWidtheIndex;
				}
				return;
			}

			// no Widths entry: use the font's metrics
			fontLayout.SaveConfig = new int[] { 0, 65535, 1000 };

			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			// An empty BaseFont falls back to one fixed name, so ToolboxLoader.LoadAssembly always
			// gets a name to look up. The names come from the ones SetupEncoding stored on the
			// program.
			if (baseFont == "")
				baseFont = ConditionSet.ShowStub(3142);

			fontLayout.JoinDisk = ToolboxLoader.LoadAssembly(baseFont, fontLayout.ClearPane.SearchGroup.UnregisterStream);
		}

		/// <summary>
		/// Returns null without a FontDescriptor or when no program loads. Otherwise it sets the
		/// CMap (ListBitmap), the program, the CID-to-glyph array (ReduceDirectory), default width,
		/// horizontal widths (JoinDisk) and vertical metrics (ToggleAssistant).
		/// </summary>
		static SolutionLayout CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			SolutionLayout fm = new SolutionLayout();

			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
				return null;

			string cidSystemInfo = "";
			PdfCosDictionary cidSystemInfoDictionary = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfoDictionary != null)
			{
				string registry = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Registry, string.Empty);
				string ordering = cidSystemInfoDictionary.GetKeyValueAsString(PdfNames.Ordering, string.Empty);
				// Registry and Ordering are joined with a separator string; the key is empty when
				// CIDSystemInfo is missing.
				cidSystemInfo = registry + ConditionSet.ShowStub(38364) + ordering;
			}

			// Two CMap names build a code map directly, with the flag set to true or false. Any
			// other name is resolved through ActivitySerializer.SelectImage.
			PdfCosName cmapName = encoding as PdfCosName;
			if (cmapName != null)
			{
				if (cmapName.Value == ConditionSet.ShowStub(43103))
				{
					fm.ListBitmap = ActivitySerializer.NavigateBuilder(true, 2);
				}
				else if (cmapName.Value == ConditionSet.ShowStub(43126))
				{
					fm.ListBitmap = ActivitySerializer.NavigateBuilder(false, 2);
				}
				else
				{
					fm.ListBitmap = ActivitySerializer.SelectImage(cmapName.Value);
				}
			}
			else if (encoding as PdfCosStream != null)
			{
				PdfCosName name = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (name != null)
				{
					if (name.Value == ConditionSet.ShowStub(43149))
					{
						fm.ListBitmap = ActivitySerializer.SelectImage(ConditionSet.ShowStub(954));
					}
					else if (name.Value == ConditionSet.ShowStub(43168))
					{
						fm.ListBitmap = ActivitySerializer.NavigateBuilder(true, 2);
					}
				}

				// An embedded CMap stream whose CMapName is not one of the two recognised values
				// is parsed from the stream itself.
				if (fm.ListBitmap == null)
					fm.ListBitmap = ActivitySerializer.ReduceControl(encoding as PdfCosStream);
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
			// isCidFont is true here, so no standard font fallback is tried.
			SetupFontDescriptor(fm, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);

			QueueProvider fontFileHandler = fm.ClearPane.SearchGroup;
			if (fontFileHandler == null)
				return null;

			ConfigService fontModel = fontFileHandler.OrderEditor;

			PdfCosStream cidToGidMapStream = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			// Each CID takes two bytes, high byte first: bytes 0x01 0x02 give glyph 258. An odd
			// trailing byte is ignored because the length is halved with integer division.
			if (cidToGidMapStream != null)
			{
				Stream mapStream = cidToGidMapStream.DecodedStream;
				fm.ReduceDirectory = new ushort[mapStream.Length / 2];
				for (int i = 0; i < fm.ReduceDirectory.Length; i++)
				{
					fm.ReduceDirectory[i] = (ushort)((mapStream.ReadByte() << 8) + mapStream.ReadByte());
				}
			}
			else if (!fm.EditSolution)
			{
				// For a font that is not embedded, the collection key selects one of five fixed
				// tables for DetachDrive. An unknown collection leaves DetachDrive unset.
				fontFileHandler.ConnectLine();

				if (cidSystemInfo == ConditionSet.ShowStub(43189))
					fm.DetachDrive = ActivitySerializer.SelectImage(ConditionSet.ShowStub(339));
				else if (cidSystemInfo == ConditionSet.ShowStub(43210))
					fm.DetachDrive = ActivitySerializer.SelectImage(ConditionSet.ShowStub(372));
				else if (cidSystemInfo == ConditionSet.ShowStub(43229))
					fm.DetachDrive = ActivitySerializer.SelectImage(ConditionSet.ShowStub(465));
				else if (cidSystemInfo == ConditionSet.ShowStub(43254))
					fm.DetachDrive = ActivitySerializer.SelectImage(ConditionSet.ShowStub(502));
				else if (cidSystemInfo == ConditionSet.ShowStub(43279))
					fm.DetachDrive = ActivitySerializer.SelectImage(ConditionSet.ShowStub(539));
			}

			fm.CleanPath = fm.ListBitmap.SearchGroup;
			// For these two program kinds the map is read a second time through
			// PdfNumberReader.ReadUShort with a 64-byte buffer, and this replaces the array filled
			// above.
			if (fontModel == ConfigService.generator || fontModel == ConfigService.parentAddress)
			{
				PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMap != null)
				{
					byte[] buffer = new byte[2 * 32];
					Stream mapStream = cidToGidMap.DecodedStream;
					fm.ReduceDirectory = new ushort[mapStream.Length / 2];
					for (int i = 0; i < fm.ReduceDirectory.Length; i++)
					{
						fm.ReduceDirectory[i] = PdfNumberReader.ReadUShort(mapStream, buffer);
					}
				}
			}

			// DW defaults to 1000 and is cast to ushort, so values outside 0..65535 wrap.
			ushort missingWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			fm.SaveConfig = new int[] { 0, 65535, missingWidth };

			// Widths: rangeStart, rangeEnd, width
			PdfCosArray widthsArray = cidFont[PdfNames.W] as PdfCosArray;
			// The W array is flattened into sorted triples of first CID, last CID and width. An
			// element followed by an array gives one triple per width; otherwise three numbers
			// give one range triple. A trailing element without a partner ends the parse.
			if (widthsArray != null)
			{
				List<int> twoDimensionalWidthsList = new List<int>();

				int widthsListInsertPosition = 0;
				PdfCosArray arrayOfWidths = null;

				int length = widthsArray.Length;
				for (int i = 0; i < length; i++)
				{
					if (i + 1 >= length)
						break;

					ushort currentCid = (ushort)widthsArray.GetElementAsNumber(i);

					arrayOfWidths = widthsArray[i + 1] as PdfCosArray;

					// keep the list sorted by CID
					widthsListInsertPosition = twoDimensionalWidthsList.Count;
					// This walks the existing triples backwards and moves the insert point in
					// front of every triple that starts above the new CID. With starts 10 and 50
					// already stored, CID 20 is inserted between them.
					for (int k = twoDimensionalWidthsList.Count - 3; k >= 0; k -= 3)
					{
						if (currentCid >= twoDimensionalWidthsList[k])
							break;
						widthsListInsertPosition = k;
					}

					if (arrayOfWidths != null)
					{
						// case: cid [w1 w2 ... wn]

						int length2 = arrayOfWidths.Length;
						for (int j = 0; j < length2; j++)
						{
							int currentWidth = (int)arrayOfWidths.GetElementAsNumber(j);
							// The ushort cast wraps CIDs above 65535, so 65535 plus 1 becomes 0.
							twoDimensionalWidthsList.Insert(widthsListInsertPosition++, (ushort)(currentCid + j)); // subRangeBegin
							twoDimensionalWidthsList.Insert(widthsListInsertPosition++, (ushort)(currentCid + j)); // subRangeEnd
							twoDimensionalWidthsList.Insert(widthsListInsertPosition++, currentWidth); // widthOfGlyph
						}

						i = i + 1;
					}
					else
					{
						// case: cidFirst cidLast width

						if (i + 2 >= length)
							break;

						int currentWidth = (int)widthsArray.GetElementAsNumber(i + 1);
						int currentCustomGlyphWidth = (int)widthsArray.GetElementAsNumber(i + 2);
						twoDimensionalWidthsList.Insert(widthsListInsertPosition++, currentCid); // subRangeBegin
						twoDimensionalWidthsList.Insert(widthsListInsertPosition++, currentWidth); // subRangeEnd
						twoDimensionalWidthsList.Insert(widthsListInsertPosition++, currentCustomGlyphWidth); // widthOfGlyph

						i = i + 2;
					}
				}
				// When the first range does not start at CID 0, a leading all-zero triple is
				// prepended.
				if (twoDimensionalWidthsList.Count > 0 && twoDimensionalWidthsList[0] != 0)
				{
					twoDimensionalWidthsList.InsertRange(0, new int[3]);
				}
				fm.JoinDisk = twoDimensionalWidthsList.ToArray();
			}

			// Vertical metrics: rangeStart, rangeEnd, verticalWidth, originX, originY
			PdfCosArray widthsArrayForCustomGraphemeWidthsPositionsVertical = cidFont[PdfNames.W2] as PdfCosArray;
			// W2 is parsed the same way into groups of five: first CID, last CID, vertical width,
			// origin x and origin y.
			if (widthsArrayForCustomGraphemeWidthsPositionsVertical != null)
			{
				List<int> twoDimensionalWidthsList = new List<int>();

				int orientationInsertPosition = 0;
				PdfCosArray arrayOfHeights = null;

				int length = widthsArrayForCustomGraphemeWidthsPositionsVertical.Length;
				for (int i = 0; i < length; i++)
				{
					if (i + 1 >= length)
						break;

					ushort currentCid = (ushort)widthsArrayForCustomGraphemeWidthsPositionsVertical.GetElementAsNumber(i);

					arrayOfHeights = widthsArrayForCustomGraphemeWidthsPositionsVertical[i + 1] as PdfCosArray;

					// keep the list sorted by CID
					orientationInsertPosition = twoDimensionalWidthsList.Count;
					for (int k = twoDimensionalWidthsList.Count - 5; k >= 0; k -= 5)
					{
						if (currentCid >= twoDimensionalWidthsList[k])
							break;
						orientationInsertPosition = k;
					}

					if (arrayOfHeights != null)
					{
						// case: cid [w1 vx1 vy1 ... wn vxn vyn]

						int length2 = arrayOfHeights.Length / 3;
						for (int j = 0; j < length2; j++)
						{
							int currentWidth = (int)arrayOfHeights.GetElementAsNumber(3 * j);
							int verticalGlyphOriginX = (int)arrayOfHeights.GetElementAsNumber(3 * j + 1);
							int verticalGlyphOriginY = (int)arrayOfHeights.GetElementAsNumber(3 * j + 2);
							twoDimensionalWidthsList.Insert(orientationInsertPosition++, (ushort)(currentCid + j)); // subRangeBegin
							twoDimensionalWidthsList.Insert(orientationInsertPosition++, (ushort)(currentCid + j)); // subRangeEnd
							twoDimensionalWidthsList.Insert(orientationInsertPosition++, currentWidth); // widthOfGlyph
							twoDimensionalWidthsList.Insert(orientationInsertPosition++, verticalGlyphOriginX); // verticalGlyphOriginX
							twoDimensionalWidthsList.Insert(orientationInsertPosition++, verticalGlyphOriginY); // verticalGlyphOriginY
						}

						i = i + 1;
					}
					else
					{
						// case: cidFirst cidLast w vx vy

						if (i + 4 >= length)
							break;

						int currentWidth = (int)widthsArrayForCustomGraphemeWidthsPositionsVertical.GetElementAsNumber(i + 1);
						int verticalGlyphOriginX = (int)widthsArrayForCustomGraphemeWidthsPositionsVertical.GetElementAsNumber(i + 2);
						int verticalGlyphOriginY = (int)widthsArrayForCustomGraphemeWidthsPositionsVertical.GetElementAsNumber(i + 3);
						int verticalGlyphOriginY2 = (int)widthsArrayForCustomGraphemeWidthsPositionsVertical.GetElementAsNumber(i + 4);
						twoDimensionalWidthsList.Insert(orientationInsertPosition++, currentCid); // subRangeBegin
						twoDimensionalWidthsList.Insert(orientationInsertPosition++, currentWidth); // subRangeEnd
						twoDimensionalWidthsList.Insert(orientationInsertPosition++, verticalGlyphOriginX); // widthOfGlyph
						twoDimensionalWidthsList.Insert(orientationInsertPosition++, verticalGlyphOriginY); // verticalGlyphOriginX
						twoDimensionalWidthsList.Insert(orientationInsertPosition++, verticalGlyphOriginY2); // verticalGlyphOriginY
						i = i + 4;
					}
				}
				// As with W, a leading all-zero group of five is prepended when the first range
				// does not start at CID 0.
				if (twoDimensionalWidthsList.Count > 0 && twoDimensionalWidthsList[0] != 0)
				{
					twoDimensionalWidthsList.InsertRange(0, new int[5]);
				}
				fm.ToggleAssistant = twoDimensionalWidthsList.ToArray();
			}

			return fm;
		}

		/// <summary>
		/// Builds a font whose glyphs are drawn from CharProcs. The program comes from
		/// StreamTable.ConnectFile with a fixed subtype and no stream, and it is then configured as
		/// a MenuItemInfo.
		/// </summary>
		internal static SolutionLayout HideCommand(PdfCosDictionary fontDictionary)
		{
			string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			SolutionLayout fm = new SolutionLayout();
			fm.ClearPane = StreamTable.ConnectFile(null, ConditionSet.ShowStub(3225), "", 0, false, false, false);

			MenuItemInfo type3Fm = fm.ClearPane.SearchGroup as MenuItemInfo;

			PdfCosArray fontMatrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			// FontMatrix is used only when it has exactly six numbers, and FontBBox only when it
			// has exactly four; other lengths are ignored.
			if (fontMatrixArray != null)
			{
				if (fontMatrixArray.Length == 6)
				{
					double[] matrix = AspectConverter.ShowStub(fontMatrixArray);
					type3Fm.InsertCondition = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			PdfCosArray bboxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (bboxArray != null)
			{
				if (bboxArray.Length == 4)
				{
					type3Fm.ClearGroup = AspectConverter.ShowStub(bboxArray);
				}
			}

			// The bounding box is mapped through the font matrix by TransformRectangle. Encoding
			// and widths are set up afterwards, and the widths use M11 as their scale.
			type3Fm.ClearGroup = type3Fm.InsertCondition.TransformRectangle(type3Fm.ClearGroup[0], type3Fm.ClearGroup[1], type3Fm.ClearGroup[2], type3Fm.ClearGroup[3]);
			SetupEncoding(fm, fontDictionary);

			SetupWidths(fm, fontDictionary, type3Fm.InsertCondition.M11 * 1000);

			// Glyph procedures are registered last, after encoding and widths are set.
			PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs != null)
				type3Fm.ListToolbox(charProcs);

			return fm;
		}
	}
}
