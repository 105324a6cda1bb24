/*
 * Values run 0 to 4, and lockHeader and parentManager both equal 4, so they compare equal.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ConnectionConverter
    {
        addressInstance,
        queryHeader,
        currentCategory,
        urlHandle,
        lockHeader,
        parentManager = 4,
    }
}
