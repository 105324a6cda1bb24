/*
 * sessionCount through logToken run 0 to 6, then urlSet jumps to 16 and later members continue to
 * 21.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum StubManager
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
		parentFilter,
		logToken,
		urlSet = 16,
		lastNames,
		wrapper,
		nextPropStore,
		colorToken,
		previousGenerator,
	}
}
