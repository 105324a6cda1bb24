namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// One mesh vertex: its position after the matrix, and RGB with each channel in 0..1.
    /// </summary>
    internal class BookmarkContext
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
}
