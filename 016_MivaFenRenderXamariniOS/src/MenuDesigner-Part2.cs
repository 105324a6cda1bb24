/*
 * Completes font loading for CID descendant fonts and Type3 fonts. CheckXmlFile takes the
 * descendant dictionary plus the parent's Encoding and resolves a CMap into SortRegistry. It loads
 * the program through SaveLine, reads CIDToGIDMap as big-endian glyph ids into ConnectAssistant,
 * and turns W and W2 into sorted flat range tables. SplitComponent builds a Type3 font on a
 * generic program and applies FontMatrix and FontBBox. It reuses ShowMenu and SelectStore, with
 * widths scaled by the matrix, and passes CharProcs to the program object.
 */
namespace MivaFen.Render.Xamarin.iOS
{
	using System.IO;
	using System.Collections.Generic;
	using MivaFen.Core;
	using MivaFen.Core.Cos;
	using MivaFen.Core.Encodings;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
	using MivaFen.Services;
	using XF = MivaFen.Graphics.Fonts;

	internal partial class 
	MenuDesigner
	{
		/// <summary>
		/// Builds a record for a CID descendant font; rootLog is the parent's Encoding. SaveLine
		/// runs with managerPosition true, so the builtin-by-name branch and the generic fallback
		/// are skipped. Returns null when there is no FontDescriptor, when the loaded program is
		/// not a PaneService, or when no CMap is resolved.
		/// </summary>
		private static QueueEventArgs CheckXmlFile(PdfCosDictionary wrapperMap, PdfCosObject rootLog, PdfCosStream nextPath, PdfFontSubstitution windowPosition)
		{
			QueueEventArgs nextCaption = new QueueEventArgs();

			// We now have Encoding and ToUnicode, time to find the real font
			var widthPage	= wrapperMap[PdfNames.FontDescriptor] as PdfCosDictionary;
			if (widthPage == null) return null;

            var actionEventArgs = "";
            var position 		    = wrapperMap[PdfNames.CIDSystemInfo] as PdfCosDictionary;

            // Collect CID mapping information
            if (position != null)
            {
                var disableLink = position.GetKeyValueAsString(PdfNames.Registry, "");
                var redrawView   = position.GetKeyValueAsString(PdfNames.Ordering, "");
                // The key is Registry, a separator and Ordering. It is used below to choose
                // UpdateView for non-embedded fonts.
                actionEventArgs = disableLink + SymbolLoader.DisableDevice(37401) + redrawView;
            }

            // Get information about the encoding
            var SortView = rootLog as PdfCosName;

            // Two predefined names map to ConnectSymbol with true or false and 2; any other name
            // is parsed by JoinActivator.
            if (SortView != null)
            {
                if (SortView.Value == SymbolLoader.DisableDevice(42140))
                {
                    nextCaption.SortRegistry = ContextDictionary.ConnectSymbol(true, 2);
                }
                else if (SortView.Value == SymbolLoader.DisableDevice(42163))
                {
                    nextCaption.SortRegistry = ContextDictionary.ConnectSymbol(false, 2);
                }
                else
                {
                    nextCaption.SortRegistry = ContextDictionary.JoinActivator(SortView.Value);
                }
            }
            else if (rootLog is PdfCosStream)
            {
                // For a CMap stream, two CMapName values map to predefined CMaps, and anything
                // else, or no CMapName, parses the stream itself. An Encoding that is neither a
                // name nor a stream leaves SortRegistry null, so the method returns null below.
                var displayTrigger = ((rootLog as PdfCosStream))[PdfNames.CMapName] as PdfCosName;

                if (displayTrigger != null)
                {
                    if (displayTrigger.Value == SymbolLoader.DisableDevice(42186))
                    {
                        nextCaption.SortRegistry = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(759));
                    }
                    else if (displayTrigger.Value == SymbolLoader.DisableDevice(42205))
                    {
                        nextCaption.SortRegistry = ContextDictionary.ConnectSymbol(true, 2);
                    }
                }

                if (nextCaption.SortRegistry == null)
                {
					// load cmap from Embedded Stream
                    nextCaption.SortRegistry = ContextDictionary.DetachReference(rootLog as PdfCosStream);
                }
            }

	        var nextPath3							= wrapperMap.GetKeyValueAsString(PdfNames.Subtype, "");

			SaveLine(nextCaption, widthPage, wrapperMap.GetKeyValueAsString(PdfNames.BaseFont, ""), nextPath3, true, windowPosition);

            // Only a PaneService program continues; any other program type ends the load with
            // null.
            var nextPath2 = nextCaption.CloneNode != null ? nextCaption.CloneNode.CheckXmlFile as PaneService : null;

						// Could not load file
						if (nextPath2 == null) return null;

			StubList fontKind = nextPath2.DisposeActivity;

            // Load CIDToGIDMap
			var locationTrigger						= wrapperMap[PdfNames.CIDToGIDMap] as PdfCosStream;
            if (locationTrigger != null)
            {
				PdfStream eventMethod = locationTrigger.DecodedStream;

                // Each glyph id takes two bytes, big-endian, and an odd trailing byte is ignored.
                // For example, bytes 01 2C give glyph 300 for that CID.
                nextCaption.ConnectAssistant = new ushort[eventMethod.Length/2];

                // each entry is a big-endian two-byte glyph id
                for (int  index = 0;  index < nextCaption.ConnectAssistant.Length; index++)
                {
					nextCaption.ConnectAssistant[index] = (ushort) ((eventMethod.ReadByte() << 8) + eventMethod.ReadByte());
                }
            }
            else if (!nextCaption.SortAction)
            {
                // With no CIDToGIDMap and no embedded program, the font directory is loaded and
                // one of five collection keys picks a CMap for UpdateView. Other keys leave it
                // unset.
                nextPath2.LoadDirectory();

                if (actionEventArgs == SymbolLoader.DisableDevice(42226))
                {
					nextCaption.UpdateView = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(339));
                }
                else if (actionEventArgs == SymbolLoader.DisableDevice(42247))
                {
					nextCaption.UpdateView = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(372));
                }
                else if (actionEventArgs == SymbolLoader.DisableDevice(42266))
                {
					nextCaption.UpdateView = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(403));
                }
                else if (actionEventArgs == SymbolLoader.DisableDevice(42291))
                {
					nextCaption.UpdateView = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(440));
                }
                else if (actionEventArgs == SymbolLoader.DisableDevice(42316))
                {
					nextCaption.UpdateView = ContextDictionary.JoinActivator(SymbolLoader.DisableDevice(477));
                }
            }

            // A missing CMap ends the load here.
            if (nextCaption.SortRegistry == null) return null;

            // Build maps for CIDToGIDMap
            nextCaption.RebuildMethod = nextCaption.SortRegistry.CheckXmlFile;
            // For these two kinds, the map is read with PdfNumberReader.ReadUShort through a
            // 64-byte buffer, replacing ConnectAssistant.
            if (fontKind == StubList.wrapperMap || fontKind == StubList.nextPath)
            {
                var displayPanes	= wrapperMap[PdfNames.CIDToGIDMap] as PdfCosStream;
                if (displayPanes != null)
                {
                    // Read the data
                    var nextView = new byte[64];
					PdfStream locationMethod = displayPanes.DecodedStream;

                    nextCaption.ConnectAssistant = new ushort[locationMethod.Length/2];
                    for (int index = 0; index < nextCaption.ConnectAssistant.Length; ++index) nextCaption.ConnectAssistant[index] = PdfNumberReader.ReadUShort(locationMethod, nextView);
                }
            }

			// DW defaults to 1000 and is truncated to ushort. It becomes the width for the whole
			// 0..65535 range.
			var screenvar = (ushort)wrapperMap.GetKeyValueAsNumber(PdfNames.DW, 1000);
			nextCaption.CleanDeployment = new[] {0, 65535, screenvar};

			// W is turned into flat triples (first CID, last CID, width), kept sorted by first
			// CID.
			var cursorDevice = wrapperMap[PdfNames.W] as PdfCosArray;
			if (cursorDevice != null)
			{
				PdfCosArray widthsArray;
				var rotationTemplate = new List<int>();

				var nextView = 0;
				var nextWindow = cursorDevice.Length;

				for (var enableBuilder = 0; enableBuilder < nextWindow; )
				{
					// A lone trailing element is ignored.
					if (enableBuilder + 1 >= nextWindow) break;

					screenvar		= (ushort)cursorDevice.GetElementAsNumber(enableBuilder);

					widthsArray	= cursorDevice[enableBuilder + 1] as PdfCosArray;

					nextView	= rotationTemplate.Count;
                    // Scans back over the triples to find the insertion point, so the list stays
                    // sorted by first CID; ties go after existing entries. For example, with
                    // triples starting at 10 and 20, a new start of 15 is inserted before the 20
                    // triple.
                    for (int insertTreeItem = rotationTemplate.Count - 3; insertTreeItem >= 0; insertTreeItem -= 3)
					{
						if (screenvar >= rotationTemplate[insertTreeItem]) break;
						nextView = insertTreeItem;
					}

					// Form c [w1 w2 ...] makes one triple per CID: c, c+1, and so on.
					if (widthsArray != null)
					{
						for (int item = 0, deployment = widthsArray.Length; item < deployment; item++)
						{
							var highlightComponent = (int)widthsArray.GetElementAsNumber(item);

							rotationTemplate.Insert(nextView++, (ushort)(screenvar + item));
							rotationTemplate.Insert(nextView++, (ushort)(screenvar + item));
							rotationTemplate.Insert(nextView++, highlightComponent);
						}
                        
						enableBuilder += 2;
					}
					else
					{
						// Form c_first c_last w needs three elements; a short tail ends the parse.
						if (enableBuilder + 2 >= nextWindow) break;

						var lineWidth				= (int)cursorDevice.GetElementAsNumber(enableBuilder + 1);
						var highlightComponent		= (int)cursorDevice.GetElementAsNumber(enableBuilder + 2);
						
						rotationTemplate.Insert(nextView++, screenvar);
						rotationTemplate.Insert(nextView++, lineWidth);
						rotationTemplate.Insert(nextView++, highlightComponent);

						enableBuilder += 3;
					}
				}

				if (rotationTemplate.Count > 0 && rotationTemplate[0] != 0)
				{
					rotationTemplate.InsertRange(0, new int[3]); // assume index 0 is 0
				}

				nextCaption.DetachDockingPane = rotationTemplate.ToArray();
			}

			// W2 gives vertical metrics as five-value entries (first CID, last CID, w1y, vx, vy),
			// inserted with the same sorted scan as W.
			var eventMethod2 = wrapperMap[PdfNames.W2] as PdfCosArray;

			if (eventMethod2 != null)
			{
				PdfCosArray handlingMethod1;
				var handlingObject = new List<int>();

				int moveTarget = 0;
				int draggedItem = eventMethod2.Length;
				for (int index = 0; index < draggedItem; )
				{
					if (index + 1 >= draggedItem) break;

					var nextView = (ushort)eventMethod2.GetElementAsNumber(index);

					handlingMethod1	= eventMethod2[index + 1] as PdfCosArray;

					// Find the right location (this gives preference to earlier entries overriding later entries)
					moveTarget		= handlingObject.Count;
                    for (int refreshView = handlingObject.Count - 5; refreshView >= 0; refreshView -= 5)
					{
						if (nextView >= handlingObject[refreshView]) break;
						moveTarget = refreshView;
					}

					if (handlingMethod1 != null) // Option A: c [w1y1 v1x v1y w2y2 v2x v2y ...]
					{
						// Only whole groups of three are read; a partial group at the end is
						// dropped.
						for (int rotationTemplate = (handlingMethod1.Length / 3), deployment = 0; deployment < rotationTemplate; deployment++)
						{
							var eventType = (int) handlingMethod1.GetElementAsNumber(3 * deployment);
							var displayItem = (int) handlingMethod1.GetElementAsNumber(3 * deployment + 1);
							var rotationCategory = (int) handlingMethod1.GetElementAsNumber(3 * deployment + 2);

							handlingObject.Insert(moveTarget++, (ushort)(nextView + deployment));
							handlingObject.Insert(moveTarget++, (ushort)(nextView + deployment));
							handlingObject.Insert(moveTarget++, eventType);
							handlingObject.Insert(moveTarget++, displayItem);
							handlingObject.Insert(moveTarget++, rotationCategory);
						}
						index += 2;
					}
					else // Option B: c_first c_last w1y vx vy
					{
						// The range form needs five elements; a short tail ends the parse.
						if (index + 4 >= draggedItem) break;

						var menuCaption		            = (int) eventMethod2.GetElementAsNumber(index + 1);
						var displayItem						    = (int) eventMethod2.GetElementAsNumber(index + 2);
						var rotationCategory							= (int) eventMethod2.GetElementAsNumber(index + 3);
						var resetView						= (int) eventMethod2.GetElementAsNumber(index + 4);

						handlingObject.Insert(moveTarget++, nextView);
						handlingObject.Insert(moveTarget++, menuCaption);
						handlingObject.Insert(moveTarget++, displayItem);
						handlingObject.Insert(moveTarget++, rotationCategory);
						handlingObject.Insert(moveTarget++, resetView);

						index += 5;
					}
				}

				if (handlingObject.Count > 0)
				{
					if (handlingObject[0] != 0)
					{
						handlingObject.InsertRange(0, new int[5]); // assume index 0 is 0
					}
				}

                nextCaption.BatchBuildPath = handlingObject.ToArray();
			}

			return nextCaption;
		}

		/// <summary>
		/// Builds a Type3 font record on a generic program loaded from the 3225 name. FontMatrix
		/// and FontBBox are applied only when they have six elements, and the box is mapped through
		/// the matrix. ShowMenu and SelectStore then build the encoding and widths, and CharProcs
		/// go to the program object.
		/// </summary>
		internal static QueueEventArgs SplitComponent(PdfCosDictionary wrapperMap)
		{
            var BindData                   = wrapperMap.GetKeyValueAsString(PdfNames.BaseFont, "");
			QueueEventArgs nextCaption = new QueueEventArgs { CloneNode = AddinType.DisableMenuItem(null, SymbolLoader.DisableDevice(3225), "", 0, false, false, false) };

            NetworkResolver nextPath2 = nextCaption.CloneNode.CheckXmlFile as NetworkResolver;

			var displayInterpreter = wrapperMap[PdfNames.FontMatrix] as PdfCosArray;
			if (displayInterpreter != null)
			{
			    switch (displayInterpreter.Length)
			    {
			        case 6:
			            var nextPath = LineSite.DisableDevice(displayInterpreter);
			            nextPath2.JoinBuilder = new PdfMatrix(nextPath[0], nextPath[1], nextPath[2], nextPath[3], nextPath[4], nextPath[5]);
			            break;
			    }
			}

			var font_bbox = wrapperMap[PdfNames.FontBBox] as PdfCosArray;
			if (font_bbox != null)
			{
				switch (font_bbox.Length)
				{
					case 6:
						nextPath2.ReplaceVector = LineSite.DisableDevice(font_bbox);
					break;
				}
			}
			// The box is converted through JoinBuilder, whether it came from the dictionary or
			// from the program's default.
			nextPath2.ReplaceVector = nextPath2.JoinBuilder.TransformRectangle(nextPath2.ReplaceVector[0], nextPath2.ReplaceVector[1], nextPath2.ReplaceVector[2], nextPath2.ReplaceVector[3]);

            ShowMenu(nextCaption, wrapperMap);
            // Widths are scaled by M11 times 1000. For example, M11 0.001 gives scale 1, so a
            // width of 500 stays 500, while M11 0.002 doubles it.
            SelectStore(nextCaption, wrapperMap, nextPath2.JoinBuilder.M11 * 1000);

			// Load font data
			var nextPath3 = wrapperMap[PdfNames.CharProcs] as PdfCosDictionary;
            if (nextPath3 != null)
			{
				 // Glyph procedures are handed to the program only when CharProcs is a dictionary.
				 nextPath2.CopyTreeNode(nextPath3);
			}

            return nextCaption;
		}
	}
}
