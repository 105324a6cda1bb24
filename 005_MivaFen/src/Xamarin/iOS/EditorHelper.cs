/*
 * Declares an int enumeration numbered 0 to 6 that then jumps to 16 through 21, leaving 7 to 15
 * unused.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum EditorHelper : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        valuesLength = 4,
        nextData = 5,
        variable = 6,
        handlerInstance = 16,
        namesSet = 17,
        lastUrl = 18,
        variableAvailable = 19,
        addressCount = 20,
        filterHandle = 21
    }
}
