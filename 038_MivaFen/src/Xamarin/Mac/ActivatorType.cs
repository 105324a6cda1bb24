/*
 * Five-member enum numbered implicitly from zero, so addressInstance is 0 and lockHeader is 4.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ActivatorType
    {
        addressInstance,
        queryHeader,
        currentCategory,
        urlHandle,
        lockHeader
    }
}
