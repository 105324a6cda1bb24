/*
 * Gives every member an explicit value, in strictly ascending runs from 254 with gaps between them
 * and a final value of 33432, so no two names share a number.
 */
using MivaFen.Core.Cos;
using MivaFen.Core.IO;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
	enum DirectoryManager
	{
		/// <summary>
		/// Values start at 254, so default(DirectoryManager) is 0, which matches no named member.
		/// </summary>
		logPosition = 254,
		managerInitialized = 255,
		pathHeader = 256,
		firstWindow = 257,
		lockMap = 258,
		generatorDisposed = 259,
		/// <summary>
		/// 260 and 261 are skipped, so casting either integer gives an unnamed value.
		/// </summary>
		nextPath = 262,
		addressInstance = 263,
		filterMap = 264,
		nextReason = 265,
		nextHandler = 266,
		keywordsList = 269,
		currentNames = 270,
		valuesDisposed = 271,
		caption = 272,
		pathHandle = 273,
		lineSet = 274,
		uriHeader = 277,
		messageEnabled = 278,
		handlerPosition = 279,
		syncObjectList = 280,
		firstId = 281,
		nameMap = 282,
		currentNode = 283,
		versionEnabled = 284,
		variableSet = 285,
		activeCaption = 286,
		variableCache = 287,
		namesLength = 288,
		queryEnabled = 289,
		outputHandle = 290,
		nextLog = 291,
		reasonToken = 292,
		timerHandle = 293,
		firstVersion = 296,
		nameEnabled = 297,
		messagePosition = 301,
		lineCollection = 305,
		propStoreAvailable = 306,
		fontHandle = 315,
		nextVariable = 316,
		rootManager = 317,
		versionList = 318,
		namesPosition = 319,
		nextColor = 320,
		childNames = 321,
		nextKeywords = 322,
		syncObjectHandle = 323,
		containerID = 324,
		wrapperInitialized = 325,
		dataLength = 332,
		dataAvailable = 333,
		parentContainer = 334,
		parentQuery = 336,
		rootQuery = 337,
		url = 338,
		parentWrapper = 339,
		dataCount = 340,
		keywordsID = 341,
		userDataSet = 342,
		/// <summary>
		/// Numbering jumps from 342 straight to 512 here.
		/// </summary>
		timerAvailable = 512,
		timerCount = 513,
		keywordsCollection = 514,
		lineAvailable = 515,
		nodeLength = 517,
		parentFilter = 518,
		variableHeader = 519,
		childSyncObject = 520,
		firstWrapper = 521,
		activeAddress = 529,
		namesCache = 530,
		propStoreToken = 531,
		childOptions = 532,
		/// <summary>
		/// Stands far above the rest of the values but still fits the int underlying type.
		/// </summary>
		cancelID = 33432
	}
}
