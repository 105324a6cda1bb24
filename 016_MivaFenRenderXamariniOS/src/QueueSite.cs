/*
 * Pools StubInvoker cells in a chain linked through Prev, starting from a sentinel. Create walks
 * forward, reusing an existing cell after clearing its data and links, or appending a new one when
 * the chain has run out.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    internal class QueueSite
    {
        private StubInvoker _first;
        private StubInvoker _last;

        internal QueueSite()
        {
            this.Reset();
        }

        internal StubInvoker Create(int x, int y, int length, int cover)
        {
            StubInvoker mingw_obj = this._last.Prev;
            if (mingw_obj == null)
            {
                mingw_obj = new StubInvoker(x, y, length, cover);
                this._last.Prev = mingw_obj;
            }
            else
            {
                mingw_obj.X = x;
                mingw_obj.Y = y;
                mingw_obj.Length = length;
                mingw_obj.Cover = cover;
                // Prev is kept so that the rest of the pooled chain stays reachable.
                mingw_obj.prev_gap = null;
                mingw_obj.Next = null;
            }
            this._last = this._last.Prev;

            return mingw_obj;
        }

        /// <summary>
        /// Rewinds to the sentinel so later Create calls reuse the cells already allocated instead
        /// of allocating new ones.
        /// </summary>
        internal void Finalize()
        {
            this._last = this._first;
        }

        internal void Reset()
        {
            // Drops the whole chain by starting from a fresh sentinel.
            this._first = this._last = new StubInvoker(Int16.MaxValue, Int16.MaxValue, 0, 0);
        }
    }
}
