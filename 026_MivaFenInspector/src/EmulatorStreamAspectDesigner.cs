/*
 * Starts at -1, so the zero default is DoubleInflationBaseline; values rise by one up to 5.
 */
namespace MivaFen.Inspector
{
    public enum EmulatorStreamAspectDesigner
    {
        MaxFindDistance = -1,
        DoubleInflationBaseline = 0,
        FirstLevel = 1,
        Position = 2,
        QueryHeader = 3,
        BaselineOffsetFactor = 4,
        MaxSearchLength = 5
    }
}
