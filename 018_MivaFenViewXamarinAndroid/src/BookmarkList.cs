/*
 * Caches EditorScope objects keyed by their ResourceEditor's UnregisterBitmap value. Each entry is
 * stamped with DateTime.Now.Ticks when it is stored or hit, so the least recently used one can be
 * evicted once the count passes ClearMenu (32 by default). Every path that drops an entry first
 * calls the scope's SelectImage, which disposes its Bitmap. JoinAction treats a scale mismatch as
 * a miss unless told to accept any scale. SelectImage(double) purges entries at other scales, and
 * OpenMenuItem and ResolveDialog remove one or all entries.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    class BookmarkList
    {
        /// <summary>
        /// Capacity limit: PublishWindow evicts once the count exceeds it, so with the default of
        /// 32 at most 32 entries remain after each insert.
        /// </summary>
        private int lastNode;
        private Dictionary<int, VectorProvider> nextReason;

        internal BookmarkList()
        {
            this.lastNode = 32;
            this.nextReason = new Dictionary<int, VectorProvider>();
        }

        internal int ClearMenu
        {
            get { return lastNode; }
            set { lastNode = value; }
        }

        internal void PublishWindow(EditorScope lastNode)
        {
            // Replacing an existing key disposes the old scope's bitmap and refreshes the stamp;
            // no eviction is needed because the count does not change.
            if (nextReason.ContainsKey(lastNode.captionPosition.UnregisterBitmap))
            {
                VectorProvider context = nextReason[lastNode.captionPosition.UnregisterBitmap];
                context.lastNode.SelectImage();
                context.lastNode = lastNode;
                context.nextReason = DateTime.Now.Ticks;
            }
            else
            {
                VectorProvider context = new VectorProvider(lastNode);
                context.nextReason = DateTime.Now.Ticks;
                nextReason[lastNode.captionPosition.UnregisterBitmap] = context;

                // Runs only after a new key is added, e.g. the 33rd key under the default limit;
                // the entry with the oldest stamp is disposed and removed, bringing the count back
                // to 32.
                if (nextReason.Count > this.lastNode)
                {
                    long minTicks = long.MaxValue;
                    int unrequiredKey = 0;

                    foreach (KeyValuePair<int, VectorProvider> pair in nextReason)
                    {
                        if (pair.Value.nextReason < minTicks)
                        {
                            minTicks = pair.Value.nextReason;
                            unrequiredKey = pair.Key;
                        }
                    }

                    nextReason[unrequiredKey].lastNode.SelectImage();
                    bool returnValue = nextReason.Remove(unrequiredKey);
                }

            }
        }

        /// <summary>
        /// Returns null on a miss. A hit is returned when its scale equals nextReason or when
        /// captionPosition is true. Otherwise the entry is disposed and removed and null is
        /// returned, e.g. a scope at 1.5 requested at 2.0 with false is dropped.
        /// </summary>
        internal EditorScope JoinAction(int lastNode, double nextReason, bool captionPosition)
        {
            EditorScope dataCacheContext = null;

            if (this.nextReason.ContainsKey(lastNode))
            {
                VectorProvider context = this.nextReason[lastNode];
                if (context.lastNode.variableCollection == nextReason | captionPosition)
                {
                    context.nextReason = DateTime.Now.Ticks;
                    dataCacheContext = context.lastNode;
                }
                else
                {
                    context.lastNode.SelectImage();
                    bool returnValue = this.nextReason.Remove(lastNode);
                }

            }
            return dataCacheContext;
        }

        internal void OpenMenuItem(ResourceEditor lastNode)
        {
            if (nextReason.ContainsKey(lastNode.UnregisterBitmap)) { nextReason[lastNode.UnregisterBitmap].lastNode.SelectImage(); nextReason.Remove(lastNode.UnregisterBitmap); }
        }

        /// <summary>
        /// Disposes every cached bitmap before emptying the dictionary.
        /// </summary>
        internal void ResolveDialog()
        {
            foreach (VectorProvider context in nextReason.Values)
            {
                context.lastNode.SelectImage();
            }
            nextReason.Clear();
        }

        /// <summary>
        /// Keys are copied first because removing from a Dictionary while enumerating it throws.
        /// </summary>
        internal void SelectImage(double lastNode)
        {
            int[] keys = new int[nextReason.Count];
            nextReason.Keys.CopyTo(keys, 0);
            for (int i = 0; i < keys.Length; i++)
            {
                VectorProvider context = nextReason[keys[i]];
                if (context.lastNode.variableCollection != lastNode)
                {
                    context.lastNode.SelectImage();
                    bool returnValue = nextReason.Remove(keys[i]);
                }

            }
        }

        /// <summary>
        /// Pairs a cached scope with the tick count of its last store or hit, which decides
        /// eviction order.
        /// </summary>
        private class VectorProvider
        {
            internal EditorScope lastNode;
            internal long nextReason;

            internal VectorProvider(EditorScope lastNode)
            {
                this.lastNode = lastNode;
            }
        }
    }
}
