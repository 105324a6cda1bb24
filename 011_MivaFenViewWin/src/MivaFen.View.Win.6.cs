/*
 * Holds supporting types for the PDF view. LogEntry and LogCollector gather timestamped,
 * thread-tagged log records in a concurrent queue and write them out as YAML-like text; every
 * collector call is compiled in only when the LOGGER symbol is defined. TaggedItemSet records
 * multi-selected items as integer sets grouped under long keys. IntRectangle does integer
 * rectangle intersection and union over a location and a size. The ViewChange classes and the
 * ViewChangeKind enum describe change notifications, some tied to a page and its index, and
 * IPdfViewHost states what a view host must expose to the rest of the viewer.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Threading;
    using MivaFen.View.Annotations;

    /// <summary>
    /// A single log record. The parameterless constructor stamps its identity, time and thread.
    /// WriteTo emits the record through three virtual steps that subclasses can override one at a
    /// time.
    /// </summary>
    internal class LogEntry
    {
        private Guid id;
        private TreeNodeLayout entryType;
        private DateTime timestamp;
        private int threadId;
        private string message;

        /// <summary>
        /// Captures a new GUID, the current UTC time and the managed thread ID of the creating
        /// thread, so ThreadID records where the entry was made, not where it is later written.
        /// </summary>
        public LogEntry()
        {
            ID = Guid.NewGuid();
            Timestamp = DateTime.UtcNow;
            ThreadID = Thread.CurrentThread.ManagedThreadId;
        }

        /// <summary>
        /// Chains to the parameterless constructor first, so ID, Timestamp and ThreadID are set
        /// before the type and message.
        /// </summary>
        public LogEntry(TreeNodeLayout entryType, string message)
            : this()
        {
            EntryType = entryType;
            Message = message;
        }

        /// <summary>
        /// 獲取或設定 ID
        /// </summary>
        internal Guid ID
        {
            get { return id; }
            set { id = value; }
        }

        /// <summary>
        /// 獲取或設定條目類型
        /// </summary>
        internal TreeNodeLayout EntryType
        {
            get { return entryType; }
            set { entryType = value; }
        }

        /// <summary>
        /// 獲取或設定時間戳記
        /// </summary>
        internal DateTime Timestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }

        /// <summary>
        /// 獲取或設定執行緒 ID
        /// </summary>
        internal int ThreadID
        {
            get { return threadId; }
            set { threadId = value; }
        }

        /// <summary>
        /// 獲取或設定訊息
        /// </summary>
        internal string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// Writes header, body and footer in that order; Save relies on this to produce one
        /// delimited block per entry.
        /// </summary>
        internal virtual void WriteTo(StreamWriter writer)
        {
            WriteHeader(writer);
            WriteBody(writer);
            WriteFooter(writer);
        }

        internal virtual void WriteHeader(StreamWriter writer)
        {
            writer.WriteLine("author: IMMUTABLE");
        }

        /// <summary>
        /// Message must not be null here because Replace is called on it. Embedded double quotes
        /// are escaped with a backslash so the content value stays one quoted string. The timestamp
        /// prints seven fractional-second digits followed by a literal UTC marker.
        /// </summary>
        internal virtual void WriteBody(StreamWriter writer)
        {
            writer.WriteLine("contributor: " + ID.ToString() + ";");
            writer.WriteLine("context: " + EntryType.ToString() + ";");
            writer.WriteLine("timestamp: " + Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fffffff UTC") + ";");
            writer.WriteLine("window: " + ThreadID.ToString() + ";");
            writer.Write("content: \"" + Message.Replace("\"", @"\""") + "\"");
        }

        /// <summary>
        /// Ends without a trailing newline; Save adds the line break after each entry.
        /// </summary>
        internal virtual void WriteFooter(StreamWriter writer)
        {
            writer.Write(Environment.NewLine + "---");
        }
    }

    /// <summary>
    /// Thread-safe store of LogEntry instances backed by a ConcurrentQueue, read out in insertion
    /// order by Save.
    /// </summary>
    internal class LogCollector
    {
        // 此類別是 LogEntry 類別的容器
        // 透過該類別，您可以將日誌作為 LogEntry 類別實例

        private ConcurrentQueue<LogEntry> entries;

        internal LogCollector()
        {
            entries = new ConcurrentQueue<LogEntry>();
        }

        /// <summary>
        /// Swaps in a new empty queue instead of draining the old one. Like every member here
        /// marked Conditional("LOGGER"), calls to it are removed at compile time unless LOGGER is
        /// defined where they are made.
        /// </summary>
        [Conditional("LOGGER")]
        internal void Clear()
        {
            entries = new ConcurrentQueue<LogEntry>();
        }

        [Conditional("LOGGER")]
        internal void Add(LogEntry entry)
        {
            this.entries.Enqueue(entry);
        }

        /// <summary>
        /// Wraps the values in an Addin, which must derive from LogEntry to be enqueued here, so
        /// any WriteTo overrides it has decide how it is saved.
        /// </summary>
        [Conditional("LOGGER")]
        internal void Add(int code, TreeNodeLayout entryType, string message)
        {
            Addin currentAddin = new Addin(code, entryType, message);
            entries.Enqueue(currentAddin);
        }

        /// <summary>
        /// 將存儲的日誌保存為 YAML 格式的文件
        /// </summary>
        /// <param name="writer">寫入日誌的串流。</param>
        [Conditional("LOGGER")]
        internal void Save(StreamWriter writer)
        {
            // Output starts with a log key, then each entry followed by an extra line break, and
            // ends with the YAML document-end marker. On an empty queue only the opening and
            // closing lines are written. Enumerating a ConcurrentQueue works on a snapshot, so
            // entries added during the loop may not appear.
            writer.WriteLine("log: ");
            foreach (var entry in this.entries)
            {
                entry.WriteTo(writer);
                writer.WriteLine(); // 結束物件的分隔符號行
            }
            writer.WriteLine("..."); // Log 物件結尾
        }

        /// <summary>
        /// Saves the accumulated logs as a YAML-formatted file.
        /// </summary>
        /// <param name="path">The path and name of the output file.</param>
        [Conditional("LOGGER")]
        internal void Save(string path)
        {
            // 創建 StreamWriter 實例
            using (StreamWriter writer = new StreamWriter(path))
            {
                // The StreamWriter constructor creates or overwrites the file at path, and the
                // using block disposes the writer even if writing throws.
                Save(writer);
                writer.Flush(); // 寫入檔案
            }
        }

    }

    /// <summary>
    /// Tracks tagged items as a map from each item's OrderSymbol to the set of its ListDisk values.
    /// </summary>
    internal class TaggedItemSet
    {
        // 保持目前被複選的項目

        private Dictionary<long, HashSet<int>> items;

        internal TaggedItemSet()
        {
            items = new Dictionary<long, HashSet<int>>();
        }

        /// <summary> 
        /// 區域數量
        /// </summary>
        internal int Count
        {
            // Counts keys that still hold at least one value, not the total number of values.
            get { return items.Count; }
        }

        ///<summary>
        /// 新增或更新目前標記區域集合
        /// </summary>

        internal void Add(ConditionProvider item)
        {
            // Creates the set for a new key on first use; adding a value that is already present
            // leaves the set unchanged, so duplicates are ignored.
            if (!this.items.ContainsKey(item.OrderSymbol))
            {
                this.items[item.OrderSymbol] = new HashSet<int>();
            }
            bool found = this.items[item.OrderSymbol].Add(item.ListDisk);
        }

        internal bool Contains(ConditionProvider item)
        {
            // Returns false for an unknown key without creating an entry for it.
            bool ret = false;
            if (this.items.ContainsKey(item.OrderSymbol))
            {
                ret = this.items[item.OrderSymbol].Contains(item.ListDisk);
            }

            return ret;
        }

        /// <summary>
        /// 移除目前的標記區域
        /// </summary>
        internal bool Remove(ConditionProvider item)
        {
            bool ret = false;
            if (this.items.ContainsKey(item.OrderSymbol))
            {
                HashSet<int> pageSet = this.items[item.OrderSymbol];
                if (pageSet.Contains(item.ListDisk))
                {
                    ret = pageSet.Remove(item.ListDisk);
                    // Dropping the key when its last value goes keeps Count equal to the number of
                    // non-empty groups. Example: key 7 holding {3} loses 3, the key is removed,
                    // and Count falls by one.
                    if (pageSet.Count == 0)
                    {
                        this.items.Remove(item.OrderSymbol);
                    }
                }
            }

            return ret;
        }

        internal void Remove(IEnumerable<ConditionProvider> items)
        {
            // Removes each item in turn; items that are not present are skipped silently.
            foreach (ConditionProvider tagged in items)
            {
                this.Remove(tagged);
            }
        }

        /// <summary>
        /// Removes every key whose top bit matches group. Shifting a long right by 63 and masking
        /// with 1 yields 1 for negative keys and 0 otherwise. Group 0 therefore clears non-negative
        /// keys, group 1 clears negative ones, and any other value removes nothing.
        /// </summary>
        internal void RemoveGroup(int group)
        {
            if (this.items.Count > 0)
            {
                // Keys are copied to an array first because removing from a Dictionary while
                // enumerating its Keys would throw.
                long[] keys = new long[this.items.Count];
                this.items.Keys.CopyTo(keys, 0);

                for (int i = 0; i < keys.Length; ++i)
                {
                    if (((keys[i] >> 63) & 1L) == (long)group)
                    {
                        bool regionRemoved = this.items.Remove(keys[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Integer rectangle kept as a location and a size; X, Y, Width and Height read and write
    /// through those two fields. As a struct it is copied on assignment, so mutating methods such
    /// as Intersect change only the copy they are called on.
    /// </summary>
    internal struct IntRectangle
    {
        private PageCollection location;
        private MenuLoader size;

        public IntRectangle(int x, int y, int width, int height)
        {
            this.location = new PageCollection(x, y);
            this.size = new MenuLoader(width, height);
        }

        public IntRectangle(PageCollection location, MenuLoader size)
        {
            this.location = location;
            this.size = size;
        }

        internal PageCollection Location
        {
            get { return location; }
            set { location = value; }
        }

        internal MenuLoader Size
        {
            get { return size; }
            set { size = value; }
        }

        internal int X
        {
            get { return location.X; }
            set { location.X = value; }
        }

        internal int Y
        {
            get { return location.Y; }
            set { location.Y = value; }
        }

        internal int Width
        {
            get { return size.Width; }
            set { size.Width = value; }
        }

        internal int Height
        {
            get { return size.Height; }
            set { size.Height = value; }
        }

        /// <summary>
        /// 兩個矩形的交集
        /// </summary>
        /// <param name="rect">與此矩形相交。</param>
        internal void Intersect(IntRectangle rect)
        {
            // The overlap runs from the larger of the left and top edges to the smaller of the
            // right and bottom edges. Example: (0,0,10,10) with (5,5,10,10) gives xMin 5, yMin 5,
            // xMax 10, yMax 10, which is (5,5,5,5).
            int xMin = Math.Max(X, rect.X);
            int yMin = Math.Max(Y, rect.Y);
            int xMax = Math.Min(X + Width, rect.X + rect.Width);
            int yMax = Math.Min(Y + Height, rect.Y + rect.Height);
            // When the rectangles do not overlap, the result becomes an empty rectangle at the
            // origin. Rectangles that only touch give xMin equal to xMax, so they keep their
            // position with zero width or height.
            if (xMin > xMax || yMin > yMax)
            {
                yMax = yMin = xMax = xMin = 0;
            }

            this.location.X = xMin;
            this.location.Y = yMin;
            size.Width = xMax - xMin;
            size.Height = yMax - yMin;
        }

        internal bool IntersectsWith(IntRectangle rect)
        {
            int xMin = Math.Max(X, rect.X);
            int yMin = Math.Max(Y, rect.Y);
            int xMax = Math.Min(X + Width, rect.X + rect.Width);
            int yMax = Math.Min(Y + Height, rect.Y + rect.Height);

            // Strict comparisons mean shared edges do not count: (0,0,5,5) and (5,0,5,5) return
            // false, while Intersect gives a zero-width rectangle for them.
            return xMin < xMax && yMin < yMax;
        }

        internal bool IsEmpty
        {
            // Only zero counts as empty; a negative width or height is not treated as empty.
            get { return Width == 0 || Height == 0; }
        }

        /// <summary>
        /// 取得兩個矩形的聯集
        /// </summary>
        internal static IntRectangle Union(IntRectangle first, IntRectangle second)
        {
            // Returns the bounding box of both, including any empty rectangle at the origin.
            // Example: (0,0,2,2) and (5,5,1,1) give x1 0, y1 0, x2 6, y2 6, which is (0,0,6,6).
            int x1 = Math.Min(first.X, second.X);
            int y1 = Math.Min(first.Y, second.Y);
            int x2 = Math.Max(first.X + first.Width, second.X + second.Width);
            int y2 = Math.Max(first.Y + first.Height, second.Y + second.Height);
            return new IntRectangle(x1, y1, x2 - x1, y2 - y1);
        }
    }

    /// <summary>
    /// Page change carrying a map from each visual annotation to an integer. The dictionary is
    /// stored as passed, so later edits by the caller show through Annotations.
    /// </summary>
    internal class AnnotationsChange : PageChange
    {
        protected Dictionary<PdfVisualAnnotation, int> annotations;
        internal AnnotationsChange(ViewChangeKind kind, Dictionary<PdfVisualAnnotation, int> annotations, PdfVisualPage page, int pageIndex)
            : base(kind, page, pageIndex)
        {
            this.annotations = annotations;
        }

        internal Dictionary<PdfVisualAnnotation, int> Annotations
        {
            get { return annotations; }
        }
    }

    /// <summary>
    /// Base change notification. Kind is fixed at construction, while Data is an untyped payload
    /// that may be set afterwards and is null until then.
    /// </summary>
    internal class ViewChange
    {
        protected ViewChangeKind kind;
        protected object data;

        internal ViewChange(ViewChangeKind kind)
        {
            this.kind = kind;
        }

        internal ViewChangeKind Kind
        {
            get { return kind; }
        }

        internal object Data
        {
            get { return data; }
            set { data = value; }
        }
    }

    /// <summary>
    /// Adds the page and its index to a change; both are fixed at construction.
    /// </summary>
    internal class PageChange : ViewChange
    {
        protected int pageIndex;
        protected PdfVisualPage page;

        internal PageChange(ViewChangeKind kind, PdfVisualPage page, int pageIndex) : base(kind)
        {
            this.page = page;
            this.pageIndex = pageIndex;
        }

        internal int PageIndex
        {
            get { return pageIndex; }
        }

        internal PdfVisualPage Page
        {
            get { return page; }
        }
    }

    /// <summary>
    /// Page change whose kind is always PageUpdated.
    /// </summary>
    internal class PageUpdateChange : PageChange
    {
        internal PageUpdateChange(PdfVisualPage page, int pageIndex)
            : base(ViewChangeKind.PageUpdated, page, pageIndex)
        {
        }
    }

    /// <summary>
    /// Kinds of change a ViewChange can report.
    /// </summary>
    internal enum ViewChangeKind
    {
        Document,
        PageNavigation,
        RenderingState,
        PageUpdated,
        Tags,
        Bookmarks,
        FormFields,
        Interaction,
        MarkedRegions,
        Selection,
        UserInterface,
        TextRotation,
        Message,
        Content
    }

    /// <summary>
    /// Contract a view host fulfils: document, zoom and DPI state, the SynchronizationContext of
    /// the UI thread, display flags, and callbacks through which rendering progress and document
    /// changes are reported back.
    /// </summary>
    internal interface IPdfViewHost
    {
        SynchronizationContext UISyncContext { get; }
        /// <summary>
        /// 获取或设置要显示的文档
        /// </summary>
        PdfVisualDocument Document { get; set; }

        ///<summary>
        /// 当前缩放级别
        ///</summary>
        int Zoom { get; set; }

        /// <summary>
        /// 获取缩放值比例
        /// </summary>
        int ScaledZoom { get; }

        /// <summary>
        /// 获取屏幕DPI
        /// </summary>
        double ScreenDpi { get; }
        
        /// <summary>
        /// 获取处理活动文档的 DPI
        /// </summary>
        double ActiveDpi { get; }        

        /// <summary>
        /// 获取文档对象的唯一标识符
        /// </summary>
        int DocumentID { get; }

        /// <summary>
        /// 获取文档额外的数据
        /// </summary>
        object ExtraData { get; }

        /// <summary>
        /// 获取调试日志记录器
        /// </summary>
        object Logger { get; }

        /// <summary>
        /// 获取视图的客户区大小
        /// </summary>
        Size AvailableClientSize { get; }

        /// <summary>
        /// 获取PDF渲染时使用的文档渲染器
        /// </summary>
        object TileManager { get; }

        /// <summary>
        /// 获取可见的页面
        /// </summary>
        object VisiblePages { get; }

        /// <summary>
        /// 获取页面的集合
        /// </summary>
        object Pages { get; }

        /// <summary>
        /// 获取当前处理的用户交互处理程序
        /// </summary>
        object ActiveInteractionHandler { get; }

        /// <summary>
        /// 获取或设置标注的显示
        /// </summary>
        bool ShowAnnotations { get; set; }

        /// <summary>
        /// 获取或设置表单字段的显示
        /// </summary>
        bool ShowFormFields { get; set; }

        bool IsControlDisposed { get; }   
     
        /// <summary>
        /// Maps a displayed page object to its page index.
        /// </summary>
        int GetPageIndex(object displayedPage);

         /// <summary>
        /// 创建视图的图形对象
        /// </summary>
        /// <returns></returns>
        Graphics CreateControlGraphics();

        /// <summary>
        /// 加载新的文档
        /// </summary>
        void LoadNewDocument();       

        /// <summary>
        /// 删除页面
        /// </summary>
        /// <param name="visualPage">要删除的可视化 PDF 页面</param>
        void DeletePageWithEvents(PdfVisualPage visualPage);

        /// <summary>
        /// 清空当前文档
        /// </summary>
        /// <param name="resetPageNumber">重置页面号码为0 </param>
        void ClearDocument(bool resetPageNumber);

        /// <summary>
        /// 获取注释改变大小的Adorner
        /// </summary>
        object GetAnnotationResizeAdorner(int enabledHandles);

        void RenderingRequestsCompleted();

        /// <summary>
        /// Per-page rendering notifications, each keyed by page number.
        /// </summary>
        void OnPageRenderingStarted(int pageNumber);
        void OnPageRenderingCompleted(int pageNumber);
        void OnPageRenderingCancelled(int pageNumber);
        void ExecuteDocumentChange(object changeData);
    }
}
