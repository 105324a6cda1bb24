/*
 * Orders page layouts from lowest to highest order value, for any sort that takes an IComparer.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	internal class AddinSettings : IComparer<MenuFactory>
	{
		public int Compare(MenuFactory x, MenuFactory y)
		{
			if (x.order < y.order)
			{
				return -1;
			}
			if (x.order > y.order)
			{
				return 1;
			}
			return 0;
		}
	}
}
