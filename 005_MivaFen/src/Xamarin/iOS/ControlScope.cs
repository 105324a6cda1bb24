/*
 * Declares five assembly-internal constants, valued 0 through 4 in declaration order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum ControlScope
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized
	}
}
