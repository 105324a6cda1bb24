/*
 * Holds five integer fields with no behavior; other code reads and writes them directly.
 */
namespace MivaFen.Win
{
    internal class ActivityConverter
    {
        internal int previousMessage;
        internal int wrapperInitialized;
        internal int fontCollection;
        internal int handlerDisposed;
        internal int windowCollection;
    }

}
