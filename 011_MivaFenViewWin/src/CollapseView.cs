/*
 * Renders PDF pages and annotations into fixed-size bitmap tiles on a background thread and caches
 * those tiles for reuse. FunctionSet takes the tiles a view requests and looks each one up in a
 * CommandTree cache. It gathers the tiles that still need drawing, picks a MethodSite render
 * target from the owner's document and hands the batch to a DomainSettings scheduler, whose
 * callbacks return the tiles afterwards. DialogSite runs one worker thread that turns queued
 * StoreStream requests into render lists inside a MethodSite and posts each result back through
 * the request's SynchronizationContext. ConditionList is one tile identified by a packed 64-bit
 * key, and DriveToken reads length-prefixed strings from a byte table loaded from an embedded
 * resource.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Render target for one page: the page's render list, two annotation slots per annotation
    /// (slot 2*i for layer 0, slot 2*i+1 for layer 1, as DialogSite indexes them) and the text
    /// fragments extracted from the page.
    /// </summary>
    internal class MethodSite
    {
        private PdfRenderList pageRenderList;
        private List<PdfRenderList> annotationRenderLists;
        private PdfTextFragmentCollection textFragments;
        /// <summary>
        /// Volatile because BuildSelection sets it on the worker thread, while RemoveContext may be
        /// read on another thread.
        /// </summary>
        private volatile bool completed;
        internal MethodSite(PdfRenderList pageRenderList, int annotationCount)
        {
            this.pageRenderList = pageRenderList;
            // Only the capacity is set here; the list starts empty, so its slots must be filled
            // before DialogSite indexes them, and a null slot means that annotation has no second
            // layer.
            annotationRenderLists = new List<PdfRenderList>(annotationCount * 2);
        }
        internal PdfRenderList FormatReference
        {
            get { return pageRenderList; }
            set { pageRenderList = value; }
        }
        internal List<PdfRenderList> UnregisterPartition { get { return annotationRenderLists; } }
        internal PdfTextFragmentCollection RebuildXmlFile
        {
            get { return textFragments; }
            set { textFragments = value; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool RemoveContext { get { return completed; } }
        /// <summary>
        /// Marks the target complete and ends every render list by appending an EndOfContent node
        /// after its last node; null annotation slots are skipped. The worker calls this for pages
        /// it skips, so each list still ends properly even though nothing was drawn into it.
        /// </summary>
        internal void BuildSelection()
        {
            completed = true;
            PdfRenderNode node = pageRenderList.Root;
            while (node.Next != null) node = node.Next;
            node.Next = new PdfRenderNode(PdfRenderCommand.EndOfContent);
            for (int i = 0; i < annotationRenderLists.Count; i++)
            {
                if (annotationRenderLists[i] != null)
                {
                    node = annotationRenderLists[i].Root;
                    while (node.Next != null) node = node.Next;
                    node.Next = new PdfRenderNode(PdfRenderCommand.EndOfContent);
                }
            }
        }
    }
    /// <summary>
    /// One render request: the context to post results on, the page, the annotation to render (null
    /// means the whole page), the MethodSite that receives the render lists, any error the worker
    /// records, and a pending flag that starts true.
    /// </summary>
    internal class StoreStream
    {
        private SynchronizationContext syncContext;
        private PdfPage page;
        private PdfAnnotation annotation;
        private MethodSite renderTarget;
        private Exception error;
        private bool pending;
        internal StoreStream(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, MethodSite renderTarget)
        {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.renderTarget = renderTarget;
            this.pending = true;
        }
        internal SynchronizationContext RebuildXmlFile { get { return syncContext; } }
        internal PdfPage RemoveContext { get { return page; } }
        internal PdfAnnotation BuildSelection { get { return annotation; } }
        internal MethodSite QuoteRegistry { get { return renderTarget; } }
        internal Exception UncheckConfig { get { return error; } set { error = value; } }
        internal bool TestEditor { get { return pending; } set { pending = value; } }
    }
    /// <summary>
    /// Owns the single background worker that serves render requests in queue order; the semaphore
    /// is released once per request and once on stop, and each wake-up drains everything queued.
    /// </summary>
    internal class DialogSite
    {
        private Thread workerThread;
        private ConcurrentQueue<StoreStream> requests;
        private PdfPageRenderer renderer;
        private List<int[]> visiblePages;
        private volatile bool stopRequested;
        private ManualResetEventSlim stoppedEvent;
        private SemaphoreSlim requestSignal;
        /// <summary>
        /// Posted on the request's context after a request has been processed, whether it succeeded
        /// or recorded an error.
        /// </summary>
        internal SendOrPostCallback dataInitialized;
        /// <summary>
        /// Posted instead when the request's page is not in the current visible set.
        /// </summary>
        internal SendOrPostCallback namesMap;
        internal DialogSite()
        {
            requests = new ConcurrentQueue<StoreStream>();
            workerThread = new Thread(TestEditor);
            workerThread.IsBackground = true;
            // The thread name comes from entry 239 of the DriveToken string table.
            workerThread.Name = DriveToken.RebuildEmulator(239);
            stopRequested = false;
            renderer = null;
            requestSignal = new SemaphoreSlim(0);
            // Started at once, so the worker is already blocked on the semaphore when the first
            // request arrives.
            workerThread.Start();
        }
        /// <summary>
        /// Replaces the shared visible-page list with the caller's newest one (the worker reads it
        /// without a lock) before queuing the request, so the request is filtered against the
        /// latest visibility.
        /// </summary>
        internal void QuoteRegistry(StoreStream request, List<int[]> visiblePages)
        {
            this.visiblePages = visiblePages;
            this.requests.Enqueue(request);
            int ignoredResult = requestSignal.Release();
        }
        /// <summary>
        /// Stops the worker: any running page conversion is interrupted, and the semaphore is
        /// released so a blocked Wait returns. The event is stored before the volatile stop flag is
        /// written, so the worker has it when it sees the flag and finishes.
        /// </summary>
        internal void UncheckConfig(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;
            if (renderer != null)
            {
                renderer.StopPageToRenderListConversion();
            }
            stopRequested = true;
            int ignoredResult = requestSignal.Release();
        }
        /// <summary>
        /// Worker loop. Settings, work buffer, graphic paths and extraction context are created
        /// once and reused for every request; the error handling flags let unsupported features and
        /// operators be reported rather than end the conversion.
        /// </summary>
        internal void TestEditor()
        {
            PdfRendererSettings settings = new PdfRendererSettings();
            settings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
            settings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            settings.ErrorHandling = PdfRenderingErrorHandling.UnsupportedFeatures | PdfRenderingErrorHandling.UnsupportedOperators;
            PdfContentExtractionContext extractionContext = new PdfContentExtractionContext();
            PdfFixedDocument latestDocument = null;
            // The stop flag is checked on each wake-up; the inner loop empties the queue before
            // waiting again.
            while (!stopRequested)
            {
                requestSignal.Wait();
                while (true)
                {
                    StoreStream item;
                    if (!requests.TryDequeue(out item)) break;
                    // Once stop is requested, the dequeued item is dropped without posting and any
                    // other queued requests are left unprocessed.
                    if (stopRequested) break;
                    // Takes one snapshot of the list, so a concurrent QuoteRegistry call does not
                    // change it mid-check.
                    List<int[]> pages = visiblePages;
                    if (!IsPageVisible(item, pages))
                    {
                        // Skipped requests still get terminated render lists; IsPageVisible has
                        // already posted namesMap.
                        item.QuoteRegistry.BuildSelection();
                        continue;
                    }
                    // Kept in a field so UncheckConfig can interrupt this conversion from another
                    // thread.
                    renderer = new PdfPageRenderer(item.RemoveContext);
                    // Cached resources are shared between consecutive requests from the same
                    // document and cleared when the document changes.
                    if (latestDocument != item.RemoveContext.Document)
                    {
                        latestDocument = item.RemoveContext.Document;
                        settings.GlobalCache.Clear();
                    }
                    // Without an annotation, the page content, every annotation's layers and the
                    // page text are all produced; with one, only that annotation is re-rendered.
                    if (item.BuildSelection == null)
                    {
                        try
                        {
                            settings.InternalContext.Data = item.QuoteRegistry.FormatReference;
                            renderer.ConvertPageToRenderList(settings);
                            // When the renderer reports errors, the page list is ended here and an
                            // exception whose message is table entry 1 is recorded; annotations
                            // are still rendered afterwards.
                            if (renderer.RenderingErrors != null && renderer.RenderingErrors.Length > 0)
                            {
                                PdfRenderNode node = item.QuoteRegistry.FormatReference.Root;
                                while (node.Next != null) node = node.Next;
                                node.Next = new PdfRenderNode(PdfRenderCommand.EndOfContent);
                                item.UncheckConfig = new Exception(DriveToken.RebuildEmulator(1));
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failed page conversion is recorded on the request and processing
                            // continues with the annotations.
                            item.UncheckConfig = ex;
                        }
                        // Annotation i fills slot 2*i with layer 0 and, if slot 2*i+1 is present,
                        // that slot with layer 1; for annotation 3 these are slots 6 and 7.
                        for (int i = 0; i < item.RemoveContext.Annotations.Count; i++)
                        {
                            settings.InternalContext.Data = item.QuoteRegistry.UnregisterPartition[2 * i];
                            renderer.ConvertAnnotationToRenderList(item.RemoveContext.Annotations[i], settings, 0);
                            if (item.QuoteRegistry.UnregisterPartition[2 * i + 1] != null)
                            {
                                settings.InternalContext.Data = item.QuoteRegistry.UnregisterPartition[2 * i + 1];
                                renderer.ConvertAnnotationToRenderList(item.RemoveContext.Annotations[i], settings, 1);
                            }
                        }
                        PdfContentExtractor extractor = new PdfContentExtractor(item.RemoveContext);
                        item.QuoteRegistry.RebuildXmlFile = extractor.ExtractTextFragments(extractionContext);
                        // Cleared so fragments from this page are not carried into the next
                        // extraction.
                        extractionContext.Clear();
                    }
                    else
                    {
                        // Requires the annotation to belong to the page, since its position
                        // selects the slot pair.
                        int index = item.RemoveContext.Annotations.IndexOf(item.BuildSelection);
                        settings.InternalContext.Data = item.QuoteRegistry.UnregisterPartition[2 * index];
                        renderer.ConvertAnnotationToRenderList(item.RemoveContext.Annotations[index], settings, 0);
                        if (item.QuoteRegistry.UnregisterPartition[2 * index + 1] != null)
                        {
                            settings.InternalContext.Data = item.QuoteRegistry.UnregisterPartition[2 * index + 1];
                            var result = renderer.ConvertAnnotationToRenderList(item.RemoveContext.Annotations[index], settings, 1);
                        }
                    }
                    // The item itself is the callback state, so the receiver can read its target
                    // and any recorded error.
                    item.RebuildXmlFile.Post(dataInitialized, item);
                    // Cleared so a later stop request does not try to interrupt a renderer that
                    // has finished, and so the settings hold no reference to the finished render
                    // list.
                    renderer = null;
                    settings.InternalContext.Data = null;
                }
            }
            // Reached only after stopRequested is set, which happens only in UncheckConfig after
            // it has stored this event.
            stoppedEvent.Set();
        }
        /// <summary>
        /// Compares every element of every array with the page's hash code and returns true if any
        /// match; it does not stop at the first match. An empty list gives false, and then namesMap
        /// is posted for the request.
        /// </summary>
        private bool IsPageVisible(StoreStream request, List<int[]> pages)
        {
            bool result = false;
            for (int i = 0; i < pages.Count; i++)
            {
                foreach (int element in pages[i])
                {
                    if (element == request.RemoveContext.GetHashCode()) result = true;
                }
            }
            if (!result)
            {
                request.RebuildXmlFile.Post(namesMap, request);
            }
            return result;
        }
    }
    /// <summary>
    /// Binds each inserted item to this collection's document, reassigning its Document if it
    /// differs, and silently ignores an item that is already present; Add goes through InsertItem
    /// too.
    /// </summary>
    internal class DatabaseType : System.Collections.ObjectModel.Collection<QueueDesigner>
    {
        private PdfVisualDocument document;
        internal DatabaseType(PdfVisualDocument document)
        {
            this.document = document;
        }
        protected override void InsertItem(int index, QueueDesigner item)
        {
            if (document != item.Document)
            {
                item.Document = document;
            }
            if (IndexOf(item) == -1)
            {
                base.InsertItem(index, item);
            }
        }
    }
    /// <summary>
    /// One tile bitmap. The key packs layer in bit 63, document id in bits 56-62, page in bits
    /// 32-55, zoom in bits 16-31, row in bits 8-15 and column in bits 0-7. Inputs are not masked,
    /// so a row of 256 sets bit 16 and reads back as zoom.
    /// </summary>
    internal class ConditionList : IDisposable
    {
        /// <summary>
        /// Pixel multiplier for row and column: column 3 gives an X offset of 1536.
        /// </summary>
        internal const int previousMessage = 1 << 9;
        private const int ByteMask = 255;
        private const int RowShift = 8;
        private const int ZoomShift = 16;
        private const int ZoomMask = 65535;
        private const int PageShift = 32;
        private const int PageMask = 16777215;
        private const int DocumentShift = 7 * RowShift;
        private const int DocumentMask = 127;
        internal const int uriInstance = 63;
        internal const int activeSession = 1;
        private bool isPage;
        private int version;
        private long key;
        private int width;
        private int height;
        private bool needsRendering;
        private int[] pixels;
        private bool disposed;
        private bool inUse;
        private TextFileList surface;
        /// <summary>
        /// Tile of a page layer; the version comes from the page's counter, so the cache can tell a
        /// stale bitmap from a current one.
        /// </summary>
        internal ConditionList(ToolboxAttribute page, int layer, int zoomLevel, int row, int column, int width, int height)
        {
            this.isPage = true;
            this.width = width;
            this.height = height;
            this.needsRendering = true;
            // Worked example: layer 0, document 2, page 5, zoom 100, row 3, column 4 gives 2<<56 |
            // 5<<32 | 100<<16 | 3<<8 | 4. Layer 1 sets the sign bit, so the key becomes negative.
            key = ((long)layer << uriInstance) | ((long)page.UnregisterSelection.DocumentID << DocumentShift) | ((long)page.DisposePane.UnregisterPartition << PageShift);
            key |= ((long)zoomLevel << ZoomShift) | ((long)row << RowShift) | (long)column;
            version = page.CleanQueue;
        }
        /// <summary>
        /// Tile of an annotation; the key is built the same way, taking the document from
        /// ConnectServer and the page field from AddCommand.ExitContext.
        /// </summary>
        internal ConditionList(FileStream annotation, int layer, int zoomLevel, int row, int column, int width, int height)
        {
            this.isPage = false;
            this.width = width;
            this.height = height;
            this.needsRendering = true;
            key = ((long)layer << uriInstance) | ((long)annotation.ConnectServer.UnregisterSelection.DocumentID << DocumentShift) | ((long)annotation.AddCommand.ExitContext << PageShift);
            key |= ((long)zoomLevel << ZoomShift) | ((long)row << RowShift) | (long)column;
            version = annotation.CleanQueue;
            needsRendering = true;
        }
        internal bool CloseMemory { get { return isPage; } }
        internal int ClearToolbox
        {
            get { return version; }
            set { version = value; }
        }
        internal long ExitContext { get { return key; } }
        /// <summary>
        /// These getters undo the packing with the matching shift and mask; for layer, the
        /// arithmetic shift of a negative key gives -1, and masking with 1 turns it back into 1.
        /// </summary>
        internal int HideMethod { get { return Convert.ToInt32((key >> uriInstance) & activeSession); } }
        internal int TestPage { get { return Convert.ToInt32((key >> DocumentShift) & DocumentMask); } }
        internal int DisposeMethod { get { return Convert.ToInt32((key >> PageShift) & PageMask); } }
        internal int AllocatePartition { get { return Convert.ToInt32((key >> ZoomShift) & ZoomMask); } }
        internal int BatchBuildDialog { get { return Convert.ToInt32((key >> RowShift) & ByteMask); } }
        internal int OpenBuilder { get { return Convert.ToInt32(key & ByteMask); } }
        /// <summary>
        /// Pixel position of the tile's left and top edges.
        /// </summary>
        internal int SearchDisk { get { return OpenBuilder * previousMessage; } }
        internal int DeployEmulator { get { return BatchBuildDialog * previousMessage; } }
        internal int RegisterDeployment { get { return width; } }
        internal int OrderBitmap { get { return height; } }
        internal bool UpdateFunction
        {
            get { return needsRendering; }
            set { needsRendering = value; }
        }
        internal int[] IncreaseAssistant
        {
            get { return pixels; }
            set { pixels = value; }
        }
        internal bool FindActivity { get { return disposed; } }
        internal bool CheckView
        {
            get { return inUse; }
            set { inUse = value; }
        }
        /// <summary>
        /// Lets a cached tile object, along with its surface, be reused for another key: the key,
        /// size and version are copied, while the pixels, flags and surface are left as they are.
        /// </summary>
        internal void ProcessRegistry(ConditionList source)
        {
            key = source.ExitContext;
            width = source.RegisterDeployment;
            height = source.OrderBitmap;
            version = source.ClearToolbox;
        }
        public void Dispose()
        {
            UnregisterEmulator(true);
        }
        internal TextFileList OrderDisk { get { return surface; } }
        /// <summary>
        /// Creates a width by height surface with the given scale, clears it, and only then
        /// publishes it through OrderDisk.
        /// </summary>
        internal void RegisterComponent(bool transparent, double scale, ConnectionQueue queue)
        {
            TextFileList bitmap = new TextFileList(width, height, (float)(scale), queue);
            OpenDomain(bitmap, transparent);
            surface = bitmap;
        }
        internal bool SplitDrive { get { return surface != null; } }
        internal void PublishComponent()
        {
        }
        internal void RebuildPartition()
        {
        }
        /// <summary>
        /// Copies a width-pixel row from each source row (offsetY+j) at column offsetX into the
        /// surface, whose rows are packed at width*4 bytes. With offsetX 512 and stride 2048, row 1
        /// starts at source index 2560. The surface must exist.
        /// </summary>
        internal void ConnectVector(int[] source, int offsetX, int offsetY, int stride)
        {
            for (int j = 0; j < height; j++)
            {
                Marshal.Copy(source, ((j + offsetY) * stride + offsetX), IntPtr.Add(surface.UnregisterPartition, (j * width * 4)), width);
            }
        }
        /// <summary>
        /// The disposed flag makes this run once; later calls do nothing.
        /// </summary>
        protected virtual void UnregisterEmulator(bool disposing)
        {
            if (!disposed)
            {
                if (surface != null)
                {
                    surface.Dispose();
                    surface = null;
                }
                disposed = true;
            }
        }
        /// <summary>
        /// Clears to transparent for annotation tiles and to white for page tiles; a null target is
        /// ignored.
        /// </summary>
        internal void OpenDomain(TextFileList target, bool transparent)
        {
            if (target != null)
            {
                using (Graphics g = Graphics.FromImage(target.RebuildXmlFile))
                {
                    g.Clear(transparent ? Color.Transparent : Color.White);
                }
            }
        }
    }
    /// <summary>
    /// Per-owner coordinator: looks up tiles in the cache, sends the ones needing rendering to the
    /// scheduler as one batch, and handles the scheduler's rendered, released and completed
    /// callbacks. requestCounter numbers the batches.
    /// </summary>
    internal class FunctionSet : IDisposable
    {
        private uint requestCounter;
        private QueueDesigner owner;
        private DomainSettings scheduler;
        private int[] pixelBuffer;
        private CommandTree cache;
        internal FunctionSet(QueueDesigner owner)
        {
            this.owner = owner;
            cache = new CommandTree();
            scheduler = new DomainSettings(this);
            scheduler.generatorCollection += OnTilesRendered;
            scheduler.lastReason += OnTilesReleased;
            scheduler.nextSyncObject += OnRequestsCompleted;
            this.requestCounter = 0;
        }
        internal QueueDesigner UnregisterPartition { get { return owner; } }
        internal CommandTree RebuildXmlFile { get { return cache; } }
        internal IGraphicRendererFactory RemoveContext { get { return scheduler.GenerateDeployment; } set { scheduler.GenerateDeployment = value; } }
        internal bool BuildSelection { get { return scheduler.IncreaseSymbol; } }
        /// <summary>
        /// Returns the bitmap to show for every requested tile. A bitmap still needing rendering
        /// goes into the batch unless the pool already holds the request, and is keyed by its own
        /// key; other bitmaps are keyed by the requested key. A non-empty batch is covered by one
        /// pixel rectangle and rendered into one MethodSite.
        /// </summary>
        internal Dictionary<long, ConditionList> QuoteRegistry(ToolbarEditor arrangement, Dictionary<long, ConditionList> requested, ReferenceDictionary pool, int layer, double zoom, double dpi)
        {
            Dictionary<long, ConditionList> result = new Dictionary<long, ConditionList>();
            List<ConditionList> bitmaps = new List<ConditionList>();
            foreach (KeyValuePair<long, ConditionList> bitmapEntry in requested)
            {
                ConditionList bitmap = cache.BuildSelection(bitmapEntry.Value);
                if (bitmap.UpdateFunction)
                {
                    if (!pool.CopyEmulator(bitmapEntry.Value))
                    {
                        bitmaps.Add(bitmap);
                        bitmap.PublishComponent();
                        pool.ReplaceReference(bitmap);
                    }
                    result.Add(bitmap.ExitContext, bitmap);
                }
                else
                {
                    result.Add(bitmapEntry.Key, bitmap);
                }
            }
            if (bitmaps.Count > 0)
            {
                ToolboxAttribute annotationArrangement = arrangement as ToolboxAttribute;
                if (annotationArrangement != null)
                {
                    annotationArrangement.ReplaceCondition();
                }
                int[] rect = GetBounds(bitmaps);
                MethodSite methodSite = null;
                PdfRenderList renderList = null;
                ReferenceSettings shareValue;
                if (annotationArrangement != null)
                {
                    // Page tiles draw into the page's render list.
                    methodSite = owner.Document.InsertDisk(owner.UISyncContext, annotationArrangement.DisposePane.Page);
                    renderList = methodSite.FormatReference;
                }
                else
                {
                    FileStream annotationPrototype = arrangement as FileStream;
                    PdfPage page = annotationPrototype.AddCommand.VisualPage.Page;
                    PdfAnnotation annotation = annotationPrototype.AddCommand.Annotation;
                    int annotationIndex = page.Annotations.IndexOf(annotation);
                    // The HideMethod flag asks for an annotation-only target once, then clears
                    // itself; otherwise the target of the whole page is used.
                    if (annotationPrototype.AddCommand.HideMethod)
                    {
                        methodSite = owner.Document.ListMethod(owner.UISyncContext, annotation);
                        annotationPrototype.AddCommand.HideMethod = false;
                    }
                    else
                    {
                        methodSite = owner.Document.InsertDisk(owner.UISyncContext, page);
                    }
                    // The slot is 2*index+layer; annotation 2 on layer 1 uses slot 5.
                    renderList = methodSite.UnregisterPartition[2 * annotationIndex + layer];
                }
                this.pixelBuffer = ViewVector(rect);
                shareValue = new ReferenceSettings(owner.UISyncContext, arrangement, bitmaps, rect, zoom, dpi, methodSite, renderList, this.pixelBuffer);
                shareValue.EditDialog = layer;
                // Post-increment, so the first batch is numbered 0.
                shareValue.ListMethod = requestCounter++;
                this.scheduler.SaveToolbox(shareValue, new PdfDocumentView.DriveProvider(owner.DocumentID, owner.ScaledZoom, owner.ScreenDpi, owner.AvailableClientSize));
            }
            return result;
        }
        /// <summary>
        /// Releases the batch's tiles to the arrangement for that layer, then offers each bitmap
        /// back to the cache, which skips any still flagged in use or disposed.
        /// </summary>
        private void OnTilesReleased(object state)
        {
            ReferenceSettings shareValue = (ReferenceSettings)state;
            shareValue.BatchBuildWindow.FreeProject(shareValue.InsertDisk, shareValue.EditDialog);
            cache.RebuildXmlFile(shareValue.InsertDisk);
            shareValue.ClearToolbox();
        }
        /// <summary>
        /// Clearing both flags marks the tiles as current and lets the cache keep them; the
        /// arrangement then receives them for that layer.
        /// </summary>
        private void OnTilesRendered(object state)
        {
            ReferenceSettings shareValue = (ReferenceSettings)state;
            foreach (ConditionList bitmap in shareValue.InsertDisk)
            {
                bitmap.UpdateFunction = false;
                bitmap.CheckView = false;
            }
            shareValue.BatchBuildWindow.SplitDrive(shareValue.InsertDisk, true, shareValue.EditDialog, owner.ExtraData);
            shareValue.ClearToolbox();
        }
        private void OnRequestsCompleted(object state)
        {
            owner.RenderingRequestsCompleted();
        }
        /// <summary>
        /// Marks cached tiles of the page for re-rendering without discarding them.
        /// </summary>
        internal void ClearStub(int pageId)
        {
            cache.QuoteRegistry(pageId);
        }
        /// <summary>
        /// Stops the scheduler before disposing cached bitmaps.
        /// </summary>
        internal void InsertDisk()
        {
            scheduler.EditDialog();
            cache.UncheckConfig();
        }
        /// <summary>
        /// Returns {minX, minY, maxX, maxY} in pixels. Two 512 by 512 tiles at column 1 row 0 and
        /// column 2 row 1 give {512, 0, 1536, 1024}. Called only with a non-empty list.
        /// </summary>
        private int[] GetBounds(List<ConditionList> bitmaps)
        {
            int minX = int.MaxValue, minY = int.MaxValue, maxX = int.MinValue, maxY = int.MinValue;
            foreach (ConditionList bitmap in bitmaps)
            {
                int deltaX = bitmap.SearchDisk;
                if (deltaX < minX) minX = deltaX;
                int deltaY = bitmap.DeployEmulator;
                if (deltaY < minY) minY = deltaY;
                if ((deltaX + bitmap.RegisterDeployment) > maxX) maxX = (deltaX + bitmap.RegisterDeployment);
                if ((deltaY + bitmap.OrderBitmap) > maxY) maxY = (deltaY + bitmap.OrderBitmap);
            }
            return new int[] { minX, minY, maxX, maxY };
        }
        /// <summary>
        /// Reuses the buffer while it holds width*height ints; otherwise it allocates with 256
        /// spare in each dimension, so a 1024 by 1024 area gets 1280*1280 ints and slightly larger
        /// areas later reuse them.
        /// </summary>
        internal int[] ViewVector(int[] bounds)
        {
            int width = bounds[2] - bounds[0];
            int height = bounds[3] - bounds[1];
            if (pixelBuffer == null || pixelBuffer.Length < (width * height))
            {
                pixelBuffer = new int[(width + 256) * (height + 256)];
            }
            return pixelBuffer;
        }
        /// <summary>
        /// Blocks until the scheduler signals the event, so the cache is disposed only after that
        /// point.
        /// </summary>
        public void Dispose()
        {
            ManualResetEventSlim mre = new ManualResetEventSlim(false);
            scheduler.ToggleRegistry(mre);
            mre.Wait();
            mre.Dispose();
            scheduler.generatorCollection -= OnTilesRendered;
            scheduler.lastReason -= OnTilesReleased;
            scheduler = null;
            cache.Dispose();
        }
    }
    /// <summary>
    /// Byte table loaded once, when the type is first used, from a manifest resource whose name is
    /// stored in Base64; AssemblyQueue.QuoteRegistry produces the bytes from the stream.
    /// </summary>
    internal class DriveToken
    {
        static DriveToken()
        {
            if (previousMessage == null)
            {
                string resource = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] data = Convert.FromBase64String(resource);
                resource = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resource);
                previousMessage = AssemblyQueue.QuoteRegistry(97L, stream);
            }
        }
        internal static readonly byte[] previousMessage;
        /// <summary>
        /// Reads a length prefix at index: a clear high bit means one byte (0-127); 10 in the top
        /// bits means 14 bits over two bytes; 11 means 30 bits over four bytes. The next length
        /// bytes are decoded as UTF-16, so a prefix byte 0x0A yields 5 characters. Bytes 0x81 0x00
        /// give length 256.
        /// </summary>
        internal static string RebuildEmulator(int index)
        {
            int length = 0;
            if ((previousMessage[index] & 0x80) == 0)
            {
                length = previousMessage[index];
                index++;
            }
            else if ((previousMessage[index] & 0x40) == 0)
            {
                length = (previousMessage[index] & ~0x80) << 8;
                length |= previousMessage[index + 1];
                index += 2;
            }
            else
            {
                length = (previousMessage[index] & ~0xC0) << 24;
                length |= previousMessage[index + 1] << 16;
                length |= previousMessage[index + 2] << 8;
                length |= previousMessage[index + 3];
                index += 4;
            }
            // A zero length gives the empty string.
            if (length < 1)
                return string.Empty;
            string result = System.Text.Encoding.Unicode.GetString(previousMessage, index, length);
            return string.Intern(result);
        }
    }
    /// <summary>
    /// Bitmap cache keyed by the packed tile key, holding at most capacity entries (32 by default)
    /// and evicting the entry with the oldest access time.
    /// </summary>
    internal class CommandTree : IDisposable
    {
        private bool disposed;
        private int capacity;
        private Dictionary<long, CacheEntry> entries;
        internal CommandTree()
        {
            capacity = 32;
            entries = new Dictionary<long, CacheEntry>();
            disposed = false;
        }
        internal int FormatReference
        {
            get { return capacity; }
            set { capacity = value; }
        }
        internal int UnregisterPartition { get { return entries.Count; } }
        internal void RebuildXmlFile(List<ConditionList> bitmaps)
        {
            foreach (ConditionList bitmap in bitmaps)
            {
                RemoveContext(bitmap);
            }
        }
        /// <summary>
        /// Stores the bitmap, disposing any different bitmap already held under the same key. While
        /// the count exceeds capacity, the oldest entry is found by a full scan, then disposed and
        /// removed, so storing a 33rd entry with capacity 32 evicts one.
        /// </summary>
        internal void RemoveContext(ConditionList bitmap)
        {
            if (bitmap.CheckView || bitmap.FindActivity)
            {
                return;  //no caching for bitmaps that are in use or already disposed
            }
            CacheEntry point = new CacheEntry(bitmap);
            CacheEntry previous;
            if (entries.TryGetValue(bitmap.ExitContext, out previous) && previous.Bitmap != bitmap) previous.Bitmap.Dispose();
            point.LastAccess = DateTime.Now.Ticks;
            entries[bitmap.ExitContext] = point;
            if (entries.Count > capacity)
            {
                while (entries.Count > capacity)
                {
                    long oldestTicks = long.MaxValue;
                    long oldestKey = 0;
                    foreach (KeyValuePair<long, CacheEntry> entry in entries)
                    {
                        if (entry.Value.LastAccess < oldestTicks)
                        {
                            oldestTicks = entry.Value.LastAccess;
                            oldestKey = entry.Key;
                        }
                    }
                    // When no entry is found the loop stops without evicting.
                    if (oldestTicks < long.MaxValue)
                    {
                        bitmap = entries[oldestKey].Bitmap;
                        bitmap.Dispose();
                        entries.Remove(oldestKey);
                    }
                    else break;
                }
            }
        }
        /// <summary>
        /// A cached bitmap with the same key and version is taken out of the cache and returned
        /// with its flags unchanged. Otherwise the request's own bitmap is used while the cache has
        /// room. When it is full, a cached bitmap of equal width and height is removed, re-keyed
        /// and cleared instead. Bitmaps chosen this way are flagged for rendering and in use.
        /// </summary>
        internal ConditionList BuildSelection(ConditionList bitmap)
        {
            long key = bitmap.ExitContext;
            ConditionList result = null;
            bool flag = false;
            if (entries.ContainsKey(key))
            {
                entries[key].LastAccess = DateTime.Now.Ticks;
                result = entries[key].Bitmap;
                flag = result.ClearToolbox == bitmap.ClearToolbox;
            }
            if (flag)
            {
                entries.Remove(key);
            }
            else
            {
                result = null;
                if (entries.Count < capacity)
                {
                    result = bitmap;
                }
                else
                {
                    foreach (KeyValuePair<long, CacheEntry> entry in entries)
                    {
                        if (entry.Value.Bitmap.RegisterDeployment == bitmap.RegisterDeployment)
                        {
                            if (entry.Value.Bitmap.OrderBitmap == bitmap.OrderBitmap)
                            {
                                result = entry.Value.Bitmap;
                                break;
                            }
                        }
                    }
                    if (result == null)
                    {
                        result = bitmap;
                    }
                    else
                    {
                        entries.Remove(result.ExitContext);
                        result.ProcessRegistry(bitmap);
                        // A cleared recycled surface must not show the previous tile's pixels.
                        result.OpenDomain(result.OrderDisk, !bitmap.CloseMemory);
                    }
                }
                result.UpdateFunction = true;
                result.CheckView = true;
            }
            return result;
        }
        /// <summary>
        /// Matches on the page field of the key.
        /// </summary>
        internal void QuoteRegistry(int pageId)
        {
            foreach (KeyValuePair<long, CacheEntry> entry in entries)
            {
                if (entry.Value.Bitmap.DisposeMethod == pageId)
                {
                    entry.Value.Bitmap.UpdateFunction = true;
                }
            }
        }
        /// <summary>
        /// Disposes every cached bitmap and empties the cache.
        /// </summary>
        internal void UncheckConfig()
        {
            foreach (KeyValuePair<long, CacheEntry> entry in entries)
            {
                entry.Value.Bitmap.Dispose();
            }
            entries.Clear();
        }
        /// <summary>
        /// Runs once; later calls find disposed set and do nothing.
        /// </summary>
        protected virtual void CopyEmulator(bool disposing)
        {
            if (!this.disposed)
            {
                UncheckConfig();
                this.disposed = true;
            }
        }
        public void Dispose()
        {
            CopyEmulator(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// LastAccess holds DateTime ticks and is set on store and on lookup; eviction compares it.
        /// </summary>
        private class CacheEntry
        {
            internal ConditionList Bitmap;
            internal long LastAccess;
            internal CacheEntry(ConditionList bitmap)
            {
                this.Bitmap = bitmap;
            }
            public override string ToString()
            {
                return Bitmap.ToString();
            }
        }
    }
}
