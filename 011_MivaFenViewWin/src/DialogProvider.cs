/*
 * Keeps OutlineInfo objects keyed by their FormatConnection value and hands them back for reuse.
 * When the count goes over capacity, it evicts and disposes the entry touched least recently.
 * AddOutline puts outlines in and stamps each with the current tick count. ReduceMemory takes one
 * back out: the exact cached match, a compatible entry rebuilt from the request, or the request
 * itself. Outlines returned on the non-exact paths are flagged UnregisterContext, which makes
 * AddOutline ignore them. Dispose disposes every outline still held and empties the cache.
 */
namespace MivaFen.View.Win
{
    using System;
    using System.Collections.Generic;

    internal class DialogProvider : IDisposable
    {
        #region Fields

        private bool disposed;
        private int capacity;

        /// <summary>
        /// Keyed by OutlineInfo.FormatConnection. Each entry also carries the tick of its last add
        /// or lookup, and that tick decides eviction order.
        /// </summary>
        private Dictionary<long, CacheEntry> entries;

        #endregion

        #region Constructors

        internal DialogProvider()
            : base()
        {
            this.capacity = 32;
            this.entries = new Dictionary<long, CacheEntry>();
            this.disposed = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Capacity is checked only inside AddOutline and ReduceMemory, so lowering it evicts
        /// nothing until the next AddOutline call.
        /// </summary>
        internal int DisconnectComponent
        {
            get { return capacity; }
            set { capacity = value; }
        }

        internal int AllocateRegistry
        {
            get { return entries.Count; }
        }

        #endregion

        #region Methods

        internal void LoadRegistry(List<OutlineInfo> outlines)
        {
            foreach (var outlineInfo in outlines)
            {
                this.AddOutline(outlineInfo);
            }
        }

        internal void AddOutline(OutlineInfo outline)
        {
            // Outlines already handed out by ReduceMemory, which sets UnregisterContext, and
            // outlines with CheckBitmap set are not cached.
            if (outline.UnregisterContext || outline.CheckBitmap)
            {
                return;
            }

            CacheEntry entry = new CacheEntry(outline);
            entry.lastAccess = DateTime.Now.Ticks;

            // Indexer assignment replaces any entry with the same key instead of throwing, so
            // re-adding an outline refreshes its stamp.
            entries[outline.FormatConnection] = entry;

            if (entries.Count > capacity)
            {
                // Each pass scans all entries for the smallest lastAccess. Example: with capacity
                // 32 and 33 entries, one pass evicts the oldest entry and the loop ends.
                while (entries.Count > capacity)
                {
                    long oldestTicks = long.MaxValue;
                    long oldestKey = 0;
                    foreach (var pair in entries)
                    {
                        if (pair.Value.lastAccess < oldestTicks)
                        {
                            oldestTicks = pair.Value.lastAccess;
                            oldestKey = pair.Key;
                        }
                    }

                    // Keys of zero or below are never chosen for eviction. If the oldest entry has
                    // such a key, the loop stops and the cache stays above capacity.
                    if (oldestKey > 0)
                    {
                        // Eviction disposes the outline, so an outline passed to AddOutline
                        // belongs to the cache from then on.
                        outline = entries[oldestKey].outline;
                        outline.Dispose();
                        entries.Remove(oldestKey);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// If the key matches and CloneXmlFile is equal, the cached object is removed and returned
        /// untouched. Otherwise, below capacity the caller's outline itself is returned. At
        /// capacity, a cached entry with the same NavigateEditor and ConnectSymbol is removed and
        /// rebuilt from the request through BuildNetwork and ListStream; if none exists, the
        /// request is returned. Every non-exact result is then marked AllocateDevice and
        /// UnregisterContext.
        /// </summary>
        internal OutlineInfo ReduceMemory(OutlineInfo outline)
        {
            OutlineInfo result = null;
            bool sameVersion = false;

            if (entries.ContainsKey(outline.FormatConnection))
            {
                // A key hit refreshes the stamp even when CloneXmlFile differs, and in that case
                // the stale entry stays in the cache.
                entries[outline.FormatConnection].lastAccess = DateTime.Now.Ticks;
                result = entries[outline.FormatConnection].outline;
                sameVersion = result.CloneXmlFile == outline.CloneXmlFile;
            }

            if (sameVersion)
            {
                entries.Remove(outline.FormatConnection);
            }
            else
            {
                result = null;

                if (entries.Count < capacity)
                {
                    result = outline;
                }
                else
                {
                    foreach (var pair in entries)
                    {
                        if (pair.Value.outline.NavigateEditor == outline.NavigateEditor &&
                            pair.Value.outline.ConnectSymbol == outline.ConnectSymbol)
                        {
                            result = pair.Value.outline;
                            break;
                        }
                    }

                    if (result == null)
                    {
                        result = outline;
                    }
                    else
                    {
                        entries.Remove(result.FormatConnection);
                        result.BuildNetwork(outline);
                        // ListStream gets the entry's own ReduceBookmark and the inverse of the
                        // request pane's ReplaceBuilder flag.
                        result.ListStream(result.ReduceBookmark, !outline.SplitContext.ReplaceBuilder);
                    }
                }

                // ImageLoader.UpdateOutlines sets AllocateDevice back to false once a tile has
                // been rendered into the outline. UnregisterContext keeps AddOutline from caching
                // the outline again.
                result.AllocateDevice = true;
                result.UnregisterContext = true;
            }

            return result;
        }

        /// <summary>
        /// Sets AllocateDevice on every cached outline whose GenerateMemory equals value; no entry
        /// is removed.
        /// </summary>
        internal void JoinBuilder(int value)
        {
            foreach (var pair in entries)
            {
                if (pair.Value.outline.GenerateMemory == value)
                {
                    pair.Value.outline.AllocateDevice = true;
                }
            }
        }

        internal void ExtractMemory()
        {
            foreach (var pair in entries)
            {
                pair.Value.outline.Dispose();
            }

            entries.Clear();
        }

        protected virtual void ReduceNetwork(bool disposing)
        {
            // The disposed flag makes a second call do nothing, so outlines are disposed at most
            // once.
            if (!this.disposed)
            {
                this.ExtractMemory();
                this.disposed = true;
            }
        }

        public void Dispose()
        {
            ReduceNetwork(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Inner classes

        private class CacheEntry
        {
            internal OutlineInfo outline;

            internal long lastAccess;

            internal CacheEntry(OutlineInfo outline)
            {
                this.outline = outline;
            }

            public override string ToString()
            {
                return outline.ToString();
            }
        }

        #endregion
    }
}
