/*
 * Hidden from IntelliSense. Values run 1 to 8 in order, then FirstPlace is 32946 and LastOffset is
 * 32773, with the larger one declared first.
 */
using System.ComponentModel;

namespace MivaFen.Inspector
{
    [ EditorBrowsable(EditorBrowsableState.Never)]
    public enum GroupToken
    {
        DoubleInflationBaseline = 1,

        FirstLevel = 2,

        Position = 3,

        QueryHeader = 4,

        BaselineOffsetFactor = 5,

        MaxSearchLength = 6,

        PartnerLanguage = 7,

        Scaling = 8,

        FirstPlace = 32946,

        LastOffset = 32773
    }
}
