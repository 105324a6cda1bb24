/*
 * Turns PDF font dictionaries into PathDictionary objects that hold a loaded font program
 * (CopyDevice), a 256-entry or CID-to-glyph table (CleanOptions), a code map (ExtractDockingPane)
 * and width tables. DisposeQueue handles simple fonts, ShowPage handles Type0 fonts through their
 * first descendant, and ShowProcess handles Type3 fonts. All three load a program first:
 * ListPlugin picks an embedded stream or a substitute, and the PdfFontSubstitution's ListPlugin
 * dictionary caches substitutes across calls. For simple and Type3 fonts, InsertProject must run
 * before RemoveStub, because the width fallback reads the glyph names that InsertProject stores on
 * the font.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	 internal class FormConverter
	{
		 /// <summary>
		 /// In InsertProject, a selected cmap record whose Encoding equals this value skips the
		 /// final name-based remapping, so those codes keep their direct ToggleDrive(code) glyphs.
		 /// </summary>
		 private const PdfFontEncoding CmapDefaultEncoding = (PdfFontEncoding) 1;

		 public FormConverter()
		{
		}

		 /// <summary>
		 /// Entry point for simple fonts. It returns null when neither the described font nor a
		 /// built-in substitute yields a loaded DeletePane. Otherwise it returns the filled glyph
		 /// and width tables.
		 /// </summary>
		 internal static PathDictionary DisposeQueue(PdfCosDictionary optionsList, PdfFontSubstitution dataSet)
		{
			string basefont;
			string subtype;
			bool nonsymbolic;

			basefont = optionsList.GetKeyValueAsString(PdfNames.BaseFont, "");
			subtype = optionsList.GetKeyValueAsString(PdfNames.Subtype, "");
			// nonsymbolic is true when Encoding is absent or a name, and false when it is a
			// dictionary; it reaches RemoveStore only in the no-descriptor branch.
			nonsymbolic = (optionsList[PdfNames.Encoding] as PdfCosDictionary) == null;

			PathDictionary fontData;

			fontData = new PathDictionary();

			PdfCosDictionary fontDescriptor = optionsList[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor != null)
			{
				ListPlugin(fontData, fontDescriptor, basefont, subtype, false, dataSet);
			}
			else
			{
				// A ZapfDingbats font without a descriptor always loads with nonsymbolic set,
				// whatever its Encoding entry holds.
				if (basefont == "/ZapfDingbats")
				{
					nonsymbolic = true;
				}
				RemoveStore(fontData, basefont, false, nonsymbolic);
			}

			if (fontData.CopyDevice.DeletePane == null)
			{
				return null;
			}

			// Order matters: when Widths is missing, RemoveStub derives widths from the font's
			// AttachView names, which InsertProject sets.
			InsertProject(fontData, optionsList);
			RemoveStub(fontData, optionsList);

			return fontData;
		}

		 /// <summary>
		 /// Entry point for Type0 fonts. Only the first DescendantFonts element is used, and it
		 /// must be a dictionary of subtype CIDFontType0 or CIDFontType2; any other shape returns
		 /// null.
		 /// </summary>
		 internal static PathDictionary ShowPage(PdfCosDictionary optionsList, PdfFontSubstitution dataSet)
		{
			PdfCosArray descendantFonts;

			descendantFonts = optionsList[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFonts == null || descendantFonts.Length == 0)
			{
				return null;
			}

			PdfCosDictionary cidfont;

			cidfont = descendantFonts[0] as PdfCosDictionary;

			if (cidfont == null)
			{
				return null;
			}

			string subtype;

			subtype = cidfont.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype != "/CIDFontType0" && subtype != "/CIDFontType2")
			{
				return null;
			}

			PdfCosObject encoding;

			encoding = optionsList[PdfNames.Encoding];

			PdfCosStream toUnicode = optionsList[PdfNames.ToUnicode] as PdfCosStream;

			string optionsListBaseFont = optionsList.GetKeyValueAsString(PdfNames.BaseFont, "");
			string cidFontBaseFont = cidfont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the parsed descendant dictionary itself, so the Type0 BaseFont
			// becomes the name used for substitution lookups and for any later reader of that
			// dictionary.
			if (optionsListBaseFont != cidFontBaseFont)
			{
				cidfont[PdfNames.BaseFont] = new PdfCosName(optionsListBaseFont);
			}

			return DeletePane(cidfont, encoding, toUnicode, dataSet);
		}

		 /// <summary>
		 /// Copies descriptor metrics, then picks a font program in this precedence: forced default
		 /// substitute, forced per-name substitute, embedded FontFile/FontFile2/FontFile3, per-name
		 /// substitute, default substitute, built-in font, then a name-and-subtype lookup. The
		 /// pathAvailable flag is true from DeletePane and false from DisposeQueue. When it is
		 /// false and nothing loaded, CourierNew is the last fallback.
		 /// </summary>
		 private static void ListPlugin(PathDictionary optionsList, PdfCosDictionary dataSet, string childOptions, string wrapperEnabled, bool pathAvailable, PdfFontSubstitution keywordsInitialized)
		{
			string fontName;

			// BaseFont may be empty, in which case the descriptor's FontName is used for loading;
			// the mapping keys below still use the original BaseFont.
			fontName = childOptions;

			if (fontName == "")
			{
				fontName = dataSet.GetKeyValueAsString(PdfNames.FontName, "");
			}

			optionsList.RegisterConfig = (int) dataSet.GetKeyValueAsNumber(PdfNames.Flags, 0);
			optionsList.UncheckAspect = dataSet.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			optionsList.ProcessView = dataSet.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			optionsList.CopyCommand = dataSet.GetKeyValueAsNumber(PdfNames.Descent, 0);
			optionsList.OpenPage = dataSet.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			optionsList.ViewEmulator = dataSet.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			optionsList.DisableView = dataSet.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream ff1 = dataSet[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream ff2 = dataSet[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream ff3 = dataSet[PdfNames.FontFile3] as PdfCosStream;
			PdfCosStream ff = ff1 != null ? ff1 : ff2 != null ? ff2 : ff3;

			// ToggleBuilder starts as "an embedded stream exists" and is cleared whenever a
			// substitute is taken instead, which InsertProject later reads when choosing a default
			// encoding.
			optionsList.ToggleBuilder = ff != null;

			// Forced substitution is checked before the embedded stream, so it overrides even an
			// embedded program.
			if (keywordsInitialized != null && keywordsInitialized.Mappings.ContainsKey("/Default;forcesubstitution"))
			{
				if (!keywordsInitialized.ListPlugin.ContainsKey("/Default;forcesubstitution"))
				{
					TestComponent(optionsList, fontName, wrapperEnabled,
								 keywordsInitialized.Mappings["/Default;forcesubstitution"], false, pathAvailable);

					// The first PathDictionary for a key is cached whether or not loading
					// succeeded. Later fonts with the same key share its CopyDevice and never
					// reload or retry that key.
					keywordsInitialized.ListPlugin["/Default;forcesubstitution"] = optionsList;
				}

				optionsList.CopyDevice = keywordsInitialized.ListPlugin["/Default;forcesubstitution"].CopyDevice;
				optionsList.ToggleBuilder = false;
			}
			else if (keywordsInitialized != null && keywordsInitialized.Mappings.ContainsKey(childOptions + ";forcesubstitution"))
			{
				if (!keywordsInitialized.ListPlugin.ContainsKey(childOptions + ";forcesubstitution"))
				{
					bool t = TestComponent(optionsList, fontName, wrapperEnabled,
								 keywordsInitialized.Mappings[childOptions + ";forcesubstitution"], false, pathAvailable);

					keywordsInitialized.ListPlugin[childOptions + ";forcesubstitution"] = optionsList;
				}

				optionsList.CopyDevice = keywordsInitialized.ListPlugin[childOptions + ";forcesubstitution"].CopyDevice;
				optionsList.ToggleBuilder = false;
			}
			else if (ff != null)
			{
				// The embedded branch leaves ToggleBuilder true, because the stream overload of
				// TestComponent passes true through.
				TestComponent(optionsList, fontName, wrapperEnabled, ff, pathAvailable);
			}
			else if (keywordsInitialized != null && keywordsInitialized.Mappings.ContainsKey(childOptions))
			{
				if (!keywordsInitialized.ListPlugin.ContainsKey(childOptions))
				{
					bool t = TestComponent(optionsList, fontName, wrapperEnabled,
								 keywordsInitialized.Mappings[childOptions], false, pathAvailable);

					keywordsInitialized.ListPlugin[childOptions] = optionsList;
				}

				optionsList.CopyDevice = keywordsInitialized.ListPlugin[childOptions].CopyDevice;
				optionsList.ToggleBuilder = false;
			}
			else if (keywordsInitialized != null && keywordsInitialized.Mappings.ContainsKey("/Default"))
			{
				if (!keywordsInitialized.ListPlugin.ContainsKey("/Default"))
				{
					TestComponent(optionsList, fontName, wrapperEnabled,
								 keywordsInitialized.Mappings["/Default"], false, pathAvailable);

					keywordsInitialized.ListPlugin["/Default"] = optionsList;
				}

				optionsList.CopyDevice = keywordsInitialized.ListPlugin["/Default"].CopyDevice;
				optionsList.ToggleBuilder = false;
			}
			else if (!pathAvailable && ActivityLayout.ExitSymbol(fontName) && wrapperEnabled != "/TrueType")
			{
				RemoveStore(optionsList, childOptions, true, false);
			}
			else
			{
				PublishEditor(optionsList, childOptions, wrapperEnabled, true, pathAvailable);
			}

			// For CID fonts no fallback is loaded here; DeletePane returns null when the program
			// is missing.
			if (optionsList.CopyDevice == null || optionsList.CopyDevice.DeletePane == null)
			{
				if (!pathAvailable)
				{
					RemoveStore(optionsList, "/CourierNew", false, false);
				}
			}
		}

		 /// <summary>
		 /// Loads a font by name with no stream. When it loads, the font's ShowStub replaces
		 /// RegisterConfig, so the flags InsertProject tests come from the built-in font rather
		 /// than from the descriptor.
		 /// </summary>
		 private static void RemoveStore(PathDictionary optionsList, string dataSet, bool childOptions, bool wrapperEnabled)
		{
			optionsList.ToggleBuilder = false;
			optionsList.CopyDevice = RegistryToken.EditResource(null, "", dataSet, 0, true, false, wrapperEnabled);
			if (optionsList.CopyDevice.DeletePane != null)
			{
				optionsList.RegisterConfig = optionsList.CopyDevice.DeletePane.ShowStub;
			}
		}

		 /// <summary>
		 /// Name-and-subtype lookup with no stream. It passes the CID flag through and leaves
		 /// ToggleBuilder cleared.
		 /// </summary>
		 private static void PublishEditor(PathDictionary optionsList, string dataSet, string childOptions, bool wrapperEnabled, bool pathAvailable)
		{
			optionsList.ToggleBuilder = false;
			optionsList.CopyDevice = RegistryToken.EditResource(null, childOptions, dataSet, 0, true, pathAvailable, false);
		}

		 private static bool TestComponent(PathDictionary optionsList, string dataSet, string childOptions, PdfCosStream wrapperEnabled, bool pathAvailable)
		{
			// A Subtype on the font file stream itself replaces the font dictionary's subtype for
			// loading; otherwise the passed subtype is kept.
			childOptions = wrapperEnabled.GetKeyValueAsString(PdfNames.Subtype, childOptions);

			Stream ms = wrapperEnabled.DecodedStream;

			return TestComponent(optionsList, dataSet, childOptions, ms, true, pathAvailable);
		}

		 /// <summary>
		 /// Sets ToggleBuilder from pathAvailable and loads from the stream. The stream position is
		 /// restored afterwards, so a substitution stream that is reused across fonts is left where
		 /// it was. The result reports only that a CopyDevice exists, not that its DeletePane
		 /// loaded.
		 /// </summary>
		 private static bool TestComponent(PathDictionary optionsList, string dataSet, string childOptions, Stream wrapperEnabled, bool pathAvailable, bool keywordsInitialized)
		{
			long streamPosition = wrapperEnabled.Position;

			optionsList.ToggleBuilder = pathAvailable;

			optionsList.CopyDevice = RegistryToken.EditResource(wrapperEnabled, childOptions, dataSet, 0, true, keywordsInitialized, false);

			wrapperEnabled.Position = streamPosition;

			return optionsList.CopyDevice != null;
		}
		
		 /// <summary>
		 /// Builds the 256-entry code-to-glyph table (cg) and glyph-name table (ss) for a simple
		 /// font. It selects a cmap record, resolves names from the Encoding entry or a default,
		 /// seeds each code with ToggleDrive(code), and then remaps named codes by font kind.
		 /// Finally it fills missing names and stores both tables with a one-byte code map.
		 /// </summary>
		 private static void InsertProject(PathDictionary optionsList, PdfCosDictionary dataSet)
		{
			int e;
			bool isNonsymbolic;

			DatabaseSet font;
			OtfEncodingRecordTable es;

			font = optionsList.CopyDevice.DeletePane;
			e = 0;
			// True when the value-4 bit is set in RegisterConfig, which holds the descriptor Flags
			// or a built-in font's ShowStub.
			isNonsymbolic = (optionsList.RegisterConfig & 4) == 4;

			es = null;

			if (font.UpdateDeployment != null && font.UpdateDeployment.Length > 0)
			{
				es = font.UpdateDeployment[0];
			}

			ControlDesigner swap_platform_encoding;

			swap_platform_encoding = font.SaveNetwork;

			// Every record is tested and each match overwrites es, so the last matching record
			// wins. The accepted platform/encoding pairs depend on the font's SaveNetwork kind;
			// the pair 3/0 counts only when the value-4 flag bit is set.
			if (font.UpdateDeployment != null)
			{
				for (e = 0; e < font.UpdateDeployment.Length; e++)
				{
					OtfEncodingRecordTable testingCreativity;

					testingCreativity = font.UpdateDeployment[e];

					if (swap_platform_encoding == ControlDesigner.dataSet)
					{
						if (testingCreativity.PlatformID == 7)
						{
							es = testingCreativity;
						}
						else if (testingCreativity.PlatformID == 3)
						{
							if (testingCreativity.EncodingID == 1)
							{
								es = testingCreativity;
							}
						}
					}
					else if (swap_platform_encoding == ControlDesigner.optionsList)
					{
						if (testingCreativity.PlatformID == 1 && testingCreativity.EncodingID == 0)
						{
							es = testingCreativity;
						}
						else if (testingCreativity.PlatformID == 3 && testingCreativity.EncodingID == 1)
						{
							es = testingCreativity;
						}
						else if (isNonsymbolic)
						{
							if (testingCreativity.PlatformID == 3 && testingCreativity.EncodingID == 0)
							{
								es = testingCreativity;
							}
						}
					}
				}
			}

			// When no record matched and the font has none, CopyActivator keeps whatever the font
			// already held.
			if (es != null)
			{
				font.CopyActivator = es;
			}

			e = 0;
			int code;
			ushort[] cg;
			string[] ss;
			PdfCosName fontEncoding = dataSet[PdfNames.Encoding] as PdfCosName;

			code = 0;

			cg = new ushort[256];

			// Without an Encoding name, ss stays all null unless a default or built-in table is
			// chosen below; a null entry means "no name" in every later loop.
			ss = new string[256];

			if (fontEncoding != null)
			{
				ss = ContextService.RemoveStub(fontEncoding.Value);
			}
			else
			{
				PdfCosDictionary encParamDict = dataSet[PdfNames.Encoding] as PdfCosDictionary;

				if (encParamDict != null)
				{
					PdfCosName encName = encParamDict[PdfNames.BaseEncoding] as PdfCosName;
					if (encName != null)
					{
						ss = ContextService.RemoveStub(encName.Value);
					}
					else
					{
						// Without BaseEncoding, StandardEncoding is used only for a non-embedded
						// font whose value-4 flag bit is clear. Otherwise Differences are applied
						// over an all-null table.
						if (!optionsList.ToggleBuilder && !isNonsymbolic)
						{
							ss = ContextService.RemoveStub("/StandardEncoding");
						}
					}

					PdfCosArray diffs = encParamDict[PdfNames.Differences] as PdfCosArray;

					if (diffs != null)
					{
						// A number sets the current code, and each following name fills that code
						// and advances it, with the leading slash removed. Example: [32 /space
						// /exclam 65 /A] gives ss[32]="space", ss[33]="exclam", ss[65]="A".
						// Out-of-range codes and one-character names are skipped without
						// advancing; other element types are ignored.
						for (e = 0; e < diffs.Length; e++)
						{
							PdfCosNumber afterFirstFix = diffs[e] as PdfCosNumber;

							if (afterFirstFix != null)
							{
								code = (int) afterFirstFix.Value;
							}

							PdfCosName character_to_code = diffs[e] as PdfCosName;

							if (character_to_code != null)
							{
								if (code >= 0 && code < ss.Length)
								{
									if (character_to_code.Value.Length > 1)
									{
										ss[code++] = character_to_code.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// No Encoding at all: an embedded font of the ControlDesigner.dataSet kind
					// supplies its own names. Otherwise StandardEncoding is used for a
					// non-embedded font with a clear flag bit, or the Symbol or ZapfDingbats table
					// is chosen by the font's UncheckBitmap name; failing all of these, ss stays
					// null.
					if (optionsList.ToggleBuilder && optionsList.CopyDevice.DeletePane.SaveNetwork == ControlDesigner.dataSet)
					{
						ss = (optionsList.CopyDevice.DeletePane as SelectionSettings).AttachView;
					}
					else if (!optionsList.ToggleBuilder && !isNonsymbolic)
					{
						ss = ContextService.RemoveStub("/StandardEncoding");
					}
					else if (optionsList.CopyDevice.DeletePane.UncheckBitmap == "Symbol")
					{
						ss = ContextService.RemoveStub("/Symbol");
					}
					else if (optionsList.CopyDevice.DeletePane.UncheckBitmap == "ZapfDingbats")
					{
						ss = ContextService.RemoveStub("/ZapfDingbats");
					}
				}
			}

			font.AttachView = ss;

			// Default glyph for each code is a direct lookup of the code itself; the branches
			// below overwrite only codes that have a name.
			for (e = 0; e < 256; e++)
			{
				cg[e] = (ushort) font.ToggleDrive(e);
			}

			string subtype;

			subtype = dataSet.GetKeyValueAsString(PdfNames.Subtype, "");

			// The dictionary Subtype re-decides the font kind used for remapping, overriding
			// SaveNetwork. StubDesigner is checked after Emulator, so it wins when a font is both.
			// Other subtypes keep SaveNetwork.
			if (subtype == "/Type1")
			{
				swap_platform_encoding = ControlDesigner.dataSet;
				if (font is Emulator)
				{
					swap_platform_encoding = (font as Emulator).ShowCommand;
				}
				if (font is StubDesigner)
				{
					swap_platform_encoding = ControlDesigner.optionsList;
				}
			}
			else if (subtype == "/MMType1")
			{
				swap_platform_encoding = ControlDesigner.dataSet;
				if (font is Emulator)
				{
					swap_platform_encoding = (font as Emulator).ShowCommand;
				}
				if (font is StubDesigner)
				{
					swap_platform_encoding = ControlDesigner.optionsList;
				}
			}
			else if (subtype == "/TrueType")
			{
				if (font is ActivityLayout || font is ContextInfo)
				{
					swap_platform_encoding = ControlDesigner.dataSet;
				}
				else if (font is Emulator)
				{
					swap_platform_encoding = (font as Emulator).ShowCommand;
				}
				else
				{
					swap_platform_encoding = ControlDesigner.optionsList;
				}

			}
			else if (subtype == "/CIDFontType0")
			{
				swap_platform_encoding = ControlDesigner.dataSet;
			}
			else if (subtype == "/CIDFontType2")
			{
				swap_platform_encoding = ControlDesigner.optionsList;
			}

			// For this kind, each named code maps by glyph name through ExitResource; unnamed
			// codes keep ToggleDrive(code).
			if (swap_platform_encoding == ControlDesigner.dataSet)
			{
				for (e = 0; e < 256; e++)
				{
					if (ss[e] != null)
					{
						cg[e] = (ushort) font.ExitResource(ss[e]);
					}
				}
			}
			else if (swap_platform_encoding == ControlDesigner.optionsList)
			{
				// Flag bit clear with a platform-3 record: each name is converted to a code
				// through the Adobe Glyph List, and that code is looked up. Example: "A" gives
				// 0x41, then ToggleDrive(0x41). Unknown names give glyph 0.
				if (!isNonsymbolic && font.CopyActivator != null && font.CopyActivator.PlatformID == 3)
				{
					for (e = 0; e < 256; e++)
					{
						if (ss[e] != null)
						{
							int mappedCode = PdfAdobeGlyphList.LookupGlyphCode(ss[e]);
							if (mappedCode == 0)
							{
								cg[e] = 0;
							}
							else
							{
								cg[e] = (ushort) font.ToggleDrive(mappedCode);
							}
						}
					}
				}
				else if (!isNonsymbolic && font.CopyActivator != null && font.CopyActivator.PlatformID == 1)
				{
					// For a platform-1 record, the name's index in ContextService.childOptions
					// serves as the code. An index of 0 or -1 (not found) falls back to a lookup
					// by name.
					for (e = 0; e < 256; e++)
					{
						if (ss[e] != null)
						{
							code = Array.IndexOf(ContextService.childOptions, ss[e]);
							if (code <= 0)
							{
								cg[e] = (ushort) font.ExitResource(ss[e]);
							}
							else
							{
								cg[e] = (ushort) font.ToggleDrive(code);
							}
						}
					}
				}
				else if (font.CopyActivator == null || font.CopyActivator.Encoding != CmapDefaultEncoding)
				{
					// Name lookup first; a result of 0 falls back to ToggleDrive(code), so unknown
					// names still reach the glyph at the code's own position.
					for (e = 0; e < 256; e++)
					{
						if (ss[e] != null)
						{
							cg[e] = (ushort) font.ExitResource(ss[e]);

							if (cg[e] == 0)
							{
								cg[e] = (ushort) font.ToggleDrive(e);
							}
						}
					}
				}
			}

			// Codes that reach a glyph but have no name get one from the font's own table or from
			// the ContextService.pathAvailable default table, so width lookups by name can find
			// them.
			for (e = 0; e < 256; e++)
			{
				if (cg[e] != 0 && ss[e] == null)
				{
					if (font.AttachView != null && font.AttachView[e] != null)
					{
						ss[e] = font.AttachView[e];
					}
					else
					{
						ss[e] = ContextService.pathAvailable[e];
					}
				}
			}

			font.AttachView = ss;

			optionsList.CleanOptions = cg;
			// Simple fonts always use a one-byte code map; a named Encoding is also recorded on
			// it.
			optionsList.ExtractDockingPane = LineSettings.RegisterConfig(true, 1);

			if (fontEncoding != null)
			{
				optionsList.ExtractDockingPane.InsertProject = fontEncoding.Value;
			}
		}

		 private static void RemoveStub(PathDictionary optionsList, PdfCosDictionary dataSet)
		{
			RemoveStub(optionsList, dataSet, 1d);
		}

		 /// <summary>
		 /// Builds DetachSolution as triples [first, last, width], each scaled by childOptions.
		 /// Example: FirstChar 32, LastChar 34, Widths [250 333 408] gives {32,32,250, 33,33,333,
		 /// 34,34,408}. An invalid range collapses to 0..0. total is clamped to the Widths length,
		 /// so unfilled trailing triples stay zero.
		 /// </summary>
		 private static void RemoveStub(PathDictionary optionsList, PdfCosDictionary dataSet, double childOptions)
		{
			// MissingWidth becomes the default width, but only when Widths exists; the else branch
			// replaces SaveSymbol entirely.
			optionsList.SaveSymbol[2] = (ushort) optionsList.DisableView;

			PdfCosArray subdata = dataSet[PdfNames.Widths] as PdfCosArray;

			if (subdata != null)
			{
				int firstChar = (int) dataSet.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int) dataSet.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;

				optionsList.DetachSolution = new int [3 * (lastChar - firstChar + 1)];

				int total = lastChar - firstChar + 1;

				if (total > subdata.Length)
				{
					total = subdata.Length;
				}

				for (int j = 0; j < total; j++)
				{
					width = (int) (subdata.GetElementAsNumber(j) * childOptions);
					optionsList.DetachSolution[3*j] = j + firstChar;
					optionsList.DetachSolution[3*j + 1] = j + firstChar;
					optionsList.DetachSolution[3*j + 2] = width;
				}
			}
			else
			{
				// Without Widths, the default range 0..65535 gets width 1000, and per-code widths
				// come from RegisterPath using the base font name (Helvetica when empty) and the
				// glyph names from InsertProject.
				optionsList.SaveSymbol = new int[] {0, 65535, 1000};

				string baseFontName = dataSet.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (baseFontName == "")
				{
					baseFontName = "/Helvetica";
				}

				optionsList.DetachSolution = ActivityLayout.RegisterPath(baseFontName, optionsList.CopyDevice.DeletePane.AttachView);
			}
		}

		 /// <summary>
		 /// Builds a CID font's tables. optionsList is the descendant dictionary and dataSet is the
		 /// Type0 Encoding. It returns null when there is no FontDescriptor, no loaded font or no
		 /// code map; otherwise it fills the CIDToGIDMap table and the W and W2 width records.
		 /// </summary>
		 private static PathDictionary DeletePane(PdfCosDictionary optionsList, PdfCosObject dataSet, PdfCosStream childOptions, PdfFontSubstitution wrapperEnabled)
		{
			PathDictionary glyphData;
			PdfCosDictionary fontDescriptor;

			glyphData = new PathDictionary();

			fontDescriptor = optionsList[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
			{
				return null;
			}

			PdfCosDictionary cidsysteminfo;

			string registry;
			string ordering;
			string encodingRegistryOrdering;

			encodingRegistryOrdering = "";

			cidsysteminfo = optionsList[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidsysteminfo != null)
			{
				registry = cidsysteminfo.GetKeyValueAsString(PdfNames.Registry, "");
				ordering = cidsysteminfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Example: Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which
				// selects a UCS2 map below.
				encodingRegistryOrdering = registry + "-" + ordering;
			}

			PdfCosName encodingName;

			encodingName = dataSet as PdfCosName;

			if (encodingName != null)
			{
				// Identity-H and Identity-V become two-byte identity maps, horizontal and
				// vertical; any other name is loaded as a predefined CMap by ViewEmulator.
				if (encodingName.Value == "/Identity-H")
				{
					glyphData.ExtractDockingPane = LineSettings.RegisterConfig(true, 2);
				}
				else if (encodingName.Value == "/Identity-V")
				{
					glyphData.ExtractDockingPane = LineSettings.RegisterConfig(false, 2);
				}
				else
				{
					glyphData.ExtractDockingPane = LineSettings.ViewEmulator(encodingName.Value);
				}
			}
			else if (dataSet is PdfCosStream)
			{
				PdfCosName cmapName = ((PdfCosStream) dataSet)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					// An embedded CMap named GB-EUC-H is replaced by GBK-EUC-H, and DLIdent-H is
					// treated as horizontal identity; any other stream is parsed by UncheckAspect.
					if (cmapName.Value == "/GB-EUC-H")
					{
						glyphData.ExtractDockingPane = LineSettings.ViewEmulator("/GBK-EUC-H");
					}
					else if (cmapName.Value == "/DLIdent-H")
					{
						glyphData.ExtractDockingPane = LineSettings.RegisterConfig(true, 2);
					}
				}

				if (glyphData.ExtractDockingPane == null)
				{
					glyphData.ExtractDockingPane = LineSettings.UncheckAspect((PdfCosStream) dataSet);
				}
			}

			string fontSubtype;

			fontSubtype = optionsList.GetKeyValueAsString(PdfNames.Subtype, "");

			// The CID flag is true here, so built-in font substitution and the CourierNew fallback
			// in ListPlugin are skipped.
			ListPlugin(glyphData, fontDescriptor, optionsList.GetKeyValueAsString(PdfNames.BaseFont, ""), fontSubtype, true, wrapperEnabled);

			DatabaseSet font;

			font = glyphData.CopyDevice.DeletePane;

			if (font == null)
			{
				return null;
			}

			ControlDesigner swap_platform_encoding;

			swap_platform_encoding = font.SaveNetwork;

			PdfCosStream modifierStateFactory = optionsList[PdfNames.CIDToGIDMap] as PdfCosStream;

			// Each CID maps to a big-endian 16-bit glyph id. Example: bytes 00 03 01 0A give [3,
			// 266]. An odd trailing byte is ignored.
			if (modifierStateFactory != null)
			{
				PdfStream preferencesModule = modifierStateFactory.DecodedStream;
				glyphData.CleanOptions = new ushort[preferencesModule.Length / 2];

				for (int i = 0; i < glyphData.CleanOptions.Length; i++)
				{
					glyphData.CleanOptions[i] = (ushort) ((preferencesModule.ReadByte() << 8) + preferencesModule.ReadByte());
				}
			}
			else if (!glyphData.ToggleBuilder)
			{
				font.DisableActivity();

				switch (encodingRegistryOrdering)
				{
					case "Adobe-CNS1":
						glyphData.DeleteOutline = LineSettings.ViewEmulator("/Adobe-CNS1-UCS2");
						break;
					case "Adobe-GB1":
						glyphData.DeleteOutline = LineSettings.ViewEmulator("/Adobe-GB1-UCS2");
						break;
					case "Adobe-Japan1":
						glyphData.DeleteOutline = LineSettings.ViewEmulator("/Adobe-Japan1-UCS2");
						break;
					case "Adobe-Japan2":
						glyphData.DeleteOutline = LineSettings.ViewEmulator("/Adobe-Japan2-UCS2");
						break;
					case "Adobe-Korea1":
						glyphData.DeleteOutline = LineSettings.ViewEmulator("/Adobe-Korea1-UCS2");
						break;
				}
			}

			// An Encoding that is neither a name nor a stream leaves no map; such a font is not
			// loaded.
			if (glyphData.ExtractDockingPane == null)
			{
				return null;
			}

			glyphData.RegisterAssembly = glyphData.ExtractDockingPane.DeletePane;

			// For these two font kinds, CleanOptions is rebuilt from a freshly decoded CIDToGIDMap
			// stream using PdfNumberReader.ReadUShort with the 64-byte buffer.
			if (swap_platform_encoding == ControlDesigner.optionsList || swap_platform_encoding == ControlDesigner.childOptions)
			{
				modifierStateFactory = optionsList[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (modifierStateFactory != null)
				{
					byte[] data = new byte[64];
					PdfStream preferencesModule = modifierStateFactory.DecodedStream;
					glyphData.CleanOptions = new ushort[preferencesModule.Length / 2];

					for (int i = 0; i < glyphData.CleanOptions.Length; i++)
					{
						glyphData.CleanOptions[i] = PdfNumberReader.ReadUShort(preferencesModule, data);
					}
				}
			}

			ushort DW;

			// DW defaults to 1000 and is cast to ushort. It becomes the width of the catch-all
			// range 0..65535.
			DW = (ushort) optionsList.GetKeyValueAsNumber(PdfNames.DW, 1000);

			glyphData.SaveSymbol = new int[] {0, 65535, DW};

			PdfCosArray W = optionsList[PdfNames.W] as PdfCosArray;

			PdfCosArray bottomUi;

			bottomUi = optionsList[PdfNames.W2] as PdfCosArray;

			// Parses W into triples [first, last, width], kept sorted by first code. The form c
			// [w0 w1 ...] adds one triple per CID c+k, and the form cFirst cLast w adds one range.
			// Example: [1 [500 600] 10 20 300] gives {1,1,500, 2,2,600, 10,20,300}, then {0,0,0}
			// is prefixed because the first start is not 0.
			if (W != null)
			{
				List<int> widths = new List<int>();

				PdfCosArray s;
				int n;
				int j;
				int cj;
				int k;
				int c1;
				int w1;

				s = null;
				n = 0;

				c1 = W.Length;

				for (int i = 0; i + 1 < c1; i++)
				{
					j = (ushort) W.GetElementAsNumber(i);
					s = W[i + 1] as PdfCosArray;

					n = widths.Count;

					// Walks the existing triples from the end and stops at the first whose start
					// is at or below j. New entries go just after it, which keeps the list ordered
					// even when W lists codes out of order.
					for (k = widths.Count - 3; k >= 0; k -= 3)
					{
						if (j >= widths[k])
						{
							break;
						}
						else
						{
							n = k;
						}
					}

					if (s != null)
					{
						int total = s.Length;

						for (k = 0; k < total; k++)
						{
							cj = (int) s.GetElementAsNumber(k);

							widths.Insert(n++, (ushort) (j + k));
							widths.Insert(n++, (ushort) (j + k));
							widths.Insert(n++, cj);
						}
						i++;
					}
					else
					{
						// The range form needs two more numbers; a truncated tail ends parsing.
						if (i + 2 >= c1)
						{
							break;
						}

						cj = (int) W.GetElementAsNumber(i + 1);
						w1 = (int) W.GetElementAsNumber(i + 2);

						widths.Insert(n++, j);
						widths.Insert(n++, cj);
						widths.Insert(n++, w1);
						i += 2;
					}
				}

				if (widths.Count > 0 && widths[0] != 0)
				{
					widths.InsertRange(0, new int[] {0, 0, 0});
				}

				glyphData.DetachSolution = widths.ToArray();
			}

			// Parses W2 into five-int records kept sorted by first code, using the same backward
			// search as W. The array form yields (c+k, c+k, then its three numbers in order). The
			// range form yields the start followed by the next four numbers in array order. When
			// the first start is not 0, a zero record is prefixed.
			if (bottomUi != null)
			{
				List<int> widths2 = new List<int>();

				PdfCosArray s;
				int n;
				int j;
				int k;
				int i;
				int width;
				int positionY, positionX;

				s = null;
				n = 0;

				int totalW2 = bottomUi.Length;

				for (int r = 0; r + 1 < totalW2; r++)
				{
					j = (ushort) bottomUi.GetElementAsNumber(r);
					s = bottomUi[r + 1] as PdfCosArray;

					n = widths2.Count;

					for (i = widths2.Count - 5; i >= 0; i -= 5)
					{
						if (j >= widths2[i])
						{
							break;
						}
						else
						{
							n = i;
						}
					}

					if (s != null)
					{
						// Integer division drops one or two trailing numbers that do not form a
						// full group of three.
						int total = s.Length/3;

						for (k = 0; k < total; k++)
						{
							width = (int) s.GetElementAsNumber(3*k);
							positionY = (int) s.GetElementAsNumber(3*k + 1);
							positionX = (int) s.GetElementAsNumber(3*k + 2);

							widths2.Insert(n++, (ushort) (j + k));
							widths2.Insert(n++, (ushort) (j + k));
							widths2.Insert(n++, width);
							widths2.Insert(n++, positionY);
							widths2.Insert(n++, positionX);
						}
						r++;
					}
					else
					{
						if (r + 4 >= totalW2)
						{
							break;
						}

						width = (int) bottomUi.GetElementAsNumber(r + 1);
						positionY = (int) bottomUi.GetElementAsNumber(r + 2);
						positionX = (int) bottomUi.GetElementAsNumber(r + 3);
						int c = (int) bottomUi.GetElementAsNumber(r + 4);
						widths2.Insert(n++, j);
						widths2.Insert(n++, width);
						widths2.Insert(n++, positionY);
						widths2.Insert(n++, positionX);
						widths2.Insert(n++, c);
						r += 4;
					}
				}

				if (widths2.Count > 0)
				{
					if (widths2[0] != 0)
					{
						widths2.InsertRange(0, new int[] {0, 0, 0, 0, 0});
					}
				}

				glyphData.AllocateDomain = widths2.ToArray();
			}

			return glyphData;
		}

		 /// <summary>
		 /// Builds a Type3 font: creates an empty "/Type3" font and sets its matrix and box from
		 /// FontMatrix (only when it has 6 entries) and FontBBox (only when it has 4). It then
		 /// builds the encoding and width tables and passes CharProcs to the font.
		 /// </summary>
		 internal static PathDictionary ShowProcess(PdfCosDictionary optionsList)
		{
			string basefont;

			basefont = optionsList.GetKeyValueAsString(PdfNames.BaseFont, "");

			PathDictionary fontData;

			fontData = new PathDictionary();
			fontData.CopyDevice = RegistryToken.EditResource(null, "/Type3", "", 0, false, false, false);

			AddinHelper t3font;

			t3font = fontData.CopyDevice.DeletePane as AddinHelper;

			PdfCosArray fontMatrix;

			fontMatrix = optionsList[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				if (fontMatrix.Length == 6)
				{
					double[] m;

					m = DirectoryInvoker.ShowPage(fontMatrix);

					t3font.CloseStore = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
				}
			}

			PdfCosArray fontBBox;

			fontBBox = optionsList[PdfNames.FontBBox] as PdfCosArray;

			if (fontBBox != null)
			{
				if (fontBBox.Length == 4)
				{
					t3font.ClearReference = DirectoryInvoker.ShowPage(fontBBox);
				}
			}

			// The box, whether from FontBBox or as already held by the font, is replaced by its
			// transform through CloseStore.
			t3font.ClearReference = t3font.CloseStore.TransformRectangle(t3font.ClearReference[0], t3font.ClearReference[1], t3font.ClearReference[2], t3font.ClearReference[3]);

			InsertProject(fontData, optionsList);
			// Widths are scaled by M11*1000. Example: M11 0.001 gives scale 1, so widths pass
			// through unchanged; M11 0.01 gives scale 10, so a width of 50 becomes 500.
			RemoveStub(fontData, optionsList, t3font.CloseStore.M11*1000);

			PdfCosDictionary charProcs;

			charProcs = optionsList[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				t3font.ExtractActivator(charProcs);
			}

			return fontData;
		}
	}
}
