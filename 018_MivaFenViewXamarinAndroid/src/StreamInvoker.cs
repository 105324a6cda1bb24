using System.Collections.Generic;
using MivaFen.View;

namespace MivaFen.View.Xamarin.Android
{
    /// <summary>
    /// Compares page tiles by their order value.
    /// </summary>
    /// <remarks>
    /// Used internally.
    /// </remarks>
    internal class StreamInvoker : IComparer<MethoselneNoer>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public StreamInvoker()
        {
        }

        /// <summary>
        /// Compare.
        /// </summary>
        public int Compare(MethoselneNoer x, MethoselneNoer y)
        {
            // The comparison sorts tiles by ascending order; equal orders compare as 0, so their
            // relative order depends on the sort used.
            if (x.order < y.order)
            {
                return -1;
            }
            else if (x.order > y.order)
            {
                return 1;
            }
            return 0;
        }
    }
}
