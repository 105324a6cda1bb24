/*
 * Orders page layouts by ascending sortOrder and treats equal values as equal, for sorting lists
 * of layouts.
 */
using System.Collections.Generic;

namespace MivaFen.View.Wpf
{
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
			if (x.sortOrder <= y.sortOrder)
			{
				return 0;
			}
			return 1;
		}
	}
}
