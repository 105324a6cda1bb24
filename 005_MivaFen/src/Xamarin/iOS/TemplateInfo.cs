/*
 * Declares five internal constants, numbered from 0 to 4 as written.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum TemplateInfo
	{
		parentReason,
		sessionEnabled,
		activeAddress,
		childCaption,
		lineInitialized
	}
}
