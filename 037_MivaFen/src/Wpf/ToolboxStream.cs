/*
 * Declares five named values numbered 0 through 4, uriInitialized being the default.
 */
namespace MivaFen.Wpf
{
    internal enum ToolboxStream
    {
        uriInitialized = 0,
        generatorDisposed = 1,
        childVersion = 2,
        previousCaption = 3,
        activeSession = 4,
    }
}
