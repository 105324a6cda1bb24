/*
 * Holds one mesh vertex: its transformed position and color fractions.
 */
namespace Mivoza.Graphics.Wpf.Gdi
{
    internal class ShadingVertex
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
