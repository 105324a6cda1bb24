/*
 * Twenty-four members numbered 0 through 23; none has an explicit value, so each member's number
 * is its position in the list.
 */
using System.Windows;

namespace MivaFen.Wpf
{
	enum ProcessSite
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
		syncObjectList,
		firstId,
		nameMap,
		currentNode
	}
}
