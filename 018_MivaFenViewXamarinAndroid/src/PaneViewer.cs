/*
 * Parses PDF pages into render lists off the calling thread, caches those lists by page, and reads
 * length-prefixed strings from a byte table loaded from an embedded resource. PageParseTask runs
 * its parse as a work item and then always posts itself to m_Callback through the captured
 * SynchronizationContext, even when parsing threw or the task was aborted. RenderListCache stamps
 * an entry with the current tick count on every write and lookup, and after an insert that pushes
 * the count past MaxCacheCount it drops the entry with the oldest stamp. StringTable's static
 * constructor fills its table through ResourceDecoder before the first GetString call reads it.
 */
using System;
using Android.Graphics;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageParseTask
    {
        private PdfPage m_Page;
        private SynchronizationContext m_SyncContext;
        private PdfPageRenderer m_Renderer;
        /// <summary>
        /// Written by Abort and read by the worker running ParsePageToRenderListAsync, so volatile
        /// makes the flag visible across threads without a lock.
        /// </summary>
        private volatile bool m_Complete;
        private PdfRenderList m_RenderList;
        /// <summary>
        /// Must be assigned before the task is queued, because ParsePageToRenderListAsync posts it
        /// unconditionally at the end.
        /// </summary>
        internal SendOrPostCallback m_Callback;

        internal PageParseTask(PdfPage page, SynchronizationContext syncContext, IGraphicRendererFactory rendererFactory)
        {
            this.m_Page = page;
            this.m_SyncContext = syncContext;
            this.m_Renderer = new PdfPageRenderer(page);
            if (rendererFactory != null)
            {
                this.m_Renderer.GraphicRenderer = rendererFactory.CreateRenderer();
            }
        }

        internal PdfPage Page
        {
            get { return this.m_Page; }
        }

        internal bool IsComplete
        {
            get { return this.m_Complete; }
        }

        internal PdfRenderList RenderList
        {
            get { return this.m_RenderList; }
        }

        /// <summary>
        /// The state argument is ignored. m_Complete is set only by Abort, so an aborted task skips
        /// parsing but still posts back.
        /// </summary>
        internal void ParsePageToRenderListAsync(object state)
        {
            if (this.m_Complete == false)
            {
                try
                {
                    PdfRendererSettings renderSettings = new PdfRendererSettings();
                    renderSettings.IsViewerContext = true;
                    // Exceptions are swallowed, so after a failed first run RenderList stays null
                    // when the callback reads it.
                    this.m_RenderList = this.m_Renderer.ConvertPageToRenderList(renderSettings);
                }
                catch (Exception)
                {

                }
            }

            this.m_SyncContext.Post(this.m_Callback, this);
        }

        internal void Abort()
        {
            // The flag is raised before the stop request so that a parse that has not started yet
            // is skipped entirely.
            this.m_Complete = true;
            this.m_Renderer.StopPageToRenderListConversion();
        }
    }

    internal class RenderListCache
    {
        private int m_MaxCacheCount;
        private Dictionary<PdfPage, CacheEntry> m_RenderListCache;

        internal RenderListCache()
        {
            this.m_MaxCacheCount = 32;
            this.m_RenderListCache = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int MaxCacheCount
        {
            get { return this.m_MaxCacheCount; }
            set { this.m_MaxCacheCount = value; }
        }

        internal void CacheRenderList(PdfPage page, PdfRenderList renderList)
        {
            // Replacing an existing page only updates its list and stamp; the count is unchanged,
            // so no eviction happens.
            if (this.m_RenderListCache.ContainsKey(page))
            {
                CacheEntry entry = this.m_RenderListCache[page];
                entry.m_RenderList = renderList;
                entry.m_TimeAccessed = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry entry = new CacheEntry(renderList);
                entry.m_TimeAccessed = DateTime.Now.Ticks;
                this.m_RenderListCache[page] = entry;
                // Only one entry is evicted per insert. With the default 32, adding a 33rd page
                // scans all entries and removes the one with the smallest tick value. Lowering
                // MaxCacheCount below the current count shrinks the cache one insert at a time.
                if (this.m_RenderListCache.Count > this.m_MaxCacheCount)
                {
                    long smallestMin = long.MaxValue;
                    PdfPage oldestRenderList = null;

                    foreach (KeyValuePair<PdfPage, CacheEntry> entryKVP in this.m_RenderListCache)
                    {
                        if (entryKVP.Value.m_TimeAccessed < smallestMin)
                        {
                            smallestMin = entryKVP.Value.m_TimeAccessed;
                            oldestRenderList = entryKVP.Key;
                        }
                    }

                    if (oldestRenderList != null)
                    {
                        bool removed = this.m_RenderListCache.Remove(oldestRenderList);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an uncached page. A hit refreshes the stamp, which moves that page away
        /// from eviction.
        /// </summary>
        internal PdfRenderList ResolveRenderList(PdfPage page)
        {
            PdfRenderList result = null;

            if (this.m_RenderListCache.ContainsKey(page))
            {
                CacheEntry entry = this.m_RenderListCache[page];
                entry.m_TimeAccessed = DateTime.Now.Ticks;
                result = entry.m_RenderList;
            }

            return result;
        }

        internal void RemoveCachedPage(PdfPage page)
        {
            if (this.m_RenderListCache.ContainsKey(page))
            {
                bool removed = this.m_RenderListCache.Remove(page);
            }
        }

        internal void ClearCache()
        {
            this.m_RenderListCache.Clear();
        }

        private class CacheEntry
        {
            internal PdfRenderList m_RenderList;
            internal long m_TimeAccessed;

            internal CacheEntry(PdfRenderList renderList)
            {
                this.m_RenderList = renderList;
            }
        }
    }

    internal class StringTable
    {
        internal static byte[] _imdb;

        static StringTable()
        {
            if (_imdb == null)
            {
                // The resource name is kept in Base64 and turned into a UTF-8 string before the
                // manifest lookup.
                string name = "WGZpbml1bS5QZGYuVmlldy5YYW1hcmluLkFuZHJvaWQk";
                byte[] encName = Convert.FromBase64String(name);
                name = System.Text.Encoding.UTF8.GetString(encName, 0, encName.Length);

                System.IO.Stream storage = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                _imdb = ResourceDecoder.Decode(97, storage);
            }
        }

        /// <summary>
        /// The prefix byte selects the width. A clear top bit means a length of 0 to 127 in one
        /// byte. A pattern of 10 means a 14-bit length over two bytes, and 11 means a 30-bit length
        /// over four bytes. For example, 0x81 0x04 gives (0x01 &lt;&lt; 8) | 0x04 = 260 bytes
        /// starting at offset + 2. Those bytes decode as UTF-16 little-endian into 130 characters.
        /// </summary>
        internal static string GetString(int offset)
        {
            int length = 0;

            if ((_imdb[offset] & 0x80) == 0)
            {
                length = _imdb[offset];
                offset++;
            }
            else if ((_imdb[offset] & 0x40) == 0)
            {
                length = (_imdb[offset] & 0x7F) << 8;
                length |= _imdb[offset + 1];
                offset += 2;
            }
            else
            {
                length = (_imdb[offset] & 0x3F) << 24;
                length |= _imdb[offset + 1] << 16;
                length |= _imdb[offset + 2] << 8;
                length |= _imdb[offset + 3];
                offset += 4;
            }

            // A zero length returns the empty string without reading any text bytes.
            if (length < 1)
            {
                return string.Empty;
            }

            string val = System.Text.Encoding.Unicode.GetString(_imdb, offset, length);

            return val;
        }
    }

    internal class ResourceDecoder
    {

        /// <summary>
        /// The stream must support Length and Position. Three bytes are skipped and the fourth is
        /// read as a flag byte and complemented. If bit 0x20 of the complemented flag is set, which
        /// means it was clear in the stream, every remaining byte is complemented.
        /// </summary>
        internal static byte[] Decode(long id, System.IO.Stream stream)
        {
            int version;
            for (version = 1; version < 4; version++)
            {
                int v = stream.ReadByte();
            }

            ushort bitInfo = (ushort)stream.ReadByte();
            bitInfo = (ushort)~bitInfo;

            byte[] data = new byte[stream.Length - stream.Position];
            int read = stream.Read(data, 0, data.Length);

            if ((bitInfo & 0x20) != 0)
            {
                for (int index = 0; index < data.Length; index++)
                {
                    data[index] = (byte)~data[index];
                }
            }

            return data;
        }
    }
}
