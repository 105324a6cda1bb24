/*
 * Declares four internal enums numbered from zero; each begins with lastFont 0, lastPath 1 and
 * wrapperCount 2, and each longer one repeats a shorter one's names and values before adding more.
 */
namespace MivaFen.Render.Win
{
	internal enum DriveEventArgs
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3
	}

	/// <summary>
	/// Widest of the four, with 24 members numbered 0 to 23.
	/// </summary>
	internal enum TeltanexList
	{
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

	internal enum ProcessTable
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2
	}

	internal enum VectorStack
	{
		lastFont = 0,
		lastPath = 1,
		wrapperCount = 2,
		propStoreHeader = 3,
		handlerHandle = 4
	}
}
