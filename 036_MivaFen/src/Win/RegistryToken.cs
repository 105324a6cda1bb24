/*
 * Several pairs share a value, so 0, 1, 6 and 9 each have two names.
 */
namespace MivaFen.Win
{
	internal enum RegistryToken
	{
		lastFont = 0,
		lastPath = 0,
		wrapperCount = 1,
		propStoreHeader = 1,
		handlerHandle = 2,
		wrapperMap = 3,
		rootUrl = 4,
		urlHandle = 5,
		previousNode = 6,
		handlerInstance = 6,
		/// <summary>
		/// Implicit: counts on from handlerInstance (6), making nameHandle 7 and pathSet 8.
		/// </summary>
		nameHandle,
		pathSet,
		lockEnabled = 9,
		versionEnabled = 9,
	}
}
