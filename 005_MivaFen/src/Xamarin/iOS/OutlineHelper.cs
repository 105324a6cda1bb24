/*
 * Enumeration of three members numbered 0 through 2, defaulting to wrapperHeader.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum OutlineHelper
	{
		wrapperHeader = 0,
		syncObjectCollection = 1,
		urlCount = 2,
	}
}
