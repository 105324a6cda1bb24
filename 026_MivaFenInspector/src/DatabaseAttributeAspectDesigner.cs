/*
 * Empty is -1, so the zero default is MaxFindDistance, not Empty.
 */
namespace MivaFen.Inspector
{
    internal enum DatabaseAttributeAspectDesigner
    {
        Empty = -1,
        MaxFindDistance = 0,
        DoubleInflationBaseline = 1,
        FirstLevel = 2,
        Position = 3,
        QueryHeader = 4
    }
}
