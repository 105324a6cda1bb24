/*
 * Declares a two-value internal enumeration, zero and one.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum PackageResolver
    {
        fontHeader = 0,
        reasonPosition = 1,
    }
}
