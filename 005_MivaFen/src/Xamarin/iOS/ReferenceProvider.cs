/*
 * Sequential enum of twenty-one members, sessionCount at 0 through outputList at 20.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ReferenceProvider
	{
		sessionCount,
		activePath,
		filterInitialized,
		parentQuery,
		optionsCollection,
		parentFilter,
		logToken,
		urlSet,
		lastNames,
		wrapper,
		nextPropStore,
		colorToken,
		previousGenerator,
		propStoreHandle,
		childLine,
		managerList,
		parentManager,
		urlInstance,
		activeQuery,
		idPosition,
		outputList,
	}
}
