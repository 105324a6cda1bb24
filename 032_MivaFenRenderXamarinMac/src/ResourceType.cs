/*
 * Five-member internal enumeration with implicit values 0 through 4.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum ResourceType
	{
		activeOptions,
		parentFilter,
		messageCount,
		cancelID,
		versionPosition
	}
}
