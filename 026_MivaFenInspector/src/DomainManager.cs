/*
 * Fourteen explicit values, 0 through 13 in order with no gaps, ending in a trailing comma.
 * MaxFindDistance, at 0, is the default.
 */
namespace MivaFen.Inspector
{
    internal enum DomainManager
    {
        MaxFindDistance = 0,
        DoubleInflationBaseline = 1,
        FirstLevel = 2,
        Position = 3,
        QueryHeader = 4,
        BaselineOffsetFactor = 5,
        MaxSearchLength = 6,
        PartnerLanguage = 7,
        Scaling = 8,
        FirstPlace = 9,
        LastOffset = 10,
        ParseErrorReason = 11,
        ParseErrorCount = 12,
        BoundUpperLeft = 13,
    }
}
