/*
 * Enumeration with values 0 to 4; wrapperMap shares handlerHandle's value 4.
 */
namespace MivaFen.Win
{
	internal enum DiskManager
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4,
		wrapperMap = 4
	}
}
