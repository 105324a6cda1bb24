/*
 * Sequential enum of seven members, numbered 0 through 6.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ComponentTable
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
		parentFilter,
		logToken,
	}
}
