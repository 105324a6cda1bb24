/*
 * Sorts ControlAttribute objects by ascending renderingOrder; equal values compare as 0.
 */
using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	class TreeNodeOptions : IComparer<ControlAttribute>
	{
		public int Compare(ControlAttribute x, ControlAttribute y)
		{
			if (x.renderingOrder < y.renderingOrder)
			{
				return -1;
			}
			else if (x.renderingOrder > y.renderingOrder)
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
