/*
 * Turns PDF font dictionaries into MenuItemOptions objects that carry a loaded face
 * (RegisterNode.PrintWindow), a table from character codes to glyphs, an encoding, and width data.
 * RemoveGroup handles simple fonts. ChangeDomain handles composite fonts by passing the first
 * descendant to LoadCidFont. CheckMenuItem creates a face with no font data and hands it the
 * CharProcs dictionary. Each path loads the face first, through LoadFontProgram or
 * LoadStandardFont and then Package.ChangeVector, and only then builds the encoding and widths,
 * because BuildSimpleEncoding and LoadSimpleWidths read the face. A PdfFontSubstitution shared
 * across calls caches substituted faces in its GenerateRegistry, so later fonts with the same key
 * reuse the first face.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;
using MivaFen.Core.Encodings;
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds no state of its own: every member is static, and all results for a font live in the
	/// MenuItemOptions that each loader returns.
	/// </summary>
	internal class PluginQueue
	{
		/// <summary>
		/// Compared with the Encoding of the selected cmap record in BuildSimpleEncoding. A face
		/// whose record carries this value skips the last name-based lookup branch.
		/// </summary>
		private const PdfFontEncoding CustomEncoding = (PdfFontEncoding)1;

		/// <summary>
		/// Loads a simple font by finding a face and then filling the 256-entry glyph table and the
		/// widths. A dictionary without a descriptor goes straight to LoadStandardFont. Returns
		/// null when no face could be loaded.
		/// </summary>
		internal static MenuItemOptions RemoveGroup(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is absent or is a name rather than a dictionary. It is used only
			// on the no-descriptor path, where it asks ChangeVector for the font's built-in
			// encoding.
			bool noEncodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary == null;

			MenuItemOptions font = new MenuItemOptions();

			PdfCosDictionary descriptor = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (descriptor != null)
			{
				LoadFontProgram(font, descriptor, baseFont, subtype, false, substitution);
			}
			else
			{
				// One particular base font name forces the built-in encoding even when an Encoding
				// dictionary is present.
				if (baseFont == StoreList.ChangeDomain(37511))
				{
					noEncodingDictionary = true;
				}

				LoadStandardFont(font, baseFont, false, noEncodingDictionary);
			}

			// Returns here, before BuildSimpleEncoding, which dereferences the face without
			// checking it.
			if (font.RegisterNode.PrintWindow == null)
			{
				return null;
			}

			// The encoding must be built before the widths. The no-Widths fallback in
			// LoadSimpleWidths reads the face's DisableDatabase, which BuildSimpleEncoding fills.
			BuildSimpleEncoding(font, fontDictionary);

			LoadSimpleWidths(font, fontDictionary);

			return font;
		}

		/// <summary>
		/// Loads a composite font. Only the first DescendantFonts entry is used, and it must be a
		/// dictionary whose Subtype is one of the two accepted values. Any other shape yields null.
		/// </summary>
		internal static MenuItemOptions ChangeDomain(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			PdfCosArray descendants = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendants == null || descendants.Length == 0)
			{
				return null;
			}

			PdfCosDictionary cidFont = descendants[0] as PdfCosDictionary;

			if (cidFont == null)
			{
				return null;
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype != StoreList.ChangeDomain(41918))
				if (subtype != StoreList.ChangeDomain(41945))
					return null;

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];

			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			string cidBaseFont = cidFont.GetKeyValueAsString(PdfNames.BaseFont, "");

			// Writes the outer BaseFont into the descendant dictionary, which changes the parsed
			// document. LoadCidFont's font lookup and its substitution keys then use the outer
			// name. An empty outer name is also copied over a non-empty descendant name.
			if (baseFont != cidBaseFont)
			{
				cidFont[PdfNames.BaseFont] = new PdfCosName(baseFont);
			}

			return LoadCidFont(cidFont, encoding, toUnicode, substitution);
		}

		/// <summary>
		/// Copies the descriptor metrics into the font, using 0 for any absent key, then picks one
		/// source for the face in a fixed priority. The order is: a fixed substitution key,
		/// baseFont plus a suffix, the embedded file, a substitution for baseFont itself, a second
		/// fixed key, a standard font, and finally a system font.
		/// </summary>
		private static void LoadFontProgram(MenuItemOptions font, PdfCosDictionary descriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontName = baseFont;

			// The substitution keys below still use baseFont, not this fallback name.
			if (fontName == "")
			{
				fontName = descriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			font.Reduce = (int)descriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);

			font.FindFile = descriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);

			font.ReplaceTreeNode = descriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);

			font.DeployMenu = descriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);

			font.CloseSolution = descriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);

			font.QuoteStream = descriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);

			font.AllocateAddin = descriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = descriptor[PdfNames.FontFile] as PdfCosStream;

			PdfCosStream fontFile2 = descriptor[PdfNames.FontFile2] as PdfCosStream;

			PdfCosStream fontFile3 = descriptor[PdfNames.FontFile3] as PdfCosStream;

			// Preference order is FontFile, then FontFile2, then FontFile3.
			PdfCosStream embeddedFile = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;

			font.CloseVector = embeddedFile != null;

			// Cache pattern repeated in every substitution branch. The first font to hit a key
			// loads the mapped stream as non-embedded and stores itself in GenerateRegistry. Later
			// fonts only copy its RegisterNode, so they share one face. CloseVector is cleared
			// because the face did not come from the PDF.
			if (substitution != null && substitution.Mappings.ContainsKey(StoreList.ChangeDomain(41972)))
			{
				if (!substitution.GenerateRegistry.ContainsKey(StoreList.ChangeDomain(41972)))
				{
					LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[StoreList.ChangeDomain(41972)], false, isCidFont);

					substitution.GenerateRegistry[StoreList.ChangeDomain(41972)] = font;
				}

				font.RegisterNode = substitution.GenerateRegistry[StoreList.ChangeDomain(41972)].RegisterNode;

				font.CloseVector = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont + StoreList.ChangeDomain(42025)))
			{
				if (!substitution.GenerateRegistry.ContainsKey(baseFont + StoreList.ChangeDomain(42025)))
				{
					LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[baseFont + StoreList.ChangeDomain(42025)], false, isCidFont);

					substitution.GenerateRegistry[baseFont + StoreList.ChangeDomain(42025)] = font;
				}

				font.RegisterNode = substitution.GenerateRegistry[baseFont + StoreList.ChangeDomain(42025)].RegisterNode;

				font.CloseVector = false;
			}
			else if (embeddedFile != null)
			{
				LoadEmbeddedFont(font, fontName, subtype, embeddedFile, isCidFont);
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.GenerateRegistry.ContainsKey(baseFont))
				{
					LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[baseFont], false, isCidFont);

					substitution.GenerateRegistry[baseFont] = font;
				}

				font.RegisterNode = substitution.GenerateRegistry[baseFont].RegisterNode;

				font.CloseVector = false;
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(StoreList.ChangeDomain(42062)))
			{
				if (!substitution.GenerateRegistry.ContainsKey(StoreList.ChangeDomain(42062)))
				{
					LoadEmbeddedFont(font, fontName, subtype, substitution.Mappings[StoreList.ChangeDomain(42062)], false, isCidFont);

					substitution.GenerateRegistry[StoreList.ChangeDomain(42062)] = font;
				}

				font.RegisterNode = substitution.GenerateRegistry[StoreList.ChangeDomain(42062)].RegisterNode;

				font.CloseVector = false;
			}
			else if (!isCidFont && ActionFactory.FindResource(fontName) && subtype != StoreList.ChangeDomain(3206))
			{
				LoadStandardFont(font, baseFont, true, false);
			}
			else
			{
				LoadSystemFont(font, baseFont, subtype, true, isCidFont);
			}

			// Last resort for simple fonts when every source failed is a fixed standard font. CID
			// fonts are left without a face, which makes LoadCidFont return null.
			if (font.RegisterNode == null || font.RegisterNode.PrintWindow == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(font, StoreList.ChangeDomain(42079), false, false);
				}
			}
		}

		/// <summary>
		/// Loads a face by name without font data. On success, the face's ConnectCommand replaces
		/// Reduce, so the symbolic test in BuildSimpleEncoding then reads these flags instead of
		/// the descriptor's.
		/// </summary>
		private static void LoadStandardFont(MenuItemOptions font, string fontName, bool substituted, bool useBuiltInEncoding)
		{
			font.CloseVector = false;

			font.RegisterNode = Package.ChangeVector(null, "", fontName, 0, true, false, useBuiltInEncoding);

			if (font.RegisterNode.PrintWindow != null)

				font.Reduce = font.RegisterNode.PrintWindow.ConnectCommand;
		}

		/// <summary>
		/// Loads a face by name like LoadStandardFont, but passes the subtype and the CID flag and
		/// leaves Reduce as the descriptor set it.
		/// </summary>
		private static void LoadSystemFont(MenuItemOptions font, string fontName, string subtype, bool substituted, bool isCidFont)
		{
			font.CloseVector = false;

			font.RegisterNode = Package.ChangeVector(null, subtype, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// The font stream's own Subtype, when present, overrides the caller's. The decoded data is
		/// then loaded as embedded.
		/// </summary>
		private static bool LoadEmbeddedFont(MenuItemOptions font, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			subtype = ((PdfCosDictionary)fontFile).GetKeyValueAsString(PdfNames.Subtype, subtype);

			System.IO.Stream fontData = fontFile.DecodedStream;

			return LoadEmbeddedFont(font, fontName, subtype, fontData, true, isCidFont);
		}

		private static bool LoadEmbeddedFont(MenuItemOptions font, string fontName, string subtype, System.IO.Stream fontData, bool embedded, bool isCidFont)
		{
			// The position is restored after ChangeVector reads the stream, so a stream shared
			// through the substitution mappings starts from the same point on its next use.
			long position = fontData.Position;

			font.CloseVector = embedded;

			font.RegisterNode = Package.ChangeVector(fontData, subtype, fontName, 0, true, isCidFont, false);

			fontData.Position = position;

			return font.RegisterNode != null;
		}

		/// <summary>
		/// Builds a 256-entry code-to-glyph table and a matching name array in four stages. It
		/// chooses a cmap record, collects glyph names from Encoding, picks a lookup strategy from
		/// the face kind and subtype, and then maps each code. Results go to font.CloneDevice,
		/// face.DisableDatabase and font.SaveTreeNode.
		/// </summary>
		private static void BuildSimpleEncoding(MenuItemOptions font, PdfCosDictionary fontDictionary)
		{
			ActivatorConverter face = font.RegisterNode.PrintWindow;

			int i = 0;

			// Bit value 4 of the flags is the PDF Symbolic flag. It changes which cmap record is
			// chosen and which lookup is used.
			bool symbolic = (font.Reduce & 4) == 4;

			OtfEncodingRecordTable cmap = null;

			// The first cmap record is the default, and the loop below may replace it.
			if (face.BuildQueue != null)
			{
				if (face.BuildQueue.Length > 0)
				{
					cmap = face.BuildQueue[0];
				}
			}

			IconOptions fontKind = face.RebuildControl;

			if (face.BuildQueue != null)
			{
				// Every record is checked and a later match overwrites an earlier one, so the last
				// match wins. For variableHandle faces, platform 7 or platform 3 encoding 1
				// matches. For optionsToken faces, platform 1 encoding 0 or platform 3 encoding 1
				// matches, plus platform 3 encoding 0 when symbolic.
				for (i = 0; i < face.BuildQueue.Length; i++)
				{
					OtfEncodingRecordTable record = face.BuildQueue[i];

					if (fontKind == IconOptions.variableHandle)
					{
						if (record.PlatformID == 7)
						{
							cmap = record;
						}
						else if (record.PlatformID == 3)
						{
							if (record.EncodingID == 1)
							{
								cmap = record;
							}
						}
					}
					else if (fontKind == IconOptions.optionsToken)
					{
						if (record.PlatformID == 1)
						{
							if (record.EncodingID == 0)
							{
								cmap = record;

								continue;
							}
						}

						if (record.PlatformID == 3)
						{
							if (record.EncodingID == 1)
							{
								cmap = record;

								continue;
							}
						}

						if (symbolic)
						{
							if (record.PlatformID == 3)
							{
								if (record.EncodingID == 0)
								{
									cmap = record;
								}
							}
						}
					}
				}
			}

			if (cmap != null)
			{
				face.FormatTemplate = cmap;
			}

			int code = 0;

			ushort[] glyphs = new ushort[256];

			string[] names = new string[256];

			// Names come from the first source that applies: a named Encoding; an Encoding
			// dictionary's BaseEncoding plus its Differences; or, with no Encoding, the face's own
			// table or a default chosen by embedding, the symbolic flag and RemoveBitmap. When
			// nothing applies, all 256 names stay null.
			PdfCosName encodingName = fontDictionary[PdfNames.Encoding] as PdfCosName;

			if (encodingName != null)
			{
				names = AssistantProvider.NavigateComponent(encodingName.Value);
			}
			else
			{
				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{
					PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						names = AssistantProvider.NavigateComponent(baseEncoding.Value);
					}
					else
					{
						// Without a BaseEncoding, a font that is neither embedded nor symbolic
						// starts from a fixed default table. Otherwise Differences are applied
						// over an all-null array.
						if (!font.CloseVector && !symbolic)
						{
							names = AssistantProvider.NavigateComponent(StoreList.ChangeDomain(37404));
						}
					}

					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

					// A number sets the current code, and each name that follows fills that slot
					// and advances the code. For the sequence 32, name, name, 65, name, the names
					// fill codes 32, 33 and 65. Each name value loses its first character. Names
					// of one character or less, and codes outside the array, are skipped without
					// advancing.
					if (differences != null)
					{
						for (i = 0; i < differences.Length; i++)
						{
							PdfCosNumber number = differences[i] as PdfCosNumber;
							if (number != null)
							{
								code = (int)number.Value;
							}
							PdfCosName name = differences[i] as PdfCosName;
							if (name != null)
							{
								if (code >= 0 && code < names.Length)
								{
									if (name.Value.Length > 1)
									{
										names[code++] = name.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded variableHandle face supplies its own
					// names through ComponentSite.DisableDatabase.
					if (font.CloseVector && font.RegisterNode.PrintWindow.RebuildControl == IconOptions.variableHandle)
					{
						names = (font.RegisterNode.PrintWindow as ComponentSite).DisableDatabase;
					}
					else if (!font.CloseVector && !symbolic)
					{
						names = AssistantProvider.NavigateComponent(StoreList.ChangeDomain(37404));
					}
					else if (font.RegisterNode.PrintWindow.RemoveBitmap == StoreList.ChangeDomain(42102))
					{
						names = AssistantProvider.NavigateComponent(StoreList.ChangeDomain(3271));
					}
					else if (font.RegisterNode.PrintWindow.RemoveBitmap == StoreList.ChangeDomain(42115))
					{
						names = AssistantProvider.NavigateComponent(StoreList.ChangeDomain(37511));
					}
				}
			}

			face.DisableDatabase = names;

			// Baseline: each code's glyph is face.AttachWindow applied to the code itself. The
			// strategy branches below overwrite the entries that have names.
			for (i = 0; i < 256; i++)
			{
				glyphs[i] = (ushort)face.AttachWindow(i);
			}

			// The dictionary's Subtype can override the face kind read from RebuildControl; the
			// cmap record was already chosen with the unoverridden kind. For the first two
			// subtypes, a VectorTable face becomes optionsToken even if it is also a
			// ControlManager. A ControlManager takes its ClearActivity, and any other face is
			// variableHandle.
			string subtype = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subtype == StoreList.ChangeDomain(3176))
			{
				fontKind = IconOptions.variableHandle;
				if (face is ControlManager)
				{
					fontKind = (face as ControlManager).ClearActivity;
				}
				if (face is VectorTable)
				{
					fontKind = IconOptions.optionsToken;
				}
			}
			else if (subtype == StoreList.ChangeDomain(3189))
			{
				fontKind = IconOptions.variableHandle;
				if (face is ControlManager)
				{
					fontKind = (face as ControlManager).ClearActivity;
				}
				if (face is VectorTable)
				{
					fontKind = IconOptions.optionsToken;
				}
			}
			else if (subtype == StoreList.ChangeDomain(3206))
			{
				if (face is ActionFactory || face is StreamHelper)
					fontKind = IconOptions.variableHandle;
				else if (face is ControlManager)
					fontKind = (face as ControlManager).ClearActivity;
				else
					fontKind = IconOptions.optionsToken;
			}
			else if (subtype == StoreList.ChangeDomain(41918))
			{
				fontKind = IconOptions.variableHandle;
			}
			else if (subtype == StoreList.ChangeDomain(41945))
			{
				fontKind = IconOptions.optionsToken;
			}

			// For variableHandle, every named code is looked up by glyph name through
			// DisposeClient. Unnamed codes keep the baseline.
			if (fontKind == IconOptions.variableHandle)
			{
				for (i = 0; i < 256; i++)
				{
					if (names[i] != null)
					{
						glyphs[i] = (ushort)face.DisposeClient(names[i]);
					}
				}
			}
			else if (fontKind == IconOptions.optionsToken)
			{
				// For a non-symbolic font with a platform 3 cmap, each name goes to a Unicode
				// value through the Adobe Glyph List and then to a glyph. A name the list returns
				// 0 for gets glyph 0.
				if (!symbolic && face.FormatTemplate != null && face.FormatTemplate.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							int unicode = PdfAdobeGlyphList.LookupGlyphCode(names[i]);

							if (unicode == 0)
							{
								glyphs[i] = 0;
							}
							else
							{
								glyphs[i] = (ushort)face.AttachWindow(unicode);
							}
						}
					}
				}
				else if (!symbolic && face.FormatTemplate != null && face.FormatTemplate.PlatformID == 1)
				{
					// For a platform 1 cmap, the name's index in AssistantProvider.nodeSet is used
					// as the character code. An index of 0, or -1 when the name is absent, falls
					// back to lookup by glyph name.
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							code = Array.IndexOf(AssistantProvider.nodeSet, names[i]);
							if (code > 0)
							{
								glyphs[i] = (ushort)face.AttachWindow(code);
							}
							else
							{
								glyphs[i] = (ushort)face.DisposeClient(names[i]);
							}
						}
					}
				}
				else if (face.FormatTemplate == null || face.FormatTemplate.Encoding != CustomEncoding)
				{
					for (i = 0; i < 256; i++)
					{
						if (names[i] != null)
						{
							glyphs[i] = (ushort)face.DisposeClient(names[i]);

							if (glyphs[i] == 0)
							{
								glyphs[i] = (ushort)face.AttachWindow(i);
							}
						}
					}
				}
			}

			// Every code with a nonzero glyph but no name gets one. It comes from the face's
			// DisableDatabase entry when there is one, else from AssistantProvider.idHeader at the
			// same index.
			for (i = 0; i < 256; i++)
			{
				if (glyphs[i] != 0 && names[i] == null)
				{
					if (face.DisableDatabase != null)
					{
						if (face.DisableDatabase[i] != null)
						{
							names[i] = face.DisableDatabase[i];

							continue;
						}
					}

					names[i] = AssistantProvider.idHeader[i];
				}
			}

			face.DisableDatabase = names;

			font.CloneDevice = glyphs;

			// Every simple font gets the code map from AddinAttribute.Reduce(true, 1). A named
			// Encoding is recorded on it as DeleteDisk.
			font.SaveTreeNode = AddinAttribute.Reduce(true, 1);

			if (encodingName != null)
			{
				font.SaveTreeNode.DeleteDisk = encodingName.Value;
			}
		}

		/// <summary>
		/// Reads widths unscaled. CheckMenuItem calls the scaled overload directly.
		/// </summary>
		private static void LoadSimpleWidths(MenuItemOptions font, PdfCosDictionary fontDictionary)
		{
			LoadSimpleWidths(font, fontDictionary, 1.0);
		}

		/// <summary>
		/// Stores widths in RebuildDatabase as triples [firstCode, lastCode, width], one triple per
		/// code, while SaveTextFile holds the default. Example: FirstChar 32, LastChar 34, Widths
		/// [250 333 408] at scale 1 give [32,32,250, 33,33,333, 34,34,408].
		/// </summary>
		private static void LoadSimpleWidths(MenuItemOptions font, PdfCosDictionary fontDictionary, double scale)
		{
			// The third slot of SaveTextFile, the default width, takes MissingWidth.
			font.SaveTextFile[2] = (ushort)font.AllocateAddin;

			PdfCosArray widths = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);

				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// A negative FirstChar, a LastChar above 255 or a reversed range collapses to the
				// single code 0, which takes the first width. For example, FirstChar 10 and
				// LastChar 300 give the one triple [0,0,widths[0]].
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;

				font.RebuildDatabase = new int[(lastChar - firstChar + 1) * 3];

				int count = lastChar - firstChar + 1;

				// The array is sized for the whole range but filled only as far as Widths reaches.
				// With FirstChar 32, LastChar 40 and three widths, the last 18 of the 27 entries
				// stay 0.
				if (count > widths.Length)
				{
					count = widths.Length;
				}

				int i;

				for (i = 0; i < count; i++)
				{
					// Widths are truncated to whole numbers after scaling.
					width = (int)(widths.GetElementAsNumber(i) * scale);

					font.RebuildDatabase[3 * i] = i + firstChar;

					font.RebuildDatabase[3 * i + 1] = i + firstChar;

					font.RebuildDatabase[3 * i + 2] = width;
				}
			}
			else
			{
				// With no Widths, a default triple covers codes 0 to 65535 at width 1000. The
				// per-code widths come from ActionFactory.BuildConfig, using the base font name (a
				// fixed name when empty) and the face's glyph names.
				font.SaveTextFile = new int[] { 0, 65535, 1000 };

				string baseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (baseFont == "")
				{
					baseFont = StoreList.ChangeDomain(3142);
				}

				font.RebuildDatabase = ActionFactory.BuildConfig(baseFont, font.RegisterNode.PrintWindow.DisableDatabase);
			}
		}

		/// <summary>
		/// Builds a composite font from its descendant dictionary. It picks the code map
		/// (SaveTreeNode) from Encoding, loads the face, reads the CID-to-glyph map, then reads the
		/// default width and both width arrays. Returns null when there is no descriptor, no face,
		/// or no code map derived from Encoding.
		/// </summary>
		private static MenuItemOptions LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			MenuItemOptions font = new MenuItemOptions();

			PdfCosDictionary descriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (descriptor == null)
			{
				return null;
			}

			// Registry and Ordering are joined with a fixed separator and compared below with
			// known collections to pick ExtractTeltanex. Without CIDSystemInfo this stays empty
			// and matches none of them.
			string collection = "";

			PdfCosDictionary systemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (systemInfo != null)
			{
				string registry = systemInfo.GetKeyValueAsString(PdfNames.Registry, "");

				string ordering = systemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

				collection = registry + StoreList.ChangeDomain(37401) + ordering;
			}

			PdfCosName encodingName = encoding as PdfCosName;

			// Two specific names map to AddinAttribute.Reduce with a true or false flag, and any
			// other name goes to AddinAttribute.QuoteStream. An Encoding that is neither a name
			// nor a stream leaves SaveTreeNode null, and the method later returns null.
			if (encodingName != null)
			{
				if (encodingName.Value == StoreList.ChangeDomain(42140))
				{
					font.SaveTreeNode = AddinAttribute.Reduce(true, 2);
				}
				else if (encodingName.Value == StoreList.ChangeDomain(42163))
				{
					font.SaveTreeNode = AddinAttribute.Reduce(false, 2);
				}
				else
				{
					font.SaveTreeNode = AddinAttribute.QuoteStream(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{

					if (cmapName.Value == StoreList.ChangeDomain(42186))
					{
						font.SaveTreeNode = AddinAttribute.QuoteStream(StoreList.ChangeDomain(759));
					}
					else if (cmapName.Value == StoreList.ChangeDomain(42205))
					{
						font.SaveTreeNode = AddinAttribute.Reduce(true, 2);
					}

				}

				// A stream whose CMapName matches neither fixed name is parsed from its contents
				// by AddinAttribute.FindFile.
				if (font.SaveTreeNode == null)
				{
					font.SaveTreeNode = AddinAttribute.FindFile(encoding as PdfCosStream);
				}
			}

			string subtype = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			// The BaseFont read here may be the one ChangeDomain copied from the outer font.
			LoadFontProgram(font, descriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, substitution);

			ActivatorConverter face = font.RegisterNode == null ? null : font.RegisterNode.PrintWindow;

			if (face == null)
			{
				return null;
			}

			IconOptions fontKind = face.RebuildControl;

			PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

			// Each map entry is two bytes, high byte first, so bytes 0x01 0x2C give glyph 300. An
			// odd trailing byte is never read.
			if (cidToGidMap != null)
			{
				PdfStream mapData = cidToGidMap.DecodedStream;

				font.CloneDevice = new ushort[mapData.Length / 2];

				int index = 0;

				while (index < (int)font.CloneDevice.Length)

				{
					font.CloneDevice[index] = (ushort)((mapData.ReadByte() << 8) + mapData.ReadByte());

					index++;
				}
			}
			else if (!font.CloseVector)
			{
				// With no map and a non-embedded face, RegisterOutline is called and a table for
				// the matching collection is stored in ExtractTeltanex. Unknown collections leave
				// it unset.
				face.RegisterOutline();

				if (collection == StoreList.ChangeDomain(42226))
				{
					font.ExtractTeltanex = AddinAttribute.QuoteStream(StoreList.ChangeDomain(339));
				}
				else if (collection == StoreList.ChangeDomain(42247))
				{
					font.ExtractTeltanex = AddinAttribute.QuoteStream(StoreList.ChangeDomain(372));
				}
				else if (collection == StoreList.ChangeDomain(42266))
				{
					font.ExtractTeltanex = AddinAttribute.QuoteStream(StoreList.ChangeDomain(403));
				}
				else if (collection == StoreList.ChangeDomain(42291))
				{
					font.ExtractTeltanex = AddinAttribute.QuoteStream(StoreList.ChangeDomain(440));
				}
				else if (collection == StoreList.ChangeDomain(42316))
				{
					font.ExtractTeltanex = AddinAttribute.QuoteStream(StoreList.ChangeDomain(477));
				}
			}

			// This is checked only after the face is loaded, so an unusable Encoding still runs
			// the font lookup and may fill the substitution cache.
			if (font.SaveTreeNode == null)
			{
				return null;
			}

			font.AllocateAssembly = font.SaveTreeNode.PrintWindow;

			// For these face kinds the CIDToGIDMap stream is read again through
			// PdfNumberReader.ReadUShort, and the resulting array replaces the one built above.
			if (fontKind == IconOptions.optionsToken || fontKind == IconOptions.nodeSet)
			{
				PdfCosStream gidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (gidMap != null)
				{
					byte[] buffer = new byte[64];

					PdfStream gidData = gidMap.DecodedStream;

					font.CloneDevice = new ushort[gidData.Length / 2];

					int index = 0;

					while (index < (int)font.CloneDevice.Length)
					{
						font.CloneDevice[index] = PdfNumberReader.ReadUShort(gidData, buffer);

						index++;
					}
				}
			}
			// The default width is 1000 when absent. The triple [0, 65535, default] covers every
			// code, in the same layout RebuildDatabase uses.
			ushort defaultWidth = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000);

			font.SaveTextFile = new int[] { 0, 65535, defaultWidth };

			PdfCosArray widthArray = cidFont[PdfNames.W] as PdfCosArray;

			if (widthArray != null)
			{
				int first, last, width, index, count, runLength, position;

				PdfCosArray widthRun = null;

				System.Collections.Generic.List<int> widths = new System.Collections.Generic.List<int>();

				int insertAt = 0;

				count = widthArray.Length;

				int i = 0;

				// Entries come in two forms. A start code followed by an array of widths gives one
				// triple per code; start, end and a single width give one triple. Triples stay
				// sorted by start code, because the backward scan places a new group before any
				// triple that starts later. For example, [10 20 700 1 [500]] gives [1,1,500,
				// 10,20,700].
				while (i + 1 < count)
				{
					first = (ushort)widthArray.GetElementAsNumber(i);

					widthRun = widthArray[i + 1] as PdfCosArray;

					insertAt = widths.Count;

					for (position = widths.Count - 3; position >= 0; position -= 3)
					{
						if (first >= widths[position])
						{
							break;
						}
						insertAt = position;
					}

					if (widthRun != null)
					{
						runLength = widthRun.Length;

						for (index = 0; index < runLength; index++)
						{
							width = (int)widthRun.GetElementAsNumber(index);

							// Codes in a run wrap through ushort, so a run passing 65535 restarts
							// at 0.
							widths.Insert(insertAt++, (int)(ushort)(first + index));

							widths.Insert(insertAt++, (int)(ushort)(first + index));

							widths.Insert(insertAt++, width);
						}

						i += 2;
					}
					else
					{
						// A range form that lacks its width ends parsing, and earlier entries are
						// kept.
						if (i + 2 >= count)
						{
							break;
						}

						last = (int)widthArray.GetElementAsNumber(i + 1);

						width = (int)widthArray.GetElementAsNumber(i + 2);

						widths.Insert(insertAt++, first);

						widths.Insert(insertAt++, last);

						widths.Insert(insertAt++, width);

						i += 3;
					}
				}

				// When the lowest start code is not 0, a zero triple [0,0,0] is put in front. The
				// example above becomes [0,0,0, 1,1,500, 10,20,700].
				if (widths.Count > 0)
				{
					if (widths[0] != 0)
					{
						widths.InsertRange(0, new int[3]);

					}
				}

				font.RebuildDatabase = widths.ToArray();
			}

			// The vertical array is parsed the same way into quintuples [first, last, height,
			// originX, originY], stored in FindOutline. Array runs take values three at a time,
			// one quintuple per code, and leftover values that do not fill a group are ignored.
			// For example, 5 [-1000 500 880 -900 500 880] gives [5,5,-1000,500,880,
			// 6,6,-900,500,880].
			PdfCosArray verticalArray = cidFont[PdfNames.W2] as PdfCosArray;

			if (verticalArray != null)
			{
				int first, last, height, originX, originY, index, count, runLength, position;

				PdfCosArray metricsRun = null;

				System.Collections.Generic.List<int> metrics = new System.Collections.Generic.List<int>();

				int insertAt = 0;

				count = verticalArray.Length;

				int i = 0;

				while (i + 1 < count)
				{
					first = (ushort)verticalArray.GetElementAsNumber(i);

					metricsRun = verticalArray[i + 1] as PdfCosArray;

					insertAt = metrics.Count;

					for (position = metrics.Count - 5; position >= 0; position -= 5)
					{
						if (first >= metrics[position])
						{
							break;
						}

						insertAt = position;
					}

					if (metricsRun != null)
					{
						runLength = metricsRun.Length / 3;

						for (index = 0; index < runLength; index++)
						{
							height = (int)metricsRun.GetElementAsNumber(3 * index);

							originX = (int)metricsRun.GetElementAsNumber(3 * index + 1);

							originY = (int)metricsRun.GetElementAsNumber(3 * index + 2);

							metrics.Insert(insertAt++, (int)(ushort)(first + index));

							metrics.Insert(insertAt++, (int)(ushort)(first + index));

							metrics.Insert(insertAt++, height);

							metrics.Insert(insertAt++, originX);

							metrics.Insert(insertAt++, originY);
						}

						i += 2;
					}
					else
					{
						// A range form needs four more values after the start code, or parsing
						// stops.
						if (i + 4 >= count)
						{
							break;
						}

						last = (int)verticalArray.GetElementAsNumber(i + 1);

						height = (int)verticalArray.GetElementAsNumber(i + 2);

						originX = (int)verticalArray.GetElementAsNumber(i + 3);

						originY = (int)verticalArray.GetElementAsNumber(i + 4);

						metrics.Insert(insertAt++, first);

						metrics.Insert(insertAt++, last);

						metrics.Insert(insertAt++, height);

						metrics.Insert(insertAt++, originX);

						metrics.Insert(insertAt++, originY);

						i += 5;
					}
				}

				if (metrics.Count > 0)
				{
					// A zero quintuple is put in front when the lowest start code is not 0.
					if (metrics[0] != 0)
					{
						metrics.InsertRange(0, new int[5]);
					}
				}

				font.FindOutline = metrics.ToArray();
			}

			return font;

		}


		/// <summary>
		/// Builds a font whose face comes from ChangeVector with no data, no name and a fixed
		/// subtype. It then applies FontMatrix, FontBBox, the encoding, the widths and the
		/// CharProcs dictionary to that face.
		/// </summary>
		internal static MenuItemOptions CheckMenuItem(PdfCosDictionary fontDictionary)
		{
			MenuItemOptions font = new MenuItemOptions() { RegisterNode = Package.ChangeVector(null, StoreList.ChangeDomain(3225), "", 0, false, false, false) };

			ToolbarDesigner face = font.RegisterNode.PrintWindow as ToolbarDesigner;

			PdfCosArray fontMatrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				// Only a six-number matrix or a four-number box is taken. Other lengths keep the
				// face's existing values.
				if (fontMatrix.Length == 6)
				{
					double[] values = ViewEventArgs.ChangeDomain(fontMatrix);

					face.ShowResource = new PdfMatrix(values[0], values[1], values[2], values[3], values[4], values[5]);
				}
			}

			PdfCosArray fontBBox = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox != null)
			{
				if (fontBBox.Length == 4)
				{
					face.FreeAction = ViewEventArgs.ChangeDomain(fontBBox);
				}
			}

			// The box is mapped through the font matrix, so FreeAction holds it in the matrix's
			// output space.
			face.FreeAction = face.ShowResource.TransformRectangle(face.FreeAction[0], face.FreeAction[1], face.FreeAction[2], face.FreeAction[3]);

			BuildSimpleEncoding(font, fontDictionary);

			// Widths are scaled by M11 times 1000. With M11 at 0.001 the scale is 1; at 0.01, a
			// width of 50 becomes 500.
			LoadSimpleWidths(font, fontDictionary, face.ShowResource.M11 * 1000);

			PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				face.ExitVector(charProcs);
			}

			return font;
		}
	}
}
