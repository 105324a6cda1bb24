/*
 * Keeps one render list per PDF page in a dictionary and evicts the least recently used page when
 * a new page pushes the count past the capacity. Recency is the DateTime.Now tick stamp, refreshed
 * by both Add and Get.
 */
using System;
using System.Collections.Generic;
using MivaFen.Rendering;

namespace MivaFen.View.Xamarin.Android {

    internal class RenderListCache {

        /// <summary>
        /// Defaults to 32. Lowering it evicts nothing until the next Add of a new page, and each
        /// such Add removes only one entry.
        /// </summary>
        private int capacity;
        private Dictionary<PdfPage, CacheEntry> entries;

        private class CacheEntry {
            internal PdfRenderList renderList;
            internal long lastAccess;

            internal CacheEntry(PdfRenderList renderList) {
                this.renderList = renderList;
            }
        }

        internal RenderListCache() {
            capacity = 32;
            entries = new Dictionary<PdfPage, CacheEntry>();
        }

        internal int Capacity {
            get { return capacity; }
            set { capacity = value; }
        }

        internal void Add(PdfPage page, PdfRenderList renderList) {
            if (entries.ContainsKey(page)) {
                CacheEntry set = entries[page];
                set.renderList = renderList;
                set.lastAccess = global::System.DateTime.Now.Ticks;
            } else {
                CacheEntry set =
                    new CacheEntry(renderList) { lastAccess = global::System.DateTime.Now.Ticks };
                entries[page] = set;

                // Only a new page triggers eviction. The linear scan keeps the first entry with
                // the smallest stamp, which is normally an older page because the new entry was
                // just stamped.
                if (entries.Count > capacity) {
                    long ticks = long.MaxValue;
                    PdfPage key = null;
                    foreach (KeyValuePair<PdfPage, CacheEntry> kvp in entries) {
                        if (kvp.Value.lastAccess < ticks) {
                            ticks = kvp.Value.lastAccess;
                            key = kvp.Key;
                        }
                    }
                    if (key != null) {
                        bool result = entries.Remove(key);
                    }
                }
            }
        }

        internal PdfRenderList Get(PdfPage page) {
            PdfRenderList renderList = null;
            // A hit refreshes the stamp so the page counts as recently used; a miss returns null.
            if (entries.ContainsKey(page)) {
                CacheEntry set = entries[page];
                set.lastAccess = DateTime.Now.Ticks;
                renderList = set.renderList;
            }
            return renderList;
        }

        internal void Remove(PdfPage page) {
            if (entries.ContainsKey(page)) {
                bool result = entries.Remove(page);
            }
        }

        internal void Clear() {
            entries.Clear();
        }
    }
}
