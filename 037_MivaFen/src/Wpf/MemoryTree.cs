/*
 * Declares three integer constants with values 0, 1 and 2.
 */
namespace MivaFen.Wpf
{
    internal class MemoryTree
    {
        internal const int handlerHeader = 0;
        internal const int timerID = 1;
        internal const int uriMap = 2;
    }
}
