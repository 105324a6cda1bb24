/*
 * Declares an int enumeration numbered 0 to 6 and then 8, skipping 7.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ImageConverter : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        valuesLength = 4,
        nextData = 5,
        variable = 6,
        handlerInstance = 8
    }
}
