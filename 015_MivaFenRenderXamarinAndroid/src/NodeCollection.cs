/*
 * Builds TemplateList font objects from PDF font dictionaries so that pages can be rendered with
 * them. AllocateProcess handles simple fonts: LoadCommand or RebuildConfig loads a font program
 * into SaveResource, DisableBitmap then builds a 256-entry code-to-glyph table, and
 * AllocateTemplate fills in widths. ListDevice handles composite fonts by checking the first
 * descendant font and passing it to RemoveAssistant, which sets CMaps, the CID-to-glyph map and
 * the width tables. UpdateMethod builds a font from FontMatrix, FontBBox and CharProcs. The
 * LoadCommand dictionary of a PdfFontSubstitution caches loaded fonts by key, so later fonts with
 * the same key share one SaveResource.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Holds only static helpers with no fields, so every call works purely on the dictionaries and
	/// TemplateList objects passed in.
	/// </summary>
	internal class NodeCollection
	{
		/// <summary>
		/// Returns null when no font program could be loaded. Otherwise it returns a TemplateList
		/// whose glyph map and widths have both been filled in.
		/// </summary>
		internal static TemplateList AllocateProcess(PdfCosDictionary keywordsInstance, PdfFontSubstitution valuesID)
		{
			var baseFont = keywordsInstance.GetKeyValueAsString(PdfNames.BaseFont, "");
			var subtype = keywordsInstance.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when the Encoding entry is absent or a name, and false only when it is a
			// dictionary. Only the path without a FontDescriptor uses it.
			var templateBegin = !(keywordsInstance[PdfNames.Encoding] is PdfCosDictionary);
			var feature = new TemplateList();
			var fontDescriptor = keywordsInstance[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				// Passing false marks a simple font, which enables the final fallback load at the
				// end of LoadCommand.
				LoadCommand(feature, fontDescriptor, baseFont, subtype, false, valuesID);
			}
			else
			{
				// Without a descriptor the font is loaded by name alone. One particular base font
				// name forces the flag to true whatever the Encoding entry holds.
				if (baseFont == PaneStream.ListDevice(37511))
				{
					templateBegin = true;
				}
				RebuildConfig(feature, baseFont, false, templateBegin);
			}
			// DisableBitmap and AllocateTemplate both dereference SaveResource.RemoveAssistant, so
			// a font without a loaded program must leave here.
			if (feature.SaveResource.RemoveAssistant == null) return null;
			// This must run before AllocateTemplate, because it sets the pane's JoinPane names.
			// The no-Widths branch of AllocateTemplate passes those names to PublishMenu.
			DisableBitmap(feature, keywordsInstance);
			AllocateTemplate(feature, keywordsInstance);
			return feature;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used. The method returns null when that array is
		/// missing or empty, when its first item is not a dictionary, or when that item's Subtype
		/// is not one of two accepted strings.
		/// </summary>
		internal static TemplateList ListDevice(PdfCosDictionary keywordsInstance, PdfFontSubstitution valuesID)
		{
			var descendantFonts = keywordsInstance[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0) return null;
			var descendantFont = descendantFonts[0] as PdfCosDictionary;
			if (descendantFont == null) return null;
			var fontType = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (fontType != PaneStream.ListDevice(41918) && fontType != PaneStream.ListDevice(41945)) return null;
			var encodingCMap = keywordsInstance[PdfNames.Encoding];
			var toUnicodeCMap = keywordsInstance[PdfNames.ToUnicode] as PdfCosStream;
			var baseFont = keywordsInstance.GetKeyValueAsString(PdfNames.BaseFont, "");
			var cidBaseFont = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the descendant dictionary itself. RemoveAssistant later reads
			// BaseFont from that dictionary, so substitution lookups and name-based loads then use
			// the parent font's name.
			if (baseFont != cidBaseFont)
			{
				descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
			}
			var feature = RemoveAssistant(descendantFont, encodingCMap, toUnicodeCMap, valuesID);
			return feature;
		}

		/// <summary>
		/// Copies descriptor metrics, then picks a font source in this order: a substitution
		/// mapping under a fixed key, a mapping under the name plus a suffix, the embedded font
		/// stream, a mapping under the plain name, a mapping under a second fixed key, and finally
		/// a load by name. An embedded stream therefore wins over a plain-name mapping but loses to
		/// the first two mappings.
		/// </summary>
		static void LoadCommand(TemplateList keywordsInstance, PdfCosDictionary valuesID, string userDataHandle, string logInitialized, bool namesPosition, PdfFontSubstitution nodeAvailable)
		{
			var fontName = userDataHandle;
			// Only the loaders fall back to the descriptor's FontName. The mapping keys,
			// RebuildConfig and EditToolbox still use userDataHandle, which may be empty.
			if (fontName == "")
			{
				fontName = valuesID.GetKeyValueAsString(PdfNames.FontName, "");
			}
			// Stored as an int so DisableBitmap can test the value-4 bit of Flags, the symbolic
			// flag.
			keywordsInstance.ExtractImage = (int)valuesID.GetKeyValueAsNumber(PdfNames.Flags, 0);
			keywordsInstance.SaveTextFile = valuesID.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			keywordsInstance.IncreaseConfig = valuesID.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			keywordsInstance.ViewAction = valuesID.GetKeyValueAsNumber(PdfNames.Descent, 0);
			keywordsInstance.UnregisterDockingPane = valuesID.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			keywordsInstance.BatchBuildGroup = valuesID.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			keywordsInstance.DeployProject = valuesID.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
			var fontFileStream = valuesID[PdfNames.FontFile] as PdfCosStream;
			var fontFile2Stream = valuesID[PdfNames.FontFile2] as PdfCosStream;
			var fontFile3Stream = valuesID[PdfNames.FontFile3] as PdfCosStream;
			// Takes the first present stream among FontFile, FontFile2 and FontFile3, in that
			// order.
			var fontFileCosStreamObject = fontFileStream != null ? fontFileStream : (fontFile2Stream != null ? fontFile2Stream : fontFile3Stream);
			// Marks the font as embedded. Every mapping branch resets this to false, even when an
			// embedded stream exists, because the program then comes from the mapping.
			keywordsInstance.JoinDirectory = (fontFileCosStreamObject != null);
			if (nodeAvailable != null)
			{
				if (nodeAvailable.Mappings.ContainsKey(PaneStream.ListDevice(41972)) == true)
				{
					if (nodeAvailable.LoadCommand.ContainsKey(PaneStream.ListDevice(41972)) == false)
					{
						// The first font under this key loads from the mapped stream with
						// JoinDirectory false. The boolean result is ignored, so a failed load is
						// cached and shared all the same.
						var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, nodeAvailable.Mappings[PaneStream.ListDevice(41972)], false, namesPosition);
						// The cache holds this TemplateList itself, and later fonts read only its
						// SaveResource.
						nodeAvailable.LoadCommand[PaneStream.ListDevice(41972)] = keywordsInstance;
					}
					// For the first font this puts back its own SaveResource. Later fonts get the
					// same SaveResource object, so pane changes made by DisableBitmap, such as
					// JoinPane and ResolveDevice, are seen by every font sharing the key.
					keywordsInstance.SaveResource = nodeAvailable.LoadCommand[PaneStream.ListDevice(41972)].SaveResource;
					keywordsInstance.JoinDirectory = false;
				}
				else if (nodeAvailable.Mappings.ContainsKey(userDataHandle + PaneStream.ListDevice(42025)) == true)
				{
					if (nodeAvailable.LoadCommand.ContainsKey(userDataHandle + PaneStream.ListDevice(42025)) == false)
					{
						var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, nodeAvailable.Mappings[userDataHandle + PaneStream.ListDevice(42025)], false, namesPosition);
						nodeAvailable.LoadCommand[userDataHandle + PaneStream.ListDevice(42025)] = keywordsInstance;
					}
					keywordsInstance.SaveResource = nodeAvailable.LoadCommand[userDataHandle + PaneStream.ListDevice(42025)].SaveResource;
					keywordsInstance.JoinDirectory = false;
				}
				else if (fontFileCosStreamObject != null)
				{
					var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, fontFileCosStreamObject, namesPosition);
				}
				else if (nodeAvailable.Mappings.ContainsKey(userDataHandle) == true)
				{
					if (nodeAvailable.LoadCommand.ContainsKey(userDataHandle) == false)
					{
						var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, nodeAvailable.Mappings[userDataHandle], false, namesPosition);
						nodeAvailable.LoadCommand[userDataHandle] = keywordsInstance;
					}
					keywordsInstance.SaveResource = nodeAvailable.LoadCommand[userDataHandle].SaveResource;
					keywordsInstance.JoinDirectory = false;
				}
				else if (nodeAvailable.Mappings.ContainsKey(PaneStream.ListDevice(42062)) == true)
				{
					if (nodeAvailable.LoadCommand.ContainsKey(PaneStream.ListDevice(42062)) == false)
					{
						var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, nodeAvailable.Mappings[PaneStream.ListDevice(42062)], false, namesPosition);
						nodeAvailable.LoadCommand[PaneStream.ListDevice(42062)] = keywordsInstance;
					}
					keywordsInstance.SaveResource = nodeAvailable.LoadCommand[PaneStream.ListDevice(42062)].SaveResource;
					keywordsInstance.JoinDirectory = false;
				}
				else if (namesPosition == false && ViewResolver.BuildEditor(fontName) == true && logInitialized != PaneStream.ListDevice(3450))
				{
					RebuildConfig(keywordsInstance, userDataHandle, true, false);
				}
				else
				{
					EditToolbox(keywordsInstance, userDataHandle, logInitialized, true, namesPosition);
				}
			}
			else if (fontFileCosStreamObject != null)
			{
				var loaded = DeleteOptions(keywordsInstance, fontName, logInitialized, fontFileCosStreamObject, namesPosition);
			}
			else
			{
				if (namesPosition == false && ViewResolver.BuildEditor(fontName) == true && logInitialized != PaneStream.ListDevice(3450))
				{
					RebuildConfig(keywordsInstance, userDataHandle, true, false);
				}
				else
				{
					EditToolbox(keywordsInstance, userDataHandle, logInitialized, true, namesPosition);
				}
			}
			// A simple font still lacking a font program gets one more load under a fixed name.
			// AllocateProcess's null check only triggers if this load also yields none. Composite
			// fonts skip this, and RemoveAssistant returns null for them instead.
			if (keywordsInstance.SaveResource == null || keywordsInstance.SaveResource.RemoveAssistant == null)
			{
				if (namesPosition == false)
				{
					RebuildConfig(keywordsInstance, PaneStream.ListDevice(42079), false, false);
				}
			}
		}

		/// <summary>
		/// Loads by name with no stream and marks the font as not embedded. On success it replaces
		/// the descriptor Flags with the pane's SortCondition, which changes the symbolic test in
		/// DisableBitmap.
		/// </summary>
		static void RebuildConfig(TemplateList keywordsInstance, string valuesID, bool userDataHandle, bool logInitialized)
		{
			keywordsInstance.JoinDirectory = false;
			keywordsInstance.SaveResource = ContextQueue.RebuildActivator(null, "", valuesID, 0, true, false, logInitialized);
			if (keywordsInstance.SaveResource.RemoveAssistant != null)
			{
				keywordsInstance.ExtractImage = keywordsInstance.SaveResource.RemoveAssistant.SortCondition;
			}
		}

		/// <summary>
		/// Like RebuildConfig, but it passes the subtype and the composite flag to RebuildActivator
		/// and leaves ExtractImage unchanged.
		/// </summary>
		static void EditToolbox(TemplateList keywordsInstance, string valuesID, string userDataHandle, bool logInitialized, bool namesPosition)
		{
			keywordsInstance.JoinDirectory = false;
			keywordsInstance.SaveResource = ContextQueue.RebuildActivator(null, userDataHandle, valuesID, 0, true, namesPosition, false);
		}

		/// <summary>
		/// The Subtype of the font stream's own dictionary, when present, replaces the font's
		/// subtype for loading. JoinDirectory is set true because the program is embedded.
		/// </summary>
		static bool DeleteOptions(TemplateList keywordsInstance, string valuesID, string userDataHandle, PdfCosStream logInitialized, bool namesPosition)
		{
			userDataHandle = ((PdfCosDictionary)logInitialized).GetKeyValueAsString(PdfNames.Subtype, userDataHandle);
			var fontStream = logInitialized.DecodedStream;
			return DeleteOptions(keywordsInstance, valuesID, userDataHandle, fontStream, true, namesPosition);
		}

		static bool DeleteOptions(TemplateList keywordsInstance, string valuesID, string userDataHandle, System.IO.Stream logInitialized, bool namesPosition, bool nodeAvailable)
		{
			// Saves the stream position and restores it after loading, so the caller's stream is
			// left where it was. The stream must be seekable for Position to work.
			var position = logInitialized.Position;
			keywordsInstance.JoinDirectory = namesPosition;
			keywordsInstance.SaveResource = ContextQueue.RebuildActivator(logInitialized, userDataHandle, valuesID, 0, true, nodeAvailable, false);
			logInitialized.Position = position;
			return (keywordsInstance.SaveResource != null);
		}

		/// <summary>
		/// Builds the 256-entry code-to-glyph table. It picks a cmap subtable, builds glyph names
		/// from the base encoding and the Differences array, then picks a lookup mode from the
		/// subtype and pane type. It resolves each code to a glyph, fills in missing names, and
		/// stores both arrays.
		/// </summary>
		static void DisableBitmap(TemplateList keywordsInstance, PdfCosDictionary valuesID)
		{
			var pane = keywordsInstance.SaveResource.RemoveAssistant;

			int i = 0;

			bool symbolic = (keywordsInstance.ExtractImage & 4) == 4;

			OtfEncodingRecordTable encodingTable = null;

			// The first subtable is the default. The loop below has no break, so the last matching
			// subtable wins rather than the first. For example, in keywordsInstance mode,
			// subtables (3,1) then (1,0) end with (1,0).
			if (pane.ShowPath != null)
			{
				if (pane.ShowPath.Length != 0)
				{
					encodingTable = pane.ShowPath[0];
				}
			}

			var encodingMode = pane.PublishBitmap;

			if (pane.ShowPath != null)
			{
				for (i = 0; i < pane.ShowPath.Length; i++)
				{
					var subTable = pane.ShowPath[i];
					if (encodingMode == PackageStack.valuesID)
					{
						if (subTable.PlatformID == 7)
						{
							encodingTable = subTable;
						}
						else if (subTable.PlatformID == 3 && subTable.EncodingID == 1)
						{
							encodingTable = subTable;
						}
					}
					else if (encodingMode == PackageStack.keywordsInstance)
					{
						// Platform 1 with encoding 0 is the Macintosh Roman subtable. Windows
						// Symbol (3,0) is accepted only for fonts flagged symbolic.
						if (subTable.PlatformID == 1 && subTable.EncodingID == 0)
						{
							encodingTable = subTable;
						}
						else if (subTable.PlatformID == 3 && subTable.EncodingID == 1)
						{
							encodingTable = subTable;
						}
						else if (symbolic && subTable.PlatformID == 3 && subTable.EncodingID == 0)
						{
							encodingTable = subTable;
						}
					}
				}
			}

			// When no subtable exists, ResolveDevice keeps whatever value the pane already had.
			if (encodingTable != null)
			{
				pane.ResolveDevice = encodingTable;
			}

			int code = 0;
			// The glyph indices start at 0, and every glyph name starts as null.
			var codeToGlyphIndex = new ushort[256];
			var differences = new string[256];

			var base14EncodingName = valuesID[PdfNames.Encoding] as PdfCosName;
			if (base14EncodingName != null)
			{
				// A named Encoding replaces the whole name array with the table that
				// StoreAttribute.AllocateTemplate returns.
				differences = StoreAttribute.AllocateTemplate(base14EncodingName.Value);
			}
			else
			{
				var encodingDictionary = valuesID[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					var baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						differences = StoreAttribute.AllocateTemplate(baseEncoding.Value);
					}
					else if (!keywordsInstance.JoinDirectory && !symbolic)
					{
						differences = StoreAttribute.AllocateTemplate(PaneStream.ListDevice(37404));
					}

					var differenceArray = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differenceArray != null)
					{
						// Each number sets the current code, and each following name fills that
						// code and moves to the next. For example, [32 /space /exclam 65 /A] gives
						// 32 "space", 33 "exclam" and 65 "A". Names before any number start at
						// code 0. Out-of-range codes, and names of one character or less, are
						// skipped without moving on.
						for (i = 0; i < differenceArray.Length; i++)
						{
							var element = differenceArray[i] as PdfCosNumber;
							if (element != null)
							{
								code = (int)element.Value;
							}
							var glyphName = differenceArray[i] as PdfCosName;
							if (glyphName != null && code >= 0 && code < differences.Length)
							{
								if (glyphName.Value.Length > 1)
								{
									// Substring(1) drops the first character of the name value
									// before storing it.
									differences[code++] = glyphName.Value.Substring(1);
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry at all, an embedded font in name mode uses its own
					// names from ToolboxResolver. A non-embedded, non-symbolic font gets the
					// default table. Otherwise the pane's DisableRegistry picks one of two tables,
					// and when neither matches the names stay null.
					if (keywordsInstance.JoinDirectory && keywordsInstance.SaveResource.RemoveAssistant.PublishBitmap == PackageStack.valuesID)
					{
						differences = (keywordsInstance.SaveResource.RemoveAssistant as ToolboxResolver).JoinPane;
					}
					else if (keywordsInstance.JoinDirectory == false && symbolic == false)
					{
						differences = StoreAttribute.AllocateTemplate(PaneStream.ListDevice(37404));
					}
					else if (keywordsInstance.SaveResource.RemoveAssistant.DisableRegistry == PaneStream.ListDevice(42102))
					{
						differences = StoreAttribute.AllocateTemplate(PaneStream.ListDevice(3515));
					}
					else if (keywordsInstance.SaveResource.RemoveAssistant.DisableRegistry == PaneStream.ListDevice(42115))
					{
						differences = StoreAttribute.AllocateTemplate(PaneStream.ListDevice(37511));
					}
				}
			}

			pane.JoinPane = differences;

			// Baseline: every code is first looked up directly as a number. The mode branches
			// below replace this only for codes that have a glyph name.
			for (i = 0; i < 256; i++)
			{
				codeToGlyphIndex[i] = (ushort)pane.ViewSelection(i);
			}

			var subtype = valuesID.GetKeyValueAsString(PdfNames.Subtype, "");

			// These subtype checks can override the mode taken from the pane. For the first two
			// subtypes, name lookup is the default, LineConverter panes keep their own
			// ConnectMethod, and ProjectTree panes switch to the numeric mode.
			if (subtype == PaneStream.ListDevice(3420))
			{
				encodingMode = PackageStack.valuesID;
				if (pane is LineConverter)
				{
					encodingMode = (pane as LineConverter).ConnectMethod;
				}
				if (pane is ProjectTree)
				{
					encodingMode = PackageStack.keywordsInstance;
				}
			}
			else if (subtype == PaneStream.ListDevice(3433))
			{
				encodingMode = PackageStack.valuesID;
				if (pane is LineConverter)
				{
					encodingMode = (pane as LineConverter).ConnectMethod;
				}
				if (pane is ProjectTree)
				{
					encodingMode = PackageStack.keywordsInstance;
				}
			}
			else if (subtype == PaneStream.ListDevice(3450))
			{
				if (pane is ViewResolver || pane is PluginProvider)
				{
					encodingMode = PackageStack.valuesID;
				}
				else if (pane is LineConverter)
				{
					encodingMode = (pane as LineConverter).ConnectMethod;
				}
				else
				{
					encodingMode = PackageStack.keywordsInstance;
				}
			}
			else if (subtype == PaneStream.ListDevice(41918))
			{
				encodingMode = PackageStack.valuesID;
			}
			else if (subtype == PaneStream.ListDevice(41945))
			{
				encodingMode = PackageStack.keywordsInstance;
			}

			// In name mode each named code is resolved by ReduceOptions, which takes a glyph name.
			// Codes without a name keep the direct lookup.
			if (encodingMode == PackageStack.valuesID)
			{
				for (i = 0; i < 256; i++)
				{
					if (differences[i] != null)
					{
						codeToGlyphIndex[i] = (ushort)pane.ReduceOptions(differences[i]);
					}
				}
			}
			else if (encodingMode == PackageStack.keywordsInstance)
			{
				// For a non-symbolic font with a platform 3 subtable, each name goes through the
				// Adobe Glyph List to a Unicode value, and that value is looked up. For example,
				// "A" becomes 0x41. Names with no entry map to glyph 0.
				if (!symbolic && pane.ResolveDevice != null && pane.ResolveDevice.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (differences[i] != null)
						{
							var unicode = PdfAdobeGlyphList.LookupGlyphCode(differences[i]);
							if (unicode == 0)
							{
								codeToGlyphIndex[i] = 0; // undefined
							}
							else
							{
								codeToGlyphIndex[i] = (ushort)pane.ViewSelection(unicode);
							}
						}
					}
				}
				else if (!symbolic && pane.ResolveDevice != null && pane.ResolveDevice.PlatformID == 1)
				{
					for (i = 0; i < 256; i++)
					{
						if (differences[i] != null)
						{
							code = Array.IndexOf(StoreAttribute.userDataHandle, differences[i]);
							if (code <= 0)
							{
								codeToGlyphIndex[i] = (ushort)pane.ReduceOptions(differences[i]);
							}
							else
							{
								codeToGlyphIndex[i] = (ushort)pane.ViewSelection(code);
							}
						}
					}
				}
				else
				{
					// Unless the subtable is Symbol-encoded, the name is tried first and the
					// direct code is the fallback. Symbol-encoded subtables keep the baseline
					// lookup.
					if ((pane.ResolveDevice == null) || ((pane.ResolveDevice != null) && (pane.ResolveDevice.Encoding != PdfFontEncoding.Symbol)))
					{
						for (i = 0; i < 256; i++)
						{
							if (differences[i] != null)
							{
								codeToGlyphIndex[i] = (ushort)pane.ReduceOptions(differences[i]);
								if (codeToGlyphIndex[i] == 0x0000)
								{
									codeToGlyphIndex[i] = (ushort)pane.ViewSelection(i);
								}
							}
						}
					}
				}
			}

			// Every code that has a glyph but no name gets one, taken from the pane's JoinPane
			// when that has an entry and otherwise from StoreAttribute.namesPosition.
			for (i = 0; i < 256; i++)
			{
				if (codeToGlyphIndex[i] != 0)
				{
					if (differences[i] == null)
					{
						if (pane.JoinPane != null && pane.JoinPane[i] != null)
						{
							differences[i] = pane.JoinPane[i];
						}
						else
						{
							differences[i] = StoreAttribute.namesPosition[i];
						}
					}
				}
			}

			pane.JoinPane = differences;

			// DisableSymbol holds the 256 glyph indices. For a named Encoding, that name is also
			// recorded on the new CopyToolbox.
			keywordsInstance.DisableSymbol = codeToGlyphIndex;
			keywordsInstance.CopyToolbox = ComponentQueue.QuoteMemory(true, 1);

			if (base14EncodingName != null)
			{
				keywordsInstance.CopyToolbox.DisableBitmap = base14EncodingName.Value;
			}
		}

		/// <summary>
		/// A scale of 1.0 keeps Widths values unchanged. UpdateMethod passes M11 × 1000 instead.
		/// </summary>
		static void AllocateTemplate(TemplateList keywordsInstance, PdfCosDictionary valuesID)
		{
			AllocateTemplate(keywordsInstance, valuesID, 1.0);
		}

		static void AllocateTemplate(TemplateList keywordsInstance, PdfCosDictionary valuesID, double userDataHandle)
		{
			// Slot 2 gets MissingWidth, cast to ushort. The no-Widths branch replaces the whole
			// array with { 0, 0xffff, 1000 }, which discards MissingWidth.
			keywordsInstance.InsertBitmap[2] = (ushort)keywordsInstance.DeployProject;
			var widths = valuesID[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				var firstCharacter = (int)valuesID.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				var lastCharacter = (int)valuesID.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An invalid range collapses to the single code 0. A valid range of FirstChar 32
				// and LastChar 126 gives 95 entries.
				if ((firstCharacter < 0) || (lastCharacter > 255) || (firstCharacter > lastCharacter))
				{
					firstCharacter = lastCharacter = 0;
				}
				var width = 0;
				// Each width becomes a triple [code, code, width]. The array is sized for the full
				// range, so when Widths is shorter the trailing triples stay 0,0,0. For example, a
				// range of 95 with 90 widths leaves 5 zero triples.
				keywordsInstance.FindEditor = new Int32[3 * (lastCharacter - firstCharacter + 1)];
				var count = lastCharacter - firstCharacter + 1;
				if (count > widths.Length)
				{
					count = widths.Length;
				}
				for (var i = 0; i < count; i++)
				{
					// The width is scaled first, then truncated toward zero by the int cast.
					width = (int)(widths.GetElementAsNumber(i) * userDataHandle);
					keywordsInstance.FindEditor[(3 * i) + 0] = (i + firstCharacter);
					keywordsInstance.FindEditor[(3 * i) + 1] = (i + firstCharacter);
					keywordsInstance.FindEditor[(3 * i) + 2] = width;
				}
			}
			else
			{
				keywordsInstance.InsertBitmap = new int[] { 0, 0xffff, 1000 };

				var baseFont = valuesID.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFont == "")
				{
					// A missing BaseFont falls back to a fixed name. PublishMenu then builds the
					// width table from that name and the glyph names that DisableBitmap stored.
					baseFont = PaneStream.ListDevice(3386);
				}

				keywordsInstance.FindEditor = ViewResolver.PublishMenu(baseFont, keywordsInstance.SaveResource.RemoveAssistant.JoinPane);
			}
		}

		/// <summary>
		/// Builds a composite font. It returns null when the font has no FontDescriptor or no font
		/// program could be loaded.
		/// </summary>
		static TemplateList RemoveAssistant(PdfCosDictionary keywordsInstance, PdfCosObject valuesID, PdfCosStream userDataHandle, PdfFontSubstitution logInitialized)
		{
			var cidFont = new TemplateList();
			var fontDescriptor = keywordsInstance[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
			{
				return null;
			}
			var cidSystemInfoString = "";
			var cidSystemInfo = keywordsInstance[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				var registrySting = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				var orderingSting = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// This Registry-separator-Ordering string is later compared against five fixed
				// strings to choose HidePath.
				cidSystemInfoString = registrySting + PaneStream.ListDevice(37401) + orderingSting;
			}
			// A named Encoding picks one of two built-in CMaps or a CMap looked up by its name. A
			// stream Encoding is matched on its CMapName first, and otherwise the stream is parsed
			// by ComponentQueue.ExtractImage.
			var encodingCMapName = valuesID as PdfCosName;
			if (encodingCMapName != null)
			{
				if (encodingCMapName.Value == PaneStream.ListDevice(42140))
				{
					cidFont.CopyToolbox = ComponentQueue.QuoteMemory(true, 2);
				}
				else if (encodingCMapName.Value == PaneStream.ListDevice(42163))
				{
					cidFont.CopyToolbox = ComponentQueue.QuoteMemory(false, 2);
				}
				else
				{
					cidFont.CopyToolbox = ComponentQueue.UnregisterDockingPane(encodingCMapName.Value);
				}
			}
			else if (valuesID is PdfCosStream)
			{
				var encodingType = (valuesID as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
				if (encodingType != null)
				{
					if (encodingType.Value == PaneStream.ListDevice(42186))
					{
						cidFont.CopyToolbox = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(954));
					}
					else if (encodingType.Value == PaneStream.ListDevice(42205))
					{
						cidFont.CopyToolbox = ComponentQueue.QuoteMemory(true, 2);
					}
				}
				if (cidFont.CopyToolbox == null)
				{
					cidFont.CopyToolbox = ComponentQueue.ExtractImage(valuesID as PdfCosStream);
				}
			}
			var subtype = keywordsInstance.GetKeyValueAsString(PdfNames.Subtype, "");
			// Passing true marks a composite font, which skips the final fallback load in
			// LoadCommand.
			LoadCommand(cidFont, fontDescriptor, keywordsInstance.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, logInitialized);
			var pane = cidFont.SaveResource.RemoveAssistant;
			if (pane == null)
			{
				return null;
			}
			var encodingMode = pane.PublishBitmap;
			var cidToGIDMapStream = keywordsInstance[PdfNames.CIDToGIDMap] as PdfCosStream;
			// The map holds big-endian two-byte glyph indices, indexed by CID. C# evaluates the
			// left ReadByte first, so it supplies the high byte. For example, bytes 00 05 01 02
			// give [5, 258]. An odd trailing byte is ignored.
			if (cidToGIDMapStream != null)
			{
				var cidToGIDMap = cidToGIDMapStream.DecodedStream;
				cidFont.DisableSymbol = new ushort[cidToGIDMap.Length / 2];
				for (var i = 0; i < cidFont.DisableSymbol.Length; i++)
				{
					cidFont.DisableSymbol[i] = (ushort)((cidToGIDMap.ReadByte() << 8) + cidToGIDMap.ReadByte());
				}
			}
			else if (cidFont.JoinDirectory == false)
			{
				// With no map and no embedded program, HidePath is chosen from the
				// registry-ordering string. When none of the five strings match, HidePath is left
				// unset.
				pane.SelectPage();
				if (cidSystemInfoString == PaneStream.ListDevice(42226))
				{
					cidFont.HidePath = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(339));
				}
				else if (cidSystemInfoString == PaneStream.ListDevice(42247))
				{
					cidFont.HidePath = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(372));
				}
				else if (cidSystemInfoString == PaneStream.ListDevice(42266))
				{
					cidFont.HidePath = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(465));
				}
				else if (cidSystemInfoString == PaneStream.ListDevice(42291))
				{
					cidFont.HidePath = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(502));
				}
				else if (cidSystemInfoString == PaneStream.ListDevice(42316))
				{
					cidFont.HidePath = ComponentQueue.UnregisterDockingPane(PaneStream.ListDevice(539));
				}
			}
			cidFont.DisableXmlFile = cidFont.CopyToolbox.RemoveAssistant;
			// In these two modes the map is read a second time with PdfNumberReader, and the
			// result replaces the array built above. The 64-byte buffer is scratch space for the
			// reads.
			if (encodingMode == PackageStack.keywordsInstance || encodingMode == PackageStack.userDataHandle)
			{
				var cidToGIDMapStream1 = keywordsInstance[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGIDMapStream1 != null)
				{
					var buffer = new byte[64];
					var mapStream = cidToGIDMapStream1.DecodedStream;
					cidFont.DisableSymbol = new ushort[mapStream.Length / 2];
					for (var i = 0; i < cidFont.DisableSymbol.Length; i++)
					{
						cidFont.DisableSymbol[i] = PdfNumberReader.ReadUShort(mapStream, buffer);
					}
				}
			}
			// Defaults to 1000 when the number under PdfNames.DW is absent. The value is cast to
			// ushort before being stored.
			var defaultWidth = (ushort)keywordsInstance.GetKeyValueAsNumber(PdfNames.DW, 1000);
			cidFont.InsertBitmap = new int[] { 0, 0xffff, defaultWidth };
			// Parses the array into triples [first, second, width], kept sorted by first code. For
			// example, [10 [500 600] 20 25 700] gives (10,10,500), (11,11,600) and (20,25,700).
			// The for-increment adds to the manual skips, so an array item consumes 2 elements and
			// a range consumes 3.
			var widths = keywordsInstance[PdfNames.W] as PdfCosArray;
			if (widths != null)
			{
				int count;
				var upperBound = widths.Length;
				var entries = new List<int>();
				var insertIndex = 0;
				for (var i = 0; i < upperBound; i++)
				{
					if (i + 1 >= upperBound)
					{
						break;
					}
					var cFirst = (ushort)widths.GetElementAsNumber(i);
					var elementAt = widths[i + 1];
					var widthArray = elementAt as PdfCosArray;
					insertIndex = entries.Count;
					// Scans back from the end to the first triple whose first code is not greater
					// than cFirst, and inserts after it. For example, a group at 10 goes before an
					// existing (20,25,700).
					for (var j = entries.Count - 3; j >= 0; j -= 3)
					{
						if (cFirst >= entries[j])
						{
							break;
						}
						insertIndex = j;
					}
					if (widthArray != null)
					{
						var len = widthArray.Length;
						for (var j = 0; j < len; j++)
						{
							var cLast = (int)widthArray.GetElementAsNumber(j);
							entries.Insert(insertIndex++, (ushort)(cFirst + j));
							entries.Insert(insertIndex++, (ushort)(cFirst + j));
							entries.Insert(insertIndex++, cLast);
						}
						i += 1;
					}
					else
					{
						if (i + 2 >= upperBound)
						{
							break;
						}
						count = (int)widths.GetElementAsNumber(i + 1);
						var width = (int)widths.GetElementAsNumber(i + 2);
						entries.Insert(insertIndex++, cFirst);
						entries.Insert(insertIndex++, count);
						entries.Insert(insertIndex++, width);
						i += 2;
					}
				}
				if (entries.Count > 0)
				{
					// When the table does not start at code 0, a (0,0,0) triple is prepended.
					if (entries[0] != 0)
					{
						entries.InsertRange(0, new int[3] { 0, 0, 0 });
					}
				}
				cidFont.FindEditor = entries.ToArray();
			}
			// Same scheme with 5-tuples [c, c, vx, vy, count]. An inner array gives one tuple per
			// group of three numbers, and any leftover numbers are ignored. The range form needs
			// five elements and consumes all five.
			var vwidths = keywordsInstance[PdfNames.W2] as PdfCosArray;
			if (vwidths != null)
			{
				int i1, j, vy;
				int count;
				var upperBound = vwidths.Length;
				var entries = new List<int>();
				var insertIndex = 0;
				for (i1 = 0; i1 < upperBound; i1++)
				{
					if (i1 + 1 >= upperBound)
					{
						break;
					}
					var c = (ushort)vwidths.GetElementAsNumber(i1);
					var elementAt = vwidths[i1 + 1];
					var widthArray = elementAt as PdfCosArray;
					insertIndex = entries.Count;
					for (j = entries.Count - 5; j >= 0; j -= 5)
					{
						if (c >= entries[j])
						{
							break;
						}
						insertIndex = j;
					}
					if (widthArray != null)
					{
						int len = widthArray.Length / 3;
						for (j = 0; j < len; j++)
						{
							int vx = (int)widthArray.GetElementAsNumber(((3 * j) + 0));
							vy = (int)widthArray.GetElementAsNumber(((3 * j) + 1));
							count = (int)widthArray.GetElementAsNumber(((3 * j) + 2));
							entries.Insert(insertIndex++, (ushort)(c + j));
							entries.Insert(insertIndex++, (ushort)(c + j));
							entries.Insert(insertIndex++, vx);
							entries.Insert(insertIndex++, vy);
							entries.Insert(insertIndex++, count);
						}
						i1 += 1;
					}
					else
					{
						if (i1 + 4 >= upperBound)
						{
							break;
						}
						int cLast = (int)vwidths.GetElementAsNumber(i1 + 1);
						int vx = (int)vwidths.GetElementAsNumber(i1 + 2);
						vy = (int)vwidths.GetElementAsNumber(i1 + 3);
						count = (int)vwidths.GetElementAsNumber(i1 + 4);
						entries.Insert(insertIndex++, c);
						entries.Insert(insertIndex++, cLast);
						entries.Insert(insertIndex++, vx);
						entries.Insert(insertIndex++, vy);
						entries.Insert(insertIndex++, count);
						i1 += 4;
					}
				}
				if (entries.Count > 0)
				{
					if (entries[0] != 0)
					{
						// When the table does not start at code 0, five zeros are prepended,
						// mirroring the horizontal table.
						entries.InsertRange(0, new int[5] { 0, 0, 0, 0, 0 });
					}
				}
				cidFont.RemoveOptions = entries.ToArray();
			}
			return cidFont;
		}

		/// <summary>
		/// Loads a font program by a fixed type string and treats its pane as a SolutionResolver.
		/// FontMatrix is applied only when it has exactly 6 entries, and FontBBox only when it has
		/// exactly 4. Otherwise the pane's existing ExitServer and OpenSymbol are used.
		/// </summary>
		internal static TemplateList UpdateMethod(PdfCosDictionary keywordsInstance)
		{
			var baseFont = keywordsInstance.GetKeyValueAsString(PdfNames.BaseFont, "");
			var feature = new TemplateList();
			feature.SaveResource = ContextQueue.RebuildActivator(null, PaneStream.ListDevice(3469), "", 0, false, false, false); ;
			var pane = (feature.SaveResource.RemoveAssistant as SolutionResolver);
			var matrix = keywordsInstance[PdfNames.FontMatrix] as PdfCosArray;
			if (matrix != null)
			{
				if (matrix.Length == 6)
				{
					var elements = SymbolStack.ListDevice(matrix);
					pane.ExitServer = new PdfMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);
				}
			}
			var boundingBox = keywordsInstance[PdfNames.FontBBox] as PdfCosArray;
			if (boundingBox != null)
			{
				if (boundingBox.Length == 4)
				{
					pane.OpenSymbol = SymbolStack.ListDevice(boundingBox);
				}
			}
			// Converts the bounding box through the matrix and stores the result back, so
			// OpenSymbol no longer holds the raw FontBBox values.
			pane.OpenSymbol = pane.ExitServer.TransformRectangle(pane.OpenSymbol[0], pane.OpenSymbol[1], pane.OpenSymbol[2], pane.OpenSymbol[3]);
			DisableBitmap(feature, keywordsInstance);
			// Width scale example: with M11 = 0.001 the scale is 1, so 500 stays 500. With M11 =
			// 0.01 the scale is 10, so a width of 50 becomes 500.
			AllocateTemplate(feature, keywordsInstance, pane.ExitServer.M11 * 1000);
			var charProcs = keywordsInstance[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs != null)
			{
				// CharProcs reaches the pane only when present. Otherwise the font has glyph maps
				// and widths but no procedures.
				pane.ResolveTemplate(charProcs);
			}
			return feature;
		}
	}
}
