/*
 * Builds a QueueEventArgs font record from PDF font dictionaries. JoinStream handles simple fonts,
 * and DisableDevice handles Type0 fonts by passing their first descendant to CheckXmlFile.
 * SaveLine reads FontDescriptor metrics and picks one font program: a substitution-log mapping, an
 * embedded FontFile, FontFile2 or FontFile3 stream, or a font loaded by name. PrintServer,
 * ProcessDeployment and both QuoteTextFile overloads each set CloneNode through
 * AddinType.DisableMenuItem. Once a program is loaded, ShowMenu must run before SelectStore,
 * because ShowMenu fills the ResolveSymbol glyph names that SelectStore reads when the dictionary
 * has no Widths.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System;
	using System.IO;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Rendering;
	using MivaFen.Services;
	using XF = MivaFen.Graphics.Fonts;

	internal partial class 
	MenuDesigner
	{
		/// <summary>
		/// Builds a record for a simple font dictionary. A FontDescriptor sends it through
		/// SaveLine; otherwise a builtin font is loaded by BaseFont name. The record is returned
		/// only when a font program was loaded, after its encoding and width tables are built.
		/// </summary>
		internal static QueueEventArgs JoinStream(PdfCosDictionary wrapperMap, PdfFontSubstitution rootLog)
		{
			var nextPath	= wrapperMap.GetKeyValueAsString(PdfNames.BaseFont, "");
			var windowPosition	= wrapperMap.GetKeyValueAsString(PdfNames.Subtype, "");

			// True when Encoding is a name or is absent. It only reaches the builtin branch,
			// because the descriptor branch passes false to SaveLine.
			var managerPosition	= !(wrapperMap[PdfNames.Encoding] is PdfCosDictionary);

			var nextCaption	= new QueueEventArgs();

			// found a descriptor, use that to build font
			var widthPage	= wrapperMap[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (widthPage != null)
			{
				SaveLine(nextCaption, widthPage, nextPath, windowPosition, false, rootLog);
			}
			else
			{
				// no descriptor, use a builtin font
				if (nextPath == SymbolLoader.DisableDevice(37511))
				{
                    // A BaseFont equal to this one name turns the flag on even when Encoding is a
                    // dictionary.
                    managerPosition = true;
				}

				PrintServer(nextCaption, nextPath, false, managerPosition);
			}
            
            // If loading of font file succeed
			if (nextCaption.CloneNode.CheckXmlFile != null)
			{
                // ShowMenu must run first: it fills CheckXmlFile.ResolveSymbol, which SelectStore
                // reads when the dictionary has no Widths.
                ShowMenu(nextCaption, wrapperMap);
                SelectStore(nextCaption, wrapperMap);
                return nextCaption;
			}
			// Null means no font program was loaded.
			return null;
		}

		/// <summary>
		/// Loads a Type0 font through its first DescendantFonts entry; later entries are never
		/// read. Returns null when the array is missing or empty, when the entry isn't a
		/// dictionary, or when its subtype is not one of the two accepted values.
		/// </summary>
		internal static QueueEventArgs DisableDevice(PdfCosDictionary wrapperMap, PdfFontSubstitution rootLog)
		{
			// get DescendantFonts (array containing single font connected to our Type0 font)
			var chunks 	= wrapperMap[PdfNames.DescendantFonts] as PdfCosArray;

			if (chunks == null || chunks.Length == 0) return null;

			var layout	= chunks[0] as PdfCosDictionary;

      if (layout == null) return null;

			// Get font subtype
            var windowPosition = layout.GetKeyValueAsString(PdfNames.Subtype, "");

            // These are the same two values that ShowMenu maps to StubList.rootLog and
            // StubList.wrapperMap.
            if (windowPosition != SymbolLoader.DisableDevice(41918) && windowPosition != SymbolLoader.DisableDevice(41945))
            {
                // Invalid subtype of descendant font
                return null;
            }

            // Encoding can be a name or a CMap stream, so it is kept as a plain object for
            // CheckXmlFile to branch on.
            var nextCaption			= wrapperMap[PdfNames.Encoding];
      var nextView	= wrapperMap[PdfNames.ToUnicode] as PdfCosStream;

			var actionEventArgs		= wrapperMap.GetKeyValueAsString(PdfNames.BaseFont, "");
			var position	= layout.GetKeyValueAsString(PdfNames.BaseFont, "");
        
			if (actionEventArgs != position)
			{
				// The descendant dictionary is changed in place. SaveLine reads BaseFont from it,
				// so fonts are looked up under the Type0 name.
				layout[PdfNames.BaseFont] = new PdfCosName(actionEventArgs);
			}
			return CheckXmlFile(layout, nextCaption, nextView, rootLog);
		}
        
		/// <summary>
		/// Reads descriptor metrics into the record, then picks one font program in this order: the
		/// mapping under key 41972; a mapping under the base name plus suffix 42025; an embedded
		/// FontFile, FontFile2 or FontFile3 stream; a mapping under the exact base name; the
		/// mapping under key 42062; a builtin loaded by name; and finally a load by name and
		/// subtype. Only the embedded branch leaves SortAction true.
		/// </summary>
		private static void SaveLine(QueueEventArgs wrapperMap, PdfCosDictionary rootLog, string nextPath, string windowPosition, bool managerPosition, PdfFontSubstitution nextCaption)
		{
			var actionEventArgs	= nextPath;

			// Only the name passed to the loaders falls back to FontName; the substitution keys
			// below still use nextPath, which may be empty.
			if (actionEventArgs == "") actionEventArgs = rootLog.GetKeyValueAsString(PdfNames.FontName, "");

            // Absent entries default to 0. ShowMenu later tests Flags for bit value 4, and
            // PrintServer may overwrite it with the loaded font's own flags.
            wrapperMap.DetachReference			= (int)rootLog.GetKeyValueAsNumber(PdfNames.Flags, 0);
			wrapperMap.NavigateMethod	= rootLog.GetKeyValueAsNumber(PdfNames.ItalicAngle, 0);
			wrapperMap.UpdateTemplate			= rootLog.GetKeyValueAsNumber(PdfNames.Ascent, 0);
			wrapperMap.SortStore			= rootLog.GetKeyValueAsNumber(PdfNames.Descent, 0);
			wrapperMap.JoinActivator			= rootLog.GetKeyValueAsNumber(PdfNames.CapHeight, 0);
			wrapperMap.ClearNetwork			= rootLog.GetKeyValueAsNumber(PdfNames.XHeight, 0);
			wrapperMap.DisposeAction		= rootLog.GetKeyValueAsNumber(PdfNames.MissingWidth, 0);

			var eventArgs		= rootLog[PdfNames.FontFile] as PdfCosStream;
			var pageWidth			= rootLog[PdfNames.FontFile2] as PdfCosStream;
			var closeNode			= rootLog[PdfNames.FontFile3] as PdfCosStream;

	    // The first present stream wins, so FontFile beats FontFile2, which beats FontFile3.
	    var patternStore			= (eventArgs != null ? eventArgs : (pageWidth != null ? pageWidth : closeNode));
      // Records whether the PDF embeds a program; every branch below reassigns it.
      wrapperMap.SortAction		= (patternStore != null);

			// reuse fonts from the substitution log where possible
			if (nextCaption != null && nextCaption.Mappings.ContainsKey(SymbolLoader.DisableDevice(41972)))
			{
				// Each mapping is loaded only once per substitution log. The first record to use
				// it is cached in SaveLine, and later fonts share its CloneNode. For example, when
				// two fonts map to the same key, the stream is loaded once and the second font
				// only copies CloneNode.
				if (!nextCaption.SaveLine.ContainsKey(SymbolLoader.DisableDevice(41972)))
				{
					// Mapped values go to the Stream overload, which restores the stream position
					// after loading so the same stream can be read again.
					QuoteTextFile(wrapperMap, actionEventArgs, windowPosition, nextCaption.Mappings[SymbolLoader.DisableDevice(41972)], false, managerPosition);
					nextCaption.SaveLine[SymbolLoader.DisableDevice(41972)] = wrapperMap;
				}

				wrapperMap.CloneNode			= nextCaption.SaveLine[SymbolLoader.DisableDevice(41972)].CloneNode;
				wrapperMap.SortAction	= false;
			}
			else if (nextCaption != null && nextCaption.Mappings.ContainsKey(nextPath + SymbolLoader.DisableDevice(42025)))
			{
				if (!nextCaption.SaveLine.ContainsKey(nextPath + SymbolLoader.DisableDevice(42025)))
				{
					// use this font, Do NOT embed
					QuoteTextFile(wrapperMap, actionEventArgs, windowPosition, nextCaption.Mappings[nextPath + SymbolLoader.DisableDevice(42025)], false, managerPosition);
					nextCaption.SaveLine[nextPath + SymbolLoader.DisableDevice(42025)] = wrapperMap;
				}

				wrapperMap.CloneNode			= nextCaption.SaveLine[nextPath + SymbolLoader.DisableDevice(42025)].CloneNode;
				wrapperMap.SortAction	= false;
			}
			else if (patternStore != null)
			{
	        // For an embedded program, the PdfCosStream overload sets SortAction to true and may
	        // take the subtype from the stream dictionary.
	        QuoteTextFile(wrapperMap, actionEventArgs, windowPosition, patternStore, managerPosition);
			}
			else if (nextCaption != null && nextCaption.Mappings.ContainsKey(nextPath))
			{
				if (!nextCaption.SaveLine.ContainsKey(nextPath))
				{
					QuoteTextFile(wrapperMap, actionEventArgs, windowPosition, nextCaption.Mappings[nextPath], false, managerPosition);
					nextCaption.SaveLine[nextPath] = wrapperMap;
				}

				wrapperMap.CloneNode			= nextCaption.SaveLine[nextPath].CloneNode;
				wrapperMap.SortAction	= false;
			}
			else if (nextCaption != null && nextCaption.Mappings.ContainsKey(SymbolLoader.DisableDevice(42062)))
			{
				if (!nextCaption.SaveLine.ContainsKey(SymbolLoader.DisableDevice(42062)))
				{
					QuoteTextFile(wrapperMap, actionEventArgs, windowPosition, nextCaption.Mappings[SymbolLoader.DisableDevice(42062)], false, managerPosition);
					nextCaption.SaveLine[SymbolLoader.DisableDevice(42062)] = wrapperMap;
				}

				wrapperMap.CloneNode			= nextCaption.SaveLine[SymbolLoader.DisableDevice(42062)].CloneNode;
				wrapperMap.SortAction	= false;
			}
			else if (!managerPosition && QueueService.ListSymbol(actionEventArgs) && windowPosition != SymbolLoader.DisableDevice(3206))
			{
				// Reached only when the flag is off, QueueService.ListSymbol accepts the name, and
				// the subtype is not the 3206 value.
				PrintServer(wrapperMap, nextPath, true, false);
			}
			else
			{
				// This is the last choice. If it leaves no program, the generic font below is
				// tried unless managerPosition is set.
				ProcessDeployment(wrapperMap, nextPath, windowPosition, true, managerPosition);
			}

			// Check again if we could not load file from substitution log, and if so, try to load default font.
			if (wrapperMap.CloneNode == null || wrapperMap.CloneNode.CheckXmlFile == null)
			{
				//Load generic font as a last resort, to prevent exceptions...
				if (!managerPosition)
				PrintServer(wrapperMap, SymbolLoader.DisableDevice(42079), false, false);
			}
		}
        
		/// <summary>
		/// Loads a builtin font by name, with no stream and an empty subtype. On success, Flags is
		/// replaced by the loaded font's OrderPage instead of the descriptor value SaveLine read.
		/// </summary>
		private static void PrintServer(QueueEventArgs wrapperMap, string rootLog, bool nextPath, bool windowPosition)
		{
            wrapperMap.SortAction	= false;
            wrapperMap.CloneNode	= AddinType.DisableMenuItem(null, "", rootLog, 0, true, false, windowPosition);

			if (wrapperMap.CloneNode.CheckXmlFile != null) wrapperMap.DetachReference = wrapperMap.CloneNode.CheckXmlFile.OrderPage;
		}

		/// <summary>
		/// Loads by name and subtype without a stream. Unlike PrintServer, it keeps the Flags read
		/// from the descriptor and passes managerPosition on to the loader.
		/// </summary>
		private static void ProcessDeployment(QueueEventArgs wrapperMap, string rootLog, string nextPath, bool windowPosition, bool managerPosition)
		{
			wrapperMap.SortAction	= false;
            wrapperMap.CloneNode	= AddinType.DisableMenuItem(null, nextPath, rootLog, 0, true, managerPosition, false);
		}

		/// <summary>
		/// Loads an embedded program from a PdfCosStream. A Subtype on the stream dictionary
		/// replaces the font's subtype; the font's value is kept when it's absent. The decoded
		/// bytes then go to the Stream overload with SortAction set true.
		/// </summary>
		private static bool QuoteTextFile(QueueEventArgs wrapperMap, string rootLog, string nextPath, PdfCosStream windowPosition, bool managerPosition)
		{
			// Use the subtype of the font program stream, if present
			nextPath 				= windowPosition.GetKeyValueAsString(PdfNames.Subtype, nextPath);
      Stream actionEventArgs          = windowPosition.DecodedStream;
			return QuoteTextFile(wrapperMap, rootLog, nextPath, actionEventArgs, true, managerPosition);
		}

		/// <summary>
		/// Loads a program from a raw stream and sets SortAction from managerPosition. The stream's
		/// Position is saved and restored around the load, so a cached substitution stream is read
		/// again from the same offset. Returns whether CloneNode was set, not whether the program
		/// parsed.
		/// </summary>
		private static bool QuoteTextFile(QueueEventArgs wrapperMap, string rootLog, string nextPath, Stream windowPosition, bool managerPosition, bool nextCaption)
		{
	        long position	= windowPosition.Position;

	        wrapperMap.SortAction		= managerPosition;
            wrapperMap.CloneNode		= AddinType.DisableMenuItem(windowPosition, nextPath, rootLog, 0, true, nextCaption, false);

	        windowPosition.Position		= position;

			return wrapperMap.CloneNode != null;
		}
        
		/// <summary>
		/// Chooses a cmap subtable, then builds the 256-entry glyph-name array and the
		/// code-to-glyph array for a simple font. The names come from the Encoding entry or from
		/// font defaults, and Differences patch them. The font kind decides how names become glyph
		/// ids, and codes that have a glyph but no name get a name last. CloneNode.CheckXmlFile
		/// must already be loaded.
		/// </summary>
		private static void ShowMenu(QueueEventArgs wrapperMap, PdfCosDictionary rootLog)
		{
            PaneService nextPath					= wrapperMap.CloneNode.CheckXmlFile;

			// find a Microsoft-MS Symbol encoding, if there is one
			int index = 0;
			// This is the PDF Symbolic flag (bit value 4). It allows the MS Symbol subtable and
			// blocks the default-encoding fallbacks below.
			bool success = ((wrapperMap.DetachReference & 4) == 4);
            XF.Otf.OtfEncodingRecordTable table 	= null;
            
			// Defaults to the first record; the loop below can override it.
			if (nextPath.SelectComponent != null) { if (nextPath.SelectComponent.Length != 0) { table = nextPath.SelectComponent[0]; } }

			StubList windowPosition					    = nextPath.DisposeActivity;

			if (nextPath.SelectComponent != null)
			{
				// Records are checked in order and each match overwrites the choice, so the last
				// matching record wins. For example, with records (3,1) then (1,0) in a
				// StubList.wrapperMap font, (1,0) is used.
				for (index = 0; index < nextPath.SelectComponent.Length; index++)
				{
					XF.Otf.OtfEncodingRecordTable nextCaption = nextPath.SelectComponent[index];
					if (windowPosition == StubList.rootLog)
					{
						if (nextCaption.PlatformID == 7)
						{
							table = nextCaption;
						}
						else if (nextCaption.PlatformID == 3)
						{
							if (nextCaption.EncodingID == 1)
							{
								table = nextCaption;
							}
						}
					}
					else if (windowPosition == StubList.wrapperMap)
					{
						if (nextCaption.PlatformID == 1 && nextCaption.EncodingID == 0) // Mac
						{
							table = nextCaption;
						}
						else if (nextCaption.PlatformID == 3 && nextCaption.EncodingID == 1) // MS, Unicode
						{
							table = nextCaption;
						}
						else if (success && nextCaption.PlatformID == 3 && nextCaption.EncodingID == 0) // MS, Symbol
						{
							table = nextCaption;
						}
					}
				}
			}

			// ShowDomain keeps its previous value when the font has no records.
			if (table != null) nextPath.ShowDomain = table;

			// Set up the encoding array for the font file
			int replacementGlyph = 0;
			// Indexed by character code 0..255; a value of 0 means no glyph.
			var ResetNetwork = new ushort[256];

			var nextPath2 = new string[256];

			var encodingName = rootLog[PdfNames.Encoding] as PdfCosName;

			if (encodingName != null)
			{
				// A named Encoding replaces the whole name array.
				nextPath2 = OutlineFactory.SelectStore(encodingName.Value);
			}
			else
			{
				var NavigateControl = rootLog[PdfNames.Encoding] as PdfCosDictionary;
                
				if (NavigateControl != null)
				{
					var BindData = NavigateControl[PdfNames.BaseEncoding] as PdfCosName;
					if (BindData != null)
					{
						nextPath2 = OutlineFactory.SelectStore(BindData.Value);
					}
					else
					{
						// With no BaseEncoding, a font that is neither embedded nor symbolic
						// starts from the 37404 encoding; otherwise all names start null.
						if (!wrapperMap.SortAction && !success) nextPath2 = OutlineFactory.SelectStore(SymbolLoader.DisableDevice(37404));
					}

					var SortTable = NavigateControl[PdfNames.Differences] as PdfCosArray;

					if (SortTable != null)
					{
						// Numbers set the next code, and each name fills that code and advances.
						// For example, [32 /space /exclam 65 /A] gives code 32 space, 33 exclam
						// and 65 A. Codes outside the array are skipped, and a name whose Value is
						// one character or shorter is skipped without advancing.
						for (index = 0; index < SortTable.Length; index++)
						{
							var actionEventArgs = SortTable[index] as PdfCosNumber;
							if (actionEventArgs != null) { replacementGlyph = (int)actionEventArgs.Value; }

							var position = SortTable[index] as PdfCosName;
							if (position != null && replacementGlyph >= 0 && replacementGlyph < nextPath2.Length)
							{
								if (position.Value.Length > 1)
								{
									nextPath2[replacementGlyph++] = position.Value.Substring(1); //remove '/' prefix
								}
							}
						}
					}
				}
				else
				{
					// With no Encoding, an embedded font of the StubList.rootLog kind keeps its
					// own names, and a non-embedded, non-symbolic font uses the 37404 encoding.
					// Otherwise the program's DisposePlugin picks between two named encodings, and
					// any other value leaves all names null.
					if (wrapperMap.SortAction && wrapperMap.CloneNode.CheckXmlFile.DisposeActivity == StubList.rootLog)
					{
						nextPath2 = ((nextPath as ServerTable).ResolveSymbol);
					}
					else if (!wrapperMap.SortAction && !success)
					{
						nextPath2 = OutlineFactory.SelectStore(SymbolLoader.DisableDevice(37404));
					}
					else if (wrapperMap.CloneNode.CheckXmlFile.DisposePlugin == SymbolLoader.DisableDevice(42102))
					{
						nextPath2 = OutlineFactory.SelectStore(SymbolLoader.DisableDevice(3271));
					}
					else if (wrapperMap.CloneNode.CheckXmlFile.DisposePlugin == SymbolLoader.DisableDevice(42115))
					{
						nextPath2 = OutlineFactory.SelectStore(SymbolLoader.DisableDevice(37511));
					}
				}
			}

			nextPath.ResolveSymbol = nextPath2;


			// set up the glyph vector for the font file
			for (index = 0; index < 256; index++) { ResetNetwork[index] = (ushort)nextPath.CleanVector(index); }

			// The dictionary Subtype can override the program's kind. The 3176 and 3189 values ask
			// the program: ClientContext gives its ReplaceGroup, and ResourceLoader forces
			// StubList.wrapperMap. The 3206 value tests types in its own way, and the 41918 and
			// 41945 values fix the kind outright. Any other subtype keeps DisposeActivity.
			var nextPath3 = rootLog.GetKeyValueAsString(PdfNames.Subtype, "");
			if (nextPath3 == SymbolLoader.DisableDevice(3176))
			{
                windowPosition = StubList.rootLog;
                if (nextPath is ClientContext) { windowPosition = (nextPath as ClientContext).ReplaceGroup; }
                if (nextPath is ResourceLoader) { windowPosition = StubList.wrapperMap; }
			}
			else if (nextPath3 == SymbolLoader.DisableDevice(3189))
			{
                windowPosition = StubList.rootLog;
                if (nextPath is ClientContext) { windowPosition = (nextPath as ClientContext).ReplaceGroup; }
                if (nextPath is ResourceLoader) { windowPosition = StubList.wrapperMap; }
			}
			else if (nextPath3 == SymbolLoader.DisableDevice(3206))
			{
				if (nextPath is QueueService || nextPath is ActionEventArgs) { windowPosition = StubList.rootLog; }
				else if (nextPath is ClientContext) { windowPosition = (nextPath as ClientContext).ReplaceGroup; }
				else { windowPosition = StubList.wrapperMap; }
			}
			else if (nextPath3 == SymbolLoader.DisableDevice(41918))
			{
				windowPosition = StubList.rootLog;
			}
			else if (nextPath3 == SymbolLoader.DisableDevice(41945))
			{
				windowPosition = StubList.wrapperMap;
			}

			if (windowPosition == StubList.rootLog)
			{
				for (index = 0; index < 256; index++)
				{
					if (nextPath2[index] != null)
					{
						// Named codes resolve by glyph name; unnamed codes keep the
						// CleanVector(index) value set above.
						ResetNetwork[index] = (ushort)nextPath.NavigateConnection(nextPath2[index]);
					}
				}
			}
			else if (windowPosition == StubList.wrapperMap)
			{
                // In these steps we are trying to find the glyphs for the glyph names specified in builtin encoding

                // First, do lookup in microsoft table (Unicode BMP)
				if (!success && nextPath.ShowDomain != null && nextPath.ShowDomain.PlatformID == 3) // Microsoft
				{
                    // Glyph names lookup through the Adobe glyph list
                    for (index = 0; index < 256; index++) { if (nextPath2[index] != null) { int unicode = PdfAdobeGlyphList.LookupGlyphCode(nextPath2[index]); ResetNetwork[index] = (unicode == 0) ? (ushort)0 : (ushort)nextPath.CleanVector(unicode); } }
				}
				else if (!success && nextPath.ShowDomain != null && nextPath.ShowDomain.PlatformID == 1) // Mac
				{
                    // Glyph names lookup through Mac Roman encoding
					for (index = 0; index < 256; index++)
					{
						if (nextPath2[index] != null)
						{
							// The position in the OutlineFactory.nextPath table gives the Mac
							// code. A position of 0 or not found falls back to a lookup by glyph
							// name.
							replacementGlyph = Array.IndexOf(OutlineFactory.nextPath, nextPath2[index]);
							ResetNetwork[index] = (replacementGlyph <= 0 ? (ushort)nextPath.NavigateConnection(nextPath2[index]) : (ushort)nextPath.CleanVector(replacementGlyph));
						}
					}
				}
                else if (nextPath.ShowDomain == null || nextPath.ShowDomain.Encoding != PdfFontEncoding.dependentPath)
                {
    				// Glyph names lookup through the font's glyph names
    				for (index = 0; index < 256; index++)
    				{
    					if (nextPath2[index] != null)	// If we know the name
    					{
    						ResetNetwork[index]	= (ushort) nextPath.NavigateConnection(nextPath2[index]);
    						if (ResetNetwork[index] == 0)	// If we failed to get the glyph for the name
    						{
    							ResetNetwork[index]	= (ushort) nextPath.CleanVector(index);
    						}
    					}
    				}
                }
			}

			// Fill in glyph names for codes that have a glyph but no name
			for (index = 0; index < 256; index++)
			{
				// A code that maps to a glyph but has no name takes the font's own name for that
				// code, or the OutlineFactory.managerPosition name when the font has none.
				if (ResetNetwork[index] != 0 && nextPath2[index] == null)
				{
					if (nextPath.ResolveSymbol != null)
					{
						if (nextPath.ResolveSymbol[index] != null)
						{
							nextPath2[index] = nextPath.ResolveSymbol[index];
						}
						else
						{
							nextPath2[index] = OutlineFactory.managerPosition[index];
						}
					}
					else
					{
						nextPath2[index]	= OutlineFactory.managerPosition[index];
					}
				}
			}

			nextPath.ResolveSymbol = nextPath2;

			// Codes now map to glyphs through this array. The registry gets ConnectSymbol(true,
			// 1), and its ShowMenu name is set only for a named Encoding.
			wrapperMap.ConnectAssistant			= ResetNetwork;
			wrapperMap.SortRegistry = ContextDictionary.ConnectSymbol(true, 1);

			if (encodingName != null) wrapperMap.SortRegistry.ShowMenu = encodingName.Value;
		}

		private static void SelectStore(QueueEventArgs wrapperMap, PdfCosDictionary rootLog)
		{
			SelectStore(wrapperMap, rootLog, 1.0);
		}

		/// <summary>
		/// Builds DetachDockingPane as flat triples (first code, last code, width) from Widths,
		/// with each width multiplied by nextPath. CleanDeployment[2] takes the MissingWidth
		/// default first.
		/// </summary>
		private static void SelectStore(QueueEventArgs wrapperMap, PdfCosDictionary rootLog, double nextPath)
		{
			wrapperMap.CleanDeployment[2]				= (ushort)wrapperMap.DisposeAction;

			var wrapperPath						= rootLog[PdfNames.Widths] as PdfCosArray;

			if (wrapperPath != null)
			{
				var SortTemplate	= (int)rootLog.GetKeyValueAsNumber(PdfNames.FirstChar, 0);
				var deployment		= (int)rootLog.GetKeyValueAsNumber(PdfNames.LastChar, 0);

				// An invalid FirstChar/LastChar pair collapses to 0..0, so one triple is
				// allocated.
				if (SortTemplate < 0 || deployment > 255 || SortTemplate > deployment) SortTemplate = deployment = 0;
				
				var screenvar				= 0;
                // For example, FirstChar 32, LastChar 34 and Widths [250 333 500] give 32,32,250,
                // 33,33,333 and 34,34,500.
                wrapperMap.DetachDockingPane	= new int[3 * (deployment - SortTemplate + 1)];

				var nextPath2				= (deployment - SortTemplate + 1);

				// A shorter Widths array leaves the remaining triples as zeros.
				if (nextPath2 > wrapperPath.Length) nextPath2 = wrapperPath.Length;

				for (var actionEventArgs = 0; actionEventArgs < nextPath2; actionEventArgs++)
				{
					screenvar = (int) (wrapperPath.GetElementAsNumber(actionEventArgs) * nextPath);

					wrapperMap.DetachDockingPane[3 * actionEventArgs]	= actionEventArgs + SortTemplate;
					wrapperMap.DetachDockingPane[3 * actionEventArgs + 1]	= actionEventArgs + SortTemplate;
					wrapperMap.DetachDockingPane[3 * actionEventArgs + 2]	= screenvar;
				}
			}
			else
			{
				// Font has no 'Widths', so use builtin widths
                wrapperMap.CleanDeployment				= new int[]{0, 65535, 1000};

				var BindData	= rootLog.GetKeyValueAsString(PdfNames.BaseFont, "");
		        // An empty BaseFont is looked up under the 3142 name. Widths then come from
		        // QueueService.FreeDialog, using the names ShowMenu stored.
		        if (BindData == "") BindData = SymbolLoader.DisableDevice(3142);

				wrapperMap.DetachDockingPane	= QueueService.FreeDialog(BindData, wrapperMap.CloneNode.CheckXmlFile.ResolveSymbol);
			}
		}
	}
}
