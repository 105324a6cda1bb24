/*
 * Declares a four-member int enumeration with values 0 to 3.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ActivatorEventArgs : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2,
        versionSet = 3
    }
}
