/*
 * Six names share five values, because rootSession and nextCategory are both 4 and compare equal.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum NetworkQueue
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,
		firstColor = 3,
		rootSession = 4,
		nextCategory = 4

	}
}
