/*
 * Orders ContextOptions ascending by userDataCache, returning -1, 1 or 0 for use in sorting.
 */
using System.Collections.Generic;

namespace MivaFen.View.Win
{
	internal class Deployment : IComparer<ContextOptions>
	{
		public int Compare(ContextOptions x, ContextOptions y)
		{
			if (x.userDataCache < y.userDataCache)
			{
				return -1;
			}
			if (x.userDataCache > y.userDataCache)
			{
				return 1;
			}
			return 0;
		}
	}
}
