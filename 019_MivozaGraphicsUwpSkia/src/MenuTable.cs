/*
 * Holds one vertex: a position and red, green and blue values.
 */
namespace Mivoza.Graphics.Uwp.Skia
{
    internal class MenuTable
    {
        internal double x;
        internal double y;
        internal double red;
        internal double green;
        internal double blue;
    }
}
