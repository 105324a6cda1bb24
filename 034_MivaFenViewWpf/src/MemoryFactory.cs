/*
 * Keeps at most UncheckActivity StubResolver objects, one per PdfPage. When a new page pushes the
 * count over the limit, the entry with the oldest timestamp is evicted. Both storing and reading
 * refresh an entry's timestamp, so a read counts as use.
 */
using System;
using System.Collections.Generic;
using System.Windows;

namespace MivaFen.View.Wpf
{
    /// <summary>
    /// Caches the render resolvers of the pages for the PdfDocumentView.
    /// </summary>
    internal class MemoryFactory
    {
        /// <summary>
        /// Default limit. Lowering it through the setter trims nothing until the next new page is
        /// added, and each add removes at most one entry.
        /// </summary>
        private int maxCount = 32;
        private Dictionary<PdfPage, CacheEntry> entries = new Dictionary<PdfPage, CacheEntry>();
        internal MemoryFactory()
        {
        }
        internal int UncheckActivity
        {
            get { return maxCount; }
            set { maxCount = value; }
        }
        internal void BatchBuildTemplate(PdfPage page, StubResolver resolver)
        {
            if (this.entries.ContainsKey(page))
            {
                // CacheEntry is a class, so changing the entry found in the dictionary updates the
                // stored one. Replacing an existing page's resolver never evicts.
                CacheEntry entry = this.entries[page];
                entry.resolver = resolver;
                entry.ticks = DateTime.Now.Ticks;
            }
            else
            {
                CacheEntry newEntry = new CacheEntry(resolver);
                newEntry.ticks = DateTime.Now.Ticks;
                this.entries[page] = newEntry;
                // Example: with the limit at 32, adding a 33rd page removes the entry with the
                // smallest ticks and leaves 32. The new entry is stamped last, so it is normally
                // the newest.
                if (this.entries.Count > this.maxCount)
                {
                    long oldestTicks = long.MaxValue;
                    PdfPage oldestPage = null;
                    foreach (KeyValuePair<PdfPage, CacheEntry> pair in this.entries)
                    {
                        if (pair.Value.ticks < oldestTicks)
                        {
                            oldestTicks = pair.Value.ticks;
                            oldestPage = pair.Key;
                        }
                    }
                    if (oldestPage != null)
                    {
                        this.entries.Remove(oldestPage);
                    }
                }
            }
        }

        internal StubResolver CloneSelection(PdfPage page)
        {
            // Returns null when the page is not cached.
            StubResolver resolver = null;
            if (entries.ContainsKey(page))
            {
                CacheEntry entry = entries[page];
                entry.ticks = DateTime.Now.Ticks;
                resolver = entry.resolver;
            }
            return resolver;
        }
        internal void NavigateMemory(PdfPage page)
        {
            if (entries.ContainsKey(page))
            {
                entries.Remove(page);
            }
        }
        internal void UnregisterBuilder()
        {
            foreach (KeyValuePair<PdfPage, CacheEntry> pair in entries)
            {
                // Each resolver's annotation render lists and text fragments are emptied before
                // the entries are dropped.
                pair.Value.resolver.NavigateMemory.Clear();
                pair.Value.resolver.UnregisterBuilder = null;
            }
            entries.Clear();
        }
        private class CacheEntry
        {
            internal StubResolver resolver;
            internal long ticks;

            internal CacheEntry(StubResolver resolver)
            {
                this.resolver = resolver;
            }
        }
    }
}
