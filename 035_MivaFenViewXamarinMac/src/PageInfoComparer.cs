/*
 * Orders PageInfo objects by ascending SortOrder, returning -1, 1 or 0; no other field takes part
 * in the comparison.
 */
using System;
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageInfoComparer : IComparer<PageInfo>
	{
		public Int32 Compare(PageInfo x, PageInfo y)
		{
			if (x.SortOrder < y.SortOrder)
			{
				return -1;
			}
			else if (x.SortOrder > y.SortOrder)
			{
				return 1;
			}

			return 0;
		}
	}
}
