/*
 * Builds a PartitionResolver for a PDF font dictionary along one of three paths. CloseDisk handles
 * fonts with single-byte codes. ExtractEditor handles composite fonts by passing their first
 * descendant to IncreaseConfig. LoadSolution handles fonts whose glyphs come from CharProcs. On
 * every path, FindCommand or a direct FreeContext call loads a font object into DisposeResource,
 * SelectOptions builds the 256-entry code-to-glyph table, and BuildToolbar or the W/W2 parsing
 * fills the width tables. A PdfFontSubstitution passed in is shared state: its FindCommand
 * dictionary caches the first resolver loaded for each mapping key, so later fonts reuse that
 * loaded font.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;
using MivaFen.Rendering;

namespace SeldaZo
{
	internal class GroupInfo
	{
		public GroupInfo()
		{
		}

		/// <summary>
		/// Resolves a font dictionary whose codes are single bytes. With a FontDescriptor, metrics
		/// and the font program come through FindCommand; without one, the BaseFont name goes
		/// straight to the built-in loader. The result is null when no font object was produced.
		/// SelectOptions must run before BuildToolbar, because the width fallback reads the glyph
		/// names that SelectOptions stores on the font.
		/// </summary>
		internal static PartitionResolver CloseDisk(PdfCosDictionary lastPropStore, PdfFontSubstitution userDataSet)
		{
			string baseFont = lastPropStore.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = lastPropStore.GetKeyValueAsString(PdfNames.Subtype, "");

			// An Encoding given as a dictionary makes this false; a name or a missing entry leaves
			// it true. It only matters on the descriptor-less path, where it is passed to
			// CleanFunction.
			bool encodingMatchesFont = !(lastPropStore[PdfNames.Encoding] is PdfCosDictionary);

			PartitionResolver grout = new PartitionResolver();

			PdfCosDictionary descriptor = lastPropStore[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (descriptor is not null)
			{
				FindCommand(grout, descriptor, baseFont, subtype, false, userDataSet);
			}
			else
			{
				// For one fixed BaseFont name the flag is forced true, even when Encoding is a
				// dictionary.
				if (baseFont == Activity.ExtractEditor(38474))
				{
					encodingMatchesFont = true;
				}

				CleanFunction(grout, baseFont, false, encodingMatchesFont);
			}

			if (grout.DisposeResource.IncreaseConfig is null)
			{
				return null;
			}

			SelectOptions(grout, lastPropStore);
			BuildToolbar(grout, lastPropStore);
			return grout;
		}

		/// <summary>
		/// Returns null when DescendantFonts is missing or empty, when its first entry is not a
		/// dictionary, or when that entry's Subtype is neither of the two accepted values. Encoding
		/// and ToUnicode are read from the outer dictionary, not from the descendant.
		/// </summary>
		internal static PartitionResolver ExtractEditor(PdfCosDictionary lastPropStore, PdfFontSubstitution userDataSet)
		{
			PdfCosArray descendants = lastPropStore[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendants is null || descendants.Length == 0)
			{
				return null;
			}

			PdfCosDictionary descendant0 = descendants[0] as PdfCosDictionary;
			if (descendant0 is null)
			{
				return null;
			}

			string subtype = descendant0.GetKeyValueAsString(PdfNames.Subtype, "");
			if ((subtype != Activity.ExtractEditor(42881)) && (subtype != Activity.ExtractEditor(42908)))
			{
				return null;
			}

			PdfCosObject encoding = lastPropStore[PdfNames.Encoding];
			PdfCosStream toUnicode = lastPropStore[PdfNames.ToUnicode] as PdfCosStream;

			string baseFontType0 = lastPropStore.GetKeyValueAsString(PdfNames.BaseFont, "");
			string baseFontDescendant = descendant0.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the outer BaseFont into the descendant dictionary itself, so the document
			// object changes. FindCommand then uses this name for its substitution lookups.
			if (baseFontType0 != baseFontDescendant)
			{
				descendant0[PdfNames.BaseFont] = new PdfCosName(baseFontType0);
			}

			return IncreaseConfig(descendant0, encoding, toUnicode, userDataSet);
		}

		/// <summary>
		/// Fills the resolver from a FontDescriptor, then loads a font object into DisposeResource.
		/// variableLength is true for the composite path and false for single-byte fonts, and it
		/// changes both the loader flags and the final fallback.
		/// </summary>
		private static void FindCommand(PartitionResolver lastPropStore, PdfCosDictionary userDataSet, string nextFilter, string generatorID, bool variableLength, PdfFontSubstitution previousLog)
		{
			string baseFont = nextFilter;

			// If there is an explicit BaseFont statement in the file, we use that. Otherwise chances are that it's
			// a malformed file with no BaseFont so we try to get the FontName from the font descriptor.
			if (baseFont == "")
			{
				baseFont = userDataSet.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// Flags defaults to 0, so a descriptor without Flags counts as non-symbolic in
			// SelectOptions.
			lastPropStore.ExitMethod = (int)userDataSet.GetKeyValueAsNumber(PdfNames.Flags, 0);

			#region load font metrics

			lastPropStore.DisconnectIcon = userDataSet.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			lastPropStore.ClearDirectory = userDataSet.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			lastPropStore.EnableComponent = userDataSet.GetKeyValueAsNumber(PdfNames.Descent, 0);
			lastPropStore.DeleteCommand = userDataSet.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			lastPropStore.CloseBitmap = userDataSet.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			lastPropStore.DeleteWindow = userDataSet.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			#endregion

			#region load font info
			PdfCosStream fontFile = userDataSet[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = userDataSet[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = userDataSet[PdfNames.FontFile3] as PdfCosStream;

			// When a writer has included multiple font programs for the same font,
			// the first available one is used.
			PdfCosStream fontProgram = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

			// SplitNode records whether glyphs come from an embedded program. Every substitution
			// branch resets it to false, and SelectOptions uses it to decide whether a default
			// encoding table applies.
			lastPropStore.SplitNode = (fontProgram != null);

			// Lookup order: first a fixed key, then BaseFont plus a fixed suffix, then the
			// embedded program, then BaseFont itself, then a second fixed key, then the built-in
			// name, and last the generic loader. The first two outrank even an embedded program.
			// Each mapping is parsed once: the first resolver to use a key is cached in
			// FindCommand, and later fonts copy its DisposeResource.
			if (previousLog is not null && previousLog.Mappings.ContainsKey(Activity.ExtractEditor(42935)))
			{
				if (!previousLog.FindCommand.ContainsKey(Activity.ExtractEditor(42935)))
				{
					bool parse_success = QuoteXmlFile(lastPropStore, baseFont, generatorID, previousLog.Mappings[Activity.ExtractEditor(42935)], false, variableLength);
					previousLog.FindCommand[Activity.ExtractEditor(42935)] = lastPropStore;
				}
				lastPropStore.DisposeResource = previousLog.FindCommand[Activity.ExtractEditor(42935)].DisposeResource;
				lastPropStore.SplitNode = false;
			}
			else if (previousLog is not null && previousLog.Mappings.ContainsKey(nextFilter + Activity.ExtractEditor(42988)))
			{
				if (!previousLog.FindCommand.ContainsKey(nextFilter + Activity.ExtractEditor(42988)))
				{
					bool parse_success = QuoteXmlFile(lastPropStore, baseFont, generatorID, previousLog.Mappings[nextFilter + Activity.ExtractEditor(42988)], false, variableLength);
					previousLog.FindCommand[nextFilter + Activity.ExtractEditor(42988)] = lastPropStore;
				}
				lastPropStore.DisposeResource = previousLog.FindCommand[nextFilter + Activity.ExtractEditor(42988)].DisposeResource;
				lastPropStore.SplitNode = false;
			}
			else if (fontProgram is not null)
			{
				// Font program was obtained. If loading fails a built-in font is used below.
				QuoteXmlFile(lastPropStore, baseFont, generatorID, fontProgram, variableLength);
			}
			else if (previousLog is not null && previousLog.Mappings.ContainsKey(nextFilter))
			{
				if (!previousLog.FindCommand.ContainsKey(nextFilter))
				{
					bool parse_success = QuoteXmlFile(lastPropStore, baseFont, generatorID, previousLog.Mappings[nextFilter], false, variableLength);
					previousLog.FindCommand[nextFilter] = lastPropStore;
				}
				lastPropStore.DisposeResource = previousLog.FindCommand[nextFilter].DisposeResource;
				lastPropStore.SplitNode = false;
			}
			else if (previousLog is not null && previousLog.Mappings.ContainsKey(Activity.ExtractEditor(43025)))
			{
				if (!previousLog.FindCommand.ContainsKey(Activity.ExtractEditor(43025)))
				{
					bool parse_success = QuoteXmlFile(lastPropStore, baseFont, generatorID, previousLog.Mappings[Activity.ExtractEditor(43025)], false, variableLength);
					previousLog.FindCommand[Activity.ExtractEditor(43025)] = lastPropStore;
				}
				lastPropStore.DisposeResource = previousLog.FindCommand[Activity.ExtractEditor(43025)].DisposeResource;
				lastPropStore.SplitNode = false;
			}
			else if (!variableLength && VectorSite.UpdateDockingPane(baseFont) && generatorID != Activity.ExtractEditor(3206))
			{
				CleanFunction(lastPropStore, nextFilter, true, false);
			}
			else
			{
				ChangeOutline(lastPropStore, nextFilter, generatorID, true, variableLength);
			}

			// Only single-byte fonts get this last fallback to a fixed built-in name. Composite
			// fonts get none, so IncreaseConfig returns null when nothing loaded.
			if (lastPropStore.DisposeResource is null || lastPropStore.DisposeResource.IncreaseConfig is null)
			{
				if (!variableLength)
				{
					CleanFunction(lastPropStore, Activity.ExtractEditor(43042), false, false);
				}
			}

			#endregion
		}

		/// <summary>
		/// Loads a built-in font by name, with no stream, through ConnectionSettings.FreeContext.
		/// The loaded font's PrintActivator then replaces the descriptor Flags, which SelectOptions
		/// tests for the symbolic bit.
		/// </summary>
		private static void CleanFunction(PartitionResolver lastPropStore, string userDataSet, bool nextFilter, bool generatorID)
		{
			lastPropStore.SplitNode = false;

			lastPropStore.DisposeResource = ConnectionSettings.FreeContext(null, "", userDataSet, 0, true, false, generatorID);

			if (lastPropStore.DisposeResource.IncreaseConfig is not null)
			{
				lastPropStore.ExitMethod = lastPropStore.DisposeResource.IncreaseConfig.PrintActivator;
			}
		}

		/// <summary>
		/// Loads by name and subtype with variableLength forwarded. SplitNode is set false because
		/// no embedded program is used.
		/// </summary>
		private static void ChangeOutline(PartitionResolver lastPropStore, string userDataSet, string nextFilter, bool generatorID, bool variableLength)
		{
			lastPropStore.SplitNode = false;

			lastPropStore.DisposeResource = ConnectionSettings.FreeContext(null, nextFilter, userDataSet, 0, true, variableLength, false);
		}

		/// <summary>
		/// A Subtype on the font-file stream dictionary, when present, overrides the font
		/// dictionary's subtype. The decoded data is then parsed with SplitNode set true.
		/// </summary>
		private static bool QuoteXmlFile(PartitionResolver lastPropStore, string userDataSet, string nextFilter, PdfCosStream generatorID, bool variableLength)
		{
			// returns true when a font resource was created

			nextFilter = (generatorID).GetKeyValueAsString(PdfNames.Subtype, nextFilter);

			Stream nextCategory = generatorID.DecodedStream;

			return QuoteXmlFile(lastPropStore, userDataSet, nextFilter, nextCategory, true, variableLength);
		}

		/// <summary>
		/// Saves and restores Position around the parse, so a stream shared through the
		/// substitution mappings starts at the same offset on every load. A true result only means
		/// DisposeResource is non-null; its IncreaseConfig may still be null.
		/// </summary>
		private static bool QuoteXmlFile(PartitionResolver lastPropStore, string userDataSet, string nextFilter, Stream generatorID, bool variableLength, bool previousLog)
		{
			// returns true when a font resource was created

			long thelast = generatorID.Position;

			lastPropStore.SplitNode = variableLength;

			lastPropStore.DisposeResource = ConnectionSettings.FreeContext(generatorID, nextFilter, userDataSet, 0, true, previousLog, false);

			generatorID.Position = thelast;
			return lastPropStore.DisposeResource is not null;
		}

		/// <summary>
		/// Fills DeleteNetwork with 256 glyph ids and the font's UncheckContext with 256 names, in
		/// three steps. First it picks a cmap record. Then it builds a code-to-name table from
		/// Encoding. Finally it maps names or codes to glyphs according to the font kind.
		/// </summary>
		private static void SelectOptions(PartitionResolver lastPropStore, PdfCosDictionary userDataSet)
		{
			DatabaseList lrLocale = lastPropStore.DisposeResource.IncreaseConfig;

			int i = 0;

			// Value 4 in the PDF font Flags is the Symbolic bit. Symbolic fonts skip the default
			// encoding table and the name-based lookups below.
			bool nonsquashable = (lastPropStore.ExitMethod & 4) == 4;

			OtfEncodingRecordTable cmap = null;

			if (lrLocale.SearchCommand is not null)
			{
				if (lrLocale.SearchCommand.Length != 0)
				{
					cmap = lrLocale.SearchCommand[0];
				}
			}

			ControlInfo platform = lrLocale.CleanConfig;

			// pick the encoding record that best fits the font type
			if (lrLocale.SearchCommand is not null)
			{
				i = 0;
				while (i < lrLocale.SearchCommand.Length)
				{
					OtfEncodingRecordTable record = lrLocale.SearchCommand[i];
					if (platform == ControlInfo.userDataSet)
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
					else if (platform == ControlInfo.lastPropStore)
					{
						if (record.PlatformID == 1 && record.EncodingID == 0)
						{
							cmap = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cmap = record;
						}
						else if (nonsquashable && record.PlatformID == 3 && record.EncodingID == 0)
						{
							cmap = record;
						}
					}

					++i;
				}
			}

			if (cmap is not null)
			{
				lrLocale.UncheckTeltanex = cmap;
			}

			int order = 0;
			ushort[] charToGlyph = new ushort[256];
			string[] glyphNames = new string[256];

			// handle base encodings
			PdfCosName baseEncoding = userDataSet[PdfNames.Encoding] as PdfCosName;
			// An Encoding name selects a whole predefined table through FileFactory.BuildToolbar.
			if (baseEncoding is not null)
			{
				glyphNames = FileFactory.BuildToolbar(baseEncoding.Value);
			}
			else
			{
				PdfCosDictionary encoding = userDataSet[PdfNames.Encoding] as PdfCosDictionary;
				if (encoding is not null)
				{
					PdfCosName baseEnc = encoding[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEnc is not null)
					{
						glyphNames = FileFactory.BuildToolbar(baseEnc.Value);
					}
					else if (!lastPropStore.SplitNode && !nonsquashable)
					{
						glyphNames = FileFactory.BuildToolbar(Activity.ExtractEditor(38367));
					}
					// handle differences
					PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
					// In Differences, a number sets the current code and each following name fills
					// that code and advances it. For example, [65 /A /B] sets code 65 to A and 66
					// to B. A name whose code falls outside the table is skipped without
					// advancing.
					if (differences is not null)
					{
						glyphNames = PadCodeTable(glyphNames);
						i = 0;
						while (i < differences.Length)
						{
							PdfCosNumber num = differences[i] as PdfCosNumber;
							if (num is not null)
							{
								order = (int)num.Value;
							}

							PdfCosName name = differences[i] as PdfCosName;
							if (name is not null && order >= 0 && order < glyphNames.Length)
							{
								if (name.Value.Length > 1)
								{
									glyphNames[order++] = name.Value.Substring(1); // Remove / from the beginning
								}
							}

							++i;
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font of the first kind keeps its own
					// built-in glyph names.
					if (lastPropStore.SplitNode && lastPropStore.DisposeResource.IncreaseConfig.CleanConfig == ControlInfo.userDataSet)
					{
						glyphNames = (lastPropStore.DisposeResource.IncreaseConfig as ContextDesigner).UncheckContext;
					}
					else if (!lastPropStore.SplitNode && !nonsquashable)
					{
						glyphNames = FileFactory.BuildToolbar(Activity.ExtractEditor(38367));
					}
					else if (lastPropStore.DisposeResource.IncreaseConfig.ResolveCommand == Activity.ExtractEditor(43065))
					{
						glyphNames = FileFactory.BuildToolbar(Activity.ExtractEditor(3271));
					}
					else if (lastPropStore.DisposeResource.IncreaseConfig.ResolveCommand == Activity.ExtractEditor(43078))
					{
						glyphNames = FileFactory.BuildToolbar(Activity.ExtractEditor(38474));
					}
				}
			}

			// Padding guarantees at least 256 entries, so the 0–255 loops below can index safely.
			glyphNames = PadCodeTable(glyphNames);
			lrLocale.UncheckContext = glyphNames;

			i = 0;
			// This is the baseline mapping: each code goes through the font's own lookup. It is
			// kept wherever no later rule overrides it.
			for (; i < 256; i++)
			{
				charToGlyph[i] = (ushort)lrLocale.SortDrive(i);
			}

			string subtype = userDataSet.GetKeyValueAsString(PdfNames.Subtype, "");

			#region Handle the case where it won't be able to handle the glyphs

			// The PDF Subtype overrides the kind taken from the font object. For the first two
			// subtypes, a SelectionHelper reports its own kind, and a RegistryEventArgs forces the
			// second kind; that check runs last, so it wins.
			if (subtype == Activity.ExtractEditor(3176))
			{
				platform = ControlInfo.userDataSet;
				if (lrLocale is SelectionHelper)
				{
					platform = (lrLocale as SelectionHelper).UpdateNode;
				}
				if (lrLocale is RegistryEventArgs)
				{
					platform = ControlInfo.lastPropStore;
				}
			}
			else if (subtype == Activity.ExtractEditor(3189))
			{
				platform = ControlInfo.userDataSet;
				if (lrLocale is SelectionHelper)
				{
					platform = (lrLocale as SelectionHelper).UpdateNode;
				}
				if (lrLocale is RegistryEventArgs)
				{
					platform = ControlInfo.lastPropStore;
				}
			}
			else if (subtype == Activity.ExtractEditor(3206))
			{
				if (lrLocale is VectorSite || lrLocale is PageToken)
				{
					platform = ControlInfo.userDataSet;
				}
				else if (lrLocale is SelectionHelper)
				{
					platform = (lrLocale as SelectionHelper).UpdateNode;
				}
				else
				{
					platform = ControlInfo.lastPropStore;
				}
			}
			else if (subtype == Activity.ExtractEditor(42881))
			{
				platform = ControlInfo.userDataSet;
			}
			else if (subtype == Activity.ExtractEditor(42908))
			{
				platform = ControlInfo.lastPropStore;
			}

			// For the first kind, every named code is resolved by glyph name.
			if (platform == ControlInfo.userDataSet)
			{
				i = 0;
				for (; i < 256; i++)
				{
					if (glyphNames[i] is not null)
					{
						charToGlyph[i] = (ushort)lrLocale.ExitTextFile(glyphNames[i]);
					}
				}
			}
			else if (platform == ControlInfo.lastPropStore)
			{
				// For a non-symbolic font with a platform 3 cmap, the name goes to a Unicode value
				// through the Adobe Glyph List and then through the cmap. An unknown name (lookup
				// 0) maps to glyph 0 instead of keeping the baseline.
				if (!nonsquashable && lrLocale.UncheckTeltanex is not null && lrLocale.UncheckTeltanex.PlatformID == 3)
				{
					i = 0;
					for (; i < 256; i++)
					{
						if (glyphNames[i] is not null)
						{
							int nw = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
							if (nw == 0)
							{
								charToGlyph[i] = 0;
							}
							else
							{
								charToGlyph[i] = (ushort)lrLocale.SortDrive(nw);
							}
						}
					}
				}
				else if (!nonsquashable && lrLocale.UncheckTeltanex is not null && lrLocale.UncheckTeltanex.PlatformID == 1)
				{
					// With a platform 1 cmap, the name's position in the FileFactory.nextFilter
					// table serves as the code. A position of 0, or -1 for absent, falls back to
					// lookup by name.
					i = 0;
					for (; i < 256; i++)
					{
						if (glyphNames[i] is not null)
						{
							order = Array.IndexOf(FileFactory.nextFilter, glyphNames[i]);
							if (order <= 0)
							{
								charToGlyph[i] = (ushort)lrLocale.ExitTextFile(glyphNames[i]);
							}
							else
							{
								charToGlyph[i] = (ushort)lrLocale.SortDrive(order);
							}
						}
					}
				}
				else if (lrLocale.UncheckTeltanex is null || lrLocale.UncheckTeltanex.Encoding != PdfFontEncoding.Symbol)
				{
					i = 0;
					for (; i < 256; i++)
					{
						if (glyphNames[i] is not null)
						{
							charToGlyph[i] = (ushort)lrLocale.ExitTextFile(glyphNames[i]);
							if (charToGlyph[i] == 0)
							{
								charToGlyph[i] = (ushort)lrLocale.SortDrive(i);
							}
						}
					}
				}
			}

			#endregion

			// A code that has a glyph but no name takes one from the font's table, or else from
			// FileFactory.variableLength, so every mapped code ends up named.
			i = 0;
			for (; i < 256; i++)
			{
				if (charToGlyph[i] != 0 && glyphNames[i] is null)
				{
					if (lrLocale.UncheckContext is not null)
					{
						if (lrLocale.UncheckContext[i] is not null)
						{
							glyphNames[i] = lrLocale.UncheckContext[i];
							continue;
						}
					}
					glyphNames[i] = FileFactory.variableLength[i];
				}
			}

			lrLocale.UncheckContext = glyphNames;
			lastPropStore.DeleteNetwork = charToGlyph;

			// Records a single-byte mapping; the base encoding name is kept only when Encoding was
			// a name.
			lastPropStore.PrintTemplate = ConnectionAttribute.ExitMethod(true, 1);
			if (baseEncoding is not null)
			{
				lastPropStore.PrintTemplate.SelectOptions = baseEncoding.Value;
			}
		}

		/// <summary>
		/// A null input gives 256 nulls, and a shorter array is copied into the leading slots. An
		/// array of 256 or more entries is returned as the same instance, not a copy.
		/// </summary>
		private static string[] PadCodeTable(string[] names)
		{
			if (names is not null && names.Length >= 256)
			{
				return names;
			}
			string[] table = new string[256];
			if (names is not null)
			{
				Array.Copy(names, table, names.Length);
			}
			return table;
		}

		private static void BuildToolbar(PartitionResolver lastPropStore, PdfCosDictionary userDataSet)
		{
			BuildToolbar(lastPropStore, userDataSet, 1);
		}

		/// <summary>
		/// nextFilter scales every entry of Widths. Slot 2 of RebuildSymbol takes MissingWidth (0
		/// when absent), truncated to ushort.
		/// </summary>
		private static void BuildToolbar(PartitionResolver lastPropStore, PdfCosDictionary userDataSet, double nextFilter)
		{
			lastPropStore.RebuildSymbol[2] = (ushort)lastPropStore.DeleteWindow;

			PdfCosArray widths = userDataSet[PdfNames.Widths] as PdfCosArray;
			if (widths is not null)
			{
				int firstChar = (int)userDataSet.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)userDataSet.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An invalid FirstChar/LastChar pair collapses to code 0 alone. That gives one
				// triple, whose width is the first Widths entry.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;
				// The array is sized for the whole declared range; if Widths is shorter, the
				// trailing triples stay 0,0,0.
				lastPropStore.BuildCondition = new int[3 * (lastChar - firstChar + 1)];

				int numWidths = lastChar - firstChar + 1;
				if (numWidths > widths.Length)
				{
					numWidths = widths.Length;
				}

				int i = 0;
				for (; i < numWidths; i++)
				{
					// For example, FirstChar 32, LastChar 34 and Widths [250 333 500] at scale 1
					// give 32,32,250, 33,33,333, 34,34,500.
					width = (int)(widths.GetElementAsNumber(i) * nextFilter);
					lastPropStore.BuildCondition[3 * i] = i + firstChar;
					lastPropStore.BuildCondition[3 * i + 1] = i + firstChar;
					lastPropStore.BuildCondition[3 * i + 2] = width;
				}
			}
			else
			{
				// With no Widths, a default range of 0–65535 at width 1000 applies. Per-code
				// widths then come from VectorSite.AllocateReference, using the font name and the
				// glyph names stored by SelectOptions.
				lastPropStore.RebuildSymbol = new int[] { 0, 65535, 1000 };
				string fontOrExtFontName = userDataSet.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (fontOrExtFontName == "")
				{
					// WEIRD: this actually does occur in some files
					fontOrExtFontName = Activity.ExtractEditor(3142);
				}
				lastPropStore.BuildCondition = VectorSite.AllocateReference(fontOrExtFontName, lastPropStore.DisposeResource.IncreaseConfig.UncheckContext);
			}
		}

		/// <summary>
		/// Builds the resolver for a composite descendant font. It returns null without a
		/// FontDescriptor or when no font object loads. It sets the CMap in PrintTemplate, loads
		/// the font through FindCommand with variableLength true, reads a CID-to-glyph map, and
		/// parses DW, W and W2.
		/// </summary>
		private static PartitionResolver IncreaseConfig(PdfCosDictionary lastPropStore, PdfCosObject userDataSet, PdfCosStream nextFilter, PdfFontSubstitution generatorID)
		{
			PartitionResolver grout = new PartitionResolver();

			PdfCosDictionary descriptor = lastPropStore[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (descriptor is null)
			{
				return null;
			}

			// get CIDSystemInfo
			string registryOrdering = "";

			PdfCosDictionary cidInfo = lastPropStore[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidInfo is not null)
			{
				string registry = cidInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Joins Registry and Ordering with a fixed separator. The result stays empty
				// without CIDSystemInfo, so no converter is chosen further down.
				registryOrdering = registry + Activity.ExtractEditor(38364) + ordering;
			}

			// Two fixed encoding names select a built-in two-byte mapping, one with true and one
			// with false; any other name is loaded as a predefined CMap.
			PdfCosName encodingName = userDataSet as PdfCosName;
			if (encodingName is not null)
			{
				if (encodingName.Value == Activity.ExtractEditor(43103))
				{
					grout.PrintTemplate = ConnectionAttribute.ExitMethod(true, 2);
				}
				else if (encodingName.Value == Activity.ExtractEditor(43126))
				{
					grout.PrintTemplate = ConnectionAttribute.ExitMethod(false, 2);
				}
				else
				{
					grout.PrintTemplate = ConnectionAttribute.CloseBitmap(encodingName.Value);
				}
			}
			else if (userDataSet is PdfCosStream)
			{
				PdfCosName cmapNameName = ((PdfCosDictionary)(userDataSet as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (cmapNameName is not null)
				{
					if (cmapNameName.Value == Activity.ExtractEditor(43149))
					{
						grout.PrintTemplate = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(954));
					}
					else if (cmapNameName.Value == Activity.ExtractEditor(43168))
					{
						grout.PrintTemplate = ConnectionAttribute.ExitMethod(true, 2);
					}
				}
				if (grout.PrintTemplate is null)
				{
					grout.PrintTemplate = ConnectionAttribute.DisconnectIcon(userDataSet as PdfCosStream);
				}
			}

			string subtype = lastPropStore.GetKeyValueAsString(PdfNames.Subtype, "");
			FindCommand(grout, descriptor, lastPropStore.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, generatorID);
			DatabaseList pal = grout.DisposeResource.IncreaseConfig;
			if (pal is null)
			{
				return null;
			}
			ControlInfo pl = pal.CleanConfig;

			// Each CID indexes a big-endian 16-bit glyph id. For example, bytes 00 05 00 07 map
			// CID 0 to glyph 5 and CID 1 to glyph 7. An odd trailing byte is dropped by the
			// division by 2.
			PdfCosStream CIDToGIDMap = lastPropStore[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (CIDToGIDMap is not null)
			{
				PdfStream stream = CIDToGIDMap.DecodedStream;
				grout.DeleteNetwork = new ushort[stream.Length / 2];
				int j = 0;
				for (; j < grout.DeleteNetwork.Length; j++)
				{
					grout.DeleteNetwork[j] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
				}
			}
			else if (!grout.SplitNode)
			{
				pal.FormatStore();

				// if the font's CMAP is not unicode, make a cmap that is
				if (registryOrdering == Activity.ExtractEditor(43189))
				{
					// create a converter from this charset to unicode
					grout.AllocateLine = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(339));
				}
				else if (registryOrdering == Activity.ExtractEditor(43210))
				{
					grout.AllocateLine = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(372));
				}
				else if (registryOrdering == Activity.ExtractEditor(43229))
				{
					grout.AllocateLine = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(465));
				}
				else if (registryOrdering == Activity.ExtractEditor(43254))
				{
					grout.AllocateLine = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(502));
				}
				else if (registryOrdering == Activity.ExtractEditor(43279))
				{
					grout.AllocateLine = ConnectionAttribute.CloseBitmap(Activity.ExtractEditor(539));
				}
			}

			// Reads PrintTemplate, which the Encoding branches above must have set.
			grout.UncheckDisk = grout.PrintTemplate.IncreaseConfig;

			// For two font kinds the map is read again through PdfNumberReader.ReadUShort with a
			// 64-byte scratch buffer, replacing the array built above.
			if (pl == ControlInfo.lastPropStore || pl == ControlInfo.nextFilter)
			{
				PdfCosStream ctgMap = lastPropStore[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (ctgMap is not null)
				{
					byte[] buffer = new byte[64];
					PdfStream stream = ctgMap.DecodedStream;
					grout.DeleteNetwork = new ushort[stream.Length / 2];
					int j = 0;
					for (; j < grout.DeleteNetwork.Length; j++)
					{
						grout.DeleteNetwork[j] = PdfNumberReader.ReadUShort(stream, buffer);
					}
				}
			}

			// The DW default of 1000 becomes one range covering every 16-bit CID, stored as a
			// ushort.
			ushort dw = (ushort)lastPropStore.GetKeyValueAsNumber(PdfNames.DW, 1000);
			grout.RebuildSymbol = new int[] { 0, 65535, dw };

			// load W
			PdfCosArray widths = lastPropStore[PdfNames.W] as PdfCosArray;
			if (widths is not null)
			{
				int c0 = 0;
				int c1 = 0;
				int w1 = 0;
				int length = 0;
				PdfCosArray carray = null;

				List<int> widthsList = new List<int>();
				int indexInWidthsList = 0;

				length = widths.Length;
				int i = 0;
				while (i + 1 < length)
				{
					// The start code is truncated to 16 bits by the ushort cast.
					c0 = (ushort)widths.GetElementAsNumber(i);
					carray = widths[i + 1] as PdfCosArray;
					// A trailing range form without its width stops parsing; the entries read
					// before it are kept.
					if (carray is null && i + 2 >= length)
					{
						break;
					}

					// find insertion position
					indexInWidthsList = widthsList.Count;
					for (int j = widthsList.Count - 3; j >= 0; j -= 3)
					{
						if (c0 >= widthsList[j])
						{
							break;
						}
						indexInWidthsList = j;
					}

					if (carray is not null)
					{
						int clen = carray.Length;
						for (int j = 0; j < clen; j++)
						{
							w1 = (int)carray.GetElementAsNumber(j);
							widthsList.Insert(indexInWidthsList++, (ushort)(c0 + j));
							widthsList.Insert(indexInWidthsList++, (ushort)(c0 + j));
							widthsList.Insert(indexInWidthsList++, w1);
						}
						i += 2;
					}
					else
					{
						c1 = (int)widths.GetElementAsNumber(i + 1);
						w1 = (int)widths.GetElementAsNumber(i + 2);
						widthsList.Insert(indexInWidthsList++, c0);
						widthsList.Insert(indexInWidthsList++, c1);
						widthsList.Insert(indexInWidthsList++, w1);
						i += 3;
					}
				}

				if (widthsList.Count > 0)
				{
					if (widthsList[0] != 0)
					{
						// insert a little entry 0 0 0 so that getCharWidth
						// will always find at least one element
						widthsList.InsertRange(0, new int[] { 0, 0, 0 });
					}
				}

				grout.BuildCondition = widthsList.ToArray();
			}

			// W2 holds vertical metrics as 5-tuples (first, last, w1y, v1x, v1y), ordered the same
			// way as W.
			PdfCosArray w2 = lastPropStore[PdfNames.W2] as PdfCosArray;
			if (w2 is not null)
			{
				int c0 = 0;
				int c1 = 0;
				int w = 0;
				int v = 0;
				int h = 0;
				int length = 0;
				PdfCosArray carray = null;

				List<int> w2List = new List<int>();
				int indexInW2List = 0;

				length = w2.Length;
				int i = 0;
				while (i + 1 < length)
				{
					c0 = (ushort)w2.GetElementAsNumber(i);
					carray = w2[i + 1] as PdfCosArray;
					// A range form needs five elements; if fewer remain, parsing stops.
					if (carray is null && i + 4 >= length)
					{
						break;
					}

					// find insertion position
					indexInW2List = w2List.Count;
					for (int j = w2List.Count - 5; j >= 0; j -= 5)
					{
						if (c0 >= w2List[j])
						{
							break;
						}
						indexInW2List = j;
					}

					if (carray is not null)
					{
						// The array form consumes three numbers per CID; leftover elements beyond
						// a multiple of 3 are ignored.
						int clen = carray.Length / 3;
						for (int j = 0; j < clen; j++)
						{
							w = (int)carray.GetElementAsNumber(3 * j);
							v = (int)carray.GetElementAsNumber(3 * j + 1);
							h = (int)carray.GetElementAsNumber(3 * j + 2);
							w2List.Insert(indexInW2List++, (ushort)(c0 + j));
							w2List.Insert(indexInW2List++, (ushort)(c0 + j));
							w2List.Insert(indexInW2List++, w);
							w2List.Insert(indexInW2List++, v);
							w2List.Insert(indexInW2List++, h);
						}
						i += 2;
					}
					else
					{
						c1 = (int)w2.GetElementAsNumber(i + 1);
						w = (int)w2.GetElementAsNumber(i + 2);
						v = (int)w2.GetElementAsNumber(i + 3);
						h = (int)w2.GetElementAsNumber(i + 4);
						w2List.Insert(indexInW2List++, c0);
						w2List.Insert(indexInW2List++, c1);
						w2List.Insert(indexInW2List++, w);
						w2List.Insert(indexInW2List++, v);
						w2List.Insert(indexInW2List++, h);
						i += 5;
					}
				}

				if (w2List.Count > 0)
				{
					if (w2List[0] != 0)
					{
						// insert a little entry 0 0 0 0 0 so that getCharWidth
						// will always find at least one element
						w2List.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
					}
				}

				grout.ChangeDatabase = w2List.ToArray();
			}

			return grout;
		}

		/// <summary>
		/// Builds the resolver for a font whose glyphs are content streams in CharProcs. The base
		/// object is a DeploymentStream loaded from a fixed built-in name. FontMatrix is used only
		/// with exactly six numbers and FontBBox only with exactly four.
		/// </summary>
		internal static PartitionResolver LoadSolution(PdfCosDictionary lastPropStore)
		{
			string baseFont = lastPropStore.GetKeyValueAsString(PdfNames.BaseFont, "");

			PartitionResolver grout = new PartitionResolver();
			grout.DisposeResource = ConnectionSettings.FreeContext(null, Activity.ExtractEditor(3225), "", 0, false, false, false);
			DeploymentStream ip = grout.DisposeResource.IncreaseConfig as DeploymentStream;

			PdfCosArray fontMatrixCosArray = lastPropStore[PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrixCosArray is not null)
			{
				if (fontMatrixCosArray.Length == 6)
				{
					double[] matrix = DirectorySet.ExtractEditor(fontMatrixCosArray);
					ip.ProcessCondition = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			PdfCosArray fontBBoxCosArray = lastPropStore[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBoxCosArray is not null)
			{
				if (fontBBoxCosArray.Length == 4)
				{
					ip.GenerateDialog = DirectorySet.ExtractEditor(fontBBoxCosArray);
				}
			}
			// The bounding box is mapped through the font matrix. This also runs when FontBBox is
			// missing, using whatever box the object started with.
			ip.GenerateDialog = ip.ProcessCondition.TransformRectangle(ip.GenerateDialog[0], ip.GenerateDialog[1], ip.GenerateDialog[2], ip.GenerateDialog[3]);

			SelectOptions(grout, lastPropStore);
			// Widths are scaled by M11×1000. For example, a matrix starting 0.001 gives scale 1,
			// and 0.01 multiplies every width by 10.
			BuildToolbar(grout, lastPropStore, ip.ProcessCondition.M11 * 1000);

			PdfCosDictionary charProcs = lastPropStore[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs is not null)
			{
				// The glyph procedures are handed over only after the encoding and widths are set.
				ip.DeployConnection(charProcs);
			}

			return grout;
		}
	}
}
