/*
 * Flags 1, 2, 4 and 8; combining all four gives 15.
 */
using System;

namespace MivaFen.Inspector
{
    [Flags]
    internal enum MethodDictionary
    {
        MaxFindDistance = 1,
        DoubleInflationBaseline = 2,
        FirstLevel = 4,
        Position = 8
    }
}
