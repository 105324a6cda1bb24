/*
 * Declares assembly-internal constants whose first four take the implicit values 0 through 3.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum Server
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized=3
	}
}
