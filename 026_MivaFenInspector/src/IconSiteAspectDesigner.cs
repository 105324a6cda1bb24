/*
 * Flags 0x01 and 0x02, plus MaxFindDistance as 0, meaning no bits set.
 */
using System;

namespace MivaFen.Inspector
{
    [Flags]
    internal enum IconSiteAspectDesigner
    {
        MaxFindDistance = 0x00,
        DoubleInflationBaseline = 0x01,
        FirstLevel = 0x02
    }
}
