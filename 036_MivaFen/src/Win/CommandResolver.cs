/*
 * Enumeration with values 0 to 6, then 16 to 21.
 */
namespace MivaFen.Win
{
	internal enum CommandResolver
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4,
		wrapperMap = 5,
		rootUrl = 6,
		/// <summary>
		/// Numbering jumps from 6 to 16, so values 7–15 have no name.
		/// </summary>
		urlHandle = 16,
		previousNode = 17,
		handlerInstance = 18,
		nameHandle = 19,
		pathSet = 20,
		lockEnabled = 21
	}
}
