/*
 * Caches finished tile images keyed by tile key, with at most AllocateConnection entries (32 by
 * default). NavigateDomain stores a new image, replacing any image under the same key and evicting
 * the least recently used one when the cap is passed. DisconnectMethod looks an image up and drops
 * it if its resolution is stale. UncheckMemory(double) purges every entry of another resolution,
 * and QuoteVector empties the cache. The cache owns its images: every path except QuoteNode calls
 * UncheckMemory on an image when it leaves the table.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class DiskTable
    {
		#region Nested Types

		/// <summary>
		/// PaneScope pairs a cached image with the DateTime tick count of its last store or hit,
		/// and eviction uses that count.
		/// </summary>
		class PaneScope
		{
			internal DirectorySerializer tmpDirectorySerializer;
			internal long lngLastAccessed;

			internal PaneScope(DirectorySerializer tmpDirectorySerializer)
			{
				this.tmpDirectorySerializer = tmpDirectorySerializer;
			}
		}

        #endregion

        #region Private Fields

        private int pMemBlockCount;
        private Dictionary<int, PaneScope> pMemRenderImageCollection;

        #endregion

        #region Constructors

        internal DiskTable()
        {
            pMemBlockCount = 32;
            pMemRenderImageCollection = new Dictionary<int, PaneScope>();
        }

        #endregion

        #region Internal Properties

        internal int AllocateConnection
        {
            get
            {
                return pMemBlockCount;
            }
            set
            {
                pMemBlockCount = value;
            }
        }

        #endregion

        #region Internal Methods

        internal void NavigateDomain(DirectorySerializer tmpRenderImage)
        {
            // When the key is already present, the old image is released and the entry is reused
            // with a fresh tick.
            if (pMemRenderImageCollection.ContainsKey(tmpRenderImage.childObject.PublishSymbol))
            {
                PaneScope MemImg = pMemRenderImageCollection[tmpRenderImage.childObject.PublishSymbol];
                MemImg.tmpDirectorySerializer.UncheckMemory();
                MemImg.tmpDirectorySerializer = tmpRenderImage;
                MemImg.lngLastAccessed = System.DateTime.Now.Ticks;
            }
            else
            {
                //if the mem block count exceed the maximum count,then remove the oldest unused image
                PaneScope tmpScope = new PaneScope(tmpRenderImage);
                tmpScope.lngLastAccessed = System.DateTime.Now.Ticks;
                pMemRenderImageCollection[tmpRenderImage.childObject.PublishSymbol] = tmpScope;

                // The cap is checked after the insert, so the table briefly holds cap + 1 entries
                // and then drops one. For example, the 33rd distinct key with a cap of 32 evicts
                // the entry with the smallest tick. The new entry has just been stamped, so it is
                // normally not the one picked.
                if (pMemRenderImageCollection.Count > pMemBlockCount)
                {
                    long lngLastAccessedTime = long.MaxValue;
                    // intKey is always overwritten: the table is non-empty here, and any real tick
                    // is below long.MaxValue.
                    int intKey = 0;
                    foreach (KeyValuePair<int, PaneScope> kv in pMemRenderImageCollection)
                    {
                        if (kv.Value.lngLastAccessed < lngLastAccessedTime)
                        {
                            lngLastAccessedTime = kv.Value.lngLastAccessed;
                            intKey = kv.Key;
                        }
                    }

                    pMemRenderImageCollection[intKey].tmpDirectorySerializer.UncheckMemory();
                    pMemRenderImageCollection.Remove(intKey);
                }
            }
        }

        internal DirectorySerializer DisconnectMethod(int key, double res, bool bGetWithoutRes)
        {
            DirectorySerializer tmpRenderImage = null;
            if (pMemRenderImageCollection.ContainsKey(key))
            {
                PaneScope MemImg = pMemRenderImageCollection[key];
                // Resolutions are compared by exact double equality. A true bGetWithoutRes returns
                // the image whatever its resolution and refreshes its tick.
                if (MemImg.tmpDirectorySerializer.dRes == res || bGetWithoutRes)
                {
                    MemImg.lngLastAccessed = System.DateTime.Now.Ticks;
                    tmpRenderImage = MemImg.tmpDirectorySerializer;
                }
                else
                {
                    // A cached image at another resolution is released and removed, and the method
                    // then returns null.
                    MemImg.tmpDirectorySerializer.UncheckMemory();
                    bool i;
                    i = pMemRenderImageCollection.Remove(key);
                }
            }

            return tmpRenderImage;
        }

        internal void QuoteNode(PaneCollection tile)
        {
            if (pMemRenderImageCollection.ContainsKey(tile.PublishSymbol))
            {
                // Only the entry is dropped here; the image's UncheckMemory is not called.
                pMemRenderImageCollection.Remove(tile.PublishSymbol);
            }
        }

        internal void QuoteVector()
        {
            foreach (KeyValuePair<int, PaneScope> kv in pMemRenderImageCollection)
            {
                kv.Value.tmpDirectorySerializer.UncheckMemory();
            }

            pMemRenderImageCollection.Clear();
        }

        internal void UncheckMemory(double arg)
        {
            // The keys are copied first because removing from a Dictionary while enumerating it
            // throws.
            int[] keyArray = new int[pMemRenderImageCollection.Count];
            pMemRenderImageCollection.Keys.CopyTo(keyArray, 0);
            for (int j = 0; j < keyArray.Length; j++)
            {
                PaneScope MemImg = pMemRenderImageCollection[keyArray[j]];
                // Only images whose dRes equals arg survive; all others are released and removed.
                if (MemImg.tmpDirectorySerializer.dRes != arg)
                {
                    MemImg.tmpDirectorySerializer.UncheckMemory();
                    bool i;
                    i = pMemRenderImageCollection.Remove(keyArray[j]);
                }
            }
        }

        #endregion
    }
}
