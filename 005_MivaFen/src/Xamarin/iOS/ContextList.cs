/*
 * Sequential enum of five members, numbered 0 through 4.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ContextList
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
	}
}
