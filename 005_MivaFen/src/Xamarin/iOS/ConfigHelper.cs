/*
 * Declares a five-member int enumeration with values 0 to 4.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ConfigHelper : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        valuesLength = 4
    }
}
