/*
 * Caches rendered page contents keyed by the request's internal page position, keeping at most
 * CacheRange entries (32 by default). When a new position pushes the count over that limit, the
 * entry with the oldest timestamp is evicted. Each entry carries a tick timestamp that is
 * refreshed on store and on a successful retrieve. Retrieval hands back only content rendered at
 * the requested scale, unless high quality is forced. Mismatched entries are disposed and dropped,
 * as are all entries of another scale in InvalidateAllButOne.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
    // ReSharper disable once InconsistentNaming
    internal class PdfViewPageContentManager
    {
        internal PdfViewPageContentManager()
        {
            _cacheRange = 32;
            _store = new Dictionary<int, PdfViewPageCachedContent>();
        }

        internal int CacheRange { get { return _cacheRange; } set { _cacheRange = value; } }

        internal void StoreContent(PdfViewPageContent content)
        {
            // Replacing an existing position disposes the previous content first; the count does
            // not grow, so no eviction is needed.
            if (_store.ContainsKey(content.Request.InternalPosition))
            {
                var pageContentEntry = _store[content.Request.InternalPosition];
                pageContentEntry.Content.DisposeContent();
                pageContentEntry.Content = content;
                pageContentEntry.Timestamp = DateTime.Now.Ticks;
            }
            else
            {
                var pageContentEntry = new PdfViewPageCachedContent(content);
                pageContentEntry.Timestamp = DateTime.Now.Ticks;
                _store[content.Request.InternalPosition] = pageContentEntry;

                // Only one entry is removed per call, so after lowering CacheRange the cache
                // shrinks by one for each new position. With CacheRange 0, the just-stored entry
                // is itself evicted.
                if (_store.Count > CacheRange)
                {
                    var lowestTimestamp = long.MaxValue;
                    var removePagePosition = 0;

                    foreach (var contentEntry in _store)
                    {
                        // The strict comparison keeps the first entry met among equal timestamps.
                        if (contentEntry.Value.Timestamp < lowestTimestamp)
                        {
                            lowestTimestamp = contentEntry.Value.Timestamp;
                            removePagePosition = contentEntry.Key;
                        }
                    }

                    _store[removePagePosition].Content.DisposeContent();
                    _store.Remove(removePagePosition);
                }
            }
        }

        internal PdfViewPageContent RetrieveContent(int pageInternalPosition, double pageScale, bool forceHighQuality)
        {
            PdfViewPageContent cacheContent = null;
            if (_store.ContainsKey(pageInternalPosition))
            {
                var cachedEntry = _store[pageInternalPosition];
                // Scales are compared for exact equality; on a miss the entry is discarded and the
                // caller receives null.
                if ((cachedEntry.Content.PageScale == pageScale) || forceHighQuality)
                {
                    cachedEntry.Timestamp = DateTime.Now.Ticks;
                    cacheContent = cachedEntry.Content;
                }
                else
                {
                    cachedEntry.Content.DisposeContent(); //remove content if scale has changed.
                    _store.Remove(pageInternalPosition);
                }
            }

            return cacheContent;
        }

        internal void InvalidateCache(DockingPaneToken request)
        {
            if (_store.ContainsKey(request.InternalPosition))
            {
                // Removes the entry without calling DisposeContent; a missing position is ignored.
                _store.Remove(request.InternalPosition);
            }
        }

        internal void InvalidateAll()
        {
            foreach (var cachedContent in _store)
            {
                cachedContent.Value.Content.DisposeContent();
            }
            _store.Clear();
        }

        internal void InvalidateAllButOne(double pageScale)
        {
            // Keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            var keys = new int[_store.Count];
            _store.Keys.CopyTo(keys, 0);
            for (var k = 0; k < keys.Length; k++)
            {
                var cachedEntry = _store[keys[k]];
                if (cachedEntry.Content.PageScale != pageScale)
                {
                    cachedEntry.Content.DisposeContent(); //remove content if scale has changed.
                    _store.Remove(keys[k]);
                }
            }
        }

        class PdfViewPageCachedContent
        {
            internal PdfViewPageCachedContent(PdfViewPageContent content)
            {
                Content = content;
            }
            internal PdfViewPageContent Content;
            internal long Timestamp;
        }

        int _cacheRange;
        Dictionary<int, PdfViewPageCachedContent> _store;
    }
}
