/*
 * Four values numbered implicitly from zero, so previousOutput is 0 and firstColor is 3.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum AssemblyOptions
	{
		previousOutput,
		activeLock,
		lastNames,
		firstColor
	}
}
