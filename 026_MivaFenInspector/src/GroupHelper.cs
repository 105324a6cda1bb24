/*
 * Flags with six bits from 0x01 to 0x20; All, 0x3F, is their union, and MaxFindDistance, 0, sets
 * none.
 */
using System;

namespace MivaFen.Inspector
{
    [Flags]
    internal enum GroupHelper
    {
        MaxFindDistance = 0,

        DoubleInflationBaseline = 0x01,

        FirstLevel = 0x02,

        Position = 0x04,

        QueryHeader = 0x08,

        BaselineOffsetFactor = 0x10,

        MaxSearchLength = 0x20,

        All = 0x3F
    }
}
