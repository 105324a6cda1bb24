/*
 * Enumeration of twenty-four names with implicit values 0 through 23 in declaration order;
 * reordering members changes their numeric values.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal enum PaneQueue
	{
		lockID,

		pathHeader,

		lastUri,

		nextSyncObject,

		propStoreInitialized,

		nextWrapper,

		userDataHeader,

		lastQuery,

		caption,

		versionHandle,

		uriToken,

		addressID,

		idSet,

		managerPosition,

		childGenerator,

		syncObjectDisposed,

		activeVariable,

		activeKeywords,

		reasonCollection,

		lastAddress,

		containerSet,

		currentColor,

		userDataCache,

		firstPath
	}
}
