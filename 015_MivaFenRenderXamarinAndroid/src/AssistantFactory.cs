/*
 * Declares AssistantFactory, an internal enumeration of four constants valued 0 through 3 in
 * order.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum AssistantFactory
    {
        lockHeader = 0,
        lastVariable = 1,
        activeSession = 2,
        session = 3
    }
}
