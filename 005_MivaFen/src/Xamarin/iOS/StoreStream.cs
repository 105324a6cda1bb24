/*
 * Five values numbered explicitly from 0 to 4, with no gaps.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum StoreStream
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,
		firstColor = 3,
		rootSession = 4,
	}
}
