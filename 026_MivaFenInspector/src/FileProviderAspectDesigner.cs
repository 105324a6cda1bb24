/*
 * Flags of 1, 2 and 4 that can be combined; zero means no flag is set.
 */
using System;

namespace MivaFen.Inspector
{
    [Flags]
    internal enum FileProviderAspectDesigner
    {
        MaxFindDistance = 0x1,
        DoubleInflationBaseline = 0x2,
        FirstLevel = 0x4
    }
}
