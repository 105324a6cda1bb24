/*
 * Builds font context objects (XmlFileQueue) from PDF font dictionaries. QuoteSymbol handles
 * simple fonts, CloneMenu handles composite fonts through RegisterQueue, and ProcessBuilder
 * handles fonts described by FontMatrix and CharProcs. BatchBuild copies the descriptor metrics
 * and chooses where the font editor comes from: an embedded font stream, a substitution mapping,
 * or a load by name. For simple fonts, TestAssembly then builds a 256-entry table from codes to
 * glyph names and glyph ids, and LoadDomain builds the width triples. The substitution's
 * BatchBuild dictionary is shared across calls and caches loaded editors, so fonts that hit the
 * same key reuse one InsertAction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Encodings;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace SeldaZo
{
	/// <summary>
	/// Holds only static methods; every result is a new XmlFileQueue or null, and the only shared
	/// state is the substitution cache passed in by the caller.
	/// </summary>
	internal class DiskInvoker
	{
		#region Fields

		/// <summary>
		/// Platform ids compared against each encoding record's PlatformID in TestAssembly when
		/// choosing the record to use.
		/// </summary>
		private const int PlatformIdMacintosh = 1;
		private const int PlatformIdMicrosoft = 3;
		private const int PlatformIdOther = 7;

		private const int EncodingIdMacintoshRoman = 0;
		/// <summary>
		/// Both zero-valued encoding ids stay distinct only because TestAssembly always checks them
		/// together with a platform id.
		/// </summary>
		private const int EncodingIdMicrosoftSymbol = 0;
		private const int EncodingIdMicrosoftUnicode = 1;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Returns null when no editor could be loaded, so callers must handle a missing font
		/// context.
		/// </summary>
		internal static XmlFileQueue QuoteSymbol(PdfCosDictionary datasource, PdfFontSubstitution substitution)
		{
			string fontName = datasource.GetKeyValueAsString(PdfNames.BaseFont, "");
			string subType = datasource.GetKeyValueAsString(PdfNames.Subtype, "");
			// The font counts as non-symbolic unless Encoding is a dictionary; a name, a missing
			// entry or any other object gives true.
			bool isNonSymbolicFont = !(datasource[PdfNames.Encoding] is PdfCosDictionary);

			var fontContext = new XmlFileQueue();

			var descriptor = datasource[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (descriptor != null)
			{
				// With a descriptor, metrics and the font program are resolved through BatchBuild
				// with isCidFont false.
				BatchBuild(fontContext, descriptor, fontName, subType, false, substitution);
			}
			else
			{
				// if metrics is not available, create them.
				if (fontName == EditorTable.CloneMenu(38474))
					isNonSymbolicFont = true;

				// Without a descriptor, the font is loaded by name only, and no metrics are
				// copied.
				SortOutline(fontContext, fontName, false, isNonSymbolicFont);
			}

			// Stops here because both TestAssembly and LoadDomain dereference
			// InsertAction.RegisterQueue.
			if (fontContext.InsertAction.RegisterQueue == null)
				return null;

			// TestAssembly must run first: it stores the final glyph-name table in
			// RegisterQueue.ClearCommand, and LoadDomain reads that table when the dictionary has
			// no Widths.
			TestAssembly(fontContext, datasource);

			LoadDomain(fontContext, datasource);

			return fontContext;
		}

		/// <summary>
		/// Reads a composite font dictionary and uses only the first DescendantFonts entry. Returns
		/// null if that entry is missing, is not a dictionary, or has a subtype outside the two
		/// accepted names.
		/// </summary>
		internal static XmlFileQueue CloneMenu(PdfCosDictionary datasource, PdfFontSubstitution substitution)
		{
			var descendantFontsArray = datasource[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendantFontsArray == null || descendantFontsArray.Length == 0)
				return null; // fail

			var cidFontDict = descendantFontsArray[0] as PdfCosDictionary;

			if (cidFontDict == null)
				return null; // fail

			string cidSubType = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");

			if (cidSubType != EditorTable.CloneMenu(42881) && cidSubType != EditorTable.CloneMenu(42908))
				return null; // fail

			var encoding = datasource[PdfNames.Encoding];
			var toUnicodeMap = datasource[PdfNames.ToUnicode] as PdfCosStream;

			string baseType0FontName = datasource.GetKeyValueAsString(PdfNames.BaseFont, "");
			string cidFontName = cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, "");

			// The parent's BaseFont overwrites the descendant dictionary in place. For example,
			// parent X with descendant Y leaves the descendant reading X, and BatchBuild then
			// looks up substitutions under X.
			if (baseType0FontName != cidFontName) // if font names is different.
				cidFontDict[PdfNames.BaseFont] = new PdfCosName(baseType0FontName);

			// Encoding and ToUnicode come from the parent dictionary, while every other lookup in
			// RegisterQueue reads the descendant.
			return RegisterQueue(cidFontDict, encoding, toUnicodeMap, substitution);
		}

		/// <summary>
		/// Copies the descriptor metrics into fontContext, then sets InsertAction from exactly one
		/// source, chosen by priority. With a substitution, the order is a fixed global key, then
		/// fontName plus a suffix, then the embedded stream, then fontName itself, then a second
		/// fixed key, then a load by name. Without one, the order is the embedded stream, then a
		/// load by name.
		/// </summary>
		private static void BatchBuild(XmlFileQueue fontContext, PdfCosDictionary fontDescriptorDict, string fontName, string subType, bool isCidFont, PdfFontSubstitution substitution)
		{
			string fontNameToLoad = fontName;

			// An empty BaseFont falls back to the descriptor FontName for loading only;
			// substitution keys and name-based loads still use the original fontName.
			if (fontNameToLoad == "")
				fontNameToLoad = fontDescriptorDict.GetKeyValueAsString(PdfNames.FontName, "");

			// Flags is truncated to int; TestAssembly later tests bit value 4 of this field.
			fontContext.PrintToolbar = (int)fontDescriptorDict.GetKeyValueAsNumber(PdfNames.Flags, 0);
			fontContext.SortAction = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			fontContext.ReplaceBuilder = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			fontContext.FormatQueue = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.Descent, 0);
			fontContext.SortPackage = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			fontContext.IncreaseFunction = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			fontContext.BuildBuilder = fontDescriptorDict.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontDataStreamType1 = fontDescriptorDict[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontDataStreamTrueType = fontDescriptorDict[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontDataStreamOpenType = fontDescriptorDict[PdfNames.FontFile3] as PdfCosStream;

			// When several font files are present, FontFile wins over FontFile2, and FontFile2
			// wins over FontFile3.
			PdfCosStream fontDataStream = fontDataStreamType1 != null ? fontDataStreamType1 :
										  fontDataStreamTrueType != null ? fontDataStreamTrueType :
										  fontDataStreamOpenType;

			// Marks the font as embedded. TestAssembly uses this flag to pick default encodings,
			// and RegisterQueue uses it to decide on a fallback CID mapping.
			fontContext.CloneNetwork = fontDataStream != null;

			if (substitution != null)
			{
				// The first font that hits a key loads the mapped stream and stores this
				// fontContext in the cache. Later fonts copy the cached InsertAction instead of
				// loading again, so one editor instance serves them all.
				if (substitution.Mappings.ContainsKey(EditorTable.CloneMenu(42935)))
				{
					if (!substitution.BatchBuild.ContainsKey(EditorTable.CloneMenu(42935)))
					{
						// Calls the Stream overload with isDecodedStreamInputFontFile false, so
						// the mapped font is not flagged as embedded.
						bool newFontContextLoaded = EnableNetwork(fontContext, fontNameToLoad, subType, substitution.Mappings[EditorTable.CloneMenu(42935)], false, isCidFont);
						// add or replace font context to list
						substitution.BatchBuild[EditorTable.CloneMenu(42935)] = fontContext;
					}

					fontContext.InsertAction = substitution.BatchBuild[EditorTable.CloneMenu(42935)].InsertAction;
					// Substituted fonts are always treated as non-embedded, even if the descriptor
					// carried a font file.
					fontContext.CloneNetwork = false;
				}
				else if (substitution.Mappings.ContainsKey(fontName + EditorTable.CloneMenu(42988)))
				{
					if (!substitution.BatchBuild.ContainsKey(fontName + EditorTable.CloneMenu(42988)))
					{
						bool newFontContextLoaded = EnableNetwork(fontContext, fontNameToLoad, subType, substitution.Mappings[fontName + EditorTable.CloneMenu(42988)], false, isCidFont);
						// add or replace font context to list
						substitution.BatchBuild[fontName + EditorTable.CloneMenu(42988)] = fontContext;
					}

					fontContext.InsertAction = substitution.BatchBuild[fontName + EditorTable.CloneMenu(42988)].InsertAction;
					fontContext.CloneNetwork = false;
				}
				else if (fontDataStream != null)
				{
					// The embedded program is used only when neither of the two earlier
					// substitution keys matched.
					EnableNetwork(fontContext, fontNameToLoad, subType, fontDataStream, isCidFont);
				}
				else if (substitution.Mappings.ContainsKey(fontName))
				{
					// ключ основывается на имени шрифта FontName = arial.ttf || TimesNewRoman,Italic || simsun,SIMSUN||...
					if (!substitution.BatchBuild.ContainsKey(fontName))
					{
						// Same caching as above, keyed on the exact BaseFont string.
						bool newFontContextLoaded = EnableNetwork(fontContext, fontNameToLoad, subType, substitution.Mappings[fontName], false, isCidFont);
						// add or replace font context to list
						substitution.BatchBuild[fontName] = fontContext;
					}

					fontContext.InsertAction = substitution.BatchBuild[fontName].InsertAction;
					fontContext.CloneNetwork = false;
				}
				else if (substitution.Mappings.ContainsKey(EditorTable.CloneMenu(43025)))
				{
					if (!substitution.BatchBuild.ContainsKey(EditorTable.CloneMenu(43025)))
					{
						bool newFontContextLoaded = EnableNetwork(fontContext, fontNameToLoad, subType, substitution.Mappings[EditorTable.CloneMenu(43025)], false, isCidFont);
						// add or replace font context to list
						substitution.BatchBuild[EditorTable.CloneMenu(43025)] = fontContext;
					}

					fontContext.InsertAction = substitution.BatchBuild[EditorTable.CloneMenu(43025)].InsertAction;
					fontContext.CloneNetwork = false;
				}
				else if (!isCidFont && CommanselneNoer.UnregisterBitmap(fontNameToLoad))
				{
					if (subType != EditorTable.CloneMenu(3206))
						SortOutline(fontContext, fontName, true, false);
					else
						FindView(fontContext, fontName, subType, true, isCidFont);
				}
				else
				{
					FindView(fontContext, fontName, subType, true, isCidFont);
				}
			}
			else if (fontDataStream != null)
			{
				EnableNetwork(fontContext, fontNameToLoad, subType, fontDataStream, isCidFont);
			}
			else if (!isCidFont && CommanselneNoer.UnregisterBitmap(fontNameToLoad))
			{
				if (subType != EditorTable.CloneMenu(3206))
					SortOutline(fontContext, fontName, true, false);
				else
					FindView(fontContext, fontName, subType, true, isCidFont);
			}
			else
			{
				FindView(fontContext, fontName, subType, true, isCidFont);
			}

			// If nothing produced an editor, a simple font retries with a fixed font name. A CID
			// font is left without one, and RegisterQueue then returns null.
			if (fontContext.InsertAction == null || fontContext.InsertAction.RegisterQueue == null)
			{
				if (!isCidFont)
					SortOutline(fontContext, EditorTable.CloneMenu(43042), false, false);
			}
		}

		/// <summary>
		/// Loads an editor by font name with no data stream, passing the non-symbolic hint. On
		/// success, the editor's ResolveFunction replaces the descriptor Flags in PrintToolbar.
		/// </summary>
		private static void SortOutline(XmlFileQueue fontContext, string fontName, bool isClassicFontMetricsAvailable, bool isNonSymbolicFont)
		{
			fontContext.CloneNetwork = false;
			fontContext.InsertAction = ActionEventArgs.SortEditor(null, "", fontName, 0, true, false, isNonSymbolicFont);

			if (fontContext.InsertAction.RegisterQueue != null)
				fontContext.PrintToolbar = fontContext.InsertAction.RegisterQueue.ResolveFunction;
		}

		/// <summary>
		/// Loads an editor by name and font type with no data stream; PrintToolbar keeps the
		/// descriptor Flags.
		/// </summary>
		private static void FindView(XmlFileQueue fontContext, string fontName, string fontType, bool isClassicFontMetricsAvailable, bool isCidFont)
		{
			fontContext.CloneNetwork = false;
			fontContext.InsertAction = ActionEventArgs.SortEditor(null, fontType, fontName, 0, true, isCidFont, false);
		}

		/// <summary>
		/// A Subtype entry on the font-file stream overrides the caller's font type. The decoded
		/// data is passed as decoded, so CloneNetwork becomes true.
		/// </summary>
		private static bool EnableNetwork(XmlFileQueue fontContext, string fontName, string fontType, PdfCosStream fontDataStream, bool isCIDFont)
		{
			fontType = fontDataStream.GetKeyValueAsString(PdfNames.Subtype, fontType);
			Stream decodedFontData = fontDataStream.DecodedStream;
			return EnableNetwork(fontContext, fontName, fontType, decodedFontData, true, isCIDFont);
		}

		private static bool EnableNetwork(XmlFileQueue fontContext, string fontName, string fontType, Stream inputFontFile, bool isDecodedStreamInputFontFile, bool isCIDFont)
		{
			// The stream position is saved and restored so the same stream, such as a cached
			// substitution mapping, can be read again from where it was.
			long curPos = inputFontFile.Position;
			fontContext.CloneNetwork = isDecodedStreamInputFontFile;
			fontContext.InsertAction = ActionEventArgs.SortEditor(inputFontFile, fontType, fontName, 0, true, isCIDFont, false);
			inputFontFile.Position = curPos;

			// Returns true whenever an InsertAction was produced, even if its RegisterQueue is
			// null.
			return fontContext.InsertAction != null;
		}

		/// <summary>
		/// Chooses the encoding record, builds the 256-entry glyph-name table from the PDF
		/// Encoding, then maps each code to a glyph id. How names become ids depends on the font
		/// kind, derived from the dictionary Subtype and the editor class.
		/// </summary>
		private static void TestAssembly(XmlFileQueue fontContext, PdfCosDictionary datasource)
		{
			SolutionEditor typeInfoContext = fontContext.InsertAction.RegisterQueue;

			int i = 0;
			// PrintToolbar holds either the descriptor Flags or the editor's ResolveFunction,
			// depending on which loader ran.
			bool isNonSymbolic = (fontContext.PrintToolbar & 4) == 4;

			OtfEncodingRecordTable encodingRecordToUse = null;

			if (typeInfoContext.NavigateStub != null)
			{
				// Make sure we don't have a null reference
				if (typeInfoContext.NavigateStub.Length != 0)
				{
					// Use first encoding record by default
					encodingRecordToUse = typeInfoContext.NavigateStub[0];
				}
			}

			TeltanexProvider runType = typeInfoContext.InsertDockingPane;

			// Later matches overwrite earlier ones, so the last qualifying record wins. For
			// example, an Invalid-type font with records (1,0) and then (3,1) ends with (3,1).
			if (typeInfoContext.NavigateStub != null)
			{
				for (i = 0; i < typeInfoContext.NavigateStub.Length; i++)
				{
					OtfEncodingRecordTable nextEncodingRecordTable = typeInfoContext.NavigateStub[i];

					if (runType == TeltanexProvider.FontType3)
					{
						if (nextEncodingRecordTable.PlatformID == PlatformIdOther)
						{
							encodingRecordToUse = nextEncodingRecordTable;
						}
						else if (nextEncodingRecordTable.PlatformID == PlatformIdMicrosoft)
						{
							if (nextEncodingRecordTable.EncodingID == EncodingIdMicrosoftUnicode)
							{
								encodingRecordToUse = nextEncodingRecordTable;
							}
						}
					}
					else if (runType == TeltanexProvider.Invalid)
					{
						if (nextEncodingRecordTable.PlatformID == PlatformIdMacintosh && nextEncodingRecordTable.EncodingID == EncodingIdMacintoshRoman)
						{
							encodingRecordToUse = nextEncodingRecordTable;
						}
						else if (nextEncodingRecordTable.PlatformID == PlatformIdMicrosoft && nextEncodingRecordTable.EncodingID == EncodingIdMicrosoftUnicode)
						{
							encodingRecordToUse = nextEncodingRecordTable;
						}
						else if (isNonSymbolic)
						{
							if (nextEncodingRecordTable.PlatformID == PlatformIdMicrosoft && nextEncodingRecordTable.EncodingID == EncodingIdMicrosoftSymbol)
								encodingRecordToUse = nextEncodingRecordTable;
						}
					}
				}
			}

			// Set the encodingRecord that is to be used.
			if (encodingRecordToUse != null)
			{
				// AddDomain is replaced only when a record was found; otherwise the editor keeps
				// its own value.
				typeInfoContext.AddDomain = encodingRecordToUse;
			}

			i = 0;
			// Entries that stay null mean the code has no glyph name, and the later loops skip
			// them.
			var glyphList = new ushort[256];
			var glyphNameToUse = new string[256];

			// A plain Encoding name selects a predefined name table from ClientManager.LoadDomain.
			var encodingName = datasource[PdfNames.Encoding] as PdfCosName;

			if (encodingName != null)
			{
				// if encoding maps are defined in standart.
				glyphNameToUse = ClientManager.LoadDomain(encodingName.Value);
			}
			else
			{
				// An Encoding dictionary uses BaseEncoding if present. Otherwise, for non-embedded
				// fonts without bit 4, it uses a fixed default table; in every other case the
				// table stays all null.
				PdfCosDictionary encoding = datasource[PdfNames.Encoding] as PdfCosDictionary;

				if (encoding != null)
				{
					var baseEncodingName = encoding[PdfNames.BaseEncoding] as PdfCosName;

					if (baseEncodingName != null)
					{
						// if encoding maps are defined in standart.
						glyphNameToUse = ClientManager.LoadDomain(baseEncodingName.Value);
					}
					else if (!fontContext.CloneNetwork && !isNonSymbolic)
					{
						// for nonembedded nonsymbolic fonts.
						glyphNameToUse = ClientManager.LoadDomain(EditorTable.CloneMenu(38367));
					}

					// Differences alternates numbers and names. A number sets the current code,
					// and each following name fills that code and advances it. For example, [65 /x
					// /y] assigns codes 65 and 66.
					var differences = encoding[PdfNames.Differences] as PdfCosArray;

					if (differences != null)
					{
						i = 0;

						for (int j = 0; j < differences.Length; j++)
						{
							var diff = differences[j] as PdfCosNumber;

							if (diff != null)
							{
								i = (int)diff.Value;
							}
							else
							{
								var glyphName = differences[j] as PdfCosName;

								if (glyphName != null)
								{
									// While the current code is outside 0..255, names are dropped
									// without advancing, so every name up to the next number is
									// ignored.
									if (i >= 0 && i < glyphNameToUse.Length)
									{
										// Names of length 1 or less are skipped and do not advance
										// the code.
										if (glyphName.Value.Length > 1) // remove forward slash
											glyphNameToUse[i++] = glyphName.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// if embedded font is truetype.
					if (fontContext.CloneNetwork && fontContext.InsertAction.RegisterQueue.InsertDockingPane == TeltanexProvider.FontType3)
					{
						// With no Encoding entry, an embedded font of type FontType3 takes its
						// names from the editor, which is cast to ConnectionSet.
						glyphNameToUse = (fontContext.InsertAction.RegisterQueue as ConnectionSet).ClearCommand;
					}
					else if (!fontContext.CloneNetwork && !isNonSymbolic)
					{
						// for nonembedded nonsymbolic fonts.
						glyphNameToUse = ClientManager.LoadDomain(EditorTable.CloneMenu(38367));
					}
					else if (fontContext.InsertAction.RegisterQueue.SearchCondition == EditorTable.CloneMenu(43065))
					{
						// this fonts is symbolic.
						glyphNameToUse = ClientManager.LoadDomain(EditorTable.CloneMenu(3271));
					}
					else if (fontContext.InsertAction.RegisterQueue.SearchCondition == EditorTable.CloneMenu(43078))
					{
						// this fonts is symbolic.
						glyphNameToUse = ClientManager.LoadDomain(EditorTable.CloneMenu(38474));
					}
				}
			}

			// The name table is stored on the editor before the first pass, which seeds every code
			// with LoadForm(i).
			typeInfoContext.ClearCommand = glyphNameToUse;

			for (i = 0; i < 256; i++)
			{
				glyphList[i] = (ushort)typeInfoContext.LoadForm(i);
			}

			// runType is recomputed here from the dictionary Subtype and the editor class. This
			// replaces the InsertDockingPane value used above for choosing the record.
			string subType = datasource.GetKeyValueAsString(PdfNames.Subtype, "");

			if (subType == EditorTable.CloneMenu(3176) || subType == EditorTable.CloneMenu(3189))
			{
				runType = TeltanexProvider.FontType3; // TrueTypeEditorType by default
				if (typeInfoContext is NodeInvoker)
					runType = (typeInfoContext as NodeInvoker).SortPartition;

				if (typeInfoContext is AspectProvider)
					runType = TeltanexProvider.FontType1;
			}
			else if (subType == EditorTable.CloneMenu(3206))
			{
				if (typeInfoContext is CommanselneNoer || typeInfoContext is SolutionDesigner) // not a type1 or cff editor.
				{
					runType = TeltanexProvider.FontType3; // TrueTypeEditorType by default
				}
				else if (typeInfoContext is NodeInvoker)
				{
					runType = (typeInfoContext as NodeInvoker).SortPartition;
				}
				else
				{
					runType = TeltanexProvider.FontType1;
				}
			}
			else if (subType == EditorTable.CloneMenu(42881))
			{
				runType = TeltanexProvider.FontType3; // TrueTypeEditorType by default
			}
			else if (subType == EditorTable.CloneMenu(42908))
			{
				runType = TeltanexProvider.FontType1;
			}

			#region TrueTypeEditorType && CIDFontType2
			// Codes with a name get the id from OrderComponent; codes without one keep the
			// LoadForm(i) value.
			if (runType == TeltanexProvider.FontType3)
			{
				// TrueTypeEditorType
				for (i = 0; i < 256; i++)
				{
					if (glyphNameToUse[i] != null)
					{
						// mapping glyphName into glyphId
						glyphList[i] = (ushort)typeInfoContext.OrderComponent(glyphNameToUse[i]);
					}
				}
			}
			#endregion
			else if (runType == TeltanexProvider.Invalid)
			{
				// The name is resolved through PdfAdobeGlyphList and looked up with LoadForm. A
				// name missing from that list forces the glyph to 0.
				if (!isNonSymbolic && typeInfoContext.AddDomain != null && typeInfoContext.AddDomain.PlatformID == PlatformIdMicrosoft)
				{
					// search for unicode.
					for (i = 0; i < 256; i++)
					{
						if (glyphNameToUse[i] != null)
						{
							int gname = PdfAdobeGlyphList.LookupGlyphCode(glyphNameToUse[i]);

							if (gname == 0) // if can't find in agl
							{
								glyphList[i] = 0;
							}
							else
							{
								// Use cmap 3,1 (windows unicode)
								glyphList[i] = (ushort)typeInfoContext.LoadForm(gname);
							}
						}
					}
				}
				else if (!isNonSymbolic && typeInfoContext.AddDomain != null && typeInfoContext.AddDomain.PlatformID == PlatformIdMacintosh)
				{
					// Use cmap 1,0 (macintosh roman)
					for (i = 0; i < 256; i++)
					{
						if (glyphNameToUse[i] != null)
						{
							// Finding the name at position 0, or not finding it at all, falls back
							// to OrderComponent.
							int index = Array.IndexOf(ClientManager.valuesAvailable, glyphNameToUse[i]);

							// quickly lookup 
							if (index <= 0)
							{
								// Use Macintosh Roman unicode Encoding by postscript name
								glyphList[i] = (ushort)typeInfoContext.OrderComponent(glyphNameToUse[i]);
							}
							else
							{
								// Use Macintosh Roman to unicode
								glyphList[i] = (ushort)typeInfoContext.LoadForm(index);
							}
						}
					}
				}
				else if (typeInfoContext.AddDomain == null || typeInfoContext.AddDomain.Encoding != PdfFontEncoding.Custom)
				{
					for (i = 0; i < 256; i++)
					{
						if (glyphNameToUse[i] != null)
						{
							glyphList[i] = (ushort)typeInfoContext.OrderComponent(glyphNameToUse[i]);

							if (glyphList[i] == 0)
								glyphList[i] = (ushort)typeInfoContext.LoadForm(i);
						}
					}
				}
			}

			// Initialize some parameters
			for (i = 0; i < 256; i++)
			{
				// Any code that has a glyph but no name gets one, from the editor's table if it
				// has an entry there, otherwise from ClientManager.timerDisposed.
				if (glyphList[i] != 0 && glyphNameToUse[i] == null)
				{
					if (typeInfoContext.ClearCommand != null && typeInfoContext.ClearCommand[i] != null)
						glyphNameToUse[i] = typeInfoContext.ClearCommand[i];
					else
						glyphNameToUse[i] = ClientManager.timerDisposed[i];
				}
			}

			typeInfoContext.ClearCommand = glyphNameToUse;
			fontContext.UncheckAddin = glyphList;
			// A fresh TestPackage is always created here; the Encoding name is recorded on it only
			// when Encoding was a name.
			fontContext.TestPackage = ConditionAttribute.UncheckDatabase(true, 1);

			if (encodingName != null)
				fontContext.TestPackage.TestAssembly = encodingName.Value;
		}

		private static void LoadDomain(XmlFileQueue fontContext, PdfCosDictionary datasource)
		{
			// A scale of 1 keeps the Widths values unchanged.
			LoadDomain(fontContext, datasource, 1);
		}

		/// <summary>
		/// Builds ChangeFunction as [first, last, width] triples. With Widths, each code from
		/// FirstChar gets one triple. For example, FirstChar 32, LastChar 34 and Widths [250 333
		/// 408] give [32,32,250, 33,33,333, 34,34,408].
		/// </summary>
		private static void LoadDomain(XmlFileQueue fontContext, PdfCosDictionary datasource, double widthScale)
		{
			// Relies on HideServer already existing; MissingWidth becomes the default width in
			// slot 2.
			fontContext.HideServer[2] = (ushort)fontContext.BuildBuilder;

			PdfCosArray widthsArray = datasource[PdfNames.Widths] as PdfCosArray;

			if (widthsArray != null)
			{
				int firstChar = (int)datasource.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)datasource.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An out-of-range or reversed FirstChar/LastChar pair collapses to the single code
				// 0.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;
				fontContext.ChangeFunction = new int[3 * (lastChar - firstChar + 1)]; // width array

				int length = lastChar - firstChar + 1;

				// If Widths is shorter than the code range, the remaining triples stay all zeros.
				if (length > widthsArray.Length)
					length = widthsArray.Length;

				for (int i = 0; i < length; i++)
				{
					width = (int)(widthsArray.GetElementAsNumber(i) * widthScale);

					fontContext.ChangeFunction[3 * (i)] = i + firstChar;
					fontContext.ChangeFunction[3 * (i) + 1] = i + firstChar;
					fontContext.ChangeFunction[3 * (i) + 2] = width;
				}
			}
			else // use metric from CFF/Type1/TrueType
			{
				// Without Widths, the default range is 0..65535 with width 1000, overriding the
				// MissingWidth set above.
				fontContext.HideServer = new int[] { 0, 65535, 1000 };
				string fontBaseFont = datasource.GetKeyValueAsString(PdfNames.BaseFont, "");

				if (fontBaseFont == "")
					fontBaseFont = EditorTable.CloneMenu(3142);

				// Widths come from CommanselneNoer.UnregisterActivator, using the glyph names
				// TestAssembly stored; an empty BaseFont is replaced by a fixed name.
				fontContext.ChangeFunction = CommanselneNoer.UnregisterActivator(fontBaseFont, fontContext.InsertAction.RegisterQueue.ClearCommand); // width array
			}
		}

		/// <summary>
		/// Builds the context for a CID font. It returns null when the descriptor is missing or no
		/// editor loads. The steps are: choose the CMap from Encoding, load the editor through
		/// BatchBuild with isCidFont true, build the CID-to-glyph table, then parse the horizontal
		/// (W) and vertical (W2) width arrays.
		/// </summary>
		private static XmlFileQueue RegisterQueue(PdfCosDictionary cidFontDict, PdfCosObject encoding, PdfCosStream toUnicodeMap, PdfFontSubstitution substitution)
		{
			XmlFileQueue fontContext = new XmlFileQueue();

			var fontDescriptorDict = cidFontDict[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fontDescriptorDict == null)
				return null;

			string registry = "";

			PdfCosDictionary cidSystemInfoDict = cidFontDict[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfoDict != null)
			{
				string cidRegistry = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Registry, "");
				string cidOrdering = cidSystemInfoDict.GetKeyValueAsString(PdfNames.Ordering, "");

				// The registry key is Registry, a fixed separator and Ordering; it stays empty
				// when CIDSystemInfo is absent.
				registry = cidRegistry + EditorTable.CloneMenu(38364) + cidOrdering;
			}

			var encodingName = encoding as PdfCosName;

			if (encodingName != null)
			{
				// Two fixed CMap names map to UncheckDatabase, with the flag true or false; any
				// other name is resolved by FormatQueue.
				if (encodingName.Value == EditorTable.CloneMenu(43103))
				{
					fontContext.TestPackage = ConditionAttribute.UncheckDatabase(true, 2);
				}
				else if (encodingName.Value == EditorTable.CloneMenu(43126))
				{
					fontContext.TestPackage = ConditionAttribute.UncheckDatabase(false, 2);
				}
				else
				{
					fontContext.TestPackage = ConditionAttribute.FormatQueue(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				var cmapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == EditorTable.CloneMenu(43149))
						fontContext.TestPackage = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(954));
					else if (cmapName.Value == EditorTable.CloneMenu(43168))
						fontContext.TestPackage = ConditionAttribute.UncheckDatabase(true, 2);
				}

				// An embedded CMap stream is parsed by TestContext only when its CMapName matched
				// neither fixed name.
				if (fontContext.TestPackage == null)
					fontContext.TestPackage = ConditionAttribute.TestContext(encoding as PdfCosStream);
			}

			string subType = cidFontDict.GetKeyValueAsString(PdfNames.Subtype, "");

			BatchBuild(fontContext, fontDescriptorDict, cidFontDict.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, substitution);

			SolutionEditor efc = fontContext.InsertAction.RegisterQueue;

			if (efc == null)
				return null;

			TeltanexProvider efcFontType = efc.InsertDockingPane;
			PdfCosStream cidToGIDMap = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;

			if (cidToGIDMap != null)
			{
				PdfStream cidToGIDMapStr = cidToGIDMap.DecodedStream;

				fontContext.UncheckAddin = new ushort[cidToGIDMapStr.Length / 2];

				for (int i = 0; i < fontContext.UncheckAddin.Length; i++)
				{
					// The map is read as big-endian 16-bit entries, and an odd trailing byte is
					// ignored. For example, bytes 00 05 01 02 give [5, 258].
					fontContext.UncheckAddin[i] = (ushort)((cidToGIDMapStr.ReadByte() << 8) + cidToGIDMapStr.ReadByte());
				}
			}
			else
			{
				if (!fontContext.CloneNetwork)
				{
					// For a non-embedded font without a map, DisposeStub is called on the editor,
					// and RebuildPartition is chosen by matching the registry key against five
					// fixed values.
					efc.DisposeStub();

					if (registry == EditorTable.CloneMenu(43189))
						fontContext.RebuildPartition = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(339));
					else if (registry == EditorTable.CloneMenu(43210))
						fontContext.RebuildPartition = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(372));
					else if (registry == EditorTable.CloneMenu(43229))
						fontContext.RebuildPartition = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(465));
					else if (registry == EditorTable.CloneMenu(43254))
						fontContext.RebuildPartition = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(502));
					else if (registry == EditorTable.CloneMenu(43279))
						fontContext.RebuildPartition = ConditionAttribute.FormatQueue(EditorTable.CloneMenu(539));
				}
			}

			fontContext.SortTextFile = fontContext.TestPackage.RegisterQueue;

			// For editors of type Invalid or FontOpenType, UncheckAddin is rebuilt from the map
			// using PdfNumberReader.ReadUShort, replacing the table built above.
			if (efcFontType == TeltanexProvider.Invalid || efcFontType == TeltanexProvider.FontOpenType)
			{
				// for opentype font replace GID from Unicode
				PdfCosStream cidToGIDImpMap = cidFontDict[PdfNames.CIDToGIDMap] as PdfCosStream;

				if (cidToGIDImpMap != null)
				{
					byte[] mapBuffer = new byte[64];
					PdfStream cidToGIDMapStr = cidToGIDImpMap.DecodedStream;

					fontContext.UncheckAddin = new ushort[cidToGIDMapStr.Length / 2];

					for (int i = 0; i < fontContext.UncheckAddin.Length; i++)
						fontContext.UncheckAddin[i] = PdfNumberReader.ReadUShort(cidToGIDMapStr, mapBuffer);
				}
			}

			// DW defaults to 1000 and is truncated to ushort before becoming the default width.
			ushort defaultWidth = (ushort)cidFontDict.GetKeyValueAsNumber(PdfNames.DW, 1000);
			fontContext.HideServer = new int[] { 0, 65535, defaultWidth };

			#region W2
			// W allows two forms. c [w1 w2 ...] gives one triple per width, for CID c+j. c1 c2 w
			// gives a single triple. Triples stay sorted by first CID: the scan starts at the end
			// and moves back while the new CID is smaller.
			PdfCosArray w2Array = cidFontDict[PdfNames.W] as PdfCosArray;

			if (w2Array != null)
			{
				int cid = -1;
				int lastCid = 0, width = 0;
				PdfCosArray widthArray = null;
				var arrayDescriptor = new List<int>();

				int tz = 0;
				int el = w2Array.Length;

				for (int i = 0; i < el; i++)
				{
					// The CID passes through ushort, so values wrap into 0..65535.
					cid = (ushort)w2Array.GetElementAsNumber(i);
					widthArray = w2Array[(i + 1)] as PdfCosArray;

					tz = arrayDescriptor.Count;

					for (int j = arrayDescriptor.Count - 3; j >= 0; j -= 3)
					{
						if (cid >= arrayDescriptor[j])
							break;

						tz = j;
					}

					// Example: W [10 [500 600] 1 5 300] first gives [10,10,500, 11,11,600]. CID 1
					// is then smaller than both starts and is inserted at the front as 1,5,300.
					if (widthArray != null)
					{
						int length = widthArray.Length;

						for (int j = 0; j < length; j++)
						{
							width = (int)widthArray.GetElementAsNumber(j);

							arrayDescriptor.Insert(tz++, (ushort)(cid + j));
							arrayDescriptor.Insert(tz++, (ushort)(cid + j));
							arrayDescriptor.Insert(tz++, width);
						}

						i += 1;
					}
					else
					{
						lastCid = (int)w2Array.GetElementAsNumber(i + 1);
						width = (int)w2Array.GetElementAsNumber(i + 2);

						arrayDescriptor.Insert(tz++, cid);
						arrayDescriptor.Insert(tz++, lastCid);
						arrayDescriptor.Insert(tz++, width);

						i += 2;
					}
				}

				// A zero triple is added at the front when the first range does not start at CID
				// 0, so the table always begins with CID 0.
				if (arrayDescriptor.Count > 0 && arrayDescriptor[0] != 0)
				{
					arrayDescriptor.InsertRange(0, new int[] { 0, 0, 0 });
				}

				fontContext.ChangeFunction = arrayDescriptor.ToArray();
			}
			#endregion

			#region W3
			// Vertical metrics are stored as quintuples. The array form takes each group of three
			// numbers as (trx, trY, width) for CID c+j, and ignores leftover elements that do not
			// fill a group of three.
			PdfCosArray w3Array = cidFontDict[PdfNames.W2] as PdfCosArray;

			if (w3Array != null)
			{
				int cid = -1;
				int firstCid = 0, lastCid = 0, trx = 0, trY = 0, width = 0;
				PdfCosArray widthArray = null;

				var arrayDescriptor = new List<int>();
				int tz = 0;
				int length = w3Array.Length;

				for (int i = 0; i < length; i++)
				{
					cid = (ushort)w3Array.GetElementAsNumber(i);
					widthArray = w3Array[(i + 1)] as PdfCosArray;

					tz = arrayDescriptor.Count;

					for (int j = arrayDescriptor.Count - 5; j >= 0; j -= 5)
					{
						if (cid >= arrayDescriptor[j])
							break;

						tz = j;
					}

					if (widthArray != null)
					{
						int les = widthArray.Length / 3;

						for (int j = 0; j < les; j++)
						{
							trx = (int)widthArray.GetElementAsNumber(3 * j);
							trY = (int)widthArray.GetElementAsNumber(3 * j + 1);
							width = (int)widthArray.GetElementAsNumber(3 * j + 2);

							arrayDescriptor.Insert(tz++, (ushort)(cid + j));
							arrayDescriptor.Insert(tz++, (ushort)(cid + j));
							arrayDescriptor.Insert(tz++, trx);
							arrayDescriptor.Insert(tz++, trY);
							arrayDescriptor.Insert(tz++, width);
						}

						i += 1;
					}
					else
					{
						// The range form stores the CID followed by the next four numbers, in the
						// order read, and consumes five elements.
						firstCid = (int)w3Array.GetElementAsNumber(i + 1);
						lastCid = (int)w3Array.GetElementAsNumber(i + 2);
						trx = (int)w3Array.GetElementAsNumber(i + 3);
						trY = (int)w3Array.GetElementAsNumber(i + 4);

						arrayDescriptor.Insert(tz++, cid);
						arrayDescriptor.Insert(tz++, firstCid);
						arrayDescriptor.Insert(tz++, lastCid);
						arrayDescriptor.Insert(tz++, trx);
						arrayDescriptor.Insert(tz++, trY);

						i += 4;
					}
				}

				if (arrayDescriptor.Count > 0)
				{
					// Five zeros are added at the front when the first entry does not start at CID
					// 0.
					if (arrayDescriptor[0] != 0)
					{
						arrayDescriptor.InsertRange(0, new int[] { 0, 0, 0, 0, 0 });
					}
				}

				fontContext.GenerateComponent = arrayDescriptor.ToArray();
			}
			#endregion

			return fontContext;
		}

		/// <summary>
		/// Creates an editor of a fixed type with no data and expects it to be a ContextInvoker. It
		/// sets that editor's matrix and bounding box from the dictionary. It then runs
		/// TestAssembly and LoadDomain before the glyph procedures are handed over.
		/// </summary>
		internal static XmlFileQueue ProcessBuilder(PdfCosDictionary datasource)
		{
			XmlFileQueue fontContext;

			fontContext = new XmlFileQueue();
			fontContext.InsertAction = ActionEventArgs.SortEditor(null, EditorTable.CloneMenu(3225), "", 0, false, false, false);

			ContextInvoker typeInfoContext = fontContext.InsertAction.RegisterQueue as ContextInvoker;

			var fontMatrix = datasource[PdfNames.FontMatrix] as PdfCosArray;

			if (fontMatrix != null)
			{
				// Only a six-element FontMatrix replaces the editor's matrix.
				if (fontMatrix.Length == 6)
				{
					double[] matrix = DeploymentOptions.CloneMenu(fontMatrix);
					typeInfoContext.IncreaseEditor = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			var fontBBox = datasource[PdfNames.FontBBox] as PdfCosArray;

			if (fontBBox != null && fontBBox.Length == 6)
			{
				typeInfoContext.ListDirectory = DeploymentOptions.CloneMenu(fontBBox);
			}

			// Uses the first four values of ListDirectory, from the dictionary or the editor's
			// defaults, and replaces them with the box transformed by the matrix.
			typeInfoContext.ListDirectory = typeInfoContext.IncreaseEditor.TransformRectangle(typeInfoContext.ListDirectory[0], typeInfoContext.ListDirectory[1], typeInfoContext.ListDirectory[2], typeInfoContext.ListDirectory[3]);

			TestAssembly(fontContext, datasource);
			// Widths are scaled by M11 times 1000. For example, a matrix starting with 0.001 gives
			// scale 1, and one starting with 0.01 multiplies each width by 10.
			LoadDomain(fontContext, datasource, typeInfoContext.IncreaseEditor.M11 * 1000);

			var charStringsSet = datasource[PdfNames.CharProcs] as PdfCosDictionary;

			if (charStringsSet != null)
			{
				// CharProcs is passed to DisableControl only after the encodings and widths are
				// set.
				typeInfoContext.DisableControl(charStringsSet);
			}

			return fontContext;
		}

		#endregion Methods
	}
}
