/*
 * Enumeration of three members with fixed codes 0, 1 and 2.
 */
namespace MivaFen.Render.Xamarin.Android
{
	internal enum BuilderProvider
	{
		containerToken = 0,
		lastUserData = 1,
		lockHeader = 2
	}
}
