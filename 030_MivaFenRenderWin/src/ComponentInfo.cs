/*
 * Turns PDF font dictionaries into DeviceResolver objects that text drawing uses. SelectRegistry
 * handles simple fonts, CloseOptions handles composite fonts through their first descendant, and
 * CleanActivator handles Type3 fonts. Each path first gets a font program through
 * TextFileStack.SelectProject, from an embedded font file, a substitution stream held by
 * PdfFontSubstitution, or a lookup by name, and keeps it in PublishStub. HideSymbol then builds
 * the 256-entry code-to-glyph table and character names, and DetachProcess or ViewImage fills the
 * width tables. Substitution results are cached on the PdfFontSubstitution so that later fonts
 * reuse the same program.
 */
using System;
using System.IO;
using System.Collections.Generic;

using MivaFen.Graphics;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Encodings;
using MivaFen.Services;
using MivaFen.Rendering;
using MivaFen.Graphics.Fonts.Otf;


namespace MivaFen.Render.Win
{
	internal class ComponentInfo
	{
		/// <summary>
		/// Resolves a simple font dictionary. With a FontDescriptor, the descriptor path picks the
		/// program; without one, only the BaseFont name is looked up. Returns null when no font
		/// program could be obtained. Otherwise it returns a resolver whose glyph table and widths
		/// are filled.
		/// </summary>
		internal static DeviceResolver SelectRegistry(PdfCosDictionary outputAvailable, PdfFontSubstitution lastId)
		{
			string baseFontName = outputAvailable.GetKeyValueAsString(PdfNames.BaseFont, ""); 
			string subtype = outputAvailable.GetKeyValueAsString(PdfNames.Subtype, "");
			// True when Encoding is a name or is absent. It only reaches the name lookup in the
			// no-descriptor branch, as its last argument.
			bool distance = (outputAvailable[PdfNames.Encoding] as PdfCosDictionary) == null;
            
			DeviceResolver action = new DeviceResolver();

			PdfCosDictionary newSelector = outputAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (newSelector != null)
			{ // get the font descriptor
				OrderCondition(action, newSelector, baseFontName, subtype, false, lastId);
			}
			else
			{ // otherwise try to find font on local disk
				// For this one fixed base font name, the flag is forced on even when an Encoding
				// dictionary is present.
				if (baseFontName == TextFile.OrderCondition(36599))
				{ // special fix for symbol font encoding
					distance = true;
				}
                
				InsertDisk(action, baseFontName, false, distance);
			}

			// A null CleanActivator means no path produced a usable program, so callers get null
			// instead of a half-filled resolver.
			if (action.PublishStub.CleanActivator == null)
				return null;

			// HideSymbol must run first: DetachProcess reads the character names that HideSymbol
			// stores on the font when the dictionary has no Widths.
			HideSymbol(action, outputAvailable); // extract embedded font code to map (charcode to glyphIndex), find font encoding type
			DetachProcess(action, outputAvailable); // extract embedded font width information
            
			return action;
		}

		internal static DeviceResolver CloseOptions(PdfCosDictionary outputAvailable, PdfFontSubstitution lastId)
		{
			// Resolves a composite font. Only the first DescendantFonts entry is used, and only
			// the two accepted CID subtypes pass. The parent's Encoding and ToUnicode travel with
			// the descendant into ViewImage.
			PdfCosArray descendants = outputAvailable[PdfNames.DescendantFonts] as PdfCosArray;

			if (descendants == null || descendants.Length == 0)
				return null;

			PdfCosDictionary descendantFont = descendants[0] as PdfCosDictionary;
			if (descendantFont == null)
				return null;
            
			string subtype = descendantFont.GetKeyValueAsString(PdfNames.Subtype, "");
			if (subtype != TextFile.OrderCondition(41006) && subtype != TextFile.OrderCondition(41033))
			{
				return null; // Only CIDFontType0 ot CIDFontType2 supported.
			}

			PdfCosObject encoding = outputAvailable[PdfNames.Encoding];
			PdfCosStream toUnicode = outputAvailable[PdfNames.ToUnicode] as PdfCosStream;

			string baseFontName = outputAvailable.GetKeyValueAsString(PdfNames.BaseFont, "");
			string descedentFontBaseFontName = descendantFont.GetKeyValueAsString(PdfNames.BaseFont, "");
			// This writes into the descendant dictionary of the document itself. ViewImage then
			// reads the parent's BaseFont, so the descriptor lookup and substitution keys use the
			// same name as the parent.
			if (baseFontName != descedentFontBaseFontName)
				descendantFont[PdfNames.BaseFont] = new PdfCosName(baseFontName);
            
			return ViewImage(descendantFont, encoding, toUnicode, lastId);
		}

		/// <summary>
		/// Fills descriptor metrics and picks a font program. lastFilter is the BaseFont,
		/// handlerSet the subtype, and previousFilter is true for CID fonts. previousFilter turns
		/// off the device-font and fixed-name fallbacks and is passed on to SelectProject.
		/// </summary>
		private static void OrderCondition(DeviceResolver outputAvailable, PdfCosDictionary lastId, string lastFilter, string handlerSet, bool previousFilter, PdfFontSubstitution parentCancel)
		{
			string baseFontName = lastFilter;
			// Only the name used for loading falls back to FontName. The substitution cache keys
			// below still use lastFilter, so an empty BaseFont matches only keys built from the
			// empty string.
			if (baseFontName == "")
				baseFontName = lastId.GetKeyValueAsString(PdfNames.FontName, ""); // same with FontName
            
			// Missing descriptor entries read as 0, so a font without Flags is treated as
			// non-symbolic later.
			outputAvailable.IncreaseWindow = (int)lastId.GetKeyValueAsNumber(PdfNames.Flags, 0);
			outputAvailable.SelectAction = lastId.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			outputAvailable.RegisterBookmark = lastId.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			outputAvailable.SortPlugin = lastId.GetKeyValueAsNumber(PdfNames.Descent, 0);
			outputAvailable.AttachBitmap = lastId.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			outputAvailable.ViewMemory = lastId.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			outputAvailable.TestForm = lastId.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);
            
			PdfCosStream ff1 = lastId[PdfNames.FontFile] as PdfCosStream;
			PdfCosStream ff2 = lastId[PdfNames.FontFile2] as PdfCosStream;
			PdfCosStream ff3 = lastId[PdfNames.FontFile3] as PdfCosStream;

			// If several font file keys are present, FontFile wins over FontFile2, and FontFile2
			// wins over FontFile3.
			PdfCosStream fontFile = ff1 != null ? ff1 : (ff2 != null ? ff2 : ff3);

            outputAvailable.AllocateBuilder = (fontFile != null); // Embedded font.
            
			// Order of precedence: the fixed key, then name plus suffix, both of which override an
			// embedded program. Then the embedded file. Then the plain name and the subtype key,
			// which apply only when nothing is embedded. Last come the device-font lookup and the
			// generic lookup.
			if (parentCancel != null && parentCancel.Mappings.ContainsKey(TextFile.OrderCondition(41060))) // font bounding box is specified by request
			{
				// The first font that matches a key loads the substitution stream and stores its
				// own resolver under that key. Later fonts with the same key take that resolver's
				// PublishStub, so one program is shared.
				if (!parentCancel.InsertDisk.ContainsKey(TextFile.OrderCondition(41060)))
				{
					SearchAspect(outputAvailable, baseFontName, handlerSet, parentCancel.Mappings[TextFile.OrderCondition(41060)], false, previousFilter);				
					parentCancel.InsertDisk[TextFile.OrderCondition(41060)] = outputAvailable;
				}

				// A substituted program never counts as embedded, even when the document had a
				// font file.
				outputAvailable.PublishStub = parentCancel.InsertDisk[TextFile.OrderCondition(41060)].PublishStub;
				outputAvailable.AllocateBuilder = false;
			}
			else if (parentCancel != null && parentCancel.Mappings.ContainsKey(lastFilter + TextFile.OrderCondition(41113))) // font name (Family) and subtype is specified by request
			{
				// The key is the raw BaseFont with a fixed suffix appended, so a request can
				// target one family and subtype combination.
				if (!parentCancel.InsertDisk.ContainsKey(lastFilter + TextFile.OrderCondition(41113)))
				{
					SearchAspect(outputAvailable, baseFontName, handlerSet, parentCancel.Mappings[lastFilter + TextFile.OrderCondition(41113)], false, previousFilter);
					parentCancel.InsertDisk[lastFilter + TextFile.OrderCondition(41113)] = outputAvailable;
				}

				outputAvailable.PublishStub = parentCancel.InsertDisk[lastFilter + TextFile.OrderCondition(41113)].PublishStub;
				outputAvailable.AllocateBuilder = false;
			}
			else if (fontFile != null) // embedded font
			{
				// Only this branch keeps AllocateBuilder set by SearchAspect. Its result is not
				// checked here, because the null check at the end covers failure.
				bool flag = SearchAspect(outputAvailable, baseFontName, handlerSet, fontFile, previousFilter);
			}
			else if (parentCancel != null && parentCancel.Mappings.ContainsKey(lastFilter)) // font name (Family) is specified by request
			{
				// Same caching scheme, keyed by the bare BaseFont.
				if (!parentCancel.InsertDisk.ContainsKey(lastFilter))
				{
					SearchAspect(outputAvailable, baseFontName, handlerSet, parentCancel.Mappings[lastFilter], false, previousFilter);
					parentCancel.InsertDisk[lastFilter] = outputAvailable;
				}

				outputAvailable.PublishStub = parentCancel.InsertDisk[lastFilter].PublishStub;
				outputAvailable.AllocateBuilder = false;
			}
			else if (parentCancel != null && parentCancel.Mappings.ContainsKey(TextFile.OrderCondition(41150))) // subtype is specified by request
			{
				if (!parentCancel.InsertDisk.ContainsKey(TextFile.OrderCondition(41150)))
				{
					SearchAspect(outputAvailable, baseFontName, handlerSet, parentCancel.Mappings[TextFile.OrderCondition(41150)], false, previousFilter);			
					parentCancel.InsertDisk[TextFile.OrderCondition(41150)] = outputAvailable;
				}

				outputAvailable.PublishStub = parentCancel.InsertDisk[TextFile.OrderCondition(41150)].PublishStub;
				outputAvailable.AllocateBuilder = false;
			}
			else if (!previousFilter && ActionEditor.UnregisterPath(baseFontName) && handlerSet != TextFile.OrderCondition(28578)) // Device Fonts specific
			{
				// Reached only for simple fonts whose name ActionEditor.UnregisterPath accepts and
				// whose subtype differs from the excluded constant. The name-only lookup here
				// replaces the descriptor flags with the program's own flags.
				InsertDisk(outputAvailable, lastFilter, true, false); // fallback to embedded metrics
			}
			else
			{
				// The generic lookup gets the subtype but not the descriptor flags read above.
				SplitRegistry(outputAvailable, lastFilter, handlerSet, true, previousFilter); // based on Flags
			}

			// Simple fonts that still have no program get one fixed font by name. CID fonts get no
			// fallback here.
			if (outputAvailable.PublishStub == null || outputAvailable.PublishStub.CleanActivator == null)
			{
				if (!previousFilter)
					InsertDisk(outputAvailable, TextFile.OrderCondition(41167), false, false); // Helvetica
			}
		}

		/// <summary>
		/// Loads a font by name only, with no stream and no subtype. On success, the program's own
		/// flag value replaces IncreaseWindow, so the later symbolic test follows the loaded font
		/// rather than the descriptor.
		/// </summary>
		private static void InsertDisk(DeviceResolver outputAvailable, string lastId, bool lastFilter, bool handlerSet)
		{
			outputAvailable.AllocateBuilder = false;
			outputAvailable.PublishStub = TextFileStack.SelectProject(null, "", lastId, 0, true, false, handlerSet);

			if (outputAvailable.PublishStub.CleanActivator != null)
			{
				outputAvailable.IncreaseWindow = outputAvailable.PublishStub.CleanActivator.ListToolbox;
			}
		}

		/// <summary>
		/// Loads by name and subtype, passing the CID marker on. The result is never marked
		/// embedded.
		/// </summary>
		private static void SplitRegistry(DeviceResolver outputAvailable, string lastId, string lastFilter, bool handlerSet, bool previousFilter)
		{
			outputAvailable.AllocateBuilder = false;
			outputAvailable.PublishStub = TextFileStack.SelectProject(null, lastFilter, lastId, 0, true, previousFilter, false);
		}

		/// <summary>
		/// Opens an embedded font file. A Subtype inside the stream dictionary overrides the font's
		/// subtype, so the program is parsed as that format.
		/// </summary>
		private static bool SearchAspect(DeviceResolver outputAvailable, string lastId, string lastFilter, PdfCosStream handlerSet, bool previousFilter)
		{
			lastFilter = handlerSet.GetKeyValueAsString(PdfNames.Subtype, lastFilter); // for case if additional font file subtype is specified
			Stream fileData = handlerSet.DecodedStream;
			return SearchAspect(outputAvailable, lastId, lastFilter, fileData, true, previousFilter);
		}

		/// <summary>
		/// Loads a program from a stream. previousFilter sets the embedded mark. Returns whether a
		/// PublishStub was produced.
		/// </summary>
		private static bool SearchAspect(DeviceResolver outputAvailable, string lastId, string lastFilter, Stream handlerSet, bool previousFilter, bool parentCancel)
		{
			// The read position is restored after parsing, so a cached substitution stream can be
			// parsed again from the same place by a later font.
			long position = handlerSet.Position;
			outputAvailable.AllocateBuilder = previousFilter; // Embedded
			outputAvailable.PublishStub = TextFileStack.SelectProject(handlerSet, lastFilter, lastId, 0, true, parentCancel, false);
			handlerSet.Position = position;
			return outputAvailable.PublishStub != null;
		}

		/// <summary>
		/// Builds the 256-entry code-to-glyph table for simple and Type3 fonts. It picks the font's
		/// active cmap record, gathers a character name per code from the document encoding or from
		/// defaults, then maps each code by name or by value. Codes left without a name are named
		/// afterwards. The names and the table are stored on the font and the resolver.
		/// </summary>
		private static void HideSymbol(DeviceResolver outputAvailable, PdfCosDictionary lastId)
		{
			EditorToken iPdfFont = outputAvailable.PublishStub.CleanActivator;
			int i = 0;
			// Bit value 4 of the flags is the symbolic mark. After a name lookup, these flags come
			// from the loaded program.
			bool isSymbolic = (outputAvailable.IncreaseWindow & 4) == 4; // symbolic flag

			OtfEncodingRecordTable ert = null;
			// The first encoding record is the default when no rule below matches.
			if (iPdfFont.UncheckAssembly != null)
			{
				if (iPdfFont.UncheckAssembly.Length > 0)
					ert = iPdfFont.UncheckAssembly[0];
			}

			//determine rt to use
			FormProvider rt = iPdfFont.RebuildTeltanex;
			if (iPdfFont.UncheckAssembly != null)
			{
				// Every matching record overwrites ert, so the last match in table order wins
				// rather than the first. Example: in by-value mode with records (3,1) then (1,0),
				// the (1,0) record becomes active.
				for (i = 0; i < iPdfFont.UncheckAssembly.Length; i++)
				{
					OtfEncodingRecordTable ert2 = iPdfFont.UncheckAssembly[i];
					if (rt == FormProvider.lastId)
					{
						//
						// String (n) Encoding
						//

						if (ert2.PlatformID == (ushort)7)
						{
							ert = ert2;
						}
						else if (ert2.PlatformID == (ushort)3)
						{
							if (ert2.EncodingID == (ushort)1)
							{
								ert = ert2;
							}
						}
					}
					else if (rt == FormProvider.outputAvailable)
					{
						//
						// Number (p) Encoding
						//

						if (ert2.PlatformID == (ushort)1 && ert2.EncodingID == (ushort)0)
						{
							ert = ert2;
						}
						else if (ert2.PlatformID == (ushort)3 && ert2.EncodingID == (ushort)1)
						{
							ert = ert2;
						}
						else if (isSymbolic)
						{
							if (ert2.PlatformID == (ushort)3)
							{
								if (ert2.EncodingID == (ushort)0)
								{
									ert = ert2;
								}
							}
						}
					}
				}
			}

			// Fonts without encoding records keep whatever NavigateView they already had.
			if (ert != null)
				iPdfFont.NavigateView = ert; //assign active record

			//
			// read custom encoding
			//

			int currentCode = 0;
			// Codes with no name stay null in these arrays. The later lookups skip them, and those
			// codes keep their direct code lookup.
			ushort[] glyphTable = new ushort[256];			
			string[] charNames = new string[256];
			PdfCosName encoding = lastId[PdfNames.Encoding] as PdfCosName;
			if (encoding != null)
			{
				// A named Encoding replaces all 256 names with that predefined table. Differences
				// only apply to the dictionary form.
				charNames = ContextTable.ViewImage(encoding.Value);
			}
			else
			{
				//
				// custom encoding with differences
				//

				PdfCosDictionary encodingDictionary = lastId[PdfNames.Encoding] as PdfCosDictionary;
				if (encodingDictionary != null)
				{
					//get BaseEncoding
					PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;
					if (baseEncoding != null)
					{
						charNames = ContextTable.ViewImage(baseEncoding.Value);
					}
					else if (outputAvailable.AllocateBuilder == false && isSymbolic == false)
					{
                    
						// Without BaseEncoding, an embedded or symbolic font starts from all-null
						// names, so only Differences supply names.
						charNames = ContextTable.ViewImage(TextFile.OrderCondition(36492)); // Standard. default encoding when FontDescriptor is present and BaseEncoding is not specified
					}
                
					// get Differences
					PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;
					if (differences != null)
					{
						// Numbers set the current code, and each following name fills it and moves
						// on by one. Example: [32 /space /exclam 65 /A] gives 32=space, 33=exclam,
						// 65=A.
						for (i = 0; i < differences.Length; i++)
						{
							PdfCosNumber number = differences[i] as PdfCosNumber;
							if (number != null)
							{
								currentCode = (int)number.Value;
							}
                        
							PdfCosName name = differences[i] as PdfCosName;
							// Codes outside the name array are skipped. Since the code only
							// advances when a name is stored, the rest of a run past 255 is
							// dropped too.
							if (name != null && currentCode >= 0 && currentCode < charNames.Length)
							{
								if (name.Value.Length > 1)
								{
									charNames[currentCode++] = name.Value.Substring(1);// omit the '/'
								}
							}
						}
					}
				}
				else //default encoding
				{
					// For embedded by-name programs without an Encoding, the font's built-in names
					// are used. The cast assumes such a program is a DriveTree.
					if (outputAvailable.AllocateBuilder && outputAvailable.PublishStub.CleanActivator.RebuildTeltanex == FormProvider.lastId) //embedded font specific, use embedded rt for cff
					{
						charNames = (outputAvailable.PublishStub.CleanActivator as DriveTree).GeneratePackage;
					}
					else if (outputAvailable.AllocateBuilder == false && isSymbolic == false)
					{
						charNames = ContextTable.ViewImage(TextFile.OrderCondition(36492)); // Standard 
					}
					else if (outputAvailable.PublishStub.CleanActivator.RebuildActivity == TextFile.OrderCondition(41190))
					{
						charNames = ContextTable.ViewImage(TextFile.OrderCondition(28643));
					}
					else if (outputAvailable.PublishStub.CleanActivator.RebuildActivity == TextFile.OrderCondition(41203))
					{
						charNames = ContextTable.ViewImage(TextFile.OrderCondition(36599));
					}
				}
			}

			//assign char names
			string[] builtInNames = iPdfFont.GeneratePackage;
			// The font's own names are kept aside before being overwritten. The last loop uses
			// them to name codes that map to a glyph but got no encoding name.
			iPdfFont.GeneratePackage = charNames; //store for further use

			//
			//try to lookup by name
			//
            
			for (i = 0; i < 256; i++)
				glyphTable[i] = (ushort)iPdfFont.UpdateRegistry(i); //initial code


            // The dictionary Subtype now overrides the lookup mode taken from the program. Entries
            // filled just above by direct code lookup stay in place wherever a code has no name.
            string subtype = lastId.GetKeyValueAsString(PdfNames.Subtype, "");            
            if (subtype == TextFile.OrderCondition(28548) || subtype == TextFile.OrderCondition(28561)) //Type0, Type1
			{
				rt = FormProvider.lastId;

				if (iPdfFont is PathDesigner)
				{
					rt = (iPdfFont as PathDesigner).AllocateImage;
				}
                    
				if (iPdfFont is ActivatorInvoker)
				{
					rt = FormProvider.outputAvailable;
				}
			}
			else if (subtype == TextFile.OrderCondition(28578)) //TrueType
			{
				if (iPdfFont is ActionEditor || iPdfFont is ProcessEventArgs)
				{
					rt = FormProvider.lastId;
				}
				else if (iPdfFont is PathDesigner)
				{
					rt = (iPdfFont as PathDesigner).AllocateImage;
				}
				else
				{
					rt = FormProvider.outputAvailable;
				}
			}
			else if (subtype == TextFile.OrderCondition(41006)) //CIDFontType0
			{
				rt = FormProvider.lastId;
			}
			else if (subtype == TextFile.OrderCondition(41033)) //CIDFontType2
			{
				rt = FormProvider.outputAvailable;
			}

			// By-name mode: each named code becomes the glyph found for that name. An unknown name
			// replaces the code lookup with whatever ExitDomain returns.
			if (rt == FormProvider.lastId)
			{
				//byName lookup

				for (i = 0; i < 256; i++)
				{
					if (charNames[i] != null)
					{
						glyphTable[i] = (ushort)iPdfFont.ExitDomain(charNames[i]);
					}
				}
			}
			else if (rt == FormProvider.outputAvailable) //map by value
			{
				// For a platform 3 record on a non-symbolic font, a name is turned into a code
				// through the glyph list and then looked up in the cmap. A name the list does not
				// know yields glyph 0.
				if (!isSymbolic && iPdfFont.NavigateView != null && iPdfFont.NavigateView.PlatformID == (ushort)3) //(AdobeGlyphFontFile.LookupGlyphCode)
				{
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							int glyphIndex = PdfAdobeGlyphList.LookupGlyphCode(charNames[i]);
							if (glyphIndex == 0)
							{
								glyphTable[i] = 0;
							}
							else
							{
								glyphTable[i] = (ushort)iPdfFont.UpdateRegistry(glyphIndex); //code from AGLI
							}
						}
					}
				}
				else if (!isSymbolic && iPdfFont.NavigateView != null && iPdfFont.NavigateView.PlatformID == (ushort)1) //String based mac roman encoding
				{
					// For a platform 1 record, the name's position in the ContextTable.lastFilter
					// table is used as the code.
					for (i = 0; i < 256; i++)
					{
						if (charNames[i] != null)
						{
							// Both -1 (not found) and position 0 fall back to lookup by name.
							int code = Array.IndexOf(ContextTable.lastFilter, charNames[i]);
							if (code <= 0)
							{
								glyphTable[i] = (ushort)iPdfFont.ExitDomain(charNames[i]); //glyph name string
							}
							else
							{
								glyphTable[i] = (ushort)iPdfFont.UpdateRegistry(code); //standard code
							}
						}
					}
				}
				else if ((iPdfFont.NavigateView == null || iPdfFont.NavigateView.Encoding != PdfFontEncoding.AppleExpert))
				{
					//
					// char code/glyph index match
					//

					for (i = 0; i < 256; i++)
					{
						// Other records, except AppleExpert ones, try the name first. They fall
						// back to the code itself when the name gives glyph 0.
						if (charNames[i] != null)
						{
							glyphTable[i] = (ushort)iPdfFont.ExitDomain(charNames[i]);
							if (glyphTable[i] == 0)
							{
								glyphTable[i] = (ushort)iPdfFont.UpdateRegistry(i);
							}
						}
					}
				}
			}
        
			//fill text but not with replacenet chars only!!!
			for (i = 0; i < 256; i++)
			{
				// Only codes that reach a real glyph get a fill-in name, taken from the font's own
				// list first and from ContextTable.previousFilter otherwise.
				if (glyphTable[i] != 0 && charNames[i] == null)
				{
					if (builtInNames != null)
					{
						if (builtInNames[i] != null)
						{
							charNames[i] = builtInNames[i];
							continue;
						}
					}
                
					charNames[i] = ContextTable.previousFilter[i];
				}
			}

			iPdfFont.GeneratePackage = charNames; // finally store charNames for later use

			// The resolver keeps the table indexed by character code, 0 to 255.
			outputAvailable.FormatProcess = glyphTable;

			//
			// create ecoding
			//

			outputAvailable.SearchServer = StreamSet.IncreaseWindow(true, 1);
			// Only a named Encoding is recorded on the encoding object. Dictionary encodings are
			// already built into the table.
			if (encoding != null)
				outputAvailable.SearchServer.DetachProcess = encoding.Value;
		}


		/// <summary>
		/// Simple fonts keep widths as stored, with a scale of 1.
		/// </summary>
		private static void DetachProcess(DeviceResolver outputAvailable, PdfCosDictionary lastId)
		{
			DetachProcess(outputAvailable, lastId, 1);
		}

		/// <summary>
		/// Builds the width table as (first code, last code, width) triples. lastFilter scales each
		/// width: Type3 fonts pass M11*1000, so with M11 = 0.01 a glyph width of 50 becomes 500.
		/// </summary>
		private static void DetachProcess(DeviceResolver outputAvailable, PdfCosDictionary lastId, double lastFilter)
		{
			// This assumes ListBitmap already holds at least three entries. In the no-Widths
			// branch this value is replaced.
			outputAvailable.ListBitmap[2] = (ushort)outputAvailable.TestForm;
			PdfCosArray widthArray = lastId[PdfNames.Widths] as PdfCosArray;
            
			if (widthArray != null)
			{
				int firstChar = (int)lastId.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				int lastChar = (int)lastId.GetKeyValueAsNumber(PdfNames.LastChar, 0);
                
				// An invalid range shrinks to the single code 0. Example: FirstChar 40, LastChar
				// 20 gives one triple.
				if (firstChar < 0 || lastChar > 255 || firstChar > lastChar)
				{
					firstChar = lastChar = 0;
				}
                
				int width = 0;
				// The array is sized for the full range. If Widths is shorter, the trailing
				// triples stay all zeros.
				outputAvailable.UnregisterAddin = new int[(lastChar - firstChar + 1) * 3];
				int arrayLen = (lastChar - firstChar + 1);
                
				if (arrayLen > widthArray.Length)
				{
					arrayLen = widthArray.Length;
				}

				for (int i = 0; i < arrayLen; i++)
				{
					// Widths are truncated to whole numbers. Example: FirstChar 32, Widths [250
					// 333] gives 32,32,250,33,33,333.
					width = (int)(widthArray.GetElementAsNumber(i) * lastFilter);
					outputAvailable.UnregisterAddin[3 * i] = i + firstChar;
					outputAvailable.UnregisterAddin[3 * i + 1] = i + firstChar;
					outputAvailable.UnregisterAddin[3 * i + 2] = width;
				}
			}
			else
			{
				// Without Widths, one default range covers every 16-bit code at 1000. Per-code
				// widths then come from ActionEditor.OpenDialog, given the base name and the names
				// HideSymbol stored.
				outputAvailable.ListBitmap = new int[] { 0, 65535, 1000 }; // unicode values?
                
				string baseFontName = lastId.GetKeyValueAsString(PdfNames.BaseFont, "");
				if (baseFontName == "")
					baseFontName = TextFile.OrderCondition(28514);
                
				outputAvailable.UnregisterAddin = ActionEditor.OpenDialog(baseFontName, outputAvailable.PublishStub.CleanActivator.GeneratePackage);
			}
		}

		/// <summary>
		/// Builds the resolver for a CID descendant. It picks the code map from the parent
		/// Encoding, loads the program through the descriptor path in CID mode, reads the
		/// CID-to-glyph map, and parses W and W2 into sorted width tables. Returns null without a
		/// descriptor or when no program loads.
		/// </summary>
		private static DeviceResolver ViewImage(PdfCosDictionary outputAvailable, PdfCosObject lastId, PdfCosStream lastFilter, PdfFontSubstitution handlerSet)
		{
			DeviceResolver action = new DeviceResolver();
            
			PdfCosDictionary newSelector = outputAvailable[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (newSelector == null)
				return null; // not supported yet

			string registry = "";
			PdfCosDictionary cidSystemInfo = outputAvailable[PdfNames.CIDSystemInfo] as PdfCosDictionary;
			if (cidSystemInfo != null)
			{
				string registryName = cidSystemInfo.GetKeyValueAsString(PdfNames.Registry, "");
				string ordering = cidSystemInfo.GetKeyValueAsString(PdfNames.Ordering, "");
				// Registry and Ordering are joined with a fixed separator. Below, that string is
				// compared against five known collections.
				registry = registryName + TextFile.OrderCondition(36489) + ordering; //some lookup
			}
            
			PdfCosName encodingName = lastId as PdfCosName;
			
			// Two special encoding names get a built-in two-byte map, in two variants. Any other
			// name is loaded as a predefined map by name.
			if (encodingName != null)
			{
				if (encodingName.Value == TextFile.OrderCondition(41228))
				{
					action.SearchServer = StreamSet.IncreaseWindow(true, 2);
				}
				else if (encodingName.Value == TextFile.OrderCondition(41251))
				{
					action.SearchServer = StreamSet.IncreaseWindow(false, 2);
				}
				else
				{
					action.SearchServer = StreamSet.ViewMemory(encodingName.Value);
				}
			}
			else if (lastId is PdfCosStream)
			{
				// An embedded map stream is first matched by CMapName to known maps. Only unknown
				// or unnamed streams are parsed.
				PdfCosName cmapName = ((PdfCosDictionary)(lastId as PdfCosStream))[PdfNames.CMapName] as PdfCosName;

				if (cmapName != null)
				{
					if (cmapName.Value == TextFile.OrderCondition(41274))
					{
						action.SearchServer = StreamSet.ViewMemory(TextFile.OrderCondition(41293));
					}
					else if (cmapName.Value == TextFile.OrderCondition(41314))
					{
						action.SearchServer = StreamSet.IncreaseWindow(true, 2);
					}
				}

				if (action.SearchServer == null)
				{
					action.SearchServer = StreamSet.SelectAction(lastId as PdfCosStream);
				}
			}

			string subtype = outputAvailable.GetKeyValueAsString(PdfNames.Subtype, "");
			// CID mode passes true, which turns off the device-font and fixed-name fallbacks.
			OrderCondition(action, newSelector, outputAvailable.GetKeyValueAsString(PdfNames.BaseFont, ""), subtype, true, handlerSet);

			EditorToken iPdfFont = action.PublishStub.CleanActivator;

			if (iPdfFont == null)
				return null; //not found

			//determine rt to use
			FormProvider rt = iPdfFont.RebuildTeltanex;

			// A CIDToGIDMap stream holds one glyph index per CID, in two bytes each.
			PdfCosStream cidToGIDMap = outputAvailable[PdfNames.CIDToGIDMap] as PdfCosStream;
			if (cidToGIDMap != null)
			{
				//use reverse rt
				PdfStream pdfStream = cidToGIDMap.DecodedStream;
				action.FormatProcess = new ushort[pdfStream.Length / 2];
				
                for (int i = 0; i < action.FormatProcess.Length; i++)
				{
					// Values are big-endian, so bytes 00 03 01 02 give CID 0 glyph 3 and CID 1
					// glyph 258. An odd trailing byte is ignored.
					action.FormatProcess[i] = (ushort)((pdfStream.ReadByte() << 8) + pdfStream.ReadByte());
				}
			}
			else if (action.AllocateBuilder == false)
			{
				// For a program that is not embedded, the known collection picks an extra map into
				// PublishServer. An unknown collection leaves it unset.
				iPdfFont.ProcessPage();

				if (registry == TextFile.OrderCondition(41335)) //some lookup
				{
					action.PublishServer = StreamSet.ViewMemory(TextFile.OrderCondition(41450));
				}
				else if (registry == TextFile.OrderCondition(41356))
				{
					action.PublishServer = StreamSet.ViewMemory(TextFile.OrderCondition(41483));
				}
				else if (registry == TextFile.OrderCondition(41375))
				{
					action.PublishServer = StreamSet.ViewMemory(TextFile.OrderCondition(41514));
				}
				else if (registry == TextFile.OrderCondition(41400))
				{
					action.PublishServer = StreamSet.ViewMemory(TextFile.OrderCondition(41551));
				}
				else if (registry == TextFile.OrderCondition(41425))
				{
					action.PublishServer = StreamSet.ViewMemory(TextFile.OrderCondition(41588));
				}
			}

			//store the active RT
			action.DisposeEditor = action.SearchServer.CleanActivator;

			// In these two modes the CIDToGIDMap is read again through PdfNumberReader, replacing
			// the table built above. If there is no map, a program flagged by ReduceProcess is
			// rejected.
			if (rt == FormProvider.outputAvailable || rt == FormProvider.lastFilter)
			{
				//
				// check if CIDtoGIDMap is specified instead of font program
				//

				if (cidToGIDMap != null)
				{
					byte[] swapBuffer = new byte[64];

					//use reverse rt
					PdfStream pdfStream = cidToGIDMap.DecodedStream;
					action.FormatProcess = new ushort[pdfStream.Length / 2];
					
                for (int i = 0; i < action.FormatProcess.Length; i++)
					{
						action.FormatProcess[i] = PdfNumberReader.ReadUShort(pdfStream, swapBuffer);
					}
				}
				else if (action.PublishStub.ReduceProcess)
				{
					throw new NotSupportedException();
				}
			}
            
			ushort defaultWidth = (ushort)outputAvailable.GetKeyValueAsNumber(PdfNames.DW, 1000);
			// The default entry covers codes 0 to 65535 with DW, or 1000 when DW is missing.
			action.ListBitmap = new int[] { 0, 65535, defaultWidth };
            
			PdfCosArray widths = outputAvailable[PdfNames.W] as PdfCosArray;
			//[0]; //Format: first_code last_code advance_width
			if (widths != null)
			{
				int code, firstGlyph, advWidth;
				PdfCosArray widthLine = null;

				//optimize added code insert call
				List<int> arrayListEditStore = new List<int>();
				int lastIndex = 0;

                // W entries take two forms: "c [w1 w2 ...]" widths for consecutive codes, or "c1
                // c2 w" for a range. Both become (first, last, width) triples, kept sorted by
                // first code. A trailing incomplete entry ends parsing.
                for (int i = 0; i< widths.Length;)
				{
					if (i + 1 >= widths.Length)
						break; // incomplete entry

					code = (ushort)widths.GetElementAsNumber(i);
					widthLine = widths[i+1] as PdfCosArray;
					lastIndex = arrayListEditStore.Count;

					//note: it is faster to add from the end of the list
					//this is specific issue when converting serialized code
					//usually codes are added in order

					//find appropriate place by glyf code
					for (int j = arrayListEditStore.Count - 3; j >= 0; j-=3)
					{
						// Scans back from the end in steps of one triple to find the insert point.
						// Example: [1,1,500,2,2,600], then an entry for code 0 moves back to index
						// 0, giving [0,2,700,1,1,500,...].
						if (code >= arrayListEditStore[j])
							break;
						else
							lastIndex = j;
					}

					if (widthLine != null)
					{
						int length = widthLine.Length;
						for (int j = 0; j < length; j++)
						{
							advWidth = (int)widthLine.GetElementAsNumber(j);
							// Each array width becomes its own single-code triple, with the code
							// cut to 16 bits.
							arrayListEditStore.Insert(lastIndex++, (ushort)(code + j));
							arrayListEditStore.Insert(lastIndex++, (ushort)(code + j));
							arrayListEditStore.Insert(lastIndex++, advWidth);
						}

						i += 2;
					}
					else
					{
						if (i + 2 >= widths.Length)
							break; // incomplete entry

						// The second number is stored as the end of the range, matching the triple
						// layout.
						firstGlyph = (int)widths.GetElementAsNumber(i + 1);
						advWidth = (int)widths.GetElementAsNumber(i + 2);
						
						arrayListEditStore.Insert(lastIndex++, code);
						arrayListEditStore.Insert(lastIndex++, firstGlyph);
						arrayListEditStore.Insert(lastIndex++, advWidth);
						i += 3;
					}
				}

				//check if first code != 0
				if (arrayListEditStore.Count > 0)
				{
					// If the lowest code is not 0, a zero-width triple for code 0 is put in front.
					if (arrayListEditStore[0] != 0)
						arrayListEditStore.InsertRange(0, new int[] { 0, 0, 0 });
				}

				action.UnregisterAddin = arrayListEditStore.ToArray();
			}
			
			PdfCosArray widthsV = outputAvailable[PdfNames.W2] as PdfCosArray;
			//[0]; //Format: first_code last_code advance_width
			if (widthsV != null)
			{
				int code, firstGlyph, vecX, vecY, advHeight;
				PdfCosArray widthLine = null;

				//optimize added code insert call
				List<int> arrayListEditStore = new List<int>();
				int lastIndex = 0;

                // W2 uses the same two forms, with quintuples of first code, last code, vertical
                // advance, and the x and y of the position vector.
                for (int i = 0; i < widthsV.Length;)
				{
					if (i + 1 >= widthsV.Length)
						break; // incomplete entry

					code = (ushort)widthsV.GetElementAsNumber(i);
					widthLine = widthsV[i + 1] as PdfCosArray;
					lastIndex = arrayListEditStore.Count;

					//note: it is faster to add from the end of the list
					//this is specific issue when converting serialized code
					//usually codes are added in order

					//find appropriate place by glyph code
					for (int j = arrayListEditStore.Count - 5; j >= 0; j-=5)
					{
						if (code >= arrayListEditStore[j])
							break;
						else
							lastIndex = j;
					}

					if (widthLine != null)
					{
						// Array groups come in threes. A leftover of one or two values is dropped.
						int length = widthLine.Length / 3;
						for (int j = 0; j < length; j++)
						{
							advHeight = (int)widthLine.GetElementAsNumber(3 * j);
							vecX = (int)widthLine.GetElementAsNumber(3 * j + 1);
							vecY = (int)widthLine.GetElementAsNumber(3 * j + 2);

							arrayListEditStore.Insert(lastIndex++, (ushort)(code + j));
							arrayListEditStore.Insert(lastIndex++, (ushort)(code + j));
							arrayListEditStore.Insert(lastIndex++, advHeight);
							arrayListEditStore.Insert(lastIndex++, vecX);
							arrayListEditStore.Insert(lastIndex++, vecY);
						}

						i += 2;
					}
					else
					{
						// The range form needs five values, so a truncated tail ends parsing.
						if (i + 4 >= widthsV.Length)
							break; // incomplete entry

						firstGlyph = (int)widthsV.GetElementAsNumber(i + 1);
						advHeight = (int)widthsV.GetElementAsNumber(i + 2);
						vecX = (int)widthsV.GetElementAsNumber(i + 3);
						vecY = (int)widthsV.GetElementAsNumber(i + 4);
						
						arrayListEditStore.Insert(lastIndex++, code);
						arrayListEditStore.Insert(lastIndex++, firstGlyph);
						arrayListEditStore.Insert(lastIndex++, advHeight);
						arrayListEditStore.Insert(lastIndex++, vecX);
						arrayListEditStore.Insert(lastIndex++, vecY);
						
						i += 5;
					}
				}

				//check if first code != 0
				if (arrayListEditStore.Count > 0 && arrayListEditStore[0] != 0)
					arrayListEditStore.InsertRange(0, new int[] { 0, 0, 0, 0, 0});

				// If the lowest code is not 0, an all-zero quintuple is put in front, matching the
				// horizontal table.
				action.EditStore = arrayListEditStore.ToArray();
			}

			return action;
		}

		/// <summary>
		/// Resolves a Type3 font. It creates a program of one fixed subtype with no name or stream,
		/// then sets its matrix and bounding box from the dictionary. Glyph mapping and widths are
		/// built as for simple fonts, and the glyph procedures are handed to the font.
		/// </summary>
		internal static DeviceResolver CleanActivator(PdfCosDictionary outputAvailable)
		{
			string fontName = outputAvailable.GetKeyValueAsString(PdfNames.BaseFont, "");
            
			DeviceResolver action = new DeviceResolver();
			// The cast below assumes this subtype always yields an EditorOptions.
			action.PublishStub = TextFileStack.SelectProject(null, TextFile.OrderCondition(28597), "", 0, false, false, false); 

			EditorOptions type3Font = action.PublishStub.CleanActivator as EditorOptions;
			
			PdfCosArray fontMatrix = outputAvailable[PdfNames.FontMatrix] as PdfCosArray;
			if (fontMatrix != null)
			{
				if (fontMatrix.Length == 6)
				{
					double[] trans = BuilderManager.CloseOptions(fontMatrix);
					type3Font.SplitBitmap = new PdfMatrix(trans[0], trans[1], trans[2], trans[3], trans[4], trans[5]);
				}
			}
            
			PdfCosArray _fontBBox = outputAvailable[PdfNames.FontBBox] as PdfCosArray;
			if (_fontBBox != null)
			{
				if (_fontBBox.Length == 4)
				{
					type3Font.ClearDockingPane = BuilderManager.CloseOptions(_fontBBox);
				}
			}

			// The box is always run through the matrix, including the program's defaults when
			// FontMatrix or FontBBox is missing or the wrong length.
			type3Font.ClearDockingPane = type3Font.SplitBitmap.TransformRectangle(type3Font.ClearDockingPane[0], type3Font.ClearDockingPane[1], type3Font.ClearDockingPane[2], type3Font.ClearDockingPane[3]);
			HideSymbol(action, outputAvailable);
			// Widths are in glyph space, so they are scaled by the horizontal matrix factor times
			// 1000.
			DetachProcess(action, outputAvailable, type3Font.SplitBitmap.M11 * 1000); // what if font matrix has different scale factor
            
			//extract procs
			PdfCosDictionary charProcs = outputAvailable[PdfNames.CharProcs] as PdfCosDictionary;
			// Without CharProcs the font keeps no glyph procedures.
			if (charProcs != null)
				type3Font.ExtractEditor(charProcs);
            
			return action;
		}
	}
}
