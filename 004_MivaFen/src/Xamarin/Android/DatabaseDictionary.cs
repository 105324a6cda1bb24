/*
 * Internal enum of four members, implicitly numbered 0 through 3.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum DatabaseDictionary
    {
        handlerID,
        wrapperHandle,
        previousReason,
        fontHeader,
    }
}
