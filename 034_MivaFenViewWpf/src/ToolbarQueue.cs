/*
 * Binds one PdfVisualPage to its PdfDocumentView, converting the page to a pixel box, splitting
 * that box into 512-pixel tiles for rendering, and mapping coordinates between page space and
 * pixels. ExitReference must run before CheckFile and the coordinate methods, because it sets the
 * pixel extents userDataDisposed and nextPath that they divide and tile by. HidePage sets a
 * pending render, and IncreaseVector or IncreaseStore later clears it and notifies the container.
 * One SymbolHelper decorator is built for each annotation, and the layout and tile calls are
 * forwarded to all of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using MivaFen.Annotations;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.View.Content;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Represents page context.
    /// </summary>
    internal class ToolbarQueue : VectorTree
    {
        /// <summary>
        /// Set by ExitReference after a page change once rendered, and stays set until a finished
        /// render or IncreaseStore clears it.
        /// </summary>
        private bool isInvalidated;
        private bool isRendered;
        /// <summary>
        /// Set by HidePage; IncreaseVector and IncreaseStore act only while it is set, and both
        /// clear it.
        /// </summary>
        private bool isRenderPending;
        private List<PdfVisualTextSearchResult> searchResults;
        private List<SymbolHelper> decorators;
        private PdfVisualPage visualPage;
        private int offsetTop;
        private int offsetLeft;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolbarQueue" /> class.
        /// </summary>
        internal ToolbarQueue(PdfVisualPage page, PdfDocumentView container)
        {
            this.visualPage = page;
            // The container supplies zoom, DPI, the tile manager and the page list used to find
            // this page's index.
            keywordsSet = container;
            isRenderPending = false;
            outputDisposed = true;
            isInvalidated = false;
            isRendered = false;
            searchResults = new List<PdfVisualTextSearchResult>();
            decorators = new List<SymbolHelper>();
            // Builds one decorator per visual annotation, in annotation order, so decorator order
            // matches annotation order.
            for (int i = 0; i < page.VisualAnnotations.Count; i++)
            {
                var ai = SymbolHelper.UnregisterGroup(page.VisualAnnotations[i], this);
                ai.ReplaceSelection = container;
                decorators.Add(ai);
            }
        }

        /// <summary>
        /// Gets the search results.
        /// </summary>
        internal List<PdfVisualTextSearchResult> ExtractConnection
        {
            get { return this.searchResults; }
        }

        /// <summary>
        /// Gets the page decorators.
        /// </summary>
        internal List<SymbolHelper> FormatTextFile
        {
            get { return this.decorators; }
        }

        /// <summary>
        /// Gets the attached PDF page.
        /// </summary>
        internal PdfVisualPage DisconnectProject
        {
            get { return visualPage; }
        }

        /// <summary>
        /// Gets or sets the top coordinate offset of rendered page.
        /// </summary>
        internal int DeployDrive
        {
            get { return offsetTop; }
            set { offsetTop = value; }
        }

        /// <summary>
        /// Gets or sets the left coordinate offset of rendered page.
        /// </summary>
        internal int GenerateAspect
        {
            get { return offsetLeft; }
            set { offsetLeft = value; }
        }

        /// <summary>
        /// Gets the height of rendered page in pixels.
        /// </summary>
        internal int FormatDatabase
        {
            // Adds two pixels to userDataDisposed, e.g. 600 gives 602.
            get { return userDataDisposed + 2; }
        }

        /// <summary>
        /// Gets the width of rendered page in pixels.
        /// </summary>
        internal int TestNode
        {
            get { return nextPath + 2; }
        }

        /// <summary>
        /// 获取页面可见区域
        /// </summary>
        internal override PdfStandardRectangle UncheckTeltanex
        {
            get 
            {
                return visualPage.Page.VisibleBox;
            }
        }

        /// <summary>
        /// 页面旋转角度
        /// </summary>
        internal override int CloneNetwork
        {
            get 
            { 
                return visualPage.Page.Rotation; 
            }
        }

        /// <summary>
        /// 渲染图形
        /// </summary>
        internal override void PrintDeployment(IEnumerable<ToolboxList> tiles, bool render, int mode, object state)
        {
            // Stays true only if every tile matches the current page (fontCollection) and current
            // counter (SplitAssistant); one stale tile clears it, and an empty sequence leaves it
            // true.
            bool boundsChanged = true;
            foreach (var type in tiles)
            {
                type.AttachNode();
                if (type.ListPackage == fontCollection && type.PrintDeployment == SplitAssistant)
                {
                    continue;
                }
                boundsChanged = false;
            }
            if (colorEnabled != null && boundsChanged)
            {
                colorEnabled.CloneStore(tiles);
            }
            if (render)
            {
                IncreaseVector(tiles, true, mode);
            }
        }

        internal override void ExitReference(int currPage, double dpi)
        {
            // Bumped on every layout pass, so tiles carrying an older counter fail the check in
            // PrintDeployment.
            SplitAssistant++;
            if (!isInvalidated)
            {
                // Without a prior invalidation, becomes true only when the page number changed and
                // the page had already been rendered.
                isInvalidated = fontCollection != currPage && isRendered;
            }
            else
            {
                isInvalidated = true;
            }
            fontCollection = currPage;
            var page = visualPage.Page;
            // The returned box is read as x0, y0, x1, y1; e.g. {0, 0, 612, 792} gives a width of
            // 612 and a height of 792.
            var size = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * dpi, page.UserUnit * dpi);
            userDataDisposed = size[2] - size[0];
            nextPath = size[3] - size[1];
            childWrapper = size[0];
            managerSet = size[1];
            for (int i = 0; i < decorators.Count; i++)
            {
                decorators[i].ExitReference(currPage, dpi);
            }
        }

        internal override void CheckFile(int currPage, int dpi, int viewWidth, int viewHeight)
        {
            Dictionary<long, ToolboxList> tiles = new Dictionary<long, ToolboxList>();

            // 计算瓦片网格尺寸
            int maxRow = (nextPath + 512 - 1) / 512;
            // Ceiling division: a width of 1300 gives (1300 + 511) / 512 = 3 columns.
            int maxCol = (userDataDisposed + 512 - 1) / 512;

            // 遍历每个瓦片，筛选需要渲染的
            for (int row = 0; row < maxRow; row++)
            {
                for (int col = 0; col < maxCol; col++)
                {
                    int tileX = col * 512;
                    int tileY = row * 512;
                    // Edge tiles are cut to the remaining pixels; with width 1300, column 2 starts
                    // at 1024 and is 276 wide.
                    int tileWidth = Math.Min(userDataDisposed - tileX, 512);
                    int tileHeight = Math.Min(nextPath - tileY, 512);

                    // The tile is shifted by the page offsets idList and fontMap before
                    // RemoveStore checks it against the view rectangle; only accepted tiles are
                    // created.
                    if (RemoveStore(tileX + idList, tileY + fontMap, tileWidth, tileHeight,
                        0, 0, viewWidth, viewHeight))
                    {
                        var cts = new ToolboxList(this, currPage, dpi, row, col, tileWidth, tileHeight);
                        // Keys come from each tile's ExitReference; Dictionary.Add throws if two
                        // tiles share a key.
                        tiles.Add(cts.ExitReference, cts);
                    }
                }
            }

            if (colorEnabled != null)
            {
                colorEnabled.ChangeActivity(tiles);
                colorEnabled.AttachNode(tiles);
            }

            // 计算缩放视图
            double actualzoomX = keywordsSet.Zoom / 100.0 * keywordsSet.ActiveDpi / 72;
            double actualzoomY = keywordsSet.Zoom / 100.0 * keywordsSet.ActiveDpi / 72;
            
            Dictionary<long, ToolboxList> highPriority = keywordsSet.TileManager.DeployTextFile(
                tiles, currentNode, 0, actualzoomX, actualzoomY);

            // 未显示过的图片
            var hiddens = new List<ToolboxList>();
            // Tiles from the manager whose ToggleDialog is false have not been shown yet and are
            // passed on for drawing.
            foreach (var ctattr in highPriority)
            {
                if (!ctattr.Value.ToggleDialog)
                {
                    hiddens.Add(ctattr.Value);
                }
            }
            if (colorEnabled != null)
            {
                colorEnabled.CloneStore(hiddens);
                // When every requested tile is still unshown, RemoveRegistry is also called.
                if (hiddens.Count == tiles.Count)
                {
                    colorEnabled.RemoveRegistry();
                }
            }

            for (int i = 0; i < decorators.Count; i++)
            {
                // Each decorator gets one CheckFile call per index from 0 up to its ListPackage
                // count.
                for (int j = 0; j < decorators[i].ListPackage; j++)
                {
                    decorators[i].CheckFile(j, dpi, viewWidth, viewHeight);
                }
            }
        }

        internal override void InsertStub(int currPage)
        {
            // The base update runs before the decorators get the same page number.
            base.InsertStub(currPage);
            for (int i = 0; i < decorators.Count; i++)
            {
                decorators[i].InsertStub(currPage);
            }
        }

        /// <summary>
        /// Gets the rendered page visible percent.
        /// </summary>
        internal double PublishProject(Size size)
        {
            // Clips the rendered box to the view and divides the overlap by the full area; width
            // 1000, height 800, idList −200 in a 1000×800 view gives 800 × 800 / 800000 = 0.8.
            int x0 = Math.Max(idList, 0);
            int y0 = Math.Max(fontMap, 0);
            int x1 = Math.Min(idList + userDataDisposed, (int)size.Width);
            int y1 = Math.Min(fontMap + nextPath, (int)size.Height);

            return ((double)((x1 - x0) * (y1 - y0))) / (userDataDisposed * nextPath);
        }

        internal Rect RemoveAction(PdfVisualRectangle bound)
        {
            var pt = DisposeResource(bound.Left, bound.Top);
            // Scales page-space size to pixels by the ratio of pixel extent to page size, adding
            // 0.5 so truncation rounds to nearest for positive values.
            int width = (int)(userDataDisposed * bound.Width / visualPage.Page.Width + 0.5);
            int height = (int)(nextPath * bound.Height / visualPage.Page.Height + 0.5);

            return new Rect(pt.X, pt.Y, width, height);
        }

        internal Point DisposeResource(double devX, double devY)
        {
            // With a pixel width of 1224, a page width of 612 and devX 100, this gives 200 + 0.5,
            // truncated to 200; no page offset is added here.
            int x = (int)(userDataDisposed * devX / visualPage.Page.Width + 0.5);
            int y = (int)(nextPath * devY / visualPage.Page.Height + 0.5);
            return new Point(x, y);
        }

        internal PdfPoint ExtractDevice(double x, double y)
        {
            // Subtracts the page offsets idList and fontMap before scaling pixels back to page
            // units.
            double pdfX = visualPage.Page.Width * (x - idList) / userDataDisposed;
            double pdfY = visualPage.Page.Height * (y - fontMap) / nextPath;
            return new PdfPoint(pdfX, pdfY);
        }

        internal PdfVisualRectangle EditPage(Rect rect)
        {
            // Both corners are converted separately, and the size is their difference.
            PdfPoint pt1 = ExtractDevice(rect.X, rect.Y);
            PdfPoint pt2 = ExtractDevice(rect.X + rect.Width, rect.Y + rect.Height);
            return new PdfVisualRectangle(pt1.X, pt1.Y, pt2.X - pt1.X, pt2.Y - pt1.Y);
        }

        protected override void IncreaseVector(IEnumerable<ToolboxList> cts, bool render, int mode)
        {
            // A positive CopyFunction count hands the tiles to currentNode; completion is handled
            // only once the count reaches zero.
            if (currentNode.CopyFunction > 0)
            {
                currentNode.ConnectStub(cts);
            }
            if (currentNode.CopyFunction == 0 && render)
            {
                // Finishing a pending render marks the page rendered, clears both flags and tells
                // the container by page index.
                if (keywordsSet != null && isRenderPending)
                {
                    isRendered = true;
                    isRenderPending = false;
                    isInvalidated = false;
                    keywordsSet.FreeFile(keywordsSet.Pages.IndexOf(this));
                    if (null != colorEnabled) colorEnabled.RemoveRegistry();
                }
            }
        } 

        internal void HidePage()
        {
            isRendered = false;
            // The pending flag lets the next finished render or IncreaseStore recognise this
            // request.
            isRenderPending = true;
            if (keywordsSet != null)
                keywordsSet.RebuildView(keywordsSet.Pages.IndexOf(this));
        }

        internal void IncreaseStore()
        {
            if (keywordsSet != null)
            {
                // Cancels a pending render without marking the page rendered.
                if (isRenderPending)
                {
                    isRendered = false;
                    isInvalidated = false;
                    isRenderPending = false;
                    keywordsSet.DeployMenu(keywordsSet.Pages.IndexOf(this));
                }
            }
        }

        internal SymbolHelper ConnectDockingPane(int point_x, int point_y)
        {
            // Scans from the end, so the last decorator in the list that reports a hit wins;
            // returns null when none does.
            for (int i = decorators.Count - 1; i >= 0; i--)
            {
                if (decorators[i].AttachIcon(point_x, point_y))
                {
                    return decorators[i];
                }
            }
            return null;
        }

        internal List<SymbolHelper> SplitProcess(Rect rect)
        {
            List<SymbolHelper> decoratorHere = new List<SymbolHelper>();
            for (int i = 0; i < decorators.Count; i++)
            {
                // Keeps list order for every decorator whose SortTextFile accepts the rectangle.
                if (decorators[i].SortTextFile(rect))
                {
                    decoratorHere.Add(decorators[i]);
                }
            }
            return decoratorHere;
        }

        internal Rect CloneConfig(IEnumerable<SymbolHelper> annotations)
        {
            // The sentinels are replaced by the first annotation's edges, so callers pass at least
            // one annotation.
            int xMin = 999999;
            int xMax = -999999;
            int yMin = 999999;
            int yMax = -999999;

            foreach (var annot in annotations)
            {
                if (annot.BuildEditor < xMin)
                {
                    xMin = annot.BuildEditor;
                }
                if (annot.RebuildConfig < yMin)
                {
                    yMin = annot.RebuildConfig;
                }
                // The right and bottom edges add each annotation's RebuildGroup and CleanQueue
                // extents to its origin.
                if (annot.BuildEditor + annot.RebuildGroup > xMax)
                {
                    xMax = annot.BuildEditor + annot.RebuildGroup;
                }
                if (annot.RebuildConfig + annot.CleanQueue > yMax)
                {
                    yMax = annot.RebuildConfig + annot.CleanQueue;
                }
            }
            return new Rect(xMin, yMin, xMax - xMin, yMax - yMin);
        }

        internal void CopySelection(SymbolHelper annotation)
        {
            // TestOutline is cleared before removal so the decorator no longer points at its
            // outline.
            annotation.TestOutline = null;
            bool removed = decorators.Remove(annotation);
        }

        internal void CloneDeployment()
        {
            for (int i = 0; i < decorators.Count; i++)
            {
                decorators[i].TestOutline = null;
            }
            decorators.Clear();
        }

        internal bool DeleteTreeNode(PdfVisualTextSearchResult result)
        {
            // Replaces all results with this one and returns false in every case.
            searchResults.Clear();
            searchResults.Add(result);
            if (colorEnabled != null)
            {
                (colorEnabled as FunctionContext).GenerateAspect(searchResults);
            }
            return false;
        }

        internal void TestFile(List<PdfVisualTextSearchResult> results)
        {
            // Copies the items so later changes to the caller's list do not affect the stored
            // results.
            searchResults.Clear();
            searchResults.AddRange(results);
            if (colorEnabled != null)
            {
                (colorEnabled as FunctionContext).GenerateAspect(searchResults);
            }
        }

        internal void FreeStore()
        {
            // Clears the results, then has the drawing context drop its highlights through
            // FormatDatabase.
            searchResults.Clear();
            if (colorEnabled != null)
            {
                (colorEnabled as FunctionContext).FormatDatabase();
            }
        }

        internal void IncreaseMemory(bool valid)
        {
            for (int i = 0; i < decorators.Count; i++)
            {
                // Shows a hand cursor only over link annotations when valid is true; every other
                // decorator gets an arrow.
                if (decorators[i].DeleteIcon.Annotation.Type == PdfAnnotationType.Link && valid)
                {
                    decorators[i].EnableForm.Cursor = Cursors.Hand;
                }
                else
                {
                    decorators[i].EnableForm.Cursor = Cursors.Arrow;
                }
            }
        }

        internal class NodeSettings : IComparer<ToolbarQueue>
        {
            public int Compare(ToolbarQueue x, ToolbarQueue y)
            {
                // Orders pages by their index in each owner's page list; the result is negative
                // when x comes first.
                var pdfX = x.ReplaceSelection.Pages.IndexOf(x);
                var pdfY = y.ReplaceSelection.Pages.IndexOf(y);
                return pdfX - pdfY;
            }
        }
    }
}
