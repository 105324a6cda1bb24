/*
 * Several pairs share a number: Empty and MaxFindDistance are 0, DoubleInflationBaseline and
 * FirstLevel are 1, OriginRectanglePosition and QueryDirection are 6, and NameReasonCount and
 * PartnerWord are 9. ToString on a shared value may return either name.
 */
namespace MivaFen.Inspector
{
    internal enum EmulatorSerializer
    {
        Empty = 0,
        MaxFindDistance = 0,
        DoubleInflationBaseline = 1,
        FirstLevel = 1,
        Position = 2,
        QueryHeader = 3,

        BoundUpperLeft = 4,
        FirstLog = 5,
        OriginRectanglePosition = 6,

        QueryDirection = 6,
        FirstGenerator = 7,
        MaxSearchDistance = 8,
        NameReasonCount = 9,
        PartnerWord = 9
    }
}
