/*
 * Declares an int enumeration with gapped values 5, 7, 9, 10 and 12.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum MenuItemTree : int
    {
        activeValues = 5,
        urlDisposed = 7,
        keywordsMap = 9,
        versionSet = 10,
        valuesLength = 12
    }
}
