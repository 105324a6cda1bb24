/*
 * Orders page layouts by their activeUrl value in ascending order, returning -1, 0 or 1 as the
 * comparer contract requires.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class ClientLayout : IComparer<TeltanexFactory>
	{
		public ClientLayout()
		{
		}

		public int Compare(TeltanexFactory x, TeltanexFactory y)
		{
			if (x.activeUrl < y.activeUrl)
			{
				return -1;
			}
			if (x.activeUrl > y.activeUrl)
			{
				return 1;
			}
			return 0;
		}
	}
}
