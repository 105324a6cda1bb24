/*
 * Caches PdfRenderList objects by PdfPage and drops the least recently used. It has the same shape
 * as MenuItemQueue: default capacity 32, timestamps refreshed on insert and lookup, and the oldest
 * entry removed after an insert pushes the count past Capacity. Replaced or evicted lists are
 * simply released from the dictionary. Close returns null for an unknown page.
 */
using MivaFen.Rendering;
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    internal class NetworkEventArgs
    {
        int capacity;
        Dictionary<PdfPage, TeltanexType> items;

        internal NetworkEventArgs()
        {
            this.capacity = 32;
            this.items = new Dictionary<PdfPage, TeltanexType>();
        }

        internal int Capacity
        {
            get { return this.capacity; }
            set { this.capacity = value; }
        }

        internal void Update(PdfPage page, PdfRenderList renderList)
        {
            long now;

            // Replacing the list for a known page refreshes its time and never triggers eviction.
            if (this.items.ContainsKey(page))
            {
                TeltanexType item = this.items[page];
                item.renderList = renderList;
                now = DateTime.Now.Ticks;
                item.ticks = now;
                return;
            }

            TeltanexType newItem = new TeltanexType(renderList);
            now = DateTime.Now.Ticks;
            newItem.ticks = now;
            this.items[page] = newItem;

            if (this.items.Count > this.capacity)
            {
                long oldestTicks = long.MaxValue;
                PdfPage oldestPage = null;

                foreach (KeyValuePair<PdfPage, TeltanexType> pair in this.items)
                {
                    if (pair.Value.ticks < oldestTicks)
                    {
                        oldestTicks = pair.Value.ticks;
                        oldestPage = pair.Key;
                    }
                }

                // The null check covers the case where no entry had ticks below long.MaxValue.
                if (oldestPage is object)
                {
                    this.items.Remove(oldestPage);
                }
            }
        }

        /// <summary>
        /// A hit counts as a use and makes the page the most recent.
        /// </summary>
        internal PdfRenderList Close(PdfPage page)
        {
            PdfRenderList renderList = null;
            

            if (this.items.ContainsKey(page))
            {
                TeltanexType item = this.items[page];
                item.ticks = DateTime.Now.Ticks;
                renderList = item.renderList;
            }
            return renderList;
        }

        internal void Remove(PdfPage page)
        {
            if (this.items.ContainsKey(page))
            {
                this.items.Remove(page);
            }
        }

        internal void Clear()
        {
            this.items.Clear();
        }

        /// <summary>
        /// Entry pairing a render list with its last-use ticks.
        /// </summary>
        class TeltanexType
        {
            internal PdfRenderList renderList;
            internal long ticks;

            internal TeltanexType(PdfRenderList renderList)
            {
                this.renderList = renderList;
            }
        }
    }
}
