/*
 * Defines an enum whose members carry explicit, sparse integer values: a run from 254 to 342 with
 * several gaps, a second run from 512 to 532, and a lone 33432. Every value fits in an unsigned
 * 16-bit number, and the default value 0 matches no member.
 */
namespace MivaFen.Mono
{
	internal enum TreeNodeLoader
	{
		syncObjectHandle = 254,
		firstNode = 255,
		nodeInstance = 256,
		handlerID = 257,
		nodeID = 258,
		lastCaption = 259,
		/// <summary>
		/// 260 and 261 are skipped, so casting either yields an unnamed value.
		/// </summary>
		optionsLength = 262,
		outputList = 263,
		nodePosition = 264,
		nodeAvailable = 265,
		colorCount = 266,
		/// <summary>
		/// 267 and 268 have no member.
		/// </summary>
		filterHeader = 269,
		rootTimer = 270,
		variableCollection = 271,
		childWrapper = 272,
		urlInstance = 273,
		activeColor = 274,
		firstLine = 277,
		propStoreCollection = 278,
		activeNode = 279,
		logCount = 280,
		valuesSet = 281,
		containerLength = 282,
		nextGenerator = 283,
		lineCache = 284,
		idCollection = 285,
		keywordsInitialized = 286,
		firstManager = 287,
		sessionMap = 288,
		parentFilter = 289,
		childFont = 290,
		wrapperCache = 291,
		managerHandle = 292,
		parentWrapper = 293,
		/// <summary>
		/// 294 and 295 have no member.
		/// </summary>
		generatorHeader = 296,
		nodeHandle = 297,
		urlInitialized = 301,
		namesHeader = 305,
		categoryInitialized = 306,
		keywordsList = 315,
		urlID = 316,
		timerAvailable = 317,
		childUri = 318,
		outputPosition = 319,
		currentWindow = 320,
		cancelInitialized = 321,
		idDisposed = 322,
		wrapperLength = 323,
		namesCache = 324,
		addressInitialized = 325,
		userData = 332,
		nextValues = 333,
		currentOptions = 334,
		managerCount = 336,
		uriLength = 337,
		rootGenerator = 338,
		keywordsInstance = 339,
		previousVersion = 340,
		managerToken = 341,
		handlerPosition = 342,
		/// <summary>
		/// The second run starts here; 343 through 511 have no member.
		/// </summary>
		firstPath = 512,
		lastTimer = 513,
		optionsInstance = 514,
		parentLine = 515,
		firstLog = 517,
		rootAddress = 518,
		addressAvailable = 519,
		firstColor = 520,
		previousGenerator = 521,
		/// <summary>
		/// 516 and 522 through 528 have no member.
		/// </summary>
		generator = 529,
		lastCancel = 530,
		queryCache = 531,
		cancelEnabled = 532,
		/// <summary>
		/// The largest value and the only one outside both runs.
		/// </summary>
		parentSession = 33432
	}
}
