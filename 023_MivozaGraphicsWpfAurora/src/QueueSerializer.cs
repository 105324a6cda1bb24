/*
 * A plain holder for five double values, with no logic of its own.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class QueueSerializer
    {
        internal double uriInitialized;
        internal double generatorDisposed;
        internal double childVersion;
        internal double previousCaption;
        internal double activeSession;
    }
}
