/*
 * Mutable value type pairing integer X and Y coordinates.
 */
using System.Windows;

namespace MivaFen.View.Wpf
{
    internal struct IntPoint
    {
        internal IntPoint(int x, int y)
            : this()
        {
            X = x;
            Y = y;
        }

        internal int X { get; set; }
        internal int Y { get; set; }
    }
}
