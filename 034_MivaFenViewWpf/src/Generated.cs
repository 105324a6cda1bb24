/*
 * Renders PDF pages and their annotations on a background thread and keeps the results for reuse.
 * DirectoryStream's worker takes ComponentResolver requests from a concurrent queue. It skips
 * requests whose page is not listed as visible, fills each request's PluginFactory with page and
 * annotation render lists and text fragments, and posts the request back through its
 * SynchronizationContext. ContextSet keeps one PluginFactory per page in a least-recently-used
 * cache. ConditionScope is a tile with a bitmap and a packed 64-bit key. WindowContext decodes
 * length-prefixed UTF-16 strings from a byte table loaded once from an embedded resource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Version strings kept as compile-time constants.
    /// </summary>
    internal class EmulatorSerializer
    {
        private const string productVersion = "15.2.1";
        internal const string generatorDisposed = "15.2.1.0";
        internal const string childVersion = "15.2.1";
    }

    /// <summary>
    /// Pack URIs into this assembly's resources folder; childVersion and previousCaption are
    /// composite format strings that need two arguments for their {0}.{1} placeholders.
    /// </summary>
    internal class DiskType
    {
        internal const string uriInitialized = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/";
        internal const string generatorDisposed = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/loading.gif";
        internal const string childVersion = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.raw";
        internal const string previousCaption = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/{0}.{1}.info";
        internal const string activeSession = "pack://application:,,,/MivaFen.View.Wpf;component/mivoza.pdf/viewers2/wpf/resources/AllContextMenus.xaml";
    }

    internal class WindowContext
    {
        /// <summary>
        /// String table read by RegisterTemplate; the static constructor assigns it.
        /// </summary>
        internal static readonly byte[] uriInitialized = null;

        #region Initialize Resources
        static WindowContext()
        {
            // Static field initializers run before this body, so the field is still null here and
            // the table is loaded once per AppDomain.
            if (null == (byte[]) uriInitialized)
            {
                // The manifest resource name is stored Base64-encoded and is turned back into
                // UTF-8 text before the lookup.
                string resourceName = "WGZpbml1bS5QZGYuVmlldy5XcGYk";
                byte[] nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                // The resource stream and the constant go to ConnectionInvoker.AddPackage, and the
                // bytes it returns become the string table.
                uriInitialized = ConnectionInvoker.AddPackage(97L, resourceStream);
            }
        }
        #endregion Initialize Resources

        #region Wrapper Code
        
        /// <summary>
        /// Reads a length prefix at offset and then that many bytes of UTF-16LE text. If the top
        /// bit of the first byte is clear, that byte alone is the length (0x05 gives 5). If the top
        /// bits are 10, two bytes form a 14-bit length (0x81 0x20 gives 0x0120 = 288). If the top
        /// bits are 11, four bytes form a 30-bit length. The length counts bytes, so n characters
        /// take 2n. Zero gives String.Empty, and results are interned so repeated reads share one
        /// instance.
        /// </summary>
        internal static string RegisterTemplate(int offset)
        {
            int strLen = 0;

            if ((WindowContext.uriInitialized[offset] & 0x80) == 0)
            {
                strLen = WindowContext.uriInitialized[offset];
                offset += 1;
            }
            else if ((WindowContext.uriInitialized[offset] & 0x40) == 0)
            {
                strLen = (WindowContext.uriInitialized[offset] & (~0x80)) << 8;
                strLen |= WindowContext.uriInitialized[offset + 1];
                offset += 2;
            }
            else
            {
                strLen = (WindowContext.uriInitialized[offset] & (~0xC0)) << 24;
                strLen |= WindowContext.uriInitialized[offset + 1] << 16;
                strLen |= WindowContext.uriInitialized[offset + 2] << 8;
                strLen |= WindowContext.uriInitialized[offset + 3];
                offset += 4;
            }

            if (strLen < 1)
            {
                return String.Empty;
            }
            else
            {
                // An offset or length past the end of the table makes this call throw.
                string myString = Encoding.Unicode.GetString(WindowContext.uriInitialized, offset, strLen);
                return String.Intern(myString);
            }
        }
        #endregion Wrapper Code
    }
    /// <summary>
    /// A tile of a rendered page. It holds a frozen bitmap, a pixel buffer, flags and a 64-bit key.
    /// The key packs tileX in bits 0–7, tileY in bits 8–15, level in bits 16–31, an index in bits
    /// 32–55, a document ID in bits 56–62 and flagBit in bit 63.
    /// </summary>
    internal class ConditionScope : IDisposable
    {
        private ProcessLoader bitmap;
        #region Fields

        private IntPtr handle = IntPtr.Zero;
        private double scale;
        private bool initFlag;

        #region Render Data Holder

        /// <summary>
        /// Multiplier that turns a tile coordinate into an offset; PrintMenuItem and RegisterAction
        /// use it.
        /// </summary>
        internal const int activeSession = 0x200;

        #region Non shared

        private const int byteMask = 0xFF;
        private const int byteShift = 0x08;

        #endregion Non shared

        #region Shared

        private const int levelShift = 0x10;
        private const int levelMask = 0xFFFF;
        private const int indexShift = 0x20;
        private const int indexMask = 0xFFFFFF;
        private const int documentShift = 0x38;
        private const int documentMask = 0x7F;

        internal const int userDataID = 0x3F;
        internal const int wrapperCollection = 0x01;

        #endregion Shared

        #region Shared Fields

        private DomainInfo owner;
        private int ownerTag;
        private Int64 key;

        #endregion Shared Fields

        #region Non shared Fields

        private int width;
        private int height;

        #endregion Non shared Fields

        #endregion Render Data Holder

        #region List Properties

        private bool needsUpdate;
        private int[] data;
        private bool disposed;
        private bool marked;

        #endregion List Properties

        #endregion Fields
        #region Constructors

        /// <summary>
        /// The parts are OR-ed together without masking, so each must fit its field: tiles under
        /// 256, level under 65536, index under 2^24, document ID under 128. A larger value overlaps
        /// the next field. Example: document 3, index 10, level 2, tileY 1, tileX 4 gives
        /// 3&lt;&lt;56 | 10&lt;&lt;32 | 2&lt;&lt;16 | 1&lt;&lt;8 | 4.
        /// </summary>
        internal ConditionScope(GroupDictionary source, int flagBit, int level, int tileY, int tileX, int width, int height)
        {
            owner = source;

            this.width = width;
            this.height = height;
            needsUpdate = true;

            key = flagBit;
            // Shifting by 63 puts flagBit in the sign bit, so a key with flagBit 1 is negative.
            key = (Int64) (key << userDataID | (long)source.DisconnectStream.DocumentID << documentShift);
            key = (Int64)(key | (long)source.DisposeOptions.SelectDatabase << indexShift | (long)level << levelShift | (long)tileY << 0x08 | (long)tileX);

            ownerTag = source.BuildStub;
        }

        /// <summary>
        /// Same packing as the other constructor, except that the document ID and index come
        /// through the AspectLoader's own members.
        /// </summary>
        internal ConditionScope(AspectLoader source, int flagBit, int level, int tileY, int tileX, int width, int height)
        {
            owner = source;

            this.width = width;
            this.height = height;
            needsUpdate = true;

            key = flagBit;
            key = (Int64) (key << userDataID | (long)source.DisableGroup.DisconnectStream.DocumentID << documentShift);
            key = (Int64)(key | (long)source.PrintBitmap.UncheckAssembly << indexShift | (long)level << levelShift | (long)tileY << 0x08 | (long)tileX);

            ownerTag = source.BuildStub;
            needsUpdate = true;
        }

        #endregion Constructors
        #region Properties
        #region Public Properties

        #region Render Properties

        internal ProcessLoader TestReference
        {
            get{ return this.bitmap;}
        }

        #endregion Render Properties
        #endregion Public Properties

        #region Internal Properties

        #region Render Properties

        #region Event Arg Properties

        /// <summary>
        /// Creates a new bitmap of the tile's size at the given scale and freezes it. DetachPlugin
        /// then zero-fills its backing array. OpenEditor becomes true once this has run.
        /// </summary>
        internal void IncreaseCommand(bool initFlag, double scale, ConditionQueue queue)
        {
            this.initFlag = initFlag;
            this.scale = scale;

            this.bitmap = new ProcessLoader(this.width, this.height, scale);
            this.bitmap.Freeze();

            DetachPlugin( this.bitmap, initFlag );
        }

        internal bool OpenEditor
        {
            get
            {
                return null != (object) bitmap;
            }
        }

        #endregion Event Arg Properties

        #endregion Render Properties

        #endregion Internal Properties

        #endregion Properties

        #region Load/update data
        /// <summary>
        /// Fills the pixel buffer with one fixed value; does nothing while SaveTemplate is null.
        /// </summary>
        internal void AllocateStream()
        {
            if (null != data)
            {
                for (int i = 0; i < data.Length; ++i)
                {
                    data[i] = unchecked((int) 0xFFFF00FF); 
                }
            }
        }

        internal void UncheckClient() 
        {
        }

        /// <summary>
        /// Copies a width×height block into the bitmap's array. The block starts at (x, y) of a
        /// source image whose rows are stride ints long. Offsets are in bytes, hence the ×4.
        /// Example: stride 1024, x 512, width 256: row 1 reads from byte (1·1024+512)·4 = 6144 and
        /// writes at 1024. IncreaseCommand must have created the bitmap first. Buffer.BlockCopy
        /// throws if the block runs past either array.
        /// </summary>
        internal void NavigateReference(int[] source, int x, int y, int stride)
        {
            int byteChunk = width * 4;
            int i;

            for (i = 0; i < height; i++)
            {
                Buffer.BlockCopy(source, ((i + y) * stride + x) * 4, this.bitmap.SelectDatabase, i * byteChunk, byteChunk);
            }
        }

        /// <summary>
        /// Dispose pattern body. It drops the bitmap reference and resets the handle once; later
        /// calls are no-ops because of the disposed flag, which BuildMemory reports.
        /// </summary>
        protected virtual void EditRegistry(bool disposing)
        {
            if (!disposed)
            {
                if (null != (object) this.bitmap)
                {
                    this.bitmap = null;
                    handle = IntPtr.Zero;
                }

                disposed = true;
            }
        }
        #endregion

        #region Non shared
        /// <summary>
        /// Zero-fills the target bitmap's array; a null target is ignored.
        /// </summary>
        internal void DetachPlugin(ProcessLoader target, bool flag)
        {
            if (null != target)
            {
                Array.Clear(target.SelectDatabase, 0, target.SelectDatabase.Length);
            }
        }
        #endregion


        #region Render Properties

        #region Restore Conditions

        internal DomainInfo SearchCondition
        {
            get{ return this.owner;}
            set{ this.owner = value;}
        }

        internal int UncheckGroup
        {
            get{ return this.ownerTag;}
            set{ this.ownerTag = value;}
        }

        internal Int64 ClearProject
        {
            get{ return this.key; }
        }

        /// <summary>
        /// Arithmetic shift copies the sign bit down; masking with 1 leaves the flagBit value 0 or
        /// 1.
        /// </summary>
        internal int DisconnectStub
        {
            get {return (int)((key >> userDataID) & wrapperCollection);}
        }

        /// <summary>
        /// Recovers the 7-bit document ID; a 24-bit mask and a 16-bit mask recover the index and
        /// level in the next two properties.
        /// </summary>
        internal int IncreaseProcess
        {
            get {return (int)((key >> documentShift) & documentMask);}
        }

        internal int EnableBuilder
        {
            get {return (int)((key >> indexShift) & indexMask);}
        }

        internal int ToggleBuilder
        {
            get
            {
                return (int)((key >> levelShift) & levelMask);
            }
        }

        internal int SortMethod
        {
            get
            {
                return (int)((key >> 8) & 0xFF);
            }
        }

        internal int LoadXmlFile
        {
            get
            {
                return (int)((key & 0xFF));
            }
        }

        /// <summary>
        /// tileX times 512; for tileX 4 this gives 2048. RegisterAction does the same for tileY.
        /// </summary>
        internal int PrintMenuItem
        {
            get
            {
                return (int)(this.LoadXmlFile * activeSession);
            }
        }

        internal int RegisterAction
        {
            get
            {
                return (int)(this.SortMethod * activeSession);
            }
        }

        internal int HideMemory
        {
            get { return this.width; }
        }

        internal int CleanDeployment
        {
            get { return this.height; }
        }

        internal bool OrderAspect
        {
            get { return this.needsUpdate; }
            set { this.needsUpdate = value; }
        }

        internal int[] SaveTemplate
        {
            get{ return this.data; }
            set{ this.data = value; }
        }

        internal bool BuildMemory
        {
            get { return this.disposed; }
        }

        internal bool IncreaseView
        {
            get { return (this.marked); }
            set { this.marked = value; }
        }

        #endregion Restore Conditions

        #endregion Render Properties
        #region Internal Methods

        /// <summary>
        /// Takes over another tile's key, size, owner and tag. This tile's bitmap, pixel buffer,
        /// needsUpdate and marked flags are left as they are.
        /// </summary>
        internal void DisposeProject(ConditionScope other)
        {
            this.key = other.ClearProject;

            this.width = other.HideMemory;
            this.height = other.CleanDeployment;

            this.owner = other.SearchCondition;
            this.ownerTag = other.UncheckGroup;
        }

        #endregion Internal Methods

        #region Destructor
        /// <summary>
        /// Finalizer path; with no managed work to skip, it does the same as Dispose.
        /// </summary>
        ~ConditionScope()
        {
            this.EditRegistry( false );
        }

        #endregion Destructor

        #region IDisposable Members
        public void Dispose()
        {
            this.EditRegistry( true );
            // Dispose already released the bitmap, so finalization is suppressed.
            GC.SuppressFinalize( this );
        }

        #endregion IDisposable Members
    }
    /// <summary>
    /// Least-recently-used cache of PluginFactory render data per page, capped at 32 entries unless
    /// UnregisterPane changes it. Reads and writes both refresh an entry's timestamp.
    /// </summary>
    internal class ContextSet
    {
        #region Fields

        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        #endregion Fields

        #region Construction

        internal ContextSet()
        {
            this.capacity = 32;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        #endregion Construction

        #region Properties

        internal int UnregisterPane
        {
            get
            {
                return this.capacity;
            }
            set
            {
                this.capacity = value;
            }
        }

        #endregion Properties
        #region Methods
        /// <summary>
        /// Stores render data for a page. For an existing page it replaces the content and
        /// refreshes the timestamp without evicting. For a new page it inserts an entry, and if the
        /// count then exceeds capacity it evicts the entry with the oldest timestamp. Only one
        /// entry goes per insert, so after the capacity is lowered the cache keeps its size until
        /// SelectDatabase or PublishPartition removes entries.
        /// </summary>
        internal void DisposeMemory(PdfPage page, PluginFactory content)
        {
            if (this.entries.ContainsKey(page))
            {
                CacheEntry indexData = this.entries[page];
                // CacheEntry is a class, so changing this reference updates the entry held in the
                // dictionary.
                indexData.content = content;
                indexData.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry indexData = new CacheEntry(content);
                indexData.lastAccess = DateTime.Now.Ticks;
                this.entries[page] = indexData;

                if (this.entries.Count > this.capacity) // remove least recently used item from cache
                {
                    Int64 leastTime = Int64.MaxValue;
                    PdfPage leastIndex = null;

                    foreach (var item in this.entries)
                    {
                        // Strict less-than: among equal timestamps the first one met in
                        // enumeration order is evicted.
                        if (item.Value.lastAccess < leastTime)
                        {
                            leastTime = item.Value.lastAccess;
                            leastIndex = item.Key;
                        }
                    }

                    if (null != (object)leastIndex)
                    {
                        this.entries.Remove(leastIndex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached render data or null, and counts the lookup as a use so the entry
        /// moves away from eviction.
        /// </summary>
        internal PluginFactory CloseDomain(PdfPage page)
        {
            PluginFactory result = null;

            if (this.entries.ContainsKey(page))
            {
                CacheEntry indexData = this.entries[page];
                indexData.lastAccess = DateTime.Now.Ticks;
                result = indexData.content;                
            }

            return result;
        }

        internal void SelectDatabase(PdfPage page)
        {
            if (this.entries.ContainsKey(page)) 
            {
                this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Empties each cached entry's annotation list and text fragments before dropping all
        /// entries. Entries already evicted by DisposeMemory are not cleared this way, and page
        /// render lists are left untouched.
        /// </summary>
        internal void PublishPartition()
        {
            foreach (var item in this.entries)
            {
                item.Value.content.SelectDatabase.Clear();
                item.Value.content.PublishPartition = null;
            }

            this.entries.Clear(); // all data is actually removed here

        }

        #endregion Methods
        #region Nested Types

        /// <summary>
        /// Mutable holder so content and lastAccess can be changed in place through the dictionary.
        /// </summary>
        private class CacheEntry
        {
            #region Fields
            internal PluginFactory content;
            internal Int64 lastAccess;

            #endregion Fields
            #region Construction
            internal CacheEntry(PluginFactory content)
            {
                this.content = content;
            }

            #endregion Construction
        }

        #endregion Nested Types
    }
    /// <summary>
    /// Render output for one page: the page render list, two annotation slots per annotation and
    /// the extracted text fragments. It also has a cancel flag that the worker sets when the page
    /// is skipped.
    /// </summary>
    internal class PluginFactory
    {
        #region Fields
        private MivaFen.Rendering.PdfRenderList pageRenderList;
        private List<MivaFen.Rendering.PdfRenderList> annotationRenderLists;
        private MivaFen.Content.PdfTextFragmentCollection textFragments;
        /// <summary>
        /// Volatile because the render thread sets it and other threads read it through
        /// QuoteEmulator.
        /// </summary>
        private volatile bool cancelled;
        #endregion Fields

        #region Construction
        internal PluginFactory(MivaFen.Rendering.PdfRenderList pageRenderList, int annotationCount)
        {
            this.pageRenderList = pageRenderList;
            // Only the capacity is set; the list stays empty until callers add annotationCount·2
            // entries. The worker reads slot 2i for appearance 0 and slot 2i+1 for appearance 1 of
            // annotation i.
            this.annotationRenderLists = new List<MivaFen.Rendering.PdfRenderList>(annotationCount * 2);
        }

        #endregion Construction

        #region Properties

        internal MivaFen.Rendering.PdfRenderList CloseDomain
        {
            get
            {
                return this.pageRenderList;
            }
        }

        internal List<MivaFen.Rendering.PdfRenderList> SelectDatabase
        {
            get
            {
                return this.annotationRenderLists;
            }
        }

        internal MivaFen.Content.PdfTextFragmentCollection PublishPartition
        {
            get
            {
                return this.textFragments;
            }
            set
            {
                this.textFragments = value;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool QuoteEmulator
        {
            get
            {
                return this.cancelled;
            }
        }

        #endregion Properties

        #region Methods
        /// <summary>
        /// Marks the data cancelled, then walks to the tail of the page list and of each non-null
        /// annotation list and appends a ResetGraphicState node to each. Each list's Root must be
        /// non-null.
        /// </summary>
        internal void ClearView()
        {
            this.cancelled = true;

            var lastNode = this.pageRenderList.Root;

            while (null != (object)lastNode.Next)
            {
                lastNode = lastNode.Next;
            }

            lastNode.Next = new Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ResetGraphicState);
            int i = 0;

            while (i < this.annotationRenderLists.Count)
            {
                if (null != (object)this.annotationRenderLists[i])
                {
                    lastNode = this.annotationRenderLists[i].Root;

                    while (null != (object)lastNode.Next)
                    {
                        lastNode = lastNode.Next;
                    }

                    lastNode.Next = new MivaFen.Rendering.Core.PdfRenderNode(MivaFen.Rendering.Core.PdfRenderCommand.ResetGraphicState);
                }
                ++i;
            }
        }
        #endregion Methods

    }
    /// <summary>
    /// One render request: the context to post completion to, the page, an optional annotation and
    /// the render data to fill. A null annotation means the whole page is rendered; the worker
    /// stores any caught exception in PublishTreeNode.
    /// </summary>
    internal class ComponentResolver
    {
        #region Fields

        private SynchronizationContext context;
        private PdfPage page;
        private MivaFen.Annotations.PdfAnnotation annotation;
        private PluginFactory renderData;
        private Exception error;
        private bool isValid;

        #endregion Fields

        #region Construction

        internal ComponentResolver(SynchronizationContext context, PdfPage page, MivaFen.Annotations.PdfAnnotation annotation, PluginFactory renderData)
        {
            this.context = context;
            this.page = page;
            this.annotation = annotation;
            this.renderData = renderData;
            this.isValid = true;
        }
        #endregion Construction

        #region Properties

        internal SynchronizationContext PublishPartition
        {
            get
            {
                return this.context;
            }
        }

        internal PdfPage QuoteEmulator
        {
            get
            {
                return this.page;
            }
        }

        internal MivaFen.Annotations.PdfAnnotation ClearView
        {
            get
            {
                return this.annotation;
            }
        }

        internal PluginFactory AddPackage
        {
            get
            {
                return this.renderData;
            }
        }

        internal Exception PublishTreeNode
        {
            get
            {
                return this.error;
            }
            set
            {
                this.error = value;
            }
        }

        internal bool IncreaseFile
        {
            get
            {
                return this.isValid;
            }
            set
            {
                this.isValid = value;
            }
        }

        #endregion Properties
    }
    /// <summary>
    /// Owns the render worker thread. Requests go in through PublishTreeNode and the worker is
    /// stopped through IncreaseFile. categoryHandle is the Post callback for finished requests and
    /// sessionInitialized the one for skipped requests, so both are expected to be assigned before
    /// requests arrive.
    /// </summary>
    internal class DirectoryStream
    {
        #region Fields

        /// <summary>
        /// Lock object for workPending; together they form the wake-up signal between producers and
        /// the worker.
        /// </summary>
        private Object syncRoot;
        private bool workPending;
        private Thread workerThread;
        private System.Collections.Concurrent.ConcurrentQueue<ComponentResolver> requests;
        /// <summary>
        /// Renderer currently in use, kept so IncreaseFile can interrupt a conversion; it is null
        /// between requests.
        /// </summary>
        private MivaFen.Rendering.PdfPageRenderer renderer;
        /// <summary>
        /// Lists of page hash codes; the worker tests each request's page against the latest list
        /// given.
        /// </summary>
        private List<int[]> visiblePages;
        private volatile bool stopRequested;
        private ManualResetEventSlim stoppedEvent;

        internal SendOrPostCallback categoryHandle;
        internal SendOrPostCallback sessionInitialized;

        #endregion Fields
        #region Construction
        internal DirectoryStream()
        {
            this.requests = new System.Collections.Concurrent.ConcurrentQueue<ComponentResolver>();

            // create the thread and have it start running the rendering method.
            this.workerThread = new Thread(this.CloneView);
            this.workerThread.IsBackground = true;

            // The thread name is read from the string table at a fixed offset.
            this.workerThread.Name = WindowContext.RegisterTemplate(5177);

            this.stopRequested = false;
            this.renderer = null;

            this.syncRoot = new object();

            // Started last, after syncRoot and the queue exist, because CloneView uses both as
            // soon as it runs.
            this.workerThread.Start();
        }

        #endregion Construction

        #region Methods

        /// <summary>
        /// Replaces the visible-page lists and queues the request. workPending is set under the
        /// lock, so a pulse sent before the worker starts waiting is not lost: the worker checks
        /// the flag before waiting.
        /// </summary>
        internal void PublishTreeNode(ComponentResolver request, List<int[]> visiblePages)
        {
            this.visiblePages = visiblePages;
            this.requests.Enqueue(request);

            lock (this.syncRoot)
            {
                this.workPending = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// Requests shutdown. The event is stored before the volatile write to stopRequested, so
        /// the worker sees the event once it sees the flag; the worker calls Set on it as it exits,
        /// so a null event makes that call throw. Any conversion in progress is asked to stop, and
        /// the worker is woken in case it is waiting.
        /// </summary>
        internal void IncreaseFile(ManualResetEventSlim stoppedEvent)
        {
            this.stoppedEvent = stoppedEvent;

            if (null != (object)this.renderer)
            {
                this.renderer.StopPageToRenderListConversion();
            }

            this.stopRequested = true;

            lock (this.syncRoot)
            {
                this.workPending = true;
                System.Threading.Monitor.Pulse(this.syncRoot);
            }
        }

        /// <summary>
        /// Worker loop. One settings object with a 1 MiB work buffer and two graphic paths, and one
        /// extraction context, are reused for every request. Each dequeued request is checked for
        /// visibility, rendered into its PluginFactory and posted back. When the queue is empty the
        /// loop waits for a pulse, and it ends only when stopRequested is seen.
        /// </summary>
        internal void CloneView()
        {
            bool moreData = true;

            MivaFen.Rendering.PdfRendererSettings settings = new MivaFen.Rendering.PdfRendererSettings();
            settings.InternalContext.RenderListWorkbuffer = new byte[1024 * 1024];
            settings.InternalContext.ParsingGraphicPath = new Rendering.Core.ExtensibleGraphicPath();
            settings.InternalContext.RenderingGraphicPath = new Rendering.Core.ExtensibleGraphicPath();

            // Rendering errors throw, apart from invalid annotations and invalid document content,
            // which are skipped.
            settings.ErrorHandling = MivaFen.Rendering.PdfRenderingErrorHandling.ThrowException | MivaFen.Rendering.PdfRenderingErrorHandling.BypassInvalidAnnotations | MivaFen.Rendering.PdfRenderingErrorHandling.BypassInvalidDocumentContent;

            MivaFen.Content.PdfContentExtractionContext extractionContext = new MivaFen.Content.PdfContentExtractionContext();
            PdfFixedDocument prevDocument = null;
            ComponentResolver renderingArguments;

            while (true)
            {
                // moreData is assigned here and decides below whether the loop waits once the
                // queue is drained.
                if (moreData = this.requests.TryDequeue(out renderingArguments))
                {
                    // The list reference is read once so a concurrent PublishTreeNode cannot swap
                    // it mid-check.
                    List<int[]> exclusionTest = this.visiblePages;

                    if (false == this.IsPageVisible(renderingArguments, exclusionTest))
                    {
                        renderingArguments.AddPackage.ClearView();
                        // Skipped requests go straight to the next dequeue without the stop check
                        // below.
                        continue;
                    }

                    this.renderer = new MivaFen.Rendering.PdfPageRenderer(renderingArguments.QuoteEmulator);

                    // The global cache is reused across pages of the same document and cleared
                    // when the document changes; the cast throws if it holds another dictionary
                    // type.
                    if (prevDocument != renderingArguments.QuoteEmulator.Document)
                    {
                        prevDocument = renderingArguments.QuoteEmulator.Document;

                        ((System.Collections.Generic.Dictionary<long, object>)settings.GlobalCache).Clear();
                    }

                    if (null == (object)renderingArguments.ClearView) // render fixed document
                    {
                        MivaFen.Content.PdfContentExtractor textFragmentExtractor;

                        // The page conversion has its own try, so a failure is recorded and
                        // annotations and text are still processed.
                        try
                        {
                            settings.InternalContext.Data = renderingArguments.AddPackage.CloseDomain;
                            var result = this.renderer.ConvertPageToRenderList(settings);
                        }
                        catch (Exception e)
                        {
                            renderingArguments.PublishTreeNode = e;
                        }           

                        try
                        {
                        int i = 0;
                        while (i < renderingArguments.QuoteEmulator.Annotations.Count)
                        {
                            // Needs at least 2·count slots in the annotation list; a shortfall
                            // throws inside this try and is recorded as the request's error,
                            // overwriting any earlier one.
                            settings.InternalContext.Data = renderingArguments.AddPackage.SelectDatabase[2 * i + 0];
                            var result = this.renderer.ConvertAnnotationToRenderList(renderingArguments.QuoteEmulator.Annotations[i], settings, 0);

                            if (null != (object)renderingArguments.AddPackage.SelectDatabase[2 * i + 1])
                            {
                                settings.InternalContext.Data = renderingArguments.AddPackage.SelectDatabase[2 * i + 1];
                                result = this.renderer.ConvertAnnotationToRenderList(renderingArguments.QuoteEmulator.Annotations[i], settings, 1);
                            }

                            ++i;
                        }

                        textFragmentExtractor = new MivaFen.Content.PdfContentExtractor(renderingArguments.QuoteEmulator);
                        renderingArguments.AddPackage.PublishPartition = textFragmentExtractor.ExtractTextFragments(extractionContext);
                        }
                        catch (Exception e)
                        {
                            renderingArguments.PublishTreeNode = e;
                        }

                        // Reset after every whole-page request so fragments from one page don't
                        // carry into the next.
                        extractionContext.Clear();
                    }
                    else // render annotation
                    {
                        // Renders only the given annotation, into slots 2i and 2i+1 found through
                        // its index on the page.
                        var indexOfAnnotation = renderingArguments.QuoteEmulator.Annotations.IndexOf(renderingArguments.ClearView);

                        settings.InternalContext.Data = renderingArguments.AddPackage.SelectDatabase[2 * indexOfAnnotation + 0];
                        var result = this.renderer.ConvertAnnotationToRenderList(renderingArguments.QuoteEmulator.Annotations[indexOfAnnotation], settings, 0);

                        if (null != (object)renderingArguments.AddPackage.SelectDatabase[2 * indexOfAnnotation + 1])
                        {
                            settings.InternalContext.Data = renderingArguments.AddPackage.SelectDatabase[2 * indexOfAnnotation + 1];
                            result = this.renderer.ConvertAnnotationToRenderList(renderingArguments.QuoteEmulator.Annotations[indexOfAnnotation], settings, 1);
                        }
                    }

                    // Completion goes back on the requester's context with the request itself as
                    // state.
                    renderingArguments.PublishPartition.Post(this.categoryHandle, renderingArguments);

                    // Cleared so IncreaseFile does not stop a finished renderer and the render
                    // list is not held between requests.
                    this.renderer = null;
                    settings.InternalContext.Data = null;
                }

                if (this.stopRequested)
                {
                    break;
                }

                if (!moreData)
                {
                    lock (this.syncRoot)
                    {
                        // The flag is rechecked after each wake so a wake without pending work
                        // goes back to waiting; it is reset under the lock before the loop
                        // resumes.
                        while (!this.workPending)
                        {
                            bool result = System.Threading.Monitor.Wait(this.syncRoot);
                        }

                        this.workPending = false;
                    }

                    if (this.stopRequested)
                    {
                        break;
                    }
                }
            }

            // Reached only through a break after stopRequested, so IncreaseFile has already stored
            // the event.
            this.stoppedEvent.Set();
        }

        /// <summary>
        /// Returns true if any entry in any list equals the page's hash code; the scan continues
        /// after a match. If there is no match, the request is posted to sessionInitialized on its
        /// context before false is returned.
        /// </summary>
        private bool IsPageVisible(ComponentResolver request, List<int[]> visiblePages)
        {
            bool result = false;

            for (int i = 0; i < visiblePages.Count; i++)
            {
                foreach (int item in visiblePages[i])
                {
                    if (item == request.QuoteEmulator.GetHashCode())
                    {
                        result = true;
                    }
                }
            }

            if (!result)
            {
                request.PublishPartition.Post(sessionInitialized, request);
            }

            return result;
        }
        #endregion Methods
    }
}
