/*
 * Five implicit values, from Empty as 0 up to Position as 4.
 */
namespace MivaFen.Inspector
{
    internal enum ClientSettings
    {
        Empty,
        MaxFindDistance,
        DoubleInflationBaseline,
        FirstLevel,
        Position
    }
}
