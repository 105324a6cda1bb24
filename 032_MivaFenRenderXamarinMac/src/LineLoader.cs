/*
 * Builds a TeltanexEditor font record for rendering from a PDF font dictionary. RemovePane handles
 * simple fonts, CloneOptions handles composite fonts through their first descendant font, and
 * DisconnectDevice handles Type3 fonts that carry glyph procedures. Each entry point resolves a
 * native font into PublishAddin through CloneDialog. CloneDialog tries substitution mappings
 * first, then the embedded font program, then creation by name, and caches substitute results in
 * the PdfFontSubstitution's SplitCommand dictionary. RebuildNode then builds the 256-entry
 * code-to-glyph table and glyph-name array. NavigateBitmap, or the composite branch of
 * DisconnectQueue, packs widths into flat records that start with first code and last code.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Class that loads font into native font.
	/// </summary>
	/// <exclude/>
	internal class LineLoader
	{
		public LineLoader()
		{
		}

		/// <summary>
		/// Load for non-type0 fonts.
		/// </summary>
		/// <param name="lineMap">Font dictionary.</param>
		/// <param name="nextSession">Font substitition.</param>
		/// <returns>The char widths.</returns>
		internal static TeltanexEditor RemovePane(Core.Cos.PdfCosDictionary lineMap, Rendering.PdfFontSubstitution nextSession)
		{
			// Missing keys come back as empty strings, so a dictionary with no BaseFont or Subtype
			// still goes on with empty names.
			string fontName = lineMap.GetKeyValueAsString(Core.PdfNames.BaseFont, "");
			string subtype = lineMap.GetKeyValueAsString(Core.PdfNames.Subtype, "");
			// The font counts as Unicode unless its Encoding entry is a dictionary. A name entry
			// or no entry at all leaves isUnicode true.
			bool isUnicode = lineMap[Core.PdfNames.Encoding] as Core.Cos.PdfCosDictionary == null;
			TeltanexEditor fontInfo = new TeltanexEditor();

			// load font file
			Core.Cos.PdfCosDictionary fontDescriptor = lineMap[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;
			// With a descriptor, the font program or a substitute is resolved from it. Without
			// one, the native font is created from the BaseFont name alone.
			if (fontDescriptor != null)
			{
				CloneDialog(fontInfo, fontDescriptor, fontName, subtype, false, nextSession);
			}
			else
			{
				// For one specific font name, the Unicode flag is forced on before the name
				// lookup.
				if (fontName == SelectionService.CloneDialog(37511))
				{
					isUnicode = true;
				}

				SplitCommand(fontInfo, fontName, false, isUnicode);
			}

			// If no native font was produced, the caller gets null. RebuildNode and NavigateBitmap
			// below both read PublishAddin.DisconnectDevice.
			if (fontInfo.PublishAddin.DisconnectDevice == null)
			{
				return null;
			}

			// load encoding
			RebuildNode(fontInfo, lineMap);

			// load widths
			NavigateBitmap(fontInfo, lineMap);

			// Encoding is loaded before widths because the standard-width fallback in
			// NavigateBitmap reads the glyph names that RebuildNode stored on the native font.
			return fontInfo;
		}

		/// <summary>
		/// Load for type0 font.
		/// </summary>
		/// <param name="lineMap">Font dictionary.</param>
		/// <param name="nextSession">Font substitution.</param>
		/// <returns>The char widths.</returns>
		internal static TeltanexEditor CloneOptions(Core.Cos.PdfCosDictionary lineMap, Rendering.PdfFontSubstitution nextSession)
		{
			// Only the first element of DescendantFonts is used. A missing or empty array, or a
			// first element that is not a dictionary, yields null.
			Core.Cos.PdfCosArray descendantFonts = lineMap[Core.PdfNames.DescendantFonts] as Core.Cos.PdfCosArray;
			if (descendantFonts == null || descendantFonts.Length == 0)
			{
				return null;
			}

			Core.Cos.PdfCosDictionary descendantFont = descendantFonts[0] as Core.Cos.PdfCosDictionary;
			if (descendantFont == null)
			{
				return null;
			}

			string subtype = descendantFont.GetKeyValueAsString(Core.PdfNames.Subtype, "");
			// Only two descendant subtypes are accepted. Any other subtype makes the whole font
			// unloadable.
			if (subtype != SelectionService.CloneDialog(41918) &&
				subtype != SelectionService.CloneDialog(41945))
			{
				// not supported subtype
				return null;
			}

			// General font dictionary fields.
			Core.Cos.PdfCosObject encoding = lineMap[Core.PdfNames.Encoding];
			PdfCosStream toUnicode = lineMap[Core.PdfNames.ToUnicode] as PdfCosStream;
			string fontName = lineMap.GetKeyValueAsString(Core.PdfNames.BaseFont, "");
			string descendantsFontName = descendantFont.GetKeyValueAsString(Core.PdfNames.BaseFont, "");
			// The descendant's BaseFont is overwritten in the document's own dictionary with the
			// parent's name. As a result, the name-based substitution keys in CloneDialog use the
			// top-level font name.
			if (fontName != descendantsFontName)
			{
				descendantFont[Core.PdfNames.BaseFont] = new PdfCosName(fontName);
			}

			// The parent's Encoding object, a CMap name or a CMap stream, decides in
			// DisconnectQueue how codes become CIDs.
			return DisconnectQueue(descendantFont, encoding, toUnicode, nextSession);
		}

		/// <summary>
		/// Loads font program and creates descriptor for native font.
		/// </summary>
		/// <param name="lineMap">An created font descriptor.</param>
		/// <param name="nextSession">A font descriptor dictionary.</param>
		/// <param name="nextAddress">The document font name.</param>
		/// <param name="rootOutput">The document font subtype.</param>
		/// <param name="querySet">Is type0.</param>
		/// <param name="propStoreSet">Font substitution.</param>
		private static void CloneDialog(TeltanexEditor lineMap, Core.Cos.PdfCosDictionary nextSession, string nextAddress, string rootOutput, bool querySet, Rendering.PdfFontSubstitution propStoreSet)
		{
			// An empty document name falls back to the descriptor's FontName, but only for
			// loading. The substitution keys below are still built from the original nextAddress.
			string fontName = nextAddress;
			if (fontName == "")
			{
				fontName = nextSession.GetKeyValueAsString(Core.PdfNames.FontName, "");
			}

			// copy font descriptor properties
			lineMap.TestImage = (int)nextSession.GetKeyValueAsNumber(Core.PdfNames.Flags, 0); // Required.
			lineMap.DeployVector = nextSession.GetKeyValueAsNumber(Core.PdfNames.ItalicAngle, 0); // Required.
			lineMap.DisableDisk = nextSession.GetKeyValueAsNumber(Core.PdfNames.Ascent, 0); // Required.
			lineMap.ChangeStub = nextSession.GetKeyValueAsNumber(Core.PdfNames.Descent, 0); // Required.
			lineMap.FormatToolbar = nextSession.GetKeyValueAsNumber(Core.PdfNames.CapHeight, 0);
			lineMap.ReplacePartition = nextSession.GetKeyValueAsNumber(Core.PdfNames.XHeight, 0);
			// MissingWidth is later copied into the default-width slot by NavigateBitmap.
			lineMap.ProcessRegistry = nextSession.GetKeyValueAsNumber(Core.PdfNames.MissingWidth, 0);

			Core.Cos.PdfCosStream fontFile = nextSession[Core.PdfNames.FontFile] as Core.Cos.PdfCosStream;
			Core.Cos.PdfCosStream fontFile2 = nextSession[Core.PdfNames.FontFile2] as Core.Cos.PdfCosStream;
			Core.Cos.PdfCosStream fontFile3 = nextSession[Core.PdfNames.FontFile3] as Core.Cos.PdfCosStream;
			// When several font-program streams are present, FontFile wins over FontFile2, and
			// FontFile2 wins over FontFile3.
			Core.Cos.PdfCosStream fontFileAny = fontFile != null ? fontFile : (fontFile2 != null ? fontFile2 : fontFile3);
			// RebuildSymbol marks an embedded program. Every substitution branch below resets it
			// to false. RebuildNode and DisconnectQueue branch on it when they pick encodings and
			// CID handling.
			lineMap.RebuildSymbol = fontFileAny != null;

			// fontResolved stops the later steps once any source has supplied the native font.
			bool fontResolved = false;

			// load font substitute
			if (propStoreSet != null)
			{
				// First priority is a mapping under one fixed key. It applies to every font and is
				// checked even before an embedded program.
				if (propStoreSet.Mappings.ContainsKey(SelectionService.CloneDialog(41972)))
				{
					// SplitCommand caches a record per key, so each substitute is loaded only
					// once. Later fonts only copy its PublishAddin.
					if (!propStoreSet.SplitCommand.ContainsKey(SelectionService.CloneDialog(41972)))
					{
						// Mapping values go to the six-argument stream overload with the embedded
						// flag false. The composite flag is passed as the Unicode argument.
						bool fontLoaded = DisableForm(lineMap, fontName, rootOutput, propStoreSet.Mappings[SelectionService.CloneDialog(41972)], false, querySet);
						// The record being filled here is itself stored as the cache entry for
						// this key.
						propStoreSet.SplitCommand[SelectionService.CloneDialog(41972)] = lineMap;
					}

					lineMap.PublishAddin = propStoreSet.SplitCommand[SelectionService.CloneDialog(41972)].PublishAddin;
					lineMap.RebuildSymbol = false;
					fontResolved = true;
				}
			}

			if (!fontResolved && propStoreSet != null)
			{
				// Second priority is a mapping keyed by the document font name plus a fixed
				// suffix. It is also checked before any embedded program.
				if (propStoreSet.Mappings.ContainsKey(nextAddress + SelectionService.CloneDialog(42025)))
				{
					if (!propStoreSet.SplitCommand.ContainsKey(nextAddress + SelectionService.CloneDialog(42025)))
					{
						bool fontLoaded = DisableForm(lineMap, fontName, rootOutput, propStoreSet.Mappings[nextAddress + SelectionService.CloneDialog(42025)], false, querySet);
						propStoreSet.SplitCommand[nextAddress + SelectionService.CloneDialog(42025)] = lineMap;
					}

					lineMap.PublishAddin = propStoreSet.SplitCommand[nextAddress + SelectionService.CloneDialog(42025)].PublishAddin;
					lineMap.RebuildSymbol = false;
					fontResolved = true;
				}
			}

			if (!fontResolved)
			{
				// With no mapping, an embedded program is loaded directly. The five-argument
				// overload lets the stream's own Subtype override the font subtype.
				if (fontFileAny != null)
				{
					bool fontLoaded = DisableForm(lineMap, fontName, rootOutput, fontFileAny, querySet);
				}
				else
				{
					// load font substitute
					if (propStoreSet != null)
					{
						// Without an embedded program, a mapping for the exact document font name
						// is tried next, then one under another fixed key. Both are cached the
						// same way as above.
						if (propStoreSet.Mappings.ContainsKey(nextAddress))
						{
							if (!propStoreSet.SplitCommand.ContainsKey(nextAddress))
							{
								bool fontLoaded = DisableForm(lineMap, fontName, rootOutput, propStoreSet.Mappings[nextAddress], false, querySet);
								propStoreSet.SplitCommand[nextAddress] = lineMap;
							}

							lineMap.PublishAddin = propStoreSet.SplitCommand[nextAddress].PublishAddin;
							lineMap.RebuildSymbol = false;
							fontResolved = true;
						}
					}

					if (!fontResolved && propStoreSet != null)
					{
						if (propStoreSet.Mappings.ContainsKey(SelectionService.CloneDialog(42062)))
						{
							if (!propStoreSet.SplitCommand.ContainsKey(SelectionService.CloneDialog(42062)))
							{
								bool fontLoaded = DisableForm(lineMap, fontName, rootOutput, propStoreSet.Mappings[SelectionService.CloneDialog(42062)], false, querySet);
								propStoreSet.SplitCommand[SelectionService.CloneDialog(42062)] = lineMap;
							}

							lineMap.PublishAddin = propStoreSet.SplitCommand[SelectionService.CloneDialog(42062)].PublishAddin;
							lineMap.RebuildSymbol = false;
							fontResolved = true;
						}
					}

					if (!fontResolved)
					{
						// When nothing has matched, the font is created by name. Simple fonts
						// whose name IconTree.UncheckOutline accepts go through SplitCommand,
						// unless the subtype equals one specific value. Composite fonts and all
						// other names go through SaveMethod, which also passes the subtype.
						if (!querySet && IconTree.UncheckOutline(fontName))
						{
							if (rootOutput != SelectionService.CloneDialog(3206))
							{
								SplitCommand(lineMap, nextAddress, true, false);
							}
							else
							{
								SaveMethod(lineMap, nextAddress, rootOutput, true, querySet);
							}
						}
						else
						{
							SaveMethod(lineMap, nextAddress, rootOutput, true, querySet);
						}
					}
				}
			}

			// The last-resort default font is loaded for simple fonts only. A composite font can
			// leave here with a null DisconnectDevice, and DisconnectQueue then returns null.
			if (lineMap.PublishAddin == null || lineMap.PublishAddin.DisconnectDevice == null)
			{
				if (!querySet)
				{
					// fall back to a default font
					SplitCommand(lineMap, SelectionService.CloneDialog(42079), false, false);
				}
			}
		}

		/// <summary>
		/// Create font instance using font substitution.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font name.</param>
		/// <param name="nextAddress">The font substitution name.</param>
		/// <param name="rootOutput">Is unicode encoding.</param>
		private static void SplitCommand(TeltanexEditor lineMap, string nextSession, bool nextAddress, bool rootOutput)
		{
			// A font created by name never counts as embedded.
			lineMap.RebuildSymbol = false;
			// No stream and an empty subtype are passed, so only the name selects the font. The
			// Unicode flag goes in the last argument, while SaveMethod passes its flag one
			// position earlier.
			lineMap.PublishAddin = DriveService.ToggleCommand(null, "", nextSession, 0, true, false, rootOutput);

			// The loaded font's own flags replace the descriptor Flags. This changes the symbolic
			// test in RebuildNode.
			if (lineMap.PublishAddin.DisconnectDevice != null)
			{
				lineMap.TestImage = lineMap.PublishAddin.DisconnectDevice.BuildMemory;
			}
		}

		/// <summary>
		/// Create font instance using font substitution.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font substition name.</param>
		/// <param name="nextAddress">The subtype.</param>
		/// <param name="rootOutput">Whether to apply subsitution matrix.</param>
		/// <param name="querySet">Whether the font is unicode encoding.</param>
		private static void SaveMethod(TeltanexEditor lineMap, string nextSession, string nextAddress, bool rootOutput, bool querySet)
		{
			lineMap.RebuildSymbol = false;
			// Unlike SplitCommand, the subtype is passed through and Flags stay as read from the
			// descriptor.
			lineMap.PublishAddin = DriveService.ToggleCommand(null, nextAddress, nextSession, 0, true, querySet, false);
		}

		/// <summary>
		/// Load font using stream.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font name.</param>
		/// <param name="nextAddress">The substition name.</param>
		/// <param name="rootOutput">The font program.</param>
		/// <param name="querySet">Whether is unicode encoding.</param>
		/// <returns>True if font is loaded.</returns>
		private static bool DisableForm(TeltanexEditor lineMap, string nextSession, string nextAddress, Core.Cos.PdfCosStream rootOutput, bool querySet)
		{
			// The stream dictionary's own Subtype replaces the subtype passed in. The passed value
			// is only the default when that key is absent.
			nextAddress = ((Core.Cos.PdfCosDictionary)rootOutput).GetKeyValueAsString(Core.PdfNames.Subtype, nextAddress);
			// DecodedStream yields the filtered font bytes. The load below marks the font as
			// embedded.
			System.IO.Stream decodedStream = rootOutput.DecodedStream;
			return DisableForm(lineMap, nextSession, nextAddress, decodedStream, true, querySet);
		}

		/// <summary>
		/// Load font using stream.
		/// </summary>
		/// <param name="lineMap">An font dictionary.</param>
		/// <param name="nextSession">An font name.</param>
		/// <param name="nextAddress">An font type.</param>
		/// <param name="rootOutput">An font stream.</param>
		/// <param name="querySet">Whether the font is embedded.</param>
		/// <param name="propStoreSet">Whether the font is unicode.</param>
		/// <returns>True if font is loaded, false otherwise.</returns>
		private static bool DisableForm(TeltanexEditor lineMap, string nextSession, string nextAddress, System.IO.Stream rootOutput, bool querySet, bool propStoreSet)
		{
			// The stream position is saved and restored around the load, so the caller's stream is
			// left where it was handed over, whatever ToggleCommand reads.
			long position = rootOutput.Position;
			lineMap.RebuildSymbol = querySet;
			lineMap.PublishAddin = DriveService.ToggleCommand(rootOutput, nextAddress, nextSession, 0, true, propStoreSet, false);
			rootOutput.Position = position;
			// Success means only that PublishAddin is non-null. Its DisconnectDevice may still be
			// null, and callers check that separately.
			return lineMap.PublishAddin != null;
		}

		/// <summary>
		/// Loads the encoding of the font.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font dictionary with encoding information.</param>
		private static void RebuildNode(TeltanexEditor lineMap, Core.Cos.PdfCosDictionary nextSession)
		{
			// RemovePane calls this only after checking that DisconnectDevice exists. Every step
			// below dereferences font.
			NodeFactory font = lineMap.PublishAddin.DisconnectDevice;

			int i = 0;
			// Bit value 4 of Flags marks a symbolic font. It affects both the cmap record choice
			// and whether a default encoding is assumed.
			bool isFontSymbolic = (lineMap.TestImage & /* symbolic flag */ 4) == 4;

			Graphics.Fonts.Otf.OtfEncodingRecordTable encodingRecord = null;

			// The first encoding record is the fallback when no preferred platform and encoding
			// pair is found.
			if (font.SelectForm != null)
			{
				if (font.SelectForm.Length > 0)
				{
					encodingRecord = font.SelectForm[0];
				}
			}

			LineStack fontFamily = font.PrintAssembly;
			if (font.SelectForm != null)
			{
				// The scan never breaks, so the last qualifying record in table order wins. For
				// example, records (1,0) followed by (3,1) end on (3,1).
				for (i = 0; i < font.SelectForm.Length; i++)
				{
					Graphics.Fonts.Otf.OtfEncodingRecordTable record = font.SelectForm[i];
					// For the LineStack.nextSession format, records with platform 7 or Microsoft
					// Unicode (3,1) qualify.
					if (fontFamily == LineStack.nextSession)
					{
						if (record.PlatformID == 7)
						{
							encodingRecord = record;
						}
						else if (record.PlatformID == /* MicrosoftPlatformID */ 3)
						{
							if (record.EncodingID == /* UnicodeMicrosoftEncodingID */ 1)
							{
								encodingRecord = record;
							}
						}
					}
					else if (fontFamily == LineStack.lineMap)
					{
						// For the LineStack.lineMap format, Mac Roman (1,0) and Microsoft Unicode
						// (3,1) qualify. Microsoft symbol (3,0) qualifies only for symbolic fonts.
						if (record.PlatformID == /* MacintoshPlatformID */ 1 && record.EncodingID == /* MacintoshRomanMacintoshEncodingID */ 0)
						{
							encodingRecord = record;
							continue;
						}

						if (record.PlatformID == /* MicrosoftPlatformID */ 3 && record.EncodingID == /* UnicodeMicrosoftEncodingID */ 1)
						{
							encodingRecord = record;
						}
						else if (isFontSymbolic)
						{
							if (record.PlatformID == 3 && record.EncodingID == 0)
							{
								encodingRecord = record;
							}
						}
					}
				}
			}

			if (encodingRecord != null)
			{
				// ProcessVector holds the chosen record. The glyph-mapping branches below test its
				// platform and encoding.
				font.ProcessVector = encodingRecord;
			}

			// predefined fonts have their own encoding.
			int code = 0;
			// Both tables cover single-byte codes 0 to 255. A code that finds no glyph holds index
			// 0.
			ushort[] codeToGlyphIndex = new ushort[256];
			string[] unicodes = new string[256];

			// A named Encoding replaces the whole name array with a predefined table from
			// DockingPaneLoader.DisconnectQueue.
			Core.Cos.PdfCosName encodingName = nextSession[Core.PdfNames.Encoding] as Core.Cos.PdfCosName;
			if (encodingName != null)
			{
				unicodes = DockingPaneLoader.DisconnectQueue(encodingName.Value);
			}
			else
			{
				Core.Cos.PdfCosDictionary encoding = nextSession[Core.PdfNames.Encoding] as Core.Cos.PdfCosDictionary;
				if (encoding != null)
				{
					Core.Cos.PdfCosName baseEncoding = encoding[Core.PdfNames.BaseEncoding] as Core.Cos.PdfCosName;
					// BaseEncoding picks the starting table. When it is absent, a fixed default
					// table is used only for fonts that are neither embedded nor symbolic;
					// otherwise the array starts with 256 nulls.
					if (baseEncoding != null)
					{
						unicodes = DockingPaneLoader.DisconnectQueue(baseEncoding.Value);
					}
					else if (!lineMap.RebuildSymbol && !isFontSymbolic)
					{
						unicodes = DockingPaneLoader.DisconnectQueue(SelectionService.CloneDialog(37404));
					}

					Core.Cos.PdfCosArray differences = encoding[Core.PdfNames.Differences] as Core.Cos.PdfCosArray;
					if (differences != null)
					{
						// Differences alternates numbers and names. A number sets the current
						// code, and each following name fills that code and advances it. For [32
						// /a /b 40 /c], code 32 gets a, 33 gets b, and 40 gets c.
						for (i = 0; i < differences.Length; i++)
						{
							Core.Cos.PdfCosNumber diffCode = differences[i] as Core.Cos.PdfCosNumber;
							if (diffCode != null)
							{
								code = (int)diffCode.Value;
							}

							Core.Cos.PdfCosName diffName = differences[i] as Core.Cos.PdfCosName;
							if (diffName != null)
							{
								// Codes outside the array are ignored. A name of length one or
								// less is skipped without advancing the code, so the next name
								// lands on the same code.
								if (code >= 0 && code < unicodes.Length)
								{
									// if name starts with '/', remove standard '/'
									if (diffName.Value.Length > 1)
									{
										unicodes[code++] = diffName.Value.Substring(1);
									}
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font of format LineStack.nextSession
					// supplies its own glyph names through NetworkStream.UpdateMenuItem.
					if (lineMap.RebuildSymbol && lineMap.PublishAddin.DisconnectDevice.PrintAssembly == LineStack.nextSession)
					{
						unicodes = (lineMap.PublishAddin.DisconnectDevice as NetworkStream).UpdateMenuItem;
					}
					else if (!lineMap.RebuildSymbol && !isFontSymbolic)
					{
						unicodes = DockingPaneLoader.DisconnectQueue(SelectionService.CloneDialog(37404));
						// copy standard encoding for standard font.
					}
					else
					{
						// most symbolic fonts predefined the documents they are used in. but we try to help when not.
						if (lineMap.PublishAddin.DisconnectDevice.HideDatabase == SelectionService.CloneDialog(42102))
						{
							// This branch and the next one map two specific font names to
							// predefined tables. Any other symbolic or embedded font keeps an
							// array of nulls.
							unicodes = DockingPaneLoader.DisconnectQueue(SelectionService.CloneDialog(3271));
						}
						else if (lineMap.PublishAddin.DisconnectDevice.HideDatabase == SelectionService.CloneDialog(42115))
						{
							unicodes = DockingPaneLoader.DisconnectQueue(SelectionService.CloneDialog(37511));
						}
					}
				}
			}

			font.UpdateMenuItem = unicodes;

			// 4. create code to unicode -> code to glyph index tables.
			// *** first apply font encoding tables by default as it is most reliable.

			for (i = 0; i < 256; i++)
			{
				// Every code starts from PrintToolbox of the raw code. The strategies below
				// overwrite an entry only where they find a mapping.
				codeToGlyphIndex[i] = (ushort)font.PrintToolbox(i); // standard font encoding used.
			}

			// get font program encoding usage to use it.
			string fontSubtype = nextSession.GetKeyValueAsString(Core.PdfNames.Subtype, "");

			// fontFormat starts as the native font's own format. The PDF subtype and the concrete
			// native font class can override it, which picks one of the mapping strategies below.
			LineStack fontFormat = fontFamily;
			if (fontSubtype == SelectionService.CloneDialog(3176))
			{
				fontFormat = LineStack.nextSession;
				if (font is DockingPaneFactory)
				{
					fontFormat = (font as DockingPaneFactory).ResolveDatabase;
				}

				if (font is AssemblyLayout)
				{
					fontFormat = LineStack.lineMap;
				}
			}
			else if (fontSubtype == SelectionService.CloneDialog(3189))
			{
				fontFormat = LineStack.nextSession;
				if (font is DockingPaneFactory)
				{
					fontFormat = (font as DockingPaneFactory).ResolveDatabase;
				}

				if (font is AssemblyLayout)
				{
					fontFormat = LineStack.lineMap;
				}
			}
			else if (fontSubtype == SelectionService.CloneDialog(3206))
			{
				// For this subtype, IconTree and ReferenceQueue fonts map by glyph name, and
				// DockingPaneFactory fonts report their own format. Any other class takes the
				// LineStack.lineMap path.
				if (font is IconTree || font is ReferenceQueue)
				{
					fontFormat = LineStack.nextSession;
				}
				else if (font is DockingPaneFactory)
				{
					fontFormat = (font as DockingPaneFactory).ResolveDatabase;
				}
				else
				{
					fontFormat = LineStack.lineMap;
				}
			}
			else if (fontSubtype == SelectionService.CloneDialog(41918))
			{
				fontFormat = LineStack.nextSession;
			}
			else if (fontSubtype == SelectionService.CloneDialog(41945))
			{
				fontFormat = LineStack.lineMap;
			}

			// In this path every named code is looked up by glyph name with GenerateVector.
			// Unnamed codes keep their PrintToolbox result.
			if (fontFormat == LineStack.nextSession)
			{
				for (i = 0; i < 256; i++)
				{
					if (unicodes[i] != null)
					{
						codeToGlyphIndex[i] = (ushort)font.GenerateVector(unicodes[i]);
					}
				}
			}
			else if (fontFormat == LineStack.lineMap)
			{
				// With a Microsoft cmap on a non-symbolic font, each name becomes a Unicode value
				// through the Adobe Glyph List and is looked up by that value. A name the list
				// maps to 0x41 becomes PrintToolbox(0x41). An unknown name gives 0 and so glyph 0.
				if (!isFontSymbolic && font.ProcessVector != null && font.ProcessVector.PlatformID == /* MicrosoftPlatformID */ 3)
				{
					for (i = 0; i < 256; i++)
					{
						if (unicodes[i] != null)
						{
							int unicodeValue = PdfAdobeGlyphList.LookupGlyphCode(unicodes[i]);
							if (unicodeValue == 0)
							{
								codeToGlyphIndex[i] = 0;
							}
							else
							{
								codeToGlyphIndex[i] = (ushort)font.PrintToolbox(unicodeValue);
							}
						}
					}
				}
				else if (!isFontSymbolic && font.ProcessVector != null && font.ProcessVector.PlatformID == /* MacintoshPlatformID */ 1)
				{
					// standard encoding used.
					for (i = 0; i < 256; i++)
					{
						if (unicodes[i] != null)
						{
							// With a Mac cmap, the name's position in
							// DockingPaneLoader.nextAddress is used as the code. A position of 0,
							// or -1 when the name is not found, falls back to lookup by name.
							code = Array.IndexOf(DockingPaneLoader.nextAddress, unicodes[i]);
							if (code <= 0)
							{
								codeToGlyphIndex[i] = (ushort)font.GenerateVector(unicodes[i]);
							}
							else
							{
								codeToGlyphIndex[i] = (ushort)font.PrintToolbox(code);
							}
						}
					}
				}
				else if (font.ProcessVector == null || font.ProcessVector.Encoding != (PdfFontEncoding)1)
				{
					// In all other cases, unless the chosen record's Encoding is
					// (PdfFontEncoding)1, lookup by name comes first and a zero result falls back
					// to the raw code. A symbolic font with a Microsoft record also lands here.
					for (i = 0; i < 256; i++)
					{
						if (unicodes[i] != null)
						{
							codeToGlyphIndex[i] = (ushort)font.GenerateVector(unicodes[i]);

							if (codeToGlyphIndex[i] == 0)
							{
								codeToGlyphIndex[i] = (ushort)font.PrintToolbox(i);
							}
						}
					}
				}
			}

			// resolve missing glyph names for mapped codes.
			for (i = 0; i < 256; i++)
			{
				// A code that got a glyph but has no name is given one, first from the font's
				// current name array and otherwise from DockingPaneLoader.querySet.
				if (codeToGlyphIndex[i] != 0 && unicodes[i] == null)
				{
					// use font internal encoding names when available.
					if (font.UpdateMenuItem != null && font.UpdateMenuItem[i] != null)
					{
						unicodes[i] = font.UpdateMenuItem[i];
					}
					else
					{
						// use standard name. for standard fonts.
						unicodes[i] = DockingPaneLoader.querySet[i];
					}
				}
			}

			// populate loaded encoding.
			font.UpdateMenuItem = unicodes;
			// For simple and Type3 fonts, ExitFile receives this 256-entry table. For composite
			// fonts, DisconnectQueue fills it from CIDToGIDMap instead.
			lineMap.ExitFile = codeToGlyphIndex;

			// set font encoding
			lineMap.ReduceTextFile = ToolbarDictionary.TestImage(true, 1);
			// A single-byte encoding object is always created. For a named Encoding, the name is
			// also recorded on it.
			if (encodingName != null)
			{
				lineMap.ReduceTextFile.NavigateBitmap = encodingName.Value;
			}
		}

		/// <summary>
		/// Loads widths for non-type0 fonts.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font dictionary.</param>
		private static void NavigateBitmap(TeltanexEditor lineMap, Core.Cos.PdfCosDictionary nextSession)
		{
			// Simple fonts use widths as given, so the scale factor is 1.
			NavigateBitmap(lineMap, nextSession, 1d);
		}

		/// <summary>
		/// Loads widths for non-type0 fonts.
		/// </summary>
		/// <param name="lineMap">The font descriptor.</param>
		/// <param name="nextSession">The font dictionary.</param>
		/// <param name="nextAddress">The glyph space ratio to 1000.</param>
		private static void NavigateBitmap(TeltanexEditor lineMap, Core.Cos.PdfCosDictionary nextSession, double nextAddress)
		{
			// Slot 2 of UpdateActivator holds the default width, taken from MissingWidth. The
			// branch with no Widths array replaces the whole array.
			lineMap.UpdateActivator[2] = (ushort)lineMap.ProcessRegistry;

			Core.Cos.PdfCosArray widths = nextSession[Core.PdfNames.Widths] as Core.Cos.PdfCosArray;
			if (widths != null)
			{
				// the widths array covers the codes from FirstChar to LastChar defined in the dictionary.
				int firstChar = (int)nextSession.GetKeyValueAsNumber(Core.PdfNames.FirstChar, 0);
				int lastChar = (int)nextSession.GetKeyValueAsNumber(Core.PdfNames.LastChar, 0);
				// A negative, oversized or reversed FirstChar/LastChar pair collapses to the
				// single code 0, so only the first width is used.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int width = 0;
				// CopyAssistant holds triples of first code, last code and width, one triple per
				// code. With FirstChar 32, LastChar 34 and Widths [250 300 500], it becomes
				// 32,32,250, 33,33,300, 34,34,500.
				lineMap.CopyAssistant = new int[3 * (lastChar - firstChar + 1)];

				int widthsCount = lastChar - firstChar + 1;
				// A Widths array shorter than the range leaves the trailing triples as zeros,
				// which read as code 0 with width 0.
				if (widthsCount > widths.Length)
				{
					widthsCount = widths.Length;
				}

				for (int i = 0; i < widthsCount; i++)
				{
					// For Type3 fonts the factor turns glyph-space widths into thousandths, and
					// the result is truncated to int. A FontMatrix scale of 0.001 gives factor 1;
					// a scale of 0.01 gives factor 10.
					width = (int)(widths.GetElementAsNumber(i) * nextAddress);

					lineMap.CopyAssistant[3 * i] = i + firstChar;
					lineMap.CopyAssistant[3 * i + 1] = i + firstChar;
					lineMap.CopyAssistant[3 * i + 2] = width;
				}
			}
			else
			{
				// Without Widths, the default width becomes 1000 over codes 0 to 65535. Per-code
				// widths come from IconTree.ChangeMethod, using the font name and the glyph names
				// stored by RebuildNode.
				lineMap.UpdateActivator = new int[] { 0, 65535, 1000 };

				// get standard font widths
				string fontName = nextSession.GetKeyValueAsString(Core.PdfNames.BaseFont, "");
				if (fontName == "")
				{
					// An empty BaseFont falls back to one fixed font name.
					fontName = SelectionService.CloneDialog(3142);
				}

				lineMap.CopyAssistant = IconTree.ChangeMethod(fontName, lineMap.PublishAddin.DisconnectDevice.UpdateMenuItem);
			}
		}

		/// <summary>
		/// Loads option for type0 fonts.
		/// </summary>
		/// <param name="lineMap">The descendant font.</param>
		/// <param name="nextSession">The encoding object.</param>
		/// <param name="nextAddress">The ToUnicode map.</param>
		/// <param name="rootOutput">The font substitition.</param>
		/// <returns>The char widths.</returns>
		private static TeltanexEditor DisconnectQueue(Core.Cos.PdfCosDictionary lineMap, Core.Cos.PdfCosObject nextSession, Core.Cos.PdfCosStream nextAddress, Rendering.PdfFontSubstitution rootOutput)
		{
			TeltanexEditor fontInfo = new TeltanexEditor();

			// fonts without FontDescriptor are not loaded.
			Core.Cos.PdfCosDictionary fontDescriptor = lineMap[Core.PdfNames.FontDescriptor] as Core.Cos.PdfCosDictionary;
			if (fontDescriptor == null)
			{
				return null;
			}

			string fontRegistry = "";

			// first; locate encoding or cid mapping
			Core.Cos.PdfCosDictionary cidSystemInfo = lineMap[Core.PdfNames.CIDSystemInfo] as Core.Cos.PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(Core.PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(Core.PdfNames.Ordering, "");
				// fontRegistry joins Registry and Ordering with a fixed separator. Below, it is
				// compared against predefined collection names.
				fontRegistry = registry + SelectionService.CloneDialog(37401) + ordering;
			}

			// load cmap.
			Core.Cos.PdfCosName cmapName = nextSession as Core.Cos.PdfCosName;
			// A named CMap either selects one of two built-in two-byte encodings or is resolved by
			// name. A CMap stream is first checked for two known CMapName values before it is
			// parsed.
			if (cmapName != null)
			{
				// locate predefined cmap.
				if (cmapName.Value == SelectionService.CloneDialog(42140))
				{
					fontInfo.ReduceTextFile = ToolbarDictionary.TestImage(true, 2);
				}
				else if (cmapName.Value == SelectionService.CloneDialog(42163))
				{
					fontInfo.ReduceTextFile = ToolbarDictionary.TestImage(false, 2);
				}
				else
				{
					fontInfo.ReduceTextFile = ToolbarDictionary.ReplacePartition(cmapName.Value);
				}
			}
			else if (nextSession is Core.Cos.PdfCosStream)
			{
				Core.Cos.PdfCosName cmapWrap = ((Core.Cos.PdfCosDictionary)(nextSession as Core.Cos.PdfCosStream))[Core.PdfNames.CMapName] as Core.Cos.PdfCosName;
				if (cmapWrap != null)
				{
					if (cmapWrap.Value == SelectionService.CloneDialog(42186))
					{
						fontInfo.ReduceTextFile = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(759));
					}
					else if (cmapWrap.Value == SelectionService.CloneDialog(42205))
					{
						fontInfo.ReduceTextFile = ToolbarDictionary.TestImage(true, 2);
					}
				}

				// The stream itself is parsed only when neither name matched. If Encoding is
				// neither a name nor a stream, ReduceTextFile stays null.
				if (fontInfo.ReduceTextFile == null)
				{
					fontInfo.ReduceTextFile = ToolbarDictionary.DeployVector(nextSession as Core.Cos.PdfCosStream);
				}
			}

			// load font file.
			string subtype = lineMap.GetKeyValueAsString(Core.PdfNames.Subtype, "");
			// The native font is loaded with the composite flag set. This skips the last-resort
			// default font in CloneDialog and is passed as the Unicode argument to name and stream
			// loads.
			CloneDialog(fontInfo, fontDescriptor, lineMap.GetKeyValueAsString(Core.PdfNames.BaseFont, ""), subtype, true, rootOutput);

			NodeFactory font = fontInfo.PublishAddin.DisconnectDevice;
			if (font == null)
			{
				return null;
			}

			LineStack fontFormat = font.PrintAssembly;

			// load code to unicode -> code to glyph mapping.
			Core.Cos.PdfCosStream cidToGidMap = lineMap[Core.PdfNames.CIDToGIDMap] as Core.Cos.PdfCosStream;
			// CIDToGIDMap is read as big-endian 16-bit glyph indices, two bytes per CID, and a
			// final odd byte is ignored. Bytes 0x01 0x2C give glyph 300 for that CID.
			if (cidToGidMap != null)
			{
				// code to glyph mapping.
				Core.PdfStream cidStream = cidToGidMap.DecodedStream;
				fontInfo.ExitFile = new ushort[cidStream.Length / 2];
				for (int i = 0; i < fontInfo.ExitFile.Length; i++)
				{
					fontInfo.ExitFile[i] = (ushort)((cidStream.ReadByte() << 8) + cidStream.ReadByte());
				}
			}
			else if (!fontInfo.RebuildSymbol)
			{
				// With no map and no embedded program, JoinBuilder is called on the font. For five
				// predefined registry and ordering pairs, a matching predefined CMap is loaded
				// into RegisterSolution; other registries leave it unset.
				font.JoinBuilder();

				// loads encodings for predefined character collection registries.
				if (fontRegistry == SelectionService.CloneDialog(42226))
				{
					fontInfo.RegisterSolution = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(339));
				}
				else if (fontRegistry == SelectionService.CloneDialog(42247))
				{
					fontInfo.RegisterSolution = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(372));
				}
				else if (fontRegistry == SelectionService.CloneDialog(42266))
				{
					fontInfo.RegisterSolution = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(403));
				}
				else if (fontRegistry == SelectionService.CloneDialog(42291))
				{
					fontInfo.RegisterSolution = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(440));
				}
				else if (fontRegistry == SelectionService.CloneDialog(42316))
				{
					fontInfo.RegisterSolution = ToolbarDictionary.ReplacePartition(SelectionService.CloneDialog(477));
				}
			}

			// ChangeForm is copied from the CMap encoding object chosen above.
			fontInfo.ChangeForm = fontInfo.ReduceTextFile.DisconnectDevice; // should be at second pass because it is type0 encoding.

			// For the LineStack.lineMap and LineStack.nextAddress formats, CIDToGIDMap is read
			// again with PdfNumberReader and replaces ExitFile. Without a map,
			// NotSupportedException is thrown when PublishAddin.TestQueue is set.
			if (fontFormat == LineStack.lineMap || fontFormat == LineStack.nextAddress)
			{
				Core.Cos.PdfCosStream cidToGid = lineMap[Core.PdfNames.CIDToGIDMap] as Core.Cos.PdfCosStream;
				if (cidToGid != null)
				{
					byte[] tempBuffer = new byte[64];
					Core.PdfStream cidToGidStream = cidToGid.DecodedStream;
					fontInfo.ExitFile = new ushort[cidToGidStream.Length / 2];
					for (int i = 0; i < fontInfo.ExitFile.Length; i++)
					{
						fontInfo.ExitFile[i] = PdfNumberReader.ReadUShort(cidToGidStream, tempBuffer);
					}
				}
				else if (fontInfo.PublishAddin.TestQueue)
				{
					throw new NotSupportedException();
				}
			}

			// load widths.
			ushort dw = (ushort)lineMap.GetKeyValueAsNumber(Core.PdfNames.DW, 1000);
			fontInfo.UpdateActivator = new int[] { 0, 65535, dw };

			// W is parsed into triples of first CID, last CID and width, kept in order of first
			// CID. For [1 [500 600] 10 20 700] the result is 1,1,500, 2,2,600, 10,20,700, and a
			// zero triple is then put in front because the first code is not 0.
			Core.Cos.PdfCosArray wArray = lineMap[Core.PdfNames.W] as Core.Cos.PdfCosArray;
			if (wArray != null)
			{
				// This array supports two forms.
				// c [w1 w2 ... wm]
				// cfirst clast w
				int cFirst;
				int cLast;
				int w;

				Core.Cos.PdfCosArray wGroup = null;
				List<int> tempWidths = new List<int>();
				int tempPos = 0;
				int wCount = wArray.Length;
				for (int i = 0; i < wCount; i++)
				{
					// A trailing lone number, or a range that is missing its width, ends parsing.
					if (i + 1 >= wCount)
					{
						break;
					}

					cFirst = (ushort)wArray.GetElementAsNumber(i);
					wGroup = wArray[i + 1] as Core.Cos.PdfCosArray;

					// we need to find sorted pos.
					tempPos = tempWidths.Count;
					// The scan walks triples backward from the end and stops at the first one
					// whose start is not above cFirst. A group that starts lower is therefore
					// inserted before later groups, and groups are never merged or split.
					for (int j = tempWidths.Count - 3; j >= 0; j -= 3)
					{
						if (cFirst >= tempWidths[j])
						{
							break;
						}

						tempPos = j;
					}

					if (wGroup != null)
					{
						int wGroupCount = wGroup.Length;
						for (int j = 0; j < wGroupCount; j++)
						{
							w = (int)wGroup.GetElementAsNumber(j);
							tempWidths.Insert(tempPos++, (ushort)(cFirst + j));
							tempWidths.Insert(tempPos++, (ushort)(cFirst + j));
							tempWidths.Insert(tempPos++, w);
						}

						i++;
					}
					else
					{
						if (i + 2 >= wCount)
						{
							break;
						}

						cLast = (int)wArray.GetElementAsNumber(i + 1);
						w = (int)wArray.GetElementAsNumber(i + 2);
						tempWidths.Insert(tempPos++, cFirst);
						tempWidths.Insert(tempPos++, cLast);
						tempWidths.Insert(tempPos++, w);
						i += 2;
					}
				}

				// add 0 - DW if 0...
				if (tempWidths.Count > 0)
				{
					if (tempWidths[0] != 0)
					{
						tempWidths.InsertRange(0, new int[3]);
					}
				}

				fontInfo.CopyAssistant = tempWidths.ToArray();
			}

			// W2 is parsed the same way into five-value records: first CID, last CID, w1y, v1x and
			// v1y. For [5 [-1000 500 880]] the record is 5,5,-1000,500,880, preceded by a record
			// of five zeros.
			Core.Cos.PdfCosArray w2Array = lineMap[Core.PdfNames.W2] as Core.Cos.PdfCosArray;
			if (w2Array != null)
			{
				// c[w1y v1x v1y w2y v2x v2y ...wmy vmx vmy]
				// cfirst clast w1y v1x v1y
				int cFirst;
				int cLast;
				int w1y;
				int v1x;
				int v1y;

				Core.Cos.PdfCosArray w2Group = null;
				List<int> tempWidths = new List<int>();
				int tempPos = 0;
				int w2Count = w2Array.Length;
				for (int i = 0; i < w2Count; i++)
				{
					if (i + 1 >= w2Count)
					{
						break;
					}

					cFirst = (ushort)w2Array.GetElementAsNumber(i);
					w2Group = w2Array[i + 1] as Core.Cos.PdfCosArray;

					// we need to find sorted position.
					tempPos = tempWidths.Count;
					for (int j = tempWidths.Count - 5; j >= 0; j -= 5)
					{
						if (cFirst >= tempWidths[j])
						{
							break;
						}

						tempPos = j;
					}

					if (w2Group != null)
					{
						// Array groups are read in threes. Values left over beyond a multiple of
						// three are ignored.
						int w2GroupCount = w2Group.Length / 3;
						for (int j = 0; j < w2GroupCount; j++)
						{
							w1y = (int)w2Group.GetElementAsNumber(3 * j);
							v1x = (int)w2Group.GetElementAsNumber(3 * j + 1);
							v1y = (int)w2Group.GetElementAsNumber(3 * j + 2);
							tempWidths.Insert(tempPos++, (ushort)(cFirst + j));
							tempWidths.Insert(tempPos++, (ushort)(cFirst + j));
							tempWidths.Insert(tempPos++, w1y);
							tempWidths.Insert(tempPos++, v1x);
							tempWidths.Insert(tempPos++, v1y);
						}

						i++;
					}
					else
					{
						// The range form needs four more values after cFirst. If fewer remain,
						// parsing ends.
						if (i + 4 >= w2Count)
						{
							break;
						}

						cLast = (int)w2Array.GetElementAsNumber(i + 1);
						w1y = (int)w2Array.GetElementAsNumber(i + 2);
						v1x = (int)w2Array.GetElementAsNumber(i + 3);
						v1y = (int)w2Array.GetElementAsNumber(i + 4);
						tempWidths.Insert(tempPos++, cFirst);
						tempWidths.Insert(tempPos++, cLast);
						tempWidths.Insert(tempPos++, w1y);
						tempWidths.Insert(tempPos++, v1x);
						tempWidths.Insert(tempPos++, v1y);
						i += 4;
					}
				}

				// add 0 - default if 0...
				if (tempWidths.Count > 0)
				{
					if (tempWidths[0] != 0)
					{
						tempWidths.InsertRange(0, new int[5]);
					}
				}

				// DisconnectAssistant holds the vertical metrics, separate from the horizontal
				// triples in CopyAssistant.
				fontInfo.DisconnectAssistant = tempWidths.ToArray();
			}

			return fontInfo;
		}

		/// <summary>
		/// Loads type Type3 fonts.
		/// </summary>
		/// <param name="lineMap">The font dictionary.</param>
		/// <returns>Font info.</returns>
		internal static TeltanexEditor DisconnectDevice(Core.Cos.PdfCosDictionary lineMap)
		{
			string fontName = lineMap.GetKeyValueAsString(Core.PdfNames.BaseFont, "");

			// type3 glyph streams use type3 font initializer.
			TeltanexEditor fontInfo = new TeltanexEditor()
			{
				PublishAddin = DriveService.ToggleCommand(null, SelectionService.CloneDialog(3225), "", 0, false, false, false)
			};

			// The Type3 native font is used as a DialogEventArgs, which holds the matrix, the
			// bounding box and the glyph procedures.
			DialogEventArgs type3 = fontInfo.PublishAddin.DisconnectDevice as DialogEventArgs;

			Core.Cos.PdfCosArray type3Matrix = lineMap[Core.PdfNames.FontMatrix] as Core.Cos.PdfCosArray;
			if (type3Matrix != null)
			{
				// Only a six-element FontMatrix is applied. Otherwise ExtractQueue keeps the value
				// the native font already has.
				if (type3Matrix.Length == 6)
				{
					double[] matrix = ViewStream.CloneOptions(type3Matrix);
					type3.ExtractQueue = new Graphics.PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
				}
			}

			Core.Cos.PdfCosArray type3BBox = lineMap[Core.PdfNames.FontBBox] as Core.Cos.PdfCosArray;
			if (type3BBox != null)
			{
				// Only a four-element FontBBox replaces ListMethod. The box is then transformed by
				// ExtractQueue before the encoding is loaded.
				if (type3BBox.Length == 4)
				{
					type3.ListMethod = ViewStream.CloneOptions(type3BBox);
				}
			}

			// transform bbox to glyph space.
			type3.ListMethod = type3.ExtractQueue.TransformRectangle(type3.ListMethod[0], type3.ListMethod[1], type3.ListMethod[2], type3.ListMethod[3]);

			// load encoding.
			RebuildNode(fontInfo, lineMap);

			// load widths.
			NavigateBitmap(fontInfo, lineMap, type3.ExtractQueue.M11 * 1000);

			// Encoding and widths are loaded before CharProcs, with widths scaled by FontMatrix
			// M11 times 1000. CharProcs is handed to AllocateNode only when it is a dictionary.
			Core.Cos.PdfCosDictionary encoder = lineMap[Core.PdfNames.CharProcs] as Core.Cos.PdfCosDictionary;
			if (encoder != null)
			{
				type3.AllocateNode(encoder);
			}

			// No CIDToGIDMap is read here. The glyph table comes from RebuildNode, as for a simple
			// font.
			return fontInfo;
		}
	}
}
