/*
 * Sparse integer codes starting at 254; members without a value count up from the one before, and
 * each explicit value opens a new run, leaving gaps between runs.
 */
namespace MivaFen.Xamarin.iOS
{
    enum OutlineSite
	{
		/// <summary>
		/// With 254 as the start, filterID comes to 259, and no member takes 260 or 261.
		/// </summary>
		uriCollection = 254,
		containerCache,
		filterInitialized,
		nextVersion,
		addressMap,
		filterID,
		childSession = 262,                
		variableLength,
		idCache,
		syncObjectHandle,
		messageInitialized,
		cancelInstance = 269,
		containerHandle,
		queryInstance,
		lineID,
		nextPropStore,
		versionCache,
		timerLength = 277,
		dataToken,
		rootVersion,
		activePath,
		lineToken,
		lastManager,
		categoryInstance,
		reasonCollection,
		reasonLength,
		handlerInstance,
		dataCache,
		namePosition,
		rootId,
		optionsHeader,
		messageSet,
		activeId,
		wrapper,
		userDataCount = 296,
		parentValues,
		categoryCount = 301,
		timerHeader = 305,
		parentUrl,
		nameDisposed = 315,
		generatorPosition,
		rootPath,
		valuesCollection,
		generatorDisposed,
		managerMap,
		filterLength,
		nodeEnabled,
		previousFont,
		handlerID,
		childCategory,
		rootVariable = 332,
		firstData,
		firstKeywords,
		timerToken = 336,
		filterMap,
		managerAvailable,
		nextCategory,
		optionsID,
		activeContainer,
		activeVersion,
		/// <summary>
		/// fontList restarts the count at 512, so rootAddress through reasonHeader are 513 to 515,
		/// and activeVersion above stays at 342.
		/// </summary>
		fontList = 512,
		rootAddress,
		urlInstance,
		reasonHeader,
		uriToken = 517,
		propStoreInstance,
		urlHeader,
		urlCount,
		childUri,
		syncObjectDisposed = 529,
		cancelCollection,
		propStoreList,
		rootColor,		
		/// <summary>
		/// messageCollection stands alone, far above the rest; rootColor just before it is 532.
		/// </summary>
		messageCollection = 33432
    }
}
