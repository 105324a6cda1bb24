/*
 * Caches render lists per page, up to 32 by default, evicting the entry touched longest ago. Each
 * insert and lookup stamps the entry with the current time in ticks, which is what eviction
 * compares.
 */
namespace MivaFen.View.Xamarin.Android {
    internal class SolutionConverter {
        #region private fields
        private int capacity;
        private System.Collections.Generic.Dictionary<PdfPage, CacheEntry> entries;
        #endregion

        #region internal constructors
        internal SolutionConverter() {
            capacity = 32;
            entries = new System.Collections.Generic.Dictionary<PdfPage, CacheEntry>();
        }
        #endregion

        #region internal properties
        internal int LoadCommand {
            get {
                return capacity;
            }
            // Lowering the capacity does not trim entries already held: each later insert adds one
            // and evicts one, so the count stays where it was.
            set {
                capacity = value;
            }
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Replacing an existing page's list never evicts; only a new page can push the count over
        /// capacity, and then one scan removes the single oldest entry. With 32 pages cached,
        /// adding a 33rd removes whichever entry was least recently stored or read.
        /// </summary>
        internal void RebuildConfig(PdfPage page, MivaFen.Rendering.PdfRenderList renderList) {
            if (entries.ContainsKey(page)) {
                CacheEntry entry = entries[page];
                entry.renderList = renderList;
                entry.lastAccessTicks = System.DateTime.Now.Ticks;
            } else {
                CacheEntry entry = new CacheEntry(renderList);
                entry.lastAccessTicks = System.DateTime.Now.Ticks;
                entries[page] = entry;
                if (entries.Count > capacity) {
                    long oldestTicks = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (System.Collections.Generic.KeyValuePair<PdfPage, CacheEntry> pair in entries) {
                        if (pair.Value.lastAccessTicks < oldestTicks) {
                            oldestTicks = pair.Value.lastAccessTicks;
                            oldestPage = pair.Key;
                        }
                    }
                    if (oldestPage != null) {
                        bool removed = entries.Remove(oldestPage);
                    }
                }
            }
        }
        /// <summary>
        /// Returns null when the page has no entry; a hit counts as use and delays that page's
        /// eviction.
        /// </summary>
        internal MivaFen.Rendering.PdfRenderList EditToolbox(PdfPage page) {
            MivaFen.Rendering.PdfRenderList result = null;
            if (entries.ContainsKey(page)) {
                CacheEntry entry = entries[page];
                entry.lastAccessTicks = System.DateTime.Now.Ticks;
                result = entry.renderList;
            }
            return result;
        }
        internal void DeleteOptions(PdfPage page) {
            if (entries.ContainsKey(page)) {
                bool removed = entries.Remove(page);
            }
        }
        internal void DisableBitmap() {
            entries.Clear();
        }
        #endregion

        #region private classes
        private class CacheEntry {
            #region internal fields
            internal MivaFen.Rendering.PdfRenderList renderList;
            internal long lastAccessTicks;
            #endregion

            internal CacheEntry(MivaFen.Rendering.PdfRenderList renderList) {
                this.renderList = renderList;
            }
        }
        #endregion
    }
}
