/*
 * Plain enumeration of twenty-one members with no explicit values, so they take 0 through 20 in
 * declaration order.
 */
namespace MivaFen.Wpf
{
	enum ActionScope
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
		nextHandler,
		keywordsList,
		currentNames,
		valuesDisposed,
		caption,
		pathHandle,
		lineSet,
		uriHeader,
		messageEnabled,
		handlerPosition,
		syncObjectList
	}
}
