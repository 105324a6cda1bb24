/*
 * Orders page layouts by ascending order field, so lists of PageLayoutInfo can be sorted.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageLayoutInfoComparer : IComparer<PageLayoutInfo>
	{
		public int Compare(PageLayoutInfo x, PageLayoutInfo y)
		{
			if (x.order < y.order)
				return (-1);
			else if (x.order > y.order)
				return (1);
			else
				return (0);
		}
	}
}
