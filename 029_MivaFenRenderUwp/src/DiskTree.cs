/*
 * Turns a PDF font dictionary into an XmlFileTree holding a loaded font program, a code-to-glyph
 * table, glyph names, a character-code CMap and width tables. ExitDatabase handles fonts described
 * by a single dictionary, QuoteNode handles fonts with a CIDFontType0 or CIDFontType2 descendant
 * through CloseServer, and ReplaceTreeNode handles fonts built from FontMatrix and CharProcs. In
 * each path a font program is chosen first: ExtractAddin, FormatProject, ShowPage or
 * ConnectProject put it in result.EditDomain through TreeNodeTree.ChangeTeltanex, taking it from
 * an embedded stream, a substitution mapping or a font name. OrderStore and ClosePage then build
 * the glyph and width tables, and both read EditDomain.CloseServer.
 * PdfFontSubstitution.ExtractAddin is shared state that caches one result per mapping key, so
 * later fonts reuse the same EditDomain.
 */
using System;
using System.Collections.Generic;
using MivaFen;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Graphics.Fonts.Otf;
using System.IO;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Services;

namespace MivaFen.Render.Uwp
{
	/// <summary>
	/// This class provides services of reading font file
	/// </summary>
	internal class DiskTree
	{
		/// <summary>
		/// This static method reads font file.
		/// </summary>
		/// <param name="fontDictionary">fontDictionary</param>
		/// <param name="pdfFontSubstitution">pdfFontSubstitution</param>
		/// <returns></returns>
        internal static XmlFileTree ExitDatabase(PdfCosDictionary fontDictionary, PdfFontSubstitution pdfFontSubstitution)
        {
            // BaseFont keeps its leading slash, for example "/Helvetica". If it is missing, fn is
            // "" and ExtractAddin falls back to the descriptor's FontName for loading.
            string fn = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
            string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
            // True when Encoding is missing or is a name rather than a dictionary; the value is
            // used only on the branch without a FontDescriptor.
            bool proceedSymbolicCmap = (fontDictionary[PdfNames.Encoding] as PdfCosDictionary) == null;
            XmlFileTree result = new XmlFileTree();

            PdfCosDictionary fdo = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

            if (fdo != null)
            {
                // forceSubstitution is false here, so ExtractAddin may fall back to "/CourierNew"
                // when nothing else loads.
                ExtractAddin(result, fdo, fn, subType, false, pdfFontSubstitution);
            }
            else
            {
                if (fn == "/ZapfDingbats")
                    proceedSymbolicCmap = true;
                FormatProject(result, fn, false, proceedSymbolicCmap);
            }

            // OrderStore and ClosePage both dereference CloseServer, so a font whose program could
            // not be loaded returns null before either of them runs.
            if (result.EditDomain.CloseServer == null)
                return null;

            // OrderStore must run first: it sets CloseServer.EditGroup, and ClosePage passes that
            // array to DatabaseToken.InsertCommand when the font has no Widths array.
            OrderStore(result, fontDictionary);
            ClosePage(result, fontDictionary);

            return result;
        }

		/// <summary>
		/// This static methods reads type0 font
		/// </summary>
		/// <param name="fontDictionary"></param>
		/// <param name="pdfFontSubstitution"></param>
		/// <returns></returns>
		internal static XmlFileTree QuoteNode(PdfCosDictionary fontDictionary, PdfFontSubstitution pdfFontSubstitution)
		{
			var descendantFonts = fontDictionary[PdfNames.DescendantFonts] as PdfCosArray;

			// Only the first descendant font is read; any further entries are ignored.
			if (descendantFonts == null || descendantFonts.Length == 0)
				return null;

			PdfCosDictionary d0 = descendantFonts[0] as PdfCosDictionary;

			if (d0 == null)
				return null;

			string d0Subtype = d0.GetKeyValueAsString(PdfNames.Subtype, "");

			if (d0Subtype != "/CIDFontType0" && d0Subtype != "/CIDFontType2")
				return null; //cid descendant font has unsuported subtype

			PdfCosObject encoding = fontDictionary[PdfNames.Encoding];
			PdfCosStream toUnicode = fontDictionary[PdfNames.ToUnicode] as PdfCosStream;

			string f = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
			string df = d0.GetKeyValueAsString(PdfNames.BaseFont, "");

			// The descendant dictionary is changed in place, so ExtractAddin later loads and looks
			// up mappings under the Type0 font's BaseFont rather than the descendant's.
			if (f != df)
			{
				//substitute font
				d0[PdfNames.BaseFont] = new PdfCosName(f);
			}

			// Encoding comes from the Type0 dictionary, while the descriptor, CIDSystemInfo,
			// CIDToGIDMap and widths are read from the descendant d0.
			return CloseServer(d0, encoding, toUnicode, pdfFontSubstitution);
		}

		/// <summary>
		/// Extracts data, subset tables and other properties from font descriptor
		/// </summary>
		/// <param name="result"></param>
		/// <param name="fontDescriptor"></param>
		/// <param name="fn"></param>
		/// <param name="subType"></param>
		/// <param name="forceSubstitution"></param>
		/// <param name="pdfFontSubstitution"></param>
		private static void ExtractAddin(XmlFileTree result, PdfCosDictionary fontDescriptor, string fn, string subType, bool forceSubstitution, PdfFontSubstitution pdfFontSubstitution)
		{
			// key names the program to load; fn is still used for the substitution mapping lookups
			// below.
			string key = fn;

			if (key == "")
				key = fontDescriptor.GetKeyValueAsString(PdfNames.FontName, "");

			// Flags is kept as an int; OrderStore tests its value-4 bit, which is the PDF Symbolic
			// flag.
			result.OrderNode = (int)fontDescriptor.GetKeyValueAsNumber(PdfNames.Flags, 0);

			result.ChangeConnection = fontDescriptor.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			result.ProcessEmulator = fontDescriptor.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			result.OrderEmulator = fontDescriptor.GetKeyValueAsNumber(PdfNames.Descent, 0);
			result.NavigateRegistry = fontDescriptor.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			result.Build = fontDescriptor.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			// MissingWidth is copied by ClosePage into slot 2 of EnableTextFile.
			result.SearchWindow = fontDescriptor.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream fontFile2 = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream fontFile3 = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;

			// When several are present, FontFile wins over FontFile2, and FontFile2 wins over
			// FontFile3.
			PdfCosStream fontFileDO = (fontFile != null) ? fontFile : ((fontFile2 != null) ? fontFile2 : fontFile3);

			// Marks the font as embedded. The substitution branches below reset it to false, even
			// when the PDF also carries a program.
			result.DetachDockingPane = fontFileDO != null;

			// Branches are tried in order: forced default mapping, forced mapping for this font,
			// embedded program, mapping for this font, default mapping, loading by name, and
			// finally guessing.
			if (pdfFontSubstitution != null)
			{
				if (pdfFontSubstitution.Mappings.ContainsKey("/Default;forcesubstitution"))
				{
					// The first font resolved through a mapping key stores its whole result in the
					// cache; later fonts copy only its EditDomain, so each mapping stream is
					// loaded once per key.
					if (!pdfFontSubstitution.ExtractAddin.ContainsKey("/Default;forcesubstitution"))
					{
						// This calls the Stream overload with osnPathData false. That overload
						// restores the stream position, so the same mapping stream can be read
						// again under a different key.
						var success = ConnectProject(result, key, subType, pdfFontSubstitution.Mappings["/Default;forcesubstitution"], false, forceSubstitution);
						pdfFontSubstitution.ExtractAddin["/Default;forcesubstitution"] = result;
					}

					result.EditDomain = pdfFontSubstitution.ExtractAddin["/Default;forcesubstitution"].EditDomain;
					result.DetachDockingPane = false;
				}
				else if (pdfFontSubstitution.Mappings.ContainsKey(fn + ";forcesubstitution"))
				{
					// The key is the BaseFont with ";forcesubstitution" appended, for example
					// "/Arial;forcesubstitution".
					if (!pdfFontSubstitution.ExtractAddin.ContainsKey(fn + ";forcesubstitution"))
					{
						var success = ConnectProject(result, key, subType, pdfFontSubstitution.Mappings[fn + ";forcesubstitution"], false, forceSubstitution);
						pdfFontSubstitution.ExtractAddin[fn + ";forcesubstitution"] = result;
					}

					result.EditDomain = pdfFontSubstitution.ExtractAddin[fn + ";forcesubstitution"].EditDomain;
					result.DetachDockingPane = false;
				}
				else if (fontFileDO != null)
				{
					//pdf provides embedded font program
					var success = ConnectProject(result, key, subType, fontFileDO, forceSubstitution);
				}
				else if (pdfFontSubstitution.Mappings.ContainsKey(fn))
				{
					// pdf does not provide embedded font program
					// but the table of mappings provides font
					if (!pdfFontSubstitution.ExtractAddin.ContainsKey(fn))
					{
						// Reached only when no forced mapping matched and the PDF has no embedded
						// program.
						var success = ConnectProject(result, key, subType, pdfFontSubstitution.Mappings[fn], false, forceSubstitution);
						pdfFontSubstitution.ExtractAddin[fn] = result;
					}

					result.EditDomain = pdfFontSubstitution.ExtractAddin[fn].EditDomain;
					result.DetachDockingPane = false;
				}
				else if (pdfFontSubstitution.Mappings.ContainsKey("/Default"))
				{
					// Catch-all mapping, used for any non-embedded font that has no mapping of its
					// own.
					if (!pdfFontSubstitution.ExtractAddin.ContainsKey("/Default"))
					{
						var success = ConnectProject(result, key, subType, pdfFontSubstitution.Mappings["/Default"], false, forceSubstitution);
						pdfFontSubstitution.ExtractAddin["/Default"] = result;
					}

					result.EditDomain = pdfFontSubstitution.ExtractAddin["/Default"].EditDomain;
					result.DetachDockingPane = false;
				}
				else if (!forceSubstitution &&
					DatabaseToken.CheckIcon(key) && subType != "/TrueType")
				{
					//embedded symbolic fonts and symbolic type1 standard fonts
					//are selected as-is; no substitution is performed
					FormatProject(result, fn, true, false);
				}
				else
				{
					//perform guessing substituion
					ShowPage(result, fn, subType, true, forceSubstitution);
				}
			}
			else if (fontFileDO != null)
			{
				//pdf provides embedded font program
				var success = ConnectProject(result, key, subType, fontFileDO, forceSubstitution);
			}
			else if (!forceSubstitution &&
				DatabaseToken.CheckIcon(key) && subType != "/TrueType")
			{
				//embedded symbolic fonts and symbolic type1 standard fonts
				//are selected as-is; no substitution is performed
				//fn because the symbolic fonts do not respect made up names
				FormatProject(result, fn, true, false);
			}
			else
			{
				//perform guessing substituion
				ShowPage(result, fn, subType, true, forceSubstitution);
			}

			// The Courier New fallback is skipped when substitution is forced. In that case the
			// CID path in CloseServer sees a null provider and returns null.
			if (result.EditDomain == null || result.EditDomain.CloseServer == null)
			{
				//if for some reason substitution has not occured
				//try to address the font as TrueType that is installed
				//in the system
				if (forceSubstitution == false)
					FormatProject(result, "/CourierNew", false, false);
			}
		}


		/// <summary>
		/// Loads a program by name only, with no stream and an empty subtype. When one is found,
		/// the descriptor Flags are replaced by the provider's EnableIcon, so OrderStore's symbolic
		/// test then uses the program's value.
		/// </summary>
		private static void FormatProject(XmlFileTree result, string fn, bool regularFont, bool proceedSymbolicCmap)
		{
			result.DetachDockingPane = false;

			result.EditDomain = TreeNodeTree.ChangeTeltanex(null, "", fn, 0, true, false, proceedSymbolicCmap);

			if (result.EditDomain.CloseServer != null)
				result.OrderNode = result.EditDomain.CloseServer.EnableIcon;
			
		}


		/// <summary>
		/// The font subtype goes in as the second argument and forceSubstitution is passed through.
		/// DetachDockingPane is false because no embedded data is used.
		/// </summary>
		private static void ShowPage(XmlFileTree result, string fontName, string viewerContextChanged, bool mightBeSymbolic, bool forceSubstitution)
		{
			result.DetachDockingPane = false;
			result.EditDomain = TreeNodeTree.ChangeTeltanex(null, viewerContextChanged, fontName, 0, true, forceSubstitution, false);
		}


		/// <summary>
		/// A Subtype on the font file stream, such as /Type1C or /OpenType on FontFile3, overrides
		/// the font dictionary's subtype; otherwise the passed value is kept.
		/// </summary>
		private static bool ConnectProject(XmlFileTree result, string key, string viewerContextChanged, PdfCosStream fontFileDO, bool forceSubstitution)
		{
			viewerContextChanged = ((PdfCosDictionary)fontFileDO).GetKeyValueAsString(PdfNames.Subtype, viewerContextChanged);

			//read data from PdfStream
			var stream = fontFileDO.DecodedStream;

			// osnPathData true marks the result as using the PDF's own embedded program.
			return ConnectProject(result, key, viewerContextChanged, stream, true, forceSubstitution);
		}

		private static bool ConnectProject(XmlFileTree result, string key, string viewerContextChanged, Stream activeLayerContext, bool osnPathData, bool replaceAddInByDocumentFont)
		{
			// The position is saved and restored around loading, so a cached mapping stream can be
			// reused from the same offset by a later font.
			long pos = activeLayerContext.Position;

			result.DetachDockingPane = osnPathData;
			result.EditDomain = TreeNodeTree.ChangeTeltanex(activeLayerContext, viewerContextChanged, key, 0, true, replaceAddInByDocumentFont, false);

			activeLayerContext.Position = pos;

			// Reports whether any EditDomain was produced; the callers in this file discard the
			// value.
			return result.EditDomain != null;
		}


		/// <summary>
		/// Picks a cmap subtable, builds the 256 code-to-name array from Encoding, maps each code
		/// to a glyph id in a mode chosen by the font subtype, then fills in names that are still
		/// missing.
		/// </summary>
		private static void OrderStore(XmlFileTree result, PdfCosDictionary fontDictionary)
		{
			ServerProvider fFace = result.EditDomain.CloseServer;
			int i = 0;
			//symbolic font flag
			bool proceedSymbolicPDFFont = (result.OrderNode & 4) == 4;

			//choose proper encoding
			OtfEncodingRecordTable pOnlyCMap = null;


			// Without any matching rule, the first subtable is the default.
			if (fFace.AddFunction != null)
			{
				if (fFace.AddFunction.Length > 0)
					pOnlyCMap = fFace.AddFunction[0];
			}

			var proceedCMap = fFace.SaveBitmap;

			if (fFace.AddFunction != null)
			{
				// Later matches overwrite earlier ones. For example, with subtables (1,0) and then
				// (3,1) in rootPath mode, (3,1) is chosen; (3,0) is considered only when the
				// symbolic flag is set.
				for (i = 0; i < fFace.AddFunction.Length; i++)
				{
					OtfEncodingRecordTable cMFiltera = fFace.AddFunction[i];
					if (proceedCMap == WindowLoader.activeTimer)
					{
						if (cMFiltera.PlatformID == 7)
							pOnlyCMap = cMFiltera;
						else if (cMFiltera.PlatformID == 3 && cMFiltera.EncodingID == 1) //Unicode (UCS-2) encoding
							pOnlyCMap = cMFiltera;
					}
					else if (proceedCMap == WindowLoader.rootPath) //select only by encoding id in font file
					{
						if (cMFiltera.PlatformID == 1) //Macintosh
						{
							if (cMFiltera.EncodingID == 0) //Roman
							{
								pOnlyCMap = cMFiltera;
								continue;
							}
						}
						if (cMFiltera.PlatformID == 3) //Microsoft
						{
							if (cMFiltera.EncodingID == 1) //Unicode (UCS-2) encoding
							{
								pOnlyCMap = cMFiltera;
								continue;
							}
						}
						if (proceedSymbolicPDFFont)
						{
							if (cMFiltera.PlatformID == 3 && cMFiltera.EncodingID == 0) //Microsoft Symbol encoding
							{
								pOnlyCMap = cMFiltera;
								continue;
							}
						}
					}
				}
			}

			// If no subtable exists, the provider's own RegisterControl is left untouched.
			if (pOnlyCMap != null)
				fFace.RegisterControl = pOnlyCMap;

			i = 0;
			int charCode = 0;
			// Both arrays cover one-byte codes 0 to 255; chOrdernet starts as all nulls.
			ushort[] glyphCode = new ushort[256];
			string[] chOrdernet = new string[256];
			PdfCosName t = fontDictionary[PdfNames.Encoding] as PdfCosName;

			//use standard encoding if non is given
			if (t != null)
			{
				// A name such as /WinAnsiEncoding selects a base array of glyph names.
				chOrdernet = DriveAttribute.ClosePage(t.Value);
			}
			else
			{
				// When Encoding is missing, an embedded program in activeTimer mode keeps its own
				// EditGroup names; a non-embedded, non-symbolic font gets StandardEncoding; a
				// provider named Symbol or ZapfDingbats gets the matching array.
				PdfCosDictionary da = fontDictionary[PdfNames.Encoding] as PdfCosDictionary;
				if (da != null)
				{
					PdfCosName b = da[PdfNames.BaseEncoding] as PdfCosName;

					if (b != null)
					{
						// With no BaseEncoding, only a non-embedded, non-symbolic font starts from
						// StandardEncoding; other fonts keep nulls, which Differences may then
						// fill.
						chOrdernet = DriveAttribute.ClosePage(b.Value);
					}
					else if(result.DetachDockingPane == false && proceedSymbolicPDFFont == false)
					{
						chOrdernet = DriveAttribute.ClosePage("/StandardEncoding");
					}

					// Each number resets charCode and each name after it fills the next code. For
					// example, [32 /a /b 65 /c] gives code 32 'a', 33 'b' and 65 'c'.
					PdfCosArray dif = da[PdfNames.Differences] as PdfCosArray;

					if (dif != null)
					{
						for (i = 0; i < dif.Length; i++)
						{
							PdfCosNumber num = dif[i] as PdfCosNumber;
							if (num != null)
							{
								charCode = (int)num.Value;
							}
							PdfCosName name = dif[i] as PdfCosName;
							if (name != null && charCode >= 0 && charCode < chOrdernet.Length)
							{
								// The leading slash is stripped. A bare "/" is skipped without
								// advancing charCode.
								if (name.Value.Length > 1)
									chOrdernet[charCode++] = name.Value.Substring(1);
							}
						}
					}
				}
				else
				{
					//no encoding given: an embedded font program
					//uses its built in encoding
					if (result.DetachDockingPane && result.EditDomain.CloseServer.SaveBitmap == WindowLoader.activeTimer)
					{
						//embedded symbolic font case
						chOrdernet = ((LineService)result.EditDomain.CloseServer).EditGroup;
					}
					else if (result.DetachDockingPane == false && proceedSymbolicPDFFont == false)
						chOrdernet = DriveAttribute.ClosePage("/StandardEncoding");
					else if (result.EditDomain.CloseServer.SortStub == "Symbol")
						chOrdernet = DriveAttribute.ClosePage("/Symbol");
					else if (result.EditDomain.CloseServer.SortStub == "ZapfDingbats")
						chOrdernet = DriveAttribute.ClosePage("/ZapfDingbats");
				}
			}

			//keep the font program's own names before the encoding replaces them
			string[] programNames = fFace.EditGroup;

			//set encoding
			fFace.EditGroup = chOrdernet;

			// Gives every code a default glyph through IncreaseProcess, after the new names are
			// set; the mode below may overwrite these.
			for (i = 0; i < 256; i++)
			{
				glyphCode[i] = (ushort)fFace.IncreaseProcess(i);
			}

			//set glyphIDs
			string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");

			// Subtypes not listed here, such as /Type3, keep the provider's SaveBitmap. In the
			// Type1 cases the TreeNodeService test comes last, so it wins over
			// BatchBuildCondition.
			switch (subType)
			{
				case "/Type1":
					{
						proceedCMap = WindowLoader.activeTimer;

						if (fFace is DiskHelper)
						{
							proceedCMap = (fFace as DiskHelper).BatchBuildCondition;
						}

						if (fFace is TreeNodeService)
						{
							proceedCMap = WindowLoader.rootPath;
						}
					}
					break;
				case "/MMType1":
					{
						proceedCMap = WindowLoader.activeTimer;

						if (fFace is DiskHelper)
						{
							proceedCMap = (fFace as DiskHelper).BatchBuildCondition;
						}

						if (fFace is TreeNodeService)
						{
							proceedCMap = WindowLoader.rootPath;
						}
					}
					break;
				case "/TrueType":
					{
						if (fFace is DatabaseToken || fFace is PaneAttribute)
						{
							proceedCMap = WindowLoader.activeTimer;
						}
						else if (fFace is DiskHelper)
						{
							proceedCMap = (fFace as DiskHelper).BatchBuildCondition;
						}
						else
						{
							proceedCMap = WindowLoader.rootPath;
						}
					}
					break;
				case "/CIDFontType0":
					{
						proceedCMap = WindowLoader.activeTimer;
					}
					break;
				case "/CIDFontType2":
					{
						proceedCMap = WindowLoader.rootPath;
					}
					break;
			}

			if (proceedCMap == WindowLoader.activeTimer)
			{
				// Glyphs are found by name; codes with no name keep their IncreaseProcess default.
				for (i = 0; i < 256; i++)
				{
					if (chOrdernet[i] != null)
					{
						glyphCode[i] = (ushort)fFace.GenerateEditor(chOrdernet[i]);
					}
				}
			}
			else if (proceedCMap == WindowLoader.rootPath)
			{
				//3,0
				if (proceedSymbolicPDFFont == false && fFace.RegisterControl != null && fFace.RegisterControl.PlatformID == 3)
				{
					// The glyph name is turned into a Unicode value through the Adobe glyph list.
					// For example, "A" gives 0x41, which IncreaseProcess then maps; an unknown
					// name gives glyph 0.
					for (i = 0; i < 256; i++)
					{
						if (chOrdernet[i] != null)
						{
							int code = PdfAdobeGlyphList.LookupGlyphCode(chOrdernet[i]);
							if (code == 0)
								glyphCode[i] = 0;
							else
								glyphCode[i] = (ushort)fFace.IncreaseProcess(code);
						}
					}
				}
				else
				{
					//PDF specification states that for symbolic fonts 3,0 is
					//used - this lookup is add for embedded true type fonts with modified name table
					if (proceedSymbolicPDFFont == false && fFace.RegisterControl != null && fFace.RegisterControl.PlatformID == 1)
					{
						// The code used is the name's index in DriveAttribute.wrapperMap. Index 0
						// and not found (-1) both fall back to lookup by name.
						for (i = 0; i < 256; i++)
						{
							if (chOrdernet[i] != null)
							{
								int position = Array.IndexOf<string>(DriveAttribute.wrapperMap, chOrdernet[i]);

								if (position > 0)
									glyphCode[i] = (ushort)fFace.IncreaseProcess(position);
								else
									glyphCode[i] = (ushort)fFace.GenerateEditor(chOrdernet[i]);
							}
						}
					}
					else if (fFace.RegisterControl == null || (int)fFace.RegisterControl.Encoding != 1)
					{
						// Lookup by name first; a result of 0 falls back to the code itself. When
						// RegisterControl.Encoding is 1, none of the three loops run and the
						// defaults stand.
						for (i = 0; i < 256; i++)
						{
							if (chOrdernet[i] != null)
							{
								glyphCode[i] = (ushort)fFace.GenerateEditor(chOrdernet[i]);
								if (glyphCode[i] == 0)
								{
									glyphCode[i] = (ushort)fFace.IncreaseProcess(i);
								}
							}
						}
					}
				}

			}

			// A code that reaches a glyph but has no name takes the program's own name first, then
			// DriveAttribute.idToken. programNames is indexed up to 255 here.
			for (i = 0; i < 256; i++)
			{
				if (glyphCode[i] != 0 && chOrdernet[i] == null)
				{
					//if character is mapped but has no name assigned
					//try to find name in font program
					if (programNames != null)
					{
						if (programNames[i] != null)
						{
							chOrdernet[i] = programNames[i];
							continue;
						}
					}

					//finaly use standard names
					chOrdernet[i] = DriveAttribute.idToken[i];
				}
			}

			// EditGroup is set again so the provider holds the completed names, which ClosePage
			// may read.
			fFace.EditGroup = chOrdernet;

			result.AllocateBuilder = glyphCode;
			result.InsertGroup = TemplateTree.OrderNode(true, 1);

			// OrderStore on InsertGroup is set only when Encoding was a name; a dictionary
			// encoding leaves it unset.
			if (t != null)
			{
				//identity encoding mapping
				result.InsertGroup.OrderStore = t.Value;
			}
		}

		private static void ClosePage(XmlFileTree result, PdfCosDictionary fontDictionary)
		{
			// Simple fonts keep widths unscaled; the Type3 path passes its own scale instead.
			ClosePage(result, fontDictionary, 1);
		}

		private static void ClosePage(XmlFileTree result, PdfCosDictionary fontDictionary, double reggereV2)
		{
			// Slot 2 receives MissingWidth, which is 0 when absent or when the FormatProject path
			// never read a descriptor.
			result.EnableTextFile[2] = (ushort)result.SearchWindow;

			//read widths
			PdfCosArray widtghs = fontDictionary[PdfNames.Widths] as PdfCosArray;

			if (widtghs != null)
			{
				int firstChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)fontDictionary.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An invalid FirstChar/LastChar range is collapsed to the single code 0.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}

				int w = 0;

				// One triple [first, last, width] is built per code, each covering one code. For
				// example, FirstChar 32, LastChar 34 and Widths [250 333 500] give {32,32,250,
				// 33,33,333, 34,34,500}.
				result.SortCondition = new int[3 * (lastChar - firstChar + 1)];

				int tmp = lastChar - firstChar + 1;

                // With fewer Widths entries than codes, the trailing triples stay all zero.
                if (tmp > widtghs.Length)
                {
                    //Widths array may hold fewer entries than the character range
                    tmp = widtghs.Length;
                }


				for (var j = 0; j < tmp; j++)
				{
					w = (int)(widtghs.GetElementAsNumber(j) * reggereV2);

					result.SortCondition[3 * j] = j + firstChar;
					result.SortCondition[3 * j + 1] = j + firstChar;
					result.SortCondition[3 * j + 2] = w;
				}
			}
			else
			{
				// Without Widths, a default triple covers codes 0 to 65535 at width 1000, and
				// per-code widths come from the BaseFont name (Helvetica when missing) and the
				// names set by OrderStore.
				result.EnableTextFile = new int[] { 0, 65535, 1000 };
				string df = fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (df == "")
					df = "/Helvetica";

				result.SortCondition = DatabaseToken.InsertCommand(df, result.EditDomain.CloseServer.EditGroup);
			}
		}

		/// <summary>
		/// Requires a FontDescriptor. It builds the character-code CMap from Encoding, loads a
		/// program with forced substitution, then reads CIDToGIDMap, DW, W and W2. It returns null
		/// when no program or no CMap results.
		/// </summary>
		private static XmlFileTree CloseServer(PdfCosDictionary fontDictionary, PdfCosObject encoding, PdfCosStream cMap, PdfFontSubstitution pdfFontSubstitution)
		{
			XmlFileTree result = new XmlFileTree();
			PdfCosDictionary fd = fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary;

			if (fd == null)
				return null;

			string cmap = "";

			PdfCosDictionary cidSystemInfo = fontDictionary[PdfNames.CIDSystemInfo] as PdfCosDictionary;

			if (cidSystemInfo != null)
			{
				string registry = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// For example, Registry "Adobe" and Ordering "Japan1" give "Adobe-Japan1", which
				// is matched in the switch below.
				cmap = registry + "-" + ordering;
			}

			//select vertical/horizontal cmap
			PdfCosName cmapEncoding = encoding as PdfCosName;

			if (cmapEncoding != null)
			{
				// Identity-H and Identity-V differ only in the first argument; any other name is
				// loaded through TemplateTree.Build.
				if (cmapEncoding.Value == "/Identity-H")
				{
					result.InsertGroup = TemplateTree.OrderNode(true, 2);
				}
				else if (cmapEncoding.Value == "/Identity-V")
				{
					result.InsertGroup = TemplateTree.OrderNode(false, 2);
				}
				else
				{
					result.InsertGroup = TemplateTree.Build(cmapEncoding.Value);
				}
			}
			else if (encoding is PdfCosStream)
			{
				var encodingStream = encoding as PdfCosStream;
				// Two CMapName values are swapped for predefined tables; any other embedded CMap
				// is parsed from the stream itself.
				PdfCosName cmapName = (encodingStream as PdfCosDictionary)[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == "/GB-EUC-H")
						result.InsertGroup = TemplateTree.Build("/GBK-EUC-H");
					else if (cmapName.Value == "/DLIdent-H")
						result.InsertGroup = TemplateTree.OrderNode(true, 2);
				}

				if (result.InsertGroup == null)
					result.InsertGroup = TemplateTree.ChangeConnection(encoding as PdfCosStream);
			}

			string subType = fontDictionary.GetKeyValueAsString(PdfNames.Subtype, "");
			// forceSubstitution true skips both the loading-by-name branch and the Courier New
			// fallback in ExtractAddin.
			ExtractAddin(result, fd, fontDictionary.GetKeyValueAsString(PdfNames.BaseFont, ""), subType, true, pdfFontSubstitution);
			ServerProvider f = result.EditDomain != null ? result.EditDomain.CloseServer : null;

			if (f == null) //failed to select typ3 font
				return null;

			var ct = f.SaveBitmap;

			//A stream mapping the 2-byte character codes to 2-byte CID values
			PdfCosStream cidToGidMap = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;

			//
			//Determine glyph identifiers
			//
			if (cidToGidMap != null)
			{
				// Entries are big-endian two-byte glyph ids indexed by CID. For example, bytes 00
				// 05 at offset 2n map CID n to glyph 5; an odd trailing byte is ignored.
				PdfStream str = cidToGidMap.DecodedStream;

				result.AllocateBuilder = new ushort[str.Length / 2];

				for (int cnt = 0; cnt < result.AllocateBuilder.Length; cnt++)
				{
					result.AllocateBuilder[cnt] = (ushort)((str.ReadByte() << 8) + str.ReadByte());
				}
			}
			else if (result.DetachDockingPane == false)
			{
				//The Registry* and Ordering values are used for creating the CMap from Unicode to CID for
				//the substituted font.
				f.SelectDisk();

				// Only non-embedded fonts get a UCS2 CMap, and only for these five collections;
				// other orderings leave SortConfig unset.
				switch (cmap)
				{
					case "Adobe-CNS1":
						result.SortConfig = TemplateTree.Build("/Adobe-CNS1-UCS2");
						break;
					case "Adobe-GB1":
						result.SortConfig = TemplateTree.Build("/Adobe-GB1-UCS2");
						break;
					case "Adobe-Japan1":
						result.SortConfig = TemplateTree.Build("/Adobe-Japan1-UCS2");
						break;
					case "Adobe-Japan2":
						result.SortConfig = TemplateTree.Build("/Adobe-Japan2-UCS2");
						break;
					case "Adobe-Korea1":
						result.SortConfig = TemplateTree.Build("/Adobe-Korea1-UCS2");
						break;
				}

			}

			//
			//Mapping of char codes to CID and then CIDToGIDMap is used
			//

			if (result.InsertGroup == null)
				return null;

			// Reached only when an encoding CMap exists; otherwise the method has already returned
			// null.
			result.SelectBitmap = result.InsertGroup.CloseServer;

			// For providers in rootPath or wrapperMap mode, the map is decoded again with
			// PdfNumberReader, replacing the array built above.
			if (ct == WindowLoader.rootPath || ct == WindowLoader.wrapperMap)
			{
				PdfCosStream ctg = fontDictionary[PdfNames.CIDToGIDMap] as PdfCosStream;
				if (ctg != null)
				{
					byte[] binNumberPool = new byte[64];
					PdfStream str = ctg.DecodedStream;

					result.AllocateBuilder = new ushort[str.Length / 2];

					for (int cnt = 0; cnt < result.AllocateBuilder.Length; cnt++)
					{
						result.AllocateBuilder[cnt] = PdfNumberReader.ReadUShort(str, binNumberPool);
					}
				}
			}


			//take DW from font dictionary
			ushort dw = (ushort)fontDictionary.GetKeyValueAsNumber(PdfNames.DW, 1000);

			// The default triple covers CIDs 0 to 65535 at DW, which is 1000 when absent.
			result.EnableTextFile = new int[] { 0, 65535, dw };

			//read W
			PdfCosArray widths1 = fontDictionary[PdfNames.W] as PdfCosArray;

			// W mixes two forms: c [w1 ... wn] gives one triple per CID, and c_first c_last w
			// gives one triple for the range. For example, [1 [500 600] 10 20 300] gives {1,1,500,
			// 2,2,600, 10,20,300}.
			if (widths1 != null)
			{
				int j, cid, ct_, last_cid, gid;

				PdfCosArray w_arr = null;
				List<int> widths = new List<int>();

				int widthsPosition = 0;

				//tmp = cid,start_cid, last_cid
				int tmp = widths1.Length;

				for (int i = 0; i < tmp; )
				{
					//rad cid
					cid = (ushort)widths1.GetElementAsNumber(i);

					// A lone trailing number ends the parse.
					if (i + 1 >= tmp)
						break;

					//move to next item
					w_arr = widths1[i + 1] as PdfCosArray;


					//always insert cid
					widthsPosition = widths.Count;
					// Walks back over existing triples to insert before the first start greater
					// than cid, keeping triples sorted by start. For example, with starts 10 and
					// 30, a new cid 20 goes before 30.
					for (j = widths.Count - 3; j >= 0; j -= 3)
					{
						if (cid >= widths[j])
							break;
						else
							widthsPosition = j;
					}

					if (w_arr != null)
					{
						// c_first [w1 w2 ... wn]

						//cid = read
						//w_arr = [w1 w2 ... wn]

						last_cid = w_arr.Length;
						for (gid = 0; gid < last_cid; gid++)
						{
							ct_ = (int)w_arr.GetElementAsNumber(gid);

							widths.Insert(widthsPosition++, (ushort)(cid + gid));
							widths.Insert(widthsPosition++, (ushort)(cid + gid));
							widths.Insert(widthsPosition++, ct_);
						}

						i += 2;
					}
					else
					{
						//c_first c_last w
						if (i + 2 >= tmp)
							break;

						last_cid = (int)widths1.GetElementAsNumber(i + 1);
						ct_ = (int)widths1.GetElementAsNumber(i + 2);

						widths.Insert(widthsPosition++, cid);
						widths.Insert(widthsPosition++, last_cid);
						widths.Insert(widthsPosition++, ct_);

						i += 3;
					}
				}

				if (widths.Count > 0)
				{
					// A zero triple is prepended when the first start is not 0, so the array
					// begins at CID 0.
					if (widths[0] != 0)
					{
						widths.InsertRange(0, new int[3]);
					}
				}

				result.SortCondition = widths.ToArray();
			}



			//read W2
			PdfCosArray vwidths = fontDictionary[PdfNames.W2] as PdfCosArray;

			// W2 gives vertical metrics as quintuples [first, last, w1y, vx, vy]. For example, [5
			// [-1000 500 880]] gives {5,5,-1000,500,880}.
			if (vwidths != null)
			{
				int j, cid, ax, ay, w, last_cid, gid;

				PdfCosArray vw_arr = null;
				List<int> widths = new List<int>();

				int widthsPosition = 0;

				//tmp = cid,start_cid, last_cid
				int tmp = vwidths.Length;

				for (int i = 0; i < tmp; )
				{
					//rad cid
					cid = (ushort)vwidths.GetElementAsNumber(i);

					if (i + 1 >= tmp)
						break;

					//move to next item
					vw_arr = vwidths[i + 1] as PdfCosArray;

					//always insert cid
					widthsPosition = widths.Count;

					// Same sorted insertion as for W, stepping by five.
					for (j = widths.Count - 5; j >= 0; j -= 5)
					{
						if (cid >= widths[j])
							break;
						else
							widthsPosition = j;
					}

					if (vw_arr != null)
					{
						// c_first [w1 ax1 ay1 ... wn axn ayn]

						last_cid = vw_arr.Length / 3;
						// The inner array is read in groups of three; a leftover one or two
						// numbers are ignored.
						for (gid = 0; gid < last_cid; gid++)
						{
							w = (int)vw_arr.GetElementAsNumber(3 * gid);
							ax = (int)vw_arr.GetElementAsNumber(3 * gid + 1);
							ay = (int)vw_arr.GetElementAsNumber(3 * gid + 2);

							widths.Insert(widthsPosition++, (ushort)(cid + gid));
							widths.Insert(widthsPosition++, (ushort)(cid + gid));
							widths.Insert(widthsPosition++, w);
							widths.Insert(widthsPosition++, ax);
							widths.Insert(widthsPosition++, ay);

						}

						i += 2;
					}
					else
					{
						//c_first c_last w ax ay
						if (i + 4 >= tmp)
							break;

						// The range form needs five numbers; fewer at the end stops parsing.
						last_cid = (int)vwidths.GetElementAsNumber(i + 1);
						w = (int)vwidths.GetElementAsNumber(i + 2);
						ax = (int)vwidths.GetElementAsNumber(i + 3);
						ay = (int)vwidths.GetElementAsNumber(i + 4);

						widths.Insert(widthsPosition++, cid);
						widths.Insert(widthsPosition++, last_cid);
						widths.Insert(widthsPosition++, w);
						widths.Insert(widthsPosition++, ax);
						widths.Insert(widthsPosition++, ay);
						i += 5;
					}
				}

				//always add heading data
				if (widths.Count > 0)
				{
					if (widths[0] != 0)
					{
						// Five zeros are prepended so the table starts at CID 0.
						widths.InsertRange(0, new int[5]);
					}
				}

				result.ConnectPlugin = widths.ToArray();
			}

			return result;
		}

		/// <summary>
		/// This method reads type 3 font dictionary.
		/// </summary>
		/// <param name="fontDictionary">font dictionary</param>
		/// <returns></returns>
		internal static XmlFileTree ReplaceTreeNode(PdfCosDictionary fontDictionary)
		{
			XmlFileTree result = new XmlFileTree();
			PdfCosArray matrix;

			//read FontMatrix
			result.EditDomain = TreeNodeTree.ChangeTeltanex(null, "/Type3", "", 0, false, false, false);
			// The provider is created by subtype "/Type3" with no stream or name, then used as a
			// ToolboxHelper.
			ToolboxHelper file = ((result.EditDomain.CloseServer as ToolboxHelper));

			matrix = fontDictionary[PdfNames.FontMatrix] as PdfCosArray;

			if (matrix != null)
			{
				// FontMatrix is applied only with exactly six numbers; otherwise EditOutline keeps
				// the provider's value.
				if (matrix.Length == 6)
				{
					double[] trMat = ToolboxSite.QuoteNode(matrix);
					file.EditOutline = new PdfMatrix(trMat[0], trMat[1], trMat[2], trMat[3], trMat[4], trMat[5]);
				}
			}

			//read required FontBBox
			matrix = fontDictionary[PdfNames.FontBBox] as PdfCosArray;

			if (matrix != null)
			{
				// FontBBox is read only with exactly four numbers.
				if (matrix.Length == 4)
				{
					file.SearchTextFile = ToolboxSite.QuoteNode(matrix);
				}
			}

			//now transform bounding box so we know how big range do we operate on
			file.SearchTextFile = file.EditOutline.TransformRectangle(file.SearchTextFile[0], file.SearchTextFile[1], file.SearchTextFile[2], file.SearchTextFile[3]);

			// The subtype /Type3 matches no case in OrderStore, so the provider's SaveBitmap
			// decides how glyphs are looked up.
			OrderStore(result, fontDictionary);
			// Widths are scaled by M11 times 1000. FontMatrix [0.001 0 0 0.001 0 0] gives scale 1,
			// while M11 0.01 turns a width of 50 into 500.
			ClosePage(result, fontDictionary, (file.EditOutline.M11) * 1000);

			//compiling t3 library

			PdfCosDictionary charProcs = fontDictionary[PdfNames.CharProcs] as PdfCosDictionary;

			if (charProcs != null)
			{
				// CharProcs is handed over after OrderStore has set the glyph names in EditGroup.
				file.ToggleAssistant(charProcs);
			}


			return result;
		}


	}

}
