/*
 * Orders FunctionLoader items by ascending dataOrder, returning -1, 0 or 1 for use in sorts.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class DatabaseEditor : IComparer<FunctionLoader>
	{
		public int Compare(FunctionLoader x, FunctionLoader y)
		{
			if (x.dataOrder < y.dataOrder)
			{
				return -1;
			}
			else if (x.dataOrder > y.dataOrder)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
	}
}
