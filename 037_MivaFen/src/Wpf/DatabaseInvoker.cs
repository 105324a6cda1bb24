/*
 * Declares a Flags enumeration with single-bit members 1 to 16, plus keywordsHandle, which is
 * 0xFF00.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum DatabaseInvoker : int
    {
        generator = 1,
        currentManager = 2,
        parentAddress = 4,
        syncObjectLength = 8,
        childName = 16,
        keywordsHandle = 65280,
    }
}
