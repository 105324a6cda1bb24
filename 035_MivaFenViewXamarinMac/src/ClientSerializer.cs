using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
    /// <summary>
	/// Provides comparator for gaps in increasing order.
	/// </summary>
	internal class ClientSerializer : IComparer<OutlineSettings>
	{
		/// <summary>
		/// Orders by rootMessage ascending; equal values compare as 0, so their relative order
		/// after sorting is not fixed.
		/// </summary>
		public int Compare(OutlineSettings x, OutlineSettings y)
		{
			if (x.rootMessage < y.rootMessage)
				return -1;
			if (x.rootMessage > y.rootMessage)
				return 1;
			return 0;
		}
	}
}
