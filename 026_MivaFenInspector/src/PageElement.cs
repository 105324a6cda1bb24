/*
 * Represents one item placed on a viewer page and draws it as a grid of ViewTile images, which are
 * kept per slot in tileSlots. SetZoom works out the item's pixel size and position from its
 * partition's bounds and records that size as the baseline for later scaling. UpdateTiles builds
 * the tiles that overlap a view rectangle, hands cached tiles it no longer wants back to the tile
 * manager's cache, and asks GetTiles for the rest. Paint and DeployNode draw the current slot's
 * tiles, offset by the page position, with DeployNode able to scale them by the factors that
 * NavigateActivity computes. ShowServer runs NavigateActivity, ClearSlot and UpdateTiles in that
 * order to reload a slot, and EditStream chooses a subclass from the invoker's StoreContext.
 */
namespace MivaFen.Inspector
{
    /// <summary>
    /// A tiled view item tied to a ViewerPage and a ContextInvoker; coordinates in x and y are
    /// relative to the page, so every hit test and draw adds page.X and page.Y.
    /// </summary>
    internal class PageElement: TiledViewItem
    {
        private bool lineHeader;
        protected ViewerPage page;
        protected ContextInvoker nameCount;
        /// <summary>
        /// Ratio of two SaveAspect values, fixed in the constructor and exposed read-only through
        /// CleanSolution.
        /// </summary>
        private double currentCategory;
        /// <summary>
        /// Width recorded by SetZoom or by NavigateActivity(true); NavigateActivity divides the
        /// current width by it to get windowSet.
        /// </summary>
        private int currentSyncObject;
        /// <summary>
        /// Height baseline, paired with currentSyncObject and used to derive captionCache.
        /// </summary>
        private int pathCount;
        /// <summary>
        /// Horizontal scale that DeployNode applies to tile positions and sizes when it draws
        /// scaled.
        /// </summary>
        private double windowSet;
        /// <summary>
        /// Vertical scale, the counterpart of windowSet.
        /// </summary>
        private double captionCache;
        /// <summary>
        /// When true, Paint and DeployNode draw the selection handles over the tiles; exposed as
        /// UncheckAction.
        /// </summary>
        private bool lastUrl;
        /// <summary>
        /// Makes FormatTeltanex take the handles index from CheckAddin instead of a SaveLine value;
        /// exposed as GenerateBuilder.
        /// </summary>
        private bool childContainer;
        /// <summary>
        /// Only stored and returned through ReduceOptions.
        /// </summary>
        private object keywordsLength;
        /// <summary>
        /// Protected, so instances come from subclasses or from the default case of EditStream.
        /// </summary>
        protected PageElement(ContextInvoker lineAvailable, ViewerPage managerInitialized)
        {
            page = managerInitialized;
            nameCount = lineAvailable;
            // Both scale factors start from the same AttachDrive value, and SetZoom resets them
            // the same way.
            windowSet = captionCache = PaneManagerContextEditor.AttachDrive(13892);
            lineHeader = PaneManagerContextEditor.SaveLine(13900) != 0;
            currentCategory = lineAvailable.SaveAspect.ToggleDatabase / lineAvailable.SaveAspect.EditConfig;
        }

        internal ViewerPage Page { get { return page; } set { page = value; } }
        internal ContextInvoker ResolveXmlFile { get { return nameCount; } set { nameCount = value; } }
        internal double CleanSolution { get { return currentCategory; } }
        /// <summary>
        /// Turns the page-relative x into a view coordinate by adding the page offset.
        /// </summary>
        internal int AbsoluteX { get { return x + page.X; } }
        internal int AbsoluteY { get { return y + page.Y; } }
        /// <summary>
        /// Asks the partition for the tree of the search control, then keeps only that tree's two
        /// extents (AttachDrive minus SaveLine, ToggleDatabase minus RebuildAddin) and builds a new
        /// tree from them and two AttachDrive values.
        /// </summary>
        internal override ResourceTree BuildBitmap
        {
            get
            {
                PaneInvoker partition = nameCount.OpenQueue.FormatPartition;
                ResourceTree tree = partition.PublishNode(nameCount.OpenQueue.SearchControl);
                tree = new
                ResourceTree(PaneManagerContextEditor.AttachDrive(13520), PaneManagerContextEditor.AttachDrive(13528), tree.AttachDrive - tree.SaveLine, tree.ToggleDatabase - tree.RebuildAddin);
                return tree;
            }
        }

        internal override int CloneMenuItem { get { return nameCount.OpenQueue.FormatPartition.CleanComponent; } }
        internal bool UncheckAction { get { return lastUrl; } set { lastUrl = value; } }
        internal bool GenerateBuilder { get { return childContainer; } set { childContainer = value; } }
        internal object ReduceOptions { get { return keywordsLength; } set { keywordsLength = value; } }
        /// <summary>
        /// Sets the scale factors as the ratio of the current size to the recorded baseline. If the
        /// baseline width is 200 and width is now 300, windowSet becomes 1.5. The ratios are taken
        /// before the baseline changes, so a call with true still measures against the old size and
        /// then makes the current size the new baseline.
        /// </summary>
        internal void NavigateActivity(bool lineAvailable)
        {
            windowSet = (double)width / (double)currentSyncObject;
            captionCache = (double)height / (double)pathCount;
            if (lineAvailable)
            {
                currentSyncObject = width;
                pathCount = height;
            }

        }

        internal void PublishNode()
        {
            lineHeader = PaneManagerContextEditor.SaveLine(13536) != 0;
        }

        /// <summary>
        /// Tests the item's absolute rectangle against a rectangle whose origin comes from SaveLine
        /// values and whose size is the given width and height.
        /// </summary>
        internal override bool IsInView(int lineAvailable, int managerInitialized)
        {
            return TiledViewItem.
                          Intersects(page.X + x, page.Y + y,
                                        width, height, PaneManagerContextEditor.SaveLine(13540), PaneManagerContextEditor.SaveLine(13544),
                                        lineAvailable, managerInitialized);
        }

        /// <summary>
        /// Does nothing unless childAddress is set. Otherwise it draws each tile of CurrentSlot at
        /// its unscaled size, skips tiles that have no Buffer, and then draws the handles on top.
        /// </summary>
        internal override void Paint(System.Drawing.Graphics lineAvailable)
        {
            if (this.childAddress == false) { }

            else
            {
                int device = CurrentSlot();
                foreach (var entry in tileSlots[device])
                {
                    ViewTile editor = entry.Value;
                    if (entry.Value.Buffer != null)
                    {
                        // Here the offset comes from the properties X and Y, not from
                        // the fields x and y as in the other drawing paths.
                        lineAvailable.DrawImageUnscaled((System.Drawing.Image)entry.Value.Buffer.
                                                                                                    Bitmap,
                                                                  page.X + X +
                                                                  editor.X, page.Y +
                                                                                        Y +
                                                                                        editor.Y);
                    }
                }

                // The handles are drawn after the tiles so that tiles cannot cover them.
                if (lastUrl == true)
                {
                    FormatTeltanex(lineAvailable, GenerateBuilder);
                }
            }
        }

        /// <summary>
        /// The third argument chooses scaled or unscaled drawing; in both modes a tile is tested
        /// against the clip rectangle at the position where it would actually be drawn.
        /// </summary>
        internal void DeployNode(System.Drawing.Graphics lineAvailable, System.Drawing.Rectangle managerInitialized, bool activeMessage)
        {
            if (this.childAddress == false) { }

            else
            {
                int device = CurrentSlot();
                if (activeMessage)
                {
                    foreach (var entry in tileSlots[device])
                    {
                        // In scaled mode a tile's offset is multiplied by windowSet before the
                        // item and page offsets are added. With windowSet 2 and a tile X of 256,
                        // left is page.X + x + 512 plus the AttachDrive term, truncated to int.
                        int left = page.X + x + (int)(windowSet *
                                                                                     entry.Value.X +
                                                                                      PaneManagerContextEditor.AttachDrive(13608));
                        int top = page.Y + y + (int)(captionCache *
                                                                                    entry.Value.Y +
                                                                                    PaneManagerContextEditor.AttachDrive(13616));
                        int width = (int)(windowSet * entry.Value.Width + PaneManagerContextEditor.AttachDrive(13624));
                        int height = (int)(captionCache * entry.Value.Height + PaneManagerContextEditor.AttachDrive(13632));
                        // If the tile rectangle misses the clip rectangle, a SaveLine value alone
                        // decides whether to draw. Otherwise the tile is drawn, stretched to width
                        // and height, only when its Buffer is not null.
                        if ((!managerInitialized.
                                IntersectsWith(new System.Drawing.
                                                         Rectangle(left, top,
                                                         width, height)) ? PaneManagerContextEditor.SaveLine(13640) : entry.Value.Buffer != null ? 1 : 0) != 0) { lineAvailable.DrawImage((System.Drawing.Image)entry.Value.Buffer.Bitmap, left, top, width, height); }
                    }
                }
                else
                {
                    // The unscaled path uses the same clip test, but on the tile's own size and
                    // offset, and draws with DrawImageUnscaled.
                    foreach (var entry in tileSlots[device])
                    {
                        if ((!managerInitialized.IntersectsWith(new System.Drawing.Rectangle(page.X +
                                                                                            x +
                                                                                            entry.Value.X,
                                                                                            page.Y +
                                                                                            y +
                                                                                            entry.Value.Y,
                                                                                            entry.Value.Width,
                                                                                            entry.Value.Height)) ?
                            PaneManagerContextEditor.SaveLine(13644) : entry.Value.Buffer != null ? 1 : 0) != 0) { lineAvailable.DrawImageUnscaled((System.Drawing.Image)entry.Value.Buffer.
                                                                                                                                                                         Bitmap,
                                                                                                                                                   page.X +
                                                                                                                                                   x +
                                                                                                                                                   entry.Value.X,
                                                                                                                                                   page.Y +
                                                                                                                                                   y +
                                                                                                                                                   entry.Value.Y); }
                    }
                }
                if (lastUrl == true)
                {
                    FormatTeltanex(lineAvailable, GenerateBuilder);
                }
            }
        }

        /// <summary>
        /// Picks the handles index, either CheckAddin when childContainer is set or a SaveLine
        /// value, and draws those handles over the item's full rectangle at page.X + X and page.Y +
        /// Y.
        /// </summary>
        protected virtual void FormatTeltanex(System.Drawing.Graphics lineAvailable, bool managerInitialized)
        {
            if (this.childAddress == false) { }

            else
            {
                int index = childContainer == true ? CheckAddin() : PaneManagerContextEditor.SaveLine(13652);
                SelectionHandles stub = view.GetSelectionHandles(index);
                stub.Draw(lineAvailable, new System.Drawing.Rectangle(page.X + X, page.Y + Y, width, height), view.RegisterMenuItem);
            }
        }

        /// <summary>
        /// An empty virtual method here; it only does something in subclasses that override it.
        /// </summary>
        protected virtual void LoadCommand(System.Collections.Generic.IEnumerable<ViewTile> lineAvailable) {
        }

        /// <summary>
        /// Re-lays out the item for a zoom level: it records zoom, computes bounds from the
        /// partition's tree using SaveMemory times the given factor on both axes, and places the
        /// item with page.PageToPixels.
        /// </summary>
        internal override void SetZoom(int lineAvailable, double managerInitialized)
        {
            // Each re-layout advances version.
            version += PaneManagerContextEditor.SaveLine(13656);
            zoom = lineAvailable;
            PaneInvoker partition = nameCount.OpenQueue.FormatPartition;
            NetworkScope scope = nameCount.OpenQueue.SearchControl;
            ResourceTree tree = partition.PublishNode(scope);
            // EditSymbol returns an array of bounds; width and height are differences between two
            // of its entries, and two other entries give the image origin.
            int[] bounds = SelectionCollection.EditSymbol(tree, partition.CleanComponent, partition.SaveMemory * managerInitialized, partition.SaveMemory * managerInitialized);
            width = bounds[PaneManagerContextEditor.SaveLine(13660)] - bounds[PaneManagerContextEditor.SaveLine(13664)];
            // Recording the new width as the baseline means NavigateActivity afterwards measures
            // against this layout rather than an older one.
            currentSyncObject = width;
            height = bounds[PaneManagerContextEditor.SaveLine(13668)] - bounds[PaneManagerContextEditor.SaveLine(13672)];
            pathCount = height;
            imageOriginX = bounds[PaneManagerContextEditor.SaveLine(13676)];
            imageOriginY = bounds[PaneManagerContextEditor.SaveLine(13680)];
            System.Drawing.Point location = page.PageToPixels(scope.ReplaceComponent, scope.AttachDrive);
            x = location.X;
            y = location.Y;
            // Scales go back to their starting value because the freshly computed size is now the
            // baseline.
            windowSet = captionCache = PaneManagerContextEditor.AttachDrive(13684);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ?:, this reads (inside horizontally and y at or
        /// below the top) ? y above the bottom : SaveLine(13692) != 0. So any point failing the
        /// first three tests gets the SaveLine result.
        /// </summary>
        internal override bool Contains(int lineAvailable, int managerInitialized)
        {
            return lineAvailable >= (page.X + x) && lineAvailable < (page.X + x + width) && managerInitialized >= (page.Y + y) ? managerInitialized < (page.Y + y + height) : PaneManagerContextEditor.
            SaveLine(13692) != 0;
        }

        /// <summary>
        /// True when the given rectangle overlaps the item's absolute rectangle.
        /// </summary>
        internal virtual bool IncreaseDockingPane(System.Drawing.Rectangle lineAvailable) {
            return
                TiledViewItem.Intersects(lineAvailable.Left, lineAvailable.Top, lineAvailable.Width,
                                          lineAvailable.Height, page.X + x,
                                          page.Y + y, width, height);
        }

        /// <summary>
        /// Arguments are the slot, a value passed on to each ViewTile, and the width and height of
        /// the area tiles must intersect. Tiles are built for a grid over the item, the slot's
        /// cache is reconciled with them, and only the tiles still missing are loaded.
        /// </summary>
        internal override void UpdateTiles(int lineAvailable, int managerInitialized, int activeMessage, int lastPropStore)
        {
            DiskScope retrieveUnusedVitem = page.View;
            System.Collections.Generic.Dictionary<long, ViewTile> tiles = new System.Collections.Generic.Dictionary<long, ViewTile>();
            // Rows and columns come from integer division of the height and width after they are
            // adjusted by SaveLine values.
            int rows = (height + PaneManagerContextEditor.SaveLine(13696) - PaneManagerContextEditor.SaveLine(13700)) / PaneManagerContextEditor.SaveLine(13704);
            int columns = (width + PaneManagerContextEditor.SaveLine(13708) - PaneManagerContextEditor.SaveLine(13712)) / PaneManagerContextEditor.SaveLine(13716);
            for (int row = PaneManagerContextEditor.SaveLine(13720); row < rows; row+= PaneManagerContextEditor.SaveLine(13756)) {
                for (int column = PaneManagerContextEditor.SaveLine(13724); column < columns; column += PaneManagerContextEditor.SaveLine(13752))
                {
                    int offsetX = column * PaneManagerContextEditor.SaveLine(13728);
                    int offsetY = row * PaneManagerContextEditor.SaveLine(13732);
                    // Math.Min clips edge tiles to the item. With width 600 and a tile at offsetX
                    // 512, the width left is 88, which is used whenever the limit is larger.
                    int tileWidth = System.Math.Min(width - offsetX, PaneManagerContextEditor.SaveLine(13736));
                    int tileHeight = System.Math.Min(height - offsetY, PaneManagerContextEditor.SaveLine(13740));
                    if (TiledViewItem.Intersects(page.X + x + offsetX,
                                                                 page.Y + y + offsetY, tileWidth,
                                                                 tileHeight, PaneManagerContextEditor.SaveLine(13744), PaneManagerContextEditor.SaveLine(13748),
                                                                 activeMessage, lastPropStore))
                    {
                        // Only tiles that intersect the requested area are built; the others are
                        // never created or loaded.
                        ViewTile tile = new
                        ViewTile(this, lineAvailable, managerInitialized, row, column, tileWidth, tileHeight);
                        // Dictionary.Add throws on a duplicate key, so each tile built in this
                        // pass must have a distinct Key.
                        tiles.Add(tile.Key, tile);
                    }
                }
            }

            // The keys array holds the cached key set and then the new key set, so it is sized for
            // the larger of the two.
            int count = System.Math.Max(tileSlots[lineAvailable].Count, tiles.Count);
            // When count does not exceed this threshold, reconciliation is skipped and every tile
            // built is passed to GetTiles.
            if (count > PaneManagerContextEditor.SaveLine(13760))
            {
                long[] keys = new long[count];
                // Keys are copied out first because the loop removes entries from the same
                // dictionary, and changing a Dictionary while enumerating its Keys would throw.
                tileSlots[lineAvailable].Keys.CopyTo(keys, PaneManagerContextEditor.SaveLine(13764));
                int index = tileSlots[lineAvailable].Count - PaneManagerContextEditor.SaveLine(13768);

                for (; (index < PaneManagerContextEditor.SaveLine(13780) ? 1 : 0) == PaneManagerContextEditor.SaveLine(13784); index-= PaneManagerContextEditor.SaveLine(13776))
                {
                    // Cached tiles picked by this ContainsKey test go back to the tile manager's
                    // cache before they are removed, so their buffers are handed back rather than
                    // dropped.
                    if ((tiles.ContainsKey(keys[index]) ? 1 : 0) == PaneManagerContextEditor.SaveLine(13772))
                    {
                        retrieveUnusedVitem.TileManager.Cache.Return(tileSlots[lineAvailable][keys[index]]);
                        tileSlots[lineAvailable].Remove(keys[index]);
                    }
                }

                // The new keys go into the same array for the same reason: the next loop removes
                // entries from tiles.
                tiles.Keys.CopyTo(keys, PaneManagerContextEditor.SaveLine(13788));
                int keyIndex = tiles.Count - PaneManagerContextEditor.SaveLine(13792);
                for (; (keyIndex < PaneManagerContextEditor.SaveLine(13800) ? 1 : 0) == PaneManagerContextEditor.SaveLine(13804); keyIndex-= PaneManagerContextEditor.SaveLine(13796))
                {
                    // Tiles that are already cached are dropped from the request, so only the
                    // missing ones are passed to GetTiles.
                    if (tileSlots[lineAvailable].ContainsKey(keys[keyIndex])) { tiles.Remove(keys[keyIndex]); }
                }
            }
            // Scale for loading comes from the view's CloneMemory and BaseDpi, each divided by an
            // AttachDrive value.
            double scaleX = retrieveUnusedVitem.CloneMemory / PaneManagerContextEditor.AttachDrive(13808) * retrieveUnusedVitem.BaseDpi / PaneManagerContextEditor.AttachDrive(13816);
            double scaleY = retrieveUnusedVitem.CloneMemory / PaneManagerContextEditor.AttachDrive(13824) * retrieveUnusedVitem.BaseDpi / PaneManagerContextEditor.AttachDrive(13832);
            System.Collections.Generic.Dictionary<long, ViewTile> loaded = retrieveUnusedVitem.TileManager.GetTiles(tiles, dataHeader, lineAvailable, scaleX, scaleY);
            foreach (var pair in loaded)
            {
                // The indexer stores loaded tiles and replaces any entry with the same key, where
                // Add would throw.
                tileSlots[lineAvailable][pair.Key] = pair.Value;
            }
        }

        /// <summary>
        /// Empties a slot: every tile goes back to the cache before Clear drops the references,
        /// then dataHeader.AttachDrive is called with the slot.
        /// </summary>
        internal override void ClearSlot(int lineAvailable)
        {
            DiskScope retrieveUnusedVitem = page.View;
            foreach (var entry in tileSlots[lineAvailable]) {
                retrieveUnusedVitem.TileManager.Cache.Return(entry.Value);
            }
            tileSlots[lineAvailable].Clear();
            dataHeader.AttachDrive(lineAvailable);
        }

        /// <summary>
        /// Tests a single tile, shifted by the item and page offsets, against the area anchored by
        /// the two SaveLine values.
        /// </summary>
        internal override bool IsTileInView(ViewTile lineAvailable, int managerInitialized, int activeMessage)
        {
            return TiledViewItem.
                            Intersects(lineAvailable.X + x + page.X,
                                       lineAvailable.Y + y + page.Y,
                                        lineAvailable.Width, lineAvailable.Height, PaneManagerContextEditor.SaveLine(13840), PaneManagerContextEditor.SaveLine(13844),
                                       managerInitialized,
                                        activeMessage);
        }

        /// <summary>
        /// Runs only when dataHeader.NavigateXmlFile exceeds a SaveLine threshold, and disposes
        /// each tile whose dataHeader.ReplaceComponent result matches a SaveLine value.
        /// </summary>
        protected override void ChangeDomain(System.Collections.Generic.IEnumerable<ViewTile> lineAvailable, bool managerInitialized, int activeMessage)
        {
            if (dataHeader.NavigateXmlFile > PaneManagerContextEditor.SaveLine(13848))
            {
                foreach (ViewTile editor in lineAvailable)
                {
                    if ((dataHeader.ReplaceComponent(editor) ? 1 : 0) == PaneManagerContextEditor.SaveLine(13852))
                    {
                        editor.Dispose();
                    }
                }
            }
        }
        internal void RegisterProcess() {
        }
        internal void DisableToolbar() {
        }
        /// <summary>
        /// Reloads a slot. The version advances only when the slot equals a SaveLine value; then
        /// the scales are updated and the slot is emptied before UpdateTiles runs. Because the slot
        /// is already empty, UpdateTiles finds nothing cached and requests every visible tile.
        /// </summary>
        internal void ShowServer(int lineAvailable)
        {
            if (lineAvailable == PaneManagerContextEditor.SaveLine(13860)) {
                version += PaneManagerContextEditor.SaveLine(13864);
            }
            NavigateActivity(PaneManagerContextEditor.SaveLine(13868) != 0);
            ClearSlot(lineAvailable);
            // The tile manager receives the invoker's ExtractOutline before the tiles are rebuilt.
            view.TileManager.ReduceDialog(nameCount.ExtractOutline);
            lineHeader = PaneManagerContextEditor.SaveLine(13872) != 0;
            // The reload uses the visible size of view as the area to test each tile against.
            UpdateTiles(lineAvailable, view.CloneMemory, view.ViewSize.Width, view.ViewSize.Height); 
        }

        /// <summary>
        /// Index of the selection handles used when childContainer is set and when hit testing;
        /// subclasses can override it.
        /// </summary>
        protected virtual int CheckAddin() {
            return PaneManagerContextEditor.SaveLine(13876); 
        }
        /// <summary>
        /// Hit-tests the handles at CheckAddin's index whatever childContainer holds, so it can use
        /// a different index from the one FormatTeltanex draws.
        /// </summary>
        internal virtual ProcessInfo NavigateAssembly(int lineAvailable, int managerInitialized, System.Drawing.Rectangle activeMessage)
        {
            return view.GetSelectionHandles(CheckAddin()).HitTest(lineAvailable, managerInitialized, activeMessage);
        }
        /// <summary>
        /// The base type returns null for any argument.
        /// </summary>
        internal virtual PointerTool FreeActivator(object lineAvailable) {
            return null;
        }

        /// <summary>
        /// Creates the PageElement subclass that matches the invoker's OpenQueue.ChangeDevice. Each
        /// case casts with as, which gives null instead of throwing when the invoker has some other
        /// type. Contexts with no case get a plain PageElement.
        /// </summary>
        internal static PageElement EditStream(ContextInvoker lineAvailable, ViewerPage managerInitialized)
        {
            PageElement result = null; StoreContext context = lineAvailable.OpenQueue.ChangeDevice;
            switch (context)
            {
                case StoreContext.managerInitialized: result = new SymbolList(lineAvailable as DomainLayout, managerInitialized); break;

                case StoreContext.lastPropStore: result =
                                                new
                                                WindowStack(lineAvailable as StreamSite, managerInitialized); break;

                case StoreContext.activeManager: result = new DatabaseEventArgs(lineAvailable as ToolbarTable, managerInitialized); break;
                // Both contexts share one subclass.
                case StoreContext.messageCollection:
                case StoreContext.rootWindow: result = new ViewFactory(lineAvailable as MenuItemEventArgs, managerInitialized);
                                                                       break;
                case StoreContext.lockMap: result = new GroupType(lineAvailable as DriveEditor, managerInitialized);
                                                                       break;
                case StoreContext.childVariable: result =
                                                new
                                                ProjectEventArgs(lineAvailable as FileScope, managerInitialized); break;
                case StoreContext.addressAvailable: result = new LineElement(lineAvailable as OptionsStack, managerInitialized); break;
                case StoreContext.rootUri: result =
                                                new SelectionSite(lineAvailable as EditorService, managerInitialized); break;

                // These three contexts all produce a ToolboxContext.
                case StoreContext.dataHeader:
                case StoreContext.categorySet:
                case StoreContext.sessionDisposed: result =
                                                new ToolboxContext(lineAvailable as SelectionAttribute, managerInitialized);
                                                                          break;
                case StoreContext.currentName: result =
                                                new
                                                ContextDictionary(lineAvailable as TextFileDesigner, managerInitialized);

                                                                          break;
                case StoreContext.activeMessage: result =
                                                new ComponentService(lineAvailable as DiskQueue, managerInitialized);


                                                break;
                // This context is split further on the resource type reached through the
                // dictionary: three types give an IconProvider and any other gives a ProcessSet.
                case StoreContext.categoryEnabled:
                    VectorDictionary dictionary = lineAvailable as VectorDictionary;ResourceType resourceType = dictionary.CloneMenuItem.RegisterMenuItem.ChangeDomain;
                    switch (resourceType) {
                        case ResourceType.activeMessage:
                        case ResourceType.lastPropStore:
                        case ResourceType.managerInitialized:
                            result = new IconProvider(dictionary as SolutionLoader, managerInitialized);
                            break;
                        default:
                            result = new ProcessSet(dictionary, managerInitialized);
                            break;
                    }

                    break;
                default: result = new PageElement(lineAvailable, managerInitialized); break;

            }
            return           result;
        }
    }
}
