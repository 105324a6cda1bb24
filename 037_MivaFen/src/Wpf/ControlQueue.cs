/*
 * Thirty-one members numbered 0 through 30 by position, plus one alias that reuses an earlier
 * value.
 */
namespace MivaFen.Wpf
{
	enum ControlQueue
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
		versionEnabled,
		variableSet,
		activeCaption,
		variableCache,
		namesLength,
		queryEnabled,
		outputHandle,
		/// <summary>
		/// Explicit 21 makes nextLog equal to firstId, so the two compare equal and Enum.ToString
		/// may return either name.
		/// </summary>
		nextLog = 21
	}
}
