/*
 * Holds up to NavigateSelection tiles (32 by default) for reuse, keyed by each tile's
 * CheckTeltanex and stamped with its last use time. HideBuilder adds tiles and evicts the least
 * recently stamped ones. ListProject takes a tile out for reuse or recycles a cached one of the
 * same size. SaveNode and Dispose dispose every held tile.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class ViewProvider : global::System.IDisposable
    {
        private bool disposed;
        private int capacity;

        private Dictionary<long, TextFileHelper> visibleIndices;

        internal ViewProvider()
        {
            capacity = 32;
            visibleIndices = new Dictionary<long, TextFileHelper>();
            disposed = false;
        }

        internal int NavigateSelection
        {
            get { return capacity; }
            set { capacity = value; }
        }

        internal int GenerateTreeNode
        {
            get { return visibleIndices.Count; }
        }


        internal void OrderStub(List<DriveList> array)
        {
            foreach (var pageTile in array)
            {
                HideBuilder(pageTile);
            }
        }

        internal void HideBuilder(DriveList pageTile)
        {
            // Tiles flagged HideIcon or UpdateAspect are not cached; ListProject sets HideIcon on
            // every tile it builds.
            if (pageTile.HideIcon || pageTile.UpdateAspect)
                return;

            var textFileHelper = new TextFileHelper(pageTile);
            textFileHelper.counter = global::System.DateTime.Now.Ticks;

            // An entry with the same key is replaced.
            visibleIndices[pageTile.CheckTeltanex] = textFileHelper;

            if (visibleIndices.Count > capacity)
            {
                // Each pass disposes and removes the entry with the smallest stamp; with capacity
                // 32, a 33rd entry causes one eviction. If the oldest entry's key is not positive,
                // the loop stops and the cache stays over capacity.
                while (visibleIndices.Count > capacity)
                {
                    long minVal = long.MaxValue;
                    long minKey = 0;
                    foreach (var kp in visibleIndices)
                    {
                        if (kp.Value.counter < minVal)
                        {
                            minVal = kp.Value.counter;
                            minKey = kp.Key;
                        }
                    }
                    if (minKey > 0)
                    {
                        pageTile = visibleIndices[minKey].pageTile;
                        pageTile.Dispose();
                        visibleIndices.Remove(minKey);
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// A hit whose SaveMenu matches is removed and returned as it is. Otherwise: below
        /// capacity, the request tile itself is used; when full, a cached tile with the same
        /// PrintPage and ResolveProject is taken out, refilled from the request and used, falling
        /// back to the request tile. Every non-reused result is marked UnregisterConnection and
        /// HideIcon.
        /// </summary>
        internal DriveList ListProject(DriveList pageTile)
        {
            DriveList cachedTile = null;
            bool tileFromCache = false;

            if (visibleIndices.ContainsKey(pageTile.CheckTeltanex))
            {
                visibleIndices[pageTile.CheckTeltanex].counter = global::System.DateTime.Now.Ticks;
                cachedTile = visibleIndices[pageTile.CheckTeltanex].pageTile;
                // A hit with a different SaveMenu stays cached but gets a fresh stamp.
                tileFromCache = (cachedTile.SaveMenu == pageTile.SaveMenu);
            }

            if (tileFromCache)
            {
                visibleIndices.Remove(pageTile.CheckTeltanex);
            }
            else
            {
                cachedTile = null;
                if (visibleIndices.Count < capacity)
                {
                    cachedTile = pageTile;
                }
                else
                {
                    foreach (var kp in visibleIndices)
                    {
                        if (kp.Value.pageTile.PrintPage == pageTile.PrintPage &&
                            (kp.Value.pageTile.ResolveProject == pageTile.ResolveProject))
                        {
                            cachedTile = kp.Value.pageTile;
                            break;
                        }
                    }

                    if (cachedTile == null)
                    {
                        cachedTile = pageTile;
                    }
                    else
                    {
                        visibleIndices.Remove(cachedTile.CheckTeltanex);
                        cachedTile.QuoteStore(pageTile);
                        cachedTile.ToggleTemplate(cachedTile.ResolveStub, !pageTile.DeployTeltanex);
                    }
                }

                cachedTile.UnregisterConnection = true;

                cachedTile.HideIcon = true;
            }

            return cachedTile;
        }

        /// <summary>
        /// Marks only the tiles whose InsertControl equals the given value.
        /// </summary>
        internal void FormatBookmark(int versionAvailable)
        {
            foreach (var kp in visibleIndices)
            {
                if (kp.Value.pageTile.InsertControl == versionAvailable)
                {

                    kp.Value.pageTile.UnregisterConnection = true;
                }
            }
        }

        internal void SaveNode()
        {
            foreach (var kp in visibleIndices)
            {
                kp.Value.pageTile.Dispose();
            }
            visibleIndices.Clear();
        }

        #region IDisposable Members

        protected virtual void IncreaseXmlFile(bool disposing)
        {
            if (!disposed)
            {
                SaveNode();

                disposed = true;
            }
        }

        public void Dispose()
        {
            this.IncreaseXmlFile(true);

            global::System.GC.SuppressFinalize(this);
        }

        #endregion

        private class TextFileHelper
        {

            internal DriveList pageTile;
            /// <summary>
            /// DateTime.Now ticks; eviction picks the smallest.
            /// </summary>
            internal long counter = 0;

            internal TextFileHelper(DriveList pageTile)
            {
                this.pageTile = pageTile;
            }

            public override string ToString()
            {
                return pageTile.ToString();
            }
        }
    }
}
