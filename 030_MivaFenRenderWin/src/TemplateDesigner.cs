/*
 * Builds PaneEditor font objects from PDF font dictionaries for rendering. InsertMethod handles
 * simple fonts, ConnectActivity handles composite fonts through their first descendant and
 * CreateCidFont, and FindComponent handles fonts defined by FontMatrix and CharProcs. Each path
 * first gets a SortSolution through LoadFontFromDescriptor or LoadSystemFont, which choose among
 * substitution mappings, an embedded font file, and system or named fonts. It then fills
 * code-to-glyph maps and width records on the PaneEditor. A PdfFontSubstitution passed in is
 * shared state: its RegisterClient keeps the first PaneEditor loaded for each mapping key, and
 * later fonts reuse that SortSolution.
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

namespace MivaFen.Render.Win
{
	/// <summary>
	/// All members are static, so data passes between them only through the PaneEditor and
	/// PdfFontSubstitution objects handed in.
	/// </summary>
	internal class TemplateDesigner
	{
		/// <summary>
		/// Loads a simple font, returning null when no font program was found (SelectDisk null);
		/// otherwise builds encoding and widths on the returned PaneEditor.
		/// </summary>
		internal static PaneEditor InsertMethod(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			string baseFont = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");

			// symbolic is true when Encoding is absent or a name rather than a dictionary; it only
			// matters on the no-descriptor path, since LoadFontFromDescriptor takes no symbolic
			// argument.
			bool symbolic = (fontDict[PdfNames.Encoding] as PdfCosDictionary == null);

			var renderer = new PaneEditor();

			PdfCosDictionary fontDesc = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDesc != null)
			{
				LoadFontFromDescriptor(renderer, fontDesc, baseFont, subtype, false, substitution);
			}
			else
			{
				// Without a descriptor the font is looked up by name only; a BaseFont equal to the
				// ConnectActivity(36658) string is forced symbolic even if it has an Encoding
				// dictionary.
				if (baseFont == ProjectEventArgs.ConnectActivity(36658))
				{
					symbolic = true;
				}

				LoadSystemFont(renderer, baseFont, false, symbolic);
			}

			// BuildEncoding dereferences SelectDisk, so this check must stay ahead of it.
			if (renderer.SortSolution.SelectDisk == null)
			{
				return null;
			}

			// BuildEncoding stores the glyph-name array in SelectDisk.UnregisterFunction, which
			// BuildWidths reads when there is no Widths array, so this order must be kept.
			BuildEncoding(renderer, fontDict);
			BuildWidths(renderer, fontDict);

			return renderer;
		}
		/// <summary>
		/// Loads a composite font from the first DescendantFonts entry; further entries are
		/// ignored. Returns null when the array is missing or empty, when its first entry is not a
		/// dictionary, or when the descendant Subtype matches neither accepted string.
		/// </summary>
		internal static PaneEditor ConnectActivity(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			PdfCosArray widths = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
			if (widths == null || widths.Length == 0)
			{
				return null;
			}

			PdfCosDictionary cidFontDict = widths[0] as PdfCosDictionary;
			if (cidFontDict == null)
			{
				return null;
			}

			string subtype = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != ProjectEventArgs.ConnectActivity(41065) &&
				subtype != ProjectEventArgs.ConnectActivity(41092))
			{
				return null;
			}

			// Passed through untyped; CreateCidFont handles a name or a stream and rejects
			// anything else.
			PdfCosObject encMap = fontDict[PdfNames.Encoding];

			PdfCosStream toUnicodeMap = fontDict[PdfNames.ToUnicode] as PdfCosStream;

			//  trying to match broken PDFs
			string fName = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string descName = cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the parent BaseFont into the caller's descendant dictionary, so font lookup
			// and substitution keys in LoadFontFromDescriptor use the parent name, and later
			// readers of cidFontDict see it too.
			if (fName != descName)
			{
				cidFontDict[PdfNames.BaseFont] = new PdfCosName(fName);
			}

			return CreateCidFont(cidFontDict, encMap, toUnicodeMap, substitution);
		}

		/// <summary>
		/// Copies descriptor metrics onto the font, then picks a font program in fixed priority:
		/// the mapping under ConnectActivity(41119), then the one under baseFont plus
		/// ConnectActivity(41172), an embedded font file, the mapping under baseFont, the mapping
		/// under ConnectActivity(41209), then system or named lookup. The first two mappings
		/// therefore override even an embedded font program.
		/// </summary>
		private static void LoadFontFromDescriptor(PaneEditor font, PdfCosDictionary fontDesc, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			// The FontName fallback only feeds the loaders; substitution keys and system lookup
			// use baseFont as given, which may be empty.
			string name = baseFont;
			if (name == "")
			{
				name = fontDesc.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// Missing entries default to 0; BuildEncoding tests the value-4 bit of EditDatabase as
			// the symbolic flag.
			font.EditDatabase = (int)fontDesc.GetKeyValueAsNumber(PdfNames.Flags, 0);
			font.DisposeSymbol = fontDesc.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			font.UpdateTemplate = fontDesc.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			font.FindSolution = fontDesc.GetKeyValueAsNumber(PdfNames.Descent, 0);
			font.RemoveAssistant = fontDesc.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			font.RegisterGroup = fontDesc.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			font.PrintToolbar = fontDesc.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream stream = fontDesc[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream stream2 = fontDesc[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream stream3 = fontDesc[PdfNames.FontFile3] as PdfCosStream;
			// When several font file entries exist, FontFile wins over FontFile2, and FontFile2
			// wins over FontFile3.
			PdfCosStream fontFileStream = stream ?? stream2 ?? stream3;
			// Set from whether a font file exists before any loading; each branch below may
			// overwrite it.
			font.AttachStream = (fontFileStream != null);

			if (substitution != null && substitution.Mappings.ContainsKey(ProjectEventArgs.ConnectActivity(41119)))
			{
				// The first font loaded for a key is kept in RegisterClient, and every later font
				// with that key shares its SortSolution. AttachStream is then cleared, so
				// BuildEncoding treats the result as not embedded.
				if (!substitution.RegisterClient.ContainsKey(ProjectEventArgs.ConnectActivity(41119)))
				{
					bool success = LoadEmbeddedFont(font, name, subtype, substitution.Mappings[ProjectEventArgs.ConnectActivity(41119)], false, isCidFont);
					substitution.RegisterClient[ProjectEventArgs.ConnectActivity(41119)] = font;
				}

				font.SortSolution = substitution.RegisterClient[ProjectEventArgs.ConnectActivity(41119)].SortSolution;
				font.AttachStream = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + ProjectEventArgs.ConnectActivity(41172)))
			{
				if (!substitution.RegisterClient.ContainsKey(baseFont + ProjectEventArgs.ConnectActivity(41172)))
				{
					bool success = LoadEmbeddedFont(font, name, subtype, substitution.Mappings[baseFont + ProjectEventArgs.ConnectActivity(41172)], false, isCidFont);
					substitution.RegisterClient[baseFont + ProjectEventArgs.ConnectActivity(41172)] = font;
				}

				font.SortSolution = substitution.RegisterClient[baseFont + ProjectEventArgs.ConnectActivity(41172)].SortSolution;
				font.AttachStream = false;
			}
			else if (fontFileStream != null)
			{
				// Only this branch loads with embedded set to true, so AttachStream stays true and
				// BuildEncoding treats the font as embedded.
				bool success = LoadEmbeddedFont(font, name, subtype, fontFileStream, isCidFont);
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.RegisterClient.ContainsKey(baseFont))
				{
					bool success = LoadEmbeddedFont(font, name, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.RegisterClient[baseFont] = font;
				}

				font.SortSolution = substitution.RegisterClient[baseFont].SortSolution;
				font.AttachStream = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(ProjectEventArgs.ConnectActivity(41209)))
			{
				if (!substitution.RegisterClient.ContainsKey(ProjectEventArgs.ConnectActivity(41209)))
				{
					bool success = LoadEmbeddedFont(font, name, subtype, substitution.Mappings[ProjectEventArgs.ConnectActivity(41209)], false, isCidFont);
					substitution.RegisterClient[ProjectEventArgs.ConnectActivity(41209)] = font;
				}

				font.SortSolution = substitution.RegisterClient[ProjectEventArgs.ConnectActivity(41209)].SortSolution;
				font.AttachStream = false;
			}
			else if (!isCidFont && ActionService.LoadPartition(name))
			{
				if (subtype != ProjectEventArgs.ConnectActivity(28631))
				{
					LoadSystemFont(font, baseFont, true, false);
				}
				else
				{
					LoadNamedFont(font, baseFont, subtype, true, isCidFont);
				}
			}
			else
			{
				LoadNamedFont(font, baseFont, subtype, true, isCidFont);
			}

			// If nothing above produced a SelectDisk, a simple font retries once with the system
			// font named by ConnectActivity(41226). A CID font gets no retry, and CreateCidFont
			// then returns null.
			if ((font.SortSolution == null) || (font.SortSolution.SelectDisk == null))
			{
				if (!isCidFont)
				{
					LoadSystemFont(font, ProjectEventArgs.ConnectActivity(41226), false, false);
				}
			}

		}
		/// <summary>
		/// Looks the font up by name with no data stream. When it is found, EditDatabase is
		/// replaced by SelectDisk.EnableBookmark, discarding the descriptor Flags and changing
		/// BuildEncoding's symbolic test.
		/// </summary>
		private static void LoadSystemFont(PaneEditor font, string fontName, bool preferOtf, bool symbolic)
		{
			font.AttachStream = false;
			font.SortSolution = PathToken.ConnectMemory(null, "", fontName, 0, true, false, symbolic);
			if (font.SortSolution.SelectDisk != null)
			{
				font.EditDatabase = font.SortSolution.SelectDisk.EnableBookmark;
			}
		}
		/// <summary>
		/// Unlike LoadSystemFont, passes subtype and isCidFont, never asks for symbolic, and keeps
		/// EditDatabase from the descriptor.
		/// </summary>
		private static void LoadNamedFont(PaneEditor font, string fontName, string subtype, bool allowSubstitution, bool isCidFont)
		{
			font.AttachStream = false;
			font.SortSolution = PathToken.ConnectMemory(null, subtype, fontName, 0, true, isCidFont, false);
		}
		/// <summary>
		/// A Subtype entry on the font file stream overrides the subtype passed in; the decoded
		/// stream is then parsed with embedded set to true.
		/// </summary>
		private static bool LoadEmbeddedFont(PaneEditor font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);

			PdfStream stream = fontFile.DecodedStream;
			return LoadEmbeddedFont(font, fontName, subtype, stream, true, isCidFont);
		}
		/// <summary>
		/// Parses fontData into SortSolution, then restores the stream to the position the caller
		/// passed it in. AttachStream takes the embedded argument, so substitution data loaded with
		/// false counts as not embedded.
		/// </summary>
		private static bool LoadEmbeddedFont(PaneEditor font, string fontName, string subtype, Stream fontData, bool embedded, bool isCidFont)
		{
			long oldPos = fontData.Position;

			font.AttachStream = embedded;
			font.SortSolution = PathToken.ConnectMemory(fontData, subtype, fontName, 0, true, isCidFont, false);
			fontData.Position = oldPos;

			return (font.SortSolution != null);
		}
		/// <summary>
		/// Fills font.EnableTemplate with a glyph index for each of the 256 single-byte codes, and
		/// SelectDisk.UnregisterFunction with a glyph name per code, in the numbered steps below.
		/// </summary>
		private static void BuildEncoding(PaneEditor font, PdfCosDictionary fontDict)
		{

			TreeNodeContext fh = font.SortSolution.SelectDisk;

			int i = 0;
			// Flags 32 gives false; Flags 4 or 36 gives true.
			bool symbolic = ((font.EditDatabase & 4) == 4);

			// (1) Search preferred encoding
			OtfEncodingRecordTable e = null;

			// Defaults to the first encoding record; the loop below may replace it.
			if (fh.UnregisterOutline != null && fh.UnregisterOutline.Length != 0)
			{
				e = fh.UnregisterOutline[0];
			}

			VectorStack z = fh.ConnectPane;

			if (fh.UnregisterOutline != null)
			{
				// Records are scanned in table order, and the last qualifying one wins. For
				// lastPath, platform 7 or platform 3 encoding 1 qualifies; for lastFont, platform
				// 1 encoding 0, platform 3 encoding 1, or platform 3 encoding 0 when symbolic.
				for (i = 0; i < fh.UnregisterOutline.Length; ++i)
				{
					OtfEncodingRecordTable ce2 = fh.UnregisterOutline[i];

					if (z == VectorStack.lastPath)
					{
						if (ce2.PlatformID == 7)
						{
							e = ce2;
						}
						else if (ce2.PlatformID == 3)
						{
							if (ce2.EncodingID == 1) // windows unicode
							{
								e = ce2;
							}
						}
					}
					else if (z == VectorStack.lastFont)
					{
						if (ce2.PlatformID == 1)
						{
							if (ce2.EncodingID == 0) // macintosh roman
							{
								e = ce2;
								// Skips the Windows checks for this record only; a later
								// qualifying record can still replace it.
								continue;
							}
						}

						if (ce2.PlatformID == 3 && ce2.EncodingID == 1) // windows unicode
						{
							e = ce2;
						}
						else if (symbolic)
						{
							if (ce2.PlatformID == 3)
							{
								if (ce2.EncodingID == 0) // windows symbol
								{
									e = ce2;
								}
							}
						}
					}
				}
			}

			// With no records, ToggleXmlFile keeps whatever it held before.
			if (e != null)
			{
				fh.ToggleXmlFile = e;
			}

			// (2) Get encoding map

			int glyphCode = 0;

			// Starts as 256 zero glyphs and null names; codes not assigned below keep a null name.
			ushort[] gid = new ushort[256];

			string[] names = new string[256];

			PdfCosName encPdf = fontDict[PdfNames.Encoding] as PdfCosName;
			if (encPdf != null)
			{
				// A named Encoding replaces the whole table with the one FindTemplate returns for
				// that name.
				names = ConditionEventArgs.FindTemplate(encPdf.Value);
			}
			else
			{
				PdfCosDictionary encPdfDict = fontDict[PdfNames.Encoding] as PdfCosDictionary;
				if (encPdfDict != null)
				{
					PdfCosName base_enc = encPdfDict[PdfNames.BaseEncoding] as PdfCosName;
					if (base_enc != null)
					{
						names = ConditionEventArgs.FindTemplate(base_enc.Value);
					}
					else if (!font.AttachStream && !symbolic)
					{
						// Without BaseEncoding, a non-embedded, non-symbolic font starts from the
						// ConnectActivity(36551) table; otherwise it starts all null and only
						// Differences fills codes.
						names = ConditionEventArgs.FindTemplate(ProjectEventArgs.ConnectActivity(36551));
					}

					// apply difference;
					// 'Differences' array contains numbers (start code) followed by
					//  sequences of glyph names
					PdfCosArray diff_vec = encPdfDict[PdfNames.Differences] as PdfCosArray;
					if (diff_vec != null)
					{

						// Numbers set the current code, and each following name is stored there as
						// the code advances: [32 /space /exclam 65 /A] fills codes 32, 33 and 65.
						// Codes outside names are dropped, and names of length one or less are
						// skipped without advancing.
						for (i = 0; i < diff_vec.Length; ++i)
						{
							PdfCosNumber obj = diff_vec[i] as PdfCosNumber;
							if (obj != null)
							{
								glyphCode = (int)obj.Value;
							}

							PdfCosName obj2 = diff_vec[i] as PdfCosName;
							if (obj2 != null && glyphCode >= 0 && glyphCode < names.Length)
							{
								if (obj2.Value.Length > 1)	// PDF name reference may start with '/'
								{
									names[glyphCode++] = obj2.Value.Substring(1);
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded lastPath font uses the names from its
					// own data. A non-embedded, non-symbolic font uses the ConnectActivity(36551)
					// table. Otherwise SplitControl picks one of two fixed tables, and if neither
					// matches the names stay null.
					if (font.AttachStream && font.SortSolution.SelectDisk.ConnectPane == VectorStack.lastPath)
					{
						names = (font.SortSolution.SelectDisk as ContextResolver).UnregisterFunction;
					}
					else if (!font.AttachStream && !symbolic)
					{
						names = ConditionEventArgs.FindTemplate(ProjectEventArgs.ConnectActivity(36551));
					}
					else if (font.SortSolution.SelectDisk.SplitControl == ProjectEventArgs.ConnectActivity(41249))
					{
						names = ConditionEventArgs.FindTemplate(ProjectEventArgs.ConnectActivity(28696));
					}
					else if (font.SortSolution.SelectDisk.SplitControl == ProjectEventArgs.ConnectActivity(41262))
					{
						names = ConditionEventArgs.FindTemplate(ProjectEventArgs.ConnectActivity(36658));
					}
				}
			}

			// Stored now so the naming loop after step (3-1) can read it; reassigned after that
			// loop.
			fh.UnregisterFunction = names;

			// (3-1) character code ==> glyph index
			for (i = 0; i < 256; ++i)
			{
				gid[i] = (ushort)fh.ViewGroup(i);
			}

			// The dictionary Subtype and the concrete type of fh override z from step (1); for any
			// other subtype, z stays fh.ConnectPane.
			string typeName = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");

			if (typeName == ProjectEventArgs.ConnectActivity(28601) ||
				typeName == ProjectEventArgs.ConnectActivity(28614))
			{
				if (typeName == ProjectEventArgs.ConnectActivity(28614))
				{
					z = VectorStack.lastPath;
					if (fh is ConditionContext)
					{
						z = ((fh as ConditionContext).DisableToolbar);
					}

					if (fh is DriveManager)
					{
						z = VectorStack.lastFont;
					}
				}
				else if (typeName == ProjectEventArgs.ConnectActivity(28601))
				{
					z = VectorStack.lastPath;
					if (fh is ConditionContext)
					{
						z = (fh as ConditionContext).DisableToolbar;
					}

					if (fh is DriveManager)
					{
						z = VectorStack.lastFont;
					}
				}
			}
			else if (typeName == ProjectEventArgs.ConnectActivity(28631))
			{
				if (fh is ActionService || fh is ActivatorType)
				{
					z = VectorStack.lastPath;
				}
				else if (fh is ConditionContext)
				{
					z = (fh as ConditionContext).DisableToolbar;
				}
				else
				{
					z = VectorStack.lastFont;
				}
			}
			else if (typeName == ProjectEventArgs.ConnectActivity(41065))
			{
				z = VectorStack.lastPath;
			}
			else if (typeName == ProjectEventArgs.ConnectActivity(41092))
			{
				z = VectorStack.lastFont;
			}

			// For lastPath, every named code is remapped by glyph name through JoinFile.
			if (z == VectorStack.lastPath)
			{
				for (i = 0; i < 256; ++i)
				{
					if (names[i] != null)
					{
						gid[i] = (ushort)fh.JoinFile(names[i]);
					}
				}
			}
			else if (z == VectorStack.lastFont)
			{
				// With a platform 3 record on a non-symbolic font, a name goes through the Adobe
				// glyph list to a Unicode value, then through ViewGroup. A name the list lacks
				// gives glyph 0.
				if (!symbolic && fh.ToggleXmlFile != null && fh.ToggleXmlFile.PlatformID == 3)
				{
					for (i = 0; i < 256; ++i)
					{
						if (names[i] != null)
						{
							int unicoded = PdfAdobeGlyphList.LookupGlyphCode(names[i]);

							if (unicoded == 0)
							{
								gid[i] = 0;
							}
							else
							{
								gid[i] = (ushort)fh.ViewGroup(unicoded);
							}
						}
					}
				}
				else if (!symbolic && fh.ToggleXmlFile != null && fh.ToggleXmlFile.PlatformID == 1)
				{
					for (i = 0; i < 256; ++i)
					{
						if (names[i] != null)
						{
							glyphCode = Array.IndexOf(ConditionEventArgs.wrapperCount, names[i]);
							if (glyphCode <= 0)
							{
								gid[i] = (ushort)fh.JoinFile(names[i]);
							}
							else
							{
								gid[i] = (ushort)fh.ViewGroup(glyphCode);
							}
						}
					}
				}
				else if (fh.ToggleXmlFile == null || fh.ToggleXmlFile.Encoding != PdfFontEncoding.Symbol)
				{
					for (i = 0; i < 256; ++i)
					{
						if (names[i] != null)
						{
							// Glyph name -> glyph index
							gid[i] = (ushort)fh.JoinFile(names[i]);

							if (gid[i] == 0)
							{
								gid[i] = (ushort)fh.ViewGroup(i);
							}
						}
					}
				}
			}

			// Codes that got a glyph but no name take one from fh.UnregisterFunction, or else from
			// ConditionEventArgs.handlerHandle at the same code.
			for (i = 0; i < 256; ++i)
			{
				if (gid[i] != 0 && names[i] == null)
				{
					if (fh.UnregisterFunction != null)
					{
						if (fh.UnregisterFunction[i] != null)
						{
							names[i] = fh.UnregisterFunction[i];
							continue;
						}
					}

					names[i] = ConditionEventArgs.handlerHandle[i];
				}
			}

			// (3-2) glyph name map
			fh.UnregisterFunction = names;


			// (4) table
			font.EnableTemplate = gid;

			// Every simple font gets ListComponent built from (true, 1); when Encoding was a name,
			// that name is kept as GenerateToolbar.
			font.ListComponent = ConnectionDictionary.EditDatabase(true, 1);
			if (encPdf != null)
			{
				font.ListComponent.GenerateToolbar = encPdf.Value;
			}
		}
		/// <summary>
		/// Simple fonts use widths unscaled.
		/// </summary>
		private static void BuildWidths(PaneEditor font, PdfCosDictionary fontDict)
		{
			BuildWidths(font, fontDict, 1.0);
		}
		/// <summary>
		/// Builds GenerateSelection as [first, last, width] triples, one per code. FirstChar 32,
		/// LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333, 34,34,408].
		/// </summary>
		private static void BuildWidths(PaneEditor font, PdfCosDictionary fontDict, double scale)
		{
			int i;

			// MissingWidth, cast to ushort, goes into LoadOptions[2]; the no-Widths branch
			// replaces LoadOptions entirely.
			font.LoadOptions[2] = (ushort)font.PrintToolbar;

			PdfCosArray widths = fontDict[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				int firstChar = (int)fontDict.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDict.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An out-of-range or reversed FirstChar/LastChar collapses to code 0, leaving room
				// for a single triple.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;

				font.GenerateSelection = new int[3 * (lastChar - firstChar + 1)];
				// A shorter Widths array fills only the leading triples, and the rest stay
				// [0,0,0]; extra entries in a longer array are ignored.
				int widthLength = lastChar - firstChar + 1;
				if (widthLength > widths.Length)
				{
					widthLength = widths.Length;
				}

				for (i = 0; i < widthLength; i++)
				{
					// Fractions are truncated after scaling.
					width = (int)(widths.GetElementAsNumber(i) * scale);
					font.GenerateSelection[3 * i] = i + firstChar;
					font.GenerateSelection[3 * i + 1] = i + firstChar;
					font.GenerateSelection[3 * i + 2] = width;
				}
			}
			else
			{
				// Widths come from ActionService.BuildDevice, using the BaseFont (or the
				// ConnectActivity(28567) name when empty) and the names BuildEncoding stored.
				font.LoadOptions = new int[] { 0, 65535, 1000 };


				string baseFont = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFont == "")
				{
					baseFont = ProjectEventArgs.ConnectActivity(28567);
				}

				font.GenerateSelection = ActionService.BuildDevice(baseFont, font.SortSolution.SelectDisk.UnregisterFunction);
			}
		}
		/// <summary>
		/// Sets the CID encoding (ListComponent), loads a font program, builds the CID-to-glyph
		/// map, then widths from DW and W and records from W2. Returns null when FontDescriptor is
		/// missing, no font program was found, or ListComponent stays null.
		/// </summary>
		private static PaneEditor CreateCidFont(PdfCosDictionary cidFontDict, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			var renderer = new PaneEditor();

			PdfCosDictionary fontDesc = cidFontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDesc == null)
			{
				return null;
			}

			string platform = "";

			PdfCosDictionary cidSystemInfo = cidFontDict[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Registry and Ordering joined by the ConnectActivity(36548) string, or empty
				// without CIDSystemInfo; compared against fixed strings below.
				platform = registry + ProjectEventArgs.ConnectActivity(36548) + ordering;
			}

			// (1) encoding
			PdfCosName cmapname = encoding as PdfCosName;
			if (cmapname != null)
			{
				// Two names use EditDatabase with true or false and 2; any other name is resolved
				// through RegisterGroup.
				if (cmapname.Value == ProjectEventArgs.ConnectActivity(41287))
				{
					renderer.ListComponent = ConnectionDictionary.EditDatabase(true, 2);
				}
				else if (cmapname.Value == ProjectEventArgs.ConnectActivity(41310))
				{
					renderer.ListComponent = ConnectionDictionary.EditDatabase(false, 2);
				}
				else
				{
					renderer.ListComponent = ConnectionDictionary.RegisterGroup(cmapname.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				// An embedded CMap is first matched by its CMapName; if neither name matches,
				// DisposeSymbol parses the stream itself.
				PdfCosName type = ((encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (type != null)
				{
					if (type.Value == ProjectEventArgs.ConnectActivity(41333))
					{
						renderer.ListComponent = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41352));
					}
					else if (type.Value == ProjectEventArgs.ConnectActivity(41373))
					{
						renderer.ListComponent = ConnectionDictionary.EditDatabase(true, 2);
					}
				}

				if (renderer.ListComponent == null)
				{
					renderer.ListComponent = ConnectionDictionary.DisposeSymbol(encoding as PdfCosStream);
				}
			}

			string subtype = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			LoadFontFromDescriptor(renderer, fontDesc, cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);
			TreeNodeContext fh = renderer.SortSolution.SelectDisk;
			if (fh == null)
			{
				return null;
			}

			VectorStack MM = fh.ConnectPane;
			PdfCosStream cidToGidMap = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;
			// Two bytes per CID, high byte first: bytes 00 05 map that CID to glyph 5. An odd
			// trailing byte is ignored.
			if (cidToGidMap != null)
			{
				// (1) map
				PdfStream cidtogido = cidToGidMap.DecodedStream;
				renderer.EnableTemplate = new ushort[cidtogido.Length / 2];
				for (int i = 0; i < renderer.EnableTemplate.Length; ++i)
				{
					renderer.EnableTemplate[i] = (ushort)((cidtogido.ReadByte() << 8) + cidtogido.ReadByte());
				}
			}
			else if (!renderer.AttachStream)
			{
				fh.BatchBuildTemplate();

				if (platform == ProjectEventArgs.ConnectActivity(41394))
				{
					renderer.ReplaceStream = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41509));
				}
				else if (platform == ProjectEventArgs.ConnectActivity(41415))
				{
					renderer.ReplaceStream = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41542));
				}
				else if (platform == ProjectEventArgs.ConnectActivity(41434))
				{
					renderer.ReplaceStream = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41573));
				}
				else if (platform == ProjectEventArgs.ConnectActivity(41459))
				{
					renderer.ReplaceStream = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41610));
				}
				else if (platform == ProjectEventArgs.ConnectActivity(41484))
				{
					renderer.ReplaceStream = ConnectionDictionary.RegisterGroup(ProjectEventArgs.ConnectActivity(41647));
				}
			}

			// ListComponent is null when the Encoding entry is neither a name nor a stream, and
			// such a font is rejected.
			if (renderer.ListComponent == null)
			{
				return null;
			}
			renderer.SortControl = renderer.ListComponent.SelectDisk;

			// For lastFont or wrapperCount, the map is read again with ReadUShort and replaces
			// EnableTemplate; with no map and SortSolution.FindComponent true, loading throws.
			if (MM == VectorStack.lastFont || MM == VectorStack.wrapperCount)
			{
				// (2) get encoding info - map from CID to GID
				PdfCosStream cidToGidMap2 = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMap2 != null)
				{
					byte[] buffer = new byte[64];
					PdfStream cidtogido = cidToGidMap2.DecodedStream;
					renderer.EnableTemplate = new ushort[cidtogido.Length / 2];
					for (int i = 0; i < renderer.EnableTemplate.Length; ++i)
					{
						renderer.EnableTemplate[i] = PdfNumberReader.ReadUShort(cidtogido, buffer);
					}
				}
				else if (renderer.SortSolution.FindComponent)
				{
					throw new NotImplementedException();
				}
			}

			// (3) default width. Default value is 1000 (not 0)
			ushort defaultWidth = (ushort)cidFontDict.GetKeyValueAsNumber(PdfNames.DW, 1000);
			// DW is truncated to ushort and stored in the three-value record shape, spanning 0 to
			// 65535.
			renderer.LoadOptions = new int[] { 0, 65535, defaultWidth };

			PdfCosArray wArray = cidFontDict[PdfNames.W] as PdfCosArray;
			// Both W forms, c [w1 w2 ...] and c_first c_last w, become [first, last, width]
			// triples. [1 [500 600] 10 12 700] gives [1,1,500, 2,2,600, 10,12,700], and since it
			// starts at 1, [0,0,0] is prepended.
			if (wArray != null)
			{
				int CID1, CID2, i, j, wwwidth, length;
				PdfCosArray wwarr = null;
				List<int> vb = new List<int>();
				int offset = 0;

				length = wArray.Length;
				// A lone trailing element is ignored, and a range form missing its width ends
				// parsing.
				for (int W = 0; W + 1 < length;)
				{
					// CID1 is truncated to ushort, so starts above 65535 wrap; CID2 is not
					// truncated.
					CID1 = (ushort)wArray.GetElementAsNumber(W);
					wwarr = wArray[W + 1] as PdfCosArray;

					offset = vb.Count;

					// search a proper array again from the end. 
					for (j = vb.Count - 3; j >= 0; j -= 3)
					{
						// Walks back over triples that start after CID1 so new entries go in front
						// of them. With vb [10,10,500, 20,20,600] and CID1 15, offset stops at 3,
						// placing the new triple between them.
						if (CID1 >= vb[j])
						{
							break;
						}
						offset = j;
					}

					if (wwarr != null)
					{
						int wwarrsize = wwarr.Length;
						for (i = 0; i < wwarrsize; ++i)
						{
							wwwidth = (int)wwarr.GetElementAsNumber(i);
							// Each width gets its own single-code triple at consecutive CIDs.
							vb.Insert(offset++, (int)((ushort)(CID1 + (i))));
							vb.Insert(offset++, (int)((ushort)(CID1 + (i))));
							vb.Insert(offset++, wwwidth);
						}
						W += 2;
					}
					else
					{
						if (W + 2 >= length)
						{
							break;
						}

						CID2 = (int)wArray.GetElementAsNumber(W + 1);
						wwwidth = (int)wArray.GetElementAsNumber(W + 2);

						vb.Insert(offset++, CID1);
						vb.Insert(offset++, CID2);
						vb.Insert(offset++, wwwidth);
						W += 3;
					}
				}

				// Makes a non-empty table always begin with a record starting at 0.
				if (vb.Count > 0 && vb[0] != 0)
				{
					vb.InsertRange(0, new int[3]);
				}

				renderer.GenerateSelection = vb.ToArray();
			}
			// W2 becomes five-value records in DeployEmulator. The array form stores the CID
			// twice, then three numbers per group, ignoring leftovers beyond a multiple of three.
			// The range form copies five numbers. Five zeros are prepended when the first record
			// does not start at 0.
			PdfCosArray w2Array = cidFontDict[PdfNames.W2] as PdfCosArray;
			if (w2Array != null)
			{
				int CID1, CID21, Y, W1vx, W1vy, i, j, length2;
				PdfCosArray ww2arr = null;
				List<int> vb = new List<int>();
				int offset = 0;

				length2 = w2Array.Length;
				for (int W = 0; W + 1 < length2;)
				{
					CID1 = (ushort)w2Array.GetElementAsNumber(W);
					ww2arr = w2Array[W + 1] as PdfCosArray;

					offset = vb.Count;

					// search a proper array again from the end. 
					for (j = vb.Count - 5; j >= 0; j -= 5)
					{
						// Same backward scan as for W, stepping five values per record.
						if (CID1 >= vb[j])
						{
							break;
						}
						offset = j;
					}

					if (ww2arr != null)
					{
						int wwarrc3 = ww2arr.Length / 3;
						for (i = 0; i < wwarrc3; ++i)
						{
							CID21 = (int)ww2arr.GetElementAsNumber(3 * i);
							Y = (int)ww2arr.GetElementAsNumber(3 * i + 1);
							W1vx = (int)ww2arr.GetElementAsNumber(3 * i + 2);
							vb.Insert(offset++, (int)((ushort)(CID1 + (i))));
							vb.Insert(offset++, (int)((ushort)(CID1 + (i))));
							vb.Insert(offset++, CID21);
							vb.Insert(offset++, Y);
							vb.Insert(offset++, W1vx);
						}
						W += 2;
					}
					else
					{
						// A range form with fewer than five elements left ends parsing.
						if (W + 4 >= length2)
						{
							break;
						}

						CID21 = (int)w2Array.GetElementAsNumber(W + 1);
						Y = (int)w2Array.GetElementAsNumber(W + 2);
						W1vx = (int)w2Array.GetElementAsNumber(W + 3);
						W1vy = (int)w2Array.GetElementAsNumber(W + 4);

						vb.Insert(offset++, CID1);
						vb.Insert(offset++, CID21);
						vb.Insert(offset++, Y);
						vb.Insert(offset++, W1vx);
						vb.Insert(offset++, W1vy);
						W += 5;
					}
				}

				if (vb.Count > 0 && vb[0] != 0)
				{
					vb.InsertRange(0, new int[5]);
				}

				renderer.DeployEmulator = vb.ToArray();
			}

			return renderer;
		}

		/// <summary>
		/// Builds a font whose glyphs come from CharProcs: SortSolution is created with no data or
		/// name, and its SelectDisk, used as EditorHelper, holds the matrix and box.
		/// </summary>
		internal static PaneEditor FindComponent(PdfCosDictionary fontDict)
		{
			string baseFont = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			var rendererTTF = new PaneEditor();

			rendererTTF.SortSolution = PathToken.ConnectMemory(null, ProjectEventArgs.ConnectActivity(28650), "", 0, false, false, false);
			var templateHost = rendererTTF.SortSolution.SelectDisk as EditorHelper;

			// Font Matrix
			PdfCosArray fm = fontDict[PdfNames.FontMatrix] as PdfCosArray;
			if (fm != null)
			{
				// Only a six-number FontMatrix is used; otherwise ListServer keeps what
				// ConnectMemory set.
				if (fm.Length == 6)
				{
					var val = ContextStack.ConnectActivity(fm);
					templateHost.ListServer = new PdfMatrix(val[0], val[1], val[2], val[3], val[4], val[5]);
				}
			}

			// BBox
			PdfCosArray fb = fontDict[PdfNames.FontBBox] as PdfCosArray;
			if (fb != null)
			{
				// Only a four-number FontBBox replaces RemoveDisk.
				if (fb.Length == 4)
				{
					templateHost.RemoveDisk = ContextStack.ConnectActivity(fb);
				}
			}
			// Maps the box through the font matrix, so RemoveDisk is in the matrix's output units.
			templateHost.RemoveDisk = templateHost.ListServer.TransformRectangle(
				templateHost.RemoveDisk[0],
				templateHost.RemoveDisk[1],
				templateHost.RemoveDisk[2],
				templateHost.RemoveDisk[3]);

			BuildEncoding(rendererTTF, fontDict);
			// Widths are scaled by M11 × 1000: with M11 0.001 the scale is 1, and with M11 0.0005
			// a width of 600 becomes 300.
			BuildWidths(rendererTTF, fontDict, templateHost.ListServer.M11 * 1000);

			PdfCosDictionary cp = fontDict[PdfNames.CharProcs] as PdfCosDictionary;
			if (cp != null)
			{
				// Glyph procedures are handed over last, after encoding and widths are set.
				templateHost.RemoveBitmap(cp);
			}

			return rendererTTF;
		}
	}
}
