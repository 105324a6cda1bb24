/*
 * Orders page layouts by ascending SortOrder and treats equal values as equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win;

internal class PageLayoutComparer : IComparer<PageLayout>
{
    public int Compare(PageLayout x, PageLayout y)
    {
        if (x.SortOrder < y.SortOrder) return -1;
        if (x.SortOrder > y.SortOrder) return 1;
        return 0;
    }
}
