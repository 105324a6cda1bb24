/*
 * Supports a PDF page viewer on macOS. A per-page work item converts a page to a render list and
 * then posts the result back through a SynchronizationContext. A capacity-bound cache keeps render
 * lists per page and evicts the least recently touched one. A rectangle type maps view coordinates
 * to page coordinates and measures how much of a page is visible, with a comparer ordering those
 * rectangles by an integer key, and another type turns a packed int pixel array into a
 * CoreGraphics image. A pair of static helpers loads an embedded resource once, optionally
 * bit-inverts its bytes, and reads length-prefixed UTF-16 strings from it by offset.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Resources;
using System.Threading;
using Foundation;
using CoreGraphics;
using ObjCRuntime;
using AppKit;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Holds only version string constants and has no behavior.
    /// </summary>
    internal class EmulatorQueue
    {
        private const string productVersion = "13.2.2";
        internal const string sessionMap = "13.2.2.0";
        internal const string versionInitialized = "13.2.2";
        public EmulatorQueue() { }
    }
}
namespace MivaFen.View.Xamarin.Mac
{
    internal class WindowToken
    {
        private PdfPage page;
        private SynchronizationContext syncContext;
        private Rendering.PdfPageRenderer renderer;
        /// <summary>
        /// Volatile so that a cancel set on one thread is seen by DisableDisk running on another.
        /// </summary>
        private volatile bool cancelled;
        private Rendering.PdfRenderList renderList;
        /// <summary>
        /// Callback posted when DisableDisk finishes; it must be assigned before DisableDisk runs,
        /// and it receives this token as its state.
        /// </summary>
        internal SendOrPostCallback firstCancel;
        /// <summary>
        /// Each token gets its own renderer; when a factory is given, its renderer replaces
        /// GraphicRenderer, otherwise GraphicRenderer is left as PdfPageRenderer set it.
        /// </summary>
        internal WindowToken(PdfPage page, SynchronizationContext syncContext, Rendering.Core.IGraphicRendererFactory rendererFactory)
        {
            this.page = page;
            this.syncContext = syncContext;
            this.renderer = new Rendering.PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.renderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }
        internal PdfPage TestFile
        {
            get { return page; }
        }
        internal bool SaveCommand
        {
            get { return cancelled; }
        }
        /// <summary>
        /// Null until DisableDisk completes a conversion, and it stays null if the conversion threw
        /// or was cancelled before it started.
        /// </summary>
        internal Rendering.PdfRenderList AllocateTeltanex
        {
            get { return renderList; }
        }
        /// <summary>
        /// Converts the page to a render list unless cancelled, then posts firstCancel to the saved
        /// context in every case, so the callback runs on success, cancel and failure alike and
        /// must check SaveCommand and AllocateTeltanex itself.
        /// </summary>
        internal void DisableDisk(object state)
        {
            if (!cancelled)
            {
                try
                {
                    Rendering.PdfRendererSettings settings = new Rendering.PdfRendererSettings();
                    settings.IsViewerContext = true;
                    renderList = renderer.ConvertPageToRenderList();
                }
                catch (System.Exception)
                { }
            }
            syncContext.Post(firstCancel, this);
        }
        /// <summary>
        /// The flag stops a conversion in DisableDisk that has not yet started, and
        /// StopPageToRenderListConversion is asked to halt one already in progress.
        /// </summary>
        internal void ListImage()
        {
            cancelled = true;
            renderer.StopPageToRenderListConversion();
        }
    }
}
namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Caches render lists by page with a default capacity of 32, stamping entries with
    /// DateTime.Now ticks; reads through CleanControl refresh the stamp too, so eviction follows
    /// least recent use.
    /// </summary>
    internal class MethodConverter
    {
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> cache;
        internal MethodConverter()
        {
            capacity = 32;
            cache = new Dictionary<PdfPage, CacheEntry>();
        }
        internal int UpdateSolution
        {
            get { return capacity; }
            set { capacity = value; }
        }
        /// <summary>
        /// Storing for a page already present replaces its render list and refreshes its stamp
        /// without any eviction.
        /// </summary>
        internal void LoadBitmap(PdfPage page, Rendering.PdfRenderList renderList)
        {
            DateTime now;
            if (this.cache.ContainsKey(page))
            {
                CacheEntry existing = this.cache[page];
                existing.renderList = renderList;
                now = DateTime.Now;
                existing.lastAccess = now.Ticks;
                return;
            }
            CacheEntry entry = new CacheEntry(renderList);
            now = DateTime.Now;
            entry.lastAccess = now.Ticks;
            this.cache[page] = entry;
            // Only one entry is evicted per insert, so lowering UpdateSolution below the current
            // count shrinks the cache only as new pages arrive. Example: at capacity 32 with 32
            // entries, a 33rd insert scans all 33 and removes the smallest stamp; the strict
            // comparison keeps the first one found on ties.
            if (this.cache.Count > this.capacity)
            {
                long oldestAccess = long.MaxValue;
                PdfPage oldestPage = null;
                foreach (KeyValuePair<PdfPage, CacheEntry> pair in this.cache)
                {
                    if (pair.Value.lastAccess < oldestAccess)
                    {
                        oldestAccess = pair.Value.lastAccess;
                        oldestPage = pair.Key;
                    }
                }
                if (oldestPage != null)
                {
                    this.cache.Remove(oldestPage);
                }
            }
        }
        /// <summary>
        /// Returns null for a page not cached; a hit marks the entry as just used, moving it to the
        /// back of the eviction order.
        /// </summary>
        internal Rendering.PdfRenderList CleanControl(PdfPage page)
        {
            Rendering.PdfRenderList result = null;
            if (cache.ContainsKey(page))
            {
                CacheEntry entry = cache[page];
                entry.lastAccess = DateTime.Now.Ticks;
                result = entry.renderList;
            }
            return result;
        }
        /// <summary>
        /// Removing a page that is not cached does nothing.
        /// </summary>
        internal void BuildTemplate(PdfPage page)
        {
            if (cache.ContainsKey(page))
            {
                cache.Remove(page);
            }
        }
        internal void TestFile()
        {
            cache.Clear();
        }
        private class CacheEntry
        {
            internal Rendering.PdfRenderList renderList;
            internal long lastAccess;
            internal CacheEntry(Rendering.PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
namespace MivaFen.View.Xamarin.Mac
{
    internal class MethodInvoker
    {
        internal static byte[] lineInstance;
        /// <summary>
        /// Runs once before the class is first used. It decodes the resource name from Base64 and
        /// UTF-8, reads the matching manifest resource of this assembly through
        /// OptionsTree.SelectReference, and keeps the bytes for every later SaveOptions call. If no
        /// such resource exists, the stream is null and the type fails to initialize.
        /// </summary>
        static MethodInvoker()
        {
            if (lineInstance == null)
            {
                string resourceName;
                resourceName = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLk1hYyQ=";
                byte[] nameBytes;
                nameBytes = System.Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);
                System.IO.Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                lineInstance = OptionsTree.SelectReference(97L, stream);
            }
        }
        /// <summary>
        /// Reads one string at a byte offset in the loaded table. A clear top bit in the first byte
        /// means a one-byte length of 0 to 127. Top bits 10 mean two bytes holding a 14-bit length,
        /// and top bits 11 mean four bytes holding a 30-bit length. The length counts bytes of
        /// UTF-16 little-endian text that follow the prefix.
        /// </summary>
        internal static string SaveOptions(int offset)
        {
            int length = 0;
            if ((MethodInvoker.lineInstance[offset] & 0x80) == 0)
            {
                length = MethodInvoker.lineInstance[offset];
                offset++;
            }
            else if ((MethodInvoker.lineInstance[offset] & 0x40) == 0)
            {
                // Example: bytes 0x81 0x02 give (0x01 << 8) | 0x02 = 258 bytes, that is 129
                // characters, starting two bytes after the prefix.
                length = ((MethodInvoker.lineInstance[offset] & ~0x80) << 8);
                length |= MethodInvoker.lineInstance[offset + 1];
                offset += 2;
            }
            else
            {
                length = ((MethodInvoker.lineInstance[offset] & ~0xc0) << 24);
                length |= MethodInvoker.lineInstance[offset + 1] << 16;
                length |= MethodInvoker.lineInstance[offset + 2] << 8;
                length |= MethodInvoker.lineInstance[offset + 3];
                offset += 4;
            }
            // A zero length yields an empty string without reading any data after the prefix.
            if (length < 1)
            {
                return string.Empty;
            }
            string text = Encoding.Unicode.GetString(MethodInvoker.lineInstance, offset, length);
            return text;
        }
    }
}
namespace MivaFen.View.Xamarin.Mac
{
    internal class OptionsTree
    {
        /// <summary>
        /// Skips three bytes, reads the fourth as a flag byte and complements it, then reads the
        /// rest of the stream into an array. When bit 0x20 of the complemented flag is set, every
        /// data byte is bit-inverted; for example, a flag byte 0xDF complements to 0xFF20, so
        /// inversion happens. Reading stream.Length requires a seekable stream.
        /// </summary>
        internal static byte[] SelectReference(long key, System.IO.Stream stream)
        {
            int i = 0;
            for (i = 1; i < 4; i++)
            {
                stream.ReadByte();
            }
            ushort flags;
            flags = (ushort) stream.ReadByte();
            flags = (ushort)~flags;
            byte[] data;
            data = new byte[stream.Length - stream.Position];
            stream.Read(data, 0, data.Length);
            if ((flags & 0x20) != 0)
            {
                for (int j = 0; j < data.Length; j++)
                {
                    data[j] = (byte) ~data[j];
                }
            }
            return data;
        }
    }
}

namespace MivaFen.View.Xamarin.Mac
{
    internal class ActionDesigner : System.Collections.Generic.IComparer<BookmarkDesigner>
    {
        /// <summary>
        /// Orders rectangles by timerMap ascending; equal keys compare as 0, so List.Sort, being
        /// unstable, leaves no set order among them.
        /// </summary>
        public int Compare(BookmarkDesigner x, BookmarkDesigner y)
        {
            if (x.timerMap < y.timerMap)
            {
                return -1;
            }
            else if (x.timerMap > y.timerMap)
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
namespace MivaFen.View.Xamarin.Mac
{
    internal class BookmarkDesigner
    {
        internal int lineInstance;
        internal int sessionMap;
        internal int versionInitialized;
        internal int messageLength;
        internal int uriCount;
        internal int firstCancel;
        internal double logInstance;
        internal int timerMap;
        internal PdfVisualPage propStoreCollection;
        internal object managerAvailable;
        /// <summary>
        /// Stores the rectangle a page occupies in view coordinates as x, y, width and height;
        /// uriCount and firstCancel start at zero.
        /// </summary>
        internal BookmarkDesigner(PdfVisualPage page, int x, int y, int width, int height)
        {
            propStoreCollection = page;
            this.lineInstance = x;
            this.sessionMap = y;
            this.versionInitialized = width;
            this.messageLength = height;
            this.uriCount = 0;
            firstCancel = 0;
        }
        /// <summary>
        /// Maps a view point to page units by taking its fraction across the rectangle and scaling
        /// by the page size. Example: x 100, width 200, page width 612 and view x 200 give (200 -
        /// 100) / 200 * 612 = 306.
        /// </summary>
        internal Graphics.PdfPoint ListImage(double x, double y)
        {
            return new Graphics.PdfPoint()
            {
                X = (x - this.lineInstance) / versionInitialized * propStoreCollection.Page.Width,
                Y = (y - this.sessionMap) / messageLength * propStoreCollection.Page.Height,
            };
        }
        /// <summary>
        /// Sets logInstance to the fraction of the rectangle's area inside the viewport given by
        /// left, top, width and height, clipping each axis separately. Example: a rectangle at x 50
        /// with width 100 against a viewport at left 0 with width 80 starts inside but overruns, so
        /// the visible width is 80 - 50 = 30; with full height visible the fraction is 0.3.
        /// </summary>
        internal void NavigateBuilder(double left, double top, double width, double height)
        {
            double visibleWidth = 0;
            double visibleHeight = 0;
            if (this.lineInstance < left)
            {
                visibleWidth = this.lineInstance + this.versionInitialized - left;
                if (visibleWidth > width)
                {
                    visibleWidth = width;
                }
            }
            else
            {
                visibleWidth = this.versionInitialized;
                if (this.lineInstance - left + visibleWidth > width)
                {
                    visibleWidth = width - (this.lineInstance - left);
                }
            }
            if (this.sessionMap < top)
            {
                visibleHeight = this.sessionMap + this.messageLength - top;
                if (visibleHeight > height)
                {
                    visibleHeight = height;
                }
            }
            else
            {
                visibleHeight = this.messageLength;
                if (this.sessionMap - top + visibleHeight > height)
                {
                    visibleHeight = height - (this.sessionMap - top);
                }
            }
            // A zero rectangle width or height makes this a floating-point division by zero,
            // giving NaN or infinity instead of throwing.
            logInstance = (visibleWidth * visibleHeight) / (this.versionInitialized * this.messageLength);
        }
    }
}
namespace MivaFen.View.Xamarin.Mac
{
    internal class TextFileAttribute
    {
        private bool reversedOrder;
        private CGImage image;
        internal DialogSet versionInitialized;
        private int[] pixels;
        internal double uriCount;
        internal TextFileAttribute(DialogSet owner)
        {
            versionInitialized = owner;
        }
        /// <summary>
        /// Builds the image once and caches it, and pixels is released after the build, so
        /// AllocateTeltanex must be set and TestFile called before the first read. When timerMap is
        /// false, a one-pixel border is dropped on every side; for example, a 10 by 10 source gives
        /// an 8 by 8 image.
        /// </summary>
        internal CGImage BuildTemplate
        {
            get
            {
                if (image == null)
                {
                    int stride = versionInitialized.nodeID - versionInitialized.propStoreCollection;
                    int rows = versionInitialized.childFilter - versionInitialized.managerAvailable;
                    int width = stride;
                    int height = rows;
                    if (!versionInitialized.timerMap)
                    {
                        width = stride - 2;
                        height = rows - 2;
                    }
                    int pixel = 0;
                    int index = 0;
                    byte[] buffer = new byte[width * height * 4];
                    // Each int becomes four bytes. Normally the high byte comes first with alpha
                    // first; with reversedOrder the low byte comes first with alpha last. For
                    // example, 0x11223344 becomes 11 22 33 44 or 44 33 22 11.
                    CoreGraphics.CGImageAlphaInfo alphaInfo = reversedOrder ? CGImageAlphaInfo.Last : CGImageAlphaInfo.First;
                    if (versionInitialized.timerMap)
                    {
                        for (int row = 0; row < height; row++)
                        {
                            for (int col = 0; col < width; col++)
                            {
                                // Rows are written bottom-up, so source row 0 lands in the last
                                // image row, flipping the picture vertically.
                                index = (height - 1 - row) * width + col;
                                pixel = pixels[row * stride + col];
                                if (reversedOrder)
                                {
                                    buffer[index * 4 + 3] = (byte)((pixel & 0xFF000000) >> 24);
                                    buffer[index * 4 + 2] = (byte)((pixel & 0x00FF0000) >> 16);
                                    buffer[index * 4 + 1] = (byte)((pixel & 0x0000FF00) >> 8);
                                    buffer[index * 4] = (byte)(pixel & 0x000000FF);
                                }
                                else
                                {
                                    buffer[index * 4] = (byte)((pixel & 0xFF000000) >> 24);
                                    buffer[index * 4 + 1] = (byte)((pixel & 0x00FF0000) >> 16);
                                    buffer[index * 4 + 2] = (byte)((pixel & 0x0000FF00) >> 8);
                                    buffer[index * 4 + 3] = (byte)(pixel & 0x000000FF);
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int row = 1; row <= height; row++)
                        {
                            for (int col = 1; col <= width; col++)
                            {
                                index = (height - row) * width + col - 1;
                                // Source indices still use the full stride, starting one row and
                                // one column in to skip the border.
                                pixel = pixels[row * stride + col];
                                if (reversedOrder)
                                {
                                    buffer[index * 4 + 3] = (byte)((pixel & 0xFF000000) >> 24);
                                    buffer[index * 4 + 2] = (byte)((pixel & 0x00FF0000) >> 16);
                                    buffer[index * 4 + 1] = (byte)((pixel & 0x0000FF00) >> 8);
                                    buffer[index * 4] = (byte)(pixel & 0x000000FF);
                                }
                                else
                                {
                                    buffer[index * 4] = (byte)((pixel & 0xFF000000) >> 24);
                                    buffer[index * 4 + 1] = (byte)((pixel & 0x00FF0000) >> 16);
                                    buffer[index * 4 + 2] = (byte)((pixel & 0x0000FF00) >> 8);
                                    buffer[index * 4 + 3] = (byte)(pixel & 0x000000FF);
                                }
                            }
                        }
                    }
                    CoreGraphics.CGDataProvider provider = new CoreGraphics.CGDataProvider(buffer, 0, buffer.Length);
                    image = new CoreGraphics.CGImage(width, height, 8, 32, width * 4, CoreGraphics.CGColorSpace.CreateDeviceRGB(), alphaInfo, provider, null, false, CGColorRenderingIntent.Default);
                    pixels = null;
                }
                return image;
            }
        }
        /// <summary>
        /// Reversed byte order is chosen whenever the first argument is non-null, whatever its
        /// value; it only affects an image not yet built.
        /// </summary>
        internal void TestFile(object[] args)
        {
            this.reversedOrder = args[0] != null;
        }
        /// <summary>
        /// Releases the native image if one was built.
        /// </summary>
        internal void SaveCommand()
        {
            if (image != null)
            {
                image.Dispose();
            }
        }
        internal int[] AllocateTeltanex
        {
            get { return pixels; }
            set { pixels = value; }
        }
    }
}
