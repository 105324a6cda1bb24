/*
 * Four-member internal enumeration with implicit values 0 through 3.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum GroupDictionary
	{
		activeOptions,
		parentFilter,
		messageCount,
		cancelID
	}
}
