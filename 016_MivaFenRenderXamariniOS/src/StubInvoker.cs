/*
 * One cell of the coverage accumulator, or a pool sentinel. Three independent links let a cell sit
 * at once in the pool chain (Prev), the insertion-order list (prev_gap) and its row's X-ordered
 * bucket (Next).
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class StubInvoker
    {
        internal int X;
        internal int Y;
        internal int Length;
        internal int Cover;
        internal StubInvoker Next;
        internal StubInvoker Prev;
        internal StubInvoker prev_gap;

        internal StubInvoker(int x, int y, int length, int cover)
        {
            this.X = x;
            this.Y = y;
            this.Cover = cover;
            this.Length = length;
        }

        internal void Set(int x, int y, int length, int cover)
        {
            this.X = x;
            this.Y = y;
            this.Cover = cover;
            this.Length = length;
        }

        internal void Set(int x, int y)
        {
            this.X = x;
            this.Y = y;
        }

        /// <summary>
        /// Overwrites both accumulators, whereas Add sums into them.
        /// </summary>
        internal void SetCover(int length, int cover)
        {
            this.Cover = cover;
            this.Length = length;
        }

        internal void Add(int length, int cover)
        {
            this.Cover += cover;
            this.Length += length;
        }
    }
}
