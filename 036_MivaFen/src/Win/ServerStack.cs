namespace MivaFen.Win
{
	/// <summary>
	/// Twenty-one members numbered 0 to 20; names and values match the first twenty-one members of
	/// Resource.
	/// </summary>
	internal enum ServerStack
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
		handlerInstance,
		nameHandle,
		pathSet,
		lockEnabled,
		versionEnabled,
		userDataCollection,
		lastManager,
		sessionPosition,
		fontInitialized,
		currentReason,
		lineHandle,
		idID,
	}
}
