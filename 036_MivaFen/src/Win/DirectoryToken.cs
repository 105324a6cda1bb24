/*
 * Enumeration of six sequential integer values from 0 to 5.
 */
namespace MivaFen.Win
{
	internal enum DirectoryToken
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4,
		wrapperMap = 5
	}
}
