/*
 * Plain data holder with five integer fields, all starting at zero, and no behavior.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class DiskInvoker
	{
		internal int activeValues;
		internal int urlDisposed;
		internal int keywordsMap;
		internal int versionSet;
		internal int valuesLength;
	}
}
