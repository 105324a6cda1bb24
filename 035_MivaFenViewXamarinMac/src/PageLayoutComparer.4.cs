/*
 * Sorts page layouts in ascending order of their order field. Layouts with equal order values
 * compare as equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
  internal class PageLayoutComparer : IComparer<PageLayout>
  {
    public int Compare(PageLayout x, PageLayout y)
    {
      if (x.order < y.order)
        return -1;
      if (x.order > y.order)
        return 1;

      return 0;
    }
  }
}
