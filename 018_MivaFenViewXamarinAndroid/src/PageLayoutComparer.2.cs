/*
 * Orders page layouts by ascending sortOrder, so a sort puts lower values first; equal sortOrder
 * values compare as equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
    internal class PageLayoutComparer : IComparer<PageLayoutInfo>
    {
        public int Compare(PageLayoutInfo x, PageLayoutInfo y)
        {
            if (x.sortOrder < y.sortOrder)
                return -1;
            else if (x.sortOrder > y.sortOrder)
                return 1;

            return 0;
        }
    }
}
