/*
 * Twenty-five members numbered implicitly 0 through 24. Inserting a member mid-list shifts every
 * later value, which matters wherever these values are kept as integers.
 */
using System.Windows;

namespace MivaFen.Wpf
{
	enum ImageLoader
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
		currentNode,
		versionEnabled
	}
}
