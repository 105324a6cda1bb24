/*
 * Four-member enum with implicit values 0 to 3 in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ConfigSerializer
    {
        addressInstance,
        queryHeader,
        currentCategory,
        urlHandle
    }

}
