/*
 * Builds DomainToken font objects from PDF font dictionaries, along three entry paths:
 * AttachEditor for simple fonts, JoinLine for composite fonts through their first descendant
 * CIDFont, and ReplaceEmulator for dictionaries that carry FontMatrix, FontBBox and CharProcs.
 * Each path first resolves a font program through PaneLayout.NavigateMemory, either embedded,
 * substituted, standard or fallback. It then builds the code-to-glyph tables (BuildEncoding, or
 * the CMap and CIDToGIDMap handling in CreateCidFont) and then the width tables. Programs picked
 * through a PdfFontSubstitution mapping are cached in its SortTeltanex dictionary, so later fonts
 * with the same mapping key share one loaded DeleteMenu. BuildWidths must run after BuildEncoding,
 * because its fallback reads the glyph-name table that BuildEncoding stores.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Rendering;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts;
using MivaFen.Graphics.Fonts.Open;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Holds only static factory helpers; the public constructor does nothing.
	/// </summary>
	class EmulatorFactory
	{
		public EmulatorFactory()
		{
		}

		/// <summary>
		/// Returns null when no font program with a DetachPane could be resolved, because
		/// BuildEncoding and BuildWidths both dereference DetachPane.
		/// </summary>
		internal static DomainToken AttachEditor(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			string          baseFont    = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string          subtype     = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			// Symbolic here means the Encoding entry is missing or is not a dictionary, so a plain
			// encoding name also counts as symbolic; the value is used only on the standard-font
			// path.
			bool            symbolic    = (fontDict[PdfNames.Encoding] as PdfCosDictionary) == null;

			DomainToken emulator = new DomainToken();

			PdfCosDictionary fdict = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			if(fdict != null)
				LoadDescriptorFont(emulator, fdict, baseFont, subtype, false, substitution);
			else
			{
				// A BaseFont of exactly "Symbol" is forced symbolic even when an Encoding
				// dictionary is present.
				if(baseFont == "Symbol")
				{
					symbolic = true;
				}

				LoadStandardFont(emulator, baseFont, false, symbolic);
			}

			if(emulator.DeleteMenu.DetachPane == null)
				return null;

			// Order matters: BuildWidths falls back to the pane's DeleteConnection, which
			// BuildEncoding assigns.
			BuildEncoding(emulator, fontDict);
			BuildWidths(emulator, fontDict);

			return emulator;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used, and it must be a CIDFontType0 or
		/// CIDFontType2 dictionary; any other shape yields null.
		/// </summary>
		internal static DomainToken JoinLine(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			if((fontDict[PdfNames.DescendantFonts] as PdfCosArray) == null || ((PdfCosArray)fontDict[PdfNames.DescendantFonts]).Length == 0)
				return null;

			PdfCosDictionary dict = ((PdfCosArray)(fontDict[PdfNames.DescendantFonts]))[0] as PdfCosDictionary;
			if(dict == null)
				return null;

			string subtype = dict.GetKeyValueAsString(PdfNames.Subtype, "");
			if(subtype != "CIDFontType0" && subtype != "CIDFontType2")
			{
				return null;
			}

			// The Encoding can be a CMap name or an embedded CMap stream; CreateCidFont handles
			// both forms.
			PdfCosObject encoding = (PdfCosObject)(fontDict[PdfNames.Encoding]);
			PdfCosStream toUnicode = fontDict[PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string descendantFont   = dict.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This rewrites the descendant dictionary in place so that CreateCidFont, which reads
			// BaseFont from the descendant, looks up substitution mappings under the parent's
			// name.
			if(baseFont != descendantFont)
			{
				dict[PdfNames.BaseFont] = new PdfCosName(baseFont);
			}

			return CreateCidFont(dict, encoding, toUnicode, substitution);
		}

		/// <summary>
		/// Font programs are tried in this order: the "AllSubset" mapping, the
		/// "&lt;BaseFont&gt;-subset" mapping, the embedded FontFile stream, a mapping under the
		/// exact BaseFont, the "AllGlyphs" mapping, and then a standard or substitute font. An
		/// embedded program therefore loses to both subset mappings but wins over an exact-name
		/// mapping.
		/// </summary>
		static void LoadDescriptorFont(DomainToken font, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			// Falls back to the descriptor's FontName when the caller passes an empty BaseFont;
			// mapping keys still use baseFont.
			string fontName = baseFont;
			if(fontName == "")
				fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// The Flags value stored here is tested for bit value 4 (Symbolic) in BuildEncoding;
			// LoadStandardFont may overwrite it.
			font.ListFile       = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			font.ResolveConfig   = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			font.FormatDisk    = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			font.ListClient   = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			font.ResolveTeltanex  = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			font.CleanDialog   = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			font.ProcessDockingPane = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream ff1 = descriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream ff2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream ff3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
			// Takes the first of FontFile, FontFile2 and FontFile3 that is a stream.
			PdfCosStream ff  = (ff1 != null ? (PdfCosStream)ff1 : ff2 != null ? (PdfCosStream)ff2 : (PdfCosStream)ff3);

			// Marks the font as embedded only provisionally; every mapping branch below resets it
			// to false.
			font.GeneratePackage = (ff != null);
			if(substitution != null && substitution.Mappings.ContainsKey("AllSubset"))
			{
				if(!substitution.SortTeltanex.ContainsKey("AllSubset"))
				{
					// The program is loaded only the first time a key is seen, and the token that
					// loaded it becomes the cache entry for that key.
					LoadFontProgram(font, fontName, subtype, substitution.Mappings["AllSubset"], false, isCidFont);
					substitution.SortTeltanex["AllSubset"] = font;
				}

				// Every font under this key, the first included, takes the cached DeleteMenu, so
				// they share one program.
				font.DeleteMenu = substitution.SortTeltanex["AllSubset"].DeleteMenu;
				font.GeneratePackage = false;
			}
			else if(substitution != null && substitution.Mappings.ContainsKey(baseFont + "-subset"))
			{
				if(!substitution.SortTeltanex.ContainsKey(baseFont + "-subset"))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont+"-subset"], false, isCidFont);
					substitution.SortTeltanex[baseFont + "-subset"] = font;
				}

				font.DeleteMenu = substitution.SortTeltanex[baseFont + "-subset"].DeleteMenu;
				font.GeneratePackage = false;
			}
			else if(ff != null) //use embedded font program
			{
				// The five-argument overload reads the subtype from the stream and sets
				// GeneratePackage to true.
				LoadFontProgram(font, fontName, subtype, ff, isCidFont);

			}
			else if(substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if(!substitution.SortTeltanex.ContainsKey(baseFont))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.SortTeltanex[baseFont] = font;
				}

				font.DeleteMenu = substitution.SortTeltanex[baseFont].DeleteMenu;
				font.GeneratePackage = false;
			}
			else if(substitution != null && substitution.Mappings.ContainsKey("AllGlyphs"))
			{
				if(!substitution.SortTeltanex.ContainsKey("AllGlyphs"))
				{
					LoadFontProgram(font, fontName, subtype, substitution.Mappings["AllGlyphs"], false, isCidFont);
					substitution.SortTeltanex["AllGlyphs"] = font;
				}

				font.DeleteMenu = substitution.SortTeltanex["AllGlyphs"].DeleteMenu;
				font.GeneratePackage = false;
			}
			else
			{
				// Non-CID fonts whose name ServerTree.InsertImage accepts, and which are not
				// TrueType, use the standard-font path; all others go through the substitute
				// lookup.
				if(!isCidFont && ServerTree.InsertImage(fontName) && subtype != "TrueType")
				{
					LoadStandardFont(font, baseFont, true, false);
				}
				else
					LoadSubstituteFont(font, baseFont, subtype, true, isCidFont);
			}

			// Simple fonts still lacking a program fall back to "Courier New"; CID fonts are left
			// unresolved, and CreateCidFont then returns null.
			if(font.DeleteMenu == null || font.DeleteMenu.DetachPane == null)
			{
				if(!isCidFont)
					LoadStandardFont(font, "Courier New", false, false);
			}
		}

		/// <summary>
		/// When a pane results, its ProcessMenuItem replaces the descriptor Flags, so the symbolic
		/// test in BuildEncoding follows the loaded font rather than the PDF.
		/// </summary>
		static void LoadStandardFont(DomainToken font, string fontName, bool isStandard, bool symbolic)
		{
			font.GeneratePackage = false;
			font.DeleteMenu = PaneLayout.NavigateMemory(null, "", fontName, 0, true, false, symbolic);
			if(font.DeleteMenu.DetachPane != null)
				font.ListFile = font.DeleteMenu.DetachPane.ProcessMenuItem;
		}

		/// <summary>
		/// Unlike LoadStandardFont, this passes the PDF subtype and the CID flag to the lookup and
		/// never touches Flags.
		/// </summary>
		static void LoadSubstituteFont(DomainToken font, string fontName, string subtype, bool useSubstitute, bool isCidFont)
		{
			font.GeneratePackage = false;
			font.DeleteMenu = PaneLayout.NavigateMemory(null, subtype, fontName, 0, true, isCidFont, false);
		}

		static bool LoadFontProgram(DomainToken font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// The Subtype on the font-file stream, such as Type1C or OpenType on a FontFile3,
			// takes precedence over the font dictionary's subtype; the dictionary's value is kept
			// when the stream has none.
			subtype = (fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);
			Stream stream = fontFile.DecodedStream;
			return LoadFontProgram(font, fontName, subtype, stream, true, isCidFont);
		}

		static bool LoadFontProgram(DomainToken font, string fontName, string subtype, Stream fontData, bool embedded, bool isCidFont)
		{
			// The stream position is saved and restored, so whatever NavigateMemory reads leaves
			// the stream where the caller had it.
			long pos = fontData.Position;
			
			font.GeneratePackage = embedded;
			font.DeleteMenu = PaneLayout.NavigateMemory(fontData, subtype, fontName, 0, true, isCidFont, false);
			fontData.Position = pos;

			// True when any DeleteMenu came back; the callers shown ignore this result and check
			// DetachPane instead.
			return font.DeleteMenu != null;
		}

		/// <summary>
		/// Fills two 256-entry tables: glyph names per code (stored in the pane's DeleteConnection)
		/// and glyph ids per code (stored in PrintMenu). The lookup strategy depends on the font
		/// subtype and on the cmap subtable chosen first.
		/// </summary>
		static void BuildEncoding(DomainToken font, PdfCosDictionary fontDict)
		{
			DeviceResolver emulator = font.DeleteMenu.DetachPane;	
			int ndx;

			// Bit value 4 is the Symbolic flag of the PDF font descriptor Flags field.
			bool symbolic = (font.ListFile & 4) == 4;
			OtfEncodingRecordTable cmap = null;
			// Defaults to the first cmap subtable, so a font whose subtables match no rule below
			// still gets one.
			if(emulator.DeployAssembly != null)
			{
				if(emulator.DeployAssembly.Length > 0)
					cmap = emulator.DeployAssembly[0];
			}

			// This initial type only steers cmap selection; the subtype switch further down
			// replaces it before glyph ids are computed.
			TreeNodeSettings     sourceFontType = emulator.AddCommand;

			if(emulator.DeployAssembly != null)
			{
				for(ndx = 0; ndx < emulator.DeployAssembly.Length; ndx++)
				{
					OtfEncodingRecordTable tmp = emulator.DeployAssembly[ndx];
					// Later matching subtables overwrite earlier ones, so the last of platform 7
					// or (3,1) in the array wins.
					if(sourceFontType == TreeNodeSettings.wrapperSet)
					{
						if(tmp.PlatformID == 7)
							cmap = tmp;
						else if(tmp.PlatformID == 3)
						{
							if(tmp.EncodingID == 1)
								cmap = tmp;
						}
					}
					else if(sourceFontType == TreeNodeSettings.reasonSet)
					{
						// A (1,0) subtable is taken, but a later (3,1) still overrides it: with
						// order [(1,0),(3,1)] the result is (3,1), and with [(3,1),(1,0)] it is
						// (1,0). (3,0) is considered only for symbolic fonts.
						if(tmp.PlatformID == 1)
						{
							if(tmp.EncodingID == 0)
							{
								cmap = tmp;
								continue;
							}
						}
 
						if(tmp.PlatformID == 3 && tmp.EncodingID == 1)
							cmap = tmp;
						else if(symbolic)
						{
							if(tmp.PlatformID == 3 && tmp.EncodingID == 0)
							{
								cmap = tmp;
							}
						}
					}

				}
			}

			// When nothing was found, the pane keeps whatever RegisterVector it already had.
			if(cmap != null)
				emulator.RegisterVector = cmap;

			int code = 0;
			// Both tables have 256 slots because simple-font character codes are single bytes.
			ushort[] gidFromCode   = new ushort[256];
			string[] codeToGlyph   = new string[256]; 

			PdfCosName enc = fontDict[PdfNames.Encoding] as PdfCosName;
			if(enc != null)
				codeToGlyph = ProjectManager.ProcessResource(enc.Value);
			else
			{
				PdfCosDictionary encdict = fontDict[PdfNames.Encoding] as PdfCosDictionary;
				if(encdict != null)
				{
					//BaseEncoding
					PdfCosName baseenc = encdict[PdfNames.BaseEncoding] as PdfCosName;
					// Without a BaseEncoding, only non-embedded, non-symbolic fonts start from
					// StandardEncoding; other fonts start with all names null before Differences
					// are applied.
					if(baseenc != null)
						codeToGlyph = ProjectManager.ProcessResource(baseenc.Value);
					else if(!font.GeneratePackage && !symbolic)
						codeToGlyph = ProjectManager.ProcessResource(StandardEncodings.StandardEncoding);

					//Differences
					PdfCosArray diff = encdict[PdfNames.Differences] as PdfCosArray;
					// A number sets the current code, and each following name fills that code and
					// advances it; [32 /space /exclam] sets 32 to "space" and 33 to "exclam". The
					// leading character of the name value is stripped, a one-character name
					// neither fills nor advances the code, and codes outside the table are
					// skipped.
					if(diff!= null)
					{
						for(ndx = 0; ndx < diff.Length; ndx++)
						{
							PdfCosNumber num = diff[ndx] as PdfCosNumber;
							if(num != null)
							{
								code = (int)num.Value;
							}

							PdfCosName name = diff[ndx] as PdfCosName;
							if(name != null && code >= 0 && code < codeToGlyph.Length)
							{
								if(name.Value.Length > 1)
									codeToGlyph[code++] = name.Value.Substring(1);
							}
						}
					}
				}
				else if(font.GeneratePackage && font.DeleteMenu.DetachPane.AddCommand == TreeNodeSettings.wrapperSet)
				{
					codeToGlyph = (font.DeleteMenu.DetachPane as ReferenceTree).DeleteConnection;
				}
				else if(!font.GeneratePackage && !symbolic)
				{
					codeToGlyph = ProjectManager.ProcessResource(StandardEncodings.StandardEncoding);
				}
				else if(font.DeleteMenu.DetachPane.CopyBitmap == "Courier New BoldItalic")
				{
					codeToGlyph = ProjectManager.ProcessResource(PdfFontEncoding.WinAnsiEncoding + "");
				}
				else if(font.DeleteMenu.DetachPane.CopyBitmap == "UniqueSymbolic")
				{
					codeToGlyph = ProjectManager.ProcessResource("Symbol");
				}

			}

			// Each code's default glyph id comes from DisposeCommand on the code itself; the
			// strategies below overwrite only some codes.
			emulator.DeleteConnection = codeToGlyph;

			for(ndx = 0; ndx < 256; ndx++)
			{
				gidFromCode[ndx] = (ushort)emulator.DisposeCommand(ndx);
			}

			string subtype = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			// The declared subtype overrides the pane's type. For Type1 and MMType1, a
			// DeviceDictionary pane ends as reasonSet even if it is also a SolutionResolver,
			// because that check comes last. Unknown subtypes keep the pane's AddCommand.
			switch(subtype)
			{
				case "Type1":
					sourceFontType = TreeNodeSettings.wrapperSet;
					if(emulator is SolutionResolver)
						sourceFontType = (emulator as SolutionResolver).CloseMethod;
					if(emulator is DeviceDictionary)
						sourceFontType = TreeNodeSettings.reasonSet;
					break;
				case "MMType1":
					sourceFontType = TreeNodeSettings.wrapperSet;
					if(emulator is SolutionResolver)
						sourceFontType = (emulator as SolutionResolver).CloseMethod;
					if(emulator is DeviceDictionary)
						sourceFontType = TreeNodeSettings.reasonSet;
					break;
				case "TrueType":
					if(emulator is ServerTree || emulator is ToolboxSite)
						sourceFontType = TreeNodeSettings.wrapperSet;
					else if(emulator is SolutionResolver)
						sourceFontType = (emulator as SolutionResolver).CloseMethod;
					else
						sourceFontType = TreeNodeSettings.reasonSet;
					break;
				case "CIDFontType0":
					sourceFontType = TreeNodeSettings.wrapperSet;
					break;
				case "CIDFontType2":
					sourceFontType = TreeNodeSettings.reasonSet;
					break;
				default:
					break;
			}

			// Looks glyph ids up by glyph name for every named code; unnamed codes keep their
			// default.
			if(sourceFontType == TreeNodeSettings.wrapperSet)
			{
				for(ndx = 0; ndx < 256; ndx++)
				{
					if(codeToGlyph[ndx] != null)
						gidFromCode[ndx] = (ushort)emulator.GenerateDeployment((codeToGlyph[ndx]));
				}
			}
			else if(sourceFontType == TreeNodeSettings.reasonSet)
			{
				// Non-symbolic font with a platform-3 cmap: the name goes through the Adobe glyph
				// list to a Unicode value, then through the cmap. For example, "A" gives 0x41 and
				// then DisposeCommand(65); a name missing from the list gives glyph 0.
				if(!symbolic && emulator.RegisterVector != null && emulator.RegisterVector.PlatformID == 3)
				{
					for(ndx = 0; ndx < 256; ndx++)
					{
						if(codeToGlyph[ndx] != null)
						{
							int u = PdfAdobeGlyphList.LookupGlyphCode(codeToGlyph[ndx]);
							if(u != 0)
								gidFromCode[ndx] = (ushort)emulator.DisposeCommand(u);
							else
								gidFromCode[ndx] = 0;
						}
					}
				}
				else if(!symbolic && emulator.RegisterVector != null && emulator.RegisterVector.PlatformID == 1)
				{
					// For a platform-1 cmap, the name's index in ProjectManager.queryID serves as
					// the code. An index of 0 or below, including a missing name, falls back to a
					// lookup by name.
					for(ndx = 0; ndx < 256; ndx++)
					{
						if(codeToGlyph[ndx] != null)
						{
							code = Array.IndexOf(ProjectManager.queryID, codeToGlyph[ndx]);
							if(code <= 0)
								gidFromCode[ndx] = (ushort)emulator.GenerateDeployment((codeToGlyph[ndx]));
							else
								gidFromCode[ndx] = (ushort)emulator.DisposeCommand(code);
						}
					}
				}
				else if(emulator.RegisterVector == null || emulator.RegisterVector.Encoding != PdfFontEncoding.FontSpecific)
				{
					for(ndx = 0; ndx < 256; ndx++)
					{
						if(codeToGlyph[ndx] != null)
						{
							gidFromCode[ndx] = (ushort)emulator.GenerateDeployment((codeToGlyph[ndx]));
							if(gidFromCode[ndx] == 0)
							{
								gidFromCode[ndx] = (ushort)emulator.DisposeCommand(ndx);
							}
						}
					}
				}
			}

			// Codes that map to a glyph but have no name get one from the pane's DeleteConnection,
			// or else from ProjectManager.valuesSet at the same index.
			for(ndx = 0; ndx < 256; ndx++)
			{
				if(gidFromCode[ndx] != 0)
				{
					if(codeToGlyph[ndx] == null)
					{
						if(emulator.DeleteConnection != null && emulator.DeleteConnection[ndx] != null)
							codeToGlyph[ndx] = emulator.DeleteConnection[ndx];
						else
						{
							codeToGlyph[ndx] = ProjectManager.valuesSet[ndx];
						}
					}
				}
			}
			
			emulator.DeleteConnection = codeToGlyph;
			font.PrintMenu            = gidFromCode;
			// The outline object comes from OrderOptions(true, 1); IncreaseStream records the
			// encoding name only when Encoding was a name.
			font.FormatOutline = ToolboxSerializer.OrderOptions(true, 1);
			if(enc != null)
				font.FormatOutline.IncreaseStream = enc.Value;
		}

		/// <summary>
		/// A scale of 1 keeps the Widths values unchanged.
		/// </summary>
		static void BuildWidths(DomainToken font, PdfCosDictionary fontDict)
		{
			BuildWidths(font, (PdfCosDictionary)fontDict, 1);
		}

		/// <summary>
		/// Widths are stored as (first code, last code, width) triples. FirstChar 32, LastChar 34
		/// and Widths [250 300 400] give [32,32,250, 33,33,300, 34,34,400]. If Widths is shorter
		/// than the range, the trailing triples stay all zero.
		/// </summary>
		static void BuildWidths(DomainToken font, PdfCosDictionary fontDict, double scale)
		{
			// MissingWidth is truncated to ushort and stored as the third element of
			// ClearTemplate, which this assignment expects to exist already.
			font.ClearTemplate[2] = (ushort)(font.ProcessDockingPane);

			if(fontDict[PdfNames.Widths] as PdfCosArray != null)
			{// simple fonts
				PdfCosArray w = fontDict[PdfNames.Widths] as PdfCosArray;
				int firstChar = (int)(fontDict.GetKeyValueAsNumber(PdfNames.FirstChar, 0));
				int lastChar  = (int)(fontDict.GetKeyValueAsNumber(PdfNames.LastChar, 0));

				// An out-of-order or out-of-byte-range FirstChar/LastChar collapses to a single
				// triple for code 0.
				if(firstChar < 0 || lastChar > 255 || firstChar > lastChar)
					firstChar = lastChar = 0;
			
				int kid;
				font.AttachPage = new int[3*(lastChar - firstChar +1)];
				int count = lastChar - firstChar +1;
				if(count > w.Length)
					count = w.Length;

				for(int ndx = 0; ndx < count; ndx++)
				{
					// For ReplaceEmulator, scale is FontMatrix M11 times 1000; an M11 of 0.001
					// gives 1, and 0.01 makes each width ten times its Widths value.
					kid = (int)(w.GetElementAsNumber(ndx) * scale);

					font.AttachPage[3*(int)ndx]     = (ndx + firstChar);
					font.AttachPage[(int)(3*ndx+1)] = (ndx + firstChar);
					font.AttachPage[(int)(3*ndx+2)] = kid;
				}
			}
			else
			{
				// Without Widths, the default width for every code becomes 1000, replacing the
				// MissingWidth set above. The widths come from ServerTree.SplitSolution using the
				// glyph names from BuildEncoding, with "sansserif" standing in for an empty
				// BaseFont.
				font.ClearTemplate = new int[3]{0, 0xFFFF, 1000};

				string baseFont = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
				if(String.Compare(baseFont,"")==0) baseFont="sansserif";
				font.AttachPage = ServerTree.SplitSolution(baseFont,font.DeleteMenu.DetachPane.DeleteConnection);
			}
		}

		/// <summary>
		/// Returns null when the descendant has no FontDescriptor or no program with a DetachPane
		/// is resolved. Otherwise it sets the CMap outline, glyph mapping, default width and the
		/// sorted W and W2 tables.
		/// </summary>
		static DomainToken CreateCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			DomainToken  fontSubstitution = new DomainToken();

			PdfCosDictionary fdict = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			PdfCosDictionary cidSysInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if(fdict == null)
				return null;

			string registry = "";

			if(cidSysInfo != null)
			{
				string registryName = cidSysInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering     = cidSysInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Gives "Registry-Ordering", for example "Adobe-Japan1"; it stays empty without
				// CIDSystemInfo and then matches no case below.
				registry = registryName + "-" + ordering;
			}
			
			PdfCosName     cmapName = encoding as PdfCosName;

			if(cmapName != null)
			{
				// Identity-H and Identity-V are built directly with a 2-byte code width and the
				// horizontal or vertical flag; other names are resolved by ResolveTeltanex.
				if(cmapName.Value == PdfPredefinedCMaps.Identity_H)
				{
					fontSubstitution.FormatOutline = ToolboxSerializer.OrderOptions(true, 2);
				}
				else if(cmapName.Value == PdfPredefinedCMaps.Identity_V)
				{
					fontSubstitution.FormatOutline = ToolboxSerializer.OrderOptions(false, 2);
				}
				else
					fontSubstitution.FormatOutline = ToolboxSerializer.ResolveTeltanex(cmapName.Value);
			}
			else if(encoding is PdfCosStream)
			{
				PdfCosName f_cmapName = ((encoding as PdfCosStream)[PdfNames.CMapName]) as PdfCosName;

				if(f_cmapName != null)
				{
					// An embedded CMap named "Identity-NoSE" is treated as Identity-H; any other
					// name leaves the outline null, so the stream itself is parsed.
					if(f_cmapName.Value =="Identity-NoSE")
						fontSubstitution.FormatOutline = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.Identity_H);
					else if(f_cmapName.Value == PdfPredefinedCMaps.Identity_V)
						fontSubstitution.FormatOutline = ToolboxSerializer.OrderOptions(false,2);
				}
				if(fontSubstitution.FormatOutline == null)
					fontSubstitution.FormatOutline = ToolboxSerializer.ListFile(encoding as PdfCosStream);
			}
			
			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			LoadDescriptorFont(fontSubstitution, fdict, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);
			DeviceResolver emulator = fontSubstitution.DeleteMenu.DetachPane;
			if(emulator == null)
				return null;

			TreeNodeSettings     sourceFontType = emulator.AddCommand;

			PdfCosStream _c2g = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			// CIDToGIDMap holds one big-endian 2-byte glyph id per CID, so the bytes 00 05 01 02
			// give [5, 258]; an odd trailing byte is ignored.
			if(_c2g != null)
			{
				PdfStream s = _c2g.DecodedStream;
				fontSubstitution.PrintMenu = new ushort[s.Length/2];
				for(int ndx = 0; ndx < fontSubstitution.PrintMenu.Length; ndx++)
				{
					fontSubstitution.PrintMenu[ndx] = (ushort)((s.ReadByte() << 8) + s.ReadByte());
				}
			}
			else if(fontSubstitution.GeneratePackage == false)
			{	
				emulator.ExitStore();

				switch(registry)
				{
					case "Adobe-CNS1":
						fontSubstitution.NavigateView = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.UniCNS_UCS2_H);
						break;
					case "Adobe-GB1":
						fontSubstitution.NavigateView = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.UniGB_UCS2_H);
						break;
					case "Adobe-Korea1":
						fontSubstitution.NavigateView = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.UniKS_UCS2_H);
						break;
					case "Adobe-Japan1":
						fontSubstitution.NavigateView = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.UniJIS_UCS2_H);
						break;
					case "Adobe-Japan2":
						fontSubstitution.NavigateView = ToolboxSerializer.ResolveTeltanex(PdfPredefinedCMaps.UniJIS_UCS2_H);
						break;
					default:
						break;
				}
			}

			fontSubstitution.AddVector = fontSubstitution.FormatOutline.DetachPane;	
			
			// For these two types, PrintMenu is rebuilt from the same stream with PdfNumberReader,
			// replacing the array filled above.
			if(sourceFontType == TreeNodeSettings.reasonSet || sourceFontType == TreeNodeSettings.queryID)
			{
				PdfCosStream c2g = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if(c2g != null)
				{
					byte[]       buf = new byte[64];
					PdfStream    s   = c2g.DecodedStream;
					fontSubstitution.PrintMenu = new ushort[s.Length/2];
					for(int ndx = 0; ndx < fontSubstitution.PrintMenu.Length; ndx++)
					{
						fontSubstitution.PrintMenu[ndx] = PdfNumberReader.ReadUShort(s, buf);
					}
				}
			}

			// DW defaults to 1000 and is truncated to ushort; the single triple covers CIDs 0
			// through 0xFFFF.
			ushort dw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);
			fontSubstitution.ClearTemplate = new int[]{0, 0xFFFF, dw};

			// W mixes two forms: "c [w1 w2 …]" gives one triple per consecutive CID, and "c_first
			// c_last w" gives one range triple. Each new entry is inserted after the last existing
			// triple whose start is at or below c_first, which keeps the list sorted. For example,
			// [1 [500 600] 10 20 700] gives [1,1,500, 2,2,600, 10,20,700].
			PdfCosArray w = cidFont[PdfNames.W] as PdfCosArray;
			if(w != null)
			{
				int c_top,c_first, c_last, width;

				PdfCosArray a = null;

				List<int> lst = new List<int>();

				int          fndx = 0;
				int count = w.Length;
				for(int ndx = 0; ndx + 1 < count;)
				{
					c_first = (ushort)w.GetElementAsNumber(ndx);
					a = w[ndx + 1] as PdfCosArray;
					fndx = lst.Count;

					for(int i = lst.Count-3; i >= 0; i -= 3)
					{
						if(c_first >= lst[i])
							break;

						fndx = i;
					}

					if(a != null)
					{
						c_top = a.Length;
						for(int arf = 0; arf < c_top; arf++)
						{
							width = (int)a.GetElementAsNumber(arf);
							lst.Insert(fndx++, (int)(ushort)(c_first + arf));
							lst.Insert(fndx++, (int)(ushort)(c_first + arf));
							lst.Insert(fndx++, width);
						}
						ndx += 2;
					}
					else
					{
						// A range entry with fewer than three elements left ends parsing.
						if(ndx + 2 >= count)
							break;

						c_last = (int)w.GetElementAsNumber(ndx + 1);
						width  = (int)w.GetElementAsNumber(ndx + 2);
						lst.Insert(fndx++, c_first);
						lst.Insert(fndx++, c_last);
						lst.Insert(fndx++, width);
						ndx   += 3;
					}
				}
				if(lst.Count > 0)
				{
					// When the first range does not start at 0, a zero triple is prepended, so
					// [1,1,500,…] becomes [0,0,0,1,1,500,…].
					if(lst[0] != 0)
					{
						lst.InsertRange(0, new int[3]);
					}
				}
				fontSubstitution.AttachPage = lst.ToArray();
			}

			// W2 uses the same two forms as W, but with five values per entry: a code range
			// followed by the three numbers read in order. In the array form each CID takes three
			// numbers, and leftover numbers beyond a multiple of three are dropped.
			PdfCosArray w2 = cidFont[PdfNames.W2] as PdfCosArray;
			if(w2 != null)
			{
				int firstCharCode, lastCharCode, secondCharCode, vertOffset, advanceWidth;

				PdfCosArray a = null;

				List<int> lst = new List<int>();

				int fndx = 0;
				int count = w2.Length;
				for(int ndx = 0; ndx + 1 < count;)
				{
					firstCharCode = (ushort)w2.GetElementAsNumber(ndx);
					a = w2[ndx + 1] as PdfCosArray;
					fndx = lst.Count;

					for(int i = lst.Count-5; i >= 0; i -= 5)
					{
						if(firstCharCode >= lst[i])
							break;

						fndx = i;
					}

					if(a != null)
					{
						int top = a.Length / 3;
						for(int arf = 0; arf < top; arf++)
						{
							vertOffset   = (int)a.GetElementAsNumber(3*arf);
							secondCharCode = (int)a.GetElementAsNumber(3*arf+1);
							advanceWidth     = (int)a.GetElementAsNumber(3*arf+2);

							lst.Insert(fndx++, (int)(ushort)(firstCharCode + arf));
							lst.Insert(fndx++, (int)(ushort)(firstCharCode + arf));
							lst.Insert(fndx++, vertOffset);
							lst.Insert(fndx++, secondCharCode);
							lst.Insert(fndx++, advanceWidth);
						}
						ndx += 2;
					}
					else
					{
						// The range form needs five elements; a shorter tail ends parsing.
						if(ndx + 4 >= count)
							break;

						lastCharCode   = (int)(w2.GetElementAsNumber(ndx+1));
						vertOffset = (int)(w2.GetElementAsNumber(ndx+2));
						secondCharCode     = (int)(w2.GetElementAsNumber(ndx+3));
						advanceWidth = (int)(w2.GetElementAsNumber(ndx+4));

						lst.Insert(fndx++, firstCharCode);
						lst.Insert(fndx++, lastCharCode);
						lst.Insert(fndx++, vertOffset);
						lst.Insert(fndx++, secondCharCode);
						lst.Insert(fndx++, advanceWidth);
						ndx   += 5;
					}
				}
				if(lst.Count > 0)
				{
					// The same zero padding as for W applies, here five zeros.
					if(lst[0] != 0)
						lst.InsertRange(0, new int[5]);
				}

				fontSubstitution.LoadPartition = lst.ToArray();
			}

			return fontSubstitution;
		}

		/// <summary>
		/// Creates the pane with no font data, a Type1 subtype and an empty name. It then takes its
		/// matrix and box from the dictionary and hands CharProcs to the pane.
		/// </summary>
		internal static DomainToken ReplaceEmulator(PdfCosDictionary fontDict)
		{
			DomainToken fontSubstitution = new DomainToken();
			fontSubstitution.DeleteMenu = PaneLayout.NavigateMemory(null, PdfNames.Type1, "", 0, false, false, false);
			ToolboxScope emulator = fontSubstitution.DeleteMenu.DetachPane as ToolboxScope;
			PdfCosArray fontMatrix = fontDict[PdfNames.FontMatrix] as PdfCosArray;
			if(fontMatrix != null)
			{
				if(fontMatrix.Length == 6)
				{
					double[] fm = DialogAttribute.JoinLine(fontMatrix);
					emulator.PublishView = new PdfMatrix(fm[0], fm[1], fm[2], fm[3], fm[4], fm[5]);
				}
			}
			PdfCosArray fbox = fontDict[PdfNames.FontBBox] as PdfCosArray;
			if(fbox != null && fbox.Length == 4)
			{
				emulator.ProcessAssistant = DialogAttribute.JoinLine(fbox);
			}
			// The box is transformed by the matrix even when FontBBox is absent; in that case the
			// pane's existing box and matrix values are used.
			emulator.ProcessAssistant = emulator.PublishView.TransformRectangle(emulator.ProcessAssistant[0], emulator.ProcessAssistant[1],
				emulator.ProcessAssistant[2], emulator.ProcessAssistant[3]);

			BuildEncoding(fontSubstitution, fontDict);
			// Scaling by M11×1000 turns Widths given in glyph space into thousandths of text
			// space, for example 0.001 gives a scale of 1.
			BuildWidths(fontSubstitution, fontDict, emulator.PublishView.M11 * 1000);

			// The CharProcs dictionary is passed on only when present.
			PdfCosDictionary chrs = fontDict[PdfNames.CharProcs] as PdfCosDictionary;
			if(chrs != null)
			{
				emulator.CopyAction(chrs);
			}

			return fontSubstitution;
		}

	}
}
