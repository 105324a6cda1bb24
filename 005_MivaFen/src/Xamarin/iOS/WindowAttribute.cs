/*
 * Three values numbered explicitly from 0 to 2.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum WindowAttribute
	{
		previousOutput = 0,
		activeLock = 1,
		lastNames = 2,

	}
}
