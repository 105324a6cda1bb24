/*
 * Renders PDF pages for an Android view in two stages: a page is first turned into a render list,
 * and then 512-pixel tiles of that list are turned into bitmaps. MemoryProvider converts one page
 * and posts its completion back through a SynchronizationContext, and VectorList keeps the
 * resulting render lists per page. NodeSettings starts one SymbolSerializer per missing tile on
 * the thread pool. When that renderer posts back, its FunctionSet is stored in PartitionInvoker, a
 * tile cache keyed by page, row and column that discards tiles rendered at another scale.
 * SymbolDictionary maps a page's on-screen rectangle to page units, and Directory supplies strings
 * read from an embedded resource.
 */
namespace MivaFen.View.Xamarin.Android
{
	using System;
	using System.Collections.Generic;
	using System.Threading;
	using MivaFen;
	using MivaFen.Graphics;
	using MivaFen.Rendering;
    using MivaFen.Rendering.Core;

    internal class MemorySettings
	{
		private const string Version = "15.2.1";
		internal const string lastUserData = "15.2.1.0";
		/// <summary>
		/// Shares the value of the private Version constant, so the two always agree.
		/// </summary>
		internal const string lockHeader = Version;
	}

	/// <summary>
	/// Converts one page into a PdfRenderList. AttachView takes an object argument so it can run as
	/// a work item, and it reports back by posting nextColor with this provider as the state, so
	/// the callback reads ResolveReference and CloneImage from the provider itself.
	/// </summary>
	internal class MemoryProvider
	{
		private PdfPage page;
		private System.Threading.SynchronizationContext context;
		private PdfPageRenderer renderer;
		/// <summary>
		/// Volatile because DetachProject writes it and AttachView reads it, possibly on different
		/// threads.
		/// </summary>
		private volatile bool cancel;
		private PdfRenderList renderList;
		/// <summary>
		/// Posted after every AttachView run, whether the conversion succeeded, threw or was
		/// skipped; it must be assigned before AttachView is queued.
		/// </summary>
		internal System.Threading.SendOrPostCallback nextColor;

		/// <summary>
		/// A null factory leaves the renderer's own GraphicRenderer in place.
		/// </summary>
		internal MemoryProvider(PdfPage page, SynchronizationContext synchronizationContext, IGraphicRendererFactory factory)
		{
			this.page = page;
			this.context = synchronizationContext;
			this.renderer = new PdfPageRenderer(page);
			if (factory != null)
			{
				this.renderer.GraphicRenderer = factory.CreateRenderer();
			}
		}

		internal PdfPage DisconnectServer
		{
			get
			{
				return this.page;
			}
		}

		/// <summary>
		/// Reports whether DetachProject was called; a callback should check it before trusting
		/// ResolveReference.
		/// </summary>
		internal bool CloneImage
		{
			get
			{
				return this.cancel;
			}
		}

		/// <summary>
		/// Stays null if the provider was cancelled before conversion started or if the conversion
		/// threw.
		/// </summary>
		internal PdfRenderList ResolveReference
		{
			get
			{
				return this.renderList;
			}
		}

		/// <summary>
		/// Exceptions from the conversion are swallowed, so a null render list is the only sign of
		/// failure.
		/// </summary>
		internal void AttachView(object userState)
		{
			if (!this.cancel)
			{
				try
				{
					PdfRendererSettings rendererSettings = new PdfRendererSettings();
					rendererSettings.IsViewerContext = true;

					this.renderList = this.renderer.ConvertPageToRenderList(rendererSettings);
				}
				catch (Exception)
				{
				}
			}
            // Posting outside the cancel check gives the owner exactly one completion per call,
            // including for cancelled work.
            this.context.Post(nextColor, this);
        }

		/// <summary>
		/// Setting the flag first makes an AttachView that has not started yet skip the conversion
		/// entirely; a conversion already running is asked to stop.
		/// </summary>
		internal void DetachProject()
		{
			this.cancel = true;
			this.renderer.StopPageToRenderListConversion();
		}
	}

    /// <summary>
    /// Caches one render list per page. When an insert pushes the count past the capacity, the
    /// entry with the oldest access time is evicted.
    /// </summary>
    internal class VectorList
    {
        private int capacity;

        private Dictionary<PdfPage, CacheEntry> entries;

        internal VectorList()
        {
            this.capacity = 32;
            this.entries = new Dictionary<PdfPage, CacheEntry>();
        }

        /// <summary>
        /// Capacity is checked only when a new page is inserted, and each insert evicts at most one
        /// entry, so lowering it does not shrink the cache at once.
        /// </summary>
        internal int ChangeAssistant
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

        /// <summary>
        /// Updating a page already in the cache replaces its list and refreshes its time without
        /// any eviction. A new page is inserted first and then the oldest entry is removed. For
        /// example, with capacity 32, the 33rd page triggers a scan that removes the entry with the
        /// smallest tick count.
        /// </summary>
        internal void DisconnectPage(PdfPage page, PdfRenderList renderList)
        {
            System.DateTime now;

            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.RenderList = renderList;
                now = System.DateTime.Now;
                entry.LastAccessTicks = now.Ticks;
                return;
            }

            CacheEntry newEntry = new CacheEntry(renderList);
            now = System.DateTime.Now;
            newEntry.LastAccessTicks = now.Ticks;
            this.entries[page] = newEntry;
            if (this.entries.Count > this.capacity)
            {
                // Starting at long.MaxValue lets any real timestamp win. The strict comparison
                // keeps the first entry met among equal timestamps, which can happen within the
                // resolution of DateTime.Now.
                long oldestDate = long.MaxValue;
                PdfPage keyToRemove = null;
                using (Dictionary<PdfPage, CacheEntry>.Enumerator enumerator = this.entries.GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        KeyValuePair<PdfPage, CacheEntry> kvp = enumerator.Current;
                        if (kvp.Value.LastAccessTicks < oldestDate)
                        {
                            oldestDate = kvp.Value.LastAccessTicks;
                            keyToRemove = kvp.Key;
                        }
                    }
                }
                if (keyToRemove != null)
                {
                    this.entries.Remove(keyToRemove);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown page; a hit refreshes the timestamp, so reading counts as
        /// use for eviction.
        /// </summary>
        internal PdfRenderList ListVector(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (entries.ContainsKey(page))
            {
                CacheEntry entry = entries[page];
                entry.LastAccessTicks = System.DateTime.Now.Ticks;
                renderList = entry.RenderList;
            }
            return renderList;
        }

        internal void ConnectDomain(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                entries.Remove(page);
            }
        }

        internal void DisconnectServer()
        {
            entries.Clear();
        }

        /// <summary>
        /// A class rather than a struct, so the fields can be updated in place through the
        /// reference held by the dictionary.
        /// </summary>
        private class CacheEntry
        {
            internal PdfRenderList RenderList;

            internal long LastAccessTicks;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.RenderList = renderList;
            }
        }
    }

    /// <summary>
    /// Holds a byte table that the static constructor loads once from a manifest resource. The
    /// resource name is stored in base64 and decoded as UTF-8. CopyClient reads length-prefixed
    /// strings out of this table.
    /// </summary>
    internal class Directory
    {
        internal static byte[] containerToken;

        static Directory()
        {
            if (containerToken == null)
            {
                string @string = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] bytes = Convert.FromBase64String(@string);
                @string = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(@string);
                // CommandCollection.HidePackage drops the stream's header bytes and returns the
                // payload that the offsets index into.
                Directory.containerToken = CommandCollection.HidePackage(97L, manifestResourceStream);
            }
        }

        /// <summary>
        /// Reads a variable-length prefix at offset. If the top bit is clear, the byte itself is
        /// the length. If the bits are 10, the length is 14 bits over two bytes. Otherwise it is 30
        /// bits over four bytes. For example, a prefix byte of 10 gives a 10-byte payload starting
        /// at the next byte.
        /// </summary>
        internal static string CopyClient(int offset)
        {
            int num = 0;
            if ((Directory.containerToken[offset] & 128) == 0)
            {
                num = (int)Directory.containerToken[offset];
                offset++;
            }
            else if ((Directory.containerToken[offset] & 64) == 0)
            {
                // Masking with -129 clears only bit 7; bit 6 is already known to be 0 in this
                // branch.
                num = ((int)Directory.containerToken[offset] & -129) << 8;
                num |= (int)Directory.containerToken[offset + 1];
                offset += 2;
            }
            else
            {
                // Masking with -193 clears both flag bits, 7 and 6, before shifting into the top
                // byte.
                num = ((int)Directory.containerToken[offset] & -193) << 24;
                num |= (int)Directory.containerToken[offset + 1] << 16;
                num |= (int)Directory.containerToken[offset + 2] << 8;
                num |= (int)Directory.containerToken[offset + 3];
                offset += 4;
            }
            // A zero length returns the empty string without reading past the prefix.
            if (num < 1)
            {
                return string.Empty;
            }
            // num counts bytes and Encoding.Unicode is UTF-16, so a 10-byte payload yields 5
            // characters.
            string @string = System.Text.Encoding.Unicode.GetString(Directory.containerToken, offset, num);
            return @string;
        }
    }

    internal class CommandCollection
    {
        /// <summary>
        /// Skips three bytes and reads the fourth as a flag byte, then copies everything after it.
        /// If bit 5 of the flag byte is 0, every payload byte is bitwise inverted. It uses
        /// stream.Length and stream.Position, so the stream must be seekable.
        /// </summary>
        internal static byte[] HidePackage(long key, System.IO.Stream stream)
        {
            for (int i = 1; i < 4; i++)
            {
                int b = stream.ReadByte();
            }
            int num = stream.ReadByte();
            // Because the flag is complemented, the test below fires when bit 5 in the stored byte
            // is clear. At end of stream ReadByte returns -1, whose complement is 0, so no
            // inversion happens.
            num = ~num;
            byte[] array = new byte[stream.Length - stream.Position];
            stream.Read(array, 0, array.Length);
            if ((num & 32) != 0)
            {
                for (int j = 0; j < array.Length; j++)
                {
                    array[j] = (byte)~(int)array[j];
                }
            }
            return array;
        }
    }

    internal class BookmarkQueue
    {
        internal int containerToken;

        internal int lastUserData;

        /// <summary>
        /// Stores the two values in the order given.
        /// </summary>
        internal BookmarkQueue(int first, int second)
        {
            this.containerToken = first;
            this.lastUserData = second;
        }
    }

    /// <summary>
    /// Orders SymbolDictionary items by managerHandle, ascending. Comparing the values instead of
    /// subtracting them keeps the sign correct even when the difference would overflow int.
    /// </summary>
    internal class TeltanexType : IComparer<SymbolDictionary>
    {
        public int Compare(SymbolDictionary x, SymbolDictionary y)
        {
            if (x.managerHandle < y.managerHandle)
            {
                return -1;
            }
            if (x.managerHandle > y.managerHandle)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// A page placed on screen: containerToken and lastUserData are its left and top in pixels,
    /// lockHeader and firstKeywords its width and height, and cancelMap the visual page.
    /// parentGenerator holds the visible fraction computed by ToggleDrive, and managerHandle is the
    /// sort key used by TeltanexType.
    /// </summary>
    internal class SymbolDictionary
    {
        internal int containerToken;

        internal int lastUserData;

        internal int lockHeader;

        internal int firstKeywords;

        internal int previousQuery;

        internal int nextColor;

        internal double parentGenerator;

        internal int managerHandle;

        internal PdfVisualPage cancelMap;

        internal object parentVariable;

        internal SymbolDictionary(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.cancelMap = visualPage;
            this.containerToken = left;
            this.lastUserData = top;
            this.lockHeader = width;
            this.firstKeywords = height;
            this.previousQuery = 0;
            this.nextColor = 0;
        }

        /// <summary>
        /// Maps a client pixel to page units by linear scaling, with no vertical flip. Example:
        /// left 100, width 200 and page width 612 give clientX 200 → (100 / 200) × 612 = 306.
        /// </summary>
        internal PdfPoint DetachProject(double clientX, double clientY)
        {
            return new PdfPoint
            {
                X = (clientX - this.containerToken) / this.lockHeader * this.cancelMap.Page.Width,
                Y = (clientY - this.lastUserData) / this.firstKeywords * this.cancelMap.Page.Height
            };
        }

        /// <summary>
        /// Stores in parentGenerator the share of the page's area that lies inside the viewport
        /// given by left, top, width and height. Example: the page is at x 0 with width 400 and the
        /// viewport at x 100 with width 200, so 300 is capped to 200. The page is at y 50 with
        /// height 300 and the viewport at y 0 with height 200, so 300 is trimmed to 150. The result
        /// is 200 × 150 / (400 × 300) = 0.25.
        /// </summary>
        internal void ToggleDrive(double left, double top, double width, double height)
        {
            double num = 0.0;
            double num2 = 0.0;
            // The page starts left of the viewport, so the visible width runs from the viewport
            // edge to the page's right edge and cannot exceed the viewport width.
            if (this.containerToken < left)
            {
                num = (double)(this.containerToken + this.lockHeader) - left;
                if (num > width)
                {
                    num = width;
                }
            }
            else
            {
                // The page starts inside the viewport, so its full width counts unless it runs
                // past the viewport's right edge. The extents are not clamped below zero.
                num = (double)this.lockHeader;
                if ((double)this.containerToken - left + num > width)
                {
                    num = width - ((double)this.containerToken - left);
                }
            }
            if (this.lastUserData < top)
            {
                num2 = (double)(this.lastUserData + this.firstKeywords) - top;
                if (num2 > height)
                {
                    num2 = height;
                }
            }
            else
            {
                num2 = (double)this.firstKeywords;
                if ((double)this.lastUserData - top + num2 > height)
                {
                    num2 = height - ((double)this.lastUserData - top);
                }
            }
            this.parentGenerator = num * num2 / (double)(this.lockHeader * this.firstKeywords);
        }
    }

    /// <summary>
    /// One tile's pixel buffer together with the Android bitmap made from it. The renderer fills
    /// the buffer through ResolveReference, and ConnectDomain converts it once. previousQuery
    /// records the scale the tile was rendered at.
    /// </summary>
    internal class FunctionSet
    {
        private bool swapRedBlue;

        private global::Android.Graphics.Bitmap bitmap;

        internal DeviceContext lockHeader;

        private int[] pixels;

        internal double previousQuery;

        internal FunctionSet(DeviceContext tile)
        {
            this.lockHeader = tile;
        }

        /// <summary>
        /// On first access, builds an ARGB bitmap from the pixel buffer, swapping red and blue if
        /// requested. Its size comes from the tile bounds, previousHandler − cancelMap by
        /// childWindow − parentVariable. The buffer is then released, so ResolveReference returns
        /// null from that point on.
        /// </summary>
        internal global::Android.Graphics.Bitmap ConnectDomain
        {
            get
            {
                if (this.bitmap == null)
                {
                    int[] array = this.pixels;
                    if (this.swapRedBlue)
                    {
                        array = new int[this.pixels.Length];
                        for (int i = 0; i < this.pixels.Length; i++)
                        {
                            // Keeps alpha and green through the 0xFF00FF00 mask and swaps the
                            // other two bytes. For example, 0xFF112233 becomes 0xFF332211. The &
                            // 255 is needed because >> is an arithmetic shift on int.
                            array[i] = ((int)(this.pixels[i] & 4278255360L) | (this.pixels[i] >> 16 & 255 | this.pixels[i] << 16 & 16711680));
                        }
                    }
                    int num = this.lockHeader.previousHandler - this.lockHeader.cancelMap;
                    int num2 = this.lockHeader.childWindow - this.lockHeader.parentVariable;
                    this.bitmap = global::Android.Graphics.Bitmap.CreateBitmap(array, num, num2, global::Android.Graphics.Bitmap.Config.Argb8888);
                    this.pixels = null;
                }
                return this.bitmap;
            }
        }

        /// <summary>
        /// The swap is turned on when the first setting is non-null. NodeSettings passes its
        /// renderer factory here, so swapping happens exactly when a custom factory is set.
        /// </summary>
        internal void DisconnectServer(object[] settings)
        {
            this.swapRedBlue = (settings[0] != null);
        }

        /// <summary>
        /// Disposes the bitmap if one was created; a tile that was never converted has nothing to
        /// release.
        /// </summary>
        internal void CloneImage()
        {
            if (this.bitmap != null)
            {
                this.bitmap.Dispose();
            }
        }

        internal int[] ResolveReference
        {
            get
            {
                return this.pixels;
            }
            set
            {
                this.pixels = value;
            }
        }
    }

    /// <summary>
    /// A capacity-limited cache of rendered tiles keyed by DeviceContext.CheckDirectory, with a
    /// default of 32. It disposes the bitmaps of the tiles it replaces, evicts or drops because of
    /// a scale change, so callers must not keep using a FunctionSet after it leaves the cache.
    /// </summary>
    internal class PartitionInvoker
    {
        private int capacity;

        private System.Collections.Generic.Dictionary<int, CacheEntry> entries;

        internal PartitionInvoker()
        {
            this.capacity = 32;
            this.entries = new System.Collections.Generic.Dictionary<int, CacheEntry>();
        }

        internal int ChangeAssistant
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

        /// <summary>
        /// A tile with a key already in the cache replaces the old one, whose bitmap is disposed
        /// first. A new key is inserted and may push out the least recently used tile.
        /// </summary>
        internal void DisconnectPage(FunctionSet windowQuery)
        {
            if (this.entries.ContainsKey(windowQuery.lockHeader.CheckDirectory))
            {
                CacheEntry v = this.entries[windowQuery.lockHeader.CheckDirectory];
                v.Tile.CloneImage();
                v.Tile = windowQuery;
                System.DateTime utcNow = System.DateTime.Now;
                v.LastAccessTicks = utcNow.Ticks;
            }
            else
            {
                CacheEntry v = new CacheEntry(windowQuery);
                System.DateTime utcNow = System.DateTime.Now;
                v.LastAccessTicks = utcNow.Ticks;
                this.entries[windowQuery.lockHeader.CheckDirectory] = v;
                if (this.entries.Count > this.capacity)
                {
                    long value = long.MaxValue;
                    // Count exceeds capacity here, so the dictionary is not empty and the loop
                    // always assigns key from a real entry.
                    int key = 0;
                    foreach (System.Collections.Generic.KeyValuePair<int, CacheEntry> i in this.entries)
                    {
                        if (i.Value.LastAccessTicks < value)
                        {
                            value = i.Value.LastAccessTicks;
                            key = i.Key;
                        }
                    }
                    this.entries[key].Tile.CloneImage();
                    bool z = this.entries.Remove(key);
                }
            }
        }

        /// <summary>
        /// Returns the cached tile when its scale matches exactly or when forceReturn is set, and
        /// refreshes its time. A tile at another scale is disposed and removed, and null is
        /// returned. The | operator evaluates both operands.
        /// </summary>
        internal FunctionSet ListVector(int tileToken, double pageScale, bool forceReturn)
        {
            FunctionSet d = null;
            if (this.entries.ContainsKey(tileToken))
            {
                CacheEntry v = this.entries[tileToken];
                if (v.Tile.previousQuery == pageScale | forceReturn)
                {
                    System.DateTime utcNow = System.DateTime.Now;
                    v.LastAccessTicks = utcNow.Ticks;
                    d = v.Tile;
                }
                else
                {
                    v.Tile.CloneImage();
                    bool z = this.entries.Remove(tileToken);
                }
            }
            return d;
        }

        /// <summary>
        /// Removes the entry without calling CloneImage on its tile.
        /// </summary>
        internal void ConnectDomain(DeviceContext data)
        {
            if (this.entries.ContainsKey(data.CheckDirectory))
            {
                bool z = this.entries.Remove(data.CheckDirectory);
            }
        }

        /// <summary>
        /// Disposes every cached bitmap before clearing, so no tile keeps native memory once the
        /// cache is emptied.
        /// </summary>
        internal void DisconnectServer()
        {
            using (System.Collections.Generic.Dictionary<int, CacheEntry>.Enumerator enumerator = entries.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.Tile.CloneImage();
                }
            }
            entries.Clear();
        }

        /// <summary>
        /// Drops every tile whose scale differs from the given one. The keys are copied first
        /// because removing from a Dictionary while enumerating it throws.
        /// </summary>
        internal void CloneImage(double scale)
        {
            int[] array = new int[entries.Count];
            entries.Keys.CopyTo(array, 0);
            for (int i = 0; i < array.Length; i++)
            {
                CacheEntry entry = entries[array[i]];
                if (entry.Tile.previousQuery != scale)
                {
                    entry.Tile.CloneImage();
                    entries.Remove(array[i]);
                }
            }
        }

        private class CacheEntry
        {
            internal FunctionSet Tile;

            internal long LastAccessTicks;

            internal CacheEntry(FunctionSet tile)
            {
                this.Tile = tile;
            }
        }
    }

    /// <summary>
    /// Describes one 512-pixel tile of a page. cancelMap, parentVariable, previousHandler and
    /// childWindow are its left, top, right and bottom in pixels. nextLine holds the rendered
    /// area's x, y, width and height in pixels, and childQuery is the page rectangle in page units.
    /// rootValues is the rotation, and namesID is the part of the page this tile covers.
    /// </summary>
    internal class DeviceContext
    {
        internal const int containerToken = 512;

        internal const int lastUserData = 16;

        private SymbolDictionary page;

        private int key;

        private int pageIndex;

        private int row;

        private int column;

        internal bool managerHandle;

        internal int cancelMap;

        internal int parentVariable;

        internal int previousHandler;

        internal int childWindow;

        internal int[] nextLine;

        internal PdfStandardRectangle childQuery;

        internal int rootValues;

        internal PdfStandardRectangle namesID;

        internal DeviceContext(SymbolDictionary page, byte row, byte column)
        {
            this.page = page;
            this.pageIndex = ((int)page.cancelMap.ListVector);
            this.row = (int)row;
            this.column = (int)column;
            // Packs page, row and column into one key; row and column come in as bytes, so each
            // fits in 8 bits. Example: page 3, row 2, column 5 → 196608 + 512 + 5 = 197125.
            this.key = (this.pageIndex << 16) + ((int)row << 8) + (int)column;
        }

        internal SymbolDictionary QuoteForm
        {
            get
            {
                return this.page;
            }
            set
            {
                this.page = value;
            }
        }

        internal int CheckDirectory
        {
            get
            {
                return this.key;
            }
        }

        internal int UpdateToolbar
        {
            get
            {
                return this.pageIndex;
            }
        }

        internal int OrderXmlFile
        {
            get
            {
                return this.row;
            }
        }

        internal int NavigateAssembly
        {
            get
            {
                return this.column;
            }
        }

        /// <summary>
        /// Sets namesID to the part of childQuery covered by this tile for the given rotation. Each
        /// tile spans 512 pixels out of the rendered pixel width or height, and that fraction is
        /// applied along the page axis the rotation maps it to. Example at 0°: nextLine[2] 1024,
        /// page width 612 and column 1 give llx = LLX + 306 and urx = LLX + 612. Edges are clamped
        /// to childQuery.
        /// </summary>
        internal void RebuildNetwork(int rotation)
        {
            double llx = this.childQuery.LLX;
            double lly = this.childQuery.LLY;
            double urx = this.childQuery.URX;
            double ury = this.childQuery.URY;
            switch (rotation)
            {
                case 0:
                case 360:
                    llx = this.childQuery.LLX + (double)(this.column * 512) / (double)this.nextLine[2] * this.childQuery.Width;
                    urx = llx + 512.0 / (double)this.nextLine[2] * this.childQuery.Width;
                    if (urx > this.childQuery.URX)
                    {
                        urx = this.childQuery.URX;
                    }
                    // At 0° rows count down from the top edge (URY), since rows grow downward on
                    // screen while page y grows upward.
                    ury = this.childQuery.URY - (double)(this.row * 512) / (double)this.nextLine[3] * this.childQuery.Height;
                    lly = ury - 512.0 / (double)this.nextLine[3] * this.childQuery.Height;
                    if (lly < this.childQuery.LLY)
                    {
                        lly = this.childQuery.LLY;
                    }
                    break;
                case 90:
                case -270:
                    // At 90° rows advance along page x and use the pixel height nextLine[3], while
                    // columns advance up page y.
                    llx = this.childQuery.LLX + (double)(this.row * 512) / (double)this.nextLine[3] * this.childQuery.Width;
                    urx = llx + 512.0 / (double)this.nextLine[3] * this.childQuery.Width;
                    if (urx > this.childQuery.URX)
                    {
                        urx = this.childQuery.URX;
                    }
                    lly = this.childQuery.LLY + (double)(this.column * 512) / (double)this.nextLine[2] * this.childQuery.Height;
                    ury = lly + 512.0 / (double)this.nextLine[2] * this.childQuery.Height;
                    if (ury > this.childQuery.URY)
                    {
                        ury = this.childQuery.URY;
                    }
                    break;
                case 180:
                case -180:
                    urx = this.childQuery.URX - (double)(this.column * 512) / (double)this.nextLine[2] * this.childQuery.Width;
                    llx = urx - 512.0 / (double)this.nextLine[2] * this.childQuery.Width;
                    if (llx < this.childQuery.LLX)
                    {
                        llx = this.childQuery.LLX;
                    }
                    lly = this.childQuery.LLY + (double)(this.row * 512) / (double)this.nextLine[3] * this.childQuery.Height;
                    ury = lly + 512.0 / (double)this.nextLine[3] * this.childQuery.Height;
                    if (ury > this.childQuery.URY)
                    {
                        ury = this.childQuery.URY;
                    }
                    break;
                case 270:
                case -90:
                    ury = this.childQuery.URY - (double)(this.column * 512) / (double)this.nextLine[2] * this.childQuery.Height;
                    lly = ury - 512.0 / (double)this.nextLine[2] * this.childQuery.Height;
                    if (lly < this.childQuery.LLY)
                    {
                        lly = this.childQuery.LLY;
                    }
                    urx = this.childQuery.URX - (double)(this.row * 512) / (double)this.nextLine[3] * this.childQuery.Width;
                    llx = urx - 512.0 / (double)this.nextLine[3] * this.childQuery.Width;
                    if (llx < this.childQuery.LLX)
                    {
                        llx = this.childQuery.LLX;
                    }
                    break;
            }
            // For any rotation not listed, the rectangle stays the whole of childQuery.
            this.namesID = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        public override string ToString()
        {
            // The format string comes from the Directory table at offset 276, with page index, row
            // and column as arguments 0, 1 and 2.
            return string.Format(Directory.CopyClient(276), this.pageIndex, this.row, this.column);
        }
    }

    /// <summary>
    /// Coordinates tile rendering for a PdfCoreView. Finished tiles live in tileCache, and
    /// in-flight SymbolSerializer instances live in renderers, with at most one per tile key.
    /// Renders run on the thread pool and report back through AttachView on the view's
    /// synchronization context.
    /// </summary>
    internal class NodeSettings
    {
        private PdfCoreView view;

        private PartitionInvoker tileCache;

        private System.Collections.Generic.Dictionary<int, SymbolSerializer> renderers;

        private IGraphicRendererFactory rendererFactory;

        internal NodeSettings(PdfCoreView view)
        {
            this.view = view;
            this.tileCache = new PartitionInvoker();
            this.renderers = new System.Collections.Generic.Dictionary<int, SymbolSerializer>();
        }

        internal PartitionInvoker ListVector
        {
            get
            {
                return this.tileCache;
            }
        }

        internal IGraphicRendererFactory ConnectDomain
        {
            get
            {
                return this.rendererFactory;
            }
            set
            {
                this.rendererFactory = value;
            }
        }

        /// <summary>
        /// Only cancels renders for tiles no longer visible; the entries are removed when each
        /// render posts back, which also avoids changing the dictionary while enumerating it.
        /// </summary>
        internal void DisconnectServer(System.Collections.Generic.Dictionary<int, DeviceContext> visibleTiles)
        {
            foreach (System.Collections.Generic.KeyValuePair<int, SymbolSerializer> i in this.renderers)
            {
                if (!visibleTiles.ContainsKey(i.Key))
                {
                    i.Value.FormatDeployment();
                }
            }
        }

        /// <summary>
        /// Renders the tile if it is missing, and accepts a cached tile at any scale meanwhile.
        /// </summary>
        internal FunctionSet CloneImage(DeviceContext tile, double pageScale)
        {
            return CloneImage(tile, pageScale, true, true);
        }

        /// <summary>
        /// Returns whatever the cache holds now, which may be null or at an old scale. If the tile
        /// is missing or stale, it also starts a background render whose result arrives later
        /// through AttachView. If acceptAnyScale is false, the lookup itself disposes a stale tile.
        /// If the document returns no render list, nothing is started.
        /// </summary>
        internal FunctionSet CloneImage(DeviceContext tile, double pageScale, bool renderIfMissing, bool acceptAnyScale)
        {
            FunctionSet v = this.tileCache.ListVector(tile.CheckDirectory, pageScale, acceptAnyScale);
            if (renderIfMissing)
            {
                if (v == null || v.previousQuery != this.view.NavigateQueue)
                {
                    PdfRenderList renderList = this.view.Document.DisconnectServer(this.view, tile.QuoteForm.cancelMap.Page);
                    if (renderList != null)
                    {
                        ResolveReference(tile, renderList);
                    }
                }
            }
            return v;
        }

        internal void ResolveReference(DeviceContext tile, PdfRenderList renderList)
        {
            double scale = this.view.NavigateQueue;
            // forceReturn is true so a stale tile is not disposed by the lookup; the scale check
            // below decides instead.
            FunctionSet tileImage = this.tileCache.ListVector(tile.CheckDirectory, scale, true);
            if (tileImage == null || tileImage.previousQuery != scale)
            {
                // A render already running at the current scale is left alone, avoiding duplicate
                // work. One running at another scale is cancelled and dropped, so a fresh one can
                // start.
                if (this.renderers.ContainsKey(tile.CheckDirectory))
                {
                    SymbolSerializer runningRenderer = this.renderers[tile.CheckDirectory];
                    if (runningRenderer.ToggleDrive.previousQuery != scale)
                    {
                        runningRenderer.FormatDeployment();
                        bool x = this.renderers.Remove(tile.CheckDirectory);
                    }
                }
                if (!this.renderers.ContainsKey(tile.CheckDirectory))
                {
                    object[] userToken = new object[]
                    {
                        this.rendererFactory
                    };
                    tileImage = new FunctionSet(tile);
                    tileImage.ResolveReference = new int[(tile.previousHandler - tile.cancelMap) * (tile.childWindow - tile.parentVariable)];
                    tileImage.previousQuery = scale;
                    tileImage.DisconnectServer(userToken);
                    // The scale passed in is divided by 100 inside SymbolSerializer. Example:
                    // NavigateQueue 100 and Dpi 144 give 100 × 144 / 72 = 200, so the renderer
                    // scale is 2.0.
                    SymbolSerializer v = new SymbolSerializer(tileImage, scale * (double)this.view.Dpi / 72.0, this.view.PrintTemplate, this.view.SortStream);
                    if (this.rendererFactory != null)
                    {
                        v.RemoveDrive = this.rendererFactory.CreateRenderer();
                    }
                    this.renderers[tile.CheckDirectory] = v;
                    // The handler is subscribed before the item is queued, so the completion
                    // posted from the worker always finds it.
                    v.managerHandle += this.AttachView;
                    System.Threading.ThreadPool.QueueUserWorkItem(v.QuoteForm, renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's context once a render finishes, whether it completed, was cancelled
        /// or threw. A result that was not cancelled goes into the cache and the view is told about
        /// it; a cancelled result has its bitmap released. When no renders remain, the view is
        /// notified and tiles at other scales are purged.
        /// </summary>
        private void AttachView(object userState)
        {
            SymbolSerializer finishedRenderer = (SymbolSerializer)userState;
            finishedRenderer.managerHandle -= this.AttachView;
            int finishedKey = finishedRenderer.ToggleDrive.lockHeader.CheckDirectory;
            SymbolSerializer registered;
            // A cancelled renderer may already have been replaced by a newer one for the same key,
            // so the entry is removed only if it still refers to this instance.
            bool z = this.renderers.TryGetValue(finishedKey, out registered) && registered == finishedRenderer && this.renderers.Remove(finishedKey);
            if (!finishedRenderer.previousQuery)
            {
                this.tileCache.DisconnectPage(finishedRenderer.ToggleDrive);
                this.view.CleanXmlFile(finishedRenderer.ToggleDrive);
            }
            else
            {
                finishedRenderer.ToggleDrive.CloneImage();
            }
            // Clearing the reference detaches the tile from the finished renderer, since the cache
            // now owns or has disposed it.
            finishedRenderer.ToggleDrive = null;
            if (this.renderers.Count == 0)
            {
                this.view.ShowFile();
                this.tileCache.CloneImage(this.view.NavigateQueue);
            }
        }

        /// <summary>
        /// Cancels every render for one page; the entries leave the dictionary when each one posts
        /// back.
        /// </summary>
        internal void DetachProject(int pageIndex)
        {
            using (System.Collections.Generic.Dictionary<int, SymbolSerializer>.Enumerator enumerator = this.renderers.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    System.Collections.Generic.KeyValuePair<int, SymbolSerializer> current = enumerator.Current;
                    if (current.Value.ToggleDrive.lockHeader.UpdateToolbar == pageIndex)
                    {
                        current.Value.FormatDeployment();
                    }
                }
            }
        }

        internal void ToggleDrive()
        {
            using (System.Collections.Generic.Dictionary<int, SymbolSerializer>.Enumerator enumerator = this.renderers.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    enumerator.Current.Value.FormatDeployment();
                }
            }
        }

        internal void RemoveDrive(DeviceContext tile)
        {
            this.tileCache.ConnectDomain(tile);
        }

        internal void SplitPage()
        {
            this.tileCache.DisconnectServer();
        }
    }

    /// <summary>
    /// Renders one tile into its FunctionSet's pixel buffer on a worker thread, then posts
    /// managerHandle with itself as the state. The scale is stored divided by 100. previousQuery is
    /// the cancel flag that NodeSettings reads after completion.
    /// </summary>
    internal class SymbolSerializer
    {
        private System.Collections.Generic.Dictionary<object, object> resources;

        private System.Collections.Generic.Dictionary<object, object> sharedResources;

        private PdfTileRenderer tileRenderer;

        private double scale;

        internal volatile bool previousQuery;

        private System.Threading.SynchronizationContext context;

        private FunctionSet tile;

        internal System.Threading.SendOrPostCallback managerHandle;

        private IGraphicRenderer graphicRenderer;

        private PdfRenderList renderList;

        private PdfRendererSettings settings;

        internal SymbolSerializer(FunctionSet tile, double scale, System.Threading.SynchronizationContext context, System.Collections.Generic.Dictionary<object, object> sharedResources)
        {
            this.scale = scale / 100.0;
            this.tile = tile;
            this.context = context;
            this.sharedResources = sharedResources;
            this.resources = new global::System.Collections.Generic.Dictionary<object, object>();
            this.settings = new global::MivaFen.Rendering.PdfRendererSettings();
        }

        internal FunctionSet ToggleDrive
        {
            get
            {
                return this.tile;
            }
            set
            {
                this.tile = value;
            }
        }

        internal IGraphicRenderer RemoveDrive
        {
            get
            {
                return this.graphicRenderer;
            }
            set
            {
                this.graphicRenderer = value;
            }
        }

        internal PdfRenderList SplitPage
        {
            get
            {
                return this.renderList;
            }
            set
            {
                this.renderList = value;
            }
        }

        internal PdfRendererSettings RebuildAspect
        {
            get
            {
                return this.settings;
            }
            set
            {
                this.settings = value;
            }
        }

        /// <summary>
        /// If QuoteForm has not yet created tileRenderer, only the flag is set and the render still
        /// runs; NodeSettings then discards its result.
        /// </summary>
        internal void FormatDeployment()
        {
            this.previousQuery = true;
            if (this.tileRenderer != null)
            {
                this.tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Builds a PdfTileRenderer and renders the tile into its pixel array. The bounding box is
        /// nextLine's x and y to x + width and y + height, and the same scale is used on both axes.
        /// Exceptions are swallowed so that the completion below is always posted.
        /// </summary>
        internal void QuoteForm(object userState)
        {
            PdfRenderList list = (PdfRenderList)userState;
            DeviceContext tileInfo = this.tile.lockHeader;
            this.tileRenderer = new PdfTileRenderer(0, 1);
            this.tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                // The unchecked cast gives −1, every ARGB channel at 255, which is opaque white
                // behind the page content.
                this.settings.BackgroundColor = unchecked((int)4294967295u);
                this.tileRenderer.RenderTile(this.tile.lockHeader.CheckDirectory, this.tile.ResolveReference, new BoundingBox(tileInfo.nextLine[0], tileInfo.nextLine[1], (tileInfo.nextLine[0] + tileInfo.nextLine[2]), (tileInfo.nextLine[1] + tileInfo.nextLine[3])), tileInfo.childQuery, tileInfo.rootValues, tileInfo.cancelMap, tileInfo.parentVariable, (tileInfo.previousHandler - tileInfo.cancelMap), (tileInfo.childWindow - tileInfo.parentVariable), this.scale, this.scale, list, this.settings);
            }
            catch
            {
            }
            // Posted even after a failure, so NodeSettings always removes this renderer from its
            // dictionary.
            this.context.Post(this.managerHandle, this);
        }

        /// <summary>
        /// Renders the list held in SplitPage, ignoring the state argument.
        /// </summary>
        internal void CheckDirectory(object userState)
        {
            this.QuoteForm(this.renderList);
        }
    }
}
