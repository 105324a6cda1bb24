/*
 * Renders PDF pages as a grid of tiles and caches the resulting Core Graphics images. ViewLayout
 * places a visual page in view pixels, and PageSet names one tile of that page by page index, row
 * and column, and computes the tile's rectangle in page units. ContextToken looks a tile up in the
 * VectorSite cache; when the tile is missing or was rendered at another zoom, it allocates a
 * BuilderLayout pixel buffer and queues a BookmarkManager worker on the thread pool. The worker
 * renders into the buffer and posts back through a SynchronizationContext. On that context,
 * CloseAspect either caches the result and notifies the view, or disposes it if the worker was
 * cancelled. BuilderLayout turns its pixel array into a CGImage the first time the image is read.
 */
using System;
using System.Collections.Generic;
using MivaFen.Graphics;
using MivaFen.Rendering;
using System.Threading;
using CoreGraphics;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Holds where a page sits in view pixels: keywords and valuesInitialized are the x and y
    /// origin, windowEnabled and lineSet the width and height, and namesID the page itself.
    /// </summary>
    internal class ViewLayout
    {
        internal int keywords;
        internal int valuesInitialized;
        internal int windowEnabled;
        internal int lineSet;
        internal int reasonMap;
        internal PdfVisualPage namesID;
        internal int reasonLength;

        /// <summary>
        /// Visible fraction of the page, written by DisposeGroup as visible area divided by full
        /// area.
        /// </summary>
        internal double lineID;
        /// <summary>
        /// Sort key that FunctionHelper uses to order layouts.
        /// </summary>
        internal int keywordsSet;

        internal object wrapperHeader;

        internal ViewLayout(PdfVisualPage page, int x, int y, int width, int height)
        {
            namesID = page;
            keywords = x;
            valuesInitialized = y;
            windowEnabled = width;
            lineSet = height;
            reasonMap = 0;
            reasonLength = 0;
        }

        /// <summary>
        /// Maps a view point to page units by proportion, without clamping; with keywords 100,
        /// windowEnabled 200 and a page width of 612, x = 200 gives (100 / 200) * 612 = 306. The y
        /// axis is scaled the same way and is not flipped.
        /// </summary>
        internal PdfPoint ClonePartition(double x, double y)
        {
            return new PdfPoint() { X = ((x - keywords) / windowEnabled) * namesID.Page.Width, Y = ((y - valuesInitialized) / lineSet) * namesID.Page.Height };
        }

        /// <summary>
        /// Computes, per axis, how much of the page lies inside the region that starts at x, y and
        /// has the given size. When the page starts before the region, the visible part runs from
        /// the region's edge to the page's far edge, capped at the region size. Otherwise the
        /// page's full extent is cut where it passes the region's far edge.
        /// </summary>
        internal void DisposeGroup(double x, double y, double regionWidth, double regionHeight)
        {
            double width = 0;
            double height = 0;
            if (keywords < x)
            {
                width = keywords + windowEnabled - x;
                if (width > regionWidth)
                {
                    width = regionWidth;
                }
            }
            else
            {
                width = windowEnabled;
                if (keywords - x + width > regionWidth)
                {
                    width = regionWidth - (keywords - x);
                }
            }
            if (valuesInitialized < y)
            {
                height = valuesInitialized + lineSet - y;
                if (height > regionHeight)
                {
                    height = regionHeight;
                }
            }
            else
            {
                height = lineSet;
                if (valuesInitialized - y + height > regionHeight)
                {
                    height = regionHeight - (valuesInitialized - y);
                }
            }
            // With the page at x 50 and width 200 and the region at x 100 and width 500, the
            // visible width is 50 + 200 - 100 = 150. If the full height is visible, the fraction
            // is 150 / 200 = 0.75.
            lineID = (width * height) / (windowEnabled * lineSet);
        }
    }

    /// <summary>
    /// Holds one tile's rendered pixels as one packed int per pixel and builds a CGImage from them
    /// on demand.
    /// </summary>
    internal class BuilderLayout
    {
        /// <summary>
        /// Set by ConnectStub; it selects the reversed byte order and trailing alpha used when the
        /// image is built.
        /// </summary>
        private bool customRenderer;

        private CGImage image;
        internal PageSet windowEnabled;
        private int[] pixels;
        /// <summary>
        /// Zoom value the tile was rendered at; VectorSite and ContextToken compare it with the
        /// zoom they request.
        /// </summary>
        internal double reasonMap;

        internal BuilderLayout(PageSet tile)
        {
            windowEnabled = tile;
        }

        /// <summary>
        /// Builds the image once and then returns the same object. Width and height come from the
        /// tile bounds. When the tile's keywordsSet is false, the buffer carries a one-pixel border
        /// on every side that is dropped, so a 514 by 514 buffer yields a 512 by 512 image.
        /// </summary>
        internal CGImage ProcessFile
        {
            get
            {
                if (image == null)
                {
                    int pixelsWide = windowEnabled.logEnabled - windowEnabled.namesID;
                    int pixelsHigh = windowEnabled.dataHandle - windowEnabled.wrapperHeader;

                    int pixelsWideNeeded = pixelsWide;
                    int pixelsHighNeeded = pixelsHigh;
                    if (!windowEnabled.keywordsSet)
                    {
                        pixelsWideNeeded = pixelsWide - 2;
                        pixelsHighNeeded = pixelsHigh - 2;
                    }
                    int pixel = 0;
                    int imageOffset = 0;

                    // Four bytes per output pixel, matching the 32 bits per pixel and the row
                    // stride of width * 4 given to CGImage below.
                    byte[] imageBytes = new byte[pixelsWideNeeded * pixelsHighNeeded * 4];

                    var format = CGImageAlphaInfo.First;
                    if (customRenderer)
                    {
                        format = CGImageAlphaInfo.Last;
                    }

                    if (windowEnabled.keywordsSet)
                    {
                        for (int i = 0; i < pixelsHighNeeded; i++)
                        {
                            for (int j = 0; j < pixelsWideNeeded; j++)
                            {
                                // Rows are flipped vertically: source row 0 lands in the last
                                // image row.
                                imageOffset = (pixelsHighNeeded - 1 - i) * pixelsWideNeeded + j;
                                pixel = pixels[i * pixelsWide + j];
                                if (customRenderer)
                                {
                                    // A non-null custom renderer writes the low byte first, paired
                                    // with alpha Last. The default path writes the high byte
                                    // first, paired with alpha First.
                                    imageBytes[imageOffset * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
                                    imageBytes[imageOffset * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
                                    imageBytes[imageOffset * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
                                    imageBytes[imageOffset * 4] = (byte)(pixel & 0xFF);
                                }
                                else
                                {
                                    imageBytes[imageOffset * 4] = (byte)((pixel >> 24) & 0xFF);
                                    imageBytes[imageOffset * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
                                    imageBytes[imageOffset * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
                                    imageBytes[imageOffset * 4 + 3] = (byte)(pixel & 0xFF);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Indices start at 1 to skip the border, but the source index still uses
                        // the full stride. With pixelsWide 6 and 4 pixels needed per row, i = 1
                        // and j = 1 read source 7 and write destination (4 - 1) * 4 + 0 = 12.
                        for (int i = 1; i <= pixelsHighNeeded; i++)
                        {
                            for (int j = 1; j <= pixelsWideNeeded; j++)
                            {
                                imageOffset = (pixelsHighNeeded - i) * pixelsWideNeeded + j - 1;
                                pixel = pixels[i * pixelsWide + j];
                                if (customRenderer)
                                {
                                    imageBytes[imageOffset * 4 + 3] = (byte)((pixel >> 24) & 0xFF);
                                    imageBytes[imageOffset * 4 + 2] = (byte)((pixel >> 16) & 0xFF);
                                    imageBytes[imageOffset * 4 + 1] = (byte)((pixel >> 8) & 0xFF);
                                    imageBytes[imageOffset * 4] = (byte)(pixel & 0xFF);
                                }
                                else
                                {
                                    imageBytes[imageOffset * 4] = (byte)((pixel >> 24) & 0xFF);
                                    imageBytes[imageOffset * 4 + 1] = (byte)((pixel >> 16) & 0xFF);
                                    imageBytes[imageOffset * 4 + 2] = (byte)((pixel >> 8) & 0xFF);
                                    imageBytes[imageOffset * 4 + 3] = (byte)(pixel & 0xFF);
                                }
                            }
                        }
                    }
                    var provider = new CGDataProvider(imageBytes, 0, imageBytes.Length);
                    image = new CGImage(pixelsWideNeeded, pixelsHighNeeded, 8, 32, pixelsWideNeeded * 4, CGColorSpace.CreateDeviceRGB(), format, provider, null, false, CGColorRenderingIntent.Default);
                    // The pixel buffer is released once converted, so FreeAssistant returns null
                    // from then on and the image cannot be rebuilt from it.
                    pixels = null;
                }
                return image;
            }
        }

        /// <summary>
        /// Reads options[0], so the array must have at least one element; ContextToken passes its
        /// renderer factory there.
        /// </summary>
        internal void ConnectStub(object[] options)
        {
            customRenderer = options[0] != null;
        }

        /// <summary>
        /// Disposes the built image, if any; it does nothing when ProcessFile has not been read
        /// yet.
        /// </summary>
        internal void DeleteDatabase()
        {
            if (image != null)
            {
                image.Dispose();
            }
        }

        /// <summary>
        /// Buffer the worker renders into. ContextToken sizes it to the tile's width times height
        /// before the image is built.
        /// </summary>
        internal int[] FreeAssistant
        {
            get
            {
                return pixels;
            }

            set
            {
                pixels = value;
            }
        }
    }

    /// <summary>
    /// Least-recently-used cache of tile images, keyed by the PageSet key and stamped with
    /// DateTime.Now ticks. Unlike the page cache, it disposes images it drops on replace, eviction,
    /// zoom mismatch or clear. IncreaseQueue removes an entry without disposing it.
    /// </summary>
    internal class VectorSite
    {
        private class CacheEntry
        {
            internal BuilderLayout image;
            internal long lastAccess;

            internal CacheEntry(BuilderLayout image)
            {
                this.image = image;
            }
        }

        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal VectorSite()
        {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int DisconnectDomain
        {
            get
            {
                return capacity;
            }

            set
            {
                capacity = value;
            }
        }

        internal void EnablePackage(BuilderLayout image)
        {
            if (entries.ContainsKey(image.windowEnabled.ProcessContext))
            {
                CacheEntry entry = entries[image.windowEnabled.ProcessContext];
                // The displaced image is disposed before being dropped, so its CGImage is released
                // even though the slot is reused.
                entry.image.DeleteDatabase();
                entry.image = image;
                entry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(image);
                entry.lastAccess = DateTime.Now.Ticks;
                entries[image.windowEnabled.ProcessContext] = entry;
                // The entry just added is in the dictionary, so the scan always finds a victim;
                // the initial key of 0 is only a starting value.
                if (entries.Count > capacity)
                {
                    long min = long.MaxValue;
                    int minKey = 0;
                    foreach (KeyValuePair<int, CacheEntry> item in entries)
                    {
                        if (item.Value.lastAccess < min)
                        {
                            min = item.Value.lastAccess;
                            minKey = item.Key;
                        }
                    }
                    entries[minKey].image.DeleteDatabase();
                    bool removed = entries.Remove(minKey);
                }
            }
        }

        /// <summary>
        /// Counts as a hit only when the stored zoom equals the requested one exactly or ignoreZoom
        /// is set. An image cached at 1.0 and looked up at 1.5 without ignoreZoom is disposed and
        /// removed, so the call returns null.
        /// </summary>
        internal BuilderLayout SearchProject(int key, double zoom, bool ignoreZoom)
        {
            BuilderLayout pre = null;
            if (entries.ContainsKey(key))
            {
                CacheEntry entry = entries[key];
                if (entry.image.reasonMap == zoom || ignoreZoom)
                {
                    entry.lastAccess = DateTime.Now.Ticks;
                    pre = entry.image;
                }
                else
                {
                    entry.image.DeleteDatabase();
                    bool removed = entries.Remove(key);
                }
            }
            return pre;
        }

        internal void IncreaseQueue(PageSet tile)
        {
            if (entries.ContainsKey(tile.ProcessContext))
            {
                bool removed = entries.Remove(tile.ProcessContext);
            }
        }

        internal void UnregisterForm()
        {
            foreach (KeyValuePair<int, CacheEntry> entry in entries)
            {
                entry.Value.image.DeleteDatabase();
            }
            entries.Clear();
        }

        /// <summary>
        /// Purges every image rendered at a zoom other than the given one. The keys are copied
        /// first because removing from a Dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        internal void ProcessFile(double zoom)
        {
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry entry = entries[keys[i]];
                if (entry.image.reasonMap != zoom)
                {
                    entry.image.DeleteDatabase();
                    bool removed = entries.Remove(keys[i]);
                }
            }
        }
    }

    /// <summary>
    /// Identifies one 512-pixel tile of a page. keywords is the tile size, and valuesInitialized is
    /// the shift that places the page index in the key. namesID, wrapperHeader, logEnabled and
    /// dataHandle are the tile's pixel bounds. uriToken holds x, y, width and height of the full
    /// rendered area. optionsCount is the page rectangle, and syncObjectList is the tile's
    /// rectangle in page units.
    /// </summary>
    internal class PageSet
    {
        internal const int keywords = 512;
        internal const int valuesInitialized = 16;
        private ViewLayout layout;
        private int key;
        private int pageIndex;
        private int row;
        private int column;
        internal bool keywordsSet;
        internal int namesID;
        internal int wrapperHeader;
        internal int logEnabled;
        internal int dataHandle;
        internal int[] uriToken;
        internal PdfStandardRectangle optionsCount;
        internal int pathAvailable;
        internal PdfStandardRectangle syncObjectList;

        internal PageSet(ViewLayout layout, byte row, byte column)
        {
            this.layout = layout;
            pageIndex = layout.namesID.SearchProject;
            this.row = row;
            this.column = column;
            // Packs the page index, row and column into one key. For page 3, row 2 and column 5
            // the key is 3 * 65536 + 2 * 256 + 5 = 197125. Row and column arrive as bytes, so they
            // stay in their own 8-bit fields.
            key = (pageIndex << PageSet.valuesInitialized) + (row << 8) + column;
        }

        internal ViewLayout SelectMenuItem
        {
            get
            {
                return layout;
            }

            set
            {
                layout = value;
            }
        }

        internal int ProcessContext
        {
            get
            {
                return key;
            }
        }

        internal int UnregisterSymbol
        {
            get
            {
                return pageIndex;
            }
        }

        internal int SplitConfig
        {
            get
            {
                return row;
            }
        }

        internal int AddPane
        {
            get
            {
                return column;
            }
        }

        /// <summary>
        /// Converts the tile's row and column into a rectangle inside optionsCount, where each tile
        /// covers 512 / uriToken[2] of the width and 512 / uriToken[3] of the height. The last tile
        /// is clipped to the page edge. A rotation outside the listed cases leaves the whole page
        /// rectangle.
        /// </summary>
        internal void BatchBuildPage(int rotation)
        {
            double left = optionsCount.LLX;
            double bottom = optionsCount.LLY;
            double right = optionsCount.URX;
            double top = optionsCount.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    // At rotation 0 with uriToken[2] = 1024 and a width of 612, column 1 gives
                    // left = LLX + 512 / 1024 * 612 = LLX + 306 and right = LLX + 612, which is
                    // then clipped to URX. Rows count downward from the top.
                    left = optionsCount.LLX + (double)(column * PageSet.keywords) / uriToken[2] * optionsCount.Width;
                    right = left + PageSet.keywords * 1.0 / uriToken[2] * optionsCount.Width;
                    if (right > optionsCount.URX)
                    {
                        right = optionsCount.URX;
                    }
                    top = optionsCount.URY - (double)(row * PageSet.keywords) / uriToken[3] * optionsCount.Height;
                    bottom = top - PageSet.keywords * 1.0 / uriToken[3] * optionsCount.Height;
                    if (bottom < optionsCount.LLY)
                    {
                        bottom = optionsCount.LLY;
                    }
                    break;
                case 90:
                case -270:
                    // At 90 degrees, rows advance along the page x axis from the left, and columns
                    // advance along y from the bottom.
                    left = optionsCount.LLX + (double)(row * PageSet.keywords) / uriToken[3] * optionsCount.Width;
                    right = left + PageSet.keywords * 1.0 / uriToken[3] * optionsCount.Width;
                    if (right > optionsCount.URX)
                    {
                        right = optionsCount.URX;
                    }
                    bottom = optionsCount.LLY + (double)(column * PageSet.keywords) / uriToken[2] * optionsCount.Height;
                    top = bottom + PageSet.keywords * 1.0 / uriToken[2] * optionsCount.Height;
                    if (top > optionsCount.URY)
                    {
                        top = optionsCount.URY;
                    }
                    break;
                case 180:
                case -180:
                    // At 180 degrees, columns advance leftward from the right edge, and rows
                    // advance upward from the bottom.
                    right = optionsCount.URX - (double)(column * PageSet.keywords) / uriToken[2] * optionsCount.Width;
                    left = right - PageSet.keywords * 1.0 / uriToken[2] * optionsCount.Width;
                    if (left < optionsCount.LLX)
                    {
                        left = optionsCount.LLX;
                    }
                    bottom = optionsCount.LLY + (double)(row * PageSet.keywords) / uriToken[3] * optionsCount.Height;
                    top = bottom + PageSet.keywords * 1.0 / uriToken[3] * optionsCount.Height;
                    if (top > optionsCount.URY)
                    {
                        top = optionsCount.URY;
                    }
                    break;
                case 270:
                case -90:
                    // At 270 degrees, columns advance down from the top along y, and rows advance
                    // leftward from the right along x.
                    top = optionsCount.URY - (double)(column * PageSet.keywords) / uriToken[2] * optionsCount.Height;
                    bottom = top - PageSet.keywords * 1.0 / uriToken[2] * optionsCount.Height;
                    if (bottom < optionsCount.LLY)
                    {
                        bottom = optionsCount.LLY;
                    }
                    right = optionsCount.URX - (double)(row * PageSet.keywords) / uriToken[3] * optionsCount.Width;
                    left = right - PageSet.keywords * 1.0 / uriToken[3] * optionsCount.Width;
                    if (left < optionsCount.LLX)
                    {
                        left = optionsCount.LLX;
                    }
                    break;
            }
            syncObjectList = new PdfStandardRectangle(left, bottom, right, top);
        }

        public override string ToString()
        {
            // The format string comes from the resource string table at offset 173 and is filled
            // with the page index, row and column.
            return String.Format(SolutionService.HideCondition(173), pageIndex, row, column);
        }
    }

    /// <summary>
    /// Drives rendering for a PdfCoreView. It keeps at most one worker per tile key in the workers
    /// dictionary and owns the tile image cache. Entries are added in FreeAssistant and removed in
    /// CloseAspect, which runs on the view's SynchronizationContext.
    /// </summary>
    internal class ContextToken
    {
        private PdfCoreView view;
        private VectorSite imageCache;
        private Dictionary<int, BookmarkManager> workers;
        private Rendering.Core.IGraphicRendererFactory rendererFactory;

        internal ContextToken(PdfCoreView view)
        {
            this.view = view;
            imageCache = new VectorSite();
            workers = new Dictionary<int, BookmarkManager>();
        }

        internal VectorSite UnregisterForm
        {
            get
            {
                return imageCache;
            }
        }

        internal Rendering.Core.IGraphicRendererFactory ProcessFile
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
        /// Cancels workers whose tiles are no longer visible. They stay in the dictionary until
        /// their own completion callback removes them.
        /// </summary>
        internal void ConnectStub(Dictionary<int, PageSet> visibleTiles)
        {
            foreach (KeyValuePair<int, BookmarkManager> load in workers)
            {
                if (!visibleTiles.ContainsKey(load.Key))
                {
                    load.Value.ExtractStub();
                }
            }
        }

        internal BuilderLayout DeleteDatabase(PageSet tile, double zoom)
        {
            return DeleteDatabase(tile, zoom, true, true);
        }

        /// <summary>
        /// Returns the cached image, which may be at an old zoom when ignoreZoom is set, so the
        /// caller has something to draw meanwhile. It queues a new render at the view's current
        /// zoom when nothing is cached or the cached zoom differs, but only if the document yields
        /// a render list.
        /// </summary>
        internal BuilderLayout DeleteDatabase(PageSet tile, double zoom, bool render, bool ignoreZoom)
        {
            BuilderLayout pre = imageCache.SearchProject(tile.ProcessContext, zoom, ignoreZoom);
            if (render)
            {
                if (pre == null || pre.reasonMap != view.ConnectComponent)
                {
                    PdfRenderList renderedImage = view.Document.ConnectStub(view, tile.SelectMenuItem.namesID.Page);
                    if (renderedImage != null)
                    {
                        FreeAssistant(tile, renderedImage);
                    }
                }
            }
            return pre;
        }

        /// <summary>
        /// Starts at most one render per tile key. A running worker at the current zoom is left
        /// alone. A worker at another zoom is cancelled and replaced.
        /// </summary>
        internal void FreeAssistant(PageSet tile, PdfRenderList renderList)
        {
            double newTime = view.ConnectComponent;
            BuilderLayout pre = imageCache.SearchProject(tile.ProcessContext, newTime, true);
            if (pre == null || pre.reasonMap != newTime)
            {
                if (workers.ContainsKey(tile.ProcessContext))
                {
                    BookmarkManager worker = workers[tile.ProcessContext];
                    if (worker.DisposeGroup.reasonMap != newTime)
                    {
                        worker.ExtractStub();
                        bool removed = workers.Remove(tile.ProcessContext);
                    }
                }
                if (!workers.ContainsKey(tile.ProcessContext))
                {
                    object[] objects = new object[] { rendererFactory };
                    pre = new BuilderLayout(tile);
                    // The buffer has one int per pixel of the tile bounds, so it includes any
                    // border that BuilderLayout later strips.
                    pre.FreeAssistant = new int[(tile.logEnabled - tile.namesID) * (tile.dataHandle - tile.wrapperHeader)];
                    pre.reasonMap = newTime;
                    pre.ConnectStub(objects);

                    // The dpi argument is zoom * Dpi / 72, and the worker divides it by 100. A
                    // zoom of 100 at Dpi 72 therefore gives 100 and then a scale of 1.0.
                    BookmarkManager worker = new BookmarkManager(pre, newTime * view.Dpi / 72, view.GenerateStore, view.ChangeNetwork);
                    if (rendererFactory != null)
                    {
                        worker.EnableGroup = rendererFactory.CreateRenderer();
                    }
                    workers[tile.ProcessContext] = worker;
                    // The callback is attached before queuing, so the delegate is already set when
                    // the worker posts it.
                    worker.keywordsSet += CloseAspect;
                    bool queued = ThreadPool.QueueUserWorkItem(worker.SelectMenuItem, renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's SynchronizationContext after a worker posts itself. The worker is
        /// removed only if the dictionary still holds this same worker, so a replacement started
        /// for the same key survives. A finished result is cached and passed to the view; a
        /// cancelled one is disposed.
        /// </summary>
        private void CloseAspect(object state)
        {
            BookmarkManager worker = (BookmarkManager)state;
            worker.keywordsSet -= CloseAspect;
            int key = worker.DisposeGroup.windowEnabled.ProcessContext;
            BookmarkManager current;
            bool removed = workers.TryGetValue(key, out current) && current == worker && workers.Remove(key);
            if (!worker.reasonMap)
            {
                imageCache.EnablePackage(worker.DisposeGroup);
                view.CloseSolution(worker.DisposeGroup);
            }
            else
            {
                worker.DisposeGroup.DeleteDatabase();
            }
            // The worker drops its image reference; from here the cache or the disposal above owns
            // the image.
            worker.DisposeGroup = null;
            // Once no workers remain, the view is notified and cached tiles rendered at other
            // zooms are purged.
            if (workers.Count == 0)
            {
                view.EditDrive();
                imageCache.ProcessFile(view.ConnectComponent);
            }
        }

        /// <summary>
        /// Cancels every worker whose tile belongs to the given page index.
        /// </summary>
        internal void ClonePartition(int pageIndex)
        {
            foreach (KeyValuePair<int, BookmarkManager> load in workers)
            {
                if (load.Value.DisposeGroup.windowEnabled.UnregisterSymbol == pageIndex)
                {
                    load.Value.ExtractStub();
                }
            }
        }

        internal void DisposeGroup()
        {
            foreach (KeyValuePair<int, BookmarkManager> load in workers)
            {
                load.Value.ExtractStub();
            }
        }

        internal void EnableGroup(PageSet tile)
        {
            imageCache.IncreaseQueue(tile);
        }

        internal void ClearWindow()
        {
            imageCache.UnregisterForm();
        }
    }

    /// <summary>
    /// Renders one tile on a thread-pool thread. reasonMap is the cancel flag; it is volatile
    /// because ExtractStub sets it from another thread while the render runs.
    /// </summary>
    internal class BookmarkManager
    {
        private Dictionary<object, object> localResources;
        private Dictionary<object, object> sharedResources;
        private Rendering.PdfTileRenderer renderer;
        private double scale;
        internal volatile bool reasonMap;
        private SynchronizationContext syncContext;
        private BuilderLayout image;
        internal SendOrPostCallback keywordsSet;
        private Rendering.Core.IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        internal BookmarkManager(BuilderLayout image, double dpi, SynchronizationContext syncContext, Dictionary<object, object> resources)
        {
            // The incoming value is divided by 100 to get the renderer scale; see
            // ContextToken.FreeAssistant for the matching multiply.
            scale = dpi / 100;
            this.image = image;
            this.syncContext = syncContext;
            sharedResources = resources;
            localResources = new Dictionary<object, object>();
            settings = new PdfRendererSettings();
        }

        internal BuilderLayout DisposeGroup
        {
            get
            {
                return image;
            }
            set
            {
                image = value;
            }
        }

        internal Rendering.Core.IGraphicRenderer EnableGroup
        {
            get
            {
                return graphicRenderer;
            }
            set
            {
                graphicRenderer = value;
            }
        }

        internal PdfRenderList ClearWindow
        {
            get
            {
                return renderList;
            }
            set
            {
                renderList = value;
            }
        }

        internal PdfRendererSettings BatchBuildMenu
        {
            get
            {
                return settings;
            }
            set
            {
                settings = value;
            }
        }

        /// <summary>
        /// If the render has not started, the renderer is still null and only the flag is set.
        /// CloseAspect checks that flag and discards the result.
        /// </summary>
        internal void ExtractStub()
        {
            reasonMap = true;
            if (renderer != null)
            {
                renderer.CancelRendering();
            }
        }

        /// <summary>
        /// Thread-pool entry point; state is the page's render list. The bounding box is built from
        /// uriToken as x, y, x + width and y + height. Any exception is swallowed, so the
        /// completion callback is always posted with this worker as its state.
        /// </summary>
        internal void SelectMenuItem(object state)
        {
            PdfRenderList renderedImage = (PdfRenderList)state;
            PageSet tile = image.windowEnabled;
            renderer = new Rendering.PdfTileRenderer(0, 1);
            renderer.GraphicRenderer = graphicRenderer;
            try
            {
                settings.BackgroundColor = -1;
                renderer.RenderTile(image.windowEnabled.ProcessContext, image.FreeAssistant, new Rendering.Core.BoundingBox(tile.uriToken[0], tile.uriToken[1], tile.uriToken[0] + tile.uriToken[2], tile.uriToken[1] + tile.uriToken[3]), tile.optionsCount, tile.pathAvailable, tile.namesID, tile.wrapperHeader, tile.logEnabled - tile.namesID, tile.dataHandle - tile.wrapperHeader, scale, renderedImage, settings);
            }
            catch
            {
            }
            syncContext.Post(keywordsSet, this);
        }

        /// <summary>
        /// Alternate entry point that ignores its argument and renders the list stored through
        /// ClearWindow.
        /// </summary>
        internal void ProcessContext(object state)
        {
            SelectMenuItem(renderList);
        }
    }

    internal class SymbolFactory
    {
        internal int keywords;
        internal int valuesInitialized;

        internal SymbolFactory(int first, int second)
        {
            keywords = first;
            valuesInitialized = second;
        }
    }

    /// <summary>
    /// Orders layouts in ascending order of keywordsSet and returns 0 on ties, so an unstable sort
    /// such as List.Sort may reorder equal layouts.
    /// </summary>
    internal class FunctionHelper : IComparer<ViewLayout>
    {
        public int Compare(ViewLayout x, ViewLayout y)
        {
            if (x.keywordsSet < y.keywordsSet)
            {
                return -1;
            }
            else if (x.keywordsSet > y.keywordsSet)
            {
                return 1;
            }
            else
            {
                return 0;
            }
        }
    }
}
