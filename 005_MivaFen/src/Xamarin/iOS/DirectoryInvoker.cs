/*
 * Declares an int enumeration with values 0 to 4.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum DirectoryInvoker : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        valuesLength = 4,
        /// <summary>
        /// nextData repeats valuesLength's value 4, so the two names compare equal.
        /// </summary>
        nextData = 4
    }
}
