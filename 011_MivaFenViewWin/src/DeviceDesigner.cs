/*
 * Manages one PDF page inside a tiled view. It sizes the page in pixels from a zoom and a scale,
 * splits it into 512-pixel tiles and asks the view's tile manager for any tiles it lacks. It then
 * paints the tiles, a border, text-search highlights and the page's annotations. When the zoom
 * changes after a completed render, the old tiles move into sessionPosition and are painted scaled
 * until the new render completes or is cancelled. Rendering state moves through EnableGroup
 * (started), ChangeMenu (completed once rootUrl.ConnectActivity is zero) and PrintAspect
 * (cancelled), and each step raises the matching view event. Helper methods convert between page
 * units and pixels and hit-test annotations.
 */
using MivaFen.View.Content;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
namespace MivaFen.View.Win
{
    /// <summary>
    /// Page-level drawing object that holds tile maps per frame index (inherited wrapperMap), the
    /// page's annotation wrappers and its current search highlights.
    /// </summary>
    internal class DeviceDesigner : EditorTable
    {
        /// <summary>
        /// True while the tiles kept from the previous zoom should be painted scaled as a preview.
        /// It is set in SelectToolbar and cleared when rendering completes or is cancelled.
        /// </summary>
        private bool userDataCollection;
        /// <summary>
        /// True only after ChangeMenu has reported a completed render. EnableGroup and PrintAspect
        /// reset it, and SelectToolbar requires it before it starts a scaled preview.
        /// </summary>
        private bool lastManager;
        /// <summary>
        /// Tiles from the previous zoom, keyed like wrapperMap. They are painted scaled while
        /// userDataCollection is true and are released by ConnectTextFile.
        /// </summary>
        protected Dictionary<long, SymbolFactory> sessionPosition;
        /// <summary>
        /// True between EnableGroup and either a completed ChangeMenu or PrintAspect, so completion
        /// and cancellation events are raised at most once per start.
        /// </summary>
        private bool fontInitialized;
        /// <summary>
        /// Text-search results to highlight on this page. The list is replaced by
        /// UnregisterFunction and ChangeCommand and emptied by ViewNetwork.
        /// </summary>
        private List<MivaFen.View.Content.PdfVisualTextSearchResult> currentReason;
        /// <summary>
        /// Annotation wrappers in drawing order. Later entries are painted on top, which is why hit
        /// testing in LoadResource walks the list backwards.
        /// </summary>
        private List<XmlFileSerializer> lineHandle;
        private PdfVisualPage idID;
        private int syncObject;
        private int parentId;
        private int queryToken;
        private int messageSet;
        /// <summary>
        /// Builds one XmlFileSerializer for each visual annotation of the page, in the page's
        /// order, and gives each one the same Bookmark as this page.
        /// </summary>
        internal DeviceDesigner(PdfVisualPage lastFont, Bookmark lastPath) : base()
        {
            this.idID = lastFont;
            this.handlerHandle = lastPath;
            this.fontInitialized = false;
            // Sets the inherited lastPath flag, not the constructor parameter of the same name.
            this.lastPath = true;
            this.userDataCollection = false;
            this.lastManager = false;
            this.sessionPosition = new Dictionary<long, SymbolFactory>();
            this.currentReason = new List<MivaFen.View.Content.PdfVisualTextSearchResult>();
            this.lineHandle = new List<XmlFileSerializer>();
            int i = 0;
            while (i < lastFont.VisualAnnotations.Count)
            {
                // PrintBuilder receives this instance, so each annotation can reach its owning
                // page while it is built.
                XmlFileSerializer annotation = XmlFileSerializer.PrintBuilder(lastFont.VisualAnnotations[i], this);
                annotation.EnableDevice = lastPath;
                this.lineHandle.Add(annotation);
                i++;
            }
        }

        internal List<XmlFileSerializer> ListCondition
        {
            get
            {
                return this.lineHandle;
            }
        }

        internal PdfVisualPage UpdatePane
        {
            get
            {
                return this.idID;
            }
        }

        internal int ShowSelection
        {
            get
            {
                return this.syncObject;
            }

            set
            {
                this.syncObject = value;
            }
        }

        internal int CloneAction
        {
            get
            {
                return this.parentId;
            }

            set
            {
                this.parentId = value;
            }
        }

        /// <summary>
        /// Page pixel width plus 2, which leaves room for the one-pixel border that SortStream
        /// draws outside each edge.
        /// </summary>
        internal int RebuildResource
        {
            get
            {
                return this.handlerInstance + 2;
            }
        }

        /// <summary>
        /// Page pixel height plus 2, for the same one-pixel border above and below.
        /// </summary>
        internal int ResolveTextFile
        {
            get
            {
                return this.nameHandle + 2;
            }
        }

        internal int IncreasePage
        {
            get
            {
                return this.queryToken;
            }

            set
            {
                this.queryToken = value;
            }
        }

        internal int UpdateStub
        {
            get
            {
                return this.messageSet;
            }

            set
            {
                this.messageSet = value;
            }
        }

        internal override MivaFen.Graphics.PdfStandardRectangle DeployEmulator
        {
            get
            {
                return this.idID.Page.VisibleBox;
            }
        }

        internal override int DeleteOptions
        {
            get
            {
                return this.idID.Page.Rotation;
            }
        }

        /// <summary>
        /// Full repaint of the page. In preview mode it fills the page white and paints the
        /// old-zoom tiles scaled, then the new tiles on top. Otherwise it paints the current
        /// frame's tiles, using white boxes where a tile has no image yet. After that it paints
        /// highlights over the whole client area and, if the view shows annotations, every
        /// annotation.
        /// </summary>
        internal override void AllocateAssistant(Graphics lastFont)
        {
            if (this.userDataCollection)
            {
                lastFont.FillRectangle(Brushes.White, this.urlHandle, this.previousNode, this.handlerInstance, this.nameHandle);
            }

            this.SortStream(lastFont);
            // Selects which tile map in wrapperMap is painted.
            int frameIndex = this.FreeFile();
            if (this.userDataCollection)
            {
                // Starts the bounds at inverted sentinels so the first Expand call sets all four
                // edges. The bounds end up enclosing only the scaled old tiles that were actually
                // drawn.
                MivaFen.Rendering.Core.BoundingBox drawnBounds = new MivaFen.Rendering.Core.BoundingBox(999999, 999999, -999999, -999999);
                float animationTime = 0.0F;
                foreach (KeyValuePair<long, SymbolFactory> entry in this.sessionPosition)
                {
                    if (entry.Value.InsertComponent != null)
                    {
                        SymbolFactory sync = entry.Value;
                        // Ratio of the current zoom to the zoom the tile was rendered at. For
                        // example, 150 / 100 = 1.5, so a tile at offset 512 is drawn at offset
                        // 768, scaled to 1.5 times its size. Adding 0.5 before the int cast rounds
                        // to the nearest pixel.
                        animationTime = (float)this.wrapperCount / (float)sync.SortControl;
                        int request = (int)(this.PrintOptions + (animationTime * sync.ReplaceStream) + 0.5);
                        int available = (int)(this.ShowActivity + (animationTime * sync.EnableTemplate) + 0.5);
                        int rootUrl = (int)(animationTime * sync.DisconnectPartition + 0.5);
                        int connectActivity = (int)(animationTime * sync.LoadOptions + 0.5);
                        lastFont.DrawImage(entry.Value.InsertComponent.GenerateToolbar, request, available, rootUrl, connectActivity);
                        drawnBounds.Expand(request, available, request + rootUrl, available + connectActivity);
                    }
                }

                // New tiles without the GenerateSelection flag are drawn unscaled over the
                // preview.
                foreach (KeyValuePair<long, SymbolFactory> entry in this.wrapperMap[frameIndex])
                {
                    SymbolFactory ctCallback = entry.Value;
                    if (entry.Value.InsertComponent != null)
                    {
                        if (!entry.Value.GenerateSelection)
                        {
                            lastFont.DrawImageUnscaled(entry.Value.InsertComponent.GenerateToolbar, (int)(this.PrintOptions + ctCallback.ReplaceStream), (int)(this.ShowActivity + ctCallback.EnableTemplate));
                        }
                    }
                }

                // animationTime holds the ratio of the last old tile that had an image, or 0 if
                // none did. Below 1 means the scaled-down preview may leave gaps, so flagged tiles
                // are drawn as well.
                if (animationTime < 1.0F)
                {
                    foreach (KeyValuePair<long, SymbolFactory> entry in this.wrapperMap[frameIndex])
                    {
                        SymbolFactory ctCallback = entry.Value;
                        if (entry.Value.InsertComponent != null)
                        {
                            if (entry.Value.GenerateSelection)
                            {
                                // A flagged tile is drawn only where it does not overlap the area
                                // already covered by the scaled preview.
                                if (!drawnBounds.IntersectsWith(this.PrintOptions + ctCallback.ReplaceStream, this.ShowActivity + ctCallback.EnableTemplate, this.PrintOptions + ctCallback.ReplaceStream + ctCallback.DisconnectPartition, this.ShowActivity + ctCallback.EnableTemplate + ctCallback.LoadOptions))
                                {
                                    lastFont.DrawImageUnscaled(entry.Value.InsertComponent.GenerateToolbar, (int)(this.PrintOptions + ctCallback.ReplaceStream), (int)(this.ShowActivity + ctCallback.EnableTemplate));
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                foreach (KeyValuePair<long, SymbolFactory> entry in this.wrapperMap[frameIndex])
                {

                    SymbolFactory ctCallback = entry.Value;
                    if (entry.Value.InsertComponent != null)
                    {
                        lastFont.DrawImageUnscaled(entry.Value.InsertComponent.GenerateToolbar, (int)(this.PrintOptions + ctCallback.ReplaceStream), (int)(this.ShowActivity + ctCallback.EnableTemplate));
                    }
                    else
                    {
                        // A tile without an image gets a white box of its size, so no stale pixels
                        // show through.
                        lastFont.FillRectangle(Brushes.White, (int)(this.PrintOptions + ctCallback.ReplaceStream), (int)(this.ShowActivity + ctCallback.EnableTemplate), ctCallback.DisconnectPartition, ctCallback.LoadOptions);
                    }
                }
            }

            // Highlights are clipped to the full client area here, unlike the partial repaints,
            // which pass a tile or dirty rectangle.
            this.ListControl(lastFont, new Rectangle(0, 0, this.handlerHandle.AvailableClientSize.Width, this.handlerHandle.AvailableClientSize.Height));
            if (this.handlerHandle.ShowAnnotations)
            {
                for (int i = 0; i < this.lineHandle.Count; i++)
                {
                    this.lineHandle[i].AllocateAssistant(lastFont);
                }
            }
        }

        /// <summary>
        /// Repaints the page with every tile of the current frame scaled by current zoom over tile
        /// zoom, with rounding as in AllocateAssistant. It always fills the page white first and
        /// then uses the annotations' FormatActivator instead of AllocateAssistant.
        /// </summary>
        internal void FormatActivator(Graphics lastFont)
        {
            lastFont.FillRectangle(Brushes.White, this.urlHandle, this.previousNode, this.handlerInstance, this.nameHandle);
            this.SortStream(lastFont);
            int frameIndex = this.FreeFile();
            float request = 0.0F;
            using (Dictionary<long, SymbolFactory>.Enumerator enumerator = this.wrapperMap[frameIndex].GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, SymbolFactory> entry = enumerator.Current;
                    if (entry.Value.InsertComponent != null)
                    {
                        SymbolFactory sync = entry.Value;
                        request = (float)this.wrapperCount / (float)sync.SortControl;
                        int connectActivity = (int)(this.PrintOptions + (request * sync.ReplaceStream) + 0.5);
                        int syncObject = (int)(this.ShowActivity + (request * sync.EnableTemplate) + 0.5);
                        int handlerInstance_ = (int)(request * sync.DisconnectPartition + 0.5);
                        int nameHandle_ = (int)(request * sync.LoadOptions + 0.5);
                        lastFont.DrawImage(entry.Value.InsertComponent.GenerateToolbar, connectActivity, syncObject, handlerInstance_, nameHandle_);
                    }
                }
            }

            this.ListControl(lastFont, new Rectangle(0, 0, this.handlerHandle.AvailableClientSize.Width, this.handlerHandle.AvailableClientSize.Height));
            if (this.handlerHandle.ShowAnnotations)
            {
                int i = 0;
                while (i < this.lineHandle.Count)
                {
                    this.lineHandle[i].FormatActivator(lastFont);
                    i++;
                }
            }
        }

        /// <summary>
        /// Paints newly delivered tiles straight onto the control. Only tiles whose key is in the
        /// given frame's map and whose RemoveAssistant equals DeleteToolbox are painted. For each
        /// such tile, drawing is clipped to the tile's rectangle and then the tile, the editor
        /// overlay, the highlights and the annotations are painted. The wrapperCount parameter is
        /// used as a frame index and shadows the field.
        /// </summary>
        internal override void ToggleAssistant(IEnumerable<SymbolFactory> lastFont, bool lastPath, int wrapperCount, object propStoreHeader)
        {
            if (this.handlerHandle != null)
            {
                if (!this.handlerHandle.IsControlDisposed)
                {
                    Size alternateIndex = this.handlerHandle.AvailableClientSize;
                    // Nothing is painted unless the inherited InsertComponent check passes for the
                    // current client size. The completion handling below still runs either way.
                    if (this.InsertComponent(alternateIndex.Width, alternateIndex.Height))
                    {
                        using (Graphics graphics = this.handlerHandle.CreateControlGraphics())
                        {
                            // Direct cast: the active interaction handler is expected to be an
                            // AssistantEditor or null.
                            AssistantEditor editor = (AssistantEditor)this.handlerHandle.ActiveInteractionHandler;
                            Rectangle nameHandle_;
                            using (IEnumerator<SymbolFactory> enumerator = lastFont.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    SymbolFactory request = enumerator.Current;
                                    if (this.wrapperMap[wrapperCount].ContainsKey(request.RegisterGroup))
                                    {
                                        if (request.RemoveAssistant == this.DeleteToolbox)
                                        {
                                            nameHandle_ = new Rectangle((int)(this.PrintOptions + request.ReplaceStream), (int)(this.ShowActivity + request.EnableTemplate), request.DisconnectPartition, request.LoadOptions);
                                            // Saves the graphics state so the tile clip is undone
                                            // before the next tile.
                                            GraphicsState state = graphics.Save();
                                            graphics.SetClip(nameHandle_);
                                            graphics.DrawImageUnscaled(request.InsertComponent.GenerateToolbar, nameHandle_.Left, nameHandle_.Top);
                                            // Only an editor whose OrderStream refers to this page
                                            // draws its overlay here.
                                            if (editor != null && ((object)editor.OrderStream == (object)this))
                                            {
                                                editor.RemoveNetwork(graphics);
                                            }

                                            this.ListControl(graphics, nameHandle_);
                                            for (int q = 0; q < this.lineHandle.Count; q++)
                                            {
                                                // Passing false asks each annotation for its plain
                                                // drawing inside the tile rectangle.
                                                this.lineHandle[q].OrderStream(graphics, nameHandle_, false);
                                            }
                                            graphics.Restore(state);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    // When the caller marks the batch as final, ChangeMenu may dispose unused
                    // tiles and finish the render.
                    if (lastPath)
                    {
                        this.ChangeMenu(lastFont, true, wrapperCount);
                    }
                }
            }
        }

        /// <summary>
        /// Repaints a dirty rectangle. It redraws the intersecting tiles of the current frame
        /// unscaled, widens the area to the union of those tiles and the request, and redraws the
        /// border, highlights and annotations there. Only the annotation that matches
        /// propStoreHeader by reference gets the wrapperCount flag.
        /// </summary>
        internal void OrderStream(Graphics lastFont, Rectangle lastPath, bool wrapperCount, XmlFileSerializer propStoreHeader)
        {
            Rectangle request = Rectangle.Empty;
            int frameIndex = this.FreeFile();
            using (Dictionary<long, SymbolFactory>.Enumerator enumerator = this.wrapperMap[frameIndex].GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, SymbolFactory> entry = enumerator.Current;
                    Rectangle nameHandle_ = new Rectangle((int)(this.PrintOptions + entry.Value.ReplaceStream), (int)(this.ShowActivity + entry.Value.EnableTemplate), entry.Value.DisconnectPartition, entry.Value.LoadOptions);
                    // Tiles without an image are skipped and do not widen the repaint area.
                    if (lastPath.IntersectsWith(nameHandle_) && entry.Value.InsertComponent != null)
                    {
                        lastFont.DrawImageUnscaled(entry.Value.InsertComponent.GenerateToolbar, (int)(this.PrintOptions + entry.Value.ReplaceStream), (int)(this.ShowActivity + entry.Value.EnableTemplate));
                        // Rectangle.Union with an empty rectangle would pull in the origin, so the
                        // first hit is assigned directly.
                        if (request.IsEmpty)
                        {
                            request = nameHandle_;
                        }
                        else
                        {
                            request = Rectangle.Union(nameHandle_, request);
                        }
                    }
                }
            }

            // Includes the requested rectangle, so highlights and annotations are repainted there
            // even if no tile intersected it.
            request = Rectangle.Union(request, lastPath);
            this.SortStream(lastFont);
            this.ListControl(lastFont, request);
            int annotationIndex = 0;
            while (annotationIndex < this.lineHandle.Count)
            {
                this.lineHandle[annotationIndex].OrderStream(lastFont, request, wrapperCount && (Object)this.lineHandle[annotationIndex] == (Object)propStoreHeader);
                annotationIndex++;
            }
        }

        /// <summary>
        /// DrawRectangle outlines x..x+width, so offsetting by -1 and growing by 1 places a
        /// one-pixel black frame just outside the page pixels.
        /// </summary>
        internal void SortStream(Graphics lastFont)
        {
            lastFont.DrawRectangle(Pens.Black, this.urlHandle - 1, this.previousNode - 1, this.handlerInstance + 1, this.nameHandle + 1);
        }

        internal void ExitOutline(Graphics lastFont)
        {
        }

        /// <summary>
        /// Highlights are currently the only overlay drawn at this step.
        /// </summary>
        private void ListControl(Graphics lastFont, Rectangle lastPath)
        {
            this.ToggleXmlFile(lastFont, lastPath);
        }

        /// <summary>
        /// Applies a new zoom (lastFont) and scale (lastPath). It bumps versionEnabled, recomputes
        /// the page's pixel box and forwards both values to every annotation.
        /// </summary>
        internal override void SelectToolbar(int lastFont, double lastPath)
        {
            this.versionEnabled++;
            // Once preview mode is on, it stays on. Otherwise it turns on only if the zoom
            // actually changes and the previous render had completed.
            this.userDataCollection = !this.userDataCollection ? (this.wrapperCount != lastFont && this.lastManager) : true;
            this.wrapperCount = lastFont;
            PdfPage page = this.idID.Page;
            // The image box is returned as {x0, y0, x1, y1} for the visible box under the page's
            // rotation, with UserUnit times the scale used on both axes.
            int[] cache = MivaFen.Rendering.PdfPageRenderer.GetImageBoxForVisual(page.VisibleBox, page.Rotation, page.UserUnit * lastPath, page.UserUnit * lastPath);
            this.handlerInstance = cache[2] - cache[0];
            this.nameHandle = cache[3] - cache[1];
            this.pathSet = cache[0];
            this.lockEnabled = cache[1];
            for (int i = 0; i < this.lineHandle.Count; i++)
            {
                this.lineHandle[i].SelectToolbar(lastFont, lastPath);
            }
        }

        /// <summary>
        /// Rebuilds the tile set of frame lastFont in 512-pixel tiles. It creates descriptors for
        /// tiles that pass the inherited visibility check, hands tiles that are no longer needed to
        /// the tile manager, and asks the manager for the missing tiles. It then repeats the
        /// process for every frame of every annotation.
        /// </summary>
        internal override void SortBookmark(int lastFont, int lastPath, int wrapperCount, int propStoreHeader)
        {
            Dictionary<long, SymbolFactory> selectToolbar = new Dictionary<long, SymbolFactory>();
            // Ceiling division: a height of 1300 gives (1300 + 511) / 512 = 3 rows. Columns are
            // computed the same way from the width.
            int syncObject_ = (this.nameHandle + 512 - 1) / 512;
            int parentId_ = (this.handlerInstance + 512 - 1) / 512;
            for (int i = 0; i < syncObject_; i++)
            {
                for (int j = 0; j < parentId_; j++)
                {
                    int connectActivity = j * 512;
                    int syncObject = i * 512;
                    // Edge tiles are clipped. With a width of 1300, the third column starts at
                    // 1024 and is min(276, 512) = 276 pixels wide.
                    int handlerInstance_ = System.Math.Min(this.handlerInstance - connectActivity, 512);
                    int nameHandle_ = System.Math.Min(this.nameHandle - syncObject, 512);
                    // The static check gets the tile's position offset by the page origin, plus
                    // the two caller values wrapperCount and propStoreHeader.
                    if (EditorTable.InsertComponent(connectActivity + this.urlHandle, syncObject + this.previousNode, handlerInstance_, nameHandle_, 0, 0, wrapperCount, propStoreHeader))
                    {
                        SymbolFactory mxPreRenderedTileInfo = new SymbolFactory(this, lastFont, lastPath, i, j, handlerInstance_, nameHandle_);
                        // Dictionary.Add throws on a duplicate key, so each tile's RegisterGroup
                        // must be distinct within the page.
                        selectToolbar.Add(mxPreRenderedTileInfo.RegisterGroup, mxPreRenderedTileInfo);
                    }
                }
            }

            // On the first rebuild in preview mode, the current tiles move into sessionPosition to
            // serve as the scaled preview, and the frame starts empty.
            if (this.userDataCollection)
            {
                if (this.sessionPosition.Count == 0)
                {
                    using (Dictionary<long, SymbolFactory>.Enumerator bounds = this.wrapperMap[lastFont].GetEnumerator())
                    {
                        while (bounds.MoveNext())
                        {
                            KeyValuePair<long, SymbolFactory> widgetLogic = bounds.Current;
                            this.sessionPosition[widgetLogic.Key] = widgetLogic.Value;
                        }
                    }

                    this.wrapperMap[lastFont].Clear();
                }
            }

            // Sized to the larger key set so the same array can hold the old keys now and the new
            // keys below.
            long[] currentActivity = new long[Math.Max(this.wrapperMap[lastFont].Count, selectToolbar.Count)];
            this.wrapperMap[lastFont].Keys.CopyTo(currentActivity, 0);
            int frameControl;
            // Works on a copied key array and goes backwards, so removing entries never changes a
            // collection while it is being enumerated.
            for (frameControl = this.wrapperMap[lastFont].Count - 1; frameControl >= 0; frameControl--)
            {
                if (!selectToolbar.ContainsKey(currentActivity[frameControl]))
                {
                    ((AssemblyQueue)this.handlerHandle.TileManager).GenerateToolbar.FindTemplate(this.wrapperMap[lastFont][currentActivity[frameControl]]);
                    this.wrapperMap[lastFont].Remove(currentActivity[frameControl]);
                }
            }

            // Drops requested tiles that already exist, so only the missing ones are requested
            // from the manager.
            selectToolbar.Keys.CopyTo(currentActivity, 0);
            int resourceType;
            for (resourceType = selectToolbar.Count - 1; resourceType >= 0; resourceType--)
            {
                if (this.wrapperMap[lastFont].ContainsKey(currentActivity[resourceType]))
                {
                    selectToolbar.Remove(currentActivity[resourceType]);
                }
            }

            // Pixels per PDF point: zoom percent over 100 times DPI over 72. For example, 150 and
            // 96 DPI give 1.5 × 96 / 72 = 2.0.
            double connectActivity_ = this.handlerHandle.ScaledZoom / 100.0 * this.handlerHandle.ActiveDpi / 72.0;
            // The tiles returned by the tile manager are stored under their keys in this frame.
            using (Dictionary<long, SymbolFactory>.Enumerator enumerator = ((AssemblyQueue)this.handlerHandle.TileManager).FindComponent(this, selectToolbar, this.rootUrl, 0, connectActivity_, connectActivity_).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, SymbolFactory> entry = enumerator.Current;
                    this.wrapperMap[lastFont][entry.Key] = entry.Value;
                }
            }

            int q;
            for (q = 0; q < this.lineHandle.Count; q++)
            {
                int r;
                // Each annotation is rebuilt for every one of its CleanDialog frames, with the
                // frame index in place of lastFont.
                for (r = 0; r < this.lineHandle[q].CleanDialog; r++)
                {
                    this.lineHandle[q].SortBookmark(r, lastPath, wrapperCount, propStoreHeader);
                }
            }
        }

        /// <summary>
        /// Runs the base step, then the same step for every frame of every annotation, and finally
        /// releases the preview tiles.
        /// </summary>
        internal override void DeployLine(int lastFont)
        {
            base.DeployLine(lastFont);
            int annotationIndex = 0;
            while (annotationIndex < this.lineHandle.Count)
            {
                int k = 0;
                while (k < this.lineHandle[annotationIndex].CleanDialog)
                {
                    this.lineHandle[annotationIndex].DeployLine(k);
                    k++;
                }

                annotationIndex++;
            }

            this.ConnectTextFile();
        }

        /// <summary>
        /// Hands every preview tile to the tile manager's FindTemplate and empties sessionPosition,
        /// so the preview stops appearing in AllocateAssistant.
        /// </summary>
        private void ConnectTextFile()
        {
            using (Dictionary<long, SymbolFactory>.Enumerator enumerator = this.sessionPosition.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<long, SymbolFactory> entry = enumerator.Current;
                    ((AssemblyQueue)this.handlerHandle.TileManager).GenerateToolbar.FindTemplate(entry.Value);
                }
            }

            this.sessionPosition.Clear();
        }

        /// <summary>
        /// Fraction of the page's pixel area that falls inside a client of the given size. A page
        /// at x = -100 that is 400 wide in a 200-wide client, and fully visible vertically, gives
        /// 200 × h / (400 × h) = 0.5.
        /// </summary>
        internal double ClearTemplate(Size lastFont)
        {
            int left = Math.Max(this.urlHandle, 0);
            int top = Math.Max(this.previousNode, 0);
            int right = Math.Min(this.urlHandle + this.handlerInstance, lastFont.Width);
            int bottom = Math.Min(this.previousNode + this.nameHandle, lastFont.Height);
            return (double)((right - left) * (bottom - top)) / (this.handlerInstance * this.nameHandle);
        }

        /// <summary>
        /// Converts a page-space rectangle to pixels relative to the page's top-left. Callers such
        /// as ToggleXmlFile add the page origin themselves.
        /// </summary>
        internal Rectangle NavigateConfig(MivaFen.Graphics.PdfVisualRectangle lastFont)
        {
            Point fileLock = this.ToggleAssembly(lastFont.Left, lastFont.Top);
            // Size is scaled by page pixels over page units and rounded. A width of 50 units on a
            // 500-unit page that is 1000 pixels wide gives 100.
            int lastContext = (int)((this.handlerInstance * lastFont.Width / this.idID.Page.Width) + 0.5);
            int nameHandle_ = (int)((this.nameHandle * lastFont.Height / this.idID.Page.Height) + 0.5);
            return new Rectangle(fileLock.X, fileLock.Y, lastContext, nameHandle_);
        }

        /// <summary>
        /// Scales a page-unit point into pixels relative to the page's top-left, rounding to the
        /// nearest pixel. For example, x = 100 on a 500-unit-wide page that is 1000 pixels wide
        /// gives 200.
        /// </summary>
        internal Point ToggleAssembly(double lastFont, double lastPath)
        {
            int lastContext = (int)((this.handlerInstance * lastFont / this.idID.Page.Width) + 0.5);
            int fileLock = (int)((this.nameHandle * lastPath / this.idID.Page.Height) + 0.5);
            return new Point(lastContext, fileLock);
        }

        /// <summary>
        /// Same mapping as ToggleAssembly but returns floats. The 0.5 is added without any
        /// truncation afterwards.
        /// </summary>
        internal System.Drawing.PointF ReduceToolbar(double lastFont, double lastPath)
        {
            float lastContext = (float)((this.handlerInstance * lastFont / this.idID.Page.Width) + 0.5);
            float fileLock = (float)((this.nameHandle * lastPath / this.idID.Page.Height) + 0.5);
            return new PointF(lastContext, fileLock);
        }

        /// <summary>
        /// Inverse mapping from control pixels to page units: it first subtracts the page origin
        /// (urlHandle, previousNode) and then scales by page size over pixel size.
        /// </summary>
        internal MivaFen.Graphics.PdfPoint ClonePackage(float lastFont, float lastPath)
        {
            double buildPackage = this.idID.Page.Width * (lastFont - this.urlHandle) / this.handlerInstance;
            double generateOutline = (this.idID.Page.Height) * (lastPath - this.previousNode) / this.nameHandle;
            return new MivaFen.Graphics.PdfPoint(buildPackage, generateOutline);
        }

        /// <summary>
        /// Maps both corners of a control rectangle to page units and builds the page rectangle
        /// from their difference.
        /// </summary>
        internal MivaFen.Graphics.PdfVisualRectangle IncreaseCommand(Rectangle lastFont)
        {
            MivaFen.Graphics.PdfPoint buildPackage = this.ClonePackage(lastFont.Left, lastFont.Top);
            MivaFen.Graphics.PdfPoint connectActivity = this.ClonePackage(lastFont.Left + lastFont.Width, lastFont.Top + lastFont.Height);
            return new MivaFen.Graphics.PdfVisualRectangle(buildPackage.X, buildPackage.Y, connectActivity.X - buildPackage.X, connectActivity.Y - buildPackage.Y);
        }

        /// <summary>
        /// Finishes a tile batch. While rootUrl.ConnectActivity is positive, tiles that
        /// rootUrl.SelectSolution does not accept are disposed. When the counter is zero, the batch
        /// is final and a render is in progress, the preview is released, the flags are reset and
        /// completion is reported with this page's index.
        /// </summary>
        protected override void ChangeMenu(IEnumerable<SymbolFactory> lastFont, bool lastPath, int wrapperCount)
        {
            if (this.rootUrl.ConnectActivity > 0)
            {
                using (var enumerator = lastFont.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        var tiles = enumerator.Current;
                        if (!this.rootUrl.SelectSolution(tiles))
                        {
                            tiles.Dispose();
                        }
                    }
                }
            }

            // Non-short-circuit &: ConnectActivity is compared before lastPath, and both are
            // always evaluated.
            if (this.rootUrl.ConnectActivity == 0 & lastPath && this.handlerHandle != null && this.fontInitialized)
            {
                this.ConnectTextFile();
                this.lastManager = true;
                this.fontInitialized = false;
                this.userDataCollection = false;
                this.handlerHandle.OnPageRenderingCompleted(this.handlerHandle.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Marks a render as started. It clears the completed flag so a later SelectToolbar will
        /// not begin a preview, and it notifies the view when one is attached.
        /// </summary>
        internal void EnableGroup()
        {
            this.lastManager = false;
            this.fontInitialized = true;
            if (this.handlerHandle != null)
            {
                this.handlerHandle.OnPageRenderingStarted(this.handlerHandle.GetPageIndex(this));
            }
        }

        /// <summary>
        /// Cancels a started render. It releases the preview tiles, resets all three state flags
        /// and raises the cancel event. It does nothing if no render is in progress or no view is
        /// attached.
        /// </summary>
        internal void PrintAspect()
        {
            if (this.handlerHandle != null)
            {
                if (this.fontInitialized)
                {
                    this.ConnectTextFile();
                    this.lastManager = false;
                    this.userDataCollection = false;
                    this.fontInitialized = false;
                    this.handlerHandle.OnPageRenderingCancelled(this.handlerHandle.GetPageIndex(this));
                }
            }
        }

        /// <summary>
        /// Returns the topmost eligible annotation whose PrintAddin accepts the point, or null.
        /// Visibility is checked after the hit, so a hidden topmost hit gives null rather than
        /// falling through to an annotation below.
        /// </summary>
        internal XmlFileSerializer LoadResource(int lastFont, int lastPath)
        {
            XmlFileSerializer component = null;
            // Walks from the end because later annotations are drawn on top.
            for (int index = this.lineHandle.Count - 1; index >= 0; index--)
            {
                if (this.lineHandle[index].QuoteCondition)
                {
                    if (!this.lineHandle[index].ReduceAssembly)
                    {
                        if (this.lineHandle[index].PrintAddin(lastFont, lastPath))
                        {
                            component = this.lineHandle[index];
                            break;
                        }
                    }
                }
            }

            // ToolbarSerializer entries follow ShowFormFields. All other annotations follow
            // ShowAnnotations.
            if (component != null)
            {
                if (component is ToolbarSerializer)
                {
                    if (!this.handlerHandle.ShowFormFields)
                    {
                        component = null;
                    }
                }
                else if (!this.handlerHandle.ShowAnnotations)
                {
                    component = null;
                }
            }

            return component;
        }

        /// <summary>
        /// Collects, in drawing order, every eligible annotation that AddReference matches for the
        /// rectangle, using the same visibility rule as LoadResource.
        /// </summary>
        internal List<XmlFileSerializer> UnregisterOutline(Rectangle lastFont)
        {
            List<XmlFileSerializer> widget = new List<XmlFileSerializer>();
            int i = 0;
            while (i < this.lineHandle.Count)
            {
                if (this.lineHandle[i].QuoteCondition)
                {
                    if (!this.lineHandle[i].ReduceAssembly)
                    {
                        if (this.lineHandle[i].AddReference(lastFont))
                        {
                            if ((this.lineHandle[i] is ToolbarSerializer && this.handlerHandle.ShowFormFields) || (!(this.lineHandle[i] is ToolbarSerializer) && this.handlerHandle.ShowAnnotations))
                            {
                                widget.Add(this.lineHandle[i]);
                            }
                        }
                    }
                }

                i++;
            }

            return widget;
        }

        /// <summary>
        /// Bounding rectangle of the given annotations, from their PrintOptions and ShowActivity
        /// origins and their OpenStore and ToggleOptions extents.
        /// </summary>
        internal Rectangle FreeOptions(IEnumerable<XmlFileSerializer> lastFont)
        {
            // Inverted sentinels. For an empty sequence they stay unchanged, and the result has a
            // negative width and height.
            int left = 999999;
            int right = -999999;
            int connectActivity = 999999;
            int syncObject = -999999;
            using (IEnumerator<XmlFileSerializer> enumerator = lastFont.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    XmlFileSerializer annotation = enumerator.Current;
                    if (annotation.PrintOptions < left)
                    {
                        left = annotation.PrintOptions;
                    }

                    if (annotation.ShowActivity < connectActivity)
                    {
                        connectActivity = annotation.ShowActivity;
                    }

                    if (annotation.PrintOptions + annotation.OpenStore > right)
                    {
                        right = annotation.PrintOptions + annotation.OpenStore;
                    }

                    if (annotation.ShowActivity + annotation.ToggleOptions > syncObject)
                    {
                        syncObject = annotation.ShowActivity + annotation.ToggleOptions;
                    }
                }
            }

            // Two annotations at (10, 20, 30 wide, 40 high) and (50, 5, 10 wide, 10 high) give
            // left 10, top 5, right 60, bottom 60, so the result is (10, 5, 50, 55).
            return new Rectangle(left, connectActivity, right - left, syncObject - connectActivity);
        }

        /// <summary>
        /// Clears the annotation's SplitAssistant link before removing it from the list. The
        /// annotation is not disposed here.
        /// </summary>
        internal void ExitAction(XmlFileSerializer lastFont)
        {
            lastFont.SplitAssistant = null;
            bool propStoreHeader = this.lineHandle.Remove(lastFont);
        }

        /// <summary>
        /// Clears the SplitAssistant link of every annotation, then empties the list without
        /// disposing the entries.
        /// </summary>
        internal void JoinFile()
        {
            int annotationIndex = 0;
            while (annotationIndex < this.lineHandle.Count)
            {
                this.lineHandle[annotationIndex].SplitAssistant = null;
                annotationIndex++;
            }

            this.lineHandle.Clear();
        }

        /// <summary>
        /// Orders pages by their index in their own view, as reported by GetPageIndex.
        /// </summary>
        internal class XmlFileList : IComparer<DeviceDesigner>
        {
            public int Compare(DeviceDesigner x, DeviceDesigner y)
            {
                int BaseCount = x.EnableDevice.GetPageIndex(x);
                int CurrentCount = y.EnableDevice.GetPageIndex(y);
                // Subtraction is enough here because page indexes are small non-negative values.
                return BaseCount - CurrentCount;
            }
        }

        /// <summary>
        /// Fills all search-result rectangles, converted to control pixels and clipped to the given
        /// area, in a single FillPath call with the view's highlight colour. It draws nothing
        /// unless the view is a PdfDocumentView.
        /// </summary>
        private void ToggleXmlFile(Graphics lastFont, Rectangle lastPath)
        {
            PdfDocumentView idID = this.handlerHandle as PdfDocumentView;
            if (idID != null)
            {
                using (SolidBrush brush = new SolidBrush(idID.TextSearchResultColor))
                {
                    using (GraphicsPath path = new GraphicsPath())
                    {
                        // Winding fill makes overlapping rectangles fill solid. With Alternate
                        // fill, the overlaps would be left unfilled.
                        path.FillMode = FillMode.Winding;
                        for (int i = 0; i < this.currentReason.Count; i++)
                        {
                            Rectangle bounds = this.NavigateConfig(this.currentReason[i].TypographicVisualBounds);
                            bounds.X += this.urlHandle;
                            bounds.Y += this.previousNode;
                            // The intersection keeps drawing within the requested area, and empty
                            // results are skipped so they add nothing to the path.
                            bounds.Intersect(lastPath);
                            if (!bounds.IsEmpty)
                            {
                                path.AddRectangle(bounds);
                            }
                        }

                        lastFont.FillPath(brush, path);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Replaces the highlights with a single result. It always returns false.
        /// </summary>
        internal bool UnregisterFunction(MivaFen.View.Content.PdfVisualTextSearchResult lastFont)
        {
            this.currentReason.Clear();
            this.currentReason.Add(lastFont);
            return false;
        }

        /// <summary>
        /// Replaces the highlights with the given list. The list's contents are copied, so the
        /// caller's list is not kept.
        /// </summary>
        internal void ChangeCommand(List<MivaFen.View.Content.PdfVisualTextSearchResult> lastFont)
        {
            this.currentReason.Clear();
            this.currentReason.AddRange(lastFont);
        }

        /// <summary>
        /// Removes all highlights. The next repaint of the page draws none.
        /// </summary>
        internal void ViewNetwork()
        {
            this.currentReason.Clear();
        }

        /// <summary>
        /// Disposal runs only once, guarded by the inherited lastFont flag rather than the
        /// parameter. It disposes and clears every frame's tiles, then detaches and disposes every
        /// annotation.
        /// </summary>
        protected override void QuoteDeployment(bool lastFont)
        {
            if (!this.lastFont)
            {
                foreach (var syncObject in this.wrapperMap)
                {
                    foreach (KeyValuePair<long, SymbolFactory> widget in syncObject)
                    {
                        widget.Value.Dispose();
                    }

                    syncObject.Clear();
                }

                int syncObject_;
                for (syncObject_ = 0; syncObject_ < this.lineHandle.Count; syncObject_++)
                {
                    this.lineHandle[syncObject_].SplitAssistant = null;
                    this.lineHandle[syncObject_].Dispose();
                }

                this.lineHandle.Clear();
                // After this the annotation list is null, so members that read lineHandle are not
                // usable on a disposed page.
                this.lineHandle = null;
                this.lastFont = true;
            }
        }
    }
}
