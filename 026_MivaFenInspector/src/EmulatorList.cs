/*
 * Twenty-two explicit values, 0 to 21 with no gaps, each equal to its position.
 */
namespace MivaFen.Inspector
{
    public enum EmulatorList
    {
        Empty = 0,
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 3,
        Position = 4,
        QueryHeader = 5,
        BaselineOffsetFactor = 6,
        MaxSearchLength = 7,
        PartnerLanguage = 8,
        Scaling = 9,
        FirstPlace = 10,
        LastOffset = 11,
        ParseErrorReason = 12,
        ParseErrorCount = 13,

        /// <summary>
        /// BoundUpperLeft is 14 here but 13 in DialogTable; shared names do not mean shared values.
        /// </summary>
        BoundUpperLeft = 14,
        FirstLog = 15,
        OriginRectanglePosition = 16,

        QueryDirection = 17,
        FirstGenerator = 18,
        MaxSearchDistance = 19,

        NameReasonCount = 20,
        PartnerWord = 21
    }
}
