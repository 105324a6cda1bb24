/*
 * Int enum AssistantEditor with four members, numbered 0 to 3.
 */
namespace MivaFen.Win
{
    internal enum AssistantEditor : int
    {
        previousMessage = 0,
        wrapperInitialized = 1,
        fontCollection = 2,
        handlerDisposed = 3,
    }
}
