namespace Mivoza.Graphics.Wpf.Skia
{
    /// <summary>
    /// One mesh vertex. x and y are already transformed by the shading matrix; r, g and b are in
    /// the 0..1 range.
    /// </summary>
    internal class CommandStack
    {
        internal double x;
        internal double y;
        internal double r;
        internal double g;
        internal double b;
    }
}
