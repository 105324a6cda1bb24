/*
 * Three-value enum implicitly numbered 0, 1 and 2 in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum BookmarkOptions
    {
        addressInstance,
        queryHeader,
        currentCategory
    }
}
