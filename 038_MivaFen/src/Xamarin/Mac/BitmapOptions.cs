/*
 * Two-value enum: addressInstance is 0 and queryHeader is 1.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum BitmapOptions
    {
        addressInstance,
        queryHeader
    }
}
