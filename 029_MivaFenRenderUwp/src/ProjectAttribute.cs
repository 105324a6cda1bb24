/*
 * Turns PDF font dictionaries into ConditionTree records that the renderer uses, with separate
 * entry points for simple fonts (PublishDatabase), composite CID fonts (DisposeStore) and Type3
 * fonts (ToggleToolbar). Each path gets a font program into HideView through
 * ResourceContext.ClearDatabase. The program comes from an embedded font file, a substitution
 * mapping or a built-in or system font. The path then fills a code-to-glyph table (SaveXmlFile)
 * and width tables. PdfFontSubstitution.CleanOptions is shared state: it caches the first record
 * built for each substitution key, and later fonts reuse its HideView. HideView must be set before
 * QuoteBitmap and BuildReference run, because both read HideView.BuildStream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Services;


namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// Builds font information from PDF font dictionaries.
	/// </summary>
	class ProjectAttribute
	{
		/// <summary>
		/// QuoteBitmap compares this against the selected cmap table's Encoding; when they match,
		/// the name-based remapping of codes in the last branch is skipped.
		/// </summary>
		private const PdfFontEncoding MacRomanEncoding = (PdfFontEncoding)1;

		#region Static

		/// <summary>
		/// Loads simple fonts.
		/// </summary>
		/// <param name="session">Font dictionary.</param>
		/// <param name="fontSubstitution">Font substitution.</param>
		internal static ConditionTree PublishDatabase(PdfCosDictionary session, PdfFontSubstitution fontSubstitution)
		{

			string baseFont = session.GetKeyValueAsString(PdfNames.BaseFont, "");

			string subType = session.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is a name or is absent; only an encoding dictionary makes this
			// false.
			bool standardEncoding = session[PdfNames.Encoding] as PdfCosDictionary == null;

			ConditionTree font = new ConditionTree();

			PdfCosDictionary fontDescriptorDictionary = session[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptorDictionary != null)
			{

				CleanOptions(font, fontDescriptorDictionary, baseFont, subType, false, fontSubstitution);

			}

			else
			{

				// On the path with no descriptor, ZapfDingbats is always loaded with
				// standardEncoding set, even when the font has an encoding dictionary.
				if (baseFont == "/ZapfDingbats")
				{
					standardEncoding = true;
				}


				// Without a font descriptor there is no font file to embed, so the font is looked
				// up by its base name as a standard font.
				ToggleDockingPane(font, baseFont, false, standardEncoding);

			}

			// Returns null when no font program could be obtained. Callers must treat null as
			// "font not loadable".
			if (font.HideView.BuildStream == null)
			{
				return null;
			}

			// Order matters here. QuoteBitmap sets the glyph names on the program, and
			// BuildReference reads those names (OrderDialog) when the dictionary has no Widths
			// array.
			QuoteBitmap(font, session);

			BuildReference(font, session);

			return font;

		}

		/// <summary>
		/// Loads composite fonts.
		/// </summary>
		/// <param name="session">Font dictionary.</param>
		/// <param name="fontSubstitution">Font substitution.</param>
		/// <returns></returns>
		internal static ConditionTree DisposeStore(PdfCosDictionary session, PdfFontSubstitution fontSubstitution)
		{

			// Only the first descendant is used. A missing or empty array yields null.
			PdfCosArray decendentFonts = session[PdfNames.DescendantFonts] as PdfCosArray;

			if (decendentFonts == null || decendentFonts.Length == 0)
			{
				return null;
			}

			PdfCosDictionary font = decendentFonts[0] as PdfCosDictionary;

			if (font == null)
			{
				return null;
			}

			string subType = font.GetKeyValueAsString(PdfNames.Subtype, "");

			// Only CID-keyed descendants are accepted; any other subtype makes the whole Type0
			// font unloadable.
			if (subType != "/CIDFontType0" && subType != "/CIDFontType2")
			{
				return null;
			}


			var encoding = session[PdfNames.Encoding];

			PdfCosStream toUnicode = session[PdfNames.ToUnicode] as PdfCosStream;

			string baseFont1 = session.GetKeyValueAsString(PdfNames.BaseFont, "");

			string baseFont2 = font.GetKeyValueAsString(PdfNames.BaseFont, "");

			// The Type0 BaseFont is written into the descendant dictionary itself, changing it in
			// place. BuildStream reads BaseFont from the descendant, so substitution lookups then
			// use the Type0 name.
			if (baseFont1 != baseFont2)
			{

				font[PdfNames.BaseFont] = new PdfCosName(baseFont1);

			}


			// The descendant acts as the parent dictionary, while Encoding and ToUnicode come from
			// the Type0 dictionary.
			return BuildStream(font, encoding, toUnicode, fontSubstitution);

		}

		/// <summary>
		/// Loads the font program described by a font descriptor.
		/// </summary>
		/// <param name="scheduler">Font.</param>
		/// <param name="baseFontDescriptor">Font descriptor dictionary.</param>
		/// <param name="baseFont">Font name.</param>
		/// <param name="subType">Font subtype.</param>
		/// <param name="truetype">Font is a CID font.</param>
		/// <param name="fontSubstition">Font substitution.</param>
		private static void CleanOptions(ConditionTree scheduler, PdfCosDictionary baseFontDescriptor, string baseFont, string subType, bool truetype, PdfFontSubstitution fontSubstition)
		{

			// Only the program lookup falls back to the descriptor's FontName. The substitution
			// keys below are still built from baseFont, which may be empty.
			string fontName = baseFont;

			if (fontName == "")
			{
				fontName = baseFontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// The flags word is kept here. QuoteBitmap tests its value-4 bit as type1Like, and
			// ToggleDockingPane may overwrite it.
			scheduler.RegisterView = (int)baseFontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);

			// Missing descriptor metrics default to 0.
			scheduler.GeneratePackage = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			scheduler.JoinReference = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			scheduler.BatchBuildProject = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);

			scheduler.SaveDockingPane = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			scheduler.SplitTextFile = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);

			scheduler.BuildSymbol = baseFontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);


			var fontFile = baseFontDescriptor[PdfNames.FontFile] as PdfCosStream;
			var fontFile2 = baseFontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			var fontFile3 = baseFontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// The first present stream wins, in the order FontFile, FontFile2, FontFile3.
			var fontFileStream = fontFile ?? fontFile2 ?? fontFile3;

			// Starts as "embedded program present". Every substitution or built-in branch below
			// resets it to false.
			scheduler.ProcessDevice = fontFileStream != null;
			// Priority with a substitution table: forced default, forced per-font, embedded file,
			// per-font mapping, default mapping, standard font, then other fonts. Example:
			// "/Arial" with an embedded FontFile2 and a "/Arial" mapping uses the embedded file.
			// If an "/Arial;forcesubstitution" key is also present, that mapping is used instead.
			if (fontSubstition != null)
			{
				if (fontSubstition.Mappings.ContainsKey("/Default;forcesubstitution"))
				{
					// The first font hitting this key loads the mapped stream and stores its whole
					// record in the cache. Later fonts copy only that record's HideView, so they
					// share one font program.
					if (!fontSubstition.CleanOptions.ContainsKey("/Default;forcesubstitution"))
					{
						// This resolves to the Stream overload, so mapping values are streams.
						// Passing false leaves ProcessDevice false.
						CheckAspect(scheduler, fontName, subType, fontSubstition.Mappings["/Default;forcesubstitution"], false, truetype);
						fontSubstition.CleanOptions["/Default;forcesubstitution"] = scheduler;
					}
					scheduler.HideView = fontSubstition.CleanOptions["/Default;forcesubstitution"].HideView;
					scheduler.ProcessDevice = false;
				}

				else if (fontSubstition.Mappings.ContainsKey(baseFont + ";forcesubstitution"))
				{
					if (!fontSubstition.CleanOptions.ContainsKey(baseFont + ";forcesubstitution"))
					{
						CheckAspect(scheduler, fontName, subType, fontSubstition.Mappings[baseFont + ";forcesubstitution"], false, truetype);
						fontSubstition.CleanOptions[baseFont + ";forcesubstitution"] = scheduler;
					}
					scheduler.HideView = fontSubstition.CleanOptions[baseFont + ";forcesubstitution"].HideView;
					scheduler.ProcessDevice = false;
				}

				else if (fontFileStream != null)
				{
					CheckAspect(scheduler, fontName, subType, fontFileStream, truetype);
				}

				else if (fontSubstition.Mappings.ContainsKey(baseFont))
				{
					if (!fontSubstition.CleanOptions.ContainsKey(baseFont))
					{
						CheckAspect(scheduler, fontName, subType, fontSubstition.Mappings[baseFont], false, truetype);

						fontSubstition.CleanOptions[baseFont] = scheduler;
					}

					scheduler.HideView = fontSubstition.CleanOptions[baseFont].HideView;

					scheduler.ProcessDevice = false;
				}

				else if (fontSubstition.Mappings.ContainsKey("/Default"))
				{

					if (!fontSubstition.CleanOptions.ContainsKey("/Default"))
					{
						CheckAspect(scheduler, fontName, subType, fontSubstition.Mappings["/Default"], false, truetype);
						fontSubstition.CleanOptions["/Default"] = scheduler;

					}
					scheduler.HideView = fontSubstition.CleanOptions["/Default"].HideView;
					scheduler.ProcessDevice = false;
				}



				else if (!truetype && DirectoryTree.FreeConnection(fontName) && subType != "/TrueType")
				{
					ToggleDockingPane(scheduler, baseFont, true, false);
				}

				else
				{
					// Any remaining font goes through DeleteSymbol, with the PDF subtype passed as
					// the format.
					DeleteSymbol(scheduler, baseFont, subType, true, truetype);
				}
			}


			else if (fontFileStream != null)
			{
				CheckAspect(scheduler, fontName, subType, fontFileStream, truetype);
			}

			else if (!truetype && DirectoryTree.FreeConnection(fontName) && subType != "/TrueType")
			{

				ToggleDockingPane(scheduler, baseFont, true, false);
			}
			else
			{
				DeleteSymbol(scheduler, baseFont, subType, true, truetype);
			}

			// Only simple fonts fall back to CourierNew when nothing loaded. CID fonts get no
			// fallback here, and BuildStream then checks for a missing program.
			if (scheduler.HideView == null || scheduler.HideView.BuildStream == null)
			{
				if (!truetype)
				{
					ToggleDockingPane(scheduler, "/CourierNew", false, false);
				}
			}

		}


		/// <summary>
		/// Loads a built in standard font or an existing system font.
		/// </summary>
		/// <param name="scheduler">Font.</param>
		/// <param name="fontName">Font name.</param>
		/// <param name="builtinFont">Built in font.</param>
		/// <param name="standardEncoding">Standard encoding.</param>
		private static void ToggleDockingPane(ConditionTree scheduler, string fontName, bool builtinFont, bool standardEncoding)
		{

			// A font loaded by name is never treated as embedded.
			scheduler.ProcessDevice = false;

			// No stream is passed, so ClearDatabase must find the font by name alone.
			scheduler.HideView = ResourceContext.ClearDatabase(null, "", fontName, 0, true, false, standardEncoding);

			if (scheduler.HideView.BuildStream != null)
			{
				// The descriptor flags are replaced by the program's own value, which changes the
				// type1Like test in QuoteBitmap.
				scheduler.RegisterView = scheduler.HideView.BuildStream.ExitAddin;
			}

		}

		private static void DeleteSymbol(ConditionTree scheduler, string fontName, string format, bool builtinFont, bool truetype)
		{

			scheduler.ProcessDevice = false;

			// Unlike ToggleDockingPane, this passes the subtype and the truetype flag, and it
			// leaves RegisterView alone.
			scheduler.HideView = ResourceContext.ClearDatabase(null, format, fontName, 0, true, truetype, false);

		}

		private static bool CheckAspect(ConditionTree scheduler, string fontName, string fontFileType, PdfCosStream fontFileStream, bool truetype)
		{
			// A Subtype entry on the font file stream overrides the font's subtype as the format
			// given to ClearDatabase. The passed-in type is only the default.
			fontFileType = fontFileStream.GetKeyValueAsString(PdfNames.Subtype, fontFileType);

			var decodedStream = fontFileStream.DecodedStream;

			// Passing true marks the record as using an embedded program (ProcessDevice).
			return (CheckAspect(scheduler, fontName, fontFileType, decodedStream, true, truetype));
		}

		private static bool CheckAspect(ConditionTree scheduler, string fontName, string fontFileType, Stream fontFile, bool standardEncoding, bool truetype)
		{
			// The position is saved and restored so the same stream, for example a cached mapping
			// stream, can be read again by a later load.
			long initPos = fontFile.Position;

			scheduler.ProcessDevice = standardEncoding;

			scheduler.HideView = ResourceContext.ClearDatabase(fontFile, fontFileType, fontName, 0, true, truetype, false);

			fontFile.Position = initPos;

			// Every caller in this class ignores this result.
			return scheduler.HideView != null;

		}

		private static void QuoteBitmap(ConditionTree scheduler, PdfCosDictionary fontDictionary)
		{
			PluginSerializer fontProgram = scheduler.HideView.BuildStream;

			int i;

			// Reads the value-4 bit of RegisterView, which holds the descriptor flags or the
			// program's ExitAddin.
			bool type1Like = (scheduler.RegisterView & 4) == 4;
			OtfEncodingRecordTable selectedTable = null;

			// The first cmap table is the default choice when no later rule matches.
			if (fontProgram.SearchQueue != null)
			{
				if (fontProgram.SearchQueue.Length > 0)
				{
					selectedTable = fontProgram.SearchQueue[0];
				}
			}

			NetworkResolver symbolicEncoding = fontProgram.CloseEditor;


			if (fontProgram.SearchQueue != null)
			{
				for (i = 0; i < fontProgram.SearchQueue.Length; i++)
				{
					var encodingTable = fontProgram.SearchQueue[i];

					// For firstId programs, a platform 7 table or a (3,1) table is taken. Because
					// the loop keeps going, the last match in the array wins.
					if (symbolicEncoding == NetworkResolver.firstId)
					{
						if (encodingTable.PlatformID == 7)
						{
							selectedTable = encodingTable;
						}

						else if (encodingTable.PlatformID == 3)
						{
							if (encodingTable.EncodingID == 1)
							{
								selectedTable = encodingTable;
							}
						}
					}


					else if (symbolicEncoding == NetworkResolver.childSession)
					{
						//Standard, MacRoman, WinAnsi


						if (encodingTable.PlatformID == 1)
						{
							// For childSession programs, (1,0) and (3,1) are preferred, and (3,0)
							// also counts when type1Like. Example: tables [(3,0),(1,0),(3,1)] end
							// with (3,1) selected.
							if (encodingTable.EncodingID == 0)
							{
								selectedTable = encodingTable;
								continue;
							}


						}

						if (encodingTable.PlatformID == 3)
						{
							if (encodingTable.EncodingID == 1)
							{
								selectedTable = encodingTable;
								continue;
							}
						}

						if (type1Like)
						{

							if (encodingTable.PlatformID == 3 && encodingTable.EncodingID == 0)
							{
								selectedTable = encodingTable;

							}

						}



					}




				}


			}

			if (selectedTable != null)
			{
				// DeployEditor stays as the program had it when there are no cmap tables.
				fontProgram.DeployEditor = selectedTable;
			}


			int fontCode = 0;


			// One glyph index per single-byte code, 0..255. Index 0 means no glyph.
			var customCharCodes = new ushort[256];

			string[] customGlyphNames = new string[256];


			// A name encoding selects a whole predefined glyph-name table.
			PdfCosName encoding = fontDictionary[PdfNames.Encoding] as PdfCosName;


			if (encoding != null)
			{
				//Standard, MacRoman, WinAnsi

				customGlyphNames = DockingPaneFactory.BuildReference(encoding.Value);

			}

			else
			{

				PdfCosDictionary encodingDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{


					// BaseEncoding gives the starting table. Without one, only non-embedded,
					// non-symbolic fonts start from StandardEncoding; all others start from 256
					// nulls.
					PdfCosName baseEncodingName = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;


					if (baseEncodingName != null)
					{
						customGlyphNames = DockingPaneFactory.BuildReference(baseEncodingName.Value);
					}

					else if (!scheduler.ProcessDevice && !type1Like)
					{
						customGlyphNames = DockingPaneFactory.BuildReference("/StandardEncoding");
					}



					// Numbers set the current code and each following name fills the next code.
					// Example: [32 /space /exclam 65 /A] sets 32=space, 33=exclam, 65=A. The
					// leading slash is removed.
					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

					if (differences != null)
					{

						for (i = 0; i < differences.Length; i++)
						{
							PdfCosNumber fcode = differences[i] as PdfCosNumber;

							if (fcode != null)
							{
								fontCode = (int)fcode.Value;

							}

							PdfCosName glypgName = differences[i] as PdfCosName;

							if (glypgName != null)
							{
								// Out-of-range codes are ignored and do not advance. A bare "/"
								// name is skipped without advancing the code either.
								if (fontCode >= 0 && fontCode < customGlyphNames.Length)
								{
									if (glypgName.Value.Length > 1)
									{
										customGlyphNames[fontCode++] = glypgName.Value.Substring(1);
									}
								}

							}

						}

					}


				}

				else
				{


					// With no Encoding entry, an embedded firstId program supplies its own
					// built-in names. Other fonts fall back to Standard, Symbol or ZapfDingbats,
					// decided by symbolic flag and program name.
					if (scheduler.ProcessDevice && scheduler.HideView.BuildStream.CloseEditor == NetworkResolver.firstId)
					{
						customGlyphNames = (scheduler.HideView.BuildStream as ContextLoader).OrderDialog;
					}

					else if (!scheduler.ProcessDevice && !type1Like)
					{
						//Standard, MacRoman, WinAnsi

						customGlyphNames = DockingPaneFactory.BuildReference("/StandardEncoding");

					}


					else if (scheduler.HideView.BuildStream.ClearQueue == "Symbol")
					{
						customGlyphNames = DockingPaneFactory.BuildReference("/Symbol");

					}


					else if (scheduler.HideView.BuildStream.ClearQueue == "ZapfDingbats")
					{
						customGlyphNames = DockingPaneFactory.BuildReference("/ZapfDingbats");

					}


				}




			}




			// The chosen names are given to the program before the default codes are computed.
			fontProgram.OrderDialog = customGlyphNames;

			for (i = 0; i < 256; i++)
			{

				// Default mapping: each byte code is looked up directly in the program.
				customCharCodes[i] = (ushort)fontProgram.ListTextFile(i);

			}

			string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			NetworkResolver fontProgramEncoding;

			// The PDF subtype and the program's concrete type together decide whether codes are
			// resolved by glyph name (firstId) or through the cmap (childSession). Unlisted
			// subtypes use the program's own CloseEditor.
			switch (subType)
			{

				case "/Type1":

					fontProgramEncoding = NetworkResolver.firstId;

					// Both checks run, so a TextFileStack program always ends as childSession.
					if (fontProgram is DeviceHelper) fontProgramEncoding = ((DeviceHelper)fontProgram).SortDrive;
					if (fontProgram is TextFileStack) fontProgramEncoding = NetworkResolver.childSession;

					break;

				case "/MMType1":

					fontProgramEncoding = NetworkResolver.firstId;

					if (fontProgram is DeviceHelper) fontProgramEncoding = ((DeviceHelper)fontProgram).SortDrive;
					if (fontProgram is TextFileStack) fontProgramEncoding = NetworkResolver.childSession;

					break;

				case "/TrueType":

					if (fontProgram is DirectoryTree || fontProgram is CommandTable)
					{
						//Symbolic or Nonsymbolic truetype
						fontProgramEncoding = NetworkResolver.firstId;
					}

					else if (fontProgram is DeviceHelper)
					{

						fontProgramEncoding = ((DeviceHelper)fontProgram).SortDrive;
					}

					else
					{
						//Truetype fonts are assumed nonsymbolic otherwise
						fontProgramEncoding = NetworkResolver.childSession;
					}

					break;

				case "/CIDFontType0":

					//cff-cid 
					fontProgramEncoding = NetworkResolver.firstId;

					break;
				case "/CIDFontType2":

					//truetype-cid
					fontProgramEncoding = NetworkResolver.childSession;

					break;
				default:

					fontProgramEncoding = symbolicEncoding;

					break;

			}

			// Name mode: every code with a glyph name is resolved by that name. Unnamed codes keep
			// their defaults.
			if (fontProgramEncoding == NetworkResolver.firstId)
			{
				for (i = 0; i < 256; i++)
				{

					if (customGlyphNames[i] != null)
					{

						customCharCodes[i] = (ushort)fontProgram.DisconnectCommand(customGlyphNames[i]);

					}

				}

			}

			else if (fontProgramEncoding == NetworkResolver.childSession)
			{

				// Windows cmap on a non-symbolic font: the name goes to a Unicode value through
				// the Adobe glyph list, then through the cmap. Names missing from the list map to
				// glyph 0.
				if (!type1Like && fontProgram.DeployEditor != null && fontProgram.DeployEditor.PlatformID == 3)
				{
					//windows symbolic
					for (i = 0; i < 256; i++)
					{

						if (customGlyphNames[i] != null)
						{
							var code = PdfAdobeGlyphList.LookupGlyphCode(customGlyphNames[i]);


							if (code == 0)
							{
								customCharCodes[i] = 0;
							}
							else
							{

								customCharCodes[i] = (ushort)fontProgram.ListTextFile(code);

							}

						}

					}

				}

				else if (!type1Like && fontProgram.DeployEditor != null && fontProgram.DeployEditor.PlatformID == 1)
				{
					for (i = 0; i < 256; i++)
					{

						if (customGlyphNames[i] != null)
						{

							// Mac cmap: the name's position in DockingPaneFactory.query becomes
							// the code to look up. Example: a name found at index 65 uses
							// ListTextFile(65). Not found (-1) or index 0 falls back to lookup by
							// name.
							fontCode = Array.IndexOf(DockingPaneFactory.query, customGlyphNames[i]);

							if (fontCode <= 0)
							{

								//Not standard encoded

								customCharCodes[i] = (ushort)fontProgram.DisconnectCommand(customGlyphNames[i]);

							}
							else
							{

								customCharCodes[i] = (ushort)fontProgram.ListTextFile(fontCode);

							}

						}

					}

				}



				else if (fontProgram.DeployEditor == null || fontProgram.DeployEditor.Encoding != MacRomanEncoding)
				{
					// Reached for other cmaps, and for type1Like fonts, unless the table is
					// MacRoman. The name is tried first; when it yields 0, the code's own cmap
					// entry is used.
					for (i = 0; i < 256; i++)
					{

						if (customGlyphNames[i] != null)
						{

							customCharCodes[i] = (ushort)fontProgram.DisconnectCommand(customGlyphNames[i]);

							if (customCharCodes[i] == 0)
							{

								customCharCodes[i] = (ushort)fontProgram.ListTextFile(i);

							}

						}

					}

				}

			}

			for (i = 0; i < 256; i++)
			{

				// Codes that map to a glyph but have no name get one: the program's name when
				// present, else the name from the DockingPaneFactory.activeTimer table.
				if (customCharCodes[i] != 0 && customGlyphNames[i] == null)
				{
					if (fontProgram.OrderDialog != null)
					{
						if (fontProgram.OrderDialog[i] != null)
						{
							customGlyphNames[i] = fontProgram.OrderDialog[i];

							continue;
						}
					}
					customGlyphNames[i] = DockingPaneFactory.activeTimer[i];
				}

			}
			fontProgram.OrderDialog = customGlyphNames;


			// Final byte-code-to-glyph-index table used for simple fonts.
			scheduler.SaveXmlFile = customCharCodes;

			// Single-byte code handling. When the font named its Encoding, that name is kept on
			// it.
			scheduler.CloneControl = AssemblyOptions.RegisterView(true, 1);

			if (encoding != null)
			{
				scheduler.CloneControl.QuoteBitmap = encoding.Value;
			}

		}



		private static void BuildReference(ConditionTree type, PdfCosDictionary session)
		{

			// Simple fonts use widths as given. Type3 calls the three-argument form with a scale.
			BuildReference(type, session, 1);

		}

		private static void BuildReference(ConditionTree type, PdfCosDictionary session, double multiplier)
		{
			// Relies on PrintPartition already holding at least three entries. The third entry
			// becomes MissingWidth, truncated to ushort.
			type.PrintPartition[2] = (ushort)type.BuildSymbol;


			PdfCosArray widths = session[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstChar = (int)session.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)session.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An invalid range collapses to the single code 0, giving one triple.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0x0;
				}

				int index = 0;

				// One [first, last, width] triple per code. Example: FirstChar 32 and LastChar 126
				// give 95 triples.
				type.SplitTemplate = new int[3 * ((lastChar - firstChar) + 1)];

				int len = lastChar - firstChar + 1;

				// With a short Widths array, the extra triples stay [0,0,0].
				if (len > widths.Length)
				{
					len = widths.Length;
				}


				for (int i = 0; i < len; i++)
				{
					// Type3 example: FontMatrix M11 = 0.001 gives a multiplier of 1, so
					// glyph-space widths are already on the 1000-unit scale.
					index = (int)(widths.GetElementAsNumber(i) * multiplier);

					type.SplitTemplate[3 * i] = i + firstChar;
					type.SplitTemplate[(3 * i) + 1] = i + firstChar;
					type.SplitTemplate[(3 * i) + 2] = index;
				}


			}
			else
			{
				// This replaces the MissingWidth default set above with 1000 over codes 0..0xFFFF.
				// Widths come from the named font instead.
				type.PrintPartition = new int[] { 0x0, 0xffff, 1000 };

				//Otherwise the widths are supplied by the font program itself.


				string baseFont = session.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (baseFont == "")
				{
					// Helvetica metrics are used when the dictionary has no BaseFont.
					baseFont = "/Helvetica";
				}

				type.SplitTemplate = DirectoryTree.EnableTemplate(baseFont, type.HideView.BuildStream.OrderDialog);

			}
		}

		#endregion

		#region Composite Fonts

		private static ConditionTree BuildStream(PdfCosDictionary parent, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			var fontInfo = new ConditionTree();

			PdfCosDictionary fontDescriptorDictionary = parent[PdfNames.FontDescriptor] as PdfCosDictionary;

			// A CID font without a descriptor cannot be loaded.
			if (fontDescriptorDictionary == null)
			{
				return null;
			}

			string registry = "";


			PdfCosDictionary cidSystemInfo = parent[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfo != null)
			{
				string reg = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");

				// Example: Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1". Without
				// CIDSystemInfo it stays "".
				registry = reg + "-" + ordering;



			}

			PdfCosName predefinedEnc = encoding as PdfCosName;


			if (predefinedEnc != null)
			{
				// Identity CMaps are built directly: true for horizontal, false for vertical, each
				// with 2 as the second argument. Other names load a predefined CMap.
				if (predefinedEnc.Value == "/Identity-H")
				{

					fontInfo.CloneControl = AssemblyOptions.RegisterView(true, 2);

				}

				else if (predefinedEnc.Value == "/Identity-V")
				{

					fontInfo.CloneControl = AssemblyOptions.RegisterView(false, 2);

				}


				else
				{
					fontInfo.CloneControl = AssemblyOptions.SplitTextFile(predefinedEnc.Value);

				}


			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName cmapName = ((PdfCosDictionary)(encoding as PdfCosStream))[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					// GB-EUC-H is served by the GBK-EUC-H CMap, and DLIdent-H is handled as
					// Identity-H.
					if (cmapName.Value == "/GB-EUC-H")
					{
						fontInfo.CloneControl = AssemblyOptions.SplitTextFile("/GBK-EUC-H");

					}

					else if (cmapName.Value == "/DLIdent-H")
					{

						fontInfo.CloneControl = AssemblyOptions.RegisterView(true, 2);

					}
				}


				// An embedded CMap with no recognised name is parsed from the stream itself.
				if (fontInfo.CloneControl == null)
				{
					fontInfo.CloneControl = AssemblyOptions.GeneratePackage(encoding as PdfCosStream);
				}


			}



			string subType = parent.GetKeyValueAsString(PdfNames.Subtype, "");

			// Passing true marks a CID font, so no CourierNew fallback applies.
			CleanOptions(fontInfo, fontDescriptorDictionary, parent.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, fontSubstitution);

			var fontProgram = fontInfo.HideView.BuildStream;

			if (fontProgram == null)
			{
				return null;
			}

			var smybolicEncoding = fontProgram.CloseEditor;

			PdfCosStream cidToGIDMap = parent[PdfNames.CIDToGIDMap] as PdfCosStream;

			// Each CID takes two big-endian bytes. Example: bytes 01 2C map that CID to glyph 300.
			// An odd trailing byte is ignored.
			if (cidToGIDMap != null)
			{


				PdfStream toGidMapStream = cidToGIDMap.DecodedStream;

				fontInfo.SaveXmlFile = new ushort[toGidMapStream.Length / 2];

				for (int i = 0; i < fontInfo.SaveXmlFile.Length; i++)
				{
					fontInfo.SaveXmlFile[i] = (ushort)((toGidMapStream.ReadByte() << 8) + toGidMapStream.ReadByte());
				}

			}
			else if (!fontInfo.ProcessDevice)
			{
				fontProgram.HideDirectory();


				if (registry == "Adobe-CNS1")
				{
					fontInfo.SplitPath = AssemblyOptions.SplitTextFile("/Adobe-CNS1-UCS2");
				}

				else if (registry == "Adobe-GB1")
				{
					fontInfo.SplitPath = AssemblyOptions.SplitTextFile("/Adobe-GB1-UCS2");
				}

				else if (registry == "Adobe-Japan1")
				{
					fontInfo.SplitPath = AssemblyOptions.SplitTextFile("/Adobe-Japan1-UCS2");
				}

				else if (registry == "Adobe-Japan2")
				{
					fontInfo.SplitPath = AssemblyOptions.SplitTextFile("/Adobe-Japan2-UCS2");
				}

				else if (registry == "Adobe-Korea1")
				{
					fontInfo.SplitPath = AssemblyOptions.SplitTextFile("/Adobe-Korea1-UCS2");
				}


			}

			// An encoding that is missing or of another type leaves no CMap, so the font is
			// rejected even though the program loaded.
			if (fontInfo.CloneControl == null)
			{
				return null;
			}

			fontInfo.OrderConnection = fontInfo.CloneControl.BuildStream;

			//use Encoding to map cid code to glyph index
			if ((smybolicEncoding == NetworkResolver.childSession) || smybolicEncoding == NetworkResolver.query)
			{
				PdfCosStream cidToGIDMap2 = parent[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidToGIDMap2 != null)
				{


					byte[] buffer = new byte[64];

					PdfStream toGidMapStream = cidToGIDMap2.DecodedStream;

					fontInfo.SaveXmlFile = new ushort[toGidMapStream.Length / 2];

					for (int i = 0; i < fontInfo.SaveXmlFile.Length; i++)
					{
						fontInfo.SaveXmlFile[i] = PdfNumberReader.ReadUShort(toGidMapStream, buffer);
					}

				}
			}

			// DW defaults to 1000 and is truncated to ushort. It covers all CIDs not in W.
			ushort defaultWidth = (ushort)parent.GetKeyValueAsNumber(PdfNames.DW, 1000);


			fontInfo.PrintPartition = new int[] { 0, 0xffff, defaultWidth };

			// W has two forms. "c [w1 w2 ...]" gives per-CID triples, and "cfirst clast w" gives
			// one range triple. Example: [1 [500 600] 10 20 250] gives (1,1,500), (2,2,600) and
			// (10,20,250).
			PdfCosArray widths = parent[PdfNames.W] as PdfCosArray;


			if (widths != null)
			{
				int curreptCode;
				int loop;
				int uChar, rangeWidth;
				PdfCosArray granularWdiths = null;

				List<int> granularWdithsCache = new List<int>();

				int cachePos = 0;

				int len = widths.Length;

				for (int i = 0; i < len;)
				{

					// A trailing incomplete entry stops parsing; earlier entries are kept.
					if (i + 1 >= len)
					{
						break;
					}

					curreptCode = (ushort)widths.GetElementAsNumber(i);


					granularWdiths = widths[i + 1] as PdfCosArray;




					cachePos = granularWdithsCache.Count;

					// Walks back over triples whose start is greater than the new code, so the
					// insertion keeps triples in ascending order. Example: starts 10 and 30 with
					// new code 20 insert before 30.
					for (int k = granularWdithsCache.Count - 3; k >= 0; k -= 3)
					{
						if (curreptCode >= granularWdithsCache[k])
						{
							break;
						}

						cachePos = k;

					}




					if (granularWdiths != null)
					{
						int gWidthLen = granularWdiths.Length;


						for (loop = 0; loop < gWidthLen; loop++)
						{


							rangeWidth = (int)granularWdiths.GetElementAsNumber(loop);

							granularWdithsCache.Insert(cachePos++, (ushort)(curreptCode + loop));
							granularWdithsCache.Insert(cachePos++, (ushort)(curreptCode + loop));
							granularWdithsCache.Insert(cachePos++, rangeWidth);
						}

						i += 2;

					}

					else
					{
						if (i + 2 >= len)
						{
							break;
						}

						uChar = (int)widths.GetElementAsNumber(i + 1);

						rangeWidth = (int)widths.GetElementAsNumber(i + 2);

						granularWdithsCache.Insert(cachePos++, curreptCode);
						granularWdithsCache.Insert(cachePos++, uChar);
						granularWdithsCache.Insert(cachePos++, rangeWidth);

						i += 3;
					}


				}

				// Ensures the table starts at code 0. Example: a first start of 32 gets [0,0,0]
				// prepended.
				if (granularWdithsCache.Count > 0)
				{
					if (granularWdithsCache[0] != 0x0)
					{
						granularWdithsCache.InsertRange(0, new int[] { 0, 0, 0 });
					}
				}

				fontInfo.SplitTemplate = granularWdithsCache.ToArray();

			}

			// W2 entries are stored as five ints: for the array form, CID, CID and three values
			// per CID; for the range form, the start then the next four numbers.
			PdfCosArray verticalWdiths = parent[PdfNames.W2] as PdfCosArray;

			if (verticalWdiths != null)
			{
				int curreptCode, w1x, w1y, vx, vy;
				int loop;
				PdfCosArray granularWdiths = null;

				List<int> granularWdithsCache = new List<int>();

				int cachePos = 0;

				int len = verticalWdiths.Length;

				for (int i = 0; i < len;)
				{

					if (i + 1 >= len)
					{
						break;
					}

					curreptCode = (ushort)verticalWdiths.GetElementAsNumber(i);


					granularWdiths = verticalWdiths[i + 1] as PdfCosArray;




					cachePos = granularWdithsCache.Count;

					for (int k = granularWdithsCache.Count - 5; k >= 0; k -= 5)
					{
						if (curreptCode >= granularWdithsCache[k])
						{
							break;
						}

						cachePos = k;

					}




					if (granularWdiths != null)
					{

						int gwArrayLen = granularWdiths.Length;


						// Elements beyond a multiple of three in the inner array are ignored.
						for (loop = 0; loop < (gwArrayLen / 3); loop++)
						{


							w1x = (int)granularWdiths.GetElementAsNumber(3 * loop);
							w1y = (int)granularWdiths.GetElementAsNumber((3 * loop) + 1);
							vx = (int)granularWdiths.GetElementAsNumber((3 * loop) + 2);


							granularWdithsCache.Insert(cachePos++, (ushort)(curreptCode + loop));
							granularWdithsCache.Insert(cachePos++, (ushort)(curreptCode + loop));
							granularWdithsCache.Insert(cachePos++, w1x);
							granularWdithsCache.Insert(cachePos++, w1y);
							granularWdithsCache.Insert(cachePos++, vx);

						}

						i += 2;

					}

					else
					{
						// The range form needs five elements; fewer stops parsing.
						if (i + 4 >= len)
						{
							break;
						}

						w1x = (int)verticalWdiths.GetElementAsNumber(i + 1);

						w1y = (int)verticalWdiths.GetElementAsNumber(i + 2);
						vx = (int)verticalWdiths.GetElementAsNumber(i + 3);
						vy = (int)verticalWdiths.GetElementAsNumber(i + 4);



						granularWdithsCache.Insert(cachePos++, curreptCode);
						granularWdithsCache.Insert(cachePos++, w1x);
						granularWdithsCache.Insert(cachePos++, w1y);
						granularWdithsCache.Insert(cachePos++, vx);
						granularWdithsCache.Insert(cachePos++, vy);

						i += 5;
					}


				}

				if (granularWdithsCache.Count > 0)
				{
					// As for W, the table is padded to start at code 0, here with five zeros.
					if (granularWdithsCache[0] != 0x0)
					{
						granularWdithsCache.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
					}
				}

				fontInfo.IncreaseDeployment = granularWdithsCache.ToArray();

			}



			return fontInfo;
		}

		#endregion

		#region Type3 Fonts

		internal static ConditionTree ToggleToolbar(PdfCosDictionary session)
		{


			string baseFont = session.GetKeyValueAsString(PdfNames.BaseFont, "");

			ConditionTree fontInfo = new ConditionTree();

			// Type3 programs are created by format alone, with no stream and no font name.
			fontInfo.HideView = ResourceContext.ClearDatabase(null, "/Type3", "", 0, false, false, false);



			// Assumes ClearDatabase returns a VectorStack for "/Type3".
			VectorStack type3FontProgram = (fontInfo.HideView.BuildStream as VectorStack);

			PdfCosArray fontMatrix = session[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				// The matrix is applied only when it has exactly six numbers; otherwise the
				// program's existing ChangeActivator stays.
				if (fontMatrix.Length == 6)
				{
					double[] matrixElements = DeviceScope.DisposeStore(fontMatrix);

					type3FontProgram.ChangeActivator = new PdfMatrix(matrixElements[0], matrixElements[1], matrixElements[2], matrixElements[3], matrixElements[4], matrixElements[5]);
				}
			}

			PdfCosArray bbox = session[PdfNames.FontBBox] as PdfCosArray;

			if (bbox != null)
			{
				if (bbox.Length == 4)
				{
					type3FontProgram.EnableAssistant = DeviceScope.DisposeStore(bbox);
				}

			}

			// The bounding box is mapped from glyph space into text space. This relies on
			// EnableAssistant holding four values even when FontBBox was missing.
			type3FontProgram.EnableAssistant = type3FontProgram.ChangeActivator.TransformRectangle(type3FontProgram.EnableAssistant[0], type3FontProgram.EnableAssistant[1], type3FontProgram.EnableAssistant[2], type3FontProgram.EnableAssistant[3]);

			QuoteBitmap(fontInfo, session);

			// Widths are scaled by M11 times 1000. Example: M11 = 0.01 multiplies each width by
			// 10.
			BuildReference(fontInfo, session, type3FontProgram.ChangeActivator.M11 * 1000);

			PdfCosDictionary charProcs = session[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				// Glyph procedures are handed to the program only when present.
				type3FontProgram.FormatPackage(charProcs);
			}

			return fontInfo;
		}
		#endregion

	}
}
