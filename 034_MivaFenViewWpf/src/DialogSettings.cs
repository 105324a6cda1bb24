/*
 * Represents one PDF page in the view as a pixel box, together with its annotation elements and
 * its current search hits. A resize or zoom goes through ClearXmlFile, which bumps the generation
 * and recomputes the pixel size from the page's visible box, rotation and user unit.
 * ReplaceFunction then cuts that box into 512-pixel tiles, keeps those inside the viewport and
 * passes them to the tile manager and the attached QueueProvider. A render runs from
 * OrderPartition (started) to either QuoteDialog (completed, once colorMap.RebuildConfig is zero)
 * or UpdateQueue (cancelled), and each event is reported to the ConditionLayout with this page's
 * index.
 */
namespace MivaFen.View.Wpf
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using MivaFen;
    using MivaFen.Annotations;
    using MivaFen.Graphics;
    using MivaFen.Rendering;
    using MivaFen.View;
    using MivaFen.View.Annotations;
    using MivaFen.View.Content;

    //Internal
    class DialogSettings : ControlContext
    {
        internal class TreeNodeHelper : IComparer<DialogSettings>
        {
            /// <summary>
            /// Orders pages by the index their layout reports, giving a negative result when x's
            /// page comes first. Each item's GenerateRegistry must be set.
            /// </summary>
            public int Compare(DialogSettings x, DialogSettings y)
            {
                int pageIndex1 = x.GenerateRegistry.GetPageIndex(x);
                int pageIndex2 = y.GenerateRegistry.GetPageIndex(y);

                return pageIndex1 - pageIndex2;
            }
        }
        /// <summary>
        /// Render flags: _handlerToken is true from OrderPartition until completion or cancel.
        /// _optionsHandle is true after a completed render until the next start or cancel.
        /// _activeCancel latches once ClearXmlFile changes parentFilter after a completed render.
        /// </summary>
        private bool _activeCancel;
        private bool _optionsHandle;
        private bool _handlerToken;
        /// <summary>
        /// Current search hits for this page, replaced as a whole by OrderComponent, FindAddin and
        /// InsertStub.
        /// </summary>
        private List<PdfVisualTextSearchResult> _dataCount;
        /// <summary>
        /// Annotation elements in creation order. SelectEditor treats later entries as lying on
        /// top.
        /// </summary>
        private List<ConditionStream> _managerDisposed;
        private PdfVisualPage _currentGenerator;
        private int _rootKeywords;
        private int _uriInstance;

        /// <summary>
        /// Wraps each of the page's visual annotations in a ConditionStream bound to the same
        /// layout, keeping the page's annotation order.
        /// </summary>
        internal DialogSettings(PdfVisualPage pdfPage, ConditionLayout visualView)
        {
            _currentGenerator = pdfPage;
            childUserData = visualView;

            _handlerToken = false;
            lineLength = true;

            _activeCancel = false;
            _optionsHandle = false;

            _dataCount = new List<PdfVisualTextSearchResult>();
            _managerDisposed = new List<ConditionStream>();

            for (int i = 0; i < pdfPage.VisualAnnotations.Count; i++)
            {
                ConditionStream annotation = ConditionStream.IncreaseOptions(pdfPage.VisualAnnotations[i], this);
                annotation.GenerateRegistry = visualView;

                _managerDisposed.Add(annotation);
            }
        }

        internal List<PdfVisualTextSearchResult> HideNode
        {
            get
            {
                return _dataCount;
            }
        }

        internal List<ConditionStream> ShowTextFile
        {
            get
            {
                return _managerDisposed;
            }
        }
        internal PdfVisualPage RegisterTreeNode
        {
            get
            {
                return _currentGenerator;
            }
        }

        internal int LoadMemory
        {
            get
            {
                return _rootKeywords;
            }
            set
            {
                _rootKeywords = value;
            }
        }
        internal int CheckTeltanex
        {
            get
            {
                return _uriInstance;
            }
            set
            {
                _uriInstance = value;
            }
        }

        /// <summary>
        /// Width plus 2 pixels; ShowMenu does the same for height.
        /// </summary>
        internal int ChangeProject
        {
            get
            {
                return uriSet + 2;
            }
        }
        internal int ShowMenu
        {
            get
            {
                return containerMap + 2;
            }
        }

        internal override PdfStandardRectangle QuoteIcon
        {
            get
            {
                return _currentGenerator.Page.VisibleBox;
            }
        }
        internal override int FormatMenu
        {
            get
            {
                return _currentGenerator.Page.Rotation;
            }
        }

        /// <summary>
        /// Calls QuoteIcon on each tile. The batch is passed to childId.FreeBitmap only if every
        /// tile matches both the current parentFilter and the current generation (CleanCommand), so
        /// a single stale tile blocks the call; an empty batch counts as matching. When forceSave
        /// is set, the batch is then routed to QuoteDialog for the completion check.
        /// </summary>
        internal override void JoinXmlFile(IEnumerable<AssistantOptions> optimizeFile, bool forceSave, int boundIndex, object runContext)
        {
            bool flag = true;

            foreach (AssistantOptions item in optimizeFile)
            {
                item.QuoteIcon();

                if (item.DisableComponent == parentFilter)
                {
                    if (item.ReplaceFunction == CleanCommand)
                    {
                        continue;
                    }
                }

                flag = false;
            }

            if (childId != null)
            {
                if (flag)
                {
                    childId.FreeBitmap(optimizeFile);
                }
            }

            if (forceSave)
            {
                QuoteDialog(optimizeFile, true, boundIndex);
            }
        }

        internal override void ClearXmlFile(int serializable, double resultFunction)
        {
            // Bumping the generation first makes tiles created under the previous size fail the
            // CleanCommand check in JoinXmlFile.
            CleanCommand++;

            // This has to read parentFilter before the next line overwrites it.
            _activeCancel = this._activeCancel || parentFilter != serializable && this._optionsHandle;
            parentFilter = serializable;

            PdfPage pdfPage = _currentGenerator.Page;

            // Both axes get the same scale, UserUnit times resultFunction. The returned array is
            // read as left, top, right, bottom, so the width is [2] minus [0].
            int[] imageBoxForVisual = PdfPageRenderer.GetImageBoxForVisual(pdfPage.VisibleBox, pdfPage.Rotation,
                pdfPage.UserUnit * resultFunction, pdfPage.UserUnit * resultFunction);

            uriSet = imageBoxForVisual[2] - imageBoxForVisual[0];
            containerMap = imageBoxForVisual[3] - imageBoxForVisual[1];
            propStoreToken = imageBoxForVisual[0];
            reasonEnabled = imageBoxForVisual[1];



            // Children are resized with the same values, so their boxes follow the page.
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                _managerDisposed[i].ClearXmlFile(serializable, resultFunction);
            }
        }

        internal override void ReplaceFunction(int resultFunction, int managerInitialize, int wrapperParam, int logMessage)
        {
            Dictionary<long, AssistantOptions> options = new Dictionary<long, AssistantOptions>();

            // Ceiling division into 512-pixel tiles: a width of 1300 gives (1300 + 511) / 512 = 3
            // columns, and the last column is 1300 - 1024 = 276 wide.
            int yTiles = ((containerMap + 512 - 1) / 512);
            int xTiles = ((uriSet + 512 - 1) / 512);

            for (int yTile = 0; yTile < yTiles; yTile++)
            {
                for (int xTile = 0; xTile < xTiles; xTile++)
                {
                    int x = xTile * 512;
                    int y = yTile * 512;
                    int width = Math.Min(uriSet - x, 512);
                    int height = Math.Min(containerMap - y, 512);

                    // Each tile is placed in viewport space by adding the page origin, and is kept
                    // only if it overlaps the wrapperParam by logMessage viewport.
                    if (CopyMenu(x + rootPath, y + reasonAvailable, width, height, 0, 0, wrapperParam, logMessage))
                    {
                        AssistantOptions tile = new AssistantOptions(this, resultFunction, managerInitialize, yTile, xTile, width, height);
                        // Dictionary.Add throws if two tiles report the same TestCommand key.
                        options.Add(tile.TestCommand, tile);
                    }
                }
            }

            if (childId != null)
            {
                childId.SavePartition(options);
                childId.FormatMenu(options);
            }

            // Pixels per PDF point: the zoom percent over 100 times the DPI over 72. At 150% and
            // 96 DPI this gives 1.5 * 96 / 72 = 2.0 for both axes.
            double resolutionFactor = childUserData.ScaledZoom / 100.0 * childUserData.ActiveDpi / 72.0;
            // Throws InvalidCastException unless the layout's TileManager is a PartitionToken.
            Dictionary<long, AssistantOptions> keepOptions = ((PartitionToken)childUserData.TileManager).FormatResource(options, colorMap, 0, resolutionFactor, resolutionFactor);

            List<AssistantOptions> removeOptions = new List<AssistantOptions>();

            // Tiles the manager returns without CloseTreeNode set go to FreeBitmap. If their count
            // equals the number of visible tiles, IncreaseComponent is called as well.
            foreach (KeyValuePair<long, AssistantOptions> item in keepOptions)
            {
                if (item.Value.CloseTreeNode == false)
                {
                    removeOptions.Add(item.Value);
                }
            }

            if (childId != null)
            {
                childId.FreeBitmap(removeOptions);

                if (removeOptions.Count == options.Count)
                {
                    childId.IncreaseComponent();
                }
            }

            // Each child is tiled ToggleConnection times, with the pass index as resultFunction
            // and the same viewport.
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                for (int c = 0; c < _managerDisposed[i].ToggleConnection; c++)
                {
                    _managerDisposed[i].ReplaceFunction(c, managerInitialize, wrapperParam, logMessage);
                }
            }
        }

        internal override void TestCommand(int bindingContext)
        {
            base.TestCommand(bindingContext);

            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                _managerDisposed[i].TestCommand(bindingContext);
            }
        }

        /// <summary>
        /// Fraction of the page box that lies inside a viewport of the given size, with edges
        /// clipped at 0 and at the viewport size. A box at x -100 with width 400 in a 200-wide
        /// viewport keeps 200 of its 400 pixels, a horizontal factor of 0.5. The result is
        /// meaningful only when the box overlaps the viewport.
        /// </summary>
        internal double SaveDisk(Size parameter)
        {
            int left = Math.Max(rootPath, 0);
            int top = Math.Max(reasonAvailable, 0);

            int right = Math.Min(rootPath + uriSet, (int)parameter.Width);
            int bottom = Math.Min(reasonAvailable + containerMap, (int)parameter.Height);

            return ((right - left) * (bottom - top)) / ((double)uriSet * containerMap);
        }

        /// <summary>
        /// Maps a page-space rectangle to pixels relative to the page box. It scales by uriSet over
        /// the page width and rounds by adding 0.5 before truncating.
        /// </summary>
        internal Rect CleanForm(PdfVisualRectangle displayView)
        {
            Point point = ReplaceCommand(displayView.Left, displayView.Top);

            int width = (int)(uriSet * displayView.Width / _currentGenerator.Page.Width + 0.5);
            int height = (int)(containerMap * displayView.Height / _currentGenerator.Page.Height + 0.5);

            return new Rect(point.X, point.Y, width, height);
        }

        internal Point ReplaceCommand(double pageX, double pageY)
        {
            // With uriSet 1224 and a page 612 wide, pageX 100.3 gives (int)(200.6 + 0.5) = 201.
            // The box origin is not added.
            int x = (int)(uriSet * pageX / _currentGenerator.Page.Width + 0.5);
            int y = (int)(containerMap * pageY / _currentGenerator.Page.Height + 0.5);

            return new Point(x, y);
        }

        /// <summary>
        /// Inverse mapping from view pixels back to page units, which subtracts the box origin
        /// first.
        /// </summary>
        internal PdfPoint OrderResource(double x, double y)
        {
            double pageX = _currentGenerator.Page.Width * (x - rootPath) / uriSet;
            double pageY = _currentGenerator.Page.Height * (y - reasonAvailable) / containerMap;

            return new PdfPoint(pageX, pageY);
        }

        /// <summary>
        /// Converts the two corners separately and rebuilds the width and height from them.
        /// </summary>
        internal PdfVisualRectangle ResolvePackage(Rect tileBounds)
        {
            PdfPoint screenPoint = OrderResource(tileBounds.X, tileBounds.Y);
            PdfPoint screenPoint2 = OrderResource(tileBounds.X + tileBounds.Width, tileBounds.Y + tileBounds.Height);

            return new PdfVisualRectangle(screenPoint.X, screenPoint.Y, screenPoint2.X - screenPoint.X, screenPoint2.Y - screenPoint.Y);
        }

        /// <summary>
        /// While colorMap.RebuildConfig is positive, the batch goes to DeleteConnection. Completion
        /// is reported only when RebuildConfig then reads zero, forceSave is set and a render
        /// started by OrderPartition is still marked. The flags are then reset, so completion is
        /// reported once per render.
        /// </summary>
        protected override void QuoteDialog(IEnumerable<AssistantOptions> optimizeFile, bool forceSave, int boundIndex)
        {
            if (colorMap.RebuildConfig > 0)
            {
                colorMap.DeleteConnection(optimizeFile);
            }

            if (colorMap.RebuildConfig == 0 && forceSave)
            {
                if (childUserData != null)
                {
                    if (_handlerToken)
                    {
                        _optionsHandle = true;
                        _handlerToken = false;
                        _activeCancel = false;

                        childUserData.OnPageRenderingCompleted(childUserData.GetPageIndex(this));

                        if (childId != null)
                        {
                            childId.IncreaseComponent();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts a render: it clears the completed flag, marks a render in progress and notifies
        /// the layout. QuoteDialog and UpdateQueue act only while this mark is set.
        /// </summary>
        internal void OrderPartition()
        {
            _optionsHandle = false;
            _handlerToken = true;

            if (childUserData != null)
            {
                childUserData.OnPageRenderingStarted(childUserData.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Cancels only a render in progress, so calling it when idle or after completion sends no
        /// notification.
        /// </summary>
        internal void UpdateQueue()
        {
            if (childUserData != null)
            {
                if (_handlerToken)
                {
                    _optionsHandle = false;
                    _activeCancel = false;
                    _handlerToken = false;

                    childUserData.OnPageRenderingCancelled(childUserData.GetPageIndex(this));
                }
            }
        }

        /// <summary>
        /// Scans backward from the last element, so the topmost hit wins. If that element's kind is
        /// hidden (form fields for PageCollection, annotations otherwise), null is returned and the
        /// elements underneath are not tried.
        /// </summary>
        internal ConditionStream SelectEditor(int x, int y)
        {
            ConditionStream annotation = null;

            for (int i = _managerDisposed.Count - 1; i >= 0; i--)
            {
                if (_managerDisposed[i].ReduceContext(x, y))
                {
                    annotation = _managerDisposed[i];
                    break;
                }
            }

            if (annotation != null)
            {
                if (annotation is PageCollection)
                {
                    if (childUserData.ShowFormFields == false)
                    {
                        annotation = null;
                    }
                }
                else
                {
                    if (childUserData.ShowAnnotations == false)
                    {
                        annotation = null;
                    }
                }
            }

            return annotation;
        }

        /// <summary>
        /// Collects every element that intersects the selection, in creation order, skipping kinds
        /// the layout currently hides.
        /// </summary>
        internal List<ConditionStream> EditSelection(Rect selectionBounds)
        {
            List<ConditionStream> result = new List<ConditionStream>();

            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                if (_managerDisposed[i].IncreaseFile(selectionBounds))
                {
                    if (!(_managerDisposed[i] is PageCollection))
                    {
                        if (childUserData.ShowAnnotations == false)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        if (childUserData.ShowFormFields == false)
                        {
                            continue;
                        }
                    }

                    result.Add(_managerDisposed[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// Union of the elements' pixel boxes, seeded with ±999999 sentinels. Callers pass at least
        /// one element, because with none the sentinels produce a negative size that the Rect
        /// constructor rejects.
        /// </summary>
        internal Rect DisconnectBitmap(IEnumerable<ConditionStream> optimization)
        {
            int left = 999999;
            int right = -999999;
            int top = 999999;
            int bottom = -999999;

            foreach (ConditionStream optimizeProperty in optimization)
            {
                if (optimizeProperty.DeployImage < left)
                {
                    left = optimizeProperty.DeployImage;
                }

                if (optimizeProperty.RegisterComponent < top)
                {
                    top = optimizeProperty.RegisterComponent;
                }

                if (optimizeProperty.DeployImage + optimizeProperty.InsertMenuItem > right)
                {
                    right = optimizeProperty.DeployImage + optimizeProperty.InsertMenuItem;
                }

                if (optimizeProperty.RegisterComponent + optimizeProperty.CloneDeployment > bottom)
                {
                    bottom = optimizeProperty.RegisterComponent + optimizeProperty.CloneDeployment;
                }
            }

            return new Rect(left, top, right - left, bottom - top);
        }

        /// <summary>
        /// Clears ConnectStub before the element is removed from this page.
        /// </summary>
        internal void CopyAspect(ConditionStream component)
        {
            component.ConnectStub = null;
            bool result = _managerDisposed.Remove(component);
        }

        internal void CleanDialog()
        {
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                _managerDisposed[i].ConnectStub = null;
            }

            _managerDisposed.Clear();
        }

        /// <summary>
        /// Shows or hides the visuals of elements that are not form fields; Hidden keeps their
        /// layout space. DisposeFile does the same for PageCollection elements.
        /// </summary>
        internal void NavigateForm(bool visibility)
        {
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                if (!(_managerDisposed[i] is PageCollection))
                {
                    if (_managerDisposed[i].ViewComponent != null)
                    {
                        _managerDisposed[i].ViewComponent.Visibility = visibility ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
        }

        internal void DisposeFile(bool visibility)
        {
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                if (_managerDisposed[i] is PageCollection)
                {
                    if (_managerDisposed[i].ViewComponent != null)
                    {
                        _managerDisposed[i].ViewComponent.Visibility = visibility ? Visibility.Visible : Visibility.Hidden;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the hits with this single one and redraws them through childId. When childId is
        /// set it must be a PartitionEditor, otherwise the as-cast yields null and the call throws.
        /// The method always returns false.
        /// </summary>
        internal bool OrderComponent(PdfVisualTextSearchResult tabHelper)
        {
            _dataCount.Clear();
            _dataCount.Add(tabHelper);

            if (childId != null)
            {
                (childId as PartitionEditor).CleanForm(_dataCount);
            }

            return false;
        }

        /// <summary>
        /// Copies the given hits, so later changes to the caller's list do not reach this page.
        /// </summary>
        internal void FindAddin(List<PdfVisualTextSearchResult> tabHelper)
        {
            _dataCount.Clear();
            _dataCount.AddRange(tabHelper);

            if (childId != null)
            {
                (childId as PartitionEditor).CleanForm(_dataCount);
            }
        }
        internal void InsertStub()
        {
            _dataCount.Clear();

            if (childId != null)
            {
                (childId as PartitionEditor).ReplaceCommand();
            }
        }

        /// <summary>
        /// Every element must have a ViewComponent. FreeText annotations get the hand cursor only
        /// when activeHover is true, and all other elements always get the arrow.
        /// </summary>
        internal void JoinIcon(bool activeHover)
        {
            for (int i = 0; i < _managerDisposed.Count; i++)
            {
                if (_managerDisposed[i].SearchServer.Annotation.Type == PdfAnnotationType.FreeText && activeHover)
                {
                    _managerDisposed[i].ViewComponent.Cursor = System.Windows.Input.Cursors.Hand;
                }
                else
                {
                    _managerDisposed[i].ViewComponent.Cursor = System.Windows.Input.Cursors.Arrow;
                }
            }
        }
    }
}
