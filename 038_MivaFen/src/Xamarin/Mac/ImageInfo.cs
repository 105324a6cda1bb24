/*
 * Two-member enumeration; childData takes the implicit next value, 1.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ImageInfo
    {
        firstGenerator = 0,
        childData
    }
}
