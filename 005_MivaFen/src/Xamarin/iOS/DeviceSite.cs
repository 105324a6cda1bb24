/*
 * Constants are numbered 2 to 5, so the default value 0 matches no name.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DeviceSite
	{
		parentReason = 2,
		sessionEnabled,
		activeAddress,
		childCaption
	}
}
