/*
 * Defines an internal enum whose members carry explicit, non-contiguous integer codes rather than
 * positions in a sequence, so a member's value cannot be worked out from its order.
 */
namespace MivaFen.Wpf
{
	internal enum DialogSettings
	{
		/// <summary>
		/// Numbering starts at 254, so default(DialogSettings), which is 0, matches no member.
		/// </summary>
		valuesEnabled = 254,
		optionsCollection = 255,
		currentMessage = 256,
		currentLog = 257,
		firstId = 258,
		parentFilter = 259,
		/// <summary>
		/// The jump from 259 to 262 leaves 260 and 261 unnamed, and later runs skip values too.
		/// </summary>
		colorHandle = 262,
		fontInitialized = 263,
		activeCategory = 264,
		syncObject = 265,
		parentAddress = 266,
		urlDisposed = 269,
		urlLength = 270,
		optionsHeader = 271,
		keywordsID = 272,
		syncObjectDisposed = 273,
		colorAvailable = 274,
		captionHandle = 277,
		optionsLength = 278,
		logSet = 279,
		childCategory = 280,
		outputHeader = 281,
		parentSession = 282,
		dataCount = 283,
		reasonInstance = 284,
		parentCancel = 285,
		generatorCache = 286,
		reasonHandle = 287,
		nextUrl = 288,
		nextUserData = 289,
		currentVersion = 290,
		valuesAvailable = 291,
		childSyncObject = 292,
		currentManager = 293,
		cancelSet = 296,
		firstCancel = 297,
		optionsPosition = 301,
		idLength = 305,
		containerInstance = 306,
		lastCancel = 315,
		childKeywords = 316,
		versionCollection = 317,
		queryDisposed = 318,
		containerAvailable = 319,
		containerPosition = 320,
		lastQuery = 321,
		parentMessage = 322,
		nextLock = 323,
		urlCache = 324,
		firstUri = 325,
		valuesMap = 332,
		managerInstance = 333,
		colorToken = 334,
		firstTimer = 336,
		colorInstance = 337,
		valuesLength = 338,
		filterCache = 339,
		sessionMap = 340,
		cancelPosition = 341,
		activeAddress = 342,
		/// <summary>
		/// A second block begins at 512, above the first block's last value of 342.
		/// </summary>
		previousCancel = 512,
		fontToken = 513,
		parentWindow = 514,
		parentLock = 515,
		propStoreCollection = 517,
		managerList = 518,
		messageID = 519,
		generatorHeader = 520,
		firstWrapper = 521,
		userDataCache = 529,
		activeKeywords = 530,
		url = 531,
		dataLength = 532,
		/// <summary>
		/// dataHeader, at 33432, sits far outside both blocks.
		/// </summary>
		dataHeader = 33432
	}
}
