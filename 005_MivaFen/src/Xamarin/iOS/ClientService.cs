/*
 * Declares a three-member int enumeration with values 0 to 2.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum ClientService : int
    {
        activeValues = 0,
        urlDisposed = 1,
        keywordsMap = 2
    }
}
