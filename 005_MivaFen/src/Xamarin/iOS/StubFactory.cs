/*
 * Three values numbered implicitly from an explicit zero up to 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum StubFactory
	{
		previousOutput = 0,
		activeLock,
		lastNames,

	}
}
