namespace MivaFen.Win
{
	/// <summary>
	/// Thirty-one members with implicit values 0 to 30, followed by one explicitly numbered alias.
	/// </summary>
	internal enum StreamSettings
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
		syncObject,
		parentId,
		queryToken,
		messageSet,
		versionHandle,
		cancelList,
		nextNames,
		userData,
		outputAvailable,
		url,
		/// <summary>
		/// Set to 21, the value syncObject already holds, so converting 21 to a name may yield
		/// either.
		/// </summary>
		urlPosition = 21,
	}
}
