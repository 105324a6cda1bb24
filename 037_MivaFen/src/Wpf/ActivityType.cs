/*
 * An internal enumeration of twenty-one members numbered implicitly, from urlList at 0 through
 * captionHandle at 20.
 */
namespace MivaFen.Wpf
{
	internal enum ActivityType
	{
		urlList,
		colorHeader,
		propStoreAvailable,
		nodeCount,
		activeVersion,
		keywordsCache,
		keywordsPosition,
		currentWrapper,
		lastId,
		lastPath,
		firstData,
		filterCollection,
		messageInstance,
		currentCategory,
		variableCount,
		optionsInitialized,
		outputAvailable,
		optionsToken,
		captionCount,
		activeNode,
		captionHandle
	}
}
