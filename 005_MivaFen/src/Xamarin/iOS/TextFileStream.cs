/*
 * Enumeration of five consecutive members, 0 through 4, defaulting to wrapperHeader.
 */
namespace MivaFen.Xamarin.iOS
{
	internal enum TextFileStream
	{
		wrapperHeader = 0,
		syncObjectCollection = 1,
		urlCount = 2,
		rootQuery = 3,
		address = 4,
	}
}
