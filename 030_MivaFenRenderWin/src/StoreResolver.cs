/*
 * Turns PDF font dictionaries into DialogLoader records that the renderer uses for simple fonts,
 * composite fonts with one descendant, and fonts whose glyphs are content streams. Each entry
 * point first gets a font program into JoinForm, from an embedded stream, a PdfFontSubstitution
 * mapping or a name lookup through StoreService.AddDomain, and returns null when no program
 * results. For simple fonts, SearchContext then builds a 256-entry code-to-glyph table and a
 * glyph-name array, and Allocate turns the Widths array into width triples. For composite fonts,
 * EnableEmulator builds the CMaps, the CID-to-glyph table and the W and W2 tables. A
 * PdfFontSubstitution, when one is passed, lets calls share loaded programs through its
 * SelectConnection dictionary.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Win
{
	/// <summary>
	/// Stateless static helpers. Each call works only on the dictionaries and DialogLoader passed
	/// in, plus the cache held by a PdfFontSubstitution.
	/// </summary>
	internal class StoreResolver
	{
		/// <summary>
		/// Simple-font entry. It loads the program through the FontDescriptor when there is one,
		/// and by BaseFont otherwise. It then fills the glyph and width tables on the new
		/// DialogLoader, or returns null if no program was found.
		/// </summary>
		internal static DialogLoader ReduceConnection(PdfCosDictionary namesList, PdfFontSubstitution nextUri)
		{
			string keyValueAsString = namesList.GetKeyValueAsString(PdfNames.BaseFont, "");
			string keyValueAsString2 = namesList.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is absent or is a name rather than a dictionary. It only reaches
			// JoinIcon on the no-descriptor path.
			bool unicodeMappings = namesList[PdfNames.Encoding] as PdfCosDictionary == null;
			DialogLoader sModifiableFont = new DialogLoader();
			PdfCosDictionary pdfCosDictionary = namesList[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				SelectConnection(sModifiableFont, pdfCosDictionary, keyValueAsString, keyValueAsString2, false, nextUri);
			}
			else
			{
				// With no descriptor there are no metrics or embedded stream, so the font is
				// looked up by BaseFont alone. One fixed BaseFont value forces the last AddDomain
				// flag to true.
				if (keyValueAsString == AssemblyResolver.DeleteControl(36658))
				{
					unicodeMappings = true;
				}
				JoinIcon(sModifiableFont, keyValueAsString, false, unicodeMappings);
			}
			if (sModifiableFont.JoinForm.EnableEmulator == null)
			{
				return null;
			}
			// Order matters here: when Widths is missing, Allocate falls back to
			// ConnectionType.ChangeQueue, which reads the ProcessAspect glyph names that
			// SearchContext has just set.
			SearchContext(sModifiableFont, namesList);
			Allocate(sModifiableFont, namesList);
			return sModifiableFont;
		}

		/// <summary>
		/// Composite-font entry. It accepts only a first DescendantFonts element that is a
		/// dictionary with one of two fixed Subtype names, and returns null for anything else. The
		/// parent's Encoding and ToUnicode go to EnableEmulator with the descendant.
		/// </summary>
		internal static DialogLoader DeleteControl(PdfCosDictionary namesList, PdfFontSubstitution nextUri)
		{
			PdfCosArray pdfCosArray = namesList[PdfNames.DescendantFonts] as PdfCosArray;
			if (pdfCosArray == null || pdfCosArray.Length == 0)
			{
				return null;
			}
			PdfCosDictionary descendantFontDict = pdfCosArray[0] as PdfCosDictionary;
			if (descendantFontDict == null)
			{
				return null;
			}
			string keyValueAsString = descendantFontDict.GetKeyValueAsString(PdfNames.Subtype, "");
			if (keyValueAsString != AssemblyResolver.DeleteControl(41065))
			{
				if (keyValueAsString != AssemblyResolver.DeleteControl(41092))
				{
					return null;
				}
			}
			PdfCosObject encoding = namesList[PdfNames.Encoding];
			PdfCosStream pdfCosStream = namesList[PdfNames.ToUnicode] as PdfCosStream;
			string keyValueAsString2 = namesList.GetKeyValueAsString(PdfNames.BaseFont, "");
			string keyValueAsString3 = descendantFontDict.GetKeyValueAsString(PdfNames.BaseFont, "");
			// Writes the parent's BaseFont into the descendant dictionary itself, so the later
			// name lookup in SelectConnection and any other reader of that dictionary see the
			// parent's name.
			if (keyValueAsString2 != keyValueAsString3)
			{
				descendantFontDict[PdfNames.BaseFont] = new PdfCosName(keyValueAsString2);
			}
			return EnableEmulator(descendantFontDict, encoding, pdfCosStream, nextUri);
		}

		/// <summary>
		/// Copies descriptor metrics, then chooses the font program in a fixed order. The first
		/// step is a fixed mapping key, then BaseFont plus a fixed suffix, then an embedded stream.
		/// Without an embedded stream it tries BaseFont as a mapping key, then a second fixed key,
		/// then a lookup by name. The boolean outputID is true on the composite path.
		/// </summary>
		private static void SelectConnection(DialogLoader namesList, PdfCosDictionary nextUri, string nameInstance, string lineHeader, bool outputID, PdfFontSubstitution containerSet)
		{
			string key = nameInstance;
			// An empty BaseFont falls back to the descriptor's FontName for the lookup key. The
			// mapping checks below still use the original, possibly empty, nameInstance.
			if (key == "")
			{
				key = nextUri.GetKeyValueAsString(PdfNames.FontName, "");
			}
			// Missing descriptor entries become 0. ReduceCondition holds the Flags bits that
			// SearchContext later tests.
			namesList.ReduceCondition = (int)nextUri.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
			namesList.EnableDevice = nextUri.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
			namesList.AttachResource = nextUri.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
			namesList.DeployTextFile = nextUri.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
			namesList.LoadPath = nextUri.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
			namesList.UnregisterDisk = nextUri.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
			namesList.AttachEditor = nextUri.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
			PdfCosStream pdfCosStream = nextUri[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream pdfCosStream2 = nextUri[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream pdfCosStream3 = nextUri[PdfNames.FontFile3] as PdfCosStream;
			// FontFile wins over FontFile2, which wins over FontFile3. UncheckResource marks that
			// an embedded program exists, and every substitution branch below resets it to false.
			PdfCosStream pdfCosStream4 = pdfCosStream ?? pdfCosStream2 ?? pdfCosStream3;
			namesList.UncheckResource = pdfCosStream4 != null;
			if (containerSet != null)
			{
				// This fixed mapping key is checked before the embedded stream, so when the
				// substitution table has it, it replaces every font's own program.
				if (containerSet.Mappings.ContainsKey(AssemblyResolver.DeleteControl(41119)))
				{
					// The first DialogLoader to meet a key loads the mapped stream and is cached
					// under that key. Later calls with the same key reuse its JoinForm instead of
					// loading again.
					if (!containerSet.SelectConnection.ContainsKey(AssemblyResolver.DeleteControl(41119)))
					{
						ViewForm(namesList, key, lineHeader, containerSet.Mappings[AssemblyResolver.DeleteControl(41119)], false, outputID);
						containerSet.SelectConnection[AssemblyResolver.DeleteControl(41119)] = namesList;
					}
					namesList.JoinForm = containerSet.SelectConnection[AssemblyResolver.DeleteControl(41119)].JoinForm;
					namesList.UncheckResource = false;
					return;
				}
			}
			if (containerSet != null)
			{
				// A mapping keyed by BaseFont plus a fixed suffix also takes priority over an
				// embedded stream.
				if (containerSet.Mappings.ContainsKey(nameInstance + AssemblyResolver.DeleteControl(41172)))
				{
					if (!containerSet.SelectConnection.ContainsKey(nameInstance + AssemblyResolver.DeleteControl(41172)))
					{
						bool flag = ViewForm(namesList, key, lineHeader, containerSet.Mappings[nameInstance + AssemblyResolver.DeleteControl(41172)], false, outputID);
						containerSet.SelectConnection[nameInstance + AssemblyResolver.DeleteControl(41172)] = namesList;
					}
					namesList.JoinForm = containerSet.SelectConnection[nameInstance + AssemblyResolver.DeleteControl(41172)].JoinForm;
					namesList.UncheckResource = false;
					return;
				}
			}
			// Embedded program. The stream dictionary's Subtype, if present, replaces lineHeader
			// in ViewForm.
			if (pdfCosStream4 != null)
			{
				bool flag2 = ViewForm(namesList, key, lineHeader, pdfCosStream4, outputID);
			}
			else
			{
				if (containerSet != null)
				{
					// A mapping keyed by plain BaseFont is used only when the font has no embedded
					// stream.
					if (containerSet.Mappings.ContainsKey(nameInstance))
					{
						if (!containerSet.SelectConnection.ContainsKey(nameInstance))
						{
							ViewForm(namesList, key, lineHeader, containerSet.Mappings[nameInstance], false, outputID);
							containerSet.SelectConnection[nameInstance] = namesList;
						}
						namesList.JoinForm = containerSet.SelectConnection[nameInstance].JoinForm;
						namesList.UncheckResource = false;
						return;
					}
				}
				if (containerSet != null)
				{
					if (containerSet.Mappings.ContainsKey(AssemblyResolver.DeleteControl(41209)))
					{
						if (!containerSet.SelectConnection.ContainsKey(AssemblyResolver.DeleteControl(41209)))
						{
							bool flag3 = ViewForm(namesList, key, lineHeader, containerSet.Mappings[AssemblyResolver.DeleteControl(41209)], false, outputID);
							containerSet.SelectConnection[AssemblyResolver.DeleteControl(41209)] = namesList;
						}
						namesList.JoinForm = containerSet.SelectConnection[AssemblyResolver.DeleteControl(41209)].JoinForm;
						namesList.UncheckResource = false;
						return;
					}
				}
				// Last lookup by name. A simple font whose key ConnectionType.PrintDialog accepts,
				// and whose Subtype is not the fixed name, goes through JoinIcon. Everything else
				// goes through FormatGroup with the Subtype and the composite flag.
				if (!outputID && ConnectionType.PrintDialog(key) && lineHeader != AssemblyResolver.DeleteControl(28631))
				{
					JoinIcon(namesList, nameInstance, true, false);
				}
				else
				{
					FormatGroup(namesList, nameInstance, lineHeader, true, outputID);
				}
			}
			if (namesList.JoinForm != null && namesList.JoinForm.EnableEmulator != null)
			{
				return;
			}
			// For simple fonts only, a load that produced no program retries once with a fixed
			// name. Composite fonts are left empty, and EnableEmulator then returns null.
			if (!outputID)
			{
				JoinIcon(namesList, AssemblyResolver.DeleteControl(41226), false, false);
			}
		}

		/// <summary>
		/// Loads by name with no stream. When a program results, its CopySelection replaces the
		/// descriptor Flags in ReduceCondition, so SearchContext tests the loaded font's flags.
		/// </summary>
		private static void JoinIcon(DialogLoader namesList, string nextUri, bool nameInstance, bool lineHeader)
		{
			namesList.UncheckResource = false;
			namesList.JoinForm = StoreService.AddDomain(null, "", nextUri, 0, true, false, lineHeader);
			if (namesList.JoinForm.EnableEmulator != null)
			{
				namesList.ReduceCondition = namesList.JoinForm.EnableEmulator.CopySelection;
			}
		}

		/// <summary>
		/// Loads by name with the Subtype string and the composite flag. It marks the result as not
		/// embedded and leaves ReduceCondition as the descriptor set it.
		/// </summary>
		private static void FormatGroup(DialogLoader namesList, string nextUri, string nameInstance, bool lineHeader, bool outputID)
		{
			namesList.UncheckResource = false;
			namesList.JoinForm = StoreService.AddDomain(null, nameInstance, nextUri, 0, true, outputID, false);
		}

		/// <summary>
		/// The embedded stream's own Subtype entry takes precedence over the font dictionary's
		/// Subtype. The decoded data is loaded with UncheckResource set to true.
		/// </summary>
		private static bool ViewForm(DialogLoader namesList, string nextUri, string nameInstance, PdfCosStream lineHeader, bool outputID)
		{
			nameInstance = ((PdfCosDictionary)lineHeader).GetKeyValueAsString(PdfNames.Subtype, nameInstance);
			Stream input = lineHeader.DecodedStream;
			return ViewForm(namesList, nextUri, nameInstance, input, true, outputID);
		}

		private static bool ViewForm(DialogLoader namesList, string nextUri, string nameInstance, Stream lineHeader, bool outputID, bool containerSet)
		{
			// The stream position is saved and restored, so a later load from the same stream,
			// such as a cached substitution stream, starts where this one did.
			long position = lineHeader.Position;
			namesList.UncheckResource = outputID;
			namesList.JoinForm = StoreService.AddDomain(lineHeader, nameInstance, nextUri, 0, true, containerSet, false);
			lineHeader.Position = position;
			return namesList.JoinForm != null;
		}

		/// <summary>
		/// Builds the simple-font encoding. It selects a cmap subtable, forms 256 glyph names from
		/// Encoding, BaseEncoding and Differences, then maps each code to a glyph id by a rule
		/// chosen from the font kind. It stores the ids in SaveEmulator and the names in
		/// ProcessAspect.
		/// </summary>
		private static void SearchContext(DialogLoader namesList, PdfCosDictionary nextUri)
		{
			ImageType enableEmulator = namesList.JoinForm.EnableEmulator;
			int num = 0;
			// Tests the value-4 bit of the font flags, the Symbolic flag in the PDF font flags.
			bool flag = (namesList.ReduceCondition & 4) == 4;
			OtfEncodingRecordTable otfEncodingRecordTable = null;
			// The first subtable is the default when no rule below matches.
			if (enableEmulator.UpdateConnection != null)
			{
				if (enableEmulator.UpdateConnection.Length != 0)
				{
					otfEncodingRecordTable = enableEmulator.UpdateConnection[0];
				}
			}
			GroupStack generateOutline = enableEmulator.GenerateOutline;
			if (enableEmulator.UpdateConnection != null)
			{
				// Later matching subtables overwrite earlier ones, so the last match in table
				// order wins.
				for (num = 0; num < enableEmulator.UpdateConnection.Length; num++)
				{
					OtfEncodingRecordTable otfEncodingRecordTable2 = enableEmulator.UpdateConnection[num];
					if (generateOutline == GroupStack.Symbolic)
					{
						if (otfEncodingRecordTable2.PlatformID == 7)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
						else if (otfEncodingRecordTable2.PlatformID == 3)
						{
							if (otfEncodingRecordTable2.EncodingID == 1)
							{
								otfEncodingRecordTable = otfEncodingRecordTable2;
							}
						}
					}
					else if (generateOutline == GroupStack.Nonsymbolic)
					{
						// In nonsymbolic mode a (1,0) subtable is taken, and continue skips the
						// platform 3 tests for it. (3,1) is also accepted, and (3,0) only when the
						// Symbolic flag is set.
						if (otfEncodingRecordTable2.PlatformID == 1)
						{
							if (otfEncodingRecordTable2.EncodingID == 0)
							{
								otfEncodingRecordTable = otfEncodingRecordTable2;
								continue;
							}
						}
						if (otfEncodingRecordTable2.PlatformID == 3 && otfEncodingRecordTable2.EncodingID == 1)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
						else if (flag && otfEncodingRecordTable2.PlatformID == 3 && otfEncodingRecordTable2.EncodingID == 0)
						{
							otfEncodingRecordTable = otfEncodingRecordTable2;
						}
					}
				}
			}
			if (otfEncodingRecordTable != null)
			{
				enableEmulator.ReduceDockingPane = otfEncodingRecordTable;
			}
			// Running code position for Differences. A number sets it and each name consumes one
			// code.
			int num2 = 0;
			// Defaults: a table of zeros and a name array of 256 nulls, which stays all nulls when
			// no branch below replaces it.
			ushort[] array = new ushort[256];
			string[] array2 = new string[256];
			PdfCosName pdfCosName = nextUri[PdfNames.Encoding] as PdfCosName;
			if (pdfCosName != null)
			{
				array2 = OutlineCollection.Allocate(pdfCosName.Value);
			}
			else
			{
				PdfCosDictionary pdfCosDictionary = nextUri[PdfNames.Encoding] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosName pdfCosName2 = pdfCosDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (pdfCosName2 != null)
					{
						array2 = OutlineCollection.Allocate(pdfCosName2.Value);
					}
					else if (!namesList.UncheckResource && !flag)
					{
						array2 = OutlineCollection.Allocate(AssemblyResolver.DeleteControl(36551));
					}
					PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Differences] as PdfCosArray;
					if (pdfCosArray != null)
					{
						// Walks Differences. For example, [32 n1 n2 40 n3] gives codes 32 and 33
						// the names n1 and n2, and code 40 the name n3. Each name value loses its
						// first character, and names that are out of range or one character or
						// shorter are skipped.
						for (num = 0; num < pdfCosArray.Length; num++)
						{
							PdfCosNumber pdfCosNumber = pdfCosArray[num] as PdfCosNumber;
							if (pdfCosNumber != null)
							{
								num2 = (int)pdfCosNumber.Value;
							}
							PdfCosName pdfCosName3 = pdfCosArray[num] as PdfCosName;
							if (pdfCosName3 == null || num2 < 0 || num2 >= array2.Length)
							{
								continue;
							}
							if (pdfCosName3.Value.Length > 1)
							{
								array2[num2++] = pdfCosName3.Value.Substring(1);
							}
						}
					}
				}
				else if (namesList.UncheckResource && namesList.JoinForm.EnableEmulator.GenerateOutline == GroupStack.Symbolic)
				{
					array2 = (namesList.JoinForm.EnableEmulator as PaneInvoker).ProcessAspect;
				}
				else if (!namesList.UncheckResource && !flag)
				{
					array2 = OutlineCollection.Allocate(AssemblyResolver.DeleteControl(36551));
				}
				else if (namesList.JoinForm.EnableEmulator.UncheckDevice == AssemblyResolver.DeleteControl(41249))
				{
					array2 = OutlineCollection.Allocate(AssemblyResolver.DeleteControl(28696));
				}
				else if (namesList.JoinForm.EnableEmulator.UncheckDevice == AssemblyResolver.DeleteControl(41262))
				{
					array2 = OutlineCollection.Allocate(AssemblyResolver.DeleteControl(36658));
				}
			}
			enableEmulator.ProcessAspect = array2;
			// Starting table: each code resolved directly as a character, used unchanged for
			// Identity.
			for (num = 0; num < 256; num++)
			{
				array[num] = (ushort)enableEmulator.ResolveForm(num);
			}
			// Subtype can override the kind taken from the font. ResourceTable supplies its own
			// FreeAssembly, and SelectionSet forces Identity for the first pair of Subtype names.
			string keyValueAsString = nextUri.GetKeyValueAsString(PdfNames.Subtype, "");
			if (keyValueAsString == AssemblyResolver.DeleteControl(28601) || keyValueAsString == AssemblyResolver.DeleteControl(28614))
			{
				generateOutline = GroupStack.Symbolic;
				if (enableEmulator is ResourceTable)
				{
					generateOutline = (enableEmulator as ResourceTable).FreeAssembly;
				}
				if (enableEmulator is SelectionSet)
				{
					generateOutline = GroupStack.Identity;
				}
			}
			else if (keyValueAsString == AssemblyResolver.DeleteControl(28631))
			{
				if (enableEmulator is ConnectionType || enableEmulator is CommandToken)
				{
					generateOutline = GroupStack.Symbolic;
				}
				else if (enableEmulator is ResourceTable)
				{
					generateOutline = (enableEmulator as ResourceTable).FreeAssembly;
				}
				else
				{
					generateOutline = GroupStack.Identity;
				}
			}
			else if (keyValueAsString == AssemblyResolver.DeleteControl(41065))
			{
				generateOutline = GroupStack.Symbolic;
			}
			else if (keyValueAsString == AssemblyResolver.DeleteControl(41092))
			{
				generateOutline = GroupStack.Identity;
			}
			// Symbolic: every code that has a name gets the glyph the font finds for that name.
			// Codes without a name keep their direct lookup.
			if (generateOutline == GroupStack.Symbolic)
			{
				for (num = 0; num < 256; num++)
				{
					if (array2[num] != null)
					{
						array[num] = (ushort)enableEmulator.ChangeEmulator(array2[num]);
					}
				}
			}
			else if (generateOutline == GroupStack.Nonsymbolic)
			{
				// Nonsymbolic with a platform 3 cmap: name to code point through the Adobe glyph
				// list, then through the cmap. An unknown name gives glyph 0.
				if (!flag && enableEmulator.ReduceDockingPane != null && enableEmulator.ReduceDockingPane.PlatformID == 3)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							int num3 = PdfAdobeGlyphList.LookupGlyphCode(array2[num]);
							if (num3 == 0)
							{
								array[num] = 0;
							}
							else
							{
								array[num] = (ushort)enableEmulator.ResolveForm(num3);
							}
						}
					}
				}
				else if (!flag && enableEmulator.ReduceDockingPane != null && enableEmulator.ReduceDockingPane.PlatformID == 1)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							// Platform 1 cmap: the name's index in OutlineCollection.nameInstance
							// is used as the character code. An index of 0 or less, meaning not
							// found or the first slot, falls back to lookup by name.
							num2 = Array.IndexOf(OutlineCollection.nameInstance, array2[num]);
							if (num2 <= 0)
							{
								array[num] = (ushort)enableEmulator.ChangeEmulator(array2[num]);
							}
							else
							{
								array[num] = (ushort)enableEmulator.ResolveForm(num2);
							}
						}
					}
				}
				else if (enableEmulator.ReduceDockingPane == null || enableEmulator.ReduceDockingPane.Encoding != PdfFontEncoding.Builtin)
				{
					for (num = 0; num < 256; num++)
					{
						if (array2[num] != null)
						{
							array[num] = (ushort)enableEmulator.ChangeEmulator(array2[num]);
							if (array[num] == 0)
							{
								array[num] = (ushort)enableEmulator.ResolveForm(num);
							}
						}
					}
				}
			}
			// Codes that map to a glyph but have no name get one from the font's names, or else
			// from the default OutlineCollection.outputID table for that code.
			for (num = 0; num < 256; num++)
			{
				if (array[num] != 0 && array2[num] == null)
				{
					if (enableEmulator.ProcessAspect != null)
					{
						if (enableEmulator.ProcessAspect[num] != null)
						{
							array2[num] = enableEmulator.ProcessAspect[num];
							continue;
						}
					}
					array2[num] = OutlineCollection.outputID[num];
				}
			}
			enableEmulator.ProcessAspect = array2;
			namesList.SaveEmulator = array;
			// Simple fonts get a one-byte CMap from ViewConverter.ReduceCondition(true, 1). A
			// named Encoding is recorded on it.
			namesList.PublishVector = ViewConverter.ReduceCondition(true, 1);
			if (pdfCosName != null)
			{
				namesList.PublishVector.SearchContext = pdfCosName.Value;
			}
		}

		/// <summary>
		/// Widths scaled by 1.0, which is used for fonts whose glyphs are in thousandths.
		/// </summary>
		private static void Allocate(DialogLoader namesList, PdfCosDictionary nextUri)
		{
			Allocate(namesList, nextUri, 1.0);
		}

		/// <summary>
		/// Builds QuoteForm as triples of first code, last code and width, scaled by nameInstance.
		/// The default width in RemoveAssistant[2] takes MissingWidth.
		/// </summary>
		private static void Allocate(DialogLoader namesList, PdfCosDictionary nextUri, double nameInstance)
		{
			namesList.RemoveAssistant[2] = (ushort)namesList.AttachEditor;
			PdfCosArray pdfCosArray = nextUri[PdfNames.Widths] as PdfCosArray;
			if (pdfCosArray != null)
			{
				int num = (int)nextUri.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
				int num2 = (int)nextUri.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
				// FirstChar or LastChar out of 0..255, or in the wrong order, collapses the range
				// to code 0 alone, which gives a single triple.
				if (num < 0 || num2 > 255 || num > num2)
				{
					num = (num2 = 0);
				}
				int num3 = 0;
				// For example, FirstChar 32, LastChar 34 and Widths [250 300 400] give [32,32,250,
				// 33,33,300, 34,34,400]. A shorter Widths array leaves the trailing triples zero.
				namesList.QuoteForm = new int[3 * (num2 - num + 1)];
				int num4 = num2 - num + 1;
				if (num4 > pdfCosArray.Length)
				{
					num4 = pdfCosArray.Length;
				}
				for (int i = 0; i < num4; i++)
				{
					num3 = (int)(pdfCosArray.GetElementAsNumber(i) * nameInstance);
					namesList.QuoteForm[3 * i] = i + num;
					namesList.QuoteForm[3 * i + 1] = i + num;
					namesList.QuoteForm[3 * i + 2] = num3;
				}
			}
			else
			{
				// With no Widths, RemoveAssistant becomes a default of 1000 over codes 0 to 65535.
				// The widths come from ChangeQueue using BaseFont, or a fixed name when BaseFont
				// is empty, together with the glyph names.
				namesList.RemoveAssistant = new int[3]
				{
					0,
					65535,
					1000
				};
				string keyValueAsString = nextUri.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (keyValueAsString == "")
				{
					keyValueAsString = AssemblyResolver.DeleteControl(28567);
				}
				namesList.QuoteForm = ConnectionType.ChangeQueue(keyValueAsString, namesList.JoinForm.EnableEmulator.ProcessAspect);
			}
		}

		/// <summary>
		/// Builds a composite font from the descendant. It sets the CMap from Encoding, loads the
		/// program through SelectConnection in composite mode, then reads the CID-to-glyph map and
		/// the W and W2 width arrays. It returns null without a FontDescriptor or a loaded program.
		/// </summary>
		private static DialogLoader EnableEmulator(PdfCosDictionary namesList, PdfCosObject nextUri, PdfCosStream nameInstance, PdfFontSubstitution lineHeader)
		{
			DialogLoader sModifiableFont = new DialogLoader();
			PdfCosDictionary pdfCosDictionary = namesList[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				return null;
			}
			// Registry and Ordering, joined by a fixed separator. This text selects a
			// FreePartition below.
			string text = "";
			PdfCosDictionary pdfCosDictionary2 = namesList[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (pdfCosDictionary2 != null)
			{
				string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.Registry, "");
				string keyValueAsString2 = pdfCosDictionary2.GetKeyValueAsString(PdfNames.Ordering, "");
				text = keyValueAsString + AssemblyResolver.DeleteControl(36548) + keyValueAsString2;
			}
			// A named Encoding is either one of two fixed names with a two-byte CMap, with the
			// boolean true or false, or any other name resolved by ViewConverter.UnregisterDisk.
			PdfCosName pdfCosName = nextUri as PdfCosName;
			if (pdfCosName != null)
			{
				if (pdfCosName.Value == AssemblyResolver.DeleteControl(41287))
				{
					sModifiableFont.PublishVector = ViewConverter.ReduceCondition(true, 2);
				}
				else if (pdfCosName.Value == AssemblyResolver.DeleteControl(41310))
				{
					sModifiableFont.PublishVector = ViewConverter.ReduceCondition(false, 2);
				}
				else
				{
					sModifiableFont.PublishVector = ViewConverter.UnregisterDisk(pdfCosName.Value);
				}
			}
			else if (nextUri is PdfCosStream)
			{
				// An embedded CMap stream whose CMapName matches a fixed name is replaced by a
				// prebuilt CMap. Otherwise the stream is parsed by ViewConverter.EnableDevice.
				PdfCosName pdfCosName2 = ((PdfCosDictionary)(nextUri as PdfCosStream))[PdfNames.CMapName] as PdfCosName;
				if (pdfCosName2 != null)
				{
					if (pdfCosName2.Value == AssemblyResolver.DeleteControl(41333))
					{
						sModifiableFont.PublishVector = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41352));
					}
					else if (pdfCosName2.Value == AssemblyResolver.DeleteControl(41373))
					{
						sModifiableFont.PublishVector = ViewConverter.ReduceCondition(true, 2);
					}
				}
				if (sModifiableFont.PublishVector == null)
				{
					sModifiableFont.PublishVector = ViewConverter.EnableDevice(nextUri as PdfCosStream);
				}
			}
			string keyValueAsString3 = namesList.GetKeyValueAsString(PdfNames.Subtype, "");
			SelectConnection(sModifiableFont, pdfCosDictionary, namesList.GetKeyValueAsString(PdfNames.BaseFont, ""), keyValueAsString3, true, lineHeader);
			ImageType enableEmulator = sModifiableFont.JoinForm.EnableEmulator;
			if (enableEmulator == null)
			{
				return null;
			}
			GroupStack generateOutline = enableEmulator.GenerateOutline;
			// CIDToGIDMap holds big-endian 16-bit glyph ids indexed by CID. For example, bytes 01
			// 02 give glyph 258. A trailing odd byte is not read.
			PdfCosStream pdfCosStream = namesList[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (pdfCosStream != null)
			{
				PdfStream decodedStream = pdfCosStream.DecodedStream;
				sModifiableFont.SaveEmulator = new ushort[decodedStream.Length / 2];
				for (int i = 0; i < sModifiableFont.SaveEmulator.Length; i++)
				{
					sModifiableFont.SaveEmulator[i] = (ushort)((decodedStream.ReadByte() << 8) + decodedStream.ReadByte());
				}
			}
			else if (!sModifiableFont.UncheckResource)
			{
				enableEmulator.LoadImage();
				if (text == AssemblyResolver.DeleteControl(41394))
				{
					sModifiableFont.FreePartition = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41509));
				}
				else if (text == AssemblyResolver.DeleteControl(41415))
				{
					sModifiableFont.FreePartition = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41542));
				}
				else if (text == AssemblyResolver.DeleteControl(41434))
				{
					sModifiableFont.FreePartition = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41573));
				}
				else if (text == AssemblyResolver.DeleteControl(41459))
				{
					sModifiableFont.FreePartition = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41610));
				}
				else if (text == AssemblyResolver.DeleteControl(41484))
				{
					sModifiableFont.FreePartition = ViewConverter.UnregisterDisk(AssemblyResolver.DeleteControl(41647));
				}
			}
			// Reads PublishVector without a null check. An Encoding that is neither a name nor a
			// stream leaves it unset.
			sModifiableFont.FindProcess = sModifiableFont.PublishVector.EnableEmulator;
			// For Nonsymbolic or Composite programs, SaveEmulator is rebuilt from CIDToGIDMap
			// through PdfNumberReader.ReadUShort.
			if (generateOutline == GroupStack.Nonsymbolic || generateOutline == GroupStack.Composite)
			{
				PdfCosStream pdfCosStream2 = namesList[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (pdfCosStream2 != null)
				{
					byte[] buffer = new byte[64];
					PdfStream decodedStream2 = pdfCosStream2.DecodedStream;
					sModifiableFont.SaveEmulator = new ushort[decodedStream2.Length / 2];
					for (int j = 0; j < sModifiableFont.SaveEmulator.Length; j++)
					{
						sModifiableFont.SaveEmulator[j] = PdfNumberReader.ReadUShort(decodedStream2, buffer);
					}
				}
			}
			// DW, with a default of 1000, is cast to ushort and becomes the width for the whole
			// range 0 to 65535 in RemoveAssistant.
			ushort num = (ushort)namesList.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
			sModifiableFont.RemoveAssistant = new int[3]
			{
				0,
				65535,
				num
			};
			// W holds c [w1 w2 ...] or cfirst clast w. Both forms become sorted triples of first,
			// last and width. For example, [10 [500 600] 1 5 300] gives [1,5,300, 10,10,500,
			// 11,11,600], and 0,0,0 is then prepended.
			PdfCosArray pdfCosArray = namesList[PdfNames.W] as PdfCosArray;
			if (pdfCosArray != null)
			{
				PdfCosArray pdfCosArray2 = null;
				List<int> list = new List<int>();
				int num2 = 0;
				int length = pdfCosArray.Length;
				for (int k = 0; k + 1 < length; )
				{
					int num3 = (ushort)pdfCosArray.GetElementAsNumber(k);
					pdfCosArray2 = (pdfCosArray[k + 1] as PdfCosArray);
					num2 = list.Count;
					// Scans back over the stored triples to find where the new start code belongs,
					// keeping QuoteForm sorted by first code.
					for (int num4 = list.Count - 3; num4 >= 0; num4 -= 3)
					{
						if (num3 >= list[num4])
						{
							break;
						}
						num2 = num4;
					}
					if (pdfCosArray2 != null)
					{
						int length2 = pdfCosArray2.Length;
						for (int num5 = 0; num5 < length2; num5++)
						{
							int num6 = (int)pdfCosArray2.GetElementAsNumber(num5);
							list.Insert(num2++, (ushort)(num3 + num5));
							list.Insert(num2++, (ushort)(num3 + num5));
							list.Insert(num2++, num6);
						}
						k += 2;
						continue;
					}
					// The range form needs three elements. A trailing incomplete entry ends the
					// parse.
					if (k + 2 >= length)
					{
						break;
					}
					int num7 = (int)pdfCosArray.GetElementAsNumber(k + 1);
					int num8 = (int)pdfCosArray.GetElementAsNumber(k + 2);
					list.Insert(num2++, num3);
					list.Insert(num2++, num7);
					list.Insert(num2++, num8);
					k += 3;
				}
				// When the lowest start is not 0, a zero triple is put first so the table begins
				// at code 0.
				if (list.Count > 0)
				{
					if (list[0] != 0)
					{
						list.InsertRange(0, new int[3]);
					}
				}
				sModifiableFont.QuoteForm = list.ToArray();
			}
			// W2 is parsed the same way into five-value records: first, last, vertical width and
			// the two position values. The list form reads one triple per CID.
			PdfCosArray pdfCosArray3 = namesList[PdfNames.W2] as PdfCosArray;
			if (pdfCosArray3 != null)
			{
				PdfCosArray pdfCosArray4 = null;
				List<int> list2 = new List<int>();
				int num9 = 0;
				int length3 = pdfCosArray3.Length;
				for (int l = 0; l + 1 < length3; )
				{
					int num10 = (ushort)pdfCosArray3.GetElementAsNumber(l);
					pdfCosArray4 = (pdfCosArray3[l + 1] as PdfCosArray);
					num9 = list2.Count;
					for (int num11 = list2.Count - 5; num11 >= 0; num11 -= 5)
					{
						if (num10 >= list2[num11])
						{
							break;
						}
						num9 = num11;
					}
					if (pdfCosArray4 != null)
					{
						int num12 = pdfCosArray4.Length / 3;
						for (int m = 0; m < num12; m++)
						{
							int num13 = (int)pdfCosArray4.GetElementAsNumber(3 * m);
							int num14 = (int)pdfCosArray4.GetElementAsNumber(3 * m + 1);
							int num15 = (int)pdfCosArray4.GetElementAsNumber(3 * m + 2);
							list2.Insert(num9++, (ushort)(num10 + m));
							list2.Insert(num9++, (ushort)(num10 + m));
							list2.Insert(num9++, num13);
							list2.Insert(num9++, num14);
							list2.Insert(num9++, num15);
						}
						l += 2;
						continue;
					}
					// The range form needs five elements starting at l. Fewer ends the parse.
					if (l + 4 >= length3)
					{
						break;
					}
					int num16 = (int)pdfCosArray3.GetElementAsNumber(l + 1);
					int num17 = (int)pdfCosArray3.GetElementAsNumber(l + 2);
					int num18 = (int)pdfCosArray3.GetElementAsNumber(l + 3);
					int num19 = (int)pdfCosArray3.GetElementAsNumber(l + 4);
					list2.Insert(num9++, num10);
					list2.Insert(num9++, num16);
					list2.Insert(num9++, num17);
					list2.Insert(num9++, num18);
					list2.Insert(num9++, num19);
					l += 5;
				}
				if (list2.Count > 0)
				{
					if (list2[0] != 0)
					{
						list2.InsertRange(0, new int[5]);
					}
				}
				sModifiableFont.ShowControl = list2.ToArray();
			}
			return sModifiableFont;
		}

		/// <summary>
		/// Builds a font whose glyphs are content streams. The program comes from a fixed name with
		/// no stream, and FontMatrix, FontBBox and CharProcs are applied to it as an
		/// AssistantToken.
		/// </summary>
		internal static DialogLoader CloseTextFile(PdfCosDictionary namesList)
		{
			string keyValueAsString = namesList.GetKeyValueAsString(PdfNames.BaseFont, "");
			DialogLoader sModifiableFont = new DialogLoader
			{
				JoinForm = StoreService.AddDomain(null, AssemblyResolver.DeleteControl(28650), "", 0, false, false, false)
			};
			AssistantToken assistantToken = sModifiableFont.JoinForm.EnableEmulator as AssistantToken;
			PdfCosArray pdfCosArray = namesList[PdfNames.FontMatrix] as PdfCosArray;
			if (pdfCosArray != null)
			{
				// Only a six-number FontMatrix replaces the program's matrix. Other lengths keep
				// the existing ConnectMenu.
				if (pdfCosArray.Length == 6)
				{
					double[] array = BookmarkInfo.DeleteControl(pdfCosArray);
					assistantToken.ConnectMenu = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
				}
			}
			PdfCosArray pdfCosArray2 = namesList[PdfNames.FontBBox] as PdfCosArray;
			if (pdfCosArray2 != null)
			{
				if (pdfCosArray2.Length == 4)
				{
					assistantToken.DisposeToolbar = BookmarkInfo.DeleteControl(pdfCosArray2);
				}
			}
			// The bounding box, given or existing, is mapped through the font matrix into text
			// space.
			assistantToken.DisposeToolbar = assistantToken.ConnectMenu.TransformRectangle(assistantToken.DisposeToolbar[0], assistantToken.DisposeToolbar[1], assistantToken.DisposeToolbar[2], assistantToken.DisposeToolbar[3]);
			SearchContext(sModifiableFont, namesList);
			// Widths are scaled by M11 times 1000. For example, M11 0.001 keeps a width of 500,
			// and M11 0.002 makes it 1000.
			Allocate(sModifiableFont, namesList, assistantToken.ConnectMenu.M11 * 1000.0);
			PdfCosDictionary pdfCosDictionary = namesList[PdfNames.CharProcs] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				// The glyph procedures are attached last, after the encoding has fixed the glyph
				// names.
				assistantToken.ToggleToolbox(pdfCosDictionary);
			}
			return sModifiableFont;
		}
	}
}
