/*
 * Groups five double values as plain mutable fields without any behavior.
 */
namespace Mivoza.Graphics.Win.Skia
{
    internal class ValueSet
    {
        internal double value1;
        internal double value2;
        internal double value3;
        internal double value4;
        internal double value5;
    }
}
