/*
 * Turns PDF font dictionaries into AspectContext objects that hold a glyph source, a code-to-glyph
 * table and width tables. There are three entry points: EnableStore for fonts with single-byte
 * codes, TestAction for fonts that use DescendantFonts, and AttachControl for fonts built from
 * FontMatrix, FontBBox and CharProcs. EnableDialog gathers descriptor metrics and picks where the
 * glyph program comes from. BatchBuildActivator then fills the 256-entry code table, and
 * EnableComponent fills widths; that order is required, since the width fallback reads
 * UpdateDomain set by the encoding step. The only state kept across fonts is the caller's
 * PdfFontSubstitution.EnableDialog cache, which lets fonts with the same substitution key share
 * one loaded program.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;


namespace MivaFen.Render.Xamarin.iOS
{
	/// <summary>
	/// Holds only static helpers and no fields, so every call works on the dictionaries and the
	/// substitution object it is given.
	/// </summary>
	internal class ProcessSettings
	{
		/// <summary>
		/// Returns null when no ChangeIcon could be attached. Otherwise the context comes back with
		/// DetachTeltanex, AddWindow and the width arrays filled.
		/// </summary>
		internal static AspectContext EnableStore(PdfCosDictionary dictionary, PdfFontSubstitution fontSubstitution)
		{
			var name = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			var subtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is absent or is a name, and false only when it is a dictionary.
			// The flag is used only on the no-descriptor path, where it becomes SaveMenu's last
			// argument.
			var isStandardSyst2emEncoding = dictionary[PdfNames.Encoding] as PdfCosDictionary == null;

			var fontProgram = new AspectContext();

			var fontDescriptor = dictionary[PdfNames.FontDescriptor] as PdfCosDictionary;


			if (fontDescriptor != null)
			{
				EnableDialog(fontProgram, fontDescriptor, name, subtype, false, fontSubstitution);
			}
			else
			{
				// One specific BaseFont forces the flag to true, even when that font has an
				// Encoding dictionary.
				if (name == FileResolver.TestAction(37511)) isStandardSyst2emEncoding = true;

				SaveMenu(fontProgram, name, false, isStandardSyst2emEncoding);
			}

			// The encoding and width steps both dereference ChangeIcon, so they must not run when
			// no glyph source was found.
			if (fontProgram.GenerateMenuItem.ChangeIcon == null)
			{
				return null;
			}


			// Must come before EnableComponent. When Widths is missing, EnableComponent builds
			// widths from ChangeIcon.UpdateDomain, which this call assigns.
			BatchBuildActivator(fontProgram, dictionary);

			EnableComponent(fontProgram, dictionary);

			return fontProgram;
		}


		/// <summary>
		/// Only the first DescendantFonts entry is used, and only when its Subtype equals one of
		/// two fixed strings. The parent's Encoding and ToUnicode are passed along, and all other
		/// loading happens in ChangeIcon.
		/// </summary>
		internal static AspectContext TestAction(PdfCosDictionary dictionary, PdfFontSubstitution fontSubstitution)
		{
			var type0DescendantFonts = dictionary[PdfNames.DescendantFonts] as PdfCosArray;

			if (type0DescendantFonts == null || type0DescendantFonts.Length == 0)
			{
				return null;
			}

			// A first entry that is not a dictionary (for example an unresolved value) ends
			// loading with null, just like an empty array does.
			var cidFontDictionary = type0DescendantFonts[0] as PdfCosDictionary;

			if (cidFontDictionary == null) return null;

			var cidFontSubtype = cidFontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// Nested tests, so the method returns null unless the subtype matches either accepted
			// value.
			if (cidFontSubtype != FileResolver.TestAction(41918))
			{
				if (cidFontSubtype != FileResolver.TestAction(41945)) return null;
			}

			var encoding = dictionary[PdfNames.Encoding];

			var toUnicode = dictionary[PdfNames.ToUnicode] as PdfCosStream;


			var type0BaseFont = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			var cidFontBaseFont = cidFontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			// try to fix malformed dictionaries
			if (type0BaseFont != cidFontBaseFont) cidFontDictionary[PdfNames.BaseFont] = new PdfCosName(type0BaseFont);


			// Because of the BaseFont overwrite just above, substitution lookups in EnableDialog
			// use the parent's BaseFont. The overwrite changes the descendant dictionary object
			// itself, so later readers of that dictionary also see it.
			return ChangeIcon(cidFontDictionary, encoding, toUnicode, fontSubstitution);
		}

		/// <summary>
		/// Sources are tried in a fixed priority: substitution under fixed key 41972, then under
		/// BaseFont plus suffix 42025, then an embedded FontFile/FontFile2/FontFile3 stream, then
		/// substitution under the bare BaseFont, then under fixed key 42062, and finally a built-in
		/// program by name. Substitution keys use `type` as given, even when fontName fell back to
		/// the descriptor's FontName.
		/// </summary>
		private static void EnableDialog(AspectContext fontProgram, PdfCosDictionary fontDescriptor, 
			string type, string subtype, bool isCid, 
			PdfFontSubstitution fontSubstitution)
		{
			var fontName = type;

			// FontName from the descriptor is used only for loading when BaseFont is empty; cache
			// keys still use the empty `type`.
			if (fontName == "")
				fontName = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// font descriptor parameters
			fontProgram.DetachProcess = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			fontProgram.UncheckPlugin = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			fontProgram.DeployTreeNode = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			fontProgram.DisconnectToolbox = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			fontProgram.DeleteForm = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			fontProgram.OpenVector = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			// Missing keys read as 0. EnableComponent later copies SearchConnection into the
			// default-width slot DeleteEditor[2].
			fontProgram.SearchConnection = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);


			var fontFileStream = fontDescriptor[PdfNames.FontFile] as PdfCosStream;

			var fontFile2Stream = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

			var fontFile3Stream = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// The first present stream wins, so FontFile beats FontFile2, which beats FontFile3.
			var fontFileStreaml = fontFileStream ?? fontFile2Stream ?? fontFile3Stream;


			// ShowClient records whether the program is embedded. Each substitution branch resets
			// it to false even when a stream exists. BatchBuildActivator reads it to choose an
			// encoding table, and ChangeIcon reads it to decide whether to load a collection
			// table.
			fontProgram.ShowClient = fontFileStreaml != null;

			// The first font needing a key loads the mapped stream and stores its own context in
			// EnableDialog. Later fonts skip the load and copy that entry's GenerateMenuItem, so
			// for example two fonts mapped to the same key end up referencing one program object.
			if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(FileResolver.TestAction(41972)))
			{
				if (!fontSubstitution.EnableDialog.ContainsKey(FileResolver.TestAction(41972)))
				{
					// The Stream overload is called with false, so ShowClient stays false for
					// substituted programs.
					var c = ShowAssembly(fontProgram, fontName, subtype, fontSubstitution.Mappings[FileResolver.TestAction(41972)], false, isCid);

					fontSubstitution.EnableDialog[FileResolver.TestAction(41972)] = fontProgram;
				}

				fontProgram.GenerateMenuItem = fontSubstitution.EnableDialog[FileResolver.TestAction(41972)].GenerateMenuItem;

				fontProgram.ShowClient = false;
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(type + FileResolver.TestAction(42025)))
			{
				if (!fontSubstitution.EnableDialog.ContainsKey(type + FileResolver.TestAction(42025)))
				{
					var c = ShowAssembly(fontProgram, fontName, subtype, fontSubstitution.Mappings[type + FileResolver.TestAction(42025)], false, isCid);

					fontSubstitution.EnableDialog[type + FileResolver.TestAction(42025)] = fontProgram;
				}

				fontProgram.GenerateMenuItem = fontSubstitution.EnableDialog[type + FileResolver.TestAction(42025)].GenerateMenuItem;

				fontProgram.ShowClient = false;
			}
			else if (fontFileStreaml != null)
			{
				// The PdfCosStream overload lets the stream's own Subtype override the
				// dictionary's and marks the program as embedded.
				ShowAssembly(fontProgram, fontName, subtype, fontFileStreaml, isCid);
			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(type))
			{
				if (!fontSubstitution.EnableDialog.ContainsKey(type))
				{
					var c = ShowAssembly(fontProgram, fontName, subtype, fontSubstitution.Mappings[type], false, isCid);

					fontSubstitution.EnableDialog[type] = fontProgram;
				}

				fontProgram.GenerateMenuItem = fontSubstitution.EnableDialog[type].GenerateMenuItem;

				fontProgram.ShowClient = false;

			}
			else if (fontSubstitution != null && fontSubstitution.Mappings.ContainsKey(FileResolver.TestAction(42062)))
			{
				if (!fontSubstitution.EnableDialog.ContainsKey(FileResolver.TestAction(42062)))
				{
					var c = ShowAssembly(fontProgram, fontName, subtype, fontSubstitution.Mappings[FileResolver.TestAction(42062)], false, isCid);

					fontSubstitution.EnableDialog[FileResolver.TestAction(42062)] = fontProgram;
				}

				fontProgram.GenerateMenuItem = fontSubstitution.EnableDialog[FileResolver.TestAction(42062)].GenerateMenuItem;

				fontProgram.ShowClient = false;
			}
			else
			{
				// A non-CID font goes by name through SaveMenu when StubSerializer.QuoteDeployment
				// accepts fontName and the subtype is not one fixed value. Every other case goes
				// through RemoveProject, which also passes subtype and isCid.
				if (!isCid && StubSerializer.QuoteDeployment(fontName) && subtype != FileResolver.TestAction(3206))
				{
					SaveMenu(fontProgram, type, true, false);
				}
				else
				{
					RemoveProject(fontProgram, type, subtype, true, isCid);
				}
			}

			// This is the last resort for single-byte fonts: a fixed name is loaded. CID fonts are
			// left without a program, and ChangeIcon then returns null.
			if (fontProgram.GenerateMenuItem == null || fontProgram.GenerateMenuItem.ChangeIcon == null)
			{
				if (!isCid)
					SaveMenu(fontProgram, FileResolver.TestAction(42079), false, false);
			}
		}


		/// <summary>
		/// Loads by name with no stream and an empty subtype. When a program results, its
		/// IncreaseClient value replaces the descriptor Flags in DetachProcess.
		/// </summary>
		private static void SaveMenu(AspectContext fontProgram, string type, bool isStandardSyst2emEncoding, bool isNonSymbbolic)
		{
			fontProgram.ShowClient = false;

			fontProgram.GenerateMenuItem = StubDictionary.UnregisterBitmap(null, "", type, 0, true, false, isNonSymbbolic);

			// Overwriting DetachProcess changes the bit-4 test that BatchBuildActivator uses to
			// select cmap records and encoding tables.
			if (fontProgram.GenerateMenuItem.ChangeIcon != null) fontProgram.DetachProcess = fontProgram.GenerateMenuItem.ChangeIcon.IncreaseClient;


		}

		/// <summary>
		/// Unlike SaveMenu, this forwards subtype and isCid and leaves DetachProcess (the
		/// descriptor Flags) untouched.
		/// </summary>
		private static void RemoveProject(AspectContext fontProgram, string type, string subtype, bool isNonSymbbolic, bool isCid)
		{
			fontProgram.ShowClient = false;

			fontProgram.GenerateMenuItem = StubDictionary.UnregisterBitmap(null, subtype, type, 0, true, isCid, false);
		}


		/// <summary>
		/// Falls back to the caller's subtype when the stream has no Subtype key, then loads the
		/// decoded data with ShowClient set to true.
		/// </summary>
		private static bool ShowAssembly(AspectContext fontProgram, string type, string subtype, PdfCosStream fontFileStreaml, bool isCid)
		{
			subtype = fontFileStreaml.GetKeyValueAsString(PdfNames.Subtype, subtype);

			var stream = fontFileStreaml.DecodedStream;

			return ShowAssembly(fontProgram, type, subtype, stream, true, isCid);
		}

		/// <summary>
		/// Restores the stream Position after loading, so a shared substitution stream can be read
		/// again later from the same place. Returns whether any GenerateMenuItem was produced.
		/// </summary>
		private static bool ShowAssembly(AspectContext fontProgram, string type, string subtype, Stream stream, bool isStandardSyst2emEncoding, bool isCid)
		{
			var position = stream.Position;

			fontProgram.ShowClient = isStandardSyst2emEncoding;

			fontProgram.GenerateMenuItem = StubDictionary.UnregisterBitmap(stream, subtype, type, 0, true, isCid, false);

			stream.Position = position;

			return fontProgram.GenerateMenuItem != null;
		}

		/// <summary>
		/// Chooses a cmap record and builds 256 glyph names from the PDF Encoding. It then maps
		/// each code 0–255 to a glyph value through CleanActivity or CopyProcess. The result is
		/// stored in DetachTeltanex, read by the renderer, and AddWindow is created for single-byte
		/// codes.
		/// </summary>
		private static void BatchBuildActivator(AspectContext fontProgram, PdfCosDictionary dictionary)
		{
			var cc = fontProgram.GenerateMenuItem.ChangeIcon;

			var i = 0;

			// Tests bit value 4 of DetachProcess. For example, Flags 32 gives false and Flags 36
			// gives true.
			var isNonSymbbolic = (fontProgram.DetachProcess & 4) == 4;

			OtfEncodingRecordTable documentUri = null;

			// The first record is the default when none of the preferred platform/encoding pairs
			// below is present.
			if (cc.RegisterContext != null && cc.RegisterContext.Length != 0) documentUri = cc.RegisterContext[0];

			var sde = cc.AllocateStub;

			// handle differences
			int dIndex = 0;


			var differences = new ushort[256];


			if (cc.RegisterContext != null)
			{
				// Matching does not stop at the first hit, so the last matching record wins. For
				// example, with records (3,1) then (1,0) under developerModeClick, (1,0) is
				// chosen. The continue statements only skip the remaining tests for the same
				// record.
				for (i = 0; i < (int)cc.RegisterContext.Length; i++)
				{
					var f = cc.RegisterContext[i];

					if (sde == ServerConverter.previousCancel)
					{
						if (f.PlatformID == 7)
						{
							documentUri = f;
						}
						else if (f.PlatformID == 3)
						{
							if (f.EncodingID == 1)
							{
								documentUri = f;
							}
						}
					}
					else if (sde == ServerConverter.developerModeClick)
					{
						if (f.PlatformID == 1)
						{
							if (f.EncodingID == 0)
							{
								documentUri = f;
								continue;
							}
						}

						if (f.PlatformID == 3)
						{
							if (f.EncodingID == 1)
							{
								documentUri = f;
								continue;
							}
						}

						if (isNonSymbbolic)
						{
							if (f.PlatformID == 3)
							{
								if (f.EncodingID == 0)
								{
									documentUri = f;
								}
							}
						}
					}

				}
			}


			// DeleteFile keeps its previous value when the program has no records.
			if (documentUri != null) cc.DeleteFile = documentUri;

			// for symbol type - use built-in encoding

			dIndex = 0;

			// All entries start null; a null name means the code keeps its CleanActivity(i) result
			// below.
			var glyphNames = new string[256];

			var encoding = dictionary[PdfNames.Encoding] as PdfCosName;

			if (encoding != null)
			{
				// A named Encoding selects a whole predefined table, and no Differences can apply
				// in that case.
				glyphNames = ConfigSerializer.EnableComponent(encoding.Value);
			}
			else
			{
				var encodingDictionary = dictionary[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDictionary != null)
				{
					var baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

					if (baseEncoding != null)
					{
						glyphNames = ConfigSerializer.EnableComponent(baseEncoding.Value);
					}
					else
					{
						// Without BaseEncoding, a fixed table is used only for non-embedded fonts
						// with bit 4 clear. Otherwise Differences are laid over all-null names.
						if (!fontProgram.ShowClient && !isNonSymbbolic) glyphNames = ConfigSerializer.EnableComponent(FileResolver.TestAction(37404));
					}

					var differencesArray = encodingDictionary[PdfNames.Differences] as PdfCosArray;

					if (differencesArray != null)
					{
						// A number sets the current code, and each following name fills that code
						// and advances it. For example, [32 /space /exclam 65 /A] gives 32
						// "space", 33 "exclam" and 65 "A". Codes outside 0–255 are skipped.
						for (i = 0; i < (int)differencesArray.Length; i++)
						{
							var n = differencesArray[i] as PdfCosNumber;

							if (n != null) dIndex = (int)n.Value;

							var n2 = differencesArray[i] as PdfCosName;

							if (n2 != null && dIndex >= 0 && dIndex < glyphNames.Length)
							{
								// Drops the first character of the name value before storing it.
								if (n2.Value.Length > 1) glyphNames[dIndex++] = n2.Value.Substring(1);
							}
						}
					}

				}
				else
				{
					// try to use symbol font built-in encoding
					if (fontProgram.ShowClient && fontProgram.GenerateMenuItem.ChangeIcon.AllocateStub == ServerConverter.previousCancel)
					{
						// An embedded program of kind previousCancel with no Encoding supplies its
						// own names through ProcessEditor.UpdateDomain.
						glyphNames = (fontProgram.GenerateMenuItem.ChangeIcon as ProcessEditor).UpdateDomain;
					}
					else if (!fontProgram.ShowClient && !isNonSymbbolic)
					{
						glyphNames = ConfigSerializer.EnableComponent(FileResolver.TestAction(37404));
					}
					else if (fontProgram.GenerateMenuItem.ChangeIcon.ProcessMenuItem == FileResolver.TestAction(42102))
					{
						glyphNames = ConfigSerializer.EnableComponent(FileResolver.TestAction(3271));
					}
					else if (fontProgram.GenerateMenuItem.ChangeIcon.ProcessMenuItem == FileResolver.TestAction(42115))
					{
						glyphNames = ConfigSerializer.EnableComponent(FileResolver.TestAction(37511));
					}
				}
			}

			// Assigned before the lookups below and assigned again at the end, after unnamed codes
			// have been given names.
			cc.UpdateDomain = glyphNames;

			// obtain all glyphs
			for (i = 0; i < 256; i++)
			{
				// Baseline result: code i maps to CleanActivity(i). The branches below overwrite
				// only codes that have a glyph name.
				differences[i] = (ushort)cc.CleanActivity(i);
			}

			var subtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// Starts from the program's own AllocateStub. Five fixed Subtype values then override
			// it, depending on the concrete type of ChangeIcon.
			var cmapType = sde;

			if (subtype == FileResolver.TestAction(3176))
			{
				cmapType = ServerConverter.previousCancel;

				if (cc is PackageSerializer) cmapType = (cc as PackageSerializer).ChangeAssembly;

				if (cc is ConfigCollection) cmapType = ServerConverter.versionAvailable;
			}
			else if (subtype == FileResolver.TestAction(3189))
			{
				cmapType = ServerConverter.previousCancel;

				if (cc is PackageSerializer) cmapType = (cc as PackageSerializer).ChangeAssembly;

				if (cc is ConfigCollection) cmapType = ServerConverter.versionAvailable;
			}
			else if (subtype == FileResolver.TestAction(3206))
			{
				if (cc is StubSerializer || cc is NetworkList)
				{
					cmapType = ServerConverter.previousCancel;
				}
				else if (cc is PackageSerializer)
				{
					cmapType = (cc as PackageSerializer).ChangeAssembly;
				}
				else
				{
					cmapType = ServerConverter.versionAvailable;
				}
			}
			else if (subtype == FileResolver.TestAction(41918))
			{
				cmapType = ServerConverter.previousCancel;
			}
			else if (subtype == FileResolver.TestAction(41945))
			{
				cmapType = ServerConverter.versionAvailable;
			}


			// Named codes are resolved by glyph name through CopyProcess.
			if (cmapType == ServerConverter.previousCancel)
			{
				for (i = 0; i < 256; i++)
				{
					if (glyphNames[i] != null)
					{
						differences[i] = (ushort)cc.CopyProcess(glyphNames[i]);
					}
				}
			}
			else if (cmapType == ServerConverter.developerModeClick)
			{
				// For a (3,x) record with bit 4 clear, names go through the Adobe Glyph List to a
				// Unicode value. For example, "A" gives 65, which leads to CleanActivity(65).
				// Names not in the list give 0.
				if (!isNonSymbbolic && cc.DeleteFile != null && cc.DeleteFile.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							int j = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);

							if (j == 0)
							{
								differences[i] = 0;
							}
							else
							{
								differences[i] = (ushort)cc.CleanActivity(j);
							}
						}
					}
				}
				else if (!isNonSymbbolic && cc.DeleteFile != null && cc.DeleteFile.PlatformID == 1)
				{
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							// The name's position in ConfigSerializer.valuesID serves as the code.
							// A missing name (-1) or position 0 falls back to CopyProcess by name.
							dIndex = System.Array.IndexOf(ConfigSerializer.valuesID, glyphNames[i]);

							if (dIndex <= 0)
							{
								differences[i] = (ushort)cc.CopyProcess(glyphNames[i]);
							}
							else
							{
								differences[i] = (ushort)cc.CleanActivity(dIndex);
							}
						}
					}
				}
				else if (cc.DeleteFile == null || cc.DeleteFile.Encoding != PdfFontEncoding.dLeap)
				{
					// A CopyProcess result of 0 is treated as not found and falls back to the
					// identity lookup CleanActivity(i).
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							differences[i] = (ushort)cc.CopyProcess(glyphNames[i]);
							if (differences[i] == 0) differences[i] = (ushort)cc.CleanActivity(i);
						}
					}
				}
			}

			// Codes that reach a glyph but have no name get one from UpdateDomain or, failing
			// that, from ConfigSerializer.currentCaption at the same index.
			for (i = 0; i < 256; i++)
			{
				if (differences[i] != 0)
				{
					if (glyphNames[i] == null)
					{
						if (cc.UpdateDomain != null && cc.UpdateDomain[i] != null)
						{
							glyphNames[i] = cc.UpdateDomain[i];
						}
						else
						{
							glyphNames[i] = ConfigSerializer.currentCaption[i];
						}
					}
				}
			}

			cc.UpdateDomain = glyphNames;


			// Indexed by character code 0–255; a 0 entry means no glyph was found.
			fontProgram.DetachTeltanex = differences; // save differences (used later for rendering) 

			// A single-byte mapping. When Encoding is a name, that name is also recorded on it.
			fontProgram.AddWindow = TextFile.DetachProcess(true, 1);

			if (encoding != null) fontProgram.AddWindow.BatchBuildActivator = encoding.Value;
		}

		private static void EnableComponent(AspectContext fontProgram, PdfCosDictionary dictionary)
		{
			EnableComponent(fontProgram, dictionary, 1);
		}

		/// <summary>
		/// Without Widths, the MissingWidth copied into DeleteEditor[2] is replaced by {0, 65535,
		/// 1000}. Widths then come from StubSerializer.JoinComponent using the BaseFont (or a fixed
		/// fallback name) and the program's glyph names.
		/// </summary>
		private static void EnableComponent(AspectContext fontProgram, PdfCosDictionary dictionary, double scale)
		{
			fontProgram.DeleteEditor[2] = (ushort)fontProgram.SearchConnection;

			var widths = dictionary[PdfNames.Widths] as PdfCosArray;

			if (widths != null)
			{
				int firstChar, lastChar;

				firstChar = (int)dictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);

				lastChar = (int)dictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// Out-of-range or reversed bounds collapse to the single code 0.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
					firstChar = lastChar = 0;

				var width = 0;

				// Triples are [first, last, width] with first equal to last. For example,
				// FirstChar 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333,
				// 34,34,408]. When Widths is shorter than the range, the remaining triples stay
				// zero.
				fontProgram.CopySolution = new int[3 * (lastChar - firstChar + 1)];

				var j = lastChar - firstChar + 1;

				if (j > widths.Length) j = widths.Length;

				for (int i = 0; i < j; i++)
				{
					// The scale is 1 from EnableStore. AttachControl passes FontMatrix M11×1000,
					// so M11 0.01 turns a width of 50 into 500.
					width = (int)(widths.GetElementAsNumber(i) * scale);

					fontProgram.CopySolution[3 * i] = i + firstChar;

					fontProgram.CopySolution[3 * i + 1] = i + firstChar;

					fontProgram.CopySolution[3 * i + 2] = width;
				}

				return;
			}

			fontProgram.DeleteEditor = new int[3] { 0, 65535, 1000 };

			var name = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			if (name == "") name = FileResolver.TestAction(3142);

			fontProgram.CopySolution = StubSerializer.JoinComponent(name, fontProgram.GenerateMenuItem.ChangeIcon.UpdateDomain);
		}

		/// <summary>
		/// Needs a FontDescriptor. Builds AddWindow from the parent's Encoding, loads the glyph
		/// program with isCid true and reads CIDToGIDMap. Then W is turned into CopySolution
		/// triples and W2 into DeployBuilder five-value records. Returns null when the program,
		/// ChangeIcon or AddWindow is missing.
		/// </summary>
		private static AspectContext ChangeIcon(PdfCosDictionary dictionary, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution fontSubstitution)
		{
			var fontProgram = new AspectContext();

			var fontDescriptor = dictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null) return null;

			var cidFontName = "";

			var cidSysInfo = dictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSysInfo != null)
			{
				var reg = cidSysInfo.GetKeyValueAsString(PdfNames.Registry, "");

				var ord = cidSysInfo.GetKeyValueAsString(PdfNames.Ordering, "");

				// Joins Registry and Ordering around a fixed separator. Below, the result is
				// compared against five fixed collection names.
				cidFontName = reg + FileResolver.TestAction(37401) + ord;
			}

			// encoding could be predefined CMap name 

			var encodingName = encoding as PdfCosName;

			if (encodingName != null)
			{
				// Two fixed names map to built-in two-byte mappings that differ only in the
				// boolean. Any other name is opened as a named table.
				if (encodingName.Value == FileResolver.TestAction(42140))
				{
					fontProgram.AddWindow = TextFile.DetachProcess(true, 2);
				}
				else if (encodingName.Value == FileResolver.TestAction(42163))
				{
					fontProgram.AddWindow = TextFile.DetachProcess(false, 2);
				}
				else
				{
					fontProgram.AddWindow = TextFile.OpenVector(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				// Two fixed CMapName values are mapped to built-ins. Otherwise the stream's own
				// contents are parsed by UncheckPlugin.
				var cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == FileResolver.TestAction(42186))
					{
						fontProgram.AddWindow = TextFile.OpenVector(FileResolver.TestAction(759));
					}
					else if (cmapName.Value == FileResolver.TestAction(42205))
					{
						fontProgram.AddWindow = TextFile.DetachProcess(true, 2);
					}
				}

				// encoding stream also could contain toUnicode stream
				if (fontProgram.AddWindow == null) fontProgram.AddWindow = TextFile.UncheckPlugin(encoding as PdfCosStream);
			}

			var subtype = dictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// Uses the descendant's BaseFont, which TestAction may already have replaced with the
			// parent's.
			EnableDialog(fontProgram, fontDescriptor, dictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, fontSubstitution);


			if (fontProgram.GenerateMenuItem == null) return null;

			var cc = fontProgram.GenerateMenuItem.ChangeIcon;

			if (cc == null) return null;

			var sde = cc.AllocateStub;

			var cidToGid = dictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

			if (cidToGid != null)
			{
				// it is a stream or name Identity

				var stream = cidToGid.DecodedStream;

				// Each entry is two big-endian bytes; for example, 0x01 0x02 gives 258. Integer
				// division ignores a trailing odd byte.
				fontProgram.DetachTeltanex = new ushort[stream.Length / 2];

				for (int i = 0; i < fontProgram.DetachTeltanex.Length; i++)
				{
					fontProgram.DetachTeltanex[i] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
				}
			}
			else
			{
				// Only non-embedded programs with no CIDToGIDMap get a collection table, chosen by
				// the Registry–Ordering string. Unknown collections leave UnregisterDialog unset.
				if (!fontProgram.ShowClient)
				{
					// for non-embedded fonts - load from global substitution table
					cc.BuildProject();

					if (cidFontName == FileResolver.TestAction(42226))
						fontProgram.UnregisterDialog = TextFile.OpenVector(FileResolver.TestAction(339));
					else if (cidFontName == FileResolver.TestAction(42247))
						fontProgram.UnregisterDialog = TextFile.OpenVector(FileResolver.TestAction(372));
					else if (cidFontName == FileResolver.TestAction(42266))
						fontProgram.UnregisterDialog = TextFile.OpenVector(FileResolver.TestAction(403));
					else if (cidFontName == FileResolver.TestAction(42291))
						fontProgram.UnregisterDialog = TextFile.OpenVector(FileResolver.TestAction(440));
					else if (cidFontName == FileResolver.TestAction(42316))
						fontProgram.UnregisterDialog = TextFile.OpenVector(FileResolver.TestAction(477));

				}
			}

			// A font with no Encoding leaves AddWindow null and is not loaded.
			if (fontProgram.AddWindow == null) return null;

			fontProgram.CopyFile = fontProgram.AddWindow.ChangeIcon;

			// For these two AllocateStub kinds the map is read again through
			// PdfNumberReader.ReadUShort, replacing the array built above. When there is no map
			// and AttachControl is set on GenerateMenuItem, loading throws NotSupportedException.
			if (sde == ServerConverter.developerModeClick || sde == ServerConverter.valuesID)
			{
				var cidToGid2 = dictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidToGid2 != null)
				{
					byte[] buffer = new byte[64];

					var stream = cidToGid2.DecodedStream;

					fontProgram.DetachTeltanex = new ushort[stream.Length / 2];

					for (int i = 0; i < fontProgram.DetachTeltanex.Length; i++)
					{
						fontProgram.DetachTeltanex[i] = PdfNumberReader.ReadUShort(stream, buffer);
					}
				}
				else
				{
					if (fontProgram.GenerateMenuItem.AttachControl)
					{
						throw new NotSupportedException();
					}
				}
			}

			// load widths

			var defaultWidth = (ushort)dictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

			// DW is cast to ushort, so it is meant to lie in 0–65535. A missing DW gives 1000.
			fontProgram.DeleteEditor = new int[3] { 0, 65535, defaultWidth };

			var w = dictionary[PdfNames.W] as PdfCosArray;

			if (w != null)
			{
				//there is array of segments (c [w1 w2 w3])
				{
					// W holds either "c [w1 w2 …]", expanded into one [c+j, c+j, wj] triple per
					// width, or "cFirst cLast w", kept as one triple. Triples are inserted so
					// their start codes stay ascending. For example, [10 [500 600] 5 8 700] gives
					// [5,8,700, 10,10,500, 11,11,600].
					var array = w;

					int i, c, a1, a2, l;

					PdfCosArray cwArray = null; //null == not an array

					var cws = new System.Collections.Generic.List<int>();

					int cwsIndex = 0; // current index in cws to insert (kept ordered)

					l = array.Length;

					for (i = 0; i < l; )
					{
						// A trailing lone element ends parsing, and so does an incomplete range at
						// 785. Whatever has been collected by then is kept.
						if (i + 1 >= l) break;

						// The ushort cast keeps c in 0–65535; c+j is wrapped the same way when
						// stored.
						c = (ushort)array.GetElementAsNumber(i);

						cwArray = array[i + 1] as PdfCosArray;

						cwsIndex = cws.Count;
						// Scans triples from the end and stops at the last one whose start is at
						// or below c. The insertion point is just after it, so equal starts keep
						// their input order.
						for (int j = cws.Count-3; j >= 0; j -= 3)
						{
							if (c >= cws[j]) break;

							cwsIndex = j;
						}

						if (cwArray != null)
						{
							var count = cwArray.Length;

							for (int j = 0; j < count; j++)
							{
								a1 = (int)cwArray.GetElementAsNumber(j);

								cws.Insert(cwsIndex++, (ushort)(c + j));

								cws.Insert(cwsIndex++, (ushort)(c + j));

								cws.Insert(cwsIndex++, a1);
							}

							i += 2;
						}
						else
						{
							if (i + 2 >= l) break;

							a1 = (int)array.GetElementAsNumber(i + 1);

							a2 = (int)array.GetElementAsNumber(i + 2);

							cws.Insert(cwsIndex++, (int)c);
							cws.Insert(cwsIndex++, a1);
							cws.Insert(cwsIndex++, a2);
							i += 3;
						}
					}
					// When the lowest start is not 0, a leading [0,0,0] triple is added. The
					// example above then begins 0,0,0,5,8,700.
					if (cws.Count>0 && cws[0] != 0) cws.InsertRange(0, new int[3]);

					fontProgram.CopySolution = cws.ToArray();
				}
			}



			// load vertical metrics
			var w2 = dictionary[PdfNames.W2] as PdfCosArray;

			if (w2 != null)
			{
				//there is array of segments (c [w1 v1 v2 w2 v2 w3 v3])
				{
					// W2 uses the same scheme with five-value records [first, last, a, b, c]. For
					// example, [20 [-1000 500 880]] gives [20,20,-1000,500,880], with five leading
					// zeros added because 20 is not 0. Array elements beyond a multiple of three
					// are ignored.
					var array = w2;

					int i, c, a1, a2, a3, a4, l;

					PdfCosArray cwArray = null; //null == not an array

					var cws = new System.Collections.Generic.List<int>();

					int cwsIndex = 0; // current index in cws to insert (kept ordered)

					l = array.Length;

					for (i = 0; i < l; )
					{
						if (i + 1 >= l) break;

						c = (ushort)array.GetElementAsNumber(i);

						cwArray = array[i + 1] as PdfCosArray;

						cwsIndex = cws.Count;
						for (int j = cws.Count-5; j >= 0; j -= 5)
						{
							if (c >= cws[j]) break;


							cwsIndex = j;
						}

						if (cwArray != null)
						{
							var n = cwArray.Length / 3;

							for (int j = 0; j < n; j++)
							{
								a1 = (int)cwArray.GetElementAsNumber(3 * j);

								a2 = (int)cwArray.GetElementAsNumber(3 * j + 1);

								a3 = (int)cwArray.GetElementAsNumber(3 * j + 2);

								cws.Insert(cwsIndex++, (ushort)(c + j));

								cws.Insert(cwsIndex++, (ushort)(c + j));

								cws.Insert(cwsIndex++, a1);

								cws.Insert(cwsIndex++, a2);

								cws.Insert(cwsIndex++, a3);
							}

							i += 2; /*No canditate range 'cFirst cLast w' to find in this branch!
									 */
						}
						else
						{
							if (i + 4 >= l) break;

							a1 = (int)array.GetElementAsNumber(i + 1);

							a2 = (int)array.GetElementAsNumber(i + 2);

							a3 = (int)array.GetElementAsNumber(i + 3);

							a4 = (int)array.GetElementAsNumber(i + 4);


							cws.Insert(cwsIndex++, (int)c);

							cws.Insert(cwsIndex++, a1);

							cws.Insert(cwsIndex++, a2);

							cws.Insert(cwsIndex++, a3);

							cws.Insert(cwsIndex++, a4);

							i += 5;
						}
					}
					if (cws.Count > 0 && cws[0] != 0) cws.InsertRange(0, new int[5]);

					fontProgram.DeployBuilder = cws.ToArray();
				}
			}

			return fontProgram;
		}


		/// <summary>
		/// Creates a program from a fixed subtype with no stream. It applies a six-number
		/// FontMatrix and a four-number FontBBox, runs the encoding step, then loads widths scaled
		/// by M11×1000, and finally passes CharProcs to BatchBuildStub.
		/// </summary>
		internal static AspectContext AttachControl(PdfCosDictionary dictionary)
		{
			var type = dictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			var fontProgram = new AspectContext {GenerateMenuItem = StubDictionary.UnregisterBitmap(null, FileResolver.TestAction(3225), "", 0, false, false, false)};

			var font3Program = fontProgram.GenerateMenuItem.ChangeIcon as AddinStream;

			var matrix = dictionary[PdfNames.FontMatrix] as PdfCosArray;

			if (matrix != null)
			{
				if (matrix.Length == 6)
				{
					var m = PackageStack.TestAction(matrix);

					font3Program.ViewOptions = new PdfMatrix(m[0], m[1], m[2], m[3], m[4], m[5]);
				}
			}

			var bbox = dictionary[PdfNames.FontBBox] as PdfCosArray;

			if (bbox != null && bbox.Length == 4)
			{
				font3Program.HideActivity = PackageStack.TestAction(bbox);
			}

			// The box is replaced by the rectangle returned by mapping its four values through
			// ViewOptions.TransformRectangle.
			font3Program.HideActivity = font3Program.ViewOptions.TransformRectangle(font3Program.HideActivity[0], font3Program.HideActivity[1], font3Program.HideActivity[2], font3Program.HideActivity[3]);

			BatchBuildActivator(fontProgram, dictionary);

			EnableComponent(fontProgram, dictionary, font3Program.ViewOptions.M11*1000);

			var charProcs = dictionary[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				// Runs last, after the encoding and widths are set. A font without CharProcs is
				// still returned.
				font3Program.BatchBuildStub(charProcs);
			}

			return fontProgram;

		}
	}
}
