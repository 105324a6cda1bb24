/*
 * Turns PDF font dictionaries into AspectInvoker objects that pair a loaded font program
 * (PublishSymbol) with code-to-glyph tables and width tables. GenerateNetwork handles simple
 * fonts, EnableVector handles composite fonts through their first descendant, and ExtractControl
 * handles fonts drawn from CharProcs. Each entry point follows the same order: load or pick a font
 * program, then call BuildGlyphMap, then LoadWidths; for CID fonts, LoadCidFont parses W and W2
 * itself. LoadFontDescriptor decides where the program comes from: substitution mappings, the
 * embedded file, a standard font or a system font. Substituted programs are cached in the shared
 * PdfFontSubstitution so later fonts reuse them.
 */
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace SeldaZo
{
	/// <summary>
	/// Stateless helper; all state lives in the AspectInvoker being built and in the caller's
	/// PdfFontSubstitution.
	/// </summary>
	internal class StreamResolver
	{
		/// <summary>
		/// Loads a simple font; returns null when no font program with a SaveDomain could be
		/// obtained, so callers must handle null.
		/// </summary>
		internal static AspectInvoker GenerateNetwork(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// Treated as symbolic unless Encoding is a dictionary, so a name encoding or no
			// encoding at all both give true.
			bool symbolic = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);

			AspectInvoker loadedFont = new AspectInvoker();
			var fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				LoadFontDescriptor(loadedFont, fontDescriptor, baseFont, subtype, false, fontSubstitution);
			}
			else
			{
				// Without a descriptor there is no flags field, so one fixed base font name forces
				// the symbolic path for the standard font.
				if (baseFont == DockingPaneInfo.EnableVector(38281))
					symbolic = true;

				LoadStandardFont(loadedFont, baseFont, false, symbolic);
			}
			// BuildGlyphMap and LoadWidths both dereference SaveDomain, so this check must stay
			// ahead of them.
			if (loadedFont.PublishSymbol.SaveDomain == null) return null;

			// Glyph mapping must run before widths: the no-Widths path in LoadWidths reads the
			// name table that BuildGlyphMap stores in RebuildStore.
			BuildGlyphMap(loadedFont, fontDictionary);
			LoadWidths(loadedFont, fontDictionary);

			return loadedFont;
		}

		/// <summary>
		/// Loads a composite font; only the first DescendantFonts entry is used, and anything other
		/// than a dictionary with one of two accepted subtypes yields null.
		/// </summary>
		internal static AspectInvoker EnableVector(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0) return null;

			var descendantFont = descendantFonts[0] as PdfCosDictionary;
			if (descendantFont == null) return null;

			string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != DockingPaneInfo.EnableVector(42688) && subtype != DockingPaneInfo.EnableVector(42715)) return null;

			var encoding = fontDictionary[PdfNames.Encoding];
			var toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string descendantBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the outer BaseFont into the descendant dictionary in place, so the descriptor
			// lookup in LoadCidFont sees the name the outer font uses; this mutates the caller's
			// COS object.
			if (baseFont != descendantBaseFont)
				descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
			return LoadCidFont(descendantFont, encoding, toUnicode, fontSubstitution);
		}

		/// <summary>
		/// Copies descriptor metrics into the font, then picks the program source by priority: a
		/// fixed substitution key, baseFont plus a fixed suffix, the embedded
		/// FontFile/FontFile2/FontFile3, a mapping for baseFont, a second fixed key, a standard
		/// font, and finally a system font.
		/// </summary>
		private static void LoadFontDescriptor(AspectInvoker font, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont = false,
			PdfFontSubstitution substitution = null)
		{
			// BaseFont wins; the descriptor's FontName is used only when BaseFont is empty.
			var fontName = baseFont;
			if (fontName == "")
				fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

			font.RebuildPlugin = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			font.SearchNetwork = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			font.ToggleDevice = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			font.JoinMethod = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			font.UnregisterDirectory = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			font.AllocatePartition = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			font.AllocateDeployment = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
			var fontFile1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			var fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			var fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
			// Only one embedded file is used, checked in the order FontFile, FontFile2, FontFile3;
			// EditMemory records whether one exists.
			var fontFile = fontFile1 != null ? fontFile1 : fontFile2 != null ? fontFile2 : fontFile3;
			font.EditMemory = fontFile != null;

			// Substitution keys are checked before the embedded file, so a mapping under this
			// fixed key overrides every embedded program.
			if (substitution != null && substitution.Mappings.ContainsKey(DockingPaneInfo.EnableVector(42742)))
			{
				if (!substitution.DisconnectTemplate.ContainsKey(DockingPaneInfo.EnableVector(42742)))
				{
					var loaded = LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[DockingPaneInfo.EnableVector(42742)], false, isCidFont);
					// The first font that loads from a mapping is cached under its key; later
					// fonts with the same key copy its PublishSymbol instead of reading the stream
					// again.
					substitution.DisconnectTemplate[DockingPaneInfo.EnableVector(42742)] = font;
				}
				// EditMemory is cleared after substitution because the program in use is not the
				// PDF's embedded one, and BuildGlyphMap picks its encoding table by this flag.
				font.PublishSymbol = substitution.DisconnectTemplate[DockingPaneInfo.EnableVector(42742)].PublishSymbol;
				font.EditMemory = false;
			} else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + DockingPaneInfo.EnableVector(42795)))
			{
				if (!substitution.DisconnectTemplate.ContainsKey(baseFont + DockingPaneInfo.EnableVector(42795)))
				{
					var loaded = LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[baseFont + DockingPaneInfo.EnableVector(42795)], false, isCidFont);
					substitution.DisconnectTemplate[baseFont + DockingPaneInfo.EnableVector(42795)] = font;
				}
				font.PublishSymbol = substitution.DisconnectTemplate[baseFont + DockingPaneInfo.EnableVector(42795)].PublishSymbol;
				font.EditMemory = false;
			} else if (fontFile != null)
			{
				// Embedded program: EditMemory stays true through the PdfCosStream overload.
				bool loaded = LoadEmbeddedFont(font, fontName, subtype, fontFile, isCidFont);
			} else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.DisconnectTemplate.ContainsKey(baseFont))
				{
					var loaded = LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.DisconnectTemplate[baseFont] = font;
				}
				font.PublishSymbol = substitution.DisconnectTemplate[baseFont].PublishSymbol;
				font.EditMemory = false;
			} else if (substitution != null && substitution.Mappings.ContainsKey(DockingPaneInfo.EnableVector(42832)))
			{
				if (!substitution.DisconnectTemplate.ContainsKey(DockingPaneInfo.EnableVector(42832)))
				{
					var loaded = LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[DockingPaneInfo.EnableVector(42832)], false, isCidFont);
					substitution.DisconnectTemplate[DockingPaneInfo.EnableVector(42832)] = font;
				}
				font.PublishSymbol = substitution.DisconnectTemplate[DockingPaneInfo.EnableVector(42832)].PublishSymbol;
				font.EditMemory = false;
			} else if (!isCidFont && WindowList.DisableComponent(fontName) && subtype != DockingPaneInfo.EnableVector(3072))
			{
				// Standard-font path, used only for non-CID fonts whose name
				// WindowList.DisableComponent accepts and whose subtype is not the excluded fixed
				// one.
				LoadStandardFont(font, baseFont, true);
			} else
			{
				// Last resort; LoadSystemFont always leaves EditMemory false.
				LoadSystemFont(font, baseFont, subtype, true, isCidFont);
			}

			// If nothing produced a program, a simple font falls back to one fixed standard font;
			// CID fonts get no fallback, and LoadCidFont returns null instead.
			if (font.PublishSymbol == null || font.PublishSymbol.SaveDomain == null)
				if (!isCidFont) LoadStandardFont(font, DockingPaneInfo.EnableVector(42849));
		}

		/// <summary>
		/// Loads a built-in font by name with no stream; when it succeeds, the flags are replaced
		/// by the program's CheckPath value, overwriting any descriptor Flags.
		/// </summary>
		private static void LoadStandardFont(AspectInvoker font, string fontName, bool isStandard = false, bool symbolic = false)
		{
			font.EditMemory = false;
			font.PublishSymbol = CommandProvider.SelectDeployment(null, "", fontName, 0, true, false, symbolic);
			if (font.PublishSymbol.SaveDomain != null)
				font.RebuildPlugin = font.PublishSymbol.SaveDomain.CheckPath;
		}

		/// <summary>
		/// Asks CommandProvider for a system font matching subtype and name; the substitute flag is
		/// not used in the body.
		/// </summary>
		private static void LoadSystemFont(AspectInvoker font, string fontName, string subtype, bool substitute = false, bool isCidFont = false)
		{
			font.EditMemory = false;
			font.PublishSymbol = CommandProvider.SelectDeployment(null, subtype, fontName, 0, true, isCidFont, false);
		}

		private static bool LoadEmbeddedFont(AspectInvoker font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont = false)
		{
			// A Subtype on the font-file stream overrides the one passed in, with the passed value
			// as default.
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
			Stream stream = fontFile.DecodedStream;
			return LoadEmbeddedFont(font, fontName, subtype, stream, true, isCidFont);
		}

		private static bool LoadEmbeddedFont(AspectInvoker font, string fontName, string subtype, Stream fontStream, bool embedded = false,
			bool isCidFont = false)
		{
			// The position is saved and restored around loading so a stream shared through the
			// substitution mappings can be read again by another font.
			long currentPosition = fontStream.Position;
			font.EditMemory = embedded;
			font.PublishSymbol = CommandProvider.SelectDeployment(fontStream, subtype, fontName, 0, true, isCidFont, false);
			// Returns whether a PublishSymbol was produced, even if its SaveDomain is null;
			// callers check SaveDomain themselves.
			fontStream.Position = currentPosition;
			return (font.PublishSymbol != null);
		}

		/// <summary>
		/// Builds the 256-entry code-to-glyph table (ConnectIcon) and the code-to-name table
		/// (RebuildStore). It picks an encoding record, builds names from
		/// Encoding/BaseEncoding/Differences, seeds glyphs by code, then re-resolves them by name
		/// according to the font subtype.
		/// </summary>
		private static void BuildGlyphMap(AspectInvoker font, PdfCosDictionary fontDictionary)
		{
			var info = font.PublishSymbol.SaveDomain;
			int i = 0;
			// Value 4 of the flags field is the Symbolic bit of a PDF font descriptor; it switches
			// off the standard-encoding defaults below.
			bool hasSymbolOrWinEncoding = (font.RebuildPlugin & 4) == 4;
			OtfEncodingRecordTable encodingRecord = null;
			// The first record is the default; the loop below may replace it.
			if (info.GenerateTemplate != null)
			{
				if (info.GenerateTemplate.Length > 0)
					encodingRecord = info.GenerateTemplate[0];
			}

			PageStream fontPlatform = info.DeployDatabase;

			// select appropriate encoding record

			if (info.GenerateTemplate != null)
			{
				// Every record is visited and later matches overwrite earlier ones, so the last
				// matching record wins; for example, records (1,0) then (3,1) end with (3,1).
				for (i = 0; i < info.GenerateTemplate.Length; i++)
				{
					OtfEncodingRecordTable record = info.GenerateTemplate[i];

					// For this platform, a record with PlatformID 7 or the pair (3,1) is accepted.
					if (fontPlatform == PageStream.currentUri)
					{
						if (record.PlatformID == 7)
						{
							encodingRecord = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							encodingRecord = record;
						}
					} else if (fontPlatform == PageStream.activeVersion)
					{
						if (record.PlatformID == 1)
						{
							if (record.EncodingID == 0)
							{
								encodingRecord = record;
								// A (1,0) record skips the (3,x) tests for itself but can still be
								// replaced by a later (3,1) record.
								continue;
							}
						}
						if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							encodingRecord = record;
						}
						else if (hasSymbolOrWinEncoding)
						{
							if (record.PlatformID == 3 && record.EncodingID == 0)
								encodingRecord = record;
						}
					}
				}
			}
			// The chosen record is stored on the shared SaveDomain and read back below as
			// TestQueue.
			if (encodingRecord != null)
			{
				info.TestQueue = encodingRecord;
			}

			// read differences

			int currentCode = 0;
			// Both tables cover single-byte codes 0–255 only.
			ushort[] codeToGlyphCache = new ushort[256];
			string[] stringGlyphNameTable = new string[256];
			// A name Encoding loads a predefined name table directly; Differences are only read
			// from a dictionary Encoding.
			var encoding = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encoding != null)
			{
				stringGlyphNameTable = PackageInvoker.TestSelection(encoding.Value);
			} else
			{
				var encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					var baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
						stringGlyphNameTable = PackageInvoker.TestSelection(baseEncoding.Value);
					else if (!font.EditMemory && !hasSymbolOrWinEncoding)
						stringGlyphNameTable = PackageInvoker.TestSelection(DockingPaneInfo.EnableVector(38174));
					var differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						// A number resets the current code and each following name fills the next
						// code; for example, [65 x y] assigns codes 65 and 66. Out-of-range codes
						// are skipped, and names of length 1 or less are skipped without advancing
						// the code.
						for (i = 0; i < differences.Length; i++)
						{
							var number = differences[i] as PdfCosNumber; var name = differences[i] as PdfCosName;
							if (number != null) currentCode = (int)number.Value;
							if (name != null && currentCode >= 0 && currentCode < stringGlyphNameTable.Length)
							{
								// The first character of the name value is dropped before it is
								// stored.
								if (name.Value.Length > 1)
									stringGlyphNameTable[currentCode++] = name.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					// With no Encoding, an embedded font on this platform uses the name table the
					// program itself carries.
					if (font.EditMemory && font.PublishSymbol.SaveDomain.DeployDatabase == PageStream.currentUri)
					{
						stringGlyphNameTable = (font.PublishSymbol.SaveDomain as DeploymentSet).RebuildStore;
					}
					else
					{
						// Otherwise the table comes from a fixed default for non-symbolic fonts,
						// or from the program's RemoveDisk value matching one of two fixed names;
						// if none applies, the table stays empty.
						if (!font.EditMemory && !hasSymbolOrWinEncoding)
							stringGlyphNameTable = PackageInvoker.TestSelection(DockingPaneInfo.EnableVector(38174));
						else if (font.PublishSymbol.SaveDomain.RemoveDisk == DockingPaneInfo.EnableVector(42872))
							stringGlyphNameTable = PackageInvoker.TestSelection(DockingPaneInfo.EnableVector(3137));
						else if (font.PublishSymbol.SaveDomain.RemoveDisk == DockingPaneInfo.EnableVector(42885))
							stringGlyphNameTable = PackageInvoker.TestSelection(DockingPaneInfo.EnableVector(38281));
					}
				}
			}
			// Published early so PublishAddin and SortConfig below can see the names; the table is
			// republished after the final fill.
			info.RebuildStore = stringGlyphNameTable;

			// create glyph cache
			for (i = 0; i < 256; i++)
				codeToGlyphCache[i] = (ushort)info.PublishAddin(i);

			// The dictionary subtype, and for two subtypes the concrete SaveDomain type, decide
			// which lookup style re-resolves the glyphs seeded by code.
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype == DockingPaneInfo.EnableVector(3042))
			{
				fontPlatform = PageStream.currentUri;

				if (info is SelectionHelper) fontPlatform = ((SelectionHelper)info).SelectForm;
				if (info is PluginInfo) fontPlatform = PageStream.activeVersion;
			}
			else if (subtype == DockingPaneInfo.EnableVector(3055))
			{
				fontPlatform = PageStream.currentUri;
				if (info is SelectionHelper) fontPlatform = ((SelectionHelper)info).SelectForm;
				if (info is PluginInfo) fontPlatform = PageStream.activeVersion;
			}
			else if (subtype == DockingPaneInfo.EnableVector(3072))
			{
				if (info is WindowList || info is TreeNodeConverter)
					fontPlatform = PageStream.currentUri;
				else if (info is SelectionHelper)
					fontPlatform = ((SelectionHelper)info).SelectForm;
				else
					fontPlatform = PageStream.activeVersion;
			}
			else if (subtype == DockingPaneInfo.EnableVector(42688))
			{
				fontPlatform = PageStream.currentUri;
			}
			else if (subtype == DockingPaneInfo.EnableVector(42715))
			{
				fontPlatform = PageStream.activeVersion;
			}

			// resolve glyph code-name & unicode-name map
			if (fontPlatform == PageStream.currentUri)
			{
				// Name-based lookup: every code with a name gets the glyph found by SortConfig;
				// codes without a name keep the value looked up by code.
				for (i = 0; i < 256; i++)
				{
					if (stringGlyphNameTable[i] != null)
					{
						codeToGlyphCache[i] = (ushort)info.SortConfig(stringGlyphNameTable[i]);
					}
				}
			} else if (fontPlatform == PageStream.activeVersion)
			{
				// For a non-symbolic font using a PlatformID 3 record, each name is turned into a
				// code through the Adobe Glyph List; an unknown name gives code 0 and maps to
				// glyph 0.
				if (!hasSymbolOrWinEncoding && info.TestQueue != null && info.TestQueue.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (stringGlyphNameTable[i] != null)
						{
							int code = (int)PdfAdobeGlyphList.LookupGlyphCode(stringGlyphNameTable[i]);
							if (code == 0)
								codeToGlyphCache[i] = 0;
							else
								codeToGlyphCache[i] = (ushort)info.PublishAddin(code);
						}
					}
				} else if (!hasSymbolOrWinEncoding && info.TestQueue != null && info.TestQueue.PlatformID == 1)
				{
					for (i = 0; i < 256; i++)
					{
						if (stringGlyphNameTable[i] != null)
						{
							// For a PlatformID 1 record, the name's position in
							// PackageInvoker.valuesLength is used as the code; position 0 or not
							// found (-1) falls back to the name lookup.
							currentCode = System.Array.IndexOf(PackageInvoker.valuesLength, stringGlyphNameTable[i]);
							if (currentCode > 0)
								codeToGlyphCache[i] = (ushort)info.PublishAddin(currentCode);
							else
								codeToGlyphCache[i] = (ushort)info.SortConfig(stringGlyphNameTable[i]);
						}
					}
				} else if (info.TestQueue == null || info.TestQueue.Encoding != PdfFontEncoding.TwoByte)
				{
					// Otherwise, unless the record is two-byte, the name lookup is tried first and
					// the original code is used when it gives glyph 0.
					for (i = 0; i < 256; i++)
					{
						if (stringGlyphNameTable[i] != null)
						{
							codeToGlyphCache[i] = (ushort)info.SortConfig(stringGlyphNameTable[i]);
							if (codeToGlyphCache[i] == 0)
								codeToGlyphCache[i] = (ushort)info.PublishAddin(i);
						}
					}
				}
			}

			// to whole find gid
			for (i = 0; i < 256; i++)
			{
				// Codes that got a glyph but have no name receive one from RebuildStore, or from
				// PackageInvoker.addressDisposed by code.
				if (codeToGlyphCache[i] != 0 && stringGlyphNameTable[i] == null)
				{
					if (info.RebuildStore != null)
					{
						if (info.RebuildStore[i] != null)
						{
							stringGlyphNameTable[i] = info.RebuildStore[i];
							continue;
						}
					}
					stringGlyphNameTable[i] = PackageInvoker.addressDisposed[i];
				}
			}
			info.RebuildStore = stringGlyphNameTable;

			font.ConnectIcon = codeToGlyphCache;
			// Simple fonts always get a one-byte code mapping; a name Encoding is recorded on it.
			font.ToggleOptions = ClientResolver.RebuildPlugin(true, 1);
			if (encoding != null)
				font.ToggleOptions.IncreaseIcon = encoding.Value;
		}

		/// <summary>
		/// Fills the default width at index 2 of IncreaseMenuItem and builds ReplaceIcon as (first,
		/// last, width) triples; scale converts glyph-space widths for CharProcs fonts.
		/// </summary>
		private static void LoadWidths(AspectInvoker font, PdfCosDictionary fontDictionary, double scale = 1)
		{
			// MissingWidth becomes the default width, truncated to ushort; the no-Widths branch
			// replaces the whole array.
			font.IncreaseMenuItem[2] = (ushort)font.AllocateDeployment;
			var widths = fontDictionary[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				int firstCharIndex = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastCharIndex = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An invalid range collapses to the single code 0, so only the first width is
				// used.
				if (firstCharIndex < 0 || lastCharIndex > 255 || firstCharIndex > lastCharIndex)
					firstCharIndex = lastCharIndex = 0;

				int width = 0;
				// Example: FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250,
				// 33,33,333, 34,34,408].
				font.ReplaceIcon = new int[3 * (lastCharIndex - firstCharIndex + 1)];

				int count = lastCharIndex - firstCharIndex + 1;
				// A Widths array shorter than the range fills only its length, leaving zero
				// triples at the end of ReplaceIcon.
				if (count > widths.Length) count = widths.Length;
				for (int i = 0; i < count; i++)
				{
					width = (int)(widths.GetElementAsNumber(i) * scale);

					font.ReplaceIcon[3 * i] = i + firstCharIndex;
					font.ReplaceIcon[3 * i + 1] = i + firstCharIndex;
					font.ReplaceIcon[3 * i + 2] = width;
				}
			} else
			{
				// Without Widths the default width is 1000, and the widths come from
				// WindowList.JoinNode by base font name and the name table; an empty BaseFont uses
				// a fixed name.
				font.IncreaseMenuItem = new int[] { 0, 0xffff, 1000 };
				string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFont == "")
					baseFont = DockingPaneInfo.EnableVector(3008);
				font.ReplaceIcon = WindowList.JoinNode(baseFont, font.PublishSymbol.SaveDomain.RebuildStore);
			}

		}

		/// <summary>
		/// Builds a CID font: picks the code mapping from Encoding, loads the program through
		/// LoadFontDescriptor, reads CIDToGIDMap, and parses W and W2 into sorted range arrays. It
		/// returns null when there is no descriptor or no program loaded.
		/// </summary>
		private static AspectInvoker LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			var loadedFont = new AspectInvoker();
			var fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null) return null;
			string registry = "";
			var cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string excutor = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// The registry key is Registry and Ordering joined by a fixed separator; it is
				// compared with five fixed keys below.
				registry = excutor + DockingPaneInfo.EnableVector(38171) + ordering;
			}
			// Two fixed encoding names select the two-byte ClientResolver.RebuildPlugin variants;
			// any other name goes to ClientResolver.AllocatePartition.
			var encodingName = encoding as PdfCosName;
			if (encodingName != null)
			{
				if (encodingName.Value == DockingPaneInfo.EnableVector(42910))
					loadedFont.ToggleOptions = ClientResolver.RebuildPlugin(true, 2);
				else if (encodingName.Value == DockingPaneInfo.EnableVector(42933))
					loadedFont.ToggleOptions = ClientResolver.RebuildPlugin(false, 2);
				else
					loadedFont.ToggleOptions = ClientResolver.AllocatePartition(encodingName.Value);
			} else if (encoding is PdfCosStream)
			{
				// For a CMap stream, two fixed CMapName values are treated as predefined; anything
				// else is parsed from the stream by ClientResolver.SearchNetwork.
				var cmap = ((PdfCosStream)encoding)[PdfNames.CMapName] as PdfCosName;
				if (cmap != null)
				{
					if (cmap.Value == DockingPaneInfo.EnableVector(42956))
						loadedFont.ToggleOptions = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(954));
					else if (cmap.Value == DockingPaneInfo.EnableVector(42975))
						loadedFont.ToggleOptions = ClientResolver.RebuildPlugin(true, 2);
				}
				if (loadedFont.ToggleOptions == null)
					loadedFont.ToggleOptions = ClientResolver.SearchNetwork((PdfCosStream)encoding);
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			// Uses the descendant's own BaseFont, which EnableVector may already have overwritten.
			LoadFontDescriptor(loadedFont, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

			var loadedDomain = loadedFont.PublishSymbol.SaveDomain;
			if (loadedDomain == null) return null;
			var loadedDatabase = loadedDomain.DeployDatabase;

			var cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cidToGidMap != null)
			{
				var stream = cidToGidMap.DecodedStream;

				loadedFont.ConnectIcon = new ushort[stream.Length / 2];
				for (int i = 0; i < loadedFont.ConnectIcon.Length; i++)
				{
					// Entries are big-endian 16-bit glyph ids, so bytes 00 05 give 5; an odd
					// trailing byte is ignored.
					loadedFont.ConnectIcon[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
				}
			} else if (!loadedFont.EditMemory)
			{
				// A non-embedded program with no CIDToGIDMap gets a RemovePackage mapping chosen
				// from the registry key; an unmatched registry leaves it unset.
				loadedDomain.CloseDomain();

				if (registry == DockingPaneInfo.EnableVector(42996))
					loadedFont.RemovePackage = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(339));
				else if (registry == DockingPaneInfo.EnableVector(43017))
					loadedFont.RemovePackage = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(372));
				else if (registry == DockingPaneInfo.EnableVector(43036))
					loadedFont.RemovePackage = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(465));
				else if (registry == DockingPaneInfo.EnableVector(43061))
					loadedFont.RemovePackage = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(502));
				else if (registry == DockingPaneInfo.EnableVector(43086))
					loadedFont.RemovePackage = ClientResolver.AllocatePartition(DockingPaneInfo.EnableVector(539));
			}
			// Dereferences ToggleOptions, so an Encoding that is neither a name nor a stream
			// leaves it null here.
			loadedFont.CloseVector = loadedFont.ToggleOptions.SaveDomain;

			// For these two program kinds the map is read again with PdfNumberReader, replacing
			// the table built above.
			if (loadedDatabase == PageStream.activeVersion || loadedDatabase == PageStream.valuesLength)
			{
				var cidToGidMap2 = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMap2 != null)
				{
					var buffer = new byte[64];
					var stream = cidToGidMap2.DecodedStream;

					loadedFont.ConnectIcon = new ushort[stream.Length / 2];
					for (int i = 0; i < loadedFont.ConnectIcon.Length; i++)
					{
						loadedFont.ConnectIcon[i] = PdfNumberReader.ReadUShort(stream, buffer);
					}
				} else
				{
					if (loadedFont.PublishSymbol.ExtractControl)
						throw new System.NotImplementedException();
				}
			}

			// DW defaults to 1000; the range 0–0xffff with this width is the fallback for CIDs
			// absent from W.
			ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			loadedFont.IncreaseMenuItem = new int[] { 0, 0xffff, defaultWidth };

			// Parses W entries of the form c [w1 w2 …], giving one triple per CID, or cfirst clast
			// w, giving one triple for the range; a truncated tail ends parsing.
			var widths = cidFont[PdfNames.W] as PdfCosArray;
			if (widths != null)
			{
				int length = widths.Length;
				var childWidths = (PdfCosArray)null;
				int firstCharIndex = 0;
				int lastCharIndex = 0;
				int width = 0;
				int subLength = 0;
				int i, j;
				var handler = new List<int>();
				int index = 0;

				for (i = 0; i < length; i++)
				{
					if (i + 1 >= length)
						break;
					firstCharIndex = (ushort)widths.GetElementAsNumber(i);
					childWidths = widths[i + 1] as PdfCosArray;

					index = handler.Count;

					// Walks back over existing triples to find where this start code belongs, so
					// the list stays sorted by start CID even if W is out of order.
					for (j = handler.Count - 3; j >= 0; j -= 3)
					{
						if (firstCharIndex >= handler[j])
							break;
						index = j;
					}

					// Example: W [1 [500 600] 10 20 700] gives [1,1,500, 2,2,600, 10,20,700].
					if (childWidths != null)
					{
						subLength = childWidths.Length;
						for (j = 0; j < subLength; j++)
						{
							width = (int)childWidths.GetElementAsNumber(j);
							handler.Insert(index++, (ushort)(firstCharIndex + j));
							handler.Insert(index++, (ushort)(firstCharIndex + j));
							handler.Insert(index++, width);
						}
						i++;
					} else
					{
						// The range form needs three numbers; missing ones stop parsing.
						if (i + 2 >= length)
							break;
						lastCharIndex = (int)widths.GetElementAsNumber(i + 1);
						width = (int)widths.GetElementAsNumber(i + 2);
						handler.Insert(index++, firstCharIndex);
						handler.Insert(index++, lastCharIndex);
						handler.Insert(index++, width);

						i += 2;
					}
				}

				// When the first range does not start at 0, three zeros are prepended, so the
				// array always begins with a zero entry.
				if (handler.Count > 0 && handler[0] != 0) //offset 0
					handler.InsertRange(0, new int[3]);

				loadedFont.ReplaceIcon = handler.ToArray();
			}

			// W2 follows the same scheme with five values per entry: first, last, vertical width
			// and the vx, vy position vector.
			var widths2 = cidFont[PdfNames.W2] as PdfCosArray;
			if (widths2 != null)
			{
				int length = widths2.Length;
				var childWidths = (PdfCosArray)null;
				int firstCharIndex = 0;
				int lastCharIndex = 0;
				int width = 0;
				int vx = 0;
				int vy = 0;
				int subLength = 0;
				int i, j;
				var handler = new List<int>();
				int index = 0;

				for (i = 0; i < length; i++)
				{
					if (i + 1 >= length)
						break;
					firstCharIndex = (ushort)widths2.GetElementAsNumber(i);
					childWidths = widths2[i + 1] as PdfCosArray;

					index = handler.Count;

					for (j = handler.Count - 5; j >= 0; j -= 5)
					{
						if (firstCharIndex >= handler[j])
							break;
						index = j;
					}

					if (childWidths != null)
					{
						// Array entries hold triples of vertical width, vx and vy; extra trailing
						// numbers that do not complete a triple are ignored.
						subLength = childWidths.Length / 3;
						for (j = 0; j < subLength; j++)
						{
							width = (int)childWidths.GetElementAsNumber(3 * j);
							vx = (int)childWidths.GetElementAsNumber(3 * j + 1);
							vy = (int)childWidths.GetElementAsNumber(3 * j + 2);

							handler.Insert(index++, (ushort)(firstCharIndex + j));
							handler.Insert(index++, (ushort)(firstCharIndex + j));
							handler.Insert(index++, width);
							handler.Insert(index++, vx);
							handler.Insert(index++, vy);
						}
						i++;
					} else
					{
						// The range form needs five numbers; a shorter tail ends parsing.
						if (i + 4 >= length)
							break;
						lastCharIndex = (int)widths2.GetElementAsNumber(i + 1);
						width = (int)widths2.GetElementAsNumber(i + 2);
						vx = (int)widths2.GetElementAsNumber(i + 3);
						vy = (int)widths2.GetElementAsNumber(i + 4);
						handler.Insert(index++, firstCharIndex);
						handler.Insert(index++, lastCharIndex);
						handler.Insert(index++, width);
						handler.Insert(index++, vx);
						handler.Insert(index++, vy);

						i += 4;
					}
				}

				// Same zero-entry rule as W, using five zeros.
				if (handler.Count > 0 && handler[0] != 0) //offset 0
					handler.InsertRange(0, new int[5]);

				loadedFont.SelectControl = handler.ToArray();
			}
			return loadedFont;
		}

		/// <summary>
		/// Builds a font whose glyphs come from CharProcs: a program is created with no stream and
		/// given the FontMatrix, FontBBox and glyph procedures from the dictionary.
		/// </summary>
		internal static AspectInvoker ExtractControl(PdfCosDictionary fontDictionary)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			var loadedFont = new AspectInvoker
			{
				PublishSymbol = CommandProvider.SelectDeployment(null, DockingPaneInfo.EnableVector(3091), "", 0, false, false, false)
			};
			// Assumes the created SaveDomain is a NodeInvoker; otherwise document is null.
			var document = loadedFont.PublishSymbol.SaveDomain as NodeInvoker;

			// A matrix is set only when FontMatrix has exactly six numbers, and a box only when
			// FontBBox has exactly four.
			var fonkMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			if (fonkMatrix != null)
			{
				if (fonkMatrix.Length == 6)
				{
					double[] info = EmulatorDesigner.EnableVector(fonkMatrix);
					document.ChangeMenuItem = new PdfMatrix(info[0], info[1], info[2], info[3], info[4], info[5]);
				}
			}
			var fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox != null)
			{
				if (fontBBox.Length == 4)
				{
					document.ResolveStub = EmulatorDesigner.EnableVector(fontBBox);
				}
			}

			// The bounding box is mapped through the font matrix, replacing the glyph-space
			// values.
			document.ResolveStub = document.ChangeMenuItem.TransformRectangle(document.ResolveStub[0], document.ResolveStub[1], document.ResolveStub[2], document.ResolveStub[3]);

			BuildGlyphMap(loadedFont, fontDictionary);
			// Widths are scaled by M11 × 1000; a matrix with 0.001 gives scale 1, and one with
			// 0.01 turns a width of 50 into 500.
			LoadWidths(loadedFont, fontDictionary, document.ChangeMenuItem.M11 * 1000);
			var charProcedures = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcedures != null)
			{
				// Glyph procedures are handed to the NodeInvoker last, after the encoding and
				// width tables are built.
				document.CloneProcess(charProcedures);
			}

			return loadedFont;
		}
	}
}
