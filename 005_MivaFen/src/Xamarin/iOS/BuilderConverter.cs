/*
 * Named values 5, 7, 9, 10 and 12; zero has no name.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum BuilderConverter
	{
		sessionCount = 5,
		activePath = 7,
		filterInitialized = 9,
		parentQuery = 10,
		optionsCollection = 12,
	}
}
