/*
 * Caches one PdfRenderList per PdfPage, stamping each entry with DateTime.Now ticks on every put
 * and every hit. When an insert pushes the count above CacheCapacity, the entry with the oldest
 * stamp is dropped. Dropped, removed or cleared lists are only released from the dictionary;
 * nothing is disposed here.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Mac
{
    internal class RenderListCache
    {
        #region Private Classes

        private class CacheEntry
        {
            #region Internal Fields

            internal PdfRenderList prenderList;

            internal long time;

            #endregion Internal Fields

            #region Internal Constructors

            internal CacheEntry(PdfRenderList prenderList)
            {
                this.prenderList = prenderList;
            }

            #endregion Internal Constructors
        }

        #endregion Private Classes

        #region Private Fields

        private int m_cacheCapacity;

        private Dictionary<PdfPage, CacheEntry> m_cache;

        #endregion Private Fields

        #region Internal Constructors

        internal RenderListCache()
        {
            // Default capacity of 32 pages.
            m_cacheCapacity = 2 * 16;
            m_cache = new Dictionary<PdfPage, CacheEntry>();
        }

        #endregion Internal Constructors

        #region Internal Properties

        internal int CacheCapacity
        {
            get { return m_cacheCapacity; }
            set { m_cacheCapacity = value; }
        }

        #endregion Internal Properties

        #region Internal Methods

        internal void Put(PdfPage page, PdfRenderList prenderList)
        {
            // An existing page only gets its list and stamp replaced; the count is unchanged, so
            // no eviction follows.
            if (m_cache.ContainsKey(page))
            {
                CacheEntry cv = m_cache[page];
                cv.prenderList = prenderList;
                cv.time = (DateTime.Now).Ticks;
                return;
            }
            CacheEntry newV = new CacheEntry(prenderList);
            newV.time = (DateTime.Now).Ticks;

            m_cache[page] = newV;
            // Eviction happens after the insert, so the cache briefly holds capacity plus one
            // entries.
            if (m_cache.Count > m_cacheCapacity)
            {
                long minTime = Int64.MaxValue;
                PdfPage delKey = null;
                foreach (KeyValuePair<PdfPage, CacheEntry> kv in m_cache)
                {
                    if (kv.Value.time < minTime)
                    {
                        minTime = kv.Value.time;
                        delKey = kv.Key;
                    }
                }
                // Guards the remove; any non-empty scan with stamps below Int64.MaxValue sets
                // delKey.
                if (delKey != null)
                m_cache.Remove(delKey);
            }
        }

        /// <summary>
        /// A hit refreshes the stamp, so recently read pages survive eviction longer; a miss
        /// returns null.
        /// </summary>
        internal PdfRenderList Get(PdfPage page)
        {
            PdfRenderList prenderList = null;
            if (m_cache.ContainsKey(page))
            {
                CacheEntry cv = m_cache[page];
                cv.time = (DateTime.Now).Ticks;
                prenderList = cv.prenderList;
            }
            return prenderList;
        }

        internal void Remove(PdfPage page)
        {
            if (m_cache.ContainsKey(page))
            {
                bool ret = m_cache.Remove(page);
            }
        }

        internal void Clear()
        {
            m_cache.Clear();
        }

        #endregion Internal Methods
    }
}
