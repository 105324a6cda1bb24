/*
 * Keeps finished tiles in a size-bounded cache keyed by LineLoader.UncheckPane. Each entry wraps a
 * MenuItemTree and the tick count of its last store or hit. When the count passes the limit, the
 * entry with the oldest usage time is evicted. Removals made by ConnectServer, eviction,
 * EditComponent and PrintDockingPane dispose the tile's bitmap through UpdateQueue. Lookups can
 * demand a matching render scale, and PrintDockingPane purges tiles at any other scale.
 */
namespace MivaFen.View.Xamarin.Android
{
    using System;
    using System.Collections.Generic;

    using MivaFen;
    using MivaFen.Graphics;
    using MivaFen.Rendering;

    class ActivatorInfo
    {
        /// <summary>
        /// Upper bound on cached tiles, 32 by default. ReduceOutline only enforces it when a new
        /// key is added, and it removes one entry per add.
        /// </summary>
        private int maxSize;
        private Dictionary<int, DriveLoader> bitmapCache;

        internal ActivatorInfo()
        {
            maxSize = 32;
            bitmapCache = new Dictionary<int,DriveLoader>();
        }

        internal int JoinImage
        {
            get{ return maxSize; }
            set{ maxSize = value; }
        }

        internal void ReduceOutline(MenuItemTree bitmapRow)
        {
            // Replacing an existing key disposes the old tile's bitmap before storing the new one.
            // The count is unchanged, so no eviction follows.
            if (bitmapCache.ContainsKey(bitmapRow.activeTimer.UncheckPane))
            {
                DriveLoader entry = bitmapCache[bitmapRow.activeTimer.UncheckPane];
                entry.bitmapRow.UpdateQueue();
                entry.bitmapRow = bitmapRow;
                entry.usageTime = DateTime.Now.Ticks;
            }
            else
            {
                DriveLoader entry = new DriveLoader(bitmapRow);
                entry.usageTime = DateTime.Now.Ticks;
                bitmapCache[bitmapRow.activeTimer.UncheckPane] = entry;
                // The new entry normally has the latest tick count, so the scan picks an older
                // one. On equal ticks the strict comparison keeps the first one found. Example:
                // with a limit of 32, the 33rd distinct key evicts the oldest of the earlier 32.
                if (bitmapCache.Count > maxSize)
                {
                    long leastUsageTime = long.MaxValue;
                    int leastKey = 0;
                    foreach (KeyValuePair<int, DriveLoader> pair in bitmapCache)
                    {
                        if (pair.Value.usageTime < leastUsageTime)
                        {
                            leastUsageTime = pair.Value.usageTime;
                            leastKey = pair.Key;
                        }
                    }

                    bitmapCache[leastKey].bitmapRow.UpdateQueue();
                    bool b = bitmapCache.Remove(leastKey);
                }
            }
        }

        /// <summary>
        /// Returns the cached tile for key, or null. A tile at another scale is returned only when
        /// anyResolution is true. Otherwise it is disposed and dropped, so the caller gets null and
        /// must render afresh. A hit refreshes the usage time.
        /// </summary>
        internal MenuItemTree ConnectServer(int key, double resolution, bool anyResolution)
        {
            MenuItemTree bitmapRow = null;
            if (bitmapCache.ContainsKey(key))
            {
                DriveLoader entry = bitmapCache[key];
                if (entry.bitmapRow.sessionSet == resolution || anyResolution)
                {
                    entry.usageTime = DateTime.Now.Ticks;
                    bitmapRow = entry.bitmapRow;
                }
                else
                {
                    entry.bitmapRow.UpdateQueue();
                    bool b = bitmapCache.Remove(key);
                }
            }
            return bitmapRow;
        }

        internal void ChangePage(LineLoader key)
        {
            if (bitmapCache.ContainsKey(key.UncheckPane))
            {
                bool c = bitmapCache.Remove(key.UncheckPane);
            }
        }

        internal void EditComponent()
        {
            foreach (KeyValuePair<int, DriveLoader> pair in bitmapCache)
            {
                pair.Value.bitmapRow.UpdateQueue();
            }
            bitmapCache.Clear();
        }

        /// <summary>
        /// Keys are copied to an array first because entries are removed during the walk, which a
        /// live enumeration of the dictionary would not allow.
        /// </summary>
        internal void PrintDockingPane(double resolution)
        {
            int[] buffer = new int[bitmapCache.Count];
            bitmapCache.Keys.CopyTo(buffer, 0);
            for (int i = 0; i < buffer.Length; i++)
            {
                DriveLoader entry = bitmapCache[buffer[i]];
                if (entry.bitmapRow.sessionSet != resolution)
                {
                    entry.bitmapRow.UpdateQueue();
                    bool b = bitmapCache.Remove(buffer[i]);
                }
            }
        }

        private class DriveLoader
        {
            internal MenuItemTree bitmapRow;
            internal long usageTime;

            internal DriveLoader(MenuItemTree bitmapRow)
            {
                this.bitmapRow = bitmapRow;
            }
        }
    }
}
