/*
 * Caches per-page document views and rendered pixel tiles, and batches the tiles that still need
 * drawing into background render jobs. Each tile carries a 64-bit key that packs its grid
 * position, group and page fields. DeploymentSettings.SplitSolution sends every requested tile
 * through the ClientEditor cache. That reuses a tile, recycles one of the same size, or hands the
 * request back as is. Tiles still flagged ChangePage are merged into one bounding box over a
 * shared int buffer and queued on MemorySerializer. Callbacks subscribed to its events clear the
 * flags and return the tiles to the cache.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using MivaFen.Annotations;
using MivaFen.Rendering;

namespace MivaFen.View.Win
{
    class FunctionLayout
    {
        private const string key = "15.1.1";
        internal const string text = "15.1.1.0";

        internal const string construct = "15.1.1"
;
    }
    /// <summary>
    /// Least-recently-used map from a PdfPage to its OutlineResolver, where recency is the
    /// DateTime.Now.Ticks value stamped on each insert or lookup; capacity starts at 32 and is read
    /// and set through DisconnectToolbar.
    /// </summary>
    class ControlDesigner
    {
        // maximum number of cached document views
        private int poolSize = 32;

        // cached document views
        private Dictionary<PdfPage, ActivatorOptions> cache = new Dictionary<PdfPage, ActivatorOptions>();

        internal ControlDesigner()
        {
        }

        /// <summary>
        /// Changing the capacity shrinks nothing by itself, because eviction only runs when
        /// CleanSelection inserts a new page, and then it removes a single entry.
        /// </summary>
        internal int DisconnectToolbar { get { return this.poolSize; } set { this.poolSize = value; } }

        /// <summary>
        /// Stores the view for a page: an existing entry gets the new view and a fresh timestamp
        /// with no eviction, while a new page is wrapped in ActivatorOptions and may push the map
        /// one over capacity.
        /// </summary>
        internal void CleanSelection(PdfPage page, OutlineResolver documentView)
        {
            if (cache.ContainsKey(page))
            {
                cache[page].key = documentView;
                cache[page].text = DateTime.Now.Ticks;
            }
            else
            {
                var newDocumentView = new ActivatorOptions(documentView);
                newDocumentView.text = DateTime.Now.Ticks;

                cache[page] = newDocumentView;

                // One linear scan finds the entry with the smallest timestamp and removes it; with
                // capacity 32, the 33rd distinct page evicts whichever page was stored or read
                // least recently.
                if (cache.Count > poolSize)
                {
                    var minDvTime = long.MaxValue;
                    PdfPage firstDocument = null;

                    foreach (var dv in cache)
                    {
                        // The comparison is strict, so when several entries share the same tick,
                        // the first one met in dictionary order is evicted.
                        if (dv.Value.text < minDvTime)
                        {
                            minDvTime = dv.Value.text;
                            firstDocument = dv.Key;
                        }
                    }

                    if (firstDocument != null)
                    {
                        cache.Remove(firstDocument);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached view and refreshes its timestamp so it counts as recently used, or
        /// returns null when the page is not cached.
        /// </summary>
        internal OutlineResolver ClearAction(PdfPage page)
        {
            OutlineResolver documentView = null;

            if (cache.ContainsKey(page))
            {
                var dv = cache[page];
                dv.text = DateTime.Now.Ticks;

                documentView = dv.key; ;
            }

            return documentView;
        }

        internal void DisconnectGroup(PdfPage page)
        {
            if (cache.ContainsKey(page))
            {
                cache.Remove(page);
            }
        }

        /// <summary>
        /// Before the map is emptied, each cached view has its DisconnectGroup collection cleared
        /// and its FreeSelection member set to null.
        /// </summary>
        internal void FreeSelection()
        {
            foreach (var item in cache)
            {
                item.Value.key.DisconnectGroup.Clear();
                item.Value.key.FreeSelection = null;
            }

            cache.Clear();
        }

        class ActivatorOptions
        {
            internal OutlineResolver key;

            internal long text;

            internal ActivatorOptions(OutlineResolver key)
            {
                this.key = key;
            }
        }
    }
    /// <summary>
    /// Holds a synchronization context, a page, an annotation and a view as read-only values, plus
    /// a settable exception and flag.
    /// </summary>
    internal class BuilderFactory
    {
        private System.Threading.SynchronizationContext notifyPage;
        private PdfPage queryConfig;
        private PdfAnnotation matchLine;
        private OutlineResolver eventAssembly;
        private System.Exception channelToken;
        internal BuilderFactory(System.Threading.SynchronizationContext notifyPage, PdfPage queryConfig, PdfAnnotation matchLine, OutlineResolver eventAssembly)
        {
            this.notifyPage = notifyPage;
            this.queryConfig = queryConfig;
            this.matchLine = matchLine;
            this.eventAssembly = eventAssembly;
            // The HideDatabase flag starts as true for every new instance.
            queryDevice = true;
        }
        internal System.Threading.SynchronizationContext FreeSelection
        {
            get
            {
                return notifyPage;
            }
        }
        internal PdfPage BuildControl
        {
            get
            {
                return queryConfig;
            }
        }
        internal PdfAnnotation CopyTextFile
        {
            get
            {
                return matchLine;
            }
        }
        internal OutlineResolver SplitSolution
        {
            get
            {
                return eventAssembly;
            }
        }
        internal System.Exception ProcessFunction
        {
            get
            {
                return channelToken;
            }
            set
            {
                channelToken = value;
            }
        }
        private bool queryDevice;
        internal bool HideDatabase
        {
            get
            {
                return queryDevice;
            }
            set
            {
                queryDevice = value;
            }
        }
    }
    /// <summary>
    /// One rendered tile: a packed 64-bit key, a source object, a pixel size, a stamp compared on
    /// cache hits, and an optional SolutionDesigner bitmap created by ExitIcon and released by
    /// ProcessOutline.
    /// </summary>
    internal class AssemblyToken : IDisposable
    {
        internal const int defaultRef = 512;

        /// <summary>
        /// These private values equal the masks and shift amounts written as literals in the key
        /// getters below: 255, 65535, 16777215 and 127 are field masks; 8, 16, 32 and 56 are
        /// shifts.
        /// </summary>
        private const int rendererObject = 255;

        private const int releaseOptions = 8;

        private const int filterValue = 16;

        private const int offerList = 65535;

        private const int handleToken = 32;
        private const int findFolder = 16777215;
        private const int runRef = 56;
        private const int forceList = 127;

        internal const int executeList = 63;

        internal const int eventList = 1;

        private OutlineLoader map;
        private int hideObject;
        private long builtProcess;
        private int fileConnection;
        private int nodeEntry;
        private bool visiblePath;
        private int[] newImage;
        private bool resolveOffer;
        private bool touchCore;
        private SolutionDesigner expandLine;
        /// <summary>
        /// Width and height are the pixel size used for bitmap creation, row copies and size
        /// matching in the cache; the other arguments go into the packed key.
        /// </summary>
        internal AssemblyToken(ConditionHelper page, int xmin, int ymin, int orgWidth, int orgHeight, int width, int height)
        {
            map = page;

            fileConnection = width;
            nodeEntry = height;

            visiblePath = true;

            // Layout of the key: bit 63 holds the low bit of xmin, bits 56-62 the page's
            // ReplaceLine.ViewEditor, bits 32-55 the group read by ClearClient, bits 16-31 ymin,
            // bits 8-15 orgWidth and bits 0-7 orgHeight; nothing is masked before the OR, so each
            // value must fit its slot.
            builtProcess = (long)xmin << 63 | (long)page.ReplaceLine.ViewEditor << 56;
            // Example: ViewEditor 2, group 5, ymin 0, orgWidth 3, orgHeight 1 gives
            // 0x0200000500000301, which reads back as CloseNode 2, ClearClient 5, AllocateDevice 3
            // and AttachPath 1.
            builtProcess = builtProcess | (long)page.ExitTextFile.DisconnectGroup << 32 | (long)ymin << 16 | (long)orgWidth << 8 | orgHeight;

            // This stamp is compared in ClientEditor.CopyTextFile; a cached tile under the same
            // key is reused only when its stamp matches the request's.
            hideObject = page.NavigateTeltanex;
        }
        internal AssemblyToken(BookmarkCollection page, int xmin, int ymin, int orgWidth, int orgHeight, int width, int height)
        {
            map = page;

            fileConnection = width;
            nodeEntry = height;

            visiblePath = true;

            builtProcess = (long)xmin << 63 | (long)page.OpenEmulator.ReplaceLine.ViewEditor << 56;
            builtProcess = builtProcess | (long)page.OrderRegistry.SortClient << 32 | (long)ymin << 16 | (long)orgWidth << 8 | orgHeight;

            hideObject = page.NavigateTeltanex;

            visiblePath = true;
        }
        internal OutlineLoader ListImage
        {
            get
            {
                return map;
            }
            set
            {
                map = value;
            }
        }
        internal int SortClient
        {
            get
            {
                return hideObject;
            }
            set
            {
                hideObject = value;
            }
        }
        internal long ListTextFile
        {
            get
            {
                return builtProcess;
            }
        }
        /// <summary>
        /// Reads bit 63; when it is 1 the whole key is negative as a long.
        /// </summary>
        internal int SearchSelection
        {
            get
            {
                return (int)((builtProcess >> 63) & 1);
            }
        }
        internal int CloseNode
        {
            get
            {
                return (int)((builtProcess >> 56) & 127);
            }
        }
        internal int ClearClient
        {
            get
            {
                return (int)((builtProcess >> 32) & 16777215);
            }
        }
        internal int SelectMemory
        {
            get
            {
                return (int)((builtProcess >> 16) & 65535);
            }
        }
        internal int AllocateDevice
        {
            get
            {
                return (int)((builtProcess >> 8) & 255);
            }
        }
        internal int AttachPath
        {
            get
            {
                return (int)(builtProcess & 255);
            }
        }
        /// <summary>
        /// The low key byte times 512 is the tile's left pixel edge in FormatToolbox, and the next
        /// byte times 512 is its top edge; with AttachPath 2 and AllocateDevice 3 the tile starts
        /// at x 1024, y 1536.
        /// </summary>
        internal int EnableEditor
        {
            get
            {
                return AttachPath * defaultRef;
            }
        }
        internal int UncheckConfig
        {
            get
            {
                return AllocateDevice * defaultRef;
            }
        }
        internal int JoinActivator
        {
            get
            {
                return fileConnection;
            }
        }
        internal int AttachActivator
        {
            get
            {
                return nodeEntry;
            }
        }
        internal bool ChangePage
        {
            get
            {
                return visiblePath;
            }
            set
            {
                visiblePath = value;
            }
        }
        internal int[] ClearQueue { get { return newImage; } set { newImage = value; } }
        internal bool UpdateVector { get { return resolveOffer; } }
        internal bool ReduceForm { get { return touchCore; } set { touchCore = value; } }
        /// <summary>
        /// Takes the key, size, source and stamp from another tile but keeps this tile's bitmap, so
        /// a cached tile of matching size can serve a new position without a new allocation.
        /// </summary>
        internal void UncheckToolbox(AssemblyToken other)
        {
            builtProcess = other.ListTextFile;

            fileConnection = other.JoinActivator;
            nodeEntry = other.AttachActivator;

            map = other.ListImage;
            hideObject = other.SortClient;
        }
        ~AssemblyToken()
        {
            ProcessOutline(false);
        }
        public void Dispose()
        {
            ProcessOutline(true);
            GC.SuppressFinalize(this);
        }
        internal SolutionDesigner BatchBuildReference { get { return expandLine; } }
        /// <summary>
        /// Creates the bitmap at this tile's pixel size and the given horizontal DPI; it must run
        /// before BatchBuildFile, which writes through the bitmap's pointer.
        /// </summary>
        internal void ExitIcon(bool unsafeMode, double dpiX, BitmapDesigner accessMode)
        {
            expandLine = new SolutionDesigner(fileConnection, nodeEntry, (float)dpiX, accessMode);

            ReplaceComponent(unsafeMode);
        }
        internal bool DeleteConfig
        {
            get
            {
                return expandLine != null;
            }
        }
        internal void ExitAction()
        {
        }
        internal void EditAddin()
        {
        }
        /// <summary>
        /// Copies a width-by-height block out of a row-major int buffer into the bitmap, one row
        /// per Marshal.Copy; gpLine is the source row length, currentEntry the x offset and
        /// checkManager the y offset.
        /// </summary>
        internal void BatchBuildFile(int[] zone, int currentEntry, int checkManager, int gpLine)
        {
            for (var j = 0; j < nodeEntry; j++)
            {
                // The destination is packed at 4 bytes per int: with width 512, currentEntry 1024,
                // checkManager 0 and gpLine 2048, row 1 reads from index 3072 and writes at byte
                // offset 2048.
                Marshal.Copy(zone, (j + checkManager) * gpLine + currentEntry, IntPtr.Add(expandLine.DisconnectGroup, j * fileConnection * 4), fileConnection);
            }
        }
        /// <summary>
        /// Frees the bitmap once and sets the flag read as UpdateVector; ClientEditor.BuildControl
        /// refuses to cache a tile with that flag set.
        /// </summary>
        protected virtual void ProcessOutline(bool disposing)
        {
            if (!resolveOffer)
            {
                if (expandLine != null)
                {
                    expandLine.Dispose();
                    expandLine = null;
                }
                resolveOffer = true;
            }
        }
        internal void ReplaceComponent(bool unsafeMode)
        {
        }
    }
    /// <summary>
    /// Drives tile rendering for one PdfDocumentView: it owns the tile cache, a MemorySerializer
    /// for background jobs, a job counter and an int buffer that is reused from job to job.
    /// </summary>
    internal class DeploymentSettings : IDisposable
    {
        private uint transientConfig;
        private PdfDocumentView tempTimer;
        private MemorySerializer indexContent;
        private int[] runFile;
        private ClientEditor controlContainer;
        internal DeploymentSettings(PdfDocumentView mainForm)
        {
            this.tempTimer = mainForm;

            controlContainer = new ClientEditor();

            // The serializer is given this object and three handlers: rootLog runs HideDatabase,
            // windowMap runs ProcessFunction and activeId runs ChangeContext.
            indexContent = new MemorySerializer(this);
            indexContent.rootLog += HideDatabase;
            indexContent.windowMap += ProcessFunction;
            indexContent.activeId += ChangeContext;

            transientConfig = 0;
        }
        internal PdfDocumentView DisconnectGroup
        {
            get
            {
                return tempTimer;
            }
        }
        internal ClientEditor FreeSelection
        {
            get
            {
                return controlContainer;
            }
        }
        internal MivaFen.Rendering.Core.IGraphicRendererFactory BuildControl
        {
            get
            {
                return indexContent.DetachControl;
            }
            set
            {
                indexContent.DetachControl = value;
            }
        }
        internal bool CopyTextFile
        {
            get
            {
                return indexContent.CleanProcess;
            }
        }
        /// <summary>
        /// Maps each requested tile to the tile to show, keyed by packed key, and queues at most
        /// one render job for all tiles that need drawing; Dictionary.Add throws if two results
        /// share a key.
        /// </summary>
        internal Dictionary<long, AssemblyToken> SplitSolution(Dictionary<long, AssemblyToken> tmpDatas,
                                                        PackageCollection imageNode,
                                                        int listIndex,
                                                        double dpiX,
                                                        double dpiY)
        {
            var finalTiles = new Dictionary<long, AssemblyToken>();
            var extractedTiles = new List<AssemblyToken>();

            foreach (var tmpTile in tmpDatas)
            {
                // The cache returns either a reused tile, a recycled one holding the request's
                // key, or the request itself.
                var extractedTile = controlContainer.CopyTextFile(tmpTile.Value);

                // ChangePage marks a tile that still needs rendering; a tile taken back from the
                // cache keeps the flag it had when cached.
                if (extractedTile.ChangePage)
                {
                    // Tiles for which imageNode.CleanSelection returns true are kept in the result
                    // but are neither queued nor registered with imageNode.
                    if (!imageNode.CleanSelection(tmpTile.Value))
                    {
                        extractedTiles.Add(extractedTile);

                        extractedTile.ExitAction();

                        imageNode.DisconnectToolbar(extractedTile);
                    }

                    finalTiles.Add(extractedTile.ListTextFile, extractedTile);
                }
                else
                {
                    finalTiles.Add(tmpTile.Key, extractedTile);
                }
            }

            if (extractedTiles.Count > 0)
            {
                // The source type of the first queued tile picks the drawing path for the whole
                // batch: a ConditionHelper renders the page itself, and anything else is handled
                // as a BookmarkCollection annotation.
                var firstImage = extractedTiles[0].ListImage as ConditionHelper;

                if (firstImage != null)
                {
                    firstImage.HideQueue();
                }

                var tileBoundary = FormatToolbox(extractedTiles);

                OutlineResolver documentView = null;
                MivaFen.Rendering.PdfRenderList tile = null;

                if (firstImage != null)
                {
                    documentView = tempTimer.Document.FormatToolbox(tempTimer, firstImage.ExitTextFile.Page);

                    tile = documentView.ClearAction;
                } else
                {
                    var view = (extractedTiles[0].ListImage as BookmarkCollection);
                    var page = view.OrderRegistry.VisualPage.Page;
                    var annot = view.OrderRegistry.Annotation;
                    int index = page.Annotations.IndexOf(annot);

                    // The ListTextFile flag is reset after one SplitClient call, so later batches
                    // for the same annotation use FormatToolbox on its page.
                    if (view.OrderRegistry.ListTextFile)
                    {
                        documentView = tempTimer.Document.SplitClient(tempTimer, annot);

                        view.OrderRegistry.ListTextFile = false;
                    } else {
                        documentView = tempTimer.Document.FormatToolbox(tempTimer, page);
                    }

                    // The view list holds two entries per annotation, and listIndex picks one;
                    // annotation index 3 with listIndex 1 reads entry 7.
                    tile = documentView.DisconnectGroup[2 * index + listIndex];
                }

                // The buffer is shared by all jobs from this instance and is replaced only when it
                // is too small for the new box.
                runFile = SplitClient(tileBoundary);
                var tmpData = new BitmapTree(tempTimer.CopyAssistant, extractedTiles, tileBoundary, dpiX, dpiY, documentView, tile, runFile);
                tmpData.DetachControl = listIndex;
                // Each queued job gets the next number from this counter, starting at 0.
                tmpData.BatchBuildAssembly = transientConfig++;

                indexContent.ExitTemplate(tmpData, new PdfDocumentView.ImageTree(tempTimer.ViewEditor, tempTimer.Zoom, tempTimer.FormatAssembly, tempTimer.ConnectRegistry));
            }

            return finalTiles;
        }
        /// <summary>
        /// Has the first tile's source process the batch through EnableDeployment, then offers
        /// every tile of the batch back to the cache.
        /// </summary>
        private void ProcessFunction(object state)
        {
            var tmpData = (BitmapTree)state;

            tmpData.ChangeContext[0].ListImage.EnableDeployment(tmpData.ChangeContext, tmpData.DetachControl);

            controlContainer.FreeSelection(tmpData.ChangeContext);
        }
        /// <summary>
        /// Clears ChangePage and ReduceForm on every tile of the batch before handing the batch to
        /// the source's BatchBuildReference.
        /// </summary>
        private void HideDatabase(object state)
        {
            var tmpData = (BitmapTree)state;
            foreach (var item in tmpData.ChangeContext)
            {
                // ClientEditor.BuildControl skips tiles whose ReduceForm is still set, so a tile
                // re-enters the cache only after this reset.
                item.ChangePage = false;
                item.ReduceForm = false;
            }
            tmpData.ChangeContext[0].ListImage.BatchBuildReference(tmpData.ChangeContext, true, tmpData.DetachControl, tempTimer.DisableReference);
        }
        private void ChangeContext(object state)
        {
            tempTimer.PublishPath();
        }
        /// <summary>
        /// Flags every cached tile whose key group equals the argument for redraw; the tiles stay
        /// cached, and the flag shows on their next request.
        /// </summary>
        internal void BatchBuildAssembly(int activeId)
        {
            controlContainer.SplitSolution(activeId);
        }
        /// <summary>
        /// Disposes every cached tile and empties the cache.
        /// </summary>
        internal void ClearPartition()
        {
            controlContainer.ProcessFunction();
        }
        /// <summary>
        /// Returns the pixel box {minX, minY, maxX, maxY} covering all tiles; two 512-by-512 tiles
        /// with left edges 0 and 512 and top edge 0 give {0, 0, 1024, 512}.
        /// </summary>
        private int[] FormatToolbox(List<AssemblyToken> tmpDatas)
        {
            var minX = int.MaxValue;
            var minY = int.MaxValue;
            var maxX = int.MinValue;
            var maxY = int.MinValue;

            foreach (var tmpData in tmpDatas)
            {
                if (tmpData.EnableEditor < minX)
                {
                    minX = tmpData.EnableEditor;
                }
                if (tmpData.UncheckConfig < minY)
                {
                    minY = tmpData.UncheckConfig;
                }
                if (tmpData.EnableEditor + tmpData.JoinActivator > maxX)
                {
                    maxX = tmpData.EnableEditor + tmpData.JoinActivator;
                }
                if (tmpData.UncheckConfig + tmpData.AttachActivator > maxY)
                {
                    maxY = tmpData.UncheckConfig + tmpData.AttachActivator;
                }
            }

            return new int[] { minX, minY, maxX, maxY };
        }
        /// <summary>
        /// For a 1024-by-512 box, 524288 ints are needed; a smaller buffer is replaced by one of
        /// (1024+256)*(512+256) = 983040 ints, so slightly larger boxes later reuse it.
        /// </summary>
        internal int[] SplitClient(int[] tileBoundary)
        {
            var width = tileBoundary[2] - tileBoundary[0];
            var height = tileBoundary[3] - tileBoundary[1];

            if (runFile == null || runFile.Length < (width * height))
            {
                runFile = new int[(width + 256) * (height + 256)];
            }

            return runFile;
        }

        /// <summary>
        /// Blocks until the serializer sets the event it was given, then detaches the rootLog and
        /// windowMap handlers and disposes the cache and all tiles in it.
        /// </summary>
        public void Dispose()
        {
            var releaseMode = new System.Threading.ManualResetEventSlim(false);

            indexContent.ProcessOutline(releaseMode);
            releaseMode.Wait();

            releaseMode.Dispose();

            indexContent.rootLog -= HideDatabase;
            indexContent.windowMap -= ProcessFunction;

            indexContent = null;

            controlContainer.Dispose();
        }
    }
    /// <summary>
    /// Least-recently-used cache of tiles keyed by packed key, holding at most ClearAction entries
    /// (32 by default); evicted tiles are disposed, and tiles handed out by CopyTextFile are
    /// removed until BuildControl takes them back.
    /// </summary>
    internal class ClientEditor : IDisposable
    {
        private bool releaseTimer;
        private int resultContainer;
        private Dictionary<long, ProjectEditor> visibleActive;
        internal ClientEditor()
        {
            resultContainer = 32;
            visibleActive = new Dictionary<long, ProjectEditor>();
            releaseTimer = false;
        }
        internal int ClearAction { get { return resultContainer; } set { resultContainer = value; } }
        internal int DisconnectGroup { get { return visibleActive.Count; } }
        internal void FreeSelection(List<AssemblyToken> tileQueue)
        {
            foreach (var tmpTile in tileQueue)
            {
                BuildControl(tmpTile);
            }
        }
        /// <summary>
        /// Caches a returned tile with a fresh timestamp, then evicts and disposes the oldest
        /// entries until the count is back within the limit.
        /// </summary>
        internal void BuildControl(AssemblyToken tile)
        {
            // A tile still flagged ReduceForm has not been through HideDatabase, and a disposed
            // tile has no bitmap, so neither is cached.
            if (tile.ReduceForm || tile.UpdateVector)
                return;

            var queueItem = new ProjectEditor(tile);
            queueItem.text = DateTime.Now.Ticks;

            // An entry already stored under this key is replaced without being disposed.
            visibleActive[tile.ListTextFile] = queueItem;

            if (visibleActive.Count > resultContainer)
            {
                while (visibleActive.Count > resultContainer)
                {
                    var minTime = long.MaxValue;
                    var itemId = 0L;

                    foreach (var item in visibleActive)
                    {
                        if (item.Value.text < minTime)
                        {
                            minTime = item.Value.text;
                            itemId = item.Key;
                        }
                    }

                    // Stops when no entry was found. Any key, including zero or negative ones
                    // (keys with bit 63 set are negative), can be evicted here.
                    if (minTime == long.MaxValue)
                        break;

                    tile = visibleActive[itemId].key;
                    tile.Dispose();

                    visibleActive.Remove(itemId);
                }
            }
        }
        /// <summary>
        /// Hands out a tile for a request: a cached tile with the same key and stamp is removed and
        /// returned unchanged; otherwise the result is flagged for rendering and as checked out.
        /// </summary>
        internal AssemblyToken CopyTextFile(AssemblyToken tile)
        {
            AssemblyToken cachedTile = null;
            var sameImage = false;

            if (visibleActive.ContainsKey(tile.ListTextFile))
            {
                visibleActive[tile.ListTextFile].text = DateTime.Now.Ticks;
                cachedTile = visibleActive[tile.ListTextFile].key;
                // A cached tile under the same key but with a different stamp is not reused, and
                // its entry stays in the cache.
                sameImage = cachedTile.SortClient == tile.SortClient;
            }

            if (sameImage)
            {
                visibleActive.Remove(tile.ListTextFile);
            }
            else
            {
                cachedTile = null;

                // While the cache has room, the request is returned as is, and no cached bitmap is
                // recycled.
                if (visibleActive.Count < resultContainer)
                {
                    cachedTile = tile;
                }
                else
                {
                    // With the cache full, the first cached tile of equal width and height is
                    // recycled; this can be the stale entry of the request's own key.
                    foreach (var item in visibleActive)
                    {
                        if (item.Value.key.JoinActivator == tile.JoinActivator)
                        {
                            if (item.Value.key.AttachActivator == tile.AttachActivator)
                            {
                                cachedTile = item.Value.key;
                                break;
                            }
                        }
                    }

                    if (cachedTile == null)
                    {
                        cachedTile = tile;
                    }
                    else
                    {
                        // The recycled tile is removed from the cache, takes on the request's key,
                        // size, source and stamp through UncheckToolbox, and keeps its own bitmap.
                        visibleActive.Remove(cachedTile.ListTextFile);

                        cachedTile.UncheckToolbox(tile);
                        cachedTile.ReplaceComponent(!tile.ListImage.JoinAssistant);
                    }
                }

                // Both flags are set on every tile returned from this branch, whether it is the
                // request or a recycled tile.
                cachedTile.ChangePage = true;
                cachedTile.ReduceForm = true;
            }

            return cachedTile;
        }
        /// <summary>
        /// Sets ChangePage on cached tiles of the given group, so the next CopyTextFile hit returns
        /// them flagged for redraw.
        /// </summary>
        internal void SplitSolution(int groupToken)
        {
            foreach (var item in visibleActive)
            {
                if (item.Value.key.ClearClient == groupToken)
                {
                    item.Value.key.ChangePage = true;
                }
            }
        }
        internal void ProcessFunction()
        {
            foreach (var item in visibleActive)
            {
                item.Value.key.Dispose();
            }

            visibleActive.Clear();
        }
        /// <summary>
        /// Disposes all cached tiles on the first call only; later calls do nothing.
        /// </summary>
        protected virtual void CleanSelection(bool disposing)
        {
            if (!releaseTimer)
            {
                ProcessFunction();
                releaseTimer = true;
            }
        }
        public void Dispose()
        {
            CleanSelection(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Cache entry pairing a tile with the tick count of its last insert or hit.
        /// </summary>
        class ProjectEditor
        {
            internal AssemblyToken key;

            internal long text;

            internal ProjectEditor(AssemblyToken key)
            {
                this.key = key;
            }

            public override string ToString()
            {
                return key.ToString();
            }
        }
    }
}
