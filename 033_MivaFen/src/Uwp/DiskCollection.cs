/*
 * Defines fifteen integer constants numbered consecutively from 0 to 14, in a class with no other
 * members.
 */
namespace MivaFen.Uwp
{
	internal class DiskCollection
	{
		/// <summary>
		/// Each name has its own value and none repeats, so the set stays contiguous only if new
		/// names continue at 15.
		/// </summary>
		internal const int currentCaption = 0;
		internal const int filterCount = 1;
		internal const int filterInitialized = 2;
		internal const int keywordsInstance = 3;
		internal const int queryHeader = 4;
		internal const int containerCount = 5;
		internal const int childSession = 6;
		internal const int timerID = 7;
		internal const int previousVariable = 8;
		internal const int previousLine = 9;
		internal const int userDataToken = 10;
		internal const int dataInitialized = 11;
		internal const int lastWindow = 12;
		internal const int wrapperDisposed = 13;
		internal const int containerEnabled = 14;
	}
}
