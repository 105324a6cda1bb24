/*
 * Manages one PDF page in the viewer: its pixel size and origin, per-layer sets of 512-pixel
 * bitmap tiles, a side set of older tiles drawn stretched after a level change until the next
 * render completes, the page's annotation wrappers and the text search highlights. SelectBuilder
 * sets the size, OrderTemplate finds visible tiles and requests missing ones from the tile
 * manager, ResolveStub paints tiles as they arrive, and QuoteStore or FindOutline paint the whole
 * page. HideMemory, ExtractSymbol and DisconnectPlugin drive start, complete and cancel through
 * three flags and raise the viewer's page events.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ProcessService : ProjectSet
    {

        internal PdfVisualPage SortStub { get { return this.nodeSet; } }

        #region Fields

        /// <summary>
        /// Set by SelectBuilder when the int level changes after a finished render; while set, the
        /// older tiles in fontHandle are drawn stretched under the current ones. Cleared on
        /// completion or cancel.
        /// </summary>
        private bool nameHandle = false;
        /// <summary>
        /// True once a render has completed (set in ExtractSymbol, cleared by HideMemory and
        /// DisconnectPlugin); SelectBuilder raises nameHandle only while this is true.
        /// </summary>
        private bool fontHeader = false;
        /// <summary>
        /// Older tiles keyed by tile id, filled from the current layer in OrderTemplate while
        /// nameHandle is set, and released through the tile manager by JoinGroup.
        /// </summary>
        protected Dictionary<long, DriveList> fontHandle;
        /// <summary>
        /// True between HideMemory and either completion in ExtractSymbol or DisconnectPlugin, so
        /// completed and cancelled events are raised only after a matching start.
        /// </summary>
        private bool currentVariable;
        /// <summary>
        /// Text search results highlighted by CleanMenuItem; replaced by CopyOptions and
        /// RebuildNetwork, emptied by SplitTextFile.
        /// </summary>
        private readonly List<MivaFen.View.Content.PdfVisualTextSearchResult> generatorHeader;
        /// <summary>
        /// Annotation wrappers in the page's annotation order; painted first to last and hit-tested
        /// last to first. Set to null by ToggleDeployment.
        /// </summary>
        private List<ContextScope> pathLength;
        private readonly PdfVisualPage nodeSet;
        private int cancelEnabled;
        internal int DisconnectBuilder { get { return this.cancelEnabled; } set { this.cancelEnabled = value; } }
        private int rootTimer;
        internal int GenerateStub { get { return this.rootTimer; } set { this.rootTimer = value; } }
        private int firstWindow;
        internal int BuildSymbol { get { return this.firstWindow; } set { this.firstWindow = value; } }

        private int lineList;
        internal int CloneAssistant { get { return this.lineList; } set { this.lineList = value; } }

        #endregion

        /// <summary>
        /// Each visual annotation of the page is wrapped by ContextScope.ReduceAction with this
        /// page as owner, and its SplitStore is set to the viewer.
        /// </summary>
        internal ProcessService(PdfVisualPage nodePage, OutlineEditor viewport)
        {
            this.nodeSet = nodePage;
            this.urlInitialized = viewport;
            this.currentVariable = false;
            this.generator = true;
            this.nameHandle = false;
            this.fontHeader = false;
            this.fontHandle = new Dictionary<long, DriveList>();
            this.generatorHeader = new List<MivaFen.View.Content.PdfVisualTextSearchResult>();

            this.pathLength = new List<ContextScope>();

            for (int i = 0; i < nodePage.VisualAnnotations.Count; i++)
            {
                ContextScope annotation = ContextScope.ReduceAction(nodePage.VisualAnnotations[i], this);
                annotation.SplitStore = viewport;
                this.pathLength.Add(annotation);
            }
        }

        internal List<ContextScope> UnregisterConfig { get { return this.pathLength; } }

        /// <summary>
        /// Width plus 2 because SearchBitmap draws a one-pixel border outside each edge: a
        /// rectangle from x-1 with width+1 covers pixels x-1 through x+width. SortPath derives the
        /// height the same way.
        /// </summary>
        internal int ToggleConnection { get { return nameCollection + 2; } }
        internal int SortPath { get { return pathPosition + 2; } }

        internal override MivaFen.Graphics.PdfStandardRectangle UnregisterConnection { get { return this.nodeSet.Page.VisibleBox; } }

        internal override int ViewMethod { get { return this.nodeSet.Page.Rotation; } }

        #region Display / Drawing Code

        // paints content and annotations
        internal override void QuoteStore(System.Drawing.Graphics graphics)
        {
            // With older tiles in use the page is first filled white, so areas no tile covers come
            // out white.
            if (this.nameHandle)
            {
                graphics.FillRectangle(System.Drawing.Brushes.White, firstAddress, urlPosition, nameCollection, pathPosition);
            }

            this.SearchBitmap(graphics);

            // SelectView, from the base class, picks which entry of colorDisposed is drawn.
            int layer = this.SelectView();
            
            // first draw low res content
            if (this.nameHandle)
            {
                // Starts inverted so the first Expand sets it; it ends up enclosing every
                // stretched older tile drawn below.
                MivaFen.Rendering.Core.BoundingBox box = new MivaFen.Rendering.Core.BoundingBox(999999, 999999, -999999, -999999);

                float scale = 0;

                foreach (KeyValuePair<long, DriveList> kvp in this.fontHandle) // draw low res
                {
                    if (kvp.Value.ResolveStub != null)
                    {
                        DriveList tile = kvp.Value;

                        // Older tiles carry the level they were rendered at in SearchXmlFile, so
                        // offsets and sizes are scaled by current level over that one; e.g.
                        // current 200 and tile 100 give scale 2, so a tile at offset 512 lands
                        // 1024 pixels from the page origin. Adding 0.5 before the int cast rounds
                        // non-negative values to the nearest pixel.
                        scale = (float)parentCaption / (float)tile.SearchXmlFile;

                        int x = (int)(this.TestTreeNode + (scale * tile.DeleteDrive) + 0.5);
                        int y = (int)(this.BuildMenuItem + (scale * tile.CleanBuilder) + 0.5);
                        int width = (int)((scale * tile.PrintPage) + 0.5);
                        int height = (int)((scale * tile.ResolveProject) + 0.5);

                        graphics.DrawImage(kvp.Value.ResolveStub.OrderStub, x, y, width, height);

                        box.Expand(x, y, x + width, y + height);
                    }
                }

                // Current tiles not flagged by UnregisterConnection are drawn at native size on
                // top of the stretched ones.
                foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[layer]) // draw high res
                {
                    DriveList tile = kvp.Value;

                    if (kvp.Value.ResolveStub != null)
                    {
                        if (!kvp.Value.UnregisterConnection)
                        {
                            graphics.DrawImageUnscaled(kvp.Value.ResolveStub.OrderStub, (int)this.TestTreeNode + (int)tile.DeleteDrive, (int)this.BuildMenuItem + (int)tile.CleanBuilder);
                        }
                    }
                }

                // scale holds the value from the last older tile drawn, or 0 if none was. Below 1,
                // flagged current tiles are drawn only where they do not meet the box of stretched
                // tiles, so that box keeps the older content.
                if (scale < 1)
                {
                    foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[layer]) // draw high res
                    {
                        DriveList tile = kvp.Value;

                        if (kvp.Value.ResolveStub != null)
                        {
                            if (kvp.Value.UnregisterConnection)
                            {
                                if (!box.IntersectsWith(this.TestTreeNode + tile.DeleteDrive, this.BuildMenuItem + tile.CleanBuilder, this.TestTreeNode + tile.DeleteDrive + tile.PrintPage, this.BuildMenuItem + tile.CleanBuilder + tile.ResolveProject))
                                {
                                    graphics.DrawImageUnscaled(kvp.Value.ResolveStub.OrderStub, (int)this.TestTreeNode + (int)tile.DeleteDrive, (int)this.BuildMenuItem + (int)tile.CleanBuilder);
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                // Without older tiles, each current tile is drawn at native size and tiles still
                // lacking a bitmap are filled white.
                foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[layer]) // draw high res
                {
                    DriveList tile = kvp.Value;


                    if (kvp.Value.ResolveStub != null)
                    {
                        graphics.DrawImageUnscaled(kvp.Value.ResolveStub.OrderStub, (int)this.TestTreeNode + (int)tile.DeleteDrive, (int)this.BuildMenuItem + (int)tile.CleanBuilder);
                    }
                    else
                    {
                        graphics.FillRectangle(System.Drawing.Brushes.White, this.TestTreeNode + (int)tile.DeleteDrive, this.BuildMenuItem + (int)tile.CleanBuilder, (int)tile.PrintPage, (int)tile.ResolveProject);
                    }
                }
            }

            // Search highlights go over the tiles and annotations over the highlights; the clip
            // rectangle spans the viewer's whole client area.
            this.ReduceEditor(graphics, new System.Drawing.Rectangle(0, 0, this.urlInitialized.AvailableClientSize.Width, this.urlInitialized.AvailableClientSize.Height));
       
            if (this.urlInitialized.ShowAnnotations)
            {
                for (int i = 0; i < this.pathLength.Count; i++)
                {
                    this.pathLength[i].QuoteStore(graphics);
                }
            }
        }

        /// <summary>
        /// Full repaint that draws every current tile stretched by the level ratio, unlike
        /// QuoteStore's native-size drawing; annotations use their own FindOutline.
        /// </summary>
        internal void FindOutline(System.Drawing.Graphics graphics)
        {
            graphics.FillRectangle(System.Drawing.Brushes.White, firstAddress, urlPosition, nameCollection, pathPosition);
            this.SearchBitmap(graphics);

            int layer = this.SelectView();

            float scale = 0;

            foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[layer]) // draw high res
            {
                if (kvp.Value.ResolveStub != null)
                {
                    DriveList tile = kvp.Value;

                    scale = (float)parentCaption / (float)tile.SearchXmlFile;

                    int x = (int)(this.TestTreeNode + (scale * tile.DeleteDrive) + 0.5);
                    int y = (int)(this.BuildMenuItem + (scale * tile.CleanBuilder) + 0.5);
                    int width = (int)((scale * tile.PrintPage) + 0.5);
                    int height = (int)((scale * tile.ResolveProject) + 0.5);

                    graphics.DrawImage(kvp.Value.ResolveStub.OrderStub, x, y, width, height);
                }
            }

            this.ReduceEditor(graphics, new System.Drawing.Rectangle(0, 0, this.urlInitialized.AvailableClientSize.Width, this.urlInitialized.AvailableClientSize.Height));

            if (this.urlInitialized.ShowAnnotations)
            {
                for (int i = 0; i < this.pathLength.Count; i++)
                {
                    this.pathLength[i].FindOutline(graphics);
                }
            }
        }

        #endregion

        #region Support Methods

        /// <summary>
        /// Paints newly delivered tiles straight onto the viewer control. The parentCaption
        /// parameter is the layer index and hides the field of the same name. A tile is drawn only
        /// if its id is still in that layer and its SaveMenu equals UpdateXmlFile; the ann argument
        /// is not read.
        /// </summary>
        internal override void ResolveStub(IEnumerable<DriveList> objMouseMove, bool forceUpdate, int parentCaption, object ann)
        {
            if (this.urlInitialized != null)
            {
                if (!this.urlInitialized.IsControlDisposed)
                {
                    var viewport = this.urlInitialized.AvailableClientSize;

                    // HideIcon from the base class decides from the client size whether anything
                    // is painted; the forceUpdate step below runs either way.
                    if (this.HideIcon(viewport.Width, viewport.Height))
                    {

                        using (var graphics = this.urlInitialized.CreateControlGraphics())
                        {

                            // The cast throws if the active handler is neither null nor an
                            // OutlineProvider.
                            OutlineProvider mtp = (OutlineProvider)this.urlInitialized.ActiveInteractionHandler;

                            System.Drawing.Rectangle updatedArea;

                            foreach (DriveList tile in objMouseMove)
                            {
                                if (this.colorDisposed[parentCaption].ContainsKey(tile.CheckTeltanex) && (tile.SaveMenu == this.UpdateXmlFile))
                                {
                                    updatedArea = new System.Drawing.Rectangle((int)this.TestTreeNode + (int)tile.DeleteDrive, (int)this.BuildMenuItem + (int)tile.CleanBuilder, (int)tile.PrintPage, (int)tile.ResolveProject);

                                    // Graphics state is saved before clipping to the tile and
                                    // restored after, so one tile's clip does not carry over to
                                    // the next.
                                    var state = graphics.Save();

                                    graphics.SetClip(updatedArea);

                                    graphics.DrawImageUnscaled(tile.ResolveStub.OrderStub, updatedArea.Left, updatedArea.Top);

                                    // The handler draws its overlay only when its ExtractProcess
                                    // is this page.
                                    if (mtp != null)
                                    {
                                        if (mtp.ExtractProcess == this)
                                        {
                                            mtp.SaveBuilder(graphics);
                                        }
                                    }

                                    this.ReduceEditor(graphics, updatedArea);

                                    // Annotations are redrawn in the tile's area with a false
                                    // flag.
                                    for (int i = 0; i < this.pathLength.Count; i++)
                                    {
                                        this.pathLength[i].ExtractProcess(graphics, updatedArea, false);
                                    }

                                    graphics.Restore(state);
                                }
                            }
                        }
                    }

                    // With forceUpdate the tiles go to ExtractSymbol, which disposes those
                    // NavigateSelection rejects and may finish the render.
                    if (forceUpdate)
                    {
                        this.ExtractSymbol(objMouseMove, true, parentCaption);
                    }
                }
            }
        }

        /// <summary>
        /// Redraws the current layer's tiles that meet objMouseMove, then highlights and
        /// annotations over the union of those tiles and objMouseMove. Only the annotation equal to
        /// handlerEnabled gets a true flag, and only when the bool parameter is true.
        /// </summary>
        internal void ExtractProcess(System.Drawing.Graphics graphics, System.Drawing.Rectangle objMouseMove, bool parentCaption, ContextScope handlerEnabled)
        {
            System.Drawing.Rectangle updatedArea = System.Drawing.Rectangle.Empty;

            var layer = this.SelectView();

            foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[layer]) // draw high res
            {
                var tile = new System.Drawing.Rectangle((int)this.TestTreeNode + (int)kvp.Value.DeleteDrive, (int)this.BuildMenuItem + (int)kvp.Value.CleanBuilder, (int)kvp.Value.PrintPage, (int)kvp.Value.ResolveProject);

                if (objMouseMove.IntersectsWith(tile))
                {
                    if (kvp.Value.ResolveStub != null)
                    {
                        graphics.DrawImageUnscaled(kvp.Value.ResolveStub.OrderStub, (int)this.TestTreeNode + (int)kvp.Value.DeleteDrive, (int)this.BuildMenuItem + (int)kvp.Value.CleanBuilder);

                        // Rectangle.Union with an empty rectangle would stretch to the origin, so
                        // the first tile is taken as is.
                        if (updatedArea.IsEmpty)
                        {
                            updatedArea = tile;
                        }
                        else
                        {
                            updatedArea = System.Drawing.Rectangle.Union(tile, updatedArea);
                        }
                    }
                }
            }

            // objMouseMove is always included, so highlights and annotations are redrawn there
            // even if no tile was drawn.
            updatedArea = System.Drawing.Rectangle.Union(updatedArea, objMouseMove);

            this.SearchBitmap(graphics);

            this.ReduceEditor(graphics, updatedArea);

            for (int i = 0; i < this.pathLength.Count; i++)
            {
                this.pathLength[i].ExtractProcess(graphics, updatedArea, parentCaption && (this.pathLength[i] == handlerEnabled));
            }
        }

        #endregion

        internal void SearchBitmap(System.Drawing.Graphics graphics)
        {
            graphics.DrawRectangle(System.Drawing.Pens.Black, this.firstAddress - 1, this.urlPosition - 1, this.nameCollection + 1, this.pathPosition + 1);
        }

        #region Unused

        internal void ExtractActivity(System.Drawing.Graphics graphics)
        {

        }

        #endregion

        private void ReduceEditor(System.Drawing.Graphics versionAvailable, System.Drawing.Rectangle generator)
        {
            this.CleanMenuItem(versionAvailable, generator);
        }

        /// <summary>
        /// Sets the page's pixel size and origin for a new int level and scale and passes both on
        /// to every annotation; lastHandler is incremented on each call. nameHandle latches: this
        /// line never clears it, and it turns true only when the level differs from the stored one
        /// after a completed render.
        /// </summary>
        internal override void SelectBuilder(int versionAvailable, double generator)
        {
            this.lastHandler++;

            this.nameHandle = this.nameHandle || ((parentCaption != versionAvailable) && this.fontHeader);

            this.parentCaption = versionAvailable;

            PdfPage page = this.nodeSet.Page;

            // UserUnit times the scale is used on both axes; the array holds left, top, right,
            // bottom, so e.g. {0, 0, 1224, 1584} gives a 1224 by 1584 pixel page.
            int[] dimensions = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, (page.UserUnit * generator), (page.UserUnit * generator));

            nameCollection = dimensions[2] - dimensions[0];
            pathPosition = dimensions[3] - dimensions[1];

            // urlToken and childId keep the box's own left and top offsets.
            this.urlToken = dimensions[0];
            this.childId = dimensions[1];

            for (int i = 0; i < this.pathLength.Count; i++)
            {
                this.pathLength[i].SelectBuilder(versionAvailable, generator);
            }
        }

        /// <summary>
        /// Builds the visible tile grid for one layer, releases tiles no longer visible, requests
        /// only new ones from the tile manager and merges the result into the layer, then repeats
        /// for each annotation layer. The first int is the layer index; the last two go to HideIcon
        /// with each tile rectangle.
        /// </summary>
        internal override void OrderTemplate(int versionAvailable, int generator, int parentCaption, int handlerEnabled)
        {
            Dictionary<long, DriveList> set = new Dictionary<long, DriveList>();

            // Ceiling division: a 1300-pixel-high page gives (1300 + 511) / 512 = 3 rows, the last
            // only 1300 - 1024 = 276 pixels high through the Min below. A zero size gives no
            // tiles.
            int availableRows = (this.pathPosition + 512 - 1) / 512;
            int availableColumns = (this.nameCollection + 512 - 1) / 512;

            for (int row = 0; row < availableRows; row++)
            {
                for (int column = 0; column < availableColumns; column++)
                {
                    int x = column * 512;
                    int y = row * 512;
                    int width = System.Math.Min(this.nameCollection - x, 512);
                    int height = System.Math.Min(this.pathPosition - y, 512);

                    // Only tiles that HideIcon accepts for their control-space rectangle enter the
                    // new set.
                    if (HideIcon(x + this.firstAddress, y + this.urlPosition, width, height, 0, 0, parentCaption, handlerEnabled))
                    {
                        var cachedPageTile = new DriveList(this, versionAvailable, generator, row, column, width, height);

                        // Dictionary.Add throws if two tiles share a CheckTeltanex key.
                        set.Add(cachedPageTile.CheckTeltanex, cachedPageTile);
                    }
                }
            }

            // attempt to move remaining high res images to low res
            if (this.nameHandle)
            {
                // The move happens only when fontHandle is empty, so a second level change before
                // completion keeps the first older set and the current tiles are released normally
                // below.
                if (this.fontHandle.Count == 0)
                {
                    foreach (KeyValuePair<long, DriveList> kvp in this.colorDisposed[versionAvailable])
                    {
                        this.fontHandle[kvp.Key] = kvp.Value;
                    }

                    this.colorDisposed[versionAvailable].Clear();
                }
            }

            // Sized to the larger count so both CopyTo calls fit; keys are copied out first
            // because a dictionary cannot be changed while being enumerated.
            long[] relevantIds = new long[Math.Max(this.colorDisposed[versionAvailable].Count, set.Count)];

            this.colorDisposed[versionAvailable].Keys.CopyTo(relevantIds, 0);

            // Walks the snapshot backwards; each tile of the layer not in the new set goes to the
            // tile manager's HideBuilder and is removed.
            for (int i = this.colorDisposed[versionAvailable].Count - 1; i >= 0; i--)
            {
                if (!set.ContainsKey(relevantIds[i]))
                {
                    ((ProjectStream)this.urlInitialized.TileManager).OrderStub.HideBuilder(this.colorDisposed[versionAvailable][relevantIds[i]]);

                    var removed = this.colorDisposed[versionAvailable].Remove(relevantIds[i]);
                }
            }

            set.Keys.CopyTo(relevantIds, 0);

            // New tiles the layer already holds are dropped from the set so only missing ones are
            // requested.
            for (int i = set.Count - 1; i >= 0; i--)
            {
                if (this.colorDisposed[versionAvailable].ContainsKey(relevantIds[i]))
                {
                    var removed = set.Remove(relevantIds[i]);
                }
            }

            // Zoom percent times dots per inch over 72 points per inch; e.g. ScaledZoom 150 at 96
            // dpi gives 1.5 * 96 / 72 = 2.0.
            double tileScale = this.urlInitialized.ScaledZoom / 100.0 * this.urlInitialized.ActiveDpi / 72.0;

            // Whatever FormatBookmark returns is stored in the layer, overwriting any entry with
            // the same key.
            foreach (KeyValuePair<long, DriveList> kvp in ((ProjectStream)this.urlInitialized.TileManager).FormatBookmark(this, set, this.dataInitialized, 0, tileScale, tileScale))
            {
                this.colorDisposed[versionAvailable][kvp.Key] = kvp.Value;
            }

            // Each annotation is tiled for every one of its UpdateAspect layers, with the loop
            // index as layer.
            for (int layerIndex = 0; layerIndex < this.pathLength.Count; layerIndex++)
            {
                for (int i = 0; i < this.pathLength[layerIndex].UpdateAspect; i++)
                {
                    this.pathLength[layerIndex].OrderTemplate(i, generator, parentCaption, handlerEnabled);
                }
            }

        }

        /// <summary>
        /// After the base class and every annotation layer, the older tiles are released by
        /// JoinGroup.
        /// </summary>
        internal override void FindWindow(int versionAvailable)
        {
            base.FindWindow(versionAvailable);

            for (int layerIndex = 0; layerIndex < this.pathLength.Count; layerIndex++)
            {
                for (int i = 0; i < this.pathLength[layerIndex].UpdateAspect; i++)
                {
                    this.pathLength[layerIndex].FindWindow(i);
                }
            }

            this.JoinGroup();
        }

        #region Support Functions
        /// <summary>
        /// Hands every older tile to the tile manager's HideBuilder and empties fontHandle; called
        /// on completion, cancel and FindWindow.
        /// </summary>
        private void JoinGroup()
        {
            foreach (KeyValuePair<long, DriveList> item in this.fontHandle)
            {
                ((ProjectStream)this.urlInitialized.TileManager).OrderStub.HideBuilder(item.Value);
            }

            this.fontHandle.Clear();
        }
        #endregion

        /// <summary>
        /// Fraction of the page's pixel area inside a control of the given size. Example: page at x
        /// -100, 400 wide, fully inside vertically, control 800 wide: left 0, right 300, so 300 /
        /// 400 = 0.75. The area is divided as double, so a zero-size page gives NaN or infinity
        /// rather than an exception.
        /// </summary>
        internal double RebuildRegistry(System.Drawing.Size versionAvailable)
        {
            int left = System.Math.Max(firstAddress, 0);
            int top = System.Math.Max(urlPosition, 0);
            int right = System.Math.Min((int)(firstAddress + nameCollection), versionAvailable.Width);
            int bottom = System.Math.Min((int)(urlPosition + pathPosition), versionAvailable.Height);

            return (double)((right - left) * (bottom - top)) / (double)(nameCollection * pathPosition);
        }

        /// <summary>
        /// Maps a rectangle in page units to pixels relative to the page's top-left, not the
        /// control; CleanMenuItem adds firstAddress and urlPosition afterwards. Sizes scale by
        /// pixel size over page size and are rounded.
        /// </summary>
        internal System.Drawing.Rectangle BuildPlugin(MivaFen.Graphics.PdfVisualRectangle versionAvailable)
        {
            var topLeft = this.OpenPane(versionAvailable.Left, versionAvailable.Top);

            int wid = (int)((nameCollection * versionAvailable.Width / this.nodeSet.Page.Width) + 0.5);
            int hgt = (int)((pathPosition * versionAvailable.Height / this.nodeSet.Page.Height) + 0.5);

            return new System.Drawing.Rectangle(topLeft.X, topLeft.Y, wid, hgt);
        }

        /// <summary>
        /// Scales page coordinates by pixels per page unit on each axis with no flip of y; e.g.
        /// 1224 pixels over a 612-unit width maps x 100 to 200.
        /// </summary>
        internal System.Drawing.Point OpenPane(double versionAvailable, double generator)
        {
            int x = (int)(nameCollection * versionAvailable / this.nodeSet.Page.Width + 0.5);
            int y = (int)(pathPosition * generator / this.nodeSet.Page.Height + 0.5);

            return new System.Drawing.Point(x, y);
        }

        /// <summary>
        /// Same mapping as OpenPane, returned as floats with the same 0.5 added.
        /// </summary>
        internal System.Drawing.PointF DetachCondition(double versionAvailable, double generator)
        {
            float x = (float)(nameCollection * versionAvailable / this.nodeSet.Page.Width + 0.5);
            float y = (float)(pathPosition * generator / this.nodeSet.Page.Height + 0.5);

            return new System.Drawing.PointF(x, y);
        }

        /// <summary>
        /// Inverse of OpenPane for control coordinates: subtracts the page origin, then scales by
        /// page units per pixel; with firstAddress 50, 1224 pixels and a 612-unit page, x 250 maps
        /// to 100.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint RegisterReference(float versionAvailable, float generator)
        {
            var x = this.nodeSet.Page.Width * (versionAvailable - firstAddress) / nameCollection;
            var y = this.nodeSet.Page.Height * (generator - urlPosition) / pathPosition;

            return new MivaFen.Graphics.PdfPoint(x, y);
        }

        /// <summary>
        /// Converts both corners with RegisterReference and builds the rectangle from the first
        /// corner and the differences.
        /// </summary>
        internal MivaFen.Graphics.PdfVisualRectangle RebuildCommand(System.Drawing.Rectangle versionAvailable)
        {
            MivaFen.Graphics.PdfPoint pdfLeftBottom = this.RegisterReference(versionAvailable.Left, versionAvailable.Top);
            MivaFen.Graphics.PdfPoint pdfRightTop = this.RegisterReference(versionAvailable.Left + versionAvailable.Width, versionAvailable.Top + versionAvailable.Height);

            return new MivaFen.Graphics.PdfVisualRectangle(pdfLeftBottom.X, pdfLeftBottom.Y, pdfRightTop.X - pdfLeftBottom.X, pdfRightTop.Y - pdfLeftBottom.Y);
        }

        /// <summary>
        /// When DeployAspect is above zero, each tile NavigateSelection rejects is disposed. When
        /// DeployAspect is zero, the bool is true and a render is in progress, older tiles are
        /// released, the flags move to completed and the viewer's completed event is raised with
        /// this page's index.
        /// </summary>
        protected override void ExtractSymbol(IEnumerable<DriveList> versionAvailable, bool generator, int parentCaption)
        {
            if (this.dataInitialized.DeployAspect > 0)
            {
                using (var e = versionAvailable.GetEnumerator())
                {
                    while (e.MoveNext())
                    {
                        var element = e.Current;

                        if (!this.dataInitialized.NavigateSelection(element))
                        {
                            element.Dispose();
                        }
                    }
                }
            }

            if (this.dataInitialized.DeployAspect == 0 && generator && this.urlInitialized != null && this.currentVariable)
            {
                this.JoinGroup();

                this.fontHeader = true;
                this.currentVariable = false;
                this.nameHandle = false;

                this.urlInitialized.OnPageRenderingCompleted(this.urlInitialized.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Starts a render: clearing the completed flag keeps a level change during the render from
        /// raising nameHandle; then in-progress is set and the viewer's started event raised.
        /// </summary>
        internal void HideMemory()
        {
            this.fontHeader = false;
            this.currentVariable = true;

            if (this.urlInitialized != null)
            {
                this.urlInitialized.OnPageRenderingStarted(this.urlInitialized.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Acts only while a render is in progress, so a repeated call or one after completion
        /// raises no event; older tiles are released and all three flags cleared.
        /// </summary>
        internal void DisconnectPlugin()
        {
            if (this.urlInitialized != null)
            {
                if (this.currentVariable)
                {
                    this.JoinGroup();

                    this.fontHeader = false;
                    this.nameHandle = false;
                    this.currentVariable = false;

                    this.urlInitialized.OnPageRenderingCancelled(this.urlInitialized.GetPageIndex(this));
                }
            }
        }

        /// <summary>
        /// Hit test from the last annotation back, since later ones are painted on top. The first
        /// hit is kept even if hidden: when form fields (Activity) or other annotations are not
        /// shown the result is null, and annotations beneath are not tried.
        /// </summary>
        internal ContextScope PublishDevice(int versionAvailable, int generator)
        {
            ContextScope result = null;

            for (int i = this.pathLength.Count - 1; i >= 0; i--)
            {
                if (this.pathLength[i].CheckForm(versionAvailable, generator))
                {
                    result = this.pathLength[i];
                    break;
                }
            }

            if (result != null)
            {
                if ((result is Activity) && !this.urlInitialized.ShowFormFields)
                {
                    result = null;
                }
                else if (!(result is Activity) && !this.urlInitialized.ShowAnnotations)
                {
                    result = null;
                }
            }

            return result;
        }

        /// <summary>
        /// Collects every annotation whose FreeSelection matches the rectangle, in list order,
        /// skipping kinds the viewer currently hides.
        /// </summary>
        internal List<ContextScope> EditContext(System.Drawing.Rectangle versionAvailable)
        {
            List<ContextScope> result = new List<ContextScope>();

            for (int i = 0; i < this.pathLength.Count; i++)
            {
                if (this.pathLength[i].FreeSelection(versionAvailable))
                {
                    if (((this.pathLength[i] is Activity)) && !this.urlInitialized.ShowFormFields)
                    {
                        continue;
                    }
                    else if (!(this.pathLength[i] is Activity) && !this.urlInitialized.ShowAnnotations)
                    {
                        continue;
                    }

                    result.Add(this.pathLength[i]);
                }
            }

            return result;
        }

        /// <summary>
        /// The box uses BuildGroup and TestTeltanex as width and height. With no items the sentinels
        /// remain, giving a negative width and height.
        /// </summary>
        internal System.Drawing.Rectangle CleanDatabase(IEnumerable<ContextScope> versionAvailable)
        {
            // Example: items at (10,20) size 30x40 and (50,5) size 10x10 give min (10,5) and max
            // (60,60), so the box is (10, 5, 50, 55).
            int minX = 999999, maxX = -999999, minY = 999999, maxY = -999999;

            using (var e = versionAvailable.GetEnumerator())
            {
                while (e.MoveNext())
                {
                    var annot = e.Current;

                    if (annot.TestTreeNode < minX)
                    {
                        minX = annot.TestTreeNode;
                    }

                    if (annot.BuildMenuItem < minY)
                    {
                        minY = annot.BuildMenuItem;
                    }

                    if (annot.TestTreeNode + annot.BuildGroup > maxX)
                    {
                        maxX = annot.TestTreeNode + annot.BuildGroup;
                    }

                    if (annot.BuildMenuItem + annot.TestTeltanex > maxY)
                    {
                        maxY = annot.BuildMenuItem + annot.TestTeltanex;
                    }
                }
            }

            return new System.Drawing.Rectangle(minX, minY, maxX - minX, maxY - minY);
        }

        /// <summary>
        /// Clears the annotation's OpenProcess before removing it; the Remove result is not
        /// checked, so an annotation not in the list is only detached.
        /// </summary>
        internal void RegisterToolbox(ContextScope versionAvailable)
        {
            versionAvailable.OpenProcess = null;

            bool result = this.pathLength.Remove(versionAvailable);
        }

        /// <summary>
        /// Detaches every annotation the same way, then empties the list.
        /// </summary>
        internal void HideWindow()
        {
            for (int i = 0; i < this.pathLength.Count; i++)
            {
                this.pathLength[i].OpenProcess = null;
            }

            this.pathLength.Clear();

        }

        /// <summary>
        /// Highlights are drawn only when the viewer is a PdfDocumentView; otherwise nothing is
        /// drawn.
        /// </summary>
        private void CleanMenuItem(System.Drawing.Graphics versionAvailable, System.Drawing.Rectangle generator)
        {
            var visualViewer = this.urlInitialized as PdfDocumentView;

            if (visualViewer != null)
            {
                using (System.Drawing.SolidBrush textBrush = new System.Drawing.SolidBrush(visualViewer.TextSearchResultColor))
                {
                    using (System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath())
                    {
                        // Winding fill makes overlapping highlight rectangles fill as one area;
                        // alternate mode would leave overlaps unfilled.
                        path.FillMode = System.Drawing.Drawing2D.FillMode.Winding;

                        for (int i = 0; i < this.generatorHeader.Count; i++)
                        {
                            // Each result is mapped to page-relative pixels, moved to control
                            // space, clipped to the area being repainted, and skipped when nothing
                            // remains.
                            System.Drawing.Rectangle rc = this.BuildPlugin(this.generatorHeader[i].TypographicVisualBounds);
                            rc.X = rc.X + firstAddress;
                            rc.Y = rc.Y + urlPosition;
                            rc.Intersect(generator);

                            if (!rc.IsEmpty)
                            {
                                path.AddRectangle(rc);
                            }
                        }

                        // One FillPath call paints all highlights in the viewer's
                        // TextSearchResultColor.
                        versionAvailable.FillPath(textBrush, path);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces all highlights with one result and always returns false.
        /// </summary>
        internal bool CopyOptions(MivaFen.View.Content.PdfVisualTextSearchResult versionAvailable)
        {
            this.generatorHeader.Clear();
            this.generatorHeader.Add(versionAvailable);
            return false;
        }

        internal void RebuildNetwork(List<MivaFen.View.Content.PdfVisualTextSearchResult> versionAvailable)
        {
            this.generatorHeader.Clear();
            this.generatorHeader.AddRange(versionAvailable);
        }

        internal void SplitTextFile()
        {
            this.generatorHeader.Clear();
        }

        /// <summary>
        /// Runs once, guarded by the base class's versionAvailable field rather than the parameter
        /// of the same name. Every tile in every layer and every annotation is disposed, and the
        /// annotation list becomes null, so methods that walk it must not be called afterwards.
        /// </summary>
        protected override void ToggleDeployment(bool versionAvailable)
        {
            if (!this.versionAvailable)
            {
                foreach (Dictionary<long, DriveList> e in this.colorDisposed)
                {
                    foreach (KeyValuePair<long, DriveList> element in e)
                    {
                        element.Value.Dispose();
                    }

                    e.Clear();
                }

                for (int i = 0; i < this.pathLength.Count; i++)
                {
                    // Annotations are detached before disposal, as in RegisterToolbox.
                    this.pathLength[i].OpenProcess = null;

                    this.pathLength[i].Dispose();
                }

                this.pathLength.Clear();
                this.pathLength = null;

                this.versionAvailable = true;
            }
        }

        /// <summary>
        /// Orders pages by the index the viewer's GetPageIndex returns for each; the difference
        /// gives the negative, zero or positive result IComparer needs.
        /// </summary>
        internal class NodeToken : IComparer<ProcessService>
        {
            public int Compare(ProcessService x, ProcessService y)
            {
                int xPageIndex = x.SplitStore.GetPageIndex(x);
                int yPageIndex = y.SplitStore.GetPageIndex(y);

                return xPageIndex - yPageIndex;
            }
        }
    }
}
