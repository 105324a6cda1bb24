/*
 * Orders CommandSerializer objects by their valuesList field in ascending order; equal values
 * compare as 0.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	internal class MenuSite : IComparer<CommandSerializer>
	{
		public int Compare(CommandSerializer x, CommandSerializer y)
		{
			if (x.valuesList < y.valuesList)
				return -1;
			else if (x.valuesList > y.valuesList)
				return 1;
			else
				return 0;
		}
	}
}
