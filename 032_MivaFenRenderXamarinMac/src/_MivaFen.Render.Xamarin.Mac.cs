/*
 * Turns PDF font dictionaries into TemplateQueue objects for rendering. OrderNetwork handles
 * simple fonts, ClearVector handles composite fonts by passing their first descendant to
 * CreateCidFont, and FindPane builds a font from FontMatrix, FontBBox and CharProcs. Each path
 * first gets a font program through LoadFontFromDescriptor or the built-in, system and embedded
 * loaders, which all fill OpenTreeNode through ActivityManager.ClearMenu. It then derives
 * code-to-glyph and width tables. BuildGlyphMap and BuildWidths read OpenTreeNode.NavigateGroup,
 * so they must run after a font object is loaded. PdfFontSubstitution.UpdateSelection is shared
 * across calls and caches loaded substitutes by mapping key.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Xamarin.Mac
{
	using MivaFen.Core;
	using MivaFen.Core.Encodings;
	using MivaFen.Core.Cos;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Services;
	using MivaFen.Rendering;

	/// <summary>
	/// Holds only static helpers; the instance constructor carries no state.
	/// </summary>
	internal class ViewContext
	{
		#region NSCell

		public ViewContext ()
		{
		}

		/// <summary>
		/// Builds a simple (single-byte) font from its font dictionary. Returns null when no font
		/// object could be loaded, so callers must null-check. The glyph map is built before the
		/// widths because BuildWidths may fall back to the code names that BuildGlyphMap stores on
		/// the font.
		/// </summary>
		internal static TemplateQueue OrderNetwork (PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont,"");
			string subType = fontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");
			// The font counts as symbolic unless Encoding is a dictionary, so a plain encoding
			// name or no Encoding entry at all both give true. This only matters for the built-in
			// path below.
			bool fontSymbolic = fontDictionary [PdfNames.Encoding] as PdfCosDictionary == null;

			TemplateQueue service = new TemplateQueue();
			PdfCosDictionary fontDescriptor = fontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
			// A descriptor means the font may carry its own metrics and embedded program. Without
			// one, the font is resolved purely by BaseFont name.
			if (fontDescriptor != null) {
				LoadFontFromDescriptor (service, fontDescriptor, baseFont, subType, false, fontSubstitution);
			} else {
				if (baseFont == PathSite.ClearVector (37511)) {
					fontSymbolic = true;
				}
				LoadBuiltInFont (service, baseFont, false, fontSymbolic);
			}

			// Neither the loaders nor the Helvetica fallback guarantee a usable font object;
			// stopping here keeps BuildGlyphMap from dereferencing a missing NavigateGroup.
			if (service.OpenTreeNode.NavigateGroup == null) {
				return null;
			}

			BuildGlyphMap (service, fontDictionary);
			BuildWidths (service, fontDictionary);
			return service;
		}


		/// <summary>
		/// Builds a composite font. Only the first DescendantFonts entry is used, and it must be a
		/// dictionary with one of two accepted subtypes; any other shape returns null.
		/// </summary>
		internal static TemplateQueue ClearVector (PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			PdfCosArray descendantFonts = fontDictionary [PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0) {
				return null;
			}

			PdfCosDictionary descendantFont = descendantFonts [0] as PdfCosDictionary;
			if (descendantFont == null) {
				return null;
			}

			string subType = descendantFont.GetKeyValueAsString (PdfNames.Subtype, "");

			if (subType != PathSite.ClearVector (41918) && subType != PathSite.ClearVector (41945)) {
				return null;
			}

			// Encoding and ToUnicode come from the parent dictionary, not the descendant, because
			// CreateCidFont only receives the descendant dictionary.
			PdfCosObject encodingObject = fontDictionary [PdfNames.Encoding];
			PdfCosStream toUnicodeStream = fontDictionary [PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
			string descBaseFont = descendantFont.GetKeyValueAsString (PdfNames.BaseFont, "");

			// Writes the parent's BaseFont into the descendant dictionary itself. This changes the
			// parsed document object so that CreateCidFont, which reads BaseFont from the
			// descendant, loads under the parent's name.
			if (baseFont != descBaseFont) {
				descendantFont[PdfNames.BaseFont] = new PdfCosName (baseFont);
			}

			return CreateCidFont (descendantFont, encodingObject, toUnicodeStream, fontSubstitution);
		}
		/// <summary>
		/// Fills metrics from the descriptor and then picks one source for the font program. The
		/// order is: "FontNameMapping" substitute, the "_T1_ANSIEncoded" substitute for this name,
		/// the embedded FontFile/FontFile2/FontFile3 stream, a substitute keyed by the exact name,
		/// the "DingbatSymbol" substitute, a built-in font, and finally a system font. Non-CID
		/// fonts that still have no font object drop to Helvetica; CID fonts are left empty for the
		/// caller to detect.
		/// </summary>
		private static void LoadFontFromDescriptor (TemplateQueue fontInfo, PdfCosDictionary fontDescriptor, string fontName, string fontSubtype, bool isCidFont, PdfFontSubstitution fontSubstitution)
		{
			string baseFont = fontName;
			// An empty name passed in falls back to the descriptor's FontName entry.
			if (baseFont == "") {
				baseFont = fontDescriptor.GetKeyValueAsString (PdfNames.FontName, "");
			}
			// Each metric defaults to 0 when the descriptor lacks the key. Flags keeps the PDF bit
			// field, whose value-4 bit BuildGlyphMap tests.
			fontInfo.UncheckEmulator = (int)fontDescriptor.GetKeyValueAsNumber (PdfNames.Flags, 0);
			fontInfo.DetachQueue = fontDescriptor.GetKeyValueAsNumber (PdfNames.ItalicAngle, 0);
			fontInfo.ExtractFile = fontDescriptor.GetKeyValueAsNumber (PdfNames.Ascent, 0);
			fontInfo.ReduceSymbol = fontDescriptor.GetKeyValueAsNumber (PdfNames.Descent, 0);
			fontInfo.UnregisterAddin = fontDescriptor.GetKeyValueAsNumber (PdfNames.CapHeight, 0);
			fontInfo.DeleteQueue = fontDescriptor.GetKeyValueAsNumber (PdfNames.XHeight, 0);
			fontInfo.UnregisterOptions = fontDescriptor.GetKeyValueAsNumber (PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = fontDescriptor [PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor [PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor [PdfNames.FontFile3] as PdfCosStream;

			// At most one program stream is used: FontFile wins over FontFile2, which wins over
			// FontFile3.
			PdfCosStream fileStream = (fontFile != null) ? fontFile : (fontFile2 != null) ? fontFile2 : fontFile3;

			fontInfo.ReplaceBitmap = fileStream != null;

			// A "FontNameMapping" substitute replaces every font, even one with an embedded
			// program. Only the first font to hit a key parses the mapped stream. Its
			// TemplateQueue is stored in UpdateSelection, and later fonts reuse that entry's
			// OpenTreeNode. ReplaceBitmap is cleared because the glyphs do not come from the
			// document.
			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey ("FontNameMapping")) {
				if (!fontSubstitution.UpdateSelection.ContainsKey ("FontNameMapping")) {
					bool loaded = LoadEmbeddedFont (fontInfo, baseFont, fontSubtype, fontSubstitution.Mappings ["FontNameMapping"], false, isCidFont);
					fontSubstitution.UpdateSelection ["FontNameMapping"] = fontInfo;
				}
				fontInfo.OpenTreeNode = fontSubstitution.UpdateSelection ["FontNameMapping"].OpenTreeNode;
				fontInfo.ReplaceBitmap = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey (fontName + "_T1_ANSIEncoded")) {
				if (!fontSubstitution.UpdateSelection.ContainsKey (fontName + "_T1_ANSIEncoded")) {
					bool loaded = LoadEmbeddedFont (fontInfo, baseFont, fontSubtype, fontSubstitution.Mappings [fontName + "_T1_ANSIEncoded"], false, isCidFont);
					fontSubstitution.UpdateSelection [fontName + "_T1_ANSIEncoded"] = fontInfo;
				}
				fontInfo.OpenTreeNode = fontSubstitution.UpdateSelection [fontName + "_T1_ANSIEncoded"].OpenTreeNode;
				fontInfo.ReplaceBitmap = false;
			}
			else if (fileStream != null) {
				bool loaded = LoadEmbeddedFont (fontInfo, baseFont, fontSubtype, fileStream, isCidFont);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey (fontName)) {
				if (!fontSubstitution.UpdateSelection.ContainsKey (fontName)) {
					bool loaded = LoadEmbeddedFont (fontInfo, baseFont, fontSubtype, fontSubstitution.Mappings [fontName], false, isCidFont);
					fontSubstitution.UpdateSelection [fontName] = fontInfo;
				}
				fontInfo.OpenTreeNode = fontSubstitution.UpdateSelection [fontName].OpenTreeNode;
				fontInfo.ReplaceBitmap = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey ("DingbatSymbol")) {
				if (!fontSubstitution.UpdateSelection.ContainsKey ("DingbatSymbol")) {
					bool loaded = LoadEmbeddedFont (fontInfo, baseFont, fontSubtype, fontSubstitution.Mappings ["DingbatSymbol"], false, isCidFont);
					fontSubstitution.UpdateSelection ["DingbatSymbol"] = fontInfo;
				}
				fontInfo.OpenTreeNode = fontSubstitution.UpdateSelection ["DingbatSymbol"].OpenTreeNode;
				fontInfo.ReplaceBitmap = false;
			}
			else if (!isCidFont && ServerInvoker.IncreaseStub (baseFont) && fontSubtype != PathSite.ClearVector (3206)) {
				LoadBuiltInFont (fontInfo, fontName, true, false);
			}
			else {
				LoadSystemFont (fontInfo, fontName, fontSubtype, true, isCidFont);
			}

			// Covers every branch above: a cached substitute or a loader may leave OpenTreeNode or
			// its NavigateGroup null.
			if (fontInfo.OpenTreeNode == null || fontInfo.OpenTreeNode.NavigateGroup == null) {
				if (!isCidFont) {
					LoadBuiltInFont (fontInfo, "Helvetica", false, false);
				}
			}
		}

		/// <summary>
		/// Loads a font by name with no stream. When the result has a font object, its
		/// IncreasePartition value overwrites the Flags read from the descriptor. This changes the
		/// symbolic test in BuildGlyphMap.
		/// </summary>
		private static void LoadBuiltInFont (TemplateQueue fontInfo, string fontName, bool isStandardFont, bool isSymbolic)
		{
			fontInfo.ReplaceBitmap = false;
			fontInfo.OpenTreeNode = ActivityManager.ClearMenu (null, "", fontName, 0, true, false, isSymbolic);
			if (fontInfo.OpenTreeNode.NavigateGroup != null) {
				fontInfo.UncheckEmulator = fontInfo.OpenTreeNode.NavigateGroup.IncreasePartition;
			}
		}

		/// <summary>
		/// Like LoadBuiltInFont but passes the subtype and CID flag to ClearMenu, and keeps the
		/// descriptor Flags.
		/// </summary>
		private static void LoadSystemFont (TemplateQueue fontInfo, string fontName, string fontSubtype, bool allowSubstitute, bool isCidFont)
		{
			fontInfo.ReplaceBitmap = false;
			fontInfo.OpenTreeNode = ActivityManager.ClearMenu (null, fontSubtype, fontName, 0, true, isCidFont, false);
		}


		/// <summary>
		/// A font file stream's own Subtype entry, when present, overrides the subtype from the
		/// font dictionary before the decoded bytes are parsed.
		/// </summary>
		private static bool LoadEmbeddedFont(TemplateQueue fontInfo, string fontName, string fontSubtype, PdfCosStream fontFile, bool isCidFont)
		{
			fontSubtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString (PdfNames.Subtype, fontSubtype);
			PdfStream messageStream = fontFile.DecodedStream;

			return LoadEmbeddedFont (fontInfo, fontName, fontSubtype, messageStream, true, isCidFont);
		}

		/// <summary>
		/// Parses a font program from a stream and marks the font as embedded or not. The stream
		/// position is restored afterwards so that the same substitution stream can be parsed again
		/// from where it started. Returns whether an OpenTreeNode was produced, not whether it
		/// holds a font object.
		/// </summary>
		private static bool LoadEmbeddedFont(TemplateQueue fontInfo, string fontName, string fontSubtype, Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			long position = fontStream.Position;
			fontInfo.ReplaceBitmap = isEmbedded;
			fontInfo.OpenTreeNode = ActivityManager.ClearMenu (fontStream, fontSubtype, fontName, 0, true, isCidFont, false);
			fontStream.Position = position;
			return (fontInfo.OpenTreeNode != null);
		}

		/// <summary>
		/// Builds the 256-entry table from single-byte codes to glyph ids (RemoveView) and the
		/// matching code names (SearchClient). It chooses a cmap subtable, resolves code names from
		/// Encoding, BaseEncoding and Differences, then maps each name or code to a glyph according
		/// to font subtype and cmap platform. Later subtables that match overwrite earlier ones, so
		/// among matches the last one in the font wins, and the first subtable is the default when
		/// none match.
		/// </summary>
		private static void BuildGlyphMap (TemplateQueue fontInfo, PdfCosDictionary fontDictionary)
		{
			AddinCollection font = fontInfo.OpenTreeNode.NavigateGroup;
			int dp = 0;

			// Bit value 4 of the descriptor Flags is the PDF Symbolic flag. When set, a Windows
			// symbol subtable (platform 3, encoding 0) becomes eligible, and the standard-encoding
			// defaults below are not applied.
			bool forceWin10Encoding = (fontInfo.UncheckEmulator & 4) == 4;

			OtfEncodingRecordTable recordTable = null;

			if (font.NavigateDevice != null) {
				if (font.NavigateDevice.Length > 0) {
					recordTable = font.NavigateDevice [0];
				}
			}

			ResourceType fontKind = font.SelectEmulator;

			if (font.NavigateDevice != null) {
				for (dp = 0; dp < font.NavigateDevice.Length; dp++) {
					OtfEncodingRecordTable ert = font.NavigateDevice [dp];

					if (fontKind == ResourceType.parentFilter) {
						if (ert.PlatformID == 7) {
							recordTable = ert;
							continue;
						} else if (ert.PlatformID == 3) {
							if (ert.EncodingID == 1) {
								recordTable = ert;
								continue;
							}
						}
					}
					else if (fontKind == ResourceType.activeOptions) {
						// Accepted subtables for this kind are the Macintosh Roman subtable (1, 0)
						// and the Windows Unicode subtable (3, 1). The Windows symbol subtable (3,
						// 0) is also accepted for symbolic fonts.
						if (ert.PlatformID == 1 && ert.EncodingID == 0) {
							recordTable = ert;
							continue;
						}
						if (ert.PlatformID == 3) {
							if (ert.EncodingID == 1) {
								recordTable = ert;
								continue;
							}
						}
						if (forceWin10Encoding) {
							if (ert.PlatformID == 3) {
								if (ert.EncodingID == 0) {
									recordTable = ert;
									continue;
								}
							}
						}
					}
				}
			}


			if (recordTable != null) {
				font.HideBookmark = recordTable;
			}


			int code = 0;

			//Glyph code for character is recovered from font cmap and used for text show.
			ushort[] codes = new ushort[256];

			//Code is provided by input strings like (...) and this code is used to recover
			//actual character from encoding table and glyph code.
			string[] codeChars = new string[256];

			// Encoding may be a name, a dictionary, or absent; each gives the starting 256 code
			// names differently.
			PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encodingName != null) {
				codeChars = StubAttribute.CheckVector(encodingName.Value);
			} else {
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null) {

					PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null) {
						codeChars = StubAttribute.CheckVector(baseEncoding.Value);
					} else {
						// A dictionary without BaseEncoding gets a fixed default name table only
						// for fonts that are neither embedded nor symbolic; otherwise the slots
						// start empty and only Differences fills them.
						if (fontInfo.ReplaceBitmap == false && forceWin10Encoding == false) {
							codeChars = StubAttribute.CheckVector(PathSite.ClearVector (37404));
						}
					}

					// In Differences, a number sets the current code and each following name fills
					// that slot and advances. For [32 /space /exclam 128 /Euro], slots 32, 33 and
					// 128 get "space", "exclam" and "Euro". Names are stored without their first
					// character. A name of length 1 is skipped without advancing, and codes
					// outside 0 to 255 are ignored.
					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null) {
						for (dp = 0; dp < differences.Length; dp++) {
							PdfCosNumber number = differences [dp] as PdfCosNumber;
							if (number != null) {
								code = (int)number.Value;
							}

							PdfCosName name = differences [dp] as PdfCosName;
							if (name != null && code >= 0 && code < codeChars.Length) {
								if (name.Value.Length > 1) {
									codeChars [code++] = name.Value.Substring(1);
								}
							}
						}
					}
				} else {
					// With no Encoding entry, an embedded font of the parentFilter kind uses its
					// own built-in names. Non-embedded, non-symbolic fonts get the default table.
					// The Symbol and ZapfDingbats fonts get their own fixed tables.
					if (fontInfo.ReplaceBitmap == true && fontInfo.OpenTreeNode.NavigateGroup.SelectEmulator == ResourceType.parentFilter) {
						codeChars = ((CommandService)fontInfo.OpenTreeNode.NavigateGroup).SearchClient;
					} else if (fontInfo.ReplaceBitmap == false && forceWin10Encoding == false) {
						codeChars = StubAttribute.CheckVector(PathSite.ClearVector (37404));
					} else if (fontInfo.OpenTreeNode.NavigateGroup.UncheckDatabase == "Symbol") {
						codeChars = StubAttribute.CheckVector(PathSite.ClearVector (3271));
					} else if (fontInfo.OpenTreeNode.NavigateGroup.UncheckDatabase == "ZapfDingbats") {
						codeChars = StubAttribute.CheckVector(PathSite.ClearVector (37511));
					}
				}
			}

			// Stores the names on the font before the lookups below; the list is stored again at
			// the end after unnamed codes are filled.
			font.SearchClient = codeChars;


			// Every code first maps to the glyph that the font returns for the raw code. Later
			// passes overwrite only the slots that have a name.
			for (dp = 0; dp < 256; dp++) {
				codes[dp] = (ushort) font.FormatAspect (dp);
			}

			string subType = fontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");

			// Font subtype then decides how names are matched to glyphs, replacing the kind read
			// from the font object. For TrueType and Type1 dictionaries, ToolboxHelper fonts use
			// their AddToolbar kind, and AddinDictionary fonts are forced to activeOptions.
			if (subType == "TrueType") {
				fontKind = ResourceType.parentFilter;
				if (font is ToolboxHelper) {
					fontKind = (font as ToolboxHelper).AddToolbar;
				}
				if (font is AddinDictionary) {
					fontKind = ResourceType.activeOptions;
				}
			}
			else if (subType == "Type1") {
				fontKind = ResourceType.parentFilter;
				if (font is ToolboxHelper) {
					fontKind = (font as ToolboxHelper).AddToolbar;
				}
				if (font is AddinDictionary) {
					fontKind = ResourceType.activeOptions;
				}
			}
			else if (subType == PathSite.ClearVector (3206)) {
				if (font is ServerInvoker || font is  ViewTable) {
					fontKind = ResourceType.parentFilter;
				} else if (font is ToolboxHelper) {
					fontKind = (font as ToolboxHelper).AddToolbar;
				} else {
					fontKind = ResourceType.activeOptions;
				}
			}
			else if (subType == PathSite.ClearVector (41918)) {
				fontKind = ResourceType.parentFilter;
			}
			else if (subType == PathSite.ClearVector (41945)) {
				fontKind = ResourceType.activeOptions;
			}

			// In this kind, glyphs are looked up directly by code name.
			if (fontKind == ResourceType.parentFilter) {
				for (dp = 0; dp < 256; dp++) {
					if (codeChars [dp] != null) {
						codes [dp] = (ushort)font.ToggleStub (codeChars [dp]);
					}
				}
			}
			else if (fontKind == ResourceType.activeOptions) {
				// With a Windows cmap on a non-symbolic font, names go through the Adobe Glyph
				// List to Unicode. A name not in the list gives glyph 0 rather than keeping the
				// raw-code glyph.
				if (forceWin10Encoding == false && font.HideBookmark != null && font.HideBookmark.PlatformID == 3) {
					for (dp = 0; dp < 256; dp++) {
						if (codeChars [dp] != null) {
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(codeChars [dp]);
							if (unicode == 0) {
								codes[dp] = 0;
							} else {
								codes[dp] = (ushort)font.FormatAspect (unicode);
							}
						}
					}
				}
				else if (forceWin10Encoding == false && font.HideBookmark != null && font.HideBookmark.PlatformID == 1) {
					// With a Macintosh cmap, the name's position in StubAttribute.messageCount is
					// the code passed to the font. A name not found, or found at index 0, falls
					// back to a lookup by name.
					for (dp = 0; dp < 256; dp++) {
						if (codeChars [dp] != null) {
							code = Array.IndexOf(StubAttribute.messageCount,codeChars [dp]);
							if (code <= 0) {
								codes[dp] = (ushort)font.ToggleStub (codeChars [dp]);
							} else {
								codes[dp] = (ushort)font.FormatAspect (code);
							}
						}
					}
				}
				else if (font.HideBookmark == null || font.HideBookmark.Encoding != PdfFontEncoding.Symbol) {
					for (dp = 0; dp < 256; dp++) {
						if (codeChars [dp] != null) {
							codes[dp] = (ushort)font.ToggleStub (codeChars [dp]);
							if (codes[dp] == 0) {
								codes[dp] = (ushort)font.FormatAspect (dp);
							}
						}
					}
				}
			}

			// Codes that reach a glyph but have no name get one, first from the font's own name
			// list and then from StubAttribute.versionPosition. This keeps names and glyphs
			// aligned for text extraction.
			for (dp = 0; dp < 256; dp++) {
				if (codes[dp] != 0 && codeChars[dp] == null) {
					if (font.SearchClient != null) {
						if (font.SearchClient [dp] != null) {
							codeChars [dp] = font.SearchClient [dp];
							continue;
						}
					}
					codeChars [dp] = StubAttribute.versionPosition [dp];
				}
			}
			font.SearchClient = codeChars;
			fontInfo.RemoveView = codes;
			// Simple fonts get a single-byte code reader. When Encoding is a name, that name is
			// recorded on it.
			fontInfo.PublishCommand = TeltanexTable.UncheckEmulator (true, 1);
			if (encodingName != null) {
				fontInfo.PublishCommand.BuildAspect = encodingName.Value;
			}
		}

		/// <summary>
		/// Uses a scale of 1, meaning widths are already in thousandths of text space.
		/// </summary>
		private static void BuildWidths (TemplateQueue fontInfo, PdfCosDictionary fontDictionary)
		{
			BuildWidths (fontInfo, fontDictionary, 1d);
		}

		/// <summary>
		/// Fills DisconnectClient with (first code, last code, width) triples, one per entry of the
		/// Widths array, each width multiplied by widthScale. For FirstChar 32, LastChar 34 and
		/// Widths [250 333 408], the triples are 32,32,250, 33,33,333 and 34,34,408.
		/// </summary>
		private static void BuildWidths (TemplateQueue fontInfo, PdfCosDictionary fontDictionary, double widthScale)
		{
			// Writes MissingWidth as the default width in the third slot of Exit. The no-Widths
			// path below replaces Exit with a 1000 default.
			fontInfo.Exit [2] = (ushort) fontInfo.UnregisterOptions;

			PdfCosArray pdfWidthsArray = fontDictionary [PdfNames.Widths] as PdfCosArray;

			if (pdfWidthsArray != null) {
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.LastChar, 0);

				// A range that is reversed, starts below 0 or ends above 255 collapses to the
				// single code 0. That code takes the first width, and the rest of the array is
				// ignored.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar) {
					firstChar = lastChar = 0;
				}

				int width = 0;

				fontInfo.DisconnectClient = new int[3 * (lastChar - firstChar + 1)];

				// Only as many triples are filled as the array has numbers. A short Widths array
				// leaves the trailing triples as zeros in the array sized from the range.
				int len = lastChar - firstChar + 1;
				if (len > pdfWidthsArray.Length) {
					len = pdfWidthsArray.Length;
				}

				for (int i = 0; i < len; i++) {
					width = (int)(pdfWidthsArray.GetElementAsNumber (i) * widthScale);

					fontInfo.DisconnectClient [3 * i] = i + firstChar;
					fontInfo.DisconnectClient [3 * i + 1] = i + firstChar;
					fontInfo.DisconnectClient [3 * i + 2] = width;
				}

				return;
			}

			fontInfo.Exit = new int[3] {0, 65535, 1000};

			// Without a Widths array, widths come from ServerInvoker.ConnectEditor using the
			// BaseFont name (Helvetica when empty) and the font's code names set by BuildGlyphMap.
			string baseFont = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
			if (baseFont == "") {
				baseFont = "Helvetica";
			}
			fontInfo.DisconnectClient = ServerInvoker.ConnectEditor (baseFont, fontInfo.OpenTreeNode.NavigateGroup.SearchClient);
		}
		/// <summary>
		/// Builds a CID-keyed font from the descendant dictionary. It sets up the code reader from
		/// Encoding, loads the program through the descriptor, takes a CID-to-glyph table from
		/// CIDToGIDMap, and parses the W and W2 width arrays into sorted runs. Returns null when
		/// there is no descriptor or no font object was loaded.
		/// </summary>
		private static TemplateQueue CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			TemplateQueue service = new TemplateQueue();

			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null) {
				return null;
			}

			string registry = "";
			PdfCosDictionary cidSystemInfo = cidFont [PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null) {
				string cidRegistry = cidSystemInfo.GetKeyValueAsString (PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString (PdfNames.Ordering, "");
				// The collection key is "Registry : Ordering", for example "Adobe : Japan1". It is
				// only used to choose a Unicode CMap for non-embedded fonts below.
				registry = (cidRegistry + " : " + ordering);
			}

			PdfCosName encodingName = encoding as PdfCosName;
			if (encodingName != null) {
				// Identity-H and Identity-V both use two-byte codes; the first argument is true
				// for horizontal and false for vertical. Any other name is loaded as a predefined
				// CMap through DeleteQueue.
				if (encodingName.Value == "Identity-H") {
					service.PublishCommand = TeltanexTable.UncheckEmulator (true, 2);
				} else if (encodingName.Value == "Identity-V") {
					service.PublishCommand = TeltanexTable.UncheckEmulator (false, 2);
				} else {
					service.PublishCommand = TeltanexTable.DeleteQueue (encodingName.Value);
				}
			} else if (encoding is PdfCosStream) {
				// An embedded CMap stream whose CMapName is an Identity name is treated like that
				// name. Any other stream is parsed by DetachQueue.
				PdfCosName cmapName = ((PdfCosDictionary)(((PdfCosStream)encoding)))[PdfNames.CMapName] as PdfCosName;
				if (cmapName != null) {
					if (cmapName.Value == "Identity-V") {
						service.PublishCommand = TeltanexTable.UncheckEmulator (false, 2);
					} else if (cmapName.Value == "Identity-H") {
						service.PublishCommand = TeltanexTable.UncheckEmulator (true, 2);
					}
				}

				if (service.PublishCommand == null) {
					service.PublishCommand = TeltanexTable.DetachQueue (encoding as PdfCosStream);
				}
			}

			string subType = cidFont.GetKeyValueAsString (PdfNames.Subtype, "");

			LoadFontFromDescriptor (service, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, fontSubstitution);

			AddinCollection font = service.OpenTreeNode.NavigateGroup;
			if (font == null) {
				return null;
			}

			ResourceType isEmbeddedFont = font.SelectEmulator;

			// CIDToGIDMap holds big-endian two-byte glyph ids indexed by CID; the bytes 0x01 0x02
			// give glyph 258. An odd trailing byte is not read.
			PdfCosStream cidToGIDMap = cidFont [PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cidToGIDMap != null) {
				PdfStream cidToGIDMapStream = cidToGIDMap.DecodedStream;
				service.RemoveView = new ushort[cidToGIDMapStream.Length / 2];
				for (int dp = 0; dp < service.RemoveView.Length; dp++) {
					service.RemoveView[dp] = (ushort) ((cidToGIDMapStream.ReadByte () << 8) +
					cidToGIDMapStream.ReadByte ());
				}
			} else if (service.ReplaceBitmap == false) {
				font.UpdateComponent ();
				switch (registry) {
				case ("Adobe : GB1") :
					{
						service.SearchDatabase = TeltanexTable.DeleteQueue ("UniGB-UCS2-H");
					}
					break;
				case ("Adobe : CNS1") :
					{
						service.SearchDatabase = TeltanexTable.DeleteQueue ("UniCNS-UTF8-H");
					}
					break;
				case ("Adobe : Japan1") :
					{
						service.SearchDatabase = TeltanexTable.DeleteQueue ("UniJIS-UCS2-H");
					}
					break;
				case ("Adobe : Korea1") :
					{
						service.SearchDatabase = TeltanexTable.DeleteQueue ("UniKS-UCS2-H");
					}
					break;
				case ("Adobe : KR") :
					{
						service.SearchDatabase = TeltanexTable.DeleteQueue ("UniAKR-UCS2-H");
					}
					break;
				}
			}
			service.SavePane = service.PublishCommand.NavigateGroup;

			// For these font kinds the CIDToGIDMap is read again through
			// PdfNumberReader.ReadUShort, and its result replaces the table built above.
			if (isEmbeddedFont == ResourceType.activeOptions || isEmbeddedFont ==ResourceType.messageCount) {
				PdfCosStream encodedCids = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (encodedCids != null) {
					byte[] dataBuffer = new byte[64];
					PdfStream encodedCidToGIDMapStream = encodedCids.DecodedStream;

					service.RemoveView = new ushort[encodedCidToGIDMapStream.Length/2];

					for (int dp = 0; dp < service.RemoveView.Length; dp++) {
						service.RemoveView [dp] = PdfNumberReader.ReadUShort (encodedCidToGIDMapStream, dataBuffer);
					}
				}
			}

			// DW is the default width for CIDs not covered by W, 1000 when absent. It is cast to
			// ushort, so values above 65535 wrap.
			ushort defPixelMeasure = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			service.Exit = new int[3] { 0, 65535, defPixelMeasure };


			// W has two forms: "c [w1 w2 ...]" gives one width to each CID from c onward, and
			// "c_first c_last w" gives one width to a range. Both become (first, last, width)
			// triples. Each run is inserted before any trailing triples whose start is larger, so
			// out-of-order input stays sorted. For W = [10 20 500 1 [300 400]] the result is
			// 1,1,300, 2,2,400, 10,20,500.
			PdfCosArray wArray = cidFont[PdfNames.W] as PdfCosArray;
			if (wArray != null) {
				int cid1Range = 0, cid2Range, width;
				PdfCosArray pixelList = null;
				List<int> items = new List<int>(3);
				int itemAffected = 0;
				int len = wArray.Length;
				for (int dp = 0; dp < len; dp++) {

					// A trailing lone number cannot start a run, so parsing stops; the range form
					// likewise stops when its width is missing.
					if (dp + 1 >= len) {
						break;
					}

					cid1Range = (ushort)wArray.GetElementAsNumber (dp);

					pixelList = wArray [dp+1] as PdfCosArray;

					itemAffected = items.Count;
					//Moves backward to determine the start of adding new items.
					for (int i = items.Count - 3; i >= 0; i-=3) {
						if (cid1Range >= items [i]) {
							break;
						}
						itemAffected = i;
					}

					if (pixelList != null) {
						int _len = pixelList.Length;
						for (int i = 0; i < _len; i++) {
							cid2Range = (int)pixelList.GetElementAsNumber (i);
							items.Insert (itemAffected++, (ushort)(cid1Range + i));
							items.Insert (itemAffected++, (ushort)(cid1Range + i));
							items.Insert (itemAffected++, cid2Range);
						}
						dp++;
					} else {
						//3 elements add/in section exists
						if (dp + 2 >= len) {
							break;
						}
						cid2Range = (int)wArray.GetElementAsNumber(dp+1);
						width = (int)wArray.GetElementAsNumber(dp+2);
						items.Insert (itemAffected++, cid1Range);
						items.Insert (itemAffected++, cid2Range);
						items.Insert (itemAffected++, width);
						dp += 2;
					}
				}

				// When the first run does not start at CID 0, a zero triple is put first so the
				// list always begins at 0. The example above becomes 0,0,0, 1,1,300, ...
				if (items.Count > 0 && items[0] != 0) {
					items.InsertRange (0, new int[3]);
				}

				service.DisconnectClient = items.ToArray ();
			}

			// W2 holds vertical metrics as five-value runs: first, last, vertical displacement,
			// and the two position vector components. The array form "c [w1y v1x v1y ...]" takes
			// three numbers per CID and ignores any leftover one or two. Runs are kept sorted and
			// prefixed with a zero run exactly as for W.
			PdfCosArray w2Array = cidFont[PdfNames.W2] as PdfCosArray;
			if (w2Array != null) {
				int cid1Range = 0, cid2Range, name, verticalX, verticalY; ;
				PdfCosArray pixelList = null;

				List<int> items = new List<int>(5);//5 elements
				int itemAffected = 0;
				int len  = w2Array.Length;
				for (int dp = 0; dp < len; dp++) {

					if (dp + 1 >= len) {
						break;
					}

					cid1Range = (ushort)w2Array.GetElementAsNumber (dp);
					pixelList = w2Array [dp+1] as PdfCosArray;

					itemAffected = items.Count;
					//Moves backward to determine the start of adding new items.
					for (int i = items.Count - 5; i >= 0; i-=5) {
							if (cid1Range >= items [i]) {
								break;
							}
						itemAffected = i;
					}

					if (pixelList != null) {
						int _len = pixelList.Length/3;
						for (int i = 0; i < _len; i++) {
							name = (int)pixelList.GetElementAsNumber (3*i);
							verticalX = (int)pixelList.GetElementAsNumber (3*i+1);
							verticalY = (int)pixelList.GetElementAsNumber (3*i+2);

							items.Insert (itemAffected++, (ushort)(cid1Range + i));
							items.Insert (itemAffected++, (ushort)(cid1Range + i));
							items.Insert (itemAffected++, name);
							items.Insert (itemAffected++, verticalX);
							items.Insert (itemAffected++, verticalY);
						}
						dp++;
					} else {
						//5 elements add/in section exists
						if (dp + 4 >= len) {
							break;
						}
						cid2Range = (int)w2Array.GetElementAsNumber(dp+1);
						name = (int)w2Array.GetElementAsNumber(dp+2);
						verticalX = (int)w2Array.GetElementAsNumber(dp+3);
						verticalY = (int)w2Array.GetElementAsNumber(dp+4);

						items.Insert (itemAffected++, cid1Range);
						items.Insert (itemAffected++, cid2Range);
						items.Insert (itemAffected++, name);
						items.Insert (itemAffected++, verticalX);
						items.Insert (itemAffected++, verticalY);
						dp += 4;
					}
				}

				if (items.Count > 0) {
					if (items [0] != 0) {
						items.InsertRange (0, new int[5]);
					}
				}

				service.IncreaseStore = items.ToArray ();
			}

			return service;
		}

		/// <summary>
		/// Builds a font whose glyphs are defined in the document (FontMatrix, FontBBox, CharProcs)
		/// on a "CFF" font object created without a stream. It then applies the same glyph map and
		/// width steps as simple fonts.
		/// </summary>
		internal static TemplateQueue FindPane (PdfCosDictionary fontDictionary)
		{
			fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
			TemplateQueue service = new TemplateQueue{ OpenTreeNode = ActivityManager.ClearMenu (null, "CFF", "", 0, false, false, false) };


			ToolboxContext font = service.OpenTreeNode.NavigateGroup as ToolboxContext;


			PdfCosArray fontMatrix = fontDictionary [PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrix != null) {
				// Only a six-element FontMatrix replaces the font's matrix, and only a six-element
				// FontBBox replaces its box; otherwise the font object's existing values are used.
				if (fontMatrix.Length == 6) {
					double[] value = SolutionLayout.ClearVector (fontMatrix);
					font.TestNetwork = new PdfMatrix (value [0], value [1], value [2], value [3], value [4], value [5]);
				}
			}
			PdfCosArray bBox = fontDictionary [PdfNames.FontBBox] as PdfCosArray;
			if (bBox != null) {
				if (bBox.Length == 6) {
					font.BuildServer = SolutionLayout.ClearVector (bBox);
				}
			}

			// The bounding box is moved from glyph space into text space through the matrix.
			font.BuildServer = font.TestNetwork.TransformRectangle (
				font.BuildServer[0], font.BuildServer[1], font.BuildServer[2], font.BuildServer[3]);

			BuildGlyphMap (service, fontDictionary);
			// Widths are in glyph space, so they are scaled by the matrix's M11 times 1000. A
			// matrix of 0.001 gives a scale of 1; with 0.01 the scale is 10 and a width of 50
			// becomes 500.
			BuildWidths (service, fontDictionary, font.TestNetwork.M11 * 1000);

			PdfCosDictionary charProcs = fontDictionary [PdfNames.CharProcs] as PdfCosDictionary;
			// The glyph procedures are handed to the font object; without CharProcs no glyph
			// drawing streams are attached.
			if (charProcs != null) {
				font.AddStore (charProcs);
			}

			return service;
		}
		#endregion
	}
}
