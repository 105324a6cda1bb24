/*
 * Renders one PDF page into a Windows Forms document view as a grid of tiles up to 512 pixels
 * square, kept per map index in queryMap. ExitAction sets the zoom and the page image size.
 * EditAddin works out which tiles are visible, releases tiles that are no longer visible and asks
 * the view control to render new ones. BatchBuildReference paints tiles as they arrive, and
 * ShowTeltanex ends a pending full render. After a zoom change on a rendered page, the old tiles
 * wait in windowMap and are drawn scaled until the new render finishes. The class also converts
 * between page units and view pixels, fills search highlights, and passes painting, layout and hit
 * tests on to one BookmarkCollection per page annotation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.View.Content;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Progressive page renderer; rendering is done in tiles of the page so scrolling stays responsive while rendering.
    /// </summary>    
    internal class ConditionHelper : OutlineLoader
    {
        /// <summary>
        /// True after the zoom of an already rendered page changes. The tiles in windowMap are then
        /// drawn stretched until ShowTeltanex, ResolveXmlFile or BatchBuildFile releases them.
        /// </summary>
        private bool showScaledTiles;        

        private bool isRendered;

        /// <summary>
        /// Tiles from the previous zoom, keyed like queryMap entries. They are filled by EditAddin
        /// and emptied by ReleaseScaledTiles.
        /// </summary>
        protected Dictionary<long, AssemblyToken> windowMap;

        private bool renderPending;

        /// <summary>
        /// Highlights drawn by DrawSearchResults, in page units. They are replaced as a whole by
        /// DisablePartition and FormatContext.
        /// </summary>
        private List<PdfVisualTextSearchResult> searchResults;

        /// <summary>
        /// Drawn in index order, so later entries paint over earlier ones. EditTextFile relies on
        /// this when it searches backwards.
        /// </summary>
        private List<BookmarkCollection> annotationLoaders;

        private PdfVisualPage visualPage;

        private int registryIndex;

        private int componentIndex;

        /// <summary>
        /// Create instance of page renderer.
        /// </summary>
        /// <param name="page">Page to render.</param>
        /// <param name="documentView">View that displays the page.</param>
        internal ConditionHelper(PdfVisualPage page, PdfDocumentView documentView)
        {
            visualPage = page;
            sessionSet = documentView;

            renderPending = false;

            containerToken = true;

            showScaledTiles = false;
            isRendered = false;

            windowMap = new Dictionary<long, AssemblyToken>();

            searchResults = new List<PdfVisualTextSearchResult>();

            annotationLoaders = new List<BookmarkCollection>();

            for (int i = 0; i < page.VisualAnnotations.Count; i++)
            {
                // Each visual annotation gets its own loader, with this renderer as owner and the
                // document view as ReplaceLine.
                BookmarkCollection loader = BookmarkCollection.CheckTeltanex(page.VisualAnnotations[i], this);
                loader.ReplaceLine = documentView;
                annotationLoaders.Add(loader);
            }
        }

        internal List<BookmarkCollection> CloneTemplate => annotationLoaders;

        internal PdfVisualPage ExitTextFile => visualPage;

        internal int RebuildRegistry
        {
            get => registryIndex; set
            {
                registryIndex = value;
            }
        }

        internal int DeleteComponent
        {
            get => componentIndex; set
            {
                componentIndex = value;
            }
        }

        /// <summary>
        /// Page image width plus 2, which makes room for the one-pixel border SplitMethod draws on
        /// each side.
        /// </summary>
        internal int CloseNetwork => lastMessage + 2;

        /// <summary>
        /// Page image height plus 2, for the same border as CloseNetwork.
        /// </summary>
        internal int TogglePartition => reasonCount + 2;

        internal override PdfStandardRectangle ChangePage => visualPage.Page.VisibleBox;

        internal override int ClearQueue => visualPage.Page.Rotation;

        /// <summary>
        /// Full repaint. While showScaledTiles is set, the old tiles in windowMap are first drawn
        /// stretched to the current zoom. New tiles are then drawn over them where ChangePage is
        /// false. When zooming out, new ChangePage tiles are added only where the stretched old
        /// image does not reach. Otherwise each current tile is drawn, or a white block stands in
        /// for one that has no bitmap yet. Search highlights and annotations are always drawn last.
        /// </summary>
        internal override void UncheckToolbox(System.Drawing.Graphics graphics)
        {
            if (showScaledTiles)
            {
                // The background is cleared only in scaled mode, because the stretched old tiles
                // may not cover the whole page.
                graphics.FillRectangle(Brushes.White, idEnabled, currentVersion, lastMessage, reasonCount);
            }

            SplitMethod(graphics);

            int mapIndex = DeleteConfig();

            if (showScaledTiles)
            {
                BoundingBox boundingBox = new BoundingBox(999999, 999999, -999999, -999999);
                float scale = 0f;

                foreach (KeyValuePair<long, AssemblyToken> entry in windowMap)
                {
                    if (entry.Value.BatchBuildReference != null)
                    {
                        AssemblyToken block = entry.Value;
                        // The ratio of the current zoom to the tile's SelectMemory. For example,
                        // zoom 200 over SelectMemory 100 gives 2: a tile at EnableEditor 512 and
                        // 512 wide is drawn at ReplaceDomain + 1024 and 1024 wide. The +0.5 then
                        // rounds to whole pixels.
                        scale = (float)reasonSet / (float)block.SelectMemory;
                        int x = (int)(ReplaceDomain + scale * block.EnableEditor + 0.5);
                        int y = (int)(InsertStream + scale * block.UncheckConfig + 0.5);
                        int width = (int)(scale * block.JoinActivator + 0.5);
                        int height = (int)(scale * block.AttachActivator + 0.5);
                        graphics.DrawImage(block.BatchBuildReference.FreeSelection, x, y, width, height);
                        // Collects the area the stretched old image covers, for the zoom-out test
                        // below.
                        boundingBox.Expand(x, y, x + width, y + height);
                    }
                }

                foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
                {
                    AssemblyToken tile = entry.Value;

                    if (entry.Value.BatchBuildReference != null)
                    {
                        if (!entry.Value.ChangePage)
                            graphics.DrawImageUnscaled(entry.Value.BatchBuildReference.FreeSelection, ReplaceDomain + tile.EnableEditor, InsertStream + tile.UncheckConfig);
                    }
                }

                // Uses the scale of the last old tile drawn. If windowMap held no bitmap, scale
                // stays 0 and this branch runs.
                if (scale < 1)
                {
                    foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
                    {
                        AssemblyToken tile = entry.Value;

                        if (entry.Value.BatchBuildReference != null)
                        {
                            if (entry.Value.ChangePage)
                            {
                                // At a scale below 1 the stretched old image is smaller than the
                                // new layout. ChangePage tiles fill only the uncovered area, so
                                // they do not paint over the preview.
                                if (!boundingBox.IntersectsWith(ReplaceDomain + tile.EnableEditor, InsertStream + tile.UncheckConfig, ReplaceDomain + tile.EnableEditor + tile.JoinActivator, InsertStream + tile.UncheckConfig + tile.AttachActivator))
                                {
                                    graphics.DrawImageUnscaled(entry.Value.BatchBuildReference.FreeSelection, ReplaceDomain + tile.EnableEditor, InsertStream + tile.UncheckConfig);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
                {
                    AssemblyToken tile = entry.Value;
                    if (entry.Value.BatchBuildReference != null)
                    {
                        graphics.DrawImageUnscaled(entry.Value.BatchBuildReference.FreeSelection, ReplaceDomain + tile.EnableEditor, InsertStream + tile.UncheckConfig);
                    }
                    else
                    {
                        graphics.FillRectangle(Brushes.White, ReplaceDomain + tile.EnableEditor, InsertStream + tile.UncheckConfig, tile.JoinActivator, tile.AttachActivator);
                    }
                }
            }

            DrawOverlays(graphics, new Rectangle(0, 0, sessionSet.ConnectRegistry.Width, sessionSet.ConnectRegistry.Height));

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                annotationLoaders[i].UncheckToolbox(graphics);
            }
        }

        /// <summary>
        /// Another full repaint. It draws every current tile stretched by zoom over SelectMemory on
        /// a white background, then forwards RebuildConnection to each annotation loader.
        /// </summary>
        internal void RebuildConnection(System.Drawing.Graphics graphics)
        {
            graphics.FillRectangle(Brushes.White, idEnabled, currentVersion, lastMessage, reasonCount);

            SplitMethod(graphics);

            int mapIndex = DeleteConfig();

            float scale = 0f;

            foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
            {
                if (entry.Value.BatchBuildReference != null)
                {
                    AssemblyToken rendered = entry.Value;
                    scale = (float)reasonSet / (float)rendered.SelectMemory;
                    int x = (int)(ReplaceDomain + scale * rendered.EnableEditor + 0.5);
                    int y = (int)(InsertStream + scale * rendered.UncheckConfig + 0.5);
                    int width = (int)(scale * rendered.JoinActivator + 0.5);
                    int height = (int)(scale * rendered.AttachActivator + 0.5);
                    graphics.DrawImage(entry.Value.BatchBuildReference.FreeSelection, x, y, width, height);
                }
            }

            DrawOverlays(graphics, new Rectangle(0, 0, sessionSet.ConnectRegistry.Width, sessionSet.ConnectRegistry.Height));

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                annotationLoaders[i].RebuildConnection(graphics);
            }
        }

        /// <summary>
        /// Callback for finished tiles. Unless the scaled preview is showing, each tile is painted
        /// straight onto the view through CreateGraphics, with overlays and annotations redrawn
        /// inside its bounds. When the batch is marked completed, the tiles are passed to
        /// ShowTeltanex.
        /// </summary>
        internal override void BatchBuildReference(IEnumerable<AssemblyToken> tiles, bool completed, int mapIndex, object state)
        {
            if (sessionSet != null)
            {
                if (!sessionSet.IsDisposed)
                {
                    Size size = sessionSet.ConnectRegistry;
                    // While the scaled preview is showing, arriving tiles are not painted here.
                    // The next full repaint handles them.
                    if (!showScaledTiles && ReduceForm(size.Width, size.Height))
                    {
                        using (System.Drawing.Graphics canvas = sessionSet.CreateGraphics())
                        {
                            Rectangle viewBounds;

                            foreach (AssemblyToken item in tiles)
                            {
                                // Tiles removed from the map since they were queued are not
                                // painted, and neither are tiles whose SortClient differs from
                                // NavigateTeltanex.
                                if (queryMap[mapIndex].ContainsKey(item.ListTextFile))
                                {
                                    if (item.SortClient == NavigateTeltanex)
                                    {
                                        viewBounds = new Rectangle(ReplaceDomain + item.EnableEditor, InsertStream + item.UncheckConfig, item.JoinActivator, item.AttachActivator);
                                        // Clipping to the tile keeps overlays and annotations from
                                        // drawing outside it. Restore puts the clip back before
                                        // the next tile.
                                        GraphicsState graphicsState = canvas.Save();
                                        canvas.SetClip(viewBounds);
                                        canvas.DrawImageUnscaled(item.BatchBuildReference.FreeSelection, viewBounds.Left, viewBounds.Top);
                                        if (sessionSet.ViewPane.PublishToolbar == this)
                                        {
                                            sessionSet.ViewPane.UnregisterSymbol(canvas);
                                        }
                                        DrawOverlays(canvas, viewBounds);

                                        for (int i = 0; i < annotationLoaders.Count; i++)
                                        {
                                            annotationLoaders[i].UpdateOptions(canvas, viewBounds, false);
                                        }
                                        canvas.Restore(graphicsState);
                                    }
                                }
                            }
                        }
                    }

                    if (completed)
                        ShowTeltanex(tiles, true, mapIndex);
                }
            }
        }

        /// <summary>
        /// Repaints the part of the page under clipBounds. Tiles that touch clipBounds are redrawn,
        /// and their bounds are merged into one rectangle. Overlays and annotations are then drawn
        /// over that rectangle joined with clipBounds. Only selectedLoader gets highlight, and only
        /// when highlight is true.
        /// </summary>
        internal void UpdateOptions(System.Drawing.Graphics graphics, Rectangle clipBounds, bool highlight, BookmarkCollection selectedLoader)
        {
            Rectangle invalidateBounds = Rectangle.Empty;

            int mapIndex = DeleteConfig();

            foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
            {
                Rectangle bounds = new Rectangle(ReplaceDomain + entry.Value.EnableEditor, InsertStream + entry.Value.UncheckConfig, entry.Value.JoinActivator, entry.Value.AttachActivator);

                if (clipBounds.IntersectsWith(bounds))
                {
                    if (entry.Value.BatchBuildReference != null)
                    {
                        graphics.DrawImageUnscaled(entry.Value.BatchBuildReference.FreeSelection, ReplaceDomain + entry.Value.EnableEditor, InsertStream + entry.Value.UncheckConfig);

                        // The first rectangle is taken directly, because a union with
                        // Rectangle.Empty would stretch the result to the origin.
                        if (invalidateBounds.IsEmpty)
                        {
                            invalidateBounds = bounds;
                        }
                        else
                        {
                            invalidateBounds = Rectangle.Union(bounds, invalidateBounds);
                        }
                    }
                }
            }

            invalidateBounds = Rectangle.Union(invalidateBounds, clipBounds);

            SplitMethod(graphics);

            DrawOverlays(graphics, invalidateBounds);

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                annotationLoaders[i].UpdateOptions(graphics, invalidateBounds, highlight && annotationLoaders[i] == selectedLoader);
            }
        }

        /// <summary>
        /// Draws a one-pixel black frame just outside the page image. DrawRectangle covers width +
        /// 1 pixels, so the frame runs from idEnabled - 1 to idEnabled + lastMessage.
        /// </summary>
        internal void SplitMethod(System.Drawing.Graphics graphics)
        {
            graphics.DrawRectangle(Pens.Black, idEnabled - 1, currentVersion - 1, lastMessage + 1, reasonCount + 1);
        }

        internal void UncheckStub(System.Drawing.Graphics graphics)
        {

        }

        private void DrawOverlays(System.Drawing.Graphics graphics, Rectangle clipBounds)
        {
            DrawSearchResults(graphics, clipBounds);
        }

        /// <summary>
        /// Sets the zoom and the page image size, then passes both on to every annotation loader.
        /// </summary>
        internal override void ExitAction(int zoom, double scale)
        {
            rootUserData++;

            // Must run before reasonSet is overwritten. Because && binds tighter than ||, this
            // turns the flag on only for a page already rendered at a different zoom, and never
            // turns it off.
            showScaledTiles = showScaledTiles || reasonSet != zoom && isRendered;
            reasonSet = zoom;

            PdfPage page = visualPage.Page;
            // The image box holds left, top, right, bottom. For example, {0, 0, 1224, 1584} gives
            // an image 1224 by 1584 pixels with its origin at (0, 0).
            int[] imageBox = PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * scale, page.UserUnit * scale);
            lastMessage = imageBox[2] - imageBox[0];
            reasonCount = imageBox[3] - imageBox[1];
            versionAvailable = imageBox[0];
            addressSet = imageBox[1];

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                annotationLoaders[i].ExitAction(zoom, scale);
            }
        }

        /// <summary>
        /// Rebuilds the tile set for one map. It creates the tiles that pass ReduceForm against the
        /// view rectangle, releases old tiles that are no longer in that set, keeps old tiles that
        /// still are, and sends only new tiles to SplitSolution.
        /// </summary>
        internal override void EditAddin(int mapIndex, int level, int viewWidth, int viewHeight)
        {
            Dictionary<long, AssemblyToken> tiles = new Dictionary<long, AssemblyToken>();

            // Ceiling division. A height of 1300 gives (1300 + 511) / 512 = 3 rows, and the last
            // row is 1300 - 1024 = 276 pixels tall.
            int tilesY = (reasonCount + 512 - 1) / 512;
            int tilesX = (lastMessage + 512 - 1) / 512;

            for (int y = 0; y < tilesY; y++)
            {
                for (int x = 0; x < tilesX; x++)
                {
                    int tileLeft = x * 512;
                    int tileTop = y * 512;
                    int tileWidth = Math.Min(lastMessage - tileLeft, 512);
                    int tileHeight = Math.Min(reasonCount - tileTop, 512);

                    if (ReduceForm(tileLeft + idEnabled, tileTop + currentVersion, tileWidth, tileHeight, 0, 0, viewWidth, viewHeight))
                    {
                        AssemblyToken tile = new AssemblyToken(this, mapIndex, level, y, x, tileWidth, tileHeight);
                        tiles.Add(tile.ListTextFile, tile);
                    }
                }
            }

            // On the first rebuild after a zoom change, the current tiles move to windowMap as the
            // scaled preview and the map starts empty. Every visible tile is then requested again.
            if (showScaledTiles && windowMap.Count == 0)
            {
                foreach (KeyValuePair<long, AssemblyToken> entry in queryMap[mapIndex])
                {
                    windowMap[entry.Key] = entry.Value;
                }

                queryMap[mapIndex].Clear();
            }

            // The array is sized to fit either key set, because it is first filled with the old
            // keys and later with the new ones.
            long[] tilesKeys = new long[Math.Max(queryMap[mapIndex].Count, tiles.Count)];

            queryMap[mapIndex].Keys.CopyTo(tilesKeys, 0);

            // Works on a copied key array because the dictionary is changed inside the loop. Each
            // removed tile goes to BuildControl first.
            for (int t = queryMap[mapIndex].Count - 1; t >= 0; t--)
            {
                if (!tiles.ContainsKey(tilesKeys[t]))
                {
                    sessionSet.ViewControl.FreeSelection.BuildControl(queryMap[mapIndex][tilesKeys[t]]);
                    queryMap[mapIndex].Remove(tilesKeys[t]);
                }
            }

            tiles.Keys.CopyTo(tilesKeys, 0);

            // New tiles whose keys are already in the map are dropped, so tiles already rendered
            // are not requested again.
            for (int t = tiles.Count - 1; t >= 0; t--)
            {
                if (queryMap[mapIndex].ContainsKey(tilesKeys[t]))
                {
                    tiles.Remove(tilesKeys[t]);
                }
            }

            // A zoom percent scaled by ClosePane over 72. For example, Zoom 150 and ClosePane 96
            // give 1.5 × 96 / 72 = 2.0.
            double scale = sessionSet.Zoom / 100d * sessionSet.ClosePane / 72d;

            foreach (KeyValuePair<long, AssemblyToken> entry in sessionSet.ViewControl.SplitSolution(tiles, outputMap, 0, scale, scale))
            {
                queryMap[mapIndex][entry.Key] = entry.Value;
            }

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                for (int j = 0; j < annotationLoaders[i].UpdateVector; j++)
                {
                    annotationLoaders[i].EditAddin(j, level, viewWidth, viewHeight);
                }
            }
        }

        /// <summary>
        /// Runs the base step, then the same step for every annotation map. Releasing the scaled
        /// preview last discards it along with the rest.
        /// </summary>
        internal override void BatchBuildFile(int mapIndex)
        {
            base.BatchBuildFile(mapIndex);

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                for (int j = 0; j < annotationLoaders[i].UpdateVector; j++)
                {
                    annotationLoaders[i].BatchBuildFile(j);
                }
            }

            ReleaseScaledTiles();
        }

        /// <summary>
        /// Hands every preview tile to BuildControl and empties windowMap. Calling it again does
        /// nothing.
        /// </summary>
        private void ReleaseScaledTiles()
        {
            foreach (KeyValuePair<long, AssemblyToken> entry in windowMap)
            {
                sessionSet.ViewControl.FreeSelection.BuildControl(entry.Value);
            }
            windowMap.Clear();
        }

        /// <summary>
        /// Returns the share of the page image inside a view of viewSize. For example, with
        /// idEnabled -100, lastMessage 1000, a view 800 wide and full height, the result is 800 /
        /// 1000 = 0.8. A zero-sized page gives NaN or infinity because the division is done in
        /// double.
        /// </summary>
        internal double Uncheck(Size viewSize)
        {
            int x1 = Math.Max(idEnabled, 0);
            int y1 = Math.Max(currentVersion, 0);
            int x2 = Math.Min(idEnabled + lastMessage, viewSize.Width);
            int y2 = Math.Min(currentVersion + reasonCount, viewSize.Height);

            return (double)((x2 - x1) * (y2 - y1)) / (double)(lastMessage * reasonCount);
        }

        /// <summary>
        /// Converts a rectangle in page units to pixels relative to the page image origin, not to
        /// the view. Callers add idEnabled and currentVersion themselves, as DrawSearchResults
        /// does.
        /// </summary>
        internal Rectangle CloseDockingPane(PdfVisualRectangle rectangle)
        {
            Point point = GenerateView(rectangle.Left, rectangle.Top);
            int width = (int)((double)lastMessage * rectangle.Width / visualPage.Page.Width + 0.5);
            int height = (int)((double)reasonCount * rectangle.Height / visualPage.Page.Height + 0.5);

            return new Rectangle(point.X, point.Y, width, height);
        }

        internal Point GenerateView(double x, double y)
        {
            // Scales by image pixels per page unit and rounds. For example, lastMessage 1224 on a
            // page 612 wide maps x = 100 to 200.
            int locationX = (int)((double)lastMessage * x / visualPage.Page.Width + 0.5);
            int locationY = (int)((double)reasonCount * y / visualPage.Page.Height + 0.5);

            return new Point(locationX, locationY);
        }

        internal PointF ProcessCondition(double x, double y)
        {
            // Uses the same scale and half-pixel offset as GenerateView, but keeps the fraction.
            float locationX = (float)((double)lastMessage * x / visualPage.Page.Width + 0.5);
            float locationY = (float)((double)reasonCount * y / visualPage.Page.Height + 0.5);
            return new PointF(locationX, locationY);
        }

        /// <summary>
        /// The reverse of GenerateView for view coordinates: the page offset is subtracted first.
        /// With idEnabled 10, lastMessage 1224 and page width 612, x = 622 maps to 306.
        /// </summary>
        internal PdfPoint FindDatabase(float x, float y)
        {
            double pageX = visualPage.Page.Width * (double)(x - idEnabled) / (double)lastMessage;
            double pageY = visualPage.Page.Height * (double)(y - currentVersion) / (double)reasonCount;

            return new PdfPoint(pageX, pageY);
        }

        internal PdfVisualRectangle ViewDirectory(Rectangle rectangle)
        {
            // Converts both corners, so width and height come out in page units.
            PdfPoint topLeftP = FindDatabase(rectangle.Left, rectangle.Top);
            PdfPoint bottomRightP = FindDatabase(rectangle.Left + rectangle.Width, rectangle.Top + rectangle.Height);

            return new PdfVisualRectangle(topLeftP.X, topLeftP.Y, bottomRightP.X - topLeftP.X, bottomRightP.Y - topLeftP.Y);
        }

        /// <summary>
        /// When outputMap.ListMethod is above zero, any tile that ClearAction does not take is
        /// disposed. When ListMethod is zero, the batch is completed and a full render was
        /// requested by HideQueue, the preview is released, the flags are reset and the view is
        /// told the page's index.
        /// </summary>
        protected override void ShowTeltanex(IEnumerable<AssemblyToken> blocks, bool completed, int mapIndex)
        {
            if (outputMap.ListMethod > 0)
            {
                foreach (AssemblyToken task in blocks)
                {
                    if (!outputMap.ClearAction(task))
                    {
                        task.Dispose();
                    }
                }
            }

            if (outputMap.ListMethod == 0 && completed && sessionSet != null && renderPending)
            {
                ReleaseScaledTiles();

                isRendered = true;
                renderPending = false;
                showScaledTiles = false;

                sessionSet.ReduceStream(sessionSet.AddStore.IndexOf(this));
            }
        }

        /// <summary>
        /// Marks the page for a full render. ShowTeltanex reports completion only while
        /// renderPending is set.
        /// </summary>
        internal void HideQueue()
        {
            isRendered = false;
            renderPending = true;

            if (sessionSet != null)
            {
                sessionSet.BatchBuildDockingPane(sessionSet.AddStore.IndexOf(this));
            }
        }

        /// <summary>
        /// Cancels a requested full render. It does nothing unless one is pending, and it tells the
        /// view through OpenDevice.
        /// </summary>
        internal void ResolveXmlFile()
        {
            if (sessionSet != null)
            {
                if (renderPending)
                {
                    ReleaseScaledTiles();

                    isRendered = false;
                    showScaledTiles = false;
                    renderPending = false;

                    sessionSet.OpenDevice(sessionSet.AddStore.IndexOf(this));
                }
            }
        }

        /// <summary>
        /// Searches from the last loader to the first, so the annotation painted on top wins.
        /// Returns null when none is hit.
        /// </summary>
        internal BookmarkCollection EditTextFile(int x, int y)
        {
            for (int i = annotationLoaders.Count - 1; i >= 0; i--)
            {
                if (annotationLoaders[i].RebuildTemplate(x, y))
                    return annotationLoaders[i];
            }

            return null;
        }

        /// <summary>
        /// Returns the loaders, in paint order, whose CleanSymbol accepts the rectangle.
        /// </summary>
        internal List<BookmarkCollection> SelectEditor(Rectangle rectangle)
        {
            List<BookmarkCollection> loaders = new List<BookmarkCollection>();

            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                if (annotationLoaders[i].CleanSymbol(rectangle))
                {
                    loaders.Add(annotationLoaders[i]);
                }
            }

            return loaders;
        }

        /// <summary>
        /// Returns the bounding rectangle of the loaders. With no loaders the sentinels stay,
        /// giving x and y of 999999 and a width and height of -1999998.
        /// </summary>
        internal Rectangle ListCommand(IEnumerable<BookmarkCollection> loaders)
        {
            int minX = 999999;
            int maxX = -999999;
            int minY = 999999;
            int maxY = -999999;

            foreach (BookmarkCollection loader in loaders)
            {
                if (loader.ReplaceDomain < minX) minX = loader.ReplaceDomain;
                if (loader.InsertStream < minY) minY = loader.InsertStream;
                if (loader.ReplaceDomain + loader.ChangeCommand > maxX) maxX = loader.ReplaceDomain + loader.ChangeCommand;
                if (loader.InsertStream + loader.ReduceTreeNode > maxY) maxY = loader.InsertStream + loader.ReduceTreeNode;
            }

            return new Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        internal void FreeStream(BookmarkCollection loader)
        {
            // The loader's OpenEmulator link is cleared before it is removed from the list.
            loader.OpenEmulator = null;
            bool removed = annotationLoaders.Remove(loader);
        }

        internal void EnableEmulator()
        {
            for (int i = 0; i < annotationLoaders.Count; i++)
            {
                annotationLoaders[i].OpenEmulator = null;
            }
            annotationLoaders.Clear();
        }

        /// <summary>
        /// Fills every highlight that falls inside clipBounds with one brush in a single FillPath
        /// call. Winding fill mode makes overlapping result rectangles fill solid instead of
        /// cancelling into holes.
        /// </summary>
        private void DrawSearchResults(System.Drawing.Graphics graphics, Rectangle clipBounds)
        {
            using (SolidBrush selectionBrush = new SolidBrush(sessionSet.TextSearchResultColor))
            {
                using (GraphicsPath selectionPath = new GraphicsPath())
                {
                    selectionPath.FillMode = FillMode.Winding;

                    for (int i = 0; i < searchResults.Count; i++)
                    {
                        Rectangle bounds = CloseDockingPane(searchResults[i].TypographicVisualBounds);
                        // CloseDockingPane gives coordinates relative to the page image, so the
                        // page offset is added to reach view pixels.
                        bounds.X += idEnabled;
                        bounds.Y += currentVersion;
                        bounds.Intersect(clipBounds);

                        if (!bounds.IsEmpty)
                        {
                            selectionPath.AddRectangle(bounds);
                        }
                    }

                    graphics.FillPath(selectionBrush, selectionPath);
                }
            }
        }

        /// <summary>
        /// Replaces all highlights with this one result. It always returns false.
        /// </summary>
        internal bool DisablePartition(PdfVisualTextSearchResult searchResult)
        {
            searchResults.Clear();
            searchResults.Add(searchResult);
            return false;
        }

        internal void FormatContext(List<PdfVisualTextSearchResult> results)
        {
            searchResults.Clear();
            searchResults.AddRange(results);
        }

        internal void ExitRegistry()
        {
            searchResults.Clear();
        }

        /// <summary>
        /// Runs only once, guarded by previousFont. It disposes every tile in every map and every
        /// annotation loader, then sets annotationLoaders to null. After that, members that loop
        /// over the loaders cannot be used.
        /// </summary>
        protected override void RegisterTreeNode(bool disposing)
        {
            if (!this.previousFont)
            {
                foreach (Dictionary<long, AssemblyToken> map in queryMap)
                {
                    foreach (KeyValuePair<long, AssemblyToken> entry in map)
                    {
                        entry.Value.Dispose();
                    }
                    map.Clear();
                }

                for (int i = 0; i < annotationLoaders.Count; i++)
                {
                    annotationLoaders[i].OpenEmulator = null;
                    annotationLoaders[i].Dispose();
                }
                annotationLoaders.Clear();
                annotationLoaders = null;

                this.previousFont = true;
            }
        }

        /// <summary>
        /// Orders page renderers by their position in the document view.
        /// </summary>
        internal class DeviceProvider : IComparer<ConditionHelper>
        {
            /// <summary>
            /// Sorts in ascending order of each renderer's index in its view's AddStore. Indexes
            /// are small non-negative numbers, so the subtraction cannot overflow, and a renderer
            /// not in the list (-1) sorts first.
            /// </summary>
            public int Compare(ConditionHelper x, ConditionHelper y)
            {
                int leftIndex = x.ReplaceLine.AddStore.IndexOf(x);
                int rightIndex = y.ReplaceLine.AddStore.IndexOf(y);
                return leftIndex - rightIndex;
            }
        }
    }
}
