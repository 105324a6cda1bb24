namespace MivaFen.View.Wpf {
	using MivaFen.Forms;
	using System.Collections.Generic;
	using MivaFen.Graphics;
	using MivaFen.View.Annotations;
	using MivaFen.View.Forms;
	using MivaFen.Rendering;
	using System;
	using MivaFen.View;
	using System.Windows;
	using MivaFen.Annotations;
	using MivaFen.Core;
	using MivaFen.Core.Cos;

/// <summary>
/// Respresnts a process of generating images for PdfDocumentView.
/// </summary>
internal class Deployment : QueueSettings
{
	#region Constructors

	/// <summary>
	/// Initializes a new instance of the process.
	/// </summary>
	/// <param name="annotation">The annotation associated with the process.</param>
	/// <param name="cacheManager">The cache manager.</param>
	protected Deployment(PdfVisualAnnotation annotation, FormManager cacheManager)
	{
		// The cache manager must be non-null for every member that reads its offsets; only
		// SaveConfig allows it to be null.
		parentCancel = cacheManager;
		childFilter = annotation;
		horizontalScale = verticalScale = 1;
		// Fixed at construction from the visual rectangle; a zero height gives an infinite or NaN
		// ratio, and later moves or resizes do not update it.
		aspectRatio = annotation.VisualRectangle.Width / annotation.VisualRectangle.Height;
	}

	#endregion

	#region Public members

	/// <summary>
	/// Gets or sets cache manager.
	/// </summary>
	internal FormManager HideContext
	{
		get
		{
			return parentCancel;
		}
		set
		{
			parentCancel = value;
		}
	}

	/// <summary>
	/// Gets or sets annotation associated with the process.
	/// </summary>
	internal PdfVisualAnnotation OpenBitmap
	{
		get
		{
			return childFilter;
		}
		set
		{
			childFilter = value;
		}
	}

	/// <summary>
	/// Gets annotation aspect ratio (width divided by height).
	/// </summary>
	internal double SelectNode
	{
		get
		{
			return aspectRatio;
		}
	}

	/// <summary>
	/// Gets process origin x.
	/// </summary>
	internal int ClearSelection
	{
		get
		{
			// Origin is the annotation offset from JoinDisk plus the cache manager's offset, so it
			// follows view scrolling without re-rendering.
			return colorList + parentCancel.NavigateSymbol;
		}
	}

	/// <summary>
	/// Gets process origin y.
	/// </summary>
	internal int RegisterToolbar
	{
		get
		{
			return fontHandle + parentCancel.BuildAspect;
		}
	}

	/// <summary>
	/// Gets annotation process dimensions.
	/// </summary>
	internal override PdfStandardRectangle ReduceDirectory
	{
		get
		{
			// Converted to standard space first so the size takes page rotation into account, then
			// shifted to origin 0,0 so only width and height remain.
			var rect = childFilter.Annotation.Page.ConvertVisualRectangleToStandardRectangle(childFilter.Annotation.VisualRectangle);
			rect = new PdfStandardRectangle(0, 0, rect.URX - rect.LLX, rect.URY - rect.LLY);
			return rect;
		}
	}

	/// <summary>
	/// Gets the rotation of the annotation page.
	/// </summary>
	internal override int DisableGroup
	{
		get
		{
			return childFilter.Annotation.Page.Rotation;
		}
	}

	/// <summary>
	/// Gets or sets client instance.
	/// </summary>
	internal object SaveClient
	{
		get
		{
			return client;
		}
		set
		{
			client = value;
		}
	}

	/// <summary>
	/// Updates the interpolation values.
	/// </summary>
	/// <param name="previous">A value indicating whether to save the normal width and height values as the previous width and height values.</param>
	internal void UnregisterStream(bool previous)
	{
		// Scale relative to the size last saved as previous, e.g. 300 wide now over 200 before
		// gives 1.5. If previousWidth or previousHeight is still 0 the division gives infinity or
		// NaN instead of throwing.
		horizontalScale = versionInitialized / (double)previousWidth;
		verticalScale = firstMessage / (double)previousHeight;

		// Passing true makes the next call measure from the current size; false keeps the older
		// base so scales build up across several calls.
		if (previous)
		{
			previousWidth = versionInitialized;
			previousHeight = firstMessage;
		}
	}

	/// <summary>
	/// Returns a new visual element representing the annotation.
	/// </summary>
	internal virtual FileAttribute RebuildForm()
	{
		return new FileAttribute(this);
	}

	/// <summary>
	/// Processes specified image area.
	/// </summary>
	/// <param name="chunkX">The chunk X coordinate.</param>
	/// <param name="chunkY">The chunk Y coordinate.</param>
	/// <returns>Whether the image area is within process dimensions.</returns>
	internal override bool SaveBuilder(int chunkX, int chunkY)
	{
		return SaveBuilder(parentCancel.NavigateSymbol + colorList, parentCancel.BuildAspect + fontHandle, versionInitialized, firstMessage, 0, 0, chunkX, chunkY);
	}

	/// <summary>
	/// Takes over specified tiles.
	/// </summary>
	/// <param name="tiles">The tiles to take over.</param>
	/// <param name="attach">A value indicating whether the tiles are attached first.</param>
	/// <param name="processId">The process identifier.</param>
	/// <param name="state">Additional state.</param>
	internal override void SaveConfig(IEnumerable<SolutionStack> tiles, bool attach, int processId, object state)
	{
		if (attach)
		{
			AttachBuilder(tiles, true, processId);
		}

		// Tiles from a superseded process are dropped: the visual reports the id it currently
		// shows, and 0 when there is no visual.
		int ownerTileId = (urlList != null) ? urlList.ListBitmap() : 0;

		// Nothing is handed over unless valuesLength is set and the ids match.
		if (!valuesLength || ownerTileId != processId)
		{
			return;
		}

		// Without a cache manager the tiles have no owner and are disposed here instead of being
		// kept.
		if (parentCancel != null)
		{
			foreach (var cacheKey in tiles)
			{
				cacheKey.ListBitmap();
			}

			// Layout is updated before the visual takes the tiles, so it places them at current
			// positions.
			BuildDialog(tiles);

			if (urlList != null)
			{
				urlList.SaveConfig(tiles);
				return;
			}
		}
		else
		{
			foreach (var cacheKey in tiles)
			{
				cacheKey.Dispose();
			}
		}
	}

	/// <summary>
	/// Updates the layout of specified tiles.
	/// </summary>
	/// <param name="tiles">The tiles to update layout for.</param>
	protected virtual void BuildDialog(IEnumerable<SolutionStack> tiles)
	{
	}

	/// <summary>
	/// Processes the full visual.
	/// </summary>
	/// <param name="visualZoom">The full visual zoom.</param>
	/// <param name="dpi">The resolution.</param>
	internal override void JoinDisk(int visualZoom, double dpi)
	{
		firstLine++;
		versionPosition = visualZoom;

		PdfPage page = childFilter.Annotation.Page;
		PdfVisualRectangle visualRectangle = childFilter.Annotation.VisualRectangle;

		// Both resolutions get the page user unit so pages with a non-default unit render at the
		// requested dpi.
		int[] box = PdfPageRenderer.GetImageBoxForVisual(page.ConvertVisualRectangleToStandardRectangle(visualRectangle), page.Rotation, page.UserUnit * dpi, page.UserUnit * dpi);

		versionInitialized = box[2] - box[0];
		// Previous size is reset to the fresh render size so the next UnregisterStream starts from
		// scale 1.
		previousWidth = versionInitialized;
		firstMessage = box[3] - box[1];
		previousHeight = firstMessage;
		addressList = box[0];
		optionsHeader = box[1];

		// Screen position of the annotation's top-left corner, truncated to whole pixels.
		Point pt = parentCancel.ExtractView(visualRectangle.Left, visualRectangle.Top);

		colorList = (int)pt.X;
		fontHandle = (int)pt.Y;

		horizontalScale = verticalScale = 1;
	}

	/// <summary>
	/// Checks whether the specified image position lies within the process area.
	/// </summary>
	/// <param name="imagePositionX">The image X position.</param>
	/// <param name="imagePositionY">The image Y position.</param>
	/// <returns>Whether the position is within the process area.</returns>
	internal override bool ExitDevice(int imagePositionX, int imagePositionY)
	{
		// Half-open bounds: the right and bottom edges belong to the next area, so a point is
		// never counted in two.
		return (imagePositionX >= (parentCancel.NavigateSymbol + colorList)) &&
			   (imagePositionX < (parentCancel.NavigateSymbol + colorList + versionInitialized)) &&
			   (imagePositionY >= (parentCancel.BuildAspect + fontHandle)) &&
			   (imagePositionY < (parentCancel.BuildAspect + fontHandle + firstMessage));
	}

	/// <summary>
	/// Checks whether the specified rectangle intersects the process area.
	/// </summary>
	/// <param name="rect">A rectangle.</param>
	/// <returns>Whether the image area is within the task dimensions.</returns>
	internal virtual bool ReduceComponent(Rect rect)
	{
		return SaveBuilder((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height, parentCancel.NavigateSymbol + colorList, parentCancel.BuildAspect + fontHandle, versionInitialized, firstMessage);
	}

	/// <summary>
	/// Processes the invalidated areas.
	/// </summary>
	/// <param name="processId">The process identifier.</param>
	/// <param name="scaledZoom">The scaled zoom.</param>
	/// <param name="clientWidth">The available client width.</param>
	/// <param name="clientHeight">The available client height.</param>
	internal override void SearchToolbox(int processId, int scaledZoom, int clientWidth, int clientHeight)
	{
		ContextStack view = parentCancel.CloseSymbol;

		Dictionary<long, SolutionStack> invalidatedTiles = new Dictionary<long, SolutionStack>();

		// Ceiling division into 512-pixel tiles, e.g. height 1100 gives 3 rows (512, 512, 76).
		// Edge tiles are cut to the remaining width or height.
		int tileRow1 = (firstMessage + 512 - 1) / 512;
		int tileColumn1 = (versionInitialized + 512 - 1) / 512;

		for (int rowIndex = 0; rowIndex < tileRow1; rowIndex++)
		{
			for (int columnIndex = 0; columnIndex < tileColumn1; columnIndex++)
			{
				int tileX = columnIndex * 512;
				int tileY = rowIndex * 512;

				int tileWidth = Math.Min(versionInitialized - tileX, 512);
				int tileHeight = Math.Min(firstMessage - tileY, 512);

				// Only tiles that overlap the client area are requested; off-screen tiles are
				// skipped.
				if (SaveBuilder(parentCancel.NavigateSymbol + colorList + tileX, parentCancel.BuildAspect + fontHandle + tileY, tileWidth, tileHeight, 0, 0, clientWidth, clientHeight))
				{
					SolutionStack tileRefIndex = new SolutionStack(this, processId, scaledZoom, rowIndex, columnIndex, tileWidth, tileHeight);
					// Keyed by the tile's own key; Add throws if two tiles produce the same key.
					invalidatedTiles.Add(tileRefIndex.SaveConfig, tileRefIndex);
				}
			}
		}

		if (urlList != null)
		{
			// The visual receives the tile set only if it still shows this process id.
			if (urlList.ListBitmap() == processId)
			{
				urlList.JoinDisk(invalidatedTiles);
				urlList.SelectServer(invalidatedTiles);
			}
		}

		// Pixels per point: zoom percent times screen dpi over 72, e.g. 150% at 96 dpi gives 2.0,
		// times the page user unit.
		double dpi = childFilter.Annotation.Page.UserUnit * view.ScaledZoom / 100d * view.ActiveDpi / 72d;
		double dpiRenderer = childFilter.Annotation.Page.UserUnit * view.ScaledZoom / 100d * view.ActiveDpi / 72d;

		Dictionary<long, SolutionStack> tiles = ((TreeNodeOptions)view.TileManager).HideCommand(this, invalidatedTiles, parentWrapper, processId, dpi, dpiRenderer);

		List<SolutionStack> unavailableTiles = new List<SolutionStack>();

		foreach (KeyValuePair<long, SolutionStack> entry in tiles)
		{
			if (!entry.Value.ViewBookmark)
			{
				unavailableTiles.Add(entry.Value);
			}
		}

		if (urlList != null)
		{
			urlList.SaveConfig(unavailableTiles);

			// When none of the requested tiles are ready, the visual falls back to its cached
			// image.
			if (unavailableTiles.Count == invalidatedTiles.Count)
			{
				urlList.ToggleAssistant();
			}
		}
	}

	/// <summary>
	/// Processes cached visual.
	/// </summary>
	/// <param name="zoom">The zoom.</param>
	internal override void ToggleAssistant(int zoom)
	{
		parentWrapper.OpenAssistant(zoom);
	}

	/// <summary>
	/// Checks whether the specified tile lies within the visible client area.
	/// </summary>
	/// <param name="tile">The tile.</param>
	/// <param name="clientWidth">The available client width.</param>
	/// <param name="clientHeight">The available client height.</param>
	/// <returns>Whether the tile is within the client area.</returns>
	internal override bool CloneXmlFile(SolutionStack tile, int clientWidth, int clientHeight)
	{
		return SaveBuilder(tile.CloneXmlFile + colorList + parentCancel.NavigateSymbol, tile.ExitDevice + fontHandle + parentCancel.BuildAspect, tile.PublishDomain, tile.ReduceComponent, 0, 0, clientWidth, clientHeight);
	}

	/// <summary>
	/// Attaches specified tiles to the visual.
	/// </summary>
	/// <param name="tiles">The tiles to attach.</param>
	/// <param name="attach">A value indicating whether the tiles are attached.</param>
	/// <param name="processId">The process identifier.</param>
	protected override void AttachBuilder(IEnumerable<SolutionStack> tiles, bool attach, int processId)
	{
		// Tiles are attached only while ShowStub is positive; at zero the visual switches to its
		// cached image instead.
		if (parentWrapper.ShowStub > 0)
		{
			parentWrapper.FindVector(tiles);
		}

		if (parentWrapper.ShowStub == 0 && urlList != null)
		{
			urlList.ToggleAssistant();
		}
	}

	#endregion

	#region Public & internal methods

	internal void NavigateTreeNode()
	{
	}

	internal void SortCondition()
	{
	}

	/// <summary>
	/// Updates the areas.
	/// </summary>
	/// <param name="processId">The process identifier.</param>
	internal void DeleteMenu(int processId)
	{
		// Process id 0 is counted on EnableToolbox before the areas are rebuilt.
		if (processId == 0)
		{
			int data = EnableToolbox;
			EnableToolbox = data + 1;
		}

		// Saves the current size as the base before the cache is told about the new layout.
		UnregisterStream(true);

		((TreeNodeOptions)caption.TileManager).ResolveProject(childFilter.ClosePage);

		SearchToolbox(processId, caption.ScaledZoom, (int)caption.AvailableClientSize.Width, (int)caption.AvailableClientSize.Height);
	}

	#endregion

	#region Protected members

	/// <summary>
	/// Called when the process is activated.
	/// </summary>
	/// <param name="visualX">X position of the visual within the view.</param>
	/// <param name="visualY">Y position of the visual within the view.</param>
	internal virtual void ViewBookmark(double visualX, double visualY)
	{
		// Position and size are turned back from screen to document units before they are written
		// to the annotation.
		Point scaledVisualXY = parentCancel.ReplaceGroup.ReduceDirectory(visualX, visualY);
		Point scaledVisualSize = parentCancel.ReplaceGroup.ReduceDirectory(urlList.ActualWidth, urlList.ActualHeight);

		PdfVisualRectangle visualRectangle = new PdfVisualRectangle(scaledVisualXY.X, scaledVisualXY.Y, scaledVisualSize.X, scaledVisualSize.Y);

		childFilter.SelectOutline = true;
		colorList = caption.AdjustSizeWithScreenDpi(visualX);
		fontHandle = caption.AdjustSizeWithScreenDpi(visualY);
		versionInitialized = caption.AdjustSizeWithScreenDpi(urlList.ActualWidth);
		firstMessage = caption.AdjustSizeWithScreenDpi(urlList.ActualHeight);

		// With a standard appearance and RebuildActivity set, setting VisualRectangle is enough.
		// In every other case only the raw Rect entry is written, and the appearance stays
		// untouched.
		if (childFilter.Annotation.HasStandardAppearance)
		{
			if (childFilter.RebuildActivity)
			{
				childFilter.Annotation.VisualRectangle = visualRectangle;
				return;
			}
		}

		PdfStandardRectangle standardRectangle = childFilter.Annotation.Page.ConvertVisualRectangleToStandardRectangle(visualRectangle);

		// Rect is stored in the PDF order LLX, LLY, URX, URY.
		childFilter.Annotation.CosDictionary[PdfNames.Rect] = new PdfCosArray(new double[] { standardRectangle.LLX, standardRectangle.LLY, standardRectangle.URX, standardRectangle.URY });
	}

	/// <summary>
	/// Called when the process is deactivated.
	/// </summary>
	/// <returns>Always 0.</returns>
	internal virtual int PublishDomain()
	{
		return 0;
	}

	/// <summary>
	/// Called when drag is initiated.
	/// </summary>
	/// <param name="controlX">The control X position.</param>
	/// <param name="controlY">The control Y position.</param>
	/// <param name="bounds">The bounds rectangle.</param>
	internal virtual ControlConverter FreeToolbox(int controlX, int controlY, Rect bounds)
	{
		return ControlConverter.generator;
	}

	/// <summary>
	/// Called when data is dragged over the process.
	/// </summary>
	/// <param name="dragEventArgs">Drag event arguments.</param>
	internal virtual SymbolLoader CheckMenu(object dragEventArgs)
	{
		return null;
	}

	/// <summary>
	/// Creates the resize handler matching the resize handle style of the document view.
	/// </summary>
	/// <param name="process">The handle position.</param>
	/// <param name="isLeftButton">A value passed to the resize handler.</param>
	internal virtual MenuItemList ShowForm(int process, bool isLeftButton)
	{
		MenuItemList result = null;

		PdfDocumentView documentView = caption as PdfDocumentView;

		if (documentView != null)
		{
			// Returns null when the view is not a PdfDocumentView or the style has no case here.
			switch (documentView.ResizeHandleStyle)
			{
				case ResizeHandleStyle.Round:
					{
						result = new DeviceStream(urlList as FileAttribute, process, isLeftButton);
						break;
					}
				case ResizeHandleStyle.Square:
					{
						result = new SelectionStack(urlList as FileAttribute, process, isLeftButton);
						break;
					}
				case ResizeHandleStyle.Diamond:
					{
						result = new NetworkService(urlList as FileAttribute, process, isLeftButton);
						break;
					}
			}
		}

		return result;
	}

	/// <summary>
	/// Creates image process from MivaFen objet
	/// </summary>
	/// <param name="annotation">PDF annotation.</param>
	/// <param name="cacheManager">The cache manager.</param>
	/// <returns>Process of the pdf annotation.</returns>
	internal static Deployment DisconnectBuilder(PdfVisualAnnotation annotation, FormManager cacheManager)
	{
		Deployment result = null;

		PdfVisualFieldWidget widget;

		// Square and Polygon share a process, as do Polyline, Caret and Popup. The casts use as,
		// so a visual whose class does not match its type reaches the constructor as null.
		switch (annotation.Annotation.Type)
		{
			case PdfAnnotationType.Text:
				result = new ClientAttribute(annotation as PdfVisualTextAnnotation, cacheManager);
				break;

			case PdfAnnotationType.FileAttachment:
				result = new CommandProvider(annotation as PdfVisualFileAttachmentAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Circle:
				result = new TreeNodeCollection(annotation as PdfVisualCircleAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Square:
			case PdfAnnotationType.Polygon:
				result = new WindowService(annotation as PdfVisualSquareAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Link:
				result = new ReferenceScope(annotation as PdfVisualLinkAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Stamp:
				result = new NetworkList(annotation as PdfVisualRubberStampAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Line:
				result = new DeviceDictionary(annotation as PdfVisualLineAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Ink:
				result = new VectorLoader(annotation as PdfVisualInkAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Polyline:
			case PdfAnnotationType.Caret:
			case PdfAnnotationType.Popup:
				result = new FileTree(annotation as PdfVisualPolylineAnnotation, cacheManager);
				break;

			case PdfAnnotationType.TextMarkup:
				result = new PageFactory(annotation as PdfVisualTextMarkupAnnotation, cacheManager);
				break;

			case PdfAnnotationType.FreeText:
				result = new PageSite(annotation as PdfVisualFreeTextAnnotation, cacheManager);
				break;

			case PdfAnnotationType.Widget:

				widget = annotation as PdfVisualFieldWidget;

				// A widget-type annotation that is not a field widget falls back to the generic
				// process.
				if (widget != null)
				{
					PdfFieldType fieldType = widget.Widget.Field.Type;

					switch (fieldType)
					{
						case PdfFieldType.CheckBox:
						case PdfFieldType.RadioButton:
							result = new EmulatorStream(widget as PdfVisualCheckWidget, cacheManager);
							break;

						default:
							result = new StubEditor(widget, cacheManager);
							break;
					}
				}
				else
				{
					result = new Deployment(annotation, cacheManager);
				}

				break;

			default:
				result = new Deployment(annotation, cacheManager);
				break;
		}

		return result;
	}

	#endregion

	#region Protected members

	/// <summary>
	/// The cache coordinator.
	/// </summary>
	protected FormManager parentCancel;

	/// <summary>
	/// A pdf visual annotation.
	/// </summary>
	protected PdfVisualAnnotation childFilter;

	#endregion

	#region Privates / internals

	private double aspectRatio;

	private int previousWidth;

	private int previousHeight;

	private double horizontalScale;

	private double verticalScale;

	/// <summary>
	/// The client object.
	/// </summary>
	private object client;

	#endregion
}
}
