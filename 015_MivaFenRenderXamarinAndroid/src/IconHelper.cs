/*
 * Declares IconHelper, an internal enumeration of three constants valued 0 through 2, matching
 * AssistantFactory's first three.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal enum IconHelper
    {
        lockHeader = 0,
        lastVariable = 1,
        activeSession = 2
    }
}
