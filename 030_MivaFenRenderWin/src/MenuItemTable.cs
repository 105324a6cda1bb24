/*
 * Builds glyph and metric tables for fonts, from PDF font dictionaries, in three ways.
 * OrderTemplate handles simple fonts: LoadFontProgram picks and loads a font program,
 * ExtractEncoding maps the 256 byte codes to glyph names and glyph indexes, and ExtractWidths
 * fills the width table. IncreaseFunction handles composite fonts: it passes the first
 * DescendantFonts entry to Prepare, which reads a CMap, a CID-to-glyph map and the W/W2 width
 * arrays. ResolveStream builds a font from FontMatrix, FontBBox and CharProcs. Loaded programs are
 * shared through fontSubstitution.DeployDatabase, keyed by mapping key, so later fonts reuse the
 * first font's UpdateClient.
 */
namespace MivaFen.Render.Win
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Text;

	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;
	using MivaFen.Graphics.Fonts.Otf;
	using MivaFen.Rendering;
	using MivaFen.Services;

	internal class MenuItemTable
	{
		/// <summary>
		/// Returns null when no program with a ClearBitmap could be loaded. Otherwise the encoding
		/// is extracted before the widths, because the branch of ExtractWidths that has no Widths
		/// array reads the glyph names that ExtractEncoding stores.
		/// </summary>
		internal static MethodManager OrderTemplate(PdfCosDictionary font, PdfFontSubstitution fontSubstitution)
		{
			string fontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");
			string type = font.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is absent or is a name rather than a dictionary; it becomes the
			// isExtended argument of LoadStandardFont below.
			bool encoding = font[PdfNames.Encoding] as PdfCosDictionary == null;

			MethodManager pdfFont = new MethodManager();

			PdfCosDictionary fd = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fd != null)
			{
				LoadFontProgram(pdfFont, fd, fontName, type, false, fontSubstitution);
			}
			else
			{
				// Without a FontDescriptor, one particular resolved font name forces the extended
				// standard-font load even when an Encoding dictionary is present.
				if (fontName == TeltanexResolver.IncreaseFunction(36599))
				{
					encoding = true;
				}

				LoadStandardFont(pdfFont, fontName, false, encoding);
			}

			// ExtractEncoding and ExtractWidths both dereference ClearBitmap, so a missing one has
			// to stop here.
			if (pdfFont.UpdateClient.ClearBitmap == null)
			{
				return null;
			}

			ExtractEncoding(pdfFont, font);

			ExtractWidths(pdfFont, font);

			return pdfFont;
		}

		/// <summary>
		/// Only the first descendant is used, and its Subtype must equal one of two resolved names.
		/// Any other shape returns null.
		/// </summary>
		internal static MethodManager IncreaseFunction(PdfCosDictionary font, PdfFontSubstitution fontSubstitution)
		{
			PdfCosArray descendentFonts = font[PdfNames.DescendantFonts] as PdfCosArray;
			if (descendentFonts == null || descendentFonts.Length == 0)
			{
				return null;
			}

			PdfCosDictionary descendentFont = descendentFonts[0] as PdfCosDictionary;

			if (descendentFont == null)
			{
				return null;
			}

			string type = descendentFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (type != TeltanexResolver.IncreaseFunction(41006) && type != TeltanexResolver.IncreaseFunction(41033))
			{
				return null;
			}

			PdfCosObject encoding = font[PdfNames.Encoding];
			PdfCosStream toUnicode = font[PdfNames.ToUnicode] as PdfCosStream;

			string parentFontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");
			string descendentFontName = descendentFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the parent's BaseFont into the descendant dictionary itself, so the
			// descendant keeps the parent name after this call. Prepare then looks up
			// substitutions by that name.
			if (parentFontName != descendentFontName)
			{
				descendentFont[PdfNames.BaseFont] = new PdfCosName(parentFontName);
			}

			// Encoding and ToUnicode come from the parent dictionary, because the descendant
			// dictionary does not carry them.
			return Prepare(descendentFont, encoding, toUnicode, fontSubstitution);
		}

		#region Create

		/// <summary>
		/// Copies the descriptor metrics, each defaulting to 0, then takes the first of these that
		/// applies: a mapping under a fixed key, a mapping under fontName plus a suffix, the
		/// embedded stream, a mapping under fontName, a mapping under a second fixed key, a
		/// standard font, and finally a substitute font. The varient flag is true only on the
		/// composite path; it disables the standard-font branch and the final fallback.
		/// </summary>
		private static void LoadFontProgram(MethodManager pdfFont, PdfCosDictionary fontDescriptor, string fontName, string fontType, bool varient, PdfFontSubstitution fontSubstitution)
		{
			string newFontName = fontName;
			// Only the name handed to the loaders falls back to the descriptor FontName. The
			// mapping lookups below still use fontName as given, even when it is empty.
			if (newFontName == "")
			{
				newFontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			pdfFont.AddView = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			pdfFont.OrderAction = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			pdfFont.CloseMethod = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			pdfFont.SearchOptions = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			pdfFont.ProcessCondition = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			pdfFont.RegisterForm = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			pdfFont.SplitWindow = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFileStream = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2Stream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3Stream = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
			// FontFile wins over FontFile2, which wins over FontFile3.
			PdfCosStream fontStream = fontFileStream != null? fontFileStream : fontFile2Stream != null? fontFile2Stream : fontFile3Stream;
			// Marks the font as embedded whenever any font file stream exists. Every substitution
			// branch resets this to false, and ExtractEncoding later reads it to choose its
			// default glyph-name tables.
			pdfFont.JoinTreeNode = fontStream != null;

			// On the first hit for a key, this pdfFont itself is cached in DeployDatabase. Later
			// fonts that map to the same key skip loading and take the cached UpdateClient.
			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TeltanexResolver.IncreaseFunction(41060)))
			{
				if (!fontSubstitution.DeployDatabase.ContainsKey(TeltanexResolver.IncreaseFunction(41060)))
				{
					LoadEmbeddedFont(pdfFont, newFontName, fontType, fontSubstitution.Mappings[TeltanexResolver.IncreaseFunction(41060)], false, varient);

					fontSubstitution.DeployDatabase[TeltanexResolver.IncreaseFunction(41060)] = pdfFont;
				}

				pdfFont.UpdateClient = fontSubstitution.DeployDatabase[TeltanexResolver.IncreaseFunction(41060)].UpdateClient;
				pdfFont.JoinTreeNode = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName + TeltanexResolver.IncreaseFunction(41113)))
			{
				if (!fontSubstitution.DeployDatabase.ContainsKey(fontName + TeltanexResolver.IncreaseFunction(41113)))
				{
					LoadEmbeddedFont(pdfFont, newFontName, fontType, fontSubstitution.Mappings[fontName + TeltanexResolver.IncreaseFunction(41113)], false, varient);

					fontSubstitution.DeployDatabase[fontName + TeltanexResolver.IncreaseFunction(41113)] = pdfFont;
				}

				pdfFont.UpdateClient = fontSubstitution.DeployDatabase[fontName + TeltanexResolver.IncreaseFunction(41113)].UpdateClient;
				pdfFont.JoinTreeNode = false;
			}
			else if (fontStream != null)
			{
				LoadEmbeddedFont(pdfFont, newFontName, fontType, fontStream, varient);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(fontName))
			{
				if (!fontSubstitution.DeployDatabase.ContainsKey(fontName))
				{
					LoadEmbeddedFont(pdfFont, newFontName, fontType, fontSubstitution.Mappings[fontName], false, varient);

					fontSubstitution.DeployDatabase[fontName] = pdfFont;
				}

				pdfFont.UpdateClient = fontSubstitution.DeployDatabase[fontName].UpdateClient;
				pdfFont.JoinTreeNode = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(TeltanexResolver.IncreaseFunction(41150)))
			{
				if (!fontSubstitution.DeployDatabase.ContainsKey(TeltanexResolver.IncreaseFunction(41150)))
				{
					LoadEmbeddedFont(pdfFont, newFontName, fontType, fontSubstitution.Mappings[TeltanexResolver.IncreaseFunction(41150)], false, varient);

					fontSubstitution.DeployDatabase[TeltanexResolver.IncreaseFunction(41150)] = pdfFont;
				}

				pdfFont.UpdateClient = fontSubstitution.DeployDatabase[TeltanexResolver.IncreaseFunction(41150)].UpdateClient;
				pdfFont.JoinTreeNode = false;
			}
			else if (!varient && ImageEventArgs.ToggleAspect(newFontName) && fontType != TeltanexResolver.IncreaseFunction(28578))
			{
				LoadStandardFont(pdfFont, fontName, true, false);
			}
			else
			{
				LoadSubstituteFont(pdfFont, fontName, fontType, true, varient);
			}

			// Covers both a null UpdateClient and one without a ClearBitmap. Only non-composite
			// fonts fall back to a fixed standard font here.
			if (pdfFont.UpdateClient == null || pdfFont.UpdateClient.ClearBitmap == null)
			{
				if (!varient)
				{
					LoadStandardFont(pdfFont, TeltanexResolver.IncreaseFunction(41167), false, false);
				}
			}
		}

		/// <summary>
		/// Loads a built-in font by name with no stream. When that succeeds, the program's
		/// UncheckBookmark replaces the Flags value that was read from the descriptor.
		/// </summary>
		private static void LoadStandardFont(MethodManager pdfFont, string fontName, bool isSubstitution, bool isExtended)
		{
			pdfFont.JoinTreeNode = false;
			pdfFont.UpdateClient = ViewLayout.AddStub(null, "", fontName, 0, true, false, isExtended);

			if (pdfFont.UpdateClient.ClearBitmap != null)
			{
				pdfFont.AddView = pdfFont.UpdateClient.ClearBitmap.UncheckBookmark;
			}
		}

		private static void LoadSubstituteFont(MethodManager pdfFont, string fontName, string fontType, bool isSubstitution, bool isExtended)
		{
			pdfFont.JoinTreeNode = false;
			pdfFont.UpdateClient = ViewLayout.AddStub(null, fontType, fontName, 0, true, isExtended, false);
		}

		/// <summary>
		/// A Subtype on the stream dictionary overrides fontType. The decoded stream is then loaded
		/// with isEmbedded set to true; the substitution branches pass false instead.
		/// </summary>
		private static bool LoadEmbeddedFont(MethodManager pdfFont, string fontName, string fontType, PdfCosStream fontStream, bool isExtended)
		{
			fontType = fontStream.GetKeyValueAsString(PdfNames.Subtype, fontType);
			Stream stream = fontStream.DecodedStream;
			return LoadEmbeddedFont(pdfFont, fontName, fontType, stream, true, isExtended);
		}

		/// <summary>
		/// Saves the stream Position and restores it after AddStub, so that the same stream can be
		/// read again. The result reports only whether an UpdateClient came back.
		/// </summary>
		private static bool LoadEmbeddedFont(MethodManager pdfFont, string fontName, string fontType, Stream fontStream, bool isEmbedded, bool isExtended)
		{
			var position = fontStream.Position;

			pdfFont.JoinTreeNode = isEmbedded;
			pdfFont.UpdateClient = ViewLayout.AddStub(fontStream, fontType, fontName, 0, true, isExtended, false);

			fontStream.Position = position;

			return pdfFont.UpdateClient != null;
		}

		/// <summary>
		/// Works in four steps: pick a cmap subtable, build 256 glyph names from the PDF Encoding,
		/// turn the names into glyph indexes according to the decode type, and name any code that
		/// has a glyph but no name. The results go to bitmap.ExtractCondition, pdfFont.OpenServer
		/// and pdfFont.EditImage.
		/// </summary>
		private static void ExtractEncoding(MethodManager pdfFont, PdfCosDictionary font)
		{
			WindowQueue bitmap = pdfFont.UpdateClient.ClearBitmap;
			int i = 0;

            // Tests bit value 4 of AddView, which is the Symbolic bit of the descriptor Flags
            // unless LoadStandardFont replaced AddView. When set, it allows the (3,0) subtable and
            // skips the default glyph-name tables.
            bool is3_0Encoding = (pdfFont.AddView & 4) == 4;

			// Select TrueType encoding cmap
			OtfEncodingRecordTable cmapTable = null;

			// The first record is the default. The loop below overwrites it with every later
			// match, so the last matching record wins. For example, records (1,0) then (3,1)
			// select (3,1).
			if (bitmap.ToggleProject != null)
			{
                if (bitmap.ToggleProject.Length != 0)
                {
                    cmapTable = bitmap.ToggleProject[0];
                }
			}

			PageType fontType = bitmap.ReduceFile;

			if (bitmap.ToggleProject != null)
			{
				// For userDataEnabled programs, platform 7 or (3,1) is taken. For uriToken
				// programs, (1,0) or (3,1) is taken, and (3,0) only when the Symbolic bit is set.
				for (i = 0; i < bitmap.ToggleProject.Length; ++i)
				{
					OtfEncodingRecordTable encoding = bitmap.ToggleProject[i];

					if (fontType == PageType.userDataEnabled)
					{
						if (encoding.PlatformID == 7)
						{
							cmapTable = encoding;
						}
						else if (encoding.PlatformID == 3)
						{
							if (encoding.EncodingID == 1)
							{
								cmapTable = encoding;
							}
						}
					}
					else if (fontType == PageType.uriToken)
					{
						if (encoding.PlatformID == 1 && encoding.EncodingID == 0)
						{
							cmapTable = encoding;
						}

						else if (encoding.PlatformID == 3 && encoding.EncodingID == 1)
						{
							cmapTable = encoding;
						}
						else if (is3_0Encoding)
						{
							if (encoding.PlatformID == 3 && encoding.EncodingID == 0)
							{
								cmapTable = encoding;
							}
						}
					}
				}
			}

			// When no records exist, ReduceDeployment keeps whatever the program already had.
			if (cmapTable != null)
			{
				bitmap.ReduceDeployment = cmapTable;
			}

			int code = 0;
			// One slot per single-byte code, 0 through 255.
			ushort[] glyphIndexes = new ushort[256];
			string[] glyphNames = new string[256];

			PdfCosName encodingName = font[PdfNames.Encoding] as PdfCosName;

			if (encodingName != null)
			{
				glyphNames = ConfigLayout.NavigateXmlFile(encodingName.Value);
			}
			else
			{
                // With no BaseEncoding, non-embedded, non-symbolic fonts start from a fixed
                // resolved table. Otherwise glyphNames stays all null, so only the Differences
                // names are filled.
                PdfCosDictionary encoding = font[PdfNames.Encoding] as PdfCosDictionary;
				if (encoding != null)
				{
					PdfCosName baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncodingName != null)
					{
						glyphNames = ConfigLayout.NavigateXmlFile(baseEncodingName.Value);
					}
					else if(!pdfFont.JoinTreeNode && !is3_0Encoding)
					{
						glyphNames = ConfigLayout.NavigateXmlFile(TeltanexResolver.IncreaseFunction(36492));
					}

					// A number sets the current code, and each following name fills that code and
					// then advances it. For example, [32 /space /exclam 65 /A] sets code 32 to
					// space, 33 to exclam and 65 to A. A name whose Value is one character long,
					// or a code outside the array, is skipped without advancing.
					PdfCosArray differences = encoding[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						for (i = 0; i < differences.Length; ++i)
						{
							PdfCosNumber number = differences[i] as PdfCosNumber;
							if (number != null)
							{
								code = (int)number.Value;
							}

							PdfCosName dname = differences[i] as PdfCosName;
							if (dname != null && code >= 0 && code < glyphNames.Length)
							{
								if (dname.Value.Length > 1)
								{
									// Substring(1) drops the first character stored in Value
									// before the name is kept.
									glyphNames[code++] = dname.Value.Substring(1);
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry at all, an embedded userDataEnabled program supplies
					// its own names. Otherwise non-embedded non-symbolic fonts get the default
					// table, and the remaining fonts get a table chosen by their ReduceMemory
					// value.
					if (pdfFont.JoinTreeNode && pdfFont.UpdateClient.ClearBitmap.ReduceFile == PageType.userDataEnabled)
                    {
						glyphNames = (pdfFont.UpdateClient.ClearBitmap as DockingPaneQueue).ExtractCondition;
					}
					else if(!pdfFont.JoinTreeNode && !is3_0Encoding)
					{
						glyphNames = ConfigLayout.NavigateXmlFile(TeltanexResolver.IncreaseFunction(36492));
					}
					else if (pdfFont.UpdateClient.ClearBitmap.ReduceMemory == TeltanexResolver.IncreaseFunction(41190))
					{
						glyphNames = ConfigLayout.NavigateXmlFile(TeltanexResolver.IncreaseFunction(28643));
					}
					else if (pdfFont.UpdateClient.ClearBitmap.ReduceMemory == TeltanexResolver.IncreaseFunction(41203))
					{
						glyphNames = ConfigLayout.NavigateXmlFile(TeltanexResolver.IncreaseFunction(36599));
					}
				}
			}

			bitmap.ExtractCondition = glyphNames;

			// The first guess for each code is a lookup by the code itself. It stays in place
			// wherever no branch below replaces it.
			for (i = 0; i < 256; ++i)
			{
				glyphIndexes[i] = (ushort)bitmap.ListXmlFile(i);
			}

			string type = font.GetKeyValueAsString(PdfNames.Subtype, "");

			// Starts from the program's own type, then the PDF Subtype overrides it. The first two
			// subtypes depend on whether the program object is a ViewStack or an AssistantStack;
			// the third depends on ImageEventArgs, PackageSet or ViewStack; the last two are
			// fixed.
			PageType decodeType = fontType;

			if (type == TeltanexResolver.IncreaseFunction(28548))
			{
				decodeType = PageType.userDataEnabled;
				if (bitmap is ViewStack) decodeType = (bitmap as ViewStack).JoinTemplate;
				if (bitmap is AssistantStack) decodeType = PageType.uriToken;
			}
			else if (type == TeltanexResolver.IncreaseFunction(28561))
			{
				decodeType = PageType.userDataEnabled;
				if (bitmap is ViewStack) decodeType = (bitmap as ViewStack).JoinTemplate;
				if (bitmap is AssistantStack) decodeType = PageType.uriToken;
			}
			else if (type == TeltanexResolver.IncreaseFunction(28578))
			{
				if (bitmap is ImageEventArgs || bitmap is PackageSet)
				{
					decodeType = PageType.userDataEnabled;
				}
				else if (bitmap is ViewStack)
				{
					decodeType = (bitmap as ViewStack).JoinTemplate;
				}
				else
				{
					decodeType = PageType.uriToken;
				}
			}
			else if (type == TeltanexResolver.IncreaseFunction(41006))
			{
				decodeType = PageType.userDataEnabled;
			}
			else if (type == TeltanexResolver.IncreaseFunction(41033))
			{
				decodeType = PageType.uriToken;
			}

			// Looks up named codes by glyph name. Unnamed codes keep their lookup by code.
			if(decodeType == PageType.userDataEnabled)
			{
				for (i = 0; i < 256; ++i)
				{
					if (glyphNames[i] != null)
					{
						glyphIndexes[i] = (ushort)bitmap.DisposeXmlFile(glyphNames[i]);
					}
				}
			}
			else if (decodeType == PageType.uriToken)
			{
				if (!is3_0Encoding)
				{
					if (bitmap.ReduceDeployment != null)
					{
						if (bitmap.ReduceDeployment.PlatformID == 3)
						{
							for (i = 0; i < 256; ++i)
							{
								if (glyphNames[i] != null)
								{
									int imageData = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);
									if (imageData == 0)
									{
										glyphIndexes[i] = 0;
									}
									else
									{
										glyphIndexes[i] = (ushort)bitmap.ListXmlFile(imageData);
									}
								}
							}
							goto ex;
						}
					}
				}

				if (!is3_0Encoding)
				{
					if (bitmap.ReduceDeployment != null)
					{
						if (bitmap.ReduceDeployment.PlatformID == 1)
						{
							for (i = 0; i < 256; ++i)
							{
								if (glyphNames[i] != null)
								{
									// The name's position in ConfigLayout.childPath is used as the
									// code. A position of 0 or less, meaning index 0 or not found,
									// falls back to lookup by name.
									code = Array.IndexOf(ConfigLayout.childPath, glyphNames[i]);
									if (code <= 0)
									{
										glyphIndexes[i] = (ushort)bitmap.DisposeXmlFile(glyphNames[i]);
									}
									else
									{
										glyphIndexes[i] = (ushort)bitmap.ListXmlFile(code);
									}
								}
							}
							goto ex;
						}
					}
				}

				// The last strategy is name lookup, retrying by code when the name gives 0. It is
				// skipped for a Standard cmap, which leaves the code lookups from above.
				if (bitmap.ReduceDeployment == null || bitmap.ReduceDeployment.Encoding != PdfFontEncoding.Standard)
				{
					for (i = 0; i < 256; ++i)
					{
						if (glyphNames[i] != null)
						{
							glyphIndexes[i] = (ushort)bitmap.DisposeXmlFile(glyphNames[i]);
							if (glyphIndexes[i] == 0)
							{
								glyphIndexes[i] = (ushort)bitmap.ListXmlFile(i);
							}
						}
					}
				}
			}

			// Every code that maps to a nonzero glyph but has no name gets one: from
			// ExtractCondition if it holds a name there, else from ConfigLayout.lastMessage.
			ex:

			for (i = 0; i < 256; ++i)
			{
				if (glyphIndexes[i] != 0 && glyphNames[i] == null)
				{
					if (bitmap.ExtractCondition != null)
					{
						if (bitmap.ExtractCondition[i] != null)
						{
							glyphNames[i] = bitmap.ExtractCondition[i];
							continue;
						}
					}
					glyphNames[i] = ConfigLayout.lastMessage[i];
				}
			}

			bitmap.ExtractCondition = glyphNames;
			pdfFont.OpenServer = glyphIndexes;

			// Single-byte code mapping. The Encoding name, when there is one, is kept on it.
			pdfFont.EditImage = PathProvider.AddView(true, 1);
			if (encodingName != null)
			{
				pdfFont.EditImage.RegisterDisk = encodingName.Value;
			}
		}

		/// <summary>
		/// A factor of 1 keeps the Widths values unchanged.
		/// </summary>
		private static void ExtractWidths(MethodManager pdfFont, PdfCosDictionary font)
		{
			ExtractWidths(pdfFont, font, 1);
		}

		/// <summary>
		/// Builds triples of [first, last, width], one triple per code. FirstChar 32, LastChar 34
		/// and Widths [250 333 408] give [32,32,250, 33,33,333, 34,34,408]. A range below 0, above
		/// 255 or reversed becomes 0..0. When Widths is shorter than the range, the triples past
		/// its end stay zero.
		/// </summary>
		private static void ExtractWidths(MethodManager pdfFont, PdfCosDictionary font, double factor)
		{
			// The third default entry takes MissingWidth, truncated to ushort.
			pdfFont.ChangeNetwork[2] = (ushort)pdfFont.SplitWindow;

			PdfCosArray widths = font[PdfNames.Widths] as PdfCosArray;
			if (widths != null)
			{
				int firstChar = (int)font.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)font.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int code = 0;

				pdfFont.DetachToolbox = new int[3 * (lastChar - firstChar + 1)];

				int length = lastChar - firstChar + 1;
				if (length > widths.Length)
				{
					length = widths.Length;
				}

				for (int i = 0; i < length; ++i)
				{
					// The factor scales each width before truncation. In ResolveStream it is M11
					// times 1000, so M11 = 0.001 keeps widths unchanged and M11 = 0.01 multiplies
					// them by 10.
					code = (int)(widths.GetElementAsNumber(i) * factor);

					pdfFont.DetachToolbox[3 * i] = i + firstChar;
					pdfFont.DetachToolbox[3 * i + 1] = i + firstChar;
					pdfFont.DetachToolbox[3 * i + 2] = code;
				}
			}
			else
			{
				// Without Widths, the default range resets to a width of 1000, replacing
				// MissingWidth. The widths are then computed from the font name, which falls back
				// to a resolved name when empty, and from the glyph names that ExtractEncoding
				// stored.
				pdfFont.ChangeNetwork = new int[] { 0, 65535, 1000 };
				string fontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (fontName == "")
				{
					fontName = TeltanexResolver.IncreaseFunction(28514);
				}
				pdfFont.DetachToolbox = ImageEventArgs.FormatVector(fontName, pdfFont.UpdateClient.ClearBitmap.ExtractCondition);
			}
		}

		#endregion

		#region Prepare

		/// <summary>
		/// Returns null without a FontDescriptor or without a loaded ClearBitmap. cKey joins
		/// Registry and Ordering with a resolved separator. The CMap comes from the encoding name,
		/// where two names get fixed two-byte mappings, or from the stream's CMapName, where two
		/// names are special-cased, else from parsing the stream. The program is loaded with
		/// varient true, so there is no standard-font fallback.
		/// </summary>
		private static MethodManager Prepare(PdfCosDictionary font, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			MethodManager pdfFont = new MethodManager();

			PdfCosDictionary fd = font[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fd == null)
			{
				return null;
			}

			string cKey = "";
			PdfCosDictionary cSystemInfo = font[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cSystemInfo != null)
			{
				string registry = cSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				cKey = registry + TeltanexResolver.IncreaseFunction(36489) + ordering;
			}

			PdfCosName encodingName = encoding as PdfCosName;
			if (encodingName != null)
			{
				if (encodingName.Value == TeltanexResolver.IncreaseFunction(41228))
				{
					pdfFont.EditImage = PathProvider.AddView(true, 2);
				}
				else if(encodingName.Value == TeltanexResolver.IncreaseFunction(41251))
				{
					pdfFont.EditImage = PathProvider.AddView(false, 2);
				}
				else
				{
					pdfFont.EditImage = PathProvider.RegisterForm(encodingName.Value);
				}
			}
			else if(encoding is PdfCosStream)
			{
				PdfCosName cmapName = (((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName);

				if(cmapName != null)
				{
					if (cmapName.Value == TeltanexResolver.IncreaseFunction(41274))
					{
						pdfFont.EditImage = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41293));
					}
					else if (cmapName.Value == TeltanexResolver.IncreaseFunction(41314))
					{
						pdfFont.EditImage = PathProvider.AddView(true, 2);
					}
				}

				if(pdfFont.EditImage == null)
				{
					pdfFont.EditImage = PathProvider.OrderAction(encoding as PdfCosStream);
				}
			}

			string type = font.GetKeyValueAsString(PdfNames.Subtype, "");

			LoadFontProgram(pdfFont, fd, font.GetKeyValueAsString(PdfNames.BaseFont, ""), type, true, fontSubstitution);

			WindowQueue backend = pdfFont.UpdateClient.ClearBitmap;

			if (backend == null)
			{
				return null;
			}

			PageType fontType = backend.ReduceFile;

			PdfCosStream cidToGIDMap = font[PdfNames.CIDToGIDMap] as PdfCosStream;

			if (cidToGIDMap != null)
			{
				PdfStream cidToGIDMapStream = cidToGIDMap.DecodedStream;

				// Each glyph id is two big-endian bytes, so bytes 00 05 01 02 give CIDs 0 and 1
				// the glyphs 5 and 258. An odd trailing byte is ignored.
				pdfFont.OpenServer = new ushort[cidToGIDMapStream.Length / 2];
				for (int i = 0; i < pdfFont.OpenServer.Length; ++i)
				{
					pdfFont.OpenServer[i] = (ushort)((cidToGIDMapStream.ReadByte() << 8) + cidToGIDMapStream.ReadByte());
				}
			}
			else if (!pdfFont.JoinTreeNode)
			{
				// With no map and no embedded program, the CID collection in cKey selects a
				// mapping for UnregisterAddin, and an unrecognised collection leaves it unset.
				backend.RemoveView();

				if (cKey == TeltanexResolver.IncreaseFunction(41335))
				{
					pdfFont.UnregisterAddin = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41450));
				}
				else if (cKey == TeltanexResolver.IncreaseFunction(41356))
				{
					pdfFont.UnregisterAddin = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41483));
				}
				else if (cKey == TeltanexResolver.IncreaseFunction(41375))
				{
					pdfFont.UnregisterAddin = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41514));
				}
				else if (cKey == TeltanexResolver.IncreaseFunction(41400))
				{
					pdfFont.UnregisterAddin = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41551));
				}
				else if (cKey == TeltanexResolver.IncreaseFunction(41425))
				{
					pdfFont.UnregisterAddin = PathProvider.RegisterForm(TeltanexResolver.IncreaseFunction(41588));
				}
			}

			pdfFont.ProcessPackage = pdfFont.EditImage.ClearBitmap;

			// For these program types, the CIDToGIDMap is read again with PdfNumberReader, and the
			// result replaces the table built above.
			if (fontType == PageType.uriToken || fontType == PageType.childPath)
			{
				PdfCosStream cidToGIDMapPdfStream = font[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidToGIDMapPdfStream != null)
				{
					byte[] buffer = new byte[64];
					PdfStream cidToGIDMapStream = cidToGIDMapPdfStream.DecodedStream;

					pdfFont.OpenServer = new ushort[cidToGIDMapStream.Length / 2];

					for (int i = 0; i < pdfFont.OpenServer.Length; ++i)
					{
						pdfFont.OpenServer[i] = PdfNumberReader.ReadUShort(cidToGIDMapStream, buffer);
					}
				}
			}

			// DW defaults to 1000 and is truncated to ushort. The single range 0..65535 serves as
			// the fallback width.
			int defaultWidth = (ushort)font.GetKeyValueAsNumber(PdfNames.DW, 1000);
			pdfFont.ChangeNetwork = new int[] { 0, 65535, defaultWidth };

			// CID widths array
			PdfCosArray witdhs1 = font[PdfNames.W] as PdfCosArray;
			// W holds entries of two forms: c [w1 w2 ...] for consecutive CIDs, or cFirst cLast w
			// for a range. They become triples kept sorted by first CID. The backward scan moves
			// the insertion point before every triple that starts above firstCid. For example, [10
			// [500 600] 1 5 300] gives [1,5,300, 10,10,500, 11,11,600].
			if (witdhs1 != null)
			{
				int firstCid;
				int lastCid;
				int width;
				int position;
				int length;
				int index;

				PdfCosArray widthsArray = null;
				List<int> widthList = new List<int>();

				int idx = 0;

				length = witdhs1.Length;

				for (position = 0; position < length; ++position)
				{
					firstCid = (ushort)witdhs1.GetElementAsNumber(position);
					widthsArray = witdhs1[position + 1] as PdfCosArray;

					idx = widthList.Count;
					for (index = widthList.Count - 3; index >= 0; index -= 3)
					{
						if (firstCid >= widthList[index])
						{
							break;
						}
						idx = index;
					}

					if (widthsArray != null)
					{
						lastCid = widthsArray.Length;

						for (index = 0; index < lastCid; ++index)
						{
							width = (int)widthsArray.GetElementAsNumber(index);

							widthList.Insert(idx++, (int)(ushort)(firstCid + index));
							widthList.Insert(idx++, (int)(ushort)(firstCid + index));
							widthList.Insert(idx++, width);
						}

						// The array form consumes 2 elements in total with the loop's ++, and the
						// range form consumes 3.
						position += 1;
					}
					else
					{
						lastCid = (int)witdhs1.GetElementAsNumber(position + 1);
						width = (int)witdhs1.GetElementAsNumber(position + 2);

						widthList.Insert(idx++, firstCid);
						widthList.Insert(idx++, lastCid);
						widthList.Insert(idx++, width);

						position += 2;
					}
				}

				if (widthList.Count > 0)
				{
					// A list whose first CID is not 0 gets a zero triple (0,0,0) in front.
					if (widthList[0] != 0)
					{
						widthList.InsertRange(0, new int[3]);
					}
				}

				pdfFont.DetachToolbox = widthList.ToArray();
			}

			// CID vertical widths array
			PdfCosArray witdhs2 = font[PdfNames.W2] as PdfCosArray;
			// W2 follows the same scheme with 5-tuples of [first, last, w1y, v1x, v1y]. The array
			// form reads groups of three and drops any remainder. The range form consumes 5
			// elements in total with the loop's ++.
			if (witdhs2 != null)
			{
				int firstCid;
                int lastCid;
				int width, v1x, v1y;
				int position;
				int length;
				int count;
				int index;

				PdfCosArray widthsArray = null;
				List<int> widthList = new List<int>();

				int idx = 0;

				length = witdhs2.Length;

				for (position = 0; position < length; ++position)
				{
					firstCid = (ushort)witdhs2.GetElementAsNumber(position);
					widthsArray = witdhs2[position + 1] as PdfCosArray;

					idx = widthList.Count;
					for (index = widthList.Count - 5; index >= 0; index -= 5)
					{
						if (firstCid >= widthList[index])
						{
							break;
						}
						idx = index;
					}

					if (widthsArray != null)
					{
						count = widthsArray.Length / 3;

						for (index = 0; index < count; ++index)
						{
							width = (int)widthsArray.GetElementAsNumber(3 * index);
							v1x = (int)widthsArray.GetElementAsNumber(3 * index + 1);
							v1y = (int)widthsArray.GetElementAsNumber(3 * index + 2);

							widthList.Insert(idx++, (int)(ushort)(firstCid + index));
							widthList.Insert(idx++, (int)(ushort)(firstCid + index));
							widthList.Insert(idx++, width);
							widthList.Insert(idx++, v1x);
							widthList.Insert(idx++, v1y);
						}

						position += 1;
					}
					else
					{
						lastCid = (int)witdhs2.GetElementAsNumber(position + 1);
						width = (int)witdhs2.GetElementAsNumber(position + 2);
						v1x = (int)witdhs2.GetElementAsNumber(position + 3);
						v1y = (int)witdhs2.GetElementAsNumber(position + 4);

						widthList.Insert(idx++, firstCid);
						widthList.Insert(idx++, lastCid);
						widthList.Insert(idx++, width);
						widthList.Insert(idx++, v1x);
						widthList.Insert(idx++, v1y);

						position += 4;
					}
				}

				if (widthList.Count > 0)
				{
					if (widthList[0] != 0)
					{
						widthList.InsertRange(0, new int[5]);
					}
				}

				pdfFont.EnableForm = widthList.ToArray();
			}

			return pdfFont;
		}

		#endregion

		/// <summary>
		/// Creates a program with no stream and a resolved type, and casts its ClearBitmap to
		/// WindowInfo. FontMatrix is used only when it has exactly 6 numbers, and FontBBox only
		/// when it has exactly 4.
		/// </summary>
		internal static MethodManager ResolveStream(PdfCosDictionary font)
		{
			string fontName = font.GetKeyValueAsString(PdfNames.BaseFont, "");

			MethodManager pdfFont = new MethodManager()
			{
				UpdateClient = ViewLayout.AddStub(null, TeltanexResolver.IncreaseFunction(28597), "", 0, false, false, false)
			};

			WindowInfo bitmap = pdfFont.UpdateClient.ClearBitmap as WindowInfo;

			PdfCosArray fontMatrix = font[PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrix != null)
			{
				switch (fontMatrix.Length)
				{
					case 6:
						double[] m = GroupInvoker.IncreaseFunction(fontMatrix);
						bitmap.EditStub = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
						break;
				}
			}

			PdfCosArray fontBBox = font[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox != null)
			{
				switch (fontBBox.Length)
				{
					case 4:
						bitmap.ViewRegistry = GroupInvoker.IncreaseFunction(fontBBox);
						break;
				}
			}

			// Maps the bounding box through the font matrix and stores the result in place of the
			// raw box.
			bitmap.ViewRegistry = bitmap.EditStub.TransformRectangle(bitmap.ViewRegistry[0], bitmap.ViewRegistry[1], bitmap.ViewRegistry[2], bitmap.ViewRegistry[3]);

			ExtractEncoding(pdfFont, font);

			// Widths are scaled by M11 times 1000. The encoding must come first, because the
			// no-Widths branch reads the stored glyph names.
			ExtractWidths(pdfFont, font, bitmap.EditStub.M11 * 1000);

			PdfCosDictionary charProcs = font[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcs != null)
			{
				// Glyph procedures are attached last, after the encoding and widths.
				bitmap.RebuildPlugin(charProcs);
			}

			return pdfFont;
		}
	}
}
