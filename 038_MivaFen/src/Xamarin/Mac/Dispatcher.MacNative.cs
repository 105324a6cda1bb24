/*
 * Names values zero through four; pathSet is an alias equal to versionPosition, so both are four.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum QueueFactory : int
	{
		activeOptions,
		parentFilter,
		messageCount,
		cancelID,
		versionPosition,
		pathSet = versionPosition
	}
}
