/*
 * Five values numbered implicitly from an explicit zero, ending with rootSession at 4.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DriveSerializer
	{
		previousOutput = 0,
		activeLock,
		lastNames,
		firstColor,
		rootSession,
	}
}
