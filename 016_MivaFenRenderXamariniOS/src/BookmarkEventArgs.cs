/*
 * Builds the EditorSite for a PDF font dictionary along three paths: PrintTeltanex for simple
 * fonts, SplitClient and LoadCidFont for fonts with DescendantFonts, and OpenAddin for fonts
 * carrying FontMatrix, FontBBox and CharProcs. Each path first gets a BuildSymbol from
 * ViewSet.DetachQueue and gives up with null when it has no FindClient. LoadFontDescriptor chooses
 * that source in a fixed order: substitution mapping, embedded stream, standard font, then system
 * font. Simple and OpenAddin fonts then run BuildEncoding, which fills a 256-entry code table and
 * name table, and LoadWidths; LoadCidFont instead reads CIDToGIDMap, W and W2. A
 * PdfFontSubstitution passed in is shared state, because its UncheckTemplate caches the first
 * EditorSite loaded for each mapping key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Core.Encodings;
using MivaFen.Rendering;
using MivaFen.Services;


namespace MivaFen.Render.Xamarin.iOS
{
	class BookmarkEventArgs
	{
		public BookmarkEventArgs() { }

		internal static EditorSite PrintTeltanex(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			// An empty BaseFont is kept as "" and passed on; LoadFontDescriptor then falls back to
			// the descriptor's FontName for the name it loads by.
			string keyAsString = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string key = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			string subtype = key;

			// True whenever Encoding is absent, is a name, or is anything other than a dictionary.
			bool isNonSymbolic = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;

			EditorSite fontInfo = new EditorSite();

			PdfCosDictionary pdfCosDictionary = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (pdfCosDictionary != null)
			{

				// Simple fonts always go through the descriptor with isCidFont false, so a missing
				// font can still fall back to the fixed standard font at the end of
				// LoadFontDescriptor.
				LoadFontDescriptor(fontInfo, pdfCosDictionary, keyAsString, subtype, false, substitution);
			}
			else
			{
				if (keyAsString == ConfigStream.SplitClient(37511))
				{
					isNonSymbolic = true;
				}

				// Without a descriptor, the font is taken from the standard set by its BaseFont
				// name; isNonSymbolic is passed as noEncoding.
				LoadStandardFont(fontInfo, keyAsString, false, isNonSymbolic);
			}

			// A null FindClient means no usable font was produced; BuildEncoding dereferences
			// FindClient, so the check must come first.
			if (fontInfo.BuildSymbol.FindClient == null)
			{
				return null;
			}

			// BuildEncoding must run before LoadWidths, because the no-Widths path in LoadWidths
			// reads FindClient.CopyPartition, which BuildEncoding sets.
			BuildEncoding(fontInfo, fontDictionary);

			LoadWidths(fontInfo, fontDictionary);

			return fontInfo;
		}

		internal static EditorSite SplitClient(PdfCosDictionary fontDictionary, PdfFontSubstitution substitution)
		{
			// Only the first DescendantFonts entry is used; a missing or empty array, or a first
			// entry that is not a dictionary, yields null.
			PdfCosArray array = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;
			if (array == null || array.Length == 0)
			{
				return null;
			}

			PdfCosDictionary dict = array[0] as PdfCosDictionary;
			if (dict == null)
			{
				return null;
			}

			string sub = dict.GetKeyValueAsString(PdfNames.Subtype, "");

			// The descendant's Subtype must equal one of two fixed strings; any other value,
			// including an empty one, yields null.
			if (sub != ConfigStream.SplitClient(41918))
			{
				if (sub != ConfigStream.SplitClient(41945))
				{
					return null;
				}
			}

			PdfCosObject encodingObj = fontDictionary[PdfNames.Encoding];

			PdfCosStream cmapStream = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string type0BaseFont = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string cidFontBaseFont = dict.GetKeyValueAsString(PdfNames.BaseFont, "");

			// This writes the parent's BaseFont into the descendant dictionary itself, so the
			// caller's object graph is changed, and LoadCidFont later reads the name from there.
			if (type0BaseFont != cidFontBaseFont)
			{
				dict[PdfNames.BaseFont] = new PdfCosName(type0BaseFont);
			}

			return LoadCidFont(dict, encodingObj, cmapStream, substitution);
		}

		/// <summary>
		/// Fills fontInfo's metrics from the descriptor and sets BuildSymbol. Missing numeric keys
		/// default to 0. RebuildSelection ends up true only when an embedded stream was actually
		/// used.
		/// </summary>
		private static void LoadFontDescriptor(EditorSite fontInfo, PdfCosDictionary fontDescriptor, string baseFont, string subtype, bool isCidFont, PdfFontSubstitution substitution)
		{
			// The name handed to the loaders is BaseFont, or the descriptor's FontName when
			// BaseFont is empty; the substitution keys still use baseFont unchanged.
			string filter = baseFont;
			if (filter == "")
			{
				filter = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");
			}

			fontInfo.BatchBuildReference = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);
			fontInfo.EnableAction = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			fontInfo.EditVector = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			fontInfo.ShowBitmap = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			fontInfo.OpenView = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			fontInfo.ViewDrive = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			fontInfo.EditDevice = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream pdfCosStream2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			//embedded font exists
			PdfCosStream embeddedFontStream = fontFile != null ? fontFile : (pdfCosStream2 != null ? pdfCosStream2 : fontFile3);

			fontInfo.RebuildSelection = (embeddedFontStream != null);

			// Substitution is tried in a fixed order. First comes a single fixed key, which
			// applies to every font regardless of name. Next is baseFont plus a fixed suffix, then
			// the embedded stream, then baseFont alone, then a second fixed key. The first match
			// wins.
			if (substitution != null && (substitution.Mappings.ContainsKey(ConfigStream.SplitClient(41972))))
			{
				// The cache in UncheckTemplate is filled once per key with the first EditorSite
				// loaded for it. Later fonts with the same key skip loading and share that entry's
				// BuildSymbol.
				if (!substitution.UncheckTemplate.ContainsKey(ConfigStream.SplitClient(41972)))
				{
					bool flag = LoadEmbeddedFont(fontInfo, filter, subtype, substitution.Mappings[ConfigStream.SplitClient(41972)], false, isCidFont);
					substitution.UncheckTemplate[ConfigStream.SplitClient(41972)] = fontInfo;
				}
				fontInfo.BuildSymbol = substitution.UncheckTemplate[ConfigStream.SplitClient(41972)].BuildSymbol;
				// A substituted font counts as not embedded even if the PDF carried a font stream,
				// which changes how BuildEncoding and LoadCidFont choose their tables.
				fontInfo.RebuildSelection = false;
			}
			else if (substitution != null && (substitution.Mappings.ContainsKey(baseFont + ConfigStream.SplitClient(42025))))
			{
				if (!substitution.UncheckTemplate.ContainsKey(baseFont + ConfigStream.SplitClient(42025)))
				{
					bool flag = LoadEmbeddedFont(fontInfo, filter, subtype, substitution.Mappings[baseFont + ConfigStream.SplitClient(42025)], false, isCidFont);
					substitution.UncheckTemplate[baseFont + ConfigStream.SplitClient(42025)] = fontInfo;
				}
				fontInfo.BuildSymbol = substitution.UncheckTemplate[baseFont + ConfigStream.SplitClient(42025)].BuildSymbol;
				fontInfo.RebuildSelection = false;
			}
			else if (embeddedFontStream != null)
			{
				bool flag = LoadEmbeddedFont(fontInfo, filter, subtype, embeddedFontStream, isCidFont);
			}
			else if (substitution != null && substitution.Mappings.ContainsKey(baseFont))
			{
				if (!substitution.UncheckTemplate.ContainsKey(baseFont))
				{
					bool flag = LoadEmbeddedFont(fontInfo, filter, subtype, substitution.Mappings[baseFont], false, isCidFont);
					substitution.UncheckTemplate[baseFont] = fontInfo;
				}
				fontInfo.BuildSymbol = substitution.UncheckTemplate[baseFont].BuildSymbol;
				fontInfo.RebuildSelection = false;
			}
			else if (substitution != null && (substitution.Mappings.ContainsKey(ConfigStream.SplitClient(42062))))
			{
				if (!substitution.UncheckTemplate.ContainsKey(ConfigStream.SplitClient(42062)))
				{
					bool flag = LoadEmbeddedFont(fontInfo, filter, subtype, substitution.Mappings[ConfigStream.SplitClient(42062)], false, isCidFont);
					substitution.UncheckTemplate[ConfigStream.SplitClient(42062)] = fontInfo;
				}
				fontInfo.BuildSymbol = substitution.UncheckTemplate[ConfigStream.SplitClient(42062)].BuildSymbol;
				fontInfo.RebuildSelection = false;
			}
			else if (!isCidFont && LineTree.SplitAddin(filter) && subtype != ConfigStream.SplitClient(3206))
			{
				LoadStandardFont(fontInfo, baseFont, true, false);
			}
			else
			{
				LoadSystemFont(fontInfo, baseFont, subtype, true, isCidFont);
			}

			// Last resort for simple fonts is a fixed standard font name; CID fonts are left
			// without FindClient, so LoadCidFont returns null.
			if (fontInfo.BuildSymbol == null || fontInfo.BuildSymbol.FindClient == null)
			{
				if (!isCidFont)
				{
					LoadStandardFont(fontInfo, ConfigStream.SplitClient(42079), false, false);
				}
			}
		}

		private static void LoadStandardFont(EditorSite fontInfo, string fontName, bool fromDescriptor, bool noEncoding)
		{
			fontInfo.RebuildSelection = false;
			// The font is built with no data stream and an empty subtype, by name only.
			fontInfo.BuildSymbol = ViewSet.DetachQueue(null, "", fontName, 0, true, false, noEncoding); 
			if (fontInfo.BuildSymbol.FindClient != null)
			{
				// This overwrites any Flags value read from the descriptor, so the bit test in
				// BuildEncoding then uses the standard font's ExtractOutline.
				fontInfo.BatchBuildReference = fontInfo.BuildSymbol.FindClient.ExtractOutline; 
			}
		}

		private static void LoadSystemFont(EditorSite fontInfo, string fontName, string subtype, bool useSystemFont, bool isCidFont)
		{
			fontInfo.RebuildSelection = false;
			fontInfo.BuildSymbol = ViewSet.DetachQueue(null, subtype, fontName, 0, true, isCidFont, false); 
		}

		private static bool LoadEmbeddedFont(EditorSite fontInfo, string fontName, string subtype, PdfCosStream fontFile, bool isCidFont)
		{
			// The stream's own Subtype, when present, overrides the subtype from the font
			// dictionary.
			subtype = fontFile.GetKeyValueAsString(PdfNames.Subtype, subtype);
			Stream buffer = fontFile.DecodedStream;

			return LoadEmbeddedFont(fontInfo, fontName, subtype, buffer, true, isCidFont);
		}

		private static bool LoadEmbeddedFont(EditorSite fontInfo, string fontName, string subtype, Stream fontData, bool isEmbedded, bool isCidFont)
		{
			// The position is saved and restored so the same stream, for example a cached
			// substitution stream, can be read again from the same place by a later load.
			long num = fontData.Position;
			fontInfo.RebuildSelection = isEmbedded;
			fontInfo.BuildSymbol = ViewSet.DetachQueue(fontData, subtype, fontName, 0, true, isCidFont, false); 
			fontData.Position = num;
			return fontInfo.BuildSymbol != null;
		}

		private static void BuildEncoding(EditorSite fontInfo, PdfCosDictionary fontDictionary)
		{
			ControlEditor fontFile = fontInfo.BuildSymbol.FindClient;

			int num = 0;
			// Tests bit value 4 of BatchBuildReference; when it came from the descriptor this is
			// the PDF Symbolic flag. A set bit blocks the default base encoding and the platform 3
			// and 1 remappings below.
			bool flag = (fontInfo.BatchBuildReference & 4) == 4;
			OtfEncodingRecordTable otfEncodingRecordTable = null;

			// The first encoding record is the default choice when none of the preferred records
			// below is found.
			if (fontFile.RemoveAssembly != null && fontFile.RemoveAssembly.Length != 0)
			{
				otfEncodingRecordTable = fontFile.RemoveAssembly[0];
			}

			NetworkInvoker fontKind = fontFile.ResolveContext;

			if (fontFile.RemoveAssembly != null)
			{
				// The loop does not break, so the last matching record wins. For example, with
				// fontKind 0 and records (1,0) then (3,1), the (3,1) record ends up selected.
				for (num = 0; num < fontFile.RemoveAssembly.Length; num++)
				{
					OtfEncodingRecordTable otfEncodingRecordTable2 = fontFile.RemoveAssembly[num];

					if (fontKind == NetworkInvoker.activePath)
					{
						if (otfEncodingRecordTable2.PlatformID == 7)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
						else if (otfEncodingRecordTable2.PlatformID == 3 && otfEncodingRecordTable2.EncodingID == 1)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
					}
					else if ((int)fontKind == 0)
					{
						if (otfEncodingRecordTable2.PlatformID == 1 && otfEncodingRecordTable2.EncodingID == 0)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
						else if (otfEncodingRecordTable2.PlatformID == 3 && otfEncodingRecordTable2.EncodingID == 1)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
						else if (flag)
						{
							if (otfEncodingRecordTable2.PlatformID == 3 && otfEncodingRecordTable2.EncodingID == 0)
							{
								otfEncodingRecordTable = otfEncodingRecordTable2;
							}
						}
					}
				}
			}

			// SelectProject keeps its previous value when the font has no encoding records.
			if (otfEncodingRecordTable != null)
			{
				fontFile.SelectProject = otfEncodingRecordTable;
			}
			int key = 0;
			ushort[] array = new ushort[256];
			string[] array2 = new string[256];
			PdfCosName pdfCosName = fontDictionary[PdfNames.Encoding] as PdfCosName;
			if (pdfCosName != null)
			{
				array2 = TreeNodeSite.LoadDialog(pdfCosName.Value);
			}
			else
			{
				PdfCosDictionary pdfCosDictionary = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosName pdfCosName2 = pdfCosDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (pdfCosName2 != null)
					{
						array2 = TreeNodeSite.LoadDialog(pdfCosName2.Value);
					}
					else if (!fontInfo.RebuildSelection && !flag)
					{
						// When the Encoding dictionary has no BaseEncoding, a fixed default base
						// is used only for non-embedded, non-symbolic fonts; otherwise names start
						// empty and only Differences fill them.
						array2 = TreeNodeSite.LoadDialog(ConfigStream.SplitClient(37404));
					}
					PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Differences] as PdfCosArray;
					if (pdfCosArray != null)
					{
						// In Differences a number sets the current code and each following name
						// fills that code and advances it. For example, [65 /A /B 97 /a] gives 65
						// "A", 66 "B" and 97 "a". Codes outside 0 to 255 are ignored.
						for (num = 0; num < pdfCosArray.Length; num++)
						{
							PdfCosNumber pdfCosNumber = pdfCosArray[num] as PdfCosNumber;
							if (pdfCosNumber != null)
							{
								key = (int)pdfCosNumber.Value;
							}
							PdfCosName pdfCosName3 = pdfCosArray[num] as PdfCosName;
							if (pdfCosName3 != null && key >= 0 && key < array2.Length)
							{
								// Names of one character or less are skipped without advancing the
								// code; longer names lose their first character through
								// Substring(1).
								if (pdfCosName3.Value.Length <= 1)
								{
									continue;
								}
								array2[key++] = pdfCosName3.Value.Substring(1);
							}
						}
					}
				}
				else if (fontInfo.RebuildSelection && fontInfo.BuildSymbol.FindClient.ResolveContext == NetworkInvoker.activePath)
				{
					array2 = (fontInfo.BuildSymbol.FindClient as TemplateInfo).CopyPartition;
				}
				else if (!fontInfo.RebuildSelection && !flag)
				{
					array2 = TreeNodeSite.LoadDialog(ConfigStream.SplitClient(37404));
				}
				else if (fontInfo.BuildSymbol.FindClient.SelectReference == ConfigStream.SplitClient(42102))
				{
					array2 = TreeNodeSite.LoadDialog(ConfigStream.SplitClient(3271));
				}
				else if (fontInfo.BuildSymbol.FindClient.SelectReference == ConfigStream.SplitClient(42115))
				{
					array2 = TreeNodeSite.LoadDialog(ConfigStream.SplitClient(37511));
				}
			}
			fontFile.CopyPartition = array2;
			// Every code first gets LoadMenuItem of its own number; the branches below overwrite
			// entries that have a glyph name.
			for (num = 0; num < 256; num++)
			{
				array[num] = (ushort)fontFile.LoadMenuItem(num);
			}
			string keyAsString = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// The effective kind is taken from the dictionary's Subtype and the runtime class of
			// fontFile, and it can differ from the font's own ResolveContext used for record
			// selection above.
			if (keyAsString == ConfigStream.SplitClient(3176) || keyAsString == ConfigStream.SplitClient(3189))
			{
				fontKind = NetworkInvoker.activePath;
				if (fontFile is TreeNodeSettings)
				{
					fontKind = ((TreeNodeSettings)fontFile).RemoveStream;
				}

				if (fontFile is FormQueue)
				{
					fontKind = NetworkInvoker.sessionCount;
				}
			}
			else if (keyAsString == ConfigStream.SplitClient(3206))
			{
				if (fontFile is LineTree || fontFile is AspectOptions)
				{
					fontKind = NetworkInvoker.activePath;
				}
				else if (fontFile is TreeNodeSettings)
				{
					fontKind = ((TreeNodeSettings)fontFile).RemoveStream;
				}
				else
				{
					fontKind = NetworkInvoker.sessionCount;
				}
			}
			else if (keyAsString == ConfigStream.SplitClient(41918))
			{
				fontKind = NetworkInvoker.activePath;
			}
			else if (keyAsString == ConfigStream.SplitClient(41945))
			{
				fontKind = NetworkInvoker.sessionCount;
			}

			if (fontKind == NetworkInvoker.activePath)
			{
				for (num = 0; num < 256; num++)
				{
					// For this kind, every named code is looked up by glyph name; a code without a
					// name keeps its LoadMenuItem value.
					if (array2[num] != null)
					{
						array[num] = (ushort)fontFile.ChangeTreeNode(array2[num]);
					}
				}
			}
			else if ((int)fontKind == 0)
			{
				if (!flag && fontFile.SelectProject != null && fontFile.SelectProject.PlatformID == 3)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							// Maps the glyph name to a character code through the Adobe glyph list
							// and then looks that code up. An unknown name returns 0 and forces
							// the entry to 0 rather than keeping the default.
							int num2 = PdfAdobeGlyphList.LookupGlyphCode(array2[num]);
							if (num2 == 0)
							{
								array[num] = 0;
								continue;
							}
							array[num] = (ushort)fontFile.LoadMenuItem(num2);
						}
					}
				}
				else if (!flag && fontFile.SelectProject != null && fontFile.SelectProject.PlatformID == 1)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							int num3 = Array.IndexOf<string>(TreeNodeSite.filterInitialized, array2[num]);
							// Index 0 and a name that was not found both fall through to the
							// lookup by name.
							if (num3 > 0)
							{
								array[num] = (ushort)fontFile.LoadMenuItem(num3);
							}
							else
							{
								array[num] = (ushort)fontFile.ChangeTreeNode(array2[num]);
							}
						}
					}
				}
				else if (fontFile.SelectProject == null || fontFile.SelectProject.Encoding != PdfFontEncoding.WinAnsiEncoding)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							array[num] = (ushort)fontFile.ChangeTreeNode(array2[num]);
							// When a name lookup yields 0, the entry goes back to LoadMenuItem of
							// the raw code, so a found default is never replaced by 0 here.
							if (array[num] == 0)
							{
								array[num] = (ushort)fontFile.LoadMenuItem(num);
							}
						}
					}
				}
			}
			// Any code with a nonzero value but no name gets one, from CopyPartition when it has
			// an entry and otherwise from TreeNodeSite.optionsCollection, so later name-based
			// steps see a name for every mapped code.
			for (num = 0; num < 256; num++)
			{
				if (array[num] != 0 && array2[num] == null)
				{
					if (fontFile.CopyPartition != null && fontFile.CopyPartition[num] != null)
					{
						array2[num] = fontFile.CopyPartition[num];
					}
					else
					{
						array2[num] = TreeNodeSite.optionsCollection[num];
					}
				}
			}
			fontFile.CopyPartition = array2;
			fontInfo.EditGroup = array;
			fontInfo.ExtractDockingPane = ActionTable.BatchBuildReference(true, 1);
			if (pdfCosName != null)
			{
				fontInfo.ExtractDockingPane.BatchBuildAction = pdfCosName.Value;
			}
		}

		private static void LoadWidths(EditorSite fontInfo, PdfCosDictionary fontDictionary)
		{
			LoadWidths(fontInfo, fontDictionary, 1.0);
		}

		private static void LoadWidths(EditorSite fontInfo, PdfCosDictionary fontDictionary, double widthScale)
		{
			// Writes the descriptor's MissingWidth into slot 2 of CheckFunction, which must
			// already hold at least three entries. The else branch below replaces the whole array.
			fontInfo.CheckFunction[2] = (ushort)fontInfo.EditDevice;

			PdfCosArray pdfCosArray = fontDictionary[PdfNames.Widths] as PdfCosArray;
			if (pdfCosArray != null)
			{
				int num2 = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int num3 = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An out-of-range or reversed FirstChar/LastChar collapses to the single code 0,
				// giving one triple.
				if (num2 < 0 || num3 > 255 || num2 > num3)
				{
					num2 = (num3 = 0);
				}
				int num4 = 0;
				// Triples are (first code, last code, value), one per code. For example, FirstChar
				// 32, LastChar 34 and Widths [250 333 408] give [32,32,250, 33,33,333, 34,34,408].
				fontInfo.UpdateAction = new int[3 * (num3 - num2 + 1)];
				int num5 = num3 - num2 + 1;
				// A short Widths array fills only its own count of triples; the remaining slots
				// stay zero.
				if (num5 > pdfCosArray.Length)
				{
					num5 = pdfCosArray.Length;
				}
				for (int i = 0; i < num5; i++)
				{
					// Each value is scaled and truncated toward zero; for example, 333 with scale
					// 1.5 gives 499.
					num4 = (int)(pdfCosArray.GetElementAsNumber(i) * widthScale);
					fontInfo.UpdateAction[3 * i] = i + num2;
					fontInfo.UpdateAction[3 * i + 1] = i + num2;
					fontInfo.UpdateAction[3 * i + 2] = num4;
				}
			}
			else
			{
				fontInfo.CheckFunction = new int[]
				{
					0,
					65535,
					1000
				};
				string keyAsString = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (keyAsString == "")
				{
					keyAsString = ConfigStream.SplitClient(3142);
				}

				// Without Widths, the triples come from LineTree.ListProject by font name and the
				// name table BuildEncoding stored; an empty BaseFont uses a fixed default name.
				fontInfo.UpdateAction = LineTree.ListProject(keyAsString, fontInfo.BuildSymbol.FindClient.CopyPartition);
			}
		}

		private static EditorSite LoadCidFont(PdfCosDictionary cidFont, PdfCosObject encoding, PdfCosStream toUnicode, PdfFontSubstitution substitution)
		{
			EditorSite fontInfo = new EditorSite();

			PdfCosDictionary fontDescriptor = cidFont[PdfNames.FontDescriptor] as PdfCosDictionary;

			// A font without a descriptor is rejected before any encoding or substitution work is
			// done.
			if (fontDescriptor == null)
			{
				return null;
			}

			string cidSystemInfoKey = "";

			PdfCosDictionary cidssystemInfo = cidFont[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidssystemInfo != null)
			{
				string registry = cidssystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidssystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// The key is Registry, a fixed separator and Ordering; it stays "" without
				// CIDSystemInfo, which matches none of the choices below.
				cidSystemInfoKey = registry + ConfigStream.SplitClient(37401) + ordering;
			}

			PdfCosName encodingName = encoding as PdfCosName;

			if (encodingName != null)
			{
				if (encodingName.Value == ConfigStream.SplitClient(42140))
				{
					fontInfo.ExtractDockingPane = ActionTable.BatchBuildReference(true, 2);
				}
				else if (encodingName.Value == ConfigStream.SplitClient(42163))
				{
					fontInfo.ExtractDockingPane = ActionTable.BatchBuildReference(false, 2);
				}
				else
				{
					fontInfo.ExtractDockingPane = ActionTable.ViewDrive(encodingName.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				PdfCosName embeddedEncodingCMapName = (encoding as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
				if (embeddedEncodingCMapName != null)
				{
					if (embeddedEncodingCMapName.Value == ConfigStream.SplitClient(42186))
					{
						fontInfo.ExtractDockingPane = ActionTable.ViewDrive(ConfigStream.SplitClient(759));
					}
					else if (embeddedEncodingCMapName.Value == ConfigStream.SplitClient(42205))
					{
						fontInfo.ExtractDockingPane = ActionTable.BatchBuildReference(true, 2);
					}
				}

				// An embedded encoding stream whose CMapName is not one of the two recognised
				// values is parsed from the stream itself.
				if (fontInfo.ExtractDockingPane == null)
				{
					fontInfo.ExtractDockingPane = ActionTable.EnableAction(((PdfCosStream)encoding));
				}
			}

			string subtypeKey = cidFont.GetKeyValueAsString(PdfNames.Subtype, "");

			LoadFontDescriptor(fontInfo, fontDescriptor, cidFont.GetKeyValueAsString(PdfNames.BaseFont, ""), subtypeKey, true, substitution);

			// BuildSymbol can be null here after a failed embedded load, so it is checked before
			// FindClient is read.
			ControlEditor font = fontInfo.BuildSymbol != null ? fontInfo.BuildSymbol.FindClient : null;
			if (font == null)
			{
				return null;
			}

			NetworkInvoker fontKind = font.ResolveContext;
			PdfCosStream cidToGidMap = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cidToGidMap != null)
			{
				Stream cidToGidMapStream = cidToGidMap.DecodedStream;

				// Entries are big-endian 16-bit values capped at 65536. For example, bytes 00 03
				// 01 02 give [3, 258]. An odd trailing byte is ignored because Length/2 rounds
				// down.
				fontInfo.EditGroup = new ushort[Math.Min(cidToGidMapStream.Length / 2, 65536)];
				for (int i = 0; i < fontInfo.EditGroup.Length; i++)
				{
					fontInfo.EditGroup[i] = (ushort)((cidToGidMapStream.ReadByte() << 8) + cidToGidMapStream.ReadByte());
				}
			}
			else if (!fontInfo.RebuildSelection)
			{
				// The five CIDSystemInfo keys each select a fixed NavigateToolbar; any other key
				// leaves it unset.
				font.QuoteToolbox();
				if (cidSystemInfoKey == ConfigStream.SplitClient(42226))
				{
					fontInfo.NavigateToolbar = ActionTable.ViewDrive(ConfigStream.SplitClient(339));
				}
				else if (cidSystemInfoKey == ConfigStream.SplitClient(42247))
				{
					fontInfo.NavigateToolbar = ActionTable.ViewDrive(ConfigStream.SplitClient(372));
				}
				else if (cidSystemInfoKey == ConfigStream.SplitClient(42266))
				{
					fontInfo.NavigateToolbar = ActionTable.ViewDrive(ConfigStream.SplitClient(403));
				}
				else if (cidSystemInfoKey == ConfigStream.SplitClient(42291))
				{
					fontInfo.NavigateToolbar = ActionTable.ViewDrive(ConfigStream.SplitClient(440));
				}
				else if (cidSystemInfoKey == ConfigStream.SplitClient(42316))
				{
					fontInfo.NavigateToolbar = ActionTable.ViewDrive(ConfigStream.SplitClient(477));
				}
			}
			// An encoding that is neither a name nor a stream leaves ExtractDockingPane null, so
			// the font is rejected here after it has been loaded.
			if (fontInfo.ExtractDockingPane == null)
			{
				return null;
			}
			fontInfo.DisableTreeNode = fontInfo.ExtractDockingPane.FindClient;

			// For these kinds the CIDToGIDMap is read again with PdfNumberReader.ReadUShort and
			// replaces the table built above.
			if ((int)fontKind == 0 || fontKind == NetworkInvoker.filterInitialized)
			{
				PdfCosStream cidToGidMapFullSubset = cidFont[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (cidToGidMapFullSubset != null)
				{
					byte[] array = new byte[64];
					Stream smIo = cidToGidMapFullSubset.DecodedStream;
					fontInfo.EditGroup = new ushort[Math.Min(smIo.Length / 2, 65536)];
					for (int j = 0; j < fontInfo.EditGroup.Length; j++)
					{
						fontInfo.EditGroup[j] = PdfNumberReader.ReadUShort(smIo, array);
					}
				}
			}

			// DW defaults to 1000 and is cast to ushort, so the default triple covers codes 0 to
			// 65535 with that value.
			ushort xDw = (ushort)cidFont.GetKeyValueAsNumber(PdfNames.DW, 1000.0);

			fontInfo.CheckFunction = new int[]
			{
				0,
				65535,
				xDw
			};

			int xArrayStart;
			int xArrayEnd;
			int xOffset;
			int xWidth;
			int xElementLen;
			int xArrayLen;
			int i2;

			PdfCosArray wArray = cidFont[PdfNames.W] as PdfCosArray;
			if (wArray != null)
			{
				PdfCosArray wArrayElement = null;

				List<int> list = new List<int>();
				
				int num3 = 0;

				xArrayLen = wArray.Length;
				i2 = 0;
				// The W entry is read as either "start [v1 v2 ...]", giving one triple per
				// element, or "start end value", giving one triple. The list is kept sorted by
				// start code.
				while (i2 + 1 < xArrayLen)
				{
					xArrayStart = (ushort)wArray.GetElementAsNumber(i2);
					wArrayElement = wArray[i2 + 1] as PdfCosArray;

					num3 = list.Count;

					// Scans back three entries at a time to find the insertion point, so a range
					// given out of order still lands before any later start. For example, a start
					// of 2 after a start of 10 is inserted at the front.
					for (int j = list.Count - 3; j >= 0; j -= 3)
					{
						if (xArrayStart >= list[j])
						{
							break;
						}
						num3 = j;
					}

					if (wArrayElement != null)
					{
						for (xElementLen = wArrayElement.Length, xOffset = 0; xOffset < xElementLen; xOffset++)
						{
							xWidth = (int)wArrayElement.GetElementAsNumber(xOffset);
							list.Insert(num3++, (int)(ushort)(xArrayStart + xOffset));
							list.Insert(num3++, (int)(ushort)(xArrayStart + xOffset));
							list.Insert(num3++, xWidth);
						}
						i2 += 2;
					}
					else
					{
						// A range form with fewer than three items left ends parsing, and earlier
						// triples are kept.
						if (i2 + 2 >= xArrayLen)
						{
							break;
						}
						xArrayEnd = (int)wArray.GetElementAsNumber(i2 + 1);
						xWidth = (int)wArray.GetElementAsNumber(i2 + 2);
						list.Insert(num3++, xArrayStart);
						list.Insert(num3++, xArrayEnd);
						list.Insert(num3++, xWidth);
						i2 += 3;
					}
				}

				if (list.Count > 0)
				{
					// If the first start is not 0, a zero triple is prepended. For example, W [1
					// [500 600] 10 20 700] gives [0,0,0, 1,1,500, 2,2,600, 10,20,700].
					if (list[0] != 0)
					{
						list.InsertRange(0, new int[3]);
					}
				}
				fontInfo.UpdateAction = list.ToArray();
			}

			PdfCosArray w2Array = cidFont[PdfNames.W2] as PdfCosArray;
			if (w2Array != null)
			{
				PdfCosArray w2ArrayElement = null;

				List<int> list2 = new List<int>();
				
				int num7 = 0;
				int num8 = 0;
				int num9 = 0;
				int num10 = 0;
				int num11 = 0;
				int num12 = 0;
				int num13 = 0;
				int num14 = 0;
				xArrayLen = w2Array.Length;
				int i = 0;
				// W2 is read into five-value records (first, last, a, b, c), either as "start [a b
				// c ...]" with one record per group of three or as "start end a b c".
				while (i + 1 < xArrayLen)
				{
					num11 = (ushort)w2Array.GetElementAsNumber(i);
					w2ArrayElement = w2Array[i + 1] as PdfCosArray;
					num7 = list2.Count;
					for (int j = list2.Count - 5; j >= 0; j -= 5)
					{
						if (num11 >= list2[j])
						{
							break;
						}
						num7 = j;
					}
					if (w2ArrayElement != null)
					{
						// Integer division drops a trailing group of fewer than three numbers.
						num12 = w2ArrayElement.Length / 3;
						for (num13 = 0; num13 < num12; num13++)
						{
							num8 = (int)w2ArrayElement.GetElementAsNumber(3 * num13);
							num9 = (int)w2ArrayElement.GetElementAsNumber(3 * num13 + 1);
							num10 = (int)w2ArrayElement.GetElementAsNumber(3 * num13 + 2);
							list2.Insert(num7++, (int)(ushort)(num11 + num13));
							list2.Insert(num7++, (int)(ushort)(num11 + num13));
							list2.Insert(num7++, num8);
							list2.Insert(num7++, num9);
							list2.Insert(num7++, num10);
						}
						i += 2;
					}
					else
					{
						if (i + 4 >= xArrayLen)
						{
							break;
						}
						num8 = (int)w2Array.GetElementAsNumber(i + 1);
						num9 = (int)w2Array.GetElementAsNumber(i + 2);
						num10 = (int)w2Array.GetElementAsNumber(i + 3);
						num14 = (int)w2Array.GetElementAsNumber(i + 4);
						list2.Insert(num7++, num11);
						list2.Insert(num7++, num8);
						list2.Insert(num7++, num9);
						list2.Insert(num7++, num10);
						list2.Insert(num7++, num14);
						i += 5;
					}
				}
				// As with W, a zero record is prepended when the first start is not 0.
				if (list2.Count > 0 && list2[0] != 0)
				{
					list2.InsertRange(0, new int[5]);
				}
				fontInfo.OrderToolbox = list2.ToArray();
			}

			return fontInfo;
		}

		internal static EditorSite OpenAddin(PdfCosDictionary fontDictionary)
		{
			string keyAsString = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");

			EditorSite fontInfo = new EditorSite();

			// The font is created from a fixed subtype with no data and no name, and FindClient is
			// then treated as a ConfigInfo.
			fontInfo.BuildSymbol = ViewSet.DetachQueue(null, ConfigStream.SplitClient(3225), "", 0, false, false, false); 

			ConfigInfo pdfCosFontType3 = fontInfo.BuildSymbol.FindClient as ConfigInfo;

			PdfCosArray fontMatrixArray = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrixArray != null)
			{
				// A FontMatrix of any length other than six is ignored, and UncheckAspect keeps
				// whatever value it already had.
				if (fontMatrixArray.Length == 6)
				{
					double[] fontMatrix = PageHelper.SplitClient(fontMatrixArray);
					pdfCosFontType3.UncheckAspect = new PdfMatrix(fontMatrix[0], fontMatrix[1], fontMatrix[2], fontMatrix[3], fontMatrix[4], fontMatrix[5]);
				}
			}

			PdfCosArray fontBBoxArray = fontDictionary[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBoxArray != null && fontBBoxArray.Length == 4)
			{
				pdfCosFontType3.OrderIcon = PageHelper.SplitClient(fontBBoxArray);
			}

			// This needs OrderIcon to hold four values and UncheckAspect to be set, either from
			// the arrays above or from earlier values.
			pdfCosFontType3.OrderIcon = pdfCosFontType3.UncheckAspect.TransformRectangle(pdfCosFontType3.OrderIcon[0], pdfCosFontType3.OrderIcon[1], pdfCosFontType3.OrderIcon[2], pdfCosFontType3.OrderIcon[3]);

			BuildEncoding(fontInfo, fontDictionary);
			// Values are scaled by M11 times 1000. For example, M11 0.002 gives scale 2, so a
			// width of 500 becomes 1000, while M11 0.001 leaves it at 500.
			LoadWidths(fontInfo, fontDictionary, pdfCosFontType3.UncheckAspect.M11 * 1000.0);

			PdfCosDictionary charProcsDictionary = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;
			if (charProcsDictionary != null)
			{
				// CharProcs are handed over only after encoding and widths are set up.
				pdfCosFontType3.InsertAssistant(charProcsDictionary);
			}

			return fontInfo;
		}


	}
}
