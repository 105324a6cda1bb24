/*
 * Mutable holder grouping five double values as separately assignable internal fields.
 */
namespace Mivoza.Graphics.Win.Gdi
{
    class DoubleQuintuple
    {
        internal double Item1;
        internal double Item2;
        internal double Item3;
        internal double Item4;
        internal double Item5;
    }
}
