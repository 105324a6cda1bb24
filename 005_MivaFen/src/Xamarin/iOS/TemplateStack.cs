/*
 * Two-member enum: sessionCount is 0 and activePath is 1.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum TemplateStack
	{
		sessionCount,
		activePath,
	}
}
