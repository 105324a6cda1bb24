/*
 * Builds FunctionService glyph-mapping records from PDF font dictionaries. DisableClient handles
 * single-byte fonts: SplitDirectory or FreeConfig resolves a font program into ChangeDrive, then
 * GenerateResource builds the 256-entry code-to-glyph table and TogglePane fills the width
 * triples. OpenDisk handles fonts with a DescendantFonts array; OpenTextFile then adds the
 * encoding resource, a CID-to-glyph table and the W/W2 metric arrays. HidePackage builds a record
 * from FontMatrix, FontBBox and CharProcs. GenerateResource and TogglePane read
 * ChangeDrive.OpenTextFile, so a font program must be resolved before either runs, and
 * GenerateResource must run before TogglePane.
 */
using System;
using System.Collections.Generic;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Xamarin.Android
{
	/// <summary>
	/// Stateless static helpers; the only state shared between fonts is the
	/// PdfFontSubstitution.SplitDirectory cache that SplitDirectory fills.
	/// </summary>
	internal class GroupManager
	{
		/// <summary>
		/// Returns null when no font program table could be resolved; otherwise the record has its
		/// code-to-glyph table and widths filled.
		/// </summary>
		internal static FunctionService DisableClient(PdfCosDictionary firstWindow, PdfFontSubstitution currentSession)
		{
			string valuesMap = firstWindow.GetKeyValueAsString(PdfNames.BaseFont, "");
			string valuesToken = firstWindow.GetKeyValueAsString(PdfNames.Subtype, "");
			// True unless Encoding is a dictionary. Only the branch without a font descriptor uses
			// it; the descriptor branch passes false.
			bool queryInitialized = firstWindow[PdfNames.Encoding] as PdfCosDictionary == null;
			FunctionService track = new FunctionService();
			PdfCosDictionary propStoreHeader = firstWindow[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (propStoreHeader != null)
			{
				GroupManager.SplitDirectory(track, propStoreHeader, valuesMap, valuesToken, false, currentSession);
			}
			else
			{
				// A BaseFont equal to the string from TextFileSerializer.OpenDisk(37511) is
				// treated as if it had no Encoding dictionary.
				if (valuesMap == TextFileSerializer.OpenDisk(37511))
					queryInitialized = true;
				GroupManager.FreeConfig(track, valuesMap, false, queryInitialized);
			}
			if (track.ChangeDrive.OpenTextFile == null)
				return null;
			// Must precede TogglePane: the no-Widths path there reads the glyph names that
			// GenerateResource stores on the same table.
			GroupManager.GenerateResource(track, firstWindow);
			GroupManager.TogglePane(track, firstWindow);
			return track;
		}

		/// <summary>
		/// Only the first DescendantFonts entry is used, and it must be a dictionary whose Subtype
		/// matches one of two accepted strings; anything else yields null.
		/// </summary>
		internal static FunctionService OpenDisk(PdfCosDictionary firstWindow, PdfFontSubstitution currentSession)
		{
			PdfCosArray pdfCosArray = firstWindow[PdfNames.DescendantFonts] as PdfCosArray;
			if (pdfCosArray == null || pdfCosArray.Length == 0)
				return null;
			PdfCosDictionary valuesMap = pdfCosArray[0] as PdfCosDictionary;
			if (valuesMap == null)
				return null;
			string valuesToken = valuesMap.GetKeyValueAsString(PdfNames.Subtype, "");
			if (valuesToken != TextFileSerializer.OpenDisk(41918) && valuesToken != TextFileSerializer.OpenDisk(41945))
				return null;
			// Encoding and ToUnicode come from the parent dictionary, not the descendant.
			PdfCosObject encodingObject = firstWindow[PdfNames.Encoding];
			PdfCosStream toUnicode = firstWindow[PdfNames.ToUnicode] as PdfCosStream;
			string str1 = firstWindow.GetKeyValueAsString(PdfNames.BaseFont, "");
			string str2 = valuesMap.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the parent's BaseFont into the descendant dictionary in place, so the lookup
			// in OpenTextFile uses the parent's name.
			if (str1 != str2)
				valuesMap[PdfNames.BaseFont] = new PdfCosName(str1);
			FunctionService track = GroupManager.OpenTextFile(valuesMap, encodingObject, toUnicode, currentSession);
			return track;
		}

		/// <summary>
		/// Chooses the font source in a fixed order. First a substitution keyed by OpenDisk(41972),
		/// then one keyed by name plus OpenDisk(42025), then the embedded stream, then a
		/// substitution keyed by the exact name, then one keyed by OpenDisk(42062). After those
		/// come a FreeConfig lookup by name and, failing all, QuoteDockingPane. Substitution
		/// results are cached in propStoreHeader.SplitDirectory per key, so the first font parses
		/// the mapped stream and later fonts share its ChangeDrive.
		/// </summary>
		private static void SplitDirectory(FunctionService firstWindow, PdfCosDictionary currentSession, string valuesMap, string valuesToken, bool queryInitialized, PdfFontSubstitution propStoreHeader)
		{
			string propName = valuesMap;
			// Only propName falls back to the descriptor's FontName; the substitution keys below
			// still use valuesMap, which may be empty.
			if (propName == "")
				propName = currentSession.GetKeyValueAsString(PdfNames.FontName, "");
			// Descriptor metrics default to 0 when absent. Flags is kept as an int, and
			// GenerateResource tests its value 4 bit, the PDF Symbolic flag.
			firstWindow.ExtractBuilder = (int)currentSession.GetKeyValueAsNumber(PdfNames.Flags, 0);
			firstWindow.ResolveTreeNode = currentSession.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			firstWindow.BatchBuildTemplate = currentSession.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			firstWindow.OrderEditor = currentSession.GetKeyValueAsNumber(PdfNames.Descent, 0);
			firstWindow.InsertClient = currentSession.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			firstWindow.QuoteStore = currentSession.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			firstWindow.AddCommand = currentSession.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
			PdfCosStream propValue1 = currentSession[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream propValue2 = currentSession[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream propValue3 = currentSession[PdfNames.FontFile3] as PdfCosStream;
			// FontFile is preferred over FontFile2, and FontFile2 over FontFile3.
			PdfCosStream propStream = propValue1 != null ? propValue1 : (propValue2 != null ? propValue2 : propValue3);
			firstWindow.DeleteSymbol = propStream != null;
			if (propStoreHeader != null && propStoreHeader.Mappings.ContainsKey(TextFileSerializer.OpenDisk(41972)))
			{
				if (!propStoreHeader.SplitDirectory.ContainsKey(TextFileSerializer.OpenDisk(41972)))
				{
					bool flag = GroupManager.OpenPath(firstWindow, propName, valuesToken, propStoreHeader.Mappings[TextFileSerializer.OpenDisk(41972)], false, queryInitialized);
					// The whole record of the first font is cached, not only its program, so every
					// later font with this key copies ChangeDrive from it.
					propStoreHeader.SplitDirectory[TextFileSerializer.OpenDisk(41972)] = firstWindow;
				}
				firstWindow.ChangeDrive = propStoreHeader.SplitDirectory[TextFileSerializer.OpenDisk(41972)].ChangeDrive;
				// A program taken from a substitution is never marked as the font's own, even when
				// the cached record was parsed from a stream.
				firstWindow.DeleteSymbol = false;
			}
			else if (propStoreHeader != null && propStoreHeader.Mappings.ContainsKey(valuesMap + TextFileSerializer.OpenDisk(42025)))
			{
				if (!propStoreHeader.SplitDirectory.ContainsKey(valuesMap + TextFileSerializer.OpenDisk(42025)))
				{
					bool flag = GroupManager.OpenPath(firstWindow, propName, valuesToken, propStoreHeader.Mappings[valuesMap + TextFileSerializer.OpenDisk(42025)], false, queryInitialized);
					propStoreHeader.SplitDirectory[valuesMap + TextFileSerializer.OpenDisk(42025)] = firstWindow;
				}
				firstWindow.ChangeDrive = propStoreHeader.SplitDirectory[valuesMap + TextFileSerializer.OpenDisk(42025)].ChangeDrive;
				firstWindow.DeleteSymbol = false;
			}
			else if (propStream != null)
			{
				// Embedded path: OpenPath leaves DeleteSymbol true, which later decides how
				// GenerateResource picks base glyph names.
				bool path = GroupManager.OpenPath(firstWindow, propName, valuesToken, propStream, queryInitialized);
			}
			else if (propStoreHeader != null && propStoreHeader.Mappings.ContainsKey(valuesMap))
			{
				if (!propStoreHeader.SplitDirectory.ContainsKey(valuesMap))
				{
					bool flag = GroupManager.OpenPath(firstWindow, propName, valuesToken, propStoreHeader.Mappings[valuesMap], false, queryInitialized);
					propStoreHeader.SplitDirectory[valuesMap] = firstWindow;
				}
				firstWindow.ChangeDrive = propStoreHeader.SplitDirectory[valuesMap].ChangeDrive;
				firstWindow.DeleteSymbol = false;
			}
			else if (propStoreHeader != null && propStoreHeader.Mappings.ContainsKey(TextFileSerializer.OpenDisk(42062)))
			{
				if (!propStoreHeader.SplitDirectory.ContainsKey(TextFileSerializer.OpenDisk(42062)))
				{
					bool flag = GroupManager.OpenPath(firstWindow, propName, valuesToken, propStoreHeader.Mappings[TextFileSerializer.OpenDisk(42062)], false, queryInitialized);
					propStoreHeader.SplitDirectory[TextFileSerializer.OpenDisk(42062)] = firstWindow;
				}
				firstWindow.ChangeDrive = propStoreHeader.SplitDirectory[TextFileSerializer.OpenDisk(42062)].ChangeDrive;
				firstWindow.DeleteSymbol = false;
			}
			else if (!queryInitialized && MenuItemLayout.InsertEmulator(propName) && valuesToken != TextFileSerializer.OpenDisk(3450))
			{
				GroupManager.FreeConfig(firstWindow, valuesMap, true, false);
			}
			else
			{
				GroupManager.QuoteDockingPane(firstWindow, valuesMap, valuesToken, true, queryInitialized);
			}
			// Last resort for single-byte fonts: load by the fixed name OpenDisk(42079).
			// OpenTextFile skips this and instead returns null itself.
			if (firstWindow.ChangeDrive == null || firstWindow.ChangeDrive.OpenTextFile == null)
			{
				if (!queryInitialized)
					GroupManager.FreeConfig(firstWindow, TextFileSerializer.OpenDisk(42079), false, false);
			}
		}

		/// <summary>
		/// Loads a program by name alone, with no stream. On success the program's DisconnectGroup
		/// replaces the descriptor Flags, so the symbolic test in GenerateResource follows the
		/// loaded program.
		/// </summary>
		private static void FreeConfig(FunctionService firstWindow, string currentSession, bool valuesMap, bool valuesToken)
		{
			firstWindow.DeleteSymbol = false;
			firstWindow.ChangeDrive = ConditionFactory.ResolveDirectory(null, "", currentSession, 0, true, false, valuesToken);
			if (firstWindow.ChangeDrive.OpenTextFile == null)
				return;
			firstWindow.ExtractBuilder = firstWindow.ChangeDrive.OpenTextFile.DisconnectGroup;
		}

		/// <summary>
		/// Loads by subtype and name without a stream; ExtractBuilder keeps the descriptor Flags.
		/// </summary>
		private static void QuoteDockingPane(FunctionService firstWindow, string currentSession, string valuesMap, bool valuesToken, bool queryInitialized)
		{
			firstWindow.DeleteSymbol = false;
			firstWindow.ChangeDrive = ConditionFactory.ResolveDirectory(null, valuesMap, currentSession, 0, true, queryInitialized, false);
		}

		/// <summary>
		/// The stream's own Subtype, when present, overrides the font's subtype. The decoded data
		/// is passed with the embedded flag set.
		/// </summary>
		private static bool OpenPath(FunctionService firstWindow, string currentSession, string valuesMap, PdfCosStream valuesToken, bool queryInitialized)
		{
			valuesMap = ((PdfCosDictionary)valuesToken).GetKeyValueAsString(PdfNames.Subtype, valuesMap);
			System.IO.Stream baseStream = valuesToken.DecodedStream;
			return GroupManager.OpenPath(firstWindow, currentSession, valuesMap, baseStream, true, queryInitialized);
		}

		private static bool OpenPath(FunctionService firstWindow, string currentSession, string valuesMap, System.IO.Stream valuesToken, bool queryInitialized, bool propStoreHeader)
		{
			// Saving and restoring Position keeps the stream at the same offset after parsing.
			// Substitution streams can be reused from PdfFontSubstitution.Mappings.
			long position = valuesToken.Position;
			firstWindow.DeleteSymbol = queryInitialized;
			firstWindow.ChangeDrive = ConditionFactory.ResolveDirectory(valuesToken, valuesMap, currentSession, 0, true, propStoreHeader, false);
			valuesToken.Position = position;
			return firstWindow.ChangeDrive != null;
		}

		/// <summary>
		/// Picks the cmap subtable, builds the 256 glyph names from Encoding and Differences, maps
		/// each code to a glyph index, and stores both arrays on the record and its table.
		/// </summary>
		private static void GenerateResource(FunctionService firstWindow, PdfCosDictionary currentSession)
		{
			TeltanexTable pictureTable = firstWindow.ChangeDrive.OpenTextFile;
			int index = 0;
			bool propValue = (firstWindow.ExtractBuilder & 4) == 4;
			OtfEncodingRecordTable encodingRecordTable = null;
			// Defaults to the first encoding record; the loop below may replace it.
			if (pictureTable.CloseTemplate != null && pictureTable.CloseTemplate.Length > 0)
				encodingRecordTable = pictureTable.CloseTemplate[0];
			DialogEventArgs fontEncoding1 = pictureTable.ReduceBitmap;
			if (pictureTable.CloseTemplate != null)
			{
				for (index = 0; index < pictureTable.CloseTemplate.Length; ++index)
				{
					OtfEncodingRecordTable encodingRecordTable1 = pictureTable.CloseTemplate[index];
					// No break inside the loop, so the last matching record wins. With
					// ReduceBitmap equal to currentSession, platform 7 or Windows Unicode (3,1) is
					// accepted.
					if (fontEncoding1 == DialogEventArgs.currentSession)
					{
						if (encodingRecordTable1.PlatformID == 7)
							encodingRecordTable = encodingRecordTable1;
						else if (encodingRecordTable1.PlatformID == 3 && encodingRecordTable1.EncodingID == 1)
							encodingRecordTable = encodingRecordTable1;
					}
					else if (fontEncoding1 == default(DialogEventArgs))
					{
						if (encodingRecordTable1.PlatformID == 1 && encodingRecordTable1.EncodingID == 0)
						{
							encodingRecordTable = encodingRecordTable1;
						}
						else
						{
							if (encodingRecordTable1.PlatformID == 3 && encodingRecordTable1.EncodingID == 1)
							{
								encodingRecordTable = encodingRecordTable1;
								continue;
							}
							if (propValue && encodingRecordTable1.PlatformID == 3 && encodingRecordTable1.EncodingID == 0)
								encodingRecordTable = encodingRecordTable1;
						}
					}
				}
			}
			// FreeSymbol keeps its previous value when the table has no encoding records.
			if (encodingRecordTable != null)
				pictureTable.FreeSymbol = encodingRecordTable;
			int propName = 0;
			// One slot per single-byte character code 0..255; a null name means the code has no
			// explicit name.
			ushort[] indexes = new ushort[256];
			string[] names = new string[256];
			PdfCosName propValue1 = currentSession[PdfNames.Encoding] as PdfCosName;
			if (propValue1 != null)
			{
				names = BitmapHelper.TogglePane(propValue1.Value);
			}
			else
			{
				PdfCosDictionary propValue2 = currentSession[PdfNames.Encoding] as PdfCosDictionary;
				if (propValue2 != null)
				{
					// Without BaseEncoding, a font that is neither embedded nor symbolic gets the
					// base table named by OpenDisk(37404); otherwise names stay empty.
					PdfCosName propValue3 = propValue2[PdfNames.BaseEncoding] as PdfCosName;
					if (propValue3 != null)
						names = BitmapHelper.TogglePane(propValue3.Value);
					else if (!firstWindow.DeleteSymbol && !propValue)
						names = BitmapHelper.TogglePane(TextFileSerializer.OpenDisk(37404));
					// A number sets the current code; each following name fills that code and
					// advances it. [32 /space /exclam] sets codes 32 and 33. Names outside 0..255
					// or with one character or less are skipped and do not advance the code.
					PdfCosArray propValue4 = propValue2[PdfNames.Differences] as PdfCosArray;
					if (propValue4 != null)
					{
						for (index = 0; index < propValue4.Length; ++index)
						{
							PdfCosNumber propValue5 = propValue4[index] as PdfCosNumber;
							if (propValue5 != null)
								propName = (int)propValue5.Value;
							PdfCosName propValue6 = propValue4[index] as PdfCosName;
							if (propValue6 != null && propName >= 0 && propName < names.Length && propValue6.Value.Length > 1)
								names[propName++] = propValue6.Value.Substring(1);
						}
					}
				}
				else
				{
					// No Encoding entry at all. An embedded program in currentSession mode
					// supplies its own names; other fonts get a base table chosen by embedding,
					// the symbolic flag or the program's AllocateOutline.
					if (firstWindow.DeleteSymbol && firstWindow.ChangeDrive.OpenTextFile.ReduceBitmap == DialogEventArgs.currentSession)
						names = (firstWindow.ChangeDrive.OpenTextFile as TextFile).DisconnectStream;
					else if (!firstWindow.DeleteSymbol && !propValue)
						names = BitmapHelper.TogglePane(TextFileSerializer.OpenDisk(37404));
					else if (firstWindow.ChangeDrive.OpenTextFile.AllocateOutline == TextFileSerializer.OpenDisk(42102))
						names = BitmapHelper.TogglePane(TextFileSerializer.OpenDisk(3515));
					else if (firstWindow.ChangeDrive.OpenTextFile.AllocateOutline == TextFileSerializer.OpenDisk(42115))
						names = BitmapHelper.TogglePane(TextFileSerializer.OpenDisk(37511));
				}
			}
			pictureTable.DisconnectStream = names;
			// Default mapping for every code; the passes below override it only for codes that
			// have a name.
			for (index = 0; index < 256; ++index)
				indexes[index] = (ushort)pictureTable.UncheckSelection(index);
			// The mapping mode starts as the table's own ReduceBitmap. The dictionary Subtype and
			// the table's runtime type can then override it.
			string valuesMap = currentSession.GetKeyValueAsString(PdfNames.Subtype, "");
			DialogEventArgs fontEncoding2 = fontEncoding1;
			if (valuesMap == TextFileSerializer.OpenDisk(3420) || valuesMap == TextFileSerializer.OpenDisk(3433))
			{
				fontEncoding2 = DialogEventArgs.currentSession;
				if (pictureTable is ToolbarContext)
					fontEncoding2 = (pictureTable as ToolbarContext).BuildNetwork;
				if (pictureTable is StoreManager)
					fontEncoding2 = DialogEventArgs.firstWindow;
			}
			else if (valuesMap == TextFileSerializer.OpenDisk(3450))
			{
				if (pictureTable is MenuItemLayout || pictureTable is BuilderLoader)
					fontEncoding2 = DialogEventArgs.currentSession;
				else if (pictureTable is ToolbarContext)
					fontEncoding2 = (pictureTable as ToolbarContext).BuildNetwork;
				else
					fontEncoding2 = DialogEventArgs.firstWindow;
			}
			else if (valuesMap == TextFileSerializer.OpenDisk(41918))
			{
				fontEncoding2 = DialogEventArgs.currentSession;
			}
			else if (valuesMap == TextFileSerializer.OpenDisk(41945))
			{
				fontEncoding2 = DialogEventArgs.firstWindow;
			}
			// Name-based mode: every named code is looked up by glyph name through HideNetwork.
			if (fontEncoding2 == DialogEventArgs.currentSession)
			{
				for (index = 0; index < 256; ++index)
				{
					if (names[index] != null)
						indexes[index] = (ushort)pictureTable.HideNetwork(names[index]);
				}
			}
			else if (fontEncoding2 == default(DialogEventArgs))
			{
				if (!propValue && pictureTable.FreeSymbol != null && pictureTable.FreeSymbol.PlatformID == 3)
				{
					for (index = 0; index < 256; ++index)
					{
						if (names[index] != null)
						{
							int num = PdfAdobeGlyphList.LookupGlyphCode(names[index]);
							indexes[index] = num != 0 ? (ushort)pictureTable.UncheckSelection(num) : (ushort)0;
						}
					}
				}
				else if (!propValue && pictureTable.FreeSymbol != null && pictureTable.FreeSymbol.PlatformID == 1)
				{
					for (index = 0; index < 256; ++index)
					{
						if (names[index] != null)
						{
							propName = Array.IndexOf<string>(BitmapHelper.valuesMap, names[index]);
							indexes[index] = propName > 0 ? (ushort)pictureTable.UncheckSelection(propName) : (ushort)pictureTable.HideNetwork(names[index]);
						}
					}
				}
				else if (pictureTable.FreeSymbol == null || pictureTable.FreeSymbol.Encoding != PdfFontEncoding.Unicode)
				{
					for (index = 0; index < 256; ++index)
					{
						if (names[index] != null)
						{
							// A name that resolves to glyph 0 falls back to treating the code as a
							// cmap code. For example, code 65 with an unknown name uses
							// UncheckSelection(65).
							indexes[index] = (ushort)pictureTable.HideNetwork(names[index]);
							if (indexes[index] == 0)
								indexes[index] = (ushort)pictureTable.UncheckSelection(index);
						}
					}
				}
			}
			// Codes that map to a glyph but have no name get one from the table's stored names or
			// from BitmapHelper.queryInitialized, so each used code has a name.
			for (index = 0; index < 256; ++index)
			{
				if (indexes[index] != 0 && names[index] == null)
				{
					if (pictureTable.DisconnectStream != null && pictureTable.DisconnectStream[index] != null)
						names[index] = pictureTable.DisconnectStream[index];
					else
						names[index] = BitmapHelper.queryInitialized[index];
				}
			}
			pictureTable.DisconnectStream = names;
			firstWindow.ReplaceResource = indexes;
			// The single-byte encoding resource; a named Encoding is recorded on it.
			firstWindow.SplitResource = ResourceHelper.ExtractBuilder(true, 1);
			if (propValue1 != null)
				firstWindow.SplitResource.GenerateResource = propValue1.Value;
		}

		private static void TogglePane(FunctionService firstWindow, PdfCosDictionary currentSession)
		{
			// Widths are taken unscaled.
			GroupManager.TogglePane(firstWindow, currentSession, 1.0);
		}

		/// <summary>
		/// Builds RebuildDatabase as [first, last, width] triples, with each Widths entry
		/// multiplied by valuesMap.
		/// </summary>
		private static void TogglePane(FunctionService firstWindow, PdfCosDictionary currentSession, double valuesMap)
		{
			// MissingWidth becomes the default width, the third element of LoadAssembly.
			firstWindow.LoadAssembly[2] = (ushort)firstWindow.AddCommand;
			PdfCosArray propValue = currentSession[PdfNames.Widths] as PdfCosArray;
			if (propValue != null)
			{
				int propName1 = (int)currentSession.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int propName2 = (int)currentSession.GetKeyValueAsNumber(PdfNames.LastChar, 0);
				// An invalid range collapses to code 0 alone, giving one triple.
				if (propName1 < 0 || propName2 > 255 || propName1 > propName2)
					propName1 = propName2 = 0;
				int num = 0;
				firstWindow.RebuildDatabase = new int[3 * (propName2 - propName1 + 1)];
				// A Widths array shorter than the range leaves the trailing triples as zeros;
				// extra entries are ignored.
				int index1 = propName2 - propName1 + 1;
				if (index1 > propValue.Length)
					index1 = propValue.Length;
				for (int index2 = 0; index2 < index1; ++index2)
				{
					// FirstChar 32 with Widths [250 333] gives [32,32,250, 33,33,333]. Scaling by
					// 1000 × FontMatrix M11 = 0.001 keeps 250 as 250.
					num = (int)(propValue.GetElementAsNumber(index2) * valuesMap);
					firstWindow.RebuildDatabase[3 * index2] = index2 + propName1;
					firstWindow.RebuildDatabase[3 * index2 + 1] = index2 + propName1;
					firstWindow.RebuildDatabase[3 * index2 + 2] = num;
				}
			}
			else
			{
				// Without Widths, the default is width 1000 over codes 0..65535. Per-code widths
				// come from MenuItemLayout.UnregisterBitmap using the font name and the glyph
				// names set by GenerateResource.
				firstWindow.LoadAssembly = new int[] { 0, 65535, 1000 };
				string propName = currentSession.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (propName == "")
					propName = TextFileSerializer.OpenDisk(3386);
				firstWindow.RebuildDatabase = MenuItemLayout.UnregisterBitmap(propName, firstWindow.ChangeDrive.OpenTextFile.DisconnectStream);
			}
		}

		/// <summary>
		/// Builds the record for a descendant font: the encoding resource from Encoding, the font
		/// program through SplitDirectory, the CID-to-glyph table, and the W/W2 metrics. Returns
		/// null without FontDescriptor or without a loaded table.
		/// </summary>
		private static FunctionService OpenTextFile(PdfCosDictionary firstWindow, PdfCosObject currentSession, PdfCosStream valuesMap, PdfFontSubstitution valuesToken)
		{
			FunctionService track = new FunctionService();
			PdfCosDictionary propStoreHeader = firstWindow[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (propStoreHeader == null)
				return null;
			string str = "";
			PdfCosDictionary propValue1 = firstWindow[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (propValue1 != null)
			{
				string keyValueAsString1 = propValue1.GetKeyValueAsString(PdfNames.Registry, "");
				string keyValueAsString2 = propValue1.GetKeyValueAsString(PdfNames.Ordering, "");
				// Joins Registry and Ordering with the OpenDisk(37401) separator; used below to
				// choose AttachStream.
				str = keyValueAsString1 + TextFileSerializer.OpenDisk(37401) + keyValueAsString2;
			}
			PdfCosName pdfCosName = currentSession as PdfCosName;
			if (pdfCosName != null)
			{
				// Two fixed names map to ExtractBuilder with true or false; any other name is
				// loaded through QuoteStore.
				if (pdfCosName.Value == TextFileSerializer.OpenDisk(42140))
					track.SplitResource = ResourceHelper.ExtractBuilder(true, 2);
				else if (pdfCosName.Value == TextFileSerializer.OpenDisk(42163))
					track.SplitResource = ResourceHelper.ExtractBuilder(false, 2);
				else
					track.SplitResource = ResourceHelper.QuoteStore(pdfCosName.Value);
			}
			else if (currentSession is PdfCosStream)
			{
				PdfCosName cmapName = ((PdfCosDictionary)(currentSession as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (cmapName != null)
				{
					if (cmapName.Value == TextFileSerializer.OpenDisk(42186))
						track.SplitResource = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(954));
					else if (cmapName.Value == TextFileSerializer.OpenDisk(42205))
						track.SplitResource = ResourceHelper.ExtractBuilder(true, 2);
				}
				// A stream whose CMapName matches neither fixed name is parsed itself.
				if (track.SplitResource == null)
					track.SplitResource = ResourceHelper.ResolveTreeNode(currentSession as PdfCosStream);
			}
			string keyValueAsString = firstWindow.GetKeyValueAsString(PdfNames.Subtype, "");
			// The true flag skips the name-only fallbacks in SplitDirectory, so a font with no
			// program returns null below.
			GroupManager.SplitDirectory(track, propStoreHeader, firstWindow.GetKeyValueAsString(PdfNames.BaseFont, ""), keyValueAsString, true, valuesToken);
			TeltanexTable pictureTable = track.ChangeDrive.OpenTextFile;
			if (pictureTable == null)
				return null;
			DialogEventArgs fontEncoding = pictureTable.ReduceBitmap;
			PdfCosStream propValue2 = firstWindow[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (propValue2 != null)
			{
				PdfStream baseStream = propValue2.DecodedStream;
				// Big-endian 16-bit entries, at most 65536; an odd trailing byte is ignored. Bytes
				// 00 05 01 02 give [5, 258].
				track.ReplaceResource = new ushort[Math.Min(((System.IO.Stream)baseStream).Length / 2L, 65536L)];
				for (int index = 0; index < track.ReplaceResource.Length; ++index)
					track.ReplaceResource[index] = (ushort)((((System.IO.Stream)baseStream).ReadByte() << 8) + ((System.IO.Stream)baseStream).ReadByte());
			}
			else if (!track.DeleteSymbol)
			{
				pictureTable.ListWindow();
				if (str == TextFileSerializer.OpenDisk(42226))
					track.AttachStream = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(339));
				else if (str == TextFileSerializer.OpenDisk(42247))
					track.AttachStream = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(372));
				else if (str == TextFileSerializer.OpenDisk(42266))
					track.AttachStream = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(465));
				else if (str == TextFileSerializer.OpenDisk(42291))
					track.AttachStream = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(502));
				else if (str == TextFileSerializer.OpenDisk(42316))
					track.AttachStream = ResourceHelper.QuoteStore(TextFileSerializer.OpenDisk(539));
			}
			track.UncheckWindow = track.SplitResource.OpenTextFile;
			// For the default and valuesMap modes, the CIDToGIDMap table is read again with
			// PdfNumberReader, replacing the earlier table. Without a map, a program flagged
			// HidePackage is rejected.
			if (fontEncoding == default(DialogEventArgs) || fontEncoding == DialogEventArgs.valuesMap)
			{
				PdfCosStream propValue3 = firstWindow[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (propValue3 != null)
				{
					byte[] buffer = new byte[64];
					PdfStream baseStream = propValue3.DecodedStream;
					track.ReplaceResource = new ushort[Math.Min(((System.IO.Stream)baseStream).Length / 2L, 65536L)];
					for (int index = 0; index < track.ReplaceResource.Length; ++index)
						track.ReplaceResource[index] = PdfNumberReader.ReadUShort((System.IO.Stream)baseStream, buffer);
				}
				else
				{
					if (track.ChangeDrive.HidePackage)
						throw new NotSupportedException();
				}
			}
			// DW defaults to 1000 and is truncated to ushort; it becomes the width for CIDs
			// 0..65535 that W does not cover.
			ushort propValue4 = (ushort)firstWindow.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
			track.LoadAssembly = new int[] { 0, 65535, propValue4 };
			// W holds either "c [w1 w2 ...]", which adds one triple per CID, or "cfirst clast w",
			// which adds one triple. Each new entry is inserted before any existing triples that
			// start at a higher CID, keeping the list sorted by starting CID.
			PdfCosArray propValue5 = firstWindow[PdfNames.W] as PdfCosArray;
			if (propValue5 != null)
			{
				int num1;
				int index1;
				int index2;
				List<int> intList = new List<int>();
				int num3 = 0;
				int length1 = propValue5.Length;
				int index4 = 0;
				while (index4 < length1)
				{
					num1 = (ushort)propValue5.GetElementAsNumber(index4);
					PdfCosObject pdfCosObject = propValue5[index4 + 1];
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					num3 = intList.Count;
					// Scans back from the end in steps of 3 and stops at the first triple whose
					// start is not above the new start. [10 [500 600] 1 5 300] gives [1,5,300,
					// 10,10,500, 11,11,600].
					for (int index5 = intList.Count - 3; index5 >= 0; index5 -= 3)
					{
						if (num1 >= intList[index5])
							break;
						num3 = index5;
					}
					if (pdfCosArray != null)
					{
						int length2 = pdfCosArray.Length;
						for (int index5 = 0; index5 < length2; ++index5)
						{
							int num4 = (int)pdfCosArray.GetElementAsNumber(index5);
							intList.Insert(num3++, (int)(ushort)(num1 + index5));
							intList.Insert(num3++, (int)(ushort)(num1 + index5));
							intList.Insert(num3++, num4);
						}
						index4 += 2;
					}
					else
					{
						index1 = (int)propValue5.GetElementAsNumber(index4 + 1);
						index2 = (int)propValue5.GetElementAsNumber(index4 + 2);
						intList.Insert(num3++, num1);
						intList.Insert(num3++, index1);
						intList.Insert(num3++, index2);
						index4 += 3;
					}
				}
				// A list that does not start at CID 0 gets a zero triple in front; for the example
				// above this yields [0,0,0, 1,5,300, ...].
				if (intList.Count > 0 && intList[0] != 0)
					intList.InsertRange(0, new int[3]);
				track.RebuildDatabase = intList.ToArray();
			}
			// W2 uses the same ordered insertion with five values per entry: first, last and three
			// vertical metrics.
			PdfCosArray propValue6 = firstWindow[PdfNames.W2] as PdfCosArray;
			if (propValue6 != null)
			{
				int num5;
				int index6;
				int index7;
				int index8;
				int index9;
				int index10;
				int index11;
				int index12;
				List<int> intList = new List<int>();
				int num6 = 0;
				int length3 = propValue6.Length;
				int index14 = 0;
				while (index14 < length3)
				{
					num5 = (ushort)propValue6.GetElementAsNumber(index14);
					PdfCosObject pdfCosObject = propValue6[index14 + 1];
					PdfCosArray pdfCosArray = pdfCosObject as PdfCosArray;
					num6 = intList.Count;
					for (int index2 = intList.Count - 5; index2 >= 0; index2 -= 5)
					{
						if (num5 >= intList[index2])
							break;
						num6 = index2;
					}
					if (pdfCosArray != null)
					{
						// The array form takes three values per CID; leftover values that do not
						// fill a group of three are ignored.
						int num7 = pdfCosArray.Length / 3;
						for (int index2 = 0; index2 < num7; ++index2)
						{
							index6 = (int)pdfCosArray.GetElementAsNumber(3 * index2);
							index7 = (int)pdfCosArray.GetElementAsNumber(3 * index2 + 1);
							index8 = (int)pdfCosArray.GetElementAsNumber(3 * index2 + 2);
							intList.Insert(num6++, (int)(ushort)(num5 + index2));
							intList.Insert(num6++, (int)(ushort)(num5 + index2));
							intList.Insert(num6++, index6);
							intList.Insert(num6++, index7);
							intList.Insert(num6++, index8);
						}
						index14 += 2;
					}
					else
					{
						index9 = (int)propValue6.GetElementAsNumber(index14 + 1);
						index10 = (int)propValue6.GetElementAsNumber(index14 + 2);
						index11 = (int)propValue6.GetElementAsNumber(index14 + 3);
						index12 = (int)propValue6.GetElementAsNumber(index14 + 4);
						intList.Insert(num6++, num5);
						intList.Insert(num6++, index9);
						intList.Insert(num6++, index10);
						intList.Insert(num6++, index11);
						intList.Insert(num6++, index12);
						index14 += 5;
					}
				}
				// A list that does not start at CID 0 gets a zero five-value entry in front,
				// matching the W handling.
				if (intList.Count > 0 && intList[0] != 0)
					intList.InsertRange(0, new int[5]);
				track.SearchPlugin = intList.ToArray();
			}
			return track;
		}

		/// <summary>
		/// The program is resolved by the fixed subtype OpenDisk(3469) with no stream or name.
		/// FontMatrix and FontBBox are then set on the table, and the bounding box is transformed
		/// before encoding and widths are built.
		/// </summary>
		internal static FunctionService HidePackage(PdfCosDictionary firstWindow)
		{
			FunctionService track = new FunctionService();
			track.ChangeDrive = ConditionFactory.ResolveDirectory(null, TextFileSerializer.OpenDisk(3469), "", 0, false, false, false);
			TextFileService serviceContext = track.ChangeDrive.OpenTextFile as TextFileService;
			PdfCosArray propStoreHeader1 = firstWindow[PdfNames.FontMatrix] as PdfCosArray;
			if (propStoreHeader1 != null && propStoreHeader1.Length == 6)
			{
				double[] numArray = OutlineQueue.OpenDisk(propStoreHeader1);
				// Replaced only when FontMatrix has exactly six entries; otherwise the table's
				// existing matrix stays.
				serviceContext.PrintCondition = new PdfMatrix(numArray[0], numArray[1], numArray[2], numArray[3], numArray[4], numArray[5]);
			}
			PdfCosArray propStoreHeader2 = firstWindow[PdfNames.FontBBox] as PdfCosArray;
			if (propStoreHeader2 != null && propStoreHeader2.Length == 4)
				serviceContext.BuildDevice = OutlineQueue.OpenDisk(propStoreHeader2);
			// Must follow the matrix assignment, because the box is mapped through PrintCondition
			// into the rectangle stored back in BuildDevice.
			serviceContext.BuildDevice = serviceContext.PrintCondition.TransformRectangle(serviceContext.BuildDevice[0], serviceContext.BuildDevice[1], serviceContext.BuildDevice[2], serviceContext.BuildDevice[3]);
			GroupManager.GenerateResource(track, firstWindow);
			// Widths are scaled by M11 × 1000; a matrix with M11 = 0.001 and a width of 500 give
			// 500.
			GroupManager.TogglePane(track, firstWindow, serviceContext.PrintCondition.M11 * 1000.0);
			PdfCosDictionary propStoreHeader3 = firstWindow[PdfNames.CharProcs] as PdfCosDictionary;
			// The glyph procedures are handed to the table only when CharProcs is a dictionary.
			if (propStoreHeader3 != null)
				serviceContext.FormatCommand(propStoreHeader3);
			return track;
		}
	}
}
