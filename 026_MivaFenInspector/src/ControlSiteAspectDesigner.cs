/*
 * Seven explicit values, 0 through 6 in order, matching implicit numbering; Empty is the zero
 * default.
 */
namespace MivaFen.Inspector
{
    internal enum ControlSiteAspectDesigner
    {
        Empty = 0,
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 3,
        Position = 4,
        QueryHeader = 5,
        BaselineOffsetFactor = 6
    }
}
