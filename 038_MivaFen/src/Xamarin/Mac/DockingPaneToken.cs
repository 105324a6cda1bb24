/*
 * Named integer constants from 0 to 8; versionDisposed and urlCount both equal 3, so they cannot
 * be told apart by value.
 */
namespace MivaFen.Xamarin.Mac
{
	internal class DockingPaneToken
	{
		internal const int nodePosition = 0;
		internal const int childLog = 1;
		internal const int childMessage = 2;
		internal const int versionDisposed = 3;
		internal const int urlCount = 3;
		internal const int currentSyncObject = 4;
		internal const int handlerDisposed = 5;
		internal const int timerCache = 6;
		internal const int sessionAvailable = 7;
		internal const int timerMap = 8;
	}
}
