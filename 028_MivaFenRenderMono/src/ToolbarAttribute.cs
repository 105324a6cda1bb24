/*
 * Builds PageType font objects from PDF font dictionaries along three paths: simple fonts through
 * PublishDisk, composite fonts through PrintGroup and LoadCidFont, and fonts carrying FontMatrix,
 * FontBBox and CharProcs through DisableAddin. Each path sets a font source on SearchPartition,
 * usually from LoadFromDescriptor, which picks an emulated substitution, an embedded font stream,
 * a standard font or a system font and passes it to NetworkTree.HideStub. It then builds
 * code-to-glyph and code-to-name tables and width ranges. Substituted programs are cached in
 * substitution.SplitEmulator by mapping key, so later fonts with the same key share the first
 * font's SearchPartition. BuildEncoding and LoadWidths read SearchPartition.ToggleGroup, so a
 * source must be loaded before they run.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;
using System;
using System.Collections.Generic;
using System.IO;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds only static helpers and no state of its own; the one piece of state shared between
	/// calls is the substitution cache passed in by callers.
	/// </summary>
	class ToolbarAttribute
	{
		/// <summary>
		/// Returns null when no ToggleGroup could be loaded, so callers must handle null. Encoding
		/// is built before widths because LoadWidths' fallback reads ToggleGroup.AttachServer,
		/// which BuildEncoding fills.
		/// </summary>
		internal static PageType PublishDisk(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is missing or is a name rather than a dictionary; it is used only
			// as the builtInEncoding flag for a standard font with no descriptor.
			bool empty = (fontDictionary[PdfNames.Encoding] is PdfCosDictionary) == false;

			PageType ret = new PageType();

			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor != null)
			{
				LoadFromDescriptor(ret, fontDescriptor, fontName, subtype, false, substitution);
			}
			else
			{
				// A Symbol font without a descriptor always uses its built-in encoding, even if
				// the dictionary carries an Encoding dictionary.
				if (fontName == "Symbol")
				{
					empty = true;
				}

				LoadStandardFont(ret, fontName, false, empty);
			}

			if (ret.SearchPartition.ToggleGroup == null)
			{
				return null;
			}

			BuildEncoding(ret, fontDictionary);

			LoadWidths(ret, fontDictionary);

			return ret;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used, and only the CIDFontType0 and CIDFontType2
		/// subtypes are accepted; every other case returns null.
		/// </summary>
		internal static PageType PrintGroup(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFonts == null || descendantFonts.Length == 0)
			{
				return null;
			}

			PdfCosDictionary fontRoot = descendantFonts[0] as PdfCosDictionary;

			if (fontRoot == null)
			{
				return null;
			}

			string subtype = fontRoot.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype != "CIDFontType0" && subtype != "CIDFontType2")
			{
				return null;
			}

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string rootName = fontRoot.GetKeyValueAsString(PdfNames.BaseFont, "");

			// Writes the parent's BaseFont into the descendant dictionary itself, so LoadCidFont,
			// which reads the descendant's BaseFont, resolves the font under the parent's name.
			// The PDF object is changed in place.
			if (fontName != rootName)
			{
				fontRoot[PdfNames.BaseFont] = new PdfCosName(fontName);
			}

			return LoadCidFont(fontRoot, encoding, toUnicode, substitution);
		}

		/// <summary>
		/// Copies descriptor metrics, then takes the first font program that applies: a
		/// "Symbol-Emulated" mapping, a "&lt;baseFont&gt;-Emulated" mapping, the embedded stream, a
		/// mapping for baseFont itself, a "Times-Roman-Emulated" mapping, then a standard or system
		/// font. While a "Symbol-Emulated" mapping exists, every font takes that first branch,
		/// whatever its name.
		/// </summary>
		private static void LoadFromDescriptor(PageType font, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;

			// FontName from the descriptor is used only when BaseFont is empty. The substitution
			// keys below are built from baseFont, not fontName, so an empty BaseFont looks up keys
			// such as "-Emulated".
			if (fontName == "")
			{
				fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// Flags is cut to an int; BuildEncoding later tests its value 4 bit to decide whether
			// the font is symbolic.
			font.ConnectImage = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			font.ReduceMethod = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			font.FindSymbol = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			font.SelectMemory = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			font.PublishDatabase = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			font.DeletePackage = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			font.CloseFile = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;

			// FontFile wins over FontFile2, which wins over FontFile3, so only one embedded
			// program is ever loaded.
			PdfCosStream fontFile2or3 = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);

			// BuildCondition records whether the program comes from the document. Each
			// substitution branch sets it back to false, and BuildEncoding uses false to choose
			// StandardEncoding defaults.
			font.BuildCondition = fontFile2or3 != null;

			if (substitution != null && substitution.Mappings.ContainsKey("Symbol-Emulated"))
			{
				// The first font to use a key loads the program into itself and is stored as the
				// cache entry. Later fonts copy that entry's SearchPartition, so one
				// SearchPartition object is shared by all fonts using the key.
				if (!substitution.SplitEmulator.ContainsKey("Symbol-Emulated"))
				{
					bool result = LoadFontProgram(font, fontName, subtype, substitution.Mappings["Symbol-Emulated"], false, isCidFont);
					substitution.SplitEmulator["Symbol-Emulated"] = font;
				}
				font.SearchPartition = substitution.SplitEmulator["Symbol-Emulated"].SearchPartition;
				font.BuildCondition = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + "-Emulated"))
			{
				if (!substitution.SplitEmulator.ContainsKey(baseFont + "-Emulated"))
				{
					bool result = LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont + "-Emulated"], false, isCidFont);
					substitution.SplitEmulator[baseFont + "-Emulated"] = font;
				}
				font.SearchPartition = substitution.SplitEmulator[baseFont + "-Emulated"].SearchPartition;
				font.BuildCondition = false;
			}
			else if (fontFile2or3 != null)
			{
				bool result = LoadFontProgram(font, fontName, subtype, fontFile2or3, isCidFont);
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.SplitEmulator.ContainsKey(baseFont))
				{
					bool result = LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.SplitEmulator[baseFont] = font;
				}
				font.SearchPartition = substitution.SplitEmulator[baseFont].SearchPartition;
				font.BuildCondition = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey("Times-Roman-Emulated"))
			{
				if (!substitution.SplitEmulator.ContainsKey("Times-Roman-Emulated"))
				{
					bool result = LoadFontProgram(font, fontName, subtype, substitution.Mappings["Times-Roman-Emulated"], false, isCidFont);
					substitution.SplitEmulator["Times-Roman-Emulated"] = font;
				}
				font.SearchPartition = substitution.SplitEmulator["Times-Roman-Emulated"].SearchPartition;
				font.BuildCondition = false;
			}
			else
			{
				// Non-CID fonts whose name FileSerializer.IncreasePage accepts, and which are not
				// TrueType, are loaded by name as standard fonts. CID fonts and all other names go
				// to LoadSystemFont.
				if (!isCidFont && FileSerializer.IncreasePage(fontName) && subtype != "TrueType")
				{
					LoadStandardFont(font, baseFont, true, false);
				}
				else
				{
					LoadSystemFont(font, baseFont, subtype, true, isCidFont);
				}
			}

			// Simple fonts with no usable source fall back to Courier. CID fonts are left as they
			// are, and LoadCidFont returns null when ToggleGroup is missing.
			if (font.SearchPartition == null || font.SearchPartition.ToggleGroup == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(font, "Courier", false, false);
				}
			}
		}

		/// <summary>
		/// No stream is passed, so HideStub resolves the font from its name alone. On success
		/// ConnectImage is replaced by the source's ProcessWindow, which discards the descriptor
		/// Flags and so changes BuildEncoding's symbolic test.
		/// </summary>
		private static void LoadStandardFont(PageType font, string fontName, bool isBuiltIn, bool builtInEncoding)
		{
			font.BuildCondition = false;

			font.SearchPartition = NetworkTree.HideStub(null, "", fontName, 0, true, false, builtInEncoding);

			if (font.SearchPartition.ToggleGroup != null)
			{
				font.ConnectImage = font.SearchPartition.ToggleGroup.ProcessWindow;
			}
		}

		/// <summary>
		/// Same lookup as a standard font, but the PDF subtype and CID flag are passed on and
		/// builtInEncoding is always false.
		/// </summary>
		private static void LoadSystemFont(PageType font, string fontName, string subtype, bool fallback, bool isCidFont)
		{
			font.BuildCondition = false;

			font.SearchPartition = NetworkTree.HideStub(null, subtype, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// A Subtype in the stream's own dictionary, such as a FontFile3 Type1C entry, overrides
		/// the font's subtype. The decoded data is then loaded with embedded set to true.
		/// </summary>
		private static bool LoadFontProgram(PageType font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);

			Stream s = fontFile.DecodedStream;

			return LoadFontProgram(font, fontName, subtype, s, true, isCidFont);
		}

		/// <summary>
		/// The stream position is saved before HideStub reads the data and restored after, so the
		/// caller's stream is left where it was. The return value reports only whether a
		/// SearchPartition was produced.
		/// </summary>
		private static bool LoadFontProgram(PageType font, string fontName, string subtype, Stream fontData, bool embedded, bool isCidFont)
		{
			long pos = fontData.Position;

			font.BuildCondition = embedded;

			font.SearchPartition = NetworkTree.HideStub(fontData, subtype, fontName, 0, true, isCidFont, false);

			fontData.Position = pos;

			return font.SearchPartition != null;
		}

		/// <summary>
		/// Fills two parallel 256-entry tables: glyphIndices (code to glyph id, stored as
		/// DisconnectLine) and valueMapping (code to glyph name, stored as
		/// fontSource.AttachServer). It picks a cmap subtable, chooses base names, applies
		/// Differences, fills default ids by code, re-resolves ids by subtype, and finally fills in
		/// missing names.
		/// </summary>
		private static void BuildEncoding(PageType font, PdfCosDictionary fontDictionary)
		{
			BitmapDictionary fontSource = font.SearchPartition.ToggleGroup;

			int index = 0;

			bool symbolic = (font.ConnectImage & 4) == 4;

			OtfEncodingRecordTable cmap = null;

			// The first cmap subtable is the default; the loop below may replace it.
			if (fontSource.JoinTemplate != null)
			{
				if (fontSource.JoinTemplate.Length != 0)
				{
					cmap = fontSource.JoinTemplate[0];
				}
			}

			ResourceList selected = fontSource.LoadEditor;

			if (fontSource.JoinTemplate != null)
			{
				index = 0;
				while (index < fontSource.JoinTemplate.Length)
				{
					OtfEncodingRecordTable cur = fontSource.JoinTemplate[index];
					// The loop never breaks, so the last matching subtable wins. For
					// parentUserData sources with tables ordered (3,1) then (1,0), the (3,1) table
					// is taken first and then replaced by (1,0). Platform 3 encoding 0 is taken
					// only when the font is symbolic.
					if (selected == ResourceList.urlEnabled)
					{
						if (cur.PlatformID == 7)
						{
							cmap = cur;
						}
						else if (cur.PlatformID == 3)
						{
							if (cur.EncodingID == 1)
							{
								cmap = cur;
							}
						}
					}
					else if (selected == ResourceList.parentUserData)
					{
						if (cur.PlatformID == 1)
						{
							if (cur.EncodingID == 0)
							{
								cmap = cur;
								index++;
								continue;
							}
						}
						if (cur.PlatformID == 3 && cur.EncodingID == 1)
						{
							cmap = cur;
						}
						else if (symbolic)
						{
							if (cur.PlatformID == 3 && cur.EncodingID == 0)
							{
								cmap = cur;
							}
						}
					}
					index++;
				}
			}

			// If no subtable exists, ChangeImage keeps whatever value the source already had.
			if (cmap != null)
			{
				fontSource.ChangeImage = cmap;
			}

			int code = 0;

			ushort[] glyphIndices = new ushort[256];
			string[] valueMapping = new string[256];

			PdfCosName baseEncodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

			// A name Encoding gives a cloned table for that name. An Encoding dictionary uses its
			// BaseEncoding if present; otherwise only a non-embedded, non-symbolic font gets
			// StandardEncoding, and the rest start with all names null.
			if (baseEncodingName != null)
			{
				valueMapping = EmulatorOptions.CloneDirectory(baseEncodingName.Value);
			}
			else
			{
				PdfCosDictionary encoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encoding != null)
				{
					PdfCosName bn = encoding[PdfNames.BaseEncoding] as PdfCosName;

					if (bn != null)
					{
						valueMapping = EmulatorOptions.CloneDirectory(bn.Value);
					}
					else if (font.BuildCondition == false && !symbolic)
					{
						valueMapping = EmulatorOptions.CloneDirectory("StandardEncoding");
					}

					PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;

					if (differences != null)
					{
						index = 0;

						while (index < differences.Length)
						{
							// A number sets the current code, and each following name fills that
							// code and moves to the next one. [32 name name 65 name] fills codes
							// 32, 33 and 65. The first character of each name value is dropped;
							// names of one character, or falling outside 0–255, are skipped
							// without moving the code on.
							PdfCosNumber pNum = differences[index] as PdfCosNumber;

							if (pNum != null)
							{
								code = (int)pNum.Value;
							}

							PdfCosName pName = differences[index] as PdfCosName;

							if (pName != null)
							{
								if (code >= 0 && code < valueMapping.Length)
								{
									if (pName.Value.Length > 1)
									{
										valueMapping[code++] = pName.Value.Substring(1);
									}
								}
							}
							index++;
						}
					}
				}
				else if (font.BuildCondition && font.SearchPartition.ToggleGroup.LoadEditor == ResourceList.urlEnabled)
				{
					valueMapping = (font.SearchPartition.ToggleGroup as ConfigLoader).AttachServer;
				}
				else if (font.BuildCondition == false && !symbolic)
				{
					valueMapping = EmulatorOptions.CloneDirectory("StandardEncoding");
				}
				else
				{
					if (font.SearchPartition.ToggleGroup.ChangeForm == "Courier")
					{
						valueMapping = EmulatorOptions.CloneDirectory("WinAnsiEncoding");
					}
					else if (font.SearchPartition.ToggleGroup.ChangeForm == "Symbol")
					{
						valueMapping = EmulatorOptions.CloneDirectory("Symbol");
					}
				}
			}

			fontSource.AttachServer = valueMapping;

			// Every code first gets the id TestAddin returns for the code itself, so codes with no
			// name still have a glyph id.
			index = 0;
			while (index < 256)
			{
				glyphIndices[index] = (ushort)fontSource.TestAddin(index);
				index++;
			}

			// The handling is chosen again from the dictionary subtype, replacing the source's
			// LoadEditor read earlier. Any other subtype keeps that earlier value.
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype == "Type1")
			{
				selected = ResourceList.urlEnabled;

				if (fontSource is ConfigList)
				{
					selected = ((ConfigList)fontSource).LoadView;
				}
				if (fontSource is TeltanexStack)
				{
					selected = ResourceList.parentUserData;
				}
			}
			else if (subtype == "MMType1")
			{
				selected = ResourceList.urlEnabled;

				if (fontSource is ConfigList)
				{
					selected = ((ConfigList)fontSource).LoadView;
				}
				if (fontSource is TeltanexStack)
				{
					selected = ResourceList.parentUserData;
				}
			}
			else if (subtype == "TrueType")
			{
				if (fontSource is FileSerializer || fontSource is TeltanexEventArgs)
				{
					selected = ResourceList.urlEnabled;
				}

				else if (fontSource is ConfigList)
				{
					selected = ((ConfigList)fontSource).LoadView;
				}
				else
				{
					selected = ResourceList.parentUserData;
				}
			}
			else if (subtype == "CIDFontType0")
			{
				selected = ResourceList.urlEnabled;
			}
			else if (subtype == "CIDFontType2")
			{
				selected = ResourceList.parentUserData;
			}

			// urlEnabled: every named code is looked up again by glyph name, replacing the id from
			// the code pass.
			if (selected == ResourceList.urlEnabled)
			{
				index = 0;
				while (index < 256)
				{
					if (valueMapping[index] != null)
					{
						glyphIndices[index] = (ushort)fontSource.SelectQueue(valueMapping[index]);
					}

					index++;
				}
			}
			else if (selected == ResourceList.parentUserData)
			{
				// Windows cmap on a non-symbolic font: each name goes through the Adobe glyph list
				// to a character code, and that code is looked up with TestAddin. For example, "A"
				// gives 0x41. A name the list does not know yields glyph 0.
				if (symbolic == false && fontSource.ChangeImage != null && fontSource.ChangeImage.PlatformID == 3)
				{
					index = 0;
					while (index < 256)
					{
						if (valueMapping[index] != null)
						{
							int spot = PdfAdobeGlyphList.LookupGlyphCode(valueMapping[index]);

							if (spot == 0)
							{
								glyphIndices[index] = 0;
							}
							else
							{
								glyphIndices[index] = (ushort)fontSource.TestAddin(spot);
							}
						}
						index++;
					}
				}
				else if (symbolic == false && fontSource.ChangeImage != null && fontSource.ChangeImage.PlatformID == 1)
				{
					index = 0;
					while (index < 256)
					{
						if (valueMapping[index] != null)
						{
							code = Array.IndexOf(EmulatorOptions.categoryHeader, valueMapping[index]);

							if (code <= 0)
							{
								glyphIndices[index] = (ushort)fontSource.SelectQueue(valueMapping[index]);
							}
							else
							{
								glyphIndices[index] = (ushort)fontSource.TestAddin(code);
							}
						}
						index++;
					}
				}
				else if (fontSource.ChangeImage == null || fontSource.ChangeImage.Encoding != PdfFontEncoding.categoryHeader)
				{
					index = 0;
					while (index < 256)
					{
						if (valueMapping[index] != null)
						{
							glyphIndices[index] = (ushort)fontSource.SelectQueue(valueMapping[index]);

							if (glyphIndices[index] == 0)
							{
								glyphIndices[index] = (ushort)fontSource.TestAddin(index);
							}
						}
						index++;
					}
				}
			}

			// A code that has a glyph but no name takes its name from the source's AttachServer if
			// that has one, else from EmulatorOptions.childSyncObject.
			index = 0;
			while (index < 256)
			{
				if (glyphIndices[index] != 0 && valueMapping[index] == null)
				{
					if (fontSource.AttachServer != null && fontSource.AttachServer[index] != null)
					{
						valueMapping[index] = fontSource.AttachServer[index];
					}
					else
					{
						valueMapping[index] = EmulatorOptions.childSyncObject[index];
					}
				}
				index++;
			}

			fontSource.AttachServer = valueMapping;

			font.DisconnectLine = glyphIndices;

			font.SortPlugin = MenuType.GenerateVector(true, 1);

			// Only a name Encoding is recorded in ViewImage; dictionary or absent encodings leave
			// it unset.
			if (baseEncodingName != null)
			{
				font.SortPlugin.ViewImage = baseEncodingName.Value;
			}
		}

		private static void LoadWidths(PageType font, PdfCosDictionary fontDictionary)
		{
			LoadWidths(font, fontDictionary, 1);
		}

		/// <summary>
		/// SplitComponent holds one (first code, last code, width) triple per code, and each width
		/// is multiplied by scale. FirstChar 32, LastChar 34 and Widths [250 333 408] give
		/// [32,32,250, 33,33,333, 34,34,408].
		/// </summary>
		private static void LoadWidths(PageType font, PdfCosDictionary fontDictionary, double scale)
		{
			// CopyPlugin must already hold at least three entries. Index 2 receives MissingWidth,
			// the same slot LoadCidFont fills with DW.
			font.CopyPlugin[2] = (ushort)font.CloseFile;

			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// A bad range shrinks to the single code 0. FirstChar 0 with LastChar 300 gives
				// one triple, (0,0,Widths[0]).
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;
				font.SplitComponent = new int[3 * (lastChar - firstChar + 1)];
				int numWidths = lastChar - firstChar + 1;
				// When Widths is shorter than the range, the remaining triples stay all zeros. A
				// range of 32–35 with two widths leaves the last two triples at 0.
				if (numWidths > widths.Length)
				{
					numWidths = widths.Length;
				}
				for (int i = 0; i < numWidths; i++)
				{
					width = (int)(widths.GetElementAsNumber(i) * scale);
					font.SplitComponent[3 * i] = i + firstChar;
					font.SplitComponent[3 * i + 1] = i + firstChar;
					font.SplitComponent[3 * i + 2] = width;
				}
			}
			else
			{
				// With no Widths array, the MissingWidth set above is replaced by a default of
				// 1000 over codes 0–65535. The triples come from FileSerializer.DisableDialog,
				// using the names BuildEncoding stored; an empty BaseFont is treated as Courier.
				font.CopyPlugin = new int[] { 0, 65535, 1000 };

				string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (fontName == "")
				{
					fontName = "Courier";
				}

				font.SplitComponent = FileSerializer.DisableDialog(fontName, font.SearchPartition.ToggleGroup.AttachServer);
			}
		}

		/// <summary>
		/// Sets SortPlugin from the Encoding, loads metrics and program through LoadFromDescriptor
		/// with isCidFont true, then reads CIDToGIDMap, DW and W widths, and W2 vertical metrics.
		/// Returns null when there is no descriptor or no ToggleGroup.
		/// </summary>
		private static PageType LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			PageType ret = new PageType();

			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
			{
				return null;
			}

			string ordering = "";

			PdfCosDictionary cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string definedOrdering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

				// Registry Adobe with Ordering Japan1 gives "Adobe-Japan1"; this string picks
				// EditMethod below when there is no CIDToGIDMap.
				ordering = registry + "-" + definedOrdering;
			}

			PdfCosName encNames = encoding as PdfCosName;

			// Two UniJIS UCS2 names are built directly and other names through PublishDatabase.
			// For an embedded CMap stream, Identity-H and Identity-V are special-cased, and any
			// other stream is parsed by MenuType.ConnectImage.
			if (encNames != null)
			{
				if (encNames.Value == "UniJIS-UCS2-H")
				{
					ret.SortPlugin = MenuType.GenerateVector(true, 2);
				}
				else if (encNames.Value == "UniJIS-UCS2-V")
				{
					ret.SortPlugin = MenuType.GenerateVector(false, 2);
				}
				else
				{
					ret.SortPlugin = MenuType.PublishDatabase(encNames.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName cmapName = ((PdfCosStream)encoding)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == "Identity-H")
					{
						ret.SortPlugin = MenuType.PublishDatabase("Identity-H");
					}
					else if (cmapName.Value == "Identity-V")
					{
						ret.SortPlugin = MenuType.GenerateVector(false, 2);
					}
				}

				if (ret.SortPlugin == null)
				{
					ret.SortPlugin = MenuType.ConnectImage((PdfCosStream)encoding);
				}
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			LoadFromDescriptor(ret, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

			BitmapDictionary fontSource = ret.SearchPartition.ToggleGroup;

			if (fontSource == null)
			{
				return null;
			}

			ResourceList selected = fontSource.LoadEditor;

			PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

			// The map is read as big-endian 16-bit glyph ids, where entry n is the glyph for CID
			// n. Bytes 0x01 0x2C give 300. An odd trailing byte is ignored because Length is
			// halved.
			if (cidToGidMap != null)
			{
				PdfStream s = cidToGidMap.DecodedStream;
				ret.DisconnectLine = new ushort[s.Length / 2];

				int index = 0;

				while (index < ret.DisconnectLine.Length)
				{
					ret.DisconnectLine[index] = (ushort)((s.ReadByte() << 8) + s.ReadByte());
					index++;
				}
			}
			else
			{
				// With no map and a program that is not embedded, IncreasePackage is called and
				// EditMethod is chosen by ordering. "Adobe-APLL" shares the CNS1 table, and other
				// orderings leave EditMethod unset.
				if (ret.BuildCondition == false)
				{
					fontSource.IncreasePackage();

					if (ordering == "Adobe-Japan1")
					{
						ret.EditMethod = MenuType.PublishDatabase("Adobe-Japan1");
					}
					else if (ordering == "Adobe-Korea1")
					{
						ret.EditMethod = MenuType.PublishDatabase("Adobe-Korea1");
					}
					else if (ordering == "Adobe-GB1")
					{
						ret.EditMethod = MenuType.PublishDatabase("Adobe-GB1");
					}
					else if (ordering == "Adobe-APLL")
					{
						ret.EditMethod = MenuType.PublishDatabase("Adobe-CNS1");
					}
					else if (ordering == "Adobe-CNS1")
					{
						ret.EditMethod = MenuType.PublishDatabase("Adobe-CNS1");
					}
				}
			}

			ret.CheckStream = ret.SortPlugin.ToggleGroup;

			// For parentUserData and categoryHeader sources, the map is read a second time with
			// PdfNumberReader.ReadUShort, replacing the table built above with one of the same
			// length.
			if (selected == ResourceList.parentUserData || selected == ResourceList.categoryHeader)
			{
				PdfCosStream t = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (t != null)
				{
					byte[] temp = new byte[64];
					PdfStream s = t.DecodedStream;
					ret.DisconnectLine = new ushort[s.Length / 2];

					int index = 0;

					while (index < ret.DisconnectLine.Length)
					{
						ret.DisconnectLine[index] = PdfNumberReader.ReadUShort(s, temp);
						index++;
					}
				}
			}

			// DW defaults to 1000 and becomes the width for every CID from 0 to 65535 that W does
			// not cover.
			ushort dw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

			ret.CopyPlugin = new int[] { 0, 65535, dw };

			PdfCosArray w = cidFont[PdfNames.W] as PdfCosArray;

			if (w != null)
			{
				int c;
				int width;
				int ctemp;
				int temp2;
				int endIndex;
				int j;

				PdfCosArray widthArray = null;

				List<int> widths = new List<int>();

				int index = 0;
				endIndex = w.Length;
				int i = 0;
				// W has two forms: c [w1 w2 ...] for consecutive CIDs, and c_first c_last w for a
				// range. Both produce (first, last, width) triples kept sorted by first CID. W [10
				// [500 600] 5 8 250] yields (5,8,250),(10,10,500),(11,11,600), because the
				// backward scan puts the range before the triples that start after 5.
				while (i + 1 < endIndex)
				{
					// The starting CID is cut to 16 bits, so values above 65535 wrap.
					c = (ushort)w.GetElementAsNumber(i);

					widthArray = w[i + 1] as PdfCosArray;

					index = widths.Count;

					for (j = widths.Count - 3; j >= 0; j -= 3)
					{
						if (c >= widths[j])
						{
							break;
						}

						index = j;
					}

					if (widthArray != null)
					{
						temp2 = widthArray.Length;

						for (int k = 0; k < temp2; k++)
						{
							width = (int)widthArray.GetElementAsNumber(k);
							widths.Insert(index++, (ushort)(c + k));
							widths.Insert(index++, (ushort)(c + k));
							widths.Insert(index++, width);
						}

						i += 2;
					}
					else
					{
						// A range entry cut short at the end of W stops parsing and keeps the
						// triples read so far.
						if (i + 2 >= endIndex)
						{
							break;
						}

						ctemp = (int)w.GetElementAsNumber(i + 1);

						width = (int)w.GetElementAsNumber(i + 2);

						widths.Insert(index++, c);
						widths.Insert(index++, ctemp);
						widths.Insert(index++, width);

						i += 3;
					}
				}
				// If the first triple does not start at CID 0, a (0,0,0) triple is placed in
				// front, giving CID 0 a width of 0.
				if (widths.Count > 0)
				{
					if (widths[0] != 0)
					{
						widths.InsertRange(0, new int[] { 0, 0, 0 });
					}
				}

				ret.SplitComponent = widths.ToArray();
			}

			PdfCosArray w2 = cidFont[PdfNames.W2] as PdfCosArray;

			if (w2 != null)
			{
				int code;
				int width1;
				int width2;
				int height1;
				int height2;
				int temp2;
				int endIndex;

				PdfCosArray widthArray = null;

				List<int> widths = new List<int>();

				int index = 0;
				endIndex = w2.Length;
				int i = 0;
				// W2 yields quintuples (first CID, last CID, three metrics), sorted by first CID
				// in the same way as W. The array form takes groups of three numbers per CID and
				// ignores any elements left over. The range form stores c_first, c_last and the
				// three numbers that follow.
				while (i + 1 < endIndex)
				{
					code = (ushort)w2.GetElementAsNumber(i);

					widthArray = w2[i + 1] as PdfCosArray;

					index = widths.Count;
					for (int j = widths.Count - 5; j >= 0; j -= 5)
					{
						if (code >= widths[j])
						{
							break;
						}

						index = j;
					}

					if (widthArray != null)
					{
						temp2 = widthArray.Length / 3;

						for (int k = 0; k < temp2; k++)
						{
							width1 = (int)widthArray.GetElementAsNumber(3 * k);
							width2 = (int)widthArray.GetElementAsNumber(3 * k + 1);

							height1 = (int)widthArray.GetElementAsNumber(3 * k + 2);

							widths.Insert(index++, (ushort)(code + k));
							widths.Insert(index++, (ushort)(code + k));
							widths.Insert(index++, width1);
							widths.Insert(index++, width2);
							widths.Insert(index++, height1);
						}

						i += 2;
					}
					else
					{
						if (i + 4 >= endIndex)
						{
							break;
						}

						width1 = (int)w2.GetElementAsNumber(i + 1);
						width2 = (int)w2.GetElementAsNumber(i + 2);
						height1 = (int)w2.GetElementAsNumber(i + 3);

						height2 = (int)w2.GetElementAsNumber(i + 4);

						widths.Insert(index++, code);
						widths.Insert(index++, width1);
						widths.Insert(index++, width2);
						widths.Insert(index++, height1);
						widths.Insert(index++, height2);

						i += 5;
					}
				}

				// As with W, a zero quintuple is placed in front when the first entry does not
				// start at CID 0.
				if (widths.Count > 0)
				{
					if (widths[0] != 0)
					{
						widths.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
					}
				}

				ret.RegisterProcess = widths.ToArray();
			}

			return ret;
		}

		/// <summary>
		/// The source is created by HideStub with subtype "Symbol" and no stream, then used as a
		/// Partition. A six-element FontMatrix and a four-element FontBBox are applied to it, the
		/// encoding and scaled widths are built, and CharProcs is passed to DisconnectBookmark.
		/// </summary>
		internal static PageType DisableAddin(PdfCosDictionary fontDictionary)
		{
			string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			PageType ret = new PageType
			{
				SearchPartition = NetworkTree.HideStub(null, "Symbol", "", 0, false, false, false)
			};

			Partition fontSource = ret.SearchPartition.ToggleGroup as Partition;

			PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				if (fontMatrix.Length == 6)
				{
					// The six numbers are passed in order as the matrix components M11 through the
					// last offset.
					double[] fm = DialogSettings.PrintGroup(fontMatrix);

					fontSource.LoadFile = new MivaFen.Graphics.PdfMatrix(fm[0], fm[1], fm[2], fm[3], fm[4], fm[5]);
				}
			}

			PdfCosArray tfontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

			if (tfontBBox != null)
			{
				if (tfontBBox.Length == 4)
				{
					fontSource.LoadBitmap = DialogSettings.PrintGroup(tfontBBox);
				}
			}

			// The bounding box is taken into text space by FontMatrix. This assumes LoadFile and
			// LoadBitmap were already set when the dictionary lacks a six-element FontMatrix or a
			// four-element FontBBox.
			fontSource.LoadBitmap = fontSource.LoadFile.TransformRectangle(fontSource.LoadBitmap[0], fontSource.LoadBitmap[1], fontSource.LoadBitmap[2], fontSource.LoadBitmap[3]);

			BuildEncoding(ret, fontDictionary);

			// Widths are scaled by M11 × 1000. FontMatrix [0.001 0 0 0.001 0 0] gives a scale of
			// 1, so width 500 stays 500; with M11 0.01, a width of 50 becomes 500.
			LoadWidths(ret, fontDictionary, fontSource.LoadFile.M11 * 1000);

			PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				fontSource.DisconnectBookmark(charProcs);
			}

			return ret;
		}
	}
}
