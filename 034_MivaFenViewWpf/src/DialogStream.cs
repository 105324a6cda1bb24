/*
 * Caches one BuilderProvider per PdfPage, with the count bounded by SearchTextFile (four by
 * default); the least recently touched page is evicted. ExtractIcon stores or replaces a page's
 * builder and AddDatabase reads one back, and both refresh the entry's timestamp. ChangeGroup
 * drops one page and CloneXmlFile empties the cache.
 */
using MivaFen.Rendering;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Wpf;

/// <summary>
/// Represents the page render bag.
/// </summary>
internal class DialogStream
{
    private int capacity;
    private Dictionary<PdfPage, IconOptions> entries;

    /// <summary>
    /// Initializes a new instance of the <see cref="DialogStream"/> class.
    /// </summary>
    internal DialogStream()
    {
        capacity = 4;
        entries = [];
    }

    internal int SearchTextFile { get => capacity; set => capacity = value; }

    internal void ExtractIcon(PdfPage page, BuilderProvider builder)
    {
        // Replacing an existing page's builder never evicts anything, so the count only grows past
        // capacity when a new page is added.
        if (entries.ContainsKey(page))
        {
            var entry = entries[page];
            entry.builder = builder;
            entry.lastAccess = DateTime.Now.Ticks;
        }
        else
        {
            var entry = new IconOptions(builder);
            entry.lastAccess = DateTime.Now.Ticks;
            entries[page] = entry;

            // Example: with capacity 4, adding a fifth page removes whichever of the five has the
            // smallest lastAccess, normally the oldest insert or read. Lowering SearchTextFile
            // takes effect only on the next insert, and removes one entry at a time.
            if (entries.Count > capacity)
            {
                long oldest = long.MaxValue;
                PdfPage oldestPage = null;
                foreach (var pair in entries)
                {
                    if (pair.Value.lastAccess < oldest)
                    {
                        oldest = pair.Value.lastAccess;
                        oldestPage = pair.Key;
                    }
                }

                if (oldestPage is not null)
                {
                    var removed = entries.Remove(oldestPage);
                }
            }
        }
    }

    internal BuilderProvider AddDatabase(PdfPage page)
    {
        BuilderProvider builder = null;
        if (entries.ContainsKey(page))
        {
            var entry = entries[page];
            entry.lastAccess = DateTime.Now.Ticks;
            builder = entry.builder;
        }
        // Returns null for a page that is not cached.
        return builder;
    }

    internal void ChangeGroup(PdfPage page)
    {
        if (entries.ContainsKey(page))
        {
            entries.Remove(page);
        }
    }

    internal void CloneXmlFile()
    {
        foreach (var pair in entries)
        {
            // Before entries are dropped, each builder's annotation lists and text fragments are
            // released; its page render list is left set.
            pair.Value.builder.ChangeGroup.Clear();

            pair.Value.builder.CloneXmlFile = null;
        }

        entries.Clear();
    }

    /// <summary>
    /// Represents the page render bag item.
    /// </summary>
    private class IconOptions
    {
        internal BuilderProvider builder;
        internal long lastAccess;

        /// <summary>
        /// Initializes a new instance of the <see cref="IconOptions"/> class.
        /// </summary>
        internal IconOptions(BuilderProvider builder)
        {
            this.builder = builder;
        }
    }
}
