/*
 * Starts at -1, so default value 0 is lastPath, not lastFont.
 */
namespace MivaFen.Win
{
	internal enum DomainToken
	{
		lastFont = -1,
		lastPath = 0,
		wrapperCount = 1,
		propStoreHeader = 2,
		handlerHandle = 3,
		wrapperMap = 4,
		rootUrl = 5,
		urlHandle = 6
	}
}
