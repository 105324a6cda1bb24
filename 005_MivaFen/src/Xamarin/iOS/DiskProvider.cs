/*
 * Enumeration of two members, 0 and 1; its default value is wrapperHeader.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum DiskProvider
	{
		wrapperHeader = 0,
		syncObjectCollection = 1,
	}
}
