/*
 * Starts at -1, so later members count up: queryHeader is 0 and activeUrl is 6.
 */
namespace MivaFen.Xamarin.Mac
{
    internal enum CommandOptions
    {
        addressInstance = -1,
        queryHeader,
        currentCategory,
        urlHandle,
        lockHeader,
        parentManager,
        logHandle,
        activeUrl
    }
}
