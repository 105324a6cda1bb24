/*
 * Builds ReferenceContext font objects from PDF font dictionaries. GeneratePlugin handles simple
 * fonts, DetachQueue handles composite fonts by passing their first descendant to LoadCidFont, and
 * BuildActivity handles fonts defined by FontMatrix, FontBBox and CharProcs. Each path first
 * resolves a font program into font.LoadImage, trying in turn the substitution table, the embedded
 * stream, a built-in standard font and a substitute. BuildEncoding then fills the 256-entry
 * code-to-glyph table, and BuildWidths fills the width triples. BuildEncoding must run before
 * BuildWidths, because the fallback width lookup reads the encoding names that BuildEncoding
 * stores on the program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Rendering;
using Otf = MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Render.Xamarin.Mac {
	internal class ProcessSite {
		/// <summary>
		/// Returns null when no font program could be resolved for the dictionary; otherwise it
		/// returns the font with its encoding and widths filled in.
		/// </summary>
		internal static ReferenceContext GeneratePlugin (PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution) {
			var font = new ReferenceContext ();
			string baseFontName = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");
			// Any Encoding that is not a dictionary counts as symbolic here, including a plain
			// name or a missing entry; this flag is only used when there is no descriptor.
			bool isSymbolic = fontDictionary [PdfNames.Encoding] as PdfCosDictionary == null;
			var fontDescriptor = fontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null) {
				LoadFontDescriptor (font, fontDescriptor, baseFontName, subtype, false, fontSubstitution);
			} else {
				// One particular base font name is always loaded as symbolic, whatever its
				// Encoding entry says.
				if (baseFontName == Assistant.DetachQueue (37511)) {
					isSymbolic = true;
				}
				LoadStandardFont (font, baseFontName, false, isSymbolic);
			}

			if (font.LoadImage.ProcessLine == null) {
				return null;
			}
			// Encoding is built before widths because the widths fallback needs the program's
			// encoding names.
			BuildEncoding (font, fontDictionary);
			BuildWidths (font, fontDictionary);

			return font;
		}

		/// <summary>
		/// Only the first entry of DescendantFonts is used, and its Subtype must be one of two
		/// accepted values; any other Subtype, or a missing or empty array, yields null.
		/// </summary>
		internal static ReferenceContext DetachQueue (PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution) {
			var descendantFontsMap = fontDictionary [PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFontsMap == null || descendantFontsMap.Length == 0) {
				return null;
			}
			var descendantFont = descendantFontsMap [0] as PdfCosDictionary;
			if (descendantFont == null) {
				return null;
			}
			string subtype = descendantFont.GetKeyValueAsString (PdfNames.Subtype, "");
			if (subtype != Assistant.DetachQueue (41918)) {
				if (subtype != Assistant.DetachQueue (41945)) {
					return null;
				}
			}
			var encoding = fontDictionary [PdfNames.Encoding];
			var toUnicode = fontDictionary [PdfNames.ToUnicode] as PdfCosStream;

			string compositeFontName = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
			string descendantFontName = descendantFont.GetKeyValueAsString (PdfNames.BaseFont, "");

			// Writes the composite font's BaseFont into the descendant dictionary itself, so
			// LoadCidFont, and any later reader of that dictionary object, sees the composite's
			// name.
			if (compositeFontName != descendantFontName) {
				descendantFont [PdfNames.BaseFont] = new PdfCosName (compositeFontName);
			}

			return LoadCidFont (descendantFont, encoding, toUnicode, fontSubstitution);
		}
		
		/// <summary>
		/// Copies the descriptor's metrics onto the font, then picks a font program. Two
		/// substitution keys are tried first, then the embedded program, then a mapping by base
		/// font name, then a third key, and finally a standard or substitute font. For non-CID
		/// fonts a last standard font is loaded if all of these fail.
		/// </summary>
		private static void LoadFontDescriptor (ReferenceContext font, PdfCosDictionary fontDescriptor, string baseFontName, string subtype, bool isCidFont, PdfFontSubstitution fontSubstitution) {
			string fontName = baseFontName;

			if (fontName == "") {
				fontName = fontDescriptor.GetKeyValueAsString (PdfNames.FontName, "");
			}

			// Every metric defaults to 0 when the descriptor lacks the key.
			font.BatchBuildTemplate = (int)fontDescriptor.GetKeyValueAsNumber (PdfNames.Flags, 0);
			font.NavigateConnection = fontDescriptor.GetKeyValueAsNumber (PdfNames.ItalicAngle, 0);
			font.CloseResource = fontDescriptor.GetKeyValueAsNumber (PdfNames.Ascent, 0);
			font.ProcessMenu = fontDescriptor.GetKeyValueAsNumber (PdfNames.Descent, 0);
			font.BuildConnection = fontDescriptor.GetKeyValueAsNumber (PdfNames.CapHeight, 0);
			font.ReduceMenu = fontDescriptor.GetKeyValueAsNumber (PdfNames.XHeight, 0);
			font.ReplaceMenuItem = fontDescriptor.GetKeyValueAsNumber (PdfNames.MissingWidth, 0);

			var fontFile = fontDescriptor [PdfNames.FontFile] as PdfCosStream;
			var fontFile2 = fontDescriptor [PdfNames.FontFile2] as PdfCosStream;
			var fontFile3 = fontDescriptor [PdfNames.FontFile3] as PdfCosStream;

			// FontFile takes precedence over FontFile2, and FontFile2 over FontFile3.
			var fontProgram = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;
			// Marks the font as embedded for now; each loader below sets CheckDatabase again to
			// match what it actually loaded.
			font.CheckDatabase = fontProgram != null;

			// A substitution mapping, when present, wins even over an embedded program.
			bool isLoaded = LoadMappedFont (font, fontSubstitution, Assistant.DetachQueue (41972), fontName, subtype, isCidFont) ||
				LoadMappedFont (font, fontSubstitution, baseFontName + Assistant.DetachQueue (42025), fontName, subtype, isCidFont);
			if (!isLoaded) {
				if (fontProgram != null) {
					LoadFontProgram (font, fontName, subtype, fontProgram, isCidFont);
				}
				else if (!LoadMappedFont (font, fontSubstitution, baseFontName, fontName, subtype, isCidFont) &&
					!LoadMappedFont (font, fontSubstitution, Assistant.DetachQueue (42062), fontName, subtype, isCidFont)) {
					// The built-in standard font is used only for non-CID fonts whose name
					// PathStack.FindOutline recognises and whose subtype is not the excluded
					// value; all other cases get a substitute.
					if (!isCidFont && PathStack.FindOutline (fontName) && subtype != Assistant.DetachQueue (3206)) {
						LoadStandardFont (font, baseFontName, true, false);
					}
					else {
						LoadSubstituteFont (font, baseFontName, subtype, true, isCidFont);
					}
				}
			}

			// CID fonts get no last fallback here, so LoadCidFont later returns null for them if
			// nothing loaded.
			if (font.LoadImage == null || font.LoadImage.ProcessLine == null) {
				if (!isCidFont) {
					LoadStandardFont (font, Assistant.DetachQueue (42079), false, false);
				}
			}
		}

		/// <summary>
		/// Loads the mapped stream once per key and caches the ReferenceContext in ExtractWindow;
		/// later fonts using the same key share the cached LoadImage. Mapped fonts are always
		/// marked not embedded, which affects encoding choices in BuildEncoding.
		/// </summary>
		private static bool LoadMappedFont (ReferenceContext font, PdfFontSubstitution fontSubstitution, string key, string fontName, string subtype, bool isCidFont) {
			if (fontSubstitution == null || !fontSubstitution.Mappings.ContainsKey (key)) {
				return false;
			}
			if (!fontSubstitution.ExtractWindow.ContainsKey (key)) {
				// Uses the stream overload with isEmbedded false; that overload restores the
				// stream position, so the shared mapping stream can be read again.
				LoadFontProgram (font, fontName, subtype, fontSubstitution.Mappings [key], false, isCidFont);
				fontSubstitution.ExtractWindow [key] = font;
			}
			font.LoadImage = fontSubstitution.ExtractWindow [key].LoadImage;
			font.CheckDatabase = false;
			return true;
		}

		/// <summary>
		/// Loads a built-in font by name with no stream; when it parses, its own flags replace the
		/// descriptor's Flags.
		/// </summary>
		private static void LoadStandardFont (ReferenceContext font, string fontName, bool isStandardFont, bool isSymbolic) {
			font.CheckDatabase = false;
			font.LoadImage = PageProvider.AllocateReference (null, "", fontName, 0, true, false, isSymbolic);
			if (font.LoadImage.ProcessLine != null) {
				font.BatchBuildTemplate = font.LoadImage.ProcessLine.ViewForm;
			}
		}
		private static void LoadSubstituteFont (ReferenceContext font, string fontName, string subtype, bool isSubstitute, bool isCidFont) {
			font.CheckDatabase = false;
			font.LoadImage = PageProvider.AllocateReference (null, subtype, fontName, 0, true, isCidFont, false);

		}
		/// <summary>
		/// A Subtype on the font file stream overrides the subtype passed in.
		/// </summary>
		private static bool LoadFontProgram(ReferenceContext font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont) {
			subtype = fontFile.GetKeyValueAsString (PdfNames.Subtype, subtype);
			var encodedBuffer = fontFile.DecodedStream;
			return LoadFontProgram (font, fontName, subtype, encodedBuffer, true, isCidFont);
		}

		/// <summary>
		/// Saves and restores the stream position around parsing. The return value only says that
		/// LoadImage is set; callers check LoadImage.ProcessLine to see whether a program was
		/// actually parsed.
		/// </summary>
		private static bool LoadFontProgram(ReferenceContext font, string fontName, string subtype, Stream fontStream, bool isEmbedded, bool isCidFont) {
			long oldPosition = fontStream.Position;
			font.CheckDatabase = isEmbedded;
			font.LoadImage = PageProvider.AllocateReference (fontStream, subtype, fontName, 0, true, isCidFont, false);

			fontStream.Position = oldPosition;
			return font.LoadImage != null;
		}

		/// <summary>
		/// Chooses a cmap subtable, builds 256 encoding names from the dictionary or the program,
		/// maps each code to a glyph index, and stores the table in ToggleXmlFile.
		/// </summary>
		private static void BuildEncoding (ReferenceContext font, PdfCosDictionary fontDictionary) {
			var processLine = font.LoadImage.ProcessLine;
			int i = 0;
			// Tests the symbolic bit (value 4) of the descriptor Flags, or of the built-in font's
			// flags when one was loaded.
			bool isSymbolic = (font.BatchBuildTemplate & 4) == 4;
			Otf.OtfEncodingRecordTable cmap = null;
			// The first subtable is the default when no subtable matches the preferences below.
			if (processLine.TestFunction != null) {
				if (processLine.TestFunction.Length != 0) {
					cmap = processLine.TestFunction [0];
				}
			}

			// Subtables are scanned in order and a later match replaces an earlier one. For
			// queryHeader programs, platform 7 or (3,1) is taken. For addressInstance programs,
			// (1,0) or (3,1) is taken, and (3,0) is taken only when the font is symbolic.
			var platformType = processLine.OpenCommand;
			if (processLine.TestFunction != null) {
				for (i = 0; i < processLine.TestFunction.Length; i++) {
					var item = processLine.TestFunction [i];
					if (platformType == ClientSet.queryHeader) {
						if (item.PlatformID == 7) { 
							cmap = item;
						}
						else if (item.PlatformID == 3 && item.EncodingID == 1) {
							cmap = item;
						}
					} else if (platformType == ClientSet.addressInstance) {
						if (item.PlatformID == 1) {
							if (item.EncodingID == 0) {
								cmap = item;
								continue;
							}
						}
						if (item.PlatformID == 3 && item.EncodingID == 1) {
							cmap = item;
						} else if (isSymbolic && item.PlatformID == 3) {
							if (item.EncodingID == 0) {
								cmap = item;
							}
						}
					}
				}
			}

			if (cmap != null) {
				processLine.RemoveSymbol = cmap;
			}
			
			int charCode = 0;

			var glyphIndexArray = new ushort[256];
			var encodingNames = new string[256];

			// A name Encoding selects one of the named encodings directly, and its name is kept
			// for CheckAssistant at the end.
			var baseEncoding = fontDictionary [PdfNames.Encoding] as PdfCosName;
			if (baseEncoding != null) {
				encodingNames = WindowSite.ConnectActivity (baseEncoding.Value);
			} else {
				var encodingDict = fontDictionary [PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDict != null) {
					var baseEncoding2 = encodingDict [PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding2 != null) {
						encodingNames = WindowSite.ConnectActivity (baseEncoding2.Value);
					} else if (!font.CheckDatabase && !isSymbolic) {
						// An encoding dictionary without BaseEncoding gets a default named table
						// only for non-embedded, non-symbolic fonts; otherwise it starts from 256
						// nulls.
						encodingNames = WindowSite.ConnectActivity (Assistant.DetachQueue (37404));
					}
					var differences = encodingDict [PdfNames.Differences] as PdfCosArray;
					if (differences != null) {
						// A number sets the current code, and each following name fills that code
						// and then advances it. For example, [32 /a /b] sets code 32 to "a" and
						// code 33 to "b". Names of length one or less, and codes outside 0..255,
						// are skipped without advancing.
						for (i = 0; i < differences.Length; i++) {
							var charCodeItem = differences [i] as PdfCosNumber;
							if (charCodeItem != null) {
								charCode = (int)charCodeItem.Value;
							}
							var charName = differences [i] as PdfCosName;
							if (charName != null && charCode >= 0 && charCode < encodingNames.Length) {
								if (charName.Value.Length > 1) {
									encodingNames [charCode++] = charName.Value.Substring (1);
								}
							}
						}
					}
				} else if (font.CheckDatabase && font.LoadImage.ProcessLine.OpenCommand == ClientSet.queryHeader) {
					encodingNames = ((ConditionToken)font.LoadImage.ProcessLine).ConnectAssistant;
				} else if (!font.CheckDatabase && !isSymbolic) {
					encodingNames = WindowSite.ConnectActivity (Assistant.DetachQueue (37404));
				} else if (font.LoadImage.ProcessLine.DisablePlugin == Assistant.DetachQueue (42102)) {
					encodingNames = WindowSite.ConnectActivity (Assistant.DetachQueue (3271));
				} else if (font.LoadImage.ProcessLine.DisablePlugin == Assistant.DetachQueue (42115)) {
					encodingNames = WindowSite.ConnectActivity (Assistant.DetachQueue (37511));
				}
			}

			// The names are placed on the program before the first glyph pass and set again at the
			// end, after the gaps are filled.
			processLine.ConnectAssistant = encodingNames;

			// Starting point: each code is looked up directly as a character code; the passes
			// below overwrite codes that have a name.
			for (i = 0; i < 256; i++) {
				glyphIndexArray[i] = (ushort)processLine.AllocatePlugin (i);
			}

			// Known font subtypes override the program's own type when choosing how to look up
			// names. An unknown subtype keeps OpenCommand.
			string subtype = fontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");
			if (subtype == Assistant.DetachQueue (3176)) {
				platformType = ClientSet.queryHeader;
				if (processLine is ActionResolver) {
					platformType = ((ActionResolver)processLine).UnregisterAspect;
				}
				if (processLine is ConfigCollection) {
					platformType = ClientSet.addressInstance;
				}
			}
			else if (subtype == Assistant.DetachQueue (3189)) {
				platformType = ClientSet.queryHeader;
				if (processLine is ActionResolver) {
					platformType = ((ActionResolver)processLine).UnregisterAspect;
				}
				if (processLine is ConfigCollection) {
					platformType = ClientSet.addressInstance;
				}
			}
			else if (subtype == Assistant.DetachQueue (3206)) {
				if (processLine is PathStack || processLine is IconInfo) {
					platformType = ClientSet.queryHeader;
				}
				else if (processLine is ActionResolver) {
					platformType = ((ActionResolver)processLine).UnregisterAspect;
				}
				else platformType = ClientSet.addressInstance;
			}
			else if (subtype == Assistant.DetachQueue (41918)) {
				platformType = ClientSet.queryHeader;
			}
			else if (subtype == Assistant.DetachQueue (41945)) {
				platformType = ClientSet.addressInstance;
			}
			// Name-based programs look up every named code by glyph name.
			if (platformType == ClientSet.queryHeader) {
				for (i = 0; i < 256; i++) {
					if (encodingNames [i] != null) {
						glyphIndexArray[i] = (ushort)processLine.CheckActivator (encodingNames [i]);

					}
				}
			}
			else if (platformType == ClientSet.addressInstance) {
				// Non-symbolic fonts with a platform 3 cmap go from glyph name to Unicode through
				// the Adobe Glyph List. Names absent from the list map to glyph 0.
				if (!isSymbolic && processLine.RemoveSymbol != null && processLine.RemoveSymbol.PlatformID == 3) {
					for (i = 0; i < 256; i++) {
						if (encodingNames [i] != null) {
							int unicode = MivaFen.Core.Encodings.PdfAdobeGlyphList.LookupGlyphCode (encodingNames [i]);
							if (unicode == 0) {
								glyphIndexArray [i] = 0;
							}
							else {
								glyphIndexArray [i] = (ushort)processLine.AllocatePlugin (unicode);
							}
						}
					}
				}
				else if (!isSymbolic && processLine.RemoveSymbol != null && processLine.RemoveSymbol.PlatformID == 1) {
					// With a platform 1 cmap, the name's index in WindowSite.currentCategory is
					// used as the code. An index of 0 or less, including "not found", falls back
					// to lookup by name.
					for (i = 0; i < 256; i++) {
						if (encodingNames [i] != null) {
							charCode = Array.IndexOf (WindowSite.currentCategory, encodingNames [i]);
							if (charCode <= 0) {
								glyphIndexArray [i] = (ushort)processLine.CheckActivator (encodingNames [i]);
							}
							else {
								glyphIndexArray [i] = (ushort)processLine.AllocatePlugin (charCode);
							}
						}
					}
				}
				else if (processLine.RemoveSymbol == null || processLine.RemoveSymbol.Encoding != MivaFen.Core.Encodings.PdfFontEncoding.Symbol) {
					// Otherwise, unless the cmap's encoding is Symbol, lookup by name is tried
					// first and the raw code i is used when the name yields glyph 0.
					for (i = 0; i < 256; i++) {
						if (encodingNames [i] != null) {
							glyphIndexArray [i] = (ushort)processLine.CheckActivator (encodingNames [i]);
							if (glyphIndexArray [i] == 0) {
								glyphIndexArray [i] = (ushort)processLine.AllocatePlugin (i);
							}
						}
					}
				}
			}

			// Codes that have a glyph but no name get one, from the program's names first and
			// otherwise from WindowSite.lockHeader, so that later name-based steps see every
			// mapped code.
			for (i = 0; i < 256; i++) {
				if (glyphIndexArray [i] != 0 && encodingNames [i] == null) {
					if (processLine.ConnectAssistant != null) {
						if (processLine.ConnectAssistant [i] != null) {
							encodingNames [i] = processLine.ConnectAssistant [i];
							continue;
						}
					}
					encodingNames [i] = WindowSite.lockHeader [i];
				}
			}

			processLine.ConnectAssistant = encodingNames;

			font.ToggleXmlFile = glyphIndexArray;
			font.CheckAssistant = PageResolver.BatchBuildTemplate (true, 1);
			if (baseEncoding != null) {
				font.CheckAssistant.PrintServer = baseEncoding.Value;
			}
		}

		private static void BuildWidths (ReferenceContext font, PdfCosDictionary fontDictionary) {
			BuildWidths (font, fontDictionary, 1);
		}

		/// <summary>
		/// Fills OpenView with triples of (first code, last code, width). When there is no Widths
		/// array, OpenView is taken from built-in metrics for the base font. Relies on CopyToolbar
		/// already holding at least three entries.
		/// </summary>
		private static void BuildWidths (ReferenceContext font, PdfCosDictionary fontDictionary, double widthScale) {
			font.CopyToolbar [2] = (ushort)font.ReplaceMenuItem;

			var widthsArray = fontDictionary [PdfNames.Widths] as PdfCosArray;
			if (widthsArray != null) {
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber (PdfNames.LastChar, 0);
				// An invalid range collapses to the single code 0, giving one triple.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar) {
					firstChar = lastChar = 0;
				}
				int charCode = 0;

				// For example, FirstChar 32 and LastChar 34 give [32,32,w0, 33,33,w1, 34,34,w2].
				font.OpenView = new int [3 * (lastChar - firstChar + 1)];
				int len = lastChar - firstChar + 1;
				// A Widths array shorter than the range leaves the trailing triples as zeros.
				if (len > widthsArray.Length) {
					len = widthsArray.Length;
				}
				for (int i = 0; i < len; i++) {
					// The scale is 1 for ordinary fonts; BuildActivity passes FontMatrix M11 times
					// 1000, so M11 = 0.001 leaves widths unchanged.
					charCode = (int)(widthsArray.GetElementAsNumber (i) * widthScale);
					font.OpenView [3 * i] = i + firstChar;
					font.OpenView [3 * i + 1] = i + firstChar;
					font.OpenView [3 * i + 2] = charCode;
				}
			}
			else {

				// Without Widths, codes 0..65535 default to width 1000, and the metrics are taken
				// from PathStack by name and encoding names.
				font.CopyToolbar = new int [] { 0, 65535, 1000 };
				string fontName = fontDictionary.GetKeyValueAsString (PdfNames.BaseFont, "");
				if (fontName == "") {
					fontName = Assistant.DetachQueue (3142);
				}
				font.OpenView = PathStack.DetachConfig (
						   fontName,
						   font.LoadImage.ProcessLine.ConnectAssistant
					   );
			}
		}

		/// <summary>
		/// Builds a CID font: the CMap into CheckAssistant, the program from the descriptor, an
		/// optional CIDToGIDMap into ToggleXmlFile, W into OpenView triples and W2 into RebuildIcon
		/// quintuples. Returns null when there is no descriptor or no program could be parsed.
		/// </summary>
		private static ReferenceContext LoadCidFont (PdfCosDictionary cidFontDictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution) {
			var cidFont = new ReferenceContext ();
			var fontDescriptor = cidFontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null) {
				return null; // invalid file structure
			}

			string cidSystemInfo = "";
			var cidSystemInfoDict = cidFontDictionary [PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfoDict != null) {
				string registry = cidSystemInfoDict.GetKeyValueAsString (PdfNames.Registry, "");
				string ordering = cidSystemInfoDict.GetKeyValueAsString (PdfNames.Ordering, "");
				// Stays empty when CIDSystemInfo is missing, so none of the collection-specific
				// branches further down match.
				cidSystemInfo = registry + Assistant.DetachQueue (37401) + ordering;
			}

			// Two encoding names produce a built-in CMap with a true or false flag; any other name
			// is resolved by name.
			var encodingName = encoding as PdfCosName;
			if (encodingName != null) {
				if (encodingName.Value == Assistant.DetachQueue (42140)) {
					cidFont.CheckAssistant = PageResolver.BatchBuildTemplate (true, 2);
				} else if (encodingName.Value == Assistant.DetachQueue (42163)) {
					cidFont.CheckAssistant = PageResolver.BatchBuildTemplate (false, 2);
				} else {
					cidFont.CheckAssistant = PageResolver.ReduceMenu (encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream) {
				var cMapName = ((PdfCosStream)encoding) [PdfNames.CMapName] as PdfCosName;
				if (cMapName != null) {
					if (cMapName.Value == Assistant.DetachQueue (42186)) {
						cidFont.CheckAssistant = PageResolver.ReduceMenu (Assistant.DetachQueue (759));
					}
					else if (cMapName.Value == Assistant.DetachQueue (42205)) {
						cidFont.CheckAssistant = PageResolver.BatchBuildTemplate (true, 2);
					}
				}
				// An embedded CMap stream is parsed only when its CMapName matched neither special
				// case.
				if (cidFont.CheckAssistant == null) {
					cidFont.CheckAssistant = PageResolver.NavigateConnection ((PdfCosStream)encoding);
				}

			}
			string subtype = cidFontDictionary.GetKeyValueAsString (PdfNames.Subtype, "");
			// isCidFont true means no last standard-font fallback, so the null check below can
			// trigger.
			LoadFontDescriptor (cidFont, fontDescriptor, cidFontDictionary.GetKeyValueAsString (PdfNames.BaseFont, ""), subtype, true, fontSubstitution);
			
			var cffRessource = cidFont.LoadImage.ProcessLine;
			if (cffRessource == null) {
				return null; // unsupported font program type
			}
			var typeface = cffRessource.OpenCommand;

			var cidToGIDMapStream = cidFontDictionary [PdfNames.CIDToGIDMap] as PdfCosStream;
			// Each entry takes two bytes, high byte first; for example bytes 00 05 give glyph 5.
			// An odd trailing byte is ignored.
			if (cidToGIDMapStream != null) {
				var cidToGIDMapBytes = cidToGIDMapStream.DecodedStream;
				cidFont.ToggleXmlFile = new ushort [cidToGIDMapBytes.Length / 2];
				int i = 0;
				while (i < cidFont.ToggleXmlFile.Length) {
					cidFont.ToggleXmlFile [i] = (ushort)((cidToGIDMapBytes.ReadByte () << 8) + cidToGIDMapBytes.ReadByte ());
					i++;
				}
			}
			else if (!cidFont.CheckDatabase) {
				cffRessource.FreeOutline ();
				if (cidSystemInfo == Assistant.DetachQueue (42226)) {
					cidFont.ListSelection = PageResolver.ReduceMenu (Assistant.DetachQueue (339));
				}
				else if (cidSystemInfo == Assistant.DetachQueue (42247)) {
					cidFont.ListSelection = PageResolver.ReduceMenu (Assistant.DetachQueue (372));
				}
				else if (cidSystemInfo == Assistant.DetachQueue (42266)) {
					cidFont.ListSelection = PageResolver.ReduceMenu (Assistant.DetachQueue (403));
				}
				else if (cidSystemInfo == Assistant.DetachQueue (42291)) {
					cidFont.ListSelection = PageResolver.ReduceMenu (Assistant.DetachQueue (440));
				}
				else if (cidSystemInfo == Assistant.DetachQueue (42316)) {
					cidFont.ListSelection = PageResolver.ReduceMenu (Assistant.DetachQueue (477));
				}
			}
			cidFont.OpenStream = cidFont.CheckAssistant.ProcessLine;

			// For these two program types the map is read again through PdfNumberReader, replacing
			// the table built above.
			if (typeface == ClientSet.addressInstance || typeface == ClientSet.currentCategory) {
				var cidToGIDMap = cidFontDictionary [PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGIDMap != null) {
					byte [] buffer = new byte [64];
					var encodedBuffer = cidToGIDMap.DecodedStream;
					cidFont.ToggleXmlFile = new ushort [encodedBuffer.Length / 2];
					int i = 0;
					while (i < cidFont.ToggleXmlFile.Length) {
						cidFont.ToggleXmlFile [i] = MivaFen.Services.PdfNumberReader.ReadUShort (encodedBuffer, buffer);
						i++;
					}
				}
			}

			// DW defaults to 1000 and covers CIDs 0..65535 through CopyToolbar.
			int dw = (ushort)cidFontDictionary.GetKeyValueAsNumber (PdfNames.DW, 1000);
			cidFont.CopyToolbar = new int [] { 0, 65535, dw };
			// W accepts two forms: c [w1 w2 ...] gives one triple per CID, and c_first c_last w
			// gives one range triple. For example, [1 [500 600] 10 20 300] gives [1,1,500,
			// 2,2,600, 10,20,300], then 0,0,0 is put in front.
			var w = cidFontDictionary [PdfNames.W] as PdfCosArray;
			if (w != null) {
				int startCID, endCID;
				startCID = endCID = 0;
				int defaultWidth = 0;

				PdfCosArray widthListArray = null;
				var widthList = new List<int> ();
				int widthsListIndex = 0;
				int len = w.Length;
				int i = 0;
				while (i + 1 < len) {
					startCID = (ushort)w.GetElementAsNumber (i);
					widthListArray = w [i + 1] as PdfCosArray;

					// due to presorted order we can start from last start cid groop and insert item before first great start cid then we need.
					widthsListIndex = widthList.Count;
					// Walks back over triples whose start is above startCID, so the list stays
					// sorted by start even when W is out of order.
					for (int j = widthList.Count - 3; j >= 0; j -= 3) {
						if (startCID >= widthList [j]) {
							break;
						}
						widthsListIndex = j;
					}

					if (widthListArray != null) {
						int widthsLen = widthListArray.Length;
						for (int j = 0; j < widthsLen; j++) {
							defaultWidth = (int)widthListArray.GetElementAsNumber (j);
							widthList.Insert (widthsListIndex++, (ushort)(startCID + j));
							widthList.Insert (widthsListIndex++, (ushort)(startCID + j));
							widthList.Insert (widthsListIndex++, defaultWidth);
						}
						i += 2;
					} else {
						// A range form cut short at the end of the array stops parsing; the
						// entries read so far are kept.
						if (i + 2 >= len) {
							break;
						}
						endCID = (int)w.GetElementAsNumber (i + 1);
						defaultWidth = (int)w.GetElementAsNumber (i + 2);
						widthList.Insert (widthsListIndex++, startCID);
						widthList.Insert (widthsListIndex++, endCID);
						widthList.Insert (widthsListIndex++, defaultWidth);
						i += 3;
					}
				}
				// A leading 0,0,0 triple is added whenever the first start CID is not 0.
				if (widthList.Count > 0 && widthList [0] != 0) {
					widthList.InsertRange (0, new int [] { 0, 0, 0 });
				}

				cidFont.OpenView = widthList.ToArray ();
			}

			// W2 is handled in the same way using quintuples (start, end, w1y, vx, vy). The array
			// form reads groups of three values, and any leftover values are dropped.
			var w2 = cidFontDictionary [PdfNames.W2] as PdfCosArray;
			if (w2 != null) {
				int startCID, endCID, w_y, vx, vy;
				startCID = endCID = 0;

				PdfCosArray widthListArray = null;
				var widthList = new List<int> ();
				int widthsListIndex = 0;
				int end = w2.Length;
				int i = 0;
				while (i + 1 < end) {
					startCID = (ushort)w2.GetElementAsNumber (i);
					widthListArray = w2 [i + 1] as PdfCosArray;

					// due to presorted order we can start from last start cid groop and insert item before first great start cid then we need.
					widthsListIndex = widthList.Count;
					for (int j = widthList.Count - 5; j >= 0; j -= 5) {
						if (startCID >= widthList [j]) {
							break;
						}
						widthsListIndex = j;
					}

					if (widthListArray != null) {
						int widthsEnd = widthListArray.Length / 3;
						for (int j = 0; j < widthsEnd; j++) {
							w_y = (int)widthListArray.GetElementAsNumber (3 * j);
							vx = (int)widthListArray.GetElementAsNumber (3 * j + 1);
							vy = (int)widthListArray.GetElementAsNumber (3 * j + 2);
							widthList.Insert (widthsListIndex++, (ushort)(startCID + j));
							widthList.Insert (widthsListIndex++, (ushort)(startCID + j));
							widthList.Insert (widthsListIndex++, w_y);
							widthList.Insert (widthsListIndex++, vx);
							widthList.Insert (widthsListIndex++, vy);
						}
						i += 2;
					} else {
						// A range entry needs five values; an incomplete one ends parsing.
						if (i + 4 >= end) {
							break;
						}
						endCID = (int)w2.GetElementAsNumber (i + 1);
						w_y = (int)w2.GetElementAsNumber (i + 2);
						vx = (int)w2.GetElementAsNumber (i + 3);
						vy = (int)w2.GetElementAsNumber (i + 4);
						widthList.Insert (widthsListIndex++, startCID);
						widthList.Insert (widthsListIndex++, endCID);
						widthList.Insert (widthsListIndex++, w_y);
						widthList.Insert (widthsListIndex++, vx);
						widthList.Insert (widthsListIndex++, vy);
						i += 5;
					}
				}

				if (widthList.Count > 0) {
					if  (widthList [0] != 0) {
						widthList.InsertRange (0, new int [] { 0, 0, 0, 0, 0 });
					}
				}
				cidFont.RebuildIcon = widthList.ToArray ();
			}

			return cidFont;
		}

		/// <summary>
		/// Creates a font whose program comes from PageProvider with no stream, sets its matrix and
		/// bounding box, then builds encoding and widths like a simple font and passes CharProcs to
		/// the program.
		/// </summary>
		internal static ReferenceContext BuildActivity (PdfCosDictionary fontDictionary) {
			var font = new ReferenceContext ();
			font.LoadImage = PageProvider.AllocateReference (null, Assistant.DetachQueue (3225), "", 0, false, false, false);
			var type3Ressource = font.LoadImage.ProcessLine as TreeNodeDictionary;

			var matrixArray = fontDictionary [PdfNames.FontMatrix] as PdfCosArray;
			if (matrixArray != null) {
				// Only a six-element FontMatrix is used; otherwise ExitVector keeps the program's
				// own value.
				if (matrixArray.Length == 6) {
					var matrix = PaneAttribute.DetachQueue (matrixArray);
					type3Ressource.ExitVector = new PdfMatrix (matrix [0], matrix [1], matrix [2], matrix [3], matrix [4], matrix [5]);
				}
			}
			var bBoxArray = fontDictionary [PdfNames.FontBBox] as PdfCosArray;
			if (bBoxArray != null) {
				if (bBoxArray.Length == 4) {
					type3Ressource.SearchPage = PaneAttribute.DetachQueue (bBoxArray);
				}
			}
			// The bounding box is mapped through the font matrix, whether it came from FontBBox or
			// from the program.
			type3Ressource.SearchPage =
				type3Ressource.ExitVector.TransformRectangle (
					type3Ressource.SearchPage [0], type3Ressource.SearchPage [1],
					type3Ressource.SearchPage [2], type3Ressource.SearchPage [3]);

			BuildEncoding (font, fontDictionary);
			// Widths are in glyph space, so they are scaled by M11 × 1000; for example, M11 = 0.01
			// multiplies every width by 10.
			BuildWidths (font, fontDictionary, type3Ressource.ExitVector.M11 * 1000);

			var charProcs = fontDictionary [PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs != null) {
				type3Ressource.OrderPage (charProcs);
			}

			return font;
		}
	}
}
