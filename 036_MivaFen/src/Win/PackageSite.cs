/*
 * Eleven members numbered consecutively from 0 through 10, with no explicit values.
 */
namespace MivaFen.Win
{
	internal enum PackageSite
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
		wrapperMap,
		rootUrl,
		urlHandle,
		previousNode,
		handlerInstance,
		nameHandle,
	}
}
