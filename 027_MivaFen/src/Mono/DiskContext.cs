/*
 * Flags enumeration whose values run 0 to 6, so D = A|B, F = A|E and G = B|E.
 */
using System;

namespace MivaFen.Mono
{
    [Flags]
    internal enum DiskContext
    {
        C = 0,
        A = 1,
        B = 2,
        D = 3,
        E = 4,
        F = 5,
        G = 6
    }
}
