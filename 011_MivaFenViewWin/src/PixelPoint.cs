/*
 * Holds a mutable pair of integer pixel coordinates.
 */
namespace MivaFen.View.Win;

internal class PixelPoint
{
    internal int X;

    internal int Y;

    internal PixelPoint(int x, int y)
    {
        X = x;
        Y = y;
    }
}
