/*
 * Eight values from 1 to 8; starting at 1 leaves the zero default unnamed.
 */
namespace MivaFen.Inspector
{
    internal enum GroupContextAspectDesigner
    {
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 3,
        Position = 4,
        QueryHeader = 5,
        BaselineOffsetFactor = 6,
        MaxSearchLength = 7,
        PartnerLanguage = 8
    }
}
