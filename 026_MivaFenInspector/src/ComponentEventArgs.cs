/*
 * Public enum numbered explicitly from 0 to 8, each value one more than the last, with no gaps.
 */
namespace MivaFen.Inspector
{
    public enum ComponentEventArgs
    {
        Empty = 0,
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
