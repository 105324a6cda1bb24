/*
 * Implements tiled page rendering for a document view, along with the caches and a stream decoder
 * it uses. ConfigResolver places one page inside the view and maps view coordinates to page
 * coordinates, and ClientDesigner divides such a page into 512-pixel tiles, each with its
 * page-space rectangle. ConfigSerializer serves tile bitmaps (TextFileType) from an LRU-style
 * cache (OutlineAttribute) or queues a LineEventArgs render task on the thread pool. Each task
 * renders into a pinned pixel array and posts its completion back through a
 * SynchronizationContext, where the result is cached or discarded. XmlFileScope keeps a similar
 * timestamp cache of render lists per page, and MethodInfo turns a byte stream into a byte array,
 * optionally after DES decryption and deflate decompression.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using MivaFen;
using MivaFen.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.View.Win
{
    /// <summary>
    /// Contains only three string constants.
    /// </summary>
    internal class ComponentInvoker
    {
        private const string assemblyFileVersion = "14.0.3";
        internal const string caption = "14.0.3.0";
        internal const string previousKeywords = "14.0.3";
    }

    /// <summary>
    /// Stores two integers, set once by the constructor.
    /// </summary>
    class GroupEditor
    {
        internal int windowInstance;
        internal int caption;

        internal GroupEditor(int first, int second)
        {
            this.windowInstance = first;
            this.caption = second;
        }
    }

    /// <summary>
    /// Caches one PdfRenderList per PdfPage, up to a capacity. When an insert pushes the count over
    /// the capacity, the entry with the oldest access time is evicted.
    /// </summary>
    internal class XmlFileScope
    {
        private class CacheEntry
        {
            internal PdfRenderList renderList;
            /// <summary>
            /// DateTime.Now ticks from the last store or lookup of this entry; the smallest value
            /// marks the eviction victim.
            /// </summary>
            internal long lastAccess;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }

        /// <summary>
        /// Maximum number of entries. It defaults to 32 and can be changed through ResolveAssembly,
        /// but lowering it evicts nothing until the next insert of a new page.
        /// </summary>
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        internal XmlFileScope()
        {
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int ResolveAssembly
        {
            get { return capacity; }
            set { capacity = value; }
        }

        /// <summary>
        /// Stores or replaces the render list for a page and refreshes its timestamp. A replacement
        /// never evicts; only a new key can push the count past capacity.
        /// </summary>
        internal void SelectFunction(PdfPage page, PdfRenderList renderList)
        {
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.renderList = renderList;
                entry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(renderList);
                entry.lastAccess = DateTime.Now.Ticks;
                this.entries[page] = entry;
                // At most one entry is removed per insert, so after a capacity decrease the count
                // shrinks by one per new page rather than all at once.
                if (this.entries.Count > this.capacity)
                {
                    long value = long.MaxValue;
                    PdfPage key = null;
                    // Linear scan for the smallest timestamp; the strict comparison keeps the
                    // first entry found when timestamps tie.
                    foreach (KeyValuePair<PdfPage, CacheEntry> kvp in this.entries)
                    {
                        if (kvp.Value.lastAccess < value)
                        {
                            value = kvp.Value.lastAccess;
                            key = kvp.Key;
                        }
                    }
                    if (key != null)
                    {
                        this.entries.Remove(key);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the cached render list, or null when the page is absent. A hit also refreshes
        /// the timestamp, which protects the entry from the next eviction.
        /// </summary>
        internal PdfRenderList DisconnectAspect(PdfPage page)
        {
            PdfRenderList renderList = null;
            if (this.entries.ContainsKey(page))
            {
                CacheEntry entry = this.entries[page];
                entry.lastAccess = DateTime.Now.Ticks;
                renderList = entry.renderList;
            }
            return renderList;
        }

        /// <summary>
        /// Drops one page's entry if present; an absent page is ignored.
        /// </summary>
        internal void DisposeSelection(PdfPage page)
        {
            if (this.entries.ContainsKey(page))
            {
                this.entries.Remove(page);
            }
        }

        /// <summary>
        /// Empties the cache; the render lists are not otherwise released here.
        /// </summary>
        internal void SelectComponent()
        {
            this.entries.Clear();
        }
    }

    /// <summary>
    /// Orders ConfigResolver layouts by parentMessage, ascending. Equal keys compare as 0, so their
    /// relative order after a sort is unspecified.
    /// </summary>
    internal class ControlService : IComparer<ConfigResolver>
    {

        public int Compare(ConfigResolver x, ConfigResolver y)
        {
            if (x.parentMessage < y.parentMessage)
            {
                return -1;
            }
            else if (x.parentMessage > y.parentMessage)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>
    /// Places one visual page in the view. windowInstance and caption are its left and top,
    /// previousKeywords and sessionInstance are its width and height, and categoryID is the page
    /// being shown.
    /// </summary>
    internal class ConfigResolver
    {

        internal int windowInstance;
        internal int caption;
        internal int previousKeywords;
        internal int sessionInstance;
        internal int captionCollection;
        internal int childName;
        /// <summary>
        /// Fraction of this page's area inside the area last passed to UncheckDirectory: 1.0 when
        /// the page is fully inside.
        /// </summary>
        internal double lineInstance;
        /// <summary>
        /// Sort key used by ControlService.
        /// </summary>
        internal int parentMessage;
        internal PdfVisualPage categoryID;
        internal object lastNode;

        internal ConfigResolver(PdfVisualPage visualPage, int left, int top, int width, int height)
        {
            this.categoryID = visualPage;
            this.windowInstance = left;
            this.caption = top;
            this.previousKeywords = width;
            this.sessionInstance = height;

            this.captionCollection = 0;
            this.childName = 0;
        }

        /// <summary>
        /// Maps a view point to page units by scaling its offset from the page's left/top to the
        /// page size. For example, with left 100, width 200 and page width 612, x = 200 gives (200
        /// - 100) / 200 * 612 = 306.
        /// </summary>
        internal PdfPoint PrintLine(double x, double y)
        {
            PdfPoint point = new PdfPoint();
            point.X = (x - this.windowInstance) / previousKeywords * this.categoryID.Page.Width;
            point.Y = (y - this.caption) / this.sessionInstance * this.categoryID.Page.Height;

            return point;
        }

        /// <summary>
        /// Computes lineInstance, the share of the page's area that overlaps the rectangle given in
        /// view coordinates, by clipping width and height separately. For example, take a page at
        /// left 100, width 200 and a viewport at left 0, width 250: the page does not start left of
        /// the viewport, and 100 + 200 exceeds 250, so the visible width is 250 - 100 = 150.
        /// </summary>
        internal void UncheckDirectory(double left, double top, double width, double height)
        {
            double visibleWidth = 0.0;
            double visibleHeight = 0.0;

            // Page starts left of the area: the visible part runs from the area's left edge to the
            // page's right edge, capped at the area's width.
            if (this.windowInstance < left)
            {
                visibleWidth = this.windowInstance + this.previousKeywords - left;
                if (visibleWidth > width)
                {
                    visibleWidth = width;
                }
            }
            else
            {
                // Page starts inside the area: its full width counts unless its right edge passes
                // the area's right edge.
                visibleWidth = this.previousKeywords;
                if (this.windowInstance - left + visibleWidth > width)
                {
                    visibleWidth = width - (this.windowInstance - left);
                }
            }

            if (this.caption < top)
            {
                visibleHeight = this.caption + this.sessionInstance - top;
                if (visibleHeight > height)
                {
                    visibleHeight = height;
                }
            }
            else
            {
                visibleHeight = this.sessionInstance;
                if (this.caption - top + visibleHeight > height)
                {
                    visibleHeight = height - (this.caption - top);
                }
            }

            // Visible area divided by page area. Nothing is clamped, so a page lying entirely
            // outside the area on one axis yields zero or a negative value.
            this.lineInstance = (visibleWidth * visibleHeight) / (this.previousKeywords * this.sessionInstance);
        }
    }

    /// <summary>
    /// Reads a byte stream into an array, optionally decrypting it with DES and decompressing it
    /// with deflate. Header flags inside the stream select these steps.
    /// </summary>
    internal class MethodInfo
    {

        /// <summary>
        /// Guards the two static buffers, which every call through CheckTemplate reuses.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        private static readonly MemoryStream decryptBuffer;
        private static readonly MemoryStream inflateBuffer;

        private static readonly byte reserved;

        static MethodInfo()
        {
            decryptBuffer = null;
            inflateBuffer = null;
            decryptCapacity = int.MaxValue;
            inflateCapacity = int.MinValue;
            decryptBuffer = new MemoryStream(0);
            inflateBuffer = new MemoryStream(0);
            syncRoot = new object();
        }

        /// <summary>
        /// Returns the assembly's full name up to its first comma; for example, "Foo, Version=..."
        /// becomes "Foo".
        /// </summary>
        private static string GetAssemblyShortName(Assembly assembly)
        {
            string strongAssemblyName = assembly.FullName;
            int iPos = strongAssemblyName.IndexOf(',');
            if (iPos >= 0)
            {
                strongAssemblyName = strongAssemblyName.Substring(0, iPos);
            }
            return strongAssemblyName;
        }

        /// <summary>
        /// Extracts the public key token from the assembly's full name as 8 bytes. It returns null
        /// if the token is absent, reads "null", or fails to parse.
        /// </summary>
        private static byte[] GetPublicKeyToken(Assembly assembly)
        {
            try
            {

                string fullName = assembly.FullName;

                int iPos = fullName.IndexOf("PublicKeyToken=");

                if (iPos < 0) { iPos = fullName.IndexOf("publickeytoken="); }
                if (iPos < 0) { return null; }

                // Skips past the 15 characters of the "PublicKeyToken=" label to the first hex
                // digit.
                iPos = iPos + 15;

                if (fullName[iPos] == 'n' || fullName[iPos] == 'N') { return null; }

                string keyString = fullName.Substring(iPos, 16);
                // Parses the 16 hex digits as one 64-bit value. Any format or length problem
                // throws and falls through to the null return.
                long longValue = Int64.Parse(keyString, System.Globalization.NumberStyles.HexNumber);
                byte[] asmID = System.BitConverter.GetBytes(longValue);
                // BitConverter writes the machine's byte order; on a little-endian machine,
                // reversing puts the bytes in the same order as the hex text.
                Array.Reverse(asmID);
                return asmID;

            }
            catch { }

            return null;
        }

        /// <summary>
        /// Serializes decoding under syncRoot, because PrintLine writes into the shared static
        /// buffers.
        /// </summary>
        internal static byte[] CheckTemplate(Stream stream)
        {
            byte[] data;

            lock (MethodInfo.syncRoot)
            {
                data = PrintLine(97, stream);
            }

            return data;
        }

        /// <summary>
        /// Decodes under the lock, and falls back to an unlocked decode if taking the lock raises
        /// HostProtectionException.
        /// </summary>
        internal static byte[] InsertPlugin(long id, Stream stream)
        {
            try
            {
                return CheckTemplate(stream);
            }
            catch (System.Security.HostProtectionException)
            {
                return PrintLine(97, stream);
            }
        }

        /// <summary>
        /// Reads a 4-byte header, optionally decrypts, optionally inflates, and returns the
        /// resulting bytes. When neither flag is set, it returns the rest of the stream unchanged.
        /// </summary>
        internal static byte[] PrintLine(long id, Stream stream)
        {

            Stream bytes = stream;
            MemoryStream ms = null;

            // The first three header bytes are read and discarded.
            for (int i = 1; i < 4; i++)
            {
                int value = stream.ReadByte();
            }
            // The fourth byte is stored complemented. At end of stream ReadByte gives -1, which
            // converts to 0xFFFF, and its complement clears every flag.
            ushort flags = (ushort)stream.ReadByte();
            flags = (ushort)~flags;

            // Flag bit 2 selects DES decryption. The 8-byte IV follows the header, then an 8-byte
            // key field.
            if ((flags & 2) != 0)
            {
                System.Security.Cryptography.DESCryptoServiceProvider descp = new System.Security.Cryptography.DESCryptoServiceProvider();
                byte[] headerIV = new byte[8];
                stream.Read(headerIV, 0, 8);
                descp.IV = headerIV;

                byte[] asmName = new byte[8];
                stream.Read(asmName, 0, 8);
                bool allZero = true;
                foreach (byte b in asmName)
                {
                    if (b != 0)
                    {
                        allZero = false;
                        break;
                    }
                }

                // An all-zero key field tells the decoder to use the executing assembly's public
                // key token as the key instead.
                if (allZero)
                {
                    asmName = MethodInfo.GetPublicKeyToken(Assembly.GetExecutingAssembly());
                }

                descp.Key = asmName;

                if (decryptBuffer == null)
                {
                    if (MethodInfo.decryptCapacity == int.MaxValue)
                    {
                        decryptBuffer.Capacity = (int)stream.Length;
                    }
                    else
                    {
                        decryptBuffer.Capacity = MethodInfo.decryptCapacity;
                    }
                }

                // The shared buffer is rewound and overwritten from position 0; its length is not
                // reset here.
                decryptBuffer.Position = 0;
                var trans = descp.CreateDecryptor();
                int inputBlockSize = trans.InputBlockSize;
                byte[] outbuff = new byte[trans.OutputBlockSize];
                byte[] inbuff = new byte[trans.InputBlockSize];
                int pos = (int)stream.Position;
                int num, num2;
                // Every block except the last is passed to TransformBlock; the final block goes to
                // TransformFinalBlock, which handles padding. For example, with 8-byte blocks,
                // position 20 and length 44, two blocks are read in the loop, and the check 36 + 8
                // < 44 fails, leaving 8 bytes for the final call.
                while ((pos + inputBlockSize) < stream.Length)
                {
                    num = stream.Read(inbuff, 0, inputBlockSize);
                    num2 = trans.TransformBlock(inbuff, 0, inputBlockSize, outbuff, 0);
                    decryptBuffer.Write(outbuff, 0, num2);
                    pos = pos + inputBlockSize;
                }

                num = stream.Read(inbuff, 0, (int)(stream.Length - pos));
                byte[] extrabytes = trans.TransformFinalBlock(inbuff, 0, (int)(stream.Length - pos));
                decryptBuffer.Write(extrabytes, 0, extrabytes.Length);
                // The decrypted bytes, rewound to the start, become the input for the deflate
                // step.
                bytes = decryptBuffer;
                bytes.Position = 0;
                ms = decryptBuffer;
            }

            // Flag bit 8 selects deflate decompression of either the decrypted buffer or the
            // original stream.
            if ((flags & 8) != 0)
            {
                if (inflateBuffer == null)
                {
                    if (MethodInfo.inflateCapacity == int.MinValue)
                    {
                        inflateBuffer.Capacity = (int)bytes.Length * 2;
                    }
                    else
                    {
                        inflateBuffer.Capacity = MethodInfo.inflateCapacity;
                    }
                }

                inflateBuffer.Position = 0;
                System.IO.Compression.DeflateStream ds = new System.IO.Compression.DeflateStream(bytes, System.IO.Compression.CompressionMode.Decompress);

                int blockSize = 1000;
                byte[] temp = new byte[blockSize];
                int l;

                // Reads in 1000-byte chunks and stops at the first read that returns fewer than
                // 1000 bytes.
                do
                {
                    l = ds.Read(temp, 0, blockSize);
                    if (l > 0)
                    {
                        inflateBuffer.Write(temp, 0, l);
                    }
                }
                while (l >= blockSize);

                ms = inflateBuffer;
            }

            // Returns the contents of whichever buffer was written last. Without either flag, it
            // instead reads whatever remains of the input stream.
            if (ms != null)
            {
                return ms.ToArray();
            }

            byte[] result = new byte[stream.Length - stream.Position];
            stream.Read(result, 0, result.Length);
            return result;
        }
    }

    /// <summary>
    /// Holds a tile's 32-bit ARGB pixels in an int array, plus a Bitmap that shares that memory.
    /// previousKeywords is the tile, and captionCollection is the zoom at which it was rendered.
    /// </summary>
    internal class TextFileType
    {

        private System.Runtime.InteropServices.GCHandle pixelHandle;
        private System.Drawing.Bitmap bitmap;
        internal ClientDesigner previousKeywords;
        private int[] pixels;
        internal double captionCollection;

        internal TextFileType(ClientDesigner tile)
        {
            this.previousKeywords = tile;
        }

        internal Bitmap DisposeSelection
        {
            get { return bitmap; }
        }

        [System.Security.SecuritySafeCritical]
        internal void SelectComponent(object[] args)
        {

            // Pins the pixel array so the Bitmap can point directly at it. CheckTemplate must be
            // assigned first, and the array must hold at least width × height ints.
            this.pixelHandle = System.Runtime.InteropServices.GCHandle.Alloc(pixels, System.Runtime.InteropServices.GCHandleType.Pinned);
            IntPtr scan0 = System.Runtime.InteropServices.Marshal.UnsafeAddrOfPinnedArrayElement(pixels, 0);

            int width = previousKeywords.managerCache - previousKeywords.categoryID;
            // The stride is width * 4 because each pixel is one 4-byte int. Pixel writes into the
            // array therefore appear in the bitmap without a copy.
            bitmap = new Bitmap(width, previousKeywords.managerLength - previousKeywords.lastNode, width * 4, PixelFormat.Format32bppArgb, scan0);
        }

        /// <summary>
        /// Releases the bitmap before unpinning, because the bitmap reads the pinned memory.
        /// Calling it twice would free an already-freed handle.
        /// </summary>
        [System.Security.SecuritySafeCritical]
        internal void Register()
        {
            bitmap.Dispose();
            pixelHandle.Free();
        }

        internal int[] CheckTemplate
        {
            get { return this.pixels; }
            set { pixels = value; }
        }
    }

    /// <summary>
    /// Caches rendered tile bitmaps keyed by the tile's integer key, evicting the entry with the
    /// oldest access time when full. Unlike XmlFileScope, it releases each bitmap it replaces,
    /// evicts or purges by calling its Register method.
    /// </summary>
    internal class OutlineAttribute
    {

        private class CacheEntry
        {
            internal TextFileType tileBitmap;
            internal long lastAccess;

            internal CacheEntry(TextFileType tileBitmap)
            {
                this.tileBitmap = tileBitmap;
            }
        }

        private int capacity;
        private Dictionary<int, CacheEntry> entries;

        internal OutlineAttribute()
        {
            capacity = 32;
            entries = new Dictionary<int, CacheEntry>();
        }

        internal int ResolveAssembly
        {
            get { return capacity; }
            set { capacity = value; }
        }

        /// <summary>
        /// Stores a tile bitmap under its tile's key. An existing bitmap for that key is released
        /// before it is replaced.
        /// </summary>
        internal void SelectFunction(TextFileType tileBitmap)
        {
            if (this.entries.ContainsKey(tileBitmap.previousKeywords.CopyComponent))
            {
                CacheEntry entry = this.entries[tileBitmap.previousKeywords.CopyComponent];
                entry.tileBitmap.Register();
                entry.tileBitmap = tileBitmap;
                entry.lastAccess = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(tileBitmap);
                entry.lastAccess = DateTime.Now.Ticks;
                this.entries[tileBitmap.previousKeywords.CopyComponent] = entry;
                if (this.entries.Count > this.capacity)
                {
                    long value = long.MaxValue;
                    // If the scan finds nothing older, key stays 0. Since the new entry has the
                    // latest timestamp, the oldest other entry is normally chosen.
                    int key = 0;
                    foreach (KeyValuePair<int, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.lastAccess < value)
                        {
                            value = pair.Value.lastAccess;
                            key = pair.Key;
                        }
                    }
                    this.entries[key].tileBitmap.Register();
                    this.entries.Remove(key);
                }
            }
        }

        /// <summary>
        /// Returns the cached bitmap if it was rendered at the requested zoom, or at any zoom when
        /// anyZoom is true. A bitmap at another zoom is released and removed, so the next call
        /// misses.
        /// </summary>
        internal TextFileType DisconnectAspect(int key, double zoom, bool anyZoom)
        {
            TextFileType tileBitmap = null;
            if (this.entries.ContainsKey(key))
            {
                CacheEntry entry = this.entries[key];
                if (entry.tileBitmap.captionCollection == zoom || anyZoom)
                {
                    entry.lastAccess = DateTime.Now.Ticks;
                    tileBitmap = entry.tileBitmap;
                }
                else
                {
                    entry.tileBitmap.Register();
                    this.entries.Remove(key);
                }
            }
            return tileBitmap;
        }

        /// <summary>
        /// Removes a tile's entry if present, without calling Register on its bitmap.
        /// </summary>
        internal void DisposeSelection(ClientDesigner tile)
        {
            if (entries.ContainsKey(tile.CopyComponent))
            {
                entries.Remove(tile.CopyComponent);
            }
        }

        internal void SelectComponent()
        {
            foreach (KeyValuePair<int, CacheEntry> pair in entries)
            {
                pair.Value.tileBitmap.Register();
            }
            entries.Clear();
        }

        /// <summary>
        /// Removes and releases every bitmap whose zoom differs from the given one. Keys are copied
        /// first, because removing from a Dictionary while enumerating it throws
        /// InvalidOperationException.
        /// </summary>
        internal void Register(double zoom)
        {
            int[] keys = new int[entries.Count];
            entries.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; i++)
            {
                CacheEntry entry = entries[keys[i]];
                if (entry.tileBitmap.captionCollection != zoom)
                {
                    entry.tileBitmap.Register();
                    entries.Remove(keys[i]);
                }
            }
        }
    }

    /// <summary>
    /// Describes one 512-pixel tile of a page at a given row and column. Its key packs page, row
    /// and column, and firstPropStore, pathList and lastValues hold its pixel and page-space
    /// geometry.
    /// </summary>
    internal class ClientDesigner
    {
        /// <summary>
        /// Tile edge length in pixels, as used by FindRegistry.
        /// </summary>
        internal const int windowInstance = 512;
        /// <summary>
        /// Shift that places the page index above the row and column bytes in the key.
        /// </summary>
        internal const int caption = 16;

        private ConfigResolver pageLayout;
        private int key;
        private int pageIndex;
        private int row;
        private int column;

        internal bool parentMessage;
        internal int categoryID;
        internal int lastNode;
        internal int managerCache;
        internal int managerLength;
        /// <summary>
        /// Pixel geometry of the whole page: [0] and [1] are the origin, [2] and [3] are the width
        /// and height. The renderer receives them as a bounding box, and FindRegistry divides by
        /// [2] and [3].
        /// </summary>
        internal int[] firstPropStore;
        internal PdfStandardRectangle pathList;
        internal int containerCount;
        internal PdfStandardRectangle lastValues;

        internal ClientDesigner(ConfigResolver pageLayout, byte row, byte column)
        {
            this.pageLayout = pageLayout;
            this.pageIndex = pageLayout.categoryID.DisconnectAspect;
            this.row = row;
            this.column = column;
            // The key packs the page index, row and column; row and column are bytes, so each fits
            // in 8 bits. For example, page 2, row 3, column 4 gives 131072 + 768 + 4 = 131844.
            this.key = (this.pageIndex << ClientDesigner.caption) + (row << 8) + column;
        }

        internal ConfigResolver TestTeltanex
        {
            get { return pageLayout; }
            set { pageLayout = value; }
        }

        internal int CopyComponent
        {
            get { return key; }
        }

        internal int ReduceAssistant
        {
            get { return pageIndex; }
        }

        internal int RebuildNetwork
        {
            get { return row; }
        }

        internal int SearchVector
        {
            get { return column; }
        }

        /// <summary>
        /// Computes lastValues, this tile's rectangle in page space, for a page rotation in
        /// degrees. Each tile edge is the page box scaled by 512 over the page's pixel width or
        /// height, clamped to the box. Any other rotation leaves lastValues as the whole page box.
        /// </summary>
        internal void FindRegistry(int rotation)
        {
            double llx = pathList.LLX;
            double lly = pathList.LLY;
            double urx = pathList.URX;
            double ury = pathList.URY;

            switch (rotation)
            {
                case 0:
                case 360:
                    {
                        // With no rotation, columns run left to right and rows top to bottom. For
                        // example, with column 1, a page pixel width of 1024 and a box width of
                        // 600, llx is LLX + 300 and urx is llx + 300.
                        llx = pathList.LLX + (this.column * ClientDesigner.windowInstance) / ((double)this.firstPropStore[2]) * pathList.Width;
                        urx = llx + ((double)ClientDesigner.windowInstance) / (this.firstPropStore[2]) * pathList.Width;
                        if (urx > pathList.URX) { urx = pathList.URX; }
                        ury = pathList.URY - (this.row * ClientDesigner.windowInstance) / ((double)this.firstPropStore[3]) * pathList.Height;
                        lly = ury - ((double)ClientDesigner.windowInstance) / (this.firstPropStore[3]) * pathList.Height;
                        if (lly < pathList.LLY) { lly = pathList.LLY; }
                        break;
                    }
                case 90:
                case -270:
                    {
                        // At 90 degrees the axes swap: rows advance along x using the pixel
                        // height, and columns advance upward along y using the pixel width.
                        llx = pathList.LLX + (this.row * ClientDesigner.windowInstance) / ((double)this.firstPropStore[3]) * pathList.Width;
                        urx = llx + ((double)ClientDesigner.windowInstance) / (this.firstPropStore[3]) * pathList.Width;
                        if (urx > pathList.URX) { urx = pathList.URX; }
                        lly = pathList.LLY + (this.column * ClientDesigner.windowInstance) / ((double)this.firstPropStore[2]) * pathList.Height;
                        ury = lly + ((double)ClientDesigner.windowInstance) / (this.firstPropStore[2]) * pathList.Height;
                        if (ury > pathList.URY) { ury = pathList.URY; }
                        break;
                    }
                case 180:
                case -180:
                    {
                        // At 180 degrees columns run right to left and rows bottom to top, so the
                        // clamps move to the opposite edges.
                        urx = pathList.URX - (this.column * ClientDesigner.windowInstance) / ((double)this.firstPropStore[2]) * pathList.Width;
                        llx = urx - ((double)ClientDesigner.windowInstance) / (this.firstPropStore[2]) * pathList.Width;
                        if (llx < pathList.LLX) { llx = pathList.LLX; }
                        lly = pathList.LLY + (this.row * ClientDesigner.windowInstance) / ((double)this.firstPropStore[3]) * pathList.Height;
                        ury = lly + ((double)ClientDesigner.windowInstance) / (this.firstPropStore[3]) * pathList.Height;
                        if (ury > pathList.URY) { ury = pathList.URY; }
                        break;
                    }
                case 270:
                case -90:
                    {
                        // At 270 degrees columns run down from the top edge and rows run left from
                        // the right edge.
                        ury = pathList.URY - (this.column * ClientDesigner.windowInstance) / ((double)this.firstPropStore[2]) * pathList.Height;
                        lly = ury - ((double)ClientDesigner.windowInstance) / (this.firstPropStore[2]) * pathList.Height;
                        if (lly < pathList.LLY) { lly = pathList.LLY; }
                        urx = pathList.URX - (this.row * ClientDesigner.windowInstance) / ((double)this.firstPropStore[3]) * pathList.Width;
                        llx = urx - ((double)ClientDesigner.windowInstance) / (this.firstPropStore[3]) * pathList.Width;
                        if (llx < pathList.LLX) { llx = pathList.LLX; }
                        break;
                    }
            }
            this.lastValues = new PdfStandardRectangle(llx, lly, urx, ury);
        }

        public override string ToString()
        {
            // Formats the page index, row and column with the format string returned by
            // MethodCollection.EnableEmulator(301).
            return string.Format(MethodCollection.EnableEmulator(301), pageIndex, row, column);
        }
    }

    /// <summary>
    /// Schedules tile rendering for one view. Lookups go through the tile cache; misses queue a
    /// LineEventArgs task on the thread pool; completions are posted back, and OnTileRendered then
    /// caches or discards the result. pendingTasks holds at most one task per tile key.
    /// </summary>
    internal class ConfigSerializer
    {

        private PdfCoreView view;
        private OutlineAttribute tileCache;
        private Dictionary<int, LineEventArgs> pendingTasks;
        private IGraphicRendererFactory rendererFactory;

        internal ConfigSerializer(PdfCoreView view)
        {
            this.view = view;
            tileCache = new OutlineAttribute();
            pendingTasks = new Dictionary<int, LineEventArgs>();
        }

        internal OutlineAttribute DisconnectAspect
        {
            get { return tileCache; }
        }

        internal IGraphicRendererFactory DisposeSelection
        {
            get { return this.rendererFactory; }
            set { rendererFactory = value; }
        }

        /// <summary>
        /// Cancels pending tasks for tiles not in the visible set. They stay in pendingTasks until
        /// their completion callback removes them.
        /// </summary>
        internal void SelectComponent(Dictionary<int, ClientDesigner> visibleTiles)
        {
            foreach (KeyValuePair<int, LineEventArgs> pair in pendingTasks)
            {
                if (!visibleTiles.ContainsKey(pair.Key))
                {
                    pair.Value.ToggleNetwork();
                }
            }
        }

        /// <summary>
        /// Gets a tile's bitmap at any cached zoom and queues a re-render if none exists or its
        /// zoom differs from the view's.
        /// </summary>
        internal TextFileType Register(ClientDesigner tile, double zoom)
        {
            return Register(tile, zoom, true, true);
        }

        /// <summary>
        /// Returns the cached bitmap, which may be null or at another zoom, so the caller can draw
        /// it in the meantime. When render is true and the bitmap is missing or stale, it asks the
        /// document for the page's render list and queues a render.
        /// </summary>
        internal TextFileType Register(ClientDesigner tile, double zoom, bool render, bool anyZoom)
        {
            TextFileType tileBitmap = this.tileCache.DisconnectAspect(tile.CopyComponent, zoom, anyZoom);

            if (render)
            {
                if (tileBitmap == null || tileBitmap.captionCollection != this.view.JoinIcon)
                {
                    PdfRenderList renderList = this.view.Document.SelectComponent(this.view, tile.TestTeltanex.categoryID.Page);
                    if (renderList != null)
                    {
                        CheckTemplate(tile, renderList);
                    }
                }
            }

            return tileBitmap;
        }

        /// <summary>
        /// Queues a render of the tile at the view's current zoom unless a matching bitmap or task
        /// already exists. A pending task at another zoom is cancelled and replaced.
        /// </summary>
        internal void CheckTemplate(ClientDesigner tile, PdfRenderList renderList)
        {
            double zoom = this.view.JoinIcon;
            TextFileType tileBitmap = this.tileCache.DisconnectAspect(tile.CopyComponent, zoom, true);
            if (tileBitmap == null || tileBitmap.captionCollection != zoom)
            {
                if (this.pendingTasks.ContainsKey(tile.CopyComponent))
                {
                    LineEventArgs task = this.pendingTasks[tile.CopyComponent];
                    if (task.UncheckDirectory.captionCollection != zoom)
                    {
                        // The cancelled task keeps running until it notices the flag. Its
                        // completion sees captionCollection set and releases its bitmap instead of
                        // caching it.
                        task.ToggleNetwork();
                        this.pendingTasks.Remove(tile.CopyComponent);
                    }
                }

                if (!this.pendingTasks.ContainsKey(tile.CopyComponent))
                {
                    object[] args = new object[] { this.rendererFactory };
                    tileBitmap = new TextFileType(tile);
                    // The pixel array holds width × height ints, taken from the tile's pixel
                    // bounds; SelectComponent then pins it and wraps it in a bitmap.
                    tileBitmap.CheckTemplate = new int[(tile.managerCache - tile.categoryID) * (tile.managerLength - tile.lastNode)];
                    tileBitmap.captionCollection = zoom;
                    tileBitmap.SelectComponent(args);
                    // Resolution is zoom × Dpi / 72, converting from 72-units-per-inch page space.
                    // The view's FormatRegistry is the context the completion is posted to.
                    LineEventArgs task = new LineEventArgs(tileBitmap, zoom * this.view.Dpi / 72, this.view.FormatRegistry, this.view.TestPath);
                    if (this.rendererFactory != null)
                    {
                        task.GenerateAction = this.rendererFactory.CreateRenderer();
                    }
                    this.pendingTasks[tile.CopyComponent] = task;
                    task.parentMessage += OnTileRendered;
                    // The render list travels as the work item's state, and the task renders on a
                    // thread-pool thread.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(task.TestTeltanex), renderList);
                }
            }
        }

        /// <summary>
        /// Runs on the view's SynchronizationContext after a task finishes or fails. The identity
        /// check stops a replaced, cancelled task from removing its successor's entry.
        /// </summary>
        private void OnTileRendered(object state)
        {
            LineEventArgs task = (LineEventArgs)state;
            task.parentMessage -= OnTileRendered;

            LineEventArgs pendingTask;
            if (this.pendingTasks.TryGetValue(task.UncheckDirectory.previousKeywords.CopyComponent, out pendingTask) && pendingTask == task)
            {
                this.pendingTasks.Remove(task.UncheckDirectory.previousKeywords.CopyComponent);
            }

            // A finished task's bitmap goes into the cache and is handed to the view; a cancelled
            // task's bitmap is released.
            if (!task.captionCollection)
            {
                this.tileCache.SelectFunction(task.UncheckDirectory);
                this.view.LoadTextFile(task.UncheckDirectory);
            }
            else
            {
                task.UncheckDirectory.Register();
            }
            task.UncheckDirectory = null;

            // Once nothing is pending, the view is refreshed and cached bitmaps at other zooms are
            // released.
            if (this.pendingTasks.Count == 0)
            {
                this.view.RebuildClient();
                tileCache.Register(this.view.JoinIcon);
            }
        }

        /// <summary>
        /// Cancels every pending task for tiles of the given page.
        /// </summary>
        internal void PrintLine(int pageIndex)
        {
            foreach (KeyValuePair<int, LineEventArgs> pair in pendingTasks)
            {
                if (pair.Value.UncheckDirectory.previousKeywords.ReduceAssistant == pageIndex)
                {
                    pair.Value.ToggleNetwork();
                }
            }
        }

        internal void UncheckDirectory()
        {
            foreach (KeyValuePair<int, LineEventArgs> pair in pendingTasks)
            {
                pair.Value.ToggleNetwork();
            }
        }

        internal void GenerateAction(ClientDesigner tile)
        {
            tileCache.DisposeSelection(tile);
        }

        internal void RemoveMethod()
        {
            tileCache.SelectComponent();
        }
    }

    /// <summary>
    /// One tile render job. TestTeltanex runs on a worker thread and writes into the tile's pixel
    /// array, then posts parentMessage with this task to the captured context. captionCollection is
    /// the cancellation flag.
    /// </summary>
    internal class LineEventArgs
    {
        private Dictionary<object, object> properties;
        private Dictionary<object, object> sharedProperties;
        private PdfTileRenderer tileRenderer;
        private double scale;
        /// <summary>
        /// Set by ToggleNetwork. Checked when the completion runs, to decide whether the result is
        /// kept.
        /// </summary>
        internal volatile bool captionCollection;
        private SynchronizationContext syncContext;
        private TextFileType tileBitmap;
        internal SendOrPostCallback parentMessage;
        private IGraphicRenderer graphicRenderer;
        private PdfRenderList renderList;
        private PdfRendererSettings settings;

        internal LineEventArgs(TextFileType tileBitmap, double resolution, SynchronizationContext syncContext, Dictionary<object, object> sharedProperties)
        {
            // Stores resolution / 100 as the scale for both axes. For example, zoom 100 at 96 dpi
            // gives 100 × 96 / 72 ≈ 133.3 and a scale of about 1.333.
            this.scale = resolution / 100.0;
            this.tileBitmap = tileBitmap;
            this.syncContext = syncContext;
            this.sharedProperties = sharedProperties;
            this.properties = new Dictionary<object, object>();
            this.settings = new PdfRendererSettings();
        }

        internal TextFileType UncheckDirectory
        {
            get { return tileBitmap; }
            set { tileBitmap = value; }
        }

        internal IGraphicRenderer GenerateAction
        {
            get { return graphicRenderer; }
            set { graphicRenderer = value; }
        }

        internal PdfRenderList RemoveMethod
        {
            get { return renderList; }
            set { renderList = value; }
        }

        internal PdfRendererSettings ResolveMenu
        {
            get { return settings; }
            set { settings = value; }
        }

        /// <summary>
        /// Marks the task cancelled and stops an active renderer. If the renderer is not created
        /// yet, the flag alone still causes the result to be discarded.
        /// </summary>
        internal void ToggleNetwork()
        {
            captionCollection = true;
            if (tileRenderer != null)
            {
                tileRenderer.CancelRendering();
            }
        }

        /// <summary>
        /// Renders the tile into its pinned pixel array, using the tile's pixel bounds, page box,
        /// offsets and size. Exceptions are swallowed, so the completion is always posted, even
        /// after a failed render.
        /// </summary>
        internal void TestTeltanex(object state)
        {
            PdfRenderList renderList = (PdfRenderList)state;
            ClientDesigner tile = this.tileBitmap.previousKeywords;

            tileRenderer = new PdfTileRenderer(0, 1);
            tileRenderer.GraphicRenderer = this.graphicRenderer;
            try
            {
                // The background color is set to -1 before rendering.
                this.settings.BackgroundColor = -1;
                tileRenderer.RenderTile(this.tileBitmap.previousKeywords.CopyComponent, this.tileBitmap.CheckTemplate, new BoundingBox(tile.firstPropStore[0], tile.firstPropStore[1], tile.firstPropStore[0] + tile.firstPropStore[2], tile.firstPropStore[1] + tile.firstPropStore[3]), tile.pathList, tile.containerCount, tile.categoryID, tile.lastNode, tile.managerCache - tile.categoryID, tile.managerLength - tile.lastNode, scale, scale, renderList, settings);
            }
            catch
            {
            }

            syncContext.Post(parentMessage, this);
        }

        /// <summary>
        /// Thread-pool-compatible entry point that ignores its state and renders the list stored in
        /// RemoveMethod.
        /// </summary>
        internal void CopyComponent(object state)
        {
            TestTeltanex(this.renderList);
        }
    }
}
