/*
 * Declares an int enumeration with values 0 to 3.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum RegistryCollection : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3,
        /// <summary>
        /// valuesLength repeats versionSet's value 3, so the two names compare equal and ToString
        /// on 3 may print either one.
        /// </summary>
        valuesLength = 3
    }
}
