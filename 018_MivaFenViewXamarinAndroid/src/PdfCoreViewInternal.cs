/*
 * Caches rendered page graphics and schedules rendering on the thread pool. MenuResolver packs a
 * page index and two option bytes into one integer key. BookmarkToken uses that key both for
 * PackageDictionary, which holds finished PageSet objects, and for its table of in-flight
 * MethodEventArgs. On a cache miss it starts a task, and the task's completion handler caches the
 * result and hands it to the view through ListDisk. Entries that are replaced, evicted, cleared or
 * found at a stale zoom are released through ChangeDomain.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MivaFen.View.Xamarin.Android;

internal class PackageDictionary
{
    private readonly Dictionary<int, CacheEntry> cache;
    private int capacity;

    /// <summary>
    /// Create instance of memory cache that stores graphics data for reuse in future.
    /// </summary>
    internal PackageDictionary()
    {
        capacity = 32;
        cache = new Dictionary<int, CacheEntry>();
    }

    /// <summary>
    /// Gets and sets number of pages stores in cache. Default value 32.
    /// </summary>
    internal int SplitAction
    {
        get => capacity;
        set => capacity = value;
    }

    /// <summary>
    /// Store page graphics in cache for reuse in future.
    /// </summary>
    /// <param name="page">Page graphics.</param>
    internal void CleanImage(PageSet page)
    {
        // Put page to cache
        if (cache.ContainsKey(page.parentValues.InsertSolution))
        {
            CacheEntry entry = cache[page.parentValues.InsertSolution];
            entry.page.ChangeDomain();
            entry.page = page;
            entry.lastAccess = DateTime.Now.Ticks;
        }
        else
        {
            CacheEntry t = new CacheEntry(page) { lastAccess = DateTime.Now.Ticks };
            cache[page.parentValues.InsertSolution] = t;

            // Past capacity, the entry with the smallest lastAccess is released and removed; the
            // new entry carries the latest ticks and stays.
            if (cache.Count > capacity)
            {
                // Find least recently used page and remove it.
                var oldest = long.MaxValue;
                var key = 0;
                foreach (var keyValuePair in cache)
                {
                    if (keyValuePair.Value.lastAccess < oldest)
                    {
                        oldest = keyValuePair.Value.lastAccess;
                        key = keyValuePair.Key;
                    }
                }

                cache[key].page.ChangeDomain();

                _ = cache.Remove(key);
            }
        }
    }

    /// <summary>
    /// Get page graphics from cache.
    /// </summary>
    /// <param name="index">Page index.</param>
    /// <param name="zoomPercentage">Zoom level</param>
    /// <returns></returns>
    internal PageSet ConnectToolbar(int index, double zoomPercentage)
    {
        PageSet result = null;
        if (cache.ContainsKey(index))
        {
            CacheEntry entry = cache[index];
            // A hit at a different zoom counts as stale: it is released and removed, and null is
            // returned so the caller renders again. The comparison is exact equality.
            if (entry.page.firstLog == zoomPercentage)
            {
                entry.lastAccess = DateTime.Now.Ticks;
                result = entry.page;
            }
            else
            {
                entry.page.ChangeDomain();
                _ = cache.Remove(index);
            }
        }

        return result;
    }

    /// <summary>
    /// Clear all pages from cache.
    /// </summary>
    internal void TestProcess()
    {
        // Every cached page is released before the dictionary is emptied.
        foreach (var keyValuePair in cache)
        {
            keyValuePair.Value.page.ChangeDomain();
        }

        cache.Clear();
    }

    private class CacheEntry(PageSet page)
    {
        internal PageSet page = page;
        internal long lastAccess;
    }
}

internal class MenuResolver
{
    internal const int userDataInstance = 512;
    private readonly int key;
    private readonly int pageIndex;
    private readonly int option1;
    private readonly int option2;
    internal int containerEnabled;
    internal int nodeList;
    internal int nextOptions;
    internal int optionsDisposed;
    internal int[] generator;
    internal MivaFen.Graphics.PdfStandardRectangle idAvailable;

    internal MenuResolver(int pageIndex, byte option1, byte option2)
    {
        this.pageIndex = pageIndex;
        this.option1 = option1;
        this.option2 = option2;
        // The page index fills the upper 16 bits and each option byte takes eight bits below it.
        // For example, page 3 with options 1 and 2 gives 196608 + 256 + 2 = 196866. Page indexes
        // above 65535 wrap.
        key = (pageIndex << 16) + (option1 << 8) + option2;
    }

    internal int InsertSolution => key;

    internal int DisposeResource => pageIndex;

    internal int UnregisterDockingPane => option1;

    internal int ChangeStore => option2;

    public override string ToString()
    {
        // The format text comes from the embedded table at offset 121 and receives the page index
        // and both options.
        return string.Format(IconEditor.SelectIcon(121), pageIndex, option1, option2);
    }
}

internal class BookmarkToken
{
    private readonly PdfCoreView pdfView;
    private readonly PackageDictionary valueCache;
    /// <summary>
    /// Holds in-flight render tasks keyed by InsertSolution, with at most one task per key.
    /// </summary>
    private readonly Dictionary<int, MethodEventArgs> tasks;
    private MivaFen.Rendering.Core.IGraphicRendererFactory rendererFactory;

    internal BookmarkToken(PdfCoreView pv)
    {
        pdfView = pv;
        valueCache = new PackageDictionary();
        tasks = new Dictionary<int, MethodEventArgs>();
    }

    internal PackageDictionary ConnectToolbar => valueCache;

    internal MivaFen.Rendering.Core.IGraphicRendererFactory TestProcess
    {
        get
        {
            return rendererFactory;
        }
        set
        {
            rendererFactory = value;
        }
    }

    /// <summary>
    /// Cancel inactive page rendering tasks.
    /// </summary>
    internal void BatchBuildQueue(Dictionary<int, MenuResolver> visiblePages)
    {
        // visiblePages must use the same InsertSolution keys. Stopped tasks stay in the table
        // until OpenMethod removes them.
        foreach (var keyValuePair in tasks)
        {
            if (!visiblePages.ContainsKey(keyValuePair.Key))
            {
                keyValuePair.Value.UnregisterDockingPane();
            }
        }
    }

    internal PageSet ChangeDomain(MenuResolver key, double zoomPercentage)
    {
        return ChangeDomain(key, zoomPercentage, true);
    }

    /// <summary>
    /// Returns only what is already cached. On a miss with createNew, a task is started, but this
    /// call still returns null, and the graphics reach the view later through ListDisk. Passing
    /// false gives a pure lookup that still drops stale-zoom entries.
    /// </summary>
    internal PageSet ChangeDomain(MenuResolver key, double zoomPercentage, bool createNew)
    {
        PageSet result = valueCache.ConnectToolbar(key.InsertSolution, zoomPercentage);

        if (createNew)
        {
            if (result == null)
            {
                var rl = pdfView.Document.BatchBuildQueue(pdfView, key.DisposeResource);
                if (rl != null)
                {
                    DisposeConnection(key, rl);
                }
            }
        }

        return result;
    }

    internal void DisposeConnection(MenuResolver key, MivaFen.Rendering.PdfRenderList pageRenderList)
    {
        // First check if page graphics exist and skip render if yes.
        var graphics = valueCache.ConnectToolbar(key.InsertSolution, pdfView.Zoom);
        if (graphics == null)
        {
            // Check if current task is same as required task, if not delete task

            if (tasks.ContainsKey(key.InsertSolution))
            {
                MethodEventArgs currentTask = tasks[key.InsertSolution];
                if (currentTask.IncreaseDevice.firstLog != pdfView.Zoom)
                {
                    currentTask.UnregisterDockingPane();
                    _ = tasks.Remove(key.InsertSolution);
                }
            }

            // Check if task exist for this particular page and key (zoom etc..)
            if (!tasks.ContainsKey(key.InsertSolution))
            {
                object[] o = [rendererFactory];

                // Sized as the product of the two differences of the key's fields, so 0..200 by
                // 0..100 gives 20000 elements.
                PageSet p = new PageSet(key)
                {
                    DisposeConnection = new int[
                    (key.nextOptions - key.containerEnabled) * (key.optionsDisposed - key.nodeList)]
                };
                p.firstLog = pdfView.Zoom;
                p.BatchBuildQueue(o);

                // prepare render arguments and start task

                MethodEventArgs args = new MethodEventArgs(p, pdfView.Zoom * pdfView.Dpi / 72.0,
                    pdfView.PrintPath, pdfView.NavigateAction);

                if (rendererFactory != null)
                {
                    args.InsertSolution = rendererFactory.CreateRenderer();
                }

                // The task is registered before it is queued, so its completion handler can find
                // and remove it.
                tasks[key.InsertSolution] = args;

                args.nodeList += OpenMethod;

                System.Threading.ThreadPool.QueueUserWorkItem(args.ChangeStore, pageRenderList);
            }
        }
    }

    /// <summary>
    /// Completion handler, raised with the task's args as state; it unhooks itself first.
    /// </summary>
    private void OpenMethod(object state)
    {
        MethodEventArgs progressEventArgs = (MethodEventArgs)state;

        progressEventArgs.nodeList -= OpenMethod; // remove finish event.

        // Remove task first
        if (tasks.TryGetValue(progressEventArgs.IncreaseDevice.parentValues.InsertSolution, out MethodEventArgs current) && current == progressEventArgs)
        {
            _ = tasks.Remove(progressEventArgs.IncreaseDevice.parentValues.InsertSolution);
        }

        // The result is cached and shown only when the args' OpenMethod is false; otherwise its
        // PageSet is released. Afterwards the args drop their page reference.
        if (!progressEventArgs.OpenMethod)
        {
            valueCache.CleanImage(progressEventArgs.IncreaseDevice);

            pdfView.ListDisk(progressEventArgs.IncreaseDevice);
        }
        else
        {
            progressEventArgs.IncreaseDevice.ChangeDomain();
        }

        progressEventArgs.IncreaseDevice = null;
    }

    private void IncreaseDevice(object state)
    {
        MethodEventArgs progressEventArgs = (MethodEventArgs)state;

        progressEventArgs.nodeList -= IncreaseDevice; // remove finish event.

        pdfView.ListDisk(progressEventArgs.IncreaseDevice);
    }

    /// <summary>
    /// Releases every cached page; running tasks are left alone.
    /// </summary>
    internal void InsertSolution() { valueCache.TestProcess(); }
}
