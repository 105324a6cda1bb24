/*
 * Six-member enum numbered implicitly 0 through 5 in declaration order.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum ComponentDictionary
    {
        addressInstance,
        queryHeader,
        currentCategory,
        urlHandle,
        lockHeader,
        parentManager
    }
}
