/*
 * Declares an enumeration of three members valued 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.Mac
{
	internal enum Stub
	{
		previousFilter = 0,
		firstValues,
		lockHandle
	}
}
