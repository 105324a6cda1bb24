/*
 * Groups integer constants under fixed names for use elsewhere; lockID and pathHeader share the
 * value 15, and three of the constants are negative.
 */
namespace MivaFen.Xamarin.Android
{
	internal static class AspectToken
	{
		internal const int lockID = 15;
		internal const int pathHeader = 15;
		internal const int lastUri = 0;
		internal const int nextSyncObject = 1;
		internal const int propStoreInitialized = 2;
		internal const int nextWrapper = -2;
		internal const int userDataHeader = -3;
		internal const int lastQuery = -5;
		internal const int caption = 16384;
		internal const int versionHandle = 1024;
	}
}
