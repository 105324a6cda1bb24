/*
 * Some names share one value, such as uriID and pathCache at 6, so they compare equal and can't be
 * told apart once stored.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum BitmapQueue
	{
		previousOutput = 0,
		activeLock = 0,

		lastNames = 1,
		firstColor = 1,

		rootSession = 2,

		nextCategory = 3,

		lastPath = 4,
		childGenerator = 5,
		uriID = 6,
		pathCache = 6,
		lastHandler = 7,
		wrapperCollection = 8,
		valuesList = 9,
		logHeader = 9
	}
}
