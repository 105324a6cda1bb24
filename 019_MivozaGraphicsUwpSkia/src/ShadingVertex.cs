/*
 * Holds one vertex: its transformed position and RGB colour in 0–1.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class ShadingVertex
    {
        internal double x, y;
        internal double red, green, blue;
    }
}
