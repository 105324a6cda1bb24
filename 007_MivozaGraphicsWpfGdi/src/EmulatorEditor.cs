namespace Mivoza.Graphics.Wpf.Gdi
{
    /// <summary>
    /// Holds one vertex: two position values and three colour channels.
    /// </summary>
    internal class EmulatorEditor
    {
        internal double addressDisposed;

        internal double parentSession;

        internal double urlDisposed;

        internal double categoryPosition;

        internal double addressLength;
    }
}
