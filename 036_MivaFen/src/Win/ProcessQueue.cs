/*
 * Seven members numbered 0 to 6, then urlHandle is set to 8, so no member has 7.
 */
namespace MivaFen.Win
{
	internal enum ProcessQueue
	{
		lastFont,
		lastPath,
		wrapperCount,
		propStoreHeader,
		handlerHandle,
		wrapperMap,
		rootUrl,
		urlHandle = 8,
	}
}
