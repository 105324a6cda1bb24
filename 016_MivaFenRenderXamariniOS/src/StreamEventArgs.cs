/*
 * Builds MenuItemHelper records for PDF font dictionaries. CloseForm handles simple fonts,
 * CloseMemory handles composite fonts through their first descendant, and CloneDatabase handles
 * fonts built from FontMatrix, FontBBox and CharProcs. In each case ProjectAttribute.DeleteOutline
 * loads a font program into DetachActivity, taking it from an embedded stream, a substitution
 * mapping or a fallback name. Then either CreateEncoding and LoadWidths fill a 256-entry
 * code-to-glyph table and width triples, or LoadCidFont reads the CMap, CIDToGIDMap, W and W2
 * arrays. The PdfFontSubstitution passed in carries RegisterAssistant, a cache shared across
 * calls, so each substituted font program is loaded once.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Services;

using MivaFen.Rendering;
using System.IO;

namespace MivaFen.Render.Xamarin.iOS
{

	/// <summary>
	/// Only static helpers and no fields, so the only state that outlives a call is what is written
	/// into the PdfFontSubstitution and the font dictionaries passed in.
	/// </summary>
	internal class StreamEventArgs
	{
		internal static MenuItemHelper CloseForm(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{
			string font_base_font = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string font_subtype = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is missing or is not a dictionary, such as a name. Without a
			// descriptor this becomes useBuiltInEncoding.
			bool encoding_dict = (fontDict[PdfNames.Encoding] as PdfCosDictionary) == null;


			MenuItemHelper metrics = new MenuItemHelper();

			PdfCosDictionary font_dict_sec = fontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (font_dict_sec != null)
			{
				LoadFontDescriptor(metrics, font_dict_sec, font_base_font, font_subtype, false, substitution);
			}
			else
			{
				// When the base font equals the name returned for 37318, the built-in encoding is
				// used whatever the Encoding entry holds.
				if (font_base_font == DriveStack.CloseMemory(37318))
				{
					encoding_dict = true;
				}

				LoadStandardFont(metrics, font_base_font, false, encoding_dict);
			}

			// CreateEncoding and LoadWidths dereference DetachActivity.AllocateSymbol, so a font
			// whose program did not load ends here with null.
			if (metrics.DetachActivity.AllocateSymbol == null)
			{
				return null;
			}

			// Must run before LoadWidths, because the fallback there reads
			// AllocateSymbol.ProcessIcon, which CreateEncoding sets to the final glyph-name table.
			CreateEncoding(metrics, fontDict);
			LoadWidths(metrics, fontDict);

			return metrics;
		}

		internal static MenuItemHelper CloseMemory(PdfCosDictionary fontDict, PdfFontSubstitution substitution)
		{

			// Only the first DescendantFonts entry is used. An empty or missing array, or a first
			// entry that is not a dictionary, yields null.
			PdfCosArray desc_fonts = fontDict[PdfNames.DescendantFonts] as PdfCosArray;
			if (desc_fonts == null || desc_fonts.Length == 0)
			{
				return null;
			}

			PdfCosDictionary desc_font = desc_fonts[0] as PdfCosDictionary;
			if (desc_font == null)
			{
				return null;
			}

			string subtype = desc_font.GetKeyValueAsString(PdfNames.Subtype, "");

			// Only descendants whose Subtype matches one of these two names are loaded. Any other
			// subtype returns null.
			if (subtype != DriveStack.CloseMemory(41725) && subtype != DriveStack.CloseMemory(41752))
				return null;


			PdfCosObject encoding = fontDict[PdfNames.Encoding];
			PdfCosStream to_unicode = fontDict[PdfNames.ToUnicode] as PdfCosStream;

			string font_base_font = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			string desc_font_base_font = desc_font.GetKeyValueAsString(PdfNames.BaseFont, "");

			if (font_base_font != desc_font_base_font)
			{
				// Writes into the descendant dictionary in place, so the parent's BaseFont stays
				// there for later reads and is what LoadCidFont passes on to LoadFontDescriptor.
				desc_font[PdfNames.BaseFont] = new PdfCosName(font_base_font);
			}

			// The parent's Encoding and ToUnicode go with the descendant, because in a composite
			// font the code map belongs to the parent dictionary.
			return LoadCidFont(desc_font, encoding, to_unicode, substitution);
		}

		private static void LoadFontDescriptor(MenuItemHelper info, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			var font_name = baseFont;

			// An empty BaseFont falls back to the descriptor's FontName. Only the loaders and
			// JoinActivator see this name; substitution keys and the standard and system fallbacks
			// use baseFont unchanged.
			if (font_name == "")
			{
				font_name = descriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// A missing entry defaults to 0. CreateEncoding later treats the 4 bit of Flags, the
			// PDF Symbolic flag, as marking a symbolic font.
			info.CheckStore = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			info.OpenQueue = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			info.BatchBuildFile = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			info.SplitContext = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			info.OrderProcess = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			info.ProcessProject = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			info.HideIcon = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream font_file = descriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream font_file_2 = descriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream font_file_3 = descriptor[PdfNames.FontFile3] as PdfCosStream;

			// FontFile is preferred, then FontFile2, then FontFile3. BatchBuildConfig marks that
			// an embedded program exists, and every substitution branch resets it to false.
			PdfCosStream font_file_ANY = font_file != null ? font_file : font_file_2 != null ? font_file_2 : font_file_3;
			info.BatchBuildConfig = (font_file_ANY != null);

			if (substitution != null)
			{
				// Each substitution branch loads the mapped stream only on first use, with
				// isEmbedded false, and caches this info in RegisterAssistant under the same key.
				// Later calls copy the cached DetachActivity, so all fonts sharing a key share one
				// program. This key is checked first and so overrides even an embedded font file.
				if (substitution.Mappings.ContainsKey(DriveStack.CloseMemory(41779)))
				{
					if (!substitution.RegisterAssistant.ContainsKey(DriveStack.CloseMemory(41779)))
					{
						LoadEmbeddedFont(info, font_name, subtype, substitution.Mappings[DriveStack.CloseMemory(41779)], false, isCidFont);
						substitution.RegisterAssistant[DriveStack.CloseMemory(41779)] = info;
					}

					info.DetachActivity = substitution.RegisterAssistant[DriveStack.CloseMemory(41779)].DetachActivity;
					info.BatchBuildConfig = false;
				}
				else
				{
					// Next comes a mapping keyed by the base font plus a fixed suffix, which also
					// takes precedence over the document's embedded file.
					if (substitution.Mappings.ContainsKey(baseFont + DriveStack.CloseMemory(41832)))
					{
						if (!substitution.RegisterAssistant.ContainsKey(baseFont + DriveStack.CloseMemory(41832)))
						{
							bool found = LoadEmbeddedFont(info, font_name, subtype, substitution.Mappings[baseFont + DriveStack.CloseMemory(41832)], false, isCidFont);
							substitution.RegisterAssistant[baseFont + DriveStack.CloseMemory(41832)] = info;
						}

						info.DetachActivity = substitution.RegisterAssistant[baseFont + DriveStack.CloseMemory(41832)].DetachActivity;
						info.BatchBuildConfig = false;
					}
					else
					{
						// The embedded file is used only when neither override key is mapped. A
						// plain base-font mapping and the second generic key serve only fonts
						// without an embedded file.
						if (font_file_ANY != null)
						{
							LoadEmbeddedFont(info, font_name, subtype, font_file_ANY, isCidFont);
						}
						else
						{
							if (substitution.Mappings.ContainsKey(baseFont))
							{
								if (!substitution.RegisterAssistant.ContainsKey(baseFont))
								{
									bool found = LoadEmbeddedFont(info, font_name, subtype, substitution.Mappings[baseFont], false, isCidFont);
									substitution.RegisterAssistant[baseFont] = info;
								}

								info.DetachActivity = substitution.RegisterAssistant[baseFont].DetachActivity;
								info.BatchBuildConfig = false;
							}
							else
							{
								if (substitution.Mappings.ContainsKey(DriveStack.CloseMemory(41869)))
								{
									if (!substitution.RegisterAssistant.ContainsKey(DriveStack.CloseMemory(41869)))
									{
										bool found = LoadEmbeddedFont(info, font_name, subtype, substitution.Mappings[DriveStack.CloseMemory(41869)], false, isCidFont);
										substitution.RegisterAssistant[DriveStack.CloseMemory(41869)] = info;
									}

									info.DetachActivity = substitution.RegisterAssistant[DriveStack.CloseMemory(41869)].DetachActivity;
									info.BatchBuildConfig = false;
								}
								else
								{
									// The standard-font route applies only to non-CID fonts whose
									// name FormResolver.JoinActivator accepts and whose subtype is
									// not the 3072 name. Every other case goes to LoadSystemFont.
									if (!isCidFont && FormResolver.JoinActivator(font_name) && subtype != DriveStack.CloseMemory(3072))
									{
										LoadStandardFont(info, baseFont, true, false);
									}
									else
									{
										LoadSystemFont(info, baseFont, subtype, true, isCidFont);
									}
								}
							}
						}
					}
				}
			}
			else
			{
				if (font_file_ANY != null)
				{
					LoadEmbeddedFont(info, font_name, subtype, font_file_ANY, isCidFont);
				}
				else
				{
					if (!isCidFont && FormResolver.JoinActivator(font_name) && subtype != DriveStack.CloseMemory(3072))
					{
						LoadStandardFont(info, baseFont, true, false);
					}
					else
					{
						LoadSystemFont(info, baseFont, subtype, true, isCidFont);
					}
				}
			}

			// If every route left no font program, a simple font falls back to one fixed standard
			// font. CID fonts stay empty, and LoadCidFont then returns null.
			if (info.DetachActivity == null || info.DetachActivity.AllocateSymbol == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(info, DriveStack.CloseMemory(41886), false, false);
				}
			}
		}

		/// <summary>
		/// Loads by name with no stream. CheckStore is replaced by the loaded font's
		/// DisconnectDomain, overriding the descriptor Flags that CreateEncoding tests for the
		/// symbolic bit.
		/// </summary>
		private static void LoadStandardFont(MenuItemHelper info, string fontName, bool hasDescriptor, bool useBuiltInEncoding)
		{
			info.BatchBuildConfig = false;
			// Passes no stream, an empty subtype and the caller's choice of built-in encoding.
			info.DetachActivity = ProjectAttribute.DeleteOutline(null, "", fontName, 0, true, false, useBuiltInEncoding);

			if (info.DetachActivity.AllocateSymbol != null)
			{
				info.CheckStore = info.DetachActivity.AllocateSymbol.DisconnectDomain;
			}
		}

		private static void LoadSystemFont(MenuItemHelper info, string fontName, string subtype, bool hasDescriptor, bool isCidFont)
		{
			info.BatchBuildConfig = false;
			// Passes the PDF subtype and the CID flag so the loader can pick a matching program by
			// name.
			info.DetachActivity = ProjectAttribute.DeleteOutline(null, subtype, fontName, 0, true, isCidFont, false);
		}

		private static bool LoadEmbeddedFont(MenuItemHelper info, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// A Subtype stored on the font-file stream dictionary replaces the font's own subtype
			// when present. Otherwise the passed value is kept.
			subtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);

			Stream fstream = fontFile.DecodedStream;

			// Passes the decoded data with isEmbedded true, so BatchBuildConfig records that the
			// program came from the document.
			return LoadEmbeddedFont(info, fontName, subtype, fstream, true, isCidFont);
		}

		private static bool LoadEmbeddedFont(MenuItemHelper info, string fontName, string subtype, Stream fontStream, bool isEmbedded, bool isCidFont)
		{
			// The position is saved and restored around the load so the same stream, such as a
			// substitution mapping reused by later fonts, can be read again from where it was.
			long currect_position = fontStream.Position;
			info.BatchBuildConfig = isEmbedded;
			info.DetachActivity = ProjectAttribute.DeleteOutline(fontStream, subtype, fontName, 0, true, isCidFont, false);
			fontStream.Position = currect_position;
			// Returns true whenever DetachActivity is set, even if its AllocateSymbol is null.
			// Callers test AllocateSymbol themselves.
			return info.DetachActivity != null;
		}

		/// <summary>
		/// Fills the code-to-glyph table in several steps. It selects a cmap record, builds 256
		/// glyph names from the Encoding entry, and seeds every code by direct lookup. It then
		/// picks a lookup mode from the PDF subtype, remaps named codes, and finally fills in names
		/// for mapped codes that lack one. Results go to SearchProcess, ProcessIcon and
		/// IncreaseSolution.
		/// </summary>
		private static void CreateEncoding(MenuItemHelper info, PdfCosDictionary fontDict)
		{
			XmlFileType font = info.DetachActivity.AllocateSymbol;
			int i = 0;
			bool is_symbolic = (info.CheckStore & 4) == 4;

			OtfEncodingRecordTable enc_rec_selected = null;

			if (font.TestFunction != null)
			{
				if (font.TestFunction.Length != 0)
				{
					// The first record is the default. The loop below does not stop early, so the
					// last matching record wins; for example, records (3,1) then (1,0) under
					// nameInstance select (1,0).
					enc_rec_selected = font.TestFunction[0];
				}
			}

			IconFactory map_resolution = font.QuoteDevice;

			if (font.TestFunction != null)
			{
				for (i = 0; i < font.TestFunction.Length; i++)
				{
					OtfEncodingRecordTable enc_rec = font.TestFunction[i];

					if (map_resolution == IconFactory.queryInstance)
					{
						if (enc_rec.PlatformID == 7)
						{
							enc_rec_selected = enc_rec;
						}
						else if (enc_rec.PlatformID == 3 && enc_rec.EncodingID == 1)
						{
							enc_rec_selected = enc_rec;
						}
					}
					else if (map_resolution == IconFactory.nameInstance)
					{
						if (enc_rec.PlatformID == 1 && enc_rec.EncodingID == 0)
						{
							enc_rec_selected = enc_rec;
							// This continue only skips the remaining tests for this record. A
							// later record in the list can still replace the selection.
							continue;
						}

						if (enc_rec.PlatformID == 3 && enc_rec.EncodingID == 1)
						{
							enc_rec_selected = enc_rec;
							continue;
						}

						// The (3,0) record is considered only when the descriptor Flags mark the
						// font symbolic.
						if (is_symbolic && enc_rec.PlatformID == 3 && enc_rec.EncodingID == 0)
						{
							enc_rec_selected = enc_rec;
						}
					}
				}
			}


			if (enc_rec_selected != null)
			{
				// If no record was selected, whatever UnregisterAspect already held is kept.
				font.UnregisterAspect = enc_rec_selected;
			}


			// Create Character Map \ Create Mapping
			int code = 0;
			// Both tables are indexed by the single-byte character code 0 to 255.
			ushort[] mapped_range = new ushort[256];
			string[] glyph_names = new string[256];

			PdfCosName encoding_name = fontDict[PdfNames.Encoding] as PdfCosName;
			if (encoding_name != null)
			{
				// A named Encoding supplies the whole name table, and Differences cannot apply.
				glyph_names = DriveStream.DisableReference(encoding_name.Value);
			}
			else
			{

				PdfCosDictionary diff_dict = fontDict[PdfNames.Encoding] as PdfCosDictionary;
				if (diff_dict != null)
				{
					PdfCosName base_encoding = diff_dict[PdfNames.BaseEncoding] as PdfCosName;
					if (base_encoding != null)
					{
						glyph_names = DriveStream.DisableReference(base_encoding.Value);
					}
					else
					{
						// Without BaseEncoding, non-embedded non-symbolic fonts start from the
						// 37211 table. Otherwise the names stay null until Differences fills them.
						if (info.BatchBuildConfig == false && is_symbolic == false)
						{
							glyph_names = DriveStream.DisableReference(DriveStack.CloseMemory(37211));
						}
					}

					PdfCosArray differences_arr = diff_dict[PdfNames.Differences] as PdfCosArray;
					if (differences_arr != null)
					{
						// A number sets the current code and each name fills that code and then
						// advances it. For example, [32 /a /b 40 /c] gives 32 a, 33 b and 40 c.
						// Names whose code falls outside 0 to 255 are ignored.
						for (i = 0; i < differences_arr.Length; i++)
						{
							PdfCosNumber cos_number = differences_arr[i] as PdfCosNumber;
							if (cos_number != null)
							{
								code = (int)cos_number.Value;
							}


							PdfCosName cos_name = differences_arr[i] as PdfCosName;
							if (cos_name != null)
							{
								if (code >= 0 && code < glyph_names.Length)
								{
									// skip "/" at the begining
									if (cos_name.Value.Length > 1)
									{
										glyph_names[code++] = cos_name.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded queryInstance font uses its own names
					// via ComponentStack.ProcessIcon. A non-embedded non-symbolic font uses the
					// 37211 table. Otherwise the table is chosen by matching SplitPartition
					// against two names, and if neither matches all names stay null.
					if (info.BatchBuildConfig == true && info.DetachActivity.AllocateSymbol.QuoteDevice == IconFactory.queryInstance)
					{
						glyph_names = (info.DetachActivity.AllocateSymbol as ComponentStack).ProcessIcon;
					}
					else if (info.BatchBuildConfig == false && is_symbolic == false)
					{
						glyph_names = DriveStream.DisableReference(DriveStack.CloseMemory(37211));
					}
					else if (info.DetachActivity.AllocateSymbol.SplitPartition == DriveStack.CloseMemory(41909))
					{
						glyph_names = DriveStream.DisableReference(DriveStack.CloseMemory(3137));
					}
					else if (info.DetachActivity.AllocateSymbol.SplitPartition == DriveStack.CloseMemory(41922))
					{
						glyph_names = DriveStream.DisableReference(DriveStack.CloseMemory(37318));
					}
				}
			}

			font.ProcessIcon = glyph_names;


			// First - fill in codes by font encoding columns
			for (i = 0; i < 256; i++)
			{
				// Every code first gets a direct lookup by the code itself. The passes below
				// overwrite only codes that have a glyph name.
				mapped_range[i] = (ushort)font.QuoteProject(i);
			}


			string subtype = fontDict.GetKeyValueAsString(PdfNames.Subtype, "");

			// The PDF Subtype overrides the lookup mode read from the font. For the first two
			// subtypes, an ActivatorAttribute font supplies its own SaveDevice, but a PaneSite
			// font always ends as nameInstance because that test comes later.
			if (subtype == DriveStack.CloseMemory(3042))
			{
				map_resolution = IconFactory.queryInstance;

				if (font is ActivatorAttribute)
				{
					map_resolution = (font as ActivatorAttribute).SaveDevice;
				}

				if (font is PaneSite)
				{
					map_resolution = IconFactory.nameInstance;
				}
			}
			else if (subtype == DriveStack.CloseMemory(3055))
			{
				map_resolution = IconFactory.queryInstance;

				if (font is ActivatorAttribute)
				{
					map_resolution = (font as ActivatorAttribute).SaveDevice;
				}

				if (font is PaneSite)
				{
					map_resolution = IconFactory.nameInstance;
				}
			}
			else if (subtype == DriveStack.CloseMemory(3072))
			{
				// For the 3072 subtype the mode comes from the font's type, while the two CID
				// subtypes below use fixed modes.
				if (font is FormResolver || font is DeploymentStack)
				{
					map_resolution = IconFactory.queryInstance;
				}
				else if (font is ActivatorAttribute)
				{
					map_resolution = (font as ActivatorAttribute).SaveDevice;
				}
				else
				{
					map_resolution = IconFactory.nameInstance;
				}
			}
			else if (subtype == DriveStack.CloseMemory(41725))
			{
				map_resolution = IconFactory.queryInstance;
			}
			else if (subtype == DriveStack.CloseMemory(41752))
			{
				map_resolution = IconFactory.nameInstance;
			}



			// continue filling in codes by map_resolution columns
			if (map_resolution == IconFactory.queryInstance)
			{
				// mapped to symbol range
				for (i = 0; i < 256; i++)
				{
					if (glyph_names[i] != null)
					{
						// In queryInstance mode each named code is looked up by glyph name with
						// DetachDisk.
						mapped_range[i] = (ushort)font.DetachDisk(glyph_names[i]);
					}
				}
			}
			else if (map_resolution == IconFactory.nameInstance)
			{
				// These three branches depend on the selected cmap record's platform and on the
				// symbolic flag. A symbolic font skips the first two.
				if ((is_symbolic == false) && font.UnregisterAspect != null && font.UnregisterAspect.PlatformID == 3)
				{
					// microsoft platform
					// font with symbol encoding declared as font encoding (ignore declaration) - TimesNewRomanPSMT is one example
					for (i = 0; i < 256; i++)
					{
						if (glyph_names[i] != null)
						{
							// The name is turned into a code with the Adobe Glyph List, then
							// looked up. For example, A gives 65 and then QuoteProject(65), while
							// an unknown name gives 0, so the code maps to glyph 0.
							int gi = PdfAdobeGlyphList.LookupGlyphCode(glyph_names[i]);
							if (gi == 0)
							{
								mapped_range[i] = 0;
							}
							else
							{
								mapped_range[i] = (ushort)font.QuoteProject(gi);
							}
						}
					}
				}
				else if ((is_symbolic == false) && font.UnregisterAspect != null && font.UnregisterAspect.PlatformID == 1)
				{
					// apple or many unicode platform
					for (i = 0; i < 256; i++)
					{
						if (glyph_names[i] != null)
						{
							// The position of the name in DriveStream.childFont is used as the
							// code. A missing name (-1) or the first entry (0) falls back to
							// lookup by name.
							code = Array.IndexOf<string>(DriveStream.childFont, glyph_names[i]);
							if (code <= 0) // .notdef or space
							{
								mapped_range[i] = (ushort)font.DetachDisk(glyph_names[i]);
							}
							else
							{
								mapped_range[i] = (ushort)font.QuoteProject(code);
							}
						}
					}
				}
				else if (font.UnregisterAspect == null || font.UnregisterAspect.Encoding != PdfFontEncoding.Symbol) // <- if font symbol mapping has precedence, skip standard encoding mapping
				{
					// PdfDocEncoding / WinAnsiEncoding (standard encoding)
					for (i = 0; i < 256; i++)
					{
						if (glyph_names[i] != null)
						{
							mapped_range[i] = (ushort)font.DetachDisk(glyph_names[i]);
							// use character code if it fails
							if (mapped_range[i] == 0)
							{
								mapped_range[i] = (ushort)font.QuoteProject(i);
							}
						}
					}
				}
			}

			// fill gaps
			for (i = 0; i < 256; i++)
			{
				// Codes that map to a glyph but have no name get the name at the same position in
				// DriveStream.rootCaption.
				if (mapped_range[i] != 0 && glyph_names[i] == null)
				{
					if (font.ProcessIcon != null)
					{
						if (font.ProcessIcon[i] != null)
						{
							glyph_names[i] = font.ProcessIcon[i];
							continue;
						}
					}

					glyph_names[i] = DriveStream.rootCaption[i];
				}
			}

			font.ProcessIcon = glyph_names;

			// The 256-entry table becomes the code-to-glyph map. A named Encoding is also kept on
			// the code map built by DirectoryList.CheckStore(true, 1).
			info.SearchProcess = mapped_range;
			info.IncreaseSolution = DirectoryList.CheckStore(true, 1);

			if (encoding_name != null)
			{
				info.IncreaseSolution.ReplaceProcess = encoding_name.Value;
			}

		}

		private static void LoadWidths(MenuItemHelper info, PdfCosDictionary fontDict)
		{
			// A scale of 1 keeps the PDF widths as given.
			LoadWidths(info, fontDict, 1);
		}


		/// <summary>
		/// Builds DisconnectLine as triples (first code, last code, width). ExtractBuilder's third
		/// slot holds the default width, taken here from MissingWidth.
		/// </summary>
		private static void LoadWidths(MenuItemHelper info, PdfCosDictionary fontDict, double scale)
		{
			info.ExtractBuilder[2] = (ushort)info.HideIcon;

			// Load Glyph widths from font dictionary
			PdfCosArray widths = fontDict[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				int start_char = (int)fontDict.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int last_char = (int)fontDict.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// A FirstChar or LastChar outside 0 to 255, or a reversed pair, collapses to the
				// single code 0, which yields one triple.
				if (start_char < 0 || last_char > 255 || start_char > last_char)
				{
					start_char = last_char = 0;
				}


				int glyph_width = 0;
				info.DisconnectLine = new int[3 * (last_char - start_char + 1)];

				int len = last_char - start_char + 1;
				if (len > widths.Length)
				{
					len = (int)widths.Length;
				}

				// For example, FirstChar 32, LastChar 34 and Widths [250 300 350] give {32,32,250,
				// 33,33,300, 34,34,350}. If Widths is shorter, the remaining triples stay zero.
				// Each width is scaled before truncation to int.
				for (int i = 0; i < len; i++)
				{
					glyph_width = (int)(widths.GetElementAsNumber(i) * scale);
					info.DisconnectLine[3 * i + 0] = i + start_char;
					info.DisconnectLine[3 * i + 1] = i + start_char;
					info.DisconnectLine[3 * i + 2] = glyph_width;
				}
			}
			// create metrics from embded font
			else
			{
				// The default triple, covering codes 0 to 0xFFFF at width 1000, replaces the
				// MissingWidth default set above.
				info.ExtractBuilder = new int[] { 0, 0xFFFF, 1000 };

				string base_font = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (base_font == "")
				{
					base_font = DriveStack.CloseMemory(3008);
				}

				// Widths come from FormResolver.UncheckDockingPane, using the base font name and
				// the glyph names CreateEncoding stored. An empty BaseFont uses a fixed name.
				info.DisconnectLine = FormResolver.UncheckDockingPane(base_font, info.DetachActivity.AllocateSymbol.ProcessIcon);
			}
		}

		/// <summary>
		/// Returns null when there is no FontDescriptor, no font program, or no code map. Otherwise
		/// it returns the CMap, an optional CIDToGIDMap table, and horizontal and vertical metrics
		/// parsed from W and W2.
		/// </summary>
		private static MenuItemHelper LoadCidFont(PdfCosDictionary cidFontDict, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			MenuItemHelper cmap_info = new MenuItemHelper();
			XmlFileType font = null;

			PdfCosDictionary font_dict_sec = cidFontDict[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (font_dict_sec == null)
			{
				return null;
			}


			string search_registry = "";

			PdfCosDictionary cid_system_info = cidFontDict[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cid_system_info != null)
			{
				string cid_reg = cid_system_info.GetKeyValueAsString(PdfNames.Registry, "");
				string cid_order = cid_system_info.GetKeyValueAsString(PdfNames.Ordering, "");
				// Registry and Ordering joined by a fixed separator. The result is compared below
				// against five fixed strings to pick InsertActivator.
				search_registry = cid_reg + DriveStack.CloseMemory(37208) + cid_order;
			}


			PdfCosName enc_name = encoding as PdfCosName;
			if (enc_name != null)
			{
				// Two predefined encoding names build a code map directly with
				// DirectoryList.CheckStore, differing only in the first argument. Any other name
				// is loaded with ProcessProject.
				if (enc_name.Value == DriveStack.CloseMemory(41947))
				{
					cmap_info.IncreaseSolution = DirectoryList.CheckStore(true, 2);
				}
				else if (enc_name.Value == DriveStack.CloseMemory(41970))
				{
					cmap_info.IncreaseSolution = DirectoryList.CheckStore(false, 2);
				}
				else
				{
					cmap_info.IncreaseSolution = DirectoryList.ProcessProject(enc_name.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				// For an embedded CMap stream, two CMapName values take shortcuts. Any other
				// stream is parsed by DirectoryList.OpenQueue.
				PdfCosName cmap_name = ((encoding as PdfCosStream) as PdfCosDictionary)[PdfNames.CMapName] as PdfCosName;
				if (cmap_name != null)
				{
					if (cmap_name.Value == DriveStack.CloseMemory(41993))
					{
						// if font does not contain cmap table and CMap referece is Identity-H, 
						// embedded font is used as symbol font and mapped to range inside cmap table 0x0000 - 0x00FF
						cmap_info.IncreaseSolution = DirectoryList.ProcessProject(DriveStack.CloseMemory(759));
					}
					else if (cmap_name.Value == DriveStack.CloseMemory(42012))
					{
						cmap_info.IncreaseSolution = DirectoryList.CheckStore(true, 2);
					}
				}

				if (cmap_info.IncreaseSolution == null)
				{
					cmap_info.IncreaseSolution = DirectoryList.OpenQueue(encoding as PdfCosStream);
				}
			}


			string subtype = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			LoadFontDescriptor(cmap_info, font_dict_sec, cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);
			font = cmap_info.DetachActivity != null ? cmap_info.DetachActivity.AllocateSymbol : null;

			if (font == null)
			{
				return null;
			}

			IconFactory map_resolution = font.QuoteDevice;

			PdfCosStream cid_to_gid_map = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cid_to_gid_map != null)
			{
				PdfStream stream = cid_to_gid_map.DecodedStream;

				// Two bytes per CID, big-endian. For example, bytes 00 05 at index 3 map CID 3 to
				// glyph 5. An odd trailing byte is ignored.
				cmap_info.SearchProcess = new ushort[stream.Length / 2];
				for (int i = 0; i < cmap_info.SearchProcess.Length; i++)
				{
					cmap_info.SearchProcess[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
				}
			}
			else if (cmap_info.BatchBuildConfig == false)
			{
				// Applies only when there is no CIDToGIDMap and the program was not embedded.
				// ToggleDialog runs on the font, and a registry-ordering pair that matches none of
				// the five strings leaves InsertActivator unset.
				font.ToggleDialog();

				if (search_registry == DriveStack.CloseMemory(42033))
				{
					cmap_info.InsertActivator = DirectoryList.ProcessProject(DriveStack.CloseMemory(339));
				}
				else if (search_registry == DriveStack.CloseMemory(42054))
				{
					cmap_info.InsertActivator = DirectoryList.ProcessProject(DriveStack.CloseMemory(372));
				}
				else if (search_registry == DriveStack.CloseMemory(42073))
				{
					cmap_info.InsertActivator = DirectoryList.ProcessProject(DriveStack.CloseMemory(403));
				}
				else if (search_registry == DriveStack.CloseMemory(42098))
				{
					cmap_info.InsertActivator = DirectoryList.ProcessProject(DriveStack.CloseMemory(440));
				}
				else if (search_registry == DriveStack.CloseMemory(42123))
				{
					cmap_info.InsertActivator = DirectoryList.ProcessProject(DriveStack.CloseMemory(477));
				}
			}

			// A font whose Encoding is missing or of another type has no code map and is not loaded.
			if (cmap_info.IncreaseSolution == null)
			{
				return null;
			}

			// ShowNetwork takes the AllocateSymbol of the code map just chosen.
			cmap_info.ShowNetwork = cmap_info.IncreaseSolution.AllocateSymbol;

			if (map_resolution == IconFactory.nameInstance || map_resolution == IconFactory.childFont)
			{
				// Subset of OpenType font typically does not contain CMAP
				// and mapping (CIDToGIDMap) depends on CIDType0 or CIDType2 font type

				PdfCosStream cid_to_gid_map_2 = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;
				// For these two modes the table is built again with PdfNumberReader.ReadUShort
				// from a freshly decoded stream, replacing the array filled above.
				if (cid_to_gid_map_2 != null)
				{
					byte[] buffer = new byte[64];
					PdfStream stream = cid_to_gid_map_2.DecodedStream;

					cmap_info.SearchProcess = new ushort[stream.Length / 2];
					for (int i = 0; i < cmap_info.SearchProcess.Length; i++)
					{
						cmap_info.SearchProcess[i] = PdfNumberReader.ReadUShort(stream, buffer);
					}
				}
			}

			// DW defaults to 1000 and is cast to ushort. It becomes the width of the catch-all
			// range 0 to 0xFFFF.
			ushort glyph_width_default = (ushort)cidFontDict.GetKeyValueAsNumber(PdfNames.DW, 1000);
			cmap_info.ExtractBuilder = new int[] { 0, 0xFFFF, glyph_width_default };

			PdfCosArray widths = cidFontDict[PdfNames.W] as PdfCosArray;
			if (widths != null)
			{
				int glyph_start_index;
				int glyph_end_index;
				int glyph_width;

				PdfCosArray widths_children_array = null;

				List<int> widths_buffer_list = new List<int>();

				int insert_position = 0;
				int list_length = (int)widths.Length;
				// Output is flat triples (start, end, width) kept sorted by start. The backward
				// scan finds the first triple whose start is larger. For example, [10 [500 600] 1
				// 3 250] gives 10,10,500 and 11,11,600, then inserts 1,3,250 in front of them.
				for (int i = 0; i < list_length; i++)
				{
					// Ghostscript stores data as : cStart cEnd Width 
					// Adobe Reader stores data as : cStart [ Width1 Width2 Width3 ]

					if (i + 1 >= list_length)
					{
						break;
					}

					glyph_start_index = (ushort)widths.GetElementAsNumber(i);
					widths_children_array = widths[i + 1] as PdfCosArray;

					insert_position = widths_buffer_list.Count;
					for (int k = widths_buffer_list.Count - 3; k >= 0; k -= 3)
					{
						if (glyph_start_index >= widths_buffer_list[k])
						{
							break;
						}

						insert_position = k;
					}

					if (widths_children_array != null)
					{
						// linear ordering
						int count = widths_children_array.Length;
						for (int j = 0; j < count; j++)
						{
							glyph_width = (int)widths_children_array.GetElementAsNumber(j);
							widths_buffer_list.Insert(insert_position++, (ushort)(glyph_start_index + j));
							widths_buffer_list.Insert(insert_position++, (ushort)(glyph_start_index + j));
							widths_buffer_list.Insert(insert_position++, glyph_width);
						}
						// Together with the loop increment, this skips the start and its array.
						// The i += 2 below does the same for the start, end and width of a range
						// entry.
						i += 1;
					}
					else
					{
						if (i + 2 >= list_length)
						{
							break;
						}

						glyph_end_index = (int)widths.GetElementAsNumber(i + 1);
						glyph_width = (int)widths.GetElementAsNumber(i + 2);
						widths_buffer_list.Insert(insert_position++, (ushort)glyph_start_index);
						widths_buffer_list.Insert(insert_position++, glyph_end_index);
						widths_buffer_list.Insert(insert_position++, glyph_width);
						i += 2;
					}

				}

				if (widths_buffer_list.Count > 0)
				{
					// Prepends a zero-width triple for CID 0 when the first range starts above 0.
					// For example, the list 1,3,250,… becomes 0,0,0,1,3,250,….
					if (widths_buffer_list[0] != 0)
					{
						// insert .notdef if first glyph does not start at zero
						widths_buffer_list.InsertRange(0, new int[] { 0, 0, 0 });
					}
				}

				cmap_info.DisconnectLine = widths_buffer_list.ToArray();
			}




			// W2 is parsed the same way into sorted five-value records (start, end, vertical
			// value, x, y). In the array form each CID takes three numbers, and leftover numbers
			// are ignored.
			PdfCosArray widths_v = cidFontDict[PdfNames.W2] as PdfCosArray;
			if (widths_v != null)
			{
				int glyph_start_index;
				int glyph_end_index;
				int glyph_height_v;
				int glyph_position_x_v;
				int glyph_position_y_v;

				PdfCosArray v_children_array = null;

				List<int> v_buffer_list = new List<int>();

				int insert_position = 0;

				int list_length = (int)widths_v.Length;
				for (int i = 0; i < list_length; i++)
				{
					// Ghostscript stores data as : cStart cEnd height x y
					// Adobe Reader stores data as : cStart [ height x y, height x y, ...]

					if (i + 1 >= list_length)
					{
						break;
					}

					glyph_start_index = (ushort)widths_v.GetElementAsNumber(i);
					v_children_array = widths_v[i + 1] as PdfCosArray;

					insert_position = v_buffer_list.Count;
					for (int k = v_buffer_list.Count - 5; k >= 0; k -= 5)
					{
						if (glyph_start_index >= v_buffer_list[k])
						{
							break;
						}

						insert_position = k;
					}

					if (v_children_array != null)
					{
						// linear ordering
						int count = v_children_array.Length / 3;
						for (int j = 0; j < count; j++)
						{
							glyph_height_v = (int)v_children_array.GetElementAsNumber(3 * j);
							glyph_position_x_v = (int)v_children_array.GetElementAsNumber(3 * j + 1);
							glyph_position_y_v = (int)v_children_array.GetElementAsNumber(3 * j + 2);

							v_buffer_list.Insert(insert_position++, (ushort)(glyph_start_index + j));
							v_buffer_list.Insert(insert_position++, (ushort)(glyph_start_index + j));
							v_buffer_list.Insert(insert_position++, glyph_height_v);
							v_buffer_list.Insert(insert_position++, glyph_position_x_v);
							v_buffer_list.Insert(insert_position++, glyph_position_y_v);
						}
						i += 1;
					}
					else
					{
						if (i + 4 >= list_length)
						{
							break;
						}

						glyph_end_index = (int)widths_v.GetElementAsNumber(i + 1);
						glyph_height_v = (int)widths_v.GetElementAsNumber(i + 2);
						glyph_position_x_v = (int)widths_v.GetElementAsNumber(i + 3);
						glyph_position_y_v = (int)widths_v.GetElementAsNumber(i + 4);

						v_buffer_list.Insert(insert_position++, (ushort)glyph_start_index);
						v_buffer_list.Insert(insert_position++, glyph_end_index);
						v_buffer_list.Insert(insert_position++, glyph_height_v);
						v_buffer_list.Insert(insert_position++, glyph_position_x_v);
						v_buffer_list.Insert(insert_position++, glyph_position_y_v);


						i += 4;
					}
				}

				// As with W, a zero record is prepended when the first range does not start at CID
				// 0.
				if (v_buffer_list.Count > 0 && v_buffer_list[0] != 0)
				{
					// insert .notdef if first glyph does not start at zero
					v_buffer_list.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
				}

				cmap_info.ProcessDirectory = v_buffer_list.ToArray();
			}

			return cmap_info;
		}

		/// <summary>
		/// Builds a font with no stream and an empty name, then applies FontMatrix (exactly 6
		/// numbers) and FontBBox (exactly 4). It fills encoding and widths as CloseForm does, and
		/// passes CharProcs to FileToken.PublishServer.
		/// </summary>
		internal static MenuItemHelper CloneDatabase(PdfCosDictionary fontDict)
		{
			string font_base_font = fontDict.GetKeyValueAsString(PdfNames.BaseFont, "");

			MenuItemHelper cmap_info = new MenuItemHelper();

			cmap_info.DetachActivity = ProjectAttribute.DeleteOutline(null, DriveStack.CloseMemory(3091), "", 0, false, false, false);
			FileToken font = cmap_info.DetachActivity.AllocateSymbol as FileToken;


			// Font Matrix
			PdfCosArray matrix_array = fontDict[PdfNames.FontMatrix] as PdfCosArray;
			if (matrix_array != null)
			{
				if (matrix_array.Length == 6)
				{
					double[] matrix_array_ = AssemblyDictionary.CloseMemory(matrix_array);
					font.SaveStub = new PdfMatrix(matrix_array_[0], matrix_array_[1], matrix_array_[2], matrix_array_[3], matrix_array_[4], matrix_array_[5]);
				}
			}


			// Font BBox
			PdfCosArray bbox_array = fontDict[PdfNames.FontBBox] as PdfCosArray;
			if (bbox_array != null)
			{
				if (bbox_array.Length == 4)
				{
					font.ConnectContext = AssemblyDictionary.CloseMemory(bbox_array);
				}
			}

			// scale using FontMatrix
			font.ConnectContext = font.SaveStub.TransformRectangle(font.ConnectContext[0], font.ConnectContext[1], font.ConnectContext[2], font.ConnectContext[3]);



			#region Collect encoding data

			// Widths
			CreateEncoding(cmap_info, fontDict);
			// Widths are scaled by M11 times 1000. With M11 of 0.001, a width of 500 stays 500;
			// with 0.01 it becomes 5000.
			LoadWidths(cmap_info, fontDict, font.SaveStub.M11 * 1000);

			#endregion


			#region Collect Glyph private data

			PdfCosDictionary char_procs_dictionary = fontDict[PdfNames.CharProcs] as PdfCosDictionary;
			if (char_procs_dictionary != null)
			{
				font.PublishServer(char_procs_dictionary);
			}
			#endregion

			return cmap_info;
		}
	}

}
