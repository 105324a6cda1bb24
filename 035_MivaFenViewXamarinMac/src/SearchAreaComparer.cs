using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
    /// Compares searchAreas.
    /// </summary>
    internal class SearchAreaComparer : IComparer<SearchArea>
    {
        public SearchAreaComparer()
        {
        }

        /// <summary>
        /// Compares search areas by their order.
        /// </summary>
        /// <param name="x">Search area.</param>
        /// <param name="y">Search area.</param>
        /// <returns>Compare result.</returns>
        public int Compare(SearchArea x, SearchArea y)
        {
            if (x.order < y.order)
            {
                return -1;
            }
            if (x.order > y.order)
            {
                return 1;
            }
            return 0;
        }
    }
}
