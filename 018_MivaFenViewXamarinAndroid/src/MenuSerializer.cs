/*
 * Sorts MenuItemTable entries in ascending order of reasonHeader, with equal values comparing as
 * equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	internal class MenuSerializer : IComparer<MenuItemTable>
	{
		public int Compare(MenuItemTable x, MenuItemTable y)
		{
			if (x.reasonHeader < y.reasonHeader)
			{
				return -1;
			}
			else if (x.reasonHeader > y.reasonHeader)
			{
				return 1;
			}

			return 0;
		}
	}
}
