/*
 * Builds, caches and draws the raster image of one PDF annotation while it is shown or edited in a
 * page view. The static factory picks a subclass from the annotation type, and SelectToolbar then
 * computes the image's pixel size at a zoom and its position in the view. The image is split into
 * 512-pixel tiles kept in wrapperMap under an integer index. SortBookmark keeps only tiles that
 * fall inside the client area and asks the tile manager to render the new ones, and
 * ToggleAssistant paints rendered tiles as they arrive. The drawing methods blit cached tiles at
 * the view offsets, optionally stretched by the zoom ratios from SaveNetwork, and add the resize
 * adorner when edit state is on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Forms;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Annotations;
using MivaFen.View.Forms;

namespace MivaFen.View.Win
{
	internal class XmlFileSerializer : EditorTable
	{
		/// <summary>
		/// Set by GenerateDockingPane and CheckOutline. While true, the next visible
		/// ToggleAssistant repaints the whole annotation rectangle through the view instead of
		/// drawing only the arrived tiles, and then clears it.
		/// </summary>
		private bool m_resized;
		protected DeviceDesigner m_ViewSettings;
		protected PdfVisualAnnotation m_Annotation;
		private double m_RatioWidthHeight;
		/// <summary>
		/// Image size at the last SelectToolbar or SaveNetwork(true), used as the denominator of
		/// the zoom ratios.
		/// </summary>
		private int m_effectiveImageWidth;
		private int m_effectiveImageHeight;
		/// <summary>
		/// Scale from cached tile pixels to the current image size. OrderStream uses it when
		/// buffering, and SelectToolbar resets it to 1.
		/// </summary>
		private double m_zoomRatioWidth;
		private double m_zoomRatioHeight;
		private bool m_editState;
		/// <summary>
		/// When true, the adorner index comes from UnregisterProcess instead of 0.
		/// </summary>
		private bool m_decrease4Corner;
		private object m_editModeLock;

		/// <summary>
		/// Protected, so callers create instances through PrintBuilder. The ratios start at 1 so
		/// tiles draw unscaled until SaveNetwork runs.
		/// </summary>
		protected XmlFileSerializer(PdfVisualAnnotation annotation, DeviceDesigner viewSettings)
		{
			m_ViewSettings = viewSettings;
			m_Annotation = annotation;
			m_zoomRatioWidth = m_zoomRatioHeight = 1;
			m_resized = false;
			m_RatioWidthHeight = annotation.VisualRectangle.Width/annotation.VisualRectangle.Height;
		}
		/// <summary>
		/// Square and CloudSquare share one subclass, and Polygon, Polyline and CloudPolygon share
		/// another. Types without a case, and widgets that are not PdfVisualFieldWidget, fall back
		/// to the base class.
		/// </summary>
		internal static XmlFileSerializer PrintBuilder(PdfVisualAnnotation annotation, DeviceDesigner viewSettings)
		{
			XmlFileSerializer editMode = null;
			switch (annotation.Annotation.Type)
			{
				//handle text, note annotation.
				case PdfAnnotationType.Text:
					editMode = new PartitionStack(annotation as PdfVisualTextAnnotation, viewSettings);
					break;
				case PdfAnnotationType.FileAttachment:
					editMode = new FormDictionary(annotation as PdfVisualFileAttachmentAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Circle:
					editMode = new ControlList(annotation as PdfVisualCircleAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Square:
				case PdfAnnotationType.CloudSquare:
					editMode = new AspectList(annotation as PdfVisualSquareAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Link:
					editMode = new FileResolver(annotation as PdfVisualLinkAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Stamp:
					editMode = new QueueTree(annotation as PdfVisualRubberStampAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Line:
					editMode = new SolutionType(annotation as PdfVisualLineAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Ink:
					editMode = new ContextOptions(annotation as PdfVisualInkAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Polygon:
				case PdfAnnotationType.Polyline:
				case PdfAnnotationType.CloudPolygon:
					editMode = new ToolboxSite(annotation as PdfVisualPolylineAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Underline:
					editMode = new ToolbarService(annotation as PdfVisualTextMarkupAnnotation, viewSettings);
					break;
				case PdfAnnotationType.FreeText:
					editMode = new ActivitySettings(annotation as PdfVisualFreeTextAnnotation, viewSettings);
					break;
				case PdfAnnotationType.Widget:
					{
						var oapWidget = annotation as PdfVisualFieldWidget;
						if (oapWidget != null)
						{
							// Check and radio fields get the check-widget subclass, and every
							// other field type gets the general widget subclass.
							PdfFieldType kind = oapWidget.Widget.Field.Type;
							switch (kind)
							{
								case PdfFieldType.Check:
								case PdfFieldType.Radio:
									editMode = new ControlOptions(oapWidget as PdfVisualCheckWidget, viewSettings);
									break;
								default:
									editMode = new ToolbarSerializer(oapWidget, viewSettings);
									break;
							}
						}
						else
						{
							editMode = new XmlFileSerializer(annotation, viewSettings);
						}
					}
					break;
				default:
					editMode = new XmlFileSerializer(annotation, viewSettings);
					break;

			}
			return editMode;
		}
		/// <summary>
		/// Ratios are computed before the effective size is updated. Example: effective width 400
		/// and current width 600 give 1.5. With updateEditPoint true the effective width becomes
		/// 600, so a second call with the same size gives 1.0.
		/// </summary>
		internal void SaveNetwork(bool updateEditPoint)
		{
			m_zoomRatioWidth = (double)(handlerInstance) / m_effectiveImageWidth;
			m_zoomRatioHeight = (double)(nameHandle) / m_effectiveImageHeight;
			if (updateEditPoint)
			{
				m_effectiveImageWidth = handlerInstance;
				m_effectiveImageHeight = nameHandle;
			}
		}
		/// <summary>
		/// Each tile is scaled by wrapperCount (the value SelectToolbar last stored) over the
		/// tile's SortControl. Example: 200 / 100 gives 2, so a tile at ReplaceStream 512 lands at
		/// PrintOptions + 1024. Adding 0.5 rounds non-negative values to the nearest pixel.
		/// </summary>
		internal void FormatActivator(System.Drawing.Graphics g)
		{
			float sizeRate = 0;
			int ownerFormat = FreeFile();
			foreach (var assetItem in wrapperMap[ownerFormat])
			{
				if (assetItem.Value.InsertComponent != null)
				{
					sizeRate = (float)wrapperCount / assetItem.Value.SortControl;
					int x = (int)(PrintOptions + sizeRate * assetItem.Value.ReplaceStream + 0.5);
					int y = (int)(ShowActivity + sizeRate * assetItem.Value.EnableTemplate + 0.5);
					int width = (int)(sizeRate * assetItem.Value.DisconnectPartition + 0.5);
					int height = (int)(sizeRate * assetItem.Value.LoadOptions + 0.5);
					g.DrawImage(assetItem.Value.InsertComponent.GenerateToolbar, x, y, width, height);
				}
			}
			if (m_editState)
			{
				ExtractCommand(g, m_decrease4Corner);
			}
		}
		internal void ChangePackage()
		{
		}
		internal void ChangeDrive()
		{
		}
		/// <summary>
		/// Commits the current size as the new effective size, then drops every cached tile for the
		/// index and releases the annotation stream in the tile manager. It marks the annotation
		/// resized and requests tiles again for the visible client area. Clearing before
		/// SortBookmark forces every tile to be rendered again rather than reused.
		/// </summary>
		internal void GenerateDockingPane(int ownerLocked)
		{
			if (ownerLocked == 0)
			{
				versionEnabled++;
			}
			SaveNetwork(true);
			DeployLine(ownerLocked);
			((AssemblyQueue)handlerHandle.TileManager).DisconnectFile(m_Annotation.AttachStream);
			m_resized = true;
			SortBookmark(ownerLocked, handlerHandle.ScaledZoom, handlerHandle.AvailableClientSize.Width, handlerHandle.AvailableClientSize.Height);
		}
		/// <summary>
		/// Applies the same eight-argument InsertComponent check that SortBookmark uses per tile,
		/// here with the given rectangle against the image's view rectangle.
		/// </summary>
		internal virtual bool AddReference(Rectangle imageRectangle)
		{
			return InsertComponent(imageRectangle.Left, imageRectangle.Top, imageRectangle.Width, imageRectangle.Height,
				m_ViewSettings.PrintOptions + urlHandle, m_ViewSettings.ShowActivity + previousNode, handlerInstance, nameHandle);
		}

		#region Helper methods for cached tiles handling

		/// <summary>
		/// Rows and columns use ceiling division by 512, and edge tiles are trimmed. Example: a
		/// 1100×600 image gives 3 columns and 2 rows, with a last column 76 wide and a last row 88
		/// high. Only tiles passing the check against the client area (0, 0, showWidth, showHeight)
		/// are kept.
		/// </summary>
		internal override void SortBookmark(int ownerFormat, int zoom, int showWidth, int showHeight)
		{
			Bookmark bookmark = m_ViewSettings.EnableDevice;
			var tileDict = new Dictionary<long, SymbolFactory>();

			int countImageHeightByTile = (nameHandle + 512 - 1) / 512;
			int countImageWidthByTile = (handlerInstance + 512 - 1) / 512;
			for (int indexRow = 0; indexRow < countImageHeightByTile; indexRow++)
			{
				for (int indexCol = 0; indexCol < countImageWidthByTile; indexCol++)
				{
					int imageStartX = indexCol * 512;
					int imageStartY = indexRow * 512;
					int tileWidth = Math.Min(handlerInstance - imageStartX, 512);
					int tileHeight = Math.Min(nameHandle - imageStartY, 512);

					//make sure visible area on the image cover the editing area (1pt area) of annotion. 
					if (InsertComponent(m_ViewSettings.PrintOptions + urlHandle + imageStartX, m_ViewSettings.ShowActivity + previousNode + imageStartY, tileWidth, tileHeight, 0, 0, showWidth, showHeight))
					{
						//add a tile, but not rendering it yet.
						var tile = new SymbolFactory(this, ownerFormat, zoom, indexRow, indexCol, tileWidth, tileHeight);
						// Dictionary.Add throws on a duplicate key, so RegisterGroup has to differ
						// for every row and column.
						tileDict.Add(tile.RegisterGroup, tile);
					}
				}
			}

			//remove unused tiles.
			int maxKeysCount = Math.Max(wrapperMap[ownerFormat].Count, tileDict.Count);
			// One buffer sized to the larger key count holds first the cached keys and then the
			// new keys. Copying the keys first lets Remove run inside the loops without changing
			// what is being enumerated.
			if (maxKeysCount > 0)
			{
				var oldKeys = new long[maxKeysCount];
				wrapperMap[ownerFormat].Keys.CopyTo(oldKeys, 0);
				//remove unused tiles.
				for (int k = wrapperMap[ownerFormat].Count - 1; k >= 0; k--)
				{
					var tileKey = oldKeys[k];
					if (!tileDict.ContainsKey(tileKey))
					{
						((AssemblyQueue)bookmark.TileManager).GenerateToolbar.FindTemplate(wrapperMap[ownerFormat][tileKey]);
						wrapperMap[ownerFormat].Remove(tileKey);
					}
				}
				//exclude tiles that has been cached already.
				tileDict.Keys.CopyTo(oldKeys, 0);
				for (int k = tileDict.Count - 1; k >= 0; k--)
				{
					var tileKey = oldKeys[k];
					if (wrapperMap[ownerFormat].ContainsKey(tileKey))
					{
						tileDict.Remove(tileKey);
					}
				}
			}
			//cache new tiles.
			double physicalDpiX = (bookmark.ScaledZoom / 100.0) * bookmark.ActiveDpi / 72.0;
			double physicalDpiY = (bookmark.ScaledZoom / 100.0) * bookmark.ActiveDpi / 72.0;
			foreach (KeyValuePair<long, SymbolFactory> newTileItem in ((AssemblyQueue)bookmark.TileManager).FindComponent(this, tileDict, rootUrl, ownerFormat, physicalDpiX, physicalDpiY))
			{
				// Results are stored by key, replacing any entry with the same key.
				wrapperMap[ownerFormat][newTileItem.Key] = newTileItem.Value;
			}
		}

		/// <summary>
		/// Releases every cached tile of the index through the tile manager, empties the
		/// dictionary, then disconnects rootUrl's memory for that index.
		/// </summary>
		internal override void DeployLine(int ownerFormat)
		{
			var bookmark = m_ViewSettings.EnableDevice;

			//remove cached tiles.
			foreach (KeyValuePair<long, SymbolFactory> item in wrapperMap[ownerFormat])
			{
				((AssemblyQueue)bookmark.TileManager).GenerateToolbar.FindTemplate(item.Value);
			}
			wrapperMap[ownerFormat].Clear();
			rootUrl.DisconnectMemory(ownerFormat);
		}

		/// <summary>
		/// Tests a tile's view rectangle, with col and row used as the width and height of the area
		/// at the origin. Returns false when no view settings are set.
		/// </summary>
		internal override bool DisableSelection(SymbolFactory valueGroup, int col, int row)
		{
			DeviceDesigner viewSettings = m_ViewSettings;
			return viewSettings != null && InsertComponent(valueGroup.ReplaceStream + urlHandle + viewSettings.PrintOptions, valueGroup.EnableTemplate + previousNode + viewSettings.ShowActivity, valueGroup.DisconnectPartition, valueGroup.LoadOptions,
				0, 0, col, row);
		}

		#endregion //of helper methods of cached tiles management.

		#region Nested annotation rendering

		/// <summary>
		/// Hook that ToggleAssistant calls with the arrived tiles before drawing. The base does
		/// nothing.
		/// </summary>
		protected virtual void UnregisterDomain(IEnumerable<SymbolFactory> valueGroup)
		{
		}
		#endregion
		#region Properties

		#region Miscellaneous properties

		/// <summary>
		/// Drawing methods return early when the host view's ShowAnnotations is false.
		/// </summary>
		protected virtual bool PrintDialog
		{
			get { return handlerHandle.ShowAnnotations; }
		}
		internal DeviceDesigner SplitAssistant
		{
			get { return m_ViewSettings; }
			set { m_ViewSettings = value; }
		}
		internal PdfVisualAnnotation GenerateBuilder
		{
			get { return m_Annotation; }
			set { m_Annotation = value; }
		}
		internal double AttachFunction
		{
			get { return m_RatioWidthHeight; }
		}
		/// <summary>
		/// View X of the image's left edge: the image offset plus the view's offset.
		/// </summary>
		internal int UnregisterDatabase
		{
			get { return urlHandle + m_ViewSettings.PrintOptions; }
		}
		internal int FreeTextFile
		{
			get { return previousNode + m_ViewSettings.ShowActivity; }
		}
		/// <summary>
		/// The annotation's standard rectangle moved to the origin, keeping only its size. Example:
		/// LLX 100 and URX 250 give a width of 150.
		/// </summary>
		internal override PdfStandardRectangle DeployEmulator
		{
			get
			{
				PdfStandardRectangle stdRect = m_Annotation.Annotation.Page.ConvertVisualRectangleToStandardRectangle(m_Annotation.Annotation.VisualRectangle);
				stdRect = new PdfStandardRectangle(0, 0, stdRect.URX - stdRect.LLX, stdRect.URY - stdRect.LLY);
				return stdRect;
			}
		}
		internal override int DeleteOptions
		{
			get { return m_Annotation.Annotation.Page.Rotation; }
		}

		internal bool GenerateMenuItem
		{
			get { return m_editState; }
			set { m_editState = value; }
		}
		internal bool NavigateClient
		{
			get { return m_decrease4Corner; }
			set { m_decrease4Corner = value; }
		}
		internal object HideMethod
		{
			get { return m_editModeLock; }
			set { m_editModeLock = value; }
		}

		#endregion //of miscellaneous properties.
		#region Annotation editing properties

		/// <summary>
		/// NoView is inverted when ToggleNoView is set, and Hidden overrides both. Example: NoView
		/// and ToggleNoView both true gives visible, unless Hidden.
		/// </summary>
		internal bool QuoteCondition
		{
			get
			{
				bool visible = !m_Annotation.Annotation.NoView;
				if (m_Annotation.Annotation.ToggleNoView)
				{
					visible = !visible;
				}
				return visible && m_Annotation.Annotation.Hidden == false;
			}
		}

		/// <summary>
		/// True only for a markup annotation with InReplyTo set. Every drawing method skips such
		/// annotations.
		/// </summary>
		internal bool ReduceAssembly
		{
			get
			{
				var annotMarkup = m_Annotation as PdfVisualMarkupAnnotation;
				if (annotMarkup != null)
				{
					return annotMarkup.InReplyTo != null;
				}
				return false;
			}
		}
		#endregion //of Annotation dit properties.
		#endregion //of Properties

		#region Methods
		#region Rendering method
		/// <summary>
		/// The box at UserUnit × zoom is read as left, top, right, bottom, so width is bounds[2] −
		/// bounds[0]. The effective size is reset to the new size, which brings the zoom ratios
		/// back to 1. The view position comes from mapping the rectangle's top-left corner.
		/// </summary>
		internal override void SelectToolbar(int ownerFormat, double zoom)
		{
			versionEnabled++;

			this.wrapperCount = ownerFormat;
			PdfPage activityFormat = m_Annotation.Annotation.Page;
			PdfVisualRectangle visualRect = m_Annotation.Annotation.VisualRectangle;
			int[] bounds = PdfPageRenderer.GetImageBoxForVisual(activityFormat.ConvertVisualRectangleToStandardRectangle(visualRect), activityFormat.Rotation, activityFormat.UserUnit * zoom, activityFormat.UserUnit * zoom);

			handlerInstance = bounds[2] - bounds[0];
			m_effectiveImageWidth = handlerInstance;
			nameHandle = bounds[3] - bounds[1];
			m_effectiveImageHeight = nameHandle;
			pathSet = bounds[0];
			lockEnabled = bounds[1];

			Point imagePnt = m_ViewSettings.ToggleAssembly(visualRect.Left, visualRect.Top);
			urlHandle = imagePnt.X;
			previousNode = imagePnt.Y;
			m_zoomRatioWidth = m_zoomRatioHeight = 1;
		}
		#endregion

		/// <summary>
		/// Half-open hit test in view coordinates. Example: offset 10, image position 30 and width
		/// 50 accept x from 40 to 89.
		/// </summary>
		internal override bool PrintAddin(int x, int y)
		{
			return x >= m_ViewSettings.PrintOptions + urlHandle && x < m_ViewSettings.PrintOptions + urlHandle + handlerInstance
				&& y >= m_ViewSettings.ShowActivity + previousNode && y < m_ViewSettings.ShowActivity + previousNode + nameHandle;
		}

		/// <summary>
		/// Fetches the adorner at the subclass's index (0 in the base) and delegates to it.
		/// </summary>
		internal virtual RegistryContext SelectProcess(int pageIndex, int zoom, Rectangle visualBounds)
		{
			var num = UnregisterProcess();
			DialogToken nextDoc = (DialogToken)(handlerHandle.GetAnnotationResizeAdorner(num));

			RegistryContext stdRect = nextDoc.AllocatePartition(pageIndex, zoom, visualBounds);
			return stdRect;
		}
		protected virtual int UnregisterProcess()
		{
			return 0;
		}
       

		internal virtual AssistantEditor FormatCondition(object range)
		{
			return null;
		}
        /// <summary>
        /// Draws the adorner over the image's view rectangle with the view's selection appearance.
        /// It does nothing when the flag is off, the annotation is hidden or it is a reply.
        /// </summary>
        protected virtual void ExtractCommand(System.Drawing.Graphics g,bool buff)
        {
            if (!propStoreHeader || !QuoteCondition || ReduceAssembly) return;
            int adornerIndex = m_decrease4Corner ? UnregisterProcess() : 0;
            DialogToken adorner = (DialogToken)handlerHandle.GetAnnotationResizeAdorner(adornerIndex);
            if (adorner != null)
            {
                adorner.IncreaseSelection(g, new Rectangle(m_ViewSettings.PrintOptions + PrintOptions, m_ViewSettings.ShowActivity + ShowActivity, handlerInstance, nameHandle), ((PdfDocumentView)handlerHandle).AnnotationSelectionRectangleAppearance);
            }
        }
		#region Drawing methods
        /// <summary>
        /// Forces a full repaint of the annotation rectangle on the next visible ToggleAssistant.
        /// </summary>
        internal void CheckOutline()
        {
            m_resized = true;
        }
        /// <summary>
        /// Draws every cached tile unscaled, with no clip test.
        /// </summary>
        internal override void AllocateAssistant(System.Drawing.Graphics g)
        {
            if (!QuoteCondition || ReduceAssembly || !propStoreHeader || !PrintDialog) return;
            var freeOwner = FreeFile();
            foreach (KeyValuePair<long, SymbolFactory> tileItem in wrapperMap[freeOwner])
            {
                var tile = tileItem.Value;
                if (tile.InsertComponent != null)
                    g.DrawImageUnscaled(tile.InsertComponent.GenerateToolbar, m_ViewSettings.PrintOptions + PrintOptions + tile.ReplaceStream, m_ViewSettings.ShowActivity + ShowActivity + tile.EnableTemplate);
            }
            if (m_editState)
            {
                ExtractCommand(g, m_decrease4Corner);
            }
        }
        /// <summary>
        /// With buff true, tiles are stretched by the zoom ratios so tiles from the old size fill
        /// the current image. Example: ratio 1.5 turns a tile at 512 with width 512 into x offset +
        /// 768 and width 768. Tiles outside clipBounds are skipped in both branches.
        /// </summary>
        internal void OrderStream(System.Drawing.Graphics g, Rectangle clipBounds, bool buff)
        {
            if (!propStoreHeader) return;
            if (!QuoteCondition) return;
            if (ReduceAssembly) return;
            if (!PrintDialog) return;
            var freeOwner = FreeFile();
            if (buff)
            {
                foreach (KeyValuePair<long, SymbolFactory> tileItem in wrapperMap[freeOwner])
                {
                    var tile = tileItem.Value;
					int x = m_ViewSettings.PrintOptions + urlHandle + (int)(m_zoomRatioWidth * tile.ReplaceStream + 0.5);
                    int y = m_ViewSettings.ShowActivity + previousNode + (int)(m_zoomRatioHeight * tile.EnableTemplate + 0.5);
                    int width = (int)(m_zoomRatioWidth * tile.DisconnectPartition + 0.5);
                    int height = (int)(m_zoomRatioHeight * tile.LoadOptions + 0.5);
                    if (clipBounds.IntersectsWith(new Rectangle(x, y, width, height)))
                    {
                        if (tile.InsertComponent != null)
                            g.DrawImage(tile.InsertComponent.GenerateToolbar, x, y, width, height);
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, SymbolFactory> tileItem in wrapperMap[freeOwner])
                {
                    var tile = tileItem.Value;
                    if (clipBounds.IntersectsWith(new Rectangle(m_ViewSettings.PrintOptions + urlHandle + tile.ReplaceStream, m_ViewSettings.ShowActivity + previousNode + tile.EnableTemplate, tile.DisconnectPartition, tile.LoadOptions)))
                    {
                        if (tile.InsertComponent != null)
                            g.DrawImageUnscaled(tile.InsertComponent.GenerateToolbar, m_ViewSettings.PrintOptions + urlHandle + tile.ReplaceStream, m_ViewSettings.ShowActivity + previousNode + tile.EnableTemplate);
                    }
                }
            }
            if (m_editState)
            {
                ExtractCommand(g, m_decrease4Corner);
            }          
        }
        #endregion

		/// <summary>
		/// Tests the whole image's view rectangle against the area (0, 0, width, height).
		/// </summary>
		internal override bool InsertComponent(int width, int height)
		{
			return EditorTable.InsertComponent(m_ViewSettings.PrintOptions + urlHandle, m_ViewSettings.ShowActivity + previousNode, handlerInstance, nameHandle, 0, 0, width, height);
		}
        /// <summary>
        /// The propStoreHeader parameter hides the inherited member, so the gate uses
        /// this.propStoreHeader. When col is set, the tiles first pass through ChangeMenu, even if
        /// nothing is drawn afterwards. Tiles for an index other than FreeFile() are not painted.
        /// </summary>
        internal override void ToggleAssistant(IEnumerable<SymbolFactory> valueGroup, bool col, int row, object propStoreHeader)
		{
			if (col) ChangeMenu(valueGroup, true, row);
            if (!this.propStoreHeader || !QuoteCondition || ReduceAssembly || FreeFile() != row || !PrintDialog) return;
           
			UnregisterDomain(valueGroup);

            var pageView = m_ViewSettings;
            if (pageView != null)
            {
                var bookmark = pageView.EnableDevice;
                if (bookmark != null)
                {
                    if (bookmark.IsControlDisposed == false)
                    {
                        Size showSize = bookmark.AvailableClientSize;
                        // Paints only when the image's view rectangle passes the check against the
                        // client size.
                        if (InsertComponent(showSize.Width, showSize.Height))
                        {
                            using (System.Drawing.Graphics g = bookmark.CreateControlGraphics())
                            {
                                // Each image object is exclusive object.
                                if (m_resized)
                                {
                                    pageView.OrderStream(g, new Rectangle(pageView.PrintOptions + urlHandle, pageView.ShowActivity + previousNode, handlerInstance, nameHandle), false, null);
                                    m_resized = false;

                                }
                                else
                                {
                                    g.SetClip(new Rectangle(0, 0, showSize.Width, showSize.Height));

                                    foreach (var assetItem in valueGroup)
                                    {
                                        if (wrapperMap[row].ContainsKey(assetItem.RegisterGroup))
                                        {
                                            if (assetItem.RemoveAssistant == DeleteToolbox)
                                            {
                                                g.DrawImageUnscaled(assetItem.InsertComponent.GenerateToolbar, pageView.PrintOptions + PrintOptions + assetItem.ReplaceStream, pageView.ShowActivity + ShowActivity + assetItem.EnableTemplate);
                                            }
                                        }
                                    }
                                }
                                if (TestEditor && m_editState)
                                {
                                    // The adorner index is non-zero only when the subclass returns
                                    // a non-zero index and the corner flag is set.
                                    bool isWindowViewSettings = !(UnregisterProcess() == 0);
                                    ExtractCommand(g, isWindowViewSettings && m_decrease4Corner);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no view settings, both the arrived tiles and every cached tile for the
                // index are disposed, and the cache is emptied.
                foreach (var tile in valueGroup)
                {
                    tile.Dispose();
                }
                foreach (var tile in wrapperMap[row])
                {
                    tile.Value.Dispose();
                }
                wrapperMap[row].Clear();
            }

		}

        #endregion
		/// <summary>
		/// Only when rootUrl.ConnectActivity is positive, each tile that SelectSolution does not
		/// accept is disposed.
		/// </summary>
		protected override void ChangeMenu(IEnumerable<SymbolFactory> valueGroup, bool col, int row)
		{
			if (rootUrl.ConnectActivity > 0)
			{
				foreach (SymbolFactory cachedTile in valueGroup)
				{
					if (!rootUrl.SelectSolution(cachedTile))
					{
						cachedTile.Dispose();
					}
				}
            }
        }
    }
}
