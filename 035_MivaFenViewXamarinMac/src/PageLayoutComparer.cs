/*
 * Orders page layouts ascending by their Order field, and equal orders compare as zero.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class PageLayoutComparer : IComparer<PageLayout>
	{
		public int Compare(PageLayout x, PageLayout y)
		{
			if (x.Order < y.Order)
			{
				return -1;
			}
			if (x.Order > y.Order)
			{
				return 1;
			}
			return 0;
		}
	}
}
