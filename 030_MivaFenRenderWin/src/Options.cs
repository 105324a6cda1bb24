/*
 * Declares render option identifiers as an enum whose 24 members take each integer from 0 to 23
 * exactly once.
 */
namespace MivaFen.Render.Win
{
	/// <summary>
	/// Represent render options.
	/// </summary>
	internal enum Options
	{
		/// <summary>
		/// Members are listed out of numeric order, so dataLength sorts after lineCache (18) by
		/// value.
		/// </summary>
		dataLength = 19,

		nextPropStore = 0,

		currentNames = 1,

		firstLock = 2,

		sessionCache = 3,

		userDataCache = 4,

		propStoreAvailable = 5,

		cancelAvailable = 12,

		optionsID = 6,

		generatorDisposed = 7,

		nodeEnabled = 8,

		captionDisposed = 9,

		windowHeader = 10,

		keywordsMap = 11,

		messageSet = 16,

		queryLength = 17,

		lineCache = 18,

		uriAvailable = 22,

		outputMap = 23,

		urlAvailable = 13,

		idPosition = 14,

		namesEnabled = 15,

		messageEnabled = 20,

		windowLength = 21
	}
}
