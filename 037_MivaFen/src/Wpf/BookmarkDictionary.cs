/*
 * Eleven enum members with implicit sequential values 0 through 10.
 */
namespace MivaFen.Wpf
{
	enum BookmarkDictionary
	{
		logPosition,
		managerInitialized,
		pathHeader,
		firstWindow,
		lockMap,
		generatorDisposed,
		nextPath,
		addressInstance,
		filterMap,
		nextReason,
		nextHandler
	}
}
