/*
 * Declares a Flags enumeration of four single-bit values: 1, 2, 4 and 8.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum DiskConverter : int
    {
        generator = 1,
        currentManager = 2,
        parentAddress = 4,
        syncObjectLength = 8,
    }
}
