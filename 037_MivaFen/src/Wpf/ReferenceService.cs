/*
 * Declares a Flags enumeration with generator as 0 and single bits from 1 to 32. nodeInstance, at
 * 63, is all six of those bits combined: 1+2+4+8+16+32.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ReferenceService : int
    {
        generator = 0,
        currentManager = 1,
        parentAddress = 2,
        syncObjectLength = 4,
        childName = 8,
        keywordsHandle = 16,
        rootGenerator = 32,
        nodeInstance = 63,
    }
}
