/*
 * Constants take values 0 to 6, then filterCollection is set to 8, leaving 7 unnamed.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum GroupConverter
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized,
		queryAvailable,
		nextWindow,
		filterCollection=8
	}
}
