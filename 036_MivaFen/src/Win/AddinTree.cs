/*
 * Enumeration of five sequential integer values from 0 to 4.
 */
namespace MivaFen.Win
{
	internal enum AddinTree
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4
	}
}
