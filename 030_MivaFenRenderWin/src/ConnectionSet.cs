namespace MivaFen.Render.Win
{
	/// <summary>
	/// Members are numbered 0 to 23 in declaration order; inserting or reordering one renumbers
	/// those after it.
	/// </summary>
	internal enum ConnectionSet
	{
		dataSet,
		keywordsList,
		lineList,
		valuesHandle,
		previousQuery,
		managerCache,
		outputDisposed,
		rootSyncObject,
		captionInitialized,
		activeContainer,
		fontCache,
		idCache,
		addressHandle,
		colorMap,
		childNode,
		dataLength,
		pathPosition,
		fontLength,
		activeColor,
		wrapperCount,
		propStoreSet,
		timerSet,
		handlerHeader,
		variableMap,
	}

}
