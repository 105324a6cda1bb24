/*
 * Eight explicit consecutive values from 0 to 7; MaxFindDistance, at 0, is the default.
 */
namespace MivaFen.Inspector
{
    public enum MenuLayout
    {
        MaxFindDistance = 0,

        DoubleInflationBaseline = 1,
        FirstLevel = 2,
        Position = 3,
        QueryHeader = 4,
        BaselineOffsetFactor = 5,
        MaxSearchLength = 6,
        PartnerLanguage = 7
    }
}
