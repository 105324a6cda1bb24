/*
 * Three values numbered explicitly as 0, 1 and 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum StubTree
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,
	}
}
