/*
 * Holds the on-screen state of one annotation on a page view and draws it from cached 512-pixel
 * tiles kept in managerCache under an integer key. ViewActivator sizes the annotation in pixels
 * and places it; FormatCommand works out which tiles are visible, returns stale ones and asks for
 * new renders; the paint methods draw cached tiles at the annotation's screen position and can add
 * a selection overlay through GeneratePane. DetachProcess runs the full rebuild sequence in order.
 * UpdateWindow creates the type-specific object for an annotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen.Graphics;

namespace MivaFen.View.Win
{
	internal class StoreScope : PaneAttribute
	{
		/// <summary>
		/// Set by SearchPage and DetachProcess; the next matching BuildNetwork then repaints the
		/// whole annotation area through lastOptions.CloseEditor instead of single tiles, and
		/// clears this flag.
		/// </summary>
		private bool variableMap;

		protected OutlineSet lastOptions;
		protected MivaFen.View.Annotations.PdfVisualAnnotation childUri;
		/// <summary>
		/// Width divided by height of the visual rectangle at construction, exposed through
		/// CheckControl; a 200×100 rectangle gives 2.
		/// </summary>
		private double activeSyncObject;
		/// <summary>
		/// Reference pixel size recorded by ViewActivator or by OrderAction(true); OrderAction
		/// divides the current size by it.
		/// </summary>
		private int pathMap;
		private int messageLength;
		/// <summary>
		/// Horizontal and vertical stretch factors used when CloseEditor draws scaled; both are
		/// reset to 1 by the constructor and by ViewActivator.
		/// </summary>
		private double logCollection;
		private double generatorList;
		/// <summary>
		/// When true, the paint methods draw the overlay through GeneratePane after the tiles.
		/// </summary>
		private bool lineHeader;
		/// <summary>
		/// Passed on to GeneratePane; in GeneratePane and BuildNetwork it also decides whether
		/// ShowDirectory's value is used.
		/// </summary>
		private bool propStoreDisposed;
		private object rootNode;

		protected StoreScope(MivaFen.View.Annotations.PdfVisualAnnotation dataSet, OutlineSet keywordsList)
		{
			this.lastOptions = keywordsList;
			this.childUri = dataSet;
			this.logCollection = this.generatorList = 1;
			this.variableMap = false;

			this.activeSyncObject = dataSet.VisualRectangle.Width / dataSet.VisualRectangle.Height;
		}

		internal OutlineSet PrintCondition
		{
			get { return lastOptions; }
			set { lastOptions = value; }
		}

		internal MivaFen.View.Annotations.PdfVisualAnnotation RebuildBuilder
		{
			get { return childUri; }
			set { childUri = value; }
		}

		internal double CheckControl { get { return activeSyncObject; } }

		internal int CheckClient
		{
			// Screen x of the annotation: the x of lastOptions plus the offset stored by
			// ViewActivator.
			get { return rootSyncObject + lastOptions.JoinVector; }
		}

		internal int UnregisterNetwork
		{
			get { return captionInitialized + lastOptions.ReplaceFile; }
		}

        internal override PdfStandardRectangle ConnectSymbol
		{
			get
			{
                PdfStandardRectangle buttonRectRaw = childUri.Annotation.Page.ConvertVisualRectangleToStandardRectangle(childUri.Annotation.VisualRectangle);
                // Keeps only the size of the page-space rectangle: LLX 100, URX 250 gives a
                // rectangle from 0 to 150 wide.
                buttonRectRaw = new PdfStandardRectangle(0, 0, buttonRectRaw.URX - buttonRectRaw.LLX, buttonRectRaw.URY - buttonRectRaw.LLY);
				return buttonRectRaw;
			}
		}

        internal override int AllocateDevice { get { return childUri.Annotation.Page.Rotation; } }
		
		internal bool NavigateSelection
		{
			get { return lineHeader; }
			set { lineHeader = value; }
		}

		internal bool TestPage
		{
			get { return propStoreDisposed; }
			set { propStoreDisposed = value; }
		}

		internal object SearchPackage
		{
			get { return rootNode; }
			set { rootNode = value; }
		}

		protected virtual bool RemoveToolbar
		{
			// When false, UnregisterContext, BuildNetwork and CloseEditor draw nothing.
			get { return previousQuery.ShowAnnotations; }
		}

		internal void OrderAction(bool dataSet)
		{
			// Ratios of the current size to the reference size, for example 300 over 200 gives
			// 1.5; the operands are doubles, so a zero reference gives infinity or NaN rather than
			// an exception.
			this.logCollection = (double)activeContainer / (double)pathMap;
			this.generatorList = (double)fontCache / (double)messageLength;

			// Committing the current size as the new reference makes the next ratio 1 unless the
			// size changes again.
			if (dataSet)
			{
				this.pathMap = activeContainer;
				this.messageLength = fontCache;
			}
		}

		internal void SearchPage()
		{
			this.variableMap = true;
		}

		internal override bool CheckBitmap(int dataSet, int keywordsList)
		{
			// Checks the annotation's screen rectangle against an area of the given width and
			// height placed at 0,0, the same visibility test used for tiles.
			return CheckBitmap(lastOptions.JoinVector + rootSyncObject, lastOptions.ReplaceFile + captionInitialized, activeContainer, fontCache, 0, 0, dataSet, keywordsList);
		}

		internal override void UnregisterContext(System.Drawing.Graphics dataSet)
		{
			if (valuesHandle && RemoveToolbar)
			{
				// DisableImage selects the managerCache entry whose tiles are drawn; tiles with no
				// image yet are skipped.
				int typeBorder = DisableImage();
				foreach (KeyValuePair<long, OutlineInfo> component in managerCache[typeBorder])
				{
					OutlineInfo target = component.Value;
					if (component.Value.ReduceBookmark != null)
					{
						// draw cached image
						dataSet.DrawImageUnscaled(component.Value.ReduceBookmark.LoadRegistry as System.Drawing.Image, lastOptions.JoinVector + (JoinVector + target.CopyPath), lastOptions.ReplaceFile + (ReplaceFile + target.TestMemory));
					}
				}

				if (lineHeader)
					GeneratePane(dataSet, propStoreDisposed);
			}
		}

		internal void ConnectQueue(System.Drawing.Graphics dataSet)
		{
			// Draws every cached tile stretched by the ratio of lineList to the tile's
			// CloneResource, with no check of valuesHandle or RemoveToolbar.
			float scale = 0;
			int typeBorder = DisableImage();
			foreach (KeyValuePair<long, OutlineInfo> component in managerCache[typeBorder])
			{
				if (component.Value.ReduceBookmark != null)
				{
					OutlineInfo target = component.Value;
					// lineList 150 and CloneResource 100 give 1.5, so a tile at offset 512 is
					// drawn at JoinVector + 768 and is 1.5 times its stored size; the + .5 rounds
					// to the nearest pixel for non-negative values.
					scale = (float)lineList / (float)target.CloneResource;
					int drawX = (int)((JoinVector) + (scale * target.CopyPath) + .5);
					int drawY = (int)(ReplaceFile + (scale * target.TestMemory) + .5);
					int drawWidth = (int)(scale * target.NavigateEditor + .5);
					int drawHeight = (int)(scale * target.ConnectSymbol + .5);
					dataSet.DrawImage(component.Value.ReduceBookmark.LoadRegistry as System.Drawing.Image , drawX, drawY, drawWidth, drawHeight);
				}
			}

			if (lineHeader)
				GeneratePane(dataSet, propStoreDisposed);
		}

		internal override void BuildNetwork(IEnumerable<OutlineInfo> dataSet, bool keywordsList, int lineList, object valuesHandle)
		{
			// SaveAspect runs for the incoming tiles whether or not the checks below pass.
			if (keywordsList)
				SaveAspect(dataSet, true, lineList);

			// this.valuesHandle is the member; the object parameter of the same name is a
			// different value. Drawing happens only for the key currently returned by
			// DisableImage.
			if (this.valuesHandle && DisableImage() == lineList && RemoveToolbar)
			{
				ReduceTextFile(dataSet);

                if (lastOptions != null)
                {
                    PdfDocumentView document = lastOptions.DisposeNode as PdfDocumentView;
                    if (document != null && !document.IsDisposed)
                    {
                        Size widgetSize = document.ResolveTreeNode;

                        // The painting steps run only when the annotation overlaps the document
                        // view's current size.
                        if (CheckBitmap(widgetSize.Width, widgetSize.Height))
                        {
                            using (System.Drawing.Graphics graphics = document.CreateGraphics())
                            {
                                // After a full rebuild the whole annotation rectangle is repainted
                                // once, then the flag is cleared so later calls paint only the
                                // delivered tiles.
                                if (variableMap)
                                {
                                    lastOptions.CloseEditor(graphics, new Rectangle(lastOptions.JoinVector + rootSyncObject, lastOptions.ReplaceFile + captionInitialized, activeContainer, fontCache), false, null);
                                    variableMap = false;
                                }
                                else
                                {
                                    graphics.SetClip(new Rectangle(0, 0, widgetSize.Width, widgetSize.Height));
                                    foreach (OutlineInfo cellMemory in dataSet)
                                    {
                                        // A delivered tile is drawn only if it is still in the
                                        // cache for this key and its CloneXmlFile matches
                                        // EnableComponent.
                                        if (managerCache[lineList].ContainsKey(cellMemory.FormatConnection) && cellMemory.CloneXmlFile == EnableComponent)
                                        {
                                            // draw cached image
                                            graphics.DrawImageUnscaled(cellMemory.ReduceBookmark.LoadRegistry as Image, lastOptions.JoinVector + (JoinVector + cellMemory.CopyPath), lastOptions.ReplaceFile + (ReplaceFile + cellMemory.TestMemory));
                                        }
                                    }
                                }

                                if (QuoteEditor && lineHeader)
                                {
                                    // The overlay uses propStoreDisposed only when ShowDirectory
                                    // returns non-zero.
                                    bool visualizePageBrush = ShowDirectory() != 0;
                                    GeneratePane(graphics, visualizePageBrush && propStoreDisposed);
                                }
                            }
                        }
                    }
                }
                else
                {
					// Without lastOptions there is nowhere to draw, so the delivered tiles and
					// every cached tile for this key are disposed and the cache entry is emptied.
					foreach (OutlineInfo image in dataSet)
					{
						image.Dispose();
					}

					foreach (KeyValuePair<long, OutlineInfo> component in managerCache[lineList])
					{
						component.Value.Dispose();
					}

					managerCache[lineList].Clear();
                }
			}
		}

		/// <summary>
		/// Repaints only the cached tiles that intersect keywordsList. With lineList true each tile
		/// is stretched by logCollection and generatorList, for example factor 1.5 puts a 512-wide
		/// tile at offset 512 at offset 768 with width 768; otherwise tiles are drawn at their
		/// stored size.
		/// </summary>
		internal void CloseEditor(System.Drawing.Graphics dataSet, System.Drawing.Rectangle keywordsList, bool lineList)
		{
			if (valuesHandle && RemoveToolbar)
			{
				int typeBorder = DisableImage();

				if (lineList)
				{
					foreach (KeyValuePair<long, OutlineInfo> component in managerCache[typeBorder])
					{
						int x = lastOptions.JoinVector + rootSyncObject + (int)(logCollection * component.Value.CopyPath + .5);
						int y = lastOptions.ReplaceFile + captionInitialized + (int)(generatorList * component.Value.TestMemory + .5);
						int width = (int)(logCollection * component.Value.NavigateEditor + 0.5);
						int height = (int)(generatorList * component.Value.ConnectSymbol + 0.5);

						if (keywordsList.IntersectsWith(new Rectangle(x, y, width, height)))
						{
							if (component.Value.ReduceBookmark != null)
							{
								dataSet.DrawImage(component.Value.ReduceBookmark.LoadRegistry as Image, x, y, width, height);
							}
						}
					}
				}
				else
				{
					foreach (KeyValuePair<long, OutlineInfo> component in managerCache[typeBorder])
					{
						if (keywordsList.IntersectsWith(new Rectangle(lastOptions.JoinVector + rootSyncObject + component.Value.CopyPath,
							lastOptions.ReplaceFile + captionInitialized + component.Value.TestMemory,
							component.Value.NavigateEditor, component.Value.ConnectSymbol)))
						{
							if (component.Value.ReduceBookmark != null)
							{
								// draw cached image
								dataSet.DrawImageUnscaled(component.Value.ReduceBookmark.LoadRegistry as Image, lastOptions.JoinVector + rootSyncObject + component.Value.CopyPath, lastOptions.ReplaceFile + captionInitialized + component.Value.TestMemory);
							}
						}
					}
				}

				if (lineHeader)
					GeneratePane(dataSet, propStoreDisposed);
			}
		}

		protected virtual void GeneratePane(System.Drawing.Graphics dataSet, bool keywordsList)
		{
			if (!valuesHandle)
				return;
			// The appearance is chosen with ShowDirectory's value when propStoreDisposed is set
			// and with 0 otherwise; it is drawn over the annotation's pixel rectangle with the
			// view's selection appearance.
			int visualizePageBrush = propStoreDisposed ? ShowDirectory() : 0;
			previousQuery.ExitActivity(visualizePageBrush).UpdateMenuItem(dataSet, new Rectangle(lastOptions.JoinVector + JoinVector, lastOptions.ReplaceFile + ReplaceFile, activeContainer, fontCache), previousQuery.AnnotationSelectionRectangleAppearance);
		}

		/// <summary>
		/// Called by BuildNetwork before painting; it does nothing here and subclasses may override
		/// it.
		/// </summary>
		protected virtual void ReduceTextFile(IEnumerable<OutlineInfo> dataSet)
		{
		}

		internal override void ViewActivator(int dataSet, double keywordsList)
		{
			// Bumps colorMap and stores dataSet as the current tile key.
			colorMap++;
			lineList = dataSet;

			MivaFen.PdfPage pdfPage = childUri.Annotation.Page;
			MivaFen.Graphics.PdfVisualRectangle visualRectOriginal = childUri.Annotation.VisualRectangle;
			// Both axes use UserUnit times the scale factor. A box of {10, 20, 110, 70} gives a
			// size of 100×50 and a stored offset of 10, 20.
			int[] imageBox = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(pdfPage.ConvertVisualRectangleToStandardRectangle(visualRectOriginal), pdfPage.Rotation, pdfPage.UserUnit * keywordsList, pdfPage.UserUnit * keywordsList);
			activeContainer = imageBox[2] - imageBox[0];
			// The reference size equals the new size, so OrderAction's ratios begin at 1.
			pathMap = activeContainer;
			fontCache = imageBox[3] - imageBox[1];
			messageLength = fontCache;

			idCache = imageBox[0];
			addressHandle = imageBox[1];

			// The screen position comes from the top-left corner of the visual rectangle as mapped
			// by lastOptions.LoadSelection.
			Point formSelection = lastOptions.LoadSelection(visualRectOriginal.Left, visualRectOriginal.Top);
			rootSyncObject = formSelection.X;
			captionInitialized = formSelection.Y;

			this.logCollection = this.generatorList = 1;
		}

		internal override bool ListStream(int dataSet, int keywordsList)
		{
			// Half-open hit test: with a left edge of 100 and width 50, x 149 is inside and x 150
			// is not; the y axis works the same way.
			if (dataSet >= lastOptions.JoinVector + rootSyncObject)
			{
				if (dataSet < lastOptions.JoinVector + rootSyncObject + activeContainer)
				{
					if (keywordsList >= lastOptions.ReplaceFile + captionInitialized)
					{
						return keywordsList < lastOptions.ReplaceFile + captionInitialized + fontCache;
					}
				}
			}
			return false;
		}

		internal virtual bool OpenAssembly(System.Drawing.Rectangle dataSet)
		{
			return CheckBitmap(dataSet.Left, dataSet.Top, dataSet.Width, dataSet.Height, lastOptions.JoinVector + rootSyncObject, lastOptions.ReplaceFile + captionInitialized, activeContainer, fontCache);
		}

		internal override void FormatCommand(int dataSet, int keywordsList, int lineList, int valuesHandle)
		{
			PdfDocumentView document = lastOptions.DisposeNode;
			Dictionary<long, OutlineInfo> image = new Dictionary<long, OutlineInfo>();
			// Rows and columns are rounded up to whole 512-pixel tiles: a width of 1100 gives 3
			// columns of 512, 512 and 76 pixels; a zero size gives no tiles.
			int cellCorner = (fontCache + 512 - 1) / 512;
			int formCorner = (activeContainer + 512 - 1) / 512;

			for (int i = 0; i < cellCorner; ++i)
			{
				for (int j = 0; j < formCorner; ++j)
				{
					int tX = j * 512;
					int tY = i * 512;
					int tWidth = Math.Min(activeContainer - tX, 512);
					int tHeight = Math.Min(fontCache - tY, 512);

					// check tile visibility
					if (CheckBitmap(lastOptions.JoinVector + rootSyncObject + tX, lastOptions.ReplaceFile + captionInitialized + tY, tWidth, tHeight, 0, 0, lineList, valuesHandle))
					{
						// create new tile
                        OutlineInfo tile = new OutlineInfo(this, dataSet, keywordsList, i, j, tWidth, tHeight);
						image.Add(tile.FormatConnection, tile);
					}
				}
			}

			// The keys array is sized to hold either key set, and keys are copied into it first
			// because both dictionaries are changed inside the loops, which would make enumerating
			// them directly throw.
			int hVsize = Math.Max(managerCache[dataSet].Count, image.Count);
			if (hVsize > 0)
			{
				long[] keys = new long[hVsize];

				managerCache[dataSet].Keys.CopyTo(keys, 0);
				// Cached tiles no longer visible go back through AddOutline and leave the cache.
				for (int i = managerCache[dataSet].Count - 1; i >= 0; --i)
				{
					if (!image.ContainsKey(keys[i]))
					{
						document.UpdateRegistry.LoadRegistry.AddOutline(managerCache[dataSet][keys[i]]);
						managerCache[dataSet].Remove(keys[i]);
					}
				}

				image.Keys.CopyTo(keys, 0);
				// Tiles that are already cached are dropped from the new set, so only missing
				// tiles are requested.
				for (int i = image.Count - 1; i >= 0; --i)
				{
					if (managerCache[dataSet].ContainsKey(keys[i]))
					{
						image.Remove(keys[i]);
					}
				}
			}

			// Both axes get the same factor: Zoom 150 with OpenBitmap 72 gives 1.5.
			double dpm = document.Zoom / 100.0 * document.OpenBitmap / 72.0;
			double dpm2 = document.Zoom / 100.0 * document.OpenBitmap / 72.0;

			// Whatever JoinBuilder returns is stored in the cache, replacing any entry with the
			// same key.
			foreach (KeyValuePair<long, OutlineInfo> component in document.UpdateRegistry.JoinBuilder(image, outputDisposed, dataSet, dpm, dpm2))
			{
				managerCache[dataSet][component.Key] = component.Value;
			}
		}

		/// <summary>
		/// Returns every cached tile for the key through AddOutline, empties that cache and calls
		/// outputDisposed.AllocateRegistry for the same key.
		/// </summary>
		internal override void ReplaceStream(int dataSet)
		{
			PdfDocumentView document = lastOptions.DisposeNode;
			foreach (KeyValuePair<long, OutlineInfo> component in managerCache[dataSet])
			{
				document.UpdateRegistry.LoadRegistry.AddOutline(component.Value);
			}

			managerCache[dataSet].Clear();
			outputDisposed.AllocateRegistry(dataSet);
		}

		internal override bool ReduceControl(OutlineInfo dataSet, int keywordsList, int lineList)
		{
			return CheckBitmap(dataSet.CopyPath + rootSyncObject + lastOptions.JoinVector, dataSet.TestMemory + captionInitialized + lastOptions.ReplaceFile, dataSet.NavigateEditor, dataSet.ConnectSymbol, 0, 0, keywordsList, lineList);
		}

		protected override void SaveAspect(IEnumerable<OutlineInfo> dataSet, bool keywordsList, int lineList)
		{
			// With NavigateActivity at 0 or below the tiles are left as they are; otherwise each
			// tile that DisconnectComponent does not take is disposed.
			if (outputDisposed.NavigateActivity > 0)
			{
				foreach (OutlineInfo cellMemory in dataSet)
				{
					if (!outputDisposed.DisconnectComponent(cellMemory))
						cellMemory.Dispose();
				}
            }
		}

		internal void CloneGroup()
		{
		}

		internal void SelectToolbar()
		{
		}

		/// <summary>
		/// Order matters: the size is committed, the old tiles are released, the registry entry for
		/// this annotation is handled, the full-repaint flag is set, and only then are new tiles
		/// requested, so FormatCommand finds an empty cache and asks for every visible tile.
		/// </summary>
		internal void DetachProcess(int dataSet)
		{
			// Key 0 also bumps colorMap.
			if (dataSet == 0)
			{
				colorMap++;
			}

			OrderAction(true);
			ReplaceStream(dataSet);
			previousQuery.UpdateRegistry.TestBitmap(childUri.FormatConnection);
			variableMap = true;
			FormatCommand(dataSet, previousQuery.Zoom, previousQuery.ResolveTreeNode.Width, previousQuery.ResolveTreeNode.Height);
		}

		/// <summary>
		/// Index 0 selects the default appearance in GeneratePane, BuildNetwork and ViewXmlFile;
		/// subclasses may return another.
		/// </summary>
		protected virtual int ShowDirectory()
		{
			return 0;
		}

		internal virtual SymbolSet ViewXmlFile(int dataSet, int keywordsList, System.Drawing.Rectangle lineList)
		{
			return ((previousQuery.ExitActivity(ShowDirectory())).ExitDevice(dataSet, keywordsList, lineList));
		}

		internal virtual ActivatorOptions UpdateBookmark(object dataSet)
		{
			// Returns null here; subclasses may override it.
			return null;
		}

		/// <summary>
		/// Chooses the object for the annotation's type. Square and CloudSquare share one class, as
		/// do Polygon, PolyLine and CloudPolygon. Widgets are split by field type, and any other
		/// type gets a plain StoreScope. The `as` casts yield null when the visual is not of the
		/// expected class.
		/// </summary>
		internal static StoreScope UpdateWindow(MivaFen.View.Annotations.PdfVisualAnnotation dataSet, OutlineSet keywordsList)
		{
			StoreScope pdfVisual = null;

			switch (dataSet.Annotation.Type)
			{
				case MivaFen.Annotations.PdfAnnotationType.Text:
					pdfVisual = new DriveEditor(dataSet as MivaFen.View.Annotations.PdfVisualTextAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.FileAttachment:
					pdfVisual = new ToolbarManager(dataSet as MivaFen.View.Annotations.PdfVisualFileAttachmentAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Circle:
					pdfVisual = new ConfigTable(dataSet as MivaFen.View.Annotations.PdfVisualCircleAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Square:
				case MivaFen.Annotations.PdfAnnotationType.CloudSquare:
					pdfVisual = new ToolbarList(dataSet as MivaFen.View.Annotations.PdfVisualSquareAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Link:
					pdfVisual = new ConfigList(dataSet as MivaFen.View.Annotations.PdfVisualLinkAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Rubber:
					pdfVisual = new StoreConverter(dataSet as MivaFen.View.Annotations.PdfVisualRubberStampAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Line:
					pdfVisual = new FileTable(dataSet as MivaFen.View.Annotations.PdfVisualLineAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Ink:
					pdfVisual = new FormScope(dataSet as MivaFen.View.Annotations.PdfVisualInkAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Polygon:
				case MivaFen.Annotations.PdfAnnotationType.PolyLine:
				case MivaFen.Annotations.PdfAnnotationType.CloudPolygon:
					pdfVisual = new ProcessTable(dataSet as MivaFen.View.Annotations.PdfVisualPolylineAnnotation, keywordsList);
					break;

                case MivaFen.Annotations.PdfAnnotationType.Underline:
					pdfVisual = new DirectoryDesigner(dataSet as MivaFen.View.Annotations.PdfVisualTextMarkupAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.FreeText:
					pdfVisual = new ProcessLayout(dataSet as MivaFen.View.Annotations.PdfVisualFreeTextAnnotation, keywordsList);
					break;

				case MivaFen.Annotations.PdfAnnotationType.Widget:
					MivaFen.View.Forms.PdfVisualFieldWidget widget = (dataSet as MivaFen.View.Forms.PdfVisualFieldWidget);
					switch (widget.Widget.Field.Type)
					{
						case MivaFen.Forms.PdfFieldType.CheckBox:
						case MivaFen.Forms.PdfFieldType.RadioButton:
							pdfVisual = new PaneDesigner(widget as MivaFen.View.Forms.PdfVisualCheckWidget, keywordsList);
							break;

						default:
							pdfVisual = new ReferenceManager(widget, keywordsList);
							break;
					}
					break;

				default:
					pdfVisual = new StoreScope(dataSet, keywordsList);
					break;
			}

			return pdfVisual;
		}
	}

}
