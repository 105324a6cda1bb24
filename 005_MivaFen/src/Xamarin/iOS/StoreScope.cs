/*
 * Declares a two-member int enumeration with values 0 and 1.
 */
namespace MivaFen.Xamarin.iOS
{
    internal enum StoreScope : int
    {
        activeValues = 0,
        urlDisposed = 1
    }
}
