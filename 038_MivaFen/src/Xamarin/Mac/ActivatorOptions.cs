/*
 * Holds a sequence of DatabaseOptions and reports the sum of their ClearBookmark values as
 * OrderNetwork, which is 0 when the collection is empty.
 */
using System.Collections.ObjectModel;

namespace MivaFen.Xamarin.Mac
{
	internal class ActivatorOptions : Collection<DatabaseOptions>
	{
		internal double OrderNetwork
		{
			get
			{
				double num = 0.0;
				int num2 = 0;
				while (num2 < base.Count)
				{
					num += base[num2].ClearBookmark;
					num2++;
				}
				return num;
			}
		}
	}
}
