/*
 * Enumeration of twenty-four sequential values from 0 to 23 without gaps.
 */
namespace MivaFen.Win
{
	internal enum ConfigStream
	{
		/// <summary>
		/// As the zero member, this is the value of default(ConfigStream) and of an unassigned
		/// field of this type.
		/// </summary>
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4,
		wrapperMap = 5,
		rootUrl = 6,
		urlHandle = 7,
		previousNode = 8,
		handlerInstance = 9,
		nameHandle = 10,
		pathSet = 11,
		lockEnabled = 12,
		versionEnabled = 13,
		userDataCollection = 14,
		lastManager = 15,
		sessionPosition = 16,
		fontInitialized = 17,
		currentReason = 18,
		lineHandle = 19,
		idID = 20,
		syncObject = 21,
		parentId = 22,
		queryToken = 23
	}
}
