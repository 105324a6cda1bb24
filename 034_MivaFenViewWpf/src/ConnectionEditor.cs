namespace MivaFen.View.Wpf
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Documents;
	using System.Windows.Input;

	using MivaFen.Graphics;
	using MivaFen.View;
    using MivaFen.View.Content;

	/// <summary>
	/// Visual page: holds the page layout in pixels, splits it into square tiles for rendering, and
	/// owns the annotation and form field elements drawn on top of it.
	/// </summary>
	class ConnectionEditor : ActionCollection
	{
		/// <summary>
		/// Tiles are square, TILE_SIZE pixels per side; edge tiles are clipped to the remaining
		/// page size.
		/// </summary>
		const int TILE_SIZE = 512;

		PdfVisualPage _page;
		List<PathManager> _elements;
        List<PdfVisualTextSearchResult> _visibleWords;
		ToolboxSerializer _movingPane;

		bool _locked;
		bool _elementsRendered;
		bool _firstWindow;

		int _visibleLeft;
		int _visibleTop;
        
		int _visibleWidth;
		int _visibleHeight;

		/// <summary>
		/// Создает новый экземпляр страницы документа.
		/// </summary>
		/// <param name="page">Страница документа для отображения.</param>
		/// <param name="parent">Родительский элемент.</param>
		internal ConnectionEditor(PdfVisualPage page, GroupFactory parent)
		{
			_page = page;
			this.ListMenu = parent;

			// No rendering pass is pending yet; DeletePane sets this flag and ChangeVector or
			// GenerateCommand clears it.
			_firstWindow = false;
			// The page counts as attached from construction, unlike the base class default of
			// false.
			this.keywordsList = true;
			this._locked = false;
			this._elementsRendered = false;

            _visibleWords = new List<PdfVisualTextSearchResult>();
			_elements = new List<PathManager>();

			// Elements are created in annotation order, which also decides hit-test priority in
			// UnregisterXmlFile (the last one added wins).
			for (int i = 0; i < page.VisualAnnotations.Count; i++)
			{
				PathManager element = PathManager.ReduceServer(page.VisualAnnotations[i], this);
				element.ListMenu = parent;
				_elements.Add(element);
			}
		}

        /// <summary>
        /// Gets the visible text search results.
        /// </summary>
        internal List<PdfVisualTextSearchResult> EnableTextFile 
        { 
            get 
            { 
                return _visibleWords; 
            } 
        }

		/// <summary>
		/// Gets collection of the elements.
		/// </summary>
		internal List<PathManager> QuoteCommand { get { return _elements; } }

		/// <summary>
		/// Gets source page.
		/// </summary>
		internal PdfVisualPage SplitSelection { get { return _page; } }

		/// <summary>
		/// Gets or sets visible left location.
		/// </summary>
		internal int DeployBuilder
		{
			get
			{
				return _visibleLeft;
			}
			set
			{
				_visibleLeft = value;
			}
		}

		/// <summary>
		/// Gets or sets visible top location.
		/// </summary>
		internal int OpenEmulator
		{
			get
			{
				return _visibleTop;
			}
			set
			{
				_visibleTop = value;
			}
		}

		/// <summary>
		/// Gets visible width increased by two.
		/// </summary>
		internal int AllocateBuilder
		{
			get
			{
				// Two extra pixels are added to the stored visible width; callers get
				// handlerPosition + 2, not the raw width.
				return handlerPosition + 2;
			}
		}

		/// <summary>
		/// Gets visible height increased by two.
		/// </summary>
		internal int UpdateStub
		{
			get
			{
				// Two extra pixels are added to the stored visible height, matching
				// AllocateBuilder.
				return syncObjectList + 2;
			}
		}

		/// <summary>
		/// Gets or sets visible width.
		/// </summary>
		internal int RebuildMenu
		{
			get
			{
				return _visibleWidth;
			}
			set
			{
				_visibleWidth = value;
			}
		}

		/// <summary>
		/// Gets or sets visible height.
		/// </summary>
		internal int ConnectMemory
		{
			get
			{
				return _visibleHeight;
			}
			set
			{
				_visibleHeight = value;
			}
		}

		/// <summary>
		/// Gets page bounding box.
		/// </summary>
		internal override PdfStandardRectangle UncheckMethod { get { return _page.Page.VisibleBox; } }

		/// <summary>
		/// Gets page rotation.
		/// </summary>
		internal override int ToggleToolbar { get { return _page.Page.Rotation; } }

		/// <summary>
		/// Refresh visual tree for the page.
		/// </summary>
		/// <param name="tiles">List of the tiles.</param>
		/// <param name="rearange">Determines whether to rearange the tiles.</param>
		/// <param name="prevTaskId">Previous task identifier.</param>
		/// <param name="renderBitmap">Rendered page bitmap.</param>
		internal override void RebuildTeltanex(IEnumerable<ActivatorContext> tiles, bool rearange, int prevTaskId, object renderBitmap)
		{
			// The bitmap is passed on only when every tile belongs to the current task and to the
			// current layout generation; one stale tile blocks it.
			bool isAllTilesRendered = true;
			
            using (IEnumerator<ActivatorContext> enumerator = tiles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    ActivatorContext tile = enumerator.Current;
                    // FindSymbol runs on every tile before the check, so the loop does not stop at
                    // the first stale tile.
                    tile.FindSymbol();

                    // A tile counts as stale if its task id differs from currentNames or its
                    // generation differs from DisconnectDrive.
                    if (tile.AttachBitmap != currentNames || tile.UncheckMethod != DisconnectDrive)
                    {
                        isAllTilesRendered = false;
                    }
                }
            }
            

			if (pathHandle != null && isAllTilesRendered)
				pathHandle.ToggleToolbar(tiles);

			if (rearange)
				ChangeVector(tiles, true, prevTaskId);
		}

		/// <summary>
		/// Hide addin.
		/// </summary>
		/// <param name="taskId">Task identifier.</param>
		/// <param name="scale">Zoom factor.</param>
		internal override void HideAddin(int taskId, double scale)
		{
			// Bumping the generation counter marks every tile made before this layout as stale.
			DisconnectDrive++;

			// Locking is sticky: once set, it stays set until rendering completes or is cancelled.
			// It is also set when a new task arrives after the elements were already rendered.
			_locked = this._locked || (currentNames != taskId && _elementsRendered);

			currentNames = taskId;

			// Calculcate dispaly size based on page rotation.
			PdfPage page = _page.Page;

			// The image box is returned as { left, top, right, bottom } in pixels for the given
			// rotation. Example: { 0, 0, 612, 792 } gives width 612 and height 792.
			int[] pageBoundingBox = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);

			handlerPosition = pageBoundingBox[2] - pageBoundingBox[0];
			syncObjectList = pageBoundingBox[3] - pageBoundingBox[1];

			firstId = pageBoundingBox[0];
			nameMap = pageBoundingBox[1];

			for (int i = 0; i < _elements.Count; i++)
				_elements[i].HideAddin(taskId, scale);

		}

		/// <summary>
		/// Check visual path.
		/// </summary>
		/// <param name="taskId">Task identifier.</param>
		/// <param name="scale">Page scale.</param>
		/// <param name="nOdd">Visible right location.</param>
		/// <param name="pageIndex">Visible bottom location.</param>
		internal override void CheckPath(int taskId, int scale, int nOdd, int pageIndex)
		{
			Dictionary<long, ActivatorContext> tiles = new Dictionary<long, ActivatorContext>();

			// Ceiling division. Example: 1300 px / 512 gives 3, because 3 tiles are needed to
			// cover 1300 px.
			int columnCount = (syncObjectList + TILE_SIZE - 1) / TILE_SIZE;
			// The "column" count is based on height and the "row" count on width. The loops below
			// use them to match: y steps over width and x over height.
			int rowCount = (handlerPosition + TILE_SIZE - 1) / TILE_SIZE;

			for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
			{
				for (int rowIndex = 0; rowIndex < rowCount; rowIndex++)
				{
					int y = rowIndex * TILE_SIZE;
					int x = columnIndex * TILE_SIZE;

					int width = Math.Min(handlerPosition - y, TILE_SIZE);
					int height = Math.Min(syncObjectList - x, TILE_SIZE);

					// Only tiles that intersect the viewport (0, 0)-(nOdd, pageIndex) are created,
					// after offsetting by the page location.
					if (SelectSolution(y + uriHeader, x + messageEnabled, width, height, 0, 0, nOdd, pageIndex))
					{
						ActivatorContext tile = new ActivatorContext(this, taskId, scale, columnIndex, rowIndex, width, height);
						// Tiles are keyed by their ToggleToolbar id. Dictionary.Add throws if two
						// tiles produce the same key.
						tiles.Add(tile.ToggleToolbar, tile);
					}
				}
			}

			if (pathHandle != null)
			{
				pathHandle.RebuildTeltanex(tiles);
				pathHandle.ChangeVector(tiles);
			}

			// Converts zoom percent and DPI to a scale from PDF points (72 per inch). Example:
			// zoom 100 at 96 DPI gives 96 / 72 = 1.333.
			double tilingScale = ListMenu.ScaledZoom / 100.0 * ListMenu.ActiveDpi / 72;

			Dictionary<long, ActivatorContext> activeTiles = ((ServerFactory)ListMenu.TileManager).SelectControl(this, tiles, lineSet, 0, tilingScale, tilingScale);

            List<ActivatorContext> visibleTiles = new List<ActivatorContext>();

            using (var enumerator = activeTiles.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, ActivatorContext> tile = enumerator.Current;

                    // Tiles flagged by ProcessRegistry (invalidated, see FindStream) are left out
                    // of the visible set.
                    if (!tile.Value.ProcessRegistry)
                    {
                        visibleTiles.Add(tile.Value);
                    }
                }
            }

			if (pathHandle != null)
			{
				pathHandle.ToggleToolbar(visibleTiles);

                // The page visual completes only when every requested tile is active and not
                // invalidated.
                if (visibleTiles.Count == tiles.Count)
                {
                    pathHandle.CheckPath();
                }
            }

			for (int i = 0; i < _elements.Count; i++)
			{
				// Each element is checked once per drawing task; form widgets such as
				// FunctionManager report 2.
				for (int j = 0; j < _elements[i].CopyForm; j++)
				{
					_elements[i].CheckPath(j, scale, nOdd, pageIndex);
				}
			}
		}

		/// <summary>
		/// Attach bitmap.
		/// </summary>
		/// <param name="taskId">Task identifier.</param>
		internal override void AttachBitmap(int taskId)
		{
			// The base call must run first so the page's own task counter is updated before its
			// elements are updated.
			base.AttachBitmap(taskId);

			for (int i = 0; i < _elements.Count; i++)
				_elements[i].AttachBitmap(taskId);
		}

		/// <summary>
		/// Calculates visible area percentage of the page and returns it in range from 0 to 1.
		/// </summary>
		/// <param name="visibleAreaSize">Visible area size.</param>
		/// <returns>Visible area percentage of the page.</returns>
		internal double CleanWindow(Size visibleAreaSize)
		{
			// The page rectangle is clipped to the viewport (0, 0)-visibleAreaSize. This assumes
			// the page overlaps the viewport, since the difference is not clamped at zero.
			int left = Math.Max(uriHeader, 0);
			int top = Math.Max(messageEnabled, 0);

			int right = Math.Min(uriHeader + handlerPosition, (int)visibleAreaSize.Width);
			int bottom = Math.Min(messageEnabled + syncObjectList, (int)visibleAreaSize.Height);

			// Example: a 1000x1000 page at (-500, 0) in an 800x600 area gives 500 * 600 / 1000000
			// = 0.3. A zero page width or height divides by zero.
			return (double)((right - left) * (bottom - top)) / (double)(handlerPosition * syncObjectList);
		}

		/// <summary>
		/// Converts PDF coordinates to view coordinates.
		/// </summary>
		/// <param name="pdfRect">Rectangle in PDF coordinates.</param>
		/// <returns>Rectangle in view coordinates.</returns>
		internal Rect ExitComponent(PdfVisualRectangle pdfRect)
		{
			// The origin is scaled without adding the page offset, unlike RebuildTextFile, so the
			// result is page-relative.
			Point viewPoint = FormatDrive(pdfRect.Left, pdfRect.Top);

			// The + 0.5 before the cast rounds to the nearest pixel, for non-negative values.
			int width = (int)(handlerPosition * pdfRect.Width / _page.Page.Width + 0.5);
			int height = (int)(syncObjectList * pdfRect.Height / _page.Page.Height + 0.5);

			return new Rect(viewPoint.X, viewPoint.Y, width, height);
		}

		/// <summary>
		/// Converts PDF coordinates to view coordinates.
		/// </summary>
		/// <param name="x">X coordinate on the Pdf page.</param>
		/// <param name="y">Y coordinate on the Pdf page.</param>
		/// <returns>Point in view coordinates.</returns>
		internal Point FormatDrive(double x, double y)
		{
			int vx = (int)(handlerPosition * x / _page.Page.Width + 0.5);
			int vy = (int)(syncObjectList * y / _page.Page.Height + 0.5);
			return new Point(vx, vy);
		}

		/// <summary>
		/// Converts view coordinates to PDF coordinates.
		/// </summary>
		/// <param name="vx">X coordinate within the page.</param>
		/// <param name="vy">Y coordinate within the page.</param>
		/// <returns>The point in PDF coordinates.</returns>
		internal PdfPoint RebuildTextFile(double vx, double vy)
		{
			// This is the inverse of the scaling: it subtracts the page offset, then maps the
			// pixel span back to page units. The result is not rounded.
			double x = _page.Page.Width * (vx - uriHeader) / handlerPosition;
			double y = _page.Page.Height * (vy - messageEnabled) / syncObjectList;

			return new PdfPoint(x, y);
		}


		/// <summary>
		/// Converts view coordinates to PDF coordinates.
		/// </summary>
		/// <param name="viewRect">The rectangle in view coordinates.</param>
		/// <returns>Rectangle in PDF coordinates.</returns>
		internal PdfVisualRectangle FindDeployment(Rect viewRect)
		{
			PdfPoint pdfLeftTop = RebuildTextFile(viewRect.X, viewRect.Y);
			PdfPoint pdfRightBottom = RebuildTextFile(viewRect.X + viewRect.Width, viewRect.Y + viewRect.Height);

			// Both corners are converted separately, so any rounding stays consistent with the
			// point mapping.
			return new PdfVisualRectangle(pdfLeftTop.X, pdfLeftTop.Y, pdfRightBottom.X - pdfLeftTop.X, pdfRightBottom.Y - pdfLeftTop.Y);
		}

		/// <summary>
		/// Tile loaded callback.
		/// </summary>
		/// <param name="tiles">List of the tiles.</param>
		/// <param name="rearange">Determines whether to rearange the tiles.</param>
		/// <param name="prevTaskId">Previous task identifier. If the value is -1 the page was not attached.</param>
		protected override void ChangeVector(IEnumerable<ActivatorContext> tiles, bool rearange, int prevTaskId)
		{
			// While drawing tasks are still running, loaded tiles are handed to the counter.
			if (lineSet.SearchEditor > 0)
				lineSet.ProcessSelection(tiles);

			// Completion is raised only once per rendering pass, only when no tasks remain, and
			// only if DeletePane started that pass.
			if (lineSet.SearchEditor == 0 && rearange && ListMenu != null && _firstWindow)
			{
                this._elementsRendered = true;
				_firstWindow = false;
				_locked = false;

				ListMenu.OnPageRenderingCompleted(ListMenu.GetPageIndex(this));

                if (pathHandle != null)
                {
                    pathHandle.CheckPath();
                }
			}
		}

		/// <summary>
		/// Occures when page rendering is started.
		/// </summary>
		internal void DeletePane()
		{
            this._elementsRendered = false;
			_firstWindow = true;

            if (ListMenu != null)
            {
                ListMenu.OnPageRenderingStarted(ListMenu.GetPageIndex(this));
            }
		}

        /// <summary>
		/// Occures when page rendering is cancelled.
		/// </summary>
        internal void GenerateCommand()
        {
			if (ListMenu != null)
			{
                // The cancel event fires only if a pass was started and has not completed yet.
                if (_firstWindow)
                {
                    this._elementsRendered = false;
                    this._locked = false;
                    _firstWindow = false;

                    ListMenu.OnPageRenderingCancelled(ListMenu.GetPageIndex(this));
                }
            }
        }

		/// <summary>
		/// Returns an annotation at the first found location.
		/// </summary>
		/// <param name="x">X coordinate within the page.</param>
		/// <param name="y">Y coordinate within the page.</param>
		/// <returns>Annotation or null if no annotation exists at the specifed location.</returns>
		internal PathManager UnregisterXmlFile(int x, int y)
		{
			PathManager annot = null;
			// The search runs in reverse so the topmost (last added) element wins on overlap.
			for (int i = _elements.Count - 1; i >= 0; i--)
			{
				if (_elements[i].NavigateReference(x, y))
				{
					annot = _elements[i];
					break;
				}
			}

			if (annot != null)
			{
				// A hit on a hidden category returns null and does not fall through to an element
				// underneath.
				if (annot is ProcessAttribute)
				{
					if (!ListMenu.ShowFormFields)
						annot = null;
				}
				else
				{
					if (!ListMenu.ShowAnnotations)
						annot = null;
				}
			}

			return annot;
		}

		/// <summary>
		/// Gets annotations inside the specified region.
		/// </summary>
		/// <param name="viewRect">The region around which the annotations are to be retrieved.</param>
		/// <returns>The annotations collection.</returns>
		internal List<PathManager> ClonePane(Rect viewRect)
		{
			List<PathManager> elements = new List<PathManager>();

			for (int i = 0; i < _elements.Count; i++)
			{
				if (_elements[i].ProcessRegistry(viewRect))
				{
					if (_elements[i] is ProcessAttribute)
					{
						if (!ListMenu.ShowFormFields)
						{
							continue;
						}
					}
					else
					{
						if (!ListMenu.ShowAnnotations)
						{
							continue;
						}
					}

					elements.Add(_elements[i]);
				}
			}

			return elements;
		}

		/// <summary>
		/// Gets bounding rectangle of the multiple annotations.
		/// </summary>
		/// <param name="elements">The collection of the annotations.</param>
		/// <returns>The bounding rectangle.</returns>
		internal Rect GenerateIcon(IEnumerable<PathManager> elements)
		{
			// The sentinels assume coordinates within ±999999. If the collection is empty, the
			// result is Rect(999999, 999999, -1999998, -1999998).
			int minX = 999999;
			int maxX = -999999;

			int minY = 999999;
			int maxY = -999999;

			foreach (PathManager ann in elements)
			{
				if (ann.RegisterDrive < minX)
					minX = ann.RegisterDrive;

				if (ann.PrintToolbox < minY)
				{
					minY = ann.PrintToolbox;
				}

				if (ann.RegisterDrive + ann.SortGroup > maxX)
					maxX = ann.RegisterDrive + ann.SortGroup;

				if (ann.PrintToolbox + ann.ReplacePath > maxY)
				{
					maxY = ann.PrintToolbox + ann.ReplacePath;
				}
			}

			return new Rect(minX, minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Removes annotation from collection 
		/// </summary>
		/// <param name="annotation">Annotation to remove.</param>
		internal void DisconnectAspect(PathManager annotation)
		{
			// The back reference is cleared before the element is removed from the list.
			annotation.BatchBuild = null;
			bool removed = _elements.Remove(annotation);
		}

		/// <summary>
		/// Clear the annotation collection.
		/// </summary>
		internal void ReduceStore()
		{
			for (int i = 0; i < _elements.Count; i++)
				_elements[i].BatchBuild = null;

			_elements.Clear();
		}

		/// <summary>
		/// Toggle display of annotaitons.
		/// </summary>
		/// <param name="visible">Show or hide annotations.</param>
		internal void ViewGroup(bool visible)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				if (!(_elements[i] is ProcessAttribute))
				{
					// Elements not yet given a visual are skipped.
					if (_elements[i].QuoteProject != null)
						_elements[i].QuoteProject.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
				}
			}

		}

		/// <summary>
		/// Toggle display of the form fields.
		/// </summary>
		/// <param name="visible">Show or hide.</param>
		internal void ClearConnection(bool visible)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				if (_elements[i] is ProcessAttribute)
				{
					if (_elements[i].QuoteProject != null)
						_elements[i].QuoteProject.Visibility = visible ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
				}
			}
		}

        /// <summary>
        /// Toggle the display of specified text search result.
        /// </summary>
        internal bool CleanMemory(PdfVisualTextSearchResult value)
		{
			// The previous highlights are replaced, not added to. The return value is always
			// false.
			_visibleWords.Clear();
			_visibleWords.Add(value);
			if (pathHandle != null)
			{
				(pathHandle as AssemblyStream).FindDeployment(_visibleWords);
			}

			return false;
		}

        /// <summary>
        /// Toggle the display of lst of text search results.
        /// </summary>
        internal void AddAssembly(List<PdfVisualTextSearchResult> list)
		{
			_visibleWords.Clear();
			_visibleWords.AddRange(list);
			if (pathHandle != null)
			{
				(pathHandle as AssemblyStream).FindDeployment(_visibleWords);
			}
		}

        /// <summary>
        /// Clear the search result.
        /// </summary>
        internal void CopyXmlFile()
		{
			_visibleWords.Clear();
			if (pathHandle != null)
			{
				(pathHandle as AssemblyStream).DeletePane();
			}
		}

		/// <summary>
		/// Toggle the mouse cursor shape for link annotations.
		/// </summary>
		/// <param name="visible">Whether the mouse cursor is over a link annotation.</param>
		internal void FormatGroup(bool visible)
		{
			for (int i = 0; i < _elements.Count; i++)
			{
				// The hand cursor is shown only for link annotations, and only while visible is
				// true. All other elements get the arrow cursor. This assumes every element
				// already has a visual.
				if (_elements[i].ExtractDisk.Annotation.Type == MivaFen.Annotations.PdfAnnotationType.Link && visible)
				{
					_elements[i].QuoteProject.Cursor = Cursors.Hand;
				}
				else
				{
					_elements[i].QuoteProject.Cursor = Cursors.Arrow;
				}
			}
		}

        /// <summary>
        /// Adds adorner to the visual element.
        /// </summary>
        /// <param name="control">Control to ador.</param>
        internal void DisableLine(PathVisualAppearance control)
		{
			if (pathHandle != null)
			{
				// A null layer, meaning no adorner layer exists above the visual, makes the call
				// do nothing.
				var layer = AdornerLayer.GetAdornerLayer(pathHandle);

				if (layer != null)
				{
					this._movingPane = new ToolboxSerializer(pathHandle as AssemblyStream, control);
					layer.Add(this._movingPane);
				}
			}
		}

		/// <summary>
		/// Remove adorner from the visual element.
		/// </summary>
		internal void SelectComponent()
		{
			// The field is cleared even when no layer is found, so a later DisableLine starts
			// fresh.
			if (this._movingPane != null)
			{
				if (pathHandle != null)
				{
					var layer = AdornerLayer.GetAdornerLayer(pathHandle);

					if (layer != null)
					{
						layer.Remove(this._movingPane);
					}
				}

				this._movingPane = null;
			}
		}

		/// <summary>
		///  Compares visual pages by page index.
		/// </summary>
		internal class EditorDesigner : IComparer<ConnectionEditor>
		{
			/// <summary>
			/// Compare two visual pages.
			/// </summary>
			/// <param name="x">First page to compare</param>
			/// <param name="y">Second page to compare</param>
			/// <returns>
			/// Compare first page to the second page by page index.
			/// 0 - equals.
			/// Negative - page comes before another page.
			/// Positive - page comes after another page.
			/// </returns>
			public int Compare(ConnectionEditor x, ConnectionEditor y)
			{
				int pageIndexX = x.ListMenu.GetPageIndex(x);
				int pageIndexY = y.ListMenu.GetPageIndex(y);

				// Subtraction is fine because page indices are small and non-negative.
				return (pageIndexX - pageIndexY);
			}
		}
	}
}
