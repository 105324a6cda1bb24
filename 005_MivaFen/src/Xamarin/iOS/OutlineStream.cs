/*
 * Declares constants with gaps between values: 5, 7, 9, implicit 10, then 12.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum OutlineStream
	{
		parentReason=5,
		sessionEnabled=7,
		activeAddress=9,
		childCaption,
		lineInitialized=12
	}
}
