/*
 * Internal enum with two members, implicitly numbered 0 and 1.
 */
namespace MivaFen.Xamarin.Android
{
    internal enum AssistantConverter
    {
        handlerID,
        wrapperHandle,
    }
}
