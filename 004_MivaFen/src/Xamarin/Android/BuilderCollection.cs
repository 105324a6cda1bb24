/*
 * Defines an int-backed enumeration whose members carry explicit, non-contiguous values in three
 * bands: 254 to 342, 512 to 532, and a lone 33432. Because of the gaps, a cast from int or
 * arithmetic on members can produce a value that no member names, such as 260.
 */
namespace MivaFen.Xamarin.Android
{
	enum BuilderCollection
	{
		/// <summary>
		/// No member is 0, so default(BuilderCollection) names no member and is not equal to
		/// firstWindow.
		/// </summary>
		firstWindow = 254,
		currentSession = 255,
		valuesMap = 256,
		valuesToken = 257,
		queryInitialized = 258,
		propStoreHeader = 259,
		childWrapper = 262,
		childColor = 263,
		nameEnabled = 264,
		managerHeader = 265,
		previousUrl = 266,
		containerAvailable = 269,
		activeAddress = 270,
		colorSet = 271,
		uriDisposed = 272,
		lineToken = 273,
		rootKeywords = 274,
		rootWindow = 277,
		lineMap = 278,
		rootColor = 279,
		firstLine = 280,
		reasonLength = 281,
		generatorCache = 282,
		handlerDisposed = 283,
		nameAvailable = 284,
		managerSet = 285,
		lineLength = 286,
		nextUserData = 287,
		currentName = 288,
		namesHeader = 289,
		uriList = 290,
		dataLength = 291,
		propStoreInstance = 292,
		handlerInstance = 293,
		nameInstance = 296,
		sessionLength = 297,
		childKeywords = 301,
		uriAvailable = 305,
		rootUri = 306,
		rootCancel = 315,
		outputList = 316,
		valuesInstance = 317,
		reasonCollection = 318,
		activeNode = 319,
		outputToken = 320,
		dataEnabled = 321,
		reasonList = 322,
		pathMap = 323,
		firstNames = 324,
		keywordsID = 325,
		windowCount = 332,
		messageSet = 333,
		previousGenerator = 334,
		uri = 336,
		previousWindow = 337,
		parentCaption = 338,
		nodeHandle = 339,
		nextVariable = 340,
		lineDisposed = 341,
		sessionList = 342,
		/// <summary>
		/// The second band starts at 512 and skips 516 and 522 to 528, so every value is set
		/// explicitly and none follows from its position.
		/// </summary>
		lineHandle = 512,
		parentMessage = 513,
		managerPosition = 514,
		windowCache = 515,
		lockInitialized = 517,
		windowPosition = 518,
		nodeLength = 519,
		wrapperCount = 520,
		pathHandle = 521,
		childUri = 529,
		wrapperInstance = 530,
		propStoreDisposed = 531,
		logCache = 532,
		/// <summary>
		/// 33432 is above short.MaxValue, so this enum's backing type cannot be narrowed to short.
		/// </summary>
		colorToken = 33432,
	}
}
