/*
 * Supports a Windows Forms PDF viewer by turning pages and annotations into render lists on a
 * background thread and managing the bitmap tiles drawn from them. PackageSite runs a worker that
 * takes ProcessDesigner requests from a queue, fills each request's ProjectSerializer with page
 * and annotation render lists plus text fragments, and posts the request back to the caller's
 * SynchronizationContext. EmulatorStack keeps a small least-recently-used cache of
 * ProjectSerializer objects per page. PaneScope decides which ProjectContext tiles need drawing,
 * gathers their bounds and a shared pixel buffer, and hands one batch to its renderer.
 * EditorProvider supplies strings read from an embedded byte table.
 */
using System;
using MivaFen;
using MivaFen.Annotations;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Reflection;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Text;

using System.Drawing;
using System.Runtime.InteropServices;

using System.Windows.Forms;

namespace MivaFen.View.Win { 
    internal class PaneAttribute 
{

        private const string shortVersion = "15.4.0";

        internal const string wrapperSet = "15.4.0.0";

        internal const string queryID = "15.4.0";
    

        public PaneAttribute(){
         
        }



    }


    internal class DatabaseProvider : PdfVisualOutlineItem
    {
      


        internal DatabaseProvider():base(){

        }
    }

  /// <summary>
  /// Collection that binds every added view to the owning document and adds each view at most once;
  /// a duplicate insert is silently ignored rather than throwing.
  /// </summary>
  internal class StubInfo : Collection<PdfDocumentView>
    {

        private PdfVisualDocument document;

        internal StubInfo(PdfVisualDocument document) :base(){

            this.document = document;
        }

        protected override void InsertItem(int index, PdfDocumentView item) {
            
            // Reassigns the view to this collection's document before storing it, so after
            // insertion item.Document always equals the owner.
            if (this.document != item.Document) {
                item.Document = document;
            }

            if (this.IndexOf(item) == -1) {
                base.InsertItem(index, item);
            }
        }


    }

   
    

    /// <summary>
    /// Least-recently-used cache from a page to its ProjectSerializer, holding up to capacity
    /// entries (4 by default); each read or write stamps the entry with the current time in ticks.
    /// </summary>
    internal class EmulatorStack {


        private int capacity;

        private Dictionary<PdfPage, CacheItem> cache; //Caches

      

        private class CacheItem 
        {

            internal ProjectSerializer content;

            internal long lastAccessTicks;

   
            internal CacheItem(ProjectSerializer content) {
                this.content = content;
            }
        }

        internal EmulatorStack() {
            capacity = 4;
            cache = new Dictionary<PdfPage, CacheItem>();
        }

        /// <summary>
        /// Lowering the capacity does not evict anything at once; each later insert of a new page
        /// removes at most one entry.
        /// </summary>
        internal int SortTeltanex {
           
            get { return capacity; }
            set { 
                capacity = value; 
            } 
        }

        /// <summary>
        /// Stores or replaces the content for a page. Replacing an existing page never evicts; only
        /// a new key can push the count over capacity.
        /// </summary>
        internal void CloneStore(PdfPage page, ProjectSerializer content ) {

            if (this.cache.ContainsKey(page)) {

                CacheItem cacheItem = this.cache[page];
                cacheItem.content = content;
                cacheItem.lastAccessTicks = DateTime.Now.Ticks;
            }
            else {

                CacheItem cacheItem = new CacheItem(content);
                cacheItem.lastAccessTicks = DateTime.Now.Ticks;
                this.cache[page] = cacheItem;

                // With capacity 4, the fifth distinct page makes Count 5, and the entry with the
                // smallest lastAccessTicks is removed; the entry just added has the newest stamp,
                // so another entry goes.
                if (this.cache.Count > this.capacity) {

                    long lastAccessedTicks = long.MaxValue;
                    PdfPage lastAccessedKey = null; 

                    foreach (KeyValuePair<PdfPage, CacheItem> cachePair in this.cache) {

                        if (cachePair.Value.lastAccessTicks < lastAccessedTicks) {
                            lastAccessedTicks = cachePair.Value.lastAccessTicks;
                            lastAccessedKey = cachePair.Key;
                        }
                    }

                    if (lastAccessedKey != null) {
                        bool aciton = this.cache.Remove(lastAccessedKey);
                    }

                    }
            }
        }

        /// <summary>
        /// Returns the cached content or null when the page is absent; a hit refreshes the entry's
        /// timestamp, making it the last candidate for eviction.
        /// </summary>
        internal ProjectSerializer SearchQueue(PdfPage page) {

            ProjectSerializer document = null;

            if (cache.ContainsKey(page)) {
                CacheItem cacheItem = cache[page];
                cacheItem.lastAccessTicks = DateTime.Now.Ticks;
                document = cacheItem.content;
            }

            return document;
        }

        /// <summary>
        /// Removes one page's cached content; an unknown page is a no-op.
        /// </summary>
        internal void InsertOutline(PdfPage page) {

            if (cache.ContainsKey(page)) {
                bool action = cache.Remove(page);
            }
        }





        /// <summary>
        /// Empties the cache, first clearing each content's annotation render lists and dropping
        /// its text fragments.
        /// </summary>
        internal void IncreaseStream() {

            foreach (var catchePair in cache) {
                catchePair.Value.content.InsertOutline.Clear();
                catchePair.Value.content.IncreaseStream = null;
            }

            cache.Clear();
        }


}

    /// <summary>
    /// Result holder for one page render: the main render list, two annotation render lists per
    /// annotation, the extracted text fragments and a completion flag.
    /// </summary>
    internal class ProjectSerializer {

        private PdfRenderList renderList;

        private List<PdfRenderList> annotationRenderLists;

        private PdfTextFragmentCollection textFragments;

        /// <summary>
        /// Volatile because the worker thread sets it through DetachPane while other threads may
        /// read ProcessResource.
        /// </summary>
        private volatile bool completed;
      

        internal ProjectSerializer(PdfRenderList renderList, int annotationCount) {
            this.renderList = renderList;
            // Capacity is twice the annotation count because annotation i uses slot 2*i for
            // appearance mode 0 and slot 2*i+1 for mode 1; the worker reads both slots by these
            // indexes.
            this.annotationRenderLists = new List<PdfRenderList>(annotationCount*2);
        }

        internal PdfRenderList SearchQueue {
           
            get { return renderList; }
            set { 
                renderList = value; 
            } 
        }

        internal List<PdfRenderList> InsertOutline {
            get { return annotationRenderLists; }

        }


        internal PdfTextFragmentCollection IncreaseStream {
            get { return textFragments; }
            set {
                textFragments = value;
            }
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ProcessResource {
            get { return completed; }
        }

        /// <summary>
        /// Marks the content complete and terminates every render list with an End command.
        /// Requires the main list to have a non-null Root; null annotation slots are skipped.
        /// </summary>
        internal void DetachPane() {
            this.completed = true;

            // Append End command after the last node
            PdfRenderNode renderNode = this.renderList.Root;
            while (renderNode.Next != null) {
                renderNode = renderNode.Next;
            }
            renderNode.Next = new PdfRenderNode(PdfRenderCommand.End);

            // Append End command after the last node
            for (int i = 0; i < annotationRenderLists.Count; i++) {
                if (annotationRenderLists[i] != null) {
                    renderNode = annotationRenderLists[i].Root;
                    while (renderNode.Next != null) {
                        renderNode = renderNode.Next;
                    }
                    renderNode.Next = new PdfRenderNode(PdfRenderCommand.End);
                }
            }
        }


    }

    /// <summary>
    /// One rendering request: the page, an optional annotation (null means the whole page), the
    /// content to fill, the context to post the result to, and any error captured while rendering.
    /// </summary>
    internal class ProcessDesigner {


        private SynchronizationContext syncContext;

        private PdfPage page;

        private PdfAnnotation annotation;

       private ProjectSerializer content;

        private Exception error;

     

        private bool active;

        internal ProcessDesigner(SynchronizationContext syncContext, PdfPage page, PdfAnnotation annotation, ProjectSerializer content) {
            this.syncContext = syncContext;
            this.page = page;
            this.annotation = annotation;
            this.content = content;
            this.active = true;
        }

        internal SynchronizationContext IncreaseStream {
            get { return syncContext; }
        }

        internal PdfPage ProcessResource {
            get { return page; }
        }


      


        internal PdfAnnotation DetachPane {
            get { return annotation; }
        }



        internal ProjectSerializer ReplaceEmulator {
            get {
                return content;
            }
        }










        /// <summary>
        /// Set by the worker when conversion throws or reports rendering errors; stays null on
        /// success.
        /// </summary>
        internal Exception ReplaceMenuItem {
            get { return error; }
            set
            { 
                error = value; 
            } 
        }



        internal bool PublishDatabase
        {
            get { return active; }
            set { active = value; }
        }


    }




    /// <summary>
    /// Owns one background worker thread that processes ProcessDesigner requests in order,
    /// signalled by a semaphore, and reports each result through the request's
    /// SynchronizationContext with colorToken, or with nodeSet when the page is no longer wanted.
    /// </summary>
    internal class PackageSite {

        private Thread thread;
        private ConcurrentQueue<ProcessDesigner> requests;
        private PdfPageRenderer pageRenderer;
        private List<int[]> pageHashLists;
        private volatile bool stopRequested;
        private ManualResetEventSlim stoppedEvent;

        private SemaphoreSlim requestSignal;

        /// <summary>
        /// Callbacks the owner must assign before requests are posted; the worker posts colorToken
        /// after rendering a request and nodeSet for pages not found in the current hash lists.
        /// </summary>
        internal SendOrPostCallback colorToken;
        internal SendOrPostCallback nodeSet;

        internal PackageSite()
        {
            this.requests = new ConcurrentQueue<ProcessDesigner>();
            // The thread starts at the end of the constructor, so the worker immediately blocks on
            // requestSignal until the first request or a stop arrives.
            this.thread = new Thread(PublishDatabase);
          
            this.thread.IsBackground = true;
            this.thread.Name = EditorProvider.JoinLine(333);
            this.stopRequested = false;
            this.pageRenderer = null;
            // initial count of zero so the worker waits for the first request
            this.requestSignal = new SemaphoreSlim(0); 
            this.thread.Start();
        }

        /// <summary>
        /// Replaces the shared page hash lists for every queued request, then enqueues and releases
        /// the semaphore once, so each call lets the worker make at least one pass.
        /// </summary>
        internal void ReplaceEmulator(ProcessDesigner request, List<int[]> pageHashLists) {
            this.pageHashLists = pageHashLists;
            this.requests.Enqueue(request);
            this.requestSignal.Release();
        }

        /// <summary>
        /// Requests a stop. The event is stored before stopRequested is set, so when the worker
        /// sees the flag and leaves its loop, stoppedEvent is already present to signal. Releasing
        /// the semaphore wakes a worker waiting for work.
        /// </summary>
        internal void ReplaceMenuItem(ManualResetEventSlim stoppedEvent) {
            this.stoppedEvent = stoppedEvent;

            var renderer = this.pageRenderer;
            if (renderer != null) {
                // Interrupts a conversion already in progress so the stop does not wait for the
                // current page to finish.
                renderer.StopPageToRenderListConversion();
            }

            this.stopRequested = true;
            this.requestSignal.Release();
        }

        /// <summary>
        /// Worker loop. It reuses one settings object and one extraction context for all requests,
        /// waits on the semaphore, then drains the queue; it exits only after a stop request and
        /// signals stoppedEvent on the way out.
        /// </summary>
        internal void PublishDatabase() {

            var renderingSettings = new PdfRendererSettings();
            // 2 << 19 is 1,048,576 bytes, a working buffer shared by all conversions on this
            // thread.
            renderingSettings.InternalContext.RenderListWorkbuffer = new byte[2 << 19]; //2^20
            renderingSettings.InternalContext.ParsingGraphicPath = new ExtensibleGraphicPath();
            renderingSettings.InternalContext.RenderingGraphicPath = new ExtensibleGraphicPath();
            renderingSettings.ErrorHandling = PdfRenderingErrorHandling.IgnoreInvalidOperatorInPathPaintingContext |
                PdfRenderingErrorHandling.ContinueInvalidOperatorParameters;

            var extractionContext = new PdfContentExtractionContext();

            PdfFixedDocument previousDoc = null;

            // Since the inner loop drains the whole queue, later semaphore releases can wake the
            // worker to an empty queue; it then just waits again.
            while (!this.stopRequested) {
                this.requestSignal.Wait();
                ProcessDesigner recipe;

                while (this.requests.TryDequeue(out recipe)) {
                    if (this.stopRequested) {
                        break;
                    }

                    var pagesList = pageHashLists;
                    // Pages no longer listed are not rendered; their content is closed with End
                    // commands so any reader of the lists finds a terminated list.
                    if (!IsPageRequested(recipe, pagesList)) {
                        recipe.ReplaceEmulator.DetachPane();
                        continue;
                    }

                    this.pageRenderer = new PdfPageRenderer(recipe.ProcessResource);
                    // The global cache is kept between pages of the same document and cleared only
                    // when the document changes.
                    if (previousDoc != recipe.ProcessResource.Document) {
                        previousDoc = recipe.ProcessResource.Document;
                        renderingSettings.GlobalCache.Clear();
                    }

                    // Whole-page request: render the page, then every annotation, then extract
                    // text. A request naming an annotation re-renders only that annotation's two
                    // slots.
                    if (recipe.DetachPane == null) {

                        try {
                            // The page's render list is supplied through InternalContext.Data, so
                            // conversion writes into the list the caller already holds.
                            renderingSettings.InternalContext.Data = recipe.ReplaceEmulator.SearchQueue;
                            this.pageRenderer.ConvertPageToRenderList(renderingSettings);

                            // On reported rendering errors the list is closed with End and an
                            // error is recorded, but the worker still goes on to annotations and
                            // text extraction.
                            if ((this.pageRenderer.RenderingErrors != null) && (this.pageRenderer.RenderingErrors.Length > 0)) {
                                // Append End command after the last node
                                PdfRenderNode renderNode = recipe.ReplaceEmulator.SearchQueue.Root;
                                while (renderNode.Next != null) {
                                    renderNode = renderNode.Next;
                                }
                                renderNode.Next = new PdfRenderNode(PdfRenderCommand.End);

                                recipe.ReplaceMenuItem = new Exception(EditorProvider.JoinLine(95));
                            }
                        }
                        catch (Exception ex) {
                            recipe.ReplaceMenuItem = ex;
                        }

                        for (int i = 0; i < recipe.ProcessResource.Annotations.Count; i++) {
                            // Slot 2*i receives appearance mode 0; for example annotation 3 uses
                            // slots 6 and 7, and slot 7 is rendered only when the caller allocated
                            // a list for it.
                            renderingSettings.InternalContext.Data = recipe.ReplaceEmulator.InsertOutline[2*i];
                            PdfRenderList annotationRenderList = this.pageRenderer.ConvertAnnotationToRenderList(recipe.ProcessResource.Annotations[i], renderingSettings, 0);

                            if (recipe.ReplaceEmulator.InsertOutline[2*i + 1] != null) {
                                renderingSettings.InternalContext.Data = recipe.ReplaceEmulator.InsertOutline[2*i+1];
                                PdfRenderList annotationDownRenderList = this.pageRenderer.ConvertAnnotationToRenderList(recipe.ProcessResource.Annotations[i], renderingSettings, 1);
                            }
                        }

                        // extract text fragments
                        var textextractor = new PdfContentExtractor(recipe.ProcessResource);
                        recipe.ReplaceEmulator.IncreaseStream = textextractor.ExtractTextFragments(extractionContext);
                        // Cleared after each page so fragments from this page do not carry over to
                        // the next extraction.
                        extractionContext.Clear();
                    } else {
                        // IndexOf assumes the annotation still belongs to the page; the index then
                        // selects slots 2*index and 2*index+1 as above.
                        int index = recipe.ProcessResource.Annotations.IndexOf(recipe.DetachPane);
                        renderingSettings.InternalContext.Data = recipe.ReplaceEmulator.InsertOutline[2*index];
                        PdfRenderList annotationRenderList = this.pageRenderer.ConvertAnnotationToRenderList(recipe.ProcessResource.Annotations[index], renderingSettings, 0);

                        if (recipe.ReplaceEmulator.InsertOutline[2*index + 1] != null) {
                            renderingSettings.InternalContext.Data = recipe.ReplaceEmulator.InsertOutline[2*index + 1];
                            PdfRenderList annotationDownRenderList = this.pageRenderer.ConvertAnnotationToRenderList(recipe.ProcessResource.Annotations[index], renderingSettings, 1);
                        }

                    }

                    // The result is delivered on the requester's context, typically the UI thread,
                    // after all work for the request is done.
                    recipe.IncreaseStream.Post(this.colorToken, recipe);

                    // Dropped before the next request so a stop call only interrupts a renderer
                    // that is actually converting.
                    this.pageRenderer = null;
                    renderingSettings.InternalContext.Data = null;
                    recipe = null;
                }
            }

            this.stoppedEvent.Set();
        }

        /// <summary>
        /// Looks for the page's hash code in any of the hash lists, scanning all of them even after
        /// a match; when none match it posts nodeSet to the requester and returns false.
        /// </summary>
        private bool IsPageRequested(ProcessDesigner request, List<int[]> pageHashLists) {
            bool found = false;

            for (int i = 0; i < pageHashLists.Count; i++) {
                foreach (int pageHash in pageHashLists[i]) {
                    if (pageHash == request.ProcessResource.GetHashCode()) {
                        found = true;
                    }
                }
            }

            if (!found) {
                request.IncreaseStream.Post(this.nodeSet, request);
            }

            return found;
        }

    }



   

    



    /// <summary>
    /// Same rule as StubInfo for MenuItemManager items: each added item is bound to the owning
    /// document and duplicates are ignored.
    /// </summary>
    internal class BitmapSerializer : Collection<MenuItemManager> 
{

        private PdfVisualDocument document;

        internal BitmapSerializer(PdfVisualDocument document) :base(){

            this.document = document;
           
        }

        protected override void InsertItem(int index, MenuItemManager item) {
            if (this.document != item.Document) {
                item.Document = document;
            }

            if (this.IndexOf(item) == -1) {
                base.InsertItem(index, item);
            }
        }


    }










        /// <summary>
        /// Supplies strings by offset from a byte table loaded once from an embedded resource in
        /// the static constructor.
        /// </summary>
        internal class EditorProvider {

        internal static readonly byte[] reasonSet;

        static EditorProvider() {

            if (reasonSet == null) {
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XaW4k";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                // The resource stream is passed to TeltanexSite.ReplaceEmulator with 97L, and the
                // resulting bytes become the table read by JoinLine.
                Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                reasonSet = TeltanexSite.ReplaceEmulator(97L, stream);
            }
        }   


        /// <summary>
        /// Reads a length prefix at offset, then that many bytes as UTF-16 little-endian text, and
        /// interns the result. Prefix forms: top bit clear means one byte (0 to 127); bits 10 mean
        /// two bytes with a 14-bit length; bits 11 mean four bytes with a 30-bit length.
        /// </summary>
        internal static string JoinLine(int offset) {
            int length = 0;

            if ((EditorProvider.reasonSet[offset] & 0x80) == 0) {
                length = EditorProvider.reasonSet[offset];
                offset++;
            }
            else if ((EditorProvider.reasonSet[offset] & 0x40) == 0) {
                // For example, prefix bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258 bytes, which
                // decode to 129 characters.
                length = (EditorProvider.reasonSet[offset] & ~0x80) << 8;
                length |= EditorProvider.reasonSet[offset + 1];
                offset += 2;
            }
            else {
                length = (EditorProvider.reasonSet[offset] & ~0xC0) << 24;
                length |= EditorProvider.reasonSet[offset + 1] << 16;
                length |= EditorProvider.reasonSet[offset + 2] << 8;
                length |= EditorProvider.reasonSet[offset + 3];
                offset += 4;
            }

            // A zero length yields the empty string without touching the table further.
            if (length < 1) {
                return String.Empty;
            }

            var text = Encoding.Unicode.GetString(EditorProvider.reasonSet, offset, length);
            return String.Intern(text);
        }
    }




    /// <summary>
    /// A square tile of a page or annotation, identified by a 64-bit key: bit 63 flag, bits 56 to
    /// 62 document id, bits 32 to 55 page or annotation id, bits 16 to 31 level, bits 8 to 15 row,
    /// bits 0 to 7 column.
    /// </summary>
    internal class ProjectContext : IDisposable {

        /// <summary>
        /// Tile edge in pixels (512); column and row indexes are multiplied by it to get pixel
        /// positions.
        /// </summary>
        internal const int reasonSet = 0x200;

        private const int columnMask = 0xFF;
        private const int rowShift = 8;
        private const int levelShift = 16;
        private const int levelMask = 0xFFFF;
        private const int pageShift = 32;
        private const int pageMask = 0xFFFFFF;
        private const int documentShift = 56;
        private const int documentMask = 0x7F;



        internal const int variableLength = 63;
        internal const int keywordsSet = 1;
        private bool isPage;
        private int sequence;
        private long key;
        private int width;
        private int height;
        private bool needsRendering;


        private int[] pixels;
        private bool disposed;
        private bool inUse;
        private TreeNodeLoader bitmap;










        /// <summary>
        /// Page tile. The flag lands in bit 63 via variableLength, and each field is placed at the
        /// shift matching its getter. Values wider than their field would spill into neighbouring
        /// bits, since the constructor does not mask them.
        /// </summary>
        internal ProjectContext(ActivatorStream source, int flag, int level, int row, int column, int width, int height) {
            this.isPage = true;
            this.width = width;
            this.height = height;
            this.needsRendering = true;
            this.key = ((long)flag << variableLength) |
                                ((long)source.ConnectClient.DocumentID << documentShift);
            this.key |= ((long)source.CloseDatabase.InsertOutline << ProjectContext.pageShift) |
                               ((long)level << ProjectContext.levelShift) |
                               ((long)row << 8) |
                                column;
            this.sequence = source.ConnectFile;
        }

        /// <summary>
        /// Annotation tile; builds the key in the same layout as the page constructor, taking its
        /// id from the annotation source.
        /// </summary>
        internal ProjectContext(ToolboxTree source, int flag, int level, int row, int column, int width, int height) {
            this.isPage = false;
            this.width = width;
            this.height = height;
            this.needsRendering = true;
            this.key = ((long)flag << variableLength) |
                               ((long)source.AllocateFile.ConnectClient.DocumentID << documentShift);
            this.key |= ((long)source.JoinImage.ListClient << ProjectContext.pageShift) |
                                ((long)level << ProjectContext.levelShift) |
                                ((long)row << 8) |
                               column;
            this.sequence = source.ConnectFile;
            this.needsRendering = true;
        }


        internal bool ListClient {
            get { return this.isPage; }
        }

        internal int ResolveTeltanex {
            get { return sequence; }
            set { sequence = value; }
        }

        internal long CleanDialog {
            get { return key; }
        }


        internal int ProcessDockingPane {
            get { return (int)((key >> variableLength) & 0x1); }
        }

        internal int DeleteMenu {
            get { return (int)((key >> documentShift) & 0x7F); }
        }

        internal int GeneratePackage {
            get { return (int)((key >> pageShift) & 0xFFFFFF); }
        }

        internal int AddVector {
            get { return (int)((key >> levelShift) & 0xFFFF); }
        }

        internal int FormatOutline {
            get { return (int)((key >> 8) & 0xFF); }
        }

        internal int RegisterMethod {
            get { return (int)(key & 0xFF); }
        }


        /// <summary>
        /// Pixel X of the tile's left edge; column 3 gives 3 * 512 = 1536.
        /// </summary>
        internal int NavigateView {
            get {
                return (RegisterMethod * reasonSet); }
        }

        /// <summary>
        /// Pixel Y of the tile's top edge; row 2 gives 2 * 512 = 1024.
        /// </summary>
        internal int PrintMenu {
            get {
                return (FormatOutline * reasonSet); 
                }
        }

        internal int InsertBookmark {
            get {
                return width; }
        }

        internal int ClearTemplate {
            get {
                return height; }
        }

        internal bool AttachPage {

            get { return needsRendering; }
            set { needsRendering = value; }
        }

        internal int[] CloneClient {
            get { return pixels; }
            set { pixels = value; }
        }

        internal bool LoadPartition {
            get { return disposed; }
        }

        internal bool ShowDockingPane {
            get { return inUse; }
            set { inUse = value; }
        }

        /// <summary>
        /// Copies identity, size and sequence from another tile but leaves pixels, bitmap and state
        /// flags unchanged.
        /// </summary>
        internal void DisposeFile(ProjectContext other) {

            key = other.CleanDialog;
            width = other.InsertBookmark;
            height = other.ClearTemplate;
            sequence = other.ResolveTeltanex;
           
        }

        public void Dispose()  
        {
            this.FormatDisk(true);
        }


        internal TreeNodeLoader ExtractOptions {
            get  { return this.bitmap; }
        }

        
        /// <summary>
        /// Creates a bitmap of the tile's size at the given scale, clears it, and only then
        /// publishes it through ExtractOptions.
        /// </summary>
        internal void QuoteWindow(bool transparent, double scale, FileType type) {
            TreeNodeLoader bd = new TreeNodeLoader(this.width, this.height, (float) scale, type);
            this.GenerateResource(bd, transparent);
            this.bitmap = bd;
        }

        internal bool FreeDatabase {
         get { return this.bitmap != null; }
        }

        internal void DetachCondition() {
        }

        internal void DeployBuilder() {
        }

        /// <summary>
        /// Copies the tile's rows out of a larger pixel array: row i starts at (i + y) * stride + x
        /// in the source and at i * width * 4 bytes into the bitmap. The bitmap must exist and
        /// source must hold height rows of width pixels from (x, y).
        /// </summary>
        internal void FindFunction(int[] source, int x, int y, int stride) {
            for (int i = 0; i < height; i++) {
                Marshal.Copy(source, (i + y) * stride + x, IntPtr.Add(bitmap.InsertOutline,i*width*4), width);
            }
        }

        /// <summary>
        /// Marks the tile disposed, but keeps the bitmap while the tile is in use; the rendering
        /// callbacks dispose such tiles once they see LoadPartition is true.
        /// </summary>
        protected virtual void FormatDisk(bool disposing) {
            disposed = true;
            if (this.bitmap != null && !inUse ) {
                this.bitmap.Dispose();
                this.bitmap = null;
            }
        }

        internal void GenerateResource(TreeNodeLoader target, bool transparent) {
            if (target != null) {
                using (Graphics g = Graphics.FromImage(target.IncreaseStream))
                {
                    g.Clear(transparent ? Color.Transparent : Color.White);
                }
            }
        }

    }


  
    /// <summary>
    /// Per-view coordinator that picks tiles needing drawing, requests their rendering as one
    /// batch, and returns finished tiles to the tile cache through the renderer's callbacks.
    /// </summary>
    internal class PaneScope : IDisposable {

        private uint requestCounter;

        private MenuItemManager view;

        private ActionType renderer;

        private int[] versionBuffer;

        private SymbolSite cache;

        internal PaneScope(MenuItemManager view) {

            this.view = view;
            this.cache = new SymbolSite();
            this.renderer = new ActionType(this);
            // Cancel, complete and all-requests-done callbacks arrive through SendOrPostCallback,
            // so they run on whatever context the renderer posts to.
            this.renderer.session += new SendOrPostCallback(this.OnRenderingCancelled);
            this.renderer.parentCaption += new SendOrPostCallback(this.OnRenderingCompleted);
            this.renderer.versionList += new SendOrPostCallback(this.OnRequestsCompleted);
            this.requestCounter = 0;

        }

        internal MenuItemManager InsertOutline {
            get { return view; }

        }


      
        internal SymbolSite IncreaseStream {
            get { return cache; }

        }

        internal IGraphicRendererFactory ProcessResource {
            get {
                return this.renderer.NavigateMemory; }
            set { this.renderer.NavigateMemory = value; }
        }


        internal bool DetachPane {
            get {
                return this.renderer.IncreaseControl; }
        }


        /// <summary>
        /// Builds the tile map to show. Tiles that need no rendering are returned as they are;
        /// tiles the provider cannot supply are collected into one batch and sent to the renderer.
        /// Layer selects which of an annotation's two render-list slots is drawn.
        /// </summary>
        internal Dictionary<long, ProjectContext> ReplaceEmulator(LineTable source, Dictionary<long, ProjectContext> contexts, ProcessProvider provider, int layer, double scale, double dpi) {

            Dictionary<long, ProjectContext> bri = new Dictionary<long, ProjectContext>();
            List<ProjectContext> cloneBri = new List<ProjectContext>();

            foreach(KeyValuePair<long, ProjectContext> cachePair in contexts) {

                var briUsedToRender = this.cache.DetachPane(cachePair.Value);

                if (briUsedToRender.AttachPage != true) {

                    // Tiles with no pending rendering are keyed by the incoming key, others by the
                    // key of the context returned from the cache.
                    bri.Add(cachePair.Key, briUsedToRender);
                    continue;
                }
                if (!provider.CloneStore(cachePair.Value)) {

                    cloneBri.Add(briUsedToRender);
                    briUsedToRender.DetachCondition();

                    provider.SortTeltanex(briUsedToRender);

                }


                bri.Add(briUsedToRender.CleanDialog, briUsedToRender);
            }

            // Only when at least one tile needs drawing is content requested from the document and
            // a rendering job created.
            if (cloneBri.Count > 0) {
                ActivatorStream vid = source as ActivatorStream;

                if (vid != null) {
                    vid.SaveXmlFile();
                }

                int[] nonStaticDifDataLayoutTable =
                    this.ComputeBounds(cloneBri);

                ProjectSerializer content = null;
                PdfRenderList renderingRes = null;
                if (vid != null) {
                    content =
                        this.view.Document.OrderOptions(this.view.UISyncContext, vid.CloseDatabase.Page);
                    renderingRes = content.SearchQueue;

                }
                else {
                    ToolboxTree bornAnn = source as ToolboxTree;

                    PdfPage page = bornAnn.JoinImage.VisualPage.Page;
                    PdfAnnotation ann = bornAnn.JoinImage.Annotation;
                    int id = page.Annotations.IndexOf(ann);
                    // A flagged annotation is re-rendered alone and the flag reset, so the next
                    // request for it goes back to rendering the whole page.
                    if (bornAnn.JoinImage.ResolveTeltanex) {

                        content =
                            this.view.Document.ListFile(this.view.UISyncContext, ann);

                        bornAnn.JoinImage.ResolveTeltanex = false;
                    }
                    else {
                        content =
                            this.view.Document.OrderOptions(this.view.UISyncContext, page);

                    }

                    // Picks the annotation's list for the requested layer; with id 2 and layer 1
                    // that is slot 5.
                    renderingRes = content.InsertOutline[2 * id + layer];


                }

                this.versionBuffer =
                    this.ExtractConfig(nonStaticDifDataLayoutTable);
                TreeNodeStack t = new TreeNodeStack(this.view.UISyncContext, source,
                    cloneBri, nonStaticDifDataLayoutTable, scale, dpi, content, renderingRes,
                    this.versionBuffer);
                t.ListClient = layer;
                // Tags each job with an increasing sequence number; the uint counter wraps past
                // its maximum without an exception in the default unchecked context.
                t.IncreaseControl = this.requestCounter++;
                this.renderer.OrderOptions(t,
                    new PdfDocumentView.MenuTable(this.view.DocumentID, this.view.ScaledZoom, this.view.ScreenDpi,
                        this.view.AvailableClientSize));
            }


            return bri;
        }



        /// <summary>
        /// Hands the batch to its target, then releases each tile: tiles disposed while rendering
        /// are disposed now, the rest go back to the cache.
        /// </summary>
        private void OnRenderingCompleted(object state) {
            TreeNodeStack t = (TreeNodeStack)state;
            t.DisconnectClient.ExtractProcess(t.NavigateMemory, t.ListClient);
            foreach (ProjectContext cachePair in t.NavigateMemory)
            {
                cachePair.ShowDockingPane = false;
                if (cachePair.LoadPartition) {
                    cachePair.Dispose();
                    continue;
                }

                this.cache.ProcessResource(cachePair);

            }

            t.DeleteMenu();
        }



        /// <summary>
        /// Clears the rendering and in-use flags, disposes tiles marked disposed meanwhile, and
        /// reports the cancelled batch to its target.
        /// </summary>
        private void OnRenderingCancelled(object state) {
            TreeNodeStack t = (TreeNodeStack)state;

            foreach (ProjectContext cClone in t.NavigateMemory)
            {
                cClone.AttachPage = false;
                cClone.ShowDockingPane = false;
                if (cClone.LoadPartition) {
                    cClone.Dispose();
                }
            }

            t.DisconnectClient.FreeDatabase(t.NavigateMemory, true, t.ListClient, this.view.ExtraData);

            t.DeleteMenu();
        }



        private void OnRequestsCompleted(object state) {
            this.view.RenderingRequestsCompleted();
        }

        internal void ShowStore(int value) {

            this.cache.ReplaceEmulator(value);
        }
        internal void DisconnectView() {

            this.renderer.ListFile();
            this.cache.ReplaceMenuItem();
        }

        /// <summary>
        /// Returns { minX, minY, maxX, maxY } in pixels over all tiles. Two 512-pixel tiles at
        /// columns 1 and 2 of row 0 give { 512, 0, 1536, 512 }. An empty list would leave the int
        /// extremes, so callers pass at least one tile.
        /// </summary>
        private int[] ComputeBounds(List<ProjectContext> contexts) {
            int minX = int.MaxValue;
            int minY = int.MaxValue;
            int maxX = int.MinValue;
            int maxY = int.MinValue;
            foreach (ProjectContext cl in contexts){
                if (cl.NavigateView < minX){
                    minX = cl.NavigateView;
                }

                if (cl.PrintMenu < minY){
                    minY = cl.PrintMenu;
                }

                if ((cl.NavigateView + cl.InsertBookmark) > maxX){
                    maxX = (cl.NavigateView + cl.InsertBookmark);
                }

                if ((cl.PrintMenu + cl.ClearTemplate) > maxY){
                    maxY = (cl.PrintMenu + cl.ClearTemplate);
                }
            }

            return (new int[4] { minX, minY, maxX, maxY });
        }

        /// <summary>
        /// Reuses the pixel buffer when it holds at least width times height ints; otherwise
        /// allocates with 256 extra per side, so bounds { 0, 0, 1024, 512 } need 524,288 ints and
        /// allocate 1280 * 768 = 983,040.
        /// </summary>
        internal int[] ExtractConfig(int[] bounds) {
            int wholeWidth = (bounds[2] - bounds[0]);
            int wholeHeight = (bounds[3] - bounds[1]);
            if ((versionBuffer == null) || versionBuffer.Length < (wholeWidth * wholeHeight)) {
                this.versionBuffer = new int[(wholeWidth + 256) * (wholeHeight + 256)];
            }
            return versionBuffer;
        }

        /// <summary>
        /// Blocks until the renderer confirms all requests are finished before unsubscribing and
        /// disposing the cache, so no callback touches the cache after it is disposed.
        /// </summary>
        public void Dispose() {

            System.Threading.ManualResetEventSlim waitRenderingRequestsCompletedEvent =
                new System.Threading.ManualResetEventSlim(false);
            this.renderer.ResolveConfig(waitRenderingRequestsCompletedEvent);

            waitRenderingRequestsCompletedEvent.Wait();
            waitRenderingRequestsCompletedEvent.Dispose();

            this.renderer.session -= new SendOrPostCallback(this.OnRenderingCancelled);
            this.renderer.parentCaption -= new SendOrPostCallback(this.OnRenderingCompleted);

            this.renderer = null;
            this.cache.Dispose();
        }
    }



}
