/*
 * Caches OptionsQueue render data per PdfPage, holding at most JoinSymbol pages (32 by default)
 * and evicting the one touched least recently. Timestamps are DateTime.Now ticks, refreshed on
 * every store and lookup.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Win
{
    internal class SelectionInfo
    {
        private int maxCount;
        private Dictionary<PdfPage, GroupService> cachedPages;

        internal SelectionInfo()
        {
            this.maxCount = 32;
            this.cachedPages = new Dictionary<PdfPage, GroupService>();
        }

        internal int JoinSymbol
        {
            get { return maxCount; }
            set { maxCount = value; }
        }

        /// <summary>
        /// Stores or replaces a page's render data and marks it most recent. Only a new page can
        /// trigger eviction, and then one entry goes: with a limit of 32, the 33rd page removes the
        /// page with the smallest tick value. Lowering the limit therefore shrinks the cache by one
        /// entry per new page, not all at once. Evicted render data is not cleared the way
        /// JoinSelection clears it.
        /// </summary>
        internal void CheckStub(PdfPage page, OptionsQueue renderData)
        {
            if (this.cachedPages.ContainsKey(page))
            {
                GroupService existing = this.cachedPages[page];
                existing.RenderData = renderData;
                existing.Ticks = DateTime.Now.Ticks;
                return;
            }

            GroupService entry = new GroupService(renderData);
            entry.Ticks = DateTime.Now.Ticks;
            this.cachedPages[page] = entry;

            if (this.cachedPages.Count > this.maxCount)
            {
                long oldestTicks = long.MaxValue;
                PdfPage oldestPage = null;

                foreach (KeyValuePair<PdfPage, GroupService> kvp in this.cachedPages)
                {
                    if (kvp.Value.Ticks < oldestTicks)
                    {
                        oldestTicks = kvp.Value.Ticks;
                        oldestPage = kvp.Key;
                    }
                }

                if (oldestPage != null)
                {
                    this.cachedPages.Remove(oldestPage);
                }
            }
        }

        /// <summary>
        /// Returns null for an unknown page; a hit also refreshes its timestamp.
        /// </summary>
        internal OptionsQueue UnregisterDirectory(PdfPage page)
        {
            OptionsQueue renderData = null;

            if (this.cachedPages.ContainsKey(page))
            {
                GroupService entry = this.cachedPages[page];
                entry.Ticks = DateTime.Now.Ticks;
                renderData = entry.RenderData;
            }

            return renderData;
        }

        internal void TogglePage(PdfPage page)
        {
            if (this.cachedPages.ContainsKey(page))
            {
                this.cachedPages.Remove(page);
            }
        }

        /// <summary>
        /// Clears each cached annotation list and text-fragment reference before dropping all
        /// entries.
        /// </summary>
        internal void JoinSelection()
        {
            foreach (KeyValuePair<PdfPage, GroupService> kvp in this.cachedPages)
            {
                kvp.Value.RenderData.TogglePage.Clear();
                kvp.Value.RenderData.JoinSelection = null;
            }

            this.cachedPages.Clear();
        }

        private class GroupService
        {
            internal OptionsQueue RenderData;
            internal long Ticks;

            internal GroupService(OptionsQueue renderData)
            {
                this.RenderData = renderData;
            }
        }
    }
}
