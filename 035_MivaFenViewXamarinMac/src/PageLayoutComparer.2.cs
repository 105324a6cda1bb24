/*
 * Orders PageLayout objects ascending by SortKey, returning -1, 1 or 0, for sorting calls that
 * take an IComparer.
 */
using System.Collections.Generic;
using MivaFen.Graphics;

namespace MivaFen.View.Xamarin.Mac
{
	class PageLayoutComparer : IComparer<PageLayout>
	{
        public int Compare(PageLayout x, PageLayout y)
        {
            if (x.SortKey < y.SortKey)
            {
                return -1;
            }
            else if (x.SortKey > y.SortKey)
            {
                return 1;
            }
            return 0;
        }
    }
}
