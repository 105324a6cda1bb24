/*
 * Declares five compile-time int constants, numbered 0 through 4, inlined wherever referenced.
 */
namespace MivaFen.Xamarin.iOS
{
	internal class PartitionSettings
	{
		internal const int activeValues = 0;

		internal const int urlDisposed = 1;

		internal const int keywordsMap = 2;

		internal const int versionSet = 3;

		internal const int valuesLength = 4;
	}
}
