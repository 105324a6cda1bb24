using System.Collections.Generic;

namespace MivaFen.View.Xamarin.Mac
{
	/// <summary>
	/// Comparer that compares tile rectangles based on image tile coordinates.
	/// </summary>
	internal class DiskSite : IComparer<PathSerializer>
	{
		/// <summary>
		/// Compares tile rectangles objects properly according to their UI or unit square distance from the image.
		/// </summary>
		public int Compare(PathSerializer x, PathSerializer y)
		{
			// Orders tiles ascending by timerCache, so lower values sort first. Equal values
			// compare as 0, so the sort order between them is not fixed.
			if (x.timerCache < y.timerCache) return -1;
			if (x.timerCache > y.timerCache) return 1;
			return 0;
		}
	}
}
