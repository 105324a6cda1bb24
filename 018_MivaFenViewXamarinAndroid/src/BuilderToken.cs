/*
 * Orders StubTree items by renderArea, so a sort puts the smallest area first and equal areas
 * compare as equal.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Android
{
	class BuilderToken : IComparer<StubTree>
	{
		public int Compare(StubTree x, StubTree y)
		{
			// compare by area ascending

			if (x.renderArea < y.renderArea)
			{
				return -1;
			}
			else if (x.renderArea > y.renderArea)
			{
				return 1;
			}

			return 0;
		}
	}
}
