/*
 * Declares two internal enums, with five and four members numbered implicitly from zero.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal enum ClientSet
    {
        addressInstance,

        queryHeader,

        currentCategory,

        urlHandle,

        lockHeader
    }

    internal enum ActivityFactory
    {
        addressInstance,

        queryHeader,

        currentCategory,

        urlHandle
    }
}
