/*
 * Four single-bit flags, 1 to 8, whose full combination is 15.
 */
using System;

namespace MivaFen.Wpf
{
    [Flags]
    internal enum ProjectTable
    {
        activeCancel = 1,
        optionsHandle = 2,

        handlerToken = 4,
        dataCount = 8,
    }
}
