/*
 * Sequential enum of three members, numbered 0 through 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ImageList
	{
		sessionCount,
		activePath,
		filterInitialized,
	}
}
