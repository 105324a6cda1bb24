/*
 * Keeps tile images in a dictionary keyed by ClearProject, limited to CloseDomain entries (32 by
 * default). QuoteEmulator stores images with a timestamp and evicts the oldest ones. ClearView
 * refreshes an entry's timestamp, then either removes and returns a cached image with the same
 * UncheckGroup or returns the passed tile flagged as pending. Stores, replacements, evictions and
 * PublishTreeNode dispose the images they drop. A ClearView hit hands its image to the caller
 * without disposing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.Concurrent;
using System.Windows.Threading;

using System.Windows;
using MivaFen.Rendering;

namespace MivaFen.View.Wpf
{
    internal class WindowInfo  : IDisposable
    {
        /// <summary>
        /// Pairs an image with the DateTime.Now ticks of its last store or lookup, which eviction
        /// compares.
        /// </summary>
        class StoreProvider
        {
            internal ConditionScope Image;
            internal long m_lTimestamp;

            internal StoreProvider(ConditionScope image)
            {
                this.Image = image;
            }

            public override string ToString()
            {
                return this.Image.ToString();
            }
        }
       
        bool m_bDisposed;
        int m_iPictureSize;
        Dictionary<long, StoreProvider> m_PictureCache;

        internal WindowInfo()
        {
            this.m_iPictureSize = 32;
            this.m_PictureCache = new Dictionary<long, StoreProvider>();
            this.m_bDisposed = false;
        }

        internal int CloseDomain
        {
            get
            {
                return this.m_iPictureSize;
            }
            set
            {
                this.m_iPictureSize = value;
            }
        }

        internal int SelectDatabase
        {
            get
            {
                return this.m_PictureCache.Count;
            }
        }

        internal  void PublishPartition(List<ConditionScope> InlineTiles)
        {
            foreach (ConditionScope tiOrder in InlineTiles) {
                this.QuoteEmulator(tiOrder);
            }
        }

        /// <summary>
        /// Images still flagged IncreaseView or BuildMemory are not stored. Storing under a key
        /// that holds a different image object disposes that object first. Storing the same object
        /// again only refreshes its timestamp.
        /// </summary>
        internal void QuoteEmulator(ConditionScope image)
        {
            if (image.IncreaseView || image.BuildMemory) {
                return;
            }

            StoreProvider wrapper = new StoreProvider(image);
            wrapper.m_lTimestamp = DateTime.Now.Ticks;

            StoreProvider existing;
            if (this.m_PictureCache.TryGetValue(image.ClearProject, out existing) && !object.ReferenceEquals(existing.Image, image)) {
                existing.Image.Dispose();
            }

            this.m_PictureCache[image.ClearProject] = wrapper;

            // Each pass scans all entries for the smallest timestamp and removes that entry. With
            // capacity 32, the 33rd store disposes the entry stored or looked up longest ago.
            if (this.m_PictureCache.Count > this.m_iPictureSize)
            {
                while (this.m_PictureCache.Count > this.m_iPictureSize)
                {
                    long lEarliestTicks = Int64.MaxValue;

                    long lKeyToRemove = 0;
                    foreach (KeyValuePair<long, StoreProvider> kvp in this.m_PictureCache) {
                        if (kvp.Value.m_lTimestamp < lEarliestTicks) {
                            lEarliestTicks = kvp.Value.m_lTimestamp;
                            lKeyToRemove = kvp.Key;
                        }
                    }

                    // The loop stops only if nothing was found, so it cannot spin forever.
                    if (lEarliestTicks != Int64.MaxValue)
                    {
                        ConditionScope tileToDispose = this.m_PictureCache[lKeyToRemove].Image;
                        tileToDispose.Dispose();
                        this.m_PictureCache.Remove(lKeyToRemove);
                    }
                    else 
                    { 
                        break;
                    }
                   
                }
            }
        }

        /// <summary>
        /// On a hit whose UncheckGroup matches the tile's, the cached image leaves the cache and is
        /// returned with its flags unchanged. In every other case the tile passed in is returned,
        /// flagged OrderAspect and IncreaseView. Any entry with a different UncheckGroup stays
        /// cached.
        /// </summary>
        internal ConditionScope ClearView(ConditionScope tile)
        {
            ConditionScope image = null;

            bool bNeedDisposeRequested = false;

            if (this.m_PictureCache.ContainsKey(tile.ClearProject))
            {
                // The timestamp is refreshed on any key hit, even when the entry is not handed
                // back.
                this.m_PictureCache[tile.ClearProject].m_lTimestamp = DateTime.Now.Ticks;

                image = this.m_PictureCache[tile.ClearProject].Image;

                bNeedDisposeRequested = (image.UncheckGroup == tile.UncheckGroup);
            }

            if (bNeedDisposeRequested)
            {
                this.m_PictureCache.Remove(tile.ClearProject);
            }
            else
            {
                image = null;

                if (this.m_PictureCache.Count < this.m_iPictureSize)
                {
                    image = tile;
                }
                else if (image == null)
                {
                    image = tile;
                }
                else
                {                   
                    this.m_PictureCache.Remove(image.ClearProject);                    
                    image.DisposeProject(tile);
                    image.DetachPlugin(image.TestReference, !tile.SearchCondition.ViewBookmark);
                }

                image.OrderAspect = true;
                image.IncreaseView = true;             
            }

            return image;
        }

        /// <summary>
        /// Sets OrderAspect on each cached image whose EnableBuilder equals iOrder; no entry is
        /// removed.
        /// </summary>
        internal void AddPackage(int iOrder) {          
            foreach (KeyValuePair<long, StoreProvider> kvp in this.m_PictureCache) {
                if (kvp.Value.Image.EnableBuilder == iOrder) {
                    kvp.Value.Image.OrderAspect = true;
                }
            }
        }

        internal void PublishTreeNode()
        {
            foreach (StoreProvider img in this.m_PictureCache.Values)
            {
                img.Image.Dispose();
            }

            this.m_PictureCache.Clear();
        }

        /// <summary>
        /// The m_bDisposed guard makes every Dispose call after the first do nothing.
        /// </summary>
        protected virtual void DisposeMemory(bool disposing)
        {           
            if (!m_bDisposed)
            {
                this.PublishTreeNode();

                m_bDisposed = true;
            }
        }

        public void Dispose()
        {
            DisposeMemory(true);
            GC.SuppressFinalize(this);
        }
    }
}
