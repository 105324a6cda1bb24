namespace MivaFen.View.Wpf
{
	using System.Collections.Generic;

	using MivaFen.Graphics;

    /// <summary>
    /// Represents the base class for visual page and annotations.
    /// </summary>
    internal class ActionCollection
    {
        /// <summary>
        /// Whether the visual appearance for annotation page annotation or page has been attached.
        /// </summary>
        protected bool keywordsList;

        /// <summary>
        /// Rendering task identifier.
        /// </summary>
        protected int currentNames;

        /// <summary>
        /// Whether the visual appearance for annotation page annotation or page has been rendered.
        /// </summary>
        protected bool valuesDisposed;

        /// <summary>
        /// Parent visual document.
        /// </summary>
        protected GroupFactory caption;

        /// <summary>
        /// Represents the Wpf drawing visual to display tiles and appearances.
        /// </summary>
        protected EmulatorOptions pathHandle;

        /// <summary>
        /// Conveyors count used to draw the appearance.
        /// </summary>
        protected SolutionSet lineSet;

        /// <summary>
        /// Visible left location.
        /// </summary>
        protected int uriHeader;

        /// <summary>
        /// Visible top location.
        /// </summary>
        protected int messageEnabled;

        /// <summary>
        /// Visible width.
        /// </summary>
        protected int handlerPosition;

        /// <summary>
        /// Visible height.
        /// </summary>
        protected int syncObjectList;

        /// <summary>
        /// Page width when annotations was rendered.
        /// </summary>
        protected int firstId;

        /// <summary>
        /// Page height when annotations was rendered.
        /// </summary>
        protected int nameMap;

        /// <summary>
        /// Tasks used to render page.
        /// </summary>
        protected int currentNode;

        /// <summary>
        /// Creates new instance of the visual page or annotation.
        /// </summary>
        internal ActionCollection()
        {
            // Defaults: generation 0, not attached, needs rendering.
            currentNode = 0;
            this.keywordsList = false;
            this.lineSet = new SolutionSet();
            valuesDisposed = true;
        }

        /// <summary>
        /// Gets whether the appoearance has been attached to the element.
        /// </summary>
        internal bool EnableActivator
        {
            get { return keywordsList; }
        }

        /// <summary>
        /// Gets previous task identifier.
        /// </summary>
        internal int UncheckAssistant
        {
            get { return currentNames; }
        }

        /// <summary>
        /// Gets or sets whether the page should be rendered.
        /// </summary>
        internal bool SelectQueue
        {
            get { return valuesDisposed; }
            set { valuesDisposed = value; }
        }

        /// <summary>
        /// Gets owner document.
        /// </summary>
        internal GroupFactory ListMenu
        {
            get { return caption; }
            set { caption = value; }
        }

        /// <summary>
        /// Gets drawing.
        /// </summary>
        internal EmulatorOptions QuoteProject
        {
            get { return pathHandle; }
            set { pathHandle = value; }
        }

        /// <summary>
        /// Gets async execution counter.
        /// </summary>
        internal SolutionSet JoinStream
        {
            get { return lineSet; }
        }

        /// <summary>
        /// Gets visible left location.
        /// </summary>
        internal int RegisterDrive
        {
            get { return uriHeader; }
            set { uriHeader = value; }
        }

        /// <summary>
        /// Gets visible top location.
        /// </summary>
        internal int PrintToolbox
        {
            get { return messageEnabled; }
            set { messageEnabled = value; }
        }

        /// <summary>
        /// Gets visible width.
        /// </summary>
        internal int SortGroup
        {
            get { return handlerPosition; }
            set { handlerPosition = value; }
        }

        /// <summary>
        /// Gets visible height.
        /// </summary>
        internal int ReplacePath
        {
            get { return syncObjectList; }
            set { syncObjectList = value; }
        }

        /// <summary>
        /// Gets page width when annotations was rendered.
        /// </summary>
        internal int DetachOptions
        {
            get { return firstId; }
        }

        /// <summary>
        /// Gets page height when annotations was rendered.
        /// </summary>
        internal int JoinNode
        {
            get { return nameMap; }
        }

        /// <summary>
        /// Gets page bounding box.
        /// </summary>
        internal virtual PdfStandardRectangle UncheckMethod
        {
            get { return null; }
        }

        /// <summary>
        /// Gets page rotation.
        /// </summary>
        internal virtual int ToggleToolbar
        {
            get { return 0; }
        }

        /// <summary>
        /// Gets or sets number of tasks beign used to draw the appearance.
        /// </summary>
        internal int DisconnectDrive
        {
            get { return currentNode; }
            set { currentNode = value; }
        }

        /// <summary>
        /// Gets the number or the tasks to rende the page.
        /// </summary>
        internal virtual int CopyForm
        {
            get { return 1; }
        }

        /// <summary>
        /// Indicates whether the visual page or annotation page is visible at the specified location.
        /// </summary>
        /// <param name="left">Left location.</param>
        /// <param name="top">Top location.</param>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        /// <param name="visibleMinX">Visible left location.</param>
        /// <param name="visibleMinY">Visible top location.</param>
        /// <param name="visibleMaxX">Visible right location.</param>
        /// <param name="visibleMaxY">Visible bottom location.</param>
        /// <returns>True if the visual page or annotation page is visible. False if the visual page or annotation page is invisible.</returns>
        internal bool SelectSolution(int left, int top, int width, int height, int visibleMinX, int visibleMinY, int visibleMaxX, int visibleMaxY)
        {
            // Overlap test against a viewport whose origin is visibleMin and whose size is
            // visibleMax. The left and top edges are inclusive, the right and bottom edges
            // exclusive. A rectangle that only touches the viewport's left or top edge still
            // counts as visible.
            return !(left + width < visibleMinX ||
                     top + height < visibleMinY ||
                     top >= visibleMinY + visibleMaxY ||
                     left >= visibleMinX + visibleMaxX);
        }

        /// <summary>
        /// Indicates whether the visual page or annotation page is visible at the specified location.
        /// </summary>
        /// <param name="visibleMaxX">Visible right location.</param>
        /// <param name="visibleMaxY">Visible bottom location.</param>
        /// <returns>True if the visual page or annotation page is visible. False if the visual page or annotation page is invisible.</returns>
        internal virtual bool SelectSolution(int visibleMaxX, int visibleMaxY)
        {
            // The element's own pixel rectangle is tested against the viewport at (0, 0).
            return SelectSolution(uriHeader, messageEnabled, handlerPosition, syncObjectList, 0, 0, visibleMaxX, visibleMaxY);
        }

        /// <summary>
        /// Refresh visual tree for the page.
        /// </summary>
        /// <param name="tiles">List of the tiles.</param>
        /// <param name="rearange">Determines whether to rearange the tiles.</param>
        /// <param name="prevTaskId">Previous task identifier.</param>
        /// <param name="renderBitmap">Renedered page bitmap.</param>
        internal virtual void RebuildTeltanex(IEnumerable<ActivatorContext> tiles, bool rearange, int prevTaskId, object renderBitmap)
        {
        }

        /// <summary>
        /// Invalidates tiles when page rendering has been suspended.
        /// </summary>
        /// <param name="tiles">List of the tiles.</param>
        /// <param name="prevTaskId">Previous task identifier.</param>
        internal void FindStream(List<ActivatorContext> tiles, int prevTaskId)
        {
            // Tiles are flagged first so the callback and later passes treat them as invalid.
            for (int i = 0; i < tiles.Count; i++)
            {
                tiles[i].ProcessRegistry = true;
            }

            // rearange is false, so ChangeVector never raises completion from here.
            ChangeVector(tiles, false, prevTaskId);
        }

        /// <summary>
        /// Hide addin.
        /// </summary>
        /// <param name="taskId">Task identifier.</param>
        /// <param name="scale">Zoom factor.</param>
        internal virtual void HideAddin(int taskId, double scale)
        {
        }

        /// <summary>
        /// Check visual path.
        /// </summary>
        /// <param name="taskId">Task identifier.</param>
        /// <param name="scale">Page scale.</param>
        /// <param name="nOdd">Visible right location.</param>
        /// <param name="pageIndex">Visible bottom location.</param>
        internal virtual void CheckPath(int taskId, int scale, int nOdd, int pageIndex)
        {
        }

        /// <summary>
        /// Attach bitmap.
        /// </summary>
        /// <param name="taskId">Task identifier.</param>
        internal virtual void AttachBitmap(int taskId)
        {
            // Passes the task on to the drawing task counter.
            lineSet.ShowCondition(taskId);
        }

        /// <summary>
        /// Indicates whether the visual page or annotation is visible at the specified location.
        /// </summary>
        /// <param name="tile">Tile.</param>
        /// <param name="visibleMaxX">Visible right location.</param>
        /// <param name="visibleMaxY">Visible bottom location.</param>
        /// <returns>True if the visual page or annotation page is visible. False if the visual page or annotation page is invisible.</returns>
        internal virtual bool ToggleActivator(ActivatorContext tile, int visibleMaxX, int visibleMaxY)
        {
            // The tile's offsets are relative to this element, so the element location is added
            // before the overlap test.
            return SelectSolution(tile.SelectSolution + uriHeader,
                                    tile.ToggleActivator + messageEnabled,
                                    tile.NavigateReference,
                                    tile.RebuildOptions,
                                    0, 0,
                                    visibleMaxX,
                                    visibleMaxY);
        }

        /// <summary>
        /// Indicate whether the specified point lies inside the visual page or annotation page.
        /// </summary>
        /// <param name="x">X coordinate within the page.</param>
        /// <param name="y">Y coordinate within the page.</param>
        /// <returns>True if point lies inside the visual page or anntoation page. False - point lies outside page.</returns>
        internal virtual bool NavigateReference(int x, int y)
        {
            // Half-open bounds: the right and bottom edges are outside the element.
            if (x >= uriHeader && x < uriHeader + handlerPosition)
            {
                if (y >= messageEnabled && y < messageEnabled + syncObjectList)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tile loaded callback.
        /// </summary>
        /// <param name="tiles">List of the tiles.</param>
        /// <param name="rearange">Determines whether to rearange the page.</param>
        /// <param name="prevTaskId">Previous task identifier. If the value is -1 the page was not attached.</param>
        protected virtual void ChangeVector(IEnumerable<ActivatorContext> tiles, bool rearange, int prevTaskId)
        {
        }
    }
}
