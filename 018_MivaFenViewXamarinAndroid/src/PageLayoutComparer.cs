/*
 * Orders page layouts by ascending SortKey and returns zero for equal keys, which leaves their
 * relative order to the sort.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android 
{
	internal class PageLayoutComparer : IComparer<PageLayout>
	{
		public int Compare(PageLayout x, PageLayout y)
		{
			if (x.SortKey < y.SortKey)
			{
				return -1;
			}
			if (x.SortKey > y.SortKey)
			{
				return 1;
			}
			return 0;
		}
	}
}
