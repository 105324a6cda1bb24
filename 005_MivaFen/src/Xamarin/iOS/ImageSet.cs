/*
 * Twenty-four values numbered explicitly and without gaps from 0 to 23. Each name has its own
 * value, and previousAddress at 23 is the largest.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ImageSet
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,
		firstColor = 3,
		rootSession = 4,
		nextCategory = 5,
		lastPath = 6,
		childGenerator = 7,
		uriID = 8,
		pathCache = 9,
		lastHandler = 10,
		wrapperCollection = 11,
		valuesList = 12,
		logHeader = 13,
		syncObjectDisposed = 14,
		currentQuery = 15,
		nameAvailable = 16,
		nextLock = 17,
		firstUserData = 18,
		sessionInitialized = 19,
		colorInitialized = 20,
		nextFont = 21,
		variableHeader = 22,
		previousAddress = 23
	}
}
