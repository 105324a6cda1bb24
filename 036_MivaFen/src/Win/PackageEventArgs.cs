/*
 * Members count up from 0 to 8 in order, except handlerInstance, which is fixed at -2.
 */
namespace MivaFen.Win
{
	internal enum PackageEventArgs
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
		handlerInstance = -2,
	}
}
