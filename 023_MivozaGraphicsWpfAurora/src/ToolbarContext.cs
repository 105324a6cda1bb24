/*
 * Holds five double fields with no behaviour, which callers read and write directly.
 */
namespace Mivoza.Graphics.Wpf.Aurora
{
    internal class ToolbarContext
    {
        internal double userDataAvailable;
        internal double userDataInitialized;
        internal double valuesAvailable;
        internal double colorHandle;
        internal double timerDisposed;
    }
}
