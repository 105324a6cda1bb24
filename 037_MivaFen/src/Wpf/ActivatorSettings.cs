/*
 * Declares a Flags enumeration whose seven members run 0 to 6, so syncObjectLength (3) equals
 * currentManager (1) combined with parentAddress (2).
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ActivatorSettings : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 3,
        childName = 4,
        keywordsHandle = 5,
        rootGenerator = 6,
    }
}
