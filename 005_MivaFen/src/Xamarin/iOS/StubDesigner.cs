/*
 * Sequential enum of sixteen members, sessionCount at 0 through managerList at 15.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum StubDesigner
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
	}
}
