/*
 * Caches rendered PDF page data and renders pages and annotations off the UI thread for a tiled
 * viewer. ToolbarProvider keeps one ClientAttribute per page and evicts the least recently used
 * entry; a ClientAttribute holds a page's main render list, two slots per annotation and the
 * extracted text. QueueSet runs a background thread that takes SymbolDesigner requests from a
 * queue, fills the target ClientAttribute's lists, then posts a callback through the request's
 * SynchronizationContext. ConditionConverter is a bitmap tile whose 64-bit key packs kind,
 * document, owner ID, level, row and column. AssistantContext collects the tiles that still need
 * rendering, sizes a reused pixel buffer for their joint bounds and submits them to a
 * PartitionResolver. TeltanexContext reads length-prefixed UTF-16 strings from a byte table that
 * is loaded once from an embedded resource.
 */
namespace                  MivaFen.   View.Win
{
    using                  System;
    using System.Collections.Generic;    
    using                  MivaFen.    Annotations;
    using                  MivaFen.      Content;
    using                  MivaFen.    Rendering;
    using                  MivaFen.Rendering.Core;

    internal class ToolbarProvider
    {
        /// <summary>
        /// Maps each page to its cached render data and to the tick count of its last store or
        /// read; CheckPath uses that tick count to choose which entry to evict.
        /// </summary>
        private Dictionary<PdfPage, FileCollection> pageCache;

        internal ToolbarProvider()
        {
            // Default capacity: once four pages are held, adding a fifth drops the least recently
            // used one.
            this.CloseView = 4;
            this.pageCache = new Dictionary<PdfPage, FileCollection>();
        }
        
        /// <summary>
        /// Capacity is checked only when a new page is added, and each insert removes at most one
        /// entry, so lowering it at run time does not shrink the cache at once.
        /// </summary>
        internal int CloseView { get; set; }

        /// <summary>
        /// Stores or replaces a page's render data. An existing entry gets the new data and a fresh
        /// timestamp, and no eviction happens on that path.
        /// </summary>
        internal void CheckPath(PdfPage page, ClientAttribute renderInfo)
        {
            if (pageCache.ContainsKey(page))
            {
                FileCollection entry = pageCache[page];
                entry.renderInfo = renderInfo;
                entry.lastAccessTicks = DateTime.Now.Ticks;
            }
            else
            {
                FileCollection entry = new FileCollection(renderInfo);
                entry.lastAccessTicks = DateTime.Now.Ticks;
                pageCache[page] = entry;
                // Eviction runs after the insert. With capacity 4, a fifth page raises the count
                // to 5 and the entry with the smallest timestamp is removed; the new entry carries
                // the latest timestamp, so an older entry is normally the one chosen.
                if (pageCache.Count > this.CloseView)
                {
                    Int64 oldestTicks = Int64.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (KeyValuePair<PdfPage, FileCollection> keyValuePair in pageCache)
                    {
                        // The strict comparison keeps the first entry found among entries with
                        // equal timestamps.
                        if (keyValuePair.Value.lastAccessTicks < oldestTicks)
                        {
                            oldestTicks = keyValuePair.Value.lastAccessTicks;
                            oldestPage = keyValuePair.Key;
                        }
                    }

                    if (oldestPage != null)
                    {
                        pageCache.Remove(oldestPage);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached data for a page, or null if it was never stored or has been evicted.
        /// A hit counts as a use and delays that page's eviction.
        /// </summary>
        internal ClientAttribute GeneratePane(PdfPage page)
        {
            ClientAttribute result = null;
            if (pageCache.ContainsKey(page))
            {
                FileCollection entry = pageCache[page];
                entry.lastAccessTicks = DateTime.Now.Ticks;
                result = entry.renderInfo;
            }

            return result;
        }

        /// <summary>
        /// Drops one page's entry; a page that is not cached is ignored.
        /// </summary>
        internal void RemoveFunction(PdfPage page)
        {
            if (pageCache.ContainsKey(page))
            {
                pageCache.Remove(page);
            }
        }

        /// <summary>
        /// Empties the cache. Before that it clears each entry's annotation render lists and nulls
        /// its text fragments on the ClientAttribute objects themselves, so every other holder of
        /// those objects sees them emptied too.
        /// </summary>
        internal void FindFunction()
        {
            foreach (KeyValuePair<PdfPage, FileCollection> keyValuePair in pageCache)
            {
                keyValuePair.Value.renderInfo.RemoveFunction.Clear();
                keyValuePair.Value.renderInfo.FindFunction = null;
            }
           
            pageCache.Clear();
        }

        /// <summary>
        /// A cache entry that pairs render data with the DateTime.Now tick count of its last use.
        /// </summary>
        private sealed class FileCollection
        {                                   
            internal FileCollection(ClientAttribute renderInfo)
            {
                this.renderInfo = renderInfo;                      
            }

            internal ClientAttribute renderInfo;
            internal Int64           lastAccessTicks;
        }
    }
    
    /// <summary>
    /// Render output for one page: the main render list, annotation render lists in pairs, text
    /// fragments, and a ready flag that is set once the lists are terminated.
    /// </summary>
    internal class ClientAttribute
    {
        private PdfRenderList           renderList;
        /// <summary>
        /// Two slots per annotation: index 2*i holds appearance 0 of annotation i and index 2*i+1
        /// holds appearance 1, which may be null.
        /// </summary>
        private List<PdfRenderList>     additionalRenderLists;
        private PdfTextFragmentCollection         fragments;
        /// <summary>
        /// Volatile so that a value set on one thread is seen by readers on another; QueueSet's
        /// worker thread calls ConnectToolbox.
        /// </summary>
        private volatile bool ready;

        internal ClientAttribute(PdfRenderList renderList, int additionalRenderListsCount)
        {
            this.renderList = renderList;
            // This sets only the capacity. The list starts empty, so its 2*count slots must be
            // added before QueueSet or AssistantContext index into it.
            this.additionalRenderLists = new List<PdfRenderList>(additionalRenderListsCount * 2);
        }

        internal PdfRenderList GeneratePane
        {
            get { return this.renderList; }
            set { this.renderList = value; }
        }

        /// <summary>
        /// Exposes the list itself, so callers add, read and clear slots on this same instance.
        /// </summary>
        internal List<PdfRenderList> RemoveFunction => this.additionalRenderLists;

        internal PdfTextFragmentCollection FindFunction
        {
            get { return this.fragments; }
            set { this.fragments = value; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public bool ExtractOutline => this.ready;

        /// <summary>
        /// Marks the data ready and terminates each list: it walks from Root to the last node and
        /// links an EndOfList node there. Because the walk starts at Root, every non-null list must
        /// already have a root node.
        /// </summary>
        internal void ConnectToolbox()
        {
            this.ready = true;

            PdfRenderNode insertPoint = this.renderList.Root;
            while (insertPoint.Next != null)
                insertPoint = insertPoint.Next;

            insertPoint.Next = new PdfRenderNode(PdfRenderCommand.EndOfList);

            // Null slots, such as a missing second appearance, are skipped.
            for (int i = 0; i < this.additionalRenderLists.Count; i++)
            {
                if (additionalRenderLists[i] != null)
                {
                    insertPoint = this.additionalRenderLists[i].Root;
                    while (insertPoint.Next != null)
                        insertPoint = insertPoint.Next;

                    insertPoint.Next = new PdfRenderNode(PdfRenderCommand.EndOfList);
                }
            }
        }
    }

    /// <summary>
    /// One render request for QueueSet. It carries the page, an optional annotation, the target
    /// ClientAttribute, the context that results are posted to, and the error and render flag that
    /// are filled in during processing. A null annotation means the whole page and all its
    /// annotations are rendered.
    /// </summary>
    internal class SymbolDesigner
    {
        private System.Threading.SynchronizationContext uISyncContext;
        private PdfPage page;
        private PdfAnnotation annotation;
        private ClientAttribute renderPage;
        /// <summary>
        /// Set by QueueSet's worker when rendering fails; a later failure in the same request
        /// overwrites an earlier one.
        /// </summary>
        private Exception error;
        private bool needRender;

        internal SymbolDesigner(System.Threading.SynchronizationContext uISyncContext, PdfPage page, PdfAnnotation annotation, ClientAttribute renderPage)
        {
            this.uISyncContext = uISyncContext;
            this.page = page;
            this.annotation = annotation;
            this.renderPage = renderPage;
            // Starts true; nothing in this class clears it.
            this.needRender = true;
        }

        internal System.Threading.SynchronizationContext FindFunction => this.uISyncContext;

        internal PdfPage ExtractOutline => this.page;

        internal PdfAnnotation ConnectToolbox => this.annotation;

        internal ClientAttribute DisconnectControl => this.renderPage;

        internal Exception TestProcess
        {
            get { return this.error; }
            set { this.error = value; }
        }

        internal bool ExitStub
        {
            get { return this.needRender; }
            set { this.needRender = value; }
        }
    }

    /// <summary>
    /// Runs one background thread that renders queued SymbolDesigner requests in order.
    /// DisconnectControl queues work and TestProcess stops the thread.
    /// </summary>
    internal class QueueSet
    {
        internal QueueSet()
        {
            this.renderRequests = new System.Collections.Concurrent.ConcurrentQueue<SymbolDesigner>();
            // The thread is created and started in the constructor, so the worker waits on the
            // semaphore as soon as the object exists. IsBackground lets the process exit without
            // joining it.
            this.renderToRenderList = new System.Threading.Thread(this.ExitStub);
            this.renderToRenderList.IsBackground = true;
            // The thread name is read from the string table at offset 239.
            this.renderToRenderList.Name = TeltanexContext.HideConnection(239);
            this.abortRendering = false;
            this.pageRenderer = null;
            // Counts queued requests; it starts at zero so the worker blocks until the first
            // Release.
            this.renderRequestAvailable = new System.Threading.SemaphoreSlim(0);
            renderToRenderList.Start();
        }

        /// <summary>
        /// Queues a request and wakes the worker. The visible-page list replaces the previous one
        /// for all requests still queued, because the worker reads the field when it dequeues each
        /// request.
        /// </summary>
        internal void DisconnectControl(SymbolDesigner request, List<int[]> visiblePages)
        {
            printedPages = visiblePages;
            renderRequests.Enqueue(request);
            renderRequestAvailable.Release();
        }

        /// <summary>
        /// Stops the worker. The completion event is stored before the abort flag is set, so the
        /// worker has it when it leaves its loop. Any page conversion in progress is told to stop,
        /// and Release wakes a worker blocked in Wait; completedEvent is set as the worker's last
        /// action.
        /// </summary>
        internal void TestProcess(System.Threading.ManualResetEventSlim completedEvent)
        {
            this.processAborted = completedEvent;
            if (pageRenderer != null)
            {
                pageRenderer.StopPageToRenderListConversion();
            }
            abortRendering = true;
            renderRequestAvailable.Release();
        }

        private System.Collections.Concurrent.ConcurrentQueue<SymbolDesigner> renderRequests;
        private System.Threading.Thread renderToRenderList;
        private PdfPageRenderer pageRenderer;
        private List<int[]> printedPages;
        /// <summary>
        /// Volatile so that the flag TestProcess sets on the calling thread is seen by the worker
        /// thread.
        /// </summary>
        private volatile bool abortRendering;
        private System.Threading.ManualResetEventSlim processAborted;
        private System.Threading.SemaphoreSlim renderRequestAvailable;

        /// <summary>
        /// Posted to the request's SynchronizationContext after a visible page or annotation has
        /// been rendered.
        /// </summary>
        internal System.Threading.SendOrPostCallback currentMessage;
        /// <summary>
        /// Posted instead when the request's page is not in the visible list, and the request is
        /// then not rendered.
        /// </summary>
        internal System.Threading.SendOrPostCallback activeColor;

        /// <summary>
        /// Worker loop. The settings, buffers and extraction context are created once and reused
        /// across requests. The global cache is kept while requests stay on the same document and
        /// is cleared when the document changes.
        /// </summary>
        internal void ExitStub()
        {
            var renderingContext = new MivaFen.Rendering.PdfRendererSettings();
            // A 1 MiB scratch buffer for building render lists, shared by every request on this
            // thread.
            renderingContext.InternalContext.RenderListWorkbuffer = new byte[1048576];
            renderingContext.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            renderingContext.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            // Errors are collected instead of thrown and rendering continues past them; they are
            // checked through RenderingErrors below.
            renderingContext.ErrorHandling = PdfRenderingErrorHandling.CollectErrors | PdfRenderingErrorHandling.DontStopOnError;
            
            var renderContext = new PdfContentExtractionContext();
            
            PdfFixedDocument currentReader = null;
            while (!abortRendering)
            {
                // There is one Release per queued request, but the inner loop drains the whole
                // queue, so a later wakeup may find it empty and simply break back to Wait.
                renderRequestAvailable.Wait();
                while (true)
                {
                    SymbolDesigner pageInformation;
                    // Checking abortRendering here drops any requests still queued after an abort.
                    if (renderRequests.TryDequeue(out pageInformation) && !abortRendering)
                    {
                        var printedPages = this.printedPages;
                        // A request for a page that is not visible is not rendered. Its lists are
                        // only terminated and marked ready, and ViewFunction has already posted
                        // activeColor.
                        if (!ViewFunction(pageInformation, printedPages))
                            pageInformation.DisconnectControl.ConnectToolbox();
                        else
                        {
                            // Kept in a field so that TestProcess can stop this conversion from
                            // another thread.
                            this.pageRenderer = new PdfPageRenderer(pageInformation.ExtractOutline);
                            if (currentReader != pageInformation.ExtractOutline.Document)
                            {
                                currentReader = pageInformation.ExtractOutline.Document;
                                renderingContext.GlobalCache.Clear();
                            }

                            // With no annotation, the page is rendered, then every annotation,
                            // then the text is extracted. With an annotation, only that
                            // annotation's slots are rendered again.
                            if (pageInformation.ConnectToolbox == null)
                            {
                                try
                                {
                                    // The renderer is handed the ClientAttribute's main list
                                    // through InternalContext.Data.
                                    renderingContext.InternalContext.Data = pageInformation.DisconnectControl.GeneratePane;
                                    var rl = pageRenderer.ConvertPageToRenderList(renderingContext);

                                    // If any errors were collected, the main list is closed here
                                    // with an EndOfList node, and the request gets an error whose
                                    // message comes from the string table at offset 1; processing
                                    // then continues.
                                    if (pageRenderer.RenderingErrors != null && pageRenderer.RenderingErrors.Length > 0)
                                    {
                                        var renderingRoot = pageInformation.DisconnectControl.GeneratePane.Root;
                                        while (renderingRoot.Next != null)
                                            renderingRoot = renderingRoot.Next;

                                        renderingRoot.Next = new PdfRenderNode(PdfRenderCommand.EndOfList);

                                        pageInformation.TestProcess = new Exception(TeltanexContext.HideConnection(1));
                                    }
                                }
                                catch (Exception e)
                                {
                                    pageInformation.TestProcess = e;
                                }

                                // Runs even when page rendering failed, so annotations and text
                                // are still produced. An exception here overwrites any earlier
                                // error on the request.
                                try
                                {
                                    // Annotation i renders appearance 0 into slot 2*i and, when
                                    // slot 2*i+1 exists, appearance 1 into it. For example, the
                                    // third annotation (i = 2) uses slots 4 and 5.
                                    for (int i = 0; i < pageInformation.ExtractOutline.Annotations.Count; i++)
                                    {
                                        renderingContext.InternalContext.Data = pageInformation.DisconnectControl.RemoveFunction[2 * i];
                                        var renderList = pageRenderer.ConvertAnnotationToRenderList(pageInformation.ExtractOutline.Annotations[i], renderingContext, 0);

                                        if (pageInformation.DisconnectControl.RemoveFunction[2 * i + 1] != null)
                                        {
                                            renderingContext.InternalContext.Data = pageInformation.DisconnectControl.RemoveFunction[2 * i + 1];
                                            renderList = pageRenderer.ConvertAnnotationToRenderList(pageInformation.ExtractOutline.Annotations[i], renderingContext, 1);
                                        }
                                    }

                                    var contentExtractor = new PdfContentExtractor(pageInformation.ExtractOutline);
                                    pageInformation.DisconnectControl.FindFunction = contentExtractor.ExtractTextFragments(renderContext);
                                }
                                catch (Exception e)
                                {
                                    pageInformation.TestProcess = e;
                                }

                                // Clears the extraction context so the next request does not reuse
                                // this page's state.
                                renderContext.Clear();
                            }
                            else
                            {
                                // Only the named annotation is rendered again, into its slot pair.
                                // If it is no longer on the page, nothing is rendered, but the
                                // completion callback is still posted.
                                var index = pageInformation.ExtractOutline.Annotations.IndexOf(pageInformation.ConnectToolbox);

                                if (index >= 0)
                                {
                                    renderingContext.InternalContext.Data = pageInformation.DisconnectControl.RemoveFunction[2 * index];
                                    var renderList = pageRenderer.ConvertAnnotationToRenderList(pageInformation.ExtractOutline.Annotations[index], renderingContext, 0);

                                    if (pageInformation.DisconnectControl.RemoveFunction[2 * index + 1] != null)
                                    {
                                        renderingContext.InternalContext.Data = pageInformation.DisconnectControl.RemoveFunction[2 * index + 1];
                                        renderList = pageRenderer.ConvertAnnotationToRenderList(pageInformation.ExtractOutline.Annotations[index], renderingContext, 1);
                                    }
                                }
                            }

                            // Completion is posted on both branches to the request's own context,
                            // with the request as state.
                            pageInformation.FindFunction.Post(currentMessage, pageInformation);

                            // Cleared so that TestProcess no longer stops a finished renderer, and
                            // so the target list is detached from the settings.
                            this.pageRenderer = null;
                            renderingContext.InternalContext.Data = null;
                        }
                    }
                    else
                        break;
                }
            }
            // Signals whoever requested the abort once the loop has ended.
            processAborted.Set();
        }

        /// <summary>
        /// Treats the request's page as visible if its GetHashCode equals any value in any array of
        /// the list. If there is no match, it posts activeColor to the request's context and
        /// returns false.
        /// </summary>
        private bool ViewFunction(SymbolDesigner print, List<int[]> printedPage)
        {
            bool printable = false;
            for (var i = 0; i < printedPage.Count; i++)
            {
                foreach (int page in printedPage[i])
                {
                    if (page == print.ExtractOutline.GetHashCode())
                    {
                        printable = true;
                    }
                }
            }
            if (!printable)
            {
                print.FindFunction.Post(this.activeColor, print);
            }

            return printable;
        }
    }
    
    /// <summary>
    /// A bitmap tile identified by a 64-bit key. Bit 63 holds the kind, bits 56–62 the document ID,
    /// bits 32–55 an owner ID, bits 16–31 the level, bits 8–15 the row and bits 0–7 the column. The
    /// properties below read each field back with its shift and mask.
    /// </summary>
    internal class ConditionConverter : IDisposable
    {
        /// <summary>
        /// Pixel spacing between tile origins: column and row are multiplied by this to get the
        /// tile's pixel position.
        /// </summary>
        internal const   int  activeMessage = 512;
        const      int  ByteMask = 255;
        const      int  ByteShift  = 8; 
        const      int  WordShift = 16;
        const      int  WordMask = 0xFFFF;
        const      int  HighShift  = 32; 
        const      int  HighMask = 0xFFFFFF; 
        const      int  DocumentShift = 56;
        const      int  DocumentMask = 127; 
        internal const      int  childFont = 63;
        internal const   int  containerAvailable = 1;        
                  
        /// <summary>
        /// Builds a page tile, taking the document ID and owner ID from the serializer. Only bit 0
        /// of kind survives the shift to bit 63, and row and column must fit in 8 bits and level in
        /// 16 bits to read back unchanged. Example: kind 0, document 3, owner ID 5, level 2, row 1
        /// and column 4 give 0x0300000500020104.
        /// </summary>
        internal ConditionConverter(PartitionSerializer owner, int kind, int level, int row, int column, int width, int height)
        {
            this.isPage    = true;

            this.width  = width;
            this.height = height;
            this.isValid          = true;

            this.key    = (((long)kind) << 63) | ((long)owner.RegisterCondition.DocumentID << 56);
            this.key    = this.key | ((long)owner.FormatWindow.RemoveFunction << 32) | ((long)level << 16) | ((long)row << 8) | column;

            this.builderId   = owner.UnregisterBuilder;
        }

        /// <summary>
        /// Uses the same key layout for an annotation tile, taking the document ID through
        /// QuoteMemory and the owner ID from JoinXmlFile.
        /// </summary>
        internal ConditionConverter(ComponentLayout owner, int kind, int level, int row, int column, int width, int height)
        {
            this.isPage    = false;

            this.width  = width;
            this.height = height;
            this.isValid          = true;

            this.key    = (((long)kind) << 63) | ((long)owner.QuoteMemory.RegisterCondition.DocumentID << 56);
            this.key    = this.key | ((long)owner.JoinXmlFile.InsertTemplate << 32) | ((long)level << 16) | ((long)row << 8) | column;

            this.builderId       = owner.UnregisterBuilder;

            this.isValid  = true;
        }
        
        internal bool AttachForm => this.isPage;

        internal int          SaveSolution
        {
            get { return this.builderId; }
            set { this.builderId = value; }
        }

        internal Int64        InsertTemplate => this.key;

        /// <summary>
        /// Reads the kind from bit 63. Masking with 1 drops the sign bits that an arithmetic shift
        /// of a negative key brings in.
        /// </summary>
        internal int          AttachSolution => (int)((this.key >> childFont) & (Int64)containerAvailable);

        internal int          OrderConnection => (int)((this.key >> DocumentShift) & (Int64)DocumentMask);

        internal int          ChangeAddin => (int)((this.key >> HighShift) & (Int64)HighMask);

        internal int          BatchBuildAction => (int)((this.key >> WordShift) & (Int64)WordMask);

        internal int          DeleteDeployment => (int)((this.key >> 8) & (Int64)ByteMask);

        internal int          LoadImage => (int)(this.key & (Int64)ByteMask);

        /// <summary>
        /// Pixel x of the tile; column 4 gives 4 * 512 = 2048.
        /// </summary>
        internal int          OpenPackage => this.LoadImage * activeMessage;

        /// <summary>
        /// Pixel y of the tile; row 1 gives 512.
        /// </summary>
        internal int          IncreaseReference => this.DeleteDeployment * activeMessage;

        internal int          UpdateAddin => this.width;

        internal int          QuoteAssembly => this.height;

        /// <summary>
        /// Set true at construction. AssistantContext clears it when the tile's render completes,
        /// and tiles with it cleared are returned without being queued again.
        /// </summary>
        internal bool         ReplaceServer
        {
            get { return this.isValid; }
            set { this.isValid = value; }
        }

        internal int[]        ListActivity
        {
            get { return this.activityData; }
            set { this.activityData = value; }
        }

        internal bool         PublishMenu => this.disposed;

        internal bool         AllocateResource
        {
            get { return this.allocated; }
            set { this.allocated = value; }
        }

        /// <summary>
        /// Copies only the key, size and builder ID from another tile. The valid, allocated and
        /// disposed flags, activity data, bitmap and page flag stay as they are.
        /// </summary>
        internal void ChangeToolbox(ConditionConverter source)
        {            
            this.key              = source.InsertTemplate;

            this.width            = source.UpdateAddin;
            this.height           = source.QuoteAssembly;

            this.builderId       = source.SaveSolution;
        }

        /// <summary>
        /// Disposing twice is harmless, because ListMethod frees the bitmap only on the first call.
        /// </summary>
        public void Dispose()
        {
            ListMethod(true);
        }

        private bool   isPage;
        private     bool     isValid;
        private     Int64    key = 0;
        private     int      width, height, builderId;
        private     int[]    activityData;
        private     bool     disposed   = false;
        private     bool     allocated;

        internal EditorSettings CloneDeployment => this.bitmapSettings;

        /// <summary>
        /// Allocates the tile's bitmap at its width and height with the given scale, clears it to
        /// transparent or white, then stores it.
        /// </summary>
        internal void SaveXmlFile(bool transparent, double scale, DiskAttribute settings)
        {
            EditorSettings bitmap = new EditorSettings(this.width, this.height, (float)scale, settings);

            SearchRegistry(bitmap, transparent);

            this.bitmapSettings = bitmap;
        }

        internal bool   EnableMenu => this.bitmapSettings != null;

        internal void   ReplaceResource()
        {
        }

        internal void   ClearDisk()
        {
        }
        /// <summary>
        /// Copies this tile's rows out of a larger pixel array into its bitmap. Stride and offsets
        /// are in source pixels, and destination rows are packed at width * 4 bytes each. Example:
        /// with width 512, stride 2048 and offsets (512, 0), row 1 is read from index 2560 and
        /// written 2048 bytes into the bitmap. SaveXmlFile must have created the bitmap first.
        /// </summary>
        internal void SearchBuilder(int[] pixels, int offsetX, int offsetY, int stride)
        {
            for (int i = 0; i < this.height; i++)
            {
                System.Runtime.InteropServices.Marshal.Copy(pixels, (i + offsetY) * stride + offsetX, System.IntPtr.Add(this.bitmapSettings.RemoveFunction, i * this.width * 4), this.width);
            }
        }
       
        private EditorSettings bitmapSettings = null;
        
        /// <summary>
        /// Frees the bitmap once and marks the tile disposed; later calls do nothing.
        /// </summary>
        protected virtual void ListMethod(bool disposing)
        {
            if (!this.disposed)
            {
                if (this.bitmapSettings != null)
                {
                    this.bitmapSettings.Dispose();
                    this.bitmapSettings = null;
                }

                this.disposed = true;
            }
        }

        /// <summary>
        /// Clears the bitmap's image to transparent or white; a null bitmap is ignored.
        /// </summary>
        internal void SearchRegistry(EditorSettings bitmap, bool transparent)
        {
            if (bitmap != null)
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap.FindFunction))
                {
                    graphics.Clear((transparent) ? System.Drawing.Color.Transparent : System.Drawing.Color.White);
                }
            }
        }
    }
    
    /// <summary>
    /// Decides which tiles of a host view need rendering, submits them as one request to a
    /// PartitionResolver, and updates the tiles and tile cache when the resolver calls back.
    /// </summary>
    internal class AssistantContext : IDisposable
    {
        internal AssistantContext(PaneTable host)
        {
            this.host = host;
            
            this.tileCache = new FileProvider();
            
            this.renderer = new PartitionResolver(this);
            // Each handler receives the request as state. lastReason only forwards to the host's
            // RenderingRequestsCompleted.
            this.renderer.userDataID += ExitStub;
            this.renderer.pathMap += TestProcess;
            this.renderer.lastReason += this.ViewFunction;
            
            this.requestCounter = 0;
        }

        internal PaneTable                               RemoveFunction => this.host;

        internal FileProvider                   FindFunction => this.tileCache;

        internal MivaFen.Rendering.Core.IGraphicRendererFactory    ExtractOutline
        {
            get { return this.renderer.DisableEditor; }
            set { this.renderer.DisableEditor = value; }
        }
        internal bool                                 ConnectToolbox => this.renderer.PrintToolbar;

        /// <summary>
        /// Returns the full tile map for this pass and queues at most one render request. Each
        /// input tile is swapped for the tile cache's instance. Tiles already rendered are kept
        /// under their original key and the rest under their own key; those not yet in visibleTiles
        /// are added there and to the pending list. All pending tiles share one request that covers
        /// their joint pixel bounds.
        /// </summary>
        internal System.Collections.Generic.Dictionary<Int64, ConditionConverter> DisconnectControl(DiskStack  source,
                                                                                                    System.Collections.Generic.Dictionary<Int64, ConditionConverter> tiles,
                                                                                                    ImageCollection  visibleTiles,
                                                                                                    int              appearanceIndex,
                                                                                                    double           currentZoom,
                                                                                                    double           preferredZoom)
        {
            System.Collections.Generic.Dictionary<Int64, ConditionConverter> result = new System.Collections.Generic.Dictionary<Int64, ConditionConverter>();

            System.Collections.Generic.List<ConditionConverter> pending = new System.Collections.Generic.List<ConditionConverter>();

            foreach (System.Collections.Generic.KeyValuePair<Int64, ConditionConverter> keyvalue in tiles)
            {
                ConditionConverter tile = this.tileCache.ConnectToolbox(keyvalue.Value);

                if (!tile.ReplaceServer)
                {
                    result.Add(keyvalue.Key, tile);
                    continue;
                }

                // Tiles already in visibleTiles go into the result without a new request.
                if (!visibleTiles.CheckPath(keyvalue.Value))
                {
                    pending.Add(tile);
                    tile.ReplaceResource();
                    visibleTiles.CloseView(tile);
                }

                result.Add(tile.InsertTemplate, tile);
            }

            if (pending.Count > 0)
            {
                // A source that is not a PartitionSerializer is taken to be a ComponentLayout in
                // the branch below.
                PartitionSerializer pageSource = source as PartitionSerializer;

                if (pageSource != null)
                {
                    pageSource.FormatServer();
                }

                int[] bounds = this.PrintOutline(pending);
                ClientAttribute renderInfo = null;
                MivaFen.Rendering.PdfRenderList    renderList = null;

                if (pageSource != null)
                {
                    renderInfo = this.host.Document.UpdateBitmap(this.host.UISyncContext, pageSource.FormatWindow.Page);
                    renderList = renderInfo.GeneratePane;
                }
                else
                {
                    var         annotationSource     = source as ComponentLayout;
                    PdfPage page = annotationSource.JoinXmlFile.VisualPage.Page;
                    PdfAnnotation  annotation  = annotationSource.JoinXmlFile.Annotation;

                    var     annotationIndex = page.Annotations.IndexOf(annotation);

                    // The flag selects render data for the annotation alone instead of the whole
                    // page, and is then cleared so it applies only once.
                    if (annotationSource.JoinXmlFile.AttachSolution)
                    {
                        renderInfo       = this.host.Document.PrintOutline(this.host.UISyncContext, annotation);
                        annotationSource.JoinXmlFile.AttachSolution = false;
                    }
                    else
                    {
                        renderInfo = this.host.Document.UpdateBitmap(this.host.UISyncContext, page);
                    }

                    // Uses the same slot layout as QueueSet. For example, annotation 3 with
                    // appearanceIndex 1 uses slot 2*3 + 1 = 7.
                    renderList = renderInfo.RemoveFunction[2 * annotationIndex + appearanceIndex];
                }

                // The field is reused, so successive requests may receive the same array.
                this.pixelBuffer = this.DisableEditor(bounds);
                var request = new SelectionInfo(this.host.UISyncContext, source, pending, bounds, currentZoom, preferredZoom, renderInfo, renderList, this.pixelBuffer);
                request.DisconnectIcon = appearanceIndex;
                // The counter is a uint; in C#'s default unchecked context it wraps to 0 after its
                // maximum instead of throwing.
                request.PrintOutline = requestCounter++;

                this.renderer.DisposeAddin(request, new PdfDocumentView.ActivityInfo(this.host.DocumentID,
                                                                                              this.host.ScaledZoom,
                                                                                              this.host.ScreenDpi,
                                                                                              this.host.AvailableClientSize));
            }

            return result;
        }

        /// <summary>
        /// Unlike ExitStub, this handler leaves the tiles' flags set, so later DisconnectControl
        /// passes still treat them as needing rendering; it also hands the tiles to the tile cache.
        /// </summary>
        private void       TestProcess(object state)
        {
            SelectionInfo          request = (SelectionInfo)state;
            request.ViewFunction.ReduceControl(request.UpdateBitmap, request.DisconnectIcon);
            this.tileCache.FindFunction(request.UpdateBitmap);
            request.InsertTemplate();
        }
        /// <summary>
        /// Marks each tile of a finished request as rendered and not allocated, so later
        /// DisconnectControl passes keep them without queuing them again. It then passes the tiles
        /// on with the host's extra data.
        /// </summary>
        private void    ExitStub(object state)
        {
            SelectionInfo request = (SelectionInfo)state;
            foreach (ConditionConverter tile in request.UpdateBitmap)
            {
                tile.ReplaceServer    = false;
                tile.AllocateResource = false;
            }
            request.ViewFunction.EnableMenu(request.UpdateBitmap, true, request.DisconnectIcon, this.host.ExtraData);
            request.InsertTemplate();
        }
        
        private        void ViewFunction(object state)
        {
            this.host.RenderingRequestsCompleted();
        }

        internal void ProcessTeltanex(int count)
        {
            this.tileCache.DisconnectControl(count);
        }

        internal void UpdateBitmap()
        {
            this.renderer.ResolveSelection();
            this.tileCache.TestProcess();
        }

        /// <summary>
        /// Computes the pixel bounding box [minX, minY, maxX, maxY] of the tiles, with the max
        /// edges exclusive. Example: two 512-pixel tiles at column 1, row 0 and at column 2, row 1
        /// give [512, 0, 1536, 1024]. It is called only with at least one tile; an empty list would
        /// leave the sentinel values in place.
        /// </summary>
        private int[] PrintOutline(System.Collections.Generic.List<ConditionConverter> tiles)
        {
            int minx = int.MaxValue, miny = int.MaxValue;
            int maxx = int.MinValue, maxy = int.MinValue;

            foreach (ConditionConverter tile in tiles)
            {
                if (tile.OpenPackage < minx)
                    minx = tile.OpenPackage;

                if (tile.IncreaseReference < miny)
                    miny = tile.IncreaseReference;

                if (tile.OpenPackage + tile.UpdateAddin > maxx)
                    maxx = tile.OpenPackage + tile.UpdateAddin;

                if (tile.IncreaseReference + tile.QuoteAssembly > maxy)
                    maxy = tile.IncreaseReference + tile.QuoteAssembly;
            }
            return new int[] { minx, miny, maxx, maxy };
        }

        /// <summary>
        /// Returns a buffer of at least width*height ints for the bounds. It reuses the current
        /// buffer when that is large enough and otherwise allocates one with 256 pixels of slack
        /// per dimension. For the bounds above, 1024 × 1024 is needed and the new buffer holds 1280
        /// × 1280 = 1,638,400 ints, so a later 1100 × 1100 request reuses it.
        /// </summary>
        internal int[] DisableEditor(int[] bounds)
        {
            int requiredWidth  = bounds[2] - bounds[0];
            int requiredHeight = bounds[3] - bounds[1];

            if (this.pixelBuffer == null || pixelBuffer.Length < requiredWidth * requiredHeight)
            {
                this.pixelBuffer = new int[(requiredWidth + 256) * (requiredHeight + 256)];
            }

            return pixelBuffer;
        }

        /// <summary>
        /// Stops the resolver and blocks until it sets the event, so the handlers are detached and
        /// the tile cache is disposed only after that.
        /// </summary>
        public void Dispose()
        {
            System.Threading.ManualResetEventSlim signalAbortCompleted = new System.Threading.ManualResetEventSlim(false);
                                                                         
            renderer.DisconnectIcon(signalAbortCompleted);

            signalAbortCompleted.Wait();
            signalAbortCompleted.Dispose();

            renderer.userDataID -= ExitStub;
            renderer.pathMap -= TestProcess;
            renderer = null;

            tileCache.Dispose();
        }

        private  uint   requestCounter;
        private   PaneTable     host;
        private  PartitionResolver renderer;
        private  int[]  pixelBuffer;
        private  FileProvider tileCache;
    }
    
    /// <summary>
    /// Holds a byte table loaded once from an embedded resource and returns strings stored in it at
    /// given byte offsets.
    /// </summary>
    internal class TeltanexContext
    {
        internal static readonly byte[] activeMessage;
        
        /// <summary>
        /// The resource name is stored Base64-encoded and decoded as UTF-8 before lookup.
        /// DeploymentList.DisconnectControl turns the stream into the table.
        /// </summary>
        static TeltanexContext()
        {
            if (TeltanexContext.activeMessage == null)
            {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] bytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                TeltanexContext.activeMessage = DeploymentList.DisconnectControl(97L, stream);
            }
        }

        /// <summary>
        /// Reads the string at byte offset index, which starts with a length prefix. A first byte
        /// below 0x80 is the length itself; 10xxxxxx starts a two-byte big-endian length of 14
        /// bits; 11xxxxxx starts a four-byte length of 30 bits. The length counts bytes of UTF-16
        /// text, so the prefix 0x81 0x02 gives 258 bytes, or 129 characters. A zero length returns
        /// the empty string, and results are interned so repeated calls share one instance.
        /// </summary>
        internal static string HideConnection(int index)
        {
            int length = 0;
            if ((TeltanexContext.activeMessage[index] & 0x80) == 0)
            {
                length = TeltanexContext.activeMessage[index];
                index += 1;
            }
            else if ((TeltanexContext.activeMessage[index] & 0x40) == 0)
            {
                length = (TeltanexContext.activeMessage[index] & ~0x80) << 8;
                length = length | TeltanexContext.activeMessage[index + 1];
                index += 2;
            }
            else
            {
                length = (TeltanexContext.activeMessage[index] & ~0xC0) << 24;
                length = length | (TeltanexContext.activeMessage[index + 1] << 16);
                length = length | (TeltanexContext.activeMessage[index + 2] << 8);
                length = length | TeltanexContext.activeMessage[index + 3];
                index += 4;
            }

            if (length < 1)
            {
                return String.Empty;
            }

            string s = System.Text.Encoding.Unicode.GetString(TeltanexContext.activeMessage, index, length);
            return String.Intern(s);
        }
    }
}
