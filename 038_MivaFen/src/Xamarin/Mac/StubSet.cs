/*
 * Numbers five values from an explicit zero, ending with versionPosition at four.
 */
namespace MivaFen.Xamarin.Mac
{
	internal enum StubSet : int
	{
		activeOptions = 0,
		parentFilter,
		messageCount,
		cancelID,
		versionPosition
	}
}
