/*
 * Declares named int constants in three runs: most of 254 through 342, most of 512 through 532,
 * and a lone namesSet at 33432. Not every value inside a run is used; for example, 260 and 261
 * have no name.
 */
namespace MivaFen.Wpf {
	internal enum TemplateFactory: int
	{
		/// <summary>
		/// handlerHeader starts the first run at 254, so the default value 0 of a field of this
		/// type matches no name.
		/// </summary>
		handlerHeader = 254,
		timerID = 255,
		uriMap = 256,
		reasonHeader = 257,
		messageToken = 258,
		firstVersion = 259,
		outputInstance = 262,
		variableInstance = 263,
		currentLine = 264,
		rootLog = 265,
		lastOutput = 266,
		rootUserData = 269,
		urlList = 270,
		urlHeader = 271,
		uriHeader = 272,
		rootGenerator = 273,
		firstPath = 274,
		namesMap = 277,
		sessionDisposed = 278,
		logCollection = 279,
		userDataHeader = 280,
		childHandler = 281,
		childLock = 282,
		windowHandle = 283,
		currentKeywords = 284,
		nameSet = 285,
		userDataCollection = 286,
		filterDisposed = 287,
		childCategory = 288,
		rootKeywords = 289,
		activeLine = 290,
		propStoreMap = 291,
		rootSession = 292,
		nameDisposed = 293,
		session = 296,
		managerPosition = 297,
		generatorPosition = 301,
		dataPosition = 305,
		firstSession = 306,
		firstFilter = 315,
		keywordsDisposed = 316,
		childMessage = 317,
		containerMap = 318,
		lockList = 319,
		propStoreLength = 320,
		parentKeywords = 321,
		nodeHeader = 322,
		childColor = 323,
		lastKeywords = 324,
		syncObjectMap = 325,
		optionsCache = 332,
		rootManager = 333,
		parentLock = 334,
		queryCollection = 336,
		urlMap = 337,
		generatorLength = 338,
		rootValues = 339,
		currentUri = 340,
		activeColor = 341,
		activeSession = 342,
		/// <summary>
		/// cancelList starts the second run at 512. Nothing is named between 343 and 511, so
		/// casting a value from that range gives an enum whose ToString returns the digits.
		/// </summary>
		cancelList = 512,
		firstId = 513,
		windowInitialized = 514,
		rootCancel = 515,
		activeVersion = 517,
		outputList = 518,
		nodeEnabled = 519,
		currentNode = 520,
		syncObjectHandle = 521,
		outputHeader = 529,
		windowSet = 530,
		nextTimer = 531,
		previousNode = 532,
		/// <summary>
		/// namesSet, at 33432, is the largest value and lies far outside both runs.
		/// </summary>
		namesSet = 33432,
	}
}
