/*
 * Six implicit values, from Empty as 0 to QueryHeader as 5.
 */
namespace MivaFen.Inspector
{
    internal enum BuilderManager
    {
        Empty,
        MaxFindDistance,
        DoubleInflationBaseline,
        FirstLevel,
        Position,
        QueryHeader
    }
}
