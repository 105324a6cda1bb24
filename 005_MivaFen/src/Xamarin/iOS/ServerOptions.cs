/*
 * Declares a six-member int enumeration with values 0 to 5.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ServerOptions : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        valuesLength = 4,
        nextData = 5
    }
}
