/*
 * Public enum of twenty-nine members with implicit values numbered from zero in declaration order.
 * Inserting or reordering members therefore changes the number behind each name.
 */
namespace MivaFen.Inspector
{
	public enum ActionScope
	{
		lineAvailable,
		managerInitialized,
		activeMessage,
		lastPropStore,
		childVariable,
		messageCollection,
		activeManager,
		addressAvailable,
		lockMap,
		rootUri,
		currentName,
		categoryEnabled,
		childAddress,
		logHeader,
		sessionEnabled,
		dataHeader,
		categorySet,
		nextWrapper,
		managerEnabled,
		idAvailable,
		rootWindow,
		sessionDisposed,
		firstPath,
		lineHeader,
		reasonPosition,
		nameCount,
		currentCategory,
		currentSyncObject,
		pathCount
	}
}
