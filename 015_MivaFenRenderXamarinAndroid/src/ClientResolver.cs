/*
 * Declares ClientResolver, an internal enumeration of five constants valued 0 through 4, whose
 * first four repeat AssistantFactory's names and values.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum ClientResolver
    {
        lockHeader = 0,
        lastVariable = 1,
        activeSession = 2,
        session = 3,
        containerDisposed = 4
    }
}
