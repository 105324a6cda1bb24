/*
 * Builds renderable font objects (ActivatorTree) from PDF font dictionaries. Simple fonts go
 * through ConnectSelection: the font program is loaded from the descriptor or as a standard font,
 * then BuildGlyphMap maps codes to glyphs and LoadWidths fills the widths. Type0 fonts go through
 * CloneLine to CreateCidFont, which reads the CMap, the CIDToGIDMap and the W/W2 arrays;
 * DisconnectConnection handles fonts defined by CharProcs. A PdfFontSubstitution passed in is
 * shared across calls: its TestPartition caches the first tree loaded under each mapping key, and
 * later fonts reuse that tree's OpenActivity. BuildGlyphMap must run before LoadWidths, because
 * the width fallback reads the glyph names it stores.
 */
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

namespace MivaFen.Render.Mono
{
	internal class PaneToken
	{
		public PaneToken()
		{

		}

		/// <summary>
		/// Entry point for simple fonts; returns null when loading leaves OpenActivity without a
		/// DetachAction, otherwise a tree with glyph map and widths filled.
		/// </summary>
		internal static ActivatorTree ConnectSelection(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// A name-valued /Encoding also counts as "no encoding" here; only an encoding
			// dictionary clears the flag.
			bool noEncoding = !(fontDictionary[PdfNames.Encoding] is PdfCosDictionary);

			ActivatorTree fontTree = new ActivatorTree();
			PdfCosDictionary fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor != null)
			{
				LoadFontDescriptor(fontTree, fontDescriptor, baseFont, subtype, false, fontSubstitution);
			}
			else
			{
				// The built-in Symbol font without a descriptor is always loaded with noEncoding
				// set, whatever /Encoding holds.
				if (baseFont == "Symbol")
				{
					noEncoding = true;
				}

				LoadStandardFont(fontTree, baseFont, false, noEncoding);
			}

			// Returning here keeps BuildGlyphMap from dereferencing a missing DetachAction.
			if (fontTree.OpenActivity.DetachAction == null)
			{
				return null;
			}

			// Order matters: LoadWidths may look up widths by the glyph names that BuildGlyphMap
			// stores in SaveMenuItem.
			BuildGlyphMap(fontTree, fontDictionary);
			LoadWidths(fontTree, fontDictionary);
			return fontTree;
		}
		
		/// <summary>
		/// Entry point for Type0 fonts. Only the first descendant is used, and only CIDFontType0 or
		/// CIDFontType2 subtypes are accepted; anything else returns null.
		/// </summary>
		internal static ActivatorTree CloneLine(PdfCosDictionary fontDictionary, PdfFontSubstitution fontSubstitution)
		{
			PdfCosArray descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0)
			{
				return null;
			}
			PdfCosDictionary cidFont = descendantFonts[0] as PdfCosDictionary;
			if (cidFont == null)
			{
				return null;
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype != "CIDFontType0")
			{
				if (subtype != "CIDFontType2")
				{
					return null;
				}
			}

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string cidBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the parent's BaseFont into the descendant dictionary itself, so the
			// substitution lookups in LoadFontDescriptor see the Type0 name. The change stays in
			// the document object.
			if (baseFont != cidBaseFont)
			{
				cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
			}

			return CreateCidFont(cidFont, encoding, toUnicode, fontSubstitution);
		}
		/// <summary>
		/// Copies descriptor metrics into the tree, then picks a font program in this priority:
		/// "ascii" mapping, BaseFont + "/ascii" mapping, embedded FontFile*, BaseFont mapping,
		/// "default" mapping, and finally a built-in or system font. Each mapping branch loads into
		/// this tree on the first hit and caches it; later hits copy only the cached OpenActivity.
		/// </summary>
		private static void LoadFontDescriptor(ActivatorTree fontTree, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool cidFont, PdfFontSubstitution fontSubstitution)
		{
			// The descriptor FontName is used only as the name passed to the loader; the
			// substitution keys still use the possibly empty baseFont.
			string fontName = baseFont;
			if (fontName == "")
			{
				fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// Flags is truncated to int; BuildGlyphMap tests value 4 of it as the Symbolic flag.
			fontTree.TestXmlFile = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
			fontTree.CloseProject = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
			fontTree.ReduceSelection = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
			fontTree.UnregisterPlugin = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
			fontTree.ChangeIcon = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
			fontTree.GenerateMenu = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
			fontTree.CloseDevice = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
			PdfCosStream fontFile1 = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
			// When several are present, FontFile wins over FontFile2, which wins over FontFile3.
			PdfCosStream fontFile = ((fontFile1 != null) ? fontFile1 : ((fontFile2 != null) ? fontFile2 : fontFile3));
			// True only while an embedded stream is the chosen program; every substitution branch
			// resets it to false. It later decides whether WinAnsiEncoding is assumed in
			// BuildGlyphMap and whether a CID-to-Unicode CMap is picked in CreateCidFont.
			fontTree.DisconnectTemplate = fontFile != null;

			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("ascii"))
			{
				if (!fontSubstitution.TestPartition.ContainsKey("ascii"))
				{
					// Mapping values go to the Stream overload with embedded=false. The tree
					// stored next is this same tree, so on the first hit the assignment that
					// follows copies OpenActivity onto itself.
					LoadFontStream(fontTree, fontName, subtype, fontSubstitution.Mappings["ascii"], false, cidFont);
					fontSubstitution.TestPartition["ascii"] = fontTree;
				}

				fontTree.OpenActivity = fontSubstitution.TestPartition["ascii"].OpenActivity;
				fontTree.DisconnectTemplate = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont + "/ascii"))
			{
				if (!fontSubstitution.TestPartition.ContainsKey(baseFont + "/ascii"))
				{
					LoadFontStream(fontTree, fontName, subtype, fontSubstitution.Mappings[baseFont + "/ascii"], false, cidFont);
					fontSubstitution.TestPartition[baseFont + "/ascii"] = fontTree;
				}

				fontTree.OpenActivity = fontSubstitution.TestPartition[baseFont + "/ascii"].OpenActivity;
				fontTree.DisconnectTemplate = false;
			}
			else if (fontFile != null)
			{
				LoadFontStream(fontTree, fontName, subtype, fontFile, cidFont);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(baseFont))
			{
				if (!fontSubstitution.TestPartition.ContainsKey(baseFont))
				{
					LoadFontStream(fontTree, fontName, subtype, fontSubstitution.Mappings[baseFont], false, cidFont);
					fontSubstitution.TestPartition[baseFont] = fontTree;
				}

				fontTree.OpenActivity = fontSubstitution.TestPartition[baseFont].OpenActivity;
				fontTree.DisconnectTemplate = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey("default"))
			{
				if (!fontSubstitution.TestPartition.ContainsKey("default"))
				{
					LoadFontStream(fontTree, fontName, subtype, fontSubstitution.Mappings["default"], false, cidFont);
					fontSubstitution.TestPartition["default"] = fontTree;
				}

				fontTree.OpenActivity = fontSubstitution.TestPartition["default"].OpenActivity;
				fontTree.DisconnectTemplate = false;
			}
			else
			{
				// No substitution: non-CID fonts whose name TemplateManager.OrderForm accepts, and
				// that are not TrueType, load as standard fonts; everything else loads by name and
				// subtype.
				if (!cidFont && TemplateManager.OrderForm(fontName) && subtype != "TrueType")
				{
					LoadStandardFont(fontTree, baseFont, true, false);
				}
				else
				{
					LoadMappedFont(fontTree, baseFont, subtype, true, cidFont);
				}

			}

			// Last resort for simple fonts only: load "arial" when no program was found. CID fonts
			// are left as they are for CreateCidFont to check.
			if (fontTree.OpenActivity == null || fontTree.OpenActivity.DetachAction == null)
			{
				if (!cidFont)
				{
					LoadStandardFont(fontTree, "arial", false, false);
				}
			}
		}

		private static void LoadStandardFont(ActivatorTree fontTree, string fontName, bool fallback, bool noEncoding)
		{
			fontTree.DisconnectTemplate = false;
			// Loads by name with no stream; when that succeeds, TestXmlFile is overwritten with
			// the loaded font's InsertWindow value, replacing the descriptor Flags.
			fontTree.OpenActivity = StreamAttribute.RegisterXmlFile(null, "", fontName, 0, true, false, noEncoding);
			if (fontTree.OpenActivity.DetachAction != null)
			{
				fontTree.TestXmlFile = fontTree.OpenActivity.DetachAction.InsertWindow;
			}
		}
		private static void LoadMappedFont(ActivatorTree fontTree, string fontName, string subtype, bool parseToUnicode, bool cidFont)
		{
			fontTree.DisconnectTemplate = false;
			fontTree.OpenActivity = StreamAttribute.RegisterXmlFile(null, subtype, fontName, 0, true, cidFont, false);
		}
		/// <summary>
		/// The stream's own /Subtype, when present, replaces the subtype from the font dictionary
		/// before the decoded data is loaded as embedded.
		/// </summary>
		private static bool LoadFontStream(ActivatorTree fontTree, string fontName, string subtype, PdfCosStream fontFile, bool cidFont)
		{
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
			System.IO.Stream stream = fontFile.DecodedStream;
			return LoadFontStream(fontTree, fontName, subtype, stream, true, cidFont);
		}
		private static bool LoadFontStream(ActivatorTree fontTree, string fontName, string subtype, System.IO.Stream fontStream, bool embedded, bool cidFont)
		{
			// The position is restored after loading so that a stream shared through the
			// substitution cache can be read again from the same place.
			long position = fontStream.Position;
			fontTree.DisconnectTemplate = embedded;
			fontTree.OpenActivity = StreamAttribute.RegisterXmlFile(fontStream, subtype, fontName, 0, true, cidFont, false);
			fontStream.Position = position;
			return fontTree.OpenActivity != null;
		}
		/// <summary>
		/// Builds the 256-entry code-to-glyph table ResolveDrive and the code-to-name table
		/// SaveMenuItem. It picks a cmap subtable, derives glyph names from /Encoding, resolves
		/// each code by name or through the cmap as the font kind requires, then fills in names for
		/// codes that got a glyph without one.
		/// </summary>
		private static void BuildGlyphMap(ActivatorTree fontTree, PdfCosDictionary fontDictionary)
		{
			ViewHelper font = fontTree.OpenActivity.DetachAction;
			int index = 0;
			// Value 4 is the Symbolic bit of the PDF font flags.
			bool symbolic = (fontTree.TestXmlFile & 4) == 4;


			OtfEncodingRecordTable cmapTable = null;
			// The first subtable is the default when no record below matches.
			if (font.ConnectStub != null && font.ConnectStub.Length != 0)
			{
				cmapTable = font.ConnectStub[0];
			}

			IconProvider fontKind = font.CopyDisk;
			int code;
			ushort[] glyphs;
			string[] glyphNames;
			PdfCosName encodingName;
			string subtype;
			if (font.ConnectStub != null)
			{
				// Later matches overwrite earlier ones, so the last qualifying record in table
				// order wins rather than the best one. Platform 3 with encoding 0 is accepted only
				// for symbolic fonts.
				for (index = 0; index < font.ConnectStub.Length; index++)
				{
					OtfEncodingRecordTable record = font.ConnectStub[index];
					if (fontKind == IconProvider.handlerEnabled)
					{
						if (record.PlatformID == 7)
						{
							cmapTable = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cmapTable = record;
						}
					}
					else if (fontKind == IconProvider.propStoreAvailable)
					{
						if (record.PlatformID == 1 && record.EncodingID == 0)
						{
							cmapTable = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cmapTable = record;
						}
						else if (symbolic && record.PlatformID == 3 && record.EncodingID == 0)
						{
							cmapTable = record;
						}
					}
				}
			}
			

			if (cmapTable != null)
			{
				// With no subtables, any RegisterCommand already on the font is left unchanged.
				font.RegisterCommand = cmapTable;
			}

			code = 0;
			// Both tables start empty, all glyph ids 0 and all names null, so codes not covered
			// later stay unmapped.
			glyphs = new ushort[256];
			glyphNames = new string[256];
			encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encodingName != null)
			{
				glyphNames = MenuManager.RegisterForm(encodingName.Value);
			}
			else if (fontDictionary[PdfNames.Encoding] is PdfCosDictionary encodingDictionary)
			{
				if (encodingDictionary[PdfNames.BaseEncoding] is PdfCosName baseEncoding)
				{
					glyphNames = MenuManager.RegisterForm(baseEncoding.Value);
				}
				else if (!fontTree.DisconnectTemplate && !symbolic)
				{
					glyphNames = MenuManager.RegisterForm("WinAnsiEncoding");
				}

				// A number sets the current code and each following name takes that code and
				// advances it. For [32 /space /exclam 65 /A], 32 gets "space", 33 gets "exclam"
				// and 65 gets "A". Substring(1) drops the leading slash of the name value. Names
				// of length 1 or codes out of range are skipped without advancing.
				if (encodingDictionary[PdfNames.Differences] is PdfCosArray differences)
				{
					for (index = 0; index < differences.Length; index++)
					{
						if (differences[index] is PdfCosNumber startCode)
						{
							code = (int)startCode.Value;
						}

						if (differences[index] is PdfCosName glyphName && code >= 0 && code < glyphNames.Length && glyphName.Value.Length > 1)
						{
							glyphNames[code] = glyphName.Value.Substring(1);
							code++;
						}
					}
				}
			}
			else if (fontTree.DisconnectTemplate && fontTree.OpenActivity.DetachAction.CopyDisk == IconProvider.handlerEnabled)
			{
				glyphNames = (fontTree.OpenActivity.DetachAction as SolutionScope).SaveMenuItem;
			}
			else if (!fontTree.DisconnectTemplate && !symbolic)
			{
				glyphNames = MenuManager.RegisterForm("WinAnsiEncoding");
			}
			else if (fontTree.OpenActivity.DetachAction.ReplaceIcon == "zapfdingbats")
			{
				glyphNames = MenuManager.RegisterForm("ZapfDingbatsEncoding");
			}
			else if (fontTree.OpenActivity.DetachAction.ReplaceIcon == "symbol")
			{
				glyphNames = MenuManager.RegisterForm("Symbol");
			}

			// Names are stored on the font before the lookups below; the first pass then takes
			// each code straight through the chosen cmap as a baseline.
			font.SaveMenuItem = glyphNames;
			for (index = 0; index < 256; index++)
			{
				glyphs[index] = (ushort)font.RemoveCondition(index);
			}

			// The kind is recomputed from the dictionary's /Subtype and overrides the font's own
			// CopyDisk. For other subtypes the CopyDisk value is kept.
			subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			switch (subtype)
			{
				case "Type1":
				case "MMType1":
					fontKind = IconProvider.handlerEnabled;
					if (font is ConfigStream)
					{
						fontKind = (font as ConfigStream).ListProcess;
					}

					if (font is ClientInfo)
					{
						fontKind = IconProvider.propStoreAvailable;
					}
					break;
				case "TrueType":
					if (font is TemplateManager || font is PathProvider)
					{
						fontKind = IconProvider.handlerEnabled;
					}
					else if (font is ConfigStream)
					{
						fontKind = (font as ConfigStream).ListProcess;
					}
					else
					{
						fontKind = IconProvider.propStoreAvailable;
					}
					break;
				case "CIDFontType0":
					fontKind = IconProvider.handlerEnabled;
					break;
				case "CIDFontType2":
					fontKind = IconProvider.propStoreAvailable;
					break;
			}

			// For this kind, every code that has a name is looked up by name, replacing the cmap
			// baseline.
			if (fontKind == IconProvider.handlerEnabled)
			{
				for (index = 0; index < 256; index++)
				{
					if (glyphNames[index] != null)
					{
						glyphs[index] = (ushort)font.ExtractBuilder(glyphNames[index]);
					}
				}
			}
			else if (fontKind == IconProvider.propStoreAvailable)
			{
				// With a platform 3 cmap on a non-symbolic font, names go through the Adobe Glyph
				// List to a Unicode value that is then looked up in the cmap; "A" gives 65, for
				// example. Names the list does not know give glyph 0.
				if (!symbolic && font.RegisterCommand != null && font.RegisterCommand.PlatformID == 3)
				{
					for (index = 0; index < 256; index++)
					{
						if (glyphNames[index] != null)
						{
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[index]);
							if (unicode == 0)
							{
								glyphs[index] = 0;
							}
							else
							{
								glyphs[index] = (ushort)font.RemoveCondition(unicode);
							}
						}
					}
				}
				else if (!symbolic && font.RegisterCommand != null && font.RegisterCommand.PlatformID == 1)
				{
					for (index = 0; index < 256; index++)
					{
						if (glyphNames[index] != null)
						{
							code = Array.IndexOf(MenuManager.logDisposed, glyphNames[index]);
							if (code <= 0)
							{
								glyphs[index] = (ushort)font.ExtractBuilder(glyphNames[index]);
							}
							else
							{
								glyphs[index] = (ushort)font.RemoveCondition(code);
							}
						}
					}
				}
				else if (font.RegisterCommand == null || font.RegisterCommand.Encoding != PdfFontEncoding.Builtin)
				{
					for (index = 0; index < 256; index++)
					{
						if (glyphNames[index] != null)
						{
							glyphs[index] = (ushort)font.ExtractBuilder(glyphNames[index]);
							if (glyphs[index] == 0)
							{
								glyphs[index] = (ushort)font.RemoveCondition(index);
							}
						}
					}
				}
			}
			// Codes that map to a glyph but have no name take the font's stored name when one
			// exists, otherwise the name at that code in MenuManager.rootSession.
			for (index = 0; index < 256; index++)
			{
				if (glyphs[index] != 0 && glyphNames[index] == null)
				{
					if (font.SaveMenuItem != null && font.SaveMenuItem[index] != null)
					{
						glyphNames[index] = font.SaveMenuItem[index];
					}
					else
					{
						glyphNames[index] = MenuManager.rootSession[index];
					}
				}
			}
			font.SaveMenuItem = glyphNames;
			fontTree.ResolveDrive = glyphs;
			// Simple fonts get a one-byte horizontal code reader; a named encoding is recorded on
			// it.
			fontTree.ProcessVector = ContextInfo.CloseProject(true, 1);
			if (encodingName != null)
			{
				fontTree.ProcessVector.FindMenuItem = encodingName.Value;
			}
		}
		private static void LoadWidths(ActivatorTree fontTree, PdfCosDictionary fontDictionary)
		{
			LoadWidths(fontTree, fontDictionary, 1.0);
		}
		private static void LoadWidths(ActivatorTree fontTree, PdfCosDictionary fontDictionary, double scale)
		{
			// The third slot of ShowPackage holds the default width, here MissingWidth truncated
			// to ushort.
			fontTree.ShowPackage[2] = (ushort)fontTree.CloseDevice;
			if (fontDictionary[PdfNames.Widths] is PdfCosArray widths)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
				// An invalid FirstChar/LastChar pair collapses to the single code 0.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = (lastChar = 0);
				}

				int width = 0;
				// Each code becomes a triple (first, last, width) covering one code. With
				// FirstChar 32, LastChar 34 and Widths [250 333 500], this gives [32,32,250,
				// 33,33,333, 34,34,500]. When Widths is shorter than the range, the trailing
				// triples stay zero.
				fontTree.EnableQueue = new int[3 * (lastChar - firstChar + 1)];
				int count = lastChar - firstChar + 1;
				if (count > widths.Length)
				{
					count = widths.Length;
				}

				for (int i = 0; i < count; i++)
				{
					// scale converts glyph-space widths; a FontMatrix with M11 = 0.001 gives scale
					// 1.0.
					width = (int)(widths.GetElementAsNumber(i) * scale);
					fontTree.EnableQueue[3 * i] = i + firstChar;
					fontTree.EnableQueue[3 * i + 1] = i + firstChar;
					fontTree.EnableQueue[3 * i + 2] = width;
				}
			}
			else
			{
				// With no Widths, the default becomes 1000 and the widths come from
				// TemplateManager by base font name (falling back to "arial") and by the glyph
				// names BuildGlyphMap stored.
				fontTree.ShowPackage = new int[3]
				{
					0,
					65535,
					1000
				};
				string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFont == "")
				{
					baseFont = "arial";
				}

				fontTree.EnableQueue = TemplateManager.UpdateClient(baseFont, fontTree.OpenActivity.DetachAction.SaveMenuItem);
			}
		}
		/// <summary>
		/// Builds the tree for a descendant CID font. The Type0 encoding picks the code reader,
		/// CIDSystemInfo picks a CID-to-Unicode CMap for fonts that are not embedded, CIDToGIDMap
		/// fills ResolveDrive, and W/W2 become sorted width ranges. Returns null when there is no
		/// descriptor or no font program.
		/// </summary>
		private static ActivatorTree CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			ActivatorTree fontTree = new ActivatorTree();
			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
			{
				return null;
			}

			string cidSystem = "";
			if (cidFont[PdfNames.CIDSystemInfo] is PdfCosDictionary cidSystemInfo)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Forms keys such as "Adobe-Japan1" that are compared below.
				cidSystem = registry + "-" + ordering;
			}

			if (encoding is PdfCosName encodingName)
			{
				if (encodingName.Value == "Identity-H")
				{
					// The Identity CMaps become two-byte code readers, horizontal for -H and
					// vertical for -V; other names go to ContextInfo.CloseDevice.
					fontTree.ProcessVector = ContextInfo.CloseProject(true, 2);
				}
				else if (encodingName.Value == "Identity-V")
				{
					fontTree.ProcessVector = ContextInfo.CloseProject(false, 2);
				}
				else
				{
					fontTree.ProcessVector = ContextInfo.CloseDevice(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream encodingStream)
			{
				// Two embedded CMap names are replaced with predefined readers; any other embedded
				// CMap is parsed from the stream.
				if (encodingStream[PdfNames.CMapName] is PdfCosName cmapName)
				{
					if (cmapName.Value == "UniJIS-UCS2-HW-V")
					{
						fontTree.ProcessVector = ContextInfo.CloseDevice("JIS-V");
					}
					else if (cmapName.Value == "UniJIS-UCS2-H")
					{
						fontTree.ProcessVector = ContextInfo.CloseProject(true, 2);
					}
				}
				if (fontTree.ProcessVector == null)
				{
					fontTree.ProcessVector = ContextInfo.ReduceSelection(encodingStream);
				}
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");
			// The CID flag suppresses the "arial" fallback, so a font without a program ends at
			// the null check below.
			LoadFontDescriptor(fontTree, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);
			ViewHelper font = fontTree.OpenActivity.DetachAction;
			if (font == null)
			{
				return null;
			}

			IconProvider fontKind = font.CopyDisk;
			// The map holds big-endian pairs, one per CID: bytes 0x01 0x2C at position i map CID i
			// to glyph 300. An odd trailing byte is ignored.
			if (cidFont[PdfNames.CIDToGIDMap] is PdfCosStream cidToGidMap)
			{
				PdfStream mapStream = cidToGidMap.DecodedStream;
				fontTree.ResolveDrive = new ushort[mapStream.Length / 2];
				for (int i = 0; i < fontTree.ResolveDrive.Length; i++)
				{
					fontTree.ResolveDrive[i] = (ushort)((mapStream.ReadByte() << 8) + mapStream.ReadByte());
				}
			}
			else if (!fontTree.DisconnectTemplate)
			{
				font.OrderMethod();
				if (cidSystem == "Adobe-Japan1")
				{
					fontTree.ExitTreeNode = ContextInfo.CloseDevice("JIS-UCS2");
				}
				else if (cidSystem == "Adobe-CNS1")
				{
					fontTree.ExitTreeNode = ContextInfo.CloseDevice("B5-UCS2");
				}
				else if (cidSystem == "Adobe-GB1")
				{
					fontTree.ExitTreeNode = ContextInfo.CloseDevice("GBK2K-UCS2");
				}
				else if (cidSystem == "Adobe-Korea1")
				{
					fontTree.ExitTreeNode = ContextInfo.CloseDevice("KSCms-UHC-UCS2");
				}
				else if (cidSystem == "Adobe-Identity")
				{
					fontTree.ExitTreeNode = ContextInfo.CloseDevice("UniGB-UCS2-H");
				}
			}

			fontTree.AttachServer = fontTree.ProcessVector.DetachAction;
			// For these kinds, ResolveDrive is rebuilt from the same map stream with
			// PdfNumberReader.
			if (fontKind == IconProvider.propStoreAvailable || fontKind == IconProvider.logDisposed)
			{
				PdfCosStream glyphMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (glyphMap != null)
				{
					byte[] buffer = new byte[64];
					PdfStream glyphStream = glyphMap.DecodedStream;
					fontTree.ResolveDrive = new ushort[glyphStream.Length / 2];
					for (int i = 0; i < fontTree.ResolveDrive.Length; i++)
					{
						fontTree.ResolveDrive[i] = PdfNumberReader.ReadUShort(glyphStream, buffer);
					}
				}
			}

			// DW defaults to 1000. The triple [0, 65535, DW] covers every CID that W does not
			// list.
			ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
			fontTree.ShowPackage = new int[3]
			{
				0,
				65535,
				defaultWidth
			};
			// W comes in two forms: "c [w1 w2 ...]" gives one triple per consecutive CID, and
			// "cfirst clast w" gives one range triple. Each group is inserted before the trailing
			// triples whose first CID is larger, so the ranges stay sorted by start. For [1 [500
			// 600] 10 20 700], this gives [1,1,500, 2,2,600, 10,20,700].
			if (cidFont[PdfNames.W] is PdfCosArray widths)
			{
				int firstCid = 0;
				int lastCid = 0;
				int width = 0;
				int widthIndex = 0;
				int widthCount = 0;
				PdfCosArray widthList = null;
				List<int> ranges = new List<int>();
				int insertAt = 0;
				int length = widths.Length;
				int index = 0;
				while (index + 1 < length)
				{
					firstCid = (ushort)widths.GetElementAsNumber(index);
					widthList = widths[index + 1] as PdfCosArray;
					insertAt = ranges.Count;
					for (int i = ranges.Count - 3; i >= 0; i -= 3)
					{
						if (firstCid >= ranges[i])
						{
							break;
						}

						insertAt = i;
					}
					if (widthList != null)
					{
						widthCount = widthList.Length;
						for (widthIndex = 0; widthIndex < widthCount; widthIndex++)
						{
							width = (int)widthList.GetElementAsNumber(widthIndex);
							ranges.Insert(insertAt++, (ushort)(firstCid + widthIndex));
							ranges.Insert(insertAt++, (ushort)(firstCid + widthIndex));
							ranges.Insert(insertAt++, width);
						}

						index += 2;
					}
					else
					{
						// A range form missing its width ends parsing, keeping the groups read so
						// far.
						if (index + 2 >= length)
						{
							break;
						}

						lastCid = (int)widths.GetElementAsNumber(index + 1);
						width = (int)widths.GetElementAsNumber(index + 2);
						ranges.Insert(insertAt++, firstCid);
						ranges.Insert(insertAt++, lastCid);
						ranges.Insert(insertAt++, width);
						index += 3;
					}
				}

				// When the first range does not start at 0, a zero triple (CID 0, width 0) is put
				// in front; the example above becomes [0,0,0, 1,1,500, ...].
				if (ranges.Count > 0 && ranges[0] != 0)
				{
					ranges.InsertRange(0, new int[3]);
				}

				fontTree.EnableQueue = ranges.ToArray();
			}

			// W2 follows the same layout with five-value entries (first, last, vertical width,
			// origin x, origin y). In the array form, values come in groups of three and a
			// leftover partial group is ignored.
			if (cidFont[PdfNames.W2] is PdfCosArray verticalWidths)
			{
				int firstCid = 0;
				int lastCid = 0;
				int verticalWidth = 0;
				int originX = 0;
				int metricIndex = 0;
				int metricCount = 0;
				int originY = 0;
				PdfCosArray metricList = null;
				List<int> ranges = new List<int>();
				int insertAt = 0;
				int length = verticalWidths.Length;
				int index = 0;
				while (index + 1 < length)
				{
					firstCid = (ushort)verticalWidths.GetElementAsNumber(index);
					metricList = verticalWidths[index + 1] as PdfCosArray;
					insertAt = ranges.Count;
					for (int i = ranges.Count - 5; i >= 0; i -= 5)
					{
						if (firstCid >= ranges[i])
						{
							break;
						}

						insertAt = i;
					}
					if (metricList != null)
					{
						metricCount = metricList.Length / 3;
						for (metricIndex = 0; metricIndex < metricCount; metricIndex++)
						{
							verticalWidth = (int)metricList.GetElementAsNumber(3 * metricIndex);
							originX = (int)metricList.GetElementAsNumber(3 * metricIndex + 1);
							originY = (int)metricList.GetElementAsNumber(3 * metricIndex + 2);
							ranges.Insert(insertAt++, (ushort)(firstCid + metricIndex));
							ranges.Insert(insertAt++, (ushort)(firstCid + metricIndex));
							ranges.Insert(insertAt++, verticalWidth);
							ranges.Insert(insertAt++, originX);
							ranges.Insert(insertAt++, originY);
						}

						index += 2;
					}
					else
					{
						// A range form needs four more values after the first CID; otherwise
						// parsing stops.
						if (index + 4 >= length)
						{
							break;
						}

						lastCid = (int)verticalWidths.GetElementAsNumber(index + 1);
						verticalWidth = (int)verticalWidths.GetElementAsNumber(index + 2);
						originX = (int)verticalWidths.GetElementAsNumber(index + 3);
						originY = (int)verticalWidths.GetElementAsNumber(index + 4);
						ranges.Insert(insertAt++, firstCid);
						ranges.Insert(insertAt++, lastCid);
						ranges.Insert(insertAt++, verticalWidth);
						ranges.Insert(insertAt++, originX);
						ranges.Insert(insertAt++, originY);
						index += 5;
					}
				}

				// Same leading pad as for W, here five zeros.
				if (ranges.Count > 0 && ranges[0] != 0)
				{
					ranges.InsertRange(0, new int[5]);
				}

				fontTree.ExitDomain = ranges.ToArray();
			}

			return fontTree;
		}
		/// <summary>
		/// Builds a font whose glyphs are drawn from CharProcs. The font object is created with no
		/// stream, and FontMatrix and FontBBox are applied only when they have 6 and 4 entries.
		/// With no descriptor, TestXmlFile stays 0, so BuildGlyphMap treats the font as
		/// non-symbolic.
		/// </summary>
		internal static ActivatorTree DisconnectConnection(PdfCosDictionary fontDictionary)
		{
			ActivatorTree fontTree = new ActivatorTree
			{
				OpenActivity = StreamAttribute.RegisterXmlFile(null, "symbol", "", 0, false, false, false)
			};
			SolutionContext font = fontTree.OpenActivity.DetachAction as SolutionContext;
			if (fontDictionary[PdfNames.FontMatrix] is PdfCosArray fontMatrix)
			{
				if (fontMatrix.Length == 6)
				{
					double[] values = FileTree.CloneLine(fontMatrix);
					font.CleanTreeNode = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}
			if (fontDictionary[PdfNames.FontBBox] is PdfCosArray fontBox)
			{
				if (fontBox.Length == 4)
				{
					font.DeployCommand = FileTree.CloneLine(fontBox);
				}
			}
			// The bounding box is replaced by its image under the font matrix.
			font.DeployCommand = font.CleanTreeNode.TransformRectangle(font.DeployCommand[0], font.DeployCommand[1], font.DeployCommand[2], font.DeployCommand[3]);
			BuildGlyphMap(fontTree, fontDictionary);
			// Widths are scaled by 1000 × M11. With a glyph space of 100 units (M11 = 0.01), a
			// width of 50 becomes 500.
			LoadWidths(fontTree, fontDictionary, 1000.0 * font.CleanTreeNode.M11);
			PdfCosDictionary charProcs = (fontDictionary[PdfNames.CharProcs] as PdfCosDictionary);
			if (charProcs != null)
			{
				font.EditStub(charProcs);
			}
			return fontTree;
		}
	}
}
