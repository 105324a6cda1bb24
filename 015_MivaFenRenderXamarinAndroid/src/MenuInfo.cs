/*
 * Turns PDF font dictionaries into ControlStack font objects for the renderer: CopyBitmap handles
 * simple fonts, UnregisterIcon handles composite fonts through their first descendant, and
 * ReplaceWindow handles Type3 fonts. Each path first puts a font program into ShowStream, taken
 * from an embedded FontFile stream, a substitution mapping, a standard font or a system font. It
 * then builds a 256-entry code-to-glyph map in BuildEncoding and a width table in LoadWidths; CID
 * fonts instead get a CMap, a CID-to-GID map and W/W2 range tables. A PdfFontSubstitution passed
 * in keeps its ReduceTeltanex cache across calls, so the first font loaded for a mapping key lends
 * its program to later fonts.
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

namespace MivaFen.Render.Xamarin.Android
{
	internal class MenuInfo
	{
		/// <summary>
		/// Loads a simple font. A FontDescriptor selects the full program search in LoadDescriptor;
		/// without one, only a standard font by BaseFont is tried. Returns null when no program
		/// could be loaded.
		/// </summary>
		internal static ControlStack CopyBitmap(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when /Encoding is absent or is a name rather than a dictionary; it is only
			// passed on in the branch without a descriptor.
			var builtInEncoding = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

			var result = new ControlStack();
			var fontDescriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor != null)
			{
				LoadDescriptor(result, fontDescriptor, baseFont, subtype, false, substitution);
			}
			else
			{
				// For this one base font name the built-in encoding is forced, whatever /Encoding
				// holds.
				if (baseFont == ClientSettings.UnregisterIcon(37511))
					builtInEncoding = true;
				LoadStandardFont(result, baseFont, false, builtInEncoding);
			}

			// BuildEncoding and LoadWidths dereference ShowStream.ReplaceWindow, so the method
			// must stop here when no program loaded.
			if (result.ShowStream.ReplaceWindow == null)
				return null; // can't load font

			// Encoding must run before widths: the branch in LoadWidths without /Widths reads the
			// program's NavigatePackage, which BuildEncoding assigns.
			BuildEncoding(result, fontDictionary);

			LoadWidths(result, fontDictionary);

			return result;
		}

		/// <summary>
		/// Loads a Type0 font from its first DescendantFonts entry only. Returns null when that
		/// entry is missing, is not a dictionary, or its Subtype is neither CIDFontType0 nor
		/// CIDFontType2.
		/// </summary>
		internal static ControlStack UnregisterIcon(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			PdfCosArray descendantFontsArray = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendantFontsArray == null || descendantFontsArray.Length == 0)
				return null;

			var descendantFontsDictionary = descendantFontsArray[0] as PdfCosDictionary;

			if (descendantFontsDictionary == null)
				return null;

			string subType = descendantFontsDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subType != "CIDFontType0" && subType != "CIDFontType2")
				return null;

			var encoding = fontDictionary[PdfNames.Encoding];
			var toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			var parentBaseFontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			var childBaseFontName = descendantFontsDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			// the descendant font takes the base font name of the parent
			if (parentBaseFontName != childBaseFontName)
			{
				// This writes into the descendant dictionary itself, so later reads of that
				// dictionary see the parent's name.
				descendantFontsDictionary[PdfNames.BaseFont] = new PdfCosName(parentBaseFontName);
			}

			var res = LoadCidFont(descendantFontsDictionary, encoding, toUnicode, substitution);

			return res;
		}

		/// <summary>
		/// Copies the descriptor metrics and then tries program sources in a fixed priority: the
		/// symbol substitution key, the BaseFont-plus-suffix key, the embedded FontFile, an exact
		/// BaseFont mapping, the catch-all mapping key, a standard font, and a system font. Non-CID
		/// fonts that still lack a program fall back to Arial.
		/// </summary>
		private static void LoadDescriptor(ControlStack font, PdfCosDictionary descriptor, string baseFont, string subtype, bool cidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;
			if (fontName == "")
				fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");

			font.TestResource = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0); // FontDescriptor::Flags
			font.NavigateLine = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0); // FontDescriptor::ItalicAngle
			font.ShowOutline = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0); // FontDescriptor::Ascent
			font.ExtractResource = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0); // FontDescriptor::Descent
			font.ReplaceBookmark = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0); // FontDescriptor::CapHeight
			font.LoadTeltanex = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0); // FontDescriptor::XHeight
			font.PublishMenu = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0); // FontDescriptor::MissingWidth
			var ff1 = descriptor[PdfNames.FontFile] as PdfCosStream;
			var ff2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
			var ff3 = descriptor[PdfNames.FontFile3] as PdfCosStream;
			// Precedence is FontFile, then FontFile2, then FontFile3. FormatControl records
			// whether an embedded stream exists; each substitution branch resets it to false.
			var ff = ff1 != null ? ff1 : ff2 != null ? ff2 : ff3; // no check for FontFile3.Subtype
			font.FormatControl = ff != null;
			var loaded = false; // true - a substituted or standard font is used
			// These two mapping keys are checked before the embedded program, so a match overrides
			// any embedded font data.
			if (substitution != null)
			{
				// Substitution loads are cached in ReduceTeltanex by key. The first font loaded for
				// a key owns the program, and later fonts share its ShowStream.
				if (substitution.Mappings.ContainsKey("\u0000\u0000-Symbol"))
				{
					if (!substitution.ReduceTeltanex.ContainsKey("\u0000\u0000-Symbol"))
					{
						// Mapping values are streams loaded through the non-embedded overload. The
						// ControlStack that loads first becomes the cache entry, and every later
						// font reuses its ShowStream.
						LoadFontProgram(font, fontName, subtype, substitution.Mappings["\u0000\u0000-Symbol"], false, cidFont);
						substitution.ReduceTeltanex["\u0000\u0000-Symbol"] = font;
					}
					font.ShowStream = substitution.ReduceTeltanex["\u0000\u0000-Symbol"].ShowStream;
					font.FormatControl = false;
					loaded = true;
				}
				else if (substitution.Mappings.ContainsKey(baseFont + ClientSettings.UnregisterIcon(42025)))
				{
					// The key is BaseFont with a fixed suffix appended; it is cached and shared in
					// the same way as the symbol key.
					if (!substitution.ReduceTeltanex.ContainsKey(baseFont + ClientSettings.UnregisterIcon(42025)))
					{
						LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont + ClientSettings.UnregisterIcon(42025)], false, cidFont);
						substitution.ReduceTeltanex[baseFont + ClientSettings.UnregisterIcon(42025)] = font;
					}
					font.ShowStream = substitution.ReduceTeltanex[baseFont + ClientSettings.UnregisterIcon(42025)].ShowStream;
					font.FormatControl = false;
					loaded = true;
				}
			}

			if (!loaded)
			{
				if (ff != null)  // may be listed but not embedded
				{
					// load embedded
					LoadFontProgram(font, fontName, subtype, ff, cidFont);
				}
				else
				{
					// Without embedded data, an exact BaseFont mapping wins over the catch-all
					// key; both share programs through ReduceTeltanex.
					if (substitution != null)
					{
						if (substitution.Mappings.ContainsKey(baseFont))
						{
							if (!substitution.ReduceTeltanex.ContainsKey(baseFont))
							{
								LoadFontProgram(font, fontName, subtype, substitution.Mappings[baseFont], false, cidFont);
								substitution.ReduceTeltanex[baseFont] = font;
							}
							font.ShowStream = substitution.ReduceTeltanex[baseFont].ShowStream;
							font.FormatControl = false;
							loaded = true;
						}
						else if (substitution.Mappings.ContainsKey("\u0000\u0000-"))
						{
							if (!substitution.ReduceTeltanex.ContainsKey("\u0000\u0000-"))
							{
								LoadFontProgram(font, fontName, subtype, substitution.Mappings["\u0000\u0000-"], false, cidFont);
								substitution.ReduceTeltanex["\u0000\u0000-"] = font;
							}
							font.ShowStream = substitution.ReduceTeltanex["\u0000\u0000-"].ShowStream;
							font.FormatControl = false;
							loaded = true;
						}
					}

					// A standard font is tried only for non-CID fonts whose name ExitEditor
					// accepts and whose subtype is not TrueType; TrueType falls through to a
					// system font.
					if (!loaded && !cidFont)
					{
						if (ResourceContext.ExitEditor(fontName))
						{
							if (subtype != "TrueType")
							{
								LoadStandardFont(font, baseFont, true, false);
								loaded = true;
							}
						}
					}

					if (!loaded)
						LoadSystemFont(font, baseFont, subtype, true, cidFont);
				}
			}

			// CID fonts get no Arial fallback, so a CID font with no program leads LoadCidFont to
			// return null.
			if (font.ShowStream == null || font.ShowStream.ReplaceWindow == null)
			{
				if (!cidFont)
					LoadStandardFont(font, "Arial", false, false);
			}
		}

		/// <summary>
		/// Overwrites TestResource with the program's own flags, replacing the descriptor Flags;
		/// BuildEncoding reads the symbolic bit from this value.
		/// </summary>
		private static void LoadStandardFont(ControlStack font, string baseFont, bool fromDescriptor, bool builtInEncoding)
		{
			font.FormatControl = false;
			font.ShowStream = ProcessConverter.OrderContext(null, "", baseFont, 0, true, false, builtInEncoding);
			if (font.ShowStream.ReplaceWindow != null)
				font.TestResource = font.ShowStream.ReplaceWindow.AttachTextFile;
		}

		private static void LoadSystemFont(ControlStack font, string baseFont, string subtype, bool fromDescriptor, bool cidFont)
		{
			font.FormatControl = false;
			font.ShowStream = ProcessConverter.OrderContext(null, subtype, baseFont, 0, true, cidFont, false);
		}

		/// <summary>
		/// Opens the decoded stream of a PDF font file and loads it as embedded data.
		/// </summary>
		private static bool LoadFontProgram(ControlStack font, string fontName, string subtype, PdfCosStream fontFile, bool cidFont)
		{
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype); // the font file may declare its own subtype
			var tf = fontFile.DecodedStream;
			return LoadFontProgram(font, fontName, subtype, tf, true, cidFont);
		}

		private static bool LoadFontProgram(ControlStack font, string fontName, string subtype, Stream fontData, bool embedded, bool cidFont)
		{
			// The position is restored after the load, so later reads of the same stream start
			// from the same offset.
			long pos = fontData.Position;
			font.FormatControl = embedded;
			font.ShowStream = ProcessConverter.OrderContext(fontData, subtype, fontName, 0, true, cidFont, false);
			fontData.Position = pos;
			return font.ShowStream != null;
		}

		/// <summary>
		/// Chooses a cmap subtable, builds a 256-entry table of glyph names (bases), and fills mapp
		/// with a glyph index per character code. The results go to font.ExtractTeltanex and to the
		/// program's NavigatePackage.
		/// </summary>
		private static void BuildEncoding(ControlStack font, PdfCosDictionary fontDictionary)
		{
			QueueCollection fse = font.ShowStream.ReplaceWindow;
			int i = 0;
			// Bit 3 (value 4) of the flags.
			bool symbolic = (font.TestResource & 4) == 4; // Symbolic flag

			OtfEncodingRecordTable imap = null;
			// The first subtable is the default when no later rule matches.
			if (fse.UncheckPartition != null)
			{
				if (fse.UncheckPartition.Length != 0)
				{
					imap = fse.UncheckPartition[0];
				}
			}
			ClientResolver imt = fse.UpdateLine;
			if (fse.UncheckPartition != null)
			{
				// Later matches override earlier ones, so subtable order matters. For the default
				// kind on a non-symbolic font, subtables (3,0), (1,0), (3,1) end with (3,1). A
				// symbolic font also accepts (3,0).
				for (i = 0; i < fse.UncheckPartition.Length; i++)
				{
					OtfEncodingRecordTable enc = fse.UncheckPartition[i];
					if (imt == ClientResolver.lastVariable)
					{
						if (enc.PlatformID == 7)
						{
							imap = enc;
						}
						else if (enc.PlatformID == 3)
						{
							if (enc.EncodingID == 1)
								imap = enc;
						}
					}
					else if (imt == default(ClientResolver))
					{
						if (enc.PlatformID == 1)
						{
							if (enc.EncodingID == 0)
							{
								imap = enc;
								continue;
							}
						}
						if (enc.PlatformID == 3)
						{
							if (enc.EncodingID == 1)
							{
								imap = enc;
								continue;
							}
						}

						if (symbolic)
						{
							if (enc.PlatformID == 3)
							{
								if (enc.EncodingID == 0)
								{
									imap = enc;
								}
							}
						}
					}
				}
			}
			// ViewDevice changes only when a subtable was picked.
			if (imap != null)
				fse.ViewDevice = imap;

			int imin = 0;
			// mapp starts at all zeros and bases at 256 nulls; the passes below fill only what
			// they can resolve.
			ushort[] mapp = new ushort[256];
			string[] bases = new string[256];
			var encoding = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (encoding != null)
			{
				bases = DriveSerializer.CleanDatabase(encoding.Value);
			}
			else
			{
				var encDict = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (encDict != null)
				{
					var baseEncoding = encDict[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						bases = DriveSerializer.CleanDatabase(baseEncoding.Value);
					}
					else
					{
						// With no BaseEncoding, a fixed table is used only for non-embedded,
						// non-symbolic fonts; otherwise bases stays empty before Differences.
						if (!font.FormatControl && !symbolic)
						{
							//non-symbolic, no embed
							bases = DriveSerializer.CleanDatabase(ClientSettings.UnregisterIcon(37404));
						}
					}
					var diffs = encDict[PdfNames.Differences] as PdfCosArray;
					if (diffs != null)
					{
						// A number sets the current code, and each following name fills it and
						// advances. For [32 /space /exclam 65 /A], code 32 gets "space", 33 gets
						// "exclam", and 65 gets "A". Each name loses its first character; names of
						// length one or less are skipped without advancing, and codes outside the
						// table are ignored.
						for (i = 0; i < diffs.Length; i++)
						{
							var difEntry = diffs[i] as PdfCosNumber;
							if (difEntry != null)
							{
								imin = (int)difEntry.Value;
							}
							var difName = diffs[i] as PdfCosName;
							if (difName != null && imin >= 0 && imin < bases.Length)
							{
								if (difName.Value.Length > 1)
									bases[imin++] = difName.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					if (font.FormatControl && fse.UpdateLine == ClientResolver.lastVariable)
					{
						// for embedded we want to use original font-side encoding, not a standard from PDF reference
						bases = (fse as WindowEventArgs).NavigatePackage;
					}
					else if (!font.FormatControl && !symbolic)
					{
						//non-symbolic, no embed
						bases = DriveSerializer.CleanDatabase(ClientSettings.UnregisterIcon(37404));
					}
					else if (fse.ViewDialog == ClientSettings.UnregisterIcon(42102))
					{
						// The program's ViewDialog value is compared with two fixed strings to
						// choose a table.
						bases = DriveSerializer.CleanDatabase(ClientSettings.UnregisterIcon(3515));
					}
					else if (fse.ViewDialog == ClientSettings.UnregisterIcon(42115))
					{
						bases = DriveSerializer.CleanDatabase(ClientSettings.UnregisterIcon(37511));
					}
				}
			}

			fse.NavigatePackage = bases; // bind requested encoding table

			for (i = 0; i < 256; i++) // Scan for CHAR codes
				mapp[i] = (ushort)fse.CleanEditor(i);

			// The kind used for mapping is recomputed from the PDF Subtype and the program's
			// class. An unrecognised subtype keeps the program's UpdateLine value used for
			// subtable selection.
			string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subType == "Type1" || subType == "MMType1")
			{
				imt = ClientResolver.lastVariable;

				if (fse is ToolboxCollection)
				{
					imt = (fse as ToolboxCollection).CloneToolbar;
				}
				if (fse is ResourceService)
				{
					imt = ClientResolver.lockHeader;
				}
			}
			else
			if (subType == "TrueType")
			{
				if (fse is ResourceContext || fse is ToolboxInfo)
				{
					imt = ClientResolver.lastVariable;
				}
				else if (fse is ToolboxCollection)
				{
					imt = (fse as ToolboxCollection).CloneToolbar;
				}
				else
				{
					imt = ClientResolver.lockHeader;
				}
			}
			else
			if (subType == "CIDFontType0")
			{
				imt = ClientResolver.lastVariable;
			}
			else
			if (subType == "CIDFontType2")
			{
				imt = ClientResolver.lockHeader;
			}

			// Names resolve through DisposeBuilder. Codes without a name keep their code-based
			// glyph.
			if (imt == ClientResolver.lastVariable)
			{
				for (i = 0; i < 256; i++)
				{
					if (bases[i] != null)
					{
						mapp[i] = (ushort)fse.DisposeBuilder(bases[i]);
					}
				}
			}
			else
			if (imt == default(ClientResolver))
			{
				// For a non-symbolic font with a Microsoft subtable, each name maps to a Unicode
				// value through the Adobe Glyph List, which is then looked up by code. A name not
				// in the list yields glyph 0.
				if (!symbolic && fse.ViewDevice != null && fse.ViewDevice.PlatformID == 3) // microsoft [try agl]
				{
					for (i = 0; i < 256; i++)
					{
						if (bases[i] != null)
						{
							int gi = PdfAdobeGlyphList.LookupGlyphCode(bases[i]);
							if (gi == 0)
								mapp[i] = 0; // no such charname in AGL
							else
								mapp[i] = (ushort)fse.CleanEditor(gi);
						}
					}
				}
				else
				if (!symbolic && fse.ViewDevice != null && fse.ViewDevice.PlatformID == 1) // macintosh [try mac os roman names]
				{
					for (i = 0; i < 256; i++)
					{
						if (bases[i] != null)
						{
							// The name's position in DriveSerializer.activeSession is used as the
							// character code for the lookup.
							imin = Array.IndexOf(DriveSerializer.activeSession, bases[i]);
							if (imin <= 0) // NOT FOUND (also for '.notdef')
							{
								mapp[i] = (ushort)fse.DisposeBuilder(bases[i]);
							}
							else
							{
								mapp[i] = (ushort)fse.CleanEditor(imin);
							}
						}
					}
				}
				else
				if (fse.ViewDevice == null || fse.ViewDevice.Encoding != PdfFontEncoding.Custom)
				{
					// Applies unless the chosen subtable is Custom: name lookup first, falling
					// back to the code when the name gives 0. A Custom subtable keeps the initial
					// scan.
					for (i = 0; i < 256; i++) // like a symbolic
					{
						if (bases[i] != null)
						{
							mapp[i] = (ushort)fse.DisposeBuilder(bases[i]);
							if (mapp[i] == 0)
								mapp[i] = (ushort)fse.CleanEditor(i);
						}
					}
				}
			}

			// fill in missing names from base encoding
			for (i = 0; i < 256; i++)
			{
				// A code that has a glyph but no name takes its name from NavigatePackage, or
				// otherwise from DriveSerializer.containerDisposed at the same index.
				if (mapp[i] != 0 && bases[i] == null)
				{
					if (fse.NavigatePackage != null)
					{
						if (fse.NavigatePackage[i] != null)
						{
							bases[i] = fse.NavigatePackage[i];
							continue;
						}
					}
					bases[i] = DriveSerializer.containerDisposed[i];
				}
			}
			fse.NavigatePackage = bases;

			font.ExtractTeltanex = mapp;
			// JoinConfig gets 1 as its second argument here; LoadCidFont passes 2 for the Identity
			// CMaps.
			font.ResolveMethod = Resource.JoinConfig(true, 1);

			// Only a named /Encoding is recorded here; a dictionary leaves DisconnectBookmark
			// unset.
			if (encoding != null)
				font.ResolveMethod.DisconnectBookmark = encoding.Value;
		}

		private static void LoadWidths(ControlStack font, PdfCosDictionary fontDictionary)
		{
			// Simple fonts use PDF widths unscaled.
			LoadWidths(font, fontDictionary, 1);
		}

		private static void LoadWidths(ControlStack font, PdfCosDictionary fontDictionary, double scale)
		{
			// Slot 2 of ClearStream holds the default width, set from MissingWidth and truncated
			// to ushort.
			font.ClearStream[2] = (ushort)font.PublishMenu;

			var widthsList = fontDictionary[PdfNames.Widths] as PdfCosArray;
			if (widthsList != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An invalid range collapses to the single code 0. For FirstChar 32 and LastChar
				// 126, 95 triples are allocated (285 ints); if /Widths has only 90 entries, the
				// last 5 triples stay zero.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}
				int adv = 0;
				// Each triple is {first code, last code, width}, and here first equals last.
				font.AddMenu = new int[3 * (lastChar - firstChar + 1)];
				int len = lastChar - firstChar + 1;
				if (len > widthsList.Length) // fewer widths than codes
					len = widthsList.Length;
				for (int i = 0; i < len; i++)
				{
					// For Type3 fonts the scale is FontMatrix M11 × 1000, so M11 = 0.001 gives 1
					// and width 500 stays 500.
					adv = (int)(widthsList.GetElementAsNumber(i) * scale); // 1000 * FontMatrix.ScaleX
					font.AddMenu[3 * i] = i + firstChar;
					font.AddMenu[3 * i + 1] = i + firstChar;
					font.AddMenu[3 * i + 2] = adv;
				}
			}
			else
			{
				// This replaces ClearStream and overrides the MissingWidth assigned above. The
				// width table then comes from EnableBookmark, using the font name (or a fixed
				// fallback) and the names set by BuildEncoding.
				font.ClearStream = new int[1 * 3] { 0, 65535, 1000 }; // default width override
				string fontName = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (fontName == "") fontName = ClientSettings.UnregisterIcon(3386);
				font.AddMenu = ResourceContext.EnableBookmark(fontName, font.ShowStream.ReplaceWindow.NavigatePackage);
			}
		}

		/// <summary>
		/// Builds a CID font: a CMap in ResolveMethod, the program from the descriptor, a
		/// CID-to-GID map, horizontal widths from W in AddMenu, and vertical metrics from W2 in
		/// PublishDirectory. Returns null without a descriptor or a loadable program.
		/// </summary>
		private static ControlStack LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			var result = new ControlStack();

			var fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null)
				return null;

			// Forms "Registry-Ordering", e.g. "Adobe-Japan1". It stays empty without
			// CIDSystemInfo, and then no case in the switch below matches.
			string systemOrder = "";
			var cidSystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				systemOrder = registry + "-" + ordering;
			}

			var encodingName = encoding as PdfCosName;
			if (encodingName != null)
			{
				// Identity-H and Identity-V are built directly; any other name goes to
				// Resource.ReplaceBookmark.
				if (encodingName.Value == "Identity-H")
				{
					result.ResolveMethod = Resource.JoinConfig(true, 2);
				}
				else
				if (encodingName.Value == "Identity-V")
				{
					result.ResolveMethod = Resource.JoinConfig(false, 2);
				}
				else
				{
					result.ResolveMethod = Resource.ReplaceBookmark(encodingName.Value);
				}
			}
			else
			if (encoding is PdfCosStream)
			{
				// For an embedded CMap, two fixed CMapName values are handled specially; any other
				// stream is parsed by Resource.TestResource.
				var cmapNameEntry = ((encoding as PdfCosStream) as PdfCosDictionary)[PdfNames.CMapName] as PdfCosName;
				if (cmapNameEntry != null)
				{
					if (cmapNameEntry.Value == ClientSettings.UnregisterIcon(42186))
					{
						result.ResolveMethod = Resource.ReplaceBookmark("Embed");
					}
					else
					if (cmapNameEntry.Value == ClientSettings.UnregisterIcon(42205))
						result.ResolveMethod = Resource.JoinConfig(true, 2);
				}
				if (result.ResolveMethod == null)
				{
					result.ResolveMethod = Resource.TestResource(encoding as PdfCosStream);
				}
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			// Passes cidFont = true, so neither a standard font nor the Arial fallback is tried.
			LoadDescriptor(result, fontDescriptor,
							 cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""),
							 subtype,
							 true, substitution);

			var fontProgram = result.ShowStream.ReplaceWindow;
			if (fontProgram == null)
				return null; // can't load font

			ClientResolver fontKind = fontProgram.UpdateLine;

			var cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cidToGidMap != null)
			{
				var strm = cidToGidMap.DecodedStream;
				// The stream holds two big-endian bytes per CID, and an odd trailing byte is
				// dropped by the shift. Bytes 00 05 01 02 give CID 0 → 5 and CID 1 → 258.
				result.ExtractTeltanex = new ushort[(int)strm.Length >> 1];
				for (int i = 0; i < result.ExtractTeltanex.Length; i++)
				{
					result.ExtractTeltanex[i] = (ushort)((strm.ReadByte() << 8) + strm.ReadByte());
				}
			}
			else
			{
				// With no map and no embedded program, NavigateAssembly runs on the program and an
				// ordering-specific table goes to ListView. Unknown orderings leave ListView
				// unset.
				if (!result.FormatControl)
				{
					fontProgram.NavigateAssembly();
					switch (systemOrder)
					{
						case "Adobe-GB1":
							result.ListView = Resource.ReplaceBookmark(ClientSettings.UnregisterIcon(339));
							break;

						case "Adobe-CNS1":
							result.ListView = Resource.ReplaceBookmark(ClientSettings.UnregisterIcon(372));
							break;

						case "Adobe-Japan1":
							result.ListView = Resource.ReplaceBookmark(ClientSettings.UnregisterIcon(465));
							break;

						case "Adobe-Japan2":
							result.ListView = Resource.ReplaceBookmark(ClientSettings.UnregisterIcon(502));
							break;

						case "Adobe-Korea1":
							result.ListView = Resource.ReplaceBookmark(ClientSettings.UnregisterIcon(539));
							break;
					}
				}
			}
			result.ConnectComponent = result.ResolveMethod.CleanDatabase;

			// For these two program kinds, the map is read again with PdfNumberReader.ReadUShort,
			// and the array built above is replaced.
			if (fontKind == default(ClientResolver) || fontKind == ClientResolver.activeSession)
			{
				var cidToGidMap2 = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMap2 != null)
				{
					byte[] buffer = new byte[64];
					var strm = cidToGidMap2.DecodedStream;
					result.ExtractTeltanex = new ushort[(int)strm.Length >> 1];
					for (int i = 0; i < result.ExtractTeltanex.Length; i++)
					{
						result.ExtractTeltanex[i] = PdfNumberReader.ReadUShort(strm, buffer);
					}
				}
			}

			// DW defaults to 1000 and is truncated to ushort. It covers CIDs 0 to 65535 unless W
			// gives another width.
			int dw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000); // CIDFont::DW
			result.ClearStream = new int[1 * 3] { 0, 65535, dw }; // all CIDs by default have DW width

			// W has two forms. "c [w1 w2 …]" yields one triple per CID, and "cFirst cLast w"
			// yields one range triple. Triples are inserted in order of their first CID.
			var widthsArray = cidFont[PdfNames.W] as PdfCosArray;
			if (widthsArray != null)
			{
				var adv = new List<int>();

				int pos = 0;
				PdfCosArray wa = null;
				int wx;
				int wc0, wc1, wp;
				int wd;
				int wlen = widthsArray.Length;
				for (int i = 0; i < wlen; i++)
				{
					if (i + 1 >= wlen)
						break; // incomplete trailing entry
					wc0 = (ushort)widthsArray.GetElementAsNumber(i); // c.FirstCID
					var anyObj = widthsArray[i + 1];
					wa = anyObj as PdfCosArray;
					pos = adv.Count;
					// The scan goes back from the end and stops at the first triple starting at or
					// below wc0. For W = [10 [500 600] 1 5 300], {1,5,300} goes before {10,10,500}
					// and {11,11,600}.
					for (int j = adv.Count - 3; j >= 0; j -= 3) // {A,A,W} {Ca,Cb,Wab} {Cc,Cd,Wcd} etc.
					{
						if (wc0 >= adv[j])
							break;
						pos = j;
					}
					if (wa != null)
					{
						wd = (int)wa.Length;
						for (wp = 0; wp < wd; wp++)
						{
							wx = (int)wa.GetElementAsNumber(wp);
							adv.Insert(pos++, (ushort)(wc0 + wp)); // c.FirstCID
							adv.Insert(pos++, (ushort)(wc0 + wp)); // c.FirstCID ( = c.LastCID)
							adv.Insert(pos++, wx);
						}
						++i;
					}
					else
					{
						if (i + 2 >= wlen)
							break; // incomplete trailing entry
						// The end CID is not truncated to ushort, unlike the start CID.
						wc1 = (int)widthsArray.GetElementAsNumber(i + 1); // c.LastCID
						wx = (int)widthsArray.GetElementAsNumber(i + 2);
						adv.Insert(pos++, wc0);
						adv.Insert(pos++, wc1);
						adv.Insert(pos++, wx);

						i += 2;
					}
				}

				if (adv.Count > 0)
				{
					// A zero triple is prepended when the first range doesn't start at 0. The
					// example above becomes {0,0,0},{1,5,300},{10,10,500},{11,11,600}.
					if (adv[0] != 0)
						adv.InsertRange(0, new int[3]);
				}

				result.AddMenu = adv.ToArray();
			}

			// W2 records are five ints {first, last, w1y, vx, vy}. The array form takes groups of
			// three numbers, and leftover elements are ignored; the range form needs five numbers.
			var posteriorWidths = cidFont[PdfNames.W2] as PdfCosArray;
			if (posteriorWidths != null)
			{
				int wc0, wc1;
				int w00, w01, w11;
				PdfCosArray wa = null;
				int wp;
				int wlen;
				int j;

				var adv = new List<int>();

				int pos = 0;
				wlen = posteriorWidths.Length;
				for (int i = 0; i < wlen; i++)
				{
					if (i + 1 >= wlen)
						break; // incomplete trailing entry
					wc0 = (ushort)posteriorWidths.GetElementAsNumber(i); // c.FirstCID
					var anyObj = posteriorWidths[i + 1];
					wa = anyObj as PdfCosArray;
					pos = adv.Count;
					for (j = adv.Count - 5; j >= 0; j -= 5) // {A,A,W,WY,WX} {Ca,Cb,Wab,WYab,WXab} {Cc,Cd,Wcd,WYcd,WXcd} etc.
					{
						if (wc0 >= adv[j])
							break;
						pos = j;
					}
					if (wa != null)
					{
						// An inner array of 7 numbers yields 2 records; the seventh number is
						// ignored.
						int wd = wa.Length / 3;
						for (wp = 0; wp < wd; wp++)
						{
							w00 = (int)wa.GetElementAsNumber(3 * wp);
							w01 = (int)wa.GetElementAsNumber(3 * wp + 1);
							w11 = (int)wa.GetElementAsNumber(3 * wp + 2);
							adv.Insert(pos++, (ushort)(wc0 + wp)); // c.FirstCID
							adv.Insert(pos++, (ushort)(wc0 + wp)); // c.FirstCID ( = c.LastCID)
							adv.Insert(pos++, w00);
							adv.Insert(pos++, w01);
							adv.Insert(pos++, w11);
						}
						++i;
					}
					else
					{
						if (i + 4 >= wlen)
							break; // incomplete trailing entry
						wc1 = (int)posteriorWidths.GetElementAsNumber(i + 1); // c.LastCID
						w00 = (int)posteriorWidths.GetElementAsNumber(i + 2);
						w01 = (int)posteriorWidths.GetElementAsNumber(i + 3);
						w11 = (int)posteriorWidths.GetElementAsNumber(i + 4);
						adv.Insert(pos++, wc0);
						adv.Insert(pos++, wc1);
						adv.Insert(pos++, w00);
						adv.Insert(pos++, w01);
						adv.Insert(pos++, w11);

						i += 4;
					}
				}

				if (adv.Count > 0)
				{
					// This prepends one zero record of five ints, the counterpart of the triple
					// added for W.
					if (adv[0] != 0)
						adv.InsertRange(0, new int[5]);
				}

				result.PublishDirectory = adv.ToArray();
			}

			return result;
		}

		/// <summary>
		/// Builds a Type3 font. The program is created without font data and cast to DeploymentSet.
		/// FontMatrix is applied only with exactly 6 numbers and FontBBox only with exactly 4;
		/// otherwise the program's own values remain before the box is transformed.
		/// </summary>
		internal static ControlStack ReplaceWindow(PdfCosDictionary fontDictionary)
		{
			ControlStack result = new ControlStack();
			result.ShowStream = ProcessConverter.OrderContext(null, ClientSettings.UnregisterIcon(3469), "", 0, false, false, false); // base font program for Type3

			DeploymentSet fontProgram = result.ShowStream.ReplaceWindow as DeploymentSet;

			var val = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			if (val != null)
			{
				if (val.Length == 6)
				{
					double[] val_ = NetworkEditor.UnregisterIcon(val);
					fontProgram.JoinStore = new PdfMatrix(val_[0], val_[1], val_[2], val_[3], val_[4], val_[5]);
				}
			}

			val = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (val != null)
			{
				if (val.Length == 4)
				{
					fontProgram.DisableBuilder = NetworkEditor.UnregisterIcon(val);
				}
			}

			// convert to user space
			fontProgram.DisableBuilder = fontProgram.JoinStore.TransformRectangle(
																fontProgram.DisableBuilder[0],
																fontProgram.DisableBuilder[1],
																fontProgram.DisableBuilder[2],
																fontProgram.DisableBuilder[3]);

			BuildEncoding(result, fontDictionary);

			// Widths are in glyph space, so they are scaled by M11 × 1000. FontMatrix [0.01 0 0
			// 0.01 0 0] gives a scale of 10, and width 50 becomes 500.
			LoadWidths(result, fontDictionary, fontProgram.JoinStore.M11 * 1000);

			var charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			// The glyph procedures are handed to the program only when CharProcs is a dictionary.
			if (charProcs != null)
				fontProgram.ExitDeployment(charProcs);

			return result;
		}
	}
}
