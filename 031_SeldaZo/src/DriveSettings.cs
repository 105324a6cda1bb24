/*
 * Defines twenty-four named constants. None has an explicit value, so each takes its declaration
 * index, from zero for firstFont to twenty-three for handlerHeader.
 */
namespace SeldaZo
{
	internal enum DriveSettings
	{
		firstFont,
		categoryMap,
		fontInstance,
		childNode,
		rootFilter,
		activeFont,
		namesDisposed,
		outputDisposed,
		cancelToken,
		pathInstance,
		nextId,
		childValues,
		variableID,
		fontCount,
		activeSyncObject,
		propStore,
		currentVersion,
		pathDisposed,
		parentPropStore,
		handlerID,
		activeFilter,
		windowCache,
		previousName,
		handlerHeader
	}
}
