/*
 * Gives twenty-four named entries fixed integer codes 0 through 23, set explicitly so each name
 * keeps its code regardless of declaration order.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal enum RegistryCollection
	{
		windowCount = 0,
		logSet = 1,
		activeLog = 2,
		userDataPosition = 3,
		generatorToken = 4,
		valuesMap = 5,
		containerEnabled = 6,
		nameCount = 7,
		rootGenerator = 8,
		timerCache = 9,
		reasonList = 10,
		filterCollection = 11,
		addressAvailable = 12,
		cancelEnabled = 13,
		childSession = 14,
		syncObjectHeader = 15,
		keywordsSet = 16,
		logHeader = 17,
		valuesHeader = 18,
		valuesSet = 19,
		syncObjectCount = 20,
		managerID = 21,
		previousWindow = 22,
		lockInstance = 23,
	}
}
