/*
 * Builds ServerManager font records for the renderer from PDF font dictionaries. SortPane handles
 * simple fonts, EditComponent handles composite fonts through their first descendant, and
 * UpdateTreeNode handles fonts defined by CharProcs. Each path first gets a face into
 * ConnectAddin, through ClearPlugin's chain of substitution mappings, embedded streams and
 * name-based loaders, all of which go through TreeNodeTable.DisconnectDomain. ClearBitmap then
 * picks a cmap record and builds the 256-entry code-to-glyph and code-to-name tables, and
 * FindContext, or the W/W2 parsing in EnablePath, fills the width tables. Loaded substitutions are
 * cached in PdfFontSubstitution.ClearPlugin and shared across fonts.
 */
using MivaFen.Core.Cos;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Encodings;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Every method is static, and all results live in the ServerManager that a method creates or
	/// receives.
	/// </summary>
	internal class MemoryCollection
	{
		/// <summary>
		/// Returns null when no face could be loaded, so callers get either a filled record or
		/// nothing. setSymbolic is true when Encoding is missing or is a name rather than a
		/// dictionary. It reaches the loader only when there is no FontDescriptor.
		/// </summary>
		internal static ServerManager SortPane(PdfCosDictionary activeUserData, PdfFontSubstitution generatorHandle)
		{
			string fontName = activeUserData.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subtype = activeUserData.GetKeyValueAsString(PdfNames.Subtype, "");
			bool setSymbolic = !((activeUserData[PdfNames.Encoding] as PdfCosDictionary) is PdfCosDictionary);

			ServerManager activeHelper = new ServerManager();

			PdfCosDictionary descriptor = activeUserData[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (descriptor != null)
			{
				ClearPlugin(activeHelper, descriptor, fontName, subtype, false, generatorHandle);
			}
			else
			{
				// A font without a descriptor whose BaseFont equals this string is always loaded
				// as symbolic, whatever its Encoding says.
				if (fontName == AssistantSet.EditComponent(35695))
				{
					setSymbolic = true;
				}

				// Without a descriptor there is no embedded program and no metrics, so the face is
				// loaded by name alone.
				OpenPackage(activeHelper, fontName, false, setSymbolic);
			}


			if (activeHelper.ConnectAddin.EnablePath == null)
			{
				return null;
			}

			// Order matters here: FindContext's no-Widths branch reads the glyph names that
			// ClearBitmap stores on the face.
			ClearBitmap(activeHelper, activeUserData);
			FindContext(activeHelper, activeUserData);

			return activeHelper;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used, and only when its Subtype matches one of
		/// the two accepted strings. A missing or empty array, a non-dictionary entry or any other
		/// subtype yields null.
		/// </summary>
		internal static ServerManager EditComponent(PdfCosDictionary activeUserData, PdfFontSubstitution generatorHandle)
		{
                 PdfCosArray array = activeUserData[PdfNames.DescendantFonts] as PdfCosArray;
 
                 if (null == array || 0 == array.Length)
                     return null;
 
                 PdfCosDictionary cidFontDesc = array[0] as PdfCosDictionary;
 
                 if (null == cidFontDesc)
                     return null;
 
                 string cidsubtype = cidFontDesc.GetKeyValueAsString(PdfNames.Subtype, "");
 
                 if (AssistantSet.EditComponent(40102) != cidsubtype && AssistantSet.EditComponent(40129) != cidsubtype)
                     return null;
 
                 PdfCosObject encoding = activeUserData[PdfNames.Encoding];
                 PdfCosStream toUnicode = activeUserData[PdfNames.ToUnicode] as PdfCosStream;
 
                 string fontName = activeUserData.GetKeyValueAsString(PdfNames.BaseFont, "");
                 string cidfontName = cidFontDesc.GetKeyValueAsString(PdfNames.BaseFont, "");
 
                 // This writes into the descendant dictionary itself, so later readers of that PDF
                 // object also see the parent's BaseFont.
                 if (fontName != cidfontName)
                     cidFontDesc[PdfNames.BaseFont] = new PdfCosName(fontName);
 
                 return EnablePath(cidFontDesc, encoding, toUnicode, generatorHandle);
		}

		/// <summary>
		/// Copies metrics from the descriptor, then loads a face in this order: the substitution
		/// keyed by the 40156 string, the one keyed by BaseFont plus the 40209 suffix, the embedded
		/// font stream, the substitution keyed by BaseFont, the one keyed by 40246, a name-based
		/// package, and finally a lookup by subtype. uriMap is true for CID descendants; it is
		/// passed to the loaders and suppresses the last-resort fallback.
		/// </summary>
		private static void ClearPlugin(ServerManager activeUserData, PdfCosDictionary generatorHandle, string filterList, string optionsToken, bool uriMap, PdfFontSubstitution rootVersion)
		{
			string fileName = filterList;

			// The substitution keys below still use the BaseFont as passed in; only the name
			// handed to the loaders falls back to FontName.
			if (fileName == "")
			{
				fileName = generatorHandle.GetKeyValueAsString(PdfNames.FontName, "");
			}

			// ClearBitmap later reads bit value 4 of these flags as the symbolic flag; OpenPackage
			// may overwrite this value.
			activeUserData.ReduceEditor = (int)generatorHandle.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
			activeUserData.OpenIcon = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
			activeUserData.FreeStore = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
			activeUserData.EditXmlFile = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
			activeUserData.HideSymbol = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
			activeUserData.ExitEditor = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
			activeUserData.SortDomain = (double)generatorHandle.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);


			PdfCosStream fontFile = generatorHandle[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = generatorHandle[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = generatorHandle[PdfNames.FontFile3] as PdfCosStream;
			// FontFile takes precedence over FontFile2, which takes precedence over FontFile3.
			PdfCosStream fontStream = fontFile != null ? fontFile : fontFile2 != null ? fontFile2 : fontFile3;


			// Marks the font as embedded. The substitution branches below reset this to false even
			// when a stream exists.
			activeUserData.LoadConnection = fontStream != null ? true : false;

			// This mapping is checked before the embedded stream, so when it is present it
			// replaces embedded programs too.
			if (rootVersion != null && rootVersion.Mappings.ContainsKey(AssistantSet.EditComponent(40156)))
			{
				// The first font that hits a key loads the mapped stream, and its own
				// ServerManager becomes the cache entry. Later fonts only copy its ConnectAddin,
				// so the face object is shared between them.
				if (!rootVersion.ClearPlugin.ContainsKey(AssistantSet.EditComponent(40156)))
				{
					bool ok = SearchTemplate(activeUserData, fileName, optionsToken, rootVersion.Mappings[AssistantSet.EditComponent(40156)], false, uriMap);
					rootVersion.ClearPlugin[AssistantSet.EditComponent(40156)] = activeUserData;
				}

				activeUserData.ConnectAddin = rootVersion.ClearPlugin[AssistantSet.EditComponent(40156)].ConnectAddin;
				activeUserData.LoadConnection = false;
			}
			else if (rootVersion != null && rootVersion.Mappings.ContainsKey(filterList + AssistantSet.EditComponent(40209)))
			{
				// The key is the BaseFont with the 40209 suffix appended; for an empty BaseFont
				// the key is the suffix alone.
				if (!rootVersion.ClearPlugin.ContainsKey(filterList + AssistantSet.EditComponent(40209)))
				{
					SearchTemplate(activeUserData, fileName, optionsToken, rootVersion.Mappings[filterList + AssistantSet.EditComponent(40209)], false, uriMap);
					rootVersion.ClearPlugin[filterList + AssistantSet.EditComponent(40209)] = activeUserData;
				}

				activeUserData.ConnectAddin = rootVersion.ClearPlugin[filterList + AssistantSet.EditComponent(40209)].ConnectAddin;
				activeUserData.LoadConnection = false;
			}
			else if (fontStream != null)
			{
				// Embedded program: the stream overload reads the stream's own Subtype and marks
				// the record as embedded.
				SearchTemplate(activeUserData, fileName, optionsToken, fontStream, uriMap);
			}
			else
			{
				if (rootVersion != null && rootVersion.Mappings.ContainsKey(filterList))
				{
					if (!rootVersion.ClearPlugin.ContainsKey(filterList))
					{
						bool ok = SearchTemplate(activeUserData, fileName, optionsToken, rootVersion.Mappings[filterList], false, uriMap);
						rootVersion.ClearPlugin[filterList] = activeUserData;
					}

					activeUserData.ConnectAddin = rootVersion.ClearPlugin[filterList].ConnectAddin;
					activeUserData.LoadConnection = false;
				}
				else if (rootVersion != null && rootVersion.Mappings.ContainsKey(AssistantSet.EditComponent(40246)))
				{
					if (!rootVersion.ClearPlugin.ContainsKey(AssistantSet.EditComponent(40246)))
					{
						bool ok = SearchTemplate(activeUserData, fileName, optionsToken, rootVersion.Mappings[AssistantSet.EditComponent(40246)], false, uriMap);
						rootVersion.ClearPlugin[AssistantSet.EditComponent(40246)] = activeUserData;
					}

					activeUserData.ConnectAddin = rootVersion.ClearPlugin[AssistantSet.EditComponent(40246)].ConnectAddin;
					activeUserData.LoadConnection = false;
				}
				else if (uriMap == false && WindowSet.ProcessDockingPane(fileName) && optionsToken != AssistantSet.EditComponent(1008))
				{
					// Reached only for non-CID fonts whose file name passes
					// WindowSet.ProcessDockingPane and whose subtype is not the 1008 string. The
					// symbolic flag passed here is always false.
					OpenPackage(activeUserData, filterList, true, false);
				}
				else
				{
					// Last loader: looks the face up by subtype and name with no stream, passing
					// uriMap through.
					FormatActivity(activeUserData, filterList, optionsToken, true, uriMap);
				}
			}

			// If nothing above produced a face, simple fonts fall back to the font named by the
			// 40263 string. CID fonts are left as they are, and EnablePath then returns null when
			// no face was found.
			if (activeUserData.ConnectAddin == null || activeUserData.ConnectAddin.EnablePath == null)
			{
				if (uriMap == false)
				{
					OpenPackage(activeUserData, AssistantSet.EditComponent(40263), false, false);
				}
			}

		}

		/// <summary>
		/// Loads a face by name with no stream, passing optionsToken as the loader's last argument.
		/// When a face is found, its TestMethod replaces ReduceEditor, so ClearBitmap's symbolic
		/// test then follows the face rather than the descriptor.
		/// </summary>
		private static void OpenPackage(ServerManager activeUserData, string generatorHandle, bool filterList, bool optionsToken)
		{

			activeUserData.LoadConnection = false;
			activeUserData.ConnectAddin = TreeNodeTable.DisconnectDomain(null, "", generatorHandle, 0, true, false, optionsToken);

			if (activeUserData.ConnectAddin.EnablePath != null)
			{
				activeUserData.ReduceEditor = activeUserData.ConnectAddin.EnablePath.TestMethod;
			}
		}

		/// <summary>
		/// Resets LoadConnection and looks the face up from the subtype string and name, with no
		/// stream.
		/// </summary>
		private static void FormatActivity(ServerManager activeUserData, string generatorHandle, string filterList, bool optionsToken, bool uriMap)
		{

			activeUserData.LoadConnection = false;
			activeUserData.ConnectAddin = TreeNodeTable.DisconnectDomain(null, filterList, generatorHandle, 0, true, uriMap, false);
		}

		/// <summary>
		/// Takes the subtype from the stream's own dictionary when present, falling back to the
		/// caller's value. It always marks the result as embedded.
		/// </summary>
		private static bool SearchTemplate(ServerManager activeUserData, string generatorHandle, string filterList, PdfCosStream optionsToken, bool uriMap)
		{
			filterList = ((PdfCosDictionary)optionsToken).GetKeyValueAsString(PdfNames.Subtype, filterList);
			System.IO.Stream stream = optionsToken.DecodedStream;

			return SearchTemplate(activeUserData, generatorHandle, filterList, stream, true, uriMap);

		}

		/// <summary>
		/// Saves the stream position and restores it after the load, so a mapping stream cached in
		/// PdfFontSubstitution can be read again by the next font. uriMap sets LoadConnection and
		/// rootVersion goes to the loader. Returns whether a ConnectAddin was produced, not whether
		/// it holds a face.
		/// </summary>
		private static bool SearchTemplate(ServerManager activeUserData, string generatorHandle, string filterList, System.IO.Stream optionsToken, bool uriMap, bool rootVersion)
		{
			long streamPosition = optionsToken.Position;

			activeUserData.LoadConnection = uriMap;
			activeUserData.ConnectAddin = TreeNodeTable.DisconnectDomain(optionsToken, filterList, generatorHandle, 0, true, rootVersion, false);

			optionsToken.Position = streamPosition;

			return activeUserData.ConnectAddin != null;
		}

		/// <summary>
		/// Builds the simple-font encoding. It picks a cmap record, derives 256 glyph names from
		/// Encoding, and maps each code to a glyph id according to the font subtype and face type.
		/// It then fills missing names and stores the glyph ids in BatchBuildEditor and the names
		/// on the face.
		/// </summary>
		private static void ClearBitmap(ServerManager activeUserData, PdfCosDictionary generatorHandle)
		{

			MethodLoader face = activeUserData.ConnectAddin.EnablePath;
			int i = 0;
			// Tests bit value 4 of the flags, which come from the descriptor or from OpenPackage.
			bool symbolic = (activeUserData.ReduceEditor & 4) == 4;
			OtfEncodingRecordTable cpr = null;

			// The first encoding record is the default; the loop below can override it.
			if (face.RemoveStub != null)
			{
				if (face.RemoveStub.Length > 0)
				{
					cpr = face.RemoveStub[0];
				}
			}

			ToolbarResolver ft = face.SaveActivity;

			// The last matching record in table order wins. For the generatorHandle face type,
			// records with platform 7, or platform 3 with encoding 1, qualify. For the default
			// type, platform 1 encoding 0, platform 3 encoding 1, or platform 3 encoding 0 when
			// symbolic, qualify.
			if (face.RemoveStub != null)
			{
				for (i = 0; i < face.RemoveStub.Length; i++)
				{
					OtfEncodingRecordTable record = face.RemoveStub[i];

					if (ft == ToolbarResolver.generatorHandle)
					{
						if (record.PlatformID == 7)
						{
							cpr = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cpr = record;
						}
					}
					else if (ft == default(ToolbarResolver))
					{
						if (record.PlatformID == 1 && record.EncodingID == 0)
						{
							cpr = record;
						}
						else if (record.PlatformID == 3 && record.EncodingID == 1)
						{
							cpr = record;
						}
						else if (symbolic && record.PlatformID == 3)
						{
							if (record.EncodingID == 0)
							{
								cpr = record;
							}
						}
					}
				}
			}

			// When there are no records, the face keeps its existing ReplaceIcon.
			if (cpr != null)
			{
				face.ReplaceIcon = cpr;
			}

			int code = 0;
			// Both tables have 256 slots, one per single-byte code. glyphNames starts all null,
			// meaning no code has a name yet.
			ushort[] glyphs = new ushort[256];
			string[] glyphNames = new string[256];
			PdfCosName encodingName = generatorHandle[PdfNames.Encoding] as PdfCosName;

			// A named Encoding replaces the whole table with GroupContext's list for that name.
			if (encodingName != null)
			{
				glyphNames = GroupContext.FindContext(encodingName.Value);
			}
			else
			{

				PdfCosDictionary encodingDict = generatorHandle[PdfNames.Encoding] as PdfCosDictionary;

				if (encodingDict != null)
				{
					PdfCosName baseEncodingName = encodingDict[PdfNames.BaseEncoding] as PdfCosName;

					if (baseEncodingName != null)
					{
						glyphNames = GroupContext.FindContext(baseEncodingName.Value);
					}
					else if (activeUserData.LoadConnection == false && symbolic == false)
					{
						// Non-embedded, non-symbolic fonts without BaseEncoding start from the
						// 35588 table. Otherwise the all-null table is kept, and only Differences
						// fill it.
						glyphNames = GroupContext.FindContext(AssistantSet.EditComponent(35588));
					}

					PdfCosArray diffArray = encodingDict[PdfNames.Differences] as PdfCosArray;

					// In Differences, a number sets the current code and each following name is
					// stored at that code, which then advances by one. For [32 /space /exclam 65
					// /A], names go to codes 32, 33 and 65. Each name is stored without its first
					// character. Names of length 1 are skipped without advancing, and codes
					// outside the table are ignored.
					if (diffArray != null)
					{
						for (i = 0; i < diffArray.Length; i++)
						{
							PdfCosNumber number = diffArray[i] as PdfCosNumber;

							if (number != null)
							{
								code = (int)number.Value;
							}

							PdfCosName name = diffArray[i] as PdfCosName;

							if (name != null && code >= 0 && code < glyphNames.Length)
							{
								if (name.Value.Length > 1)
								{
									glyphNames[code++] = name.Value.Substring(1);
								}
							}
						}
					}

				}
				else
				{
					// With no Encoding entry, embedded fonts of the generatorHandle face type use
					// the face's own built-in names. Otherwise the table is chosen by the
					// non-embedded, non-symbolic case or by the face's ProcessRegistry value. If
					// none of these applies, the names stay all null.
					if (activeUserData.LoadConnection && activeUserData.ConnectAddin.EnablePath.SaveActivity == ToolbarResolver.generatorHandle)
					{
						glyphNames = (activeUserData.ConnectAddin.EnablePath as EditorCollection).QuoteBuilder;
					}
					else if (activeUserData.LoadConnection == false && symbolic == false)
					{
						glyphNames = GroupContext.FindContext(AssistantSet.EditComponent(35588));
					}
					else if (activeUserData.ConnectAddin.EnablePath.ProcessRegistry == AssistantSet.EditComponent(40286))
					{
						glyphNames = GroupContext.FindContext(AssistantSet.EditComponent(1073));
					}
					else if (activeUserData.ConnectAddin.EnablePath.ProcessRegistry == AssistantSet.EditComponent(40299))
					{
						glyphNames = GroupContext.FindContext(AssistantSet.EditComponent(35695));
					}
				}
			}

			// The names are placed on the face before the code lookup below runs.
			face.QuoteBuilder = glyphNames;

			// Each code's default glyph is the face's lookup by the raw code; the subtype-specific
			// pass below may overwrite it.
			for (i = 0; i < 256; i++)
			{
				glyphs[i] = (ushort)face.DisconnectStore(i);
			}

			string subtype = generatorHandle.GetKeyValueAsString(PdfNames.Subtype, "");

			// instid decides the mapping strategy. It starts as the face type, and the font
			// Subtype can override it, partly depending on the concrete face class.
			ToolbarResolver instid = ft;

			if (subtype == AssistantSet.EditComponent(978))
			{
				instid = ToolbarResolver.generatorHandle;

				if (face is BookmarkStack)
				{
					instid = (face as BookmarkStack).UpdatePane;
				}

				if (face is TeltanexConverter)
				{
					instid = ToolbarResolver.activeUserData;
				}

			}
			else if (subtype == AssistantSet.EditComponent(991))
			{
				instid = ToolbarResolver.generatorHandle;

				if (face is BookmarkStack)
				{
					instid = (face as BookmarkStack).UpdatePane;
				}

				if (face is TeltanexConverter)
				{
					instid = ToolbarResolver.activeUserData;
				}

			}
			else if (subtype == AssistantSet.EditComponent(1008))
			{
				if (face is WindowSet || face is ContextTree)
				{
					instid = ToolbarResolver.generatorHandle;
				}
				else if (face is BookmarkStack)
				{
					instid = (face as BookmarkStack).UpdatePane;
				}
				else
				{
					instid = ToolbarResolver.activeUserData;
				}
			}
			else if (subtype == AssistantSet.EditComponent(40102))
			{
				instid = ToolbarResolver.generatorHandle;
			}
			else if (subtype == AssistantSet.EditComponent(40129))
			{
				instid = ToolbarResolver.activeUserData;
			}

			// Name-based mapping: every code that has a name gets the face's glyph for that name,
			// even when that glyph is 0.
			if (instid == ToolbarResolver.generatorHandle)
			{
				for (i = 0; i < 256; i++)
				{
					if (glyphNames[i] != null)
					{
						glyphs[i] = (ushort)face.ListActivator(glyphNames[i]);
					}
				}
			}
			else if (instid == default(ToolbarResolver))
			{
				// For a platform 3 cmap on a non-symbolic font, each name goes through the Adobe
				// Glyph List to a character code, and that code is looked up in the cmap. A name
				// missing from the list maps to glyph 0.
				if (symbolic == false && face.ReplaceIcon != null && face.ReplaceIcon.PlatformID == 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							int code2 = PdfAdobeGlyphList.LookupGlyphCode(glyphNames[i]);

							if (code2 == 0)
							{
								glyphs[i] = 0;
							}
							else
							{
								glyphs[i] = (ushort)face.DisconnectStore(code2);
							}
						}
					}
				}
				else if (symbolic == false && face.ReplaceIcon != null && face.ReplaceIcon.PlatformID == 1)
				{
					// For a platform 1 cmap, the name's index in GroupContext.filterList is used
					// as the code. An index of 0, or a name that is not found, falls back to a
					// lookup by name.
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							code = System.Array.IndexOf(GroupContext.filterList, glyphNames[i]);

							if (code > 0)
							{
								glyphs[i] = (ushort)face.DisconnectStore(code);
							}
							else
							{
								glyphs[i] = (ushort)face.ListActivator(glyphNames[i]);
							}
						}
					}
				}
				else if (face.ReplaceIcon == null || face.ReplaceIcon.Encoding != (PdfFontEncoding)1)
				{
					// Otherwise the name lookup is used first, and the raw code is the fallback
					// when it yields 0. When no earlier branch applied and the record's Encoding
					// is 1, no pass runs and the raw-code glyphs stay.
					for (i = 0; i < 256; i++)
					{
						if (glyphNames[i] != null)
						{
							glyphs[i] = (ushort)face.ListActivator(glyphNames[i]);
							if (glyphs[i] == 0)
							{
								glyphs[i] = (ushort)face.DisconnectStore(i);
							}
						}
					}
				}
			}

			// A code that maps to a nonzero glyph but has no name gets one. The name comes from
			// the face's name table when that table has an entry at the code, otherwise from
			// GroupContext.uriMap.
			for (i = 0; i < 256; i++)
			{
				if (glyphs[i] != 0 && glyphNames[i] == null)
				{
					if (face.QuoteBuilder != null)
					{
						if (face.QuoteBuilder[i] != null)
						{
							glyphNames[i] = face.QuoteBuilder[i];
							continue;
						}
					}

					glyphNames[i] = GroupContext.uriMap[i];
				}
			}

			face.QuoteBuilder = glyphNames;
			activeUserData.BatchBuildEditor = glyphs;
			// Simple fonts always get the one-byte code map from ActivatorStack.ReduceEditor(true,
			// 1); a named Encoding is recorded on it.
			activeUserData.FormatAssembly = ActivatorStack.ReduceEditor(true, 1);

			if (encodingName != null)
			{
				activeUserData.FormatAssembly.ClearBitmap = encodingName.Value;
			}
		}

		/// <summary>
		/// Uses the widths at their PDF values, without scaling.
		/// </summary>
		private static void FindContext(ServerManager activeUserData, PdfCosDictionary generatorHandle)
		{
			FindContext(activeUserData, generatorHandle, 1.0);
		}

		/// <summary>
		/// filterList scales each width; Type 3 fonts pass FontMatrix M11 times 1000.
		/// BatchBuildStub holds triples of first code, last code and width, one triple per code.
		/// For FirstChar 32, LastChar 34 and Widths [250 333 408] at scale 1, the result is [32 32
		/// 250 33 33 333 34 34 408].
		/// </summary>
		private static void FindContext(ServerManager activeUserData, PdfCosDictionary generatorHandle, double filterList)
		{
			// MissingWidth goes into the third slot of the existing SelectProject array. In the
			// no-Widths case that array is then replaced by [0, 65535, 1000].
			activeUserData.SelectProject[2] = (ushort)activeUserData.SortDomain;

			PdfCosArray array = generatorHandle[PdfNames.Widths] as PdfCosArray;

			if (array != null)
			{
				int firstChar = (int)generatorHandle.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
				int lastChar = (int)generatorHandle.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);

				// A range outside 0 to 255, or a reversed range, collapses to code 0 alone, so one
				// triple is built.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;
				activeUserData.BatchBuildStub = new int[3 * (lastChar - firstChar + 1)];

				int count = lastChar - firstChar + 1;

				// The table is sized from the code range, so triples beyond the length of the
				// Widths array stay all zero.
				if (count > array.Length)
				{
					count = array.Length;
				}

				for (int i = 0; i < count; i++)
				{
					width = (int)(array.GetElementAsNumber(i) * filterList);

					activeUserData.BatchBuildStub[3 * i] = i + firstChar;
					activeUserData.BatchBuildStub[3 * i + 1] = i + firstChar;
					activeUserData.BatchBuildStub[3 * i + 2] = width;
				}
			}
			else
			{
				// No Widths: the default is 1000 over the full range, and widths are computed by
				// WindowSet.ToggleEmulator from the font name and the glyph names that ClearBitmap
				// set.
				activeUserData.SelectProject = new[] { 0, 65535, 1000 };
				string s = generatorHandle.GetKeyValueAsString(PdfNames.BaseFont, "");

				// An empty BaseFont falls back to the 944 string.
				if (s == "")
				{
					s = AssistantSet.EditComponent(944);
				}

				activeUserData.BatchBuildStub = WindowSet.ToggleEmulator(s, activeUserData.ConnectAddin.EnablePath.QuoteBuilder);


			}

		}

		/// <summary>
		/// Builds the record for a CIDFont. It chooses the code map from Encoding, loads the face
		/// through ClearPlugin in CID mode, reads CIDToGIDMap, and parses DW, W and W2 into sorted
		/// range tables. Returns null when there is no FontDescriptor or when no face loads.
		/// </summary>
		private static ServerManager EnablePath(PdfCosDictionary activeUserData, PdfCosObject generatorHandle, PdfCosStream filterList, PdfFontSubstitution optionsToken)
		{
			ServerManager fontInfo = new ServerManager();

			PdfCosDictionary fontDescriptor = activeUserData[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptor == null)
			{
				return null;
			}

			string name = "";
			PdfCosDictionary cidSystemInfo = activeUserData[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			// name is Registry and Ordering joined by the 35585 string. It stays empty without
			// CIDSystemInfo and selects ReplaceTextFile below.
			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				name = registry + AssistantSet.EditComponent(35585) + ordering;
			}

			PdfCosName encodingName = generatorHandle as PdfCosName;

			// Two named encodings map to the built-in two-byte maps, with true or false as the
			// first argument; any other name is loaded by name.
			if (encodingName != null)
			{
				if (encodingName.Value == AssistantSet.EditComponent(40324))
				{
					fontInfo.FormatAssembly = ActivatorStack.ReduceEditor(true, 2);
				}
				else if (encodingName.Value == AssistantSet.EditComponent(40347))
				{
					fontInfo.FormatAssembly = ActivatorStack.ReduceEditor(false, 2);
				}
				else
				{
					fontInfo.FormatAssembly = ActivatorStack.ExitEditor(encodingName.Value);
				}
			}
			else if (generatorHandle is PdfCosStream)
			{
				// A stream encoding whose CMapName matches one of two strings is replaced by a
				// built-in map; otherwise the stream itself is parsed.
				PdfCosName cmapName = (generatorHandle as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == AssistantSet.EditComponent(40370))
					{
						fontInfo.FormatAssembly = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40389));
					}
					else if (cmapName.Value == AssistantSet.EditComponent(40410))
					{
						fontInfo.FormatAssembly = ActivatorStack.ReduceEditor(true, 2);
					}
				}


				if (fontInfo.FormatAssembly == null)
				{
					fontInfo.FormatAssembly = ActivatorStack.OpenIcon(generatorHandle as PdfCosStream);
				}
			}

			string subtype = activeUserData.GetKeyValueAsString(PdfNames.Subtype, "");

			ClearPlugin(fontInfo, fontDescriptor, activeUserData.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, optionsToken);

			MethodLoader face = fontInfo.ConnectAddin.EnablePath;

			if (face == null)
			{
				return null;
			}

			ToolbarResolver ft = face.SaveActivity;

			PdfCosStream cidToGidMap = activeUserData[PdfNames.CIDToGIDMap] as PdfCosStream;

			// In a CIDToGIDMap stream, each pair of bytes is a big-endian glyph id indexed by CID,
			// so bytes 00 05 at offset 4 map CID 2 to glyph 5. An odd final byte is ignored.
			if (cidToGidMap != null)
			{
				MivaFen.Core.PdfStream stream = cidToGidMap.DecodedStream;
				fontInfo.BatchBuildEditor = new ushort[stream.Length / 2];

				int ii = 0;
				while (ii < fontInfo.BatchBuildEditor.Length)
				{
					fontInfo.BatchBuildEditor[ii] = (ushort)((stream.ReadByte() << 8) + stream.ReadByte());
					ii++;
				}
			}
			else if (fontInfo.LoadConnection == false)
			{
				// Without a map and without an embedded program, the face's SelectLine runs and
				// ReplaceTextFile is chosen from five known collection names. Other collections
				// leave it unset.
				face.SelectLine();

				if (name == AssistantSet.EditComponent(40431))
				{
					fontInfo.ReplaceTextFile = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40546));
				}
				else if (name == AssistantSet.EditComponent(40452))
				{
					fontInfo.ReplaceTextFile = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40579));
				}
				else if (name == AssistantSet.EditComponent(40471))
				{
					fontInfo.ReplaceTextFile = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40610));
				}
				else if (name == AssistantSet.EditComponent(40496))
				{
					fontInfo.ReplaceTextFile = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40647));
				}
				else if (name == AssistantSet.EditComponent(40521))
				{
					fontInfo.ReplaceTextFile = ActivatorStack.ExitEditor(AssistantSet.EditComponent(40684));
				}
			}

			// DisableStream reuses the code map's EnablePath value.
			fontInfo.DisableStream = fontInfo.FormatAssembly.EnablePath;

			if (ft == default(ToolbarResolver) || ft == ToolbarResolver.filterList)
			{
				PdfCosStream toUnicodeStream = activeUserData[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (toUnicodeStream != null)
				{
					byte[] buffer = new byte[64];
					MivaFen.Core.PdfStream cmapStream = toUnicodeStream.DecodedStream;

					fontInfo.BatchBuildEditor = new ushort[cmapStream.Length / 2];

					int ii = 0;

					while (ii < fontInfo.BatchBuildEditor.Length)
					{
						fontInfo.BatchBuildEditor[ii] = MivaFen.Services.PdfNumberReader.ReadUShort(cmapStream, buffer);
						ii++;
					}

				}
			}

			// DW defaults to 1000 and becomes the full-range default width [0, 65535, DW].
			ushort dw = (ushort)activeUserData.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
			fontInfo.SelectProject = new[] { 0, 65535, dw };
			PdfCosArray w = activeUserData[PdfNames.W] as PdfCosArray;

			// W is parsed into triples of first CID, last CID and width. An entry of the form c
			// [w1 w2 ...] yields one triple per CID, and c_first c_last w yields one triple. The
			// backward scan places each group after the last triple whose start is not above c, so
			// groups stay sorted by start even when W lists them out of order. For [1 [500 600] 10
			// 20 700], the result is [0 0 0 1 1 500 2 2 600 10 20 700].
			if (w != null)
			{

				int c;
				int w1;
				int w2;
				int ii;
				int length;
				int cF, jj;
				PdfCosArray valueArray = null;
				System.Collections.Generic.List<int> widthsList = new System.Collections.Generic.List<int>();


				int listIndex = 0;

				length = w.Length;
				for (int i = 0; i < length; i++)
				{
					c = (ushort)w.GetElementAsNumber(i);

					// A trailing code with no value ends parsing, and so does an incomplete range
					// below.
					if (i + 1 >= length)
					{
						break;
					}

					valueArray = w[i + 1] as PdfCosArray;

					listIndex = widthsList.Count;
					for (jj = (widthsList.Count - 3); jj >= 0; jj -= 3)
					{
						if (c >= widthsList[jj])
						{
							break;
						}
						else
						{
							listIndex = jj;
						}
					}


					if (valueArray != null)
					{
						cF = valueArray.Length;

						for (ii = 0; ii < cF; ii++)
						{
							w1 = (int)valueArray.GetElementAsNumber(ii);
							widthsList.Insert(listIndex++, (ushort)(c + ii));
							widthsList.Insert(listIndex++, (ushort)(c + ii));
							widthsList.Insert(listIndex++, w1);
						}
						i++;
					}
					else
					{
						if (i + 2 >= length)
						{
							break;
						}

						w1 = (int)w.GetElementAsNumber(i + 1);
						w2 = (int)w.GetElementAsNumber(i + 2);

						widthsList.Insert(listIndex++, c);
						widthsList.Insert(listIndex++, w1);
						widthsList.Insert(listIndex++, w2);
						i += 2;
					}

				}

				// When the first start is not CID 0, a zero triple is prepended, so a non-empty
				// table always begins at CID 0.
				if (widthsList.Count > 0)
				{
					if (widthsList[0] != 0)
					{
						widthsList.InsertRange(0, new[] { 0, 0, 0 });
					}

				}

				fontInfo.BatchBuildStub = widthsList.ToArray();

			}

			// W2 is parsed the same way into groups of five: first CID, last CID, then three
			// values in their source order. The array form takes values three at a time and drops
			// an incomplete trailing group. The range form needs four values after the code.
			PdfCosArray w2array = activeUserData[PdfNames.W2] as PdfCosArray;

			if (w2array != null)
			{

				int c;
				int w1, w1x, w1y, vx;
				int ii, length;
				int cc = 0, jj;
				PdfCosArray valueArray = null;
				System.Collections.Generic.List<int> widthsList = new System.Collections.Generic.List<int>();
				int listIndex = 0;

				length = w2array.Length;
				for (int i = 0; i < length; i++)
				{
					c = (ushort)w2array.GetElementAsNumber(i);

					if (i + 1 >= length)
					{
						break;
					}

					valueArray = w2array[i + 1] as PdfCosArray;

					listIndex = widthsList.Count;

					for (jj = (widthsList.Count) - 5; jj >= 0; jj -= 5)
					{
						if (c >= widthsList[jj])
						{
							break;
						}
						else
						{
							listIndex = jj;
						}
					}


					if (valueArray != null)
					{
						cc = valueArray.Length / 3;
						for (ii = 0; ii < cc; ii++)
						{
							w1x = (int)valueArray.GetElementAsNumber(3 * ii);
							w1y = (int)valueArray.GetElementAsNumber(3 * ii + 1);
							w1 = (int)valueArray.GetElementAsNumber(3 * ii + 2);
							widthsList.Insert(listIndex++, (ushort)(c + ii));
							widthsList.Insert(listIndex++, (ushort)(c + ii));
							widthsList.Insert(listIndex++, w1x);
							widthsList.Insert(listIndex++, w1y);
							widthsList.Insert(listIndex++, w1);
						}
						i++;
					}
					else
					{
						if (i + 4 >= length)
						{
							break;
						}

						w1 = (int)w2array.GetElementAsNumber(i + 1);
						w1x = (int)w2array.GetElementAsNumber(i + 2);
						w1y = (int)w2array.GetElementAsNumber(i + 3);
						vx = (int)w2array.GetElementAsNumber(i + 4);

						widthsList.Insert(listIndex++, c);
						widthsList.Insert(listIndex++, w1);
						widthsList.Insert(listIndex++, w1x);
						widthsList.Insert(listIndex++, w1y);
						widthsList.Insert(listIndex++, vx);
						i += 4;
					}
				}

				// As with W, a zero group is prepended when the first start is not 0.
				if (widthsList.Count > 0)
				{
					if (widthsList[0] != 0)
					{
						widthsList.InsertRange(0, new[] { 0, 0, 0, 0, 0 });
					}
				}

				fontInfo.JoinBookmark = widthsList.ToArray();

			}

			return fontInfo;
		}

		/// <summary>
		/// Builds the record for a font defined by CharProcs. It loads the face by the 1027 string,
		/// applies FontMatrix and FontBBox, and maps the bounding box through the matrix. It then
		/// builds the encoding, the widths and the glyph procedures.
		/// </summary>
		internal static ServerManager UpdateTreeNode(PdfCosDictionary activeUserData)
		{

			ServerManager activeHelper = new ServerManager();
			activeHelper.ConnectAddin = TreeNodeTable.DisconnectDomain(null, AssistantSet.EditComponent(1027), "", 0, false, false, false);
			CommandCollection t3face = activeHelper.ConnectAddin.EnablePath as CommandCollection;

			// The local named fontBBox holds FontMatrix. It is applied only when it has exactly
			// six numbers; otherwise the face keeps its existing matrix.
			PdfCosArray fontBBox = activeUserData[PdfNames.FontMatrix] as PdfCosArray;

			if (fontBBox != null)
			{
				if (fontBBox.Length == 6)
				{
					double[] d = DeviceTable.EditComponent(fontBBox);
					t3face.CopyMemory = new PdfMatrix(d[0], d[1], d[2], d[3], d[4], d[5]);
				}
			}


			// FontBBox is taken only when it has exactly four numbers.
			PdfCosArray rect = activeUserData[PdfNames.FontBBox] as PdfCosArray;

			if (rect != null)
			{
				if (rect.Length == 4)
				{
					t3face.SearchNetwork = DeviceTable.EditComponent(rect);
				}
			}

			// The box is held in glyph space and replaced by its image under the matrix, so this
			// line depends on the matrix being set above.
			t3face.SearchNetwork = t3face.CopyMemory.TransformRectangle(t3face.SearchNetwork[0], t3face.SearchNetwork[1], t3face.SearchNetwork[2], t3face.SearchNetwork[3]);
			ClearBitmap(activeHelper, activeUserData);
			// Widths are scaled by M11 times 1000. With a FontMatrix of 0.001 the factor is 1;
			// with 0.01 the factor is 10, so a width of 50 becomes 500.
			FindContext(activeHelper, activeUserData, t3face.CopyMemory.M11 * 1000.0);

			PdfCosDictionary charDic = activeUserData[PdfNames.CharProcs] as PdfCosDictionary;

			// The glyph procedures are handed to the face only when CharProcs is a dictionary.
			if (charDic != null)
			{
				t3face.CopyDialog(charDic);
			}

			return activeHelper;
		}

	}

}
