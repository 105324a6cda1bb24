namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// One mesh vertex: device-space x and y, then red, green and blue in 0..1.
    /// </summary>
    internal class PaneType
    {
        internal double previousName;

        internal double nextLog;

        internal double versionList;

        internal double lockAvailable;

        internal double lockInstance;
    }
}
