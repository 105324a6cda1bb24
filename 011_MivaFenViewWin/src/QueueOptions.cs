/*
 * Five named values numbered 0 to 4 for queue options.
 */
namespace MivaFen.View.Win
{
    internal enum QueueOptions
    {
        previousMessage = 0,
        wrapperInitialized = 1,
        fontCollection = 2,
        handlerDisposed = 3,
        windowCollection = 4
    }
}
