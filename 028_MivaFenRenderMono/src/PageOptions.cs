/*
 * Turns PDF font dictionaries into ActionTree objects that hold a loaded font program, a
 * code-to-glyph table and width runs. DisableToolbox handles dictionaries read directly,
 * CleanServer handles those with a DescendantFonts array (through UncheckQueue), and ResolveSymbol
 * handles those defined by FontMatrix, FontBBox and CharProcs. SortActivator picks where the font
 * program comes from: a substitution entry, an embedded FontFile stream, or a lookup by name.
 * Loads from substitution entries are cached in PdfFontSubstitution.SortActivator, so fonts with
 * the same key share one TestFile. EnableXmlFile must run before IncreaseLine, because the
 * fallback width lookup reads the glyph names that EnableXmlFile stores in OrderResource.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Graphics.Fonts.Otf;
using MivaFen.Core.Encodings;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Holds only static helpers; no instance state is read or written, so the empty constructor
	/// creates nothing useful.
	/// </summary>
	internal class PageOptions
	{
		
		public PageOptions()
		{
			
		}
		
		/// <summary>
		/// Builds an ActionTree for a dictionary read directly. It returns null when no font
		/// program could be resolved, so callers must handle a null result.
		/// </summary>
		internal static ActionTree DisableToolbox(PdfCosDictionary categoryList, PdfFontSubstitution parentValues)
		{
			string text = categoryList.GetKeyValueAsString(PdfNames.BaseFont, "");
			string text2 = categoryList.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is absent or is not a dictionary. It only matters on the
			// no-descriptor path, where ViewPath passes it through as the last QuoteMethod
			// argument.
			bool flag = !(categoryList[PdfNames.Encoding] is PdfCosDictionary);
			ActionTree fontResolver = new ActionTree();
			PdfCosDictionary pdfCosDictionary = categoryList[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (!(pdfCosDictionary != null))
			{
				// One specific BaseFont forces the flag on, whatever Encoding holds.
				if (text == FormContext.CleanServer(35695))
				{
					flag = true;
				}
				ViewPath(fontResolver, text, false, flag);
			}
			else
			{
				SortActivator(fontResolver, pdfCosDictionary, text, text2, false, parentValues);
			}
			// EnableXmlFile and IncreaseLine both dereference ResolveSymbol, so they must not run
			// without a loaded font program.
			if (fontResolver.TestFile.ResolveSymbol == null)
			{
				return null;
			}
			// The order matters: the IncreaseLine fallback reads the OrderResource names that
			// EnableXmlFile has just stored.
			EnableXmlFile(fontResolver, categoryList);
			IncreaseLine(fontResolver, categoryList);
			return fontResolver;
		}
		
		/// <summary>
		/// Builds an ActionTree for a dictionary with DescendantFonts. Only element 0 of the array
		/// is examined. It returns null if the array is missing or empty, or if the descendant's
		/// Subtype is neither of the two accepted values.
		/// </summary>
		internal static ActionTree CleanServer(PdfCosDictionary categoryList, PdfFontSubstitution parentValues)
		{
			PdfCosArray pdfCosArray = categoryList[PdfNames.DescendantFonts] as PdfCosArray;
			if (pdfCosArray == null || pdfCosArray.Length == 0)
			{
				return null;
			}
			PdfCosDictionary pdfCosDictionary = pdfCosArray[0] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				return null;
			}
			string text = pdfCosDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			if (text != FormContext.CleanServer(40102))
			{
				if (text != FormContext.CleanServer(40129))
				{
					return null;
				}
			}
			PdfCosObject encodingObj = categoryList[PdfNames.Encoding];
			PdfCosStream pdfCosStream = categoryList[PdfNames.ToUnicode] as PdfCosStream;
			string keyValueAsString = categoryList.GetKeyValueAsString(PdfNames.BaseFont, "");
			string keyValueAsString2 = pdfCosDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the descendant dictionary itself. UncheckQueue then reads BaseFont
			// from the descendant, so it sees the parent's name.
			if (keyValueAsString != keyValueAsString2)
			{
				pdfCosDictionary[PdfNames.BaseFont] = new PdfCosName(keyValueAsString);
			}
			return UncheckQueue(pdfCosDictionary, encodingObj, pdfCosStream, parentValues);
		}

		
		/// <summary>
		/// Copies the descriptor metrics into the ActionTree, then fills TestFile from the first
		/// source that applies, in this order: a fixed substitution key, BaseFont plus a suffix,
		/// the embedded FontFile/FontFile2/FontFile3 stream, BaseFont as a key, a second fixed key,
		/// a name lookup, or DisableBuilder. When syncObjectEnabled is true (the UncheckQueue
		/// path), the name-lookup branch and the final fallback are skipped.
		/// </summary>
		private static void SortActivator(ActionTree categoryList, PdfCosDictionary parentValues, string nodeCache, string variableID, bool syncObjectEnabled, PdfFontSubstitution pathCache)
		{
			string text = nodeCache;
			// An empty BaseFont falls back to the descriptor's FontName for loading. The
			// substitution lookups below still use the original nodeCache, so with no BaseFont the
			// keys are "" and "" plus the suffix.
			if (text == "")
			{
				text = parentValues.GetKeyValueAsString(PdfNames.FontName, "");
			}
			// The integer Flags value is kept. EnableXmlFile tests bit value 4, which is the PDF
			// Symbolic flag.
			categoryList.CheckStore = (int)parentValues.GetKeyValueAsNumber(PdfNames.Flags, 0.0);
			categoryList.HideResource = parentValues.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0.0);
			categoryList.DeployTextFile = parentValues.GetKeyValueAsNumber(PdfNames.Ascent, 0.0);
			categoryList.DeleteContext = parentValues.GetKeyValueAsNumber(PdfNames.Descent, 0.0);
			categoryList.UncheckDisk = parentValues.GetKeyValueAsNumber(PdfNames.CapHeight, 0.0);
			categoryList.ResolveAspect = parentValues.GetKeyValueAsNumber(PdfNames.XHeight, 0.0);
			categoryList.CopyPartition = parentValues.GetKeyValueAsNumber(PdfNames.MissingWidth, 0.0);
			PdfCosStream pdfCosStream = parentValues[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream pdfCosStream2 = parentValues[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream pdfCosStream3 = parentValues[PdfNames.FontFile3] as PdfCosStream;
			// If several FontFile streams are present, FontFile wins, then FontFile2, then
			// FontFile3.
			PdfCosStream pdfCosStream4 = pdfCosStream != null ? pdfCosStream : (pdfCosStream2 != null ? pdfCosStream2 : pdfCosStream3);
			// Marks the font as embedded. The substitution branches below clear the mark again, so
			// later encoding choices treat those fonts as not embedded.
			categoryList.DisposeBuilder = (pdfCosStream4 != null);
			if (pathCache != null && pathCache.Mappings.ContainsKey(FormContext.CleanServer(40156)))
			{
				// The first font that reaches a key loads the program and registers its own
				// ActionTree. Later fonts with the same key only copy that TestFile, so the mapped
				// stream is parsed once.
				if (!pathCache.SortActivator.ContainsKey(FormContext.CleanServer(40156)))
				{
					DisconnectConnection(categoryList, text, variableID, pathCache.Mappings[FormContext.CleanServer(40156)], false, syncObjectEnabled);
					pathCache.SortActivator[FormContext.CleanServer(40156)] = categoryList;
				}
				categoryList.TestFile = pathCache.SortActivator[FormContext.CleanServer(40156)].TestFile;
				categoryList.DisposeBuilder = false;
			}
			else if (pathCache != null && pathCache.Mappings.ContainsKey(nodeCache + FormContext.CleanServer(40209)))
			{
				if (!pathCache.SortActivator.ContainsKey(nodeCache + FormContext.CleanServer(40209)))
				{
					DisconnectConnection(categoryList, text, variableID, pathCache.Mappings[nodeCache + FormContext.CleanServer(40209)], false, syncObjectEnabled);
					pathCache.SortActivator[nodeCache + FormContext.CleanServer(40209)] = categoryList;
				}
				categoryList.TestFile = pathCache.SortActivator[nodeCache + FormContext.CleanServer(40209)].TestFile;
				categoryList.DisposeBuilder = false;
			}
			else if (pdfCosStream4 != null)
			{
				// The five-argument overload takes Subtype from the stream dictionary when present
				// and sets DisposeBuilder to true.
				DisconnectConnection(categoryList, text, variableID, pdfCosStream4, syncObjectEnabled);
			}
			else if (pathCache != null && pathCache.Mappings.ContainsKey(nodeCache))
			{
				if (!pathCache.SortActivator.ContainsKey(nodeCache))
				{
					DisconnectConnection(categoryList, text, variableID, pathCache.Mappings[nodeCache], false, syncObjectEnabled);
					pathCache.SortActivator[nodeCache] = categoryList;
				}
				categoryList.TestFile = pathCache.SortActivator[nodeCache].TestFile;
				categoryList.DisposeBuilder = false;
			}
			else if (pathCache != null && pathCache.Mappings.ContainsKey(FormContext.CleanServer(40246)))
			{
				if (!pathCache.SortActivator.ContainsKey(FormContext.CleanServer(40246)))
				{
					DisconnectConnection(categoryList, text, variableID, pathCache.Mappings[FormContext.CleanServer(40246)], false, syncObjectEnabled);
					pathCache.SortActivator[FormContext.CleanServer(40246)] = categoryList;
				}
				categoryList.TestFile = pathCache.SortActivator[FormContext.CleanServer(40246)].TestFile;
				categoryList.DisposeBuilder = false;
			}
			else if (!syncObjectEnabled && DockingPaneSite.DeployTemplate(text) && variableID != FormContext.CleanServer(1008))
			{
				ViewPath(categoryList, nodeCache, true, false);
			}
			else
			{
				DisableBuilder(categoryList, nodeCache, variableID, true, syncObjectEnabled);
			}
			// If nothing loaded, non-composite fonts fall back to one fixed name. Composite fonts
			// keep the empty result, and UncheckQueue then returns null.
			if (categoryList.TestFile == null || categoryList.TestFile.ResolveSymbol == null)
			{
				if (!syncObjectEnabled)
				{
					ViewPath(categoryList, FormContext.CleanServer(40263), false, false);
				}
			}
		}
		
		/// <summary>
		/// Loads a font by name only, with no stream. It replaces the descriptor Flags in
		/// CheckStore with the loaded font's HideRegistry value.
		/// </summary>
		private static void ViewPath(ActionTree categoryList, string parentValues, bool nodeCache, bool variableID)
		{
			categoryList.DisposeBuilder = false;
			categoryList.TestFile = ActivityQueue.QuoteMethod(null, "", parentValues, 0, true, false, variableID);
			if (categoryList.TestFile.ResolveSymbol != null)
			{
				categoryList.CheckStore = categoryList.TestFile.ResolveSymbol.HideRegistry;
			}
		}
		
		/// <summary>
		/// Loads by name, passing the Subtype (nodeCache) as the second QuoteMethod argument and
		/// the composite flag as the sixth.
		/// </summary>
		private static void DisableBuilder(ActionTree categoryList, string parentValues, string nodeCache, bool variableID, bool syncObjectEnabled)
		{
			categoryList.DisposeBuilder = false;
			categoryList.TestFile = ActivityQueue.QuoteMethod(null, nodeCache, parentValues, 0, true, syncObjectEnabled, false);
		}
		
		/// <summary>
		/// The Subtype from the stream dictionary overrides the caller's one only if the key
		/// exists. The decoded stream is then parsed, and the result counts as embedded.
		/// </summary>
		private static bool DisconnectConnection(ActionTree categoryList, string parentValues, string nodeCache, PdfCosStream variableID, bool syncObjectEnabled)
		{
			nodeCache = variableID.GetKeyValueAsString(PdfNames.Subtype, nodeCache);
			Stream decodedStream = variableID.DecodedStream;
			return DisconnectConnection(categoryList, parentValues, nodeCache, decodedStream, true, syncObjectEnabled);
		}
		
		/// <summary>
		/// Saves the stream Position and restores it afterwards. A stream held in substitution
		/// Mappings can therefore be read again by a later font from the same start point.
		/// </summary>
		private static bool DisconnectConnection(ActionTree categoryList, string parentValues, string nodeCache, Stream variableID, bool syncObjectEnabled, bool pathCache)
		{
			long position = variableID.Position;
			categoryList.DisposeBuilder = syncObjectEnabled;
			categoryList.TestFile = ActivityQueue.QuoteMethod(variableID, nodeCache, parentValues, 0, true, pathCache, false);
			variableID.Position = position;
			return categoryList.TestFile != null;
		}
		
		/// <summary>
		/// Picks a cmap subtable, builds 256 glyph names from Encoding, and resolves each code to a
		/// glyph id. The results go into OrderResource and CloneProcess, and a fresh OpenMethod is
		/// set.
		/// </summary>
		private static void EnableXmlFile(ActionTree categoryList, PdfCosDictionary parentValues)
		{
			MemoryService testFile = categoryList.TestFile.ResolveSymbol;
			int num = 0;
			bool flag = (categoryList.CheckStore & 4) == 4;
			OtfEncodingRecordTable otfEncodingRecordTable = null;
			// The first encoding record is the default. It is replaced only if the loop finds a
			// preferred one.
			if (testFile.PrintTeltanex != null)
			{
				if (testFile.PrintTeltanex.Length != 0)
				{
					otfEncodingRecordTable = testFile.PrintTeltanex[0];
				}
			}
			BuilderService formatTreeNode = testFile.FormatTreeNode;
			if (testFile.PrintTeltanex != null)
			{
				num = 0;
				// Every record is checked, so the last matching record wins. In one mode, platform
				// 7 or (3,1) qualifies. In the other, (1,0), (3,1), or (3,0) for symbolic fonts
				// qualifies. OpenType platform 1 is Macintosh and 3 is Windows.
				while (num < testFile.PrintTeltanex.Length)
				{
					OtfEncodingRecordTable otfEncodingRecordTable2 = testFile.PrintTeltanex[num];
					if (formatTreeNode == BuilderService.parentValues)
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
					else if (formatTreeNode == BuilderService.categoryList)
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
							if (otfEncodingRecordTable2.PlatformID == 3)
							{
								if (otfEncodingRecordTable2.EncodingID == 0)
								{
									otfEncodingRecordTable = otfEncodingRecordTable2;
								}
							}
						}
					}
					num++;
				}
			}
			if (otfEncodingRecordTable != null)
			{
				testFile.UnregisterResource = otfEncodingRecordTable;
			}
			int num2 = 0;
			// array holds the glyph id for each byte code, and array2 holds the glyph name for
			// each code (null means none).
			ushort[] array = new ushort[256];
			string[] array2 = new string[256];
			PdfCosName pdfCosName = parentValues[PdfNames.Encoding] as PdfCosName;
			if (pdfCosName != null)
			{
				array2 = CommandLoader.UncheckQueue(pdfCosName.Value);
			}
			else
			{
				PdfCosDictionary pdfCosDictionary = parentValues[PdfNames.Encoding] as PdfCosDictionary;
				if (pdfCosDictionary != null)
				{
					PdfCosName pdfCosName2 = pdfCosDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (pdfCosName2 != null)
					{
						// If BaseEncoding is missing and the font is embedded or symbolic, array2
						// stays all null, and only Differences can fill it.
						array2 = CommandLoader.UncheckQueue(pdfCosName2.Value);
					}
					else if (!categoryList.DisposeBuilder && !flag)
					{
						array2 = CommandLoader.UncheckQueue(FormContext.CleanServer(35588));
					}
					PdfCosArray pdfCosArray = pdfCosDictionary[PdfNames.Differences] as PdfCosArray;
					if (pdfCosArray != null)
					{
						// A number resets the current code; each name after it fills one slot and
						// moves to the next. For example, [32 /space /exclam 65 /A] sets codes 32,
						// 33 and 65. Each stored value drops its first character, so "/A" becomes
						// "A". Codes outside 0..255, and names one character long, are skipped
						// without advancing.
						for (num = 0; num < pdfCosArray.Length; num++)
						{
							PdfCosNumber pdfCosNumber = pdfCosArray[num] as PdfCosNumber;
							if (pdfCosNumber != null)
							{
								num2 = (int)pdfCosNumber.Value;
							}
							PdfCosName pdfCosName3 = pdfCosArray[num] as PdfCosName;
							if (pdfCosName3 != null && num2 >= 0 && num2 < array2.Length)
							{
								if (pdfCosName3.Value.Length > 1)
								{
									array2[num2++] = pdfCosName3.Value.Substring(1);
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding entry, an embedded font in the first mode keeps its own
					// built-in names. Non-embedded, non-symbolic fonts get the default table.
					// Otherwise, two specific CheckDockingPane values select one of two fixed
					// tables.
					if (categoryList.DisposeBuilder && categoryList.TestFile.ResolveSymbol.FormatTreeNode == BuilderService.parentValues)
					{
						array2 = ((ActivatorContext)categoryList.TestFile.ResolveSymbol).OrderResource;
					}
					else if (!categoryList.DisposeBuilder && !flag)
					{
						array2 = CommandLoader.UncheckQueue(FormContext.CleanServer(35588));
					}
					else if (categoryList.TestFile.ResolveSymbol.CheckDockingPane == FormContext.CleanServer(40286))
					{
						array2 = CommandLoader.UncheckQueue(FormContext.CleanServer(1073));
					}
					else if (categoryList.TestFile.ResolveSymbol.CheckDockingPane == FormContext.CleanServer(40299))
					{
						array2 = CommandLoader.UncheckQueue(FormContext.CleanServer(35695));
					}
				}
			}
			testFile.OrderResource = array2;
			num = 0;
			// Each code starts at ExitPackage(code). This value remains wherever the name-based
			// passes below set nothing.
			while (num < 256)
			{
				array[num] = (ushort)testFile.ExitPackage(num);
				num++;
			}
			string keyValueAsString = parentValues.GetKeyValueAsString(PdfNames.Subtype, "");
			// The font Subtype overrides the loaded font's FormatTreeNode mode. Subtypes other
			// than those listed keep the font's own mode.
			if (keyValueAsString == FormContext.CleanServer(978) || keyValueAsString == FormContext.CleanServer(991))
			{
				formatTreeNode = BuilderService.parentValues;
				if (testFile is LineSite)
				{
					formatTreeNode = (testFile as LineSite).RebuildEditor;
				}
				if (testFile is ActivatorProvider)
				{
					formatTreeNode = BuilderService.categoryList;
				}
			}
			else if (keyValueAsString == FormContext.CleanServer(1008))
			{
				if (testFile is DockingPaneSite || testFile is DeploymentDesigner)
				{
					formatTreeNode = BuilderService.parentValues;
				}
				else if (testFile is LineSite)
				{
					formatTreeNode = (testFile as LineSite).RebuildEditor;
				}
				else
				{
					formatTreeNode = BuilderService.categoryList;
				}
			}
			else if (keyValueAsString == FormContext.CleanServer(40102))
			{
				formatTreeNode = BuilderService.parentValues;
			}
			else if (keyValueAsString == FormContext.CleanServer(40129))
			{
				formatTreeNode = BuilderService.categoryList;
			}
			if (formatTreeNode == BuilderService.parentValues)
			{
				// In this mode, each named code is looked up by glyph name through EnableStore.
				num = 0;
				while (num < 256)
				{
					if (array2[num] != null)
					{
						array[num] = (ushort)testFile.EnableStore(array2[num]);
					}
					num++;
				}
			}
			else if (formatTreeNode == BuilderService.categoryList)
			{
				// A non-symbolic font with a Windows subtable maps each name to a character code
				// through the Adobe glyph list, then to a glyph. A name the list does not know
				// gives glyph 0.
				if (!flag && testFile.UnregisterResource != null && testFile.UnregisterResource.PlatformID == 3)
				{
					num = 0;
					while (num < 256)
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
								array[num] = (ushort)testFile.ExitPackage(num3);
							}
						}
						num++;
					}
				}
				else if (!flag && testFile.UnregisterResource != null && testFile.UnregisterResource.PlatformID == 1)
				{
					num = 0;
					while (num < 256)
					{
						if (array2[num] != null)
						{
							// With a Macintosh subtable, the name's position in the
							// CommandLoader.nodeCache table is used as the code. A result of 0 or
							// less (not found, or the first slot) falls back to EnableStore.
							num2 = Array.IndexOf<string>(CommandLoader.nodeCache, array2[num]);
							if (num2 <= 0)
							{
								array[num] = (ushort)testFile.EnableStore(array2[num]);
							}
							else
							{
								array[num] = (ushort)testFile.ExitPackage(num2);
							}
						}
						num++;
					}
				}
				else if (testFile.UnregisterResource == null || testFile.UnregisterResource.Encoding != PdfFontEncoding.Symbolic)
				{
					num = 0;
					while (num < 256)
					{
						if (array2[num] != null)
						{
							array[num] = (ushort)testFile.EnableStore(array2[num]);
							if (array[num] == 0)
							{
								array[num] = (ushort)testFile.ExitPackage(num);
							}
						}
						num++;
					}
				}
			}
			// Every code that has a glyph but no name gets one, taken from OrderResource or else
			// from the default CommandLoader.syncObjectEnabled table.
			num = 0;
			while (num < 256)
			{
				if (array[num] != 0)
				{
					if (array2[num] == null)
					{
						if (testFile.OrderResource != null && testFile.OrderResource[num] != null)
						{
							array2[num] = testFile.OrderResource[num];
						}
						else
						{
							array2[num] = CommandLoader.syncObjectEnabled[num];
						}
					}
				}
				num++;
			}
			testFile.OrderResource = array2;
			categoryList.CloneProcess = array;
			categoryList.OpenMethod = StubInfo.SearchView(true, 1);
			if (pdfCosName != null)
			{
				categoryList.OpenMethod.EnableXmlFile = pdfCosName.Value;
			}
		}
		
		private static void IncreaseLine(ActionTree categoryList, PdfCosDictionary parentValues)
		{
			PageOptions.IncreaseLine(categoryList, parentValues, 1.0);
		}
		
		private static void IncreaseLine(ActionTree categoryList, PdfCosDictionary parentValues, double nodeCache)
		{
			// Writes the truncated MissingWidth into slot 2 of the existing AddSolution array.
			// This happens before the no-Widths branch may replace that array.
			categoryList.AddSolution[2] = (ushort)categoryList.CopyPartition;
			PdfCosArray pdfCosArray = parentValues[PdfNames.Widths] as PdfCosArray;
			if (pdfCosArray != null)
			{
				int num = (int)parentValues.GetKeyValueAsNumber(PdfNames.FirstChar, 0.0);
				int num2 = (int)parentValues.GetKeyValueAsNumber(PdfNames.LastChar, 0.0);
				// A negative FirstChar, a LastChar above 255, or a reversed range collapses to the
				// single code 0.
				if (num < 0 || num2 > 255 || num > num2)
				{
					num = (num2 = 0);
				}
				int num3 = 0;
				// Stores one [first, last, width] triple per code, and is sized from the range,
				// not from Widths. If Widths is shorter, the trailing triples stay zero. For
				// example, FirstChar 32, LastChar 33 and Widths [250 333] give
				// [32,32,250,33,33,333].
				categoryList.CopyPlugin = new int[3 * (num2 - num + 1)];
				int num4 = num2 - num + 1;
				if (num4 > pdfCosArray.Length)
				{
					num4 = pdfCosArray.Length;
				}
				for (int i = 0; i < num4; i++)
				{
					// The scale is 1.0 for fonts read directly. For ResolveSymbol it is M11*1000,
					// so M11 0.01 turns a width of 50 into 500.
					num3 = (int)((double)pdfCosArray.GetElementAsNumber(i) * nodeCache);
					categoryList.CopyPlugin[3 * i] = i + num;
					categoryList.CopyPlugin[3 * i + 1] = i + num;
					categoryList.CopyPlugin[3 * i + 2] = num3;
				}
			}
			else
			{
				// With no Widths, the default run covers codes 0..65535 at width 1000. Per-glyph
				// widths come from DockingPaneSite.DisconnectDeployment, using the glyph names
				// that EnableXmlFile stored.
				categoryList.AddSolution = new int[]
				{
					0,
					65535,
					1000
				};
				string text = parentValues.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (text == "")
				{
					text = FormContext.CleanServer(944);
				}
				categoryList.CopyPlugin = DockingPaneSite.DisconnectDeployment(text, categoryList.TestFile.ResolveSymbol.OrderResource);
			}
		}
		
		/// <summary>
		/// Builds the ActionTree for a descendant dictionary. It sets the CMap (OpenMethod), the
		/// CID-to-glyph map and the W/W2 runs. It returns null without a FontDescriptor or a loaded
		/// font program.
		/// </summary>
		private static ActionTree UncheckQueue(PdfCosDictionary categoryList, PdfCosObject parentValues, PdfCosStream nodeCache, PdfFontSubstitution variableID)
		{
			ActionTree fontResolver = new ActionTree();
			PdfCosDictionary pdfCosDictionary = categoryList[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (pdfCosDictionary == null)
			{
				return null;
			}
			string empty = string.Empty;
			PdfCosDictionary pdfCosDictionary2 = categoryList[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (pdfCosDictionary2 != null)
			{
				string keyValueAsString = pdfCosDictionary2.GetKeyValueAsString(PdfNames.Registry, "");
				string keyValueAsString2 = pdfCosDictionary2.GetKeyValueAsString(PdfNames.Ordering, "");
				// Joins Registry and Ordering with a fixed separator. The result is compared below
				// to pick a DisableDialog table.
				empty = keyValueAsString + FormContext.CleanServer(35585) + keyValueAsString2;
			}
			PdfCosName pdfCosName = parentValues as PdfCosName;
			// A named Encoding is one of two built-in maps or a lookup by name. A stream is first
			// matched on CMapName, and otherwise parsed through StubInfo.CheckStore.
			if (pdfCosName != null)
			{
				if (pdfCosName.Value == FormContext.CleanServer(40324))
				{
					fontResolver.OpenMethod = StubInfo.SearchView(true, 2);
				}
				else if (pdfCosName.Value == FormContext.CleanServer(40347))
				{
					fontResolver.OpenMethod = StubInfo.SearchView(false, 2);
				}
				else
				{
					fontResolver.OpenMethod = StubInfo.UncheckDisk(pdfCosName.Value);
				}
			}
			else if (parentValues is PdfCosStream)
			{
				PdfCosName pdfCosName2 = (parentValues as PdfCosStream)[PdfNames.CMapName] as PdfCosName;
				if (pdfCosName2 != null)
				{
					if (pdfCosName2.Value == FormContext.CleanServer(40370))
					{
						fontResolver.OpenMethod = StubInfo.UncheckDisk(FormContext.CleanServer(40389));
					}
					else if (pdfCosName2.Value == FormContext.CleanServer(40410))
					{
						fontResolver.OpenMethod = StubInfo.SearchView(true, 2);
					}
				}
				if (fontResolver.OpenMethod == null)
				{
					fontResolver.OpenMethod = StubInfo.CheckStore(parentValues as PdfCosStream);
				}
			}
			string text = categoryList.GetKeyValueAsString(PdfNames.Subtype, "");
			// Composite mode (true) stops SortActivator from falling back to a lookup by name.
			SortActivator(fontResolver, pdfCosDictionary, categoryList.GetKeyValueAsString(PdfNames.BaseFont, ""), text, true, variableID);
			MemoryService resolveSymbol = fontResolver.TestFile.ResolveSymbol;
			if (resolveSymbol == null)
			{
				return null;
			}
			BuilderService formatTreeNode = resolveSymbol.FormatTreeNode;
			PdfCosStream pdfCosStream = categoryList[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (pdfCosStream != null)
			{
				PdfStream decodedStream = pdfCosStream.DecodedStream;
				// Each entry is two bytes, high byte first. For example, bytes 00 05 01 02 give
				// [5, 258]. An odd final byte is ignored.
				fontResolver.CloneProcess = new ushort[decodedStream.Length / 2L];
				for (int i = 0; i < fontResolver.CloneProcess.Length; i++)
				{
					fontResolver.CloneProcess[i] = (ushort)((decodedStream.ReadByte() << 8) + decodedStream.ReadByte());
				}
			}
			else if (!fontResolver.DisposeBuilder)
			{
				resolveSymbol.CheckDeployment();
				if (empty == FormContext.CleanServer(40431))
				{
					fontResolver.DisableDialog = StubInfo.UncheckDisk(FormContext.CleanServer(40546));
				}
				else if (empty == FormContext.CleanServer(40452))
				{
					fontResolver.DisableDialog = StubInfo.UncheckDisk(FormContext.CleanServer(40579));
				}
				else if (empty == FormContext.CleanServer(40471))
				{
					fontResolver.DisableDialog = StubInfo.UncheckDisk(FormContext.CleanServer(40610));
				}
				else if (empty == FormContext.CleanServer(40496))
				{
					fontResolver.DisableDialog = StubInfo.UncheckDisk(FormContext.CleanServer(40647));
				}
				else if (empty == FormContext.CleanServer(40521))
				{
					fontResolver.DisableDialog = StubInfo.UncheckDisk(FormContext.CleanServer(40684));
				}
			}
			fontResolver.CloneGroup = fontResolver.OpenMethod.UncheckQueue;
			// For these two modes, CloneProcess is rebuilt by reading the map again with
			// PdfNumberReader.ReadUShort, which replaces the array filled above.
			if (formatTreeNode == BuilderService.categoryList || formatTreeNode == BuilderService.nodeCache)
			{
				PdfCosStream pdfCosStream2 = categoryList[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (pdfCosStream2 != null)
				{
					byte[] buffer = new byte[64];
					PdfStream decodedStream2 = pdfCosStream2.DecodedStream;
					fontResolver.CloneProcess = new ushort[decodedStream2.Length / 2L];
					for (int i = 0; i < fontResolver.CloneProcess.Length; i++)
					{
						fontResolver.CloneProcess[i] = PdfNumberReader.ReadUShort(decodedStream2, buffer);
					}
				}
			}
			// DW defaults to 1000. It becomes the catch-all run for CIDs 0..65535.
			ushort keyValueAsNumber = (ushort)categoryList.GetKeyValueAsNumber(PdfNames.DW, 1000.0);
			fontResolver.AddSolution = new int[]
			{
				0,
				65535,
				(int)keyValueAsNumber
			};
			PdfCosArray pdfCosArray = categoryList[PdfNames.W] as PdfCosArray;
			if (pdfCosArray != null)
			{
				int num = 0;
				PdfCosArray pdfCosArray2 = null;
				List<int> list = new List<int>();
				int num2 = 0;
				int length = pdfCosArray.Length;
				// W accepts "c [w1 w2 …]" (one triple per CID) and "cfirst clast w". The insertion
				// point is found by scanning back three at a time, so runs stay sorted by start.
				// For example, [10 12 700 1 [500]] gives [1,1,500,10,12,700]. An incomplete tail
				// ends the parse.
				for (int i = 0; i < length; i++)
				{
					if (i + 1 >= length)
					{
						break;
					}
					num = (int)((ushort)pdfCosArray.GetElementAsNumber(i));
					pdfCosArray2 = (pdfCosArray[i + 1] as PdfCosArray);
					num2 = list.Count;
					for (int j = list.Count - 3; j >= 0; j -= 3)
					{
						if (num >= list[j])
						{
							break;
						}
						num2 = j;
					}
					if (pdfCosArray2 != null)
					{
						int length2 = pdfCosArray2.Length;
						for (int k = 0; k < length2; k++)
						{
							int num3 = (int)pdfCosArray2.GetElementAsNumber(k);
							list.Insert(num2++, (int)((ushort)(num + k)));
							list.Insert(num2++, (int)((ushort)(num + k)));
							list.Insert(num2++, num3);
						}
						i++;
					}
					else
					{
						if (i + 2 >= length)
						{
							break;
						}
						int num4 = (int)pdfCosArray.GetElementAsNumber(i + 1);
						int num3 = (int)pdfCosArray.GetElementAsNumber(i + 2);
						list.Insert(num2++, num);
						list.Insert(num2++, num4);
						list.Insert(num2++, num3);
						i += 2;
					}
				}
				if (list.Count > 0)
				{
					// When the first run does not start at CID 0, a zero triple [0,0,0] is put in
					// front.
					if (list[0] != 0)
					{
						list.InsertRange(0, new int[3]);
					}
				}
				fontResolver.CopyPlugin = list.ToArray();
			}
			// W2 is parsed the same way with five-value runs [start, end, w1y, vx, vy]. The array
			// form reads three numbers per CID and ignores any leftover elements. The range form
			// needs four values after the start.
			PdfCosArray pdfCosArray3 = categoryList[PdfNames.W2] as PdfCosArray;
			if (pdfCosArray3 != null)
			{
				int num5 = 0;
				PdfCosArray pdfCosArray4 = null;
				List<int> list2 = new List<int>();
				int num6 = 0;
				int length3 = pdfCosArray3.Length;
				for (int i = 0; i < length3; i++)
				{
					if (i + 1 >= length3)
					{
						break;
					}
					num5 = (int)((ushort)pdfCosArray3.GetElementAsNumber(i));
					pdfCosArray4 = (pdfCosArray3[i + 1] as PdfCosArray);
					num6 = list2.Count;
					for (int j = list2.Count - 5; j >= 0; j -= 5)
					{
						if (num5 >= list2[j])
						{
							break;
						}
						num6 = j;
					}
					if (pdfCosArray4 != null)
					{
						int num7 = pdfCosArray4.Length / 3;
						for (int j = 0; j < num7; j++)
						{
							int num8 = (int)pdfCosArray4.GetElementAsNumber(3 * j);
							int num9 = (int)pdfCosArray4.GetElementAsNumber(3 * j + 1);
							int num10 = (int)pdfCosArray4.GetElementAsNumber(3 * j + 2);
							list2.Insert(num6++, (int)((ushort)(num5 + j)));
							list2.Insert(num6++, (int)((ushort)(num5 + j)));
							list2.Insert(num6++, num8);
							list2.Insert(num6++, num9);
							list2.Insert(num6++, num10);
						}
						i++;
					}
					else
					{
						if (i + 4 >= length3)
						{
							break;
						}
						int num11 = (int)pdfCosArray3.GetElementAsNumber(i + 1);
						int num8 = (int)pdfCosArray3.GetElementAsNumber(i + 2);
						int num9 = (int)pdfCosArray3.GetElementAsNumber(i + 3);
						int num10 = (int)pdfCosArray3.GetElementAsNumber(i + 4);
						list2.Insert(num6++, num5);
						list2.Insert(num6++, num11);
						list2.Insert(num6++, num8);
						list2.Insert(num6++, num9);
						list2.Insert(num6++, num10);
						i += 4;
					}
				}
				if (list2.Count > 0)
				{
					if (list2[0] != 0)
					{
						list2.InsertRange(0, new int[5]);
					}
				}
				fontResolver.SplitBitmap = list2.ToArray();
			}
			return fontResolver;
		}
		
		/// <summary>
		/// Builds an ActionTree for a dictionary with FontMatrix, FontBBox and CharProcs. It loads
		/// a fixed font by name and treats it as a FormInvoker. FontMatrix is used only with
		/// exactly 6 entries, and FontBBox only with exactly 4.
		/// </summary>
		internal static ActionTree ResolveSymbol(PdfCosDictionary categoryList)
		{
			ActionTree ats = new ActionTree
			{
				TestFile = ActivityQueue.QuoteMethod(null, FormContext.CleanServer(1027), "", 0, false, false, false)
			};
			FormInvoker formInvoker = ats.TestFile.ResolveSymbol as FormInvoker;
			PdfCosArray pdfCosArray = categoryList[PdfNames.FontMatrix] as PdfCosArray;
			if (pdfCosArray != null && pdfCosArray.Length == 6)
			{
				double[] array = MemoryOptions.CleanServer(pdfCosArray);
				formInvoker.ResolveEmulator = new PdfMatrix(array[0], array[1], array[2], array[3], array[4], array[5]);
			}
			PdfCosArray pdfCosArray2 = categoryList[PdfNames.FontBBox] as PdfCosArray;
			if (pdfCosArray2 != null)
			{
				if (pdfCosArray2.Length == 4)
				{
					formInvoker.ExtractClient = MemoryOptions.CleanServer(pdfCosArray2);
				}
			}
			// The box is mapped through the matrix even when neither key was given, using whatever
			// the FormInvoker already holds.
			formInvoker.ExtractClient = formInvoker.ResolveEmulator.TransformRectangle(formInvoker.ExtractClient[0], formInvoker.ExtractClient[1], formInvoker.ExtractClient[2], formInvoker.ExtractClient[3]);
			EnableXmlFile(ats, categoryList);
			// Widths are scaled by M11*1000, so a matrix with M11 0.001 leaves them unchanged.
			IncreaseLine(ats, categoryList, formInvoker.ResolveEmulator.M11 * 1000.0);
			PdfCosDictionary pdfCosDictionary = categoryList[PdfNames.CharProcs] as PdfCosDictionary;
			if (pdfCosDictionary != null)
			{
				// CharProcs is handed over last, after the encoding and widths are in place.
				formInvoker.DeploySolution(pdfCosDictionary);
			}
			return ats;
		}
	}
}
