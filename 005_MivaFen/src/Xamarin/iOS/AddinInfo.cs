/*
 * Declares three assembly-internal constants, valued 0, 1 and 2 in order.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum AddinInfo
	{
		parentReason,
		sessionEnabled,
		activeAddress
	}
}
