/*
 * Implicit values run from 0 to 4, and QueryHeader reuses Position's value of 4.
 */
namespace MivaFen.Inspector
{
    internal enum BookmarkSerializer
    {
        Empty,
        MaxFindDistance,
        DoubleInflationBaseline,
        FirstLevel,
        Position,
        QueryHeader = Position
    }
}
