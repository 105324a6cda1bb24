/*
 * Sequential enum of twenty-four members, sessionCount at 0 through currentCancel at 23, with no
 * gaps.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ImageResolver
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
		addressPosition,
		cancelPosition,
		currentCancel,
	}
}
