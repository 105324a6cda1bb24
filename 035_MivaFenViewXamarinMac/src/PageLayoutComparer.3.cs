/*
 * Orders PageLayout objects ascending by sortOrder alone, reporting equal sortOrder values as
 * equal, for any sort that takes an IComparer.
 */
namespace MivaFen.View.Xamarin.Mac
{
    using System.Collections.Generic;

    internal class PageLayoutComparer : IComparer<PageLayout>
    {
        public PageLayoutComparer()
        {
        }

        public int Compare(PageLayout x, PageLayout y)
        {
            if (x.sortOrder < y.sortOrder)
            {
                return -1;
            }
            if (x.sortOrder > y.sortOrder)
            {
                return 1;
            }
            return 0;
        }
    }
}
